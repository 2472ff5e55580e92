/*
 * Code-behind for a ribbon tab whose layout is in XAML. Construction builds that content and
 * writes start and end log lines.
 */
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Configuration.Common;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonMyTrayTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonMyTrayTab : RibbonTab
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRibbonMyTrayTab()
        {
            // The end log sits in finally, so it is written even if building the content fails.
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
