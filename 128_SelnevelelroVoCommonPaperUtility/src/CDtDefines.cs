using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PaperUtility
{
    /// <summary>
    /// Definition of constants and enumerations used in the PPU components
    /// </summary>    
    internal static class CDtDefines
    {
        ///<summary>Logger Module ID to be used in Module.xml</summary>
        public const string MODULE_ID = "PPU";

        ///<summary>Logger Comp ID to be used in Module.xml</summary>
        public const string COMPONENT_ID = "PaperSettings";

        ///<summary>Component using CIwEnvironment.</summary>
        public const string COMMON_COMPONENT_ID = "Common";

        ///<summary>Logger instance that can be used to log events in the context of the PaperSettings components</summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        ///<summary>   Codes for the PPU errors</summary>
        public enum DtErrorCode : int
        {
            ///<summary>   No error </summary>
            None = 0,
        };
    }
}
