using System.Globalization;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
#region System Library
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
#endregion

#region Project Library
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.ImageModel;
#endregion

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Static class for utility on CDtMainWindowViewModel.
    /// </summary>
    internal static class CDtMainWindowViewModelUtility
    {
        #region Constants

        /// <summary>
        /// Each new window is placed this far right of and below the previous one, so 100,100 is
        /// followed by 130,130. The same value is kept free above the bottom edge of a screen when
        /// checking whether a window fits.
        /// </summary>
        private const double s_ShiftDistance = 30;
        #endregion

        #region Private Variables

        /// <summary>
        /// position of upper left corner of Window for the current display.
        /// </summary>
        private static double s_CurrentShowWindowX = -1;
        /// <summary>
        /// -1 means no window has been placed yet. The shift is applied only when neither
        /// coordinate is -1; otherwise the first window keeps the position it was given.
        /// </summary>
        private static double s_CurrentShowWindowY = -1;

        #endregion

        #region Internal Methods
        /// <summary>
        /// Get Window Title
        /// </summary>
        /// <param name="commonStatusViewModel">CommonStatusViewModel</param>
        /// <returns>String of Window Title</returns>
        internal static string GetWindowTitle(CDtCommonStatusViewModel commonStatusViewModel)
        {
            string windowTitle = "";
            string appendString = "";
            string documentTitle = "";
            // With no document view model the title stays empty.
            CDtDocumentViewModel documentViewModel = commonStatusViewModel.DocumentViewModel;
            if (documentViewModel != null)
            {
                documentTitle = documentViewModel.DocumentName;
                if (string.IsNullOrEmpty(documentTitle))
                {
                    // A null name becomes empty, so the suffix appended below and the format call
                    // always get a non-null title.
                    documentTitle = "";
                }

                bool isPdfCertifiedDoc = false;

                isPdfCertifiedDoc = documentViewModel.IsPdfCertifiedDocument;

                // TryFindResource returns null for a missing key. string.Format then renders this
                // argument as empty.
                string editorName = Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;

                // The first matching state picks the format string, in this order: protection
                // mode, view mode, certified PDF, read-only. The plain format is used otherwise.
                if (commonStatusViewModel.DocumentViewModel.ProtectionMode)
                {
                    appendString = Application.Current.TryFindResource("GL_ITE_0001_0009") as string;
                }
                else if (commonStatusViewModel.DocumentViewModel.ViewMode == true)
                {
                    appendString = Application.Current.TryFindResource("GL_ITE_0001_0004") as string;
                }
                else if (isPdfCertifiedDoc == true)
                {
                    appendString = Application.Current.TryFindResource("GL_ITE_0001_0003") as string;
                }
                else if (commonStatusViewModel.ReadOnly)
                {
                    appendString = Application.Current.TryFindResource("GL_ITE_0001_0002") as string;
                }
                else
                {
                    appendString = Application.Current.TryFindResource("GL_ITE_0001_0001") as string;
                }

                // Variable print documents get a marker appended to the name, so it appears
                // wherever the chosen format puts the name.
                if (documentViewModel.PrintKind == DtPrintKind.Variable)
                {
                    documentTitle += Application.Current.TryFindResource("GL_ITE_0001_0007") as string;
                }

                // Each format resource receives the document name as {0} and the editor name as
                // {1}. If the chosen resource is missing, appendString is null and string.Format
                // throws ArgumentNullException.
                windowTitle = string.Format(System.Globalization.CultureInfo.CurrentCulture, appendString, documentTitle, editorName);
            }

            return windowTitle;
        }

        /// <summary>
        /// Adjust Window Position
        /// </summary>
        /// <param name="windowX">X-coordinate of the upper left corner of the WPF window.</param>
        /// <param name="windowY">Y-coordinate of the upper left corner of the WPF window.</param>
        /// <param name="windowW">Width of WPF window.</param>
        /// <param name="windowH">Height of WPF window.</param>
        /// <param name="screenBounds">Bounds of screen.</param>
        /// <param name="isOutOfScreen">Whether WPF window is out of screen.</param>
        internal static void AdjustShowWindowPosition(ref double windowX, ref double windowY, double windowW, double windowH, Rectangle screenBounds, bool isOutOfScreen)
        {
            // Set the position of window considering adjacent displays with differing display resolution.
            if (!isOutOfScreen)
            {
                // Adjust window position.
                if ((s_CurrentShowWindowX != -1) && (s_CurrentShowWindowY != -1))
                {
                    // Shift the window from the position of the previously shown window.
                    windowX = s_CurrentShowWindowX + s_ShiftDistance;
                    windowY = s_CurrentShowWindowY + s_ShiftDistance;
                }
                // The window must fit fully inside the screen horizontally, and vertically with
                // s_ShiftDistance kept free at the bottom; otherwise it snaps to the screen's
                // top-left corner. For a screen 0..1080 high and a window 600 high, Y up to 450
                // fits and Y 451 snaps. When isOutOfScreen is true, the given position is left
                // unchanged and only recorded.
                if (!(((screenBounds.Top <= windowY) && (screenBounds.Bottom - s_ShiftDistance >= windowY + windowH)) &&
                      ((screenBounds.Left <= windowX) && (screenBounds.Right >= windowX + windowW))))
                {
                    // If part of windows is behind the screen (upper left corner of window).
                    windowX = screenBounds.Left;
                    windowY = screenBounds.Top;
                }
            }
            // Set the upper left corner of the window.
            SetCurrentShowWindowPosition(windowX, windowY);
        }

        /// <summary>
        /// Set position of window on display focused now(static variable means status over different windows).
        /// </summary>
        /// <param name="windowX">X-coordinate of the upper left corner of the WPF window.</param>
        /// <param name="windowY">Y-coordinate of the upper left corner of the WPF window.</param>
        internal static void SetCurrentShowWindowPosition(double windowX, double windowY)
        {
            // These static fields outlive the window, so the next window opened in this process
            // cascades from this position.
            s_CurrentShowWindowX = windowX;
            s_CurrentShowWindowY = windowY;
        }

        /// <summary>
        /// Adjust For OutOfScreen
        /// </summary>
        /// <param name="windowSettings">Window Settings.</param>
        /// <param name="screenBounds">Bounds of target screen.</param>
        /// <returns>Result of out of screen</returns>
        internal static bool AdjustForOutOfScreen(ref Selnevel.elroVo.Editor.Integrate.Editor.Configuration.WindowSettings windowSettings, ref Rectangle screenBounds)
        {
            bool isOutOfScreen = false;
            // Failures are logged, not thrown. The result is whatever IsOutOfScreen returned
            // before the failure, or false if it never returned.
            try
            {
                // IsOutOfScreen overwrites screenBounds with the matching screen, or with the last
                // screen checked when none matches.
                isOutOfScreen = IsOutOfScreen(windowSettings, ref screenBounds);

                // if the window out of screen, rearrange it to the first display
                if (isOutOfScreen && CDtScreen.AllScreens.Count >= 1)
                {
                    // Centres the window using the first screen's size only. A 1920x1080 screen
                    // and a 1000x600 window give X 460, Y 240. A window larger than the screen
                    // gets a negative coordinate.
                    windowSettings.WindowX = (CDtScreen.AllScreens[0].Bounds.Width - windowSettings.WindowWidth) / 2;
                    windowSettings.WindowY = (CDtScreen.AllScreens[0].Bounds.Height - windowSettings.WindowHeight) / 2;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            return isOutOfScreen;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Check whether window is out of screen.
        /// </summary>
        /// <param name="windowSettings">Window Settings.</param>
        /// <param name="screenBounds">Bounds of target screen</param>
        /// <returns>Result of check whether window is out of screen.</returns>
        private static bool IsOutOfScreen(Selnevel.elroVo.Editor.Integrate.Editor.Configuration.WindowSettings windowSettings, ref Rectangle screenBounds)
        {
            // A window counts as on-screen when its top edge lies on a screen, at least
            // s_ShiftDistance above that screen's bottom, and its horizontal centre lies within
            // the same screen. For example, X 1800 and width 400 give a centre of 2000, which is
            // off a 1920-wide screen at 0 but on a screen starting at 1920.
            bool isOutOfScreen = true;
            foreach (CDtScreen s in CDtScreen.AllScreens)
            {
                // screenBounds is written on every pass. With no screens it stays as passed in and
                // the result is true.
                screenBounds = s.Bounds;
                //check if the window is out of screen
                if (isOutOfScreen &&
                    (screenBounds.Top <= windowSettings.WindowY) &&
                    (screenBounds.Bottom - s_ShiftDistance >= windowSettings.WindowY) &&
                    (screenBounds.Left <= windowSettings.WindowX + windowSettings.WindowWidth / 2) &&
                    (screenBounds.Right >= windowSettings.WindowX + windowSettings.WindowWidth / 2))
                {
                    isOutOfScreen = false;
                    break;
                }
            }
            return isOutOfScreen;
        }

        /// <summary>
        /// Check whether the document is opened
        /// </summary>
        /// <param name="documentModel">Document Model.</param>
        /// <returns>If Document is Opened</returns>
        internal static bool IsDocumentModelOpen(CDtDesktopDocumentModel documentModel)
        {
            bool isOpen = false;

            // IsOpen is read inside an action run on the document model's own task scheduler
            // rather than read directly on the calling thread.
            Action act = () =>
            {
                isOpen = documentModel.IsOpen;
            };

            CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, act);
            // If the action has not run by this point, false is returned.
            return isOpen;
        }
        #endregion
    }
}
