/*
 * Wraps the cabinet disconnect as an action command that runs CDtCabinetDisconnectBusinessWorker
 * and then resets the browser to the disconnected state. Execute starts the worker, and the
 * completion handler shows a message only for a Failure result. The handler then calls
 * UpdateViewDisconnected in every case. UpdateViewDisconnected is internal, and the connect
 * command also calls it directly on a fresh instance after a reconnection failure, without running
 * this worker. The cleanup clears the root's cache and the file list, blanks the user name and
 * releases the editor library in the main browser, and refreshes the property pane, search window
 * and command states.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットディスコネクトのコマンドです。
    /// </summary>
    public class CDtCabinetDisconnectCommand : CDtCabinetActionCommandBase
    {
        #region プロパティ

        /// <summary>
        /// 実行中のマウスカーソルであるWaitを取得します。
        /// </summary>
        override public Cursor ExecutingMouseCursor
        {
            get { return Cursors.Wait; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">実行コマンドのパラメータ</param>
        /// <param name="i_parentNavigationPaneTreeItem">アクションを実行するアイテム</param>
        public CDtCabinetDisconnectCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneTreeItem, getBusinessWorker())
        {
            try
            {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(CIwLogger.ConstructorName));
                    // Attached before Execute can start the worker, so the completion event is
                    // always handled.
                    this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.cabinetDisconnectWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(CIwLogger.ConstructorName));
            }
        }

        /// <summary>
        /// 処理を実行します
        /// </summary>
        public override void Execute()
        {
            try
            {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
                    // Returns immediately; the cleanup happens later in the completion handler.
                    this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        #region privateメソッド

        /// <summary>
        /// Cabinetディスコネクトワーカー終了時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">BackgroundWorkerの完了イベントデータ</param>
        private void cabinetDisconnectWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                    CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("cabinetDisconnectWorkerCompletedEventHandler"));
                    // A failure message is shown first, but the view is reset to disconnected
                    // after every completion, including failures.
                    CDtResultData result = e.Result as CDtResultData;
                    if (DtResultType.Failure.Equals(result.Result))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    }
                    this.UpdateViewDisconnected();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("cabinetDisconnectWorkerCompletedEventHandler"));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// ディスコネクトの後処理を行います
        /// </summary>
        internal void UpdateViewDisconnected()
        {
            // The cache is cleared first so the navigation and file-list refresh that follows does
            // not reuse items from the disconnected session.
            this.NavigationTreeItem.RootNode.ClearCache();
            this.UpdateNaviFileListObservableCollection(this.NavigationTreeItem.RootNode, true);
            this.LogicViewModel.Agent.FileListHelper.ClearFileListItems();
            // Dropping the column configuration leaves the emptied file list with no
            // cabinet-specific columns.
            this.LogicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = null;
            if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type) == true)
            {
                //キャビネットに接続していないので、ブランク文字を代入する
                this.LogicViewModel.Agent.Browser.Status.UserName = string.Empty;
                // The editor library is released only when the item is a root with cabinet data.
                // This is the same release that a successful connect performs.
                IDtRootItemInfo treeNodeViewItem = this.NavigationTreeItem.ViewItem as IDtRootItemInfo;
                if ((treeNodeViewItem != null) && (treeNodeViewItem.CabinetUniqueData != null))
                {
                    LogicViewModel.EditorProcessManager.DisconnectLibrary(treeNodeViewItem.CabinetUniqueData.RootNodePath, treeNodeViewItem.CabinetUniqueData.LibraryRootPath);
                }
            }
            // The property pane and search window are refreshed after the state above has been
            // reset.
            this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
            CDtSearchManagerCommon.UpdateSearchWindowCabinetDisconnect(this.LogicViewModel, true, DtSearchManagerTypes.BrowserSearchManager);
            // Last step, so command availability is re-evaluated against the fully disconnected
            // state.
            CDtUIAgent.ChangeCanExecute();//状態が変わったのでCommadCanExecuteChanged呼ぶ
        }

        /// <summary>
        /// コマンドの基準となるコマンドアプリケーションの作成デリゲートを取得します。
        /// </summary>
        /// <returns>コマンドの基準となるアプリケーションのアプリケーションクラスのバックグラウンドワーカーです。</returns>
        private static CDtCabinetDisconnectBusinessWorker getBusinessWorker()
        {
            // Static because it is called from the base-constructor argument list.
            return new CDtCabinetDisconnectBusinessWorker();
        }
    }
}
