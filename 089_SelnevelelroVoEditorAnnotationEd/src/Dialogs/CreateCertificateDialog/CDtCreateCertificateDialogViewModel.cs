/*
 * Backs the create-certificate dialog. It holds the issuer name the user edits, a lazily built
 * command that turns that name into a certificate, and two result properties, IsCreated and
 * Exception, that the view can watch. The constructor seeds the name with the OS user name.
 * Running the command checks the name, creates a certificate stamped with the current UTC time,
 * adds it to the current user's store and sets IsCreated; any thrown exception is stored in
 * Exception instead. Each setter raises PropertyChanged only when the value really changes.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.CreateCertificateDialog
{
    /// <summary>
    /// This class is ViewModel for CDtCreateCertificateDialog.
    /// </summary>
    class CDtCreateCertificateDialogViewModel : CDtViewModelBase
    {
        #region ClassName
        /// <summary>
        /// Log Report class name
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCreateCertificateDialogViewModel";
        #endregion

        #region Variables
        /// <summary>
        /// IssuerName
        /// </summary>
        private string _issuerName;
        /// <summary>
        /// IsCreated
        /// </summary>
        private bool _isCreated;
        /// <summary>
        /// CreateCertificateCommand
        /// </summary>
        private CDtRelayCommand _createCertificateCommand;
        /// <summary>
        /// Exception
        /// </summary>
        private Exception _exception;
        #endregion

        #region Properties
        /// <summary>
        /// IssuerName
        /// </summary>
        public string IssuerName
        {
            get
            {
                return this._issuerName;
            }
            set
            {
                // This is an ordinal comparison, so a change of letter case alone still counts as
                // a change and notifies.
                if (!string.Equals(this._issuerName, value))
                {
                    this._issuerName = value;
                    NotifyPropertyChanged(nameof(this.IssuerName));
                }
            }
        }

        /// <summary>
        /// IsCreated
        /// </summary>
        public bool IsCreated
        {
            get
            {
                return this._isCreated;
            }
            set
            {
                // Once true, later successful creations leave it true and raise no further
                // notification, so listeners see only the first success.
                if (this._isCreated != value)
                {
                    this._isCreated = value;
                    NotifyPropertyChanged(nameof(IsCreated));
                }
            }
        }

        /// <summary>
        /// CreateCertificateCommand
        /// </summary>
        public ICommand CreateCertificateCommand
        {
            get
            {
                // The command is built on first read and then reused, so every binding and
                // ToString share one command instance.
                if (this._createCertificateCommand == null)
                {
                    this._createCertificateCommand = new CDtRelayCommand(i_parameter => { this.createCertificateExecute(i_parameter); });
                }
                return this._createCertificateCommand;
            }
        }

        /// <summary>
        /// Exception
        /// </summary>
        public Exception Exception
        {
            get
            {
                return this._exception;
            }
            set
            {
                // The comparison is by reference, so storing a second, distinct exception object
                // notifies even if it has the same type and message.
                if (!ReferenceEquals(this._exception, value))
                {
                    this._exception = value;
                    this.NotifyPropertyChanged(nameof(this.Exception));
                }
            }
        }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        internal CDtCreateCertificateDialogViewModel()
        {
            try
            {
                // Log out the strat of Function.
                CDtDefines.LOGGER.LogFunctionStart($"{LOG_CLASS_NAME}.{nameof(CDtCreateCertificateDialogViewModel)}");

                // The user name in the logged-in OS is displayed as the default certificate name.
                this.IssuerName = Environment.UserName;
            }
            finally
            {
                // Log out the end of Function.
                CDtDefines.LOGGER.LogFunctionEnd($"{LOG_CLASS_NAME}.{nameof(CDtCreateCertificateDialogViewModel)}");
            }
        }

        #region Override

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder stringBulder = new StringBuilder();

            stringBulder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // The issuer name is never written here; the literal placeholder always takes its
            // place, whatever the current value.
            stringBulder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IssuerName: {0}", "Empty");//for query protection.
            stringBulder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsCreated: {0}", this.IsCreated);
            // Reading the property here creates the command if no binding has done so yet.
            stringBulder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CreateCertificateCommand: {0}", this.CreateCertificateCommand);
            stringBulder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Exception: {0}", this.Exception);

            return stringBulder.ToString();
        }
        #endregion

        #region Callback

        /// <summary>
        /// Callback when Command to Create Certificate.
        /// </summary>
        /// <param name="i_parameter">CommandParameter of the Button</param>
        private void createCertificateExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.{nameof(createCertificateExecute)}", "Argument1 = {0}", i_parameter);

                // A null, empty or whitespace-only name stops here with a warning message. If the
                // command parameter is a UIElement, that control gets focus back so the user can
                // type a name.
                if (string.IsNullOrWhiteSpace(this.IssuerName))
                {
                    CDtMessageBox.ShowMessageBox("MG_ANO_0140", "WANO61003");

                    (i_parameter as UIElement)?.Focus();
                }
                else
                {
                    // Surrounding spaces are trimmed before use, so "  abc  " becomes the issuer
                    // "abc". The current UTC time is passed as the creation time.
                    var certificate = CDtCertificateManager.CreateCertificate(this.IssuerName.Trim(), DateTime.UtcNow);
                    
                    // A null result is treated as nothing created: the store is not touched and
                    // IsCreated keeps its value.
                    if (certificate != null)
                    {
                        CDtCertificateManager.AddCertificateToCurrentUserStore(certificate);
                        this.IsCreated = true;
                    }
                }
            }
            catch (Exception catchException)
            {
                // Failures are not rethrown; they are logged and handed to the view through
                // Exception. If adding to the store throws, IsCreated is left unchanged.
                CDtDefines.LOGGER.LogErrorException(catchException);
                this.Exception = catchException;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.{nameof(createCertificateExecute)}");
            }
        }
        #endregion
    }
}
