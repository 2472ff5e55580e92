using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>キャビネットの名前変更コマンドファクトリクラス</summary>
    public class CDtRenameCommandManager : IDtCommandManager
    {
        #region プロパティ

        #region Public

        #region LogicViewModel

        /// <summary>Logic View Modelを取得・設定します。</summary>
        /// <value>Logic View Modelを設定します。</value>
        /// <returns>Logic View Modelを返します。</returns>
        public CDtLogicViewModel LogicViewModel { get; set; }

        #endregion LogicViewModel

        #endregion Public

        #endregion プロパティ

        #region メソッド

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        internal CDtRenameCommandManager()
        {

        }

        #endregion コンストラクタ

        #region Initialize

        /// <summary>コマンドマネージャを初期化する。</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            LogicViewModel = i_logicViewModel;
        }

        #endregion Initialize

        #region CanExecute

        /// <summary>コマンドが実行可能かどうかを問い合わせます。</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>このコマンドは処理可能かを返します。</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            bool? isValid = null;

            //Null判定
            if (i_commandParameter == null)
            {
                return null;
            }

            CDtCommandParameter<CDtRenameArgs> cabinetCommandParm = i_commandParameter as CDtCommandParameter<CDtRenameArgs>;

            if (DtCommandId.RenameStart.Equals(i_commandParameter.Id))
            {
                isValid = canExecuteItemRenameStartCommand(cabinetCommandParm);
            }
                //Rename（DoubleClick）
            else if ((DtCommandId.Rename.Equals(i_commandParameter.Id) || DtCommandId.RenameCancel.Equals(i_commandParameter.Id)))
            {
                isValid = canExecuteItemRenameCommand(cabinetCommandParm);
            }
            else
            {
                isValid = null;
            }

            return isValid;
        }

        #endregion CanExecute

        #region Execute

        /// <summary>コマンドを実行します。</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>コマンドの実行処理に成功した場合はTRUE、それ以外はFALSE。また処理が対象外の場合はNULLを返します。</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            bool? isValid = null;

            //Null判定
            if (i_commandParameter == null)
            {
                return null;
            }

            CDtCommandParameter<CDtRenameArgs> cabinetCommandParm = i_commandParameter as CDtCommandParameter<CDtRenameArgs>;

            if (DtCommandId.RenameStart.Equals(i_commandParameter.Id))
            {
                //Command execution.
                isValid = executeItemRenameStartCommand(cabinetCommandParm);
            }
                //Rename（DoubleClick）
            else if ((DtCommandId.Rename.Equals(i_commandParameter.Id) || DtCommandId.RenameCancel.Equals(i_commandParameter.Id)))
            {
                //Command execution.
                isValid = executeItemRenameCommand(cabinetCommandParm);
            }
            else
            {
                isValid = null;
            }

            return isValid;
        }

        #endregion Execute

        #region Cabinet Action Command Generation

        /// <summary>Get action command.</summary>
        /// <param name="i_actionCommandType">Action Command Type.</param>
        /// <param name="i_args">Args.</param>
        /// <returns>Action command.</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            return null;
        }

        #endregion Cabinet Action Command Generation

        #region GetSubCommandManager

        /// <summary>指定したサブコマンドマネージャを取得します。</summary>
        /// <param name="i_subCommandManagerType">Sub command manager type</param>
        /// <returns>
        /// cabinetコマンドマネージャ
        /// </returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            return null;
        }

        #endregion GetSubCommandManager
        
        #region Private method

        #region ItemRenameStart

        /// <summary>
        /// Rename開始コマンドの実行可否調査
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>TRUE：Renameコマンド開始可能, FALSE：Renameコマンド開始不可能</returns>
        private bool canExecuteItemRenameStartCommand(CDtCommandParameter<CDtRenameArgs> i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                return false;
            }

            IDtRenameInfo selectedRenameInfo = i_commandParameter.Args.TargetRenameItem;

            if (selectedRenameInfo == null || !selectedRenameInfo.CanRename)
            {
                return false;
            }

            if (!LogicViewModel.LogicStatus.CanNameEditMode)
            {
                return false;
            }

            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                return false;
            }

            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

            //If is search view.
            if (DtBrowserType.Search.Equals(agent.Browser.Type))
            {
                //Not correspondence processing by Search View or etc.
                if (!CDtSearchCheck.CanExecuteOnSearchWindow(LogicViewModel))
                {
                    return false;
                }

                Collection<IDtViewItemInfo> selectedItems = agent.Browser.Status.SelectedFileListItems;

                if (selectedItems != null && selectedItems.Count == 1)
                {
                    if (DtPaneType.FileList.Equals(agent.Browser.Status.CurrentPane)
                        || (i_commandParameter.TargetItems != null && i_commandParameter.TargetItems.Count > 0))
                    {
                        IDtRenameInfo renameInfo = selectedItems[0] as IDtRenameInfo;

                        CDtTreeItemViewModel navigationSelectedTreeItem = agent.Browser.Status.FileListData.ParentNode;
                        if (navigationSelectedTreeItem != null && navigationSelectedTreeItem.LogicalRootNode != null)
                        {
                            CDtCabinet searchCabinetItem = navigationSelectedTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                            if (searchCabinetItem != null)
                            {
                                //Can not edit cabinet name
                                if (!searchCabinetItem.CanEditNameProperty)
                                {
                                    return false;
                                }
                            }
                        }

                        return renameInfo.CanRename;
                    }
                }

                return false;
            }

            //Is selected item?
            IDtViewItemInfo selectedItem = null;

            if (i_commandParameter.TargetItems != null && i_commandParameter.TargetItems.Count == 1)
            {
                selectedItem = i_commandParameter.TargetItems[0];
            }

            CDtSearchConditionData i_searchConditionInfo = selectedItem as CDtSearchConditionData;

            IDtRenameInfo renameItem = selectedItem as IDtRenameInfo;

            CDtTreeItemViewModel navigationTreeItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(LogicViewModel.Agent);

            if (i_searchConditionInfo == null && navigationTreeItem != null)
            {
                CDtCabinet cabinet = selectedItem as CDtCabinet;
                if (cabinet != null)
                {
                    //Fax Library can not edit name.
                    if (cabinet.IsFaxLibrary)
                    {
                        return false;
                    }

                    return cabinet.CanRename;
                }

                //root item is Fax Library.
                if (selectedItem is CDtSearchItemWrapper
                    && !CDtFaxLibraryCommon.IsValidFaxLibLicense())
                {
                    return false;
                }

                //Can not edit cabinet name
                if (navigationTreeItem.LogicalRootNode != null)
                {
                    CDtCabinet cabinetItem = navigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                    if (cabinetItem != null)
                    {
                        if (!cabinetItem.CanEditNameProperty)
                        {
                            return false;
                        }
                    }
                }

                //When the category-search-condition and the caretory search result have been selected, transfer is possibility on only cabinet-pane.
                if (selectedItem is CDtCategorySearchItemWrapper)
                {
                    //When those are in search result.
                     if(DtViewItemInfoType.CategorySearchFolder.Equals(selectedItem.ViewItemInfoType))
                     {
                         //When the category-search-condition and the caretory search result have been selected, transfer is possibility on only cabinet-pane.
                         if (!DtBrowserType.Cabinet.Equals(LogicViewModel.Agent.Browser.Type))
                         {
                             return false;
                         }
                     }
                }
                
                if (renameItem == null)
                {
                    return false;
                }

                return renameItem.CanRename;
            }
            //Execution on FileList.
            else if(selectedItem != null && DtPaneType.FileList.Equals(LogicViewModel.Agent.Browser.Status.CurrentPane))
            {
                if (selectedItem is CDtCheckoutFolderItem
                    || LogicViewModel.Agent.Browser.Status.FileListData.ParentNode == null
                    || LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null)
                {
                    return false;
                }

                CDtCabinet cabinetItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinetItem != null)
                {
                    //Can not edit cabinet name
                    if (!cabinetItem.CanEditNameProperty)
                    {
                        return false;
                    }
                }

                if (renameItem == null)
                {
                    return false;
                }

                if (LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count != 1)
                {
                    return false;
                }

                return renameItem.CanRename;

            }

            //You can not edit basic search conditions and advance search conditions.
            return CDtSearchManagerCommon.CanEditableSearchCondition(i_searchConditionInfo);
        }

        /// <summary>Rename開始コマンド</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>TRUE：Rename可能, FALSE：Rename不可能</returns>
        private bool executeItemRenameStartCommand(CDtCommandParameter<CDtRenameArgs> i_commandParameter)
        {
            bool isExecuted = false;

            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeItemRenameStartCommand"));

                if (i_commandParameter == null
                || i_commandParameter.TargetItems == null)
                {
                    return isExecuted;
                }

                IDtRenameInfo selectedRenameInfo = i_commandParameter.Args.TargetRenameItem;

                if (selectedRenameInfo == null || !selectedRenameInfo.CanRename)
                {
                    return isExecuted;
                }

                if (canExecuteItemRenameStartCommand(i_commandParameter))
                {
                    CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

                    CDtFileItemWrapper fileItem = selectedRenameInfo as CDtFileItemWrapper;

                    if (fileItem != null 
                        && fileItem.FileItem.IsMyCheckoutFile 
                        && CDtAutoCheckInUtility.IsExistCheckoutFolder(fileItem.Address))
                    {
                        CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0339", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));

                        CDtBrowserMessageBoxHelper.ShowMessageBox(agent.OwnerWindow, messageData);

                        return false;
                    }

                    DtActionCommandRunFromType actionFrom = DtActionCommandRunFromType.FromMainWindow;

                    bool isSearch = false;

                    if (DtBrowserType.Search.Equals(agent.Browser.Type))
                    {
                        actionFrom = DtActionCommandRunFromType.FromSearchWindow;
                        isSearch = true;
                    }

                    LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, null, actionFrom);

                    IList<IDtViewItemInfo> selectedItems = i_commandParameter.TargetItems;

                    IDtViewItemInfo selectedItem = null;

                    if (selectedItems != null && selectedItems.Count == 1)
                    {
                        selectedItem = selectedItems[0];
                    }

                    // Handling in Search.
                    if (isSearch)
                    {
                        //Invalid item can not be initialized
                        if (selectedItems == null || selectedItems.Count == 0)
                        {
                            return isExecuted;
                        }
                    }
                    else
                    {
                        CDtSearchConditionData searchConditionItem = selectedItem as CDtSearchConditionData;

                        //You can correct only when conditional search and deep search conditions.
                        if (CDtSearchManagerCommon.CanEditableSearchCondition(searchConditionItem))
                        {
                            //　Search conditionを編集モードにする
                            isExecuted = CDtSearchManagerCommon.ChangeSearchConditionEditMode(searchConditionItem);
                            return isExecuted;
                        }
                        if(agent.NavigationHelper.IsFaxLibraryActive)
                        {
                            selectedRenameInfo.IsEditMode = true;
                            isExecuted = true;
                            return isExecuted;
                        }
                    }

                    if (isSearch)
                    {
                        IDtViewItemInfo searchItem = selectedItems[0];

                        CDtTreeItemViewModel selectedNavigationNode = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                        if (searchItem != null
                            && selectedNavigationNode != null
                            && searchItem.EqualsLocation(selectedNavigationNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            CDtFolderItemWrapper folderItemWrapper = searchItem as CDtFolderItemWrapper;

                            if (folderItemWrapper != null)
                            {
                                CDtResultData resultData = new CDtResultData();

                                resultData.Result = DtResultType.Failure;
                                resultData.ErrorType = DtResultErrorType.Error;
                                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SEA_0017", folderItemWrapper.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty("002"));

                                CDtBrowserMessageBoxHelper.ShowMessageBox(agent.OwnerWindow, resultData.ErrorMessageData);
                                return isExecuted;
                            }
                        }
                    }

                    if (selectedItem != null)
                    {
                        CDtFileItemWrapper fileItemWrapper = selectedItem as CDtFileItemWrapper;
                        if (fileItemWrapper != null)
                        {
                            if (agent.Browser.Status.FileListData.ParentNode != null
                                && agent.Browser.Status.FileListData.ParentNode.RootNode != null)
                            {
                                bool isEmphasis = CDtMonitorTargetCommon.IsEmphasisFile(agent.Browser.Status.FileListData.ParentNode.RootNode.ViewItem.Address, fileItemWrapper.Address, fileItemWrapper.FileLeafName, fileItemWrapper.IsThereforeItem);

                                if (!isEmphasis.Equals(fileItemWrapper.GetEmphasis()))
                                {
                                    fileItemWrapper.SetEmphasis(isEmphasis);
                                }
                            }

                            CDtCabinet cabinetItem = null;

                            //To add synchronization check
                            if (agent.Browser.Status.FileListData.ParentNode != null
                                && agent.Browser.Status.FileListData.ParentNode.LogicalRootNode != null)
                            {
                                cabinetItem = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
                            }

                            if (cabinetItem != null && cabinetItem.CheckinManagement)
                            {
                                //Uncheckout
                                if (string.IsNullOrEmpty(fileItemWrapper.FileItem.CheckoutUser))
                                {
                                    //Does not enable editing of files checked out by self.
                                    if (!fileItemWrapper.FileItem.IsMyCheckoutFile)
                                    {
                                        //Show confirmation dialog
                                        CDtUserSettings.LoadSystemSettingSettingFile();
                                        if (CDtUserSettings.SystemSettingXmlDocument.IsCheckOutDialog.Equals(false))
                                        {
                                            if (CDtCabinetUtility.ShowCabinetFileCheckOutConfirmMessageFromBackground(agent).Equals(DtBrowserDialogResult.No))
                                            {
                                                return isExecuted;
                                            }
                                        }

                                        CDtTreeItemViewModel rootFolder;

                                        if (selectedItem.IsSearchResult)
                                        {
                                            //Refresh RootFolder
                                            if (agent.Browser.Status.FileListData.ParentNode == null
                                                || agent.Browser.Status.FileListData.ParentNode.RootNode == null
                                                || agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null)
                                            {
                                                CDtDefines.Logger.LogError("RootFolder:null at {0}", GetType().Name + "." + CIwLogger.GetMethodName("executeItemRenameStartCommand"));
                                                return isExecuted;
                                            }
                                            else
                                            {
                                                CDtViewItemInfoAdapter focusedViewItem = CDtViewItemInfoAdapter.CreateInstance(selectedItem.Address);
                                                rootFolder = new CDtTreeItemViewModel(null, focusedViewItem, false, (int)CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount,
                                                    LogicViewModel.Agent.Browser.Type);
                                                rootFolder.RootNode = agent.Browser.Status.FileListData.ParentNode.RootNode;
                                                rootFolder.LogicalRootNode = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode;
                                            }
                                        }
                                        else
                                        {
                                            rootFolder = agent.Browser.Status.FileListData.ParentNode;
                                        }

                                        CDtFileCheckOutCommand checkOutCommand = CDtCabinetCommandManager.getFileCheckOutCommand(LogicViewModel, i_commandParameter, rootFolder, fileItemWrapper);
                                        checkOutCommand.ActionCommandRunFrom = actionFrom;
                                        if (LogicViewModel.ActionCommandInvoker.PushActionCommand(checkOutCommand))
                                        {
                                            checkOutCommand.Wait();
                                        }
                                        else
                                        {
                                            return isExecuted;
                                        }

                                        // Check the result of checking out.
                                        if (!checkOutCommand.Result.Equals(DtResultType.Success))
                                        {
                                            return isExecuted;
                                        }

                                        //Check out is successful
                                        fileItemWrapper.HasCheckedOutWithRename = true;
                                    }
                                }
                                else if (!fileItemWrapper.FileItem.IsMyCheckoutFile)
                                {
                                    CDtResultData resultData = new CDtResultData();
                                    resultData.Result = DtResultType.Failure;
                                    resultData.ErrorType = DtResultErrorType.Error;

                                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0018", fileItemWrapper.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                                    CDtBrowserMessageBoxHelper.ShowMessageBox(agent.OwnerWindow, resultData.ErrorMessageData);
                                    return isExecuted;
                                }
                            }
                        }

                        selectedRenameInfo.IsEditMode = true;
                        isExecuted = true;
                    }
                }
                // Returns
                return isExecuted;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Returns
                return isExecuted;
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeItemRenameStartCommand"), "result={0}", isExecuted);
            }
        }

        #endregion ItemRenameStart

        #region ItemRename

        /// <summary>
        /// Rename（DoubleClick) コマンドの実行可否調査
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>TRUE：Renameコマンド実行可能, FALSE：Renameコマンド実行不可能</returns>
        private static bool canExecuteItemRenameCommand(CDtCommandParameter<CDtRenameArgs> i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Rename（DoubleClick) コマンドの実行処理。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>TRUE：Renameコマンド実行成功, FALSE：Renameコマンド実行失敗</returns>
        private bool executeItemRenameCommand(CDtCommandParameter<CDtRenameArgs> i_commandParameter)
        {
            bool isExecuted = false;

            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeItemRenameCommand"));

                if (i_commandParameter == null)
                {
                    return isExecuted;
                }

                IDtRenameInfo selectedRenameInfo = i_commandParameter.Args.TargetRenameItem;
                CDtRenameArgs cabinetRenameArgs = i_commandParameter.Args;

                if (selectedRenameInfo == null || !selectedRenameInfo.CanRename
                    || cabinetRenameArgs == null)
                {
                    return isExecuted;
                }

                try
                {
                    //Are selected item?
                    IDtViewItemInfo renameItem = selectedRenameInfo as IDtViewItemInfo;
                    if (renameItem == null)
                    {
                        return false;
                    }
                    CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

                    CDtTreeItemViewModel navigationSelectedTreeItem = agent.Browser.Status.SelectedNavigationNode;

                    if (navigationSelectedTreeItem != null && renameItem.Equals(navigationSelectedTreeItem.ViewItem))
                    {
                        //Execution when RenameArgs don't exist and cabinet is transfered in other browser
                        if (!(renameItem is CDtSearchItemWrapper) && cabinetRenameArgs.IsSync)
                        {
                            isExecuted = NavigationItemInfoRenameEvent(LogicViewModel, i_commandParameter, cabinetRenameArgs, DtPaneType.Navigation);
                        }
                        else
                        {
                            isExecuted = renameNavigationItem(i_commandParameter, cabinetRenameArgs);
                        }

                        return isExecuted;
                    }

                    IDtViewItemInfo searchViewItem = agent.Browser.Status.SelectedNavigationListItem;

                    if (searchViewItem != null && renameItem.Equals(searchViewItem))
                    {
                        isExecuted = renameSearchCondition(i_commandParameter, cabinetRenameArgs);
                        return isExecuted;
                    }

                    if (agent.Browser.Status.SelectedFileListItems.Count == 1
                        && (agent.Browser.Status.SelectedFileListItems[0] != null))
                    {
                        IDtViewItemInfo selectedItem = agent.Browser.Status.SelectedFileListItems[0];

                        if ((renameItem.Equals(selectedItem)))
                        {
                            //Execution when RenameArgs don't exist and file is transfered in other browser
                            if (cabinetRenameArgs.IsSync)
                            {
                                isExecuted = ViewItemInfoRenameEvent(LogicViewModel, i_commandParameter, cabinetRenameArgs, DtPaneType.FileList);
                            }
                            else
                            {
                                isExecuted = renameFileListItem(i_commandParameter, cabinetRenameArgs);
                            }
                        }
                    }

                    return isExecuted;
                }
                finally
                {
                    if (selectedRenameInfo.IsEditMode
                       && (!cabinetRenameArgs.IsRetry)
                       && (!isExecuted))
                    {
                        selectedRenameInfo.IsEditMode = false;
                    }
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeItemRenameCommand"), "IsRenameOperated={0}", isExecuted);
            }
        }

        /// <summary>ナビゲーション情報の名前変更処理</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_renameArgs">名前変更情報</param>
        /// <returns>TRUE：名前変更メニューを表示する, FALSE：名前変更メニューを表示しない</returns>
        private bool renameNavigationItem(CDtCommandParameter i_commandParameter, CDtRenameArgs i_renameArgs)
        {
            bool isSucceeded = false;

            if (i_commandParameter.TargetItems == null || i_commandParameter.TargetItems.Count != 1
                || i_renameArgs == null || i_renameArgs.TargetRenameItem == null)
            {
                return isSucceeded;
            }

            IDtViewItemInfo selectedItem = i_renameArgs.TargetRenameItem as IDtViewItemInfo;
            if (selectedItem == null)
            {
                return isSucceeded;
            }

            CDtSearchItemWrapper searchResultItem = selectedItem as CDtSearchItemWrapper;
            if (searchResultItem != null)
            {
                if (string.IsNullOrWhiteSpace(i_renameArgs.TargetRenameItem.EditName)
                    || i_renameArgs.IsCancel)
                {
                    return isSucceeded;
                }

                //The rename item do not edit mode.
                i_renameArgs.TargetRenameItem.IsEditMode = false;

                foreach (CDtFaxLibraryFilterData faxLibraryInfo in CDtUserSettings.FaxLibraryXmlDocument.FaxLibraryFilterDataList)
                {
                    if (faxLibraryInfo.EqualsFilter(searchResultItem.FilterData))
                    {
                        faxLibraryInfo.DisplayName = i_renameArgs.TargetRenameItem.EditName.Trim();
                        searchResultItem.FilterData.DisplayName = faxLibraryInfo.DisplayName;
                        searchResultItem.UpdateFilterName();
                        break;
                    }
                }
                CDtUserSettings.SaveFaxLibrarySettingFile();

                isSucceeded = true;
            }
            else
            {
                CDtTreeItemViewModel navigationTreeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                if (navigationTreeItem != null)
                {
                    CDtFolderItemWrapper folderItem = navigationTreeItem.ViewItem as CDtFolderItemWrapper;
                    CDtCategorySearchItemWrapper categorySearchItem = navigationTreeItem.ViewItem as CDtCategorySearchItemWrapper;
                    if (folderItem != null)
                    {
                        CDtTreeItemViewModel parentItem = navigationTreeItem.ParentNode;
                        CDtFolderRenameCommand renameCommand = CDtCabinetCommandManager.getFolderRenameCommand(LogicViewModel, i_commandParameter, parentItem, folderItem, DtPaneType.Navigation);

                        renameCommand.IsRenameFromNavigation = true;

                        isSucceeded = LogicViewModel.ActionCommandInvoker.PushActionCommand(renameCommand);
                    }
                    else if (categorySearchItem != null)
                    {
                        CDtTreeItemViewModel parentItem = navigationTreeItem.ParentNode;
                        CDtCategorySearchConditionRenameCommand renameCommand = CDtCabinetCommandManager.getCategorySearchConditionRenameCommand(LogicViewModel, i_commandParameter, parentItem, categorySearchItem, DtPaneType.Navigation);

                        renameCommand.IsRenameFromNavigation = true;

                        isSucceeded = LogicViewModel.ActionCommandInvoker.PushActionCommand(renameCommand);
                    }
                    else
                    {
                        CDtCabinetRenameCommand renameCommand = CDtCabinetCommandManager.getCabinetRenameCommand(LogicViewModel, i_commandParameter, navigationTreeItem);
                        isSucceeded = LogicViewModel.ActionCommandInvoker.PushActionCommand(renameCommand);
                    }
                }
            }

            return isSucceeded;
        }

        /// <summary>File list情報の名前変更処理</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_renameArgs">名前変更情報</param>
        /// <returns>TRUE：名前変更メニューを表示する, FALSE：名前変更メニューを表示しない</returns>
        private bool renameFileListItem(CDtCommandParameter i_commandParameter, CDtRenameArgs i_renameArgs)
        {
            bool isSucceeded = false;

            if (i_commandParameter.TargetItems == null || i_commandParameter.TargetItems.Count != 1
                || i_renameArgs == null || i_renameArgs.TargetRenameItem == null)
            {
                return isSucceeded;
            }

            IDtViewItemInfo selectedItem = i_renameArgs.TargetRenameItem as IDtViewItemInfo;
            if (selectedItem == null)
            {
                return isSucceeded;
            }

            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

            CDtTreeItemViewModel navigationSelectedTreeItem = null;
            //In search-result of Advance Search Window or Find Window, it is necessary to create an alternative folder.
            if (selectedItem.IsSearchResult)
            {
                //Refresh RootFolder
                if (agent.Browser.Status.FileListData.ParentNode == null
                    || agent.Browser.Status.FileListData.ParentNode.RootNode == null
                    || agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null)
                {
                    CDtDefines.Logger.LogError("RootFolder:null at {0}", GetType().Name + "." + CIwLogger.GetMethodName("renameFileListItem"));
                    return isSucceeded;
                }
                else
                {
                    CDtTreeItemViewModel rootNode = agent.Browser.Status.FileListData.ParentNode.RootNode;
                    CDtTreeItemViewModel logicalRootItem = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode;

                    IDtItemWrapper itemWrapper = selectedItem as IDtItemWrapper;
                    navigationSelectedTreeItem = CDtCabinetGetListCommon.GetSourceItemParentTreeItem(rootNode, itemWrapper.Item);
                    if (navigationSelectedTreeItem == null)
                    {
                        CDtViewItemInfoAdapter averageCabinetItem = CDtViewItemInfoAdapter.CreateInstance(selectedItem.Address);
                        navigationSelectedTreeItem = new CDtTreeItemViewModel(null, averageCabinetItem, false, (int)CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount,
                            LogicViewModel.Agent.Browser.Type);
                        navigationSelectedTreeItem.RootNode = rootNode;
                        navigationSelectedTreeItem.LogicalRootNode = logicalRootItem;
                    }
                }
            }
            else
            {
                navigationSelectedTreeItem = agent.Browser.Status.FileListData.ParentNode;
            }

            CDtFolderItemWrapper folderItem = selectedItem as CDtFolderItemWrapper;
            if (folderItem != null)
            {
                CDtFolderRenameCommand renameCommand = CDtCabinetCommandManager.getFolderRenameCommand(LogicViewModel, i_commandParameter, navigationSelectedTreeItem, folderItem, DtPaneType.FileList);
                if (folderItem.IsSearchResult)
                {
                    renameCommand.ActionCommandRunFrom = DtActionCommandRunFromType.FromSearchWindow;
                }

                isSucceeded = LogicViewModel.ActionCommandInvoker.PushActionCommand(renameCommand);
            }

            CDtFileItemWrapper fileItem = selectedItem as CDtFileItemWrapper;
            if (fileItem != null)
            {
                CDtFileRenameCommand renameCommand = CDtCabinetCommandManager.getFileRenameCommand(LogicViewModel, i_commandParameter, navigationSelectedTreeItem, fileItem);
                if (fileItem.IsSearchResult)
                {
                    renameCommand.ActionCommandRunFrom = DtActionCommandRunFromType.FromSearchWindow;
                }

                isSucceeded = LogicViewModel.ActionCommandInvoker.PushActionCommand(renameCommand);
            }

            CDtWorkingFolderItem workingFolderItem = selectedItem as CDtWorkingFolderItem;
            if (workingFolderItem != null)
            {
                CDtWorkingFolderItemRenameCommand renameCommand = CDtCabinetCommandManager.getWorkingFolderItemRenameCommand(LogicViewModel, i_commandParameter, navigationSelectedTreeItem, workingFolderItem);
                isSucceeded = LogicViewModel.ActionCommandInvoker.PushActionCommand(renameCommand);
            }

            return isSucceeded;
        }

        /// <summary>検索情報の名前変更処理</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_renameArgs">名前変更情報</param>
        /// <returns>TRUE：名前変更メニューを表示する, FALSE：名前変更メニューを表示しない</returns>
        private static bool renameSearchCondition(CDtCommandParameter i_commandParameter, CDtRenameArgs i_renameArgs)
        {
            bool isSucceeded = false;

            if (i_commandParameter.TargetItems == null || i_commandParameter.TargetItems.Count != 1
                || i_renameArgs == null || i_renameArgs.TargetRenameItem == null)
            {
                return isSucceeded;
            }

            CDtSearchConditionData searchConditionData = i_renameArgs.TargetRenameItem as CDtSearchConditionData;

            if (searchConditionData != null)
            {
                bool isEditSuccess = false;

                //When name is changed
                if (!i_renameArgs.IsCancel
                    && !string.IsNullOrEmpty(searchConditionData.EditName)
                    && !searchConditionData.EditName.Equals(searchConditionData.OldName))
                {
                    searchConditionData.EditName = searchConditionData.EditName.Trim();

                    searchConditionData.IsEditMode = true;

                    isEditSuccess = CDtSearchHelper.SearchContainer.UpdateSearchConditionRename(searchConditionData.Id, searchConditionData.EditName);

                    // If the name change fails, check if the target Search Condition has been deleted or changed.
                    if (!isEditSuccess)
                    {
                        CDtSearchConditionData tempSearchCondition = CDtSearchHelper.SearchContainer.GetSearchCondition(searchConditionData.Id);
                        if (tempSearchCondition != null)
                        {
                            // If the target Search Condition still exists, return EditName to OldName and enable Rename.
                            searchConditionData.EditName = searchConditionData.OldName;
                            tempSearchCondition.SearchConditionName = searchConditionData.OldName;
                            isEditSuccess = true;
                        }
                    }
                }

                searchConditionData.IsEditMode = false;

                if (isEditSuccess)
                {
                    searchConditionData.FileLeafName = searchConditionData.EditName;
                }

                isSucceeded = true;
            }

            return isSucceeded;
        }

        /// <summary>ViewItemInfoベース名前変更処理_Item情報更新</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_renameArgs">名前変更情報</param>
        /// <param name="i_executedPane">実行元ペイン</param>
        /// <returns>TRUE：名前変更成功, FALSE：名前変更失敗</returns>
        public static bool NavigationItemInfoRenameEvent(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtRenameArgs i_renameArgs, DtPaneType i_executedPane)
        {
            bool isSucceeded = false;

            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            if (i_commandParameter.TargetItems == null || i_commandParameter.TargetItems.Count != 1
                || i_renameArgs == null || i_renameArgs.TargetRenameItem == null)
            {
                return isSucceeded;
            }

            //Get TreeItem of Object not replaced
            CDtTreeItemViewModel navigationItem = i_logicViewModel.Agent.NavigationHelper.GetNavigationSelectedNode(DtTabId.CabinetTab);

            if (navigationItem == null)
            {
                // For Navigation panel Simultaneous change.
                return isSucceeded;
            }

            if (navigationItem.ViewItem is IDtRootItemInfo)
            {
                isSucceeded = CabinetRename(i_logicViewModel, i_commandParameter, navigationItem);
            }
            else if (navigationItem.ViewItem is CDtFolderItemWrapper)
            {
                isSucceeded = FolderRename(i_logicViewModel, i_commandParameter, navigationItem.ParentNode, navigationItem.ViewItem, true, i_executedPane);
            }
            else if (navigationItem.ViewItem is CDtCategorySearchItemWrapper)
            {
                isSucceeded = CategorySearchConditionRename(i_logicViewModel, i_commandParameter, navigationItem.ParentNode, navigationItem.ViewItem, true, i_executedPane);
            }
            return isSucceeded;
        }

        /// <summary>キャビネットの名前変更</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_selectedTreeItem">選択された</param>
        /// <returns>キャビネット名変更成功</returns>
        public static bool CabinetRename(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedTreeItem)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            CDtCabinetRenameCommand cabinetRename = getCabinetRenameCommand(i_logicViewModel, i_commandParameter, i_selectedTreeItem);

            CDtDummyActionCommand dummyCommand = new CDtDummyActionCommand(Cursors.Wait);
            i_logicViewModel.ActionCommandInvoker.PushActionCommand(dummyCommand);
            object renameResultList = cabinetRename.RunWorkerSync(dummyCommand);

            bool renamed;
            if (i_logicViewModel.ActionCommandInvoker.IsWindowClosing)
            {
                renamed = false;
            }
            else
            {
                renamed = cabinetRename.CabinetRenameComplete(renameResultList);
            }

            i_logicViewModel.ActionCommandInvoker.DeleteActionCommand(dummyCommand);
            return renamed;
        }

        /// <summary>フォルダの名前変更</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentTreeItem">親アイテム</param>
        /// <param name="i_folderItemWrapper">フォルダアイテム情報</param>
        /// <param name="i_isRenameFromNavigation">変更元ナビ</param>
        /// <param name="i_executedPane">実行元ペイン</param>
        /// <returns>フォルダ名変更成功</returns>
        public static bool FolderRename(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentTreeItem, IDtViewItemInfo i_folderItemWrapper, bool i_isRenameFromNavigation, DtPaneType i_executedPane)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            CDtFolderRenameCommand folderRename = getFolderRenameCommand(i_logicViewModel, i_commandParameter, i_parentTreeItem, i_folderItemWrapper, i_executedPane);

            folderRename.IsRenameFromNavigation = i_isRenameFromNavigation;

            CDtDummyActionCommand dummyCommand = new CDtDummyActionCommand(Cursors.Wait);
            i_logicViewModel.ActionCommandInvoker.PushActionCommand(dummyCommand);
            object renameResultList = folderRename.RunWorkerSync(dummyCommand);

            bool renamed;
            if (i_logicViewModel.ActionCommandInvoker.IsWindowClosing)
            {
                renamed = false;
            }
            else
            {
                renamed = folderRename.CabinetFolderRenameComplete(renameResultList);
            }

            i_logicViewModel.ActionCommandInvoker.DeleteActionCommand(dummyCommand);
            return renamed;
        }

        /// <summary>カテゴリ検索条件の名前変更</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentTreeItem">親アイテム</param>
        /// <param name="i_folderItemWrapper">フォルダアイテム情報</param>
        /// <param name="i_isRenameFromNavigation">変更元ナビ</param>
        /// <param name="i_executedPane">実行元ペイン</param>
        /// <returns>カテゴリ検索条件名変更成功</returns>
        public static bool CategorySearchConditionRename(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, 
            CDtTreeItemViewModel i_parentTreeItem, IDtViewItemInfo i_folderItemWrapper, bool i_isRenameFromNavigation, DtPaneType i_executedPane)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            CDtCategorySearchConditionRenameCommand categorySearchRename = GetCaregorySearchConditionRenameCommand(i_logicViewModel, i_commandParameter, i_parentTreeItem, i_folderItemWrapper, i_executedPane);

            categorySearchRename.IsRenameFromNavigation = i_isRenameFromNavigation;

            CDtDummyActionCommand dummyCommand = new CDtDummyActionCommand(Cursors.Wait);
            i_logicViewModel.ActionCommandInvoker.PushActionCommand(dummyCommand);
            object renameResultList = categorySearchRename.RunWorkerSync(dummyCommand);

            bool renamed;
            if (i_logicViewModel.ActionCommandInvoker.IsWindowClosing)
            {
                renamed = false;
            }
            else
            {
                renamed = categorySearchRename.CategorySearchConditionRenameComplete(renameResultList);
            }

            i_logicViewModel.ActionCommandInvoker.DeleteActionCommand(dummyCommand);

            return renamed;
        }

        /// <summary>
        /// ViewItemInfoベース名前変更処理_FileList情報更新
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_renameArgs">名前変更情報</param>
        /// <param name="i_executedPane">実行元ペイン</param>
        /// <returns>TRUE：名前変更成功, FALSE：名前変更失敗</returns>
        public static bool ViewItemInfoRenameEvent(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtRenameArgs i_renameArgs, DtPaneType i_executedPane)
        {
            bool isSucceeded = false;

            // NULLチェック
            if (i_logicViewModel == null  // ロジックビューモデルがnull
                || i_commandParameter == null  // コマンドパラメータがnull
                || i_commandParameter.TargetItems == null || i_commandParameter.TargetItems.Count != 1
                || i_renameArgs == null || i_renameArgs.TargetRenameItem == null)  // 名前変更情報がnull
            {
                return isSucceeded;
            }

            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);

            IDtViewItemInfo selectedItem = i_renameArgs.TargetRenameItem as IDtViewItemInfo;

            CDtTreeItemViewModel selectedTreeItem = agent.Browser.Status.FileListData.ParentNode;

            CDtTreeItemViewModel parentNode = null;
            //In search-result of Advance Search Window or Find Window, it is necessary to create an alternative folder.
            if (selectedItem.IsSearchResult)
            {
                //Refresh RootFolder
                if (agent.Browser.Status.FileListData.ParentNode == null
                    || agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null)
                {
                    CDtDefines.Logger.LogError("RootFolder:null at {0}", "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("ViewItemInfoRenameEvent"));
                    i_renameArgs.TargetRenameItem.IsEditMode = false;
                    return isSucceeded;
                }
                else
                {
                    CDtTreeItemViewModel rootNode = agent.Browser.Status.FileListData.ParentNode.RootNode;
                    CDtTreeItemViewModel logicalRootItem = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode;

                    IDtItemWrapper itemWrapper = selectedItem as IDtItemWrapper;
                    parentNode = CDtCabinetGetListCommon.GetSourceItemParentTreeItem(logicalRootItem, itemWrapper.Item);
                    if (parentNode == null)
                    {
                        CDtViewItemInfoAdapter averageCabinetItem = CDtViewItemInfoAdapter.CreateInstance(selectedItem.Address);
                        parentNode = new CDtTreeItemViewModel(null, averageCabinetItem, false, (int)CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount,
                            i_logicViewModel.Agent.Browser.Type);
                        parentNode.RootNode = rootNode;
                        parentNode.LogicalRootNode = logicalRootItem;
                    }
                }
            }
            else
            {
                parentNode = selectedTreeItem;
            }

            // 1.フォルダ
            CDtFolderItemWrapper folderItem = selectedItem as CDtFolderItemWrapper;
            if (folderItem != null)
            {
                isSucceeded = FolderRename(i_logicViewModel, i_commandParameter, parentNode, folderItem, false, i_executedPane);
                return isSucceeded;
            }

            // 2.ファイル
            CDtFileItemWrapper fileItem = selectedItem as CDtFileItemWrapper;
            if (fileItem != null)
            {
                CDtFileRenameCommand renameCommand = getFileRenameCommand(i_logicViewModel, i_commandParameter, parentNode, fileItem);
                CDtDummyActionCommand dummyCommand = new CDtDummyActionCommand(Cursors.Wait);
                i_logicViewModel.ActionCommandInvoker.PushActionCommand(dummyCommand);
                object[] resultList = renameCommand.RunWorkerSync(dummyCommand) as object[];

                if (i_logicViewModel.ActionCommandInvoker.IsWindowClosing)
                {
                    isSucceeded = false;
                }
                else
                {
                    isSucceeded = renameCommand.FileRenameComplete(resultList);
                }

                i_logicViewModel.ActionCommandInvoker.DeleteActionCommand(dummyCommand);
                return isSucceeded;
            }

            // 3.作業フォルダ
            CDtWorkingFolderItem workingFolderItem = selectedItem as CDtWorkingFolderItem;
            if (workingFolderItem != null)
            {
                CDtWorkingFolderItemRenameCommand renameCommand = getWorkingFolderItemRenameCommand(i_logicViewModel, i_commandParameter, parentNode, workingFolderItem);
                CDtDummyActionCommand dummyCommand = new CDtDummyActionCommand(Cursors.Wait);
                i_logicViewModel.ActionCommandInvoker.PushActionCommand(dummyCommand);
                object[] resultList = renameCommand.RunWorkerSync(dummyCommand) as object[];

                if (i_logicViewModel.ActionCommandInvoker.IsWindowClosing)
                {
                    isSucceeded = false;
                }
                else
                {
                    isSucceeded = renameCommand.FileRenameComplete(resultList);
                }

                i_logicViewModel.ActionCommandInvoker.DeleteActionCommand(dummyCommand);
                return isSucceeded;
            }

            return isSucceeded;
        }

        #endregion ItemRename

        #region CreateCommand

        #region getCabinetRenameCommand

        /// <summary>キャビネット名前変更コマンド取得</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリーアイテム</param>
        /// <returns>キャビネット名前変更コマンド</returns>
        private static CDtCabinetRenameCommand getCabinetRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem)
        {
            return new CDtCabinetRenameCommand(i_logicViewModel, i_commandParameter, i_navigationTreeItem);
        }

        /// <summary>フォルダ名前変更コマンド取得</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリーアイテム</param>
        /// <param name="i_viewItemInfo">表示アイテム</param>
        /// <param name="i_executedPane">実行元ペイン</param>
        /// <returns>フォルダ名前変更コマンド</returns>
        private static CDtFolderRenameCommand getFolderRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo, DtPaneType i_executedPane)
        {
            return new CDtFolderRenameCommand(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo, i_executedPane);
        }

        /// <summary>ファイル名前変更コマンド取得</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリーアイテム</param>
        /// <param name="i_viewItemInfo">表示アイテム</param>
        /// <returns>ファイル名前変更コマンド</returns>
        private static CDtFileRenameCommand getFileRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo)
        {
            return new CDtFileRenameCommand(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo);
        }

        /// <summary>作業フォルダ名名前変更コマンド取得</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリーアイテム</param>
        /// <param name="i_viewItemInfo">表示アイテム</param>
        /// <returns>名前変更コマンド</returns>
        private static CDtWorkingFolderItemRenameCommand getWorkingFolderItemRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo)
        {
            return new CDtWorkingFolderItemRenameCommand(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo);
        }

        /// <summary>カテゴリ検索条件名前変更コマンド取得</summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリーアイテム</param>
        /// <param name="i_viewItemInfo">表示アイテム</param>
        /// <param name="i_executedPane">実行元ペイン</param>
        /// <returns>カテゴリ検索条件名前変更コマンド</returns>
        internal static CDtCategorySearchConditionRenameCommand GetCaregorySearchConditionRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo, DtPaneType i_executedPane)
        {
            return new CDtCategorySearchConditionRenameCommand(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo, i_executedPane);
        }

        #endregion
        #endregion
        #endregion
        #endregion メソッド
    }
}
