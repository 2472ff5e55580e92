/*
 * Holds the logger module ID and the file extensions, with wildcard filters, for whole-settings
 * (.iwdtst) and component (.iwdtsa) export files.
 */
using System;

namespace Selnevel.elroVo.Common.Configuration.Import {
    public static class CDtImportDefines {
        public const String MODULE_ID_SETTING_IMPORT_EXPORT = "SIE";

        // インポート対象拡張子
        public const string EXPORTED_FILE_EXTENSION = ".iwdtst";
        public const string EXPORTED_FILE_EXTENSION_FILTER_FOOTER = "*.iwdtst";
        public const string EXPORTED_FILE_COMPONENT_EXTENSION = ".iwdtsa";
        public const string EXPORTED_FILE_COMPONENT_EXTENSION_FILTER_FOOTER = "*.iwdtsa";
    }
}
