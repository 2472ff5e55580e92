/*
 * Code-behind for a XAML ribbon tab. Its constructor builds the tab's content and brackets that
 * work with start and end log entries.
 */
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Configuration.Common;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonHomeTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonHomeTab : RibbonTab
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRibbonHomeTab()
        {
            // Because of try/finally, the end entry is logged whether InitializeComponent succeeds
            // or throws.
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
