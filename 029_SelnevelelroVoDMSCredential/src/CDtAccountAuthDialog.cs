using System;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Runtime.InteropServices;

using Selnevel.elroVo.DMS.Exception;
using System.Reflection;
using System.Windows.Interop;

namespace Selnevel.elroVo.DMS.Credential
{
    /// <summary>
    ///     <para>
    ///         This class offers a dialog in order to authenticate DMS logging in.
    ///     </para>
    /// </summary>
	public partial class CDtAccountAuthDialog : Window
	{
        /// <summary>Store the current cabinet ID</summary>
        private string m_cabinetId;
        /// <summary>Store the cache account</summary>
        private IDtAccount m_cache;
        /// <summary>Store new user name</summary>
        private string m_inputUserName;
        /// <summary>Store new password</summary>
        private string m_inputPassword;
        /// <summary>Store new domain</summary>
        private string m_inputDomain;
        /// <summary>Whether the user has edited input</summary>
        private bool m_isEdited;
        /// <summary>Need to show the auth dialog in taskbar and activate</summary>
        private bool m_showInTaskBarAndActivateWindow;
        /// <summary>Which behavior of controls</summary>
        private DtAuthDialogOpenMode m_mode;
        /// <summary>Initial value of the Save Password checkbox</summary>
        private bool m_isSavePasswordChecked;

        /// <summary>This constructor initializes a new instance of CDtAccountAuthDialog</summary>
        public CDtAccountAuthDialog()
            : this(DtAuthDialogOpenMode.None, false) { }
        /// <summary>
        /// <para>
        ///     This constructor initializes a new instance of CDtAccountAuthDialog with specified dialog open mode
        ///     and substitutes for restored value of a Save Password checkbox.
        /// </para>
        /// </summary>
        /// <param name="i_mode">Specify which behavior of controls used in the Auth dialog from DtAuthDialogOpenMode</param>
        /// <param name="i_isSavePasswordChecked">Initial value of Save Password Checkbox (True or False).</param>
        public CDtAccountAuthDialog(DtAuthDialogOpenMode i_mode, bool i_isSavePasswordChecked)
        {
            // Store the mode of the login dialog controls
            m_mode = i_mode;
            m_isSavePasswordChecked = i_isSavePasswordChecked;

            // Controls exist only after InitializeComponent, so the handlers are wired after it.
            // Initial XAML values therefore do not fire them.
            InitializeComponent();

            // Merge in UI glossary
            this.Resources.MergedDictionaries.Add(CDtLibraryUIWrapper.GlossaryResource);

            // Add handlers
            this.Loaded += thisLoaded;
            userNameTextBox.TextChanged += textChanged;
            passwordTextBox.PasswordChanged += textChanged;
            savePasswordCheckBox.Checked += savePasswordCheckChanged;
            savePasswordCheckBox.Unchecked += savePasswordCheckChanged;
            okButton.Click += okButtonClicked;
		}

        /// <summary>
        ///     <para>
        ///         Whether this dialog saves a password or not.
        ///     </para>
        /// </summary>
        public bool SavesInput { get; private set;}

        /// <summary>
        ///     <para>
        ///         Opens this dialog.
        ///     </para>
        /// </summary>
        /// <param name="i_cabinetId">Cabinet name to connect</param>
        /// <param name="i_cache">The cache of an authentication on memory</param>
        /// <param name="i_owner">window owner of a connect(login) dialog</param>
        /// <returns>Whether the user inputs from this dialog</returns>
        public bool ShowAuthDialog(string i_cabinetId, IDtAccount i_cache, Object i_owner)
        {
            if (string.IsNullOrEmpty(i_cabinetId))
            {
                // The cabinet ID fills the label and is passed into every newly built account, so
                // it cannot be empty.
                throw CDtArgumentException.NewInstance("Expected i_cabinetID isn't null or empty, but not.");
            }

            // Store to fields
            m_cabinetId = i_cabinetId;
            m_cache = i_cache;

            // Set owner Window
            setOwner(i_owner);

            try
            {
                // Open this dialog with modal
                return (bool)ShowDialog();
            } catch (System.ComponentModel.Win32Exception e) {
                // A Win32Exception from ShowDialog is reported as a bad owner handle, since only a
                // handle set through WindowInteropHelper is passed unchecked.
                throw CDtArgumentException.NewInstance("OwnerHandle is invalid.", e);
            }
            finally
            {
                // Close this dialog once ShowDialog is closed
                this.Close();
            }
        }

