/*
 * Runs the cabinet connect on a background thread and stores the outcome in a CDtResultData for
 * the command's completion handler. The constructor attaches the connect routine to DoWork, so it
 * runs once RunWorkerAsync is called. The routine connects the root node through
 * ConnectWithOtherUser and classifies any failure. A failure caused by a reconnection exception
 * keeps going, while any other failure stops at once. If the root was already connected before the
 * call, the routine also refreshes the cabinet grid and, in the main browser, the document
 * monitor.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットコネクトのビジネスワーカークラスです。
    /// </summary>
    public class CDtCabinetConnectBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        #region メソッド
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtCabinetConnectBusinessWorker()
            : base()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Subscribing in the constructor ties every instance to the connect routine. The
                // try/finally pairs the start and end log entries even if the subscription throws.
                this.DoWork += new DoWorkEventHandler(this.doCabinetConnectWorkEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #region privateメソッド

        /// <summary>
        /// キャビネットのコネクトビジネスワーカーの実行処理をします。
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">BackgroundWorkerからのイベントデータ</param>
        private void doCabinetConnectWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Created before the try so the finally block always has a result to hand back. When
            // RootNode is null, or the connect succeeds, its fields stay at their defaults.
            CDtResultData res = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (this.RootNode != null)
                {
                    // Read before connecting. The grid and document-monitor refresh further down
                    // therefore run only when the root already reported connected before this
                    // call, not when this call made the first connection.
                    bool isConnected = this.RootNode.IsConnected;
                    CDtResultData connectResult = ((CDtAbstractRootItemInfo)this.RootNode).ConnectWithOtherUser(this.OwnerWindowInfo, this.LogicViewModel);
                    if ((DtResultType.Success.Equals(connectResult.Result) == false))
                    {
                        // For an ordinary failure, all four fields are copied, including the
                        // message the completion handler shows. The routine then stops; the return
                        // still passes through the finally block, so e.Result is set.
                        if (!(connectResult.DetailData is CDtThereforeReconnectionException))
                        {
                            res.Result = connectResult.Result;
                            res.ErrorMessageData = connectResult.ErrorMessageData;
                            res.ErrorType = connectResult.ErrorType;
                            res.DetailData = connectResult.DetailData;
                            return;
                        }
                        // For a reconnection failure, only Result and DetailData are carried over
                        // and the routine continues. The command's handler then finds Failure
                        // together with a reconnection exception and resets the view to
                        // disconnected instead of showing a message.
                        res.Result = connectResult.Result;
                        res.DetailData = connectResult.DetailData;
                    }
                    if (isConnected)
                    {
                        Action action = delegate()
                        {
                            this.LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.SetAdjust(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, false);
                        };
                        // The grid adjustment is handed to the agent's Invoke rather than run
                        // directly on this worker thread.
                        this.LogicViewModel.Agent.Invoke(action);
                        if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                        {
                            var updateDocumentMonitorDelegate = LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                            if (updateDocumentMonitorDelegate != null)
                            {
                                // The update passes the root address, false and LocationDisable to
                                // the delegate. It is skipped when no delegate is registered.
                                LogicViewModel.Agent.BeginInvoke((System.Delegate)updateDocumentMonitorDelegate, RootNode.Address, false, DtNewArrivalUpdateDataTypes.LocationDisable);
                            }
                        }
                    }
                    CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "CabinetConnect:{0} at {1}", new object[] { this.RootNode.Address, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name });
                }
            }
            finally
            {
                // Assigned in the finally block so early returns still deliver the result. If an
                // exception escapes, BackgroundWorker reports it through Error instead.
                e.Result = res;
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", res.Result);
            }

        }
        #endregion
        #endregion
    }
}
