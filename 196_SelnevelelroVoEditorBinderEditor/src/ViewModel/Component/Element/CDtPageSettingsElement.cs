/*
 * Keeps the bindable state of a binder editor's page settings in step with the document: two
 * header/footer on/off toggles, four header/footer selectors, a stamp selector and a header/footer
 * custom settings selector. InitializeData subscribes to the status view model and does one full
 * refresh once InitializeStatus carries InitializeConflictCompleted. Update turns document change
 * notices into lists of changed attributes and alternative kinds. updatePageSettings then rebuilds
 * item lists, selections, enabled states, the custom settings list and the image path cleanup, in
 * that order. User actions arrive through relay commands that call the print or page settings
 * processor and show a message on failure. Two fields are shared across these paths:
 * m_updatingCount disables every command while it is nonzero, and m_isChangingHeaderFooterSettings
 * marks header/footer edits for the custom settings refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Processor;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    /// <summary>
    /// Page settings element class.
    /// </summary>
    public class CDtPageSettingsElement
    {
        #region Defines

        /// <summary>Log class name.</summary>
        private const string LOG_CLASS_NAME = "CDtPageSettingsElement";

        #endregion

        #region Members

        /// <summary>Binder editor status view model.</summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>Page header / footer flag.</summary>
        private CDtToggleButtonControlData _printPgaeHeaderFooter;

        /// <summary>Print page header item.</summary>
        private CDtSelectableControlData<CDtHeaderFooterItemData> _printPgaeHeaderItem;

        /// <summary>Print page footer item.</summary>
        private CDtSelectableControlData<CDtHeaderFooterItemData> _printPgaeFooterItem;

        /// <summary>Manuscript page header / footer flag.</summary>
        private CDtToggleButtonControlData _manuscriptPgaeHeaderFooter;

        /// <summary>Print manuscript page header item.</summary>
        private CDtSelectableControlData<CDtHeaderFooterItemData> _manuscriptPgaeHeaderItem;

        /// <summary>Print manuscript page footer item.</summary>
        private CDtSelectableControlData<CDtHeaderFooterItemData> _manuscriptPgaeFooterItem;

        /// <summary>Stamp item.</summary>
        private CDtSelectableControlData<CDtStampItemData> _stampList;

        /// <summary>Header footer settings item.</summary>
        private CDtSelectableControlData<CDtHeaderFooterCustomSettingsItemData> _headerFooterCustomSettingsItem;

        /// <summary>Page settings processor.</summary>
        private CDtPageSettingsProcessor _pageSettingsProcessor;

        /// <summary>Print settings processor.</summary>
        private CDtPrintSettingsProcessor _printSettingsProcessor;

        /// <summary>Command that changed page settings.</summary>
        private CDtIntegrateRelayCommand m_changedPageSettingsCommand;

        /// <summary>Command that changed page settings of check box.</summary>
        private CDtIntegrateRelayCommand m_changedCheckBoxPageSettingsCommand;

        /// <summary>Command that display setting detail of header / footer.</summary>
        private CDtIntegrateRelayCommand m_settingDatialPageHeaderFooterCommand;

        /// <summary>Command that display setting detail of header / footer.</summary>
        private CDtIntegrateRelayCommand m_settingDatialManuscriptHeaderFooterCommand;

        /// <summary>Command that display setting detail of stamp.</summary>
        private CDtIntegrateRelayCommand m_settingDetailStampCommand;

        /// <summary>Command that changed selection of header footer custom settings.</summary>
        private CDtIntegrateRelayCommand m_selectedChangedHeaderFooterCustomSettingsCommand;

        /// <summary>Command that register header footer custom settings.</summary>
        private CDtIntegrateRelayCommand m_registerHeaderFooterCustomSettingsCommand;

        /// <summary>Command that manage header footer custom settings.</summary>
        private CDtIntegrateRelayCommand m_manageHeaderFooterCustomSettingsCommand;

        /// <summary>Updating count.</summary>
        private uint m_updatingCount = 0u;

        /// <summary>Is data initialized.</summary>
        private bool m_isDataInitialized = false;

        /// <summary>Is changing header footer settings.</summary>
        private bool m_isChangingHeaderFooterSettings;

        #endregion

        #region Public Method

        /// <summary>Gets or sets page header / footer flag.</summary>
        public CDtToggleButtonControlData PrintPgaeHeaderFooter
        {
            // Built on first read, so binding or any refresh never sees null. getUpdateObject maps
            // DtAttribute.HeaderFooterLayoutedPage to this toggle, getParentObject makes it the
            // parent of the print header and footer selectors, and its IsChecked gates
            // SettingDatialPageHeaderFooterCommand.
            get
            {
                if (this._printPgaeHeaderFooter == null)
                {
                    this._printPgaeHeaderFooter = new CDtToggleButtonControlData(DtBindingSourceKey.PrintPgaeHeaderFooter);
                }
                return this._printPgaeHeaderFooter;
            }

            set
            {
                // Assigning null makes the next get build a fresh instance. The lookup
                // dictionaries in getUpdateObject, getParentObject and getChildObject are rebuilt
                // on every call from the properties, so they pick up whatever instance was
                // assigned here.
                this._printPgaeHeaderFooter = value;
            }
        }

        /// <summary>Gets or sets print page header item.</summary>
        public CDtSelectableControlData<CDtHeaderFooterItemData> PrintPgaeHeader
        {
            // Lazily created with key PrintPgaeHeader. DtAlternativeKind.PrintPageHeader selects
            // it for list rebuilds, and it is the first of the two objects mapped from
            // HeaderFooterLayoutedPageSettings. Selection changes on it are applied at
            // DtHeaderFooterSettingPosition.LayoutedPageHeader.
            get
            {
                if (this._printPgaeHeaderItem == null)
                {
                    this._printPgaeHeaderItem = new CDtSelectableControlData<CDtHeaderFooterItemData>(DtBindingSourceKey.PrintPgaeHeader);
                }
                return this._printPgaeHeaderItem;
            }

            set
            {
                // As with the other setters, a replaced instance is used from the next refresh on,
                // because no lookup caches the old one.
                this._printPgaeHeaderItem = value;
            }
        }

        /// <summary>Gets or sets print page footer item.</summary>
        public CDtSelectableControlData<CDtHeaderFooterItemData> PrintPgaeFooter
        {
            // Lazily created with key PrintPgaeFooter. It pairs with PrintPgaeHeader under
            // HeaderFooterLayoutedPageSettings and HeaderFooterLayoutedPage, is rebuilt for
            // DtAlternativeKind.PrintPageFooter, and its changes go to LayoutedPageFooter.
            get
            {
                if (this._printPgaeFooterItem == null)
                {
                    this._printPgaeFooterItem = new CDtSelectableControlData<CDtHeaderFooterItemData>(DtBindingSourceKey.PrintPgaeFooter);
                }
                return this._printPgaeFooterItem;
            }

            set
            {
                this._printPgaeFooterItem = value;
            }
        }

        /// <summary>Gets or sets manuscript page header / footer flag.</summary>
        public CDtToggleButtonControlData ManuscriptPgaeHeaderFooter
        {
            // Lazily created. It stands for DtAttribute.HeaderFooterDocumentPage, is the parent of
            // the manuscript header and footer selectors, and its IsChecked gates
            // SettingDatialManuscriptHeaderFooterCommand.
            get
            {
                if (this._manuscriptPgaeHeaderFooter == null)
                {
                    this._manuscriptPgaeHeaderFooter = new CDtToggleButtonControlData(DtBindingSourceKey.ManuscriptPgaeHeaderFooter);
                }
                return this._manuscriptPgaeHeaderFooter;
            }

            set
            {
                this._manuscriptPgaeHeaderFooter = value;
            }
        }

        /// <summary>Gets or sets certificate page header item.</summary>
        public CDtSelectableControlData<CDtHeaderFooterItemData> ManuscriptPgaeHeader
        {
            // Lazily created with key ManuscriptPgaeHeader. It is rebuilt for
            // DtAlternativeKind.DocumentPageHeader, is mapped from
            // HeaderFooterDocumentPageSettings, and its selection changes are applied at
            // DocumentPageHeader.
            get
            {
                if (this._manuscriptPgaeHeaderItem == null)
                {
                    this._manuscriptPgaeHeaderItem = new CDtSelectableControlData<CDtHeaderFooterItemData>(DtBindingSourceKey.ManuscriptPgaeHeader);
                }
                return this._manuscriptPgaeHeaderItem;
            }

            set
            {
                this._manuscriptPgaeHeaderItem = value;
            }
        }

        /// <summary>Gets or sets certificate page footer item.</summary>
        public CDtSelectableControlData<CDtHeaderFooterItemData> ManuscriptPgaeFooter
        {
            // Lazily created with key ManuscriptPgaeFooter. It is rebuilt for
            // DtAlternativeKind.DocumentPageFooter, pairs with ManuscriptPgaeHeader, and its
            // selection changes are applied at DocumentPageFooter.
            get
            {
                if (this._manuscriptPgaeFooterItem == null)
                {
                    this._manuscriptPgaeFooterItem = new CDtSelectableControlData<CDtHeaderFooterItemData>(DtBindingSourceKey.ManuscriptPgaeFooter);
                }
                return this._manuscriptPgaeFooterItem;
            }

            set
            {
                this._manuscriptPgaeFooterItem = value;
            }
        }

        /// <summary>Gets or sets stamp item.</summary>
        public CDtSelectableControlData<CDtStampItemData> StampList
        {
            // Lazily created with key Stamp. Both DtAttribute.Stamp and DtAlternativeKind.Stamp
            // map to this object. setItemsStamp copies its ItemKey onto every item, which is how a
            // picked stamp reaches the Stamp case in selectedChangedPageSettingsExecute.
            get
            {
                if (this._stampList == null)
                {
                    this._stampList = new CDtSelectableControlData<CDtStampItemData>(DtBindingSourceKey.Stamp);
                }
                return this._stampList;
            }

            set
            {
                this._stampList = value;
            }
        }

        /// <summary>Gets or sets header footer settings item.</summary>
        public CDtSelectableControlData<CDtHeaderFooterCustomSettingsItemData> HeaderFooterCustomSettingsList
        {
            // Lazily created. Its Items are cleared and refilled by
            // updateHeaderFooterCustomSettingsAlternativeList, and its selection is then chosen by
            // updateHeaderFooterCustomSettingsSelection. ToString leaves this list out.
            get
            {
                if (this._headerFooterCustomSettingsItem == null)
                {
                    this._headerFooterCustomSettingsItem = new CDtSelectableControlData<CDtHeaderFooterCustomSettingsItemData>(DtBindingSourceKey.HeaderFooterCustomSettings);
                }
                return this._headerFooterCustomSettingsItem;
            }

            set
            {
                this._headerFooterCustomSettingsItem = value;
            }
        }

        #endregion

        #region Internal Properties

        /// <summary>Get booleans that can execute page settings</summary>
        private bool CanExecutePageSettings
        {
            get
            {
                // All three conditions must hold: the current edit mode is "Binder",
                // InitializeStatus includes CanInitializeWorkPane, and no update is running.
                // Because of the last one, every command reports false while updatePageSettings or
                // selectedChangedPageSettingsExecute holds the updating counter above zero.
                bool canExecutePageSettings = false;
                if (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && !this.isUpdating())
                {
                    canExecutePageSettings = true;
                }
                return canExecutePageSettings;
            }
        }

        /// <summary>Get booleans that can edit page settings</summary>
        private bool CanEdit
        {
            get
            {
                bool canEdit = false;
                // Adds a ProtectionMode check on top of CanExecutePageSettings. The selection,
                // check box, detail and custom-settings-selection commands use this stricter test.
                // The register and manage commands use CanExecutePageSettings, so they stay
                // available while ProtectionMode is on.
                if (this.CanExecutePageSettings && !this.m_binderStatusViewModel.ProtectionMode)
                {
                    canEdit = true;
                }
                return canEdit;
            }
        }

        /// <summary>Gets or sets PageSettingsProcessor</summary>
        private CDtPageSettingsProcessor PageSettingsProcessor
        {
            get
            {
                // Created once on first use and given the same status view model the element
                // holds. Later calls reuse that one instance.
                if (this._pageSettingsProcessor == null)
                {
                    this._pageSettingsProcessor = new CDtPageSettingsProcessor(this.m_binderStatusViewModel);
                }
                return this._pageSettingsProcessor;
            }
        }

        /// <summary>Gets or sets PrintSettingsProcessor</summary>
        private CDtPrintSettingsProcessor PrintSettingsProcessor
        {
            get
            {
                // Same lazy pattern as PageSettingsProcessor. It handles header/footer item
                // changes, stamp changes and check box writes to the document.
                if (this._printSettingsProcessor == null)
                {
                    this._printSettingsProcessor = new CDtPrintSettingsProcessor(this.m_binderStatusViewModel);
                }
                return this._printSettingsProcessor;
            }
        }

        /// <summary>Gets a command that changed page settings.</summary>
        public ICommand SelectedChangedPageSettingsCommand
        {
            get
            {
                if (this.m_changedPageSettingsCommand == null)
                {
                    // This command and CheckedChangedPageSettingsCommand pass an extra false
                    // argument to CDtIntegrateRelayCommand, which the detail and custom settings
                    // commands do not. The command is built on first read from the status view
                    // model current at that time.
                    this.m_changedPageSettingsCommand = new CDtIntegrateRelayCommand(
                        this.selectedChangedPageSettingsExecute,
                        this.selectedChangedPageSettingsCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel, false);
                }
                return this.m_changedPageSettingsCommand;
            }
        }

        /// <summary>Gets a command that changed page settings of check box.</summary>
        public ICommand CheckedChangedPageSettingsCommand
        {
            get
            {
                if (this.m_changedCheckBoxPageSettingsCommand == null)
                {
                    // Bound to the two header/footer check boxes. Its parameter must carry a
                    // DtBindingSourceKey as CommandParameter.
                    this.m_changedCheckBoxPageSettingsCommand = new CDtIntegrateRelayCommand(
                        this.checkedChangedPageSettingsExecute,
                        this.checkedChangedPageSettingsCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel, false);
                }
                return this.m_changedCheckBoxPageSettingsCommand;
            }
        }

        /// <summary>Gets a command that display setting detail of header / footer.</summary>
        public ICommand SettingDatialPageHeaderFooterCommand
        {
            get
            {
                if (this.m_settingDatialPageHeaderFooterCommand == null)
                {
                    // Shares settingDetailHeaderFooterExecute with the manuscript variant. Only
                    // the CanExecute differs: this one requires the print page toggle to be
                    // checked.
                    this.m_settingDatialPageHeaderFooterCommand = new CDtIntegrateRelayCommand(
                        this.settingDetailPageHeaderFooterExecute,
                        this.settingDetailPageHeaderFooterCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return this.m_settingDatialPageHeaderFooterCommand;
            }
        }

        /// <summary>Gets a command that display setting detail of header / footer.</summary>
        public ICommand SettingDatialManuscriptHeaderFooterCommand
        {
            get
            {
                if (this.m_settingDatialManuscriptHeaderFooterCommand == null)
                {
                    // Runs the same body as SettingDatialPageHeaderFooterCommand but becomes
                    // executable only when the manuscript page toggle is checked.
                    this.m_settingDatialManuscriptHeaderFooterCommand = new CDtIntegrateRelayCommand(
                        this.settingDetailManuscriptHeaderFooterExecute,
                        this.settingDetailManuscriptHeaderFooterCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return this.m_settingDatialManuscriptHeaderFooterCommand;
            }
        }

        /// <summary>Gets a command that display setting detail of stamp.</summary>
        public ICommand SettingDetailStampCommand
        {
            get
            {
                if (this.m_settingDetailStampCommand == null)
                {
                    // Can run under CanEdit. Its execute method has no catch of its own, so
                    // processor exceptions reach the caller.
                    this.m_settingDetailStampCommand = new CDtIntegrateRelayCommand(
                        this.settingDetailStampExecute,
                        this.settingDetailStampCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return this.m_settingDetailStampCommand;
            }
        }

        /// <summary>Gets a command that changed selection of header footer custom settings.</summary>
        public ICommand SelectedChangedHeaderFooterCustomSettingsCommand
        {
            get
            {
                if (this.m_selectedChangedHeaderFooterCustomSettingsCommand == null)
                {
                    // Applies a choice from HeaderFooterCustomSettingsList by passing the item's
                    // ItemGuid to the page settings processor.
                    this.m_selectedChangedHeaderFooterCustomSettingsCommand = new CDtIntegrateRelayCommand(
                        this.selectedChangedHeaderFooterCustomSettingsExecute,
                        this.selectedChangedHeaderFooterCustomSettingsCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return this.m_selectedChangedHeaderFooterCustomSettingsCommand;
            }
        }

        /// <summary>Gets a command that register to header footer custom settings.</summary>
        public ICommand RegisterHeaderFooterCustomSettingsCommand
        {
            get
            {
                if (this.m_registerHeaderFooterCustomSettingsCommand == null)
                {
                    // Uses CanExecutePageSettings, so registering stays possible in
                    // ProtectionMode.
                    this.m_registerHeaderFooterCustomSettingsCommand = new CDtIntegrateRelayCommand(
                        this.registerHeaderFooterCustomSettingsExecute,
                        this.registerHeaderFooterCustomSettingsCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return this.m_registerHeaderFooterCustomSettingsCommand;
            }
        }

        /// <summary>Gets a command that manage to header footer custom settings.</summary>
        public ICommand ManageHeaderFooterCustomSettingsCommand
        {
            get
            {
                if (this.m_manageHeaderFooterCustomSettingsCommand == null)
                {
                    // Forwards its parameter to the status view model's
                    // ManagementHeaderFooterCustomSettingsCommand. The resulting change notice
                    // sets ManagementHeaderFooterCustomSettings, which Update treats specially.
                    this.m_manageHeaderFooterCustomSettingsCommand = new CDtIntegrateRelayCommand(
                        this.manageHeaderFooterCustomSettingsExecute,
                        this.manageHeaderFooterCustomSettingsCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return this.m_manageHeaderFooterCustomSettingsCommand;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>Initializes a instance of CDtPageSettingsElement class.</summary>
        private CDtPageSettingsElement()
        {
        }

        /// <summary>Initializes a instance of CDtPageSettingsElement class.</summary>
        /// <param name="i_binderStatusViewModel">Binder editor status view model.</param>
        public CDtPageSettingsElement(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // Must be non-null. Every later member, starting with InitializeData, dereferences
            // this field without checking it.
            this.m_binderStatusViewModel = i_binderStatusViewModel;
        }

        #endregion

        #region Initalize / Dispose Method

        /// <summary>Initialize data.</summary>
        public void InitializeData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".InitializeData");

                // Removing before adding keeps a single subscription when InitializeData runs many
                // times, which happens on every InitializeStatus change through the handler.
                // Removing a handler that is not attached does nothing.
                this.removeBinderStatusViewModelPropertyChangedEventHandler();

                // From here on, each InitializeStatus change calls InitializeData again. That is
                // how a refresh deferred until InitializeConflictCompleted eventually happens.
                this.m_binderStatusViewModel.PropertyChanged += new PropertyChangedEventHandler(this.binderStatusViewModelPropertyChangedEventHandler);

                // The full refresh runs only when InitializeConflictCompleted is set and no
                // earlier refresh succeeded. Repeated status changes therefore reload nothing
                // until DisposeOfData clears the flag.
                if (this.canInitializeData())
                {
                    this.updateAllPageSettings();
                    // Set only after the full refresh returns. If updateAllPageSettings throws,
                    // the flag stays false and the next InitializeStatus change retries. During
                    // that first refresh the flag is still false, which steers
                    // updateHeaderFooterCustomSettingsAlternativeList into its selection-based
                    // branch.
                    this.m_isDataInitialized = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeData");
            }
        }

        /// <summary>Dispose of the data.</summary>
        public void DisposeOfData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".DisposeOfData");

                // Clearing the flag lets a later InitializeData reload everything. The lazily
                // built control data and processors are kept.
                this.m_isDataInitialized = false;
                // After this, InitializeStatus changes no longer trigger InitializeData.
                this.removeBinderStatusViewModelPropertyChangedEventHandler();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".DisposeOfData");
            }
        }

        #endregion Initalize / Dispose Method

        #region DocumentModelListener Support (Editor)

        /// <summary>Update page settings.</summary>
        /// <param name="i_binderChangedData">Binder changed data.</param>
        public void Update(CDtBinderChangeEventArgs i_binderChangedData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Update", "Argument1 = {0}", i_binderChangedData);

                // Only print settings changes of kind Update are turned into attributes here.
                // These become the changed attribute list for updatePageSettings.
                IList<DtAttribute> changedAttributes = CDtDocumentModelNoticeAnalyzer.GetDocumentPrintSettingsChangedList(i_binderChangedData,
                    CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Update);
                // The alternative kinds name which item lists (header/footer positions or stamps)
                // must be rebuilt from the document.
                IList<DtAlternativeKind> updateAlternativeKinds = CDtDocumentModelNoticeAnalyzer.GetDocumentPrintSettingsAlternativeList(i_binderChangedData);

                try
                {
                    // When the execute command is the management header footer custom settings.
                    if (i_binderChangedData != null && i_binderChangedData.ChangedSettingFlags.HasFlag(
                        CDtBinderChangeEventArgs.DtChangedSettingFlags.ManagementHeaderFooterCustomSettings))
                    {
                        // When the selected header footer custom settings is custom settings or user settings.
                        if ((this.HeaderFooterCustomSettingsList.SelectedItem != null &&
                            this.HeaderFooterCustomSettingsList.SelectedItem.SettingsKind == DtHeaderFooterCustomSettingsKind.CustomSettings) ||
                            (this.HeaderFooterCustomSettingsList.SelectedItem != null &&
                            this.HeaderFooterCustomSettingsList.SelectedItem.SettingsKind == DtHeaderFooterCustomSettingsKind.UserSettings))
                        {
                            // Set only when the change came from managing custom settings and the
                            // current choice is a CustomSettings or UserSettings entry. Because
                            // m_isDataInitialized is normally true here,
                            // updateHeaderFooterCustomSettingsAlternativeList passes this flag to
                            // GetHeaderFooterCustomSettingsAlternative during the refresh below.
                            this.m_isChangingHeaderFooterSettings = true;
                        }
                    }
                    // Runs the incremental refresh. Any exception other than OutOfMemoryException
                    // falls through to the full refresh in the outer catch.
                    this.updatePageSettings(changedAttributes, updateAlternativeKinds);
                }
                finally
                {
                    // Cleared even when the refresh throws, so the flag cannot leak into later
                    // refreshes or command runs.
                    this.m_isChangingHeaderFooterSettings = false;
                }
            }
            // Except for the OutOfMemory exception, I do not re-throw the exception.
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Out-of-memory is logged and propagated. Every other failure is recovered by the
                // full refresh below.
                throw;
            }
            // Update all page settings if the update fails.
            catch (Exception)
            {
                // Rebuilds every attribute and every non-default alternative kind, so the view
                // matches the document even after a partial update. An exception thrown here is
                // not caught and leaves Update after the finally logs.
                this.updateAllPageSettings();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Update");
            }
        }

        #endregion DocumentModelListener Support (Editor)

        #region Misc

        /// <summary>Creates and returns a string that represents the current CDtPageSettingsElement.</summary>
        /// <returns>A <see cref="System.String">string</see> that represents the current <see cref="CDtPageSettingsElement" />.</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            // Reads the backing fields rather than the properties, so calling ToString never
            // creates the lazy instances. Never-created ones append nothing, because
            // StringBuilder.Append of a null object adds no text.
            result.Append("Base: ").Append(base.ToString());
            result.Append(" PrintPgaeHeaderFooter: ").Append(this._printPgaeHeaderFooter);
            result.Append(" PrintPgaeHeader: ").Append(this._printPgaeHeaderItem);
            result.Append(" PrintPgaeFooter: ").Append(this._printPgaeFooterItem);
            result.Append(" ManuscriptPgaeHeaderFooter: ").Append(this._manuscriptPgaeHeaderFooter);
            result.Append(" ManuscriptPgaeHeader: ").Append(this._manuscriptPgaeHeaderItem);
            result.Append(" ManuscriptPgaeFooter: ").Append(this._manuscriptPgaeFooterItem);
            result.Append(" StampList: ").Append(this._stampList);
            return result.ToString();
        }

        #endregion Misc

        #region CDtBinderStatusViewModel Handler

        /// <summary>Occurs when a property changes on the CDtBinderStatusViewModel.</summary>
        /// <param name="i_sender">Event source.</param>
        /// <param name="i_e">Event data.</param>
        private void binderStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_e)
        {
            // Only the InitializeStatus property matters. InitializeData removes and re-adds this
            // same handler while the event is being raised, which does not disturb the current
            // raise because a multicast delegate's invocation list is fixed when it is invoked.
            if (i_e.PropertyName == "InitializeStatus")
            {
                this.InitializeData();
            }
        }

        /// <summary>Remove the event handler of the BinderStatusViewModel.</summary>
        private void removeBinderStatusViewModelPropertyChangedEventHandler()
        {
            // A new delegate for the same target and method compares equal to the one added in
            // InitializeData, so this removes that subscription.
            this.m_binderStatusViewModel.PropertyChanged -= new PropertyChangedEventHandler(this.binderStatusViewModelPropertyChangedEventHandler);
        }

        /// <summary>Determines whether this command can initialize the data.</summary>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool canInitializeData()
        {
            bool isInitialized = false;
            // This uses InitializeConflictCompleted, while the command checks use
            // CanInitializeWorkPane. Data can therefore be loaded and commands enabled at
            // different stages.
            if (this.m_binderStatusViewModel.InitializeStatus.HasFlag(
                DtBinderPluginInitializeStatus.InitializeConflictCompleted) &&
                !this.m_isDataInitialized)
            {
                isInitialized = true;
            }

            return isInitialized;
        }

        #endregion CDtBinderStatusViewModel Handler

        #region Command Methods

        /// <summary>Executes the SelectedChangedPageSettingsCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        private void selectedChangedPageSettingsExecute(object i_parameter)
        {
            // Declared outside the try because item.ItemKey is still needed for restoration after
            // the inner catches.
            CDtPrintSettingsSelectionChangedParameter printSettingsSelectionChangedParameter = null;
            CDtPrintSettingsBasicItemData item = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectedChangedPageSettingsExecute", "Argument1 = {0}", i_parameter);
                bool exceptionFlag = false;

                // Raises the updating counter for the whole command, so CanExecutePageSettings
                // reports false until the finally calls endUpdating. A restoration triggered below
                // nests a second level through updatePageSettings. For example, the counter goes 0
                // to 1 here, 2 during restoration, back to 1, and 0 at the end.
                this.beginUpdating();

                // Any other parameter type, or a CommandParameter that is not a
                // CDtPrintSettingsBasicItemData, leaves item null. The command then does nothing
                // but count and log.
                printSettingsSelectionChangedParameter = i_parameter as CDtPrintSettingsSelectionChangedParameter;

                if (printSettingsSelectionChangedParameter != null)
                {
                    item = printSettingsSelectionChangedParameter.CommandParameter as CDtPrintSettingsBasicItemData;
                }

                if (item != null)
                {
                    try
                    {
                        CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("selectedChangedPageSettingsExecute"),
                            "Parameter[{0}]", item.ItemKey);

                        // Only the four header/footer keys mark a header/footer change. A stamp
                        // change leaves the flag false.
                        if (item.ItemKey == DtBindingSourceKey.PrintPgaeHeader ||
                            item.ItemKey == DtBindingSourceKey.PrintPgaeFooter ||
                            item.ItemKey == DtBindingSourceKey.ManuscriptPgaeHeader ||
                            item.ItemKey == DtBindingSourceKey.ManuscriptPgaeFooter)
                        {
                            this.m_isChangingHeaderFooterSettings = true;
                        }

                        // Suppress to display update device capabilities message
                        this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                        // Each header/footer key pairs its own control data with a fixed position:
                        // print page keys use LayoutedPageHeader/Footer and manuscript keys use
                        // DocumentPageHeader/Footer. Unknown keys are ignored.
                        switch (item.ItemKey)
                        {
                            case DtBindingSourceKey.PrintPgaeHeader:
                                this.PrintSettingsProcessor.ChangeHeaderFooterSettings(this.PrintPgaeHeader,
                                    item, DtHeaderFooterSettingPosition.LayoutedPageHeader);
                                break;

                            case DtBindingSourceKey.PrintPgaeFooter:
                                this.PrintSettingsProcessor.ChangeHeaderFooterSettings(this.PrintPgaeFooter,
                                    item, DtHeaderFooterSettingPosition.LayoutedPageFooter);
                                break;

                            case DtBindingSourceKey.ManuscriptPgaeHeader:
                                this.PrintSettingsProcessor.ChangeHeaderFooterSettings(this.ManuscriptPgaeHeader,
                                    item, DtHeaderFooterSettingPosition.DocumentPageHeader);
                                break;

                            case DtBindingSourceKey.ManuscriptPgaeFooter:
                                this.PrintSettingsProcessor.ChangeHeaderFooterSettings(this.ManuscriptPgaeFooter,
                                    item, DtHeaderFooterSettingPosition.DocumentPageFooter);
                                break;

                            case DtBindingSourceKey.Stamp:
                                // An item whose key is Stamp is expected to be a CDtStampItemData,
                                // since setItemsStamp gives that key only to stamp items.
                                CDtStampItemData selectedStamp = item as CDtStampItemData;

                                bool isChangeStamp = true;

                                // Is RibbonMenu command.
                                if (CDtPrintSettingsControlDataUtility.IsRibbonMenuItem(
                                    CDtPrintSettingsControlDataUtility.GetPrintSettingsSelectionAssociateObject(i_parameter)) &&
                                    selectedStamp.Equals(this.StampList.SelectedItem))
                                {
                                    // When the ribbon menu picks the stamp that is already
                                    // selected, the selection is only forced again and the
                                    // processor is not called. The same check is used for custom
                                    // settings selection.
                                    this.StampList.CoerceSelectItem(selectedStamp);
                                    isChangeStamp = false;
                                }
                                if (isChangeStamp)
                                {
                                    // The processor receives the whole StampList together with the
                                    // chosen stamp.
                                    this.PrintSettingsProcessor.ChangeStampSettings(this.StampList, selectedStamp);
                                }
                                break;

                            default:
                                break;
                        }
                    }
                    catch (CDtRestoreImpossibleException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        // Restore-impossible and status-inconsistent failures are logged and
                        // propagated. The finally below still re-enables the device message,
                        // clears the flag and ends updating.
                        throw;
                    }
                    catch (CDtStatusInconsistentException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        throw;
                    }
                    catch (CDtDeviceCapabilityCacheException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        // A device capability cache failure only shows the MG_ITE_0134 message. It
                        // does not set exceptionFlag, so the view is not restored.
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134",
                            CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
                    }
                    catch (CIwException exception)
                    {
                        // Only this general CIwException path marks the view for restoration from
                        // the document after the message is shown.
                        exceptionFlag = true;

                        CDtDefines.Logger.LogErrorException(exception);
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                            CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
                    }
                    finally
                    {
                        // It is unconditionally set TRUE.
                        this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;
                    }

                    // When the exception is occurred (CIwException), restore the page settings view
                    if (exceptionFlag)
                    {
                        try
                        {
                            // Re-reads only the list and selection tied to the failed key, so the
                            // selector again shows the value the document actually holds.
                            this.restorationPageSettingsView(item.ItemKey);
                        }
                        catch (Exception exception)
                        {
                            CDtDefines.Logger.LogErrorException(exception);
                            // If restoration itself fails, the user gets a second message with the
                            // fixed code ("BND", 99), and the method returns normally.
                            CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                                CDtMessageBox.FormatErrorCode("BND", 99));
                        }
                    }
                }
            }
            finally
            {
                // Always cleared and the counter always lowered, whichever path was taken, so
                // commands become executable again.
                this.m_isChangingHeaderFooterSettings = false;
                this.endUpdating();
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectedChangedPageSettingsExecute");
            }
        }

        /// <summary>Determines whether this command can execute the SelectedChangedPageSettingsCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool selectedChangedPageSettingsCanExecute(object i_parameter)
        {
            // The command needs Binder edit mode, a ready work pane, no update running and
            // ProtectionMode off.
            return this.CanEdit;
        }

        /// <summary>Executes the CheckedChangedPageSettingsCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        private void checkedChangedPageSettingsExecute(object i_parameter)
        {
            CDtEnumerationToggleButtonCheckParameter printSettingsCheckedChangedParameter = null;
            CDtToggleButtonControlData toggleButtonPrintSettingsCheckbox = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".checkedChangedPageSettingsExecute", "Argument1 = {0}", i_parameter);

                // Suppress to display update device capabilities message
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // The device capabilities message was suppressed just above and is turned back on
                // in the finally, on every path.
                printSettingsCheckedChangedParameter = i_parameter as CDtEnumerationToggleButtonCheckParameter;

                if (printSettingsCheckedChangedParameter != null)
                {
                    // A direct cast: a CommandParameter that is not a DtBindingSourceKey throws
                    // InvalidCastException, which none of the catch clauses below handle.
                    DtBindingSourceKey itemKey = (DtBindingSourceKey)printSettingsCheckedChangedParameter.CommandParameter;

                    CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("checkedChangedPageSettingsExecute"),
                        "Parameter[{0}]", itemKey);

                    if (itemKey == DtBindingSourceKey.PrintPgaeHeaderFooter ||
                        itemKey == DtBindingSourceKey.ManuscriptPgaeHeaderFooter)
                    {
                        this.m_isChangingHeaderFooterSettings = true;
                    }

                    bool isChecked;
                    switch (itemKey)
                    {
                        case DtBindingSourceKey.PrintPgaeHeaderFooter:
                            // The check box value is converted to the model type for
                            // HeaderFooterLayoutedPage before being cast to bool.
                            isChecked = (bool)CDtPrintSettingsControlDataUtility.
                                ConvertPrintSettingsValueTypeToModel(DtAttribute.HeaderFooterLayoutedPage, printSettingsCheckedChangedParameter.Value);
                            // Remembered so the CIwException handler can put the check box back to
                            // the state this control data holds.
                            toggleButtonPrintSettingsCheckbox = this.PrintPgaeHeaderFooter;
                            bool currentIsChecked = (bool)this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.HeaderFooterLayoutedPage);

                            // The setting is written only when the document value differs.
                            // Re-raising the check event with an unchanged state writes nothing.
                            if (!currentIsChecked.Equals(isChecked))
                            {
                                this.PrintSettingsProcessor.SetDocumentPrintSetting(DtAttribute.HeaderFooterLayoutedPage, isChecked);
                            }

                            break;

                        case DtBindingSourceKey.ManuscriptPgaeHeaderFooter:
                            isChecked = (bool)CDtPrintSettingsControlDataUtility.
                                ConvertPrintSettingsValueTypeToModel(DtAttribute.HeaderFooterDocumentPage, printSettingsCheckedChangedParameter.Value);
                            toggleButtonPrintSettingsCheckbox = this.ManuscriptPgaeHeaderFooter;

                            // Same compare-then-write step for HeaderFooterDocumentPage, reading
                            // the current document value inline.
                            if (!((bool)this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.HeaderFooterDocumentPage)).Equals(isChecked))
                            {
                                this.PrintSettingsProcessor.SetDocumentPrintSetting(DtAttribute.HeaderFooterDocumentPage, isChecked);
                            }

                            break;

                        default:
                            break;
                    }
                }
            }
            catch (CDtRestoreImpossibleException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtStatusInconsistentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134",
                    CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                    CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));

                // It does not update page settings, so cancel the Check event of checkbox.
                try
                {
                    // The control data still holds the document's state, because it is refreshed
                    // only through Update. Copying its IsChecked back onto the CheckBox undoes the
                    // click the document did not accept.
                    CheckBox checkBox = printSettingsCheckedChangedParameter.AssociatedObject;
                    if (checkBox != null && toggleButtonPrintSettingsCheckbox != null)
                    {
                        // If the failure happened before the switch assigned the toggle, it is
                        // null and the check box is left as clicked.
                        if (toggleButtonPrintSettingsCheckbox.IsChecked != checkBox.IsChecked)
                        {
                            checkBox.IsChecked = toggleButtonPrintSettingsCheckbox.IsChecked;
                        }
                    }
                }
                    // Except for the OutOfMemory exception, I do not re-throw the exception.
                catch (OutOfMemoryException)
                {
                    // Out-of-memory during rollback propagates. Any other rollback error is
                    // swallowed so the error message above stays the only feedback.
                    throw;
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Cleared and re-enabled unconditionally. This command does not touch the updating
                // counter.
                this.m_isChangingHeaderFooterSettings = false;
                // It is unconditionally set TRUE.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".checkedChangedPageSettingsExecute");
            }
        }

        /// <summary>Determines whether this command can execute the CheckedChangedPageSettingsCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool checkedChangedPageSettingsCanExecute(object i_parameter)
        {
            return this.CanEdit;
        }

        /// <summary>Executes the SettingDetailPageHeaderFooterCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        private void settingDetailPageHeaderFooterExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".settingDetailPageHeaderFooterExecute", "Argument1 = {0}", i_parameter);

                this.settingDetailHeaderFooterExecute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".settingDetailPageHeaderFooterExecute");
            }
        }

        /// <summary>Determines whether this command can execute the SettingDetailPageHeaderFooterCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool settingDetailPageHeaderFooterCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // Requires CanEdit and the print page toggle checked. A null IsChecked counts as
                // unchecked, and any exception is treated as not executable.
                if (this.CanEdit)
                {
                    if (this.PrintPgaeHeaderFooter.IsChecked != null && ((bool)this.PrintPgaeHeaderFooter.IsChecked) == true)
                    {
                        canExecute = true;
                    }
                }
            }
            catch (Exception)
            {
                // no process.
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>Executes the SettingDetailManuscriptHeaderFooterCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        private void settingDetailManuscriptHeaderFooterExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".settingDetailManuscriptHeaderFooterExecute", "Argument1 = {0}", i_parameter);

                this.settingDetailHeaderFooterExecute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".settingDetailManuscriptHeaderFooterExecute");
            }
        }

        /// <summary>Determines whether this command can execute the SettingDetailManuscriptHeaderFooterCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool settingDetailManuscriptHeaderFooterCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // Same test as the print variant, but against the manuscript page toggle.
                if (this.CanEdit)
                {
                    if (this.ManuscriptPgaeHeaderFooter.IsChecked != null && ((bool)this.ManuscriptPgaeHeaderFooter.IsChecked) == true)
                    {
                        canExecute = true;
                    }
                }
            }
            catch (Exception)
            {
                // no process.
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>Executes the settingDetailHeaderFooterExecute command method.</summary>
        /// <param name="parameter">Execution of paramter.</param>
        private void settingDetailHeaderFooterExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("settingDetailHeaderFooterExecute"), "Argument1 = {0}", parameter);

                // Uses the invariant culture. A boxed int or the string "2" gives 2, and null
                // gives 0. A non-numeric string throws FormatException, which the general catch
                // reports with the PrintSettingsError code.
                int headerFooterSelectItem = Convert.ToInt32(parameter, CultureInfo.InvariantCulture);

                // Set before the processor call, so any custom settings refresh that runs during
                // that call reads true. The finally clears it.
                this.m_isChangingHeaderFooterSettings = true;
                // Suppress to display update device capabilities message
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // The processor receives the numeric position. Which header or footer it opens
                // depends on that value, not on which of the two commands ran.
                this.PageSettingsProcessor.SettingDetailHeaderFooterExecute(headerFooterSelectItem);
            }
            // Except for the OutOfMemory exception, I do not re-throw the exception.
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134",
                    CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                    CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (Exception exception)
            {
                // Any unexpected exception becomes a message with module "BND" and the numeric
                // value of DtErrorCode.PrintSettingsError, and is not propagated.
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                    CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                this.m_isChangingHeaderFooterSettings = false;
                // It is unconditionally set TRUE.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("settingDetailHeaderFooterExecute"));
            }
        }

        /// <summary>Executes the SettingDetailStampCommand command method.</summary>
        /// <param name="parameter">Execution of paramter.</param>
        private void settingDetailStampExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("settingDetailStampExecute"), "Argument1 = {0}", parameter);

                // Has no catch block, unlike the other execute methods, so processor failures
                // propagate to the command's caller.
                this.PageSettingsProcessor.SettingDetailStampExecute();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("settingDetailStampExecute"));
            }
        }

        /// <summary>Determines whether this command can execute the SettingDetailStampCommand command method.</summary>
        /// <param name="parameter">Execution of paramter.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool settingDetailStampCanExecute(object parameter)
        {
            return this.CanEdit;
        }

        /// <summary>Executes the SelectedChangedHeaderFooterCustomSettingsCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        private void selectedChangedHeaderFooterCustomSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("selectedChangedHeaderFooterCustomSettingsExecute"), "Argument1 = {0}", i_parameter);

                CDtPrintSettingsSelectionChangedParameter printSettingsSelectionChangedParameter = i_parameter as CDtPrintSettingsSelectionChangedParameter;
                CDtHeaderFooterCustomSettingsItemData headerFooterCustomSettingsItem = null;

                if (printSettingsSelectionChangedParameter != null)
                {
                    // A parameter of another type leaves the item null and the command does
                    // nothing, apart from re-enabling the device message in the finally.
                    headerFooterCustomSettingsItem = printSettingsSelectionChangedParameter.CommandParameter as CDtHeaderFooterCustomSettingsItemData;
                }

                if (headerFooterCustomSettingsItem != null)
                {
                    bool doFlag = true;

                    // Is RibbonMenu command.
                    if (CDtPrintSettingsControlDataUtility.IsRibbonMenuItem(
                        CDtPrintSettingsControlDataUtility.GetPrintSettingsSelectionAssociateObject(i_parameter)) &&
                        headerFooterCustomSettingsItem.Equals(this.HeaderFooterCustomSettingsList.SelectedItem))
                    {
                        // When the ribbon picks the entry already selected, the selection is only
                        // forced again and nothing is sent to the processor.
                        this.HeaderFooterCustomSettingsList.CoerceSelectItem(headerFooterCustomSettingsItem);
                        doFlag = false;
                    }

                    if (doFlag)
                    {
                        // Suppress to display update device capabilities message
                        this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                        // Only the item's ItemGuid is passed. The processor identifies the custom
                        // setting by that id.
                        this.PageSettingsProcessor.SelectedChangedHeaderFooterCustomSettingsExecute(headerFooterCustomSettingsItem.ItemGuid);
                    }
                }
            }
            // Except for the OutOfMemory exception, I do not re-throw the exception.
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134",
                    CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                    CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                    CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // It is unconditionally set TRUE.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("selectedChangedHeaderFooterCustomSettingsExecute"));
            }
        }

        /// <summary>Determines whether this command can execute the SelectedChangedHeaderFooterCustomSettingsCommand command method.</summary>
        /// <param name="parameter">Execution of paramter.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool selectedChangedHeaderFooterCustomSettingsCanExecute(object parameter)
        {
            bool canExecute = false;
            try
            {
                // Any exception from the status view model is turned into false rather than raised
                // to the binding.
                canExecute = this.CanEdit;
            }
            catch (Exception)
            {
                // no process.
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>Executes the RegisterHeaderFooterCustomSettingsCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        private void registerHeaderFooterCustomSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("registerHeaderFooterCustomSettingsExecute"), "Argument1 = {0}", i_parameter);

                // Suppress to display update device capabilities message
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                this.PageSettingsProcessor.RegisterHeaderFooterCustomSettingsExecute();
            }
            // Except for the OutOfMemory exception, I do not re-throw the exception.
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134",
                    CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                    CDtMessageBox.FormatErrorCode(exception._ModuleId, exception._ReturnCode));
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076",
                    CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // It is unconditionally set TRUE.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("registerHeaderFooterCustomSettingsExecute"));
            }
        }

        /// <summary>Determines whether this command can execute the RegisterHeaderFooterCustomSettingsCommand command method.</summary>
        /// <param name="parameter">Execution of paramter.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool registerHeaderFooterCustomSettingsCanExecute(object parameter)
        {
            bool canExecute = false;
            try
            {
                // Deliberately uses CanExecutePageSettings rather than CanEdit, so ProtectionMode
                // does not block registering.
                canExecute = this.CanExecutePageSettings;
            }
            catch (Exception)
            {
                // no process.
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>Executes the ManageHeaderFooterCustomSettingsCommand command method.</summary>
        /// <param name="i_parameter">Execution of paramter.</param>
        private void manageHeaderFooterCustomSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("manageHeaderFooterCustomSettingsExecute"), "Argument1 = {0}", i_parameter);

                // No error handling here; failures from the delegated command propagate.
                this.m_binderStatusViewModel.ManagementHeaderFooterCustomSettingsCommand.Execute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("manageHeaderFooterCustomSettingsExecute"));
            }
        }

        /// <summary>Determines whether this command can execute the ManageHeaderFooterCustomSettingsCommand command method.</summary>
        /// <param name="parameter">Execution of paramter.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool manageHeaderFooterCustomSettingsCanExecute(object parameter)
        {
            bool canExecute = false;
            try
            {
                // Like registering, managing stays available in ProtectionMode.
                canExecute = this.CanExecutePageSettings;
            }
            catch (Exception)
            {
                // no process.
                canExecute = false;
            }

            return canExecute;
        }

        #endregion Command Support

        #region Update Page Settings

        #region Update Page Settings Group

        /// <summary>Update all page settings group.</summary>
        private void updateAllPageSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateAllPageSettings");
                // Get the all update binding source key.
                IList<DtAttribute> tmpAttributeItems = null;
                // Every DtAttribute value is included, even ones no control maps to. Those are
                // skipped later because getUpdateObject returns null for them.
                Array allAttributeItems = Enum.GetValues(typeof(DtAttribute));
                tmpAttributeItems = new List<DtAttribute>();

                foreach (DtAttribute attribute in allAttributeItems)
                {
                    tmpAttributeItems.Add(attribute);
                }

                IList<DtAlternativeKind> tmpAlternativeKindItems = null;
                Array allAlterativeKinds = Enum.GetValues(typeof(DtAlternativeKind));
                tmpAlternativeKindItems = new List<DtAlternativeKind>();

                foreach (DtAlternativeKind alternativeKind in allAlterativeKinds)
                {
                    // Drops the enum member whose underlying value is zero, if one exists, and
                    // keeps every other alternative kind.
                    if (!default(DtAlternativeKind).Equals(alternativeKind))
                    {
                        tmpAlternativeKindItems.Add(alternativeKind);
                    }
                }
                
                // The attribute list already contains Stamp and both Settings attributes, so
                // updatePageSettings adds no extra attributes here.
                this.updatePageSettings(tmpAttributeItems, tmpAlternativeKindItems);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateAllPageSettings");
            }
        }

        /// <summary>Update page settings group.</summary>
        /// <param name="i_changedAttributeList">Changed attribute list.</param>
        /// <param name="i_updateKindList">Update kind list.</param>
        private void updatePageSettings(IList<DtAttribute> i_changedAttributeList, IList<DtAlternativeKind> i_updateKindList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("updatePageSettings"),
                    "Argument1 = {0} : Argument2 = {1}", i_changedAttributeList, i_updateKindList);
                // Keeps commands disabled while the controls are repopulated, so selection changes
                // raised by the rebuild do not count as executable user commands.
                this.beginUpdating();

                // A copy, so the additions below never change the caller's list. Both arguments
                // must be non-null: the copy and the Contains checks would throw otherwise.
                IList<DtAttribute> changedAttributeList = new List<DtAttribute>(i_changedAttributeList);

                // Join attribute and alternative information.
                if (!i_changedAttributeList.Contains(DtAttribute.Stamp) &&
                    i_updateKindList.Contains(DtAlternativeKind.Stamp))
                {
                    // An alternative kind implies its attribute, so the rebuilt list also gets its
                    // selection redone. For example, attributes [] with kinds [PrintPageHeader,
                    // Stamp] become [Stamp, HeaderFooterLayoutedPageSettings].
                    changedAttributeList.Add(DtAttribute.Stamp);
                }
                // Either print page kind brings in HeaderFooterLayoutedPageSettings. The
                // membership test uses the original list, so an attribute already present is never
                // added twice.
                if (i_updateKindList.Contains(DtAlternativeKind.PrintPageHeader) ||
                    i_updateKindList.Contains(DtAlternativeKind.PrintPageFooter))
                {
                    if (!i_changedAttributeList.Contains(DtAttribute.HeaderFooterLayoutedPageSettings))
                    {
                        changedAttributeList.Add(DtAttribute.HeaderFooterLayoutedPageSettings);
                    }
                }
                if (i_updateKindList.Contains(DtAlternativeKind.DocumentPageHeader) ||
                    i_updateKindList.Contains(DtAlternativeKind.DocumentPageFooter))
                {
                    if (!i_changedAttributeList.Contains(DtAttribute.HeaderFooterDocumentPageSettings))
                    {
                        changedAttributeList.Add(DtAttribute.HeaderFooterDocumentPageSettings);
                    }
                }

                // Item lists are rebuilt first, so the selection step picks from the fresh items.
                this.updatePageSettingsAlternativeList(i_updateKindList);

                // Selection must come before state: updateDisplayState enables header/footer and
                // stamp selectors only when they have a SelectedItem.
                this.updatePageSettingsSelection(changedAttributeList);

                // Enablement also reads the toggles' IsChecked, which the selection step has just
                // set from the document.
                this.updatePageSettingsState(changedAttributeList);

                // Rebuilds and re-selects the custom settings list when any header/footer
                // attribute changed.
                this.updateHeaderFooterCustomSettings(changedAttributeList);

                // Runs last so it reads the user items of the lists rebuilt above.
                this.deleteHeaderFooterImageFile(changedAttributeList);
            }
            finally
            {
                this.endUpdating();
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("updatePageSettings"));
            }
        }

        #endregion Update Page Settings Group

        #region Update PageSettings Alternatve List Group

        /// <summary>Update page settings alternative list group.</summary>
        /// <param name="i_updateAlternativeKindList">Update alternative kind list.</param>
        private void updatePageSettingsAlternativeList(IList<DtAlternativeKind> i_updateAlternativeKindList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updatePageSettingsAlternativeList",
                    "Argument1 = {0}", i_updateAlternativeKindList);

                // A null or empty list changes nothing. Kinds other than the four header/footer
                // positions and Stamp are ignored.
                if (this.m_binderStatusViewModel != null &&
                    i_updateAlternativeKindList != null && i_updateAlternativeKindList.Count > 0)
                {
                    foreach (DtAlternativeKind alternativeKind in i_updateAlternativeKindList)
                    {
                        // Create and display alternative
                        if (alternativeKind.Equals(DtAlternativeKind.PrintPageHeader) ||
                            alternativeKind.Equals(DtAlternativeKind.PrintPageFooter) ||
                            alternativeKind.Equals(DtAlternativeKind.DocumentPageHeader) ||
                            alternativeKind.Equals(DtAlternativeKind.DocumentPageFooter))
                        {
                            // The four header/footer kinds map to their own selector. The helper
                            // takes the user item from that selector before its items are
                            // replaced, and the facade receives it when building the new
                            // alternatives.
                            CDtSelectableControlData<CDtHeaderFooterItemData> updateObject = this.getUpdateObject(alternativeKind) as CDtSelectableControlData<CDtHeaderFooterItemData>;
                            // The user item is passed to GetHeaderFooterAlternative, so it is part
                            // of the list that is rebuilt.
                            CDtHeaderFooterItemData userItem = CDtPageSettingsElementHelper.GetUserItem(updateObject);
                            IList<IDtAlternativeItem> headerFooterItemList = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetHeaderFooterAlternative(
                                alternativeKind, userItem);
                            CDtPageSettingsElementHelper.SetItemsHeaderFooter(updateObject, headerFooterItemList);
                        }
                        else if (alternativeKind.Equals(DtAlternativeKind.Stamp))
                        {
                            // Stamps take no user item: the full list comes from the facade and
                            // replaces StampList's items.
                            IList<IDtAlternativeItem> stampItemList = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetStampListAlternative();
                            this.setItemsStamp(stampItemList);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updatePageSettingsAlternativeList");
            }
        }

        /// <summary>Update header footer settings alternative list group.</summary>
        internal void updateHeaderFooterCustomSettingsAlternativeList()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("updateHeaderFooterCustomSettingsAlternativeList"));
                bool isChangingHeaderFooterSettings = false;
                // While m_isDataInitialized is false, as during the first full refresh from
                // InitializeData, the flag is derived from the current choice: true only when a
                // UserSettings entry is selected.
                if (!this.m_isDataInitialized)
                {
                    // When the selected header footer custom settings is user settings.
                    if (this.HeaderFooterCustomSettingsList.SelectedItem != null &&
                        this.HeaderFooterCustomSettingsList.SelectedItem.SettingsKind == DtHeaderFooterCustomSettingsKind.UserSettings)
                    {
                        isChangingHeaderFooterSettings = true;
                    }
                }
                else
                {
                    // After initialization the member flag decides. It is true only inside
                    // header/footer commands or a custom-settings management update.
                    isChangingHeaderFooterSettings = this.m_isChangingHeaderFooterSettings;
                }

                // The facade builds the entries, and the flag computed above is passed to it.
                IList<CDtHeaderFooterCustomSettingsItemData> customSettingItemList =
                    this.m_binderStatusViewModel.GetFacadeAccessAgent().GetHeaderFooterCustomSettingsAlternative(isChangingHeaderFooterSettings);

                // Items are cleared and refilled with fresh copies of six properties. The
                // previously selected object is no longer among them, so callers re-select by
                // ItemGuid afterwards, as updateHeaderFooterCustomSettings does.
                this.HeaderFooterCustomSettingsList.Items.Clear();
                foreach (CDtHeaderFooterCustomSettingsItemData item in customSettingItemList)
                {
                    // Each entry is copied rather than added directly, so the list holds its own
                    // item objects.
                    CDtHeaderFooterCustomSettingsItemData itemData = new CDtHeaderFooterCustomSettingsItemData();

                    itemData.ItemGuid = item.ItemGuid;
                    itemData.Name = item.Name;
                    itemData.ShortName = item.ShortName;
                    itemData.LongName = item.LongName;
                    itemData.ItemKey = item.ItemKey;
                    itemData.SettingsKind = item.SettingsKind;

                    this.HeaderFooterCustomSettingsList.Items.Add(itemData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("updateHeaderFooterCustomSettingsAlternativeList"));
            }
        }

        #endregion Update PageSettings Alternatve List Group

        #region Update PageSettings Selection Group

        /// <summary>Update page settings selection group.</summary>
        /// <param name="i_changedAttributeList">Changed attribute list.</param>
        private void updatePageSettingsSelection(IList<DtAttribute> i_changedAttributeList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updatePageSettingsSelection", "Argument1 = {0}", i_changedAttributeList);

                if (this.m_binderStatusViewModel != null &&
                    i_changedAttributeList != null && i_changedAttributeList.Count > 0)
                {
                    // Update selected of item.
                    foreach (DtAttribute attribute in i_changedAttributeList)
                    {
                        // Attributes with no mapped control, such as HeaderFooterCustomSettings,
                        // return null and are skipped.
                        IList<object> updateObjects = this.getUpdateObject(attribute);

                        if (updateObjects != null && updateObjects.Count > 0)
                        {
                            foreach (object updateObjectItem in updateObjects)
                            {
                                // Read inside the inner loop, so a Settings attribute with two
                                // selectors reads the document value once per selector.
                                object value = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(attribute);

                                // Setting toggle button control data.
                                CDtToggleButtonControlData updateToggleButtonItem = updateObjectItem as CDtToggleButtonControlData;
                                if (updateToggleButtonItem != null)
                                {
                                    // Converted with the current culture. A boxed true or the
                                    // string "True" checks the toggle.
                                    updateToggleButtonItem.IsChecked = Convert.ToBoolean(value, CultureInfo.CurrentCulture);
                                }

                                // Setting header footer control data item.
                                CDtSelectableControlData<CDtHeaderFooterItemData> updateHeaderFooterItem =
                                    updateObjectItem as CDtSelectableControlData<CDtHeaderFooterItemData>;
                                if (updateHeaderFooterItem != null)
                                {
                                    // The same CDtHeaderFooter value feeds both the header and the
                                    // footer selector. The helpers pick the area and setting type
                                    // from each selector's ItemKey.
                                    CDtHeaderFooter headerFooter = value as CDtHeaderFooter;
                                    CDtHeaderFooterArea headerFooterArea = CDtPageSettingsElementHelper.GetHeaderFooterArea(headerFooter, updateHeaderFooterItem.ItemKey);
                                    DtHeaderFooterSettingType headerFooterSettingType = CDtPageSettingsElementHelper.GetHeaderFooterSettingType(headerFooter, updateHeaderFooterItem.ItemKey);
                                    CDtPageSettingsElementHelper.SelectedItemOfHeaderFooter(updateHeaderFooterItem, headerFooterArea, headerFooterSettingType);
                                }

                                // Setting stamp control data item.
                                if (updateObjectItem is CDtSelectableControlData<CDtStampItemData>)
                                {
                                    // Stamp selection uses both the document's stamp manager and
                                    // the facade's list of currently selected stamps.
                                    CDtStampManager stampManagerData = value as CDtStampManager;
                                    ObservableCollection<CDtStampItemData> CurrentUsingApplicationDefinedStampList =
                                           this.m_binderStatusViewModel.GetFacadeAccessAgent().GetSelectedStampList();

                                    // Passes StampList directly; for the Stamp attribute it is the
                                    // same object as updateObjectItem.
                                    CDtPageSettingsElementHelper.SelectedItemOfStamp(this.StampList, stampManagerData, CurrentUsingApplicationDefinedStampList);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updatePageSettingsSelection");
            }
        }

        /// <summary>Update header footer custom settings selection group.</summary>
        private void updateHeaderFooterCustomSettingsSelection()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("updateHeaderFooterCustomSettingsSelection"));

                bool isSelected = false;

                // The blank id means no current custom setting. In that case the search by id is
                // skipped.
                Guid selectedID = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetHeaderFooterCustomSettingsCurrentId();

                // First choice: the entry whose ItemGuid equals the current id.
                if (selectedID != this.m_binderStatusViewModel.GetFacadeAccessAgent().GetHeaderFooterCustomSettingsBlankId())
                {
                    foreach (CDtHeaderFooterCustomSettingsItemData item in this.HeaderFooterCustomSettingsList.Items)
                    {
                        if (item.ItemGuid == selectedID)
                        {
                            this.HeaderFooterCustomSettingsList.CoerceSelectItem(item);
                            isSelected = true;
                            break;
                        }
                    }
                }
                // Second choice: the first UserSettings entry in list order.
                if (!isSelected)
                {
                    foreach (CDtHeaderFooterCustomSettingsItemData item in this.HeaderFooterCustomSettingsList.Items)
                    {
                        if (item.SettingsKind == DtHeaderFooterCustomSettingsKind.UserSettings)
                        {
                            this.HeaderFooterCustomSettingsList.CoerceSelectItem(item);
                            isSelected = true;
                            break;
                        }
                    }
                }
                // Last choice: the first AllOff entry. If none exists, no selection is forced. For
                // example, with a blank current id and entries [AllOff, CustomSettings], AllOff is
                // selected.
                if (!isSelected)
                {
                    foreach (CDtHeaderFooterCustomSettingsItemData item in this.HeaderFooterCustomSettingsList.Items)
                    {
                        if (item.SettingsKind == DtHeaderFooterCustomSettingsKind.AllOff)
                        {
                            this.HeaderFooterCustomSettingsList.CoerceSelectItem(item);
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("updateHeaderFooterCustomSettingsSelection"));
            }
        }

        #endregion Update PageSettings Selection Group

        #region Update PageSettings State Group

        /// <summary>Update page settings state group.</summary>
        /// <param name="i_changedAttributeList">Changed attribute list.</param>
        private void updatePageSettingsState(IList<DtAttribute> i_changedAttributeList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updatePageSettingsState", "Argument1 = {0}", i_changedAttributeList);

                // A null or empty list skips both passes.
                if (this.m_binderStatusViewModel != null &&
                    i_changedAttributeList != null && i_changedAttributeList.Count > 0)
                {
                    // Update display state.
                    this.updateDisplayState(i_changedAttributeList);

                    // Update display state of child item.
                    this.updateChildDisplayState(i_changedAttributeList);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updatePageSettingsState");
            }
        }

        /// <summary>Update header footer settings, update IsEnabled in accordance with the state of ProtectionMode.</summary>
        /// <param name="i_changedAttributeList">Changed attribute list.</param>
        private void updateDisplayState(IList<DtAttribute> i_changedAttributeList)
        {
            // Each attribute enables only the controls it maps to. A partial update leaves other
            // controls' IsEnabled untouched.
            foreach (DtAttribute attribute in i_changedAttributeList)
            {
                // Update IsEnabled of item.
                IList<object> updateObjects = this.getUpdateObject(attribute);
                if (updateObjects != null && updateObjects.Count > 0)
                {
                    foreach (object updateObject in updateObjects)
                    {
                        // Setting toggle button control data.
                        CDtToggleButtonControlData updateCheckBoxItem = updateObject as CDtToggleButtonControlData;
                        if (updateCheckBoxItem != null)
                        {
                            // Toggles are enabled exactly when ProtectionMode is off.
                            if (!this.m_binderStatusViewModel.ProtectionMode)
                            {
                                updateCheckBoxItem.IsEnabled = true;
                            }
                            else
                            {
                                updateCheckBoxItem.IsEnabled = false;
                            }
                        }

                        // Setting header footer control data item.
                        CDtSelectableControlData<CDtHeaderFooterItemData> updateHeaderFooterItem =
                            updateObject as CDtSelectableControlData<CDtHeaderFooterItemData>;
                        if (updateHeaderFooterItem != null)
                        {
                            // Selectors are reached only through the two Settings attributes,
                            // which getParentObject maps to the matching page toggle. Selectors
                            // with no parent are left unchanged.
                            CDtToggleButtonControlData parentObject = this.getParentObject(attribute) as CDtToggleButtonControlData;
                            if (parentObject != null)
                            {
                                if (!this.m_binderStatusViewModel.ProtectionMode)
                                {
                                    // With ProtectionMode off, a selector is enabled only when its
                                    // toggle's IsChecked is true and it has a SelectedItem. A null
                                    // IsChecked fails the == true test.
                                    updateHeaderFooterItem.IsEnabled = parentObject.IsChecked == true && updateHeaderFooterItem.SelectedItem != null;
                                }
                                else
                                {
                                    updateHeaderFooterItem.IsEnabled = false;
                                }
                            }
                        }

                        // Setting stamp control data item.
                        CDtSelectableControlData<CDtStampItemData> updateStampItem = updateObject as CDtSelectableControlData<CDtStampItemData>;
                        if (updateStampItem != null)
                        {
                            if (!this.m_binderStatusViewModel.ProtectionMode)
                            {
                                // The stamp selector is enabled only when something is selected
                                // and ProtectionMode is off.
                                updateStampItem.IsEnabled = updateStampItem.SelectedItem != null;
                            }
                            else
                            {
                                updateStampItem.IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Update header footer settings, update IsEnabled in accordance with the state of child item.</summary>
        /// <param name="i_changedAttributeList">Changed attribute list.</param>
        private void updateChildDisplayState(IList<DtAttribute> i_changedAttributeList)
        {
            // Only the two page toggle attributes have children. Because this pass runs after
            // updateDisplayState, when a toggle attribute and its Settings attribute are both in
            // the list, the IsEnabled written here is the final one.
            foreach (DtAttribute attribute in i_changedAttributeList)
            {
                // Update IsEnabled of child item.
                IList<object> updateChildObjects = this.getChildObject(attribute);
                if (updateChildObjects != null && updateChildObjects.Count > 0)
                {
                    // update the current child item.
                    bool isValidChildItems = this.isValidChildItems(attribute);

                    // The same validity, taken from the document value, is applied to both the
                    // header and the footer selector of that page kind.
                    foreach (object updateChildObject in updateChildObjects)
                    {
                        if (updateChildObject != null)
                        {
                            CDtItemsControlData updateHeaderFooterItem = updateChildObject as CDtItemsControlData;
                            if (updateHeaderFooterItem != null)
                            {
                                // Valid children are enabled and visible. Otherwise they are
                                // disabled and collapsed, which hides them entirely rather than
                                // greying them out.
                                if (isValidChildItems)
                                {
                                    updateHeaderFooterItem.IsEnabled = true;
                                    updateHeaderFooterItem.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    updateHeaderFooterItem.IsEnabled = false;
                                    updateHeaderFooterItem.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion Update PageSettings State Group

        #region Update HeaderFooterCustomSettings Display Group

        /// <summary>Update header footer settings group.</summary>
        /// <param name="i_changedAttributeList">Changed attribute list.</param>
        private void updateHeaderFooterCustomSettings(IList<DtAttribute> i_changedAttributeList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("updateHeaderFooterCustomSettings"),
                    "Argument1 = {0}", i_changedAttributeList);

                // It is updated only ordinary type of the header and footer.
                if (i_changedAttributeList.Contains(DtAttribute.HeaderFooterDocumentPage) ||
                    i_changedAttributeList.Contains(DtAttribute.HeaderFooterLayoutedPage) ||
                    i_changedAttributeList.Contains(DtAttribute.HeaderFooterDocumentPageSettings) ||
                    i_changedAttributeList.Contains(DtAttribute.HeaderFooterLayoutedPageSettings) ||
                    i_changedAttributeList.Contains(DtAttribute.HeaderFooterCustomSettings))
                {
                    // Clears and refills the list, then picks the selection by current id, a
                    // UserSettings entry or an AllOff entry.
                    this.updateHeaderFooterCustomSettingsAlternativeList();
                    this.updateHeaderFooterCustomSettingsSelection();

                    // ProtectiveMode is unlocked when the document is opened, and IsEnabled is updated is "true".
                    if (!this.m_binderStatusViewModel.ProtectionMode)
                    {
                        // The whole custom settings selector follows ProtectionMode only, not the
                        // toggles.
                        this.HeaderFooterCustomSettingsList.IsEnabled = true;
                    }
                    else
                    {
                        this.HeaderFooterCustomSettingsList.IsEnabled = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("updateHeaderFooterCustomSettings"));
            }
        }

        /// <summary>Delete header footer image file.</summary>
        /// <param name="i_changedAttributeList">Changed attribute list.</param>
        private void deleteHeaderFooterImageFile(IList<DtAttribute> i_changedAttributeList)
        {
            // Built once and reused by both the start and end log calls.
            string logMethod = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("deleteHeaderFooterImageFile");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logMethod, "Argument1 = {0}", i_changedAttributeList);

                // It is updated only ordinary type of the header and footer.
                if (i_changedAttributeList.Contains(DtAttribute.HeaderFooterDocumentPage) ||
                    i_changedAttributeList.Contains(DtAttribute.HeaderFooterLayoutedPage) ||
                    i_changedAttributeList.Contains(DtAttribute.HeaderFooterDocumentPageSettings) ||
                    i_changedAttributeList.Contains(DtAttribute.HeaderFooterLayoutedPageSettings))
                {
                    // All four header/footer positions are scanned whenever any header/footer
                    // attribute changed, not only the changed one. HeaderFooterCustomSettings
                    // alone does not trigger this step.
                    List<DtAlternativeKind> updateAlternativeKindList = new List<DtAlternativeKind>();
                    updateAlternativeKindList.Add(DtAlternativeKind.PrintPageHeader);
                    updateAlternativeKindList.Add(DtAlternativeKind.PrintPageFooter);
                    updateAlternativeKindList.Add(DtAlternativeKind.DocumentPageHeader);
                    updateAlternativeKindList.Add(DtAlternativeKind.DocumentPageFooter);

                    List<string> imageFilePathList = new List<string>();

                    foreach (DtAlternativeKind kind in updateAlternativeKindList)
                    {
                        // Takes the user item that the earlier updatePageSettingsAlternativeList
                        // step left in each selector.
                        CDtHeaderFooterItemData selectedItem = CDtPageSettingsElementHelper.GetUserItem(
                            this.getUpdateObject(kind) as CDtSelectableControlData<CDtHeaderFooterItemData>);

                        if (selectedItem != null)
                        {
                            // Only image items contribute, and only their non-empty paths. For
                            // example, an image header with left and right paths but an empty
                            // center adds two entries.
                            if (selectedItem.ItemKind == DtHeaderFooterSelectItem.Image)
                            {
                                if (!string.IsNullOrEmpty(selectedItem.LeftImageFilePath))
                                {
                                    imageFilePathList.Add(selectedItem.LeftImageFilePath);
                                }
                                if (!string.IsNullOrEmpty(selectedItem.CenterImageFilePath))
                                {
                                    imageFilePathList.Add(selectedItem.CenterImageFilePath);
                                }
                                if (!string.IsNullOrEmpty(selectedItem.RightImageFilePath))
                                {
                                    imageFilePathList.Add(selectedItem.RightImageFilePath);
                                }
                            }
                        }
                    }

                    // Called even when the list is empty. The facade receives the paths of the
                    // images still held by user items.
                    this.m_binderStatusViewModel.GetFacadeAccessAgent().DeleteHeaderFooterImageFile(imageFilePathList);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(logMethod);
            }
        }

        #endregion Update HeaderFooterCustomSettings Display Group

        #region Update Page Settings Helper Group

        /// <summary>Create the StampList item list.</summary>
        /// <param name="i_items">Items of a UI list.</param>
        private void setItemsStamp(IList<IDtAlternativeItem> i_items)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setItemsStamp", "Argument1 = {0}", i_items);

                // The old items are discarded first, so the list is rebuilt on every call.
                this.StampList.Items.Clear();

                // Each item is cast to CDtStampAlternativeItem by the foreach. An item of another
                // type throws InvalidCastException.
                foreach (CDtStampAlternativeItem item in i_items)
                {
                    CDtStampItemData stampItem = new CDtStampItemData();

                    stampItem.ID = item.ID;
                    stampItem.Name = item.Name;
                    stampItem.ShortName = item.ShortName;
                    stampItem.LongName = item.LongName;
                    stampItem.IconSource = item.IconSource;
                    stampItem.IconSource16 = item.IconSource16;
                    stampItem.IconSource32 = item.IconSource32;
                    // Every stamp gets StampList's key, DtBindingSourceKey.Stamp. When a stamp is
                    // picked, selectedChangedPageSettingsExecute routes it to the Stamp case by
                    // this key.
                    stampItem.ItemKey = this.StampList.ItemKey;
                    stampItem.Stamp = item.Stamp;
                    // The two stamp kind enums are cast by underlying value, so their numeric
                    // values must stay aligned.
                    stampItem.StampKind = (CDtStampItemData.DtStampKind)item.StampKind;

                    this.StampList.Items.Add(stampItem);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setItemsStamp");
            }
        }

        /// <summary>Determines whether this is a valid item of the child.</summary>
        /// <param name="i_attribute">Attribute.</param>
        /// <returns>{true : is valid evaluation, false : is invalid evaluation}</returns>
        private bool isValidChildItems(DtAttribute i_attribute)
        {
            bool isValidChileItems = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".isValidChildItems", "Argument1 = {0}", i_attribute);

                // Reads the document, not the toggle's control data, so the result does not depend
                // on whether the toggle has already been refreshed.
                object value = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(i_attribute);

                // Only the two page header/footer switches can make children valid. Any other
                // attribute returns false.
                switch (i_attribute)
                {
                    // Enabled/Disabled of header and footer.
                    case DtAttribute.HeaderFooterDocumentPage:
                    case DtAttribute.HeaderFooterLayoutedPage:
                        if (Convert.ToBoolean(value, CultureInfo.CurrentCulture))
                        {
                            isValidChileItems = true;
                        }
                        break;

                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".isValidChildItems",
                    "Return = {0}", isValidChileItems);
            }

            return isValidChileItems;
        }

        /// <summary>Gets the update object.</summary>
        /// <param name="i_attribute">Attribute.</param>
        /// <returns>Update object.</returns>
        private IList<object> getUpdateObject(DtAttribute i_attribute)
        {
            IList<object> updateObject = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getUpdateObject", "Argument1 = {0}", i_attribute);

                // Rebuilt on every call from the properties, so the lookup reads each lazy
                // instance and creates it if needed.
                Dictionary<DtAttribute, object> attributeDictionary = new Dictionary<DtAttribute, object>()
                {
                    { DtAttribute.HeaderFooterLayoutedPage, this.PrintPgaeHeaderFooter },
                    { DtAttribute.HeaderFooterDocumentPage, this.ManuscriptPgaeHeaderFooter },
                    { DtAttribute.Stamp, this.StampList }
                };

                // Each Settings attribute maps to a header and footer pair, always in
                // header-then-footer order.
                Dictionary<DtAttribute, object[]> attributeListDictionary = new Dictionary<DtAttribute, object[]>()
                {
                    { DtAttribute.HeaderFooterLayoutedPageSettings, new object[] { this.PrintPgaeHeader, this.PrintPgaeFooter } },
                    { DtAttribute.HeaderFooterDocumentPageSettings, new object[] { this.ManuscriptPgaeHeader, this.ManuscriptPgaeFooter } }
                };

                // The three single-control attributes give a one-element list and the two Settings
                // attributes give two. Every other attribute returns null, which callers treat as
                // nothing to update.
                switch (i_attribute)
                {
                    // Enabled/Disabled of header and footer.
                    case DtAttribute.Stamp:
                    case DtAttribute.HeaderFooterLayoutedPage:
                    case DtAttribute.HeaderFooterDocumentPage:
                        updateObject = new List<object>();
                        updateObject.Add(attributeDictionary[i_attribute]);
                        break;

                    // Header and footer file list.
                    case DtAttribute.HeaderFooterLayoutedPageSettings:
                    case DtAttribute.HeaderFooterDocumentPageSettings:
                        // The arrays are never null, so both Settings attributes always yield
                        // their two selectors in a new list the caller may change.
                        if (attributeListDictionary[i_attribute] != null)
                        {
                            updateObject = new List<object>(attributeListDictionary[i_attribute]);
                        }
                        break;

                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getUpdateObject", "Return = {0}", updateObject);
            }

            return updateObject;
        }

        /// <summary>Gets the update object.</summary>
        /// <param name="i_alternativeKind">Alternative kind.</param>
        /// <returns>i_alternativeKind</returns>
        private object getUpdateObject(DtAlternativeKind i_alternativeKind)
        {
            object updateObject = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getUpdateObject", "Argument1 = {0}", i_alternativeKind);

                // Alternative kinds map to single controls. Callers cast the result with as, so an
                // unexpected type becomes null.
                Dictionary<DtAlternativeKind, object> alternativeKindDictionary = new Dictionary<DtAlternativeKind, object>()
                {
                    { DtAlternativeKind.PrintPageHeader, this.PrintPgaeHeader },
                    { DtAlternativeKind.PrintPageFooter, this.PrintPgaeFooter },
                    { DtAlternativeKind.DocumentPageHeader, this.ManuscriptPgaeHeader },
                    { DtAlternativeKind.DocumentPageFooter, this.ManuscriptPgaeFooter },
                    { DtAlternativeKind.Stamp, this.StampList }
                };

                switch (i_alternativeKind)
                {
                    // Header and Footer.
                    case DtAlternativeKind.PrintPageHeader:
                    case DtAlternativeKind.PrintPageFooter:
                    case DtAlternativeKind.DocumentPageHeader:
                    case DtAlternativeKind.DocumentPageFooter:
                    case DtAlternativeKind.Stamp:
                        // Kinds outside these five return null.
                        updateObject = alternativeKindDictionary[i_alternativeKind];
                        break;

                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getUpdateObject", "Return = {0}", updateObject);
            }

            return updateObject;
        }

        /// <summary>Gets the parent object.</summary>
        /// <param name="i_attribute">Attributes.</param>
        /// <returns>Update object.</returns>
        private object getParentObject(DtAttribute i_attribute)
        {
            object parentObject = null;

            // The reverse of getChildObject: each Settings attribute points to the toggle that
            // switches its header and footer on or off.
            Dictionary<DtAttribute, object> attributeDictionary = new Dictionary<DtAttribute, object>()
            {
                { DtAttribute.HeaderFooterLayoutedPageSettings, this.PrintPgaeHeaderFooter },
                { DtAttribute.HeaderFooterDocumentPageSettings, this.ManuscriptPgaeHeaderFooter }
            };

            // HeaderFooter Item.
            if (i_attribute == DtAttribute.HeaderFooterLayoutedPageSettings ||
                i_attribute == DtAttribute.HeaderFooterDocumentPageSettings)
            {
                // Any attribute other than the two Settings ones returns null. updateDisplayState
                // then leaves that selector's IsEnabled unchanged.
                if (attributeDictionary[i_attribute] != null)
                {
                    parentObject = attributeDictionary[i_attribute];
                }
            }

            return parentObject;
        }

        /// <summary>Gets the child object.</summary>
        /// <param name="i_attribute">Attribute.</param>
        /// <returns>Update object.</returns>
        private IList<object> getChildObject(DtAttribute i_attribute)
        {
            IList<object> childObject = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getChildObject", "Argument1 = {0}", i_attribute);

                // Page toggle attributes map to the selectors they show or hide.
                // updateChildDisplayState uses the result.
                Dictionary<DtAttribute, object[]> attributeListDictionary = new Dictionary<DtAttribute, object[]>()
                {
                    { DtAttribute.HeaderFooterLayoutedPage, new object[] { this.PrintPgaeHeader, this.PrintPgaeFooter } },
                    { DtAttribute.HeaderFooterDocumentPage, new object[] { this.ManuscriptPgaeHeader, this.ManuscriptPgaeFooter } }
                };

                switch (i_attribute)
                {
                    // HeaderFooter Item.
                    case DtAttribute.HeaderFooterLayoutedPage:
                    case DtAttribute.HeaderFooterDocumentPage:
                        // Other attributes return null, so only HeaderFooterLayoutedPage and
                        // HeaderFooterDocumentPage have children.
                        if (attributeListDictionary[i_attribute] != null)
                        {
                            childObject = new List<object>(attributeListDictionary[i_attribute]);
                        }
                        break;

                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getChildObject", "Return = {0}", childObject);
            }

            return childObject;
        }

        #endregion Update Page Settings Helper Group

        #region Other Method

        /// <summary>Process of restoration to be performed when the error occurred (CIwException).</summary>
        /// <param name="i_itemKey">Binding source key.</param>
        private void restorationPageSettingsView(DtBindingSourceKey i_itemKey)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("restorationPageSettingsView"),
                    "Argument1 = {0}", i_itemKey);

                // Restore alternative/selection.
                IList<DtAlternativeKind> updateAlternativeKinds = new List<DtAlternativeKind>();
                // Each key restores one alternative kind and its Settings attribute. For
                // PrintPgaeHeader, the print header list is rebuilt, and both print selectors are
                // re-selected and re-enabled, because HeaderFooterLayoutedPageSettings maps to
                // both.
                IList<DtAttribute> updateAttributes = new List<DtAttribute>();

                // Unknown keys leave both lists empty. updatePageSettings then skips every step
                // and only moves the updating counter.
                switch (i_itemKey)
                {
                    case DtBindingSourceKey.PrintPgaeHeader:
                        updateAttributes.Add(DtAttribute.HeaderFooterLayoutedPageSettings);
                        updateAlternativeKinds.Add(DtAlternativeKind.PrintPageHeader);
                        break;

                    case DtBindingSourceKey.PrintPgaeFooter:
                        updateAttributes.Add(DtAttribute.HeaderFooterLayoutedPageSettings);
                        updateAlternativeKinds.Add(DtAlternativeKind.PrintPageFooter);
                        break;

                    case DtBindingSourceKey.ManuscriptPgaeHeader:
                        updateAttributes.Add(DtAttribute.HeaderFooterDocumentPageSettings);
                        updateAlternativeKinds.Add(DtAlternativeKind.DocumentPageHeader);
                        break;

                    case DtBindingSourceKey.ManuscriptPgaeFooter:
                        updateAttributes.Add(DtAttribute.HeaderFooterDocumentPageSettings);
                        updateAlternativeKinds.Add(DtAlternativeKind.DocumentPageFooter);
                        break;

                    case DtBindingSourceKey.Stamp:
                        updateAttributes.Add(DtAttribute.Stamp);
                        updateAlternativeKinds.Add(DtAlternativeKind.Stamp);
                        break;

                    default:
                        break;
                }

                // Goes through the normal refresh, so restoration also rebuilds the custom
                // settings list and re-runs the image path step for header/footer keys.
                this.updatePageSettings(updateAttributes, updateAlternativeKinds);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("restorationPageSettingsView"));
            }
        }

        /// <summary>Begin updation.</summary>
        private void beginUpdating()
        {
            string logMethod = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("beginUpdating");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logMethod);

                // A counter rather than a flag, so nested updates keep commands disabled until the
                // outermost endUpdating.
                this.m_updatingCount++;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionStart(logMethod);
            }
        }

        /// <summary>End updation.</summary>
        private void endUpdating()
        {
            string logMethod = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("endUpdating");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logMethod);

                // Guarded so an extra endUpdating cannot wrap the unsigned counter below zero.
                // Surplus calls are ignored.
                if (this.m_updatingCount > 0u)
                {
                    this.m_updatingCount--;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionStart(logMethod);
            }
        }

        /// <summary>Determines whether undergoing a update.</summary>
        /// <returns>{true : undergoing a update, false : are not undergoing a update}</returns>
        private bool isUpdating()
        {
            string logMethod = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isUpdating");
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logMethod);

                // Any nonzero count means an update is running, which makes
                // CanExecutePageSettings, and with it every command, report false.
                result = (this.m_updatingCount != 0u);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionStart(logMethod, "Return = {0}", result);
            }
            return result;
        }
        #endregion Other Method

        #endregion
    }
}
