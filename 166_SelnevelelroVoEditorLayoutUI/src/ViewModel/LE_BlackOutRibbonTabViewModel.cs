/*
 * Backs the ribbon tab shown in Blackout mode: it supplies the ribbon groups, the Apply Redactions
 * and Close commands, and the blackout color, and forwards each user action to the
 * BlackOutStatusViewModel owned by the LE_BlackOutMode given to the constructor. The constructor
 * stores that mode and its common status view model. RibbonTabResource must be assigned before
 * RibbonGroupList is first read, because the group list is built from the dictionary on first
 * access and then cached, as the two commands are. Failures are logged through LE_Defines and
 * reported as LE_Exception, tagged with CLASS_ID and a Method_ID value. Dispose only drops the
 * reference to the resource dictionary.
 */
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls.Ribbon;
using System.Windows;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// RibbonTab class for Blakout.
    /// </summary>
    public class LE_BlackOutRibbonTabViewModel : CDtViewModelBase, IDtRibbonTabViewModel, IDisposable
    {
        #region Constants

        /// <summary>
        /// ID of [Select Target] GroupBox of Edit tab for Blackout mode.
        /// </summary>
        public const string EDIT_BLACKOUT_SELECT_TARGET_GROUP = "BlackOut_EDIT_BLACKOUT_SELECT_TARGET_GROUP";

        /// <summary>
        /// ID of [Search] Button of Edit tab for Blackout mode.
        /// </summary>
        public const string EDIT_BLACKOUT_SEARCH = "BlackOut_EDIT_BLACKOUT_SEARCH";

        /// <summary>
        /// ID of [Select] Button of Edit tab for Blackout mode.
        /// </summary>
        public const string EDIT_BLACKOUT_SELECTALL = "BlackOut_EDIT_BLACKOUT_SELECTALL";

        /// <summary>
        /// ID of [Delete] Button of Edit tab for Blackout mode.
        /// </summary>
        public const string EDIT_BLACKOUT_DELETE = "BlackOut_EDIT_BLACKOUT_DELETE";

        /// <summary>
        /// ID of [Apply Redaction] GroupBox of Edit tab of Blackout mode.
        /// </summary>
        public const string EDIT_BLACKOUT_APPLY_GROUP = "BlackOut_EDIT_BLACKOUT_APPLY_GROUP";

        /// <summary>
        /// ID of [Apply Redaction] button of Edit tab for Blackout mode.
        /// </summary>
        public const string EDIT_BLACKOUT_APPLY = "BlackOut_EDIT_BLACKOUT_APPLY";

        /// <summary>
        /// ID of [Blackout color] button of Edit tab for Blackout mode.
        /// </summary>
        public const string EDIT_BLACKOUT_BOMCOLOR = "BlackOut_EDIT_BLACKOUT_BOMCOLOR";

        /// <summary>
        /// ID of [Close] Button of Close tab for Blackout mode.
        /// </summary>
        public const string CLOSE_BLACKOUT_CLOSE_BUTTON = "BlackOut_CLOSE_BLACKOUT_CLOSE_BUTTON";

        /// <summary>
        /// ID of [Close Mode] GroupBox of Close tab for Blackout mode.
        /// </summary>
        public const string CLOSE_BLACKOUT_CLOSE_GROUP = "BlackOut_CLOSE_BLACKOUT_CLOSE_GROUP";

        /// <summary>
        /// Small icon file path of [Select] Button.
        /// </summary>
        public const string BLACKOUT_SELECTALL_ICON_S = @"pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/select_all-s.png";

        /// <summary>
        /// Small icon file path of [Delete] button.
        /// </summary>
        public const string BLACKOUT_DELETE_ICON_S = @"pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/delete-s.png";

        /// <summary>
        /// Small icon file path of [Apply Redaction] Button.
        /// </summary>
        public const string BLACKOUT_APPLYBOM_ICON_S = @"pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/blot_apply-s.png";

        /// <summary>
        /// Large icon file path of [Apply Redaction] Button.
        /// </summary>
        public const string BLACKOUT_APPLYBOM_ICON_L = @"pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/blot_apply-l.png";

        /// <summary>
        /// Small icon file path of [Blackout Color] Button.
        /// </summary>
        public const string BLACKOUT_BOMCOLOR_ICON_S = @"pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/blot_color-s.png";

        /// <summary>
        /// Large icon file path of [Blackout Color] Button.
        /// </summary>
        public const string BLACKOUT_BOMCOLOR_ICON_L = @"pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/blot_color-l.png"; 

        #endregion


        #region Private Member Variable

        /// <summary>
        /// Class ID
        /// </summary>
        private const int CLASS_ID = 9;

        /// <summary>
        /// BlackOut mode class instance
        /// </summary>
        private LE_BlackOutMode blackOutMode;

        /// <summary>
        /// Dispose Check.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1811:AvoidUncalledPrivateCode")]
        private bool _disposed;

        /// <summary>
        /// Common status model
        /// </summary>
        private CDtCommonStatusViewModel commonStatusViewModel;

        /// <summary>
        /// ApplyRedactionsCommand
        /// </summary>
        private CDtIntegrateRelayCommand m_ApplyRedactionsCommand = null;

        /// <summary>
        /// Current Blackout Memeber
        /// </summary>
        private SolidColorBrush currentBlackoutColor;

        /// <summary>
        /// ID of Ribbon Tab
        /// </summary>
        private string m_ribbonTabID;

        /// <summary>
        /// Ribbon tab visibility
        /// </summary>
        private bool _isVisible;

        /// <summary>
        /// BlackOutModeModalTabCloseCommand
        /// </summary>
        private CDtIntegrateRelayCommand m_blackOutModeModalTabCloseCommand;


        #endregion


        #region Properties

        /// <summary>
        /// Blackout status view model
        /// </summary>
        public LE_BlackOutStatusViewModel BlackOutStatusViewModel
        {
            // Reads through to blackOutMode on every call rather than caching, so it always
            // reflects the mode's current status view model. The constructor rejects a null mode,
            // so this getter and all command code that depends on it can dereference blackOutMode.
            get { return blackOutMode.BlackOutStatusViewModel; }
        }

        /// <summary>
        /// Common view model
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_CommonViewModel CommonViewModel
        {
            get
            {
                try
                {
                    return blackOutMode.CommonViewModel;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    // Unlike the other handlers, this one passes a literal false instead of
                    // CommonViewModel.WorkPaneManager.IsOleOpen, because reading CommonViewModel
                    // here would re-enter the very getter that just failed.
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonViewModel,
                                           exception, false);
                }
            }
        }

        /// <summary>
        /// Common Status View Model
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                try
                {
                    // The constructor assigned this from blackOutMode.EditorParameter and refused
                    // a null value, so it is non-null for the lifetime of the instance.
                    return commonStatusViewModel;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    // The flag handed to LE_Exception is read from
                    // CommonViewModel.WorkPaneManager.IsOleOpen when the failure happens; the same
                    // pattern repeats in most handlers below.
                    LE_Exception layoutException = new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonStatusViewModel,
                                                                    exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                    return commonStatusViewModel;
                }
            }
        }

        /// <summary>
        /// Command when Apply Redactions button was pressed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand ApplyRedactionsCommand
        {
            get
            {
                try
                {
                    // The command is created on first read and the same instance is returned
                    // afterwards, so every binding to ApplyRedactionsCommand shares one object and
                    // one can-execute state.
                    if (m_ApplyRedactionsCommand == null)
                    {
                        // Execution goes to applyRedactionsCommandExecute and enablement to
                        // applyRedactionsCommandCanExecute; the common status view model is passed
                        // along with both delegates.
                        m_ApplyRedactionsCommand = new CDtIntegrateRelayCommand(arg => applyRedactionsCommandExecute(arg), arg => applyRedactionsCommandCanExecute(arg), CommonStatusViewModel);
                    }

                    return m_ApplyRedactionsCommand;
                }
                catch (LE_Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    exception.HandleException();
                    // If creating the command failed, the field is still null and null is what the
                    // binding receives.
                    return m_ApplyRedactionsCommand;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    LE_Exception layoutException = new LE_Exception(CLASS_ID, (int)Method_ID.get_ApplyRedactionsCommand,
                                                                    exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                    return m_ApplyRedactionsCommand;
                }
            }
        }

        /// <summary>
        /// Current Blackout color
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public SolidColorBrush CurrentBlackoutColor
        {
            get
            {
                try
                {
                    return currentBlackoutColor;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    LE_Exception layoutException = new LE_Exception(CLASS_ID,
                                                                    (int)Method_ID.get_CurrentBlackoutColor,
                                                                    exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                    // After handling, the original exception is rethrown with throw; so its stack
                    // trace is kept, whereas the RibbonTabID and CommonStatusViewModel getters
                    // return their field instead.
                    throw;
                }
                finally
                {
                }
            }

            set
            {
                // SolidColorBrush does not overload ==, so this is a reference test: assigning the
                // same brush object returns at once, but a new brush with an identical color still
                // continues. Because this return happens before the try, no change notification is
                // raised for null or identical input.
                if ((value == null) || (value == currentBlackoutColor))
                {
                    return;
                }
                // The previous brush is kept so the field can be put back if pushing the color to
                // the status view model fails.
                SolidColorBrush oldBrush = currentBlackoutColor;
                try
                {
                    currentBlackoutColor = value;
                    // Only the brush's Color is passed on, so BomColor in the status view model
                    // holds a Color value, not a reference to this brush.
                    BlackOutStatusViewModel.BomColor = currentBlackoutColor.Color;
                }
                catch (Exception exception)
                {
                    LE_Exception layoutException = new LE_Exception(CLASS_ID,
                                                               (int)Method_ID.set_CurrentBlackoutColor,
                                                               exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                    // Restores the old brush before rethrowing, so the field and BomColor are not
                    // left disagreeing after a failed assignment.
                    currentBlackoutColor = oldBrush;
                    throw;
                }
                finally
                {
                    // Runs on success and on failure, so after a rollback the view also rereads
                    // the restored brush instead of showing the rejected one.
                    NotifyPropertyChanged("CurrentBlackoutColor");
                }
            }
        }

        /// <summary>
        /// ID of Ribbon Tab
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string RibbonTabID
        {
            get
            {
                try
                {
                    return m_ribbonTabID;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    LE_Exception layoutException = new LE_Exception(CLASS_ID, (int)Method_ID.get_RibbonTabID,
                                                                    exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                    return m_ribbonTabID;
                }
            }

            set
            {
                try
                {
                    // Stores the ID without raising a change notification, so a binding sees a new
                    // value only when it reads the property again.
                    m_ribbonTabID = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception layoutException = new LE_Exception(CLASS_ID, (int)Method_ID.set_RibbonTabID, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                }
              
            }
        }

        /// <summary>
        /// Boolean flag for indicating Ribbon tab visibility.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsVisible
        {
            get
            {
                try
                {
                    // IsVisible raises no change notification either; unlike RibbonTabID, any
                    // failure in its accessors is rethrown as LE_Exception instead of being
                    // handled in place.
                    return _isVisible;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsVisible,
                                           exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }

            set
            {
                try
                {
                    _isVisible = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsVisible, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Collection object of RibbonGroup
        /// This is a collection of RibbonGroup added to RibbonTabContent. 
        /// Data linkage is done through DataBinding.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get
            {
                try
                {
                    // Built only once; after that, replacing RibbonTabResource does not rebuild
                    // the list, and only the setter below can swap it out.
                    if (_ribbonGroupList == null)
                    {
                        // Groups appear in this order: select target, apply, close. The as cast
                        // yields null for a key that is missing or holds a non-RibbonGroup, so the
                        // list can contain null entries. If RibbonTabResource itself is null, the
                        // indexer throws, the general handler below runs, and null is returned.
                        _ribbonGroupList = new ObservableCollection<RibbonGroup> {
                        RibbonTabResource[EDIT_BLACKOUT_SELECT_TARGET_GROUP] as RibbonGroup,
                        RibbonTabResource[EDIT_BLACKOUT_APPLY_GROUP] as RibbonGroup,
                        RibbonTabResource[CLOSE_BLACKOUT_CLOSE_GROUP] as RibbonGroup
                    };
                    }
                    return _ribbonGroupList;
                }

                catch (LE_Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    exception.HandleException();
                    // A failure during the first build leaves _ribbonGroupList null, so the
                    // binding gets null and the next read tries to build it again.
                    return _ribbonGroupList;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    LE_Exception layoutException = new LE_Exception(CLASS_ID, (int)Method_ID.get_RibbonGroupList,
                                                                    exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                    return _ribbonGroupList;
                }
            }

            set
            {
                try
                {
                    // Replacing the whole collection raises RibbonGroupList in the finally block,
                    // so a bound ribbon picks up the new groups; changes within the collection are
                    // reported by ObservableCollection itself.
                    _ribbonGroupList = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception layoutException = new LE_Exception(CLASS_ID, (int)Method_ID.set_RibbonGroupList, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                }
                finally
                {
                    NotifyPropertyChanged("RibbonGroupList");
                }
            }
        }

        /// <summary>
        /// ResourceDictionary with defined Ribbon Tab UI.
        /// This is dictionary of controls that is designed to be one Ribbon Tab,
        /// It is dynamically coupled to RibbonGroupList by Binding it to DataContext.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ResourceDictionary RibbonTabResource
        {
            get
            {
                try
                {
                    return _ribbonTabResource;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_RibbonTabResource,
                                           exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }

            set
            {
                try
                {
                    // No notification is raised here, and the dictionary is only consulted when
                    // RibbonGroupList is first built, so assigning it later affects nothing unless
                    // the list is still unbuilt.
                    _ribbonTabResource = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_RibbonTabResource, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="blackOutMode">BlackOut mode class instance</param>
        internal LE_BlackOutRibbonTabViewModel(LE_BlackOutMode blackOutMode)
        {
            try
            {
                // Both null cases are reported as an ArgumentNullException for blackOutMode. A
                // null EditorParameter raises NullReferenceException at this point instead, and
                // both kinds reach the general handler below, which wraps them.
                if (blackOutMode == null || blackOutMode.EditorParameter.CommonStatusViewModel == null)
                {
                    throw new ArgumentNullException("blackOutMode");
                }

                this.blackOutMode = blackOutMode;
                // The status view model is taken once at construction, so CommonStatusViewModel
                // keeps this reference even if EditorParameter later points to another one.
                this.commonStatusViewModel = blackOutMode.EditorParameter.CommonStatusViewModel;
            }
            catch (LE_Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                // LE_Exceptions raised while reading the mode's properties are logged and passed
                // on unchanged rather than wrapped a second time.
                throw;
            }
            catch (Exception e)
            {
                // The flag is false because blackOutMode may not be assigned yet, so
                // CommonViewModel cannot be read here.
                LE_Exception layoutException = new LE_Exception(CLASS_ID, (int)Method_ID.LE_BlackOutRibbonTabViewModel,
                                                                e, false);
                LE_Defines.LogErrorException(layoutException);
                throw layoutException;
            }
        }

        #endregion

        #region CreateRibbonGroup
        /// <summary>
        /// RiboonGroup
        /// </summary>
        private ObservableCollection<RibbonGroup> _ribbonGroupList;
        #endregion

        #region TabResource
        /// <summary>
        /// ResourceDictionary
        /// </summary>
        private ResourceDictionary _ribbonTabResource;
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Follows the usual dispose pattern: managed cleanup runs only on this explicit path.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">Dispose Check.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops: a second call finds _disposed set and
            // returns without touching anything.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Free the managed resource
                    if (RibbonTabResource != null)
                    {
                        // Only this reference is cleared; a RibbonGroupList that is already built
                        // and both cached commands stay in place. A list not built before this
                        // point can no longer be built, because the dictionary is now null.
                        this.RibbonTabResource = null;
                    }
                }
                // A flag indicating that the resource has been released
                _disposed = true;
            }
        }

        #endregion Dispose

        #region Command functions

        #region CommandFunctions ApplyRedactions

        /// <summary>
        /// Run when Apply button was pressed.
        /// </summary>
        /// <param name="parameter">Param value.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void applyRedactionsCommandExecute(object parameter)
        {
            try
            {
                // The flag is set before the dialog is shown and this class never clears it, so it
                // stays true even when the user cancels.
                BlackOutStatusViewModel.IsApplyButtonClicked = true;
                // Comparing with == true means only a result equal to true proceeds; any other
                // result skips the redaction entirely.
                if (BlackOutStatusViewModel.GetBlackoutDialogResult() == true)
                {
                    // Progress is prepared before the apply call, which is the order this method
                    // relies on.
                    BlackOutStatusViewModel.InitializeProgress();
                    BlackOutStatusViewModel.InvokeApplyRedactions();
                }
            }
            catch (LE_Exception e)
            {
                // LE_Exceptions are only logged here; HandleException is not called and nothing
                // propagates to the command caller.
                LE_Defines.LogErrorException(e);
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                LE_Exception layoutException = new LE_Exception(CLASS_ID,
                                                                (int)Method_ID.applyRedactionsCommandExecute,
                                                                exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                layoutException.HandleException();
            }

        }

        /// <summary>
        /// Check that Apply Redactions can execute.
        /// </summary>
        /// <param name="parameter">Param value.</param>
        /// <returns>True if Apply Redactions can execute.False if cannot execute.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool applyRedactionsCommandCanExecute(object parameter)
        {
            bool canExecute = false;
            try
            {
                // The button's enabled state mirrors HasBOMAllPage. If reading it throws,
                // canExecute keeps its initial false, so the button is disabled rather than the
                // error reaching the command system.
                canExecute = BlackOutStatusViewModel.HasBOMAllPage;
                return canExecute;
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                return canExecute;
            }
        }
        #endregion

        #region CommandFunctionsBlackOutModeModalTabClose
        /// <summary>
        /// BlackOut Mode Modal Tab Close Command.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand BlackOutModeModalTabCloseCommand
        {
            get
            {
                try
                {
                    if (m_blackOutModeModalTabCloseCommand == null)
                    {
                        // No can-execute delegate is supplied, so this class attaches no condition
                        // to closing; execution goes to blackOutModeModalTabCloseExecute.
                        m_blackOutModeModalTabCloseCommand =
                            new CDtIntegrateRelayCommand(arg => blackOutModeModalTabCloseExecute(arg) , null, CommonStatusViewModel);
                    }

                    return m_blackOutModeModalTabCloseCommand;
                }
                catch (LE_Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    exception.HandleException();
                    return m_blackOutModeModalTabCloseCommand;
                }
                catch (Exception exception)
                {
                    LE_Defines.LogErrorException(exception);
                    LE_Exception layoutException = new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutModeModalTabCloseCommand,
                                                                    exception, CommonViewModel.WorkPaneManager.IsOleOpen);
                    layoutException.HandleException();
                    return m_blackOutModeModalTabCloseCommand;
                }
            }
        }

        /// <summary>
        /// Function called when BlackOutModeModalTabCloseCommand executed
        /// </summary>
        /// <param name="parameter">Parameter</param>
        private void blackOutModeModalTabCloseExecute(object parameter)
        {
            try
            {
                // Closing the mode is handed entirely to the status view model; this class keeps
                // no state of its own about it.
                BlackOutStatusViewModel.CloseBlackOutMode();
            }
            catch (LE_Exception le)
            {
                LE_Defines.LogErrorException(le);
            }
            catch (Exception exception)
            {
                LE_Defines.LogErrorException(exception);
                // Unlike applyRedactionsCommandExecute, errors other than LE_Exception are wrapped
                // and rethrown to whoever invoked the command, while LE_Exceptions are logged and
                // swallowed.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.blackOutModeModalTabCloseExecute, exception, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        #endregion

        #endregion Command functions

        /// <summary>
        /// Method ID for catch block of exception
        /// </summary>
        private enum Method_ID
        {
            /// <summary>
            /// Values are implicit and count from zero in declaration order, and each is passed as
            /// an int with CLASS_ID 9. For example, set_CurrentBlackoutColor is 17 and
            /// get_CurrentBlackoutColor is 19. Inserting or reordering members changes the codes of
            /// every member after that point, whereas adding new ones at the end keeps the existing
            /// codes.
            /// </summary>
            get_CommonViewModel,
            get_CommonStatusViewModel,
            get_ApplyRedactionsCommand,
            get_RibbonTabID,
            set_RibbonTabID,
            get_IsVisible,
            set_IsVisible,
            get_RibbonGroupList,
            set_RibbonGroupList,
            get_RibbonTabResource,
            set_RibbonTabResource,
            LE_BlackOutRibbonTabViewModel,
            Dispose,
            applyRedactionsCommandExecute,
            get_BlackOutModeModalTabCloseCommand,
            blackOutModeModalTabCloseExecute,
            get_OnBlackoutColorLoadedCommand,
            set_CurrentBlackoutColor,
            applyRedactionsCommandCanExecute,
            get_CurrentBlackoutColor
        }
    }
}
