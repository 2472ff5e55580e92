/*
 * Dialog that collects a PDF password. In entry mode it shows a second confirmation box; in
 * confirm mode it shows a single box with a different title and message. Pressing OK copies both
 * boxes into fields exposed through Password and PasswordConfirm and sets DialogResult to true;
 * Cancel only closes the window. Both values stay null unless OK was pressed, and the two are not
 * compared here.
 */
using System.Windows;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
	/// PDFパスワード設定画面
	/// </summary>
	public sealed partial class CDtOutputPasswordDialog : System.Windows.Window
    {
        #region Privateメンバ変数定義

        /// <summary>
        /// 決定ボタン押下時の設定値：文字列
        /// </summary>
        private string m_password;

        /// <summary>
        /// 決定ボタン押下時の設定値：確認用文字列
        /// </summary>
        private string m_passwordConfirm;

        #endregion

        #region Publicメンバ変数定義

        /// <summary>
        /// 決定ボタン押下時の設定値：パスワード
        /// </summary>
        public string Password
        {
            get
            {
                // Null until OK is pressed, and empty if the box was left blank.
                return m_password;
            }
        }
        /// <summary>
        /// 決定ボタン押下時の設定値：確認用パスワード
        /// </summary>
        public string PasswordConfirm
        {
            get
            {
                return m_passwordConfirm;
            }
        }
        #endregion

        #region Privateメンバ定数定義
        // ログ出力用
        private static CIwLogger s_logger = CIwLogManager.GetLogger("GDT");
        private const string s_moduleId = "GDT";
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputPasswordDialog(bool i_isConform)
        {
            s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            InitializeComponent();

            // 確認モードの場合は確認用の入力欄を非表示にする
            if (true == i_isConform)
            {
                // With i_isConform true only one box remains, and resource texts replace the title
                // and the message.
                this.Title = Application.Current.FindResource(@"GL_GDT_0023_0002") as string;
                this.m_passwordMessage.Text = Application.Current.FindResource(@"GL_GDT_0023_0004") as string;
                this.m_passwordLabelConfirm.Visibility = System.Windows.Visibility.Collapsed;
                this.m_passwordInputBoxConfirm.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Puts the caret in the first password box.
            this.m_passwordInputBox.Focus();

            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// OKボタン押下イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

            this.m_password = this.m_passwordInputBox.Password;
            // In confirm mode the confirm box is hidden but still read, so PasswordConfirm holds
            // whatever that box contains.
            this.m_passwordConfirm = this.m_passwordInputBoxConfirm.Password;

            // Setting DialogResult only works when the dialog was opened with ShowDialog;
            // otherwise WPF throws InvalidOperationException. It also makes ShowDialog return
            // true.
            this.DialogResult = true;
            this.Close();

            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// キャンセルボタン押下イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            // DialogResult is not set, so ShowDialog returns false and both properties stay null.
            this.Close();
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }
        #endregion
    }
}
