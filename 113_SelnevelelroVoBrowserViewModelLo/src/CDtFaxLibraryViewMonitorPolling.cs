/*
 * Keeps a fax library view up to date with a polling loop gated by a manual-reset EventWaitHandle
 * that the loop and the handlers share. watchEveryFolderMain waits on the handle, resets it, notes
 * whether the watched folder changed, and calls watchAllFolder. doWorkWatchAll fetches fax library
 * updates and sets IsErrorStop when the result is an error. watchAllWorkerCompletedEventHandler
 * sleeps for Interval seconds and then sets the handle again, unless shutdown is possible or an
 * error was recorded. After an error stop, only ReStart sets the handle and lets the loop run
 * again.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Faxライブラリの表示内容を監視し続けるポーリング処理のクラスです。
    /// </summary>
    public class CDtFaxLibraryViewMonitorPolling : CDtViewMonitorPolling
    {
        /// <summary>監視間隔[秒]を取得/指定します。</summary>
        public int Interval
        {
            set { m_interval = value; }
            get { return m_interval; }
        }
        /// <summary>
        /// Seconds between polls; the completed handler multiplies it by 1000, so the default 10
        /// gives a 10000 ms sleep, and zero or a negative value skips the sleep.
        /// </summary>
        private int m_interval = 10;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_manager"></param>
        public CDtFaxLibraryViewMonitorPolling(CDtViewMonitorManager i_manager) : base(i_manager) { }

        /// <summary>
        /// 監視処理を再開します。
        /// </summary>
        public override void ReStart()
        {
            // The handle may not exist yet; it is created already signaled, and the Set below
            // leaves it signaled either way, so the loop's next WaitOne returns at once.
            if (waitHandle == null)
            {
                waitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);
            }

            // スレッド処理を再開
            waitHandle.Set();
        }

        /// <summary>スレッド名を取得します。</summary>
        protected override string getThreadName()
        {
            return "FaxLibraryViewMonitorThread";
        }

        /// <summary>
        /// Faxライブラリの更新情報を取得します。
        /// DoWorkイベントハンドラです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void doWorkWatchAll(object sender, DoWorkEventArgs e)
        {
            CDtResultData data = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName("doWorkWatchAll"));

                if (e == null) e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");

                // The worker argument is read as a nullable bool; only an explicit true skips the
                // pass, while null, false or a non-bool argument carry on.
                bool? stopWatching = e.Argument as bool?;
                if (stopWatching == true)
                {
                    // Returning here leaves IsErrorStop as it was, and the finally block hands the
                    // fresh, empty CDtResultData to e.Result.
                    return;
                }

                // エラー終了の場合、m_isErrorStopを立てる
                data = ViewMonitorManager.GetUpdateFaxLibraryItem(ViewMonitorManager.DirectoryItemViewModel);
                // A null result counts as success and clears IsErrorStop, and e.Result then
                // becomes null.
                if (data != null)
                {
                    if (DtResultType.Error.Equals(data.Result))
                    {
                        // A set IsErrorStop makes the completed handler skip waitHandle.Set, so
                        // polling pauses until ReStart is called.
                        IsErrorStop = true;
                        return;
                    }
                }

                // 正常終了
                IsErrorStop = false;
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName("doWorkWatchAll"), "m_isErrorStop = {0}", IsErrorStop);
                // Runs on each exit, including both early returns, so the completed handler
                // receives the last value of data in e.Result.
                e.Result = data;
            }
        }

        /// <summary>
        /// 監視処理終了時に呼ばれます。
        /// RunWorkerCompletedイベントハンドラです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void watchAllWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName("watchAllWorkerCompletedEventHandler"));
                
                // When canShutdown allows it, the base class is told shutdown finished and the
                // handle is left unset, so no further pass is released here.
                if (canShutdown())
                {
                    viewMonitorPolling.ShutdownCompleted();
                }
                else
                {
                    // 監視間隔を取得する
                    int duration = m_interval * 1000;

                    // ポーリング間隔を取る
                    if (duration > 0)
                    {
                        // Blocks the thread running this handler for the whole interval before the
                        // next pass is released.
                        Thread.Sleep(duration);
                    }

                    if (waitHandle == null)
                    {
                        // Created signaled, as in ReStart, in case neither has made the handle
                        // yet.
                        waitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);
                    }

                    // After an error stop the handle stays reset, so watchEveryFolderMain stays
                    // blocked in WaitOne until ReStart sets it.
                    if (!this.IsErrorStop)
                    {
                        // Faxライブラリを監視する
                        waitHandle.Set();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName("watchAllWorkerCompletedEventHandler"));
            }
        }

        /// <summary>
        /// スレッド処理
        /// </summary>
        protected override void watchEveryFolderMain()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName("watchEveryFolderMain"));

                // Holds the folder view model from the previous pass so that a switch to another
                // folder can be detected.
                CDtTreeItemViewModel yen = null;

                while (true)
                {
                    // スレッド終了のシグナルを受信しているかチェック
                    if (this.bShutdown == true)
                    {
                        break;
                    }

                    //対象となるタブフォルダアイテムが取得できなかった場合
                    if (ViewMonitorManager.DirectoryItemViewModel == null)
                    {
                        // With no target folder yet, the loop checks again every 100 ms without
                        // touching the handle and rechecks shutdown on each round.
                        Thread.Sleep(100);
                        continue;
                    }

                    // シグナルが設定されている場合にのみ処理をおこなう
                    waitHandle.WaitOne();

                    // スレッド終了のシグナルを受信しているかチェック
                    if (bShutdown)
                    {
                        // Checked again because the wait can end after shutdown was requested, and
                        // such a wake-up leaves the loop instead of running another pass.
                        break;
                    }

                    // シグナルをリセット
                    waitHandle.Reset();

                    bool isChanged = false;
                    // Counts as changed on the first pass, when the view model became null after
                    // the earlier check, or when the previous folder's location differs
                    // case-insensitively from the current address. The cast requires ViewItem to
                    // implement IDtLocationData.
                    if (yen == null
                        || ViewMonitorManager.DirectoryItemViewModel == null
                        || !((IDtLocationData)yen.ViewItem).EqualsLocation(ViewMonitorManager.DirectoryItemViewModel.ViewItem.Address
                            , StringComparison.OrdinalIgnoreCase))
                    {
                        // When the current view model is null, yen becomes null, so the next pass
                        // counts as changed again.
                        yen = ViewMonitorManager.DirectoryItemViewModel;
                        isChanged = true;
                    }

                    // isChanged is true on the first pass and after every folder switch. The
                    // handle was reset before, so the next pass waits for the completed handler
                    // or ReStart to set it.
                    watchAllFolder(isChanged);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName("watchEveryFolderMain"));
            }
        }
    }//class cls end
}
