/*
 * Holds one printer's query result together with the status monitors registered for it. Each
 * monitor is stored under a caller-supplied key with a flag telling whether it was started.
 */
using System.Collections.Generic;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    internal class CDtPrinterData
    {
        /// <summary>
        /// Keyed by the printer key objects passed to Start/StopTargetDeviceMonitor; keys are
        /// compared with their own Equals and GetHashCode.
        /// </summary>
        private IDictionary<object, CDtStatusData> m_statusDataTables;

        public CDtPrinterData(CDtOutputDevicePrinterInfo info)
        {
            this.Info = info;
            this.m_statusDataTables = new Dictionary<object, CDtStatusData>();
        }

        public CDtOutputDevicePrinterInfo Info
        {
            get;
            set;
        }

        public bool HasStatusEvents
        {
            get
            {
                if (this.m_statusDataTables.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns null for an unknown key, and also for a key stored with a null monitor.
        /// </summary>
        public CDtDeviceMonitor GetStatusDeviceMonitor(object key)
        {
            if (this.m_statusDataTables.ContainsKey(key))
            {
                return this.m_statusDataTables[key].StatusEventHandler;
            }
            return null;
        }
        /// <summary>
        /// Copies the monitors into a new collection, so the caller gets a list separate from the
        /// table.
        /// </summary>
        public IList<CDtDeviceMonitor> GetStatusDeviceMonitors()
        {
            IList<CDtDeviceMonitor> statusList = new System.Collections.ObjectModel.Collection<CDtDeviceMonitor>();
            foreach (CDtStatusData status in this.m_statusDataTables.Values)
            {
                statusList.Add(status.StatusEventHandler);
            }
            return statusList;
        }

        public bool ContainsStatusDeviceMonitor(object key)
        {
            return this.m_statusDataTables.ContainsKey(key);
        }

        /// <summary>
        /// For an existing key only the monitor is replaced, and the request flag keeps its value.
        /// </summary>
        public void SetStatusDeviceMonitor(object key, CDtDeviceMonitor statusHandler)
        {
            if (!this.m_statusDataTables.ContainsKey(key))
            {
                this.m_statusDataTables.Add(key, new CDtStatusData(statusHandler));
            }
            else
            {
                this.m_statusDataTables[key].StatusEventHandler = statusHandler;
            }
        }

        /// <summary>
        /// Unknown keys are ignored, so the flag can be set only after SetStatusDeviceMonitor has
        /// added the key.
        /// </summary>
        public void SetRequestStatusEvent(object key, bool isRequest)
        {
            if (this.m_statusDataTables.ContainsKey(key))
            {
                this.m_statusDataTables[key].IsStatusEventRequest = isRequest;
            }
        }

        public bool IsStatusEventRequest(object key)
        {
            if (this.m_statusDataTables.ContainsKey(key))
            {
                return this.m_statusDataTables[key].IsStatusEventRequest;
            }
            return false;
        }

        private class CDtStatusData
        {
            /// <summary>
            /// A new entry starts as not requested until a start succeeds.
            /// </summary>
            public CDtStatusData(CDtDeviceMonitor statusHandler)
            {
                this.IsStatusEventRequest = false;
                this.StatusEventHandler = statusHandler;
            }
            public bool IsStatusEventRequest { get; set; }
            public CDtDeviceMonitor StatusEventHandler { get; set; }
        }
    }
}
