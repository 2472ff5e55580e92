/*
 * Runs the change-folder-color command as background work. The constructor hooks the DoWork
 * handler. The handler may first reload the folder, then asks the user for a color through a
 * dialog that runs on the UI thread, writes the chosen color to the folder's color extension
 * property in the cabinet, and reloads the folder so the shared wrapper shows the stored state.
 * The dialog code and the worker share m_newColor: folderColorDialog writes it on the UI thread,
 * and the handler reads it once the marshalled call has returned. Errors raised during the work
 * become a CDtResultData with a message ID and error code, which is handed back through
 * DoWorkEventArgs.Result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// フォルダカラー処理用BusinessWorkerクラス
    /// </summary>
    public class CDtFolderColorBusinessWorker : CDtCabinetBusinessWorkerBase, IDtSearchResultActionCommand
    {
        /// <summary>
        /// 選択された新しいフォルダカラー
        /// </summary>
        private Color m_newColor;

        /// <summary>
        /// フォルダアイテムラッパー
        /// </summary>
        [CLSCompliant(false)]
        public CDtFolderItemWrapper FolderItemWrapper { get; set; }

        /// <summary>
        /// サムネイル取得要求
        /// </summary>
        [CLSCompliant(false)]
        public CDtThumbnailsRequest ThumbnailsRequest { get; set; }

        /// <summary>
        /// ナビゲーションツリー更新デリゲート
        /// </summary>
        public UpdateNaviObservableCollectionDelegate UpdateNaviObservableCollection { get; set; }

        /// <summary>
        /// ナビゲーションツリー項目
        /// </summary>
        public CDtTreeItemViewModel NavigationTreeItem { get; set; }

        #region プロパティ

        /// <summary>
        /// Backing field for ExecuteAgent; it carries UI-thread calls (the dialog and the
        /// navigation refresh) and gives access to the browser type.
        /// </summary>
        private CDtUIAgent m_executeAgent;

        /// <summary>
        /// 実行スレッド
        /// </summary>
        public CDtUIAgent ExecuteAgent
        {
            // Returns the agent as it was set; nothing here creates a default, so it must be
            // assigned before the work starts.
            get { return m_executeAgent; }
            // Replaces the agent with no checks; set it before the worker runs, because the
            // handler uses it without a null test.
            set { m_executeAgent = value; }
        }

        #endregion プロパティ

        /// <summary>
        /// Subscribes the handler to DoWork once per instance, so each run of this worker goes
        /// through doCabinetFolderColorWorkEventHandler.
        /// </summary>
        public CDtFolderColorBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                this.DoWork += doCabinetFolderColorWorkEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Typed delegate so that ExecuteAgent.Invoke can marshal folderColorDialog and its Color
        /// argument to the UI thread and return its dialog result.
        /// </summary>
        private delegate DtBrowserDialogResult CDtCabinetFolderColorDialogDelegate(Color i_oldColor);

        /// <summary>
        /// BWMain処理を行います
        /// </summary>
        /// <param name="sender">EventSender</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void doCabinetFolderColorWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Declared outside the try so the finally block can publish whatever result the exit
            // path left behind.
            CDtResultData resultData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Result is never set on the success path, so the value a new CDtResultData starts
                // with is what the caller sees on success.
                resultData = new CDtResultData();

                // A wrapper that holds Color.Empty (no color loaded) is re-read from the cabinet
                // first, so the dialog opens with the stored color rather than an empty one.
                if (FolderItemWrapper.FolderColor.Equals(Color.Empty))
                {
                    // A failed reload ends the work here, and its error result is published
                    // unchanged.
                    CDtResultData initResult = updateFolderItem();
                    // Any Result other than Success counts as failure.
                    if (!DtResultType.Success.Equals(initResult.Result))
                    {
                        resultData = initResult;
                        return;
                    }

                    // The navigation refresh is skipped only in one case: a Search browser with a
                    // tree item that has no children. Any other browser type, a null tree item, or
                    // an item with children gets the refresh.
                    if (!ExecuteAgent.Browser.Type.Equals(DtBrowserType.Search) ||
                        (this.NavigationTreeItem == null) || this.NavigationTreeItem.HasItems)
                    {
                        // Runs the update delegate through the agent, so the tree collection is
                        // changed on the UI thread rather than on the worker thread.
                        ExecuteAgent.Invoke(this.UpdateNaviObservableCollection, NavigationTreeItem);
                    }
                }

                Color newColor;
                // Blocks until the dialog closes. Only a Yes answer takes the color from
                // m_newColor; any other answer is a cancel.
                if (this.showFolderColorDialog(FolderItemWrapper.FolderColor) == DtBrowserDialogResult.Yes)
                {
                    newColor = this.m_newColor;
                }
                else
                {
                    // キャンセルの場合は　DtResultType.Cancelで通知
                    resultData.Result = DtResultType.Cancel;
                    // The finally block still runs, so the Cancel result reaches the caller.
                    return;
                }

                // Choosing the current color writes nothing and reports Cancel. Color.Equals also
                // compares how a color was made, so a named color and an ARGB color with the same
                // value are not equal, and that case still writes.
                if (FolderItemWrapper.FolderColor.Equals(newColor))
                {
                    resultData.Result = DtResultType.Cancel;
                    return;
                }

                // 固有プロパティのカスタム領域更新リクエストParameterを作成
                List<CDtItemProperty> updateProperties = new List<CDtItemProperty>();
                // Single throws if no extension property, or more than one, matches the key. That
                // exception is not inside the inner try, so the outer Exception handler reports it
                // as code "011". CloneExceptValue keeps the property definition and leaves the
                // value to be set next.
                CDtItemProperty updateProp = Cabinet.ExtensionProperties.Single(x => x.Item == "Selnevel.elroVo.FolderColor").CloneExceptValue();
                updateProp.Value = newColor;
                updateProperties.Add(updateProp);

                // プロパティ更新要求を発行します
                try
                {
                    // Only this call is covered by the specific catches below. Each catch logs the
                    // exception and maps it to a message ID, plus an error code looked up from the
                    // exception's _ReturnCode.
                    this.Cabinet.UpdateItemProperties(FolderItemWrapper.FolderItem, updateProperties, this.LogicViewModel);
                }
                catch (CDtAccessDeniedException ex)
                {
                    // 更新対象のフォルダ情報に変更を加える権限がありません。
                    CDtDefines.Logger.LogErrorException(ex);
                    // The catches that return set DetailData to DtColorResultType.Error, so the
                    // caller can tell a color failure apart from a normal result.
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtDMSArgumentException ex)
                {
                    // 指定した引数が正しくないため、DMSエラーが発生しました。（エラーコード：{0}）
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtDMSNotFoundException ex)
                {
                    // 更新対象のフォルダ情報が見つかりません。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    // Not-found also sets ErrorType, which the access-denied and argument cases
                    // leave untouched.
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtItemNotFoundException ex)
                {
                    // 更新対象のiWDT文書情報が見つかりません。
                    // 更新対象のiWDT書庫情報が見つかりません。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    // The message ID depends on the cabinet: the helper picks MG_FLV_0041 or
                    // MG_THR_0003.
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtItemMaxCountOverException ex)
                {
                    // フォルダ数が制限値を超えるため作成できません。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0223", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtUnauthorizedAccessException ex)
                {
                    // 更新対象の書庫／フォルダ情報にアクセスする権限がありません。
                    // 文書へのアクセスは拒否されました。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    // The helper chooses between MG_FLV_0183 and MG_THR_0001 according to the
                    // cabinet.
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtCredentialException ex)
                {
                    // 文書システムへの接続時、または文書システムの操作時に使用する書庫情報に誤りがあります。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtOperationDeniedException ex)
                {
                    // フォルダの登録時に指定したフォルダの深さ制限を超えるため、変更できません。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    // Operation-denied sets ErrorType as well, the same as the not-found case.
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0254", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtDBLockedException ex)
                {
                    // 文書システムが使用中であるため、操作できません。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtResourceThresholdException ex)
                {
                    // 文書システムで許可された接続数を超えているため、処理を実行できません。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtDiskFullException ex)
                {
                    // ローカルにサムネイル画像をキャッシュするための空き容量が不足しているので、処理を実行できません。
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtDMSException ex)
                {
                    // C# rejects a catch that an earlier catch already covers, so types derived
                    // from CDtDMSException must stay above this general DMS handler.
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    return;
                }
                catch (CDtInvalidTitleException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorType = DtResultErrorType.Error;
                    // The exception already carries the message to display, so no message ID or
                    // error code is looked up.
                    resultData.ErrorMessageData = ex.DisplayMessageData;
                    return;
                }
                catch (CDtInvalidExtendPropertyException ex)
                {

                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorType = DtResultErrorType.Error;
                    // As with the invalid-title case, the exception supplies its own message data,
                    // and DetailData is not set.
                    resultData.ErrorMessageData = ex.DisplayMessageData;
                    return;
                }
                // ファイルのアクセスが拒否された
                catch (IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Error;
                    resultData.DetailData = DtColorResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    return;
                }

                // Re-reads the folder after a successful write, so the wrapper and the returned
                // DetailData reflect what the cabinet now holds.
                CDtResultData updateResult = this.updateFolderItem();
                if (DtResultType.Success.Equals(updateResult.Result))
                {
                    // Only the fresh wrapper is copied; resultData keeps its own Result and
                    // carries on down the success path.
                    resultData.DetailData = updateResult.DetailData;
                }
                else
                {
                    // A failed re-read replaces the whole result, even though the color write
                    // itself succeeded.
                    resultData = updateResult;
                    return;
                }

                // Writes an audit line with the color name and folder location; it is reached only
                // after both the write and the re-read succeeded.
                CDtDefines.Logger.LogComment(15u, "FolderColor:{0} {1} at {2}", newColor.Name, FolderItemWrapper.FolderItem.Location, GetType().Name + "." + CIwLogger.GetMethodName());
                // Progress is reported only on full success; cancel and error paths return before
                // this line.
                this.ReportProgress(100);
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The utility fills resultData from the WebException, which covers failures in the
                // reload, the dialog call or the write that are not caught earlier.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);
            }
            catch (Exception ex)
            {
                // その他 Exception
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                // Any other exception, including the one from Single, is reported as a generic
                // error with message MG_FLV_0019 and code "011".
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                // Runs on every exit, including the early returns, so DoWorkEventArgs.Result
                // always holds the result that path left behind.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// フォルダアイテムを更新する
        /// </summary>
        /// <returns>CDtResultData</returns>
        private CDtResultData updateFolderItem()
        {
            // Fills this result only on failure; on success it carries just the new wrapper in
            // DetailData.
            CDtResultData result = new CDtResultData();
            try
            {
                // Loads the item again with the cabinet's extension properties and the thumbnail
                // request. The as cast gives null if the item is not a CDtFolderItem.
                CDtFolderItemWrapper wrapper = CDtFolderItemWrapper.CreateInstance(this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, FolderItemWrapper.FolderItem) as CDtFolderItem, this.ThumbnailsRequest, this.Cabinet);

                // The monitor, auto-execution and suspended states are not part of the item
                // itself. Each is looked up by the root node address and the folder address.
                wrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(this.RootNode.Address, wrapper.Address);
                wrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(this.RootNode.Address, wrapper.Address);
                wrapper.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(this.RootNode.Address, wrapper.Address);

                // Copies the fresh data into the existing wrapper, so views bound to
                // FolderItemWrapper see the change without being replaced.
                FolderItemWrapper.UpdateData(wrapper);
                // Also returns the new wrapper so the caller can pass it on as its own DetailData.
                result.DetailData = wrapper;
            }
            catch (CDtDMSArgumentException ex)
            {
                // 更新対象の書庫情報に誤りがあります
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.DetailData = DtColorResultType.Error;
                // Only these DMS exceptions are mapped here. Other exceptions rise to the calling
                // handler's WebException and Exception catches.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSNotFoundException ex)
            {
                // 更新対象の書庫情報が見つかりません
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.DetailData = DtColorResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemNotFoundException ex)
            {
                // 更新対象の文書情報が見つかりません。 更新対象の書庫情報が見つかりません。 
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.DetailData = DtColorResultType.Error;
                // Uses the same cabinet-dependent message choice as the property-update path.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                // 更新対象の書庫／フォルダ情報にアクセスする権限がありません。
                // 文書へのアクセスは拒否されました。
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.DetailData = DtColorResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtResourceThresholdException ex)
            {
                // 文書システムで許可された接続数を超えているため、処理を実行できません。
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.DetailData = DtColorResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.DetailData = DtColorResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            // Returns whether or not a catch ran; the caller tests Result to tell success from
            // failure.
            return result;
        }

        /// <summary>
        /// Marshals the dialog to the UI thread at Normal priority and waits for it. The returned
        /// object is cast back to the dialog result.
        /// </summary>
        private DtBrowserDialogResult showFolderColorDialog(Color i_oldColor)
        {
            var start = new CDtCabinetFolderColorDialogDelegate(folderColorDialog);
            // The cast assumes the agent returns folderColorDialog's value unchanged.
            return (DtBrowserDialogResult)ExecuteAgent.Invoke(DispatcherPriority.Normal, start, i_oldColor);
        }

        // フォルダ色ダイアログ表示
        private DtBrowserDialogResult folderColorDialog(Color i_oldColor)
        {
            // The owner window makes the dialog modal to the browser. The old color is passed as
            // the only extra argument, so the dialog can open with it selected.
            var dialogData = new CDtDialogData(
                this.OwnerWindowInfo.OwnerWindow,
                null,
                null,
                new object[] { i_oldColor });
            // The as cast gives null if the helper builds a different type, and SelectColor is
            // read from it below.
            var dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFolderColorDialog), dialogData) as CDtCabinetFolderColorDialog;

            // Calls ShowDialog through the base type and blocks the UI thread's caller until the
            // user closes the dialog.
            DtBrowserDialogResult result = ((CDtDialogBase)dialog).ShowDialog();
            // Stores the selection whatever the user answered; the worker reads it only after a
            // Yes.
            this.m_newColor = dialog.SelectColor;

            // The caller compares this value against Yes to decide between applying the color and
            // cancelling.
            return result;
        }
    }
}
