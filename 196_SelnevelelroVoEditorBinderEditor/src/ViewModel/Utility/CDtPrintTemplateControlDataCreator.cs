/*
 * Builds the data a print template control shows, on a BackgroundWorker thread, and hands it back
 * through three callbacks. The worker reads the ordered favorite template list and builds
 * per-template item data with tooltip rows, which it posts to the UI thread. It then waits for the
 * view model's conflict-start event, runs conflict arbitration for each template and posts
 * per-template conflict data with usable flags. Last, it reads the printer and device-setting
 * change counts once document model access is granted; the completion handler either delivers that
 * result at once or caches it until access is enabled. Every step consults one shared cancellation
 * check, built from the worker's pending flag and the current arbitration token, and a wait handle
 * set at the end of the worker body lets Cancel block until the body has left.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Threading;

using Selnevel.iW.Common.Exception;

using Selnevel.elroVo.Binder.Common;
using static Selnevel.elroVo.Binder.Common.CDtConflictResultSet;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.PrintTemplate;

using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict;

using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;


namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility {


    /// <summary>Utility class that creates the data shown by the print template control.</summary>
    /// <remarks>The data is acquired in background processing while waiting for document model access.</remarks>
    internal class CDtPrintTemplateControlDataCreator : IDisposable {


        #region Delegate types

        /// <summary>Create completion delegate</summary>
        /// <param name="i_result">Acquisition result</param>
        internal delegate void CreateCompletedDelegate(CDtPrintTemplateControlDataCreationResult i_result);

        /// <summary>Print template data list creation delegate</summary>
        /// <param name="i_printTemplateItemDataList">Print template item data list</param>
        internal delegate void PrintTemplateDataListCreatedDelegate(IList<CDtPrintTemplateItemData> i_printTemplateItemDataList);

        /// <summary>Creation of print template conflict data delegate</summary>
        /// <param name="i_printTemplateItemConflictData">Print template item conflict data</param>
        internal delegate void PrintTemplateConflictDataCreatedDelegate(CDtPrintTemplateItemConflictData i_printTemplateItemConflictData);

        #endregion Delegate types


        #region Private member variable
#pragma warning disable 0169 // To use the Log function in the development phase.
        /// <summary>Log class name</summary>
        private const string LOG_CLASS_NAME = "CDtPrintTemplateControlDataCreator";
#pragma warning restore 0169

        /// <summary>Whether there is already any object of this type had been disposed of</summary>
        private bool m_disposed = false;

        /// <summary>Updating template list background processing object</summary>
        private BackgroundWorker m_updatePrintTemplateListWorker;

        /// <summary>Abort token of conflicting update</summary>
        private CancellationTokenSource m_conflictCancellationTokenSource;

        /// <summary>Termination awaiting handle</summary>
        private EventWaitHandle m_cancelWaitHandle;

        /// <summary>Cache of the result until the model becomes accessible</summary>
        private CDtPrintTemplateControlDataCreationResult m_creationResultCache;


        /// <summary>Print template data list creation event</summary>
        private PrintTemplateDataListCreatedDelegate m_dataListCreatedEvent;

        /// <summary>Print template conflict data list creation event of information</summary>
        private PrintTemplateConflictDataCreatedDelegate m_conflictDataCreatedEvent;

        /// <summary>Acquisition processing completion event</summary>
        private CreateCompletedDelegate m_completedEvent;


        /// <summary>Binder status view model</summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        #endregion Private member variable


        #region Table definition
        /// <summary>Reference table of the attributes of the templates</summary>
        private static IList<int> s_popupInfomationTemplateAttrTable     = createPopupInfomationTemplateAttrTable();

        /// <summary>Reference table of the attributes of the templates (Booklet)</summary>
        private static IList<int> s_popupInfomationTemplateAttrTableForBooklet   = createPopupInfomationTemplateAttrTableForBooklet();

        /// <summary>Convert Table</summary>
        private static IDictionary<int, int> s_convertTable = createTemplateAttributeToPrintAttributeConvertTable();
        #endregion Table definition


        #region Initializing and termination process

        /// <summary>Closed default constructor inhibition object</summary>
        private CDtPrintTemplateControlDataCreator() : base() {}

        /// <summary>Constructor</summary>
        /// <param name="i_binderStatusViewModel">Binder status view model</param>
        public CDtPrintTemplateControlDataCreator(CDtBinderStatusViewModel i_binderStatusViewModel) : this() {
            // Every later step reaches the facade, dispatcher, events and access-await object
            // through this view model, so a null is rejected here instead of failing later on the
            // worker thread.
            if (i_binderStatusViewModel == null) {
                throw new ArgumentNullException("i_binderStatusViewModel");
            }

            m_binderStatusViewModel = i_binderStatusViewModel;
        }

        /// <summary>Dispose</summary>
        public void Dispose() {
            // Passing true lets the overload release the worker and the cancel wait handle;
            // SuppressFinalize tells the runtime not to run a finalizer for this object
            // afterwards.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Dispose (internal)</summary>
        /// <param name="i_disposing">Whether called from Dispose</param>
        protected virtual void Dispose(bool i_disposing) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.Dispose", "Argument1 = {0}", i_disposing);

                // The flag makes repeated calls harmless: a second call skips every release step.
                // Managed members are released only when the call comes from the public Dispose.
                if (!m_disposed) {
                    if (i_disposing) {
                        // The worker and handle may already be null here, because Cancel and the
                        // completed handler both release and null them.
                        if (m_updatePrintTemplateListWorker != null) {
                            m_updatePrintTemplateListWorker.Dispose();
                            m_updatePrintTemplateListWorker = null;
                        }

                        if (m_cancelWaitHandle != null) {
                            m_cancelWaitHandle.Close();
                            m_cancelWaitHandle = null;
                        }
                    }

                    m_disposed = true;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.Dispose", null);
            }
        }

        #endregion Initializing and termination process


        #region Methods to be provided outside of the class

        /// <summary>
        /// Stores the three callbacks, creates the cancel handle and starts the worker, then
        /// returns at once. The data-list and conflict callbacks are each checked for null before
        /// use. Later results arrive only through these callbacks. Cancel has nothing to stop until
        /// this has been called.
        /// </summary>
        internal void RunAsync(PrintTemplateDataListCreatedDelegate i_dataListCreatedEvent, PrintTemplateConflictDataCreatedDelegate i_conflictDataCreatedEvent, CreateCompletedDelegate i_completedEvent) {
            try {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateControlDataCreator.RunAsync", null);

                m_dataListCreatedEvent = i_dataListCreatedEvent;

                m_conflictDataCreatedEvent = i_conflictDataCreatedEvent;

                m_completedEvent = i_completedEvent;
                // The handle is created unsignalled. The worker body sets it in its finally block,
                // and Cancel waits on it, so Cancel returns only after the body has ended.
                // Auto-reset means that one WaitOne consumes the signal.
                m_cancelWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
                m_cancelWaitHandle.Reset();

                m_updatePrintTemplateListWorker = new BackgroundWorker();
                // BackgroundWorker throws InvalidOperationException from CancelAsync unless this
                // is true, so Cancel depends on it.
                m_updatePrintTemplateListWorker.WorkerSupportsCancellation = true;
                m_updatePrintTemplateListWorker.DoWork += this.updatePrintTemplateListProcedure;
                // BackgroundWorker raises RunWorkerCompleted through the synchronization context
                // captured when RunWorkerAsync is called, so the completed handler runs on the UI
                // thread when RunAsync is called from there.
                m_updatePrintTemplateListWorker.RunWorkerCompleted += this.updatePrintTemplateListWorkerCompleted;
                m_updatePrintTemplateListWorker.RunWorkerAsync();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateControlDataCreator.RunAsync", null);
            }
        }

        /// <summary>
        /// Has no effect when no worker exists. Otherwise it flags the worker, cancels any
        /// arbitration in progress and then blocks the caller until the worker body has signalled
        /// the end. Afterwards it releases the worker and the handle itself, because the completed
        /// handler skips that cleanup for a cancelled run.
        /// </summary>
        internal void Cancel() {
            try {
                CDtDefines.Logger.LogFunctionStart("CDtPrintTemplateControlDataCreator.Cancel", null);

                if (m_updatePrintTemplateListWorker != null) {
                    m_updatePrintTemplateListWorker.CancelAsync();

                    // The token belongs to the arbitration call that is running, if any. It is
                    // passed to the facade's arbitration, which the worker otherwise waits for
                    // without a timeout.
                    if (m_conflictCancellationTokenSource != null && !m_conflictCancellationTokenSource.IsCancellationRequested) {
                        m_conflictCancellationTokenSource.Cancel();
                    }

                    // Blocks until the finally block of updatePrintTemplateListProcedure sets the
                    // handle.
                    m_cancelWaitHandle.WaitOne();

                    if (m_updatePrintTemplateListWorker != null) {
                        m_updatePrintTemplateListWorker.Dispose();
                        m_updatePrintTemplateListWorker = null;
                    }

                    if (m_cancelWaitHandle != null) {
                        m_cancelWaitHandle.Close();
                        m_cancelWaitHandle = null;
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintTemplateControlDataCreator.Cancel", null);
            }
        }

        #endregion Methods to be provided outside of the class


        #region Acquisition process of template available information

        /// <summary>
        /// Worker body, run on the BackgroundWorker thread. The order is: list data without
        /// conflicts, wait for the conflict-start event, conflict data per template, then the two
        /// change counts under model access. A success leaves a result with a null Result; a
        /// failure stores the exception in Result and keeps any counts already read.
        /// </summary>
        private void updatePrintTemplateListProcedure(object i_sender, DoWorkEventArgs i_eventArgs) {
            CDtPrintTemplateControlDataCreationResult result = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.updatePrintTemplateListProcedure", "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

                // The template and conflict passes are skipped as a whole when cancellation was
                // requested before the body began; the count reads below check again for
                // themselves.
                if (!isPrintTemplateUpdateCanceled()) {
                    // The same ordered file-name list feeds both passes, so conflict data arrives
                    // in the same order as the list items.
                    var printTemplateList = m_binderStatusViewModel.GetFacadeAccessAgent().GetFavoriteTemplateListOrder();

                    // Data creation without conflict information
                    this.createPrintTemplateDataList(printTemplateList);

                    // Waiting until conflict arbitration may start
                    while (!m_binderStatusViewModel.InitializeTemplateConflictStartEvent.WaitOne(100)) {
                        // The wait polls every 100 ms so that a cancellation is seen. Breaking out
                        // still leads into updatePrintTemplateConflictDataList, which stops at its
                        // first check but still releases the printer resource in its finally
                        // block.
                        if (isPrintTemplateUpdateCanceled()) {
                            break;
                        }
                    }

                    CDtDefines.Logger.LogPerformance("TemplateConflict_SubThread_ReStart");


                    // Conflict information acquisition
                    this.updatePrintTemplateConflictDataList(printTemplateList);
                }

                // Acquisition of other data once the model is accessible
                result = new CDtPrintTemplateControlDataCreationResult();
                // A null Result means success; the catch block below puts the exception here
                // instead.
                result.Result = null;

                if (!isPrintTemplateUpdateCanceled()) {
                    // Blocks until the access-await object grants access or cancellation is seen,
                    // polling every 10 ms.
                    waitModelAccessEnabled();

                    result.PrinterChangedCount = m_binderStatusViewModel.GetFacadeAccessAgent().GetPrinterChangedCount();
                }

                // Checked again so that a cancellation arriving between the two reads skips the
                // second read; the count is then left at its default.
                if (!isPrintTemplateUpdateCanceled()) {
                    waitModelAccessEnabled();
                    result.DeviceSettingChangedCount = m_binderStatusViewModel.GetFacadeAccessAgent().GetDeviceSettingChangedCount();
                }

                // Acquisition processing completion of output formatting result
                i_eventArgs.Result = result;
            }
            catch (Exception ie) {
                CDtDefines.Logger.LogErrorException(ie);

                // When the exception came before the result object existed, a fresh one is made.
                // Otherwise the object from the event args is used, or the local result if the
                // args have none yet, so counts already read are kept.
                if (result == null) {
                    result = new CDtPrintTemplateControlDataCreationResult();
                }
                else {
                    result = (i_eventArgs.Result as CDtPrintTemplateControlDataCreationResult) ?? result;
                }

                result.Result = ie;
                i_eventArgs.Result = result;
            }
            finally {
                // The handle is null only after it has been released. DoWorkEventArgs.Cancel makes
                // the completed event report Cancelled, and the completed handler must then avoid
                // reading Result.
                if (m_cancelWaitHandle != null) {
                    i_eventArgs.Cancel = this.isPrintTemplateUpdateCanceled();

                    // Wakes a Cancel call that is blocked waiting for the body to end.
                    m_cancelWaitHandle.Set();
                }

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.updatePrintTemplateListProcedure", null);
            }
        }

        /// <summary>
        /// Runs after the worker body. A cancelled run produces a new result flagged IsCanceled;
        /// otherwise the worker's result is flagged not cancelled. The result is delivered now when
        /// the run was cancelled or the model is already accessible. Otherwise it is cached, and
        /// modelAccessPropertyChangedEventHandler delivers it later.
        /// </summary>
        private void updatePrintTemplateListWorkerCompleted(object i_sender, RunWorkerCompletedEventArgs i_completed) {
            try {
                CDtDefines.Logger.LogPerformanceStart("CDtPrintTemplateControlDataCreator.updatePrintTemplateListWorkerCompleted");
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.updatePrintTemplateListWorkerCompleted", "Argument1 = {0} : Argument2 = {1}", i_sender, i_completed);

                CDtPrintTemplateControlDataCreationResult result = null;
                if (!i_completed.Cancelled) {
                    // Result is read only on this branch, because
                    // RunWorkerCompletedEventArgs.Result throws InvalidOperationException when the
                    // run was cancelled.
                    result = (i_completed.Result as CDtPrintTemplateControlDataCreationResult);
                    result.IsCanceled = false;
                }
                else {
                    result = new CDtPrintTemplateControlDataCreationResult();
                    result.IsCanceled = true;
                }

                // A cancelled result is never cached, so a cancelled run always completes at once,
                // whether or not the model can be accessed.
                if (result.IsCanceled || m_binderStatusViewModel.DocumentModelAccessAwait.IsEnableAccess) {
                    // When processing has been abandoned or was in a state of access
                    m_completedEvent(result);

                }
                else {
                    // If you are not in a state of access
                    m_binderStatusViewModel.DocumentModelAccessAwait.PropertyChanged -= this.modelAccessPropertyChangedEventHandler;
                    // Removing the handler before adding it keeps exactly one subscription, even
                    // if this path runs more than once.
                    m_binderStatusViewModel.DocumentModelAccessAwait.PropertyChanged += this.modelAccessPropertyChangedEventHandler;

                    // Held until IsEnableAccess turns true; the property-changed handler then
                    // delivers it and clears it.
                    m_creationResultCache = result;
                }
            }
            finally {
                // Cleanup and the report of the end of "UpdatePrintTemplateList" to the view
                // model's process manager happen here only for a normal completion; after a
                // cancellation, Cancel has already released the worker and the handle.
                if (!i_completed.Cancelled) {
                    // End of manage processing

                    if (m_updatePrintTemplateListWorker != null) {
                        m_updatePrintTemplateListWorker.Dispose();
                        m_updatePrintTemplateListWorker = null;
                    }

                    if (m_cancelWaitHandle != null) {
                        m_cancelWaitHandle.Close();
                        m_cancelWaitHandle = null;
                    }

                    m_binderStatusViewModel.ProcManager.CompleteManageProc("UpdatePrintTemplateList");
                }

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.updatePrintTemplateListWorkerCompleted", null);
                CDtDefines.Logger.LogPerformanceEnd("CDtPrintTemplateControlDataCreator.updatePrintTemplateListWorkerCompleted");
            }
        }

        /// <summary>
        /// True when the arbitration token in use has been cancelled or the worker has a pending
        /// cancellation. The token is stored only while arbitration runs, so outside arbitration
        /// only the worker flag counts. With no worker and no token it returns false. It is called
        /// from both the worker thread and the UI thread.
        /// </summary>
        private bool isPrintTemplateUpdateCanceled() {
            bool result = false;

            if (m_conflictCancellationTokenSource != null && m_conflictCancellationTokenSource.IsCancellationRequested) {
                result = true;
            }
            else if (m_updatePrintTemplateListWorker != null && m_updatePrintTemplateListWorker.CancellationPending) {
                result = true;
            }

            return result;
        }

        private void waitModelAccessEnabled() {
            // Returns when access is granted or cancellation is seen; the caller is not told which
            // of the two happened.
            while (!m_binderStatusViewModel.DocumentModelAccessAwait.WaitAccess(10)) {
                // Stop waiting for access when the template acquisition process has been abandoned
                if (this.isPrintTemplateUpdateCanceled()) {
                    break;
                }
            }
        }

        /// <summary>
        /// Runs an action on the view model's dispatcher while the worker thread blocks until it
        /// finishes. An exception from the action is rethrown here as a CIwException. A null action
        /// does nothing. If cancellation is requested while waiting, it stops waiting as soon as
        /// the queued operation can no longer touch the wait handle.
        /// </summary>
        private void invokeUIThread(Action i_invokeAction) {
            if (i_invokeAction != null) {
                // The lock orders the callback's Set against the Close in the finally block below,
                // so the callback never signals a handle that has already been closed after an
                // early break.
                object waitHandleLockObject = new object();
                EventWaitHandle waitHandle = null;
                DispatcherOperation operation = null;

                try {
                    waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
                    waitHandle.Reset();

                    Exception invokeException = null;
                    // BeginInvoke only queues the lambda and returns; the worker waits on the
                    // handle below for the lambda's finally block.
                    operation = m_binderStatusViewModel.Dispatcher.BeginInvoke(new Action( () => {
                        try {
                            // Checked again on the UI thread, because cancellation may have been
                            // requested while the operation sat in the dispatcher queue.
                            if (!isPrintTemplateUpdateCanceled()) {
                                i_invokeAction();
                            }
                        }
                        catch (Exception e) {
                            // Captured instead of being thrown on the UI thread, so that the
                            // worker thread can rethrow it after the wait.
                            invokeException = e;
                        }
                        finally {
                            lock (waitHandleLockObject) {
                                if (waitHandle != null) {
                                    waitHandle.Set();
                                }
                            }
                        }
                    }));

                    // Polls every 100 ms so that a cancellation is noticed while the UI thread is
                    // busy.
                    while (!waitHandle.WaitOne(100)) {
                        // Without waiting for the completion of the UI thread process, if you abandon the template acquisition process
                        if (isPrintTemplateUpdateCanceled()) {
                            if (operation == null) {
                                break;
                            }

                            bool isRetryWaiting = true;
                            // A pending operation that Abort removes will never run, so the wait
                            // ends. If the abort fails or the operation is not pending, the wait
                            // ends unless the operation is executing; an executing operation is
                            // waited for without a timeout, because it still uses the handle and
                            // the captured variables.
                            if (operation.Status == DispatcherOperationStatus.Pending) {
                                if (operation.Abort()) {
                                    isRetryWaiting = false;
                                }
                            }

                            if (!isRetryWaiting || operation.Status != DispatcherOperationStatus.Executing) {
                                break;
                            }

                            waitHandle.WaitOne();
                            break;
                        }
                    }

                    // Non-null only when the action ran and threw. In the list pass this ends the
                    // worker body through its catch; in the conflict pass the per-template catch
                    // logs it and the loop goes on.
                    if (invokeException != null) {
                        CDtDefines.Logger.LogErrorException(invokeException);
                        throw new CIwException(invokeException.Message, invokeException);
                    }
                }
                finally {
                    // Nulling under the lock makes a callback that runs later skip its Set instead
                    // of touching a closed handle.
                    lock (waitHandleLockObject) {
                        if (waitHandle != null) {
                            waitHandle.Close();
                            waitHandle = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to "IsEnableAccess" changes, and only when access is now enabled and both a
        /// cached result and a completion callback exist. It then delivers the cached result once,
        /// clears it and unsubscribes. All other property names are ignored.
        /// </summary>
        private void modelAccessPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.modelAccessPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                switch (i_args.PropertyName) {
                    case "IsEnableAccess":
                        if (m_binderStatusViewModel.DocumentModelAccessAwait.IsEnableAccess && m_completedEvent != null && m_creationResultCache != null) {
                            // Acquisition processing completion Notice
                            m_completedEvent(m_creationResultCache);
                            // Cleared before unsubscribing, so a further notification cannot
                            // deliver the same result twice.
                            m_creationResultCache = null;

                            // Delete the event handler
                            m_binderStatusViewModel.DocumentModelAccessAwait.PropertyChanged -= this.modelAccessPropertyChangedEventHandler;
                        }
                        break;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.modelAccessPropertyChangedEventHandler", null);
            }
        }

        #endregion Acquisition process of template available information


        #region Available information acquisition method (no conflict information)

        /// <summary>
        /// First pass: builds list item data without conflict information. Templates that the
        /// facade cannot resolve, or that yield no data, are skipped. An exception for one template
        /// is logged and the loop moves on to the next. Cancellation stops the loop. The collected
        /// list, which may be empty, is then sent to the UI thread in one call.
        /// </summary>
        private void createPrintTemplateDataList(IList<string> i_printTemplateList) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.createPrintTemplateDataList", null);

                IList<CDtPrintTemplateItemData> printTemplateItemDataList = new List<CDtPrintTemplateItemData>();
                foreach (var templateFileName in i_printTemplateList) {
                    try {
                        if (!isPrintTemplateUpdateCanceled()) {
                            // Get the print template
                            var printTemplate = m_binderStatusViewModel.GetFacadeAccessAgent().GetTemplateItemFromFileName(templateFileName, DtGetTemplateItemMode.Normal);

                            // It joins if the acquired data
                            if (printTemplate != null) {
                                var printTemplateItemData = this.createPrintTemplateData(printTemplate);
                                if (printTemplateItemData != null) {
                                    printTemplateItemDataList.Add(printTemplateItemData);
                                }
                            }
                        }
                        else {
                            break;
                        }
                    }
                    catch (Exception e) {
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }


                // Notice the UI after you finish reading the template information
                if (isPrintTemplateUpdateCanceled() == false || printTemplateItemDataList.Count > 0) {
                    if (m_dataListCreatedEvent != null) {
                        // Create excluding conflict information data event notification
                        invokeUIThread(new Action(() => m_dataListCreatedEvent(printTemplateItemDataList)));
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.createPrintTemplateDataList", null);
            }
        }

        /// <summary>
        /// Returns null if cancellation was requested; otherwise returns item data holding the
        /// template, its name, both icon images and one tooltip row for each qualifying setting
        /// string.
        /// </summary>
        private CDtPrintTemplateItemData createPrintTemplateData(CDtPrintTemplate i_printTemplate) {
            CDtPrintTemplateItemData result = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.createPrintTemplateData", "Argument1 = {0}", "CDtPrintTemplate");

                if (isPrintTemplateUpdateCanceled() == false) {
                    result = new CDtPrintTemplateItemData();

                    result.PrintTemplate = i_printTemplate;
                    result.Name = i_printTemplate.Name;
                    result.IconSource = i_printTemplate.IconSet.Icon54.Image;
                    result.ToolTipsIcon = i_printTemplate.IconSet.Icon96.Image;
                    // Starts as false in this pass; the conflict pass later supplies the real
                    // value through CDtPrintTemplateItemConflictData.
                    result.HasUnapplySettings = false;

                    // Converted once per template and shared by all of its tooltip rows; the
                    // attribute table chosen for each row depends on the print style in these
                    // settings.
                    var printSettings = m_binderStatusViewModel.GetFacadeAccessAgent().ConvertSortedListToPrintSettings(i_printTemplate.PrintSettings);
                    // Tooltip rows follow the order of SettingsString, not the order of the
                    // attribute tables.
                    foreach (var settingKeyValue in i_printTemplate.SettingsString) {
                        var toolTipData = this.createPrintTemplateToolTipData(settingKeyValue, printSettings, i_printTemplate.IsPreset);
                        if (toolTipData != null) {
                            result.ToolTipsData.Add(toolTipData);
                        }
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.createPrintTemplateData", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Synchronous wrapper around the facade's asynchronous arbitration. It creates a new token
        /// source for each call and stores it in the field so that Cancel can reach it, then waits
        /// without a timeout on the handle passed in the arguments. An exception recorded in the
        /// arguments is rethrown to the caller.
        /// </summary>
        private CDtPrintSettingsConflictResult resolveConflictPrintTemplate(IDtPrintSettings i_templatePrintSettings, bool i_isPresetTemplate, string i_templateName) {
            CDtPrintSettingsConflictResult conflictResult = null;

            // Conflicting arbitration
            using (EventWaitHandle waitHandler = new EventWaitHandle(false, EventResetMode.AutoReset)) {
                try {
                    m_conflictCancellationTokenSource = new CancellationTokenSource();
                    // The using block disposes the source when the call ends; the finally block
                    // then nulls the field so the cancellation check stops consulting a disposed
                    // source.
                    using (CancellationTokenSource cancellationTokenSource = m_conflictCancellationTokenSource) {
                        waitHandler.Reset();

                        var resolveArgs = new CDtConflictAsyncPrintTemplateArgs(waitHandler, m_conflictCancellationTokenSource.Token, i_templatePrintSettings, i_isPresetTemplate, i_templateName);
                        m_binderStatusViewModel.GetFacadeAccessAgent().ResolveConflictPrintTemplateAsync(resolveArgs);

                        // Returns only after the handle in resolveArgs has been set.
                        waitHandler.WaitOne();

                        // Checking exception
                        if (resolveArgs.Exception != null) {
                            // Rethrown into the per-template loop of
                            // updatePrintTemplateConflictDataList, which logs it and continues
                            // with the next template.
                            throw resolveArgs.Exception;
                        }

                        conflictResult = resolveArgs.ConflictResult;
                    }
                }
                finally {
                    m_conflictCancellationTokenSource = null;
                }
            }

            return conflictResult;
        }

        /// <summary>
        /// Creates a row only when the setting's template attribute is in the table for the
        /// template's print style and has a print-attribute mapping. For a non-booklet template, a
        /// setting with template attribute 2 gives a row with template attribute 2 and print
        /// attribute 4. A setting with 8 is not in the non-booklet table, so it returns null and no
        /// row is added.
        /// </summary>
        private CDtPrintTemplateToolTipData createPrintTemplateToolTipData(CDtSettingString i_settingString, IDtPrintSettings i_templatePrintSettings, bool i_isPresetTemplate) {
            CDtPrintTemplateToolTipData result = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.createPrintTemplateToolTipData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtSettingString", "CDtPrintSettings", i_isPresetTemplate);

                if (!this.isPrintTemplateUpdateCanceled()) {
                    // Rebuilt for each setting string; the result depends only on the template's
                    // print settings.
                    var printTemplateAttrTable = getToolTipInfomationTemplateAttributeTable(i_templatePrintSettings);

                    // Every value in both tables has a key in the conversion table, so a setting
                    // that passes this check always converts.
                    if (printTemplateAttrTable != null && printTemplateAttrTable.Contains((int) i_settingString.Attribute)) {
                        DtAttribute? convertedTemplateAttr = convertTemplateAttributeToPrintAttribute(i_settingString.Attribute);
                        if (convertedTemplateAttr != null) {
                            // Tooltip information is registered regardless of the type of template (preset template, normal template), so usable starts as true
                            result = new CDtPrintTemplateToolTipData();
                            result.ItemName = i_settingString.Name;
                            result.ItemValue = i_settingString.Value;
                            result.PrintTemplateSettingsAttribute = (int) i_settingString.Attribute;
                            result.PrintSettingsAttribute = (int) convertedTemplateAttr;
                            result.Usable = true;
                        }
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.createPrintTemplateToolTipData", "Return = {0}", result);
            }

            return result;
        }

        #endregion Available information acquisition method (no conflict information)


        #region Acquisition method of conflicting information

        /// <summary>
        /// Second pass over the same file list. Each template is resolved again, arbitrated and
        /// posted to the UI on its own. An exception for one template is logged and the loop
        /// continues with the next. Cancellation ends the loop. The finally block releases the
        /// printer resource of the document view model even after a cancellation; that view model
        /// must be a CDtOutputDocumentViewModel, or the cast throws InvalidCastException.
        /// </summary>
        private void updatePrintTemplateConflictDataList(IList<string> i_printTemplateList) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.updatePrintTemplateConflictDataList", "Argument1 = {0}", i_printTemplateList);

                foreach (var templateFileName in i_printTemplateList) {
                    try {
                        if (!isPrintTemplateUpdateCanceled()) {
                            // Get the print template
                            var printTemplate = m_binderStatusViewModel.GetFacadeAccessAgent().GetTemplateItemFromFileName(templateFileName, DtGetTemplateItemMode.Normal);
                            if (printTemplate == null) {
                                // An unresolved template produces no conflict data and nothing is
                                // posted for it.
                                continue;
                            }


                            // The extension is dropped, so a file name such as "Report.xml" is
                            // passed to arbitration as "Report".
                            var printTemplateName = Path.GetFileNameWithoutExtension(templateFileName);

                            // Conflicting data acquisition
                            var itemConflictData = this.createPrintTemplateConflictData(printTemplate, printTemplateName);

                            // Checked after arbitration, because Cancel may have cancelled the
                            // arbitration token during the call; the data is then discarded and
                            // the loop ends.
                            if (!isPrintTemplateUpdateCanceled()) {
                                // Data must be transmitted to View if the acquisition success
                                if (itemConflictData != null && m_conflictDataCreatedEvent != null) {
                                    // An exception from the UI callback is rethrown by
                                    // invokeUIThread and caught by the per-template catch, so the
                                    // remaining templates are still processed.
                                    invokeUIThread(new Action(() => m_conflictDataCreatedEvent(itemConflictData)));
                                }
                            }
                            else {
                                break;
                            }
                        }
                        else {
                            break;
                        }
                    }
                    catch (Exception ie) {
                        CDtDefines.Logger.LogErrorException(ie);
                    }
                }
            }
            finally {
                ((CDtOutputDocumentViewModel) m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel).ReleasePrinterResource();
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.updatePrintTemplateConflictDataList", null);
            }
        }

        /// <summary>
        /// Returns null if cancellation is seen before or after arbitration. Otherwise it returns
        /// the template name, whether any settings cannot be applied, and one usable flag for each
        /// qualifying setting string.
        /// </summary>
        private CDtPrintTemplateItemConflictData createPrintTemplateConflictData(CDtPrintTemplate i_printTemplate, string i_printTemplateName) {
            CDtPrintTemplateItemConflictData result = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.createPrintTemplateConflictData", "Argument1 = {0} : Argument2 = {1}", "CDtPrintTemplate", i_printTemplateName);

                if (!isPrintTemplateUpdateCanceled()) {
                    var printSettings = m_binderStatusViewModel.GetFacadeAccessAgent().ConvertSortedListToPrintSettings(i_printTemplate.PrintSettings);

                    // Conflicting arbitration (Only processing conflicts located here)
                    var conflictResult = resolveConflictPrintTemplate(printSettings, i_printTemplate.IsPreset, i_printTemplateName);
                    if (!isPrintTemplateUpdateCanceled()) {
                        // Whether the template settings can be applied
                        bool hasUnapplySettings = !m_binderStatusViewModel.GetFacadeAccessAgent().CanApplyTemplateSettings(printSettings, conflictResult, i_printTemplate.IsPreset);

                        result = new CDtPrintTemplateItemConflictData();
                        result.Name = i_printTemplate.Name;
                        result.HasUnapplySettings = hasUnapplySettings;

                        foreach (var settingKeyValue in i_printTemplate.SettingsString) {
                            var toolTipData = this.createPrintTemplateToolTipConflictData(settingKeyValue, printSettings, i_printTemplate.IsPreset, conflictResult);
                            if (toolTipData != null) {
                                result.ToolTipConflictData.Add(toolTipData);
                            }
                        }
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.createPrintTemplateConflictData", "Return = {0}", "CDtPrintTemplateItemConflictData");
            }
            return result;
        }

        /// <summary>
        /// Applies the same table and mapping filters as createPrintTemplateToolTipData and adds a
        /// Usable flag. An attribute on the facade's ignore list stays usable. Otherwise it becomes
        /// unusable when any conflict entry for its print attribute changed the value. For a normal
        /// (non-preset) template, a DirectCopyNup row also becomes unusable when a PageLayout or
        /// FixedPageNup entry changed the value.
        /// </summary>
        private CDtPrintTemplateToolTipConflictData createPrintTemplateToolTipConflictData(CDtSettingString i_settingString, IDtPrintSettings i_templatePrintSettings, bool i_isPresetTemplate, CDtPrintSettingsConflictResult i_conflictResult) {
            CDtPrintTemplateToolTipConflictData result = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.createPrintTemplateToolTipConflictData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", "CDtSettingString", "CDtPrintSettings", i_isPresetTemplate, "CDtConflictResultSet.CDtPrintSettingsConflictResult");

                if (!this.isPrintTemplateUpdateCanceled()) {
                    var templateAttrTable = getToolTipInfomationTemplateAttributeTable(i_templatePrintSettings);

                    if (templateAttrTable != null && templateAttrTable.Contains((int) i_settingString.Attribute)) {
                        DtAttribute? convertedTemplateAttr = convertTemplateAttributeToPrintAttribute(i_settingString.Attribute);
                        if (convertedTemplateAttr != null) {
                            // Tooltip information is registered regardless of the type of template (preset template, normal template), so usable starts as true
                            result = new CDtPrintTemplateToolTipConflictData();
                            result.PrintTemplateSettingsAttribute = (int) i_settingString.Attribute;

                            if (convertedTemplateAttr != null && !this.isPrintTemplateUpdateCanceled()) {
                                var usable = true;

                                // Fetched from the facade for each row, based on the template's
                                // settings and whether the template is a preset.
                                var ignoreCompareAttributes = m_binderStatusViewModel.GetFacadeAccessAgent().GetIgnoreCompareTemplateSettings(i_templatePrintSettings, i_isPresetTemplate);
                                if (!ignoreCompareAttributes.Contains(convertedTemplateAttr.Value)) {
                                    // Attributes excluded from comparison stay usable regardless of conflicts

                                    // Compare the conflict result of the print attribute with the current print settings
                                    foreach (var conflictResultData in i_conflictResult.ConflictResultSet) {

                                        // Example: an entry for this attribute whose before and
                                        // after values differ sets usable to false, and the check
                                        // below ends the loop. Because the loop stops at the first
                                        // false, a later unchanged entry cannot set usable back to
                                        // true.
                                        if (conflictResultData.AttributeID == convertedTemplateAttr.Value) {
                                            // Usable only if the value is unchanged by the conflict processing
                                            usable = CDtPrintSettingsUtility.AttributeValueEquals(conflictResultData.BeforeValue, conflictResultData.AfterValue);
                                        }

                                        // For direct copy N-up of a normal template, a change of page format or fixed page N-up also makes it unusable
                                        if (!i_isPresetTemplate && convertedTemplateAttr.Value == DtAttribute.DirectCopyNup) {
                                            // Only a DirectCopyNup row in a normal template
                                            // reaches this; a PageLayout entry whose value changed
                                            // makes it unusable, even though the entry is for a
                                            // different attribute.
                                            if (conflictResultData.AttributeID == DtAttribute.PageLayout || conflictResultData.AttributeID == DtAttribute.FixedPageNup) {
                                                // Usable only if the value is unchanged by the conflict processing
                                                usable = CDtPrintSettingsUtility.AttributeValueEquals(conflictResultData.BeforeValue, conflictResultData.AfterValue);
                                            }
                                        }

                                        // Determination is complete once usable is false
                                        if (!usable) {
                                            break;
                                        }
                                    }
                                }

                                // Stays true when no conflict entry touched the attribute or when
                                // the conflict result set is empty.
                                result.Usable = usable;
                            }
                        }
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.createPrintTemplateToolTipConflictData", "Return = {0}", result);
            }

            return result;
        }

        #endregion Acquisition method of conflicting information


        #region Conversion table generating method

        //List definition of a property information element to be added to the template attributes of tooltips
        private static IList<int> createPopupInfomationTemplateAttrTable() {
            IList<int> result = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.createPopupInfomationTemplateAttrTable", null);

                // Twenty values. Only membership matters, because callers use Contains; the order
                // of the list never decides the order of the rows.
                result = new List<int>();

                result.Add(1);
                result.Add(2);
                result.Add(3);
                result.Add(6);
                result.Add(7);
                result.Add(10);
                result.Add(11);
                result.Add(12);
                result.Add(13);
                result.Add(14);
                result.Add(15);
                result.Add(17);
                result.Add(16);
                result.Add(29);
                result.Add(32);
                result.Add(35);
                result.Add(38);
                result.Add(40);
                result.Add(41);
                result.Add(53);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.createPopupInfomationTemplateAttrTable", "Return = {0}", "popupInfomationTemplateAttrTable");
            }
            return result;
        }

        //List definition of a property information element to be added to the template attributes of tooltips (Booklet case)
        private static IList<int> createPopupInfomationTemplateAttrTableForBooklet() {
            IList<int> result = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.createPopupInfomationTemplateAttrTableForBooklet", null);

                // Fifteen values. Compared with the standard table, this one adds 8 and 9 and
                // drops 7, 11, 12, 15, 16, 17 and 38.
                result = new List<int>();
                result.Add(1);
                result.Add(2);
                result.Add(3);
                result.Add(6);
                result.Add(8);
                result.Add(9);
                result.Add(10);
                result.Add(13);
                result.Add(14);
                result.Add(29);
                result.Add(32);
                result.Add(35);
                result.Add(40);
                result.Add(41);
                result.Add(53);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.createPopupInfomationTemplateAttrTableForBooklet", "Return = {0}", "popupInfomationTemplateAttrTableForBooklet");
            }
            return result;
        }

        //Creation of conversion table
        private static IDictionary<int, int> createTemplateAttributeToPrintAttributeConvertTable() {
            IDictionary<int, int> convertTable = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateControlDataCreator.createTemplateAttributeToPrintAttributeConvertTable", null);

                // Twenty-two pairs, whose keys are exactly the union of the two display tables.
                // Dictionary.Add throws on a duplicate key, which would fail the type's static
                // initialization.
                convertTable = new Dictionary<int, int>();
                convertTable.Add(1,     1);
                convertTable.Add(2,     4);
                convertTable.Add(3,     5);
                convertTable.Add(6,     9);
                convertTable.Add(7,     10);
                convertTable.Add(10,    14);
                convertTable.Add(11,    11);
                convertTable.Add(12,    13);
                convertTable.Add(13,    32);
                convertTable.Add(14,    21);
                convertTable.Add(15,    23);
                convertTable.Add(17,    25);
                convertTable.Add(16,    27);
                convertTable.Add(29,    49);
                convertTable.Add(32,    52);
                convertTable.Add(35,    47);
                convertTable.Add(8,     19);
                convertTable.Add(9,     18);
                convertTable.Add(38,    55);
                convertTable.Add(40,    65);
                convertTable.Add(41,    59);
                convertTable.Add(53,    75);
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateControlDataCreator.createTemplateAttributeToPrintAttributeConvertTable", "Return = {0}", "convertTable");
            }

            return convertTable;
        }

        //Conversion method of template attributes to the print attribute
        private static DtAttribute? convertTemplateAttributeToPrintAttribute(DtTemplateAttribute i_templateAttribute) {
            // Example: template attribute 13 gives print attribute 32; an attribute with no key
            // gives null, and the caller then creates no row.
            if (s_convertTable.ContainsKey((int) i_templateAttribute)) {
                return (DtAttribute) s_convertTable[(int) i_templateAttribute];
            }
            else {
                return null;
            }
        }

        //Classification into template attributes to be displayed tooltips according to the type of print style
        private static ReadOnlyCollection<int> getToolTipInfomationTemplateAttributeTable(IDtPrintSettings i_templatePrintSettings) {
            // Copies the booklet table when the settings' PrintStyle is Booklet and the standard
            // table otherwise. It then removes any PageLayout entry when the page layout is TwoUp.
            // The copy keeps the static tables unchanged, and each call returns a new read-only
            // wrapper.
            List<int> result = new List<int>();

            if ((DtPrintStyle) i_templatePrintSettings.GetValue(DtAttribute.PrintStyle) != DtPrintStyle.Booklet) {
                result.AddRange(s_popupInfomationTemplateAttrTable);
            }
            else {
                result.AddRange(s_popupInfomationTemplateAttrTableForBooklet);
            }

            // Walks backwards, so that RemoveAt only shifts entries that have already been
            // visited.
            for (int count = result.Count - 1; count >= 0; count -= 1) {
                bool isAdd = true;
                DtTemplateAttribute templateAttr = (DtTemplateAttribute)result[count];

                if (templateAttr == DtTemplateAttribute.PageLayout && (DtPageLayout) i_templatePrintSettings.GetValue(DtAttribute.PageLayout) == DtPageLayout.TwoUp) {
                    isAdd = false;
                }

                if (isAdd == false) {
                    result.RemoveAt(count);
                }
            }

            // The read-only wrapper stops callers from changing the list returned to them.
            return result.AsReadOnly();
        }

        #endregion Conversion table generating method

    }
}
