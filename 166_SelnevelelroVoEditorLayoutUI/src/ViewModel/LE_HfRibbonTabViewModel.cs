/*
 * Backs a ribbon tab shown while an LE_HfSettings session is active. It builds the tab's two
 * ribbon groups from a resource dictionary set by the host, tracks which Hf operation the user
 * picks in a combo box, and maps that pick to a CDtHFOperation on the session's status view model.
 * The combo box is captured by a Loaded command and its shown item is remembered by a GotFocus
 * command. A new selection comes in through CurrentHfOperationStackPanel, whose setter resolves a
 * display string and assigns CurrentHfOperation, which in turn calls SetHFOperation. The close
 * command saves the settings and asks the editor's UI utility to return from the mode.
 */
namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using Selnevel.elroVo.CommonUI.Controls.Ribbon;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using Selnevel.elroVo.Editor.Integrate.CommonUI;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    /// <summary>
    /// Implements IDtRibbonTabViewModel so the host ribbon can read RibbonTabID, IsVisible,
    /// RibbonTabResource and RibbonGroupList; most members log an error and either rethrow it as
    /// LE_Exception or show it through HandleException and carry on.
    /// </summary>
    public class LE_HfRibbonTabViewModel : CDtViewModelBase, IDtRibbonTabViewModel, IDisposable
    {
        #region  Const Field

        public const string CLOSE_HF_SETTINGS_BUTTON = "HFSettings_CLOSE_HF_SETTINGS_BUTTON";
        /// <summary>
        /// Used as a key into RibbonTabResource by the RibbonGroupList getter, together with
        /// TOOL_RIBBONTAB_HFOPERATIONS_GROUP.
        /// </summary>
        public const string CLOSE_HF_SETTINGS_GROUP = "HFSettings_CLOSE_HF_SETTINGS_GROUP";

        public const string TOOL_RIBBONTAB_HFOPERATIONS_MENU = "HFSettings_TOOL_RIBBONTAB_HFOPERATIONS_MENU";
        public const string TOOL_RIBBONTAB_HFOPERATIONS_GROUP = "HFSettings_TOOL_RIBBONTAB_HFOPERATIONS_GROUP";
        /// <summary>
        /// Pack URI prefix for images in this assembly; the icon constants below are complete pack
        /// URIs and do not build on it.
        /// </summary>
        public const string OLE_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/";
        public const string HF_DELETE_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/outside_delete-s.png";
        public const string HF_RETAIN_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/outside_keep-s.png";
        public const string HF_NOHF_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/outside_nosetting-s.png";

        public const string HF_MODALCLOSE_ICON_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png";
        public const string HF_MODALCLOSE_ICON_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-l.png";

        #endregion Const Field

        #region Fields

        /// <summary>
        /// Passed with a Method_ID value to each LE_Exception this class creates, so a reported
        /// error carries both a class code and a member code.
        /// </summary>
        private const int CLASS_ID = 17;

        /// <summary>
        /// Defines the method IDs.
        /// </summary>
        private enum Method_ID
        {
            /// <summary>
            /// Each value is cast to int and passed as the member code to LE_Exception; renumbering
            /// an entry changes the code reported for that member.
            /// </summary>
            Dispose = 0,
            get_HfTabCloseCommand = 1,
            get_OnHfOperationsGotFocusCommand = 2,
            get_OnHfOperationsLoadedCommand = 3,
            get_RibbonGroupList = 4,
            hfSettingsCloseExecute = 5,
            LE_HfRibbonTabViewModel = 6,
            onHfOperationsGotFocusExecute = 7,
            onHfOperationsLoadedExecute = 8,
            set_RibbonGroupList = 9,
            SetHFOperation = 10,
            set_HfStatusViewModel = 11,
            get_CommonStatusViewModel = 12,
            set_CommonStatusViewModel = 13,
            get_IsHfOperationsDropDownOpen = 14,
            set_IsHfOperationsDropDownOpen = 15,
            get_PrevHfOperationStackPanel = 16,
            set_PrevHfOperationStackPanel = 17,
            get_CurrentHfOperation = 18,
            set_CurrentHfOperation = 19,
            get_CurrentHfOperationStackPanel = 20,
            set_CurrentHfOperationStackPanel = 21,
            get_RibbonTabID = 22,
            set_RibbonTabID = 23,
            get_IsVisible = 24,
            set_IsVisible = 25,
            get_RibbonTabResource = 26,
            set_RibbonTabResource = 27,
        }
        /// <summary>
        /// Evaluated once per instance by reflection while the constructor runs, so it holds this
        /// class's name; it is prefixed to member names in the LogFunctionStart and LogFunctionEnd
        /// calls.
        /// </summary>
        private readonly string DeclaringTypeString = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        #region Dispose

        /// <summary>
        /// Disposed Flag
        /// </summary>
        private bool _disposed = false;

        #endregion

        #region Hf Modal System Var

        /// <summary>
        /// Owning settings session from the constructor; source of HfStatusViewModel,
        /// HFOperationString, HfWorkPaneViewModel and EditorParameter.
        /// </summary>
        LE_HfSettings hfSettings;
        /// <summary>
        /// Null until onHfOperationsLoadedExecute runs with the combo box as parameter, and null
        /// again after Dispose.
        /// </summary>
        ComboBox hfOperationsCombobox;
        #endregion

        #region Common Member Var

        CDtCommonStatusViewModel commonStatusViewModel;
        /// <summary>
        /// Backs IsHfOperationsDropDownOpen, whose setter raises change notification for the view.
        /// </summary>
        bool isHfOperationsDropDownOpen = false;

        #endregion Common Member Var

        #region Hf Operation TextBlock

        /// <summary>
        /// Display string of the chosen operation; SetHFOperation compares it against the entries
        /// of hfSettings.HFOperationString.
        /// </summary>
        string currentHfOperation;
        /// <summary>
        /// Item that was shown in the combo box when it got focus; the CurrentHfOperationStackPanel
        /// setter falls back to it if applying a new selection throws.
        /// </summary>
        StackPanel prevHfOperationStackPanel;
        /// <summary>
        /// Selected item of the combo box; changing it is what drives CurrentHfOperation and
        /// SetHFOperation.
        /// </summary>
        StackPanel currentHfOperationStackPanel;

        #endregion Hf Operation TextBlock

        #region  Tool Tab Member Var

        private string m_ribbonTabID;
        private bool _isVisible = false;

        /// <summary>
        /// Built lazily by the RibbonGroupList getter from RibbonTabResource, then kept until
        /// replaced through the setter.
        /// </summary>
        private ObservableCollection<RibbonGroup> _ribbonGroupList;

        /// <summary>
        /// Must be set by the host before RibbonGroupList is first read; while it is null that
        /// getter reports an error and returns null.
        /// </summary>
        private ResourceDictionary _ribbonTabResource = null;

        #endregion End Toot Tab Member Var

        #region Hf Modal Tab Custom Command

        #region HF

        /// <summary>
        /// Each command is created on the first read of its property and cached here for later
        /// reads.
        /// </summary>
        private CDtIntegrateRelayCommand m_onHfOperationsLoadedCommand;
        private CDtIntegrateRelayCommand m_onHfOperationsGotFocusCommand;

        private CDtIntegrateRelayCommand m_hfTabCloseCommand;

        #endregion

        #endregion Hf Modal Tab Custom Command

        #endregion Fields

        #region Properties

        #region Hf Modal System Properties
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_HfStatusViewModel HfStatusViewModel
        {
            get
            {
                try
                {
                    // There is no backing field, so each read goes through hfSettings; a null
                    // hfSettings ends in an LE_Exception.
                    return hfSettings.HfStatusViewModel;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HfStatusViewModel, ex, true);
                }
            }
        }

        /// <summary>
        /// Read-only to callers; only onHfOperationsLoadedExecute and Dispose change the field.
        /// </summary>
        public ComboBox HfOperationsCombobox
        {
            get
            {
                return hfOperationsCombobox;
            }
        }

        #endregion Hf Modal System Properties

        #region Common Properties

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                try
                {
                    return commonStatusViewModel;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonStatusViewModel, ex, true);
                }
            }
            set
            {
                try
                {
                    // Set by the constructor before any command exists, because each command
                    // getter passes this value to CDtIntegrateRelayCommand.
                    commonStatusViewModel = value;

                    NotifyPropertyChanged("CommonStatusViewModel");
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CommonStatusViewModel, ex, true);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsHfOperationsDropDownOpen
        {
            get
            {
                try
                {
                    return this.isHfOperationsDropDownOpen;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsHfOperationsDropDownOpen, ex, true);
                }
            }
            set
            {
                try
                {
                    isHfOperationsDropDownOpen = value;

                    NotifyPropertyChanged("IsHfOperationsDropDownOpen");
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsHfOperationsDropDownOpen, ex, true);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string CurrentHfOperation
        {
            get
            {
                try
                {
                    return currentHfOperation;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CurrentHfOperation, ex, true);
                }
            }
            set
            {
                // Null and unchanged values are ignored, so SetHFOperation runs only on a real
                // change; assigning the same string twice applies it once, and no PropertyChanged
                // is raised for this property.
                if (value != null && value != currentHfOperation)
                {
                    try
                    {
                        currentHfOperation = value;
                        // Must come after the field is stored, because SetHFOperation reads
                        // currentHfOperation.
                        SetHFOperation();
                    }
                    catch (Exception ex)
                    {
                        LE_Defines.LogErrorException(ex);
                        throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CurrentHfOperation, ex, true);
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public StackPanel PrevHfOperationStackPanel
        {
            get
            {
                try
                {
                    return prevHfOperationStackPanel;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_PrevHfOperationStackPanel, ex, true);
                }
            }
            set
            {
                try
                {
                    // Stored without change notification; the CurrentHfOperationStackPanel setter
                    // reads it back only in its failure path.
                    prevHfOperationStackPanel = value;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_PrevHfOperationStackPanel, ex, true);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public StackPanel CurrentHfOperationStackPanel
        {
            get 
            {
                try
                {
                    // Reading the property has a side effect: it looks up a string resource keyed
                    // by the panel's Name (the setter uses Uid) and assigns CurrentHfOperation,
                    // which runs SetHFOperation if the string is non-null and differs from the
                    // current one.
                    if (currentHfOperationStackPanel != null)
                    {
                        // TryFindResource returns null for a missing key and the as cast yields
                        // null for a non-string resource; either way the CurrentHfOperation setter
                        // then does nothing.
                        CurrentHfOperation = Application.Current.TryFindResource(currentHfOperationStackPanel.Name) as String;
                    }

                    return currentHfOperationStackPanel;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CurrentHfOperationStackPanel, ex, true);
                }
            }
            set 
            {
                // Null or the same panel is ignored, so no lookup or notification happens when a
                // binding writes back the value it already holds.
                if(value != null && value != currentHfOperationStackPanel)
                {
                    try
                    {
                        // Stored before the lookup, so if the lookup or SetHFOperation throws, the
                        // catch block has to restore the earlier panel.
                        currentHfOperationStackPanel = value;
                        // The panel's Uid is the resource key; the string found flows into
                        // CurrentHfOperation and from there into SetHFOperation and the work pane.
                        CurrentHfOperation = Application.Current.TryFindResource(currentHfOperationStackPanel.Uid) as String;
                    }
                    catch (Exception ex)
                    {
                        // Falls back to the panel captured when the combo box got focus, then
                        // rethrows as LE_Exception.
                        currentHfOperationStackPanel = PrevHfOperationStackPanel;
                        LE_Defines.LogErrorException(ex);
                        throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CurrentHfOperationStackPanel, ex, true);
                    }
                    finally
                    {
                        // Raised in finally so the view re-reads the property after a success and
                        // after a fallback; that read also runs the getter's lookup.
                        NotifyPropertyChanged("CurrentHfOperationStackPanel");
                    }
                }
            }
        }
        #endregion Common Properties

        #region Ribbon Tab Properties

        /// <summary>
        /// Gets or sets the RibbonTabID.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string RibbonTabID
        {
            get
            {
                try
                {
                    return this.m_ribbonTabID;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_RibbonTabID, ex, true);
                }
            }
            set
            {
                try
                {
                    // Plain store with no change notification; the host reads it as the tab's
                    // identifier.
                    this.m_ribbonTabID = value;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_RibbonTabID, ex, true);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsVisible
        {
            get
            {
                try
                {
                    return this._isVisible;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsVisible, ex, true);
                }
            }
            set
            {
                try
                {
                    // Stored without PropertyChanged, unlike CommonStatusViewModel and
                    // IsHfOperationsDropDownOpen.
                    this._isVisible = value;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsVisible, ex, true);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get
            {
                try
                {
                    // Built once on first read, in order: operations group, then close group. A
                    // key missing from RibbonTabResource, or one that is not a RibbonGroup, gives
                    // a null entry instead of an exception.
                    if (this._ribbonGroupList == null)
                    {
                        this._ribbonGroupList = new ObservableCollection<RibbonGroup>()
                        {
                            this.RibbonTabResource[TOOL_RIBBONTAB_HFOPERATIONS_GROUP] as RibbonGroup,
                            this.RibbonTabResource[CLOSE_HF_SETTINGS_GROUP] as RibbonGroup
                        };
                    }
                    return this._ribbonGroupList;
                }
                catch (Exception ex)
                {
                    // Errors here are shown to the user, not thrown, and the getter returns the
                    // stored field, which is still null if building failed.
                    LE_Defines.LogErrorException(ex);
                    // do not throw exception, show error message to user
                    LE_Exception cdte = new LE_Exception(CLASS_ID, (int)Method_ID.get_RibbonGroupList, ex, true);
                    cdte.HandleException();

                    return this._ribbonGroupList;
                }
            }
            set
            {
                try
                {
                    // Assigning null makes the next read rebuild the list from RibbonTabResource.
                    this._ribbonGroupList = value;

                    NotifyPropertyChanged("RibbonGroupList");
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    // do not throw exception, show error message to user
                    LE_Exception cdte = new LE_Exception(CLASS_ID, (int)Method_ID.set_RibbonGroupList, ex, true);
                    cdte.HandleException();
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ResourceDictionary RibbonTabResource
        {
            get
            {
                try
                {
                    return this._ribbonTabResource;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_RibbonTabResource, ex, true);
                }
            }
            set
            {
                try
                {
                    // Changing the dictionary after RibbonGroupList was first read does not
                    // rebuild the groups; the list must also be set to null for the new resources
                    // to be used.
                    this._ribbonTabResource = value;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_RibbonTabResource, ex, true);
                }
            }
        }
        #endregion Ribbon Tab Properties

        #endregion Properties

        #region Contructors
        internal LE_HfRibbonTabViewModel(LE_HfSettings hfSettings)
        {
            try
            {
                // A null hfSettings makes the next line throw, which is wrapped in LE_Exception,
                // so the object is never created without a session.
                this.hfSettings = hfSettings;
                // Uses the property setter, so PropertyChanged is raised during construction.
                CommonStatusViewModel = hfSettings.EditorParameter.CommonStatusViewModel;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_HfRibbonTabViewModel, ex, true);
            }
            finally
            {

            }
        }
        #endregion Contructors

        #region Dispose

        /// <summary>
        /// Implementation of the class allowing the using scope idiom.
        /// </summary>
        public void Dispose()
        {
            // Disposing a second time has no effect because Dispose(bool) checks _disposed.
            this.Dispose(true);

            // This object will be cleaned up by the Dispose method
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing twice.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by the LE_HfRibbonTabViewModel.
        /// </summary>
        /// <param name="disposing">When true, releases the managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            //
            // Check to see if Dispose has already been called.
            //
            if (!_disposed)
            {
                // Only drops references to the resource dictionary and the combo box; the
                // commands, hfSettings and the group list are kept.
                if (disposing)
                {
                    //
                    // Dispose managed resources.
                    //
                    if (this.RibbonTabResource != null)
                    {
                        // Goes through the property setter, which raises no notification.
                        this.RibbonTabResource = null;
                    }
                    if (this.hfOperationsCombobox != null)
                    {
                        this.hfOperationsCombobox = null;
                    }
                }

                // Set whether disposing is true or false, so any later call returns at once.
                _disposed = true;
            }
        }

        #endregion Dispose

        #region Private Function


        /// <summary>
        /// Maps the display string to an enum by comparing it with hfSettings.HFOperationString
        /// indexed by enum value. If it equals the entry at (int)CDtHFOperation.DeleteHF the result
        /// is DeleteHF, if it equals the RetainHF entry the result is RetainHF, and any other
        /// string, including an unknown one, gives NoHF. currentHfOperation is non-null here
        /// because the only caller, the CurrentHfOperation setter, rejects null.
        /// </summary>
        private void SetHFOperation()
        {
            try
            {
                if (currentHfOperation.Equals(hfSettings.HFOperationString[(int)CDtHFOperation.DeleteHF]))
                {
                    HfStatusViewModel.HfOperation = CDtHFOperation.DeleteHF;
                }
                else if (currentHfOperation.Equals(hfSettings.HFOperationString[(int)CDtHFOperation.RetainHF]))
                {
                    HfStatusViewModel.HfOperation = CDtHFOperation.RetainHF;
                }
                else
                {
                    HfStatusViewModel.HfOperation = CDtHFOperation.NoHF;
                }

                // Runs after every change of operation, NoHF included, so the work pane view model
                // reinitializes its Hf rect to the new HfOperation.
                hfSettings.HfWorkPaneViewModel.ReinitializeHfRect();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetHFOperation, ex, true);
            }
            finally
            {

            }
        }

        #endregion Private Function

        #region Hf Modal Tab Custom Command

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand OnHfOperationsLoadedCommand
        {
            get
            {
                try
                {
                    // Entry and exit of this getter are logged under the class name plus the
                    // getter's own method name.
                    LE_Defines.LogFunctionStart(DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                    if (m_onHfOperationsLoadedCommand == null)
                    {
                        // No can-execute delegate is passed, so the command is not gated; the
                        // status view model from the constructor goes with it.
                        m_onHfOperationsLoadedCommand = new CDtIntegrateRelayCommand(onHfOperationsLoadedExecute,
                                                                                    null, CommonStatusViewModel, false);
                    }
                    return m_onHfOperationsLoadedCommand;
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user, not thrown; the cached field is returned,
                    // which is null if creation failed.
                    LE_Defines.LogErrorException(ex);
                    // do not throw exception, show error message to user
                    LE_Exception cdte = new LE_Exception(CLASS_ID, (int)Method_ID.get_OnHfOperationsLoadedCommand, ex, true);
                    cdte.HandleException();

                    return m_onHfOperationsLoadedCommand;
                }
                finally
                {
                    LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand OnHfOperationsGotFocusCommand
        {
            get
            {
                try
                {
                    // Created on first read and cached, the same way as
                    // OnHfOperationsLoadedCommand.
                    if (m_onHfOperationsGotFocusCommand == null)
                    {
                        m_onHfOperationsGotFocusCommand = new CDtIntegrateRelayCommand(onHfOperationsGotFocusExecute,
                                                                                    null, CommonStatusViewModel, false);
                    }
                    return m_onHfOperationsGotFocusCommand;

                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    // do not throw exception, show error message to user
                    LE_Exception cdte = new LE_Exception(CLASS_ID, (int)Method_ID.get_OnHfOperationsGotFocusCommand, ex, true);
                    cdte.HandleException();

                    return m_onHfOperationsLoadedCommand;

                }
                finally
                {
                    LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
                }

            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void onHfOperationsGotFocusExecute(object parameter)
        {
            try
            {
                // Expects the ComboBox as command parameter; any other parameter makes cb null,
                // and the resulting exception is shown to the user rather than thrown.
                ComboBox cb = parameter as ComboBox;
                // Takes the item shown before the user changes it, so the
                // CurrentHfOperationStackPanel setter can fall back to it on failure.
                PrevHfOperationStackPanel = cb.SelectionBoxItem as StackPanel;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // do not throw exception, show error message to user
                LE_Exception cdte = new LE_Exception(CLASS_ID, (int)Method_ID.onHfOperationsGotFocusExecute, ex, true);
                cdte.HandleException();
            }
            finally
            {

            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void onHfOperationsLoadedExecute(object parameter)
        {
            try
            {
                // Stores the combo box so HfOperationsCombobox can expose it; the null check below
                // also runs the CurrentHfOperationStackPanel getter and its lookup.
                hfOperationsCombobox = parameter as ComboBox;
                if (CurrentHfOperationStackPanel == null)
                {
                    // When nothing is selected yet, selects the item at the index equal to
                    // (int)CDtHFOperation.DeleteHF, which requires the combo box items to be in
                    // the enum's order.
                    HfOperationsCombobox.SelectedItem = HfOperationsCombobox.Items[(int)CDtHFOperation.DeleteHF] as StackPanel;
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // do not throw exception, show error message to user
                LE_Exception cdte = new LE_Exception(CLASS_ID, (int)Method_ID.onHfOperationsLoadedExecute, ex, true);
                cdte.HandleException();
            }
            finally
            {

            }
        }



        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand HfTabCloseCommand
        {
            get
            {
                try
                {

                    if (m_hfTabCloseCommand == null)
                    {
                        // Unlike the other two commands, this one gets a can-execute delegate,
                        // canCloseHfSettingsModalTabExecute.
                        m_hfTabCloseCommand = new CDtIntegrateRelayCommand(hfSettingsCloseExecute,
                                                                           canCloseHfSettingsModalTabExecute,
                                                                           CommonStatusViewModel);
                    }
                    return m_hfTabCloseCommand;

                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    // do not throw exception, show error message to user
                    LE_Exception cdte = new LE_Exception(CLASS_ID, (int)Method_ID.get_HfTabCloseCommand, ex, true);
                    cdte.HandleException();

                    return m_hfTabCloseCommand;

                }
            }
        }



        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void hfSettingsCloseExecute(object parameter)
        {
            try
            {
                // Saves first, then leaves the mode; if SaveHfSettings throws, ReturnMode is not
                // called and the error is shown instead.
                HfStatusViewModel.SaveHfSettings();
                hfSettings.EditorParameter.UiUtility.ReturnMode();
            }
            catch (LE_Exception ex)
            {
                // An LE_Exception already carries its class and member codes, so it is shown as it
                // is instead of being wrapped a second time.
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // do not throw exception, show error message to user
                LE_Exception cdte = new LE_Exception(CLASS_ID, (int)Method_ID.hfSettingsCloseExecute, ex, true);
                cdte.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Always returns true, so the close command is never disabled.
        /// </summary>
        private bool canCloseHfSettingsModalTabExecute(object parameter)
        {
            return true;
        }

        #endregion Hf Modal Tab Custom Command
    }
}
