/*
 * Runs the background worker that drains the shared update queue m_dataQueue and applies each
 * queued item to the new-arrival data. The thread blocks on m_wakeUpEvent and handles one item per
 * pass of its outer loop, taking the head of the queue under a lock on this. When nothing is
 * queued, it resets the event, clears m_thread and returns. Each item's DataType picks a route:
 * folder updates through updateForFolder, document updates through updateForDocument, or a
 * protocol-handler disconnect. Several routes then hand the collections, the failed-folder list,
 * sound data and notification flags to the UI thread through DocumentMonitorMain's dispatcher and
 * window-update delegate, and exceptions are logged before ClearQueueForException runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// Data管理クラス
    /// </summary>
    internal sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        #region [メソッド]

        /// <summary>
        /// 配下要素の更新処理スレッド
        /// </summary>
        /// <param name="i_parameter">不使用</param>
        [STAThread]
        private void updateNewArrivalDataThreadProcess(object i_parameter)
        {
            // The start entry is logged once per thread run. The matching end entry in the finally
            // block below is written on every pass of the outer loop, so one run usually logs one
            // start and several ends.
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

            // ※ Startした直後にStopしてもよいようにWaitOneを使用する
            while (m_wakeUpEvent.WaitOne())
            {
                // Reset for each queue item. retryCount counts attempts of the dequeue loop below.
                // isEmpty stays true unless that loop actually removed an item.
                int retryCount = 0;
                // Starts as true so that a pass which finds the queue empty, or skips the dequeue
                // loop because disposal has begun, ends the thread below.
                bool isEmpty = true;
                try
                {
                    // Holds the dequeued item as a plain object. It is checked for null and for
                    // its type before use, so an item of another type is dropped without any
                    // processing.
                    object newArrivalUpdateQueueData = null;

                    // The loop is skipped entirely once m_disposing is set. That leaves isEmpty
                    // true, so disposal stops the thread at the next wake-up even if items are
                    // still queued.
                    while (!m_disposing)
                    {
                        // The lock on this guards m_dataQueue against producers adding items at
                        // the same time. Only the read and RemoveAt happen under the lock, so the
                        // lengthy processing below runs unlocked.
                        lock (this)
                        {
                            if (m_dataQueue.Count > 0)
                            {
                                // 先頭から取得して削除する
                                newArrivalUpdateQueueData = m_dataQueue[0];
                                // Removing index 0 makes the queue first-in, first-out. For
                                // example, items queued as A then B are handled as A on this pass
                                // and B on the next.
                                m_dataQueue.RemoveAt(0);
                                // Only a successful removal marks the pass as non-empty, so the
                                // stop check below cannot end the thread while an item is in hand.
                                isEmpty = false;
                            }
                        }

                        // The counter rises whether or not an item was found. The check below then
                        // decides between leaving the loop and sleeping for RETRY_WAIT_TIME_MSEC
                        // before trying again.
                        retryCount++;

                        // 所定の回数以内の場合は抜ける
                        if (retryCount <= RETRY_MAX_COUNT)
                        {
                            // While retryCount is within RETRY_MAX_COUNT the loop ends after this
                            // attempt. Otherwise it sleeps and repeats until disposal begins.
                            break;
                        }

                        // Sleeping here blocks this worker thread only. The UI thread and the
                        // producers adding to the queue keep running.
                        Thread.Sleep(RETRY_WAIT_TIME_MSEC);
                    }                    

                    // An empty pass ends the thread. Resetting the event first means the next
                    // WaitOne would block until a producer signals again, and clearing m_thread
                    // lets the starter code see that no worker is running.
                    if (isEmpty)
                    {
                        m_wakeUpEvent.Reset();
                        m_thread = null;
                        CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15, "UpdateNewArrivalDataThread Thread Stop.");                        
                        // Leaving the outer while returns from the method, so the thread finishes.
                        // The finally block below still writes the function-end log line for this
                        // pass.
                        break;
                    }

                    if (newArrivalUpdateQueueData != null)
                    {
                        // The item is used only if it is a CDtNewArrivalUpdateQueueData. Any other
                        // object drops through both null checks and the pass ends without an
                        // update.
                        CDtNewArrivalUpdateQueueData data = newArrivalUpdateQueueData as CDtNewArrivalUpdateQueueData;
                        if (data != null)
                        {
                            // This try/finally ensures that the auto-execution timer start at the
                            // end runs for the listed types even when processing throws. The
                            // exception then still reaches the outer catch.
                            try
                            {
                                // The working-folder lookup runs only while the comparison
                                // collection is unset. A null or empty configured path skips the
                                // whole block.
                                if (m_comparisonNewArrivalCollection == null)
                                {
                                    // Configで設定されているワーキングフォルダーのパスを取得
                                    string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                                    if (!string.IsNullOrEmpty(workingFolderPath))
                                    {
                                        // ワーキングフォルダを「新着」領域に追加
                                        CDtNewArrivalFolderData workingFolder = new CDtNewArrivalFolderData((string)System.Windows.Application.Current.FindResource(
                                                                                                                "GL_TDM_0006_0007"),
                                                                                                                DtNewArrivalFolderTypes.MyTray,
                                                                                                                workingFolderPath);
                                        m_comparisonNewArrivalCollection.Add(workingFolder);
                                    }
                                }
                                // The flag is set before every update. The "nothing displayed"
                                // branches below test it together with an empty
                                // m_newArrivalCollection after the update calls have run.
                                m_isFolderRemoved = true;

                                // All collection and window changes below go through this
                                // dispatcher. Dispatcher.Invoke runs the delegate synchronously on
                                // the UI thread, so flags written inside the lambdas can be read
                                // right after the call returns.
                                Dispatcher dispatcher = DocumentMonitorMain.s_dispatcher;

                                CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15, "updateNewArrivalDataThreadProcess Start DataType={0}", data.DataType.ToString());

                                // 共通モードフラグ
                                bool commonModeFlag = false;
                                // The flag is true only when folders are not always displayed and
                                // the type is neither CHANGE_INFORMATION nor CHANGE_HOT_FOLDER.
                                // For example, an Add item with IsFolderAlwaysDisplayed off gives
                                // true, and CHANGE_HOT_FOLDER gives false in every case.
                                if (!CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed)
                                {
                                    if (!DtNewArrivalUpdateDataTypes.CHANGE_INFORMATION.Equals(data.DataType) &&
                                        !DtNewArrivalUpdateDataTypes.CHANGE_HOT_FOLDER.Equals(data.DataType))
                                    {
                                        commonModeFlag = true;
                                    }
                                }

                                // 通知種別をクリアする
                                DtNotificationType notificationType = DtNotificationType.None;

                                // Types not listed in any case do nothing inside the switch. The
                                // finally block and the end-of-processing log still run for them.
                                switch (data.DataType)
                                {
                                    // ﾛｸﾞｲﾝ成功時にフォルダ配下のデータを取得し、リスト反映する
                                    case DtNewArrivalUpdateDataTypes.InitializeTaskTray:
                                    // Both types refresh the tray and the monitored folders in
                                    // full. Only InitializeTaskTray goes on to push the result to
                                    // the notification window.
                                    case DtNewArrivalUpdateDataTypes.MyworkingFolder:
                                        // 配下要素の変更状態を初期化
                                        m_isNewArrivalChanged = false;

                                        // 新規失敗フォルダ存在フラグ
                                        m_existFailedFolder = false;

                                        // 各データ更新処理
                                        // ※ マイトレイ配下と監視フォルダ配下のデータを更新
                                        bool isMyTrayUpdateOk = false;
                                        // 「配下要素に変更があったか」否か
                                        bool isSoundNotification = false;
                                        // Remains null unless the folder update reports a change,
                                        // in which case it holds the new-arrival sound handed to
                                        // the window.
                                        CDtNotificationSoundData newArrivalSoundData = null;

                                        // 参照フォルダが表示の場合
                                        bool isShowWorkingFolder = false;                                        

                                        // Reading the system-setting XML is serialised through the
                                        // shared lock object, because other code touches the same
                                        // document.
                                        lock (CDtTaskTrayUtility.SystemSettingXmlDocumentLockObject)
                                        {
                                            isShowWorkingFolder = CDtUserSettings.SystemSettingXmlDocument.IsShowWorkingFolder(true);
                                        }

                                        if (isShowWorkingFolder)
                                        {                                            
                                            // monitorMyTray reports success and may set
                                            // m_isNewArrivalChanged and m_isMainIconNotifyMode.
                                            // Those results are checked here, before they are
                                            // saved and cleared below.
                                            isMyTrayUpdateOk = monitorMyTray();
                                            if (isMyTrayUpdateOk)
                                            {
                                                // The sound flag is raised for a successful tray
                                                // scan only when import notification is enabled. A
                                                // later successful folder update can also raise it,
                                                // but nothing here lowers it again.
                                                if (CDtSettigInfoHandler.TaskTraySetting.IsNotifyImport)
                                                {
                                                    isSoundNotification = true;
                                                }
                                            }
                                            // A tray change marks the notification as IMPORT. A
                                            // folder change found below replaces it with
                                            // NEWARRIVAL.
                                            if (m_isNewArrivalChanged)
                                            {
                                                notificationType = DtNotificationType.IMPORT;
                                            }
                                        }

                                        // マイトレイの状態を退避
                                        bool isMyTrayMainIconNotifyMode = m_isMainIconNotifyMode;
                                        // The tray results are saved and cleared so that the
                                        // folder update below starts from false and its own
                                        // changes can be told apart from the tray's.
                                        bool isMyTrayENewArrivalChanged = m_isNewArrivalChanged;
                                        m_isMainIconNotifyMode = false;
                                        m_isNewArrivalChanged = false;

                                        // A fresh list collects the failed folders found during
                                        // this update. The code below copies it into the shared
                                        // m_failedFolderList.
                                        m_newFailedFolderList = new List<CDtNewFolderNotificationItem>();
                                        // A successful folder update also sets isMyTrayUpdateOk,
                                        // so from this point that flag means that either step
                                        // succeeded.
                                        bool isFolderSetupUpdateOk = updateForFolder(data);

                                        if (isFolderSetupUpdateOk)
                                        {
                                            isMyTrayUpdateOk = true;

                                            // 通知条件を確認
                                            if (isMyTrayUpdateOk)
                                            {
                                                if (CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrival)
                                                {
                                                    isSoundNotification = true;
                                                }
                                            }
                                            if (m_isNewArrivalChanged)
                                            {                                                
                                                // The new-arrival sound and type are chosen only
                                                // when the folder update itself changed something.
                                                // Tray-only changes keep IMPORT with no sound data.
                                                newArrivalSoundData = s_notificationWindowManager.PrepareSoundDataNewArrival();
                                                notificationType = DtNotificationType.NEWARRIVAL;
                                            }
                                        }

                                        // マイトレイの状態を戻す
                                        if (isMyTrayENewArrivalChanged || isMyTrayMainIconNotifyMode)
                                        {                                            
                                            // Both saved values are written back if either was
                                            // true, so they override the folder results. For
                                            // example, tray changed true and folder changed false
                                            // ends with m_isNewArrivalChanged true. When both
                                            // saved values are false, the folder results stay as
                                            // they are.
                                            this.m_isMainIconNotifyMode = isMyTrayMainIconNotifyMode;
                                            this.m_isNewArrivalChanged = isMyTrayENewArrivalChanged;
                                        }

                                        // When neither step succeeded, only the always-displayed,
                                        // empty-collection branch below can update the window.
                                        if (isMyTrayUpdateOk)
                                        {
                                            // 失敗フォルダの存在の状態を保持
                                            bool isNewFailedFolder = false;

                                            // 新規失敗フォルダが存在した場合
                                            if (m_newFailedFolderList != null && m_newFailedFolderList.Count > 0)
                                            {
                                                // The shared failed list is cleared and refilled on
                                                // the UI thread. Because it is cleared first, any
                                                // non-empty new list adds at least one item, so
                                                // isNewFailedFolder becomes true whenever new
                                                // failures were found.
                                                dispatcher.Invoke((Action)(() =>
                                                    {
                                                        // リストの再作成
                                                        m_failedFolderList.Clear();
                                                        foreach (CDtNewFolderNotificationItem item in m_newFailedFolderList)
                                                        {
                                                            // The Contains check drops duplicates within the new
                                                            // list. The first entry of each equal pair is kept.
                                                            if (!m_failedFolderList.Contains(item))
                                                            {
                                                                isNewFailedFolder = true;
                                                                m_failedFolderList.Add(item);
                                                            }
                                                        }
                                                    }
                                                ));
                                            }

                                            // 画面更新待ち時間に対象となるCollectionがDisposeされてしまわないように
                                            // チェックが必要
                                            if (!m_disposing)
                                            {
                                                // MyworkingFolder reaches this point too but only
                                                // refreshes the data. The window is updated only for
                                                // InitializeTaskTray, both in this branch and in the one
                                                // below.
                                                if (DtNewArrivalUpdateDataTypes.InitializeTaskTray.Equals(data.DataType))
                                                {
                                                    // ※NotificationWindowが未だに初期状態だった場合に更新される
                                                    //   第一引数はUIスレッド上で作られたオブジェクトの必要があるのでm_newArrivalCollectionを渡す
                                                    dispatcher.Invoke(DocumentMonitorMain.NotificationWindowUpdateProcessDelegate,
                                                                    m_newArrivalCollection,
                                                                    m_failedFolderList,
                                                                    m_isNewArrivalChanged,      // 更新内容に変化があったか
                                                                    isNewFailedFolder,          // 新規失敗フォルダ存在フラグ
                                                                    newArrivalSoundData,
                                                                    m_isMainIconNotifyMode,     // メインアイコン通知モードフラグ
                                                                    isSoundNotification,       // SoundをNotifyとして通知の場合にTrue
                                                                    commonModeFlag,             // 共通モードフラグ                                                            
                                                                    notificationType);          // 通知種別
                                                }
                                            }
                                        }
                                        else if (CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed &&
                                                    m_newArrivalCollection.Count == 0 && m_isFolderRemoved)
                                        {
                                            // Even when nothing was updated, an always-displayed
                                            // but empty view on InitializeTaskTray is still pushed
                                            // to the window. No new-failure flag and no sound data
                                            // are passed.
                                            if (DtNewArrivalUpdateDataTypes.InitializeTaskTray.Equals(data.DataType))
                                            {
                                                // ※NotificationWindowが未だに初期状態だった場合に更新される
                                                //   第一引数はUIスレッド上で作られたオブジェクトの必要があるのでm_newArrivalCollectionを渡す
                                                dispatcher.Invoke(DocumentMonitorMain.NotificationWindowUpdateProcessDelegate,
                                                                m_newArrivalCollection,
                                                                m_failedFolderList,
                                                                m_isNewArrivalChanged,  // 更新内容に変化があったか
                                                                false,
                                                                null,
                                                                m_isMainIconNotifyMode, // メインアイコン通知モードフラグ
                                                                isSoundNotification,   // SoundをNotifyとして通知の場合にTrue
                                                                commonModeFlag,         // 共通モードフラグ
                                                                notificationType);      // 通知種別
                                            }
                                        }
                                        // MyworkingFolder ends here without any window call. The
                                        // timer start in the finally block applies only to
                                        // InitializeTaskTray among these two types.
                                        break;

                                    // 監視対象更新
                                    case DtNewArrivalUpdateDataTypes.CHANGE_INFORMATION:
                                    // This group refreshes monitoring targets. REMOVE_CHILD_FOLDER
                                    // raises an event, and the other types may push failed-folder
                                    // and notification changes to the window.
                                    case DtNewArrivalUpdateDataTypes.CHANGE_HOT_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_MY_TRAY_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.RELOAD_MONITORING_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.ADD_CHILD_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_CHILD_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.REMOVE_CHILD_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_MONITORING_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.ADD_MONITORING_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.ADD_MY_TRAY_FOLDER:
                                    case DtNewArrivalUpdateDataTypes.Check:
                                    case DtNewArrivalUpdateDataTypes.CheckAll:
                                        {
                                            // A reload empties the children of every monitoring
                                            // folder on the UI thread before updateForFolder
                                            // refills them. Other folder types keep their
                                            // children.
                                            if (DtNewArrivalUpdateDataTypes.RELOAD_MONITORING_FOLDER.Equals(data.DataType))
                                            {
                                                // 監視フォルダ配下の要素をクリアする
                                                dispatcher.Invoke((Action)(() =>
                                                    {
                                                        foreach (CDtNewArrivalFolderData folder in m_newArrivalCollection)
                                                        {
                                                            if (folder.FolderType.Equals(DtNewArrivalFolderTypes.MonitoringFolder))
                                                            {
                                                                folder.Children.Clear();
                                                            }
                                                        }
                                                    }
                                                ));
                                            }

                                            // 新規失敗フォルダ存在フラグ
                                            bool isNewFailedFolder = false;

                                            // The notify mode, change flag and failure flag are
                                            // cleared so that only what updateForFolder reports
                                            // for this item drives the branches below.
                                            m_isMainIconNotifyMode = false;

                                            // 配下要素の変更状態を初期化
                                            m_isNewArrivalChanged = false;

                                            // 新規失敗フォルダ存在フラグ
                                            m_existFailedFolder = false;

                                            m_newFailedFolderList = new List<CDtNewFolderNotificationItem>();

                                            // データの更新
                                            bool isUpdateOk = updateForFolder(data);

                                            // isSoundNotification is declared in the first switch
                                            // section. Switch sections share one scope in C#, so
                                            // this assignment gives it a definite value for this
                                            // item.
                                            isSoundNotification = false;
                                            // 通知条件を確認
                                            if ((isUpdateOk && DtNewArrivalFolderTypes.MonitoringFolder.Equals(data.FolderType) && CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrival) ||
                                                (DtNewArrivalFolderTypes.MyTray.Equals(data.FolderType) && CDtSettigInfoHandler.TaskTraySetting.IsNotifyImport))
                                            {
                                                // Monitoring folders need a successful update and
                                                // new-arrival notification. MyTray needs only import
                                                // notification, whether or not the update succeeded.
                                                isSoundNotification = true;
                                            }

                                            // A child-folder removal raises RemoveMonitoringFolder
                                            // with a null sender and the item's folder path. No
                                            // failed-list or window update is made for it.
                                            if (DtNewArrivalUpdateDataTypes.REMOVE_CHILD_FOLDER.Equals(data.DataType))
                                            {

                                                // 配下画面を更新
                                                if (RemoveMonitoringFolder != null)
                                                {
                                                    CDtDocumentMonitorUpdateEventArgs args = new CDtDocumentMonitorUpdateEventArgs();
                                                    args.FolderPath = data.FolderPath;
                                                    RemoveMonitoringFolder(null, args);                                            
                                                }

                                            }
                                            else if (m_isNewArrivalChanged || m_existFailedFolder)
                                            {
                                                // 通知種別
                                                if (m_isNewArrivalChanged)
                                                {
                                                    // notificationType stays None when only
                                                    // m_existFailedFolder brought the code here. The
                                                    // window update then carries failures without a
                                                    // new-arrival type.
                                                    notificationType = DtNotificationType.NEWARRIVAL;
                                                }

                                                // Sound is prepared only for types other than the
                                                // three ADD types and RELOAD, and only for folders
                                                // other than MyTray. For example,
                                                // CHANGE_MONITORING_FOLDER on a monitoring folder
                                                // gets the new-arrival sound, while
                                                // ADD_MONITORING_FOLDER gets none.
                                                CDtNotificationSoundData soundData = null;

                                                //ADD時はSoundを聞かせない。
                                                if (!data.DataType.Equals(DtNewArrivalUpdateDataTypes.ADD_CHILD_FOLDER) &&
                                                    !data.DataType.Equals(DtNewArrivalUpdateDataTypes.ADD_MONITORING_FOLDER) &&
                                                    !data.DataType.Equals(DtNewArrivalUpdateDataTypes.ADD_MY_TRAY_FOLDER) &&
                                                    !data.DataType.Equals(DtNewArrivalUpdateDataTypes.RELOAD_MONITORING_FOLDER))
                                                {
                                                    // MyTray以外の場合
                                                    if (!data.FolderType.Equals(DtNewArrivalFolderTypes.MyTray))
                                                    {
                                                        soundData = s_notificationWindowManager.PrepareSoundDataNewArrival();
                                                    }
                                                }

                                                // For every type except CHANGE_MY_TRAY_FOLDER and
                                                // RELOAD, the shared failed list is updated
                                                // incrementally rather than rebuilt.
                                                if (data.DataType != DtNewArrivalUpdateDataTypes.CHANGE_MY_TRAY_FOLDER &&
                                                    data.DataType != DtNewArrivalUpdateDataTypes.RELOAD_MONITORING_FOLDER)
                                                {
                                                    // 更新中に失敗フォルダ（新規のみ）が存在しているか
                                                    if (m_newFailedFolderList != null && m_newFailedFolderList.Count > 0)
                                                    {
                                                        // New failures are appended if they are not already
                                                        // in the list. isNewFailedFolder is set only when at
                                                        // least one was actually added.
                                                        dispatcher.Invoke((Action)(() =>
                                                            {
                                                                // 失敗フォルダを追加します。
                                                                foreach (CDtNewFolderNotificationItem item in m_newFailedFolderList)
                                                                {
                                                                    if (!m_failedFolderList.Contains(item))
                                                                    {
                                                                        isNewFailedFolder = true;
                                                                        m_failedFolderList.Add(item);
                                                                    }
                                                                }
                                                            }
                                                        ));
                                                    }
                                                    else { 
                                                        // With no new failures, any existing entry whose
                                                        // path equals this item's folder path is taken as
                                                        // recovered. The search runs on this thread, and the
                                                        // removal is done on the UI thread.
                                                        string folderPath = data.FolderPath;
                                                        CDtNewFolderNotificationItem hitFolderItem;
                                                        hitFolderItem = null; 
                                                        // Only the first entry with a matching path is found
                                                        // and removed. Any further entries with the same
                                                        // path stay in the list.
                                                        foreach (CDtNewFolderNotificationItem item in m_failedFolderList)
                                                        {
                                                            if (item.FolderPath.Equals(folderPath))
                                                            {
                                                                hitFolderItem = item;
                                                                break;
                                                            }
                                                        }
                                                        if (hitFolderItem != null)
                                                        {
                                                            dispatcher.Invoke((Action)(() =>
                                                                {
                                                                    // 対象の単一のフォルダを削除します。
                                                                    m_failedFolderList.Remove(hitFolderItem);
                                                                }
                                                            ));
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // 新規失敗フォルダが存在した場合
                                                    if (m_newFailedFolderList != null && m_newFailedFolderList.Count > 0)
                                                    {
                                                        // For CHANGE_MY_TRAY_FOLDER and RELOAD, new failures
                                                        // are merged in the same way as above.
                                                        dispatcher.Invoke((Action)(() =>
                                                            {
                                                                // 失敗フォルダを追加します。
                                                                foreach (CDtNewFolderNotificationItem item in m_newFailedFolderList)
                                                                {
                                                                    if (!m_failedFolderList.Contains(item))
                                                                    {
                                                                        isNewFailedFolder = true;
                                                                        m_failedFolderList.Add(item);
                                                                    }
                                                                }
                                                            }
                                                        ));
                                                    }
                                                    else
                                                    {
                                                        // When a tray change or reload reports no new
                                                        // failures, the whole failed list is emptied rather
                                                        // than a single entry.
                                                        dispatcher.Invoke((Action)(() =>
                                                            {
                                                                // 失敗フォルダをクリアします。
                                                                m_failedFolderList.Clear();
                                                            }
                                                        ));
                                                    }
                                                }

                                                // 画面更新待ち時間に対象となるCollectionがDisposeされてしまわないように
                                                // チェックが必要
                                                if (!m_disposing)
                                                {
                                                    // ※NotificationWindowが未だに初期状態だった場合に更新される
                                                    dispatcher.Invoke(DocumentMonitorMain.NotificationWindowUpdateProcessDelegate,
                                                                        m_newArrivalCollection,
                                                                        m_failedFolderList,
                                                                        m_isNewArrivalChanged,  // 更新内容に変化があったか
                                                                        isNewFailedFolder,      // 新規失敗フォルダ存在フラグ
                                                                        soundData,
                                                                        m_isMainIconNotifyMode, // メインアイコン通知モードフラグ
                                                                        isSoundNotification,   // SoundをNotifyとして通知の場合にTrue
                                                                        commonModeFlag,         // 共通モードフラグ                                                            
                                                                        notificationType);      // 通知種別
                                                }
                                            }
                                            else if (!CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed &&
                                                        m_newArrivalCollection.Count == 0 && m_isFolderRemoved)
                                            {
                                                // ※NotificationWindowが未だに初期状態だった場合に更新される
                                                dispatcher.Invoke(DocumentMonitorMain.NotificationWindowUpdateProcessDelegate,
                                                                m_newArrivalCollection,
                                                                m_failedFolderList,
                                                                m_isNewArrivalChanged,  // 更新内容に変化があったか
                                                                false,
                                                                null,
                                                                m_isMainIconNotifyMode, // メインアイコン通知モードフラグ
                                                                false,                  // SoundをNotifyとして通知の場合にTrue
                                                                commonModeFlag,         // 共通モードフラグ                                                                
                                                                notificationType);      // 通知種別
                                            }
                                            // Within this group only CHANGE_MY_TRAY_FOLDER
                                            // triggers the timer start in the finally block.
                                            break;
                                        }

                                    // 配下フォルダ更新
                                    case DtNewArrivalUpdateDataTypes.CHANGE_RESOURCEID:
                                    // These types only run updateForFolder, and its result is
                                    // ignored. Any window refresh for them has to come from
                                    // updateForFolder itself.
                                    case DtNewArrivalUpdateDataTypes.CHANGE_FOLDER_LOCK_STATUS:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_FOLDER_OTHER_INFO:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_CHILD_DOCUMENT:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_MY_TRAY:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_CHILD_DOCUMENT_FOR_MY_TRAY:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_ADD_CHANGE_CHILD_DOCUMENT_FOR_MY_TRAY:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_PIN_LIST:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_MY_PAGE:
                                    case DtNewArrivalUpdateDataTypes.ClearCollection:
                                    case DtNewArrivalUpdateDataTypes.CheckAccessAutoExecutionFolder:
                                    case DtNewArrivalUpdateDataTypes.AddFileToAutoExecutionFolder:
                                    case DtNewArrivalUpdateDataTypes.DeleteFileFromAutoExecutionFolder:
                                    case DtNewArrivalUpdateDataTypes.RenameFileInAutoExecutionFolder:
                                    case DtNewArrivalUpdateDataTypes.MoveExcludedDocumentAll:
                                    case DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring:
                                    case DtNewArrivalUpdateDataTypes.ChangeNewArrivalPosition:
                                        updateForFolder(data);
                                        break;

                                    // 配下ドキュメント更新
                                    case DtNewArrivalUpdateDataTypes.Deleted:
                                    case DtNewArrivalUpdateDataTypes.Add:
                                    case DtNewArrivalUpdateDataTypes.ADD_CHILD_FOLDER_DOCUMENT:
                                    case DtNewArrivalUpdateDataTypes.REMOVE_DOCUMENT_MY_TRAY:
                                    case DtNewArrivalUpdateDataTypes.ADD_DOCUMENT_MY_TRAY:
                                    case DtNewArrivalUpdateDataTypes.UpdateDocumentName:
                                    case DtNewArrivalUpdateDataTypes.CONFIRM_INCOMING_DOCUMENT:
                                    case DtNewArrivalUpdateDataTypes.Updated:
                                    case DtNewArrivalUpdateDataTypes.CHANGE_DOCUMENT_MY_TRAY:
                                    case DtNewArrivalUpdateDataTypes.Read:
                                    case DtNewArrivalUpdateDataTypes.UnRead:
                                    case DtNewArrivalUpdateDataTypes.ReadAll:
                                        // The main-icon notify mode is cleared before every
                                        // document update. It is then passed to the window as
                                        // false unless updateForDocument sets it.
                                        m_isMainIconNotifyMode = false;

                                        // A successful update always reports a change, because
                                        // isChanged is fixed to true. A failed update can reach
                                        // the window only through the empty-collection branch
                                        // below.
                                        if (updateForDocument(data))
                                        {
                                            isSoundNotification = false;
                                            // 通知条件を確認
                                            if ((DtNewArrivalFolderTypes.MonitoringFolder.Equals(data.FolderType) && CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrival) ||
                                                (DtNewArrivalFolderTypes.MyTray.Equals(data.FolderType) && CDtSettigInfoHandler.TaskTraySetting.IsNotifyImport))
                                            {
                                                isSoundNotification = true;
                                            }

                                            // Fixed to true so that every successful document
                                            // update refreshes the window, whatever
                                            // m_isNewArrivalChanged holds.
                                            bool isChanged = true;

                                            // Document updates never record new failed folders, so
                                            // the window always receives false here.
                                            bool isNewFailedFolder = false;

                                            CDtNotificationSoundData soundData = null;
                                            //取込みフォルダの時、音はいらない。
                                            if (!data.DataType.Equals(DtNewArrivalUpdateDataTypes.ADD_DOCUMENT_MY_TRAY))
                                            {
                                                // MyTrayの場合
                                                if (DtNewArrivalFolderTypes.MyTray.Equals(data.FolderType))
                                                {
                                                    // The sound rules for documents are as follows.
                                                    // ADD_DOCUMENT_MY_TRAY gets no sound. Other tray
                                                    // events get the import sound, except
                                                    // Deleted. Every other folder type
                                                    // gets the new-arrival sound, removals included.
                                                    if (!data.DataType.Equals(DtNewArrivalUpdateDataTypes.Deleted))
                                                    {
                                                        // Tray events other than ADD_DOCUMENT_MY_TRAY and
                                                        // Deleted use the import sound, so a tray Read event
                                                        // plays the import sound.
                                                        soundData = s_notificationWindowManager.PrepareSoundDataImport();
                                                    }
                                                }
                                                else
                                                {
                                                    soundData = s_notificationWindowManager.PrepareSoundDataNewArrival();
                                                }                                                

                                            }

                                            // The notification type follows only the folder type:
                                            // MyTray gives IMPORT and every other folder type
                                            // gives NEWARRIVAL, whatever the DataType.
                                            if (DtNewArrivalFolderTypes.MyTray.Equals(data.FolderType))
                                            {
                                                // 通知種別
                                                notificationType = DtNotificationType.IMPORT;
                                            }
                                            else
                                            {
                                                // 通知種別
                                                notificationType = DtNotificationType.NEWARRIVAL;
                                            }


                                            // 画面更新待ち時間に対象となるCollectionがDisposeされてしまわないように
                                            // チェックが必要
                                            if (!m_disposing)
                                            {
                                                // ※NotificationWindowが未だに初期状態だった場合に更新される
                                                //   第一引数はUIスレッド上で作られたオブジェクトの必要があるのでm_newArrivalCollectionを渡す
                                                dispatcher.Invoke(DocumentMonitorMain.NotificationWindowUpdateProcessDelegate,
                                                                    m_newArrivalCollection,
                                                                    m_failedFolderList,
                                                                    isChanged,                  // 更新内容に変化があったか
                                                                    isNewFailedFolder,          // 新規失敗フォルダ存在フラグ
                                                                    soundData,
                                                                    m_isMainIconNotifyMode,     // メインアイコン通知モードフラグ
                                                                    isSoundNotification,       // SoundをNotifyとして通知の場合にTrue
                                                                    commonModeFlag,             // 共通モードフラグ                                                            
                                                                    notificationType);          // 通知種別
                                            }

                                        }
                                        else if (!CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed &&
                                                    m_newArrivalCollection.Count == 0 && m_isFolderRemoved)
                                        {
                                            // ※NotificationWindowが未だに初期状態だった場合に更新される
                                            dispatcher.Invoke(DocumentMonitorMain.NotificationWindowUpdateProcessDelegate,
                                                            m_newArrivalCollection,
                                                            m_failedFolderList,
                                                            m_isNewArrivalChanged,          // 更新内容に変化があったか
                                                            false,                          // 新規失敗フォルダ存在フラグ
                                                            null,
                                                            m_isMainIconNotifyMode,         // メインアイコン通知モードフラグ
                                                            false,                          // SoundをNotifyとして通知の場合にTrue
                                                            commonModeFlag,                 // 共通モードフラグ                                                        
                                                            notificationType);              // 通知種別
                                        }

                                        // The confirmation event is raised whether or not
                                        // updateForDocument succeeded, with a null sender and the
                                        // item's file path list.
                                        if (data.DataType.Equals(DtNewArrivalUpdateDataTypes.CONFIRM_INCOMING_DOCUMENT))
                                        {
                                            if (ConfirmDocument != null)
                                            {
                                                CDtDocumentMonitorUpdateEventArgs args = new CDtDocumentMonitorUpdateEventArgs();
                                                args.SetDocumentPathList(data.FilePathList);
                                                ConfirmDocument(null, args);
                                            }
                                        }


                                        break;

                                    // プロトコルハンドラ切断時の処理
                                    case DtNewArrivalUpdateDataTypes.DISCONNECT_PINCODE:
                                        // A disconnect only passes the folder path to
                                        // setProtocolHandlerWrapperDisconnect. No flags are
                                        // changed and no window update is made.
                                        setProtocolHandlerWrapperDisconnect(data.FolderPath);
                                        break;
                                }

                                // Not reached when processing throws. In that case the outer catch
                                // logs the exception instead.
                                CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15, "updateNewArrivalDataThreadProcess End DataType={0}", data.DataType.ToString());
                            }
                            finally
                            {
                                // 自動実行処理を開始
                                if (data.DataType == DtNewArrivalUpdateDataTypes.InitializeTaskTray ||
                                    data.DataType == DtNewArrivalUpdateDataTypes.CHANGE_MY_TRAY_FOLDER ||
                                    data.DataType == DtNewArrivalUpdateDataTypes.CHANGE_RESOURCEID ||
                                    data.DataType == DtNewArrivalUpdateDataTypes.CHANGE_CHILD_DOCUMENT_FOR_MY_TRAY)
                                {
                                    // These four types restart auto-execution processing. The
                                    // delegate runs on the UI thread, and only while it is set and
                                    // disposal has not begun.
                                    if (DocumentMonitorMain.TimerStartProcessDelegate != null)
                                    {
                                        if (m_disposing == false)
                                        {
                                            DocumentMonitorMain.s_dispatcher.Invoke(DocumentMonitorMain.TimerStartProcessDelegate);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from dequeuing or processing is logged and the pending queue
                    // is cleared. The outer loop then returns to WaitOne and keeps running while
                    // the event is set.
                    CDtDefines.Logger.LogErrorException(e);
                    ClearQueueForException();
                }
                finally
                {
                    // Runs after every processed item, after an exception, and on the final pass
                    // that stops the thread.
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                }
            }
        }
        #endregion // #region [メソッド]
    }
}
