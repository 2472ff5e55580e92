/*
 * Handles the preview-related command IDs of the cabinet browser: CanExecute and Execute compare
 * the parameter's Id against a fixed chain of IDs and hand it to one private check or execute
 * method, returning null when no branch matches. Starting a preview stores the pushed download
 * command in one of two fields, chosen by whether the main or the search browser raised it. A
 * thumbnail request stores its background worker in a volatile field that the completion handler
 * clears. The cancel command later reads these fields, so it reaches only the most recent command
 * per browser and the latest thumbnail worker. InitializeMember must run before Execute, because
 * almost every execute path dereferences LogicViewModel. Other paths show the zoom dialog on the
 * UI thread, update preview status, show preview messages and queue preview edit action commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.DMS;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットモードプレビューコマンドマネージャです。<br />
    /// </summary>
    public class CDtPreviewCommandManager : IDtCommandManager
    {
        /// <summary>
        /// コンテンツブラウザプレビューファイルダウンロードコマンドを取得または設定します。
        /// </summary>
        private CDtPreviewDownloadFileCommand m_previewDownloadFileCommand;

        /// <summary>
        /// 検索ウィンドウコンテンツブラウザプレビューファイルダウンロードコマンドを取得または設定します。
        /// </summary>
        private CDtPreviewDownloadFileCommand m_previewDownloadFileCommandForSearchWindow;

        /// <summary>
        /// プレビュー画像取得コマンドのワーカを取得または設定します。
        /// </summary>
        private volatile BackgroundWorker m_getThumbnailWorker;

        /// <summary>
        /// キャビネットモードロジック層ビューモデルを取得または設定します。<br />
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        internal CDtPreviewCommandManager()
        {
        }

        #region IDtCommandManager メンバ
        /// <summary>
        /// 内部で使用するメンバを初期化する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Only stores the reference. Almost every execute path dereferences LogicViewModel or
            // its Agent, so commands run before this call fail on a null reference.
            this.LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// 指定したパラメータで指定されたコマンドが実行可能かどうかをチェックする。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行可能、false：実行不可能、null：指定したIDのコマンドを取り扱い対象外</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Stays null for any Id not matched below, which by the return contract means this
            // manager does not handle that command.
            bool? result = null;
            if (i_commandParameter == null)
            {
                return null;
            }

            // The as-cast yields null when the parameter is not the CDtPreviewEditArgs generic
            // form. Only the edit-end branch uses it, and canExecutePreviewEditCommand returns
            // false for a null argument.
            CDtCommandParameter<CDtPreviewEditArgs> cmdParam_CDtPreviewEditArgs = i_commandParameter as CDtCommandParameter<CDtPreviewEditArgs>;

            // Preview request and read-file share one check. Each branch calls exactly one check,
            // and the first matching Id wins.
            if ((DtCommandId.PreviewDisp_Request.Equals(i_commandParameter.Id) || DtCommandId.CmdPreviewPaneReadFile.Equals(i_commandParameter.Id)))
            {
                result = canExecutePreviewCommand();
            }
            else if (DtCommandId.PreviewDisp_Unregister.Equals(i_commandParameter.Id))
            {
                result = canExecutePreviewCancelCommand();
            }
            else if (DtCommandId.CmdPreviewPaneCompleted.Equals(i_commandParameter.Id))
            {
                result = canExecutePreviewCompletedCommand();
            }
            else if (DtCommandId.PreviewThumbnailCommand.Equals(i_commandParameter.Id))
            {
                // Like the other parameterless checks here, this returns true without looking at
                // the parameter. Real filtering happens inside the matching execute method.
                result = canExecutePreviewThumbnailCommand();
            }
            else if (DtCommandId.CmdPreviewPaneZoomSetting.Equals(i_commandParameter.Id))
            {
                result = canExecutePreviewZoomSettingCommand();
            }
            else if (DtCommandId.PreviewImage.Equals(i_commandParameter.Id) || DtCommandId.SetFileViewThumbnailZoom.Equals(i_commandParameter.Id))
            {
                // The preview-image and file-view thumbnail zoom IDs share one check.
                result = canExecutePreviewZoomCommand();
            }
            else if (DtCommandId.ItemRefresh.Equals(i_commandParameter.Id))
            {
                // ItemRefresh is answered by the file-list selection check, matching the handler
                // Execute uses for it.
                result = canExecuteFileListItemsSelectedCommand();
            }
            else if (DtCommandId.CmdPreviewPaneUpdateStatus.Equals(i_commandParameter.Id))
            {
                result = canExecutePreviewUpdateStatusCommand();
            }
            else if (DtCommandId.DtFunc_PreviewEditStart.Equals(i_commandParameter.Id))
            {
                // Edit start receives the untyped parameter. Edit end, below, receives the
                // CDtPreviewEditArgs cast, which may be null.
                result = canExecutePreviewEditStartCommand(i_commandParameter);
            }
            else if (DtCommandId.DtFunc_PreviewEditEnd.Equals(i_commandParameter.Id))
            {
                result = canExecutePreviewEditCommand(cmdParam_CDtPreviewEditArgs);
            }

            // PreviewDisplayMessageCommand has no branch in this method, so CanExecute returns
            // null for it while Execute still runs it.
            return result;
        }

        /// <summary>
        /// 指定したパラメータで指定されたコマンドを実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>コマンド実行可否</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Null is returned for IDs outside the chain below. Otherwise the value is the
            // handler's bool.
            bool? result = null;
            if (i_commandParameter == null)
            {
                return null;
            }

            // Same cast as in CanExecute. executePreviewEditCommand returns false when this is
            // null.
            CDtCommandParameter<CDtPreviewEditArgs> cmdParam_CDtPreviewEditArgs = i_commandParameter as CDtCommandParameter<CDtPreviewEditArgs>;

            // The branch order mirrors CanExecute, so each Id reaches the handler that matches its
            // check.
            if ((DtCommandId.PreviewDisp_Request.Equals(i_commandParameter.Id) || DtCommandId.CmdPreviewPaneReadFile.Equals(i_commandParameter.Id)))
            {
                result = executePreviewCommand(i_commandParameter);
            }
            else if (DtCommandId.PreviewDisp_Unregister.Equals(i_commandParameter.Id))
            {
                result = executePreviewCancelCommand(i_commandParameter);
            }
            else if (DtCommandId.CmdPreviewPaneCompleted.Equals(i_commandParameter.Id))
            {
                result = executePreviewCompletedCommand(i_commandParameter);
            }
            else if (DtCommandId.PreviewThumbnailCommand.Equals(i_commandParameter.Id))
            {
                result = executePreviewThumbnailCommand(i_commandParameter);
            }
            else if (DtCommandId.CmdPreviewPaneZoomSetting.Equals(i_commandParameter.Id))
            {
                result = executePreviewZoomSettingCommand(i_commandParameter);
            }
            else if (DtCommandId.PreviewImage.Equals(i_commandParameter.Id) || DtCommandId.SetFileViewThumbnailZoom.Equals(i_commandParameter.Id))
            {
                result = executePreviewZoomCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemRefresh.Equals(i_commandParameter.Id))
            {
                // Runs the property-queue reordering and the selection event for the refreshed
                // items.
                result = executeFileListItemsSelectedCommand(i_commandParameter);
            }
            else if (DtCommandId.CmdPreviewPaneUpdateStatus.Equals(i_commandParameter.Id))
            {
                result = executePreviewUpdateStatusCommand(i_commandParameter);
            }
            else if (DtCommandId.PreviewDisplayMessageCommand.Equals(i_commandParameter.Id))
            {
                // Only Execute handles this Id. It expects an Object[] argument payload rather
                // than CDtPreviewArgs.
                result = executePreviewDisplayMessageCommand(i_commandParameter);
            }
            else if (DtCommandId.DtFunc_PreviewEditStart.Equals(i_commandParameter.Id))
            {
                result = executePreviewEditStartCommand(i_commandParameter);
            }
            else if (DtCommandId.DtFunc_PreviewEditEnd.Equals(i_commandParameter.Id))
            {
                // Receives the possibly-null cast from above rather than the raw parameter.
                result = executePreviewEditCommand(cmdParam_CDtPreviewEditArgs);
            }

            // The handler's bool result, or null if no Id matched.
            return result;
        }

        /// <summary>
        /// 指定したパラメータで指定されたアクションコマンドを取得する。
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンドタイプ</param>
        /// <param name="i_args">コマンド起動引数</param>
        /// <returns>アクションコマンド</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // This manager supplies no action commands, whatever the type or arguments.
            return null;
        }

        /// <summary>
        /// サブコマンドマネージャを取得する。
        /// </summary>
        /// <param name="i_subCommandManagerType">サブコマンドマネージャ種別</param>
        /// <returns>サブコマンドマネージャ</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // No sub-managers exist, so every type gets null.
            return null;
        }

        #endregion

        #region コマンド実行可否判定

        /// <summary>
        /// プレビューコマンドの実行可否を判定します。
        /// </summary>
        /// <returns>コマンド実行可否</returns>
        private static bool canExecutePreviewCommand()
        {
            // Unconditional. Whether a preview actually starts is decided in executePreviewCommand
            // by the target type and browser state.
            return true;
        }

        /// <summary>
        /// プレビューキャンセルコマンドの実行可否を判定します。
        /// </summary>
        /// <returns>コマンド実行可否</returns>
        private static bool canExecutePreviewCancelCommand()
        {
            // Unconditional. Cancel handling copes with empty, single and multiple targets.
            return true;
        }

        /// <summary>
        /// プレビュー完了コマンドの実行可否を判定します。
        /// </summary>
        /// <returns>コマンド実行可否</returns>
        private static bool canExecutePreviewCompletedCommand()
        {
            // Unconditional. executePreviewCompletedCommand itself checks the user setting and the
            // target count.
            return true;
        }

        /// <summary>
        /// プレビューキャプチャコマンドの実行可否を判定します。
        /// </summary>
        /// <returns>コマンド実行可否</returns>
        private static bool canExecutePreviewThumbnailCommand()
        {
            // Unconditional. The single-file and plug-in manager checks are in
            // executePreviewThumbnailCommand.
            return true;
        }

        /// <summary>
        /// プレビューズーム設定コマンドの実行可否を判定します。
        /// </summary>
        /// <returns>コマンド実行可否</returns>
        private static bool canExecutePreviewZoomSettingCommand()
        {
            // 特に条件はありません。
            return true;
        }

        /// <summary>
        /// プレビュー(ズーム)コマンドの実行可否を判定します。
        /// </summary>
        /// <returns>コマンド実行可否</returns>
        private static bool canExecutePreviewZoomCommand()
        {
            // 特に条件はありません。
            return true;
        }

        /// <summary>
        /// ファイルリスト項目選択コマンドの実行可否を判定します。
        /// </summary>
        /// <returns>コマンド実行可否</returns>
        private static bool canExecuteFileListItemsSelectedCommand()
        {
            // Unconditional for ItemRefresh.
            return true;
        }

        /// <summary>
        /// プレビューステータス更新コマンドの実行可否を判定します。
        /// </summary>
        /// <returns>コマンド実行可否</returns>
        private static bool canExecutePreviewUpdateStatusCommand()
        {
            // Unconditional. updatePreviewStatus returns false when no agent matches the window
            // kind.
            return true;
        }

        #endregion //コマンド実行可否判定

        #region コマンド実行

        /// <summary>
        /// プレビューコマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>プレビューコマンドの実行有無</returns>
        private bool executePreviewCommand(CDtCommandParameter i_commandParameter)
        {
            // Stays false unless a download command was pushed for the main or search browser.
            bool result = false;
            try
            {
                // The finally block logs the final result, including the early return for
                // container items.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                //プレビュー起動判定
                if (i_commandParameter.TargetItems.Count == 1)
                {
                    // Only a single target is considered. Empty or multiple targets skip
                    // everything and return false.
                    IDtViewItemInfo viewItemInfo = i_commandParameter.TargetItems[0];
                    CDtRecycleBin recycle = viewItemInfo as CDtRecycleBin;
                    CDtRecycleBinItemWrapper recycleItemWrapper = viewItemInfo as CDtRecycleBinItemWrapper;

                    // Containers are never previewed: cabinets, folders, the recycle bin, recycle
                    // bin items and sites return false before any agent lookup.
                    if (viewItemInfo is CDtCabinet ||  // キャビネット
                         viewItemInfo is CDtFolderItemWrapper ||  // キャビネットフォルダ
                         recycle != null ||               // ゴミ箱
                         recycleItemWrapper != null ||    // ゴミ箱アイテム
                         viewItemInfo is CDtSite)         // 領域
                    {
                        return result;
                    }

                    // The agent is resolved from the parameter, so main-browser and search-browser
                    // requests reach their own browser state.
                    CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                    // Requires exactly one selected item in the browser's own list and a logical
                    // root above the current folder. Two selected items, for example, return false
                    // even though TargetItems has one entry.
                    if (agent != null &&
                        agent.Browser != null &&
                        agent.Browser.Status != null &&
                        agent.Browser.Status.SelectedFileListItems.Count == 1 &&
                        agent.Browser.Status.FileListData.ParentNode != null &&
                        agent.Browser.Status.FileListData.ParentNode.LogicalRootNode != null)
                    {
                        // Exact GetType equality, so only roots of exactly these three types
                        // qualify. A checkout-folder root, for instance, falls through and returns
                        // false.
                        if (typeof(CDtCabinet).Equals(agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem.GetType()) ||
                            typeof(CDtWorkingFolder).Equals(agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem.GetType()) ||
                            typeof(CDtCategory).Equals(agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem.GetType()))
                        {
                            // The browser type picks the field. The cancel command reads the same
                            // field using the parameter's BrowserType.
                            if (DtBrowserType.MainBrowser.Equals(agent.Browser.Type))
                            {
                                //コンテンツブラウザが起動元のプレビューダウンロードコマンドをランSPに追加する
                                this.m_previewDownloadFileCommand = CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, i_commandParameter, DtPreviewWindow.MainWindow);

                                // The field is overwritten even when the push returns null. The
                                // result is true only for a non-null command.
                                if (this.m_previewDownloadFileCommand != null)
                                {
                                    result = true;
                                }
                            }
                            else if (DtBrowserType.Search.Equals(agent.Browser.Type))
                            {
                                //検索結果ブラウザが起動元のプレビューダウンロードコマンドをランSPに追加する
                                this.m_previewDownloadFileCommandForSearchWindow = CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, i_commandParameter, DtPreviewWindow.SearchWindow);

                                if (this.m_previewDownloadFileCommandForSearchWindow != null)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
                // False for every path that did not push a command.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        /// プレビューキャンセルコマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>プレビューキャンセルコマンドの実行有無</returns>
        private bool executePreviewCancelCommand(CDtCommandParameter i_commandParameter)
        {
            // Set by whichever CancelPreview call applies. Paths that call none return false.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                //ダウンロードコマンドのキャンセル
                CDtPreviewDownloadFileCommand cmd = null;
                // Browser types other than main and search leave cmd null, so no download worker
                // is cancelled.
                if (DtBrowserType.MainBrowser.Equals(i_commandParameter.BrowserType))
                {
                    cmd = this.m_previewDownloadFileCommand;
                }
                else if (DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
                {
                    cmd = this.m_previewDownloadFileCommandForSearchWindow;
                }

                if (cmd != null)
                {
                    // CancelAsync only raises a pending-cancellation flag that the running work
                    // has to observe. The download is not stopped before this method continues.
                    BackgroundWorker downloadWorker = cmd.Worker;
                    if (downloadWorker != null)
                    {
                        // Only a busy worker is asked to cancel. A finished or never-started
                        // worker is left alone.
                        if (downloadWorker.IsBusy)
                        {
                            downloadWorker.CancelAsync();
                        }
                    }
                }

                //サムネイルコマンドのキャンセル
                if (this.m_getThumbnailWorker != null)
                {
                    // Only the latest thumbnail worker is reachable through the field. It is null
                    // again once its completion handler has run.
                    if (this.m_getThumbnailWorker.IsBusy)
                    {
                        this.m_getThumbnailWorker.CancelAsync();
                    }
                }

                //プレビューキャンセルコマンドをスプールに追加
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);

                // The cancel type depends on the targets. Recycle bin items use Common, other
                // containers and files use Logical, a single item under a checkout-folder root
                // uses Common, and several targets use Common.
                if (i_commandParameter.TargetItems.Count == 1)
                {
                    // The same recycle-bin casts as in executePreviewCommand. They select the
                    // Common cancel type below.
                    IDtViewItemInfo viewItemInfo = i_commandParameter.TargetItems[0];
                    CDtRecycleBin recycle = viewItemInfo as CDtRecycleBin;
                    CDtRecycleBinItemWrapper recycleItemWrapper = viewItemInfo as CDtRecycleBinItemWrapper;
                    //キャビネット、フォルダ、ファイル、ゴミ箱、ゴミ箱アイテム、領域の場合
                    if (viewItemInfo is CDtCabinet ||
                         viewItemInfo is CDtFolderItemWrapper ||
                         viewItemInfo is CDtFileItemWrapper ||
                         recycle != null ||
                         recycleItemWrapper != null ||
                         viewItemInfo is CDtSite)
                    {
                        // With no selected item in the browser, nothing is cancelled and false is
                        // returned for these target types.
                        if (agent != null &&
                            agent.Browser != null &&
                            agent.Browser.Status != null &&
                            agent.Browser.Status.SelectedFileListItems.Count > 0)
                        {
                            // Recycle bin and recycle bin items take the Common cancel type.
                            if (recycle != null ||
                                recycleItemWrapper != null)
                            {
                                //ゴミ箱またはゴミ箱アイテムの場合
                                result = CDtPreviewCommon.CancelPreview(
                                    this.LogicViewModel,
                                    agent,
                                    DtPreviewCancelType.Common);
                            }
                            else
                            {
                                // Cabinets, folders, files and sites take the Logical cancel type.
                                result = CDtPreviewCommon.CancelPreview(
                                    this.LogicViewModel,
                                    agent,
                                    DtPreviewCancelType.Logical);
                            }
                        }

                        // Returns here, so the checkout-folder branch below is reached only by
                        // items that are none of the listed types.
                        return result;
                    }
                    //チェックアウトフォルダ以下の場合
                    else if (agent != null &&
                        agent.Browser != null &&
                        agent.Browser.Status != null &&
                        agent.Browser.Status.SelectedFileListItems.Count == 1 &&
                        agent.Browser.Status.FileListData.ParentNode != null &&
                        agent.Browser.Status.FileListData.ParentNode.LogicalRootNode != null &&
                        typeof(CDtCheckoutFolder).Equals(agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem.GetType()))
                    {
                        // Reached for a single item of another type when exactly one item is
                        // selected and the logical root is exactly a checkout folder. Any other
                        // single item falls through and returns false.
                        result = CDtPreviewCommon.CancelPreview(
                            this.LogicViewModel,
                            agent,
                            DtPreviewCancelType.Common);
                        // Returns the result of the Common cancel.
                        return result;
                    }
                }
                else if (i_commandParameter.TargetItems.Count == 0)
                {
                    //リストにアイテムが表示されていない場合
                    if (agent.Browser.Status.FileListData.ParentNode != null)
                    {
                        //チェックアウトフォルダ | ゴミ箱 以外の場合
                        if (agent.Browser.Status.FileListData.ParentNode.ViewItem as CDtCheckoutFolder == null &&
                            agent.Browser.Status.FileListData.ParentNode.ViewItem as CDtRecycleBin == null)
                        {
                            // An empty list under a folder that is neither a checkout folder nor
                            // the recycle bin gets a Logical cancel. An empty checkout folder or
                            // recycle bin cancels nothing.
                            result = CDtPreviewCommon.CancelPreview(
                            this.LogicViewModel,
                            agent,
                            DtPreviewCancelType.Logical);
                        }
                    }
                    else
                    {
                        // With no parent node at all, an empty list is also cancelled as Logical.
                        result = CDtPreviewCommon.CancelPreview(
                                this.LogicViewModel,
                                agent,
                                DtPreviewCancelType.Logical);
                    }
                }
                else//それ以外
                {
                    // Two or more targets always take the Common cancel type, whatever their
                    // types.
                    result = CDtPreviewCommon.CancelPreview(
                        this.LogicViewModel,
                        agent,
                        DtPreviewCancelType.Common);
                }

                // False when a single target matched no branch above.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        /// プレビュー完了コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>プレビュー完了コマンドの実行有無</returns>
        private bool executePreviewCompletedCommand(CDtCommandParameter i_commandParameter)
        {
            // True only when the setting is on and exactly one target was given. This means the
            // command was handled, not that the un-emphasis succeeded.
            bool isSelected = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // When this system setting is off, the command does nothing and returns false.
                if (CDtUserSettings.SystemSettingXmlDocument.IsAutoSetUnEmphasis)
                {
                    //コマンドパラメータチェック
                    if (i_commandParameter != null && i_commandParameter.TargetItems != null && i_commandParameter.TargetItems.Count == 1)
                    {
                        // The single target is cast to the file wrapper type before being placed
                        // in the list.
                        IDtViewItemInfo targetViewItem = i_commandParameter.TargetItems[0] as CDtFileItemWrapper;

                        // A one-element list is built because SetEmphasisFiles takes a list of
                        // items.
                        IList<object> emphasysList = new List<object>(1);
                        emphasysList.Add(targetViewItem);

                        //強調対象ファイルをクリアし、強調表示をOFFにする
                        CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                        // Uses the parameter's agent and the current folder node to clear emphasis
                        // for this one file.
                        CDtResultData ret = CDtMonitorTargetUpdate.SetEmphasisFiles(agent.Browser.Status.FileListData.ParentNode, emphasysList, false, agent, false);
                        // A null result is treated as no error, so no message is shown.
                        if (ret != null)
                        {
                            //エラーならメッセージ表示
                            if (!DtResultType.Success.Equals(ret.Result))
                            {
                                if (ret.ErrorMessageData != null)
                                {

                                    // A message is shown only for a non-success result that
                                    // carries message data. A failure without data is silent.
                                    CDtBrowserMessageBoxHelper.ShowMessageBox(agent.OwnerWindow, ret.ErrorMessageData);

                                }
                            }
                        }

                        // Set even when SetEmphasisFiles reported an error, so Execute still sees
                        // the command as handled.
                        isSelected = true;
                    }
                }

                return isSelected;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", new object[] { isSelected });
            }
        }

        /// <summary>
        /// プレビュー画像取得コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>プレビュー画像取得コマンドの実行有無</returns>
        private bool executePreviewThumbnailCommand(CDtCommandParameter i_commandParameter)
        {
            // True once the worker has been started, even if it is cancelled right afterwards
            // below.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Without an agent for the parameter's browser, nothing is fetched and false is
                // returned.
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                if (agent == null)
                {
                    return result;
                }

                // Only the CDtPreviewArgs form carries the file path and window kind used for
                // messages below.
                CDtCommandParameter<CDtPreviewArgs> cmdParam = i_commandParameter as CDtCommandParameter<CDtPreviewArgs>;

                //パラメータのファイルアイテムが複数の場合は取得しない
                if (cmdParam == null ||
                    cmdParam.TargetItems.Count != 1 ||
                    cmdParam.TargetItems[0].ViewItemType != DtFileType.File)
                {
                    // Missing typed args, anything other than one target, or a non-file target
                    // ends the command with false.
                    return result;
                }

                // Any exception from starting the worker is caught here, logged, and shown as a
                // preview-not-available message instead of being thrown.
                try
                {
                    // Stays None when there is no plug-in manager. The branch below then shows the
                    // DisplayItems message and the result stays false.
                    DtResultType asyncRunResult = DtResultType.None;
                    if (this.LogicViewModel.PlugInManager != null)
                    {
                        // A new worker is created for every request and replaces the field. The
                        // cancel command therefore reaches only the latest one.
                        this.m_getThumbnailWorker = new CDtPreviewGetThumbnailBusinessWorker();
                        // The completion handler is attached before the worker starts, so
                        // completion is never missed. That handler disposes the worker and clears
                        // the field.
                        this.m_getThumbnailWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getThumbnailRunWorkerCompletedHandler);

                        //ビューモデルをワーカに引き継ぎ
                        if (this.m_getThumbnailWorker is CDtCabinetBusinessWorkerBase)
                        {
                            (this.m_getThumbnailWorker as CDtCabinetBusinessWorkerBase).CommandParameter = cmdParam;
                        }

                        // The worker's argument is an array of the target item followed by the
                        // current parent folder node.
                        this.m_getThumbnailWorker.RunWorkerAsync(new Object[] { cmdParam.TargetItems[0], agent.Browser.Status.FileListData.ParentNode });
                        // Success here only means the work was started, not that a thumbnail was
                        // produced.
                        asyncRunResult = DtResultType.Success;
                        result = true;
                    }

                    // Either the worker never started, or the preview is being cancelled. In both
                    // cases any running worker is cancelled and the item message is shown. For
                    // example, a missing plug-in manager gives None here, a message, and a false
                    // result.
                    if (!DtResultType.Success.Equals(asyncRunResult) ||
                        agent.Browser.Status.PreviewItem.IsCanceling)//キャンセル処理中の場合
                    {
                        if (this.m_getThumbnailWorker != null)
                        {
                            if (this.m_getThumbnailWorker.IsBusy)
                            {
                                this.m_getThumbnailWorker.CancelAsync();
                            }
                        }

                        // Shows the DisplayItems message for the requested file in the window the
                        // request came from.
                        agent.PreviewHelper.SetDisplayMessage(DtDisplayMessageType.DisplayItems, cmdParam.Args.FilePath, cmdParam.Args.WindowKind);
                    }
                }
                catch (Exception e)
                {
                    // Cancels whichever worker the field holds if it is still running, before the
                    // error is reported.
                    if (this.m_getThumbnailWorker != null)
                    {
                        if (this.m_getThumbnailWorker.IsBusy)
                        {
                            this.m_getThumbnailWorker.CancelAsync();
                        }
                    }

                    // The exception is logged and not rethrown. The method still returns its
                    // current result.
                    CDtDefines.Logger.LogErrorException(e);
                    if (agent != null &&
                        cmdParam != null)
                    {
                        // The error text is built from a message ID and an error code property
                        // looked up from the error code manager.
                        CDtMessageData previewErrMsgData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", new Object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("091") });
                        // Replaces the preview with a not-available message that carries that
                        // error text.
                        agent.PreviewHelper.SetDisplayMessage(DtDisplayMessageType.PreviewNotAvailable, cmdParam.Args.FilePath, previewErrMsgData, cmdParam.Args.WindowKind);//プレビュー画像取得未実行表示
                    }
                }

                // False for every early exit and for the not-started path.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result={0}", new object[] { result });
            }
        }

        /// <summary>
        /// プレビュー画像取得Worker完了イベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void getThumbnailRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when any thumbnail worker finishes, not only the one currently held in the
            // field.
            try
            {
                // Cleanup and the end log run in the finally block, whether or not this work
                // completed.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                //完了
                if (!e.Cancelled)
                {
                    //実行結果(結果データ)を取得
                    CDtResultData resultData = e.Result as CDtResultData;
                    //ダウンロードが完了した場合は、成功結果の画像詳細データを取得する
                    ImageSource imageFile = null;
                    // A cancelled run sets no thumbnail at all. For a completed run, imageFile
                    // stays null unless the result is a success carrying an ImageSource.
                    if (resultData != null)
                    {
                        // A failure result, or a success without detail data, still leads to
                        // SetThumbnail being called with null below.
                        if (DtResultType.Success.Equals(resultData.Result) &&
                            resultData.DetailData != null)
                        {
                            imageFile = resultData.DetailData as ImageSource;
                        }
                    }

                    // The parameter is read from the finishing worker itself, not from the field.
                    // A worker that finishes late therefore uses its own request.
                    CDtCommandParameter param = null;
                    if (sender is CDtCabinetBusinessWorkerBase)
                    {
                        param = (sender as CDtCabinetBusinessWorkerBase).CommandParameter;
                    }

                    // A null param gives no usable agent, and the thumbnail step is skipped.
                    CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, param);
                    if (agent != null &&
                        param != null)
                    {
                        IList<IDtViewItemInfo> itemList = agent.Browser.Status.SelectedFileListItems;
                        // Guards against stale results. The image is applied only if the browser
                        // still has exactly one selected item and it equals the item this worker
                        // was started for. If the user has moved on, the image is dropped.
                        if (itemList != null &&
                            itemList.Count == 1 &&
                            param.TargetItems != null &&
                            param.TargetItems.Count == 1 &&
                            itemList[0].EqualsItem(param.TargetItems[0]))
                        {
                            //ビューにプレビューイメージを設定
                            agent.PreviewHelper.SetThumbnail(imageFile);
                        }
                    }
                }
            }
            finally
            {
                // The finishing worker is disposed, and any exception from Dispose is swallowed so
                // the cleanup below still runs.
                try
                {
                    if (sender is BackgroundWorker)
                    {
                        (sender as BackgroundWorker).Dispose();
                    }
                }
                catch
                {
                }
                finally
                {
                    // The field is cleared even when Dispose throws, if it still holds this worker,
                    // so the cancel paths find no worker once this one has completed.
                    if (object.ReferenceEquals(this.m_getThumbnailWorker, sender))
                    {
                        // Cleared only when the field still holds this worker, so a newer
                        // request's worker is left in place.
                        this.m_getThumbnailWorker = null;
                    }

                    // Forces a full garbage collection after every finished thumbnail request,
                    // whether it was cancelled, failed or succeeded.
                    GC.Collect();
                }

                // Logs the end of the handler after the worker has been disposed and cleared.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビューズーム設定コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>プレビューズーム設定コマンドの実行有無</returns>
        private bool executePreviewZoomSettingCommand(CDtCommandParameter i_commandParameter)
        {
            // Always returns true, even when the parameter is not CDtPreviewArgs and no dialog is
            // shown.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Parameters without CDtPreviewArgs are ignored.
                CDtCommandParameter<CDtPreviewArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtPreviewArgs>;
                if (commandParameter != null)
                {
                    //プレビューズーム設定コマンドをプレビュー画像取得
                    Action action = () =>
                    {
                        //ズーム設定画面表示
                        this.showZoomSettingDialog(commandParameter.Args);

                    };

                    //UIスレッドで実行する
                    this.LogicViewModel.Agent.Invoke(action);
                }

                // True whether or not the dialog was scheduled.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビューズーム設定ダイアログを表示し、プレビューアイテムのズームタイプを設定します。
        /// </summary>
        /// <param name="i_args">プレビュー引数</param>
        private void showZoomSettingDialog(CDtPreviewArgs i_args)
        {
            // Declared outside the try block so the finally block can dispose a dialog that was
            // created, even if showing it throws.
            CDtZoomSettingDialog Dlg = null;
            try
            {
                // The model is seeded from the preview args. The dialog edits this same model, so
                // its values are read back from it after ShowDialog returns.
                CDtZoomSettingDialogModel model = new CDtZoomSettingDialogModel();
                model.SettingZoom = i_args.Zoom;
                model.SettingZoomMode = i_args.ZoomType;
                model.StandardViewProspectZoom = i_args.StandardViewProspectZoom;
                model.StandardViewWidthZoom = i_args.StandardViewWidthZoom;
                model.IsEnabledStandardView = i_args.IsEnabledStandardView;
                model.IsEnabledStandardViewWidth = i_args.IsEnabledStandardViewWidth;

                // The model is passed to the dialog as its only parameter.
                object[] parameters = new object[] { model };
                // Stays None when the window kind is neither main nor search, and None is then
                // used for the agent lookup.
                DtBrowserType browserType = DtBrowserType.None;

                //プレビューウィンドウの種別により処理を分岐する
                switch (i_args.WindowKind)
                {
                    case DtPreviewWindow.MainWindow:
                        browserType = DtBrowserType.MainBrowser;
                        break;
                    case DtPreviewWindow.SearchWindow:
                        browserType = DtBrowserType.Search;
                        break;
                }

                // The agent for the matching browser supplies both the owner window and the
                // preview helper that receives the result.
                CDtUIAgent viewModel = this.LogicViewModel.GetTargetAgent(browserType);
                // Owning the dialog by that browser's window places it over the browser that asked
                // for it.
                CDtDialogData dlgData = new CDtDialogData(viewModel.OwnerWindow, null, null, parameters);
                Dlg = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtZoomSettingDialog), dlgData) as CDtZoomSettingDialog;

                //ダイアログ表示
                DtBrowserDialogResult result = Dlg.ShowDialog();

                //ダイアログの入力値を設定
                int zoom = model.SettingZoom;
                // Zoom and mode are read from the model whatever the button pressed. The dialog
                // result is passed along with them.
                DtZoomSettingType zoomSettingType = model.SettingZoomMode;

                // Passes the values, the dialog result and the browser-process flag to the preview
                // helper of the same window.
                viewModel.PreviewHelper.SetZoomSetting(
                    zoom,
                    zoomSettingType,
                    result,
                    i_args.WindowKind,
                    i_args.IsBrowserProcess);
            }
            finally
            {
                // Disposes the dialog on every path after it was created, including exceptions.
                if (Dlg != null)
                {
                    Dlg.Dispose();
                }
            }
        }

        /// <summary>
        /// プレビュー(ズーム)コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>プレビュー(ズーム)コマンドの実行有無</returns>
        private bool executePreviewZoomCommand(CDtCommandParameter i_commandParameter)
        {
            // Never set to true, so this command always returns false after sending its
            // notification.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // Expects the CDtPreviewArgs form, whose Zoom value is forwarded below.
                CDtCommandParameter<CDtPreviewArgs> commandParameter =
                                                i_commandParameter as CDtCommandParameter<CDtPreviewArgs>;

                //引数チェック
                if (commandParameter == null)
                {
                    // Only a null parameter is passed to ValidateArgument, and its return value
                    // replaces the variable.
                    commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter<CDtPreviewArgs>>(commandParameter, "commandParameter");
                }
                //エディタプロセスからのズーム設定ダイアログ処理結果を通知
                this.LogicViewModel.EditorProcessManager.SetShowZoomSettingDialogResult(
                    commandParameter.Args.Zoom,
                    DtZoomSettingType.HeaderText,
                    DtBrowserDialogResult.OK,
                    DtPreviewWindow.MainWindow);


                // Only Args.Zoom comes from the caller. The zoom type HeaderText, the result OK
                // and the main window are fixed, whichever of the two IDs led here.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        /// ファイルリスト項目選択コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>ファイルリスト項目選択コマンドの実行有無</returns>
        private bool executeFileListItemsSelectedCommand(CDtCommandParameter i_commandParameter)
        {
            // Always returns true. The work is a queue reordering for the main browser plus an
            // event raised for every browser.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // The agent comes from the parameter. Its Browser is dereferenced below without a
                // null check.
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                // Only the main browser reorders the property queue. A search browser request goes
                // straight to the event.
                if (DtBrowserType.MainBrowser.Equals(agent.Browser.Type))
                {
                    // Uses the selected navigation node, not FileListData.ParentNode, as the
                    // parent for the requests.
                    CDtTreeItemViewModel parentNode = agent.Browser.Status.SelectedNavigationNode;
                    if (parentNode != null && parentNode.LogicalRootNode != null && parentNode.LogicalRootNode.ViewItem != null)
                    {
                        // One request per target item, each tied to the node's logical root view
                        // item and to the node itself.
                        List <CDtPropertyAcquireData> requestList = new List<CDtPropertyAcquireData>();

                        foreach (IDtViewItemInfo targetItem in i_commandParameter.TargetItems)
                        {
                            CDtPropertyAcquireData request = new CDtPropertyAcquireData(parentNode.LogicalRootNode.ViewItem, targetItem, parentNode);
                            requestList.Add(request);
                        }

                        // An empty target list leaves the property queue as it is.
                        if (requestList.Count > 0)
                        {
                            // Hands the requests to the property acquire manager to change the
                            // order of its request queue.
                            this.LogicViewModel.PropertyAcquireManager.ChangeOrderRequestQueue(requestList);
                        }
                    }
                }

                // Raised for every browser type, after any reordering.
                this.LogicViewModel.OnListGettingFileListItemsSelectedEvent();
                // Handled in every case.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビューステータス更新コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>プレビューステータス更新コマンドの実行有無</returns>
        private bool executePreviewUpdateStatusCommand(CDtCommandParameter i_commandParameter)
        {
            // False when the parameter is not CDtPreviewArgs or no agent matches its window kind.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Only the CDtPreviewArgs form carries the status and the window kind.
                CDtCommandParameter<CDtPreviewArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtPreviewArgs>;
                if (commandParameter != null)
                {
                    // The result comes from updatePreviewStatus.
                    result = this.updatePreviewStatus(commandParameter.Args);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", new object[] { result });
            }
        }

        /// <summary>
        /// プレビューのステータスを更新します。
        /// </summary>
        /// <param name="i_args">プレビュー引数</param>
        private bool updatePreviewStatus(CDtPreviewArgs i_args)
        {
            // True only after a status was set on a found agent.
            bool result = false;
            // Stays None for window kinds other than main and search.
            DtBrowserType browserType = DtBrowserType.None;

            //プレビューウィンドウの種別により処理を分岐する
            switch (i_args.WindowKind)
            {
                case DtPreviewWindow.MainWindow:
                    browserType = DtBrowserType.MainBrowser;
                    break;
                case DtPreviewWindow.SearchWindow:
                    browserType = DtBrowserType.Search;
                    break;
            }

            // With no agent for that browser type, nothing is updated and false is returned.
            CDtUIAgent viewModel = this.LogicViewModel.GetTargetAgent(browserType);
            if (viewModel != null)
            {
                // Sets the status for the given window on that browser's preview helper.
                viewModel.PreviewHelper.SetPreviewStatus(i_args.Status, i_args.WindowKind);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// プレビュー表示処理コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>プレビュー表示処理コマンドの実行有無</returns>
        private bool executePreviewDisplayMessageCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // A null parameter returns false without doing anything.
                if (i_commandParameter != null)
                {
                    // Expects an Object[] payload of at least three entries: message type, file
                    // path, window. For example, { ItemsNotEnoughMemory, path, SearchWindow }
                    // leads displayMessage to close the main window's external preview process
                    // when that window is still preparing.
                    CDtCommandParameter<Object[]> cmdParam = i_commandParameter as CDtCommandParameter<Object[]>;
                    if (cmdParam == null ||
                        cmdParam.Args == null ||
                        (cmdParam.Args.Length < 3 ||
                        cmdParam.Args[0] == null))
                    {
                        // Rejects a missing payload, fewer than three entries, or a null message
                        // type.
                        return false;
                    }

                    // Args[0] and Args[2] are unboxed directly, so they must be boxed
                    // DtDisplayMessageType and DtPreviewWindow values. Args[1] becomes null if it
                    // is not a string.
                    DtDisplayMessageType type = (DtDisplayMessageType)cmdParam.Args[0];
                    string fullPath = cmdParam.Args[1] as string;
                    DtPreviewWindow window = (DtPreviewWindow)cmdParam.Args[2];

                    // Static helper. It can close the other window's preview process before it
                    // shows the message.
                    displayMessage(this.LogicViewModel, type, fullPath, window);
                    return true;
                }
                // Reached only for a null parameter.
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビュー編集開始コマンドの実行可否を判定します。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>判定結果</returns>
        private bool canExecutePreviewEditStartCommand(CDtCommandParameter i_commandParameter)
        {
            // True only when every check passes and a qualifying folder-root branch sets it.
            bool result = false;

            //コマンド起動引数チェック
            if (i_commandParameter == null ||
                i_commandParameter.TargetItems == null ||
                i_commandParameter.TargetItems.Count != 1)
            {
                // Exactly one target is required.
                return result;
            }

            //プレビューペイン非表示
            if (this.LogicViewModel.Agent.Browser.PreviewPaneVisibility != System.Windows.Visibility.Visible ||
                //作成モード中
                this.LogicViewModel.Agent.Browser.Status.IsEditPreview ||
                //プレビュー情報が存在しない
                this.LogicViewModel.Agent.Browser.Status.PreviewItem == null ||
                //編集用ページが１ページ未満
                this.LogicViewModel.Agent.Browser.Status.PreviewItem.TotalPageInEditor < 1 ||
                //ファイル情報が存在しない
                this.LogicViewModel.Agent.Browser.Status.PreviewItem.ItemInfo == null ||
                //指定したファイルと対象プレビューとの判定不一致
                !this.LogicViewModel.Agent.Browser.Status.PreviewItem.ItemInfo.EqualsItem(i_commandParameter.TargetItems[0]) ||
                //編集操作中
                this.LogicViewModel.ActionCommandInvoker.IsExecutingCommand ||
                //プレビューダウンロード中
                this.LogicViewModel.Agent.Browser.Status.PreviewItem.IsBusy ||
                //プレビューキャンセル中
                this.LogicViewModel.Agent.Browser.Status.PreviewItem.IsCanceling)
            {
                // The checks above read LogicViewModel.Agent, not the parameter's agent. The null
                // checks of PreviewItem and ItemInfo come before each use of them, relying on
                // short-circuit evaluation.
                return result;
            }

            //編集操作処理中
            if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel) ||
                this.LogicViewModel.Agent.Browser.Status.IsRenaming)
            {
                // Blocked while an edit mode is active or a rename is in progress.
                return result;
            }

            //コンテンツブラウザ以外
            if (!DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
            {
                // Preview editing is offered only in the main browser.
                return false;
            }

            //フォーカスがファイルリスト上、かつ検索結果ブラウジングモード
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(this.LogicViewModel, i_commandParameter.BrowserType))
            {
                // Blocked when the file list has focus while search results are displayed.
                return false;
            }

            //ファックスライブラリタブ選択中メニュー使用不可
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
            {
                // Blocked while the fax library tab disables menus.
                return false;
            }

            //プレビュー編集モード時の対象チェック
            IDtViewItemInfo selectedItem = i_commandParameter.TargetItems[0];
            // Only targets of file type whose name the PDF check accepts can reach the folder-root
            // checks.
            if (selectedItem != null &&
                selectedItem.ViewItemType == DtFileType.File)
            {
                //PDF系の拡張子フォーマット
                if (CDtBrowserCheckUtility.IsPdf(selectedItem.FileLeafName))
                {
                    //親フォルダ
                    CDtTreeItemViewModel twFolder = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                    // The current folder needs a logical root with a view item. Otherwise the
                    // result stays false.
                    if (twFolder != null &&
                        twFolder.LogicalRootNode != null &&
                        twFolder.LogicalRootNode.ViewItem != null)
                    {
                        // Exact GetType equality, so subclasses of these types are not matched.
                        Type vmType = twFolder.LogicalRootNode.ViewItem.GetType();

                        //親フォルダがキャビネットまたは分類
                        if (typeof(CDtCabinet).Equals(vmType) ||
                            typeof(CDtCategory).Equals(vmType))
                        {
                            // For a category root, this cast is non-null only if that type derives
                            // from CDtCabinet. Otherwise the result stays false.
                            CDtCabinet cabinet = twFolder.LogicalRootNode.ViewItem as CDtCabinet;
                            // The cabinet must allow upload and carry capability data.
                            if (cabinet != null &&
                                cabinet.CanUpload &&
                                cabinet.CabinetCapability != null)
                            {
                                //作成者|所属フォルダ
                                if (!DtEditCapability.Normal.Equals(cabinet.CabinetCapability.EditCapability) &&
                                    !DtEditCapability.EditableButReadonly.Equals(cabinet.CabinetCapability.EditCapability))
                                {
                                    // Any edit capability except Normal and EditableButReadonly
                                    // enables editing.
                                    result = true;
                                }
                            }
                        }
                        //ワーキングフォルダ
                        else if (typeof(CDtWorkingFolder).Equals(vmType))
                        {
                            // A working-folder root accepts any qualifying PDF without the upload
                            // or capability checks.
                            result = true;
                        }
                    }
                }
            }

            // False for any target or folder that matched no branch.
            return result;
        }

        /// <summary>
        /// プレビュー編集開始コマンドを実行します。<br />
        /// </summary>
        /// <param name="i_commandParameter">DMモデル</param>
        /// <returns>プレビュー編集開始コマンドの実行有無</returns>
        private bool executePreviewEditStartCommand(CDtCommandParameter i_commandParameter)
        {
            // Becomes the outcome of PushActionCommand when a command is queued.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // The same target-count check as in the can-execute method, repeated before that
                // method runs.
                if (i_commandParameter == null ||
                    i_commandParameter.TargetItems == null ||
                    i_commandParameter.TargetItems.Count != 1)
                {
                    return result;
                }

                // The full can-execute check is repeated, so calling Execute alone cannot bypass
                // it.
                if (this.canExecutePreviewEditStartCommand(i_commandParameter))
                {
                    //ビューモデル
                    IDtViewItemInfo targetFile = i_commandParameter.TargetItems[0];
                    // The current folder node is passed to the edit-start command.
                    CDtTreeItemViewModel vwFolder = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                    // Only file wrappers and working-folder items are queued. Other target types
                    // return false.
                    if (targetFile != null)
                    {
                        //ファイルまたはワーキングフォルダアイテム
                        if (targetFile is CDtFileItemWrapper || targetFile is CDtWorkingFolderItem)
                        {
                            // Without a current folder node, nothing is queued.
                            if (vwFolder != null)
                            {
                                //プレビュー編集モードに移行します。
                                CDtPreviewEditStartCommand command =
                                    new CDtPreviewEditStartCommand(
                                                this.LogicViewModel,
                                                i_commandParameter,
                                                vwFolder,
                                                targetFile);

                                //アクションコマンドをスプールに追加する
                                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                            }
                        }
                    }
                }

                // False unless the invoker accepted the command.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        /// プレビュー編集操作コマンドの実行可否を判定します。<br />
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>判定結果</returns>
        private bool canExecutePreviewEditCommand(CDtCommandParameter<CDtPreviewEditArgs> i_commandParameter)
        {
            // True only when typed args exist, a preview item is present and the browser is
            // already in preview edit mode.
            bool result = false;

            //プレビューの編集が可能
            if (i_commandParameter != null &&
                i_commandParameter.Args != null &&
                this.LogicViewModel.Agent.Browser.Status.PreviewItem != null &&
                this.LogicViewModel.Agent.Browser.Status.IsEditPreview)
            {
                // Like the edit-start check, this reads LogicViewModel.Agent rather than the
                // parameter's agent.
                result = true;
            }

            // Used both by CanExecute and, again, by executePreviewEditCommand.
            return result;
        }

        /// <summary>
        /// プレビュー編集操作コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">DMモデル</param>
        /// <returns>プレビュー編集操作コマンドの実行有無</returns>
        private bool executePreviewEditCommand(CDtCommandParameter<CDtPreviewEditArgs> i_commandParameter)
        {
            // Becomes the outcome of PushActionCommand when an edit command is queued.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // A null parameter, which happens when the cast in Execute failed, or missing args
                // returns false.
                if (i_commandParameter == null ||
                    i_commandParameter.Args == null)
                {
                    return result;
                }

                // Re-checks edit mode and requires exactly one target.
                if (this.canExecutePreviewEditCommand(i_commandParameter) &&
                    i_commandParameter.TargetItems != null &&
                    i_commandParameter.TargetItems.Count == 1)
                {
                    //ビューモデル
                    IDtViewItemInfo targetFile = i_commandParameter.TargetItems[0];
                    // The current folder node is passed to the edit command.
                    CDtTreeItemViewModel vwFolder = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                    // The edit command is built by a static method of CDtCabinetCommandManager
                    // from the edit type and confirm-save flag in the args.
                    if (targetFile != null &&
                        vwFolder != null)
                    {
                        //編集Downloadタスクの登録をする
                        CDtPreviewEditCommand command =
                          CDtCabinetCommandManager.getPreviewEditCommand(
                                                    this.LogicViewModel,
                                                    i_commandParameter,
                                                    vwFolder,
                                                    targetFile,
                                                    i_commandParameter.Args.EditType,
                                                    i_commandParameter.Args.IsConfirmSaveMessage);

                        //アクションコマンドをスプールに追加する
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                    }
                }

                // False unless the invoker accepted the command.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        /// プレビュー画像取得時のメッセージを表示する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ビューモデル</param>
        /// <param name="i_displayType">プレビュー表示メッセージの出力種別</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_previewWindow">プレビューウィンドウ</param>
        private static void displayMessage(
            CDtLogicViewModel i_logicViewModel,
            DtDisplayMessageType i_displayType,
            string i_filePath,
            DtPreviewWindow i_previewWindow)
        {
            // Logs its start and end under a fixed class-name prefix.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtCabinetCommandUtility." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_displayType,
                    i_previewWindow);

                //引数チェック
                if (i_logicViewModel == null)
                {
                    // Only a null view model is passed to ValidateArgument, and its return value
                    // replaces the variable.
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // A low-memory message in one window closes the other window's external preview
                // process, but only while that window is in Preparation. For example, main window
                // plus ItemsNotEnoughMemory plus search status Preparation closes the search
                // window's process.
                if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
                {
                    if (DtDisplayMessageType.ItemsNotEnoughMemory.Equals(i_displayType))
                    {
                        //検索結果ブラウザビューモデルを取得
                        CDtUIAgent searchViewModel = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                        if (searchViewModel != null)
                        {
                            // Reads the search window's preview status through that agent's status
                            // manager.
                            DtPreviewItemStatus searchStatus = searchViewModel.PreviewHelper.StatusManager.GetPreviewItemStatus(searchViewModel, DtPreviewWindow.SearchWindow);
                            if (DtPreviewItemStatus.Preparation.Equals(searchStatus))
                            {
                                //プレビュー外部プロセスの終了
                                CDtPreviewCommon.CancelPreview(i_logicViewModel, searchViewModel, DtPreviewCancelType.CloseExternalProcess, DtPreviewWindow.SearchWindow);
                            }
                        }
                    }
                }
                else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow))
                {
                    if (DtDisplayMessageType.ItemsNotEnoughMemory.Equals(i_displayType))
                    {
                        //コンテンツブラウザビューモデルを取得
                        CDtUIAgent contentsViewModel = i_logicViewModel.GetTargetAgent(DtBrowserType.MainBrowser);
                        if (contentsViewModel != null)
                        {
                            // Reads the main window's preview status through that agent's status
                            // manager.
                            DtPreviewItemStatus contentsStatus = contentsViewModel.PreviewHelper.StatusManager.GetPreviewItemStatus(contentsViewModel, DtPreviewWindow.MainWindow);
                            if (DtPreviewItemStatus.Preparation.Equals(contentsStatus))
                            {
                                //プレビューの終了
                                //プレビュー外部プロセスの終了
                                CDtPreviewCommon.CancelPreview(i_logicViewModel, contentsViewModel, DtPreviewCancelType.CloseExternalProcess, DtPreviewWindow.MainWindow);
                            }
                        }
                    }
                }

                // The message is always shown through LogicViewModel.Agent, with the target window
                // passed along, whichever window is named.
                if (i_logicViewModel != null)
                {
                    //プレビュー表示処理
                    i_logicViewModel.Agent.PreviewHelper.SetDisplayMessage(i_displayType, i_filePath, i_previewWindow);
                }
            }
            finally
            {
                // Runs on every path, including when the cancel calls above throw.
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName());
            }
        }
        #endregion
    }
}
