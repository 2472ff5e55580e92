/*
 * Static helpers that cabinet commands use for the file list. They map selected cabinet items to
 * the file list's view items and select them, pick a thumbnail request for the current display
 * type, and show the messages of an operation result. They also check whether a cabinet's
 * extension properties define the current sort key. GetSelectFileListViewPaneItems returns a
 * Collection, which is the exact type SelectFileListViewPaneItems requires, so the output of the
 * first can be passed straight to the second. Each method works only on the agent, view model and
 * arguments it is given.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;

    /// <summary>
    /// Cabinet Action command utilities
    /// </summary>
    public static class CDtCabinetActionCommandUtility
    {
        /// <summary>
        /// ファイルリストのアイテムを取得する
        /// </summary>
        /// <param name="i_selectItemList">選択するアイテム</param>
        /// <param name="i_logicViewModel">Logic viewmodel</param>
        /// <returns>ファイルリストViewModelのアイテム</returns>
        [CLSCompliant(false)]
        public static IList<IDtViewItemInfo> GetSelectFileListViewPaneItems(IList<CDtItem> i_selectItemList, CDtLogicViewModel i_logicViewModel)
        {
            // 引数のチェック
            if (i_selectItemList == null)
            {
                // A null argument is passed to ValidateArgument, in the same way as in the command
                // base constructor.
                i_selectItemList = CDtBrowserUtility.ValidateArgument<IList<CDtItem>>(i_selectItemList, "i_selectItemList");
            }
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // 出力引数の作成
            Collection<IDtViewItemInfo> fileListViewPaneListViewItem = new Collection<IDtViewItemInfo>();

            // 対象アイテムをファイルリストから取得
            foreach (IDtViewItemInfo viewPaneItem in i_logicViewModel.Agent.Browser.Status.FileListItems)
            {
                // Every file list item is compared with every selected item, so the result follows
                // file list order, and a view item matching two selected entries is added twice.
                foreach (CDtItem selectItem in i_selectItemList)
                {
                    // キャビネットパスで対象を検索する
                    if (viewPaneItem.EqualsLocation(selectItem.Location, StringComparison.OrdinalIgnoreCase))
                    {
                        // 種類のチェック
                        if (viewPaneItem is CDtFileItemWrapper)
                        {
                            // Locations are compared ignoring case. A file wrapper matches only a
                            // FILE item and a folder wrapper only a FOLDER item, so a file and a
                            // folder at the same path never match each other; any other wrapper
                            // type is never returned.
                            if (!selectItem.FileType.Equals(DtItemType.FILE))
                            {
                                continue;
                            }
                        }
                        else if (viewPaneItem is CDtFolderItemWrapper)
                        {
                            if (!selectItem.FileType.Equals(DtItemType.FOLDER))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }

                        // ファイルリストのビューアイテムリストに加える
                        fileListViewPaneListViewItem.Add(viewPaneItem);
                    }
                }
            }

            // Returned as a Collection, which is the type SelectFileListViewPaneItems accepts.
            return fileListViewPaneListViewItem;
        }

        /// <summary>
        /// ファイルリストのビューの選択を行う
        /// </summary>
        /// <param name="i_selectFileListViewPaneItems">Select file list view pane items.</param>
        /// <param name="i_agent">Agent</param>
        public static void SelectFileListViewPaneItems(IList<IDtViewItemInfo> i_selectFileListViewPaneItems, CDtUIAgent i_agent)
        {
            // An IList that is not a Collection<IDtViewItemInfo>, such as a List<T>, makes the
            // method return without touching the selection or the current pane.
            Collection<IDtViewItemInfo> selectItems = i_selectFileListViewPaneItems as Collection<IDtViewItemInfo>;
            if (i_agent == null || selectItems == null)
            {
                return;
            }

            // Both branches clear the existing selection and move focus to the file list; only a
            // non-empty list selects new items, so an empty one just deselects everything.
            if (i_selectFileListViewPaneItems != null
                && i_selectFileListViewPaneItems.Count > 0)
            {
                // 対象の選択情報を反映
                CDtLogicViewModelUtility.UnselectAllFileList(i_agent.Browser);
                i_agent.Browser.Status.SetSelectedFileItems(selectItems);
                CDtLogicViewModelUtility.SetCurrentPane(i_agent, DtPaneType.FileList);
            }
            else
            {
                CDtLogicViewModelUtility.UnselectAllFileList(i_agent.Browser);
                CDtLogicViewModelUtility.SetCurrentPane(i_agent, DtPaneType.FileList);
            }
        }

        /// <summary>
        /// Sets the value of the thumbnail request.
        /// </summary>
        /// <param name="i_agent">The logic view model.</param>
        /// <returns>Thumbnail request</returns>
        [CLSCompliant(false)]
        public static CDtThumbnailsRequest SetThumbnailRequestValue(CDtUIAgent i_agent)
        {
            if (i_agent == null)
            {
                // A null agent goes through ValidateArgument before the browser status is read.
                i_agent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_agent, "i_agent");
            }

            // Reads the file list type as it is at the moment of the call.
            return GetThumbnailRequest(i_agent.Browser.Status.FileListData.FileListType);
        }

        /// <summary>
        /// Determines whether [is large file list] [the specified i_agent].
        /// </summary>
        /// <param name="i_fileListType">Thumbnail type</param>
        /// <returns>Thumbnail request</returns>
        [CLSCompliant(false)]
        public static CDtThumbnailsRequest GetThumbnailRequest(DtFileListType i_fileListType)
        {
            CDtThumbnailsRequest request = new CDtThumbnailsRequest();

            // フォルダサムネイルタイプ
            if (i_fileListType.Equals(DtFileListType.LargeIcon))
            {
                // Large, middle and small icon types map to the matching thumbnail presets; every
                // other display type gets the none request.
                request = CDtProtocolHandlerHelper.LargeThumbnailRequest;
            }
            else if (i_fileListType.Equals(DtFileListType.MiddleIcon))
            {
                request = CDtProtocolHandlerHelper.MiddleThumbnailRequest;
            }
            else if (i_fileListType.Equals(DtFileListType.SmallIcon))
            {
                request = CDtProtocolHandlerHelper.SmallThumbnailRequest;
            }
            else
            {
                request = CDtProtocolHandlerHelper.NoneThumbnailRequest;
            }

            return request;
        }

        /// <summary>
        /// Show message data
        /// </summary>
        /// <param name="i_window">i_window</param>
        /// <param name="i_resultData">i_resultData</param>
        public static void ShowMessageInformationData(Window i_window, CDtResultData i_resultData)
        {
            // Nothing is shown when there is no result or its message list is missing or empty.
            if (i_resultData == null
                || i_resultData.MessageInformationList == null
                || i_resultData.MessageInformationList.Count == 0)
            {
                return;
            }

            DtResultType result = i_resultData.Result;
            // Only the messages belonging to the overall result type are taken, so a filled
            // message list can still leave nothing to show.
            IList<CDtMessageInformation> messageList = i_resultData.GetdMessageInformationList(result);

            if (messageList == null || messageList.Count == 0)
            {
                // 表示するメッセージが無い場合
                return;
            }

            foreach (var messageInfo in messageList)
            {
                // The message boxes appear one after another, each owned by i_window, once per
                // message in list order.
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_window, messageInfo.MessageData);
            }
        }

        /// <summary>
        /// Checks if all items have properties if the cabinet is a web cabinet.
        /// </summary>
        /// <param name="i_logicViewModel">The target logic view model</param>
        /// <param name="i_selectedDirectoryItem">The current tree item</param>
        /// <returns>True if all items have the properties, false otherwise</returns>
        public static bool HasGotAllProperties(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_selectedDirectoryItem)
        {
            // Starts as true, so any case that does not prove a missing definition reports all
            // properties present, including a null view model or a directory with no cabinet root.
            bool hasGotAllProperties = true;
            // Default sort key, kept when the cabinet grid view manager returns no column layout.
            string sortKey = "Selnevel.elroVo.FileLeafName";
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtCabinetActionCommandUtility." + CIwLogger.GetMethodName(),
                    "Location={0}",
                    i_selectedDirectoryItem != null && i_selectedDirectoryItem.ViewItem != null ? i_selectedDirectoryItem.ViewItem.Address : "unknown");
                if (i_logicViewModel != null
                    && i_selectedDirectoryItem != null
                    && i_selectedDirectoryItem.LogicalRootNode != null)
                {
                    CDtCabinet targetCab = i_selectedDirectoryItem.LogicalRootNode.ViewItem as CDtCabinet;
                    if (targetCab != null)
                    {
                        // Cabinets that are disconnected, have no capability data or lack
                        // FileDirectReference need no check and return true; the finally block
                        // still logs the result.
                        if (!targetCab.IsConnected
                            || targetCab.CabinetCapability == null
                            || !targetCab.CabinetCapability.FileDirectReference)
                        {
                            return true;
                        }

                        // The sort key comes from the same column layout that the file list uses
                        // for this directory.
                        CDtColumnConfig columnConfig = i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(i_selectedDirectoryItem, i_logicViewModel);
                        if (columnConfig != null)
                        {
                            sortKey = columnConfig.SortKey;
                        }

                        CDtDefines.Logger.LogComment(1, "DT_LISTVIEWFORMAT.SortKey : {0} at {1}", sortKey, "CDtCabinetActionCommandUtility." + CIwLogger.GetMethodName());

                        // キャビネットの\haveProps.dat(拡張プロパティ)に拡張項目の定義があるか
                        if (targetCab.ExtensionProperties != null)
                        {
                            // For example, extension properties Title and Author with sort key
                            // "author" give true, because keys are compared ignoring case, while
                            // sort key Date gives false.
                            bool flagFound = false;
                            foreach (CDtItemProperty propInfo in targetCab.ExtensionProperties)
                            {
                                if (propInfo.Item.Equals(sortKey, StringComparison.OrdinalIgnoreCase))
                                {
                                    flagFound = true;
                                    break;
                                }
                            }

                            // A null or empty property list leaves the result true; only a
                            // non-empty list without the sort key gives false.
                            if (targetCab.ExtensionProperties.Count != 0 && !flagFound)
                            {
                                // haveProps.datはあるが、ソート項目の定義がない場合
                                hasGotAllProperties = false;
                            }
                        }
                    }
                }

                return hasGotAllProperties;
            }
            finally
            {
                // The log records the result together with the sort key that was actually
                // compared.
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetActionCommandUtility." + CIwLogger.GetMethodName(), "hasGotAllProperties={0}, sortKey={1}", hasGotAllProperties, sortKey);
            }
        }
    }
}
