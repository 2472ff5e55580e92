/*
 * Drives the main notification-area icon of a printer monitor. The constructor loads localized
 * texts and seven icon images and builds the context menu. SetMonitorSetting and
 * SetDeviceMonitorInterval store the printer name and interval; StartDeviceMonitor then registers
 * the icon and calls monitorDeviceStatus, which starts a CDtDeviceMonitor and a DispatcherTimer.
 * Status events from the monitor reach displayDeviceStatus, which swaps the icon image and
 * tooltip, records m_currentStatus and refreshes the icon manager entry; when the timer ticks,
 * monitoring pauses unless the job state keeps it alive. Menu items and mouse clicks mostly raise
 * events for the owner, so the flags and the printer name are shared state across all these paths.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Drawing;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.JobManager.Trace;
using Selnevel.elroVo.Common.Configuration;

using Selnevel.elroVo.Library.UI;

using Selnevel.elroVo.TaskTray.Gadget;

using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Application = System.Windows.Application;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;
using CDtVersionInformationDialog = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtVersionInformationDialog;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// タスクトレイメインアイコンを表す
    /// </summary>
    internal class CDtMainIcon : CDtAbstractIcon
    {
        #region Private定数

        /// <summary>
        /// メインアイコン：通常アイコンのファイル名
        /// </summary>
        private string MAINICON_NORMAL_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\tasktray_p_monitor.ico";
        
        /// <summary>
        /// メインアイコン：お知らせアイコンのファイル名
        /// </summary>
        private string MAINICON_PRINTABLE_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\main_printable.ico";

        /// <summary>
        /// メインアイコン：注意アイコンのファイル名
        /// </summary>
        private string MAINICON_WARNING_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\main_warning.ico";

        /// <summary>
        /// メインアイコン：エラーアイコンのファイル名
        /// </summary>
        private string MAINICON_ERROR_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\main_error.ico";

        /// <summary>
        /// メインアイコン：オフラインアイコンのファイル名
        /// </summary>
        private string MAINICON_OFFLINE_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\main_offline.ico";

        /// <summary>
        /// メインアイコン：ステータス取得中アイコンのファイル名
        /// </summary>
        private string MAINICON_GETTING_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\main_getting.ico";

        /// <summary>
        /// メインアイコン：ステータス不可アイコンのファイル名
        /// </summary>
        private string MAINICON_IMPOSSIBLE_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images/main_impossible.ico";

        /// <summary>
        /// ツールチップテキストの最大長
        /// </summary>
        private const int MAX_LENGTH_TOOLTIPTEXT = 63;

        #endregion

        #region Private変数

        /// <summary>
        /// Owner passed to the constructor; the printer-list menu calls ShowGadgetPrinterList on
        /// it, and a left click calls ActivateGadget on it.
        /// </summary>
        private CDtTaskTrayMain m_taskTrayMain;
        /// <summary>
        /// Created in the constructor and keyed by IconType. StartDeviceMonitor inserts the
        /// DeviceStatus entry, and every successful displayDeviceStatus updates it. Whether a
        /// FaxReceipt entry is present decides which log event showLog raises and whether
        /// HideFaxReceiveIcon does anything.
        /// </summary>
        private CDtIconManager m_iconManager;
        /// <summary>
        /// Created once in the constructor. ShowFaxReceiveIcon and HideFaxReceiveIcon add it to and
        /// remove it from the icon manager, and its double-click raises ShowFaxReceiptLogEvent.
        /// </summary>
        private CDtFaxReceiptIcon m_faxReceiptIcon;
        /// <summary>
        /// Null while no version dialog from this icon is open. The version menu sets it and the
        /// dialog's Closed handler clears it, so repeated clicks reuse one dialog instead of
        /// opening several.
        /// </summary>
        private CDtVersionInformationDialog m_versionInfoDialog;
        /// <summary>
        /// Filled by readResourceFile. It must be set before setContextMenu runs, because the menu
        /// captions come from it, and before any displayDeviceStatus call, because the tooltip
        /// texts come from it.
        /// </summary>
        private CDtMainIconResource m_iconResource;

        #region アイコン画像変数
        // アイコン画像変数
        private Icon m_iconImageUnmonitor = null;                // ステータス取得しないアイコン画像
        /// <summary>
        /// Each image field is loaded from file in setIconImage and nulled in DisposeImpl.
        /// displayDeviceStatus checks its image for null and returns early, so a status update
        /// after disposal changes nothing.
        /// </summary>
        private Icon m_iconImageGettingStatus = null;            // ステータス取得中アイコン画像
        private Icon m_iconImagePrintable = null;                // 印刷可能アイコン画像
        private Icon m_iconImageWarning = null;                  // 警告アイコン画像
        private Icon m_iconImageError = null;                    // エラーアイコン画像
        private Icon m_iconImageOffline = null;                  // オフラインアイコン画像
        private Icon m_iconImageImpossible = null;               // ステータス不可アイコン画像
        #endregion

        #region コンテキストメニュー変数
        // コンテキストメニュー変数
        private ContextMenu m_contextMenu;                       // コンテキストメニュー
        #endregion

        #region プリンター状態・ジョブ状態監視変数
        /// <summary>
        /// Set by SetMonitorSetting or UpdateMonitorSetting, with the default printer used when
        /// none is configured. If it is still null or empty when monitoring starts, the icon shows
        /// the Impossible status.
        /// </summary>
        private string m_printerName = null;                                        // プリンター名称
        /// <summary>
        /// Null until monitorDeviceStatus first succeeds for a printer.
        /// stopDeviceStatusMonitor(true) drops the reference so the next start builds a new monitor
        /// for the current name. stopDeviceStatusMonitor(false) keeps it, so a later start only
        /// calls Start on it again.
        /// </summary>
        private CDtDeviceMonitor m_deviceStatusMonitor = null;                      // プリンター監視クラス
        /// <summary>
        /// The starting value is NotMonitor. monitorDeviceStatus checks for this value to decide
        /// whether to show the getting-status icon first.
        /// </summary>
        private DtDeviceStatus m_currentStatus = DtDeviceStatus.NotMonitor;          // プリンター状態
        /// <summary>
        /// Only Executing, Pause and Completed keep monitoring running past the timer window; every
        /// other state lets it pause.
        /// </summary>
        private DtJobState m_currentJobStatus = DtJobState.None;                    // ジョブ状態
        /// <summary>
        /// When false, monitorDeviceStatus does nothing at all: the icon stays as it is and the
        /// timer is neither created nor restarted.
        /// </summary>
        private bool m_isMonitorDeviceStatus = true;                                // プリンター監視有無
        /// <summary>
        /// Minutes. It is read only when the timer is first created, so 3 gives a 3-minute window.
        /// A value set after that point does not change the interval of the existing timer.
        /// </summary>
        private double m_monitoringTime = 3d;                                       // 監視間隔（分）
        #endregion

        /// <summary>
        /// Module id under which the shared static logger below is obtained; every instance logs
        /// through that one logger.
        /// </summary>
        private const string s_moduleId = "TPM";
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        // プリンター状態・ジョブ状態監視タイマー
        private DispatcherTimer m_timer = null;

        #endregion

        #region properties

        /// <summary>
        /// プリンター名を返します
        /// </summary>
        public string PrinterName
        {
            // Null until SetMonitorSetting or StartDeviceMonitor assigns a name.
            get { return m_printerName; }
        }
        #endregion

        #region 通知イベント

        /// <summary>
        /// 印刷ログ表示イベント
        /// </summary>
        public event EventHandler ShowLogEvent;

        /// <summary>
        /// FAX受信ログ表示イベント
        /// </summary>
        public event EventHandler ShowFaxReceiptLogEvent;

        /// <summary>
        /// プリンター一覧表示イベント
        /// </summary>
        public event EventHandler ShowPrinterListEvent;

        /// <summary>
        /// 設定画面表示イベント
        /// </summary>
        public event EventHandler ShowPropertyEvent;

        /// <summary>
        /// 終了イベント
        /// </summary>
        public event EventHandler ExitEvent;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_taskTrayMain">タスクトレイメイン</param>
        public CDtMainIcon(CDtTaskTrayMain i_taskTrayMain)
        {            
            // The order of the steps matters. readResourceFile must come before setContextMenu,
            // because the captions are read from m_iconResource. A missing icon file makes
            // setIconImage throw; the exception is logged here and rethrown, so construction fails
            // and no half-built icon is returned. The Click handler on the inherited notify icon
            // is attached before anything that can throw.
            try
            {
                // Logs entry as "ClassName.MethodName" taken through reflection. Every method in
                // this class follows the same pattern, paired with an end log in a finally block.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 引数取得
                this.m_taskTrayMain = i_taskTrayMain;

                // アイコンマネージャー初期化
                this.m_iconManager = new CDtIconManager();

                // クリックイベントハンドラー追加
                m_notifyIcon.Click += new System.EventHandler(this.ClickHandler);

                // FAX受信アイコン初期化
                this.m_faxReceiptIcon = new CDtFaxReceiptIcon();
                // A double-click on the fax icon goes through the same path that raises
                // ShowFaxReceiptLogEvent.
                this.m_faxReceiptIcon.IconDoubleClickEvent += new System.EventHandler(this.showFaxReceivedLogEventHandler);

                // リソースファイル読込み
                readResourceFile();

                // アイコン画像設定
                setIconImage();

                // コンテキストメニュー設定
                setContextMenu();
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // A FileNotFoundException is handled exactly like any other exception. The bare
                // throw rethrows it with its original stack trace.
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Because this sits in finally, the end log is written even when construction
                // fails.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        
        #region internalメソッド

        /// <summary>
        /// 監視設定を読込み
        /// </summary>
        /// <param name="settingInfo">タスクトレイ設定情報</param>
        public void SetMonitorSetting(CDtTaskTraySettingInfo settingInfo)
        {
            // Only stores the monitoring flag and the printer name; it starts nothing. Unlike
            // UpdateMonitorSetting, it does not compare with a previous name and does not stop an
            // existing monitor. Call it before StartDeviceMonitor.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "settingInfo.IsMonitorDefaultPrinter={0}", settingInfo.IsMonitorDefaultPrinter);
                
                // 規定プリンタを監視する設定を読込み
                this.m_isMonitorDeviceStatus = settingInfo.IsMonitorDefaultPrinter;

                // プリンター名称設定
                this.m_printerName = settingInfo.MonitorPrinterName;

                // プリンター名称規定値設定
                if (string.IsNullOrEmpty(this.m_printerName))
                {
                    // If this also yields an empty name, monitorDeviceStatus later shows the
                    // Impossible status instead of monitoring.
                    this.m_printerName = CDtPrinterUtility.GetDefaultPrinter();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// 監視間隔を設定
        /// </summary>
        /// <param name="monitorInterval">監視間隔</param>
        public void SetDeviceMonitorInterval(double monitorInterval)
        {
            // Only changes the stored minutes. The value takes effect when monitorDeviceStatus
            // creates the timer for the first time.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "monitorInterval={0}", monitorInterval);

                // 監視間隔を設定
                this.m_monitoringTime = monitorInterval;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンター監視処理を開始
        /// </summary>
        public void StartDeviceMonitor()
        {
            // Registers the icon once, ensures there is a printer name, and then forces the
            // NotMonitor display. That display resets m_currentStatus to NotMonitor, which is the
            // state monitorDeviceStatus checks before showing GettingStatus. It then starts
            // monitoring with the timer running.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                // アイコンテーブル登録
                if (!m_iconManager.ContainsKey(IconType.DeviceStatus))
                {
                    // The guard keeps repeated calls to StartDeviceMonitor from inserting a second
                    // DeviceStatus entry.
                    m_iconManager.InsertIconList(IconType.DeviceStatus, this);
                }

                // プリンター名称が設定されていない場合は規定のプリンタを設定
                if (string.IsNullOrEmpty(this.m_printerName))
                {
                    // Repeats the default-printer fallback in case SetMonitorSetting was never
                    // called or left the name empty.
                    this.m_printerName = CDtPrinterUtility.GetDefaultPrinter();
                }

                // アイコン情報更新
                displayDeviceStatus(this.m_printerName, DtDeviceStatus.NotMonitor);

                // プリンター監視開始
                monitorDeviceStatus(true);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンター監視設定更新
        /// </summary>
        /// <param name="settingInfo">タスクトレイ設定情報</param>
        public void UpdateMonitorSetting(CDtTaskTraySettingInfo settingInfo)
        {
            // Applies new settings in two independent steps. Step one: monitoring turned on from
            // off marks a restart, and monitoring turned off from on stops the monitor and drops
            // it. Step two: a new non-empty name that differs from a current non-empty name resets
            // the job state, drops the old monitor, adopts the name and marks a restart. A new
            // empty name, or a change while the current name is empty, leaves the name unchanged.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "settingInfo.IsMonitorDefaultPrinter={0}", settingInfo.IsMonitorDefaultPrinter);
                
                // プリンター監視有無判定フラグ
                bool isStartDeviceStatusMonitor = false;
                
                // プリンター監視しない場合
                if (!m_isMonitorDeviceStatus)
                {
                    // プリンター監視有無設定を更新・かつ、規定プリンタを監視	
                    if (settingInfo.IsMonitorDefaultPrinter)
                    {
                        // The flag must be set before monitorDeviceStatus runs at the end, or that
                        // call would return without doing anything.
                        m_isMonitorDeviceStatus = true;
                        
                        // プリンター状態監視判定フラグ設定
                        isStartDeviceStatusMonitor = true;
                    }
                }
                else
                {

                    //  規定プリンターを監視しない場合
                    if (!settingInfo.IsMonitorDefaultPrinter)
                    {
                        // プリンター監視しない
	                    m_isMonitorDeviceStatus = false;
	
	                    // プリンター監視停止
	                    stopDeviceStatusMonitor(true);
                    }
                }
                
	            // プリンター設定が更新された場合はプリンターの監視を停止
	            if (!string.IsNullOrEmpty(this.m_printerName))
	            {
                    // Worked example: current "A" and new "B" switches printers. New "A" or an
                    // empty new name keeps "A" and does not restart.
                    if (!string.IsNullOrEmpty(settingInfo.MonitorPrinterName) && !this.m_printerName.Equals(settingInfo.MonitorPrinterName))
                    {
                        // Logs the newly chosen printer name.
                        s_logger.LogCommand("MainIcon_Monitor_Printer(Changed).", "Name=[{0}]", settingInfo.MonitorPrinterName);

                        // ジョブ状態初期化
                        m_currentJobStatus = DtJobState.None;

                        // プリンター監視停止
                        stopDeviceStatusMonitor(true);

                        // プリンター名称更新
                        this.m_printerName = settingInfo.MonitorPrinterName;

                        // プリンター状態監視判定フラグ設定
                        isStartDeviceStatusMonitor = true;
                    }
	            }
                
                // monitorDeviceStatus(true) also restarts the timer window. If monitoring is off,
                // for example after only a name change, the call has no effect and only the stored
                // name has changed.
                if (isStartDeviceStatusMonitor)
                {
                    //プリンター状態監視開始
                    monitorDeviceStatus(true);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ＦＡＸ受信アイコンを表示
        /// </summary>
        public void ShowFaxReceiveIcon()
        {
            // Hands the fax icon to the icon manager under FaxReceipt. While that entry exists,
            // showLog and double-clicks raise the fax log event instead of the print log event.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            
            // アイコンテーブル更新
            this.m_iconManager.UpdateIconList(IconType.FaxReceipt, this.m_faxReceiptIcon);            
            
            // Ends the entry log started at the top of ShowFaxReceiveIcon.
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        
        /// <summary>
        /// ＦＡＸ受信アイコンを非表示
        /// </summary>
        public void HideFaxReceiveIcon()
        {
            // Does nothing unless a FaxReceipt entry exists, so calling it twice is harmless. When
            // the entry exists, the notification sound is stopped before the entry is removed.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            
            if (this.m_iconManager.ContainsKey(IconType.FaxReceipt))
            {
                // ＦＡＸ通知音停止
                using (CDtSoundPlayer soundPlayer = CDtSoundPlayer.Instance)
                {
                    // The using block disposes the player obtained from Instance as soon as Stop
                    // returns.
                    soundPlayer.Stop();
                }

                // アイコンテーブル削除
                this.m_iconManager.RemoveIconList(IconType.FaxReceipt);
            }
            
            // Ends the entry log started at the top of HideFaxReceiveIcon.
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ジョブ状態を設定
        /// </summary>
        /// <param name="i_jobState">ジョブ状態</param>
        public void SetJobStatus(DtJobState i_jobState)
        {
            // Executing, Pause and Completed resume status monitoring without restarting the
            // timer. The tick leaves monitoring running for as long as the job stays in one of
            // these states, so a busy job keeps status live past the timer window.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_jobState=[{0}]", i_jobState.ToString());
            // ジョブ状態更新
            this.m_currentJobStatus = i_jobState;

            // ジョブ状態がアクティブ状態の場合
            if (m_currentJobStatus == DtJobState.Executing || m_currentJobStatus == DtJobState.Pause || m_currentJobStatus == DtJobState.Completed)
            {
                // プリンター状態更新
                monitorDeviceStatus(false);
            }
            else
            {
                // タイマーが動かないか、リセットされているとき
                if (m_timer == null || this.m_timer.IsEnabled == false)
                {
                    // For any job state outside Executing, Pause and Completed, monitoring is
                    // paused only when the timer window is already over, either because no timer
                    // exists or because it was stopped. While the timer still runs, nothing
                    // happens here, and the tick decides later. Passing false keeps the monitor
                    // object, so the next start only calls Start again. Example: job None arrives
                    // one minute into a 3-minute window, so there is no change until the tick.
                    stopDeviceStatusMonitor(false);
                }
            }
            // Ends the entry log started at the top of SetJobStatus.
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region privateメソッド


        /// <summary>
        /// リソースファイルを読込
        /// </summary>
        private void readResourceFile()
        {
            // Looks up each key in the WPF application resources. This needs Application.Current
            // to be running. FindResource throws when a key is missing, and the string cast throws
            // when the resource is not a string; either failure is logged and rethrown, which
            // aborts the constructor.
            try
            {
                // アイコンリソース情報初期化
                this.m_iconResource = new CDtMainIconResource();

                // アイコン情報取得
                this.m_iconResource.StatusNameUnmonitor = (string)Application.Current.FindResource("GL_TPM_0001_0001");
                // The keys are not read in numeric order. Each status name is tied to its key by
                // the property it fills, not by the key's position in the list.
                this.m_iconResource.StatusNamePrintable = (string)Application.Current.FindResource("GL_TPM_0001_0002");
                this.m_iconResource.StatusNameWarning = (string)Application.Current.FindResource("GL_TPM_0001_0003");
                this.m_iconResource.StatusNameError = (string)Application.Current.FindResource("GL_TPM_0001_0004");
                this.m_iconResource.StatusNameImpossible = (string)Application.Current.FindResource("GL_TPM_0001_0006");
                this.m_iconResource.StatusNameOffline = (string)Application.Current.FindResource("GL_TPM_0001_0007");
                this.m_iconResource.StatusNameGettingStatus = (string)Application.Current.FindResource("GL_TPM_0001_0005");

                // コンテキストメニュー情報取得
                this.m_iconResource.ContextNameLog = (string)Application.Current.FindResource("GL_TPM_0000_0002");
                // Menu captions are read here and later passed through ConvertAccesTextForForm
                // when the menu items are built.
                this.m_iconResource.ContextNamePrinterList = (string)Application.Current.FindResource("GL_TPM_0000_0018");
                this.m_iconResource.ContextNameProperty = (string)Application.Current.FindResource("GL_TPM_0000_0005");
                this.m_iconResource.ContextNameHelp = (string)Application.Current.FindResource("GL_TPM_0000_0007");
                this.m_iconResource.ContextNameVersion = (string)Application.Current.FindResource("GL_TPM_0000_0008");
                this.m_iconResource.ContextNameExit = (string)Application.Current.FindResource("GL_TPM_0000_0009");
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original exception type and stack trace for the
                // constructor's handlers.
                s_logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// プリンター名称・プリンター状態からTooltipTextを作成
        /// </summary>
        /// <param name="printerName">プリンター名称</param>
        /// <param name="statusName">プリンター状態名称</param>
        /// <returns>TooltipText</returns>
        private static string createToolTipText(string printerName, string statusName)
        {
            // 作成Text格納用
            string text = null;
            
            // プリンター状態名称＋区切り文字分の最大文字列長を算出
            int maxLength = MAX_LENGTH_TOOLTIPTEXT - SEPARATOR_STRING.Length - statusName.Length;

            // プリンター名称を書式変換
            string ellipsePrinterName = CDtTaskTrayUtility.EliipseString(printerName, maxLength);

            // プリンター名称とプリンター状態を結合
            text = ellipsePrinterName + SEPARATOR_STRING + statusName;

            // 作成テキストを返却
            return text;
        }

        /// <summary>
        /// アイコン画像を設定
        /// </summary>
        private void setIconImage()
        {
            // Loads all seven images from files under the common application-data directory. Icon
            // throws FileNotFoundException for a missing file. Images loaded before the failure
            // stay assigned, but the rethrow aborts construction.
            try
            {
                // アイコン画像を生成
                this.m_iconImageUnmonitor = new Icon(MAINICON_NORMAL_FILENAME);
                this.m_iconImagePrintable = new Icon(MAINICON_PRINTABLE_FILENAME);
                this.m_iconImageError = new Icon(MAINICON_ERROR_FILENAME);
                this.m_iconImageWarning = new Icon(MAINICON_WARNING_FILENAME);
                this.m_iconImageOffline = new Icon(MAINICON_OFFLINE_FILENAME);
                this.m_iconImageGettingStatus = new Icon(MAINICON_GETTING_FILENAME);
                this.m_iconImageImpossible = new Icon(MAINICON_IMPOSSIBLE_FILENAME);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // Logged and rethrown unchanged, the same as any other exception.
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// コンテキストメニューを設定
        /// </summary>
        private void setContextMenu()
        {
            // Builds the menu in this order: log, printer list, separator, settings, separator,
            // help, version, separator, exit. Each "-" entry becomes a Windows Forms separator
            // line.
            try
            {
                // コンテキストメニューを生成
                this.m_contextMenu = new ContextMenu();

                // 印刷ログ表示メニュー作成
                MenuItem contextMenuItemShowPrintLog = new MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(this.m_iconResource.ContextNameLog));
                // Shares the log logic with the double-click handler through showLog.
                contextMenuItemShowPrintLog.Click += new System.EventHandler(this.menuShowLogClickEventHandler);
                this.m_contextMenu.MenuItems.Add(contextMenuItemShowPrintLog);

                // プリンター一覧メニュー作成
                MenuItem contextMenuItemShowPrinterList = new MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(this.m_iconResource.ContextNamePrinterList));
                contextMenuItemShowPrinterList.Click += new System.EventHandler(menuShowPrinterListClickEventHandler);
                this.m_contextMenu.MenuItems.Add(contextMenuItemShowPrinterList);

                // 区切り線を加える
                this.m_contextMenu.MenuItems.Add("-");

                // 設定ウィンドウ表示メニューを生成
                MenuItem contextMenuItemSetting = new MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(this.m_iconResource.ContextNameProperty));
                contextMenuItemSetting.Click += new System.EventHandler(menuShowPropertyClickEventHandler);
                this.m_contextMenu.MenuItems.Add(contextMenuItemSetting);
                
                // 区切り線を加える
                this.m_contextMenu.MenuItems.Add("-");

                // ヘルプウィンドウ表示メニューを生成
                MenuItem contextMenuItemHelp = new MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(this.m_iconResource.ContextNameHelp));
                contextMenuItemHelp.Click += new System.EventHandler(menuShowHelpClickEventHandler);
                this.m_contextMenu.MenuItems.Add(contextMenuItemHelp);

                // バージョン表示メニュー作成
                MenuItem contextMenuItemShowVersion = new MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(this.m_iconResource.ContextNameVersion));
                contextMenuItemShowVersion.Click += new System.EventHandler(menuShowVersionClickEventHandler);
                this.m_contextMenu.MenuItems.Add(contextMenuItemShowVersion);

                // 区切り線を加える
                this.m_contextMenu.MenuItems.Add("-");

                // 終了メニューを生成
                MenuItem contextMenuItemExit  = new MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(this.m_iconResource.ContextNameExit));
                contextMenuItemExit.Click += new System.EventHandler(menuExitClickEventHandler);
                // The menu is attached to the notify icon only after all items have been added.
                this.m_contextMenu.MenuItems.Add(contextMenuItemExit);

                // コンテキストメニューをタスクトレイアイコンに設定
                m_notifyIcon.ContextMenu = this.m_contextMenu;

            }

            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// プリンター状態情報更新
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_deviceStatus">プリンタ状態</param>
        private void displayDeviceStatus(string i_printerName, DtDeviceStatus i_deviceStatus)
        {
            // The switch picks an image and a tooltip for the given status. NotMonitor and any
            // unlisted value show the plain unmonitored text without a printer name. If the chosen
            // image is null, the method returns before m_currentStatus and the icon manager are
            // updated, so nothing changes after disposal. Otherwise it records the status and
            // refreshes the DeviceStatus entry. Every monitoring path ends here, directly or
            // through stopDeviceStatusMonitor.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printerName=[{0}], i_deviceStatus=[{1}]", i_printerName, i_deviceStatus.ToString());
                
                // プリンター状態からアイコン情報生成
                switch (i_deviceStatus)
                {
                    // Shown at start and after every stop. Since m_currentStatus becomes
                    // NotMonitor, the next monitorDeviceStatus displays GettingStatus first.
                    case DtDeviceStatus.NotMonitor:  // ステータス取得しない場合           	
                        if (m_iconImageUnmonitor == null) return;
                        this.m_notifyIcon.Icon = this.m_iconImageUnmonitor;
                        this.m_notifyIcon.Text = this.m_iconResource.StatusNameUnmonitor;
                        break;

                    // Shown only while m_currentStatus is NotMonitor, until the monitor reports a
                    // real status.
                    case DtDeviceStatus.GettingStatus:  //　ステータス取得中
                        if (m_iconImageGettingStatus == null) return;
                        this.m_notifyIcon.Icon = this.m_iconImageGettingStatus;
                        // createToolTipText gives the printer name whatever is left of 63
                        // characters after the separator and the status name, and EliipseString
                        // shortens the name to that length. Worked example: a 10-character status
                        // with separator length s leaves 53 − s characters for the name.
                        this.m_notifyIcon.Text = createToolTipText(i_printerName, this.m_iconResource.StatusNameGettingStatus);
                        break;

                    case DtDeviceStatus.Printable:  //　印刷可能状態
                        if (m_iconImagePrintable == null) return;
                        this.m_notifyIcon.Icon = this.m_iconImagePrintable;
                        this.m_notifyIcon.Text = createToolTipText(i_printerName, this.m_iconResource.StatusNamePrintable);
                        break;

                    case DtDeviceStatus.Warning:    //　警告状態
                        if (m_iconImageWarning == null) return;
                        this.m_notifyIcon.Icon = this.m_iconImageWarning;
                        this.m_notifyIcon.Text = createToolTipText(i_printerName, this.m_iconResource.StatusNameWarning);
                        break;

                    case DtDeviceStatus.Error:      //　エラー状態
                        if (m_iconImageError == null) return;
                        this.m_notifyIcon.Icon = this.m_iconImageError;
                        this.m_notifyIcon.Text = createToolTipText(i_printerName, this.m_iconResource.StatusNameError);
                        break;

                    case DtDeviceStatus.Offline:    //　オフライン状態
                        if (m_iconImageOffline == null) return;
                        this.m_notifyIcon.Icon = this.m_iconImageOffline;
                        this.m_notifyIcon.Text = createToolTipText(i_printerName, this.m_iconResource.StatusNameOffline);
                        break;

                    case DtDeviceStatus.Impossible:    //　ステータス取得不可状態 
                        if (m_iconImageImpossible == null) return;
                        this.m_notifyIcon.Icon = this.m_iconImageImpossible;
                        // プリンター名称が未取得の場合はステータスのみ表示
                        if(string.IsNullOrEmpty(i_printerName))
                        {
                             this.m_notifyIcon.Text = this.m_iconResource.StatusNameImpossible;
                        }
                        else
                        {
                            this.m_notifyIcon.Text = createToolTipText(i_printerName, this.m_iconResource.StatusNameImpossible);
                        }
                        break;

                    // Any status value not listed above falls back to the unmonitored image and
                    // text.
                    default:    
                        if (m_iconImageUnmonitor == null) return;
                        this.m_notifyIcon.Icon = this.m_iconImageUnmonitor;
                        this.m_notifyIcon.Text = this.m_iconResource.StatusNameUnmonitor;
                        break;
                }
                
                // プリンター状態更新
                this.m_currentStatus = i_deviceStatus;

                // アイコンテーブル更新
                this.m_iconManager.UpdateIconList(IconType.DeviceStatus, this);
            }
            finally
            {
                // Ends the entry log started at the top of displayDeviceStatus.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンターを監視
        /// </summary>
        /// <param name="i_onTimer">タイマー起動フラグ</param>
        private void monitorDeviceStatus(bool i_onTimer)
        {
            // Returns at once when monitoring is off. Otherwise it shows GettingStatus if the last
            // status was NotMonitor. It then drops the monitor and shows Impossible for an empty
            // name or a UFR2System driver, and otherwise creates, subscribes and starts a monitor,
            // or restarts the one it already has. Because stopDeviceStatusMonitor itself displays
            // NotMonitor, the Impossible paths pass through NotMonitor and end with
            // m_currentStatus set to Impossible. So the next call skips GettingStatus.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            
            // プリンター監視状態の場合
            if (m_isMonitorDeviceStatus)
            {
                // プリンターステータス通知
                if (m_currentStatus == DtDeviceStatus.NotMonitor)  displayDeviceStatus(m_printerName, DtDeviceStatus.GettingStatus);

                // プリンター名称が存在する時は監視を行う
                if (!string.IsNullOrEmpty(m_printerName))
                {
                    // ドライバータイプチェック
                    if (DriverType.UFR2System == CDtPrinterUtility.CheckDriverTypeEx(m_printerName))
                    {
                        // プリンター監視停止処理
                        this.stopDeviceStatusMonitor(true);
                        // プリンターステータス通知
                        this.displayDeviceStatus(m_printerName, DtDeviceStatus.Impossible);
                    }
                    else
                    {
                        // Covers both constructing the monitor and calling Start on it. A failure
                        // in either falls back to the Impossible display below instead of escaping
                        // to the caller.
                        try
                        {
                            // プリンタステータス監視開始取得
                            if (this.m_deviceStatusMonitor == null)
                            {
                                // プリンター監視クラス生成
                                this.m_deviceStatusMonitor = new CDtDeviceMonitor(this.m_printerName);

                                // プリンタステータス変化イベントハンドラ登録
                                this.m_deviceStatusMonitor.DeviceStatusEvent += new EventHandler<CDtDeviceStatusEventArgs>(this.deviceStatusEventHandler);

                                // プリンター監視開始
                                this.m_deviceStatusMonitor.Start();
                            }
                            else
                            {
                                // プリンター監視再開（プリンター情報が更新されていない場合での設定画面からの表示時）
                                this.m_deviceStatusMonitor.Start();
                            }
                        }
                        catch (Exception ex)
                        {
                            // After logging, the monitor is dropped so the next attempt constructs
                            // a new one, and the icon shows Impossible.
                            s_logger.LogErrorException(ex);

                            // プリンター監視停止
                            this.stopDeviceStatusMonitor(true);
                            
                            // ステータス不可ステータス通知
                            this.displayDeviceStatus(m_printerName, DtDeviceStatus.Impossible);
                        }
                    }
                }
                else
                {
                    // プリンター情報が未取得(取得エラー)の場合は監視を行わない

                    // プリンター監視停止
                    this.stopDeviceStatusMonitor(true);

                    // ステータス不可ステータス通知
                    this.displayDeviceStatus(m_printerName, DtDeviceStatus.Impossible);
                }

                // タイマー起動する場合
                if (i_onTimer)
                {
                    // タイマー制御
                    // 初回起動時などにはタイマーがない
                    if (m_timer == null)
                    {
                        // タイマーが無いなら生成
                        m_timer = new DispatcherTimer();
                        // タイマーが止まっていたら設定処理
                        m_timer.Interval = System.TimeSpan.FromMinutes(m_monitoringTime);
                        // The tick handler is attached only here, where the timer is created, so
                        // it is never attached twice. Stopping and then starting restarts a full
                        // interval from now. When it fires, the tick pauses monitoring unless the
                        // job is Executing, Pause or Completed, and then stops the timer. So
                        // monitoring lasts one window after each start or click, for example 3
                        // minutes.
                        m_timer.Tick += new System.EventHandler(this.deviceStatusMonitorTimerTickEventHandler);
                    }

                    // タイマー起動中はタイマー動作を停止
                    if (m_timer.IsEnabled) m_timer.Stop();
                    // タイマー動作開始
                    m_timer.Start();
                }
            }
            // Ends the entry log written at the top of monitorDeviceStatus.
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// プリンター状態変化イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">送信イベントデータ</param>
        private void deviceStatusEventHandler(object sender, CDtDeviceStatusEventArgs e)
        {
            // Passes each status reported by the monitor on to displayDeviceStatus, together with
            // the currently stored printer name.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            
            // プリンターステータス通知
            displayDeviceStatus(this.m_printerName, e.DeviceStatus);

            // Ends the entry log started at the top of deviceStatusEventHandler.
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// プリンタ状態チェックタイマータイマーイベント
        /// </summary>
        /// <param name="_sender">送信者</param>
        /// <param name="_e">送信イベントデータ</param>
        private void deviceStatusMonitorTimerTickEventHandler(object _sender, EventArgs _e)
        {
           // ジョブ状態でプリンター監視停止を判定
           if (this.m_currentJobStatus != DtJobState.Executing && 
               this.m_currentJobStatus != DtJobState.Pause && this.m_currentJobStatus != DtJobState.Completed)
            {
                // プリンター監視停止
                this.stopDeviceStatusMonitor(false);
            }

            // タイマー停止
            if (this.m_timer != null) this.m_timer.Stop();
        }

        /// <summary>
        /// プリンター監視処理を停止
        /// </summary>
        /// <param name="i_dispose">破棄フラグ</param>
        private void stopDeviceStatusMonitor(bool i_dispose)
        {
            // Stops the monitor if one exists. It does not stop the timer.
            if (this.m_deviceStatusMonitor != null)
            {
                // プリンターの監視を終了する
                this.m_deviceStatusMonitor.Stop();
            }

            // true drops the reference. This is needed when the name changes, because a monitor is
            // built for one printer name. false keeps it so Start can resume it. The NotMonitor
            // display that follows resets m_currentStatus, so the next start shows GettingStatus
            // again.
            if (i_dispose) this.m_deviceStatusMonitor = null;

            // プリンター状態更新
            displayDeviceStatus(this.m_printerName, DtDeviceStatus.NotMonitor);		
        }

        /// <summary>
        /// 印刷ログメニュー表示イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">送信イベントデータ</param>
        private void menuShowLogClickEventHandler(object i_sender, System.EventArgs i_e)
        {
            // Logs the menu command and passes on to showLog, which the double-click handler also
            // uses.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                s_logger.LogCommand("MainIcon_Menu_Log_Open.");
                
                showLog(i_sender, i_e);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// ログメニュー表示
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">送信イベントデータ</param>
        private void showLog(object i_sender, System.EventArgs i_e)
        {
            // Raises exactly one event: the fax log event while a FaxReceipt entry exists,
            // otherwise the print log event. With no subscribers, nothing happens.
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                if (this.m_iconManager.ContainsKey(IconType.FaxReceipt))
                {
                    if (ShowFaxReceiptLogEvent != null)
                    {
                        ShowFaxReceiptLogEvent(i_sender, i_e);
                    }
                }
                else
                {
                    if (ShowLogEvent != null)
                    {
                        ShowLogEvent(i_sender, i_e);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンター一覧メニュー表示イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">送信イベントデータ</param>
        private void menuShowPrinterListClickEventHandler(object i_sender, System.EventArgs i_e)
        {
            // Opens the gadget's printer list through the owner first, then raises
            // ShowPrinterListEvent for any subscribers.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                s_logger.LogCommand("MainIcon_Menu_Print_List_Open.");
                
                // ガジェット表示
                this.m_taskTrayMain.ShowGadgetPrinterList();

                // プリンター一覧出力イベント発行
                if (this.ShowPrinterListEvent != null)
                {
                    this.ShowPrinterListEvent(i_sender, i_e);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ヘルプ表示イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">送信イベントデータ</param>
        private void menuShowHelpClickEventHandler(object i_sender, System.EventArgs i_e)
        {
            // Opens the online manual through CDtManualHelper, passing null.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                s_logger.LogCommand("MainIcon_Menu_Help_Open.");
                
                CDtManualHelper.ExecuteOnlineManual(null);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バージョン情報表示メニューイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">送信イベントデータ</param>
        private void menuShowVersionClickEventHandler(object i_sender, System.EventArgs i_e)
        {
            // Keeps at most one version dialog open. A second click brings an inactive dialog to
            // the front and shows it again. An InvalidOperationException from Show or Activate is
            // logged and reported to the user in a message box.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                s_logger.LogCommand("MainIcon_Menu_Version_Dialog_Open.");
                // A null reference means no dialog is open, because the Closed handler clears it.
                if (this.m_versionInfoDialog == null)
                {
                    // バージョン情報ダイアログ生成
                    this.m_versionInfoDialog = new CDtVersionInformationDialog();
                    
                    // 閉じられた時のイベントハンドラを設定
                    this.m_versionInfoDialog.Closed += new System.EventHandler(versionInfoDialogClosedEventHandler);
                    
                    m_versionInfoDialog.Show();
                }
                else
                {
                    // Activate runs only when the dialog is not already the active window.
                    if (!this.m_versionInfoDialog.IsActive)
                    {
                        // アクティブを取得
                        this.m_versionInfoDialog.Activate();
                    }
                    m_versionInfoDialog.Show();
                }
            }
            catch (System.InvalidOperationException Except)
            {
                s_logger.LogErrorException(Except);
                // The message key and the code are passed on to CDtTaskTrayUtility.ShowMessageBox.
                CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0006", "TPM500001");
            }
            finally 
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定画面表示イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">送信イベントデータ</param>
        private void menuShowPropertyClickEventHandler(object i_sender, System.EventArgs i_e)
        {
            // Only logs the command and raises ShowPropertyEvent; the settings window itself is
            // left to the subscriber.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);


                s_logger.LogCommand("MainIcon_Menu_Setting_Window_Open.");
                
                if (ShowPropertyEvent != null)
                {
                   ShowPropertyEvent(i_sender, i_e);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 終了メニューイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">送信イベントデータ</param>
        private void menuExitClickEventHandler(object i_sender, System.EventArgs i_e)
        {
            // The monitor is stopped and dropped before ExitEvent is raised, so status monitoring
            // is halted before the subscriber handles exit.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                s_logger.LogCommand("MainIcon_Menu_Exit.");

                // プリンター監視停止
                this.stopDeviceStatusMonitor(true);

                // 終了イベント発行
                if (this.ExitEvent != null)
                {
                    this.ExitEvent(i_sender, i_e);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バージョン情報ダイアログ閉じられた時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信イベントデータ</param>
        private void versionInfoDialogClosedEventHandler(object sender, EventArgs e)
        {
            // Clearing the reference lets the next version-menu click create a new dialog, rather
            // than showing one that is already closed.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                if (this.m_versionInfoDialog != null)
                {
                    this.m_versionInfoDialog = null;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FAX受領ログ表示イベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信イベントデータ</param>
        private void showFaxReceivedLogEventHandler(object sender, EventArgs e)
        {
            // Reached by a double-click on the fax icon. It logs the command and raises
            // ShowFaxReceiptLogEvent if anyone subscribes.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                s_logger.LogCommand("FaxRecieveIcon_Menu_Fax_Recieve_Log_Window_Open.");
                
                if (ShowFaxReceiptLogEvent != null)
                {
                    ShowFaxReceiptLogEvent(sender, e);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// タスクトレイアイコンクリック時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信イベントデータ</param>
        public override void ClickHandler (object sender, EventArgs e)
        {
            // Acts only on a left-button click whose arguments are MouseEventArgs; any other
            // arguments are ignored. A click restarts monitoring together with a fresh timer
            // window, then activates the gadget.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                MouseEventArgs me = e as MouseEventArgs;
                if (me != null)
                {
                    if (me.Button == MouseButtons.Left)
                    {
                        s_logger.LogCommand("MainIcon_Left_Single_Click.");
                        
                        // プリンター監視開始
                        this.monitorDeviceStatus(true);

                        this.m_taskTrayMain.ActivateGadget();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// タスクトレイアイコンダブルクリック時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信イベントデータ</param>
        public override void DoubeClickHandler (object sender, EventArgs e)
        {
            // A left-button double-click opens a log through showLog, so it opens the fax log
            // while a fax entry exists and the print log otherwise.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                MouseEventArgs me = e as MouseEventArgs;
                if (me != null)
                {
                    if (me.Button == MouseButtons.Left)
                    {
                        s_logger.LogCommand("MainIcon_Left_Double_Click.");
                        
                        this.showLog(sender, e);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        
        #region protectedメソッド
        /// <summary>
        /// Disposes the icon manager, the fax icon, the menu and every image. The images are also
        /// set to null, so any later displayDeviceStatus returns early instead of using a disposed
        /// icon.
        /// </summary>
        public override void DisposeImpl()
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                this.m_iconManager.Dispose();
                this.m_faxReceiptIcon.Dispose();
                this.m_contextMenu.Dispose();
                this.m_iconImagePrintable.Dispose();
                this.m_iconImagePrintable = null;
                this.m_iconImageWarning.Dispose();
                this.m_iconImageWarning = null;
                this.m_iconImageError.Dispose();
                this.m_iconImageError = null;
                this.m_iconImageGettingStatus.Dispose();
                this.m_iconImageGettingStatus = null;
                this.m_iconImageOffline.Dispose();
                this.m_iconImageOffline = null;
                this.m_iconImageUnmonitor.Dispose();
                this.m_iconImageUnmonitor = null;
                this.m_iconImageImpossible.Dispose();
                this.m_iconImageImpossible = null;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        
        #region デストラクタ
        /// <summary>
        /// 終了処理
        /// </summary>
        ~CDtMainIcon()
        {
            // Calls Dispose(false) when the object is finalized.
            Dispose(false);
        }
        #endregion

    }
}
