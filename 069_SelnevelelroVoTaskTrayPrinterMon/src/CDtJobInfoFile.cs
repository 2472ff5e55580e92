/*
 * Saves the tray monitor's list of watched print and fax jobs to one XML file under the user's
 * local application data folder, and rebuilds that list from the file. Save turns each job into a
 * JobInfo element made of child elements. For fax jobs it also writes file, JHD and
 * per-destination communication data. It then writes the whole document over the file and can
 * reload it as a check. Read loads the file, keeps only JobInfo children of a JobInfoList root,
 * and passes each one to loadJobInfo, which picks the concrete job class from JobType and fills
 * properties by element name. Times are stored as UTC round-trip strings and enums by name, so
 * Save's output is what loadJobInfo parses back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// The class has no mutable fields; its only shared state is the read-only file path. Each call
    /// to IsExist, Read or Save works directly on the file on disk, and Save always replaces the
    /// whole file rather than updating single entries.
    /// </summary>
    internal static class CDtJobInfoFile
    {
        // ジョブ情報ファイルのパス
        public static readonly string SETTING_FILE_DIRECTORYPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Current) + "\\";
        /// <summary>
        /// Static readonly fields are initialized in textual order, so this field must stay below
        /// SETTING_FILE_DIRECTORYPATH. FILENAME_JOB_INFO is a const, so it already has its value
        /// even though it is declared further down. The directory path ends with a backslash, so
        /// plain concatenation gives the full file path.
        /// </summary>
        private static readonly string FILE_PATH_JOB_INFO = SETTING_FILE_DIRECTORYPATH + FILENAME_JOB_INFO;

        //各要素の名前--↓ここから--
        //ファイル名--
        public const string FILENAME_JOB_INFO = "JobInfo.xml";

        //--ルート要素--
        //印刷監視対象ジョブ情報リスト
        public const string NODE_JOB_INFO_LIST = "JobInfoList";
        //ジョブ情報
        public const string NODE_JOB_INFO = "JobInfo";
        //ジョブ原因
        public const string NODE_JOB_TYPE = "JobType";
        //実行モード種類
        public const string NODE_EXECUTION_MODE = "ExecutionMode";
        //プリンター名
        public const string NODE_PRINTER_NAME = "PrinterName";
        //印刷ジョブ名
        public const string NODE_JOB_NAME = "JobName";
        //コンピューター名
        public const string NODE_PRINT_CLIENT = "PrintClient";
        //コンピューター名
        public const string NODE_MACHINE_NAME = "MachineName";
        //ジョブ所有者名
        public const string NODE_JOB_OWNER = "JobOwner";
        //ジョブ ID 番号
        public const string NODE_WINDOWS_JOB_ID = "WindowsJobID";
        //印刷ジョブ送信日時
        public const string NODE_JOB_SUBMITTED_TIME = "JobSubmittedTime";
        //トレース情報対応付け情報
        public const string NODE_TRACKING_ID = "TrackingID";
        //ジョブ稼動状態種類
        public const string NODE_JOB_STATE = "JobState";
        //ジョブ完了状態種類
        public const string NODE_JOB_COMPLETE_STATE = "JobCompleteState";
        //印刷ジョブ処理完了時刻
        public const string NODE_JOB_COMPLETE_TIME = "JobCompleteTime";
        //MiC管理ジョブハンドル
        public const string NODE_JOB_HANDLE = "JobHandle";
        //ジョブID
        public const string NODE_JOB_ID_NUMBER_ON_CLIENT = "JobIDNumberOnClient";
        //送信済みフラグ
        public const string NODE_IS_SENT = "IsSent";
        //保留中フラグ
        public const string NODE_IS_HELD = "IsHeld";
        //ジョブ転送完了フラグ
        public const string NODE_TRANSFER_COMPLETE = "TransferComplete";
        //ファイル名
        public const string NODE_FILE_NAME = "FileName";
        //JHD識別コード
        public const string NODE_JHD_ID = "JHDID";
        //JHD登録日時
        public const string NODE_JHD_DATE = "JHDDate";
        //送信先リスト情報
        public const string NODE_FAX_COMM_STATE_LIST = "FaxCommStateList";

        //--送信先リスト情報--
        //通信状態情報
        public const string NODE_COMM_INFO = "FaxCommInfo";

        //--通信状態情報--
	    //送信先情報
	    public const string NODE_DIAL_DATA = "DialData"; 
	    //送信状態
	    public const string NODE_COMM_STATE = "CommState"; 
	    //通信時間
	    public const string NODE_COMM_TIME = "CommTime"; 
	    //通信開始時刻
	    public const string NODE_COMM_TIME_START = "Start"; 
	    //経過時間
	    public const string NODE_COMM_TIME_TIME = "Time"; 
	    //送信完了ページ数
        public const string NODE_COMPLETE_PAGES = "CompletedPages";
        //進捗メッセージ(詳細)
        public const string NODE_STATUS_DETAIL = "StatusDetail";
        //伝送プロトコル
        public const string NODE_FAX_PROTOCOL = "FaxProtocol";
        //送り先番号種類
        public const string NODE_FAX_NUMBER_TYPE = "FaxNumberType";

        //各要素の名前--↑ここまで--

        public static bool IsExist()
        {
            // File.Exists returns false instead of throwing for a missing, inaccessible or
            // malformed path, so a false result does not tell those cases apart.
            Boolean isExist = false;
            // This try/finally only pairs the start and end log lines; no exception is caught, and
            // the end log records the result.
            try
            {
                // ログ出力 関数開始
                CDtMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // ジョブ情報ファイル
                isExist = File.Exists(FILE_PATH_JOB_INFO);
            }
            finally
            {
                // ログ出力 関数終了
                CDtMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isExist=[{0}]", isExist.ToString());
            }
            return isExist;
        }

        /// <summary>
        /// 印刷監視対象ジョブ情報ファイルから、印刷監視対象ジョブ情報を
        /// 読み込む
        /// </summary>
        /// <returns>印刷監視対象ジョブ情報リスト</returns>
        public static IList<CDtJobInfoBase> Read()
        {
            // The outer handlers log and rethrow XML, I/O, access, unsupported-path and security
            // exceptions, so the caller must handle them. A missing file or directory is handled
            // separately inside. The finally writes the end log on every exit, including the early
            // returns.
            try
            {
                // ログ出力 関数開始
                CDtMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // This stays null until the root element has been checked. Callers get null when
                // there is no usable file, and a list, possibly empty, once the root is
                // JobInfoList.
                List<CDtJobInfoBase> jobInfoList = null;
                // ジョブ情報ファイルを読み込む
                XmlDocument xmlDoc = new XmlDocument();
                try
                {
                    // Load failures other than the two caught just below leave this inner try and
                    // reach the outer handlers, which rethrow them.
                    CIwFile.Load(ref xmlDoc, FILE_PATH_JOB_INFO);
                }
                catch (DirectoryNotFoundException e)
                {
                    // DirectoryNotFoundException and FileNotFoundException both derive from
                    // IOException. Catching them here first means a missing file counts as "no
                    // saved jobs" and returns null, instead of reaching the outer IOException
                    // handler that rethrows.
                    CDtMonitorConstants.Logger.LogErrorException(e);
                    return jobInfoList;
                }
                catch (FileNotFoundException e)
                {
                    CDtMonitorConstants.Logger.LogErrorException(e);
                    return jobInfoList;
                }

                // A document whose root is missing or not named JobInfoList gives the same null
                // result as a missing file. string.Equals compares ordinally and case-sensitively,
                // so a root named "jobinfolist" is rejected.
                if (xmlDoc.DocumentElement == null || xmlDoc.DocumentElement.Name.Equals(NODE_JOB_INFO_LIST) == false)
                {
                    return jobInfoList;
                }
                // From this point the result is non-null. A JobInfoList root with no children
                // returns an empty list, which is exactly what Save writes for an empty input
                // list.
                if (jobInfoList == null) jobInfoList = new List<CDtJobInfoBase>();

                if (xmlDoc.DocumentElement.HasChildNodes)
                {
                    // Only direct children of the root are visited, and entries keep their order
                    // from the file.
                    foreach (XmlNode jobInfoNode in xmlDoc.DocumentElement.ChildNodes)
                    {
                        // Any other child node is skipped by name, including comments, whitespace
                        // and unknown elements.
                        if (jobInfoNode.Name.Equals(NODE_JOB_INFO) == false)
                        {
                            continue;
                        }

                        // ジョブ情報ノードオブジェクト作成
                        XmlElement jobInfoElement = jobInfoNode as XmlElement;
                        // loadJobInfo returns null for a JobInfo whose JobType is missing,
                        // unparseable or unsupported, and such entries are dropped. Example: three
                        // JobInfo elements where one has no JobType child give a two-item list.
                        CDtJobInfoBase jobInfo = loadJobInfo(jobInfoElement);
                        if (jobInfo != null)
                        {
                            jobInfoList.Add(jobInfo);
                        }
                    }
                }
                return jobInfoList;
            }
            catch (XmlException e)
            {
                CDtMonitorConstants.Logger.LogErrorException(e);
                // Using throw; without an argument keeps the original stack trace for the caller
                // after logging.
                throw;
            }
            catch (IOException e)
            {
                CDtMonitorConstants.Logger.LogErrorException(e);
                throw;
            }
            catch (UnauthorizedAccessException e)
            {
                CDtMonitorConstants.Logger.LogErrorException(e);
                throw;
            }
            catch (NotSupportedException e)
            {
                CDtMonitorConstants.Logger.LogErrorException(e);
                throw;
            }
            catch (SecurityException e)
            {
                CDtMonitorConstants.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // ログ出力 関数終了
                CDtMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ジョブ情報ファイルに印刷監視対象ジョブ情報を書き込みます
        /// </summary>
        /// <param name="i_jobInfoList">印刷監視対象ジョブ情報リスト</param>
        /// <param name="i_withBackUp">真、バックアップを行う。</param>
        /// <remarks>
        /// 想定外の例外はログ出力され再送非再送の判別ができないので、基本的に例外を投げない。
        /// 呼出側での判断が必要な場合を想定して外部に投げることを明記しています。
        /// </remarks>
        public static void Save(IList<CDtJobInfoBase> i_jobInfoList, bool i_withBackUp)
        {
            // ログ出力用のメソッド名
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            // The outer try exists only to guarantee the end log; the inner try logs and swallows
            // the listed exception types. Exception types not listed, such as
            // UnauthorizedAccessException or NullReferenceException, pass through to the caller
            // after the end log.
            try
            {
                // A null list returns immediately and leaves the existing file untouched. Because
                // that return sits inside the try, the outer finally still writes an end log with
                // no matching start log.
                try
                {
                    // ログ出力 関数開始
                    if (i_jobInfoList == null) return;

                    CDtMonitorConstants.Logger.LogFunctionStart(methodName, null);

                    // ドキュメント作成
                    XmlDocument xmlJobInfoDoc = new XmlDocument();

                    // The XML 1.0 declaration naming utf-8 comes before the root. A document
                    // allows only one root element, so JobInfoList is the single container for
                    // every job.
                    XmlDeclaration xmldecl = xmlJobInfoDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    // ドキュメントの先頭に宣言を追加
                    xmlJobInfoDoc.AppendChild(xmldecl);

                    // ノード追加
                    XmlElement jobInfoListNode = xmlJobInfoDoc.CreateElement(NODE_JOB_INFO_LIST);
                    // 最上位ノードに追加
                    xmlJobInfoDoc.AppendChild(jobInfoListNode);

                    // An empty list still produces a file with an empty JobInfoList root, which
                    // overwrites any jobs saved earlier. Each entry must be non-null, because
                    // ToFullString and the properties are called on it directly.
                    foreach (CDtJobInfoBase jobInfo in i_jobInfoList)
                    {
                        CDtMonitorConstants.Logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.Low, "{0}::: ::: jobInfo=[{1}]", methodName, jobInfo.ToFullString());

                        // --ジョブ情報リストノード配下--
                        // 印刷ジョブ情報ノード作成
                        XmlElement jobInfoNode = xmlJobInfoDoc.CreateElement(NODE_JOB_INFO);
                        // ジョブ原因
                        XmlNode jobTypeNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_TYPE, null);
                        // Enums are written by member name through ToString and read back with
                        // Enum.TryParse. JobType must survive this round trip, or loadJobInfo
                        // drops the whole entry on reload.
                        jobTypeNode.InnerText = jobInfo.JobType.ToString();
                        jobInfoNode.AppendChild(jobTypeNode);
                        // 実行モード種類
                        XmlNode executionModeNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_EXECUTION_MODE, null);
                        executionModeNode.InnerText = jobInfo.ExecutionMode.ToString();
                        jobInfoNode.AppendChild(executionModeNode);

                        // プリンター名
                        XmlNode printerNameNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_PRINTER_NAME, null);
                        // Strings are written as they are, and XmlDocument escapes markup
                        // characters when saving. An empty string gives an empty element, which
                        // reads back as an empty string.
                        printerNameNode.InnerText = jobInfo.PrinterName;
                        jobInfoNode.AppendChild(printerNameNode);
                        // 印刷ジョブ名
                        XmlNode jobNameNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_NAME, null);
                        jobNameNode.InnerText = jobInfo.JobName;
                        jobInfoNode.AppendChild(jobNameNode);
                        XmlNode printClientNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_PRINT_CLIENT, null);
                        printClientNode.InnerText = jobInfo.PrintClient;
                        jobInfoNode.AppendChild(printClientNode);
                        // コンピューター名
                        XmlNode machineNameNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_MACHINE_NAME, null);
                        machineNameNode.InnerText = jobInfo.MachineName;
                        jobInfoNode.AppendChild(machineNameNode);
                        // ジョブ所有者名
                        XmlNode jobOwnerNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_OWNER, null);
                        jobOwnerNode.InnerText = jobInfo.JobOwner;
                        jobInfoNode.AppendChild(jobOwnerNode);
                        // ジョブ ID 番号
                        XmlNode windowsJobIDNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_WINDOWS_JOB_ID, null);
                        // Integers use the invariant culture so the text has no group separators.
                        // loadJobInfo parses them back with Int32.TryParse or UInt32.TryParse.
                        windowsJobIDNode.InnerText = jobInfo.WindowsJobID.ToString(CultureInfo.InvariantCulture);
                        jobInfoNode.AppendChild(windowsJobIDNode);
                        // 印刷ジョブ送信日時
                        XmlNode jobSubmittedTimeNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_SUBMITTED_TIME, null);
                        // The time is converted to UTC and written in the round-trip "o" format,
                        // which ends in Z. ToUniversalTime leaves a UTC-kind value unchanged and
                        // treats an Unspecified-kind value as local time. On reload,
                        // DateTime.TryParse turns the Z text into local time and loadJobInfo
                        // converts it back, so the stored instant is kept.
                        jobSubmittedTimeNode.InnerText = XmlConvert.ToString(jobInfo.JobSubmittedTime.ToUniversalTime(), "o");
                        jobInfoNode.AppendChild(jobSubmittedTimeNode);
                        // トレース情報対応付け情報
                        XmlNode trackingIDNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_TRACKING_ID, null);
                        trackingIDNode.InnerText = jobInfo.TrackingID;
                        jobInfoNode.AppendChild(trackingIDNode);
                        // ジョブ稼動状態種類
                        XmlNode jobStateNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_STATE, null);
                        jobStateNode.InnerText = jobInfo.JobState.ToString();
                        jobInfoNode.AppendChild(jobStateNode);
                        // ジョブ完了状態種類
                        XmlNode jobCompleteStateNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_COMPLETE_STATE, null);
                        jobCompleteStateNode.InnerText = jobInfo.JobCompleteState.ToString();
                        jobInfoNode.AppendChild(jobCompleteStateNode);
                        // 印刷ジョブ処理完了時刻
                        XmlNode jobCompleteTimeNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_COMPLETE_TIME, null);
                        jobCompleteTimeNode.InnerText = XmlConvert.ToString(jobInfo.JobCompleteTime.ToUniversalTime(), "o");
                        jobInfoNode.AppendChild(jobCompleteTimeNode);
                        // MiC管理ジョブハンドル
                        XmlNode jobHandleNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_HANDLE, null);
                        jobHandleNode.InnerText = jobInfo.JobHandle.ToString(CultureInfo.InvariantCulture);
                        jobInfoNode.AppendChild(jobHandleNode);
                        // ジョブID
                        XmlNode jobIDNumberOnClientNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JOB_ID_NUMBER_ON_CLIENT, null);
                        jobIDNumberOnClientNode.InnerText = jobInfo.JobIDNumberOnClient.ToString(CultureInfo.InvariantCulture);
                        jobInfoNode.AppendChild(jobIDNumberOnClientNode);

                        // 送信済みフラグ
                        XmlNode isSentNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_IS_SENT, null);
                        // bool.ToString gives "True" or "False", and bool.TryParse accepts these
                        // case-insensitively on reload.
                        isSentNode.InnerText = jobInfo.IsSent.ToString();
                        jobInfoNode.AppendChild(isSentNode);
                        // 保留中フラグ
                        XmlNode isHeldNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_IS_HELD, null);
                        isHeldNode.InnerText = jobInfo.IsHeld.ToString();
                        jobInfoNode.AppendChild(isHeldNode);
                        // ジョブ転送完了フラグ
                        XmlNode transferCompleteNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_TRANSFER_COMPLETE, null);
                        transferCompleteNode.InnerText = jobInfo.TransferComplete.ToString();
                        jobInfoNode.AppendChild(transferCompleteNode);

                        // --送信ジョブ情報--
                        if (jobInfo.JobType == DtJobType.Fax)
                        {
                            // Fax data is written only when JobType is Fax and the object really
                            // is a CDtFaxSendJobInfo. A Fax-typed job of another class gets only
                            // the common elements, but loadJobInfo still rebuilds it as a
                            // CDtFaxSendJobInfo.
                            CDtFaxSendJobInfo faxSendJobInfo = jobInfo as CDtFaxSendJobInfo;
                            if (faxSendJobInfo != null)
                            {
                                // ファイル名
                                XmlNode fileNameNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_FILE_NAME, null);
                                fileNameNode.InnerText = faxSendJobInfo.FileName;
                                jobInfoNode.AppendChild(fileNameNode);
                                // JHD識別コード
                                XmlNode jhdIDNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JHD_ID, null);
                                jhdIDNode.InnerText = faxSendJobInfo.JHDID;
                                jobInfoNode.AppendChild(jhdIDNode);
                                // JHD登録日時
                                XmlNode jhdDateNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_JHD_DATE, null);
                                jhdDateNode.InnerText = faxSendJobInfo.JHDDate;
                                jobInfoNode.AppendChild(jhdDateNode);
                                // --送信先リスト情報--
                                XmlNode faxCommStateListNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_FAX_COMM_STATE_LIST, null);
                                // The list element is appended further down for every fax job,
                                // even when the list is null or empty. An empty FaxCommStateList
                                // element therefore marks a fax job with no destinations.
                                if (faxSendJobInfo.FaxCommStateList != null && faxSendJobInfo.FaxCommStateList.Count > 0)
                                {
                                    foreach (CDtFaxCommInfo commInfo in faxSendJobInfo.FaxCommStateList)
                                    {
                                        CDtMonitorConstants.Logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.Low, "commInfo=[{0}]", commInfo.ToString());

                                        // --通信状態情報--
                                        XmlNode commInfoNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_COMM_INFO, null);
                                        // 送信先情報
                                        XmlNode dialDataNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_DIAL_DATA, null);
                                        dialDataNode.InnerText = commInfo.DialData;
                                        commInfoNode.AppendChild(dialDataNode);
                                        // 送信状態
                                        XmlNode commStateNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_COMM_STATE, null);
                                        commStateNode.InnerText = commInfo.CommState.ToString();
                                        commInfoNode.AppendChild(commStateNode);

                                        // 通信時間
                                        if (commInfo.CommTime !=null)
                                        {
                                            XmlNode commTimeNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_COMM_TIME, null);
                                            //要素[Start] 通信開始時刻
                                            XmlNode startTimeNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_COMM_TIME_START, null); 
                                            startTimeNode.InnerText = XmlConvert.ToString(commInfo.CommTime.StartTime.ToUniversalTime(), "o");
                                            commTimeNode.AppendChild(startTimeNode);
                                            //要素[Time] 経過時間
                                            XmlNode timeNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_COMM_TIME_TIME, null);
                                            // TimeSpan.ToString uses the constant "c" format, so
                                            // 90 seconds becomes 00:01:30, which TimeSpan.TryParse
                                            // reads back. This is a duration, so unlike Start it
                                            // gets no UTC conversion.
                                            timeNode.InnerText = commInfo.CommTime.Time.ToString() ;
                                            commTimeNode.AppendChild(timeNode);
                                            commInfoNode.AppendChild(commTimeNode);
                                        }

                                        // 送信完了ページ数
                                        XmlNode completedPagesNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_COMPLETE_PAGES, null);
                                        // The page count, protocol and number type are written
                                        // with the invariant culture and parsed back as long on
                                        // reload.
                                        completedPagesNode.InnerText = commInfo.CompletedPages.ToString(CultureInfo.InvariantCulture);
                                        commInfoNode.AppendChild(completedPagesNode);
                                        // 進捗メッセージ(詳細)
                                        XmlNode statusDetailNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_STATUS_DETAIL, null);
                                        statusDetailNode.InnerText = commInfo.StatusDetail;
                                        commInfoNode.AppendChild(statusDetailNode);
                                        // 伝送プロトコル
                                        XmlNode faxProtocolNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_FAX_PROTOCOL, null);
                                        faxProtocolNode.InnerText = commInfo.FaxProtocol.ToString(CultureInfo.InvariantCulture);
                                        commInfoNode.AppendChild(faxProtocolNode);
                                        // 送り先番号種類
                                        XmlNode faxNumberTypeNode = xmlJobInfoDoc.CreateNode(XmlNodeType.Element, NODE_FAX_NUMBER_TYPE, null);
                                        faxNumberTypeNode.InnerText = commInfo.FaxNumberType.ToString(CultureInfo.InvariantCulture);
                                        commInfoNode.AppendChild(faxNumberTypeNode);

                                        // --送信先リスト情報--
                                        faxCommStateListNode.AppendChild(commInfoNode);
                                    }
                                }
                                // Children inside JobInfo are written in this fixed sequence.
                                // loadJobInfo matches elements by name, so their order does not
                                // matter on reload.
                                jobInfoNode.AppendChild(faxCommStateListNode);
                            }
                        }//--送信ジョブ情報--
                        // The job element is attached to the root only after all of its children
                        // have been built.
                        jobInfoListNode.AppendChild(jobInfoNode);
                        // --ジョブ情報リストノード配下--
                    }

                    //ファイルの保存
                    CIwFile.Save(xmlJobInfoDoc, FILE_PATH_JOB_INFO);

                    //保存したファイルの読込確認
                    if (i_withBackUp == true)
                    {
                        // When i_withBackUp is true, the saved file is reloaded as a check. The
                        // parsed document is thrown away and any failure is only logged, so the
                        // caller gets no signal either way.
                        try
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            CIwFile.Load(ref xmlDoc, FILE_PATH_JOB_INFO);
                        }
                        catch (Exception e)
                        {
                            //エラーの発生理由に関わらず、基本的に例外を投げない
                            CDtMonitorConstants.Logger.LogErrorException(e);
                        }
                    }
                }
                //エラーログ出力処理
                //エラーの発生理由に関わらず、基本的に例外を投げない
                catch (XmlException e)
                {
                    // Each of these failures from building or saving is logged and swallowed. Save
                    // then returns normally, so the caller cannot tell a failed write from a
                    // successful one.
                    CDtMonitorConstants.Logger.LogErrorException(e);
                }
                catch (IOException e)
                {
                    CDtMonitorConstants.Logger.LogErrorException(e);
                }
                catch (InvalidOperationException e)
                {
                    CDtMonitorConstants.Logger.LogErrorException(e);
                }
                catch (NotSupportedException e)
                {
                    CDtMonitorConstants.Logger.LogErrorException(e);
                }
                catch (SecurityException e)
                {
                    CDtMonitorConstants.Logger.LogErrorException(e);
                }
            }
            finally
            {
                // This runs on every exit, including the null-list return and exceptions that pass
                // through uncaught.
                CDtMonitorConstants.Logger.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// ジョブ情報を読み込みます。
        /// </summary>
        /// <param name="i_element">ジョブ情報要素</param>
        /// <returns>JobInfo</returns>
        private static CDtJobInfoBase loadJobInfo(XmlElement i_element)
        {
            // This stays null and is returned when the element is null, or when JobType shows that
            // no job can be built.
            CDtJobInfoBase IO_jobInfo = null;

            if (i_element != null)
            {
                // The variable is initialized because it is read again after the switch; 0 is only
                // a placeholder until TryParse sets it.
                DtJobType jobType = 0;
                // SelectSingleNode with a bare name is an XPath child query, so only the first
                // direct JobType child counts. A duplicated JobType later matches none of the
                // branches in the loop below and is ignored.
                XmlNode jobTypeNode = i_element.SelectSingleNode(NODE_JOB_TYPE);
                if (jobTypeNode != null)
                {
                    // This Enum.TryParse overload is case-sensitive. It accepts member names and
                    // also numeric strings, so a number that is not a defined member still parses
                    // and reaches the default branch.
                    if (Enum.TryParse(jobTypeNode.InnerText, out jobType))
                    {
                        switch (jobType)
                        {
                            case DtJobType.Print:
                                IO_jobInfo = new CDtPrintJobInfo();
                                break;

                            case DtJobType.Fax:
                                IO_jobInfo = new CDtFaxSendJobInfo();
                                break;

                            default:
                                // Debug.Assert fires only in debug builds. In release an
                                // unsupported job type just returns null, and Read drops that
                                // entry.
                                Debug.Assert(false);
                                return IO_jobInfo;
                        }
                    }
                    else
                    {
                        return IO_jobInfo;
                    }
                }
                else
                {
                    // Without a JobType child the concrete class cannot be chosen, so the element
                    // produces no job.
                    return IO_jobInfo;
                }

                // ジョブ情報要素配下の要素を処理
                foreach (XmlNode node in i_element.ChildNodes)
                {
                    // 実行モード種類
                    if (node.Name.Equals(NODE_EXECUTION_MODE))
                    {
                        // Every child is matched by name in this chain; unknown names and JobType
                        // itself fall through unchanged. A duplicated element overwrites the
                        // earlier value, and text that fails to parse leaves the property
                        // unchanged.
                        DtExecutionMode executionMode;
                        if (Enum.TryParse(node.InnerText, out executionMode))
                        {
                            IO_jobInfo.ExecutionMode = executionMode;
                        }
                    }

                    // プリンター名
                    else if (node.Name.Equals(NODE_PRINTER_NAME))
                    {
                        IO_jobInfo.PrinterName = node.InnerText;
                    }

                    // 印刷ジョブ名
                    else if (node.Name.Equals(NODE_JOB_NAME))
                    {
                        IO_jobInfo.JobName = node.InnerText;
                    }

                    // コンピューター名
                    else if (node.Name.Equals(NODE_PRINT_CLIENT))
                    {
                        IO_jobInfo.PrintClient = node.InnerText;
                    }

                    // コンピューター名
                    else if (node.Name.Equals(NODE_MACHINE_NAME))
                    {
                        IO_jobInfo.MachineName = node.InnerText;
                    }

                    // ジョブ所有者名
                    else if (node.Name.Equals(NODE_JOB_OWNER))
                    {
                        IO_jobInfo.JobOwner = node.InnerText;
                    }

                    // ジョブ ID 番号
                    else if (node.Name.Equals(NODE_WINDOWS_JOB_ID))
                    {
                        int windowsJobID;
                        if (Int32.TryParse(node.InnerText, out windowsJobID))
                        {
                            IO_jobInfo.WindowsJobID = windowsJobID;
                        }
                    }

                    // 印刷ジョブ送信日時
                    else if (node.Name.Equals(NODE_JOB_SUBMITTED_TIME))
                    {
                        DateTime jobSubmittedTime;
                        if (DateTime.TryParse(node.InnerText, out jobSubmittedTime))
                        {
                            // Z-suffixed text from Save comes back as local time, so
                            // ToUniversalTime restores UTC. Text without any offset parses as
                            // Unspecified kind, is treated as local, and is shifted by the
                            // machine's offset.
                            IO_jobInfo.JobSubmittedTime = jobSubmittedTime.ToUniversalTime();
                        }
                    }

                    // トレース情報対応付け情報
                    else if (node.Name.Equals(NODE_TRACKING_ID))
                    {
                        IO_jobInfo.TrackingID = node.InnerText;
                    }

                    // ジョブ稼動状態種類
                    else if (node.Name.Equals(NODE_JOB_STATE))
                    {
                        DtJobState jobState;
                        if (Enum.TryParse(node.InnerText, out jobState))
                        {
                            IO_jobInfo.JobState = jobState;
                        }
                    }

                    // ジョブ完了状態種類
                    else if (node.Name.Equals(NODE_JOB_COMPLETE_STATE))
                    {
                        DtJobCompleteState jobCompleteState;
                        if (Enum.TryParse(node.InnerText, out jobCompleteState))
                        {
                            IO_jobInfo.JobCompleteState = jobCompleteState;
                        }
                    }

                    // 印刷ジョブ処理完了時刻
                    else if (node.Name.Equals(NODE_JOB_COMPLETE_TIME))
                    {
                        DateTime jobCompleteTime;
                        if (DateTime.TryParse(node.InnerText, out jobCompleteTime))
                        {
                            IO_jobInfo.JobCompleteTime = jobCompleteTime.ToUniversalTime();
                        }
                    }

                    // MiC管理ジョブハンドル
                    else if (node.Name.Equals(NODE_JOB_HANDLE))
                    {
                        uint jobHandle;
                        // UInt32.TryParse rejects negative text and values above 4294967295, which
                        // leaves JobHandle unchanged.
                        if (UInt32.TryParse(node.InnerText, out jobHandle))
                        {
                            IO_jobInfo.JobHandle = jobHandle;
                        }
                    }

                    // ジョブID
                    else if (node.Name.Equals(NODE_JOB_ID_NUMBER_ON_CLIENT))
                    {
                        uint jobIDNumberOnClient;
                        if (UInt32.TryParse(node.InnerText, out jobIDNumberOnClient))
                        {
                            IO_jobInfo.JobIDNumberOnClient = jobIDNumberOnClient;
                        }
                    }

                    // 送信済みフラグ
                    else if (node.Name.Equals(NODE_IS_SENT))
                    {
                        bool isSent;
                        if (bool.TryParse(node.InnerText, out isSent))
                        {
                            IO_jobInfo.IsSent = isSent;
                        }
                    }

                    // 保留中フラグ
                    else if (node.Name.Equals(NODE_IS_HELD))
                    {
                        bool isHeld;
                        if (bool.TryParse(node.InnerText, out isHeld))
                        {
                            IO_jobInfo.IsHeld = isHeld;
                        }
                    }

                    // ジョブ転送完了フラグ
                    else if (node.Name.Equals(NODE_TRANSFER_COMPLETE))
                    {
                        bool transferComplete;
                        if (bool.TryParse(node.InnerText, out transferComplete))
                        {
                            IO_jobInfo.TransferComplete = transferComplete;
                        }
                    }

                    // This check runs for every child after the common chain. The fax element
                    // names differ from the common ones, so at most one branch applies per child.
                    // A Fax jobType always created a CDtFaxSendJobInfo above, so fsInfo is
                    // non-null here.
                    if (jobType == DtJobType.Fax)
                    {
                        CDtFaxSendJobInfo fsInfo = IO_jobInfo as CDtFaxSendJobInfo;

                        // These three fields are read when present, as Save writes them.
                        if (node.Name.Equals(NODE_FILE_NAME))
                        {
                            fsInfo.FileName = node.InnerText;
                        }
                        else if (node.Name.Equals(NODE_JHD_ID))
                        {
                            fsInfo.JHDID = node.InnerText;
                        }
                        else if (node.Name.Equals(NODE_JHD_DATE))
                        {
                            fsInfo.JHDDate = node.InnerText;
                        }
                        else if (node.Name.Equals(NODE_FAX_COMM_STATE_LIST))
                        {
                            // A fresh list is built for each FaxCommStateList element, so a later
                            // such element with children replaces the earlier list.
                            IList<CDtFaxCommInfo> commInfoList = new List<CDtFaxCommInfo>();
                            foreach (XmlNode commNode in node.ChildNodes)
                            {
                                // Only FaxCommInfo children become entries. Each one is added even
                                // when all of its child elements are missing or fail to parse.
                                if (commNode.Name.Equals(NODE_COMM_INFO))
                                {
                                    CDtFaxCommInfo commInfo = new CDtFaxCommInfo();
                                    foreach (XmlNode commInfoNode in commNode.ChildNodes)
                                    {
                                        if (commInfoNode.Name.Equals(NODE_DIAL_DATA))
                                        {
                                            commInfo.DialData = commInfoNode.InnerText;
                                        }
                                        else if (commInfoNode.Name.Equals(NODE_COMM_STATE))
                                        {
                                            DtFaxCommState commState;
                                            if (Enum.TryParse(commInfoNode.InnerText, out commState))
                                            {
                                                commInfo.CommState = commState;
                                            }
                                        }
                                        else if (commInfoNode.Name.Equals(NODE_COMM_TIME))
                                        {
                                            // Start and Time are parsed independently, so a
                                            // missing or unparseable one stays at CDtFaxCommTime's
                                            // default.
                                            CDtFaxCommTime commTime = new CDtFaxCommTime();
                                            foreach (XmlNode commTimeNode in commInfoNode.ChildNodes)
                                            {
                                                if (commTimeNode.Name.Equals(NODE_COMM_TIME_START))
                                                {
                                                    DateTime time;
                                                    if (DateTime.TryParse(commTimeNode.InnerText, out time))
                                                    {
                                                        // Start gets the same local-to-UTC conversion as the
                                                        // job times above.
                                                        commTime.StartTime = time.ToUniversalTime();
                                                    }
                                                }
                                                else if (commTimeNode.Name.Equals(NODE_COMM_TIME_TIME))
                                                {
                                                    TimeSpan time;
                                                    if (TimeSpan.TryParse(commTimeNode.InnerText, out time))
                                                    {
                                                        commTime.Time = time;
                                                    }
                                                }
                                            }
                                            commInfo.CommTime = commTime;
                                        }
                                        else if (commInfoNode.Name.Equals(NODE_COMPLETE_PAGES))
                                        {
                                            long pages;
                                            if (long.TryParse(commInfoNode.InnerText, out pages))
                                            {
                                                commInfo.CompletedPages = pages;
                                            }
                                        }
                                        else if (commInfoNode.Name.Equals(NODE_STATUS_DETAIL))
                                        {
                                            commInfo.StatusDetail = commInfoNode.InnerText;
                                        }
                                        else if (commInfoNode.Name.Equals(NODE_FAX_PROTOCOL))
                                        {
                                            long faxProtocol;
                                            if (long.TryParse(commInfoNode.InnerText, out faxProtocol))
                                            {
                                                commInfo.FaxProtocol = faxProtocol;
                                            }
                                        }
                                        else if (commInfoNode.Name.Equals(NODE_FAX_NUMBER_TYPE))
                                        {
                                            long faxNumberType;
                                            if (long.TryParse(commInfoNode.InnerText, out faxNumberType))
                                            {
                                                commInfo.FaxNumberType = faxNumberType;
                                            }
                                        }
                                    }
                                    commInfoList.Add(commInfo);
                                }

                                // This call sits inside the child loop, so it runs once per child
                                // node of FaxCommStateList, each time with the same growing list;
                                // the last call sees every entry. If the element has no child
                                // nodes the call never happens, and the job's list stays as it
                                // was.
                                fsInfo.SetFaxCommStateList(commInfoList );
                            }
                        }
                    }
                }
            }

            // The result is null only on the early paths above. Otherwise it is a populated job
            // whose unmatched properties keep their defaults.
            return IO_jobInfo;
        }
    }
}
