/*
 * Modal window that asks whether to use an F-code/password and collects the password. The caller
 * passes an optional array whose first element, if it is a boxed bool, presets the checkbox.
 * ShowDialog then blocks until OK or cancel stores true or false in a DialogResult auto-property
 * that hides Window.DialogResult and closes the window; after that, UsePassword and Password are
 * read. While the checkbox is checked, OK is enabled only when the password box holds at least one
 * character; while it is unchecked, the password controls are disabled and OK is enabled.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    ///  FAX Fコード/パスワード入力ダイアログクラス
    /// </summary>
    public sealed partial class CDtFaxInputPasswordDialog : Window
    {
        #region Construct
        
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="i_ownerWindow">親ウインドウ</param>
        /// <param name="i_individualData">ダイアログ個々の情報</param>
        public CDtFaxInputPasswordDialog(Window i_ownerWindow, Object[] i_individualData)
        {
            InitializeComponent();

            DialogResult = false;

            CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow);

            // These are disabled up front because assigning UsePassword false below raises no
            // Unchecked event if the checkbox is already unchecked.
            m_passwordLabel.IsEnabled = false;
            m_passwordInputBox.IsEnabled = false;

            // ダイアログ固有の情報反映
            if (i_individualData != null)
            {
                // A boxed bool passes this test, while a null element or any other type leaves the
                // checkbox as loaded; the array must hold at least one element or the indexing
                // throws.
                if (i_individualData[0] is bool?)
                {
                    bool? usePassword = (bool?)i_individualData[0];
                    if (usePassword.HasValue)
                    {
                        // Fコード/パスワード使用
                        this.UsePassword = usePassword.Value;
                    }
                }
            }
            // ダイアログにフォーカスを設定する
            m_fCodePasswordCheckBox.Focus();
        }

        #endregion  // Construct

        /// <summary>
        ///  Fコード/パスワードを使用するかどうかを取得または設定する。
        /// </summary>
        public bool UsePassword 
        { 
            // Setting IsChecked raises the checkbox's Checked or Unchecked event only when the
            // value actually changes.
            set { m_fCodePasswordCheckBox.IsChecked = value; }
            // This throws InvalidOperationException if the checkbox is ever in the indeterminate
            // (null) state.
            get { return (m_fCodePasswordCheckBox.IsChecked.Value); }
        }
        
        /// <summary>
        ///  入力されたパスワードを取得する。
        /// </summary>
        public string Password
        {
            // This returns the typed text even when UsePassword is false.
            get { return m_passwordInputBox.Password; }
        }

        /// <summary>
        ///  ダイアログの戻り値を取得する。
        /// </summary>
        public bool? DialogResult
        {
            set;
            get;
        }

        /// <summary>
        ///  ダイアログを表示する。
        /// </summary>
        /// <returns>ダイアログの戻り値</returns>
        public new bool? ShowDialog()
        {
            bool? dialogResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                base.ShowDialog();
                dialogResult = this.DialogResult;
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }

            return dialogResult;
        }

        /// <summary>
        ///  OKボタン クリック時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        ///  キャンセルボタン クリック時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        ///  Fコード/パスワードチェックボックス CheckedもしくはUncheckedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void fcodeCheckBoxCheckedHandler(object sender, RoutedEventArgs e)
        {
            if (m_fCodePasswordCheckBox.IsChecked == true)
            {
                m_passwordLabel.IsEnabled = true;
                m_passwordInputBox.IsEnabled = true;

                // パスワードテキストボックスに入力されていない場合はOKボタンを押下不可として
                // ２回目以降の画面表示で入力後にOKボタンをクリックさせない
                m_okButton.IsEnabled = m_passwordInputBox.Password.Length > 0;
            }
            else
            {
                m_passwordLabel.IsEnabled = false;
                m_passwordInputBox.IsEnabled = false;

                // OKボタンを確実に押下可とするためTrueを設定する
                m_okButton.IsEnabled = true;
            }
        }

        /// <summary>
        ///  パスワード入力ボックス PasswordChangedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void passwordInputTextChangedHandler(object sender, RoutedEventArgs e)
        {
            // This runs on every change, so deleting the last character (Length 0) disables OK
            // again; it does not look at the checkbox state.
            m_okButton.IsEnabled = m_passwordInputBox.Password.Length > 0;
        }

        /// <summary>
        ///  ウインドウ ContentRenderedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void windowContentRenderedHandler(object sender, EventArgs e)
        {
            // This runs after the content is rendered and moves focus from the checkbox, which the
            // constructor focused, to the password box only when the password is in use.
            if (this.UsePassword == true)
            {
                m_passwordInputBox.Focus();
            }
        }
    }
}
