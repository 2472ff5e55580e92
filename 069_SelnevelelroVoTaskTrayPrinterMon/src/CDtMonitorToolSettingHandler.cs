/*
 * Reads MonitorToolSetting.xml from the common application data directory and exposes the result
 * as a CDtMonitorToolSetting. Instance lazily creates a single handler, whose private constructor
 * runs Load. The file is therefore parsed on the first Instance access only, and later edits to it
 * are not picked up. Load prefills the sound defaults and hands the root element's children to
 * setMonitorToolSetting, which parses each known element with per-field fallbacks and range checks
 * through getCorrectValue. IsSuccess records whether the read ended in one of the caught
 * exceptions.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Threading;
using System.Globalization;
using System.IO;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.TaskTray.Utility;  // CDtTaskTrayUtility
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// 監視ツールの設定ファイルを読込み、内容を取得するクラスです。
    /// 
    /// </summary>
    /// <remarks>
    ///  設定ファイルを既定の場所から読込み、監視ツールの設定値を取得します。
    /// </remarks>
    /// <example>
    /// 使用例：<para />
    ///  CDtMonitorToolSetting setting = CDtMonitorToolSettingHandler.Instance.Setting;<para />
    ///  <para />
    ///  double monitoringInterval = setting.DeviceMonitorIntarval;<para />
    ///  // 以下省略<para />
    /// </example>
    internal class CDtMonitorToolSettingHandler
    {
        /// <summary>
        /// 設定ファイル
        /// </summary>
        private const string MONITORTOOLSETTING_FILE_NAME = "MonitorToolSetting.xml";

        /// <summary> Root Node </summary>
        private const string MONITORTOOLSETTING_ROOT_NODE = "Setting";

        /// <summary> 監視インターバルのノード</summary>
        private const string MONITORTOOLSETTING_DEVICE_NODE = "DeviceMonitorIntarval";

        /// <summary> プリントフォルダの数のノード</summary>
        private const string MONITORTOOLSETTING_NUM_FOLDER_NODE = "NumberOfFolder";

        /// <summary>プリントログ転送周期</summary>
        private const string MONITORTOOLSETTING_PRINTLOG_NODE = "PrintLogPeriod";

        /// <summary>ファクスログ送信転送周期</summary>
        private const string MONITORTOOLSETTING_FAXSENDLOG_NODE = "FaxSendLogPeriod";

        /// <summary>ファクスログ受信転送周期</summary>
        private const string MONITORTOOLSETTING_FAXRECLOG_NODE = "FaxReceiveLogPeriod";

        /// <summary>トレース強制転送周期</summary>
        private const string MONITORTOOLSETTING_TRACE_JOB_PERIOD_NODE = "TraceJobPeriod";

        /// <summary> 新規到着の検索周期のノード</summary>
        private const string MONITORTOOLSETTING_NEWARRIVALLOG_NODE = "NewArrivalLogPeriod";

        /// <summary> 通知サウンドを再生する回数のノード</summary>
        private const string MONITORTOOLSETTING_PLAYTIMEOFNOTIFYSOUND = "PlayTimeOfNotifySound";

        /// <summary> 音声ファイル最大サイズのノード</summary>
        private const string MONITORTOOLSETTING_MAXFILESIZEOFNOTIFYSOUND = "MaxFileSizeOfNotifySound";

        /// <summary> デフォルトのMonitorインターバル</summary>
        public const double DEFAULT_MONITOR_INTERVAL = 3.0d;

        /// <summary> デフォルトの通知サウンド 再生回数 </summary>
        private const int DEFAULT_PLYATIME_OF_NOTIFY_SOUND = 9;

        /// <summary> 通知音を鳴らす回数の最小値</summary>
        private const int MIN_PLAYTIME_OF_NOTIFY_SOUND = 9;

        /// <summary> 通知音を鳴らす回数の最大値 </summary>
        private const int MAX_PLAYTIME_OF_NOTIFY_SOUND = 30;

        /// <summary> デフォルトの音声ファイルのサイズ</summary>
        private const int DEFAULT_MAX_SIZE_OF_SOUND = 10;

        /// <summary>ロック用</summary>
        private static object s_syncRoot = new object();

        /// <summary> 音声ファイルの最小サイズ</summary>
        private const int MIN_MAX_SIZE_OF_SOUND = 10;

        /// <summary> 音声ファイルが参照できる最大サイズ</summary>
        private const int MAX_MAX_SIZE_OF_SOUND = 50;

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// 自身のインスタンス
        /// </summary>
        // VCU対応(OS判定の追加による修正):volatileを追加
        private static volatile CDtMonitorToolSettingHandler s_settingHandler;

        /// <summary>
/// IWMonitorToolSettingコンテナ
/// </summary>
        private CDtMonitorToolSetting m_monitorToolSetting;
        

        /// <summary>
        /// Declared const, so the static logger initializer above can use it even though it appears
        /// later in the class.
        /// </summary>
        private const string s_moduleId = "TPM";
#region 読込処理

        /// <summary>
        /// 自身のインスタンスを取得します。
        /// </summary>
        internal static CDtMonitorToolSettingHandler Instance
        {
            // Double-checked locking: the unlocked null test keeps the common path free of the
            // lock, and the volatile field makes a fully constructed handler visible to other
            // threads.
            get
            {
                // VCU対応(OS判定の追加による修正):Doubleチェックロッキングに変更
                if (s_settingHandler == null)
                {
                    lock (s_syncRoot)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the handler while this one waited.
                        if (s_settingHandler == null)
                        {
                            // The constructor reads the file here, under the lock, so concurrent
                            // first callers wait for a single read. If the constructor throws an
                            // exception that Load does not catch, the field stays null and the
                            // next access tries again.
                            s_settingHandler = new CDtMonitorToolSettingHandler();
                        }
                    }
                }
                return s_settingHandler;
            }
        }
        /// <summary>
        /// On a constructed handler this is never null. Every caller gets the same mutable object,
        /// so a change made through one reference is seen by all.
        /// </summary>
        internal CDtMonitorToolSetting Setting
        {
            get
            {
                return m_monitorToolSetting;
            }
        }

        /// <summary>
        /// コンストラクタです。設定ファイルを読込みます。
        /// </summary>
        private CDtMonitorToolSettingHandler()
        {
            // The return value of Load is ignored; Load stores its result in m_monitorToolSetting
            // itself.
            Load();
        }

        /// <summary>
        /// 設定ファイル読込処理です。
        /// </summary>
        /// <returns>読込んだ設定内容</returns>
        private CDtMonitorToolSetting Load()
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A fresh object for each load, so every field starts at its type default (0 or
                // false), apart from the prefills below and TraceJobPeriod's 0 initializer.
                m_monitorToolSetting = new CDtMonitorToolSetting();

                // プリポピュレート 初めに設定してしまう。
                m_monitorToolSetting.PlayTimeOfNotifySound = DEFAULT_PLYATIME_OF_NOTIFY_SOUND;
                // The prefills come before the file is opened, so these two keep usable values
                // when the file is missing, unreadable or lacks valid entries. The path built next
                // appends the file name to the directory constant with no separator added.
                m_monitorToolSetting.MaxFileSizeOfNotifySound = DEFAULT_MAX_SIZE_OF_SOUND;

                // AppData配下の設定ファイルのパスを取得
                String filePath = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + MONITORTOOLSETTING_FILE_NAME;
                // ファイルパスを指定して XmlDocument オブジェクトを作成
                XmlDocument xmlDocument = new XmlDocument();
                // ファイルを開き、XmlDocumentオブジェクトへロード
                xmlDocument.Load(filePath);
                // ドキュメント要素のノードリストを取得
                XmlElement rootElement = xmlDocument.DocumentElement;
                //rootElementがNULLでなく、StatusMonitorSettingのルートノードが存在しているかのチェック
                if ((rootElement != null) && (rootElement.Name.Equals(MONITORTOOLSETTING_ROOT_NODE)) && (rootElement.HasChildNodes))
                {
                    // Only a root named exactly Setting with at least one child is parsed. Any
                    // other root leaves the defaults in place yet still reports success below.
                    setMonitorToolSetting(rootElement);
                }

                // Success here means only that no caught exception occurred, not that any element
                // was found or accepted.
                m_monitorToolSetting.IsSuccess = true;
                return m_monitorToolSetting;
            }
#region catch句
            //catch 部分で FileNotFoundException を明示的に捕捉
            catch (FileNotFoundException fnfEx)
            {
                // Each catch logs the exception, marks the read as failed and returns the same
                // object, which keeps the prefilled defaults and any values stored before the
                // throw. Exception types not listed here propagate out of the constructor.
                s_logger.LogErrorException(fnfEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            // catch 部分で IOExceptionを明示的に捕捉
            catch (IOException ioEx)
            {
                s_logger.LogErrorException(ioEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            // Xml文書の読み込みに関する例外
            catch (XmlException xmlEx)
            {
                s_logger.LogErrorException(xmlEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            // 不適切なアクセスによる例外
            catch (UnauthorizedAccessException naEx)
            {
                s_logger.LogErrorException(naEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            // サポート外の機能へのアクセスによる例外
            catch (NotSupportedException nsEx)
            {
                s_logger.LogErrorException(nsEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            // セキュリティ エラーにより、要求された操作を実行しなかった時にスローされる例外
            catch (System.Security.SecurityException secEx)
            {
                s_logger.LogErrorException(secEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            //呼び出し先メソッドの引数内容が不正の為の例外
            catch (ArgumentException argEx)
            {
                s_logger.LogErrorException(argEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            //文字型が数値型に違う為の例外
            catch (FormatException fEx)
            {
                s_logger.LogErrorException(fEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            //計算結果がプロパティまたはパラメータの最小値または最大値を超えてしまた場合の例外
            catch (OverflowException ofEx)
            {
                s_logger.LogErrorException(ofEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            //null参照エラーによる例外
            catch (NullReferenceException nfEx)
            {
                s_logger.LogErrorException(nfEx);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
#endregion
            finally
            {
                // Runs on every path, including the returns inside the catch blocks, so each exit
                // writes an end log entry.
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
#endregion     

#region データセット処理

        /// <summary>
        /// 設定ファイルのノード内容読込処理です。
        /// </summary>
        /// <param name="rootElement">ルート要素</param>
        /// <returns>なし</returns>
        private void setMonitorToolSetting(XmlElement rootElement)
        {
            // Children are visited in document order and matched by exact, case-sensitive name,
            // and unknown elements are ignored. A repeated element is processed again, so a later
            // occurrence can overwrite an earlier value.
            foreach (XmlNode settingElement in rootElement.ChildNodes)
            {
                // デバイス監視インターバルの場合
                if (settingElement.Name.Equals(MONITORTOOLSETTING_DEVICE_NODE))
                {
                    // XmlTextオブジェクトを取得
                    XmlText tmpNode = settingElement.LastChild as XmlText;

                    // Only a text node in the element's last-child position is read. An empty
                    // element, a CDATA section or a comment after the value yields null here and
                    // leaves the field untouched.
                    if (tmpNode != null)
                    {
                        // デバイス監視インターバル形式チェック(数値のチェック)
                        double tmpDeviceMonitorIntervalResult;
                        // Parsing uses the current thread culture, so the decimal and group
                        // separators depend on the regional settings. Text that fails falls back
                        // to 3.0 rather than leaving 0.
                        if (double.TryParse(tmpNode.Value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, Thread.CurrentThread.CurrentCulture, out tmpDeviceMonitorIntervalResult))
                        {
                            // Parse repeats the conversion TryParse already checked; its default
                            // styles for double cover the same whitespace, sign, decimal, exponent
                            // and thousands forms.
                            m_monitorToolSetting.DeviceMonitorIntarval = double.Parse(tmpNode.Value, Thread.CurrentThread.CurrentCulture);
                        }
                        else
                        {
                            m_monitorToolSetting.DeviceMonitorIntarval = DEFAULT_MONITOR_INTERVAL;
                        }
                    }
                }

#region 各周期データ読込

                // プリントログ転送周期の場合
                if (settingElement.Name.Equals(MONITORTOOLSETTING_PRINTLOG_NODE))
                {
                    // XmlTextオブジェクトを取得
                    XmlText tmpNode = settingElement.LastChild as XmlText;

                    if (tmpNode != null)
                    {
                        // プリントログ転送周期(数値のチェック)
                        int tmpPrintLogPeriodResult;
                        // NumberStyles.Integer allows only surrounding whitespace and a leading
                        // sign, so text such as 60.0 or 1,000 fails, as does a number beyond the
                        // int range.
                        if (int.TryParse(tmpNode.Value, NumberStyles.Integer, Thread.CurrentThread.CurrentCulture, out tmpPrintLogPeriodResult))
                        {
                            m_monitorToolSetting.PrintLogPeriod = int.Parse(tmpNode.Value, Thread.CurrentThread.CurrentCulture);
                        }
                        else
                        {
                            // Non-integer text stores 30, the value of
                            // MAX_PLAYTIME_OF_NOTIFY_SOUND, and a missing element leaves 0. No
                            // range check applies in either case.
                            m_monitorToolSetting.PrintLogPeriod = MAX_PLAYTIME_OF_NOTIFY_SOUND;
                        }
                    }
                }

                // ファクスログ送信転送周期の場合
                if (settingElement.Name.Equals(MONITORTOOLSETTING_FAXSENDLOG_NODE))
                {
                    // XmlTextオブジェクトを取得
                    XmlText tmpNode = settingElement.LastChild as XmlText;

                    if (tmpNode != null)
                    {
                        // ファクスログ送信転送周期(数値のチェック)
                        int tmpFaxSendLogPeriodResult;
                        if (int.TryParse(tmpNode.Value, NumberStyles.Integer, Thread.CurrentThread.CurrentCulture, out tmpFaxSendLogPeriodResult))
                        {
                            m_monitorToolSetting.FaxSendLogPeriod = int.Parse(tmpNode.Value, Thread.CurrentThread.CurrentCulture);
                        }
                        else
                        {
                            // The fax send period follows the print period rules: integer text is
                            // stored as is, and anything else becomes 30.
                            m_monitorToolSetting.FaxSendLogPeriod = MAX_PLAYTIME_OF_NOTIFY_SOUND;
                        }
                    }
                }

                // ファクスログ受信転送周期の場合
                if (settingElement.Name.Equals(MONITORTOOLSETTING_FAXRECLOG_NODE))
                {
                    // XmlTextオブジェクトを取得
                    XmlText tmpNode = settingElement.LastChild as XmlText;
                    if (tmpNode != null)
                    {
                        // ファクスログ受信転送周期(数値のチェック)
                        int tmpFaxReceiveLogPeriodResult;
                        if (int.TryParse(tmpNode.Value, NumberStyles.Integer, Thread.CurrentThread.CurrentCulture, out tmpFaxReceiveLogPeriodResult))
                        {
                            m_monitorToolSetting.FaxReceiveLogPeriod = int.Parse(tmpNode.Value, Thread.CurrentThread.CurrentCulture);
                        }
                        else
                        {
                            // The same applies to received fax logs; a negative number such as -5
                            // is stored unchanged.
                            m_monitorToolSetting.FaxReceiveLogPeriod = MAX_PLAYTIME_OF_NOTIFY_SOUND;
                        }
                    }
                }
#endregion

                // トレース強制転送周期場合
                if (settingElement.Name.Equals(MONITORTOOLSETTING_TRACE_JOB_PERIOD_NODE))
                {
                    // XmlTextオブジェクトを取得
                    XmlText tmpNode = settingElement.LastChild as XmlText;

                    if (tmpNode != null)
                    {
                        // トレース強制転送周期の設定値確認
                        // 数値でない場合はメモリへ設定しない
                        int tmpResult;
                        // Unparsable text is skipped entirely, so TraceJobPeriod keeps its 0
                        // initializer or a value from an earlier element.
                        if (int.TryParse(tmpNode.Value, NumberStyles.Integer, Thread.CurrentThread.CurrentCulture, out tmpResult))
                        {
                            // Every accepted value, including 0, is written to the log at error
                            // level through LogError.
                            m_monitorToolSetting.TraceJobPeriod = int.Parse(tmpNode.Value, Thread.CurrentThread.CurrentCulture);
                            // 設定が有効な場合のログ出力
                            s_logger.LogError("enable TraceJobPeriod:[{0}].", m_monitorToolSetting.TraceJobPeriod);
                        }
                    }
                }

                // 通知サウンドを再生する回数場合
                if (settingElement.Name.Equals(MONITORTOOLSETTING_PLAYTIMEOFNOTIFYSOUND))
                {
                    // XmlTextオブジェクトを取得
                    XmlText tmpNode = settingElement.LastChild as XmlText;

                    if (tmpNode != null)
                    {
                        // 読込したデータが数値かの確認 かつ整数であるかの確認
                        // 値が9～30回よりなる設定　もし、設定ファイルが保存されたPCがXP→7,8などへ変わっても問題ないように考慮しておく。
                        int tmpResult;
                        // Text that is not an integer leaves the prefilled 9 in place.
                        if (int.TryParse(tmpNode.Value, NumberStyles.Integer, Thread.CurrentThread.CurrentCulture, out tmpResult))
                        {
                            // Range 9 to 30 with default 9: for example, 12 is kept, while 5 and
                            // 31 both become 9.
                            m_monitorToolSetting.PlayTimeOfNotifySound = getCorrectValue(tmpResult, MAX_PLAYTIME_OF_NOTIFY_SOUND, MIN_PLAYTIME_OF_NOTIFY_SOUND, DEFAULT_PLYATIME_OF_NOTIFY_SOUND);
                        }
                    }
                }

                // 音声ファイル最大サイズの場合
                if (settingElement.Name.Equals(MONITORTOOLSETTING_MAXFILESIZEOFNOTIFYSOUND))
                {
                    // XmlTextオブジェクトを取得
                    XmlText tmpNode = settingElement.LastChild as XmlText;

                    if (tmpNode != null)
                    {
                        // 読込んだデータが数値かの確認　かつ整数であるかの確認
                        // 値が10～50よりなる設定　もし、設定ファイルが保存されたPCがXP→7,8などへ変わっても問題ないように考慮しておく。
                        int tmpResult;
                        if (int.TryParse(tmpNode.Value, NumberStyles.Integer, Thread.CurrentThread.CurrentCulture, out tmpResult))
                        {
                            // Range 10 to 50 with default 10: 25 is kept, while 60 becomes 10, and
                            // so does 0.
                            m_monitorToolSetting.MaxFileSizeOfNotifySound = getCorrectValue(tmpResult, MAX_MAX_SIZE_OF_SOUND, MIN_MAX_SIZE_OF_SOUND, DEFAULT_MAX_SIZE_OF_SOUND);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 入力値の妥当性の確認。
        /// </summary>
        /// <param name="i_value">値</param>
        /// <param name="i_upperLimit">上限</param>
        /// <param name="i_lowerLimit">下限</param>
        /// <param name="i_defaultValue">デフォルトの値</param>
        /// <returns>妥当性を確認した値</returns>
        private static int getCorrectValue(int i_value, int i_upperLimit, int i_lowerLimit, int i_defaultValue)
        {
            // The bounds are inclusive: with upper 30 and lower 9, both 9 and 30 are returned
            // unchanged. The upper limit is passed before the lower limit.
            if ((i_lowerLimit <= i_value) && (i_value <= i_upperLimit))//入力値が上限以下 かつ下限以上の値
            {
                return i_value;
            }
            else
            {
                // Out-of-range input is replaced by the default, not moved to the nearest bound,
                // so 100 with bounds 9 to 30 and default 9 returns 9.
                return i_defaultValue;//入力値が上限より大きいか下限より小さい時、デフォルトの値を返す
            }
        }
#endregion
    }
}
