/*
 * Opens a given URL through the shell in the default web browser, and turns any failure into a
 * Feeder browser-launch exception that carries error code "20", "01", "001" and the original
 * error.
 */
using System;
using System.Diagnostics;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// フィード項目のリンク先をWebブラウザで開くクラスです。
    /// </summary>
    public static class CDtWebBrowserLauncher
    {
        #region Field

        /// <summary> クラスID </summary>
        private const string CLASS_ID = "20";

        #endregion Field

        #region Public Method

        /// <summary>
        /// 指定URLを既定のWebブラウザで開く
        /// </summary>
        /// <param name="i_url">開くURL</param>
        /// <exception cref="CDtFeederWebBrowserLaunchException">Webブラウザの起動に失敗した場合</exception>
        public static void LaunchWebBrowserProcess(string i_url)
        {
            const string METHOD_ID = "01";
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWebBrowserLauncher." + CIwLogger.GetMethodName("LaunchWebBrowserProcess"), "i_url={0}", i_url);

                // With the .NET Framework default UseShellExecute, the shell opens the URL with the
                // associated browser.
                using (Process.Start(i_url))
                {
                }
            }
            catch (Exception error)
            {
                // Any exception from Start is logged and rethrown wrapped. The end-of-call log
                // entry in the finally block is written either way.
                CDtDefines.Logger.LogErrorException(error);
                throw new CDtFeederWebBrowserLaunchException("Web browser launch error.",
                                                             error,
                                                             CDtFeederConstants.MODULE_ID_FEEDER,
                                                             CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWebBrowserLauncher." + CIwLogger.GetMethodName("LaunchWebBrowserProcess"));
            }
        }

        #endregion Public Method
    }
}
