/*
 * Supplies one cached logger, fetched from CIwLogManager under the name "MCM", through the static
 * Logger property.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Difine 
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger;

        #region public

        /// <summary>
        /// Get Logger
        /// </summary>
        /// <value>CIwLogger</value>
        public static CIwLogger Logger
        {
            get
            {
                // The logger is fetched on the first read, and every later read returns that same
                // cached instance.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MCM");
                }
                return s_logger;
            }
        }
        #endregion
    }
}
