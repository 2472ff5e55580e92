/*
 * Wraps the cabinet connect as an action command that runs CDtCabinetConnectBusinessWorker and
 * reacts when it finishes. Execute only starts the worker. The completion handler, attached in the
 * constructor, then picks one outcome. An exception or an ordinary failure shows a message box.
 * Cancel or failure on an unconfirmed root resets the window to blank and marks the search
 * location invalid. A reconnection failure switches the view to disconnected through the
 * disconnect command's cleanup. Success releases the editor library in the main browser and, for
 * cabinets and sites, queues an export of property setting files.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットコネクトのコマンドです。
    /// </summary>
    public class CDtCabinetConnectCommand : CDtCabinetActionCommandBase
    {
        #region プロパティ
        /// <summary>
        /// 実行中のマウスカーソルであるWaitを取得します。
        /// </summary>
        override public Cursor ExecutingMouseCursor
        {
            // A wait cursor is shown while the command is executing.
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
        public CDtCabinetConnectCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneTreeItem, getBusinessWorker())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(CIwLogger.ConstructorName));
                // The handler is attached here, before Execute can start the worker, so the
                // completion event cannot fire unheard.
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.cabinetConnectWorkerCompletedEventHandler);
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
                // Returns at once. The connect routine runs in the background and the completion
                // handler runs when it ends.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        #region privateメソッド

        /// <summary>
        /// Cabinetコネクトワーカー終了時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">BackgroundWorkerの完了イベントデータ</param>
        private void cabinetConnectWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("cabinetConnectWorkerCompletedEventHandler"));
                // Error is checked first because reading RunWorkerCompletedEventArgs.Result throws
                // when Error is set. The message uses code MG_FLV_0019 with the error-code
                // property "001".
                if (e.Error != null)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(e.Error, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                    // Only an unconfirmed root is reset to a blank window with an invalid search
                    // location; a confirmed root keeps its view.
                    if (this.NavigationTreeItem != null && this.NavigationTreeItem.ViewItem is CDtUnconfirmedRootItemInfo)
                    {
                        CDtLogicViewModelUtility.UpdateByBlankWindow(this.LogicViewModel, this.NavigationTreeItem, false);
                        CDtSearchManagerCommon.UpdateSearchLocationInvalid(this.LogicViewModel);
                    }
                    return;
                }
                CDtResultData result = e.Result as CDtResultData;

                // A cancel gives the same unconfirmed-root reset as a failure, but shows no
                // message.
                if (DtResultType.Cancel.Equals(result.Result))
                {
                    if (this.NavigationTreeItem != null && this.NavigationTreeItem.ViewItem is CDtUnconfirmedRootItemInfo)
                    {
                        CDtLogicViewModelUtility.UpdateByBlankWindow(this.LogicViewModel, this.NavigationTreeItem, false);
                        CDtSearchManagerCommon.UpdateSearchLocationInvalid(this.LogicViewModel);
                    }
                    return;
                }
                if (DtResultType.Failure.Equals(result.Result))
                {
                    // Any failure not caused by a reconnection exception shows the worker's stored
                    // message and resets an unconfirmed root.
                    if (!(result.DetailData is CDtThereforeReconnectionException))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                        if (this.NavigationTreeItem != null && this.NavigationTreeItem.ViewItem is CDtUnconfirmedRootItemInfo)
                        {
                            CDtLogicViewModelUtility.UpdateByBlankWindow(this.LogicViewModel, this.NavigationTreeItem, false);
                            CDtSearchManagerCommon.UpdateSearchLocationInvalid(this.LogicViewModel);
                        }
                        return;
                    }
                    // A reconnection failure reuses the disconnect command's view cleanup without
                    // running its worker, because the worker's Execute is never called.
                    CDtCabinetDisconnectCommand disconnectCommand = new CDtCabinetDisconnectCommand(this.LogicViewModel, this.CommandParameter, this.NavigationTreeItem);
                    disconnectCommand.UpdateViewDisconnected();
                    return;
                }
                // Reaching here means the result was neither Cancel nor Failure. In the main
                // browser, the editor process manager releases the library for this root's paths.
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    IDtRootItemInfo rootInfo = this.NavigationTreeItem.ViewItem as IDtRootItemInfo;
                    if ((rootInfo != null) && (rootInfo.CabinetUniqueData != null))
                    {
                        LogicViewModel.EditorProcessManager.DisconnectLibrary(rootInfo.CabinetUniqueData.RootNodePath, rootInfo.CabinetUniqueData.LibraryRootPath);
                    }
                }

                // Only cabinet and site items trigger the follow-up export command.
                if (this.NavigationTreeItem.ViewItem is CDtCabinet || this.NavigationTreeItem.ViewItem is CDtSite)
                {
                    CDtCommandParameter param = new CDtCommandParameter<CDtTreeItemViewModel>(DtCommandId.ExportPropertySettingFiles, false, this.NavigationTreeItem);

                    // CallingId records this command's Id on the follow-up, linking it to the
                    // connect that caused it.
                    param.CallingId = this.CommandParameter.Id;
                    this.LogicViewModel.Execute(param);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("cabinetConnectWorkerCompletedEventHandler"));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// コマンドの基準となるコマンドアプリケーションの作成デリゲートを取得します。
        /// </summary>
        /// <returns>コマンドの基準となるアプリケーションのアプリケーションクラスのバックグラウンドワーカーです。</returns>
        private static CDtCabinetConnectBusinessWorker getBusinessWorker()
        {
            // Static because it is evaluated in the base-constructor argument list, where instance
            // members cannot be called yet.
            return new CDtCabinetConnectBusinessWorker();
        }
    }
}
