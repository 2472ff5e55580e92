using System.Reflection;
using System.Threading;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Management class of the drag and drop event.
    /// </summary>
    public class CDtDragDropManager
    {
        /// <summary>
        /// It is flag whether the drag event is cancel.
        /// </summary>
        public bool IsDragCancel
        {
            get;
            set;
        }

        /// <summary>
        /// It is flag whether doing the drop target determination process.
        /// </summary>
        public bool IsDoingDragDrop
        {
            get;
            private set;
        }

        #region Instance
        /// <summary>
        /// Instance
        /// </summary>
        private static CDtDragDropManager s_instance = null;

        /// <summary>
        /// Private constructor
        /// </summary>
        private CDtDragDropManager()
        {
            Initialize();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>Instance</returns>
        public static CDtDragDropManager GetInstance()
        {
            if (s_instance == null)
            {
                s_instance = new CDtDragDropManager();
            }
            return s_instance;
        }
        #endregion Instance

        /// <summary>
        /// This is wrapper method of DragDrop.DoDragDrop.
        /// </summary>
        /// <param name="i_dragSource">Dependency object</param>
        /// <param name="i_data">Data object</param>
        /// <param name="i_allowedEffects">Drag and drop event type</param>
        /// <returns>The drop event type</returns>
        public DragDropEffects DoDragDrop(DependencyObject i_dragSource, object i_data, DragDropEffects i_allowedEffects)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // When the Drag event is Cancel 
                if (GetInstance().IsDragCancel)
                {
                    return DragDropEffects.None;
                }

                Initialize();
                // While this is true, CancelDragDrop waits in its loop.
                IsDoingDragDrop = true;

                // This call blocks until the drop completes or the drag ends.
                return DragDrop.DoDragDrop(i_dragSource, i_data, i_allowedEffects);
            }
            finally
            {
                // Clearing both flags, even after an exception, ends any wait in CancelDragDrop
                // and leaves no stale cancel for the next drag.
                Initialize();
                
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// It does Drag cancel by exception of PreviewGiveFeedback process.
        /// </summary>
        public void CancelDragDrop()
        {
            // STA Thred is no need cancel process.
            if (ApartmentState.MTA.Equals(Thread.CurrentThread.GetApartmentState()))
            {
                // This method only sets the flag and waits; the running drag must read it to stop.
                IsDragCancel = true;
                int i = 0;

                // Cancel loop
                // It is waiting for completion of the drop event, or Cancel process because cancellation is delayed.
                while (IsDoingDragDrop)
                {
                    // Cancel loop duration
                    Thread.Sleep(10);
                    // The loop stops after 151 sleeps of 10 ms, so it waits about 1.5 s at most.
                    // The flag stays set if the drag has not ended by then.
                    i = checked(i + 1);

                    // Gets out because infinite loop may be prevented
                    if (i > 150)
                    {
                        break;
                    }
                }
            }
            else
            {
                // On an STA thread a pending cancel request is cleared instead.
                IsDragCancel = false;
            }
        }

        /// <summary>
        /// It does Drag cancel by exception of PreviewGiveFeedback process.
        /// </summary>
        /// <param name="i_resultData">Result data</param>
        public void CancelDragDrop(CDtResultData i_resultData)
        {
            // STA Thred is no need cancel process.
            if (!ApartmentState.MTA.Equals(Thread.CurrentThread.GetApartmentState())
             || i_resultData == null
             || DtResultType.Cancel.Equals(i_resultData.Result))
            {
                return;
            }

            // When ErrorMessageData occurred.
            if (i_resultData.ErrorMessageData != null && !string.IsNullOrEmpty(i_resultData.ErrorMessageData.Message))
            {
                // The checks below are independent, so one result can call CancelDragDrop up to
                // three times. Each call may wait up to 1.5 s again.
                CancelDragDrop();
            }

            // When MessageInformation occurred.
            if (i_resultData.MessageInformationList != null && i_resultData.MessageInformationList.Count > 0)
            {
                CancelDragDrop();
            }

            // When there is the error in detail data.
            if (i_resultData.DetailData != null && i_resultData.DetailData is System.Collections.Generic.Dictionary<string, CDtResultData>)
            {
                // Any dictionary detail data triggers a cancel, whatever its entries hold.
                CancelDragDrop();
            }
        }

        /// <summary>
        /// It does Drag cancel by exception of PreviewGiveFeedback process.
        /// </summary>
        /// <param name="i_messageData">Message data</param>
        public void CancelDragDrop(CDtMessageData i_messageData)
        {
            // STA Thred is no need cancel process.
            if (!ApartmentState.MTA.Equals(Thread.CurrentThread.GetApartmentState()) || i_messageData == null || string.IsNullOrEmpty(i_messageData.Message))
            {
                return;
            }

            CancelDragDrop();
        }

        /// <summary>
        /// Resets the drag flags.
        /// </summary>
        public void Initialize()
        {
            this.IsDragCancel = false;
            this.IsDoingDragDrop = false;
        }
    }
}
