/*
 * Module-wide constants and the shared logger for the preview code, plus a helper that builds
 * common error codes tagged with this module's ID. MODULE_ID is the single value that both the
 * logger lookup and the error codes depend on.
 */
using System;

using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Xml.Serialization;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Resource;
using System.Windows.Shell;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Editor.Integrate.Editor;


namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    ///  PDFプレビューWindowのDefinesクラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        internal const string MODULE_ID="ITP";

        /// <summary>
        /// コンポーネントID
        /// </summary>
        public const string COMPONENT_ID = "IntegratePreview";

        /// <summary>
        /// logger 
        /// </summary>
        private static CIwLogger s_logger = null;

        /// <summary>
        /// Logger.
        /// </summary>
        internal static CIwLogger Logger
        {
            get
            {
                // The logger is fetched on first use and then reused, so every caller of Logger
                // shares the one logger selected by MODULE_ID.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger(MODULE_ID);
                }
                return s_logger;
            }
        }

        /// <summary>
        /// Exitコードエラー
        /// </summary>
        internal const int EXIT_CODE_ERROR = 1;

        /// <summary>
        /// エラーコード判定
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        internal static string GetCommonErrorCode(Exception ex, DtErrorCode errorCode)
        {
            // Passes the exception, MODULE_ID and the numeric value of the DtErrorCode; the
            // mapping to a code string is done by CDtErrorAnalysis, and the resulting code carries
            // this module's ID.
            return CDtErrorAnalysis.GetCommonErrorCode(ex, MODULE_ID, (int)errorCode);
        }
    }
}
