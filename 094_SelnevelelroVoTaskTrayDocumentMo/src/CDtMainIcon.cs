/*
 * Runs the document monitor's notification-area icon. The constructor loads localized labels and
 * two .ico files, builds the right-click menu, and prepares a one-second dispatcher timer that
 * makes the icon blink between its normal and notify images in notify mode. Left presses are
 * counted with a 100 ms Windows Forms timer instead of the NotifyIcon's own click events: one
 * press raises ShowNewDocWindowEvent, and two within the system double-click time launch the
 * browser. Menu items either act directly (browser, help, version dialog) or raise an event for
 * the owner. DisplayNormalMode, DisplayNotifyMode and Exit rely on objects the constructor
 * creates.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Resources;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// Owns the NotifyIcon, both Icon images, the context menu and the double-click timer, and
    /// releases them in Dispose.
    /// </summary>
    public class CDtMainIcon : IDisposable
    {
        /// <summary>
        /// Both icon paths hang off the common application-data directory. An unreadable file makes
        /// setIconImage throw, and the constructor rethrows after logging.
        /// </summary>
        private string MAINICON_NORMAL_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\tasktray_d_monitor.ico";
        private string MAINICON_NOTIFY_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\tasktray_newdocument.ico";
        /// <summary>
        /// WinForms draws a menu item whose text is a single hyphen as a separator line.
        /// </summary>
        private readonly string CONTEXT_MENU_SEPARATOR = "-";

        private CDtMainIconResource m_iconResource;
        private NotifyIcon m_mainIcon;
        private Icon m_iconImageNormal;
        private Icon m_iconImageNotify;
        private ContextMenu m_contextMenu;
        private double m_monitoringTime;
        private System.Windows.Threading.DispatcherTimer m_notifyAnimationTimer;
        /// <summary>
        /// Blink phase: 0 means the next tick shows the notify image, and 1 means it restores the
        /// normal image.
        /// </summary>
        private int m_animationStep;
        private bool m_onNotification;
        /// <summary>
        /// Click state shared by the mouse-down and timer handlers. m_isFirstClick marks whether a
        /// click sequence is open, m_milliseconds counts elapsed time in 100 ms steps, and
        /// m_isDoubleClick records a second press inside the system double-click time.
        /// </summary>
        private bool m_isDoubleClick = false;
        private System.Windows.Forms.Timer m_doubleClickTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Tick interval in milliseconds. doubleClickTimerTickEventHandler adds a fixed 100 per
        /// tick, so the two values must stay equal for the count to match elapsed time.
        /// </summary>
        private int m_intervalForDoubleClick = 100;
        private int m_milliseconds = 0;
        private bool m_isFirstClick = true;
        /// <summary>
        /// At most one version dialog is kept; this field is cleared when that dialog closes.
        /// </summary>
        private CDtVersionInformationDialog m_versionInfoDialog;

        public CDtMainIcon()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // The icon is made visible here, but no image or tooltip text is assigned until
                // DisplayNormalMode or an animation tick sets them.
                m_mainIcon = new NotifyIcon();
                m_mainIcon.Visible = true;
                m_mainIcon.MouseDown += new MouseEventHandler(this.mainIconMouseDownEventHandler);

                this.m_isFirstClick = true;
                this.m_isDoubleClick = false;
                this.m_onNotification = false;
                this.m_doubleClickTimer.Interval = this.m_intervalForDoubleClick;
                this.m_doubleClickTimer.Tick += new EventHandler(this.doubleClickTimerTickEventHandler);
                this.m_milliseconds = 0;

                // Order matters: setContextMenu reads the labels loaded by readResourceFile, and
                // the animation timer must exist before any Display or Exit call uses it.
                readResourceFile();
                setIconImage();
                setContextMenu();
                setAnimationTimer();

                System.Windows.Controls.ToolTip toolTip = new System.Windows.Controls.ToolTip();
                toolTip.IsOpen = true;
                toolTip.IsOpen = false;

            }
            catch (FileNotFoundException e)
            {
                // FileNotFoundException is caught before IOException because it derives from it.
                // Each of the three failures is logged and rethrown, so construction fails
                // visibly.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (System.Windows.ResourceReferenceKeyNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Passes straight through to the NotifyIcon's Visible flag.
        /// </summary>
        public bool Visiblity
        {
            get
            {
                return m_mainIcon.Visible;
            }
            set
            {
                m_mainIcon.Visible = value;
            }
        }

        public double MonitoringTime
        {
            get
            {
                return m_monitoringTime;
            }
            set
            {
                m_monitoringTime = value;
            }
        }

        /// <summary>
        /// True while blinking: set by DisplayNotifyMode and cleared by DisplayNormalMode. The
        /// setter changes only the flag, not the icon or the timer.
        /// </summary>
        public bool OnNotification
        {
            get
            {
                return m_onNotification;
            }
            set
            {
                m_onNotification = value;
            }
        }

        /// <summary>
        /// Optional. When set, any mouse press on the tray icon first closes the new-arrival popup
        /// it exposes.
        /// </summary>
        internal CDtNotificationWindowManager NotificationWindowManager
        {
            get;
            set;
        }

        /// <summary>
        /// Stops blinking, shows the normal image and tooltip text, and resets the phase to 0 so
        /// the next notify mode starts on the notify image. If a field is null, the
        /// NullReferenceException is swallowed and the remaining steps are skipped.
        /// </summary>
        public void DisplayNormalMode()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DisplayNormalMode"));
                m_notifyAnimationTimer.Stop();
                m_mainIcon.Icon = m_iconImageNormal;
                m_mainIcon.Text = m_iconResource.StatusNameNormal;
                m_animationStep = 0;
                m_onNotification = false;
                if (!m_mainIcon.Visible)
                {
                    m_mainIcon.Visible = true;
                }
                return;
            }
            catch (System.NullReferenceException)
            {
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DisplayNormalMode"));
            }
        }

        /// <summary>
        /// Switches the tooltip text and starts the blink timer. The image itself first changes on
        /// the timer's first tick, one second later.
        /// </summary>
        public void DisplayNotifyMode()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DisplayNotifyMode"));
                m_onNotification = true;
                m_mainIcon.Text = m_iconResource.StatusNameNewArrivall;
                m_notifyAnimationTimer.Start();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DisplayNotifyMode"));
            }
        }

        public void ShowBalloonTip(ToolTipIcon i_icon, string i_title, string i_text)
        {
            // 10000 is the timeout argument in milliseconds; Windows may apply its own limits to
            // how long the balloon stays.
            m_mainIcon.ShowBalloonTip(10000, i_title, i_text, i_icon);
        }

        /// <summary>
        /// Stops the blink timer and hides the icon so it leaves the notification area, then
        /// disposes it.
        /// </summary>
        public void Exit()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Exit"));
                m_notifyAnimationTimer.Stop();
                m_mainIcon.Visible = false;
                m_mainIcon.Dispose();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Exit"));
            }
        }

        public override string ToString()
        {
            return ":::MainIcon:::\n" + m_iconResource.ToString();
        }

        /// <summary>
        /// Closing the window raises its Closed event, and versionInfoDialogClosedEventHandler then
        /// clears m_versionInfoDialog.
        /// </summary>
        public void CloseVersionInfoDialog()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CloseVersionInfoDialog"));
                if (m_versionInfoDialog != null)
                {
                    m_versionInfoDialog.Close();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CloseVersionInfoDialog"));
            }
        }

        /// <summary>
        /// Looks up each label by key in the running WPF application's resources. FindResource
        /// throws ResourceReferenceKeyNotFoundException for a missing key, which is logged and
        /// rethrown, so every key listed must exist.
        /// </summary>
        private void readResourceFile()
        {
            try
            {
                m_iconResource = new CDtMainIconResource();
                m_iconResource.StatusNameNormal = (string)System.Windows.Application.Current.FindResource("GL_TDM_0001_0001");
                m_iconResource.StatusNameNewArrivall = (string)System.Windows.Application.Current.FindResource("GL_TDM_0001_0002");
                m_iconResource.ContextNameRunBrowser = (string)System.Windows.Application.Current.FindResource("GL_TDM_0000_0001");
                m_iconResource.ContextNameNewDocLog = (string)System.Windows.Application.Current.FindResource("GL_TDM_0000_0002");
                m_iconResource.ContextNameNewDocWindow = (string)System.Windows.Application.Current.FindResource("GL_TDM_0000_0003");
                m_iconResource.ContextNameProperty = (string)System.Windows.Application.Current.FindResource("GL_TDM_0000_0004");
                m_iconResource.ContextNameHelp = (string)System.Windows.Application.Current.FindResource("GL_TDM_0000_0005");
                m_iconResource.ContextNameVersion = (string)System.Windows.Application.Current.FindResource("GL_TDM_0000_0006");
                m_iconResource.ContextNameExit = (string)System.Windows.Application.Current.FindResource("GL_TDM_0000_0007");
            }
            catch (ResourceReferenceKeyNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Loads both icons from disk. FileNotFoundException is caught ahead of its base
        /// IOException, and both are logged and rethrown.
        /// </summary>
        private void setIconImage()
        {
            try
            {
                m_iconImageNormal = new System.Drawing.Icon(MAINICON_NORMAL_FILENAME);
                m_iconImageNotify = new System.Drawing.Icon(MAINICON_NOTIFY_FILENAME);
            }
            catch (FileNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Builds the menu top to bottom: run browser, separator, new-document log, new-document
        /// window, separator, properties, separator, help, version, separator, exit. Every label
        /// comes from m_iconResource, so readResourceFile must have run.
        /// </summary>
        private void setContextMenu()
        {
            m_contextMenu = new ContextMenu();

            MenuItem runBrowserMenu = getMenuItem(m_iconResource.ContextNameRunBrowser);
            runBrowserMenu.Click += new EventHandler(this.menuRunBrowserClickEventHandler);
            m_contextMenu.MenuItems.Add(runBrowserMenu);

            m_contextMenu.MenuItems.Add(CONTEXT_MENU_SEPARATOR);

            MenuItem showNewDocLogMenu = getMenuItem(m_iconResource.ContextNameNewDocLog);
            showNewDocLogMenu.Click += new EventHandler(this.menuShowNewDocLogClickEventHandler);
            m_contextMenu.MenuItems.Add(showNewDocLogMenu);

            MenuItem showNewDocWindowMenu = getMenuItem(m_iconResource.ContextNameNewDocWindow);
            showNewDocWindowMenu.Click += new EventHandler(this.menuShowNewDocWindowClickEventHandler);
            m_contextMenu.MenuItems.Add(showNewDocWindowMenu);

            m_contextMenu.MenuItems.Add(CONTEXT_MENU_SEPARATOR);

            MenuItem showPropertyMenu = getMenuItem(m_iconResource.ContextNameProperty);
            showPropertyMenu.Click += new EventHandler(this.menuShowPropertyClickEventHandler);
            m_contextMenu.MenuItems.Add(showPropertyMenu);

            m_contextMenu.MenuItems.Add(CONTEXT_MENU_SEPARATOR);

            MenuItem showHelpMenu = getMenuItem(m_iconResource.ContextNameHelp);
            showHelpMenu.Click += new EventHandler(this.menuShowHelpClickEventHandler);
            m_contextMenu.MenuItems.Add(showHelpMenu);

            MenuItem showVersionMenu = getMenuItem(m_iconResource.ContextNameVersion);
            showVersionMenu.Click += new EventHandler(this.menuShowVersionClickEventHandler);
            m_contextMenu.MenuItems.Add(showVersionMenu);

            m_contextMenu.MenuItems.Add(CONTEXT_MENU_SEPARATOR);

            MenuItem exitMenu = getMenuItem(m_iconResource.ContextNameExit);
            exitMenu.Click += new EventHandler(this.menuExitClickEventHandler);
            m_contextMenu.MenuItems.Add(exitMenu);

            m_mainIcon.ContextMenu = m_contextMenu;
        }

        /// <summary>
        /// Every menu item is created here, so each label passes through
        /// CDtTaskTrayUtility.ConvertAccesTextForForm before reaching the WinForms MenuItem.
        /// </summary>
        private static MenuItem getMenuItem(string i_contextName)
        {
            return new MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(i_contextName));
        }

        private void setAnimationTimer()
        {
            m_notifyAnimationTimer = new System.Windows.Threading.DispatcherTimer();
            m_notifyAnimationTimer.Tick += new EventHandler(this.notifyAnimationTimerTickEventHandler);
            // With two phases per cycle, a one-second interval swaps the image every second, so
            // one full blink takes two seconds.
            m_notifyAnimationTimer.Interval = TimeSpan.FromMilliseconds(1000d);
        }

        /// <summary>
        /// Alternates the image by phase; any phase other than 0 or 1 leaves the icon unchanged. A
        /// NullReferenceException is swallowed so it does not propagate out of the dispatcher
        /// callback.
        /// </summary>
        private void notifyAnimationTimerTickEventHandler(object sender, EventArgs e)
        {
            try
            {
                if (m_animationStep == 0)
                {
                    m_mainIcon.Icon = m_iconImageNotify;
                    m_animationStep = 1;
                }
                else if (m_animationStep == 1)
                {
                    m_mainIcon.Icon = m_iconImageNormal;
                    m_animationStep = 0;
                }
            }
            catch (System.NullReferenceException)
            {
            }
        }

        public event EventHandler ShowNewDocWindowEvent;
        public event EventHandler ShowNewDocLogEvent;
        public event EventHandler ShowPropertyEvent;
        public event EventHandler ExitEvent;
        /// <summary>
        /// Every button press first closes the new-arrival popup, if the manager and its window are
        /// both present. Only left presses feed the click counter: the first starts the 100 ms
        /// timer, and a later press while the count is under the system double-click time marks a
        /// double click. Example with a 500 ms setting: a press at 0 and a second press after two
        /// ticks (count 200) sets the flag, and on the fifth tick the count reaches 500 and the
        /// double click runs.
        /// </summary>
        private void mainIconMouseDownEventHandler(object sender, MouseEventArgs e)
        {
            if (this.NotificationWindowManager != null)
            {
                CDtNewArrivalWindow newArrivalWindow = this.NotificationWindowManager.GetNewArrivalWindow;
                if (newArrivalWindow != null)
                {
                    newArrivalWindow.ClosePopup();
                }
            }

            if (e.Button == MouseButtons.Left)
            {
                if (this.m_isFirstClick)
                {
                    this.m_isFirstClick = false;
                    this.m_doubleClickTimer.Start();
                }
                else if(this.m_milliseconds < System.Windows.Forms.SystemInformation.DoubleClickTime)
                {
                    this.m_isDoubleClick = true;
                }
            }
        }

        /// <summary>
        /// Adds 100 per tick. Once the count reaches the system double-click time, it stops the
        /// timer, runs the single- or double-click action, and resets all three fields so the next
        /// press opens a new sequence. Extra presses within the same window only set the flag
        /// again, so a triple click still acts as one double click.
        /// </summary>
        private void doubleClickTimerTickEventHandler(object sender, EventArgs e)
        {
            this.m_milliseconds += 100;
            if (this.m_milliseconds >= System.Windows.Forms.SystemInformation.DoubleClickTime)
            {
                this.m_doubleClickTimer.Stop();
                if (this.m_isDoubleClick)
                {
                    mouseDoubleClick();
                }
                else
                {
                    this.mouseSingleClick();
                }
                this.m_isFirstClick = true;
                this.m_isDoubleClick = false;
                this.m_milliseconds = 0;
            }
        }

        /// <summary>
        /// Raises ShowNewDocWindowEvent with this icon as sender and empty args. The menu path
        /// instead forwards the menu item's sender and args.
        /// </summary>
        private void mouseSingleClick()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("mouseSingleClick"));
                if (this.ShowNewDocWindowEvent != null)
                {
                    ShowNewDocWindowEvent(this, EventArgs.Empty);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("mouseSingleClick"));
            }
        }

        /// <summary>
        /// Static because it touches no instance state. It launches the browser and logs, without
        /// rethrowing, I/O, Win32 and disposed-object exceptions, so none of them escapes the timer
        /// tick.
        /// </summary>
        private static void mouseDoubleClick()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtMainIcon).Name + "." + CIwLogger.GetMethodName("mouseDoubleClick"));
                CDtTaskTrayUtility.RunBrowser();
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (ObjectDisposedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtMainIcon).Name + "." + CIwLogger.GetMethodName("mouseDoubleClick"));
            }
        }

        /// <summary>
        /// Performs the same browser launch as a double click, and logs and swallows the same three
        /// exception types.
        /// </summary>
        private void menuRunBrowserClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("menuRunBrowserClickEventHandler"));
                CDtTaskTrayUtility.RunBrowser();
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (ObjectDisposedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("menuRunBrowserClickEventHandler"));
            }
        }

        /// <summary>
        /// Forwards the menu item's sender and args to ShowNewDocLogEvent. With no subscriber the
        /// click does nothing.
        /// </summary>
        private void menuShowNewDocLogClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowNewDocLogClickEventHandler"));
                if (this.ShowNewDocLogEvent != null)
                {
                    ShowNewDocLogEvent(sender, e);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowNewDocLogClickEventHandler"));
            }
        }

        /// <summary>
        /// Menu counterpart of mouseSingleClick; subscribers receive the menu item as sender.
        /// </summary>
        private void menuShowNewDocWindowClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowNewDocWindowClickEventHandler"));
                if (this.ShowNewDocWindowEvent != null)
                {
                    ShowNewDocWindowEvent(sender, e);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowNewDocWindowClickEventHandler"));
            }
        }

        /// <summary>
        /// Opens the online manual through CDtManualHelper. Unlike the browser launch, exceptions
        /// from it are not caught here.
        /// </summary>
        private void menuShowHelpClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowHelpClickEventHandler"));
                CDtManualHelper.ExecuteOnlineManual(null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowHelpClickEventHandler"));
            }
        }

        /// <summary>
        /// Creates the dialog on first use and hooks Closed so the field is cleared when the dialog
        /// closes. Later clicks reuse it, activating it if it lacks focus and showing it again. An
        /// InvalidOperationException from these calls is logged and reported with message
        /// MG_TDM_0005.
        /// </summary>
        private void menuShowVersionClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowVersionClickEventHandler"));
                if (m_versionInfoDialog == null)
                {
                    m_versionInfoDialog = new CDtVersionInformationDialog();
                    m_versionInfoDialog.Closed += new EventHandler(versionInfoDialogClosedEventHandler);
                    m_versionInfoDialog.Show();
                }
                else
                {
                    if (!m_versionInfoDialog.IsActive)
                    {
                        this.m_versionInfoDialog.Activate();
                    }
                    this.m_versionInfoDialog.Show();
                }
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0005", new string[] { "TDM500001" });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowVersionClickEventHandler"));
            }
        }

        /// <summary>
        /// Forwards to ShowPropertyEvent only if something is subscribed.
        /// </summary>
        private void menuShowPropertyClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowPropertyClickEventHandler"));
                if (ShowPropertyEvent != null)
                {
                    ShowPropertyEvent(sender, e);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("menuShowPropertyClickEventHandler"));
            }
        }

        /// <summary>
        /// Does not call Exit itself; it only raises ExitEvent with the menu item's sender and
        /// args.
        /// </summary>
        private void menuExitClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("menuExitClickEventHandler"));
                if (ExitEvent != null)
                {
                    ExitEvent(sender, e);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("menuExitClickEventHandler"));
            }
        }

        /// <summary>
        /// Dropping the reference makes the next version menu click create a fresh dialog, since a
        /// closed WPF window cannot be shown again.
        /// </summary>
        private void versionInfoDialogClosedEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("versionInfoDialogClosedEventHandler"));
                if (m_versionInfoDialog != null)
                {
                    m_versionInfoDialog = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("versionInfoDialogClosedEventHandler"));
            }
        }

        /// <summary>
        /// Releases managed resources, then suppresses finalization because nothing is left for the
        /// finalizer to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the NotifyIcon, context menu, both icons and the
        /// double-click timer; the finalizer path just logs.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Dispose"));
                if (disposing)
                {
                    if (m_mainIcon != null)
                    {
                        m_mainIcon.Dispose();
                    }
                    if (m_contextMenu != null)
                    {
                        m_contextMenu.Dispose();
                    }
                    if (m_iconImageNormal != null)
                    {
                        m_iconImageNormal.Dispose();
                    }
                    if (m_iconImageNotify != null)
                    {
                        m_iconImageNotify.Dispose();
                    }
                    if (m_doubleClickTimer != null)
                    {
                        m_doubleClickTimer.Dispose();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Dispose"));
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, and releases nothing beyond logging.
        /// </summary>
        ~CDtMainIcon()
        {
            Dispose(false);
        }
    }
}
