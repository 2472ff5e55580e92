namespace Selnevel.elroVo.Binder.Preview
{
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Preview定義クラスです
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// BPVモジュールのモジュールID
        /// </summary>
        public const string MODULE_ID = "BPV";

        /// <summary>
        /// ロガー
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>
        /// エラーコードを表します。
        /// </summary>
        public enum ErrorCode
        {
            /// <summary>
            /// 生成エラー
            /// </summary>
            CreationError = 1,

            /// <summary>
            /// 情報更新エラー
            /// </summary>
            UpdataInformationError = 2,

            /// <summary>
            /// 情報キャンセルエラー
            /// </summary>
            CancelError = 3
        }
    }
}
