/*
 * Runs the two version-related menu commands, download and restore, for the item focused in a file
 * list. Each handler resolves the UI agent from the command parameter, takes the first focused
 * item and the list's parent node, and, when the item is a search result, recomputes its emphasis
 * flag. It then builds a positional argument array, asks the logic view model for the matching
 * action command, and pushes that command onto the view model's invoker. Download first shows a
 * folder browser dialog and stops unless it returns OK. Restore needs no dialog. Both handlers log
 * start and end around the whole sequence.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Forms;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtSharedDocumentMenuExecuteEventHandlerクラス。
    /// </summary>
    public static class CDtSharedDocumentMenuExecuteEventHandler
    {
        #region "publicメソッド"

        #region CDtLogicViewModelクラス "メニュー > 世代のダウンロード" 実行イベントハンドラ メソッド

        /// <summary>
        /// "メニュー - 世代のダウンロード" 実行イベントハンドラ。
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel。</param>
        /// <param name="i_commandParameter">CDtCommandParameter。</param>
        /// <param name="i_ownerWindow">Window。</param>
        public static void ExecuteDownloadVersion(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            Window i_ownerWindow)
        {
            // Declared before the try so the catch block can still reach the agent's owner window.
            CDtUIAgent l_agent = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSharedDocumentMenuExecuteEventHandler." + CIwLogger.GetMethodName("ExecuteDownloadVersion"));

                // ValidateArgument is reached only when the view model is null, and its return
                // value replaces the argument.
                if (null == i_logicViewModel)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                l_agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);

                Collection<IDtViewItemInfo> l_selectedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(l_agent);

                CDtTreeItemViewModel l_parentNode = l_agent.Browser.Status.FileListData.ParentNode;

                // Only the first focused item is used. `as` yields null for anything that is not a
                // CDtFileItemWrapper, which skips the emphasis refresh and puts null into the
                // command arguments.
                var l_selectedItem = l_selectedItems[0] as CDtFileItemWrapper;

                // Emphasis is recomputed only for search results. The parent address comes from
                // the root node above the list's parent node.
                if ((null != l_selectedItem) && (l_selectedItem.IsSearchResult))
                {
                    String l_parentAddress = l_parentNode.RootNode.ViewItem.Address;

                    String l_fileAddress = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(l_selectedItem, i_logicViewModel);
                    Boolean l_emphasisFlag = CDtMonitorTargetCommon.IsEmphasisFile(
                        l_parentAddress, l_fileAddress, l_selectedItem.FileLeafName, l_selectedItem.IsThereforeItem);
                    // SetEmphasis is called only when the computed flag differs from the item's
                    // current one, so an item whose state already matches is left alone.
                    if (!l_emphasisFlag.Equals(l_selectedItem.GetEmphasis()))
                    {
                        l_selectedItem.SetEmphasis(l_emphasisFlag);
                    }
                }

                //ダイアログ表示前に強調表示を更新したらそのダイアログが閉じるまで
                //強調表示がされないので、更新して強調判定を取得後ダイアログを出す方にする

                CDtFormsFolderBrowserDialogHelper l_fileBrowserDialog = CDtFormsFolderBrowserDialogHelper.GetInstance();

                // The dialog fills this info object, and SelectedFolder is read from it only after
                // an OK result.
                CDtFormsFolderBrowserDialogInfo l_info = new CDtFormsFolderBrowserDialogInfo();

                System.Windows.Forms.DialogResult l_openDialogResults = l_fileBrowserDialog.ShowDialog(l_info);

                // Any result other than OK returns without building a command. The finally block
                // still writes the end log.
                if (System.Windows.Forms.DialogResult.OK != l_openDialogResults)
                {
                    // キャンセル処理即復帰
                    return;
                }

                // IDtActionCommandInvokableを取得
                Object[] l_args = new Object[]
                {
                    i_commandParameter,
                    l_parentNode,
                    l_selectedItem,                    
                    l_info.SelectedFolder,
                    i_ownerWindow
                };
                // The array is passed as built, so its element order (parameter, parent node,
                // item, chosen folder, owner window) is what the download command receives.
                IDtActionCommandInvokable l_command = i_logicViewModel.GetActionCommand(
                    DTActionCommandType.FileDownloadVersionCommand, l_args);

                // 実行スレッドを作成して、ActionCommandInvokeHelper.mp_threadQueueに格納
                i_logicViewModel.ActionCommandInvoker.PushActionCommand(l_command);
            }
            catch (System.InvalidCastException ex)
            {
                // Only InvalidCastException is handled here. Any other exception leaves the method
                // after the finally block logs the end.
                CDtDefines.Logger.LogErrorException(ex);

                // The message data combines the exception, the message id and the browser error
                // text stored under code "001".
                CDtMessageData l_messageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                // The message box is owned by the agent's owner window, not by the i_ownerWindow
                // argument.
                CDtBrowserMessageBoxHelper.ShowMessageBox(l_agent.OwnerWindow, l_messageData);
            }
            finally
            {
                // Runs on every exit path: normal completion, dialog cancel and the handled
                // exception.
                CDtDefines.Logger.LogFunctionEnd("CDtSharedDocumentMenuExecuteEventHandler." + CIwLogger.GetMethodName("ExecuteDownloadVersion"));
            }
        }

        #endregion

        #region CDtLogicViewModelクラス "メニュー > 世代の復元" 実行イベントハンドラメソッド

        /// <summary>
        /// "メニュー - 世代の復元" 実行イベントハンドラ。
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel。</param>
        /// <param name="i_commandParameter">CDtCommandParameter。</param>
        /// <param name="i_ownerWindow">Window。</param>
        public static void ExecuteRestoreVersion(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            Window i_ownerWindow)
        {
            // Restore has no catch block, so every exception reaches the caller after the end log.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSharedDocumentMenuExecuteEventHandler." + CIwLogger.GetMethodName("ExecuteRestoreVersion"));

                if (null == i_logicViewModel)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // Kept inside the try because no catch block needs the agent here.
                CDtUIAgent l_agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);

                Collection<IDtViewItemInfo> l_selectedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(l_agent);

                CDtTreeItemViewModel l_parentNode = l_agent.Browser.Status.FileListData.ParentNode;
                // As in download, only the first focused item is taken, and a non-wrapper item
                // becomes null.
                var l_selectedItem = l_selectedItems[0] as CDtFileItemWrapper;

                // Same emphasis refresh as download: search results only, using the root node's
                // address and the item's file address.
                if ((null != l_selectedItem) && (l_selectedItem.IsSearchResult))
                {
                    String l_parentAddress = l_parentNode.RootNode.ViewItem.Address;

                    String l_fileAddress = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(l_selectedItem, i_logicViewModel);
                    Boolean l_emphasisFlag = CDtMonitorTargetCommon.IsEmphasisFile(
                        l_parentAddress, l_fileAddress, l_selectedItem.FileLeafName, l_selectedItem.IsThereforeItem);
                    // The flag is written only when it differs from the item's current emphasis.
                    if (!l_emphasisFlag.Equals(l_selectedItem.GetEmphasis()))
                    {
                        l_selectedItem.SetEmphasis(l_emphasisFlag);
                    }
                }

                // IDtActionCommandInvokableを取得
                Object[] l_args = new Object[]
                {
                    i_commandParameter,
                    l_parentNode,
                    l_selectedItem,                    
                    i_ownerWindow
                };
                // Four arguments with no folder, because restore shows no dialog. The order still
                // matters since the array is passed as built.
                IDtActionCommandInvokable l_command = i_logicViewModel.GetActionCommand(
                    DTActionCommandType.FileRestoreVersionCommand, l_args);

                // 実行スレッドを作成して、ActionCommandInvokeHelper.mp_threadQueueに格納
                i_logicViewModel.ActionCommandInvoker.PushActionCommand(l_command);
            }
            finally
            {
                // Logged on both normal and exceptional exit.
                CDtDefines.Logger.LogFunctionEnd("CDtSharedDocumentMenuExecuteEventHandler." + CIwLogger.GetMethodName("ExecuteRestoreVersion"));
            }
        }

        #endregion

        #endregion
    }
}
