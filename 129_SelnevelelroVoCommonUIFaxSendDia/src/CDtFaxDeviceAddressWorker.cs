/*
 * Fetches a fax device's address book or one-touch list from the device's DesktopCommunicator SOAP
 * service on a background thread while a progress dialog runs on the UI thread, converts the reply
 * to a CDtFaxAddressBook and writes it to the device's .ABK file. GetFaxDeviceAddressBook starts
 * the worker and waits in the dialog. DoWork tries an http and then an https URL, following
 * redirects and prompting for access code, address type or admin password through the dialog's
 * Dispatcher. Errors become CDtFaxSendSetException in a shared CDtFaxResultData, which the
 * completion handler reports before closing the dialog. Detected version, access code, retry count
 * and user answers persist across attempts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;

using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// A class that is responsible for getting the delivery destination information (address book,one touch) of the device.
    /// </summary>
    internal class CDtFaxDeviceAddressWorker : BackgroundWorker
    {
        /// <summary>
        /// Progress Display Dialog
        /// </summary>
        private CDtFaxDeviceProgressDialog m_progressDialog;
        /// <summary>
        /// Name of Device
        /// </summary>
        private string m_deviceName;
        /// <summary>
        /// DeviceAddress
        /// </summary>
        private string m_deviceAddress;
        /// <summary>
        /// Type of device address delivery destination information to acquire
        /// </summary>
        private DtDeviceAddressType m_deviceAddressType;
        /// <summary>
        /// Access code for the address to acquire
        /// </summary>
        private string m_accessCode;
        /// <summary>
        /// GetFaxAddress retry count
        /// </summary>
        private int m_retryCount;
        /// <summary>
        /// Whether the user specified setting information(outputPassword/addressinformation)
        /// </summary>
        private bool m_userInputed;
        /// <summary>
        /// Desktop Communicator Version
        /// </summary>
        private string m_desktopCommunicatorVersion;
        /// <summary>
        /// Result Data
        /// </summary>
        private CDtFaxResultData m_resultData;
        /// <summary>
        /// Desktop Communicator Version 1.0
        /// </summary>
        private const string DTC_VERSION_1 = "1.0";
        /// <summary>
        /// Desktop Communicator Version 1.1
        /// </summary>
        private const string DTC_VERSION_1_1 = "1.1";
        /// <summary>
        /// Desktop Communicator Version 1.0 message
        /// </summary>
        private const string DTC_VERSION_1_MSG = "Operation has not been determined. OperationInfo stored in MessageContext must not be null.";
        /// <summary>
        /// Desktop Communicator Version 3.1
        /// </summary>
        private const double DTC_VERSION_3_1 = 3.1;
        /// <summary>
        /// Desktop Communicator Version 3.2
        /// </summary>
        private const double DTC_VERSION_3_2 = 3.2;
        /// <summary>
        /// CommunicationMode(G3)
        /// </summary>
        private const string COMMUNICATION_MODE_G3 = "COMMUNICATION_MODE_G3";
        /// <summary>
        /// CommunicationMode(GW)
        /// </summary>
        private const string COMMUNICATION_MODE_GW = "COMMUNICATION_MODE_GW";
        /// <summary>
        /// CommunicationMode(INTRA)
        /// </summary>
        private const string COMMUNICATION_MODE_INTRA = "COMMUNICATION_MODE_INTRA";
        /// <summary>
        /// CommunicationMode(NGN)
        /// </summary>
        private const string COMMUNICATION_MODE_NGN = "COMMUNICATION_MODE_NGN";
        /// <summary>
        /// CommunicationMode(NGN_MNUM)
        /// </summary>
        private const string COMMUNICATION_MODE_NGN_MNUM = "COMMUNICATION_MODE_NGN_MNUM";
        /// <summary>
        /// CommunicationMode(UNKNOWN)
        /// </summary>
        private const string COMMUNICATION_MODE_UNKNOWN = "COMMUNICATION_MODE_UNKNOWN";
        /// <summary>
        /// Undefined
        /// </summary>
        private const string UNDEFINED = "UNDEFINED";
        /// <summary>
        /// Destination Type(DIAL_NUMBER)
        /// </summary>
        private const string DESTINATION_TYPE_DIAL_NUMBER = "DESTINATION_TYPE_DIAL_NUMBER";
        /// <summary>
        /// Destination Type(URI_ADDRESS)
        /// </summary>
        private const string DESTINATION_TYPE_URI_ADDRESS = "DESTINATION_TYPE_URI_ADDRESS";

        /// <summary>
        /// delegate that is used to close a progress display dialog
        /// </summary>
        /// <param name="result">Whether it is completed normally</param>
        private delegate void CloseProgressDialogDelegate(bool result);

        /// <summary>
        /// delegate that is used to display a dialog
        /// </summary>
        /// <returns>The specified password</returns>
        private delegate string ShowDialogDelegate();

        /// <summary>
        /// A enum type that indicates the result of the device address
        /// </summary>
        private enum DtDeviceAddressResultType
        {
            /// <summary>
            /// Not worked
            /// </summary>
            None,
            /// <summary>
            /// Success
            /// </summary>
            Success,
            /// <summary>
            /// Continually
            /// </summary>
            Continue,
            /// <summary>
            /// Error
            /// </summary>
            Error,
            /// <summary>
            /// Cancel
            /// </summary>
            Cancel
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="deviceName">Name of Device</param>
        /// <param name="deviceAddress">Address of Device</param>
        public CDtFaxDeviceAddressWorker(string deviceName, string deviceAddress)
        {
            // m_deviceName is used later only to choose the local .ABK file path. m_deviceAddress
            // becomes the host part of each service URL and is also the input to the device type
            // check after a failure.
            m_deviceName = deviceName;
            m_deviceAddress = deviceAddress;

            // Both handlers are attached once, in the constructor. DoWork runs on a pool thread.
            // RunWorkerCompleted is raised through the synchronization context of the thread that
            // called RunWorkerAsync, which is the UI thread pumping the progress dialog.
            this.DoWork += this.deviceAddressWorkerDoWorkHandler;
            this.RunWorkerCompleted += this.deviceAddressWorkerCompletedHandler;
            // Cancellation support is required because CancelAsync is called both by the caller
            // after a cancelled dialog and by the prompt methods when the user declines. Without
            // it, CancelAsync would throw InvalidOperationException.
            this.WorkerReportsProgress = true;
            this.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Type of device address delivery destination information to acquire
        /// </summary>
        public DtDeviceAddressType AddressType
        {
            // addressTypeSpecification may overwrite this value with the user's choice, so the
            // caller can read it back after GetFaxDeviceAddressBook returns. Its value before the
            // call is passed to CDtFaxDeviceAddressDialog.
            get { return m_deviceAddressType; }
            set { m_deviceAddressType = value; }
        }

        /// <summary>
        /// Access code for the address to acquire
        /// </summary>
        public string AccessCode
        {
            // Sent with address-book calls and copied into every converted record. The prompt
            // methods replace it with what the user enters, a version 1.0 device clears it to an
            // empty string, and choosing OneTouch sets it to null.
            get { return m_accessCode; }
            set { m_accessCode = value; }
        }

        /// <summary>
        /// Execute the device address and returns the device address book information
        /// </summary>
        /// <param name="i_ownerWindow">owner window</param>
        /// <returns>device address book information</returns>
        public CDtFaxAddressBook GetFaxDeviceAddressBook(Window i_ownerWindow)
        {
            try
            {
                // Entry and exit are logged with the declaring type and method name. The finally
                // block logs the exit on every path, including the early null returns and the
                // caught exception.
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Cleared first so that a result left over from an earlier call on this instance
                // cannot be returned when this run is cancelled or the completion handler returns
                // early.
                m_resultData = null;
                // A fresh dialog is made for each call. The worker, the prompts and the completion
                // handler all reach the UI thread through this dialog's Dispatcher and test its
                // IsClosed flag.
                m_progressDialog = new CDtFaxDeviceProgressDialog(i_ownerWindow);

                // Run RunWorkerAsync method only if it is stopped.
                if (this.IsBusy == false)
                {
                    // The worker starts before ShowDialog, which then keeps this UI thread in a
                    // nested message loop. The completion handler runs inside that loop and closes
                    // the dialog, so on normal completion ShowDialog returns after m_resultData
                    // has been set.
                    RunWorkerAsync();

                    m_progressDialog.ShowDialog();
                }

                // A false result comes from the user cancelling the progress dialog or from a
                // prompt path calling Finish(false). If the worker was already busy, the new
                // dialog was never shown, its DialogResult is not false, and the code falls
                // through to the m_resultData check.
                if (m_progressDialog.DialogResult == false)
                {
                    // Cancel this operation if Cancel button was pressed on the process dialog.
                    CancelAsync();
                    // CancelAsync only sets CancellationPending. A service request already in
                    // progress keeps running, and the worker sees the flag after that call
                    // returns.
                    return null;
                }

                if (m_resultData != null)
                {
                    // On success DetailData holds the CDtFaxAddressBook. On failure it holds the
                    // exception, which the as cast turns into null, so failures also end in null
                    // for the caller.
                    return m_resultData.DetailData as CDtFaxAddressBook;
                }

                return null;
            }
            catch (InvalidOperationException err)
            {
                CDtDefines.Logger.LogErrorException(err);
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// starting event handler of this background operation
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event data</param>
        private void deviceAddressWorkerDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            // Declared outside the try so the finally block can hand it to e.Result on every exit
            // path, including the cancel return.
            CDtFaxResultData resultData = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Preparation
                resultData = new CDtFaxResultData();
                // The two arrays are paired by index. Entry 0 is plain http with the MEAP HTTP
                // port and entry 1 is https with the MEAP HTTPS port, and they are tried in that
                // order.
                string[] urlHeaders = new string[] { "http://", "https://" };
                // The ports are formatted with the invariant culture so that no culture-specific
                // digits or grouping end up in the URL.
                string[] portNos = new string[] { CDtDeviceSettingXmlDocument.Instance.GetMeapHttpPort().ToString(CultureInfo.InvariantCulture), CDtDeviceSettingXmlDocument.Instance.GetMeapHttpsPort().ToString(CultureInfo.InvariantCulture) };

                // Loop rule: Cancel stops everything and marks the run cancelled, and Success or
                // Error ends the loop. Continue, returned only for a connect failure, moves on to
                // https. If both schemes fail to connect, resultData keeps the failure from the
                // https attempt.
                for (int i = 0; i < urlHeaders.Length; i++)
                {
                    CDtDefines.Logger.LogComment(15u, "deviceAddressWorkerDoWorkHandler: headers at {0}, portNos at {1}", urlHeaders[i], portNos[i]);

                    // The same resultData goes to each attempt, so a later attempt overwrites the
                    // DetailData of the earlier one. The password starts empty and is filled in
                    // only after the device answers with the password error code.
                    DtDeviceAddressResultType returnValue = setFaxDeviceAddressBook(sender, urlHeaders[i], portNos[i], string.Empty, resultData);
                    if (returnValue == DtDeviceAddressResultType.Cancel)
                    {
                        // Setting e.Cancel makes RunWorkerCompletedEventArgs.Cancelled true, and
                        // the completion handler checks that before it reads e.Result.
                        e.Cancel = true;
                        return;
                    }
                    if ((returnValue == DtDeviceAddressResultType.Success) || (returnValue == DtDeviceAddressResultType.Error))
                    {
                        break;
                    }
                }

                // Open device address
                if ((resultData != null) && (resultData.Result == CDtFaxResultData.DtResultType.Failure) && (resultData.DetailData is CDtFaxSendSetException))
                {
                    CDtMessageData message = null;

                    DtDeviceType deviceType = CDtDeviceUtility.CheckDeviceType(m_deviceAddress);
                    if (deviceType == DtDeviceType.Other)
                    {
                        // In the case of a device other than "iR2520/2530"
                        resultData.Result = CDtFaxResultData.DtResultType.Failure;
                        message = CDtMessageBoxHelper.GetMessageData("MG_OTB_0032");
                        // The earlier exception becomes the inner exception, so its details are
                        // kept while the message shown to the user is replaced by MG_OTB_0032.
                        resultData.DetailData = new CDtFaxSendSetException(message, resultData.DetailData as Exception);
                        resultData.ErrorMessageData = message;
                    }
                    else if (deviceType == DtDeviceType.Ir2520)
                    {
                        // If "iR2520"
                        resultData.Result = CDtFaxResultData.DtResultType.Failure;
                        string errorCode = "UFX08017";
                        message = CDtMessageBoxHelper.GetMessageData("MG_OTB_0035", errorCode);
                        // Unlike the Other case, a fixed error code is attached here. It is passed
                        // to GetMessageData together with the message id and is also stored on the
                        // new exception.
                        resultData.DetailData = new CDtFaxSendSetException(message, resultData.DetailData as Exception, errorCode);
                        resultData.ErrorMessageData = message;
                    }
                }
            }
            finally
            {
                // Assigned in finally so the completion handler always receives the object, even
                // when a prompt cancelled the run or an exception escapes the loop.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result={0}", resultData.Result);
            }
        }

        /// <summary>
        /// Completion of this operation event handler
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event data</param>
        private void deviceAddressWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Case of cancel
                if ((e.Cancelled == true) || (m_progressDialog.IsClosed == true))
                {
                    return;
                }
                // Written on the UI thread inside the dialog's message loop before Finish is
                // called, so GetFaxDeviceAddressBook sees the value once ShowDialog returns.
                m_resultData = e.Result as CDtFaxResultData;

                //Display error message
                if ((m_resultData != null) && (m_resultData.Result == CDtFaxResultData.DtResultType.Failure) && (m_resultData.DetailData is CDtFaxSendSetException))
                {
                    CDtFaxSendSetException faxSendSetException = m_resultData.DetailData as CDtFaxSendSetException;
                    // A failure with the SOAP code EMDC1030, whose message data is empty, never
                    // reaches this point. setFaxDeviceAddressBook always turns that code into a
                    // retry or a Cancel.
                    CDtMessageBoxHelper.ShowMessageBox(m_progressDialog, faxSendSetException.ErrorMessageData);
                }

                // Finish receives true, meaning normal completion. It goes through
                // Dispatcher.Invoke even though this handler normally already runs on the UI
                // thread. The IsClosed test skips the call when the dialog has already been
                // closed.
                CloseProgressDialogDelegate closeProgressDialogDelegate = new CloseProgressDialogDelegate(m_progressDialog.Finish);
                if (m_progressDialog.IsClosed == false)
                {
                    m_progressDialog.Dispatcher.Invoke(closeProgressDialogDelegate, true);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set fax device address
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="location">location</param>
        /// <param name="password">Password</param>
        /// <param name="resultData">result data</param>
        private DtDeviceAddressResultType setFaxDeviceAddressBook(object sender, string location, string password, CDtFaxResultData resultData)
        {
            // sender is the worker itself, passed down from DoWork so that CancellationPending can
            // be polled after each blocking service call.
            BackgroundWorker worker = sender as BackgroundWorker;

            try
            {
                // Get fax device address book
                CDtFaxAddressBook addressBook = getFaxDeviceAddressBook(location, password);
                // Tested after the call returns because CancelAsync cannot interrupt the call. A
                // cancel requested while the request ran, or by a declined prompt that made
                // getFaxDeviceAddressBook return null, takes precedence over the result.
                if (worker.CancellationPending == true)
                {
                    return DtDeviceAddressResultType.Cancel;
                }

                // DetailData is overwritten with the book. The book may be null when the progress
                // dialog closed during the call, yet the attempt still counts as Success and stops
                // the scheme loop.
                resultData.DetailData = addressBook;

                return DtDeviceAddressResultType.Success;
            }
            catch (CDtFaxSendSetException faxSendSetException)
            {
                // Case of cancel
                if (worker.CancellationPending == true)
                {
                    return DtDeviceAddressResultType.Cancel;
                }

                // getFaxSendSetException keeps the SOAP code EMDC1030 unchanged as ErrorCode with
                // empty message data. Here that code leads to the password prompt instead of an
                // error.
                if ((faxSendSetException.InnerException is SoapException) &&
                    (faxSendSetException.ErrorCode != null) &&
                    (faxSendSetException.ErrorCode.Equals("EMDC1030")))
                {
                    // For MeapAdmin password code
                    ShowDialogDelegate showDialogDelegate = new ShowDialogDelegate(showPasswordDialog);
                    if (m_progressDialog.IsClosed == false)
                    {
                        bool isCancel = false;

                        // Limit the number of retries to three
                        if (m_retryCount < CDtFaxSendDialogConstants.MAX_RETRY_COUNT)
                        {
                            // The prompt runs on the UI thread through the progress dialog's
                            // Dispatcher while this worker thread waits. The result is the entered
                            // password, or null when the user dismisses the prompt.
                            string retryPassword = m_progressDialog.Dispatcher.Invoke(showDialogDelegate) as string;

                            if (retryPassword != null)
                            {
                                // Update retry count
                                m_retryCount = m_retryCount + 1;

                                // Retry
                                return setFaxDeviceAddressBook(sender, location, retryPassword, resultData);
                            }
                            else
                            {
                                // If it cancels, openness is ended (at the time of "Cacel", the error message is not displayed)
                                isCancel = true;
                            }
                        }
                        else
                        {
                            isCancel = true;
                        }

                        if (isCancel == true)
                        {
                            // If it cancels, openness is ended (at the time of "Cacel", the error message is not displayed)
                            CloseProgressDialogDelegate closeProgressDialogDelegate = new CloseProgressDialogDelegate(m_progressDialog.Finish);
                            if (m_progressDialog.IsClosed == false)
                            {
                                // Finish is told the run did not complete normally. Since the
                                // attempt returns Cancel, DoWork marks the run cancelled and no
                                // error message is shown.
                                m_progressDialog.Dispatcher.Invoke(closeProgressDialogDelegate, false);
                            }

                            return DtDeviceAddressResultType.Cancel;
                        }
                    }
                    else
                    {
                        // With the progress dialog already closed, no prompt is shown and the run
                        // ends as a cancel.
                        return DtDeviceAddressResultType.Cancel;
                    }
                }
                else if (faxSendSetException.InnerException is WebException)
                {
                    WebException webEx = faxSendSetException.InnerException as WebException;
                    // Only protocol errors carry an HTTP response whose status and Location header
                    // can be inspected. Other web failures go straight to the failure recording
                    // below.
                    if (webEx.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpWebResponse httpResponse = webEx.Response as HttpWebResponse;
                        if (httpResponse != null)
                        {
                            // Supports HTTP->HTTPS
                            DtDeviceAddressResultType result = setFaxDeviceAddressBook(sender, httpResponse, resultData);
                            if (result != DtDeviceAddressResultType.None)
                            {
                                return result;
                            }
                        }
                    }
                }

                // The failure is recorded even when the result will be Continue. If no later
                // attempt succeeds, the exception from the last attempt is what the completion
                // handler shows.
                resultData.Result = CDtFaxResultData.DtResultType.Failure;
                resultData.DetailData = faxSendSetException;
                resultData.ErrorMessageData = faxSendSetException.ErrorMessageData;

                // The inner exception, not the wrapper, is tested. A WebException with
                // ConnectFailure, for example an unreachable HTTP port, returns Continue so DoWork
                // tries the https URL. Anything else returns Error and ends the loop.
                if (isRetryException(faxSendSetException.InnerException))
                {
                    return DtDeviceAddressResultType.Continue;
                }

                return DtDeviceAddressResultType.Error;
            }
        }

        /// <summary>
        /// Set fax device address
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="urlHeader">Url header</param>
        /// <param name="portNo">Poat number</param>
        /// <param name="password">Password</param>
        /// <param name="resultData">result data</param>
        private DtDeviceAddressResultType setFaxDeviceAddressBook(object sender, string urlHeader, string portNo, string password, CDtFaxResultData resultData)
        {
            string location = urlHeader + m_deviceAddress + ":" + portNo + "/DesktopCommunicator";

            return setFaxDeviceAddressBook(sender, location, password, resultData);
        }

        /// <summary>
        /// Set fax device address
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="httpResponse">http response</param>
        /// <param name="resultData">result data</param>
        private DtDeviceAddressResultType setFaxDeviceAddressBook(object sender, HttpWebResponse httpResponse, CDtFaxResultData resultData)
        {
            // Returns None for a null response, a status outside the list, or a missing or empty
            // Location header, so the caller records the original exception.
            if (httpResponse != null)
            {
                // HttpStatusCode gives several codes two names: MultipleChoices and Ambiguous,
                // MovedPermanently and Moved, Found and Redirect, SeeOther and RedirectMethod,
                // TemporaryRedirect and RedirectKeepVerb. The list therefore covers exactly the
                // statuses 300 to 307.
                if ((httpResponse.StatusCode == HttpStatusCode.MultipleChoices) || (httpResponse.StatusCode == HttpStatusCode.Ambiguous) ||
                    (httpResponse.StatusCode == HttpStatusCode.MovedPermanently) || (httpResponse.StatusCode == HttpStatusCode.Moved) ||
                    (httpResponse.StatusCode == HttpStatusCode.Found) || (httpResponse.StatusCode == HttpStatusCode.Redirect) ||
                    (httpResponse.StatusCode == HttpStatusCode.SeeOther) || (httpResponse.StatusCode == HttpStatusCode.RedirectMethod) ||
                    (httpResponse.StatusCode == HttpStatusCode.NotModified) || (httpResponse.StatusCode == HttpStatusCode.UseProxy) ||
                    (httpResponse.StatusCode == HttpStatusCode.Unused) ||
                    (httpResponse.StatusCode == HttpStatusCode.TemporaryRedirect) || (httpResponse.StatusCode == HttpStatusCode.RedirectKeepVerb))
                {
                    // The Location value is used as given and becomes the proxy's Url on the next
                    // attempt. Because the retry passes through this method again, a further
                    // redirect from that URL is followed in the same way.
                    string location = httpResponse.Headers["Location"];
                    if (string.IsNullOrEmpty(location) == false)
                    {
                        // Retry
                        return setFaxDeviceAddressBook(sender, location, string.Empty, resultData);
                    }
                }
            }

            return DtDeviceAddressResultType.None;
        }

        /// <summary>
        /// Execute the device address and returns the device address book information
        /// </summary>
        /// <param name="location">The URL of the device</param>
        /// <param name="password">Password</param>
        /// <returns>device address book information</returns>
        private CDtFaxAddressBook getFaxDeviceAddressBook(string location, string password)
        {
            // The caller name is computed once and reused for the start and end log entries and
            // for every per-call log comment below.
            string invokeMethod = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(invokeMethod, "Location={0}", location);

                FaxAddressList[] ipFaxAddress = null;
                FaxAddressListEx[] ipFaxAddressEx = null;
                FaxAddressListEx2[] ipFaxAddressEx2 = null;
                FaxAddressListEx3[] ipSymbolsFaxAddressEx3 = null;
                // version stays 0 for 1.0 and 1.1 devices. The conversion step below relies on
                // that to choose the FaxAddressList overload.
                double version = 0;

                // The proxy is disposed when this block ends. All service calls happen inside it,
                // and the conversion and .ABK writing afterwards use only the returned arrays.
                using (DesktopCommunicatorService dtcService = new DesktopCommunicatorService())
                {
                    try
                    {
                        // Connection destination
                        dtcService.Url = location;

                        // Prevent the communication freeze
                        ServicePointManager.Expect100Continue = false;

                        // The verification of the server certificate
                        if (location.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                        {
                            ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;
                        }

                        // The version is detected once per instance and cached. The http attempt,
                        // the https attempt, redirects and password retries all reuse the first
                        // answer.
                        if (string.IsNullOrEmpty(m_desktopCommunicatorVersion))
                        {
                            // Version acquisition
                            try
                            {
                                CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetCommunicatorVersion at {0}", invokeMethod);
                                m_desktopCommunicatorVersion = dtcService.GetCommunicatorVersion();
                                // Only the last dot-separated part is removed: "3.2.0" becomes
                                // "3.2" and "1.1.5" becomes "1.1", which matches the constants. A
                                // value with no dot, or with its only dot at position 0, is kept
                                // whole.
                                int index = m_desktopCommunicatorVersion.LastIndexOf('.');
                                if (index > 0)
                                {
                                    m_desktopCommunicatorVersion = m_desktopCommunicatorVersion.Remove(index);
                                }
                            }
                            catch (SoapException err)
                            {
                                // A SoapException whose message equals DTC_VERSION_1_MSG exactly
                                // is taken to mean a version 1.0 service, and the access code is
                                // cleared. Any other SoapException is rethrown to the handler
                                // below and becomes an error.
                                if (DTC_VERSION_1_MSG.Equals(err.Message))
                                {
                                    m_desktopCommunicatorVersion = DTC_VERSION_1;
                                    m_accessCode = string.Empty;
                                }
                                else
                                {
                                    throw;
                                }
                            }

                            CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:Version={0}", m_desktopCommunicatorVersion);
                        }

                        // Acquire the device address
                        if (m_desktopCommunicatorVersion.Equals(DTC_VERSION_1))
                        {
                            // Version1.0 -> AddressBook only
                            CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetFaxAddressList at {0}", invokeMethod);
                            // Version 1.0 calls take only the password. The access code is not
                            // sent and was cleared above.
                            ipFaxAddress = dtcService.GetFaxAddressList(password);
                        }
                        else if (m_desktopCommunicatorVersion.Equals(DTC_VERSION_1_1))
                        {
                            // Version1.1 -> AddressBook only
                            if (accessCodeSpecification() == false)
                            {
                                // Convert the cancellation in this situation (user cancel)
                                return null;
                            }
                            CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetFaxAddressListWithAccessCode at {0}", invokeMethod);
                            // Version 1.1 adds the access code, which accessCodeSpecification has
                            // just filled in from the user or kept from an earlier answer. The
                            // returned FaxAddressList is converted the same way as for 1.0.
                            ipFaxAddress = dtcService.GetFaxAddressListWithAccessCode(password, m_accessCode);
                        }
                        else
                        {
                            // Later Version1.1 -> AddressBook and OneTouch support
                            if (addressTypeSpecification() == false)
                            {
                                // Convert the cancellation in this situation (user cancel)
                                return null;
                            }
                            CDtDefines.Logger.LogComment(15u, "CommunicatorVersion: String is changed Double at {0}", m_desktopCommunicatorVersion);
                            // Parsing uses the invariant culture, so "3.1" reads as 3.1 whatever
                            // the user's decimal separator. A non-numeric value throws
                            // FormatException, which the outer SystemException handler wraps.
                            version = double.Parse(m_desktopCommunicatorVersion, CultureInfo.InvariantCulture);
                            // Checks run from the highest version down: 3.2 and above use the
                            // phonetic-symbols calls, 3.1 up to 3.2 the IP calls, and anything
                            // lower the FCode calls. If the address type is neither AddressBook
                            // nor OneTouch, no call is made and the arrays stay null.
                            if (version >= DTC_VERSION_3_2)
                            {
                                // Information of AddressBook/Information of OneTouch
                                if (m_deviceAddressType == DtDeviceAddressType.AddressBook)
                                {
                                    CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetFaxAddressListWithPhoneticSymbols at {0}", invokeMethod);
                                    ipSymbolsFaxAddressEx3 = dtcService.GetFaxAddressListWithPhoneticSymbols(password, m_accessCode);
                                }
                                else if (m_deviceAddressType == DtDeviceAddressType.OneTouch)
                                {
                                    CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetOneTouchAddresListWithPhoneticSymbols at {0}", invokeMethod);
                                    // One-touch calls take only the password.
                                    // addressTypeSpecification sets m_accessCode to null when the
                                    // user chooses this type.
                                    ipSymbolsFaxAddressEx3 = dtcService.GetOneTouchAddresListWithPhoneticSymbols(password);
                                }
                            }
                            else if (version >= DTC_VERSION_3_1)
                            {
                                // Information of AddressBook/Information of OneTouch
                                if (m_deviceAddressType == DtDeviceAddressType.AddressBook)
                                {
                                    CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetFaxAddressListWithIP at {0}", invokeMethod);
                                    ipFaxAddressEx2 = dtcService.GetFaxAddressListWithIP(password, m_accessCode);
                                }
                                else if (m_deviceAddressType == DtDeviceAddressType.OneTouch)
                                {
                                    CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetOneTouchAddresListWithIP at {0}", invokeMethod);
                                    ipFaxAddressEx2 = dtcService.GetOneTouchAddresListWithIP(password);
                                }
                            }
                            else
                            {
                                // Information of AddressBook/Information of OneTouch
                                if (m_deviceAddressType == DtDeviceAddressType.AddressBook)
                                {
                                    CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetFaxAddressListWithFCode at {0}", invokeMethod);
                                    ipFaxAddressEx = dtcService.GetFaxAddressListWithFCode(password, m_accessCode);
                                }
                                else if (m_deviceAddressType == DtDeviceAddressType.OneTouch)
                                {
                                    CDtDefines.Logger.LogComment(15u, "DesktopCommunicatorService:GetOneTouchAddresList at {0}", invokeMethod);
                                    ipFaxAddressEx = dtcService.GetOneTouchAddresList(password);
                                }
                            }
                        }
                    }
                    catch (UriFormatException ex)
                    {
                        // Each failure is logged and wrapped with an error code by
                        // getFaxSendSetException before it leaves the using block, so
                        // setFaxDeviceAddressBook receives a CDtFaxSendSetException with the
                        // original as its inner exception.
                        CDtDefines.Logger.LogErrorException(ex);
                        throw getFaxSendSetException(ex);
                    }
                    catch (WebException webException)
                    {
                        // WebException derives from InvalidOperationException, so this handler
                        // must stay before the InvalidOperationException one to keep its own
                        // handling.
                        CDtDefines.Logger.LogErrorException(webException);
                        CDtDefines.Logger.LogError("WebException.Status={0}", webException.Status.ToString());
                        throw getFaxSendSetException(webException);
                    }
                    catch (SoapException soapException)
                    {
                        CDtDefines.Logger.LogErrorException(soapException);
                        throw getFaxSendSetException(soapException);
                    }
                    catch (InvalidOperationException err)
                    {
                        CDtDefines.Logger.LogErrorException(err);
                        throw getFaxSendSetException(err);
                    }
                }

                // If the progress dialog was closed while the service call ran, nothing is
                // converted or written and null is returned.
                if (m_progressDialog.IsClosed == false)
                {
                    CDtFaxAddressBook addressBook = null;
                    // Acquired device address of "Desktop Communicator Version 3.2" acquires to the fax AddressData and  create
                    if (version >= DTC_VERSION_3_2)
                    {
                        // version still holds the parsed number, so the same thresholds that
                        // picked the service call also pick the matching converter. Each converter
                        // throws a CDtFaxSendSetException when its array is null or empty.
                        addressBook = getOutputFaxAddressBook(ipSymbolsFaxAddressEx3);
                    }
                    // Acquired device address of "Desktop Communicator Version 3.1" acquires to the fax AddressData and  create
                    else if (version >= DTC_VERSION_3_1)
                    {
                        addressBook = getOutputFaxAddressBook(ipFaxAddressEx2);
                    }
                    else
                    {
                        // Convert and update the Output Format Office printing group(.ABK file)
                        addressBook = getOutputFaxAddressBook(ipFaxAddress, ipFaxAddressEx);
                    }
                    // A CDtFaxSendSetException from the write is only logged as a warning and the
                    // book is still returned, so a failed local file never turns a successful
                    // fetch into an error. Other exception types are not caught here.
                    try
                    {
                        // Write device specific group(.ABK file)
                        CDtFaxAbkFileManager.AbkFileWrite(CDtFaxSendDialogCommon.GetDeviceAbkFilePath(m_deviceName), addressBook, "ELROVO");
                    }
                    catch (CDtFaxSendSetException)
                    {
                        // Even if .abk writing ends in failure, acquisition of destination information succeeded, so proceed
                        CDtDefines.Logger.LogWarning("Device AbkFile({0}) write failed at {1}", m_deviceName, invokeMethod);
                        return addressBook;
                    }

                    return addressBook;
                }

                return null;
            }
            catch (SystemException err)
            {
                // Catches what the inner handlers did not, such as a FormatException from the
                // version parse, and wraps it the same way with an error code.
                CDtDefines.Logger.LogErrorException(err);
                throw getFaxSendSetException(err);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(invokeMethod);
            }
        }

        /// <summary>
        /// Get FaxAddressBook that is used to be transmitted to client
        /// </summary>
        /// <param name="i_faxAddress">FaxAddress</param>
        /// <param name="i_faxAddressEx">FaxAddressEx</param>
        /// <returns>FaxAddressBook</returns>
        private CDtFaxAddressBook getOutputFaxAddressBook(FaxAddressList[] i_faxAddress, FaxAddressListEx[] i_faxAddressEx)
        {
            // Builds the FaxDevice book for the plain and FCode replies. Which array is read
            // depends only on m_desktopCommunicatorVersion, and the other argument is ignored.
            CDtFaxAddressBook outputFaxAddressBook = new CDtFaxAddressBook(FaxAddressBookType.FaxDevice);

            // Version1.0/1.1
            if (m_desktopCommunicatorVersion.Equals(DTC_VERSION_1) ||
                m_desktopCommunicatorVersion.Equals(DTC_VERSION_1_1))
            {
                // An empty reply raises an error rather than producing an empty book, so the user
                // sees a message instead of an empty address list.
                if ((i_faxAddress == null) || (i_faxAddress.Length == 0))
                {
                    string errorCode = "UFX08002";
                    throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0034", errorCode), errorCode);
                }

                CDtDefines.Logger.LogComment(15u, "The number of data before converting the data : i_faxAddress.Length={0}", i_faxAddress.Length);
                // RecordDn is the 1-based position in the reply and is counted for skipped entries
                // too. For destinations "111", empty and "333", the records get RecordDn "1" and
                // "3", and the empty entry is left out.
                int nRecordMaximum = 1;
                for (int i = 0; i < i_faxAddress.Length; i++)
                {
                    if (string.IsNullOrEmpty(i_faxAddress[i].Destination) == false)
                    {
                        CDtFaxAddress newFaxAddress = new CDtFaxAddress();
                        newFaxAddress.RecordDn = nRecordMaximum.ToString(CultureInfo.InvariantCulture);
                        newFaxAddress.FaxSendToName = i_faxAddress[i].Name;
                        newFaxAddress.FaxNumber = i_faxAddress[i].Destination;
                        // The 1.0 and 1.1 replies are used only for name and destination. Every
                        // record is fixed to G3, dial-number type, record type g3fax and the
                        // current access code.
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.G3;
                        newFaxAddress.DialNumberType = (short)DtDestinationType.DialNumber;
                        newFaxAddress.RecordType = "g3fax";
                        newFaxAddress.AccessCode = m_accessCode;

                        outputFaxAddressBook.AddFaxAddressRecord(newFaxAddress);
                    }
                    nRecordMaximum++;
                }
            }
            // Public spool V3 or later
            else
            {
                // A separate error code distinguishes an empty reply of this kind from an empty
                // 1.0 or 1.1 reply.
                if ((i_faxAddressEx == null) || (i_faxAddressEx.Length == 0))
                {
                    string errorCode = "UFX08015";
                    throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0034", errorCode), errorCode);
                }

                CDtDefines.Logger.LogComment(15u, "The number of data before converting the data : i_faxAddressEx.Length={0}", i_faxAddressEx.Length);
                // Every entry is kept here, including those without a destination, and RecordDn
                // comes from the device's ID rather than from the position.
                for (int i = 0; i < i_faxAddressEx.Length; i++)
                {
                    CDtFaxAddress newFaxAddress = new CDtFaxAddress();
                    newFaxAddress.FaxSendToName = i_faxAddressEx[i].Name;
                    newFaxAddress.FaxNumber = i_faxAddressEx[i].Destination;
                    // Default is used for every record here, unlike the 3.1 and 3.2 converters,
                    // which map the mode string from the reply.
                    newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.Default;
                    newFaxAddress.DialNumberType = (short)DtDestinationType.DialNumber;

                    // If fax numbers are empty, it is considered that group member (destination) information
                    if (string.IsNullOrEmpty(newFaxAddress.FaxNumber) == true)
                    {
                        newFaxAddress.RecordType = "groupofids";
                    }
                    else
                    {
                        newFaxAddress.RecordType = "g3fax";
                    }

                    newFaxAddress.FCode = i_faxAddressEx[i].FCode;
                    newFaxAddress.FCodePassword = i_faxAddressEx[i].FCodePassword;

                    // The one-touch short name is copied only when one-touch entries were
                    // requested. Address-book records leave ShortName unset.
                    if (m_deviceAddressType == DtDeviceAddressType.OneTouch)
                    {
                        newFaxAddress.ShortName = i_faxAddressEx[i].OneTouchName;
                    }

                    newFaxAddress.RecordDn = i_faxAddressEx[i].ID.ToString(CultureInfo.InvariantCulture);
                    // IDList holds the member IDs of a group entry. Each one is added as a group
                    // member, written with the invariant culture like RecordDn.
                    if (i_faxAddressEx[i].IDList != null)
                    {
                        foreach (int id in i_faxAddressEx[i].IDList)
                        {
                            newFaxAddress.AddGroupMember(id.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                    newFaxAddress.AccessCode = m_accessCode;

                    outputFaxAddressBook.AddFaxAddressRecord(newFaxAddress);
                }
            }
            return outputFaxAddressBook;
        }

        /// <summary>
        /// Get FaxAddressBook that is used to be transmitted to client
        /// </summary>
        /// <param name="i_ipFaxAddressEx2">FaxAddressEx2</param>
        /// <returns>FaxAddressBook</returns>
        private CDtFaxAddressBook getOutputFaxAddressBook(FaxAddressListEx2[] i_ipFaxAddressEx2)
        {
            // Converts the 3.1 reply. Unlike the older formats, each entry brings its own
            // communication mode and destination type as strings.
            CDtFaxAddressBook outputFaxAddressBook = new CDtFaxAddressBook(FaxAddressBookType.FaxDevice);

            // IPFAX M print group V1 V2 or later
            if (i_ipFaxAddressEx2 == null || i_ipFaxAddressEx2.Length == 0)
            {
                string errorCode = "UFX08014";
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0034", errorCode), errorCode);
            }

            CDtDefines.Logger.LogComment(15u, "The number of data before converting the data : i_faxAddressEx2.Length={0}", i_ipFaxAddressEx2.Length);
            for (int i = 0; i < i_ipFaxAddressEx2.Length; i++)
            {
                CDtFaxAddress newFaxAddress = new CDtFaxAddress();
                newFaxAddress.FaxSendToName = i_ipFaxAddressEx2[i].Name;
                newFaxAddress.FaxNumber = i_ipFaxAddressEx2[i].Destination;

                // Mode strings are matched exactly. Any other text, including the values of
                // COMMUNICATION_MODE_UNKNOWN and UNDEFINED, maps to Unknown.
                switch (i_ipFaxAddressEx2[i].CommunicationMode)
                {
                    case COMMUNICATION_MODE_G3:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.G3;
                        break;
                    case COMMUNICATION_MODE_INTRA:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.INTRA;
                        break;
                    case COMMUNICATION_MODE_NGN:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.NGN;
                        break;
                    case COMMUNICATION_MODE_NGN_MNUM:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.NGN_MNUM;
                        break;
                    case COMMUNICATION_MODE_GW:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.GW;
                        break;
                    default:
                        // If it acquires what other than this, it excludes (because it assigns "G3" when changing to the fax address and .mlf)
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.Unknown;
                        break;
                }

                // URI destinations also set IsUri. Any unrecognised destination type maps to
                // Unknown.
                switch (i_ipFaxAddressEx2[i].DestinationType)
                {
                    case DESTINATION_TYPE_DIAL_NUMBER:
                        newFaxAddress.DialNumberType = (short)DtDestinationType.DialNumber;
                        break;
                    case DESTINATION_TYPE_URI_ADDRESS:
                        newFaxAddress.DialNumberType = (short)DtDestinationType.UriAddress;
                        newFaxAddress.IsUri = true;
                        break;
                    default:
                        // In an unknown value, it excludes
                        newFaxAddress.DialNumberType = (short)DtDestinationType.Unknown;
                        break;
                }

                // If fax numbers are empty, it is considered that group member (destination) information
                if (string.IsNullOrEmpty(newFaxAddress.FaxNumber) == true)
                {
                    newFaxAddress.RecordType = "groupofids";
                }
                else
                {
                    // G3: g3fax, GW/NGN/NGN_MNUM/INTRA: ipfax
                    if (newFaxAddress.CommunicationMode == (short)DtCommunicationModeType.G3)
                    {
                        newFaxAddress.RecordType = "g3fax";
                    }
                    else
                    {
                        newFaxAddress.RecordType = "ipfax";
                    }
                }

                // FCode fields, the one-touch short name, the ID-based RecordDn, group members and
                // the access code are filled the same way as in the FCode converter.
                newFaxAddress.FCode = i_ipFaxAddressEx2[i].FCode;
                newFaxAddress.FCodePassword = i_ipFaxAddressEx2[i].FCodePassword;

                if (m_deviceAddressType == DtDeviceAddressType.OneTouch)
                {
                    newFaxAddress.ShortName = i_ipFaxAddressEx2[i].OneTouchName;
                }

                newFaxAddress.RecordDn = i_ipFaxAddressEx2[i].ID.ToString(CultureInfo.InvariantCulture);
                if (i_ipFaxAddressEx2[i].IDList != null)
                {
                    foreach (int id in i_ipFaxAddressEx2[i].IDList)
                    {
                        newFaxAddress.AddGroupMember(id.ToString(CultureInfo.InvariantCulture));
                    }
                }
                newFaxAddress.AccessCode = m_accessCode;

                outputFaxAddressBook.AddFaxAddressRecord(newFaxAddress);
            }

            return outputFaxAddressBook;
        }

        /// <summary>
        /// Get FaxAddressBook that is used to be transmitted to client
        /// </summary>
        /// <param name="i_symbolsFaxAddressEx3">FaxAddressEx3</param>
        /// <returns>FaxAddressBook</returns>
        private CDtFaxAddressBook getOutputFaxAddressBook(FaxAddressListEx3[] i_symbolsFaxAddressEx3)
        {
            // Converts the 3.2 reply. It repeats the 3.1 mapping of mode, destination type, record
            // type and group members and also fills the reading of the name.
            CDtFaxAddressBook outputFaxAddressBook = new CDtFaxAddressBook(FaxAddressBookType.FaxDevice);

            // IPFAX M print group V1 V2 or later
            if (i_symbolsFaxAddressEx3 == null || i_symbolsFaxAddressEx3.Length == 0)
            {
                string errorCode = "UFX08016";
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0034", errorCode), errorCode);
            }

            CDtDefines.Logger.LogComment(15u, "The number of data before converting the data : i_symbolsFaxAddressEx3.Length={0}", i_symbolsFaxAddressEx3.Length);
            for (int i = 0; i < i_symbolsFaxAddressEx3.Length; i++)
            {
                CDtFaxAddress newFaxAddress = new CDtFaxAddress();
                newFaxAddress.FaxSendToName = i_symbolsFaxAddressEx3[i].Name;
                newFaxAddress.FaxNumber = i_symbolsFaxAddressEx3[i].Destination;

                // Same exact-match mapping as the 3.1 converter. The two switches must list the
                // same mode strings for both versions to classify records alike.
                switch (i_symbolsFaxAddressEx3[i].CommunicationMode)
                {
                    case COMMUNICATION_MODE_G3:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.G3;
                        break;
                    case COMMUNICATION_MODE_INTRA:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.INTRA;
                        break;
                    case COMMUNICATION_MODE_NGN:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.NGN;
                        break;
                    case COMMUNICATION_MODE_NGN_MNUM:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.NGN_MNUM;
                        break;
                    case COMMUNICATION_MODE_GW:
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.GW;
                        break;
                    default:
                        // If it acquires what other than this, it excludes (because it assigns "G3" when changing to the fax address and .mlf)
                        newFaxAddress.CommunicationMode = (short)DtCommunicationModeType.Unknown;
                        break;
                }

                switch (i_symbolsFaxAddressEx3[i].DestinationType)
                {
                    case DESTINATION_TYPE_DIAL_NUMBER:
                        newFaxAddress.DialNumberType = (short)DtDestinationType.DialNumber;
                        break;
                    case DESTINATION_TYPE_URI_ADDRESS:
                        newFaxAddress.DialNumberType = (short)DtDestinationType.UriAddress;
                        newFaxAddress.IsUri = true;
                        break;
                    default:
                        // In an unknown value, it excludes
                        newFaxAddress.DialNumberType = (short)DtDestinationType.Unknown;
                        break;
                }

                // If fax numbers are empty, it is considered that group member (destination) information
                if (string.IsNullOrEmpty(newFaxAddress.FaxNumber) == true)
                {
                    newFaxAddress.RecordType = "groupofids";
                }
                else
                {
                    // G3: g3fax, GW/NGN/NGN_MNUM/INTRA: ipfax
                    if (newFaxAddress.CommunicationMode == (short)DtCommunicationModeType.G3)
                    {
                        newFaxAddress.RecordType = "g3fax";
                    }
                    else
                    {
                        newFaxAddress.RecordType = "ipfax";
                    }
                }

                newFaxAddress.FCode = i_symbolsFaxAddressEx3[i].FCode;
                newFaxAddress.FCodePassword = i_symbolsFaxAddressEx3[i].FCodePassword;

                if (m_deviceAddressType == DtDeviceAddressType.OneTouch)
                {
                    newFaxAddress.ShortName = i_symbolsFaxAddressEx3[i].OneTouchName;
                }

                newFaxAddress.RecordDn = i_symbolsFaxAddressEx3[i].ID.ToString(CultureInfo.InvariantCulture);
                if (i_symbolsFaxAddressEx3[i].IDList != null)
                {
                    foreach (int id in i_symbolsFaxAddressEx3[i].IDList)
                    {
                        newFaxAddress.AddGroupMember(id.ToString(CultureInfo.InvariantCulture));
                    }
                }

                // The phonetic reading is the only field this converter adds over the 3.1 one, and
                // it is stored in NameRead as received.
                newFaxAddress.NameRead = i_symbolsFaxAddressEx3[i].PhoneticSymbols;

                newFaxAddress.AccessCode = m_accessCode;

                outputFaxAddressBook.AddFaxAddressRecord(newFaxAddress);
            }
            return outputFaxAddressBook;
        }

        /// <summary>
        /// Specify the access code for the Address Book
        /// </summary>
        /// <returns>Whether the user specified setting information is OK</returns>
        private bool accessCodeSpecification()
        {
            // m_userInputed is shared with addressTypeSpecification and is only ever set to true,
            // so the prompt appears once. Later attempts, redirects and later calls on this
            // instance reuse the answer.
            if (m_userInputed == false)
            {
                if (m_progressDialog.IsClosed == false)
                {
                    // The lambda builds and shows the dialog on the UI thread, because WPF windows
                    // must be created and shown on their dispatcher thread. This worker thread
                    // blocks in Dispatcher.Invoke until the lambda returns.
                    Func<string> func = () =>
                    {
                        CDtFaxDeviceAddressDialog deviceDialog = new CDtFaxDeviceAddressDialog(m_progressDialog, m_accessCode);

                        // Tested again on the UI thread, because the progress dialog may have been
                        // closed between the worker-thread test and this delegate running.
                        if (m_progressDialog.IsClosed == false)
                        {
                            deviceDialog.ShowDialog();

                            if (deviceDialog.DialogResult.HasValue == true)
                            {
                                if (deviceDialog.DialogResult.Value == true)
                                {
                                    // Only an OK result returns the entered code. A null or false
                                    // DialogResult returns null, which the caller treats as a
                                    // cancel.
                                    return deviceDialog.AccessCode;
                                }
                            }

                            return null;
                        }
                        else
                        {
                            return null;
                        }
                    };

                    string accessCode = m_progressDialog.Dispatcher.Invoke<string>(func);

                    if (accessCode != null)
                    {
                        // The stored code is used for every later service call, and the converters
                        // copy it into each CDtFaxAddress.
                        m_accessCode = accessCode;

                        m_userInputed = true;
                    }
                    else
                    {
                        // Requesting cancellation first makes CancellationPending true, so when
                        // getFaxDeviceAddressBook returns null, setFaxDeviceAddressBook reports
                        // Cancel instead of Success.
                        CancelAsync();
                        // Dialog termination merely
                        CloseProgressDialogDelegate closeProgressDialogDelegate = new CloseProgressDialogDelegate(m_progressDialog.Finish);
                        if (m_progressDialog.IsClosed == false)
                        {
                            m_progressDialog.Dispatcher.Invoke(closeProgressDialogDelegate, false);
                        }

                        return false;
                    }
                }
                else
                {
                    // When the progress dialog is already closed, no prompt is shown and no cancel
                    // is requested. getFaxDeviceAddressBook then returns null.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Add type specification of Address Book and One Touch
        /// </summary>
        /// <returns>Whether the user specified setting information is OK</returns>
        private bool addressTypeSpecification()
        {
            if (m_userInputed == false)
            {
                if (m_progressDialog.IsClosed == false)
                {
                    // Declared outside the lambda so this worker thread can read the chosen type
                    // and code after Dispatcher.Invoke returns, while the dialog itself is created
                    // and shown on the UI thread.
                    CDtFaxDeviceAddressDialog deviceDialog = null;
                    Func<bool?> func = () =>
                    {
                        deviceDialog = new CDtFaxDeviceAddressDialog(m_progressDialog, m_accessCode, m_deviceAddressType);
                        deviceDialog.ShowDialog();

                        return deviceDialog.DialogResult.Value;
                    };

                    // The worker blocks here until the user closes the type dialog. Anything other
                    // than true is handled as a cancel below.
                    bool? dialogResult = m_progressDialog.Dispatcher.Invoke<bool?>(func);

                    if ((dialogResult.HasValue == true) && (dialogResult.Value == true))
                    {
                        m_deviceAddressType = deviceDialog.AddressType;
                        // The access code is kept only for AddressBook. Choosing OneTouch sets it
                        // to null, because the one-touch service calls take only the password, and
                        // the converters then copy null into each record.
                        m_accessCode = ((m_deviceAddressType == DtDeviceAddressType.AddressBook) ? deviceDialog.AccessCode : null);

                        m_userInputed = true;
                    }
                    else
                    {
                        // Same cancel sequence as in accessCodeSpecification: request
                        // cancellation, then close the progress dialog as not completed.
                        CancelAsync();
                        // Dialog termination merely
                        CloseProgressDialogDelegate closeProgressDialogDelegate = new CloseProgressDialogDelegate(m_progressDialog.Finish);
                        if (m_progressDialog.IsClosed == false)
                        {
                            m_progressDialog.Dispatcher.Invoke(closeProgressDialogDelegate, false);
                        }

                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Convert the exception class to thrown by the fax dispatch dialog
        /// </summary>
        /// <param name="ex">exception</param>
        /// <returns>thrown by the fax dispatch dialog</returns>
        private static CDtFaxSendSetException getFaxSendSetException(Exception ex)
        {
            // Maps an exception to a CDtFaxSendSetException with a UFX error code and a message
            // id, keeping the original as inner exception. Checks run from specific to general:
            // WebException before its base class InvalidOperationException, and UriFormatException
            // and SoapException before the final SystemException case.
            string errorCode = string.Empty;

            // ConvertUrl
            if (ex is UriFormatException)
            {
                errorCode = "UFX08003";

                return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0035", errorCode), ex, errorCode);
            }

            WebException webEx = ex as WebException;
            if (webEx != null)
            {
                // Do not respond
                if (webEx.Status == WebExceptionStatus.ConnectFailure)
                {
                    errorCode = "UFX08004";

                    return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0035", errorCode), ex, errorCode);
                }
                // Server Error
                else if (webEx.Status == WebExceptionStatus.ProtocolError)
                {
                    // The response URI and status are only logged here. Redirects are handled
                    // afterwards by setFaxDeviceAddressBook, which inspects the same response
                    // through the inner exception.
                    HttpWebResponse httpResponse = webEx.Response as HttpWebResponse;
                    if (httpResponse != null)
                    {
                        CDtDefines.Logger.LogError("HttpResponse.ResponseUri={0}", httpResponse.ResponseUri);
                        CDtDefines.Logger.LogError("HttpResponse.Status={0}:{1}", httpResponse.StatusCode, httpResponse.StatusDescription);
                    }

                    errorCode = "UFX08005";

                    return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0033", errorCode), ex, errorCode);
                }
                else
                {
                    // Other Web Error
                    errorCode = "UFX08006";
                    return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0035", errorCode), ex, errorCode);
                }
            }

            SoapException soapEx = ex as SoapException;
            if (soapEx != null)
            {
                string errorSoapCode = string.Empty;
                string errorSoapMessage = string.Empty;

                // The detail is read by position: the first child's text is taken as the error
                // code and the last child's text as the message. With a single child, both come
                // from the same node.
                if (soapEx.Detail != null)
                {
                    if (soapEx.Detail.FirstChild != null)
                    {
                        errorSoapCode = soapEx.Detail.FirstChild.InnerText;
                    }
                    if (soapEx.Detail.LastChild != null)
                    {
                        errorSoapMessage = soapEx.Detail.LastChild.InnerText;
                    }
                }

                // A SoapException without a code in its detail gets a different error code from
                // one whose code is not recognised.
                if (string.IsNullOrEmpty(errorSoapCode) == false)
                {
                    CDtDefines.Logger.LogError("SoapErrorCode={0}", errorSoapCode);
                    CDtDefines.Logger.LogError("SoapErrorMessage={0}", errorSoapMessage);

                    if (errorSoapCode.Equals("EMDC1010"))
                    {
                        errorCode = "UFX08009";

                        return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0072", errorCode), ex, errorCode);
                    }
                    else if (errorSoapCode.Equals("EMDC1030"))
                    {
                        // ErrorCode is the SOAP code itself and the message data is empty.
                        // setFaxDeviceAddressBook checks for exactly this code to show the
                        // password prompt, so this exception is never shown as an error message.
                        return new CDtFaxSendSetException(new CDtMessageData(), ex, errorSoapCode);
                    }
                    else if (errorSoapCode.Equals("EMDC1040"))
                    {
                        errorCode = "UFX08012";
                        return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0089", errorCode), ex, errorCode);
                    }
                    else if (errorSoapCode.Equals("EMDC1050"))
                    {
                        errorCode = "UFX08013";
                        return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0090", errorCode), ex, errorCode);
                    }
                    else
                    {
                        // Other Error
                        errorCode = "UFX08010";

                        return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0036", errorCode), ex, errorCode);
                    }
                }
                else
                {
                    // PostError
                    errorCode = "UFX08007";

                    return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0036", errorCode), ex, errorCode);
                }
            }

            // Convert error
            if (ex is InvalidOperationException)
            {
                errorCode = "UFX08011";

                return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0033", errorCode), ex, errorCode);
            }

            // Other error
            if (ex is SystemException)
            {
                errorCode = "UFX08008";

                return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0036", errorCode), ex, errorCode);
            }

            // Unknown Error
            errorCode = "UFX08018";

            return new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0036", errorCode), ex, errorCode);
        }

        /// <summary>
        /// X509 server certificate verification by the callback method
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="certificate">X509 certificate</param>
        /// <param name="chain">X509 certificate chain</param>
        /// <param name="sslPolicyErrors">SSL policyErrors</param>
        /// <returns>Success:true, Otherwise:false</returns>
        private static bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        /// <summary>
        /// Whether or not to perform Retry processing for exception
        /// </summary>
        /// <param name="exception"> Exception </param>
        /// <returns> true: Yes, false: No </returns>
        private static bool isRetryException(Exception exception)
        {
            // Returns true only for a WebException whose status is ConnectFailure. Timeouts,
            // name-resolution failures, protocol errors, SoapExceptions and a null exception
            // return false, so DoWork stops at that attempt.
            if (exception == null)
            {
                return false;
            }

            WebException webEx = exception as WebException;
            if ((webEx != null) && (webEx.Status == WebExceptionStatus.ConnectFailure))
            {
                // It is error when a device cannot be connected
                return true;
            }
            return false;
        }


        /// <summary>
        /// Display of MeapAdmin password prompt
        /// </summary>
        /// <returns>The specified password</returns>
        private string showPasswordDialog()
        {
            // Runs on the UI thread through Dispatcher.Invoke from setFaxDeviceAddressBook. It
            // returns the password only on OK, and null on cancel or when the progress dialog is
            // closed, which the caller turns into Cancel.
            CDtOutputPasswordDialog outputPasswordDialog = new CDtOutputPasswordDialog(m_progressDialog);

            // The IsClosed test comes after the dialog object is built, so when the progress
            // dialog is already closed, the password window is created but never shown.
            if (m_progressDialog.IsClosed == false)
            {
                outputPasswordDialog.ShowDialog();

                if (outputPasswordDialog.DialogResult.HasValue == true)
                {
                    if (outputPasswordDialog.DialogResult.Value == true)
                    {
                        return outputPasswordDialog.Password;
                    }
                }

                return null;
            }
            else
            {
                return null;
            }
        }
    }
}
