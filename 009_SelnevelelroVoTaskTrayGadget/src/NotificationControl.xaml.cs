/*
 * Notification panel that lives in the main window's stackPanelNotification and removes itself
 * from there when it closes. Show fills in the message lines, makes the panel visible and, unless
 * it was built for manual close, restarts a display timer. When the timer ticks, the panel either
 * switches to ProcessingMessage or fades out over half a second before removing itself.
 * StartProcessing and EndProcessing let a running task keep the panel up after the shown message
 * has timed out. An optional sound is played through CDtSoundPlayer and stopped on close or on a
 * mouse press.
 */
#region Using Directives

using System;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Utility;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Threading;

#endregion


namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// Interaction logic for NotificationControl.xaml
    /// </summary>
   public partial class NotificationControl : UserControl, IComponentConnector
    {
        /// <summary>
        /// Raised when the guide hyperlink is clicked, with this control as sender and empty event
        /// args.
        /// </summary>
        public event EventHandler GuideClickedEvent;

        #region Private member variables

        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("GDT");

        private const String s_moduleId = "GDT";

        /// <summary>
        /// Stays null for a manually closed panel, so every use of the timer checks for null first.
        /// </summary>
        private DispatcherTimer m_Timer = null;

        private DoubleAnimation m_closeAnimation = null;

        /// <summary>
        /// Kept in a field so the same delegate instance can be attached on each tick and detached
        /// when the fade completes, which stops handlers from piling up over repeated fades.
        /// </summary>
        private EventHandler m_closeCompleted = null;

        /// <summary>
        /// Seconds the message stays up before the auto-close timer fires.
        /// </summary>
        private double m_displayTime = 10;

        private bool m_onDocumentName;
        private bool m_onGuide;

        /// <summary>
        /// Set when a sound starts, so Close and a mouse press know whether there is playback to
        /// stop.
        /// </summary>
        private bool m_onPlayingSound;

        private string m_soundOwner;

        /// <summary>
        /// True from Show until Close or the timer tick; while it is true, StartProcessing and
        /// EndProcessing leave the panel's text and visibility alone.
        /// </summary>
        private bool m_isShowCompleted;
        private bool m_isProcessing;
        private bool m_isManuallyClose;
        private MainWindow m_mainWindow;

        #endregion

        #region Public property

        public bool IsProcessing
        {
            get
            {
                return m_isProcessing;
            }
        }

        public string ProcessingMessage
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        public NotificationControl(MainWindow i_mainWindow, bool i_onDocumentName, bool i_onGuide, bool i_isManuallyClose)
        {
            InitializeComponent();

            m_isManuallyClose = i_isManuallyClose;
            m_mainWindow = i_mainWindow;

            // Manually closed panels get no timer and keep the close button; auto-closing panels
            // hide the button and rely on the timer.
            if (!m_isManuallyClose)
            {
                m_Timer = new DispatcherTimer();
                m_Timer.Interval = TimeSpan.FromSeconds(m_displayTime);
                m_Timer.Tick += new EventHandler(m_TimerTickEventHandler);

                m_closeButton.Visibility = Visibility.Collapsed;
            }

            // Only To is set, so the fade runs from the current opacity down to 0 over 0.5
            // seconds.
            m_closeAnimation = new DoubleAnimation();
            m_closeAnimation.To = 0;
            m_closeAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.5));

            m_closeCompleted = new EventHandler(closeAnimationCompletedEventHandler);

            m_onDocumentName = i_onDocumentName;
            // The optional text blocks are removed from the stack panel, not hidden, and the
            // Contains check guards each removal.
            if (!i_onDocumentName && stackPanelNotificationMessage.Children.Contains(textBlockDocumentName))
            {
                stackPanelNotificationMessage.Children.Remove(textBlockDocumentName);
            }

            m_onGuide = i_onGuide;
            if (!i_onGuide && stackPanelNotificationMessage.Children.Contains(textBlockGuide))
            {
                stackPanelNotificationMessage.Children.Remove(textBlockGuide);
            }
        }

        #endregion


        #region Show, Close method

        public void Show(String i_firstMessage, String i_secondMessage, String i_thirdMessage, bool i_withSound, CDtSoundPlayData i_soundData)
        {
            textBlockMessage.Text = i_firstMessage;
            if (m_onDocumentName)
            {
                textBlockDocumentName.Text = i_secondMessage;
            }

            if (m_onGuide)
            {
                // Inlines.Add appends, so the old guide text is cleared first.
                hyperLinkGuide.Inlines.Clear();
                hyperLinkGuide.Inlines.Add(i_thirdMessage);
            }


            // Opacity and visibility are both reset, so a panel that was faded or hidden earlier
            // shows again at full strength.
            this.Opacity = 1;
            this.Visibility = Visibility.Visible;

            m_isShowCompleted = true;

            // Stopping and starting again restarts the whole interval, so each Show gets a fresh
            // 10 seconds even if a timer was already running.
            if (m_Timer != null)
            {
                if (m_Timer.IsEnabled)
                {
                    m_Timer.Stop();
                    m_Timer.Start();
                }
                else
                {
                    m_Timer.Start();
                }
            }


            // Sound plays only when the flag is set and data is supplied; a missing custom sound
            // file throws from here after the message is already visible.
            if (i_withSound && i_soundData != null)
            {
                playNotificationSound(i_soundData);
            }
        }

        public void Close()
        {
            // Both flags are cleared, returning the control to its idle state before it leaves the
            // main window's panel.
            m_isShowCompleted = false;
            m_isProcessing = false;

            if (m_Timer != null)
            {
                m_Timer.Stop();
            }

            this.Visibility = Visibility.Hidden;
            m_mainWindow.stackPanelNotification.Children.Remove(this);

            if (m_onPlayingSound)
            {
                stopNotificationSound();
            }
        }

        public void StartProcessing()
        {
            m_isProcessing = true;

            // If the shown message has already timed out, the panel is reused to show
            // ProcessingMessage; while that message is still up, it is left untouched.
            if (!m_isShowCompleted)
            {
                this.textBlockMessage.Text = ProcessingMessage;
                this.Opacity = 1;
                this.Visibility = Visibility.Visible;
            }
        }

        public void EndProcessing()
        {
            m_isProcessing = false;

            // Removes the panel only if the shown message has already timed out; otherwise the
            // pending timer tick deals with it.
            if (!m_isShowCompleted)
            {
                this.Visibility = Visibility.Hidden;
                m_mainWindow.stackPanelNotification.Children.Remove(this);
            }
        }

        #endregion

        #region Event handler

        private void closeAnimationCompletedEventHandler(object sender, EventArgs e)
        {
            if (m_closeAnimation != null)
            {
                // Detaching here balances the += in the timer tick, so the next fade raises this
                // handler only once.
                m_closeAnimation.Completed -= m_closeCompleted;
            }


            // Passing null clears the fade so the animation no longer drives Opacity, then the
            // panel is hidden and taken out of the main window.
            this.BeginAnimation(OpacityProperty, null);
            this.Visibility = Visibility.Hidden;

            m_mainWindow.stackPanelNotification.Children.Remove(this);
        }

        private void m_TimerTickEventHandler(object sender, EventArgs e)
        {
            m_isShowCompleted = false;

            // If work is still running when the display time ends, the panel shows the processing
            // message instead of fading; m_isShowCompleted was just cleared, so StartProcessing
            // does update the text.
            if (m_isProcessing)
            {
                StartProcessing();
            }
            else
            {
                if (m_closeAnimation != null)
                {
                    m_closeAnimation.Completed += m_closeCompleted;
                    this.BeginAnimation(OpacityProperty, m_closeAnimation, HandoffBehavior.SnapshotAndReplace);
                }
            }

            // Each Show gets one tick, because the timer is stopped here and restarted only by the
            // next Show.
            if (m_Timer != null)
            {
                m_Timer.Stop();
            }            
        }

        /// <summary>
        /// The close button goes through the main window rather than calling Close directly.
        /// </summary>
        private void closeButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            m_mainWindow.CloseInitialNotification();
        }

        private void mouseDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            if (m_onPlayingSound)
            {
                stopNotificationSound();
            }
        }

        #endregion

        #region Privaet method

        private void playNotificationSound(CDtSoundPlayData i_soundData)
        {
            // Set before the default-sound branch returns, so Close and a mouse press also call
            // stopNotificationSound after a default sound.
            m_onPlayingSound = true;
            if (i_soundData.IsUseDefaultSound)
            {
                CDtSoundPlayer.PlayDefault();

                return;
            }

            // A missing custom file is reported as FileNotFoundException before the player is
            // touched.
            if (!File.Exists(i_soundData.SoundFilePath))
            {
                throw new FileNotFoundException(i_soundData.SoundFilePath + " is not found.");
            }

            try
            {
                // The shared player instance is wrapped in using, so it is disposed when this
                // block ends; the owner is saved in a field for the later Stop call.
                using (CDtSoundPlayer dtSoundPlayer = CDtSoundPlayer.Instance)
                {
                    m_soundOwner = i_soundData.Owner;

                    dtSoundPlayer.FilePath = i_soundData.SoundFilePath;
                    // NotificationTime is multiplied by 1000, so a setting of 5 gives a PlayTime
                    // of 5000.
                    dtSoundPlayer.PlayTime = CDtSystemSetting.GetInstance().NotificationTime * 1000;
                    dtSoundPlayer.Play(m_soundOwner);
                }
            }
            catch (FileNotFoundException ex)
            {
                // A FileNotFoundException from the player, raised after the existence check
                // passed, is logged and rethrown as UnauthorizedAccessException.
                s_logger.LogErrorException(ex);
                throw new UnauthorizedAccessException("Cannot access " + i_soundData.SoundFilePath);
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (TimeoutException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
        }

        private void stopNotificationSound()
        {
            m_onPlayingSound = false;

            // Stop gets the owner saved by playNotificationSound, which is then cleared; the
            // default-sound path does not update that owner.
            using (CDtSoundPlayer dtSoundPlayer = CDtSoundPlayer.Instance)
            {
                if (dtSoundPlayer != null)
                {
                    dtSoundPlayer.Stop(m_soundOwner);
                    m_soundOwner = null;
                }
            }
        }

        #endregion

        private void hyperLinkGuideEventHandler(object sender, RoutedEventArgs e)
        {
            if (GuideClickedEvent != null)
            {
                GuideClickedEvent(this, EventArgs.Empty);
            }
        }
    }
}
