/*
 * Command that deletes the registered fax library and its navigation tree. The base constructor
 * receives a new CDtFaxLibraryDeleteBusinessWorker. This constructor then hands that worker the
 * navigation pane plug-in manager and subscribes the completion handler, and Execute only starts
 * the worker. The worker performs the removal and returns a CDtResultData. Unless the result is
 * Cancel, the completion handler removes the fax folder tab's navigation data. The static
 * GetFaxLibraryCabinet is shared with the worker to locate the cabinet to remove.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// FaxLibrary削除コマンドクラスです。 
    /// </summary>
    public class CDtFaxLibraryDeleteCommand : CDtCabinetActionCommandBase
    {
        #region メンバ変数

        /// <summary>
        /// ナビゲーションペインのPlugInポイント管理クラスです。 
        /// </summary>
        private CDtNavigationPanePlugInPointManager m_navigationPanePlugInPointManager = null;

        #endregion メンバ変数

        #region プロパティ

        /// <summary>
        /// Commandがマウスカーソルを取得して、UI的な動作を変更するためのプロパティです。 
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            // A wait cursor is shown while the command runs.
            get { return System.Windows.Input.Cursors.Wait; }
        }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// CDtFaxLibraryDeleteCommandクラスの新しいインスタンスを初期化します。  
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModelです。 </param>
        /// <param name="i_commandParameter">コマンドのパラメータです。 </param>
        /// <param name="i_parentNavigationTreeItem">コマンドの親となるNavigationTreeItemです。 </param>
        public CDtFaxLibraryDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getBusinessWorker())
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);

                // ナビゲーションペインのPlugInポイント管理クラスの取得
                m_navigationPanePlugInPointManager = base.LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
                (base.Worker as CDtFaxLibraryDeleteBusinessWorker).NavigationPanePlugInPointManager = m_navigationPanePlugInPointManager;

                // EventHandlerの追加
                base.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.deleteFaxLibraryCompletedEventHandler);

            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// FaxLibrary削除コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);

                // The removal itself happens in the worker's DoWork handler, which the worker's
                // constructor wires.
                base.Worker.RunWorkerAsync();

            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Faxのキャビネットオブジェクトを取得します。
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラス</param>
        public static CDtCabinet GetFaxLibraryCabinet(CDtLogicViewModel i_logicViewModel)
        {
            CDtCabinet faxCabinet = null;

            // A null view model yields null instead of an exception.
            if (i_logicViewModel == null)
            {
                return faxCabinet;
            }

            CDtNavigationObservableCollection navigationNodes = i_logicViewModel.Agent.NavigationHelper.GetNavigationNodes(DtTabId.FaxFolderTab);

            // Any count other than one, including zero or two nodes, is treated as no fax cabinet.
            if (navigationNodes != null && navigationNodes.Count == 1)
            {
                CDtTreeItemViewModel treeItem = navigationNodes[0];
                if (treeItem != null && treeItem.LogicalRootNode != null)
                {
                    // The as-cast yields null when the root's view item is not a CDtCabinet.
                    faxCabinet = treeItem.LogicalRootNode.ViewItem as CDtCabinet;
                }
            }

            // A null here makes the worker skip RemoveLibrary and report Failure.
            return faxCabinet;
        }

        /// <summary>
        /// FaxLibrary削除終了時の処理に関するEventHandlerです。
        /// </summary>
        /// <param name="sender">このメソッドで使用しない引数です。</param>
        /// <param name="e">ワーカースレッドのイベントデータです。</param>
        private void deleteFaxLibraryCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);

                // Holds the CDtResultData that the worker stored in e.Result.
                CDtResultData resultData = e.Result as CDtResultData;
                // Both Success and Failure remove the tree. This matches the worker, which also
                // cleans up on every outcome except Cancel.
                if (!DtResultType.Cancel.Equals(resultData.Result))
                {
                    // The selection moves to the library tab before the FaxLibrary tree is removed, so the
                    // removed tree is not left as the active one.
                    if (base.LogicViewModel.Agent.NavigationHelper.IsFaxLibraryActive)
                    {
                        base.LogicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(DtTabId.CabinetTab);
                    }

                    // キャビネットツリーの削除
                    CDtNavigationData treeCollection = base.LogicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.FaxFolderTab);
                    // Removes the whole fax folder tab's navigation data fetched on the line
                    // above.
                    base.LogicViewModel.Agent.NavigationHelper.RemoveNavigationData(treeCollection);
                }
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ビジネスロジック処理クラスを取得します。 
        /// </summary>
        /// <returns>ビジネスロジック処理クラスです。 </returns>
        private static CDtFaxLibraryDeleteBusinessWorker getBusinessWorker()
        {
            // Static because it is called in the base constructor's argument list, where instance
            // members are not yet available.
            return new CDtFaxLibraryDeleteBusinessWorker();
        }

        #endregion メソッド
    }
}
