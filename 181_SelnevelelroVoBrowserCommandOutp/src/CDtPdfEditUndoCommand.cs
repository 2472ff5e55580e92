/*
 * Runs a PDF editor undo on a background worker and applies its outcome to the browser's preview
 * state. Execute hooks the completion and work handlers onto the inherited Worker and starts it.
 * EditPdf calls the editor process's Undo and turns the IPC reply into a CDtResultData.
 * EditPdfUndoRedoCompletedEventHandler then shows any messages and copies the returned undo/redo
 * state onto the preview item; on error it shows the message and calls ExecutePreviewEdit. The
 * redo command derives from this class and reuses everything except EditPdf.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// PDF editor UnDo command class.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPdfEditUndoCommand : CDtPdfCommandBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CDtPdfEditUndoCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">The LogicViewModel.</param>
        /// <param name="i_commandParameter">A CommandParameter</param>
        /// <param name="i_selectedtreeItem">A actions apply to the tree item</param>
        /// <param name="i_viewItemInfo">The ViewItemInfo object.</param>
        public CDtPdfEditUndoCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, IDtViewItemInfo i_viewItemInfo)
            : base(i_logicViewModel, i_commandParameter, i_selectedtreeItem)
        {
            // Exactly one view item is registered, which matches the Single multi-type reported by
            // ActionCommandMulti.
            this.TargetViewItemInfoList.Add(i_viewItemInfo);
        }

        #endregion

        #region CDtCommand members

        /// <summary>
        /// Gets the action apply to the specified file.
        /// </summary>
        public override DtActionCommandMultiType ActionCommandMulti
        {
            get
            {
                return DtActionCommandMultiType.Single;
            }
        }

        /// <summary>
        /// Executes this command asynchronously.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null);
                
                // Both handlers must be attached before RunWorkerAsync. If they were attached
                // after the worker started, it could finish with no completion handler wired.
                this.Worker.RunWorkerCompleted += this.EditPdfUndoRedoCompletedEventHandler;
                this.Worker.DoWork += this.DoEditPdfWorkEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null);
            }
        }

        #endregion

        /// <summary>
        /// Process of EditPdf call what distincted by UnDo.
        /// </summary>
        /// <returns>CDtResultData</returns>
        protected override CDtResultData EditPdf()
        {
            CDtResultData result = new CDtResultData();
            
            CDtIpcResultData ipcResultData = this.LogicViewModel.EditorProcessManager.Undo();
            ipcResultData.GetResultData(result);

            if (DtResultType.Success == result.Result)
            {
                // Success may still come with a message ID from the editor process. It is shown
                // through Agent.Invoke with a dispatcher priority, and the result remains Success.
                if (!string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), this.OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, ipcResultData.ErrorMessageID, new[] { ipcResultData.ErrorCode }));
                }
            }
            else if (DtResultType.Error == result.Result)
            {
                // When the editor gives no message ID, the fallback is MG_PRV_0073 with error code
                // property "001". Otherwise the editor's own ID and code are used.
                if (string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, "MG_PRV_0073", new[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                }
                else
                {
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, ipcResultData.ErrorMessageID, new[] { ipcResultData.ErrorCode });
                }
            }

            // DetailData is passed on whatever the outcome. On success the completion handler
            // checks whether it is a DtUndoRedoType.
            result.DetailData = ipcResultData.DetailData;
            return result;
        }

        /// <summary>
        /// Completion processing which is called when the EditPdfUndoRedoCommandWorker finishes.
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="i_e">A event arguments</param>
        protected void EditPdfUndoRedoCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("EditPdfUndoRedoCompletedEventHandler"), null);
                if (null == i_e)
                {
                    i_e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(i_e, "i_e");
                }

                CDtResultData resultData = i_e.Result as CDtResultData;

                // Error,Information Message write log and show Message box.
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, resultData);
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // Only a DtUndoRedoType detail updates the preview, and any other detail
                    // leaves the current state alone. The property is written only when the value
                    // actually differs, which avoids a redundant change.
                    if (resultData.DetailData is DtUndoRedoType)
                    {
                        DtUndoRedoType result = (DtUndoRedoType)resultData.DetailData;

                        if (this.LogicViewModel.Agent.Browser.Status.PreviewItem.UndoRedoType != result)
                        {
                            this.LogicViewModel.Agent.Browser.Status.PreviewItem.UndoRedoType = result;
                        }
                    }
                }
                else if (DtResultType.Error.Equals(resultData.Result))
                {
                    // On error the message is shown here, and then ExecutePreviewEdit is called.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    this.ExecutePreviewEdit();
                }
            }
            catch (Exception ex)
            {
                // Every exception in this handler is logged and swallowed, so a failure here does
                // not propagate out of the worker's completion event.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("EditPdfUndoRedoCompletedEventHandler"), null);
            }
        }
    }
}
