/*
 * Sets or clears emphasis on the files that were selected in the file list when the command was
 * clicked, and does the work on a background worker. The constructor keeps the selection and the
 * on/off flag and attaches the completion handler to Worker, which the base constructor receives
 * from getBusinessWorker. Execute syncs the custom sort for the current tree node, copies the
 * folder address, selection, flag, tree node and list-update delegate into the worker, and then
 * starts it asynchronously. The completion handler either shows the error message from the result
 * or refreshes the file list, and it closes the performance log that Execute opened.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイルの強調表示を設定するコマンド
    /// </summary>
    public class CDtSetEmphasisFilesCommand : CDtCabinetActionCommandBase
    {
        /// <summary>
        /// クリック操作時点でファイルリストで選択されていたファイルを保持するためのコレクション
        /// </summary>
        private Collection<IDtViewItemInfo> m_fileListViewSelectedItems;

        /// <summary>
        /// True to set emphasis and false to clear it; Execute copies it to the worker's
        /// IsSetEmphasis on each run.
        /// </summary>
        private bool m_isSetEmphasis;

        /// <summary>
        /// SetEmphasisFilesCommandクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">側ビューモデルクラスのオブジェクト</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">マイドキュメント / フォルダツリーのビジネスワーカー</param>
        /// <param name="i_fileListViewItems">クリック操作時点でファイルリストで選択されていたファイル一覧</param>
        /// <param name="i_isSetEmphasis">強調表示を設定する場合はtrue</param>
        public CDtSetEmphasisFilesCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, Collection<IDtViewItemInfo> i_fileListViewItems, bool i_isSetEmphasis)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, getBusinessWorker())
        {
            // The completion handler is attached only once, here, so every run that Execute starts
            // on this instance reports through it.
            try
            {
                // メソッドログ出力(開始)
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // 初期化
                m_fileListViewSelectedItems = i_fileListViewItems;
                m_isSetEmphasis = i_isSetEmphasis;

                // バックグランドワーカー完了ハンドラ登録
                Worker.RunWorkerCompleted += setEmphasisFilesWorkerRunWorkerCompletedEventHandler;
            }
            finally
            {
                // メソッドログ出力(終了)
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// 強調表示を設定するコマンドを実行します
        /// </summary>
        public override void Execute()
        {
            // The performance log started below is not ended in this finally block but in the
            // completion handler, so it covers the whole background run. The worker properties are
            // all set before RunWorkerAsync, so they are in place when the background work starts.
            // The casts rely on Worker being a CDtSetEmphasisFilesBusinessWorker, like the one
            // getBusinessWorker supplies.
            try
            {
                // 性能ログ出力(開始)
                CDtDefines.Logger.LogPerformanceStart("SetEmphasisFilesCommand");

                // メソッドログ出力(開始)
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // バックグランドワーカメソッド引数初期化　→　強調表示対象を設定
                CDtItemSortCommon.SyncCustomSort(LogicViewModel.Agent, NavigationTreeItem);

                (Worker as CDtSetEmphasisFilesBusinessWorker).MonitorFolderPath = NavigationTreeItem.ViewItem.Address;
                (Worker as CDtSetEmphasisFilesBusinessWorker).SetFileListViewSelectedItems(m_fileListViewSelectedItems);
                (Worker as CDtSetEmphasisFilesBusinessWorker).IsSetEmphasis = m_isSetEmphasis;
                (Worker as CDtSetEmphasisFilesBusinessWorker).NavigationTreeItem = NavigationTreeItem;
                (Worker as CDtSetEmphasisFilesBusinessWorker).UpdateNavigationFileListView
                    = UpdateNavigationFileListView;

                // 非同期タスク実行
                Worker.RunWorkerAsync();
            }
            finally
            {
                // メソッドログ出力(終了)
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// ファイル一覧表示更新　非同期コマンドの処理が終了すると（処理成功・処理エラー問わず）、呼ばれます。
        /// </summary>
        /// <param name="sender">実行元</param>
        /// <param name="e">イベント実行結果</param>
        private void setEmphasisFilesWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after the background work ends, whether it succeeded or failed, and reads a
            // CDtResultData from e.Result.
            try
            {
                // メソッドログ出力(開始)
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("setEmphasisFilesWorkerRunWorkerCompletedEventHandler"));

                // 処理結果取得
                CDtResultData result = e.Result as CDtResultData;

                // 結果判定
                if (DtResultType.Error.Equals(result.Result))
                {
                    // エラーメッセージ表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    // On error the file list is not refreshed, but the finally block still closes
                    // both the method log and the performance log.
                    return;
                }

                // ファイル一覧更新
                UpdateNaviFileListObservableCollection(NavigationTreeItem, false);
            }
            finally
            {
                // メソッドログ出力(終了)
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("setEmphasisFilesWorkerRunWorkerCompletedEventHandler"));

                // 性能ログ出力(終了)
                CDtDefines.Logger.LogPerformanceEnd("SetEmphasisFilesCommand");
            }
        }

        /// <summary>
        /// バックグランドワーカー生成
        /// </summary>
        /// <returns>バックグランドワーカー</returns>
        private static CDtSetEmphasisFilesBusinessWorker getBusinessWorker()
        {
            // Static because it is called in the constructor's base initializer, where instance
            // members cannot be used; each command instance gets its own new worker.
            return new CDtSetEmphasisFilesBusinessWorker();
        }

        /// <summary>
        /// コマンド実行中のマウスカーソル形状
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get
            {
                return Cursors.Wait;
            }
        }
    }
}
