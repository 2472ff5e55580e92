using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Xml;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local.IwzToolkit;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using System.Windows.Forms;

namespace Selnevel.elroVo.DMS.Local
{
    using CDtLibraryValidator = Selnevel.elroVo.DMS.SampleLibrary.CDtLibraryValidator;
    /// <summary>
    /// Class of new cabinet registration dialog.
    /// </summary>
    [SuppressMessage(
        SuppressContext.MSDNMsSubClassRuleId,
        SuppressContext.MSDNMsSubClassRuleScope,
        Justification = SuppressContext.MSDNJustification)]
    public sealed partial class CDtAccessInfoRegisterDialog : Window
    {
        #region Const

        /// <summary>
        /// Horizontal resolution of icon images
        /// </summary>
        private const int RESOLUTION_X = 16;

        /// <summary>
        /// Vertical resolution of icon images
        /// </summary>
        private const int RESOLUTION_Y = 16;

        #endregion

        #region private member variables
        
        /// <summary>
        /// Image imported when clicking ON image buttons.
        /// </summary>
        private BitmapImage m_iconImage_ON = null;

        /// <summary>
        /// Image imported when clicking OFF image buttons.
        /// </summary>
        private BitmapImage m_iconImage_OFF = null;

        /// <summary>
        /// Initial directory of an original image.
        /// </summary>
        private string m_initialDirectory_originalImage = null;    

        #endregion

        #region public properties

        /// <summary>
        /// Gets and sets Inspector object of OnOkButtonClicked event.
        /// </summary>
        public CDtSafetyInspector ButtonOkClickedInspector
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets and sets Inspector  object of OnBrowseDialogRunOver event.
        /// </summary>
        public CDtSafetyInspector BrowseDialogRunOverInspector
        {
            get;
            set;
        }
        
        #endregion

        #region Constractor

        /// <summary>
        /// Constructor
        /// It is confirmed that an empty image is given. 
        /// </summary>
        /// <param name="i_glResourceDic">Dictionary of language resources.</param>
        public CDtAccessInfoRegisterDialog(ResourceDictionary i_glResourceDic)
        {
            if (null == i_glResourceDic)
            {
                throw CDtDMSException.NewInstance("CDtAccessInfoRegisterDialog:Argument parameter is null");
            }

            // The inspectors are created before InitializeComponent so the handlers never see null
            // inspectors. Callers can replace them through the public setters before showing the
            // dialog.
            this.ButtonOkClickedInspector = new CDtSafetyInspector();
            this.BrowseDialogRunOverInspector = new CDtSafetyInspector();

            InitializeComponent();

            // The import handlers read their strings from MergedDictionaries[0], which relies on
            // this being the first merged dictionary added.
            this.Resources.MergedDictionaries.Add(i_glResourceDic);
            this.ButtonBrowse.Focus();

            // Both boxes start empty, so OK starts disabled.
            ChangeOKButtonEnabled();

            //Cleared to uses in imagedialog周り.
            m_initialDirectory_originalImage = null;
        }

        /// <summary>
        /// The constructor does not set this. buttonOK_Click and buttonBrowse_Click dereference it
        /// whenever their inspector requests path validation.
        /// </summary>
        internal CDtLibraryValidator LibraryValidator
        { get; set; }

        #endregion

        #region public properties

        /// <summary>
        /// AccessInformation setter
        /// </summary>
        public CDtLibraryAccessInfo AccessInformation { get; private set; }

        /// <summary>
        /// Default Value of AccessInfomation
        /// TextBox.Text
        /// </summary>
        public CDtLibraryAccessInfo DefaultAccessInformation
        {
            get
            {
                // A new object is built on every read from the current untrimmed text, so changes
                // made to it do not reach the dialog.
                return new CDtLibraryAccessInfo() { LibraryRootPath = this.TextBoxCabinetLocation.Text, DisplayName = this.TextBoxCabinetName.Text };
            }
            set
            {
                if (null != value)
                {
                    // The location is set before the name because only the name box raises
                    // TextChanged, so the OK state computed there sees the new location. A null
                    // value leaves both boxes unchanged.
                    this.TextBoxCabinetLocation.Text = value.LibraryRootPath;
                    this.TextBoxCabinetName.Text = value.DisplayName;
                }
            }
        }

        #endregion

        #region private properties

