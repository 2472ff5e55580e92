using System.Collections.Generic;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.ToolBarDialog;

namespace Selnevel.elroVo.Editor.Image.Editor
{
    /// <summary>
    /// Scan[Edit]Tab Ribbon Control List
    /// </summary>
    internal static class CDtScanRibbonControls
    {
        /// <summary>
        /// Ribbon Control Data List
        /// </summary>
        internal static List<CDtRibbonControlData> RibbonControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("_SCAN_RIBBONTAB_SCAN_GROUP", "GL_ITE_2000_1058", 
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan-s.png",
                                        DtControlType.Group, DtCustomizeType.CustomizeAndQAT, new List<string>()),
            new CDtRibbonControlData("_SCAN_RIBBONTAB_SCAN_BUTTON", "GL_ITE_2000_1059",
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan-s.png",
                                        DtControlType.Control, DtCustomizeType.CustomizeAndQAT, new List<string>()),
            new CDtRibbonControlData("_SCAN_RIBBONTAB_SCAN_SETTING_BUTTON", "GL_ITE_2000_1060",
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan_setting_scan-s.png",
                                        DtControlType.Control, DtCustomizeType.CustomizeAndQAT, new List<string>()),
            new CDtRibbonControlData("_SCAN_RIBBONTAB_ADJUST_GROUP", "GL_ITE_2000_1061", 
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/adjust-s.png",
                                        DtControlType.Group, DtCustomizeType.CustomizeAndQAT, new List<string>()),
            new CDtRibbonControlData("_SCAN_RIBBONTAB_DESKEW_BUTTON", "GL_ITE_2000_1062",
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/deskew-s.png",
                                        DtControlType.Control, DtCustomizeType.CustomizeAndQAT, new List<string>()),
            new CDtRibbonControlData("_SCAN_RIBBONTAB_AUTO_ROTATE_BUTTON", "GL_ITE_2000_1063",
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/auto_rotate-s.png",
                                        DtControlType.Control, DtCustomizeType.CustomizeAndQAT, new List<string>()),
           new CDtRibbonControlData("_SCAN_RIBBONTAB_DEPSKLE_BUTTON", "GL_ITE_2000_1064",
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/despekle-s.png",
                                        DtControlType.Control, DtCustomizeType.CustomizeAndQAT, new List<string>()),
            new CDtRibbonControlData("_SCAN_RIBBONTAB_BLACK_BORDER_BUTTON", "GL_ITE_2000_1065",
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/black_border-s.png",
                                        DtControlType.Control, DtCustomizeType.CustomizeAndQAT, new List<string>()),
            new CDtRibbonControlData("_SCAN_RIBBONTAB_ADJUST_ALL_BUTTON", "GL_ITE_2000_1067",
                                        "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/execute_adjust-s.png",
                                        DtControlType.Control, DtCustomizeType.CustomizeAndQAT, new List<string>()),
        };
    }
}
