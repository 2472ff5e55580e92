/*
 * Creates and shows an invisible, zero-sized, borderless, fully transparent window with a given
 * title, centred on screen, and exposes it through Window. Dispose closes it.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// This class is a temporary window for transparent handing.
    /// </summary>
    public class CDtTransparencyTempWindow : IDisposable
    {

        #region Properties

        internal Window Window { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Takes only the title from the source window; no other property is copied.
        /// </summary>
        internal CDtTransparencyTempWindow(Window srcWindow)
            : this(srcWindow.Title)
        {
        }

        /// <summary>
        /// An CDtTransparencyTempWindow constructors.
        /// </summary>
        /// <param name="windowTitle">Temporary window title</param>
        public CDtTransparencyTempWindow(string windowTitle)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Initialize temporary window for transparent
                Window tempWindow = new Window();
                // The window still gets a taskbar entry under the given title, although nothing is
                // visible.
                tempWindow.ShowInTaskbar = true;
                tempWindow.Title = windowTitle;
                // Need WindowStyle='WindowStyle.None' to see the window converted to transparent.
                tempWindow.WindowStyle = WindowStyle.None;
                tempWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // Define window height and width
                tempWindow.Width = 0;
                tempWindow.Height = 0;
                tempWindow.Opacity = 0;
                tempWindow.AllowsTransparency = true;
                tempWindow.Background = Brushes.Transparent;
                // Setting Topmost true before Show and false right after brings the window to the
                // front once without keeping it above other windows.
                tempWindow.Topmost = true;
                // Display new window
                tempWindow.Show();
                tempWindow.Topmost = false;
                this.Window = tempWindow;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region IDisposable メンバー

        /// <summary>
        /// Close the temporary window. 
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (disposing)
                {
                    // Window is nulled after closing, so a second Dispose skips Close.
                    if (this.Window != null)
                    {
                        this.Window.Close();
                        this.Window = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from Close are logged and swallowed, so Dispose does not throw.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
