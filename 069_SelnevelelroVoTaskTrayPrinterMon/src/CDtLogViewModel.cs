/*
 * Backs a printer-monitor window with three log lists (print, fax send and fax receive), each held
 * in an ObservableCollection that CDtLogFilesHandler reads from storage the first time it is
 * needed. A list is loaded lazily, either by its property getter while its tab is the selected one
 * or by the matching Add method. A failed read calls the read-failure callback, then replaces the
 * list with an empty one and saves it. Adds and clears write the list back, and UpdateLogs applies
 * the retention days set by SetLogKeepPeriod to every loaded list. ResetDisplayPrinter and
 * ResetDisplayFax rebuild the target lists with an All entry first, and the selected target
 * decides whether a clear removes one printer's entries or everything, after the clear callback
 * registered through SetMessageDelegate confirms.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Security;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Reflection;

using Selnevel.elroVo.TaskTray.Gadget;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// Replacing a selection or a target list is reported through PropertyChanged, while adding or
    /// removing log entries reaches the view through the collections' own change events.
    /// </summary>
    public class CDtLogViewModel : INotifyPropertyChanged
    {
        #region Members
        private const string s_moduleId = "TPM";
        /// <summary>
        /// One logger shared by all instances, keyed by the module id above. Most operations write
        /// their start and end entries, with the end entry in a finally block so it appears even on
        /// an early return or an exception.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

		// 監視モニタのタブ（プリント or ファクス送信 or ファクス受信）
        private DtMonitorLogType m_selected;
        /// <summary>
        /// Which monitor tab is active. Each log getter reads from storage only while its own type
        /// is selected here.
        /// </summary>
        public DtMonitorLogType SelectedLogType
        {
            get { return m_selected; }
            set 
            { 
                m_selected = value;
                OnPropertyChanged("SelectedLogType");
                //モニタタブが遷移した時、各タブの状態を更新するために、View上のListBoxをリフレッシュさせる
                //これ自体にロジック的な意味はない
                if (m_selected == DtMonitorLogType.Print)
                {
                    // A bound view re-reads PrintLogs in response, and the getter loads the list
                    // from storage on that first access now that Print is selected.
                    OnPropertyChanged("PrintLogs"); 
                }
                else if (m_selected == DtMonitorLogType.FaxSend)
                {
                    OnPropertyChanged("FaxSendLogs");
                }
                else if (m_selected == DtMonitorLogType.FaxReceive)
                {
                    OnPropertyChanged("FaxReceiveLogs");
                }
            }
        }

		// プリントモニタのみ表示指定① - 初期値false
		private bool m_isPrintOnly = false;
		// プリントモニタのみ表示指定② - Printerのみ接続時、ファクス関連リスト非表示
		public bool IsPrintOnly
		{
			get { return m_isPrintOnly; }
			set
			{
				m_isPrintOnly = value;
				OnPropertyChanged("IsPrintOnly");
			}
		}

		// 監視モニタログ取得失敗時の通知メソッドの変数
		private MessageFailedReadDelegate m_messageFailedReadDelegate = null;
		// ログ削除時の通知メソッドの変数
		private MessageClearLogDelegate m_massgeDelegateClearLog = null;

        // ログ保存日数
        private int m_keepDaysPrint = DEFAULT_PRINTLOG_PERIOD;
        /// <summary>
        /// These retention values are read by every ReadLogs and UpdateLogs call below, so changing
        /// them affects the next load or update but does not reload a list already in memory.
        /// </summary>
        private int m_keepDaysFaxSend = DEFAULT_FAXSENDLOG_PERIOD;
        private int m_keepDaysFaxReceive = DEFAULT_FAXRECLOG_PERIOD;

        // ログ保存日数を設定する。
        //  指定された日数が不正の場合、デフォルト値を設定。
        public void SetLogKeepPeriod(int i_print, int i_faxSend, int i_faxRecieve, bool i_asDefault)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_print=[{0}], i_faxSend=[{1}], i_faxRecieve=[{2}], Set as default=[{3}]", i_print, i_faxSend, i_faxRecieve, i_asDefault);

                // Each period is checked on its own against an inclusive range of 1 to 99 days,
                // and an out-of-range value falls back to 30. When i_asDefault is true, all three
                // become 30 whatever was passed. Example: (0, 50, 120, false) gives print 30, fax
                // send 50, fax receive 30, and (10, 10, 10, true) gives 30 for each.
                if (!i_asDefault && MIN_PRINTLOG_PERIOD <= i_print && i_print <= MAX_PRINTLOG_PERIOD)
                {
                    m_keepDaysPrint = i_print;
                }
                else
                {
                    m_keepDaysPrint = DEFAULT_PRINTLOG_PERIOD;
                }
                if (!i_asDefault && MIN_FAXSENDLOG_PERIOD <= i_faxSend && i_faxSend <= MAX_FAXSENDLOG_PERIOD)
                {
                    m_keepDaysFaxSend = i_faxSend;
                }
                else
                {
                    m_keepDaysFaxSend = DEFAULT_FAXSENDLOG_PERIOD;
                }
                if (!i_asDefault && MIN_FAXRECLOG_PERIOD <= i_faxRecieve && i_faxRecieve <= MAX_FAXRECLOG_PERIOD)
                {
                    m_keepDaysFaxReceive = i_faxRecieve;
                }
                else
                {
                    m_keepDaysFaxReceive = DEFAULT_FAXRECLOG_PERIOD;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ログ更新
        /// </summary>
        /// <remarks>
        /// ログリストを取得していない場合は何もしません。
        /// </remarks>
		public void UpdateLogs()
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ログリスト作成
                if (m_printLogs != null)
                {
                    // A list that was never loaded is still null and is skipped, so only tabs that
                    // were opened or received an Add are touched. A list is saved only when
                    // UpdateLogs returns a count above zero; otherwise the stored copy is left as
                    // it is.
                    if (CDtLogFilesHandler.UpdateLogs<CDtLogObjectPrint>(m_printLogs, m_keepDaysPrint) > 0)
                    {
                        CDtLogFilesHandler.SaveLogs<CDtLogObjectPrint>(m_printLogs);
                    }
                }

                if (m_faxSendLogs != null)
                {
                    if (CDtLogFilesHandler.UpdateLogs<CDtLogObjectFaxSend>(m_faxSendLogs, m_keepDaysFaxSend) > 0)
                    {
                        CDtLogFilesHandler.SaveLogs<CDtLogObjectFaxSend>(m_faxSendLogs);
                    }
                }

                if (m_faxReceiveLogs != null)
                {
                    if (CDtLogFilesHandler.UpdateLogs<CDtLogObjectFaxReceive>(m_faxReceiveLogs, m_keepDaysFaxReceive) > 0)
                    {
                        CDtLogFilesHandler.SaveLogs<CDtLogObjectFaxReceive>(m_faxReceiveLogs);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        // 通知処理をRegister
        public void SetMessageDelegate(MessageFailedReadDelegate i_messageFailedReadDelegate, MessageClearLogDelegate i_massgeDelegateClearLog)
        {
            // Either argument may be null. The read-failure callback is null-checked before use,
            // but the Clear methods call the clear callback directly whenever their list already
            // exists, so it has to be registered before a clear on a loaded list.
            m_messageFailedReadDelegate = i_messageFailedReadDelegate;
            m_massgeDelegateClearLog = i_massgeDelegateClearLog;
        }
		#endregion //Members

		#region PrintLog Part
        /// <summary>
        /// Print retention: default 30 days, and SetLogKeepPeriod accepts 1 to 99 inclusive.
        /// </summary>
        public const int DEFAULT_PRINTLOG_PERIOD = 30;
        private const int MIN_PRINTLOG_PERIOD = 1;
        private const int MAX_PRINTLOG_PERIOD = 99;

        private ObservableCollection<CDtLogObjectPrint> m_printLogs;
        public ObservableCollection<CDtLogObjectPrint> PrintLogs
        {
            get
            {
				// プリントログが選択されていたら、プロパティ的な謎の処理をして、内部変数を初期化する
                if (m_selected == DtMonitorLogType.Print)
                {
                    // Only the first access loads. Later reads return the cached collection until
                    // something clears it, and while another tab is selected a null list is
                    // returned as is.
                    if (m_printLogs == null)
                    {
                        try
                        {
                            // If ReadLogs throws, m_printLogs stays null. The handler's
                            // ClearPrintLog(null) then assigns a new empty collection and saves
                            // it, so once the handler returns, the getter hands back an empty list
                            // rather than null.
                            m_printLogs = CDtLogFilesHandler.ReadLogs<CDtLogObjectPrint>(m_keepDaysPrint);
                        }
                        catch (IOException ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadPrintLog();
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadPrintLog();
                        }
                        catch (SecurityException ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadPrintLog();
                        }
                        catch (XmlException ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadPrintLog();
                        }
                        catch (Exception ex)
                        {
                            // The final catch-all sends every other read error down the same log,
                            // notify and empty path as the specific cases above it.
                            s_logger.LogErrorException(ex);
                            handleFailedReadPrintLog();
                        }
                        return m_printLogs;
                    }
                }
                return m_printLogs;
            }
            private set
            {
                m_printLogs = value;
                OnPropertyChanged("PrintLogs");
            }
        }
		// 印刷ログの内部変数にAddする処理
        public void AddPrintLog(CDtLogObjectPrint i_log)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // If no tab has loaded the print list yet, it is read here with the same failure
                // path as the getter. The new entry is then appended either to the stored history
                // or, after a failed read, to a fresh empty list.
                if (m_printLogs == null)
                {
                    try
                    {
                        m_printLogs = CDtLogFilesHandler.ReadLogs<CDtLogObjectPrint>(m_keepDaysPrint);
                    }
                    catch (IOException ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadPrintLog();
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadPrintLog();
                    }
                    catch (SecurityException ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadPrintLog();
                    }
                    catch (XmlException ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadPrintLog();
                    }
                    catch (Exception ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadPrintLog();
                    }
                }
                m_printLogs.Add(i_log);
                // An add is always followed by a retention update and an unconditional save,
                // unlike UpdateLogs, which saves only on a positive count.
                CDtLogFilesHandler.UpdateLogs<CDtLogObjectPrint>(m_printLogs, m_keepDaysPrint);
                CDtLogFilesHandler.SaveLogs<CDtLogObjectPrint>(m_printLogs);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Only CDtBaseXmlLoadException is handled here; any other exception from the
                // update or save leaves the method after the end log entry.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

		// プリントログの取得に失敗したらログをクリアして、通知処理を呼ぶ
        private void handleFailedReadPrintLog()
        {
            try
            {
                // The callback is told which log failed before the list is emptied. The field is
                // still null on both calling paths, so ClearPrintLog takes its no-confirmation
                // branch, creating an empty collection and saving it over the stored print log.
                if (m_messageFailedReadDelegate != null)
                {
                    m_messageFailedReadDelegate(DtMonitorLogType.Print);
                }
                ClearPrintLog(null);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
            }
        }

		// プリントログの内部変数のクリア処理
        private ICommand m_clearPrintLogCommand;
        public ICommand ClearPrintLogCommand
        {
            get
            {
                if (m_clearPrintLogCommand == null)
                {
                    // Created once on first access and cached, so the view always binds to the
                    // same command object.
                    m_clearPrintLogCommand = new RelayCommand(param => ClearPrintLog(param), param => CanClearPrintLog(param));
                }
                return m_clearPrintLogCommand;
            }
        }
        /// <summary>
        /// Virtual so a derived view model can disable clearing; here it always allows it, leaving
        /// the command enabled.
        /// </summary>
        protected virtual bool CanClearPrintLog(Object param)
        {
            return true;
        }
        protected virtual void ClearPrintLog(Object param)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Null means the list was never loaded or a read just failed. In that case an
                // empty list is saved without asking the clear callback.
                if (m_printLogs == null)
                {
					// 内部のログ保存用変数がnullならはじめから空で作り直す
                    m_printLogs = new ObservableCollection<CDtLogObjectPrint>();
                }
                else
                {
					// 内部のログ保存用変数メンバがいるならクリア処理
                    if (m_selectedPrintTarget != null && m_selectedPrintTarget.DisplayType == DisplayTargetType.Printer)
                    {
                        // With a Printer-type target selected, the callback receives that
                        // printer's name and type, and on approval CDtLogFilesHandler.ClearLog is
                        // given the list and that name. Example: a target with TargetName "P1" and
                        // type Printer passes "P1" to both calls.
                        String printerName = m_selectedPrintTarget.TargetName;
                        bool isDelete = m_massgeDelegateClearLog(DtMonitorLogType.Print, printerName, m_selectedPrintTarget.DisplayType);
                        if (isDelete == false)
                        {
                            // Returning inside the try still runs the finally, so the end log
                            // entry is written, but SaveLogs is skipped and storage is unchanged.
                            return;
                        }
                        CDtLogFilesHandler.ClearLog<CDtLogObjectPrint>(m_printLogs, printerName);
                    }
                    else
                    {
                        // The All entry, any other non-Printer type, or no selection at all sends
                        // a null printer name. The type is All when nothing is selected, and the
                        // entry's own type otherwise; on approval the whole list is emptied.
                        DisplayTargetType displayType = (m_selectedPrintTarget != null) ? m_selectedPrintTarget.DisplayType : DisplayTargetType.All;
                        bool isDelete = m_massgeDelegateClearLog(DtMonitorLogType.Print, null, displayType);
                        if (isDelete == false)
                        {
                            return;
                        }
                        m_printLogs.Clear();
                    }
                }
                // Reached from the null case and from both approved branches, and writes the
                // resulting list to storage.
                CDtLogFilesHandler.SaveLogs<CDtLogObjectPrint>(m_printLogs);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion //PrintLog Part

        #region FaxSendLog Part
        /// <summary>
        /// Fax-send retention: default 30 days, and SetLogKeepPeriod accepts 1 to 99 inclusive.
        /// </summary>
        public const int DEFAULT_FAXSENDLOG_PERIOD = 30;
        private const int MIN_FAXSENDLOG_PERIOD = 1;
        private const int MAX_FAXSENDLOG_PERIOD = 99;

        private ObservableCollection<CDtLogObjectFaxSend> m_faxSendLogs;
        public ObservableCollection<CDtLogObjectFaxSend> FaxSendLogs
        {
            get
            {
                if (m_selected == DtMonitorLogType.FaxSend)
                {
                    // Same lazy load as PrintLogs: it runs only while FaxSend is selected and only
                    // on first access, and a failed read goes through handleFailedReadFaxSendLog
                    // and leaves an empty list.
                    if (m_faxSendLogs == null)
                    {
                        try
                        {
                            m_faxSendLogs = CDtLogFilesHandler.ReadLogs<CDtLogObjectFaxSend>(m_keepDaysFaxSend);
                        }
                        catch (IOException ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadFaxSendLog();
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadFaxSendLog();
                        }
                        catch (SecurityException ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadFaxSendLog();
                        }
                        catch (XmlException ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadFaxSendLog();
                        }
                        catch (Exception ex)
                        {
                            s_logger.LogErrorException(ex);
                            handleFailedReadFaxSendLog();
                        }
                        return m_faxSendLogs;
                    }
                }
                return m_faxSendLogs;
            }
            private set
            {
                m_faxSendLogs = value;
                OnPropertyChanged("FaxSendLogs");
            }
        }
        public void AddFaxSendLog(CDtLogObjectFaxSend i_log)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_faxSendLogs == null)
                {
                    try
                    {
                        // Loads the fax-send history on demand when no tab has done so, so an
                        // incoming entry is added to the stored history instead of replacing it.
                        m_faxSendLogs = CDtLogFilesHandler.ReadLogs<CDtLogObjectFaxSend>(m_keepDaysFaxSend);
                    }
                    catch (IOException ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadFaxSendLog();
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadFaxSendLog();
                    }
                    catch (SecurityException ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadFaxSendLog();
                    }
                    catch (XmlException ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadFaxSendLog();
                    }
                    catch (Exception ex)
                    {
                        s_logger.LogErrorException(ex);
                        handleFailedReadFaxSendLog();
                    }
                }
                m_faxSendLogs.Add(i_log);
                // The entry is added first so that the retention update sees it, and then the list
                // is saved unconditionally.
                CDtLogFilesHandler.UpdateLogs<CDtLogObjectFaxSend>(m_faxSendLogs, m_keepDaysFaxSend);
                CDtLogFilesHandler.SaveLogs<CDtLogObjectFaxSend>(m_faxSendLogs);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void handleFailedReadFaxSendLog()
        {
            try
            {
                // Same order as the print handler: the callback is notified with FaxSend, then
                // ClearFaxSendLog runs with a still-null list, so an empty one is created and
                // saved without confirmation.
                if (m_messageFailedReadDelegate != null)
                {
                    m_messageFailedReadDelegate(DtMonitorLogType.FaxSend);
                }
                ClearFaxSendLog(null);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
            }
        }

        private ICommand m_clearFaxSendLogCommand;
        public ICommand ClearFaxSendLogCommand
        {
            get
            {
                if (m_clearFaxSendLogCommand == null)
                {
                    // Created once and cached; CanClearFaxSendLog always allows execution.
                    m_clearFaxSendLogCommand = new RelayCommand(param => ClearFaxSendLog(param), param => CanClearFaxSendLog(param));
                }
                return m_clearFaxSendLogCommand;
            }
        }
        protected virtual bool CanClearFaxSendLog(Object param)
        {
            return true;
        }
        //モニタ－のツール操作：ログ情報削除
        protected virtual void ClearFaxSendLog(Object param)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // A never-loaded or failed list is replaced by an empty one and saved without
                // asking the clear callback.
                if (m_faxSendLogs == null)
                {
                    // 内部のログ保存用変数がnullならはじめから空で作り直す
                    m_faxSendLogs = new ObservableCollection<CDtLogObjectFaxSend>();
                }
                else
                {
                    // 内部のログ保存用変数メンバがいるならクリア処理
                    if (m_selectedFaxSendTarget != null && m_selectedFaxSendTarget.DisplayType == DisplayTargetType.Printer)
                    {
                        // m_selectedFaxSendTarget is set by ResetDisplayFax together with the
                        // fax-receive target, so both tabs start with the same selection, though
                        // the two setters can change them separately.
                        String printerName = m_selectedFaxSendTarget.TargetName;
                        bool isDelete = m_massgeDelegateClearLog(DtMonitorLogType.FaxSend, printerName, m_selectedFaxSendTarget.DisplayType);
                        if (isDelete == false)
                        {
                            return;
                        }
                        CDtLogFilesHandler.ClearLog<CDtLogObjectFaxSend>(m_faxSendLogs, printerName);
                    }
                    else
                    {
                        // With the All entry or no selection, the callback gets a null name, and
                        // on approval every fax-send entry is removed.
                        DisplayTargetType displayType = (m_selectedFaxSendTarget != null) ? m_selectedFaxSendTarget.DisplayType : DisplayTargetType.All;
                        bool isDelete = m_massgeDelegateClearLog(DtMonitorLogType.FaxSend, null, displayType);
                        if (isDelete == false)
                        {
                            return;
                        }
                        m_faxSendLogs.Clear();
                    }
                }
                // Saves the emptied or filtered list; skipped when the callback declined.
                CDtLogFilesHandler.SaveLogs<CDtLogObjectFaxSend>(m_faxSendLogs);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion //FaxSendLog Part

        #region FaxReceiveLog Part
        /// <summary>
        /// Fax-receive retention: default 30 days, and SetLogKeepPeriod accepts 1 to 99 inclusive.
        /// </summary>
        public const int DEFAULT_FAXRECLOG_PERIOD = 30;
        private const int MIN_FAXRECLOG_PERIOD = 1;
        private const int MAX_FAXRECLOG_PERIOD = 99;

        private ObservableCollection<CDtLogObjectFaxReceive> m_faxReceiveLogs;
        public ObservableCollection<CDtLogObjectFaxReceive> FaxReceiveLogs
        {
            get
            {
                if (m_selected == DtMonitorLogType.FaxReceive)
                {
                    if (m_faxReceiveLogs == null)
                    {
                        try
                        {
                            // These catch clauses write nothing to s_logger, so a read failure
                            // here shows only through the read-failure callback and the emptied
                            // list.
                            m_faxReceiveLogs = CDtLogFilesHandler.ReadLogs<CDtLogObjectFaxReceive>(m_keepDaysFaxReceive);
                        }
                        catch (IOException) { handleFailedReadFaxRecieveLog(); }
                        catch (UnauthorizedAccessException) { handleFailedReadFaxRecieveLog(); }
                        catch (SecurityException) { handleFailedReadFaxRecieveLog(); }
                        catch (XmlException) { handleFailedReadFaxRecieveLog(); }
                        catch (Exception) { handleFailedReadFaxRecieveLog(); }
                        return m_faxReceiveLogs;
                    }
                }
                return m_faxReceiveLogs;
            }
            private set
            {
                m_faxReceiveLogs = value;
                OnPropertyChanged("FaxReceiveLogs");
            }
        }
        public void AddFaxReceiveLog(CDtLogObjectFaxReceive i_log)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_faxReceiveLogs == null)
                {
                    try
                    {
                        // Same on-demand load as the other Add methods, with the same silent catch
                        // clauses as the FaxReceiveLogs getter.
                        m_faxReceiveLogs = CDtLogFilesHandler.ReadLogs<CDtLogObjectFaxReceive>(m_keepDaysFaxReceive);
                    }
                    catch (IOException) { handleFailedReadFaxRecieveLog(); }
                    catch (UnauthorizedAccessException) { handleFailedReadFaxRecieveLog(); }
                    catch (SecurityException) { handleFailedReadFaxRecieveLog(); }
                    catch (XmlException) { handleFailedReadFaxRecieveLog(); }
                    catch (Exception) { handleFailedReadFaxRecieveLog(); }
                }
                m_faxReceiveLogs.Add(i_log);
                CDtLogFilesHandler.UpdateLogs<CDtLogObjectFaxReceive>(m_faxReceiveLogs, m_keepDaysFaxReceive);
                CDtLogFilesHandler.SaveLogs<CDtLogObjectFaxReceive>(m_faxReceiveLogs);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void handleFailedReadFaxRecieveLog()
        {
            try
            {
                if (m_messageFailedReadDelegate != null)
                {
                    // Notifies with FaxReceive, then ClearFaxReceiveLog finds the field null and
                    // creates and saves an empty list.
                    m_messageFailedReadDelegate(DtMonitorLogType.FaxReceive);
                }
                ClearFaxReceiveLog(null);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
            }
        }

        private ICommand m_clearFaxReceiveLogCommand;
        public ICommand ClearFaxReceiveLogCommand
        {
            get
            {
                if (m_clearFaxReceiveLogCommand == null)
                {
                    // Created once and cached; CanClearFaxReceiveLog always allows execution.
                    m_clearFaxReceiveLogCommand = new RelayCommand(param => ClearFaxReceiveLog(param), param => CanClearFaxReceiveLog(param));
                }
                return m_clearFaxReceiveLogCommand;
            }
        }
        protected virtual bool CanClearFaxReceiveLog(Object param)
        {
            return true;
        }
        protected virtual void ClearFaxReceiveLog(Object param)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // A never-loaded or failed list is replaced by an empty one and saved without
                // confirmation.
                if (m_faxReceiveLogs == null)
                {
                    // 内部のログ保存用変数がnullならはじめから空で作り直す
                    m_faxReceiveLogs = new ObservableCollection<CDtLogObjectFaxReceive>();
                }
                else
                {
                    // 内部のログ保存用変数メンバがいるならクリア処理
                    if (m_selectedFaxRecieveTarget != null && m_selectedFaxRecieveTarget.DisplayType == DisplayTargetType.Printer)
                    {
                        // Uses the fax-receive selection, which ResetDisplayFax initialises to the
                        // same entry as the fax-send one.
                        String printerName = m_selectedFaxRecieveTarget.TargetName;
                        bool isDelete = m_massgeDelegateClearLog(DtMonitorLogType.FaxReceive, printerName, m_selectedFaxRecieveTarget.DisplayType);
                        if (isDelete == false)
                        {
                            return;
                        }
                        CDtLogFilesHandler.ClearLog<CDtLogObjectFaxReceive>(m_faxReceiveLogs, printerName);
                    }
                    else
                    {
                        // With All or no selection, the callback gets a null name, and on approval
                        // the whole fax-receive list is emptied.
                        DisplayTargetType displayType = (m_selectedFaxRecieveTarget != null) ? m_selectedFaxRecieveTarget.DisplayType : DisplayTargetType.All;
                        bool isDelete = m_massgeDelegateClearLog(DtMonitorLogType.FaxReceive, null, displayType);
                        if (isDelete == false)
                        {
                            return;
                        }
                        m_faxReceiveLogs.Clear();
                    }
                }
                CDtLogFilesHandler.SaveLogs<CDtLogObjectFaxReceive>(m_faxReceiveLogs);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion //FaxReceiveLog Part

        #region DisplayPrinterName, DisplayFaxName, DisplayReceiveName

        /// <summary>
        /// Decides what ClearPrintLog removes: a Printer-type target limits the clear to that
        /// printer's name, and anything else clears the whole list.
        /// </summary>
        private CDtDisplayTarget m_selectedPrintTarget;
        public CDtDisplayTarget SelectedPrintTarget
        {
            get { return m_selectedPrintTarget; }
            set 
            {
                m_selectedPrintTarget = value;
                OnPropertyChanged("SelectedPrintTarget");
            }
        }

        private CDtDisplayTarget m_selectedFaxSendTarget;
        /// <summary>
        /// Selection for the fax-send tab, read by ClearFaxSendLog in the same way that
        /// SelectedPrintTarget is read for print.
        /// </summary>
        public CDtDisplayTarget SelectedFaxSendTarget
        {
            get { return m_selectedFaxSendTarget; }
            set 
            {
                m_selectedFaxSendTarget = value;
                OnPropertyChanged("SelectedFaxSendTarget");
            }
        }

        private CDtDisplayTarget m_selectedFaxRecieveTarget;
        /// <summary>
        /// Selection for the fax-receive tab; ResetDisplayFax writes this field directly and
        /// notifies afterwards.
        /// </summary>
        public CDtDisplayTarget SelectedFaxRecieveTarget
        {
            get { return m_selectedFaxRecieveTarget; }
            set
            {
                m_selectedFaxRecieveTarget = value;
                OnPropertyChanged("SelectedFaxRecieveTarget");
            }
        }

        private ObservableCollection<CDtDisplayTarget> m_displayPrinters;
        public ObservableCollection<CDtDisplayTarget> DisplayPrinters
        {
            get
            {
                // If read before ResetDisplayPrinter has run, the list is created empty, without
                // the All entry that initializeDisplayPrinters adds.
                if (m_displayPrinters == null)
                {
                    m_displayPrinters = new ObservableCollection<CDtDisplayTarget>();
                }
                return m_displayPrinters;
            }
        }

        // ディスプレイされるプリンターリストにClear後にAdd。
        public void ResetDisplayPrinter(IList<CDtDisplayTarget> i_displayTargets)
        {
            // Clears the list and adds the All entry before anything else, so All is always the
            // first item after a reset.
            initializeDisplayPrinters();
            if (i_displayTargets == null || i_displayTargets.Count == 0)
            {
                // With no targets given, only the All entry exists, and it becomes the print
                // selection.
                foreach (CDtDisplayTarget displayTarget in m_displayPrinters)
                {
                    if (displayTarget.DisplayType == DisplayTargetType.All)
                    {
                        m_selectedPrintTarget = displayTarget;
                    }
                }
            }
            else
            {
                // Each given target is appended after All. When several have IsDisplayTarget set,
                // the last one wins, and when none has it, the previous selection is kept
                // unchanged. Example: [A, B(flag), C(flag)] gives the list [All, A, B, C] with C
                // selected.
                foreach (CDtDisplayTarget displayTarget in i_displayTargets)
                {
                    m_displayPrinters.Add(displayTarget);
                    if (displayTarget.IsDisplayTarget)
                    {
                        m_selectedPrintTarget = displayTarget;
                    }
                }
            }
            // The selection field was set directly, bypassing its setter, so both notifications
            // are raised here once the list is complete.
            OnPropertyChanged("DisplayPrinters");
            OnPropertyChanged("SelectedPrintTarget");
        }

        // プリンターリストを初期化する。
        // プリンターリストがnullならリストを作成する。
        // プリンターリストがnullでない場合はリストをclearする。
        // コンボボックスの先頭に表示されるALL PRINTERを作る。
        private void initializeDisplayPrinters()
        {
            if (m_displayPrinters == null)
            {
                m_displayPrinters = new ObservableCollection<CDtDisplayTarget>();
            }
            else
            {
                m_displayPrinters.Clear();
            }
            // Built fresh on every reset, so the All entry is a new object each time and a
            // previously selected All entry is no longer in the list.
            CDtDisplayTarget newTarget = new CDtDisplayTarget();
            newTarget.DisplayType = DisplayTargetType.All;
            // FindResource throws when the key is missing, and Application.Current must exist, so this
            // runs only inside the running WPF application.
            newTarget.DisplayName = (string)Application.Current.FindResource("GL_TPM_0005_0008"); //All Printers ※多言語対応するだけの文字列
            m_displayPrinters.Add(newTarget);
        }



        private ObservableCollection<CDtDisplayTarget> m_displayFaxs;
        public ObservableCollection<CDtDisplayTarget> DisplayFaxs
        {
            get
            {
                // Created empty on first read if ResetDisplayFax has not run yet.
                if (m_displayFaxs == null)
                {
                    m_displayFaxs = new ObservableCollection<CDtDisplayTarget>();
                }
                return m_displayFaxs;
            }
        }

        // ディスプレイ対象をクリアしてから、一旦リセットしてからそのリストをAddする
        public void ResetDisplayFax(IList<CDtDisplayTarget> i_displayTargets)
        {
            // Builds the fax list the same way ResetDisplayPrinter builds the printer list, but
            // each chosen entry is stored as both the fax-send and the fax-receive selection.
            initializeDisplayFaxs();
            if (i_displayTargets == null || i_displayTargets.Count == 0)
            {
                foreach (CDtDisplayTarget displayTarget in m_displayFaxs)
                {
                    if (displayTarget.DisplayType == DisplayTargetType.All)
                    {
                        m_selectedFaxSendTarget = displayTarget;
                        m_selectedFaxRecieveTarget = displayTarget;
                    }
                }
            }
            else
            {
                foreach (CDtDisplayTarget displayTarget in i_displayTargets)
                {
                    m_displayFaxs.Add(displayTarget);
                    if (displayTarget.IsDisplayTarget)
                    {
                        m_selectedFaxSendTarget = displayTarget;
                        m_selectedFaxRecieveTarget = displayTarget;
                    }
                }
            }
            OnPropertyChanged("DisplayFaxs");
            // Both selection fields were assigned directly, so each gets its own notification
            // after the list is rebuilt.
            OnPropertyChanged("SelectedFaxSendTarget");
            OnPropertyChanged("SelectedFaxRecieveTarget");
        }

		// ディスプレイ対象一覧の初期化
        private void initializeDisplayFaxs()
        {
            if (m_displayFaxs == null)
            {
                m_displayFaxs = new ObservableCollection<CDtDisplayTarget>();
            }
            else
            {
                m_displayFaxs.Clear();
            }
            CDtDisplayTarget newTarget = new CDtDisplayTarget();
            newTarget.DisplayType = DisplayTargetType.All;
            // Uses the same resource key as the printer list, so the first fax entry shows the
            // same localized text.
            newTarget.DisplayName = (string)Application.Current.FindResource("GL_TPM_0005_0008"); //All Printers ※多言語対応するだけの文字列
            m_displayFaxs.Add(newTarget);
        }
        #endregion //DisplayName Part


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, the event field is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
