/*
 * Runs on a background worker thread to check that the device at an IP address can be reached and
 * offers the custom menu service, and returns a CDtResultData with the outcome. The caller passes
 * an object array: the address string first, then a bool that turns the target and ping checks on.
 * Each failure point sets Error with its own message id and error code. A pending cancellation
 * overrides the outcome.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;

using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// SendButtonのバックグラウンドワーカー
    /// </summary>
    public class CDtSBSettingHasCustomMenuServiceBusinessWorker : CDtSBSettingDialogBusinessWorkerBase
    {
        /// <summary>
        /// Get or set Send Button Target.
        /// </summary>
        public object Target { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSBSettingHasCustomMenuServiceBusinessWorker()
            : base()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Registering the handler here means every RunWorkerAsync on this instance runs
                // the check below, and the outcome reaches RunWorkerCompleted listeners through
                // e.Result.
                DoWork += doWorkHasCustomMenuServiceEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ワーカー定義。
        /// </summary>
        /// <param name="sender">イベントソース。このクラスの呼び出し元呼び出し元となるオブジェクトが渡される想定。nullガードはしない。</param>
        /// <param name="e">イベントデータ。DoWorkEventArgsクラスを想定。DoWorkEventArgs自体のnullガードはしない。</param>
        private void doWorkHasCustomMenuServiceEventHandler(object sender, DoWorkEventArgs e)
        {
            var funcName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            CDtResultData result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(funcName);

                result = new CDtResultData();
                // Starting as Failure means every early return and every catch reports Failure,
                // and only reaching the end of the checks sets Success.
                result.Result = DtResultType.Failure;

                // The argument must be an object array of at least two items, with a boxed bool at
                // index 1. Any other shape throws here and ends in the general Exception catch.
                var parameterList = e.Argument as object[];
                var ipAddress = parameterList[0] as string;

                // When false, validation and ping are skipped and only the custom menu service
                // check runs.
                if ((bool)parameterList[1])
                {
                    // The returned object replaces the one created above, so its Result decides
                    // whether the worker stops here with code 010.
                    result = CDtSBSettingCredentialConstants.IsValidTarget(ipAddress);
                    if (DtResultType.Failure.Equals(result.Result))
                    {
                        CDtDefines.Logger.LogWarning("Ping failed. IPAddress:{0} at {1}", ipAddress, funcName);

                        result.ErrorType = DtResultErrorType.Error;
                        result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("010"));
                        return;
                    }

                    // IsValidTarget succeeded, so its Success is turned back to Failure until the
                    // ping and service checks also pass.
                    result.Result = DtResultType.Failure;

                    using (var ping = new Ping())
                    {
                        // Send blocks this worker thread until a reply or its default timeout. Any
                        // status other than Success, such as TimedOut, fails with code 001, which
                        // is kept apart from a thrown PingException (code 006).
                        var pingReply = ping.Send(ipAddress);

                        if (pingReply.Status != IPStatus.Success)
                        {
                            CDtDefines.Logger.LogWarning("Ping failed. IPAddress:{0} at {1}", ipAddress, funcName);

                            result.ErrorType = DtResultErrorType.Error;
                            result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                            return;
                        }
                    }
                }

                // カスタムメニューアプリのURLにアクセスできるかを判定する
                CDtDefines.Logger.LogComment(15, "CDtCustomMenuButton:HasCustomMenuService Device={0} at {1}", ipAddress, funcName);

                // A false return gives message MG_SND_0004 with code 002. The web exception paths
                // below use the same message with codes 003 and 004.
                if (!CDtCustomMenuButton.HasCustomMenuService(ipAddress))
                {
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                    return;
                }

                // 上記チェックをすべて抜けたので成功に変更
                result.Result = DtResultType.Success;
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.ErrorType = DtResultErrorType.Error;

                // Web errors are split by status: ConnectFailure gives 003, ProtocolError gives
                // 004, and any other status uses a different message with 005.
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("003"));
                }
                else if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                }
                else
                {
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
                }
            }
            catch (PingException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("006"));
            }
            catch (NotSupportedException ex)
            {
                // Each specific exception type must stay above the general Exception catch, or
                // that catch would take it first.
                CDtDefines.Logger.LogErrorException(ex);

                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("007"));
            }
            catch (SocketException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("008"));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("009"));
            }
            finally
            {
                // Cancellation wins over every outcome, even Success: Result becomes Cancel and
                // the error message is replaced by an empty CDtMessageData.
                if (CancellationPending)
                {
                    result.Result = DtResultType.Cancel;
                    result.ErrorMessageData = new CDtMessageData();
                }

                // Assigned in finally so every path, including the early returns, hands a result
                // to RunWorkerCompleted.
                e.Result = result;

                CDtDefines.Logger.LogLocalFunctionEnd(funcName, "Result={0}", result.Result);
            }
        }
    }
}
