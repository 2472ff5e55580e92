/*
 * Runs the custom-menu steps of the send-button wizard: checking a device at an IP address, moving
 * forward and back between pages, device logon and logout, hot-folder creation and button
 * registration. ChangeNextPageOperate and ChangeBackPageOperate map the wizard's current page
 * index to moveToDeviceInfomationPage, moveToEndPage or backToPreviousPage. Each of these returns
 * a CDtMessageBoxResultData whose MessageResult is set to Cancel when the wizard should not move
 * on. The steps run action commands that share and change m_registerInformation, including
 * LogonStatus, CustomMenuButton, SendButtonData and AddButtonInformation. A device logon made on
 * the way to the device information page is logged out after registration succeeds, after a failed
 * spec fetch, or when going back.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Windows;
using System.Xml;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Backend.CustomMenu;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Each constructor fills only one of its inputs. An instance built from an IP address can only
    /// run ConnectTestOperate. The page methods read m_registerInformation, so they need an
    /// instance built from register information.
    /// </summary>
    public class CDtSBSettingCustomMenuButton
    {
        /// <summary>
        /// State shared with the action commands. It stays null when the IP-address constructor is
        /// used.
        /// </summary>
        private CDtSBSettingRegisterInformation m_registerInformation = null;
        private Window m_window = null;

        /// <summary>
        /// Holds the most recent logon dialog. A new one is created each time the logon loop
        /// repeats.
        /// </summary>
        private CDtDeviceLogonDialog m_logonDialog = null;

        /// <summary>
        /// Read only by ConnectTestOperate. It stays null when the register-information constructor
        /// is used.
        /// </summary>
        private String m_ipAddress = null;

        public CDtSBSettingCustomMenuButton(String i_ipAddress, Window i_window)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);

                m_ipAddress = i_ipAddress;
                m_window = i_window;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public CDtSBSettingCustomMenuButton(CDtSBSettingRegisterInformation i_registerInformation, Window i_window)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);

                m_registerInformation = i_registerInformation;
                m_window = i_window;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public MessageBoxResult ConnectTestOperate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);

                // Starts as None and stays None when the command reports OK. Any other command
                // result turns it into Cancel.
                MessageBoxResult result = MessageBoxResult.None;

                CDtSBSettingHasCustomMenuServiceActionCommand actionCommand
                    = new CDtSBSettingHasCustomMenuServiceActionCommand(m_ipAddress, m_window);

                actionCommand.Execute();

                if (actionCommand.DialogResult != DtBrowserDialogResult.OK)
                {
                    result = MessageBoxResult.Cancel;
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public CDtMessageBoxResultData ChangeNextPageOperate(int i_currentPageIndex)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);

                CDtMessageBoxResultData retValue = new CDtMessageBoxResultData();

                // In create mode the pages that trigger work sit two indices later than in the
                // other mode. With IsCreate true, index 2 goes to device information and 4 goes to
                // the end page. With IsCreate false, those are 0 and 2. Any other index returns a
                // new, untouched result object.
                if (true == m_registerInformation.SendButtonData.IsCreate)
                {
                    if (2 == i_currentPageIndex)
                    {
                        retValue = moveToDeviceInfomationPage();
                    }
                    else if (4 == i_currentPageIndex)
                    {
                        retValue = moveToEndPage(m_registerInformation.SendButtonData.IsCreate);
                    }
                }
                else
                {
                    if (0 == i_currentPageIndex)
                    {
                        retValue = moveToDeviceInfomationPage();
                    }
                    else if (2 == i_currentPageIndex)
                    {
                        retValue = moveToEndPage(m_registerInformation.SendButtonData.IsCreate);
                    }
                }

                return retValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public CDtMessageBoxResultData ChangeBackPageOperate(int i_currentPageIndex)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);

                CDtMessageBoxResultData retValue = new CDtMessageBoxResultData();

                // Back handling follows the same offset: index 3 in create mode and index 1
                // otherwise trigger the logout and reset in backToPreviousPage. Other indices
                // return an untouched result.
                if (true == m_registerInformation.SendButtonData.IsCreate)
                {
                    if (3 == i_currentPageIndex)
                    {
                        retValue = backToPreviousPage();
                    }
                }
                else
                {
                    if (1 == i_currentPageIndex)
                    {
                        retValue = backToPreviousPage();
                    }
                }

                return retValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private CDtMessageBoxResultData moveToDeviceInfomationPage()
        {
            String method = MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name;
            CDtMessageBoxResultData retValue = new CDtMessageBoxResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                               method);

                // The credential command's result chooses the branch. Private asks for an
                // interactive logon, OK goes straight on to the spec fetch, and anything else
                // cancels.
                CDtSBSettingCredentialActionCommand setCredentialActionCommand
                    = new CDtSBSettingCredentialActionCommand(m_registerInformation, m_window);
                setCredentialActionCommand.Execute();

                DtBrowserDialogResult result = setCredentialActionCommand.DialogResult;
                if (result == DtBrowserDialogResult.Private)
                {
                    // Repeats until the dialog returns OK, Cancel or Close. Any other result shows
                    // a fresh logon dialog again.
                    while (true)
                    {
                        //ログオンダイアログ
                        m_logonDialog
                            = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtDeviceLogonDialog),
                                new CDtDialogData(m_window, null, null,
                                new object[] { m_registerInformation.CustomMenuButton, setCredentialActionCommand.DeviceAuthType()}))
                                as CDtDeviceLogonDialog;
                        // Passes the shared CustomMenuButton and the credential command's
                        // DeviceAuthType to the dialog, so the logon acts on the same button
                        // object that is later logged out.
                        result = m_logonDialog.ShowDialog();

                        m_logonDialog.Close();

                        if (result == DtBrowserDialogResult.OK)
                        {
                            // Records that a logon happened so backToPreviousPage knows to log
                            // out.
                            m_registerInformation.LogonStatus = true;
                            break;
                        }
                        else if (result == DtBrowserDialogResult.Cancel)
                        {
                            retValue.MessageResult = DtMessageResult.Cancel;
                            break;
                        }
                        else if (result == DtBrowserDialogResult.Close)
                        {
                            retValue.MessageResult = DtMessageResult.Cancel;
                            break;
                        }
                    }
                }
                else if (result != DtBrowserDialogResult.OK)
                {
                    // For example, Cancel or Close from the credential command lands here. The
                    // later OK check is then skipped.
                    retValue.MessageResult = DtMessageResult.Cancel;
                }

                // At this point result holds either the credential command's OK or the logon
                // dialog's OK. Both lead to fetching the button spec.
                if (result == DtBrowserDialogResult.OK)
                {
                    CDtSBSettingGetButtonSpecActionCommand getButtonSpecActionCommand
                    = new CDtSBSettingGetButtonSpecActionCommand(m_registerInformation, m_window);
                    getButtonSpecActionCommand.Execute();

                    result = getButtonSpecActionCommand.DialogResult;

                    // Only on success is the fetched button information stored. It becomes the
                    // data part of the request built in moveToEndPage.
                    if (result == DtBrowserDialogResult.OK)
                    {
                        //Send Buttonスペック取得で取得した値を登録用Buttonデータの設定する(画面ページ遷移では使用しない)
                        m_registerInformation.AddButtonInformation.data
                            = getButtonSpecActionCommand.AddButtonInfo();
                    }
                    else
                    {
                        //認証を行ってしまうため、ログアウトを行う
                        try
                        {
                            // The flag is cleared before LogoutDevice, so it is already false even
                            // if the logout throws.
                            m_registerInformation.LogonStatus = false;
                            CDtDefines.Logger.LogComment(15u,
                                    "CDtCustomMenuButton:LogoutDevice at {0}", method);
                            m_registerInformation.CustomMenuButton.LogoutDevice();

                            retValue.MessageResult = DtMessageResult.Cancel;
                        }
                        catch (InvalidOperationException exception)
                        {
                            CDtDefines.Logger.LogErrorException(exception);

                            // A logout failure still cancels the step. Each exception type gets
                            // its own message and error code.
                            CDtBrowserMessageBoxHelper.ShowMessageBox(
                                m_window,
                                CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_SND_0008",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("001")));

                            retValue.MessageResult = DtMessageResult.Cancel;
                        }
                        catch (EndpointNotFoundException exception)
                        {
                            CDtDefines.Logger.LogErrorException(exception);

                            CDtBrowserMessageBoxHelper.ShowMessageBox(
                                m_window,
                                CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_SND_0003",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("006")));

                            retValue.MessageResult = DtMessageResult.Cancel;
                        }
                    }
                }

                return retValue;
            }
            catch (Exception exception)
            {
                // Any other exception in this step, including one from a command or the dialog, is
                // shown as a general error and cancels the transition.
                CDtDefines.Logger.LogErrorException(exception);

                CDtBrowserMessageBoxHelper.ShowMessageBox(m_window,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("005")));

                retValue.MessageResult = DtMessageResult.Cancel;

                return retValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                               method);
            }
        }

        private CDtMessageBoxResultData moveToEndPage(Boolean i_isCreate)
        {
            String method = MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name;
            CDtMessageBoxResultData retValue = new CDtMessageBoxResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                               method);

                // A UUID is issued only when creating and none exists yet. An existing UUID is
                // reused as it is.
                if (true == i_isCreate && null == m_registerInformation.SendButtonData.InputButtonUuid)
                {
                    //画面非表示の段階では理論的にInputButtonUuidは発行されないのでここで発行する
                    String checkIpAddress;
                    // For the list device type, the device IP address is the key to match.
                    // Otherwise SourcePath is used as the key.
                    if (true == m_registerInformation.SendButtonData.DeviceType.Equals(
                        CDtSBSettingSendDataConstants.DEVICE_TYPE_LIST))
                    {
                        checkIpAddress = m_registerInformation.SendButtonData.DeviceIPAddress;
                    }
                    else
                    {
                        checkIpAddress = m_registerInformation.SendButtonData.SourcePath;
                    }

                    // Requires that the window passed in is a CDtSBSettingWizardDialog holding the
                    // send-button XML document.
                    XmlNode sendButtonDocumentElement
                        = ((m_window as CDtSBSettingWizardDialog).SendButtonDocument as XmlDocument).DocumentElement;

                    if (null != sendButtonDocumentElement)
                    {
                        // The first input-button element whose deviceIPAddress attribute equals
                        // the key gives up its uuid. WatchStatus is set to NONE_WATCH_STATUS as a
                        // marker that a match was found.
                        foreach (XmlElement inputButton in sendButtonDocumentElement.ChildNodes)
                        {
                            if (inputButton.Name.Equals(CDtHotFolderConstants.ELEMENT_INPUTBUTTON)
                                && checkIpAddress.Equals(inputButton.GetAttribute("deviceIPAddress")))
                            {
                                m_registerInformation.SendButtonData.InputButtonUuid
                                    = inputButton.GetAttribute("uuid");
                                m_registerInformation.SendButtonData.WatchStatus
                                    = CDtHotFolderConstants.NONE_WATCH_STATUS;
                                break;
                            }
                        }
                    }

                    // If no match set the marker, a new random GUID is used. For example, an empty
                    // document leads here and yields a fresh UUID string.
                    if (false == CDtHotFolderConstants.NONE_WATCH_STATUS.Equals(
                        m_registerInformation.SendButtonData.WatchStatus))
                    {
                        //既に同じ連携IPが存在しない場合はUUIDを新規に発行する
                        Guid uuid = System.Guid.NewGuid();
                        m_registerInformation.SendButtonData.InputButtonUuid = uuid.ToString();
                    }
                }

                // Fills the registration request from the wizard input. actionId carries the
                // input-button UUID that also names the hot folder.
                m_registerInformation.AddButtonInformation.actionId
                    = m_registerInformation.SendButtonData.InputButtonUuid;
                m_registerInformation.AddButtonInformation.name
                    = m_registerInformation.SendButtonData.MyButtonName;
                m_registerInformation.AddButtonInformation.comment
                    = m_registerInformation.SendButtonData.MyButtonComment;
                // IsShared selects the button type: true gives "shared", false gives "personal".
                if (true == m_registerInformation.IsShared)
                {
                    m_registerInformation.AddButtonInformation.type
                        = "shared";
                }
                else
                {
                    m_registerInformation.AddButtonInformation.type
                        = "personal";
                }
                m_registerInformation.AddButtonInformation.functionName
                    = "ScanToSend";

                //カスタムメニューへ作成する前にホットフォルダを作成
                retValue = createHotFolder(m_registerInformation.SendButtonData);
                // The hot folder must exist before the device registration. If creating it fails,
                // the method returns early, so nothing is registered and no logout runs here.
                if (retValue.MessageResult != DtMessageResult.OK)
                {
                    return retValue;
                }

                CDtSBSettingRegisterSendButtonActionCommand registerSendButton
                    = new CDtSBSettingRegisterSendButtonActionCommand(m_registerInformation, m_window);
                // The command sends the filled AddButtonInformation using the logged-on
                // CustomMenuButton.
                registerSendButton.Execute();

                if (registerSendButton.DialogResult != DtBrowserDialogResult.OK)
                {
                    retValue.MessageResult = DtMessageResult.Cancel;
                }
                else
                {
                    //機器との通信が完了した段階でログアウトを行う
                    try
                    {
                        // After a successful registration the session is ended. Logout errors are
                        // only logged, so the step's OK result stands.
                        m_registerInformation.LogonStatus = false;
                        CDtDefines.Logger.LogComment(15u,
                                "CDtCustomMenuButton:LogoutDevice at {0}", method);
                        m_registerInformation.CustomMenuButton.LogoutDevice();
                    }
                    catch (InvalidOperationException exception)
                    {
                        //登録完了でログアウトの失敗の際は例外処理しない
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (EndpointNotFoundException exception)
                    {
                        //登録完了でログアウトの失敗の際は例外処理しない
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }

                return retValue;
            }
            catch (Exception exception)
            {
                // Any exception not handled above, for example from the XML scan or the command,
                // shows a general error with its own error code and cancels.
                CDtDefines.Logger.LogErrorException(exception);

                CDtBrowserMessageBoxHelper.ShowMessageBox(m_window,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("011")));

                retValue.MessageResult = DtMessageResult.Cancel;

                return retValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                               method);
            }
        }

        private CDtMessageBoxResultData backToPreviousPage()
        {
            String method = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtMessageBoxResultData retValue = new CDtMessageBoxResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(method);

                //ログオン済の場合はログアウト
                if (true == m_registerInformation.LogonStatus)
                {
                    // Logs out only if a logon was recorded. Every exception from the logout is
                    // logged and leaves the result OK, so going back is never blocked.
                    try
                    {
                        m_registerInformation.LogonStatus = false;
                        CDtDefines.Logger.LogComment(15u,
                                "CDtCustomMenuButton:LogoutDevice at {0}", method);
                        m_registerInformation.CustomMenuButton.LogoutDevice();
                    }
                    catch (InvalidOperationException exception)
                    {
                        //前ページに戻る際はここでフローを変えない
                        CDtDefines.Logger.LogErrorException(exception);
                        retValue.MessageResult = DtMessageResult.OK;
                    }
                    catch (EndpointNotFoundException exception)
                    {
                        //前ページに戻る際はここでフローを変えない
                        CDtDefines.Logger.LogErrorException(exception);
                        retValue.MessageResult = DtMessageResult.OK;
                    }
                    catch (Exception exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        retValue.MessageResult = DtMessageResult.OK;
                    }
                    finally
                    {
                        //ここでカスタムボタンをクリアする
                        m_registerInformation.CustomMenuButton = null;
                        // Whether or not the logout succeeded, the shared button is replaced with
                        // a new instance, so the next logon starts from an empty button object.
                        m_registerInformation.CustomMenuButton = new CDtCustomMenuButton();
                    }
                }

                return retValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(method);
            }
        }

        /// <summary>
        /// ホットフォルダ作成
        /// </summary>
        private CDtMessageBoxResultData createHotFolder(CDtSBSettingSendButtonData i_sendButtonData)
        {
            String method = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            CDtMessageBoxResultData retValue = new CDtMessageBoxResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(method);

                String hotFolderPath = null;
                
                // The folder type chooses the base, LocalFolderPath or ServerFolderPath. The
                // folder name is the header constant followed by the UUID. For example, base
                // C:\scan and UUID u give C:\scan\ + header + u on Windows.
                if (true == i_sendButtonData.SendFolderType.Equals(
                    CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL))
                {
                    hotFolderPath = i_sendButtonData.LocalFolderPath
                        + System.IO.Path.DirectorySeparatorChar.ToString()
                        + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER
                        + i_sendButtonData.InputButtonUuid;
                }
                else
                {
                    hotFolderPath = i_sendButtonData.ServerFolderPath
                        + System.IO.Path.DirectorySeparatorChar.ToString()
                        + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER
                        + i_sendButtonData.InputButtonUuid;
                }

                // An existing folder is kept as it is, so running the step again for the same UUID
                // does not fail.
                if (false == Directory.Exists(hotFolderPath))
                {
                    CDtDefines.Logger.LogComment(15u,
                        "CreateDirectory:{0} at {1}", hotFolderPath, method);

                    //ホットフォルダ作成
                    Directory.CreateDirectory(hotFolderPath);
                }

                return retValue;
            }
            catch (IOException exception)
            {
                // IOException, UnauthorizedAccessException and NotSupportedException show the same
                // message with different error codes and cancel the step. Other exception types
                // reach the general catch in moveToEndPage.
                CDtDefines.Logger.LogErrorException(exception);

                CDtBrowserMessageBoxHelper.ShowMessageBox(m_window,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SND_0030",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("021")));
                retValue.MessageResult = DtMessageResult.Cancel;
                return retValue;
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                CDtBrowserMessageBoxHelper.ShowMessageBox(m_window,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SND_0030",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("022")));

                retValue.MessageResult = DtMessageResult.Cancel;
                return retValue;
            }
            catch (NotSupportedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                CDtBrowserMessageBoxHelper.ShowMessageBox(m_window,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SND_0030",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("023")));

                retValue.MessageResult = DtMessageResult.Cancel;
                return retValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                               method);
            }
        }
    }
}
