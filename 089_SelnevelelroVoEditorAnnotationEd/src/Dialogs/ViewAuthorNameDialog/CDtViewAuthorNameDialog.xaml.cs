/*
 * Window that holds a CDtViewAuthorNameDialogData in Data. When it loads, it focuses
 * AuthorNameTextBox with all of its text selected, and the OK button closes it with a true result.
 */
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ViewAuthorNameDialog
{
    public partial class CDtViewAuthorNameDialog : Window
    {
        /// <summary>
        /// データ
        /// </summary>
        public CDtViewAuthorNameDialogData Data { get; set; }

        public CDtViewAuthorNameDialog()
        {
            // Data is created before InitializeComponent, so it is already non-null when the XAML
            // is loaded.
            this.Data = new CDtViewAuthorNameDialogData();
            InitializeComponent();
        }

        /// <summary>
        /// 文字列を取得する（デバッグ用）
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, Data: {1}", base.ToString(), this.Data);
        }

        /// <summary>
        /// OKボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">引数</param>
        private void oKButton_Click(object i_sender, RoutedEventArgs i_args)
        {
            // Setting DialogResult closes a dialog that was opened with ShowDialog and makes
            // ShowDialog return true.
            this.DialogResult = true;
        }


        /// <summary>
        /// ダイアログLoadedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">引数</param>
        private void dialogLoadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Focusing the text box here raises GotKeyboardFocus, which selects its text.
            this.AuthorNameTextBox.Focus();
        }

        /// <summary>
        /// 作成者名テキストボックスキーボードフォーカスイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">キーボードフォーカス変更イベント引数</param>
        private void textBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // 全てのテキストを選択する
            this.AuthorNameTextBox.Select(0, 0);
            // SelectAll is queued on the dispatcher rather than called now, so it runs after the
            // current focus event has finished; the line above first clears any existing
            // selection.
            this.Dispatcher.BeginInvoke(new System.Action(this.AuthorNameTextBox.SelectAll), null);
            return;
        }
    }
}
