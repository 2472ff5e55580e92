using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.UI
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
        /// Get Logger (module short id "MMU", see CDtBrowserConstants)
        /// </summary>
        /// <value>CIwLogger</value>
        public static CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MMU");
                }
                return s_logger;
            }
        }
        #endregion
    }
}
