/*
 * Code-behind for a ribbon tab defined in XAML. It only builds the tab's content and logs the
 * start and end of construction.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Configuration.Common;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonFaxLibraryTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonFaxLibraryTab : RibbonTab
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRibbonFaxLibraryTab()
        {
            // The finally block writes the end log even when InitializeComponent throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                InitializeComponent();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
    }
}
