/*
 * Holds the document monitor settings for the settings pages in a dictionary keyed by
 * DtDocMonSettingsKind, exposing each entry as a typed property with change notification. Getters
 * fall back to a fixed default when a key is absent. Setters write the key and raise
 * PropertyChanged only when the value differs from what the getter reports; the two
 * sound-file-path setters skip that check. The dictionary passed to the constructor is used
 * directly, so setter writes land in the caller's instance. SetSettingsDictionary refills it in
 * place without notifying, and Update then raises PropertyChanged for every property so bound
 * views re-read all values.
 */
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.SystemSettings;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document Monitor Setting Model for system setting view
    /// </summary>
    public class CDtDocumentMonitorSystemSettingsModel : CDtSystemSettingsModelBase
    {
        /// <summary>新着アイコンを表示するか</summary>
        public const string PROPERTY_NAME_IS_DISPLAY_NEW_ARRIVAL_ICON = "IsDisplayNewArrivalIcon";

        /// <summary>サムネイルを表示するか</summary>
        public const string PROPERTY_NAME_IS_DISPLAY_THUMBNAIL = "IsDisplayThumbnail";

        /// <summary>フォルダを常に表示するか</summary>
        public const string PROPERTY_NAME_IS_FOLDER_ALWAYS_DISPLAYED = "IsFolderAlwaysDisplayed";

        /// <summary>ウィンドウを常に最前面表示するか</summary>
        public const string PROPERTY_NAME_IS_WINDOW_ALWAYS_TOPMOST = "IsWindowAlwaysTopmost";

        /// <summary>新着文書を監視するか</summary>
        public const string PROPERTY_NAME_IS_MONITOR_NEW_ARRIVAL = "IsMonitorNewArrival";

        /// <summary>監視間隔</summary>
        public const string PROPERTY_NAME_MONITOR_INTAVAL = "MonitorIntaval";

        /// <summary>新着文書が検しゅつされたらお知らせするかのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL = "IsNotifyNewArrival";

        /// <summary>新着文書検出時に履歴を残すか</summary>
        public const string PROPERTY_NAME_IS_SAVE_HISTORY_NEW_ARRIVAL_DOCUMENT = "IsSaveHistoryNewArrivalDocument";

        /// <summary>新着文書が検しゅつされたらお知らせするWPFウィンドウのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL_DOCUMENTS = "IsNotifyNewArrivalDocuments";

        /// <summary>文書をインポートしたらお知らせするかのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_NOTIFY_IMPORT = "IsNotifyImport";

        /// <summary>インポート文書時に履歴を残すか</summary>
        public const string PROPERTY_NAME_IS_SAVE_HISTORY_IMPORT_DOCUMENT = "IsSaveHistoryImportDocument";

        /// <summary>新着文書が検しゅつされたら音でおしらせするかのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL_WITH_SOUND = "IsNotifyNewArrivalWithSound";

        /// <summary>新着文書を知らせるときに既定音を利用するかのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_USE_DEFAULT_SOUND_NEW_ARRIVAL = "IsUseDefaultSoundNewArrival";

        /// <summary>新着文書を知らせるときに音のファイルパスのプロパティ名</summary>
        public const string PROPERTY_NAME_NEW_ARRIVAL_SOUND_FILE_PATH = "NewArrivalSoundFilePath";

        /// <summary>文書をインポートしたら音でお知らせするかのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_NOTIFY_IMPORT_WITH_SOUND = "IsNotifyImportWithSound";

        /// <summary>文書をインポートしたら知らせるときに既定音を利用するかのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_USE_DEFAULT_SOUND_IMPORT = "IsUseDefaultSoundImport";

        /// <summary>文書をインポートしたら知らせるときに音のファイルパスのプロパティ名</summary>
        public const string PROPERTY_NAME_IMPORT_SOUND_FILE_PATH = "ImportSoundFilePath";

        /// <summary>監視フォルダーと異常ドキュメント自動起動時の起動確認が必要かのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_AUTOEXECUTION_START_CONFIRMATION = "IsAutoExecutionStartConfirmationOfExistingFiles";

        /// <summary>拡張子指定の自動起動除外を使用するかのプロパティ名</summary>
        public const string PROPERTY_NAME_IS_USE_NON_AUTOEXECUTION_EXTENSIONS = "IsUseNonAutoExecutionExtensions";

        /// <summary>自動起動対象外の拡張子リスト（半角記号;区切り）</summary>
        public const string PROPERTY_NAME_NON_AUTOEXECUTION_EXTENSIONS = "NonAutoExecutionExtensions";

        /// <summary>
        /// 監視システム設定<key,value> pairのディクショナリ
        /// </summary>
        private IDictionary<DtDocMonSettingsKind, object> m_settingsDictionary;

        /// <summary>付属アプリケーション情報一覧</summary>
        private Collection<int> m_appSettingList;
        #region プロパティ

        /// <summary>
        /// 監視システム設定<key,value> pairのディクショナリを取得します。
        /// </summary>
        public IDictionary<DtDocMonSettingsKind, object> SettingsDictionary
        {
            // Returns the live dictionary, not a copy. Callers that modify it bypass the change
            // notifications the property setters raise.
            get { return m_settingsDictionary; }
        }

        /// <summary>
        /// 新着アイコンを表示するか
        /// </summary>
        public bool IsDisplayNewArrivalIcon
        {
            get
            {
                // Default true when the key is absent.
                bool isDisplayNewArrivalIcon = true;
                object value = null;

                // TryGetValue keeps a missing key from throwing. The cast then needs the stored
                // object to be a bool; anything else, including null, makes it throw.
                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsDisplayNewArrivalIcon, out value))
                {
                    isDisplayNewArrivalIcon = (bool)value;
                }

                return isDisplayNewArrivalIcon;
            }
            set
            {
                // Compares with the getter's result, defaults included. If the key is absent and
                // true is assigned, the getter already returns true, so nothing is stored, no
                // event fires, and the key stays absent.
                if (false == IsDisplayNewArrivalIcon.Equals(value))
                {
                    // The indexer adds the key when it is missing and overwrites it otherwise.
                    m_settingsDictionary[DtDocMonSettingsKind.IsDisplayNewArrivalIcon] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_DISPLAY_NEW_ARRIVAL_ICON);
                }
            }
        }

        /// <summary>
        /// サムネイルを表示するか
        /// </summary>
        public bool IsDisplayThumbnail
        {
            get
            {
                // Default true when absent, like the new-arrival icon flag.
                bool isDisplayThumbnail = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsDisplayThumbnail, out value))
                {
                    isDisplayThumbnail = (bool)value;
                }
                return isDisplayThumbnail;
            }
            set
            {
                // Same compare-then-store rule: only a value differing from the current or default
                // result is written and announced.
                if (false == IsDisplayThumbnail.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsDisplayThumbnail] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_DISPLAY_THUMBNAIL);
                }
            }
        }

        /// <summary>
        /// フォルダを常に表示するか
        /// </summary>
        public bool IsFolderAlwaysDisplayed
        {
            get
            {
                // Default false, unlike the two display flags above.
                bool isFolderAlwaysDisplayed = false;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsFolderAlwaysDisplayed, out value))
                {
                    isFolderAlwaysDisplayed = (bool)value;
                }
                return isFolderAlwaysDisplayed;
            }
            set
            {
                if (false == IsFolderAlwaysDisplayed.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsFolderAlwaysDisplayed] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_FOLDER_ALWAYS_DISPLAYED);
                }
            }
        }

        /// <summary>
        /// ウィンドウを常に最前面表示するか
        /// </summary>
        public bool IsWindowAlwaysTopmost
        {
            get
            {
                // Default true when absent.
                bool isWindowAlwaysTopmost = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsWindowAlwaysTopmost, out value))
                {
                    isWindowAlwaysTopmost = (bool)value;
                }
                return isWindowAlwaysTopmost;
            }
            set
            {
                // Assigning false to an unset key stores false and notifies, because it differs
                // from the default true.
                if (false == IsWindowAlwaysTopmost.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsWindowAlwaysTopmost] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_WINDOW_ALWAYS_TOPMOST);
                }
            }
        }

        /// <summary>
        /// 新着文書を監視するか
        /// </summary>
        public bool IsMonitorNewArrival
        {
            get
            {
                // Default true, so new-arrival monitoring reads as on until false is stored.
                bool isMonitorNewArrival = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsMonitorNewArrival, out value))
                {
                    isMonitorNewArrival = (bool)value;
                }
                return isMonitorNewArrival;
            }
            set
            {
                if (false == IsMonitorNewArrival.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsMonitorNewArrival] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_MONITOR_NEW_ARRIVAL);
                }
            }
        }

        /// <summary>
        /// 監視間隔
        /// </summary>
        public int MonitorIntaval
        {
            get
            {
                // Default 10 when the key is absent. The stored object must be a boxed int; a long
                // or string there makes the cast throw.
                int isMonitorIntaval = 10;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.MonitorIntaval, out value))
                {
                    isMonitorIntaval = (int)value;
                }
                return isMonitorIntaval;
            }
            set
            {
                // Assigning 10 to an unset key stores nothing, since the getter already returns
                // 10. No range check is made, so zero or negative values are stored and announced
                // as given.
                if (false == MonitorIntaval.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.MonitorIntaval] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_MONITOR_INTAVAL);
                }
            }
        }

        /// <summary>
        /// 新着文書が検しゅつされたらお知らせするか
        /// </summary>
        public bool IsNotifyNewArrival
        {
            get
            {
                // Default true when absent.
                bool isNotifyNewArrival = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsNotifyNewArrival, out value))
                {
                    isNotifyNewArrival = (bool)value;
                }
                return isNotifyNewArrival;
            }
            set
            {
                if (false == IsNotifyNewArrival.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsNotifyNewArrival] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL);
                }
            }
        }

        /// <summary>
        /// 新着検出時に履歴を保存するか
        /// </summary>
        public bool IsSaveHistoryNewArrivalDocument
        {
            get
            {
                // Default false; history for new arrivals is off until true is stored.
                bool isSaveHistoryNewArrivalDocument = false;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsSaveHistoryNewArrivalDocument, out value))
                {
                    isSaveHistoryNewArrivalDocument = (bool)value;
                }
                return isSaveHistoryNewArrivalDocument;
            }
            set
            {
                if (false == IsSaveHistoryNewArrivalDocument.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsSaveHistoryNewArrivalDocument] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_SAVE_HISTORY_NEW_ARRIVAL_DOCUMENT);
                }
            }
        }

        /// <summary>
        /// 新着文書が検しゅつされたらお知らせするWPFウィンドウを表示するかのプロパティ
        /// </summary>
        public bool IsNotifyNewArrivalDocuments
        {
            get
            {
                // Default true when absent.
                bool isNotifyNewArrivalDocuments = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsNotifyNewArrivalDocuments, out value))
                {
                    isNotifyNewArrivalDocuments = (bool)value;
                }
                return isNotifyNewArrivalDocuments;
            }
            set
            {
                if (false == IsNotifyNewArrivalDocuments.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsNotifyNewArrivalDocuments] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL_DOCUMENTS);
                }
            }
        }


        /// <summary>
        /// 文書をインポートしたらお知らせするか
        /// </summary>
        public bool IsNotifyImport
        {
            get
            {
                // Default true when absent.
                bool isImport = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsNotifyImport, out value))
                {
                    isImport = (bool)value;
                }
                return isImport;
            }
            set
            {
                if (false == IsNotifyImport.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsNotifyImport] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_IMPORT);
                }
            }
        }

        /// <summary>
        /// インポート時に履歴を保存するか
        /// </summary>
        public bool IsSaveHistoryImportDocument
        {
            get
            {
                // Default false, matching the new-arrival history flag.
                bool isSaveHistoryImportDocument = false;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsSaveHistoryImportDocument, out value))
                {
                    isSaveHistoryImportDocument = (bool)value;
                }
                return isSaveHistoryImportDocument;
            }
            set
            {
                if (false == IsSaveHistoryImportDocument.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsSaveHistoryImportDocument] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_SAVE_HISTORY_IMPORT_DOCUMENT);
                }
            }
        }

        /// <summary>
        /// 新着文書が検しゅつされたら音でおしらせするかのプロパティ
        /// </summary>
        public bool IsNotifyNewArrivalWithSound
        {
            get
            {
                // Default false, so sound notification is off until explicitly stored. The folder
                // unit's validation reads this flag.
                bool isNotifyNewArrivalWithSound = false;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsNotifyNewArrivalWithSound, out value))
                {
                    isNotifyNewArrivalWithSound = (bool)value;
                }
                return isNotifyNewArrivalWithSound;
            }
            set
            {
                if (false == IsNotifyNewArrivalWithSound.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsNotifyNewArrivalWithSound] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL_WITH_SOUND);
                }
            }
        }

        /// <summary>
        /// 新着文書を知らせるときに既定音を利用するかのプロパティ
        /// </summary>
        public bool IsUseDefaultSoundNewArrival
        {
            get
            {
                // Default true. Together with the sound flag's default of false, an empty
                // dictionary passes the folder unit's sound-file check.
                bool isUseDefaultSoundNewArrival = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsUseDefaultSoundNewArrival, out value))
                {
                    isUseDefaultSoundNewArrival = (bool)value;
                }
                return isUseDefaultSoundNewArrival;
            }
            set
            {
                if (false == IsUseDefaultSoundNewArrival.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsUseDefaultSoundNewArrival] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_USE_DEFAULT_SOUND_NEW_ARRIVAL);
                }
            }
        }

        /// <summary>
        /// 新着文書を知らせるときに音のファイルパスの取得
        /// </summary>
        public string NewArrivalSoundFilePath
        {
            get
            {
                // Default null. The cast accepts a stored null but throws on a non-string value.
                string newArrivalSoundFilePath = null;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.NewArrivalSoundFilePath, out value))
                {
                    newArrivalSoundFilePath = (string)value;
                }
                return newArrivalSoundFilePath;
            }
            set
            {
                // Unlike the boolean setters, there is no equality check, so assigning the same
                // path still writes the key and raises PropertyChanged.
                m_settingsDictionary[DtDocMonSettingsKind.NewArrivalSoundFilePath] = value;
                NotifyPropertyChanged(PROPERTY_NAME_NEW_ARRIVAL_SOUND_FILE_PATH);
            }
        }

        /// <summary>
        /// 文書をインポートしたら音でお知らせするかのプロパティ
        /// </summary>
        public bool IsNotifyImportWithSound
        {
            get
            {
                // Default false; the My Tray unit's validation reads this flag.
                bool isNotifyImportWithSound = false;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsNotifyImportWithSound, out value))
                {
                    isNotifyImportWithSound = (bool)value;
                }
                return isNotifyImportWithSound;
            }
            set
            {
                if (false == IsNotifyImportWithSound.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsNotifyImportWithSound] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_IMPORT_WITH_SOUND);
                }
            }
        }

        /// <summary>
        /// 文書をインポートしたら知らせるときに既定音を利用するかのプロパティ
        /// </summary>
        public bool IsUseDefaultSoundImport
        {
            get
            {
                // Default true, so an empty dictionary passes the My Tray unit's sound-file check.
                bool isUseDefaultSoundImport = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsUseDefaultSoundImport, out value))
                {
                    isUseDefaultSoundImport = (bool)value;
                }
                return isUseDefaultSoundImport;
            }
            set
            {
                if (false == IsUseDefaultSoundImport.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsUseDefaultSoundImport] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_USE_DEFAULT_SOUND_IMPORT);
                }
            }
        }

        /// <summary>
        /// 文書をインポートしたら知らせるときに音のファイルパスの取得
        /// </summary>
        public string ImportSoundFilePath
        {
            get
            {
                // Default null; a stored null is returned as is, and a non-string value makes the
                // cast throw.
                string importSoundFilePath = null;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.ImportSoundFilePath, out value))
                {
                    importSoundFilePath = (string)value;
                }
                return importSoundFilePath;
            }
            set
            {
                // No equality check, so every assignment writes the key and notifies, even with an
                // unchanged path.
                m_settingsDictionary[DtDocMonSettingsKind.ImportSoundFilePath] = value;
                NotifyPropertyChanged(PROPERTY_NAME_IMPORT_SOUND_FILE_PATH);
            }
        }

        /// <summary>監視フォルダーと異常ドキュメント自動起動時の起動確認が必要か</summary>
        public bool IsAutoExecutionStartConfirmationOfExistingFiles
        {
            get
            {
                // Default true, so confirmation is required when the key is absent. The
                // auto-execution view model's IsAutoExecutionStartAllFiles then reads false.
                bool isAutoExecutionStartConfirmationOfExistingFiles = true;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsAutoExecutionStartConfirmationOfExistingFiles, out value))
                {
                    isAutoExecutionStartConfirmationOfExistingFiles = (bool)value;
                }
                return isAutoExecutionStartConfirmationOfExistingFiles;
            }
            set
            {
                // Only a real change is stored. The resulting notification is what the
                // auto-execution view model relays under two property names.
                if (false == IsAutoExecutionStartConfirmationOfExistingFiles.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsAutoExecutionStartConfirmationOfExistingFiles] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_AUTOEXECUTION_START_CONFIRMATION);
                }
            }
        }

        /// <summary>拡張子指定の自動起動除外を使用するか</summary>
        public bool IsUseNonAutoExecutionExtensions
        {
            get
            {
                // Default false: extension-based exclusion is off until enabled.
                bool isUseNonAutoExecutionExtensions = false;
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.IsUseNonAutoExecutionExtensions, out value))
                {
                    isUseNonAutoExecutionExtensions = (bool)value;
                }
                return isUseNonAutoExecutionExtensions;
            }
            set
            {
                if (false == IsUseNonAutoExecutionExtensions.Equals(value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.IsUseNonAutoExecutionExtensions] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_USE_NON_AUTOEXECUTION_EXTENSIONS);
                }
            }
        }

        /// <summary>拡張子指定の自動起動除外の拡張子リスト（半角記号;区切り）</summary>
        public string NonAutoExecutionExtensions
        {
            get
            {
                // Default is the empty string when the key is absent. The as-cast turns a stored
                // null or non-string value into null instead of throwing, so callers can still
                // receive null.
                string retNonAutoExecutionExtensions = "";
                object value = null;

                if (m_settingsDictionary.TryGetValue(DtDocMonSettingsKind.NonAutoExecutionExtensions, out value))
                {
                    retNonAutoExecutionExtensions = value as string;
                }
                return retNonAutoExecutionExtensions;
            }
            set
            {
                // string.Equals here is ordinal and case-sensitive, so "PDF" replacing "pdf"
                // counts as a change. With the key absent, assigning "" matches the default and
                // stores nothing, but assigning null differs from "" and is stored.
                if (false == string.Equals(NonAutoExecutionExtensions, value))
                {
                    m_settingsDictionary[DtDocMonSettingsKind.NonAutoExecutionExtensions] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_NON_AUTOEXECUTION_EXTENSIONS);
                }
            }
        }

        /// <summary>
        /// 付属アプリケーション情報を取得する。
        /// </summary>
        public Collection<int> GetAppSetting
        {
            get
            {
                // Returns the list given to the constructor as is; this class never changes or
                // replaces it.
                return m_appSettingList;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_settingsDictionary">監視システム設定 key,value のディクショナリ</param>
        /// <param name="i_appSettingList">付属アプリケーション情報一覧</param>
        public CDtDocumentMonitorSystemSettingsModel(IDictionary<DtDocMonSettingsKind, object> i_settingsDictionary, Collection<int> i_appSettingList)
        {
            // Both references are stored as passed, with no copy or null check. A null dictionary
            // makes every getter and setter throw until SetSettingsDictionary supplies one.
            m_settingsDictionary = i_settingsDictionary;
            m_appSettingList = i_appSettingList;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 監視システム設定<key,value> pairのディクショナリをセットします。
        /// </summary>
        /// <param name="i_settingsDictionary">監視システム設定 key,value のディクショナリ</param>
        public void SetSettingsDictionary(IDictionary<DtDocMonSettingsKind, object> i_settingsDictionary)
        {
            // A null source is rejected before the current contents are touched, so a failed call
            // leaves the old settings intact.
            if (null == i_settingsDictionary)
            {
                throw new System.ArgumentNullException("i_settingsDictionary");
            }

            // With no dictionary yet, a new one is created. Otherwise the existing instance is
            // cleared and refilled in place, so code holding the reference from the constructor or
            // SettingsDictionary sees the new contents.
            if (null == m_settingsDictionary)
            {
                m_settingsDictionary = new Dictionary<DtDocMonSettingsKind, object>();
            }
            else
            {
                m_settingsDictionary.Clear();
            }

            // Add meets no duplicate here, since the target was just emptied and a dictionary's
            // keys are unique. No PropertyChanged is raised, so bound views keep stale values
            // until Update is called.
            foreach (KeyValuePair<DtDocMonSettingsKind, object> setting in i_settingsDictionary)
            {
                m_settingsDictionary.Add(setting.Key, setting.Value);
            }
        }

        /// <summary>
        /// UIに表示されている値を、現在設定されている値に更新する
        /// (予祝などで、表示している値が現在値と異なる場合に現在値にもどす為に使用する。)
        /// </summary>
        public void Update()
        {
            // Raises PropertyChanged for every property without changing any value, so bound views
            // re-read the current values. The auto-execution view model's handler relays the three
            // auto-execution names from here as well.
            NotifyPropertyChanged(PROPERTY_NAME_IS_DISPLAY_NEW_ARRIVAL_ICON);
            NotifyPropertyChanged(PROPERTY_NAME_IS_DISPLAY_THUMBNAIL);
            NotifyPropertyChanged(PROPERTY_NAME_IS_FOLDER_ALWAYS_DISPLAYED);
            NotifyPropertyChanged(PROPERTY_NAME_IS_WINDOW_ALWAYS_TOPMOST);
            NotifyPropertyChanged(PROPERTY_NAME_IS_MONITOR_NEW_ARRIVAL);
            NotifyPropertyChanged(PROPERTY_NAME_MONITOR_INTAVAL);
            NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL);
            NotifyPropertyChanged(PROPERTY_NAME_IS_SAVE_HISTORY_NEW_ARRIVAL_DOCUMENT);
            NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL_DOCUMENTS);
            NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_IMPORT);
            NotifyPropertyChanged(PROPERTY_NAME_IS_SAVE_HISTORY_IMPORT_DOCUMENT);
            NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_NEW_ARRIVAL_WITH_SOUND);
            NotifyPropertyChanged(PROPERTY_NAME_IS_USE_DEFAULT_SOUND_NEW_ARRIVAL);
            NotifyPropertyChanged(PROPERTY_NAME_NEW_ARRIVAL_SOUND_FILE_PATH);
            NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_IMPORT_WITH_SOUND);
            NotifyPropertyChanged(PROPERTY_NAME_IS_USE_DEFAULT_SOUND_IMPORT);
            NotifyPropertyChanged(PROPERTY_NAME_IMPORT_SOUND_FILE_PATH);
            NotifyPropertyChanged(PROPERTY_NAME_IS_AUTOEXECUTION_START_CONFIRMATION);
            NotifyPropertyChanged(PROPERTY_NAME_IS_USE_NON_AUTOEXECUTION_EXTENSIONS);
            // A property added to this class must also be listed here, or views will not refresh
            // it on Update.
            NotifyPropertyChanged(PROPERTY_NAME_NON_AUTOEXECUTION_EXTENSIONS);
        }
        #endregion //メソッド

    }
}
