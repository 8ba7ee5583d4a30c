/*
 * Entry point that returns a new NovelGFCreator on each call.
 */
using NovelGeneralCreatorNS;
using NovelSPECTScanTestActivityNS;

namespace NovelGeneralFactoryNS
{
    public class DllMain
    {
        public INovelGeneralCreator CreateGFCreator()
        {
            return new NovelGFCreator();
        }
    }
}
