/*
 * Hosts the automatic-execution settings panel: it wraps the settings model passed in with a view
 * model that becomes the data context, and its button handler lets the user edit the excluded
 * extensions in a modal dialog. The result is written back only when the dialog is confirmed.
 */
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>CDtDocumentMonitorAutoExecutionPanelView.xaml の相互作用ロジック</summary>
    public partial class CDtDocumentMonitorAutoExecutionPanelView : UserControl
    {
        #region メンバ変数

        // 自動実行設定用ViewModel
        private CDtDocumentMonitorAutoExecutionViewModel m_autoExecutionViewModel;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// The model is not kept by this view; it is only handed on to the new view model, which
        /// does all reading and writing of it.
        /// </summary>
        public CDtDocumentMonitorAutoExecutionPanelView(CDtDocumentMonitorSystemSettingsModel i_model)
        {
            this.InitializeComponent();

            this.m_autoExecutionViewModel = new CDtDocumentMonitorAutoExecutionViewModel(i_model);

            // The view model must exist before it is assigned here, so that the panel's bindings
            // resolve against it once the data context is set.
            this.DataContext = this.m_autoExecutionViewModel;
        }

        #endregion

        #region 除外拡張子設定ボタンイベントハンドラ

        /// <summary>
        /// 除外拡張子設定ボタンがクリックされた時のイベントハンドラです。
        /// 除外拡張子設定ダイアログを開きます。
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント情報</param>
        private void buttonSetNonAutoExecutionExtensionsClickEventHandler(object sender, RoutedEventArgs e)
        {
            // The dialog receives the owner window found from this control and the current
            // extension value as the single element of its argument array.
            CDtNonAutoExecutionExtensionsSettingDialog setNonAutoExecExtOwn = new CDtNonAutoExecutionExtensionsSettingDialog(new CDtDialogData(
                CDtBrowserSystemSettingsManager.FindOwnerWindow(this), null, null, new object[] { this.m_autoExecutionViewModel.NonAutoExecutionExtensions }));

            setNonAutoExecExtOwn.ShowDialog();

            // DialogResult is a nullable bool, so this check skips both false and null; a
            // cancelled or closed dialog leaves the view model unchanged.
            if (setNonAutoExecExtOwn.DialogResult == true)
            {
                // ダイアログに入力された値でViewModelを更新する。
                this.m_autoExecutionViewModel.NonAutoExecutionExtensions = setNonAutoExecExtOwn.NonAutoExecutionExtensions;
            }
        }

        #endregion
    }
}