        /// <summary>
        /// Icon Image of file setter
        /// </summary>
        internal BitmapImage IconImage_ON
        {
            set
            {
                this.m_iconImage_ON = value;
            }
        }
        /// <summary>
        /// Icon Image of file setter
        /// </summary>
        internal BitmapImage IconImage_OFF
        {
            set
            {
                this.m_iconImage_OFF = value;
            }
        }
        internal string SelectedPath
        { get; set; }
        #endregion

        #region event

        /// <summary>
        /// Event processing when "OK" button is pushed.
        /// It is confirmed that the cabinet directory and the name are not empty. 
        /// If the directory doesn't exist, a new directory is created through the user's approval. 
        /// Then the directory path and the name are validated.
        /// Next if the cabinet icon image exists, the icon image is saved. 
        /// AccessInfomation is created to be used in returning values. 
        /// </summary>
        /// <param name="sender">CDtAccessInfoRegisterDialog</param>
        /// <param name="e">Event Arguments. Should be RoutedEventArgs for OK button pushed event.</param>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                "Operated Dialog = [{0}]", this.Title);
            // libName is trimmed before validation. libLocation is trimmed only for the existence
            // check and folder creation. libPath keeps the text as typed for IsValidLibraryPath,
            // and the stored LibraryRootPath is also the untrimmed text.
            string libName = this.TextBoxCabinetName.Text.Trim();
            string libPath = this.TextBoxCabinetLocation.Text;
            string libLocation = this.TextBoxCabinetLocation.Text.Trim();

            try
            {
                // This step runs only when the inspector asks for it. If the user declines the
                // prompt or creation fails, the method returns here and the dialog stays open with
                // its input.
                if (ButtonOkClickedInspector.IHaveToDoCreateFolder)
                {
                    if (!Directory.Exists(libLocation))
                    {
                        if (!createFolder(libLocation))
                        {
                            return;
                        }
                    }
                }

                //Library Path Validation.
                if (ButtonOkClickedInspector.IHaveToDoValidFolderPath)
                {
                    // The caller must set LibraryValidator before OK whenever
                    // IHaveToDoValidFolderPath is set, because it is used without a null check. A
                    // rejected path returns here and keeps the dialog open.
                    if (!LibraryValidator.IsValidLibraryPath(libPath))
                    {
                        return;
                    }
                }

                //LibraryName Validation.
                if (!CDtLibraryValidator.IsValidLibraryName(libName))
                {
                    return;
                }

                // Set access information, record it to the icon manager and close the dialog, 
                // when an inputted path is the library directory.
                if (createLibraryAccessInfo())
                {
                    // WPF allows setting DialogResult only on a window opened with ShowDialog, and
                    // setting it closes the window. When createLibraryAccessInfo fails, Close
                    // below still closes the dialog, and DialogResult is not set to true.
                    DialogResult = true;
                }
                else
                {
                    // Cleanup
                    IDictionary<string, CDtIconData> iconGroup =
                        (IDictionary<string, object>)AccessInformation.IconGroupEx as IDictionary<string, CDtIconData>;
                    if (null != iconGroup)
                    {
                        if (iconGroup.ContainsKey("on") &&
                            iconGroup["on"].IsUserIcon)
                        {
                            CDtIconManager.RemoveUserIcon(iconGroup["on"].Path);
                        }
                        if (iconGroup.ContainsKey("off") &&
                                iconGroup["off"].IsUserIcon)
                        {
                            CDtIconManager.RemoveUserIcon(iconGroup["off"].Path);
                        }
                    }
                }
                this.Close();
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().Name,
                "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Event processing when "Cancel" button is pushed. The dialog is closed directly. 
        /// </summary>
        /// <param name="sender">CDtAccessInfoRegisterDialog</param>
        /// <param name="e">Event Arguments. Should be RoutedEventArgs for cancel pushed event.</param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().Name,
                    "Operated Dialog = [{0}]", this.Title);
            Close();
            CDtLogging.LogLocalFunctionEnd(
                MethodInfo.GetCurrentMethod().Name,
                "Operated Dialog = [{0}]", this.Title);
        }

        /// <summary>
        /// Event processing when "Browse" button is pushed. The neutral directory dialog to get a directory is displayed.
        /// When the user selects a certain directory,   the path is entered to TextBoxCibinetLocation.
        /// In case of cancel, the path isn't entered and the state is maintained again. 
        /// </summary>
        /// <param name="sender">CDtAccessInfoRegisterDialog</param>
        /// <param name="e">Event Arguments. Should be RoutedEventArgs for BrowseFolder button pushed event.</param>
        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(
                   MethodInfo.GetCurrentMethod().Name,
                   "Operated Dialog = [{0}]", this.Title);

