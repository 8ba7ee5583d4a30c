/*
 * Defines the two parameter controls the test activity adds to its scan page, one for main
 * parameters and one for series parameters. Each is a WPF UserControl whose layout comes from its
 * XAML part through InitializeComponent. Each reports a display name and an ID that let the host
 * tell them apart. Neither reacts to parameter changes from other controls, and neither returns a
 * value for any parameter.
 */
using System;

using NovelSPECTScanGeneralControl;
using System.Windows.Controls;

namespace NovelSPECTScanTestActivityNS
{
    /// <summary>
    /// 通用主参数控件
    /// </summary>
    public partial class MainScanParamControl : UserControl, INovelSPECTScanParamControl
    {
        /// <summary>
        /// 控件名字，用于按钮显示的时候显示
        /// </summary>
        public string ParamControlName { get { return "主要参数"; } }
        /// <summary>
        /// 控件ID，用于识别不同的控件
        /// </summary>
        public string ParamControlID { get { return "MainScanParam"; } }

        /// <summary>
        /// 设置相关控件的事件响应处理接口类
        /// </summary>
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; } = null;

        /// <summary>
        /// The handler property starts as null until the host sets it; nothing in this class reads
        /// it.
        /// </summary>
        public MainScanParamControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 相应主界面或者其他参数界面的参数变化
        /// </summary>
        /// <param name="sourceParamControl"></param>
        /// <param name="paramName"></param>
        /// <param name="paramData"></param>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, Object paramData)
        {

        }

        /// <summary>
        /// Returns null for every name, known or not.
        /// </summary>
        public object GetParamValue(string paramName)
        {
            return null;
        }
    }

    /// <summary>
    /// 通用序列参数控件
    /// </summary>
    public partial class ScanSeriesParamControl : UserControl, INovelSPECTScanParamControl
    {
        /// <summary>
        /// 控件名字，用于按钮显示的时候显示
        /// </summary>
        public string ParamControlName { get { return "序列参数"; } }
        /// <summary>
        /// 控件ID，用于识别不同的控件
        /// </summary>
        public string ParamControlID { get { return "ScanSeriesParam"; } }

        /// <summary>
        /// 设置相关控件的事件响应处理接口类
        /// </summary>
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; } = null;

        public ScanSeriesParamControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 相应主界面或者其他参数界面的参数变化
        /// </summary>
        /// <param name="sourceParamControl"></param>
        /// <param name="paramName"></param>
        /// <param name="paramData"></param>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, Object paramData)
        {

        }

        /// <summary>
        /// Like the main control, returns null for any parameter name.
        /// </summary>
        public object GetParamValue(string paramName)
        {
            return null;
        }
    }
}
