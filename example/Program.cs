/*
 * Loads the plug-in assembly at run time, reaches its creator through reflection, and drives every
 * class the creator lists as a scan activity. With no arguments it prints only each activity's
 * name, scan type and buttons. With arguments it initialises the activity, sends each argument as
 * a command, and prints the activity's state after each one.
 */
using System;
using System.Linq;
using System.Reflection;
using NovelGeneralCreatorNS;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;

namespace NovelSPECTConsoleExample
{
    // Does the console's part: loads the plug-in, creates its activities, and sends them the commands named on the command line.
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The plug-in is found by assembly name, so it must resolve from the application's
            // probing path rather than from a file path.
            Assembly plugin = Assembly.Load("NovelSPECTScanTestActivity");
            object dllMain = Activator.CreateInstance(plugin.GetType("NovelGeneralFactoryNS.DllMain"));
            // The entry type is created through its parameterless constructor, and CreateGFCreator
            // is invoked with no arguments; after that, only the returned creator is used, through
            // the shared interface.
            INovelGeneralCreator creator = (INovelGeneralCreator)dllMain.GetType().GetMethod("CreateGFCreator").Invoke(dllMain, null);
            foreach (string className in creator.GFClassList)
            {
                // The cast assumes every listed class is a scan activity over static scan
                // parameters.
                var activity = (NovelSPECTScanGeneralActivity<NovelStaticScanParam>)creator.CreateObject(className);
                Console.WriteLine($"{activity.ActivityName} ({activity.ScanActivityType})");
                foreach (var command in activity.CustomPanelCommands)
                {
                    Console.WriteLine($"  button {command.CommandID}: {command.DisplayText}");
                }
                // With no arguments, Init is never called and no command is sent.
                if (args.Length == 0)
                {
                    continue;
                }
                // Init runs before the title and tabs are printed, so whatever it sets through
                // SetTitle and AddScanParamControl is shown.
                activity.Init();
                Console.WriteLine($"title {activity.Title}; tabs {string.Join(", ", activity.ScanParamControls.Select(c => c.ParamControlName))}");
                foreach (string commandID in args)
                {
                    // An argument that matches a button ID goes to OnCustomPanelCommand, and any
                    // other argument, such as StartScan, goes to OnSPECTScanCommand, with null
                    // data in both cases.
                    if (activity.CustomPanelCommands.Any(c => c.CommandID == commandID))
                    {
                        activity.OnCustomPanelCommand(commandID, null);
                    }
                    else
                    {
                        activity.OnSPECTScanCommand(commandID, null);
                    }
                    PrintConsole(commandID, activity);
                }
            }
        }

        static void PrintConsole(string commandID, NovelSPECTScanGeneralActivity<NovelStaticScanParam> activity)
        {
            Console.WriteLine($"after {commandID}:");
            // P0 multiplies by 100 and prints no decimals, so 0.25 shows as 25%, with spacing that
            // depends on culture.
            Console.WriteLine($"  progress {activity.ScanProgress:P0}, {activity.RemainingSeconds} s left; scan step {activity.ScanStep}");
            // Each CT scope is a start and end pair, so {10, 20} prints as 10..20.
            Console.WriteLine($"  SPECT scopes [{string.Join(", ", activity.SPECTScopes)}]; CT scopes [{string.Join(", ", activity.CTScopes.Select(s => $"{s[0]}..{s[1]}"))}]");
            foreach (var curve in activity.DetectorEnergyCurves)
            {
                // Counts are summed as ulong starting from 0UL, so bins {3, 5, 0} print as 3
                // energy bins and 8 counts.
                Console.WriteLine($"  detector {curve.Key}: {curve.Value.Length} energy bins, {curve.Value.Aggregate(0UL, (sum, count) => sum + count)} counts");
            }
            foreach (var panel in activity.SPECTScanWidget.ImagePanels)
            {
                foreach (var image in panel.Value.RealTimeImages)
                {
                    // An image read from a file shows its name, and one built from pixels has no
                    // name, so its size is printed instead.
                    Console.WriteLine($"  {panel.Key} view {image.Key} real-time: {image.Value.FileName ?? $"{image.Value.Width}x{image.Value.Height} pixels"}");
                }
                foreach (var images in panel.Value.CompletedImages)
                {
                    Console.WriteLine($"  {panel.Key} view {images.Key} completed: {images.Value.Count} images");
                }
            }
            // AcqParam stays null, and so prints as nothing, until a StartScan whose
            // GenerateAcqParam returns true.
            Console.WriteLine($"  acquisition parameters {activity.AcqParam}");
        }
    }
}
