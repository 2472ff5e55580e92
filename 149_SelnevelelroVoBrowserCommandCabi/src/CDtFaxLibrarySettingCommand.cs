/*
 * Wraps the FAX history library setup in a cabinet command. The base constructor receives a new
 * CDtFaxLibrarySettingBusinessWorker; this constructor gives that worker the navigation pane
 * plug-in point manager and subscribes to its completion event. Execute only starts the worker;
 * the license check, dialog and settings save all run in the worker. On completion the handler
 * reads the CDtResultData from e.Result. On Success it either selects the FAX folder tab (update)
 * or rebuilds the tab item from BrowserNavigationTabItem.xml (create), then shows any attached
 * message; on Failure it shows the error.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
#pragma warning disable
    /// <summary>
    /// FAX履歴ライブラリ設定コマンド
    /// </summary>
    public class CDtFaxLibrarySettingCommand : CDtCabinetActionCommandBase
    {
        #region フィールド
        /// <summary>ナビゲーションペインプラグインポイントマネージャー</summary>
        private CDtNavigationPanePlugInPointManager m_navigationPanePlugInPointManager;
        #endregion フィールド

        #region プロパティ
        /// <summary>
        /// コマンド実行中のマウスカーソル
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get { return Cursors.Wait; }
        }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親となるナビゲーションツリーアイテム</param>
        /// <exception cref="System.ArgumentNullException">引数がnullの場合</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">引数が不正な場合</exception>
        public CDtFaxLibrarySettingCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getBusinessWorker())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The manager is fetched once and handed to the worker. The cast with as relies on
                // Worker being the instance built by getBusinessWorker.
                this.m_navigationPanePlugInPointManager = base.LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();

                (this.Worker as CDtFaxLibrarySettingBusinessWorker).NavigationPanePlugInPointManager = this.m_navigationPanePlugInPointManager;

                ((BackgroundWorker)base.Worker).RunWorkerCompleted += createFaxLibraryWorkerRunWorkerCompletedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        public override void Execute()
        {
            try
            {
                // This starts the worker whose handlers were attached in the constructor.
                // BackgroundWorker throws InvalidOperationException if RunWorkerAsync is called
                // while it is still busy.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                (Worker as BackgroundWorker).RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バックグラウンド処理の完了時に発生するイベント
        /// </summary>
        /// <param name="sender">イベント発行源</param>
        /// <param name="e">イベント情報</param>
        private void createFaxLibraryWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 処理結果
                CDtResultData result = e.Result as CDtResultData;

                // Cancel matches neither branch, so a failed license check or a dismissed dialog
                // ends without any message.
                if (DtResultType.Success.Equals(result.Result))
                {
                    // Only the worker's update path sets DetailData to true. After a create,
                    // HasValue is false and the else branch rebuilds the FAX folder tab item.
                    bool? isLibraryUpdate = result.DetailData as bool?;

                    // ライブラリ更新の場合
                    if (isLibraryUpdate.HasValue && isLibraryUpdate.Value == true)
                    {
                        // 選択中のタブをFAX履歴ライブラリタブにしていなければ、
                        if (!DtTabId.FaxFolderTab.Equals(LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                        {
                            // The tab switch and the move of focus to the navigation pane happen
                            // only when a tab other than the FAX folder tab is selected.
                            LogicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(
                                DtTabId.FaxFolderTab);

                            CDtLogicViewModelUtility.SetCurrentPane(
                                LogicViewModel.Agent,
                                DtPaneType.Navigation);
                        }
                    }
                    else
                    {
                        // ナビゲーションツリーにライブラリ情報を反映
                        CDtLogicViewModelUtility.SetNavigationTabItem(
                            CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH
                            + "BrowserNavigationTabItem.xml",
                            DtTabId.FaxFolderTab,
                            LogicViewModel);
                    }

                    // A Success result can still carry a message from the worker's registry step
                    // (MG_FHL_0033). It is shown after the navigation tree has been updated.
                    if (result.ErrorMessageData != null
                        && !String.IsNullOrEmpty(result.ErrorMessageData.Message))
                    {
                        // エラー表示
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    }
                }
                else if (DtResultType.Failure.Equals(result.Result))
                {
                    // エラー表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region private
        /// <summary>
        /// FAX履歴ライブラリ設定処理実行クラスのインスタンスを返す
        /// </summary>
        /// <returns>FAX履歴ライブラリ設定処理実行クラスのインスタンス</returns>
        private static CDtFaxLibrarySettingBusinessWorker getBusinessWorker()
        {
            // Each command instance gets a fresh worker. The method is static because it is called
            // inside the base constructor call, before this instance exists.
            return new CDtFaxLibrarySettingBusinessWorker();
        }
        #endregion
        #endregion メソッド
    }
#pragma warning restore
}
