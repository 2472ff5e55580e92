/*
 * Runs a background list fetch for a category location. The constructor copies the command
 * parameter's target items into MoveItemList, and Execute attaches the item-list DoWork handler to
 * the inherited Worker and starts it. During the fetch, ConnectedLibrary makes no connection and
 * only honours cancellation. GetItemList loads the category's latest items for MoveItemList and
 * then their properties into one shared CDtResultData. On completion,
 * categorySearchCompletedEventHandler runs before the base completion handling: it refreshes the
 * views on success, or shows the error and clears the file list on failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 分類場所ファイル参照用のファイルを開くコマンド
    /// </summary>
    public class CDtCategoryLocationOfFileOpenCommand
        : CDtListGetCommandBase
    {
        #region メンバ変数
        /// <summary>
        /// Stays null until the MoveItemList getter first runs; the getter creates it on demand, so
        /// MoveItemList never returns null and the constructor can add to it directly.
        /// </summary>
        private IList<IDtViewItemInfo> m_moveItemList;
        #endregion
        #region プロパティ
        /// <summary>
        /// 移動するアイテムのリスト
        /// </summary>
        public IList<IDtViewItemInfo> MoveItemList
        {
            get
            {
                if (m_moveItemList == null)
                {
                    m_moveItemList = new List<IDtViewItemInfo>();
                }
                return m_moveItemList;
            }
        }
        #endregion
        #region ファイルを開くコマンド メソッド
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ビルダー</param>
        /// <param name="i_commandParameter">コマンドのパラメータ</param>
        /// <param name="i_selectedTreeItem">選択フォルダ</param>
        /// <exception cref="ArgumentNullException">ビルダーが null の場合</exception>
        /// <exception cref="ArgumentException">選択フォルダが null の場合</exception>
        public
            CDtCategoryLocationOfFileOpenCommand(
            CDtLogicViewModel i_logicViewModel
            , CDtCommandParameter i_commandParameter
            , CDtTreeItemViewModel i_selectedTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_selectedTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                #region コマンドパラメータから読み込むアイテムを取得
                // A null parameter or null TargetItems leaves MoveItemList empty instead of
                // throwing; items are appended in enumeration order, with duplicates kept.
                if (i_commandParameter != null
                    && i_commandParameter.TargetItems != null)
                {
                    foreach (var viewItemInfo in i_commandParameter.TargetItems)
                    {
                        this.MoveItemList.Add(viewItemInfo);
                    }
                }
                #endregion

                #region バックグラウンドワーカーのイベントハンドラを登録
                // ProgressChanged is wired once per instance here, while DoWork is attached only
                // when Execute runs.
                this.Worker.ProgressChanged += this.ListGetWorkerProgressChangedEventHandler;
                #endregion
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region 実行メソッド
        /// <summary>
        /// 実行メソッド
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // This measurement ends in the finally of categorySearchCompletedEventHandler, so
                // it spans the whole background run, not just this method.
                CDtDefines.Logger.LogPerformanceStart("CategoryLocationOfFileOpenCommand");

                #region 継承元のExecute
                base.Execute();
                #endregion

                #region バックグラウンドワーカのイベントハンドラの登録

                // ファイル取得処理
                this.Worker.DoWork += this.DoGetItemListWorkEventHandler;
                #endregion

                #region バックグラウンド実行
                // RunWorkerAsync returns at once and the outcome arrives through the completion
                // handler, so the finally below ends only the local log, not the performance
                // timer.
                this.Worker.RunWorkerAsync();
                #endregion
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// ダウンロード用接続メソッド
        /// 分類場所の参照は、参照だけなので接続しない
        /// </summary>
        /// <returns>接続結果</returns>
        protected override CDtResultData ConnectedLibrary()
        {
            // A category location is only referenced, so nothing is connected; the result is
            // either a plain new CDtResultData or the cancelled result when a cancel is pending.
            var resultData = new CDtResultData();

            if (this.Worker.CancellationPending == true)
            {
                CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                return resultData;
            }

            return resultData;
        }

        /// <summary>
        /// ファイル一覧取得
        /// </summary>
        /// <returns>取得結果</returns>
        protected override CDtResultData GetItemList()
        {
            var resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                #region キャンセル処理チェック
                // Cancellation is polled before the list fetch and again between the fetch and the
                // property load; a cancel requested during the property load is not checked in
                // this method.
                if (this.Worker.CancellationPending == true)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                    return resultData;
                }
                #endregion

                #region 分類場所からファイルを取得
                // 一覧情報の取得
                CDtGetItemListCommon.GetCategoryLatestItemList(this.LogicViewModel, this.Cabinet, this.NavigationTreeItem, this.MoveItemList, this.Worker, this.ThumbnailsRequest, false, resultData);

                #region 取得に失敗した場合
                // A failed fetch returns with the result as the fetch left it, so no properties
                // are loaded.
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    return resultData;
                }
                #endregion

                #region キャンセルされているかの確認
                if (this.Worker.CancellationPending == true)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                    return resultData;
                }
                #endregion
                #endregion

                #region プロパティ取得
                // The property load writes into the same resultData, so the result it leaves there
                // is what GetItemList returns; MoveItemList is not passed to it.
                CDtCabinetPropertyCommon.GetItemAllProperties(
                        this.LogicViewModel
                        , this.Cabinet
                        , this.NavigationTreeItem
                        , this.Worker
                        , resultData
                        , false);
                #endregion
            }
            finally
            {
                // resultData is created before the try, so the final Result is logged even when an
                // exception leaves the method.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
            return resultData;
        }
        /// <summary>
        /// 現在選択されているフォルダかどうかを判定する
        /// カテゴリアイテムの参照はフォルダ機能が無いので、設定フォルダを渡す
        /// </summary>
        /// <param name="i_viewItemInfo">ビュー表示用アイテム情報（フォルダを含んだ情報）</param>
        public override bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            var r_ret = false;

            // Returns false if the argument, NavigationTreeItem or its ViewItem is null; otherwise
            // EqualsItem against the navigation item's view item decides the match.
            if (i_viewItemInfo != null
                && this.NavigationTreeItem != null
                && this.NavigationTreeItem.ViewItem != null)
            {
                r_ret = i_viewItemInfo.EqualsItem(this.NavigationTreeItem.ViewItem);
            }

            return r_ret;
        }
        #endregion

        #endregion

        #region プロパティ オーバーライド

        /// <summary>
        /// ファイル一覧取得処理完了
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        protected override void ListGetCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // The category handling runs first and the base handling runs in finally, so the base
            // completion still runs if the category handler throws.
            try
            {
                // 完了イベントの処理
                this.categorySearchCompletedEventHandler(sender, e);
            }
            finally
            {
                // 継承元で行う通常の完了イベントの処理
                base.ListGetCompletedEventHandler(sender, e);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// フォルダ参照登録完了
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        protected void categorySearchCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // ワーカースレッドの結果データを常に処理する
                // （キャンセル処理を行わない）
                this.CorrectToCancelResult(e);

                var resultData = e.Result as CDtResultData;

                #region 一覧取得成功
                // Only Success and Failure are acted on; any other result, such as a cancelled
                // one, leaves the navigation tree, the file list and the active pane as they are.
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    #region ナビゲーションツリー及びファイル一覧の更新
                    // The tree and the file list are refreshed from NavigationTreeItem before the
                    // file list pane is made active.
                    this.UpdateNavigationFileListView(this.NavigationTreeItem, null);
                    #endregion

                    #region アクティブペインをファイル一覧ペインにする
                    CDtLogicViewModelUtility.SetCurrentPane(
                        this.LogicViewModel.Agent, DtPaneType.FileList);
                    #endregion
                }
                #region 一覧取得失敗
                else if (DtResultType.Failure.Equals(resultData.Result))
                {
                    #region エラーメッセージ表示
                    // The result's error message is shown over the owner window, and the file list
                    // is then cleared so that no items from the failed fetch stay listed.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    #endregion

                    #region 取得したアイテムをクリア

                    this.LogicViewModel.Agent.FileListHelper.ClearFileListItems();

                    #endregion
                }
                #endregion
                #endregion
            }
            finally
            {
                // Being in finally, this stops the timer started in Execute whatever the result,
                // and also when an exception is thrown.
                CDtDefines.Logger.LogPerformanceEnd("CategoryLocationOfFileOpenCommand");
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion
    }
}
