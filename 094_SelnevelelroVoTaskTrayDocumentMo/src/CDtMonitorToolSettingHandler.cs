/*
 * Reads MonitorToolSetting.xml from the common application-data directory once per process and
 * exposes the parsed values through a lazily created singleton. Instance builds the handler under
 * a double-checked lock, and the private constructor calls Load. Load fills a fresh
 * CDtMonitorToolSetting, which Setting then returns unchanged for the life of the process. Load
 * walks the direct children of the Setting root and parses each known tag with a fallback default.
 * Any of the listed I/O, XML or parse exceptions becomes a logged error with IsSuccess false.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Xml;
using System.Reflection;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;


namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 設定を取得するハンドル。
    /// </summary>
    internal class CDtMonitorToolSettingHandler
    {
        #region フィールド
        /// <summary>
        /// スレッドの排他用のオブジェクト。
        /// </summary>
        static private object s_syncRoot = new object();

        /// <summary>
        /// インスタンス。
        /// </summary>
        static volatile CDtMonitorToolSettingHandler s_settingHandler;

        /// <summary>
        /// 設定ファイルの情報。
        /// </summary>
        private CDtMonitorToolSetting m_monitorToolSetting;

        #region 定数
        /// <summary>
        /// 設定ファイルの名前。
        /// </summary> 
        private const String MONITORTOOLSETTING_FILE_NAME = "MonitorToolSetting.xml";

        /// <summary>
        /// 設定ファイルのルートとなるタグ。
        /// </summary>
        private const String MONITORTOOLSETTING_ROOT_NODE = "Setting";

        /// <summary>
        /// 新着監視間隔のタグ。
        /// </summary>
        private const String MONITORTOOLSETTING_DEVICE_NODE = "DeviceMonitorIntarval";

        /// <summary>
        /// IIシリーズ/Browserフォルダ設定ファイルのタグ
        /// </summary>
        private const String MONITORTOOLSETTING_NUM_FOLDER_NODE = "NumberOfFolder";

        /// <summary>
        /// 整文FAXの複合機数のタグ
        /// </summary>
        private const String MONITORTOOLSETTING_NUM_SEITON_FAX_TARGET_NODE = "NumberOfSeitonFaxTarget";

        /// <summary>
        /// 印刷ログ取得期間のタグ。
        /// </summary>
        private const String MONITORTOOLSETTING_PRINTLOG_NODE = "PrintLogPeriod";

        /// <summary>
        /// FAX送信ログ取得期間のタグ
        /// </summary>
        private const String MONITORTOOLSETTING_FAXSENDLOG_NODE = "FaxSendLogPeriod";

        /// <summary>
        /// FAX受信ログ取得期間のタグ
        /// </summary>
        private const String MONITORTOOLSETTING_FAXRECLOG_NODE = "FaxReceiveLogPeriod";

        /// <summary>
        /// 新着ログ取得期間のタグ
        /// </summary>
        private const String MONITORTOOLSETTING_NEWARRIVALLOG_NODE = "NewArrivalLogPeriod";

        /// <summary>
        /// 新着対象から除外する拡張子を保持するタグ。
        /// </summary>
        private const String MONITORTOOLSETTING_NEWARRIVALEXTENSION = "NewArrivalExcludedExtension";

        /// <summary>
        /// 新着対応から除外する拡張子タグ。
        /// </summary>
        private const String MONITORTOOLSETTING_EXTENSION = "Extension";

        /// <summary>
        /// ローカルライブラリ内の文書更新通知が必要かどうか。
        /// </summary>
        private const String MONITORTOOLSETTING_NOTIFYUPDATEDOCUMENTFORLOCALLIBRARY = "NotifyUpdateInUnsharedLibrary";

        /// <summary>
        /// サウンド再生時間
        /// </summary>
        private const String MONITORTOOLSETTING_PLAYTIMEOFSOUND_NODE = "PlayTimeOfNotifySound";

        /// <summary>
        /// サウンド再生ファイルサイズ
        /// </summary>
        private const String MONITORTOOLSETTING_MAXFILESIZEOFSOUND_NODE = "MaxFileSizeOfNotifySound";

        #endregion
        #endregion

        /// <summary>
        /// インスタンスを返す。
        /// 高速化のためのDouble-Checked Locking
        /// </summary>
        internal static CDtMonitorToolSettingHandler Instance
        {
            get
            {
                // The unlocked check lets callers skip the lock once the instance exists. The
                // field is volatile, so a thread taking this path sees a fully constructed
                // handler, not a reference published before Load finished.
                if (s_settingHandler == null)
                {
                    lock (s_syncRoot)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the instance between the first check and taking the lock. Without this
                        // check Load would run twice and two handlers could be handed out.
                        if (s_settingHandler == null)
                        {
                            // If the constructor throws an exception that Load does not catch, the
                            // field stays null and the next Instance access tries again.
                            s_settingHandler = new CDtMonitorToolSettingHandler();
                        }
                    }
                }
                return s_settingHandler;
            }
        }

        /// <summary>
        /// Task Tray設定ファイル情報を取得する。
        /// </summary>
        internal CDtMonitorToolSetting Setting
        {
            get
            {
                // Always the object built by the single Load call; the settings are not reread if
                // the file changes later.
                return m_monitorToolSetting;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private CDtMonitorToolSettingHandler()
        {
            // Load's return value is not used here; the constructor relies on Load storing the
            // object in m_monitorToolSetting.
            Load();
        }

        /// <summary>
        /// 設定を読み込む。
        /// </summary>
        private CDtMonitorToolSetting Load()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The new object is created before any file access, so the catch blocks below have
                // an object to flag and return, holding whatever values were read before the
                // failure.
                m_monitorToolSetting = new CDtMonitorToolSetting();

                // The directory and file name are joined by plain string concatenation, so the
                // directory value has to end with its own path separator.
                String Path = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + MONITORTOOLSETTING_FILE_NAME;
                XmlDocument document = new XmlDocument();
                CDtXmlFileAccess.Load(ref document, Path, false);

                //ルート要素取得
                XmlElement rootNode = document.DocumentElement;

                // Element names are compared with ordinal, case-sensitive Equals. A root named
                // setting, or a Setting element with no children, skips all parsing. IsSuccess is
                // still set true and every value keeps its type default, 0 or false, because the
                // fallback defaults below apply only when a tag is present.
                if (rootNode != null && rootNode.Name.Equals(MONITORTOOLSETTING_ROOT_NODE) && rootNode.HasChildNodes)
                {
                    // Each child is tested against every tag in turn. When a tag appears more than
                    // once, the last occurrence wins for scalar values, while the extensions from
                    // every occurrence are appended.
                    foreach (XmlNode childNode in rootNode.ChildNodes)
                    {
                        if (childNode.Name.Equals(MONITORTOOLSETTING_NUM_FOLDER_NODE))
                        {
                            // An empty element, or one whose last child is not text (a comment,
                            // for example), leaves text null, and the default is used as for text
                            // that does not parse. The same holds for every tag below.
                            XmlText text = childNode.LastChild as XmlText;
                            // TryParse checks the text with NumberStyles.Integer and the current
                            // culture, and Parse below repeats the conversion with the same
                            // culture and default integer style, so it returns the same number.
                            // For example, text 12 gives 12, and text abc or 99999999999 (beyond
                            // int range) gives the default. Text -5 is accepted as -5, since no
                            // range check is made.
                            int result;
                            //最大監視対象数を取得。
                            if (text != null && int.TryParse(text.Value, System.Globalization.NumberStyles.Integer, System.Threading.Thread.CurrentThread.CurrentCulture, out result))
                            {
                                m_monitorToolSetting.NumOfFolder = int.Parse(text.Value, System.Threading.Thread.CurrentThread.CurrentCulture);
                            }
                            //変換失敗したら、デフォルト値を設定
                            else
                            {
                                m_monitorToolSetting.NumOfFolder = CDtMonitorTargetCountManager.DEFAULT_MAX_TARGETS;
                            }
                            
                        }
                        if (childNode.Name.Equals(MONITORTOOLSETTING_NUM_SEITON_FAX_TARGET_NODE))
                        {
                            XmlText text = childNode.LastChild as XmlText;
                            int result;
                            //最大監視対象数を取得。
                            if (text != null && int.TryParse(text.Value, System.Globalization.NumberStyles.Integer, System.Threading.Thread.CurrentThread.CurrentCulture, out result))
                            {
                                m_monitorToolSetting.NumOfSeitonFaxTarget = int.Parse(text.Value, System.Threading.Thread.CurrentThread.CurrentCulture);
                            }
                            //変換失敗したら、デフォルト値を設定
                            else
                            {
                                // Falls back to
                                // CDtMonitorTargetHandler.DEFAULT_MAX_NUM_SEITON_FAX_TARGETS, a
                                // different constant from the folder count's default.
                                m_monitorToolSetting.NumOfSeitonFaxTarget = CDtMonitorTargetHandler.DEFAULT_MAX_NUM_SEITON_FAX_TARGETS;
                            }

                        }
                        if (childNode.Name.Equals(MONITORTOOLSETTING_NEWARRIVALLOG_NODE))
                        {
                            XmlText text = childNode.LastChild as XmlText; 
                            int result;
                            //ログ取得期間を取得。
                            if (text != null && int.TryParse(text.Value, System.Globalization.NumberStyles.Integer, System.Threading.Thread.CurrentThread.CurrentCulture, out result))
                            {
                                m_monitorToolSetting.NewArrivalLogPeriod = int.Parse(text.Value, System.Threading.Thread.CurrentThread.CurrentCulture);
                            }
                            //変換失敗したら、デフォルト値を設定
                            else
                            {
                                // Only an unparsable or empty NewArrivalLogPeriod tag gets 10; an
                                // absent tag leaves 0.
                                m_monitorToolSetting.NewArrivalLogPeriod = 10;
                            }
                        }
                        if (childNode.Name.Equals(MONITORTOOLSETTING_NEWARRIVALEXTENSION))
                        {
                            // Only Extension children count. Other elements, comments, and
                            // Extension elements whose last child is not non-empty text are
                            // skipped.
                            foreach (XmlNode grandChildNode in childNode.ChildNodes)
                            {
                                if (grandChildNode.Name.Equals(MONITORTOOLSETTING_EXTENSION))
                                {
                                    XmlText extText = grandChildNode.LastChild as XmlText;
                                    if (extText != null && !string.IsNullOrEmpty(extText.Value))
                                    {
                                        // Stored exactly as written, with no trimming, case
                                        // folding or leading-dot handling, and repeats are added
                                        // again. Matching against this list therefore depends on
                                        // the form used in the file.
                                        m_monitorToolSetting.NewArrivalExcludedExtensionList.Add(extText.Value);
                                    }
                                }
                            }
                        }
                        //設定ファイルの下記の設定対象の場合
                        if (childNode.Name.Equals(MONITORTOOLSETTING_NOTIFYUPDATEDOCUMENTFORLOCALLIBRARY))
                        {
                            XmlText text = childNode.LastChild as XmlText;
                            bool boolResult;

                            // bool.TryParse accepts true or false in any letter case with
                            // surrounding whitespace, so text True gives true. Text such as 1 or
                            // yes, or an empty element, falls back to false.
                            if (text != null && bool.TryParse(text.Value, out boolResult))
                            {
                                m_monitorToolSetting.IsNotifyUpdateDocumentOnLocalLibrary = bool.Parse(text.Value);
                            }
                            else 
                            {
                                m_monitorToolSetting.IsNotifyUpdateDocumentOnLocalLibrary = false;
                            }
                        }

                        if (childNode.Name.Equals(MONITORTOOLSETTING_PLAYTIMEOFSOUND_NODE))
                        {
                            XmlText text = childNode.LastChild as XmlText;
                            int result;
                            //サウンド再生時間を取得。
                            if (text != null && int.TryParse(text.Value, System.Globalization.NumberStyles.Integer, System.Threading.Thread.CurrentThread.CurrentCulture, out result))
                            {
                                m_monitorToolSetting.PlayTimeOfNotifySound = int.Parse(text.Value, System.Threading.Thread.CurrentThread.CurrentCulture);
                            }
                            //変換失敗したら、デフォルト値を設定
                            else
                            {
                                // An unparsable PlayTimeOfNotifySound tag yields 9; an absent one
                                // leaves 0.
                                m_monitorToolSetting.PlayTimeOfNotifySound = 9;
                            }
                        }
                        if (childNode.Name.Equals(MONITORTOOLSETTING_MAXFILESIZEOFSOUND_NODE))
                        {
                            XmlText text = childNode.LastChild as XmlText;
                            int result;
                            //サウンド再生ファイルサイズ上限を取得。
                            if (text != null && int.TryParse(text.Value, System.Globalization.NumberStyles.Integer, System.Threading.Thread.CurrentThread.CurrentCulture, out result))
                            {
                                m_monitorToolSetting.MaxFileSizeOfNotifySound = int.Parse(text.Value, System.Threading.Thread.CurrentThread.CurrentCulture);
                            }
                            //変換失敗したら、デフォルト値を設定
                            else
                            {
                                // An unparsable MaxFileSizeOfNotifySound tag yields 10; an absent
                                // one leaves 0.
                                m_monitorToolSetting.MaxFileSizeOfNotifySound = 10;
                            }
                        }
                    }
                }

                // Reached when the file loaded and no caught exception was thrown, whether or not
                // any recognized tag was found.
                m_monitorToolSetting.IsSuccess = true;
                return m_monitorToolSetting;
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException must be caught before IOException because it derives from
                // it, and C# rejects a catch that can never be reached after its base type's
                // catch. Every handler here logs the exception and returns the same partly filled
                // object with IsSuccess false, so callers check IsSuccess instead of catching
                // exceptions.
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (XmlException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (System.Security.SecurityException ex)
            {
                // SecurityException is written with its full namespace because System.Security is
                // not imported here.
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (FormatException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (OverflowException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            catch (NullReferenceException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_monitorToolSetting.IsSuccess = false;
                return m_monitorToolSetting;
            }
            finally
            {
                // Runs on every exit, including the returns inside the catch blocks and any
                // exception not listed above. The end log therefore pairs with the start log
                // written at the top of the try.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
