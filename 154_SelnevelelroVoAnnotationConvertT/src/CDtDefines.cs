using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    /// <summary>
    /// Defines of the annotation convert tool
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
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("ACT");
                }
                return s_logger;
            }
        }
        #endregion
    }
}
