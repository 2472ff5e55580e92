/*
 * Shares the module and component IDs, and a logger fetched from CIwLogManager under MODULE_ID on
 * every access.
 */
using Selnevel.iW.Common.Library.Log ;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    internal static class CDtDefines
    {
        internal const string MODULE_ID = "ITC" ;
        public const string COMPONENT_ID = "IntegrateEditor" ;
        internal static CIwLogger Logger { get { return CIwLogManager.GetLogger( MODULE_ID ) ; } }
    }
}
