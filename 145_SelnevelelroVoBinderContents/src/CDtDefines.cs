using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Contents
{
    /// <summary>
    /// LOGGER is created once, named by MODULE_ID, when this class is first used, and every caller
    /// shares it.
    /// </summary>
    static internal class CDtDefines
    {
        /// <summary>
        /// Module Id
        /// </summary>
        public const string MODULE_ID = "BCT";

        /// <summary>
        /// DtErrorCode
        /// </summary>
        public enum DtErrorCode
        {
            /// <summary>
            /// ContentsLayoutError 
            /// </summary>
            ContentsLayoutError = 1,
            /// <summary>
            /// ContentsDrawError 
            /// </summary>
            ContentsDrawError = 2,
        }

        /// <summary>
        /// The logger of this application.
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
