/*
 * Deletes saved category search conditions on a background worker. The constructor hands the
 * target list to the base class through SetDeleteList. Execute wires the progress, completion and
 * delete-work handlers and starts the worker. DeleteItems calls
 * deleteCategorySearchConditionFolder and attaches an error message when that call reports
 * failure. The helper removes each condition from the shared container under the category's
 * address, drops it from the parent tree node's cache, releases its document monitoring through
 * RemoveMonitorTarget, and finally refreshes the navigation node through the agent's Invoke.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// フォルダ参照を削除するコマンド
    /// </summary>
    public class CDtCategorySearchConditionDeleteCommand
        : CDtFileDeleteCommandBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ビルダー</param>
        /// <param name="i_commandParameter">コマンドのパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">選択ナビゲーションアイテムの親</param>
        /// <param name="i_list">削除対象アイテムリスト</param>
        public CDtCategorySearchConditionDeleteCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            IList<IDtViewItemInfo> i_list)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // フォルダ削除リストの設定
                this.SetDeleteList(i_list);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region メソッド
        #region オーバーライド
        /// <summary>
        /// 実行メソッド
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                #region バックグラウンドワーカーのイベントハンドラを登録
                // All three handlers must be attached before RunWorkerAsync, since the worker
                // raises DoWork as soon as it starts.
                this.Worker.ProgressChanged += this.DeleteFileWorkerProgressChangedEventHandler;
                this.Worker.RunWorkerCompleted += this.DeleteFileWorkerRunWorkerCompletedEventHandler;

                // 削除用処理
                this.Worker.DoWork += this.DoDeleteFileWorkEventHandler;
                #endregion

                #region バックグラウンド実行
                this.Worker.RunWorkerAsync();
                #endregion
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion
        /// <summary>
        /// 削除実行メソッド
        /// </summary>
        /// <returns>削除結果</returns>
        protected override CDtResultData DeleteItems()
        {
            // Starts as Failure so that the finally log has a result even if the delete helper
            // throws.
            var resultData = new CDtResultData(DtResultType.Failure);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // フォルダ参照の削除処理実行
                resultData = this.deleteCategorySearchConditionFolder();
                // The helper returns Failure when the category or the parent node is missing, and
                // when the list holds an item that is not a search-item wrapper; each of these
                // cases gets the same message.
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
            return resultData;
        }

        /// <summary>
        /// ドキュメント監視を解除する
        /// </summary>
        /// <param name="i_monitorTargetLocation">取り消し対象の接続先URI</param>
        /// <param name="i_logicViewModel">ビルダー</param>
        internal static void RemoveMonitorTarget(string i_monitorTargetLocation, CDtLogicViewModel i_logicViewModel)
        {
            // The lookup passes an empty string as its first argument and matches on the location;
            // nothing happens unless a target is found with monitoring set.
            var monitorTargetInfo = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(string.Empty, i_monitorTargetLocation);
            if (monitorTargetInfo != null
                && monitorTargetInfo.IsMonitorSetting == true)
            {
                // The target is removed with an empty update list, and the window update below
                // goes through BeginInvoke, so it is queued rather than waited for.
                CDtMoniTargetHandlerManager.Instance.RemoveMonitorTarget(monitorTargetInfo, new List<CDtUpdateTargetData>());

                // A null anywhere in the view model, agent or controller chain skips only the
                // window update; the monitor target is still removed.
                var delegateMethod = i_logicViewModel?.Agent?.MainBrowserController?.UpdateDocumentMonitorWindowDelegate;
                if (delegateMethod != null)
                {
                    i_logicViewModel.Agent.BeginInvoke(
                        delegateMethod,
                        monitorTargetInfo.FolderPath, false, DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring);
                }
            }
        }

        /// <summary>
        /// フォルダ参照情報を削除する
        /// </summary>
        /// <returns>削除結果</returns>
        private CDtResultData deleteCategorySearchConditionFolder()
        {
            var resultData = new CDtResultData(DtResultType.Failure);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Both the category and the parent tree node are required; if either is missing,
                // Failure is returned before any condition is touched.
                var targetCategory = this.Cabinet as CDtCategory;

                // ナビゲータ上のキャビネットを取得
                var targetNavigtionTreeItem = this.NavigationTreeItem.ParentNode;

                // 削除対象に親アイテムが存在しない場合、取得を中断する
                if (targetCategory == null
                    || targetNavigtionTreeItem == null)
                {
                    return resultData;
                }

                // フォルダ参照情報を削除
                var categorySearchConditionContainer = CDtCategorySearchConditionContainer.GetInstance();

                // Items are handled in list order, and the first item that is not a
                // CDtCategorySearchItemWrapper returns Failure at once. For example, with a
                // wrapper followed by another item type, the first condition is deleted and stays
                // deleted, Failure is returned, and the tree refresh is skipped.
                foreach (var targetDeleteSearchCondition in this.DeleteList)
                {
                    // 削除対象のアイテムからCDtCategorySearchItemWrapperのキャストに成功した場合のみ削除処理を行う
                    var searchConditionItemWrapper = targetDeleteSearchCondition as CDtCategorySearchItemWrapper;
                    if (searchConditionItemWrapper == null)
                    {
                        return resultData;
                    }

                    // Each condition is deleted from the container under the category's Address,
                    // then removed from the parent node's cached subfolder info, and then its
                    // monitoring is released.
                    categorySearchConditionContainer.DeleteSearchCondition(targetCategory.Address,
                                                                                searchConditionItemWrapper.Item);

                    targetNavigtionTreeItem.CacheItems.RemoveSubFolderInfo(
                         targetDeleteSearchCondition);

                    // ドキュメント監視解除
                    RemoveMonitorTarget(searchConditionItemWrapper.MonitorTargetLocation, this.LogicViewModel);
                }

                // ナビゲーションツリーアイテム更新
                this.LogicViewModel.Agent.Invoke(new UpdateNaviObservableCollectionDelegate(this.UpdateNaviObservableCollection), targetNavigtionTreeItem);

                // An empty DeleteList skips the loop, yet the tree is still refreshed and Success
                // is reported.
                resultData.Result = DtResultType.Success;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
        }
        #endregion
    }
}
