/*
 * Wraps redaction work on a desktop document model. The static helpers pass page marks, clearing
 * and applying straight to the model's black-out interface, and wrap any failure in LE_Exception
 * tagged with class ID 33 and a Method_ID value. ApplyRedactionsArgs bundles a redaction delegate
 * with a progress callback and a work-pane callback. ApplyRedactionOperation starts that delegate
 * as a task on the document model's scheduler and then shows the blackout progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Layout.UI.Dialog;
using System.Threading.Tasks;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Carries the redaction delegate and its callbacks. RunFunc passes this same object to the
    /// delegate, so the delegate reads its progress and work-pane callbacks from its own argument.
    /// </summary>
    public class ApplyRedactionsArgs
    {
        ClearWorkPaneCallBack m_cwpCommand;
        BOMUpdateProgressCallBack m_notifyToCommand;
        ApplyRedactionsDelegate m_function;

        public ApplyRedactionsArgs(ApplyRedactionsDelegate func, BOMUpdateProgressCallBack notifyToCommand, ClearWorkPaneCallBack cwpCommand)
        {
            this.m_function = func;
            this.m_notifyToCommand = notifyToCommand;
            this.m_cwpCommand = cwpCommand;
        }

        public void RunFunc()
        {
            // With a null delegate, RunFunc does nothing, and the task queued by
            // ApplyRedactionOperation finishes without work.
            if (m_function != null)
            {
                m_function(this);
            }
        }

        public BOMUpdateProgressCallBack UpdateProgressCallback
        {
            get
            {
                return m_notifyToCommand;
            }
        }
        public ClearWorkPaneCallBack ClearWorkPaneCallback
        {
            get
            {
                return m_cwpCommand;
            }
        }
    }
    /// <summary>
    /// Does not derive from CDtUndoRedoEditPageCommand, so, unlike the edit commands, it registers
    /// no undo or redo handlers.
    /// </summary>
    public class LE_ApplyRedactionsCommand 
    {
        /// <summary>
        /// Class ID
        /// </summary>
        private const int CLASS_ID = 33;
             
        /// <summary>
        /// Method ID
        /// </summary>
        private enum Method_ID
        {
            /// <summary>
            /// Each value's position (0 to 4) is the method ID passed to LE_Exception together with
            /// CLASS_ID.
            /// </summary>
            LE_ApplyRedactionsCommand,
            CreateRedaction,
            ApplyRedaction,
            ApplyRedactionOperation,
            ClearRedactions
        }

        /// <summary>
        /// Task Scheduler of the document model.
        /// </summary>
        private CDtModelTaskScheduler taskScheduler;
        /// <summary>
        /// Apply Redactions Arguments
        /// </summary>
        private ApplyRedactionsArgs applyRedactionArgs;

        /// <summary>
        /// Blackout Progress Dialog
        /// </summary>
        private LE_BlackoutProgressDialog blackoutProgress;

        /// <summary>
        /// LE_ApplyRedactionsCommand Constructor
        /// </summary>
        /// <param name="taskScheduler">The SDK task scheduler.</param>
        /// <param name="args"> Blackout Function Argument</param>
        /// <param name="blackoutProgress">Blackout Dialog</param>
        public LE_ApplyRedactionsCommand(CDtModelTaskScheduler taskScheduler,
            ApplyRedactionsArgs args, LE_BlackoutProgressDialog blackoutProgress)
        {
            // Only stores the references, without null checks. A null scheduler, args or dialog
            // shows up only when ApplyRedactionOperation uses it.
            try
            {
                this.taskScheduler = taskScheduler;
                this.applyRedactionArgs = args;
                this.blackoutProgress = blackoutProgress;
            }
            catch (Exception e)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_ApplyRedactionsCommand, e);
            }
        }

        /// <summary>
        /// Creates the redaction.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="markBounds">The mark bounds.</param>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="3")]
        public static void CreateRedaction(int pageIndex, CDtQuad[] markBounds, int color, CDtDesktopDocumentModel documentModel)
        {
            try
            {
                // The color value is an int and is passed through to the interface unchanged.
                documentModel.GetBlackOutInferface().CreateRedaction(pageIndex, markBounds, color);

            }
            catch (Exception e)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CreateRedaction, e);
            }
        }

        /// <summary>
        /// Clears the redactions.
        /// </summary>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        public static void ClearRedactions(CDtDesktopDocumentModel i_documentModel)
        {
            try
            {
                // This is the only helper here that checks its model for null. The
                // ArgumentNullException is caught by the handler below and rethrown wrapped in
                // LE_Exception.
                if (i_documentModel == null)
                {
                    throw new ArgumentNullException("i_documentModel");
                }
                i_documentModel.GetBlackOutInferface().ClearRedactions();
            }
            catch (Exception e)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ClearRedactions, e);
            }
        }

        /// <summary>
        /// Applies the redaction.
        /// </summary>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static IList<int> ApplyRedaction(int[] modifiedPages, CDtDesktopDocumentModel documentModel)
        {
            // The result is exactly the list returned by the interface's ApplyRedactions. A
            // failure throws, so the null initial value is never returned after an error.
            IList<int> IoutpageIndexes = null;
            try
            {
                IoutpageIndexes = documentModel.GetBlackOutInferface().ApplyRedactions();
            }
            catch (Exception e)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ApplyRedaction, e);
            }
            return IoutpageIndexes;
        }

        /// <summary>
        /// This method starts the Apply Redactions Task and shows the progress dialog.
        /// </summary>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        internal void ApplyRedactionOperation()
        {
            try
            {
                // The lambda reads the applyRedactionArgs field when the task runs, not when the
                // lambda is created.
                Action taskFunction = () =>
                {
                    applyRedactionArgs.RunFunc();
                };

                // The task returned by StartNew is not kept. Exceptions thrown inside RunFunc
                // happen in the task, so the catch below only covers starting the task and showing
                // the dialog.
                CDtModelTaskFactory factory = new CDtModelTaskFactory(taskScheduler);
                factory.StartNew(taskFunction, TaskCreationOptions.None);

                // The dialog is shown only after the task has been queued, so the delegate can
                // report progress through its callbacks while the dialog is open.
                blackoutProgress.ShowDialog();
            }
            catch (Exception e)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ApplyRedactionOperation, e);
            }
        }
    }
}
