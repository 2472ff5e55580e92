/*
 * Owns one CDtPropertyAcquire worker whose requests and results are both CDtPropertyAcquireData,
 * and forwards queue operations to it. The acquire step calls the request's own get delegate, and
 * the setter calls the update delegate carried by the returned object, so each request brings its
 * own fetch and display logic. Each forwarding method first checks that the worker still exists;
 * after Shutdown it only logs and returns. The cancel step does nothing, so clearing simply drops
 * items.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtPropertyAcquireManager
    /// </summary>
    public class CDtPropertyAcquireManager : IDisposable
    {
        /// <param name="i_logicViewModel"></param>
        public CDtPropertyAcquireManager(CDtLogicViewModel i_logicViewModel)
        {
            // The worker thread starts here, during construction.
            m_propertyAquire = new CDtPropertyAcquire<CDtPropertyAcquireData, CDtPropertyAcquireData>(
                new CDtPropertyAcquire<CDtPropertyAcquireData, CDtPropertyAcquireData>.AcquireAction(getPropertyData),
                new CDtPropertyAcquire<CDtPropertyAcquireData, CDtPropertyAcquireData>.SetterAction(setPropertyData),
                new CDtPropertyAcquire<CDtPropertyAcquireData, CDtPropertyAcquireData>.CancelAction(cancelPropertyAcquired),
                i_logicViewModel);
        }

        public void ClearQueue()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));

                if (m_propertyAquire == null)
                {
                    CDtDefines.Logger.LogComment(
                        15u, 
                        "m_propertyAquire is null. at {0}",
                        GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));
                    return;
                }

                // The request queue is cleared first, which also discards a result being acquired;
                // the response queue is emptied after that.
                this.m_propertyAquire.ClearRequestQueue();
                this.m_propertyAquire.ClearResponseQueue();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));
            }
        }

        /// <param name="i_item"></param>
        public void ClearQueue(CDtPropertyAcquireData i_item)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"),
                    "i_item.TargetItemInfo.Address={0}",
                    i_item != null && i_item.TargetItemInfo != null ? i_item.TargetItemInfo.Address : string.Empty);

                if (m_propertyAquire == null)
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "m_propertyAquire is null. at {0}",
                        GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));
                    return;
                }

                // A request the worker has already taken is unaffected by both calls unless its
                // response is still waiting in the response queue.
                this.m_propertyAquire.ClearRequestQueue(i_item);
                this.m_propertyAquire.ClearResponseQueue(i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearQueue"));
            }
        }

        /// <summary>
        /// Disposes the worker, waiting for its thread to end, then drops the reference so later
        /// calls become logged no-ops; a second call does nothing.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));

                if (m_propertyAquire != null)
                {
                    m_propertyAquire.Dispose();
                    m_propertyAquire = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));
            }
        }

        /// <param name="i_item"></param>
        public void PushRequestQueue(CDtPropertyAcquireData i_item)
        {
            if (m_propertyAquire == null)
            {
                CDtDefines.Logger.LogComment(
                    15u,
                    "m_propertyAquire is null. at {0}",
                    GetType().Name + "." + CIwLogger.GetMethodName("PushRequestQueue"));
                return;
            }

            this.m_propertyAquire.PushRequestQueue(i_item);

            CDtDefines.Logger.LogComment(
                1u,
                "PushRequestQueue:{0} at {1}",
                i_item != null && i_item.TargetItemInfo != null ? i_item.TargetItemInfo.Address : string.Empty,
                GetType().Name + "." + CIwLogger.GetMethodName("PushRequestQueue"));
        }

        /// <param name="i_itemList"></param>
        public void ChangeOrderRequestQueue(IList<CDtPropertyAcquireData> i_itemList)
        {
            if (m_propertyAquire == null)
            {
                CDtDefines.Logger.LogComment(
                    15u,
                    "m_propertyAquire is null. at {0}",
                    GetType().Name + "." + CIwLogger.GetMethodName("ChangeOrderRequestQueue"));
                return;
            }

            // Requests matching by CDtPropertyAcquireData.Equals move to the front of the queue in
            // the list's order.
            this.m_propertyAquire.ChangeOrderRequestQueue(i_itemList);

            CDtDefines.Logger.LogComment(
                1u,
                "i_itemList[0]:{0} at {1}",
                i_itemList != null && i_itemList.Count > 0 && i_itemList[0].TargetItemInfo != null ? i_itemList[0].TargetItemInfo.Address : string.Empty,
                GetType().Name + "." + CIwLogger.GetMethodName("ChangeOrderRequestQueue"));
        }

        /// <summary>
        /// Wakes the worker; any later push would also wake it.
        /// </summary>
        public void StartPropertyAcquireProcess()
        {
            if (m_propertyAquire == null)
            {
                CDtDefines.Logger.LogComment(
                    15u,
                    "m_propertyAquire is null. at {0}",
                    GetType().Name + "." + CIwLogger.GetMethodName("StartPropertyAcquireProcess"));
                return;
            }

            this.m_propertyAquire.StartPropertyAcquireProcess();
        }

        /// <summary>
        /// Pauses the worker after its current pass, until the next push or start call.
        /// </summary>
        public void StopPropertyAcquireProcess()
        {
            if (m_propertyAquire == null)
            {
                CDtDefines.Logger.LogComment(
                    15u,
                    "m_propertyAquire is null. at {0}",
                    GetType().Name + "." + CIwLogger.GetMethodName("StopPropertyAcquireProcess"));
                return;
            }

            this.m_propertyAquire.StopPropertyAcquireProcess();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <param name="i_item"></param>
        /// <param name="i_logicViewModel"></param>
        /// <returns></returns>
        private static CDtPropertyAcquireData getPropertyData(CDtPropertyAcquireData i_item, CDtLogicViewModel i_logicViewModel)
        {
            // Runs on the worker thread. A null request, a missing get delegate, or a result that
            // is not a CDtPropertyAcquireData all give null, and the worker then skips queuing and
            // the setter.
            object getObj = null;
            if (i_item != null && null != i_item.GetItemPropertyDataDelegete)
            {
                getObj = i_item.GetItemPropertyDataDelegete(i_item, i_logicViewModel);
            }
            return getObj as CDtPropertyAcquireData;
        }

        private static void setPropertyData(CDtPropertyAcquireData i_item, CDtPropertyAcquireData i_newItem, CDtLogicViewModel i_logicViewModel)
        {
            // The request argument is not used. Only the returned object's update delegate is
            // called, with the view model and that object, so the get delegate must return an
            // object carrying one for anything to be shown. Runs on the worker thread.
            if ((null != i_newItem) &&
                (null != i_logicViewModel) &&
                (null != i_newItem.UpdatePropertyPaneDelegate)
                )
            {
                i_newItem.UpdatePropertyPaneDelegate(i_logicViewModel, i_newItem);
            }
        }

        /// <summary>
        /// Empty, so the clear methods only remove items and nothing is notified.
        /// </summary>
        private static void cancelPropertyAcquired(CDtPropertyAcquireData i_item)
        {
        }

        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released.
            if (disposing)
            {
                if (m_propertyAquire != null)
                {
                    m_propertyAquire.Dispose();
                }
            }
        }

        /// <summary>
        /// Created in the constructor and set to null only by Shutdown.
        /// </summary>
        private CDtPropertyAcquire<CDtPropertyAcquireData, CDtPropertyAcquireData> m_propertyAquire;
    }
}
