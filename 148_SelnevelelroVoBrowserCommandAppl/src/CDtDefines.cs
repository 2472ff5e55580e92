/*
 * Gives the command application one shared logger, fetched from the log manager under "MCA" on
 * first use.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Application
{
    static class CDtDefines
    {
        #region Logging related members
        private static CIwLogger s_logger = null;

        /// <summary>
        /// Logger for debug and trace
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                // The first read creates the logger, and later reads return that cached instance.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MCA");
                }

                return s_logger;
            }
        }
        #endregion
    }
}
