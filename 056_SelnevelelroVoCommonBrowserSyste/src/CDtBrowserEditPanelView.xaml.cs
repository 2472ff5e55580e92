/*
 * Hosts the edit tab, binding its markup to a new CDtBrowserEditViewModel over the shared settings
 * model; the view model is set after InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// 編集タブページのビューのインテラクションロジック
    /// </summary>
    public partial class CDtBrowserEditPanelView : UserControl
    {
        #region メソッド定義

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">ブラウザ利用者設定モデル </param>
        public CDtBrowserEditPanelView(CDtBrowserSystemSettingsModel i_model)
        {
            this.InitializeComponent();
            this.DataContext = new CDtBrowserEditViewModel(i_model);
        }
        #endregion // メソッド定義
    }
}
