/*
 * Sets up or changes folder monitoring for a cabinet folder, with the work done in the background.
 * The constructor creates a CDtFolderMonitorBusinessWorker for the base class, records the UI
 * agent and whether the navigation pane had a focused item, and subscribes to the worker's
 * progress and completion events. Execute copies that state onto the worker before starting it. At
 * 100 percent progress the navigation tree is refreshed. On completion a failure is shown in a
 * message box, while a success may move focus to the file list and refreshes command availability.
 */
using System;
using Selnevel.elroVo.Common.Data;
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;
using System.Windows.Input;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet {
    /// <summary>
    /// フォルダ監視コマンド
    /// </summary>
    public class CDtFolderMonitorCommand : CDtCabinetActionCommandBase, IDtSearchResultActionCommand {

        /// <summary>
        /// Target item handed to the worker on each Execute; it is set only in the constructor.
        /// </summary>
        private IDtMonitorTargetViewItem m_monitorTargetViewItem;
        /// <summary>
        /// True when a navigation item had focus at construction time. The completion handler
        /// checks focus again instead of using this flag.
        /// </summary>
        private Boolean m_isMonitorFromNavigationPane;

        /// <summary>
        /// UIエージェント
        /// </summary>
        public CDtUIAgent ExecuteAgent { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFolderMonitorCommand" /> class.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model.</param>
        /// <param name="i_commandParameter">The command parameter.</param>
        public CDtFolderMonitorCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
                                            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, IDtMonitorTargetViewItem i_monitorTargetViewItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, getBusinessWorker()) {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_logicViewModel) {
                    // Only a null view model goes through ValidateArgument; the base constructor
                    // has already received the original argument.
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                //ツリーの展開情報比較用にエージェントを保持
                ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);

                m_monitorTargetViewItem = i_monitorTargetViewItem;
                if (null != CDtCabinetGetListCommon.GetNavigationFocusedItem(this.ExecuteAgent)
                    ) {
                    m_isMonitorFromNavigationPane = true;
                } else {
                    m_isMonitorFromNavigationPane = false;
                }
                // Attached once here; each run of the worker created for this command raises these
                // handlers.
                Worker.ProgressChanged += folderMonitorWorkerProgressChangedEventHandler;
                Worker.RunWorkerCompleted += folderMonitorWorkerRunWorkerCompletedEventHandler;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute() {
            // The worker properties must be set before RunWorkerAsync because the DoWork handler
            // reads them on the worker thread. The casts succeed because the base was given the
            // worker from getBusinessWorker.
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //ツリーのソート情報を右ペインの検索対象に反映する。　AddDocumentCommand　と同様
                CDtItemSortCommon.SyncCustomSort(ExecuteAgent, NavigationTreeItem);

                (this.Worker as CDtFolderMonitorBusinessWorker).MonitorTargetViewItem = m_monitorTargetViewItem;
                (this.Worker as CDtFolderMonitorBusinessWorker).IsMonitorFromNavigationPane = m_isMonitorFromNavigationPane;
                (this.Worker as CDtFolderMonitorBusinessWorker).NavigationTreeItem = NavigationTreeItem;
                (this.Worker as CDtFolderMonitorBusinessWorker).ExecuteAgent = ExecuteAgent;

                // 非同期処理を掛ける
                this.Worker.RunWorkerAsync();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ワーカ プロセスの ProgressChanged イベントで使用します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void folderMonitorWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The business worker reports 100 from a finally block, so this tree refresh
                // happens after both successful and failed runs.
                if (e.ProgressPercentage == 100) {
                    //ツリー表示を更新する
                    UpdateNaviFileListObservableCollection(this.NavigationTreeItem, false);

                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ワーカー プロセスの RunWorkerCompleted イベントで使用される。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void folderMonitorWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The business worker's finally block sets e.Result to its CDtResultData.
                CDtResultData localResultData = e.Result as CDtResultData;
                // Failure shows the prepared error message over the owner window; any other result
                // goes on to the focus and command refresh steps.
                if (DtResultType.Failure.Equals(localResultData.Result)) {
                    //メッセージを表示する処理
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, localResultData.ErrorMessageData);
                } else {
                    //ナビからのフォルダ監視設定でない場合には、右ペインにフォーカスする。
                    if (null == CDtCabinetGetListCommon.GetNavigationFocusedItem(this.ExecuteAgent)
                        && this.ExecuteAgent.Browser.Status.SelectedFileListItems.Count > 0) {
                        // Focus moves to the file list only when the navigation pane has no
                        // focused item now and at least one file list item is selected. Example:
                        // no navigation focus and two selected files gives FileList focus.
                        CDtLogicViewModelUtility.SetCurrentPane(ExecuteAgent, DtPaneType.FileList);
                    }
                    //コマンドの実行可否を更新する
                    CDtUIAgent.ChangeCanExecute();
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Static because it is called from the constructor initializer, where instance members are
        /// not available; each command gets its own new worker.
        /// </summary>
        private static CDtFolderMonitorBusinessWorker getBusinessWorker() {
            return new CDtFolderMonitorBusinessWorker();
        }

        // マウスカーソル
        public override Cursor ExecutingMouseCursor {
            // The wait cursor is shown while the command executes.
            get { return Cursors.Wait; }
        }
    }
}
