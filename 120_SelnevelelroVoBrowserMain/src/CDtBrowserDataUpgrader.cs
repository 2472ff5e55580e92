/*
 * Imports or upgrades user data through handler classes, retrying while another process holds the
 * operation. ImportUserData is static: it calls CDtImportHandler and, while the status is
 * Processing, retries at fixed intervals, returning on Done and throwing CDtBrowserImportException
 * otherwise. UpgradeAllUserData runs on the singleton: when CDtUpgradeHandler reports Processing,
 * it first loads BrowserCheckUpgradeProcess.xml into UpgradeProcessList, WaitTimeList and
 * RetryCount. It retries only while one of the listed processes is running. The load must come
 * before isExistUpgradeProcess, because that method reads the list the load fills.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Library.UI;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Selnevel.elroVo.Browser.Main
{
    /// <summary>
    /// DTブラウザデータアップグレードクラス
    /// </summary>
    public class CDtBrowserDataUpgrader
    {
        /// <summary>
        /// Single shared instance handed out by GetInstance; UpgradeAllUserData keeps its retry
        /// settings in this instance's properties, and each call reloads them.
        /// </summary>
        private static CDtBrowserDataUpgrader s_instance = null;

        /// <summary>
        /// Import管理クラス
        /// </summary>
        private static CDtImportHandler s_importHandler = null;

        #region "ユーザデータアップグレードにおけるリトライ間隔・回数"
        /// <summary>
        /// Fallback upgrade retry settings, used when the XML file cannot be loaded or reading
        /// fails: three retries, keyed by attempt number 1, 2 and 3, waiting 5, 15 and 30 seconds
        /// before each.
        /// </summary>
        private const int UPGRADE_DEFAULT_RETRY_COUNT = 3;
        private const int UPGRADE_DEFAULT_WAIT_TIME_1 = 5000;
        private const int UPGRADE_DEFAULT_WAIT_TIME_2 = 15000;
        private const int UPGRADE_DEFAULT_WAIT_TIME_3 = 30000;
        #endregion

        /// <summary>
        /// Import retry budget: up to 10 extra attempts with a 5-second sleep before each, about 50
        /// seconds of waiting at most after the first call.
        /// </summary>
        private const int IMPORT_DEFAULT_RETRY_COUNT = 10;
        private const int IMPORT_DEFAULT_WAIT_TIME = 5000;

        private const string UPGRADE_PRINTER_MONITOR_PROCESS = "elroVo.TaskTray.PrinterMonitor";

        /// <summary>
        /// Element and attribute names expected in the XML file: root CheckUpgradeProcess, with
        /// ProcessList holding Process entries and RetrySetting holding WaitTime entries (numbered
        /// by attribute No) and RetryCount.
        /// </summary>
        private const string CHECK_PROCESS_XMLNODE_CHECKUPGRADEPROCESS = "CheckUpgradeProcess";
        private const string CHECK_PROCESS_XMLNODE_PROCESSLIST = "ProcessList";
        private const string CHECK_PROCESS_XMLNODE_PROCESS = "Process";
        private const string CHECK_PROCESS_XMLNODE_RETRYSETTING = "RetrySetting";
        private const string CHECK_PROCESS_XMLNODE_WAITTIME = "WaitTime";
        private const string CHECK_PROCESS_XMLATTRIBUTE_NO = "No";
        private const string CHECK_PROCESS_XMLNODE_RETRYCOUNT = "RetryCount";

        #region "データプロパティ"
        /// <summary>チェック対象プロセスリスト</summary>
        private IList<string> UpgradeProcessList { get; set; }

        /// <summary>リトライ間隔</summary>
        private Dictionary<int, int> WaitTimeList { get; set; }

        /// <summary>リトライ可能回数</summary>
        private int RetryCount { get; set; }
        #endregion
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBrowserDataUpgrader()
        {
        }

        /// <summary>
        /// インスタンスを取得します
        /// </summary>
        /// <returns>CDtBrowserDataUpgraderクラス</returns>
        public static CDtBrowserDataUpgrader GetInstance()
        {
            // Creates the instance on first use and returns the same object on later calls.
            if (s_instance == null)
            {
                s_instance = new CDtBrowserDataUpgrader();
            }

            return s_instance;
        }

		/// <summary>
		/// Import
		/// </summary>
		/// <param name="i_isAllUserData">
		///		true  : AllUserData for DSI
		///		false : UserData for DSE, DSU
		/// </param>
		public static void ImportUserData( bool i_isAllUserData )
        {
            try
            {
                // The flag picks which handler method every attempt uses: ImportAllUserData when
                // true, ImportUserData when false.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_isAllUserData=[{0}]", i_isAllUserData.ToString());

                // The static field is reassigned on each call, and the handler is disposed when
                // the block exits, including through the returns and throws inside it.
                using (s_importHandler = new CDtImportHandler())
                {
                    CDtImportStatus status = null;
                    if (i_isAllUserData)
                    {
                        status = s_importHandler.ImportAllUserData();
                    }
                    else
                    {                    
					    status = s_importHandler.ImportUserData();
                    }

                    // Processing means another process is already running the import, so the call
                    // is retried instead of failing at once.
                    if (status.ImportStatus == DtImportStatusKinds.Processing)
                    {
                        // 他プロセスが実行中の場合リトライ
                        status.MessageData = new CDtMessageData();
                        CDtDefines.Logger.LogComment(65535u, "Import is now processing by other process.");
                        // Each attempt sleeps first and then repeats the same kind of import.
                        // Processing loops again, Done returns, and any other status throws with
                        // an empty message.
                        for (int count = 1; count <= IMPORT_DEFAULT_RETRY_COUNT; count++)
                        {
                            CDtDefines.Logger.LogComment(65535u, "Retry Count=[{0}]", count.ToString(CultureInfo.InvariantCulture));
                            Thread.Sleep(IMPORT_DEFAULT_WAIT_TIME);
                            if (i_isAllUserData)
                            {
                                status = s_importHandler.ImportAllUserData();
                            }
                            else
                            {
                                status = s_importHandler.ImportUserData();
                            }

                            if (status.ImportStatus == DtImportStatusKinds.Processing)
                            {
                                continue;
                            }
                            else if (status.ImportStatus == DtImportStatusKinds.Done)
                            {
                                return;
                            }
                            else
                            {
                                throw new CDtBrowserImportException(string.Empty);
                            }
                        }

                        // リトライ上限に達しても実行中の場合異常終了する
                        CDtDefines.Logger.LogComment(65535u, "Import is still processing -> Quit retry");
                        // Reached only after all 10 attempts returned Processing; status is the
                        // last result from the handler, and its MessageData supplies the exception
                        // message.
                        throw new CDtBrowserImportException(status.MessageData.Message);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(65535u, "importUserData() Status={0}", status.ImportStatus);
                        // If the first result is not Processing, only Done counts as success;
                        // every other status becomes an import exception.
                        if(status.ImportStatus == DtImportStatusKinds.Done)
                        {
                            return;
                        }
                        else
                        {
                            throw new CDtBrowserImportException(string.Empty);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Import exceptions thrown above pass through unchanged; any other exception is
                // logged and replaced by an import exception with an empty message.
                if (exp is CDtBrowserImportException)
                {
                    throw;
                }
                else
                {
                    CDtDefines.Logger.LogErrorException(exp);
                    throw new CDtBrowserImportException(string.Empty);
                }
            }
            finally
            {
                // Runs on every exit path, so each start log entry gets a matching end entry.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Upgrade
        /// </summary>
        public void UpgradeAllUserData()
        {
            // There is no catch here, so exceptions from the upgrade handler or the XML load reach
            // the caller; the finally block only logs the exit.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                using (CDtUpgradeHandler upgradeHandler = new CDtUpgradeHandler())
                {
                    CDtUpgradeStatus upgradeStatus = upgradeHandler.UpgradeAllUserData();

                    // Any status other than Processing ends the method without an exception.
                    if (upgradeStatus.UpgradeStatus.Equals(UpdateStatusKinds.Processing))
                    {
                        //チェック対象プロセスのロード
                        loadCheckUpgradeProcessDocument();
                        // Retries only when a listed process is running; with an empty list or no
                        // match, a Processing status falls straight through to the exception
                        // below.
                        if (isExistUpgradeProcess())
                        {
                            // loopCount is 1-based and looks up WaitTimeList by attempt number.
                            // Numbers with no entry are skipped, with neither a sleep nor a call:
                            // with RetryCount 5 and WaitTime entries No 1 and 3, only two retries
                            // happen.
                            for (int loopCount = 1; loopCount <= RetryCount; loopCount++)
                            {
                                if (WaitTimeList.ContainsKey(loopCount))
                                {
                                    Thread.Sleep(WaitTimeList[loopCount]);
                                    upgradeStatus = upgradeHandler.UpgradeAllUserData();

                                    if (!(upgradeStatus.UpgradeStatus.Equals(UpdateStatusKinds.Processing)))
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // Still Processing, either after all retries or because no retry ran, so
                        // the handler's message is raised as an upgrade exception.
                        if (upgradeStatus.UpgradeStatus.Equals(UpdateStatusKinds.Processing))
                        {
                            throw new CDtBrowserUpgradeException(upgradeStatus.Message);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        
		/// <summary>
        /// 指定したプロセスが実行中かどうか
        /// </summary>
        /// <returns>true-実行中</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private bool isExistUpgradeProcess()
        {
            // Stays false when UpgradeProcessList is empty, so no retries take place.
            bool isExist = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                foreach (string proc in this.UpgradeProcessList)
                {
                    // GetProcessesByName matches the process name without its extension; the first
                    // name with any running process ends the search.
                    if (Process.GetProcessesByName(proc).Length > 0)
                    {
                        isExist = true;
                        break;
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                // A failed process query is logged and treated as "no process running".
                CDtDefines.Logger.LogErrorException(e);
                isExist = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

            return isExist;
        }

        /// <summary>
        /// チェック対象プロセスファイルをロードする
        /// </summary>
        private void loadCheckUpgradeProcessDocument()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                //BrowserCheckUpgradeProcess.xmlをロードする
                var checkUpgradeProcessXmlPath = string.Concat(CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH, "BrowserCheckUpgradeProcess.xml");
                var checkUpgradeProcessXmlDocument = new XmlDocument();
                var fileAccess = new CDtXmlFileAccess();

                // A failed load falls back to the built-in defaults: an empty process list, the
                // three default wait times and a retry count of 3.
                bool result = fileAccess.LoadXmlFile(ref checkUpgradeProcessXmlDocument, checkUpgradeProcessXmlPath);

                if (!result)
                {
                    this.UpgradeProcessList = new List<string>();
                    this.WaitTimeList = new Dictionary<int, int>();
                    this.WaitTimeList.Add(1, UPGRADE_DEFAULT_WAIT_TIME_1);
                    this.WaitTimeList.Add(2, UPGRADE_DEFAULT_WAIT_TIME_2);
                    this.WaitTimeList.Add(3, UPGRADE_DEFAULT_WAIT_TIME_3);
                    this.RetryCount = UPGRADE_DEFAULT_RETRY_COUNT;
                }
                else
                {
                    // Once the file loads, no default wait times are added; only WaitTime entries
                    // from the file count, while RetryCount starts at 3 unless the file sets it.
                    this.UpgradeProcessList = new List<string>();
                    this.WaitTimeList = new Dictionary<int, int>();
                    this.RetryCount = UPGRADE_DEFAULT_RETRY_COUNT;

                    XmlElement root = checkUpgradeProcessXmlDocument.DocumentElement;

                    // If the root is missing, has another name or has no children, the lists stay
                    // empty and RetryCount stays 3. With no wait times, no retry sleeps or calls.
                    if (root != null && root.Name.Equals(CHECK_PROCESS_XMLNODE_CHECKUPGRADEPROCESS) && root.HasChildNodes)
                    {
                        foreach (XmlNode child in root.ChildNodes)
                        {
                            // Each top-level child has its own try, so a bad value stops reading
                            // the rest of that child's entries. For example, an unparsable
                            // WaitTime skips the WaitTime and RetryCount entries after it in the
                            // same RetrySetting, but later children are still read.
                            try
                            {
                                if (!string.IsNullOrEmpty(child.Name))
                                {
                                    if (child.Name.Equals(CHECK_PROCESS_XMLNODE_PROCESSLIST))
                                    {
                                        //チェック対象プロセス収集
                                        foreach (XmlNode process in child.ChildNodes)
                                        {
                                            if (process.Name.Equals(CHECK_PROCESS_XMLNODE_PROCESS))
                                            {
                                                // Takes the value of the element's last child node,
                                                // normally its text, as the process name.
                                                this.UpgradeProcessList.Add(process.LastChild.Value);
                                            }
                                        }
                                    }
                                    else if (child.Name.Equals(CHECK_PROCESS_XMLNODE_RETRYSETTING))
                                    {
                                        //リトライ設定収集
                                        foreach (XmlNode value in child.ChildNodes)
                                        {
                                            if (value.Name.Equals(CHECK_PROCESS_XMLNODE_WAITTIME))
                                            {
                                                XmlAttribute attrNo = value.Attributes[CHECK_PROCESS_XMLATTRIBUTE_NO];

                                                if (attrNo != null && attrNo.LastChild != null && value.LastChild != null)
                                                {
                                                    // Both numbers are parsed with the invariant
                                                    // culture; non-numeric or out-of-range text raises
                                                    // FormatException or OverflowException, which the
                                                    // per-child handlers catch.
                                                    int key = int.Parse(attrNo.LastChild.Value, CultureInfo.InvariantCulture);
                                                    int target = int.Parse(value.LastChild.Value, CultureInfo.InvariantCulture);

                                                    // Attempt numbers below 1 can never match loopCount
                                                    // and are ignored, as are negative waits. For a
                                                    // repeated No, the first entry wins.
                                                    if ((key > 0) && (target >= 0))
                                                    {
                                                        if (!this.WaitTimeList.ContainsKey(key))
                                                        {
                                                            this.WaitTimeList.Add(key, target);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (value.Name.Equals(CHECK_PROCESS_XMLNODE_RETRYCOUNT) && value.LastChild != null)
                                            {
                                                //リトライ回数
                                                this.RetryCount = int.Parse(value.LastChild.Value, CultureInfo.InvariantCulture);
                                                // A negative count falls back to 3; zero is kept and
                                                // disables retries.
                                                if (this.RetryCount < 0)
                                                {
                                                    this.RetryCount = UPGRADE_DEFAULT_RETRY_COUNT;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (InvalidOperationException)
                            {
                                // 無効な要素 処理を続行
                                continue;
                            }
                            catch (ArgumentException)
                            {
                                // 無効な要素 処理を続行
                                continue;
                            }
                            catch (FormatException)
                            {
                                // 無効な要素 処理を続行
                                continue;
                            }
                            catch (OverflowException)
                            {
                                // 無効な要素 処理を続行
                                continue;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure while reading is logged and leads to the same defaults as a
                // missing file.
                CDtDefines.Logger.LogErrorException(e);
                this.UpgradeProcessList = new List<string>();
                this.WaitTimeList = new Dictionary<int, int>();
                this.WaitTimeList.Add(1, UPGRADE_DEFAULT_WAIT_TIME_1);
                this.WaitTimeList.Add(2, UPGRADE_DEFAULT_WAIT_TIME_2);
                this.WaitTimeList.Add(3, UPGRADE_DEFAULT_WAIT_TIME_3);
                this.RetryCount = UPGRADE_DEFAULT_RETRY_COUNT;
            }
            finally
            {
                // Logs the exit on every path, including the fallback above.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
    }
}
