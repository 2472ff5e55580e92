/*
 * Exposes the reply-number settings of the shared CDtBrowserSystemSettingsModel to the Fax tab.
 * The plug-in name is read-only, while the root path, library and property pass straight through
 * to the model in both directions. A handler on the model's PropertyChanged re-raises the same
 * four names on this view model so bound text boxes refresh. IsValid accepts any input.
 */
using Selnevel.elroVo.Common.SystemSettings;
using System.ComponentModel;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Fax設定画面ビューモデルクラス
    /// </summary>
    internal class CDtBrowserFaxViewModel : Selnevel.elroVo.Common.SystemSettings.Common.ViewModelBase, Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel.IViewModelInterFace
    {
        #region 定数宣言
        // システム設定プロパティ名
        /// <summary>
        /// 「受付番号 自動採番機能を組込んだ外部プログラム名」
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PLUGIN = "ReplyNumberPlugIn";

        /// <summary>
        /// 「受付番号自動採番元格納パス」
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_ROOT_PATH = "ReplyNumberRootPath";

        /// <summary>
        /// 受付番号自動採番元格納ドキュメントライブラリ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_LIBRARY = "ReplyNumberLibrary";

        /// <summary>
        /// 「受付番号自動採番元格納プロパティ」
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PROPERTY = "ReplyNumberProperty";
        #endregion // 定数宣言

        #region フィールド定義
        /// <summary>
        /// ブラウザ利用者設定モデル
        /// </summary>
        private CDtBrowserSystemSettingsModel m_browserSystemSettingsModel = null;
        #endregion // フィールド定義

        #region プロパティ定義
        /// <summary>
        /// 「受付番号 自動採番機能を組込んだ外部プログラム名」を配置するテキストボックスの値
        /// </summary>
        public string ReplyNumberPlugIn
        {
            get
            {
                // Getter only, so a binding can show the model's value but never change it from
                // this tab; it still refreshes when the model reports ReplyNumberPlugIn.
                return this.m_browserSystemSettingsModel.ReplyNumberPlugIn;
            }
        }

        /// <summary>
        /// 「受付番号自動採番元格納パス」を配置するテキストボックスの値
        /// </summary>
        public string ReplyNumberRootPath
        {
            // Nothing is trimmed or checked here: whatever text the binding supplies, including
            // empty or null, is stored in the model as is.
            get { return this.m_browserSystemSettingsModel.ReplyNumberRootPath; }
            set { this.m_browserSystemSettingsModel.ReplyNumberRootPath = value; }
        }

        /// <summary>
        /// 受付番号自動採番元格納ドキュメントライブラリ
        /// </summary>
        public string ReplyNumberLibrary
        {
            // Same pass-through as the root path; the library name is stored without checks.
            get { return this.m_browserSystemSettingsModel.ReplyNumberLibrary; }
            set { this.m_browserSystemSettingsModel.ReplyNumberLibrary = value; }
        }

        /// <summary>
        /// 「受付番号自動採番元格納プロパティ」を配置するテキストボックスの値
        /// </summary>
        public string ReplyNumberProperty
        {
            get { return this.m_browserSystemSettingsModel.ReplyNumberProperty; }
            set { this.m_browserSystemSettingsModel.ReplyNumberProperty = value; }
        }
        #endregion // プロパティ定義

        #region 公開メソッド定義(コンストラクタ含む)
        /// <summary>
        /// インスタンスの初期化を実行する
        /// </summary>
        /// <param name="i_model">ブラウザ利用者設定モデル </param>
        public CDtBrowserFaxViewModel(CDtBrowserSystemSettingsModel i_model)
        {
            // Every property reads through this model; a null model throws at the subscription
            // below.
            this.m_browserSystemSettingsModel = i_model;

            // Without this subscription, values the model reports as changed would not reach the
            // text boxes.
            this.m_browserSystemSettingsModel.PropertyChanged += new PropertyChangedEventHandler(browserSystemSettingsModel_PropertyChanged);
        }
        #endregion // 公開メソッド定義(コンストラクタ含む)

        #region IViewModelインターフェースの実装
        /// <summary>
        /// カスタムコントロールの値の入力チェックを実装する。
        /// </summary>
        /// <returns>入力が正常の場合はtrue、不備があればfalse</returns>
        public bool IsValid()
        {
            // The reply-number fields are not validated, so true is returned for any content,
            // empty text included.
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
            // Each case re-raises the model's property name unchanged. This works only because the
            // constants equal both the model's and this class's property names. Other names are
            // ignored.
            switch (i_args.PropertyName)
            {
                case SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PLUGIN:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PLUGIN);
                    break;
                case SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_ROOT_PATH:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_ROOT_PATH);
                    break;
                case SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_LIBRARY:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_LIBRARY);
                    break;
                case SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PROPERTY:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PROPERTY);
                    break;
            }
        }
        #endregion // 非公開メソッド定義
    }

}
