using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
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
        /// Get Logger (module short id "MVW", see CDtBrowserConstants)
        /// </summary>
        /// <value>CIwLogger</value>
        public static CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MVW");
                }
                return s_logger;
            }
        }
        #endregion
    }
}
