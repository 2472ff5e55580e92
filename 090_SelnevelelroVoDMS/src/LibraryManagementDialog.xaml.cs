using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Interaction logic for the library management dialog.
    /// </summary>
    public sealed partial class CDtLibraryManagementDialog : Window
    {
        #region Fields
        
        /// <summary>List of library management sightings based on a library management data.</summary>
        private ObservableCollection<CDtLibraryDisplay> m_bindLibraryList;

        /// <summary>Library management manager class.</summary>
        private CDtLibraryManager m_libManager;

        /// <summary>Store the type of the cursor before changed.</summary>
        private Cursor m_defaultCursor;

        /// <summary>
        /// Loading completion of library management screen
        /// <para>true if loading is complete, false otherwise</para>
        /// </summary>
        private bool m_loadCompleted;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of a CDtLibraryManagementDialog class.
        /// </summary>
        public CDtLibraryManagementDialog()
        {
            InitializeComponent();
            // The manager is a single shared instance. The same object is also reached through
            // CDtLibraryManager.GetInstance() in this class.
            m_libManager = CDtLibraryManager.GetInstance();
            CDtGlossaryHelper.AddGlossaryResource(
                Resources.MergedDictionaries, "gl_elrovo_dms_librarymanager.xaml");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the library management control of the elroVo.DMS.
        /// </summary>
        internal CDtLibraryManagement LibraryManagement { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Converting the code of CDtException to another code by formatting. The code is derived from the input CDtException code.
        /// </summary>
        /// <param name="ex">an exception which has some information about an error.<para>when the exception is null, return the defaultErrorCode</para></param>
        /// <param name="defaultErrorCode">an error code to replace a result value.<para>when it's converted</para></param>
        /// <returns>the service presenter error.</returns>
        private static string GetConvErrorCode(CIwException ex, string defaultErrorCode)
        {
            // With no module ID, the caller's default code is used. Otherwise the code is "E",
            // then the module ID, then the return code padded to six digits. For example, module
            // "AB" with return code 42 gives "EAB000042".
            if (string.IsNullOrEmpty(ex._ModuleId))
            {
                return defaultErrorCode;
            }

            return string.Format(CultureInfo.InvariantCulture, "E{0}{1:D6}", ex._ModuleId, ex._ReturnCode);
        }

        /// <summary>
        /// The method lauched when Click the 'Close' button.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(),
                "Operated Dialog = [{0}]", this.Title);

            // OnClosing can still cancel this while the recycle bin is being deleted.
            DialogResult = true;
            Close();

            CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(),
                "Operated Dialog = [{0}]", this.Title);
        }

        /// <summary>
        /// The method lauched when Click the 'Add' button.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void ButtonAddLib_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                // At the limit the add dialog is not opened. For example, with a limit of 20 and
                // 20 rows shown, only the message appears.
                if (m_bindLibraryList.Count >= m_libManager.LibraryMaxRegistCount)
                {
                    showMessageBox("MG_FLV_0129", "ELMD000010", null);
                    this.focusAndSelectListItemAt(0);
                    return;
                }

                CDtAddLibraryDialog dialog = new CDtAddLibraryDialog();
                dialog.Owner = this;

                IList<CDtLibraryData> libraries = null;

                try
                {
                    libraries = dialog.CreateLibraries();

                    // No libraries means the add dialog produced nothing to register. When it
                    // reports RestoredCabinetsXml, the display list is cleared before returning.
                    if (null == libraries ||
                        0 == libraries.Count)
                    {
                        if (dialog.RestoredCabinetsXml)
                        {
                            m_bindLibraryList.Clear();
                        }

                        return;
                    }

                    // Error entries, duplicates and libraries the manager refuses are dropped here
                    // after a message; only the rest are registered.
                    IList<CDtLibraryData> addedLibraryList = verifyDuplicatedLibraries(libraries);

                    // New libraries are appended after the stored ones, and the whole order is
                    // written at once. The display rows are added in the same order, so both lists
                    // stay aligned.
                    IList<CDtLibraryData> newOrder = m_libManager.GetLibraryList().Concat(addedLibraryList).ToList();
                    m_libManager.ChangeOrderLibrary(newOrder);

                    foreach (CDtLibraryData libraryData in addedLibraryList)
                    {
                        m_bindLibraryList.Add(CDtLibraryDisplay.ConvertToLibraryDisplay(libraryData));
                    }

                    // add
                    this.focusAndSelectListItemAt(ListLibraryView.Items.Count - 1);
                    this.switchButtonEnabledIfLibraryCountChanged();

                    if (null != libraries)
                    {
                        // The DB manager is told about the libraries that were registered. A
                        // failed request is only logged, and the library stays registered.
                        foreach (CDtLibraryData libraryData in addedLibraryList)
                        {
                            if (true == CDtDBManagerUtility.IsNotifiedDBManager(
                                        libraryData.ProtoclolHandlerAssemblyFile,
                                        libraryData.LibraryMode))
                            {
                                string lib = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(libraryData.LibraryRootPath);
                                string type = CDtDBManagerUtility.GetLibType(libraryData.ProtoclolHandlerAssemblyFile);
                                int mode = libraryData.LibraryMode;
                                try
                                {
                                    CDtDBManagerUtility.CreateLibrary(lib, type, mode);
                                }
                                catch
                                {
                                    CDtLogging.LogComment("DBManager Request Error: {0}", lib);
                                }
                            }
                        }
                    }
                }
                catch (CDtArgumentException ex)
                {
                    showMessageBox("MG_FLV_0019", "ELMD000021", ex);
                    // The user icon files made for the new libraries are removed so a failed add
                    // leaves none behind.
                    removeUserIcon(libraries);
                }
                catch (CDtXmlLoadException ex)
                {
                    // A damaged or duplicated configuration leads to the reset prompt instead of
                    // an error code, and the icons are kept.
                    CDtLogging.LogErrorException(ex);
                    showRestoreDialog();
                }
                catch (CDtLibraryDuplicatedException ex)
                {
                    CDtLogging.LogErrorException(ex);
                    showRestoreDialog();
                }
                catch (CDtLibraryNotFoundException ex)
                {
                    showMessageBox("MG_FLV_0019", "ELMD000023", ex);
                    removeUserIcon(libraries);
                }
                catch (CDtLibraryException ex)
                {
                    showMessageBox("MG_FLV_0019", "ELMD000024", ex);
                    removeUserIcon(libraries);
                }
                catch
                {
                    showMessageBox("MG_FLV_0019", "ELMD000020", null);
                    removeUserIcon(libraries);
                }
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(),
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Whether the library data is library data used the DB mode of the SMB2 or not.
        /// </summary>
        /// <param name="i_libaryData">the library data</param>
        /// <returns>true if the library is used the DB mode of the SMB2, false otherwise.</returns>
        private static bool IsSMBUsedDBLibrary(CDtLibraryData i_libaryData)
        {
            return CDtCommonFunctions.IsSMBUsedDBLibrary(
                i_libaryData.ProtoclolHandlerAssemblyFile, i_libaryData.LibraryMode);
        }

        /// <summary>
        /// Display of the message box.
        /// </summary>
        /// <param name="i_resouceId">resource ID</param>
        /// <param name="i_errorId">error ID</param>
        /// <param name="i_exception">the occurrence exception</param>
        private void showMessageBox(string i_resouceId, string i_errorId, CIwException i_exception)
        {
            // When an exception is given, its own code is used if it has a module ID; otherwise
            // the given error ID is shown.
            string errorCode = null;
            if (null != i_exception)
            {
                errorCode = GetConvErrorCode(i_exception, i_errorId);
            }
            else
            {
                errorCode = i_errorId;
            }
            CDtMessageBoxHelper.ShowMessageBox(
                this, false, i_resouceId, errorCode);
        }

        /// <summary>
        /// Verify if the duplicated library has been added.
        /// </summary>
        /// <param name="libraries">The list of Library data will be verify</param>
        /// <returns>Returns the list of successfully verified library data</returns>
        private IList<CDtLibraryData> verifyDuplicatedLibraries(
        IList<CDtLibraryData> libraries)
        {
            IList<CDtLibraryData> addedLibraryList = new List<CDtLibraryData>();

            foreach (CDtLibraryData libraryData in libraries)
            {
                // Entries returned as CDtErrorLibraryData hit a restriction. The message names it,
                // and the entry is skipped without touching its icons.
                CDtErrorLibraryData errorLibraryData = libraryData as CDtErrorLibraryData;
                if (null != errorLibraryData)
                {
                    CDtMessageBoxHelper.ShowMessageBox(
                        this, false, "MG_FLV_0109", errorLibraryData.HitRestrict, "ELMD000030");
                    continue;
                }
                // Duplicates are looked up among the libraries already accepted in this batch, and
                // CanAddNewLibrary decides whether the manager takes this one. Failing either
                // check rejects it.
                bool isDup = m_libManager.IsDuplicateLibrary(addedLibraryList, libraryData.LibraryRootPath);

                bool isLimited = !m_libManager.CanAddNewLibrary(libraryData);
                if (isDup || isLimited)
                {
                    CDtMessageBoxHelper.ShowMessageBox(
                        this, false, "MG_FLV_0026", libraryData.LibraryRootPath, "ELMD000040");
                    // A rejected library is never registered, so its user icon files are removed
                    // here. The keys are checked first because an entry may lack an "on" or "off"
                    // icon.
                    if (libraryData.IconGroupEx.ContainsKey("on") &&
                        libraryData.IconGroupEx["on"].IsUserIcon)
                    {
                        CDtIconManager.RemoveUserIcon(libraryData.IconGroupEx["on"].Path);
                    }
                    if (libraryData.IconGroupEx.ContainsKey("off") &&
                        libraryData.IconGroupEx["off"].IsUserIcon)
                    {
                        CDtIconManager.RemoveUserIcon(libraryData.IconGroupEx["off"].Path);
                    }
                }
                else
                {
                    addedLibraryList.Add(libraryData);
                }
            }
            return addedLibraryList;
        }

        /// <summary>
        /// The method lauched when Click the 'Delete' button.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void ButtonDelLib_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                CDtMessageBoxResultData resultData = CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0003", "ELMD000050");
                CDtLogging.LogOperationComment(
                    "confirmed dialog result of library deletion is {0}", resultData);
                // Only an explicit No stops the deletion; any other result goes on.
                if (DtMessageResult.No.Equals(resultData.MessageResult))
                {
                    return;
                }

                CDtLibraryDisplay libraryDisplay =
                    ListLibraryView.SelectedItem as CDtLibraryDisplay;

                if (null != libraryDisplay)
                {
                    int index = 0;
                    bool deleteSuccess = false;
                    try
                    {
                        // Disconnect
                        IDtProtocolHandler protocolHandler = null;
                        // The connection is closed before the library is removed. If the handler
                        // cannot be created, the deletion still goes on with protocolHandler left
                        // null, and deleteRecycleBinAsync then does nothing.
                        try
                        {
                            CDtLogging.LogComment("Call Disconnect {0}",
                                libraryDisplay.LibraryData.LibraryRootPath);

                            protocolHandler =
                                CDtLibraryManager.GetInstance().CreateProtocolHandler(libraryDisplay.LibraryData);

                            bool result
                                = m_libManager.CreateConnectionManager(libraryDisplay.LibraryData, protocolHandler)
                                .Disconnect(DtDisconnectReason.ForceDelete);

                            CDtLogging.LogComment("Call Disconnect {0}", result);
                        }
                        catch (CDtPlugInNotFoundException ex)
                        {
                            CDtLogging.LogErrorException(ex);
                        }

                        // These lookups expect both "on" and "off" icon entries to exist.
                        if (libraryDisplay.LibraryData.IconGroupEx["on"].IsUserIcon)
                        {
                            CDtIconManager.RemoveUserIcon(libraryDisplay.LibraryData.IconGroupEx["on"].Path);
                        }
                        if (libraryDisplay.LibraryData.IconGroupEx["off"].IsUserIcon)
                        {
                            CDtIconManager.RemoveUserIcon(libraryDisplay.LibraryData.IconGroupEx["off"].Path);
                        }
                        // The stored configuration is changed before the display list. A failure
                        // here leaves the row in place, and the catches below report it.
                        m_libManager.RemoveLibrary(libraryDisplay.LibraryData);

                        // When it deletes a library on the network, it deletes a recycle bin if a user determined it.
                        if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)libraryDisplay.LibraryData.RecycleBinUsed))
                        {
                            // The bin is deleted in the background with the handler created before
                            // removal. The library is already gone from the configuration at this
                            // point.
                            CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0348");
                            if (DtMessageResult.Yes.Equals(result.MessageResult))
                            {
                                this.deleteRecycleBinAsync(protocolHandler);
                            }
                        }
                        else if (DtNetworkRecycleMode.UseLocal.Equals((DtNetworkRecycleMode)libraryDisplay.LibraryData.RecycleBinUsed))
                        {
                            CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0355");
                        }

                        // remove from the display list
                        m_bindLibraryList.Remove(libraryDisplay);

                        // Failures in telling listeners or the DB manager are shown but still
                        // count as a successful deletion. The library is already out of the
                        // configuration and the list.
                        try
                        {
                            LibraryManagement.ExecuteLibraryDeleted(this, libraryDisplay.LibraryData);

                            if (true == CDtDBManagerUtility.IsNotifiedDBManager(
                                        libraryDisplay.LibraryData.ProtoclolHandlerAssemblyFile,
                                        libraryDisplay.LibraryData.LibraryMode))
                            {
                                string lib = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(libraryDisplay.LibraryData.LibraryRootPath);
                                try
                                {
                                    CDtDBManagerUtility.DeleteLibrary(lib);
                                }
                                catch
                                {
                                    CDtLogging.LogComment("DBManager Request Error: {0}", lib);
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            CDtLogging.LogErrorException(ex);

                            CDtMessageBoxHelper.ShowMessageBox(
                              this, false, "MG_FLV_0019", "ELMD000066");
                        }

                        // Deletion was successful.
                        deleteSuccess = true;
                    }
                    catch (CDtArgumentException ex)
                    {
                        CDtLogging.LogErrorException(ex);

                        CDtMessageBoxHelper.ShowMessageBox(
                            this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000061"));
                    }
                    catch (CDtXmlLoadException ex)
                    {
                        CDtLogging.LogErrorException(ex);
                        showRestoreDialog();
                    }
                    catch (CDtLibraryDuplicatedException ex)
                    {
                        CDtLogging.LogErrorException(ex);
                        showRestoreDialog();
                    }
                    catch (CDtLibraryNotFoundException ex)
                    {
                        CDtLogging.LogErrorException(ex);

                        CDtMessageBoxHelper.ShowMessageBox(
                            this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000063"));
                    }
                    catch (CDtLibraryException ex)
                    {
                        CDtLogging.LogErrorException(ex);

                        CDtMessageBoxHelper.ShowMessageBox(
                            this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000064"));
                    }
                    catch (CIwException ex)
                    {
                        CDtLogging.LogErrorException(ex);

                        CDtMessageBoxHelper.ShowMessageBox(
                            this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000065"));
                    }
                    catch (System.Exception ex)
                    {
                        CDtLogging.LogErrorException(ex);

                        CDtMessageBoxHelper.ShowMessageBox(
                            this, false, "MG_FLV_0019", "ELMD000060");
                    }
                    finally
                    {
                        // After a deletion the first row is selected; after a failure the current
                        // selection is kept. An empty list selects nothing.
                        index = (true == deleteSuccess) ? 0 : ListLibraryView.SelectedIndex;
                        focusAndSelectListItemAt(index);
                        switchButtonEnabledIfLibraryCountChanged();
                    }
                }
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(),
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// The method lauched when Click the 'Change library name' button.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void ButtonChangeLibraryRegister_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                // Get selected library
                CDtLibraryDisplay selectedLib = ListLibraryView.SelectedItem as CDtLibraryDisplay;
                if (null == selectedLib)
                {
                    // this case is ERROR
                    CDtLogging.LogError(
                        " selectedLib is null ");
                    return;
                }

                // Gets an access information.
                int selectedIndex = ListLibraryView.SelectedIndex;

                // Creation of an access information class is in the UI layer.
                IDtAccessInfo accessinfo = CDtAccessInfoFactory.CreateAccessInfo(
                        selectedLib.LibraryData.AccessInfoAssemblyFile,
                        selectedLib.LibraryData.AccessInfoType,
                        selectedLib.LibraryData.VersionString);
                IDtProtocolHandler protocolHandler =
                    CDtIIDMSFactory.CreateProtocolHandler(
                        selectedLib.LibraryData.ProtoclolHandlerAssemblyFile,
                        selectedLib.LibraryData.ProtoclolHandlerType,
                        selectedLib.LibraryData.VersionString,
                        selectedLib.LibraryData.LibraryRootPath,
                        selectedLib.LibraryData.LibraryMode,
                        selectedLib.LibraryData.RecycleBinUsed,
                        selectedLib.LibraryData.LibraryId);
                accessinfo.ConnectionManager =
                    CDtConnectionManagerFactory.CreateConnectionManager(
                        selectedLib.LibraryData.ConnectorAssemblyFile,
                        selectedLib.LibraryData.ConnectorType,
                        selectedLib.LibraryData.VersionString,
                        protocolHandler);

                CDtAccessInfoCapability capability = accessinfo.GetCapability();
                // A null capability means the access info could not describe itself, so no change
                // dialog is shown.
                if (null == capability)
                {
                    CDtMessageBoxHelper.ShowMessageBox(
                        this, false, "MG_FLV_0219", "ELMD000070");
                    CDtLogging.LogError("ERROR : Not File AccessInfoCapability.xml or Plugin Load");
                    return;
                }

                // Create the dialog
                CDtChangeLibraryDialog dialog = new CDtChangeLibraryDialog();
                dialog.Owner = this;
                dialog.AccessInfo = accessinfo;
                dialog.IsRecyclerAccessRightAndDeleteTimeWarningMessages = m_libManager.IsRecyclerAccessRightAndDeleteTimeWarningMessages;
                CDtLibraryData newLibraryInfo = dialog.ShowChangeLibraryDialog(
                    selectedLib.LibraryData, capability);
                CDtLogging.LogOperationComment(
                    "Modifying library name dialog result = [{0}]", dialog.DialogResult);

                // A null result means the change dialog returned nothing to apply; nothing is
                // written or reported.
                if (null == newLibraryInfo)
                {
                    CDtLogging.LogComment("Not Change Library");
                    return;
                }

                // Set new library info
                CDtLibraryData currentLibraryInfo = selectedLib.LibraryData;
                try
                {
                    // updateCabinetsData shows its own message or the restore prompt for every
                    // failure and rethrows as CDtDMSException. The catch below therefore only has
                    // to discard the new icons.
                    updateCabinetsData(selectedLib.LibraryData, newLibraryInfo);
                    // An old user icon is removed only when the new data points to a different
                    // file. The same path means the file is still in use.
                    if (selectedLib.LibraryData.IconGroupEx["on"].IsUserIcon &&
                        !selectedLib.LibraryData.IconGroupEx["on"].Path.Equals(newLibraryInfo.IconGroupEx["on"].Path))
                    {
                        CDtIconManager.RemoveUserIcon(selectedLib.LibraryData.IconGroupEx["on"].Path);
                    }
                    if (selectedLib.LibraryData.IconGroupEx["off"].IsUserIcon &&
                        !selectedLib.LibraryData.IconGroupEx["off"].Path.Equals(newLibraryInfo.IconGroupEx["off"].Path))
                    {
                        CDtIconManager.RemoveUserIcon(selectedLib.LibraryData.IconGroupEx["off"].Path);
                    }

                    // Only libraries whose handler assembly is notified go to the DB manager. A
                    // changed root path, compared ignoring case, is sent as a rename when either
                    // side uses DB mode. Otherwise a changed mode is sent as a conversion. Each of
                    // these, and a change of the recycle setting alone, discards the stored access
                    // info.
                    if (true == CDtDBManagerUtility.IsNotifiedDBManager(
                                selectedLib.LibraryData.ProtoclolHandlerAssemblyFile))
                    {
                        string source = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(selectedLib.LibraryData.LibraryRootPath);
                        string type = CDtDBManagerUtility.GetLibType(selectedLib.LibraryData.ProtoclolHandlerAssemblyFile);
                        string change = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(newLibraryInfo.LibraryRootPath);
                        int mode = newLibraryInfo.LibraryMode;
                        try
                        {
                            if (false == currentLibraryInfo.LibraryRootPath.Equals(
                                        newLibraryInfo.LibraryRootPath, StringComparison.OrdinalIgnoreCase))
                            {
                                if (CDtCommonFunctions.IsUsedDBMode(currentLibraryInfo.LibraryMode) ||
                                    CDtCommonFunctions.IsUsedDBMode(newLibraryInfo.LibraryMode))
                                {
                                    CDtDBManagerUtility.ChangeLibrary(source, change, type, mode);

                                }
                                m_libManager.DeleteAccessInfo(selectedLib.LibraryData);
                            }
                            else if (currentLibraryInfo.LibraryMode != newLibraryInfo.LibraryMode)
                            {
                                CDtDBManagerUtility.ConvertLibrary(source, mode);
                                m_libManager.DeleteAccessInfo(selectedLib.LibraryData);
                            }
                            else if (currentLibraryInfo.RecycleBinUsed != newLibraryInfo.RecycleBinUsed)
                            {
                                m_libManager.DeleteAccessInfo(selectedLib.LibraryData);
                            }
                        }
                        catch
                        {
                            // DB manager failures are only logged; the configuration change
                            // already saved stays in place.
                            CDtLogging.LogComment("DBManager Request Error: sourceLib = {0} changeLib = {1}", source, change);
                        }
                    }

                    // When the value of a data member RecycleBinUsed is the value of DtNetworkRecycleMode.UseNetwork.
                    // The method asks whether it deletes a recycle bin to a user.
                    // When Not having changed a data member RecycleBinUsedIt doesn't perform a deletion process.
                    if (!DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)newLibraryInfo.RecycleBinUsed))
                    {
                        // The user is asked only when leaving RecycleBinDelete. The handler is
                        // built from the old data because the bin belongs to that configuration.
                        if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)currentLibraryInfo.RecycleBinUsed))
                        {
                            if (DtMessageResult.Yes.Equals(CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0348").MessageResult))
                            {
                                IDtProtocolHandler currentProtocolHandler = CDtLibraryManager.GetInstance().CreateProtocolHandler(currentLibraryInfo);
                                deleteRecycleBinAsync(currentProtocolHandler);
                            }
                        }
                    }

                    // Moving from DisabledAndAccessFailureMessage to plain Disabled shows a
                    // notice; no other transition does.
                    if (DtNetworkRecycleMode.None.Equals((DtNetworkRecycleMode)newLibraryInfo.RecycleBinUsed))
                    {
                        if (DtNetworkRecycleMode.UseLocal.Equals((DtNetworkRecycleMode)currentLibraryInfo.RecycleBinUsed))
                        {
                            CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0355");
                        }
                    }

                    // Set the setting value that is RecyclerAccessRight and DeleteTimeWarningMessages.
                    if (!DtNetworkRecycleMode.None.Equals((DtNetworkRecycleMode)newLibraryInfo.RecycleBinUsed))
                    {
                        // The warning flag from the dialog is kept only when the new setting is
                        // not Disabled. With Disabled, the previous value stays.
                        m_libManager.IsRecyclerAccessRightAndDeleteTimeWarningMessages =
                            dialog.IsRecyclerAccessRightAndDeleteTimeWarningMessages;
                    }

                    selectedLib.LibraryData = newLibraryInfo;
                    selectedLib.IconImage = CDtIconManager.LoadIcon(
                        newLibraryInfo.IconGroupEx["off"].Path,
                        16,
                        16);
                    // The same object is removed and reinserted at its old position, so the
                    // collection raises change notifications and the row is rebuilt with the new
                    // path and icon. After RemoveAt, a former last row's index equals Count, so it
                    // is appended. For example, with 3 rows and index 2, Count becomes 2 and the
                    // item goes to the end.
                    m_bindLibraryList.RemoveAt(selectedIndex);
                    if (selectedIndex == m_bindLibraryList.Count)
                    {
                        m_bindLibraryList.Add(selectedLib);
                    }
                    else
                    {
                        m_bindLibraryList.Insert(selectedIndex, selectedLib);
                    }
                    focusAndSelectListItemAt(selectedIndex);
                }
                catch (CDtDMSException ex)
                {
                    CDtLogging.LogErrorException(ex);
                    // On failure the new user icons are discarded, except where a path equals the
                    // old one. In that case the file still belongs to the unchanged library.
                    if (newLibraryInfo.IconGroupEx["on"].IsUserIcon &&
                        !selectedLib.LibraryData.IconGroupEx["on"].Path.Equals(newLibraryInfo.IconGroupEx["on"].Path))
                    {
                        CDtIconManager.RemoveUserIcon(newLibraryInfo.IconGroupEx["on"].Path);
                    }
                    if (newLibraryInfo.IconGroupEx["off"].IsUserIcon &&
                        !selectedLib.LibraryData.IconGroupEx["off"].Path.Equals(newLibraryInfo.IconGroupEx["off"].Path))
                    {
                        CDtIconManager.RemoveUserIcon(newLibraryInfo.IconGroupEx["off"].Path);
                    }
                }
                finally
                {
                    try
                    {
                        // This runs in a finally, so it also runs when the update failed and the
                        // catch above cleaned up. A changed root path (compared ignoring case) or
                        // a LibraryType of 2 is reported to listeners as a deletion of the old
                        // library. Otherwise a change of mode or recycle setting is reported as an
                        // update of the old library data. When none of these changed, nothing is
                        // reported.
                        if (false == currentLibraryInfo.LibraryRootPath.Equals(
                                    newLibraryInfo.LibraryRootPath, StringComparison.OrdinalIgnoreCase)
                            || 2 == newLibraryInfo.LibraryType)
                        {
                            LibraryManagement.ExecuteLibraryDeleted(this, currentLibraryInfo);
                        }
                        else if (currentLibraryInfo.LibraryMode != newLibraryInfo.LibraryMode ||
                                 currentLibraryInfo.RecycleBinUsed != newLibraryInfo.RecycleBinUsed)
                        {
                            LibraryManagement.ExecuteLibraryUpdated(this,
                                currentLibraryInfo,
                                DtLibraryUpdateType.LibraryChanged);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        CDtLogging.LogErrorException(ex);

                        CDtMessageBoxHelper.ShowMessageBox(
                          this, false, "MG_FLV_0019", "ELMD000071");
                    }
                }
            }
            catch (CDtArgumentException ex)
            {
                CDtLogging.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000072"));
            }
            catch (CDtPlugInNotFoundException ex)
            {
                CDtLogging.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0163", GetConvErrorCode(ex, "ELMD000073"));
            }
            catch (NullReferenceException ex)
            {
                CDtLogging.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", "ELMD000074");
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtLogging.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0219", "ELMD000077");
            }
            catch (XmlException ex)
            {
                CDtLogging.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0219", "ELMD000075");
            }
            catch (System.Exception ex)
            {
                CDtLogging.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", "ELMD000076");
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(),
                  "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// change forcus and forcused tiem to index.
        /// </summary>
        /// <param name="index">foucused item</param>
        private void focusAndSelectListItemAt(int index)
        {
            // An empty list has nothing to select. For a non-empty list, index must lie within 0
            // to Count - 1.
            if (0 == ListLibraryView.Items.Count)
            {
                return;
            }
            ListLibraryView.Focus();
            // The row is scrolled into view before its container is looked up.
            ListLibraryView.ScrollIntoView(ListLibraryView.Items[index]);

            object foucusItem = ListLibraryView.Items[index];
            // The container can be missing when the row has not been generated. Setting
            // SelectedIndex still moves the selection in that case.
            ListViewItem item =
                ListLibraryView.ItemContainerGenerator.ContainerFromItem(foucusItem)
                as ListViewItem;
            if (null != item)
            {
                item.IsSelected = true;
                item.Focus();
            }
            else
            {
                ListLibraryView.SelectedIndex = index;
            }
        }

        /// <summary>
        /// The method lauched when Click the 'RisingUp' button.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void ButtonUp_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                int selectedIndex = ListLibraryView.SelectedIndex;

                // -1 (nothing selected) and 0 (top row) both leave the order unchanged.
                if (selectedIndex <= 0)
                {
                    return;
                }

                // Only the display order changes here; saveOrder writes it when the window closes.
                // For example, the row at index 2 moves to index 1 and stays selected.
                CDtLibraryDisplay temp = m_bindLibraryList[selectedIndex];
                m_bindLibraryList.Remove(temp);
                m_bindLibraryList.Insert(selectedIndex - 1, temp);
                focusAndSelectListItemAt(selectedIndex - 1);
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(),
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// The method lauched when Click the 'Move down' button.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                int selectedIndex = ListLibraryView.SelectedIndex;

                // Nothing selected, or the last row selected, leaves the order unchanged.
                if (selectedIndex == -1 ||
                    selectedIndex >= m_bindLibraryList.Count - 1)
                {
                    return;
                }

                CDtLibraryDisplay temp = m_bindLibraryList[selectedIndex];
                m_bindLibraryList.Remove(temp);

                // After the removal the list is one shorter. For example, with 3 rows and index 1
                // selected, 2 rows remain; the target index 2 equals Count, so the row is
                // appended.
                if (selectedIndex + 1 == m_bindLibraryList.Count)
                {
                    m_bindLibraryList.Add(temp);
                }
                else
                {
                    m_bindLibraryList.Insert(selectedIndex + 1, temp);
                }

                focusAndSelectListItemAt(selectedIndex + 1);
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(),
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// This method calls to display at the start of the window.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list starts empty, so a failed load still produces an empty, usable display
            // list.
            IList<CDtLibraryData> libraryList = new List<CDtLibraryData>();
            try
            {
                libraryList = m_libManager.GetLibraryList();
                // LibraryManagement must be set before the window loads. The warning flag is taken
                // from it here and written back on close.
                m_libManager.IsRecyclerAccessRightAndDeleteTimeWarningMessages =
                    LibraryManagement.IsRecyclerAccessRightAndDeleteTimeWarningMessages;
                // Only a clean load sets the flag that allows saving on close. Every failure path
                // leaves it false.
                m_loadCompleted = true;
            }
            catch (CDtLibraryDuplicatedException ex)
            {
                CDtLogging.LogErrorException(ex);
                showRestoreDialog();
                m_loadCompleted = false;
            }
            catch (CDtXmlLoadException ex)
            {
                CDtLogging.LogErrorException(ex);
                showRestoreDialog();
                m_loadCompleted = false;
            }
            catch
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", "ELMD000080");
            }

            // The display list is built after any restore prompt above. Until this point
            // m_bindLibraryList is null.
            m_bindLibraryList = new ObservableCollection<CDtLibraryDisplay>();
            foreach (CDtLibraryData libraryData in libraryList)
            {
                m_bindLibraryList.Add(
                    CDtLibraryDisplay.ConvertToLibraryDisplay(libraryData));
            }

            ListLibraryView.ItemsSource = m_bindLibraryList;

            ButtonAddLib.Focus();
            switchButtonEnabledIfLibraryCountChanged();
        }

        /// <summary>
        /// This event occurs when window closed.
        /// </summary>
        /// <param name="sender">this window</param>
        /// <param name="e">the event args</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // The order is saved only when loading succeeded. After a failed load the display list
            // is empty or partial, and writing it back would replace the stored library order with
            // that list.
            if (m_loadCompleted)
            {
                saveOrder();
                // The warning flag is handed back to the library management control.
                LibraryManagement.IsRecyclerAccessRightAndDeleteTimeWarningMessages =
                    m_libManager.IsRecyclerAccessRightAndDeleteTimeWarningMessages;
            }
        }

        /// <summary>
        /// The method lauched when Click the 'Try connect' button.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void ButtonTryConnect_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(),
                "Operated Dialog = [{0}]", this.Title);

            try
            {
                int selectedIndex = ListLibraryView.SelectedIndex;

                if (-1 == selectedIndex)
                {
                    return;
                }

                CDtLibraryData libraryData =
                    m_bindLibraryList[selectedIndex].LibraryData;

                IDtProtocolHandler protocolHandler = null;
                IDtConnectionManager connectionManager = null;
                try
                {
                    // Make connection
                    protocolHandler =
                        CDtLibraryManager.GetInstance().CreateProtocolHandler(libraryData);

                    connectionManager
                        = m_libManager.CreateConnectionManager(libraryData, protocolHandler);

                    // False means the connection test was cancelled, so no success message or
                    // event follows.
                    if (!connectionManager.TryConnect(this))
                    {
                        CDtLogging.LogOperationComment("Connect test is canceled.");
                        return;
                    }

                    CDtMessageBoxHelper.ShowMessageBox(
                        this, false, "MG_FLV_0130", "ELMD000090");
                    // Listeners hear of a connection only after a successful test.
                    LibraryManagement.ExecuteLibraryTryConnected(this, libraryData);
                }
                catch (CDtPlugInNotFoundException)
                {
                    CDtMessageBoxHelper.ShowMessageBox(
                        this, false, "MG_FLV_0163", "ELMD000091");
                }
                catch
                {
                }
                finally
                {
                    focusAndSelectListItemAt(selectedIndex);
                    // The test connection is always closed whenever a connection manager was
                    // created, including after a cancel or a failure.
                    if (null != connectionManager)
                    {
                        connectionManager.Disconnect(DtDisconnectReason.UserClosing);
                    }
                }
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(),
                    "Operated Dialog = [{0}]", this.Title);
            }
        }


        /// <summary>
        /// The method lauched when Click the 'Detail configuration' button.
        /// </summary>
        /// <param name="sender">the specified control</param>
        /// <param name="e">Event Argument</param>
        private void ButtonDetailConfig_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(), "Operated Dialog = [{0}]", this.Title);
            try
            {
                int selectedIndex = ListLibraryView.SelectedIndex;
                if (-1 == selectedIndex)
                {
                    return;
                }

                CDtLibraryData libraryData = m_bindLibraryList[selectedIndex].LibraryData;
                // A true result means settings changed. Every library in DB mode is then reported
                // as updated, not only the selected one.
                if (m_libManager.ShowDetailConfigDialog(libraryData, this))
                {
                    // emit library updated if there is an UsedDBMode library.
                    foreach (CDtLibraryData data in m_libManager.GetLibraryList())
                    {
                        if (CDtCommonFunctions.IsUsedDBMode(data.LibraryMode))
                        {
                            LibraryManagement.ExecuteLibraryUpdated(this, data, DtLibraryUpdateType.LibrarySettingChanged);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(),
                    "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// This method calls when button 'Save Library Info' is clicked.
        /// </summary>
        /// <param name="i_sender">the specified control</param>
        /// <param name="i_e">the event args</param>
        private void ButtonExport_Click(object i_sender, RoutedEventArgs i_e)
        {
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName(), "Operated Dialog = [{0}]", this.Title);
            try
            {
                CDtLibraryExporter exp = new CDtLibraryExporter(this);
                // The export uses the order shown, which can differ from the stored order until
                // the window closes.
                exp.ExportSettingAsync(m_bindLibraryList);
            }
            finally
            {
                CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName(), "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// To switch buttons, and do this when library count case of 1 or 0.
        /// </summary>
        private void switchButtonEnabledIfLibraryCountChanged()
        {
            Func<bool> hasItemFunc = () =>
                0 == m_bindLibraryList.Count ? false : true;

            ButtonDelLib.IsEnabled = hasItemFunc();
            ButtonModLibName.IsEnabled = hasItemFunc();
            ButtonTryConnect.IsEnabled = hasItemFunc();
            // Up needs a selection below the top row, and Down needs one above the last row.
            ButtonUp.IsEnabled = (0 < m_bindLibraryList.Count) &&
                        (0 < ListLibraryView.SelectedIndex);
            ButtonDown.IsEnabled = (0 < m_bindLibraryList.Count) &&
                        (ListLibraryView.SelectedIndex < ListLibraryView.Items.Count - 1);
            ButtonExport.IsEnabled = hasItemFunc();

            // Detail settings are offered only when the selected library uses DB mode over SMB.
            bool isSMBDBMode = false;
            if (0 < m_bindLibraryList.Count)
            {
                CDtLibraryDisplay libraryDisplay = ListLibraryView.SelectedItem as CDtLibraryDisplay;
                if (null != libraryDisplay)
                {
                    isSMBDBMode = IsSMBUsedDBLibrary(libraryDisplay.LibraryData);
                }
            }
            ButtonDetailConfig.IsEnabled = isSMBDBMode;
        }

        /// <summary>
        /// Call up the function that writes in xml file.
        /// </summary>
        private void saveOrder()
        {
            try
            {
                // The display order becomes the stored order. A damaged or duplicated
                // configuration leads to the reset prompt; other failures show an error code.
                m_libManager.ChangeOrderLibrary(
                    m_bindLibraryList.Select(x => x.LibraryData).ToList());
            }
            catch (CDtArgumentException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000101"));
            }
            catch (CDtLibraryNotFoundException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000102"));
            }
            catch (CDtLibraryDuplicatedException ex)
            {
                CDtLogging.LogErrorException(ex);
                showRestoreDialog();
            }
            catch (CDtXmlLoadException ex)
            {
                CDtLogging.LogErrorException(ex);
                showRestoreDialog();
            }
            catch (CDtLibraryException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000105"));
            }
            catch
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", "ELMD000100");
            }
        }

        /// <summary>
        /// This event occurs when it selected changed in library list.
        /// </summary>
        /// <param name="sender">the list view</param>
        /// <param name="e">the event args</param>
        private void ListLibraryView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the selection-dependent buttons in step. Export depends on the row count only
            // and is left to switchButtonEnabledIfLibraryCountChanged.
            int selectedIndex = ListLibraryView.SelectedIndex;
            ButtonUp.IsEnabled = (0 < selectedIndex);
            ButtonDown.IsEnabled =
                (-1 != selectedIndex) &&
                !(selectedIndex == m_bindLibraryList.Count - 1);
            ButtonDelLib.IsEnabled =
                ! (-1 == selectedIndex);
            ButtonModLibName.IsEnabled =
                ! (-1 == selectedIndex);
            ButtonTryConnect.IsEnabled =
                ! (-1 == selectedIndex);

            bool isSMBDBMode = false;
            CDtLibraryDisplay libraryDisplay = ListLibraryView.SelectedItem as CDtLibraryDisplay;
            if (null != libraryDisplay)
            {
                isSMBDBMode = IsSMBUsedDBLibrary(libraryDisplay.LibraryData);
            }
            ButtonDetailConfig.IsEnabled = isSMBDBMode;
        }

        /// <summary>
        /// This event occurs when operation of library list button.
        /// </summary>
        /// <param name="sender">the list view</param>
        /// <param name="e">the event args</param>
        private void listItem_Selected(object sender, RoutedEventArgs e)
        {
            // Keyboard focus follows the selected row only while the list itself has focus, so a
            // selection made elsewhere does not pull focus into the list.
            if (!ListLibraryView.IsFocused)
            {
                return;
            }

            ListViewItem item = sender as ListViewItem;
            if (null != item)
            {
                item.Focus();
            }
        }

        /// <summary>
        /// Display of restoration object select dialog.
        /// </summary>
        private void showRestoreDialog()
        {
            CDtLogging.LogLocalFunctionStart(CIwLogger.GetMethodName());

            try
            {
                // The prompt shows the configuration file path and offers to reset it.
                CDtMessageBoxResultData resultData = CDtMessageBoxHelper.ShowMessageBox(
                            this, false, "MG_BSR_0003", "ELMD000106", m_libManager.CabinetsXmlFilePath);

                CDtLogging.LogOperationComment(
                    "confirmed dialog result of restoring 'Cabinets.xml' is {0}", resultData);

                if (DtMessageResult.Yes.Equals(resultData.MessageResult))
                {
                    // Only an explicit Yes removes all libraries; the log line below records this
                    // as restoring the file.
                    m_libManager.RemoveAllLibrary();
                    CDtLogging.LogOperationComment(
                        string.Format(CultureInfo.CurrentCulture, "Restored 'Cabinets.xml' Path=[{0}]", m_libManager.CabinetsXmlFilePath));

                    // This can run from Window_Loaded before the display list exists, hence the
                    // null check. After a reset the stored list is empty, so the display list is
                    // cleared to match.
                    if (null != m_bindLibraryList)
                    {
                        m_bindLibraryList.Clear();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // On failure the display list is left as it was; the failure is shown and logged.
                CDtMessageBoxHelper.ShowMessageBox(
                            this, false, "MG_FLV_0019", "ELMD000107");
                CDtLogging.LogErrorException(ex);

                CDtLogging.LogComment(
                    string.Format(CultureInfo.CurrentCulture, "Failed to Delete Cabinets.xml. Path=[{0}]", m_libManager.CabinetsXmlFilePath));
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Subclass from the window.
        /// </summary>
        /// <param name="sender">the window</param>
        /// <param name="e">the event args</param>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            CDtLogging.LogLocalFunctionStart(CIwLogger.GetMethodName());

            WindowInteropHelper helper = new WindowInteropHelper(this);
            IntPtr hwnd = helper.Handle;
            // A zero result means the style could not be read.
            int nStyle = NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_STYLE);

            if (0 != nStyle)
            {
                // Clears only the maximize and minimize bits and keeps every other style bit.
                nStyle &= ~NativeMethods.WS_MAXIMIZEBOX;
                nStyle &= ~NativeMethods.WS_MINIMIZEBOX;
                nStyle = NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_STYLE, nStyle);
            }

            // Both calls return zero on failure, and SetWindowLong returns the previous style on
            // success. nStyle is therefore zero here exactly when reading or writing failed. If
            // the read fails, the window style is left untouched.
            if (0 == nStyle)
            {
                CDtLogging.LogComment("Failed to remove WS_MAXIMIZEBOX and WS_MINIMIZEBOX from window style.");
            }

            CDtLogging.LogLocalFunctionEnd(CIwLogger.GetMethodName());
        }

        /// <summary>
        /// Assign the values of the Cabinets.xml.
        /// </summary>
        /// <param name="i_currentLibraryData">the current library data</param>
        /// <param name="i_newLibraryData">the choice library data</param>
        private void updateCabinetsData(CDtLibraryData i_currentLibraryData, CDtLibraryData i_newLibraryData)
        {
            try
            {
                // Every failure shows a message or the restore prompt here and is then rethrown as
                // CDtDMSException. The caller handles all of them in one catch without a second
                // message.
                m_libManager.UpdateLibrary(i_currentLibraryData, i_newLibraryData);
            }
            catch (CDtArgumentException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000081"));

                // Wrap to the exceptions that are the upper classes.
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
            catch (CDtXmlLoadException ex)
            {
                CDtLogging.LogErrorException(ex);
                showRestoreDialog();

                // Wrap to the exceptions that are the upper classes.
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
            catch (CDtLibraryDuplicatedException ex)
            {
                CDtLogging.LogErrorException(ex);
                showRestoreDialog();

                // Wrap to the exceptions that are the upper classes.
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
            catch (CDtLibraryNotFoundException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000082"));

                // Wrap to the exceptions that are the upper classes.
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
            catch (CDtLibraryException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", GetConvErrorCode(ex, "ELMD000083"));

                // Wrap to the exceptions that are the upper classes.
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
            catch (System.Exception ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(
                    this, false, "MG_FLV_0019", "ELMD000084");

                // Wrap to the exceptions that are the upper classes.
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
        }

        /// <summary>
        /// The user icon is released.
        /// </summary>
        /// <param name="i_libraryDataList">The list of the library data</param>
        private static void removeUserIcon(IList<CDtLibraryData> i_libraryDataList)
        {
            // A null or empty list is a no-op. Each entry must have both "on" and "off" icons.
            if ((null == i_libraryDataList) ||
                (0 == i_libraryDataList.Count))
            {
                return;
            }

            foreach (CDtLibraryData libraryData in i_libraryDataList)
            {
                if (libraryData.IconGroupEx["on"].IsUserIcon)
                {
                    CDtIconManager.RemoveUserIcon(libraryData.IconGroupEx["on"].Path);
                }
                if (libraryData.IconGroupEx["off"].IsUserIcon)
                {
                    CDtIconManager.RemoveUserIcon(libraryData.IconGroupEx["off"].Path);
                }
            }
        }

        /// <summary>
        /// This method calls when dialog should be closed.
        /// </summary>
        /// <param name="e">the event args</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // Mouse input is swallowed only while the Wait cursor is shown and the pointer is over
            // this window.
            if (null != e &&
                true == checkIsHandledPreviewMouseEvent(this))
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewMouseDown(e);
        }

        /// <summary>
        /// This method calls when dialog should be closed.
        /// </summary>
        /// <param name="e">the event args</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (null != e &&
                true == checkIsHandledPreviewMouseEvent(this))
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewMouseUp(e);
        }

        /// <summary>
        /// This method calls when dialog should be closed.
        /// </summary>
        /// <param name="e">the event args</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Key input is swallowed only while the Wait cursor is shown and focus is inside this
            // window.
            if (null != e &&
                true == checkIsHandledPreviewKeyEvent(this))
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// This method calls when the event of closing.
        /// </summary>
        /// <param name="e">the event args</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing is cancelled while the Wait cursor is shown, so the window stays open until
            // the recycle bin worker has reported back. Its completed handler still uses this
            // window for the cursor and any error message.
            if (null != e &&
                Cursors.Wait == this.Cursor)
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Checks the preview mouse event of WPF to handle.
        /// </summary>
        /// <param name="i_window">the window to check</param>
        /// <returns>true if it's handled, false otherwise.</returns>
        private static bool checkIsHandledPreviewMouseEvent(Window i_window)
        {
            // This dialog exists on the front side.
            // Therefore, it's handled because we do not need to pass it other windows.
            bool handled = false;

            // The cursor of the dialog is busy and the mouse is doing floating operation on this dialog,
            // the message should be suppressed.
            if (Cursors.Wait == i_window.Cursor &&
                true == i_window.IsMouseOver)
            {
                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Checks the preview keyboard event of WPF to handle.
        /// </summary>
        /// <param name="i_window">the window to check</param>
        /// <returns>true if it's handled, false otherwise.</returns>
        private static bool checkIsHandledPreviewKeyEvent(Window i_window)
        {
            // This dialog exists on the front side.
            // Therefore, it's handled because we don't need to pass it other windows.
            bool handled = false;

            // The cursor of the dialog is busy and the keyboard is focusing under this dialog,
            // the message should be suppressed.
            if (Cursors.Wait == i_window.Cursor &&
                i_window.IsKeyboardFocusWithin)
            {
                handled = true;
            }

            return handled;
        }

        #region Delete Recycle Bin

        /// <summary>
        /// Delete the recycle bin on the network.
        /// </summary>
        /// <param name="i_handler">A protocol handler</param>
        private void deleteRecycleBinAsync(IDtProtocolHandler i_handler)
        {
            CDtLogging.LogFunctionStart(
                this.GetType().Name + "." + CIwLogger.GetMethodName());

            // Without a handler there is nothing to delete, and the cursor is left unchanged.
            if (null == i_handler)
            {
                return;
            }

            // The cursor is saved before switching to Wait. OnClosing and the preview input
            // handlers test for Wait, so while it is set the window refuses to close and swallows
            // mouse and key input over it. The completed handler restores the cursor, or the catch
            // below does if starting the worker fails.
            m_defaultCursor = this.Cursor;
            try
            {
                this.Cursor = Cursors.Wait;
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += new DoWorkEventHandler(this.deleteRecycleBinDoHandler);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.deleteRecycleBinRunWorkerCompletedHandler);
                    // The handler is passed as a one-element array; deleteRecycleBinDoHandler
                    // rejects any other shape.
                    worker.RunWorkerAsync(new object[] { i_handler });
                }
            }
            catch (System.Exception e)
            {
                CDtLogging.LogErrorException(e);
                this.Cursor = m_defaultCursor;
            }
            finally
            {
                CDtLogging.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Processing when the call of DoWork.
        /// </summary>
        /// <param name="sender">The object which is an event of the sender</param>
        /// <param name="e">An argument of the event</param>
        private void deleteRecycleBinDoHandler(object sender, DoWorkEventArgs e)
        {
            // This runs on a worker thread and must not touch the window. Every exception,
            // including a malformed argument, becomes a false result, so the completed handler
            // reads the outcome from Result.
            try
            {
                CDtLogging.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());

                object[] args = e.Argument as object[];
                if (null == args || 1 != args.Length)
                {
                    throw new ArgumentException("args is illegal.");
                }

                (args[0] as IDtProtocolHandler).DeleteRecycleBin();

                e.Result = (bool?)true;
            }
            catch (System.Exception ex)
            {
                CDtLogging.LogErrorException(ex);
                e.Result = (bool?)false;
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Processing when the call of RunWorkerCompleted.
        /// </summary>
        /// <param name="sender">The object which is an event of the sender</param>
        /// <param name="e">An argument of the event</param>
        private void deleteRecycleBinRunWorkerCompletedHandler(
            object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread that started the worker. The cursor is restored before
            // anything else, which reopens closing and input.
            try
            {
                CDtLogging.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Back to mouse cursor.
                this.Cursor = m_defaultCursor;

                // Shows message if the result of the delete recycle bin asynchronously is false.
                bool? result = e.Result as bool?;
                // Only an explicit false shows the failure message; a missing result shows
                // nothing.
                if (result.HasValue && !result.Value)
                {
                    CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0349", "ELMD000085");
                }
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Native methods of windows.
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// Window style.
            /// </summary>
            public const int GWL_STYLE = (-16);

            /// <summary>
            /// The maximize box.
            /// </summary>
            public const int WS_MAXIMIZEBOX = 0x10000;

            /// <summary>
            /// The minimize box.
            /// </summary>
            public const int WS_MINIMIZEBOX = 0x20000;

            /// <summary>
            /// Retrieves information about the specified window.
            /// It also retrieves the 32-bit (DWORD) value at the specified offset into the extra window memory.
            /// </summary>
            /// <param name="i_hwnd">
            /// A handle to the window and, indirectly, the class to which the window belongs.
            /// </param>
            /// <param name="i_nIndex">
            /// The zero-based offset to the value to be retrieved.
            /// Valid values are in the range zero through the number of bytes extra window memory, minus four; for example, if you specified 12 or more bytes of extra memory, a value of 8 would be an index to the third 32-bit integer.
            /// To retrieve any other value, specify one of the following values.
            /// </param>
            /// <returns>
            /// Success to get style, the return value is the requested value if the function succeeds; otherwise, it is zero.
            /// </returns>
            [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern int GetWindowLong(IntPtr i_hwnd, int i_nIndex);

            /// <summary>
            /// Changes an attribute of the specified window.
            /// The function also sets a 32-bit (long) value at the specified offset into the extra window memory.
            /// </summary>
            /// <param name="i_hwnd">
            /// A handle to the window and, indirectly, the class to which the window belongs.
            /// </param>
            /// <param name="i_nIndex">
            /// The offset of the value to be set.
            /// Valid values are in the range zero through the number of bytes of extra window memory, minus the size of an integer
            /// To set any other value, specify one of the following values.
            /// </param>
            /// <param name="i_dwNewLong">
            /// The replacement value.
            /// </param>
            /// <returns>
            /// Success to set style, the return value is the previous value of the specified 32-bit integer if the function succeeds; otherwise, it is zero.
            /// </returns>
            [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern int SetWindowLong(IntPtr i_hwnd, int i_nIndex, int i_dwNewLong);
        }
    }
}
