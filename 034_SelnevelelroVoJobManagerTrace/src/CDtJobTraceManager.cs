/*
 * Lazily created singleton that routes fax jobs to one CDtFaxJobTracer per printer name and
 * re-raises each tracer's events on a single dispatcher thread. That dispatcher is the one current
 * on the thread that first calls GetInstance. SubmitTrackingJob creates and subscribes a tracer
 * the first time a printer name is seen, then reuses it. Tracer callbacks are queued with
 * BeginInvoke to the owner dispatcher, where FaxJobStatusEvent and TraceErrorNotificationEvent
 * fire. Dispose(true) disposes every tracer and clears the singleton, so the next GetInstance
 * builds a fresh manager bound to the caller's dispatcher.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Threading;

namespace Selnevel.elroVo.JobManager.Trace
{
    public class CDtJobTraceManager : IDisposable
    {
        #region private field
        /// <summary>
        /// シングルトン
        /// </summary>
        private static CDtJobTraceManager s_Instance;

        /// <summary>
        /// O[vê
        /// </summary>
        private Dictionary<string, CDtFaxJobTracer> m_faxJobTracerList;
        /// <summary>
        /// Captured once at construction. Every tracer event is marshalled onto this dispatcher, so
        /// subscribers run on the thread that created the manager.
        /// </summary>
        private Dispatcher m_ownerDispatcher;

        private IList<string> m_compactDeviceIncludeNames;

        #endregion

        #region constructor
        /// <summary>
        /// Private, so instances come only from GetInstance. Dispatcher.CurrentDispatcher returns
        /// the calling thread's dispatcher, or creates one for that thread if it has none.
        /// </summary>
        private CDtJobTraceManager()
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            //==========================================================================
            m_ownerDispatcher = Dispatcher.CurrentDispatcher;
            m_faxJobTracerList = new Dictionary<string, CDtFaxJobTracer>();
            //==========================================================================
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// CDtJobTraceManagerC(Public)
        /// </summary>
        /// <returns>
        /// CDtJobTraceManagerC
        /// </returns>
        public static CDtJobTraceManager GetInstance()
        {
            // Created on first call. After Dispose(true) sets s_Instance to null, the next call
            // constructs a new manager with its own empty tracer dictionary.
            if (s_Instance == null)
            {
                s_Instance = new CDtJobTraceManager();
            }
            return s_Instance;
        }
        #endregion

        #region public method
        /// <summary>
        /// Only Fax-typed jobs with a non-empty PrinterName reach a tracer; any other job type
        /// passes through without effect. Exceptions are logged and swallowed, so callers never see
        /// a failure.
        /// </summary>
        public void SubmitTrackingJob(CDtJobInfoBase i_jobInfo)
        {
            try
            {
                if (i_jobInfo == null)
                {
                    CDtTracerConstants.Logger.LogComment(2u, "i_jobInfo is null.");
                    return;
                }
                if (m_disposed)
                {
                    CDtTracerConstants.Logger.LogComment(2u, "m_disposed is true. => return.");
                    return;
                }
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_jobInfo.TrackingID=[{0}], i_jobInfo.WindowsJobID=[{1}]", i_jobInfo.TrackingID, i_jobInfo.WindowsJobID.ToString(System.Globalization.CultureInfo.InvariantCulture));

                // Each return inside try still runs finally. The null and disposed exits above
                // therefore log LogFunctionEnd without a matching LogFunctionStart.
                if (string.IsNullOrEmpty(i_jobInfo.PrinterName))
                    return;

                string printerName = i_jobInfo.PrinterName;

                if (i_jobInfo.JobType == DtJobType.Fax)
                {
                    CDtFaxJobTracer faxTracer = null;
                    // If a Fax-typed job is not a CDtFaxSendJobInfo, the as cast yields null, and
                    // that null is what is submitted to the tracer.
                    CDtFaxSendJobInfo faxJobInfo = i_jobInfo as CDtFaxSendJobInfo;
                    // The dictionary becomes null only in Dispose(true), and the disposed check
                    // above returns before this point.
                    if (m_faxJobTracerList != null)
                    {
                        // v^ªÝ·é©`FbN·é
                        if (m_faxJobTracerList.ContainsKey(printerName) == true)
                            faxTracer = m_faxJobTracerList[printerName];

                        // New tracer: handlers are attached before the first submit, so events
                        // raised by that first job are not lost. The tracer is added only after
                        // SubmitTrackingJob returns; if it throws, the catch logs the error and
                        // nothing is stored. For example, two jobs on "A" share one tracer, and a
                        // job on "B" creates a second.
                        if (faxTracer == null)
                        {
                            faxTracer = new CDtFaxJobTracer(printerName, m_ownerDispatcher, m_compactDeviceIncludeNames);
                            faxTracer.JobStatusChangedEvent += tracerFaxJobStatusChangedEvent;
                            faxTracer.TraceErrorNotificationEvent += traceErrorNotificationEventHandler;
                            faxTracer.SubmitTrackingJob(faxJobInfo);
                            // ZbgÅ«½óÔÅoÏÝ..
                            m_faxJobTracerList.Add(printerName, faxTracer);
                        }
                        else
                            faxTracer.SubmitTrackingJob(faxJobInfo);
                    }
                };
            }
            catch (Exception ex)
            {
                CDtTracerConstants.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Always raised on the owner dispatcher thread, never on the tracer's thread.
        /// </summary>
        public event EventHandler<CDtJobStatusEventArgs> FaxJobStatusEvent;
        /// <summary>
        /// Invoked only through the dispatcher queue from tracerFaxJobStatusChangedEvent. The
        /// original tracer sender and event args are passed through unchanged.
        /// </summary>
        private void fireFaxJobStatusEvent(object i_sender, CDtJobStatusEventArgs i_eventArgs)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            //==========================================================================
            if (FaxJobStatusEvent != null)
                FaxJobStatusEvent(i_sender, i_eventArgs);
            //==========================================================================
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Raised on the owner dispatcher thread with this manager as sender, not the tracer that
        /// reported the error.
        /// </summary>
        public event EventHandler<EventArgs> TraceErrorNotificationEvent;
        private void fireTraceErrorNotificationEvent(EventArgs i_args)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            //==========================================================================
            if (TraceErrorNotificationEvent != null)
                TraceErrorNotificationEvent(this, i_args);
            //==========================================================================
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// BeginInvoke only queues the call and returns at once, so the tracer never waits for
        /// subscribers. Events reach subscribers in the order they were queued.
        /// </summary>
        private void tracerFaxJobStatusChangedEvent(object sender, CDtJobStatusEventArgs e)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            //==========================================================================
            m_ownerDispatcher.BeginInvoke(new Action<object, CDtJobStatusEventArgs>(fireFaxJobStatusEvent), sender, e);
            //==========================================================================
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Like the status path, but the tracer's sender is dropped;
        /// fireTraceErrorNotificationEvent reports this manager instead.
        /// </summary>
        private void traceErrorNotificationEventHandler(object sender, EventArgs e)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            //==========================================================================
            m_ownerDispatcher.BeginInvoke(new Action<EventArgs>(fireTraceErrorNotificationEvent), e);
            //==========================================================================
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region Destructor
        // ®ªÅ¤R`æðCu·éC
        private bool m_disposed;
        /// <summary>
        /// m_disposed is set first, so repeated calls do nothing and later SubmitTrackingJob calls
        /// return early. From the finalizer (disposing false) only the flag changes; tracers and
        /// the singleton field are left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed == false)
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                //==============================================================================
                m_disposed = true;
                if (disposing)
                {
                    // t@ü¤Rü¤gpC½YÏü©çõ()Ü¤r
                    if (m_faxJobTracerList != null)
                    {
                        #region dispose
                        // The dictionary is not modified during enumeration; it is cleared only
                        // after every tracer has been disposed.
                        foreach (string printerName in m_faxJobTracerList.Keys)
                        {
                            m_faxJobTracerList[printerName].Dispose();
                        }
                        m_faxJobTracerList.Clear();
                        m_faxJobTracerList = null;
                        #endregion
                    }
                    // Clearing s_Instance lets GetInstance create a new manager afterwards instead
                    // of returning this disposed one.
                    m_ownerDispatcher = null;
                    // VOgoÏð NULL É·éCxCÅÄÑoµ½êÉ¶o
                    s_Instance = null;
                }
                //==============================================================================
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public void Dispose()
        {
            // ±ÌNXªpµÄ¢é Dispose ðÄÑoC==================================================================================
            Dispose(true);
            // The managed cleanup has already run, so the finalizer would have nothing left to do.
            GC.SuppressFinalize(this);
            //==========================================================================================================
        }

        /// <summary>
        /// Runs only if Dispose() was never called; it passes false, so no other managed objects
        /// are touched.
        /// </summary>
        ~CDtJobTraceManager()
        {
            Dispose(false);
        }
        #endregion
    }
}
