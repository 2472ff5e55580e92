/*
 * Performs the redo step of PDF editing. It inherits all of the undo command's behaviour: the
 * single-item setup, the background worker wiring and the completion handling. It replaces only
 * EditPdf, so the editor process is asked to redo instead of undo and a redo-specific fallback
 * message is used on failure.
 */
using System;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// PDF editor Redo command class.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPdfEditRedoCommand : CDtPdfEditUndoCommand
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CDtPdfEditRedoCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">The LogicViewModel.</param>
        /// <param name="i_commandParameter">A CommandParameter</param>
        /// <param name="i_selectedtreeItem">A actions apply to the tree item</param>
        /// <param name="i_viewItemInfo">The ViewItemInfo object.</param>
        public CDtPdfEditRedoCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, IDtViewItemInfo i_viewItemInfo)
            : base(i_logicViewModel, i_commandParameter, i_selectedtreeItem, i_viewItemInfo)
        {
        }

        #endregion

        /// <summary>
        /// Process of EditPdf call what distincted by Redo.
        /// </summary>
        /// <returns>CDtResultData</returns>
        protected override CDtResultData EditPdf()
        {
            CDtResultData result = new CDtResultData();

            // Asks the editor process to redo. The IPC reply is copied into result, so
            // result.Result decides which branch runs below.
            CDtIpcResultData ipcResultData = this.LogicViewModel.EditorProcessManager.Redo();
            ipcResultData.GetResultData(result);

            if (DtResultType.Success == result.Result)
            {
                // A successful redo can still carry a message ID. It is shown through Agent.Invoke
                // at Normal priority, and the result stays Success.
                if (!string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), this.OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, ipcResultData.ErrorMessageID, new[] { ipcResultData.ErrorCode }));
                }
            }
            else if (DtResultType.Error == result.Result)
            {
                // When the editor process gives no message ID, MG_PRV_0074 with error code
                // property "001" is used so the user still gets a message. Otherwise the process's
                // own ID and code are passed through.
                if (string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, "MG_PRV_0074", new[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                }
                else
                {
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, ipcResultData.ErrorMessageID, new[] { ipcResultData.ErrorCode });
                }
            }

            // DetailData is copied in every case, because the inherited completion handler reads
            // it as the new undo/redo state.
            result.DetailData = ipcResultData.DetailData;
            return result;
        }

    }
}
