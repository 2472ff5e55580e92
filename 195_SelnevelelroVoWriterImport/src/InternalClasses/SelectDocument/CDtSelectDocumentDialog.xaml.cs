namespace Selnevel.elroVo.Writer.Import.InternalClasses.SelectDocument
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Selnevel.elroVo.Writer.Import.Common.CommonClasses;
    using Selnevel.elroVo.Writer.Import.Common.Defines;
    using Selnevel.elroVo.Writer.Import.Common.Utilities;
    using Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses;

    public partial class CDtSelectDocumentDialog
    {
        #region Implement member variables.

        /// <summary>
        /// Hold a guidance message.
        /// </summary>
        private string m_guidanceMessage = string.Empty;

        #endregion

        #region Constant variables.

        /// <summary>
        /// Prefix string of error log.
        /// </summary>
        private const string ERROR_INITIAL = "EWIP";

        /// <summary>
        /// Prefix string of warning log.
        /// </summary>
        private const string WARNING_INITIAL = "WWIP";

        /// <summary>
        /// Data number when "New document" exists at the end of binder data.
        /// </summary>
        private const int NEW_DOCUMENT_COUNT = 1;

        /// <summary>
        /// count that means one working binder editor.
        /// </summary>
        private const int ONE_WORKING_BINDEREDITOR = 1;

        #endregion

        #region Public properties.

        /// <summary>
        /// Gets or sets the bind data.
        /// </summary>
        public CDtSelectDocumentData BindData { get; set; }

        /// <summary>
        /// Gets or sets a path to import.
        /// </summary>
        public string FilePath { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CDtSelectDocumentDialog class.
        /// </summary>
        public CDtSelectDocumentDialog()
        {
            // BindData is a plain property that raises no change notice, and the XAML bindings
            // read it through ElementName. So it is built before InitializeComponent. The hide
            // checkbox starts from the stored user setting.
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Create initial data.
                this.BindData = new CDtSelectDocumentData();

                // Set default value.
                this.BindData.IsHideDialog = CDtUserConfiguration.IsHideSelectDocumentDialog;

                // Initial screen.
                this.InitializeComponent();
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        #region Public functions.

        /// <summary>
        /// Outputs a current value of the member variables in this class.
        /// </summary>
        /// <returns>Return the string that represents the current object.</returns>
        public override string ToString()
        {
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base : {0} BindData : {1} FilePath : {2}",
                base.ToString(),
                this.BindData,
                this.FilePath);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Show an error message.
        /// </summary>
        /// <param name="i_messageID">ID of message.</param>
        /// <param name="i_errorType">Type of error.</param>
        /// <param name="i_errorCode">Code of error.</param>
        private void showMessageBox(
            string i_messageID, DtErrorType i_errorType, int i_errorCode)
        {
            string errorCatalog = string.Empty;
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_messageID,
                    i_errorType,
                    i_errorCode);

                // The catalog is the prefix plus the code in decimal, e.g. Warning with code 3
                // gives "WWIP3". Any type other than Error takes the warning prefix.
                errorCatalog = (i_errorType == DtErrorType.Error ? ERROR_INITIAL : WARNING_INITIAL) +
                    i_errorCode.ToString(System.Globalization.CultureInfo.CurrentCulture);

                Selnevel.elroVo.Library.UI.CDtMessageBoxHelper.ShowMessageBox(this, false, i_messageID, errorCatalog);
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Show an error message.
        /// </summary>
        private void messageBox_BinderEditorNotFound()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Show message.
                this.showMessageBox("MG_BND_0043", DtErrorType.Warning, 2);
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Show an error message.
        /// </summary>
        private void messageBox_BinderEditorBusy()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Show message.
                this.showMessageBox("MG_BND_0044", DtErrorType.Warning, 3);

                // This builds on the saved base text rather than the current text, so repeated
                // timeouts show the busy line only once. A missing resource key throws from here.
                this.BindData.GuidanceMessage =
                    this.m_guidanceMessage +
                    "\r\n" +
                    (string)System.Windows.Application.Current.FindResource("MG_BND_WTR_IMP_WARN_BE_BUSY");
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Show an error message.
        /// </summary>
        private void messageBox_BinderEditorUnfeadible()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Show message.
                this.showMessageBox("MG_BND_0042", DtErrorType.Error, 4);
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// A handler to control processing to show window.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event receiving information.</param>
        private void loadedWindowEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender,
                    e);

                // Set BinderEditor data to how show.
                if (0 < this.CreateBinderEditorDataList())
                {
                    // Select first cell when exiting one or more data.
                    this.ListboxDocument.SelectedIndex = 0;

                    // Select display position to first cell.
                    this.ListboxDocument.ScrollIntoView(this.ListboxDocument.SelectedItem);

                    // Focus move to listbox.
                    System.Windows.Input.TraversalRequest request = new System.Windows.Input.TraversalRequest(
                        System.Windows.Input.FocusNavigationDirection.Next);
                    // Next from the label reaches the list box that follows it in the layout.
                    this.ListBoxLabel.MoveFocus(request);
                }

                // Create ToolTip.
                System.Windows.Controls.ToolTip tooltip = new System.Windows.Controls.ToolTip();
                // The tooltip shows the full name that the ellipsis-trimmed text may cut. It is
                // set once at load, so a later DocumentName change is not reflected here.
                tooltip.Content = this.BindData.DocumentName;
                this.DocName.ToolTip = tooltip;

                // Make Window top.
                this.Activate();
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// A handler to control the selected cell changed event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event receiving information.</param>
        private void selectionChanged_listboxDocumentEventHandler(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogCommand(
                    this.GetType().FullName + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectionChanged_listboxDocumentEventHandler"),
                    string.Empty);

                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender,
                    e);

                // AddedItems is empty when the selection is cleared, for example by the Clear
                // during a reload. OK stays disabled until a row is selected again. Only the first
                // added item is used.
                if (0 < e.AddedItems.Count)
                {
                    // Enabled OK button.
                    this.OkButton.IsEnabled = true;

                    // Hold selected data.
                    this.BindData.SelectedBinderEditorData =
                        (CDtBinderEditorData)e.AddedItems[0];
                }
                else
                {
                    // Disabled OK button.
                    this.OkButton.IsEnabled = false;

                    // Clear selected data.
                    this.BindData.SelectedBinderEditorData = null;
                }
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// A handler to control clicking the reload button event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event receiving information.</param>
        private void click_UpdateButtonEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogCommand(
                    this.GetType().FullName + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("click_UpdateButtonEventHandler"),
                    string.Empty);

                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender,
                    e);

                // AddData also calls this handler directly with null sender and args, which are
                // only logged. It is still recorded as a command.
                if (!this.UpdateButton.IsFocused)
                {
                    // Focus move to Reload button.
                    this.UpdateButton.Focus();
                }

                // Set BinderEditor data to how show.
                if (0 < this.CreateBinderEditorDataList())
                {
                    // Select first cell when exiting one or more data.
                    this.ListboxDocument.SelectedIndex = 0;

                    // Select display position to first cell.
                    this.ListboxDocument.ScrollIntoView(this.ListboxDocument.SelectedItem);

                    // Focus move to listbox.
                    System.Windows.Input.TraversalRequest request = new System.Windows.Input.TraversalRequest(
                        System.Windows.Input.FocusNavigationDirection.Next);
                    this.ListBoxLabel.MoveFocus(request);
                }
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// A handler to control receiving keyboard's access key event of listbox.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event receiving information.</param>
        private void ListBoxLabel_AccessKeyPressed(
            object sender, System.Windows.Input.AccessKeyPressedEventArgs e)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender,
                    e);

                // Skipped when focus is already inside the list, so pressing the access key again
                // leaves focus where it is.
                if (!this.ListboxDocument.IsKeyboardFocusWithin)
                {
                    // Focus move to listbox.
                    System.Windows.Input.TraversalRequest request = new System.Windows.Input.TraversalRequest(
                        System.Windows.Input.FocusNavigationDirection.Next);
                    this.MoveFocus(request);
                }
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// A handler to control clicking the OK button event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event receiving information.</param>
        private void click_OkButtonEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogCommand(
                    this.GetType().FullName + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("click_OkButtonEventHandler"),
                    string.Empty);

                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender,
                    e);

                // The hide choice is saved before the import, so it persists even when the import
                // fails. On any failure except a missing file, the error is only logged and the
                // dialog stays open for another try. Nothing is rethrown.
                try
                {
                    // Save hide deside.
                    CDtUserConfiguration.IsHideSelectDocumentDialog = this.BindData.IsHideDialog;
                    CDtUserConfiguration.Save();

                    this.AddData();

                    // FilePath is cleared only after AddData returns. After a failure it is kept,
                    // so OK can retry with the same file.
                    this.FilePath = null;

                    this.Close();
                }
                catch (TimeoutException exception)
                {
                    // Condition was satisfies that can't start BinderEditor and so on.
                    CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                }
                catch (System.IO.FileNotFoundException exception)
                {
                    // The file to import was not found, so exit the application.
                    CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                    // AddData also turns an ArgumentNullException into this type, so both cases
                    // end the process with code -114.
                    System.Environment.Exit(-114);
                }
                catch (InvalidOperationException exception)
                {
                    // Condition was satisfies that can't start BinderEditor and so on.
                    CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                }
                catch (Exception exception)
                {
                    // Undefined error found.
                    CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// A handler to control clicking the Cancel button event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event receiving information.</param>
        private void click_CancelButtonEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogCommand(
                    this.GetType().FullName + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("click_CancelButtonEventHandler"),
                    string.Empty);

                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    sender,
                    e);

                // Close of import filter dialog.
                this.Close();
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// To create the BinderEditor list for dialog.
        /// </summary>
        /// <returns>Count of the created list data.</returns>
        public int CreateBinderEditorDataList()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Clear any data in list.
                this.BindData.BinderEditorDataListData.Clear();
                // The selection is cleared together with the list, so no stale entry survives a
                // reload.
                this.BindData.SelectedBinderEditorData = null;

                // Set by the communicator through ref when an editor reports busy.
                bool isBusy = false;

                // Adding BinderEditor data.
                ReadOnlyCollection<CDtBinderEditorData> binderEditorList =
                    CDtBinderEditorCommunicator.CreateBinderEditorDataList(ref isBusy);

                foreach (CDtBinderEditorData data in binderEditorList)
                {
                    this.BindData.BinderEditorDataListData.Add(data);
                }

                // Change a document name by reference to the resource dictionary.
                CDtBinderEditorData addDocument = new CDtBinderEditorData();
                addDocument.BinderEditorDocumentName = System.Windows.Application.Current.FindResource(
                    "MG_BND_WTR_IMP_ADD_NEW_DOCUMENT").ToString();

                // The new document entry must stay last. AddData finds it at Count -
                // NEW_DOCUMENT_COUNT and treats every earlier row as a running editor.
                this.BindData.BinderEditorDataListData.Add(addDocument);

                // Selection setting.
                if (0 < System.Linq.Enumerable.Count(this.BindData.BinderEditorDataListData))
                {
                    // Select first cell when exiting one or more data.
                    this.BindData.SelectedBinderEditorData = this.BindData.BinderEditorDataListData[0];
                }

                // Change a message contents by reference to the resource dictionary when binderEditor data is few.
                try
                {
                    // Delete guidance message area data.
                    this.BindData.GuidanceMessage = string.Empty;

                    // The new document entry is excluded from this count. For example, 3 rows give
                    // 2 editors and the multi message, 2 rows give the single message, and 1 row
                    // gives the no document message.
                    int binderEditorCount = this.BindData.BinderEditorDataListData.Count - 1;
                    if (ONE_WORKING_BINDEREDITOR == binderEditorCount)
                    {
                        // Display message that tells one working BinderEditor.
                        this.BindData.GuidanceMessage = (string)System.Windows.Application.Current.
                            FindResource("MG_BND_WTR_IMP_GUID_SINGLE_DOCUMENT");
                    }
                    else if (ONE_WORKING_BINDEREDITOR < binderEditorCount)
                    {
                        // Display message that tells two and more working BinderEditor.
                        this.BindData.GuidanceMessage = (string)System.Windows.Application.Current.
                            FindResource("MG_BND_WTR_IMP_GUID_MULTI_DOCUMENT");
                    }
                    else
                    {
                        // Display message that tells no working BinderEditor.
                        this.BindData.GuidanceMessage = (string)System.Windows.Application.Current.
                            FindResource("MG_BND_WTR_IMP_GUID_NO_DOCUMENT");
                    }

                    // Add Datail message when the state as follows is occurred.
                    // [The state]
                    //  - BinderEditor writes data temporarily to the file.
                    this.m_guidanceMessage = this.BindData.GuidanceMessage;
                    // m_guidanceMessage keeps the text without the busy line, so
                    // messageBox_BinderEditorBusy can append the line to a clean base.
                    if (isBusy)
                    {
                        this.BindData.GuidanceMessage =
                            this.m_guidanceMessage +
                            "\r\n" +
                            (string)System.Windows.Application.Current.FindResource("MG_BND_WTR_IMP_WARN_BE_BUSY");
                    }
                }
                catch (System.Windows.ResourceReferenceKeyNotFoundException exception)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                    // A missing resource key clears the guidance text but keeps the list, and the
                    // count is still returned.
                    this.BindData.GuidanceMessage = null;
                }
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                // The return follows the finally, so the logged count equals the returned count.
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    this.BindData.BinderEditorDataListData.Count);
            }

            // Output the created count.
            return this.BindData.BinderEditorDataListData.Count;
        }

        /// <summary>
        /// To add the data to the BinderEditor.
        /// </summary>
        public void AddData()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Check whether data file exist.
                if (!CDtFileUtilities.IsFileExists(this.FilePath))
                {
                    // Error type FileNotFound.
                    CDtBusinessProcess.MessageBox_FileNotFound(this);
                    // The message is shown before throwing. The OK handler then ends the process
                    // with code -114.
                    System.IO.FileNotFoundException argException =
                        new System.IO.FileNotFoundException(this.FilePath);

                    CDtLoggerUtilies.s_Logger.LogError("{0}", argException.Message);
                    throw argException;
                }

                // Existence of BinderEditor.
                bool isNotExistBinderEditor = true;

                // Check whether one or more BinderEditor data exist besides the new document entry at the end.
                if (0 < (this.BindData.BinderEditorDataListData.Count - NEW_DOCUMENT_COUNT))
                {
                    // True only when at least one editor row precedes the new document entry. With
                    // only that entry, or with an empty list (0 - 1 = -1), a new editor is started
                    // instead.
                    isNotExistBinderEditor = false;

                    // A null selection is reported as a TimeoutException. The OK handler catches
                    // it, only logs it, and keeps the dialog open.
                    if (this.BindData.SelectedBinderEditorData != null)
                    {
                        // When BinderEditor data exist, add the data.
                        if (!this.BindData.BinderEditorDataListData[
                            this.BindData.BinderEditorDataListData.Count - NEW_DOCUMENT_COUNT].
                            Equals(this.BindData.SelectedBinderEditorData))
                        {
                            // Reached only when the selected entry is not the trailing new
                            // document entry, which is handled by starting a new editor.
                            try
                            {
                                // Output the information of import data to BinderEditor.
                                CDtBinderEditorCommunicator.NotifyImportData(
                                    this.BindData.SelectedBinderEditorData, this.FilePath, this.BindData.DocumentName);
                            }
                            catch (TimeoutException exception)
                            {
                                // Cannot process load completely.
                                CDtLoggerUtilies.s_Logger.LogErrorException(exception);

                                // Display error message.
                                this.messageBox_BinderEditorBusy();

                                // The reload rebuilds the guidance text. Afterwards the busy line
                                // from the message above remains only if the new list reports
                                // busy. The rethrow keeps the dialog open.
                                if (this.IsVisible)
                                {
                                    // To control the occurred timeout exception after the reload button push.
                                    // Call reload button event.
                                    this.click_UpdateButtonEventHandler(null, null);
                                }

                                throw;
                            }
                            catch (InvalidOperationException exception)
                            {
                                // Not found specified process.
                                CDtLoggerUtilies.s_Logger.LogErrorException(exception);

                                // When the window is disabled, only the warning is shown.
                                // isNotExistBinderEditor stays false, so no editor is started,
                                // AddData returns normally, and the dialog closes.
                                if (!this.IsEnabled)
                                {
                                    // Excluding the state as follows.
                                    //  - Click the OK button when BinderEditor received the data being imported.
                                    // Display error message when disable the button.
                                    this.messageBox_BinderEditorNotFound();
                                }
                                else
                                {
                                    // When the window is enabled, the file goes to a newly started
                                    // editor instead.
                                    isNotExistBinderEditor = true;
                                }
                            }
                        }
                        else
                        {
                            // Create a new BinderEditor when selected document is combined.
                            isNotExistBinderEditor = true;
                        }
                    }
                    else
                    {
                        // Occurred an unexpected activation when selected BinderEditor data is null.
                        TimeoutException timeoutException = new TimeoutException("no selected data");
                        CDtLoggerUtilies.s_Logger.LogError("{0}", timeoutException.Message);
                        throw timeoutException;
                    }
                }

                if (isNotExistBinderEditor)
                {
                    // When BinderEditor data doesn't exist, create one and add the data.
                    try
                    {
                        // Execute BinderEditor.
                        CDtBinderEditorCommunicator.ExecuteBinderEditor(this.FilePath, this.BindData.DocumentName);
                    }
                    catch (InvalidOperationException exception)
                    {
                        // Not exist position to running EXE file.
                        CDtLoggerUtilies.s_Logger.LogErrorException(exception);

                        // Display error message.
                        this.messageBox_BinderEditorUnfeadible();

                        // The list is reloaded before the rethrow so it matches the editors still
                        // running. The OK handler logs the rethrown exception and keeps the dialog
                        // open.
                        if (this.IsVisible)
                        {
                            // To control the occurred ArgumentException excepton after the reload button push.
                            // Call reload button event.
                            this.click_UpdateButtonEventHandler(null, null);
                        }

                        throw;
                    }
                }
            }
            catch (ArgumentNullException argException)
            {
                // Because of an error related to exe path, a FileNotFoundException exception is raised.
                CDtLoggerUtilies.s_Logger.LogErrorException(argException);
                // An ArgumentNullException from anywhere above becomes a FileNotFoundException
                // with this message. The OK handler then ends the process with code -114.
                System.IO.FileNotFoundException expFNFE =
                    new System.IO.FileNotFoundException("ArgumentNullException", argException);

                CDtLoggerUtilies.s_Logger.LogError("{0}", expFNFE.Message);
                throw expFNFE;
            }
            catch (System.IO.FileNotFoundException argException)
            {
                // Log the error and pass it to the caller.
                CDtLoggerUtilies.s_Logger.LogErrorException(argException);
                // This carries the missing-file exception from above. The one thrown by the
                // ArgumentNullException handler skips the sibling catch clauses, so neither this
                // clause nor the general one logs it again.
                throw;
            }
            catch (Exception argException)
            {
                // Log the error and pass it to the caller.
                CDtLoggerUtilies.s_Logger.LogErrorException(argException);
                // This also receives the no selected data TimeoutException and the rethrown editor
                // errors, so those are logged a second time.
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion
    }
}
