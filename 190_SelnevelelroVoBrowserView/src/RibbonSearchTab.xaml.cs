/*
 * Code-behind for a XAML-defined ribbon tab. The constructor builds its content between start and
 * end log calls.
 */
using System.Windows.Controls.Ribbon;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Configuration.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonSearchTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonSearchTab : RibbonTab
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRibbonSearchTab()
        {
            // The end log is in finally, so it runs even if InitializeComponent throws an
            // exception.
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
