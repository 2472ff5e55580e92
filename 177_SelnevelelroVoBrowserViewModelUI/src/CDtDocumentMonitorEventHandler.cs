/*
 * Connects the browser to the DocumentMonitorMain. Initialize registers four delegates on the main
 * browser controller, and the controller later calls startDocumentMonitor to build and start the
 * monitor and endDocumentMonitor to close it. While the monitor runs, its notifications come in
 * through the public handlers, which reduce them to folder paths and queue emphasis updates onto
 * the browser window's thread through the agent. m_documentMonitor is shared between these paths:
 * start and stop change it under m_lockObject, and the settings-flag accessors read it through a
 * local copy without the lock. Initialize must run first; until then start returns without
 * creating anything.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.TaskTray.DocumentMonitor;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ドキュメントモニタのイベントハンドラクラス
    /// <para>メインブラウザのプロセスでドキュメントモニタ（新着監視・ホットフォルダ監視）を開始・停止し、
    /// ドキュメントモニタからの通知をブラウザに反映する。</para>
    /// </summary>
    public class CDtDocumentMonitorEventHandler
    {
        #region メンバー変数

        /// <summary>メインウィンドウの ViewModel</summary>
        private IDtBrowserViewModel m_mainWindowViewModel;

        /// <summary>ロジック用の ViewModel</summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>ドキュメントモニタ</summary>
        private DocumentMonitorMain m_documentMonitor;

        /// <summary>ドキュメントモニタの開始・停止の排他用オブジェクト</summary>
        private readonly object m_lockObject = new object();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mainWindowViewModel">メインウィンドウの ViewModel</param>
        public CDtDocumentMonitorEventHandler(IDtBrowserViewModel i_mainWindowViewModel)
        {
            // Only stores the view model; nothing is wired up until Initialize.
            m_mainWindowViewModel = i_mainWindowViewModel;
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// メインブラウザのコントローラーにドキュメントモニタの開始・停止処理を登録する。
        /// </summary>
        /// <param name="i_logicViewModel">エージェント設定済みのロジック用 ViewModel</param>
        public void Initialize(CDtLogicViewModel i_logicViewModel)
        {
            m_logicViewModel = i_logicViewModel;
            // Assumes the agent and its controller already exist; this dereferences both without
            // checks.
            CDtMainBrowserController controller = m_logicViewModel.Agent.MainBrowserController;
            controller.StartDocumentMonitorDelegate = this.startDocumentMonitor;
            controller.EndDocumentMonitorDelegate = this.endDocumentMonitor;
            controller.GetIsBrowserSettingChangedDelegate = this.getIsBrowserSettingChanged;
            controller.SetIsBrowserSettingChangedDelegate = this.setIsBrowserSettingChanged;
        }

        /// <summary>
        /// 新着文書を確認した時の処理（確認した文書のフォルダの強調表示を更新する）
        /// </summary>
        /// <param name="i_sender">イベント発行元</param>
        /// <param name="i_e">確認した文書のパス</param>
        public void ConfirmDocumentEventHandler(object i_sender, CDtDocumentMonitorUpdateEventArgs i_e)
        {
            // A missing event or path list is ignored rather than treated as an error.
            if (i_e == null || i_e.DocumentPathList == null)
            {
                return;
            }
            var folderPaths = new List<string>();
            foreach (string documentPath in i_e.DocumentPathList)
            {
                // "C:\docs\a.pdf" gives index 7 and folder "C:\docs"; both slash kinds are
                // accepted, and a path with no separator or only a leading one (index -1 or 0) is
                // skipped.
                int separatorIndex = (documentPath == null) ? -1 : documentPath.LastIndexOfAny(new char[] { '/', '\\' });
                if (separatorIndex > 0)
                {
                    string folderPath = documentPath.Substring(0, separatorIndex);
                    // List.Contains compares strings ordinally and case-sensitively, so "C:\Docs"
                    // and "C:\docs" would both be updated.
                    if (!folderPaths.Contains(folderPath))
                    {
                        folderPaths.Add(folderPath);
                    }
                }
            }
            // The folder list is built on the calling thread and only the updates are queued to
            // the browser thread.
            invokeOnBrowser(() =>
            {
                foreach (string folderPath in folderPaths)
                {
                    CDtMonitorTargetUpdate.UpdateEmphasisState(m_logicViewModel, folderPath);
                }
            });
        }

        /// <summary>
        /// 監視フォルダの配下フォルダが削除された時の処理（そのフォルダの強調表示を解除する）
        /// </summary>
        /// <param name="i_sender">イベント発行元</param>
        /// <param name="i_e">削除されたフォルダのパス</param>
        public void RemoveMonitoringFolderEventHandler(object i_sender, CDtDocumentMonitorUpdateEventArgs i_e)
        {
            if (i_e == null || string.IsNullOrEmpty(i_e.FolderPath))
            {
                return;
            }
            // The path is copied to a local so the queued action does not depend on the event args
            // object later.
            string folderPath = i_e.FolderPath;
            invokeOnBrowser(() => CDtMonitorTargetUpdate.ClearEmphasisState(m_logicViewModel, folderPath));
        }

        /// <summary>
        /// 自動実行フォルダ内のファイルの実行状態が変わった時の処理
        /// </summary>
        /// <param name="i_folderPath">自動実行フォルダのパス</param>
        public void UpdateAutoExecutionItemStatusEventHandler(string i_folderPath)
        {
            if (string.IsNullOrEmpty(i_folderPath))
            {
                return;
            }
            // Empty paths are filtered out above, so every queued update has a folder to work on.
            invokeOnBrowser(() => CDtMonitorTargetUpdate.UpdateAutoExecutionStatusOfFilesInFolder(m_logicViewModel, i_folderPath));
        }

        #endregion

        #region private

        /// <summary>
        /// ドキュメントモニタを開始する（遅延起動処理から呼ばれる）
        /// </summary>
        private void startDocumentMonitor()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentMonitorEventHandler." + CIwLogger.GetMethodName("startDocumentMonitor"));

                // Under the lock a second start, or a start before Initialize, returns without
                // doing anything, so only one monitor is ever created.
                lock (m_lockObject)
                {
                    if (m_documentMonitor != null || m_logicViewModel == null)
                    {
                        return;
                    }
                    CDtUIAgent agent = m_logicViewModel.Agent;
                    Dispatcher dispatcher = agent.OwnerWindow.Dispatcher;

                    // The monitor loads its glossary into the application's resources, so it is
                    // built on the window's thread.
                    DocumentMonitorMain documentMonitor = null;
                    // documentMonitor is used right after this call, so the code relies on
                    // agent.Invoke finishing the creation before it returns.
                    Action create = () => { documentMonitor = new DocumentMonitorMain(); };
                    agent.Invoke(create);

                    // The hot folder hands the imported documents' paths to the logic, which adds them to the
                    // monitored working folder.
                    Action<object> updateBrowserWindow = m_logicViewModel.UpdateBrowserWindowProcess;
                    // Start receives the shutdown callback, the browser update callback and the
                    // window's dispatcher, and returns a delegate that the controller keeps for
                    // updating the monitor window.
                    Delegate updateDocumentMonitorWindow = documentMonitor.Start(this.shutdownBrowser, updateBrowserWindow, dispatcher);

                    documentMonitor.SetEventHandler(
                        this.ConfirmDocumentEventHandler,
                        this.RemoveMonitoringFolderEventHandler,
                        m_logicViewModel.UpdateSeitonFaxMonitorTargetEventHandler,
                        this.UpdateAutoExecutionItemStatusEventHandler);
                    // The new-arrival auto-execution handler is only hooked up when that task
                    // manager exists.
                    if (m_logicViewModel.AutoExecutionTaskManager != null)
                    {
                        documentMonitor.SetEventHandler(m_logicViewModel.AutoExecutionTaskManager.NewArrivalAutoExecutionTaskEventHandler);
                    }

                    CDtMainBrowserController controller = agent.MainBrowserController;
                    controller.UpdateDocumentMonitorWindowDelegate = updateDocumentMonitorWindow;
                    controller.UpdateDocumentMonitorEventDelegate = documentMonitor.UpdateDocumentMonitorEventBrowserProcessDelegate;

                    // The field is set last, so if anything above throws it stays null and a later
                    // start can try again.
                    m_documentMonitor = documentMonitor;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentMonitorEventHandler." + CIwLogger.GetMethodName("startDocumentMonitor"));
            }
        }

        /// <summary>
        /// ドキュメントモニタを停止する（終了処理と、コントローラーの破棄から呼ばれる。二度目以降は何もしない）
        /// </summary>
        private void endDocumentMonitor()
        {
            DocumentMonitorMain documentMonitor;
            // Taking the monitor and clearing the field under the lock means that only one caller
            // ever gets a non-null monitor to close; the others return.
            lock (m_lockObject)
            {
                documentMonitor = m_documentMonitor;
                m_documentMonitor = null;
            }
            if (documentMonitor == null)
            {
                return;
            }

            // The controller's delegates are cleared so it no longer calls into a monitor that is
            // being closed.
            if (m_logicViewModel != null && m_logicViewModel.Agent != null)
            {
                CDtMainBrowserController controller = m_logicViewModel.Agent.MainBrowserController;
                controller.UpdateDocumentMonitorWindowDelegate = null;
                controller.UpdateDocumentMonitorEventDelegate = null;
            }

            // Close runs on the application's dispatcher thread, or on the current thread when
            // there is no application; once the dispatcher has started shutting down, Close is
            // skipped.
            Dispatcher dispatcher = (Application.Current != null) ? Application.Current.Dispatcher : null;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                documentMonitor.Close();
            }
            else if (!dispatcher.HasShutdownStarted)
            {
                // Dispatcher.Invoke is synchronous, so the monitor is closed by the time this
                // method returns.
                dispatcher.Invoke(new Action(documentMonitor.Close));
            }
        }

        /// <summary>
        /// ドキュメントモニタの終了メニューからブラウザを終了する
        /// </summary>
        private void shutdownBrowser()
        {
            // The flags are set before the closing command runs, so the close logic sees a
            // tray-initiated exit with the ExitAndRegist type.
            if (m_logicViewModel == null || m_mainWindowViewModel == null)
            {
                return;
            }
            m_logicViewModel.Agent.MainBrowserController.IsClosedFromSystemTray = true;
            m_mainWindowViewModel.ShutdownType = DtShutdownType.ExitAndRegist;
            if (m_mainWindowViewModel.RequestClosingCommand != null)
            {
                m_mainWindowViewModel.RequestClosingCommand.Execute(null);
            }
        }

        /// <summary>
        /// ドキュメントモニタでブラウザの設定が変更されたか
        /// </summary>
        /// <returns>真：変更された</returns>
        private bool getIsBrowserSettingChanged()
        {
            // Reading the field once into a local keeps the null check and the use consistent if
            // the monitor is cleared in between; without a monitor the answer is false.
            DocumentMonitorMain documentMonitor = m_documentMonitor;
            return documentMonitor != null && documentMonitor.IsBrowserSettingChanged;
        }

        /// <summary>
        /// ブラウザの設定変更フラグを設定する
        /// </summary>
        /// <param name="i_isChanged">変更フラグ</param>
        private void setIsBrowserSettingChanged(bool i_isChanged)
        {
            // Without a running monitor the flag value is discarded.
            DocumentMonitorMain documentMonitor = m_documentMonitor;
            if (documentMonitor != null)
            {
                documentMonitor.IsBrowserSettingChanged = i_isChanged;
            }
        }

        /// <summary>
        /// ブラウザのウィンドウのスレッドで処理を行う
        /// </summary>
        /// <param name="i_action">処理</param>
        private void invokeOnBrowser(Action i_action)
        {
            // Before Initialize, or without an agent, the action is dropped; otherwise it is
            // queued and runs later on the browser thread.
            if (m_logicViewModel == null || m_logicViewModel.Agent == null)
            {
                return;
            }
            m_logicViewModel.Agent.BeginInvoke(i_action);
        }

        #endregion
    }
}
