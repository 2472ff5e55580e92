using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Holds constants and the shared logger for the cabinet commands.
    /// </summary>
    internal static class CDtDefines
    {
        #region Definition

        /// <summary>
        /// The file filter suffix for all files, built from the wildcard and the period constant.
        /// </summary>
        internal const string ALL_FILE_FILTER_FOOTER = "*"  // *.*
                                                       + CDtBrowserConstants.STRING_PERIOD
                                                       + "*";

        #endregion Definition

        #region Logger definition

        /// <summary>
        /// log instance
        /// </summary>
        private static CIwLogger s_logger;

        /// <summary>
        /// Get log instance.
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                // The logger is fetched under the name "MCB" on first access and reused after
                // that.
                if( s_logger == null )
                {
                    s_logger = CIwLogManager.GetLogger( "MCB" );
                }

                return s_logger;
            }
        }

        #endregion Logger definition
    }
}
