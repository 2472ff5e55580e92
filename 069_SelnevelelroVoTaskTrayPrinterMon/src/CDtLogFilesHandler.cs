/*
 * Loads, prunes and writes the three XML log files kept in the task tray's local application data
 * folder: print jobs, sent faxes and received faxes. ReadLogs picks a per-file reader from the
 * type argument, drops entries past the retention window through UpdateLogs, and writes the file
 * back only when something was dropped. SaveLogs picks the matching per-file writer the same way.
 * A reader that finds the file or folder missing treats it as an empty log and writes an empty
 * file in its place. Times are stored as UTC round-trip strings and parsed back with the invariant
 * culture.
 */
namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Xml;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.TaskTray.Gadget;
    using Selnevel.elroVo.TaskTray.Utility;
    using LogStatusType = Selnevel.elroVo.TaskTray.DocumentMonitor.LogStatusType;

    /// <summary>
    /// ログファイルの読み込みおよび更新を行います。
    /// </summary>
    public static class CDtLogFilesHandler
    {
        /// <summary>
        /// ログファイルのディレクトリパス。
        /// </summary>
        public static readonly string LOG_FILE_DIRECTORYPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral) + "\\";
        /// <summary>
        /// 印刷ログファイルパス。
        /// </summary>
        public static readonly string PRINTLOG_FILE_PATH = LOG_FILE_DIRECTORYPATH + PRINTLOG_FILE_NAME;
        /// <summary>
        /// FAX送信ログファイルパス。
        /// </summary>
        public static readonly string FAXSENDLOG_FILE_PATH = LOG_FILE_DIRECTORYPATH + FAXSENDLOG_FILE_NAME;
        /// <summary>
        /// FAX受信ログファイルパス。
        /// </summary>
        public static readonly string FAXRECIEVELOG_FILE_PATH = LOG_FILE_DIRECTORYPATH + FAXRECIEVELOG_FILE_NAME;

        private const string s_moduleId = "TPM";
        /// <summary>
        /// These names are constants, so the static paths above can use them even though they are
        /// declared later. The directory path, by contrast, is a static field whose initializer
        /// runs in textual order, so it must stay declared before the paths that append to it.
        /// </summary>
        private const string PRINTLOG_FILE_NAME = "PrintLog.xml";
        private const string FAXSENDLOG_FILE_NAME = "FaxSendLog.xml";
        private const string FAXRECIEVELOG_FILE_NAME = "FaxReceiveLog.xml";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// ログファイルを読み込みます。
        /// ログファイルを読み込んだ後、保存日数を超えた古い情報を削除し、ログファイルを更新します。
        /// </summary>
        /// <typeparam name="T">読み込むログの型。 CDtLogObjectPrint型又はCDtLogObjectFax型</typeparam>
        /// <param name="i_keepDays">ログ保存日数</param>
        /// <returns>ログの一覧</returns>
        /// <exception cref="XmlException">XML 解析中にエラーが発生した場合。</exception>
        public static ObservableCollection<T> ReadLogs<T>(Int64 i_keepDays)
        {
            try
            {
                // Start and end entries are written inside try/finally, so the end entry is logged
                // even when reading or saving throws.
                s_logger.LogLocalFunctionStart("CDtLogFilesHandler.ReadLogs", "type={0}", typeof(T).ToString());

                // The folder is created before any reader runs, so both the reader's fallback save
                // and the later prune save have a folder to write into.
                DirectoryInfo dirInfo = new DirectoryInfo(LOG_FILE_DIRECTORYPATH);
                if (!dirInfo.Exists)
                    dirInfo.Create();

                ObservableCollection<T> logs = null;
                // Each cast succeeds because that reader returns exactly ObservableCollection of T
                // for that T. For any other type argument no branch runs and logs stays null;
                // UpdateLogs then removes nothing, no save happens, and null is returned.
                if (typeof(T) == typeof(CDtLogObjectPrint))
                {
                    logs = readPrintLogFile() as ObservableCollection<T>;
                }
                else if (typeof(T) == typeof(CDtLogObjectFaxSend))
                {
                    logs = readFaxSendtLogFile() as ObservableCollection<T>;
                }
                else if (typeof(T) == typeof(CDtLogObjectFaxReceive))
                {
                    logs = readFaxRecievetLogFile() as ObservableCollection<T>;
                }

                // UpdateLogs にて古いログ削除処理を行っている
                int diffCount = UpdateLogs<T>(logs, i_keepDays);
                // diffCount is the number of entries UpdateLogs removed from logs in place. That
                // same collection object is then written and returned, so the caller receives the
                // pruned list.
                if (0 < diffCount)
                {
                    s_logger.LogComment(65535u, "ReadLogs<{0}>: {1} logs deleted", typeof(T).ToString(), diffCount);
                    // 1件以上削除された場合は保存を行う
                    SaveLogs(logs);
                }
                return logs;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd("CDtLogFilesHandler.ReadLogs", null, null);
            }
        }

        /// <summary>
        /// ログファイルを保存します。
        /// </summary>
        /// <typeparam name="T">保存するログの型。 CDtLogObjectPrint型又はCDtLogObjectFax型</typeparam>
        /// <param name="i_logs">ログ</param>
        public static void SaveLogs<T>(ObservableCollection<T> i_logs)
        {
            try
            {
                s_logger.LogLocalFunctionStart("CDtLogFilesHandler.SaveLogs", "type={0}", typeof(T).ToString());

                // Same type dispatch as ReadLogs; a type argument other than the three log types
                // writes nothing.
                if (typeof(T) == typeof(CDtLogObjectPrint))
                {
                    // The as-cast returns the same collection object, so the writer sees exactly
                    // the caller's entries in their current order.
                    ObservableCollection<CDtLogObjectPrint> printLogs = i_logs as ObservableCollection<CDtLogObjectPrint>;
                    savePrintLog(printLogs);
                }
                else if (typeof(T) == typeof(CDtLogObjectFaxSend))
                {
                    ObservableCollection<CDtLogObjectFaxSend> faxSendLogs = i_logs as ObservableCollection<CDtLogObjectFaxSend>;
                    saveFaxSendLog(faxSendLogs);
                }
                else if (typeof(T) == typeof(CDtLogObjectFaxReceive))
                {
                    ObservableCollection<CDtLogObjectFaxReceive> faxRecieveLogs = i_logs as ObservableCollection<CDtLogObjectFaxReceive>;
                    saveFaxRecieveLog(faxRecieveLogs);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd("CDtLogFilesHandler.SaveLogs", null, null);
            }
        }

        /// <summary>
        /// ログの更新を行います。
        /// </summary>
        /// <typeparam name="T">更新するログの型。 CDtLogObjectPrint型又はCDtLogObjectFax型</typeparam>
        /// <param name="i_logs">ログ</param>
        /// <param name="i_keepDays">ログ保存日数</param>
        /// <returns>削除されたログの個数</returns>
        public static int UpdateLogs<T>(ObservableCollection<T> i_logs, Int64 i_keepDays)
        {
            // Edits the list in place and writes nothing to disk. ReadLogs saves afterwards only
            // when the returned count is above zero.
            int removedLogCount = 0;

            try
            {
                s_logger.LogLocalFunctionStart("CDtLogFilesHandler.UpdateLogs", "type={0}, i_keepDays={1}", typeof(T).ToString(), i_keepDays);

                // A null list, as ReadLogs produces for an unsupported type, is left untouched and
                // 0 is returned.
                if (null != i_logs)
                {
                    // 現在時刻を基準に保存日数を超えたログを削除する
                    DateTime completionTime = DateTime.Now;
                    // The index advances only when nothing was removed, because RemoveAt shifts
                    // the next entry into the current slot. Advancing after a removal would skip
                    // that entry.
                    for (int index = 0; index < i_logs.Count; )
                    {
                        // The cast works because each log class derives from CDtLogObject of
                        // itself. T must therefore be one of the three log types for log to be
                        // non-null.
                        CDtLogObject<T> log = i_logs[index] as CDtLogObject<T>;
                        // Only calendar dates are compared, so time of day does not count. With
                        // i_keepDays 30, an entry 31 days before today gives 31 and is removed,
                        // while one 30 days before is kept. A future-dated entry gives a negative
                        // count and is kept. With i_keepDays 0, only today's and later entries
                        // survive.
                        if (i_keepDays < (completionTime.Date - log.CompletionTime.Date).Days)
                        {
                            i_logs.RemoveAt(index);
                            ++removedLogCount;
                        }
                        else
                        {
                            ++index;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd("CDtLogFilesHandler.UpdateLogs", null, null);
            }

            return removedLogCount;
        }

        /// <summary>
        /// ログを削除します。
        /// </summary>
        /// <typeparam name="T">更新するログの型。 CDtLogObjectPrint型又はCDtLogObjectFax型</typeparam>
        /// <param name="i_logs">ログ</param>
        /// <param name="i_targetName">削除対象名</param>
        /// <returns>削除されたログの個数</returns>
        public static int ClearLog<T>(ObservableCollection<T> i_logs, string i_targetName)
        {
            // Like UpdateLogs this only edits the collection, so the file changes only if the
            // caller passes the result to SaveLogs afterwards.
            int removedLogCount = 0;
            try
            {
                s_logger.LogLocalFunctionStart("CDtLogFilesHandler.ClearLog", "type={0}, i_targetName={1}", typeof(T).ToString(), i_targetName);

                if (null != i_logs)
                {
                    // ログ削除処理を行う場合は、ログを1つずつ見て削除が必要な場合は削除する
                    for (int index = 0; index < i_logs.Count; )
                    {
                        CDtLogObject<T> log = i_logs[index] as CDtLogObject<T>;
                        // Matching is ordinal and ignores case, so a target name of "printer1"
                        // also removes entries whose Printer is "PRINTER1".
                        if (true == log.Printer.Equals(i_targetName, StringComparison.OrdinalIgnoreCase))
                        {
                            i_logs.RemoveAt(index);
                            ++removedLogCount;
                        }
                        else
                        {
                            ++index;
                        }
                    }
                }
            }
            finally
            {
                // The count is formatted with the invariant culture for the end entry and is also
                // the return value.
                s_logger.LogLocalFunctionEnd("CDtLogFilesHandler.ClearLog", "removedLogCount={0}",
                    removedLogCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            return removedLogCount;
        }

        /// <summary>
        /// 印刷ログファイルを読み取ります。
        /// </summary>
        /// <returns>ログの一覧</returns>
        private static ObservableCollection<CDtLogObjectPrint> readPrintLogFile()
        {
            try
            {
                // The logged name comes from reflection and reads as the declaring class plus the
                // method, e.g. "CDtLogFilesHandler.readPrintLogFile".
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // Created before loading so that the same empty collection can be saved and
                // returned on the missing-file paths.
                ObservableCollection<CDtLogObjectPrint> printLogs = new ObservableCollection<CDtLogObjectPrint>();

                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    // Only missing-folder and missing-file errors are caught below. Any other
                    // failure from loading, such as malformed XML, propagates to the caller of
                    // ReadLogs.
                    CIwFile.Load(ref xmlDocument, PRINTLOG_FILE_PATH);
                }
                catch (DirectoryNotFoundException e)
                {
                    // A missing folder is logged, an empty log file is written in its place, and
                    // the empty list is returned. If that save throws CDtBaseXmlLoadException, the
                    // error is logged and the empty list is still returned. Other exceptions from
                    // the save propagate.
                    s_logger.LogErrorException(e);
                    try
                    {
                        savePrintLog(printLogs);
                        return printLogs;
                    }
                    catch (CDtBaseXmlLoadException ee)
                    {
                        s_logger.LogErrorException(ee);
                        return printLogs;
                    }
                }
                catch (FileNotFoundException e)
                {
                    // Handled exactly like a missing folder.
                    s_logger.LogErrorException(e);
                    try
                    {
                        savePrintLog(printLogs);
                        return printLogs;
                    }
                    catch (CDtBaseXmlLoadException ee)
                    {
                        s_logger.LogErrorException(ee);
                        return printLogs;
                    }
                }

                XmlElement root = xmlDocument.DocumentElement;
                // GetElementsByTagName matches at any depth under the root, and the root's own
                // name is not checked. Every CDtLogObjectPrint element in the file becomes one
                // entry, in document order.
                XmlNodeList printLogNodes = root.GetElementsByTagName("CDtLogObjectPrint");
                foreach (XmlNode printLogNode in printLogNodes)
                {
                    CDtLogObjectPrint printLog = new CDtLogObjectPrint();
                    XmlNode node;

                    // An absent child element leaves its property at the default. A Status that is
                    // present but neither a member name nor a numeric string accepted by
                    // Enum.TryParse becomes None.
                    node = printLogNode.SelectSingleNode("Status");
                    if (null != node)
                    {
                        LogStatusType status;
                        if (Enum.TryParse(node.InnerText, out status))
                        {
                            printLog.Status = status;
                        }
                        else
                        {
                            printLog.Status = LogStatusType.None;
                        }
                    }
                    node = printLogNode.SelectSingleNode("DocumentName");
                    // Values go through the property setters, so trailing whitespace is trimmed
                    // and null is never stored.
                    if (null != node) printLog.DocumentName = node.InnerText;
                    node = printLogNode.SelectSingleNode("Printer");
                    if (null != node) printLog.Printer = node.InnerText;
                    node = printLogNode.SelectSingleNode("CompletionTime");
                    // The file holds UTC round-trip strings, and DateTime.Parse converts such a
                    // string to local time, so CompletionTime comes back local. A value that
                    // cannot be parsed throws, and the exception is not caught here.
                    if (null != node) printLog.CompletionTime = DateTime.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                    printLogs.Add(printLog);
                }

                return printLogs;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// FAX送信ログファイルを読み取ります。
        /// </summary>
        /// <returns>ログの一覧</returns>
        private static ObservableCollection<CDtLogObjectFaxSend> readFaxSendtLogFile()
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                ObservableCollection<CDtLogObjectFaxSend> faxSendLogs = new ObservableCollection<CDtLogObjectFaxSend>();

                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    // Loading and the missing-file handling mirror readPrintLogFile, using the
                    // fax-send path and writer.
                    CIwFile.Load(ref xmlDocument, FAXSENDLOG_FILE_PATH);
                }
                catch (DirectoryNotFoundException e)
                {
                    s_logger.LogErrorException(e);
                    try
                    {
                        saveFaxSendLog(faxSendLogs);
                        return faxSendLogs;
                    }
                    catch (CDtBaseXmlLoadException ee)
                    {
                        s_logger.LogErrorException(ee);
                        return faxSendLogs;
                    }
                }
                catch (FileNotFoundException e)
                {
                    s_logger.LogErrorException(e);
                    try
                    {
                        saveFaxSendLog(faxSendLogs);
                        return faxSendLogs;
                    }
                    catch (CDtBaseXmlLoadException ee)
                    {
                        s_logger.LogErrorException(ee);
                        return faxSendLogs;
                    }
                }

                XmlElement root = xmlDocument.DocumentElement;
                // Each CDtLogObjectFaxSend element becomes one entry. Fields are read as in the
                // print reader, plus Dial and the three destination fields.
                XmlNodeList faxSendLogNodes = root.GetElementsByTagName("CDtLogObjectFaxSend");
                foreach (XmlNode faxSendLogNode in faxSendLogNodes)
                {
                    CDtLogObjectFaxSend faxSendLog = new CDtLogObjectFaxSend();
                    XmlNode node;

                    // Status handling is the same as in the print reader.
                    node = faxSendLogNode.SelectSingleNode("Status");
                    if (null != node)
                    {
                        // 文字列からenumへの変換が失敗した場合は LogStatusType.None を格納
                        LogStatusType status;
                        if (Enum.TryParse(node.InnerText, out status))
                        {
                            faxSendLog.Status = status;
                        }
                        else
                        {
                            faxSendLog.Status = LogStatusType.None;
                        }
                    }
                    node = faxSendLogNode.SelectSingleNode("DocumentName");
                    if (null != node) faxSendLog.DocumentName = node.InnerText;
                    node = faxSendLogNode.SelectSingleNode("Printer");
                    if (null != node) faxSendLog.Printer = node.InnerText;
                    node = faxSendLogNode.SelectSingleNode("CompletionTime");
                    if (null != node) faxSendLog.CompletionTime = DateTime.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    node = faxSendLogNode.SelectSingleNode("Dial");
                    if (null != node) faxSendLog.Dial = node.InnerText;
                    // #2963 StatusMonitor通知を行うタイミングの変更に伴い
                    // ログに DestinationName を追加したが無くてもエラーが出ないようにしておく
                    node = faxSendLogNode.SelectSingleNode("DestinationName");
                    // When these elements are absent the properties keep their null defaults, and
                    // loading continues without error.
                    if (null != node) faxSendLog.DestinationName = node.InnerText;
                    // DestinationNameと同時にCompanyNameとDepartmentNameも追加
                    node = faxSendLogNode.SelectSingleNode("CompanyName");
                    if (null != node) faxSendLog.CompanyName = node.InnerText;
                    node = faxSendLogNode.SelectSingleNode("DepartmentName");
                    if (null != node) faxSendLog.DepartmentName = node.InnerText;

                    faxSendLogs.Add(faxSendLog);
                }

                return faxSendLogs;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// FAX受信ログファイルを読み取ります。
        /// </summary>
        /// <returns>ログの一覧</returns>
        private static ObservableCollection<CDtLogObjectFaxReceive> readFaxRecievetLogFile()
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                ObservableCollection<CDtLogObjectFaxReceive> faxRecieveLogs = new ObservableCollection<CDtLogObjectFaxReceive>();

                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    // Loading and the missing-file handling mirror readPrintLogFile, using the
                    // fax-receive path and writer.
                    CIwFile.Load(ref xmlDocument, FAXRECIEVELOG_FILE_PATH);
                }
                catch (DirectoryNotFoundException e)
                {
                    s_logger.LogErrorException(e);
                    try
                    {
                        saveFaxRecieveLog(faxRecieveLogs);
                        return faxRecieveLogs;
                    }
                    catch (CDtBaseXmlLoadException ee)
                    {
                        s_logger.LogErrorException(ee);
                        return faxRecieveLogs;
                    }
                }
                catch (FileNotFoundException e)
                {
                    s_logger.LogErrorException(e);
                    try
                    {
                        saveFaxRecieveLog(faxRecieveLogs);
                        return faxRecieveLogs;
                    }
                    catch (CDtBaseXmlLoadException ee)
                    {
                        s_logger.LogErrorException(ee);
                        return faxRecieveLogs;
                    }
                }

                XmlElement root = xmlDocument.DocumentElement;
                // Receive entries carry no document name; only Status, Printer and the receive
                // time are read.
                XmlNodeList faxRecieveLogNodes = root.GetElementsByTagName("CDtLogObjectFaxReceive");
                foreach (XmlNode faxRecieveLogNode in faxRecieveLogNodes)
                {
                    CDtLogObjectFaxReceive faxRecieveLog = new CDtLogObjectFaxReceive();
                    XmlNode node;

                    node = faxRecieveLogNode.SelectSingleNode("Status");
                    if (null != node)
                    {
                        // 文字列からenumへの変換が失敗した場合は LogStatusType.None を格納
                        LogStatusType status;
                        if (Enum.TryParse(node.InnerText, out status))
                        {
                            faxRecieveLog.Status = status;
                        }
                        else
                        {
                            faxRecieveLog.Status = LogStatusType.None;
                        }
                    }
                    node = faxRecieveLogNode.SelectSingleNode("Printer");
                    if (null != node) faxRecieveLog.Printer = node.InnerText;
                    // The receive time is stored under ReceiveTime but read into CompletionTime,
                    // so retention pruning in UpdateLogs applies to it like the other logs.
                    node = faxRecieveLogNode.SelectSingleNode("ReceiveTime");
                    if (null != node) faxRecieveLog.CompletionTime = DateTime.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                    faxRecieveLogs.Add(faxRecieveLog);
                }

                return faxRecieveLogs;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 印刷ログファイルを保存します。
        /// </summary>
        /// <param name="i_printLogs">印刷ログ</param>
        private static void savePrintLog(ObservableCollection<CDtLogObjectPrint> i_printLogs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                XmlDocument xmlDocument = new XmlDocument();
                // The whole file is rebuilt from the list on every save. The declaration names
                // UTF-8, and the element names below match what readPrintLogFile looks up.
                XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDocument.AppendChild(xmlDeclaration);

                XmlElement root = xmlDocument.CreateElement("ArrayOfCDtLogObjectPrint");
                xmlDocument.AppendChild(root);

                foreach (CDtLogObjectPrint printLog in i_printLogs)
                {
                    XmlElement element, child;

                    element = xmlDocument.CreateElement("CDtLogObjectPrint");
                    xmlDocument.AppendChild(root);

                    child = xmlDocument.CreateElement("Status");
                    // Status is written by member name, which the reader parses back with
                    // Enum.TryParse.
                    child.InnerText = printLog.Status.ToString();
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("DocumentName");
                    child.InnerText = printLog.DocumentName;
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("Printer");
                    child.InnerText = printLog.Printer;
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("CompletionTime");
                    // ToUniversalTime treats an Unspecified time as local. The "o" format writes a
                    // culture-independent round-trip string ending in Z, which the reader's
                    // invariant parse turns back into the same instant.
                    child.InnerText = XmlConvert.ToString(printLog.CompletionTime.ToUniversalTime(), "o");
                    element.AppendChild(child);

                    root.AppendChild(element);
                }

                // The finished document is handed to XMLSaveWithBackup with the fixed print log
                // path. Exceptions from it are not caught here; the readers catch only
                // CDtBaseXmlLoadException.
                CDtXMLDocAccessor xmlDocAccessor = new CDtXMLDocAccessor();
                xmlDocAccessor.XMLSaveWithBackup(PRINTLOG_FILE_PATH, xmlDocument);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// FAX送信ログファイルを保存します。
        /// </summary>
        /// <param name="i_faxSendLogs">FAX送信ログ</param>
        private static void saveFaxSendLog(ObservableCollection<CDtLogObjectFaxSend> i_faxSendLogs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                XmlDocument xmlDocument = new XmlDocument();
                XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDocument.AppendChild(xmlDeclaration);

                // Root and entry element names must match those readFaxSendtLogFile searches for.
                XmlElement root = xmlDocument.CreateElement("ArrayOfCDtLogObjectFaxSend");
                xmlDocument.AppendChild(root);

                // Entries are written in collection order, the same order in which the reader
                // appends them.
                foreach (CDtLogObjectFaxSend faxSendLog in i_faxSendLogs)
                {
                    XmlElement element, child;

                    element = xmlDocument.CreateElement("CDtLogObjectFaxSend");
                    xmlDocument.AppendChild(root);

                    child = xmlDocument.CreateElement("Status");
                    child.InnerText = faxSendLog.Status.ToString();
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("DocumentName");
                    child.InnerText = faxSendLog.DocumentName;
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("Printer");
                    child.InnerText = faxSendLog.Printer;
                    element.AppendChild(child);

                    // ToString() だけでは出力形式がOSの言語設定によって変わってしまうため書式を指定する
                    child = xmlDocument.CreateElement("CompletionTime");
                    // Same UTC round-trip format as the print log.
                    child.InnerText = XmlConvert.ToString(faxSendLog.CompletionTime.ToUniversalTime(), "o");
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("Dial");
                    child.InnerText = faxSendLog.Dial;
                    element.AppendChild(child);

                    // #2963 StatusMonitor通知を行うタイミングの変更に伴いログに DestinationName を追加
                    child = xmlDocument.CreateElement("DestinationName");
                    // All three destination fields are written on every save, so files saved here
                    // load with each optional element present.
                    child.InnerText = faxSendLog.DestinationName;
                    element.AppendChild(child);
                    // DestinationNameと同時にCompanyNameとDepartmentNameも追加
                    child = xmlDocument.CreateElement("CompanyName");
                    child.InnerText = faxSendLog.CompanyName;
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("DepartmentName");
                    child.InnerText = faxSendLog.DepartmentName;
                    element.AppendChild(child);

                    root.AppendChild(element);
                }

                CDtXMLDocAccessor xmlDocAccessor = new CDtXMLDocAccessor();
                // Written through XMLSaveWithBackup to the fax-send path; exceptions are not
                // caught here.
                xmlDocAccessor.XMLSaveWithBackup(FAXSENDLOG_FILE_PATH, xmlDocument);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// FAX受信ログファイルを保存します。
        /// </summary>
        /// <param name="i_faxRecieveLog">FAX受信ログ</param>
        private static void saveFaxRecieveLog(ObservableCollection<CDtLogObjectFaxReceive> i_faxRecieveLog)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                XmlDocument xmlDocument = new XmlDocument();
                XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDocument.AppendChild(xmlDeclaration);

                // Root and entry names must match readFaxRecievetLogFile; no DocumentName element
                // is written for receive entries.
                XmlElement root = xmlDocument.CreateElement("ArrayOfCDtLogObjectFaxReceive");
                xmlDocument.AppendChild(root);

                foreach (CDtLogObjectFaxReceive faxRecieveLog in i_faxRecieveLog)
                {
                    XmlElement element, child;

                    element = xmlDocument.CreateElement("CDtLogObjectFaxReceive");
                    xmlDocument.AppendChild(root);

                    child = xmlDocument.CreateElement("Status");
                    child.InnerText = faxRecieveLog.Status.ToString();
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("Printer");
                    child.InnerText = faxRecieveLog.Printer;
                    element.AppendChild(child);

                    child = xmlDocument.CreateElement("ReceiveTime");
                    // Written under ReceiveTime to match the reader, though the value comes from
                    // CompletionTime.
                    child.InnerText = XmlConvert.ToString(faxRecieveLog.CompletionTime.ToUniversalTime(), "o");
                    element.AppendChild(child);

                    root.AppendChild(element);
                }

                CDtXMLDocAccessor xmlDocAccessor = new CDtXMLDocAccessor();
                // Written through XMLSaveWithBackup to the fax-receive path; exceptions are not
                // caught here.
                xmlDocAccessor.XMLSaveWithBackup(FAXRECIEVELOG_FILE_PATH, xmlDocument);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
    }
}
