/*
 * Reports the end of the conversion's background run. It reads the CDtResultData the worker
 * returned and hands a failed run to commonCompletedEventHandler. Per-file errors collected in
 * m_convertErrorList then open the convert error dialog; a successful run with no errors shows how
 * many files succeeded. The finally block runs completed() and closes the performance and function
 * logs even if showing a dialog throws.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    public partial class CDtAnnotationConvertCommand
    {
        #region PDF Make

        /// <summary>
        /// Completion handler for the conversion phase: shows the run's error message, then the
        /// files that could not be converted (the convert error dialog) or, when every file was
        /// converted, how many were; then restores the idle UI.
        /// </summary>
        private void controlPdfWorkCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                if (i_e == null)
                {
                    i_e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(i_e, "i_e");
                }

                // A Result that is not a CDtResultData skips every message, and only the finally
                // steps run.
                var resultData = i_e.Result as CDtResultData;
                if (resultData != null)
                {
                    if (resultData.Result.Equals(DtResultType.Failure))
                    {
                        commonCompletedEventHandler(i_sender, i_e);
                    }

                    // This is checked whatever the result, so a failed run with per-file errors
                    // goes through commonCompletedEventHandler and then the error dialog.
                    if (this.m_convertErrorList.Count > 0)
                    {
                        showConvertErrorDialog();
                    }
                    else if (resultData.Result.Equals(DtResultType.Success))
                    {
                        // This runs only when the error list is empty, for example 5 files
                        // converted with no errors gives MG_ACT_0005 with 5.
                        var completedMessage = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_ACT_0005", this.m_successCount);
                        CDtAnnotationConvertToolMessageBoxHelper.ShowMessageBox(this.m_ownerWindowInfo.OwnerWindow, completedMessage);
                    }
                }
            }
            finally
            {
                completed();
                CDtDefines.Logger.LogPerformanceEnd("AnnotationConvertCommand");
                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "SuccessCount = {0}, ErrorCount = {1}", this.m_successCount, this.m_convertErrorList.Count);
            }
        }

        /// <summary>
        /// Lists the files that failed, with each failure, relative to the converted folder.
        /// </summary>
        private void showConvertErrorDialog()
        {
            // With no focused folder, the dialog gets null as the directory.
            string currentDirectory = (this.m_focusedFolderItem != null) ? this.m_focusedFolderItem.Location : null;
            object[] individualData = new object[] { DtConvertErrorType.PDF_ANNOTAION_SAVE_ERROR, this.m_convertErrorList, currentDirectory };
            var dialog = new CDtConvertErrorDialog(new CDtDialogData(this.m_ownerWindowInfo.OwnerWindow, null, null, individualData));
            dialog.ShowDialog();
        }

        #endregion
    }
}
