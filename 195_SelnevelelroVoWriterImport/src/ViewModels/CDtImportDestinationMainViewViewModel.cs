using System.Reflection;
using System.Windows.Input;
using Selnevel.elroVo.Writer.Import.Common.Commands;
using Selnevel.elroVo.Writer.Import.Common.CommonClasses;
using Selnevel.elroVo.Writer.Import.Common.Defines;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.ViewModels
{
    /// <summary>
    /// Access to external system access type dialog view model class
    /// </summary>
    public class CDtImportDestinationMainViewViewModel : CDtUIElementViewModel
    {

        /// <summary>
        /// Backing field for the selected access type. It is written to the user configuration only
        /// by the OK action.
        /// </summary>
        private DtExternalAccessType _externalAccessType;

        public DtExternalAccessType ExternalAccessType
        {
            get 
            { 
                return _externalAccessType; 
            }
            set
            {
                // Skips PropertyChanged when the value is unchanged, so a binding writing back the
                // same value raises no notification.
                if (_externalAccessType == value)
                {
                    return;
                }

                _externalAccessType = value;
                OnPropertyChanged("ExternalAccessType");
            }
        }

        /// <summary>
        /// Defaults to false and is set only by the OK and Cancel actions. The owner reads it after
        /// the dialog closes to learn whether the choice was saved.
        /// </summary>
        public bool DialogResult { get; private set; }
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// Starts from the saved access type, so the dialog opens showing the current setting.
        /// Nothing is saved here.
        /// </summary>
        public CDtImportDestinationMainViewViewModel()
        {
            try
            {
                // The try/finally pairs every start log with an end log, even when reading the
                // configuration throws. The lifecycle overrides and command handlers below follow
                // the same pattern.
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                ExternalAccessType = CDtUserConfiguration.ExternalAccessType;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #region * ViewModel Functions *
        /// <summary>
        /// Initialization function of ViewModel class
        /// This function performs initialization process of ViewModel class.
        /// It override abstract function of Basic View Model class.
        /// So it cannot access specific class object. Use only Load() or OnNotifyCommandExecution() function.
        /// </summary>
        protected override void OnInitialize()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                base.OnInitialize();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Uninitialization function of ViewModel class
        /// This function performs Uninitialization process of ViewModel class.
        /// It override abstract function of Basic View Model class.
        /// </summary>
        protected override void OnUninitialize()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                base.OnUninitialize();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        protected override void OnEnter()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                base.OnEnter();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// This function performs leave process of ViewModel class.
        /// It override abstract function of Basic View Model class.
        /// So it cannot access specific class object. Use only Load() or OnNotifyCommandExecution() function.
        /// </summary>
        protected override void OnLeave()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                base.OnLeave();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// This function performs exceptional Uninitialization process of the ViewModel class.
        /// This function use only when UI has HideCancel() option and Cancel function comes throw ViewModel.
        /// It not call OnLeave() function.
        /// It call OnUninitialize() finally.
        /// </summary>
        protected override void OnExceptionalUnitinialize()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                base.OnExceptionalUnitinialize();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion


        #region * Ok Button Function *
        /// <summary>
        /// Ok button command property
        /// </summary>
        private ICommand _okButtonCommand;
        /// <summary>
        /// Created on first access, and the same instance is returned afterwards, so bindings keep
        /// one command object.
        /// </summary>
        public ICommand OkButtonCommand
        {
            get
            {
                if (_okButtonCommand == null)
                {
                    _okButtonCommand = new CDtDelegateCommand(executeOkButton, canExecuteOkButton);
                }
                return _okButtonCommand;
            }
        }

        /// <summary>
        /// Decide ok button can execute
        /// </summary>
        /// <param name="i_arg">Argument value of CanExecute function</param>
        /// <returns>Return value of OkButton's CanExecute event</returns>
        private bool canExecuteOkButton(object i_arg)
        {
            // OK is always enabled, because every access type value is accepted as it stands.
            return true;
        }

        /// <summary>
        /// OkButton command execute selector
        /// </summary>
        private void executeOkButton()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                executeOkButtonAction();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// OkButton command execute
        /// </summary>
        private void executeOkButtonAction()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // The value is assigned before Save so that Save writes the new choice. In the
                // reverse order the previous value would be persisted.
                CDtUserConfiguration.ExternalAccessType = ExternalAccessType;
                CDtUserConfiguration.Save();

                // Set before the close is raised, so code that runs on close already sees the
                // dialog as accepted.
                DialogResult = true;

                // Close
                CDtDelegateCommand.RaiseExecuteCommand(CloseCommand, null);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion



        #region * Cancel Button Function *

        /// <summary>
        /// CancelButtonCommand property
        /// </summary>
        private ICommand _cancelButtonCommand;
        public ICommand CancelButtonCommand
        {
            get
            {
                if (_cancelButtonCommand == null)
                {
                    _cancelButtonCommand = new CDtDelegateCommand(executeCancelButton, canExecuteCancelButton);
                }
                return _cancelButtonCommand;
            }
        }

        /// <summary>
        /// Decide CancelButton Command can Execute
        /// </summary>
        /// <param name="i_arg">Argument value of CanExecute function</param>
        /// <returns>Return value of CancelButton's CanExecute event</returns>
        private bool canExecuteCancelButton(object i_arg)
        {
            return true;
        }

        /// <summary>
        /// CancelButton command execute selector
        /// </summary>
        private void executeCancelButton()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                executeCancelButtonAction();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

         /// <summary>
        /// CancelButton command execute
        /// </summary>
        private void executeCancelButtonAction()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // Cancel never touches the user configuration, so any change made in the dialog is
                // dropped. The result is set before the close is raised, as in the OK action.
                DialogResult = false;

                // Close
                CDtDelegateCommand.RaiseExecuteCommand(CloseCommand, null);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion
    }
}
