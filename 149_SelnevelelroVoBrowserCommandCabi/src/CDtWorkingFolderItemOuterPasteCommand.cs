/*
 * Pastes working-folder items taken from the clipboard into a cabinet, either by copying or moving
 * each file or, in rename mode, by renaming the working-folder item to the name of the item found
 * at the destination. Execute wires up and starts the background worker. CheckMultipleFileFolders
 * turns the clipboard paths into sorted working-folder items and fills m_outerPasteItemDictionary,
 * which PasteMain then walks, so PasteMain depends on that check having run first. For copy and
 * move, the check also matches each item's extension properties against the cabinet's, asks the
 * user through dialogs when they don't line up or values would be lost, and stores the properties
 * to write for each item. PasteMain handles one item at a time and collects pasted paths, moved
 * sources and rename triples in three lists. Its finally block reports those lists to the monitor
 * window even when the loop stops early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ワーキングフォルダアイテムの　外部貼り付けに于けるコマンドクラスを定義します。
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtWorkingFolderItemOuterPasteCommand : CDtFileOuterPasteCommand
    {
        /// <summary>
        /// The m_outer paste item dictionary
        /// </summary>
        private Dictionary<CDtWorkingFolderItem, IList<CDtItemProperty>> m_outerPasteItemDictionary;
        /// <summary>
        /// The m_moved source items list
        /// </summary>
        private Dictionary<string, string> m_movedSourceItemsList = new Dictionary<string, string>();
        /// <summary>
        /// The m_outer paste file path list
        /// </summary>
        private List<string> m_outerPasteFilePathList = new List<string>();
        /// <summary>
        /// The m_renameItems list
        /// </summary>
        private List<string> m_renameItemsList = new List<string>();
        #region コンストラクタ

        /// <summary>
        /// クラスの新しいインスタンスを初期化します。
        /// </summary>
        ///
        public CDtWorkingFolderItemOuterPasteCommand()
            : base()
        {
            // m_beforeSelectedItems is inherited and starts empty here. updateRenameFileItem
            // appends each renamed item to it, so the collection must exist before PasteMain runs.
            this.m_beforeSelectedItems = new System.Collections.ObjectModel.Collection<Common.IDtViewItemInfo>();
        }

        /// <summary>
        /// クラスの新しいインスタンスを初期化します。
        /// </summary>
        ///
        /// <param name="i_logicViewModel">ロジックビューモデル。</param>
        public CDtWorkingFolderItemOuterPasteCommand(
            CDtLogicViewModel i_logicViewModel,
            ViewModel.Common.CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtClipboardData i_clipboardData,
            bool i_isSelectTargetItems)
            : base(
                  i_logicViewModel,
                  i_commandParameter,
                  i_parentNavigationPaneDirectoryItem,
                  i_clipboardData,
                  i_isSelectTargetItems)
        {
            // Does the same setup as the parameterless constructor, wrapped in start and end log
            // entries. The finally block writes the end entry even if the body throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                this.m_beforeSelectedItems = new System.Collections.ObjectModel.Collection<Common.IDtViewItemInfo>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion コンストラクタ

        #region CDtPasteFileCommand

        /// <summary>
        /// 非同期メソッドを呼び出します。
        /// </summary>
        public override void Execute()
        {
            // All three worker handlers are attached before RunWorkerAsync, because that call
            // starts DoWork on a pool thread at once; a handler added later could miss the
            // progress or completion events.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //プログレスチェンジを有効にする
                this.Worker.ProgressChanged += this.PasteBaseWorkerRunWorkerProgressChangedEventHandler;
                this.Worker.RunWorkerCompleted += this.PasteBaseWorkerRunWorkerCompletedEventHandler;
                //バックグラウンド処理で実行するメソッドをセットする
                this.Worker.DoWork += this.DoPasteFileWorkEventHandler;

                //一覧取得中にペーストされた場合に備えて、一覧取得はキャンセルする
                LogicViewModel.ActionCommandInvoker.CancelExecutingListGetActionCommand(this.PasteFolderItem);

                //バックグラウンド処理実行
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ルートノードに接続します。
        /// </summary>
        ///
        /// <returns>処理結果情報</returns>
        protected override CDtResultData ConnectRootNode()
        {
            // The rename path returns this fresh result untouched, which skips both the cabinet
            // connection and the upload check below.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (IsRename)
                {
                    return resultData;
                }

                // ConnectCabinet's result replaces the fresh one. A failed connection is therefore
                // what the method returns, unless the upload check below overrides it.
                resultData = this.ConnectCabinet(this.RootNode);

                // The cabinet is looked up from the navigation item's address only when none is
                // held yet and the connection succeeded. The lookup gets its own throwaway result
                // object, so a failure there leaves resultData unchanged and Cabinet null.
                if (null == Cabinet)
                {
                    if (DtResultType.Success.Equals(resultData.Result))
                    {
                        Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(NavigationTreeItem.ViewItem.Address,
                                                                             this.RootNode,
                                                                              OwnerWindowInfo,
                                                                              LogicViewModel,
                                                                              new CDtResultData());
                    }
                }

                // If Cabinet is still null, the upload check is skipped and the connection result
                // is returned as it is. A cabinet with CanUpload false turns even a successful
                // connection into an error with a fixed message key and error code.
                if (null != Cabinet)
                {
                    //更新不可ならばエラーダイアログを表示
                    if (!Cabinet.CanUpload)
                    {
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorType = DtResultErrorType.Error;
                        string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("071");
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0273", errorCode);
                        return resultData;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// 選択しているアイテムに対して実施できるかをGUIに表示してはいけないようなエラーが確認する処理を行います。
        /// </summary>
        /// <returns>処理結果情報</returns>
        protected override CDtResultData CheckMultipleFileFolders()
        {
            // Chooses a branch by IsRename. Both branches turn the clipboard into working-folder
            // items and rebuild m_outerPasteItemDictionary. Only the move/copy branch runs the
            // extension-property and removability checks, and only it may show dialogs.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (IsRename)
                {
                    resultData = this.canRename();
                }
                else
                {
                    resultData = this.canMoveCopy();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// リネームの可否を判定します
        /// </summary>
        /// <returns>処理結果情報</returns>
        private CDtResultData canRename()
        {
            // Rename needs only the sorted item set, so each item is mapped to an empty property
            // list. renameSingleFile builds its own name property and never reads these lists.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                IList<CDtWorkingFolderItem> workingFolderItems = getWorkingFolderItems(ClipboardData.CopyItemDataList as List<CDtCopyItemData>, resultData);
                // getWorkingFolderItems reports failure through resultData instead of throwing,
                // and on error it may hold a partial list. That list is dropped here by returning
                // before the dictionary is rebuilt.
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return resultData;
                }

                //作業フォルダアイテムをソートする
                IList<CDtWorkingFolderItem> sortItems = CDtItemSortCommon.SortWorkingFolderItemDataList(workingFolderItems);

                // A new dictionary is created on every check, so items from an earlier run are
                // dropped. Add throws ArgumentException if the sorted list holds two items that
                // the dictionary treats as equal keys.
                this.m_outerPasteItemDictionary = new Dictionary<CDtWorkingFolderItem, IList<CDtItemProperty>>();
                foreach (CDtWorkingFolderItem outerPasteItem in sortItems)
                {
                    this.m_outerPasteItemDictionary.Add(outerPasteItem, new List<CDtItemProperty>());
                }

                //複数選択されたアイテムか
                if (1 < sortItems.Count)
                {
                    // This method only ever sets IsFilePlural to true. With a single item it
                    // leaves the flag at whatever value it already had.
                    IsFilePlural = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// 移動・複写の可否を判定します
        /// </summary>
        /// <returns>処理結果情報</returns>
        private CDtResultData canMoveCopy()
        {
            // Order matters here. The dictionary must be filled before canCopyExtensionProperties,
            // which fills each item's property list in place, and before canRemove, which walks
            // the same keys.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                IList<CDtWorkingFolderItem> workingFolderItems = getWorkingFolderItems(ClipboardData.CopyItemDataList as List<CDtCopyItemData>, resultData);
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return resultData;
                }

                //作業フォルダアイテムをソートする
                IList<CDtWorkingFolderItem> sortItems = CDtItemSortCommon.SortWorkingFolderItemDataList(workingFolderItems);

                this.m_outerPasteItemDictionary = new Dictionary<CDtWorkingFolderItem, IList<CDtItemProperty>>();
                foreach (CDtWorkingFolderItem outerPasteItem in sortItems)
                {
                    this.m_outerPasteItemDictionary.Add(outerPasteItem, new List<CDtItemProperty>());
                }

                // Collects the display names of properties whose values would be lost, gathered
                // across all items with no duplicates. The second dialog below reads it.
                IList<string> valueLossExtensionProperties = new List<string>();
                //拡張プロパティの複写可否を確認
                if (!this.canCopyExtensionProperties(valueLossExtensionProperties) &&
                    !CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType &&
                    !CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage)
                {
                    // Shown only when at least one item's properties don't match the cabinet's,
                    // copy-type mode is off, and the user has not turned these messages off. The
                    // message box is raised through LogicViewModel.Agent.Invoke with the progress
                    // dialog as owner, and its result is cast back to CDtMessageBoxResultData.
                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0182");
                    ShowMessageBoxDelegate method = CDtBrowserMessageBoxHelper.ShowMessageBox;
                    CDtMessageBoxResultData resultMessageData = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(method, this.ProgressDialog, messageData);
                    // result starts as None. Any answer other than Yes or Cancel, for example No,
                    // therefore also fails the OK test below and cancels the paste.
                    DtBrowserDialogResult result = DtBrowserDialogResult.None;
                    if (resultMessageData.MessageResult.Equals(DtMessageResult.Yes))
                    {
                        result = DtBrowserDialogResult.OK;
                        // Ticking the checkbox while answering Yes sets IsPropertyClearMessage,
                        // which stops both dialogs from showing in later runs. The setting is
                        // saved at once; if saving fails, the error is swallowed and the paste
                        // goes on with the value held in memory.
                        if (resultMessageData.CheckBoxResult)
                        {
                            CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage = true;

                            try
                            {
                                CDtUserSettings.SaveSystemSettingSettingFile();
                            }
                            catch (CDtBrowserXmlSaveException)
                            {
                                //保存できなかったらもうしかたなし
                            }
                        }
                    }
                    else if (resultMessageData.MessageResult.Equals(DtMessageResult.Cancel))
                    {
                        result = DtBrowserDialogResult.Cancel;
                    }

                    // Declining returns Cancel rather than Error and sets no message data. At this
                    // point nothing has been copied yet.
                    if (!DtBrowserDialogResult.OK.Equals(result))
                    {
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }
                }

                //拡張プロパティをコピー対象に設定する場合は、拡張プロパティ値消滅メッセージを表示
                if (CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType &&
                    !CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage &&
                    (null != valueLossExtensionProperties) && (0 < valueLossExtensionProperties.Count))
                {
                    // This dialog and the one above can never both show, because one needs
                    // copy-type mode off and the other needs it on. The lost names are wrapped in
                    // brackets and joined with no separator: names Dept and Owner give
                    // "[Dept][Owner]", which becomes the message argument.
                    StringBuilder valueLossExtensionProperty = new StringBuilder();
                    foreach (string s in valueLossExtensionProperties)
                    {
                        valueLossExtensionProperty.Append("[");
                        valueLossExtensionProperty.Append(s);
                        valueLossExtensionProperty.Append("]");
                    }

                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0191", valueLossExtensionProperty.ToString());
                    ShowMessageBoxDelegate method = CDtBrowserMessageBoxHelper.ShowMessageBox;
                    CDtMessageBoxResultData resultMessageData = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(method, this.ProgressDialog, messageData);
                    DtBrowserDialogResult result = DtBrowserDialogResult.None;
                    if (resultMessageData.MessageResult.Equals(DtMessageResult.Yes))
                    {
                        result = DtBrowserDialogResult.OK;
                        if (resultMessageData.CheckBoxResult)
                        {
                            CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage = true;

                            try
                            {
                                CDtUserSettings.SaveSystemSettingSettingFile();
                            }
                            catch (CDtBrowserXmlSaveException)
                            {
                                //保存できなかったらもうしかたなし
                            }
                        }
                    }
                    else if (resultMessageData.MessageResult.Equals(DtMessageResult.Cancel))
                    {
                        result = DtBrowserDialogResult.Cancel;
                    }

                    if (!DtBrowserDialogResult.OK.Equals(result))
                    {
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }
                }

                //削除できないものが存在したためキャンセル
                if (DragDropEffects.Move == ClipboardData.ClipboardMode && !this.canRemove())
                {
                    // A move deletes the working-folder sources after copying them. So the whole
                    // paste is refused before anything is copied if any single item cannot be
                    // removed.
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorType = DtResultErrorType.Error;

                    string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0041", errorCode);
                    return resultData;
                }

                //複数選択されたアイテムか
                if (1 < sortItems.Count)
                {
                    IsFilePlural = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// ペーストのメインとなる処理を行います。
        /// </summary>
        /// <returns>処理結果情報</returns>
        protected override CDtResultData PasteMain()
        {
            // m_outerPasteItemDictionary is filled by the check step, and items are visited in the
            // order they were added there, which is sorted order. UserInputFileName is reset for
            // every item, so no item starts with a value left over from the previous one.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                foreach (CDtWorkingFolderItem outerPasteItem in this.m_outerPasteItemDictionary.Keys)
                {
                    //リネーム重複判定で使用する変数を初期化
                    this.UserInputFileName = null;

                    //キャンセル判定
                    if (Worker.CancellationPending)
                    {
                        // Cancellation is checked only between items, so an item already being
                        // copied finishes first. resultData is returned as it stands, and the
                        // finally block still reports whatever was pasted so far.
                        return resultData;
                    }

                    // In rename mode the copy and move-delete logic below is skipped entirely. A
                    // Break from renameSingleFile ends the loop, and any other result moves on to
                    // the next item.
                    if (IsRename)
                    {
                        DtResultLoopType loopResult = this.renameSingleFile(outerPasteItem, resultData);

                        if (DtResultLoopType.Break.Equals(loopResult))
                        {
                            return resultData;
                        }

                        continue;
                    }

                    //return値の2つ目はアイテムの削除ができるかの可否
                    bool sourceItemDeletable = false;
                    // The copy call writes sourceItemDeletable through ref. It stays false unless
                    // CopyFileToDestCabinet sets it, so a move deletes only the sources whose copy
                    // set the flag.
                    DtResultLoopType outerResult = this.outerPasteSingleFile(outerPasteItem, this.m_outerPasteItemDictionary[outerPasteItem], resultData, ref sourceItemDeletable);

                    //移動かつ、異常なく書き込みが実施できていたらDelete処理を行う。異常があれば、ここまで読まないので、そのままCancelで終了
                    if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode) && sourceItemDeletable)
                    {
                        // The deletion runs before the Break check below. An item whose copy set
                        // the flag is therefore still deleted even if that same call asked to stop
                        // the loop.
                        CDtResultData deleteResult = this.deleteItem(outerPasteItem);
                        if (!DtResultType.Success.Equals(deleteResult.Result))
                        {
                            // A failed delete returns its own result and drops resultData. On
                            // success, the source view info is cleared and the item is recorded by
                            // metadata path and leaf name for the monitor update. If two items
                            // share a metadata path, Dictionary.Add throws ArgumentException,
                            // which the handler below turns into an error.
                            return deleteResult;
                        }

                        //移動対象ビューアイテム情報のDeleteを実施する。
                        this.removeMoveItemSourceViewItemInfoList(outerPasteItem);

                        // TASK用に移動したファイル情報を退避する
                        this.m_movedSourceItemsList.Add(outerPasteItem.MetaDataFilePath, outerPasteItem.FileLeafName);
                    }

                    // A Break from the copy is acted on only after the move deletion and its
                    // bookkeeping. The item that stopped the loop may therefore already be gone
                    // from the working folder.
                    if (DtResultLoopType.Break.Equals(outerResult))
                    {
                        return resultData;
                    }
                }
            }
            catch (PathTooLongException ex)
            {
                // PathTooLongException derives from IOException, so it has to be caught first.
                // Otherwise the IOException handler would take it and report a different message
                // and code.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;

                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093", errorCode);
            }
            catch (IOException ex)
            {
                // Catches the I/O failures from the loop that the handler above does not match,
                // and reports them with a fixed message key and code.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (CDtInvalidItemNameException ex)
            {
                // The item-name, title and version-comment exceptions each carry their own display
                // message, which is passed through unchanged.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidVersionCommentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // The message depends on which limit the exception carries. A positive
                // VersionCommentMaxLength selects the version-comment message with that limit.
                // Otherwise the folder and file name limits are reported: VersionCommentMaxLength
                // 0 with limits 128 and 255 fills the name-length message with 128 and 255.
                if (0 < ex.VersionCommentMaxLength)
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            ex, "MG_FLV_0094",
                                            ex.VersionCommentMaxLength,
                                            CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                else
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            ex, "MG_FLV_0049",
                                            ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                        ex, "MG_FLV_0046",
                                        ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
            }
            catch (CDtInvalidExtendPropertyException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextRangeOverException ex)
            {
                // The text, number, digit and date range exceptions all map to the same message
                // key. They differ only in the hexadecimal error code each one carries.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtNumberRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtNumberDigitOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtDateTimeRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtDBLockedException ex)
            {
                // CDtDBLockedException and CDtDirectoryTooDeepException take their error code from
                // the exception's _ReturnCode rather than from a fixed key. The depth message also
                // shows MaxDepth.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0185",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDirectoryTooDeepException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0221",
                    ex.MaxDepth,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                // Handlers are tried in order, so this one sees only the CIwException instances
                // not caught above. It builds the scenario-wide error message from the exception
                // and the current Cabinet.
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, resultData, Cabinet);
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData, 3);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageDataCommon.SetOutOfMemoryMessage(resultData, this.NavigationTreeItem, LogicViewModel, 1);
            }
            catch (ArgumentException ex)
            {
                // Also receives the ArgumentException raised when a metadata path repeats in the
                // moved-items dictionary, along with any argument errors from the copy.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            finally
            {
                // TASKモニターターゲットの更新を行う
                if (0 < this.m_outerPasteFilePathList.Count)
                {
                    // This runs in finally, so the monitor window learns of every file pasted
                    // before an error, a cancellation or a Break. Each list is sent only if it is
                    // non-empty. Pasted destination locations are sent as additions for the
                    // command parameter's browser type.
                    CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(LogicViewModel, CommandParameter.BrowserType, this.m_outerPasteFilePathList, DtNewArrivalUpdateDataTypes.Add);
                }

                if (0 < this.m_movedSourceItemsList.Count)
                {
                    // Moved sources are sent as deletions, as pairs of metadata path and leaf
                    // name.
                    CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(LogicViewModel, this.m_movedSourceItemsList, DtNewArrivalUpdateDataTypes.Deleted);
                }

                if (0 < this.m_renameItemsList.Count)
                {
                    // Renames are sent as one flat list of triples in a fixed order: metadata
                    // path, the document file's old name, then the new name. Two renames therefore
                    // give six entries.
                    CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(LogicViewModel, this.m_renameItemsList, DtNewArrivalUpdateDataTypes.UpdateDocumentName);
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        #endregion CDtPasteFileCommand

        #region その他

        /// <summary>
        /// ワーキングフォルダアイテムを取得します。
        /// </summary>
        /// <param name="i_outerPasteFileList">外部コピーファイルパスリスト</param>
        /// <param name="io_resultData">処理結果情報</param>
        /// <returns>ワーキングフォルダアイテム</returns>
        private static IList<CDtWorkingFolderItem> getWorkingFolderItems(IList<CDtCopyItemData> i_outerPasteFileList, CDtResultData io_resultData)
        {
            // Converts each clipboard path to a local path and loads the working-folder item for
            // it, tagged with the PASTE transfer type. The first exception stops the loop and is
            // logged and written into io_resultData. The items loaded so far are still returned,
            // so callers must check the result before using the list.
            IList<CDtWorkingFolderItem> workingFolderItems = new List<CDtWorkingFolderItem>();

            try
            {
                // An empty clipboard list gives an empty item list and leaves io_resultData
                // untouched.
                foreach (CDtCopyItemData outerPasteFileData in i_outerPasteFileList)
                {
                    string localPath = CDtAbstractItemWrapperHelper.ConvertToLocalPath(outerPasteFileData.FilePath);

                    //ワーキングフォルダアイテム生成
                    CDtWorkingFolderItem workingFolderItem = CDtWorkingFolderIOHelper.GetItem(
                        new CDtWorkingFolderItem(localPath, null, null, null, DtTransferType.PASTE, "CabinetPlugIn", null), null, false);
                    workingFolderItems.Add(workingFolderItem);
                }
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("102"));
            }
            catch (DirectoryNotFoundException ex)
            {
                // DirectoryNotFoundException and FileNotFoundException are IOException subtypes.
                // They must come before the IOException handler to get their own codes.
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("103"));
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("104"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("105"));
            }
            catch (CDtMetaDataSyntaxErrorException ex)
            {
                // Metadata syntax failures and schema failures share one message key but carry
                // separate error codes.
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("106"));
            }
            catch (CDtMetaDataSchemaValidationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("107"));
            }

            return workingFolderItems;
        }

        /// <summary>
        /// 拡張プロパティがコピー可能か。
        /// </summary>
        /// <param name="o_valueLossExtensionProperties">値が消滅する拡張プロパティ</param>
        /// <returns>コピー可能かどうか</returns>
        private bool canCopyExtensionProperties(IList<string> o_valueLossExtensionProperties)
        {
            // Fills each item's property list in m_outerPasteItemDictionary in place; these are
            // the lists the copy writes later. Returns false if any item's properties don't line
            // up with the cabinet's, but keeps checking the remaining items so that every list
            // gets filled and all lost-value names are gathered.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                bool result = true;
                //拡張プロパティのパターンを確認
                foreach (CDtWorkingFolderItem workingFolderItem in this.m_outerPasteItemDictionary.Keys)
                {
                    // This is the dictionary's own value list, so whatever is added here is what
                    // outerPasteSingleFile later receives for this item.
                    IList<CDtItemProperty> updateExtensionProperties = this.m_outerPasteItemDictionary[workingFolderItem];
                    IList<CDtItemProperty> valueLossExtensionProperties = new List<CDtItemProperty>();

                    bool canCopy = this.checkSameExtensionProperties(workingFolderItem.ExtendProperties, this.Cabinet.ExtensionProperties, updateExtensionProperties, valueLossExtensionProperties);

                    //システム管理プロパティ値が未設定の場合は、デフォルト値にみなす
                    if (this.Cabinet.IsThereforeLibrary && !canCopy && !CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
                    {
                        // Reached only for a mismatched item in a library cabinet with copy-type
                        // mode off. The mismatch path of checkSameExtensionProperties has already
                        // cleared the list, so it is empty here and receives the cabinet's
                        // default-value properties, if there are any.
                        if (updateExtensionProperties == null || updateExtensionProperties.Count == 0)
                        {
                            IList<CDtItemProperty> updateDefaultValueExtensionProperties = CDtCopyMoveCommon.GetUpdateDefaultValueExtensionProperties(this.Cabinet, null, null);
                            if (updateDefaultValueExtensionProperties != null && updateDefaultValueExtensionProperties.Count > 0)
                            {
                                foreach (CDtItemProperty itemProperty in updateDefaultValueExtensionProperties)
                                {
                                    updateExtensionProperties.Add(itemProperty);
                                }
                            }
                        }
                    }
                    
                    if (!canCopy)
                    {
                        result = false;
                    }

                    // Lost-value names are merged by DisplayName, so a property losing values on
                    // three items is listed once. List.Contains compares strings ordinally and
                    // case-sensitively, so names that differ only in case are both kept.
                    foreach (CDtItemProperty itemProperty in valueLossExtensionProperties)
                    {
                        if (!o_valueLossExtensionProperties.Contains(itemProperty.DisplayName))
                        {
                            o_valueLossExtensionProperties.Add(itemProperty.DisplayName);
                        }
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 拡張プロパティが同じパターンか判定します。
        /// </summary>
        /// <param name="i_workingFolderItemExtensionProperties">作業フォルダアイテムの拡張プロパティ一覧</param>
        /// <param name="i_pasteDestCabinetExtensionProperties">貼付け先キャビネットの拡張プロパティ一覧</param>
        /// <param name="o_updateExtensionProperties">更新する拡張プロパティ一覧</param>
        /// <param name="o_valueLossExtensionProperties">値消滅する拡張プロパティ一覧</param>
        /// <returns>一致しているかどうか</returns>
        private bool checkSameExtensionProperties(
            IList<CDtItemProperty> i_workingFolderItemExtensionProperties, 
            IList<CDtItemProperty> i_pasteDestCabinetExtensionProperties, 
            IList<CDtItemProperty> o_updateExtensionProperties,
            IList<CDtItemProperty> o_valueLossExtensionProperties)
        {
            //拡張プロパティがあっているかどうか
            bool correctExtensionProperties = true;

            //ワーキングフォルダから持ってきた拡張プロパティをローカルで使用する為のコピー
            IList<CDtItemProperty> workingFolderExtensionProperties = new List<CDtItemProperty>(i_workingFolderItemExtensionProperties);

            //キャビネットの拡張プロパティで管理用(ファイルに持っているのは除く)
            IList<CDtItemProperty> cabinetExtensionProperties = new List<CDtItemProperty>();

            // Only cabinet properties whose Owner value has the lowest bit set take part. The rest
            // are left out of both the count check and the matching.
            foreach (CDtItemProperty cabinetExtensionProperty in i_pasteDestCabinetExtensionProperties)
            {
                if ((1 & (int)cabinetExtensionProperty.Owner) == 1)
                {
                    cabinetExtensionProperties.Add(cabinetExtensionProperty);
                }
            }

            // Matched entries are removed from this working copy, so one cabinet property can't
            // match two item properties. cabinetExtensionProperties itself stays whole for the
            // second pass below.
            IList<CDtItemProperty> cabinetExtensionPropertiesCopy = new List<CDtItemProperty>(cabinetExtensionProperties);

            //同じ数であれば比較する
            if (workingFolderExtensionProperties.Count == cabinetExtensionPropertiesCopy.Count)
            {
                // Equal counts are required before any matching: an item with A and B against a
                // cabinet with A, B and C is a mismatch at once. With equal counts, every item
                // property must find a partner, and a single miss stops the loop and clears both
                // output lists.
                foreach (CDtItemProperty itemProperty in workingFolderExtensionProperties)
                {
                    CDtItemProperty sameExtensionProperty = getSameExtensionProperty(itemProperty, cabinetExtensionPropertiesCopy);

                    if (null != sameExtensionProperty)
                    {
                        //見つかったらそれで快方して比較対象から排除
                        cabinetExtensionPropertiesCopy.Remove(sameExtensionProperty);

                        // A property that is not system-editable still counts as matched, but it
                        // yields no update and is never reported as losing values.
                        if (sameExtensionProperty.IsSystemEditable)
                        {
                            // The update property is built from the item's property and the
                            // cabinet's definition, using the cabinet's restrictions, copy-type
                            // mode and library flag. The loss check compares the working folder's
                            // metadata restrictions with the cabinet's.
                            CDtItemProperty updateItemProperty = CDtCopyMoveCommon.GetUpdateItemProperty(itemProperty, sameExtensionProperty, this.Cabinet.RestrictData, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType, this.Cabinet.IsThereforeLibrary);
                            o_updateExtensionProperties.Add(updateItemProperty);

                            //値消滅する拡張プロパティか判定する
                            if (CDtCopyMoveCheckCommon.CheckValueLossExtensionProperty(itemProperty, CDtWorkingFolderIOHelper.MetaDataRestrict, sameExtensionProperty, this.Cabinet.RestrictData))
                            {
                                o_valueLossExtensionProperties.Add(sameExtensionProperty);
                            }
                        }
                    }
                    else
                    {
                        correctExtensionProperties = false;
                        // Setting the copy to null means nothing from the first pass carries over.
                        // The second pass starts from a fresh copy.
                        cabinetExtensionPropertiesCopy = null;
                        o_updateExtensionProperties.Clear();
                        o_valueLossExtensionProperties.Clear();
                        break;//一つでもなければ不一致に確定しているため
                    }
                }
            }
            else
            {
                correctExtensionProperties = false;
                cabinetExtensionPropertiesCopy = null;
                o_updateExtensionProperties.Clear();
                o_valueLossExtensionProperties.Clear();
            }

            //システム管理プロパティのみのアイテムの場合、キャビネットのシステム管理プロパティを更新項目に追加し更新する
            if (!correctExtensionProperties)
            {
                // In copy-type mode a mismatch still produces values to write. Non-target
                // properties are first dropped from the local copies, so the item's own
                // ExtendProperties list is left as it was. Item properties are then matched
                // through GetSameDisplayNameExtensionProperty instead of getSameExtensionProperty.
                if (CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
                {
                    cabinetExtensionPropertiesCopy = new List<CDtItemProperty>(cabinetExtensionProperties);

                    //キャビネットのプロパティを除外
                    CDtCopyMoveCommon.RemoveNonTargetProperties(workingFolderExtensionProperties, false);
                    CDtCopyMoveCommon.RemoveNonTargetProperties(cabinetExtensionPropertiesCopy, false);

                    //ワーキングのシステム管理プロパティをコピーモードによって上書きするかの判定を行う
                    foreach (CDtItemProperty itemProperty in workingFolderExtensionProperties)
                    {
                        //キャビネットのシステム管理プロパティを取得
                        CDtItemProperty sameExtensionProperty = CDtCopyMoveCommon.GetSameDisplayNameExtensionProperty(itemProperty, cabinetExtensionPropertiesCopy);

                        if (null != sameExtensionProperty)
                        {
                            //見つかったらそれで決定して比較対象から排除
                            cabinetExtensionPropertiesCopy.Remove(sameExtensionProperty);

                            if (sameExtensionProperty.IsSystemEditable)
                            {
                                CDtItemProperty updateItemProperty = CDtCopyMoveCommon.GetUpdateItemProperty(itemProperty, sameExtensionProperty, this.Cabinet.RestrictData, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType, this.Cabinet.IsThereforeLibrary);
                                o_updateExtensionProperties.Add(updateItemProperty);

                                //値消滅する拡張プロパティか判定する
                                if (CDtCopyMoveCheckCommon.CheckValueLossExtensionProperty(itemProperty, CDtWorkingFolderIOHelper.MetaDataRestrict, sameExtensionProperty, this.Cabinet.RestrictData))
                                {
                                    o_valueLossExtensionProperties.Add(sameExtensionProperty);
                                }
                            }
                        }
                    }

                    // Cabinet properties that were not matched are also added when
                    // system-editable, as clones without value and with Value set to null. For an
                    // item with A and B and a cabinet with editable A, B and C, A and B get
                    // updates from the item and C is added empty.
                    foreach (CDtItemProperty itemProperty in cabinetExtensionPropertiesCopy)
                    {
                        if (itemProperty.IsSystemEditable)
                        {
                            CDtItemProperty updateItemProperty = itemProperty.CloneExceptValue();
                            updateItemProperty.Value = null;
                            o_updateExtensionProperties.Add(updateItemProperty);
                        }
                    }
                }
            }

            // True only when the counts agreed and every property matched in the first pass. The
            // copy-type pass fills the outputs but never changes this value.
            return correctExtensionProperties;
        }

        /// <summary>
        /// 存在する拡張プロパティを取得します。
        /// </summary>
        /// <param name="i_sourceCabinetItemProperty">コピー元キャビネットの拡張プロパティ</param>
        /// <param name="i_destCabinetExtensionProperties">コピー先拡張プロパティ一覧</param>
        /// <returns>存在する拡張プロパティを返します。</returns>
        private static CDtItemProperty getSameExtensionProperty(CDtItemProperty i_sourceCabinetItemProperty, IList<CDtItemProperty> i_destCabinetExtensionProperties)
        {
            // Returns the first destination property whose display name (ignoring case), Format
            // type, normalised text type and DateOnly flag all equal the source's. Returns null if
            // none does.
            CDtItemProperty sameExtensionProperty = null;
            string sourceDisplayName = i_sourceCabinetItemProperty.DisplayName;
            Type sourceFormat = i_sourceCabinetItemProperty.Format;
            bool sourceDateOnly = i_sourceCabinetItemProperty.DateOnly;

            // Non-string formats keep None. Since Format must match anyway, two non-string
            // properties always agree on text type.
            DtTextType sourceTextType = DtTextType.None;

            // Text type is only compared for string properties. For any other format both sides
            // stay None, and the format itself decides the match.
            if (typeof(string).Equals(sourceFormat))
            {
                if (DtTextType.String.Equals(i_sourceCabinetItemProperty.TextType))
                {
                    sourceTextType = DtTextType.String;
                }
                else
                {
                    // Every string text type other than FIXED_LENGTH_TRUNCATABLE is treated as
                    // String on both sides. Those types therefore match one another.
                    sourceTextType = DtTextType.String;
                }
            }

            foreach (CDtItemProperty destItemProperty in i_destCabinetExtensionProperties)
            {
                string destDisplayName = destItemProperty.DisplayName;
                Type destFormat = destItemProperty.Format;
                bool destDateOnly = destItemProperty.DateOnly;

                DtTextType destTextType = DtTextType.None;

                // Destination text types are normalised too. String stays String, TextList takes
                // the source's normalised type and so always agrees with it, and any other string
                // type becomes String. A source string property with any text type therefore
                // matches a same-named destination string of any text type.
                if (typeof(string).Equals(destFormat))
                {
                    if (DtTextType.String.Equals(destItemProperty.TextType))
                    {
                        destTextType = DtTextType.String;
                    }
                    else if (DtTextType.TextList.Equals(destItemProperty.TextType))
                    {
                        destTextType = sourceTextType;
                    }
                    else
                    {
                        destTextType = DtTextType.String;
                    }
                }

                //表示名及び、入力スタイルが同一のプロパティを検索する
                if (sourceDisplayName.Equals(destDisplayName, StringComparison.OrdinalIgnoreCase) &&
                    sourceFormat.Equals(destFormat)
                    && sourceTextType.Equals(destTextType)
                    && sourceDateOnly.Equals(destDateOnly))
                {
                    // The search stops at the first match, so when two destination properties
                    // qualify, the earlier one in the list wins.
                    sameExtensionProperty = destItemProperty;
                    break;
                }
            }

            return sameExtensionProperty;
        }

        /// <summary>
        /// 削除可否を判定します
        /// </summary>
        /// <returns>処理結果情報</returns>
        private bool canRemove()
        {
            // Returns true when every item's CanRemove is set, and also when the dictionary is
            // empty. It stops at the first item that cannot be removed.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                bool canMove = true;

                foreach (CDtWorkingFolderItem item in this.m_outerPasteItemDictionary.Keys)
                {
                    //取得したファイル情報が移動不可の場合は、削除入力チェック NG扱いとする。
                    if (!item.CanRemove)
                    {
                        canMove = false;
                        break;
                    }
                }

                return canMove;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 1ファイルをキャビネットに外部貼り付けします。
        /// </summary>
        /// <param name="i_item">外部貼り付けするワーキングフォルダアイテム情報</param>
        /// <param name="i_updateFileItemProperties">複写時に更新する拡張プロパティ</param>
        /// <param name="io_resultData">処理結果情報</param>
        /// <param name="o_sourceItemDeletable">削除可否判定</param>
        /// <returns>処理結果情報</returns>
        private DtResultLoopType outerPasteSingleFile(CDtWorkingFolderItem i_item, IList<CDtItemProperty> i_updateFileItemProperties, CDtResultData io_resultData, ref bool o_sourceItemDeletable)
        {
            // isExceptionCatch and o_sourceItemDeletable are set only by CopyFileToDestCabinet
            // through ref. The early returns below leave both of them false.
            bool isExceptionCatch = false;

            // Both are declared outside try so the finally block can log the name and pass
            // destItem on.
            string outerPasteFileName = string.Empty;
            CDtItem destItem = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "OuterPasteFileName = {0} ", outerPasteFileName);

                #region 1.貼り付け先パスの生成

                //①.貼り付け先パスの生成
                outerPasteFileName = CDtAbstractItemWrapperHelper.ConvertToLocation(Path.GetDirectoryName(i_item.DocumentFilePath) + Path.DirectorySeparatorChar + i_item.FileLeafName);
                // The destination is the directory of the item's document file plus FileLeafName,
                // converted to a location. A document file in folder a with leaf name Report.pdf
                // gives a\Report.pdf before conversion. The new file item takes the working copy's
                // size and modified time.
                CDtFileItem cabinetItemData = CDtCommonDataUtility.CreateFileItem(outerPasteFileName);
                cabinetItemData.FileSize = i_item.FileSize;
                cabinetItemData.Modified = i_item.Modified;

                ////②.貼り付け先ディレクトリ上の同異名アイテム情報の取得
                destItem = this.GetDestItem(outerPasteFileName, 0, DtItemType.FILE);
                // Progress is reported only when GetDestItem finds an item. A library cabinet
                // shows the requested name, and any other cabinet shows the name of the item
                // actually found.
                if (null != destItem)
                {
                    //③.キャビネットがライブラリ保存先キャビネットかを判定
                    if (null != this.Cabinet && this.Cabinet.IsThereforeLibrary)
                    {
                        Worker.ReportProgress(0, System.IO.Path.GetFileName(outerPasteFileName));
                    }
                    else
                    {
                        Worker.ReportProgress(0, System.IO.Path.GetFileName(destItem.Location));
                    }
                }

                //④.リネームかどうか判定
                if (IsFileNameChange)
                {
                    //同異名なしかどうかを確認
                    if (null == destItem)
                    {
                        // In file-name-change mode a found item is required. Without one the paste
                        // is cancelled and the loop stops.
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    ////⑤.リネーム先パスが禁止語か確認
                    CDtResultData checkResult = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(destItem.Location));
                    // The found item's name goes through two name checks. An error from either one
                    // is copied into io_resultData and stops the loop.
                    if (DtResultType.Error.Equals(checkResult.Result))
                    {
                        io_resultData.SetResultData(checkResult);
                        return DtResultLoopType.Break;
                    }

                    ////⑥.リネーム先パスがSEITON_FAX_Configファイルかを確認
                    checkResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(destItem.Location, destItem.FileType);
                    if (DtResultType.Error.Equals(checkResult.Result))
                    {
                        io_resultData.SetResultData(checkResult);
                        return DtResultLoopType.Break;
                    }
                }

                ////⑦.選択アイテムが操作フォルダ下か確認
                if (IsActionFolder)
                {
                    if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
                    {
                        // For a move from the action folder, any preview of the same item is
                        // cancelled through Agent.Invoke before the copy starts.
                        LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(this.CancelPreview), i_item.Address);
                    }
                }

                ////⑨.ワーキングフォルダファイルパスを取得する
                string localFilePath = i_item.DocumentFilePath;
            
                ////⑩.更新対象拡張プロパティ一覧を取得する
                IList<CDtItemProperty> updateItemProperties = null;
                // An empty or null property list is passed on as null. The copy therefore receives
                // either a non-empty list or null, never an empty list.
                if (null != i_updateFileItemProperties && 0 < i_updateFileItemProperties.Count)
                {
                    updateItemProperties = i_updateFileItemProperties;
                }
                #endregion

                #region 3.貼り付け先ディレクトリ上にファイルをコピー処理により貼り付ける
                ////④.1ファイルをキャビネットにコピー処理
                //　ファイルサーバーに対象ファイルをコピー
                DtResultLoopType loopResult = CopyFileToDestCabinet(outerPasteFileName, ref destItem, localFilePath, cabinetItemData, updateItemProperties, false, io_resultData, ref isExceptionCatch, ref o_sourceItemDeletable);
                #endregion
            
                // Only a Proceed result records the destination for the monitor update. destItem
                // is read after the call because CopyFileToDestCabinet may replace it through ref.
                if (loopResult.Equals(DtResultLoopType.Proceed))
                {
                    this.m_outerPasteFilePathList.Add(destItem.Location);
                }

                return loopResult;
            }
            finally
            {
                // When the copy left isExceptionCatch true, the view info for destItem is
                // refreshed. Its result replaces io_resultData only if that still reports Success,
                // so an earlier error is not overwritten. Otherwise OuterPasteAllFileFolderSucceed
                // is cleared; this branch also runs on every early return above, where the flag is
                // still false.
                if (isExceptionCatch)
                {
                    CDtResultData resultData = this.UpdateViewItemInfoList(destItem, this.ThumbnailsRequest, null);
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        io_resultData.SetResultData(resultData);
                    }
                }
                else
                {
                    //書込みに失敗したファイルが1件でもある場合はfalseに変更
                    OuterPasteAllFileFolderSucceed = false;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "OuterPasteFileName = {0} ", outerPasteFileName);
            }
        }

        /// <summary>
        /// 1ファイルをキャビネットにリネームで外部貼り付けします。
        /// </summary>
        /// <param name="i_item">ワーキングフォルダアイテム</param>
        /// <param name="io_resultData">処理結果情報</param>
        /// <returns>処理結果情報</returns>
        private DtResultLoopType renameSingleFile(CDtWorkingFolderItem i_item, CDtResultData io_resultData)
        {
            // Renames the working-folder item to the name of the item found at the destination.
            // The new name is written into the item's metadata properties, and then the browser's
            // list entry is reloaded.
            string outerPasteFileName = string.Empty;
            CDtItem destItem = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "OuterPasteFileName = {0} ", outerPasteFileName);

                #region 1.貼り付け先ディレクトリ上の同異名アイテム情報の確認

                //①.ファイル/フォルダを貼り付ける予定の貼り付け先ディレクトリ上の同名アイテムを確認
                outerPasteFileName = CDtAbstractItemWrapperHelper.ConvertToLocation(Path.GetDirectoryName(i_item.DocumentFilePath) + Path.DirectorySeparatorChar + i_item.FileLeafName);
                // Unlike the copy path, the lookup uses DtItemType.UNKNOWN, and progress always
                // shows the found item's name.
                destItem = this.GetDestItem(outerPasteFileName, 0, DtItemType.UNKNOWN);
                if (null != destItem)
                {
                    this.Worker.ReportProgress(0, Path.GetFileName(destItem.Location));
                }

                ////②.リネームかどうか判定
                if (IsFileNameChange)
                {
                    //同異名なしかどうかを確認
                    if (null == destItem)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    ////②-1.リネーム先パスが禁止語か確認
                    CDtResultData checkResult = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(destItem.Location));
                    if (DtResultType.Error.Equals(checkResult.Result))
                    {
                        io_resultData.SetResultData(checkResult);
                        return DtResultLoopType.Break;
                    }

                    ////②-2.リネーム先パスがSEITON_FAX_Configファイルかを確認
                    checkResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(destItem.Location, destItem.FileType);
                    if (DtResultType.Error.Equals(checkResult.Result))
                    {
                        io_resultData.SetResultData(checkResult);
                        return DtResultLoopType.Break;
                    }
                }

                ////①-3.リネーム先パスと貼り付け先パスが同一か確認
                string sameName = Path.GetFileName(destItem.Location);
                // Renaming to the same name is refused. The comparison is ordinal and
                // case-sensitive, so x.pdf against x.pdf stops the loop with an error, while x.pdf
                // against X.pdf goes ahead.
                string targetName = Path.GetFileName(i_item.DocumentFilePath);
                if (targetName.Equals(sameName))
                {
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorType = DtResultErrorType.Error;

                    string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("151");
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0383", errorCode);
                    return DtResultLoopType.Break;
                }

                // The item's preview is always cancelled here. The copy path does this only for
                // moves from the action folder.
                LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(this.CancelPreview), i_item.Address);
                #endregion

                ////③.ワーキングフォルダファイルパスを取得する
                string localFilePath = i_item.MetaDataFilePath;
            
                ////④.リネーム先パスのファイル名から拡張子を取り除いた値を取得する
                IList<CDtItemProperty> properties = this.createNamePropertyList(i_item, sameName);

                #region 3.貼り付け先ディレクトリ上にファイルをリネーム処理により貼り付ける
                ////④.1ファイルをキャビネットにリネーム処理
                DtResultLoopType loopResult = this.updateWorkingFolderItemProperties(i_item, properties, io_resultData);

                // The browser entry is refreshed only after the metadata update succeeds. Its
                // result is merged into io_resultData even when it is an error, yet the loop
                // result stays Proceed and the rename is still recorded.
                if (loopResult.Equals(DtResultLoopType.Proceed))
                {
                    io_resultData.SetResultData(this.updateRenameFileItem(i_item, destItem));

                    //TASK用の処理
                   
                    this.m_renameItemsList.Add(localFilePath);
                    // Each rename adds three entries: the metadata path, the document file's
                    // current name, then the new name taken from the destination item.
                    this.m_renameItemsList.Add(targetName);
                    this.m_renameItemsList.Add(sameName);
                }

                return loopResult;
                #endregion
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "OuterPasteFileName = {0} ", outerPasteFileName);
            }
        }

        /// <summary>
        /// ワーキングフォルダアイテムプロパティを更新します。
        /// </summary>
        /// <param name="i_workingFolderItem">ワーキングフォルダアイテム</param>
        /// <param name="i_properties">変更情報</param>
        /// <param name="io_resultData">処理結果情報</param>
        /// <returns>処理結果情報</returns>
        private DtResultLoopType updateWorkingFolderItemProperties(CDtWorkingFolderItem i_workingFolderItem, IList<CDtItemProperty> i_properties, CDtResultData io_resultData)
        {
            // Writes the given properties through CDtWorkingFolderIOHelper. Every exception
            // becomes an error result with Break, which stops the caller's loop; only success
            // returns Proceed.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                CDtWorkingFolderIOHelper.WorkingFolderUpdateItemProperties(i_workingFolderItem, i_properties, LogicViewModel);

                return DtResultLoopType.Proceed;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                        ex, "MG_FLV_0049",
                                        ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                // The address-length handler below uses a different message key from PasteMain's
                // handler for the same exception type.
                return DtResultLoopType.Break;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                        ex, "MG_FLV_0180",
                                        ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));

                return DtResultLoopType.Break;
            }
            catch (CDtTextRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                        ex, "MG_FLV_0062",
                                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                return DtResultLoopType.Break;
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = ex.DisplayMessageData;

                return DtResultLoopType.Break;
            }
            catch (CDtPdfLockedException ex)
            {
                // CDtPdfLockedException carries a finished result. Its fields, including
                // DetailData, are copied one by one without logging.
                io_resultData.Result = ex.PdfLockedResult.Result;
                io_resultData.DetailData = ex.PdfLockedResult.DetailData;
                io_resultData.ErrorType = ex.PdfLockedResult.ErrorType;
                io_resultData.ErrorMessageData = ex.PdfLockedResult.ErrorMessageData;

                return DtResultLoopType.Break;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                return DtResultLoopType.Break;
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                return DtResultLoopType.Break;
            }
            catch (DirectoryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                return DtResultLoopType.Break;
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                return DtResultLoopType.Break;
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                return DtResultLoopType.Break;
            }
            catch (CDtWorkingFolderItemLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                // Lock and duplicate failures of the working-folder item each get their own
                // message key and error code.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0099", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                return DtResultLoopType.Break;
            }
            catch (CDtWorkingFolderItemDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                return DtResultLoopType.Break;
            }
            catch (CDtMetaDataSyntaxErrorException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
                return DtResultLoopType.Break;
            }
            catch (CDtMetaDataSchemaValidationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
                return DtResultLoopType.Break;
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, io_resultData);
                return DtResultLoopType.Break;
            }
            catch (Exception ex)
            {
                // This last catch-all means no exception leaves this method. Anything not matched
                // above gets a generic message and code.
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
                return DtResultLoopType.Break;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", io_resultData.Result);
            }
        }

        /// <summary>
        /// プロパティを作成します。
        /// </summary>
        /// <param name="i_sourceItem">ワーキングアイテム</param>
        /// <param name="i_newName">新しい名前</param>
        /// <returns>プロパティ一覧</returns>
        private IList<CDtItemProperty> createNamePropertyList(CDtWorkingFolderItem i_sourceItem, string i_newName)
        {
            // Builds a one-entry property list that renames the item, so only its name property
            // changes.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Single throws InvalidOperationException if the item has no basic property with
                // that Item key, or more than one. The clone keeps the definition but not the
                // value.
                CDtItemProperty nameProperty = i_sourceItem.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.Name").CloneExceptValue();
                // GetFileNameWithoutExtension drops the extension and also a trailing dot, so the
                // dot is added back below: report.pdf gives report, and memo. gives memo, which
                // becomes memo. again.
                nameProperty.Value = Path.GetFileNameWithoutExtension(i_newName);

                if (i_newName != null && i_newName.EndsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    nameProperty.Value = nameProperty.Value + ".";
                }

                return new List<CDtItemProperty>() { nameProperty };
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// リネームしたファイルアイテム情報の更新を行います。
        /// </summary>
        /// <param name="i_workingFolderItem">ワーキングフォルダアイテム情報</param>
        /// <param name="i_destItem">貼り付け先アイテム情報</param>
        /// <returns>処理結果情報</returns>
        private CDtResultData updateRenameFileItem(CDtWorkingFolderItem i_workingFolderItem, CDtItem i_destItem)
        {
            // Errors are returned as a result object instead of thrown, so renameSingleFile can
            // merge them into its own result.
            CDtResultData resultData = new CDtResultData();

            try
            {
                // Keeps the document path up to and including its last separator and appends the
                // destination name without its extension: a path ending in docs\old.pdf with
                // destination new.pdf gives docs\new. With no separator, LastIndexOf returns -1,
                // Remove(0) empties the string, and only the new name remains.
                string newFilePath = i_workingFolderItem.DocumentFilePath.Remove(i_workingFolderItem.DocumentFilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + Path.GetFileNameWithoutExtension(i_destItem.Location);

                // The item is reloaded from the same metadata file with the new document path,
                // keeping its transfer type, plug-in name and relative path. The thumbnail request
                // is then applied to the result.
                CDtWorkingFolderItem newWorkingFolderItem = CDtWorkingFolderIOHelper.GetItem(new CDtWorkingFolderItem(i_workingFolderItem.MetaDataFilePath, newFilePath, null, null, i_workingFolderItem.TransferType, i_workingFolderItem.PlugInName, i_workingFolderItem.DocumentFileRelativePath), ThumbnailsRequest, false);
                newWorkingFolderItem.ThumbnailsRequest = ThumbnailsRequest;

                CDtWorkingFolderItem target = null;
                // The browser's current file list is searched with EqualsItem for the old item's
                // entry. If none is found, nothing is updated or added and Success is still
                // returned.
                foreach (CDtWorkingFolderItem item in LogicViewModel.Agent.Browser.Status.FileListItems)
                {
                    if (item != null && item.EqualsItem(i_workingFolderItem))
                    {
                        target = item;
                        break;
                    }
                }

                if (null != target)
                {
                    // The list entry is updated in place from the reloaded item, but it is the
                    // reloaded object itself that goes into m_beforeSelectedItems.
                    target.UpdateData(newWorkingFolderItem);
                    target = newWorkingFolderItem;
                    this.m_beforeSelectedItems.Add(target);
                }

                return resultData;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("201"));
                return resultData;
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("202"));
                return resultData;
            }
            catch (DirectoryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("203"));
                return resultData;
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("204"));
                return resultData;
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("205"));
                return resultData;
            }
            catch (CDtMetaDataSyntaxErrorException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
                return resultData;
            }
            catch (CDtMetaDataSchemaValidationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("212"));
                return resultData;
            }
        }

        /// <summary>
        /// 選択したアイテムを削除します。
        /// </summary>
        /// <param name="i_deleteItem">削除アイテム</param>
        /// <returns>処理結果情報</returns>
        private CDtResultData deleteItem(CDtWorkingFolderItem i_deleteItem)
        {
            // Deletes the working-folder item and turns each listed exception into an error
            // result. Exceptions not listed here propagate to PasteMain's handlers.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtWorkingFolderIOHelper.WorkingFolderDelete(i_deleteItem, LogicViewModel);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("112"));
            }
            catch (DirectoryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("113"));
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("114"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("115"));
            }
            catch (CDtPdfLockedException ex)
            {
                resultData.Result = ex.PdfLockedResult.Result;
                resultData.DetailData = ex.PdfLockedResult.DetailData;
                resultData.ErrorType = ex.PdfLockedResult.ErrorType;
                resultData.ErrorMessageData = ex.PdfLockedResult.ErrorMessageData;
                return resultData;
            }
            catch (CDtWorkingFolderItemLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0099", CDtBrowserErrorCodeManager.Instance.GetProperty("116"));
            }

            return resultData;
        }

        /// <summary>
        /// アイテムの移動処理が発生した際に、移動先ディレクトリ内部への参照も有り得るため
        /// 該当移動先ディレクトリの子ビューアイテム情報全てをクリアする
        /// </summary>
        /// <param name="i_removeItem">The i_remove item.</param>
        private void removeMoveItemSourceViewItemInfoList(CDtWorkingFolderItem i_removeItem)
        {
            // Acts only in move mode. PasteMain also calls it only for moves, so this check
            // repeats that condition.
            if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
            {
                //ルートディレクトリが特定できるディレクトリアイテム情報を検索する
                CDtTreeItemViewModel rootItem = this.SearchRootDirectoryItem(ClipboardData.RootNodePath);
                //移動先ディレクトリが特定できていない場合は清掃処理はせず終了
                if (null == rootItem)
                {
                    // If no tree item matches the clipboard's root node path, nothing is cleaned
                    // up. PasteMain still records the item as moved afterwards.
                    return;
                }

                // The root tree item is registered once, however many items are moved from it. The
                // moved item's file info is then removed from that item's cached items.
                if (!this.MoveItemSourceDirectoryItemCollection.Contains(rootItem))
                {
                    this.AddMoveItemSourceDirectoryItemCollection(rootItem);
                }

                //移動先ディレクトリにぶら下がっている子ディレクトリをクリアする
                rootItem.CacheItems.RemoveFileInfo(i_removeItem);
            }
        }

        #endregion その他
    }
}
