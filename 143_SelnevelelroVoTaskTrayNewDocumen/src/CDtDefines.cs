/*
 * Holds the module and component identifiers used for logging and a shared logger for the module.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    // Log用定義クラス
    internal static class CDtDefines
    {
        public const string MODULE_ID = "AFH";
        public const string COMPONENT_ID = "DocumentMonitor";

        #region Logger

        private static CIwLogger s_logger;
        public static CIwLogger Logger
        {
            get
            {
                // The logger is fetched for MODULE_ID on first access and then reused.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger(MODULE_ID);
                }
                return s_logger;
            }
        }

        #endregion
    }
}
