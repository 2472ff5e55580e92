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
                if (s_logger == null)
                {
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
        }
    }
}
