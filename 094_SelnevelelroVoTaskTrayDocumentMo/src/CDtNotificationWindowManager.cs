/*
 * Drives two WPF notification windows for a task-tray document monitor. One is a new-arrival
 * window bound to an observable collection of folder data. The other lists folders whose
 * notification failed. ExecuteNotify is the entry point: it stores the caller's collection and
 * failed list, then shows the failed window first when failures are flagged, otherwise shows the
 * new-arrival window and plays a sound, otherwise only raises NotifyNewArrivalCompletedEvent.
 * Closing either window runs windowClosedEventhandler, which drops the window reference and may
 * reopen the new-arrival window and play a deferred sound, steered by the m_isUserClose,
 * m_isPlaySoundFailedWindowClosed and m_isShowSystemSetting flags. UI work is marshalled onto
 * DocumentMonitorMain.s_dispatcher when called from another thread, and a DispatcherTimer forces a
 * garbage collection every hour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 通知ウィンドウ管理を実施するクラスです。
    /// </summary>
    internal class CDtNotificationWindowManager : IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// NEWARRIVAL通知メッセージ表示件数(FWはNewArrivalのみ)
        /// </summary>
        private const int NEWARRIVAL_DOCLIST_MAX_COUNT = 2000;

        /// <summary>
        /// NewArrival情報ウィンドウ
        /// </summary>
        private CDtNewArrivalWindow m_newArrivalWindow = null;

        /// <summary>
        /// NewArrival情報のデータコレクション
        /// </summary>
        private CDtNewArrivalDataObservableCollection m_newArrivalCollection = null;

        /// <summary>
        /// 通知出来なかったNewArrivalフォルダリスト情報ウィンドウ
        /// </summary>
        private CDtNewArrivalFailedNotificationWindow m_newArrivalNotifyFailedWindow = null;

        /// <summary>
        /// 通知出来なかったNew Documentフォルダリスト e.g. XML書込み失敗など
        /// </summary>
        private List<CDtNewFolderNotificationItem> m_listNewDocFailed = null;

        /// <summary>
        /// リソースの解放済みを示すのフラグ
        /// </summary>
        private bool m_isDisposed = false;

        /// <summary>
        /// 定期的なゴミ収集を行うタイマー
        /// </summary>
        private DispatcherTimer m_cleanUpTimer = null;

        /// <summary>
        /// 一定間隔でゴミ収集を行うための時間（時間）
        /// </summary>
        private double m_cleanUpTime = 1;

        #region ユーザー設定保持用フィールド

        /// <summary>
        /// 各ドキュメントにサムネイルを添える
        /// </summary>
        private bool m_isDisplayThumbnail = false;

        /// <summary>
        /// NewArrival処理
        /// </summary>
        private bool m_isMonitorNewArrival = false;
        /// <summary>
        /// Import処理
        /// </summary>
        private bool m_isNotifyImport = false;

        /// <summary>
        /// NewArrival通知
        /// </summary>
        private bool m_isNotifyNewArrival = false;

        /// <summary>
        /// NewArrival新着通知を行うか否か
        /// </summary>
        private bool m_isNeedDisplayNewArrival = false;

        /// <summary>
        /// NewArrivalの通知音再生ファイルパス
        /// </summary>
        private string m_soundFilePathForNewArrival;

        #endregion

        /// <summary>
        /// NewArrival通知ウィンドウ閉塞時に閉じるボタンを押されたか
        /// </summary>
        private bool m_isUserClose = true;

        /// <summary>
        /// 通知音の再生時間（秒）
        /// </summary>
        private int m_soundPlayTime = 9;

        /// <summary>
        /// NewArrival通知ウィンドウ閉塞時に通知音再生フラグ
        /// </summary>
        private bool m_isPlaySoundFailedWindowClosed = false;

        /// <summary>
        /// 通知音制御クラス
        /// </summary>
        private CDtSoundPlayer m_soundPlayer = null;

        /// <summary>
        /// システム設定が開いているか
        /// </summary>
        private bool m_isShowSystemSetting = false;

        /// <summary>
        /// NewArrival通知音等の再生時間
        /// </summary>
        public int SoundPlayTime
        {
            // Value is in seconds; it is copied into each CDtNotificationSoundData built here and
            // multiplied by 1000 in PlayNotificationSound, so the default 9 becomes 9000 ms.
            get { return this.m_soundPlayTime; }
            // No range check: a value of zero or below makes PlayNotificationSound fall back to
            // the default system sound whenever a custom sound file is configured.
            set { this.m_soundPlayTime = value; }
        }

        /// <summary>
        /// セッション制御
        /// </summary>
        private bool m_isSessionLock = false;
        /// <summary>
        /// セッション状態取得
        /// </summary>
        public bool IsSessionLock
        {
            set 
            {
                // While this is true, ExecuteNotify and the failed-window close handler still show
                // windows but skip playing the notification sound.
                this.m_isSessionLock = value;
            }
            get
            {
                return this.m_isSessionLock;
            }
        }
        #endregion

        /// <summary>
        /// NotifyNewArrivalCompleted イベント
        /// </summary>
        public event EventHandler NotifyNewArrivalCompletedEvent;
        /// <summary>
        /// NotificationSoundEvent
        /// </summary>
        public event EventHandler<CDtNotificationSoundEventArgs> NotificationSoundEvent;

        /// <summary>
        /// NewArrival情報ウィンドウの取得
        /// </summary>
        internal CDtNewArrivalWindow GetNewArrivalWindow
        {
            get
            {
                // Null until prepareNewArrivalWindow creates the window, and null again after
                // disposeNewArrivalWindow runs from the window's Closed handler.
                return this.m_newArrivalWindow;
            }
        }

        /// <summary>
        /// 新規ドキュメント通知管理クラスのデフォルトコンストラクタです。
        /// <remarks>
        /// ウィンドウの初期化は一度しか行わず、
        /// ウィンドウの生成及びデータのセットは通知がトリガーとなるので
        /// ここでは初期化処理は全く行わない
        /// </remarks>
        /// </summary>
        public CDtNotificationWindowManager()
        {
            try
            {
                // No windows are created here; the collection made below is only a placeholder
                // until ExecuteNotify replaces it with the caller's collection.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                //通知情報コレクションのインスタンス生成
                this.m_newArrivalCollection = new CDtNewArrivalDataObservableCollection();
              
                // ゴミ回収のための時間計測を開始する
                m_cleanUpTimer = new DispatcherTimer();
                // The Tick handler only calls GC.Collect; Dispose detaches it again.
                m_cleanUpTimer.Tick += this.cleanUpTimerTickEventHandler;
                // m_cleanUpTime is measured in hours, so the default 1 gives a 60-minute interval.
                m_cleanUpTimer.Interval = TimeSpan.FromHours(m_cleanUpTime);
                // A DispatcherTimer belongs to the dispatcher of the thread that constructs this
                // manager, so Tick runs on that thread.
                m_cleanUpTimer.Start();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        public CDtNotificationSoundData PrepareSoundDataNewArrival()
        {
            // Returns null when new-arrival sound notification is switched off; ExecuteNotify and
            // PlayNotificationSound both treat null as "play nothing".
            CDtNotificationSoundData soundData = null;
            //通知音の設定
            if (CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalWithSound)
            {
                soundData = new CDtNotificationSoundData();
                // NewArrival
                if (!CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundNewArrival)
                {
                    // A custom file path is copied only when the default sound is not chosen, so
                    // with PlayDefault true SoundFilePath keeps whatever default the data class
                    // gives it.
                    soundData.SoundFilePath = CDtSettigInfoHandler.TaskTraySetting.NewArrivalSoundFilePath;
                }
                // PlayNotificationSound checks PlayDefault first; when it is true the file path
                // and play time are ignored.
                soundData.PlayDefault = CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundNewArrival;
                soundData.NotificationType = DtNotificationType.NEWARRIVAL;
                // PlayTime is still in seconds here; the conversion to milliseconds happens only
                // when the sound is played.
                soundData.PlayTime = this.SoundPlayTime;
            }
            return soundData;
        }

        public CDtNotificationSoundData PrepareSoundDataImport()
        {
            // Same construction as PrepareSoundDataNewArrival but read from the Import settings;
            // the IMPORT type makes PlayNotificationSound pick the Import message boxes when
            // playback fails.
            CDtNotificationSoundData soundData = null;

            //通知音の設定
            if (CDtSettigInfoHandler.TaskTraySetting.IsNotifyImportWithSound)
            {
                soundData = new CDtNotificationSoundData();
                // Import
                if (!CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundImport)
                {
                    soundData.SoundFilePath = CDtSettigInfoHandler.TaskTraySetting.ImportSoundFilePath;
                }
                soundData.PlayDefault = CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundImport;
                soundData.NotificationType = DtNotificationType.IMPORT;
                soundData.PlayTime = this.SoundPlayTime;
            }

            return soundData;
        }

        /// <summary>
        /// 通知を実行します。
        /// </summary>
        public void ExecuteNotify(CDtNewArrivalDataObservableCollection i_newArrivalCollection,
                                  List<CDtNewFolderNotificationItem> i_failedFolderList,
                                  bool i_isNeedDisplayNewArrival,
                                  bool i_isNewFailedArrival,
                                  CDtNotificationSoundData i_soundData,
                                  bool i_isShowNewArrivalWindow,
                                  bool i_isCloseDisplay ,
                                  DtNotificationType i_notificationType)
        {
            //Check if the notification manager needs to display new arrival windows.
            m_isNeedDisplayNewArrival = i_isNeedDisplayNewArrival;
            if (i_notificationType.Equals(DtNotificationType.NEWARRIVAL))
            {
                if (i_soundData != null)
                {
                    m_isPlaySoundFailedWindowClosed = i_isNeedDisplayNewArrival;
                }
            }

            // Do not play the sound before closing the failed window.
            if (i_isNeedDisplayNewArrival)
            {
                // A false m_isUserClose is what lets the failed-window close handler reopen the
                // new-arrival window; autoCloseWindowEventHandler sets it back to true.
                m_isUserClose = false;
            }

            // The caller's collection instance is held, not copied, so UpdateSetting removes items
            // directly from it and the window shows it through SetItemsSource.
            m_newArrivalCollection = i_newArrivalCollection;
            // This same list becomes the failed window's DataContext and is cleared by the close
            // handler, so the caller sees those changes.
            m_listNewDocFailed = i_failedFolderList;

            // Failures take priority over new arrivals, and nothing is shown while the screen
            // saver runs; each branch repeats that screen-saver check.
            if (i_isNewFailedArrival && !CDtTaskTrayUtility.IsScreenSaverRunning() )
            {
                // A visible new-arrival window is closed before the failed window opens.
                // showFailedWindow then does nothing if the stored failed list is null or empty.
                if (m_newArrivalWindow != null && m_newArrivalWindow.IsVisible)
                {
                    m_newArrivalWindow.CloseWindow();
                }
                this.showFailedWindow();
            }
            else if (m_isNeedDisplayNewArrival && !CDtTaskTrayUtility.IsScreenSaverRunning())
            {
                // An empty collection never opens the window; at most it closes an existing one,
                // and only when the caller asks for that.
                if (m_newArrivalCollection.Count > 0)
                {
                    // The test reduces to: no failed window, a hidden failed window, or a visible
                    // one while the passed failed list is non-null and empty. Example: a visible
                    // failed window with a null i_failedFolderList keeps the new-arrival window
                    // from being shown now.
                    if (m_newArrivalNotifyFailedWindow == null ||
                        (m_newArrivalNotifyFailedWindow != null && !m_newArrivalNotifyFailedWindow.IsVisible) ||
                        (m_newArrivalNotifyFailedWindow != null && m_newArrivalNotifyFailedWindow.IsVisible && i_failedFolderList != null && i_failedFolderList.Count <= 0))
                    {
                        // The false argument selects the non-icon path, which shows the window
                        // only when it is hidden and i_isShowNewArrivalWindow is true.
                        ShowNewArrivalWindow(i_isShowNewArrivalWindow, false);
                    }

                    // 通知音再生
                    if (i_soundData != null && !this.m_isSessionLock)
                    {
                        PlayNotificationSound(i_soundData);
                        // Clearing the flag keeps the failed-window close handler from playing the
                        // same sound a second time.
                        m_isPlaySoundFailedWindowClosed = false;
                    }
                }
                else if (this.m_newArrivalWindow != null & i_isCloseDisplay)
                {
                    // With nothing new to show, an existing window is closed only when the caller
                    // passes i_isCloseDisplay.
                    this.m_newArrivalWindow.CloseWindow();
                }

                // Reset so that the next ExecuteNotify call must ask for display again.
                m_isNeedDisplayNewArrival = false;
            }
            
            else
            {
                // 通知しない場合でも画面は閉じる or デリゲート解除は実施する
                if (NotifyNewArrivalCompletedEvent != null)
                {
                    // スクリーンセーバーが実行中の場合、削除処理はNewArrivalWindowのWindowClosedに依存している
                    // そのため、スクリーンセーバーの場合は削除処理を行わない
                    if (!CDtTaskTrayUtility.IsScreenSaverRunning())
                    {
                        // The whole block runs only when NotifyNewArrivalCompletedEvent has a
                        // subscriber; without one, the list refresh below is also skipped.
                        removeNewArrivalWindowList(i_isCloseDisplay);
                    }
                    // 処理完了イベントを通知する。
                    NotifyNewArrivalCompletedEvent.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 表示されている通知メッセージがあるか否かを取得します。
        /// </summary>
        /// <returns>表示があればtrue、無ければfalse</returns>
        public bool HasNotificationOnWindow()
        {
            if (this.m_newArrivalCollection != null && this.m_newArrivalCollection.Count > 0)
            {
                // The answer comes only from the collection count, not from window visibility; a
                // null collection gives false.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 展開状態を取得する
        /// </summary>
        /// <returns>展開状態ディクショナリ</returns>
        internal Dictionary<string, bool> GetExpandData()
        {
            // Stays null when no new-arrival window exists, so callers must handle a null
            // dictionary.
            Dictionary<string, bool> expandDict = null;

            if (this.m_newArrivalWindow != null)
            {
                expandDict = this.m_newArrivalWindow.GetExpandData();
            }

            return expandDict;
        }

        /// <summary>
        /// ユーザー設定項目を初期化します。
        /// </summary>
        public void SetSettingInfo()
        {
            try
            {
                // The null check only guards the log message; the lines below dereference
                // TaskTraySetting directly.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, "settingInf=[{0}]", CDtSettigInfoHandler.TaskTraySetting == null ? string.Empty : CDtSettigInfoHandler.TaskTraySetting.ToString());

                // These cached values are the baseline that UpdateSetting compares against; before
                // this runs, all of them are still false.
                this.m_isDisplayThumbnail = CDtSettigInfoHandler.TaskTraySetting.IsDisplayThumbnail;

                this.m_isMonitorNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival;
                this.m_isNotifyImport = CDtSettigInfoHandler.TaskTraySetting.IsNotifyImport;
                this.m_isNotifyNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrival;
    
                // The cached path is later used by the failed-window close handler to build its
                // sound data.
                this.m_soundFilePathForNewArrival = CDtSettigInfoHandler.TaskTraySetting.NewArrivalSoundFilePath;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ユーザー設定を更新します。
        /// <remarks>
        /// 通知の切り替えがあった場合は、WPF通知ウィンドウを削除して新規にウィンドウを作成する必要がある。
        /// 既存の通知ウィンドウを残してユーザー設定を初期化すると通知後に切り替わる。
        /// </remarks>
        /// </summary>
        public void UpdateSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, "settingInf=[{0}]", CDtSettigInfoHandler.TaskTraySetting == null ? string.Empty : CDtSettigInfoHandler.TaskTraySetting.ToString());

                #region 通知を切り替える項目に変更がある場合はウィンドウを削除して新規に作成する必要がある項目の有無をチェック

                // True only when Import or NewArrival notification was switched from off to on.
                // Example: cached m_isNotifyImport false with the setting now true gives true,
                // while switching from true to false gives false.
                bool resedntFlag =
                        ((this.m_isNotifyImport != CDtSettigInfoHandler.TaskTraySetting.IsNotifyImport && CDtSettigInfoHandler.TaskTraySetting.IsNotifyImport)
                        || (this.m_isNotifyNewArrival != CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrival && CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrival));

                // The window is closed when monitoring is switched off, or when the thumbnail
                // setting changes in either direction.
                if (((this.m_isMonitorNewArrival != CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival) &&
                       !CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival) ||
                      (this.m_isDisplayThumbnail != CDtSettigInfoHandler.TaskTraySetting.IsDisplayThumbnail))
                {
                    if (this.m_newArrivalWindow != null)
                    {
                        if (this.m_newArrivalWindow.IsVisible)
                        {
                            // Only a visible window is closed; a hidden one keeps its reference
                            // until its Closed handler runs.
                            this.m_newArrivalWindow.CloseWindow();
                        }
                    }
                }
                #endregion

                // 現在の各設定を保存しておきます。
                this.m_isDisplayThumbnail = CDtSettigInfoHandler.TaskTraySetting.IsDisplayThumbnail;
                // The new values are cached only after both comparisons above, because those
                // comparisons must read the old values.
                this.m_isMonitorNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival;
                this.m_isNotifyImport = CDtSettigInfoHandler.TaskTraySetting.IsNotifyImport;
                this.m_isNotifyNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrival;

                // 音設定
                this.m_soundFilePathForNewArrival = CDtSettigInfoHandler.TaskTraySetting.NewArrivalSoundFilePath;

                #region ウィンドウ作成の必要がある変更があった場合は作成処理を実施
                // showNewArrivalWindow does nothing when the collection is null or empty, so
                // turning a notification on with no pending items opens nothing.
                if (resedntFlag)
                {
                    // スクリーンセーバー起動中は表示処理を実施しない
                    if (!CDtTaskTrayUtility.IsScreenSaverRunning())
                    {

                        // 表示ウィンドウがの情報が無ければ、動作中のものが存在しない可能性が高い為の念の為にチェック
                        showNewArrivalWindow();
                    }
                }
                #endregion

                #region Topmost設定を変更する
                if (this.m_newArrivalWindow != null)
                {
                    // Topmost is applied to one window only: the new-arrival window when it
                    // exists, otherwise the failed window.
                    this.m_newArrivalWindow.Topmost = CDtSettigInfoHandler.TaskTraySetting.IsWindowAlwaysTopmost;
                }
                else if (this.m_newArrivalNotifyFailedWindow != null)
                {
                    this.m_newArrivalNotifyFailedWindow.Topmost = CDtSettigInfoHandler.TaskTraySetting.IsWindowAlwaysTopmost;
                }
                #endregion

                //チェックを外したらメッセージ欄が非表示
                if (!CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed && this.m_newArrivalCollection != null)
                {
                    //リストの削除対象
                    var removeList = new List<CDtNewArrivalFolderData>();
                    // Folders without children are first collected into a separate list, because
                    // removing items from an ObservableCollection while enumerating it throws
                    // InvalidOperationException.
                    foreach(CDtNewArrivalFolderData iter in this.m_newArrivalCollection)
                    {
                        if(iter.Children.Count == 0)
                        {
                            removeList.Add(iter);
                        }
                    }

                    foreach (var data in removeList)
                    {
                        this.m_newArrivalCollection.Remove(data);
                        // The stored expand state for the removed folder path is dropped too, so
                        // it does not come back when the folder reappears.
                        CDtSettigInfoHandler.TaskTrayUISetting.RemoveExpandedData(data.FolderPath);
                    }

                    //新着の表示リストで新着がzeroになった場合にウィンドウを閉じる
                    if (this.m_newArrivalCollection.Count == 0)
                    {
                        if (this.m_newArrivalWindow != null)
                        {
                            // When removing childless folders empties the list, the window is
                            // closed rather than left blank.
                            m_newArrivalWindow.CloseWindow();
                        }
                    }
                }

                //チェックを外したらメッセージ欄が非表示
                if (!CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival)
                {
                    // Clearing is queued to CDtNewArrivalDataManager, not done on the collection
                    // here; string.Empty is the payload that goes with ClearCollection.
                    CDtNewArrivalUpdateQueueData newArrivalDeleteData = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.ClearCollection, string.Empty);
                    CDtNewArrivalDataManager.Instance.Enqueue(newArrivalDeleteData);
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// NewArrival情報ウィンドウを表示します。
        /// </summary>
        public void ShowNewArrivalWindow(bool i_isShowNewArrivalWindow, bool i_isIconClick)
        {
            try
            {
                // Public show path used by ExecuteNotify and icon clicks. Unlike
                // showNewArrivalWindow, it does not marshal to the dispatcher and does not check
                // that the collection is non-empty.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                if (this.m_newArrivalNotifyFailedWindow != null)
                {
                    // The failed window is asked to close first, and the rest of this method runs
                    // only if m_newArrivalNotifyFailedWindow is null at the check below.
                    this.m_newArrivalNotifyFailedWindow.Close();
                }
                if (this.m_newArrivalNotifyFailedWindow == null)
                {
                    // ウィンドウを初期化
                    if (this.m_newArrivalWindow == null)
                    {
                        // The window is created lazily, and its event handlers are attached inside
                        // prepareNewArrivalWindow.
                        prepareNewArrivalWindow();
                    }
                    // 初期化前は情報コレクションが無い為、ここでコレクションを設定する
                    this.m_newArrivalWindow.SetItemsSource(m_newArrivalCollection);

                    // アイコンから呼んだ場合
                    if (i_isIconClick)
                    {
                        // 表示中かつTopmostではない。
                        if (this.m_newArrivalWindow.IsVisible && !CDtSettigInfoHandler.TaskTraySetting.IsWindowAlwaysTopmost)
                        {
                            // 同じディスプレイに表示されていたら、ウィンドウをアクティベートしてその場から動かさない。
                            if (CDtNewArrivalWindow.ConfirmWindowLocation())
                            {
                                // With the window visible, not topmost, and ConfirmWindowLocation
                                // returning true, the window is only activated and left where it
                                // is; the finally block still logs the exit.
                                this.m_newArrivalWindow.Activate();
                                return;
                            }
                            else
                            {
                                // 違うディスプレイに表示されていたら今表示している場所からディスプレイの座標に合わせて移動させる。
                                this.m_newArrivalWindow.ShowWindow();
                                // Reshowing marks the window as system-shown, so a later
                                // failed-window close may reopen it.
                                m_isUserClose = false;
                            }
                        }
                        else
                        {
                            // This branch covers a hidden window or the always-topmost setting,
                            // and it always reshows the window after refreshing the shared
                            // position data.
                            this.m_newArrivalWindow.Icon = (ImageSource)CDtTaskTrayUtility.GetAppIconSource();

                            // UserSetting.Windowに情報を更新
                            CDtBrowserCooperationData.Instance.UpdateForNewArrival();
                            //Windowの位置情報をUsersetting.windowに書き込んで画面位置を決める 
                            this.m_newArrivalWindow.ShowWindow();
                            this.m_isUserClose = false;
                        }
                    }
                    else
                    {
                        //アイコンからの呼び出し以外の通常表示
                        if (!(this.m_newArrivalWindow.IsVisible) & i_isShowNewArrivalWindow) // i_isShowNewArrivalWindow : DisplayNewArrivalWindoが設定されているかどうか。
                        {
                            // Outside icon clicks, a visible window is left as it is (its items
                            // were already reset above), and a hidden one opens only when the
                            // caller allows it.
                            this.m_newArrivalWindow.Icon = (ImageSource)CDtTaskTrayUtility.GetAppIconSource();

                            // UserSetting.Windowに情報を更新
                            CDtBrowserCooperationData.Instance.UpdateForNewArrival();
                            //Windowの位置情報をUsersetting.windowに書き込んで画面位置を決める 
                            this.m_newArrivalWindow.ShowWindow();
                            // Every show path sets m_isUserClose to false, just as ExecuteNotify
                            // does.
                            this.m_isUserClose = false;
                        }
                    }

                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        public void CloseWindow()
        {
            //Notfication出来なかったXMLウィンドウを閉じる
            if (this.m_newArrivalNotifyFailedWindow != null)
            {
                // Setting this flag before Close makes the failed-window close handler skip
                // reopening the new-arrival window; the handler's finally block resets it.
                this.m_isShowSystemSetting = true;
                this.m_newArrivalNotifyFailedWindow.Close();
            }
            
            // The new-arrival window is closed through its own CloseWindow, whose Closed event
            // leads to windowClosedEventhandler.
            if (this.m_newArrivalWindow != null)
            {
                // New ArrivalWindowを閉じる
                this.m_newArrivalWindow.CloseWindow();
            }
        }

        // フォルダの比較
        public static int NewDocNameCompare(CDtNewDocNotificationItem x, CDtNewDocNotificationItem y)
        {
            // The arguments are swapped, so sorting gives descending FileName order under the
            // current culture. Example: "b.pdf" sorts before "a.pdf".
            return String.Compare(y.FileName, x.FileName, System.StringComparison.CurrentCulture);
        }

        // 全日付が指定日付内の場合の比較
        public static int NotificationTimeCompare(CDtNewDocNotificationItem x, CDtNewDocNotificationItem y)
        {
            // Ascending by NotificationTime, so the oldest items come first.
            return x.NotificationTime.CompareTo(y.NotificationTime);
        }

        /// <summary>
        /// 通知音を再生します。
        /// </summary>
        /// <param name="i_soundData">通知音情報</param>
        public void PlayNotificationSound(CDtNotificationSoundData i_soundData)
        {
            if (i_soundData == null)
            {
                // A null argument plays nothing; this is how callers express that sound
                // notification is off.
                return;
            }

            // システムの音を再生
            if (i_soundData.PlayDefault)
            {
                // The default system sound ignores SoundFilePath and PlayTime.
                CDtSoundPlayer.PlayDefault();
            }
            else
            {
                // 通知音ファイルと通知音再生時間が設定されている
                if (!string.IsNullOrEmpty(i_soundData.SoundFilePath) && i_soundData.PlayTime > 0)
                {
                    // For a missing file, a type-specific message box is shown and
                    // NotificationSoundEvent is raised, then the method returns without playing
                    // any sound, not even the default.
                    if (!File.Exists(i_soundData.SoundFilePath))
                    {
                        if (i_soundData.NotificationType == DtNotificationType.NEWARRIVAL)
                        {
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0015", "TDM700001");
                        }
                        else // NotificationType == Import
                        {
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0018", "TDM700001");

                        }
                        
                        // デフォルト音に置き換え, ユーザー設定の更新通知
                        if (NotificationSoundEvent != null)
                        {
                            // Subscribers receive only the notification type, which tells them
                            // which sound setting to switch back to the default.
                            var eventArg = new CDtNotificationSoundEventArgs();
                            eventArg.NotificationType = i_soundData.NotificationType;
                            NotificationSoundEvent(this, eventArg);
                        }
                        return;
                    }

                    // The player is a shared instance; stopNotificationSound later stops that same
                    // instance.
                    this.m_soundPlayer = CDtSoundPlayer.Instance;
                    this.m_soundPlayer.FilePath = i_soundData.SoundFilePath;
                    // 再生時間はミリ秒で渡す。
                    this.m_soundPlayer.PlayTime = i_soundData.PlayTime * 1000;

                    // Only FileNotFoundException and InvalidOperationException are handled here.
                    // Each shows its own message, raises NotificationSoundEvent and logs; any
                    // other exception reaches the caller.
                    try
                    {
                        // ユーザ定義の音
                        this.m_soundPlayer.Play();
                    }
                    catch (FileNotFoundException e)
                    {
                        if (i_soundData.NotificationType == DtNotificationType.NEWARRIVAL)
                        {
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0017", "TDM700002");
                        }
                        else // NotificationType == Import
                        {
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0020", "TDM700002");
                            
                        }
                        
                        // デフォルト音に置き換え, ユーザー設定の更新通知
                        if (NotificationSoundEvent != null)
                        {
                            var eventArg = new CDtNotificationSoundEventArgs();
                            eventArg.NotificationType = i_soundData.NotificationType;
                            NotificationSoundEvent(this, eventArg);
                        }

                        // The error is logged after the event is raised, so a subscriber that
                        // throws stops the logging.
                        CDtDefines.Logger.LogErrorException(e);
                    }
                    catch (InvalidOperationException e)
                    {
                        if (i_soundData.NotificationType == DtNotificationType.NEWARRIVAL)
                        {
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0016", "TDM700003");
                        }
                        else // NotificationType == Import
                        {
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0019", "TDM700003");
                        }
                        
                        // デフォルト音に置き換え, ユーザー設定の更新通知
                        if (NotificationSoundEvent != null)
                        {
                            var eventArg = new CDtNotificationSoundEventArgs();
                            eventArg.NotificationType = i_soundData.NotificationType;
                            NotificationSoundEvent(this, eventArg);
                        }

                        // Same handling as the missing-file case, with a different message pair
                        // for an unplayable file.
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
                else // ユーザー定義の通知音再生オプションの情報が無い(取得できない)場合
                {
                    // Reached when the custom path is empty or PlayTime is zero or below. Example:
                    // PlayTime 0 with a valid custom file still plays the default sound.
                    CDtSoundPlayer.PlayDefault();
                }
            }

        }

        /// <summary>
        /// Private show path used by UpdateSetting and the failed-window close handler. It needs a
        /// non-empty collection, always calls ShowWindow, and runs the UI steps on the dispatcher
        /// thread.
        /// </summary>
        private void showNewArrivalWindow()
        {
            if (this.m_newArrivalCollection != null && this.m_newArrivalCollection.Count > 0)
            {
                if (this.m_newArrivalNotifyFailedWindow != null)
                {
                    // The failed window is closed, but unlike ShowNewArrivalWindow, the
                    // new-arrival window is shown whether or not the reference has been cleared.
                    this.m_newArrivalNotifyFailedWindow.Close();
                }

                //ウィンドウを初期化
                if (this.m_newArrivalWindow == null)
                {
                    // Creation is marshalled to the dispatcher inside prepareNewArrivalWindow, so
                    // the window always belongs to the UI thread.
                    prepareNewArrivalWindow();
                }

                // On the dispatcher thread the UI steps run directly; on any other thread they are
                // sent through Dispatcher.Invoke.
                if (DocumentMonitorMain.s_dispatcher.CheckAccess())
                {
                    // 初期化前は情報コレクションが無い為、ここでコレクションを設定する
                    this.m_newArrivalWindow.SetItemsSource(m_newArrivalCollection);
                    this.m_newArrivalWindow.Icon = (ImageSource)CDtTaskTrayUtility.GetAppIconSource();

                    // UserSetting.Windowに情報を更新
                    CDtBrowserCooperationData.Instance.UpdateForNewArrival();

                    //Windowの位置情報をUsersetting.windowに書き込んで画面位置を決める 
                    this.m_newArrivalWindow.ShowWindow();

                    // Showing the window here also counts as a system show for the later close
                    // logic.
                    this.m_isUserClose = false;
                }
                else
                {
                    //スレッドを使用している為、invoke経由でUI操作を行う。
                    Action action = null;
                    action = () =>
                    {
                        // 初期化前は情報コレクションが無い為、ここでコレクションを設定する
                        this.m_newArrivalWindow.SetItemsSource(m_newArrivalCollection);
                        this.m_newArrivalWindow.Icon = (ImageSource)CDtTaskTrayUtility.GetAppIconSource();

                        // UserSetting.Windowに情報を更新
                        CDtBrowserCooperationData.Instance.UpdateForNewArrival();

                        //Windowの位置情報をUsersetting.windowに書き込んで画面位置を決める 
                        this.m_newArrivalWindow.ShowWindow();

                        this.m_isUserClose = false;
                    };
                    // Invoke is synchronous, so the calling thread waits until the window is
                    // shown.
                    DocumentMonitorMain.s_dispatcher.Invoke(action);
                }
            }
        }

        private void removeNewArrivalWindowList(bool i_isCloseDisplay)
        {
            #region スレッドUI関わらないので親スレッドの可能性有り
            // This early return touches no UI, so it is fine on a non-UI thread.
            if (this.m_newArrivalWindow == null)
            {
                return;
            }
            #endregion

            #region UIに関わる処理
            // The binding is re-set so the window shows the collection as it stands after the last
            // ExecuteNotify.
            updateNewArrivalWindow();
            #endregion

            if (i_isCloseDisplay)
            {
                #region 削除した結果情報が空になった場合はUIを閉じる
                // The window is closed only when the caller asked for it and the collection is
                // empty; a count of zero or less counts as empty.
                if (m_newArrivalCollection.Count <= 0)
                {
                    m_newArrivalWindow.CloseWindow();
                }
                #endregion
            }
        }

        private void updateNewArrivalWindow()
        {
            // CheckAccess tells whether the current thread owns s_dispatcher; if not, the rebind
            // is sent through a synchronous Invoke.
            if (DocumentMonitorMain.s_dispatcher.CheckAccess())
            {
                //親スレッドの為、invoke経由でUI操作を行わない
                // 表示情報を更新する
                m_newArrivalWindow.SetItemsSource(m_newArrivalCollection);
            }
            else
            {
                //スレッドを使用している為、invoke経由でUI操作を行う。
                Action action = () =>
                {
                    // 表示情報を更新する
                    m_newArrivalWindow.SetItemsSource(m_newArrivalCollection);
                };
                DocumentMonitorMain.s_dispatcher.Invoke(action);
            }
        }

        private void showFailedWindow()
        {
            // A null or empty failed list leaves any failed window untouched and shows nothing.
            if (m_listNewDocFailed != null && m_listNewDocFailed.Count > 0)
            {

                // ウィンドウを初期化
                if (m_newArrivalNotifyFailedWindow == null)
                {
                    // Created once and reused until its close handler clears the reference through
                    // disposeNotifyFailedWindow.
                    prepareNotifyFailedWindow();
                }
                // The list box binds to the caller's list object, so the later Clear in the close
                // handler empties what is displayed.
                m_newArrivalNotifyFailedWindow.DataContext = m_listNewDocFailed;

                //リストボックスの先頭項目（＝最新のコレクト情報）を選択状態にする
                if (m_newArrivalNotifyFailedWindow.newDocListBox.Items.Count > 0)
                {
                    // The first entry becomes the current item of the view and is scrolled into
                    // view.
                    m_newArrivalNotifyFailedWindow.newDocListBox.Items.MoveCurrentToFirst();
                    m_newArrivalNotifyFailedWindow.newDocListBox.ScrollIntoView(m_newArrivalNotifyFailedWindow.newDocListBox.Items.GetItemAt(0));
                }

                // Refresh is needed because List<T> raises no change notifications, so items added
                // to the same instance would otherwise not appear.
                m_newArrivalNotifyFailedWindow.newDocListBox.Items.Refresh();

                m_newArrivalNotifyFailedWindow.Icon = (ImageSource)CDtTaskTrayUtility.GetAppIconSource();
                // This runs on the calling thread with no dispatcher check.
                m_newArrivalNotifyFailedWindow.ShowWindow();
            }
        }

        /// <summary>
        /// サウンドを止める
        /// </summary>
        private void stopNotificationSound()
        {
            //通知音の再生停止
            m_soundPlayer = CDtSoundPlayer.Instance;
            // The shared player instance is stopped even when this manager never started it.
            if (m_soundPlayer != null)
            {
                m_soundPlayer.Stop();
            }
        }

        /// <summary>
        /// NewArrivalウィンドウを初期化(生成)
        /// </summary>
        private void prepareNewArrivalWindow()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                // ウィンドウを初期化;
                if (DocumentMonitorMain.s_dispatcher.CheckAccess())
                {
                    // The window is built on the dispatcher thread so that WPF thread affinity
                    // holds for every later UI call.
                    m_newArrivalWindow = new CDtNewArrivalWindow();
                }
                else
                {
                    //スレッドを使用している為、invoke経由でUI操作を行う。
                    Action action = () =>
                    {
                        m_newArrivalWindow = new CDtNewArrivalWindow();
                    };
                    // Synchronous Invoke guarantees m_newArrivalWindow is set before the
                    // subscriptions below run.
                    DocumentMonitorMain.s_dispatcher.Invoke(action);
                }
                
                // Each subscription here has a matching removal in disposeNewArrivalWindow, so any
                // handler added here must be added there as well.
                this.m_newArrivalWindow.OpenDocumentEvent += new EventHandler<CDtClearNewArrivalEventArgs>(this.notifyWindowFileSelectedEvent);
                this.m_newArrivalWindow.OpenFolderEvent += new EventHandler<CDtClearNewArrivalEventArgs>(this.notifyWindowFolderSelectedEvent);
                this.m_newArrivalWindow.ConfirmDocumentEvent += new EventHandler<CDtClearNewArrivalEventArgs>(this.notifyWindowConfirmDocumentEvent);
                this.m_newArrivalWindow.ConfirmDocumentsEvent += new EventHandler<CDtClearNewArrivalEventArgs>(notifyWindowConfirmDocumentsEvent);
                this.m_newArrivalWindow.AutoCloseWindowEvent += new EventHandler(this.autoCloseWindowEventHandler);
                // Closed leads to windowClosedEventhandler, which disposes the reference, stops
                // the sound and may show pending failures.
                this.m_newArrivalWindow.Closed += new EventHandler(this.windowClosedEventhandler);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// NewArrivalウィンドウを破棄
        /// </summary>
        private void disposeNewArrivalWindow()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                if (this.m_newArrivalWindow != null)
                {
                    // Handlers are detached before the reference is dropped, so the closed window
                    // no longer calls back into this manager.
                    this.m_newArrivalWindow.OpenDocumentEvent -= this.notifyWindowFileSelectedEvent;
                    this.m_newArrivalWindow.OpenFolderEvent -= this.notifyWindowFolderSelectedEvent;
                    this.m_newArrivalWindow.ConfirmDocumentEvent -= this.notifyWindowConfirmDocumentEvent;
                    this.m_newArrivalWindow.ConfirmDocumentsEvent -= this.notifyWindowConfirmDocumentsEvent;
                    this.m_newArrivalWindow.AutoCloseWindowEvent -= this.autoCloseWindowEventHandler;
                    this.m_newArrivalWindow.Closed -= this.windowClosedEventhandler;

                    // With the field null, the next show call creates a fresh window through
                    // prepareNewArrivalWindow.
                    this.m_newArrivalWindow = null;
                }

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }

        }

        private void prepareNotifyFailedWindow()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                // The failed window reports closing through its own WindowClosedEvent, which goes
                // to the same handler as the new-arrival window.
                this.m_newArrivalNotifyFailedWindow = new CDtNewArrivalFailedNotificationWindow();
                this.m_newArrivalNotifyFailedWindow.WindowClosedEvent += this.windowClosedEventhandler;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void disposeNotifyFailedWindow()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
                // There is no null check here; disposeWindow calls this only when the field is
                // non-null.
                this.m_newArrivalNotifyFailedWindow.Content = null;
                // Content and the list box reference are cleared before the handler is detached
                // and the field is set to null.
                this.m_newArrivalNotifyFailedWindow.newDocListBox = null;
                this.m_newArrivalNotifyFailedWindow.WindowClosedEvent -= this.windowClosedEventhandler;
                this.m_newArrivalNotifyFailedWindow = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #region イベントハンドラ
        /// <summary>
        /// XML Write Failedメッセージウィンドウを表示
        /// </summary>
        private static void showXMLWriteAccessFailedMessage()
        {
            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0031", "TDM600008");
        }

        private void notifyWindowFolderSelectedEvent(object sender, CDtClearNewArrivalEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
                // A null argument or null folder data does nothing; MyTray folders open the
                // working-folder view, and any other folder type opens the browser with true as
                // the second argument.
                if (e != null && e.FolderData != null)
                {
                    if(e.FolderData.FolderType == DtNewArrivalFolderTypes.MyTray)
	                {
                        CDtTaskTrayUtility.RunBrowserWorkingFolder(e.FolderData.FolderPath); 
                    }else
	                {
                        CDtTaskTrayUtility.RunBrowser(e.FolderData.FolderPath, true);
                    }
                }
            }
            catch (System.IO.IOException ex) //Process.StartでWindowAPIを叩く時のI/E
            {
              // Browser launch errors are only logged; the window and the collection stay
              // unchanged.
              CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
              CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.ObjectDisposedException ex)
            {
              CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
              CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void notifyWindowFileSelectedEvent(object sender, CDtClearNewArrivalEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                // Import documents open by their MetaDataPath in the working-folder view; all
                // other documents open by FilePath with false as the second argument.
                if (e != null && e.DocumentData != null)
                {
                    if (e.DocumentData.DocumentType == DtNewArrivalDocumentTypes.ImportDocument)
                    {
                        // Importファイルはworking folderを開く
                        CDtTaskTrayUtility.RunBrowserWorkingFolder(e.DocumentData.MetaDataPath);
                    }
                    else
                    {
                        CDtTaskTrayUtility.RunBrowser(e.DocumentData.FilePath, false);
                    }
                }
            }
            catch (System.IO.IOException ex) //Process.StartでWindowAPIを叩く時のI/E
            {
              CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
              CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.ObjectDisposedException ex)
            {
              CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
              CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void notifyWindowConfirmDocumentEvent(object sender, CDtClearNewArrivalEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                if (e != null && e.DocumentDataList != null)
                {
                    // Import documents and documents with a null FilePath are left out of the
                    // confirm request. The request is queued even if the list ends up empty.
                    List<string> filePathList = new List<string>();
                    //indogCLLのみの項目は無条件で返り値Make False
                    //右クリック2件以上フォルダ展開
                    foreach (CDtNewArrivalDocumentData docData in e.DocumentDataList)
                    {
                        // Filepathがindogのドキュメントを呼ぶとindog.exeが起動するので、indogドキュメントはスキップ
                        if (docData.DocumentType == DtNewArrivalDocumentTypes.ImportDocument &&
                            docData.DocumentType == DtNewArrivalDocumentTypes.ImportDocument)
                        {
                            continue;
                        }

                        if (docData.FilePath != null)
                        {
                            filePathList.Add(docData.FilePath);
                        }
                    }

                    // Confirmation is queued to CDtNewArrivalDataManager; the collection is not
                    // changed here.
                    CDtNewArrivalUpdateQueueData newArrivalUpdateData = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.CONFIRM_INCOMING_DOCUMENT, filePathList);
                    CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateData);
                }
            }
            catch (System.IO.IOException ex)
            {
              CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
              CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.ObjectDisposedException ex)
            {
              CDtDefines.Logger.LogErrorException(ex);
            }finally {
              CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void notifyWindowConfirmDocumentsEvent(object sender, CDtClearNewArrivalEventArgs e)
        {
           try
           {
              CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

              // Same filtering as notifyWindowConfirmDocumentEvent, but the documents come from
              // all children of a single folder.
              if (e != null && e.FolderData != null)
              {
                List<string> filePathList = new List<string>();
                //indogCLLのみの項目は無条件で返り値Make False
                //右クリック2件以上フォルダ展開
                foreach (CDtNewArrivalDocumentData docData in e.FolderData.Children)
                {
                  // Filepathがindogのドキュメントを呼ぶとindog.exeが起動するので、indogドキュメントはスキップ
                  if (docData.DocumentType == DtNewArrivalDocumentTypes.ImportDocument &&
                      docData.DocumentType == DtNewArrivalDocumentTypes.ImportDocument)
                  {
                    continue;
                  }

                  if (docData.FilePath != null)
                  {
                    filePathList.Add(docData.FilePath);
                  }
                }

                // A folder whose children are all skipped still queues a request with an empty
                // list.
                CDtNewArrivalUpdateQueueData newArrivalUpdateData = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.CONFIRM_INCOMING_DOCUMENT, filePathList);
                CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateData);

              }
           }
           catch (System.IO.IOException ex)
           {
             CDtDefines.Logger.LogErrorException(ex);
           }
           catch (System.ComponentModel.Win32Exception ex)
           {
             CDtDefines.Logger.LogErrorException(ex);
           }
           catch (System.ObjectDisposedException ex)
           {
             CDtDefines.Logger.LogErrorException(ex);
           }
           finally
           {
             CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
           }
        }

        private void windowClosedEventhandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                // A null sender ends the handler early, but the finally block still resets
                // m_isShowSystemSetting.
                if (sender == null)
                {
                    return;
                }

                // References are cleared first, so any show call made below builds a new window
                // instead of reusing a closed one.
                disposeWindow(sender);

                // スクリーンセーバー起動中はNewArrivalエラーウィンドウは削除するのみにしておく
                if ((sender.GetType().Equals(typeof(CDtNewArrivalWindow))) && m_listNewDocFailed != null)
                {
                    // スクリーンセーバー起動中は表示処理を実施しない
                    if (!CDtTaskTrayUtility.IsScreenSaverRunning())
                    {
                        // After the new-arrival window closes, pending failures are shown;
                        // showFailedWindow ignores an empty list.
                        this.showFailedWindow();
                    }
                    else
                    {
                        // NewArrivalWindowを閉じた際に新着がかかってnewDocListDirtyを立ててしまった場合、falseにして通知ウィンドウを閉じる
                        if (NotifyNewArrivalCompletedEvent != null)
                        {
                            // 処理完了イベントを通知する。
                            NotifyNewArrivalCompletedEvent(this, EventArgs.Empty);
                        }
                    }
                }

                if (sender.GetType().Equals(typeof(CDtNewArrivalFailedNotificationWindow)))
                {
                    if (m_listNewDocFailed != null)
                    {
                        // This empties the caller's list instance, which is also the DataContext
                        // of the closed window.
                        m_listNewDocFailed.Clear();
                    }

                    // 音設定
                    CDtNotificationSoundData soundData = null;
                    // This sound data is built from the cached path m_soundFilePathForNewArrival,
                    // refreshed by SetSettingInfo and UpdateSetting, and not from the live setting
                    // used by PrepareSoundDataNewArrival.
                    if (CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalWithSound)
                    {
                        soundData = new CDtNotificationSoundData();
                        if (!CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundNewArrival)
                        {
                            soundData.SoundFilePath = m_soundFilePathForNewArrival;
                        }
                        soundData.PlayDefault = CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundNewArrival;
                        soundData.NotificationType = DtNotificationType.NEWARRIVAL;
                        soundData.PlayTime = this.SoundPlayTime;
                    }

                    // スクリーンセーバー起動中は表示処理を実施しない　かつ　失敗ドキュメントウィンドウが閉じられたとき(ユーザーによる閉塞でなければ)
                    if (((!this.m_isUserClose) && (!CDtTaskTrayUtility.IsScreenSaverRunning())))
                    {

                        // システム設定が開いている状態でNewArrival通知があったらウィンドウを開かない。
                        if (this.m_isShowSystemSetting == false)
                        {
                            // Skipped when CloseWindow closed the failed window, since that sets
                            // m_isShowSystemSetting to true before closing.
                            showNewArrivalWindow();
                        }

                        // The owed sound plays only when ExecuteNotify flagged it and it has not
                        // already played; a locked session suppresses it.
                        if (this.m_isPlaySoundFailedWindowClosed && soundData != null)
                        {
                            // セッションロックがかかっている場合は通知音を再生しない。
                            if (!this.m_isSessionLock)
                            {
                                this.PlayNotificationSound(soundData);
                            }
                        }
                        // The flag is cleared whether the sound played or not, so one notification
                        // plays at most once.
                        this.m_isPlaySoundFailedWindowClosed = false;
                    }
                    else
                    {
                        // なんらかの情報を取得時に新着がかかってnewDocListDirtyを立ててしまった場合、falseにして通知ウィンドウを閉じる
                        if (NotifyNewArrivalCompletedEvent != null)
                        {
                            // 処理完了イベントを通知する。
                            NotifyNewArrivalCompletedEvent(this, EventArgs.Empty);
                        }
                    }
                    // 再表示されない可能性があるのでフラグリセット
                    this.m_isNeedDisplayNewArrival = false;
                }
            }
            catch (System.InvalidOperationException ex)
            {
                // NewArrivalWindowを閉じた際に新着がかかってnewDocListDirtyを立ててしまった場合、falseにして通知ウィンドウを閉じる
                if (NotifyNewArrivalCompletedEvent != null)
                {
                    // 処理完了イベントを通知する。
                    NotifyNewArrivalCompletedEvent(this, EventArgs.Empty);
                }

                // The completion event is raised before logging, so subscribers learn that
                // processing ended even on this failure.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                //処理が終わったらシステム設定オープンフラグ初期化
                this.m_isShowSystemSetting = false;

                // The system-setting flag above is reset on every exit path, so it affects only
                // one close.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void disposeWindow(object sender)
        {
            // Types are matched exactly with GetType, so a sender of a derived type would match
            // neither branch.
            if (sender.GetType().Equals(typeof(CDtNewArrivalWindow)) && this.m_newArrivalWindow != null)
            {
                this.disposeNewArrivalWindow();
                // The sound stops when the new-arrival window goes away, even if playback has time
                // left.
                this.stopNotificationSound();
            }

            if (sender.GetType().Equals(typeof(CDtNewArrivalFailedNotificationWindow)) && this.m_newArrivalNotifyFailedWindow != null)
            {
                this.disposeNotifyFailedWindow();
            }
        }

        private void autoCloseWindowEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                // Marking the close as user-initiated means a later failed-window close raises the
                // completion event instead of reopening this window, until a show call resets the
                // flag.
                this.m_isUserClose = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ゴミ回収時間になった場合の実行処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        private void cleanUpTimerTickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);

                // GC.Collect with no arguments forces an immediate collection of all generations
                // on the timer's thread.
                GC.Collect();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        #region IDisposable メンバ

        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed after disposal, following the standard IDisposable
            // pattern.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ディスポース
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name,
                                                "disposing=[{0}] m_isDisposed=[{1}]", disposing, m_isDisposed);

                // Repeated calls do nothing once m_isDisposed is set, and only the disposing path
                // releases anything.
                if (!this.m_isDisposed)
                {
                    if (disposing)
                    {
                        //デリゲート解除
                        if (this.m_newArrivalWindow != null)
                        {
                            this.m_newArrivalWindow = null;
                        }

                        if(this.m_newArrivalNotifyFailedWindow != null)
                        {
                            // The failed window's close callback is detached, so closing it later
                            // does not reach this manager.
                            this.m_newArrivalNotifyFailedWindow.WindowClosedEvent -= this.windowClosedEventhandler;
                            this.m_newArrivalNotifyFailedWindow = null;
                        }

                        if (m_cleanUpTimer != null)
                        {
                            // With the Tick handler detached, later timer ticks no longer call
                            // GC.Collect.
                            this.m_cleanUpTimer.Tick -= this.cleanUpTimerTickEventHandler;
                        }

                        // The flag is set only on the disposing path, so a call with disposing
                        // false leaves a later Dispose(true) still able to run.
                        this.m_isDisposed = true;                  
                    }                    
                }   
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name,
                                              "m_isDisposed=[{0}]", m_isDisposed);
            }
        }

        #endregion

    }

}
