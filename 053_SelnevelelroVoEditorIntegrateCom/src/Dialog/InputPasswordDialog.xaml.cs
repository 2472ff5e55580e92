/*
 * Asks for a PDF file password in a window whose visible controls depend on the mode passed to the
 * constructor. Default and Open each show their own message plus the password label, while
 * OpenWithSelection shows its message and two radio buttons so the user can choose protection mode
 * instead. OK copies the typed password into Password and sets DialogResult to true; Cancel closes
 * without setting either, so Password stays null. Callers read UserSelection, Password and
 * DialogResult after the dialog returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// PDFファイルのパスワード入力ダイアログクラスです。
    /// </summary>
    public sealed partial class CDtInputPasswordDialog : Window
    {
        /// <summary>
        /// ダイアログ表示モードを定義します。
        /// </summary>
        public enum DtMode
        {
            /// <summary> デフォルトモード </summary>
            Default,

            /// <summary> ファイルを開くときのモード </summary>
            Open,

            /// <summary> ファイルを開くときのモードで、ユーザーの選択肢が表示されます </summary>
            OpenWithSelection
        }

        /// <summary>
        /// ユーザーの選択結果を表します。
        /// </summary>
        public enum DtUserSelection
        {
            /// <summary> パスワード入力 </summary>
            PasswordInput,

            /// <summary> プロテクションモード </summary>
            ProtectionMode
        }

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        public CDtInputPasswordDialog()
            : this(DtMode.Default)
        {
        }

        /// <summary>
        /// ダイアログ表示モードを指定して、初期化処理を行います。
        /// </summary>
        /// <param name="i_mode">ダイアログ表示モード</param>
        public CDtInputPasswordDialog(DtMode i_mode)
        {
            lock (s_lockObject)
            {
                // The mode is stored before InitializeComponent, and initializeControls reads it
                // afterwards to choose which controls to show.
                m_mode = i_mode;

                InitializeComponent();
            }

            CDtCommonUIControlsUtility.SetWindowStartupLocation(this, Owner);

            initializeControls();
        }

        /// <summary>
        /// ファイル名を取得または設定できます。
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                // Writes straight to the text box, which exists because the constructor always
                // runs InitializeComponent first.
                FileNameText.Text = _fileName;
            }
        }

        /// <summary>
        /// 入力されたパスワードを取得できます。
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }
        }

        /// <summary>
        /// ユーザーの選択結果を取得できます。
        /// </summary>
        public DtUserSelection UserSelection
        {
            get
            {
                var result = DtUserSelection.PasswordInput;

                // Outside OpenWithSelection the radio buttons are never shown, so the answer is
                // always PasswordInput; within it, only a checked ProtectionMode radio button
                // changes the answer.
                if (m_mode == DtMode.OpenWithSelection)
                {
                    if (true == this.Radio_ProtectionMode.IsChecked)
                    {
                        result = DtUserSelection.ProtectionMode;
                    }
                }

                return result;
            }
        }

        private void initializeControls()
        {
            switch (m_mode)
            {
                case DtMode.Open:
                    this.Message_Open.Visibility = Visibility.Visible;
                    this.Label_PasswordInputBox.Visibility = Visibility.Visible;
                    break;
                case DtMode.OpenWithSelection:
                    this.Message_OpenWithSelection.Visibility = Visibility.Visible;
                    this.Radio_InputPassword.Visibility = Visibility.Visible;
                    this.Radio_ProtectionMode.Visibility = Visibility.Visible;
                    break;

                // Any value other than Open and OpenWithSelection, including Default, falls here.
                default: //DtMode.Default
                    this.Message_Default.Visibility = Visibility.Visible;
                    this.Label_PasswordInputBox.Visibility = Visibility.Visible;
                    break;
            }
            this.PasswordInputBox.Focus();
        }

        private void oKButton_Click(object sender, RoutedEventArgs e)
        {
            // The password is copied only here, so it stays null unless OK was pressed.
            _password = PasswordInputBox.Password;
            DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            Close();
        }

        /// <summary>
        /// A mouse click focuses the box while the button is still down, so the selection is
        /// cleared here and MouseLeftButtonUp then selects everything if nothing was dragged;
        /// keyboard focus selects everything at once.
        /// </summary>
        private void FileNameText_GotFocus(object sender, RoutedEventArgs e)
        {
            // FileNameFieldをフォーカスするときのケース
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                // タブキーでフォーカスするときに入力文字を反転させます
                FileNameText.SelectAll();
            }
            else
            {
                // マウスのクリックで反転をキャンセルします
                FileNameText.Select(0, 0);
            }
        }

        private void FileNameText_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A drag that selected part of the text keeps that selection; a plain click that left
            // nothing selected becomes select-all.
            if (0 == FileNameText.SelectedText.Length)
            {
                FileNameText.SelectAll();
            }
        }

        private static object s_lockObject = new object();

        private DtMode m_mode;
        private string _fileName;
        private string _password;
    }
}
