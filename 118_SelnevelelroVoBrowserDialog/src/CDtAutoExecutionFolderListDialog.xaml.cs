/*
 * Shows a list of auto-execution folder targets and lets the user add, edit, delete, start, stop
 * and export them, with the work itself done by delegates handed in through the dialog data. The
 * constructor unpacks a six-element object array into a view model, the button-work, close and
 * export delegates, and a logic view model. Each button handler records its kind in m_buttonType
 * and calls the work delegate. The list changes only when a caller later runs
 * UpdateAutoExecutionTargetList, which reads that recorded kind and the current selection.
 * UpdateDialogEnable switches a wait cursor and blocks window closing while that work is pending.
 * On close, the close delegate runs unless closing was cancelled or IsSettingListChanged is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.PrintTemplateDialog;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Auto execution folder list dialog interaction logic
    /// </summary>
    public sealed partial class CDtAutoExecutionFolderListDialog : CDtDialogBase
    {
        #region Enum
        /// <summary>
        /// Auto execution folder based button type
        /// </summary>
        public enum DtAutoExecutionFolderListButtonType
        {
            /// <summary>
            /// Default
            /// </summary>
            None = 0,

            /// <summary>
            /// Add type
            /// </summary>
            Add,

            /// <summary>
            /// Edit type
            /// </summary>
            Edit,

            /// <summary>
            /// Delete type
            /// </summary>
            Delete,

            /// <summary>
            /// Start type
            /// </summary>
            Start,

            /// <summary>
            /// Stop type
            /// </summary>
            Stop
        }
        #endregion

        #region Fields
        /// <summary>
        /// Button work delegate
        /// </summary>
        private DoAutoExecutionFolderListButtonDelegate m_autoExecutionTargetListButtonWorkDelegate;

        /// <summary>
        /// Close dialog delegate
        /// </summary>
        private CloseAutoExecutionFoldertListDialogDelegate m_autoExecutionTargetListCloseDelegate;

        /// <summary>
        /// Export auto execution targets delegate
        /// </summary>
        private ExportAutoExecutionFolderListDelegate m_autoExecutionTargetListExportDelegate;

        /// <summary>
        /// Auto execution folder based view model
        /// </summary>
        private CDtAutoExecutionFolderListDialogViewModel m_dialogVM;

        /// <summary>
        /// Logic view model
        /// </summary>
        private CDtLogicViewModel m_logicVewModel;

        /// <summary>
        /// Button type
        /// </summary>
        private DtAutoExecutionFolderListButtonType m_buttonType;

        /// <summary>
        /// Cursor
        /// </summary>
        private Cursor m_defaultCursor;

        /// <summary>
        /// Whether cancel close window
        /// </summary>
        private bool m_isCloseCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// Initializes a new instance of the CDtAutoExecutionFolderListDialog class
        /// </summary>
        /// <param name="i_dialogData"> Dialog data </param>
        public CDtAutoExecutionFolderListDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The try/finally pairs the start log with an end log even when InitializeComponent or
            // the unpacking below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                this.InitializeComponent();

                // A null dialog data object or IndividualData of another type both give null here,
                // so the whole unpacking block is skipped.
                object[] i_individualData = i_dialogData?.IndividualData as object[];

                // Only an array of exactly six elements is unpacked; any other length leaves every
                // field unset, and the bound properties then return null.
                if (i_individualData != null && i_individualData.Length == 6)
                {
                    // Element 0 must be the target list; if it is another type, the view model and
                    // delegates stay unset, but the logic view model is still read below.
                    List<CDtAutoExecutionFolderListDialogData> tempAutoExecutionTargetList = i_individualData[0] as List<CDtAutoExecutionFolderListDialogData>;

                    if (tempAutoExecutionTargetList != null)
                    {
                        // Element 1 is cast directly rather than with "as", so an element of
                        // another type throws InvalidCastException here, while null passes through
                        // to the view model.
                        this.m_dialogVM = new CDtAutoExecutionFolderListDialogViewModel(tempAutoExecutionTargetList, (GetRemainMonitorTargetCountDelegate)i_individualData[1]);
                        // Binding targets in the XAML resolve against the view model, while this
                        // window's own AutoExecutionTargetRemain and AutoExecutionTargetList
                        // properties wrap it for code.
                        this.DataContext = this.m_dialogVM;

                        // Elements 2 to 4 use "as", so a wrong type leaves the matching delegate
                        // null rather than throwing.
                        this.m_autoExecutionTargetListButtonWorkDelegate = i_individualData[2] as DoAutoExecutionFolderListButtonDelegate;
                        this.m_autoExecutionTargetListCloseDelegate = i_individualData[3] as CloseAutoExecutionFoldertListDialogDelegate;
                        this.m_autoExecutionTargetListExportDelegate = i_individualData[4] as ExportAutoExecutionFolderListDelegate;

                        // Must run after the view model exists, because it iterates
                        // AutoExecutionTargetList, which reads m_dialogVM; it may mark items as
                        // start errors before they are shown.
                        this.checkStartError();

                        // The view shows the view model's own list, so SelectedIndex on the view
                        // and the indexes used in UpdateAutoExecutionTargetList refer to the same
                        // list.
                        this.m_autoExecutionTargetListView.ItemsSource = this.m_dialogVM.AutoExecutionTargetList;
                    }

                    // Element 5 is read whenever the array has six elements, even when element 0
                    // was not a list.
                    this.m_logicVewModel = i_individualData[5] as CDtLogicViewModel;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region Property for binding data
        /// <summary>
        /// Gets auto execution targets remain
        /// </summary>
        public string AutoExecutionTargetRemain
        {
            get
            {
                if (this.m_dialogVM != null)
                {
                    // Formats the localized remaining-count text with the view model's current
                    // remaining value, so each read reflects the latest count.
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0005", this.m_dialogVM.AutoExecutionTargetRemain);
                }
                else
                {
                    // Null until the constructor has created the view model.
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets auto execution target list
        /// </summary>
        public IList<CDtAutoExecutionFolderListDialogData> AutoExecutionTargetList
        {
            get
            {
                if (this.m_dialogVM != null)
                {
                    // Returns the same list instance the view model holds, not a copy, so callers
                    // that change it change what the dialog shows.
                    return this.m_dialogVM.AutoExecutionTargetList;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether setting list changed
        /// </summary>
        public bool IsSettingListChanged { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Update Auto execution folder list
        /// </summary>
        /// <param name="i_updateTarget">Auto execution folder based data</param>
        /// <returns>Whether setting list change</returns>
        public bool UpdateAutoExecutionTargetList(CDtAutoExecutionFolderListDialogData i_updateTarget)
        {
            // The selection is captured before the list changes, since RemoveAt and Insert move or
            // clear the selection.
            int selectedIndex = this.m_autoExecutionTargetListView.SelectedIndex;
            bool isSettingListChange = false;

            // A null target changes nothing and the method returns false.
            if (i_updateTarget != null)
            {
                // Add appends and selects the new last item; for example, with 3 items the new one
                // lands at index 3 and that index is selected.
                if (this.m_buttonType.Equals(DtAutoExecutionFolderListButtonType.Add))
                {
                    this.m_dialogVM.AutoExecutionTargetList.Add(i_updateTarget);
                    this.focusAndSelectListItemAt(this.m_dialogVM.AutoExecutionTargetList.Count - 1);

                    isSettingListChange = true;
                }
                else if (this.m_buttonType.Equals(DtAutoExecutionFolderListButtonType.Delete))
                {
                    // Delete removes the row selected at the moment this method runs, then selects
                    // the first row; if the list is now empty, focusAndSelectListItemAt returns
                    // without doing anything.
                    this.m_dialogVM.AutoExecutionTargetList.RemoveAt(selectedIndex);
                    this.focusAndSelectListItemAt(0);

                    isSettingListChange = true;
                }
                else if (this.m_buttonType.Equals(DtAutoExecutionFolderListButtonType.Start) ||
                         this.m_buttonType.Equals(DtAutoExecutionFolderListButtonType.Stop) ||
                         this.m_buttonType.Equals(DtAutoExecutionFolderListButtonType.Edit))
                {
                    // Start, Stop and Edit replace the selected row in place by removing it and
                    // inserting the new data at the same index, so the row keeps its position; for
                    // example, row 2 of 5 stays at row 2.
                    this.m_dialogVM.AutoExecutionTargetList.RemoveAt(selectedIndex);
                    this.m_dialogVM.AutoExecutionTargetList.Insert(selectedIndex, i_updateTarget);
                    this.focusAndSelectListItemAt(selectedIndex);

                    isSettingListChange = true;
                }
            }

            // False when the target is null or when m_buttonType is still None because no button
            // has run.
            return isSettingListChange;
        }

        /// <summary>
        /// Update Dialog enable
        /// </summary>
        /// <param name="i_isEnable">Whether this dialog is enable</param>
        public void UpdateDialogEnable(bool i_isEnable)
        {
            // Only InvalidOperationException is caught; the cursor is then put back so the window
            // is not left showing the wait cursor.
            try
            {
                if (i_isEnable)
                {
                    // Re-evaluates which buttons apply to the current selection before the normal
                    // cursor is restored.
                    this.setDialogEnable();
                    this.Cursor = this.m_defaultCursor;
                }
                else
                {
                    // Disabling only shows the wait cursor; the buttons keep their current enabled
                    // state.
                    this.Cursor = Cursors.Wait;
                }

                // While disabled, the Closing handler cancels every close attempt, so the window
                // cannot close while delegate work is pending.
                this.m_isCloseCancel = !i_isEnable;
            }
            catch (InvalidOperationException exception)
            {
                // The exception is logged and not rethrown, so callers of UpdateDialogEnable never
                // see it.
                CDtDefines.Logger.LogErrorException(exception);
                this.Cursor = this.m_defaultCursor;
            }
        }

        /// <summary>
        /// Sets MinWidth and MinHeight as Width and Height on loading window.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The base call runs first so the window's source and first layout exist before its
            // size is read.
            base.OnSourceInitialized(e);

            // The size reached while sizing to content becomes the minimum, so the user can
            // enlarge the window but not shrink it below its initial layout.
            this.MinWidth = this.ActualWidth;
            this.MinHeight = this.ActualHeight;
            // Clearing SizeToContent after the minimums are taken lets later user resizing stick
            // instead of snapping back to the content size.
            this.ClearValue(Window.SizeToContentProperty);
        }
        #endregion

        #region Window Event Handler

        /// <summary>
        /// Loaded event handle of Window
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the local-function log pair, as the other private handlers here do.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Initial focus goes to the first row when there is one, otherwise to the add
                // button.
                if (this.m_dialogVM.AutoExecutionTargetList.Count > 0)
                {
                    this.focusAndSelectListItemAt(0);
                }
                else
                {
                    this.m_createAutoExecutionTargetSettingButton.Focus();
                }

                // The remaining-count text is set once on load and refreshed on every selection
                // change.
                this.m_autoExecutionTargetFileText.Text = this.AutoExecutionTargetRemain;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Closing event handle of Window
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // Cancels the close while UpdateDialogEnable(false) is in effect.
            e.Cancel = this.m_isCloseCancel;

            // The close delegate runs only for a close that goes ahead and only when
            // IsSettingListChanged is false.
            if (!this.m_isCloseCancel && !this.IsSettingListChanged)
            {
                // Calls the close delegate passed in element 3 of the constructor data.
                this.autoExecutionTargetSettingComplete();
            }
        }

        /// <summary>
        /// Handler of Window's ContentRendered event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void windowContentRenderedEventHandler(object sender, EventArgs e)
        {
            // Set this window's minimum width to stop this window resizing until button's location be set.
            CDtBrowserUtility.SetResizableDialogMinimumWidth(this);
        }

        /// <summary>
        /// Handler of Window's SourceInitialized event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void windowSourceInitializedEventHandler(object sender, EventArgs e)
        {
            // Disable minimize buuton on titlebar.
            CDtBrowserUtility.DisableMinimizeButton(this);
        }

#endregion

        #region AutoExecution Folder List selected change event handle
        
        /// <summary>
        /// Selection changed event handle of auto execution folder list
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void autoExecutionFolderListViewSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Button enablement and the remaining-count text both follow the selection, so
                // they are recalculated here on every change.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                this.setDialogEnable();
                this.m_autoExecutionTargetFileText.Text = this.AutoExecutionTargetRemain;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Preview key down event handle of auto execution folder list
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void autoExecutionFolderListPreviewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            // IsFocused is true only when the ListView itself, not one of its rows, holds focus;
            // focus is then moved onto the selected row's container.
            if (this.m_autoExecutionTargetListView.IsFocused)
            {
                int selectedIndex = this.m_autoExecutionTargetListView.SelectedIndex;
                // With no selection the index is -1, which focusAndSelectListItemAt rejects, so
                // nothing happens.
                this.focusAndSelectListItemAt(selectedIndex);
            }
        }
        #endregion

        #region Button Event Handler Start
        /// <summary>
        /// Handler of add auto execution target setting button click event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void addAutoExecutionTargetSettingButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // A remaining count of zero or less is turned into an exception so the catch below
                // logs it and shows the limit message without opening the setting dialog.
                if (this.m_dialogVM.AutoExecutionTargetRemain <= 0)
                {
                    throw new CDtOutOfMaximumTargetException("Over maximum of targets");
                }

                // The setting dialog receives an empty location, no type, the flag true (the edit
                // handler passes false), the logic view model and no settings.
                Object[] individualData = new Object[5]
                    {
                        string.Empty, null, true, this.m_logicVewModel, null
                    };
                CDtDialogData dialoagData = new CDtDialogData(this, null, null, individualData);
                // The setting dialog is created through the helper and shown modally, so this
                // handler waits until the user closes it.
                CDtAutoExecutionFolderSettingDialog autoExecutionFolderSettingDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtAutoExecutionFolderSettingDialog), dialoagData) as CDtAutoExecutionFolderSettingDialog;

                autoExecutionFolderSettingDialog.ShowDialog();

                // DialogResult is nullable; only an explicit true continues, so cancel or close
                // without a result does nothing.
                if (autoExecutionFolderSettingDialog.DialogResult == true)
                {
                    // The folder path is read straight from the setting dialog's text box, while
                    // the cabinet path comes from its property.
                    string folderPath = autoExecutionFolderSettingDialog.m_folderPath.Text;
                    string cabinetPath = autoExecutionFolderSettingDialog.CabinetPath;

                    // m_buttonType is set before the delegate runs because
                    // UpdateAutoExecutionTargetList reads it to decide between append and replace.
                    this.m_buttonType = DtAutoExecutionFolderListButtonType.Add;
                    this.m_autoExecutionTargetListButtonWorkDelegate(this.m_buttonType, cabinetPath, folderPath, autoExecutionFolderSettingDialog.AutoExecutionType, autoExecutionFolderSettingDialog.PrintSettings, autoExecutionFolderSettingDialog.ConvertPdfSettings);
                }
            }
            catch (CDtOutOfMaximumTargetException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                string errorCode = "MG_NTF_0002";
                // Builds the message from error code MG_NTF_0002 with detail code "001" from the
                // error code manager.
                CDtMessageData exceptionData = CDtMessageDataCommon.CreateBrowserMessageData(exception, errorCode, CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, exceptionData);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Handler of edit execution target setting button click event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void editAutoExecutionTargetSettingButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // SelectedItem is null with no selection; the null-conditional then passes null to
                // the running-task check, which returns false for a null path.
                CDtAutoExecutionFolderListDialogData selectedItem = this.m_autoExecutionTargetListView.SelectedItem as CDtAutoExecutionFolderListDialogData;

                // A folder with a running auto-execution task cannot be edited; the check has
                // already shown the message when it returns true.
                if (this.checkExecutingTaskThenMessage(selectedItem?.Location))
                {
                    return;
                }

                // The setting dialog is prefilled with the row's location and type, with false in
                // the slot where the add handler passes true.
                Object[] individualDataBefore = new Object[5]
                    {
                        selectedItem.Location, selectedItem.AutoExecutionType, false, this.m_logicVewModel, null
                    };

                // Element 4 carries the settings matching the type: PDF settings for ConvertPdf,
                // print settings for Print, and null for any other type.
                if (selectedItem.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf))
                {
                    individualDataBefore[4] = selectedItem.ConvertPdfSettings;
                }
                else if (selectedItem.AutoExecutionType.Equals(DtAutoExecutionType.Print))
                {
                    individualDataBefore[4] = selectedItem.PrintSettings;
                }

                CDtDialogData dialoagData = new CDtDialogData(this, null, null, individualDataBefore);
                CDtAutoExecutionFolderSettingDialog autoExecutionFolderSettingDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtAutoExecutionFolderSettingDialog), dialoagData) as CDtAutoExecutionFolderSettingDialog;

                autoExecutionFolderSettingDialog.ShowDialog();

                if (autoExecutionFolderSettingDialog.DialogResult == true)
                {
                    // The cabinet path is derived from the edited folder path rather than read
                    // from the dialog, unlike the add handler.
                    string folderPath = autoExecutionFolderSettingDialog.m_folderPath.Text;
                    // Get index of '/'
                    int index = folderPath.LastIndexOf('/');

                    // Everything before the last '/' is the cabinet path; for example, "A/B/C"
                    // gives "A/B".
                    string cabinetPath = folderPath.Substring(0, index);

                    this.m_buttonType = DtAutoExecutionFolderListButtonType.Edit;
                    // The delegate receives the settings from the setting dialog, not the values
                    // that were passed into it.
                    this.m_autoExecutionTargetListButtonWorkDelegate(this.m_buttonType, cabinetPath, folderPath, autoExecutionFolderSettingDialog.AutoExecutionType, autoExecutionFolderSettingDialog.PrintSettings, autoExecutionFolderSettingDialog.ConvertPdfSettings);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Handler of delete execution target setting button click event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void deleteAutoExecutionTargetSettingButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // With no selection the delete button does nothing.
                if (this.m_autoExecutionTargetListView.SelectedItem == null)
                {
                    return;
                }

                CDtAutoExecutionFolderListDialogData selectedData
                    = this.m_autoExecutionTargetListView.SelectedItem as CDtAutoExecutionFolderListDialogData;

                // Deleting a folder whose auto-execution task is running is refused with the
                // message shown by the check.
                if (this.checkExecutingTaskThenMessage(selectedData.Location))
                {
                    return;
                }

                // Asks for confirmation with message MG_AEF_0003; any answer other than Yes
                // cancels the delete.
                CDtMessageBoxResultData messageResultData = CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_AEF_0003"));

                if (!DtMessageResult.Yes.Equals(messageResultData.MessageResult))
                {
                    return;
                }

                // When accccesing FileMaintenance from Status Area if new CabinetiDoc is created, AutoExecutionTargetList will not
                // be updated along with it. Hence, handle of m_autoExecutionTargetListView.SelectedIndex will cause indexOutOfRangeException.
                // To avoid that we need to handle the ItemsSource i.e. the data source of ListView, and hence get Selected item based on data source.
                CDtAutoExecutionFolderListDialogData deleteItem = this.m_autoExecutionTargetListView.SelectedItem as CDtAutoExecutionFolderListDialogData;

                // Delete passes an empty cabinet path, the row's location, type None and no
                // settings; the row itself is removed later, by selected index, in
                // UpdateAutoExecutionTargetList.
                this.m_buttonType = DtAutoExecutionFolderListButtonType.Delete;
                this.m_autoExecutionTargetListButtonWorkDelegate(
                    this.m_buttonType,
                    string.Empty,
                    deleteItem.Location,
                    DtAutoExecutionType.None,
                    null,
                    null);
            }

            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Handler of start execution target setting button click event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void startAutoExecutionTargetButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // With no selection the start button does nothing.
                if (this.m_autoExecutionTargetListView.SelectedItem == null)
                {
                    return;
                }

                // When accccesing FileMaintenance from Status Area if new CabinetiDoc is created, AutoExecutionTargetList will not
                // be updated along with it. Hence, handle of m_autoExecutionTargetListView.SelectedIndex will cause indexOutOfRangeException.
                // To avoid that we need to handle the ItemsSource i.e. the data source of ListView, and hence get Selected item based on data source.
                CDtAutoExecutionFolderListDialogData autoExecutionData = this.m_autoExecutionTargetListView.SelectedItem as CDtAutoExecutionFolderListDialogData;

                // Start passes only the row's location; the returned data later replaces the row
                // in place.
                this.m_buttonType = DtAutoExecutionFolderListButtonType.Start;
                this.m_autoExecutionTargetListButtonWorkDelegate(
                    this.m_buttonType,
                    string.Empty,
                    autoExecutionData.Location,
                    DtAutoExecutionType.None,
                    null,
                    null);
            }

            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Handler of stop execution target setting button click event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void stopAutoExecutionTargetButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // With no selection the stop button does nothing.
                if (this.m_autoExecutionTargetListView.SelectedItem == null)
                {
                    return;
                }

                // When accccesing FileMaintenance from Status Area if new CabinetiDoc is created, AutoExecutionTargetList will not
                // be updated along with it. Hence, handle of m_autoExecutionTargetListView.SelectedIndex will cause indexOutOfRangeException.
                // To avoid that we need to handle the ItemsSource i.e. the data source of ListView, and hence get Selected item based on data source.
                CDtAutoExecutionFolderListDialogData autoExecutionData = this.m_autoExecutionTargetListView.SelectedItem as CDtAutoExecutionFolderListDialogData;

                // Stop passes only the row's location, like start, and is also handled as an
                // in-place replace.
                this.m_buttonType = DtAutoExecutionFolderListButtonType.Stop;
                this.m_autoExecutionTargetListButtonWorkDelegate(
                    this.m_buttonType,
                    string.Empty,
                    autoExecutionData.Location,
                    DtAutoExecutionType.None,
                    null,
                    null);
            }

            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Handler of export text button click event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void exportButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Export takes no arguments from the dialog; the delegate from element 4 does the
                // whole export.
                this.m_autoExecutionTargetListExportDelegate();
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Handler of close button click event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender arguments</param>
        private void closeButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Do nothing.
        }
        #endregion

        #region Private Method
        /// <summary>
        /// On close auto execution
        /// </summary>
        private void autoExecutionTargetSettingComplete()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // Calls the close delegate from element 3 of the constructor data; the return
                // inside try still runs the finally logging.
                this.m_autoExecutionTargetListCloseDelegate();
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Focus and select list item
        /// </summary>
        /// <param name="index">Selected item index</param>
        private void focusAndSelectListItemAt(int index)
        {
            // The guard also covers -1 from no selection and stale indexes after a removal, so
            // callers need not check bounds.
            if (this.m_autoExecutionTargetListView.Items.Count == 0 ||
                index >= this.m_autoExecutionTargetListView.Items.Count ||
                index < 0)
            {
                return;
            }

            // The ListView gets focus first so the row focus below lands inside it.
            this.m_autoExecutionTargetListView.Focus();
            object item = this.m_autoExecutionTargetListView.Items[index];
            // ScrollIntoView brings the row on screen so that its container can be created before
            // it is looked up.
            this.m_autoExecutionTargetListView.ScrollIntoView(item);

            // The container can still be null when the row has not been generated yet, which is
            // why there is a fallback below.
            ListViewItem listItem = this.m_autoExecutionTargetListView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;

            if (listItem != null)
            {
                // Selecting through the container and focusing it puts keyboard focus on the row
                // itself, not just on the ListView.
                listItem.IsSelected = true;
                listItem.Focus();
            }
            else
            {
                // Without a container, only the selection is set by index.
                this.m_autoExecutionTargetListView.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Check executing task then show message
        /// </summary>
        /// <param name="i_folderPath">Auto execution folder path</param>
        /// <returns>Whether executing task</returns>
        private bool checkExecutingTaskThenMessage(string i_folderPath)
        {
            bool isExecutingTask = false;
            // A null or empty path skips the lookup and counts as no running task.
            if (!string.IsNullOrEmpty(i_folderPath))
            {
                // A missing logic view model or task manager also counts as no running task.
                isExecutingTask = this.m_logicVewModel?.AutoExecutionTaskManager?.IsExistAutoExecutionTask(i_folderPath) ?? false;

                if (isExecutingTask)
                {
                    const string messageID = "MG_AEF_0018";
                    // Shows message MG_AEF_0018 with detail code "011" from the error code
                    // manager.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            messageID,
                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") }));
                }
            }

            return isExecutingTask;
        }

        /// <summary>
        /// Set dialog enable
        /// </summary>
        private void setDialogEnable()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // With no rows or no selection, the four per-row buttons are disabled, and export
                // stays enabled exactly when the list is not empty.
                if (this.m_dialogVM.AutoExecutionTargetList.Count <= 0 ||
                    this.m_autoExecutionTargetListView.SelectedItem == null)
                {
                    this.m_editAutoExecutionTargetSettingButton.IsEnabled = false;
                    this.m_deleteAutoExecutionTargetSettingButton.IsEnabled = false;
                    this.m_startAutoExecutionButton.IsEnabled = false;
                    this.m_stopAutoExecutionButton.IsEnabled = false;
                    this.m_exportButton.IsEnabled = this.m_dialogVM.AutoExecutionTargetList.Count > 0 ? true : false;
                }
                else
                {
                    // Export is enabled whenever a row is selected, because selection here implies
                    // a non-empty list.
                    this.m_exportButton.IsEnabled = true;
                    CDtAutoExecutionFolderListDialogData selectedData
                        = this.m_autoExecutionTargetListView.SelectedItem as CDtAutoExecutionFolderListDialogData;

                    // States are matched against localized strings; the two states
                    // GL_FLV_0064_0009 and GL_FLV_0064_0019 allow only Stop.
                    if (selectedData.State.Equals(
                            CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0009"))
                        || selectedData.State.Equals(
                            CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0019")))
                    {
                        this.m_startAutoExecutionButton.IsEnabled = false;
                        this.m_stopAutoExecutionButton.IsEnabled = true;
                        this.m_editAutoExecutionTargetSettingButton.IsEnabled = false;
                        this.m_deleteAutoExecutionTargetSettingButton.IsEnabled = false;
                    }
                    else if (selectedData.State.Equals(
                                 CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0010")))
                    {
                        this.m_startAutoExecutionButton.IsEnabled = true;
                        this.m_stopAutoExecutionButton.IsEnabled = false;
                        this.m_editAutoExecutionTargetSettingButton.IsEnabled = true;
                        this.m_deleteAutoExecutionTargetSettingButton.IsEnabled = true;
                    }
                }

                // Add, the list and Close are enabled on every call, whatever the selection.
                this.m_createAutoExecutionTargetSettingButton.IsEnabled = true;
                this.m_autoExecutionTargetListView.IsEnabled = true;
                this.m_closeButton.IsEnabled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Check whether error on start with detail error code
        /// </summary>
        private void checkStartError()
        {
            // Iterates the view model's list through the AutoExecutionTargetList property, so it
            // must run after m_dialogVM is set.
            foreach (CDtAutoExecutionFolderListDialogData autoExecutionFolder in this.AutoExecutionTargetList)
            {
                CDtAutoExecutionFolderOwnerInfo ownerInfo = null;

                // When state is Execution Stop, auto execution folder already monitoring BI's thread, will not check owner
                if (!autoExecutionFolder.State.Equals(
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0010"))
                    && !CDtAutoExecutionFolderManager.Instance.IsLocked(autoExecutionFolder.Location))
                {
                    try
                    {
                        // The owner lookup decides which tooltip detail the row gets.
                        ownerInfo = CDtAutoExecutionFolderManager.Instance.GetOwnerInfo(
                            autoExecutionFolder.Location);

                        // Folder is being used by BI in network
                        if (ownerInfo.Owner.Equals(DtAutoExecutionFolderOwner.Others))
                        {
                            autoExecutionFolder.SetToolTipStartErrorDetail(
                                CDtBrowserLocalizeData.Instance.GetProperty(
                                    "GL_FLV_0064_0021",
                                    ownerInfo.MachineName,
                                    ownerInfo.UserName));
                        }
                        else // Other exceptions
                        {
                            // Any other owner gets the generic start-error detail.
                            autoExecutionFolder.SetToolTipStartErrorDetail(
                                CDtBrowserLocalizeData.Instance.GetProperty(
                                    "GL_FLV_0064_0020"));
                        }
                    }
                    catch (CDtAutoExecutionFolderAccessException)
                    {
                        // Access errors on the folder also get the generic detail.
                        autoExecutionFolder.SetToolTipStartErrorDetail(
                            CDtBrowserLocalizeData.Instance.GetProperty(
                                "GL_FLV_0064_0020"));
                    }
                    catch (DirectoryNotFoundException)
                    {
                        // A folder that no longer exists gets the generic detail too.
                        autoExecutionFolder.SetToolTipStartErrorDetail(
                            CDtBrowserLocalizeData.Instance.GetProperty(
                                "GL_FLV_0064_0020"));
                    }
                    catch (Exception exception)
                    {
                        // The exact-type comparison rethrows only OutOfMemoryException itself;
                        // subclasses fall through and are treated like other errors.
                        if (exception.GetType() == typeof(OutOfMemoryException))
                        {
                            throw;
                        }

                        // All other exceptions are absorbed so one bad folder does not stop the
                        // check of the remaining rows.
                        autoExecutionFolder.SetToolTipStartErrorDetail(
                            CDtBrowserLocalizeData.Instance.GetProperty(
                                "GL_FLV_0064_0020"));
                    }

                    // Each row that reached the owner check, whatever its outcome, ends up in the
                    // start-error state with the detail set above.
                    autoExecutionFolder.SetStateToStartError();
                }
            }
        }
        #endregion
    }
}
