/*
 * Checks on a background worker whether a target device is reachable and can be logged on to, and
 * hands back the device authentication types the caller can still offer. The DoWork handler reads
 * a CDtSBSettingRegisterInformation argument and picks the address. It validates and pings that
 * address, then calls checkHasCustomMenuService (IP-type devices only), prepareCustomMenuService,
 * getWLSPolicy and checkDeviceAuthTypes in that order, returning at the first failure of the
 * earlier steps. The helpers share state through fields: getWLSPolicy fills m_deviceAuthTypes, the
 * handler copies it into m_retDeviceAuthTypes for checkDeviceAuthTypes to prune, and some helpers
 * set m_errorCode before rethrowing so the handler shows a more specific code. The finally block
 * stores the result in e.Result on every path.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using System.Web.Services.Protocols;
using Selnevel.iW.Common.Exception;
using System.ServiceModel;
using System.Globalization;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// CDtSBSettingCredentialBusinessWorker
    /// </summary>
    public class CDtSBSettingCredentialBusinessWorker : CDtSBSettingDialogBusinessWorkerBase
    {
        #region Fields

        /// <summary>
        /// Error code of the last failed call.
        /// </summary>
        private string m_errorCode;

        /// <summary>
        /// Register information.
        /// </summary>
        private CDtSBSettingRegisterInformation m_registerInformation;

        /// <summary>
        /// Device authentication types returned by the custom menu library.
        /// </summary>
        private CDtDeviceAuthType[] m_deviceAuthTypes;

        /// <summary>
        /// Device authentication types to return.
        /// </summary>
        private List<CDtDeviceAuthType> m_retDeviceAuthTypes;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CDtSBSettingCredentialBusinessWorker()
        {
            // The try/finally pairs the start and end log entries even if attaching the handler
            // throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The handler is private, so this subscription is the only way it runs; each
                // instance performs the credential check whenever the worker raises DoWork.
                this.DoWork += new System.ComponentModel.DoWorkEventHandler(this.doWorkCredentialEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region BackgroundWorker Func

        /// <summary>
        /// Function of SettingDialogViewModel.
        /// </summary>
        /// <param name="sender">Parameter of function.</param>
        /// <param name="e">Parameter of function.</param>
        private void doWorkCredentialEventHandler(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Built once from reflection and reused as the location text in every log call of this
            // run.
            string locationName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            CDtResultData result = null;
            // Cleared on every run because the catch blocks only pick a default code when this is
            // null; a code left from an earlier run on the same instance would otherwise replace
            // the default.
            m_errorCode = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(locationName);

                result = new CDtResultData();
                result.Result = DtResultType.Failure;

                // With "as", an argument of another type gives null, and the next access then
                // throws NullReferenceException, which lands in the general catch as a Warning
                // with key "022".
                m_registerInformation = e.Argument as CDtSBSettingRegisterInformation;

                string ipAddress = null;
                // DMS連携向け機器が、IPアドレスでスキャン設定を実施した場合
                if (m_registerInformation.SendButtonData.DeviceType.Equals(CDtSBSettingSendDataConstants.DEVICE_TYPE_IP))
                {
                    // For IP-type devices the address is taken from SourcePath, not from
                    // DeviceIPAddress.
                    ipAddress = m_registerInformation.SendButtonData.SourcePath;
                }
                else
                {
                    ipAddress = m_registerInformation.SendButtonData.DeviceIPAddress;
                }

                // 引数のチェック
                result = CDtSBSettingCredentialConstants.IsValidTarget(ipAddress);
                if (DtResultType.Failure.Equals(result.Result))
                {
                    CDtDefines.Logger.LogWarning("Ping failed. IPAddress:{0} at {1}", ipAddress, locationName);

                    // Setting failure ping 
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("010"));
                    return;
                }

                // Reset so that a return on the ping-failure path below reports Failure whatever
                // value IsValidTarget left in its result.
                result.Result = DtResultType.Failure;
                using (Ping pingSender = new Ping())
                {
                    // If Send cannot run at all, it throws PingException, handled below with key
                    // "019"; an unreachable host only yields a non-Success status and key "001".
                    PingReply reply = pingSender.Send(ipAddress);
                    if (!reply.Status.Equals(IPStatus.Success))
                    {
                        CDtDefines.Logger.LogWarning("Ping failed. IPAddress:{0} at {1}", ipAddress, locationName);

                        // Setting failure ping 
                        result.ErrorType = DtResultErrorType.Error;
                        result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                        return;
                    }
                }

                // DMS連携向け機器が、IPアドレスでスキャン設定を実施した場合
                if (m_registerInformation.SendButtonData.DeviceType.Equals(CDtSBSettingSendDataConstants.DEVICE_TYPE_IP))
                {
                    // Only IP-type devices confirm the custom menu service exists before preparing
                    // it; other device types go straight to preparation.
                    result = checkHasCustomMenuService(ipAddress);
                    if (!DtResultType.Success.Equals(result.Result))
                    {
                        return;
                    }
                }

                // Runs for every device type and readies m_registerInformation.CustomMenuButton,
                // which getWLSPolicy and the logon calls then use.
                result = prepareCustomMenuService(ipAddress);
                if (!DtResultType.Success.Equals(result.Result))
                {
                    return;
                }

                // On Success, m_deviceAuthTypes is guaranteed non-null and non-empty, which the
                // list copy below and checkDeviceAuthTypes rely on.
                result = getWLSPolicy();
                if (!DtResultType.Success.Equals(result.Result))
                {
                    return;
                }

                // CustumMenuライブラリから返却されたデバイス認証方式一覧をリストで保持する
                this.m_retDeviceAuthTypes = new List<CDtDeviceAuthType>(m_deviceAuthTypes);

                // The current Windows user's domain; checkDeviceAuthTypes compares it to the
                // domain of each WindowsAutomatic entry.
                string domainName = System.Environment.UserDomainName;

                result.Result = DtResultType.None;
                // The result can be None (no logon made), Success, or Failure with a message. The
                // handler does not return early on it, so a failed logon still reaches the
                // empty-list check and the DetailData assignment.
                result = checkDeviceAuthTypes(domainName);
                
                // CustumMenuライブラリから返された認認証方式にリストがからの場合、
                if (0 == m_retDeviceAuthTypes.Count)
                {
                    // The list becomes empty only when checkDeviceAuthTypes removed every entry as
                    // unsupported. This overrides any result it returned.
                    result.Result = DtResultType.Failure;
                    result.ErrorType = DtResultErrorType.Warning;
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0022", CDtBrowserErrorCodeManager.Instance.GetProperty("038"));
                    return;
                }

                // Success comes only from a successful PC-credential logon or no-authentication
                // logon in checkDeviceAuthTypes.
                if (DtResultType.Success.Equals(result.Result))
                {
                    m_registerInformation.LogonStatus = true;
                }

                // The pruned list goes back as an array in DetailData, for both successful and
                // non-successful results that get this far.
                result.DetailData = m_retDeviceAuthTypes.ToArray();
                return;
            }
            catch (WebException webEx)
            {
                CDtDefines.Logger.LogErrorException(webEx);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;

                // A helper that rethrew a WebException has already set m_errorCode from the same
                // status, so its code is kept. For example, ConnectFailure in
                // checkHasCustomMenuService shows MG_SND_0004 with "003" instead of "041". Only a
                // WebException raised with no helper code gets the default.
                if (WebExceptionStatus.ConnectFailure == webEx.Status)
                {
                    if (null == m_errorCode)
                    {
                        m_errorCode = "041";
                    }

                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(m_errorCode));
                }
                else if (WebExceptionStatus.ProtocolError == webEx.Status)
                {
                    if (null == m_errorCode)
                    {
                        m_errorCode = "042";
                    }

                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(m_errorCode));
                }
                else
                {
                    if (null == m_errorCode)
                    {
                        m_errorCode = "043";
                    }

                    // Statuses other than ConnectFailure and ProtocolError use message MG_SND_0008
                    // instead of MG_SND_0004.
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", CDtBrowserErrorCodeManager.Instance.GetProperty(m_errorCode));
                }

                return;

            }
            catch (UriFormatException uriEx)
            {
                CDtDefines.Logger.LogErrorException(uriEx);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;

                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("018")); 
                return;
            }
            catch (PingException pingEx)
            {
                // PingException derives from InvalidOperationException, so this catch has to stay
                // above the InvalidOperationException catch; otherwise the code does not compile,
                // because the broader catch would already handle it.
                CDtDefines.Logger.LogErrorException(pingEx);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;

                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("019"));

                return;
            }
            catch (NotSupportedException notSupportedEx)
            {
                CDtDefines.Logger.LogErrorException(notSupportedEx);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;

                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("020"));

                return;
            }
            catch (System.Net.Sockets.SocketException socketEx)
            {
                CDtDefines.Logger.LogErrorException(socketEx);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;

                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));

                return;
            }
            catch (InvalidOperationException iopEx)
            {
                CDtDefines.Logger.LogErrorException(iopEx);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;

                // getWLSPolicy sets "014" before rethrowing an InvalidOperationException; from any
                // other source the code is "047".
                if (null == m_errorCode)
                {
                    m_errorCode = "047";
                }

                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", CDtBrowserErrorCodeManager.Instance.GetProperty(m_errorCode));
                return;
            }
            catch (EndpointNotFoundException endPointEx)
            {
                CDtDefines.Logger.LogErrorException(endPointEx);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;

                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("024"));

                return;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtResultType.Failure;
                // Unexpected exceptions are reported as a Warning, unlike the specific catches
                // above, which report an Error.
                result.ErrorType = DtResultErrorType.Warning;
                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("022"));
                return;
            }
            finally
            {
                // A pending cancellation overrides any outcome, including success, with Cancel and
                // empty message data.
                if (CancellationPending == true)
                {
                    result.Result = DtResultType.Cancel;
                    result.ErrorMessageData = new CDtMessageData();
                }

                // Set in finally so every return path and every handled exception delivers its
                // result to the worker's completion.
                e.Result = result;

                CDtDefines.Logger.LogLocalFunctionEnd(locationName, "Result={0}", result.Result);
            }
        }

        /// <summary>
        /// Check has custom menu service.
        /// </summary>
        /// <param name="i_targetInfo">Target infomation.</param>
        /// <returns>Result data.</returns>
        private CDtResultData checkHasCustomMenuService(string i_targetInfo)
        {
            string locationName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            // Starts as Success and turns to Failure only when the service check returns false.
            CDtResultData resultData = new CDtResultData(DtResultType.Success);

            try
            {
                CDtDefines.Logger.LogComment(
                    15u, 
                    "CDtCustomMenuButton:HasCustomMenuService Device={0} at {1}", 
                    i_targetInfo, 
                    locationName);

                // The check is a static call that takes only the address, not the register
                // information's button instance.
                if (!CDtCustomMenuButton.HasCustomMenuService(i_targetInfo))
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                }

                return resultData;

            }
            catch (WebException ex)
            {
                // Each status records its own code and then rethrows, so the handler's
                // WebException catch builds the message with this code. Exceptions of other types
                // pass through unchanged.
                if (WebExceptionStatus.ConnectFailure == ex.Status)
                {
                    this.m_errorCode = "003";
                    throw;
                }
                else if (WebExceptionStatus.ProtocolError == ex.Status)
                {
                    this.m_errorCode = "004";
                    throw;
                }
                else
                {
                    this.m_errorCode = "005";
                    throw;
                }
            }
        }

        /// <summary>
        /// Prepare custom menu service.
        /// </summary>
        /// <param name="i_targetInfo">Target infomation.</param>
        /// <returns>Result data.</returns>
        private CDtResultData prepareCustomMenuService(string i_targetInfo)
        {
            string locationName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            CDtResultData resultData = new CDtResultData(DtResultType.Success);
            
            try
            {
                bool prepareResult = false;

                // When the device manager's setting file is enabled, its configured port is
                // passed. Otherwise the overload without a port is used, which the log shows as
                // "Default".
                if (CDtDeviceManager.Instance.EnabledSettingFile)
                {
                    // Formatted with the invariant culture so the port is plain digits whatever
                    // the PC's regional settings.
                    string port = CDtDeviceManager.Instance.GetMeapHttpPort().ToString(CultureInfo.InvariantCulture);

                    CDtDefines.Logger.LogComment(
                        15u,
                        "CDtCustomMenuButton:PrepareCustomMenuService Device={0} Port={1} at {2}",
                        i_targetInfo,
                        port,
                        locationName);

                    prepareResult = m_registerInformation.CustomMenuButton.PrepareCustomMenuService(i_targetInfo, port);
                }
                else
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "CDtCustomMenuButton:PrepareCustomMenuService Device={0} Port=Default at {1}",
                        i_targetInfo,
                        locationName);

                    prepareResult = m_registerInformation.CustomMenuButton.PrepareCustomMenuService(i_targetInfo);
                }

                // A false return without an exception is a Failure with key "006"; WebExceptions
                // instead go back to the handler with codes "007" to "009".
                if (!prepareResult)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("006"));
                }

                return resultData;
            }
            catch (WebException ex)
            {
                if (WebExceptionStatus.ConnectFailure == ex.Status)
                {
                    this.m_errorCode = "007";
                    throw;
                }
                else if (WebExceptionStatus.ProtocolError == ex.Status)
                {
                    this.m_errorCode = "008";
                    throw;
                }
                else
                {
                    this.m_errorCode = "009";
                    throw;
                }
            }
        }

        /// <summary>
        /// Get Web Login Script Policy.
        /// </summary>
        /// <returns>Result data.</returns>
        private CDtResultData getWLSPolicy()
        {
            string locationName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            CDtResultData resultData = new CDtResultData(DtResultType.Success);
            // Cleared first so that a failure or exception cannot leave an array from an earlier
            // run for the handler to use.
            m_deviceAuthTypes = null;

            try
            {
                CDtDefines.Logger.LogComment(
                    15u,
                    "CDtCustomMenuButton:GetWLSPolicy at {0}",
                    locationName);

                m_deviceAuthTypes = m_registerInformation.CustomMenuButton.GetWLSPolicy();
                // Both null and an empty array count as no usable policy, a Warning with key
                // "031". This guarantees the handler's list copy and the loop in
                // checkDeviceAuthTypes get a non-empty array.
                if (null == m_deviceAuthTypes || 0 == m_deviceAuthTypes.Length)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Warning;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0022", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                }

                return resultData;
            }
            catch (WebException ex)
            {
                // Unlike the other helpers, WebExceptions are turned into a result here and not
                // rethrown. The handler's WebException catch and m_errorCode are therefore never
                // used for this step.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                if (WebExceptionStatus.ConnectFailure == ex.Status)
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("012"));
                    return resultData;
                }
                else
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", CDtBrowserErrorCodeManager.Instance.GetProperty("013"));
                    return resultData;
                }
            }
            catch (InvalidOperationException)
            {
                // Rethrown after recording "014", so the handler's InvalidOperationException catch
                // shows MG_SND_0008 with this code instead of "047".
                this.m_errorCode = "014";
                throw;
            }
            catch (CIwException iwException)
            {
                CDtDefines.Logger.LogErrorException(iwException);
                // Any CIwException return code other than 2001 gives an Error with key "016";
                // exceptions of other types propagate to the handler.
                resultData.Result = DtResultType.Failure;

                // Error.When one of account that are contained disable Login Script.
                if (2001 == iwException._ReturnCode)
                {
                    resultData.ErrorType = DtResultErrorType.Warning;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0022", CDtBrowserErrorCodeManager.Instance.GetProperty("015"));
                    return resultData;
                }
                else
                {
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", CDtBrowserErrorCodeManager.Instance.GetProperty("016"));
                    return resultData;
                }
            }
        }

        /// <summary>
        /// Check device auth types.
        /// </summary>
        /// <param name="i_domainName">Domain name of PC.</param>
        /// <returns>Result data.</returns>
        private CDtResultData checkDeviceAuthTypes(string i_domainName)
        {
            string locationName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            // Starts as None, so if no entry attempts a logon and no SOAP error occurs, the caller
            // sees neither Success nor Failure.
            CDtResultData resultData = new CDtResultData(DtResultType.None);
            // The loop runs over the array while entries are removed from the separate list
            // m_retDeviceAuthTypes. Removing from the enumerated collection itself would throw. A
            // WindowsAutomatic entry is kept even when its domain does not match. For example,
            // with the PC in domain Z and entries [WindowsAutomatic domain X, Basic, an unlisted
            // type], the returned list is [WindowsAutomatic, Basic] after a no-authentication
            // logon attempt.
            foreach (CDtDeviceAuthType deviceAuthType in m_deviceAuthTypes)
            {
                // The try is per entry, so a SOAP error on one entry records its result and the
                // loop moves on to the next entry.
                try
                {
                    // AuthType = 3の場合
                    if (AuthTypes.WindowsAutomatic == deviceAuthType.authType)
                    {
                        // Domain名の照合を行い、一致したとき
                        if ((deviceAuthType.domain.Equals(i_domainName)))
                        {
                            // Reached only for a WindowsAutomatic entry whose domain equals the
                            // PC's domain exactly; string.Equals is ordinal and case-sensitive, so
                            // "CORP" does not match "corp".
                            CDtDefines.Logger.LogComment(
                                15u,
                                "CDtCustomMenuButton:LoginDeviceWithPCCredential at {0}",
                                locationName);

                            // A failed PC-credential logon leaves the result as it was, None or
                            // whatever an earlier entry set.
                            if (m_registerInformation.CustomMenuButton.LoginDeviceWithPCCredential())
                            {
                                resultData.Result = DtResultType.Success;
                            }

                            // The loop stops after the first matching WindowsAutomatic entry
                            // whether or not the logon succeeded, so later entries are neither
                            // logged on with nor pruned.
                            break;
                        }
                    }
                    // AuthType = 'AuthType.Basic'の場合
                    else if (AuthTypes.Basic == deviceAuthType.authType)
                    {
                        // Logs on with empty user, password and domain, which the code treats as
                        // no authentication.
                        CDtDefines.Logger.LogComment(
                            15u,
                            "CDtCustomMenuButton:LoginDevice AuthType={0} at {1}",
                            AuthTypes.Basic,
                            locationName);

                        // 認証なしとしてログインを行う
                        if (m_registerInformation.CustomMenuButton.LoginDevice(string.Empty, string.Empty, string.Empty, AuthTypes.Basic))
                        {
                            // The loop keeps going after this, so a later entry can still replace
                            // this Success, for example through a SOAP error.
                            resultData.Result = DtResultType.Success;
                            // ログオン成功した場合でもWindow認証を入力させる場合がある為ここではログオン完了フラグはたてない
                            m_registerInformation.IsShared = true; // 認証なしの場合も共有モードとする
                        }
                        else
                        {
                            // ログイン失敗した場合
                            resultData.Result = DtResultType.Failure;
                            // A failed no-authentication logon is an Error with key "032"; a later
                            // entry can overwrite it.
                            resultData.ErrorType = DtResultErrorType.Error;
                            resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", CDtBrowserErrorCodeManager.Instance.GetProperty("032"));
                        }
                    }
                    // AuthType が '1', '2', '4', '5' 以外の場合
                    else if (AuthTypes.SimpleEncryption != deviceAuthType.authType
                          && AuthTypes.UserAdmin != deviceAuthType.authType
                          && AuthTypes.CardAuthAndSnmp != deviceAuthType.authType
                          && AuthTypes.CardAuthIdAndPinAndSnmp != deviceAuthType.authType)
                    {
                        // リストから配列を削除する
                        m_retDeviceAuthTypes.Remove(deviceAuthType);
                    }
                }
                catch (System.Web.Services.Protocols.SoapException soapEx)
                {
                    CDtDefines.Logger.LogErrorException(soapEx);

                    // The SOAP sub-code name picks the outcome: LockOutError is an Error with key
                    // "036".
                    if (true == soapEx.SubCode.Code.Name.Equals("LockOutError"))
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("036"));
                    }
                    else if (false == soapEx.SubCode.Code.Name.Equals("FailedAuthentication"))
                    {
                        // FailedAuthentication records nothing and leaves the result unchanged.
                        // Any other sub-code is a Warning with key "037".
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Warning;
                        resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0023", CDtBrowserErrorCodeManager.Instance.GetProperty("037"));
                    }
                }
            }

            // The result reflects the last entry that set it, or None when no entry did.
            return resultData;
        }

        #endregion
    }
}
