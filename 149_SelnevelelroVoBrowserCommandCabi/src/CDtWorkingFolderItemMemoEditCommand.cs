/*
 * Opens or refreshes the memo dialog for one working-folder item and, when the dialog asks to
 * save, works out whether anything changed and queues an update command. The constructor keeps the
 * view item only if it is a working-folder item. StartMemoWindowMain reuses the dialog the agent
 * already holds, or creates, wires and shows a new one. Both paths fill the dialog from the item
 * and make that item its DataContext. UpdateMemo later reads the item back from the DataContext,
 * decides between Modified and Cancel, pushes the update command and waits for it.
 */
using System;
using System.Linq;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// [ワーキングフォルダアイテム用]メモ編集の為の処理クラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtWorkingFolderItemMemoEditCommand : CDtFileMemoEditCommand
    {
        /// <summary>
        /// Null when the view item info is not a working-folder item; StartMemoWindowMain then does
        /// nothing.
        /// </summary>
        private CDtWorkingFolderItem m_workingFolderItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtWorkingFolderItemMemoEditCommand"/> class.
        /// </summary>
        /// <param name="i_logicViewModel">The i_logic view model.</param>
        /// <param name="i_commandParameter">The i_command parameter.</param>
        /// <param name="i_selectedtreeItem">The i_selectedtree item.</param>
        /// <param name="i_viewItemInfo">The i_view item info.</param>
        public CDtWorkingFolderItemMemoEditCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, IDtViewItemInfo i_viewItemInfo)
            : base(i_logicViewModel, i_commandParameter, i_selectedtreeItem, i_viewItemInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The as cast gives null for any other item type instead of throwing.
                m_workingFolderItem = i_viewItemInfo as CDtWorkingFolderItem;
                this.ResultData = new CDtResultData();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region ******************** メモ編集 ********************

        /// <summary>
        /// Starts the memo window main.
        /// </summary>
        protected override void StartMemoWindowMain()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Without a working-folder item there is nothing to edit, so no dialog is created
                // or changed.
                if (m_workingFolderItem == null)
                {
                    return;
                }

                // A dialog the agent already holds is refilled for this item; a new one is created
                // and shown only when there is none.
                CDtMemoDialog memoDialog = base.LogicViewModel.Agent.GetMemoDialog() as CDtMemoDialog;

                if (memoDialog == null)
                {
                    memoDialog = new CDtMemoDialog(base.LogicViewModel.Agent);
                    // The enable state is set before the fields are filled, so a read-only item
                    // opens as disabled.
                    setMemoDialogEnable(memoDialog);

                    memoDialog.MemoIconColor = this.m_workingFolderItem.MemoIconType;
                    memoDialog.MemoText = this.m_workingFolderItem.Memo;
                    memoDialog.Location = this.m_workingFolderItem.Address;

                    //新規メモ編集の場合
                    if (DtMemoIconType.None.Equals(this.m_workingFolderItem.MemoIconType) && string.IsNullOrEmpty(this.m_workingFolderItem.Memo))
                    {
                        // An item with no icon and empty text is treated as a new memo, and the
                        // dialog is initialised after the fields are set.
                        memoDialog.InitDialog();
                    }

                    // Event handlers are attached only when the dialog is created; the reuse
                    // branch does not attach them again.
                    memoDialog.Closing += this.MemoDialogClosingEventHandler;
                    memoDialog.UpdateMemoEventHandler += this.UpdateMemoEventHandler;
                    // This checker is what the update command later calls through
                    // PropertyDataChecker to validate the memo text.
                    memoDialog.PropertyDataChecker = new CDtWorkingFolderPropertyDataChecker(CDtWorkingFolderIOHelper.MetaDataRestrict);

                    if (m_workingFolderItem.ExtendProperties != null)
                    {
                        // The memo property is found by its item key; FirstOrDefault takes the
                        // first match, or null if there is none.
                        memoDialog.MemoItemProperty = m_workingFolderItem.ExtendProperties.FirstOrDefault(x => x.Item == "Selnevel.elroVo.Memo");
                    }

                    memoDialog.DataContext = this.m_workingFolderItem;
                    // UpdateMemo is stored as the file list's memo update delegate, and this
                    // happens only in the creation branch.
                    base.LogicViewModel.Agent.Browser.Status.FileListData.UpdateMemoDelegate = UpdateMemo;

                    memoDialog.Show();
                }
                else
                {
                    setMemoDialogEnable(memoDialog);

                    memoDialog.MemoIconColor = this.m_workingFolderItem.MemoIconType;
                    memoDialog.MemoText = this.m_workingFolderItem.Memo;
                    memoDialog.Location = this.m_workingFolderItem.Address;

                    //新規メモ編集の場合
                    if (DtMemoIconType.None.Equals(this.m_workingFolderItem.MemoIconType) && string.IsNullOrEmpty(this.m_workingFolderItem.Memo))
                    {
                        memoDialog.InitDialog();
                    }

                    memoDialog.PropertyDataChecker = new CDtWorkingFolderPropertyDataChecker(CDtWorkingFolderIOHelper.MetaDataRestrict);

                    if (m_workingFolderItem.ExtendProperties != null)
                    {
                        // SingleOrDefault throws InvalidOperationException if more than one
                        // property has this key, unlike the FirstOrDefault used in the creation
                        // branch.
                        memoDialog.MemoItemProperty = m_workingFolderItem.ExtendProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.Memo");
                    }

                    // Pointing DataContext at this item makes UpdateMemo act on it rather than on
                    // the item shown before.
                    memoDialog.DataContext = this.m_workingFolderItem;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Updates the memo.
        /// </summary>
        /// <param name="i_treeItemViewModel">The i_tree item view model.</param>
        protected override void UpdateMemo(object i_treeItemViewModel)
        {
            // A tree item argument replaces NavigationTreeItem for the update command; any other
            // argument keeps the current one.
            CDtTreeItemViewModel treeItem = i_treeItemViewModel as CDtTreeItemViewModel;

            if (treeItem != null)
            {
                this.NavigationTreeItem = treeItem;
            }

            CDtMemoDialog memoDialog = base.LogicViewModel.Agent.GetMemoDialog() as CDtMemoDialog;
            if (memoDialog != null)
            {
                // The item to save comes from the dialog's DataContext, not from
                // m_workingFolderItem.
                CDtWorkingFolderItem item = memoDialog.DataContext as CDtWorkingFolderItem;
                if (item != null)
                {
                    DtMemoUpdateType memoUpdateType = DtMemoUpdateType.Modified;
                    // The trimmed text is written back into the dialog, because the update command
                    // reads MemoText from the dialog.
                    memoDialog.MemoText = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(memoDialog.MemoText);
                    // The result is Cancel only if the text and the icon are both unchanged.
                    // Example: Memo null and dialog text "" count as unchanged, though null == ""
                    // alone is false.
                    if ((string.IsNullOrEmpty(item.Memo) && string.IsNullOrEmpty(memoDialog.MemoText)) ||
                       item.Memo == memoDialog.MemoText)
                    {
                        if (item.MemoIconType == memoDialog.MemoIconColor)
                        {
                            memoUpdateType = DtMemoUpdateType.Cancel;
                        }
                    }

                    // The final true is passed as the update command's i_isNecessaryToBeClosed.
                    var memoUpdateCommand = CDtCabinetCommandManager.getWorkingFolderItemMemoUpdateCommand(base.LogicViewModel, base.CommandParameter, base.NavigationTreeItem, item, memoUpdateType, true);

                    // Waiting happens only if the invoker accepted the command, so this call
                    // blocks until the update finishes.
                    if (base.LogicViewModel.ActionCommandInvoker.PushActionCommand(memoUpdateCommand))
                    {
                        memoUpdateCommand.Wait();
                    }
                }
            }
        }

        #endregion ******************** メモ編集 ********************

        #region ******************** Utility ********************

        /// <summary>
        /// Editing is enabled only when the item exists and CanEditMemo is true. An
        /// InvalidOperationException from that check or from SetEnable(true) leaves the dialog
        /// disabled.
        /// </summary>
        private void setMemoDialogEnable(CDtMemoDialog i_memoDialog)
        {
            if (i_memoDialog != null)
            {
                try
                {
                    if (this.m_workingFolderItem != null && this.m_workingFolderItem.CanEditMemo)
                    {
                        i_memoDialog.SetEnable(true);
                    }
                    else
                    {
                        i_memoDialog.SetEnable(false);
                    }
                }
                catch (InvalidOperationException)
                {
                    i_memoDialog.SetEnable(false);
                }
            }
        }

        #endregion ******************** Utility ********************
    }
}
