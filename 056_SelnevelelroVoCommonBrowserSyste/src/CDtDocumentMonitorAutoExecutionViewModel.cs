/*
 * Adapts the document monitor settings model for the auto-execution page. Each property reads and
 * writes straight through to the model and holds no value of its own. IsAutoExecutionStartAllFiles
 * is the negation of the model's confirmation flag, giving the page two views of one stored bool.
 * The constructor subscribes to the model's PropertyChanged, and the handler re-raises matching
 * names on this object. A change from any source therefore reaches bindings here: this view
 * model's setters, other code writing the model, or the model's Update.
 */
using System.ComponentModel;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// ドキュメントモニタ自動起動設定画面で、使用するViewModel。
    /// </summary>
    class CDtDocumentMonitorAutoExecutionViewModel : ViewModelBase, IViewModelInterFace
    {


        #region 定数定義

        /// <summary>
        /// プロパティ名 : 監視フォルダーと異常ドキュメント自動起動時の起動確認が必要か
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_AUTOEXECUTION_START_CONFIRMATION = "IsAutoExecutionStartConfirmationOfExistingFiles";

        /// <summary>
        /// プロパティ名 : 拡張子を指定して自動起動を除外するかどうかのプロパティ
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_USE_NON_AUTOEXECUTION_EXTENSIONS = "IsUseNonAutoExecutionExtensions";

        /// <summary>
        /// プロパティ名 : 自動起動で除外する拡張子リスト（半角記号;区切り）
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_NON_AUTOEXECUTION_EXTENSIONS = "NonAutoExecutionExtensions";

        #endregion

        #region クラス変数定義

        /// <summary>
        /// システム設定 model
        /// </summary>
        CDtDocumentMonitorSystemSettingsModel m_docMonSystemSettingsModel;

        #endregion

        #region プロパティ

        /// <summary>監視フォルダーと異常ドキュメント自動起動時の起動確認が必要か</summary>
        public bool IsAutoExecutionStartConfirmationOfExistingFiles
        {
            // Both this property and IsAutoExecutionStartAllFiles read and write the same model
            // flag; changing one changes the other.
            get { return m_docMonSystemSettingsModel.IsAutoExecutionStartConfirmationOfExistingFiles; }
            set { m_docMonSystemSettingsModel.IsAutoExecutionStartConfirmationOfExistingFiles = value; }
        }

        /// <summary>全てのファイルを自動起動する</summary>
        public bool IsAutoExecutionStartAllFiles
        {
            // Returns the inverse of the model flag. With confirmation stored as true, which is
            // also the model's default when the key is unset, this reads false.
            get { return !m_docMonSystemSettingsModel.IsAutoExecutionStartConfirmationOfExistingFiles; }
            // Setting true stores false in the model. The model's notification then makes the
            // handler raise change events for both this property and the confirmation property.
            set { m_docMonSystemSettingsModel.IsAutoExecutionStartConfirmationOfExistingFiles = !value; }
        }

        /// <summary>拡張子を指定して自動起動を除外するか</summary>
        public bool IsUseNonAutoExecutionExtensions
        {
            // A pure pass-through; the model's setter decides whether the value changed and
            // whether to notify.
            get { return m_docMonSystemSettingsModel.IsUseNonAutoExecutionExtensions; }
            set { m_docMonSystemSettingsModel.IsUseNonAutoExecutionExtensions = value; }
        }

        /// <summary>自動起動で除外する拡張子リスト（半角記号;区切り）</summary>
        public string NonAutoExecutionExtensions
        {
            // Reads the model's semicolon-separated list; an unset key yields the empty string
            // from the model's getter.
            get { return m_docMonSystemSettingsModel.NonAutoExecutionExtensions; }
            set { m_docMonSystemSettingsModel.NonAutoExecutionExtensions = value; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">システム設定 model</param>
        public CDtDocumentMonitorAutoExecutionViewModel(CDtDocumentMonitorSystemSettingsModel i_model)
        {
            // The model is held by reference, not copied, so writes here change the model that the
            // units and panels also hold.
            m_docMonSystemSettingsModel = i_model;

            // This subscription keeps bindings in step; without it, changes made directly on the
            // model would not refresh this page.
            m_docMonSystemSettingsModel.PropertyChanged += docMonSystemSettingsModel_PropertyChanged;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 設定が正しいか返す。
        /// </summary>
        /// <returns>正しければ true 正しくなければ false</returns>
        public bool IsValid()
        {
            // 自動起動画面で設定エラーのものはない
            return true;
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// システム設定 model のプロパティ変化を解釈し、ViewＭodel 側に伝える。
        /// </summary>
        /// <param name="i_sender">発生した event</param>
        /// <param name="i_args">イベントの引数</param>
        void docMonSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // The case labels are the model's property-name strings. They must stay equal to the
            // model's PROPERTY_NAME_ constants and to this class's property names, or changes stop
            // being relayed to bindings.
            switch (i_args.PropertyName)
            {
                case SYSTEM_SETTING_PROPERTY_IS_AUTOEXECUTION_START_CONFIRMATION:
                    NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_AUTOEXECUTION_START_CONFIRMATION);
                    // This literal must match the property name exactly. It is raised here because
                    // the inverse property changes whenever the confirmation flag does.
                    NotifyPropertyChanged("IsAutoExecutionStartAllFiles");
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_USE_NON_AUTOEXECUTION_EXTENSIONS:
                    NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_USE_NON_AUTOEXECUTION_EXTENSIONS);
                    break;
                case SYSTEM_SETTING_PROPERTY_NON_AUTOEXECUTION_EXTENSIONS:
                    NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_NON_AUTOEXECUTION_EXTENSIONS);
                    break;
                // Names belonging to other settings pages are ignored.
                default:
                    break;
            }
        }
        #endregion
    }
}
