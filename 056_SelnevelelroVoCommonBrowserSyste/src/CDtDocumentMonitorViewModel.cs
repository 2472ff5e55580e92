/*
 * Three view models (Folder, General and MyTray panels) share one document monitor settings model
 * and expose its values as bindable properties without storing any copies. A setter writes
 * straight to the model. The model then raises PropertyChanged, and each view model's handler
 * re-raises the matching name plus any derived flags that read the changed value. Some paired
 * options are two views of a single model flag, with setters that act only on true. The enable
 * flags for controls are read-only values computed from the model on every read. Every IsValid
 * here returns true.
 */
using System.ComponentModel;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// ドキュメントモニタ設定の ViewModelクラス(Folderパネル)
    /// </summary>
    internal class CDtDocumentMonitorFolderViewModel : ViewModelBase, IViewModelInterFace
    {
        #region 定数
        /// <summary>
        /// 新着をモニタするフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_MONITOR_NEW_ARRIVAL = @"IsMonitorNewArrival";

        /// <summary>
        /// モニタ間隔
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_MONITOR_INTAVAL = @"MonitorIntaval";

        /// <summary>
        /// 新着を通知するフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL = @"IsNotifyNewArrival";

        /// <summary>
        /// 新着ドキュメント発生時に履歴に追加するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_SAVE_HISTORY_NEW_ARRIVAL_DOCUMENT = @"IsSaveHistoryNewArrivalDocument";

        /// <summary>
        /// 新着ドキュメントを通知するフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL_DOCUMENTS = @"IsNotifyNewArrivalDocuments";

        /// <summary>
        /// 新着及び更新ドキュメントを通知するフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL_AND_UPDATE_DOCUMENT = @"IsNotifyNewArrivalAndUpdateDocument";

        /// <summary>
        /// 音有で通知するフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL_WITH_SOUND = @"IsNotifyNewArrivalWithSound";

        /// <summary>
        /// 新着ドキュメント出現時に音を鳴らすFolder設定パネルの(音有で通知)を有効にするフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_ENABLED_NOTIFY_NEW_ARRIVAL_WITH_SOUND = @"IsEnabledNotifyNewArrivalWithSound";

        /// <summary>
        /// 新着を、新着ドキュメント出現時に音を鳴らす設定のGroupBoxを有効にするフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_ENABLED_GROUP_BOX_NOTIFY_SOUND_OF_NEW_ARRIVAl = @"IsEnabledGroupBoxNotifySoundOfNewArrival";

        /// <summary>
        /// 新着ドキュメント出現時にデフォルトの音を使用するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_USE_DEFAULT_SOUND_NEW_ARRIVAL = @"IsUseDefaultSoundNewArrival";

        /// <summary>
        /// 新着ドキュメント出現時に任意の音を使用するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_USE_SOUND_NEW_ARRIVAL = @"IsUseSoundNewArrival";

        /// <summary>
        /// 新着ドキュメント出現時に音を鳴らすファイルのパス
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_NEW_ARRIVAL_SOUND_FILE_PATH = @"NewArrivalSoundFilePath";

        /// <summary>
        /// 新着を新着ドキュメント出現時に音を鳴らす設定のPlayボタンを有効にするフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_ENABLED_PLAY_NEW_ARRIVAL_SOUND_BUTTON = @"IsEnabledPlayNewArrivalSoundButton";

        #endregion

        #region メンバ変数
        /// <summary>
        /// モデルクラス
        /// </summary>
        private CDtDocumentMonitorSystemSettingsModel m_docMonSystemSettingsModel;
        #endregion

        #region プロパティ

        /// <summary>
        /// 新着をモニタするフラグを取得/設定する
        /// </summary>
        /// <value>新着をモニタするフラグ</value>
        public bool IsMonitorNewArrival
        {
            // Plain pass-through. The change notice seen by bindings does not come from this
            // setter; it comes from the handler below after the model raises its own event.
            get { return this.m_docMonSystemSettingsModel.IsMonitorNewArrival; }
            set { this.m_docMonSystemSettingsModel.IsMonitorNewArrival = value; }
        }

        /// <summary>
        /// モニタ間隔を取得/設定する
        /// </summary>
        /// <value>モニタ間隔</value>
        public int MonitorIntaval
        {
            // No range check is made here. Any int the binding supplies goes to the model, and
            // IsValid does not reject it.
            get { return this.m_docMonSystemSettingsModel.MonitorIntaval; }
            set { this.m_docMonSystemSettingsModel.MonitorIntaval = value; }
        }

        /// <summary>
        /// 新着を通知するフラグを取得/設定する
        /// </summary>
        /// <value>新着を通知するフラグ</value>
        public bool IsNotifyNewArrival
        {
            // Pass-through. The handler re-raises only this name for it, since no derived property
            // here reads this flag.
            get { return this.m_docMonSystemSettingsModel.IsNotifyNewArrival; }
            set { this.m_docMonSystemSettingsModel.IsNotifyNewArrival = value; }
        }

        /// <summary>
        /// 新着ドキュメント発生時に履歴に追加するかを取得/設定する
        /// </summary>
        /// <value>新着ドキュメント発生時に履歴に追加するかフラグ</value>
        public bool IsSaveHistoryNewArrivalDocument
        {
            // Pass-through to the model's history flag, re-raised one to one by the handler.
            get { return this.m_docMonSystemSettingsModel.IsSaveHistoryNewArrivalDocument; }
            set { this.m_docMonSystemSettingsModel.IsSaveHistoryNewArrivalDocument = value; }
        }

        /// <summary>
        /// 新着ドキュメントを通知するフラグを取得/設定する
        /// </summary>
        /// <value>新着ドキュメントを通知するフラグ</value>
        public bool IsNotifyNewArrivalDocuments
        {
            get
            {
                // Reports the shared model flag unchanged. IsNotifyNewArrivalAndUpdateDocument is
                // its inverse.
                if (this.m_docMonSystemSettingsModel.IsNotifyNewArrivalDocuments)
                {
                    return true;
                }
                return false;
            }

            set
            {
                // Only true is stored. A false assignment is ignored, so clearing this option
                // never touches the model. The flag turns false only when
                // IsNotifyNewArrivalAndUpdateDocument is set to true.
                if (value)
                {
                    this.m_docMonSystemSettingsModel.IsNotifyNewArrivalDocuments = true;
                }
            }
        }

        /// <summary>
        /// 新着及び更新ドキュメントを通知するフラグを取得/設定する
        /// </summary>
        /// <value>新着及び更新ドキュメントを通知するフラグ</value>
        public bool IsNotifyNewArrivalAndUpdateDocument
        {
            get
            {
                // This is the inverse of the same model flag. For example, a model value of true
                // gives IsNotifyNewArrivalDocuments true and this false, so exactly one of the
                // pair reads true.
                if (this.m_docMonSystemSettingsModel.IsNotifyNewArrivalDocuments == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            set
            {
                // Setting true stores false in the shared flag. False is ignored, mirroring the
                // setter of the other half of the pair.
                if (value)
                {
                    this.m_docMonSystemSettingsModel.IsNotifyNewArrivalDocuments = false;
                }
            }
        }
        /// <summary>
        /// 音有で通知するフラグを取得/設定する
        /// </summary>
        /// <value>音有で通知するフラグ</value>
        public bool IsNotifyNewArrivalWithSound
        {
            // Pass-through. Its model change also refreshes the group box flag, which reads this
            // value.
            get { return this.m_docMonSystemSettingsModel.IsNotifyNewArrivalWithSound; }
            set { this.m_docMonSystemSettingsModel.IsNotifyNewArrivalWithSound = value; }
        }

        /// <summary>
        /// Folder設定パネルの(音有で通知)を有効にするフラグを取得する
        /// </summary>
        /// <value>音有で通知するフラグ</value>
        public bool IsEnabledNotifyNewArrivalWithSound
        {
            // This is derived and read-only: it is enabled exactly when monitoring is on. It has
            // no setter, so bindings learn of changes only through the handler's notice on
            // IsMonitorNewArrival.
            get { return this.m_docMonSystemSettingsModel.IsMonitorNewArrival; }
        }

        /// <summary>
        /// 新着を、新着ドキュメント出現時に音を鳴らす設定のGroupBoxを有効にするフラグを取得する
        /// </summary>
        /// <value> 新着を、新着ドキュメント出現時に音を鳴らす設定のGroupBoxを有効にするフラグ</value>
        public bool IsEnabledGroupBoxNotifySoundOfNewArrival
        {
            get
            {
                // Both model flags must be true. For example, monitoring on with sound off gives
                // false. Because the result reads two flags, the handler raises this name when
                // either of them changes.
                if (this.m_docMonSystemSettingsModel.IsNotifyNewArrivalWithSound == true
                    && this.m_docMonSystemSettingsModel.IsMonitorNewArrival == true)
                {
                    //「新着をモニタする」がチェック済かつ「音有で通知」にチェックが入っている時GroupBoxを有効にする
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 新着ドキュメント出現時にデフォルトの音を使用するかを取得/設定する
        /// </summary>
        /// <value>新着ドキュメント出現時にデフォルトの音を使用するか</value>
        public bool IsUseDefaultSoundNewArrival
        {
            get
            {
                // Reports the model's default-sound flag as stored. IsUseSoundNewArrival reads the
                // same flag inverted.
                if (this.m_docMonSystemSettingsModel.IsUseDefaultSoundNewArrival)
                {
                    return true;
                }
                return false;
            }

            set
            {
                // Only true is written, so clearing this choice leaves the model as it is. Default
                // sound is switched off only by setting IsUseSoundNewArrival to true.
                if (value)
                {
                    this.m_docMonSystemSettingsModel.IsUseDefaultSoundNewArrival = true;
                }
            }
        }

        /// <summary>
        /// 新着ドキュメント出現時に任意の音を使用するかを取得/設定する
        /// </summary>
        /// <value>新着ドキュメント出現時に任意の音を使用するか</value>
        public bool IsUseSoundNewArrival
        {
            get
            {
                // This is the inverse of the default-sound flag. With the model flag false this
                // returns true, so exactly one of the pair reads true.
                if (this.m_docMonSystemSettingsModel.IsUseDefaultSoundNewArrival)
                {
                    return false;
                }
                return true;
            }

            set
            {
                // Setting true stores false in the default-sound flag, and false is ignored. The
                // model therefore changes only when one of the two options is chosen.
                if (value)
                {
                    this.m_docMonSystemSettingsModel.IsUseDefaultSoundNewArrival = false;
                }
            }
        }

        /// <summary>
        /// 新着ドキュメント出現時に音を鳴らすファイルのパスを取得/設定する
        /// </summary>
        /// <value>新着ドキュメント出現時に音を鳴らすファイルのパス</value>
        public string NewArrivalSoundFilePath
        {
            // Pass-through. A change re-raises the play button flag as well, because that flag
            // tests this path.
            get { return this.m_docMonSystemSettingsModel.NewArrivalSoundFilePath; }
            set { this.m_docMonSystemSettingsModel.NewArrivalSoundFilePath = value; }
        }

        /// <summary>
        /// 新着を新着ドキュメント出現時に音を鳴らす設定のボタンを有効にするフラグを取得する
        /// </summary>
        /// <value>新着を新着ドキュメント出現時に音を鳴らす設定のボタンを有効にするフラグ</value>
        public bool IsEnabledPlayNewArrivalSoundButton
        {
            get
            {
                // The button is disabled when the path is null or empty, or when the default sound
                // is chosen. For example, a set path with the default flag false gives true, while
                // the same path with the default flag true gives false.
                if (string.IsNullOrEmpty(this.m_docMonSystemSettingsModel.NewArrivalSoundFilePath) ||
                    this.m_docMonSystemSettingsModel.IsUseDefaultSoundNewArrival == true)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// The model passed in is shared with the other view models built on it. This instance
        /// reads and writes it directly.
        /// </summary>
        public CDtDocumentMonitorFolderViewModel(CDtDocumentMonitorSystemSettingsModel i_model)
        {
            this.m_docMonSystemSettingsModel = i_model;
            // Every model change reaches this view model through this subscription. Without it,
            // the derived enable flags would never be re-raised.
            this.m_docMonSystemSettingsModel.PropertyChanged += this.docMonSystemSettingsModel_PropertyChanged;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 入力パラメータの正当性をチェックします。
        /// </summary>
        /// <returns>チェック結果</returns>
        public bool IsValid()
        {
            // Performs no checks and always reports valid, including for any interval value.
            return true;
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// モデルのプロパティ変更イベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_args">イベント引数</param>
        private void docMonSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // The model's property name selects which view model names to raise. Names that match
            // no branch are ignored.
            string propertyName = i_args.PropertyName;

            if (propertyName == SYSTEM_SETTING_PROPERTY_IS_MONITOR_NEW_ARRIVAL)
            {
                // The view model property of the same name is a pass-through, so raising it lets
                // the bound check box re-read the model.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_MONITOR_NEW_ARRIVAL);
                // 新着をモニタするが変更されたら音有で通知する設定の状態も変更するのでNotifyする
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ENABLED_NOTIFY_NEW_ARRIVAL_WITH_SOUND);
                // The group box flag also reads IsMonitorNewArrival, so it is raised here as well
                // as on sound flag changes.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ENABLED_GROUP_BOX_NOTIFY_SOUND_OF_NEW_ARRIVAl);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_MONITOR_INTAVAL)
            {
                // Raised one to one; no derived property depends on the interval.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_MONITOR_INTAVAL);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL)
            {
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_SAVE_HISTORY_NEW_ARRIVAL_DOCUMENT)
            {
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_SAVE_HISTORY_NEW_ARRIVAL_DOCUMENT);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL_DOCUMENTS)
            {
                // A single model flag backs both properties of the pair.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL_DOCUMENTS);
                // Raising the partner name makes the bound pair show one selected option after any
                // change.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL_AND_UPDATE_DOCUMENT);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL_WITH_SOUND)
            {
                // Raises the sound flag's own name before the group box flag that is computed from
                // it.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_NOTIFY_NEW_ARRIVAL_WITH_SOUND);
                // The group box flag is true only when both monitoring and sound are on, so a
                // sound change alone can flip it.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ENABLED_GROUP_BOX_NOTIFY_SOUND_OF_NEW_ARRIVAl);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_USE_DEFAULT_SOUND_NEW_ARRIVAL)
            {
                // The default-sound flag feeds three properties: itself, its inverse and the play
                // button flag.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_USE_DEFAULT_SOUND_NEW_ARRIVAL);
                // IsUseSoundNewArrival reads the model's default-sound flag inverted, so it must
                // be raised with the flag's own name.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_USE_SOUND_NEW_ARRIVAL);
                // Choosing the default sound disables the play button even when a path is set, so
                // the button flag is raised here too.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ENABLED_PLAY_NEW_ARRIVAL_SOUND_BUTTON);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_NEW_ARRIVAL_SOUND_FILE_PATH)
            {
                // The path's own name is raised first; the play button flag follows because an
                // empty or null path disables it.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_NEW_ARRIVAL_SOUND_FILE_PATH);
                // 音のファイルを選択したので通知して音を試聴できるようにする
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ENABLED_PLAY_NEW_ARRIVAL_SOUND_BUTTON);
            }
        }
        #endregion
    }

    /// <summary>
    /// ドキュメントモニタ設定の ViewModelクラス(Generalパネル)
    /// </summary>
    internal class CDtDocumentMonitorGeneralViewModel : ViewModelBase, IViewModelInterFace
    {
        #region 定数

        /// <summary>
        /// 新着ドキュメント識別アイコンを表示するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_DISPLAY_NEW_ARRIVAL_ICON = @"IsDisplayNewArrivalIcon";

        /// <summary>
        /// サムネイルを表示するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_DISPLAY_THUMBNAIL = @"IsDisplayThumbnail";

        /// <summary>
        /// フォルダツリーを常に表示するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_FOLDER_ALWAYS_DISPLAYED = @"IsFolderAlwaysDisplayed";

        /// <summary>
        /// ウィンドウを常に手前に表示するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_WINDOW_ALWAYS_TOPMOST = @"IsWindowAlwaysTopmost";

        #endregion

        #region メンバ変数
        /// <summary>
        /// モデルクラス
        /// </summary>
        private CDtDocumentMonitorSystemSettingsModel m_docMonSystemSettingsModel;
        #endregion

        #region プロパティ
        /// <summary>
        /// 新着ドキュメント識別アイコンを表示するかフラグを取得/設定する
        /// </summary>
        /// <value>新着ドキュメント識別アイコンを表示するかフラグ</value>
        public bool IsDisplayNewArrivalIcon
        {
            // Pass-through, like the other three properties of this panel. Notices come back
            // through the handler after the model raises its event.
            get { return this.m_docMonSystemSettingsModel.IsDisplayNewArrivalIcon; }
            set { this.m_docMonSystemSettingsModel.IsDisplayNewArrivalIcon = value; }
        }

        /// <summary>
        /// サムネイルを表示するかフラグを取得/設定する
        /// </summary>
        /// <value>サムネイルを表示するかフラグ</value>
        public bool IsDisplayThumbnail
        {
            get { return this.m_docMonSystemSettingsModel.IsDisplayThumbnail; }
            set { this.m_docMonSystemSettingsModel.IsDisplayThumbnail = value; }
        }
        /// <summary>
        /// フォルダツリーを常に表示するかフラグを取得/設定する
        /// </summary>
        /// <value>フォルダツリーを常に表示するかフラグ</value>
        public bool IsFolderAlwaysDisplayed
        {
            get { return this.m_docMonSystemSettingsModel.IsFolderAlwaysDisplayed; }
            set { this.m_docMonSystemSettingsModel.IsFolderAlwaysDisplayed = value; }
        }

        /// <summary>
        /// ウィンドウを常に手前に表示するかフラグを取得/設定する
        /// </summary>
        /// <value>ウィンドウを常に手前に表示するかフラグ</value>
        public bool IsWindowAlwaysTopmost
        {
            // Pass-through. The handler raises only this same name for it.
            get { return this.m_docMonSystemSettingsModel.IsWindowAlwaysTopmost; }
            set { this.m_docMonSystemSettingsModel.IsWindowAlwaysTopmost = value; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Subscribes to the same shared model as the other panels. Changes made from any panel are
        /// reported here, but only names listed in the handler are passed on.
        /// </summary>
        public CDtDocumentMonitorGeneralViewModel(CDtDocumentMonitorSystemSettingsModel i_model)
        {
            this.m_docMonSystemSettingsModel = i_model;
            this.m_docMonSystemSettingsModel.PropertyChanged += this.docMonSystemSettingsModel_PropertyChanged;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 入力パラメータの正当性をチェックします。
        /// </summary>
        /// <returns>チェック結果</returns>
        public bool IsValid()
        {
            // Performs no checks and always reports valid.
            return true;
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// モデルのプロパティ変更イベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_args">イベント引数</param>
        private void docMonSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Each of the four model names maps one to one to the same view model name. This panel
            // has no derived properties, so nothing else is raised.
            string propertyName = i_args.PropertyName;

            if (propertyName == SYSTEM_SETTING_PROPERTY_IS_DISPLAY_NEW_ARRIVAL_ICON)
            {
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_DISPLAY_NEW_ARRIVAL_ICON);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_DISPLAY_THUMBNAIL)
            {
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_DISPLAY_THUMBNAIL);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_FOLDER_ALWAYS_DISPLAYED)
            {
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_FOLDER_ALWAYS_DISPLAYED);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_WINDOW_ALWAYS_TOPMOST)
            {
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_WINDOW_ALWAYS_TOPMOST);
            }
        }
        #endregion
    }

    /// <summary>
    /// ドキュメントモニタ設定の ViewModelクラス(MyTrayパネル)
    /// </summary>
    internal class CDtDocumentMonitorMyTrayViewModel : ViewModelBase, IViewModelInterFace
    {
        #region 定数

        /// <summary>
        /// 取込を通知するフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_NOTIFY_IMPORT = @"IsNotifyImport";

        /// <summary>
        /// 取込ドキュメント発生時に履歴に追加するかを
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_SAVE_HISTORY_IMPORT_DOCUMENT = @"IsSaveHistoryImportDocument";

        /// <summary>
        /// 音有で通知するフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_NOTIFY_IMPORT_WITH_SOUND = @"IsNotifyImportWithSound";

        /// <summary>
        /// 取込ドキュメント出現時にデフォルトの音を使用するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_USE_DEFAULT_SOUND_IMPORT = @"IsUseDefaultSoundImport";

        /// <summary>
        /// 取込ドキュメント出現時に任意の音を使用するか
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_USE_SOUND_IMPORT = @"IsUseSoundImport";

        /// <summary>
        /// 取込ドキュメント出現時に音を鳴らすファイルのパス
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IMPORT_SOUND_FILE_PATH = @"ImportSoundFilePath";

        /// <summary>
        /// 取込を取込ドキュメント出現時に音を鳴らす設定のボタンを有効にするフラグ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_ENABLED_PLAY_IMPORT_SOUND_BUTTON = @"IsEnabledPlayImportSoundButton";

        #endregion

        #region メンバ変数
        /// <summary>
        /// モデルクラス
        /// </summary>
        private CDtDocumentMonitorSystemSettingsModel m_docMonSystemSettingsModel;
        #endregion

        #region プロパティ
        /// <summary>
        /// 取込を通知するフラグを取得/設定する
        /// </summary>
        /// <value>取込通知フラグ</value>
        public bool IsNotifyImport
        {
            // Pass-through to the model's import notification flag.
            get { return this.m_docMonSystemSettingsModel.IsNotifyImport; }
            set { this.m_docMonSystemSettingsModel.IsNotifyImport = value; }
        }

        /// <summary>
        /// 取込ドキュメント発生時に履歴に追加するかを取得/設定する
        /// </summary>
        /// <value>取込ドキュメント発生時に履歴に追加するかフラグ</value> 
        public bool IsSaveHistoryImportDocument
        {
            // Pass-through, re-raised one to one by the handler.
            get { return this.m_docMonSystemSettingsModel.IsSaveHistoryImportDocument; }
            set { this.m_docMonSystemSettingsModel.IsSaveHistoryImportDocument = value; }
        }

        /// <summary>
        /// 音有で通知するフラグを取得/設定する
        /// </summary>
        /// <value>音有で通知するフラグ</value>
        public bool IsNotifyImportWithSound
        {
            // Pass-through. No derived flag in this class reads it, so the handler raises only its
            // own name.
            get { return this.m_docMonSystemSettingsModel.IsNotifyImportWithSound; }
            set { this.m_docMonSystemSettingsModel.IsNotifyImportWithSound = value; }
        }

        /// <summary>
        /// 取込ドキュメント出現時にデフォルトの音を使用するかを取得/設定する
        /// </summary>
        /// <value>取込ドキュメント出現時にデフォルトの音を使用するか</value>
        public bool IsUseDefaultSoundImport
        {
            get
            {
                // Reports the model's import default-sound flag unchanged. IsUseSoundImport is its
                // inverse.
                if (this.m_docMonSystemSettingsModel.IsUseDefaultSoundImport)
                {
                    return true;
                }
                return false;
            }

            set
            {
                // Only true is written, so clearing this choice never changes the model. The flag
                // becomes false only when IsUseSoundImport is set to true.
                if (value)
                {
                    this.m_docMonSystemSettingsModel.IsUseDefaultSoundImport = true;
                }
            }
        }

        /// <summary>
        /// 取込ドキュメント出現時に任意の音を使用するかを取得/設定する
        /// </summary>
        /// <value>取込ドキュメント出現時に任意の音を使用するか</value>
        public bool IsUseSoundImport
        {
            get
            {
                // The inverse of the import default-sound flag. With the model flag true this
                // returns false, so exactly one of the pair reads true.
                if (this.m_docMonSystemSettingsModel.IsUseDefaultSoundImport)
                {
                    return false;
                }
                return true;
            }

            set
            {
                // Setting true stores false in the shared flag, and false is ignored. This matches
                // the default-sound setter, so only selecting an option changes the model.
                if (value)
                {
                    this.m_docMonSystemSettingsModel.IsUseDefaultSoundImport = false;
                }
            }
        }

        /// <summary>
        /// 取込ドキュメント出現時に音を鳴らすファイルのパスを取得/設定する
        /// </summary>
        /// <value>取込ドキュメント出現時に音を鳴らすファイルのパス</value>
        public string ImportSoundFilePath
        {
            // Pass-through. A change re-raises the play button flag as well, because that flag
            // tests this path.
            get { return this.m_docMonSystemSettingsModel.ImportSoundFilePath; }
            set { this.m_docMonSystemSettingsModel.ImportSoundFilePath = value; }
        }

        /// <summary>
        /// 取込を取込ドキュメント出現時に音を鳴らす設定のボタンを有効にするフラグを取得する
        /// </summary>
        /// <value>取込を取込ドキュメント出現時に音を鳴らす設定のボタンを有効にするフラグ</value>
        public bool IsEnabledPlayImportSoundButton
        {
            get
            {
                // Same rule as the Folder panel's button: a null or empty path, or the default
                // sound, disables it. For example, a path with the default flag false enables the
                // button.
                if (string.IsNullOrEmpty(this.m_docMonSystemSettingsModel.ImportSoundFilePath) ||
                    this.m_docMonSystemSettingsModel.IsUseDefaultSoundImport == true)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Shares the model with the other panels. Only the import names in the handler below are
        /// passed on to bindings.
        /// </summary>
        public CDtDocumentMonitorMyTrayViewModel(CDtDocumentMonitorSystemSettingsModel i_model)
        {
            this.m_docMonSystemSettingsModel = i_model;
            this.m_docMonSystemSettingsModel.PropertyChanged += this.docMonSystemSettingsModel_PropertyChanged;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 入力パラメータの正当性をチェックします。
        /// </summary>
        /// <returns>チェック結果</returns>
        public bool IsValid()
        {
            // Performs no checks and always reports valid.
            return true;
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// モデルのプロパティ変更イベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_args">イベント引数</param>
        private void docMonSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Each model name is re-raised together with every derived name that reads it. Names
            // of the other panels fall through and are ignored.
            string propertyName = i_args.PropertyName;

            if (propertyName == SYSTEM_SETTING_PROPERTY_IS_NOTIFY_IMPORT)
            {
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_NOTIFY_IMPORT);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_SAVE_HISTORY_IMPORT_DOCUMENT)
            {
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_SAVE_HISTORY_IMPORT_DOCUMENT);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_NOTIFY_IMPORT_WITH_SOUND)
            {
                // No property in this class is computed from the import sound flag, so only its
                // own name is raised.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_NOTIFY_IMPORT_WITH_SOUND);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IS_USE_DEFAULT_SOUND_IMPORT)
            {
                // The default-sound flag feeds itself, its inverse and the play button flag, so
                // all three are raised.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_USE_DEFAULT_SOUND_IMPORT);
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_USE_SOUND_IMPORT);
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ENABLED_PLAY_IMPORT_SOUND_BUTTON);
            }
            else if (propertyName == SYSTEM_SETTING_PROPERTY_IMPORT_SOUND_FILE_PATH)
            {
                // The path's own name is raised first; the play button flag follows because an
                // empty or null path disables it.
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IMPORT_SOUND_FILE_PATH);
                // 音のファイルを選択したので通知して音を試聴できるようにする
                this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ENABLED_PLAY_IMPORT_SOUND_BUTTON);
            }
        }
        #endregion
    }
}
