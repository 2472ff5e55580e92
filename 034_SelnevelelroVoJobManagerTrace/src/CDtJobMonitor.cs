/*
 * Monitors one device, addressed by IP, for print jobs, fax sends and fax receipts that belong to
 * a given machine name and user, and raises the results as events on the thread that created the
 * object. The constructor starts a background STA thread with its own dispatcher and waits for it;
 * most public calls and most tracer, listener and flag changes are then marshalled onto that
 * dispatcher. SetMonitor enables a job type by creating its tracer or fax log handler, and AddJob
 * and RemoveJob act on a type only after that. Device notifications arrive through a shared notify
 * listener, are filtered by machine and owner, enriched with device job data and fed back through
 * AddJob, while tracer status changes and fax results are posted to the owner dispatcher. A
 * two-minute timer re-registers the device events, and Dispose withdraws them before stopping the
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.JobManager.Trace {
    /// <summary>ジョブモニタクラス。</summary>
    public class CDtJobMonitor : IDisposable {

        #region --- 定数定義 ---

        /// <summary>デバイスの取得リトライ回数</summary>
        private const int MAX_RETRY_COUNT = 2;

        #endregion

        #region --- メンバー変数 ---

        /// <summary>モニター向けスレッド</summary>
        private Thread m_monitorThread;

        /// <summary>モニター向けディスパッチャ</summary>
        private Dispatcher m_monitorDispatcher;

        /// <summary>呼び出し元ディスパッチャ</summary>
        private Dispatcher m_ownerDispatcher;

        /// <summary>機能オプションパラメータ</summary>
        private CDtOptionParameter m_optionParameter;

        /// <summary>DeviceLogレスポンスリスナー インスタンス</summary>
        private CDtNotifyListener m_notifyListener;

        /// <summary>ジョブ追跡モニタRawデータ監視プリント</summary>
        private CDtPrintJobTracer m_printJobTracer;

        /// <summary>ジョブ追跡モニタRawデータ監視ファクス送信</summary>
        private CDtFaxJobTracer m_faxJobTracer;

        /// <summary>ファクス受信ログハンドラー</summary>
        private CDtDeviceLogHandler<CDtFaxLog> m_faxRecieveLogHandler;

        /// <summary>Timer</summary>
        private DispatcherTimer m_timer;

        /// <summary>IPアドレス</summary>
        private IPAddress m_ipAddress;
        /// <summary>マシン名</summary>
        private string m_machineName;
        /// <summary>ジョブ所有者</summary>
        private string m_userName;

        /// <summary>コンパクト機器機種名リスト</summary>
        private IList<string> m_compactDeviceIncludeNames;

        /// <summary>トレースジョブ間隔時間</summary>
        private int m_traceJobPeriod;

        /// <summary>EventMonitor設定上プリント</summary>
        private bool m_onEventPrint;
        /// <summary>EventMonitor設定上ファクス送信</summary>
        private bool m_onEventFaxSend;
        /// <summary>EventMonitor設定上ファクス受信</summary>
        private bool m_onEventFaxRecieve;

        /// <summary>JobMonitor設定上プリント</summary>
        private bool m_onMonitorPrint;
        /// <summary>JobMonitor設定上ファクス送信</summary>
        private bool m_onMonitorFaxSend;
        /// <summary>JobMonitor設定上ファクス受信</summary>
        private bool m_onMonitorFaxRecieve;

        /// <summary>リソース解放判定フラグ</summary>
        private bool m_disposed = false;

        #endregion

        #region --- プロパティ ---

        /// <summary>
        /// 機能オプションパラメータを取得します。
        /// </summary>
        /// <value>機能オプションパラメータ</value>
        private CDtOptionParameter OptionParameter {
            // Built on first access from the address the constructor parsed, then reused, so every
            // IsSupportUnicode query in this class goes through this one instance.
            get {
                if(m_optionParameter == null) {
                    m_optionParameter = new CDtOptionParameter(m_ipAddress);
                }
                return m_optionParameter;
            }
        }

        /// <summary>機器IPアドレス</summary>
        public string IpAddress {
            get {
                string ret = null;
                // Yields the textual form of the parsed address, or null while none is stored.
                if(m_ipAddress != null) {
                    ret = m_ipAddress.ToString();
                }
                return ret;
            }
        }

        /// <summary>JobMonitor設定上プリント</summary>
        public bool OnMonitorPrint {
            get {
                return m_onMonitorPrint;
            }
        }

        /// <summary>JobMonitor設定上ファクス送信</summary>
        public bool OnMonitorFaxSend {
            get {
                return m_onMonitorFaxSend;
            }
        }

        /// <summary>JobMonitor設定上ファクス受信</summary>
        public bool OnMonitorFaxRecieve {
            get {
                return m_onMonitorFaxRecieve;
            }
        }

        #endregion

        #region --- コンストラクタ/デストラクタ ---

        /// <summary>CDtJobMonitor クラスの初期化を行います。</summary>
        /// <param name="i_ipAddress">機器のアドレス</param>
        /// <param name="i_machineName">マシン名</param>
        /// <param name="i_userName">ジョブ所有者</param>
        public CDtJobMonitor(string i_ipAddress, string i_machineName, string i_userName) {
            // Parses the address and stores the filter values, then starts the monitor thread and
            // blocks until that thread has its dispatcher and timer ready; the try/finally logs
            // the exit even when parsing throws.
            try {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_ipAddress=[{0}]", i_ipAddress);
                if (this.m_disposed) {
                    CDtTracerConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                    return;
                }
                // IPAddress.Parse throws on a null or malformed string; the exception leaves the
                // constructor, no thread is started, and the finally still logs the exit.
                this.m_ipAddress = System.Net.IPAddress.Parse(i_ipAddress);
                this.m_machineName = i_machineName;
                this.m_userName = i_userName;

                // The compact device name list is read once here and handed to each tracer that
                // SetMonitor creates.
                m_compactDeviceIncludeNames = CDtDeviceConfigUtility.GetCompactDeviceNames();
                
                // Captured on the constructing thread; events are later posted here with
                // BeginInvoke, so subscribers run on this thread, and only once its dispatcher
                // processes its queue.
                this.m_ownerDispatcher = Dispatcher.CurrentDispatcher;

                // The manual-reset handle lets monitor signal once m_monitorDispatcher and m_timer
                // exist; waiting on it keeps SetMonitor and the other public calls from using a
                // null dispatcher. The handle is disposed only after the wait returns, by which
                // time monitor has already set it.
                using (EventWaitHandle threadStartedEvent = new EventWaitHandle(false, EventResetMode.ManualReset)) {
                    //モニター用スレッドを作って監視を取る
                    this.m_monitorThread = new System.Threading.Thread(monitor);
                    // The thread is STA and marked background, so it does not keep the process
                    // alive once the foreground threads have ended.
                    this.m_monitorThread.SetApartmentState(ApartmentState.STA);
                    this.m_monitorThread.IsBackground = true;
                    this.m_monitorThread.Start(threadStartedEvent);
                    //スレッドが完全に動くまで待つ
                    threadStartedEvent.WaitOne();
                }
            } finally {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>CDtJobMonitor クラスの初期化を行います。</summary>
        /// <param name="i_ipAddress">機器のアドレス</param>
        /// <param name="i_machineName">マシン名</param>
        /// <param name="i_userName">ジョブ所有者</param>
        /// <param name="i_traceLogPeriod">ファクストレースジョブ間隔(秒)</param>
        public CDtJobMonitor(string i_ipAddress, string i_machineName, string i_userName, int i_traceLogPeriod) {
            // Same sequence as the three-argument constructor, plus a trace period; when it is
            // greater than zero SetMonitor builds the fax send tracer with it, otherwise
            // (including the 0 left by the other constructor) with the tracer constructor that
            // takes no period.
            try {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_ipAddress=[{0}], i_traceLogPeriod=[{1}]", i_ipAddress, i_traceLogPeriod);
                if (this.m_disposed) {
                    CDtTracerConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                    return;
                }
                this.m_ipAddress = System.Net.IPAddress.Parse(i_ipAddress);
                this.m_machineName = i_machineName;
                this.m_userName = i_userName;

                m_compactDeviceIncludeNames = CDtDeviceConfigUtility.GetCompactDeviceNames();
                this.m_traceJobPeriod = i_traceLogPeriod;

                this.m_ownerDispatcher = Dispatcher.CurrentDispatcher;
                using (EventWaitHandle threadStartedEvent = new EventWaitHandle(false, EventResetMode.ManualReset)) {
                    //モニター用スレッドを作って監視を取る
                    this.m_monitorThread = new System.Threading.Thread(monitor);
                    this.m_monitorThread.SetApartmentState(ApartmentState.STA);
                    this.m_monitorThread.IsBackground = true;
                    this.m_monitorThread.Start(threadStartedEvent);
                    //スレッドが完全に動くまで待つ
                    threadStartedEvent.WaitOne();
                }
            } finally {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region --- メソッド ---

        /// <summary>EventMonitor印刷</summary>
        public event EventHandler<CDtJobStatusEventArgs> PrintJobStatusEvent;
        /// <summary>
        /// EventMonitor印刷発火
        /// </summary>
        /// <param name="i_args">状態</param>
        private void firePrintJobStatusEvent(CDtJobStatusEventArgs i_args) {
            // Only called from work posted to m_ownerDispatcher, so subscribers run on the thread
            // that created this object; with no subscribers the call only logs.
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            if(PrintJobStatusEvent != null) {
                CDtTracerConstants.Logger.LogComment(2, "m_ipAddress=[{0}]", m_ipAddress.ToString());
                PrintJobStatusEvent(this, i_args);
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>EventMonitorファクス送信</summary>
        public event EventHandler<CDtJobStatusEventArgs> FaxSendJobStatusEvent;
        /// <summary>
        /// EventMonitorファクス送信発火
        /// </summary>
        /// <param name="i_args">状態</param>
        private void fireFaxSendJobStatusEvent(CDtJobStatusEventArgs i_args) {
            // Same pattern as the print event: invoked from the owner dispatcher and skipped when
            // nothing is subscribed.
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            if(FaxSendJobStatusEvent != null) {
                CDtTracerConstants.Logger.LogComment(2, "m_ipAddress=[{0}]", m_ipAddress.ToString());
                FaxSendJobStatusEvent(this, i_args);
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>EventMonitorファクス受信</summary>
        public event EventHandler<CDtFaxResultEventArgs> FaxRecieveEvent;
        /// <summary>
        /// EventMonitorファクス受信発火
        /// </summary>
        /// <param name="i_args">状態</param>
        private void fireFaxRecieveEvent(CDtFaxResultEventArgs i_args) {
            // Reached from notifyFaxResultEventHandler after the fax log has been consulted, so
            // handlers see the CommInfoList times and IsImperfect as updateFaxResultInfo left
            // them.
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            if(FaxRecieveEvent != null) {
                CDtTracerConstants.Logger.LogComment(2, "m_ipAddress=[{0}]", m_ipAddress.ToString());
                FaxRecieveEvent(this, i_args);
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>エラー通知</summary>
        public event EventHandler<EventArgs> TraceErrorNotificationEvent;
        /// <summary>
        /// エラー通知発火
        /// </summary>
        /// <param name="i_args">状態</param>
        private void fireTraceErrorNotificationEvent(EventArgs i_args) {
            // Carries only EventArgs.Empty; whatever arguments the fax tracer reported are not
            // forwarded.
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            if(TraceErrorNotificationEvent != null) {
                TraceErrorNotificationEvent(this, i_args);
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ジョブモニタ設定
        /// </summary>
        /// <param name="i_eventType">イベントタイプ</param>
        public void SetMonitor(DtMonitorType i_eventType) {
            // The log text is built once, before the work is marshalled, and used for the start,
            // error and end entries.
            string logMethodName = string.Format(CultureInfo.InvariantCulture, "{0}  i_eventType=[{1}]",
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, i_eventType.ToString());
            // Invoke blocks the caller until the monitor thread has run the body; every exception
            // inside is caught and logged, so the caller never learns that setup failed.
            this.m_monitorDispatcher.Invoke(() => {
                try {
                    CDtTracerConstants.Logger.LogFunctionStart(logMethodName);

                    // Each branch sets the JobMonitor flag first; the tracer or log handler is
                    // created only when absent, so calling SetMonitor twice for a type keeps the
                    // existing one.
                    if (i_eventType == DtMonitorType.Print) {
                        this.m_onMonitorPrint = true;
                        if (this.m_printJobTracer == null) {
                            // プリントジョブ追跡
                            this.m_printJobTracer = new CDtPrintJobTracer(m_ipAddress, this.m_monitorDispatcher, this.m_compactDeviceIncludeNames);
                            // Status changes of tracked print jobs come back through
                            // jobStatusChangedEventHandler, which filters them and raises
                            // PrintJobStatusEvent.
                            this.m_printJobTracer.JobStatusChangedEvent += this.jobStatusChangedEventHandler;
                        }
                    } else if (i_eventType == DtMonitorType.FaxSend) {
                        this.m_onMonitorFaxSend = true;
                        if (this.m_faxJobTracer == null) {
                            // ファクス送信ジョブ追跡
                            if (this.m_traceJobPeriod > 0) {
                                this.m_faxJobTracer = new CDtFaxJobTracer(m_ipAddress, this.m_monitorDispatcher, this.m_traceJobPeriod, this.m_compactDeviceIncludeNames);
                            } else {
                                this.m_faxJobTracer = new CDtFaxJobTracer(m_ipAddress, this.m_monitorDispatcher, this.m_compactDeviceIncludeNames);
                            }
                            this.m_faxJobTracer.JobStatusChangedEvent += this.jobStatusChangedEventHandler;
                            // Only the fax tracer is wired for trace errors; they surface as
                            // TraceErrorNotificationEvent on the owner thread.
                            this.m_faxJobTracer.TraceErrorNotificationEvent += this.traceErrorNotificationEventHandler;
                        }
                    } else if (i_eventType == DtMonitorType.FaxRecieve) {
                        // Fax receive has no tracer: it relies on the device event registration,
                        // refreshed by the two-minute timer created in monitor, and on a device
                        // log handler read when a result arrives.
                        this.m_onMonitorFaxRecieve = true;
                        // Timerにより2分間隔でEventMonitorを定期的に設定する。
                        if (!this.m_timer.IsEnabled) {
                            this.m_timer.Start();
                        }
                        //モニター用スレッドでEventMonitorへ登録する。
                        setEvent(DtMonitorType.FaxRecieve);
                        // setEvent only queues its work with BeginInvoke, so on this thread the
                        // registration runs after this whole body, and therefore after the log
                        // handler below is created.
                        if (this.m_faxRecieveLogHandler == null) {
                            bool isConnectSuccess = false;
                            SocketException socketEx = null;
                            // Two attempts: if the first throws SocketException the thread sleeps
                            // 500 ms and tries again; if the second also fails there is no further
                            // sleep and the last exception is rethrown below. Other exception
                            // types are not retried and go straight to the outer catch. The sleep
                            // blocks the monitor dispatcher, delaying queued work and timer ticks.
                            for (int retryCount = 0; retryCount < MAX_RETRY_COUNT; retryCount++) {
                                try {
                                    this.m_faxRecieveLogHandler = new CDtDeviceLogHandler<CDtFaxLog>(this.m_ipAddress, false);
                                    isConnectSuccess = true;
                                    break;
                                } catch (SocketException ex) {
                                    socketEx = ex;
                                    CDtTracerConstants.Logger.LogErrorException(ex);
                                    if(retryCount < (MAX_RETRY_COUNT - 1)) {
                                        Thread.Sleep(500);
                                    }
                                }
                            }
                            if(!isConnectSuccess) {
                                CDtTracerConstants.Logger.LogError("Failed to create CDtDeviceLogHandler");
                                // The rethrown SocketException lands in the catch of this body,
                                // which logs it; m_faxRecieveLogHandler stays null, so a later
                                // updateEventSet pass creates it, without retries.
                                throw socketEx;
                            }
                        }
                    }
                } catch (Exception ex) {
                    CDtTracerConstants.LogError(ex, logMethodName);
                } finally {
                    CDtTracerConstants.Logger.LogFunctionEnd(logMethodName);
                }
            });
        }

        /// <summary>
        /// ジョブモニタ解除
        /// </summary>
        /// <param name="i_eventType">イベントタイプ</param>
        public void RemoveMonitor(DtMonitorType i_eventType) {
            // Mirrors SetMonitor: runs synchronously on the monitor thread, clears the JobMonitor
            // flag, releases what SetMonitor created and withdraws the device registration,
            // logging rather than throwing on failure.
            string logMethodName = string.Format(CultureInfo.InvariantCulture, "{0}  i_eventType=[{1}]",
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, i_eventType.ToString());

            this.m_monitorDispatcher.Invoke(() => {
                try {
                    CDtTracerConstants.Logger.LogFunctionStart(logMethodName);
                    if (i_eventType == DtMonitorType.Print) {
                        // The flag is cleared before removeEvent runs, so its check of which
                        // monitors still need the notify listener no longer counts this type.
                        this.m_onMonitorPrint = false;
                        if (this.m_printJobTracer != null) {
                            // The handler is detached before disposal and the field set to null,
                            // so a later SetMonitor(Print) builds a new tracer.
                            this.m_printJobTracer.JobStatusChangedEvent -= this.jobStatusChangedEventHandler;
                            this.m_printJobTracer.Dispose();
                            this.m_printJobTracer = null;
                        }
                        //プリントジョブが全て抜けた場合はプリント用EventMonitorも解除する。
                        removeEvent(DtMonitorType.Print);
                    } else if (i_eventType == DtMonitorType.FaxSend) {
                        this.m_onMonitorFaxSend = false;
                        if (this.m_faxJobTracer != null) {
                            this.m_faxJobTracer.JobStatusChangedEvent -= this.jobStatusChangedEventHandler;
                            this.m_faxJobTracer.TraceErrorNotificationEvent -= this.traceErrorNotificationEventHandler;
                            this.m_faxJobTracer.Dispose();
                            this.m_faxJobTracer = null;
                        }
                        //ファクス送信ジョブが全て抜けた場合はファクス送信用EventMonitorも解除する。
                        removeEvent(DtMonitorType.FaxSend);
                    } else if (i_eventType == DtMonitorType.FaxRecieve) {
                        this.m_onMonitorFaxRecieve = false;
                        // Stopping the timer ends the periodic re-registration that updateEventSet
                        // would otherwise repeat for fax receive.
                        if (this.m_timer.IsEnabled) {
                            this.m_timer.Stop();
                        }
                        // removeEvent calls Invoke on the dispatcher this body is already running
                        // on, so its work executes at once rather than being queued.
                        removeEvent(DtMonitorType.FaxRecieve);
                        // Only the reference is dropped; the next SetMonitor(FaxRecieve) creates a
                        // new handler through its retry loop.
                        if (this.m_faxRecieveLogHandler != null) {
                            this.m_faxRecieveLogHandler = null;
                        }
                    }
                } catch (Exception ex) {
                    CDtTracerConstants.LogError(ex, logMethodName);
                } finally {
                    CDtTracerConstants.Logger.LogFunctionEnd(logMethodName);
                }
            });
        }

        /// <summary>
        /// EventMonitor設定見直しを行う。
        /// </summary>
        public void UpdateEventSet() {
            // Public entry to the same re-registration the timer triggers; it blocks until the
            // monitor thread has finished it.
            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            updateEventSet();
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ジョブ追加
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        public void AddJob(CDtJobInfoBase i_jobInfo) {
            // Convenience overload: not an update, and tracking end not invalidated.
            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            this.AddJob(i_jobInfo, false);
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ジョブ追加
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        /// <param name="i_isUpdate">ジョブ情報更新</param>
        public void AddJob(CDtJobInfoBase i_jobInfo , bool i_isUpdate) {
            // Overload leaving i_isInvalid false.
            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            this.AddJob(i_jobInfo, i_isUpdate, false);
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ジョブ追加
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        /// <param name="i_isUpdate">ジョブ情報更新</param>
        /// <param name="i_isInvalid">ジョブ追跡終了無効化フラグ</param>
        public void AddJob(CDtJobInfoBase i_jobInfo, bool i_isUpdate, bool i_isInvalid) {
            // The body runs on the monitor thread through the Invoke at the end, so the caller
            // waits for it; there is no catch here, so an exception from the body reaches the
            // caller through Invoke.
            Action action = () => {
                try {
                    CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_isUpdate=[{0}]", i_isUpdate.ToString());
                    // Jobs are routed by JobType to the matching tracer; a job whose tracer is
                    // null, because SetMonitor was not called for that type or RemoveMonitor
                    // released it, is dropped without notice, as is any other job type.
                    if (i_jobInfo.JobType == DtJobType.Print) {
                        if (this.m_printJobTracer != null) {
                            // CDtJobInfoBaseの派生クラスを、CDtJobInfoBaseに変換してAddする。
                            CDtPrintJobInfo regData = i_jobInfo as CDtPrintJobInfo;
                            // The tracer receives this fresh instance, passed to Copy on the
                            // incoming job, rather than i_jobInfo itself. If i_jobInfo is not a
                            // CDtPrintJobInfo, the as cast yields null and the Copy call throws.
                            CDtPrintJobInfo info = new CDtPrintJobInfo();
                            regData.Copy(info);

                            // If TrackingJobList is not a List<CDtJobInfoBase>, the as cast gives
                            // null and the tracer is treated as having no jobs.
                            List<CDtJobInfoBase> _trackingJobList = this.m_printJobTracer.TrackingJobList as List<CDtJobInfoBase>;
                            List<CDtJobInfoBase> list = null;
                            if (_trackingJobList != null) {
                                // Only jobs whose transfer has not completed count as active
                                // tracking.
                                list = _trackingJobList.FindAll(job => { return !job.TransferComplete; });
                            }
                            // トラッキングするジョブが無い場合のみ
                            if (list == null || list.Count == 0) {
                                // 完了判定でない場合のみ、EventMonitor設定見直しを行う。
                                if (!i_jobInfo.TransferComplete) {
                                    // Registration is requested only on the step from zero active
                                    // jobs to a new unfinished one. Example: the tracer holds two
                                    // jobs, both TransferComplete; a new job with TransferComplete
                                    // false meets an empty list, so setEvent(Print) is queued. If
                                    // one of the two were still transferring, the list would have
                                    // one entry and no call would be made.
                                    setEvent(DtMonitorType.Print);
                                }
                            }

                            // The job is submitted whether or not setEvent ran; because setEvent
                            // uses BeginInvoke, the registration itself happens only after this
                            // Invoke returns.
                            this.m_printJobTracer.SubmitTrackingJob(info, i_isUpdate, i_isInvalid);
                        }
                    } else if (i_jobInfo.JobType == DtJobType.Fax) {
                        if (this.m_faxJobTracer != null) {
                            // CDtJobInfoBaseの派生クラスを、CDtJobInfoBaseに変換してAddする。
                            CDtFaxSendJobInfo infoRecievedData = i_jobInfo as CDtFaxSendJobInfo;
                            CDtFaxSendJobInfo info = new CDtFaxSendJobInfo();
                            // Same copy as in the print branch, with the same null result from the
                            // as cast for a job that is not a CDtFaxSendJobInfo.
                            infoRecievedData.Copy(info);

                            List<CDtJobInfoBase> _trackingJobList = this.m_faxJobTracer.TrackingJobList as List<CDtJobInfoBase>;
                            List<CDtJobInfoBase> list = null;
                            if (_trackingJobList != null) {
                                list = _trackingJobList.FindAll(job => {
                                    return (!job.TransferComplete);
                                });
                            }
                            if (list == null || list.Count == 0) {
                                // EventMonitor設定見直し
                                if (!i_jobInfo.TransferComplete) {
                                    setEvent(DtMonitorType.FaxSend);
                                }
                            }
                            // The fax tracer takes no invalidation flag, so i_isInvalid only
                            // affects print jobs.
                            this.m_faxJobTracer.SubmitTrackingJob(info, i_isUpdate);
                        }
                    }
                } finally {
                    CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            this.m_monitorDispatcher.Invoke(action);
        }

        /// <summary>
        /// ジョブ削除
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_monitorType">イベントタイプ</param>
        public void RemoveJob(string i_printerName, DtMonitorType i_monitorType) {
            // Cancels by printer name through CancelJob on the tracer for the given type,
            // synchronously on the monitor thread; FaxRecieve or an absent tracer leads to no
            // action.
            Action action = () => {
                try {
                    CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}], i_monitorType=[{1}]", i_printerName, i_monitorType.ToString());
                    if (i_monitorType == DtMonitorType.Print) {
                        if (this.m_printJobTracer != null) {
                            this.m_printJobTracer.CancelJob(i_printerName);
                        }
                    } else if (i_monitorType == DtMonitorType.FaxSend) {
                        if (this.m_faxJobTracer != null) {
                            this.m_faxJobTracer.CancelJob(i_printerName);
                        }
                    }
                } finally {
                    CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            this.m_monitorDispatcher.Invoke(action);
        }

        /// <summary>
        /// ジョブ削除
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        public void RemoveJob(CDtJobInfoBase i_jobInfo) {
            // Cancels one specific job: it is copied into a new object of the same concrete type
            // used by AddJob, and that copy is passed to CancelJob on the monitor thread.
            Action action = () => {
                try {
                    CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    if (i_jobInfo.JobType == DtJobType.Print) {
                        if (this.m_printJobTracer != null) {
                            // CDtJobInfoBaseの派生クラスを、CDtJobInfoBaseに変換してAddする。
                            CDtPrintJobInfo regData = i_jobInfo as CDtPrintJobInfo;
                            CDtPrintJobInfo info = new CDtPrintJobInfo();
                            regData.Copy(info);

                            this.m_printJobTracer.CancelJob(info);
                        }
                    } else if (i_jobInfo.JobType == DtJobType.Fax) {
                        if (this.m_faxJobTracer != null) {
                            // CDtJobInfoBaseの派生クラスを、CDtJobInfoBaseに変換してAddする。
                            CDtFaxSendJobInfo regData = i_jobInfo as CDtFaxSendJobInfo;
                            CDtFaxSendJobInfo info = new CDtFaxSendJobInfo();
                            regData.Copy(info);

                            this.m_faxJobTracer.CancelJob(info);
                        }
                    }
                } finally {
                    CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            };
            this.m_monitorDispatcher.Invoke(action);
        }

        /// <summary>
        /// モニター用スレッド。
        /// </summary>
        /// <param name="i_handle">handle</param>
        private void monitor(object i_handle) {
            // Body of the monitor thread. It takes the thread's own dispatcher, creates the timer
            // on it, signals the waiting constructor and then runs the dispatcher loop, which
            // processes the Invoke and BeginInvoke calls aimed at m_monitorDispatcher until the
            // thread ends.
            try {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // CurrentDispatcher creates a dispatcher bound to this new thread; it becomes the
                // target of the marshalled work.
                this.m_monitorDispatcher = Dispatcher.CurrentDispatcher;

                // Built on this thread so its Tick runs on the monitor dispatcher; the two-minute
                // interval is fixed, and the timer stays stopped until SetMonitor(FaxRecieve)
                // starts it.
                if (this.m_timer is null) {
                    m_timer = new DispatcherTimer();
                    m_timer.Interval = TimeSpan.FromMinutes(2);
                    m_timer.Tick += new EventHandler(this.timerTickEventHandler);
                }

                //スレッドが動いている間は親のスレッドを待たせる
                ((EventWaitHandle)i_handle).Set();
                //かつここから先に進めないようにする
                Dispatcher.Run();
            } catch (ThreadAbortException) {
                //スレッドを止めているのが正当なので、無視
                CDtTracerConstants.Logger.LogComment(1, "Importer main thread abort.");
            } catch (Exception ex) {
                // Any other exception ending the thread is logged; the ThreadAbortException raised
                // by Dispose is treated as the normal end.
                CDtTracerConstants.Logger.LogErrorException(ex);
            } finally {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// EventMonitor設定見直しを行う内部メソッド。
        /// </summary>
        private void updateEventSet() {
            // Re-registers device events for monitors that still need them. Print and fax send are
            // refreshed only while their tracer holds unfinished jobs, unlike AddJob, which
            // registers when there were none. Fax receive, when monitored, is registered directly
            // and synchronously rather than through setEvent, so this path neither creates the
            // notify listener nor retries the Unicode query.
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            Action action = () => {
                try {
                    CDtTracerConstants.Logger.LogLocalFunctionStart(logMethodName);
                    if (m_onMonitorPrint) {
                        if (this.m_printJobTracer != null) {
                            List<CDtJobInfoBase> _trackingJobList = this.m_printJobTracer.TrackingJobList as List<CDtJobInfoBase>;
                            List<CDtJobInfoBase> list = null;
                            if (_trackingJobList != null) {
                                list = _trackingJobList.FindAll(job => {
                                    return (!job.TransferComplete);
                                });
                            }
                            // setEvent here is queued with BeginInvoke and runs after this body.
                            if (list != null && list.Count > 0) {
                                // EventMonitor設定見直し
                                setEvent(DtMonitorType.Print);
                            }
                        }
                    }
                    if (m_onMonitorFaxSend) {
                        if (this.m_faxJobTracer != null) {
                            List<CDtJobInfoBase> _trackingJobList = this.m_faxJobTracer.TrackingJobList as List<CDtJobInfoBase>;
                            List<CDtJobInfoBase> list = null;
                            if (_trackingJobList != null) {
                                list = _trackingJobList.FindAll(job => {
                                    return (!job.TransferComplete);
                                });
                            }
                            if (list != null && list.Count > 0) {
                                // EventMonitor設定見直し
                                setEvent(DtMonitorType.FaxSend);
                            }
                        }
                    }
                    if (m_onMonitorFaxRecieve) {
                        // A failure of this query, such as a SocketException, goes to the catch
                        // below and skips both the registration and the handler creation for this
                        // pass; the next timer tick tries again.
                        bool isSupportUnicode = OptionParameter.IsSupportUnicode();
                        CDtEventMonitor.SetEvent(DtMonitorType.FaxRecieve, m_ipAddress, isSupportUnicode);
                        m_onEventFaxRecieve = true;
                        if(m_faxRecieveLogHandler == null) {
                            // Created here, without retry, when SetMonitor's attempts left it
                            // null; a failure is logged by the catch below.
                            m_faxRecieveLogHandler = new CDtDeviceLogHandler<CDtFaxLog>(this.m_ipAddress, false);
                        }
                    }
                } catch (Exception ex) {
                    CDtTracerConstants.LogError(ex, logMethodName);
                } finally {
                    CDtTracerConstants.Logger.LogLocalFunctionEnd(logMethodName);
                }
            };
            // From a timer tick this already runs on the monitor thread and executes at once; from
            // UpdateEventSet it blocks the calling thread.
            this.m_monitorDispatcher.Invoke(action);
        }


        /// <summary>
        /// EventMonitorへ登録する内部メソッド(Unicodeでのコールバックを想定)
        /// </summary>
        /// <param name="i_monitorType">ジョブ監視タイプ</param>
        private void setEvent(DtMonitorType i_monitorType) {
            // Registers one job type on the device. The first call creates the notify listener
            // shared by all three types and subscribes it to the event monitor; later calls reuse
            // it. The Unicode capability is queried with retry, then the matching m_onEvent flag
            // is set so removeEvent and deleteDeviceEvent know what to withdraw.
            string logMethodName = string.Format(CultureInfo.InvariantCulture, "{0}  i_monitorType=[{1}]",
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, i_monitorType.ToString());
            Action action = () => {
                try {
                    CDtTracerConstants.Logger.LogLocalFunctionStart(logMethodName);
                    if (m_notifyListener == null) {
                        m_notifyListener = new CDtNotifyListener(m_ipAddress);
                        // Device notifications for print and fax send jobs go to
                        // notifyJobStatusChangedEventHandler, fax results to
                        // notifyFaxResultEventHandler.
                        m_notifyListener.JobStatusChangedEvent += this.notifyJobStatusChangedEventHandler;
                        m_notifyListener.FaxResultEvent += this.notifyFaxResultEventHandler;
                        CDtEventMonitor.GetInstance().SubscribeListener(m_notifyListener);
                    }

                    bool isSupportUnicode = false;
                    bool isConnectSuccess = false;
                    SocketException socketEx = null;
                    // Same two-attempt pattern as the log handler in SetMonitor: a SocketException
                    // on the first try waits 500 ms, a second failure ends the loop with no wait,
                    // and the exception is rethrown.
                    for (int retryCount = 0; retryCount < MAX_RETRY_COUNT; retryCount++) {
                        try {
                            //機能オプションのサポートチェック実施
                            isSupportUnicode = OptionParameter.IsSupportUnicode();
                            isConnectSuccess = true;
                            break;
                        } catch (SocketException ex) {
                            socketEx = ex;
                            if(retryCount < (MAX_RETRY_COUNT - 1)) {
                                Thread.Sleep(500);
                            }
                        }
                    }
                    if(!isConnectSuccess) {
                        CDtTracerConstants.Logger.LogError("IsSupportUnicode can not get");
                        // Caught and logged below, so the type is not registered and its m_onEvent
                        // flag keeps its previous value.
                        throw socketEx;
                    }
                    switch (i_monitorType) {
                        case DtMonitorType.Print:
                            CDtEventMonitor.SetEvent(DtMonitorType.Print, m_ipAddress, isSupportUnicode);
                            m_onEventPrint = true;
                            break;
                        case DtMonitorType.FaxSend:
                            CDtEventMonitor.SetEvent(DtMonitorType.FaxSend, m_ipAddress, isSupportUnicode);
                            m_onEventFaxSend = true;
                            break;
                        case DtMonitorType.FaxRecieve:
                            CDtEventMonitor.SetEvent(DtMonitorType.FaxRecieve, m_ipAddress, isSupportUnicode);
                            m_onEventFaxRecieve = true;
                            break;
                    }
                } catch (Exception ex) {
                    CDtTracerConstants.LogError(ex, logMethodName);
                } finally {
                    CDtTracerConstants.Logger.LogLocalFunctionEnd(logMethodName);
                }
            };
            // BeginInvoke queues the work and returns, even when called from the monitor thread,
            // so callers neither wait for the registration nor see its errors.
            this.m_monitorDispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// EventMonitorから除去する内部メソッド
        /// </summary>
        /// <param name="i_monitorType">ジョブ監視タイプ</param>
        private void removeEvent(DtMonitorType i_monitorType) {
            // Withdraws one registration, then decides whether the notify listener is still
            // needed.
            string logMethodName = string.Format(CultureInfo.InvariantCulture, "{0}  i_monitorType=[{1}]",
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, i_monitorType.ToString());
            Action action = () => {
                try {
                    CDtTracerConstants.Logger.LogLocalFunctionStart(logMethodName);

                    //機能オプションのサポートチェック実施
                    bool isSupportUnicode = OptionParameter.IsSupportUnicode();

                    // If the Unicode query before this switch throws, none of this runs: the flags
                    // stay set and the listener is kept. A type is withdrawn only if this class
                    // registered it, so a second removal is a no-op.
                    switch (i_monitorType) {
                        case DtMonitorType.Print:
                            if (m_onEventPrint) {
                                CDtEventMonitor.RemoveEvent(DtMonitorType.Print, m_ipAddress, isSupportUnicode);
                                m_onEventPrint = false;
                            }
                            break;
                        case DtMonitorType.FaxSend:
                            if (m_onEventFaxSend) {
                                CDtEventMonitor.RemoveEvent(DtMonitorType.FaxSend, m_ipAddress, isSupportUnicode);
                                m_onEventFaxSend = false;
                            }
                            break;
                        case DtMonitorType.FaxRecieve:
                            if (m_onEventFaxRecieve) {
                                CDtEventMonitor.RemoveEvent(DtMonitorType.FaxRecieve, m_ipAddress, isSupportUnicode);
                                m_onEventFaxRecieve = false;
                            }
                            break;
                    }

                    // The listener is released only when fax receive is not monitored and neither
                    // tracer has any tracked job. This check uses TrackingJobList.Count, which
                    // counts finished jobs too, while AddJob and updateEventSet count only
                    // unfinished ones.
                    bool needRemove = true;
                    if (m_onMonitorFaxRecieve) { // FaxRecieve
                        needRemove = false;
                    }
                    if (m_onMonitorPrint && m_printJobTracer != null && m_printJobTracer.TrackingJobList != null && m_printJobTracer.TrackingJobList.Count > 0) {
                        needRemove = false;
                    }
                    if (m_onMonitorFaxSend && m_faxJobTracer != null && m_faxJobTracer.TrackingJobList != null && m_faxJobTracer.TrackingJobList.Count > 0) {
                        needRemove = false;
                    }
                    if (needRemove) {
                        // Handlers are detached and the reference cleared; the next setEvent
                        // creates and subscribes a new listener.
                        if (m_notifyListener != null) {
                            m_notifyListener.JobStatusChangedEvent -= this.notifyJobStatusChangedEventHandler;
                            m_notifyListener.FaxResultEvent -= this.notifyFaxResultEventHandler;
                            m_notifyListener = null;
                        }
                    }
                } catch (Exception ex) {
                    CDtTracerConstants.LogError(ex, logMethodName);
                } finally {
                    CDtTracerConstants.Logger.LogLocalFunctionEnd(logMethodName);
                }
            };
            this.m_monitorDispatcher.Invoke(action);
        }

        /// <summary>
        /// キャッシュされたEventMonitor情報を削除する(解除は不可能なのであくまで抜けた事をダイアログに印字するだけのキャンセル風削除)
        /// </summary>
        private void deleteDeviceEvent() {
            // Used by Dispose to withdraw each registration this object made. Each type has its
            // own try, so a failure for one does not stop the others; if the Unicode query itself
            // fails, the outer catch logs it and nothing is withdrawn. The notify listener is left
            // to the caller.
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            Action action = () => {
                CDtTracerConstants.Logger.LogLocalFunctionStart(logMethodName);
                try {
                    bool isSupportUnicode = OptionParameter.IsSupportUnicode();
                    try {
                        if (m_onEventPrint) {
                            CDtEventMonitor.RemoveEvent(DtMonitorType.Print, m_ipAddress, isSupportUnicode);
                            m_onEventPrint = false;
                        }
                    } catch (Exception ex) {
                        CDtTracerConstants.LogError(ex, logMethodName);
                    }
                    try {
                        if (m_onEventFaxSend) {
                            CDtEventMonitor.RemoveEvent(DtMonitorType.FaxSend, m_ipAddress, isSupportUnicode);
                            m_onEventFaxSend = false;
                        }
                    } catch (Exception ex) {
                        CDtTracerConstants.LogError(ex, logMethodName);
                    }
                    try {
                        if (m_onEventFaxRecieve) {
                            CDtEventMonitor.RemoveEvent(DtMonitorType.FaxRecieve, m_ipAddress, isSupportUnicode);
                            m_onEventFaxRecieve = false;
                        }
                    } catch (Exception ex) {
                        CDtTracerConstants.LogError(ex, logMethodName);
                    }
                } catch (Exception ex) {
                    CDtTracerConstants.LogError(ex, logMethodName);
                }
                CDtTracerConstants.Logger.LogLocalFunctionEnd(logMethodName);
            };
            // Synchronous, so Dispose continues only after the withdrawals were attempted, while
            // m_monitorDispatcher is still set.
            this.m_monitorDispatcher.Invoke(action);
        }

        /// <summary>ジョブステータス変化通知</summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">プリントイベント引数</param>
        private void jobStatusChangedEventHandler(object sender, CDtJobStatusEventArgs e) {
            // Receives status changes from both tracers. The whole body, filtering included, is
            // posted to the owner dispatcher with BeginInvoke, so it runs later on the
            // constructing thread and does not hold up the tracer; a null e is ignored.
            if (e != null) {
                string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
                Action action = () => {
                    try {
                        CDtTracerConstants.Logger.LogLocalFunctionStart(logMethodName);

                        IList<CDtJobInfoBase> notifyJobs = new List<CDtJobInfoBase>();
                        foreach (CDtJobInfoBase jobInfo in e.Jobs) {
                            CDtTracerConstants.Logger.LogComment(2, "{0}::: ::: jobInfo=[{1}]", logMethodName, jobInfo.ToFullString());
                            // A job passes if it runs in Store, Form or PPAStore mode, or if its
                            // state is Completed, Unknown, NoResult, Pause or Executing; other
                            // jobs are dropped. Example: of two jobs, one Executing and one whose
                            // mode and state match none of these values, only the first is kept.
                            if (jobInfo.ExecutionMode == DtExecutionMode.Store
                                || jobInfo.ExecutionMode == DtExecutionMode.Form 
                                || jobInfo.ExecutionMode == DtExecutionMode.PPAStore //存在しないが、将来のため一応バイパス追加
                                || jobInfo.JobState == DtJobState.Completed
                                || jobInfo.JobState == DtJobState.Unknown
                                || jobInfo.JobState == DtJobState.NoResult
                                || jobInfo.JobState == DtJobState.Pause
                                || jobInfo.JobState == DtJobState.Executing) {
                                CDtTracerConstants.Logger.LogComment(2, "{0}::: notifyJobs => job ::: jobInfo=[{1}]", logMethodName, jobInfo.ToFullString());
                                notifyJobs.Add(jobInfo);
                            }
                        }
                        if (notifyJobs.Count > 0) {
                            // The args object from the tracer is changed in place so subscribers
                            // see only the kept jobs; if none remain, no event is raised. Only the
                            // Print and FaxSend event types are forwarded.
                            e.SetJobs(notifyJobs);

                            CDtTracerConstants.Logger.LogComment(2, "m_ipAddress=[{0}]", m_ipAddress.ToString());
                            if (e.EventType == DtMonitorType.Print) {
                                firePrintJobStatusEvent(e);
                            } else if (e.EventType == DtMonitorType.FaxSend) {
                                fireFaxSendJobStatusEvent(e);
                            }
                        }
                    } finally {
                        CDtTracerConstants.Logger.LogLocalFunctionEnd(logMethodName);
                    }
                };
                this.m_ownerDispatcher.BeginInvoke(action);
            }
        }

        /// <summary>ジョブステータス変化通知</summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">プリントイベント引数</param>
        private void notifyJobStatusChangedEventHandler(object sender, CDtJobStatusEventArgs e) {
            // Handles device notifications from the notify listener. Each job passes a machine and
            // owner filter and is then handed to the helper for its type; exceptions are logged,
            // not thrown back to the listener.
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtTracerConstants.Logger.LogLocalFunctionStart(logMethodName);
            try {
                if ((e != null) && (e.Jobs != null) && (e.Jobs.Count > 0)) {
                    foreach (CDtJobInfoBase jobInfo in e.Jobs) {
                        // マシン名不一致のジョブは無視する
                        bool isJobIgnore = false;
                        // A job is dropped for machine only when PrintClient and MachineName are
                        // both non-empty and neither equals m_machineName ignoring case; an empty
                        // field lets it through. Example with m_machineName "PC-A": PrintClient
                        // "pc-a" passes, PrintClient "PC-B" with an empty MachineName passes,
                        // "PC-B" with "PC-C" is dropped.
                        if (!string.IsNullOrEmpty(jobInfo.PrintClient)
                                && !jobInfo.PrintClient.Equals(m_machineName, StringComparison.OrdinalIgnoreCase)
                            && !string.IsNullOrEmpty(jobInfo.MachineName)
                                && !jobInfo.MachineName.Equals(m_machineName, StringComparison.OrdinalIgnoreCase)) {
                            isJobIgnore = true;
                        // ジョブ所有者不一致のジョブは無視する
                        } else if (!string.IsNullOrEmpty(jobInfo.JobOwner)
                            && !jobInfo.JobOwner.Equals(m_userName, StringComparison.OrdinalIgnoreCase)) {
                            // Otherwise a non-empty owner that differs from m_userName, ignoring
                            // case, drops the job; an empty owner passes.
                            isJobIgnore = true;
                        }
                        if (!isJobIgnore) {
                            if (jobInfo.JobType == DtJobType.Print) {
                                notifyJobStatusChangedEventAddPrintJob(jobInfo, logMethodName);
                            } else if (jobInfo.JobType == DtJobType.Fax) {
                                notifyJobStatusChangedEventAddFaxSendJob(jobInfo, logMethodName);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                CDtTracerConstants.LogError(ex, logMethodName);
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        /// <summary>印刷ジョブを追加する処理</summary>
        /// <param name="i_job">ジョブ情報</param>
        /// <param name="i_logMethodName">ジョブ情報</param>
        private void notifyJobStatusChangedEventAddPrintJob(CDtJobInfoBase i_job, string i_logMethodName) {
            // Looks up the full print job on the device by handle and tracks that record if it
            // belongs to this machine and user; if the lookup yields nothing, the notified job
            // itself is tracked.
            try {
                if (this.m_printJobTracer != null) {
                    // IFC取得情報があるか
                    CDtPrintJobInfo printJobInfo = null;
                    bool IsJobExistError = false;
                    try {
                        // 機能オプションのサポートチェック実施
                        bool isSupportUnicode = OptionParameter.IsSupportUnicode();
                        // 全ジョブ一覧を取得する
                        printJobInfo = CDtDeviceJobHandler.GetPrintJobInfo(i_job.JobHandle, m_ipAddress, isSupportUnicode);
                    } catch (Exception ex) {
                        // 不検出理由１： ジョブ終了の全ステータスはIFCで取得できないケースが存在（想定出力済み）
                        if (i_job.JobState == DtJobState.Completed && ex.GetType() == typeof(System.Collections.Generic.KeyNotFoundException)) {
                            // A missing key for a job already reported Completed is logged at
                            // comment level instead of as an error; any other failure is logged as
                            // an error.
                            CDtTracerConstants.Logger.LogComment(2, "Value not available at [{0}]. ex=[{1}]", i_logMethodName, ex.Message);
                        } else {
                            CDtTracerConstants.Logger.LogErrorException(ex);
                        }
                        // The flag is set only on a failed lookup; when no device record is
                        // available the notified job is added with it as i_isInvalid, so a failed
                        // lookup and a null result reach the tracer differently.
                        IsJobExistError = true;
                    }
                        // IFC取得情報あり
                        if (printJobInfo != null) {
                            // 採取時は持っていない情報がある場合は追加する。
                            if((printJobInfo.JobIDNumberOnClient == 0) && (i_job.JobIDNumberOnClient != 0)) {
                                // Zero is treated as unknown: a client job ID known only from the
                                // notification is copied into the device record.
                                printJobInfo.JobIDNumberOnClient = i_job.JobIDNumberOnClient;
                            }
                            // ExecutionMode None on the device record is likewise filled from the
                            // notification.
                            if ((printJobInfo.ExecutionMode == DtExecutionMode.None) && (i_job.ExecutionMode != DtExecutionMode.None)) {
                                printJobInfo.ExecutionMode = i_job.ExecutionMode;
                            }
                            // IFC取得の情報より採取での情報が信用できる場合は上書きする。
                            if ((printJobInfo.ExecutionMode != DtExecutionMode.PPAStore)  && (i_job.ExecutionMode == DtExecutionMode.PPAStore)) {
                                // PPAStore from the notification overrides any other mode on the
                                // device record.
                                printJobInfo.ExecutionMode = i_job.ExecutionMode;
                            }
                            // An Unknown device state is replaced by a known state from the
                            // notification.
                            if ((printJobInfo.JobState == DtJobState.Unknown) && (i_job.JobState != DtJobState.Unknown)) {
                                printJobInfo.JobState = i_job.JobState;
                            }

                            CDtTracerConstants.Logger.LogComment(2, "{0}::: notify printJobInfo ::: jobInfo=[{1}]", i_logMethodName, printJobInfo.ToFullString());
                            // マシン名不一致のジョブは無視する
                            // ジョブ所有者不一致のジョブは無視する
                            if (!string.IsNullOrEmpty(printJobInfo.PrintClient) && printJobInfo.PrintClient.Equals(m_machineName, StringComparison.OrdinalIgnoreCase)
                                || !string.IsNullOrEmpty(printJobInfo.MachineName) && printJobInfo.MachineName.Equals(m_machineName, StringComparison.OrdinalIgnoreCase)) {
                                // This second filter is stricter than the one in
                                // notifyJobStatusChangedEventHandler: PrintClient or MachineName
                                // must equal m_machineName, and the owner must be present and
                                // equal m_userName, so a device record with an empty owner is not
                                // tracked.
                                if (!string.IsNullOrEmpty(printJobInfo.JobOwner) && printJobInfo.JobOwner.Equals(m_userName, StringComparison.OrdinalIgnoreCase)) {
                                    this.AddJob(printJobInfo, true);
                                }
                            }
                        } else {
                            // 採取情報単体で追加
                            AddJob(i_job, true, IsJobExistError);
                        }
                }
            } catch (Exception ex) {
                // Exceptions from AddJob, including those from its marshalled work, end up here
                // and are logged.
                CDtTracerConstants.Logger.LogErrorException(ex);
            }
        }

        /// <summary>ファクス送信ジョブを追加する処理</summary>
        /// <param name="i_job">ジョブ情報</param>
        /// <param name="i_logMethodName">ジョブ情報</param>
        private void notifyJobStatusChangedEventAddFaxSendJob(CDtJobInfoBase i_job, string i_logMethodName) {
            // Fax send counterpart of the print helper, without a fallback: if the device lookup
            // throws or returns null, the notified job is not tracked.
            if (this.m_faxJobTracer != null) {
                try {
                    // 機能オプションのサポートチェック実施
                    bool isSupportUnicode = OptionParameter.IsSupportUnicode();
                    CDtFaxSendJobInfo jobInfo = CDtDeviceJobHandler.GetFaxSendJobInfo(i_job.JobHandle, m_ipAddress, isSupportUnicode);
                    if (jobInfo != null) {
                        CDtTracerConstants.Logger.LogComment(2, "{0}::: notify faxJobInfo ::: jobInfo=[{1}]", i_logMethodName, jobInfo.ToFullString());
                        // マシン名不一致のジョブは無視する
                        // ジョブ所有者不一致のジョブは無視する
                        if ((!string.IsNullOrEmpty(jobInfo.PrintClient) && jobInfo.PrintClient.Equals(m_machineName, StringComparison.OrdinalIgnoreCase))
                            || (!string.IsNullOrEmpty(jobInfo.MachineName) && jobInfo.MachineName.Equals(m_machineName, StringComparison.OrdinalIgnoreCase))) {
                            // Same strict machine and owner test as for print jobs.
                            if (!string.IsNullOrEmpty(jobInfo.JobOwner) && jobInfo.JobOwner.Equals(m_userName, StringComparison.OrdinalIgnoreCase)) {
                                this.AddJob(jobInfo, true);
                            }
                        }
                    }
                } catch (Exception ex) {
                    // 不検出理由２： 完了時に機器側でDeviceLogを記録しない機種に存在するため、Debugレベルでのログ表示とする。
                    if (i_job.JobState == DtJobState.Completed && ex.GetType() == typeof(System.Collections.Generic.KeyNotFoundException)) {
                        // Same quiet logging for a Completed job whose entry is missing; other
                        // failures are logged as errors.
                        CDtTracerConstants.Logger.LogComment(2, "Value not available at [{0}]. ex=[{1}]", i_logMethodName, ex.Message);
                    } else {
                        CDtTracerConstants.Logger.LogErrorException(ex);
                    }
                }
            }
        }

        /// <summary>ファクス受信通知</summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">ブリントイベント引数</param>
        private void notifyFaxResultEventHandler(object sender, CDtFaxResultEventArgs e) {
            // Only fax receive results are handled. The fax log lookup runs synchronously on the
            // thread that raised this event, possibly sleeping several seconds, and only then is
            // the event posted to the owner dispatcher.
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            CDtTracerConstants.Logger.LogComment(2, "m_ipAddress=[{0}]", this.m_ipAddress.ToString());
            if (e != null && e.EventType == DtMonitorType.FaxRecieve) {
                // メインから通知されてきた情報の値が足りない箇所をFAXログから探して補充する(完了し戻しの変な所についてはログに残ってない)
                updateFaxResultInfo(e);
                Action action = () => {
                    fireFaxRecieveEvent(e);
                };
                this.m_ownerDispatcher.BeginInvoke(action);
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ファックストレースログをmakeして取得した情報を利用
        /// 
        /// 悪い実装だけど仕方ない。でも非同期的に取ってるので何か使うタイミングで完結していたいのでUnicodeとかそのあたりについては同期で記述しておく。
        /// </summary>
        /// <param name="i_e"></param>
        private void updateFaxResultInfo(CDtFaxResultEventArgs i_e) {
            // Fills CommInfoList entries with start time and duration taken from fax log entries
            // of the same client job ID and dial data. The ID is logged as eight hex digits, so
            // 255 appears as 0x000000ff.
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.JobIDNumberOnClient=[0x{0}]", i_e.JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture));

            int tryCount = 0;
            const int tryMaxCount = 5;

            if (this.m_faxRecieveLogHandler != null) {
                bool allUpdated = true;
                // The loop runs while nothing has been matched. Attempt 0 reads at once; each
                // later pass first sleeps 500 ms and steps the log pointer back before reading.
                // With no match, reads happen at tryCount 0 to 5, and the seventh pass sleeps,
                // steps back and breaks at tryCount 6: six reads and six sleeps, about three
                // seconds.
                while (allUpdated) {

                    // jobDetail.XMLの書き込みの時間誤差分(実験では相当時間かかることが多いが、バックグラウンド送信で作業続けている時にも起こりうるので若干長め)
                    if (tryCount > 0) {
                        Thread.Sleep(500);
                        this.m_faxRecieveLogHandler.BackToPreviousPointer(); //ポインタを戻してから取得して整合性を確認する。
                    }

                    if (tryCount > tryMaxCount) { // リトライ上限を超えたら終了
                        break;
                    }

                    try {
                        // 機能オプションのサポートチェック実施
                        bool isSupportUnicode = OptionParameter.IsSupportUnicode();
                        // 状態情報の差分取得結果格納（今回取得した結果）

                        List<CDtFaxLog> receiveLogAfter = this.m_faxRecieveLogHandler.GetLog(isSupportUnicode) as List<CDtFaxLog>;

                        if (receiveLogAfter != null && receiveLogAfter.Count > 0) {
                            // Entries are matched on JobIdNumberOnClient first, then each comm
                            // entry on DialData ignoring case.
                            var results = receiveLogAfter.FindAll(log => log.JobIdNumberOnClient == i_e.JobIDNumberOnClient);
                            if (results != null && results.Count > 0) {
                                foreach (CDtFaxLog info in results) {
                                    if (i_e.CommInfoList != null && i_e.CommInfoList.Count > 0) { // 初期値があれば
                                        foreach (CDtFaxCommInfo comm in i_e.CommInfoList) {
                                            if (comm.DialData.Equals(info.FaxNormalDialData.DialData, StringComparison.OrdinalIgnoreCase)) {
                                                comm.CommTime.StartTime = info.FaxCommTime.StartTime;
                                                comm.CommTime.Time = info.FaxCommTime.Time;
                                                // A single matching comm entry ends the loop after
                                                // this pass, even if other entries got no times.
                                                // Example: two entries, one dial string found in the
                                                // log; afterwards the first has its times, the
                                                // second keeps its values, and IsImperfect stays
                                                // false.
                                                allUpdated = false; // なんか取ってきた
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } catch (Exception ex) {
                        // A failed read, or a comm entry whose DialData is null, is logged and
                        // still counts as an attempt.
                        CDtTracerConstants.Logger.LogErrorException(ex);
                    }

                    tryCount++;
                }

                if (tryCount > tryMaxCount) {
                    // IsImperfect is set only when the retries ran out with no match; tryCount is
                    // then 6.
                    i_e.IsImperfect = true;
                }
                CDtTracerConstants.Logger.LogComment(2, "i_e=[{0}], tryCount=[{1}]", i_e.ToString(), tryCount.ToString(CultureInfo.InvariantCulture));

                if (i_e.CommInfoList != null && i_e.CommInfoList.Count > 0) {
                    foreach(CDtFaxCommInfo comm in i_e.CommInfoList) {
                        CDtTracerConstants.Logger.LogComment(2, "Cannot update commInfo=[{0}]", comm.ToString());
                    }
                }
            } else {
                // Without a log handler the args are forwarded as received and IsImperfect is not
                // touched.
                CDtTracerConstants.Logger.LogComment(2, "m_faxRecieveLogHandler is null.");
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "tryCount=[{0}]", tryCount.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>エラー通知</summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">通知イベント引数</param>
        private void traceErrorNotificationEventHandler(object sender, EventArgs e) {
            // Fax tracer errors are forwarded on the owner dispatcher as EventArgs.Empty; a null e
            // is ignored.
            if (e != null ) {
                string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
                Action action = () => {
                    try {
                        CDtTracerConstants.Logger.LogLocalFunctionStart(logMethodName);
                        fireTraceErrorNotificationEvent(EventArgs.Empty);
                    } finally {
                        CDtTracerConstants.Logger.LogLocalFunctionEnd(logMethodName);
                    }
                };
                this.m_ownerDispatcher.BeginInvoke(action);
            }
        }

        /// <summary>タイマーイベント処理</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerTickEventHandler(object sender, EventArgs e) {
            // Runs on the monitor thread every two minutes while the timer is enabled, so
            // updateEventSet's Invoke executes at once.
            updateEventSet();
        }

        #region --- IDisposable メンバ ---

        /// <summary>リソースを解放します。</summary>
        /// <param name="disposing">マネージリソースも解放中の時はtrue、都振動ファイナライザ処理中はfalse</param>
        protected virtual void Dispose(bool disposing) {
            // The flag makes a second Dispose do nothing. Teardown order matters: the timer stops
            // first so no tick queues a re-registration, deleteDeviceEvent runs while
            // m_monitorDispatcher is still set, and the dispatcher is cleared and the thread
            // aborted last.
            if (!m_disposed) {
                this.m_disposed = true;

                if (disposing) {
                    if(m_timer != null) {
                        m_timer.Stop();
                        m_timer = null;
                    }

                    //EventMonitor設定解除
                    deleteDeviceEvent();

                    //EventMonitor設定解除
                    if (m_notifyListener != null) {
                        // The listener is detached here directly rather than through removeEvent,
                        // whose checks could keep it.
                        m_notifyListener.JobStatusChangedEvent -= this.notifyJobStatusChangedEventHandler;
                        m_notifyListener.FaxResultEvent -= this.notifyFaxResultEventHandler;
                        m_notifyListener = null;
                    }

                    if (this.m_printJobTracer != null) {
                        m_printJobTracer.Dispose();
                    }

                    if (this.m_faxJobTracer != null) {
                        m_faxJobTracer.Dispose();
                    }

                    //ファクスログハンドラー解放
                    if (m_faxRecieveLogHandler != null) {
                        m_faxRecieveLogHandler = null;
                    }

                    //ミドル層の監視終了
                    this.m_monitorDispatcher = null;
                    // Abort raises ThreadAbortException in monitor, which catches it and logs the
                    // end; public calls made after this have no monitor dispatcher to use.
                    if (m_monitorThread != null) {
                        m_monitorThread.Abort();
                        m_monitorThread = null;
                    }
                }
            }
        }

        /// <summary>リソース解放。</summary>
        public void Dispose() {
            // Calls Dispose(true) and then suppresses finalization, so the finalizer does not run
            // for an already disposed instance.
            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            Dispose(true /* マネージ オブジェクトを破棄 */);
            GC.SuppressFinalize(this);
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// With disposing false only m_disposed is set; the timer, device registrations, listener,
        /// tracers and monitor thread are left untouched.
        /// </summary>
        ~CDtJobMonitor() {
            //Disposeを忘れられた時でも、ガベージコレクターにまかせてもリソースを解放ができるように、デストラクタを定義する必要があります。
            // 全てのマネージおよびアンマネージのリソースを解放をするメソッドをFinalizeで実装しておきます。
            // ただし、リソースの解放が確定的ではないので、あくまで予防的な動作になります。
            Dispose(false /* マネージ オブジェクトを破棄しない */);
        }
        #endregion
        #endregion
    }
}
