/*
 * Holds the state of a dialog that asks whether to pick a database now or later. Two flags bound
 * to the choices start with "now" selected. The OK command turns the "now" flag into a register
 * status, marks that OK was used and closes the window passed as the command parameter. The cancel
 * command stores a cancel status and closes that window. After the window closes, DBRegisterStatus
 * and IsOKClicked show the owner which path was taken.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;


namespace  Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// The ViewModel for DBRegisterDialog
    /// </summary>
    public class CDtDBRegisterDialogViewModel : CDtViewModelBase
    {
        #region Privates Fields

        private bool _isSelectDBNow;
        private bool _isSelectDBLater;

        /// <summary>
        /// Result read after the dialog closes; it starts as DBSelectLater, so a window closed
        /// without either command reports DBSelectLater with IsOKClicked still false.
        /// </summary>
        private DtDBRegisterStatus _dbRegisterStatus;

        private CDtIntegrateRelayCommand _okCommand;
        private CDtIntegrateRelayCommand _cancelCommand;

        #endregion   Privates Fields

        #region Publics Propertys

        public bool IsSelectDBNow
        {
            get
            {
                return _isSelectDBNow;
            }
            set
            {
                _isSelectDBNow = value;
                NotifyPropertyChanged("IsSelectDBNow");
            }
        }

        public bool IsSelectDBLater
        {
            get
            {
                return _isSelectDBLater;
            }
            set
            {
                _isSelectDBLater = value;
                NotifyPropertyChanged("IsSelectDBLater");
            }
        }

        public DtDBRegisterStatus DBRegisterStatus
        {
            get
            {
                return _dbRegisterStatus;
            }
            // Unlike the flag properties, assigning this raises no change notification.
            set
            {
                _dbRegisterStatus = value;
            }
        }

        /// <summary>
        /// Only the OK command sets this true. Cancel leaves it false, so it separates an OK that
        /// chose "later" from a cancel or a plain close, which otherwise share no distinct status.
        /// </summary>
        public bool IsOKClicked { get; set; }

        #endregion  Publics Propertys

        #region Commands
        /// <summary>
        /// OK Command
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new CDtIntegrateRelayCommand(okExecute);
                }

                return _okCommand;
            }
        }

        private void okExecute(object parameter)
        {
            try
            {
                //Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                Window window = parameter as Window;
                // Without a Window parameter the command returns before touching any state, so
                // neither the status nor IsOKClicked changes and the dialog stays open.
                if (window == null)
                {
                    return;
                }
                // Only IsSelectDBNow decides the result and IsSelectDBLater is not read; for
                // example, both flags false yields DBSelectLater, and both true yields
                // DBSelectNow.
                if (IsSelectDBNow)
                {
                    DBRegisterStatus = DtDBRegisterStatus.DBSelectNow;
                }
                else
                {
                    DBRegisterStatus = DtDBRegisterStatus.DBSelectLater;
                }
                // Set before Close so the flag is already true when anything reacting to the
                // window closing reads it.
                IsOKClicked = true;
                window.Close();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancel Command
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new CDtIntegrateRelayCommand(cancelExecute);
                }

                return _cancelCommand;
            }
        }

        private void cancelExecute(object parameter)
        {
            try
            {
                //Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                Window window = parameter as Window;
                if (window == null)
                {
                    return;
                }
                // IsOKClicked is left unchanged here, so after a fresh dialog it stays false.
                DBRegisterStatus = DtDBRegisterStatus.Cancel;
                window.Close();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Commands

        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtDBRegisterDialogViewModel()
        {
            try
            {
                //Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Sets the flags through their properties so bound controls are notified, making
                // "now" the default choice shown.
                IsSelectDBNow = true;
                IsSelectDBLater = false;
                _dbRegisterStatus = DtDBRegisterStatus.DBSelectLater;
                IsOKClicked = false;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructor and Destructor
    }
}
