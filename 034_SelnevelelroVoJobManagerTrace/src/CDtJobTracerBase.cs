/*
 * Tracks print and fax jobs for one printer, chosen by Windows printer name or by IP address, and
 * reports their state changes as events raised through a caller-supplied Dispatcher. Callers add,
 * update and remove entries through the SubmittTrackingJob and CancelTrackingJob overloads, which
 * find matching entries with the CompareJobs family and share the job list and m_lockObj with a
 * single background worker thread. The first submission starts that worker and signals a
 * manual-reset wake-up event. Each worker pass resets every job's state to None, has the subclass
 * fill states from device jobs, spooler and device log, reports copies of the jobs, drops finished
 * ones and sleeps about 15 seconds. The worker ends when the list is empty, when stop or Dispose
 * sets the shutdown flags, or on an exception.
 */
namespace Selnevel.elroVo.JobManager.Trace
{
    using Selnevel.elroVo.Common.Data;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Threading;

    /// <summary>
    /// プリンターの印刷ジョブの状態の変化を通知する機能を提供します。
    /// </summary>
    public abstract partial class CDtJobTracerBase : IDisposable
    {
        /// <summary>
        /// ジョブの状態の変化をチェックするワーカースレッド。
        /// </summary>
        /// <remarks>ジョブの追跡を開始した時点で同時に開始する専用スレッド</remarks>
        private Thread m_workerThread;

        /// <summary>
        /// ワーカースレッド上で工程を処理するためのDispatcherオブジェクト。
        /// </summary>
        private Dispatcher m_ownerDispatcher;

        /// <summary>
        /// WorkerThread終了フラグ
        /// </summary>
        private bool m_bShutdown;

        /// <summary>ジョブの追跡を開始した時点で同時に開始する専用スレッドのイベント</summary>
        private EventWaitHandle m_wakeUpEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>ジョブの追跡中の一覧</summary>
        private IList<CDtJobInfoBase> m_trackingJobList = new List<CDtJobInfoBase>();

        /// <summary>通信エラーカウント</summary>
        private int m_traceErrorCount;

        /// <summary>通信エラー上限</summary>
        private const int MAX_ERROR_COUNT = 40;

        /// <summary>ログ取得機能のサポート有無</summary>
        private bool m_isSupportLog;

        /// <summary>Unicode対応確認の失敗を1回だけログ出力するためのフラグ。出力後はfalseにする。</summary>
        private bool m_onLog = true;

        /// <summary> 小型機器(iR C200シリーズ等)のJOBの収容個数(使用可能ディスク容量が少ないため、ジョブを収容する個数を制限する。) </summary>
        private int m_compactJobFullNumber = 9;

        /// <summary>小型機器を含めた全デバイスのdefaultJobの収容個数 </summary>
        internal const int DEFAULT_JOB_FULL_NUMBER = 60;

        /// <summary>オプションパラメータ</summary>
        private CDtOptionParameter m_optionParameter;

        /// <summary>
        /// Lockに使用するオブジェクト
        /// </summary>
        private object m_lockObj = new object();

        /// <summary>
        /// Disposeフラグ
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// ジョブの状態を監視する対象のプリンターのMonitorType
        /// </summary>
        protected DtMonitorType MonitorType { get; set; }

        /// <summary>
        /// ジョブの状態を監視する対象のプリンターが（プロトコル：TCPだった場合）IPAddress
        /// </summary>
        protected IPAddress DeviceAddress { get; set; }

        /// <summary>
        /// ジョブの状態を監視する対象のプリンターが（プロトコル：SPLだった場合）プリンター名
        /// </summary>
        protected string PrinterName { get; set; }

        /// <summary>
        /// ジョブの状態を監視する対象のプリンターが動作するマシン名
        /// </summary>
        protected string MachineName { get; set; }

        /// <summary>
        /// 小型機器(iR C200シリーズ等)（使用可能ディスク容量が少ないためJOBの収容個数を極力減らしたい機器）
        /// </summary>
        protected IList<string> m_compactDeviceIncludeNames { get; }

        /// <summary>
        /// ジョブの追跡中の一覧
        /// </summary>
        public IList<CDtJobInfoBase> TrackingJobList { get { return m_trackingJobList; } }

        /// <summary>小型機器のJOBの収容個数 </summary>
        protected virtual int CompactJobFullNumber { get { return m_compactJobFullNumber; } }

        #region イベント

        /// <summary>
        /// プリンターの印刷ジョブが更新された時に通知するイベント。
        /// </summary>
        public event EventHandler<CDtJobStatusEventArgs> JobStatusChangedEvent;

        /// <summary>
        /// JobTracerにて、一定回数のLog取得が失敗したら、上位のConsoleへ通知する。
        /// </summary>
        /// <remarks>デバイスのトラブル等による、通信エラー復帰をトリガとして、上位のConsoleへ通知する。</remarks>
        public event EventHandler<EventArgs> TraceErrorNotificationEvent;

        #endregion

