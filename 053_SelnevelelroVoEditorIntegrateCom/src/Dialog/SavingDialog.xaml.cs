using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using DtCommonUIControlsUtillity = Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog {

    public partial class CDtSavingDialog {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtSavingDialog() {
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
                "Base: {0}", base.ToString());
        }

        [ SuppressMessage( "Microsoft.Design" , "CA1062" ,
            Justification = "This parameter is binding objects of XAML, can not be null." ) ]
        /// <summary>
        /// Event handler immediately before the window is closed
        /// </summary>
        /// <param name="sender">Object of the event occurrence source</param>
        /// <param name="e">Data regarding the executed event</param>
        private void window_Closing( object sender , CancelEventArgs e ) {
            // This dialog can be dismissed only by setting DialogResult to true.
            CDtDefines.Logger.LogLocalFunctionStart(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}" ,
                new[] {
                    sender , ( object ) e
                } );
            // Title-bar close, Alt+F4 and Close from code are all refused while DialogResult is
            // null. Setting DialogResult to false also starts a close, and that close is refused
            // here too.
            if ( DialogResult == true ) {
                e.Cancel = false;
            } else {
                // It can not close
                e.Cancel = true;
            }
            CDtDefines.Logger.LogLocalFunctionEnd(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Result1 = {0}" ,
                new[] {
                    ( object ) e
                } );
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
                DtCommonUIControlsUtillity.SetWindowStartupLocation( this , this.Owner );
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
