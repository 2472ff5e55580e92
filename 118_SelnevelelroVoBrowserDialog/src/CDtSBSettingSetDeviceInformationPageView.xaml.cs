/*
 * Lets the user name a send button, give it a comment and open a scan settings dialog. It keeps no
 * data of its own: it reads and writes the CDtSBSettingSendButtonData held in
 * SendRegisterInformation of the hosting CDtSBSettingWizardDialog. When the name text box loads, a
 * new button (IsCreate true) gets a localized default name if it has none, and its scan settings
 * are taken from a scan dialog that is created but never shown. An existing button instead fills
 * the name and comment boxes. The scan button shows the dialog modally and copies its selections
 * back on OK, and lost-focus handlers store the name and comment.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// **********************************************************************
    /// <summary>
    /// This class is visualize SetDeviceInformationPageView
    /// </summary>
    /// **********************************************************************
    public sealed partial class CDtSBSettingSetDeviceInformationPageView : UserControl
    {
        #region Constructor
        /// **********************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// <return>none</return>
        /// **********************************************************************
        public CDtSBSettingSetDeviceInformationPageView()
        {
            // Logging starts inside the try so that the end entry in finally is written even if
            // construction throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The shared dictionary is merged before InitializeComponent so the resources the
                // markup refers to can be found while it is being built.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                InitializeComponent();

                //If image is exist then load the page image
                if (File.Exists(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtSBSettingConstants.SET_DEVICE_INFORMATION_PAGE_IMAGE_NAME))
                {
                    // The page image is loaded only when its file exists; if it is missing, the
                    // image control stays empty.
                    CDtBrowserImageUtility.CreateDirectImage(m_setDeviceInformationPageImage, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtSBSettingConstants.SET_DEVICE_INFORMATION_PAGE_IMAGE_NAME);
                }  
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion
       
        #region Event handler

        /// **********************************************************************
        /// <summary>
        /// SetScanButton click event handler
        /// </summary>
        /// <param name="sender">Click event</param>
        /// <param name="e">RoutedEventArgs</param>
        /// <returns>none</returns>
        /// **********************************************************************
        private void setScanButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,null,null);
                
                // Argument layout for the scan dialog: index 0 holds the button spec info and
                // index 1 holds the send button data.
                object[] dialogArg = new object[2];

                // Expects this page to be hosted by the wizard dialog, whose
                // SendRegisterInformation holds the shared button data.
                CDtSBSettingWizardDialog ownerWindow = Window.GetWindow(this) as CDtSBSettingWizardDialog;

                dialogArg[0] = ownerWindow.SendRegisterInformation.ButtonSpecInfo;

                // Kept in a local so the OK branch writes into the same object the wizard holds.
                CDtSBSettingSendButtonData sendButtonData = ownerWindow.SendRegisterInformation.SendButtonData;
                dialogArg[1] = sendButtonData;

                CDtDialogData myDialogData = new CDtDialogData(ownerWindow, null, null, dialogArg);
                // The dialog is built by the helper from the owner and the argument array, so it
                // starts from the current spec info and send data.
                CDtSBSettingSetScanInformationDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtSBSettingSetScanInformationDialog), myDialogData) as CDtSBSettingSetScanInformationDialog;

                // Only OK copies values back; any other result leaves the send button data
                // unchanged.
                if (dialog.ShowDialog().Equals(DtBrowserDialogResult.OK))
                {
                    // Combo boxes are stored by SelectedIndex, the item's position in the list, so
                    // picking the third entry stores 2, and WPF gives -1 when nothing is selected.
                    sendButtonData.PushedMovement             = dialog.m_pushedMovementComboBox.SelectedIndex;
                    sendButtonData.ColorSetting               = dialog.m_colorComboBox.SelectedIndex;
                    sendButtonData.Resolution                 = dialog.m_resolutionComboBox.SelectedIndex;
                    sendButtonData.FileFormat                 = dialog.m_fileFormatComboBox.SelectedIndex;
                    // IsChecked is a nullable Boolean and is cast to Boolean before it is stored.
                    sendButtonData.DevideEveryPage            = (Boolean)dialog.m_devideEveryPageCheckBox.IsChecked;
                    sendButtonData.HighCompression            = (Boolean)dialog.m_highCompressionCheckBox.IsChecked;
                    sendButtonData.Ocr                        = (Boolean)dialog.m_ocrCheckBox.IsChecked;
                    sendButtonData.Outline                    = (Boolean)dialog.m_outlineCheckBox.IsChecked;
                    sendButtonData.ReaderExtensions           = (Boolean)dialog.m_readerExtensionsCheckBox.IsChecked;
                    sendButtonData.PrintStyle                 = dialog.m_printStyleComboBox.SelectedIndex;
                    sendButtonData.Density                    = dialog.m_densityComboBox.SelectedIndex;
                    sendButtonData.ManuscriptKind             = dialog.m_manuscriptKindComboBox.SelectedIndex;
                    sendButtonData.OcrLanguage                = dialog.m_ocrLanguageComboBox.SelectedIndex;
                }

               
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null,null);
            }

            
        }

        /// **********************************************************************
        /// <summary>
        /// Loaded event handler for myButtonName
        /// Focus cursor to TextBox control when loading it
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">RoutedEventArgs</param>
        /// <returns>none</returns>
        /// **********************************************************************
        private void myButtonNameLoaded(object sender, RoutedEventArgs e)
        {
            // Declared outside the try so the finally block can close it however the try exits.
            CDtSBSettingSetScanInformationDialog tempDialog = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,null,null);
                
                // The sender is the name text box, which is given focus when it loads.
                TextBox tempTextBox = sender as TextBox;
                if (null != tempTextBox)
                {
                   tempTextBox.Focus();
                };

                // Builds the same two-element argument array as the scan button handler, so this
                // hidden dialog starts from the same data.
                object[] dialogArg = new object[2];
                
                CDtSBSettingWizardDialog ownerWindow = Window.GetWindow(this) as CDtSBSettingWizardDialog;

                dialogArg[0] = ownerWindow.SendRegisterInformation.ButtonSpecInfo;

                CDtSBSettingSendButtonData sendButtonData = ownerWindow.SendRegisterInformation.SendButtonData;
                dialogArg[1] = sendButtonData;

                CDtDialogData myDialogData = new CDtDialogData(ownerWindow, null, null, dialogArg);

                // This dialog is never shown; it is only read for the initial values of its
                // controls and then closed in finally.
                tempDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtSBSettingSetScanInformationDialog), myDialogData) as CDtSBSettingSetScanInformationDialog;

                // IsCreate true marks a new button that needs default values; otherwise the page
                // only shows the values already stored.
                if (sendButtonData.IsCreate == true)
                {
                    // A default is applied only when the name is null or empty; a name that is
                    // already set is left as it is.
                    if (string.IsNullOrEmpty(sendButtonData.MyButtonName))
                    {
                        // The same localized default goes into both the text box and the data, so
                        // the two match before the user edits anything.
                        m_myButtonName.Text = CDtBrowserLocalizeData.Instance.GetProperty("GL_SND_0006_0014");
                        sendButtonData.MyButtonName = CDtBrowserLocalizeData.Instance.GetProperty("GL_SND_0006_0014");
                    }

                    // Gives the new button the scan settings the unshown dialog selects at the
                    // start, so it has values even if the user never opens the scan dialog.
                    sendButtonData.PushedMovement = tempDialog.m_pushedMovementComboBox.SelectedIndex;
                    sendButtonData.ColorSetting = tempDialog.m_colorComboBox.SelectedIndex;
                    sendButtonData.Resolution = tempDialog.m_resolutionComboBox.SelectedIndex;
                    sendButtonData.FileFormat = tempDialog.m_fileFormatComboBox.SelectedIndex;
                    sendButtonData.DevideEveryPage = (Boolean)tempDialog.m_devideEveryPageCheckBox.IsChecked;
                    sendButtonData.HighCompression = (Boolean)tempDialog.m_highCompressionCheckBox.IsChecked;
                    sendButtonData.Ocr = (Boolean)tempDialog.m_ocrCheckBox.IsChecked;
                    sendButtonData.Outline = (Boolean)tempDialog.m_outlineCheckBox.IsChecked;
                    sendButtonData.ReaderExtensions = (Boolean)tempDialog.m_readerExtensionsCheckBox.IsChecked;
                    sendButtonData.PrintStyle = tempDialog.m_printStyleComboBox.SelectedIndex;
                    sendButtonData.Density = tempDialog.m_densityComboBox.SelectedIndex;
                    sendButtonData.ManuscriptKind = tempDialog.m_manuscriptKindComboBox.SelectedIndex;
                }
                else
                {
                    // For an existing button, the boxes show its stored name and comment, and its
                    // scan settings stay as stored.
                    m_myButtonName.Text = sendButtonData.MyButtonName;
                    m_myButtonComment.Text = sendButtonData.MyButtonComment;
                }
            }
            finally
            {
                // Release resource
                if (null != tempDialog)
                {
                    // Closes the hidden dialog; this runs even if an earlier step throws.
                    tempDialog.Close();
                }

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null,null);

            }
        }

        /// **********************************************************************
        /// <summary>
        /// The event handler to be invoked when the TextBox control loses focus.
        /// </summary>
        /// <param name="i_sender">Object</param>
        /// <param name="i_e">RoutedEventArgs</param> 
        /// <returns>None</returns>
        /// **********************************************************************
        private void myButtonNameLostFocusEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // If the page is not hosted by the wizard dialog, the cast gives null and nothing is
            // written.
            CDtSBSettingWizardDialog myowner = Window.GetWindow(this) as CDtSBSettingWizardDialog;
            if (null != myowner)
            {
                // Stores the text exactly as typed, so an empty box stores an empty name.
                myowner.SendRegisterInformation.SendButtonData.MyButtonName = m_myButtonName.Text;
            }
        }

        /// **********************************************************************
        /// <summary>
        /// The event handler to be invoked when the TextBox control loses focus.
        /// </summary>
        /// <param name="i_sender">Object</param>
        /// <param name="i_e">RoutedEventArgs</param> 
        /// <returns>None</returns>
        /// **********************************************************************
        private void commentLostFocusEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            CDtSBSettingWizardDialog myowner = Window.GetWindow(this) as CDtSBSettingWizardDialog;
            if (null != myowner)
            {
                // Stores the comment exactly as typed in the shared send button data, the same way
                // as the name.
                myowner.SendRegisterInformation.SendButtonData.MyButtonComment = m_myButtonComment.Text;
            }
        }
        #endregion
    }
}
