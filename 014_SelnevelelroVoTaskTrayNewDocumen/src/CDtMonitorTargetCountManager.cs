/*
 * Keeps one process-wide tally of targets against a limit. Callers plug in two callbacks that
 * report the current monitor and auto-execution target counts, and may change the maximum, which
 * is 20 until set. They then read the summed count and the room left. Every property reads or
 * writes under the same lock object.
 */
using System;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.Common
{
    public class CDtMonitorTargetCountManager
    {
        // デフォルトの上限数
        public static readonly int DEFAULT_MAX_TARGETS = 20;

        public Func<int> MonitorTargetCountGetDelegate
        {
            get
            {
                lock (m_lockObject)
                {
                    return _monitorTargetCountGetDelegate;
                }
            }
            set
            {
                lock (m_lockObject)
                {
                    _monitorTargetCountGetDelegate = value;
                }
            }
        }

        public Func<int> AutoExecutionTargetCountGetDelegate
        {
            get
            {
                lock (m_lockObject)
                {
                    return _autoExecutionTargetCountGetDelegate;
                }
            }
            set
            {
                lock (m_lockObject)
                {
                    _autoExecutionTargetCountGetDelegate = value;
                }
            }
        }

        private Func<int> _monitorTargetCountGetDelegate = null;
        private Func<int> _autoExecutionTargetCountGetDelegate = null;

        public int MaxTargetCount
        {
            get
            {
                lock(m_lockObject)
                {
                    return _maxTargetCount;
                }
            }
            set
            {
                lock(m_lockObject)
                {
                    _maxTargetCount = value;
                }
            }
        }

        public int TargetCount
        {
            get
            {
                lock(m_lockObject)
                {
                    // The callbacks run while the lock is held. An unset callback counts as 0, so
                    // with neither set the total is 0.
                    return (MonitorTargetCountGetDelegate?.Invoke() ?? 0)
                        + (AutoExecutionTargetCountGetDelegate?.Invoke() ?? 0);
                }
            }
        }

        public int RemainTargetCount
        {
            get
            {
                lock(m_lockObject)
                {
                    // C# locks are re-entrant, so calling the locking getters here on the same
                    // thread does not block. Nothing clamps the result: a maximum of 20 with 15
                    // monitor and 8 auto targets gives -3.
                    return MaxTargetCount - TargetCount;
                }
            }
        }

        public static CDtMonitorTargetCountManager Instance { get; } = new CDtMonitorTargetCountManager();

        /// <summary>
        /// The constructor is private, so Instance is the only object and all callers share its
        /// delegates and maximum.
        /// </summary>
        private CDtMonitorTargetCountManager()
        {
        }
        
        private int _maxTargetCount = DEFAULT_MAX_TARGETS;

        private object m_lockObject = new object();
    }
}
