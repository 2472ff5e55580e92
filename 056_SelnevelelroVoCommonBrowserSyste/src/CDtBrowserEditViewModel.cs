/*
 * Exposes the edit-tab settings of a shared CDtBrowserSystemSettingsModel for binding. Most
 * properties read and write the model directly, while the PDF-open choice is split into two
 * radio-button booleans over one enum value. The constructor stores the model, builds a display
 * name for the associated application from resources, and subscribes to the model's
 * PropertyChanged. That handler maps each model property name to the view-model names that depend
 * on it and re-raises them, so any change the model reports refreshes this tab's bindings.
 */
using System.Globalization;
using System.Windows;
using System.ComponentModel;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// 編集設定画面ビューモデルクラス
    /// </summary>
    internal class CDtBrowserEditViewModel : Selnevel.elroVo.Common.SystemSettings.Common.ViewModelBase, Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel.IViewModelInterFace
    {
        #region 定数宣言
        // システム設定プロパティ名
        /// <summary>
        /// PDFファイルを開くアプリケーションのラジオボタン名
        /// </summary>
        public const string PREPERTY_NAME_OPEN_PDF_ANNOTATION = "OpenPdfAnnotation";

        /// <summary>
        /// PDFファイルを開くアプリケーションのラジオボタン名
        /// </summary>
        public const string PREPERTY_NAME_OPEN_PDF_APPLICATION = "OpenPdfApplication";

        /// <summary>
        /// 「D&Dでの移動/コピーを選択するモード」
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_DROPPED_MOVE_COPY_SELECTION_MODE = "IsDroppedMoveCopySelectionMode";

        /// <summary>
        /// 「上書き保存モード」の名前
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_OVERRIDE_SAVE_MODE = "IsOverwriteSaveMode";

        /// <summary>
        /// 「拡張プロパティ情報もファイルと一緒にプロパティコピーするか」
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_EXTENSION_PROPERTY_COPY_TYPE = "IsExtensionPropertyCopyTypeChecked";

        /// <summary>
        /// 「プロパティクリア時にメッセージを表示するか」の名前
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_PROPERTY_CLEAR_MESSAGE = "IsPropertyClearMessageChecked";

        /// <summary>
        /// 「復元または削除の許可・アクセス不可メッセージ表示と削除メッセージ表示」の名前
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE = "IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked";

        /// <summary>
        /// 「削除メッセージ表示」の名前
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE = "IsRecyclerDeleteTimeMessageChecked";

        /// <summary>
        /// 「復元時のプロパティクリアをメッセージで確認する」の名前
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE = "IsRecyclerAccessRightClearMessageChecked";
        #endregion

        #region フィールド定義
        /// <summary>
        /// ブラウザ利用者設定モデル
        /// </summary>
        private CDtBrowserSystemSettingsModel m_browserSystemSettingsModel = null;
        /// <summary>
        /// アプリケーション名称
        /// </summary>
        private string m_applicationName = string.Empty;
        #endregion

        #region プロパティ定義
        /// <summary>
        /// 「注釈付きPDFを開く」のチェック状態を取得・設定
        /// </summary>
        public bool OpenPdfAnnotation
        {
            get
            {
                // True only while the model holds DtOpenPdfAnnotation; any other value, including
                // DtOpenPdfApplication, reads as false.
                return m_browserSystemSettingsModel.OpenPdfTypeSelected == Selnevel.elroVo.Browser.Common.DtOpenPdfType.DtOpenPdfAnnotation;
            }
            set
            {
                // Only a true value is applied. When the user picks the other radio button, this
                // one is set to false, and ignoring that keeps it from overwriting the choice just
                // made.
                if (value)
                {
                    m_browserSystemSettingsModel.OpenPdfTypeSelected = Selnevel.elroVo.Browser.Common.DtOpenPdfType.DtOpenPdfAnnotation;
                }
            }
        }

        /// <summary>
        /// 「使用アプリケーションのファイル関連付けでPDFを開く」のチェック状態を取得・設定
        /// </summary>
        public bool OpenPdfApplication
        {
            get
            {
                // Mirrors OpenPdfAnnotation over the same enum, so at most one of the two reads
                // true; if the model holds neither value, both read false.
                return m_browserSystemSettingsModel.OpenPdfTypeSelected == Selnevel.elroVo.Browser.Common.DtOpenPdfType.DtOpenPdfApplication;
            }
            set
            {
                // Example: clicking this button sets it true, which stores DtOpenPdfApplication.
                // The annotation button's false is ignored. Once the model reports
                // OpenPdfTypeSelected, both radio names are re-notified so each button re-reads
                // the enum.
                if (value)
                {
                    m_browserSystemSettingsModel.OpenPdfTypeSelected = Selnevel.elroVo.Browser.Common.DtOpenPdfType.DtOpenPdfApplication;
                }
            }
        }

        /// <summary>
        /// 「D&Dでの移動/コピーを選択するモード」のチェック状態を取得・設定
        /// </summary>
        public bool IsDroppedMoveCopySelectionMode
        {
            // This and the following flag properties store nothing themselves, so the model stays
            // the single source for every tab bound to it.
            get { return m_browserSystemSettingsModel.IsDroppedMoveCopySelectionMode; }
            set
            {
                m_browserSystemSettingsModel.IsDroppedMoveCopySelectionMode = value;
            }
        }

        /// <summary>
        /// 「上書き保存モード」のチェック状態を取得・設定
        /// </summary>
        public bool IsOverwriteSaveMode
        {
            get { return m_browserSystemSettingsModel.IsOverwriteSaveMode; }
            set
            {
                m_browserSystemSettingsModel.IsOverwriteSaveMode = value;
            }
        }

        /// <summary>
        /// 「拡張プロパティ情報もファイルと一緒にプロパティコピーするか」のチェック状態を取得・設定
        /// </summary>
        public bool IsExtensionPropertyCopyTypeChecked
        {
            get { return m_browserSystemSettingsModel.IsExtensionPropertyCopyTypeChecked; }
            set
            {
                m_browserSystemSettingsModel.IsExtensionPropertyCopyTypeChecked = value;
            }
        }

        /// <summary>
        /// 「プロパティクリア時にメッセージを表示するか」のチェック状態を取得・設定
        /// </summary>
        public bool IsPropertyClearMessageChecked
        {
            get { return m_browserSystemSettingsModel.IsPropertyClearMessageChecked; }
            set
            {
                m_browserSystemSettingsModel.IsPropertyClearMessageChecked = value;
            }
        }

        /// <summary>
        /// アプリケーション名称
        /// </summary>
        public string ApplicationName
        {
            // Fixed at construction and covered by no change notification, so it does not follow a
            // later change of the associated application.
            get { return m_applicationName; }
        }

        /// <summary>
        /// 「復元または削除の許可・アクセス不可メッセージ表示と削除メッセージ表示」のチェック状態を取得・設定
        /// </summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked
        {
            // Works as a plain pass-through; its refresh relies on the model reporting the
            // matching property name.
            get { return m_browserSystemSettingsModel.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked; }
            set
            {
                m_browserSystemSettingsModel.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked = value;
            }
        }

        /// <summary>
        /// 「削除メッセージ表示」のチェック状態を取得・設定
        /// </summary>
        public bool IsRecyclerDeleteTimeMessageChecked
        {
            get { return m_browserSystemSettingsModel.IsRecyclerDeleteTimeMessageChecked; }
            set
            {
                m_browserSystemSettingsModel.IsRecyclerDeleteTimeMessageChecked = value;
            }
        }

        /// <summary>
        /// 「復元時のプロパティクリアをメッセージで確認する」のチェック状態を取得・設定
        /// </summary>
        public bool IsRecyclerAccessRightClearMessageChecked
        {
            get { return m_browserSystemSettingsModel.IsRecyclerAccessRightClearMessageChecked; }
            set
            {
                m_browserSystemSettingsModel.IsRecyclerAccessRightClearMessageChecked = value;
            }
        }
        #endregion

        #region 公開メソッド定義(コンストラクタ含む)
        /// <summary>
        /// インスタンスの初期化を実行する
        /// </summary>
        /// <param name="i_model">ブラウザ利用者設定モデル </param>
        public CDtBrowserEditViewModel(CDtBrowserSystemSettingsModel i_model)
        {
            // Every property dereferences this model, and a null one already throws at the
            // PropertyChanged subscription below.
            this.m_browserSystemSettingsModel = i_model;
            string applicationName = Selnevel.elroVo.Browser.Common.CDtAssociatedApplicationManager.Instance.GetApplicationName();
            // A null, empty or whitespace-only name falls back to resource GL_SSD_0002_0053, shown
            // on its own.
            if (string.IsNullOrWhiteSpace(applicationName))
            {
                this.m_applicationName = Application.Current.Resources["GL_SSD_0002_0053"] as string;
            }
            else
            {
                // Otherwise the name is inserted into the format string from resource
                // GL_SSD_0002_0069 using the current culture. If that resource is missing or not a
                // string, the as cast gives null and string.Format throws ArgumentNullException.
                this.m_applicationName = string.Format(CultureInfo.CurrentCulture, Application.Current.Resources["GL_SSD_0002_0069"] as string, applicationName);
            }

            // This subscription is what keeps the tab in step with the model; the handler below
            // decides which of the model's changes matter here.
            this.m_browserSystemSettingsModel.PropertyChanged += new PropertyChangedEventHandler(browserSystemSettingsModel_PropertyChanged);
        }
        #endregion

        #region IViewModelインターフェースの実装
        /// <summary>
        /// カスタムコントロールの値の入力チェックを実装する。
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // No field on this tab needs checking, so input is always reported valid.
            return true;
        }
        #endregion

        #region 非公開メソッド定義
        /// <summary>
        /// プロパティの変更通知イベントハンドラ
        /// </summary>
        /// <param name="i_sender">ブラウザ利用者設定モデル</param>
        /// <param name="i_args">プロパティ変更時の引数</param>
        private void browserSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Model property names are matched against the constants, which double as this class's
            // property names. Renaming a property on either side therefore means updating its
            // constant too. Unmatched names are ignored.
            switch (i_args.PropertyName)
            {
                // One model property, the PDF-open enum, feeds two view-model booleans, so both
                // are re-notified; this literal must equal the model's property name.
                case "OpenPdfTypeSelected":
                    this.NotifyPropertyChanged(PREPERTY_NAME_OPEN_PDF_ANNOTATION);
                    this.NotifyPropertyChanged(PREPERTY_NAME_OPEN_PDF_APPLICATION);
                    break;
                // The remaining cases are one-to-one: the model's name is re-raised unchanged.
                case SYSTEM_SETTING_PROPERTY_IS_DROPPED_MOVE_COPY_SELECTION_MODE:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_DROPPED_MOVE_COPY_SELECTION_MODE);
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_OVERRIDE_SAVE_MODE:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_OVERRIDE_SAVE_MODE);
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_EXTENSION_PROPERTY_COPY_TYPE:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_EXTENSION_PROPERTY_COPY_TYPE);
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_PROPERTY_CLEAR_MESSAGE:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_PROPERTY_CLEAR_MESSAGE);
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE);
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE);
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE);
                    break;
            }
        }
        #endregion
    }
}
