/*
 * Runs a category search as a background list-get command and closes the search dialog that
 * started it once results arrive. The constructors tie the worker's progress events to the base
 * handler and build one cancellation token from the worker plus, when the dialog is open and
 * searching, the dialog's own token source. Execute opens a performance measurement and hands off
 * to the base flow, which calls GetItemList on the worker to fetch the items and, unless the
 * target is exactly a CDtCategory, their properties. On completion the dialog state is updated and
 * the window closed, and the base completion handler always runs afterwards. The performance
 * measurement opened in Execute is closed in the completion handler.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System;
using System.ComponentModel;
using System.Threading;

/****************************************************************************/
/// @addtogroup Browser
/// @{
/// 
/// @addtogroup Command.Browser
/// @{

namespace Selnevel.elroVo.Browser.Command.Cabinet
{

    /// <summary>
    /// カテゴリ自動クローズサーチ。
    /// </summary>
    public class CDtCategorySearchItemListGetCommand : CDtFolderFileListGetCommand 
    {

        /// <summary>
        /// アクションコマンドキャンセルトークン。
        /// </summary>
        private CDtActionCommandCancellationToken m_actionCommandCancellationToken;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック側ViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_selectedTreeItem">ナビゲーション対象ツリーアイテム</param>
        /// <param name="i_completedEventHandler">完了通知イベント</param>
        public CDtCategorySearchItemListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedTreeItem, RunWorkerCompletedEventHandler i_completedEventHandler)
            : base(i_logicViewModel, i_commandParameter, i_selectedTreeItem, null, i_completedEventHandler)
        {
            try
            {
                // Builds the command with a caller-supplied completion handler and null for the
                // base's fourth argument. It subscribes the base progress handler to the worker,
                // cast to BackgroundWorker, and prepares the combined cancellation token.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                ((BackgroundWorker)this.Worker).ProgressChanged += this.ListGetWorkerProgressChangedEventHandler;
                // The token must exist before Execute, because GetItemList reads it on the worker
                // without a null check.
                this.setActionCommandCancellationToken();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック側ViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_selectedTreeItem">ナビゲーション対象ツリーアイテム</param>
        public CDtCategorySearchItemListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_selectedTreeItem)
        {
            try
            {
                // Same setup as the other constructor, but with the base constructor's default
                // completion handling.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                ((BackgroundWorker)this.Worker).ProgressChanged += this.ListGetWorkerProgressChangedEventHandler;
                this.setActionCommandCancellationToken();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }



        #region メソッド
        #region private 


        #region キャンセルトークン初期化処理

        /// <summary>
        /// アクションコマンドキャンセルトークンの作成。
        /// </summary>
        private void setActionCommandCancellationToken()
        {
            // A default CancellationToken is never cancelled, so without an active dialog only the
            // worker's own cancellation can stop the search.
            CancellationToken l_searchCancellationToken = new CancellationToken();
            var l_categorySearchItemWrapper = this.NavigationTreeItem.ViewItem as CDtCategorySearchItemWrapper;
            // Borrows the dialog's token only while the dialog is still open and a search is in
            // progress, so a closed or idle dialog cannot cancel this command.
            if ((l_categorySearchItemWrapper != null) &&
                (l_categorySearchItemWrapper.DialogViewModel != null) &&
                (l_categorySearchItemWrapper.DialogViewModel.IsWindowClose != true) &&
                (l_categorySearchItemWrapper.DialogViewModel.IsSearchExecuting == true) &&
                (l_categorySearchItemWrapper.DialogViewModel.CancellationTokenSource != null))
            {
                // Cancelling the dialog's CancellationTokenSource now also stops this list-get.
                l_searchCancellationToken = l_categorySearchItemWrapper.DialogViewModel.CancellationTokenSource.Token;
            }
            // The worker and the search token are wrapped together so one IsCancellationRequested
            // check covers both sources.
            this.m_actionCommandCancellationToken = new CDtActionCommandCancellationToken((BackgroundWorker)this.Worker, l_searchCancellationToken);
        }
        #endregion

        #endregion
        #region protected 

        #region 実行メソッド

        /// <summary>
        /// サーチ条件による検索。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
                // Starts the timing that categorySearchCompletedEventHandler ends in its finally
                // block, so the measurement spans the whole background run.
                CDtDefines.Logger.LogPerformanceStart("CategorySearchItemListGetCommand");

                // The base Execute drives the worker, which later calls GetItemList and then
                // ListGetCompletedEventHandler.
                base.Execute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        #endregion

        #region 一覧作成メソッド

        /// <summary>
        /// サーチ結果一覧の取得。
        /// </summary>
        /// <returns>一覧データ（リスト形式）</returns>
        protected override CDtResultData GetItemList()
        {
            // Created before the try so the finally block can always log its Result, even when an
            // exception is thrown.
            CDtResultData l_result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"));


                //====================================================================================================
                // サーチ結果リスト取得
                //====================================================================================================

                if (CDtBrowserPathUtility.EndsWithSeparator(this.NavigationTreeItem.ViewItem.Address) &&
                    string.IsNullOrEmpty(this.NavigationTreeItem.ViewItem.FileLeafName))
                {
                    // An address ending in a separator with a null or empty leaf name has no name
                    // to search, so the run stops with this exception instead of returning a
                    // result.
                    throw new CDtFolderNameIdeographicSpaceException("FolderName is space only.");
                }

                // Checked before the search so a cancel that arrives during setup returns a Cancel
                // result without querying anything.
                if (this.m_actionCommandCancellationToken.IsCancellationRequested)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(l_result);
                    return l_result;
                }

                // Fills l_result with the category search hits for the target address, and is
                // given the combined token so it can observe cancellation while it runs.
                CDtGetItemListCommon.GetCategoryItemList(this.LogicViewModel, this.Cabinet, this.NavigationTreeItem, this.m_actionCommandCancellationToken, this.ThumbnailsRequest, l_result, this.NavigationTreeItem.ViewItem.Address, this.CommandParameter);

                // A failed search is returned as it is, and both the later cancel check and the
                // property fetch are skipped.
                if (DtResultType.Failure.Equals(l_result.Result))
                {
                    return l_result;
                }

                // Checked again after the search, so a cancel during the search wins over its
                // results and the property fetch is skipped.
                if (this.m_actionCommandCancellationToken.IsCancellationRequested)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(l_result);
                    return l_result;
                }

                var viewItemType = this.NavigationTreeItem.ViewItem.GetType();
                // The comparison is on the exact runtime type, so a subclass of CDtCategory still
                // gets its properties loaded. Only a plain CDtCategory skips them.
                if (!(typeof(CDtCategory)).Equals(viewItemType))
                {
                    //====================================================================================================
                    // BindingData取得
                    //====================================================================================================
                    
                    CDtCabinetPropertyCommon.GetItemAllProperties(this.LogicViewModel, this.Cabinet, this.NavigationTreeItem, this.Worker, l_result, false);
                }
            }
            finally
            {
                // Logs the final Result on every exit, including the early cancel and failure
                // returns.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"), "Result = {0}", l_result.Result);
            }

