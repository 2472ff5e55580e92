/*
 * Lazily fetches a logger named "MOP" from the log manager on first use and caches it in a static
 * field, so every later read of Logger returns that same instance.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Output.Printer
{
    /// <summary>
    /// Printer log
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static Selnevel.iW.Common.Library.Log.CIwLogger s_logger;

        /// <summary>
        /// ロガー
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                // Only the first read, while the field is still null, asks the log manager for the
                // logger.
                if ( s_logger == null )
                {
                    s_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger( "MOP" );
                }
                return s_logger;
            }
        }
    }
}
