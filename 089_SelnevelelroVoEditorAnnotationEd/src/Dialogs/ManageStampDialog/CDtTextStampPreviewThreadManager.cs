using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// Class used to handle operations related handle the updation of Stamp Preview in a separate
    /// Thread. This will avoid lags during in the values set within Text Stamp Information
    /// Control and Text Block Information control.
    /// </summary>
    internal class CDtTextStampPreviewThreadManager: IDisposable
    {
        /// <summary>
        /// Private so that instances are only created with a dispatcher and a callback.
        /// </summary>
        private CDtTextStampPreviewThreadManager()
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_uiDispatcher">UI thread dispatcher</param>
        /// <param name="i_callback">Callback delegate</param>
        internal CDtTextStampPreviewThreadManager(Dispatcher i_uiDispatcher, UpdateStampPreviewCallback i_callback)
        {
            m_uiDispatcher = i_uiDispatcher;
            m_updateStampPreviewCallback = i_callback;
            // One worker thread serves every request for the life of this object. It sleeps on the
            // signal between renders and is not created per request.
            m_staThread = new Thread(new ThreadStart(this.updateTextStampPreview));
            // WPF objects built by the drawing calls on this thread need a single-threaded
            // apartment.
            m_staThread.SetApartmentState(ApartmentState.STA);
            m_staThread.Start();
        }
        /// <summary>
        /// Release all resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Runs the thread to update text stamp preview
        /// </summary>
        /// <param name="i_args">Arguments to be used for drawing the stamp image</param>
        internal void RunUpdateStampPreviewAsync(CDtStampAsyncPreviewDrawArgs i_args)
        {
            if(null == i_args)
            {
                return;
            }

            lock(this.lockObject)
            {
                // If nothing is rendering, the request becomes current and wakes the worker.
                // Otherwise it only replaces the pending request, so only the latest one survives.
                // For example, three calls during one render leave the third as next, and the
                // second is never drawn.
                if(null == m_currentArgs)
                {
                    m_currentArgs = i_args;
                    m_updateStampPreviewSignal.Set();
                }
                else
                {
                    m_nextArgs = i_args;
                }
            }
        }
        /// <summary>
        /// Cancel any Updation going on in the Thread
        /// </summary>
        internal void Cancel()
        {
            lock(this.lockObject)
            {
                // This does not interrupt a running render. It drops the pending request and stops
                // the running render's result from reaching the callback.
                m_nextArgs = null;
                m_isCancel = true;
            }
        }
        /// <summary>
        /// Release all resources
        /// </summary>
        /// <param name="bDispose"></param>
        protected virtual void Dispose(bool bDispose)
        {
            lock(this)
            {
                // Repeat calls return here, so only the first call cancels and wakes the worker.
                if(this.m_disposed)
                {
                    return;
                }
                //Cancel any updation going on in the thread
                Cancel();

                m_disposed = true;
                // Wakes a waiting worker so it sees m_disposed and leaves its loop. If the worker
                // reaches WaitOne after the dispose below, the exception is logged in the loop.
                m_updateStampPreviewSignal.Set();

                m_updateStampPreviewSignal.Dispose();
                m_updateStampPreviewSignal = null;
            }
        }
        /// <summary>
        /// Run the NEXT ARGS in the thread
        /// </summary>
        private void runNextUpdateStampPreviewAsync()
        {
            // Runs on the UI thread after a result is handled. It moves the pending request to
            // current. With nothing pending, current becomes null, so the next request starts a
            // render directly.
            if(null == m_currentArgs)
            {
                return;
            }

            if(null == m_staThread)
            {
                return;
            }

            lock(this.lockObject)
            {
                m_currentArgs = m_nextArgs;
                m_nextArgs = null;
                if(null != m_currentArgs)
                {
                    m_updateStampPreviewSignal.Set();
                }
            }
        }
        /// <summary>
        /// Handle the updation of Text/Vertical Text Stamp Preview in the background thread.
        /// </summary>
        private void updateTextStampPreview()
        {
            try
            {
                // Per-thread setup, paired with the close in the finally block so that both run on
                // this thread.
                CDtPDFModelCommon.InitializeCalculateShadowWindow(null);
                do
                {
                    try
                    {
                        // The AutoResetEvent releases one wait per Set and then resets itself.
                        var signal = m_updateStampPreviewSignal;
                        if (null == signal)
                        {
                            continue;
                        }
                        signal.WaitOne();
                    }
                    catch (ObjectDisposedException ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(ex);
                    }
                    catch (ArgumentNullException ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(ex);
                    }
                    // A wakeup with no request, or one caused by disposal, renders nothing. The
                    // loop condition then ends the thread once disposed.
                    if (null == m_currentArgs || m_disposed)
                    {
                        continue;
                    }
                    CDtStampPreviewImageResult result = null;
                    // Cleared before rendering, so only a Cancel that arrives during this render
                    // suppresses its result.
                    m_isCancel = false;
                    if (DtTextStampDirection.Horizontal == this.m_currentArgs.TextStampDrawArgs.Direction)
                    {
                        result = updateHorizontalTextStampPreview(m_currentArgs);
                    }
                    else
                    {
                        result = updateVerticalTextStampPreview(m_currentArgs);
                    }

                    // The result is null only when the direction is vertical but the args are not
                    // vertical args.
                    if (null == result)
                    {
                        continue;
                    }
                    // Invoke blocks this thread until the UI has handled the result, so the next
                    // render starts only after this one is delivered. A result is dropped when a
                    // newer request is pending or Cancel was called.
                    m_uiDispatcher.Invoke(new Action(delegate
                    {
                        if(null == m_nextArgs && !m_isCancel)
                        {
                            m_updateStampPreviewCallback(this.m_currentArgs, result);
                        }
                        runNextUpdateStampPreviewAsync();
                    }));                
                }
                while (!m_disposed);
            }
            finally
            {
                // Runs even if something outside the inner catches throws, which keeps the setup
                // and close paired.
                CDtPDFModelCommon.CloseCalculateShadowWindow();
            }
        }
        /// <summary>
        /// Update the Text Stamp preview
        /// </summary>
        /// <param name="i_args">Text stamp preview arguments</param>
        /// <returns>Object containing the result of operation</returns>
        private static CDtStampPreviewImageResult updateHorizontalTextStampPreview(CDtStampAsyncPreviewDrawArgs i_args)
        {
            CDtStampPreviewImageResult result = null;
            try
            {
                var textStampInfo = View.Annotation.CDtAnnotationDrawerUtility.GetTextStampInfo(i_args.TextStampDrawArgs);
                result = new CDtStampPreviewImageResult();
                result.TextStampInfo = textStampInfo;
            }
            catch (Exception ex)
            {
                // Errors are returned in the result rather than thrown, so the worker loop keeps
                // running and the callback can report the failure.
                result = new CDtStampPreviewImageResult();
                result.Exception = ex;
            }
            return result;
        }
        /// <summary>
        /// Update the vertical Text Stamp preview
        /// </summary>
        /// <param name="i_args">Vertical Text stamp preview arguments</param>
        /// <returns>Object containing the result of operation</returns>
        private static CDtStampPreviewImageResult updateVerticalTextStampPreview(CDtStampAsyncPreviewDrawArgs i_args)
        {
            CDtVerticalStampPreviewImageResult result = null;
            // Args that are not vertical args give a null result.
            var verticalTextStampAsyncPreviewDrawArgs = i_args as CDtVerticalStampAsyncPreviewDrawArgs;
            if (null != verticalTextStampAsyncPreviewDrawArgs)
            {
                try
                {
                    var textStampInfo = View.Annotation.CDtAnnotationDrawerUtility.GetTextStampInfo(verticalTextStampAsyncPreviewDrawArgs.TextStampDrawArgs);
                    // Takes the text stamp info from the previous line as its input.
                    var outputImage = View.Annotation.CDtAnnotationDrawerUtility.GetVerticalTextStampImage(verticalTextStampAsyncPreviewDrawArgs.VerticalDrawArgs, textStampInfo);
                    result = new CDtVerticalStampPreviewImageResult();
                    result.TextStampInfo = textStampInfo;
                    result.BitmapImage = outputImage;
                }
                catch (Exception ex)
                {
                    result = new CDtVerticalStampPreviewImageResult();
                    result.Exception = ex;
                }
            }
            return result;

        }
        /// <summary>
        /// The delegate used to indicate the callback which handle the updation of Stamp Preview. This
        /// is called after updating the text stamp preview on separate thread.
        /// </summary>
        /// <param name="i_args">The arguments used for drawing the stamp image</param>
        /// <param name="i_result">Output object with either textstampinfo/bitmapimage or exception.</param>
        internal delegate void UpdateStampPreviewCallback(CDtStampAsyncPreviewDrawArgs i_args, CDtStampPreviewImageResult i_result);

        #region Private Variables
        private Thread m_staThread;
        private bool m_disposed;
        private Dispatcher m_uiDispatcher;
        private UpdateStampPreviewCallback m_updateStampPreviewCallback;
        private CDtStampAsyncPreviewDrawArgs m_currentArgs;
        private CDtStampAsyncPreviewDrawArgs m_nextArgs;
        private bool m_isCancel;
        private AutoResetEvent m_updateStampPreviewSignal = new AutoResetEvent(false);
        private object lockObject = new object();
        #endregion Private Variables
    }
}
