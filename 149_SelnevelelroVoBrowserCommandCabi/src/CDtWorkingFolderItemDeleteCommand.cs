/*
 * Deletes a set of working-folder items on the command's BackgroundWorker and then refreshes the
 * views that showed them. The constructor hands the item list to the base class, and
 * SortDeleteItems later copies it into m_deleteSortItemList in sorted order. Execute turns on
 * error-file output, attaches the progress, completion and work handlers, and starts the worker.
 * DeleteItems walks the sorted list, and that list must already be filled when it runs. For each
 * item, DeleteItems can write a UniFlow error file, deletes the item, removes it from the view
 * list and sends the error file. Its finally block moves the selection, refreshes the file list
 * and notifies the monitor popup, as allowed by IsUpdate and ExecutesNotification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// DT World Express （ワーキング・フォルダ・アイテム）削除コマンドクラスです。
    /// </summary>
    public class CDtWorkingFolderItemDeleteCommand
        : CDtFileDeleteCommandBase
    {
        
        /// <summary>
        /// 更新フラグを取得／設定します。
        /// </summary>
        public bool IsUpdate 
        {
            // When set to false, DeleteItems skips moving the selection and refreshing the file
            // list view after it deletes. The default is true.
            get
            {
                return m_isUpdateFlag;
            }

            set
            {
                m_isUpdateFlag = value;
            }
        }

        /// <summary>
        /// 通知フラグを取得／設定します。
        /// </summary>
        public bool ExecutesNotification 
        {
            // When set to false, DeleteItems does not send the Deleted update to the monitor
            // popup. The default is true.
            get 
            {
                return m_executesNotification;
            }

            set
            {
                m_executesNotification = value;
            }
        }

        #region メンバー変数

        /// <summary>
        /// 更新フラグ
        /// </summary>
        private bool m_isUpdateFlag = true;

        /// <summary>
        /// 通知フラグ
        /// </summary>
        private bool m_executesNotification = true;

        /// <summary>
        /// ファイルソート済みリスト
        /// </summary>
        private IList<CDtWorkingFolderItem> m_deleteSortItemList;

        /// <summary>
        /// エラーファイルを出力するかどうか
        /// </summary>
        private bool m_isCreateErrorFile;

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        ///  コンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックViewModelインスタンス</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">ナビゲーションツリー親ディレクトリアイテム</param>
        /// <param name="i_list">削除ファイルリスト</param>
        public CDtWorkingFolderItemDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, IList<IDtViewItemInfo> i_list)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem)
        {
            // The start and end log calls bracket SetDeleteList in try/finally, so the end entry
            // is written even when SetDeleteList throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Stores the list in the base class. SortDeleteItems reads it back through
                // DeleteList.
                this.SetDeleteList(i_list);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// DT World Express （ワーキング・フォルダ・アイテム）コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The base execution runs before the handlers are attached. m_isCreateErrorFile is
                // set to true only in this method, so DeleteItems writes error files only for
                // deletes started through Execute.
                base.Execute();

                //// エラーファイルを出力する。
                m_isCreateErrorFile = true;

                //// バックグラウンドワーカーイベントハンドラを登録する
                ((BackgroundWorker)this.Worker).ProgressChanged += this.DeleteFileWorkerProgressChangedEventHandler;
                ((BackgroundWorker)this.Worker).RunWorkerCompleted += this.DeleteFileWorkerRunWorkerCompletedEventHandler;

                //// バックグラウンド処理の実行ジョブを登録する。
                ((BackgroundWorker)this.Worker).DoWork += this.DoDeleteFileWorkEventHandler;

                //// バックグラウンド処理を開始する。
                ((BackgroundWorker)this.Worker).RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region オーバーライド

        /// <summary>
        /// 削除ファイルをソートします。
        /// </summary>
        protected override void SortDeleteItems()
        {
            // Each entry is cast with as, so an entry that is not a CDtWorkingFolderItem goes into
            // the list as null.
            var workerFile = new List<CDtWorkingFolderItem>();
            foreach (var ele in this.DeleteList)
            {
                workerFile.Add(ele as CDtWorkingFolderItem);
            }

            // DeleteItems iterates this field, so items are deleted in the order
            // SortWorkingFolderItemDataList returns.
            m_deleteSortItemList = CDtItemSortCommon.SortWorkingFolderItemDataList(workerFile);
        }

        /// <summary>
        /// 格納ボックスファイル削除処理
        /// </summary>
        /// <returns>処理結果データ</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "処理数を限定する。且つ必須の処理なので抜け落ちのないようにする。")]
        protected override CDtResultData DeleteItems()
        {
            // result is replaced by the outcome of CreateWorkingFolderErrorFile for each item that
            // writes an error file. Unless a cancel or a catch block overwrites it later, the
            // returned value comes from the last such call.
            var result = new CDtResultData();
            // The path lives outside the loop so the catch blocks can remove the most recent error
            // file. It keeps the last written path across iterations.
            string workingFolderErrorFilePath = null;
            // Holds only the items whose delete and view removal both finished. The finally block
            // uses it for the selection move and the popup update.
            var deletedFileListItems = new Collection<IDtViewItemInfo>();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A cancel or an exception stops the loop partway through, but the items deleted
                // before that point stay deleted and stay recorded in deletedFileListItems.
                foreach (var ele in m_deleteSortItemList)
                {
                    //// キャンセル指定
                    if (((BackgroundWorker)this.Worker).CancellationPending)
                    {
                        // A cancel breaks out with Result set to Cancel. The finally block still
                        // refreshes the list and notifies the popup, but it skips
                        // SelectNextCurrentItem because the result is not Success.
                        result.Result = DtResultType.Cancel;
                        break;
                    }

                    //// 進捗状態を報告する
                    ((BackgroundWorker)this.Worker).ReportProgress(0, ele.FileLeafName);

                    // Reset for each item, so a path left over from an earlier item is not sent to
                    // UniFlow for an item that wrote no error file.
                    bool isErrorFileCreated = false;

                    //// UniFlow有効かつエラーの場合、エラーファイルを出力する。
                    if (!ele.TransferType.Equals(DtTransferType.TransferToFileSystem) && CDtMainWindowUserSettings.IsEnableUniFlow() && m_isCreateErrorFile)
                    {
                        //// エラーメッセージ作成
                        string errorMessage = CDtMetaDataErrorMessageStrings.Instance.GetErrorMessage("MG_MDE_0036", new object[] { System.IO.Path.GetFileName(ele.MetaDataFilePath) });

                        //// エラー用データを作る
                        var workingFolderErrorData = new CDtWorkingFolderErrorData(ele.MetaDataFilePath, ele.DocumentID, ele.DocumentFileRelativePath, 36, errorMessage, ele.TransferType);

                        //// ワーキングフォルダエラー情報を出力する
                        workingFolderErrorFilePath = CDtWorkingFolderErrorManager.CreateErrorFilePath(ele.MetaDataFilePath);
                        // An error file is written only for items whose transfer type is not
                        // TransferToFileSystem, and only when UniFlow is enabled and Execute has
                        // set m_isCreateErrorFile.
                        result = CDtWorkingFolderErrorManager.CreateWorkingFolderErrorFile(workingFolderErrorData, workingFolderErrorFilePath);
                        // On Failure, the partly written error file is removed and the exception
                        // is thrown before WorkingFolderDelete runs, so this item is not deleted
                        // and the loop ends.
                        if (result.Result.Equals(DtResultType.Failure))
                        {
                            //// 作成したエラーファイルを削除
                            removeErrorFile(workingFolderErrorFilePath);

                            throw new CDtCabinetBusinessWorkerException(result.ErrorMessage);
                        }
                        // Recorded only after the error file is written successfully. The send
                        // step after the delete checks this flag.
                        isErrorFileCreated = true;
                    }

                    //// ワーキングフォルダ削除
                    CDtWorkingFolderIOHelper.WorkingFolderDelete(ele, base.LogicViewModel);

                    //// ログ出力
                    CDtDefines.Logger.LogCommand(
                        false,
                        "DeleteItem",
                        "Method[{0}] Item[{1}]",
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                        CDtBrowserPathUtility.GetHashCodePath(ele.FileLeafName));

                    // Writes the plain leaf name. The LogCommand entry above writes only its
                    // hashed path.
                    CDtDefines.Logger.LogComment(15, "WorkingFolderItemDelete:{0} at {1}", ele.FileLeafName, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    //// ナビゲーションツリーアイテムの子要素からファイル情報を削除する
                    base.ViewItemInfoList.RemoveFileInfo(ele);

                    // Added after the item is removed from the navigation view list, so this
                    // collection matches what was actually deleted.
                    deletedFileListItems.Add(ele);

                    //// エラーファイルをUniFlowに送る。
                    if (!string.IsNullOrEmpty(workingFolderErrorFilePath) && isErrorFileCreated)
                    {
                        // The error file is sent only after the item's delete has succeeded. Its
                        // result goes into res, not result, so a send failure does not change the
                        // value DeleteItems returns.
                        var res = CDtWorkingFolderErrorManager.SendWorkingFolderErrorFileToUniFlowHF(workingFolderErrorFilePath);

                        // A failed send with an empty ErrorMessage produces no message box. Either
                        // way the loop continues with the next item.
                        if (res.Result.Equals(DtResultType.Failure) && !string.IsNullOrEmpty(res.ErrorMessage))
                        {
                            //// スレッド経由でメッセージ出力する
                            base.LogicViewModel.Agent.Invoke(
                                new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                                new object[] { 
                                    base.OwnerWindowInfo.OwnerWindow, 
                                    res.ErrorMessageData 
                                });
                        }
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Each catch block maps one exception type to an error code property and a message
                // id, and copies the code into DetailData. This one uses "101" with MG_FLV_0019.
                // The other blocks use 102 with 0010, 103 and 104 with 0041, 105 with 0045, and
                // 106 with 0099.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("101");
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", errorCode);
                result.DetailData = errorCode;

                //// 作成したエラーファイルがある場合は削除
                removeErrorFile(workingFolderErrorFilePath);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("102");
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", errorCode);
                result.DetailData = errorCode;

                //// 作成したエラーファイルがある場合は削除
                removeErrorFile(workingFolderErrorFilePath);
            }
            catch (DirectoryNotFoundException ex)
            {
                // DirectoryNotFoundException and FileNotFoundException derive from IOException.
                // They must be caught before the IOException block, or the compiler rejects the
                // later clauses.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("103");
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", errorCode);
                result.DetailData = errorCode;

                //// 作成したエラーファイルがある場合は削除
                removeErrorFile(workingFolderErrorFilePath);
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("104");
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", errorCode);
                result.DetailData = errorCode;

                //// 作成したエラーファイルがある場合は削除
                removeErrorFile(workingFolderErrorFilePath);
            }
            catch (IOException ex)
            {
                // Catches IOException subtypes that the two earlier blocks do not handle.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("105");
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", errorCode);
                result.DetailData = errorCode;

                //// 作成したエラーファイルがある場合は削除
                removeErrorFile(workingFolderErrorFilePath);
            }
            catch (CDtPdfLockedException ex)
            {
                // Copies Result, ErrorType and ErrorMessageData from the exception's
                // PdfLockedResult and sets DetailData to code 107. It does not log here and does
                // not call removeErrorFile.
                result.Result = ex.PdfLockedResult.Result;
                result.DetailData = CDtBrowserErrorCodeManager.Instance.GetProperty("107");
                result.ErrorType = ex.PdfLockedResult.ErrorType;
                result.ErrorMessageData = ex.PdfLockedResult.ErrorMessageData;
            }
            catch (CDtWorkingFolderItemLockedException ex)
            {
                // Failure of the working-folder item lock, reported with code 106 and MG_FLV_0099.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("106");
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0099", errorCode);
                result.DetailData = errorCode;

                //// 作成したエラーファイルがある場合は削除
                removeErrorFile(workingFolderErrorFilePath);
            }
            finally
            {
                // Runs after success, cancel or a caught error alike. A
                // CDtCabinetBusinessWorkerException thrown above also passes through this block
                // before it leaves.
                if (m_isUpdateFlag)
                {
                    //// 削除成功時に、削除対象の次の要素へ選択カレントを移す
                    if (DtResultType.Success.Equals(result.Result))
                    {
                        // Moves the selection past the deleted items only when the final result is
                        // Success. The call goes through the agent so it is not made directly from
                        // this method.
                        base.LogicViewModel.Agent.Invoke(new Action(() =>
                        {
                            CDtCabinetCommandUtility.SelectNextCurrentItem(base.LogicViewModel.Agent, deletedFileListItems);
                        }));
                    }

                    ////ファイルリストビューの画面更新通知
                    base.LogicViewModel.Agent.Invoke(new UpdateNavigationFileListViewDelegate(base.UpdateNavigationFileListView), new object[] { base.NavigationTreeItem, null });
                }

                //// ポップアップの更新
                if (deletedFileListItems.Count > 0 && m_executesNotification)
                {
                    // Keyed by MetaDataFilePath with FileLeafName as the value. Dictionary.Add
                    // requires each metadata path to be distinct among the deleted items.
                    var deleteFilePathDictionary = new Dictionary<string, string>();
                    foreach (var item in deletedFileListItems)
                    {
                        var workerFile = item as CDtWorkingFolderItem;
                        if (workerFile != null)
                        {
                            deleteFilePathDictionary.Add(workerFile.MetaDataFilePath, workerFile.FileLeafName);
                        }
                    }

                    // Sends nothing when no item was deleted or when ExecutesNotification is
                    // false.
                    CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(base.LogicViewModel, deleteFilePathDictionary, DtNewArrivalUpdateDataTypes.Deleted);
                }

                // Logs the final Result, including a Cancel set in the loop or a Failure set by a
                // catch block.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
            }

            return result;
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// エラーファイルを削除する。
        /// </summary>
        /// <param name="i_errorFilePath">エラーファイル</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "処理数を限定する。")]
        private static void removeErrorFile(string i_errorFilePath)
        {
            // Skips a null or empty path and a file that no longer exists.
            try
            {
                if (!string.IsNullOrEmpty(i_errorFilePath) && File.Exists(i_errorFilePath))
                {
                    CDtDefines.Logger.LogComment(15, "DeleteFile:{0} at {1}", i_errorFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    File.Delete(i_errorFilePath);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed. Because of this, the cleanup called from
                // a catch block cannot replace the error result that block has just set.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
        #endregion
    }
}
