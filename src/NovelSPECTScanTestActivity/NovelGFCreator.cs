/*
 * Maps a class name to a new object: GFClassList reports the single supported name, and
 * CreateObject builds a NovelSPECTScanTestActivity when given it.
 */
using Google.Protobuf;
using NovelGeneralCreatorNS;
using NovelGeneralActivity;
using NovelSPECTScanGeneralControl;
using NovelSPECTAcqDefine;
using NovelUILib;

namespace NovelSPECTScanTestActivityNS
{
	public class NovelGFCreator : INovelGeneralCreator
	{
        public string[] GFClassList
        {
            get { return SupportClassNames; }
            // Assigned values are discarded, so the list stays fixed.
            set { }
        }

        string[] SupportClassNames = new string[]{
            "NovelSPECTScanTestActivity"
        };

		public object CreateObject(string strClassName)
		{
            object createdObject = null;
            switch (strClassName)
            {
                case "NovelSPECTScanTestActivity":
                    createdObject = new NovelSPECTScanTestActivity();
                    break;
            }
            // Any other name, null included, matches no case and yields null.
            return createdObject;
		}
	}
}
