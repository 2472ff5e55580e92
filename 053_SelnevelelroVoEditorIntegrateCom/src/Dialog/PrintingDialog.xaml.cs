using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog {

    public partial class CDtPrintingDialog {

        /// <summary>
        /// Printing dialog display mode
        /// </summary>
        public enum DtDisplayMode {
            Outputting,     //Print
            Opening,        //Open, New
            Importing,      //Import
            Canceling,       //Cancel
            Hidden          //Invisible display
        }

        /// <summary>
        /// Printing dialog display mode
        /// </summary>
        private DtDisplayMode m_displayMode;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtPrintingDialog() {
            try {
                this.InitializeComponent();
            } catch (Exception loge) {
                CDtDefines.Logger.LogErrorException(loge);
                throw;
            }
        }

        /// <summary>
        /// For debugging
        /// </summary>
        /// <returns>Debugging information for this object</returns>
        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString()); //#3101
        }

        /// <summary>
        /// Switch display Preparation
        /// </summary>
        /// <param name="i_displayMode">Printing dialog display mode</param>
        /// <param name="i_isFaxDevice">Is FAX device</param>
        public void ChangeMode(DtDisplayMode i_displayMode, bool i_isFaxDevice) {
            // Picks the title and animation from print versus fax, and the guidance text from the
            // mode. Hidden changes only the window's look and looks up no resources.
            try {
                CDtDefines.Logger.LogFunctionStart("CDtPrintingDialog.ChangeMode",
                    "Argument1 = {0} : Argument2 = {1}", new object[] { i_displayMode , i_isFaxDevice });
                string l_titleKey = string.Empty;
                string l_animationStyle = string.Empty;
                if ( !i_isFaxDevice ) {
                    l_animationStyle = "printingStyle";
                    l_titleKey = "GL_ITE_1002_0001";
                } else {
                    l_animationStyle = "sendingStyle";
                    l_titleKey = "GL_ITE_1002_0007";
                }
                string l_guidanceKey = string.Empty;
                switch (i_displayMode) {
                    case DtDisplayMode.Outputting:
                        // Outputting is the only mode that enables Cancel. ClosingHandler also
                        // treats a title-bar close as Cancel only while the button is enabled.
                        l_guidanceKey = ( !i_isFaxDevice ) ? "GL_ITE_1002_0002" : "GL_ITE_1002_0008";
                        this.CancelButton.IsEnabled = true;
                        break;
                    case DtDisplayMode.Opening:
                        l_guidanceKey = "GL_ITE_1002_0004";
                        this.CancelButton.IsEnabled = false;
                        break;
                    case DtDisplayMode.Importing:
                        l_guidanceKey = "GL_ITE_1002_0005";
                        this.CancelButton.IsEnabled = false;
                        break;
                    case DtDisplayMode.Canceling:
                        l_guidanceKey = ( !i_isFaxDevice ) ? "GL_ITE_1002_0006" : "GL_ITE_1002_0009";
                        this.CancelButton.IsEnabled = false;
                        // Canceling replaces the print or fax animation chosen above, for both
                        // devices.
                        l_animationStyle = "printingCancelStyle";
                        break;
                    case DtDisplayMode.Hidden:
                        // WPF throws if AllowsTransparency is set after the window has been shown,
                        // and it requires WindowStyle.None. So Hidden must be chosen before Show
                        // or ShowDialog.
                        this.WindowStyle = WindowStyle.None;
                        this.AllowsTransparency = true;
                        this.Background = Brushes.Transparent;
                        this.CancelButton.Visibility = Visibility.Hidden;
                        this.AnimationControl.Visibility = Visibility.Hidden;
                        this.Guidance.Visibility = Visibility.Hidden;
                        break;
                }

                // FindResource throws if a key or style is missing. The resource text is used as a
                // format string, so any braces in it are read as format items.
                if ( i_displayMode != DtDisplayMode.Hidden ) {
                    this.Title = string.Format(CultureInfo.CurrentCulture,
                        (Application.Current.FindResource(l_titleKey)).ToString());
                    // Animation display
                    this.AnimationControl.Style = this.FindResource(l_animationStyle) as Style;
                    // Message to be displayed during the display
                    this.Guidance.Text = (Application.Current.FindResource(l_guidanceKey) as string);
                }
                // Kept so loadedEventHandler can tell whether the dialog is Hidden.
                m_displayMode = i_displayMode;
            } finally {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintingDialog.ChangeMode");
            }
        }

        [ SuppressMessage("Microsoft.Design", "CA1062",
             Justification = "This parameter is binding objects of XAML, can not be null." ) ]
        /// <summary>
        /// Click event handler for the Cancel button
        /// </summary>
        /// <param name="sender">Object of the event occurrence source</param>
        /// <param name="e">Data regarding the executed event</param>
        private void CancelButtonClickHandler(object sender, RoutedEventArgs e) {
            CDtDefines.Logger.LogLocalFunctionStart(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

            // Setting DialogResult closes the modal window. Here true means the user asked to
            // cancel, not that the work succeeded.
            this.DialogResult = true;

            CDtDefines.Logger.LogLocalFunctionEnd(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );
        }

        [ SuppressMessage("Microsoft.Design", "CA1062",
             Justification = "This parameter is binding objects of XAML, can not be null." ) ]
        /// <summary>
        /// Event handler immediately before the window is closed
        /// </summary>
        /// <param name="sender">Object of the event occurrence source</param>
        /// <param name="e">Data regarding the executed event</param>
        private void ClosingHandler(object sender, CancelEventArgs e) {
            CDtDefines.Logger.LogLocalFunctionStart(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}", new[] { sender , (object)e });

            //It is impossible to defend from the window close, only to the Cancel button
            if ( !this.DialogResult.HasValue ) {
                // A close without a DialogResult (title bar, Alt+F4, Close from code) counts as a
                // Cancel press only when Cancel is enabled. Otherwise it is refused, so the owner
                // must set DialogResult to dismiss the dialog in those modes.
                if ( this.CancelButton.IsEnabled ) {
                    this.DialogResult = true;
                } else {
                    e.Cancel = true;
                }
            }

            CDtDefines.Logger.LogLocalFunctionEnd(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        [ SuppressMessage( "Microsoft.Design" , "CA1062" ,
            Justification = "This parameter is binding objects of XAML, can not be null." ) ]
        /// <summary>
        /// Methods called when the window is loaded
        /// </summary>
        /// <param name="i_sender">Object of the event occurrence source</param>
        /// <param name="io_e">Data regarding the executed event</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", new[] { i_sender , io_e });

                // The window is displayed when the center of the window does not overlap with the main window
                CDtCommonUIControlsUtility.SetWindowStartupLocation( this, this.Owner );

                // A Hidden dialog is not brought to the foreground, so the invisible window does
                // not take activation.
                if ( this.m_displayMode != DtDisplayMode.Hidden ) {
                    CDtCommonUIControlsUtility.SetForeground( this );
                }
            } catch ( Exception loge ) {
                CDtDefines.Logger.LogErrorException( loge );
                throw;
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }
    }
}
