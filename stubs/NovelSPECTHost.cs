// Stands in for the acquisition console's libraries, which can't be had.
// Only what the plug-in calls: each part keeps what the plug-in gives it, where the console's part can read it, and does no more.
using System.Collections.Generic;
using NovelBusMessageDefine;
using NovelImageInterface;
using NovelImageObjectNS;
using NovelSPECTAcqDefine;
using NovelUILib;

namespace NovelGeneralCreatorNS
{
    public interface INovelGeneralCreator
    {
        string[] GFClassList { get; set; }
        object CreateObject(string strClassName);
    }
}

namespace NovelUILib
{
    public class CustomPanelCommand
    {
        public string CommandID { get; set; }
        public string CommandType { get; set; }
        public string DisplayText { get; set; }
        public string IconFile { get; set; }
        public object Value { get; set; }
        public object Additional { get; set; }
    }
}

namespace NovelGeneralActivity
{
    public class NovelGeneralActivity
    {
        protected CustomPanelCommand[] _CustomPanelCommands;
        protected object _ActivityPanel;

        public virtual string ActivityName { get { return ""; } }
        public string Title { get; private set; }
        public CustomPanelCommand[] CustomPanelCommands { get { return _CustomPanelCommands; } }

        public virtual int Init()
        {
            return 0;
        }

        public void SetTitle(string strTitle)
        {
            Title = strTitle;
        }

        public virtual int OnCustomPanelCommand(string strCommandID, object value)
        {
            return 0;
        }
    }
}

namespace NovelSPECTAcqDefine
{
    public enum NovelScanType
    {
        NormalScan
    }

    public class NovelStaticScanParam
    {
    }
}

namespace NovelDicomInfo
{
    // The plug-in calls nothing of the console's DICOM information; this class only lets its using line resolve.
    public class NovelDicomInfo
    {
    }
}

namespace NovelImageInterface
{
    public enum eImageChangedEventType
    {
    }

    public interface INovelGeneralImageViewController
    {
    }

    public interface INovelGeneralImageController
    {
    }

    public interface INovelImageViewControllerEvent
    {
        void OnImageViewChanged(INovelGeneralImageViewController imageViewController, INovelGeneralImageController imageController, eImageChangedEventType imageChangedEventType, object eventData);
    }
}

namespace NovelImageObjectNS
{
    // An image the console shows: read from a DICOM file, or made from pixels.
    public class NovelInstance
    {
        public string FileName { get; set; }
        public ushort[] Pixels { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public double[] Spacing { get; set; }
    }

    public class NovelStudyTree
    {
        static readonly NovelStudyTree _Instance = new NovelStudyTree();

        public static NovelStudyTree Instance()
        {
            return _Instance;
        }

        // Stands in for the console's DICOM reader: adds an instance for the file, and parses nothing.
        public void OpenDicomFile(string fileName, ref List<NovelInstance> instances)
        {
            instances.Add(new NovelInstance() { FileName = fileName });
        }
    }
}

namespace NovelSPECTScanGeneralControl
{
    public interface INovelSPECTScanParamControlEventHandle
    {
    }

    public interface INovelSPECTScanParamControl
    {
        string ParamControlName { get; }
        string ParamControlID { get; }
        INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }
        void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData);
        object GetParamValue(string paramName);
    }

    public interface INovelSPECTScanWidgetCommandOwner
    {
        void OnSPECTScanCommand(string strCommand, object data);
    }

    // One energy window's images: the real-time image of each view, and the completed images of each view.
    public class NovelSPECTScanImagePanel
    {
        public Dictionary<int, NovelInstance> RealTimeImages { get; } = new Dictionary<int, NovelInstance>();
        public Dictionary<int, List<NovelInstance>> CompletedImages { get; } = new Dictionary<int, List<NovelInstance>>();

        public void UpdateRealTimeImage(NovelInstance instance, int index)
        {
            RealTimeImages[index] = instance;
        }

        public void UpdateRealTimeImage(ushort[] pixels, int width, int height, double[] spacing, int index)
        {
            UpdateRealTimeImage(new NovelInstance() { Pixels = pixels, Width = width, Height = height, Spacing = spacing }, index);
        }

        public void AddCompletedImage(NovelInstance instance, int index)
        {
            if (!CompletedImages.ContainsKey(index))
            {
                CompletedImages[index] = new List<NovelInstance>();
            }
            CompletedImages[index].Add(instance);
        }

        public void AddCompletedImage(ushort[] pixels, int width, int height, double[] spacing, int index)
        {
            AddCompletedImage(new NovelInstance() { Pixels = pixels, Width = width, Height = height, Spacing = spacing }, index);
        }
    }

    public class NovelSPECTScanWidget
    {
        public Dictionary<string, NovelSPECTScanImagePanel> ImagePanels { get; } = new Dictionary<string, NovelSPECTScanImagePanel>();

        public NovelSPECTScanImagePanel GetSPECTScanImagePanel(string strEnergyWindow)
        {
            if (!ImagePanels.ContainsKey(strEnergyWindow))
            {
                ImagePanels[strEnergyWindow] = new NovelSPECTScanImagePanel();
            }
            return ImagePanels[strEnergyWindow];
        }
    }

    public abstract class NovelSPECTScanGeneralActivity<T> : NovelGeneralActivity.NovelGeneralActivity, INovelSPECTScanWidgetCommandOwner, INovelImageViewControllerEvent
    {
        protected NovelSPECTScanWidget _SPECTScanWidget = new NovelSPECTScanWidget();

        public abstract NovelScanType ScanActivityType { get; }
        public NovelSPECTScanWidget SPECTScanWidget { get { return _SPECTScanWidget; } }
        public List<INovelSPECTScanParamControl> ScanParamControls { get; } = new List<INovelSPECTScanParamControl>();
        public List<int> SPECTScopes { get; } = new List<int>();
        public List<int[]> CTScopes { get; } = new List<int[]>();
        public int ScanStep { get; private set; }
        public float ScanProgress { get; private set; }
        public int RemainingSeconds { get; private set; }
        public Dictionary<int, ulong[]> DetectorEnergyCurves { get; } = new Dictionary<int, ulong[]>();
        // What the console would send to the device when the scan starts.
        public NmScanEntireProtoParam AcqParam { get; private set; }

        public virtual void OnSPECTScanCommand(string strCommand, object data)
        {
            NmScanEntireProtoParam acqParam = new NmScanEntireProtoParam();
            if (strCommand == "StartScan" && GenerateAcqParam(ref acqParam))
            {
                AcqParam = acqParam;
            }
        }

        protected abstract bool GenerateAcqParam(ref NmScanEntireProtoParam acqParam);

        public virtual void OnImageViewChanged(INovelGeneralImageViewController imageViewController, INovelGeneralImageController imageController, eImageChangedEventType imageChangedEventType, object eventData)
        {
        }

        protected void AddScanParamControl(INovelSPECTScanParamControl paramControl)
        {
            ScanParamControls.Add(paramControl);
        }

        protected void AddSPECTScope(int index)
        {
            SPECTScopes.Add(index);
        }

        protected void AddCTScope(int start, int end)
        {
            CTScopes.Add(new int[] { start, end });
        }

        protected void NextScanStep()
        {
            ScanStep++;
        }

        protected void UpdateScanProgress(float completedPercent, int remainingSeconds)
        {
            ScanProgress = completedPercent;
            RemainingSeconds = remainingSeconds;
        }

        protected void UpdateDetectorEnergyCurve(int detector, ulong[] energyCurve)
        {
            DetectorEnergyCurves[detector] = energyCurve;
        }
    }
}
