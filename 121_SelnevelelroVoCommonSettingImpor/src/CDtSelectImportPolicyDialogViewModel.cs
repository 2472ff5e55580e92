using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;

namespace Selnevel.elroVo.Common.SettingImportExportLib
{
    /// <summary>
    /// Import process source Select dialog view model.
    /// </summary>
    internal class CDtSelectImportPolicyDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Same version upgrade status.
        /// </summary>
        private bool m_isSelectUpgrade;

        /// <summary>
        /// Import status.
        /// </summary>
        private bool m_isSelectImport;

        /// <summary>
        /// state of import process.
        /// </summary>
        private DtImportPolicy m_importPolicy;

        /// <summary>
        /// OK command.
        /// </summary>
        private RelayCommand m_okCommand;

        /// <summary>
        /// Cancel command.
        /// </summary>
        private RelayCommand m_cancelCommand;

        #region property
        /// <summary>
        /// Gets or sets the Update status on the same version.
        /// </summary>
        public bool IsSelectUpgrade
        {
            get { return this.m_isSelectUpgrade; }

            set
            {
                // Bound two-way to the Upgrade radio button. The radio group unchecks the other
                // button, so the view keeps the two flags opposite, not this setter.
                this.m_isSelectUpgrade = value;
                this.NotifyPropertyChanged("IsSelectUpgrade");
            }
        }

        /// <summary>
        /// Gets or sets the Import Status.
        /// </summary>
        public bool IsSelectImport
        {
            get { return this.m_isSelectImport; }

            set
            {
                this.m_isSelectImport = value;
                this.NotifyPropertyChanged("IsSelectImport");
            }
        }

        /// <summary>
        /// Gets or sets the state of the import process.
        /// </summary>
        public DtImportPolicy ImportPolicy
        {
            // Assigned only by OK. After Cancel it keeps its previous value, Upgrade by default,
            // so callers must check the dialog result before using it.
            get { return this.m_importPolicy; }

            set { this.m_importPolicy = value; }
        }
        #endregion

        #region "OK" command
        /// <summary>
        /// Perform action upon completion of OK button.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                // Created on first access, and the same command instance is returned afterwards.
                if (this.m_okCommand == null)
                {
                    this.m_okCommand = new RelayCommand(this.OKExecute);
                }

                return this.m_okCommand;
            }
        }

        /// <summary>
        /// Actions performed upon completion of the OK button.
        /// </summary>
        /// <param name="parameter">View to be closed.</param>
        private void OKExecute(object parameter)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                       System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                       "Argument1 = {0}",
                       new object[] { parameter });
                // The parameter is the dialog passed through CommandParameter. Anything that is
                // not a Window leaves the dialog open and the policy unchanged.
                var window = parameter as Window;
                if (window == null)
                {
                    return;
                }

                // Only IsSelectUpgrade is checked. Every other state, including both flags false,
                // yields Import.
                if (this.IsSelectUpgrade)
                {
                    this.ImportPolicy = DtImportPolicy.Upgrade;
                }
                else
                {
                    this.ImportPolicy = DtImportPolicy.Import;
                }

                // DialogResult can only be set on a window opened with ShowDialog; otherwise it
                // throws InvalidOperationException. True tells the caller that ImportPolicy holds
                // the choice.
                window.DialogResult = true;
                window.Close();
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region "Cancel" command
        /// <summary>
        /// Actions performed after the completion of the Cancel button.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (this.m_cancelCommand == null)
                {
                    this.m_cancelCommand = new RelayCommand(this.CancelExecute);
                }

                return this.m_cancelCommand;
            }
        }

        /// <summary>
        /// Actions performed after button cancel.
        /// </summary>
        /// <param name="parameter">View to be closed.</param>
        private void CancelExecute(object parameter)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                       System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                       "Argument1 = {0}",
                       new object[] { parameter });
                var window = parameter as Window;
                if (window == null)
                {
                    return;
                }

                // ShowDialog returns false, and ImportPolicy is left as it was.
                window.DialogResult = false;
                window.Close();
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region constructor, destructor

        /// <summary>
        /// Create a new instance of the <see cref="CDtSelectImportPolicyDialogViewModel"/> class.
        /// </summary>
        public CDtSelectImportPolicyDialogViewModel()
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                       System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Matches the XAML defaults with Upgrade checked. The field is set directly so
                // ImportPolicy reads Upgrade even before OK.
                this.IsSelectUpgrade = true;
                this.IsSelectImport = false;
                this.m_importPolicy = DtImportPolicy.Upgrade;
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
