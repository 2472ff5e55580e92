/*
 * Holds this module's identifiers and gives a logger keyed by MODULE_ID.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.DocumentImport
{
    public static class CDtDefines
    {
        internal const string MODULE_ID = "IDI";

        public const string COMPONENT_ID = "IntegrateEditor";

        internal static CIwLogger Logger
        {
            // Asks the log manager again on every read; nothing is cached here.
            get { return CIwLogManager.GetLogger(MODULE_ID); }
        }

    }
}
