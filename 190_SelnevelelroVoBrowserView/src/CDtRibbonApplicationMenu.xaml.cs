using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls.Ribbon;
using System.CodeDom.Compiler;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonApplicationMenu.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonApplicationMenu : RibbonApplicationMenu
    {
        /// <summary>
        ///.ctor
        /// </summary>
        public CDtRibbonApplicationMenu()
        {
            // The finally block writes the end log even if InitializeComponent throws while
            // loading the menu's XAML. The exception still propagates to the caller creating the
            // menu.
            try
            {
                // Output the function start log.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Initialize ribbonapplicationmenu.xaml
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
