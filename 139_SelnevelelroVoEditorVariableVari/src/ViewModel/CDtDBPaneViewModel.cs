/*
 * Backs a database pane: it keeps the variable editor's shared status view model, the database
 * setting dialog view model taken from it, and a loaded flag for the view to bind to. The
 * constructor copies the dialog view model through its property, so the loaded flag is raised as a
 * side effect of that assignment. The focus command pushes the shared edit status into
 * object-selection mode. The refresh command re-renders a ListView passed as its parameter.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using System.Windows.Controls;


namespace  Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// The ViewModel for DBPane
    /// </summary>
    public class CDtDBPaneViewModel : CDtViewModelBase
    {
        #region Privates Fields

        /// <summary>
        /// Shared status object supplied by the constructor; the focus command reads its
        /// EditStatusViewModel without a null check, so it must be set before that command runs.
        /// </summary>
        private CDtVariableStatusViewModel _variableStatusViewModel;
        private CDtDBSettingDialogViewModel _dbSettingDialogViewModel;

        /// <summary>
        /// Becomes true whenever a non-null setting dialog view model is assigned; only the
        /// constructor sets it to false, and it does so before that assignment.
        /// </summary>
        private bool _isDBLoaded;

        private CDtIntegrateRelayCommand _addFieldCommand;
        private CDtIntegrateRelayCommand _gotKeyboardFocusCommand;
        private ICommand _reflashListViewItemCommand;

        #endregion   Privates Fields

        #region Publics Propertys
        /// <summary>
        /// VariableStatusViewModel
        /// </summary>
        public CDtVariableStatusViewModel VariableStatusViewModel
        {
            get
            {
                return _variableStatusViewModel;
            }
            set
            {
                _variableStatusViewModel = value;
                NotifyPropertyChanged("VariableStatusViewModel");
            }
        }

        /// <summary>
        /// DBSettingDialogViewModel
        /// </summary>
        public CDtDBSettingDialogViewModel DBSettingDialogViewModel
        {
            get
            {
                return _dbSettingDialogViewModel;
            }
            set
            {
                _dbSettingDialogViewModel = value;
                // Only a non-null value raises the loaded flag; assigning null leaves IsDBLoaded
                // as it was rather than dropping it back to false.
                if (_dbSettingDialogViewModel != null)
                {
                    IsDBLoaded = true;
                }
                NotifyPropertyChanged("DBSettingDialogViewModel");
            }
        }

        /// <summary>
        /// IsDBLoaded
        /// </summary>
        public bool IsDBLoaded
        {
            get
            {
                return _isDBLoaded;
            }
            set
            {
                _isDBLoaded = value;
                NotifyPropertyChanged("IsDBLoaded");
            }
        }

        /// <summary>
        /// Add field command
        /// </summary>
        public ICommand AddFieldCommand
        {
            get
            {
                return _addFieldCommand;
            }
            // The value is kept only if it is a CDtIntegrateRelayCommand; any other ICommand
            // becomes null through the as cast. No change notification is raised, so a view
            // already bound will not pick up a later assignment.
            set
            {
                //Command
                _addFieldCommand = value as CDtIntegrateRelayCommand;                
            }
        }

        /// <summary>
        /// GotKeyboardFocus
        /// </summary>
        public ICommand GotKeyboardFocusCommand
        {
            get
            {
                // Created on first read and reused afterwards; the command parameter is ignored.
                if (_gotKeyboardFocusCommand == null)
                {
                    _gotKeyboardFocusCommand = new CDtIntegrateRelayCommand((param) => gotKeyboardFocusExecute(), false);
                }
                return _gotKeyboardFocusCommand;
            }
        }

        private void gotKeyboardFocusExecute()
        {
            try
            {
                //Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // to select object mode
                if (_variableStatusViewModel.EditStatusViewModel.OperationMode != DtOperationModes.SelectObject)
                {
                    // Writes the mode only when it differs, so focusing the pane while already in
                    // SelectObject leaves the status untouched.
                    _variableStatusViewModel.EditStatusViewModel.OperationMode = DtOperationModes.SelectObject;
                }
            }
            finally
            {
                // Logging the end inside finally records it even if reading the status throws.
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion  Publics Propertys

        #region Commands
        /// <summary>
        /// ReflashListViewItem
        /// </summary>
        /// <remarks>
        /// 初始設定の読み込み時に、ListView#0にすでに項目がある場合、
        /// xaml内でのItemContainerGenerator.ItemsChanged.イベント内での読み込みでは、
        /// 項目にListView#1のリソースからのスタイルの適用ができなかったため利用している
        /// </remarks>
        public ICommand ReflashListViewItemCommand
        {
            get
            {
                if (_reflashListViewItemCommand == null)
                {
                    _reflashListViewItemCommand = new CDtIntegrateRelayCommand(reflashListViewItemExecute, false);
                }
                return _reflashListViewItemCommand;
            }
        }

        /// <summary>
        /// ReflashListViewItemCommand内で利用します
        /// 
        /// 初期設定読み込み時に、ListViewにItemがあると
        /// ItemContainerGenerator内で、再描画イベント処理を書いても値の描画がされないので
        /// ICommand内で再描画されるようにしている
        /// </summary>
        /// <param name="parameter"></param>
        private void reflashListViewItemExecute(object parameter)
        {
            ListView listView = parameter as ListView;
            // A null or non-ListView parameter makes the command do nothing.
            if(listView != null)
            {
                // Refresh rebuilds the items view, so item styles and displayed values are applied
                // again.
                listView.Items.Refresh();
            }
        }
          
        #endregion Commands

        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtDBPaneViewModel(CDtVariableStatusViewModel i_variableStatusViewModel)
        {
            try
            {
                //Log
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_variableStatusViewModel);

                // With a null argument the object keeps its defaults: no status view model, no
                // dialog view model and IsDBLoaded false.
                if (i_variableStatusViewModel == null)
                {
                    return;
                }
                // Cleared before the dialog view model is assigned below, because that property
                // setter may set it to true.
                _isDBLoaded = false;

                _variableStatusViewModel = i_variableStatusViewModel;
                // Assigned through the property rather than the field, so the setter raises
                // IsDBLoaded when the status holds a dialog view model and notifies both
                // properties.
                DBSettingDialogViewModel = _variableStatusViewModel.DBSettingDialogViewModel;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructor and Destructor
    }
}
