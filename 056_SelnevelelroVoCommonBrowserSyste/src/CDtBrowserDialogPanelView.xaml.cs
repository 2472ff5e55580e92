/*
 * Hosts the dialog tab: once its markup is loaded, it binds everything to a new
 * CDtBrowserDialogViewModel wrapped around the shared settings model.
 */
using System.Windows;
using System.Windows.Controls;


namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// ダイアログタブページのビューのインテラクションロジック
    /// </summary>
    public partial class CDtBrowserDialogPanelView : UserControl
    {
        #region メソッド定義

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">ブラウザ利用者設定モデル </param>
        public CDtBrowserDialogPanelView(CDtBrowserSystemSettingsModel i_model)
        {
            this.InitializeComponent();
            // This is set after InitializeComponent so that bindings declared in the markup
            // resolve against this view model.
            this.DataContext = new CDtBrowserDialogViewModel(i_model);
        }
        #endregion // メソッド定義
    }
}
