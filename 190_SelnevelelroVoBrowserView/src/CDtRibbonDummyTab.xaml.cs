using System.Windows.Controls.Ribbon;

using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Markup;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbonDummyTab.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbonDummyTab : RibbonTab
    {
        /// <summary>
        ///.ctor
        /// </summary>
        public CDtRibbonDummyTab()
        {
            // Start and end are logged around InitializeComponent. The finally block logs the end
            // even if loading CDtRibbonDummyTab.xaml throws, and the exception still propagates.
            try
            {
                // Output the function start log.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Initialize ribbondummytab.xaml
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
