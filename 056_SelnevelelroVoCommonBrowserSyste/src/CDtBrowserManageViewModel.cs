/*
 * Exposes the management-tab settings of the shared CDtBrowserSystemSettingsModel for binding. The
 * check-in, comment-dialog, remembered-password, double-click and index-dialog flags pass straight
 * through to the model. The export file-name choice is split into two radio-button booleans over
 * one DtExportFileNameType value. The constructor subscribes to the model's PropertyChanged, and
 * the handler maps each reported name to the view-model names that depend on it so bindings
 * refresh; IsValid accepts everything.
 */
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;


namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// 管理設定画面ビューモデルクラス
    /// </summary>
    internal class CDtBrowserManageViewModel : Selnevel.elroVo.Common.SystemSettings.Common.ViewModelBase, Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel.IViewModelInterFace
    {
        #region 定数定義
        // システム設定プロパティ名
        /// <summary>
        /// 自動でチェックイン処理を行うのチェック状態
        /// </summary>
        public const string PROPERTY_NAME_IS_AUTO_CHECKIN = "IsAutoCheckInChecked";

        /// <summary>
        /// 保存時にコメント入力ダイアログを表示するのチェック状態
        /// </summary>
        public const string PROPERTY_NAME_IS_CHECKIN_COMMENT_DIALOG = "IsCheckInCommentDialogChecked";

        /// <summary>
        /// 「ログインを保存」のチェック状態
        /// </summary>

        public const string SYSTEM_SETTING_PROPERTY_HAS_REMEMBERED_PASSWORD = "HasRememberedPassword";

        /// <summary>
        /// リストの一覧表示で使用するボタンのチェック処理
        /// </summary>
        public const string PROPERTY_NAME_DOUBLE_CLICK_FILE_OPEN_TYPE = "DoubleClickFileOpenType";
        #endregion // 定数定義

        #region インスタンス変数
        /// <summary>
        /// モデル
        /// </summary>
        private CDtBrowserSystemSettingsModel m_browserSystemSettingsModel = null;
        #endregion // インスタンス変数

        #region ViewModelプロパティ定義
        /// <summary>
        /// 自動でチェックイン処理を行うのチェック状態を取得・設定
        /// </summary>
        public bool IsAutoCheckInChecked
        {
            // A pass-through: nothing is cached here, so every tab bound to the same model sees
            // the same value.
            get { return this.m_browserSystemSettingsModel.IsAutoCheckInChecked; }
            set { this.m_browserSystemSettingsModel.IsAutoCheckInChecked = value; }
        }

        /// <summary>
        /// 保存時にコメント入力ダイアログを表示するのチェック状態を取得・設定
        /// </summary>
        public bool IsCheckInCommentDialogChecked
        {
            get { return this.m_browserSystemSettingsModel.IsCheckInCommentDialogChecked; }
            set { this.m_browserSystemSettingsModel.IsCheckInCommentDialogChecked = value; }
        }

        /// <summary>
        /// 「ログインを保存」のチェック状態を取得・設定
        /// </summary>
        public bool HasRememberedPassword
        {
            get { return this.m_browserSystemSettingsModel.HasRememberedPassword; }
            set { this.m_browserSystemSettingsModel.HasRememberedPassword = value; }
        }

        /// <summary>
        /// リストの一覧表示で使用するボタンのチェック状態を取得・設定
        /// </summary>
        public bool DoubleClickFileOpenType
        {
            get { return this.m_browserSystemSettingsModel.DoubleClickFileOpenType; }
            set { this.m_browserSystemSettingsModel.DoubleClickFileOpenType = value; }
        }

        /// <summary>
        /// 「Thereforeからエクスポートする時のファイル名をサマリーから採用する」のチェック状態を取得・設定
        /// </summary>
        public bool IsExportSummaryFileName
        {
            // True only while the model holds DtExportExportSummary; any other value reads false.
            get { return this.m_browserSystemSettingsModel.ThereforeExportFileNameType == DtExportFileNameType.DtExportExportSummary; }
            set
            {
                // A false from the radio button being unchecked is ignored, so deselecting cannot
                // clear the choice; only selecting a button writes the enum.
                if (value) { this.m_browserSystemSettingsModel.ThereforeExportFileNameType = DtExportFileNameType.DtExportExportSummary; }
            }
        }

        /// <summary>
        /// 「Thereforeからエクスポートする時のファイル名をオリジナルドキュメント名から採用する」のチェック状態を取得・設定
        /// </summary>
        public bool IsExportOriginalFileName
        {
            // Mirrors IsExportSummaryFileName, so at most one of the two is true; if the model
            // holds neither value, both read false.
            get { return this.m_browserSystemSettingsModel.ThereforeExportFileNameType == DtExportFileNameType.DtExportOriginalDocument; }
            set
            {
                // Example: selecting this button stores DtExportOriginalDocument and the summary
                // button's false is dropped. When the model then reports
                // ThereforeExportFileNameType, both radio names are re-raised.
                if (value) { this.m_browserSystemSettingsModel.ThereforeExportFileNameType = DtExportFileNameType.DtExportOriginalDocument; }
            }
        }

        /// <summary>
        /// 「インデックス属性指定ダイアログを表示する」のチェック状態を取得・設定
        /// </summary>
        public bool IsShowIndexDialoginMoveCopy
        {
            get { return this.m_browserSystemSettingsModel.IsShowIndexDialoginMoveCopy; }
            set
            {
                this.m_browserSystemSettingsModel.IsShowIndexDialoginMoveCopy = value;
            }
        }
        #endregion // ViewModelプロパティ定義

        #region コンストラクタ
        /// <summary>
        /// インスタンスの初期化を実行する
        /// </summary>
        /// <param name="i_model">ブラウザ利用者設定モデル </param>
        public CDtBrowserManageViewModel(CDtBrowserSystemSettingsModel i_model)
        {
            // Every property dereferences this model; a null model already throws at the
            // subscription below.
            this.m_browserSystemSettingsModel = i_model;

            // This keeps the view model in step with the model; the handler decides which changes
            // matter here.
            this.m_browserSystemSettingsModel.PropertyChanged += new PropertyChangedEventHandler(browserSystemSettingsModel_PropertyChanged);
        }
        #endregion // コンストラクタ

        #region IViewModelインターフェースの実装
        /// <summary>
        /// カスタムコントロールの値の入力チェックを実装する。
        /// </summary>
        /// <returns>入力が正常の場合はtrue、不備があればfalse</returns>
        public bool IsValid()
        {
            // Nothing on this tab needs checking, so it always reports valid.
            bool isValid = true;
            // チェック不要
            return isValid;
        }
        #endregion // IViewModelインターフェースの実装

        #region 非公開メソッド定義
        /// <summary>
        /// プロパティの変更通知イベントハンドラ
        /// </summary>
        /// <param name="i_sender">ブラウザ利用者設定モデル</param>
        /// <param name="i_args">プロパティ変更時の引数</param>
        private void browserSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // The first four cases match constants whose values equal both the model's and this
            // class's property names, so each name is re-raised unchanged.
            switch (i_args.PropertyName)
            {
                case PROPERTY_NAME_IS_AUTO_CHECKIN:
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_AUTO_CHECKIN);
                    break;
                case PROPERTY_NAME_IS_CHECKIN_COMMENT_DIALOG:
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKIN_COMMENT_DIALOG);
                    break;
                case SYSTEM_SETTING_PROPERTY_HAS_REMEMBERED_PASSWORD:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_HAS_REMEMBERED_PASSWORD);
                    break;
                case PROPERTY_NAME_DOUBLE_CLICK_FILE_OPEN_TYPE:
                    this.NotifyPropertyChanged(PROPERTY_NAME_DOUBLE_CLICK_FILE_OPEN_TYPE);
                    break;
                // One enum feeds two booleans, so both radio names are raised. These literals must
                // match the property names exactly or the buttons will not refresh.
                case "ThereforeExportFileNameType":
                    this.NotifyPropertyChanged("IsExportSummaryFileName");
                    this.NotifyPropertyChanged("IsExportOriginalFileName");
                    break;
                // Matched by a literal rather than a constant, but, like the others, passed on
                // unchanged.
                case "IsShowIndexDialoginMoveCopy":
                    this.NotifyPropertyChanged("IsShowIndexDialoginMoveCopy");
                    break;
                // Any other model property has no counterpart here and is ignored.
                default:
                    break;
            }
        }
        #endregion // 非公開メソッド定義
    }
}
