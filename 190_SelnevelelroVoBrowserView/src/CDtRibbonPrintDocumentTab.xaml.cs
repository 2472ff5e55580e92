using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Markup;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonPrintDocumentTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonPrintDocumentTab : RibbonTab
    {
        /// <summary>
        ///.ctor
        /// </summary>
        public CDtRibbonPrintDocumentTab()
        {
            // The finally block writes the end log even if InitializeComponent throws while
            // loading this tab's XAML. The exception still propagates to the code constructing the
            // tab.
            try
            {
                // Output the function start log.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Initialize ribbonprintdocumenttab.xaml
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
