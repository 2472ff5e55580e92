/*
 * Code-behind for a ribbon tab laid out in XAML. Construction builds the tab content and logs its
 * start and end.
 */
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Configuration.Common;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonShareLibraryTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonShareLibraryTab : RibbonTab
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRibbonShareLibraryTab()
        {
            // Keeping the end log in finally means it is recorded even when InitializeComponent
            // raises an exception.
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
