using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// Dialog for entering an authentication information within the DT.
    /// </summary>
    [CDtClassId(5, 2, 2)]
    public partial class CDtAccountAuthDialog : Window
    {
        #region Member variables

        /// <summary>
        /// Memory for cabinet id.
        /// </summary>
        private string m_cabinetId;

        /// <summary>
        /// Memory for cached authentication information in connector.
        /// </summary>
        private IDtAccount m_cache;

        /// <summary>
        /// Memory for user name on input dialog.
        /// </summary>
        private string m_inputUserName;

        /// <summary>
        /// Memory for password on input dialog.
        /// </summary>
        private string m_inputPassword;

        /// <summary>
        /// Memory for a domain name on input dialog.
        /// </summary>
        private string m_inputDomain;

        /// <summary>
        /// Memory for a information about the value on input dialog was edited.
        /// </summary>
        private bool m_isEdited;

        /// <summary>
        /// Memory for owner is WindowsFormsHost or not.
        /// </summary>
        private bool m_showInTaskBarAndActivateWindow;

        /// <summary>
        /// Memory for operating mode of this dialog.
        /// </summary>
        private DtAuthDialogOpenMode m_mode;

        /// <summary>
        /// Memory for initial state of the save password check box.
        /// </summary>
        private bool m_isSavePasswordChecked;

        #endregion

        #region Property

        /// <summary>
        /// セーブフラグを返します。
        /// </summary>
        public bool SavesInput { get; private set; }

        #endregion

        #region NativeStructures

        /// <summary>
        /// Win32 `FLASHWINFO` layout passed to `FlashWindowEx`; field order and types must match
        /// the native struct.
        /// </summary>
        private struct FLASHWINFO
        {
            public UInt32 cbSize;
            public IntPtr hwnd;
            public UInt32 dwFlags;
            public UInt32 uCount;
            public UInt32 dwTimeout;
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            internal static extern Int32 FlashWindowEx(ref FLASHWINFO pwfi);
        }

        /// <summary>
        /// Win32 flag values. Combined, they flash both the caption and the taskbar button until
        /// the window comes to the foreground.
        /// </summary>
        public const UInt32 FLASHW_ALL = 3;
        public const UInt32 FLASHW_TIMERNOFG = 12;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAccountAuthDialog" /> class.
        /// </summary>
        public CDtAccountAuthDialog()
            : this(DtAuthDialogOpenMode.None, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAccountAuthDialog" /> class.
        /// </summary>
        public CDtAccountAuthDialog(DtAuthDialogOpenMode i_mode, bool i_isSavePasswordChecked)
        {
            // Fields are stored before `InitializeComponent`, and handlers are attached after it,
            // because the named controls exist only once `InitializeComponent` has run.
            m_mode = i_mode;
            m_isSavePasswordChecked = i_isSavePasswordChecked;
            InitializeComponent();
            Resources.MergedDictionaries.Add(CDtLibraryUIWrapper.GlossaryResource);
            Loaded += thisLoaded;
            userNameTextBox.TextChanged += textChanged;
            passwordTextBox.PasswordChanged += textChanged;
            savePasswordCheckBox.Checked += savePasswordCheckChanged;
            savePasswordCheckBox.Unchecked += savePasswordCheckChanged;
            okButton.Click += okButtonClicked;
        }

        #endregion

        #region Event Processing

        /// <summary>
        /// ロード処理
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">登録フラグ</param>
        private void thisLoaded(object sender, RoutedEventArgs e)
        {
            // Runs during `ShowDialog`, so `m_cabinetId`, `m_cache` and the owner flag set by
            // `ShowAuthDialog` are already in place.
            initializeWindow();
            if (m_showInTaskBarAndActivateWindow)
            {
                ShowInTaskbar = true;
                FLASHWINFO flashWindow = default(FLASHWINFO);
                flashWindow.cbSize = Convert.ToUInt32(Marshal.SizeOf(flashWindow));
                flashWindow.hwnd = new WindowInteropHelper(this).Handle;
                flashWindow.dwFlags = FLASHW_TIMERNOFG | FLASHW_ALL;
                // `uCount` is ignored while the no-foreground timer flag is set; flashing
                // continues until the window is activated.
                flashWindow.uCount = 10;
                flashWindow.dwTimeout = 0;
                var result = NativeMethods.FlashWindowEx(ref flashWindow);
                // Only a nonzero return value is logged.
                if (result != 0)
                {
                    CDtConnectorThereforeAuth.s_logger.LogComment(15u, "FlashWindowEx. at {0}: [Result] {1}", GetType().Name + "." + CIwLogger.GetMethodName(), result);
                }
            }
        }

        /// <summary>
        /// テキストボックスイベント処理
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">登録フラグ</param>
        private void textChanged(object sender, RoutedEventArgs e)
        {
            m_isEdited = true;
            // OK is enabled only when both boxes hold text. Prefilling from the cache therefore
            // enables it, overriding the false set at the start of `initializeWindow`.
            okButton.IsEnabled = (userNameTextBox.Text.Length > 0) && (passwordTextBox.Password.Length > 0);
        }

        /// <summary>
        /// OKボタンイベント処理
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">登録フラグ</param>
        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            CDtConnectorThereforeAuth.s_logger.LogFunctionStart(CIwLogger.GetMethodName(), "Operated Dialog = [{0}], Save Password =[{1}]", Title, SavesInput);
            try
            {
                // Fields must be captured before `Close`, since `GetInputAccount` reads the stored
                // fields after the dialog has gone.
                preserveInput();
                DialogResult = true;
                Close();
            }
            finally
            {
                CDtConnectorThereforeAuth.s_logger.LogFunctionEnd(CIwLogger.GetMethodName(), "Operated Dialog = [{0}]", Title);
            }
        }

        /// <summary>
        /// Save Passwordのイベント処理
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">登録フラグ</param>
        private void savePasswordCheckChanged(object sender, RoutedEventArgs e)
        {
            CDtConnectorThereforeAuth.s_logger.LogFunctionStart(CIwLogger.GetMethodName(), "Operated Dialog = [{0}]", Title);
            // An unchecked or disabled box yields false. This handler runs only on a change, so
            // `SavesInput` stays at its default of false when the box starts and remains
            // unchecked.
            SavesInput = savePasswordCheckBox.IsEnabled && (bool)savePasswordCheckBox.IsChecked;
            CDtConnectorThereforeAuth.s_logger.LogFunctionEnd(CIwLogger.GetMethodName(), "Operated Dialog = [{0}], Save Password =[{1}]", Title, SavesInput);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <param name="i_cabinetId">CASキャビネットID</param>
        /// <param name="i_cache">CASキャビネットアカウント情報</param>
        /// <param name="i_owner">オーナーデータ</param>
        public bool ShowAuthDialog(string i_cabinetId, IDtAccount i_cache, object i_owner)
        {
            try
            {
                CDtConnectorThereforeAuth.s_logger.LogLocalFunctionStart(CIwLogger.GetMethodName());
                if (string.IsNullOrEmpty(i_cabinetId))
                {
                    // The cabinet id is required because it is formatted into the label and stored
                    // in any new account.
                    throw CDtArgumentException.NewInstance("Expected i_cabinetID isn't null or empty, but not.");
                }

                m_cabinetId = i_cabinetId;
                m_cache = i_cache;
                // The owner must be set before `ShowDialog`, as the modal window takes its owner
                // when shown.
                setOwner(i_owner);
                try
                {
                    var result = ShowDialog();
                    // `ShowDialog` returns a nullable bool. It is true only when `okButtonClicked`
                    // set `DialogResult`; closing by other means gives false.
                    return (bool)result;
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    // A bad native owner handle surfaces here as a `Win32Exception` and is
                    // rethrown as an argument error.
                    throw CDtArgumentException.NewInstance("OwnerHandle is invalid.", e);
                }
                finally
                {
                    Close();
                }
            }
            finally
            {
                CDtConnectorThereforeAuth.s_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Get Input user information.
        /// </summary>
        /// <returns>Cabinet user's information.</returns>
        public IDtAccount GetInputAccount()
        {
            IDtAccount account = null;
            // Returns the cache object itself when the user changed nothing. After any edit, a new
            // account is built from the parsed input, even if the text was typed back to the
            // cached values.
            if ((m_cache != null) && !m_isEdited)
            {
                 account = m_cache;
            }
            else
            {
                account = new CDtCabinetAccount(m_cabinetId, m_inputUserName, m_inputPassword, m_inputDomain);
            }

            return account;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// オーナーをセットします。
        /// </summary>
        /// <param name="i_owner">オーナーオブジェクト</param>
        private void setOwner(object i_owner)
        {
            // An int is treated as a native window handle and set through `WindowInteropHelper`;
            // WPF `Owner` accepts only a `Window`.
            if (i_owner is int)
            {
                // ウィンドウハンドルを使ったショーダイアログの時にオーナーを生成。
                new WindowInteropHelper(this).Owner = new IntPtr((int)i_owner);
            }
            else
            {
                Window owner = i_owner as Window;
                if (owner != null)
                {
                    // ダイアログのOwnerの設定
                    try
                    {
                        Owner = owner;
                    }
                    catch (System.InvalidOperationException e)
                    {
                        // ウィンドウが無効な状態
                        CDtConnectorThereforeAuth.s_logger.LogErrorException(e);
                        // Assigning `Owner` fails with this exception when the given window is in
                        // a state that cannot own the dialog. The dialog then stands alone and is
                        // made visible through the taskbar instead.
                        m_showInTaskBarAndActivateWindow = true;
                    }
                }
                else
                {
                    // オーナーがWinformsHostの時。
                    m_showInTaskBarAndActivateWindow = true;
                }
            }
        }

        /// <summary>
        /// キャビネット認証ダイアログウィンドウを初期化する。
        /// </summary>
        private void initializeWindow()
        {
            okButton.IsEnabled = false;
            userNameTextBox.Focus();
            // The label's XAML text serves as the composite format string, with the cabinet id
            // substituted for its placeholder.
            var CabinetIdLabelText = cabinetIdLabel.Text;
            cabinetIdLabel.Text = string.Format(CultureInfo.InvariantCulture, CabinetIdLabelText, m_cabinetId);

            // In forced-empty mode the cache is not shown. `GetInputAccount` still returns it
            // unless the user edits a field.
            bool isForceEmptyDialogMode = ((m_mode & DtAuthDialogOpenMode.FORCE_EMPTY_DIALOG) == DtAuthDialogOpenMode.FORCE_EMPTY_DIALOG);
            bool isChecked = m_isSavePasswordChecked;
            if ((m_cache != null) && (!isForceEmptyDialogMode))
            {
                if (string.IsNullOrEmpty(m_cache.Domain))
                {
                    userNameTextBox.Text = m_cache.UserName;
                }
                else
                {
                    userNameTextBox.Text = m_cache.Domain + Path.DirectorySeparatorChar + m_cache.UserName;
                }
                passwordTextBox.Password = m_cache.Password;
                // Prefilling from the cache checks "save" regardless of the constructor's initial
                // value.
                isChecked = true;
            }
            else
            {
                userNameTextBox.Clear();
                passwordTextBox.Clear();
            }

            // A disabled box is forced unchecked, so `savePasswordCheckChanged` always yields
            // false for it.
            if ((m_mode & DtAuthDialogOpenMode.SAVE_CHECKBOX_DISABLE) == DtAuthDialogOpenMode.SAVE_CHECKBOX_DISABLE)
            {
                savePasswordCheckBox.IsEnabled = false;
                savePasswordCheckBox.IsChecked = false;
            }
            else
            {
                savePasswordCheckBox.IsChecked = isChecked;
            }

            // Must run last to undo the `textChanged` calls raised by setting the box contents
            // above.
            m_isEdited = false;
        }

        /// <summary>
        /// ユーザー名をドメインとユーザー名に分割する。
        /// </summary>
        private void preserveInput()
        {
            var splitUserName = Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture);
            // The text is trimmed and then split on the directory separator, which is a backslash
            // on Windows.
            var splitArray = userNameTextBox.Text.Trim().Split(splitUserName.ToCharArray()[0]);
            if (splitArray.Length > 2)
            {
                // With more than one separator, only the first part is the domain and the rest is
                // rejoined. For example, "a\b\c" gives domain "a" and user "b\c".
                m_inputDomain = splitArray[0];
                m_inputUserName = string.Join(splitUserName, splitArray, 1, splitArray.Length - 1);
            }
            else if (splitArray.Length == 2)
            {
                m_inputDomain = splitArray[0];
                m_inputUserName = splitArray[1];
            }
            else
            {
                m_inputDomain = string.Empty;
                // With no separator, the domain is empty and the whole text is the user name; an
                // empty box gives an empty user name.
                m_inputUserName = splitArray[0];
            }

            m_inputPassword = passwordTextBox.Password;
        }

        #endregion
    }
}
