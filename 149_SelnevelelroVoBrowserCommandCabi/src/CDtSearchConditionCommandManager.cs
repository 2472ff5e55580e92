/*
 * Routes command ids to the can-execute and execute handlers for a search window and for saved
 * search conditions, and returns null from both entry points when the parameter is null or its id
 * has no branch. Most handlers read LogicViewModel, so InitializeMember has to run first. The show
 * handler builds a CDtSearchWindow and stores it in SearchWindow, and the closed handler disposes
 * it. The closing handler stores the window's condition through SetBeforeSearchConditionData, and
 * the next show reads it back as its starting condition. Execute handlers log start and end in a
 * finally block, so the result is logged on every return path.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Dialog;
using System.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Selnevel.elroVo.Browser.ViewModel.UI;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    #region 検索条件系
    /// <summary>
    /// 検索条件系の管理クラス
    /// </summary>
    public partial class CDtSearchConditionCommandManager : IDtCommandManager
    {
        /// <summary>
        /// 論理層のViewModel
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// 検索窓
        /// </summary>
        internal CDtSearchWindow SearchWindow { get; set; }

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtSearchConditionCommandManager()
        {
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Viewの初期化
        /// </summary>
        /// <param name="i_logicViewModel">論理層ViewModel</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Stores the view model that the instance handlers and addSearchCondition read. Until
            // this runs, LogicViewModel is null, so any handler that reads it would throw.
            this.LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// コマンドの実行可否を判定するメソッド
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行結果：true：可 false：不可 null：コマンドが存在しない。</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // A null parameter gives the same null as an unknown id, which callers read as "no
            // such command here" rather than as false.
            if (i_commandParameter == null)
            {
                return null;
            }
            // The as cast yields null when the parameter is not the CDtSearchConditionData generic
            // form. The handlers that receive it then treat it as missing and report false.
            CDtCommandParameter<CDtSearchConditionData> searchConditionData =
                i_commandParameter as CDtCommandParameter<CDtSearchConditionData>;
            // Ids are tested in this order with Equals, and the first match decides. Each id
            // appears once, so the order does not change the result.
            if (DtCommandId.DtWI_0001_0033.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchConditionAddButtonCommand();
            }
            else if (DtCommandId.DtWI_0001_0034.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchConditionAddCommand(searchConditionData);
            }
            else if (DtCommandId.DtWI_0001_0035.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchConditionsSetCommand(i_commandParameter);
            }
            else if (DtCommandId.DtWI_0001_0062.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchConditionsShowCommand(i_commandParameter);
            }
            else if (DtCommandId.LocationOfFileOpen.Equals(i_commandParameter.Id))
            {
                return canExecuteLocationOfFileOpenCommand(i_commandParameter);
            }
            else if (DtCommandId.LO1002.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchWindowShowCommand();
            }
            else if (DtCommandId.DtWI_0001_0023.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchInitializedCommand();
            }
            else if (DtCommandId.DtWI_0001_0024.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchContentRenderedCommand();
            }
            else if (DtCommandId.DtWI_0001_0003.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchClosingCommand(i_commandParameter);
            }
            else if (DtCommandId.DtWI_0001_0038.Equals(i_commandParameter.Id))
            {
                return canExecuteSearchClosedCommand(i_commandParameter);
            }
            // An id with no branch returns null, so a dispatcher can tell "not handled here" apart
            // from a refusal (false).
            return null;
        }

        /// <summary>
        /// コマンドの実行メソッド
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功 false：失敗 null：該当コマンドなし</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                return null;
            }
            // This cast is shared by the branches that expect CDtSearchConditionData. The set and
            // closing branches cast the base parameter to their own generic types instead.
            CDtCommandParameter<CDtSearchConditionData> searchConditionData =
                i_commandParameter as CDtCommandParameter<CDtSearchConditionData>;
            if (DtCommandId.DtWI_0001_0033.Equals(i_commandParameter.Id))
            {
                return this.executeSearchConditionAddButtonCommand(searchConditionData);
            }
            else if (DtCommandId.DtWI_0001_0034.Equals(i_commandParameter.Id))
            {
                return this.executeSearchConditionAddCommand(searchConditionData);
            }
            else if (DtCommandId.DtWI_0001_0035.Equals(i_commandParameter.Id))
            {
                // If the parameter is not a CDtCommandParameter<Binding>, the cast gives null and
                // the handler returns false without changing anything.
                return this.executeSearchConditionsSetCommand(i_commandParameter as CDtCommandParameter<System.Windows.Data.Binding>);
            }
            else if (DtCommandId.LocationOfFileOpen.Equals(i_commandParameter.Id))
            {
                return this.executeLocationOfFileOpenCommand(i_commandParameter);
            }
            else if (DtCommandId.LO1002.Equals(i_commandParameter.Id))
            {
                return this.executeSearchWindowShowCommand(i_commandParameter);
            }
            else if (DtCommandId.DtWI_0001_0023.Equals(i_commandParameter.Id))
            {
                return this.executeSearchInitializedCommand(searchConditionData);
            }
            else if (DtCommandId.DtWI_0001_0024.Equals(i_commandParameter.Id))
            {
                return this.executeSearchContentRenderedCommand(searchConditionData);
            }
            else if (DtCommandId.DtWI_0001_0003.Equals(i_commandParameter.Id))
            {
                return this.executeSearchClosingCommand(i_commandParameter as CDtCommandParameter<CancelEventArgs>);
            }
            else if (DtCommandId.DtWI_0001_0038.Equals(i_commandParameter.Id))
            {
                return this.executeSearchClosedCommand();
            }
            // Ids without a branch here, DtWI_0001_0062 included, return null.
            return null;
        }

        /// <summary>
        /// IDtActionCommandInvokable取得メソッド
        ///  このクラスではnullを返します。
        /// </summary>
        /// <param name="i_actionCommandType">取得するIDtActionCommandInvokableの型</param>
        /// <param name="i_args">取得に必要な引数</param>
        /// <returns>生成したIDtActionCommandInvokable</returns>
        /// <remarks>このクラスではnullを返します。</remarks>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, Object[] i_args)
        {
            // Returns null for every type and argument array, so this manager exposes no action
            // commands.
            return null;
        }

        /// <summary>
        /// サブコマンドマネージャ取得メソッド
        /// このクラスではnullを返します。
        /// </summary>
        /// <param name="i_subCommandManagerType">第二階層以降のコマンドマネージャの種類</param>
        /// <returns>第二階層以降のコマンドマネージャ</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // このクラスではnullを返します。
            return null;
        }
        #endregion

        #region Command実行処理
        #region 検索条件追加ボタン
        /// <summary>
        /// 検索条件追加ボタンの実行可能判定
        /// </summary>
        /// <returns>true：可 false：不可</returns>
        static private bool canExecuteSearchConditionAddButtonCommand()
        {
            // Always true; no state is consulted, so the button is always enabled and the execute
            // step does the real checks.
            return true;
        }

        /// <summary>
        /// 検索条件追加ボタン押下時の処理
        /// </summary>
        /// <param name="i_commandParameter">コマンドのパラメーター</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeSearchConditionAddButtonCommand(CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            // ret is declared outside the try block so the finally block can log the value
            // actually returned. Every early return logs false.
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                // A missing parameter or missing condition data ends with false before any dialog
                // can open.
                if (i_commandParameter == null || i_commandParameter.Args == null)
                {
                    return ret;
                }
                // 画面表示可否チェック
                if (canExecuteSearchConditionAddCommand(i_commandParameter))
                {
                    // Reached only when the condition has a non-empty Location. For example,
                    // Location "" leaves ret false and shows no name dialog.
                    ret = this.addSearchCondition(i_commandParameter.Args);
                }

                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                    "result={0}",
                    new object[] { ret });
            }
        }
        #endregion

        #region 検索条件追加
        /// <summary>
        /// 検索条件追加の実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：可 false：不可</returns>
        private static bool canExecuteSearchConditionAddCommand(CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            // False for a null parameter, null Args, or a null or empty Location. Any non-empty
            // Location is enough for true.
            if (i_commandParameter == null || i_commandParameter.Args == null || string.IsNullOrEmpty(i_commandParameter.Args.Location))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 検索条件追加処理
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeSearchConditionAddCommand(CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                if (i_commandParameter == null || i_commandParameter.Args == null)
                {
                    return ret;
                }
                // Unlike the button handler, this path makes no Location check, so the result
                // comes straight from addSearchCondition once Args is present.
                ret = this.addSearchCondition(i_commandParameter.Args);

                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                    "result={0}",
                    new object[] { ret });
            }
        }
        #endregion

        #region 検索条件設定
        /// <summary>
        /// 検索条件設定の実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：可 false：不可</returns>
        private bool canExecuteSearchConditionsSetCommand(CDtCommandParameter i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                // A null parameter disables the command before the search agent or the shared
                // container is touched.
                return false;
            }
            // 検索エージェントがnull、若しくは検索条件が保持されていない場合は、押下不可
            if (this.LogicViewModel.GetTargetAgent(DtBrowserType.Search) == null ||
                CDtSearchHelper.SearchContainer.ConditionList == null ||
                CDtSearchHelper.SearchContainer.ConditionList.Count == 0)
            {
                // Disabled when there is no search agent, or when the static SearchContainer holds
                // a null or empty condition list. For example, zero saved conditions gives false
                // even if the search window is open.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 検索条件設定処理
        /// 検索窓のリストボタンが表示する統括画面のナビゲーション一覧に、保存した検索条件(お気に入り)を表示する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ(リストボタンの一覧のBinding)</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeSearchConditionsSetCommand(CDtCommandParameter<System.Windows.Data.Binding> i_commandParameter)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                if (i_commandParameter == null || i_commandParameter.Args == null)
                {
                    // The Binding in Args is only null-checked. The handler works through the
                    // navigation tab state and never reads the binding itself.
                    return ret;
                }
                // 画面表示可否チェック
                if (!this.canExecuteSearchConditionsSetCommand(i_commandParameter))
                {
                    // Repeats the can-execute test, so running the command with no saved
                    // conditions or no search agent returns false.
                    return ret;
                }

                // リストボタンの一覧は統括画面のナビゲーション一覧をBindingしているため、
                // お気に入りタブを選択して保存済みの検索条件を一覧に表示させる
                if (this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab == null ||
                    !DtTabId.Favorite.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                {
                    // The tab is switched only when nothing is selected or a tab other than
                    // Favorite is selected. A null SelectedNavigationTab counts as not selected.
                    this.LogicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(DtTabId.Favorite);
                }
                // Success is reported whether or not the tab had to be switched.
                ret = true;

                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                    "result={0}",
                    new object[] { ret });
            }
        }
        #endregion

        #region 検索条件表示
        /// <summary>
        /// 検索条件表示の実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：可 false：不可</returns>
        private static bool canExecuteSearchConditionsShowCommand(CDtCommandParameter i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                // Only a null parameter disables this command. Any non-null parameter returns true
                // without looking at any state.
                return false;
            }
            return true;
        }
        #endregion

        #region ファイルの場所を開く
        /// <summary>
        /// ファイルの場所を開くの実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：可 false：不可</returns>
        private bool canExecuteLocationOfFileOpenCommand(CDtCommandParameter i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                // A null parameter is refused before any agent is looked up.
                return false;
            }

            Collection<IDtViewItemInfo> i_selectedItems = null;

            CDtUIAgent searchAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
            if ((searchAgent != null) && searchAgent.Browser.Status.IsEditMemo)
            {
                // While a memo is being edited in the search browser, opening the file location is
                // refused, whichever browser sent the command.
                return false;
            }
            if ((searchAgent == null) || !DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
            {
                // Falls back to the main agent when no search window exists, or when the command
                // did not come from the Search browser type. For example, a Cabinet command with
                // the search window open is judged on the main agent's file list.
                searchAgent = this.LogicViewModel.Agent;
            }

            // The selection is taken from the focused items of whichever agent was chosen above.
            i_selectedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(searchAgent);

            CDtTreeItemViewModel fileListParentNode = searchAgent.Browser.Status.FileListData.ParentNode;

            // 選択数が0の場合は実行不可
            // フォルダの場所がない場合は実行不可
            if (i_selectedItems == null || i_selectedItems.Count == 0 ||
                fileListParentNode == null || fileListParentNode.LogicalRootNode == null)
            {
                // Refused when nothing is selected, or when the file list has no parent node or no
                // logical root. This also ensures the loops below never see an empty selection.
                return false;
            }

            // 実行可能判定。以下の場合に実行可能とする
            // 1. 検索結果ツリーから Category または LibraryInfo を選択している かつ
            //    検索結果リストで選択したアイテムすべてが検索結果
            // 2. 検索結果リストでファイルまたはフォルダを 1 つだけ選択している かつ
            //    その選択アイテムが検索結果
            if (fileListParentNode.LogicalRootNode.ViewItem is CDtCategory)
            {
                // Under a category root, every selected item must be a CDtFileItemWrapper flagged
                // as a search result. One folder or one non-result item refuses the whole
                // selection.
                foreach (IDtViewItemInfo fileListSelectedItem in i_selectedItems)
                {
                    if (!(fileListSelectedItem is CDtFileItemWrapper) || !fileListSelectedItem.IsSearchResult)
                    {
                        return false;
                    }
                }

                return true;
            }
            else if (i_selectedItems.Count == 1)
            {
                // Otherwise exactly one item must be selected. A search-result file passes only
                // when the tree root's view item is not a CDtCheckoutFolder, and a search-result
                // folder passes regardless of the tree.
                IDtViewItemInfo fileListSelectedItem = i_selectedItems[0];

                CDtCheckoutFolder treeSelectedItem = fileListParentNode.LogicalRootNode.ViewItem as CDtCheckoutFolder;

                if ((fileListSelectedItem is CDtFileItemWrapper) && fileListSelectedItem.IsSearchResult && treeSelectedItem == null)
                {
                    return true;
                }

                if ((fileListSelectedItem is CDtFolderItemWrapper) && fileListSelectedItem.IsSearchResult)
                {
                    return true;
                }
            }
            // Reached with two or more items under a non-category root, or with a single item that
            // fails both tests.
            return false;
        }

        /// <summary>
        /// ファイルの場所を開く処理
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeLocationOfFileOpenCommand(CDtCommandParameter i_commandParameter)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                if (i_commandParameter == null || !DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
                {
                    // Execution accepts only the Search browser type. A command that can-execute
                    // approved through the main-agent fallback still returns false here.
                    return ret;
                }
                CDtUIAgent searchAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);

                if (searchAgent == null || searchAgent.Browser.Status.FileListData.ParentNode == null ||
                    searchAgent.Browser.Status.FileListData.ParentNode.RootNode == null)
                {
                    // Stops when there is no search agent or no parent or root node, since the
                    // address is derived from that root.
                    CDtDefines.Logger.LogError("SearchAgent is Null And i_commandParameter.TargetItems.Count = 0");
                    return ret;
                }
                // The address below is taken from the first entry of SelectedFileListItems, not
                // from the focused items used by can-execute.
                Collection<IDtViewItemInfo> fileListFocusedItems = searchAgent.Browser.Status.SelectedFileListItems;

                string targetAddress = null;

                CDtCategory category = searchAgent.Browser.Status.FileListData.ParentNode.RootNode.ViewItem as CDtCategory;
                if (category != null)
                {
                    // For a category root, the target is the category's own address with a
                    // separator appended, and the selected items are not consulted.
                    targetAddress = CDtBrowserPathUtility.ConcatSeparator(category.Address);
                }
                else
                {
                    // Otherwise the first selected item's address is used. A folder address that
                    // is not blank and does not end with a separator gets one appended, while a
                    // file address is kept as is.
                    targetAddress = fileListFocusedItems[0].Address;

                    // ファイル以外の場合は末尾に区切り文字を付ける
                    CDtFileItemWrapper fileWrapper = fileListFocusedItems[0] as CDtFileItemWrapper;
                    if (!CDtBrowserPathUtility.EndsWithSeparator(targetAddress) && fileWrapper == null && 
                        !string.IsNullOrWhiteSpace(targetAddress))
                    {
                        targetAddress = CDtBrowserPathUtility.ConcatSeparator(targetAddress);
                    }
                }
                // 起動画面へのアドレスパス展開
                CDtDisplayFolderSelectCommandManager.addressExpand(this.LogicViewModel, 
                    i_commandParameter, 
                    targetAddress, 
                    searchAgent.Browser.Status.FileListData.ParentNode.RootNode.ViewItem.Address,
                    true, 
                    false);

                // Success is reported once addressExpand returns, given the target address, the
                // root's address and the two flags. Its own outcome is not checked.
                ret = true;
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                    "result={0}",
                    new object[] { ret });
            }
        }
        #endregion

        #region 検索窓を開く
        /// <summary>
        /// 検索窓を開くの実行可能判定
        /// </summary>
        /// <returns>true：可 false：不可</returns>
        private static bool canExecuteSearchWindowShowCommand()
        {
            return true;
        }

        /// <summary>
        /// 検索窓を開く処理
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeSearchWindowShowCommand(CDtCommandParameter i_commandParameter)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                if (i_commandParameter == null || !DtBrowserType.Cabinet.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    // Refused for a null parameter, and whenever the main agent's browser is not a
                    // Cabinet browser.
                    return ret;
                }

                // 二重起動を防ぐためのフラグ
                if (this.LogicViewModel.LogicStatus.IsSearchWindowShowing)
                {
                    // A second call made while the flag is still set logs a warning and returns
                    // false. The flag is set just below and cleared in the finally block on every
                    // exit.
                    CDtDefines.Logger.LogWarning("SearchWindowShowing Cancel.");
                    return ret;
                }
                this.LogicViewModel.LogicStatus.IsSearchWindowShowing = true;

                CDtUIAgent searchAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (!CDtSearchCheck.CheckSearchWindowOperation(this.LogicViewModel, false,
                    CDtLogicViewModel.Listener.GetIsSearching(this.LogicViewModel)))
                {
                    // CheckSearchWindowOperation receives the current searching state from
                    // Listener. A false result stops the show before any window is created.
                    return ret;
                }
                if (searchAgent != null && searchAgent.Browser != null)
                {
                    // If a search browser already exists, it is shown again and its Show result
                    // becomes the return value. No new condition or window is built.
                    ret = searchAgent.Browser.Show();
                }
                else
                {
                    // 直前の検索条件
                    CDtSearchConditionData cond = CDtLogicViewModel.Listener.GetBeforeSearchConditionData(this.LogicViewModel);
                    // The previous condition is read before Listener is cleared, because the read
                    // goes through the Listener itself.
                    CDtLogicViewModel.Listener = null;

                    bool isExecTimming = false;
                    if (SearchWindow != null)
                    {
                        // Records whether a SearchWindow already existed before the condition is
                        // built, so the check below can detect that it was cleared in the
                        // meantime.
                        isExecTimming = true;
                    }
                    if (cond != null)
                    {
                        // 検索可否チェック
                        if (!DtResultType.Success.Equals(CDtSearchManagerCommon.CheckSearchConditionLocation(
                            this.LogicViewModel, cond, false)))
                        {
                            // A previous condition whose location fails
                            // CheckSearchConditionLocation is replaced by a freshly created
                            // condition, built with an empty string argument.
                            cond = CDtSearchManagerCommon.CreateSearchCondition(this.LogicViewModel, false, string.Empty);
                        }
                    }
                    else
                    {
                        // アドレスバーパスから生成
                        CDtTreeItemViewModel presentLocation = CDtSearchManagerCommon.GetPresentLocationDirectoryItem(this.LogicViewModel);
                        if (presentLocation != null && presentLocation.RootNode != null)
                        {
                            // With no previous condition, the library connection is checked only
                            // when the present directory has a root node. A new condition is then
                            // created in every case.
                            CDtSearchManagerCommon.CheckLibraryConnected(this.LogicViewModel, presentLocation.ViewItem.Address, presentLocation.RootNode.ViewItem.Address, false);
                        }
                        cond = CDtSearchManagerCommon.CreateSearchCondition(this.LogicViewModel, false, string.Empty);
                    }

                    if (isExecTimming && SearchWindow == null)
                    {
                        // A window that existed at the start but has since been cleared (the
                        // closed handler sets SearchWindow to null) stops the show with false.
                        return ret;
                    }
                    try
                    {
                        // 場所部初期化
                        cond.SearchLocationType = DtSearchLocationType.Current;

                        // インデックスの簡易検索可否
                        cond.CanIndexSearchEasyMode = CDtLogicViewModel.Listener.SearchLocation.CanIndexSearchEasyMode;

                        // The new window is kept in SearchWindow so the closed handler can dispose
                        // it later. A new window replaces any reference held before.
                        this.SearchWindow = new CDtSearchWindow(this.LogicViewModel, cond);

                        this.SearchWindow.Show();
                        ret = true;
                    }
                    catch (NullReferenceException e)
                    {
                        // A NullReferenceException thrown before the window is assigned is logged
                        // and turns into false. One thrown after assignment, for example from
                        // Show, is rethrown.
                        if (this.SearchWindow == null)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                            return ret;
                        }
                        throw;
                    }
                }
                return ret;
            }
            finally
            {
                // Clearing the guard in the finally block allows the next show request on every
                // exit path, including early returns and rethrown exceptions.
                this.LogicViewModel.LogicStatus.IsSearchWindowShowing = false;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                    "result={0}",
                    new object[] { ret });
            }
        }
        #endregion

        #region 検索窓初期化
        /// <summary>
        /// 検索窓初期化の実行可能判定
        /// </summary>
        /// <returns>true：可 false：不可</returns>
        private static bool canExecuteSearchInitializedCommand()
        {
            return true;
        }

        /// <summary>
        /// 検索窓初期化処理
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeSearchInitializedCommand(CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                if (i_commandParameter == null)
                {
                    // A null parameter gives false. A parameter with null Args skips all setup and
                    // still returns true.
                    return false;
                }

                CDtSearchConditionData searchCondition = i_commandParameter.Args;
                // SearchAgent取得
                CDtUIAgent searchUIAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);

                if (searchCondition != null && searchUIAgent != null)
                {
                    // The unused-index and unused-database flags and the search item properties
                    // are copied only when the view model reports CanSearch.
                    if (searchUIAgent.Browser.Status.SearchViewModel.CanSearch)
                    {
                        // 未使用チェックをセット
                        searchUIAgent.Browser.Status.SearchViewModel.IsUnusedIndexSearch = searchCondition.IsUnusedIndexSearch;
                        searchUIAgent.Browser.Status.SearchViewModel.IsUnusedDataBaseSearch = searchCondition.IsUnusedDataBaseSearch;
                        // プロパティを設定。
                        CDtLogicViewModel.Listener.SetProperties(this.LogicViewModel, searchUIAgent);
                        // SetProperties fills the search helper first, so the GetProperties call
                        // that follows hands those properties into the condition.
                        searchCondition.SetSearchItemProperty(searchUIAgent.SearchHelper.GetProperties());
                    }
                    // 選択されたものをセット(プロパティの取得が必要な為、このタイミングで設定)
                    searchUIAgent.SearchHelper.SetConditionData(searchCondition);

                    // 場所を検索結果に展開する。
                    string location = searchCondition.Location;
                    bool isLocation = true;
                    bool isCurrentLocation = true;
                    // When the location type is not Current, the condition's location is replaced
                    // by the present directory's address. If there is no present directory, the
                    // location is "" and isLocation becomes false, and isCurrentLocation is false
                    // in both cases.
                    if (!DtSearchLocationType.Current.Equals(searchUIAgent.Browser.Status.SearchViewModel.SearchLocationType))
                    {
                        CDtTreeItemViewModel presentLocation = CDtSearchManagerCommon.GetPresentLocationDirectoryItem(this.LogicViewModel);
                        location = (presentLocation == null) ? string.Empty : presentLocation.ViewItem.Address;
                        if (string.IsNullOrEmpty(location))
                        {
                            isLocation = false;
                        }
                        isCurrentLocation = false;
                    }
                    // When the location type is Current, the condition's own Location is passed
                    // with both flags true.
                    CDtSearchManagerCommon.SetSearchCurrentLocation(searchUIAgent, location, isLocation, isCurrentLocation, DtBrowserType.Search);
                }
                // Returns true whether or not the condition or search agent was available.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }
        #endregion

        #region 検索窓内コンテンツ描画完了時
        /// <summary>
        /// 検索窓内コンテンツ描画完了時の実行可能判定
        /// </summary>
        /// <returns>true：可 false：不可</returns>
        private static bool canExecuteSearchContentRenderedCommand()
        {
            return true;
        }

        /// <summary>
        /// 検索窓内コンテンツ描画完了時処理
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeSearchContentRenderedCommand(CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                CDtUIAgent agent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                // With null Args or no search agent, nothing is set up, and the method still
                // reports success.
                if (i_commandParameter.Args != null && agent != null)
                {
                    CDtSearchConditionData condition = i_commandParameter.Args;
                    // 無効値検索条件設定値検索停止
                    agent.Browser.Status.SearchViewModel.InvalidExcuteCondition = true;

                    // In Bookmark mode the stored values are fetched through
                    // UpdateSearchConditionData. Any non-success result switches the mode to
                    // Normal, and Refusal also deletes the condition from the main agent's helper
                    // and from the shared container.
                    if (DtSearchExecuteType.Bookmark.Equals(agent.Browser.Status.SearchViewModel.ExecuteType))
                    {
                        // 指定値取得
                        DtResultType ret = CDtLogicViewModel.Listener.UpdateSearchConditionData(agent, condition);
                        if (!DtResultType.Success.Equals(ret))
                        {
                            // 指定値が存在しない場合は通常
                            agent.Browser.Status.SearchViewModel.ExecuteType = DtSearchExecuteType.Normal;
                            if (DtResultType.Refusal.Equals(ret))
                            {
                                // 一致するライブラリがないので、削除する
                                this.LogicViewModel.Agent.SearchHelper.RemoveSearchCondition(condition);
                                CDtSearchHelper.SearchContainer.DeleteSearchCondition(condition);
                            }
                        }
                    }
                    else
                    {
                        // Outside Bookmark mode, the condition is applied to the search helper
                        // directly.
                        agent.SearchHelper.SetConditionData(condition);
                    }

                    // 無効値検索条件設定値検索解除
                    agent.Browser.Status.SearchViewModel.InvalidExcuteCondition = false;

                    // プレビュー初期化
                    agent.PreviewHelper.Initialize(new CDtPlugInManager(),
                        this.LogicViewModel.EditorProcessManager,
                        CDtLogicViewModelUtility.GetCPDFLSaveFilePath);

                    // 現在の場所を保持する。
                    string location = condition.Location;
                    if (!agent.Browser.Status.SearchViewModel.CanSearch)
                    {
                        // When the view model cannot search, an empty location is stored instead
                        // of the condition's location.
                        location = string.Empty;
                    }
                    CDtLogicViewModel.Listener.UpdateSearchLocation(this.LogicViewModel, location);

                    // ExecuteType is read again here, so a bookmark that fell back to Normal above
                    // skips UpdateEachLibrarySearchWindow.
                    if (DtSearchExecuteType.Bookmark.Equals(agent.Browser.Status.SearchViewModel.ExecuteType))
                    {
                        CDtSearchManagerCommon.UpdateEachLibrarySearchWindow(agent, condition);
                    }
                }
                // Returns true whether or not any setup was done.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }
        #endregion

        #region 検索窓終了時
        /// <summary>
        /// 検索窓終了時の実行可能判定
        /// </summary>
        /// <returns>true：可 false：不可</returns>
        private static bool canExecuteSearchClosingCommand(CDtCommandParameter i_commandParameter)
        {
            // Always false, yet Execute still runs the closing handler for this id, because
            // Execute does not consult this check.
            return false;
        }

        /// <summary>
        /// 検索窓終了時処理
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeSearchClosingCommand(CDtCommandParameter<CancelEventArgs> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                if (i_commandParameter == null || i_commandParameter.Args == null)
                {
                    // A CancelEventArgs parameter is required. Its Args is only null-checked, and
                    // Cancel is never set here.
                    return false;
                }
                CDtUIAgent searchAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);

                if (searchAgent != null && searchAgent.Browser != null)
                {
                    // Captures the window's current condition and applies the same
                    // SetSearchConditionData and UpdateEachLibraryInvalidSettingValue steps as
                    // when a favorite is added. The result is stored through
                    // SetBeforeSearchConditionData for the next show.
                    CDtSearchConditionData data = searchAgent.Browser.Status.SearchViewModel.CreateSearchConditionData();

                    CDtSearchManagerCommon.SetSearchConditionData(data);

                    CDtSearchManagerCommon.UpdateEachLibraryInvalidSettingValue(data);

                    // 属性の詳細検索ができず簡易モードでない場合は場所を利用しない
                    bool? ret = CDtLogicViewModel.Listener.SearchLocation.CanAttributeSearchDetail;
                    // Location is cleared only when CanAttributeSearchDetail is explicitly false
                    // and easy mode is off. A null value leaves Location as it is.
                    if (ret != null && ret == false && !searchAgent.Browser.Status.SearchViewModel.IsEasyMode)
                    {
                        data.Location = string.Empty;
                    }
                    else if (string.IsNullOrEmpty(data.Location) && (!(string.IsNullOrEmpty(data.LocationLibrary))))
                    {
                        // Location is filled only when it is empty but LocationLibrary is set. It
                        // comes from the present directory for Current, and from the search helper
                        // otherwise.
                        if (DtSearchLocationType.Current.Equals(searchAgent.Browser.Status.SearchViewModel.SearchLocationType))
                        {
                            CDtTreeItemViewModel presentLocation = CDtSearchManagerCommon.GetPresentLocationDirectoryItem(this.LogicViewModel);
                            if (presentLocation != null)
                            {
                                data.Location = presentLocation.ViewItem.Address;
                            }
                        }
                        else
                        {
                            data.Location = searchAgent.SearchHelper.GetSearchLocation();
                        }
                    }
                    // 検索条件を保持
                    CDtLogicViewModel.Listener.SetBeforeSearchConditionData(data);
                    
                }

                // 終了するブラウザがどこか調べるためにAgentを取得
                CDtUIAgent agent = this.LogicViewModel.Agent;

                // 非同期ライブラリ接続系の処理をすべて中止するフラグ
                CDtLogicViewModel.Listener.SetCancelConnectedLibraryASync();

                // 先に登録リスナーの初期化を行う
                CDtLogicViewModel.Listener.InitializedListener(this.LogicViewModel);

                // Search ウインドウを終了する際は、ユーザ設定を情報ファイルへ保存する
                // ただし、外部エディタ終了時は保存しない。

                if (DtBrowserType.Cabinet.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    // Settings are saved only for a Cabinet main browser, and only when
                    // IsSavedFileAtExternalClosing is false.
                    if (!agent.MainBrowserController.IsSavedFileAtExternalClosing)
                    {
                        saveSearchSettings(this.LogicViewModel);
                    }
                }

                // キュー実行中の検索コマンドを中断する
                if (CDtLogicViewModel.Listener.GetIsSearching(this.LogicViewModel))
                {
                    // While a search is running, executing IDtSearchActionCommand actions started
                    // from the search window are cancelled.
                    Collection<Type> actionCommandTypes = new Collection<Type>();
                    actionCommandTypes.Add(typeof(IDtSearchActionCommand));
                    this.LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(actionCommandTypes, null, DtActionCommandRunFromType.FromSearchWindow);
                }

                // Returns true once the closing steps have run, whether or not a search agent
                // existed.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }
        #endregion

        #region 検索窓終了処理完了時
        /// <summary>
        /// 検索窓終了処理完了時の実行可能判定
        /// </summary>
        /// <returns>true：可 false：不可</returns>
        private static bool canExecuteSearchClosedCommand(CDtCommandParameter i_commandParameter)
        {
            // Always false, yet Execute still runs the closed handler for this id, because Execute
            // does not consult this check.
            return false;
        }

        /// <summary>
        /// 検索窓終了処理完了時処理
        /// </summary>
        /// <returns>true：成功 false：失敗</returns>
        private bool executeSearchClosedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                CDtUIAgent agent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);

                // プレビュー終了
                if (agent != null && agent.IsExistenceOfPreviewHelper)
                {
                    // The preview is terminated only when the search agent reports that a preview
                    // helper exists.
                    agent.PreviewHelper.Terminate();
                }

                if (this.SearchWindow != null)
                {
                    // The window created by the show handler is disposed and its reference is
                    // cleared, which the show handler's abort check looks for.
                    this.SearchWindow.Dispose();
                    this.SearchWindow = null;
                }

                // A window held in LogicStatus is disposed separately and cleared there as well.
                // The null-conditional chain skips this step when either link is missing.
                CDtSearchWindow win = this.LogicViewModel?.LogicStatus?.SearchWindow as CDtSearchWindow;
                if (win != null)
                {
                    win.Dispose();
                    this.LogicViewModel.LogicStatus.SearchWindow = null;
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

            }
        }
        #endregion

        #region 共通関数
        /// <summary>
        /// 検索条件を追加する
        /// </summary>
        /// <param name="i_condition">条件・ライブラリ名</param>
        /// <returns>true：成功 false：失敗</returns>
        private bool addSearchCondition(CDtSearchConditionData i_condition)
        {
            CDtUIAgent searchAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);

            // Without a search agent, no dialog is shown and the method still returns true.
            if (searchAgent != null)
            {
                string keyWord = string.Empty;

                //登録チェック
                if (CDtSearchCheck.CheckValueBox(i_condition))
                {
                    // 未入力チェックNG時登録しない
                    if (!CDtLogicViewModel.Listener.CheckKeyword(this.LogicViewModel, i_condition))
                    {
                        // When CheckValueBox passes but the keyword check fails, nothing is
                        // registered and false is returned. This is the only false result.
                        return false;
                    }
                    keyWord = i_condition.SearchConditionName;
                }
                // チェックエラーの場合
                else
                {
                    //キーワードがない場合
                    if (i_condition.EasySearchValid && !string.IsNullOrEmpty(i_condition.EasySearchWordList))
                    {
                        // When CheckValueBox fails, an easy-search word list is emptied if easy
                        // search is enabled. The keyword then stays empty.
                        i_condition.EasySearchWordList = string.Empty;
                    }
                }

                if (string.IsNullOrEmpty(keyWord))
                {
                    // An empty keyword is replaced by the localized default text, which becomes
                    // the name suggested in the dialog.
                    keyWord = CDtBrowserLocalizeData.Instance.GetProperty("GL_SUI_0002_0005");
                }

                // The dialog arguments are the Add favorite type followed by three nulls.
                object[] parameter = 
                {
                    DtSearchFavoriteType.Add, null, null ,null
                };
                CDtDialogData dialogData = new CDtDialogData(searchAgent.OwnerWindow, null, null, parameter);

                CDtFavoriteNameDialog nameDialog = CDtDialogHelper.CreateDialogBaseInstance(
                    typeof(CDtFavoriteNameDialog), dialogData) as CDtFavoriteNameDialog;
                // The dialog opens modally with the keyword as its suggested name. Only a Save
                // result registers the condition; any other result falls through to true.
                nameDialog.ShowDialog(keyWord);
                if (nameDialog.Result.Equals(DtBrowserDialogResult.Save))
                {
                    // The name typed in the dialog replaces the condition's SearchConditionName
                    // before it is stored.
                    i_condition.SearchConditionName = nameDialog.FavoriteName;

                    // 登録した情報(場所、フィルタリング条件)を反映する
                    CDtSearchManagerCommon.SetSearchConditionData(i_condition);

                    CDtSearchManagerCommon.UpdateEachLibraryInvalidSettingValue(i_condition);
                    // お気に入りに登録
                    this.LogicViewModel.Agent.SearchHelper.AddSearchCondition(i_condition);
                    // お気に入り保存
                    if (!CDtSearchHelper.SearchContainer.SaveSearchCondition(i_condition))
                    {
                        // 失敗した場合は、画面状態も一致させるべく登録したものを削除する
                        this.LogicViewModel.Agent.SearchHelper.RemoveSearchCondition(i_condition);
                    }
                    // The Favorite tab is selected after saving, even when saving failed and the
                    // condition was removed again.
                    if (this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab == null ||
                        !DtTabId.Favorite.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                    {
                        this.LogicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(DtTabId.Favorite);
                    }
                }
            }
            // Returns true on cancel, on save failure and when there is no search agent. Only a
            // failed keyword check returns false.
            return true;
        }
        #endregion
        #endregion

        /// <summary>
        /// 情報ファイルへの検索窓用の設定の保存
        /// </summary>
        /// <param name="i_logicViewModel">論理層ViewModel</param>
        private static void saveSearchSettings(CDtLogicViewModel i_logicViewModel)
        {
            if (i_logicViewModel == null)
            {
                // A null view model saves nothing, and the search history is skipped as well.
                return;
            }
            // UI層の現在の設定をXMLDocumentに書きだして、ファイルに保存する。
            IDtBrowserViewModel searchViewModel = i_logicViewModel.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search);
            // The window XML is written only when the related Search view model and its document
            // both exist. The search history below is saved either way.
            if (searchViewModel != null && searchViewModel.WindowXmlDocument != null)
            {
                // ユーザニュートラルフォルダにSearchWindow.xmlとして出力する。
                string saveFileName = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath +
                    "SearchFolder" + Path.DirectorySeparatorChar.ToString() + "SearchWindow.xml";
                // The parent directory of the target file is created when it is missing, so that
                // SaveWindowXmlDocument writes into an existing folder.
                DirectoryInfo di = Directory.GetParent(saveFileName);
                if (!Directory.Exists(di.FullName))
                {
                    Directory.CreateDirectory(di.FullName);
                }
                searchViewModel.WindowXmlDocument.SaveWindowXmlDocument(saveFileName);
            }
            // 検索履歴を保存する
            CDtSearchPaneUserSettings.SaveSearchHistory(i_logicViewModel.Agent);
        }
    }
    #endregion
}
