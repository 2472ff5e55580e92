/*
 * Deletes the selected files in the checkout folder on a background worker by removing each file's
 * bind record and its row in the file list. The constructor stores the selection through
 * SetDeleteList. SortDeleteItems casts the selection to checkout folder items and keeps the sorted
 * list in m_deleteSortItemList, and DeleteItems walks that list through deleteCheckoutFolderItem.
 * The loop stops on cancellation, on an error result, or on an IOException or CIwException. The
 * file list and current selection are refreshed afterwards only if at least one removal went
 * through.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// Checkoutフォルダファイルアイテム:削除コマンド
	/// </summary>
    public class CDtCheckoutFolderItemDeleteCommand : CDtFileDeleteCommandBase
    {
        /// <summary>
        /// ソート済み削除対象アイテムリスト
        /// </summary>
        private IList<CDtCheckoutFolderItem> m_deleteSortItemList;

        /// <summary>
        /// ファイルアイテム:削除コマンド クラス　コンストラクタ
        /// </summary>
        /// <param name="i_list">削除対象アイテムリスト</param>
        public CDtCheckoutFolderItemDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, IList<IDtViewItemInfo> i_list)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The list is only stored here; sorting it into m_deleteSortItemList happens in
                // SortDeleteItems, and deleteCheckoutFolderItem iterates that sorted list.
                this.SetDeleteList(i_list);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 処理実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The base Execute runs first, then the three handlers are attached, all before
                // RunWorkerAsync starts the work.
                base.Execute();
                this.Worker.ProgressChanged += this.DeleteFileWorkerProgressChangedEventHandler;
                this.Worker.RunWorkerCompleted += this.DeleteFileWorkerRunWorkerCompletedEventHandler;
                this.Worker.DoWork += this.DoDeleteFileWorkEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 削除対象アイテムソート処理
        /// </summary>
        /// <remarks>
        /// Checkoutフォルダアイテムとしてソートする<br/>
        /// </remarks>
        protected override void SortDeleteItems()
        {
            List<CDtCheckoutFolderItem> checkoutFolderItemList = new List<CDtCheckoutFolderItem>();
            foreach (IDtViewItemInfo viewItemInfo in this.DeleteList)
            {
                // The as cast yields null for any entry that is not a CDtCheckoutFolderItem, and
                // such nulls are passed on to the sort.
                checkoutFolderItemList.Add(viewItemInfo as CDtCheckoutFolderItem);
            }
            this.m_deleteSortItemList = CDtItemSortCommon.SortCheckoutFolderItemDataList(checkoutFolderItemList);
        }

        /// <summary>
        /// Checkoutフォルダにある選択されているファイル削除処理
        /// </summary>
        protected override CDtResultData DeleteItems()
        {
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // All the work is delegated, and the surrounding logging records the final Result.
                result = this.deleteCheckoutFolderItem();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                               "Result = {0}", new object[] { result.Result });
            }
            return result;
        }
        /// <summary>
        /// 列削除後のカレント調整でCheckoutフォルダの処理
        /// </summary>
        private CDtResultData deleteCheckoutFolderItem()
        {
            CDtResultData result = new CDtResultData();
            Collection<IDtViewItemInfo> deletedFileListItems = new Collection<IDtViewItemInfo>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 削除成功したアイテムがあるか
                bool successDeleteFile = false;

                try
                {
                    // 対象ファイルの全ファイルを削除する
                    foreach (CDtCheckoutFolderItem checkoutFolderItem in this.m_deleteSortItemList)
                    {
                        // キャンセルされたら処理終了
                        if (this.Worker.CancellationPending)
                        {
                            // Cancellation is checked before each item, so items already handled
                            // stay removed and the result becomes Cancel.
                            result.Result = DtResultType.Cancel;
                            break;
                        }

                        // The progress percent is always 0; only the leaf name is passed to report
                        // which file is being handled.
                        this.Worker.ReportProgress(0, checkoutFolderItem.FileLeafName);

                        CDtFileItem deleteFileItem = checkoutFolderItem.FileItem;

                        if (deleteFileItem == null)
                        {
                            // A missing file item ends the method at once, so the list refresh and
                            // selection steps at the end do not run even if earlier items were
                            // removed.
                            result.Result = DtResultType.Error;
                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("121")
                            );
                            return result;
                        }
                        // ファイルが紐づくタスクがあるかチェックし、あったら削除する
                        result = CDtAutoCheckInUtility.RemoveFileItemBind(deleteFileItem.Location, null, DtProcessType.Manual);

                        // Only Error stops the loop; any other result counts as a removal that may
                        // have succeeded.
                        if (result.Result == DtResultType.Error)
                        {
                            break;
                        }
                        else
                        {
                            if (!successDeleteFile)
                            {
                                successDeleteFile = true;  // １件でも成功した可能性ありを表す
                            }
                        }

                        CDtDefines.Logger.LogComment(15, "FileDelete:{0} at {1}", new object[] { deleteFileItem.Location, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });

                        // A new checkout folder item built from the file item is used to remove
                        // the row, while the original entry is recorded for choosing the next
                        // current item.
                        CDtCheckoutFolderItem item = CDtCheckoutFolderItem.CreateInstance(deleteFileItem);
                        this.ViewItemInfoList.RemoveFileInfo(item);
                        deletedFileListItems.Add(checkoutFolderItem);
                    }
                }
                catch (IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // An IO failure ends the loop with an error message, and rows already removed
                    // stay removed.
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex,
                    "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                }
                catch (CIwException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    result.Result = DtResultType.Error;
                    // The common error message is built from the exception and the root node.
                    CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, result, this.RootNode);
                }

                // Example: with three files where the second bind removal returns Error, the first
                // row is removed and the loop breaks. successDeleteFile is then true and the
                // result is Error, so the list is refreshed but no next item is selected.
                if (successDeleteFile)
                {
                    if (DtResultType.Success.Equals(result.Result))
                    {
                        // Selecting the next current item needs a full success, and it uses the
                        // entries collected in deletedFileListItems.
                        this.LogicViewModel.Agent.Invoke(new Action(delegate
                        {
                            CDtCabinetCommandUtility.SelectNextCurrentItem(this.LogicViewModel.Agent, deletedFileListItems);
                        }));
                    }
                    // The navigation file list refresh runs through the Agent whenever at least
                    // one removal passed, even if the loop later ended in an error or a cancel.
                    this.LogicViewModel.Agent.Invoke(new UpdateNavigationFileListViewDelegate(this.UpdateNavigationFileListView), this.NavigationTreeItem, null);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                               "Result = {0}", new object[] { result.Result });
            }
            return result;
        }
    }
}
