using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Gadget;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ジョブ終了・ファクス受信を知らせる通知ウィンドウ
    /// </summary>
    /// <remarks>
    /// Shown at the bottom right of the work area without taking the focus. It fades out after a few seconds,
    /// or closes when clicked. With IsSoundOn (fax reception) it plays the fax notification sound that the
    /// printer monitor settings choose.
    /// </remarks>
    public partial class CDtJobNotificationWindow : Window
    {
        #region 定数・メンバ変数

        /// <summary>表示しておく秒数</summary>
        private const double DISPLAY_SECONDS = 10;

        /// <summary>フェードアウトの秒数</summary>
        private const double FADE_SECONDS = 0.5;

        /// <summary>作業領域の端からの間隔</summary>
        private const double MARGIN = 5;

        /// <summary>サウンドの再生者名</summary>
        private const string SOUND_OWNER = "Selnevel.elroVo.TaskTray.PrinterMonitor.Notification";

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("TPM");

        /// <summary>表示時間のタイマー</summary>
        private DispatcherTimer m_displayTimer;

        /// <summary>閉じる処理中か</summary>
        private bool m_isClosing;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtJobNotificationWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 表示するときに通知音を鳴らすか
        /// </summary>
        public bool IsSoundOn { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 作業領域の右下に表示し、表示時間のタイマーを始める
        /// </summary>
        public void ShowWindow()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "IsSoundOn=[{0}]", IsSoundOn);
            try
            {
                Show();
                UpdateLayout();

                Rect workArea = SystemParameters.WorkArea;
                Left = workArea.Right - ActualWidth - MARGIN;
                Top = workArea.Bottom - ActualHeight - MARGIN;

                if (IsSoundOn)
                {
                    playSound();
                }

                m_displayTimer = new DispatcherTimer();
                m_displayTimer.Interval = TimeSpan.FromSeconds(DISPLAY_SECONDS);
                m_displayTimer.Tick += displayTimerTickEventHandler;
                m_displayTimer.Start();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// すぐに閉じる（次の通知に置き換えるとき）
        /// </summary>
        public void ExplicitClose()
        {
            stopTimer();
            m_isClosing = true;
            Close();
        }

        /// <summary>
        /// ファクス受信の通知音を設定に従って鳴らす
        /// </summary>
        private static void playSound()
        {
            CDtPrinterMonitorInfo monitorInfo = CDtSystemSetting.GetInstance().PrinterMonitorInfo;
            if (monitorInfo == null || !monitorInfo.IsNotifyFaxRecieveBySound)
            {
                return;
            }

            if (monitorInfo.UseDefaultSound || !File.Exists(monitorInfo.SoundFilePath))
            {
                // A sound file that has gone missing falls back to the default sound.
                CDtSoundPlayer.PlayDefault();
                return;
            }

            try
            {
                CDtSoundPlayer soundPlayer = CDtSoundPlayer.Instance;
                soundPlayer.FilePath = monitorInfo.SoundFilePath;
                // The setting is in seconds and the player takes milliseconds.
                soundPlayer.PlayTime = CDtSystemSetting.GetInstance().NotificationTime * 1000;
                soundPlayer.Play(SOUND_OWNER);
            }
            catch (InvalidOperationException ex)
            {
                // A file that is not a playable wave file is only logged.
                s_logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// タイマーを止める
        /// </summary>
        private void stopTimer()
        {
            if (m_displayTimer != null)
            {
                m_displayTimer.Stop();
                m_displayTimer.Tick -= displayTimerTickEventHandler;
                m_displayTimer = null;
            }
        }

        /// <summary>
        /// フェードアウトして閉じる
        /// </summary>
        private void fadeOutAndClose()
        {
            if (m_isClosing)
            {
                return;
            }
            m_isClosing = true;
            stopTimer();

            DoubleAnimation animation = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(FADE_SECONDS)));
            animation.Completed += (sender, e) => Close();
            BeginAnimation(OpacityProperty, animation);
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 表示時間が過ぎたら閉じる
        /// </summary>
        private void displayTimerTickEventHandler(object sender, EventArgs e)
        {
            fadeOutAndClose();
        }

        /// <summary>
        /// クリックされたら閉じる
        /// </summary>
        private void windowMouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            fadeOutAndClose();
        }

        /// <summary>
        /// 閉じたら通知音とタイマーを止める
        /// </summary>
        private void windowClosedEventHandler(object sender, EventArgs e)
        {
            stopTimer();
            CDtSoundPlayer.Instance.Stop(SOUND_OWNER);
        }

        #endregion
    }
}
