using NovelGeneralCreatorNS;
using NovelSPECTScanTestActivityNS;

namespace NovelGeneralFactoryNS
{
    public class DllMain
    {
        public INovelGeneralCreator CreateGFCreator()
        {
            NovelGFCreator guiFactory = new NovelGFCreator();
            return guiFactory;
        }
    }
}