        /// <summary>Set owner Window from argument object.</summary>
        /// <param name="owner">owner of this auth dialog. if null, the dialog will shown in taskbar.</param>
        private void setOwner(Object owner)
        {
            // Only a boxed int is taken as a native owner handle. Any other object that is not a
            // Window, including null, leaves the dialog unowned and shown in the taskbar.
            if (owner is int)
            {
                // ハンドル値整数を指定された場合
                var g = new WindowInteropHelper(this);
                g.Owner = new IntPtr((int)owner);
            }
            else
            {
                Window ownerWindow = owner as System.Windows.Window;
                if (ownerWindow != null)
                {
                    try
                    {
                        // WPF throws InvalidOperationException when the owner window has not been
                        // shown yet. The dialog then opens unowned and flashes instead of failing.
                        this.Owner = ownerWindow;
                    }
                    catch (InvalidOperationException e)
                    {
                        CDtConnectorCredential.s_logger.LogErrorException(e);
                        m_showInTaskBarAndActivateWindow = true;
                    }
                }
                else
                {
                    m_showInTaskBarAndActivateWindow = true;
                }
            }
        }

        /// <summary>
        ///     <para>
        ///         Returns the account that the user input from this dialog.
        ///     </para>
        /// </summary>
        /// <returns>The cached account if the user did not edit the input, otherwise a new account from the input</returns>
        public IDtAccount GetInputAccount()
        {
            IDtAccount account = null;
            // Without a cache, or after any edit, the account is always built from the typed
            // input. Before OK is clicked, those input fields are still null.
            if (m_cache != null && m_isEdited == false)
            {
                /*
                 *  Use the cache account: No inputs from login dialog
                 *
                 *      When creating an instance by deserializing
                 *          1. Using the cache account
                 *      When creating an instance from environment variable
                 *          1. Using the cache account
                 */
                account = m_cache;
            }
            else
            {
				/*
                 *  Create an account from a new input string
                 *
                 *      When creating an instance by specifying the account
                 *          1. Using inputted string from this login dialog
                 */
				account = new CDtCabinetAccount(m_cabinetId, m_inputUserName, m_inputPassword, m_inputDomain);
            }
            return account;
        }

        /// <summary>
        ///     <para>
        ///         Initializes items in this dialog.
        ///     </para>
        /// </summary>
        private void initializeWindow()
        {
            // Initialize OK button
            this.okButton.IsEnabled = false;
            this.userNameTextBox.Focus();

            // Initialize the text
            String base_string = this.cabinetIdLabel.Text as string;
            // The label text from XAML is used as a format string with the cabinet ID as {0}.
            this.cabinetIdLabel.Text = string.Format(CultureInfo.InvariantCulture, base_string, m_cabinetId);

            // Initialize the user name text box and password text box
            bool forced_empty_dialog = (m_mode.HasFlag(DtAuthDialogOpenMode.FORCE_EMPTY_DIALOG) == true);

            bool saveCheckState = this.m_isSavePasswordChecked;
            if ((m_cache != null) && (!forced_empty_dialog))
            {
                // If domain isn't exist, shows the user name without domain
                if (string.IsNullOrEmpty(m_cache.Domain))
                {
                    this.userNameTextBox.Text = m_cache.UserName;
                }
                else
                {
                    this.userNameTextBox.Text = m_cache.Domain + Path.DirectorySeparatorChar + m_cache.UserName;
                }

                this.passwordTextBox.Password = m_cache.Password;
                // A prefilled cached account always starts with Save Password checked, overriding
                // the constructor value.
                saveCheckState = true;
            }
            else
            {
                this.userNameTextBox.Clear();
                this.passwordTextBox.Clear();
            }

            if (m_mode.HasFlag(DtAuthDialogOpenMode.SAVE_CHECKBOX_DISABLE))
            {
                // IsEnabled is cleared before IsChecked, so any Unchecked event computes
                // SavesInput as false.
                this.savePasswordCheckBox.IsEnabled = false;
                this.savePasswordCheckBox.IsChecked = false;
            }
            else
            {
                this.savePasswordCheckBox.IsChecked = saveCheckState;
            }

            // Assigning Text and Password above raises textChanged, which sets m_isEdited. It is
            // reset here, after the prefill, so that an untouched prefilled dialog still returns
            // the cached account from GetInputAccount.
            m_isEdited = false;
        }

