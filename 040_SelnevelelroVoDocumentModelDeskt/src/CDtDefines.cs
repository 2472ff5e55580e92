using Selnevel.iW.Common.Library.Log ;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// DAC Defines.
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// Module ID.
        /// </summary>
        public const string MODULE_ID = "DAC";

        /// <summary>
        /// Logger.
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
