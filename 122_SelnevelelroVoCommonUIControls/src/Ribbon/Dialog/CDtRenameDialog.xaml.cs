/*
 * Modal dialog that edits a tab or group name. The constructor fills and selects the text box,
 * ShowDialog(Window) attaches the owner and shows the window, and the OK handler copies the text
 * into RenameLabel before closing.
 */
using System.Windows;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// リボンのカスタマイズでタブ・グループの名前を変更するダイアログ
    /// </summary>
    public partial class CDtRenameDialog : Window
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_label">変更前の名前（テキストボックスの初期値）</param>
        public CDtRenameDialog(string i_label)
        {
            this.InitializeComponent();

            this.m_renameTextBox.Text = i_label;
            // Selecting all of the text lets the user type over the old name at once.
            this.m_renameTextBox.SelectAll();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// OKで確定した名前
        /// </summary>
        public string RenameLabel { get; private set; }
        #endregion

        #region メソッド
        /// <summary>
        /// ダイアログを指定したオーナーウィンドウと紐付けて表示し、戻り値としてダイアログの処理結果を返します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <returns>OKの場合は true</returns>
        public bool? ShowDialog(Window i_owner)
        {
            this.Owner = i_owner;
            // The owner is set before the window is shown, and removing the dialog from the
            // taskbar keeps it from appearing there as a separate window.
            this.ShowInTaskbar = false;
            CDtCommonUIControlsUtility.SetWindowStartupLocation(this, i_owner);

            // Calls the inherited parameterless Window.ShowDialog, not this overload; the result
            // is true only when the OK handler has set it, and false when the window is closed any
            // other way.
            return this.ShowDialog();
        }

        /// <summary>
        /// OKボタンで入力した名前を確定してダイアログを閉じます。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The text is taken as typed, even when it is empty; RenameLabel stays null if the
            // dialog closes any other way.
            this.RenameLabel = this.m_renameTextBox.Text;
            // Setting DialogResult on a modal window closes it, and the value becomes the return
            // value of ShowDialog.
            this.DialogResult = true;
        }
        #endregion
    }
}
