/*
 * A WPF logon dialog that collects an ID and password, plus a logon domain for domain-based
 * authentication, and hands them to the custom menu button's LoginDevice call. The constructor
 * unpacks the button and the authentication type array from the dialog data, and the first entry's
 * type chooses between a seven-digit department ID layout and a domain list. The OK handler sets
 * Result to Retry, closes the window, checks the input lengths, then logs in and sets OK or No
 * from the outcome. Window closing and the Cancel button both end in deviceLogonDialogClose, which
 * keeps OK, Retry and Cancel and maps any other result to Cancel.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Reflection;
using System.ServiceModel;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Dialog
{
    using Selnevel.elroVo.Backend.CustomMenu;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Resource;
    using Selnevel.elroVo.Library.UI;

    public sealed partial class CDtDeviceLogonDialog : CDtDialogBase
    {
        /// <summary>
        /// カスタムメニューボタン
        /// </summary>
        private CDtCustomMenuButton m_customMenuButton = null;

        /// <summary>
        /// 配信サーバの認証情報格納配列
        /// </summary>
        private CDtDeviceAuthType[] m_deviceAuthTypes = null;

        /// <summary>
        /// DEPARTMENT ID入力最大値
        /// </summary>
        private const int DEPT_ID_INPUT_MAX_LENGTH = 7;

        /// <summary>
        /// 認証タイプ
        /// </summary>
        private AuthTypes m_authType = AuthTypes.ADFS;

        /// <summary>
        /// キャンセルボタンプロパティ
        /// </summary>
        public System.Windows.Controls.Button CancelButton
        {
            get { return m_cancelButton; }
        }

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        /// <param name="i_dialogData">ダイアログに渡すデータ</param>
        /// <remarks>ここで初期化処理を行ってください</remarks>
        public CDtDeviceLogonDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The try/finally writes the end log entry even when InitializeComponent or the
            // unpacking below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The shared dictionary is merged before InitializeComponent, so resources that
                // the markup looks up can resolve while it loads.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                InitializeComponent();

                // Closed fires on every close path, including the window's own close control, so
                // the result is normalized whichever way the dialog ends.
                this.Closed += new EventHandler(deviceLogonDialogClosedEventHandler);

                // IndividualData is read as an object array with the menu button at index 0 and
                // the authentication types at index 1; any other shape leaves both fields at their
                // defaults and skips all control setup below.
                object[] shareDataList = (i_dialogData != null) ? i_dialogData.IndividualData as object[] : null;
                if (shareDataList != null)
                {
                    // A wrong type at this slot yields null through the as cast, and the field
                    // then stays null.
                    CDtCustomMenuButton tmpCustomMenuButton = shareDataList[0] as CDtCustomMenuButton;
                    if (tmpCustomMenuButton != null)
                    {
                        m_customMenuButton = tmpCustomMenuButton;
                    }

                    CDtDeviceAuthType[] tmpDeviceAuthTypes = shareDataList[1] as CDtDeviceAuthType[];
                    if (tmpDeviceAuthTypes != null)
                    {
                        m_deviceAuthTypes = tmpDeviceAuthTypes;
                    }

                    // Only the first element is read before the break; an empty array leaves the
                    // ADFS default in place.
                    foreach (CDtDeviceAuthType deviceAuth in m_deviceAuthTypes)
                    {
                        m_authType = deviceAuth.authType;
                        break;
                    }

                    // AuthTypes.None switches to department ID mode: the labels come from other
                    // resource keys, both boxes take at most seven characters, and the domain
                    // controls are hidden.
                    if (m_authType == AuthTypes.None)
                    {
                        m_idTextLabel.Content = this.TryFindResource("GL_SND_0005_0008");
                        m_passwordTextLabel.Content = this.TryFindResource("GL_SND_0005_0009");

                        m_idTextBox.MaxLength = DEPT_ID_INPUT_MAX_LENGTH;
                        // Turning the input method off on the ID box keeps entry direct, so IME
                        // composition is not used for the ID.
                        System.Windows.Input.InputMethod.SetIsInputMethodEnabled(m_idTextBox, false);
                        m_passwdTextBox.MaxLength = DEPT_ID_INPUT_MAX_LENGTH;
                        // Hidden keeps the controls' layout space, so the rest of the dialog does
                        // not shift.
                        m_logonDomainLabel.Visibility = Visibility.Hidden;
                        m_logonDomainComboBox.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // One item is added per authentication type in array order, so index 0
                        // selects the domain of the same first entry whose type was taken above.
                        m_logonDomainComboBox.Items.Clear();
                        foreach (CDtDeviceAuthType deviceAuth in m_deviceAuthTypes)
                        {
                            System.Windows.Controls.ComboBoxItem domainItem = new System.Windows.Controls.ComboBoxItem();
                            domainItem.Content = deviceAuth.domain;
                            m_logonDomainComboBox.Items.Add(domainItem);
                        }

                        m_logonDomainComboBox.SelectedIndex = 0;
                    }

                    m_idTextBox.Focus();
                }
            }
            finally
            {
                // The end log records which authentication type the constructor settled on.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "AuthType={0}", this.m_authType);
            }
        }

        #region イベントハンドラ

        /// <summary>
        /// ウィンドウの表示完了通知（RoutedEventHandlerに対応）
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">発行イベントに付加されているデータ</param>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// ウィンドウの閉じる直前の通知（CancelEventHandlerに対応）
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">発行イベントに付加されているデータ</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {

        }
        #endregion


        /// <summary>
        /// IDテキストボックスの入力完了通知
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">発行イベントに付加されているデータ</param>
        private void idTextChangedEventHandler(object sender, RoutedEventArgs e)
        {
            // OK is enabled only while the ID box has text; an empty password is still accepted.
            if (!string.IsNullOrEmpty(m_idTextBox.Text))
            {
                m_okButton.IsEnabled = true;
            }
            else
            {
                m_okButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// ログインOKボタンの押下通知
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">発行イベントに付加されているデータ</param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // A new result object does not carry Yes, so the login below runs unless a length
                // message is shown and answered Yes.
                CDtMessageBoxResultData resultData = new CDtMessageBoxResultData();

                // Retry is set before Close so the Closed handler keeps it instead of mapping it
                // to Cancel. Success later sets OK, and a lockout or other SOAP fault sets No.
                this.Result = DtBrowserDialogResult.Retry;

                //閉じる
                Close();

                // Length limits are checked only for domain-based types; in department ID mode the
                // box MaxLength already caps the input.
                if (AuthTypes.None != m_authType)
                {
                    // StringInfo counts text elements rather than UTF-16 units, so an emoji stored
                    // as a surrogate pair counts as one character against the limit, not two.
                    if (new System.Globalization.StringInfo(m_idTextBox.Text).LengthInTextElements > CDtSBSettingCredentialConstants.ID_PASSWARD_MAX_LENGTH)
                    {
                        resultData = CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0012",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                    }

                    // The password is checked only when the ID message was not shown or not
                    // answered Yes, so at most one length message appears.
                    if (resultData.MessageResult != DtMessageResult.Yes)
                    {
                        if (new System.Globalization.StringInfo(m_passwdTextBox.Password).LengthInTextElements > CDtSBSettingCredentialConstants.ID_PASSWARD_MAX_LENGTH)
                        {
                            resultData = CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0013",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("002")));
                        }
                    }
                }

                // When a length message was answered Yes, nothing more happens and Result stays
                // Retry.
                if (resultData.MessageResult != DtMessageResult.Yes)
                {
                    string id = string.Empty;
                    string domain = string.Empty;

                    if (AuthTypes.None == m_authType)
                    {
                        // Department IDs are left-padded with zeros to seven characters before
                        // they are sent.
                        id = getZeroSettingDeptIdText();
                    }
                    else
                    {
                        // The domain text chosen in the combo box selects the authentication type;
                        // if no entry matches, the type picked in the constructor is used.
                        foreach (CDtDeviceAuthType deviceAuth in m_deviceAuthTypes)
                        {
                            if (m_logonDomainComboBox.Text.Equals(deviceAuth.domain))
                            {
                                m_authType = deviceAuth.authType;
                                break;
                            }
                        }

                        id = m_idTextBox.Text;
                        domain = m_logonDomainComboBox.Text;
                    }


                    CDtDefines.Logger.LogComment(15u,
                                                 "CDtCustomMenuButton:LoginDevice AuthType={0} at {1}",
                                                  m_authType, methodName);

                    // Success sets OK; a false return shows a failure message and leaves Result at
                    // Retry.
                    if (m_customMenuButton.LoginDevice(id, m_passwdTextBox.Password, domain, m_authType))
                    {
                        this.Result = DtBrowserDialogResult.OK;
                    }
                    else
                    {
                        CDtDefines.Logger.LogError("Login failed at {0}.", methodName);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("003")));
                    }
                }
            }
            catch (EndpointNotFoundException ex)
            {
                // An unreachable endpoint shows a connection message and leaves Result at Retry.
                CDtDefines.Logger.LogErrorException(ex);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("009")));
            }
            catch (SoapException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtDefines.Logger.LogError("Login failed at {0}.", methodName);

                // The fault subcode name picks the outcome: LockOutError sets No and shows a
                // lockout message, FailedAuthentication does nothing and keeps Retry, and any
                // other subcode sets No with a general error message.
                if (ex.SubCode.Code.Name.Equals("LockOutError"))
                {
                    this.Result = DtBrowserDialogResult.No;
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0005",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("007")));
                }
                else if (ex.SubCode.Code.Name.Equals("FailedAuthentication"))
                {

                }
                else
                {
                    this.Result = DtBrowserDialogResult.No;
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0023",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("008")));
                }
            }
            catch (Exception ex)
            {
                // Any other exception is only logged; no message is shown and Result stays Retry.
                CDtDefines.Logger.LogErrorException(ex);
                CDtDefines.Logger.LogError("Login failed at {0}.", methodName);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// ログインキャンセルボタンの押下通知
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">発行イベントに付加されているデータ</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //閉じる
                Close();
                // Close already raised Closed, whose handler ran the same mapping, so this second
                // call finds a value it keeps and changes nothing.
                deviceLogonDialogClose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デバイスログオンダイアログ終了時の通知
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">発行イベントに付加されているデータ</param>
        private void deviceLogonDialogClosedEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                deviceLogonDialogClose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デバイスログオンダイアログの実際の終了処理
        /// </summary>
        private void deviceLogonDialogClose()
        {
            // OK, Retry and Cancel pass through unchanged; any other value becomes Cancel.
            if (this.Result != DtBrowserDialogResult.Cancel && this.Result != DtBrowserDialogResult.OK &&
                this.Result != DtBrowserDialogResult.Retry)
            {
                // For example, when the window's close control is used before OK is ever pressed,
                // whatever value Result holds, if not one of the three kept ones, becomes Cancel
                // here.
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }

        /// <summary>
        /// Department ID欄に入力された数値を７桁の数値に整形
        /// </summary>
        private string getZeroSettingDeptIdText()
        {
            // Padding adds one zero per pass until the length reaches seven: "42" becomes
            // "0000042", while text of seven or more characters is returned unchanged.
            string retDeptIdText = m_idTextBox.Text;
            while (retDeptIdText.Length < DEPT_ID_INPUT_MAX_LENGTH)
                {
                retDeptIdText = "0" + retDeptIdText;
            }

            return retDeptIdText;
        }

    }
}
