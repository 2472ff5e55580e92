/*
 * Renames a file item in a cabinet as a background-worker command, supplying the file-specific
 * steps of a rename base class whose work handler is attached in the constructor. The steps are
 * the lock and name checks, building the property list, the main property update, check-in,
 * refreshing the item and logging completion. The worker's result is an object array whose first
 * element is a CDtResultData and whose second is the view item; the completion handler passes that
 * array to FileRenameComplete, which shows messages, retries or ends edit mode, and refreshes the
 * file list. The fields m_fileItemWrapper, m_isSearchResult and m_oldLocation are filled by the
 * early checks and read by the later update steps, so those checks must run before MainUpdate,
 * CheckIn or UpdateItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイルNAME変更のCommand
    /// </summary>
    [CLSCompliant(false)]
    public class CDtFileRenameCommand : CDtRenameCommandBase
    {
        // 編集対象のファイルWrapperを保持する
        private CDtFileItemWrapper m_fileItemWrapper;

        // 再読み込み用の検索結果判定フラグ
        private bool m_isSearchResult;
        /// <summary>
        /// Holds the wrapper's Address from before the rename. After the address changes,
        /// UpdateItem and updateFile use it to find the matching cached entry in the selected
        /// navigation node.
        /// </summary>
        private string m_oldLocation = string.Empty;
        /// <summary>
        /// Check-in comment taken from the second element of the check-in dialog result and passed
        /// to CheckInFile. It stays empty when no dialog was shown.
        /// </summary>
        private string m_checkInComment = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">対象のツリー情報</param>
        /// <param name="i_viewItemInfo">ファイル情報</param>
        public CDtFileRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo)
        {
            // Tells the base class that this rename targets a file and not a folder.
            IsFile = true;
            // The work handler is attached once per instance here, while the progress and
            // completion handlers are attached in Execute.
            Worker.DoWork += new DoWorkEventHandler(this.DoRenameWorkEventHandler);
        }

        /// <summary>
        /// 実行します
        /// </summary>
        public override void Execute()
        {
            const string THIS_METHOD_NAME = "Execute";
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                // Both handlers are attached before base.Execute so that progress and completion
                // events raised by the worker reach this class.
                Worker.ProgressChanged += new ProgressChangedEventHandler(this.WorkerProgressChangedEventHandler);
                Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WorkerRunWorkerCompletedEventHandler);

                base.Execute();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));
            }
        }

        /// <summary>
        /// ファイル名変更の処理結果判定です
        /// </summary>
        /// <param name="i_result">処理結果</param>
        /// <returns>続行判定</returns>
        public bool FileRenameComplete(object[] i_result)
        {
            const string THIS_METHOD_NAME = "FileRenameComplete";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                if (i_result == null)
                {
                    i_result = CDtBrowserUtility.ValidateArgument<object[]>(i_result, "i_result");
                }

                // Index 0 carries the outcome and index 1 the view item whose rename-checkout flag
                // is cleared further down. The 'as' casts yield null for any other type.
                var resultData = i_result[0] as CDtResultData;
                var tmp_viewItemInfo = i_result[1] as IDtViewItemInfo;

                // 処理判定チェック
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    // 失敗の場合
                    // エラーメッセージ表示
                    if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                    {
                        // The failure message is shown before deciding between retry and ending
                        // the edit, so the user sees why the name was rejected in both cases.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    }

                    if (DtRenameResultType.Retry.Equals(resultData.DetailData))
                    {
                        // 名前が不正 (一覧に、追加、変更しようとした値が既に表示されている場合)
                        // リトライはリネーム処理前の条件で行われる
                        RenameArgs.Retry();

                        // Returning false here skips the property pane refresh, the overflow
                        // message and the flag reset below, so the item stays in edit mode for
                        // another attempt.
                        return false;
                    }
                    else
                    {
                        // それ以外、終了
                        RenameArgs.TargetRenameItem.IsEditMode = false;
                    }
                }
                else
                {
                    // 成功の場合
                    // プレビューダウンロード処理
                    if (DtResultType.Success.Equals(resultData.Result))
                    {
                        // Non-failure results such as Abort also land in this branch, but only
                        // Success triggers the preview download. Every non-failure result ends
                        // edit mode and refreshes the list.
                        this.PreviewDownload();
                    }

                    // エラーメッセージ表示
                    if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    }
                    RenameArgs.TargetRenameItem.IsEditMode = false;

                    // ファイル一覧更新
                    this.UpdateNaviFileListObservableCollection(this.NavigationTreeItem, false);
                }

                // Reached by both the success path and a failure without retry, so the property
                // pane reflects the item's final state either way.
                LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                // 一覧表表示件数超過エラー
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, OwnerWindowInfo, NavigationTreeItem);

                // 名前変更のためのチェックアウト状態を解除
                var tmp_fileItemWrapper = tmp_viewItemInfo as CDtFileItemWrapper;
                // Clearing HasCheckedOutWithRename stops a later checkOutCancel from undoing a
                // checkout that this rename has already finished with.
                if (tmp_fileItemWrapper != null)
                {
                    tmp_fileItemWrapper.HasCheckedOutWithRename = false;
                }

                // Re-evaluates which commands can run now that the item has left edit mode.
                CDtUIAgent.ChangeCanExecute();

                // 実行完了を返却する。
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));
            }
        }

        /// <summary>
        /// 処理状態通知処理を行うイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントがトリガされたオブジェクト</param>
        /// <param name="e">イベントの情報が格納されているParams</param>
        protected override void WorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            const string THIS_METHOD_NAME = "WorkerProgressChangedEventHandler";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
                }

                // 進捗完了時
                if (e.ProgressPercentage == 100)
                {
                    // At 100 percent the navigation file list is refreshed with the same arguments
                    // the success path uses, so the list updates before completion is handled.
                    this.UpdateNaviFileListObservableCollection(this.NavigationTreeItem, false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));
            }
        }

        /// <summary>
        /// 非同期処理完了時の処理を行うイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントがトリガされたオブジェクト</param>
        /// <param name="e">イベントの情報が格納されているParams</param>
        protected override void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e == null)
            {
                e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
            }

            // 処理結果取得
            var CompletedResult = e.Result as object[];

            // FileRenameComplete runs first and its boolean return is ignored, so the information
            // message below is shown even when a retry was requested.
            this.FileRenameComplete(CompletedResult);

            // Reads the same index-0 result data that FileRenameComplete used.
            var actionCommandResultData = CompletedResult[0] as CDtResultData;

            // メッセージ表示
            CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, actionCommandResultData);
        }

        /// <summary>
        /// ロック処理判断
        /// </summary>
        /// <returns>チェック結果</returns>
        protected override CDtResultData LockFileCheck()
        {
            const string THIS_METHOD_NAME = "LockFileCheck";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                // Caches the file wrapper for the later steps. If ViewItemInfo is not a
                // CDtFileItemWrapper, nothing is captured and ResultData stays as the base left
                // it.
                this.m_fileItemWrapper = this.ViewItemInfo as CDtFileItemWrapper;

                // オンラインロック状態の確認
                if (this.m_fileItemWrapper != null)
                {
                    this.m_isSearchResult = this.m_fileItemWrapper.IsSearchResult;
                    this.m_oldLocation = this.m_fileItemWrapper.Address;
                    // The lock check runs only when a cabinet is present, and it checks the
                    // wrapper's LocalLocation rather than its Address.
                    if (null != this.Cabinet)
                    {
                        ResultData = CDtLockFileCommon.CheckLockFile(this.Cabinet, this.m_fileItemWrapper.LocalLocation);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME), "Result = {0}", ResultData.Result);
            }

            // Returns the shared ResultData, which the lock check may have replaced.
            return ResultData;
        }

        /// <summary>
        /// 名前チェック処理
        /// </summary>
        /// <returns>チェック結果</returns>
        protected override CDtResultData NameCheck()
        {
            const string THIS_METHOD_NAME = "NameCheck";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                // The wrapper is cast again here, so this step does not depend on LockFileCheck
                // having run.
                this.m_fileItemWrapper = this.ViewItemInfo as CDtFileItemWrapper;

                // 編集対象の新ファイル拡張子を特定
                CDtItemProperty extensionNameProperty = this.Cabinet.BasicProperties
                    .Single(x => x.Item == "Selnevel.elroVo.FileExtension").CloneExceptValue();

                // ファイルの場合は、名前チェック
                ResultData = EditedNameCheck(DtItemType.FILE, extensionNameProperty);
                // Any non-Success result returns immediately, before the search flag and old
                // address are captured below.
                if (!DtResultType.Success.Equals(ResultData.Result))
                {
                    // 名前が重複している場合
                    if (ResultData.DetailData.Equals(DtRenameResultType.Failed))
                    {
                        //  Undo Checkout
                        this.checkOutCancel();
                        //  続く、update checkinを起動させないように。
                        ResultData.Result = DtResultType.Failure;
                        // Forcing Failure with the Failed detail keeps the following update and
                        // check-in from running after the checkout has been undone.
                        ResultData.DetailData = DtRenameResultType.Failed;
                    }

                    return ResultData;
                }
                // The search flag and old address are captured only once the new name has passed
                // the check.
                if (this.m_fileItemWrapper != null)
                {
                    this.m_isSearchResult = this.m_fileItemWrapper.IsSearchResult;
                    this.m_oldLocation = this.m_fileItemWrapper.Address;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME), "Result = {0}", ResultData.Result);
            }

            return ResultData;
        }

        /// <summary>
        /// ItemPropertyリストを作成する(CheckIn処理にて使用)。
        /// </summary>
        protected override void CreateItemPropertyList()
        {
            // ItemPropertyリストに名前の項目を追加
            var nameProperty = this.Cabinet.BasicProperties
                .Single(x => x.Item == "Selnevel.elroVo.Name").CloneExceptValue();
            // For example, NewName "report.v2.docx" gives the name value "report.v2"; only the
            // last extension is removed.
            nameProperty.Value = System.IO.Path.GetFileNameWithoutExtension(NewName);
            // Path.GetFileNameWithoutExtension("memo.") drops the trailing dot and returns "memo",
            // so the dot is appended again to store "memo.".
            if (this.NewName.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                nameProperty.Value += ".";
            }

            // The name property is always added, while the extension property is added only when
            // the extension changed.
            Properties.Add(nameProperty);

            // 「Selnevel.elroVo.FileExtension」を特定(拡張子が変更された場合のみ)
            if (this.IsExtensionChanged)
            {
                CDtItemProperty extensionNameProperty = this.Cabinet.BasicProperties
                    .Single(x => x.Item == "Selnevel.elroVo.FileExtension").CloneExceptValue();

                // Path.GetExtension("a.docx") returns ".docx", which is trimmed to "docx" to match
                // how the extension property is stored.
                extensionNameProperty.Value = System.IO.Path.GetExtension(NewName).TrimStart('.');

                Properties.Add(extensionNameProperty);
            }
        }

        /// <summary>
        /// メイン処理
        /// </summary>
        /// <returns>結果</returns>
        protected override CDtResultData MainUpdate()
        {
            const string THIS_METHOD_NAME = "MainUpdate";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                // ファイル名変更
                ResultData = UpdateItemProperties(Properties, this.m_fileItemWrapper.FileItem);
                // If the first property update fails, the code goes down the checkout path; a
                // successful update falls through to the final return.
                if (DtResultType.Success.Equals(ResultData.Result)==false)
                {
                    // ファイル名変更失敗
                    // 特定のエラーの場合、CheckOutしてから再度変更する
                    if (ResultData?.ErrorMessageData?.MessageId == "MG_FLV_0248")
                    {
                        // The checkout gets its own result object so its outcome does not
                        // overwrite ResultData. If the checkout fails, ResultData keeps the first
                        // update's failure.
                        var checkOutResultData = new CDtResultData();
                        // The last argument is true only when the command comes from the search
                        // browser.
                        CDtFileItemWrapper checkedOutItem = CheckOut(this.m_fileItemWrapper, checkOutResultData, this.CommandParameter.BrowserType.Equals(DtBrowserType.Search));
                        if (DtResultType.Success.Equals(checkOutResultData.Result))
                        {
                            ResultData = UpdateItemProperties(Properties, checkedOutItem.FileItem);
                        }
                    }

                    // Returns either the original failure or the outcome of the retried update on
                    // the checked-out item.
                    return ResultData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME), "Result = {0}", ResultData.Result);
            }

            return ResultData;
        }

        /// <summary>
        /// UpdateCheckInを行います
        /// </summary>
        /// <returns>結果</returns>
        protected override CDtResultData CheckIn()
        {   
            CDtItem tmp_item;
            bool tmp_isVisibleFileName;
            DtBrowserDialogResult dialogResult;

            // Without check-in management, ResultData is returned unchanged and neither the file
            // refresh nor the check-in runs.
            if (this.Cabinet.CheckinManagement)
            {
                List<object> checkInCommentDialogResult = null;

                // The system settings file is loaded before CanShowCheckinCommentDialog is read.
                CDtUserSettings.LoadSystemSettingSettingFile();

                if (this.Cabinet.CanShowCheckinCommentDialog)
                {
                    // Builds the item shown in the dialog by replacing OldName with NewName in the
                    // location; for example, "/docs/a.txt" with "a.txt" renamed to "b.txt" gives
                    // "/docs/b.txt".
                    tmp_item = CDtCommonDataUtility.CreateItem(this.m_fileItemWrapper.FileItem.Location.Replace(this.OldName, this.NewName), DtItemType.FILE);

                    tmp_isVisibleFileName = CDtLogicViewModelUtility.IsVisbleFileName(this.Cabinet);

                    checkInCommentDialogResult
                        = this.ShowCheckInDialog(tmp_item, false, this.Cabinet.CheckinCommentManagement, tmp_isVisibleFileName, this.Cabinet.RestrictData) as List<object>;

                    dialogResult = DtBrowserDialogResult.Cancel;

                    // When the dialog's first element equals Cancel, the result is marked Abort
                    // with the Failed detail.
                    if (dialogResult.Equals(checkInCommentDialogResult[0]))
                    {
                        ResultData.Result = DtResultType.Abort;
                        ResultData.DetailData = DtRenameResultType.Failed;
                    }
                }
                if (checkInCommentDialogResult != null)
                {
                    dialogResult = DtBrowserDialogResult.Cancel;

                    // A cancelled dialog returns here, before updateFile and CheckInFile run.
                    if (dialogResult.Equals(checkInCommentDialogResult[0]))
                    {
                        return ResultData;
                    }
                }

                // ファイル情報更新
                updateFile();

                if (checkInCommentDialogResult != null)
                {
                    // Element 1 of the dialog result is the comment text; the 'as' cast yields
                    // null if it is not a string.
                    this.m_checkInComment = checkInCommentDialogResult[1] as string;
                }

                // CheckInFile writes its outcome into ResultData and may return a replacement
                // wrapper.
                CDtFileItemWrapper tmpItem = CheckInFile(this.m_fileItemWrapper, this.m_checkInComment, DtBrowserType.Search.Equals(CommandParameter.BrowserType), ResultData);

                // 戻り値がある場合は対象を変更する
                if (tmpItem != null)
                {
                    // The check-in's wrapper replaces the cached one so that UpdateItem works on
                    // the checked-in item.
                    this.m_fileItemWrapper = tmpItem;
                }

                return ResultData;
            }
            return ResultData;
        }

        /// <summary>
        /// 対象情報更新を行います
        /// </summary>
        /// <returns>結果</returns>
        protected override CDtResultData UpdateItem()
        {
            const string THIS_METHOD_NAME = "UpdateItem";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                // ファイル情報更新
                // 再読込
                int startIndex = this.m_fileItemWrapper.FileItem.Location.LastIndexOf("/", StringComparison.OrdinalIgnoreCase);

                // When the location contains no '/', both paths stay equal to the unchanged
                // location.
                string newLocation = this.m_fileItemWrapper.FileItem.Location;
                string oldLocation = this.m_fileItemWrapper.FileItem.Location;
                if (startIndex >= 0)
                {
                    // For example, with "/cab/docs/a.txt" the last '/' is at index 9, so
                    // Remove(10) keeps "/cab/docs/" and NewName is appended.
                    newLocation = this.m_fileItemWrapper.FileItem.Location.Remove(startIndex + 1) + this.NewName;
                    oldLocation = this.m_fileItemWrapper.FileItem.Location.Remove(startIndex + 1) + this.OldName;
                }

                // ロケーションでファイルアイテムを作成
                var newFileItem = CDtCommonDataUtility.CreateFileItem(newLocation);

                // CacheからNew Iten情報を取得
                var newItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, newFileItem);

                // The previous wrapper is kept so that its search flag and emphasis carry over to
                // the freshly built one.
                var oldFileItem = this.m_fileItemWrapper;
                // The new wrapper is built from the item the cabinet returns for the new location.
                this.m_fileItemWrapper = CDtFileItemWrapper.CreateInstance(newItem as CDtFileItem, this.ThumbnailsRequest, this.Cabinet, false);

                this.m_fileItemWrapper.IsSearchResult = oldFileItem.IsSearchResult;
                this.m_fileItemWrapper.SetEmphasis(oldFileItem.GetEmphasis());

                // Updates the existing view item in place with the new wrapper, so the displayed
                // entry stays the same object.
                this.ViewItemInfo.UpdateData(this.m_fileItemWrapper);

                // When the rename started from a search result, the matching copy in the main
                // window's selected node is updated as well.
                if (this.m_isSearchResult)
                {
                    // 検索ダイアログから実行した場合は、選択ノードのアイテム情報も更新する
                    if (DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type))
                    {
                        var currentNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                        if (currentNode != null)
                        {
                            foreach (var item in currentNode.CacheItems.FileInfos)
                            {
                                var fileInfo = item as CDtFileItemWrapper;
                                // The match uses the old address because the cached entry has not
                                // been renamed yet; the loop stops at the first match.
                                if (fileInfo != null && this.m_oldLocation.Equals(fileInfo.Address))
                                {
                                    fileInfo.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);

                                    fileInfo.UpdateDataOtherWindowItem(this.m_fileItemWrapper);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Both the new and the old path are passed so the monitor window can update the
                // entry under either name.
                var pathList = new List<string>
                {
                    newLocation,
                    oldLocation
                };

                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                    this.LogicViewModel, 
                    this.ExecuteAgent.Browser.Type, 
                    pathList, 
                    DtNewArrivalUpdateDataTypes.UpdateDocumentName);
                // On success the ResultData from the earlier steps is returned unchanged.
                return ResultData;
            }
            catch (CDtInvalidItemNameException ex)
            {
                // Name and length exceptions are turned into Failure results with the Failed
                // detail instead of being thrown, so FileRenameComplete ends edit mode rather than
                // retrying.
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Failure;
                ResultData.DetailData = DtRenameResultType.Failed;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = ex.DisplayMessageData;
                return ResultData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Failure;
                ResultData.DetailData = DtRenameResultType.Failed;
                ResultData.ErrorType = DtResultErrorType.Error;
                // The message is built with the folder and file maximum lengths and the
                // hexadecimal error property from the exception.
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                return ResultData;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Failure;
                ResultData.DetailData = DtRenameResultType.Failed;
                ResultData.ErrorType = DtResultErrorType.Error;
                // The message is built with the maximum address length and the hexadecimal error
                // property.
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                return ResultData;
            }
        }

        /// <summary>
        /// 完了遷移です
        /// </summary>
        /// <returns>結果</returns>
        protected override CDtResultData CompUpdate()
        {
            const string THIS_METHOD_NAME = "CompUpdate";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                // ファイル名を変更しました。
                CDtDefines.Logger.LogComment(15u, "FileRename:{0} -> {1} at {2}",
                OldName, NewName, this.GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME), "Result = {0}", ResultData.Result);
            }

            // Only logs the rename; the ResultData is returned unchanged.
            return ResultData;
        }

        /// <summary>
        /// checkOut時のCancel処理
        /// </summary>
        private void checkOutCancel()
        {
            const string THIS_METHOD_NAME = "checkOutCancel";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME));

                // The checkout is undone only when the cabinet manages check-in and the checkout
                // was made by this rename.
                if (this.Cabinet.CheckinManagement && this.m_fileItemWrapper.HasCheckedOutWithRename)
                {
                    // CheckOut状態を戻す
                    this.m_fileItemWrapper = this.UndoCheckOut(this.m_fileItemWrapper, this.ResultData, DtBrowserType.Search.Equals(this.CommandParameter.BrowserType));
                    // UndoCheckOut may return null, and the binding lookup is guarded against
                    // that. When an auto-check-in binding exists for the address, removing it
                    // replaces ResultData with that call's result.
                    if (this.m_fileItemWrapper != null && CDtAutoCheckInUtility.ExistFileItemBind(m_fileItemWrapper.Address))
                    {
                        ResultData = CDtAutoCheckInUtility.RemoveFileItemBind(m_fileItemWrapper.Address, null, DtProcessType.Current);
                    }
                }
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // For a WebException, the error is written into the existing ResultData rather
                // than into a new object.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, this.ResultData);
            }
            catch (System.Exception ex)
            {
                // Other exceptions produce fresh result data that replaces ResultData. An
                // access-denied error also adds the item's display name to the message.
                CDtResultData dtResultData = new CDtResultData();
                if (ex is CDtAccessDeniedException)
                {
                    string extraErrorMessage = string.Empty;
                    if (this.m_fileItemWrapper != null)
                    {
                        extraErrorMessage = this.Cabinet.GetDisplayItemName(this.m_fileItemWrapper.Location);
                    }

                    CDtMessageDataCommon.SetErrorMessage(ex, DtWorkerProcessType.Rename, ref dtResultData, this.Cabinet, extraErrorMessage);
                }
                else
                {
                    CDtMessageDataCommon.SetErrorMessage(ex, DtWorkerProcessType.Rename, ref dtResultData, this.Cabinet);
                }

                this.ResultData = dtResultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(THIS_METHOD_NAME), "Result = {0}", this.ResultData.Result);
            }
        }

        /// <summary>
        /// ファイル情報更新
        /// </summary>
        private void updateFile()
        {
            // 再読込
            int startIndex = this.m_fileItemWrapper.FileItem.Location.LastIndexOf(this.OldName, StringComparison.OrdinalIgnoreCase);

            // ロケーションでファイルアイテムを作成
            var newFileItem = CDtCommonDataUtility.CreateFileItem(this.m_fileItemWrapper.FileItem.Location.Remove(startIndex) + this.NewName);
            // The new location is found by the last case-insensitive match of OldName; for
            // example, "/docs/a.txt" with OldName "a.txt" gives index 6, so "/docs/" plus NewName
            // is looked up.
            var newItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, newFileItem);

            // 変更後FileItemのWrapperを作成
            var newFileItemWrapper = CDtFileItemWrapper.CreateInstance(newItem as CDtFileItem, this.ThumbnailsRequest, this.Cabinet, false);

            // Carries the emphasis over from the old wrapper.
            newFileItemWrapper.SetEmphasis(this.m_fileItemWrapper.GetEmphasis());

            // Updates the view item in place with the refreshed wrapper.
            this.ViewItemInfo.UpdateData(newFileItemWrapper);

            if (this.m_isSearchResult)
            {
                // 検索ダイアログから実行した場合は、選択ノードのアイテム情報も更新する
                if (DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type))
                {
                    var currentNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                    if (currentNode != null)
                    {
                        foreach (var item in currentNode.CacheItems.FileInfos)
                        {
                            var fileInfo = item as CDtFileItemWrapper;
                            if (fileInfo != null && this.m_oldLocation.Equals(fileInfo.Address))
                            {
                                fileInfo.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);

                                // At this point m_fileItemWrapper still holds the wrapper from
                                // before the refresh, because the field is replaced only at the
                                // end.
                                fileInfo.UpdateDataOtherWindowItem(this.m_fileItemWrapper);
                                break;
                            }
                        }
                    }
                }
            }

            // The field is replaced last, so CheckInFile receives the wrapper for the renamed
            // item.
            this.m_fileItemWrapper = newFileItemWrapper;
        }

        private delegate CDtTreeItemViewModel getSelectedTreeItemDelegate(Window i_window);
    }
}
