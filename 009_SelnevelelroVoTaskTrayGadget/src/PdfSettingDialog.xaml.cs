/*
 * Shows and edits the PDF output settings that a CDtPDFSettingsData object holds, built from the
 * CDtPDFSetting passed to the constructor, and returns them through Data, IsOpenDialog and
 * DialogResult. The constructor brings each control's enabled and visible state into line with the
 * data, and then subscribes to the data's PropertyChanged event. The click handlers keep those
 * states in step as check boxes change. The OK handler validates passwords through getPassword and
 * throws InvalidOperationException carrying one of the six message-ID constants. It then asks for
 * each password again through checkPasswordDialog and checkPermissionsPasswordDialog, and resets
 * the permission selections that no longer apply before closing. handlePasswordError turns each
 * thrown ID into a message box and moves focus to the matching control.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Binder.PrintTemplate;

using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// PDF Setting Dialog
    /// </summary>
    public partial class CDtPDFSettingDialog : Window
    {
        /// <summary>
        /// Error message ID(Input both Open and Edit Document password for setting Pdf setting PDF security.)
        /// </summary>
        private const string MG_BND_SET_EITHER_PASSWORD             = ("MG_BND_SET_EITHER_PASSWORD");

        /// <summary>
        /// Error message ID(Input the same password for setting Pdf setting PDF security.)
        /// </summary>
        private const string MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD   = ("MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD");

        /// <summary>
        /// Error message ID(Input User Password for setting Pdf setting PDF security.)
        /// </summary>
        private const string MG_BND_EXPORT_PW_ENTER_USERPASS        = ("MG_BND_EXPORT_PW_ENTER_USERPASS");

        /// <summary>
        /// Error message ID(Input Owner Password for setting Pdf setting PDF security.)
        /// </summary>
        private const string MG_BND_EXPORT_PW_ENTER_OWNERPASS       = ("MG_BND_EXPORT_PW_ENTER_OWNERPASS");

        /// <summary>
        /// Error message ID(The input password does not meet the criteria. Please re-enter. (User Password))
        /// </summary>
        private const string MG_BND_ERR_OPENPASSWORD                = ("MG_BND_ERR_OPENPASSWORD");

        /// <summary>
        /// Error message ID(The input password does not meet the criteria. Please re-enter. (Owner Password))
        /// </summary>
        private const string MG_BND_ERR_OWNERPASSWORD               = ("MG_BND_ERR_OWNERPASSWORD");

        /// <summary>
        /// PDF setting data class
        /// </summary>
        private CDtPDFSettingsData          m_data = null;

        /// <summary>
        /// logger of module
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("GDT");
        /// <summary>
        /// Prefixed to a numeric code to build the parameter passed with every message box this
        /// dialog shows.
        /// </summary>
        private const string s_moduleId = "GDT";

        /// <summary>
        /// Starts true and is replaced by the constructor argument. On a successful OK it is
        /// recomputed as the inverse of the "use setting as default" check box.
        /// </summary>
        private bool m_isOpenDialog = true;
        /// <summary>
        /// Read by the caller after the dialog closes; it is only updated when OK succeeds.
        /// </summary>
        public bool IsOpenDialog
        {
            get
            {
                return m_isOpenDialog;
            }
            set
            {
                m_isOpenDialog = value;
            }
        }

        /// <summary>
        /// Exposes the same object held in m_data, so the caller sees every edit made here,
        /// including the resets done on OK.
        /// </summary>
        public CDtPDFSettingsData Data
        {
            get
            {
                return m_data;
            }
            set
            {
                m_data = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_pdfSetting">PDF Setting</param>
        public CDtPDFSettingDialog( CDtPDFSetting i_pdfSetting, bool i_isOpenDialog )
        {
            // Logs entry using the declaring type and method name obtained by reflection; the
            // matching end log is the last statement of the constructor.
            s_logger.LogFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
            
            // Must run before any statement below, because they all touch named controls that only
            // exist after the XAML is loaded.
            this.InitializeComponent();

            m_isOpenDialog = i_isOpenDialog;
            // Inverse mapping: a caller that passes false gets the check box ticked, and OK reads
            // it back with the same inversion, so the value round-trips unchanged.
            this.checkBoxUseSettingAsDefault.IsChecked = !m_isOpenDialog;

             // Data Settings
            this.m_data = new CDtPDFSettingsData( i_pdfSetting );
            // With false, this also unticks the open and edit password check boxes and disables
            // their sub-controls, so a stored setting without a password starts fully greyed out.
            this.isEnableSetPassword( m_data.RequirePassword );
            // Fills the encryption-level text once here. Later changes arrive through
            // dataPropertyChanged, which is only attached a few lines below.
            this.setEncryptionLevelText( this.m_data.SelectedCompatibility.ID );

            // Only needed when a password is required; otherwise isEnableSetPassword(false) above
            // has already disabled both groups.
            if ( m_data.RequirePassword )
            {
                this.isEnabledRequireOpen( m_data.RequireOpenDocumentPassword );
                this.isEnabledRequireEdit( m_data.RequireEditDocumentPassword );
            }

            // Subscribed after the initial setup, so the label only reacts to later compatibility
            // changes.
            this.m_data.PropertyChanged += dataPropertyChanged;
            // When a PDF/A version is set, this forces linearization, unembedded fonts and
            // RequirePassword to false, and disables their check boxes. It can therefore override
            // what the earlier lines set up.
            this.isEnabledConvertPdfAVersion();
            // Gives initial keyboard focus to the PDF/A check box.
            this.checkBoxConvertPdfAVersion.Focus();
            // Runs last, so OCR flags are cleared and OCR controls collapsed whatever the stored
            // setting held.
            setSearchablePDF();

            s_logger.LogFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
        }

        #region EventHandler
        /// <summary>
        /// Windows Load
        /// </summary>
        /// <param name="i_sender">The event sender</param>
        /// <param name="i_e">The event arguments</param>
        private void windowLoadedEventHandler( object i_sender, RoutedEventArgs i_e )
        {
            // The caution text is only sized and shown when the OCR check box is visible;
            // setSearchablePDF collapses both when OCR is not available.
            if ( System.Windows.Visibility.Visible.Equals( this.checkBoxIsTextRecognize.Visibility ) )
            {
                // Example: margins of 10 and 10 in a grid 300 wide give a text width of 280. When
                // the margins are not smaller than the grid width, the width is left unchanged.
                double margins = this.textBlockTextRecognizeCaution.Margin.Left + this.textBlockTextRecognizeCaution.Margin.Right;
                if (margins < this.gridOptimize.ActualWidth)
                {
                    this.textBlockTextRecognizeCaution.Width = this.gridOptimize.ActualWidth - margins;
                }

                this.textBlockTextRecognizeCaution.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Display dialog completed.
        /// </summary>
        /// <param name="i_sender">The event sender</param>
        /// <param name="i_e">The event arguments</param>
        private void windowContentRenderedEventHandler( object i_sender, EventArgs i_e )
        {
            // Runs once the window has been drawn, so the message box appears over a visible
            // dialog. It is shown only when SetResolutionSettings on the image setting returns
            // true.
            if ( m_data.ImagedPdfSetting != null && m_data.ImagedPdfSetting.SetResolutionSettings() )
            {
                Utilities.ShowMessageBox(this, "MG_GDT_0065", new string[] { s_moduleId + "30560" });
            }
        }

        /// <summary>
        /// Closing
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // none.
        }
        /// <summary>
        /// "cancel" button clicked
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void clickCancelButtonEventHandler(object sender, RoutedEventArgs e)
        {
            // none.
        }

        /// <summary>
        ///  " Set Open Document Password and Edit Document Password" clicked
        /// </summary>
        /// <param name="i_sender">The event sender</param>
        /// <param name="i_e">The event arguments</param>
        private void clickPasswordDocumentHandler( object i_sender, RoutedEventArgs i_e )
        {
            // Re-syncs the password section with the current RequirePassword value; turning it off
            // also unticks and disables both password options.
            this.isEnableSetPassword( m_data.RequirePassword );
        }

        /// <summary>
        /// "Require Password to Open the Document" clicked
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void clickBoxRequireOpenDocumentHandler( object sender, RoutedEventArgs e )
        {
        	// Enables or disables only the open-password label and box; the permission combos
        	// belong to the edit-password group.
        	this.isEnabledRequireOpen( Data.RequireOpenDocumentPassword );
        }

        /// <summary>
        ///  Check box change in the input password screen editing password
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void clickRequireEditDocumentHandler( object sender, RoutedEventArgs e )
        {
            // When the edit password is switched on, each permission combo is reset to item 0 of
            // its list, as returned by GetUserSettingItemControlData.
            if ( Data.RequireEditDocumentPassword )
            {
                CDtItemControlData printingAllowedData = CDtPDFSettingsData.GetUserSettingItemControlData( Data.PrintingAllowedList, 0 );
                CDtItemControlData changeAllowedData = CDtPDFSettingsData.GetUserSettingItemControlData( Data.ChangeAllowedList, 0 );
                CDtItemControlData copyContentsData = CDtPDFSettingsData.GetUserSettingItemControlData( Data.CopyContentsList, 0 );

                // Each selection is assigned only when it differs from the current one, so an
                // unchanged selection is left as it is.
                if ( !printingAllowedData.Equals( m_data.SelectedPrintingAllowed ) )
                {
                    m_data.SelectedPrintingAllowed = printingAllowedData;
                }
                if ( !changeAllowedData.Equals( m_data.SelectedChangeAllowed ) )
                {
                    m_data.SelectedChangeAllowed = changeAllowedData;
                }
                if ( !copyContentsData.Equals( m_data.SelectedCopyContents ) )
                {
                    m_data.SelectedCopyContents = copyContentsData;
                }
            }

            // Runs on both ticking and unticking, after any reset above, so the combos are enabled
            // only while the edit password is required.
            this.isEnabledRequireEdit( Data.RequireEditDocumentPassword );
        }

        /// <summary>
        ///  "Image PDF settings" clicked
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void clickImagedPdfSettingHandler( object sender, RoutedEventArgs e )
        {
            // The sub-dialog edits a clone, so cancelling leaves m_data.ImagedPdfSetting as it
            // was.
            CDtTiffSettingDialog dialog = new CDtTiffSettingDialog( m_data.ImagedPdfSetting.Clone() as CDtTiffSettingsData );
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            // DialogResult stays null when the sub-dialog closes without setting it; that case is
            // neither logged nor applied.
            if ( dialog.DialogResult != null )
            {
                s_logger.LogCommand("Gadget_PDF_Image_Setting_Dialog_Open(Open).", "DialogResult=[{0}]", dialog.DialogResult);
                if ( dialog.DialogResult.Value )
                {
                    // Only a true result replaces the image setting, with the object the
                    // sub-dialog returns in SettingData.
                    m_data.ImagedPdfSetting = dialog.SettingData;
                }
            }
        }

        /// <summary>
        /// "perform text recognition" check handler
        /// </summary>
        /// <param name="i_sender">The event sender</param>
        /// <param name="i_e">The event arguments</param>
        private void clickTextRecognizeSettingHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Same check and message as in windowContentRenderedEventHandler, repeated each time
            // the text-recognition check box is clicked.
            if (m_data.ImagedPdfSetting != null && m_data.ImagedPdfSetting.SetResolutionSettings())
            {
                Utilities.ShowMessageBox(this, "MG_GDT_0065", new string[] { s_moduleId + "30560" });
            }
        }

        /// <summary>
        /// "convert PDF/A version" clicked
        /// </summary>
        /// <param name="i_sender">The event sender</param>
        /// <param name="i_e">The event arguments</param>
        private void clickConvertPdfAVersionCheckBoxHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Re-applies the PDF/A rules, which may clear linearization, unembedded fonts and the
            // password requirement.
            this.isEnabledConvertPdfAVersion();
        }

        /// <summary>
        /// Property change
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void dataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // encryption level
            if (string.Compare(CDtPDFSettingsData.PROPERTY_NAME_SELECTED_COMPATIBILITY, e.PropertyName, StringComparison.Ordinal) == 0)
            {
                // Reached only for the compatibility property name, compared ordinally, so the
                // encryption label follows the selected compatibility ID.
                this.setEncryptionLevelText( this.Data.SelectedCompatibility.ID );
            }
        }

        /// <summary>
        /// set encryption level.
        /// </summary>
        /// <param name="i_electedCompatibilityID">Selected Compatibility ID.</param>
        private void setEncryptionLevelText( int i_electedCompatibilityID )
        {
            // The ID is cast to DtEncryptionLevel. A value outside the four listed cases hits
            // default and leaves the current text unchanged.
            switch (  ( DtEncryptionLevel )i_electedCompatibilityID )
            {
                default:
                    return;
                case DtEncryptionLevel.Level40Bit:
                    // Each case loads its label from the application resources; a resource that is
                    // not a string becomes null through the as-cast.
                    this.textBlockEncryptionLevel.Text = Application.Current.FindResource( "GL_GDT_0021_0018" ) as string;
                    return;
                case DtEncryptionLevel.Level128Bit:
                    this.textBlockEncryptionLevel.Text = Application.Current.FindResource( "GL_GDT_0021_0019" ) as string;
                    return;
                case DtEncryptionLevel.LevelAes128Bit:
                    this.textBlockEncryptionLevel.Text = Application.Current.FindResource( "GL_GDT_0021_0020" ) as string;
                    return;
                case DtEncryptionLevel.LevelAes256Bit:
                    this.textBlockEncryptionLevel.Text = Application.Current.FindResource( "GL_GDT_0021_0021" ) as string;
                    return;
            }
         }

        /// <summary>
        /// Ok clicked
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private void clickOkButtonEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // The whole OK sequence sits in one try block, so the first
                // InvalidOperationException from any step below skips the rest and the dialog
                // stays open.
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // If document open password or Change permissions password settings are not specified.
                if (m_data.RequirePassword && !m_data.RequireOpenDocumentPassword && !m_data.RequireEditDocumentPassword)
                {
                    // Output Password can not set
                    throw new InvalidOperationException( MG_BND_SET_EITHER_PASSWORD );
                }

                // document open password
                m_data.OpenDocumentPassword = this.getPassword(this.Data.RequireOpenDocumentPassword, this.passwordBoxDocumentOpen.Password, MG_BND_EXPORT_PW_ENTER_USERPASS, MG_BND_ERR_OPENPASSWORD);
                // When the matching Require flag is false, getPassword returns an empty string, so
                // a password left in a disabled box is not kept.
                m_data.EditDocumentPassword = this.getPassword(this.Data.RequireEditDocumentPassword, this.passwordBoxChangePermissions.Password, MG_BND_EXPORT_PW_ENTER_OWNERPASS, MG_BND_ERR_OWNERPASSWORD);

                // Document Open Password and Change permissions Password check
                if ( m_data.RequireOpenDocumentPassword && m_data.RequireEditDocumentPassword
                    && m_data.EditDocumentPassword.Equals( Data.OpenDocumentPassword ) )
                {
                    // Same password can not set Document Open Password and Change permissions Password
                    throw new InvalidOperationException(MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD);
                }

                // Becomes true when either confirmation step fails or is cancelled; in that case
                // nothing is committed and the window stays open.
                bool isClosed = false;
                // If they cannot check the password, do not close the dialog
                if (!this.checkPasswordDialog() || !this.checkPermissionsPasswordDialog())
                {
                    // checkPasswordDialog runs first. If it fails, short-circuit evaluation skips
                    // the edit-password confirmation.
                    isClosed = true;
                }

                if (!isClosed)
                {
                    // Only reached when every validation and confirmation passed.
                    this.DialogResult = true;
                    // Reads IsChecked.Value, which assumes the check box holds true or false
                    // rather than null.
                    this.m_isOpenDialog = !this.checkBoxUseSettingAsDefault.IsChecked.Value;

                    // Without a password, compatibility is reset to a fixed item with ID 2 and a
                    // resourced name, both Require flags are cleared, and each permission gets a
                    // fixed item with ID 1.
                    if (!m_data.RequirePassword)
                    {
                        CDtItemControlData selectedCompatibility = new CDtItemControlData();
                        selectedCompatibility.Name = Application.Current.FindResource("GL_GDT_0021_0015") as string;
                        selectedCompatibility.ID = 2;
                        m_data.SelectedCompatibility = selectedCompatibility;
                        m_data.RequireOpenDocumentPassword = false;
                        m_data.RequireEditDocumentPassword = false;

                        CDtItemControlData selectedPrintingAllowed = new CDtItemControlData();
                        selectedPrintingAllowed.Name = Application.Current.FindResource("GL_GDT_0021_0028") as string;
                        selectedPrintingAllowed.ID = 1;
                        m_data.SelectedPrintingAllowed = selectedPrintingAllowed;

                        CDtItemControlData selectedChangeAllowed = new CDtItemControlData();
                        selectedChangeAllowed.Name = Application.Current.FindResource("GL_GDT_0021_0031") as string;
                        selectedChangeAllowed.ID = 1;
                        m_data.SelectedChangeAllowed = selectedChangeAllowed;

                        CDtItemControlData selectedCopyContents = new CDtItemControlData();
                        selectedCopyContents.Name = Application.Current.FindResource("GL_GDT_0021_0034") as string;
                        selectedCopyContents.ID = 1;
                        m_data.SelectedCopyContents = selectedCopyContents;
                    }
                    else if (!m_data.RequireEditDocumentPassword)
                    {
                        CDtItemControlData selectedPrintingAllowed = new CDtItemControlData();
                        selectedPrintingAllowed.Name = Application.Current.FindResource("GL_GDT_0021_0028") as string;
                        selectedPrintingAllowed.ID = 1;
                        m_data.SelectedPrintingAllowed = selectedPrintingAllowed;

                        CDtItemControlData selectedChangeAllowed = new CDtItemControlData();
                        selectedChangeAllowed.Name = Application.Current.FindResource("GL_GDT_0021_0031") as string;
                        selectedChangeAllowed.ID = 1;
                        m_data.SelectedChangeAllowed = selectedChangeAllowed;

                        CDtItemControlData selectedCopyContents = new CDtItemControlData();
                        selectedCopyContents.Name = Application.Current.FindResource("GL_GDT_0021_0034") as string;
                        selectedCopyContents.ID = 1;
                        m_data.SelectedCopyContents = selectedCopyContents;
                    }

                    // Reached only on the success path; all earlier exits leave the dialog open
                    // for correction.
                    this.Close();
                }
            }
            catch (InvalidOperationException exception)
            {
                // Only InvalidOperationException is caught here; any other exception type
                // propagates out of the click handler.
                this.handlePasswordError( exception );
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles password errors.
        /// </summary>
        /// <param name="i_ex"> Exception. </param>
        private void handlePasswordError( InvalidOperationException i_ex )
        {
            // Only the six message-ID constants are mapped to user messages. Any other
            // InvalidOperationException message is just logged, with no message box.
            if ( i_ex.Message.Equals( MG_BND_ERR_OPENPASSWORD ) || i_ex.Message.Equals( MG_BND_ERR_OWNERPASSWORD )
                || i_ex.Message.Equals( MG_BND_SET_EITHER_PASSWORD ) || i_ex.Message.Equals( MG_BND_EXPORT_PW_ENTER_USERPASS )
                || i_ex.Message.Equals( MG_BND_EXPORT_PW_ENTER_OWNERPASS ) || i_ex.Message.Equals( MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD ) )
            {
                string errorMsgId = string.Empty;

                // Maps each internal ID to a resource message ID. For example, ticking "set
                // password" with neither option checked throws MG_BND_SET_EITHER_PASSWORD, which
                // shows MG_GDT_0043.
                switch (i_ex.Message)
                {
                    case MG_BND_ERR_OPENPASSWORD:
                        errorMsgId = "MG_GDT_0047";
                        break;
                    case MG_BND_ERR_OWNERPASSWORD:
                        errorMsgId = "MG_GDT_0048";
                        break;
                    case MG_BND_SET_EITHER_PASSWORD:
                        errorMsgId = "MG_GDT_0043";
                        break;
                    case MG_BND_EXPORT_PW_ENTER_USERPASS:
                        errorMsgId = "MG_GDT_0045";
                        break;
                    case MG_BND_EXPORT_PW_ENTER_OWNERPASS:
                        errorMsgId = "MG_GDT_0046";
                        break;
                    case MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD:
                        errorMsgId = "MG_GDT_0044";
                        break;
                }

                if (!string.IsNullOrEmpty(errorMsgId))
                {
                    // The empty-string check guards the display, although every ID that passes the
                    // outer test sets a value in the switch.
                    Utilities.ShowMessageBox(this, errorMsgId, new string[] { s_moduleId + "30551" });
                }

                // The either-password error focuses the open-password check box, so the user can
                // pick an option.
                if (i_ex.Message.Equals(MG_BND_SET_EITHER_PASSWORD))
                {
                    Keyboard.Focus(this.checkBoxOpenDocumentPassword);
                }

                // The same-password error also focuses the open-password box, even though both
                // boxes are involved.
                if (i_ex.Message.Equals(MG_BND_ERR_OPENPASSWORD)
                    || i_ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_USERPASS)
                    || i_ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD) )
                {
                    Keyboard.Focus(this.passwordBoxDocumentOpen);
                }

                // Both owner-password errors focus the change-permissions password box.
                if (i_ex.Message.Equals(MG_BND_ERR_OWNERPASSWORD)
                    || i_ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_OWNERPASS))
                {
                    Keyboard.Focus(this.passwordBoxChangePermissions);
                }
            }
            else
            {
                // Logged only; no message box is shown and focus does not move.
                s_logger.LogErrorException(i_ex);
            }     
        }

        /// <summary>
        ///  Setting enabled GUI Document Open Password and Change Permissions Password
        /// </summary>
        /// <param name="i_isEnable">Whether to enabled</param>
        private void isEnableSetPassword(bool i_isEnable)
        {   
            // Enables the compatibility selector and the two password check boxes together with
            // the "set password" option.
            this.labelCompatibility.IsEnabled = i_isEnable;
        	this.comboBoxCompatibility.IsEnabled = i_isEnable;
            this.checkBoxOpenDocumentPassword.IsEnabled = i_isEnable;
            this.checkBoxRequireEditDocumentPassword.IsEnabled = i_isEnable;

            if ( i_isEnable )
            {
                // Grey text is used because these are text blocks rather than controls, so the
                // enabled state alone does not grey them.
                this.textBlockEncryptionLevel.Foreground = SystemColors.ControlTextBrush;
                this.textBlockCompatibility.Foreground = SystemColors.ControlTextBrush;
            }
            else
            {
                this.textBlockEncryptionLevel.Foreground = SystemColors.GrayTextBrush;
                this.textBlockCompatibility.Foreground = SystemColors.GrayTextBrush;
            }

            // Disabling also unticks both options and disables their sub-controls. Enabling leaves
            // the ticks alone, and the callers then set the sub-control states.
            if ( !i_isEnable )
            {
                this.checkBoxOpenDocumentPassword.IsChecked = i_isEnable;
                this.isEnabledRequireOpen( i_isEnable );

                this.checkBoxRequireEditDocumentPassword.IsChecked = i_isEnable;
                this.isEnabledRequireEdit( i_isEnable );
            }
        }

        /// <summary>
        /// Setting enabled GUI Document Open Password
        /// </summary>
        /// <param name="i_isEnable">Whether to enabled</param>
        private void isEnabledRequireOpen(bool i_isEnable)
        {
            // Covers only the open-password label and box.
            this.labelDocumentOpenPassword.IsEnabled = i_isEnable;
            this.passwordBoxDocumentOpen.IsEnabled   = i_isEnable;
        }

        /// <summary>
        /// Setting enabled GUI Change Permissions Password
        /// </summary>
        /// <param name="i_isEnable">Whether to enabled</param>
        private void isEnabledRequireEdit(bool i_isEnable)
        {       
            // The edit-password group holds the three permission combos and the change-permissions
            // password box, all switched together.
            this.labelPrintingAllowed.IsEnabled = i_isEnable;
            this.comboBoxPrintingAllowed.IsEnabled = i_isEnable;

            this.labelChangesAllowed.IsEnabled = i_isEnable;
            this.comboBoxChangesAllowed.IsEnabled = i_isEnable;

            this.labelCopyContents.IsEnabled = i_isEnable;
            this.comboBoxCopyContents.IsEnabled = i_isEnable;

            this.labelChangePermissionsPassword.IsEnabled = i_isEnable;
            this.passwordBoxChangePermissions.IsEnabled = i_isEnable;
        }

        /// <summary>
        /// "convert PDF/A version" selected correspondence.
        /// </summary>
        private void isEnabledConvertPdfAVersion()
        {
            // PDF / A status of the valid / invalid invalid setting to compress.
            if (this.m_data.ConvertPdfAVersion != DtPdfAVersion.None )
            {
                this.m_data.IsLinearized = false;
                this.m_data.IsUnembeddedFont = false;

                this.m_data.RequirePassword = false;
            }
            // An inactive state in any case, if you set up a PDF / A execution.
            bool enabled = false;
            // The check boxes are enabled only when no PDF/A version is selected.
            if (this.m_data.ConvertPdfAVersion == DtPdfAVersion.None)
            {
                enabled = true;
            }

            this.checkBoxIsLinearized.IsEnabled = enabled;
            this.checkBoxIsUnembeddedFont.IsEnabled = enabled;

            this.checkBoxSetPassword.IsEnabled = enabled;
            // Passes the possibly just-cleared RequirePassword, so choosing PDF/A also disables
            // and unticks the password options.
            this.isEnableSetPassword( m_data.RequirePassword );
        }

        /// <summary>
        /// Returns a password.
        /// </summary>
        /// <param name="i_isPassword"> Is it Password(Enable) ? </param>
        /// <param name="i_password"> Password in passwordbox. </param>
        /// <param name="i_resourceKeyEmpty"> Resource key of  error message for empty error. </param>
        /// <param name="i_resourceKeyInvalid"> Resource key of  error message for invalid. </param>
        /// <returns> Password. Not password when IsPassword is false. </returns>
        private string getPassword( bool i_isPassword, string i_password, string i_resourceKeyEmpty, string i_resourceKeyInvalid )
        {
            // Returned unchanged when i_isPassword is false, so a disabled option always yields an
            // empty password.
            string password = string.Empty; 

            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                if ( i_isPassword )
                {
                    // A required but null or empty password throws the "enter" key given by the
                    // caller, not the invalid key.
                    if (string.IsNullOrEmpty(i_password))
                    {
                        throw new InvalidOperationException( i_resourceKeyEmpty );
                    }
                    
                    // Walks every character of the password, stopping at the first one that fails
                    // the range check.
                    CharEnumerator iter = i_password.GetEnumerator();
                    while( iter.MoveNext() )
                    {
                        // Only characters from space (0x20) through tilde (0x7E) pass. For
                        // example, "Pass 1~" is accepted, but a tab or "é" throws the invalid key.
                        if( iter.Current < ' ' || '~' < iter.Current )
                        {
                            throw new InvalidOperationException( i_resourceKeyInvalid );
                        }
                    }

                    password = i_password;
                }
            }
            finally
            {
                // Logs the end in the finally block, so it also runs when an exception leaves the
                // method.
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }

            return password;
        }

        /// <summary>
        /// Check open password
        /// </summary>
        /// <returns>Whether to check</returns>
        private bool checkPasswordDialog()
        {
            // Stays false when the confirmation is cancelled or one of the caught exceptions
            // occurs, and the OK handler then keeps the dialog open.
            bool result = false;
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Compares against Data.OpenDocumentPassword, which the OK handler sets through
                // getPassword before calling this method; that order is required.
                if (Data.RequireOpenDocumentPassword)
                {
                    // Keeps prompting after each mismatch until the entry matches or the user
                    // cancels.
                    while (!result)
                    {
                        CDtOutputPasswordDialog dialog = new CDtOutputPasswordDialog(true );
                        dialog.Owner = this;
                        dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        dialog.ShowDialog();
                        s_logger.LogCommand("Gadget_PDF_Password_Dialog_Open(Open).", "DialogResult=[{0}]", dialog.DialogResult);
                        // A false or null result counts as a cancel and ends the loop with result
                        // still false.
                        if (dialog.DialogResult != true)
                        {
                            break;
                        }

                        // Ordinal comparison, so the re-entered password must match exactly,
                        // including letter case.
                        if (string.Compare(dialog.Password, Data.OpenDocumentPassword, StringComparison.Ordinal) != 0)
                        {
                            Utilities.ShowMessageBox(this, "MG_GDT_0042", new string[] { s_moduleId + "30552" });
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
                else
                {
                    result = true;
                }

            }
            catch(ArgumentException e)
            {
                // Logged and swallowed, so the method returns false and the dialog stays open.
                s_logger.LogErrorException( e );
            }
            catch(NotSupportedException e)
            {
                s_logger.LogErrorException( e );
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }

            return result;

        }

        /// <summary>
        /// Check change permissions password
        /// </summary>
        /// <returns>Whether to check</returns>
        private bool checkPermissionsPasswordDialog()
        {
            // Mirrors checkPasswordDialog but confirms EditDocumentPassword, using its own log
            // label and message parameter.
            bool result = false;
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // When no edit password is required, the method succeeds at once without
                // prompting.
                if (Data.RequireEditDocumentPassword)
                {
                    while (!result)
                    {
                        CDtOutputPasswordDialog dialog = new CDtOutputPasswordDialog(true);
                        dialog.Owner = this;
                        dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        dialog.ShowDialog();
                        s_logger.LogCommand("Gadget_PDF_Password_Dialog_Open(Edit).", "DialogResult=[{0}]", dialog.DialogResult);

                        if (dialog.DialogResult != true)
                        {
                            break;
                        }

                        // A mismatch shows MG_GDT_0042 and the loop shows the password dialog
                        // again.
                        if (string.Compare(dialog.Password, Data.EditDocumentPassword, StringComparison.Ordinal) != 0)
                        {
                            Utilities.ShowMessageBox(this, "MG_GDT_0042", new string[] { s_moduleId + "30553" });
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
                else
                {
                    // Treated as passed when no edit password is required.
                    result = true;
                }
            }
            catch (ArgumentException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (NotSupportedException e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// If OCR engine is not available, hide OCR specific settings
        /// </summary>
        private void setSearchablePDF()
        {
            // When the shared CDtSearchablePdfData instance reports OCR as unavailable, the OCR
            // flags are forced false so they cannot be saved set, even though they would no longer
            // be visible.
            if (!CDtSearchablePdfData.Instance.IsEnabled)
            {
                this.m_data.IsTextRecognize = false;
                this.m_data.IsOrientationCorrection = false;
                this.m_data.IsSkewCorrection = false;

                // Collapsed rather than hidden, so the controls take no layout space;
                // windowLoadedEventHandler then skips sizing the caution text.
                this.checkBoxIsTextRecognize.Visibility = Visibility.Collapsed;
                this.checkBoxOrientationCorrection.Visibility = Visibility.Collapsed;
                this.labelOCRLanguage.Visibility = Visibility.Collapsed;
                this.comboBoxOCRLanguage.Visibility = Visibility.Collapsed;
                this.textBlockTextRecognizeCaution.Visibility = Visibility.Collapsed;
                this.checkBoxIsSkewCorrection.Visibility = Visibility.Collapsed;
            }
        }
    }
}
