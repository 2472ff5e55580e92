/*
 * Holds the module and component identifiers for the auto-execution target manager and a logger
 * that is fetched from CIwLogManager under MODULE_ID on first access and then reused through the
 * cached static field.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID = "ATM";
        /// <summary>
        /// 自動実行設定管理モジュール用コンポーネントID
        /// </summary>
        public const string COMPONENT_ID = "DocumentMonitor";

        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger;
        public static CIwLogger Logger
        {
            get
            {
                if( s_logger == null )
                {
                    s_logger = CIwLogManager.GetLogger( MODULE_ID );
                }
                return s_logger;
            }
        }
    }
}
