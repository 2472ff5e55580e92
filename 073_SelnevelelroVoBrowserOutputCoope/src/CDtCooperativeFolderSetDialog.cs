using System;
using System.IO;
using System.ComponentModel;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;
using CDtMessageBoxHelper = Selnevel.elroVo.Browser.Common.CDtBrowserMessageBoxHelper;


namespace Selnevel.elroVo.Browser.Output.CooperativeFolder
{
    /// <summary>
    /// Dialog for setting a cooperative folder's icon.
    /// </summary>
    public sealed partial class CDtCooperativeFolderSetDialog : CDtDialogBase
    {
        // **********************************************
        // *** public	: Constructor
        // **********************************************

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_dialogData">DialogData</param>
        [SecurityCritical]
        public CDtCooperativeFolderSetDialog(CDtDialogData i_dialogData) :
            base(i_dialogData)
        {
            // Add a shared dictionary.
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            // Read "CooperativeFolderSetDialog.xaml"
            // and then set the window with UI objects that are defined in it.
            InitializeComponent();

            // Get the object for reading the OutputBar's data.
            CDtOutputBarData barData = CDtOutputBarData.GetInstance();

            // Get the maximum display length in the Output Bar from the data.
            m_maxDisplayLength = barData.GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);

            // Get the maximum image file path length in the Output Bar from the data.
            m_maxImageFilePathLength = barData.GetNumericData(DtOutputBarNumericData.MaxIconImagePathLength);

            // Get the object for reading the OutputBar's localized data.
            CDtOutputBarLocalizeData localizeData = CDtOutputBarLocalizeData.GetInstance();

            // Set the image file read dialog's title.
            m_imageDialogTitle = localizeData.GetProperty("GL_OTB_0016_0001");

            // Set the image file read dialog's filter.
            string imageDialogFilter = localizeData.GetProperty("GL_OTB_0016_0002");
            // The image dialog lists only these extensions, under the localized label.
            m_imageDialogFilter = CDtBrowserUtility.GetFilterString(imageDialogFilter, "*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif;*.tiff");

            // Set the focus on the "Reference" button at the 1st shows this dialog window.
            m_referenceButton.Focus();

            // Get own data.
            object[] individualData = (i_dialogData != null) ? i_dialogData.IndividualData as object[] : null;

            // Without individual data the dialog keeps its XAML defaults and m_iconInfo stays
            // null. Element 0 is the icon info. Element 1 selects the add path only when it is a
            // boxed true; any other value, including null or a non-bool, selects the edit path.
            if (individualData != null)
            {
                // Get each data.
                m_iconInfo = individualData[0] as CDtCooperativeFolderIconInfo;
                
                // The case that this dialog is shown by the "add" user-action
                if (individualData[1] as bool? == true)
                {
                    // Checking the default-image button inside this call raises
                    // imageButtonCheckedHandler, which loads the default preview again and
                    // disables the path box.
                    this.initializeAtAdd();
                }
                // The case that this dialog is shown by the "modify" or "properties" or "delete" user-action
                else
                {
                    this.initializeAtEdit();
                }
            }
        }

        /// <summary>
        /// Gets the cooperative folder's icon's informations.
        /// </summary>
        public CDtCooperativeFolderIconInfo IconInfo
        {
            // This is the same instance the caller passed in. updateIconInfo writes into it, so
            // after OK the caller's object already holds the new values.
            get { return m_iconInfo; }
        }

        // **********************************************
        // *** private : Event handler
        // **********************************************

        /// <summary>
        /// OK-Button's click handler.
        /// </summary>
        /// <param name="i_sender">Sender for this event</param>
        /// <param name="i_args">Event data for this event</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_args)
        {
            // The finally block logs the end even on the early returns below.
            try
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Check the folder's existence.
                if (false == Directory.Exists(m_folderPathBox.Text.Trim()))
                {
                    // The dialog stays open and focus returns to the path box so the entry can be
                    // corrected.
                    string errorCode = CDtOutputBarException.GetErrorCode("001");
                    CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0094", errorCode);
                    CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                    m_folderPathBox.Focus();
                    return;
                }

                // The checks run in this order and stop at the first that fails, so each click
                // shows at most one message. The receive-folder question comes last, so the user
                // is asked only after every hard rule has passed.
                if (this.isFolderPathLengthOver() ||
                    this.isImageFilePathLengthOver() ||
                    this.isDisplayNameLengthOver() ||
                    this.isNotShareFolder() ||
                    this.isNotMyReceiveFolder() ||
                    this.isNotOtherReceiveFolder())
                {
                    return;
                }

                // m_iconInfo is written only from here, so Cancel or a failed check above leaves
                // the caller's object as it was. A user image that fails to load below keeps the
                // dialog open with the other fields already written.
                this.updateIconInfo();
                if (false != this.m_userImageButton.IsChecked && null == m_iconInfo.UserImagePath)
                {
                    return;
                }

                DialogResult = true;

                Close();
            }
            finally
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancel-Button's click handler.
        /// </summary>
        /// <param name="i_sender">Sender for this event</param>
        /// <param name="i_args">Event data for this event</param>
        private void cancelButtonClickHandler(object i_sender, RoutedEventArgs i_args)
        {
            // m_iconInfo is not touched, so the caller's object keeps its previous values.
            DialogResult = false;

            Close();
        }

