/*
 * Code-behind for the display tab, which binds mostly to a CDtBrowserDisplayViewModel built over
 * the shared settings model but drives a few controls by hand. The working-folder check box is
 * enabled once from the view model. On first load the polling-interval spin box is filled and
 * wired so that each change is pushed back as an int. One button round-trips the hidden-extension
 * word list through a modal dialog, and another opens the local error-file folder or reports why
 * it could not.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using System.IO;
using System.Diagnostics;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// 表示タブページのビューのインテラクションロジック
    /// </summary>
    public partial class CDtBrowserDisplayPanelView : UserControl
    {
        #region メンバー変数
        /// <summary>
        /// 初期化済みかどうか
        /// </summary>
        private bool m_isInitialized = false;
        #endregion // メンバー変数

        #region メソッド定義

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">ブラウザ利用者設定モデル </param>
        public CDtBrowserDisplayPanelView(CDtBrowserSystemSettingsModel i_model)
        {
            this.InitializeComponent();
            this.DataContext = new CDtBrowserDisplayViewModel(i_model);
            // This is read once here rather than bound, so a later change to
            // ShowWorkingFolderEnabled does not enable or disable the box.
            this.m_showWorkingFolderCheckBox.IsEnabled = (this.DataContext as CDtBrowserDisplayViewModel).ShowWorkingFolderEnabled;
        }

        /// <summary>
        /// ビューのロード時のイベントハンドラです。
        /// ポーリング間隔SpinBoxに値を設定する。
        /// </summary>
        /// <param name="sender">イベントの発生もと</param>
        /// <param name="e">ルーティングイベントに関するデータ</param>
        private void BrowserGeneralPanelView_LoadedHandler(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the control re-enters the visual tree, for example
            // when tabs are switched. This flag keeps the ValueChanged handler from being attached
            // twice, which would write every change twice.
            if (this.m_isInitialized)
            {
                return;
            }
            this.m_isInitialized = true;

            // The handler is subscribed before Value is assigned, so any ValueChanged raised by
            // the assignment already writes the spin box value back to the view model. The
            // write-back casts to int, which truncates: 2.9 would be stored as 2. The handler's
            // EventArgs parameter is accepted by the delegate because it is less derived.
            this.m_pollingIntervalSpinBox.ValueChanged += new RoutedPropertyChangedEventHandler<double>(this.pollingIntervalSpinBox_ValueChangedEventHandler);
            this.m_pollingIntervalSpinBox.Value = (this.DataContext as CDtBrowserDisplayViewModel).PollingInterval;
        }

        /// <summary>
        /// 「非表示にする拡張子」ボタン押下時のイベントハンドラです。
        /// 押下時に、対象の拡張子を入力するプレビュー非表示設定画面を表示する
        /// </summary>
        /// <param name="sender">イベントの発生もと</param>
        /// <param name="e">ルーティングイベントに関するデータ</param>
        private void previewNonDisplayButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // プレビュー非表示設定画面を開く。
            CDtDialogData arg = new CDtDialogData(CDtBrowserSystemSettingsManager.FindOwnerWindow(this), null, null, new object[] { (this.DataContext as CDtBrowserDisplayViewModel).PreviewUnusedExtensionsWords });

            // The current word list travels to the dialog as the single element of the object
            // array built above, with the owner window found from this control.
            CDtPreviewNonDisplaySettingDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtPreviewNonDisplaySettingDialog), arg) as CDtPreviewNonDisplaySettingDialog;
            // ShowDialog blocks until the dialog closes. Then the dialog's ExtensionWords
            // overwrites the view model's list, whichever way the dialog was closed.
            dialog.ShowDialog();

            (this.DataContext as CDtBrowserDisplayViewModel).PreviewUnusedExtensionsWords = dialog.ExtensionWords;
        }

        /// <summary>
        /// ポーリング間隔SpinBoxの値が変更されたときのチェック処理のイベントハンドラです。
        /// ブラウザのモデルのポーリング間隔を設定する。
        /// </summary>
        /// <param name="sender">イベントの発生もと</param>
        /// <param name="e">ルーティングイベントに関するデータ</param>
        private void pollingIntervalSpinBox_ValueChangedEventHandler(object sender, EventArgs e)
        {
            (this.DataContext as CDtBrowserDisplayViewModel).PollingInterval = (int)this.m_pollingIntervalSpinBox.Value;
        }

        /// <summary>
        /// エラーファイル保存先フォルダを開くをクリックしたイベント
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">ルーティングイベントに関するデータ</param>
        private void openFolderButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Any exception in this block, including one from starting the shell or showing a
            // message, is logged and reported with message MG_SSD_0012 and error code 002.
            try
            {
                if (Directory.Exists(CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH))
                {
                    // The explore verb asks the shell to open the folder path in an Explorer
                    // window rather than run it.
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH,
                        Verb = "explore",
                    });
                }
                else
                {
                    // A missing folder raises no exception. It is reported with message
                    // MG_SSD_0011, the folder path and error code 001.
                    var errorFolderCodeString = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                    CDtBrowserMessageBoxHelper.ShowMessageBox(CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0011", CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH, errorFolderCodeString));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                var errorFolderCodeString = CDtBrowserErrorCodeManager.Instance.GetProperty("002");
                CDtBrowserMessageBoxHelper.ShowMessageBox(CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorFolderCodeString));
            }
        }
        #endregion // メソッド定義
    }
}
