using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID (エラーコード TDMxxxxxx、メッセージ MG_TDM_xxxx の TDM)
        /// </summary>
        public const string MODULE_ID = "TDM";

        /// <summary>
        /// トレース用ログカテゴリ (LogComment のレベル。他のログ出力が直接書く 15u と同じ値)
        /// </summary>
        public const uint CATEGORY_TRACE = 15u;

        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger;

        /// <summary>
        /// Logger (初回の取得時に MODULE_ID で作成し、以後は同じインスタンスを返す)
        /// </summary>
        public static CIwLogger Logger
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
    }
}
