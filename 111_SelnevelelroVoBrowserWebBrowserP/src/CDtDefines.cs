using System;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
    /// <summary>
    /// Define
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// 異常終了コード
        /// </summary>
        internal const Int32 EXIT_CODE_ERROR = 1;

        /// <summary>
        /// ログ出力オブジェクト
        /// </summary>
        private static CIwLogger s_logger;

        /// <summary>
        /// ログ出力オブジェクト
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    // Created on first access rather than when the type loads.
                    s_logger = CIwLogManager.GetLogger("MBW");
                }
                return s_logger;
            }
        }

        /// <summary>
        /// Dispatcherからプレビューを作成したウィンドウを取得する。
        /// </summary>
        /// <returns>作成したウィンドウの指標</returns>
        public static DtPreviewWindow GetPreviewWindowType()
        {
            DtPreviewWindow previewWindow = DtPreviewWindow.None;

            try
            {
                Logger.LogFunctionStart("CDtDefines." + CIwLogger.GetMethodName());

                // The calling thread decides the result. The browser dispatcher thread gives MAIN
                // and the search dispatcher thread gives SEARCH. A dispatcher that is still null
                // never matches, and any other thread yields None.
                if (Thread.CurrentThread.Equals(CDtWebBrowserPreviewMain.DispatcherForBrowser?.Thread))
                {
                    previewWindow = DtPreviewWindow.MainWindow;
                }
                else if (Thread.CurrentThread.Equals(CDtWebBrowserPreviewMain.DispatcherForSearch?.Thread))
                {
                    previewWindow = DtPreviewWindow.SearchWindow;
                }

                return previewWindow;
            }
            finally
            {
                Logger.LogFunctionEnd("CDtDefines." + CIwLogger.GetMethodName(), "PreviewWindowType:{0}", previewWindow.ToString());
            }
        }
    }
}
