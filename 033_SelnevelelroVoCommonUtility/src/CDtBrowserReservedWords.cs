/*
 * Exposes one shared instance that loads the reserved-word XML from the neutral browser data
 * folder when it is created, and then returns the resolved words. The load runs once, from a
 * static field initializer, so a load failure shows up on first use of the type as a
 * TypeInitializationException that wraps it.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// CDtBrowserReservedWords class
    /// </summary>
    public sealed class CDtBrowserReservedWords
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MCU");
        /// <summary>
        /// Self instance
        /// </summary>
        private static readonly CDtBrowserReservedWords s_instance = new CDtBrowserReservedWords();
        /// <summary>
        /// DtBrowserReservedWordsData instance
        /// </summary>
        private CDtBrowserReservedWordsData m_browserReservedWordsData;

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static CDtBrowserReservedWords Instance { get { return s_instance; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtBrowserReservedWords()
        {
            try
            {
                // s_logger is declared above s_instance, so static initialization assigns it
                // before this constructor runs; swapping those two declarations would leave it
                // null here.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                m_browserReservedWordsData = new CDtBrowserReservedWordsData();

                String filePath = CDtBrowserReservedWordsConstants.NEUTRAL_XML_DATA_FOLDER_PATH + CDtBrowserReservedWordsConstants.BROWSER_RESERVED_WORDS_XML_FILE_NAME;
                m_browserReservedWordsData.Load(filePath);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// GetBrowserReservedWords method
        /// </summary>
        public IList<string> GetBrowserReservedWords()
        {
            // A new list is built on each call, so callers may change it without touching the
            // loaded data.
            return m_browserReservedWordsData.GetProperties();
        }
    }
}
