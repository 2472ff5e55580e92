/*
 * A view model for the original-document list in the binder editor. It exposes the shared
 * component's OriginalDocument element (file list, selection mode, view commands) to the view,
 * plus commands that are created on first access and then cached. Selection flows both ways.
 * SelectingCommand pushes the list's selection into the selection editor, and
 * selectionChangedEventHandler pushes editor changes back through ChangeSelectionCommand. The
 * m_isSelectionChanging flag, set only during the push back, disables SelectingCommand so the two
 * directions do not feed each other. Drag-over and drop of files go through the import processor,
 * and the drop queues the import on the dispatcher.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Processor.Import;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using CDtImportFileEventArgs = Selnevel.elroVo.Editor.Binder.Editor.Processor.Import.CDtImportFileEventArgs;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    internal class CDtOriginalDocumentListViewModel : CDtViewModelBase
    {
        /// <summary>
        /// Passed as the caller name when edit commands are fetched from the DocumentEdit
        /// component, so those commands are created under this class's name.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOriginalDocumentListViewModel";

        #region Class Method
        /// <summary>
        /// オブジェクトの文字列表現を取得します。
        /// </summary>
        /// <returns>オブジェクトの文字列表現。</returns>
        public override string ToString()
        {
            // Reads the backing fields of the lazily created commands rather than their
            // properties, so calling ToString does not create commands as a side effect. A command
            // not yet created formats as an empty string, because AppendFormat writes a null
            // argument as empty.
            StringBuilder result = new StringBuilder();
            result.AppendFormat(CultureInfo.CurrentCulture, @"Base: {0}", base.ToString());
            result.AppendFormat(CultureInfo.CurrentCulture, @", FileList: {0}", this.FileList);
            result.AppendFormat(CultureInfo.CurrentCulture, @", SelectionMode: {0}", this.SelectionMode);
            result.AppendFormat(CultureInfo.CurrentCulture, @", BinderStatusViewModel: {0}", this.BinderStatusViewModel);
            result.AppendFormat(CultureInfo.CurrentCulture, @", Element: {0}", this.Element);
            result.AppendFormat(CultureInfo.CurrentCulture, @", RequestDataInitializationCommand: {0}", this._requestDataInitializationCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", BringIntoViewCommand: {0}", this.BringIntoViewCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", SetKeyboardFocusCommand: {0}", this.SetKeyboardFocusCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", SelectingCommand: {0}", this._selectingCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", ChangeSelectionCommand: {0}", this.ChangeSelectionCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", ExportOriginalDocumentsCommand: {0}", this._exportOriginalDocumentsCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", RemoveOriginalDocumentsCommand: {0}", this._removeOriginalDocumentsCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", SelectDocumentAllCommand: {0}", this._selectDocumentAllCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", InsertBlankPageCommand: {0}", this._insertBlankPageCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", RotatePagesCommand: {0}", this._rotatePagesCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", DragOverCommand: {0}", this.m_dragOverCommand);
            result.AppendFormat(CultureInfo.CurrentCulture, @", DropCommand: {0}", this.m_dropCommand);
            return result.ToString();
        }

        #endregion

        #region Class Property
        /// <summary>
        /// Returns the element's collection instance itself rather than a copy, so the view binds
        /// to the same collection the component changes.
        /// </summary>
        public ObservableCollection<CDtOriginalDocumentListViewItemData> FileList
        {
            get { return this.m_binderViewModelComponent.OriginalDocument.FileList; }
        }
        /// <summary>
        /// Read on each access from the element, so it always reflects the element's current mode.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return this.m_binderViewModelComponent.OriginalDocument.SelectionMode; }
        }
        public CDtBinderStatusViewModel BinderStatusViewModel
        {
            get { return this.m_binderViewModelComponent.BinderStatusViewModel; }
        }
        /// <summary>
        /// Gives the view direct access to the same OriginalDocument element the other properties
        /// read from.
        /// </summary>
        public Component.Element.CDtOriginalDocumentElement Element
        {
            get { return this.m_binderViewModelComponent.OriginalDocument; }
        }
        /// <summary>
        /// Created on first get and cached in the field. It has no can-execute check, and logging
        /// is turned off for it.
        /// </summary>
        public ICommand RequestDataInitializationCommand
        {
            get
            {
                if (this._requestDataInitializationCommand == null)
                {
                    this._requestDataInitializationCommand = new CDtIntegrateRelayCommand(this.requestDataInitializationCommandExecute, i_isLogCommand: false);
                }
                return this._requestDataInitializationCommand;
            }
        }
        /// <summary>
        /// Both accessors read and write the element's property, so a command assigned here is the
        /// one the element holds, and this class keeps no copy of its own.
        /// </summary>
        public ICommand BringIntoViewCommand
        {
            get { return this.m_binderViewModelComponent.OriginalDocument.BringIntoViewCommand; }
            set { this.m_binderViewModelComponent.OriginalDocument.BringIntoViewCommand = value; }
        }
        /// <summary>
        /// Stored on the element in the same way as BringIntoViewCommand, so the element and the
        /// view share one instance.
        /// </summary>
        public ICommand SetKeyboardFocusCommand
        {
            get { return this.m_binderViewModelComponent.OriginalDocument.SetKeyboardFocusCommand; }
            set { this.m_binderViewModelComponent.OriginalDocument.SetKeyboardFocusCommand = value; }
        }
        /// <summary>
        /// Its can-execute check returns false while m_isSelectionChanging is set. A selection the
        /// list raises while this class is pushing an editor change into the view is therefore not
        /// sent back into the selection editor.
        /// </summary>
        public ICommand SelectingCommand {
            get {
                if (this._selectingCommand == null) {
                    this._selectingCommand = new CDtIntegrateRelayCommand(this.selectingCommandExecute, this.selectingCommandCanExecute, this.BinderStatusViewModel.CommonStatusViewModel, i_isLogCommand: false);
                }
                return this._selectingCommand;
            }
        }
        /// <summary>
        /// Assigned from outside. selectionChangedEventHandler calls it with a tuple of indexes and
        /// a flag that is true for added indexes and false for removed ones; while it is null,
        /// editor selection changes are not forwarded.
        /// </summary>
        public ICommand ChangeSelectionCommand { get; set; }
        /// <summary>
        /// Built on first get as an edit-document command for the Edit function. Its enablement
        /// comes from the element's CanExportOriginalDocuments through the can-execute method
        /// below.
        /// </summary>
        public ICommand ExportOriginalDocumentsCommand
        {
            get { 
                if (this._exportOriginalDocumentsCommand == null)
                {
                    this._exportOriginalDocumentsCommand = new CDtEditDocumentRelayCommand(this.exportOriginalDocumentsCommandExecute, this.canExportOriginalDocumentsCommandExecute, this.BinderStatusViewModel.CommonStatusViewModel, DtEditRelayCommandFunction.Edit);
                }
                return this._exportOriginalDocumentsCommand;
            }
        }
        /// <summary>
        /// Created the same way as the export command. The can-execute check passes the command
        /// parameter on to the element, while execution calls the element without it.
        /// </summary>
        public ICommand RemoveOriginalDocumentsCommand
        {
            get { 
                if (this._removeOriginalDocumentsCommand == null)
                {
                    this._removeOriginalDocumentsCommand = new CDtEditDocumentRelayCommand(this.removeOriginalDocumentsCommandExecute, this.canRemoveOriginalDocumentsCommandExecute, this.BinderStatusViewModel.CommonStatusViewModel, DtEditRelayCommandFunction.Edit);
                }
                return this._removeOriginalDocumentsCommand;
            }
        }
        /// <summary>
        /// Fetched once from the DocumentEdit component by routed-command key and cached, so later
        /// gets return the same instance. Cut, Copy, BeginRenameChapter, InsertBlankPage and
        /// RotatePages follow the same pattern.
        /// </summary>
        public ICommand DeleteDocumentItemsCommand
        {
            get { 
                if (this._deleteDocumentItemsCommand == null)
                {
                    this._deleteDocumentItemsCommand = this.m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.DeleteDocumentItems, LOG_CLASS_NAME);
                }
                return this._deleteDocumentItemsCommand;
            }
        }
        public ICommand CutCommand { 
            get {
                if (this._cutCommand == null)
                {
                    this._cutCommand = this.m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.Cut, LOG_CLASS_NAME);
                }
                return this._cutCommand;
            }
        }
        public ICommand CopyCommand { 
            get {
                if (this._copyCommand == null)
                {
                    this._copyCommand = this.m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.Copy, LOG_CLASS_NAME);
                }
                return this._copyCommand;
            } 
        }
        public ICommand BeginRenameChapterCommand
        {
            get
            {
                if (this._beginRenameChapterCommand == null)
                {
                    this._beginRenameChapterCommand = this.m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.RenameChapter, LOG_CLASS_NAME);
                }
                return this._beginRenameChapterCommand;
            }
        }
        /// <summary>
        /// A plain relay command with logging turned off. Its work is done by the OtherSettings
        /// component, not the OriginalDocument element.
        /// </summary>
        public ICommand SelectDocumentAllCommand {
            get {
                if (this._selectDocumentAllCommand == null) {
                    this._selectDocumentAllCommand = new CDtIntegrateRelayCommand(this.selectDocumentAllCommandExecute, i_isLogCommand: false);
                }
                return this._selectDocumentAllCommand;
            }
        }

        public ICommand InsertBlankPageCommand
        {
            get {
                if (this._insertBlankPageCommand == null)
                {
                    this._insertBlankPageCommand = this.m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.InsertBlankPage, LOG_CLASS_NAME);
                }
                return this._insertBlankPageCommand;
            }
        }
        public ICommand RotatePagesCommand {
            get {
                if (this._rotatePagesCommand == null)
                {
                    this._rotatePagesCommand = this.m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(DtEditRoutedCommand.RotatePages, LOG_CLASS_NAME);
                }
                return this._rotatePagesCommand;
            }
        }
        /// <summary>
        /// The ?? assignment creates the command on the first get and returns the cached one
        /// afterwards. Logging is turned off, while DropCommand leaves the logging flag at its
        /// default.
        /// </summary>
        public ICommand DragOverCommand
        {
            get { return this.m_dragOverCommand ?? (this.m_dragOverCommand = new CDtIntegrateRelayCommand((parameter) => { this.dragOverCommandExecute(parameter); }, i_isLogCommand: false)); }
        }
        public ICommand DropCommand
        {
            get { return this.m_dropCommand ?? (this.m_dropCommand = new CDtIntegrateRelayCommand((parameter) => { this.dropCommandExecute(parameter); })); }
        }
        #endregion

        #region Class Command Execute Method
        /// <summary>
        /// Passes the parameter unchanged to the component's own initialization command. This
        /// wrapper only adds start and end logging.
        /// </summary>
        private void requestDataInitializationCommandExecute(object i_paramter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.requestDataInitializationCommandExectute", "Argument1 = {0}", i_paramter);

                this.m_binderViewModelComponent.RequestDataInitializationCommand.Execute(i_paramter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.requestDataInitializationCommandExectute");
            }
        }
        /// <summary>
        /// This is the guard that breaks the selection feedback loop; see
        /// selectionChangedEventHandler.
        /// </summary>
        private bool selectingCommandCanExecute(object i_parameter)
        {
            return this.m_isSelectionChanging == false;
        }
        /// <summary>
        /// The parameter must be a CDtTriggerActionCommandArgs whose CommandParameter is an IList
        /// of the list's selected items. Any other shape leaves selectedItems null, and nothing is
        /// changed. A present but empty list clears the original-document selection. A non-empty
        /// list is converted to indexes and selected, with the list view named as the trigger.
        /// </summary>
        private void selectingCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.selectingCommandExecute", "Argument1 = {0}", i_parameter);

                List<CDtOriginalDocumentListViewItemData> selectedItems = null;
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                if (args != null) {
                    IList commandParameter = args.CommandParameter as IList;
                    if (commandParameter != null) {
                        // OfType drops any element that is not a list item, so a mixed IList
                        // yields only the matching items. That can leave the list empty, which
                        // takes the unselect-all branch.
                        selectedItems = commandParameter.OfType<CDtOriginalDocumentListViewItemData>().ToList();
                    }
                }

                if (selectedItems != null) {
                    IDtSelectionEditor selectionEditor = this.BinderStatusViewModel.GetSelectionEditor();
                    if (0 < selectedItems.Count) {
                        IList<int> selectedIndex = this.m_binderViewModelComponent.OriginalDocument.ConvertItemToIndex(selectedItems);
                        // Indexes below zero are dropped before selecting. For example, if
                        // ConvertItemToIndex returns [2, -1, 5], the editor receives [2, 5]; if it
                        // returns only negative values, an empty list is passed rather than
                        // unselect-all being called.
                        selectionEditor.SelectOriginalDocument(selectedIndex.Where(n => 0 <= n).ToList(), DtSelectionTrigger.OriginalDocumentList);
                    }
                    else {
                        selectionEditor.UnSelectOriginalDocumentAll(DtSelectionTrigger.OriginalDocumentList);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.selectingCommandExecute");
            }
        }
        /// <summary>
        /// Returns the element's answer and logs it. If the element throws, the exception escapes,
        /// with the end log still written by finally.
        /// </summary>
        private bool canExportOriginalDocumentsCommandExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.canExportOriginalDocumentsCommandExecute", "Argument1 = {0}", i_parameter);

                canExecute = this.m_binderViewModelComponent.OriginalDocument.CanExportOriginalDocuments();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.canExportOriginalDocumentsCommandExecute", "Return = {0}", canExecute);
            }
            return canExecute;
        }
        /// <summary>
        /// Errors from the export are logged and then rethrown with throw;, which keeps the
        /// original stack trace, so callers still see the failure.
        /// </summary>
        private void exportOriginalDocumentsCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.exportOriginalDocumentsCommandExecute", "Argument1 = {0}", i_parameter);

                this.m_binderViewModelComponent.OriginalDocument.ExportOriginalDocuments();
            }
            catch( Exception ex ) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.exportOriginalDocumentsCommandExecute");
            }
        }
        /// <summary>
        /// The command parameter is passed through to the element, so the element's rule decides
        /// whether removal is enabled for it.
        /// </summary>
        private bool canRemoveOriginalDocumentsCommandExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.canRemoveOriginalDocumentsCommandExecute", "Argument1 = {0}", i_parameter);

                canExecute = m_binderViewModelComponent.OriginalDocument.CanRemoveOriginalDocuments(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.canRemoveOriginalDocumentsCommandExecute", "Return = {0}", canExecute);
            }
            return canExecute;
        }
        /// <summary>
        /// Calls the element's remove without the command parameter and with no catch, so any
        /// exception reaches the command's caller after the end log.
        /// </summary>
        private void removeOriginalDocumentsCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.removeOriginalDocumentsCommandExecute", "Argument1 = {0}", i_parameter);

                this.m_binderViewModelComponent.OriginalDocument.RemoveOriginalDocuments();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.removeOriginalDocumentsCommandExecute");
            }
        }
        /// <summary>
        /// Delegates to OtherSettings.SelectDocumentAll, and the selection change that results
        /// reaches this list only through the SelectionChanged event.
        /// </summary>
        private void selectDocumentAllCommandExecute(object i_parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.selectDocumentAllCommandExecute", "Argument1 = {0}", new object[]{
                    i_parameter});

                this.m_binderViewModelComponent.OtherSettings.SelectDocumentAll();
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.selectDocumentAllCommandExecute");
            }
        }
        #endregion

        #region Class EventHandler
        /// <summary>
        /// Runs when the binder status view model raises SelectionChanged. The previous flag value
        /// is saved and restored in finally, rather than reset to false, so a nested call does not
        /// clear the flag while an outer call is still running. Added indexes are sent before
        /// removed ones. For example, added [1, 3] and removed [0] give Execute(([1, 3], true)) and
        /// then Execute(([0], false)). Each call is checked with CanExecute, and both tuples are
        /// built even when a list is empty.
        /// </summary>
        private void selectionChangedEventHandler(object i_sender, CDtSelectionChangedEventArgs i_args)
        {
            var lastIsSelectionChanging = this.m_isSelectionChanging;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.selectionChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // While this is true, SelectingCommand cannot execute, so list selection events
                // raised by the command below are ignored.
                this.m_isSelectionChanging = true;
                if (this.ChangeSelectionCommand != null) {
                    var addArgs = new Tuple<IList<int>, bool>(i_args.OriginalDocumentListChangedData.AddedIndexes.ToList(), true);
                    if (this.ChangeSelectionCommand.CanExecute(addArgs)) {
                        this.ChangeSelectionCommand.Execute(addArgs);
                    }
                    var removeArgs = new Tuple<IList<int>, bool>(i_args.OriginalDocumentListChangedData.RemovedIndexes.ToList(), false);
                    if (this.ChangeSelectionCommand.CanExecute(removeArgs)) {
                        this.ChangeSelectionCommand.Execute(removeArgs);
                    }
                }
            }
            finally
            {
                this.m_isSelectionChanging = lastIsSelectionChanging;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.selectionChangedEventHandler");
            }
        }
        /// <summary>
        /// A null parameter throws ArgumentNullException. When the common status allows import and
        /// the dragged data is an importable file, the effect is Copy; otherwise it is None. The
        /// event is marked handled so the routed DragOver event stops here.
        /// </summary>
        private void dragOverCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.dragOverCommandExecute", "Argument1 = {0}", i_parameter);
                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }

                // The as casts yield null for a parameter that is not a trigger-action argument or
                // whose event is not a DragEventArgs.
                var dragArgs = (i_parameter as CDtTriggerActionCommandArgs).EventArgs as DragEventArgs;
                if (this.BinderStatusViewModel.CommonStatusViewModel.CanImport())
                {
                    if (dragArgs != null)
                    {
                        if (CDtBaseImportProcessor.CanImportFile(dragArgs.Data))
                        {
                            dragArgs.Effects = DragDropEffects.Copy;
                        }
                        else
                        {
                            dragArgs.Effects = DragDropEffects.None;
                        }
                    }
                }
                else
                {
                    dragArgs.Effects = DragDropEffects.None;
                }
                // Handled is set on every path through this method, so no other handler acts on
                // DragOver.
                dragArgs.Handled = true;
            }
            finally 
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.dragOverCommandExecute");
            }
        }
        /// <summary>
        /// The performance mark is logged before the try block, so it is written even when the
        /// argument check below throws.
        /// </summary>
        private void dropCommandExecute(object i_parameter)
        {
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartDropImport_OriginalDocument");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalDocumentListViewModel.dropCommandExecute", "Argument1 = {0}", i_parameter);
                if (i_parameter == null)
                {
                    throw new ArgumentNullException(nameof(i_parameter));
                }
                // Resolves the DragEventArgs in the same way as dragOverCommandExecute.
                var dragArgs = (i_parameter as CDtTriggerActionCommandArgs).EventArgs as DragEventArgs;
                if (this.BinderStatusViewModel.CommonStatusViewModel.CanImport())
                {
                    // Data that cannot be imported skips the import entirely; on that path Effects
                    // is not assigned here.
                    if (dragArgs != null && CDtBaseImportProcessor.CanImportFile(dragArgs.Data))
                    {
                        dragArgs.Effects = DragDropEffects.Copy;
                        // The current thread's window is passed to the data-object analysis below.
                        Window mainwindow = CDtUIUtility.GetCurrentThreadWindow();

                        CDtImportFileEventArgs importArgs = new CDtImportFileEventArgs();
                        importArgs.ImportChapterIndex = -1;
                        bool isExistMultiImport = false;
                        // ImportProcessor must be a CDtBaseImportProcessor at run time, or this
                        // cast throws InvalidCastException. Per the comment below, the result
                        // tells whether the drop holds more than one item. The sort dialog is
                        // shown only when the system setting is on and that result is true; for
                        // instance, with the setting off the flag is false whatever was dropped.
                        isExistMultiImport = ((CDtBaseImportProcessor)BinderStatusViewModel.CommonStatusViewModel.ImportProcessor).Helper.DataObjectAnalysis(dragArgs.Data, mainwindow);
                        // ドラッグが複数かどうかと、ソートダイアログを表示する設定かどうかを判定
                        importArgs.IsShowSortImportDialog = CDtSystemSettingsManager.IsShowImportDialog ? isExistMultiImport : false;
                        // The import is queued with BeginInvoke rather than run inline, so the
                        // drop handler returns and Handled is set before the import starts.
                        // importArgs is captured by the lambda and must not be changed after this
                        // point.
                        CDtUIUtility.GetDispatcher().BeginInvoke(
                            new Action(() => 
                            {
                                this.BinderStatusViewModel.BinderImportProcessor.Import(importArgs, true);
                            }));
                    }
                }
                else
                {
                    dragArgs.Effects = DragDropEffects.None;
                }
                // Marks the drop handled on every path that reaches this line, so the routed Drop
                // event is not processed further.
                dragArgs.Handled = true;
            }
            finally 
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalDocumentListViewModel.dropCommandExecute");
            }
        }
        #endregion

        /// <summary>
        /// Chains to the public constructor with a null component.
        /// </summary>
        private CDtOriginalDocumentListViewModel() :this(null) { }
        /// <summary>
        /// The component must be stored before SelectionChanged is subscribed, because
        /// BinderStatusViewModel reads through m_binderViewModelComponent. Swapping the two lines
        /// would dereference a null field.
        /// </summary>
        public CDtOriginalDocumentListViewModel(CDtBinderViewModelComponent i_binderViewModelComponent)
        {
            try
            {
                // The argument text logged here is the literal parameter name; the next line logs
                // the actual component value.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { "i_binderViewModelComponent" });
                CDtDefines.Logger.LogInformation(this.GetType().Name + " . " + MethodBase.GetCurrentMethod().Name + ":Argument1 = {0}", i_binderViewModelComponent);

                this.m_binderViewModelComponent = i_binderViewModelComponent;
                this.BinderStatusViewModel.SelectionChanged += selectionChangedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #region Class field
        /// <summary>
        /// The source for every delegating property and command in this class, set once in the
        /// constructor.
        /// </summary>
        private CDtBinderViewModelComponent m_binderViewModelComponent;
        /// <summary>
        /// True only while selectionChangedEventHandler is pushing editor changes into the view; it
        /// is read by selectingCommandCanExecute.
        /// </summary>
        private bool m_isSelectionChanging;
        /// <summary>
        /// The command fields below stay null until the matching property's first get creates the
        /// command; ToString reads them directly.
        /// </summary>
        private CDtIntegrateRelayCommand _requestDataInitializationCommand;
        private CDtIntegrateRelayCommand _selectingCommand;
        private CDtEditDocumentRelayCommand _exportOriginalDocumentsCommand;
        private CDtEditDocumentRelayCommand _removeOriginalDocumentsCommand;
        private CDtEditDocumentRelayCommand _deleteDocumentItemsCommand;
        private CDtEditDocumentRelayCommand _cutCommand;
        private CDtEditDocumentRelayCommand _copyCommand;
        private CDtEditDocumentRelayCommand _beginRenameChapterCommand;
        private CDtIntegrateRelayCommand _selectDocumentAllCommand;
        private CDtEditDocumentRelayCommand _insertBlankPageCommand;
        private CDtEditDocumentRelayCommand _rotatePagesCommand;
        private CDtIntegrateRelayCommand m_dragOverCommand;
        private CDtIntegrateRelayCommand m_dropCommand;
        #endregion
    }
}
