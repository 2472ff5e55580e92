/*
 * Merges ribbon or quick access toolbar settings exported into a work folder with the current
 * user's settings, then saves the merged result. ImportUserData loads glossary and message
 * resources and stores the setting ID, work folder and owner window in fields that the private
 * helpers read. It then picks default and user file paths from the setting ID and passes them to
 * importRibbonSettings or importQATSettings. Both helpers run the imported output buttons through
 * CDtImportOutputBar.Check before merging and through Update after saving. ImportUserData turns
 * any exception from them into an NG result and an error message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.SettingImport;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.SettingImport
{
    /// <summary>
    /// Imports ribbon and quick access toolbar settings.
    /// </summary>
    public class CDtComponentImportImpl : IDtComponentImport
    {
        #region Fields
        /// <summary>
        /// Setting ID
        /// </summary>
        private String m_settingID = null;

        /// <summary>
        /// Work folder path holding the imported files
        /// </summary>
        private String m_workFolderPath = null;

        /// <summary>
        /// Owner window
        /// </summary>
        private Window m_ownerWindow = null;

        #endregion
        #region Import
        /// <summary>
        /// Imports the user data.
        /// </summary>
        /// <param name="i_settingID">Setting ID</param>
        /// <param name="i_workFolderPath">Work folder path holding the imported files</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>Import result</returns>
        [CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_settingID, string i_workFolderPath, Window i_ownerWindow)
        {
            // Starts as OK and is replaced by the helper's result. If a helper throws, the
            // assignment never completes, so the catch blocks mark this original object NG.
            CDtImportResult result = new CDtImportResult();
            result.Result = DtImportResultKinds.OK;

            try
            {
                // Logs the setting ID and work folder path on entry. The owner window is not
                // logged.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}",
                    new object[] { i_settingID, i_workFolderPath });

                // These glossaries are merged into the application resources before anything looks
                // resources up by key: the application name on the next line, the standard tab
                // names in getTabName, and the message box texts.
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_integrate_editor.xaml");

                // Loads the message definitions behind every GetMessageData call in this class,
                // including the calls made inside the private helpers.
                CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_browser.xml", Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string);

                // The helpers take only the two paths as parameters, so these fields must be set
                // before dispatch. getTabName, getDefaultQATList and importQATSettings branch on
                // m_settingID, and every message box uses m_ownerWindow as its owner.
                this.m_settingID = i_settingID;
                this.m_workFolderPath = i_workFolderPath;
                this.m_ownerWindow = i_ownerWindow;

                // Default setting path
                string i_defaultSettingPath = string.Empty;
                // User setting path
                string i_userSettingPath = string.Empty;
                // Browser settings live under the user-neutral Ribbon folder, and editor settings
                // live under the IntegrateEditor local app data folder.
                string userNeutralAppDataPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + "Ribbon";
                string userIntegrateEditorAppDataPath = CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Current);

                // Matching is exact and case-sensitive. A null setting ID throws here, and the
                // general catch reports it as BSC01001.
                if (this.m_settingID.Equals("BrowserRibbon"))
                {
                    // Browser defaults come from the neutral XML data folder. The user copy is the
                    // file that gets merged into and overwritten.
                    i_defaultSettingPath = System.IO.Path.Combine(CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH, "DefaultCustomizeTabList.xml");
                    i_userSettingPath = System.IO.Path.Combine(userNeutralAppDataPath, "CustomizeTabList.xml");

                    result = this.importRibbonSettings(i_defaultSettingPath, i_userSettingPath);
                }
                else if (this.m_settingID.Equals("EditorRibbon"))
                {
                    // Editor defaults come from the IntegrateEditor common app data folder, not
                    // from the browser data folder.
                    i_defaultSettingPath = System.IO.Path.Combine(
                        CIwAppEnvironment.GetCommonAppDataPath("IntegrateEditor", LocaleType.Current),
                        "DefaultCustomizeTabList.xml");
                    i_userSettingPath = System.IO.Path.Combine(userIntegrateEditorAppDataPath, "CustomizeTabList.xml");

                    result = this.importRibbonSettings(i_defaultSettingPath, i_userSettingPath);
                }
                else if (this.m_settingID.Equals("BrowserQAT"))
                {
                    // This path is built by concatenation rather than Path.Combine. It therefore
                    // relies on the folder constant already ending with a separator.
                    i_defaultSettingPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultToolBarList.xml";
                    i_userSettingPath = System.IO.Path.Combine(userNeutralAppDataPath, "ToolBarList.xml");

                    result = this.importQATSettings(i_defaultSettingPath, i_userSettingPath);
                }
                else if (this.m_settingID.Equals("EditorQAT"))
                {
                    i_defaultSettingPath = System.IO.Path.Combine(
                        CIwAppEnvironment.GetCommonAppDataPath("IntegrateEditor", LocaleType.Current),
                        "DefaultToolBarList.xml");
                    i_userSettingPath = System.IO.Path.Combine(userIntegrateEditorAppDataPath, "ToolBarList.xml");

                    result = this.importQATSettings(i_defaultSettingPath, i_userSettingPath);
                }
                else
                {
                    // Unknown setting IDs change no files. They only produce NG and the generic
                    // BSC01001 message.
                    CDtDefines.Logger.LogError("invalid settingID");
                    result.Result = DtImportResultKinds.NG;

                    string errorId = "BSC01001";
                    CDtMessageBoxResultData resultData =
                                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_ownerWindow,
                                    CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015", new string[] { errorId }));
                }
            }
            catch (CDtRibbonCustomizeException ex)
            {
                // Ribbon customize errors are reported with their module ID plus "00003". For
                // example, a module ID of "ABC" gives "ABC00003", shown through MG_SIE_0014.
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtImportResultKinds.NG;

                string errorId = ex._ModuleId + "00003";
                CDtMessageBoxResultData resultData =
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_ownerWindow,
                                CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0014", new string[] { errorId }));
            }
            catch (CDtToolBarCustomizeException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtImportResultKinds.NG;

                // Toolbar customize errors use the same message as ribbon errors but the suffix
                // "00001".
                string errorId = ex._ModuleId + "00001";
                CDtMessageBoxResultData resultData =
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_ownerWindow,
                                CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0014", new string[] { errorId }));
            }
            catch (Exception ex)
            {
                // Catches every other failure, including the bare Exception that importQATSettings
                // throws when either toolbar list could not be loaded.
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtImportResultKinds.NG;

                string errorId = "BSC01001";
                CDtMessageBoxResultData resultData =
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_ownerWindow,
                                CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015", new string[] { errorId }));
            }
            finally
            {
                // Runs in finally, so the final result is logged on every path, including after a
                // caught exception.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", new object[] { result });
            }

            return result;
        }
        #endregion
        #region private

        /// <summary>
        /// Imports the ribbon settings.
        /// </summary>
        /// <param name="i_defaultSettingPath">Default setting path</param>
        /// <param name="i_userSettingPath">User setting path</param>
        /// <returns>Import result</returns>
        private CDtImportResult importRibbonSettings(string i_defaultSettingPath, string i_userSettingPath)
        {
            #region Load ribbon settings
            // Stays OK unless a check, the user confirmation or the save fails. On success it is
            // replaced by the result of importOutputBar.Update.
            CDtImportResult result = new CDtImportResult();
            result.Result = DtImportResultKinds.OK;

            // The imported ribbon is always read from CustomizeTabList.xml directly inside the
            // work folder.
            string path = this.m_workFolderPath + Path.DirectorySeparatorChar.ToString() + "CustomizeTabList.xml";
            CDtRibbonCustomizeRibbonInfo importRibbonInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(path, false);
            CDtRibbonCustomizeRibbonInfo baseRibbonInfo = null;
            CDtImportOutputBar importOutputBar = new CDtImportOutputBar();
            CDtImportResultExForOutputBar importResultExForOutputBar = null;

            // Load the user settings, falling back to the defaults
            if (File.Exists(i_userSettingPath))
            {
                try
                {
                    baseRibbonInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(i_userSettingPath, true);
                }
                catch
                {
                    // Any failure while reading the user file silently falls back to the defaults.
                    // A failure reading the defaults is not caught here and reaches
                    // ImportUserData.
                    baseRibbonInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(i_defaultSettingPath, false);
                }
            }
            else
            {
                baseRibbonInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(i_defaultSettingPath, false);
            }
            #endregion

            #region Select tabs
            List<CDtRibbonCustomizeTabInfo> checkRibbonInfo = new List<CDtRibbonCustomizeTabInfo>();
            List<String> deleteTabNameList = new List<String>();

            // Collect the output buttons used in the imported ribbon
            List<string> outputButtonList = getOutputBarList(importRibbonInfo);
            // Output buttons from every imported tab are checked before any tab is selected. NG
            // returns at once, with no file written and Update never called.
            importResultExForOutputBar = importOutputBar.Check(outputButtonList, this.m_workFolderPath, this.m_ownerWindow);
            if (importResultExForOutputBar.Result == DtImportResultKinds.NG)
            {
                result.Result = DtImportResultKinds.NG;
                return result;
            }

            // Tabs are selected in import order. This order later decides their position when they
            // are appended and their key tip numbers.
            foreach (var check in importRibbonInfo.Tabs)
            {
                // Standard (non-customized) tabs are always imported. They are never compared
                // against the base.
                if (!check.IsCustomize)
                {
                    checkRibbonInfo.Add(check);
                    // Only tab IDs that getTabName knows produce a name. Unknown IDs, or a
                    // glossary key that is not found, add nothing to the confirmation list, and
                    // the tab is still imported.
                    string tabName = getTabName(check.ID);
                    if (!string.IsNullOrEmpty(tabName))
                    {
                        deleteTabNameList.Add(tabName);
                    }
                }
                else if (!checkImportUnnecessaryTab(check, baseRibbonInfo, importOutputBar))
                {
                    // A customized tab is imported unless the base already has a tab equal to it
                    // down to every group and control.
                    checkRibbonInfo.Add(check);
                }
            }

            // Confirm replacing the standard tabs
            if (0 < deleteTabNameList.Count)
            {
                // Names are joined as "[A], [B]". For example, two names "Home" and "Fax" produce
                // "[Home], [Fax]".
                string tabNames = string.Empty;
                for (int i = 0; i < deleteTabNameList.Count; i++)
                {
                    string separator = string.Empty;
                    if (i > 0)
                    {
                        separator = ", ";
                    }
                    tabNames = tabNames + separator + "[" + deleteTabNameList[i] + "]";
                }
                CDtMessageBoxResultData resultMessageData =
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_ownerWindow,
                                CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0031", new string[] { tabNames }));
                // Declining replacement of the standard tabs aborts the whole import as NG.
                // Nothing has been merged or saved at that point.
                if (DtMessageResult.No.Equals(resultMessageData.MessageResult))
                {
                    result.Result = DtImportResultKinds.NG;
                    return result;
                }
            }

            // Replace the output button IDs
            updateOutputBarId(checkRibbonInfo, importResultExForOutputBar);
            #endregion

            #region Merge
            // When the versions differ and anything is being added, the base version is reset to
            // "0.0.0". If no tab is selected, the base version is kept.
            if (!importRibbonInfo.Version.Equals(baseRibbonInfo.Version))
            {
                if (0 < checkRibbonInfo.Count)
                {
                    baseRibbonInfo.Version = "0.0.0";
                }
            }
            // Key tips are recomputed after merging, so appended customized tabs get numbered
            // after the existing ones.
            mergeRibbonInfo(baseRibbonInfo, checkRibbonInfo);
            updateRibbonTabKeyTip(baseRibbonInfo);
            #endregion

            #region Save user settings
            try
            {
                // Writes the merged ribbon to the user path. The default path is passed along with
                // it.
                CDtRibbonCustomizeXmlDocument.SaveUserCustomizeRibbonTabListXmlDocument(i_userSettingPath, i_defaultSettingPath, baseRibbonInfo);
            }
            catch (CDtRibbonCustomizeException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtImportResultKinds.NG;

                // A save failure is reported as BSC01002 and returns NG before the output buttons
                // are updated.
                string errorId = "BSC01002";
                CDtMessageBoxResultData resultData =
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_ownerWindow,
                                CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015", new string[] { errorId }));
                return result;
            }
            #endregion

            // Update the output button settings
            result = importOutputBar.Update(importResultExForOutputBar, this.m_ownerWindow);
            // This is the result of importOutputBar.Update, which runs only after the ribbon file
            // has been saved.
            return result;
        }

        /// <summary>
        /// Updates the key tips of the customized tabs.
        /// </summary>
        /// <param name="i_ribbonInfo">Ribbon settings</param>
        private static void updateRibbonTabKeyTip(CDtRibbonCustomizeRibbonInfo i_ribbonInfo)
        {
            // Customized tabs are numbered in their ribbon order, and other tabs keep their key
            // tips. Tabs 1–9 get "Y1"–"Y9", tabs 10–18 get "YY1"–"YY9", and tabs 19–44 get
            // "YYA"–"YYZ". From the 45th on, the key tip is empty.
            const int keyTipCharMax = 9;
            const int keyTipCharBaseCount = 26;

            int customizeTabCount = 0;
            foreach (CDtRibbonCustomizeTabInfo tab in i_ribbonInfo.Tabs)
            {
                if (tab.IsCustomize)
                {
                    string keyTip = null;
                    customizeTabCount++;

                    if (1 <= customizeTabCount && customizeTabCount < keyTipCharMax + 1)
                    {
                        const string keyTipPrefixSign = "Y";

                        keyTip = string.Format(CultureInfo.CurrentCulture, "{0}{1}", keyTipPrefixSign, customizeTabCount);
                    }
                    else if (keyTipCharMax + 1 <= customizeTabCount && customizeTabCount < (keyTipCharMax * 2) + 1)
                    {
                        const string keyTipPrefixOtherSign = "YY";

                        // Subtracting 9 restarts the digits. For example, the 12th customized tab
                        // gets "YY3".
                        keyTip = string.Format(CultureInfo.CurrentCulture, "{0}{1}", keyTipPrefixOtherSign, customizeTabCount - keyTipCharMax);
                    }
                    else if ((keyTipCharMax * 2) + 1 <= customizeTabCount && customizeTabCount < (keyTipCharMax * 2) + 1 + keyTipCharBaseCount)
                    {
                        const string keyTipPrefixOtherSign = "YY";

                        // Counts 19 to 44 map to offsets 0 to 25. For example, the 19th tab gives
                        // 19 − 1 − 18 = 0, which is 'A', and the 44th gives 25, which is 'Z'.
                        char keyTipChar = (char)('A' + (customizeTabCount - 1 - keyTipCharMax - keyTipCharMax));
                        keyTip = string.Format(CultureInfo.CurrentCulture, "{0}{1}", keyTipPrefixOtherSign, keyTipChar);
                    }
                    if (keyTip != null)
                    {
                        tab.KeyTip = keyTip;
                    }
                    else
                    {
                        // Tabs beyond the 44th customized tab have any earlier key tip cleared
                        // rather than kept.
                        tab.KeyTip = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Merges the tabs into the ribbon settings.
        /// </summary>
        /// <param name="i_baseRibbonInfo">Base ribbon settings</param>
        /// <param name="i_addTabInfoList">Tabs to add</param>
        private static void mergeRibbonInfo(CDtRibbonCustomizeRibbonInfo i_baseRibbonInfo, List<CDtRibbonCustomizeTabInfo> i_addTabInfoList)
        {
            // The two lists hold matching positions pair by pair: baseTabIndex[k] in the base
            // ribbon corresponds to addTabIndex[k] in the add list.
            List<int> baseTabIndex = new List<int>();
            List<int> addTabIndex = new List<int>();

            // Tabs with the same non-GUID ID are replaced
            for (int baseTabCount = 0; baseTabCount < i_baseRibbonInfo.Tabs.Count; baseTabCount++)
            {
                for (int addTabCount = 0; addTabCount < i_addTabInfoList.Count; addTabCount++)
                {
                    // Only tabs with non-GUID IDs, such as standard tab keys, are replaced in
                    // place. Tabs with GUID IDs never match here and are appended further down.
                    if (!checkGuid(i_baseRibbonInfo.Tabs[baseTabCount].ID) && i_baseRibbonInfo.Tabs[baseTabCount].ID.Equals(i_addTabInfoList[addTabCount].ID))
                    {
                        baseTabIndex.Add(baseTabCount);
                        addTabIndex.Add(addTabCount);
                    }
                }
            }

            for (int tabCount = 0; tabCount < baseTabIndex.Count; tabCount++)
            {
                int deleteTabIndex = baseTabIndex[tabCount];
                // Removing and then inserting at the same index keeps the replaced tab in its
                // original position. For example, in base [Home, Fax, X], an imported Fax replaces
                // index 1.
                i_baseRibbonInfo.Tabs.RemoveAt(deleteTabIndex);

                foreach (CDtRibbonCustomizeGroupInfo group in i_addTabInfoList[addTabIndex[tabCount]].Groups)
                {
                    if (checkGuid(group.ID))
                    {
                        // Group GUIDs in a replacing tab are regenerated so they cannot repeat IDs
                        // already in the base. Non-GUID group IDs are kept.
                        group.ID = Guid.NewGuid().ToString();
                    }
                }

                i_addTabInfoList[addTabIndex[tabCount]].ParentRibbon = i_baseRibbonInfo;
                i_addTabInfoList[addTabIndex[tabCount]].IsVisible = true;
                i_baseRibbonInfo.Tabs.Insert(deleteTabIndex, i_addTabInfoList[addTabIndex[tabCount]]);
            }

            // Sorting and then removing from the highest index down keeps the lower indexes valid
            // while the matched tabs are taken out of the add list.
            addTabIndex.Sort();

            for (int tabCount = addTabIndex.Count - 1; -1 < tabCount; tabCount--)
            {
                i_addTabInfoList.RemoveAt(addTabIndex[tabCount]);
            }

            // Remaining tabs are appended with new IDs
            foreach (CDtRibbonCustomizeTabInfo tab in i_addTabInfoList)
            {
                // Only GUID tab IDs are regenerated. A non-GUID ID that matched no base tab is
                // appended with its ID unchanged.
                if (checkGuid(tab.ID))
                {
                    tab.ID = Guid.NewGuid().ToString();
                }

                foreach (CDtRibbonCustomizeGroupInfo group in tab.Groups)
                {
                    if (checkGuid(group.ID))
                    {
                        group.ID = Guid.NewGuid().ToString();
                    }
                }

                // Every merged tab is re-parented to the base ribbon and made visible, whatever
                // its imported visibility.
                tab.ParentRibbon = i_baseRibbonInfo;
                tab.IsVisible = true;
                i_baseRibbonInfo.Tabs.Add(tab);
            }
        }

        /// <summary>
        /// Updates the output button IDs.
        /// </summary>
        /// <param name="i_addTabInfoList">Tabs to add</param>
        /// <param name="i_importResultExForOutputBar">Output button import result</param>
        private static void updateOutputBarId(List<CDtRibbonCustomizeTabInfo> i_addTabInfoList, CDtImportResultExForOutputBar i_importResultExForOutputBar)
        {
            // Only selected tabs are rewritten. Each output-button-shaped control ID is swapped
            // for the ID that the Check result maps it to.
            foreach (CDtRibbonCustomizeTabInfo tabInfo in i_addTabInfoList)
            {
                foreach (CDtRibbonCustomizeGroupInfo groupInfo in tabInfo.Groups)
                {
                    foreach (CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
                    {
                        if (checkOutputButton(controlInfo.ID))
                        {
                            // The mapping comes from the Check result computed on the list built
                            // by getOutputBarList. Every ID that reaches this line passed
                            // checkOutputButton, so it was collected there.
                            string id = i_importResultExForOutputBar.GetId(controlInfo.ID);
                            controlInfo.ID = id;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the output button list of the imported ribbon.
        /// </summary>
        /// <param name="i_importRibbonInfo">Imported ribbon settings</param>
        /// <returns>Output button list</returns>
        private static List<string> getOutputBarList(CDtRibbonCustomizeRibbonInfo i_importRibbonInfo)
        {
            // Scans every imported tab, including tabs later skipped as unnecessary. The result
            // therefore covers all output buttons in the import file.
            List<string> outputBarList = new List<string>();
            foreach (CDtRibbonCustomizeTabInfo tabInfo in i_importRibbonInfo.Tabs)
            {
                foreach (CDtRibbonCustomizeGroupInfo groupInfo in tabInfo.Groups)
                {
                    foreach (CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
                    {
                        // Dynamic controls are collected even when their ID is not
                        // output-button-shaped. However, updateOutputBarId rewrites only the
                        // output-button-shaped IDs.
                        if (controlInfo.IsDynamic || checkOutputButton(controlInfo.ID))
                        {
                            // Duplicates are dropped, keeping each ID once in first-seen order.
                            if (!outputBarList.Contains(controlInfo.ID))
                            {
                                outputBarList.Add(controlInfo.ID);
                            }
                        }
                    }
                }
            }
            return outputBarList;
        }

        /// <summary>
        /// Gets the name of a standard tab.
        /// </summary>
        /// <param name="i_id">Tab ID</param>
        /// <returns>Tab name</returns>
        private string getTabName(string i_id)
        {
            // Returns a localized name only for the standard tab IDs of the current setting ID.
            // Anything else returns empty, so it needs no confirmation.
            string tabName = string.Empty;
            if (this.m_settingID.Equals("BrowserRibbon"))
            {
                if (i_id.Equals("RibbonHomeTabKey"))
                {
                    tabName = (string)Application.Current.TryFindResource("GL_RTB_2000_0000");
                }
                else if (i_id.Equals("RibbonFaxTabKey"))
                {
                    tabName = (string)Application.Current.TryFindResource("GL_RTB_2000_0011");
                }
                else if (i_id.Equals("RibbonPrintDocumentTabKey"))
                {
                    tabName = (string)Application.Current.TryFindResource("GL_RTB_2000_0012");
                }
            }
            else if (this.m_settingID.Equals("EditorRibbon"))
            {
                if (i_id.Equals("BinderRibbonTab"))
                {
                    tabName = (string)Application.Current.TryFindResource("GL_ITE_0002_0004");
                }
                else if (i_id.Equals("BinderExtraPrintRibbonTab"))
                {
                    tabName = (string)Application.Current.TryFindResource("GL_ITE_0002_0005");
                }
                else if (i_id.Equals("AnnotationRibbonTab"))
                {
                    tabName = (string)Application.Current.TryFindResource("GL_ITE_0002_0006");
                }
                else if (i_id.Equals("ToolRibbonTab"))
                {
                    tabName = (string)Application.Current.TryFindResource("GL_ITE_0002_0007");
                }
                else if (i_id.Equals("ScanRibbonTab"))
                {
                    tabName = (string)Application.Current.TryFindResource("GL_ITE_0002_0025");
                }
            }

            return tabName;
        }

        /// <summary>
        /// Checks whether an imported tab already exists in the base settings.
        /// </summary>
        /// <param name="i_importTabInfo">Imported tab</param>
        /// <param name="i_importBaseRibbonInfo">Base ribbon settings</param>
        /// <param name="i_importOutputBar">Output button import</param>
        /// <returns>true: not needed</returns>
        private static bool checkImportUnnecessaryTab(CDtRibbonCustomizeTabInfo i_importTabInfo, CDtRibbonCustomizeRibbonInfo i_importBaseRibbonInfo, CDtImportOutputBar i_importOutputBar)
        {
            // Stops at the first base tab whose groups and controls fully match. That tab's result
            // is returned as true.
            bool isUnnecessaryTab = false;

            foreach (var tab in i_importBaseRibbonInfo.Tabs)
            {
                // A base tab is a candidate if both IDs are non-GUID and equal, or if both labels
                // are present and equal. Tabs with GUID IDs are given new GUIDs when merged, so
                // they can only be matched by label.
                if ((!checkGuid(i_importTabInfo.ID)
                        && !checkGuid(tab.ID)
                        && i_importTabInfo.ID.Equals(tab.ID))
                    || (i_importTabInfo.Label != null && tab.Label != null && i_importTabInfo.Label.Equals(tab.Label)))
                {
                    // A candidate whose Mode differs is never treated as the same tab, even with
                    // the same ID or label.
                    if (i_importTabInfo.Mode.Equals(tab.Mode))
                    {
                        isUnnecessaryTab = checkImportUnnecessaryGroups(i_importTabInfo, tab, i_importOutputBar);
                        if (isUnnecessaryTab)
                        {
                            return isUnnecessaryTab;
                        }
                    }
                }
            }
            return isUnnecessaryTab;
        }

        /// <summary>
        /// Checks whether the groups of an imported tab match the base tab.
        /// </summary>
        /// <param name="i_importTabInfo">Imported tab</param>
        /// <param name="i_baseTab">Base tab</param>
        /// <param name="i_importOutputBar">Output button import</param>
        /// <returns>true: not needed</returns>
        private static bool checkImportUnnecessaryGroups(CDtRibbonCustomizeTabInfo i_importTabInfo, CDtRibbonCustomizeTabInfo i_baseTab, CDtImportOutputBar i_importOutputBar)
        {
            // True only when both tabs have the same number of groups and every group pair,
            // compared by position, matches.
            bool isUnnecessaryGroups = false;

            if (i_importTabInfo.Groups.Count != i_baseTab.Groups.Count)
            {
                isUnnecessaryGroups = false;
            }
            else if (i_importTabInfo.Groups.Count == 0)
            {
                // Two tabs with no groups at all count as identical.
                isUnnecessaryGroups = true;
            }
            else
            {
                for (int i = 0; i < i_importTabInfo.Groups.Count; i++)
                {
                    var importGroup = i_importTabInfo.Groups[i];
                    var baseGroup = i_baseTab.Groups[i];

                    // A pair fails if neither the IDs match nor both labels are present and equal.
                    // It also fails if IsAddDefaultGroup or the control count differs.
                    if ((!importGroup.ID.Equals(baseGroup.ID)
                        && (importGroup.Label == null || baseGroup.Label == null || !importGroup.Label.Equals(baseGroup.Label)))
                        || (importGroup.IsAddDefaultGroup != baseGroup.IsAddDefaultGroup
                            || importGroup.Controls.Count != baseGroup.Controls.Count))
                    {
                        isUnnecessaryGroups = false;
                        break;
                    }

                    // The controls of each group pair must match as well. The loop keeps going
                    // only while every pair so far is equal.
                    isUnnecessaryGroups = checkImportUnnecessaryControls(importGroup, baseGroup, i_importOutputBar);
                    // Stops at the first mismatch, or after the last group. Either way the value
                    // from the last comparison is returned.
                    if (!isUnnecessaryGroups
                            || i == (i_importTabInfo.Groups.Count - 1))
                    {
                        break;
                    }
                }
            }
            return isUnnecessaryGroups;
        }

        /// <summary>
        /// Checks whether the controls of an imported group match the base group.
        /// </summary>
        /// <param name="i_importGroupInfo">Imported group</param>
        /// <param name="i_baseGroupInfo">Base group</param>
        /// <param name="i_importOutputBar">Output button import</param>
        /// <returns>true: not needed</returns>
        private static bool checkImportUnnecessaryControls(CDtRibbonCustomizeGroupInfo i_importGroupInfo, CDtRibbonCustomizeGroupInfo i_baseGroupInfo, CDtImportOutputBar i_importOutputBar)
        {
            // True only if both groups have the same number of controls and every control pair,
            // compared by position, is equal.
            bool isUnnecessaryControls = false;

            if (i_importGroupInfo.Controls.Count != i_baseGroupInfo.Controls.Count)
            {
                isUnnecessaryControls = false;
            }
            else if (i_importGroupInfo.Controls.Count == 0)
            {
                // Two groups with no controls count as identical.
                isUnnecessaryControls = true;
            }
            else
            {
                for (int i = 0; i < i_importGroupInfo.Controls.Count; i++)
                {
                    // Ordinary controls must have equal IDs. Output buttons are instead compared
                    // by EqualsOutputButton, since their IDs can differ between the import and the
                    // base while their settings are the same.
                    var importControlInfo = i_importGroupInfo.Controls[i];
                    var baseControlInfo = i_baseGroupInfo.Controls[i];

                    // Output buttons are compared by their settings, other controls by ID
                    if ((checkOutputButton(importControlInfo.ID) || !importControlInfo.ID.Equals(baseControlInfo.ID))
                        && (!checkOutputButton(importControlInfo.ID) || !i_importOutputBar.EqualsOutputButton(importControlInfo.ID, baseControlInfo.ID)))
                    {
                        // Breaking leaves the result false, so one differing control makes the
                        // whole group differ.
                        break;
                    }
                    // Set only after the final pair has passed, meaning every pair matched.
                    if (i == (i_importGroupInfo.Controls.Count - 1))
                    {
                        isUnnecessaryControls = true;
                    }
                }
            }

            return isUnnecessaryControls;
        }

        /// <summary>
        /// Checks whether the ID is a GUID.
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>true: GUID</returns>
        private static bool checkGuid(string id)
        {
            // Returns false for null or any non-GUID text, such as "RibbonHomeTabKey".
            Guid tempGuid = default(Guid);
            return Guid.TryParse(id, out tempGuid);
        }

        /// <summary>
        /// Checks whether the ID is an output button ID.
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>true: output button ID</returns>
        private static bool checkOutputButton(string id)
        {
            // Output button IDs are either GUIDs or whole numbers from 0 to 999999999. For
            // example, "123" is true, while "-1" and "RibbonHomeTabKey" are false.
            bool result = false;

            Guid tempGuid = default(Guid);
            result = Guid.TryParse(id, out tempGuid);

            int tempInt;
            // int.TryParse fails for numbers above int.MaxValue, and the range check then excludes
            // negatives.
            if (!result && int.TryParse(id, out tempInt) && (0 <= tempInt && tempInt <= 999999999))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Gets the default quick access toolbar list.
        /// </summary>
        /// <param name="i_defaultSettingPath">Default setting path</param>
        /// <returns>Quick access toolbar list</returns>
        private Collection<string> getDefaultQATList(string i_defaultSettingPath)
        {
            // Builds the base list from defaults when no usable user file exists. The list shape
            // depends on the setting ID.
            Collection<string> baseQATList = null;

            if (this.m_settingID.Equals("BrowserQAT"))
            {
                // Browser defaults are loaded into the shared CDtUserSettings state, and the base
                // list is that state's toolbar list rather than a separate copy made here.
                CDtUserSettings.LoadToolBarDefaultSettingToUserSetting(i_defaultSettingPath);
                baseQATList = CDtUserSettings.ToolBarXmlDocument.UserCustomizeToolBarList;
            }
            else
            {
                // Editor defaults are read straight from the default file.
                baseQATList = CDtQuickAccessToolBarManager.GetImportBaseQATList(i_defaultSettingPath);
            }

            return baseQATList;
        }

        /// <summary>
        /// Imports the quick access toolbar settings.
        /// </summary>
        /// <param name="i_defaultSettingPath">Default setting path</param>
        /// <param name="i_userSettingPath">User setting path</param>
        /// <returns>Import result</returns>
        private CDtImportResult importQATSettings(string i_defaultSettingPath, string i_userSettingPath)
        {
            // Stays OK unless the output button check fails. On success it is replaced by
            // importOutputBar.Update. If either list is missing, an exception is thrown instead.
            CDtImportResult result = new CDtImportResult();
            result.Result = DtImportResultKinds.OK;

            CDtImportOutputBar importOutputBar = new CDtImportOutputBar();
            // Records whether a usable user file exists. It is cleared if the file fails to load,
            // and it later chooses how the merge is saved.
            bool isExistFile = File.Exists(i_userSettingPath);

            // The imported toolbar is always read from ToolBarList.xml directly inside the work
            // folder.
            string path = this.m_workFolderPath + Path.DirectorySeparatorChar + "ToolBarList.xml";
            Collection<string> importQATList = CDtQuickAccessToolBarManager.GetImportQATList(path);

            Collection<string> baseQATList = null;
            List<string> checkQATList = null;
            List<string> checkOutputBarQATList = new List<string>();
            CDtImportResultExForOutputBar importResultExForOutputBar = null;

            // Load the user settings, falling back to the defaults
            if (isExistFile)
            {
                try
                {
                    baseQATList = CDtQuickAccessToolBarManager.GetImportBaseQATList(i_userSettingPath);
                }
                catch
                {
                    // An unreadable user file is treated as absent, so the save below rebuilds
                    // from defaults rather than from the broken file.
                    isExistFile = false;
                    baseQATList = this.getDefaultQATList(i_defaultSettingPath);
                }
            }
            else
            {
                baseQATList = this.getDefaultQATList(i_defaultSettingPath);
            }

            // Both lists are required. Otherwise the import ends with the exception thrown below.
            if (importQATList != null && baseQATList != null)
            {
                // Collect the items that are not yet in the base list
                checkQATList = new List<string>();
                // Output buttons are always collected for checking. Separators are dropped. Other
                // items are kept only when the base list has no equal string.
                foreach (string item in importQATList)
                {
                    if (checkOutputButton(item))
                    {
                        checkOutputBarQATList.Add(item);
                        checkQATList.Add(item);
                    }
                    else if (!item.Equals("SEPARATOR_ID"))
                    {
                        // Ordinary items are matched by exact string equality against every base
                        // item.
                        bool equals = false;
                        foreach (string baseItem in baseQATList)
                        {
                            if (item.Equals(baseItem))
                            {
                                equals = true;
                                break;
                            }
                        }
                        if (!equals)
                        {
                            checkQATList.Add(item);
                        }
                    }
                }

                // Only output buttons are passed to Check. NG returns before any list is changed
                // or saved.
                importResultExForOutputBar = importOutputBar.Check(checkOutputBarQATList, this.m_workFolderPath, this.m_ownerWindow);
                if (importResultExForOutputBar.Result == DtImportResultKinds.NG)
                {
                    result.Result = DtImportResultKinds.NG;
                    return result;
                }

                // An imported output button whose settings equal any base item is removed from the
                // items to add. Remove drops only its first occurrence.
                foreach (string importQATItem in checkOutputBarQATList)
                {
                    foreach (string baseQATItem in baseQATList)
                    {
                        if (importOutputBar.EqualsOutputButton(importQATItem, baseQATItem))
                        {
                            checkQATList.Remove(importQATItem);
                            break;
                        }
                    }
                }

                // Collects the surviving output buttons so their IDs can be replaced without
                // changing checkQATList while iterating over it.
                List<string> outputButtonList = new List<string>();
                foreach (string checkItem in checkQATList)
                {
                    if (checkOutputButton(checkItem))
                    {
                        outputButtonList.Add(checkItem);
                    }
                }

                // Replace the output button IDs
                foreach (string outputButtonItem in outputButtonList)
                {
                    string id = importResultExForOutputBar.GetId(outputButtonItem);
                    // IndexOf finds the first occurrence, so each listed button's first remaining
                    // entry gets the mapped ID.
                    int index = checkQATList.IndexOf(outputButtonItem);
                    checkQATList[index] = id;
                }

                // New items are appended after the existing base items, in import order.
                foreach (string item in checkQATList)
                {
                    baseQATList.Add(item);
                }

                // Save the merged quick access toolbar settings
                if (this.m_settingID.Equals("BrowserQAT") && !isExistFile)
                {
                    // A browser import without a usable user file saves using a freshly loaded
                    // default document. Every other case saves through the overload that receives
                    // the default path and isExistFile.
                    XmlDocument xmlDocument = CDtUserSettings.LoadToolBarDefaultSettingToUserSetting(i_defaultSettingPath) as XmlDocument;
                    CDtQuickAccessToolBarManager.SaveMergeQATSetting(baseQATList, i_userSettingPath, (IXPathNavigable)xmlDocument);
                }
                else
                {
                    CDtQuickAccessToolBarManager.SaveMergeQATSetting(baseQATList, i_defaultSettingPath, i_userSettingPath, isExistFile);
                }

                // Update the output button settings
                result = importOutputBar.Update(importResultExForOutputBar, this.m_ownerWindow);
                // Update runs only after the merged toolbar has been saved, and its result is
                // returned.
                return result;
            }
            else
            {
                // Thrown when a toolbar list could not be loaded. ImportUserData catches it and
                // reports NG with BSC01001.
                throw new Exception();
            }
        }

        #endregion
    }
}
