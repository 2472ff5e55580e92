/*
 * Hosts the management settings panel and binds it to a CDtBrowserManageViewModel built from the
 * shared system-settings model passed to the constructor.
 */
using System.Windows.Controls;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// 管理 View処理クラス
    /// </summary>
    public partial class CDtBrowserManagePanelView : UserControl
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">モデル</param>
        public CDtBrowserManagePanelView(CDtBrowserSystemSettingsModel i_model)
        {
            this.InitializeComponent();
            this.DataContext = new CDtBrowserManageViewModel(i_model);
        }
        #endregion コンストラクタ
    }
}
