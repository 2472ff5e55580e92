using System;
using Selnevel.iW.Common.Library.Data;
using System.IO;

namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// CDtBrowserReservedWordsConstants class
    /// </summary>
    static class CDtBrowserReservedWordsConstants
    {
        /// <summary>
        /// BROWSER_RESERVED_WORDS_INCLUDE_MODULE_ID variable.
        /// </summary>
        public const String BROWSER_RESERVED_WORDS_INCLUDE_MODULE_ID = "MCU";
        /// <summary>
        /// NEUTRAL_XML_DATA_FOLDER_PATH variable.
        /// </summary>
        public static readonly String NEUTRAL_XML_DATA_FOLDER_PATH = CIwAppEnvironment.GetCommonAppDataPath("Browser", LocaleType.Neutral) + Path.DirectorySeparatorChar;
        /// <summary>
        /// BROWSER_RESERVED_WORDS_XML_FILE_NAME variable.
        /// </summary>
        public const String BROWSER_RESERVED_WORDS_XML_FILE_NAME = "BrowserReservedWords.xml";
        /// <summary>
        /// BROWSER_RESERVED_WORDS_XML_ID variable.
        /// </summary>
        public const Int32 BROWSER_RESERVED_WORDS_XML_ID = 101;

    }
}
