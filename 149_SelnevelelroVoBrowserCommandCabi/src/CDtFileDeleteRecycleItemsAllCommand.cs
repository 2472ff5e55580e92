/*
 * Empties the current cabinet's recycle bin on a background thread and reports the outcome to the
 * user. The command builds its worker and hands it to the base constructor. It hooks the
 * completion event, and Execute starts the worker. The worker's DoWork handler deletes all
 * recycle-bin items, turns each caught exception into a failure result with a message id and an
 * error-code property, and always passes that result back through e.Result. On completion the
 * command shows a message box on failure. On success, if a recycle bin is the selected navigation
 * node, it queues a command that reloads that node's item list.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet {
    /// <summary>
    /// ごみ箱内のアイテムを全て削除するワーカー
    /// </summary>
    public class CDtFileDeleteRecycleItemsAllBusinessWorker : CDtCabinetBusinessWorkerBase {
        /// <summary>
        /// Attaches the DoWork handler; the start and end logs sit in try/finally so the end entry
        /// is written even if attaching throws.
        /// </summary>
        public CDtFileDeleteRecycleItemsAllBusinessWorker() {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                // The handler runs only when the command's Execute calls RunWorkerAsync.
                DoWork += doCabinetFileDeleteRecycleItemsAllWorkEventHandler;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ワーカースレッドで実行する処理
        /// </summary>
        private void doCabinetFileDeleteRecycleItemsAllWorkEventHandler(object sender, DoWorkEventArgs e) {
            // Created before the try so the finally can hand it to e.Result on every path; the
            // success path never changes it, so the completion handler sees it as constructed.
            CDtResultData resultData = new CDtResultData();

            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);

                // Cabinet comes from the base class; any exception here skips both log calls below
                // and goes to the first matching catch.
                Cabinet.DeleteRecycleBinItemsAll();

                // The command log records the cabinet address in hashed path form, while the
                // comment log below, called with the argument 15, records the plain address.
                CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]", MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, CDtBrowserPathUtility.GetHashCodePath(Cabinet.Address));
                CDtDefines.Logger.LogComment(15, "DeleteRecycleBinItemsAll:{0} at {1}", Cabinet.Address, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Returning still runs the finally, which publishes resultData.
                return;
            }
            catch (CDtUnauthorizedAccessException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                // The message id is chosen by a helper from the Cabinet, while the error property
                // is looked up from the exception's own return code.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(Cabinet),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtCredentialException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                // Credential failures get their own message id; the error property still comes
                // from the exception's return code.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0010,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtAccessDeniedException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtDMSArgumentException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtDMSNotFoundException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                // This is the only branch that sets ErrorType; every other branch leaves it as
                // constructed.
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0040,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtItemNotFoundException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                // As with unauthorized access, a Cabinet-dependent helper picks the message id.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(Cabinet),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtRecycleXmlLoadException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                // This message id is passed as a string literal rather than a CDtMessageId member.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0350",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtRecycleMaxCountOverException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0351,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtRecycleDiskFullException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0352,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (IOException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                // IOException carries no _ReturnCode, so the error property is looked up with the
                // fixed code "001".
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0045,
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));

                return;
            }
            catch (CDtResourceThresholdException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0230,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (CDtDMSException exception) {
                // This branch has no return, but control still leaves the catch and reaches the
                // finally the same way.
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CIwException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                return;
            }
            catch (WebException exception) {
                CDtDefines.Logger.LogErrorException(exception);

                // The utility fills resultData from the web exception; whether Result becomes
                // Failure is decided inside it, not here.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exception, resultData);
            }
            catch (Exception exception) {
                CDtDefines.Logger.LogErrorException(exception);

                // Any exception not matched above ends here, with the fixed error code "011";
                // since Exception matches everything, no exception from the delete call escapes
                // the handler.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));

                return;
            }
            finally {
                // BackgroundWorker passes this value to RunWorkerCompleted as e.Result, which the
                // command's completion handler reads.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }
    }

    /// <summary>
    /// ごみ箱内のアイテムを全て削除するコマンドクラス
    /// </summary>
    public class CDtFileDeleteRecycleItemsAllCommand : CDtCabinetActionCommandBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileDeleteRecycleItemsAllCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneTreeItem, getBusinessWorker()) {
            // Worker is the instance produced by getBusinessWorker and given to the base
            // constructor.
            try {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                // BackgroundWorker raises RunWorkerCompleted on the thread that started it when
                // that thread has a synchronization context, so this handler can touch UI objects.
                Worker.RunWorkerCompleted += cabinetFileDeleteRecycleItemsAllWorkerRunWorkerCompletedEventHandler;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Returns as soon as the worker is started; results arrive later through the completion
        /// handler.
        /// </summary>
        public override void Execute() {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                // BackgroundWorker throws InvalidOperationException if this is called while the
                // same worker is still busy.
                Worker.RunWorkerAsync();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// スレッド完了
        /// </summary>
        private void cabinetFileDeleteRecycleItemsAllWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e) {
            // The start and end logs are paired through try/finally, so the end entry is written
            // on every path, including the early return.
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);

                // This is the resultData set in the worker's finally; the cast with as yields null
                // only if some other value was stored there.
                CDtResultData resultData = e.Result as CDtResultData;
                // On failure, the error is shown against the owner window and the refresh below is
                // skipped.
                if (DtResultType.Failure.Equals(resultData.Result)) {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    return;
                }

                // The list is reloaded only when the user is viewing a recycle bin; for any other
                // selected node, nothing more happens after success.
                CDtTreeItemViewModel selectedCabinetModel = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // The checks compare exact runtime types, so a subclass of either recycle-bin type
                // does not trigger the reload.
                if (null != selectedCabinetModel) {
                    //// ごみ箱のキャビネットが選択されている場合
                    if (typeof(CDtRecycleBin).Equals(selectedCabinetModel.ViewItem.GetType()) ||
                       typeof(CDtCategoryRecycleBin).Equals(selectedCabinetModel.ViewItem.GetType())) {
                        // Derives a new parameter from this command's own parameter, with command
                        // id COMMAND_ID_113002 and the flag false.
                        CDtCommandParameter parameter = CDtLogicViewModelUtility.CreateCommandParameter(CommandParameter, DtCommandId.COMMAND_ID_113002, false);
                        CDtRecycleBinItemListGetCommand command = new CDtRecycleBinItemListGetCommand(LogicViewModel, parameter, selectedCabinetModel, false);

                        // The reload command is queued on the invoker rather than executed
                        // directly from this handler.
                        LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }
        /// <summary>
        /// Static because it is called in the base constructor's argument list, before this
        /// instance exists.
        /// </summary>
        private static CDtFileDeleteRecycleItemsAllBusinessWorker getBusinessWorker() {
            return new CDtFileDeleteRecycleItemsAllBusinessWorker();
        }

        /// <summary>
        /// The wait cursor is what this command reports for the time it is executing.
        /// </summary>
        public override System.Windows.Input.Cursor ExecutingMouseCursor {
            get { return System.Windows.Input.Cursors.Wait; }
        }
    }
}
