/*
 * Keeps the file list of the folder shown in the browser in step with file system events from a
 * cabinet. SetEvent runs synchronously through RunWorkerSync or through the DoWork handler. It
 * stores the logic view model, the watched tree node and the item limit. For cabinets that support
 * a watcher, it registers OnChanged. OnChanged turns each event into a request on the view monitor
 * acquire queue, with UpdateBrowserWindow as its handler, or updateGetItemList for an overflow.
 * UpdateBrowserWindow compares the acquired item with the cached list and sorts it into add,
 * update and remove lists. It applies them on the UI thread, deletes stale cache files and
 * notifies monitor windows. Clear removes the watcher that SetEvent added.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// CDtCabinetUpdateItemEventBusinessWorker
    /// </summary>
    public class CDtCabinetUpdateItemEventBusinessWorker
        : CDtCabinetBusinessWorkerBase
        , IDtUpdateItemBusinessWorker
    {
        #region variable
        /// <summary>
        /// Exposed read-only to derived classes through UpdateViewItemInfo. The list is created
        /// once, together with the worker.
        /// </summary>
        private IList<IDtViewItemInfo> m_updateViewItemInfo
            = new List<IDtViewItemInfo>();

        /// <summary>
        /// The folder node being watched. SetEvent sets it from args[1]. OnChanged places it in
        /// each queued request, and updateGetItemList passes it to the list reload.
        /// </summary>
        private CDtTreeItemViewModel m_directoryItemViewModel;

        /// <summary>
        /// Upper bound on entries in the shown folder. SetEvent loads it from
        /// CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount. UpdateBrowserWindow reloads it
        /// when it is still zero. Once the cached list reaches this many entries, new items are not
        /// added.
        /// </summary>
        private int m_totalMaxCount;
        #endregion

        #region property
        /// <summary>
        /// ThhumbnailRequest
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtThumbnailsRequest ThumbnailsRequest { get; set; }

        /// <summary>
        /// UpdateViewItemInfo
        /// </summary>
        protected IList<IDtViewItemInfo> UpdateViewItemInfo { get { return m_updateViewItemInfo; } }

        /// <summary>
        /// DirectoryItemViewModel
        /// </summary>
        public CDtTreeItemViewModel DirectoryItemViewModel
        {
            get { return m_directoryItemViewModel; }
            // Assigning here only stores the node. No watcher is registered for it, unlike the
            // node passed through SetEvent.
            set { m_directoryItemViewModel = value; }
        }
        /// <summary>
        /// TotalMaxCount
        /// </summary>
        protected int TotalMaxCount
        {
            get { return m_totalMaxCount; }
            set { m_totalMaxCount = value; }
        }
        #endregion

        #region public method
        /// <summary>
        /// CDtCabinetUpdateItemBusinessWorker
        /// </summary>        
        public CDtCabinetUpdateItemEventBusinessWorker()
        {
            // Default parameter: main browser, no command id. UpdateBrowserWindow reads an
            // auto-update type only when CommandParameter is a CDtCommandParameter<object[]> with
            // exactly two arguments.
            base.CommandParameter = new CDtCommandParameter(
                DtCommandId.None
                , DtBrowserType.MainBrowser
                , false);
            // Routes an asynchronous run through SetEvent as well, so both entry points behave the
            // same. The handler stores the result in e.Result.
            this.DoWork += new DoWorkEventHandler(DoUpdateItemListWorkEventHandler);
        }

        /// <summary>
        /// RunWorkerSync
        /// </summary>
        /// <param name="i_argument"></param>
        /// <returns></returns>
        public object RunWorkerSync(object i_argument)
        {
            // Runs SetEvent on the caller's thread. The argument must be an object[] with the
            // logic view model at index 0 and, optionally, the tree node at index 1. The
            // CDtResultData comes back typed as object.
            return SetEvent(i_argument);
        }

        /// <summary>
        /// Clear
        /// </summary>
        /// <param name="i_directoryItemViewModel"></param>
        public virtual void Clear(object i_directoryItemViewModel)
        {
            // Exceptions are logged and not rethrown, so a failed removal does not stop the
            // caller.
            try
            {
                // Repeats the test SetEvent uses before adding a watcher: a tree node whose
                // logical root is a cabinet with CanFileSystemWatcher. The removal uses the same
                // key, the node's own address.
                if (i_directoryItemViewModel is CDtTreeItemViewModel treeItemViewModel
                 && treeItemViewModel.LogicalRootNode != null)
                {
                    if (treeItemViewModel.LogicalRootNode.ViewItem is CDtCabinet cabinet &&
                        cabinet.CabinetCapability != null && cabinet.CabinetCapability.CanFileSystemWatcher)
                    {
                        // FileSystemWatcherの監視対象フォルダを削除
                        cabinet.RemoveFileSystemWatcher(treeItemViewModel.ViewItem.Address);
                    }
                }
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// UpdateNavigationPane
        /// </summary>
        /// <param name="i_window"></param>
        /// <param name="i_directoryItemViewModel"></param>
        public virtual void UpdateNavigationPane(Window i_window, object i_directoryItemViewModel)
        {
        }

        /// <summary>
        /// UpdateBrowserWindow
        /// </summary>
        /// <param name="i_data"></param>
        public virtual void UpdateBrowserWindow(CDtViewMonitorAcquireData i_data)
        {
            try
            {
                // Paired with LogLocalFunctionEnd in the finally block, so each early return below
                // still logs the exit.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("UpdateBrowserWindow"), null);

                // isSelectLost marks that the single selected entry was removed. isAddRemove marks
                // a change in list membership, which needs a tree re-sort. isUpdate marks a
                // changed existing entry, which needs thumbnail and property refresh.
                bool isSelectLost = false;
                bool isAddRemove = false;
                bool isUpdate = false;
                // リネーム通知用
                List<string> removeList = new List<string>();
                // システム設定の新規ファイル捕捉機能に対する処理用
                List<string> addList = new List<string>();
                // システム設定の新規ファイル捕捉機能対応
                List<string> updateList = new List<string>();
                // アドするWrapper
                IList<IDtViewItemInfo> addItemWrapperList = new List<IDtViewItemInfo>();
                // リムーブするWrapper
                IList<IDtViewItemInfo> removeItemWrapperList = new List<IDtViewItemInfo>();
                // アップデートするWrapper
                IList<IDtViewItemInfo> updateItemWrapperList = new List<IDtViewItemInfo>();
                // アドするWrapperフォルダ
                IList<IDtViewItemInfo> addFolderItemWrapperList = new List<IDtViewItemInfo>();
                // リムーブするWrapper
                IList<IDtViewItemInfo> removeFolderItemWrapperList = new List<IDtViewItemInfo>();
                // アップデートするWrapper
                IList<IDtViewItemInfo> updateFolderItemWrapperList = new List<IDtViewItemInfo>();
                // 古いファイル情報
                IList<IDtViewItemInfo> unchangedFileItemWrapperList = new List<IDtViewItemInfo>();
                // These stay null or false unless the browser has both a selection list and a
                // navigation node. In that case every work list stays empty, and the UI action
                // below changes nothing in the cache.
                CDtTreeItemViewModel directoryItemViewModel = null;
                CDtCabinet cabinetData = null;
                bool isFileListViewPaneFocused = false;
                CDtFileItemWrapper previewFileItemWrapper = null;
                IList<IDtViewItemInfo> beforeViewItemInfoList = null;
                // find means a cached entry matches the item's path exactly. findCaseSensitive
                // means some entry matches it only when case is ignored, which later blocks adding
                // the item.
                bool find = false;
                bool findCaseSensitive = false;

                // The item the event was about. It is null when the acquisition produced no
                // CDtItem, and then nothing is applied.
                CDtItem item = i_data.Item as CDtItem;  // 処理中のFileItem
                IDtViewItemInfo targetItemWrapper = null;
                IDtViewItemInfo targetOldItemWrapper = null;
                // Holds the file-list selection only when exactly one item is selected. It is used
                // to detect that the selection was removed and to decide whether to preview again.
                IDtViewItemInfo lastItemInfoWrapper = null;
                DtAutoUpdateType autoUpdateType = DtAutoUpdateType.None;

                // Args[1] of an object[] command parameter may carry a DtAutoUpdateType.
                // getRepreviewFileItemWrapper uses it to restrict forced previews to files whose
                // cached copy is out of date.
                CDtCommandParameter<object[]> commandParameter = CommandParameter as CDtCommandParameter<object[]>;
                if (commandParameter != null && commandParameter.Args.Length == 2 && commandParameter.Args[1] is DtAutoUpdateType)
                {
                    autoUpdateType = (DtAutoUpdateType)commandParameter.Args[1];
                }

                if (item == null)
                {
                    CDtDefines.Logger.LogComment(CDtLogLevel.Inside
                        , "NoUpdate item == null");
                    return;
                }

                if (this.LogicViewModel == null)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate LogicViewModel == null");
                    return;
                }

                // CabinetPlugInDataManager is set by SetEvent when it receives a tree node. Note
                // that directoryItemViewModel comes from the browser's currently selected
                // navigation node, not from m_directoryItemViewModel.
                if (CabinetPlugInDataManager != null && this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems != null && this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null)
                {
                    directoryItemViewModel = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    cabinetData = directoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
                    isFileListViewPaneFocused = this.LogicViewModel.Agent.Browser.Status.CurrentPane == DtPaneType.FileList;
                    // Snapshot of the cached entries of the shown folder, files and folders alike.
                    // Every lookup below searches this list.
                    beforeViewItemInfoList = directoryItemViewModel.FileListItems.ViewItemInfoList.SubFolderFileInfos;
                    if (this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count == 1)
                    {
                        lastItemInfoWrapper = this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems[0];
                    }
                }

                if (directoryItemViewModel != null)
                {
                    // エクスプローラベースとキャビネットベースで分ける
                    CDtFileItemWrapper fileItemWrapperCab = null;
                    CDtFolderItemWrapper folderItemWrapperCab = null;
                    // A new wrapper is built only when the acquisition found the item. For a
                    // deleted item both wrappers stay null, and only the cached entry is used.
                    if (DtItemType.FILE.Equals(item.FileType) && i_data.IsGotItem == true)
                    {
                        // createFileItemWrapper also decides whether the file is emphasised, based
                        // on the folder's monitor settings.
                        fileItemWrapperCab = createFileItemWrapper(directoryItemViewModel, item, i_data.ThumbnailsRequest);
                    }
                    else if (DtItemType.FOLDER.Equals(item.FileType) && i_data.IsGotItem == true)
                    {
                        folderItemWrapperCab = CDtFolderItemWrapper.CreateInstance(item as CDtFolderItem, i_data.ThumbnailsRequest, cabinetData);
                        // A folder wrapper takes its monitor target type, auto-execution type and
                        // suspended flag from the managers. Each lookup is keyed by the cabinet
                        // address and the folder address.
                        folderItemWrapperCab.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(
                            cabinetData.Address, folderItemWrapperCab.Address);
                        folderItemWrapperCab.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(
                            cabinetData.Address, folderItemWrapperCab.Address);
                        folderItemWrapperCab.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(
                            cabinetData.Address, folderItemWrapperCab.Address);
                    }

                    // Drops events for items outside the shown folder. isCurrentItem compares the
                    // item's parent path with this node's address, ignoring case. For example, an
                    // item at .../A/b.txt passes for node .../A.
                    if (!isCurrentItem(item, directoryItemViewModel.ViewItem.Address) == true)
                    {
                        CDtDefines.Logger.LogComment(CDtLogLevel.Inside
                            , "NoUpdate !isCurrentItem");
                        return;
                    }

                    // Stops at the first exact ordinal match. A match that differs only in case
                    // just sets the flag and the scan continues, so an exact match later in the
                    // list still wins. For example, cached "Doc.txt" with an event for "doc.txt"
                    // gives find false and findCaseSensitive true.
                    foreach (IDtViewItemInfo info in beforeViewItemInfoList)
                    {
                        if (info.EqualsLocation(item.Location, StringComparison.Ordinal) == true)
                        {
                            // パス(大文字小文字区別あり)が一致
                            find = true;
                            targetItemWrapper = info;
                            break;
                        }
                        else if (info.EqualsLocation(item.Location, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            // パス(大文字小文字区別なし)が一致
                            findCaseSensitive = true;
                        }
                        continue;
                    }

                    // For a rename, OldFilePath locates the entry under its previous name. Only an
                    // exact-case match counts.
                    if (!string.IsNullOrEmpty(i_data.OldFilePath))
                    {
                        foreach (IDtViewItemInfo info in beforeViewItemInfoList)
                        {
                            if (info.EqualsLocation(i_data.OldFilePath, StringComparison.Ordinal) == true)
                            {
                                targetOldItemWrapper = info;
                                break;
                            }
                            continue;
                        }
                    }

                    CDtDefines.Logger.LogComment(CDtLogLevel.Inside
                        , "find:{0} IsGotItem:{1}", find, i_data.IsGotItem);

                    // Four cases follow. Found and acquired means update. Found but not acquired
                    // means delete. Not found but acquired means rename or create. Neither found
                    // nor acquired means only the old path is checked.
                    if (find == true && i_data.IsGotItem == true)
                    {
                        // update handling
                        if (fileItemWrapperCab != null)
                        {
                            // The same path may be cached as a non-file entry. In that case the
                            // method returns here, before the UI action, so nothing is applied.
                            if (targetItemWrapper is CDtFileItemWrapper targetFileItemWrapper == false)
                            {
                                CDtDefines.Logger.LogComment(CDtLogLevel.Inside
                                    , "NoUpdate targetFileItemWrapper is Null");
                                return;
                            }

                            bool isSameModified = false;
                            // ForceUpdate skips the comparison. Otherwise the entry counts as
                            // unchanged only when LastModified, Modified and IsCheckout all match.
                            // Even then, the re-preview check below still runs.
                            if (i_data.ForceUpdate == false)
                            {
                                // LastModifiedとModifiedが同じ場合は更新しない
                                if (targetFileItemWrapper.FileItem.LastModified.Equals(fileItemWrapperCab.FileItem.LastModified)
                                 && targetFileItemWrapper.FileItem.Modified.Equals(fileItemWrapperCab.FileItem.Modified)
                                 && targetFileItemWrapper.FileItem.IsCheckout.Equals(fileItemWrapperCab.FileItem.IsCheckout))
                                {
                                    CDtDefines.Logger.LogComment(CDtLogLevel.Inside
                                       , "NoUpdate targetFileItemWrapper same Modified: {0}", fileItemWrapperCab.FileItem.FileLeafName);
                                    isSameModified = true;
                                }
                            }

                            if (isSameModified == false)
                            {
                                // Carries the old entry's emphasis over, so an update does not
                                // reset the highlighting.
                                fileItemWrapperCab.SetEmphasis(targetFileItemWrapper.GetEmphasis());
                                updateItemWrapperList.Add(fileItemWrapperCab);
                                // updateList is sent to the monitor windows at the end, but only
                                // when ForcePreview is set and ForceRename is not.
                                updateList.Add(fileItemWrapperCab.Address);
                                isUpdate = true;
                            }
                            // Returns the new wrapper only when it is the selected file and the
                            // cabinet's preview conditions hold. Otherwise it returns null, and no
                            // re-preview happens.
                            previewFileItemWrapper = getRepreviewFileItemWrapper(i_data, cabinetData, lastItemInfoWrapper, autoUpdateType, fileItemWrapperCab);
                        }
                        else if (folderItemWrapperCab != null)
                        {
                            // A cached entry that is not a folder wrapper gives null here and is
                            // treated as changed. Unlike files, folders ignore checkout state.
                            CDtFolderItemWrapper targetFolderItemWrapper = targetItemWrapper as CDtFolderItemWrapper;
                            // LastModifiedとModifiedが同じ場合は更新しない
                            if (targetFolderItemWrapper != null
                             && targetFolderItemWrapper.FolderItem.LastModified.Equals(folderItemWrapperCab.FolderItem.LastModified)
                             && targetFolderItemWrapper.FolderItem.Modified.Equals(folderItemWrapperCab.FolderItem.Modified))
                            {
                                CDtDefines.Logger.LogComment(CDtLogLevel.Inside
                                   , "NoUpdate targetFileItemWrapper same Modified: {0}", folderItemWrapperCab.FolderItem.FileLeafName);
                            }
                            else
                            {
                                updateFolderItemWrapperList.Add(folderItemWrapperCab);
                                isUpdate = true;
                            }
                        }

                        // Even on an update, the entry under the old path of a rename is checked.
                        // If the cabinet no longer has it, it is queued for removal, and that
                        // removal can drop the selection.
                        isSelectLost = updateBrowserWindowOldFile(
                            directoryItemViewModel
                            , targetOldItemWrapper, lastItemInfoWrapper
                            , ref isAddRemove
                            , removeItemWrapperList, removeFolderItemWrapperList);
                    }
                    else if (find == true && i_data.IsGotItem == false)
                    {
                        // delete handling
                        if (lastItemInfoWrapper != null && targetItemWrapper.EqualsItem(lastItemInfoWrapper) == true)
                        {
                            isSelectLost = true;
                        }

                        // The deleted entry goes to the file or folder remove list according to
                        // its ViewItemType. Any other type is only logged and stays in the cache.
                        if (DtFileType.File.Equals(targetItemWrapper.ViewItemType) == true)
                        {
                            removeItemWrapperList.Add(targetItemWrapper);
                            isAddRemove = true;
                        }
                        else if (DtFileType.Folder.Equals(targetItemWrapper.ViewItemType) == true)
                        {
                            removeFolderItemWrapperList.Add(targetItemWrapper);
                            isAddRemove = true;
                        }
                        else
                        {
                            CDtDefines.Logger.LogWarning("Delete ViewItemType Warning:{0}", targetItemWrapper.ViewItemType);
                        }

                        bool ret = updateBrowserWindowOldFile(
                            directoryItemViewModel
                            , targetOldItemWrapper, lastItemInfoWrapper
                            , ref isAddRemove
                            , removeItemWrapperList, removeFolderItemWrapperList);
                        // Keeps a selection loss from the direct delete even if the old-path check
                        // returns false. Each of the two checks can set it.
                        if (isSelectLost == false)
                        {
                            isSelectLost = ret;
                        }
                    }
                    else if (find == false && i_data.IsGotItem == true)
                    {
                        // A rename is applied only when the old entry and the new item are the
                        // same kind, file to file or folder to folder. Otherwise the item is
                        // handled like a new one in the create branch.
                        CDtFileItemWrapper targetOldFileItemWrapper = targetOldItemWrapper as CDtFileItemWrapper;
                        CDtFolderItemWrapper targetOldFolderItemWrapper = targetOldItemWrapper as CDtFolderItemWrapper;
                        if (targetOldItemWrapper != null)
                        {
                            if (fileItemWrapperCab != null && targetOldFileItemWrapper != null
                             || folderItemWrapperCab != null && targetOldFolderItemWrapper != null)
                            {
                                // The cached old file entry is updated in place, so the list keeps
                                // the same object. Its emphasis and selected extended properties
                                // are first copied onto the new wrapper. Those properties are
                                // annotation-type text and two specific named items.
                                if(targetOldFileItemWrapper != null)
                                {
                                    // update handling rename
                                    fileItemWrapperCab.SetEmphasis(targetOldFileItemWrapper.GetEmphasis());
                                    // Each copied property is cloned without its value, and then
                                    // the old value is set on the clone.
                                    foreach (var extednsionPropertie in targetOldFileItemWrapper.ExtendProperties)
                                    {
                                        if (DtTextType.Annotation.Equals(extednsionPropertie.TextType))
                                        {
                                            CDtItemProperty renameExtensions = extednsionPropertie.CloneExceptValue();
                                            renameExtensions.Value = extednsionPropertie.Value;
                                            fileItemWrapperCab.ExtendProperties.Add(renameExtensions);
                                        }
                                        else if ("Selnevel.elroVo.HasAnnotation".Equals(extednsionPropertie.Item))
                                        {
                                            CDtItemProperty renameExtensions = extednsionPropertie.CloneExceptValue();
                                            renameExtensions.Value = extednsionPropertie.Value;
                                            fileItemWrapperCab.ExtendProperties.Add(renameExtensions);
                                        }
                                        else if ("Selnevel.elroVo.TotalPages".Equals(extednsionPropertie.Item))
                                        {
                                            CDtItemProperty renameExtensions = extednsionPropertie.CloneExceptValue();
                                            renameExtensions.Value = extednsionPropertie.Value;
                                            fileItemWrapperCab.ExtendProperties.Add(renameExtensions);
                                        }
                                    }
                                    // A wrapper built from the old address is queued in
                                    // unchangedFileItemWrapperList. After the UI update, the cache
                                    // file kept under the old name is deleted.
                                    CDtFileItemWrapper oldFileItemWrapperCab = CDtFileItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFileItem(targetOldFileItemWrapper.Address));
                                    unchangedFileItemWrapperList.Add(oldFileItemWrapperCab);
                                    targetOldFileItemWrapper.UpdateData(fileItemWrapperCab);
                                    updateItemWrapperList.Add(targetOldFileItemWrapper);
                                    updateList.Add(targetOldFileItemWrapper.Address);
                                    // removeList receives the in-place entry's address, read after
                                    // UpdateData, and the address built from the old path. It is
                                    // sent only when both ForcePreview and ForceRename are set.
                                    removeList.Add(targetOldFileItemWrapper.Address);
                                    removeList.Add(oldFileItemWrapperCab.Address);
                                    isUpdate = true;
                                    previewFileItemWrapper = getRepreviewFileItemWrapper(i_data, cabinetData, lastItemInfoWrapper, autoUpdateType, fileItemWrapperCab);
                                }
                                else if (targetOldFolderItemWrapper != null)
                                {
                                    // update handling rename
                                    targetOldFolderItemWrapper.UpdateData(folderItemWrapperCab);
                                    // The old folder entry is updated in place, but the update
                                    // list receives the new wrapper.
                                    updateFolderItemWrapperList.Add(folderItemWrapperCab);
                                    isUpdate = true;
                                }
                            }
                            else
                            {
                                if (fileItemWrapperCab != null || folderItemWrapperCab != null)
                                {
                                    // Loads the limit lazily if SetEvent has not set it. For
                                    // example, with a limit of 1000 and 1000 cached entries, the
                                    // new item is dropped. The method then returns before the UI
                                    // action, so nothing else queued so far is applied.
                                    if (this.m_totalMaxCount == 0)
                                    {
                                        this.m_totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
                                    }

                                    // MethodGetItemListTotalMaxCount 以上のファイル数がある場合は追加しないで終了
                                    if (this.m_totalMaxCount <= beforeViewItemInfoList.Count)
                                    {
                                        return;
                                    }

                                    // 大文字小文字を除いて同名のファイル・フォルダがあるなら処理しない
                                    if (findCaseSensitive == true)
                                    {
                                        return;
                                    }

                                    // create handling
                                    if (fileItemWrapperCab != null)
                                    {
                                        addItemWrapperList.Add(fileItemWrapperCab);
                                        addList.Add(fileItemWrapperCab.Address);
                                        isAddRemove = true;
                                    }
                                    else if (folderItemWrapperCab != null)
                                    {
                                        addFolderItemWrapperList.Add(folderItemWrapperCab);
                                        isAddRemove = true;
                                    }
                                }
                            }
                        }
                        else if (fileItemWrapperCab != null || folderItemWrapperCab != null)
                        {
                            if (this.m_totalMaxCount == 0)
                            {
                                this.m_totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
                            }

                            // MethodGetItemListTotalMaxCount 以上のファイル数がある場合は追加しないで終了
                            if (this.m_totalMaxCount <= beforeViewItemInfoList.Count)
                            {
                                return;
                            }

                            // 大文字小文字を除いて同名のファイル・フォルダがあるなら処理しない
                            if (findCaseSensitive == true)
                            {
                                return;
                            }

                            // create handling
                            if (fileItemWrapperCab != null)
                            {
                                addItemWrapperList.Add(fileItemWrapperCab);
                                addList.Add(fileItemWrapperCab.Address);
                                isAddRemove = true;
                            }
                            else if (folderItemWrapperCab != null)
                            {
                                addFolderItemWrapperList.Add(folderItemWrapperCab);
                                isAddRemove = true;
                            }
                        }
                    }
                    else if (find == false && i_data.IsGotItem == false)
                    {
                        // Only the old-path entry is checked. It is removed if the cabinet no
                        // longer has it.
                        isSelectLost = updateBrowserWindowOldFile(
                            directoryItemViewModel
                            , targetOldItemWrapper, lastItemInfoWrapper
                            , ref isAddRemove
                            , removeItemWrapperList, removeFolderItemWrapperList);
                    }
                }

                // Collects every change to the cache and the UI in one action run through
                // Agent.Invoke. The closure captures the work lists, so they must be complete
                // before this point. The order inside is: removals, file updates with re-preview,
                // folder updates, additions, tree re-sort, thumbnails and properties, pane focus.
                Action action = new Action(
                    delegate ()
                    {
                        if (0 < removeItemWrapperList.Count)
                        {
                            directoryItemViewModel.CacheItems.RemoveFileInfos(removeItemWrapperList);
                        }

                        if (0 < removeFolderItemWrapperList.Count)
                        {
                            directoryItemViewModel.CacheItems.RemoveSubFolderInfos(removeFolderItemWrapperList);
                        }

                        // The block is entered for ForcePreview even with nothing updated, so a
                        // forced re-preview can still run.
                        if (0 < updateItemWrapperList.Count || i_data.ForcePreview == true)
                        {
                            if (directoryItemViewModel != null && 0 < updateItemWrapperList.Count)
                            {
                                directoryItemViewModel.CacheItems.UpdateFileInfos(updateItemWrapperList);
                            }

                            if (previewFileItemWrapper != null)
                            {
                                // Re-preview applies only in the main browser, and only when the
                                // main window is showing this same item. The running preview is
                                // cancelled and a new download command is pushed.
                                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                                {
                                    // 自動プレビュー
                                    IDtViewItemInfo previewItem = LogicViewModel.Agent.PreviewHelper.GetPreviewItem(DtPreviewWindow.MainWindow, false);
                                    if (previewFileItemWrapper.EqualsItem(previewItem))
                                    {
                                        // プレビューをキャンセルして再ダウンロード
                                        CDtPreviewCommon.CancelPreview(
                                            LogicViewModel
                                            , LogicViewModel.Agent
                                            , DtPreviewCancelType.PREVIEW_CANCEL_PROPERTY
                                            , DtPreviewWindow.MainWindow);
                                        CDtCabinetCommandUtility.PushPreviewDownloadCommand(
                                            LogicViewModel
                                            , CommandParameter
                                            , DtPreviewWindow.MainWindow);
                                    }
                                }
                            }
                        }

                        if (0 < updateFolderItemWrapperList.Count)
                        {
                            directoryItemViewModel.CacheItems.UpdateSubFolderInfos(updateFolderItemWrapperList);
                        }

                        if (0 < addItemWrapperList.Count)
                        {
                            directoryItemViewModel.CacheItems.AddFileInfos(addItemWrapperList);
                        }

                        if (0 < addFolderItemWrapperList.Count)
                        {
                            // No result object is collected from adding folders. A null is passed
                            // in.
                            CDtResultData resultData = null;
                            directoryItemViewModel.CacheItems.AddSubFolderInfos(addFolderItemWrapperList, resultData);
                        }

                        // Adding or removing entries disturbs the name and sort order of the
                        // navigation tree, so the tree is put back into its default sort.
                        if (isAddRemove == true)
                        {
                            // create,remove 発生 左ペイン、、、名前順、ソート順、が壊れるので、再ソートが必要
                            UpdateTreeViewItemItemsSourceProperty(directoryItemViewModel);
                        }

                        if (true == isUpdate)
                        {
                            // Thumbnails are not queued in search lists. Elsewhere, one is queued
                            // only when the entry found by exact path also appears in an update
                            // list.
                            if (DtFileListType.Search.Equals(LogicViewModel.Agent.Browser.Status.FileListData.FileListType) == false)
                            {
                                bool find2 = false;
                                foreach (IDtViewItemInfo info in updateItemWrapperList)
                                {
                                    CDtFileItemWrapper fileWrapper = info as CDtFileItemWrapper;
                                    if (fileWrapper != null && fileWrapper.EqualsItem(targetItemWrapper) == true)
                                    {
                                        find2 = true;
                                        break;
                                    }
                                    continue;
                                }
                                foreach (IDtViewItemInfo info in updateFolderItemWrapperList)
                                {
                                    CDtFolderItemWrapper folderWrapper = info as CDtFolderItemWrapper;
                                    if (folderWrapper != null && folderWrapper.EqualsItem(targetItemWrapper) == true)
                                    {
                                        find2 = true;
                                        break;
                                    }
                                    continue;
                                }

                                if (find2 == true)
                                {
                                    // Queues a thumbnail for the cached entry, not for the new
                                    // wrapper. It uses the file list's current parent node and
                                    // list type.
                                    LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(targetItemWrapper
                                       , this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode
                                       , this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
                                }
                            }
                            // The property pane is refreshed on any update, search lists included.
                            UpdatePropertyPane();
                        }

                        // 非アクティブになっている Browser
                        CDtUIAgent targetAgentType = null;
                        // Only the main browser looks for a search browser. A visible,
                        // non-minimized search browser keeps focus from being moved back.
                        if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                        {
                            // ServiceAgent
                            targetAgentType = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                        }

                        bool isOtherBrowserWindow = false;
                        if (targetAgentType != null && targetAgentType.Browser.WindowState != WindowState.Minimized)
                        {
                            isOtherBrowserWindow = true;
                        }

                        // Focus returns to the file list only when the selected entry was removed,
                        // the file list had focus, and no other browser window is showing.
                        if (isSelectLost && isFileListViewPaneFocused && isOtherBrowserWindow == false)
                        {
                            // ファイルリストにフォーカスがあてられていた場合、
                            // ファイルリストペインをカレントペインに設定する。
                            CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                        }
                    });

                // 待たせずにUIスレッドを実行（Dispatch)
                LogicViewModel.Agent.Invoke(action);

                // Cache-file cleanup runs after the Invoke call on this thread. The cabinet's own
                // removal is used when there is one, and the shared utility when cabinetData is
                // null.
                if (removeItemWrapperList.Count > 0)
                {
                    if (cabinetData == null)
                    {
                        CDtCabinetFileCacheUtility.RemoveCacheFileFolder(removeItemWrapperList);
                    }
                    else
                    {
                        cabinetData.RemoveCacheFileFolder(removeItemWrapperList);
                    }
                }

                if (removeFolderItemWrapperList.Count > 0)
                {
                    if (cabinetData == null)
                    {
                        CDtCabinetFileCacheUtility.RemoveCacheFileFolder(removeFolderItemWrapperList);
                    }
                    else
                    {
                        cabinetData.RemoveCacheFileFolder(removeFolderItemWrapperList);
                    }
                }

                // Holds the old-name wrappers of renamed files, so the cache stored under the
                // previous name is removed as well.
                if (unchangedFileItemWrapperList.Count > 0)
                {
                    if (cabinetData == null)
                    {
                        CDtCabinetFileCacheUtility.RemoveCacheFileFolder(unchangedFileItemWrapperList);
                    }
                    else
                    {
                        cabinetData.RemoveCacheFileFolder(unchangedFileItemWrapperList);
                    }
                }

                // Monitor windows are notified only when ForcePreview is set. ForceRename decides
                // whether they get updated and added addresses, or renamed addresses.
                if (i_data.ForcePreview)
                {
                    if (i_data.ForceRename == false)
                    {
                        if (updateList.Count > 0)
                        {
                            // サブウィンドウにも通知
                            CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                                LogicViewModel, CommandParameter.BrowserType, updateList, DtNewArrivalUpdateDataTypes.Updated);
                        }
                        if (addList.Count > 0)
                        {
                            // サブウィンドウにも通知
                            CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                                LogicViewModel, CommandParameter.BrowserType, addList, DtNewArrivalUpdateDataTypes.Add);
                        }
                    }
                    else
                    {
                        if (removeList.Count > 0)
                        {
                            // サブウィンドウにも通知
                            CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                                LogicViewModel, CommandParameter.BrowserType, removeList, DtNewArrivalUpdateDataTypes.UpdateDocumentName);
                        }
                    }
                }
            }
            finally
            {
                // Logs the update type on every exit, including early returns. Exceptions are not
                // caught in this method and go on to its caller.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("UpdateBrowserWindow"), "Result = {0}", i_data.UpdateType);
            }
        }
        #endregion

        #region static private methods
        /// <summary>
        /// Decides whether the changed file must be previewed again. The file must be the single
        /// selection, with its location matched ignoring case. The cabinet must allow it: not
        /// direct reference, location sharing, or a forced preview. Otherwise the method returns
        /// null.
        /// </summary>
        private static CDtFileItemWrapper getRepreviewFileItemWrapper(CDtViewMonitorAcquireData i_data, CDtCabinet i_cabinet, IDtViewItemInfo i_selectedViewItemInfo, DtAutoUpdateType i_autoUpdateType, CDtFileItemWrapper i_fileItemWrapper)
        {
            CDtFileItemWrapper previewViewItem = null;
            if (i_selectedViewItemInfo != null)
            {
                // A directly referenced cabinet without location sharing is skipped unless the
                // preview is forced.
                if (i_cabinet.FileDirectReference == false || i_cabinet.AcceptLocationSharing || i_data.ForcePreview)
                {
                    CDtFileItemWrapper previewItemWrapper = i_selectedViewItemInfo as CDtFileItemWrapper;
                    if (previewItemWrapper != null && previewItemWrapper.FileItem.Location.Equals(i_fileItemWrapper.FileItem.Location, StringComparison.OrdinalIgnoreCase))
                    {
                        // プレビュー選択中のファイルに対する処理のとき
                        bool canPreviewDownload = CDtPreviewCommon.CanPreviewDownload(i_cabinet);
                        if (i_data.ForcePreview)
                        {
                            // A forced preview during a preview-download auto update happens only
                            // when a cached copy exists and differs in modified time or size. Any
                            // other forced preview always happens.
                            if (i_autoUpdateType == DtAutoUpdateType.PreviewDownload)
                            {
                                if (i_cabinet.FileDirectReference == false || i_cabinet.AcceptLocationSharing)
                                {
                                    // The cache lookup uses the file location, the cabinet's
                                    // IsThereforeLibrary flag and the cabinet address.
                                    CDtFileCacheData cacheData = CDtFileCacheManager.GetFileCacheData(i_fileItemWrapper.FileItem.Location, i_cabinet.IsThereforeLibrary, i_cabinet.Address);
                                    if (cacheData.IsFileCached && !cacheData.EqualModifiedAndSize(i_fileItemWrapper.FileItem) == true)
                                    {
                                        previewViewItem = i_fileItemWrapper;
                                    }
                                }
                            }
                            else
                            {
                                previewViewItem = i_fileItemWrapper;
                            }
                        }
                        else if (canPreviewDownload && CDtUpdateItemBusinessWorkerCommon.IsPreviewAutoUpload(i_cabinet, i_fileItemWrapper))
                        {
                            previewViewItem = i_fileItemWrapper;
                        }
                    }
                }
            }

            return previewViewItem;
        }

        /// <summary>
        /// SetEvent
        /// </summary>
        /// <param name="i_argument"></param>
        /// <returns></returns>
        protected virtual CDtResultData SetEvent(object i_argument)
        {
            // Returned as created when setup succeeds. Each failure path below sets Result to
            // Cancel.
            CDtResultData resultData = new CDtResultData();

            try
            {
                // イベントモニター設定
                bool isEventMonitor = CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor;
                // With event monitoring turned off in the system settings, no watcher is added and
                // the call is cancelled.
                if (isEventMonitor == false)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // Any argument that is not an object[] is rejected with Cancel and an error log.
                object[] args = i_argument as object[];
                if (args == null)
                {
                    resultData.Result = DtResultType.Cancel;
                    CDtDefines.Logger.LogError("args == null");
                    return resultData;
                }

                // Stored on the base before the null check. A later OnChanged or
                // UpdateBrowserWindow reads whatever was stored last.
                LogicViewModel = args[0] as CDtLogicViewModel;
                if (LogicViewModel == null)
                {
                    resultData.Result = DtResultType.Cancel;
                    CDtDefines.Logger.LogError("LogicViewModel == null");
                    return resultData;
                }

                // Only a two-element array sets the node, the plug-in data manager, the limit and
                // the watcher. A one-element array sets just LogicViewModel and returns the
                // default result.
                if (args.Length == 2)
                {
                    this.m_directoryItemViewModel = args[1] as CDtTreeItemViewModel;
                    CabinetPlugInDataManager = LogicViewModel.CabinetPlugInDataManager;
                    this.m_totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;

                    // If args[1] is not a tree node, the field is null. The resulting exception
                    // reaches the general catch and yields Cancel.
                    CDtCabinet cabinet = this.m_directoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
                    if (cabinet != null && cabinet.CabinetCapability != null && cabinet.CabinetCapability.CanFileSystemWatcher)
                    {
                        // FileSystemWatcherの監視対象フォルダを追加
                        cabinet.AddFileSystemWatcher(this.m_directoryItemViewModel.ViewItem.Address,
                            NotifyFilters.FileName
                          | NotifyFilters.DirectoryName,
                            new EventHandler<CDtFileSystemEventArgs>(OnChanged));
                    }
                }
            }
            catch (InvalidCastException ex)
            {
                // Every handler logs the exception. Most set Cancel and attach message data looked
                // up by the exception's return code. A cast failure marks Error without any
                // message.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorType = DtResultErrorType.Error;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Out of memory is handled entirely by the shared helper, which gets the node and
                // the view model. Result is not set here.
                CDtMessageDataCommon.SetOutOfMemoryMessage(resultData
                    , m_directoryItemViewModel, LogicViewModel, 3);
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_ADR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                // For access, credential, not-found and license failures, the message id is chosen
                // by a helper from the node and the exception.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(
                        this.m_directoryItemViewModel, ex), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtCredentialException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(
                        this.m_directoryItemViewModel, ex), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(
                        this.m_directoryItemViewModel, ex), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtInvalidLicenseException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(
                        this.m_directoryItemViewModel, ex), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtResourceThresholdException ex)
            {
                // ユーザーの権限で可能なドキュメント作成に関する制限値超過例外
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (Exception ex)
            {
                // The fallback for any other exception uses a fixed message id and a fixed
                // error-code key instead of a return code.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }

            return resultData;
        }

        /// <summary>
        /// UpdateTreeViewItemItemsSourceProperty
        /// </summary>
        /// <param name="i_treeItemViewModel"></param>
        protected void UpdateTreeViewItemItemsSourceProperty(CDtTreeItemViewModel i_treeItemViewModel)
        {
            // Needs both a node and the plug-in data manager. Otherwise it does nothing.
            if (i_treeItemViewModel != null && CabinetPlugInDataManager != null)
            {
                // すべてのサブフォルダをソートのデフォルトの状態にする。
                CDtItemSortCommon.DisableCustomSort(
                    this.LogicViewModel.Agent,
                    i_treeItemViewModel,
                    i_treeItemViewModel.ChildNodes.ViewItemInfoList);

                // Passing a null comparer leaves the file list comparison to the update helper.
                // The tree converter receives the current list-view sort comparer.
                IDtFileListComparer comparer = null;
                CDtTreeItemViewModelExtension.Update(
                    this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode
                    , this.LogicViewModel.Agent.NavigationHelper
                    , new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(
                        CabinetPlugInDataManager, this.LogicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer)
                    , new CDtViewItemInfoToFileListViewPaneListViewItemConverter()
                    , comparer);
            }
        }

        /// <summary>
        /// UpdatePropertyPane
        /// </summary>
        protected virtual void UpdatePropertyPane()
        {
            // Refreshes only when at least one file-list item is selected and the plug-in data
            // manager exists.
            IList items = this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems;
            if (items != null && items.Count != 0)
            {
                // By De Morgan, the refresh is skipped only when the history tab is selected and
                // the property pane is current.
                if (CabinetPlugInDataManager != null
                    && (!DtTabId.History.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab)
                    || !DtPaneType.Property.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane)))
                {
                    CabinetPlugInDataManager.PropertyItemsSelector.UpdatePropertyPaneData();
                }
            }
            // else ファイルリストにチェックが無い場合は更新しない
        }

        /// <summary>
        /// Checks whether the entry under a rename's old path still exists, by asking the root for
        /// it. Only CDtItemNotFoundException counts as gone. Other CIwException errors are logged
        /// and the entry is kept. The method returns whether the gone entry was the selected one. A
        /// null old entry leaves everything unchanged and returns false.
        /// </summary>
        private static bool updateBrowserWindowOldFile(
            CDtTreeItemViewModel i_directoryItemViewModel, IDtViewItemInfo i_oldViewItemInfo, IDtViewItemInfo i_selectedItemInfo
            , ref bool io_isAddRemove, IList<IDtViewItemInfo> i_removeItemWrapperList, IList<IDtViewItemInfo> i_removeFolderItemWrapperList)
        {
            bool isSelectLost = false;
            bool getItemResult = true;
            CDtFileItemWrapper oldFileItemWrapper = i_oldViewItemInfo as CDtFileItemWrapper;
            CDtFolderItemWrapper oldFolderItemWrapper = i_oldViewItemInfo as CDtFolderItemWrapper;
            CDtCabinet cabinetData = i_directoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
            // The root is the root node's item if it implements IDtRootItemInfo. Otherwise the
            // cabinet is used.
            IDtRootItemInfo logicalRoot = i_directoryItemViewModel.RootNode.ViewItem as IDtRootItemInfo;
            if (oldFileItemWrapper != null)
            {
                if (logicalRoot == null)
                {
                    logicalRoot = cabinetData;
                }

                try
                {
                    // The returned item is ignored. Only whether the call throws matters.
                    logicalRoot.GetItem(null, null, oldFileItemWrapper.Item);
                }
                catch (CDtItemNotFoundException)
                {
                    getItemResult = false;
                }
                catch (CIwException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                if (getItemResult == false)
                {
                    if (i_selectedItemInfo != null && oldFileItemWrapper.EqualsItem(i_selectedItemInfo))
                    {
                        isSelectLost = true;
                    }
                    i_removeItemWrapperList.Add(oldFileItemWrapper);
                    // The flag is only ever set here, never cleared, so a true value from the
                    // caller survives.
                    io_isAddRemove = true;
                }
            }
            else if (oldFolderItemWrapper != null)
            {
                if (logicalRoot == null)
                {
                    logicalRoot = cabinetData;
                }

                try
                {
                    logicalRoot.GetItem(null, null, oldFolderItemWrapper.Item);
                }
                catch (CDtItemNotFoundException)
                {
                    getItemResult = false;
                }
                catch (CIwException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                if (getItemResult == false)
                {
                    if (i_selectedItemInfo != null && oldFolderItemWrapper.EqualsItem(i_selectedItemInfo) == true)
                    {
                        isSelectLost = true;
                    }
                    i_removeFolderItemWrapperList.Add(oldFolderItemWrapper);
                    io_isAddRemove = true;
                }
            }

            return isSelectLost;
        }

        /// <summary>
        /// Builds the wrapper for a file acquired in this folder. Emphasis is false unless the
        /// folder is an enabled monitoring target.
        /// </summary>
        private static CDtFileItemWrapper createFileItemWrapper(CDtTreeItemViewModel i_directoryItemViewModel, CDtItem i_item, CDtThumbnailsRequest i_thumbnailsRequest)
        {
            IDtMonitorTargetViewItem monitorTargetViewItem = i_directoryItemViewModel.ViewItem as IDtMonitorTargetViewItem;
            CDtCabinet cabinetData = i_directoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
            bool isEmphasize = false;
            if (monitorTargetViewItem != null
             && monitorTargetViewItem.IsEnabledMonitoringFolder == true)
            {
                isEmphasize = true; // 監視対象フォルダ直下のファイルは強調表示
                try
                {
                    // Refines the default of true for the file's leaf name. If this throws
                    // CIwException, the default true stays.
                    isEmphasize = CDtMonitorTargetCommon.IsEmphasisFile(
                        monitorTargetViewItem.MonitorTargetLocation, i_item.FileLeafName);
                }
                catch (CIwException)
                {
                }
            }

            return CDtFileItemWrapper.CreateInstance(i_item as CDtFileItem, i_thumbnailsRequest, cabinetData, isEmphasize);
        }

        /// <summary>
        /// Compares the item's parent path with the folder path, ignoring case.
        /// </summary>
        private static bool isCurrentItem(CDtItem i_item, string i_currentFolderPath)
        {
            bool isCurrentItem = false;
            try
            {
                // Strips a trailing separator and cuts at the last "/". Both sides go through
                // ConcatSeparator so their endings match. For example, ".../A/b.txt" gives
                // ".../A". A location with no "/" makes Substring throw, which is logged and
                // returns false.
                string itemLocation
                    = CDtBrowserPathUtility.RemoveLastSeparator(i_item.Location);
                int pos
                    = itemLocation.LastIndexOf("/", StringComparison.OrdinalIgnoreCase);
                string parentItemPath
                    = CDtBrowserPathUtility.ConcatSeparator(itemLocation.Substring(0, pos));
                string currentFolderPath
                    = CDtBrowserPathUtility.ConcatSeparator(i_currentFolderPath);
                if (parentItemPath.Equals(currentFolderPath, StringComparison.OrdinalIgnoreCase) == true)
                {
                    isCurrentItem = true;
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            return isCurrentItem;
        }

        /// <summary>
        /// Handler for an overflow. It reloads the whole folder by running a fresh list worker
        /// synchronously, with the same view model and node. This method only logs a failed or
        /// cancelled reload.
        /// </summary>
        private void updateGetItemList(CDtViewMonitorAcquireData i_data)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("updateGetItemList"), null);

                CDtCabinetUpdateItemListBusinessWorker businessWorker = getCabinetUpdateItemListBusinessWorker();
                object[] args = new object[2];
                args[0] = this.LogicViewModel;
                args[1] = this.m_directoryItemViewModel;

                CDtResultData resultData = businessWorker.RunWorkerSync(args) as CDtResultData;

                if (resultData.Result == DtResultType.Failure)
                {
                    CDtDefines.Logger.LogError("UpdateItemList Error");
                    CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "Address = {0}", this.m_directoryItemViewModel.ViewItem.Address);
                }
                else if (resultData.Result == DtResultType.Cancel)
                {
                    CDtDefines.Logger.LogError("UpdateItemList Cancel");
                    CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "Address = {0}", this.m_directoryItemViewModel.ViewItem.Address);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("updateGetItemList"), "UpdateType = {0}", i_data.UpdateType);
            }
        }

        /// <summary>
        /// A new worker each time, so no state is shared between reloads.
        /// </summary>
        private static CDtCabinetUpdateItemListBusinessWorker getCabinetUpdateItemListBusinessWorker()
        {
            return new CDtCabinetUpdateItemListBusinessWorker();
        }

        /// <summary>
        /// DoUpdateItemListWorkEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DoUpdateItemListWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // e.Result is set in finally, so it is filled even if SetEvent throws. Without event
            // args, only the default result is logged.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("DoUpdateItemListWorkEventHandler"), null);
                if (e != null)
                {
                    resultData = SetEvent(e.Argument);
                }
            }
            finally
            {
                if (e != null)
                {
                    e.Result = resultData;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("DoUpdateItemListWorkEventHandler"), "Result = {0}", resultData.Result);
            }
        }
        #endregion

        #region protected method
        /// <summary>
        /// OnChanged
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        [System.CLSCompliant(false)]
        protected void OnChanged(object source, CDtFileSystemEventArgs e)
        {
            // Exceptions are logged and kept inside the handler.
            try
            {
                if (e == null)
                {
                    CDtDefines.Logger.LogError("OnChanged e=null source:{0}", source);
                    return;
                }

                WatcherChangeTypes wct = e.ChangeType;
                CDtDefines.Logger.LogComment(
                    CDtLogLevel.Inside,
                    "Browser OnChanged "
                    + "[WatcherChangeTypes:{0}] "
                    + "[Name:{1}] [OldName:{2}]",
                    wct, e.Name, e.OldName);
                DtUpdateType updateType = DtUpdateType.None;
                // Any other change type, such as a combination of flags, is ignored.
                switch (wct)
                {
                    case WatcherChangeTypes.Created:
                        updateType = DtUpdateType.Create;
                        break;
                    case WatcherChangeTypes.Changed:
                        updateType = DtUpdateType.Change;
                        break;
                    case WatcherChangeTypes.Deleted:
                        updateType = DtUpdateType.Delete;
                        break;
                    case WatcherChangeTypes.Renamed:
                        updateType = DtUpdateType.Renamed;
                        break;
                    // WatcherChangeTypes.All is handled as a buffer overflow.
                    case WatcherChangeTypes.All:
                        updateType = DtUpdateType.Overflow; // 再取得したものでリストを更新
                        break;
                    default:
                        return;
                }

                // The item is built from the path alone. For a delete it describes a path that no
                // longer exists, and the acquisition later reports it as not got.
                CDtItem item = CDtCommonDataUtility.CreateItem(e.FullPath);
                if (item != null)
                {
                    CDtViewMonitorAcquireManager manager = LogicViewModel.ViewMonitorManager.ViewMonitorAcquireManager;
                    // Thumbnails are not requested for monitor acquisitions. The property is
                    // shared with later requests.
                    ThumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;
                    string oldFilePath = string.Empty;
                    CDtViewMonitorAcquireData data = null;
                    if (DtUpdateType.Renamed.Equals(updateType))
                    {
                        oldFilePath = e.OldFullPath;
                    }
                    else if (DtUpdateType.Overflow.Equals(updateType))
                    {
                        // Pending per-item requests are dropped, because the full reload covers
                        // them.
                        manager.ClearQueue();
                        data = new CDtViewMonitorAcquireData(m_directoryItemViewModel, CDtCabinetUtility.GetViewMonitorItemData, this.updateGetItemList, item, ThumbnailsRequest, updateType);
                        manager.PushRequestQueue(data);
                        return;
                    }

                    // Outside renames, oldFilePath stays empty, which UpdateBrowserWindow treats
                    // as having no old entry.
                    data = new CDtViewMonitorAcquireData(m_directoryItemViewModel, CDtCabinetUtility.GetViewMonitorItemData, this.UpdateBrowserWindow, item, ThumbnailsRequest, updateType, oldFilePath);
                    manager.PushRequestQueue(data);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
        #endregion
    }
}