        /// <summary>
        ///     <para>
        ///         The event handler for this dialog's ready to show.
        ///     </para>
        /// </summary>
        /// <param name="sender">Event Source</param>
        /// <param name="e">Event parameter</param>
        private void thisLoaded(object sender, RoutedEventArgs e)
        {
            // ダイアログを初期化
            initializeWindow();

            // Show in taskbar and flash the window when it has no owner
            if (m_showInTaskBarAndActivateWindow)
            {
                // The XAML sets ShowInTaskbar to False, so only an unowned dialog gets a taskbar
                // button to flash.
                this.ShowInTaskbar = true;
                FLASHWINFO fwinfo = new FLASHWINFO();
                fwinfo.cbSize = Convert.ToUInt32(Marshal.SizeOf(fwinfo));//構造体サイズ
                fwinfo.hwnd = new WindowInteropHelper(this).Handle; //アクティベートするWindowのハンドル
                // Flashes both the caption and the taskbar button, and keeps flashing until the
                // window comes to the foreground.
                fwinfo.dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG;//点滅動作定義
                fwinfo.dwTimeout = 0;                           // 単位ミリ秒。０はデフォルト値で点滅
                fwinfo.uCount = 10;                             // 点滅回数
                int res = NativeMethods.FlashWindowEx(ref fwinfo); // Windowを点滅させる。
                // FlashWindowEx returns whether the window was active before the call, not whether
                // flashing worked. Nonzero is only logged.
                if (res != 0)
                {
                    CDtConnectorCredential.s_logger.LogComment(
                        15u,
                        "FlashWindowEx. at {0}: [Result] {1}",
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                        MethodBase.GetCurrentMethod().Name, res);
                }
            }
        }

        /// <summary>Published flashwindow constant value</summary>
        public const uint FLASHW_ALL = 3;
        /// <summary>Published flashwindow constant value</summary>
        public const uint FLASHW_TIMERNOFG = 12;

        /// <summary>
        /// flashwindowで使用する構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct FLASHWINFO
        {
            /// <summary>
            /// Field order and types must match the native FLASHWINFO layout, and cbSize must equal
            /// its marshalled size.
            /// </summary>
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll", EntryPoint = "FlashWindowEx")]
            internal static extern int FlashWindowEx(ref FLASHWINFO pwfi);
        }
		
        /// <summary>
        ///     <para>
        ///         The event handler for this dialog's text changed value.
        ///     </para>
        /// </summary>
        /// <param name="sender">Event Source</param>
        /// <param name="e">Event parameter</param>
        private void textChanged(object sender, RoutedEventArgs e)
        {
            // Edited
            m_isEdited = true;

            // Each text box has input?
            this.okButton.IsEnabled = (userNameTextBox.Text.Length > 0) && (passwordTextBox.Password.Length > 0);
        }

        /// <summary>
        ///     <para>
        ///         The event handler for clicking OK-button.
        ///     </para>
        /// </summary>
        /// <param name="sender">Event Source</param>
        /// <param name="e">Event parameter</param>
        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            CDtConnectorCredential.s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}], Save Password =[{1}]", this.Title, this.SavesInput);
            try
            {
                // Preserves the input values
                preserveInput();
                // The dialog result of OK button
                this.DialogResult = true;

                // Close the dialog
                Close();
            }
            finally
            {
                CDtConnectorCredential.s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        ///     <para>
        ///         The event handler for this dialog's save checked(unchecked).
        ///     </para>
        /// </summary>
        /// <param name="sender">Event Source</param>
        /// <param name="e">Event parameter</param>
        private void savePasswordCheckChanged(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked only fire for true and false, so IsChecked has a value here. A
            // disabled checkbox never saves.
            this.SavesInput = savePasswordCheckBox.IsEnabled && savePasswordCheckBox.IsChecked.Value;
        }

        /// <summary>
        ///     <para>
        ///         Preserves input values to member fields.
        ///     </para>
        /// </summary>
        private void preserveInput()
        {
            char pathDelimiter = Path.DirectorySeparatorChar;
            string delimiter = pathDelimiter.ToString(CultureInfo.InvariantCulture);
            string[] splits = this.userNameTextBox.Text.Trim().Split(pathDelimiter);
            if (splits.Length > 2)
            {
                this.m_inputDomain = splits[0];
                // More than one separator keeps only the first part as the domain and joins the
                // rest back as the user name. For example, "a\b\c" gives domain "a" and user
                // "b\c".
                this.m_inputUserName = string.Join(delimiter, splits, 1, splits.Length - 1);
            }   
            else if (splits.Length == 2)
            {
                this.m_inputDomain = splits[0];
                this.m_inputUserName = splits[1];
            }
            else
            {
                // A user name without a separator gets an empty domain rather than null.
                this.m_inputDomain = string.Empty;
                this.m_inputUserName = splits[0];
            }

            
            // The password is kept as typed, whereas the user name is trimmed.
            this.m_inputPassword = this.passwordTextBox.Password;
        }
	}
}
