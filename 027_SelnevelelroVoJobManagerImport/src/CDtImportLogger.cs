using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// FAX送信履歴構築のログ情報です。ログ出力自体はCDtImporterConstants.Logger(CIwLogger)が行います。
    /// </summary>
    internal static class CDtImportLogger
    {
        /// <summary>
        /// ログ情報の定義
        /// </summary>
        internal static class CDtLogInfo
        {
            /// <summary>
            /// コメントログ(LogComment)のレベル
            /// </summary>
            internal static class enumLogLevel
            {
                /// <summary>
                /// 通常のコメント
                /// </summary>
                public const uint NORMAL = CIwLogger.LogLevel.LOG_LEVEL_MESSAGE;
            }
        }
    }
}
