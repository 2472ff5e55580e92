/*
 * Routes commands that belong to no other category: the file list auto-update and the detailed
 * category search functions, which show the search dialog, run its search, and save or sort
 * favorites. CanExecute knows only ShowCategorySearchDialog. Execute knows five ids and gives null
 * for a null parameter or any other id. Execute recasts the parameter as
 * CDtCommandParameter<object[]> or CDtCommandParameter<CDtTreeItemViewModel>, and each handler
 * returns false when the cast or its arguments do not fit. Most of the work is queued as action
 * commands through LogicViewModel.ActionCommandInvoker. The focused or selected navigation node
 * tells each command which category search branch it works on. InitializeMember must set
 * LogicViewModel before any call, because every path reads it.
 */
using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 該当カテゴリがないコマンドの管理。
    /// </summary>
    public partial class CDtOtherCommandManager : IDtCommandManager
    {
        #region プロパティ

        /// <summary>
        /// 親コマンドマネージャ
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }
        #endregion // プロパティ

        #region 公開メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtOtherCommandManager()
        {
        }

        /// <summary>
        /// CDtCommandManagerの持つメンバを初期化します
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Must run before CanExecute or Execute; both reach LogicViewModel.Agent or
            // LogicViewModel.ActionCommandInvoker.
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// コマンドパラメータが処理可能かどうかを取得。
        /// </summary>
        /// <param name="i_commandParameter"></param>
        /// <returns></returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // A null parameter gives null, the same value as an unknown id.
            if (i_commandParameter == null)
            {
                return null;
            }

            bool? isExecutable = null;

            // Only the dialog command is checked here. The other four ids that Execute handles
            // come back as null from CanExecute.
            if (DtCommandId.ShowCategorySearchDialog.Equals(i_commandParameter.Id))
            {
                isExecutable = canExecuteShowCategorySearchDialogCommand(i_commandParameter);
            }
            else
            {
                isExecutable = null;
            }

            return isExecutable;
        }

        /// <summary>
        /// コマンドパラメータを処理する。
        /// </summary>
        /// <param name="i_commandParameter"></param>
        /// <returns></returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Same null rule as CanExecute.
            if (i_commandParameter == null)
            {
                return null;
            }

            //サイズ変更タスクトレイ呼び出しからの遷移を考慮し
            //配列で受け取ったものを暗黙的キャストする
            CDtCommandParameter<object[]> commandParameter = (i_commandParameter as CDtCommandParameter<object[]>);

            // commandParameter is null when the parameter is not a CDtCommandParameter<object[]>. The
            // auto-update and save handlers then return false.
            bool? isExecutable = null;

            // Auto-update reads its arguments from the object[] form, so a parameter of any other
            // type reaches the handler as null and returns false.
            if (DtCommandId.AutoUpdateFileListView.Equals(i_commandParameter.Id))
            {
                isExecutable = executeAutoUpdateCommand(commandParameter);
            }
            else if (DtCommandId.ShowCategorySearchDialog.Equals(i_commandParameter.Id))
            {
                // The dialog command takes the parameter in its base type, because its checks and
                // the action command it builds accept that type.
                isExecutable = executeShowCategorySearchDialogCommand(i_commandParameter);
            }
            else if (DtCommandId.StoreCategorySearchItem.Equals(i_commandParameter.Id))
            {
                isExecutable = executeSearchConditionSaveCommand(commandParameter);
            }
            else if (DtCommandId.SelectCategorySearchItemSort.Equals(i_commandParameter.Id))
            {
                isExecutable = executeSearchConditionSortCommand(commandParameter);
            }
            else if (DtCommandId.CategorySearchBrowse.Equals(i_commandParameter.Id))
            {
                // A parameter that is not CDtCommandParameter<CDtTreeItemViewModel> becomes null
                // here, and the handler returns false.
                isExecutable = executeCategorySearchBrowseCommand(i_commandParameter as CDtCommandParameter<CDtTreeItemViewModel>);
            }
            else
            {
                isExecutable = null;
            }

            return isExecutable;
        }

        /// <summary>
        /// アクションコマンドを取得する。
        /// </summary>
        /// <param name="i_actionCommandType"></param>
        /// <param name="i_args"></param>
        /// <returns></returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // No action commands are offered; the commands are built inside the private handlers.
            return null;
        }

        /// <summary>
        /// 指定された管理者タイプのコマンドマネージャを取得する。
        /// </summary>
        /// <param name="i_subCommandManagerType">サブコマンドマネージャタイプ</param>
        /// <returns></returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // This manager has no sub-managers.
            return null;
        }



        #endregion // 公開メソッド

        #region プライベートメソッド

        #region 変更作戦(ユーザー設定一覧復元)

        #region 2.自動更新実行

        /// <summary>
        /// 自動更新実行
        /// </summary>
        /// <param name="i_commandParameter"></param>
        /// <returns></returns>
        private bool executeAutoUpdateCommand(CDtCommandParameter<object[]> i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeAutoUpdateCommand"));
        
                // Args must have exactly two or three elements. With two, Args[0] is the single
                // string. With three, Args[1] and then Args[0] are passed, so Args {"a","b","c"}
                // becomes (…, "b", "a"). Any other length, or a null parameter, leaves result
                // false.
                if (i_commandParameter != null && i_commandParameter.Args.Length == 2)
                {
                    CDtCabinetCommandUtility.AutoUpdateFileListViewItem(LogicViewModel, i_commandParameter, i_commandParameter.Args[0] as string);
                    result = true;
                }else if(i_commandParameter != null && i_commandParameter.Args.Length == 3)
                {
                    CDtCabinetCommandUtility.AutoUpdateFileListViewItem(LogicViewModel, i_commandParameter,  i_commandParameter.Args[1] as string, i_commandParameter.Args[0] as string);
                    result = true;
                }

                return result;
            }
            finally
            {
                // The result is logged in finally, so the entry shows false when neither length
                // branch ran.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeAutoUpdateCommand"), "result = {0}", result);
            }
        }

        #endregion

        #endregion





        #region 詳細条件検索

        #region 10.1._詳細検索機能_利用者から詳細検索モードに入る
        // NOTE: 詳細検索モードに入れる > 詳細検索モードが保持したいパラメータが事前にすべて揃っている！！

        /// <summary>
        /// 詳細検索ダイアログ表示コマンドの活性判断
        /// </summary>
        /// <returns></returns>
        internal bool canExecuteShowCategorySearchDialogCommand(CDtCommandParameter i_commandParameter)
        {
            // The fax library check runs first and disables the dialog command regardless of the
            // navigation state.
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // 表示対象のナビカテゴリが知りたい
            CDtTreeItemViewModel currentNode = CDtCabinetGetListCommon.GetNavigationFocusedItem(LogicViewModel.Agent);
            // The focused navigation node decides availability. With no focused node, the command
            // is disabled.
            if (currentNode == null)
            {
                return false;
            }

            // 表示対象のナビカテゴリは「詳細検索ナビカテゴリブランチ」
            if (!(currentNode.ViewItem is CDtCategorySearchItemWrapper))
            {
                // Only a node whose ViewItem is a CDtCategorySearchItemWrapper enables the dialog.
                return false;
            }

            return true;
        }


        /// <summary>
        /// 詳細検索ダイアログ表示コマンド実行
        /// </summary>
        /// <returns></returns>
        private bool executeShowCategorySearchDialogCommand(CDtCommandParameter i_commandParameter)
        {
            // Execute repeats the CanExecute checks, so a call made while the command is disabled
            // returns false and does nothing.
            if (!canExecuteShowCategorySearchDialogCommand(i_commandParameter))
            {
                return false;
            }

            // 大前提
            // 1. 表示対象のナビカテゴリが知りたい
            CDtTreeItemViewModel navigationTreeItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(LogicViewModel.Agent);
            //Modifiedby20190903
            if (navigationTreeItem == null)
            {
                return false;
            }

            // 表示対象のナビカテゴリは『詳細検索のブランチだけ』
            CDtCategorySearchItemWrapper _currentAccessibleFromOutsideNavigationCategorySearchItem = navigationTreeItem.ViewItem as CDtCategorySearchItemWrapper;

            if (null == _currentAccessibleFromOutsideNavigationCategorySearchItem)
            {
                return false;
            }

            // The root node of the focused item must hold a CDtCategory, because its
            // HasValidOperations chooses between the two paths below.
            CDtCategory _rootCategory = navigationTreeItem.RootNode.ViewItem as CDtCategory;

            if (null == _rootCategory)
            {
                return false;
            }

            // The same action command object is used by both paths; only the way it runs differs.
            bool isExecutable = false;

            // ここに渡すのは，フロントカテゴリかもしれない．
            // アクションキューに詰めます．
            var actionCommand = new CDtShowCategorySearchDialogCommand(LogicViewModel, i_commandParameter, navigationTreeItem);

            // メッセージボックスを出したいときは，アクションコマンド使わずにダイレクトに．
            // !!! ここの処理は，template 確認済み !!!
            if (DtViewItemInfoType.CategoryGlobalSearchItem.Equals(_currentAccessibleFromOutsideNavigationCategorySearchItem.ViewItemInfoType) || !_rootCategory.HasValidOperations)
            {
                // Queued path, taken for CategoryGlobalSearchItem items or roots without valid operations.
                // The result is whatever PushActionCommand reports.
                isExecutable = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
            }
            else
            {
                // 正しいエラーメッセージ表示
                var resultData = actionCommand.RunWorkerSync() as CDtResultData;

                // On the synchronous path the command runs in place through RunWorkerSync, so an
                // error result can be shown at once in the browser window.
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(LogicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData);
                }

                // This path returns true even after an error message, unlike the queued path,
                // which returns PushActionCommand's result.
                isExecutable = true;
            }

            return isExecutable;
        }
        #endregion

        #region 詳細検索機能_詳細検索ダイアログから検索を実行するとき

        /// <summary>
        /// 詳細検索ダイアログの検索実行 (ノードの一覧を取得する)
        /// </summary>
        /// <param name="i_commandParameter">Args:検索対象のナビゲーションノード</param>
        /// <returns></returns>
        private bool executeCategorySearchBrowseCommand(CDtCommandParameter<CDtTreeItemViewModel> i_commandParameter)
        {
            // A null parameter, which includes one of the wrong generic type, or null Args returns
            // false before any update.
            if (i_commandParameter == null
                || i_commandParameter.Args == null)
            {
                return false;
            }

            // The node's list is fetched as the navigation fetches it: a category search node
            // pushes CDtCategorySearchItemListGetCommand, which ends the dialog's search.
            CDtDisplayChangeCommandUtility.UpdateItemList(i_commandParameter, i_commandParameter.Args, false, LogicViewModel);
            // Returns true once the update is requested; the list itself is filled by the command
            // that UpdateItemList pushes.
            return true;
        }

        #endregion

        #region 詳細検索機能_お気に入りの並び順を保存するとき

        /// <summary>
        /// お気に入りの並び順の保存
        /// </summary>
        /// <param name="i_commandParameter">Args[0]:並べ替えた一覧のバインディング, Args[1]:詳細検索ダイアログのViewModel</param>
        /// <returns></returns>
        private bool executeSearchConditionSortCommand(CDtCommandParameter<object[]> i_commandParameter)
        {
            // result starts as false, so the early return and the finally log both report false.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeSearchConditionSortCommand"));

                // Without Args there is no order to save.
                if (i_commandParameter == null
                    || i_commandParameter.Args == null)
                {
                    // A null parameter or null Args pushes nothing.
                    return result;
                }

                // 並べ替えた検索条件はナビゲーションで選択している詳細検索ブランチの下にある
                CDtTreeItemViewModel relatedNavigationTreeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // Sorting shows no dialog and does not check the node's type. The command is
                // queued with the selected navigation node, and the push result becomes the
                // method's result.
                var actionCommand = new CDtCategorySearchConditionSortCommand(LogicViewModel, i_commandParameter, relatedNavigationTreeItem);
                result = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeSearchConditionSortCommand"), "result={0}", result);
            }
        }

        #endregion

        #region 10.7._詳細検索機能_お気に入りを保存するとき

        /// <summary>
        /// お気に入りの保存
        /// </summary>
        /// <param name="i_commandParameter"></param>
        /// <returns></returns>
        private bool executeSearchConditionSaveCommand(CDtCommandParameter<object[]> i_commandParameter)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeSearchConditionSaveCommand"));

                // A null parameter or null Args saves nothing and logs false.
                if (i_commandParameter == null
                    || i_commandParameter.Args == null)
                {
                    return result;
                }

                // The favorite-name dialog is owned by the main browser's window, which is looked
                // up separately from LogicViewModel.Agent, the agent used for navigation. Without
                // a main browser agent nothing is saved.
                CDtUIAgent uiAgent = LogicViewModel.GetTargetAgent(DtBrowserType.MainBrowser);
                if (uiAgent == null)
                {
                    return result;
                }

                // 表示対象のナビカテゴリが知りたい
                CDtTreeItemViewModel navigationTreeItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(LogicViewModel.Agent);
                // These are the same focused-node checks as in the dialog command. Their direct
                // false equals result's initial value, so the log matches.
                if (navigationTreeItem == null)
                {
                    return false;
                }

                // 表示対象のナビカテゴリは「詳細検索ナビカテゴリブランチ」
                CDtCategorySearchItemWrapper _currentAccessibleFromOutsideNavigationCategorySearchItem = navigationTreeItem.ViewItem as CDtCategorySearchItemWrapper;

                if (null == _currentAccessibleFromOutsideNavigationCategorySearchItem)
                {
                    return false;
                }

                // あらかじめ遷移元の情報が保存されていたハッシュテーブルから，遷移先のカテゴリの情報を詳細検索条件コンテナに取りに行く
                CDtCategorySearchConditionData _currentSearchContirionData = CDtCategorySearchConditionContainer.GetInstance().GetCategorySearchConditionData(_currentAccessibleFromOutsideNavigationCategorySearchItem.CategoryAddress);

                // Args[0] is the search item to save. Its current name is handed to the dialog,
                // and the dialog's name is written back to it on OK.
                CDtCategorySearchItem _searchItemForSave = i_commandParameter.Args[0] as CDtCategorySearchItem;
                // Positional dialog args: the Add favorite type, the stored condition data for
                // this category address, null, and the logical root's ViewItem, or null when there
                // is no logical root.
                CDtDialogData _favoriteNameDialogData = new CDtDialogData(uiAgent.OwnerWindow, null, null, new object[] { DtSearchFavoriteType.Add, _currentSearchContirionData, null, navigationTreeItem.LogicalRootNode == null ? default(object) : navigationTreeItem.LogicalRootNode.ViewItem });
                // The positional dialog arguments are explained in the comment just above; the
                // condition data comes from the container, looked up by the wrapper's
                // CategoryAddress.
                CDtFavoriteNameDialog favoriteNameDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtFavoriteNameDialog), _favoriteNameDialogData) as CDtFavoriteNameDialog;
                // ShowDialog takes the item's current name and blocks until the dialog closes.
                favoriteNameDialog.ShowDialog(_searchItemForSave.Name);

                // Only OK renames the item and queues the save. Any other dialog result leaves
                // result false.
                if (favoriteNameDialog.Result.Equals(DtBrowserDialogResult.OK))
                {
                    // お気に入り名の保存
                    _searchItemForSave.Name = favoriteNameDialog.FavoriteName;

                    // ナビゲーションフォーカスアイテムのノードがナビカテゴリブランチの下に直接ぶら下がる
                    CDtTreeItemViewModel relatedNavigationTreeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                    // The item renamed above is the same object held in Args[0], so the save
                    // command is built with a parameter whose Args[0] already carries the new
                    // name.
                    var actionCommand = new CDtCategorySearchConditionSaveCommand(LogicViewModel, i_commandParameter, relatedNavigationTreeItem);
                    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(actionCommand);
                }

                return result;
            }
            finally
            {
                // The logged result is false for a cancelled dialog or any early exit, and
                // PushActionCommand's value otherwise.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeSearchConditionSaveCommand"), "result={0}", result);
            }
        }



        #endregion

        #endregion

        #endregion // プライベートメソッド
    }
}