            try
            {
                CDtFormsFolderBrowserDialogHelper folderBrowser = CDtFormsFolderBrowserDialogHelper.GetInstance();

                // The browser starts at the user's documents folder unless the location box holds
                // a path.
                string targetFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string textTargetFolder = this.TextBoxCabinetLocation.Text.Trim();
                if (!string.IsNullOrEmpty(textTargetFolder))
                {
                    targetFolder = textTargetFolder;
                }

                // The browser is shown again, starting at the last pick, until the user cancels or
                // picks a folder the validator accepts. Cancelling leaves the text boxes as they
                // were, even after rejected picks.
                while (true)
                {
                    CDtFormsFolderBrowserDialogInfo browseInfo = new CDtFormsFolderBrowserDialogInfo(targetFolder);

                    if (folderBrowser.ShowDialog(browseInfo) != System.Windows.Forms.DialogResult.OK)
                    {
                        break;
                    }

                    CDtLogging.LogOperationComment("Selected Folder Path = [{0}].", 
                        browseInfo.SelectedFolder);

                    // SelectedPath is updated on every pick, including picks the validator then
                    // rejects.
                    this.SelectedPath = browseInfo.SelectedFolder;
                    targetFolder = this.SelectedPath;

                    // Without path validation, the first selection is taken as it is.
                    if (!this.BrowseDialogRunOverInspector.IHaveToDoValidFolderPath)
                    {
                        CDtLogging.LogOperationComment("FolderBrowserDialog is canceled.");
                        this.updateTextBox(this.SelectedPath);
                        break;
                    }
                    if (this.LibraryValidator.IsValidLibraryPath(targetFolder))
                    {
                        this.updateTextBox(this.SelectedPath);
                        break;
                    }
                    continue;
                }
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(
                   MethodInfo.GetCurrentMethod().Name,
                   "Operated Dialog = [{0}]", this.Title);
            }

        }

        /// <summary>
        /// Event processing when "Connect Image" "Import"button is pushed.
        /// An image is acquired through the Image Dialogue, next it is converted to a resolution of 16 bits x 16 bits. 
        /// Then it is displayed in ImageConnect. 
        /// </summary>
        /// <param name="sender">CDtAccessInfoRegisterDialog</param>
        /// <param name="e">Event Arguments. Should be RoutedEventArgs in connection state of "Import" button event.</param>
        private void buttonConnectImageImport_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                CDtBitmapImage bitmapImage = new CDtBitmapImage();
                bitmapImage = CDtIconManager.CreateScaledImage(RESOLUTION_X, RESOLUTION_Y,
                  this.Resources.MergedDictionaries[0]["GL_LIB_0003_0001"].ToString(),
                 this.Resources.MergedDictionaries[0]["GL_LIB_0003_0003"].ToString(),
                 m_initialDirectory_originalImage);

                if (null == bitmapImage)
                {
                    return;
                }
                // Both import buttons share the remembered start folder, so the second picker
                // opens where the first one left off. A null result leaves the icon, the preview
                // and the start folder unchanged.
                m_initialDirectory_originalImage = bitmapImage.initialDirectory;
                m_iconImage_ON = bitmapImage.bitmapImage;
                // The image is held only in memory. SaveScaledImage writes it to disk only when OK
                // succeeds.
                this.ImageConnect.Source = this.m_iconImage_ON;

            }
            catch (CDtInvalidOperationException oex)
            {
                // An error occurs in the installed icon.
                CDtLogging.LogErrorException(oex);
                // The connect and disconnect handlers show the same message keys with distinct
                // codes, so the code tells which button failed.
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0215", "EDMS070040");
            }
            catch (CDtPathTooLongException pex)
            {
                // The installed path is too long.
                CDtLogging.LogErrorException(pex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0216", "EDMS070041");
            }
            catch (CDtItemNotFoundException iex)
            {
                // File doesn't exist
                CDtLogging.LogErrorException(iex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0217", "EDMS070042");
            }
            catch (CDtDMSException dex)
            {
                CDtLogging.LogErrorException(dex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0218", "EDMS070043");
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Event processing when "Connect Image" "Default"button is pushed.
        /// The state of an image becomes null and the images of ImageConnect are re-displayed. 
        /// </summary>
        /// <param name="sender">CDtAccessInfoRegisterDialog</param>
        /// <param name="e">Event Arguments. Should be RoutedEventArgs in connection state of "Default" button event.</param>
        private void buttonDefaultConnectImage_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
                // Clearing the field makes OK store DEFAULT_ICON_PATH_ON with IsUserIcon false. An
                // image imported earlier is then never saved.
                m_iconImage_ON = null;
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Event processing when "Disconnect Image" "Import"button is pushed.
        /// An image is acquired through the Image Dialogue, next it is converted to a resolution of 16 bits x 16 bits. 
        /// Then it is displayed in ImageDisconnect. 
        /// </summary>
        /// <param name="sender">CDtAccessInfoRegisterDialog</param>
        /// <param name="e">Event Arguments. Should be RoutedEventArgs in connection state of "Import" button event.</param>
        private void buttonDisconnectImageImport_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                    CDtBitmapImage bitmapImage = new CDtBitmapImage();
                    bitmapImage = CDtIconManager.CreateScaledImage(RESOLUTION_X, RESOLUTION_Y, 
                      this.Resources.MergedDictionaries[0]["GL_LIB_0003_0002"].ToString(),
                     this.Resources.MergedDictionaries[0]["GL_LIB_0003_0003"].ToString(),
                     m_initialDirectory_originalImage);
                    if (null == bitmapImage)
                    {
                        return;
                    }
                    m_initialDirectory_originalImage = bitmapImage.initialDirectory;
                    m_iconImage_OFF = bitmapImage.bitmapImage;
                    this.ImageDisconnect.Source = this.m_iconImage_OFF;
            }
            catch (CDtInvalidOperationException oex)
            {
                // An error occurs in the installed icon.
                CDtLogging.LogErrorException(oex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0215", "EDMS070050");
            }
            catch (CDtPathTooLongException pex)
            {
                // The path is long
                CDtLogging.LogErrorException(pex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0216", "EDMS070051");
            }
            catch (CDtItemNotFoundException iex)
            {
                // file does'nt exist
                CDtLogging.LogErrorException(iex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0217", "EDMS070052");
            }
            catch (CDtDMSException dex)
            {
                CDtLogging.LogErrorException(dex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0218", "EDMS070053");
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Event processing when "Disconnect Image" "Default"button is pushed.
        /// The state of an image becomes null and the images of ImageDisconnect are re-displayed. 
        /// </summary>
        /// <param name="sender">CDtAccessInfoRegisterDialog</param>
        /// <param name="e">Event Arguments. Should be RoutedEventArgs in connection state of "Default" button event.</param>
        private void buttonDefaultDisconnectImage_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
                // Clearing the field makes OK store DEFAULT_ICON_PATH_OFF with IsUserIcon false.
                // An image imported earlier is then never saved.
                m_iconImage_OFF = null;
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Event processing to control the enable or the disable state of "OK" button at
        /// a change event of TextBoxCabinetName.
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">Event Arguments. Should be TextChangedEventArgs for TextBox changed event.</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeOKButtonEnabled();
        }
        #endregion

        #region private method
        /// <summary>
        /// A name stored in the folder's library file always replaces the name box. A name is
        /// derived from the path only when the file holds none and the name box is blank. An
        /// XmlException while reading falls back to the same derived name, and other exceptions
        /// propagate to the caller.
        /// </summary>
        private void updateTextBox(string selectedPath)
        {
            TextBoxCabinetLocation.Text = selectedPath;

            // The location box has no TextChanged handler, so the OK state is refreshed here after
            // a browse. The name assignment below refreshes it again through TextBox_TextChanged.
            ChangeOKButtonEnabled();

            try
            {
                // getLibraryName never returns null, so Trim cannot meet null. The file is read a
                // second time to fetch the value that is assigned.
                if (!String.IsNullOrEmpty(getLibraryName(
                            TextBoxCabinetLocation.Text).Trim()))
                {
                    TextBoxCabinetName.Text = getLibraryName(
                        TextBoxCabinetLocation.Text);
                }
                else if (String.IsNullOrEmpty(TextBoxCabinetName.Text.Trim()))
                {
                    TextBoxCabinetName.Text = getLibraryNameFrom(selectedPath);
                }
            }
            catch (XmlException xmlEx)
            {
                CDtLogging.LogErrorException(xmlEx);
                if (String.IsNullOrEmpty(TextBoxCabinetName.Text.Trim()))
                {
                    TextBoxCabinetName.Text = getLibraryNameFrom(selectedPath);
                }
                return;
            }
        }
        #endregion
        
        #region static method
        /// <summary>
        /// Creates a new directory.
        /// The confirmation is displayed. When the user confirms, the directory is created.
        /// Access error is displayed in case of a cancel, the disk full, the error of IO
        /// or insufficient privileges. 
        /// </summary>        
        /// <param name="target">Directory to be created.</param> 
        /// <returns>True if the directory to be created is set properly.</returns>
        private static bool createFolder(string target)
        {
            // Only an explicit No cancels, and any other result goes on to create the folder.
            CDtMessageBoxResultData esult = CDtMessageBoxHelper.ShowMessageBox(
                false, "MG_FLV_0054");
            CDtLogging.LogOperationComment("confirmed dialog result of Creating Folder is {0}", esult);
            if (DtMessageResult.No == esult.MessageResult)
            {
                return false;
            }

            try
            {
                // CreateDirectory also creates missing parent folders and does not fail when the
                // folder already exists. PathTooLongException and DirectoryNotFoundException
                // derive from IOException and land in the first catch. ArgumentException and
                // NotSupportedException from a malformed path are not caught here.
                Directory.CreateDirectory(target);

                return true;
            }
            catch (IOException)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_FLV_0028", target, "EDMS070016");
            }
            catch (SecurityException)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_FLV_0028", target, "EDMS070017");
            }
            catch (UnauthorizedAccessException)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_FLV_0028", target, "EDMS070018");
            }
            return false;
        }
        #endregion

        #region push button method
        /// <summary>
        /// create CDtLibraryAccessInfo class instance
        /// </summary>
        /// <returns>true:Success/false:Fail</returns>
        private bool createLibraryAccessInfo()
        {
            // AccessInformation is assigned before any icon is saved, and each key is written as
            // soon as its icon is saved. If saving the "off" icon throws, the "on" entry is
            // already there for the cleanup in buttonOK_Click. The keys "on" and "off" must match
            // the ones read there.
            try
            {
                //set AccessInfomation
                this.AccessInformation = createCabinetAccessInfomation(TextBoxCabinetLocation.Text, this.TextBoxCabinetName.Text.Trim());
                //validation check success icon is register and display.
                if (null != m_iconImage_ON)
                {
                    //user icon
                    CDtIconData dicon = new CDtIconData(CDtIconManager.SaveScaledImage(m_iconImage_ON));
                    dicon.IsUserIcon = true;
                    ((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["on"] = dicon;
                }
                else
                {
                    //default icon
                    CDtIconData dicon = new CDtIconData(CDtAccessInfo.DEFAULT_ICON_PATH_ON);
                    dicon.IsUserIcon = false;
                    ((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["on"] = dicon;
                }
                //validation check fiald icon is register and display.
                if (null != m_iconImage_OFF)
                {
                    //user icon
                    CDtIconData oicon = new CDtIconData(CDtIconManager.SaveScaledImage(m_iconImage_OFF));
                    oicon.IsUserIcon = true;
                    ((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["off"] = oicon;
                }
                else
                {
                    //default icon
                    CDtIconData oicon = new CDtIconData(CDtAccessInfo.DEFAULT_ICON_PATH_OFF);
                    oicon.IsUserIcon = false;
                    ((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["off"] = oicon;
                }

                // The name is logged untrimmed, although the trimmed name is what gets stored.
                CDtLogging.LogOperationComment(
                    "Input Local Library Path = [{0}], LibraryName = [{1}]",
                    TextBoxCabinetLocation.Text, TextBoxCabinetName.Text);

                return true;

            }
            catch (CDtUnauthorizedAccessException naex)
            {
                CDtLogging.LogErrorException(naex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0220", "EDMS070030");
            }
            catch (CDtDiskFullException dex)
            {
                // Disk capacity insufficient
                CDtLogging.LogErrorException(dex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0213", "EDMS070031");

            }
            catch (CDtDMSException dex)
            {
                CDtLogging.LogErrorException(dex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0214", "EDMS070032");

            }
            catch (CDtArgumentException aex)
            {
                // The access information is wrong.
                CDtLogging.LogErrorException(aex);
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", "EDMS070033");
            }
            return false;
        }

        /// <summary>
        /// change OK button enable
        /// </summary>
        private void ChangeOKButtonEnabled()
        {
            // IsNullOrEmpty lets a name made only of spaces enable OK. buttonOK_Click trims it
            // before IsValidLibraryName.
            bool pathEmptyCondition = string.IsNullOrEmpty(TextBoxCabinetLocation.Text);
            bool nameEmptyCondition = string.IsNullOrEmpty(TextBoxCabinetName.Text);
            this.ButtonOK.IsEnabled = (!pathEmptyCondition && !nameEmptyCondition);
        }
        #endregion

        #region static method

        /// <summary>
        /// 指定した鍵棚フォルダから、鍵棚Iwzを読み込み、鍵棚名称を取得します。
        /// </summary>
        /// <param name="i_targetPath">鍵棚フォルダのパス。</param>
        /// <returns>Iwzに格納されている鍵棚名称。</returns>
        internal static string getLibraryName(string i_targetPath)
        {
            string targetPathWithYenMark = i_targetPath;
            // This ensures one trailing backslash before the file name, so "C:\lib" and "C:\lib\"
            // both give "C:\lib\dt.iwu". i_targetPath must not be null.
            if (i_targetPath.EndsWith(
                    "\\",
                    StringComparison.OrdinalIgnoreCase) == false)
            {
                targetPathWithYenMark += "\\";
            }

            string cabinetFolderDtiwzPath = targetPathWithYenMark + "dt.iwu";

            CDtCabinetIwz cabinetIwz =
                new CDtCabinetIwz(cabinetFolderDtiwzPath);
            try
            {
                try
                {
                    // A missing file is reported by CDtDMSNotFoundException, and the folder then
                    // has no stored name. CloseFile in the finally block also runs on this early
                    // return, before OpenFile has been called.
                    cabinetIwz.IsIwzFileExist();
                }
                catch (CDtDMSNotFoundException)
                {
                    return string.Empty;
                }
                cabinetIwz.OpenFile(DtIwzFileOpenMode.Read);
                cabinetIwz.LoadToMemory();
                CDtItemProperty prop =  cabinetIwz.GetCabinetProperty("Selnevel.elroVo.Name");

                // A missing property or value yields an empty string, so callers never receive
                // null.
                return prop == null || prop.Value == null ? "" : prop.Value.ToString();
            }
            finally
            {
                cabinetIwz.CloseFile();
            }
        }

        /// <summary>
        /// create CDtLibraryAccessInfo class instance
        /// </summary>
        /// <param name="i_location">library location</param>
        /// <param name="i_name">library name</param>
        /// <returns>access information</returns>
        internal static CDtLibraryAccessInfo createCabinetAccessInfomation(string i_location, string i_name)
        {
            // Values are stored as given. Callers trim the name but not the location.
            return new CDtLibraryAccessInfo() { LibraryRootPath = i_location, DisplayName = i_name };
        }


        #endregion

        #region UNC path library name extraction method
        /// <summary>
        /// get library name from uncPath
        /// </summary>
        /// <param name="i_uncPath">library path input by user</param>
        /// <returns>library name</returns>
        internal static string getLibraryNameFrom(string i_uncPath)
        {
            if (null == i_uncPath)
            {
                throw new
                      ArgumentNullException("i_uncPath", "Argument i_uncPath is null.");
            }

            //get drive_name path
            //drive pattern:drive is A to Z
            string drivePattern = @"([a-zA-Z]{1}:[\\/]{1})[ ]*$";

            // The pattern matches a drive root at the end of the input, allowing trailing spaces.
            // For example, "D:\" or "d:/  " gives "D:\" or "d:/" in group 1. A drive root has no
            // folder segment to use as a name, so the drive notation itself is returned when
            // matched.
            Match dMatch = Regex.Match(i_uncPath, drivePattern);
            if (dMatch.Groups.Count > 1)
            {
                // maybe the driveMatch.Groups.Count is 2.
                string driveNotation = dMatch.Groups[1].Value;
                if (i_uncPath.IndexOf(dMatch.Groups[1].Value, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return driveNotation;
                }
            }

            char[] trimChars = new char[] { ' ', Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            char[] splitChars = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

            // Leading and trailing spaces and separators are removed first, so a trailing slash
            // does not leave an empty last segment. For example, "\\server\share\lib\ " becomes
            // "server\share\lib" and yields "lib". With no separator left, LastIndexOfAny gives -1
            // and the whole string is returned.
            string uncPathTrimed = i_uncPath.Trim(trimChars);

            return (uncPathTrimed.Substring(uncPathTrimed.LastIndexOfAny(splitChars) + 1)).Trim();
        }
        #endregion
    }
}
