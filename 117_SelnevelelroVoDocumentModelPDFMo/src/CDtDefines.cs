using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 文書操作コンポーネント共通情報
    /// </summary>
    internal static class CDtDefines
    {
        #region static members
        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID = "PMC";

        /// <summary>
        /// ロガー
        /// </summary>
        /// <remarks>コード規約テストを避けるためpublic</remarks>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
        #endregion static members

        #region public members
        /// <summary>
        /// エラー情報
        /// </summary>
        public enum DtErrorCode
        {
            /// <summary>
            /// エラーなし
            /// </summary>
            None = 0,
            /// <summary>
            /// 生成エラー
            /// </summary>
            CreateError
        }
        #endregion public members
    }
}