            return l_result;
        }

        #endregion

        #region 対象一致チェック処理

        /// <summary>
        /// 一覧取得の対象一致チェック。
        /// </summary>
        /// <param name="i_viewItemInfo">取得対象</param>
        /// <returns>一致チェック結果</returns>
        public override bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            // Stays false when the argument, the tree item or its view item is null, so a missing
            // target never counts as a match.
            bool l_isEqualTarget = false;

            if ((i_viewItemInfo != null) && (this.NavigationTreeItem != null) && (this.NavigationTreeItem.ViewItem != null))
            {
                // Equality is decided by the item's own EqualsItem against the navigation target.
                l_isEqualTarget = i_viewItemInfo.EqualsItem(this.NavigationTreeItem.ViewItem);
            }

            return (l_isEqualTarget);
        }

        #endregion

        #region 中断時対応

        /// <summary>
        /// サーチ対象の中断時対応を行う。
        /// </summary>
        /// <param name="e">実行結果情報</param>
        public override void CorrectToCancelResult(RunWorkerCompletedEventArgs e)
        {
            // Adds nothing to the base behaviour; it exists as an override point for this command.
            base.CorrectToCancelResult(e);
        }
        #endregion

        #region 検索完了通知
        /// <summary>
        /// 一覧の取得完了通達処理。
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        protected override void ListGetCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Dialog handling runs first so the dialog state is settled before the base
                // handler publishes the results.
                this.categorySearchCompletedEventHandler(sender, e);
            }
            finally
            {
                // In the finally block, so the base completion logic still runs if the dialog
                // handling throws.
                base.ListGetCompletedEventHandler(sender, e);
            }
        }

        /// <summary>
        /// 一覧の取得完了通達処理。
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        protected void categorySearchCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("categorySearchCompletedEventHandler"));

                //====================================================================================================
                // 入力チェック
                //====================================================================================================

                if (e == null)
                {
                    // A null argument is passed to the shared argument validator instead of being
                    // dereferenced.
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // 中断時対応
                this.CorrectToCancelResult(e);

                //====================================================================================================
                // 引き渡しデータの取得
                //====================================================================================================

                object[] l_item = e.Result as object[];

                // The first element of the worker's result array carries the CDtResultData.
                CDtResultData l_resultData = l_item[0] as CDtResultData;

                //====================================================================================================
                // 対象が同一か、サーチの実行状況を確認
                //====================================================================================================
                var viewItemType = this.NavigationTreeItem.ViewItem.GetType();
                // A plain CDtCategory target has no search dialog to update, so it returns here.
                // The finally block still ends the performance timing.
                if ((typeof(CDtCategory)).Equals(viewItemType))
                {
                    return;
                }

                var l_categoryWrapper = this.NavigationTreeItem.ViewItem as CDtCategorySearchItemWrapper;
                // The dialog is touched only if it is still open and still marked as searching. A
                // dialog already closed or reset is left alone.
                if ((l_categoryWrapper != null) &&
                    (l_categoryWrapper.DialogViewModel != null) &&
                    (l_categoryWrapper.DialogViewModel.IsSearchExecuting == true) &&
                    (l_categoryWrapper.DialogViewModel.IsWindowClose != true))
                {
                    // On cancel the executing flag is cleared but the window stays open, so the
                    // user can change the conditions and search again.
                    if (DtResultType.Cancel.Equals(l_resultData.Result))
                    {
                        // 検索条件を引き継ぎ可能とする
                        l_categoryWrapper.DialogViewModel.IsSearchExecuting = false;
                        return;
                    }

                    // The search condition is stored only after success and only in a Search
                    // browser. Failure results fall through and just close the window.
                    if (DtResultType.Success.Equals(l_resultData.Result))
                    {
                        // The condition is saved on the cabinet and in the shared container keyed
                        // by the category's root address, so it can be restored for that category
                        // later.
                        if (DtBrowserType.Search.Equals(this.LogicViewModel.Agent.Browser.Type))
                        {
                            // 最後の検索条件を記録する。
                            // 検索結果取得時に遅延して保存する。
                            var l_category = this.Cabinet as CDtCategory;
                            if (l_category != null)
                            {
                                l_category.LastSearchCondition = l_categoryWrapper.DialogViewModel.SearchCondition;
                                CDtCategorySearchConditionContainer.GetInstance().SaveLastSearchCondition(((CDtAbstractRootItemInfo)l_category).Address, l_category.LastSearchCondition);
                            }
                        }
                    }

                    // サーチ実行中状態を解除する
                    l_categoryWrapper.DialogViewModel.IsSearchExecuting = false;
                    // ウィンドウを閉じる
                    l_categoryWrapper.DialogViewModel.IsWindowClose = true;
                }
            }
            finally
            {
                // Ends the measurement started in Execute, on every path out of this handler.
                CDtDefines.Logger.LogPerformanceEnd("CategorySearchItemListGetCommand");
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("categorySearchCompletedEventHandler"));
            }
        }
        #endregion
        #endregion
        #endregion
    }
}

/// @} - end of Command.Browser
/// @} - end of Browser
