/*
 * Holds the constants shared by this library: file extensions treated as external Excel and text
 * references, identifiers for logging and message ID lookup, record delimiters, and the bounds for
 * font size. It also exposes a logger for the module ID.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Variable.Common
{
    /// <summary>
    /// ロジック群全般で使用される定数群
    /// </summary>
    public static class CDtDefines
    {
        // 外部参照ＥＸＣＥＬ拡張子
        public const string EXTENTION_EXCEL_XLS = ".xls";
        public const string EXTENTION_EXCEL_XLSX = ".xlsx";
        public const string EXTENTION_EXCEL_XLSM = ".xlsm";
        public const string EXTENTION_EXCEL_XLSB = ".xlsb";

        // 外部参照TEXT拡張子
        public const string EXTENTION_TEXT_TXT = ".txt";
        public const string EXTENTION_TEXT_CSV = ".csv";

        #region Log
        internal const string MODULE_ID = "VCM";
        #endregion

        public const string COMPONENT_ID = "VariableLib";
        public const string APPNAME = "Variable";

        public const string Keyword_MessageIDCreator = "Selnevel.elroVo.Editor.Variable";

        public const string RECORD_START_MARK = "<";
        public const string RECORD_END_MARK = ">";

        public const double FONT_SIZE_MIN = 4;
        public const double FONT_SIZE_MAX = 666.6667;

        #region プロパティ

        /// <summary>
        /// The logger is not cached here. Each access asks CIwLogManager.GetLogger for the logger
        /// registered under MODULE_ID.
        /// </summary>
        internal static CIwLogger Logger
        {
            get
            {
                return CIwLogManager.GetLogger(MODULE_ID);
            }
        }

        #endregion
    }
}
