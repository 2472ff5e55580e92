/*
 * Runs the cabinet disconnect on a background thread and returns a CDtResultData to the command's
 * completion handler. First it clears the property-acquire queue, and it does this even when there
 * is no root node. If a root node exists, it disconnects the root and logs its address. It then
 * refreshes the cabinet grid and, in the main browser, asks the document monitor to mark the
 * location disabled. The result object is never filled in here, so the handler always receives it
 * with its default values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットディスコネクトのビジネスワーカークラスです。
    /// </summary>
    public class CDtCabinetDisconnectBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        #region デリゲート定義
        /// <summary>
        /// Gives the queue-clearing lambda below a concrete delegate type so it can be passed to
        /// the agent's Invoke.
        /// </summary>
        private delegate void ClearQueueDelegate();
        #endregion
        #region メソッド
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtCabinetDisconnectBusinessWorker()
            : base()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(CIwLogger.ConstructorName));
                this.DoWork += new DoWorkEventHandler(this.doCabinetDisconnectWorkEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(CIwLogger.ConstructorName));
            }
        }
        #region privateメソッド

        /// <summary>
        /// キャビネットのディスコネクトビジネスワーカーの実行処理をします。
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">BackgroundWorkerからのイベントデータ</param>
        private void doCabinetDisconnectWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtResultData res = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("doCabinetDisconnectWorkEventHandler"));

                // Runs before the RootNode check, so pending property requests are cleared even
                // when there is nothing to disconnect. The existence check keeps
                // PropertyAcquireManager from being touched when none exists.
                this.LogicViewModel.Agent.Invoke(new ClearQueueDelegate(() =>
                {
                    if (this.LogicViewModel.IsExistenceOfPropertyAcquireManager)
                    {
                        this.LogicViewModel.PropertyAcquireManager.ClearQueue();
                    }
                }));
                if (this.RootNode != null)
                {
                    // Disconnect comes before the grid and monitor refresh, so those refreshes see
                    // the root in its disconnected state.
                    this.RootNode.Disconnect();
                    CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "CabinetDisconnect:{0} at {1}", new object[] { this.RootNode.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("doCabinetDisconnectWorkEventHandler") });
                    Action action = delegate()
                    {
                        this.LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.SetAdjust(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, false);
                    };
                    this.LogicViewModel.Agent.Invoke(action);
                    if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                    {
                        var updateDocumentMonitorDelegate = LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                        if (updateDocumentMonitorDelegate != null)
                        {
                            // The monitor is sent the root address, false and LocationDisable, and
                            // is skipped when no delegate is registered.
                            LogicViewModel.Agent.BeginInvoke((System.Delegate)updateDocumentMonitorDelegate, RootNode.Address, false, DtNewArrivalUpdateDataTypes.LocationDisable);
                        }
                    }
                }
            }
            finally
            {
                // Set in the finally block, so the handler receives a result even on this path; an
                // escaping exception is reported through Error instead.
                e.Result = res;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("doCabinetDisconnectWorkEventHandler"), "Result = {0}", res.Result);
            }
        }
        #endregion
        #endregion
    }
}
