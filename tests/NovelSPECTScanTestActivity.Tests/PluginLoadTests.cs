/*
 * Calls the plug-in's entry type directly instead of through reflection. The tests check that its
 * creator lists exactly one class name, builds that activity with its fourteen buttons, and
 * returns null for a name it doesn't list.
 */
using System.Linq;
using NovelGeneralCreatorNS;
using NovelGeneralFactoryNS;
using NovelSPECTAcqDefine;
using NovelSPECTScanTestActivityNS;
using Xunit;

namespace NovelSPECTScanTestActivity.Tests
{
    public class PluginLoadTests
    {
        [Fact]
        public void ConsoleCreatesTheActivityByItsListedName()
        {
            INovelGeneralCreator creator = new DllMain().CreateGFCreator();
            Assert.Equal(new[] { "NovelSPECTScanTestActivity" }, creator.GFClassList);

            // IsType passes only on the exact type, not a subclass, and returns the object typed
            // so that its members can be checked.
            var activity = Assert.IsType<NovelSPECTScanTestActivityNS.NovelSPECTScanTestActivity>(creator.CreateObject(creator.GFClassList[0]));
            Assert.Equal("NovelSPECTScanTestActivity", activity.ActivityName);
            Assert.Equal(NovelScanType.NormalScan, activity.ScanActivityType);
            // The sequence is compared element by element, so the buttons must come in this order,
            // which is also the order the console prints them.
            Assert.Equal(new[]
            {
                "AddRealTimeImage1", "AddRealTimeImage2", "RandomRealTimeImage1", "RandomRealTimeImage2",
                "AddCompletedImage1", "AddCompletedImage2", "RandomCompletedImage1", "RandomCompletedImage2",
                "AddSPECTScope", "AddCTScope", "NextScanStep", "ScanProgressStep", "TestEnergyCurve", "TestLockAcq",
            }, activity.CustomPanelCommands.Select(c => c.CommandID));
        }

        [Fact]
        public void ConsoleGetsNothingForAnUnknownName()
        {
            Assert.Null(new DllMain().CreateGFCreator().CreateObject("NovelSPECTScanPreActivity"));
        }
    }
}
