/*
 * Holds the library's module and component IDs, plus a logger looked up by the module ID.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.ImageLib
{
    static class CDtDefines
    {
        public const string MODULE_ID = "IML";
        public const string COMPONENT_ID = "ImageLib";

        internal static CIwLogger Logger
        {
            // Looked up again on every read; this class does not cache it.
            get { return CIwLogManager.GetLogger(MODULE_ID); }
        }
    }
}
