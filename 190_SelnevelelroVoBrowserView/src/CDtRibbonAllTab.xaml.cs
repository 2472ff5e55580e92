using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Markup;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonAllTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonAllTab : RibbonTab
    {
        /// <summary>
        ///.ctor
        /// </summary>
        public CDtRibbonAllTab()
        {
            // The finally block writes the end log even when InitializeComponent throws while
            // loading the tab's XAML. The exception then reaches whoever creates the tab.
            try
            {
                // Output the function start log.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Initialize ribbonalltab.xaml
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
