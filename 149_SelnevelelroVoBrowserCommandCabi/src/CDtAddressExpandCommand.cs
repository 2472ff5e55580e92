/*
 * Runs an address-expand action for a cabinet browser. The command gives the address, folder item,
 * tree items and the file-list update callbacks to a CDtAddressExpandBusinessWorker and starts it
 * in the background. When the worker completes, the result is applied to the file list, navigation
 * tree, address bar, preview, property pane and view monitor. Execute switches the logic view
 * model into address-expanding mode, and each completion path switches it back and signals
 * m_resetEvent. The worker result is an object array: slot 0 holds the CDtResultData, slot 1 an
 * item that decides history, focus and thumbnails, and slot 2 the tree item whose list was
 * fetched. Completion goes either to a main-browser handler or to a handler for commands aimed at
 * the search window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// --------------------------------------------------------------------------------------------------------------------
    /// <summary>CDtAddressExpandCommand クラス</summary>
    /// --------------------------------------------------------------------------------------------------------------------
    public class CDtAddressExpandCommand : CDtCabinetActionCommandBase, IDtListGetActionCommand, IDisposable
    {
        #region メンバ変数
        /// <summary>フォルダアイテムラッパー情報</summary>
        private CDtFolderItemWrapper m_folderItemWrapper;

        /// <summary>アドレス</summary>
        private string m_address;

        /// <summary>選択中の構成ビューアイテム</summary>
        private CDtTreeItemViewModel m_selectedNavigationTreeItem;

        /// <summary>
        /// 外部操作結果表示画面からの呼出であるかどうか
        /// true:外部操作結果表示画面からの呼出、false:外部操作結果表示画面からの呼出ではない
        /// </summary>
        private bool m_isSearchResultOpen;

        /// <summary>
        /// 呼出元の前回操作結果画面表示時にファイル一覧ビューで選択していたアイテム群
        /// </summary>
        private IList<CDtItem> m_selectedFaxItems;

        #endregion

        #region プロパティ
        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>ExecutingCursor プロパティ</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        public override Cursor ExecutingMouseCursor
        {
            // While the command runs, the WPF AppStarting cursor is reported. This is the arrow
            // with a busy indicator, not the plain wait cursor.
            get { return Cursors.AppStarting; }
        }

        ///--------------------------------------------------------------------------------------------------------------------
        /// <summary>複数アクションが実行可能かどうかを取得</summary>
        /// <returns>可能ならtrue、そうでないならfalse</returns>
        ///--------------------------------------------------------------------------------------------------------------------
        public bool CanMultiActionCommandExecuting
        {
            get
            {
                //フォルダ選択アクションは多重で発生しなくてよいので、falseを返却する
                return false;
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>アクションコマンドが中断要求されたかどうか.</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        public bool IsActionCommandCanceled { get; set; }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>当該ActionCommandの実行優先順位を取得.</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        public override DtActionCommandPriorityType ActionCommandPriority
        {
            get
            {
                return DtActionCommandPriorityType.Normal;
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>ディレクトリ一覧のみ取得プロパティ</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        public bool IsDirectoryItemGetOnly
        {
            get
            {
                // Reads the flag from the worker created in the constructor. When Worker is not a
                // CDtAddressExpandBusinessWorker the getter yields false, so both completion
                // handlers then run their full file-list and focus updates.
                return Worker is CDtAddressExpandBusinessWorker && (Worker as CDtAddressExpandBusinessWorker).IsDirectoryItemGetOnly;
            }

            set
            {
                // The setter writes straight to the worker and drops the value for any other
                // worker type. Execute does not copy this flag, because it already lives on the
                // worker. The completion handlers read it back through the getter.
                if (Worker is CDtAddressExpandBusinessWorker)
                {
                    (Worker as CDtAddressExpandBusinessWorker).IsDirectoryItemGetOnly = value;
                }
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>結果画面の結果表示用情報プロパティ</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        public CDtResultData ResultData { get; set; }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>ソートから呼ばれたかどうかのプロパティ</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        public bool IsSortActionFaxLibrary { get; set; }
        #endregion

        #region メンバ変数
        /// <summary>リセットイベント</summary>
        private AutoResetEvent m_resetEvent = new AutoResetEvent(false);
        #endregion

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>CDtAddressExpandCommand コンストラクター</summary>
        /// <param name="i_logicViewModel">ロジックViewModelインスタンス</param>
        /// <param name="i_commandParameter">コマンドパラメータ情報</param>
        /// <param name="i_navigationTreeItem">構成ビューアイテムインスタンス</param>
        /// <param name="i_folderItemWrapper">フォルダアイテムラッパーインスタンス</param>
        /// <param name="i_address">アドレスバーのアドレス文字列</param>
        /// --------------------------------------------------------------------------------------------------------------------
        public CDtAddressExpandCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem, CDtFolderItemWrapper i_folderItemWrapper, string i_address)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem, getBusinessWorker())
        {
            try
            {
                // Start and end are logged as a pair, with the end entry in finally, so it is
                // written even when argument handling throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // These checks run after the base constructor has already received the arguments.
                // ValidateArgument is reached only for a null value, and whatever it returns
                // replaces the local parameter.
                if (i_commandParameter == null)
                {
                    // 引数チェック
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // i_logicViewModel is dereferenced a few lines below to read the selected
                // navigation node, so this check has to stay before that read.
                if (i_logicViewModel == null)
                {
                    // 引数チェック
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // The folder item and address are kept as given, null included. Execute hands them
                // to the worker as ViewItemInfo and AddressPath.
                m_folderItemWrapper = i_folderItemWrapper;
                m_address = i_address;
                // Captures the navigation node that is selected when the command is built, not the
                // i_navigationTreeItem argument. The completion handlers compare the fetched tree
                // item with this snapshot to decide on thumbnail requests, and pass it to the
                // overflow and document-count messages.
                m_selectedNavigationTreeItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                // Defaults to false, and callers set it afterwards for sort-triggered runs.
                // Execute forwards it to the worker, and updateAllGroups skips the filter-group
                // refresh when it is true.
                IsSortActionFaxLibrary = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>CDtAddressExpandCommand コンストラクター</summary>
        /// <param name="i_logicViewModel">ロジックViewModelインスタンス</param>
        /// <param name="i_commandParameter">コマンドパラメータ情報</param>
        /// <param name="i_navigationTreeItem">構成ビューアイテムインスタンス</param>
        /// <param name="i_folderItemWrapper">フォルダアイテムラッパーインスタンス</param>
        /// <param name="i_address">アドレスバーのアドレス文字列</param>
        /// <param name="i_isSearchResultOpen">
        /// <para>呼出元が外部操作結果表示画面かどうか</para>
        /// <para>true:外部操作結果表示画面</para>
        /// <para>false:ファイルブラウザ</para>
        /// </param>
        /// --------------------------------------------------------------------------------------------------------------------
        public CDtAddressExpandCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
                                        CDtTreeItemViewModel i_navigationTreeItem, CDtFolderItemWrapper i_folderItemWrapper
                                        , string i_address, bool i_isSearchResultOpen)
            : this(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_folderItemWrapper, i_address)
        {
            // Stored after the chained constructor has run. Execute passes it to the worker. The
            // search-window completion path uses it to decide folder focusing and the follow-up
            // command that opens the file location.
            m_isSearchResultOpen = i_isSearchResultOpen;

            // Only a call from the external result screen into a cabinet whose IsThereforeLibrary
            // is true reaches the cache check. The selected navigation node and its logical root
            // must also both exist.
            if (m_isSearchResultOpen && this.Cabinet!=null && this.Cabinet.IsThereforeLibrary
                && this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null
                && this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode != null )
            {
                // The logical root's view item is read as a CDtCategory. Any other root type
                // leaves selectedCategory null, so nothing is cleared.
                CDtCategory selectedCategory = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode.ViewItem as CDtCategory;

                // 現在選択されているルートと今から取得しようとするルートが一致している場合
                if ( selectedCategory != null && selectedCategory.EqualsLocation(this.Cabinet.Address, StringComparison.OrdinalIgnoreCase))
                {
                    // キャッシュとファイル一覧をクリアする
                    CDtTreeItemViewModelExtension.ClearCacheAndFileList(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);
                }
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>アクションコマンドを実行する</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 処理実体（WorkerThread）に対して、必要な情報を設定し、実施要求する
                (Worker as CDtAddressExpandBusinessWorker).LogicViewModel = this.LogicViewModel;
                (Worker as CDtAddressExpandBusinessWorker).CommandParameter = this.CommandParameter;
                (Worker as CDtAddressExpandBusinessWorker).ViewItemInfo = this.m_folderItemWrapper;
                (Worker as CDtAddressExpandBusinessWorker).AddressPath = this.m_address;
                (Worker as CDtAddressExpandBusinessWorker).NavigationTreeItem = this.NavigationTreeItem;
                (Worker as CDtAddressExpandBusinessWorker).UpdateNavigationFileListView = UpdateNavigationFileListView;
                (Worker as CDtAddressExpandBusinessWorker).UpdateNavigationFileListViewWithSetGridView = UpdateNavigationFileListViewWithGetGridView;
                (Worker as CDtAddressExpandBusinessWorker).ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(LogicViewModel.Agent);
                (Worker as CDtAddressExpandBusinessWorker).IsCommonDialogInitialAddressExpand = CDtCabinetCommandUtility.CheckCommonDialogLoadedEvent(LogicViewModel);
                (Worker as CDtAddressExpandBusinessWorker).SelectedNavigationTreeItem = m_selectedNavigationTreeItem;
                (Worker as CDtAddressExpandBusinessWorker).HasGotAllProperties = CDtCabinetActionCommandUtility.HasGotAllProperties(LogicViewModel, NavigationTreeItem);
                (Worker as CDtAddressExpandBusinessWorker).IsSearchResultOpen = this.m_isSearchResultOpen;
                (Worker as CDtAddressExpandBusinessWorker).SearchItemGridViewClumn = LogicViewModel.Agent.Browser.Status.FileListData.Sort.GetSortedGridViewColumn();
                (Worker as CDtAddressExpandBusinessWorker).IsSortActionFaxLibrary = this.IsSortActionFaxLibrary;
                // Address-expanding mode is switched on only after every worker property is set.
                // Both completion handlers switch it off again, in their finally blocks or in the
                // early return, so the on and off calls must stay paired.
                CDtLogicViewModelUtility.SetAddressExpandingMode(LogicViewModel, true, true);

                // 外部操作結果表示画面が最小化されているならば元のサイズに戻す
                if (DtBrowserType.Search.Equals(CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, this.CommandParameter).Browser.Type))
                {
                    // Whether this is the search window is judged from the agent resolved through
                    // the command parameter. The window state that gets restored, however, belongs
                    // to this.LogicViewModel.Agent.
                    if (this.LogicViewModel.Agent.Browser.WindowState == WindowState.Minimized)
                    {
                        this.LogicViewModel.Agent.Browser.WindowState = WindowState.Normal;
                    }
                }

                // Cleared just before the worker starts, so a cancel flag left from an earlier run
                // cannot make CorrectToCancelResult rewrite this run's result.
                IsActionCommandCanceled = false;
                // Returns at once. The result arrives later through WorkerCompletedEventHandler,
                // which sends it to one of the two completion handlers.
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        ///<summary>関連するリスト取得条件かどうかを判定する.</summary> 
        ///<param name="i_viewItemInfo">i_viewItemInfo IDtViewItemInfo</param>
        /// --------------------------------------------------------------------------------------------------------------------
        public bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            // Every item is reported as a related list-get target, whatever i_viewItemInfo holds.
            return true;
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>キャンセル結果の補正を行う.</summary> 
        /// <param name="e">e RunWorkerCompletedEventArgs</param>
        /// --------------------------------------------------------------------------------------------------------------------
        public void CorrectToCancelResult(RunWorkerCompletedEventArgs e)
        {
            // Returns without change for a null argument, for a result that is not an object
            // array, and for a first slot that is not CDtResultData.
            if (e == null)
            {
                return;
            }

            // Slot 0 of the worker's object array carries the outcome; the other slots are not
            // looked at here.
            object[] resultObject = e.Result as object[];
            if (resultObject == null)
            {
                return;
            }

            CDtResultData resultData = resultObject[0] as CDtResultData;
            if (resultData == null)
            {
                return;
            }

            // Only a run whose IsActionCommandCanceled was set after Execute is corrected. For
            // example, a canceled run with Result Success is rewritten by
            // SetCommandCanceledResultData and the change is logged. A canceled run with Result
            // Failure is left as it is.
            if (this.IsActionCommandCanceled)
            {
                if (DtResultType.Failure.Equals(resultData.Result) == false)
                {
                    // The old result type is kept only for the log entry below, which records the
                    // value before and after the rewrite.
                    DtResultType oldResultData = resultData.Result;
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                    // Logged at level 1 with the class name, the old and new result types and the
                    // calling method.
                    CDtDefines.Logger.LogComment(1, MethodBase.GetCurrentMethod().DeclaringType.Name + " execution result is changed from [{0}] to [{1}] by {2}", oldResultData, resultData.Result, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>終期処理を行う</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        public void Dispose()
        {
            // 処理本体を呼び出す
            Dispose(true);

            // ファイナライザを抑止する
            System.GC.SuppressFinalize(this);
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>表示するユーザー名を設定する</summary>
        /// <param name="i_treeItem">参照元ツリーアイテム</param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void setUserName(CDtTreeItemViewModel i_treeItem)
        {
            // Starts empty, so a root without a displayable name writes an empty user name to the
            // status when the conditions below hold.
            string userName = string.Empty;

            // The tree item's root node supplies the name. A root that is not IDtRootItemInfo
            // leaves rootItem null, and that also blocks the status write below.
            IDtRootItemInfo rootItem = i_treeItem.RootNode.ViewItem as IDtRootItemInfo;
            if (rootItem != null)
            {
                // A cabinet root exposes its log-on name only when ViewLogOnUserName is set. Any
                // other root info gives its LogOnUserName unconditionally.
                CDtCabinet cabinet = rootItem as CDtCabinet;
                if (cabinet != null)
                {
                    if (cabinet.ViewLogOnUserName)
                    {
                        userName = cabinet.LogOnUserName;
                    }
                }
                else
                {
                    userName = rootItem.LogOnUserName;
                }
            }

            // ブラウザの場合
            if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type)
                && i_treeItem.IsSelected
                && (rootItem != null && i_treeItem.ViewItem.EqualsLocation(rootItem.Address, StringComparison.OrdinalIgnoreCase)))
            {
                // The status is written only when the main browser has this tree item selected and
                // the item's location matches the root address, compared case-insensitively. That
                // means the tree item is the root itself. For a child folder the current user name
                // stays.
                this.LogicViewModel.Agent.Browser.Status.UserName = userName;
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>Cabinetファイル一覧ビュー変更後の処理</summary>
        /// <param name="i_resultObject">ファイル一覧ビューに表示したアイテム群</param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void changeFileListView(object[] i_resultObject)
        {
            // Slot 2 of the worker result is the tree item whose list was fetched. The completion
            // handler calls this only after checking that slot is not null.
            CDtTreeItemViewModel treeItem = i_resultObject[2] as CDtTreeItemViewModel;
            CDtSearchItemWrapper searchItemWrapper = null;

            // An item under a logical root gets the cabinet grid view through
            // changeLibraryFileListView. An item whose root is a site gets the site grid view. Any
            // other tree item keeps its current columns.
            if (treeItem.LogicalRootNode != null)
            {
                // 引数の倉庫ビュー項目情報が検索条件の場合
                searchItemWrapper = treeItem.ViewItem as CDtSearchItemWrapper;
                // searchItemWrapper is null unless the tree item itself is a search item. This
                // lets changeLibraryFileListView leave filter nodes unchanged.
                changeLibraryFileListView(treeItem, searchItemWrapper);
            }
            else if (treeItem.RootNode != null && treeItem.RootNode.ViewItem is CDtSite)
            {
                // サイト倉庫ビューマネージャによる表示項目、列にて再描画
                CDtDisplayChangeCommandUtility.SetFileListData(this.LogicViewModel.CabinetPlugInDataManager.SiteGridViewManager.GetGridView(null, null),
                    this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.None, this.LogicViewModel,treeItem);
            }

            // setUserName repeats the main-browser and selection checks itself; this outer check
            // only saves the call.
            if (treeItem.IsSelected)
            {
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    setUserName(treeItem);
                }
            }

        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>倉庫用のファイル一覧ビュー変更後の処理</summary>
        /// <param name="i_treeViewModel">ツリー倉庫ビューアイテム情報</param>
        /// <param name="i_searchItemWrapper">倉庫ビュー項目</param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void changeLibraryFileListView(CDtTreeItemViewModel i_treeViewModel, CDtSearchItemWrapper i_searchItemWrapper)
        {
            // Recycle bins, and logical roots that are not cabinets, keep their current columns.
            CDtCabinet cabinet = i_treeViewModel.LogicalRootNode.ViewItem as CDtCabinet;
            CDtRecycleBin recycleBin = i_treeViewModel.ViewItem as CDtRecycleBin;
            if ((cabinet != null) && (recycleBin == null))
            {
                // 検索条件でなければ
                if (i_searchItemWrapper == null || !i_searchItemWrapper.IsFilter)
                {
                    // The grid view is looked up for the logical root, not the tree item. A null
                    // column config skips the refresh entirely.
                    CDtColumnConfig columnConfig = LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(i_treeViewModel.LogicalRootNode, LogicViewModel);
                    if (columnConfig != null)
                    {
                        //(Commonロジックの場合)GridViewManageクラスが返却したColumnConfigを使用して、ファイルリストの表示を実施する
                        // Fax倉庫の場合
                        if ((LogicViewModel.Agent.NavigationHelper.IsFaxLibraryActive))
                        {
                            // With a fax library active, the fax thumbnail type is used even for a
                            // category cabinet.
                            CDtDisplayChangeCommandUtility.SetFileListData(columnConfig, LogicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.Fax,
                                LogicViewModel, i_treeViewModel);
                        }
                        else
                        {
                            // 引数のカビネットがカテゴリ倉庫の場合
                            DtThumbnailDataType thumbnailType = DtThumbnailDataType.UnDefined;
                            // This is an exact type match, so only a CDtCategory instance itself
                            // gets DCP thumbnails. Any other cabinet type stays UnDefined.
                            if (typeof(CDtCategory).Equals(cabinet.GetType()))
                            {
                                thumbnailType = DtThumbnailDataType.DCP;
                            }

                            //(Commonロジックの場合)GridViewManageクラスが返却したColumnConfigを使用して、ファイルリストの表示を実施する
                            CDtDisplayChangeCommandUtility.SetFileListData(columnConfig, LogicViewModel.Agent.Browser.Status.FileListData.FileListType, thumbnailType,
                                LogicViewModel, i_treeViewModel);
                        }
                    }
                }
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>File検索窓のFile一覧ビュー変更後の処理</summary>
        /// <param name="i_resultObject">ファイル一覧ビューに表示したアイテム群</param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void changeFileListFromSearchWindow(object[] i_resultObject)
        {
            // Works like changeFileListView but has no filter check and no fax-library branch. A
            // filter search item or an active fax library therefore still gets the cabinet grid
            // view, with DCP or undefined thumbnails.
            CDtTreeItemViewModel treeItem = i_resultObject[2] as CDtTreeItemViewModel;
            if (treeItem.LogicalRootNode != null)
            {
                CDtCabinet cabinet = treeItem.LogicalRootNode.ViewItem as CDtCabinet;
                CDtRecycleBin recycleBin = treeItem.ViewItem as CDtRecycleBin;
                if ((cabinet != null) && (recycleBin == null))
                {
                    // A null column config leaves the current columns in place.
                    CDtColumnConfig cc = LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(treeItem.LogicalRootNode, LogicViewModel);
                    if (cc != null)
                    {
                        // 引数のカビネットがカテゴリ倉庫の場合
                        DtThumbnailDataType thumbnailType = DtThumbnailDataType.UnDefined;
                        if (typeof(CDtCategory).Equals(cabinet.GetType()))
                        {
                            thumbnailType = DtThumbnailDataType.DCP;
                        }

                        //(Commonロジックの場合)GridViewManageクラスが返却したColumnConfigを使用して、ファイルリストの表示を実施する
                        CDtDisplayChangeCommandUtility.SetFileListData(cc, LogicViewModel.Agent.Browser.Status.FileListData.FileListType, thumbnailType,
                                LogicViewModel, treeItem);
                    }

                }

            }
            else if (treeItem.RootNode != null && treeItem.RootNode.ViewItem is CDtSite)
            {
                // サイト倉庫ビューマネージャによる表示項目、列にて再描画
                CDtDisplayChangeCommandUtility.SetFileListData(this.LogicViewModel.CabinetPlugInDataManager.SiteGridViewManager.GetGridView(null, null),
                    this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.None, this.LogicViewModel, treeItem);
            }

            if (treeItem.IsSelected)
            {
                // There is no main-browser check here; setUserName applies its own before writing
                // the user name.
                setUserName(treeItem);
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>ファイル一覧ビュー変更後のフォーカス処理を行う</summary>
        /// <param name="i_resultObject">ファイル一覧ビューに表示したアイテム群</param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void focusOperation(object[] i_resultObject)
        {
            // Slot 1 is tried as three types. The else-if chain gives the file wrapper precedence,
            // then the working folder item, then the search item wrapper.
            CDtFileItemWrapper fileItemWRapper = i_resultObject[1] as CDtFileItemWrapper;
            CDtWorkingFolderItem workingFolderItemWrapper = i_resultObject[1] as CDtWorkingFolderItem;
            CDtSearchItemWrapper searchItemWrapper = i_resultObject[1] as CDtSearchItemWrapper;

            if (fileItemWRapper != null)
            {
                ObservableCollection<IDtViewItemInfo> fileListViewItems = this.LogicViewModel.Agent.Browser.Status.FileListItems;
                for (int fileListViewpaneIndex = 0; fileListViewpaneIndex < fileListViewItems.Count; fileListViewpaneIndex++)
                {
                    // Folder wrappers are excluded from the match, so only a non-folder entry
                    // equal to the file can be selected.
                    IDtViewItemInfo fileListViewItem = fileListViewItems[fileListViewpaneIndex];
                    // 対象ファイルが見つかった場合は選択する
                    if (!(fileListViewItem is CDtFolderItemWrapper) && fileListViewItem.EqualsItem(fileItemWRapper))
                    {
                        // The first match becomes the only selection and the file list pane gets
                        // focus. If no entry matches, the loop ends without moving focus.
                        this.LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(new Collection<IDtViewItemInfo>() { fileListViewItem });
                        CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                        return;
                    }
                }
            }
            else if (workingFolderItemWrapper != null)
            {
                ObservableCollection<IDtViewItemInfo> fileListViewItems = this.LogicViewModel.Agent.Browser.Status.FileListItems;
                for (int fileListViewpaneIndex = 0; fileListViewpaneIndex < fileListViewItems.Count; fileListViewpaneIndex++)
                {
                    IDtViewItemInfo fileListViewItem = fileListViewItems[fileListViewpaneIndex];
                    // Unlike the file case, an entry of any type may match the working folder
                    // item.
                    if (fileListViewItem.EqualsItem(workingFolderItemWrapper))
                    {
                        this.LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(new Collection<IDtViewItemInfo>() { fileListViewItem });
                        CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                        return;
                    }
                }
            }
            else if (searchItemWrapper != null && m_selectedFaxItems != null && m_selectedFaxItems.Count > 0)
            {
                // 倉庫でアイテムが選択された状態で起動した外部操作結果表示の場合
                focusOperationFaxLibrary();
            }
            else
            {
                // Reached for folder results, for a null slot, and for a search item with no saved
                // fax selection. Focus moves to the file list without selecting anything.
                CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>倉庫でアイテムが選択された状態で起動した外部操作結果表示の場合に、ファイル一覧ビュー変更後のフォーカス処理を行う</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        private void focusOperationFaxLibrary()
        {
            // m_selectedFaxItems was filled by the completion handler before the list was
            // refreshed. Here those items are mapped to entries of the refreshed file list and
            // selected.
            CDtCabinetUtility.SelectFileListViewPaneItems(CDtCabinetGetListCommon.GetSelectFileListViewPaneItems(m_selectedFaxItems, this.LogicViewModel), LogicViewModel);

            // Focus moves to the file list only when at least one saved item was found again.
            if (this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count != 0)
            {
                CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
            }

        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>検索窓から起動した外部操作結果表示の場合に、ファイル一覧ビュー変更後のフォーカス処理を行う</summary>
        /// <param name="i_resultObject">ファイル一覧ビューに表示したアイテム群</param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void focusOperationFromSearchWindow(object[] i_resultObject)
        {
            // Does nothing, not even a focus change, when no search window agent exists or this
            // view model's agent is not the main browser.
            if ( LogicViewModel.GetTargetAgent(DtBrowserType.Search) == null
                || !(DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type)))
            {
                return;
            }

            CDtFileItemWrapper fileItemWRapper = i_resultObject[1] as CDtFileItemWrapper;
            CDtFolderItemWrapper folderItemWrapper = i_resultObject[1] as CDtFolderItemWrapper;
            if (fileItemWRapper != null)
            {
                ObservableCollection<IDtViewItemInfo> fileListViewItems = LogicViewModel.Agent.Browser.Status.FileListItems;
                for (int fileListViewpaneIndex = 0; fileListViewpaneIndex < fileListViewItems.Count; fileListViewpaneIndex++)
                {
                    IDtViewItemInfo fileListViewItem = fileListViewItems[fileListViewpaneIndex];
                    if (!(fileListViewItem is CDtFolderItemWrapper) && fileListViewItem.EqualsItem(fileItemWRapper))
                    {
                        // CanPreviewCancel is set back to true after selecting, whatever its value
                        // was before, and even if the selection throws.
                        try
                        {
                            //外部操作からのShowプレビュー時にプレビューフォーカス障害対応
                            if (CommandParameter != null && CommandParameter.Id == DtCommandId.ShowContentCopyHistoryWindow)
                            {
                                LogicViewModel.LogicStatus.CanPreviewCancel = false;
                            }
                            LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(new Collection<IDtViewItemInfo>() { fileListViewItem });
                            CDtLogicViewModelUtility.SetCurrentPane(LogicViewModel.Agent, DtPaneType.FileList);
                        }
                        finally
                        {
                            LogicViewModel.LogicStatus.CanPreviewCancel = true;
                        }
                        return;
                    }
                }
            }
            // フォルダの場合
            else if (folderItemWrapper != null && m_isSearchResultOpen)
            {
                // Mirrors the file case with the roles swapped: file wrappers are skipped when
                // matching a folder. Folders are matched only for calls from the external result
                // screen. Other folder results fall through to the plain focus change below.
                ObservableCollection<IDtViewItemInfo> fileListViewItems = LogicViewModel.Agent.Browser.Status.FileListItems;
                for (int fileListViewpaneIndex = 0; fileListViewpaneIndex < fileListViewItems.Count; fileListViewpaneIndex++)
                {
                    IDtViewItemInfo fileListViewItem = fileListViewItems[fileListViewpaneIndex];
                    if (!(fileListViewItem is CDtFileItemWrapper) && fileListViewItem.EqualsItem(folderItemWrapper))
                    {
                        LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(new Collection<IDtViewItemInfo>() { fileListViewItem });
                        CDtLogicViewModelUtility.SetCurrentPane(LogicViewModel.Agent, DtPaneType.FileList);
                        return;
                    }
                }
            }
            else
            {
                // Reached when slot 1 is neither a file wrapper nor a matching folder case. A file
                // that is not found in the list leaves focus where it is.
                CDtLogicViewModelUtility.SetCurrentPane(LogicViewModel.Agent, DtPaneType.FileList);
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>業務ワーカーを生成する</summary>
        /// --------------------------------------------------------------------------------------------------------------------
        private static CDtAddressExpandBusinessWorker getBusinessWorker()
        {
            // Static because it is called from the constructor initializer, where instance members
            // cannot be used. Each command therefore owns its own new worker.
            return new CDtAddressExpandBusinessWorker();
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>終期処理補助メソッド</summary>
        /// <param name="disposing">
        /// 終期処理は呼び出し方法によっては、他のプロパティも終期化しようとしてしまい、
        /// 終期化されたプロパティにアクセスして例外が発生するのを防ぐため使用する((trueならOK！)。</param>
        /// <remarks>[終期処理](各メンバ変数の参照破棄・解放・終期化処理実施メソッド呼出)</remarks>
        /// --------------------------------------------------------------------------------------------------------------------
        protected virtual void Dispose(bool disposing)
        {
            // falseならGCにより呼び出され、メンバ変数が参照破棄済み・終期化済みの可能性があるため、これらの変数の終期処理は実施してはいけない
            if (disposing)
            {
                // The event is closed only on explicit disposal. Both completion handlers call Set
                // on it, so dispose the command only after its worker has completed.
                if (m_resetEvent != null)
                {
                    m_resetEvent.Close();
                }
            }
        }


        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>ビューモニタの設定処理を行う</summary>
        /// <param name="i_treeItem">対象のツリーアイテム。最終ビューに張り付いているツリーアイテム。</param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void settingViewMonitor(CDtTreeItemViewModel i_treeItem)
        {
            // Defaults to Empty. That is also the result for sites, search items, folders, non-fax
            // cabinets, category search items and any type not listed here.
            DtFolderType folderType = DtFolderType.Empty;
            if (i_treeItem != null)
            {
                // サイト
                if (typeof(CDtSite).Equals(i_treeItem.ViewItem.GetType()))
                {
                    folderType = DtFolderType.Empty;
                }
                // WorkingFolder
                else if (typeof(CDtWorkingFolder).Equals(i_treeItem.ViewItem.GetType()))
                {
                    // A working folder switches polling and file system watching off before the
                    // cabinet capabilities below are read.
                    folderType = DtFolderType.WorkingFolder;
                    LogicViewModel.ViewMonitorManager.CanPolling = false;
                    LogicViewModel.ViewMonitorManager.CanFileSystemWatcher = false;
                }
                // 検索ビュー
                else if (typeof(CDtSearchItemWrapper).Equals(i_treeItem.ViewItem.GetType()))
                {
                    folderType = DtFolderType.Empty;
                }
                // フォルダ
                else if (typeof(CDtFolderItemWrapper).Equals(i_treeItem.ViewItem.GetType()))
                {
                    folderType = DtFolderType.Empty;
                }
                // 倉庫。カテゴリのルートノードにカビネットが来るのは通常。
                else if (typeof(CDtCabinet).Equals(i_treeItem.ViewItem.GetType()) || typeof(CDtCategory).Equals(i_treeItem.ViewItem.GetType()))
                {
                    // A fax library root is the only cabinet case with its own folder type; other
                    // cabinets and categories use Empty.
                    if ((i_treeItem.ViewItem as CDtCabinet).IsFaxLibrary)
                    {
                        folderType = DtFolderType.FaxLibraryRootFolder;
                    }
                    else
                    {
                        folderType = DtFolderType.Empty;
                    }
                }
                // カテゴリ配下の検索ビュー
                else if (typeof(CDtCategorySearchItemWrapper).Equals(i_treeItem.ViewItem.GetType()))
                {
                    folderType = DtFolderType.Empty;
                }

                // ポーリング、ファイルシステムWatcherのポーリングは、倉庫単位で有効
                if (this.Cabinet != null && this.Cabinet.CabinetCapability != null)
                {
                    // カビネットにアクセスが必要な情報をロジックビューモデルにもたせておく
                    LogicViewModel.ViewMonitorManager.CanPolling = this.Cabinet.CabinetCapability.CanPolling;
                    // Together with the line above, this runs for every tree item when the cabinet
                    // reports capabilities. It then replaces the false values set for a working
                    // folder above.
                    LogicViewModel.ViewMonitorManager.CanFileSystemWatcher = this.Cabinet.CabinetCapability.CanFileSystemWatcher;
                }

                // Initialize receives the tree item and the chosen folder type after both monitor
                // flags have their final values. A null tree item skips all of this.
                LogicViewModel.ViewMonitorManager.Initialize(i_treeItem, folderType);
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>ユーザーが検索窓、本体の先頭フォルダでそれぞれ指定した条件を適応させたツリーのために
        ///          条件付のグループを現在の表示アイテムすべて再セットアップ</summary>
        /// <param name="i_treeItemViewModel">ツリーアイテムビューモデル</param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void updateAllGroups(CDtTreeItemViewModel i_treeItemViewModel)
        {
            // 起因のツリーから条件付のツリー親を探す
            CDtTreeItemViewModel condParent = CDtCabinetUtility.GetParentFilter(i_treeItemViewModel);

            // Skipped for sort-triggered runs and when the tree item has no filtering parent.
            if ( condParent != null && !this.IsSortActionFaxLibrary)
            {
                CDtSearchItemWrapper filterItem = condParent.ViewItem as CDtSearchItemWrapper;

                // 条件付ツリーなら再セットアップ
                if (filterItem != null && filterItem.IsNeedUpdateFilterCondtion())
                {
                    // Refreshes the navigation pane for the triggering tree item in the owner
                    // window, and only when a view monitor manager exists.
                    if (this.LogicViewModel.ViewMonitorManager != null)
                    {
                        this.LogicViewModel.ViewMonitorManager.UpdateNavigationPane(this.LogicViewModel.Agent.OwnerWindow, i_treeItemViewModel);
                    }
                }
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>ワーカースレッド完了時の処理を行う.</summary>
        /// <param name="sender">sender BackgroundWorker</param>
        /// <param name="e">e RunWorkerCompletedEventArgs</param>
        /// --------------------------------------------------------------------------------------------------------------------
        public override void WorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Dispatch depends on the command parameter's browser type. The search-window
                // handler also requires this view model's agent to be the main browser, and
                // otherwise only resets state.
                if (this.CommandParameter.BrowserType == DtBrowserType.Search)
                {
                    cabinetAddressExpandWorkerCompletedEventHandlerOnSearchWindow(sender, e);
                }
                else
                {
                    cabinetAddressExpandWorkerCompletedEventHandler(sender, e);
                }
            }
            finally
            {
                // The base handler runs in finally, so it is reached even when either handler
                // throws or returns early.
                base.WorkerCompletedEventHandler(sender, e);
            }
        }


        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>Cabinet のアドレス展開コマンドの戻り値処理</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void cabinetAddressExpandWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            CDtTreeItemViewModel treeItem = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The result is corrected before it is read. A canceled run that did not fail is
                // therefore judged below by its rewritten result data.
                CorrectToCancelResult(e);

                // 処理完了通知内容を確認
                object[] resultObject = e.Result as object[];
                // Slot 0 decides the outcome. Slots 1 and 2 are read only after the failure and
                // error branches have returned.
                CDtResultData resultData = resultObject[0] as CDtResultData;

                // 情報メッセージを表示する
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, resultData);

                // 操作失敗
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    //アドレス履歴未登録のため、削除
                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(LogicViewModel);
                    // Failure returns after removing the pending address bar history entry. The
                    // finally still ends address-expanding mode and signals m_resetEvent.
                    return;
                }

                // エラー発生
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    // IsAddressUpdate is nullable, and only an explicit true counts as an address
                    // update. In that case the error is replaced by an address message built with
                    // error code 001, and the file list is cleared. The finally resets the flag to
                    // null.
                    if (this.LogicViewModel.LogicStatus.IsAddressUpdate.HasValue && this.LogicViewModel.LogicStatus.IsAddressUpdate.Value)
                    {
                        // Out-of-memory messages are kept as they are rather than replaced by the
                        // address message.
                        if (!CDtBrowserUtility.ContainsOutOfMemoryMessage(resultData.ErrorMessageData))
                        {
                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtCabinetHelper.GetMessageId_MG_ADR_0003_OR_MG_ADR_0008(this.NavigationTreeItem),
                                new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                            resultData.ErrorType = DtResultErrorType.Error;
                        }
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                        this.LogicViewModel.Agent.FileListHelper.ClearFileListItems();
                    }
                    else
                    {
                        // Without an address update, the worker's own error message is shown and
                        // the file list is left as it is.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    }

                    //アドレス履歴未登録のため、削除
                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(LogicViewModel);
                    return;
                }

                // ファイル一覧ビュー変更後の戻り値を取得する
                CDtFileItemWrapper fileItemWRapper = resultObject[1] as CDtFileItemWrapper;
                CDtWorkingFolderItem workingFolderItemWrapper = resultObject[1] as CDtWorkingFolderItem;
                CDtSearchItemWrapper searchItemWrapper = resultObject[1] as CDtSearchItemWrapper;

                // Opening a file stops the next history entry from being added and then points the
                // address at the file. This happens only when input history adding is allowed.
                if (fileItemWRapper != null && this.LogicViewModel.Agent.AddressHelper.CanInputHistoryAdd)
                {
                    // ファイルを開く場合はアドレス履歴に追加しない
                    this.LogicViewModel.Agent.AddressHelper.CanHistoryAdd = false;

                    this.LogicViewModel.Agent.AddressHelper.SetCurrentAddress(fileItemWRapper);
                }
                else if (searchItemWrapper != null)
                {
                    // 選択中のFaxアイテムを保持する
                    m_selectedFaxItems = new Collection<CDtItem>();
                    // The current selection is copied before changeFileListView and
                    // UpdateNavigationFileListView replace the list. This lets
                    // focusOperationFaxLibrary reselect the same fax items afterwards. Non-fax
                    // entries are dropped, and each run starts a new collection.
                    foreach (IDtViewItemInfo selectedItem in this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
                    {
                        CDtFaxItemWrapper faxItemWrpper = selectedItem as CDtFaxItemWrapper;
                        if (faxItemWrpper != null)
                        {
                            m_selectedFaxItems.Add(faxItemWrpper.FaxItem);
                        }
                    }
                }

                // Slot 2 may be null. The list, thumbnail and search-state updates are then
                // skipped, but the steps after this block still run.
                treeItem = resultObject[2] as CDtTreeItemViewModel;
                if (treeItem != null)
                {
                    // ファイル一覧ビュー情報を更新する
                    changeFileListView(resultObject);

                    if (this.LogicViewModel != null)
                    {
                        // For file and working folder results,
                        // HasRaisedSelectedEventByAddressExpand is true only while
                        // UpdateNavigationFileListView runs and is cleared right after.
                        if (fileItemWRapper != null || workingFolderItemWrapper != null)
                        {
                            this.LogicViewModel.LogicStatus.HasRaisedSelectedEventByAddressExpand = true;
                        }
                    }

                    // ディレクトリ一覧のみ取得の場合以外はUpdateNavigationFileListViewを実行する
                    if (!IsDirectoryItemGetOnly)
                    {
                        // A search item result uses the overload with a null second argument and
                        // leaves the context menu collapse list alone. Any other result uses the
                        // overload with two true flags and then recomputes the hidden context menu
                        // entries for this cabinet.
                        if (searchItemWrapper != null)
                        {
                            UpdateNavigationFileListView(treeItem, null);
                        }
                        else
                        {
                            UpdateNavigationFileListView(treeItem, true, true);

                            // 非表示の対象を取得して設定する
                            CDtCabinetCommandUtility.SetContextMenuCollapseList(this.Cabinet, this.LogicViewModel.Agent);
                        }
                    }

                    if (this.LogicViewModel != null)
                    {
                        if (fileItemWRapper != null || workingFolderItemWrapper != null)
                        {
                            this.LogicViewModel.LogicStatus.HasRaisedSelectedEventByAddressExpand = false;
                        }
                    }

                    // ごみ箱の場合は表示件数情報をセットアップする
                    CDtRecycleBin recycleBin = treeItem.ViewItem as CDtRecycleBin;
                    if (recycleBin != null)
                    {
                        // For example, zero cached subfolder and file entries set
                        // IsRecycleBinItemcount to false, and one or more entries set it to true.
                        if (treeItem.CacheItems.SubFolderFileInfos.Count.Equals(0))
                        {
                            recycleBin.IsRecycleBinItemcount = false;
                        }
                        else
                        {
                            recycleBin.IsRecycleBinItemcount = true;
                        }
                    }

                    // Thumbnails are requested only in the main browser and only when the fetched
                    // tree item is the node selected at construction. A file or working folder
                    // item is queued alone with the current parent and list type; otherwise the
                    // whole container is pushed.
                    if (treeItem.Equals(m_selectedNavigationTreeItem))
                    {
                        // サムネイル作成要求
                        if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                        {
                            if (fileItemWRapper != null)
                            {
                                LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(
                                    fileItemWRapper, LogicViewModel.Agent.Browser.Status.FileListData.ParentNode, LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
                            }
                            else if (workingFolderItemWrapper != null)
                            {
                                LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(
                                    workingFolderItemWrapper, LogicViewModel.Agent.Browser.Status.FileListData.ParentNode, LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
                            }
                            else
                            {
                                LogicViewModel.Agent.FileListHelper.PushContainerForItems();
                            }
                        }
                    }
                }

                // Focus and address bar changes are skipped for directory-only runs.
                // focusOperation runs after the fax selection was captured above, which it relies
                // on.
                if (!IsDirectoryItemGetOnly)
                {
                    if (this.CommandParameter.IsFocus)
                    {
                        focusOperation(resultObject);
                    }

                    // This call comes after the file address set earlier for file results, and
                    // uses the tree item's view item.
                    this.LogicViewModel.Agent.AddressHelper.SetCurrentAddress(treeItem.ViewItem);
                }

                // プレビューで表示中かどうか
                bool previewDownload = CDtPreviewCommon.CanPreviewDownload(this.Cabinet);
                // The preview is canceled for working folder results, and whenever the cabinet
                // does not allow preview download.
                if ((workingFolderItemWrapper != null) || (!previewDownload))
                {
                    CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.ContentChanged, DtPreviewWindow.MainWindow);
                }

                // プロパティビュー情報を更新する
                this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                // ビューモニタはブラウザのみ設定する
                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type) && treeItem != null)
                {
                    IDtMonitorTargetViewItem viewItem = treeItem.ViewItem as IDtMonitorTargetViewItem;
                    // Only folders with monitoring enabled get the emphasis update and the monitor
                    // window update.
                    if (viewItem != null && viewItem.IsEnabledMonitoringFolder)
                    {
                        if (fileItemWRapper != null)
                        {
                            try
                            {
                                //強調表示対象のファイルでない場合は、強調表示を解除する
                                if (CDtMonitorTargetCommon.IsEmphasisFile(viewItem.MonitorTargetLocation, fileItemWRapper.FileLeafName) == false)
                                {
                                    // A file outside the emphasis set loses its highlight and is
                                    // refreshed with its own data. A CIwException from this step
                                    // is logged and swallowed, so completion continues.
                                    fileItemWRapper.SetEmphasis(false);
                                    fileItemWRapper.UpdateData(fileItemWRapper);
                                }
                            }
                            catch (CIwException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }

                        // 監視ウィンドウの更新を要求する
                        Delegate updateRateDocumentMonitorWindowDelegate =
                            LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                        if (updateRateDocumentMonitorWindowDelegate != null)
                        {
                            DtNewArrivalUpdateDataTypes updateCommand = DtNewArrivalUpdateDataTypes.Check;
                            // The monitor window update is posted through the agent with the
                            // monitored location, false and the Check update type. A null delegate
                            // skips it.
                            LogicViewModel.Agent.BeginInvoke(updateRateDocumentMonitorWindowDelegate,
                                viewItem.MonitorTargetLocation, false, updateCommand);
                        }
                    }

                    // ビューモニタを設定する
                    settingViewMonitor(treeItem);
                }

                // Results that are not search items end here, after the overflow and
                // document-count messages. The search-state updates below apply only to search
                // item results.
                if (searchItemWrapper == null)
                {
                    // ファイル一覧ビューリスト取得数上限超過情報の場合は、メッセージダイアログを出力する
                    CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, m_selectedNavigationTreeItem);
                    CDtDBManagerCrawlScopeSetCommand.ShowMessageDBManagerQualityGuaranteeDocumentCountOver(this.Cabinet, this.LogicViewModel, m_selectedNavigationTreeItem, this.CommandParameter, resultData);
                    return;
                }

                if (treeItem != null)
                {
                    // 検索条件のリスト取得状態を更新する
                    searchItemWrapper.IsExecuteListGet = true;
                    // Marks the search item as listed so its next expansion does not fetch again.
                    // It also records the child group count when child nodes exist.
                    searchItemWrapper.IsExecuteGetListOnExpand = false;
                    if (treeItem.ChildNodes != null)
                    {
                        searchItemWrapper.ChildGroupCount = treeItem.ChildNodes.Count;
                    }

                    if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                    {
                        // Filter groups are refreshed only in the main browser.
                        updateAllGroups(treeItem);
                    }
                }
            }
            finally
            {
                // Runs on every path, including the failure and error returns. It clears
                // IsAddressUpdate, leaves address-expanding mode and signals m_resetEvent.
                this.LogicViewModel.LogicStatus.IsAddressUpdate = null;
                CDtLogicViewModelUtility.SetAddressExpandingMode(LogicViewModel, false, true);
                m_resetEvent.Set();

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// --------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// 検索結果表示の Cabinet のアドレス展開コマンドの戻り値処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// --------------------------------------------------------------------------------------------------------------------
        private void cabinetAddressExpandWorkerCompletedEventHandlerOnSearchWindow(object sender, RunWorkerCompletedEventArgs e)
        {
            // Unless a search window agent exists and this command runs in the main browser, only
            // the state that the finally below resets is reset here, and nothing else is done.
            CDtUIAgent searchAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
            if (searchAgent == null
                || !(DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type)))
            {
                // 検索窓表示がなければ状態を戻して終了します
                this.LogicViewModel.LogicStatus.IsAddressUpdate = null;
                CDtLogicViewModelUtility.SetAddressExpandingMode(LogicViewModel, false, true);
                m_resetEvent.Set();
                return;
            }

            CDtTreeItemViewModel treeItem = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Applies the same cancel correction as the main handler before the outcome is
                // read.
                CorrectToCancelResult(e);

                // 処理完了通知内容を確認
                object[] resultObject = e.Result as object[];
                // On this path, messages are shown with the search agent's owner window rather
                // than OwnerWindowInfo.
                CDtResultData resultData = resultObject[0] as CDtResultData;

                // 情報メッセージを表示する
                CDtCabinetActionCommandUtility.ShowMessageInformationData(searchAgent.OwnerWindow, resultData);

                // 操作失敗
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    //アドレス履歴未登録のため、削除
                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(LogicViewModel);
                    return;
                }

                // エラー発生
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    // Uses the same address-error replacement as the main handler, but with error
                    // code 011 and the search window as owner. The file list of this view model's
                    // agent is still the one cleared.
                    if (this.LogicViewModel.LogicStatus.IsAddressUpdate.HasValue && this.LogicViewModel.LogicStatus.IsAddressUpdate.Value)
                    {
                        if (!CDtBrowserUtility.ContainsOutOfMemoryMessage(resultData.ErrorMessageData))
                        {
                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtCabinetHelper.GetMessageId_MG_ADR_0003_OR_MG_ADR_0008(this.NavigationTreeItem),
                                new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
                            resultData.ErrorType = DtResultErrorType.Error;
                        }
                        CDtBrowserMessageBoxHelper.ShowMessageBox(searchAgent.OwnerWindow, resultData.ErrorMessageData);
                        this.LogicViewModel.Agent.FileListHelper.ClearFileListItems();
                    }
                    else
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(searchAgent.OwnerWindow, resultData.ErrorMessageData);
                    }

                    //アドレス履歴未登録のため、削除
                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(LogicViewModel);
                    return;
                }

                // ファイル一覧ビュー変更後の戻り値を取得する
                CDtFileItemWrapper fileItemWRapper = resultObject[1] as CDtFileItemWrapper;
                CDtWorkingFolderItem workingFolderItemWrapper = resultObject[1] as CDtWorkingFolderItem;

                // This path does not capture a search item selection; slot 1 is checked only for
                // file and working folder items.
                if (fileItemWRapper != null && this.LogicViewModel.Agent.AddressHelper.CanInputHistoryAdd)
                {
                    // ファイルを開く場合はアドレス履歴に追加しない
                    this.LogicViewModel.Agent.AddressHelper.CanHistoryAdd = false;

                    this.LogicViewModel.Agent.AddressHelper.SetCurrentAddress(fileItemWRapper);
                }

                treeItem = resultObject[2] as CDtTreeItemViewModel;
                if (treeItem != null)
                {
                    // ファイル一覧ビュー情報を更新する
                    changeFileListFromSearchWindow(resultObject);

                    if (this.LogicViewModel != null)
                    {
                        if (fileItemWRapper != null || workingFolderItemWrapper != null)
                        {
                            this.LogicViewModel.LogicStatus.HasRaisedSelectedEventByAddressExpand = true;
                        }
                    }

                    if (!IsDirectoryItemGetOnly)
                    {
                        // Every run that is not directory-only uses the overload with two true
                        // flags. No context menu collapse list is set here.
                        UpdateNavigationFileListView(treeItem, true, true);
                    }

                    // The selected-event flag is cleared straight after the list update, as in the
                    // main handler.
                    if (this.LogicViewModel != null && (fileItemWRapper != null || workingFolderItemWrapper != null))
                    {
                        this.LogicViewModel.LogicStatus.HasRaisedSelectedEventByAddressExpand = false;
                    }

                    // Thumbnail requests follow the same rule as the main handler: only the node
                    // selected at construction, only in the main browser.
                    if (treeItem.Equals(m_selectedNavigationTreeItem))
                    {
                        // サムネイル作成要求
                        if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                        {
                            if (fileItemWRapper != null)
                            {
                                LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(
                                    fileItemWRapper, LogicViewModel.Agent.Browser.Status.FileListData.ParentNode, LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
                            }
                            else if (workingFolderItemWrapper != null)
                            {
                                LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(
                                    workingFolderItemWrapper, LogicViewModel.Agent.Browser.Status.FileListData.ParentNode, LogicViewModel.Agent.Browser.Status.FileListData.FileListType);

                            }
                            else
                            {
                                LogicViewModel.Agent.FileListHelper.PushContainerForItems();
                            }
                        }
                    }
                }

                // Unlike the main handler, focus and the address bar update are not skipped for
                // directory-only runs.
                if (this.CommandParameter.IsFocus)
                {
                    focusOperationFromSearchWindow(resultObject);
                }

                this.LogicViewModel.Agent.AddressHelper.SetCurrentAddress(treeItem.ViewItem);

                // プレビューのダウンロードを中断する
                if (this.CommandParameter != null && this.CommandParameter.Id != DtCommandId.ShowContentCopyHistoryWindow
                    && !CDtPreviewCommon.CanPreviewDownload(this.Cabinet))
                {
                    // The preview is kept for the content copy history command and whenever the
                    // cabinet allows preview download. A null CommandParameter also keeps it.
                    CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.ContentChanged, DtPreviewWindow.MainWindow);
                }

                // プロパティビュー情報を更新する
                this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                // ビューモニタはブラウザのみ設定する
                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type) && treeItem != null)
                {
                    IDtMonitorTargetViewItem viewItem = treeItem.ViewItem as IDtMonitorTargetViewItem;
                    if (viewItem != null && viewItem.IsEnabledMonitoringFolder)
                    {
                        if (fileItemWRapper != null)
                        {
                            try
                            {
                                //強調表示対象のファイルでない場合は、強調表示を解除する
                                if (CDtMonitorTargetCommon.IsEmphasisFile(viewItem.MonitorTargetLocation, fileItemWRapper.FileLeafName) == false)
                                {
                                    fileItemWRapper.SetEmphasis(false);
                                    fileItemWRapper.UpdateData(fileItemWRapper);
                                }
                            }
                            catch (CIwException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }

                        // 監視ウィンドウの更新を要求する
                        Delegate updateRateDocumentMonitorWindowDelegate =
                            LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                        if (updateRateDocumentMonitorWindowDelegate != null)
                        {
                            DtNewArrivalUpdateDataTypes updateCommand = DtNewArrivalUpdateDataTypes.Check;
                            LogicViewModel.Agent.BeginInvoke(updateRateDocumentMonitorWindowDelegate,
                                viewItem.MonitorTargetLocation, false, updateCommand);
                        }

                    }

                    // ビューモニタを設定する
                    settingViewMonitor(treeItem);
                }

                // ファイル一覧ビューリスト取得数上限超過情報の場合は、メッセージダイアログを出力する
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, m_selectedNavigationTreeItem);

                // Here both messages are shown for every non-failing result, whether slot 1 is a
                // search item or not.
                CDtDBManagerCrawlScopeSetCommand.ShowMessageDBManagerQualityGuaranteeDocumentCountOver(this.Cabinet, this.LogicViewModel, m_selectedNavigationTreeItem, CommandParameter, resultData);

                // 外部操作結果表示画面からの呼出の場合は、ファイルの場所を開く
                if (m_isSearchResultOpen && this.CommandParameter != null && this.Cabinet != null && this.Cabinet.IsThereforeLibrary)
                {
                    // For calls from the external result screen into a cabinet whose
                    // IsThereforeLibrary is true, a location-of-file open command is built. It is
                    // handed to the action command invoker after this list fetch, rather than run
                    // inside this handler.
                    CDtCategoryLocationOfFileOpenCommand locationOfFileOpenCommand = new CDtCategoryLocationOfFileOpenCommand(this.LogicViewModel, this.CommandParameter, this.NavigationTreeItem);
                    this.LogicViewModel.ActionCommandInvoker.PushActionCommand(locationOfFileOpenCommand);
                }
            }
            finally
            {
                // Performs the same reset as the early return above and the main handler's
                // finally.
                this.LogicViewModel.LogicStatus.IsAddressUpdate = null;
                CDtLogicViewModelUtility.SetAddressExpandingMode(LogicViewModel, false, true);
                m_resetEvent.Set();

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
