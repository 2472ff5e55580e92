/*
 * Shows a pop-up window when a print or fax job ends and when a fax is received. Its titles,
 * images and messages are loaded once from a resource file in the constructor. Job events enter
 * through ShowJobNotificationWindow, which routes by job type to a per-type method that picks the
 * image and message for the completion state and passes them to notifyJob. Received faxes go
 * through ShowFaxReceieveNotificationWindow to notifyFaxRecieve. Both display paths keep one
 * window at a time by closing any window still referenced before creating a new one, and Dispose
 * closes the current window.
 */
using System;
using System.Media;
using System.Reflection;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Windows.Interop;
using System.Timers;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.JobManager.Trace;
using Selnevel.elroVo.TaskTray.Gadget;
using Selnevel.elroVo.TaskTray.Utility;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ジョブ終了通知およびファクス受信通知のウィンドウを制御するクラスです。
    /// </summary>
    public class CDtNotificationWindowManager : IDisposable
    {
        /// <summary>
        /// 最新のJob終了通知ウィンドウ
        /// </summary>
        private CDtJobNotificationWindow m_jobNotifyWindow;

        /// <summary>
        /// Filled by LoadResourceFile in the constructor and read by every display path. A failure
        /// there propagates out of the constructor, so no manager exists without this resource.
        /// </summary>
        private CDtJobNitificationWindowResource m_jobNotifyWindowResource;

        /// <summary>
        /// Disposeされたか
        /// </summary>
        private Boolean m_isDisposed;

        /// <summary>
        /// A const, so the static logger initializer below can use it regardless of declaration
        /// order.
        /// </summary>
        private const string s_moduleId = "TPM";

        /// <summary>
        /// ロガー
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtNotificationWindowManager()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                m_jobNotifyWindowResource = new CDtJobNitificationWindowResource();
                // Loads the resource file synchronously. If this throws, the finally block still
                // logs the end and the exception then reaches the caller.
                m_jobNotifyWindowResource.LoadResourceFile();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        
        /// <summary>
        /// Job終了通知ウィンドウをPrintManagerのJobStateに則り、表示させます。
        /// </summary>
        /// <param name="i_jobInfo">ジョブの情報</param>
        public void ShowJobNotificationWindow(CDtJobInfoBase i_jobInfo)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // A null job, or a job type other than Print or Fax, shows nothing and returns
                // without logging a reason.
                if(i_jobInfo != null)
                {
                    if (i_jobInfo.JobType == DtJobType.Print)
                    {
                        notifyPrintCompletion(i_jobInfo);
                    }
                    else if (i_jobInfo.JobType == DtJobType.Fax)
                    {
                        // Fax here means a sent fax job; received faxes arrive through
                        // ShowFaxReceieveNotificationWindow instead.
                        notifyFaxSendCompletion(i_jobInfo);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Fax受信通知ウィンドウをFax受信状況に則り、表示させます。
        /// </summary>
        /// <param name="i_faxArgs">ファクス受信の情報</param>
        public void ShowFaxReceieveNotificationWindow(CDtFaxNotificationEventArgs i_faxArgs)
        {
            // The null check sits outside the try, so a null argument logs only a warning, with no
            // function start or end entries.
            if (i_faxArgs == null)
            {
                s_logger.LogWarning("i_faxArgs is null");
            }
            else
            {
                try
                {
                    // The fax arguments are formatted into the start log entry through their
                    // ToString.
                    s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_faxRecieveArgs=[{0}]", i_faxArgs);
                    notifyFaxRecieve(i_faxArgs);
                }
                finally
                {
                    s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// JobThreadよりプリントジョブの終了通知を実行します。この通知は「印刷後に終了通知」設定に従います
        /// </summary>
        /// <param name="i_jobInfo">ジョブの情報</param>
        private void notifyPrintCompletion(CDtJobInfoBase i_jobInfo)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_jobInfo != null)
                {

                    // Each completion state maps to its own image and message pair from the
                    // resource, and a state not listed here shows no window.
                    if (i_jobInfo.JobCompleteState == DtJobCompleteState.ErrorEnd)
                    {
                        notifyJob(m_jobNotifyWindowResource.PrintJobFailedImage, m_jobNotifyWindowResource.PrintJobFailedMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.Unkown)
                    {
                        notifyJob(m_jobNotifyWindowResource.PrintJobUnknownImage, m_jobNotifyWindowResource.PrintJobUnknownMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.CancelEnd)
                    {

                        notifyJob(m_jobNotifyWindowResource.PrintJobCanceledImage, m_jobNotifyWindowResource.PrintJobCanceledMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.NormalEnd)
                    {
                        notifyJob(m_jobNotifyWindowResource.PrintJobCompletionImage, m_jobNotifyWindowResource.PrintJobCompletionMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.TransferEnd)
                    {
                        // TransferEnd gets its own transferred image and message, separate from
                        // NormalEnd.
                        notifyJob(m_jobNotifyWindowResource.PrintJobTransfferedImage, m_jobNotifyWindowResource.PrintJobTransfferedMassage, i_jobInfo);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// JobThreadよりFaxジョブの終了通知を実行します。
        /// </summary>
        /// <param name="i_jobInfo">ジョブの情報</param>
        private void notifyFaxSendCompletion(CDtJobInfoBase i_jobInfo)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_jobInfo != null)
                {
                    // IsHeld is tested before the completion state, so a held fax job shows the
                    // timer message even when its state is ErrorEnd or CancelEnd.
                    if (i_jobInfo.IsHeld)
                    {
                        notifyJob(m_jobNotifyWindowResource.FaxTimerJobCompletionImage, m_jobNotifyWindowResource.FaxTimerJobCompletionMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.ErrorEnd)
                    {
                        notifyJob(m_jobNotifyWindowResource.FaxJobFailedImage, m_jobNotifyWindowResource.FaxJobFailedMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.Unkown)
                    {
                        notifyJob(m_jobNotifyWindowResource.FaxJobUnknownImage, m_jobNotifyWindowResource.FaxJobUnknownMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.CancelEnd)
                    {

                        notifyJob(m_jobNotifyWindowResource.FaxJobCanceledImage, m_jobNotifyWindowResource.FaxJobCanceledMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.NormalEnd)
                    {
                        notifyJob(m_jobNotifyWindowResource.FaxJobCompletionImage, m_jobNotifyWindowResource.FaxJobCompletionMassage, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.TransferEnd)
                    {
                        notifyJob(m_jobNotifyWindowResource.FaxJobTransfferedImage, m_jobNotifyWindowResource.FaxJobTransfferedMassage, i_jobInfo);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ジョブ終了通知ウィンドウを表示します。
        /// </summary>
        /// <param name="imageSource">表示する画像</param>
        /// <param name="message">表示するメッセージ</param>
        /// <param name="jobInfo">ジョブの情報</param>
        private void notifyJob(BitmapImage imageSource, String message, CDtJobInfoBase jobInfo)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Massage=[{0}] JobInfo=[{1}]", message, jobInfo);

                // A window still referenced from the previous call is closed through ExplicitClose
                // and dropped before the new one is created, so a quick series of completions
                // leaves only the last one shown.
                if (m_jobNotifyWindow != null)
                {
                    m_jobNotifyWindow.ExplicitClose();
                    m_jobNotifyWindow = null;
                }

                // The WPF window is created on the calling thread, with no dispatcher marshaling
                // here, so callers must already be on a UI thread that can own windows.
                m_jobNotifyWindow = new CDtJobNotificationWindow();

                m_jobNotifyWindow.NotificationWindowTitle.Text = m_jobNotifyWindowResource.NotificationWindowTitle;
                m_jobNotifyWindow.NotificationImage.Source = imageSource;
                m_jobNotifyWindow.NotificationMassage.Text = message;
                // TrimEndSpace removes trailing spaces from the job and printer names. jobInfo is
                // dereferenced without a null check; both callers check it before calling.
                m_jobNotifyWindow.NotificationFirstRow.Text = CDtTaskTrayUtility.TrimEndSpace(jobInfo.JobName);
                m_jobNotifyWindow.NotificationSecondtRow.Text = CDtTaskTrayUtility.TrimEndSpace(jobInfo.PrinterName);
                m_jobNotifyWindow.NotificationThirdRow.Text = jobInfo.JobCompleteTime.ToString();
                // UIとして本来は設計と実装を分離した方が良いが、影響最小で対応するため
                // サウンド再生を行わないようにしているという点を利用する。
                m_jobNotifyWindow.IsSoundOn = false;

                // The command log entry is written before ShowWindow, so it records the attempt
                // even if showing the window fails.
                s_logger.LogCommand("Job_Notification_Window_Open.", "JobType=[{0}], JobCompleteState=[{1}], JobName=[{2}], PrinterName=[{3}], JobCompleteTime=[{4}]", jobInfo.JobType, jobInfo.JobCompleteState, jobInfo.JobName, jobInfo.PrinterName, jobInfo.JobCompleteTime);
                // All text, the image and the sound flag are set before ShowWindow, so the window
                // appears fully filled in.
                m_jobNotifyWindow.ShowWindow();

            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }   
        }

        /// <summary>
        /// Fax受信通知ウィンドウを表示します。
        /// </summary>
        /// <param name="i_faxArgs">ファクス受信の情報</param>
        private void notifyFaxRecieve(CDtFaxNotificationEventArgs i_faxArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, 
                   "Massage=[{0}] i_faxRecieveArgs=[{1}]",m_jobNotifyWindowResource.FaxReceivedMassage, i_faxArgs);

                // The same replacement step as in notifyJob, so a fax receipt also closes any job
                // window still referenced, and the reverse also holds.
                if (m_jobNotifyWindow != null)
                {
                    m_jobNotifyWindow.ExplicitClose();
                    m_jobNotifyWindow = null;
                }

                m_jobNotifyWindow = new CDtJobNotificationWindow();

                // Uses the fax window title instead of the general notification title used for
                // jobs.
                m_jobNotifyWindow.NotificationWindowTitle.Text = m_jobNotifyWindowResource.FaxJobWindowTitle;
                m_jobNotifyWindow.NotificationImage.Source = m_jobNotifyWindowResource.FaxReceivedImage;
                m_jobNotifyWindow.NotificationMassage.Text = m_jobNotifyWindowResource.FaxReceivedMassage;
                // The rows differ from a job notice: the fax name comes first, the completion time
                // second, and the third row is cleared.
                m_jobNotifyWindow.NotificationFirstRow.Text = CDtTaskTrayUtility.TrimEndSpace(i_faxArgs.FaxName);
                m_jobNotifyWindow.NotificationSecondtRow.Text = i_faxArgs.CompletionTime.ToString();
                m_jobNotifyWindow.NotificationThirdRow.Text = "";
                // Sound is switched on only for received faxes; job completion windows set
                // IsSoundOn to false.
                m_jobNotifyWindow.IsSoundOn = true;
                
                s_logger.LogCommand("FaxRecieve_Notification_Window_Open.", "FaxName=[{0}], CompletionTime=[{1}]", i_faxArgs.FaxName, i_faxArgs.CompletionTime);
                m_jobNotifyWindow.ShowWindow();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Disposeパターン
        /// <summary>
        /// IDisposableの実装
        /// マネージ リソースのみ個別に解放することができます。
        /// </summary>
        public void Dispose()
        {
            // Calls the private overload with true; a second call finds m_isDisposed already set
            // and does nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposeパターンの実装
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "disposing=[{0}] m_isDisposed=[{1}]", disposing, m_isDisposed);

                // Disposeされていないことを確認
                if (!m_isDisposed)
                {
                    // マネージ リソースの解放処理
                    if (disposing)
                    {
                        // Closes the current window with Close, not the ExplicitClose used when a
                        // window is replaced, and the reference itself is kept.
                        if (m_jobNotifyWindow != null)
                        {
                            m_jobNotifyWindow.Close();
                        }

                        // The flag is set only when disposing is true. Because the only caller
                        // passes true, each Dispose call after the first does nothing.
                        m_isDisposed = true;
                    }
                }
            }
            finally
            {
                // Logs the final flag value on each exit path.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "m_isDisposed=[{0}]", m_isDisposed);
            }
        }

        #endregion

    }
}
