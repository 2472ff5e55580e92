/*
 * A modal window that asks for a password and makes it available through Password after OK. Like
 * the output address dialog, it hides Window's DialogResult and ShowDialog with its own members.
 * The constructor sets its own result to false, and the OK handler sets it to true.
 */
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// パスワード入力画面のDialogです。
    /// </summary>
    public sealed partial class CDtOutputPasswordDialog : Window
    {
        /// <summary>
        /// パスワード
        /// </summary>
        private string m_password;

        /// <summary>
        /// <para>パスワード入力ダイアログのインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="i_ownerWindow">
        /// 親Window(Owner)
        /// </param>
        public CDtOutputPasswordDialog(Window i_ownerWindow)
        {
            InitializeComponent();

            // Sets the class's own DialogResult; Cancel leaves it unchanged, so a cancel keeps
            // false.
            this.DialogResult = false;

            CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow, null, null);

            m_passwordInputBox.Focus();
        }

        /// <summary>
        /// パスワード
        /// </summary>
        public string Password
        {
            get
            {
                // Null until OK is pressed; Cancel leaves it null.
                return m_password;
            }
        }

        /// <summary>
        /// ダイアログが閉じられた時点の結果ステータス値を取得または設定する
        /// </summary>
        public new bool? DialogResult { get; set; }

        /// <summary>
        /// モーダル ダイアログを表示し、ダイアログの結果値を返す
        /// </summary>
        /// <returns>ダイアログの結果値</returns>
        public new bool? ShowDialog()
        {
            bool? dialogResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Returns what base.ShowDialog returns once the window closes; the log below
                // records the class's own DialogResult separately.
                dialogResult = base.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);

                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }

            return dialogResult;
        }
        #region イベントハンドラ

        /// <summary>
        /// OKボタン押下時に発生するイベント
        /// </summary>
        /// <param name="sender">
        /// イベント発生元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントパラメータ
        /// </param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The text is read before Close, while the password box still holds it.
            m_password = m_passwordInputBox.Password;

            this.DialogResult = true;
            Close();
        }

        /// <summary>
        /// 取消ボタン押下時に発生するイベント
        /// </summary>
        /// <param name="sender">
        /// イベント発生元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントパラメータ
        /// </param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Does not touch DialogResult, which keeps the false set in the constructor.
            Close();
        }
        #endregion
    }
}
