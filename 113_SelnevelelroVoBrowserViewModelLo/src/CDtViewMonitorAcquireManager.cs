using System;
using System.Collections.Generic;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using CDtDefines = Selnevel.elroVo.Browser.ViewModel.Common.CDtDefines;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Class that manages the acquisition of view monitoring information
    /// </summary>
    public class CDtViewMonitorAcquireManager : IDisposable
    {
        /// <summary>
        /// Owned by this manager. Shutdown and Dispose both dispose it and set it to null; from
        /// then on every public method below only logs a warning and returns.
        /// </summary>
        private CDtViewMonitorAcquire<CDtViewMonitorAcquireData, CDtViewMonitorAcquireData> m_viewMonitorAquire;

        /// <summary>
        /// Acquisition process of view monitoring information
        /// </summary>
        protected CDtViewMonitorAcquire<CDtViewMonitorAcquireData, CDtViewMonitorAcquireData> ViewMonitorAquire
        {
            get { return this.m_viewMonitorAquire; }
            set { this.m_viewMonitorAquire = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtViewMonitorAcquireManager()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_logicViewModel">Logic view model</param>
        public CDtViewMonitorAcquireManager(CDtLogicViewModel i_logicViewModel)
        {
            // A null model is routed through ValidateArgument and replaced by whatever it returns.
            // The three callbacks are static and get the model as an argument, so the delegates
            // carry no reference to this manager.
            if (ReferenceEquals(i_logicViewModel, null))
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            // Instantiated ViewMonitorAquire
            this.m_viewMonitorAquire = new CDtViewMonitorAcquire<CDtViewMonitorAcquireData, 
                CDtViewMonitorAcquireData>(new CDtViewMonitorAcquire<CDtViewMonitorAcquireData, CDtViewMonitorAcquireData>.AcquireAction(getItemData),
                new CDtViewMonitorAcquire<CDtViewMonitorAcquireData, CDtViewMonitorAcquireData>.SetterAction(setUpdateData),
                new CDtViewMonitorAcquire<CDtViewMonitorAcquireData, CDtViewMonitorAcquireData>.CancelAction(cancelUpdateItemAcquired),
                i_logicViewModel);
        }

        /// <summary>Clear queue.</summary>
        public void ClearQueue()
        {
            try
            {
                // Put the log
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));

                // The early return still passes through the finally block, so the start and end
                // log lines stay paired.
                if (this.m_viewMonitorAquire == null)
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "m_viewMonitorAquire is null. at {0}",
                        GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));
                    return;
                }

                // Delete the requested queue
                this.m_viewMonitorAquire.ClearRequestQueue();

                // Delete the response queue
                this.m_viewMonitorAquire.ClearResponseQueue();
            }
            finally
            {
                // Put the log
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));
            }
        }

        /// <summary>Clear queue.</summary>
        /// <param name="i_item">Item</param>
        public void ClearQueue(CDtViewMonitorAcquireData i_item)
        {
            // Clears only the entries for one item from both queues. A null item is passed on
            // unchanged; only the log shows it as an empty location.
            try
            {
                // Put the log
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"),
                    "i_item.TargetItemInfo.Address={0}", i_item != null ? i_item.Location : string.Empty);

                if (this.m_viewMonitorAquire == null)
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "m_viewMonitorAquire is null. at {0}",
                        GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));
                    return;
                }

                // Delete the requested queue
                this.m_viewMonitorAquire.ClearRequestQueue(i_item);

                // Delete the response queue
                this.m_viewMonitorAquire.ClearResponseQueue(i_item);
            }
            finally
            {
                // Put the log
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));
            }
        }

        /// <summary>
        /// Termination process
        /// </summary>
        public void Shutdown()
        {
            // Does the same work as Dispose(true). The field is nulled afterwards, so a second
            // Shutdown, a later Dispose or any queue call finds nothing to release.
            try
            {
                // Put the log
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));

                // Skip the shutdown process if the monitoring thread has been disposed already.
                if (this.m_viewMonitorAquire != null)
                {
                    this.m_viewMonitorAquire.Dispose();
                    this.m_viewMonitorAquire = null;
                }
            }
            finally
            {
                // Put the log
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));
            }
        }

        /// <summary>
        /// Insert the item to the last of the queue.
        /// </summary>
        /// <param name="i_item">Insert item</param>
        public void PushRequestQueue(CDtViewMonitorAcquireData i_item)
        {
            if (this.m_viewMonitorAquire == null)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "m_viewMonitorAquire is null. at {0}",
                    GetType().Name + "." + CIwLogger.GetMethodName("PushRequestQueue"));
                return;
            }
            // The check runs while this item is not yet in the request queue.
            this.m_viewMonitorAquire.CheckRequestQueue(i_item);
            // Insert item
            this.m_viewMonitorAquire.PushRequestQueue(i_item);
            // Put the log
            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "PushRequestQueue:{0} at {1}",
                i_item != null ? i_item.Location : string.Empty, GetType().Name + "." + CIwLogger.GetMethodName("PushRequestQueue"));
        }

        /// <summary>
        /// Switch the order of the request queue.
        /// </summary>
        /// <param name="i_itemList">Item list</param>
        public void ChangeOrderRequestQueue(IList<CDtViewMonitorAcquireData> i_itemList)
        {
            if (this.m_viewMonitorAquire == null)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "m_viewMonitorAquire is null. at {0}",
                    GetType().Name + "." + CIwLogger.GetMethodName("ChangeOrderRequestQueue"));
                return;
            }
            // Only the first entry of the new order is logged; a null or empty list logs an empty
            // location.
            this.m_viewMonitorAquire.ChangeOrderRequestQueue(i_itemList);
            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "i_itemList[0]:{0} at {1}",
                i_itemList != null && i_itemList.Count > 0 ? i_itemList[0].Location : string.Empty,
                GetType().Name + "." + CIwLogger.GetMethodName("ChangeOrderRequestQueue"));
        }

        /// <summary>
        /// Start view aquire process.
        /// </summary>
        public void StartViewMonitorAcquireProcess()
        {
            if (this.m_viewMonitorAquire == null)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "m_viewMonitorAquire is null. at {0}",
                    GetType().Name + "." + CIwLogger.GetMethodName("StartViewMonitorAcquireProcess"));
                return;
            }
            this.m_viewMonitorAquire.StartViewMonitorAcquireProcess();
        }

        /// <summary>
        /// Stop view aquire process.
        /// </summary>
        public void StopViewMonitorAcquireProcess()
        {
            if (this.m_viewMonitorAquire == null)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "m_viewMonitorAquire is null. at {0}",
                    GetType().Name + "." + CIwLogger.GetMethodName("StopViewMonitorAcquireProcess"));
                return;
            }
            this.m_viewMonitorAquire.StopViewMonitorAcquireProcess();
        }

        /// <summary>
        /// Release reserved resource.
        /// </summary>
        public void Dispose()
        {
            // Shares its disposal path with Shutdown, so either one may follow the other.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Private methods.

        /// <summary>
        /// Get item data.
        /// </summary>
        /// <param name="i_item">Item</param>
        /// <param name="i_logicViewModel">Logic view model</param>
        /// <returns>Return CDtViewMonitorAcquireData type object if succeeded, otherwise return null.</returns>
        protected static CDtViewMonitorAcquireData getItemData(CDtViewMonitorAcquireData i_item, CDtLogicViewModel i_logicViewModel)
        {
            // A null item, a missing delegate, or a delegate result of another type all yield
            // null, which is this callback's failure value.
            object result = null;
            if ((!ReferenceEquals(i_item, null)) && (!ReferenceEquals(i_item.GetItemDataDelegete, null)))
            {
                result = i_item.GetItemDataDelegete(i_item, i_logicViewModel);
            }
            return result as CDtViewMonitorAcquireData;
        }

        /// <summary>
        /// Update the information because acquisition was completed.
        /// </summary>
        /// <param name="i_item">Item</param>
        /// <param name="i_newItem">New item</param>
        /// <param name="i_logicViewModel">Logic view model</param>
        protected static void setUpdateData(CDtViewMonitorAcquireData i_item, CDtViewMonitorAcquireData i_newItem, CDtLogicViewModel i_logicViewModel)
        {
            // The view is updated only from the newly acquired data. Nothing happens unless there
            // is a new item, a model and an update delegate.
            if ((!ReferenceEquals(i_newItem, null)) && (!ReferenceEquals(i_logicViewModel, null)) && (!ReferenceEquals(i_newItem.UpdateViewDelegate, null)))
            {
                i_newItem.UpdateViewDelegate(i_newItem);
            }
        }

        /// <summary>
        /// Cancel the acquisition process of information.
        /// </summary>
        /// <param name="i_item">Item</param>
        protected static void cancelUpdateItemAcquired(CDtViewMonitorAcquireData i_item)
        {
        }

        /// <summary>
        /// Release reserved resource.
        /// </summary>
        /// <param name="disposing">If it's true, the acquisition process is discarded.
        /// When Dispose() function is called, it's true.</param>
        protected virtual void Dispose(bool disposing)
        {
            // On the finalizer path (disposing false) the worker, a managed object, is left alone.
            if ((disposing) && (!ReferenceEquals(this.m_viewMonitorAquire, null)))
            {
                this.m_viewMonitorAquire.Dispose();
                this.m_viewMonitorAquire = null;
            }
        }
        #endregion Private methods.
    }
}
