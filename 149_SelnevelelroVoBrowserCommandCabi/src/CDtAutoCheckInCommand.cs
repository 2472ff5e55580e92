/*
 * Runs the automatic check-in in the background, with a wait cursor and high action priority. The
 * constructor collects the top-level cabinet, site and unconfirmed root items from the library
 * navigation tab, creates a CDtAutoCheckInBusinessWorker, and gives it the owner window, logic
 * view model, command parameter and that root list. Execute only starts the worker. When the
 * worker finishes, the default completion handler runs first, then this class's handler, which
 * shows a message box if the result is Error. Disposing the command disposes the worker.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 自動チェックインコマンドクラスです。
    /// </summary>
    public class CDtAutoCheckInCommand  : CDtActionCommandBase
                                        , IDisposable
    {
       //---

        #region Field

        /// <summary>
        /// CabinetBusinessWorker
        /// </summary>
        private CDtCabinetBusinessWorkerBase m_worker = null;

        /// <summary>
        /// ルート項目リスト
        /// </summary>
        private Collection<IDtRootItemInfo> m_rootItemList = null;

        #endregion

        //---

        #region CDtActionCommandBase member

        /// <summary>
        /// アクションコマンドプライオリティを取得します。
        /// </summary>
        public override DtActionCommandPriorityType ActionCommandPriority
        {
            // Fixed at High for every instance of this command.
            get { return DtActionCommandPriorityType.High; }
        }

        #endregion

        //---

        #region Property
        /// <summary>
        /// 使用するBusinessWorkerクラスのインスタンスを取得します。
        /// </summary>
        public CDtCabinetBusinessWorkerBase Worker
        {
            // Typed as the base worker class; code that needs the root list must cast to
            // CDtAutoCheckInBusinessWorker, as the constructor does.
            get { return this.m_worker; }
        }

        #endregion

        //---

        #region CDtActionCommandBase member

        /// <summary>
        /// 実行中に使用するマウスカーソルを取得します。
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            // The wait cursor is reported for as long as the command is executing.
            get { return Cursors.Wait; }
        }

        #endregion

        //---

        #region Instance constructor
        /// <summary>
        /// CDtAutoCheckInCommandクラスの初期化を行います。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックモデルのインスタンス</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        public CDtAutoCheckInCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter)
            : base(CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel"),
                   CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter"))
        {
            // Both arguments have already passed through ValidateArgument in the base initializer
            // before this body runs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // i_logicViewModel の Null は無くなったため、必要性なし。
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // AutoCheckInWorkerを生成
                this.m_worker = new CDtAutoCheckInBusinessWorker();

                //-----
                // ルート項目リストを生成
                //-----
                if (i_logicViewModel != null)
                {
                    // Only the library tab's nodes are scanned. The navigation helper is cast to
                    // CDtNavigationPaneViewModel, so any other helper type throws
                    // InvalidCastException here.
                    CDtNavigationObservableCollection navigationNodes = i_logicViewModel.Agent.NavigationHelper.GetNavigationNodes(DtTabId.CabinetTab);

                    // The list is created whenever the view model is non-null, so the worker
                    // receives an empty collection rather than null when nodes exist but none has
                    // a qualifying root item.
                    this.m_rootItemList = new Collection<IDtRootItemInfo>();

                    // With no library tab nodes the root list is left empty, and the wiring below
                    // still runs.
                    if (navigationNodes != null)
                    foreach (CDtTreeItemViewModel node in navigationNodes)
                    {
                        // ナビゲーションパネル最上位の Cabinet を取得
                        if (node.RootNode != null)
                        {
                            // IDtRootItemInfoならリストへ追加
                            if (node.RootNode.ViewItem is CDtCabinet ||
                                node.RootNode.ViewItem is CDtSite ||
                                node.RootNode.ViewItem is CDtUnconfirmedRootItemInfo)
                            {
                                // The three type checks choose the allowed kinds. The as-cast then
                                // keeps only items that also implement IDtRootItemInfo, so a
                                // matching type that does not implement it is skipped without
                                // error.
                                IDtRootItemInfo viewItem = node.RootNode.ViewItem as IDtRootItemInfo;
                                if (viewItem != null)
                                {
                                    // Duplicates are not filtered: if two nodes share the same
                                    // RootNode.ViewItem, it is added twice.
                                    this.m_rootItemList.Add(viewItem);
                                }
                            }
                        }
                    }
                }

                // Browser ウィンドウの情報を取得し、格納
                this.m_worker.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow);

                //-----
                // 使用する関連オブジェクトを接続
                //-----
                this.m_worker.LogicViewModel     = i_logicViewModel;
                // These values are assigned in the constructor because the DoWork handler reads
                // OwnerWindowInfo and LogicViewModel, together with the root list set next, as
                // soon as Execute starts the worker.
                this.m_worker.CommandParameter   = i_commandParameter;

                ((CDtAutoCheckInBusinessWorker)this.m_worker).SetRootItemList(this.m_rootItemList);

                //-----
                // CDtAutoCheckInWorkerCompletedハンドラを登録
                //-----
                this.m_worker.RunWorkerCompleted += this.WorkerCompletedEventHandler;       // デフォルトの WorkerCompletedEventHandler
                // Handlers on an event run in subscription order, so the default
                // WorkerCompletedEventHandler finishes before
                // autoCheckInWorkerCompletedEventHandler shows any error box.
                this.m_worker.RunWorkerCompleted += this.autoCheckInWorkerCompletedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        //---

        #region CDtActionCommandBase member

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Execute returns as soon as the worker has been started; results are handled only
                // in the completion handlers registered in the constructor.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //-----
                // ハンドラ設定
                //-----
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Releases the worker through the virtual overload, then tells the garbage collector
            // that no finalizer call is needed for this object.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposeを行うメソッドです。
        /// </summary>
        /// <param name="disposing">マネージリソースを開放する場合はtrue</param>
        /// <remarks>
        /// マネージリソースか、アンマネージリソースかの判断がどうしてもつかない場合
        /// でもスコープがかわったときに何かしないといけないときに、この↑引数を使う
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                // Only the worker is released here; the root list is simply left for garbage
                // collection.
                if (this.m_worker != null)
                {
                    this.m_worker.Dispose();
                }
            }
        }

        //-----
        //CDtAutoCheckInCommand Private Handler
        //-----
        /// <summary>
        /// Do自動チェックイン処理が終了した後に発生するイベミントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">RunWorkerCompletedイベント引数</param>
        private void autoCheckInWorkerCompletedEventHandler(Object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This is the CDtResultData stored in e.Result by the DoWork handler's finally
                // block. Only an Error result leads to a message box; success and every other
                // result end without a message.
                CDtResultData resultData = e.Result as CDtResultData;

                // エラー発生時はメッセージボックス表示
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    //メッセージボックス表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
