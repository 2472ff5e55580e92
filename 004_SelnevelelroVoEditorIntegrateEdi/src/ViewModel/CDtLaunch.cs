/*
 * Starts the editor for the command type in the startup information: creating a new document,
 * opening a file, converting an iwd file, importing files into a new document, or running a writer
 * import. Each branch sets closeWindow when its create, open or convert step reports failure, and
 * on success the new, open, import and writer branches raise the IsOpenOrCreate flag under the UI
 * lock. When the window is to stay open, the launch-finished handler on the common status view
 * model runs. Any exception is logged, reported in a message box and forces closing. The finally
 * block closes the passed window whenever closeWindow ends up true.
 */
using System;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// This class deals start mode (New File / Open File etc) process.
    /// </summary>
    internal static class CDtLaunch
    {
        /// <summary>
        /// Launch editor.
        /// </summary>
        /// <param name="window">Window content this view model</param>
        /// <param name="startupInformation">Startup Information for the Layout Editor.</param>
        /// <param name ="m_editorParameter">Editor Parameter</param>
        /// <param name="closeWindow">Close window.</param>
        internal static void Launch(Window window, CDtStartupInformation startupInformation, CDtEditorParameter m_editorParameter, out bool closeWindow)
        {
            // Cleared first so that a command type matched by no case leaves the window open and
            // still reaches the launch-finished handler.
            closeWindow = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                CDtDefines.Logger.LogPerformanceStart("launch()");
                CDtCommonStatusViewModel commonStatusViewModel = m_editorParameter.CommonStatusViewModel;

                DtCommandType cmd = startupInformation.CommandType;
                switch (cmd)
                {
                    // create file mode
                    case DtCommandType.New:
                        {
                            CDtDefines.Logger.LogPerformanceStart("CreateDocument");
                            // create new file
                            bool executeResult = commonStatusViewModel.DocumentViewModel.CreateDocument();
                            CDtDefines.Logger.LogPerformanceEnd("CreateDocument");
                            if (executeResult == false)
                            {
                                // can't generate the new file
                                closeWindow = true;
                            }
                            else
                            {
                                // IsOpenOrCreate is set under the shared UI lock object from
                                // CDtDefines, so this write cannot run at the same time as any
                                // other block that takes the same lock.
                                lock (CDtDefines.GetUILockObject())
                                {
                                    // Set Flag
                                    commonStatusViewModel.DocumentViewModel.IsOpenOrCreate = true;
                                }
                                CDtDefines.Logger.LogPerformance("SET_IsOpenOrCreate");
                            }
                            break;
                        }

                    // open mode
                    case DtCommandType.Open:
                        {
                            CDtOpenExecutor executor = new CDtOpenExecutor(m_editorParameter, startupInformation.OpenFilePath);
                            CDtDefines.Logger.LogPerformanceStart("CDtOpenExecutor.Open");
                            DtOpenResult executeResult = executor.Open();
                            CDtDefines.Logger.LogPerformanceEnd("CDtOpenExecutor.Open");
                            // Only DtOpenResult.Fail closes the window; every other result is
                            // handled as a successful open.
                            if (executeResult == DtOpenResult.Fail)
                            {
                                // can't open the editing file
                                closeWindow = true;
                            }
                            else
                            {
                                lock (CDtDefines.GetUILockObject())
                                {
                                    // Set Flag
                                    commonStatusViewModel.DocumentViewModel.IsOpenOrCreate = true;
                                }
                                CDtDefines.Logger.LogPerformance("SET_IsOpenOrCreate");
                            }
                            break;
                        }

                    // convert iwd mode
                    case DtCommandType.ConvertIwd:
                        {
                            // Unlike the new and open branches, a successful conversion does not
                            // set IsOpenOrCreate here.
                            CDtConvertIwdExecutor executor = new CDtConvertIwdExecutor(m_editorParameter, startupInformation.OpenFilePath);

                            // Execute ConvertIwdExecutor
                            DtConvertIwdResult executeResult = executor.ConvertIwd();

                            // Exit Convert iwd process if fail to open.
                            if (executeResult == DtConvertIwdResult.Fail)
                            {
                                closeWindow = true;
                            }
                            break;
                        }

                    // import mode
                    case DtCommandType.Import:
                        {
                            // create file 
                            bool executeResult = commonStatusViewModel.DocumentViewModel.CreateDocument();
                            // PreparePrinter is called before the result of CreateDocument is
                            // checked, so it runs even when creation failed and the window is
                            // about to close.
                            commonStatusViewModel.DocumentViewModel.PreparePrinter();
                            if (executeResult == false)
                            {
                                // can't generate the new file
                                closeWindow = true;
                            }
                            else
                            {
                                lock (CDtDefines.GetUILockObject())
                                {
                                    // Set Flag
                                    commonStatusViewModel.DocumentViewModel.IsOpenOrCreate = true;
                                }

                                // An import file list takes priority, and the import information
                                // file is used only when the list is null or empty. With neither,
                                // nothing is imported but the window stays open.
                                if (startupInformation.ImportFilePathList != null && startupInformation.ImportFilePathList.Count > 0)
                                {
                                    // import from file list
                                    commonStatusViewModel.ModeManager.CurrentEditingMode.Import(startupInformation.ImportFilePathList, false , true);
                                }
                                else if (!string.IsNullOrEmpty(startupInformation.ImportInformationFilePath))
                                {
                                    // Import from import information file
                                    bool isAutoConfigure = (startupInformation.OriginalCommandType == DtCommandType.EasySetup);
                                    // The path is stored on the import processor before the import
                                    // call because ImportFromImportInformationFile receives only
                                    // the template name and the auto-configure flag; that flag is
                                    // true only when the original command was EasySetup.
                                    commonStatusViewModel.ImportProcessor.ImportInformationFilePath = startupInformation.ImportInformationFilePath;
                                    commonStatusViewModel.ModeManager.CurrentEditingMode.ImportFromImportInformationFile(startupInformation.PrintTemplateName, isAutoConfigure);
                                }
                            }
                            break;
                        }

                    // writer import mode
                    case DtCommandType.Writer:
                        {
                            // create file
                            bool executeResult = commonStatusViewModel.DocumentViewModel.CreateDocument();
                            commonStatusViewModel.DocumentViewModel.PreparePrinter();

                            if (executeResult == false)
                            {
                                // can't generate the new file
                                closeWindow = true;
                            }
                            else
                            {
                                lock (CDtDefines.GetUILockObject())
                                {
                                    // Set Flag
                                    commonStatusViewModel.DocumentViewModel.IsOpenOrCreate = true;
                                }
                                // Only the first entry of ImportFilePathList is passed to the
                                // writer import, together with the new chapter name.
                                commonStatusViewModel.ModeManager.CurrentEditingMode.WriterImport(startupInformation.ImportFilePathList[0], startupInformation.NewChapterName);
                            }
                            break;
                        }
                }
                CDtDefines.Logger.LogPerformance("Initialization finished IntegrateEditor(launch)");
                // The launch-finished handler runs only after a branch succeeded or no branch
                // matched; a reported failure skips it, and an exception jumps past it to the
                // catch block.
                if (!closeWindow)
                {
                    commonStatusViewModel.OnFrameworkLaunchFinishedHandler();
                }

            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
                string messageID = "MG_ITE_0019";
                // Message MG_ITE_0019 stays selected unless the exception analysis returns
                // DtNotEnough_OtherError, in which case MG_ITE_0015 is shown; the code shown with
                // it comes from GetCommonErrorCode given the exception and
                // DtErrorCode.LaunchError.
                DtNotEnoughError notEnough = CDtErrorAnalysis.IsNotEnoughMemoryOrHDDException(excep);
                if (notEnough == DtNotEnoughError.DtNotEnough_OtherError)
                {
                    messageID = "MG_ITE_0015";
                }
                CDtMessageBox.ShowMessageBox(messageID, CDtDefines.GetCommonErrorCode(excep, DtErrorCode.LaunchError));
                // Setting the flag here makes the finally block close the window after an
                // exception, and the caller sees true through the out parameter.
                closeWindow = true;
                CDtEAnalysis.dumpUnhandledException(excep);
            }
            finally
            {
                if (closeWindow)
                {
                    // Closing happens in finally so that both a reported failure and an exception
                    // close the window before the end of the launch is logged.
                    window.Close();
                }
                CDtDefines.Logger.LogPerformanceEnd("launch()");
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
