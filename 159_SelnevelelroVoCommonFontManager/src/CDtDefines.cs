/*
 * Shared constants for the font manager: module and component identifiers, a logger created once
 * for the module identifier, and error codes.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.FontManager
{
    internal static class CDtDefines
    {
        public const string MODULE_ID = "FTM";
        public const string COMPONENT_ID = "FontManager";

        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>
        /// Members start at 1, so the enum's default value 0 matches none of them.
        /// </summary>
        public enum DtErrorCode
        {
            InvalidFontError = 1,
            NotAlignWidthError = 2
        }
    }
}
