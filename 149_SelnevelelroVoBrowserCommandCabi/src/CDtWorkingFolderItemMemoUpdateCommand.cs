/*
 * Saves or clears the memo of a working-folder item through its extended properties. The
 * constructor does all the preparation. For Modified, it reads text and icon from the open memo
 * dialog and validates the text with the dialog's PropertyDataChecker. It then writes the memo,
 * color and has-memo properties and collects them in UpdatePropertyList. For Deleted, it asks for
 * confirmation and clears the same three properties. Of the overridden steps, check-out does
 * nothing, MainUpdate writes properties only for files, and CompUpdate only logs.
 * UpdateFileItemStatus rereads the item and pushes it into the view list unless the update was
 * cancelled.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// [ワーキングフォルダ用]メモ更新処理
    /// </summary>
    [CLSCompliant(false)]
    public class CDtWorkingFolderItemMemoUpdateCommand : CDtFileMemoUpdateCommand
    {
        /// <summary>
        /// Set only when the constructor fully prepares a Modified or Deleted update. It stays null
        /// for other item types, when no dialog is open, on a validation error, or when the user
        /// declines deletion.
        /// </summary>
        private CDtWorkingFolderItem m_targetWorkingFolderItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtWorkingFolderItemMemoUpdateCommand"/> class.
        /// </summary>
        /// <param name="i_logicViewModel">The i_logic view model.</param>
        /// <param name="i_commandParameter">The i_command parameter.</param>
        /// <param name="i_selectedtreeItem">The i_selectedtree item.</param>
        /// <param name="i_viewItemInfo">The i_view item info.</param>
        /// <param name="i_memoUpdateType">Type of the i_memo update.</param>
        public CDtWorkingFolderItemMemoUpdateCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, IDtViewItemInfo i_viewItemInfo,
                                            DtMemoUpdateType i_memoUpdateType, bool i_isNecessaryToBeClosed)
            : base(i_logicViewModel, i_commandParameter, i_selectedtreeItem, i_viewItemInfo, i_memoUpdateType, i_isNecessaryToBeClosed)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // For any other item type, the constructor skips straight to creating a fresh
                // ResultData.
                CDtWorkingFolderItem target = i_viewItemInfo as CDtWorkingFolderItem;
                if (target != null)
                {
                    if (DtMemoUpdateType.Modified.Equals(this.MemoUpdateType))
                    {
                        string strMemo = string.Empty;
                        DtMemoIconType memoIconType = DtMemoIconType.None;
                        // If no memo dialog is open, a Modified update prepares nothing and the
                        // target field stays null.
                        CDtMemoDialog memoDialog = base.LogicViewModel.Agent.GetMemoDialog() as CDtMemoDialog;

                        if (memoDialog != null)
                        {
                            strMemo = memoDialog.MemoText;
                            memoIconType = memoDialog.MemoIconColor;

                            CDtItemProperty memoProperty = target.ExtendProperties.FirstOrDefault(x => x.Item == "Selnevel.elroVo.Memo");

                            if (memoProperty != null)
                            {
                                bool canOverwrite = false;
                                // The memo text is validated against the memo property using the
                                // restrictions held by the dialog's checker; an empty string is
                                // passed as the second value.
                                CDtResultData result = memoDialog.PropertyDataChecker.CheckProperty(strMemo, string.Empty, memoProperty, base.LogicViewModel.Agent.OwnerWindow, target, ref canOverwrite);

                                if (DtResultType.Error.Equals(result.Result))
                                {
                                    // 下位でこの値をみてトランザクションが成功か失敗かをハンドリングしている為、この場所に設定している。
                                    this.MemoUpdateType = DtMemoUpdateType.Cancel;
                                    // An Error result turns the command into a Cancel and clears
                                    // IsNecessaryToBeClosed. The early return skips setting the
                                    // target and replacing ResultData.
                                    this.IsNecessaryToBeClosed = false;
                                    return;
                                }
                            }

                            // Only the three memo keys are touched, and each matching property is
                            // added to UpdatePropertyList as it is changed. A key that appears
                            // twice is added twice.
                            foreach (CDtItemProperty memoProp in target.ExtendProperties)
                            {
                                if (memoProp.Item == "Selnevel.elroVo.Memo")
                                {
                                    target.Memo = strMemo;
                                    memoProp.Value = strMemo;
                                    UpdatePropertyList.Add(memoProp);
                                }
                                else if (memoProp.Item == "Selnevel.elroVo.MemoColor")
                                {
                                    target.MemoIconType = memoIconType;
                                    // NoColor sets MemoIconType but leaves the stored color value
                                    // as it was. None clears the value to null, and any other icon
                                    // is converted with MemoIconTypeToColor.
                                    if (!DtMemoIconType.NoColor.Equals(memoIconType))
                                    {
                                        if (DtMemoIconType.None.Equals(memoIconType))
                                        {
                                            memoProp.Value = null;
                                        }
                                        else
                                        {
                                            memoProp.Value = CDtBrowserConvertUtility.MemoIconTypeToColor(memoIconType);
                                        }
                                    }

                                    UpdatePropertyList.Add(memoProp);
                                }
                                else if (memoProp.Item == "Selnevel.elroVo.HasMemo")
                                {
                                    // HasMemo depends only on the icon: None gives false even when
                                    // there is text, while NoColor or any color gives true.
                                    if (!DtMemoIconType.None.Equals(memoIconType))
                                    {
                                        memoProp.Value = true;
                                    }
                                    else
                                    {
                                        memoProp.Value = false;
                                    }

                                    UpdatePropertyList.Add(memoProp);
                                }
                            }

                            m_targetWorkingFolderItem = target;
                            // Both targets are set only after every property has been prepared, so
                            // later steps see either a full update or none.
                            this.TargetViewItemInfo = i_viewItemInfo;
                        }
                    }
                    else if (DtMemoUpdateType.Deleted.Equals(this.MemoUpdateType))
                    {
                        ShowMessageBoxDelegate confirmMessageBoxDelegate = CDtBrowserMessageBoxHelper.ShowMessageBox;
                        // The confirmation box is shown through the agent's Invoke at Normal
                        // dispatcher priority, and its result is read as a
                        // CDtMessageBoxResultData.
                        CDtMessageBoxResultData msgResult = (CDtMessageBoxResultData)base.LogicViewModel.Agent.Invoke(System.Windows.Threading.DispatcherPriority.Normal, confirmMessageBoxDelegate, base.OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0259"));
                        // Only an explicit No stops the deletion; any other answer goes on to
                        // clear the memo.
                        if (DtMessageResult.No.Equals(msgResult.MessageResult))
                        {
                            // Here MemoUpdateType stays Deleted and only ResultData is marked
                            // Cancel, unlike the validation error path, which sets MemoUpdateType
                            // to Cancel.
                            this.ResultData.Result = DtResultType.Cancel;
                            IsNecessaryToBeClosed = false;
                            return;
                        }

                        // Deletion clears all three properties no matter what the dialog shows.
                        foreach (CDtItemProperty memoProp in target.ExtendProperties)
                        {
                            if (memoProp.Item == "Selnevel.elroVo.Memo")
                            {
                                target.Memo = null;
                                memoProp.Value = null;

                                UpdatePropertyList.Add(memoProp);
                            }
                            else if (memoProp.Item == "Selnevel.elroVo.MemoColor")
                            {
                                target.MemoIconType = DtMemoIconType.None;
                                memoProp.Value = null;

                                UpdatePropertyList.Add(memoProp);
                            }
                            else if (memoProp.Item == "Selnevel.elroVo.HasMemo")
                            {
                                memoProp.Value = false;

                                UpdatePropertyList.Add(memoProp);
                            }
                        }

                        m_targetWorkingFolderItem = target;
                        this.TargetViewItemInfo = i_viewItemInfo;
                    }

                }

                // Reached only when no early return happened; the early returns leave ResultData
                // as it was, with Cancel set in the declined-delete case.
                this.ResultData = new CDtResultData();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CheckOut
        /// </summary>
        /// <returns>CDtResultData</returns>
        protected override CDtResultData FileCheckOut()
        {
            // Check-out is not needed for working-folder items, so a new result is returned
            // without doing any work.
            return new CDtResultData();
        }

        /// <summary>
        /// アップデート処理
        /// </summary>
        /// <returns>
        /// CDtResultData
        /// </returns>
        protected override CDtResultData MainUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // フォルダの場合はここで抜ける
                if (this.m_targetWorkingFolderItem.FileType != DtItemType.FILE)
                {
                    return this.ResultData;
                }

                // The file's properties are written here, and the returned result replaces
                // ResultData.
                this.ResultData = this.UpdateWorkingFolderItemProperties(this.m_targetWorkingFolderItem, this.Properties);

                if (!DtResultType.Success.Equals(this.ResultData.Result))
                {
                    return this.ResultData;
                }
            }

            finally
            {
                // The finally block logs the result on every exit path, including the folder early
                // return.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name
                    , "Result = {0}", this.ResultData.Result);
            }

            return this.ResultData;
        }

        /// <summary>
        /// 更新完了処理
        /// </summary>
        /// <returns>CDtResultData</returns>
        protected override CDtResultData CompUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Only files get the property-update log line, which records the file's leaf name
                // and this method.
                if (this.m_targetWorkingFolderItem.FileType == DtItemType.FILE)
                {
                    CDtDefines.Logger.LogComment(15u, "WorkingFolderItemsPropertyUpdate:{0} at {1}", this.m_targetWorkingFolderItem.FileLeafName, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name
                    , "Result = {0}", this.ResultData.Result);
            }

            return this.ResultData;
        }

        [SuppressMessage("Microsoft.ReliabilityRules", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Reviewed")]
        protected override void UpdateFileItemStatus()
        {
            // Nothing is refreshed when no target was prepared or when the update type is Cancel.
            if (this.m_targetWorkingFolderItem != null)
            {
                if (!DtMemoUpdateType.Cancel.Equals(MemoUpdateType))
                {
                    // On failure the helper returns null, which replaces the field, and its error
                    // is recorded in ResultData.
                    this.m_targetWorkingFolderItem = this.updateFileItemStatus(this.m_targetWorkingFolderItem, this.ResultData);

                    // Progress is reported as 100 even when the refresh failed.
                    Worker.ReportProgress(100);
                }
            }
        }

        /// <summary>
        /// Rereads the item with GetItem, passing the current thumbnails request and false. It
        /// copies the request onto the fresh copy and merges that copy into the existing instance
        /// with UpdateData, so existing references see the new data. It then updates the view list
        /// and returns the fresh copy. Each handled exception type logs the error, sets Error on
        /// io_resultData with its own message key and error code, and returns null.
        /// </summary>
        private CDtWorkingFolderItem updateFileItemStatus(CDtWorkingFolderItem i_workingFolderItem, CDtResultData io_resultData)
        {
            try
            {
                CDtWorkingFolderItem workingFolderItem = CDtWorkingFolderIOHelper.GetItem(i_workingFolderItem, base.ThumbnailsRequest, false);

                workingFolderItem.ThumbnailsRequest = base.ThumbnailsRequest;
                i_workingFolderItem.UpdateData(workingFolderItem);

                base.ViewItemInfoList.UpdateFileInfo(workingFolderItem);

                return workingFolderItem;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                return null;
            }
            catch (System.UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("102"));
                return null;
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("103"));
                return null;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("104"));
                return null;
            }
            catch (System.IO.IOException ex)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
                // they have to be caught above this general IOException clause.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("105"));
                return null;
            }
            catch (CDtMetaDataSyntaxErrorException ex)
            {
                // The two metadata exceptions share a message key with ArgumentException but have
                // their own error codes.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                return null;
            }
            catch (CDtMetaDataSchemaValidationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("112"));
                return null;
            }
        }
    }
}
