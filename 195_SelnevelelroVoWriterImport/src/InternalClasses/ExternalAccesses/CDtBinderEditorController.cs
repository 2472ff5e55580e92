/*
 * Decides at startup whether the file named on the command line goes straight to an editor window
 * or whether the selection dialog is shown, based on the count of edit targets the dialog reports.
 * The dialog's Closed event is wired to the termination handler held by the base class.
 */
namespace Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses
{
    using System;
    using System.Reflection;
    using System.Security.Permissions;
    using System.Windows;

    using Selnevel.elroVo.Writer.Import.Common.CommonClasses;
    using Selnevel.elroVo.Writer.Import.Common.Utilities;
    using Selnevel.elroVo.Writer.Import.InternalClasses.SelectDocument;

    /// <summary>
    /// Receive external.Control the binder editor.
    /// </summary>
    public class CDtBinderEditorController : CDtExternalAccessControllerBase
    {
        /// <summary>
        /// Initialize a instance of Initializes the CDtBinderEditorController class.
        /// </summary>
        /// <param name="i_commandLineAnalyzer">CommandLineAnalyzer class.</param>
        /// <param name="i_terminationExternalAccessEvent">For termination notification.</param>
        public CDtBinderEditorController(CDtCommandLineAnalyzer i_commandLineAnalyzer, EventHandler i_terminationExternalAccessEvent)
            : base(i_commandLineAnalyzer, i_terminationExternalAccessEvent)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Start binder editor.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void StartBinderEditorAccess()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // showWindow stays true only when the direct hand-off below is not attempted; the
                // finally of that attempt clears it whether or not AddData succeeds.
                bool showWindow = true;
                    CDtSelectDocumentDialog dialog = new CDtSelectDocumentDialog();

                    dialog.Closed += this.TerminationExternalAccessEvent;
                    CDtFileUtilities.IsFileExists(this.CommandLineAnalyzer.AditionalFilePath);
                    dialog.FilePath = this.CommandLineAnalyzer.AditionalFilePath;
                    dialog.BindData.DocumentName = this.CommandLineAnalyzer.EditDocumentName;
                    // otherTargetsNumber is one less than the count returned. With 0 or 1 targets
                    // (-1 or 0 others) the data is added directly. With 2 targets (1 other) it is
                    // added directly only when IsHideDialog is set. With 3 or more targets the
                    // dialog is shown.
                    int editTargetsNumber = dialog.CreateBinderEditorDataList();
                    int otherTargetsNumber = editTargetsNumber - 1;
                    if (!(otherTargetsNumber > 1))
                    {
                        if ((1 != otherTargetsNumber) || dialog.BindData.IsHideDialog)
                        {
                            try
                            {
                                // TimeoutException and InvalidOperationException from AddData are
                                // logged and swallowed, and the dialog is closed rather than shown
                                // in every case. FilePath is cleared and
                                // IsDeleteWriterDesignationFile is set false only when AddData
                                // returns normally.
                                dialog.AddData();
                                showWindow = false;
                                dialog.FilePath = null;


                                CDtImportDestinationApplication.ApplicationCurrentViewModel.IsDeleteWriterDesignationFile = false;

                            }
                            catch (TimeoutException ex)
                            {
                                CDtLoggerUtilies.s_Logger.LogErrorException(ex);
                            }
                            catch (InvalidOperationException ex)
                            {
                                CDtLoggerUtilies.s_Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                showWindow = false;
                                dialog.Close();
                            }
                        }
                    }

                if (showWindow)
                {
                    // The dialog is shown by setting its Visibility, and
                    // IsDeleteWriterDesignationFile is set false on this path as well.
                    dialog.Visibility = Visibility.Visible;
                    CDtImportDestinationApplication.ApplicationCurrentViewModel.IsDeleteWriterDesignationFile = false;
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
