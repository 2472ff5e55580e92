/*
 * Runs a WPF dialog in which the user sets up or edits an action-folder icon: a move, copy or
 * designation action with a target folder, or a rename action, plus a display name, a default or
 * user image, an optional customized file name and an optional Ctrl+Shift shortcut key. The
 * constructor reads length limits and localized strings, then takes the icon info and an
 * add-or-edit flag from the dialog data and fills the controls from one of two initializers.
 * Radio-button handlers keep enabled states, the preview image and the name box in step with each
 * other, and changeOKButtonEnabled allows OK only when a move/copy action has a non-empty folder
 * path. On OK a chain of checks runs in a fixed order, then updateIconInfo writes the controls
 * back into the shared m_iconInfo object, which callers read through IconInfo after a true dialog
 * result.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using WinForms = System.Windows.Forms;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Forms = System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Threading;
using System.Globalization;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    public sealed partial class CDtActionFolderSetDialog : CDtDialogBase
    {
        public CDtActionFolderSetDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The shared dictionary is merged before InitializeComponent so that resources the
            // window's markup looks up are already present when the markup is loaded.
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            this.InitializeComponent();

            // m_maxDisplayLength both truncates folder names that the code writes into the name
            // box and is the limit the display-name check enforces; m_maxImageFilePathLength
            // limits only the user image path.
            var configData = CDtOutputBarData.GetInstance();
            m_maxDisplayLength = configData.GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);
            m_maxImageFilePathLength = configData.GetNumericData(DtOutputBarNumericData.MaxIconImagePathLength);

            var localizeData = CDtOutputBarLocalizeData.GetInstance();
            // Title and filter label for the image open-file dialog are read once here and reused
            // every time the image reference button is clicked.
            m_imageDialogTitle = localizeData.GetProperty("GL_OTB_0016_0001");
            string propertyValue = localizeData.GetProperty("GL_OTB_0016_0002");

            // Create filter string
            m_imageDialogFilter = CDtBrowserUtility.GetFilterString(propertyValue, "*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif;*.tiff");
            // Gives the move/copy action button the initial keyboard focus.
            m_moveCopyButton.Focus();

            // IndividualData is expected to be an object array whose element 0 is the icon info
            // and element 1 the add flag; when the dialog data is null or holds no array, neither
            // initializer runs and the controls keep their markup defaults.
            object[] array = (i_dialogData == null) ? null : (i_dialogData.IndividualData as object[]);
            if (array != null)
            {
                // m_iconInfo is assigned before either initializer runs because both of them, and
                // the handlers they drive, read its default image names and stored values.
                m_iconInfo = array[0] as CDtActionFolderIconInfo;

                // The nullable comparison is true only for a boxed true, so false, null or a
                // non-bool value in element 1 all take the edit path.
                if (true == (array[1] as bool?))
                {
                    this.initializeAtAdd();
                    return;
                }
                else
                {
                    this.initializeAtEdit();
                }
            }
        }

        #region Properties

        /// <summary>
        /// Icon information
        /// </summary>
        public CDtActionFolderIconInfo IconInfo
        {
            // Returns the same instance that was passed in; after OK it holds the values written
            // by updateIconInfo.
            get
            {
                return m_iconInfo;
            }
        }
        #endregion

        #region Control event handlers

        /// <summary>
        /// Validate the input and close dialog box
        /// </summary>
        /// <param name="sender">call objec</param>
        /// <param name="e">Routed Event Arguments</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // The checks below short-circuit left to right, so only the first failing one
                // shows its message and moves focus: forbidden folder, image path length, display
                // name length, duplicated shortcut, then rename without a customized name.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("okButtonClickHandler"));
                // Determine libraries.
                if (this.isThereforeLibrary()
                    || this.isImageFilePathLengthOver()
                    || this.isDisplayNameLengthOver()
                    || this.isShortcutKeyUsed()
                    || this.isNotRenamed())
                {
                    return;
                }

                // updateIconInfo writes every field into m_iconInfo before the image check, so
                // when the user image is missing or unloadable it has already shown its message
                // and left UserImagePath null, and the dialog stays open with the other fields
                // already written.
                this.updateIconInfo();
                if (false != this.m_userImageButton.IsChecked && null == this.m_iconInfo.UserImagePath)
                {
                    return;
                }

                // Callers should read IconInfo only after this true result; the cancel path sets
                // false.
                this.DialogResult = true;
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("okButtonClickHandler"));
            }
        }

        /// <summary>
        /// Close dialog box for cancel
        /// </summary>
        /// <param name="sender">call objec</param>
        /// <param name="e">Routed Event Arguments</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Cancel does not touch m_iconInfo itself, but values written by an earlier OK attempt
            // that stayed open remain in it.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Change option button
        /// </summary>
        /// <param name="sender">call objec</param>
        /// <param name="e">Routed Event Arguments</param>
        private void imageButtonCheckedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("imageButtonCheckedHandler"));
                // Comparing with != false treats an indeterminate state as checked. With the
                // default image chosen, the preview shows DefaultAnotherImageFile in rename mode
                // and DefaultImageFile otherwise, both under the image data folder.
                if (m_defaultImageButton.IsChecked != false)
                {
                    m_userImagePathLabel.IsEnabled = false;
                    m_userImagePathBox.IsEnabled = false;

                    if (m_renameButton.IsChecked != false)
                    {
                        m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultAnotherImageFile);
                    }
                    else
                    {
                        m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultImageFile);
                    }
                }
                else if (m_userImageButton.IsChecked != false)
                {
                    // Choosing the user image enables the path controls, and the preview shows the
                    // typed path only if that file exists; otherwise the preview is cleared.
                    m_userImagePathLabel.IsEnabled = true;
                    m_userImagePathBox.IsEnabled = true;

                    if (!string.IsNullOrEmpty(m_userImagePathBox.Text) && File.Exists(m_userImagePathBox.Text))
                    {
                        m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(m_userImagePathBox.Text);
                    }
                    else
                    {
                        m_iconImage.Source = null;
                    }
                }
            }
            catch (CDtOutputBarException)
            {
                // An image that cannot be loaded clears the preview instead of letting the
                // exception leave the handler.
                m_iconImage.Source = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("imageButtonCheckedHandler"));
            }
        }

        /// <summary>
        /// Reference folder
        /// </summary>
        /// <param name="sender">call objec</param>
        /// <param name="e">Routed Event Arguments</param>
        private void referenceFolderButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Declared outside the try so the finally block can dispose it whether the browser was
            // cancelled, a category was rejected or a path error occurred.
            CDtFolderBrowserDialog folderBrowserDialog = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("referenceFolderButtonClickHandler"));
                folderBrowserDialog = new CDtFolderBrowserDialog();
                folderBrowserDialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0032_0001");
                // The browser opens at the trimmed text of the folder path box, which may be empty
                // in add mode.
                folderBrowserDialog.InitialDirectory = m_folderPathBox.Text.Trim();
                Window parentWindow = Window.GetWindow(this);

                // The window hosting this dialog is passed as the browser's owner.
                var dialogResult = folderBrowserDialog.ShowBrowserDialog(parentWindow);
                if (dialogResult == DtBrowserDialogResult.OK)
                {
                    try
                    {
                        if (folderBrowserDialog.SelectedViewItemInfo != null)
                        {
                            // A selected category is rejected with a message and the path and name
                            // boxes keep their previous values.
                            if (folderBrowserDialog.SelectedViewItemInfo is CDtCategory ||
                                folderBrowserDialog.SelectedViewItemInfo.ViewItemType == DtFileType.Category)
                            {
                                // Input activity range error handling
                                var errorCode = CDtOutputBarException.GetErrorCode("014");
                                var data = CDtOutputBarException.GetErrorMessage("MG_OTB_0183", errorCode);
                                CDtBrowserMessageBoxHelper.ShowMessageBox(this, data);
                                return;
                            }

                            // Setting the path box raises its TextChanged handler, which
                            // re-evaluates whether OK is enabled.
                            m_libraryPath = folderBrowserDialog.SelectedPath;
                            m_folderPathBox.Text = m_libraryPath;

                            string selectedValue = folderBrowserDialog.SelectedViewItemInfo.FileLeafName;

                            // The leaf name is cut to the display limit; with a limit of 20, a
                            // 25-character folder name becomes its first 20 characters.
                            if (selectedValue.Length > m_maxDisplayLength)
                            {
                                m_folderNameBox.Text = selectedValue.Substring(0, m_maxDisplayLength);
                            }
                            else
                            {
                                m_folderNameBox.Text = selectedValue;
                            }

                            // Remembering the name lets actionTypeChangeButtonCheckedHandler
                            // restore it when the user switches from rename back to move/copy.
                            this.m_moveCopyButtonName = m_folderNameBox.Text;
                        }
                    }
                    catch (PathTooLongException ex)
                    {
                        // Output log
                        CDtDefines.Logger.LogErrorException(ex);

                        // Path too long error handling.
                        var errorCode = CDtOutputBarException.GetErrorCode("007");
                        // Path-too-long errors from reading the selection are logged and reported,
                        // and the boxes may already hold the new path depending on where the
                        // exception was raised.
                        var data = CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, data);
                        return;
                    }
                }
            }
            finally
            {
                if (folderBrowserDialog != null)
                {
                    // Disposed in finally so each click releases its own browser instance.
                    folderBrowserDialog.Dispose();
                    folderBrowserDialog = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("referenceFolderButtonClickHandler"));
            }
        }

        /// <summary>
        /// Event handler for m_folderPathBox.TextChanged
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Routed Event Arguments</param>
        private void folderPathBoxTextChangedEventHanlder(object sender, TextChangedEventArgs e)
        {
            // Re-evaluates OK on every keystroke, so typing only spaces into an empty box keeps OK
            // disabled.
            this.changeOKButtonEnabled();
        }

        /// <summary>
        /// Event handler for m_shortcutKeyTextBox.GotKeyboardFocus
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Routed Event Arguments</param>
        private void shortcutKeyTextBoxGotKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selecting all text on focus means the next typed key replaces the current shortcut
            // text instead of appending to it.
            this.selectAllShortcutKeyTextBox();
        }

        /// <summary>
        /// Select all shortcutKey text
        /// </summary>
        private void selectAllShortcutKeyTextBox()
        {
            // SelectAll is queued on the dispatcher so it runs after the current focus or
            // text-change processing finishes, which would otherwise be able to reset the
            // selection.
            this.Dispatcher.BeginInvoke((Action)(m_shortcutKeyTextBox.SelectAll), null);
        }

        /// <summary>
        /// Event handler for m_shortcutKeyTextBox.TextChanged
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Routed Event Arguments</param>
        private void shortcutKeyTextBoxTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // Text that fails ShortcutKeyRegex is cleared; the handler is detached around the
            // clear so setting Text here does not re-enter this method, and it is re-attached
            // straight after.
            if ((null != m_shortcutKeyTextBox) && (!string.IsNullOrEmpty(m_shortcutKeyTextBox.Text)))
            {
                if (!CDtOutputBarCheckCommon.ShortcutKeyRegex.IsMatch(m_shortcutKeyTextBox.Text.ToString(CultureInfo.InvariantCulture)))
                {
                    m_shortcutKeyTextBox.TextChanged -= shortcutKeyTextBoxTextChangedEventHandler;
                    m_shortcutKeyTextBox.Text = string.Empty;
                    m_shortcutKeyTextBox.TextChanged += shortcutKeyTextBoxTextChangedEventHandler;
                }
                // Selecting all after each accepted change makes the next keystroke replace the
                // text, keeping the box to whatever single entry the user typed last.
                selectAllShortcutKeyTextBox();
            }
        }

        /// <summary>
        /// Reference user image
        /// </summary>
        /// <param name="sender">call objec</param>
        /// <param name="e">Routed Event Arguments</param>
        private void referenceImageButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("referenceImageButtonClickHandler"));
                // Create the dialog box object
                var dialog = getOpenFileDialog();
                // CheckFileExists is false, so the dialog accepts names of files that do not
                // exist; existence is checked later by the preview code and by updateIconInfo.
                dialog.Title = m_imageDialogTitle;
                dialog.Multiselect = false;
                dialog.CheckFileExists = false;
                // The dialog starts in the folder of the current path; if that path cannot be
                // parsed, the error is logged and the dialog opens at its default location.
                if (!string.IsNullOrEmpty(m_userImagePathBox.Text))
                {
                    try
                    {
                        dialog.InitialDirectory = Path.GetDirectoryName(m_userImagePathBox.Text);
                    }
                    catch (ArgumentException ex)
                    {
                        // ignore
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                    catch (IOException ex)
                    {
                        // ignore
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }

                try
                {
                    // The Windows Forms filter setter throws ArgumentException for a malformed
                    // filter string; the error is logged and the dialog opens without a filter.
                    dialog.Filter = m_imageDialogFilter;
                }
                catch (ArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                var result = default(WinForms.DialogResult);
                try
                {
                    // An InvalidCastException while showing the dialog is logged and ends the
                    // handler with no change to the path box.
                    result = dialog.ShowDialog();
                }
                catch (InvalidCastException cex)
                {
                    CDtDefines.Logger.LogErrorException(cex);
                    return;
                }

                if (result == WinForms.DialogResult.OK)
                {
                    try
                    {
                        // The path box is written before the radio button is changed, because
                        // checking the user image button raises imageButtonCheckedHandler, which
                        // builds the preview from this box.
                        m_userImagePathBox.Text = dialog.FileName;

                        // When the user image is already selected no checked event will fire, so
                        // the preview is refreshed here from the chosen file instead.
                        if (m_userImageButton.IsChecked.Value)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(dialog.FileName) && File.Exists(dialog.FileName))
                                {
                                    m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(dialog.FileName);
                                }
                                else
                                {
                                    m_iconImage.Source = null;
                                }
                            }
                            catch (CDtOutputBarException)
                            {
                                // A file that exists but cannot be loaded as an image clears the
                                // preview; the path stays in the box and is checked again on OK.
                                m_iconImage.Source = null;
                            }
                        }
                        else
                        {
                            // Switching to the user image lets imageButtonCheckedHandler enable
                            // the path controls and draw the preview.
                            m_userImageButton.IsChecked = true;
                        }
                    }
                    catch (PathTooLongException ex)
                    {
                        // Output log
                        CDtDefines.Logger.LogErrorException(ex);

                        // Path too long error handling.
                        var errorCode = CDtOutputBarException.GetErrorCode("008");
                        // The path-too-long message uses its own error code here so it can be told
                        // apart from the folder browser's.
                        var data = CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, data);
                        return;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("referenceImageButtonClickHandler"));
            }
        }

        /// <summary>
        /// Check on lost focus
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Routed Event Arguments</param>
        private void displayNameBoxLostKeyBoardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The length check is skipped when focus leaves for the Cancel button, when the window
            // is closing, or when no new focus element is given, so cancelling or closing does not
            // pop a message.
            if (e.NewFocus != null && !e.NewFocus.Equals(this.m_cancelButton) && !this.m_close)
            {
                this.isDisplayNameLengthOver();
            }
        }

        /// <summary>
        /// Change option button
        /// </summary>
        /// <param name="sender">call objec</param>
        /// <param name="e">Routed Event Arguments</param>
        private void nameChangeButtonCheckedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("nameChangeButtonCheckedHandler"));
                // Keeping the change-name box enabled only with the change-name option avoids
                // editing a name that would not be used.
                if (m_notChangeNameButton.IsChecked != false)
                {
                    m_changeNameLabel.IsEnabled = false;
                    m_changeNameTextBox.IsEnabled = false;
                    return;
                }
                else if (m_changeNameButton.IsChecked != false)
                {
                    m_changeNameLabel.IsEnabled = true;
                    m_changeNameTextBox.IsEnabled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("nameChangeButtonCheckedHandler"));
            }
        }

        /// <summary>
        /// Edit file name button
        /// </summary>
        /// <param name="sender">call objec</param>
        /// <param name="e">Routed Event Arguments</param>
        private void editFileNameButtonClickHandler(object sender, RoutedEventArgs e)
        {
            CDtFileNameCustomizeDialog fileNameCustomizeDialog = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("editFileNameButtonClickHandler"));
                var dialogResult = DtBrowserDialogResult.Cancel;
                // A fresh customize dialog is built on each click and filled with the available
                // items, joining values and the current selection.
                fileNameCustomizeDialog = new CDtFileNameCustomizeDialog(new CDtDialogData(this, null, null));

                fileNameCustomizeDialog.SetAvaliableItemList(this.m_iconInfo.GetAvailableItemList());
                fileNameCustomizeDialog.SetConnectValueList(this.m_iconInfo.GetConnectValueList());

                // The current items are copied into a new collection, so m_currentItemList is not
                // altered unless the user confirms with OK.
                var itemCollention = new Collection<int>();
                foreach (var item in this.m_currentItemList)
                {
                    itemCollention.Add(item);
                }

                fileNameCustomizeDialog.SetCurrentItemCollection(itemCollention);
                fileNameCustomizeDialog.PresetValue = this.m_presetValue;
                fileNameCustomizeDialog.ConnectValueIndex = this.m_connectValueIndex;

                try
                {
                    // An InvalidCastException while showing the dialog is logged and ends the
                    // handler with nothing changed.
                    dialogResult = fileNameCustomizeDialog.ShowDialog();
                }
                catch (InvalidCastException cex)
                {
                    CDtDefines.Logger.LogErrorException(cex);
                    return;
                }

                if (DtBrowserDialogResult.OK.Equals(dialogResult))
                {
                    // In rename mode the folder name box also takes the customized name, because
                    // rename shows that name as the icon's display name.
                    m_changeNameTextBox.Text = fileNameCustomizeDialog.CustomizeFileName;
                    if (m_renameButton.IsChecked.Value)
                    {
                        m_folderNameBox.Text = fileNameCustomizeDialog.CustomizeFileName;
                    }

                    // The confirmed items are copied back into a new array of exactly their count;
                    // a result of one item with value 0 is the state isNotRenamed rejects in
                    // rename mode.
                    itemCollention = fileNameCustomizeDialog.CurrentItemCollection;
                    this.m_currentItemList = new int[itemCollention.Count];
                    for (var i = 0; i < itemCollention.Count; i++)
                    {
                        this.m_currentItemList[i] = itemCollention[i];
                    }

                    this.m_presetValue = fileNameCustomizeDialog.PresetValue;
                    this.m_connectValueIndex = fileNameCustomizeDialog.ConnectValueIndex;

                    // Confirming a customization selects the change-name option so the new name is
                    // used without a further click.
                    if (!m_changeNameButton.IsChecked.Value)
                    {
                        m_changeNameButton.IsChecked = true;
                    }

                    this.changeOKButtonEnabled();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("editFileNameButtonClickHandler"));
            }
        }

        /// <summary>
        /// Change action type button
        /// </summary>
        /// <param name="sender">call objec</param>
        /// <param name="e">Routed Event Arguments</param>
        private void actionTypeChangeButtonCheckedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("actionTypeChangeButtonCheckedHandler"));
                string fileName = null;
                string iconFilePath = null;

                // Move/copy enables its sub-options, the folder controls and the not-change-name
                // option, and restores the name remembered in m_moveCopyButtonName, or an empty
                // name when none was saved.
                if (m_moveCopyButton.IsChecked != false)
                {
                    m_moveButton.IsEnabled = true;
                    m_copyButton.IsEnabled = true;
                    m_designationButton.IsEnabled = true;

                    m_folderPathLabel.IsEnabled = true;
                    m_folderPathBox.IsEnabled = true;
                    m_referenceButton.IsEnabled = true;

                    m_notChangeNameButton.IsEnabled = true;

                    if (!string.IsNullOrEmpty(this.m_moveCopyButtonName))
                    {
                        fileName = this.m_moveCopyButtonName;
                    }
                    else
                    {
                        fileName = string.Empty;
                    }

                    // The preview is replaced only when the default image is chosen; a user image
                    // preview is left as it is.
                    if (false != this.m_defaultImageButton.IsChecked)
                    {
                        iconFilePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.m_iconInfo.DefaultImageFile;
                    }
                }
                else if (m_renameButton.IsChecked != false)
                {
                    // Rename disables the folder controls and the not-change-name option and
                    // forces change-name on, so a rename always carries a customized name.
                    m_moveButton.IsEnabled = false;
                    m_copyButton.IsEnabled = false;
                    m_designationButton.IsEnabled = false;
                    m_folderPathLabel.IsEnabled = false;
                    m_folderPathBox.IsEnabled = false;
                    m_referenceButton.IsEnabled = false;

                    m_notChangeNameButton.IsEnabled = false;
                    m_changeNameButton.IsChecked = true;
                    fileName = m_changeNameTextBox.Text;

                    if (false != this.m_defaultImageButton.IsChecked)
                    {
                        iconFilePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.m_iconInfo.DefaultAnotherImageFile;
                    }

                    // The move/copy name is saved before the name box is overwritten below, so
                    // switching back restores it.
                    this.m_moveCopyButtonName = m_folderNameBox.Text;
                }

                // fileName stays null only when neither action button is checked, and then the
                // name box is left unchanged.
                if (fileName != null)
                {
                    // The name is truncated to the display limit; with a limit of 10,
                    // "QuarterlyReports" becomes "QuarterlyR".
                    if (fileName.Length > m_maxDisplayLength)
                    {
                        m_folderNameBox.Text = fileName.Substring(0, m_maxDisplayLength);
                    }
                    else
                    {
                        m_folderNameBox.Text = fileName;
                    }
                }

                if (iconFilePath != null)
                {
                    m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(iconFilePath);
                }

                // Rename always enables OK, while move/copy enables it only with a non-empty
                // folder path.
                this.changeOKButtonEnabled();
            }
            catch (CDtOutputBarException)
            {
                // An image that cannot be loaded clears the preview; any later steps of this
                // handler are skipped.
                m_iconImage.Source = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("actionTypeChangeButtonCheckedHandler"));
            }
        }

        /// <summary>
        /// Event handler for closing dialog
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event args</param>
        private void windowClosingHandler(object sender, CancelEventArgs e)
        {
            // Read by the display-name lost-focus handler so that closing the window does not
            // trigger a length message.
            this.m_close = true;
        }
        #endregion

        #region Control update
        /// <summary>
        /// Initialization process (for add) .
        /// </summary>
        private void initializeAtAdd()
        {
            try
            {
                // Add mode clears the path and name, shows the default image, and selects move,
                // default image and keep-name.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeAtAdd"));
                // Displayed element of dialog box.
                m_folderPathBox.Text = string.Empty;
                m_folderNameBox.Text = string.Empty;
                m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.m_iconInfo.DefaultImageFile);
                // A one-element array holding 0, with an empty preset value and joining index 0,
                // is the same state updateIconInfo writes for no name change.
                this.m_currentItemList = new int[1];
                this.m_presetValue = string.Empty;
                m_moveCopyButton.IsChecked = true;
                m_moveButton.IsChecked = true;
                m_defaultImageButton.IsChecked = true;
                m_notChangeNameButton.IsChecked = true;

                m_userImagePathBox.Text = string.Empty;
                this.m_connectValueIndex = 0;

                // The change-name box is prefilled from the icon info so editing the name starts
                // from its current customization.
                m_changeNameTextBox.Text = this.m_iconInfo.GetCustomizeFileName();
                m_shortcutKeyTextBox.Text = string.Empty;

                // With move/copy selected and an empty path, OK starts disabled until a folder is
                // chosen or typed.
                this.changeOKButtonEnabled();
            }
            catch (CDtOutputBarException ex)
            {
                // An image load failure is logged and the dialog still opens, possibly with only
                // some controls initialized.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeAtAdd"));
            }
        }

        /// <summary>
        /// Initialization process (for edit) .
        /// </summary>
        private void initializeAtEdit()
        {
            try
            {
                // Edit mode has no catch block, so a failure here propagates out of the
                // constructor.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeAtEdit"));
                // Displayed element of dialog box.
                m_folderPathBox.Text = this.m_iconInfo.FolderPath;
                m_userImagePathBox.Text = this.m_iconInfo.UserImagePath;
                this.m_currentItemList = this.m_iconInfo.GetCurrentItemList();
                this.m_presetValue = this.m_iconInfo.PresetValue;

                // Rename also checks the move option so that a sub-option is already selected if
                // the user later switches to move/copy; any action type other than copy, move or
                // rename maps to designation.
                if (this.m_iconInfo.ActionType.Equals(DtActionType.Copy))
                {
                    m_moveCopyButton.IsChecked = true;
                    m_copyButton.IsChecked = true;
                }
                else if (this.m_iconInfo.ActionType.Equals(DtActionType.Move))
                {
                    m_moveCopyButton.IsChecked = true;
                    m_moveButton.IsChecked = true;
                }
                else if (this.m_iconInfo.ActionType.Equals(DtActionType.Rename))
                {
                    m_renameButton.IsChecked = true;
                    m_moveButton.IsChecked = true;
                }
                else
                {
                    m_moveCopyButton.IsChecked = true;
                    m_designationButton.IsChecked = true;
                }

                // The stored display name is set after the action buttons, so it replaces any name
                // written by handlers reacting to those buttons, and it becomes the name restored
                // when leaving rename.
                m_folderNameBox.Text = this.m_iconInfo.DisplayName;
                this.m_moveCopyButtonName = m_folderNameBox.Text;

                if (this.m_iconInfo.IsNameChange)
                {
                    m_changeNameButton.IsChecked = true;
                }
                else
                {
                    m_notChangeNameButton.IsChecked = true;
                }

                if (this.m_iconInfo.IsDefaultImage)
                {
                    m_defaultImageButton.IsChecked = true;
                }
                else
                {
                    m_userImageButton.IsChecked = true;
                }

                this.m_connectValueIndex = this.m_iconInfo.ConnectValueIndex;
                m_changeNameTextBox.Text = this.m_iconInfo.GetCustomizeFileName();

                if (this.m_iconInfo.ShortcutKey != null)
                {
                    // The key's enum name is shown, which is the form updateIconInfo parses back
                    // with Enum.Parse; the stored modifiers are not shown.
                    m_shortcutKeyTextBox.Text = this.m_iconInfo.ShortcutKey.Key.ToString();
                }
                else
                {
                    m_shortcutKeyTextBox.Text = string.Empty;
                }

                // Enables OK from the restored action and path, so an edited rename or a move/copy
                // with a stored path starts with OK enabled.
                this.changeOKButtonEnabled();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeAtEdit"));
            }
        }

        /// <summary>
        /// Update the IconInfo based on the value that was set by the user
        /// </summary>
        private void updateIconInfo()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("updateIconInfo"));
                // The path is trimmed when saved; rename below overrides it with null.
                this.m_iconInfo.FolderPath = m_folderPathBox.Text.Trim();
                this.m_iconInfo.DisplayName = m_folderNameBox.Text;

                // Within move/copy, copy is tested first, then move, and designation is the
                // fallback when neither is checked.
                if (m_moveCopyButton.IsChecked.Value)
                {
                    if (m_copyButton.IsChecked.Value)
                    {
                        this.m_iconInfo.ActionType = DtActionType.Copy;
                    }
                    else if (m_moveButton.IsChecked.Value)
                    {
                        this.m_iconInfo.ActionType = DtActionType.Move;
                    }
                    else
                    {
                        this.m_iconInfo.ActionType = DtActionType.Designation;
                    }
                }
                else if (m_renameButton.IsChecked.Value)
                {
                    this.m_iconInfo.ActionType = DtActionType.Rename;
                    this.m_iconInfo.FolderPath = null;
                }

                if (m_userImageButton.IsChecked.Value)
                {
                    // A missing or empty image path shows a message and leaves UserImagePath null,
                    // so the OK handler keeps the dialog open.
                    if (m_userImagePathBox.Text.Length == 0 || !File.Exists(m_userImagePathBox.Text))
                    {
                        var errorCode = CDtOutputBarException.GetErrorCode("010");
                        var data = CDtOutputBarException.GetErrorMessage("MG_OTB_0020", errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, data);

                        this.m_iconInfo.UserImagePath = null;
                    }
                    else
                    {
                        try
                        {
                            // Loading the image is used as the validity test: on success the
                            // preview updates and the path is stored, on failure the path is left
                            // null.
                            m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(m_userImagePathBox.Text);
                            this.m_iconInfo.UserImagePath = m_userImagePathBox.Text;
                        }
                        catch (CDtOutputBarException ex)
                        {
                            // An exception arriving without an error code gets one derived from it
                            // together with the image-load message, so the message box always has
                            // data to show.
                            if (string.IsNullOrEmpty(ex.ErrorCode))
                            {
                                ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                                ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0021", ex.ErrorCode);
                            }

                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, ex.ErrorMessageData);

                            this.m_iconInfo.UserImagePath = null;
                        }
                    }
                }
                else
                {
                    this.m_iconInfo.UserImagePath = null;
                }

                // The customization values are stored only with change-name selected; otherwise
                // they are reset to the same defaults add mode starts with.
                if (m_changeNameButton.IsChecked.Value)
                {
                    this.m_iconInfo.IsNameChange = true;
                    this.m_iconInfo.SetCurrentItemList(this.m_currentItemList);
                    this.m_iconInfo.PresetValue = this.m_presetValue;
                    this.m_iconInfo.ConnectValueIndex = this.m_connectValueIndex;
                }
                else
                {
                    this.m_iconInfo.IsNameChange = false;

                    //Clear the current item list.
                    int[] currentItemList = new int[1];
                    this.m_iconInfo.SetCurrentItemList(currentItemList);
                    this.m_iconInfo.PresetValue = string.Empty;
                    this.m_iconInfo.ConnectValueIndex = 0;
                }

                // An empty box clears the shortcut; otherwise the text is parsed as a Key name and
                // combined with Ctrl+Shift, so "F5" becomes Ctrl+Shift+F5.
                if (string.IsNullOrEmpty(m_shortcutKeyTextBox.Text))
                {
                    this.m_iconInfo.ShortcutKey = null;
                }
                else
                {
                    // Enum.Parse throws ArgumentException for text that is not a Key name, and
                    // this method does not catch it.
                    var shortcutKey = (Key)Enum.Parse(typeof(Key), m_shortcutKeyTextBox.Text);
                    this.m_iconInfo.ShortcutKey = new KeyGesture(shortcutKey,
                        ModifierKeys.Control | ModifierKeys.Shift);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("updateIconInfo"));
            }
        }

        /// <summary>
        /// Determine whether the follow can be specified.
        /// </summary>
        /// <returns>Determine result</returns>
        private bool isImageFilePathLengthOver()
        {
            // Check if user image path is less than max length configured in config xml file
            // If greater show message box.
            if (false != m_userImageButton.IsChecked && m_userImagePathBox.Text.Length > m_maxImageFilePathLength)
            {
                // Applies only when the user image is selected; with a limit of 260, a
                // 261-character path shows the message, focuses the path box and returns true.
                var errorCode = CDtOutputBarException.GetErrorCode("012");
                CDtMessageData data = CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, data);

                m_userImagePathBox.Focus();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determine whether the name shall not exceed  .
        /// </summary>
        /// <returns>Determine result</returns>
        private bool isDisplayNameLengthOver()
        {
            // Check if display name is less than max length configured in config xml file
            // If greater show message box.
            if (m_folderNameBox.Text.Length > m_maxDisplayLength)
            {
                // Used both by the OK chain and on lost focus; typed text can exceed the limit
                // because only code-written names are truncated.
                var errorCode = CDtOutputBarException.GetErrorCode("013");
                CDtMessageData data = CDtOutputBarException.GetErrorMessage("MG_OTB_0017", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, data);

                m_folderNameBox.Focus();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Determine wether the Hotkey has been assigned already.
        /// </summary>
        /// <returns>Duplicated</returns>
        private bool isShortcutKeyUsed()
        {
            // If ShortcutKey is not duplicated, set it in the list.
            if (!string.IsNullOrEmpty(m_shortcutKeyTextBox.Text))
            {
                // Empty shortcut text never counts as duplicated; otherwise the result comes from
                // the shared helper, which also receives the current icon info and this window.
                var shortcutKeyList = CDtOutputIconHelper.GetShortcutKeyList();

                var isShortcutKeyUsed = CDtOutputBarCheckCommon.IsDuplicatedShortcutKey(m_shortcutKeyTextBox.Text, this.m_iconInfo, shortcutKeyList, this);

                return isShortcutKeyUsed;
            }

            return false;
        }

        /// <summary>
        /// Determine whether the follow can be specified.
        /// </summary>
        /// <returns>Determine result</returns>
        private bool isThereforeLibrary()
        {
            // Check for thererfore files and folders
            if (!string.IsNullOrEmpty(m_folderPathBox.Text) && CDtCommonDataUtility.IsThererfore(m_folderPathBox.Text))
            {
                // Runs only for a non-empty path that the common data utility flags, then reports
                // it and moves focus to the path box.
                var errorCode = CDtOutputBarException.GetErrorCode("015");
                CDtMessageData data = CDtOutputBarException.GetErrorMessage("MG_OTB_0183", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, data);

                m_folderPathBox.Focus();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate whether file name will be changed.
        /// </summary>
        /// <returns>Whether file name will be changed</returns>
        private bool isNotRenamed()
        {
            // In rename mode an item list of exactly one zero, the add-mode default, blocks OK;
            // lists such as [0, 2] or [3] pass.
            if (true == m_renameButton.IsChecked && null != m_currentItemList && m_currentItemList.Length == 1 && m_currentItemList[0] == 0)
            {
                // If not renamed and current item list only has index 0.
                // Show message dislog.
                var errorCode = CDtOutputBarException.GetErrorCode("001");
                var data = CDtOutputBarException.GetErrorMessage("MG_OTB_0189", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, data);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The function in which the OK button is set to effective/non-effective  .
        /// </summary>
        private void changeOKButtonEnabled()
        {
            // Unlike the handlers that test != false, this test treats an indeterminate move/copy
            // state as unchecked, which enables OK.
            if (true == m_moveCopyButton.IsChecked)
            {
                // The path is trimmed before testing, so a path of only spaces keeps OK disabled.
                if (string.IsNullOrEmpty(m_folderPathBox.Text.Trim()))
                {
                    m_okButton.IsEnabled = false;
                }
                else
                {
                    m_okButton.IsEnabled = true;
                }
            }
            else
            {
                m_okButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Get open file dialog instance.
        /// </summary>
        /// <returns>Open file dialog instance</returns>
        private static WinForms.OpenFileDialog getOpenFileDialog()
        {
            // A new open-file dialog is created on each call, so settings from one use do not
            // carry into the next.
            return new WinForms.OpenFileDialog();
        }
        #endregion

        #region Members
        /// <summary>
        /// Iconinformation
        /// </summary>
        private CDtActionFolderIconInfo m_iconInfo = null;

        /// <summary>
        /// Window closing flag
        /// </summary>
        private bool m_close;

        /// <summary>
        /// The max image file path length
        /// </summary>
        private int m_maxImageFilePathLength;

        /// <summary>
        /// The max display length
        /// </summary>
        private int m_maxDisplayLength;

        /// <summary>
        /// Custom icon dialog title
        /// </summary>
        private string m_imageDialogTitle = string.Empty;

        /// <summary>
        /// Custom icon dialog filter
        /// </summary>
        private string m_imageDialogFilter = string.Empty;

        /// <summary>
        /// The currents item list
        /// </summary>
        private int[] m_currentItemList;

        /// <summary>
        /// Combining value
        /// </summary>
        private int m_connectValueIndex;

        /// <summary>
        /// A preset value.
        /// </summary>
        private string m_presetValue;

        /// <summary>
        ///  This is the Library path
        /// </summary>
        private string m_libraryPath;
        /// <summary>
        /// Holds the move/copy display name while rename mode shows the customized name in the same
        /// box.
        /// </summary>
        private string m_moveCopyButtonName;
        #endregion
    }
}
