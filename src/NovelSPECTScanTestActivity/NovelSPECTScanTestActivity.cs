/*
 * Implements a test scan activity on the general SPECT scan activity with static scan parameters,
 * driven by a panel of buttons. The constructor defines the buttons, Init adds the two parameter
 * controls and the title once the base has initialised, and OnCustomPanelCommand turns each button
 * ID into a call on the scan widget or on a base method. Images come either from DICOM files
 * chosen in a dialog or from random pixel data, and go to the image panel keyed "Tc99m140.5" at
 * index 0 or 1. Acquisition parameters are read from a JSON file the user picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Google.Protobuf;
using NovelSPECTAcqDefine;
using NovelGeneralActivity;
using NovelBusMessageDefine;
using NovelDicomInfo;
using NovelImageInterface;
using NovelSPECTScanGeneralControl;
using NovelUILib;

namespace NovelSPECTScanTestActivityNS
{
	public class NovelSPECTScanTestActivity : NovelSPECTScanGeneralActivity<NovelStaticScanParam>, INovelSPECTScanWidgetCommandOwner, INovelImageViewControllerEvent
    {        
        public override NovelScanType ScanActivityType { get { return NovelScanType.NormalScan; } }
        public override string ActivityName { get { return "NovelSPECTScanTestActivity"; } }

        /// <summary>
        /// Full scan duration, 9 * 60 = 540, scaled by the unfinished fraction to give the
        /// remaining time in the ScanProgressStep handler.
        /// </summary>
        long _TotalScanTime = 9 * 60; //9分钟
        /// <summary>
        /// Completed fraction from 0 to 1; only ScanProgressStep raises it, and nothing in this
        /// class resets it.
        /// </summary>
        float _ScanCompletedPercent = 0;

		public NovelSPECTScanTestActivity()
        {            
            // Fourteen grid buttons. Each CommandID must match a case string in
            // OnCustomPanelCommand to do anything beyond the base call; TestLockAcq has no such
            // case here, so only the base class handles it.
            _CustomPanelCommands = new CustomPanelCommand[]{
                new CustomPanelCommand(){CommandID = "AddRealTimeImage1",   CommandType = "GridButton", DisplayText = "AddRealTimeImage1",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "AddRealTimeImage2",   CommandType = "GridButton", DisplayText = "AddRealTimeImage2",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "RandomRealTimeImage1",   CommandType = "GridButton", DisplayText = "RandomRealTimeImage1",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "RandomRealTimeImage2",   CommandType = "GridButton", DisplayText = "RandomRealTimeImage2",      IconFile = "",   Value = null,  Additional = null},
                
                new CustomPanelCommand(){CommandID = "AddCompletedImage1",   CommandType = "GridButton", DisplayText = "AddCompletedImage1",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "AddCompletedImage2",   CommandType = "GridButton", DisplayText = "AddCompletedImage2",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "RandomCompletedImage1",   CommandType = "GridButton", DisplayText = "RandomCompletedImage1",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "RandomCompletedImage2",   CommandType = "GridButton", DisplayText = "RandomCompletedImage2",      IconFile = "",   Value = null,  Additional = null},
                
                new CustomPanelCommand(){CommandID = "AddSPECTScope",   CommandType = "GridButton", DisplayText = "AddSPECTScope",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "AddCTScope",   CommandType = "GridButton", DisplayText = "AddCTScope",      IconFile = "",   Value = null,  Additional = null},

                new CustomPanelCommand(){CommandID = "NextScanStep",   CommandType = "GridButton", DisplayText = "NextScanStep",      IconFile = "",   Value = null,  Additional = null},
                
                new CustomPanelCommand(){CommandID = "ScanProgressStep",   CommandType = "GridButton", DisplayText = "ScanProgressStep",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "TestEnergyCurve",   CommandType = "GridButton", DisplayText = "TestEnergyCurve",      IconFile = "",   Value = null,  Additional = null},
                new CustomPanelCommand(){CommandID = "TestLockAcq",   CommandType = "GridButton", DisplayText = "TestLockAcq",      IconFile = "",   Value = null,  Additional = null},                
            };            
        }

		public override int Init()
        {            
            // Controls are added only when the base initialisation returns 0; any other code is
            // passed back unchanged with nothing added.
            int iRet = base.Init();
            if (iRet == 0)
			{
                _ActivityPanel = null;
                //主要参数
                MainScanParamControl mainScanParamControl = new MainScanParamControl();
                // Added in this order: main parameters first, then series parameters.
                AddScanParamControl(mainScanParamControl);

                //序列参数
                ScanSeriesParamControl scanSeriesParamControl = new ScanSeriesParamControl();                
                AddScanParamControl(scanSeriesParamControl);

                SetTitle("SPECT采集测试 ");
			}
            return iRet;
		}

        #region implementation of INovelSPECTScanWidgetCommandOwner
        /// <summary>
        /// 响应SPECT扫描相关命令，主要考虑到有些界面通过命令传递而没有直接的引用
        /// </summary>
        /// <param name="strCommand">命令</param>
        /// <param name="data">具体参数</param>
        public override void OnSPECTScanCommand(string strCommand, object data)
        {
            // Adds nothing to the base handling.
            base.OnSPECTScanCommand(strCommand, data);
        }

        //这里的采集信息是为了与下位机通信使用，所以采用下位机要求的proto文件格式，从json文件中读取
        protected override bool GenerateAcqParam(ref NmScanEntireProtoParam acqParam)
        {
            // The user picks the JSON protocol file; the dialog opens in the Protocol folder under
            // the application base directory.
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();

            //设置文件的扩展名和过滤条件
            ofd.DefaultExt = ".json";
            ofd.Filter = "JSON文件(*.json)|*.json";
            ofd.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "Protocol";

            bool? result = ofd.ShowDialog();
            // Cancelling returns false and leaves acqParam as it was passed in.
            if (result == false)
            {
                return false;
            }

            // Open document

            string jsonString = File.ReadAllText(ofd.FileName);
                // The whole file is parsed as protobuf JSON into a new message that replaces
                // acqParam. Text that does not fit the message's JSON mapping makes ParseJson
                // throw, and nothing here catches it.
                acqParam = NmScanEntireProtoParam.Parser.ParseJson(jsonString);

            return true;
        }


        #endregion

        public override int OnCustomPanelCommand(string strCommandID, object value)
        {
            // Every command goes to the base class first. Its return value is dropped, and this
            // method returns 0 whatever the ID.
            base.OnCustomPanelCommand(strCommandID, value);
            switch (strCommandID)
            {
                case "AddRealTimeImage1":
                    {
                        // Single selection is set, but FileNames is still looped. For each file,
                        // OpenDicomFile fills the list, and the entry at index 0 is shown as
                        // real-time image 0.
                        Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                        ofd.Multiselect = false;
                        if (ofd.ShowDialog() == true)
                        {
                            List<NovelImageObjectNS.NovelInstance> instances = new List<NovelImageObjectNS.NovelInstance>();
                            foreach (string fileName in ofd.FileNames)
                            {
                                NovelImageObjectNS.NovelStudyTree.Instance().OpenDicomFile(fileName, ref instances);
                                _SPECTScanWidget.GetSPECTScanImagePanel("Tc99m140.5").UpdateRealTimeImage(instances[0], 0);
                            }
                        }
                    }
                    break;
                case "AddRealTimeImage2":
                    {
                        // Same as AddRealTimeImage1, except the image goes to real-time slot 1.
                        Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                        ofd.Multiselect = false;
                        if (ofd.ShowDialog() == true)
                        {
                            List<NovelImageObjectNS.NovelInstance> instances = new List<NovelImageObjectNS.NovelInstance>();
                            foreach (string fileName in ofd.FileNames)
                            {
                                NovelImageObjectNS.NovelStudyTree.Instance().OpenDicomFile(fileName, ref instances);
                                _SPECTScanWidget.GetSPECTScanImagePanel("Tc99m140.5").UpdateRealTimeImage(instances[0], 1);
                            }
                        }
                    }
                    break;
                case "RandomRealTimeImage1":
                    {
                        // Builds a 256 x 256 frame (65536 pixels), each pixel a random value from
                        // 0 to 1999, with pixel spacing 3 x 3, and shows it as real-time image 0.
                        ushort width = 256;
                        ushort height = 256;
                        ushort[] pixels = new ushort[width * height];
                        // Seeded with the current millisecond (0 to 999), so two presses that read
                        // the same millisecond produce identical frames.
                        Random random = new Random(DateTime.Now.Millisecond);
                        for (int i = 0; i < width * height; i++)
                        {
                            pixels[i] = (ushort)random.Next(2000);
                        }
                        _SPECTScanWidget.GetSPECTScanImagePanel("Tc99m140.5").UpdateRealTimeImage(pixels, width, height, new double[] { 3, 3 }, 0);
                    }
                    break;
                case "RandomRealTimeImage2":
                    {
                        // Same random frame as RandomRealTimeImage1, sent to real-time slot 1.
                        ushort width = 256;
                        ushort height = 256;
                        ushort[] pixels = new ushort[width * height];
                        Random random = new Random(DateTime.Now.Millisecond);
                        for (int i = 0; i < width * height; i++)
                        {
                            pixels[i] = (ushort)random.Next(2000);
                        }
                        _SPECTScanWidget.GetSPECTScanImagePanel("Tc99m140.5").UpdateRealTimeImage(pixels, width, height, new double[] { 3, 3 }, 1);
                    }
                    break;
                case "AddCompletedImage1":
                    {
                        // Loads a DICOM file as AddRealTimeImage1 does, but adds the instance as
                        // completed image 0 instead of updating the real-time view.
                        Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                        ofd.Multiselect = false;
                        if (ofd.ShowDialog() == true)
                        {
                            List<NovelImageObjectNS.NovelInstance> instances = new List<NovelImageObjectNS.NovelInstance>();
                            foreach (string fileName in ofd.FileNames)
                            {
                                NovelImageObjectNS.NovelStudyTree.Instance().OpenDicomFile(fileName, ref instances);
                                _SPECTScanWidget.GetSPECTScanImagePanel("Tc99m140.5").AddCompletedImage(instances[0], 0);
                            }
                        }
                    }
                    break;
                case "AddCompletedImage2":
                    {
                        // Completed-image counterpart of AddRealTimeImage2, for slot 1.
                        Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                        ofd.Multiselect = false;
                        if (ofd.ShowDialog() == true)
                        {
                            List<NovelImageObjectNS.NovelInstance> instances = new List<NovelImageObjectNS.NovelInstance>();
                            foreach (string fileName in ofd.FileNames)
                            {
                                NovelImageObjectNS.NovelStudyTree.Instance().OpenDicomFile(fileName, ref instances);
                                _SPECTScanWidget.GetSPECTScanImagePanel("Tc99m140.5").AddCompletedImage(instances[0], 1);
                            }
                        }
                    }
                    break;
                case "RandomCompletedImage1":
                    {
                        // Random 256 x 256 frame with values 0 to 1999, added as completed image 0
                        // rather than shown as a real-time update.
                        ushort width = 256;
                        ushort height = 256;
                        ushort[] pixels = new ushort[width * height];
                        Random random = new Random(DateTime.Now.Millisecond);
                        for (int i = 0; i < width * height; i++)
                        {
                            pixels[i] = (ushort)random.Next(2000);
                        }
                        _SPECTScanWidget.GetSPECTScanImagePanel("Tc99m140.5").AddCompletedImage(pixels, width, height, new double[] { 3, 3 }, 0);
                    }
                    break;
                case "RandomCompletedImage2":
                    {
                        // Same random frame, added as completed image 1.
                        ushort width = 256;
                        ushort height = 256;
                        ushort[] pixels = new ushort[width * height];
                        Random random = new Random(DateTime.Now.Millisecond);
                        for (int i = 0; i < width * height; i++)
                        {
                            pixels[i] = (ushort)random.Next(2000);
                        }
                        _SPECTScanWidget.GetSPECTScanImagePanel("Tc99m140.5").AddCompletedImage(pixels, width, height, new double[] { 3, 3 }, 1);
                    }
                    break;
                case "AddSPECTScope":
                    AddSPECTScope(-1);
                    break;
                case "AddCTScope":
                    AddCTScope(-1, -1);
                    break;
                case "NextScanStep":
                    NextScanStep();
                    break;
                case "ScanProgressStep":
                    // Each press adds 0.03 and the total is clamped at 1. Remaining time is (1 -
                    // fraction) * 540, truncated to int: after one press, 0.97 * 540 = 523.8 is
                    // reported as 523. After about 34 presses the fraction reaches 1 and the
                    // remaining time is 0.
                    _ScanCompletedPercent += 0.03f;
                    _ScanCompletedPercent = Math.Min(1f, _ScanCompletedPercent);
                    UpdateScanProgress(_ScanCompletedPercent, (int)((1f - _ScanCompletedPercent) * _TotalScanTime));
                    break;
                case "TestEnergyCurve":
                    {
                        // Fills two 128-bin curves with random counts from 0 to 99 and sends them
                        // to detectors 0 and 1. Both curves draw from one generator, so they
                        // differ from each other.
                        int maxCount = 100;
                        Random random = new Random(DateTime.Now.Millisecond);
                        ulong[] energyCurve0 = new ulong[128];
                        for (int i = 0; i < energyCurve0.Length; i++)
                        {
                            energyCurve0[i] = (ulong)random.Next(maxCount);
                        }
                        UpdateDetectorEnergyCurve(0, energyCurve0);

                        ulong[] energyCurve1 = new ulong[128];
                        for (int i = 0; i < energyCurve1.Length; i++)
                        {
                            energyCurve1[i] = (ulong)random.Next(maxCount);
                        }
                        UpdateDetectorEnergyCurve(1, energyCurve1);
                    }
                    break;
            }
            return 0;
        }

        #region implementation of INovelImageViewControllerEvent
        /// <summary>
        /// Image view changes are received and ignored.
        /// </summary>
        public override void OnImageViewChanged(INovelGeneralImageViewController imageViewController, INovelGeneralImageController imageController, eImageChangedEventType imageChangedEventType, object eventData)
        {
        }
        #endregion

    }
}
