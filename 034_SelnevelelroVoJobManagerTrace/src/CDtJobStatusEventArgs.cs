/*
 * Event data for a job status change: a monitor type, an untyped Parameter and a job list. The
 * list is read-only from outside and is set only through SetJobs.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.JobManager.Trace
{
    public class CDtJobStatusEventArgs : EventArgs
    {
        #region property
        private IList<CDtJobInfoBase> m_jobs;
        public DtMonitorType EventType { get; set; }
        public IList<CDtJobInfoBase> Jobs
        {
            get { return m_jobs; }
        }
        public object Parameter { get; set; }

        #endregion
        #region operation
        /// <summary>
        /// The caller's list reference is stored as is, so later changes the caller makes to it
        /// show through Jobs.
        /// </summary>
        public void SetJobs(IList<CDtJobInfoBase> i_jobs)
        {
            m_jobs = i_jobs;
        }
        #endregion
    }
}