        /// <summary>
        /// Image-Button's check handler.
        /// </summary>
        /// <param name="i_sender">Sender for this event</param>
        /// <param name="i_args">Event data for this event</param>
        private void imageButtonCheckedHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // IsChecked is a nullable bool, so an indeterminate state counts as checked here.
                // The default button is tested first.
                if (m_defaultImageButton.IsChecked != false)
                {
                    // Change the UI-object's display state.
                    m_userImagePathLabel.IsEnabled = false;
                    m_userImagePathBox.IsEnabled = false;

                    // Get the image from the file's path, then change the image on this dialog.
                    m_iconImage.Source
                        = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultImageFile);
                }
                else if (m_userImageButton.IsChecked != false)
                {
                    // Change the UI-object's display state.
                    m_userImagePathLabel.IsEnabled = true;
                    m_userImagePathBox.IsEnabled = true;

                    // A blank or missing path shows no preview instead of failing; the path itself
                    // is only validated on OK.
                    if (false == string.IsNullOrEmpty(m_userImagePathBox.Text) && true == File.Exists(m_userImagePathBox.Text))
                    {
                        // Get the image from the file's path, then change the image on this dialog.
                        m_iconImage.Source
                            = CDtOutputBarCommon.CreateBitmapImage(m_userImagePathBox.Text);
                    }
                    else
                    {
                        // Change the image on this dialog to no-image.
                        m_iconImage.Source = null;
                    }
                }
            }
            catch (CDtOutputBarException)
            {
                // Change the image on this dialog to no-image.
                m_iconImage.Source = null;
            }
            finally
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reference-Button's click handler for "Folder Name" TextBox (cooperative folder folder path).
        /// </summary>
        /// <param name="i_sender">Sender for this event</param>
        /// <param name="i_args">Event data for this event</param>
        private void referenceFolderButtonClickHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtFormsFolderBrowserDialogInfo dialogInfo
                    = new CDtFormsFolderBrowserDialogInfo(m_folderPathBox.Text.Trim());

                DialogResult dialogResult;

                CDtFormsFolderBrowserDialogHelper helper = CDtFormsFolderBrowserDialogHelper.GetInstance();

                // If the helper throws InvalidCastException, the error is logged and the path and
                // name boxes keep their text.
                try
                {
                    // Show the dialog.
                    dialogResult = helper.ShowDialog(dialogInfo);
                }
                catch (InvalidCastException exception)
                {
                    m_logger.LogErrorException(exception);
                    return;
                }

                // The case that the selected file is OK.
                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // Set the selected path to the TextBox.
                        m_folderPathBox.Text = dialogInfo.SelectedFolder;

                        // Get the file's name.
                        string fileName = Path.GetFileName(m_folderPathBox.Text);

                        // The display name comes from the last path segment, cut to
                        // m_maxDisplayLength. With a limit of 8, "C:\Share\Quarterly" gives
                        // "Quarterl". Picking a folder always overwrites a name already typed, and
                        // a drive root such as "C:\" has an empty segment, so the name box is
                        // cleared.
                        if (fileName.Length > m_maxDisplayLength)
                        {
                            // Cut the display's name for the setting length.
                            m_folderNameBox.Text = fileName.Substring(0, m_maxDisplayLength);
                        }
                        else
                        {
                            // Set this folder's name to the display's name.
                            m_folderNameBox.Text = fileName;
                        }
                    }
                    catch (PathTooLongException exception)
                    {
                        // Print the log for tracing the code.
                        m_logger.LogErrorException(exception);

                        // Create the message object to be displayed, then display the message.
                        string errorCode = CDtOutputBarException.GetErrorCode("007");
                        CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                        CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                    }
                }
            }
            finally
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reference-Button's click handler for "Image File Name" TextBox (image file name).
        /// </summary>
        /// <param name="i_sender">Sender for this event</param>
        /// <param name="i_args">Event data for this event</param>
        private void referenceImageButtonClickHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Create the dialog for opening an image file.
                OpenFileDialog openFileDialog = getOpenFileDialog();

                // Set the dialog's title.
                openFileDialog.Title = m_imageDialogTitle;

                // Set not to allow plural selection.
                openFileDialog.Multiselect = false;

                // Set not to check whether the specified file exists,
                // so that a path to a not yet existing image can be entered.
                openFileDialog.CheckFileExists = false;

                DialogResult dialogResult;

                // The case that the path is set.
                if (false == string.IsNullOrEmpty(m_userImagePathBox.Text))
                {
                    // An image path that Path.GetDirectoryName rejects only loses the initial
                    // folder; the dialog still opens.
                    try
                    {
                        // Set the folder name in the image path to the initial folder for this dialog
                        // (this dialog opens in the same folder with the image that is set already).
                        openFileDialog.InitialDirectory = Path.GetDirectoryName(m_userImagePathBox.Text);
                    }
                    catch (ArgumentException exception)
                    {
                        m_logger.LogErrorException(exception);
                    }
                    catch (IOException exception)
                    {
                        m_logger.LogErrorException(exception);
                    }
                }

                try
                {
                    // A malformed localized filter makes the Filter setter throw
                    // ArgumentException. It is logged, and the dialog opens without a filter.
                    openFileDialog.Filter = m_imageDialogFilter;
                }
                catch (ArgumentException exception)
                {
                    m_logger.LogErrorException(exception);
                }

                try
                {
                // Show the dialog.
                    dialogResult = openFileDialog.ShowDialog();
                }
                catch (InvalidCastException exception)
                {
                    m_logger.LogErrorException(exception);
                    return;
                }

                // The case that the selected file is OK.
                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // Set the selected path to the window's image-file TextBox on this dialog
                        m_userImagePathBox.Text = openFileDialog.FileName;

                        // When the user-image button is already checked, its Checked event will
                        // not fire again, so the preview is refreshed here. Otherwise, checking it
                        // below raises imageButtonCheckedHandler, which reads the path box. The
                        // box must therefore be filled before the button is checked.
                        if (m_userImageButton.IsChecked.Value)
                        {
                            try
                            {
                                // With CheckFileExists off, the chosen name may not exist yet; the
                                // preview is then cleared.
                                if (true == File.Exists(openFileDialog.FileName))
                                {
                                    // Get the image from the file's path, then change the image on this dialog.
                                    m_iconImage.Source
                                        = CDtOutputBarCommon.CreateBitmapImage(openFileDialog.FileName);
                                }
                                else
                                {
                                    // Change the image on this dialog to no-image.
                                    m_iconImage.Source = null;
                                }
                            }
                            catch (CDtOutputBarException)
                            {
                                // Change the image on this dialog to no-image.
                                m_iconImage.Source = null;
                            }
                        }
                        else
                        {
                            // Check the user-image-button.
                            m_userImageButton.IsChecked = true;
                        }
                    }
                    catch (PathTooLongException exception)
                    {
                        // Print the log for tracing the code.
                        m_logger.LogErrorException(exception);

                        // Create the message object to be displayed, then display the message.
                        string errorCode = CDtOutputBarException.GetErrorCode("008");
                        CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                        CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                    }
                }
            }
            finally
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Display name box's lost key board focus handler.
        /// </summary>
        /// <param name="i_sender">Sender for this event.</param>
        /// <param name="i_args">Event data</param>
        private void displayNameBoxLostKeyBoardFocusHandler(object i_sender, KeyboardFocusChangedEventArgs i_args)
        {
            // The length check is skipped when focus moves to Cancel, when the window is closing,
            // or when focus leaves the application (NewFocus is null). This lets the user abandon
            // an over-long name without a message.
            if (i_args.NewFocus != null && ((i_args.NewFocus.Equals(m_cancelButton)) || m_close) == false)
            {
                this.isDisplayNameLengthOver();
            }
        }

        /// <summary>
        /// Window's closing handler.
        /// </summary>
        /// <param name="i_sender">Sender for this event</param>
        /// <param name="i_args">Event data for this event</param>
        private void windowClosingHandler(object i_sender, CancelEventArgs i_args)
        {
            // Read by the display-name focus handler to suppress the length message while the
            // window closes.
            m_close = true;
        }

        // **********************************************
        // *** private	: Other method
        // **********************************************

        /// <summary>
        /// Initialize the UI-objects at adding an icon.
        /// </summary>
        private void initializeAtAdd()
        {
            try
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Update the item for this dialog's display name.
                m_folderNameBox.Text = string.Empty;

                // Update the item for this dialog's icon's preview image's image.
                m_iconImage.Source
                    = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultImageFile);

                // Update the item for this dialog's action type.
                m_moveButton.IsChecked = true;

                // Update the item for this dialog's select image type.
                m_defaultImageButton.IsChecked = true;

                // Update the item for this dialog's image path.
                m_userImagePathBox.Text = string.Empty;
            }
            // Catch and handle the CDtOutputBarException.
            catch (CDtOutputBarException exception)
            {
                // If the default image cannot be loaded, the move action, default-image choice and
                // empty image path below are not applied.
                m_logger.LogErrorException(exception);
            }
            finally
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initialize the UI-objects at editting the icon.
        /// </summary>
        private void initializeAtEdit()
        {
            try
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Check the folder's existence.
                if (false == Directory.Exists(m_iconInfo.FolderPath))
                {
                    // The warning does not stop the dialog; the stored values are still shown so
                    // the path can be changed.
                    string errorCode = CDtOutputBarException.GetErrorCode("009");
                    CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0094", errorCode);
                    CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                }

                // Update the item for this dialog's folder path.
                m_folderPathBox.Text = m_iconInfo.FolderPath;
                
                // Update the item for this dialog's display name.
                m_folderNameBox.Text = m_iconInfo.DisplayName;

                // Update the item for this dialog's image path.
                m_userImagePathBox.Text = m_iconInfo.UserImagePath;

                // Update the item for this dialog's output action.
                if (m_iconInfo.ActionType.Equals(DtCooperativeActionType.Copy))
                {
                    m_copyButton.IsChecked = true;
                }
                else
                {
                    // Any action other than Copy, including None, is shown as Move.
                    m_moveButton.IsChecked = true;
                }

                // Update the item for this dialog's select image type.
                if (m_iconInfo.IsDefaultImage)
                {
                    m_defaultImageButton.IsChecked = true;
                }
                else
                {
                    // Checking this button raises imageButtonCheckedHandler, which loads the
                    // preview from m_userImagePathBox. The stored image path is put into the box
                    // above first so that the handler sees it.
                    m_userImageButton.IsChecked = true;
                }
            }
            finally
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Copies the dialog's entries into m_iconInfo; called only after all OK-button checks
        /// pass. A user image that is missing or cannot be loaded shows a message and leaves
        /// UserImagePath null. By then the folder path, name and action have already been written.
        /// </summary>
        private void updateIconInfo()
        {
            try
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The path is stored trimmed, the same form the checks tested; the display name is
                // stored as typed.
                m_iconInfo.FolderPath = m_folderPathBox.Text.Trim();

                m_iconInfo.DisplayName = m_folderNameBox.Text;

                if (m_copyButton.IsChecked.Value)
                {
                    m_iconInfo.ActionType = DtCooperativeActionType.Copy;
                }
                else
                {
                    m_iconInfo.ActionType = DtCooperativeActionType.Move;
                }

                if (m_userImageButton.IsChecked.Value)
                {
                    // Check the existence of the specified image.
                    if (m_userImagePathBox.Text.Length == 0 || false == File.Exists(m_userImagePathBox.Text))
                    {
                        // Create the message object for display, then display the message.
                        string errorCode = CDtOutputBarException.GetErrorCode("010");
                        CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0020", errorCode);
                        CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);

                        // Clears the stored image path when the chosen file is blank or missing.
                        m_iconInfo.UserImagePath = null;

                        return;
                    }

                    try
                    {
                        // Get the image from the file's path, then change the image on this dialog.
                        m_iconImage.Source
                            = CDtOutputBarCommon.CreateBitmapImage(m_userImagePathBox.Text);

                        m_iconInfo.UserImagePath = m_userImagePathBox.Text;
                    }
                    // Catch and handle the CDtOutputBarException.
                    catch (CDtOutputBarException exception)
                    {
                        // Set the error code and the error message if the exception does not have them.
                        if (string.IsNullOrEmpty(exception.ErrorCode))
                        {
                            // An exception that arrives without an error code gets one derived
                            // from the exception, paired with the image-load message.
                            exception.ErrorCode = CDtOutputBarException.GetErrorCode(exception);
                            exception.ErrorMessageData
                                = CDtOutputBarException.GetErrorMessage("MG_OTB_0021", exception.ErrorCode);
                        }

                        CDtMessageBoxHelper.ShowMessageBox(this, exception.ErrorMessageData);

                        m_iconInfo.UserImagePath = null;
                    }
                }
                else
                {
                    m_iconInfo.UserImagePath = null;
                }
            }
            finally
            {
                // Print the log for tracing the code.
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns true, after a message and refocusing the path box, when the trimmed folder path
        /// is longer than 190 characters. The limit is fixed here and also passed to the message,
        /// formatted in the current culture.
        /// </summary>
        private bool isFolderPathLengthOver()
        {
            if (m_folderPathBox.Text.Trim().Length > CDtCooperativeFolderPlugIn.COOPERATIVE_FOLDER_MAX_LENGTH)
            {
                string errorCode = CDtOutputBarException.GetErrorCode("011");
                CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0096", errorCode, CDtCooperativeFolderPlugIn.COOPERATIVE_FOLDER_MAX_LENGTH.ToString(Thread.CurrentThread.CurrentCulture));
                CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                m_folderPathBox.Focus();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies only while the user-image option is selected. The untrimmed length is compared
        /// with the Output Bar limit read in the constructor.
        /// </summary>
        private bool isImageFilePathLengthOver()
        {
            if ((m_userImageButton.IsChecked != false) && m_userImagePathBox.Text.Length > m_maxImageFilePathLength)
            {
                string errorCode = CDtOutputBarException.GetErrorCode("012");
                CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                m_userImagePathBox.Focus();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also run when the name box loses focus. The length is untrimmed, so trailing spaces
        /// count toward the limit.
        /// </summary>
        private bool isDisplayNameLengthOver()
        {
            if (m_folderNameBox.Text.Length > m_maxDisplayLength)
            {
                string errorCode = CDtOutputBarException.GetErrorCode("013");
                CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0017", errorCode);
                CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                m_folderNameBox.Focus();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true, refocusing the path box, when the trimmed path is not accepted as a shared
        /// folder.
        /// </summary>
        private bool isNotShareFolder()
        {
            if (false == CDtAccessRightsDialogConstants.IsShareFolder(m_folderPathBox.Text.Trim(), false))
            {
                string errorCode = CDtOutputBarException.GetErrorCode("014");
                CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0110", errorCode);
                CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                m_folderPathBox.Focus();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true, rejecting the entry, when IsMyReceiveFolder reports the trimmed path.
        /// </summary>
        private bool isNotMyReceiveFolder()
        {
            if (CDtHotFolderConstants.IsMyReceiveFolder(m_folderPathBox.Text.Trim()))
            {
                string errorCode = CDtOutputBarException.GetErrorCode("015");
                CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0108", errorCode);
                CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData);
                m_folderPathBox.Focus();
                return true;
            }
            return false;
        }

        /// <summary>
        /// When IsOtherReceiveFolder is false the user is asked to confirm, and only a No answer
        /// returns true.
        /// </summary>
        private bool isNotOtherReceiveFolder()
        {
            if (false == CDtHotFolderConstants.IsOtherReceiveFolder(m_folderPathBox.Text.Trim()))
            {
                string errorCode = CDtOutputBarException.GetErrorCode("016");
                CDtMessageData errorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0111", errorCode);
                // Only an explicit No rejects the folder; any other answer lets the save go on.
                if (CDtMessageBoxHelper.ShowMessageBox(this, errorMessageData).MessageResult.Equals(DtMessageResult.No))
                {
                    m_folderPathBox.Focus();
                    return true;
                }
            }
            return false;
        }

        private static OpenFileDialog getOpenFileDialog()
        {
            return new OpenFileDialog();
        }

        #region Field definition

        /// <summary>
        /// Logger for output log.
        /// </summary>
        // **********************************************
        // *** private	: Field
        // **********************************************
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOO");

        /// <summary>
        /// Flag shows whether the dialog is closing.
        /// </summary>
        private bool m_close = false;

        /// <summary>
        /// The maximum image file path length which is each language's length on the Output Bar.
        /// </summary>
        private int m_maxImageFilePathLength = 0;

        /// <summary>
        /// The maximum display length which is each language's length on the Output Bar.
        /// </summary>
        private int m_maxDisplayLength = 0;

        /// <summary>
        /// The image file read dialog's title.
        /// </summary>
        private string m_imageDialogTitle = string.Empty;

        /// <summary>
        /// The file read dialog's filter.
        /// </summary>
        private string m_imageDialogFilter = string.Empty;

        /// <summary>
        /// The cooperative folder's icon's setting informations.
        /// </summary>
        private CDtCooperativeFolderIconInfo m_iconInfo;

        #endregion
    }

    /// <summary>
    /// Output action of a cooperative folder.
    /// </summary>
    public enum DtCooperativeActionType
    {
        /// <summary>
        /// None is the enum's default value; the edit path shows it as Move.
        /// </summary>
        None = 0,
        Copy = 1,
        Move = 2
    }
}
