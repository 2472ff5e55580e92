using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS;
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Browser.Dialog;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Class which is manager for setting value of browser's tabs "General" and "Recycle bin" from this tool.
    /// </summary>
    public static class CDtBrowserSystemSettingsManager
    {
        /// <summary>
        /// This method is used to get a system setting dictionary.
        /// </summary>
        /// <returns>DtApplicationSettingDictionary</returns>
        public static IDictionary<DtBrowserSettingsKind, Object> GetAllSettings()
        {
            Dictionary<DtBrowserSettingsKind, Object> browserSettingsData = null;
            // Declared before the try so the finally can reach it. It stays null if construction
            // throws.
            IDtBrowserSystemSettingData settingData = null;
            try
            {
                // Create a instance of Dictionary Class.
                browserSettingsData = new Dictionary<DtBrowserSettingsKind, object>();
                // A new settings object is built on every call, and this method owns it. It is
                // disposed in the finally, so no getter may keep a reference to it.
                settingData = getBrowserSystemSettingData();

                // Add setting data.

                // Acquires show UnEmphasisFile checked settings data.
                bool isAutoSetUnEmphasisFileChecked = getIsAutoSetUnEmphasisFileChecked(settingData);
                // Each value below is either the parsed file value or the getter's own default, so
                // a missing or damaged settings file still yields a complete dictionary.
                browserSettingsData.Add(DtBrowserSettingsKind.IsAutoSetUnEmphasisFileChecked, isAutoSetUnEmphasisFileChecked);

                // Acquire have registered password settings data.
                bool hasRememberedPassword = getHasRememberedPassword();
                // This value comes from the library manager, not from the XML files, and it has no
                // default of its own here. SetSettings writes it back through
                // setHasRememberedPassword, where any string that does not parse as a boolean
                // clears the mark.
                browserSettingsData.Add(DtBrowserSettingsKind.HasRememberedPassword, hasRememberedPassword);

                // Acquires show WDS not setting message checked settings data.
                bool isWdsNotSettingMessageChecked = getIsWdsNotSettingMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsWdsNotSettingMessageChecked, isWdsNotSettingMessageChecked);

                // Acquire show working folder checked settings data.
                bool showWorkingFolderChecked = getShowWorkingFolderChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.ShowWorkingFolderChecked, showWorkingFolderChecked);

                // Get necessaries data to judge whether the checkbox is enabled or not.
                //Acquire settings data of Whether ShowWorkingFolder is Enabled or not.
                bool showWorkingFolderEnabled = getShowWorkingFolderEnabled();
                // This value is computed, not stored, and SetSettings ignores the key. It is false
                // as soon as UniFlow is enabled, working-folder files exist, or the HF working
                // folder is set. The checks short-circuit in that order, so the later ones do not
                // run once an earlier one is true.
                browserSettingsData.Add(DtBrowserSettingsKind.ShowWorkingFolderEnabled, showWorkingFolderEnabled);

                // Acquire settings data of Whether ManageEvent is Enabled or not.
                bool isEventMonitorEnabled = getIsEventMonitorEnabled(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsEventMonitorEnabled, isEventMonitorEnabled);

                // Acquire settings data of Whether Polling is Enabled or not.
                bool isPollingMonitorEnabled = getIsPollingMonitorEnabled(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsPollingMonitorEnabled, isPollingMonitorEnabled);

                // Acquire settings data of Polling's interval.
                int pollingInterval = getPollingInterval(settingData);
                // This is an int from the file with no range check; it is 10 when the value is
                // missing or unparsable.
                browserSettingsData.Add(DtBrowserSettingsKind.PollingInterval, pollingInterval);

                // Acquire settings data of Whether PreviewHandler is Enabled or not.
                bool isValidForPreviewHandlerChecked = getIsValidForPreviewHandlerChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsValidForPreviewHandlerChecked, isValidForPreviewHandlerChecked);

                // Acquire show PreviewNonDisplayExtensionList checked settings data.
                bool isPreviewUnusedExtensionChecked = getIsPreviewUnusedExtensionChecked(settingData);
                // This key and the next one are kept in PreviewNonDisplayExtensionList.xml, not in
                // SystemSetting.xml.
                browserSettingsData.Add(DtBrowserSettingsKind.IsPreviewUnusedExtensionChecked, isPreviewUnusedExtensionChecked);

                // Acquire PreviewNonDisplayExtensionsWords settings data.
                string previewUnusedExtensionsWords = getPreviewUnusedExtensionsWords(settingData);
                // Never null: the getter turns a missing value into an empty string, which also
                // keeps SetSettings' ToString call from throwing on it.
                browserSettingsData.Add(DtBrowserSettingsKind.PreviewUnusedExtensionsWords, previewUnusedExtensionsWords);
                // Acquire edit checked checked settings data.
                bool isCheckOutDialogChecked = getIsCheckOutDialogChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsCheckOutDialogChecked, isCheckOutDialogChecked);

                // Acquire Auto-Check In checked settings data.
                bool isAutoCheckInChecked = getIsAutoCheckInChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsAutoCheckInChecked, isAutoCheckInChecked);

                // Acquire Input Check-In comment checked settings data.
                bool isCheckInCommentDialogChecked = getIsCheckInCommentDialogChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsCheckInCommentDialogChecked, isCheckInCommentDialogChecked);

                // Acquire Input Check-In checked settings data.
                bool isCheckInDialogChecked = getIsCheckInDialogChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsCheckInDialogChecked, isCheckInDialogChecked);

                // Acquisition setting of type of open fiile of double-click.
                DtFileOpenType doubleClickFileOpenType = getDoubleClickFileOpenType(settingData);
                // Stored as the enum value. Its ToString gives the member name, which the getter
                // parses back on the next read.
                browserSettingsData.Add(DtBrowserSettingsKind.DoubleClickFileOpenType, doubleClickFileOpenType);

                // Acquire if Display message checked settings data.
                bool isOnePageUnitDivideMessageChecked = getIsOnePageUnitDivideMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsOnePageUnitDivideMessageChecked, isOnePageUnitDivideMessageChecked);

                // Acquire Separate pieces of Notification dialog checked settings data.
                bool isDocumentDivideMessageChecked = getIsDocumentDivideMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsDocumentDivideMessageChecked, isDocumentDivideMessageChecked);

                // Acquire Display notification dialog is when specifying reverse a document with multiple pages checked settings data.
                bool isTurnNotSpecifiedDocumentChecked = getIsTurnNotSpecifiedDocumentChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsTurnNotSpecifiedDocumentChecked, isTurnNotSpecifiedDocumentChecked);

                // Acquire Display delete or overwrite originalfile message checked settings data.
                bool isDeleteOriginalFileMessageChecked = getIsDeleteOriginalFileMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsDeleteOriginalFileMessageChecked, isDeleteOriginalFileMessageChecked);

                // Acquire Display overwrite originalfile message checked settings data.
                bool isDeleteOrOverwriteOriginalFileMessageChecked = getIsDeleteOrOverwriteOriginalFileMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsDeleteOrOverwriteOriginalFileMessageChecked, isDeleteOrOverwriteOriginalFileMessageChecked);

                // Acquire if Drag and Drop specify operation selection checked settings data.
                bool isDroppedMoveCopySelection = getIsDroppedMoveCopySelectionMode(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsDroppedMoveCopySelectionMode, isDroppedMoveCopySelection);

                // Acquire if Overwrite when saving checked settings data.
                bool isOverwriteSaveMode = getIsOverwriteSaveMode(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsOverwriteSaveMode, isOverwriteSaveMode);

                // Acquires settings data of IsExtensionPropertyCopyTypeChecked.
                bool isExtensionPropertyCopyTypeChecked = getIsExtensionPropertyCopyTypeChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsExtensionPropertyCopyTypeChecked, isExtensionPropertyCopyTypeChecked);

                // Acquires settings data of IsPropertyClearMessageChecked.
                bool isPropertyClearMessageChecked = getIsPropertyClearMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsPropertyClearMessageChecked, isPropertyClearMessageChecked);

                // Acquires settings data of pdf radio button Selected.
                DtOpenPdfType openPdfTypeSelected = getOpenPdfTypeSelected(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.OpenPdfTypeSelected, openPdfTypeSelected);
				
                // Acquire ReplyNumber.Plugin checked settings data.
                string replyNumberPlugIn = getReplyNumberPlugIn(settingData);
                // This value is reported to callers, but SetSettings drops this key, so edits made
                // to it are never saved.
                browserSettingsData.Add(DtBrowserSettingsKind.ReplyNumberPlugIn, replyNumberPlugIn);
				
                // Acquire ReplyNumber.RootPath checked settings data.
                string replyNumberRootPath = getReplyNumberRootPath(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.ReplyNumberRootPath, replyNumberRootPath);
				
                // Acquire ReplyNumber.Library checked settings data.
                string replyNumberLibrary = getReplyNumberLibrary(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.ReplyNumberLibrary, replyNumberLibrary);
				
                // Acquire ReplyNumber.Property checked settings data.
                string replyNumberProperty = getReplyNumberProperty(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.ReplyNumberProperty, replyNumberProperty);
				
                // Acquire show CreatedDocument when binder to fax checked settings data.
                bool isBinderFaxMessageChecked = getIsBinderFaxMessageChecked();
                // This value is read through CDtOutputSettings, which is initialized before every
                // read, with true passed to GetItem as the fallback. It is saved back as the raw
                // string followed by an immediate Save, without parsing.
                browserSettingsData.Add(DtBrowserSettingsKind.IsBinderFaxMessageChecked, isBinderFaxMessageChecked);
				
                // Acquisition setting of display folder page check box.
                bool isShowPageChecked = getIsShowPageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsShowPageChecked, isShowPageChecked);
				
                // Acquire if PDFA convert checked settings data.
                bool isPDFAConvertMessageChecked = getIsPDFAConvertMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsPDFAConvertMessageChecked, isPDFAConvertMessageChecked);
				
                // Acquire if RecyclerAccessRightAndDeleteTimeWarningMessages checked settings data.
                bool isRecyclerAccessRightAndDeleteTimeWarningMessagesChecked = getIsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked, isRecyclerAccessRightAndDeleteTimeWarningMessagesChecked);
				
                // Acquire if RecyclerDeleteTimeMessage checked settings data.
                bool isRecyclerDeleteTimeMessageChecked = getIsRecyclerDeleteTimeMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsRecyclerDeleteTimeMessageChecked, isRecyclerDeleteTimeMessageChecked);
				
                // Acquire if RecyclerAccessRightClearMessage checked settings data.
                bool isRecyclerAccessRightClearMessageChecked = getIsRecyclerAccessRightClearMessageChecked(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.IsRecyclerAccessRightClearMessageChecked, isRecyclerAccessRightClearMessageChecked);
				
                // Acquisition setting of export FileName type.
                DtExportFileNameType thereforeExportFileNameType = getThereforeExportFileNameType(settingData);
                browserSettingsData.Add(DtBrowserSettingsKind.ThereforeExportFileNameType, thereforeExportFileNameType);

                // Acquisition of whether to display the input index information dialog.
                bool isDisplayIndexDialog = getIsDisplayIndexDialog(settingData);
                // The public kind IsShowIndexDialogCopyMove is saved under the differently named
                // item IsShowIndexDialogInCopyMove through s_BrowserSettingsKind. Renaming either
                // side requires that map to change too. The map is a static initializer, so a
                // duplicate key in it throws on first use of this class rather than at the save.
                browserSettingsData.Add(DtBrowserSettingsKind.IsShowIndexDialogCopyMove, isDisplayIndexDialog);
            }
            finally
            {
                // Runs even when a getter throws. The exception then propagates, and no partially
                // filled dictionary reaches the caller.
                if (settingData != null)
                {
                    settingData.Dispose();
                    settingData = null;
                }
            }
            // The dictionary holds exactly one entry per kind added above. Dictionary.Add throws
            // ArgumentException on a repeated key, so each kind may be added only once.
            return browserSettingsData;
        }

        /// <summary>
        /// This method is used to save a setting Dictionary.
        /// </summary>
        /// <param name="i_settingsData">Dictionary which is saved the setting data</param>
        /// <returns>If save is succeeded, Success(True);otherwise, Failure(False).</returns>
        public static bool SetSettings(IDictionary<DtBrowserSettingsKind, Object> i_settingsData)
        {
            // Result of this method.
            bool result = false;
            // Instance of interface IDtBrowserSystemSettingData.
            IDtBrowserSystemSettingData settingData = null;
            // Each entry is routed by its kind through s_BrowserSettingsKind, and kinds missing
            // from that map are skipped without error. Every value is passed on as
            // Value.ToString(), so a null value throws NullReferenceException and aborts the whole
            // save. Values taken from GetAllSettings round-trip: booleans become "True"/"False",
            // enums become their member names, and the getters parse both back. The two preview
            // keys go to PreviewNonDisplayExtensionList.xml and every other kind goes to
            // SystemSetting.xml. HasRememberedPassword and IsBinderFaxMessageChecked are stored at
            // once through their own stores during the loop, so they stay changed even if the XML
            // writes below fail. ShowWorkingFolderEnabled and ReplyNumberPlugIn are never written.
            // An empty dictionary still calls Write on both files.
            try
            {
                // Parameter null check.
                if (i_settingsData == null)
                {
                    // Create instance of ArgumentNullException when parameter "i_settingsData" is null.
                    ArgumentNullException e = new ArgumentNullException("i_settingsData");
                    // Output log of error level.
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    // Throw exception.
                    throw e;
                }
                
                // Acquires settings data from settings file.
                settingData = getBrowserSystemSettingData();

                // Set a setting data.
                // Loop reading the dictionary which is saved settings data, in order to write settings data.
                foreach (KeyValuePair<DtBrowserSettingsKind, object> currentSetting in i_settingsData)
                {
                    // Acquire DtApplicationSettingsKind.
                    BrowserSettingData setKind = BrowserSettingData.IsAutoSetUnEmphasisFileChecked;

                    // Acquisition of the corresponding setItem.
                    if (s_BrowserSettingsKind.TryGetValue(currentSetting.Key, out setKind) == true)
                    {
                        // Judge whether the target is HasRememberedPassword.
                        if (setKind.Equals(BrowserSettingData.HasRememberedPassword))
                        {
                            // Call setHasRememberedPassword.
                            setHasRememberedPassword(currentSetting.Value.ToString());
                        }
                        // Judge whether the target is ShowWorkingFolderEnabled or ReplyNumberPlugIn.
                        else if (
                                    setKind.Equals(BrowserSettingData.ShowWorkingFolderEnabled) ||
                                    setKind.Equals(BrowserSettingData.ReplyNumberPlugIn))
                        {
                            // Do nothing.
                        }
                        // Judge whether the target is IsPreviewUnusedExtensionChecked or PreviewUnusedExtensionsWords.
                        else if (setKind.Equals(BrowserSettingData.IsPreviewUnusedExtensionChecked) ||
                                 setKind.Equals(BrowserSettingData.PreviewUnusedExtensionsWords))
                        {
                            // Call SetNode method.
                            settingData.SetNode(setKind, currentSetting.Value.ToString(), "PreviewNonDisplayExtensionList.xml");
                        }
                        // Judge whether the target is IsBinderFaxMessageChecked.
                        else if (setKind.Equals(BrowserSettingData.IsBinderFaxMessageChecked))
                        {
                            // Call setIsBinderFaxMessageChecked.
                            setIsBinderFaxMessageChecked(currentSetting.Value.ToString());
                        }
                        else
                        {
                            // Call SetNode method.
                            settingData.SetNode(setKind, currentSetting.Value.ToString(), "SystemSetting.xml");
                        }
                    }
                }

                // Write data into xml file.
                result = settingData.Write("SystemSetting.xml");
                // SystemSetting.xml is written first. If that write fails, the preview file is not
                // written and false is returned. If it succeeds and the second write fails,
                // SystemSetting.xml already holds the new values and false is still returned, so
                // false does not mean nothing was saved.
                if (result == false)
                {
                    // In the case writing settings data file failed, return false.
                    return result;
                }
                // From here the result reflects only this second write, because the first one has
                // already been checked as true.
                result = settingData.Write("PreviewNonDisplayExtensionList.xml");
            }
            finally
            {
                // Runs on success and on exception alike. settingData is still null here when the
                // throw came from the argument check or from constructing the settings object.
                if (settingData != null)
                {
                    settingData.Dispose();
                    settingData = null;
                }
            }

            // Reached only when nothing was thrown. Exceptions from the argument check, SetNode or
            // Write propagate after the finally has disposed the settings object, so the caller
            // gets no false result in those cases.
            return result;
        }

        /// <summary>
        /// Return window handle.
        /// </summary>
        /// <param name="i_obj">Acquired the object  from owner of the window handle.</param>
        /// <returns>window handle</returns>
        public static Window FindOwnerWindow(DependencyObject i_obj)
        {
            // The walk starts from i_obj but moves to its visual parent before testing for a
            // Window. A Window passed in directly is therefore not returned; the search looks
            // above it instead.
            DependencyObject parent = i_obj;
            // Precondition: i_obj and every ancestor reached must be a Visual or Visual3D, because
            // VisualTreeHelper.GetParent throws InvalidOperationException for other
            // DependencyObjects such as content elements.
            Window owner;

            // The loop ends either at the first Window ancestor or with null once the visual tree
            // runs out. An element not yet placed in a tree, or one whose visual root is not a
            // Window (such as content inside a Popup), yields null.
            do
            {
                // Judge whether parameter is null.
                if (parent == null)
                {
                    // In the case of null, return null.
                    return null;
                }

                // Set owner of the window handle.
                parent = VisualTreeHelper.GetParent(parent);
                // The "as" cast gives null for every non-Window ancestor, which keeps the loop
                // climbing.
                owner = parent as Window;
            }
            while (owner == null);
            // owner is never null here, because the loop only exits through this line once a
            // Window is found.
            return owner;
        }

        /// <summary>
        /// This method retrieves if chack setting for showing emphasize file.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsAutoSetUnEmphasisFileChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isAutoSetUnEmphasisFileChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            // Logs the ArgumentNullException at error level before throwing, so the failure shows
            // in the log as well as to the caller. GetAllSettings always passes a freshly
            // constructed object, so in that path the argument is non-null.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsAutoSetUnEmphasisFileChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsAutoSetUnEmphasisFileChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            // A null or empty value means the item is absent. TryParse is not attempted, and the
            // default applies.
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isAutoSetUnEmphasisFileChecked);
            }
            // bool.TryParse writes false into the out variable when it fails, which has already
            // replaced the initial true, so this step restores the default. Accepted input is
            // "True" or "False" in any letter case, with surrounding white space allowed. "1" or
            // "yes" fall back to true.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isAutoSetUnEmphasisFileChecked = true;
            }

            // Return acquired data.
            return isAutoSetUnEmphasisFileChecked;
        }

        /// <summary>
        /// This method retrieves checker of "Remember Password" for Desktop Browser.
        /// </summary>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getHasRememberedPassword()
        {
            // Return acquired data.
            return CDtLibraryManager.GetInstance().GetRememberPasswordCheckMark();
        }

        /// <summary>
        /// This method set settings data of hasRememberedPassword to file. 
        /// </summary>
        /// <param name="i_setData">setting data</param>
        private static void setHasRememberedPassword(string i_setData)
        {
            // declaration of return variable.
            bool isHasRememberedPassword = false;
            // Change "temp" of string type into Boolean type.
            if (bool.TryParse(i_setData, out isHasRememberedPassword) == false)
            {
                // In the case conversion failed, set default value.
                isHasRememberedPassword = false;
            }

            // Call SetRememberPassword.
            CDtLibraryManager.GetInstance().SetRememberPasswordCheckMark(isHasRememberedPassword);

            return;
        }

        /// <summary>
        /// This method retrieves if chack setting for Wds.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsWdsNotSettingMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isWdsNotSettingMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsWdsNotSettingMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsWdsNotSettingMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            // Null or empty skips parsing, and the default true is restored below.
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isWdsNotSettingMessageChecked);
            }
            // A failed bool.TryParse has left false in the variable, so the default true must be
            // set again here.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isWdsNotSettingMessageChecked = true;
            }

            // Return acquired data.
            return isWdsNotSettingMessageChecked;
        }

        /// <summary>
        /// This method retrieves if chack setting for working folder.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getShowWorkingFolderChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool showWorkingFolderChecked = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of ShowWorkingFolderChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.ShowWorkingFolderChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out showWorkingFolderChecked);
            }
            // The default false matches what bool.TryParse leaves after a failure, so this only
            // states it explicitly. If the default ever changes, change the initial value and this
            // line together.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                showWorkingFolderChecked = false;
            }

            // Return acquired data.
            return showWorkingFolderChecked;
        }

        /// <summary>
        /// Gets the whether isEnabled is true or false.
        /// </summary>
        /// <returns>True or false</returns>
        private static bool getShowWorkingFolderEnabled()
        {
            // Judge whether using by UniFlow.
            if (
                CDtBrowserUtility.IsEnableUniFlow() == true ||
                CDtBrowserCheckUtility.CheckExistWorkingFolderFiles() == true || 
                CDtBrowserCheckUtility.CheckSetWorkingFolderHF() == true)
            {
                // In the case using UniFlow, return false.
                return false;
            }

            // In the case other than the above, return true.
            else
            {
                // Set isEnabled is true.
                return true;
            }
        }

        /// <summary>
        /// Whether setting monitor event is enabled or not.
        /// </summary>
        /// <param name="i_settingData">Setting data</param>
        /// <returns>isEventMonitorEnabled</returns>
        private static bool getIsEventMonitorEnabled(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isEventMonitorEnabled = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsEventMonitorEnabled of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsEventMonitorEnabled, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isEventMonitorEnabled);
            }
            // A failed parse already leaves false. This keeps the fallback explicit and must stay
            // equal to the initial value.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isEventMonitorEnabled = false;
            }

            // Return acquired data.
            return isEventMonitorEnabled;
        }

        /// <summary>
        /// Whether setting monitor polling is enabled or not.
        /// </summary>
        /// <param name="i_settingData">Setting data</param>
        /// <returns>isPollingMonitorEnabled</returns>
        private static bool getIsPollingMonitorEnabled(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isPollingMonitorEnabled = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of isPollingMonitorEnabled of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsPollingMonitorEnabled, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isPollingMonitorEnabled);
            }
            // The fallback false must stay in step with the initial value above.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isPollingMonitorEnabled = false;
            }

            // Return acquired data.
            return isPollingMonitorEnabled;
        }

        /// <summary>
        /// Gets the polling interval.
        /// </summary>
        /// <param name="i_settingData">Setting data</param>
        /// <returns>PollingInterval</returns>
        private static int getPollingInterval(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            int interval = 10;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of PollingInterval of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.PollingInterval, "SystemSetting.xml");

            // Initialize the flag for change the return value.
            bool isAcquired = false;
            // A missing value skips parsing and ends up as 10.
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Int type.
                isAcquired = int.TryParse(temp, out interval);
            }
            // int.TryParse sets the out value to 0 when it fails, so the default 10 must be
            // restored here. Examples: "abc" gives 10. "0" and "-5" are returned unchanged because
            // nothing limits the range. "3000000000" overflows Int32, fails to parse and gives 10.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                interval = 10;
            }

            // Return acquired data.
            return interval;
        }

        /// <summary>
        /// This method retrieves if chack setting for Preview Handler.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsValidForPreviewHandlerChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isValidForPreviewHandlerChecked = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsValidForPreviewHandlerChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsValidForPreviewHandlerChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isValidForPreviewHandlerChecked);
            }
            // A failed parse already gives false. This line keeps the default explicit and in step
            // with the initial value.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isValidForPreviewHandlerChecked = false;
            }

            // Return acquired data.
            return isValidForPreviewHandlerChecked;
        }

        /// <summary>
        /// This method retrieves if chack setting for Preview Unused Extension.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsPreviewUnusedExtensionChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isPreviewUnusedExtensionChecked = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsPreviewUnusedExtensionChecked of the file PreviewNonDisplayExtensionList.xml.
            temp = i_settingData.Read(BrowserSettingData.IsPreviewUnusedExtensionChecked, "PreviewNonDisplayExtensionList.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isPreviewUnusedExtensionChecked);
            }
            // The default false must match the initial value above. This item is read from
            // PreviewNonDisplayExtensionList.xml.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isPreviewUnusedExtensionChecked = false;
            }

            // Return acquired data.
            return isPreviewUnusedExtensionChecked;
        }

        /// <summary>
        /// This method retrieves words of PreviewUnusedExtension that is not preview.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static string getPreviewUnusedExtensionsWords(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            string PreviewUnusedExtensionsWords = "";

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of PreviewUnusedExtensionsWords of the file PreviewNonDisplayExtensionList.xml.
            PreviewUnusedExtensionsWords = i_settingData.Read(BrowserSettingData.PreviewUnusedExtensionsWords, "PreviewNonDisplayExtensionList.xml");
            // Read may return null. It is normalized to "" so the dictionary never holds null here
            // and saving it back does not throw.
            if (string.IsNullOrEmpty(PreviewUnusedExtensionsWords))
            {
                // In the case retrieving data failed, set default value.
                PreviewUnusedExtensionsWords = "";
            }

            // Return acquired data.
            return PreviewUnusedExtensionsWords;
        }

        // This method retrieves if chack setting for Input Check-Out dialog.
        // * i_settingData : setting data
        // * return  : It is succeeded, acquired setting data; otherwise, acquiring default value.
        private static bool getIsCheckOutDialogChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // progress of return variable.
            bool isCheckOutDialogChecked = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsCheckOutDialogChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsCheckOutDialogChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = Boolean.TryParse(temp, out isCheckOutDialogChecked);
            }
            // The fallback false equals the TryParse failure value. Keep it equal to the initial
            // value if the default changes.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isCheckOutDialogChecked = false;
            }
            // Return acquired data.
            return isCheckOutDialogChecked;
        }

        // This method retrieves if chack setting for Auto-Check In.
        // * i_settingData : setting data
        // * return  : It is succeeded, acquired setting data; otherwise, acquiring default value.
        private static bool getIsAutoCheckInChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // progress of return variable.
            bool isAutoCheckInChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsAutoCheckInChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsAutoCheckInChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = Boolean.TryParse(temp, out isAutoCheckInChecked);
            }
            // A failed Boolean.TryParse has replaced the initial true with false, so the default
            // true is restored here.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isAutoCheckInChecked = true;
            }
            // Return acquired data.
            return isAutoCheckInChecked;
        }

        // This method retrieves if chack setting for Input Check-In comment.
        // * i_settingData : setting data
        // * return  : It is succeeded, acquired setting data; otherwise, acquiring default value.
        private static bool getIsCheckInCommentDialogChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // progress of return variable.
            bool isCheckInCommentDialogChecked = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsCheckInCommentDialogChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsCheckInCommentDialogChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = Boolean.TryParse(temp, out isCheckInCommentDialogChecked);
            }
            // The fallback false must stay in step with the initial value above.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isCheckInCommentDialogChecked = false;
            }
            // Return acquired data.
            return isCheckInCommentDialogChecked;
        }

        // This method retrieves if chack setting for Input Check-In.
        // * i_settingData : setting data
        // * return  : It is succeeded, acquired setting data; otherwise, acquiring default value.
        private static bool getIsCheckInDialogChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // progress of return variable.
            bool isCheckInDialogChecked = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsCheckInDialogChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsCheckInDialogChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = Boolean.TryParse(temp, out isCheckInDialogChecked);
            }
            // The fallback false must stay in step with the initial value above.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isCheckInDialogChecked = false;
            }
            // Return acquired data.
            return isCheckInDialogChecked;
        }

        // This method retrieves double click file open type.
        // * i_settingData : setting data
        // * return  : It is succeeded, acquired setting data; otherwise, acquiring default value.
        private static DtFileOpenType getDoubleClickFileOpenType(IDtBrowserSystemSettingData i_settingData)
        {
            // progress of return variable.
            DtFileOpenType dtFileOpenType = DtFileOpenType.System;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of DoubleClickFileOpenType of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.DoubleClickFileOpenType, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            // Enum.TryParse<T>(string, out T) is case-sensitive and also accepts numeric text. A
            // name in the wrong case fails and falls back, while a number succeeds even when no
            // member has that value, and that number is returned as is.
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Enum type.
                isAcquired = Enum.TryParse<DtFileOpenType>(temp, out dtFileOpenType);
            }
            // On failure Enum.TryParse leaves default(DtFileOpenType), the member with value 0,
            // which need not be AutoSelection, so the default is set again.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                dtFileOpenType = DtFileOpenType.System;
            }
            // Return acquired data.
            return dtFileOpenType;
        }

        /// <summary>
        /// This method retrieves display message when convert file one page unit.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsOnePageUnitDivideMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isOnePageUnitDivideMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsOnePageUnitDivideMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsOnePageUnitDivideMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isOnePageUnitDivideMessageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isOnePageUnitDivideMessageChecked = true;
            }
            // Return acquired data.
            return isOnePageUnitDivideMessageChecked;
        }

        /// <summary>
        /// This method retrieves document divide message.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsDocumentDivideMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isDocumentDivideMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsDocumentDivideMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsDocumentDivideMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isDocumentDivideMessageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isDocumentDivideMessageChecked = true;
            }
            // Return acquired data.
            return isDocumentDivideMessageChecked;
        }

        /// <summary>
        /// This method retrieves a judgment for the notice dialog when you specify to reverse front and rear.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsTurnNotSpecifiedDocumentChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isTurnNotSpecifiedDocumentChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsTurnNotSpecifiedDocumentChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsTurnNotSpecifiedDocumentChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isTurnNotSpecifiedDocumentChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isTurnNotSpecifiedDocumentChecked = true;
            }
            // Return acquired data.
            return isTurnNotSpecifiedDocumentChecked;
        }

        /// <summary>
        /// This method retrieves delete orignalfile message.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsDeleteOriginalFileMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isDeleteOriginalFileMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsDeleteOriginalFileMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsDeleteOriginalFileMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isDeleteOriginalFileMessageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isDeleteOriginalFileMessageChecked = true;
            }
            // Return acquired data.
            return isDeleteOriginalFileMessageChecked;
        }

        /// <summary>
        /// This method retrieves overwrite orignalfile message.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsDeleteOrOverwriteOriginalFileMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isDeleteOrOverwriteOriginalFileMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsDeleteOrOverwriteOriginalFileMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsDeleteOrOverwriteOriginalFileMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isDeleteOrOverwriteOriginalFileMessageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isDeleteOrOverwriteOriginalFileMessageChecked = true;
            }
            // Return acquired data.
            return isDeleteOrOverwriteOriginalFileMessageChecked;
        }

        /// <summary>
        /// This method retrieves move copy selected mode.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsDroppedMoveCopySelectionMode(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isDroppedMoveCopySelectionMode = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsDroppedMoveCopySelectionMode of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsDroppedMoveCopySelectionMode, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isDroppedMoveCopySelectionMode);
            }
            // The fallback false equals the TryParse failure value and must stay equal to the
            // initial value.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isDroppedMoveCopySelectionMode = false;
            }
            // Return acquired data.
            return isDroppedMoveCopySelectionMode;
        }

        /// <summary>
        /// This method retrieves overwrite save mode.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsOverwriteSaveMode(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isOverwriteSaveMode = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsOverwriteSaveMode of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsOverwriteSaveMode, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isOverwriteSaveMode);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isOverwriteSaveMode = true;
            }
            // Return acquired data.
            return isOverwriteSaveMode;
        }

        /// <summary>
        /// This method retrieves IsExtensionPropertyCopyTypeChecked
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsExtensionPropertyCopyTypeChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isExtensionPropertyCopyTypeChecked = false;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsExtensionPropertyCopyTypeChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsExtensionPropertyCopyTypeChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isExtensionPropertyCopyTypeChecked);
            }
            // The fallback false must stay in step with the initial value above.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isExtensionPropertyCopyTypeChecked = false;
            }
            // Return acquired data.
            return isExtensionPropertyCopyTypeChecked;
        }

        /// <summary>
        /// This method retrieves IsPropertyClearMessageChecked
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsPropertyClearMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isPropertyClearMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsPropertyClearMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsPropertyClearMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isPropertyClearMessageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isPropertyClearMessageChecked = true;
            }
            // Return acquired data.
            return isPropertyClearMessageChecked;
        }

        /// <summary>
        /// This method retrieves OpenPdfTypeSelected
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static DtOpenPdfType getOpenPdfTypeSelected(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            DtOpenPdfType openPdfTypeSelected = DtOpenPdfType.DtOpenPdfApplication;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of OpenPdfTypeSelected of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.OpenPdfTypeSelected, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            // The same Enum.TryParse rules apply: names are case-sensitive, and numeric text
            // parses even without a matching member.
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Enum type.
                isAcquired = Enum.TryParse<DtOpenPdfType>(temp, out openPdfTypeSelected);
            }
            // On failure the out value is default(DtOpenPdfType), the member with value 0, so
            // AsBinder is set explicitly.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                openPdfTypeSelected = DtOpenPdfType.DtOpenPdfApplication;
            }
            // Return acquired data.
            return openPdfTypeSelected;
        }

        /// <summary>
        /// This method retrieves ReplyNumber.Plugin
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static string getReplyNumberPlugIn(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            string replyNumberPlugIn = "";

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of ReplyNumberPlugIn of the file SystemSetting.xml.
            replyNumberPlugIn = i_settingData.Read(BrowserSettingData.ReplyNumberPlugIn, "SystemSetting.xml");
            // Null becomes "" so callers always get a string. SetSettings never writes this value
            // back.
            if (string.IsNullOrEmpty(replyNumberPlugIn))
            {
                // In the case retrieving data failed, set default value.
                replyNumberPlugIn = "";
            }
            // Return acquired data.
            return replyNumberPlugIn;
        }

        /// <summary>
        /// This method retrieves ReplyNumber.RootPath
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static string getReplyNumberRootPath(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            string replyNumberRootPath = "";

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of ReplyNumberRootPath of the file SystemSetting.xml.
            replyNumberRootPath = i_settingData.Read(BrowserSettingData.ReplyNumberRootPath, "SystemSetting.xml");
            // Null becomes "" so the dictionary entry is never null and ToString on it during a
            // save does not throw.
            if (string.IsNullOrEmpty(replyNumberRootPath))
            {
                // In the case retrieving data failed, set default value.
                replyNumberRootPath = "";
            }
            // Return acquired data.
            return replyNumberRootPath;
        }

        /// <summary>
        /// This method retrieves ReplyNumber.Library
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static string getReplyNumberLibrary(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            string replyNumberLibrary = "";

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of ReplyNumberLibrary of the file SystemSetting.xml.
            replyNumberLibrary = i_settingData.Read(BrowserSettingData.ReplyNumberLibrary, "SystemSetting.xml");
            // Null becomes "" so the dictionary entry is never null and ToString on it during a
            // save does not throw.
            if (string.IsNullOrEmpty(replyNumberLibrary))
            {
                // In the case retrieving data failed, set default value.
                replyNumberLibrary = "";
            }
            // Return acquired data.
            return replyNumberLibrary;
        }

        /// <summary>
        /// This method retrieves ReplyNumber.Property
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static string getReplyNumberProperty(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            string replyNumberProperty = "";

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of ReplyNumberProperty of the file SystemSetting.xml.
            replyNumberProperty = i_settingData.Read(BrowserSettingData.ReplyNumberProperty, "SystemSetting.xml");
            // Null becomes "" so the dictionary entry is never null and ToString on it during a
            // save does not throw.
            if (string.IsNullOrEmpty(replyNumberProperty))
            {
                // In the case retrieving data failed, set default value.
                replyNumberProperty = "";
            }
            // Return acquired data.
            return replyNumberProperty;
        }

        /// <summary>
        /// This method retrieves check of "CreatedDocument when binder to fax".
        /// </summary>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsBinderFaxMessageChecked()
        {
            // progress CDtOutputSettings
            CDtOutputSettings cDtOutputSettings = CDtOutputSettings.GetInstance();

            // Execute Initialize.
            cDtOutputSettings.Initialize();

            // Acquire setting data.
            return cDtOutputSettings.GetItem("BinderFaxMessage", true);
        }

        /// <summary>
        /// This method set settings data of BinderFaxMessageChecked to file. 
        /// </summary>
        /// <param name="i_setData">setting data</param>
        private static void setIsBinderFaxMessageChecked(string i_setData)
        {
            // progress CDtOutputSettings
            CDtOutputSettings cDtOutputSettings = CDtOutputSettings.GetInstance();

            // Set input data.
            cDtOutputSettings.SetItem("BinderFaxMessage", i_setData);

            // Execute Save.
            cDtOutputSettings.Save();

            return;
        }

        /// <summary>
        /// This method retrieves if chack setting for display folder page.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsShowPageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isShowPageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsShowPageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsShowPageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isShowPageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isShowPageChecked = true;
            }

            // Return acquired data.
            return isShowPageChecked;
        }

        /// <summary>
        /// This method retrieves PDFA convert message.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsPDFAConvertMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isPDFAConvertMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsPDFAConvertMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsPDFAConvertMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isPDFAConvertMessageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isPDFAConvertMessageChecked = true;
            }

            // Return acquired data.
            return isPDFAConvertMessageChecked;
        }

        /// <summary>
        /// This method retrieves RecyclerAccessRight and DeleteTime probably will change message.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isRecyclerAccessRightAndDeleteTimeWarningMessagesChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isRecyclerAccessRightAndDeleteTimeWarningMessagesChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isRecyclerAccessRightAndDeleteTimeWarningMessagesChecked = true;
            }

            // Return acquired data.
            return isRecyclerAccessRightAndDeleteTimeWarningMessagesChecked;
        }

        /// <summary>
        /// This method retrieves RecyclerDeleteTime probably will change message.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsRecyclerDeleteTimeMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isRecyclerDeleteTimeMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsRecyclerDeleteTimeMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsRecyclerDeleteTimeMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isRecyclerDeleteTimeMessageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isRecyclerDeleteTimeMessageChecked = true;
            }

            // Return acquired data.
            return isRecyclerDeleteTimeMessageChecked;
        }

        /// <summary>
        /// This method retrieves RecyclerAccessRightClear message.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static bool getIsRecyclerAccessRightClearMessageChecked(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool isRecyclerAccessRightClearMessageChecked = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsRecyclerAccessRightClearMessageChecked of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsRecyclerAccessRightClearMessageChecked, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                isAcquired = bool.TryParse(temp, out isRecyclerAccessRightClearMessageChecked);
            }
            // A failed parse has turned the initial true into false, so the default true is
            // restored.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                isRecyclerAccessRightClearMessageChecked = true;
            }

            // Return acquired data.
            return isRecyclerAccessRightClearMessageChecked;
        }

        /// <summary>
        /// This method retrieves export FileName type.
        /// </summary>
        /// <param name="i_settingData">setting data</param>
        /// <returns>It is succeeded, acquired setting data; otherwise, acquiring default value.</returns>
        private static DtExportFileNameType getThereforeExportFileNameType(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            DtExportFileNameType exportFileNameType = DtExportFileNameType.DtExportExportSummary;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.

            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of ThereforeExportFileNameType of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.ThereforeExportFileNameType, "SystemSetting.xml");
            // Initialize the flag for change the return value.
            bool isAcquired = false;
            // The same Enum.TryParse rules apply: names are case-sensitive, and numeric text
            // parses even without a matching member.
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Enum type.
                isAcquired = Enum.TryParse<DtExportFileNameType>(temp, out exportFileNameType);
            }
            // On failure the out value is default(DtExportFileNameType), the member with value 0,
            // so EnglishName is set explicitly.
            if (isAcquired == false)
            {
                // In the case conversion failed, set default value.
                exportFileNameType = DtExportFileNameType.DtExportExportSummary;
            }

            // Return acquired data.
            return exportFileNameType;
        }

        /// <summary>
        /// Gets the index input information figure display .
        /// </summary>
        /// <param name="i_settingData">Setting data</param>
        /// <returns>IsDisplayIndexDialog</returns>
        private static bool getIsDisplayIndexDialog(IDtBrowserSystemSettingData i_settingData)
        {
            // declaration of return variable.
            bool result = true;
            // Extract data from setting value.
            string temp;

            #region Check the parameter.
            if (i_settingData == null)
            {
                // Create instance of ArgumentNullException when parameter "i_settingData" is null.
                ArgumentNullException e = new ArgumentNullException("i_settingData");
                // Output log of error level.
                CDtDefines.Logger.LogError("{0}", e.Message);
                // Throw exception.
                throw e;
            }
            #endregion

            // Acquires setting data from the value of IsShowIndexDialogInCopyMove of the file SystemSetting.xml.
            temp = i_settingData.Read(BrowserSettingData.IsShowIndexDialogInCopyMove, "SystemSetting.xml");

            // Unlike the other boolean getters, this one parses into a separate local, so result
            // keeps its default true unless parsing succeeds, and no restore step is needed.
            if (string.IsNullOrEmpty(temp) == false)
            {
                // Change "temp" of string type into Boolean type.
                bool isAcquired = false;
                // Here isAcquired holds the parsed value, not a success flag. Only the return
                // value of TryParse tells success.
                if(bool.TryParse(temp, out isAcquired) == true)
                {
                    result = isAcquired;
                }
                
            }

            // Return acquired data.
            return result;
        }
        /// <summary>
        /// This method is used to get browser System Setting class.
        /// </summary>
        /// <returns>CDtBrowserSystemSettingData.</returns>
        private static CDtBrowserSystemSettingData getBrowserSystemSettingData()
        {
            // Returns a new instance on every call. The caller owns it and must Dispose it, as
            // both public methods do in their finally blocks.
            return new CDtBrowserSystemSettingData();
        }

        // Field(s)
        /// <summary>
        /// Dictionary of DtBrowserSettingsKind and BrowserSystemSettingData.
        /// </summary>
        static IDictionary<DtBrowserSettingsKind, BrowserSettingData> s_BrowserSettingsKind = new Dictionary<DtBrowserSettingsKind, BrowserSettingData>()
	    {
            {DtBrowserSettingsKind.IsAutoSetUnEmphasisFileChecked,            BrowserSettingData.IsAutoSetUnEmphasisFileChecked},
            {DtBrowserSettingsKind.HasRememberedPassword,                     BrowserSettingData.HasRememberedPassword},
            {DtBrowserSettingsKind.IsWdsNotSettingMessageChecked,             BrowserSettingData.IsWdsNotSettingMessageChecked},
            {DtBrowserSettingsKind.ShowWorkingFolderChecked,                  BrowserSettingData.ShowWorkingFolderChecked},
            {DtBrowserSettingsKind.ShowWorkingFolderEnabled,                  BrowserSettingData.ShowWorkingFolderEnabled},
            {DtBrowserSettingsKind.IsEventMonitorEnabled,                     BrowserSettingData.IsEventMonitorEnabled},
            {DtBrowserSettingsKind.IsPollingMonitorEnabled,                   BrowserSettingData.IsPollingMonitorEnabled},
            {DtBrowserSettingsKind.PollingInterval,                           BrowserSettingData.PollingInterval},
            {DtBrowserSettingsKind.IsValidForPreviewHandlerChecked,           BrowserSettingData.IsValidForPreviewHandlerChecked},
            {DtBrowserSettingsKind.IsPreviewUnusedExtensionChecked,           BrowserSettingData.IsPreviewUnusedExtensionChecked},
            {DtBrowserSettingsKind.PreviewUnusedExtensionsWords,              BrowserSettingData.PreviewUnusedExtensionsWords},
            {DtBrowserSettingsKind.IsCheckOutDialogChecked,                   BrowserSettingData.IsCheckOutDialogChecked},
            {DtBrowserSettingsKind.IsAutoCheckInChecked,                      BrowserSettingData.IsAutoCheckInChecked},
            {DtBrowserSettingsKind.IsCheckInCommentDialogChecked,             BrowserSettingData.IsCheckInCommentDialogChecked},
            {DtBrowserSettingsKind.IsCheckInDialogChecked,                    BrowserSettingData.IsCheckInDialogChecked},
            {DtBrowserSettingsKind.DoubleClickFileOpenType,                   BrowserSettingData.DoubleClickFileOpenType},
            {DtBrowserSettingsKind.IsOnePageUnitDivideMessageChecked,         BrowserSettingData.IsOnePageUnitDivideMessageChecked},
            {DtBrowserSettingsKind.IsDocumentDivideMessageChecked,            BrowserSettingData.IsDocumentDivideMessageChecked},
            {DtBrowserSettingsKind.IsTurnNotSpecifiedDocumentChecked,         BrowserSettingData.IsTurnNotSpecifiedDocumentChecked},
            {DtBrowserSettingsKind.IsDeleteOriginalFileMessageChecked,        BrowserSettingData.IsDeleteOriginalFileMessageChecked},
            {DtBrowserSettingsKind.IsDeleteOrOverwriteOriginalFileMessageChecked, BrowserSettingData.IsDeleteOrOverwriteOriginalFileMessageChecked},
            {DtBrowserSettingsKind.IsDroppedMoveCopySelectionMode,            BrowserSettingData.IsDroppedMoveCopySelectionMode},
            {DtBrowserSettingsKind.IsOverwriteSaveMode,                       BrowserSettingData.IsOverwriteSaveMode},
            {DtBrowserSettingsKind.IsExtensionPropertyCopyTypeChecked,        BrowserSettingData.IsExtensionPropertyCopyTypeChecked},
            {DtBrowserSettingsKind.IsPropertyClearMessageChecked,             BrowserSettingData.IsPropertyClearMessageChecked},
            {DtBrowserSettingsKind.OpenPdfTypeSelected,                       BrowserSettingData.OpenPdfTypeSelected},
            {DtBrowserSettingsKind.ReplyNumberPlugIn,                         BrowserSettingData.ReplyNumberPlugIn},
            {DtBrowserSettingsKind.ReplyNumberRootPath,                       BrowserSettingData.ReplyNumberRootPath},
            {DtBrowserSettingsKind.ReplyNumberLibrary,                        BrowserSettingData.ReplyNumberLibrary},
            {DtBrowserSettingsKind.ReplyNumberProperty,                       BrowserSettingData.ReplyNumberProperty},
            {DtBrowserSettingsKind.IsBinderFaxMessageChecked,                 BrowserSettingData.IsBinderFaxMessageChecked},
            {DtBrowserSettingsKind.IsShowPageChecked,                         BrowserSettingData.IsShowPageChecked},
            {DtBrowserSettingsKind.IsPDFAConvertMessageChecked,               BrowserSettingData.IsPDFAConvertMessageChecked},
            {DtBrowserSettingsKind.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked,  BrowserSettingData.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked},
            {DtBrowserSettingsKind.IsRecyclerDeleteTimeMessageChecked,         BrowserSettingData.IsRecyclerDeleteTimeMessageChecked},
            {DtBrowserSettingsKind.IsRecyclerAccessRightClearMessageChecked,   BrowserSettingData.IsRecyclerAccessRightClearMessageChecked},
            {DtBrowserSettingsKind.ThereforeExportFileNameType,                BrowserSettingData.ThereforeExportFileNameType},
            {DtBrowserSettingsKind.IsShowIndexDialogCopyMove,                  BrowserSettingData.IsShowIndexDialogInCopyMove}
	    };
    }

}
