/*
 * Runs a modal WPF dialog that edits an existing library entry. The caller sets AccessInfo and
 * passes the current library data and a capability object. The dialog builds its labels, limits
 * and icons from those, and returns an edited clone only when the user confirms. Handlers write
 * only to the clone, while the current data is kept for comparisons. On OK the name and path are
 * validated, and a new library root is created when the normalised path changed or the type moved
 * from WORKBOX to LIBRARY. The box and icon choices are then written into the clone, and the new
 * root is rolled back if that step fails. The browse and test-connect handlers borrow the shared
 * connection manager from AccessInfo, overwrite its cabinet path and id, and disconnect it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Common.Data;
using WinFormsApp = System.Windows.Forms;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using MessageBox = System.Windows.MessageBox;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using Label = System.Windows.Controls.Label;
using Image = System.Windows.Controls.Image;

namespace Selnevel.elroVo.DMS
{
    public partial class CDtChangeLibraryDialog : Window
    {
        /// <summary>
        /// Width and height values passed to every CDtIconManager load, scale and save call in this
        /// dialog, so the connect and disconnect images always use the same size.
        /// </summary>
        private const int RESOLUTION_X = 16;
        private const int RESOLUTION_Y = 16;
        /// <summary>
        /// Supplies every label, input limit, button flag and default icon path. It is null until
        /// ShowChangeLibraryDialog assigns it, and InitializeWindow and the Loaded handler both
        /// read it, so it must be set before the window is shown.
        /// </summary>
        private CDtAccessInfoCapability m_capability;
        /// <summary>
        /// Connect image chosen in this session. Null means the connect icon was never touched, and
        /// updateNewLibraryData then leaves its path as cloned. An imported image is saved as a
        /// user icon on OK. The empty BitmapImage set by the default handlers only makes the field
        /// non-null, so OK writes the matching default path.
        /// </summary>
        private BitmapImage m_iconImage_ON;
        /// <summary>
        /// Disconnect image, following the same null, imported and empty-placeholder rules as the
        /// connect image field.
        /// </summary>
        private BitmapImage m_iconImage_OFF;
        /// <summary>
        /// Clone of the current data that all handlers edit and that ShowChangeLibraryDialog
        /// returns on OK. It is created only after the text boxes and check boxes are first filled,
        /// so handlers that can fire earlier must cope with it being null.
        /// </summary>
        private CDtLibraryData m_newLibraryData;
        /// <summary>
        /// Library data passed in by the caller. It is read for the original path, id, recycle mode
        /// and protocol handler assembly file, and is not written here.
        /// </summary>
        private CDtLibraryData m_currentLibraryData;
        /// <summary>
        /// Last folder used by the image import picker. Connect and disconnect imports share it, so
        /// the second import opens where the first one ended. It is null at first, which leaves the
        /// starting folder to CreateScaledImage.
        /// </summary>
        private string m_initialDirectory_originalImage;
        /// <summary>
        /// When true, the recycle-bin warning prompt is skipped. It is set when the user confirms
        /// that prompt with its check box ticked, and it can be preset or read back through the
        /// public property.
        /// </summary>
        private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

        /// <summary>
        /// Must be set by the caller before ShowChangeLibraryDialog, which uses it at once to
        /// normalise the path. It also validates input, creates and deletes library roots, and
        /// holds the shared connection manager.
        /// </summary>
        public IDtAccessInfo AccessInfo { get; set; }

        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            get{ return this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages; }
            set{ this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value; }
        }

        /// <summary>
        /// Only the XAML content and the image state are set up here. All setup that needs the
        /// capability waits for ShowChangeLibraryDialog.
        /// </summary>
        public CDtChangeLibraryDialog()
        {
            InitializeComponent();
            this.m_iconImage_ON  = null;
            this.m_iconImage_OFF = null;
            this.m_initialDirectory_originalImage = null;
        }

        /// <summary>
        /// Fills the dialog from the given data and shows it modally. It returns the edited clone
        /// when OK set DialogResult to true, and null otherwise. The finally block closes the
        /// window and logs even when setup throws before ShowDialog.
        /// </summary>
        internal CDtLibraryData ShowChangeLibraryDialog(CDtLibraryData i_currentLibraryData, CDtAccessInfoCapability i_capability)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "args={0},{1};", new object[] { i_currentLibraryData, i_capability });
            try
            {
                // Both arguments are required; AccessInfo is not checked here, but it is
                // dereferenced a few lines below.
                if (i_currentLibraryData == null || i_capability == null)
                {
                    throw CDtArgumentException.NewInstance("i_currentLibraryData or i_capability is null");
                }

                // Assigned before InitializeWindow, because that method reads all captions and
                // limits from it.
                m_capability = i_capability;

                InitializeWindow();
                TextBoxLibraryName.Text = i_currentLibraryData.DisplayName;
                // The path is shown in the form returned by ChangePathFromLibrary.
                // isChangeLibraryPath and the test-connect handler pass both sides through the
                // same conversion, so an untouched box compares equal to the stored root.
                TextBoxLibraryPath.Text = AccessInfo.ChangePathFromLibrary(i_currentLibraryData.LibraryRootPath);
                // IconGroupEx must hold both an "on" and an "off" entry; the rest of the dialog
                // indexes these two keys directly.
                ImageConnect.Source    = CDtIconManager.LoadIcon(i_currentLibraryData.IconGroupEx["on"].Path, RESOLUTION_X, RESOLUTION_Y);
                ImageDisconnect.Source = CDtIconManager.LoadIcon(i_currentLibraryData.IconGroupEx["off"].Path, RESOLUTION_X, RESOLUTION_Y);

                // The two check boxes are made visible only for SMB libraries. Other handlers
                // still read their IsChecked for any library type, so for non-SMB libraries their
                // XAML default state decides which default icons apply.
                if (isSMBLibrary(i_currentLibraryData.ProtoclolHandlerAssemblyFile))
                {
                    this.CheckBoxUsedDataBase.Visibility  = Visibility.Visible;
                    DtLibraryMode libraryMode = DtLibraryMode.UsedDB;
                    // LibraryMode is stored as an int and cast to the enum, so only the UsedDB
                    // value ticks the box.
                    if (libraryMode.Equals((DtLibraryMode)i_currentLibraryData.LibraryMode))
                    {
                        CheckBoxUsedDataBase.IsChecked = true;
                    }
                    else
                    {
                        CheckBoxUsedDataBase.IsChecked = false;
                    }
                    // Handlers are attached after IsChecked is set, so setting the initial state
                    // does not run checkBox_Checked. That handler indexes m_newLibraryData, which
                    // does not exist yet at this point.
                    this.CheckBoxUsedDataBase.Checked   += checkBox_Checked;
                    this.CheckBoxUsedDataBase.Unchecked += checkBox_Checked;

                    this.CheckBoxUsedRecycleBin.Visibility  = Visibility.Visible;
                    DtNetworkRecycleMode recyclerMode = DtNetworkRecycleMode.None;
                    // Any recycle mode other than None ticks the box, so every non-None value
                    // shows as checked.
                    if (!recyclerMode.Equals((DtNetworkRecycleMode)i_currentLibraryData.RecycleBinUsed))
                    {
                        CheckBoxUsedRecycleBin.IsChecked = true;
                    }
                    else
                    {
                        CheckBoxUsedRecycleBin.IsChecked = false;
                    }
                    this.CheckBoxUsedRecycleBin.Checked   += checkBox_Checked;
                    this.CheckBoxUsedRecycleBin.Unchecked += checkBox_Checked;
                }

                // The original reference is kept for comparisons, and the clone below is what all
                // handlers edit.
                m_currentLibraryData = i_currentLibraryData;
                m_newLibraryData = cloneLibraryData(i_currentLibraryData);

                // ShowDialog returns true only when ButtonOK_Click set DialogResult; Cancel, a
                // failed update or closing the window all fall through to null.
                if (ShowDialog() == true)
                {
                    return m_newLibraryData;
                }
            }
            finally
            {
                this.Close();
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "args={0},{1};", new object[] { i_currentLibraryData, i_capability });
            }
            return null;
        }

        /// <summary>
        /// Steps run in a fixed order: validate the name, create a new root if the path or type
        /// changed, check the recycle-bin prompt, then write the clone. A validation failure, a
        /// failed root creation or a stop from the prompt returns early and leaves the dialog open
        /// for correction.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            try
            {
                CDtLibraryAccessInfo addLibraryAccessInfo = null;

                // The trimmed name is validated, while the enable rule for this button checks the
                // untrimmed text, so a name of only spaces reaches this check.
                if (!this.AccessInfo.IsValidLibraryName(this.TextBoxLibraryName.Text.Trim()))
                {
                    CDtLogging.LogError(" IsValidLibraryName Error : TextBoxLibraryName={0}", new object[] { this.TextBoxLibraryName.Text });
                    return;
                }

                // A new root is created when the normalised text differs from the current root. An
                // unchanged path skips validation and creation unless the type switch below
                // applies.
                if (isChangeLibraryPath())
                {
                    if (!this.AccessInfo.IsValidLibraryPath(this.TextBoxLibraryPath.Text.Trim()))
                    {
                        CDtLogging.LogError(" IsValidLibraryPath Error : TextBoxLibraryPath={0}", new object[] { this.TextBoxLibraryPath.Text });
                        return;
                    }

                    //Create Cabinet
                    CDtLibraryAccessInfo libraryAccessInfoData = createAccessInfo();
                    // The returned access info supplies the root path, type and id that replace
                    // the clone's values after a successful update.
                    addLibraryAccessInfo = this.AccessInfo.CreateLibraryRoot(libraryAccessInfoData);
                    if (addLibraryAccessInfo == null)
                    {
                        CDtLogging.LogError("Error : CreateLibraryRoot result null");
                        return;
                    }

                    // A root without a path is treated as a failed creation.
                    if (string.IsNullOrEmpty(addLibraryAccessInfo.LibraryRootPath))
                    {
                        CDtLogging.LogError("Error : LibraryRootPath is null or empty");
                        return;
                    }
                }

                // When remote SMB is changed from local SMB.
                else if (m_newLibraryData.LibraryType == (int)DtItemType.LIBRARY &&
                         m_currentLibraryData.LibraryType == (int)DtItemType.WORKBOX)
                {
                    //Create Cabinet
                    CDtLibraryAccessInfo libraryAccessInfoData = createAccessInfo();
                    // The path is unchanged but the clone's type went from WORKBOX to LIBRARY,
                    // either through a path edit or a default-icon button, so a root is created
                    // for the same path.
                    addLibraryAccessInfo = this.AccessInfo.CreateLibraryRoot(libraryAccessInfoData);
                    if (addLibraryAccessInfo == null)
                    {
                        CDtLogging.LogError("Error : CreateLibraryRoot result null");
                        return;
                    }

                    if (string.IsNullOrEmpty(addLibraryAccessInfo.LibraryRootPath))
                    {
                        CDtLogging.LogError("Error : LibraryRootPath is null or empty");
                        return;
                    }
                }

                // A true result means the folder limit was hit or the user cancelled the warning,
                // so OK stops and the dialog stays open.
                if (checkShowUsedRecycleBinMessegeResult())
                {
                    return;//Stop OK
                }

                // updateNewLibraryData has already shown an error message when it returns false,
                // and the else branch then undoes this session's side effects.
                if (updateNewLibraryData())
                {
                    if (addLibraryAccessInfo != null)
                    {
                        // Values from the newly created root override those cloned from the
                        // current library, so the returned data points at the new root.
                        this.m_newLibraryData.LibraryRootPath = addLibraryAccessInfo.LibraryRootPath;
                        this.m_newLibraryData.LibraryType     = addLibraryAccessInfo.LibraryType;
                        this.m_newLibraryData.LibraryId       = addLibraryAccessInfo.LibraryId;
                    }

                    // Setting DialogResult to true is what makes ShowDialog in
                    // ShowChangeLibraryDialog return the clone.
                    DialogResult = true;
                }
                else
                {
                    //User unwanted icon file
                    if (this.m_newLibraryData.IconGroupEx["on"].IsUserIcon)
                    {
                        // The file at the icon's current path is removed only when it is a user
                        // icon and an image was imported in this dialog.
                        if (null != m_iconImage_ON)
                        {
                            CDtIconManager.RemoveUserIcon(this.m_newLibraryData.IconGroupEx["on"].Path);
                        }
                    }
                    if (this.m_newLibraryData.IconGroupEx["off"].IsUserIcon)
                    {
                        if (null != m_iconImage_OFF)
                        {
                            CDtIconManager.RemoveUserIcon(this.m_newLibraryData.IconGroupEx["off"].Path);
                        }
                    }

                    //If data exists, delete it.
                    if (addLibraryAccessInfo != null)
                    {
                        //Disconnect
                        try
                        {
                            // Rolls back the root created above: the connection manager is pointed
                            // at it and disconnected with AbEnd, then the root is deleted.
                            IDtConnectionManager connectionManager = this.AccessInfo.ConnectionManager as IDtConnectionManager;
                            if (connectionManager != null)
                            {
                                connectionManager.ProtocolHandler.CabinetPath = addLibraryAccessInfo.LibraryRootPath;
                                connectionManager.ProtocolHandler.CabinetId   = addLibraryAccessInfo.LibraryId;
                                var disconnectResult = connectionManager.Disconnect(DtDisconnectReason.AbEnd);
                                CDtLogging.LogComment("Call Disconnect {0}", new object[] { disconnectResult });
                            }
                        }
                        catch (CDtDMSException ce)
                        {
                            // A disconnect failure of this type is only logged, so the deletion
                            // below still runs.
                            CDtLogging.LogErrorException(ce);
                            // continue
                        }

                        //Delete Library
                        this.AccessInfo.Delete(addLibraryAccessInfo);
                    }
                }

                // Also reached after a failed update. In that case DialogResult is never set, so
                // the caller receives null.
                Close();
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            }
        }

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false, so the caller gets
        /// null and the clone is discarded.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            Close();
            CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
        }

        /// <summary>
        /// Fills the path box either from a folder picker or, when isThereforeLibrary reports true
        /// for the current library, from a selection made through the connection manager's
        /// ConnectWithThereforeDialog.
        /// </summary>
        private void ButtonBrowse_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            try
            {
                if (!isThereforeLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile))
                {
                    //FolderBrowserDialog
                    CDtFormsFolderBrowserDialogHelper formsFolderBrowserDialogHelper = CDtFormsFolderBrowserDialogHelper.GetInstance();
                    // The picker starts in the user's documents folder, unless the path box holds
                    // non-blank text, which is then used as the starting path.
                    string selectPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    string inputText = this.TextBoxLibraryPath.Text.Trim();
                    if (!string.IsNullOrEmpty(inputText))
                    {
                        selectPath = inputText;
                    }

                    CDtFormsFolderBrowserDialogInfo info = new CDtFormsFolderBrowserDialogInfo(selectPath);
                    // Only an OK result replaces the path text, and any other result leaves the
                    // box unchanged.
                    if (formsFolderBrowserDialogHelper.ShowDialog(info) == WinFormsApp.DialogResult.OK)
                    {
                        CDtLogging.LogOperationComment("Selected Folder Path = [{0}].", new object[] { info.SelectedFolder });
                        this.TextBoxLibraryPath.Text = info.SelectedFolder;
                    }
                    else
                    {
                        CDtLogging.LogOperationComment("FolderBrowserDialog is canceled.");
                    }
                }
                else
                {
                    //ThereforeDialog
                    IDtConnectionManager connectionManager = null;
                    // The backups start empty, so a failure before the backup is taken restores
                    // empty strings.
                    string cabinetPathBackData = string.Empty;
                    string cabinetIdBackData   = string.Empty;
                    try
                    {
                        connectionManager = this.AccessInfo.ConnectionManager as IDtConnectionManager;
                        if (connectionManager != null)
                        {
                            //Backup
                            cabinetPathBackData = connectionManager.ProtocolHandler.CabinetPath;
                            cabinetIdBackData   = connectionManager.ProtocolHandler.CabinetId;

                            // The handler's path and id are cleared before the connect call and
                            // read back after it, so the values read below are taken as the
                            // selection made during that call.
                            connectionManager.ProtocolHandler.CabinetPath = string.Empty;
                            connectionManager.ProtocolHandler.CabinetId   = string.Empty;
                            connectionManager.ConnectWithThereforeDialog(this);

                            // Store Path & Name elements except BoxNo from Therefore Server
                            string cabinetName = getCategoryName(connectionManager.ProtocolHandler.CabinetPath);
                            string serverName  = getServerName(connectionManager.ProtocolHandler.CabinetPath);

                            // Combine and set Path elements after Selecting BoxNo from dialog.
                            connectionManager.ProtocolHandler.CabinetPath = serverName + "/" + connectionManager.ProtocolHandler.CabinetId;
                            this.TextBoxLibraryPath.Text = connectionManager.ProtocolHandler.CabinetPath;
                            this.TextBoxLibraryName.Text = cabinetName;

                            // The selected id goes into the clone now, because createAccessInfo
                            // later copies LibraryId from the clone into the root request on OK.
                            m_newLibraryData.LibraryId = connectionManager.ProtocolHandler.CabinetId;

                            // Leaves the name box editable after a selection, so the category name
                            // used as default can be changed.
                            this.TextBoxLibraryName.IsReadOnly = false;
                        }
                    }
                    catch
                    {
                        // Any exception restores the backed-up path and id and is not rethrown, so
                        // a failed or abandoned selection leaves the text boxes as they were.
                        if (connectionManager != null)
                        {
                            //Restore
                            connectionManager.ProtocolHandler.CabinetPath = cabinetPathBackData;
                            connectionManager.ProtocolHandler.CabinetId   = cabinetIdBackData;
                        }
                        CDtLogging.LogOperationComment("ThereforeDialog is canceled.");
                    }
                    finally
                    {
                        // The manager is always disconnected and then assigned back to AccessInfo,
                        // whether the selection succeeded or not.
                        if (connectionManager != null)
                        {
                            //Disconnect
                            connectionManager.Disconnect(DtDisconnectReason.TestConnect);
                            this.AccessInfo.ConnectionManager = connectionManager;
                        }
                    }
                }
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            }
        }

        /// <summary>
        /// Tests a connection for the path in the box. An unchanged path tests the stored root and
        /// id directly. A changed path creates a temporary root in trial mode, tests it and deletes
        /// it again in the finally block.
        /// </summary>
        private void ButtonTestConnect_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated dialog = [{0}]", new object[] { this.Title });
            CDtLogging.LogOperationComment("Connection Test Path = [{0}], LibraryName = [{1}]", new object[] { this.TextBoxLibraryPath.Text, TextBoxLibraryName.Text });

            IDtConnectionManager connectionManager = null;
            CDtLibraryAccessInfo  addLibraryAccessInfo = null;

            try
            {
                connectionManager = this.AccessInfo.ConnectionManager as IDtConnectionManager;
                //For currently Edit Library only.
                if (AccessInfo.ChangePathFromLibrary(this.m_currentLibraryData.LibraryRootPath).Equals(AccessInfo.ChangePathFromLibrary(this.TextBoxLibraryPath.Text.Trim())))
                {
                    // The path matches the current library after normalisation, so the stored root
                    // path and id are used, not the text box contents.
                    connectionManager.ProtocolHandler.CabinetPath = this.m_currentLibraryData.LibraryRootPath;
                    connectionManager.ProtocolHandler.CabinetId = this.m_currentLibraryData.LibraryId;
                }
                else
                {
                    // input data check
                    CDtLibraryAccessInfo input = createAccessInfo();
                    // createAccessInfo supplies the trimmed path text, so this is the same check
                    // OK would run.
                    if (!this.AccessInfo.IsValidLibraryPath(input.LibraryRootPath))
                    {
                        CDtLogging.LogError(" IsValidLibraryPath Error : TextBoxLibraryPath={0}", new object[] { this.TextBoxLibraryPath.Text });
                        return;
                    }
                    // Trial mode is switched on before the root is created, and the finally block
                    // switches it off again on every exit.
                    this.AccessInfo.IsTrialConnection = true;
                    addLibraryAccessInfo = this.AccessInfo.CreateLibraryRoot(input);
                    if (addLibraryAccessInfo == null)
                    {
                        CDtLogging.LogError("Error : CreateLibraryRoot result null");
                        return;
                    }

                    if (string.IsNullOrEmpty(addLibraryAccessInfo.LibraryRootPath))
                    {
                        CDtLogging.LogError("Error : LibraryRootPath is null or empty");
                        return;
                    }

                    connectionManager.ProtocolHandler.CabinetPath = addLibraryAccessInfo.LibraryRootPath;
                    connectionManager.ProtocolHandler.CabinetId = addLibraryAccessInfo.LibraryId;
                }
                // A false result is logged as a cancel and shows no message.
                var result = connectionManager.TryConnect(this);
                if (!result)
                {
                    CDtLogging.LogOperationComment("Connect test is canceled.");
                    return;
                }
                // Shown only after TryConnect returned true.
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0130", "ELMD000210");
            }
            catch (CDtPlugInNotFoundException)
            {
                // A missing plug-in gets its own message. Every other exception from the test is
                // swallowed without a message, and the finally block still runs.
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0163", "ELMD000211");
            }
            catch
            {
                //Do Nothing
            }
            finally
            {
                // Disconnect runs before the temporary root is deleted. Errors from deleting it
                // are ignored, so cleanup never stops the handler.
                if (connectionManager != null)
                {
                    connectionManager.Disconnect(DtDisconnectReason.TestConnect);
                }

                if (addLibraryAccessInfo != null)
                {
                    try
                    {
                        this.AccessInfo.Delete(addLibraryAccessInfo);
                    }
                    catch
                    {
                        // Do nothing
                    }
                }

                // Reset here because the early returns after validation or creation also pass
                // through this block.
                if (this.AccessInfo.IsTrialConnection)
                    this.AccessInfo.IsTrialConnection = false;
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated dialog = [{0}]", new object[] { this.Title });
            }
        }

        /// <summary>
        /// Imports a user image as the connect icon. A null result from CreateScaledImage leaves
        /// the preview and state unchanged. Each listed exception type shows its own message, and
        /// exceptions of other types are not caught here.
        /// </summary>
        private void ButtonConnectImageImport_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            try
            {
                CDtBitmapImage convertedBitmapImage = new CDtBitmapImage();
                // The instance created on the previous line is replaced at once by this call's
                // result.
                convertedBitmapImage = CDtIconManager.CreateScaledImage(RESOLUTION_X, RESOLUTION_Y,
                                                                        m_capability.ScaledImageConnectDisplayName,
                                                                        m_capability.ScaledImageFiltersComboBox,
                                                                        m_initialDirectory_originalImage);
                if (convertedBitmapImage == null)
                {
                    return;
                }
                // Remembered so the next import, connect or disconnect, opens in the same folder.
                m_initialDirectory_originalImage = convertedBitmapImage.initialDirectory;
                m_iconImage_ON = convertedBitmapImage.bitmapImage;
                ImageConnect.Source = m_iconImage_ON;

                // Marking it as a user icon makes OK save the image through SaveScaledImage and
                // keeps checkBox_Checked from replacing the preview.
                this.m_newLibraryData.IconGroupEx["on"].IsUserIcon = true;
            }
            catch (CDtInvalidOperationException io)
            {
                CDtLogging.LogErrorException(io);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0215", "ELMD000220");
            }
            catch (CDtPathTooLongException pt)
            {
                CDtLogging.LogErrorException(pt);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0216", "ELMD000221");
            }
            catch (CDtItemNotFoundException inf)
            {
                CDtLogging.LogErrorException(inf);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0217", "ELMD000222");
            }
            catch (CDtDMSException cde)
            {
                CDtLogging.LogErrorException(cde);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0218", "ELMD000223");
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            }
        }

        /// <summary>
        /// Resets the connect icon to a default from a four-way choice: extension paths apply only
        /// to an SMB library with the database box ticked, and recycle-bin paths apply when the
        /// recycle box is ticked. For example, SMB with database ticked and recycle unticked loads
        /// DefaultExtensionIconPath_ON.
        /// </summary>
        private void ButtonDefaultConnectImage_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            try
            {
                // An empty image only makes the field non-null, so updateNewLibraryData writes the
                // default path instead of skipping the connect icon.
                m_iconImage_ON = new BitmapImage();
                if (isSMBLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile) && CheckBoxUsedDataBase.IsChecked == true)
                {
                    if (CheckBoxUsedRecycleBin.IsChecked == true)
                    {
                        ImageConnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultExtensionRecycleBinIconPath_ON,
                                                                      RESOLUTION_X, RESOLUTION_Y);
                    }
                    else
                    {
                        ImageConnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultExtensionIconPath_ON,
                                                                      RESOLUTION_X, RESOLUTION_Y);
                    }
                }
                else
                {
                    if (CheckBoxUsedRecycleBin.IsChecked == true)
                    {
                        ImageConnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultRecycleBinIconPath_ON,
                                                                      RESOLUTION_X, RESOLUTION_Y);
                    }
                    else
                    {
                        ImageConnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultIconPath_ON,
                                                                      RESOLUTION_X, RESOLUTION_Y);
                    }
                }

                //Modify the LibraryType to "Library".
                if ((DtItemType)m_newLibraryData.LibraryType == DtItemType.WORKBOX)
                    m_newLibraryData.LibraryType = (int)DtItemType.LIBRARY;

                // With IsUserIcon false, OK writes the default path instead of saving a file, and
                // later check box changes refresh the preview again. The type switch from WORKBOX
                // to LIBRARY just above makes OK create a new root even when the path is
                // unchanged.
                this.m_newLibraryData.IconGroupEx["on"].IsUserIcon = false;
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            }
        }

        /// <summary>
        /// Same flow as the connect import, but for the disconnect icon. It shares the remembered
        /// folder, so the picker opens where the connect import ended.
        /// </summary>
        private void ButtonDisconnectImageImport_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            try
            {
                CDtBitmapImage convertedBitmapImage = new CDtBitmapImage();
                convertedBitmapImage = CDtIconManager.CreateScaledImage(RESOLUTION_X, RESOLUTION_Y,
                                                                m_capability.ScaledImageDisconnectDisplayName,
                                                                m_capability.ScaledImageFiltersComboBox,
                                                                m_initialDirectory_originalImage);
                if (convertedBitmapImage == null)
                {
                    return;
                }
                m_initialDirectory_originalImage = convertedBitmapImage.initialDirectory;
                m_iconImage_OFF = convertedBitmapImage.bitmapImage;
                ImageDisconnect.Source = m_iconImage_OFF;
                
                // Makes OK save this image as the disconnect icon and keeps check box changes from
                // overwriting the preview.
                this.m_newLibraryData.IconGroupEx["off"].IsUserIcon = true;
            }
            catch (CDtInvalidOperationException io)
            {
                CDtLogging.LogErrorException(io);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0215", "ELMD000230");
            }
            catch (CDtPathTooLongException pt)
            {
                CDtLogging.LogErrorException(pt);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0216", "ELMD000231");
            }
            catch (CDtItemNotFoundException inf)
            {
                CDtLogging.LogErrorException(inf);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0217", "ELMD000232");
            }
            catch (CDtDMSException cde)
            {
                CDtLogging.LogErrorException(cde);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0218", "ELMD000233");
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            }
        }

        /// <summary>
        /// Disconnect counterpart of the connect default handler, using the same four-way choice of
        /// _OFF paths and the same WORKBOX to LIBRARY type switch.
        /// </summary>
        private void ButtonDefaultDisconnectImage_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            try
            {
                // Non-null placeholder so that OK writes the default disconnect path.
                m_iconImage_OFF = new BitmapImage();
                if (isSMBLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile) && CheckBoxUsedDataBase.IsChecked == true)
                {
                    if (CheckBoxUsedRecycleBin.IsChecked == true)
                    {
                        ImageDisconnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultExtensionRecycleBinIconPath_OFF,
                                                                         RESOLUTION_X, RESOLUTION_Y);
                    }
                    else
                    {
                        ImageDisconnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultExtensionIconPath_OFF,
                                                                         RESOLUTION_X, RESOLUTION_Y);
                    }
                }
                else
                {
                    if (CheckBoxUsedRecycleBin.IsChecked == true)
                    {
                        ImageDisconnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultRecycleBinIconPath_OFF,
                                                                         RESOLUTION_X, RESOLUTION_Y);
                    }
                    else
                    {
                        ImageDisconnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultIconPath_OFF,
                                                                         RESOLUTION_X, RESOLUTION_Y);
                    }
                }

                //Modify the LibraryType to "Library".
                if ((DtItemType)m_newLibraryData.LibraryType == DtItemType.WORKBOX)
                    m_newLibraryData.LibraryType = (int)DtItemType.LIBRARY;

                // OK now writes a default path for this icon instead of saving a file.
                this.m_newLibraryData.IconGroupEx["off"].IsUserIcon = false;
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            }
        }

        /// <summary>
        /// Attached to both Checked and Unchecked of both boxes, so any toggle recomputes the
        /// previews. Only icons that are not user icons are refreshed, and an imported image stays
        /// until a default button is pressed.
        /// </summary>
        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            try
            {
                bool isUsedDATABASE = false;
                bool isUsedRECYCLEBIN = false;

                // A null IsChecked, as from a three-state box, counts as unticked.
                if (CheckBoxUsedDataBase.IsChecked.HasValue == true)
                {
                    if (CheckBoxUsedDataBase.IsChecked.Value == true)
                    {
                        isUsedDATABASE = true;
                    }
                }
                if (CheckBoxUsedRecycleBin.IsChecked.HasValue == true)
                {
                    if (CheckBoxUsedRecycleBin.IsChecked.Value == true)
                    {
                        isUsedRECYCLEBIN = true;
                    }
                }

                // The preview is reset and the field is made non-null, so OK writes the default
                // path that matches the final box states. For example, SMB with both boxes ticked
                // loads DefaultExtensionRecycleBinIconPath_ON.
                if (!m_newLibraryData.IconGroupEx["on"].IsUserIcon)
                {
                    m_iconImage_ON = new BitmapImage();
                    if (isSMBLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile) && isUsedDATABASE)
                    {
                        if (isUsedRECYCLEBIN)
                        {
                            ImageConnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultExtensionRecycleBinIconPath_ON,
                                                                          RESOLUTION_X, RESOLUTION_Y);
                        }
                        else
                        {
                            ImageConnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultExtensionIconPath_ON,
                                                                          RESOLUTION_X, RESOLUTION_Y);
                        }
                    }
                    else if (isUsedRECYCLEBIN)
                    {
                        ImageConnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultRecycleBinIconPath_ON,
                                                                      RESOLUTION_X, RESOLUTION_Y);
                    }
                    else
                    {
                        ImageConnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultIconPath_ON,
                                                                      RESOLUTION_X, RESOLUTION_Y);
                    }
                }
            
                // Same choice as for the connect icon, but for the _OFF paths.
                if (!m_newLibraryData.IconGroupEx["off"].IsUserIcon)
                {
                    if (isSMBLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile) && isUsedDATABASE)
                    {
                        if (isUsedRECYCLEBIN)
                        {
                            ImageDisconnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultExtensionRecycleBinIconPath_OFF,
                                                                             RESOLUTION_X, RESOLUTION_Y);
                        }
                        else
                        {
                            ImageDisconnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultExtensionIconPath_OFF,
                                                                             RESOLUTION_X, RESOLUTION_Y);
                        }
                    }
                    else if (isUsedRECYCLEBIN)
                    {
                        ImageDisconnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultRecycleBinIconPath_OFF,
                                                                         RESOLUTION_X, RESOLUTION_Y);
                    }
                    else
                    {
                        ImageDisconnect.Source = CDtIconManager.LoadIcon(m_capability.DefaultIconPath_OFF,
                                                                         RESOLUTION_X, RESOLUTION_Y);
                    }

                    m_iconImage_OFF = new BitmapImage();
                    // Keeps the disconnect icon on the default path after the refresh.
                    m_newLibraryData.IconGroupEx["off"].IsUserIcon = false;
                }
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", new object[] { this.Title });
            }
        }

        //Initial setting
        private void InitializeWindow()
        {
            // Copies captions and input limits from the capability and sets button visibility and
            // tab order. When both optional buttons are shown, browse gets TabIndex 0 and
            // test-connect gets 2. When only test-connect is shown, it gets 0.
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, null);
            try
            {
                //DisPlayName
                this.Title                  = m_capability.DisplayName;
                this.LabelLibraryPath.Content     = m_capability.LibraryPathLabel;
                this.LabelLibraryName.Content     = m_capability.LibraryNameLabel;
                this.LabelIconImage.Content       = m_capability.IconImageLabel;
                this.LabelConnectImage.Content    = m_capability.ConnectImageLabel;
                this.LabelDisconnectImage.Content = m_capability.DisconnectImageLabel;

                //Input Restrictions
                this.TextBoxLibraryName.MaxLength = m_capability.LibraryNameMaxLength;
                this.TextBoxLibraryPath.MaxLength = m_capability.LibraryPathMaxLength;
                // When the capability forbids path changes the path box is read-only, so OK finds
                // no path change unless the type switch applies.
                if (!m_capability.ChangeLibraryPath) {
                    this.TextBoxLibraryPath.IsReadOnly = true;
                }

                //Setting visibility and tab key order
                if (m_capability.DisplayTestConnectionButton)
                {
                    this.ButtonTestConnect.TabIndex = 0;
                }
                else
                {
                    this.ButtonTestConnect.Visibility = Visibility.Collapsed;
                }

                if (m_capability.DisplayBrowseButton)
                {
                    this.ButtonBrowse.TabIndex      = 0;
                    this.ButtonTestConnect.TabIndex = 2;
                }
                else
                {
                    this.ButtonBrowse.Visibility = Visibility.Collapsed;
                }

                //Button
                this.ButtonBrowse.Content                = m_capability.BrowseButton;
                this.ButtonTestConnect.Content           = m_capability.TestConnectionButton;
                this.ButtonConnectImageImport.Content    = m_capability.ConnectImageImportButton;
                this.ButtonDisconnectImageImport.Content = m_capability.DisconnectImageImportButton;
                this.ButtonDefaultConnectImage.Content   = m_capability.DefaultConnectImageButton;
                this.ButtonDefaultDisconnectImage.Content = m_capability.DefaultDisconnectImageButton;
                this.ButtonOK.Content                    = m_capability.OKButton;
                this.ButtonCancel.Content                = m_capability.CancelButton;

                //Show checkbox
                this.CheckBoxUsedDataBase.Content   = m_capability.UsedDataBaseCheckBox;
                this.CheckBoxUsedRecycleBin.Content = m_capability.UsedRecycleBinCheckBox;
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        //Create LibraryData from currentLibraryData
        private static CDtLibraryData cloneLibraryData(CDtLibraryData i_oldLibraryData)
        {
            // Copies the listed properties one by one. The icon map is rebuilt with new "on" and
            // "off" entries, so icon edits on the clone do not change the original's icon objects.
            // Other keys in the original map are not carried over.
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "args={0};", new object[] { i_oldLibraryData });
            try
            {
                CDtLibraryData newLibraryData = new CDtLibraryData();

                newLibraryData.AccessInfoAssemblyFile           = i_oldLibraryData.AccessInfoAssemblyFile;
                newLibraryData.AccessInfoDisplayName            = i_oldLibraryData.AccessInfoDisplayName;
                newLibraryData.AccessInfoDisplayNameGlossaryId  = i_oldLibraryData.AccessInfoDisplayNameGlossaryId;
                newLibraryData.AccessInfoType                   = i_oldLibraryData.AccessInfoType;
                newLibraryData.CanConnect                       = i_oldLibraryData.CanConnect;
                newLibraryData.ConnectorAssemblyFile            = i_oldLibraryData.ConnectorAssemblyFile;
                newLibraryData.ConnectorType                    = i_oldLibraryData.ConnectorType;
                newLibraryData.DisplayName                      = i_oldLibraryData.DisplayName;

                // Iconpath
                CDtIconData onData = new CDtIconData(i_oldLibraryData.IconGroupEx["on"].Path);
                onData.IsUserIcon = i_oldLibraryData.IconGroupEx["on"].IsUserIcon;
                CDtIconData offData = new CDtIconData(i_oldLibraryData.IconGroupEx["off"].Path);
                offData.IsUserIcon = i_oldLibraryData.IconGroupEx["off"].IsUserIcon;

                newLibraryData.IconGroupEx                      = new Dictionary<string, CDtIconData>();
                newLibraryData.IconGroupEx.Add("on", onData);
                newLibraryData.IconGroupEx.Add("off", offData);

                newLibraryData.IsGenericLibraryManager          = i_oldLibraryData.IsGenericLibraryManager;
                newLibraryData.LibraryRootPath                  = i_oldLibraryData.LibraryRootPath;
                newLibraryData.LibraryType                      = i_oldLibraryData.LibraryType;
                newLibraryData.ProtoclolHandlerAssemblyFile     = i_oldLibraryData.ProtoclolHandlerAssemblyFile;
                newLibraryData.ProtoclolHandlerType             = i_oldLibraryData.ProtoclolHandlerType;
                newLibraryData.VersionString                    = i_oldLibraryData.VersionString;
                newLibraryData.LibraryMode                      = i_oldLibraryData.LibraryMode;
                newLibraryData.RecycleBinUsed                   = i_oldLibraryData.RecycleBinUsed;
                newLibraryData.LibraryId                        = i_oldLibraryData.LibraryId;
                return newLibraryData;
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "args={0};", new object[] { i_oldLibraryData });
            }
        }

        /// <summary>
        /// OK is enabled only when both boxes are non-empty; the text is not trimmed, so spaces
        /// alone enable it.
        /// </summary>
        private void changeOKButtonEnabled()
        {
            string inputPath = this.TextBoxLibraryPath.Text;
            string inputName = this.TextBoxLibraryName.Text;

            bool isEmpty1 = string.IsNullOrEmpty(inputPath);
            bool isEmpty2 = string.IsNullOrEmpty(inputName);

            this.ButtonOK.IsEnabled = !isEmpty1 && !isEmpty2;
        }

        /// <summary>
        /// The same rule as for OK, applied to the test-connect button.
        /// </summary>
        private void changeTestConnectButtonEnable()
        {
            string inputPath = this.TextBoxLibraryPath.Text;
            string inputName = this.TextBoxLibraryName.Text;

            bool isEmpty1 = string.IsNullOrEmpty(inputPath);
            bool isEmpty2 = string.IsNullOrEmpty(inputName);

            this.ButtonTestConnect.IsEnabled = !isEmpty1 && !isEmpty2;
        }

        /// <summary>
        /// Writes the name, the icon paths and, for SMB libraries, the library mode, recycle mode
        /// and access-info display name into the clone. It returns false only after showing a
        /// message for one of the four caught exception types. Other exceptions are not caught
        /// here.
        /// </summary>
        private bool updateNewLibraryData()
        {
            try
            {
                m_newLibraryData.DisplayName = this.TextBoxLibraryName.Text.Trim();

                //Create ICON
                if (m_iconImage_ON != null)
                {
                    // A null image leaves this icon's cloned path unchanged. A user icon is
                    // written to disk by SaveScaledImage, which returns the new path. Otherwise
                    // the same four-way default choice as the previews is applied.
                    if (this.m_newLibraryData.IconGroupEx.ContainsKey("on") && this.m_newLibraryData.IconGroupEx["on"].IsUserIcon)
                    {
                        this.m_newLibraryData.IconGroupEx["on"].Path = CDtIconManager.SaveScaledImage(m_iconImage_ON);
                    }
                    else
                    {
                        if (isSMBLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile) && CheckBoxUsedDataBase.IsChecked == true)
                        {
                            if (CheckBoxUsedRecycleBin.IsChecked == true)
                            {
                                this.m_newLibraryData.IconGroupEx["on"].Path = m_capability.DefaultExtensionRecycleBinIconPath_ON;
                            }
                            else
                            {
                                this.m_newLibraryData.IconGroupEx["on"].Path = m_capability.DefaultExtensionIconPath_ON;
                            }
                        }
                        else
                        {
                            if (CheckBoxUsedRecycleBin.IsChecked == true)
                            {
                                this.m_newLibraryData.IconGroupEx["on"].Path = m_capability.DefaultRecycleBinIconPath_ON;
                            }
                            else
                            {
                                this.m_newLibraryData.IconGroupEx["on"].Path = m_capability.DefaultIconPath_ON;
                            }
                        }
                    }
                }
                if (m_iconImage_OFF != null)
                {
                    // Disconnect icon, using the same null, save or default rules as the connect
                    // icon.
                    if (this.m_newLibraryData.IconGroupEx.ContainsKey("off") && this.m_newLibraryData.IconGroupEx["off"].IsUserIcon)
                    {
                        this.m_newLibraryData.IconGroupEx["off"].Path = CDtIconManager.SaveScaledImage(m_iconImage_OFF);
                    }
                    else
                    {
                        if (isSMBLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile) && CheckBoxUsedDataBase.IsChecked == true)
                        {
                            if (CheckBoxUsedRecycleBin.IsChecked == true) 
                            {
                                this.m_newLibraryData.IconGroupEx["off"].Path = m_capability.DefaultExtensionRecycleBinIconPath_OFF;
                            }
                            else
                            {
                                this.m_newLibraryData.IconGroupEx["off"].Path = m_capability.DefaultExtensionIconPath_OFF;
                            }
                        }
                        else
                        {
                            if (CheckBoxUsedRecycleBin.IsChecked == true)
                            {
                                this.m_newLibraryData.IconGroupEx["off"].Path = m_capability.DefaultRecycleBinIconPath_OFF;
                            }
                            else
                            {
                                this.m_newLibraryData.IconGroupEx["off"].Path = m_capability.DefaultIconPath_OFF;
                            }
                        }
                    }
                }

                // For SMB libraries, the mode and recycle fields are rebuilt from the boxes, and
                // the access-info display name is looked up from the two flags.
                if (isSMBLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile))
                {
                    CDtLibraryManager libraryManager = CDtLibraryManager.GetInstance();
                    bool useDatabase = false;
                    if (CheckBoxUsedDataBase.IsChecked == true)
                    {
                        useDatabase = true;
                        m_newLibraryData.LibraryMode = (int)DtLibraryMode.UsedDB;
                    }
                    else
                    {
                        m_newLibraryData.LibraryMode = (int)DtLibraryMode.Default;
                    }

                    bool useRecycleBin = false;
                    if (CheckBoxUsedRecycleBin.IsChecked == true)
                    {
                        useRecycleBin = true;

                        // Retrieve the DB-registered value in case i_currentLibraryData.RecycleBinUsed was 0
                        if (((int)DtNetworkRecycleMode.None).Equals(m_currentLibraryData.RecycleBinUsed))
                        {
                            // Recycling is being switched on from None, so the mode is taken from
                            // the detail data; an already active mode is kept unchanged.
                            CDtDetailData detailData = CDtDBManagerUtility.GetDetailData();
                            m_newLibraryData.RecycleBinUsed = detailData.RecycleBinUsed;
                        }
                        else
                        {
                            m_newLibraryData.RecycleBinUsed = m_currentLibraryData.RecycleBinUsed;
                        }
                    }
                    else
                    {
                        // An unticked box always stores None, whatever the current mode was.
                        m_newLibraryData.RecycleBinUsed = (int)DtNetworkRecycleMode.None;
                    }

                    // The display name and glossary id are looked up by the key "SMB" and the two
                    // flags, so the shown type name follows the ticked options.
                    CDtAccessInfoData displayNameData = libraryManager.GetLibraryModeData("SMB", useDatabase, useRecycleBin);
                    m_newLibraryData.AccessInfoDisplayName           = displayNameData.DisplayName;
                    m_newLibraryData.AccessInfoDisplayNameGlossaryId = displayNameData.DisplayNameGlossaryId;
                }

                return true;
            }
            catch (CDtUnauthorizedAccessException uae)
            {
                CDtLogging.LogErrorException(uae);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0220", "EDMS000200");
            }
            catch (CDtDiskFullException dfe)
            {
                CDtLogging.LogErrorException(dfe);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0213", "EDMS000201");
            }
            catch (CDtDMSException dme)
            {
                CDtLogging.LogErrorException(dme);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0214", "EDMS000202");
            }
            catch (CDtArgumentException ae)
            {
                CDtLogging.LogErrorException(ae);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0019", "EDMS000203");
            }

            return false;
        }

        /// <summary>
        /// Builds the request for CreateLibraryRoot from the clone and the trimmed box texts. For
        /// SMB libraries a ticked recycle box always requests UseLocal, while updateNewLibraryData
        /// may take the stored mode from the detail data.
        /// </summary>
        private CDtLibraryAccessInfo createAccessInfo()
        {
            CDtLibraryAccessInfo libraryAccessInfoData = new CDtLibraryAccessInfo();

            libraryAccessInfoData.CanConnect                = m_newLibraryData.CanConnect;
            libraryAccessInfoData.ConnectionManagerAddinToken = m_newLibraryData.ConnectorType;
            libraryAccessInfoData.DisplayName               = TextBoxLibraryName.Text.Trim();
            libraryAccessInfoData.LibraryRootPath           = TextBoxLibraryPath.Text.Trim();
            libraryAccessInfoData.LibraryType               = m_newLibraryData.LibraryType;
            libraryAccessInfoData.ProtocolHandlerAddinToken   = m_newLibraryData.ProtoclolHandlerType;
            libraryAccessInfoData.LibraryId                 = m_newLibraryData.LibraryId;

            if (isSMBLibrary(this.m_currentLibraryData.ProtoclolHandlerAssemblyFile))
            {
                if (CheckBoxUsedDataBase.IsChecked == true)
                {
                    libraryAccessInfoData.LibraryMode = (int)DtLibraryMode.UsedDB;
                }
                else
                {
                    libraryAccessInfoData.LibraryMode = (int)DtLibraryMode.Default;
                }

                if (CheckBoxUsedRecycleBin.IsChecked == true)
                {
                    libraryAccessInfoData.RecycleBinUsed = (int)DtNetworkRecycleMode.UseLocal;
                }
                else
                {
                    libraryAccessInfoData.RecycleBinUsed = (int)DtNetworkRecycleMode.None;
                }
            }
            return libraryAccessInfoData;
        }

        /// <summary>
        /// True when the normalised current root and the normalised trimmed box text differ, so an
        /// untouched path always reports no change.
        /// </summary>
        private bool isChangeLibraryPath()
        {
            if (!AccessInfo.ChangePathFromLibrary(m_currentLibraryData.LibraryRootPath).Equals(
                 AccessInfo.ChangePathFromLibrary(this.TextBoxLibraryPath.Text.Trim())))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps CDtCommonFunctions.IsSMBLibrary, which every SMB-only branch in this dialog calls
        /// with the current library's protocol handler assembly file.
        /// </summary>
        private static bool isSMBLibrary(string i_protoclolHandlerAssemblyFile)
        {
            return CDtCommonFunctions.IsSMBLibrary(i_protoclolHandlerAssemblyFile);
        }

        /// <summary>
        /// Wraps CDtCommonFunctions.IsThereforeLibrary, which the browse handler uses to choose
        /// between the folder picker and the connection manager selection.
        /// </summary>
        private static bool isThereforeLibrary(string i_protoclolHandlerAssemblyFile)
        {
            return CDtCommonFunctions.IsThereforeLibrary(i_protoclolHandlerAssemblyFile);
        }

        /// <summary>
        /// Returns true to stop OK. The checks apply only when the recycle box is ticked, the
        /// current mode is None and the detail data says UseLocal. The folder count is checked
        /// first, then the warning prompt unless it is suppressed. Cancel stops OK, while OK or any
        /// other result lets it continue.
        /// </summary>
        private bool checkShowUsedRecycleBinMessegeResult()
        {
            // When only the "Recycle bin check" is changed from False to True, 
            CDtMessageBoxResultData messageResult = new CDtMessageBoxResultData();

            if (CheckBoxUsedRecycleBin.IsChecked == true)
            {
                if (((int)DtNetworkRecycleMode.None).Equals(m_currentLibraryData.RecycleBinUsed))
                {
                    // The recycle-bin folder path, under the "Browser" app data folder, ends in a
                    // separator.
                    string recycleBinFolderPath = CIwAppEnvironment.GetAppDataAllPath("Browser") + System.IO.Path.DirectorySeparatorChar + "Recyclebin" + System.IO.Path.DirectorySeparatorChar;

                    CDtDetailData detailData = CDtDBManagerUtility.GetDetailData();
                    if (((int)DtNetworkRecycleMode.UseLocal).Equals(detailData.RecycleBinUsed))
                    {
                        // When the recyclebin directory has 65535 or more directories, return.
                        if (Directory.Exists(recycleBinFolderPath) && Directory.GetDirectories(recycleBinFolderPath).Length >= 65535)
                        {
                            // Only immediate subdirectories are counted, and a missing folder
                            // skips this check.
                            CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0351", "ELMD000240");
                            return true;
                        }

                        if (IsRecyclerAccessRightAndDeleteTimeWarningMessages.Equals(false))
                        {
                            messageResult = CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0356", null);
                            if (messageResult.MessageResult.Equals(DtMessageResult.OK))
                            {
                                if (messageResult.CheckBoxResult)
                                {
                                    // Suppresses the prompt for later OK presses in this dialog,
                                    // and the value can be read back through the public property.
                                    m_isRecyclerAccessRightAndDeleteTimeWarningMessages = true;
                                }
                            }
                            else if (messageResult.MessageResult.Equals(DtMessageResult.Cancel))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        // 以下イベントは「変更」ボタンの活性・非活性を切り替えるために使用する
        private void TextBoxLibraryPath_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Any path edit also moves a WORKBOX clone to LIBRARY, which makes OK create a new
            // root. The null check covers the first text assignment, which happens before the
            // clone exists.
            this.changeOKButtonEnabled();
            this.changeTestConnectButtonEnable();
            // The LibraryType has to be changed to "Library" when the Library Path is changed. 
            if (m_newLibraryData != null && m_newLibraryData.LibraryType == (int)DtItemType.WORKBOX )
                m_newLibraryData.LibraryType = (int)DtItemType.LIBRARY;
        }

        /// <summary>
        /// A name edit only re-evaluates the two buttons and does not change the library type.
        /// </summary>
        private void TextBoxLibraryName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        { 
            this.changeOKButtonEnabled();
            this.changeTestConnectButtonEnable();
        }

        /// <summary>
        /// Sets the first button states once the window has loaded. Focus goes to browse when it is
        /// shown, otherwise to test-connect when that is shown.
        /// </summary>
        private void CDtChangeLibraryDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.changeOKButtonEnabled();
            this.changeTestConnectButtonEnable();
            if (m_capability.DisplayBrowseButton)
            {
                this.ButtonBrowse.Focus();
            }
            else if (m_capability.DisplayTestConnectionButton)
            {
                this.ButtonTestConnect.Focus();
            }
        }

        // Get ServerName, except for Category information, from the cabinet path obtained from Therefore Viewer.
        private static string getServerName(string i_cabinetPath)
        {
            // Returns everything before the last "/"; for example, "a/b/c" gives "a/b". Without
            // any "/", LastIndexOf returns -1 and Substring throws, which in the browse handler
            // ends in the restoring catch. Null or empty input returns null.
            if (!string.IsNullOrEmpty(i_cabinetPath))
            {
                return i_cabinetPath.Substring(0, i_cabinetPath.LastIndexOf("/", StringComparison.Ordinal));
            }
            return null;
        }
  
        // Get category information, from the cabinet path obtained from Therefore Viewer.
        private static string getCategoryName(string i_cabinetPath)
        {
            // Returns everything after the last "/"; for example, "a/b/c" gives "c". Without any
            // "/" the index becomes 0 and the whole string is returned. Null or empty input
            // returns null.
            if (!string.IsNullOrEmpty(i_cabinetPath))
            {
                return i_cabinetPath.Substring(i_cabinetPath.LastIndexOf("/", StringComparison.Ordinal) + 1);
            }
            return null; 
        }
    }
}
