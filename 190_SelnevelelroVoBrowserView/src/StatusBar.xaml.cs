/*
 * Code-behind for the status bar. Its constructor builds the XAML content and logs start and end.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// StatusBar.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtStatusBar
    {
        public CDtStatusBar()
        {
            // The end log is in finally, so it is written even if initialization fails.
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
