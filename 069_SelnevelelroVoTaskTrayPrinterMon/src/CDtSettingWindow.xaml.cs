/*
 * Presents a WPF window for the printer-monitor settings: whether to follow the default printer,
 * which installed printer to watch, and whether the process starts automatically. ShowWindow loads
 * the stored settings and the auto-launch flag into the controls, then shows the window. The OK
 * handler compares the controls with the loaded values and raises SettingChangedEvent when they
 * differ. It then writes the settings back, and it updates auto-launch only when that checkbox
 * changed. m_currentSetting is the shared state: ShowWindow loads it, isSettingChanged reads it,
 * and OK overwrites it from the controls, so the comparison has to run before that overwrite.
 */
using System;
using System.Windows;
using Selnevel.elroVo.TaskTray.Utility;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    public partial class CDtSettingWindow : Window
    {
        #region プロパティ
        /// <summary>
        ///     設定ウインドウ情報.
        /// </summary>
        public CDtTaskTraySettingInfo CurrentSetting   {
            get { return m_currentSetting; }
            set { m_currentSetting = value; }
        }

        /// <summary>
        /// Raised by the OK handler when isSettingChanged reports a difference. It fires before
        /// SaveSettingInfo runs, so handlers see the new values in CurrentSetting before they are
        /// written to the store.
        /// </summary>
        public event EventHandler SettingChangedEvent;

        /// <summary>
        /// Holds the settings read in ShowWindow. The constructor's default instance is replaced
        /// there, and the OK handler overwrites its two fields from the controls.
        /// </summary>
        private CDtTaskTraySettingInfo  m_currentSetting    = null;
        /// <summary>
        /// Once the OK handler sets this to true, nothing in this class sets it back, so it stays
        /// true for the rest of the window's life.
        /// </summary>
        private bool                    m_isSettingChanged  = false;
        /// <summary>
        /// Auto-launch state as read when the window opened. OK writes it back through
        /// CDtLauncherSettingHandler only when the checkbox differs from it, and then updates it.
        /// </summary>
        private bool                    m_isAutoLaunch      = false;                                                                    // 自動起動機能、状態
        /// <summary>
        /// Key under which CDtLauncherSettingHandler reads and writes the auto-launch state.
        /// </summary>
        private const string PROCESS_NAME           = "elroVo.TaskTray.PrinterMonitor.exe";              // プロセス名
        private const string s_moduleId = "TPM";
        private static iW.Common.Library.Log.CIwLogger s_logger = iW.Common.Library.Log.CIwLogManager.GetLogger(s_moduleId);          // ロガー
        #endregion

        #region メソッド
        /// <summary>
        ///     コンストラクタ.
        /// </summary>
        public CDtSettingWindow()
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                InitializeComponent();
                // Gives CurrentSetting a default instance until ShowWindow replaces it with the
                // stored settings.
                m_currentSetting = new CDtTaskTraySettingInfo();
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        ///     CDtSettingWindow初期化
        /// </summary>
        public void ShowWindow()
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                s_logger.LogCommand("Printer_Monitor_Setting_Dialog_Open.");
                CDtSettingInfoHandler settingInfoHandler = new CDtSettingInfoHandler();
                m_currentSetting = settingInfoHandler.ReadSettingInfo();
                // The combo box has to be filled before the saved printer name is selected,
                // because SelectedItem picks from its Items. Each call appends the installed
                // printer names again.
                setPrinterList();
                monitorDefaultPrinter.IsChecked = m_currentSetting.IsMonitorDefaultPrinter;
                comboBoxPrinter.SelectedItem = m_currentSetting.MonitorPrinterName;
                try
                {
                    CDtLauncherSettingHandler launcherSettingHandler = new CDtLauncherSettingHandler();
                    // Read failures that the handler reports through the delegate go to
                    // showLaunchSettingRetrieveMessage. An exception goes to the catch below
                    // instead.
                    m_isAutoLaunch = launcherSettingHandler.GetAutoLaunch(PROCESS_NAME, new ShowErrorMsgDelegate(showLaunchSettingRetrieveMessage));
                }
                catch (Exception e)
                {
                    s_logger.LogErrorException(e);
                    // If the state cannot be read, the checkbox shows auto-launch as on. OK then
                    // calls SetAutoLaunch only if the user unchecks it.
                    m_isAutoLaunch = true;
                }
                launcherAutoStart.IsChecked = m_isAutoLaunch;
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                Show();
                // Makes Enter trigger the OK button once the window is shown.
                buttonOK.IsDefault = true;
            }
            catch (System.InvalidOperationException ex)
            {
                // Only these three exception types are logged here before being rethrown. Any
                // other exception propagates without this log, though the finally still logs the
                // exit.
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (System.Security.SecurityException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (System.IO.IOException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     プリンタ一覧を取得してコンボボックスにセットします.
        /// </summary>
        private void setPrinterList()
        {
            try
            {
                // Each entry is a printer name string, which is why isSettingChanged and the OK
                // handler can read SelectedItem as string.
                System.Drawing.Printing.PrinterSettings.StringCollection _printers = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
                foreach (object printer in _printers)
                {
                    comboBoxPrinter.Items.Add(printer);
                }
            }
            catch (Exception e)
            {
                // A failure during enumeration is logged and swallowed. The combo box keeps
                // whatever names were added so far, possibly none.
                s_logger.LogErrorException(e);
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// OKボタンを押したときの処理.
        /// </summary>
        /// <param name="sender">発行元</param>
        /// <param name="e">イベントハンドラ</param>
        private void oKButtonClickedEventHandler(object sender, RoutedEventArgs e)
        {
            // This is never set to false in this method, so the finally closes the window on every
            // path, including after an error message.
            bool isClose = true;
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Must run before the controls are copied into m_currentSetting, because it
                // compares the controls with the values loaded when the window opened.
                if (isSettingChanged())
                {
                    m_isSettingChanged = true;
                }
                s_logger.LogCommand("Printer_Monitor_Setting_Dialog_Close(OK).",
                    "SettingChanged=[{0}]", m_isSettingChanged);

                // With no selection, the as cast stores null as the printer name.
                m_currentSetting.IsMonitorDefaultPrinter = monitorDefaultPrinter.IsChecked.Value;
                m_currentSetting.MonitorPrinterName = comboBoxPrinter.SelectedItem as string;

                if (m_isSettingChanged)
                {
                    if (SettingChangedEvent != null)
                    {
                        SettingChangedEvent(this, EventArgs.Empty);
                    }
                }
                // Monitoring the default printer with no printers installed only produces a
                // warning. The settings are still saved below.
                if (m_currentSetting.IsMonitorDefaultPrinter == true)
                {
                    try
                    {
                        //プリンタが1つも登録されていなかったら、エラーメッセージ表示。
                        if (CDtTaskTrayUtility.GetNumberOfInstalledPrinters() == 0)
                        {
                            CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0001", "TTI300004");
                        }
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        s_logger.LogErrorException(ex);
                    }
                }
                // The save runs whether or not anything changed.
                CDtSettingInfoHandler settingInfoHandler = new CDtSettingInfoHandler();
                settingInfoHandler.SaveSettingInfo(m_currentSetting);
                // This compares a bool with a bool? using lifted equality. For example, loaded
                // false and a checked box lead to SetAutoLaunch(PROCESS_NAME, true), and true is
                // kept in m_isAutoLaunch.
                if (m_isAutoLaunch != launcherAutoStart.IsChecked)
                {
                    m_isAutoLaunch = launcherAutoStart.IsChecked.Value;
                    CDtLauncherSettingHandler launcherSettingHandler = new CDtLauncherSettingHandler();
                    launcherSettingHandler.SetAutoLaunch(PROCESS_NAME, m_isAutoLaunch);
                }
            }
            catch (UnauthorizedAccessException authEx)
            {
                // 書き込み権限のないフォルダ名の場合
                s_logger.LogErrorException(authEx);
                // UnauthorizedAccessException is not an IOException, so this catch and the next
                // each handle their own case. SettingChangedEvent may already have fired before a
                // failing save, and the finally still closes the window.
                CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0004", "TPM300001");
            }
            catch (System.IO.IOException ioEx)
            {
                // 存在しないフォルダ名の場合
                s_logger.LogErrorException(ioEx);
                CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0004", "TPM300002");
            }
            catch (Exception ioEx)
            {
                // Any other failure ends here, including one thrown by a SettingChangedEvent
                // handler. The save and auto-launch steps after the failing line are then skipped.
                s_logger.LogErrorException(ioEx);
                CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0004", "TPM300003");
            }
            finally
            {
                if (isClose)
                {
                    Close();
                }
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        ///     OKボタンが押されたタイミングで設定が変更されたか判定する.
        /// </summary>
        private bool isSettingChanged()
        {
            // Compares a bool? with a bool, so a null checkbox state counts as a change. For
            // example, stored true and a checked box are no change here, and the printer name
            // decides.
            if (monitorDefaultPrinter.IsChecked != m_currentSetting.IsMonitorDefaultPrinter)
            {
                return true;
            }
            // An empty selection and an empty stored name count as equal, so null versus an empty
            // string is no change.
            if (!string.IsNullOrEmpty(comboBoxPrinter.SelectedItem as string))
            {
                // Names are compared ordinal and case-insensitive. A stored "PrinterA" and a
                // selected "printera" count as unchanged, while a selected "PrinterB" counts as
                // changed.
                if (string.IsNullOrEmpty(m_currentSetting.MonitorPrinterName) || 
                    !(comboBoxPrinter.SelectedItem as string).Equals(m_currentSetting.MonitorPrinterName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            else
            {
                // Clearing the selection while a name is stored counts as a change.
                if (!string.IsNullOrEmpty(m_currentSetting.MonitorPrinterName))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        ///     Cancelボタンを押したときの処理
        /// </summary>
        /// <param name="sender">
        ///     発行元
        /// </param>
        /// <param name="e">
        ///     イベントハンドラ
        /// </param>
        private void cancelButtonClickedEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                s_logger.LogCommand("Printer_Monitor_Setting_Dialog_Close(Cancel).");
                // Closes without touching m_currentSetting or the stored settings.
                Close();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     ウインドウが閉じられるときに呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender">
        ///     発行元
        /// </param>
        /// <param name="e">
        ///     イベントハンドラ
        /// </param>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only logs entry and exit. It never sets e.Cancel, so closing is not blocked here.
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        ///     UI設定の読み込み失敗時のエラーメッセージを表示します.
        /// </summary>
        private static void showRetrieveMessage()
        {
            CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0012", "TPM600005");
        }

        /// <summary>
        ///     自動起動設定の読込み失敗時のエラーメッセージを表示します。
        /// </summary>
        private void showLaunchSettingRetrieveMessage()
        {
            // ShowWindow passes this to GetAutoLaunch as the callback for reporting a failed read
            // of the auto-launch state.
            CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0015", "TPM600009");
        }
        #endregion
    }
}