        /// <summary>DtJobTracerBaseコンストラクタ（Windowsプリンター版）</summary>
        /// <param name="i_printerName">Windowsプリンター名</param>
        /// <param name="i_dispatcher">スレッド上でジョブの状態変化後の動作を実行するためのDispatcher</param>
        /// <param name="i_compactDeviceIncludeNames">小型機器(iR C200シリーズ等)</param>
        protected CDtJobTracerBase(string i_printerName, Dispatcher i_dispatcher, IList<string> i_compactDeviceIncludeNames)
        {
            // Windows-printer variant: only PrinterName is set, so DeviceAddress stays null for
            // this instance. The dispatcher stored here is the one every JobStatusChangedEvent is
            // invoked through.
            CDtTracerConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

            // Taken from the local environment. It is the value the job-matching rules compare
            // against a job's MachineName when the print client differs.
            this.MachineName = Environment.MachineName;
            this.PrinterName = i_printerName;
            this.m_ownerDispatcher = i_dispatcher;
            this.m_compactDeviceIncludeNames = i_compactDeviceIncludeNames;

            CDtTracerConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>DtJobTracerBaseコンストラクタ（直結デバイス版）</summary>
        /// <param name="i_ipAddress">IPアドレス</param>
        /// <param name="i_dispatcher">スレッド上でジョブの状態変化後の動作を実行するためのDispatcher</param>
        /// <param name="i_compactDeviceIncludeNames">小型機器(iR C200シリーズ等)</param>
        protected CDtJobTracerBase(IPAddress i_ipAddress, Dispatcher i_dispatcher, IList<string> i_compactDeviceIncludeNames)
        {
            // IP-address variant: PrinterName stays null here. The worker thread's name is built
            // by string concatenation, which treats null as empty, so the name ends after the
            // colon.
            CDtTracerConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            this.MachineName = Environment.MachineName;
            this.DeviceAddress = i_ipAddress;
            this.m_ownerDispatcher = i_dispatcher;
            this.m_compactDeviceIncludeNames = i_compactDeviceIncludeNames;

            CDtTracerConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>JobStatusChangedイベント発火</summary>
        /// <param name="i_args">イベント引数</param>
        private void fireJobStatusChangedEvent(CDtJobStatusEventArgs i_args)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot turn the call into a null
            // invocation.
            EventHandler<CDtJobStatusEventArgs> handler = this.JobStatusChangedEvent;
            if (handler != null)
            {
                // Runs synchronously on the calling thread. In this class that is always the
                // dispatcher thread, because both callers wrap it in m_ownerDispatcher.Invoke.
                handler(this, i_args);
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>TraceErrorNotification発火</summary>
        /// <param name="i_args">EventArgs</param>
        private void fireTraceErrorNotificationEvent(EventArgs i_args)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

            EventHandler<EventArgs> handler = this.TraceErrorNotificationEvent;
            if (handler != null)
            {
                // Reached only from traceJob, directly on the worker thread and not through the
                // dispatcher. Handlers therefore run on the worker thread while m_lockObj is held.
                handler(this, i_args);
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>
        /// CDtOptionParameterの取得
        /// </summary>
        public CDtOptionParameter OptionParameter
        {
            get
            {
                // Created lazily from DeviceAddress on first read and then cached. traceJob reads
                // it on every pass to query Unicode support, so the same instance is reused until
                // ReserOptionParameter clears it.
                if (this.m_optionParameter == null)
                {
                    this.m_optionParameter = new CDtOptionParameter(this.DeviceAddress);
                }

                return this.m_optionParameter;
            }
        }

        /// <summary>
        /// m_optionParameterの初期化処理
        /// </summary>
        public void ReserOptionParameter()
        {
            // Clearing the cache is enough. The next read of OptionParameter builds a fresh
            // instance from the current DeviceAddress.
            this.m_optionParameter = null;
        }

        /// <summary>JOBツリーの追跡：２つのJOB情報オブジェクトを比較します。</summary>
        /// <param name="i_jobInfo1">JOB情報オブジェクト</param>
        /// <param name="i_jobInfo2">JOB情報オブジェクト</param>
        /// <returns></returns>
        /// <remarks>
        /// 小型機器(iR C200シリーズ等)に際し、
        ///　さらなるジョブの削除を行うために、ローカル機器側で該当ジョブの管理を行うため、
        ///  ジョブの呼出し元へ機器で認識したJOB-ID値と、当該JOBオーナーをリアルタイムに知らせたい。
        /// </remarks>
        public static bool CompareJobs(CDtJobInfoBase i_jobInfo1, CDtJobInfoBase i_jobInfo2)
        {
            // A null second job never matches. A null first job is rejected by the overload it
            // forwards to, so either null gives false.
            if (i_jobInfo2 == null) { return false; }

            // The second job only supplies field values; the first job is the entry being tested.
            // The owner check in the overload reads the first job's JobOwner, so argument order
            // matters.
            return CDtJobTracerBase.CompareJobs
            (
               i_jobInfo1,
               i_jobInfo2.MachineName,
               i_jobInfo2.PrintClient,
               i_jobInfo2.JobOwner,
               i_jobInfo2.WindowsJobID,
               i_jobInfo2.JobSubmittedTime,
               i_jobInfo2.JobIDNumberOnClient   //Hash値が一致するJobのみ
            );
        }

        /// <summary>JOBツリーの追跡（ProcessTypeが変わると呼出されなくなる）：２つのJOB情報オブジェクトを比較します。</summary>
        /// <param name="i_jobInfo1">JOB情報オブジェクト</param>
        /// <param name="i_jobInfo2">JOB情報オブジェクト</param>
        /// <returns></returns>
        public static bool CompareJobsBriefly(CDtJobInfoBase i_jobInfo1, CDtJobInfoBase i_jobInfo2)
        {
            if (i_jobInfo2 == null) { return false; }

            // Same forwarding as CompareJobs but without JobOwner. The looser overload ignores
            // owner and submission time.
            return CDtJobTracerBase.CompareJobsBriefly
            (
               i_jobInfo1,
               i_jobInfo2.MachineName,
               i_jobInfo2.PrintClient,
               i_jobInfo2.WindowsJobID,
               i_jobInfo2.JobSubmittedTime,
               i_jobInfo2.JobIDNumberOnClient   // Hash値が一致するJobのみ
            );
        }

        /// <summary>JOBツリーの追跡：JOB情報各項目を比較します。</summary>
        /// <remarks>Selnevel.iW.JobManager.Trace.Service/BctJob.cs　の compareJobs() 関数から移動</remarks>
        /// <remarks>
        /// 小型機器(iR C200シリーズ等)に際し、
        ///　さらなるジョブの削除を行うために、ローカル機器側で該当ジョブの管理を行うため、
        ///  ジョブの呼出し元へ機器で認識したJOB-ID値とJOBオーナーの情報をリアルタイムに知らせたい。
        /// </remarks>
        /// <param name="i_jobInfo">JOB情報</param>
        /// <param name="i_printClient">プリントクライアント</param>
        /// <param name="i_jobOwner">ユーザー名</param>
        /// <param name="i_windowsJobId">WindowsJobID</param>
        /// <param name="i_jobSubmittedTime">時刻</param>
        /// <param name="i_idNumberOnClient">Hash値が一致するJobのみ</param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static bool CompareJobs(CDtJobInfoBase i_jobInfo, string i_machineName, string i_printClient, string i_jobOwner, int i_windowsJobID, DateTime i_jobSubmittedTime, uint i_idNumberOnClient)
        {
            // Two ways to match. Rule 1: same client, meaning equal non-empty PrintClient or equal
            // non-empty MachineName (case-insensitive), plus equal owner, equal WindowsJobID, and
            // submitted times less than 180 s apart. Rule 2, tried only if rule 1 fails: both
            // JobIDNumberOnClient values non-zero and equal, plus equal WindowsJobID.
            if (i_jobInfo == null) return false; 

            bool result = false;
            
            //同一のPrintClientかどうか確認する。
            bool samePrint = false;
            // An empty or null value on either side never counts as a client match, so two jobs
            // that both lack a PrintClient are not treated as the same client by this test.
            if ( !string.IsNullOrEmpty(i_jobInfo.PrintClient) && !string.IsNullOrEmpty(i_printClient)
                && i_jobInfo.PrintClient.Equals(i_printClient, System.StringComparison.OrdinalIgnoreCase))
            {
                samePrint = true;
            }

            // WorkaroundforPRV-23508
            if (!string.IsNullOrEmpty(i_jobInfo.MachineName) && !string.IsNullOrEmpty(i_machineName)
                && i_jobInfo.MachineName.Equals(i_machineName, System.StringComparison.OrdinalIgnoreCase))
            {
                // A machine-name match is enough on its own. Either test sets samePrint, so jobs
                // with different print clients still match when their machine names agree.
                samePrint = true;
            }

            // The tracked job's owner must be non-empty. An empty owner fails rule 1 even if the
            // incoming owner is also empty. A null incoming owner makes Equals return false.
            if (samePrint && !string.IsNullOrEmpty(i_jobInfo.JobOwner)
                && i_jobInfo.JobOwner.Equals(i_jobOwner, System.StringComparison.OrdinalIgnoreCase)
                && i_jobInfo.WindowsJobID == i_windowsJobID)
            {

                CDtTracerConstants.Logger.LogComment(
                    2,
                    "ID[{0}] / TimeJobSubmitted:  Spooler=[{1}], Tracking=[{2}]",
                    i_jobInfo.WindowsJobID.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    i_jobInfo.JobSubmittedTime.ToLocalTime().ToString(),
                    i_jobSubmittedTime.ToLocalTime().ToString());

                // 時間は数分内の誤差まで許すようにしました。（SPLで処理しているJOBの開始時間が若干ズレがある事象への対応）
                // 厳密な時間ではなく、３分以内かどうかで判定します。
                if (CDtJobTracerBase.compareTime(i_jobInfo.JobSubmittedTime.ToLocalTime(), i_jobSubmittedTime.ToLocalTime()))
                {
                    // Both times are converted to local time before the comparison. For example,
                    // 10:00:00 and 10:02:59 match, but 10:00:00 and 10:03:00 do not, because
                    // compareTime needs a difference strictly under 180 s.
                    result = true;
                }

                CDtTracerConstants.Logger.LogComment(2, "CompareJobs:[{0}]", result.ToString());
            }

            // 条件を厳しくすると出なくなるJOBがある。JobIDNumberOnClient値のみで判断。
            if (!result)
            {
                // Jobが暗号化または大容量時に、Windows_JobIDを取得できないので、Hash値で比較。
                if ((i_jobInfo.JobIDNumberOnClient != 0) && (i_idNumberOnClient != 0) && (i_jobInfo.JobIDNumberOnClient == i_idNumberOnClient))
                {
                    CDtTracerConstants.Logger.LogComment(2, "JobIDNumberOnClient: ({0} / {1})", i_jobInfo.JobIDNumberOnClient.ToString(System.Globalization.CultureInfo.InvariantCulture), i_idNumberOnClient.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    // Even with equal non-zero hash values, the Windows job IDs must agree. Rule 2
                    // drops only the client, owner and time conditions. Zero is treated as "no
                    // hash known" and never matches.
                    if (i_jobInfo.WindowsJobID == i_windowsJobID)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>JOBツリーの追跡（ProcessTypeが変わると呼出されなくなる）：2つのJOB情報各項目を比較します。</summary>
        /// <param name="i_jobInfo">JOB情報</param>
        /// <param name="i_printClient">プリントクライアント</param>
        /// <param name="i_windowsJobId">WindowsJobID</param>
        /// <param name="i_jobSubmittedTime">時刻</param>
        /// <param name="i_idNumberOnClient">Hash値が一致するJobのみ</param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static bool CompareJobsBriefly(CDtJobInfoBase i_jobInfo, string i_machineName, string i_printClient, int i_windowsJobID, DateTime i_jobSubmittedTime, uint i_idNumberOnClient)
        {
            // Looser variant: same client plus equal WindowsJobID is enough, with no owner or time
            // check. The hash fallback is identical to the one in CompareJobs.
            if (i_jobInfo == null) return false; 

            bool result = false;

            //同一のPrintClientかどうか確認する。
            bool samePrint = false;
            if ( !string.IsNullOrEmpty(i_jobInfo.PrintClient) && !string.IsNullOrEmpty(i_printClient)
                && i_jobInfo.PrintClient.Equals(i_printClient, System.StringComparison.OrdinalIgnoreCase))
            {
                samePrint = true;
            }
            
            // WorkaroundforPRV-23508
            if (!string.IsNullOrEmpty(i_jobInfo.MachineName) && !string.IsNullOrEmpty(i_machineName)
                && i_jobInfo.MachineName.Equals(i_machineName, System.StringComparison.OrdinalIgnoreCase))
            {
                samePrint = true;
            }

            // Submission time is only logged here, not compared. A same-client job with the same
            // Windows ID matches however far apart the two submissions are.
            if (samePrint && i_jobInfo.WindowsJobID == i_windowsJobID)
            {

                CDtTracerConstants.Logger.LogComment(
                    2,
                    "ID[{0}] / TimeJobSubmitted:  Spooler=[{1}], Tracking=[{2}]",
                    i_jobInfo.WindowsJobID.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    i_jobInfo.JobSubmittedTime.ToLocalTime().ToString(),
                    i_jobSubmittedTime.ToLocalTime().ToString());

                result = true;

                CDtTracerConstants.Logger.LogComment(2, "CompareJobs:[{0}]", result.ToString());
            }

            //一回目がJobIDNumberOnClientが小さいが、i_windowsJobIDが一致するだけで該当篇取れず
            if (!result)
            {
                // Jobが暗号化または大容量時に、Windows_JobIDを取得できないので、Hash値で比較。                
                if ((i_jobInfo.JobIDNumberOnClient != 0) && (i_idNumberOnClient != 0) && (i_jobInfo.JobIDNumberOnClient == i_idNumberOnClient))
                {
                    CDtTracerConstants.Logger.LogComment(2, "JobIDNumberOnClient: ({0} / {1})", i_jobInfo.JobIDNumberOnClient.ToString(System.Globalization.CultureInfo.InvariantCulture), i_idNumberOnClient.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    // Only reached when the client test or the ID test failed. Since the IDs must
                    // still be equal, this path in effect matches jobs whose client fields are
                    // missing or different but whose hash values agree.
                    if (i_jobInfo.WindowsJobID == i_windowsJobID)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>時間の比較：指定した２つのDateTimeオブジェクトの時間を比較を実施します。</summary>
        /// <remarks>２つのDateTimeの時刻の差が3分以内かどうか判定する。3分地は、SPLで処理しているJOBの開始時間が若干ズレがある事象への対応値</remarks>
        /// <param name="i_time1">指定日時</param>
        /// <param name="i_time2">指定日時</param>
        /// <returns>判定条件：時刻の差が3分以内かどうか。</returns>
        private static bool compareTime(DateTime i_time1, DateTime i_time2)
        {
            // Returns true when the absolute gap is under 180 seconds. For example, 12:00:30
            // against 11:58:00 gives 2 min 30 s, which is true.
            bool result = false;

            TimeSpan difference = TimeSpan.Zero;

            // Subtracting the earlier time from the later one keeps the TimeSpan non-negative, so
            // a single "less than" test covers both orderings.
            if (i_time1 >= i_time2)
            {
                difference = i_time1 - i_time2;
            }
            else
            {
                // Swap time1 and time2
                difference = i_time2 - i_time1;
            }

            if (difference < TimeSpan.FromSeconds(180))
            {
                result = true;
            }

            return result;
        }

        #region 各機能のVirtual関数

        /// <summary>JOBツリーの追跡：JOB情報比較用実装</summary>
        /// <param name="i_jobInfo1">JOB情報オブジェクト(比較元)</param>
        /// <param name="i_jobInfo2">JOB情報オブジェクト(比較先)</param>
        /// <returns></returns>
        protected virtual bool CompareJobInfo(CDtJobInfoBase i_jobInfo1, CDtJobInfoBase i_jobInfo2)
        {
            // The match predicate used by SubmittTrackingJob and CancelTrackingJob(job). The
            // tracked entry is passed first and the incoming job second. Subclasses can override
            // it to change how jobs are matched.
            if (i_jobInfo1 != null)
            {
                CDtTracerConstants.Logger.LogComment(2, "CompareJobInfo=[{0}]", i_jobInfo1.ToFullString());
            }

            return CDtJobTracerBase.CompareJobs(i_jobInfo1, i_jobInfo2);
        }

        /// <summary>JOBツリーの追跡（ProcessTypeが変わると呼出されなくなる）：JOB情報比較用実装</summary>
        /// <param name="i_jobInfo1">JOB情報オブジェクト(比較元)</param>
        /// <param name="i_jobInfo2">JOB情報オブジェクト(比較先)</param>
        /// <returns></returns>
        /// <remarks>
        /// ・デバイス上のジョブ情報詳細が取得失敗
        /// ・デバイスでログイン認証を有効している場合で、認証情報が無い場合デバイス上のジョブ詳細を取得失敗
        /// ・ジョブエラーになった場合
        /// ProcessType が変わると呼出されない
        /// </remarks>
        protected virtual bool CompareJobInfoBriefly(CDtJobInfoBase i_jobInfo1, CDtJobInfoBase i_jobInfo2)
        {
            // Used only on the invalid-information path of SubmittTrackingJob, after the strict
            // predicate finds nothing. Its wider matches are then narrowed by filterJob.
            if (i_jobInfo1 != null)
            {
                CDtTracerConstants.Logger.LogComment(2, "CompareJobInfoBriefly=[{0}]", i_jobInfo1.ToFullString());
            }

            return CDtJobTracerBase.CompareJobsBriefly(i_jobInfo1, i_jobInfo2);
        }

        /// <summary>追跡中のジョブ一覧をログに出力。</summary>
        /// <remarks>Machine，Spooler，Driverから取得した情報をまとめた一覧</remarks>
        protected virtual void LogCommentTrackingJobInfo() { }

        /// <summary>Verify log support of the device.</summary>
        /// <returns>Support = true, NotSupport = false, null when it could not be determined.</returns>
        protected abstract bool? VerifyLogSupport();

        /// <summary>Trace the tracked jobs in the spooler.</summary>
        /// <param name="i_trackingJobList">[in] Job list for tracking.</param>
        protected abstract void TraceSpoolerJob(IList<CDtJobInfoBase> i_trackingJobList);

        /// <summary>Trace the tracked jobs on the device.</summary>
        /// <param name="i_trackingJobList">Job list for tracking.</param>
        /// <param name="i_isJobFull">Job full flag. (True:Full)</param>
        /// <param name="i_compactDeviceIncludeNames">List of device names that can be used for compact printing function</param>
        /// <returns>Current job list is filled correctly.</returns>
        protected abstract bool TraceDeviceJob(IList<CDtJobInfoBase> i_trackingJobList, ref bool i_isJobFull, IList<string> i_compactDeviceIncludeNames);

        /// <summary>Trace the tracked jobs in the device log.</summary>
        /// <param name="i_trackingJobList">Job list for tracking.</param>
        protected abstract void TraceDeviceLog(IList<CDtJobInfoBase> i_trackingJobList);

        #endregion

        #region common JobTracking Methods

        /// <summary>ジョブの追跡を開始する</summary>
        /// <param name="i_jobInfo">追跡を開始するジョブ</param>
        protected void SubmittTrackingJob(CDtJobInfoBase i_jobInfo)
        {
            // Entry point for a new job: forwards with isUpdate false, so an unmatched job is
            // added to the list.
            CDtTracerConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

            // Re-arms the one-shot Unicode-failure log in traceJob. After any new submission, the
            // next failure of that check is logged again.
            this.m_onLog = true;

            this.SubmittTrackingJob(i_jobInfo, false);

            CDtTracerConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>ジョブの追跡を開始する</summary>
        /// <param name="i_jobInfo">追跡を開始するジョブ</param>
        /// <param name="i_isUpdate">更新フラグ</param>
        protected void SubmittTrackingJob(CDtJobInfoBase i_jobInfo, bool i_isUpdate)
        {
            // Passes isInvalid false, so only the strict CompareJobInfo match is tried. It also
            // re-arms the Unicode-failure log, just as the single-argument overload does.
            CDtTracerConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

            this.m_onLog = true;

            this.SubmittTrackingJob(i_jobInfo, i_isUpdate, false);

            CDtTracerConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>ジョブの追跡を開始する</summary>
        /// <param name="i_jobInfo">追跡を開始するジョブ</param>
        /// <param name="i_isUpdate">更新フラグ</param>
        /// <param name="i_isInvalid">無効フラグ（情報不足）</param>
        protected void SubmittTrackingJob(CDtJobInfoBase i_jobInfo, bool i_isUpdate, bool i_isInvalid)
        {
            // Outcomes: matches found means they are merged and an event fires if a hash ID was
            // newly assigned. No match and invalid means a looser search narrowed to one entry. No
            // match and not an update means the job is added. No match and an update means the job
            // is dropped. Every outcome except the disposed case then wakes the worker.
            string methodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            CDtTracerConstants.Logger.LogLocalFunctionStart(methodName, "i_isUpdate=[{0}]", i_isUpdate.ToString());

            // Shared with the worker pass and the cancel methods. startFireEvent's dispatcher
            // Invoke runs inside this lock, so the worker's next pass waits until those handlers
            // return.
            lock (this.m_lockObj)
            {
                // After Dispose or stop, nothing is added and no worker is started. The wake-up
                // event is not set either, so a sleeping worker is not disturbed.
                if (this.m_disposed || this.m_bShutdown)
                {
                    // Disposeされているため追加できない。
                    CDtTracerConstants.Logger.LogComment(2, "Disposing...");
                    return;
                }

                // The worker is created lazily. It sets m_workerThread to null itself when it
                // finds the list empty, so a later submission starts a fresh thread.
                if (this.m_workerThread == null)
                {
                    this.m_workerThread = new Thread(this.workerThreadProc);
                    // The thread is single-threaded apartment and a background thread, so it does
                    // not keep the process alive on exit.
                    this.m_workerThread.SetApartmentState(ApartmentState.STA);
                    this.m_workerThread.IsBackground = true;
                    // Includes PrinterName, which makes threads of different tracers
                    // distinguishable in a debugger. For the IP-address variant this part is
                    // empty.
                    this.m_workerThread.Name = MethodBase.GetCurrentMethod().DeclaringType.Name + ": " + this.PrinterName;
                    this.m_bShutdown = false;
                    this.m_workerThread.Start();
                }
                // The cast relies on the field still holding the List created at construction;
                // only Dispose nulls it, and that case was rejected above. FindAll then collects
                // every tracked entry that CompareJobInfo matches, and more than one may match.
                List<CDtJobInfoBase> trackingJobList = this.m_trackingJobList as List<CDtJobInfoBase>;

                // 今回監視中の印刷ジョブ一覧を絞り込む。
                List<CDtJobInfoBase> jobList = trackingJobList.FindAll((jobInfo) => { return CompareJobInfo(jobInfo, i_jobInfo); });

                CDtTracerConstants.Logger.LogComment(2, "{0}::: ::: jobInfo=[{1}]", methodName, i_jobInfo.ToFullString());
                CDtTracerConstants.Logger.LogComment(2, "i_isInvalid:[{0}]", i_isInvalid.ToString());

                //無効情報であれば、Hash値が一致するJobを再取得してみる。
                if (jobList == null || jobList.Count == 0)
                {
                    // The invalid path never adds the job. It retries with the looser comparison
                    // and updates only the single entry filterJob picks. If the candidates stay
                    // ambiguous, nothing is merged and no event fires.
                    if (i_isInvalid)
                    {
                        CDtTracerConstants.Logger.LogComment(2, "jobList reacquisition");
                        jobList = trackingJobList.FindAll((jobInfo) => { return CompareJobInfoBriefly(jobInfo, i_jobInfo); });

                        if (jobList != null && jobList.Count > 0)
                        {
                            // filterJob returns null whenever it cannot narrow the candidates to
                            // exactly one entry.
                            jobList = filterJob(jobList, i_jobInfo);
                            if (jobList != null)
                            {
                                CDtTracerConstants.Logger.LogComment(2, "jobList reacquisition success");
                                // Merges the incoming data into the one chosen entry. An event
                                // fires only if that merge assigns a hash ID.
                                startFireEvent(jobList, i_jobInfo);
                            }
                            else
                            {
                                CDtTracerConstants.Logger.LogComment(2, "jobList reacquisition failure");
                            }
                        }

                    }
                    else if (i_isUpdate == false)
                    {
                        // 印刷ジョブが見つからない場合は追加。
                        CDtTracerConstants.Logger.LogComment(2, "{0}::: Add Job ::: jobInfo=[{1}]", methodName, i_jobInfo.ToFullString());
                        // Only a new submission (isUpdate false, isInvalid false) reaches this; an
                        // unmatched update is simply dropped. The caller's object itself is
                        // stored, so later merges and worker passes change that same instance.
                        trackingJobList.Add(i_jobInfo);
                    }
                }
                else
                {
                    //JobIDNumberOnClient,WindowsJobIDであればなさそうだが、i_isInvalidは発生しそう。Hash値が一致するJobを絞り込んでみる。
                    startFireEvent(jobList, i_jobInfo);
                }

                // Set in every non-disposed case. The event is manual-reset, so it stays signalled
                // until the worker finds the list empty. Meanwhile each WaitOne returns at once
                // and the only pause between passes is sleepWhileContinue.
                this.m_wakeUpEvent.Set();
            }

            CDtTracerConstants.Logger.LogFunctionEnd(methodName);
        }

        /// <summary>候補のジョブ一覧から該当するジョブを1つに絞り込む</summary>
        /// <param name="i_jobList">候補のジョブ一覧</param>
        /// <param name="i_jobInfo">比較するジョブ</param>
        private static List<CDtJobInfoBase> filterJob(List<CDtJobInfoBase> i_jobList, CDtJobInfoBase i_jobInfo)
        {
            // Narrows candidates in three steps. First, the single entry whose non-zero hash
            // equals the incoming hash. Second, the single entry with no hash. Otherwise null. For
            // example, hashes {0, 123, 456} with incoming 123 give [123]; {0, 456} with incoming
            // 123 give [0]; {0, 0} give null.
            List<CDtJobInfoBase> rtnJobList = null;

            //1.IDnumberが0でないもので絞込み
            List<CDtJobInfoBase> jobList_0 = i_jobList.FindAll((jobInfo) => { return jobInfo.JobIDNumberOnClient != 0; });

            if (jobList_0 != null && jobList_0.Count > 0)
            {
                // If the incoming hash is 0, nothing can pass this filter, because the candidates
                // here all have non-zero hashes. Such a job is then decided by step two.
                List<CDtJobInfoBase> jobList_1 = jobList_0.FindAll((jobInfo) => { return jobInfo.JobIDNumberOnClient == i_jobInfo.JobIDNumberOnClient; });

                // Exactly one hit is required. Two entries sharing the same hash fall through to
                // step two instead of being returned.
                if (jobList_1 != null && jobList_1.Count == 1)
                {
                    rtnJobList = jobList_1;
                    return rtnJobList;
                }
            }

            //2.候補のうちIDNumberが取れていない場合のものを探す
            List<CDtJobInfoBase> jobList_2 = i_jobList.FindAll((jobInfo) => { return jobInfo.JobIDNumberOnClient == 0; });

            // Step two looks at the whole candidate list again, not at what remained from step
            // one, and it also needs exactly one entry.
            if (jobList_2 != null && jobList_2.Count == 1)
            {
                rtnJobList = jobList_2;
                return rtnJobList;
            }

            //3.それでも複数あるのであれば、一つ絞るのは断念.
            return rtnJobList;
        }

        /// <summary>イベント発火</summary>
        /// <param name="i_jobList">JOBリスト</param>
        /// <param name="i_jobInfo">JOB情報</param>
        private void startFireEvent(List<CDtJobInfoBase> i_jobList, CDtJobInfoBase i_jobInfo)
        {
            // Merges the incoming job into every matched entry. It then raises an event carrying
            // only the copies of entries that just received their hash ID, not the whole tracked
            // list.
            string methodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            // The method name is passed in only so that the merge logging names the caller.
            List<CDtJobInfoBase> jobInfoAssigendID = submittTrackingJob_setJobInfo(i_jobList, i_jobInfo, methodName);

            // クライアントへの結果通知の実行するかどうか？
            if (jobInfoAssigendID.Count > 0)
            {
                // The lambda wraps the collected copies in a new list, so event handlers receive a
                // list object separate from the one built by the merge.
                Action fireEvent = () =>
                {
                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                    args.EventType = this.MonitorType;
                    args.SetJobs(new List<CDtJobInfoBase>(jobInfoAssigendID));
                    this.fireJobStatusChangedEvent(args);
                };

                // Invoke is synchronous. It returns only after the handlers have run on the
                // dispatcher thread, and the caller is still holding m_lockObj at that point.
                this.m_ownerDispatcher.Invoke(fireEvent);
            }
        }

        /// <summary>デバイスに依り、ジョブキュー最大数を取得する。</summary>
        /// <returns>既出分かる範囲の限界: 60ジョブ、</returns>
        protected int GetJobFullNumber(IList<string> i_compactDeviceIncludeNames)
        {
            // The capacity defaults to 60. It becomes CompactJobFullNumber (9 unless a subclass
            // overrides it) only when the device's product name is in the compact list, matched by
            // that list's Contains.
            int jobFullNumber = DEFAULT_JOB_FULL_NUMBER;

            try
            {
                string deviceProductName = null;

                // Queries the device by its address string. Any exception here, including one
                // caused by an unset DeviceAddress, goes to the catch block below.
                deviceProductName = CDtDeviceStatusHandler.GetDeviceProductName(this.DeviceAddress.ToString());

                if (deviceProductName != null)
                {
                    // A null or empty compact list keeps the default. A product name that is
                    // missing from the list also keeps the default.
                    if (i_compactDeviceIncludeNames != null && i_compactDeviceIncludeNames.Count > 0
                        && i_compactDeviceIncludeNames.Contains(deviceProductName))
                    {
                        jobFullNumber = this.CompactJobFullNumber;
                    }

                    CDtTracerConstants.Logger.LogComment(
                        2,
                        "deviceProductName = [{0}], jobFullNumber = [{1}]",
                        deviceProductName,
                        jobFullNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)
                        );
                }
            }
            catch (Exception eX)
            {
                // On any failure, the error is logged and the default of 60 is returned.
                CDtTracerConstants.Logger.LogError("Failed to get deviceProductName.");
                CDtTracerConstants.Logger.LogErrorException(eX);
            }

            return jobFullNumber;
        }

        /// <summary>
        /// Merges fields from an incoming job into each matched tracked entry. Each field is
        /// replaced only under its own rule, so existing values are mostly kept. Returns copies of
        /// only those entries whose JobIDNumberOnClient was 0 and was filled by this call.
        /// </summary>
        private static List<CDtJobInfoBase> submittTrackingJob_setJobInfo(List<CDtJobInfoBase> i_jobList, CDtJobInfoBase i_jobInfo, string logMethodName)
        {
            // An empty result tells startFireEvent to raise no event.
            List<CDtJobInfoBase> jobInfoAssigendID = new List<CDtJobInfoBase>();

            // 今回監視中の印刷ジョブ一覧を絞り込む。
            foreach (CDtJobInfoBase target in i_jobList)
            {
                CDtTracerConstants.Logger.LogComment(2, "{0}::: Update job(Bfore) ::: jobInfo=[{1}]", logMethodName, target.ToFullString());

                // 印刷ジョブが見つかった場合は、情報を更新。
                if (CDtJobTracerBase.CanReplaceJobName(target.JobName, i_jobInfo.JobName))
                {
                    // Replaced when the tracked name is empty, or when the incoming name is not
                    // contained in it, ignoring case and width. For example, tracked "Report.pdf -
                    // Viewer" with incoming "report.pdf" is kept, but incoming "Invoice" replaces
                    // it.
                    target.JobName = i_jobInfo.JobName;
                }
                // The first non-zero handle wins, and later handles never overwrite it.
                if ((target.JobHandle == 0) && (i_jobInfo.JobHandle != 0))
                {
                    target.JobHandle = i_jobInfo.JobHandle;
                }
                // A mode is adopted only while the tracked mode is None, so the first concrete
                // mode reported is kept.
                if (target.ExecutionMode == DtExecutionMode.None && i_jobInfo.ExecutionMode != DtExecutionMode.None)
                {
                    target.ExecutionMode = i_jobInfo.ExecutionMode;
                }
                //PPAの場合上書きする。
                if (target.ExecutionMode != DtExecutionMode.PPAStore && i_jobInfo.ExecutionMode == DtExecutionMode.PPAStore)
                {
                    // PPAStore overrides any other mode. Once set it sticks, because neither rule
                    // above can replace it, and removeFromTrackingJobList drops such entries after
                    // the next pass.
                    target.ExecutionMode = i_jobInfo.ExecutionMode;
                }
                // None and UnSubmitted carry no news, so they never overwrite a state; any other
                // state does.
                if (i_jobInfo.JobState != DtJobState.None && i_jobInfo.JobState != DtJobState.UnSubmitted)
                {
                    target.JobState = i_jobInfo.JobState;
                }
                // IsSent is only ever raised to true here, never cleared.
                if (i_jobInfo.IsSent == true)
                {
                    target.IsSent = i_jobInfo.IsSent;

                    //送信した段階で、Completeで良い。(デバイス側では把握できない完了状態のため)
                    //スプールで様子見してもScan-Sendはスプール自体が残り続けて消えてくれない。
                    if (i_jobInfo.TransferComplete == true)
                    {
                        // The incoming job's TransferComplete decides this, not the tracked
                        // entry's. A sent, fully transferred job is finished at once, because the
                        // device is not used to confirm it.
                        target.JobState = DtJobState.Completed;
                        target.JobCompleteState = DtJobCompleteState.TransferEnd;
                        // The completion time is taken from the local clock at merge time, not
                        // from the device.
                        target.JobCompleteTime = DateTime.Now;

                        CDtTracerConstants.Logger.LogComment(2, "{0}::: ::: jobInfo=[{1}]", logMethodName, target.ToFullString());
                    }
                }

                // ジョブのタイプ別一部更新処理（デバイスから取得したJOB情報でインスタンスのメンバ変数を更新する。）
                if (target.JobType == DtJobType.Print)
                {
                    // Print entries only. If the type flag says Print but the object is not a
                    // CDtPrintJobInfo, the hash is not merged.
                    var printInfo = target as CDtPrintJobInfo;
                    if (printInfo != null)
                    {
                        // 延命措置（後続への影響で最後のアップデートでは、-1[PROCESS / DONE]が限界))。
                        if (printInfo.JobIDNumberOnClient == 0 && i_jobInfo.JobIDNumberOnClient != 0)
                        {
                            // The hash ID is filled only while it is unset. A new CDtPrintJobInfo
                            // is passed to Copy, and that object, not the tracked entry, is what
                            // gets reported.
                            printInfo.JobIDNumberOnClient = i_jobInfo.JobIDNumberOnClient;
                            CDtPrintJobInfo result = new CDtPrintJobInfo();
                            printInfo.Copy(result);
                            jobInfoAssigendID.Add(result);

                            CDtTracerConstants.Logger.LogComment(2, "{0}::: JobIDNumberOnClient Assigned ::: jobInfo=[{1}]", logMethodName, result.ToFullString());
                        }
                    }
                }
                else if (target.JobType == DtJobType.Fax)
                {
                    // The incoming job may not be a fax object. In that case the TrackingID step
                    // is skipped, but the hash can still be taken from the base type.
                    var faxInfo = target as CDtFaxSendJobInfo;
                    var updateInfo = i_jobInfo as CDtFaxSendJobInfo;

                    if (faxInfo != null)
                    {
                        if (updateInfo != null)
                        {
                            if (string.IsNullOrEmpty(faxInfo.TrackingID) &&
                                !string.IsNullOrEmpty(updateInfo.TrackingID))
                            {
                                // The tracking ID is filled once and never overwritten afterwards.
                                faxInfo.TrackingID = updateInfo.TrackingID;
                            }
                        }

                        // 延命措置（後続への影響で最後のアップデートでは、-1[PROCESS / DONE]が限界））
                        if (faxInfo.JobIDNumberOnClient == 0 && i_jobInfo.JobIDNumberOnClient != 0)
                        {
                            // Same rule as for print jobs: the hash is filled only while zero, and
                            // the copy passed to Copy is what gets reported.
                            faxInfo.JobIDNumberOnClient = i_jobInfo.JobIDNumberOnClient;
                            CDtFaxSendJobInfo result = new CDtFaxSendJobInfo();
                            faxInfo.Copy(result);
                            jobInfoAssigendID.Add(result);

                            CDtTracerConstants.Logger.LogComment(2, "{0}::: JobIDNumberOnClient Assigned ::: jobInfo=[{1}]", logMethodName, result.ToFullString());
                        }
                    }
                }

                CDtTracerConstants.Logger.LogComment(2, "{0}::: Update job(After) ::: jobInfo=[{1}]", logMethodName, target.ToFullString());
            }

            // Holds at most one copy per matched entry, and only for entries whose hash was just
            // assigned.
            return jobInfoAssigendID;
        }

        /// <summary>ジョブの追跡を終了する</summary>
        /// <param name="i_printerName">プリンター名</param>
        protected void CancelTrackingJob(string i_printerName)
        {
            // Removes every tracked entry whose PrinterName equals the given name, ignoring case.
            // It neither wakes nor stops the worker; the worker exits by itself on a later pass if
            // the list becomes empty.
            string methodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            CDtTracerConstants.Logger.LogLocalFunctionStart(methodName);

            lock (this.m_lockObj)
            {
                if (this.m_disposed || this.m_bShutdown)
                {
                    // Disposeされているため追加できない。
                    CDtTracerConstants.Logger.LogComment(2, "Disposing...");
                    return;
                }

                CDtTracerConstants.Logger.LogComment(2, "i_printerName :[{0}]", i_printerName);

                // The same cast as in SubmittTrackingJob. It holds because the disposed case was
                // rejected above.
                List<CDtJobInfoBase> trackingJobList = this.m_trackingJobList as List<CDtJobInfoBase>;

                // 今回監視中の印刷ジョブ一覧を絞り込む。
                List<CDtJobInfoBase> deleteJobList = trackingJobList.FindAll((jobInfo) => { return i_printerName.Equals(jobInfo.PrinterName, System.StringComparison.OrdinalIgnoreCase); });

                // An empty result only logs. Nothing is removed, and no error is reported to the
                // caller.
                if (deleteJobList != null && deleteJobList.Count > 0)
                {
                    // 印刷ジョブが見つかった場合は、削除。
                    foreach (CDtJobInfoBase target in deleteJobList)
                    {
                        CDtTracerConstants.Logger.LogComment(2, "{0}::: Remove Job ::: jobInfo=[{1}]", methodName, target.ToFullString());
                        // The loop runs over the separate FindAll result, so removing from the
                        // tracked list inside it does not disturb the enumeration.
                        bool result = trackingJobList.Remove(target);

                        CDtTracerConstants.Logger.LogComment(2, "res:[{0}]", result.ToString());
                    }
                }
                else
                {
                    // 印刷ジョブが見つからない場合は、なにもしない。
                    CDtTracerConstants.Logger.LogComment(2, "Not found :[{0}]", i_printerName);
                }
            }

            CDtTracerConstants.Logger.LogFunctionEnd(methodName);
        }

        /// <summary>ジョブの追跡を終了する</summary>
        /// <param name="i_jobInfo">終了するジョブ</param>
        protected void CancelTrackingJob(CDtJobInfoBase i_jobInfo)
        {
            // Removes every tracked entry that the strict CompareJobInfo predicate matches. The
            // looser brief comparison is never used for removal, so an entry found only through
            // the invalid path stays tracked.
            string methodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            CDtTracerConstants.Logger.LogLocalFunctionStart(methodName);

            lock (this.m_lockObj)
            {
                if (this.m_disposed || this.m_bShutdown)
                {
                    // Disposeされているため追加できない。
                    CDtTracerConstants.Logger.LogComment(2, "Disposing...");
                    return;
                }

                CDtTracerConstants.Logger.LogComment(2, "{0}::: ::: jobInfo=[{1}]", methodName, i_jobInfo.ToFullString());

                List<CDtJobInfoBase> trackingJobList = this.m_trackingJobList as List<CDtJobInfoBase>;

                // 今回監視中の印刷ジョブ一覧を絞り込む。
                List<CDtJobInfoBase> deleteJobList = trackingJobList.FindAll((jobInfo) => { return this.CompareJobInfo(jobInfo, i_jobInfo); });

                if (deleteJobList != null && deleteJobList.Count > 0)
                {
                    // 印刷ジョブが見つかった場合は、削除。
                    foreach (CDtJobInfoBase target in deleteJobList)
                    {
                        CDtTracerConstants.Logger.LogComment(2, "{0}::: Remove Job ::: jobInfo=[{1}]", methodName, target.ToFullString());
                        bool result = trackingJobList.Remove(target);

                        CDtTracerConstants.Logger.LogComment(2, "res:[{0}]", result.ToString());
                    }
                }
                else
                {
                    // 印刷ジョブが見つからない場合は、なにもしない。
                    CDtTracerConstants.Logger.LogComment(2, "{0}::: Not found ::: jobInfo=[{1}]", methodName, i_jobInfo.ToFullString());
                }
            }

            CDtTracerConstants.Logger.LogFunctionEnd(methodName);
        }

        /// <summary>指定した文字(Deviceの値)が、全半角、大文字小文字関係なく、確認元(Spoolから取得した値)に含まれているかどうかの確認</summary>
        /// <param name="i_source">確認対象</param>
        /// <param name="i_input">指定文字</param>
        /// <returns>判定結果(含まれていない：True、含まれている：False)</returns>
        protected static bool CanReplaceJobName(string i_source, string i_input)
        {
            // Returns true when the device name should replace the spooler name. That happens when
            // the tracked name is empty and the incoming one is not, or when the incoming name is
            // non-empty and does not appear inside the tracked name. An empty incoming name always
            // gives false.
            if (string.IsNullOrEmpty(i_source) && !string.IsNullOrEmpty(i_input))
            {
                // JOB名を取得できない場合は更新する。
                return true;
            }

            // Uses the current culture's comparison with IgnoreWidth, so full-width and half-width
            // forms of the same characters count as equal. IgnoreCase makes upper and lower case
            // equal as well.
            System.Globalization.CompareInfo cmpInfo = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;
            System.Globalization.CompareOptions opt = System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreWidth;

            // The tracked name cannot be null here, because a null tracked name with a non-empty
            // input already returned above, and an empty input stops this test before IndexOf.
            if (!string.IsNullOrEmpty(i_input) && cmpInfo.IndexOf(i_source, i_input, opt) < 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>ジョブの状態変化を確認する。</summary>
        /// <param name="i_trackingJobList">追跡対象のJOB情報一覧</param>
        /// <remarks>
        /// m_onLogを利用し１回だけログ出力をおこなう
        /// </remarks>
        private IList<CDtJobInfoBase> traceJob(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // One tracing pass, in order: fax log-support check (may end the pass), Unicode check
            // (ends the pass on failure), device jobs with one retry on socket errors, spooler,
            // device log, transfer completions, then the retry count for jobs left without a
            // state. Returns the same list it was given, changed in place.
            if (i_trackingJobList == null)
            {
                CDtTracerConstants.Logger.LogComment(2, "i_trackingJobList is null.");
                return i_trackingJobList;
            }

            // Later steps use List-only methods such as FindAll. The worker always passes the List
            // created at construction.
            List<CDtJobInfoBase> trackingJobList = i_trackingJobList as List<CDtJobInfoBase>;

            string methodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(methodName, "i_trackingJobList.Count:[{0}]", trackingJobList.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));

                //監視中のJOB一覧
                LogCommentTrackingJobInfo();

                //fax用:NoResult判定用に、D4のみ、対応機能有無を確認する。
                if (!this.m_isSupportLog)
                {
                    // Runs while log support is not yet confirmed, and only when some fax job
                    // carries a tracking ID. Otherwise the check is skipped.
                    List<CDtJobInfoBase> list = trackingJobList.FindAll(job => job.JobType == DtJobType.Fax && !string.IsNullOrEmpty(job.TrackingID));

                    if (list != null && list.Count > 0)
                    {
                        // A null result means undetermined, and the pass continues normally so the
                        // question is asked again next pass. True is cached for the tracer's
                        // lifetime. False marks those fax jobs and ends the pass.
                        bool? supported = this.VerifyLogSupport();

                        if (supported != null)
                        {
                            if (supported == true)
                            {
                                m_isSupportLog = true;
                            }
                            else
                            {
                                // Only the fax subset is passed. Within it, only sent jobs count
                                // up, and a sent job reaching this point a second time is marked
                                // NoResult.
                                setNoResultJobs(list);
                                // Ending early skips device, spooler and log tracing for every job
                                // in this pass, so all states stay None. setUnknownJobs is skipped
                                // too, so no retry counts grow.
                                return trackingJobList;
                            }
                        }
                    }
                }

                bool isSupportUnicode = false;

                //Unicode対応機器かどうか。Unicode対応機器ではChecksumの値などがデバイスと一致しない
                try
                {
                    // A failure here ends the pass before any device work, leaving all job states
                    // None, and setUnknownJobs is not run.
                    isSupportUnicode = this.OptionParameter.IsSupportUnicode();
                    CDtTracerConstants.Logger.LogComment(2, "isSupportUnicode=[{0}].", isSupportUnicode.ToString());
                }
                catch (Exception ex)
                {
                    // Logs only the first failure after a submission re-armed m_onLog. Repeated
                    // failures every 15 seconds stay silent until the next submission.
                    if (this.m_onLog)
                    {
                        CDtTracerConstants.Logger.LogError("Failed to check Unicode.");
                        CDtTracerConstants.Logger.LogErrorException(ex);
                        this.m_onLog = false;
                    }
                    return trackingJobList;
                }

                // デバイスのジョブ取得。デバイスが応答しない場合は、ジョブ一覧は状態変化が無いものと判断し。
                bool deviceJobRet = true;
                // Each flag starts true and is set false only by its step's failure. failRetry
                // false means the device-job step failed for good, either without the single retry
                // or with the retry also failing.
                bool deviceLogRet = true;
                bool spoolerJobRet = true;
                bool failRetry = true;
                bool isJobFull = false;

                // デバイスのジョブ取得。デバイスが応答しない場合は、ジョブ一覧は状態変化が無いものと判断します。
                try
                {
                    // The subclass updates the jobs in place and may set isJobFull. Its return
                    // value decides whether the device log is read later in this pass.
                    deviceJobRet = this.TraceDeviceJob(trackingJobList, ref isJobFull, this.m_compactDeviceIncludeNames);
                }
                catch (Exception ex)
                {
                    CDtTracerConstants.LogError(ex, "Failed TraceDeviceJob at" + methodName);

                    // The test compares exact types, so only a plain SocketException earns the
                    // single retry. A derived exception type counts as a permanent failure.
                    if (ex.GetType() == typeof(SocketException))
                    {
                        try
                        {
                            // 接続切れ系は、RetryすればOK。
                            deviceJobRet = this.TraceDeviceJob(trackingJobList, ref isJobFull, this.m_compactDeviceIncludeNames);
                        }
                        catch (Exception retryEx)
                        {
                            CDtTracerConstants.LogError(retryEx, "Failed(Retry) TraceDeviceJob at" + methodName);
                            // After a failed retry, the device log step is skipped and the pass
                            // counts as unsuccessful for the retry count of stateless jobs.
                            failRetry = false;
                        }
                    }
                    else
                    {
                        failRetry = false;
                    }
                }

                // ジョブ情報の状態遷移
                try
                {
                    // The spooler step runs whatever the device outcome, so jobs can still get
                    // states when the device is unreachable.
                    this.TraceSpoolerJob(trackingJobList);
                }
                catch (Exception ex)
                {
                    CDtTracerConstants.LogError(ex, "Failed TraceSpoolerJob at" + methodName);
                    // Marks the pass unsuccessful, which keeps stateless jobs from counting toward
                    // the Unknown state in this pass.
                    spoolerJobRet = false;// spoolerにジョブがない場合でもExceptionとなるのでJobの上限を判定しない様切り替えます。
                }

                // デバイスのログ取得。デバイスが応答しない場合は、ジョブ一覧は状態変化が無いものと判断する。
                try
                {
                    // The log is read only when the device-job step returned true and did not fail
                    // for good. When skipped, deviceLogRet stays true.
                    if (deviceJobRet && failRetry)
                    {
                        this.TraceDeviceLog(trackingJobList);
                        // Only a first-try success of the log read clears the consecutive-error
                        // counter; a successful retry below leaves it as it was.
                        m_traceErrorCount = 0;
                    }
                }
                catch (Exception ex)
                {
                    CDtTracerConstants.LogError(ex, "Failed TraceDeviceLog at" + methodName);

                    // Gets one retry, like the device-job step. A failed retry marks the log step
                    // unsuccessful but does not count toward the error notification.
                    if (ex.GetType() == typeof(SocketException))
                    {
                        try
                        {
                            // 接続切れ系は、RetryすればOK。
                            if (deviceJobRet && failRetry)
                            {
                                this.TraceDeviceLog(trackingJobList);
                            }
                        }
                        catch (Exception retryEx)
                        {
                            CDtTracerConstants.LogError(retryEx, "Failed(Retry) TraceDeviceLog at" + methodName);
                            deviceLogRet = false;
                        }
                    }
                    else if (ex.GetType() == typeof(CDtTraceException))
                    {
                        // The count grows up to 40. The next failure after that raises the
                        // notification and restarts from 0. Starting from 0, the 41st consecutive
                        // CDtTraceException without a successful read fires the event.
                        if (m_traceErrorCount < MAX_ERROR_COUNT)
                        {
                            m_traceErrorCount++;
                        }
                        else
                        {
                            // Raised directly on the worker thread, not through the dispatcher,
                            // while m_lockObj is held.
                            fireTraceErrorNotificationEvent(EventArgs.Empty);
                            m_traceErrorCount = 0;
                        }
                        deviceLogRet = false;
                    }
                    else
                    {
                        deviceLogRet = false;
                    }
                }

                // Runs after all tracing, so sent and fully transferred jobs end up Completed even
                // when every step above failed.
                setTransferCompleteJobs(trackingJobList);

                // エラー無情報への再Try用
                if (!isJobFull)
                {
                    // The device-job return value is not part of this. A device step that returned
                    // false leaves the log unread with deviceLogRet still true, so the pass can
                    // still count as successful.
                    bool isTraceSuccess = failRetry && spoolerJobRet && deviceLogRet;
                    // Skipped when the device reports its job queue as full, so stateless jobs
                    // neither count up nor become Unknown during that pass.
                    setUnknownJobs(trackingJobList, isTraceSuccess);
                }

                return trackingJobList;
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>デバイスの応答は無く、最終判断にて完了になるジョブがある。</summary>
        /// <param name="i_trackingJobList">追跡対象のJOB情報一覧</param>
        private static void setTransferCompleteJobs(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // Completes every job whose IsSent and TransferComplete are both set. The worker reset
            // each state to None before the pass, so without this such jobs would be left
            // stateless and counted toward Unknown.
            if (i_trackingJobList == null)
            {
                return;
            }

            List<CDtJobInfoBase> trackingJobList = i_trackingJobList as List<CDtJobInfoBase>;
            string methodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            List<CDtJobInfoBase> sentJobList = trackingJobList.FindAll((job) => { return (job.IsSent && job.TransferComplete); });

            if (sentJobList != null && sentJobList.Count > 0)
            {
                foreach (var jobInfo in sentJobList)
                {
                    if (jobInfo.IsSent == true)
                    {
                        jobInfo.JobState = DtJobState.Completed;
                        jobInfo.JobCompleteState = DtJobCompleteState.TransferEnd;
                        // The completion time is restamped on every pass in which the job is still
                        // tracked, but removeFromTrackingJobList drops Completed jobs right after
                        // this pass.
                        jobInfo.JobCompleteTime = DateTime.Now;

                        CDtTracerConstants.Logger.LogComment(2, "{0}::: ::: jobInfo=[{1}]", methodName, jobInfo.ToFullString());
                    }
                }
            }
        }

        /// <summary>デバイス情報取得通信失敗時の該当情報は「Unknown」に更新する。</summary>
        /// <param name="i_trackingJobList">追跡対象のJOB情報一覧</param>
        /// <param name="i_isTraceSuccess">判定結果(情報の取得の成否)</param>
        private static void setUnknownJobs(IList<CDtJobInfoBase> i_trackingJobList, bool i_isTraceSuccess)
        {
            // Only jobs still at None after a pass are considered, and only successful passes
            // count. A job's TraceCount grows while it is at most 5; from a count of 0, six passes
            // reach 6 and the seventh marks it Unknown.
            if (i_trackingJobList == null)
            {
                return;
            }

            List<CDtJobInfoBase> trackingJobList = i_trackingJobList as List<CDtJobInfoBase>;
            string methodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            List<CDtJobInfoBase> unknownJobs = trackingJobList.FindAll((job) => { return (job.JobState == DtJobState.None); });

            if (unknownJobs != null)
            {
                CDtTracerConstants.Logger.LogComment(2, "unknownJobs.Count=[{0}], i_isTraceSuccess=[{1}]", unknownJobs.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), i_isTraceSuccess.ToString());

                // Failed passes neither raise counts nor mark jobs, so a device outage does not
                // push waiting jobs into Unknown.
                if (i_isTraceSuccess == true)
                {
                    foreach (var jobInfo in unknownJobs)
                    {
                        if (jobInfo.TraceCount > 5)
                        {
                            CDtTracerConstants.Logger.LogError("Trace count > Retry count. -> Set as unknownJob. jobInfo=[{0}]", jobInfo.ToHashString());
                            // After this the job's state is expected to be Unknown, which
                            // removeFromTrackingJobList drops at the end of the pass.
                            jobInfo.SetUnknwonStatus();
                        }
                        else
                        {
                            jobInfo.TraceCount++;
                            CDtTracerConstants.Logger.LogComment(2, "Trace count < Retry count. -> Retry trace job.");
                        }

                        CDtTracerConstants.Logger.LogComment(2, "{0}::: ::: jobInfo=[{1}]", methodName, jobInfo.ToFullString());
                    }
                }
            }
        }

        /// <summary>検出不可ジョブにFunctionNotSupportedStatusを設定する。</summary>
        /// <param name="i_trackingJobList">追跡対象のJOB情報一覧</param>
        private static void setNoResultJobs(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // Counts checks per sent job: a job at 0 goes to 1, and a job already above 0 is
            // marked NoResult. Unsent jobs in the list are only logged.
            if (i_trackingJobList == null)
            {
                return;
            }

            List<CDtJobInfoBase> trackingJobList = i_trackingJobList as List<CDtJobInfoBase>;

            string methodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            // The result of the cast is null if a different IList implementation is passed; in
            // that case nothing is done.
            if (trackingJobList != null)
            {
                CDtTracerConstants.Logger.LogComment(
                    2,
                    "trackingJobList.Count=[{0}]",
                    trackingJobList.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));

                foreach (var jobInfo in trackingJobList)
                {
                    if (jobInfo.IsSent == true)
                    {
                        if (jobInfo.SupportCheckCount > 0)
                        {
                            // 機能調査を行っても機能検出できない場合は終わり。
                            CDtTracerConstants.Logger.LogError("check count > retry count. -> set NoResult. jobInfo=[{0}]", jobInfo.ToHashString());
                            jobInfo.SetNoResultStatus();
                        }
                        else
                        {
                            jobInfo.SupportCheckCount++;
                            CDtTracerConstants.Logger.LogComment(2, "check count < retry count. -> retry checking NoResult job.");
                        }
                    }

                    CDtTracerConstants.Logger.LogComment(2, "{0}::: ::: jobInfo=[{1}]", methodName, jobInfo.ToFullString());
                }
            }
        }

        /// <summary>ジョブの状態変化を確認する。</summary>
        /// <param name="parameter">未使用</param>
        [STAThread]
        private void workerThreadProc(object parameter)
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // 印刷ジョブが無い場合は、待機。
                while (this.m_wakeUpEvent.WaitOne())
                {
                    // Read outside the lock. The list object stays the same until Dispose nulls
                    // the field, and Dispose stops the worker first.
                    List<CDtJobInfoBase> trackingJobList = this.m_trackingJobList as List<CDtJobInfoBase>;

                    // 通知対象（更新があった印刷ジョブ一覧）
                    List<CDtJobInfoBase> eventJobList = new List<CDtJobInfoBase>();

                    // A whole pass, from the state reset through tracing and removal, runs under
                    // the lock, so submissions and cancellations wait for it to finish.
                    lock (this.m_lockObj)
                    {
                        // Checked under the lock, so a concurrent SubmittTrackingJob either adds
                        // first and is traced, or sees m_workerThread null and starts a new
                        // thread. Resetting the event makes a later Set necessary before another
                        // wait returns.
                        if (trackingJobList.Count == 0)
                        {
                            this.m_wakeUpEvent.Reset();
                            this.m_workerThread = null;
                            break;
                        }

                        // ジョブの状態変化を確認
                        foreach (CDtJobInfoBase jobInfo in trackingJobList)
                        {
                            // Clearing every state before tracing means only states reported
                            // during this pass remain. A state still None afterwards is what
                            // setUnknownJobs counts.
                            jobInfo.JobState = DtJobState.None;
                        }

                        // The return value is not needed, because traceJob changes the same list
                        // in place.
                        traceJob(trackingJobList);

                        // 通知対象の追跡中の印刷ジョブ一覧を抽出。（Copyして戻す。）
                        foreach (CDtJobInfoBase jobInfo in trackingJobList)
                        {
                            // Copies are taken before removal, so finished jobs appear in one last
                            // event. Only Print and Fax jobs are reported, and the copies keep
                            // handlers from touching the tracked entries.
                            if (jobInfo.JobType == DtJobType.Print)
                            {
                                var src = jobInfo as CDtPrintJobInfo;
                                CDtPrintJobInfo printResult = new CDtPrintJobInfo();
                                src.Copy(printResult);
                                eventJobList.Add(printResult);
                            }
                            else if (jobInfo.JobType == DtJobType.Fax)
                            {
                                var src = jobInfo as CDtFaxSendJobInfo;
                                CDtFaxSendJobInfo faxResult = new CDtFaxSendJobInfo();
                                src.Copy(faxResult);
                                eventJobList.Add(faxResult);
                            }
                        }

                        // JOB状態完了の場合は、対象から除く。
                        removeFromTrackingJobList(trackingJobList);
                    }

                    // Disposeで終了が来てて、Dispatcherは終了しているが、
                    // Dispatcher上での実行を実施するため、Dispatcher終了後のInvokeにて例外。
                    // もう一度確認して、Threadを終了させる。
                    if (this.m_disposed || this.m_bShutdown)
                    {
                        // Checked again outside the lock, because stop or Dispose may have run
                        // during the pass. Skipping the Invoke keeps the worker off a dispatcher
                        // that has been shut down.
                        CDtTracerConstants.Logger.LogComment(2, "Cancel worker procedure...1");
                        break;
                    }

                    // The event is raised after every pass, even when nothing changed or the copy
                    // list is empty. It is invoked synchronously outside the lock, so handlers may
                    // call back into SubmittTrackingJob.
                    Action fireEvent = () =>
                        {
                            CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                            args.EventType = this.MonitorType;
                            List<CDtJobInfoBase> tmp = new List<CDtJobInfoBase>(eventJobList);
                            args.SetJobs(tmp);
                            this.fireJobStatusChangedEvent(args);
                        };

                    // 印刷ジョブの状態更新を通知
                    this.m_ownerDispatcher.Invoke(fireEvent);

                    // 待ち時間での終了判定。
                    if (!this.sleepWhileContinue())
                    {
                        // Shutdown was seen during the sleep, so the worker returns without
                        // another pass.
                        CDtTracerConstants.Logger.LogComment(2, "Cancel worker procedure...2");
                        break;
                    }
                }
                // Reached after an empty list, a shutdown flag, or a cancelled sleep. On the
                // empty-list path, the event reset and the clearing of m_workerThread have already
                // happened under the lock.
                return;
            }
            catch (ThreadAbortException)
            {
                // 終了処理で行われます。
                CDtTracerConstants.Logger.LogComment(1, "JobTracer worker thread abort.");
                // Expected when actuallyStop aborts the thread. It is caught and logged at a lower
                // level than real errors.
                return;
            }
            catch (Exception ex)
            {
                // Any other exception is logged and ends the worker loop.
                CDtTracerConstants.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>印刷ジョブの追跡一覧から通知済みの情報削除する。</summary>
        /// <param name="i_trackingJobList">削除対象の印刷ジョブ一覧</param>
        private static void removeFromTrackingJobList(List<CDtJobInfoBase> i_trackingJobList)
        {
            // Drops entries in the Form, Store or PPAStore modes whatever their state, then
            // entries whose state is Completed, Unknown or NoResult. For example, a Print job
            // Processing in Store mode is removed, while one in None mode stays.
            CDtTracerConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (i_trackingJobList != null && i_trackingJobList.Count > 0)
            {
                // 形式と候補　Form / Box
                int removeItemFormCount = i_trackingJobList.RemoveAll(job => job.ExecutionMode == DtExecutionMode.Form);
                // Reported as "Box" in the log line below.
                int removeItemMachineCount = i_trackingJobList.RemoveAll(job => job.ExecutionMode == DtExecutionMode.Store);
                int removeItemPpaStoreCount = i_trackingJobList.RemoveAll(job => job.ExecutionMode == DtExecutionMode.PPAStore);
                if (removeItemFormCount != 0 || removeItemMachineCount != 0 || removeItemPpaStoreCount != 0)
                {
                    CDtTracerConstants.Logger.LogComment(2, "remove from trackingJobList. Form=[{0}], Box=[{1}], PPA=[{2}]", removeItemFormCount, removeItemMachineCount, removeItemPpaStoreCount);
                }
                // 状態（完了 / エラー / NoResult）
                i_trackingJobList.RemoveAll(job => job.JobState == DtJobState.Completed);
                // Unknown is the state setUnknownJobs gives up with, and NoResult is the one
                // setNoResultJobs gives up with. Removing them ends the tracking of such jobs.
                i_trackingJobList.RemoveAll(job => job.JobState == DtJobState.Unknown);
                i_trackingJobList.RemoveAll(job => job.JobState == DtJobState.NoResult);
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 終了確認。
        /// 1秒周期で15秒間確認
        /// </summary>
        /// <remarks>
        /// ジョブを取得中にWorkerThreadを終了して、Nullを参照する現象への対応。
        /// Used by:
        ///  private void workerThreadProc(object parameter)
        /// </remarks>
        /// <returns></returns>
        private bool sleepWhileContinue()
        {
            // Sleeps 15 seconds in one-second steps, so a shutdown is noticed within about a
            // second. Returns false as soon as either flag is seen.
            for (int i = 0; i < 15; i++)
            {
                //1000[msec] x 15 [count] = 15000[msec] = 15 [sec]
                Thread.Sleep(1000);

                if (m_disposed || m_bShutdown)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Worker thread を関するための中核</summary>
        /// <remarks>Diagnosis.cs　から移動</remarks>
        public void stop()
        {
            // Acts only while a live worker exists. With no worker, m_bShutdown stays false and
            // later submissions are still accepted and start a new thread.
            CDtTracerConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            lock (this.m_lockObj)
            {
                if (this.m_workerThread != null && this.m_workerThread.IsAlive)
                {
                    // Setting the flag under the lock makes SubmittTrackingJob and
                    // CancelTrackingJob reject all later calls.
                    this.m_bShutdown = true;
                    this.actuallyStop();
                }
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>Worker thread を関するための中核</summary>
        /// <remarks>Diagnosis.cs　から移動</remarks>
        private void actuallyStop()
        {
            // Signals the wake-up event before aborting, so a worker blocked in WaitOne is
            // released, then clears the thread reference.
            CDtTracerConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // スレッドスリープを抜ける。
            this.m_wakeUpEvent.Set();

            // Worker thread を中止する。
            this.m_workerThread.Abort();
            // Cleared so the instance no longer references the aborted worker.
            this.m_workerThread = null;

            CDtTracerConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        #region IDisposable メンバ

        /// <summary>このインスタンスが使用する全てのリソースを解放</summary>
        public void Dispose()
        {
            // Logs PrinterName, which is null for the IP-address variant.
            CDtTracerConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "[{0}]", this.PrinterName);
            this.Dispose(true);
            GC.SuppressFinalize(this);
            CDtTracerConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>Dispose Pattern の実装</summary>
        /// <param name="disposing">Disposing フラグ。アンマネージリソースを解放するときは 「true」が入っている。</param>
        protected virtual void Dispose(bool disposing)
        {
            // Runs once. m_disposed is set before taking the lock, so submissions that reach their
            // disposed check after this point are rejected.
            if (this.m_disposed == false)
            {
                this.m_disposed = true;
                if (disposing)
                {
                    // このクラスがメンバとしてマネージリソースの IDisposable オブジェクトを持っている場合、
                    // ここでその Dispose メソッドを呼び出して下さい。
                    lock (this.m_lockObj)
                    {
                        // 終了処理
                        if (this.m_workerThread != null)
                        {
                            // stop takes m_lockObj again on the same thread; .NET monitor locks
                            // are reentrant, so this nested lock does not block.
                            this.stop();
                        }

                        // 印刷ジョブの追跡中の一覧を破棄
                        if (this.m_trackingJobList != null)
                        {
                            // Clearing empties the list for anyone still holding it through
                            // TrackingJobList. After this, the tracked-list property returns null.
                            this.m_trackingJobList.Clear();
                            this.m_trackingJobList = null;
                        }

                        // シグナル解放
                        if (this.m_wakeUpEvent != null)
                        {
                            // Disposed last, after the worker has been stopped.
                            this.m_wakeUpEvent.Dispose();
                            this.m_wakeUpEvent = null;
                        }
                    }
                }
                // このクラスがメンバとしてアンマネージリソースを持っている場合、
                // ここでそれらを解放する処理を記述します。
                // 大きなフィールドに null を代入します。
            }
        }

        #endregion
    }
}
