/*
 * Code-behind for the FAX cooperation panel. The constructor wraps the given settings model in a
 * new view model and makes it the data context. The other methods move keyboard focus to the area
 * code box and grey out the description text while the title element is disabled.
 */
using System.Windows;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    /// <summary>
    /// FAX連携パネル View 部分クラス/
    /// </summary>
    public partial class CDtFaxCooperationPanelView
    {
        /// <summary>
        /// FAX連携 ビュークラスのコンストラクタ
        /// </summary>
        /// <param name="i_model">FAX連携システムのシステム設定モデル</param>
        public CDtFaxCooperationPanelView(CDtFaxCooperationModel i_model)
        {
            InitializeComponent();

            // Every binding on the panel resolves against this view model, which reads from and
            // writes to the model passed in.
            this.DataContext = new CDtFaxCooperationViewModel(i_model);
        }

        /// <summary>
        /// フォーカスメソッド
        /// </summary>
        public void SetAreaCodeFocus()
        {
            AreaCode.Focus();
        }

        /// <summary>
        /// パネルのDependencyPropertyが変更したときのハンドラメソッド
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">パラメータ</param>
        public void SelectedDocumentNamePositionChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The null check guards against a missing description element. The description's
            // colour follows whether the title element is enabled, not the description's own
            // state.
            if (m_faxCooperationDescription != null)
            {
                if (m_faxCooperationTitle.IsEnabled == false)
                {
                    //押下不可
                    m_faxCooperationDescription.Foreground = SystemColors.GrayTextBrush;
                }
                else
                {
                    //押下可能
                    m_faxCooperationDescription.Foreground = SystemColors.ControlTextBrush;
                }
            }
        }
    }
}
