using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.CreateCertificateDialog
{
    /// <summary>
    /// This class is a partial class created from the XAML description of CDtCreateCertificateDialog.
    /// </summary>
    public partial class CDtCreateCertificateDialog : Window
    {
        #region ClassName
        /// <summary>
        /// Log Report class name
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCreateCertificateDialog";
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        internal CDtCreateCertificateDialog()
        {
            // The finally block writes the end log entry even when InitializeComponent or loading
            // the icon throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart($"{LOG_CLASS_NAME}.{nameof(CDtCreateCertificateDialog)}");

                this.InitializeComponent();

                this.Icon = CDtUIUtility.GetIcon();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd($"{LOG_CLASS_NAME}.{nameof(CDtCreateCertificateDialog)}");
            }
        }
        #endregion

        #region Debug

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The string that represents the current object.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Update binding source of IssuerNameTextBox
        /// </summary>
        public void UpdateIssuerNameSource()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart($"{LOG_CLASS_NAME}.{nameof(UpdateIssuerNameSource)}");
                // A TextBox.Text binding by default updates its source only on LostFocus. Pressing
                // Enter on the IsDefault button does not move focus, so call this before
                // IssuerName is read while focus may still be in the box.
                var expression = this.IssuerNameTextBox.GetBindingExpression(TextBox.TextProperty);

                // Without a binding on Text there is nothing to push, and the call does nothing.
                if (expression != null)
                {
                    expression.UpdateSource();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd($"{LOG_CLASS_NAME}.{nameof(UpdateIssuerNameSource)}");
            }
        }

        #endregion

        #region Event Handle
        /// <summary>
        /// Set focus when dialog loaded.
        /// </summary>
        /// <param name="i_sender">A control that called the event.</param>
        /// <param name="i_e">An event object.</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.{nameof(loadedEventHandler)}", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                
                // Set initial focus is issuer name text box since the default
                // value is login user name and can be enhance user experiment
                // that can creates a certificate as the default user name is
                // selected asynchronous.
                Keyboard.Focus(this.IssuerNameTextBox);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.{nameof(loadedEventHandler)}");
            }
        }

        /// <summary>
        /// Select all text in Issuer Name textbox.
        /// </summary>
        /// <param name="i_sender">A control that called the event.</param>
        /// <param name="i_e">An event object.</param>
        private void gotKeyboardFocusHandler(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.{nameof(gotKeyboardFocusHandler)}", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Clearing first and queueing SelectAll after the focus change completes keeps a
                // focusing mouse click from collapsing the selection. This also covers the focus
                // set in the Loaded handler.
                this.IssuerNameTextBox.Select(0, 0);
                this.Dispatcher.BeginInvoke(new System.Action(this.IssuerNameTextBox.SelectAll));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.{nameof(gotKeyboardFocusHandler)}");
            }
        }
        #endregion
    }
}
