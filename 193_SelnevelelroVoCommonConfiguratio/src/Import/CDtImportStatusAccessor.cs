/*
 * Reads and writes a one-element XML file holding a DtImportResultKinds value, at a path chosen by
 * the caller. The two public paths are the setting tool and application status files in the user's
 * local Import folder. Read and Save both hold one named system mutex, shared by every instance
 * whatever its path, so any process using it waits while another reads or writes. Both log
 * exceptions and swallow them: Read then returns None and Save simply returns.
 */
namespace Selnevel.elroVo.Common.Configuration.Import
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Xml;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Accessor for import status
    /// </summary>
    public class CDtImportStatusAccessor
    {
        /// <summary>
        /// import status file name for setting tool
        /// </summary>
        private const string IMPORT_STATUS_TOOL_FILE_NAME = "TempImportStatus.xml";

        /// <summary>
        /// import status file name for application
        /// </summary>
        private const string IMPORT_STATUS_APP_FILE_NAME = "TempImportStatusApp.xml";

        /// <summary>
        /// The Mutex Name
        /// </summary>
        private const string MUTEX_NAME = "Selnevel.elroVo.Common.Import.Status";

        /// <summary>
        /// Node name
        /// </summary>
        private const string NODE_IMPORT_RESULT_KINDS = "DtImportResultKinds";

        /// <summary>
        /// user import folder path
        /// </summary>
        public static readonly string USER_IMPORT_FOLDER_PATH = CIwAppEnvironment.GetLocalAppDataPath("Import", LocaleType.Neutral) + @"\";

        /// <summary>
        /// import status file path for setting tool
        /// </summary>
        public static readonly string IMPORT_STATUS_TOOL_FILEPATH = USER_IMPORT_FOLDER_PATH + IMPORT_STATUS_TOOL_FILE_NAME;

        /// <summary>
        /// import status file path for application
        /// </summary>
        public static readonly string IMPORT_STATUS_APP_FILEPATH = USER_IMPORT_FOLDER_PATH + IMPORT_STATUS_APP_FILE_NAME;

        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("SIE");

        /// <summary>
        /// file path for Import Status
        /// </summary>
        private string m_xmlFilePath;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_statusFilePath">path of the import status file.</param>
        public CDtImportStatusAccessor(string i_statusFilePath)
        {
            // The path is stored as given and is not checked until Read or Save uses it.
            m_xmlFilePath = i_statusFilePath;
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <returns>type: DtImportResultKinds.</returns>
        public DtImportResultKinds Read()
        {
            // Stays None for a missing file, a different root element, empty text, text that does
            // not parse, or any exception.
            DtImportResultKinds result = DtImportResultKinds.None;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                using (Mutex mutex = new Mutex(false, MUTEX_NAME))
                {
                    try
                    {
                        // Blocks with no timeout until the lock is free.
                        mutex.WaitOne();
                        if (File.Exists(m_xmlFilePath))
                        {
                            XmlDocument document = new XmlDocument();
                            CIwFile.Load(ref document, m_xmlFilePath);

                            DtImportResultKinds processResult;

                            if (document.DocumentElement != null &&
                            document.DocumentElement.Name.Equals(NODE_IMPORT_RESULT_KINDS) &&
                            !string.IsNullOrEmpty(document.DocumentElement.InnerText))
                            {
                                // This overload is case-sensitive and also accepts numeric text:
                                // "OK" gives OK, "ok" fails, and "1" gives the value 1.
                                if (Enum.TryParse(document.DocumentElement.InnerText, out processResult))
                                {
                                    result = processResult;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when loading fails; the exception then reaches the outer
                        // catch, which logs it and leaves result as None.
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            }

            return result;
        }

        /// <summary>
        /// Save
        /// </summary>
        /// <param name="i_resultj">type: DtImportResultKinds.</param>
        public void Save(DtImportResultKinds i_resultj)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                using (Mutex mutex = new Mutex(false, MUTEX_NAME))
                {
                    try
                    {
                        mutex.WaitOne();

                        // Create folder
                        if (!File.Exists(m_xmlFilePath))
                        {
                            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(m_xmlFilePath));
                            if (!dir.Exists)
                            {
                                dir.Create();
                            }
                        }

                        // The whole document is rebuilt on each call, so the file holds only the
                        // latest result. For example, after a failure it is a single
                        // DtImportResultKinds root whose text is NG.
                        XmlDocument document = new XmlDocument();

                        // Write XML Version
                        XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "utf-8", null);
                        document.AppendChild(declaration);

                        XmlElement importStatusKinds = document.CreateElement(NODE_IMPORT_RESULT_KINDS);
                        // ToString writes the member name, which Read parses back; a value with no
                        // named member is written as its number.
                        importStatusKinds.InnerText = i_resultj.ToString();
                        document.AppendChild(importStatusKinds);

                        // The write happens while the mutex is held, so a Read that takes the same
                        // mutex in any process waits until it finishes.
                        CIwFile.Save(document, m_xmlFilePath);
                        s_logger.LogComment(0x0f, "Save_FileName:{0}", m_xmlFilePath);
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
