/*
 * Decides whether the file list's display-method commands may run, and runs them. These cover
 * switching between icon and list views, the detail column dialog, queuing or hiding the thumbnail
 * of one item, select all, navigation tab changes and sorting. CanExecute and Execute compare the
 * command id against groups of DtCommandId values and hand each group to one private check or
 * execute method. A null parameter or an id outside every group gives null. Every path goes
 * through the LogicViewModel set by InitializeMember, so that call must come first. Most execute
 * methods repeat their own check against the current state before acting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイルフォルダ表示方法コマンド関係処理クラス
    /// </summary>
    public class CDtFileFolderDisplayMethodCommandManager :
        IDtCommandManager
    {
        #region Public Property

        /// <summary>
        /// ロジックビューモデル
        /// </summary>
        public CDtLogicViewModel LogicViewModel
        {
            // Stays null until InitializeMember runs. The checks and executions below read it
            // without testing for null.
            get;
            set;
        }

        #endregion
        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtFileFolderDisplayMethodCommandManager()
        {
        }
        #endregion

        #region Public Method

        /// <summary>
        /// コンストラクタにより初期化できなかったメンバを初期化
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        public void InitializeMember( CDtLogicViewModel i_logicViewModel )
        {
            // Needed because the internal constructor takes no arguments. Calling it again
            // replaces the view model, and later commands then act on the new one.
            this.LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// コマンドが実行可能かの判定を行う。
        /// </summary>
        /// <param name="i_commandParameter">コマンド実行に必要なパラメータ群。</param>
        /// <returns>コマンドが実行可能な場合は、真 (true)。
        /// それ以外の場合は、偽 (false)
        /// 何も返却しない場合は、null
        /// </returns>
        public bool? CanExecute( CDtCommandParameter i_commandParameter )
        {
            // A null parameter returns null, which is the same answer as an id this manager does
            // not handle, not false.
            if( i_commandParameter == null )
            {
                return null;
            }

            // Stays null when no group below matches. The branches form an else-if chain, so at
            // most one check runs per call.
            bool? result = null;

            // ファイルリスト表示コマンドのチェック
            if( DtCommandId.ChangeLargeIcons.Equals(i_commandParameter.Id ) ||
                DtCommandId.ChangeMiddleIcons.Equals(i_commandParameter.Id ) ||
                DtCommandId.ChangeSmallIcons.Equals(i_commandParameter.Id ) ||
                DtCommandId.ChangeList.Equals(i_commandParameter.Id ) )
            {
                // The four view-mode ids share one check because they differ only in the list type
                // that executeFileListShowCommand later sets.
                result = this.canExecuteFileListShowCommand( i_commandParameter );
            }
            // 詳細表示項目設定コマンドのチェック
            else if( DtCommandId.DisplayColumnSettingDialog.Equals(i_commandParameter.Id ) )
            {
                // The column settings dialog has its own check, covering node type, connection,
                // filter and focused working folder items.
                result = this.canExecuteDetailedIndicationSetCommand( i_commandParameter );
            }
            // サムネイル作成コマンドのチェック
            else if ( DtCommandId.AddThumbnailList.Equals(i_commandParameter.Id ) )
            {
                // Adding a thumbnail to the queue needs exactly one target item in the parameter.
                result = canExecuteContainerForItemCommand(i_commandParameter);
            }
            // 後片付けコマンドのチェック
            else if ( DtCommandId.RemoveThumbnailList.Equals(i_commandParameter.Id ) )
            {
                // Removing a thumbnail uses the same one-target rule as adding one.
                result = canExecuteContainerCleanupCommand(i_commandParameter);
            }
            // すべての項目を選択コマンドのチェック
            else if ( DtCommandId.SelectAll.Equals(i_commandParameter.Id ) )
            {
                // Select all depends on edit mode, browser type, the focused pane and the selected
                // navigation node.
                result = canExecuteAllItemsSelectCommand(i_commandParameter);
            }
            // ナビゲーションタブ選択モードコマンドチェック
            else if ( DtCommandId.NavigationTabSelectionChanged.Equals(i_commandParameter.Id ) )
            {
                // Tab changes are always allowed; the parameter is not inspected.
                result = canExecuteNavigationTabSelectedCommand();
            }
            // ソート系コマンドチェック
            else if ( DtCommandId.SortByFileName.Equals(i_commandParameter.Id ) ||
                      DtCommandId.SortByUpdateDateTime.Equals(i_commandParameter.Id ) ||
                      DtCommandId.SortByFileType.Equals(i_commandParameter.Id ) ||
                      DtCommandId.SortByFileSize.Equals(i_commandParameter.Id ) ||
                      DtCommandId.SortByAscending.Equals(i_commandParameter.Id ) ||
                      DtCommandId.SortByDescending.Equals(i_commandParameter.Id ) ||
                      DtCommandId.id103021.Equals( i_commandParameter.Id ) )
            {
                // id103021 belongs to the sort group; its parameter carries the sort key as a
                // string, read in executeSortCommand.
                result = this.canExecuteSortCommand( i_commandParameter );
            }

            // Null here means the id belongs to no group above, not that the command was refused.
            return result;
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンド実行に必要なパラメータ群。</param>
        /// <returns>コマンドを実行できた場合は、真 (true)。
        /// それ以外の場合は、偽 (false)
        /// 何も返却しない場合は、null。
        /// </returns>
        public bool? Execute( CDtCommandParameter i_commandParameter )
        {
            // Returns null for a null parameter, the same answer Execute gives for an id it does
            // not handle.
            if( i_commandParameter == null )
            {
                return null;
            }

            // Each group below is tested in its own if statement, so result holds the value of the
            // last group whose ids match, and stays null when none does.
            bool? result = null;

            // ファイルリスト表示コマンドの実行
            if( DtCommandId.ChangeLargeIcons.Equals(i_commandParameter.Id ) ||
                DtCommandId.ChangeMiddleIcons.Equals(i_commandParameter.Id ) ||
                DtCommandId.ChangeSmallIcons.Equals(i_commandParameter.Id ) ||
                DtCommandId.ChangeList.Equals(i_commandParameter.Id ) )
            {
                // Every path through this method that does not throw returns true.
                result = this.executeFileListShowCommand( i_commandParameter );
            }
            // 詳細表示項目設定コマンドの実行
            if( DtCommandId.DisplayColumnSettingDialog.Equals(i_commandParameter.Id ) )
            {
                // Returns false if the check fails or no node is found; otherwise true, whether
                // the dialog ends with OK or not.
                result = this.executeDetailedIndicationSetCommand( i_commandParameter );
            }
            // サムネイル作成コマンドの実行
            if ( DtCommandId.AddThumbnailList.Equals(i_commandParameter.Id ) )
            {
                // Queues thumbnail creation for the single target item.
                result = executeContainerForItemCommand(i_commandParameter);
            }
            // 後片付けコマンドの実行
            if ( DtCommandId.RemoveThumbnailList.Equals(i_commandParameter.Id ) )
            {
                // Hides the single target item through the thumbnail manager.
                result = executeContainerCleanupCommand(i_commandParameter);
            }
            // すべての項目を選択コマンドの実行
            if ( DtCommandId.SelectAll.Equals(i_commandParameter.Id ) )
            {
                // Returns true even when select all was refused by its check.
                result = executeAllItemsSelectCommand(i_commandParameter);
            }
            // ナビゲーションタブ選択モードコマンド実行
            if ( DtCommandId.NavigationTabSelectionChanged.Equals(i_commandParameter.Id ) )
            {
                // Switches tabs and resets the navigation selection; false only when the tab does
                // not fit the current address.
                result = executeNavigationTabSelectedCommand(i_commandParameter);
            }
            // ソート系コマンドの実行
            if ( DtCommandId.SortByFileName.Equals(i_commandParameter.Id ) ||
                 DtCommandId.SortByUpdateDateTime.Equals(i_commandParameter.Id ) ||
                 DtCommandId.SortByFileType.Equals(i_commandParameter.Id ) ||
                 DtCommandId.SortByFileSize.Equals(i_commandParameter.Id ) ||
                 DtCommandId.SortByAscending.Equals(i_commandParameter.Id ) ||
                 DtCommandId.SortByDescending.Equals(i_commandParameter.Id ) ||
                 DtCommandId.id103021.Equals( i_commandParameter.Id ) )
            {
                // False when the check fails or no sort key can be found.
                result = executeSortCommand( i_commandParameter );
            }

            // Null tells the caller this manager did not handle the id.
            return result;
        }

        /// <summary>
        /// アクションコマンド実行要求を取得する。
        /// </summary>
        /// <param name="i_actionCommandType">取得対象のアクションコマンドタイプ</param>
        /// <param name="i_args">引数群</param>
        /// <returns>アクションコマンド実行要求</returns>
        public IDtActionCommandInvokable GetActionCommand( DTActionCommandType i_actionCommandType, params object[] i_args )
        {
            // 当マネージャの担当以外の場合、nullを返却する
            return null;
        }

        /// <summary>
        /// 下層の配下のコマンド管理クラスを取得する
        /// </summary>
        /// <param name="i_subCommandManagerType">取得対象の下層コマンド管理クラスのタイプ</param>
        /// <returns>下層の配下のコマンド管理クラス</returns>
        public IDtCommandManager GetSubCommandManager( DtCommandManagerType i_subCommandManagerType )
        {
            // 当マネージャの担当以外のため、nullを返却する
            return null;
        }

        #endregion

        #region private method

        /// <summary>
        /// ファイルリストに関する表示コマンドの実行可否判定を行う。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true.実行出来る false.実行不可能</returns>
        private bool canExecuteFileListShowCommand( CDtCommandParameter i_commandParameter )
        {
            // The parameter's own browser type is tested first, so a request marked Search goes
            // straight to the search-result checks without resolving an agent.
            if(i_commandParameter != null )
            {
                if( DtBrowserType.Search.Equals( i_commandParameter.BrowserType ) )
                {
                    // Search results allow a view change only when no search is running, there are
                    // results, and the searched place is under a connected root.
                    return isSearchWindowCheck( this.LogicViewModel );
                }
            }

            // Resolves the agent the command targets; its browser can still be the search browser
            // even when the parameter did not say so.
            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm( this.LogicViewModel, i_commandParameter );

            // 検索結果ブラウザなら、検索結果ブラウザ向けのチェック
            if( DtBrowserType.Search.Equals( agent.Browser.Type ) )
            {
                return isSearchWindowCheck( this.LogicViewModel );
            }
            
            // From here on the checks read the LogicViewModel's main agent, not the agent resolved
            // above.
            CDtTreeItemViewModel rootItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            if( rootItem == null )
            {
                // With no selected navigation node there is no folder whose view could change.
                return false;
            }

            // チェックアウトフォルダ、ごみ箱の場合は実行不可
            if( rootItem.ViewItem is CDtCheckoutFolder ||
                rootItem.ViewItem is CDtRecycleBin )
            {
                // The checkout folder and the recycle bin keep a fixed view, whichever tab is
                // shown.
                return false;
            }

            // Non-null only when the node's root item implements IDtRootItemInfo. It drives the
            // connection tests in both branches below.
            IDtRootItemInfo rootItemInfo = rootItem.RootNode.ViewItem as IDtRootItemInfo;
            // The as cast yields null when the selected tab is not tree data, which skips the
            // focused-item branch.
            CDtNavigationTreeData navigationTreeData = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab as CDtNavigationTreeData;

            // ナビゲーションにフォーカス中の項目がある場合
            if( navigationTreeData != null && CDtCabinetGetListCommon.GetNavigationFocusedItem( this.LogicViewModel.Agent ) != null )
            {
                // In the fax folder tab only the fax rule applies: the node must be a search item
                // that is not a filter.
                if( DtTabId.FaxFolderTab.Equals(navigationTreeData.Id) )
                {
                    return canFaxLibraryFileListViewModeChange( rootItem );
                }

                // 収納庫に所属している場合
                if( rootItemInfo != null )
                {
                    // 未接続状態ならば実行不可
                    if( rootItemInfo.IsConnected )
                    {
                        // Under such a root the answer is its connection state alone; the folder
                        // type tests below are not reached.
                        return true;
                    }

                    return false;
                }

                // Folder wrappers outside any IDtRootItemInfo root are allowed.
                if( rootItem.ViewItem is CDtFolderItemWrapper)
                {
                    return true;
                }

                // A working folder node is allowed, like a folder wrapper.
                if( rootItem.ViewItem is CDtWorkingFolder )
                {
                    return true;
                }

                // With a focused navigation item, any other node type outside a root is refused.
                return false;
            }
            
            // With no focused navigation item, fax library, fax department and fax reception nodes
            // fall back to the fax rule.
            if( rootItem.ViewItem.ViewItemInfoType == DtViewItemInfoType.FaxLibrary ||
                rootItem.ViewItem.ViewItemInfoType == DtViewItemInfoType.FaxDept ||
                rootItem.ViewItem.ViewItemInfoType == DtViewItemInfoType.FaxInReception)
            {
                return canFaxLibraryFileListViewModeChange( rootItem );
            }
            
            // A node whose logical root is a working folder is allowed before the connection test,
            // so it passes even under a disconnected root.
            if( ( rootItem.LogicalRootNode != null ) &&
                ( rootItem.LogicalRootNode.ViewItem is CDtWorkingFolder ) )
            {
                return true;
            }
            
            // A disconnected root refuses the change; nodes with no root info pass.
            if ( ( rootItemInfo != null ) && 
                ( !rootItemInfo.IsConnected ) )
            {
                return false;
            }


            // Everything not refused above is allowed, including nodes with no root info.
            return true;

        }

        /// <summary>
        /// ファイルリストに関するコマンドを実行する。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ群</param>
        /// <returns>実行できたかどうか</returns>
        private bool executeFileListShowCommand( CDtCommandParameter i_commandParameter )
        {
            // Used only to build the start and end log entries.
            const string METHOD_NAME = "executeFileListShowCommand";

            try
            {
                // The start entry is paired with the end entry in finally, which runs on every
                // return and on exceptions.
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );

                // Detail is the default. ChangeList matches none of the branches below, so it
                // keeps Detail with all three thumbnail flags false.
                DtFileListType fileListTpye = DtFileListType.Detail;
                
                // At most one flag turns true, matching the chosen icon size. The flags are copied
                // to each search result's thumbnail request.
                bool isLargeThubmnail = false;
                bool isMiddleThumbnail = false;
                bool isSmallThumbnail = false;

                if( DtCommandId.ChangeLargeIcons.Equals(i_commandParameter.Id ) )
                {
                    // Large icons use the THUMBNAIL list type.
                    fileListTpye = DtFileListType.THUMBNAIL;
                    isLargeThubmnail = true;
                }
                else if( DtCommandId.ChangeMiddleIcons.Equals(i_commandParameter.Id ) )
                {
                    // Middle icons use the MiddleThumbnail list type.
                    fileListTpye = DtFileListType.MiddleThumbnail;
                    isMiddleThumbnail = true;
                }
                else if( DtCommandId.ChangeSmallIcons.Equals(i_commandParameter.Id ) )
                {
                    // Small icons use the SmallThumbnail list type.
                    fileListTpye = DtFileListType.SmallThumbnail;
                    isSmallThumbnail = true;
                }

                // サムネイルの生成キューをフラッシュ
                this.LogicViewModel.ThumbnailManager.ClearThumbQ( i_commandParameter.BrowserType );

                // The search agent is looked up for every request, but it is used only when the
                // request's browser type is Search.
                CDtUIAgent agent = this.LogicViewModel.GetTargetAgent( DtBrowserType.Search );

                // 見つかった場合
                if( agent != null )
                {
                    // For a Search request only the search agent's list changes, and the method
                    // returns before the main agent is touched.
                    if( DtBrowserType.Search.Equals( i_commandParameter.BrowserType ) )
                    {
                        // Sets the search list's view type; the item thumbnail requests are
                        // updated right after.
                        agent.Browser.Status.FileListData.FileListType = fileListTpye;
                        updateSearchResultThumbnailsRequest( agent, isLargeThubmnail, isMiddleThumbnail, isSmallThumbnail );
                        // Pane focus and scrolling happen only when at least one item is selected.
                        if( agent.Browser.Status.SelectedFileListItems.Count != 0 )
                        {
                            CDtLogicViewModelUtility.SetCurrentPane( agent, DtPaneType.FileList );
                            agent.FileListHelper.ScrollIntoSelectedItem();
                        }
                        // The search path ends here, so the main agent keeps its own view mode.
                        return true;
                    }
                }

                // Reached for normal browsers, and also for a Search request when no search agent
                // exists; in both cases the main agent's list type changes.
                this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType = fileListTpye;
                // Keeps the selected item in view after the layout changes.
                this.LogicViewModel.Agent.FileListHelper.ScrollIntoSelectedItem();
                // True is returned even when the list type did not actually change.
                return true;

            }
            finally
            {
                // Logs the end of the method on every exit path.
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );
            }
        }

        /// <summary>
        /// 検索中でなく、
        /// 検索結果が1件以上あり、
        /// 検索場所に対応するフォルダが接続中の収納庫に存在するかをチェック
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>判定結果</returns>
        private static bool isSearchWindowCheck( CDtLogicViewModel i_logicViewModel )
        {
            // May be null. The null test comes after the searching test, which does not use it.
            CDtUIAgent agent = i_logicViewModel.GetTargetAgent( DtBrowserType.Search );
            
            // 検索中の場合は操作できない。
            if ( CDtLogicViewModel.Listener.GetIsSearching( i_logicViewModel ) )
            {
                // A search still running refuses the command, whatever results already exist.
                return false;
            }

            // 検索結果が0件の場合は操作できない。
            if ( (agent == null) || (agent.Browser.Status.FileListItems.Count < 1) )
            {
                // A missing search agent counts as zero results; for example, Count 0 fails the
                // Count < 1 test.
                return false;
            }

            // The navigation node for the place the last search ran in. When it cannot be found,
            // the command is refused.
            CDtTreeItemViewModel searchPlaceNode = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem( agent );
            if ( searchPlaceNode == null )
            {
                // With no known search place there is no root whose connection could be checked.
                return false;
            }

            // 検索場所の収納庫が接続中であること。
            IDtRootItemInfo rootItemInfo = searchPlaceNode.RootNode.ViewItem as IDtRootItemInfo;
            // A search place outside any IDtRootItemInfo root, or under a disconnected one, is
            // refused.
            if( (rootItemInfo != null) && (rootItemInfo.IsConnected) )
            {
                return true;
            }
            
            // Reached when the root info is missing or reports disconnected.
            return false;
        }


        /// <summary>
        /// FaxLibraryならば、フィルタ以外の検索アイテムのときのみ表示方式が変更できる。
        /// </summary>
        /// <param name="i_treeItemViewModel">ナビゲーションツリーアイテムビューモデル</param>
        /// <returns>判定結果</returns>
        private static bool canFaxLibraryFileListViewModeChange( CDtTreeItemViewModel i_treeItemViewModel )
        {
            // Only search item wrappers qualify. A plain folder node casts to null and is refused,
            // as is a wrapper flagged as a filter.
            CDtSearchItemWrapper searchManagerWrapper = i_treeItemViewModel.ViewItem as CDtSearchItemWrapper;
            if( (searchManagerWrapper == null )||
                (searchManagerWrapper.IsFilter) )
            {
                return false;
            }
            // A non-filter search item node may change its view mode.
            return true;
        }

        /// <summary>
        /// 検索結果ブラウザサムネイル生成変更
        /// </summary>
        /// <param name="i_searchAgent">検索結果ブラウザエージェント</param>
        /// <param name="i_largeThumbnail">大サイズサムネイル生成</param>
        /// <param name="i_middleThumbnail">中サイズサムネイル生成</param>
        /// <param name="i_smallThumbnail">小サイズサムネイル生成</param>
        private static void updateSearchResultThumbnailsRequest( CDtUIAgent i_searchAgent, bool i_largeThumbnail, bool i_middleThumbnail, bool i_smallThumbnail )
        {
            // A null agent or an empty or null result list leaves nothing to update.
            if( i_searchAgent != null )
            {
                if( (i_searchAgent.Browser.Status.FileListItems != null) && (i_searchAgent.Browser.Status.FileListItems.Count > 0) )
                {
                    // Walks every search result so each one carries the newly chosen thumbnail
                    // size.
                    foreach ( CDtAbstractViewItemInfo curItem in i_searchAgent.Browser.Status.FileListItems )
                    {
                        // Null entries in the result list are skipped.
                        if ( curItem != null )
                        {
                            // All three flags are written every time, so the sizes not chosen are
                            // switched off; for ChangeList all three become false.
                            curItem.ThumbnailsRequest.Thumbnails_L = i_largeThumbnail;
                            curItem.ThumbnailsRequest.Thumbnails_M = i_middleThumbnail;
                            curItem.ThumbnailsRequest.Thumbnails_S = i_smallThumbnail;

                            // The item is passed to its own UpdateData after its thumbnail request
                            // changes.
                            curItem.UpdateData( curItem );
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 詳細表示項目設定に関する表示コマンドの実行可否判定を行う。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true.実行出来る false.実行不可能</returns>
        private bool canExecuteDetailedIndicationSetCommand( CDtCommandParameter i_commandParameter )
        {
            // Stays null when neither source below yields a node, which refuses the command.
            CDtTreeItemViewModel selectedItem = null;
            // Set for search browsers so the normal-browser checks at the end are skipped.
            bool isSearch = false;

            // The agent decides which browser's columns are edited; its browser type picks the
            // node source below.
            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm( this.LogicViewModel, i_commandParameter );

            // 検索結果ブラウザならば、検索場所のツリーアイテムを対象とする
            if( DtBrowserType.Search.Equals( agent.Browser.Type ) )
            {
                // In a search browser the column rules follow the folder the search ran in, not
                // the navigation selection.
                selectedItem = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem( agent );
                isSearch = true;
            }
            else
            {
                // A normal browser uses its own selected navigation node.
                selectedItem = agent.Browser.Status.SelectedNavigationNode;
            }

            // 選択中ツリーアイテムが存在しなかったらfalseを返却する。
            if ( (selectedItem == null) || (agent.Browser.Status.FileListData.ColumnConfig == null) )
            {
                // Also refused when the file list has no column configuration, since the dialog
                // edits exactly those columns.
                return false;
            }

            // ごみ箱、チェックアウトフォルダ、ワーキングフォルダ、サイト、未確定ルートの場合、実行不可
            if ( (selectedItem.ViewItem is CDtRecycleBin) ||
                (selectedItem.ViewItem is CDtCheckoutFolder) ||
                (selectedItem.ViewItem is CDtWorkingFolder) ||
                (selectedItem.ViewItem is CDtSite) ||
                (selectedItem.ViewItem is CDtUnconfirmedRootItemInfo) )
            {
                // Each of these five node types refuses the dialog, whatever browser shows it.
                return false;
            }

            // Only cabinet nodes get the connection and fax library tests; other node types pass
            // through.
            CDtCabinet cabinet = selectedItem.ViewItem as CDtCabinet;

            // 収納庫が未接続、またはファクスライブラリの場合、実行不可
            if( cabinet != null )
            {
                if( !cabinet.IsConnected )
                {
                    // A disconnected cabinet refuses the dialog.
                    return false;
                }

                if( cabinet.IsFaxLibrary )
                {
                    // A fax library cabinet refuses the dialog even when connected.
                    return false;
                }
            }


            // 検索結果ブラウザなら、
            // 以降のチェックは行わない。
            if( isSearch )
            {
                // Search browsers skip the filter and focused-item tests, which concern a normal
                // browser's navigation node and file list.
                return true;
            }

            // 通常ブラウザならば、
            // 選択中アイテムがフィルターの場合、
            // またはフォーカス中のアイテムにワーキングフォルダアイテムがあれば、
            // 実行不可
            CDtSearchItemWrapper fileListItem = selectedItem.ViewItem as CDtSearchItemWrapper;
            // A filter search item in a normal browser refuses the dialog.
            if ( ( fileListItem != null ) &&
                 ( fileListItem.IsFilter ) )
            {
                return false;
            }

            // Any one working folder item among the focused file list items refuses the command; a
            // null or empty list passes.
            IList<IDtViewItemInfo> focusedItems = CDtCabinetGetListCommon.GetFileListFocusedItems( agent );
            if ( (focusedItems != null) && (focusedItems.Count > 0) )
            {
                foreach ( IDtViewItemInfo item in focusedItems )
                {
                    if ( item is CDtWorkingFolderItem )
                    {
                        // Returns at the first working folder item found; later items are not
                        // checked.
                        return false;
                    }
                }
            }

            // 実行可能
            return true;
        }

        /// <summary>
        /// 詳細表示項目設定に関するコマンドを実行する。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ群</param>
        /// <returns>実行できたかどうか</returns>
        private bool executeDetailedIndicationSetCommand( CDtCommandParameter i_commandParameter )
        {
            // The check runs before the dialog opens, so execution repeats every condition of
            // canExecuteDetailedIndicationSetCommand against the current state.
            bool canExecuteDetailedIndicationSetCommand = this.canExecuteDetailedIndicationSetCommand( i_commandParameter );

            CDtTreeItemViewModel selectedItem = null;
            // Resolved again here because the dialog and column update need the same agent the
            // check looked at.
            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm( this.LogicViewModel, i_commandParameter );
            
            // 検索結果ブラウザならば、検索場所のツリーアイテムを対象とする
            if( DtBrowserType.Search.Equals( i_commandParameter.BrowserType ) )
            {
                // The search place node supplies the monitoring-folder flag passed to the dialog.
                selectedItem = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem( agent );
            }
            else
            {
                // For a normal browser the selected navigation node supplies that flag.
                selectedItem = agent.Browser.Status.SelectedNavigationNode;
            }

            // 実行不可の場合
            if ( false == canExecuteDetailedIndicationSetCommand || selectedItem == null )
            {
                // Refuses before any dialog is created when the check failed or no node is
                // available.
                return false;
            }

            // The same configuration object is edited in place after OK.
            CDtColumnConfig columns = agent.Browser.Status.FileListData.ColumnConfig;
            if ( columns == null )
            {
                // Without a column configuration there is nothing to show in the dialog.
                return false;
            }
            // 列の表示ユーザ変更チェックは検索結果ブラウザのみ実行
            CDtColumnConfig oldColumns = DtBrowserType.Search.Equals( agent.Browser.Type ) ? columns.Clone() as CDtColumnConfig : null;

            // ダイアログ呼び出し
            object[] dialogArgs = new object[] { columns.AllColumns, selectedItem.ViewItem.IsMonitoringFolder, i_commandParameter.BrowserType };
            // Passes the full column list, the node's monitoring-folder flag and the browser type
            // to the dialog, owned by the agent's window.
            CDtDialogData testData = new CDtDialogData( agent.OwnerWindow, null, null, dialogArgs );
            // Created by the helper from the dialog type and data. The as cast gives the concrete
            // dialog so its chosen columns can be read afterwards.
            CDtCabinetDetailedIndicationSetDialog dialog  = Browser.Common.CDtDialogHelper.CreateDialogBaseInstance( typeof( CDtCabinetDetailedIndicationSetDialog ), testData ) as CDtCabinetDetailedIndicationSetDialog;

            // Blocks until the dialog closes. Any result other than OK leaves the columns
            // unchanged, but the method still returns true.
            DtBrowserDialogResult dialogResult = dialog.ShowDialog();

            // 実行
            if ( DtBrowserDialogResult.OK.Equals( dialogResult ) )
            {

                // Dialogから帰ってきたときに、ファイルのチェック状態を戻さなければならない。
                Collection<IDtViewItemInfo> selectedFiles = null;
                // A new collection holds the selection, so the saved items do not depend on
                // SelectedFileListItems while the columns are replaced.
                selectedFiles = new Collection<IDtViewItemInfo>();

                // With nothing selected the copy stays empty.
                if ( agent.Browser.Status.SelectedFileListItems.Count > 0 )
                {
                    foreach ( IDtViewItemInfo selectedItemInfo in agent.Browser.Status.SelectedFileListItems )
                    {
                        selectedFiles.Add( selectedItemInfo );
                    }
                }

                // 列情報を更新し、変更を通知する。
                agent.Browser.Status.FileListData.ColumnConfig.SetColumns( dialog.GetColumnItems() );
                // Raises a change notice for ColumnConfig after SetColumns, so listeners see the
                // new columns.
                agent.Browser.Status.FileListData.UpdatePropertyNotify( "ColumnConfig" );

                if ( selectedFiles != null )
                {
                    // Restores the saved selection and moves focus to the file list pane. An empty
                    // copy sets an empty selection.
                    agent.Browser.Status.SetSelectedFileItems( selectedFiles );
                    CDtLogicViewModelUtility.SetCurrentPane( agent, DtPaneType.FileList );
                }

                // 検索結果ブラウザごの詳細画面列ユーザ変更情報を更新
                updateSearchColumnSetByUser( agent, oldColumns );

                // 列情報をレジストリに保存
                CDtLogicViewModelUtility.SaveColumnInfo(LogicViewModel);
            }

            // True means the dialog ran, whether the user confirmed or cancelled.
            return true;
        }


        /// <summary>
        /// コンテナ作成コマンドの実行可能判定を行う。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true.実行出来る false.実行不可能</returns>
        private static bool canExecuteContainerForItemCommand( CDtCommandParameter i_commandParameter )
        {
            // Exactly one target item is required; for example, two targets or none give false.
            bool canExecute = true;
            // 対象アイテムが1件の場合のみ実行可能
            if(( i_commandParameter == null) || ( i_commandParameter.TargetItems == null )
                || ( i_commandParameter.TargetItems.Count != 1 ))
            {
                canExecute = false;
            }

            // False also covers a null parameter or null target list.
            return canExecute;
        }

        /// <summary>
        /// コンテナ作成コマンドを実行する。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ群</param>
        /// <returns>実行できたかどうか</returns>
        private bool executeContainerForItemCommand( CDtCommandParameter i_commandParameter )
        {
            // Used only to build the start and end log entries.
            const string METHOD_NAME = "executeContainerForItemCommand";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );

                // Repeats the check so that direct execution also needs exactly one target.
                if(( i_commandParameter == null) || ( i_commandParameter.TargetItems == null )
                    || ( i_commandParameter.TargetItems.Count != 1 ))
                {
                    return false;
                }

                // Safe to index because the count was just checked to be 1.
                IDtViewItemInfo targetItem = i_commandParameter.TargetItems[0];

                // A null single target is not an error: nothing is queued and true is still
                // returned.
                if( targetItem != null )
                {
                    // The item is queued with the resolved agent's parent node and current list
                    // type, so the thumbnail matches that browser's view.
                    CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);

                    // サムネイル生成対象の情報をキューに入れる。
                    this.LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(
                                                                        targetItem,
                                                                        agent.Browser.Status.FileListData.ParentNode,
                                                                        agent.Browser.Status.FileListData.FileListType
                    );
                }

                // True once the request is queued; thumbnail creation itself is not awaited.
                return true;
            }
            finally
            {
                // Logs the end of the method on every exit path.
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );
            }
        }

        /// <summary>
        /// コンテナ後片付けコマンドの実行可能判定を行う。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true.実行出来る false.実行不可能</returns>
        private static bool canExecuteContainerCleanupCommand( CDtCommandParameter i_commandParameter )
        {
            // Same one-target rule as the add check.
            bool canExecute = true;
            // 対象アイテムが1件の場合のみ実行可能
            if(( i_commandParameter == null) || ( i_commandParameter.TargetItems == null )
                || ( i_commandParameter.TargetItems.Count != 1 ))
            {
                // False for a null parameter, a null target list, or any count other than 1.
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>
        /// コンテナ後片付けコマンドを実行する。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ群</param>
        /// <returns>実行できたかどうか</returns>
        private bool executeContainerCleanupCommand( CDtCommandParameter i_commandParameter )
        {
            // Used only to build the start and end log entries.
            const string METHOD_NAME = "executeContainerCleanupCommand";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );

                // Repeats the check so that direct execution also needs exactly one target.
                if(( i_commandParameter == null) || ( i_commandParameter.TargetItems == null )
                    || ( i_commandParameter.TargetItems.Count != 1 ))
                {
                    return false;
                }

                // Safe to index because the count was just checked to be 1.
                IDtViewItemInfo targetItem = i_commandParameter.TargetItems[0];

                if( targetItem != null )
                {
                    // Unlike the add path, hiding uses the main agent's selected navigation node
                    // and list type, not an agent resolved from the parameter.
                    this.LogicViewModel.ThumbnailManager.HideItem(
                                                    targetItem,
                                                    this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode,
                                                    this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType
                    );
                }

                // True even when the target was null and nothing was hidden.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );
            }
        }

        /// <summary>
        /// ナビゲーションタブ選択モード変更コマンドの実行可能判定を行う
        /// </summary>
        /// <returns>trueのみ</returns>
        private static bool canExecuteNavigationTabSelectedCommand()
        {
            // Tab changes are never refused; the execute method decides what actually happens.
            return true;
        }

        /// <summary>
        /// ナビゲーションタブ選択モード変更コマンドを実行する
        /// </summary>
        /// <param name="i_commandParameter">パラメータ群</param>
        /// <returns>true</returns>
        private bool executeNavigationTabSelectedCommand( CDtCommandParameter i_commandParameter )
        {
            // Used only to build the start and end log entries.
            const string METHOD_NAME = "executeNavigationTabSelectedCommand";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );

                if ( i_commandParameter == null )
                {
                    // A null parameter is passed to ValidateArgument, whose result replaces it
                    // before later use.
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // 検索タブが選択されている場合
                if ( DtTabId.Search.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id) )
                {
                    // 検索条件を更新
                    this.LogicViewModel.Agent.SearchHelper.UpdateSearchCondition();
                    // With the search tab selected only the search condition is refreshed;
                    // monitoring and node selection stay as they are.
                    return true;
                }
            
                // ファクスライブラリの場合
                if ( CDtBrowserCheckUtility.IsFaxLibraryName( this.LogicViewModel.Agent.Browser.Status.CurrentAddress ) )
                {
                    // Net effect: with a fax library address only CabinetTab proceeds, and with any
                    // other address only FaxFolderTab proceeds. The other combination returns false.
                    if ( DtTabId.FaxFolderTab.Equals( this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id ) )
                    {
                        return false;
                    }
                }
                else
                {
                    // Outside a fax library address, the cabinet tab stops here.
                    if ( DtTabId.CabinetTab.Equals( this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id ) )
                    {
                        return false;
                    }
                }

                // Switching to the tree tab stops monitoring the fax tab's selected node before
                // the tree selection is applied.
                if ( DtTabId.CabinetTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id) )
                {
                    // ツリータブ表示の場合、Faxタブの選択ノードの監視をクリア
                    CDtTreeItemViewModel mSelectedNode = this.LogicViewModel.Agent.NavigationHelper.GetNavigationSelectedNode(DtTabId.FaxFolderTab);
                    if (mSelectedNode != null)
                    {
                        // Clears monitoring only when the fax tab had a selected node.
                        this.LogicViewModel.ViewMonitorManager.Clear( mSelectedNode );
                    }
                    // ツリータブに切り替えて、ファイルリスト表示・ナビゲーションツリー選択情報を設定
                    CDtDisplayChangeCommandUtility.SelectedNavigationNodeCommon( i_commandParameter, true, this.LogicViewModel );
                }
                else if ( DtTabId.FaxFolderTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id) )
                {
                    // ファクスタブ表示の場合、Treeタブの選択ノードの監視をクリア
                    CDtTreeItemViewModel mSelectedNode = this.LogicViewModel.Agent.NavigationHelper.GetNavigationSelectedNode(DtTabId.CabinetTab);
                    // Likewise, the fax tab clears monitoring on the cabinet tab's selected node.
                    if (mSelectedNode != null)
                    {
                        // Clears monitoring only when the cabinet tab had a selected node.
                        this.LogicViewModel.ViewMonitorManager.Clear( mSelectedNode );
                    }
                    // ファクスタブに切り替えて、ファイルリスト表示・ナビゲーションツリー選択情報を設定
                    CDtDisplayChangeCommandUtility.SelectedNavigationNodeFax( i_commandParameter, true, this.LogicViewModel );
                }
                
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );
            }
            // Reached after either tab switch, and also when the selected tab is neither of the
            // two.
            return true;
        }

        /// <summary>
        /// "すべての項目を選択"コマンドの実行可能判定を行う
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>真:実行可能 偽:実行不可能</returns>
        private bool canExecuteAllItemsSelectCommand( CDtCommandParameter i_commandParameter )
        {
            if ( i_commandParameter == null )
            {
                // A null parameter is passed to ValidateArgument, whose result replaces it.
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>( i_commandParameter, "i_commandParameter" );
            }

            // すでに編集モードの場合は、操作不可
            if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel))
            {
                // Tested before the agent is resolved, so edit mode refuses select all in every
                // browser type.
                return false;
            }

            // The resolved agent decides only whether the search browser shortcut applies.
            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm( this.LogicViewModel, i_commandParameter );

            if ( DtBrowserType.Search.Equals( agent.Browser.Type ) )
            {
                // Search browsers allow select all with no further checks.
                return true;
            }

            // ファイルリストが選択されている場合は実行可能とする。
            if ( this.LogicViewModel.Agent.Browser.Status.CurrentPane.Equals( DtPaneType.FileList ) )
            {
                // When the main agent's file list pane has focus, the navigation checks below are
                // skipped.
                return true;
            }

            // Reached only when the file list pane does not have focus.
            CDtTreeItemViewModel selectedNode = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            if ( selectedNode == null )
            {
                // No selected node means select all has nothing to act on.
                return false;
            }
            
            IDtRootItemInfo selectedRootItemInfo = selectedNode.ViewItem as IDtRootItemInfo;
            // A disconnected cabinet root refuses the command, and this is decided before the fax
            // and pane checks.
            if ( (selectedRootItemInfo != null) && (!selectedRootItemInfo.IsConnected) )
            {
                // A disconnected root node refuses the command at this point.
                return false;
            }

            // ファクスライブラリならば
            if ( this.LogicViewModel.Agent.NavigationHelper.IsFaxLibraryActive )
            {
                // With the fax library active, only a non-filter search item node allows select
                // all; the pane test below is not reached.
                CDtSearchItemWrapper office = selectedNode.ViewItem as CDtSearchItemWrapper;
                if ( ( office != null ) &&
                     ( !office.IsFilter ) )
                {
                    return true;
                }
                
                return false;
            }

            // Otherwise only focus in the navigation pane allows it; focus anywhere else returns
            // false.
            if ( LogicViewModel.Agent.Browser.Status.CurrentPane.Equals( DtPaneType.Navigation ) )
            {
                return true;
            }

            // Any other focused pane refuses select all.
            return false;
        }

        /// <summary>
        /// "すべての項目を選択"コマンドを実行する
        /// </summary>
        /// <param name="i_commandParameter">パラメータ群</param>
        /// <returns>真:実行可能 偽:実行不可能</returns>
        private bool executeAllItemsSelectCommand( CDtCommandParameter i_commandParameter )
        {
            // Used only to build the start and end log entries.
            const string METHOD_NAME = "executeAllItemsSelectCommand";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );

                if ( i_commandParameter == null )
                {
                    // A null parameter is passed to ValidateArgument, whose result replaces it.
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>( i_commandParameter, "i_commandParameter" );
                }

                // The check runs again, so a refused select all does nothing, yet the method still
                // returns true.
                if ( this.canExecuteAllItemsSelectCommand( i_commandParameter ) )
                {
                    CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm( this.LogicViewModel, i_commandParameter );
                    // Selects every item by passing the whole FileListItems list to
                    // SetSelectedFileItems. The cast needs that list to be a Collection of
                    // IDtViewItemInfo at run time.
                    agent.Browser.Status.SetSelectedFileItems( (Collection<IDtViewItemInfo>)agent.Browser.Status.FileListItems );
                    // Focus moves to the file list so the new selection is on the active pane.
                    CDtLogicViewModelUtility.SetCurrentPane( agent, DtPaneType.FileList );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );
            }

            // True whether or not anything was selected.
            return true;
        }

        /// <summary>
        /// ソート関連処理の実行可能判定を行う
        /// </summary>
        /// <param name="i_commandParameter">ソート関連処理のコマンドパラメータ</param>
        /// <returns>true:実行可能 false:実行不可能</returns>
        private bool canExecuteSortCommand( CDtCommandParameter i_commandParameter )
        {
            // Each sort id maps to a column key. Ascending and descending get an empty key,
            // id103021 leaves it null, and the key then goes to CanSortSequentially for the shared
            // decision.
            string sortKey = null;
            
            if ( DtCommandId.SortByFileName.Equals(i_commandParameter.Id ) )
            {
                sortKey = "Selnevel.elroVo.FileLeafName";
                // File name sort is refused in a normal browser when the selected node's root is
                // the recycle bin. Each step of that chain is tested for null first.
                if ( !DtBrowserType.Search.Equals( i_commandParameter.BrowserType ) &&
                     LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null &&
                     LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode != null &&
                     LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem != null )
                {
                    if ( LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem.ViewItemInfoType.Equals( DtViewItemInfoType.RecycleBin ) )
                    {
                        return false;
                    }
                }
            }
            else if ( DtCommandId.SortByUpdateDateTime.Equals(i_commandParameter.Id ) )
            {
                if ( !DtBrowserType.Search.Equals( i_commandParameter.BrowserType ) )
                {
                    // Unlike the file name case, this tests the selected node itself, not its
                    // root.
                    CDtTreeItemViewModel treeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    if ( ( treeItem != null ) &&
                        ( treeItem.ViewItem is CDtRecycleBin ) )
                    {
                        return false;
                    }
                }
                // Recycle bin nodes are refused above; other nodes continue with the modified-date
                // key.
                sortKey = "Selnevel.elroVo.Modified";
            }
            else if ( DtCommandId.SortByFileType.Equals(i_commandParameter.Id ) )
            {
                if ( !DtBrowserType.Search.Equals( i_commandParameter.BrowserType ) )
                {
                    CDtTreeItemViewModel treeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    if ( treeItem != null )
                    {
                        // File type sort is also refused for the checkout folder, in addition to
                        // the recycle bin.
                        if( ( treeItem.ViewItem is CDtRecycleBin ) ||
                            ( treeItem.ViewItem is CDtCheckoutFolder ) )
                        {
                            return false;
                        }
                    }
                }
                // Only reached if neither refused node type is selected.
                sortKey = "Selnevel.elroVo.FileExtension";
            }
            else if ( DtCommandId.SortByFileSize.Equals(i_commandParameter.Id ) )
            {
                // Size sort has no node restriction here; CanSortSequentially makes the final
                // decision.
                sortKey = "Selnevel.elroVo.FileSize";
            }
            else if ( DtCommandId.SortByAscending.Equals(i_commandParameter.Id ) ||
                   DtCommandId.SortByDescending.Equals(i_commandParameter.Id ) )
            {
                // The empty key stands for "keep the current column" when only the direction
                // changes.
                sortKey = String.Empty;
            }

            // Every path that was not refused above ends in this shared decision.
            return CDtCabinetCheckCommon.CanSortSequentially(
                this.LogicViewModel,
                i_commandParameter,
                sortKey );
        }

        /// <summary>
        /// ソート関連コマンドを実行する
        /// </summary>
        /// <param name="i_commandParameter">ソート関連コマンドのパラメータ群</param>
        /// <returns>true:コマンド実行済み false:コマンド未実行</returns>
        private bool executeSortCommand( CDtCommandParameter i_commandParameter )
        {
            // Used only to build the start and end log entries.
            const string METHOD_NAME = "executeSortCommand";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );

                // Execution repeats the full check, so a command that became invalid since the
                // last CanExecute is not run.
                if ( !this.canExecuteSortCommand( i_commandParameter ) )
                {
                    return false;
                }

                // Stays null unless a search-browser ascending or descending command finds no
                // current sort key. It is passed as the direction argument to SortByWithoutMenu.
                bool? toAsc = null;

                // The agent decides between the fax library path and the search browser path.
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm( this.LogicViewModel, i_commandParameter );

                if ( !DtBrowserType.Search.Equals( agent.Browser.Type ) )
                {
                    // Normal browsers first try the fax library path. If it handles the sort, it
                    // queues the re-display itself and nothing below runs.
                    if ( this.sortFaxLibraryFilter( agent, i_commandParameter) )
                    {
                        return true;
                    }
                }
                else
                {
                    // Only direction commands in a search browser need special handling when no
                    // key is set yet.
                    if ( DtCommandId.SortByAscending.Equals(i_commandParameter.Id ) ||
                         DtCommandId.SortByDescending.Equals(i_commandParameter.Id ) )
                    {
                        CDtColumnConfig columnInfo = agent.Browser.Status.FileListData.ColumnConfig;
                        if ( columnInfo == null ||
                             String.IsNullOrEmpty( columnInfo.SortKey ) )
                        {
                            // With no current sort key, a direction command sorts by file name in
                            // that direction: SortByAscending gives toAsc true, SortByDescending
                            // false.
                            toAsc = DtCommandId.SortByAscending.Equals(i_commandParameter.Id );
                        }
                    }
                }

                string sortKey = null;

                // A set toAsc forces the file name key, which covers the search browser that had
                // no sort key.
                if ( toAsc != null ||
                    DtCommandId.SortByFileName.Equals(i_commandParameter.Id ) )
                {
                    sortKey = "Selnevel.elroVo.FileLeafName";
                }
                else if ( DtCommandId.SortByUpdateDateTime.Equals(i_commandParameter.Id ) )
                {
                    sortKey = "Selnevel.elroVo.Modified";
                }
                else if ( DtCommandId.SortByFileType.Equals(i_commandParameter.Id ) )
                {
                    sortKey = "Selnevel.elroVo.FileExtension";
                }
                else if ( DtCommandId.SortByFileSize.Equals(i_commandParameter.Id ) )
                {
                    sortKey = "Selnevel.elroVo.FileSize";
                }
                else if ( DtCommandId.SortByAscending.Equals(i_commandParameter.Id ) )
                {
                    // Ascending re-sorts by the current key only when the order is unset or
                    // descending. If it is already ascending, sortKey stays null and the method
                    // logs and returns false.
                    if ( !agent.Browser.Status.FileListData.ColumnConfig.IsAscend.HasValue ||
                         !agent.Browser.Status.FileListData.ColumnConfig.IsAscend.Value )
                    {
                        sortKey = agent.Browser.Status.FileListData.ColumnConfig.SortKey;
                    }
                }
                else if ( DtCommandId.SortByDescending.Equals(i_commandParameter.Id ) )
                {
                    // Descending re-sorts by the current key only when the order is unset or
                    // ascending; an already descending list leaves sortKey null.
                    if ( !agent.Browser.Status.FileListData.ColumnConfig.IsAscend.HasValue ||
                         agent.Browser.Status.FileListData.ColumnConfig.IsAscend.Value )
                    {
                        sortKey = agent.Browser.Status.FileListData.ColumnConfig.SortKey;
                    }
                }
                else if ( DtCommandId.id103021.Equals( i_commandParameter.Id ) )
                {
                    // id103021 carries the key in a string-typed parameter; any other parameter
                    // type leaves sortKey null.
                    CDtCommandParameter<string> commandParameter = i_commandParameter as CDtCommandParameter<string>;
                    if ( commandParameter != null )
                    {
                        // The string is used as given, with no check against known keys.
                        sortKey = commandParameter.Args;
                    }
                }
                if ( sortKey == null )
                {
                    // Logged and reported as not run; the finally block still writes the end
                    // entry.
                    CDtDefines.Logger.LogComment( 15u, "sortKey is null. CommandId:{0}", i_commandParameter.Id );
                    return false;
                }

                // toAsc is null except in the no-key search case above.
                agent.Browser.Status.FileListData.Sort.SortByWithoutMenu( sortKey, toAsc );

                // ファイルリスト表示
                agent.FileListHelper.ScrollIntoSelectedItem();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( METHOD_NAME ) );
            }

            // True once the sort was requested.
            return true;
        }

        /// <summary>
        /// ファクスライブラリのソートを実行し、処理を行ったならばtrue、処理していないならばfalseを返却する。
        /// </summary>
        /// <param name="i_agent">UIAgent</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>ソートを実行したかどうか</returns>
        private bool sortFaxLibraryFilter( CDtUIAgent i_agent, CDtCommandParameter i_commandParameter )
        {
            // Stays false unless the selected node is a search item, in which case the caller
            // skips its own sort.
            bool sortExec = false;

            // 基本的にエラーケースはない。
            if( ( i_agent != null ) && ( i_commandParameter != null ) )
            {
                // The agent's selected navigation node decides whether this path applies.
                CDtTreeItemViewModel selectedNode = i_agent.Browser.Status.SelectedNavigationNode;
                
                // 検索アイテムが選択されている場合、
                // ソート条件を設定してアドレス展開コマンドで再表示する
                if ( ( selectedNode != null ) && 
                     ( selectedNode.ViewItem is CDtSearchItemWrapper ) )
                {
                    // Any search item node counts as handled, even when no direction or key change
                    // is needed, so the list is always re-expanded.
                    sortExec = true;
                    if ( DtCommandId.SortByAscending.Equals(i_commandParameter.Id ) )
                    {
                        // Only the direction flag changes here; for example, an unset or false
                        // IsAscend becomes true, and the sort key stays.
                        if ( !i_agent.Browser.Status.FileListData.ColumnConfig.IsAscend.HasValue ||
                             !i_agent.Browser.Status.FileListData.ColumnConfig.IsAscend.Value )
                        {
                            i_agent.Browser.Status.FileListData.ColumnConfig.IsAscend = true;
                        }
                    }
                    else if ( DtCommandId.SortByDescending.Equals(i_commandParameter.Id ) )
                    {
                        // Descending sets IsAscend to false when it is unset or true.
                        if ( !i_agent.Browser.Status.FileListData.ColumnConfig.IsAscend.HasValue ||
                             i_agent.Browser.Status.FileListData.ColumnConfig.IsAscend.Value )
                        {
                            i_agent.Browser.Status.FileListData.ColumnConfig.IsAscend = false;
                        }
                    }
                    else if ( DtCommandId.id103021.Equals( i_commandParameter.Id ) )
                    {
                        CDtCommandParameter<string> commandParameter = i_commandParameter as CDtCommandParameter<string>;
                        if ( commandParameter != null )
                        {
                            // Stores the new key without sorting here; sorting happens only
                            // through the address expand command queued below.
                            i_agent.FileListHelper.SetSortKeyWithoutSort( commandParameter.Args );
                        }
                    }

                    // 必要なクラスを生成
                    CDtAddressExpandCommand addressExpandCommand = CDtCabinetCommandManager.getAddressExpandCommand(
                                                                                                this.LogicViewModel, 
                                                                                                i_commandParameter, 
                                                                                                selectedNode.LogicalRootNode,
                                                                                                null, 
                                                                                                i_agent.Browser.Status.CurrentAddress );
                    // Marks the command as started from the main window, which is the same origin
                    // the cancel call below targets.
                    addressExpandCommand.ActionCommandRunFrom = DtActionCommandRunFromType.FromMainWindow;
                    // Flags the expand as a fax library sort, not a plain navigation.
                    addressExpandCommand.IsSortActionFaxLibrary = true;
                    // 登録済みの同一アドレス表示コマンドのキャンセルを行う
                    this.LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand( 
                                                                            CDtActionCommandInvokerUtility.ListGetActionCommandTypes, 
                                                                            null, 
                                                                            DtActionCommandRunFromType.FromMainWindow );
                    // Pushed after the cancel, so the new expand follows any list command that was
                    // still queued or running.
                    this.LogicViewModel.ActionCommandInvoker.PushActionCommand( addressExpandCommand );
                }
            }
            // True tells executeSortCommand to stop without its own sort.
            return sortExec;
        }

        /// <summary>
        /// 検索結果ブラウザ向け列ユーザ変更情報を更新する。
        /// </summary>
        /// <param name="i_searchAgent">検索結果ブラウザエージェント</param>
        /// <param name="i_oldColumnConfig">更新前の列情報</param>
        private static void updateSearchColumnSetByUser( CDtUIAgent i_searchAgent, CDtColumnConfig i_oldColumnConfig )
        {
            // 検索結果ブラウザの場合のみ処理、それ以外は処理を行わない。
            if ( (i_searchAgent == null) ||
                 !DtBrowserType.Search.Equals( i_searchAgent.Browser.Type ) ||
                 (i_oldColumnConfig == null) ||
                 (i_searchAgent.Browser.Status.FileListData.ColumnConfig == null) )
            {
                // Only a search browser with both old and new column configurations is processed.
                // A null old configuration, as passed for normal browsers, ends here.
                return;
            }

            // 新しい方を存在数のベースとする。
            foreach ( CDtColumnInfo column in i_searchAgent.Browser.Status.FileListData.ColumnConfig.AllColumns )
            {
                // 更新前の列情報から列IDで同じ列を検索する。
                CDtColumnInfo  searchColumn = i_oldColumnConfig.AllColumns.SingleOrDefault(x => x.ID == column.ID);
                // Columns that did not exist in the old configuration are skipped. SingleOrDefault
                // expects at most one old column per ID.
                if ( searchColumn != null )
                {
                    // 表示非表示の情報が変更されていたか。
                    if ( !searchColumn.IsVisible.Equals( column.IsVisible ) )
                    {
                        // Records the user's visibility choice per column ID in the listener's
                        // shared dictionary and overwrites any earlier choice. For example, hiding
                        // a column that was visible stores false for its ID.
                        if ( CDtLogicViewModel.Listener.ColumnDisplaySetByUserDic.ContainsKey( column.ID ) )
                        {
                            CDtLogicViewModel.Listener.ColumnDisplaySetByUserDic[column.ID] = column.IsVisible;
                        }
                        else
                        {
                            CDtLogicViewModel.Listener.ColumnDisplaySetByUserDic.Add( column.ID, column.IsVisible );
                        }
                    }
                }
            }
        }
        #endregion
    }
}
