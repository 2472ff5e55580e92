/*
 * Writes the main window's size, position and state, the work pane zoom and the printer choice
 * into WindowSettings.Default and saves them. SaveSettingFile does nothing while the common status
 * view model reports IsStarting. It logs and swallows any exception, so a failure to save never
 * reaches the caller. SetPrinterInformation can also be called on its own and only assigns the
 * printer fields; the Save call that follows it here is what stores them.
 */
#region System Library
using System;
using System.IO;
using System.Reflection;
using System.Windows;
#endregion

#region Project Library
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
#endregion

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    ///   Exit the Layout Editor setting.
    /// </summary>
    internal static class CDtSaveSettingFile
    {
        /// <summary>
        ///   Save Setting File.
        /// </summary>
        /// <param name="mainWindowLayoutViewModel">
        ///   Main Window Layout View Model
        /// </param>
        /// <param name="panesViewModel">Panes ViewModel</param>
        /// <param name="commonStatusViewModel">Common Info</param>
        internal static void SaveSettingFile(CDtMainWindowLayoutViewModel mainWindowLayoutViewModel, CDtPanesViewModel panesViewModel, CDtCommonStatusViewModel commonStatusViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // While the editor is still starting nothing is written, so the previously saved
                // settings stay as they were.
                if (!commonStatusViewModel.IsStarting)
                {
                    if (mainWindowLayoutViewModel.WindowState != WindowState.Maximized)
                    {
                        // Save window size.
                        WindowSettings.Default.WindowWidth = mainWindowLayoutViewModel.WindowWidth;
                        WindowSettings.Default.WindowHeight = mainWindowLayoutViewModel.WindowHeight;
                    }
                    else
                    {
                        // Save normal window size.
                        WindowSettings.Default.WindowWidth = mainWindowLayoutViewModel.WindowWidth;
                        WindowSettings.Default.WindowHeight = mainWindowLayoutViewModel.WindowHeight;
                    }
                    WindowSettings.Default.WindowY = mainWindowLayoutViewModel.WindowTop;
                    WindowSettings.Default.WindowX = mainWindowLayoutViewModel.WindowLeft;
                    WindowSettings.Default.WindowState = mainWindowLayoutViewModel.WindowState;

                    // Zoom and ZoomMode are written only when IsSetManuscriptWorkPaneZoom is true;
                    // otherwise the values already held in the settings are kept. ZoomMode is
                    // stored as its integer value.
                    if (mainWindowLayoutViewModel.IsSetManuscriptWorkPaneZoom == true)
                    {
                        //Save ZoomMode and Zoom when ZoomMode had changed
                        WindowSettings.Default.Zoom = commonStatusViewModel.ManuscriptWorkPaneViewModel.Zoom;
                        WindowSettings.Default.ZoomMode = (int)commonStatusViewModel.ManuscriptWorkPaneViewModel.ZoomMode;
                    }

                    // Printer fields are assigned before Save so they are included in the same
                    // write.
                    SetPrinterInformation(commonStatusViewModel.DocumentViewModel);
                    // Save Setting File.
                    WindowSettings.Default.Save();
                }
            }
            catch (Exception e)
            {
                CDtDefines.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set Printer Information.
        /// </summary>
        /// <param name="documentViewModel">Document View Model</param>
        internal static void SetPrinterInformation(CDtDocumentViewModel documentViewModel)
        {
            // Both conditions are required: with an empty printer name, or before a document has
            // been opened or created, the stored printer name, driver name and driver type are
            // left unchanged.
            if ((!string.IsNullOrEmpty(documentViewModel.PrinterName)) && (documentViewModel.IsOpenOrCreate == true))
            {
                WindowSettings.Default.PrinterName = documentViewModel.PrinterName;
                WindowSettings.Default.DriverName = documentViewModel.GetDriverName();
                // The driver type is stored as the string from ToString, not as its typed value.
                WindowSettings.Default.DriverType = documentViewModel.GetDriverType().ToString();
            }
        }
    }
}
