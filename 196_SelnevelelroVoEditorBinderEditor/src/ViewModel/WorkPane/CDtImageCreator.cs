using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// Image creator.
    /// </summary>
    internal class CDtImageCreator : IDisposable
    {
        #region Constants
        private const string LOG_CLASS_NAME = "CDtImageCreator";
        /// <summary>
        /// Milliseconds to sleep before rendering the same request again while its pages are
        /// missing.
        /// </summary>
        private const int INSERT_PAGES_WAIT_TIME = 100;
        #endregion Constants
        #region Internal properties

        /// <summary>
        /// True while at least one StopCreatingImage call is not yet matched by StartCreatingImage.
        /// The stop forced after a failed creation does not touch this count.
        /// </summary>
        internal bool IsStoppedCreatingImage
        {
            get { return m_stopCreatingImageCallCount != 0; }
        }

        #endregion Internal properties

        #region Internal events

        /// <summary>
        /// Raised after the task has ended, from a continuation on the scheduler captured in the
        /// constructor. Not raised when the token was cancelled.
        /// </summary>
        internal event EventHandler<CDtCreationCompletedEventArgs> CreationCompleted;
    
        #endregion Internal events

        #region Member variables

        private bool m_isDisposed = false;
        /// <summary>
        /// Nesting depth of StopCreatingImage calls. It is read and written without the lock.
        /// </summary>
        private int m_stopCreatingImageCallCount = 0;
        private CDtBinderStatusViewModel m_binderStatusViewModel;
        private TaskScheduler m_uiTaskScheduler;
        private CDtExclusiveAccessor m_exclusiveAccessor;
    
        #endregion Member variables

    #region Constructors and Destructor and finalizer

        private CDtImageCreator()
        {
        }

        /// <summary>
        /// Initializes instance of CDtImageCreator class.
        /// </summary>
        /// <param name="i_binderStatusViewModel">BinderStatusViewModel.</param>
        internal CDtImageCreator(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, 
                    "Argument1 = {0}", i_binderStatusViewModel);

                this.m_binderStatusViewModel = i_binderStatusViewModel;
                m_exclusiveAccessor = new CDtExclusiveAccessor();
                // This must run on the UI thread. Continuations are queued to its synchronization
                // context, and this call throws InvalidOperationException when the thread has
                // none.
                m_uiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, null);
            }
        }

        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            
                // Dispose of unmanaged resources.
                Dispose(true);
                // Suppress finalization.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
    
        #endregion Constructors and Destructor and finalizer

        #region Methods

        /// <summary>
        /// Enqueues a specified image creation request to system and starts creating an image asynchronously.
        /// </summary>
        /// <param name="i_previewSource">Parameter for image creation.</param>
        internal void EnqueueCreationRequest(IDtPreviewSource i_previewSource)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", "IDtPreviewSource");

                // Checks parameters.
                if (i_previewSource == null)
                {
                    throw new ArgumentNullException("i_previewSource");
                }

                // Sets the image source.
                m_exclusiveAccessor.EnqueueCreationRequest(i_previewSource);

                // Starts creating image if need to do.
                if (m_exclusiveAccessor.GetIsCreationStopped() == false)
                {
                    this.createImage();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Gets all of the preview sources of image creation request queue.
        /// </summary>
        /// <returns>It returns the request of image creation if some image creation request queued, otherwise it returns empty array.</returns>
        internal IDtPreviewSource[] GetCreationRequests()
        {
            IDtPreviewSource[] previewSource = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);

                // A copy taken under the lock, oldest first. It is empty rather than null when
                // nothing is queued, and later queue changes do not affect it.
                previewSource = m_exclusiveAccessor.GetCreationRequests();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", (object[])previewSource);
            }

            return previewSource;
        }

        internal void ClearCreationRequest()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);

                // This only empties the queue; a running task is not cancelled. When its result no
                // longer matches the head, nothing is dequeued and the task reports Continue.
                m_exclusiveAccessor.ClearCreationRequest();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Stops creating image including factor including pausing and aborting in the process to creating image.
        /// </summary>
        /// <param name="i_waitStop">To wait for the process to stop.</param>
        internal void StopCreatingImage(bool i_waitStop)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + 
                    MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_waitStop);

                // Only the first of nested calls stops the work, so i_waitStop is honoured only
                // then. Example: Stop, Stop, Start leaves creation stopped, and a second Start
                // resumes it.
                if (m_stopCreatingImageCallCount == 0)
                {
                    this.stopCreatingImage(i_waitStop);
                }

                m_stopCreatingImageCallCount += 1;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + 
                    "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[1]);
            }
        }

        /// <summary>
        /// Resumes or starts creating image.
        /// </summary>
        internal void StartCreatingImage()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);

                // The count never goes below zero, so an unmatched Start still resumes.
                if (1 <= m_stopCreatingImageCallCount)
                {
                    m_stopCreatingImageCallCount -= 1;
                }

                if (m_stopCreatingImageCallCount == 0)
                {
                    this.startCreatingImage();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Resets the the stop creating image call count to zero.
        /// </summary>
        internal void ResetStopCreatingImageCallCount()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);

                // This does not resume by itself. The stopped flag stays set until the next
                // StartCreatingImage, which resumes because the count is then zero.
                m_stopCreatingImageCallCount = 0;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="i_disposing">disposing.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_disposing);

                // Stops the work and waits for the running task once. m_isDisposed is set in
                // finally even if stopping throws, so a later Dispose does not stop again.
                if (i_disposing && m_isDisposed == false)
                {
                    this.StopCreatingImage(true);
                }
            }
            finally
            {
                m_isDisposed = true;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Stops the process to creating image.
        /// </summary>
        /// <param name="i_waitStop">Whether or not wait until processing has stopped.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Unable to modify")]
        private void stopCreatingImage(bool i_waitStop)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_waitStop);

                Task waitTask = null;

                // The snapshot is read and cancelled under the lock, so ClearCurrentTaskData
                // cannot dispose its token source in between. Monitor is re-entrant, so the
                // accessor's own locking here does not block.
                lock (m_exclusiveAccessor.LockObject)
                {
                    Tuple<string, CancellationTokenSource> taskData = m_exclusiveAccessor.GetCurrentTaskData();
                    // Set first so that a task finishing meanwhile does not start the next
                    // request.
                    m_exclusiveAccessor.SetIsCreationStopped(true);

                    try
                    {
                        // Stops creation of image if it's in progress.
                        if (taskData.Item1 != null && m_binderStatusViewModel.ThreadOrderControl.IsContainKey(taskData.Item1))
                        {
                            // Cancels the processing of creating image if it's in progress.
                            if (taskData.Item2 != null)
                            {
                                taskData.Item2.Cancel();
                            }

                            // Aborts the processing of creating image if it's in not started.
                            if (m_binderStatusViewModel.ThreadOrderControl.IsStarted(taskData.Item1) == false)
                            {
                                m_binderStatusViewModel.ThreadOrderControl.Abort(taskData.Item1);
                            }

                            // Gets the wait task.
                            if (i_waitStop == true)
                            {
                                waitTask = m_binderStatusViewModel.ThreadOrderControl.GetSource(taskData.Item1) as Task;
                            }
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        // There is no such case because except data is always present.
                        waitTask = null;
                    }
                }

                // Waits for the process to complete.
                if (waitTask != null)
                {
                    try
                    {
                        waitTask.Wait();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (AggregateException)
                    {
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Resumes the process to creating image.
        /// </summary>
        private void startCreatingImage()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);

                // Sets stop status of creating image process.
                m_exclusiveAccessor.SetIsCreationStopped(false);

                // Executes the creating image process asynchronously.
                this.createImage();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Creates the preview image as needed.
        /// </summary>
        private void createImage()
        {
            this.createImage(m_uiTaskScheduler);
        }

        /// <summary>
        /// Creates the preview image as needed.
        /// </summary>
        /// <param name="i_scheduler">TaskScheduler</param>
        private void createImage(TaskScheduler i_scheduler)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
                
                // The checks and the start share one lock, so the UI thread and a finishing worker
                // cannot both start a task.
                lock (m_exclusiveAccessor.LockObject)
                {
                    // Checks whether stopped creating image or have not done processing all requests.
                    if (m_exclusiveAccessor.GetIsCreationStopped() == true)
                    {
                        return;
                    }

                    // Checks whether image creation processing has already been active.
                    Tuple<string, CancellationTokenSource> taskData = m_exclusiveAccessor.GetCurrentTaskData();
                    // One request at a time. A recorded key still known to ThreadOrderControl
                    // means a task is running or retrying.
                    if (taskData.Item1 != null && m_binderStatusViewModel.ThreadOrderControl.IsContainKey(taskData.Item1) == true)
                    {
                        return;
                    }

                    // Gets oldest the data of image creation waiting for processing.
                    IDtPreviewSource previewSource = m_exclusiveAccessor.PeekCreationRequest();
                    if (previewSource != null)
                    {
                        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                        CDtTaskParameter taskParameter = new CDtTaskParameter(previewSource, cancellationTokenSource);
                        taskParameter.UITaskScheduler = i_scheduler;

                        // Specifies the process.
                        String newTaskKey = m_binderStatusViewModel.ThreadOrderControl.SetTask((param) => threadProcedure(param), taskParameter, cancellationTokenSource, null, 0);

                        // Changes the handling after processing end.
                        (m_binderStatusViewModel.ThreadOrderControl.GetSource(newTaskKey) as Task).ContinueWith((task) => this.handleImageCreationTaskResult(task), i_scheduler);

                        // Starts the process.
                        m_binderStatusViewModel.ThreadOrderControl.Start(newTaskKey);

                        // Sets task key and cancellation token source of current creating process.
                        m_exclusiveAccessor.SetCurrentTaskData(newTaskKey, cancellationTokenSource);
                    }
                } // Released lock object.
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Process thread specified by CDtThreadOrderController.SetTask.
        /// </summary>
        /// <param name="i_taskParameter">Parameter of thread process.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Unable to modify")]
        private void threadProcedure(object i_taskParameter)
        {
            // Checks and converts paramter from thread invoker.
            CDtTaskParameter taskParameter = i_taskParameter as CDtTaskParameter;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_taskParameter);

            retryCreation:
                if (taskParameter != null)
                {
                    // Creates the preview image.
                    CDtCreationCompletedEventArgs resultArgs = null;

                    DtNextMoveType? nextMove = null;

                    // Cancelled before it began. Nothing is rendered and no Result is set, so no
                    // event follows.
                    if (taskParameter.CancellationTokenSource.IsCancellationRequested == false)
                    {
                        resultArgs = this.getImageOnSubThread(taskParameter.Input, taskParameter.CancellationTokenSource);
                    }
                    else
                    {
                        // Do cancel.
                        nextMove = this.cleanUpCanceledTask();
                    }

                    // Creates the result argument.
                    if (resultArgs != null)
                    {
                        // A cancellation that arrives after rendering discards the image.
                        if (taskParameter.CancellationTokenSource.IsCancellationRequested == false)
                        {
                            // This creation process is no cancel.
                            nextMove = this.cleanUpTaskOnSubThread(resultArgs);
                        }
                        else
                        {
                            // This creation process is cancel. Replace on sub thread.

                            // Canceled creation event does not have to be raised.
                            resultArgs = null;

                            // Do cancel.
                            nextMove = this.cleanUpCanceledTask();
                        }
                    }

                    if (nextMove != null)
                    {
                        // Invoke continuation preocess and makes it this process termination.
                        switch (nextMove)
                        {
                            case DtNextMoveType.Continue:
                                // Sets the creation result.
                                taskParameter.Result = resultArgs;

                                // If the generation process is stopped, then it is ended.
                                if (m_exclusiveAccessor.GetIsCreationStopped() == false)
                                {
                                    // Executes the creating image process asynchronously.
                                    this.createImage(taskParameter.UITaskScheduler);
                                }

                                break;
                            case DtNextMoveType.Repeat:

                                // If the generation process is stopped, then it is ended.
                                if (m_exclusiveAccessor.GetIsCreationStopped() == false)
                                {
                                    // Waits a moment before trying again.
                                    Thread.Sleep(INSERT_PAGES_WAIT_TIME);

                                    // Retries within the same task without clearing the key, so no
                                    // other request starts meanwhile. It retries until pages
                                    // appear, the token is cancelled or creation is stopped.
                                    goto retryCreation;
                                }
                                break;
                            case DtNextMoveType.ExplicitStop:
                                // That is, it is not because "is cancel", it is end because creation failed.
                                if (resultArgs != null)
                                {
                                    // Marks the result as suspended so that CanResume can read
                                    // true in the continuation.
                                    resultArgs.IsSuspended = true;
                                }

                                // Sets the creation result.
                                taskParameter.Result = resultArgs;

                                if (m_exclusiveAccessor.GetIsCreationStopped() == false)
                                {
                                    // Forces to explicit stop.
                                    this.stopCreatingImage(false);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed so the task does not fault. If this happens before Result
                // is set, no event is raised.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Gets a image.
        /// </summary>
        /// <param name="i_request">The request of image creation.</param>
        /// <param name="i_cancellationTokenSource">Cancellation token source.</param>
        private CDtCreationCompletedEventArgs getImageOnSubThread(IDtPreviewSource i_request, CancellationTokenSource i_cancellationTokenSource)
        {
            CDtCreationCompletedEventArgs eventArgs = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_request, i_cancellationTokenSource);
                
                if (i_request != null)
                {
                    eventArgs = new CDtCreationCompletedEventArgs();
                    eventArgs.Source = i_request;

                    // Without ImageInformation, or outside the viewport, nothing is rendered. The
                    // result stays Success with no Image, so the request is dequeued and reported
                    // anyway.
                    if ((i_request.ImageInformation != null) && (i_request.IsWithinViewport == true))
                    {
                        try
                        {
                            // Gets the cancellation token.
                            CancellationToken cancellationToken = CancellationToken.None;
                            if (i_cancellationTokenSource != null)
                            {
                                cancellationToken = i_cancellationTokenSource.Token;
                            }

                            DtPageImageWarning warning = DtPageImageWarning.None;
                            System.Windows.Media.ImageSource image = m_binderStatusViewModel.GetFacadeAccessAgent().GetPrintPagePreview(i_request.ImageInformation, cancellationToken, ref warning);

                            // A null image means the job does not have the page yet; it is not an
                            // error.
                            if (image != null)
                            {
                                // Sets the created image.
                                eventArgs.Image = image;

                                // Sets warning when free disk space was not enough.
                                if (warning.HasFlag(DtPageImageWarning.NotSufficientMemoryStop))
                                {
                                    // The disk warning is reported only together with an image.
                                    eventArgs.Warning |= DtImageWarning.DiskFreeSpaceNotEnough;
                                }
                            }
                            else
                            {
                                // The case of shortage of pages in job.
                                eventArgs.CreationResult = DtImageCreationResult.ShortageOfPage;
                            }
                        }
                        catch (CDtCancelCreateImageException)
                        {
                            // Sets creation result as cancel.
                            eventArgs.CreationResult = DtImageCreationResult.Cancel;
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            eventArgs.Exception = ex;

                            // Sets creation result as failure.
                            eventArgs.CreationResult = DtImageCreationResult.Failure;
                        }

                        // Sets creation result as cancel.
                        if (i_cancellationTokenSource != null && i_cancellationTokenSource.IsCancellationRequested == true && eventArgs != null)
                        {
                            eventArgs.CreationResult = DtImageCreationResult.Cancel;
                        }
                    }
                } // if (i_request != null)
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", eventArgs);
            }

            return eventArgs;
        }

        /// <summary>
        /// Decides the next step under the lock. It acts only when the result belongs to the
        /// request still at the head; otherwise it returns Continue without dequeuing or clearing
        /// the key.
        /// </summary>
        private DtNextMoveType cleanUpTaskOnSubThread(CDtCreationCompletedEventArgs io_eventArgs)
        {
            DtNextMoveType nextMove = DtNextMoveType.Continue;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_eventArgs);

                if (io_eventArgs != null)
                {
                    lock ( m_exclusiveAccessor.LockObject)
                    {
                        IDtPreviewSource activeRequest = m_exclusiveAccessor.PeekCreationRequest();

                        if ((activeRequest != null) && (activeRequest.Equals(io_eventArgs.Source) == true))
                        {
                            switch (io_eventArgs.CreationResult)
                            {
                                // The case of success of image creation and process continuation.
                                case DtImageCreationResult.Success:

                                    // Removes the request.
                                    m_exclusiveAccessor.DequeueCreationRequest();

                                    // Reset current data.
                                    m_exclusiveAccessor.ClearCurrentTaskData();

                                    nextMove = DtNextMoveType.Continue;

                                    break;
                                // The case of creation process stop by without condition.
                                case DtImageCreationResult.Failure:

                                    // Depends on type of exception.
                                    if (io_eventArgs.Exception != null)
                                    {
                                        Type exception = io_eventArgs.Exception.GetType();

                                        // Exact type match. Subclasses fall through and, like any
                                        // other exception, leave the request at the head.
                                        if (exception.Equals(typeof(CDtPreviewCreationException)))
                                        {
                                            // Removes the request.
                                            m_exclusiveAccessor.DequeueCreationRequest();
                                        }
                                        else if (exception.Equals(typeof(OutOfMemoryException)))
                                        {
                                            // Increment retry count.
                                            io_eventArgs.Source.IncrementRetryCount();

                                            // Removes the request because it is equal to or greater than retry count upper limit.
                                            if (io_eventArgs.Source.CanRetry() == false)
                                            {
                                                // Removes the request.
                                                m_exclusiveAccessor.DequeueCreationRequest();
                                            }
                                        }
                                    }

                                    // Reset current data.
                                    m_exclusiveAccessor.ClearCurrentTaskData();

                                    // Explicit stop of image creation process. The handling of explicit stop of the creation process must be done outside the creation thread.
                                    nextMove = DtNextMoveType.ExplicitStop;

                                    break;
                                case DtImageCreationResult.Cancel:
                                    // Clears the key and disposes the token source but keeps the
                                    // request queued.
                                    nextMove = this.cleanUpCanceledTask();
                                    break;
                                // Keeps both the request and the key, so the same task retries
                                // after INSERT_PAGES_WAIT_TIME.
                                case DtImageCreationResult.ShortageOfPage:
                                    
                                    // Changes the handling after processing end because of shortage of page.
                                    nextMove = DtNextMoveType.Repeat;
                                    break;
                                default:
                                    // Non support.
                                    break;
                            }
                        } // if ((activeRequest != null) && (activeRequest.Equals(io_eventArgs.Source) == true))
                    } // End of lock
                } // if (io_eventArgs != null)
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, 
                    "Return = {0}", nextMove);
            }

            return nextMove;
        }

        /// <summary>
        /// Always returns Continue. Disposing the recorded token source is why cancelling must use
        /// a snapshot taken under the lock.
        /// </summary>
        private DtNextMoveType cleanUpCanceledTask()
        {
            DtNextMoveType nextMove = DtNextMoveType.Continue;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
                    
                // Reset current data.
                m_exclusiveAccessor.ClearCurrentTaskData();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", nextMove);
            }

            return nextMove;
        }

        /// <summary>
        /// Process termination work when image creation ends. Occurs before OnCreationCompleted.
        /// </summary>
        /// <param name="i_task">The finished image creation task.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Unable to modify")]
        private void handleImageCreationTaskResult(Task i_task)
        {
            // Runs on the UI scheduler after the task. The event is raised before any resume, so
            // handlers see creation still stopped after a failure.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, 
                    "Argument1 = {0}", i_task);

                if (i_task != null)
                {
                    CDtTaskParameter taskParam = i_task.AsyncState as CDtTaskParameter;
                    if (taskParam != null && taskParam.Result != null)
                    {
                        this.onCreationCompleted(taskParam.Result);

                        // If this creation process is stop, then resume thread of image creation.
                        if (m_stopCreatingImageCallCount == 0 && taskParam.Result.CanResume == true)
                        {
                            this.startCreatingImage();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from handlers are logged and not rethrown.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Raises CreationCompleted event.
        /// </summary>
        /// <param name="i_eventArgs">Event arguments of a creating image is completed.</param>
        private void onCreationCompleted(CDtCreationCompletedEventArgs i_eventArgs)
        {
            // Notifies to subscriber.
            if (CreationCompleted != null)
            {
                CreationCompleted(this, i_eventArgs);
            }
        }
    #endregion Methods

    #region Helper classes

        /// <summary>
        /// Task state. Result is written on the worker and read by the continuation only after the
        /// task has ended.
        /// </summary>
        private class CDtTaskParameter
        {
            internal IDtPreviewSource Input { get; private set; }
            internal CDtCreationCompletedEventArgs Result { get; set; }
            internal CancellationTokenSource CancellationTokenSource { get; private set; }
            internal TaskScheduler UITaskScheduler { get; set; }

            private CDtTaskParameter()
            {
            }

            internal CDtTaskParameter(IDtPreviewSource i_inputSource,
                    CancellationTokenSource i_cancellationTokenSource)
            {
                this.Input = i_inputSource;
                this.CancellationTokenSource = i_cancellationTokenSource;
            }
        }


        /// <summary>
        /// All queue and task state sits behind one lock object. The object is exposed so callers
        /// can group several calls atomically, and Monitor re-entry lets the inner locks pass.
        /// </summary>
        private class CDtExclusiveAccessor
        {
            readonly object _lockObject = new object();

            private Queue<IDtPreviewSource> m_creationRequestQueue;
            private CancellationTokenSource m_cancellationTokenSource;
            private String m_taskKey;
            private bool m_isStopped;

            internal object LockObject { get { return _lockObject; } }

            internal CDtExclusiveAccessor()
            {
                this.m_creationRequestQueue = new Queue<IDtPreviewSource>();
            }

            /// <summary>
            /// A snapshot in which Item1 is null when no task is recorded.
            /// </summary>
            internal Tuple<String, CancellationTokenSource> GetCurrentTaskData()
            {
                Tuple<String, CancellationTokenSource> data = null;

                lock (LockObject)
                {
                    data = new Tuple<String, CancellationTokenSource>(m_taskKey, m_cancellationTokenSource);
                }

                return data;
            }

            internal void SetCurrentTaskData(string i_taskKey, CancellationTokenSource i_cancellationTokenSource)
            {
                if(i_taskKey == null)
                {
                    throw new ArgumentNullException("i_taskKey");
                }
                if(i_cancellationTokenSource == null)
                {
                    throw new ArgumentNullException("i_cancellationTokenSource");
                }

                lock (LockObject)
                {
                    m_taskKey = i_taskKey;
                    m_cancellationTokenSource = i_cancellationTokenSource;
                }
            }

            internal void ClearCurrentTaskData()
            {
                lock (LockObject)
                {
                    m_taskKey = null;
                    if (m_cancellationTokenSource != null)
                    {
                        m_cancellationTokenSource.Dispose();
                        m_cancellationTokenSource = null;
                    }
                }
            }

            internal bool GetIsCreationStopped()
            {
                bool tempIsStopped = false;

                lock (LockObject)
                {
                    tempIsStopped = m_isStopped;
                }

                return tempIsStopped;
            }

            internal void SetIsCreationStopped(bool i_isStopped)
            {
                lock (LockObject)
                {
                    m_isStopped = i_isStopped;
                }
            }

            internal void EnqueueCreationRequest(IDtPreviewSource i_previewSource)
            {
                if (i_previewSource == null)
                {
                    throw new ArgumentNullException("i_previewSource");
                }

                // Adds the image creation request of task to queue data when they have never been added.
                lock (LockObject)
                {
                    // Contains compares by Equals and scans the whole queue.
                    if (m_creationRequestQueue.Contains(i_previewSource) == false)
                    {
                        m_creationRequestQueue.Enqueue(i_previewSource);
                    }
                }
            }

            internal void DequeueCreationRequest()
            {
                // Removes queued creation requests.
                lock (LockObject)
                {
                    // Does nothing on an empty queue. It removes the head whatever it is, so
                    // callers compare the head under the lock first.
                    if (0 < m_creationRequestQueue.Count)
                    {
                        m_creationRequestQueue.Dequeue();
                    }
                }
            }

            internal IDtPreviewSource[] GetCreationRequests()
            {
                IDtPreviewSource[] previewSourceArray = null;

                lock (LockObject)
                {
                    previewSourceArray = new IDtPreviewSource[m_creationRequestQueue.Count];
                    m_creationRequestQueue.CopyTo(previewSourceArray, 0);
                }

                return previewSourceArray;
            }

            internal IDtPreviewSource PeekCreationRequest()
            {
                IDtPreviewSource activeRequest = null;

                lock (LockObject)
                {
                    // Null when the queue is empty.
                    if (0 < m_creationRequestQueue.Count)
                    {
                        activeRequest = m_creationRequestQueue.Peek();
                    }
                }

                return activeRequest;
            }

            internal void ClearCreationRequest()
            {
                lock (LockObject)
                {
                    m_creationRequestQueue.Clear();
                }
            }
        }

        /// <summary>
        /// Continue starts the next request unless stopped. Repeat sleeps and renders the same
        /// request again in the same task. ExplicitStop stops creation after a failure.
        /// </summary>
        private enum DtNextMoveType
        {
            Continue,
            Repeat,
            ExplicitStop,
        }
    #endregion
    }
}
