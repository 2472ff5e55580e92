/*
 * Shows a notification window listing failed folders, held as a List of
 * CDtNewFolderNotificationItem in DataContext, and closes it after a ten-second DispatcherTimer.
 * ShowWindow places the window at the remembered bounds if they still overlap a screen, and
 * otherwise at the bottom-right of the work area. It then sets the message from the folder types
 * in the list, shows the window and starts the timer. The timer pauses while the mouse is over the
 * window or while the remove confirmation is open. Removing an item enqueues a stop-monitoring
 * request, and the window closes when none remain. Moves and resizes store the bounds in the
 * shared CDtNotificationWindowLocation, and closing releases the timer and raises
 * WindowClosedEvent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Threading;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor {
    /// <summary>
    /// CDtNewArrivalFailedNotificationWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtNewArrivalFailedNotificationWindow : Window {
        #region メンバ変数

        /// <summary>
        /// ウィンドウ表示タイマー
        /// </summary>
        DispatcherTimer m_visibleTimer;

        /// <summary>
        /// ウィンドウ表示タイマーの Tick イベントハンドラ
        /// </summary>
        EventHandler m_visibleTimerTick;

        /// <summary>
        /// 表示時間（秒）
        /// </summary>
        private double m_displayTime = 10;

        /// <summary>
        /// 新着ドキュメント通知リソース
        /// </summary>
        private CDtNewDocumentArrivalIconResource m_newArrivalResource;

        /// <summary>
        /// 確認ダイアログ表示中フラグ
        /// </summary>
        private bool m_isConfirmDialogShowing;

        /// <summary>
        /// 通知表示枠の左上座標を保持変数
        /// </summary>
        private double m_windowLocationLeft;

        /// <summary>
        /// 通知表示枠の左上座標を保持変数
        /// </summary>
        private double m_windowLocationTop;

        /// <summary>
        /// 通知表示枠の高さを保持する変数を追加
        /// </summary>
        private double m_windowLocationHeight;

        /// <summary>
        /// 通知表示枠の幅を保持する変数を追加
        /// </summary>
        private double m_windowLocationWidth;

        /// <summary>
        /// ウィンドウサイズの初期値：縦
        /// </summary>
        private double m_defaultWindowLocationHeight = 255;

        /// <summary>
        /// ウィンドウサイズの初期値：横
        /// </summary>
        private double m_defaultWindowLocationWidth = 360;
        #endregion

        #region イベント

        /// <summary>
        /// ウィンドウ閉じにより発火するイベント
        /// </summary>
        public event EventHandler WindowClosedEvent;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtNewArrivalFailedNotificationWindow() {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodBase.GetCurrentMethod().Name);

                // Initialize runs after InitializeComponent, so the timer and the Topmost setting
                // are applied to the loaded window.
                this.InitializeComponent();

                // 初期化
                this.Initialize();

                // The resource is used here only so the remove handler can log its RemoveMessage.
                // The dialog text itself comes from message MG_TDM_0034.
                this.m_newArrivalResource = new CDtNewDocumentArrivalIconResource();
            } finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize() {
            // Creates the auto-close timer in a stopped state with an interval of m_displayTime
            // seconds (10 by default), so it fires ten seconds after visibleTimerStart. The
            // handler delegate is kept in a field so that windowClosedEventHandler can detach the
            // same instance.
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodBase.GetCurrentMethod().Name);

                // 確認ダイアログ表示中フラグ
                this.m_isConfirmDialogShowing = false;

                // ウィンドウ表示タイマーのインスタンス生成
                this.m_visibleTimer = new DispatcherTimer();

                // Tick イベントハンドラ生成
                this.m_visibleTimerTick = new EventHandler(timerTickEventHandler);

                // Timerの処理間隔を設定
                this.m_visibleTimer.Interval = TimeSpan.FromSeconds(this.m_displayTime);

                // Tick イベントハンドラの追加
                this.m_visibleTimer.Tick += this.m_visibleTimerTick;

                // ウィンドウの前面表示の有無を設定から取得
                this.Topmost = CDtSettigInfoHandler.TaskTraySetting.IsWindowAlwaysTopmost;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 新着ドキュメント通知画面(Failed)を前面に表示する
        /// </summary>
        public void ShowWindow() {
            // The position is applied before Show so the window appears at its final place. Any
            // running timer is stopped first, so the countdown restarts from zero when it is
            // started again at the end.
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                   + MethodBase.GetCurrentMethod().Name);

                // Logs how many items the list box holds before the message text is rebuilt below.
                CDtDefines.Logger.LogComment(65535u, "ShowWindow(Failed) ItemCount=[{0}]", newDocListBox.Items.Count);

                // ウィンドウを表示
                this.Visibility = Visibility.Visible;

                // ウィンドウの表示
                this.SetDefaultDisplayLocation();

                // ウィンドウ消去用のタイマーを停止
                this.visibleTimerStop();

                // 通信失敗業務リストに格納されているデータを取得
                List<CDtNewFolderNotificationItem> list = this.DataContext as List<CDtNewFolderNotificationItem>;

                // 監視フォルダエラーあり
                bool isMonitoringFolderError = false;

                // 設定フォルダエラーあり
                bool isSettingFolderError = false;

                // 通知メッセージを作成のため、エラーの区分を判断
                foreach (CDtNewFolderNotificationItem item in list) {
                    // ShowWindow expects DataContext to hold the list of items before it is
                    // called. Any NormalSettingFolder item sets the first flag and any
                    // SeitonFaxSettingFolder item sets the second; other folder types set neither.
                    if (item.FolderType.Equals(DtNewArrivalFolderIconTypes.NormalSettingFolder)) {
                        isMonitoringFolderError = true;
                    }

                    if (item.FolderType.Equals(DtNewArrivalFolderIconTypes.SeitonFaxSettingFolder)) {
                        isSettingFolderError = true;
                    }
                }

                // 設定判定を行い、メッセージを整える
                if (isMonitoringFolderError && isSettingFolderError) {
                    // 設定フォルダと監視フォルダ双方にエラーがある場合
                    this.m_textBlock.Text = (string)Application.Current.FindResource("GL_TDM_0007_0006") + Environment.NewLine;
                    // Each branch sets a first line chosen by the flags and then appends the same
                    // GL_TDM_0007_0003 line. When neither flag is set, m_textBlock keeps its
                    // previous text.
                    this.m_textBlock.Text += (string)Application.Current.FindResource("GL_TDM_0007_0003");

                } else if (isMonitoringFolderError) {
                    // 監視フォルダにエラーがある場合
                    this.m_textBlock.Text = (string)Application.Current.FindResource("GL_TDM_0007_0002") + Environment.NewLine;
                    this.m_textBlock.Text += (string)Application.Current.FindResource("GL_TDM_0007_0003");

                } else if (isSettingFolderError) {
                    // 設定フォルダにエラーがある場合
                    this.m_textBlock.Text = (string)Application.Current.FindResource("GL_TDM_0007_0005") + Environment.NewLine;
                    this.m_textBlock.Text += (string)Application.Current.FindResource("GL_TDM_0007_0003");
                }

                // ウィンドウを表示
                this.Show();

                // While a remove confirmation is open, the timer is left stopped so the window
                // does not close under the dialog. The remove handler restarts the timer
                // afterwards.
                if (!this.m_isConfirmDialogShowing) {
                    // ウィンドウ消去用のタイマーを開始
                    this.visibleTimerStart();
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 通知ウィンドウの初期位置設定
        /// </summary>
        public void SetDefaultDisplayLocation() {
            // When the stored bounds no longer overlap any screen, the default bottom-right
            // location is computed, written back to the shared instance and applied. Otherwise the
            // stored bounds are copied into the fields and applied, so every notification window
            // opens where the last one was left.
            if (!confirmWindowLocation()) {
                CDtWindowLocation location = getDefaultWindowLocation();
                CDtNotificationWindowLocation.GetInstance().SetLocation(location);

                this.Top = location.Top;
                this.Left = location.Left;
                this.Height = location.Height;
                this.Width = location.Width;
            } else {
                CDtWindowLocation location = CDtNotificationWindowLocation.GetInstance().GetLocation();
                this.m_windowLocationTop = location.Top;
                this.m_windowLocationLeft = location.Left;
                this.m_windowLocationHeight = location.Height;
                this.m_windowLocationWidth = location.Width;
                this.Left = location.Left;
                this.Top = location.Top;
                this.Height = location.Height;
                this.Width = location.Width;
            }
        }

        /// <summary>
        /// 通知ウィンドウの表示位置を保持する
        /// </summary>
        private void setDisplayLocation() {

            // Called from the location-changed and size-changed handlers, so the shared
            // CDtNotificationWindowLocation holds the bounds after the last move or resize.
            this.m_windowLocationLeft = this.Left;
            this.m_windowLocationTop = this.Top;
            this.m_windowLocationHeight = this.Height;
            this.m_windowLocationWidth = this.Width;

            CDtWindowLocation location = new CDtWindowLocation();
            location.Top = this.m_windowLocationTop;
            location.Left = this.m_windowLocationLeft;
            location.Height = this.m_windowLocationHeight;
            location.Width = this.m_windowLocationWidth;

            CDtNotificationWindowLocation.GetInstance().SetLocation(location);
        }

        /// <summary>
        /// 削除ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベントデータを格納している</param>
        private void removeButtonClickEventHandler(object sender, RoutedEventArgs e) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                 + MethodBase.GetCurrentMethod().Name);

                // The clicked button's DataContext is the list item the button belongs to. A click
                // whose DataContext is not a CDtNewFolderNotificationItem does nothing.
                CDtNewFolderNotificationItem selectedItem = (sender as Button).DataContext as CDtNewFolderNotificationItem;
                if (selectedItem != null) {
                    CDtDefines.Logger.LogComment(65535u, "removeButtonClickEvent selectedItem=[{0}]", selectedItem.ToString());

                    // The flag stops mouseLeftEventHandler and ShowWindow from restarting the
                    // timer while the modal dialog is open. It is cleared at the end whichever
                    // answer was given.
                    this.m_isConfirmDialogShowing = true;
                    // ウィンドウ消去用のタイマーを停止
                    this.visibleTimerStop();

                    // 確認ダイアログを表示
                    CDtDefines.Logger.LogComment(65535u, "Question Message[{0}] ", this.m_newArrivalResource.RemoveMessage);

                    CDtMessageBoxResultData resultData = CDtMessageBoxHelper.ShowMessageBox(this, CDtMessageBoxHelper.GetMessageData("MG_TDM_0034"));

                    CDtDefines.Logger.LogComment(65535u, "Result=[{0}]", resultData.MessageResult.ToString());

                    if (DtMessageResult.Yes.Equals(resultData.MessageResult)) {
                        // はいボタンが押下された場合
                        CDtNewArrivalUpdateQueueData data = new CDtNewArrivalUpdateQueueData(Selnevel.elroVo.Browser.Common.DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring, selectedItem.FolderPath);
                        // Yes enqueues an UnsetFolderMonitoring request for the item's folder
                        // path. The (type, folder path) constructor marks the request as a
                        // MonitoringFolder entry.
                        CDtNewArrivalDataManager.Instance.Enqueue(data);

                        List<CDtNewFolderNotificationItem> list = this.DataContext as List<CDtNewFolderNotificationItem>;
                        // 選択された項目をリストから削除する。見つからない場合はフォルダパスが一致する項目を削除する
                        if (!list.Remove(selectedItem)) {
                            // This is the fallback when Remove finds no equal item. The loop scans
                            // every entry and keeps the index of the last one whose FolderPath
                            // matches, so with matches at indexes 1 and 3 only index 3 is removed;
                            // with no match nothing is removed.
                            int targetIndex = 0;
                            int removeIndex = 0;
                            bool isFind = false;
                            foreach (CDtNewFolderNotificationItem notificationWindowItem in list) {
                                if (notificationWindowItem.FolderPath.Equals(selectedItem.FolderPath, StringComparison.CurrentCulture)) {
                                    removeIndex = targetIndex;
                                    isFind = true;
                                }

                                targetIndex++;
                            }
                            if (isFind == true) {
                                // 削除する対象がリストに見つかった場合のみ削除する
                                list.RemoveAt(removeIndex);
                            }
                        }

                        // NotificationWindowのListBoxを再描画するためにDataContentをnull
                        this.DataContext = null;
                        // The list is the same instance, so DataContext is first set to null to
                        // make the binding see a change and rebuild the list box.
                        this.DataContext = list;

                        CDtDefines.Logger.LogComment(65535u, "ListFailedCount=[{0}]", list.Count);

                        // An empty list stops the timer and closes the window at once. Otherwise
                        // the ten-second countdown starts again, as it also does when the user
                        // answers No.
                        if (list.Count == 0) {
                            // 通知が0件の場合は閉じる。
                            this.visibleTimerStop();
                            this.Close();
                        } else {
                            // ウィンドウ消去用のタイマーを開始
                            this.visibleTimerStart();
                        }
                    } else {
                        // ウィンドウ消去用のタイマーを開始
                        this.visibleTimerStart();
                    }
                    this.m_isConfirmDialogShowing = false;
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                           + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 通知ウィンドウを非表示にする為のタイマーを開始
        /// </summary>
        private void visibleTimerStart() {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);

                // The timer is not started while the pointer is over the window, so a notification
                // the user is hovering stays open. Once windowClosedEventHandler has cleared
                // m_visibleTimer, this method does nothing.
                if ((this.IsMouseOver == false) && (this.m_visibleTimer != null)) {
                    this.m_visibleTimer.Start();
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 通知ウィンドウを非表示にする為のタイマーを停止
        /// </summary>
        private void visibleTimerStop() {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);

                // Stop is called only on a running timer, and the null check makes this a no-op
                // after the window has closed.
                if ((this.m_visibleTimer != null) && (this.m_visibleTimer.IsEnabled)) {
                    this.m_visibleTimer.Stop();
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ウィンドウ表示タイマーの Tick イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントアグレス</param>
        private void timerTickEventHandler(object sender, EventArgs e) {
            // The timer is stopped before closing because a DispatcherTimer keeps ticking once
            // every interval until it is stopped.
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);

                //---------------------------
                // ウィンドウを閉じる
                //---------------------------

                // ウィンドウ消去用のタイマーを停止
                this.visibleTimerStop();

                // ウィンドウを閉じる
                this.closeWindow();
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ウィンドウ領域を閉じる
        /// </summary>
        private void closeWindow() {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);

                // 最前面に表示されていたウィンドウを閉じる
                this.Close();
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 通知ウィンドウの終了処理をおこなう
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントアグレス</param>
        private void windowClosedEventHandler(object sender, EventArgs e) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);

                // Tick イベントハンドラの削除
                if (this.m_visibleTimer != null) {
                    // Removing the same delegate instance that Initialize added detaches the
                    // handler. The fields are then cleared, so later start or stop calls fall
                    // through their null checks.
                    this.m_visibleTimer.Tick -= this.m_visibleTimerTick;
                }

                // オブジェクト破棄
                this.m_visibleTimer = null;

                // Tick イベントハンドラの破棄
                this.m_visibleTimerTick = null;

                // ウインドウのクローズイベントの通知
                if (this.WindowClosedEvent != null) {
                    // Listeners are notified only after the timer is released, with this window as
                    // the sender.
                    this.WindowClosedEvent(this, EventArgs.Empty);
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                          + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ウインドウの位置を変更したら発火する
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントアグレス</param>
        private void windowLocationChanged(object sender, EventArgs e) {
            //ユーザーが通知ウィンドウを移動した場合に、移動させた場所を記憶しておく
            this.setDisplayLocation();
        }

        /// <summary>
        /// 最小化ボタンを押せないように操作する
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントアグレス</param>
        private void windowSourceInitializedEventHandler(object sender, EventArgs e) {
            // 最小化ボタンで操作できないようにする
            Selnevel.elroVo.Browser.Common.CDtBrowserUtility.DisableMinimizeButton(this);
        }

        /// <summary>
        /// 通知ウインドウのサイズを変更した場合に発火する
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントアグレス</param>
        private void windowSizeChangedEventHandler(object sender, SizeChangedEventArgs e) {
            //ユーザーが通知ウィンドウのサイズを変更した場合に、変更後の位置とサイズを記憶しておく
            this.setDisplayLocation();
        }

        /// <summary>
        /// マウスがウィンドウに入った時のイベント処理
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントアグレス</param>
        private void mouseEnteredEventHandler(object sender, System.Windows.Input.MouseEventArgs e) {
            // ウィンドウ消去用のタイマーを停止
            this.visibleTimerStop();
        }

        /// <summary>
        /// 　マウスがウィンドウから出たときのイベント処理
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントアグレス</param>
        private void mouseLeftEventHandler(object sender, System.Windows.Input.MouseEventArgs e) {
            // 確認ダイアログを表示していない状態の場合は、タイマを開始する。
            if (this.m_isConfirmDialogShowing == false) {
                // Leaving restarts the full ten-second interval rather than resuming the earlier
                // countdown, because the timer was stopped on entry.
                this.visibleTimerStart();
            }
        }

        /// <summary>
        /// 保持しているウィンドウ位置がいずれかの画面内にあるか確認する
        /// </summary>
        private static bool confirmWindowLocation() {
            // The stored rectangle counts as visible when it overlaps some screen's working area
            // by at least 10 pixels on each axis. Example: with a screen at X=0 and Width 1920, a
            // stored Left of 1900 and Width of 360 give a right edge of 2260 ≥ 10 and a left edge
            // of 1900 ≤ 1910, so the horizontal test passes; a Left of 1915 would fail it.
            CDtWindowLocation wl = CDtNotificationWindowLocation.GetInstance().GetLocation();
            Double wTop = wl.Top;
            Double wLeft = wl.Left;
            Double wBottom = wl.Top + wl.Height;
            Double wRight = wl.Left + wl.Width;

            // If reading AllScreens throws CDtScreenException, the error is logged and the empty
            // list remains. The method then returns false and the default location is used.
            IList<CDtScreen> allScreens = new List<CDtScreen>();
            try {
                allScreens = CDtScreen.AllScreens;
            } catch (CDtScreenException exception) {
                CDtDefines.Logger.LogErrorException(exception);
                CDtDefines.Logger.LogError("LastWin32Error:{0}", exception.LastWin32Error);
            }

            bool isBoanByDisplay = false;
            for (int index = 0; index < allScreens.Count; index++) {
                // スクリーンのディスプレイの右端
                if (allScreens[index].WorkingArea.X + 10 <= wRight) {
                    // スクリーンのディスプレイの左端
                    if (wLeft <= allScreens[index].WorkingArea.X + allScreens[index].WorkingArea.Width - 10) {
                        // スクリーンのディスプレイの下端以上
                        if (allScreens[index].WorkingArea.Y + 10 <= wBottom) {
                            // スクリーンのディスプレイの上端以下
                            if (wTop <= allScreens[index].WorkingArea.Y + allScreens[index].WorkingArea.Height - 10) {
                                isBoanByDisplay = true;
                                break;
                            }
                        }
                    }
                }
            }

            return isBoanByDisplay;
        }

        /// <summary>
        /// デフォルト位置を設定する
        /// </summary>
        private CDtWindowLocation getDefaultWindowLocation() {
            CDtWindowLocation defaultLocation = new CDtWindowLocation();

            // デフォルトで表示する画面位置を設定
            // Note： 画面下、画面右
            Rect workingArea = SystemParameters.WorkArea;
            // SystemParameters.WorkArea is the primary display's work area minus the taskbar.
            // Example: with Bottom 1040, Right 1920 and a zero border, Top = 1040 - 255 - 0 - 5 =
            // 780 and Left = 1920 - 360 - 0 - 5 = 1555. That gives a 360 by 255 window 5 pixels
            // from the bottom-right corner.
            defaultLocation.Top = (workingArea.Bottom - this.m_defaultWindowLocationHeight)
                    - this.BorderThickness.Bottom - 5;

            defaultLocation.Left = (workingArea.Right - this.m_defaultWindowLocationWidth)
                        - this.BorderThickness.Right - 5;
            defaultLocation.Height = this.m_defaultWindowLocationHeight;
            defaultLocation.Width = this.m_defaultWindowLocationWidth;
            return defaultLocation;
        }
        #endregion
    }
}
