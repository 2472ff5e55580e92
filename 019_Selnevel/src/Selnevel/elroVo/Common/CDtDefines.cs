/*
 * Holds shared constants for the Common component and hands out the logger registered under the
 * module ID "CTF".
 */
namespace Selnevel.elroVo.Common
{
    using Selnevel.iW.Common.Library.Log;

    internal static class CDtDefines
    {
        internal static CIwLogger Logger
        {
            get
            {
                return CIwLogManager.GetLogger("CTF");
            }
        }

        public const string COMPONENT_ID = "Common";
        internal const string MODULE_ID = "CTF";
        public const string RUNTIME_VARIABLE_NAME = "$";
    }
}
