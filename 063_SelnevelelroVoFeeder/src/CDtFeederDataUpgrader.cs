/*
 * Copies user data through CDtImportHandler and upgrades all-user data through CDtUpgradeHandler,
 * calling again while either handler reports that the work is still processing. ImportUserData
 * retries a fixed number of times at a fixed interval and turns every failure into
 * CDtBrowserImportException. UpgradeAllUserData runs on the instance from GetInstance and retries
 * only when isExistUpgradeProcess finds a listed process running. UpgradeProcessList, WaitTimeList
 * and RetryCount are instance state that loadCheckUpgradeProcessDocument must fill before that
 * check and the retry loop read them. Both methods block the calling thread with Thread.Sleep
 * while they wait.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Security.Permissions;
using System.Xml;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Feederアップグレードクラス
    /// </summary>
    public class CDtFeederDataUpgrader
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        private static CDtFeederDataUpgrader s_instance;

        /// <summary>
        /// コピーハンドラー
        /// </summary>
        private static CDtImportHandler s_importHandler;

        /// <summary>
        /// アップグレードリトライ数のデフォルト値
        /// </summary>
        private const int UPGRADE_DEFAULT_RETRY_COUNT = 3;
        /// <summary>
        /// アップグレードリトライ用の初回待機時間のデフォルト値
        /// </summary>
        private const int UPGRADE_DEFAULT_WAIT_TIME_1 = 5000;
        /// <summary>
        /// アップグレードリトライ用の2回目待機時間のデフォルト値
        /// </summary>
        private const int UPGRADE_DEFAULT_WAIT_TIME_2 = 15000;
        /// <summary>
        /// アップグレードリトライ用の3回目待機時間のデフォルト値
        /// </summary>
        private const int UPGRADE_DEFAULT_WAIT_TIME_3 = 30000;

        /// <summary>
        /// インポートリトライ数のデフォルト値
        /// </summary>
        private const int IMPORT_DEFAULT_RETRY_COUNT = 10;
        /// <summary>
        /// インポートリトライ用の待機時間のデフォルト値
        /// </summary>
        private const int IMPORT_DEFAULT_WAIT_TIME = 5000;

        /// <summary>
        /// Feederアップグレード確認プロセス設定ファイル名
        /// </summary>
        private const string FEEDER_CHECK_UPGRADE_PROCESS = "FeederCheckUpgradeProcess.xml";

        /// <summary>
        /// 確認プロセス設定ファイルルートノード名
        /// </summary>
        private const string CHECK_PROCESS_XMLNODE_CHECKUPGRADEPROCESS = "CheckUpgradeProcess";
        /// <summary>
        /// 確認プロセス設定ファイルプロセスリストノード名
        /// </summary>
        private const string CHECK_PROCESS_XMLNODE_PROCESSLIST = "ProcessList";
        /// <summary>
        /// 確認プロセス設定ファイルプロセスノード名
        /// </summary>
        private const string CHECK_PROCESS_XMLNODE_PROCESS = "Process";
        /// <summary>
        /// 確認プロセス設定ファイルリトライ設定ノード名
        /// </summary>
        private const string CHECK_PROCESS_XMLNODE_RETRYSETTING = "RetrySetting";
        /// <summary>
        /// 確認プロセス設定ファイル読込待機時間ノード名
        /// </summary>
        private const string CHECK_PROCESS_XMLNODE_WAITTIME = "WaitTime";
        /// <summary>
        /// 確認プロセス設定ファイルNoノード名
        /// </summary>
        private const string CHECK_PROCESS_XMLATTRIBUTE_NO = "No";
        /// <summary>
        /// 確認プロセス設定ファイルリトライ回数ノード名
        /// </summary>
        private const string CHECK_PROCESS_XMLNODE_RETRYCOUNT = "RetryCount";

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static CDtFeederDataUpgrader()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtFeederDataUpgrader()
        {
        }

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>インスタンス</returns>
        public static CDtFeederDataUpgrader GetInstance()
        {
            // The instance is created on the first call and the same one is returned on every
            // later call.
            if (s_instance == null)
            {
                s_instance = new CDtFeederDataUpgrader();
            }

            return s_instance;
        }

        /// <summary>
        /// データのコピー
        /// </summary>
        /// <param name="i_isAllUserData">ユーザ共有データであるか</param>
        /// <exception cref="CDtBrowserImportException">インポート失敗</exception>
        public static void ImportUserData(bool i_isAllUserData)
        {
            try
            {
                // ローカル変数の引数値をログ出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, 
                    "i_isAllUserData=[{0}]", i_isAllUserData.ToString());

                // The handler is kept in the static field and disposed when the using block ends,
                // including on the return and throw paths inside it.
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

                    #region エラー処理

                    // Processing means the import is busy elsewhere. The call is repeated up to
                    // IMPORT_DEFAULT_RETRY_COUNT (10) times, sleeping IMPORT_DEFAULT_WAIT_TIME
                    // (5000 ms) before each attempt, so the longest wait is about 50 seconds.
                    if (status.ImportStatus == DtImportStatusKinds.Processing)
                    {
                        status.MessageData = new Selnevel.elroVo.Library.UI.CDtMessageData();
                        CDtDefines.Logger.LogComment(65535, "Import is now processing by other process.");

                        // インポート中：リトライ
                        for (int i = 1; i <= IMPORT_DEFAULT_RETRY_COUNT; i++)
                        {
                            CDtDefines.Logger.LogComment(65535, "Retry Count=[{0}]",
                                i.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            
                            // 5秒（初期値）待つ（処理中の場合のリトライ間隔）
                            System.Threading.Thread.Sleep(IMPORT_DEFAULT_WAIT_TIME);

                            // Each retry uses the same import kind as the first call, all-user or
                            // per-user, as chosen by i_isAllUserData.
                            if (i_isAllUserData)
                            {
                                status = s_importHandler.ImportAllUserData();
                            }
                            else
                            {
                                status = s_importHandler.ImportUserData();
                            }

                            // 処理中でなくなった場合
                            if (status.ImportStatus != DtImportStatusKinds.Processing)
                            {
                                if (status.ImportStatus == DtImportStatusKinds.Done)
                                {
                                    // インポート成功
                                    return;
                                }
                                else
                                {
                                    // インポート失敗
                                    throw new CDtBrowserImportException(string.Empty);
                                }
                            }
                        }

                        // リトライ回数分処理が終了しなかった場合
                        CDtDefines.Logger.LogComment(65535, "Import is still processing -> Quit retry");

                        // エラーメッセージ（インポート処理中のメッセージ）
                        throw new CDtBrowserImportException(status.MessageData.Message);

                    }

                    // Reached only when the first call did not report Processing, so no retry is
                    // made for other statuses.
                    CDtDefines.Logger.LogComment(65535, "importUserData() Status={0}", status.ImportStatus);

                    // インポート成功
                    if (status.ImportStatus == DtImportStatusKinds.Done)
                    {
                        return;
                    }
                    else
                    {
                        // インポート失敗
                        throw new CDtBrowserImportException(string.Empty);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Import exceptions thrown inside the try pass through unchanged, including those
                // for failed or still-running imports. Anything else is logged and replaced by an
                // import exception with an empty message.
                if (ex is CDtBrowserImportException)
                {
                    throw;
                }

                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBrowserImportException(string.Empty);
            }
            finally
            {
                // ローカル変数の引数値をログ出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アップグレード処理
        /// </summary>
        /// <exception cref="CDtBrowserUpgradeException">アップグレードに失敗した場合</exception>
        public void UpgradeAllUserData()
        {
            // There is no catch here, so CDtBrowserUpgradeException and any error from the handler
            // propagate to the caller after the end log is written.
            try
            {
                // ローカル変数の引数値をログ出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                #region アップグレード開始

                using (CDtUpgradeHandler upgradeHandler = new CDtUpgradeHandler())
                {
                    // アップグレードを実行する
                    CDtUpgradeStatus upgradeStatus = upgradeHandler.UpgradeAllUserData();

                    // Only a Processing status leads to the check and retries; any other status
                    // from the first call returns without error.
                    if (upgradeStatus.UpgradeStatus.Equals(UpdateStatusKinds.Processing))
                    {
                        // Must run before isExistUpgradeProcess and the loop below, because they
                        // read the process list, wait times and retry count that this sets.
                        this.loadCheckUpgradeProcessDocument();

                        //アップグレード対象のプロセスが立ち上がっているか判定する
                        if (this.isExistUpgradeProcess())
                        {
                            // i counts attempts from 1 to RetryCount, and an attempt number with
                            // no WaitTimeList entry is skipped without waiting or calling the
                            // handler. Example: RetryCount 5 with waits {1: 5000, 2: 15000, 3:
                            // 30000} makes three more attempts after 5, 15 and 30 seconds, and
                            // numbers 4 and 5 do nothing. With RetryCount 0 no retry happens.
                            for (int i = 1; i <= RetryCount; i++)
                            {
                                if (WaitTimeList.ContainsKey(i))
                                {
                                    // 待機時間
                                    System.Threading.Thread.Sleep(WaitTimeList[i]);

                                    // アップグレードを実行する
                                    upgradeStatus = upgradeHandler.UpgradeAllUserData();

                                    if (!(upgradeStatus.UpgradeStatus.Equals(UpdateStatusKinds.Processing)))
                                    {
                                        break;
                                    }
                                }
                            }

                            // A status still at Processing after the loop, including when no
                            // attempt ran, becomes an upgrade exception that carries the handler's
                            // message.
                            if (upgradeStatus.UpgradeStatus.Equals(UpdateStatusKinds.Processing))
                            {
                                throw new CDtBrowserUpgradeException(upgradeStatus.Message);
                            }
                        }
                        else
                        {
                            // When none of the listed processes is running, no retry is made and
                            // the Processing status is reported as a failure at once. An empty
                            // process list always leads here.
                            throw new CDtBrowserUpgradeException(upgradeStatus.Message);
                        }
                    }
                }
                #endregion
            }
            finally
            {
                // ローカル変数の引数値をログ出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アップグレードプロセスが立ち上がっているか判定する
        /// </summary>
        /// <returns>true：アップグレードプロセスが立ち上がっている。false：アップグレードプロセスが立ち上がっていない。</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private bool isExistUpgradeProcess()
        {
            bool result = false;

            try
            {
                //ローカル変数の引数値をログ出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Process.GetProcessesByName takes the process name without path or extension; the
                // first name with a running process ends the loop.
                foreach (string processName in UpgradeProcessList)
                {
                    if (Process.GetProcessesByName(processName).Length > 0)
                    {
                        // アップグレード対象のプロセスが立ち上がっている場合、ループ終了
                        result = true;
                        break;
                    }
                }
            }
            // プロセス取得時にエラーとなる場合がある為。
            catch (System.InvalidOperationException ex)
            {
                // An InvalidOperationException while querying processes is logged and treated as
                // no running process, so UpgradeAllUserData then fails without retrying.
                CDtDefines.Logger.LogErrorException(ex);
                result = false;

            }
            finally
            {
                //ローカル変数の引数値をログ出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// アップグレード確認対象のプロセスリストとリトライ情報を持つプロパティ
        /// </summary>
        private IList<string> UpgradeProcessList
        {
            // Set by loadCheckUpgradeProcessDocument; it stays null until that method has run
            // once.
            get;
            set;
        }

        /// <summary>
        /// リトライ回数とそのリトライ回数に応じた待機時間を持つディクショナリのプロパティ
        /// リトライ回数は1からスタートする為、0番目の要素は登録しない
        /// </summary>
        private Dictionary<int, int> WaitTimeList
        {
            // Keys are attempt numbers from 1 and values are the milliseconds passed to
            // Thread.Sleep before that attempt.
            get;
            set;
        }

        /// <summary>
        /// リトライ回数を持つプロパティ
        /// </summary>
        private int RetryCount
        {
            // Highest attempt number the retry loop tries; parsing replaces a negative value with
            // the default of 3.
            get;
            set;
        }

        /// <summary>
        /// アップグレード待機時間を取得する為に必要なCheckProcessDocumentをロードするメソッド
        /// CheckProcessDocumentをローカル変数のProcessNameListとWaitTimeListとRetryCountに
        /// 読み出したデータを格納する
        /// </summary>
        private void loadCheckUpgradeProcessDocument()
        {
            try
            {
                // ローカル変数の引数値をログ出力する
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // CheckProcessDocument取得
                string checkProcessFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + FEEDER_CHECK_UPGRADE_PROCESS;

                // データ格納用 
                XmlDocument checkUpgradeProcessDocument = new XmlDocument();

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();

                // ファイル存在チェック
                bool exists = xmlAccess.LoadXmlFile(ref checkUpgradeProcessDocument, checkProcessFilePath);

                // When LoadXmlFile returns true, the built-in settings are used: an empty process
                // list, three attempts, and waits of 5000, 15000 and 30000 ms.
                if (exists)
                {
                    // ファイルの中身が空の場合
                    this.UpgradeProcessList = new List<string>();
                    this.WaitTimeList = new Dictionary<int, int>();

                    this.WaitTimeList.Add(1, UPGRADE_DEFAULT_WAIT_TIME_1);
                    this.WaitTimeList.Add(2, UPGRADE_DEFAULT_WAIT_TIME_2);
                    this.WaitTimeList.Add(3, UPGRADE_DEFAULT_WAIT_TIME_3);

                    this.RetryCount = UPGRADE_DEFAULT_RETRY_COUNT;
                }
                else
                {
                    //リストの初期化
                    this.UpgradeProcessList = new List<string>();
                    // When LoadXmlFile returns false, the document is parsed. The wait table
                    // starts empty, so only WaitTime entries read from it give wait times, and
                    // RetryCount starts at 3.
                    this.WaitTimeList = new Dictionary<int, int>();

                    //リトライ回数初期化
                    this.RetryCount = UPGRADE_DEFAULT_RETRY_COUNT;

                    XmlElement root = checkUpgradeProcessDocument.DocumentElement;
                    // The root must be named CheckUpgradeProcess and have children; otherwise the
                    // empty lists and the default count stay.
                    if (root != null && root.Name.Equals(CHECK_PROCESS_XMLNODE_CHECKUPGRADEPROCESS) && root.HasChildNodes)
                    {
                        //ノードを参照
                        foreach (XmlNode rootNode in root.ChildNodes)
                        {
                            // The try wraps one child of the root. A bad value in one ProcessList
                            // or RetrySetting section stops reading that section, but entries
                            // already added stay and later sections are still read.
                            try
                            {
                                if (!(string.IsNullOrEmpty(rootNode.Name)))
                                {
                                    if (rootNode.Name.Equals(CHECK_PROCESS_XMLNODE_PROCESSLIST))
                                    {
                                        //プロセスリストノードの場合
                                        foreach (XmlNode processListNode in rootNode.ChildNodes)
                                        {
                                            //プロセスノードを見つけたらプロセスリストに追加する
                                            if (processListNode.Name.Equals(CHECK_PROCESS_XMLNODE_PROCESS))
                                            {
                                                // The process name is the value of the node's last
                                                // child. A Process element with no children causes
                                                // an exception that none of the inner catches
                                                // handle, so the outer catch resets everything to
                                                // the defaults.
                                                this.UpgradeProcessList.Add(processListNode.LastChild.Value);
                                            }
                                        }
                                    }
                                    else if (rootNode.Name.Equals(CHECK_PROCESS_XMLNODE_RETRYSETTING))
                                    {
                                        //リトライ設定ノードの場合
                                        foreach (XmlNode retryNode in rootNode.ChildNodes)
                                        {
                                            //リトライ毎の待機時間ノードか
                                            if (retryNode.Name.Equals(CHECK_PROCESS_XMLNODE_WAITTIME))
                                            {
                                                // The attempt number comes from the No attribute and
                                                // the wait in milliseconds from the element text;
                                                // for example, <WaitTime No="2">20000</WaitTime>
                                                // maps attempt 2 to 20000.
                                                XmlAttribute attribute = retryNode.Attributes[CHECK_PROCESS_XMLATTRIBUTE_NO];

                                                if (attribute != null && attribute.LastChild != null && retryNode.LastChild != null)
                                                {
                                                    //リトライ回数、待機時間を取得してセットする
                                                    int retryCount = Int32.Parse(
                                                        attribute.LastChild.Value,
                                                        System.Globalization.CultureInfo.InvariantCulture);

                                                    int waitTime = Int32.Parse(
                                                        retryNode.LastChild.Value,
                                                        System.Globalization.CultureInfo.InvariantCulture);

                                                    //待機時間に0以下の値が入力されていないか、値の重複が無いかチェック
                                                    if ((retryCount > 0) && (waitTime >= 0) && !(this.WaitTimeList.ContainsKey(retryCount)))
                                                    {
                                                        this.WaitTimeList.Add(retryCount, waitTime);
                                                    }
                                                }
                                            }
                                            //リトライ回数ノードか
                                            else if (retryNode.Name.Equals(CHECK_PROCESS_XMLNODE_RETRYCOUNT) && retryNode.LastChild != null)
                                            {
                                                //リトライ回数リトライを設定する
                                                this.RetryCount = Int32.Parse(
                                                    retryNode.LastChild.Value,
                                                    System.Globalization.CultureInfo.InvariantCulture);

                                                //リトライ回数の値に負の値が入力されていないかチェック
                                                if (this.RetryCount < 0)
                                                {
                                                    this.RetryCount = UPGRADE_DEFAULT_RETRY_COUNT;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (System.InvalidOperationException)
                            {
                                //ノードが存在しない場合
                            }
                            catch (System.ArgumentException)
                            {
                                //リトライ回数が重複している場合
                            }
                            catch (System.FormatException)
                            {
                                //リトライ回数の値に数値変換できない文字列が入力されている場合
                            }
                            catch (System.OverflowException)
                            {
                                //リトライ回数の値に数値変換ができない値(Int32.MaxValue以上)が入力されている場合
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including one while loading the file, falls back to the same
                // settings as the true branch above.
                CDtDefines.Logger.LogErrorException(ex);
                
                this.UpgradeProcessList = new List<string>();
                this.WaitTimeList = new Dictionary<int, int>();

                this.WaitTimeList.Add(1, UPGRADE_DEFAULT_WAIT_TIME_1);
                this.WaitTimeList.Add(2, UPGRADE_DEFAULT_WAIT_TIME_2);
                this.WaitTimeList.Add(3, UPGRADE_DEFAULT_WAIT_TIME_3);

                this.RetryCount = UPGRADE_DEFAULT_RETRY_COUNT;
            }
            finally
            {
                // ローカル変数の引数値をログ出力する
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
