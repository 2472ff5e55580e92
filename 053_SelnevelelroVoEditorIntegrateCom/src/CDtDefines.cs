/*
 * Holds the common UI module's identifier, the error and warning codes it reports, and a shared
 * logger. The logger is created on the first read of Logger and cached in a static field, so later
 * reads return the same instance.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI
{
    /// <summary>
    /// 共通UI（Editor.Integrate.CommonUI）の定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID（エラーコード・警告コードにも使う）
        /// </summary>
        internal const string MODULE_ID = "ICU";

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
                // A null field means no logger has been fetched yet; once set, the field is never
                // cleared, so this lookup runs only on the first read.
                if (s_logger == null)
                {
                    // The logger is looked up by MODULE_ID ("ICU"), so changing that constant
                    // changes which logger this module writes to.
                    s_logger = CIwLogManager.GetLogger(MODULE_ID);
                }
                return s_logger;
            }
        }

        /// <summary>
        /// Error code
        /// </summary>
        public enum DtErrorCode
        {
            /// <summary>印刷部数が範囲外の場合</summary>
            CopiesOverRangeWarning,

            /// <summary>プリンタの設定（DEVMODE）が変更された場合</summary>
            DevmodeChangeWarning,

            /// <summary>プリンタの選択に失敗した場合</summary>
            SelectPrinterError,

            /// <summary>プリンタのプロパティダイアログの表示に失敗した場合</summary>
            ShowPrinterPropertyDialogError,

            /// <summary>入力文字列が最大長を超えた場合</summary>
            TextMaxLengthOver,

            /// <summary>禁則文字が含まれている場合</summary>
            InvalidPartString,

            /// <summary>禁則文字が部分文字列の先頭にある場合</summary>
            InvalidPrefixString,

            /// <summary>禁則文字が部分文字列の末尾にある場合</summary>
            InvalidPostfixString,

            /// <summary>禁則文字が連続している場合</summary>
            InvalidContinuedString,

            /// <summary>禁則文字が部分文字列として含まれている場合</summary>
            invalidPerfectString,

            /// <summary>PDFのエクスポートに失敗した場合</summary>
            ExportPdfError,

            /// <summary>Officeファイルのエクスポートに失敗した場合</summary>
            ExportOfficeError,

            /// <summary>画像のエクスポートに失敗した場合</summary>
            ExportImageError,
        }
    }
}
