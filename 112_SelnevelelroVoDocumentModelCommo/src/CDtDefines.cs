using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// コード用定数定義クラス。
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// ログ出力用。
        /// </summary>
        public const string COMPONENT_ID = "DocumentModel";
        /// <summary>
        /// ログ出力用。
        /// </summary>
        public const string MODULE_ID = "DMC";
        /// <summary>
        /// ロガー。
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>
        /// エラーコード
        /// </summary>
        public enum DtErrorCode
        {
            /// <summary>
            /// 無効なプリンタエラー
            /// </summary>
            InvalidPrinterError = 1,
            /// <summary>
            /// リストア不可能エラー
            /// </summary>
            RestoreImpossibleError = 999,
        };

    }
}
