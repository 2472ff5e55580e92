using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls.Ribbon;
using System.CodeDom.Compiler;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonCategoryRecycleBinTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonCategoryRecycleBinTab : RibbonTab
    {
        /// <summary>
        ///.ctor
        /// </summary>
        public CDtRibbonCategoryRecycleBinTab()
        {
            // The finally block writes the end log even if InitializeComponent throws while
            // loading this tab's XAML. The exception still propagates to the caller creating the
            // tab.
            try
            {
                // Output the function start log.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Initialize ribboncategoryrecyclebintab.xaml
                this.InitializeComponent();
            }
            finally
            {
                // Output the function end log.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }      
    }
}
