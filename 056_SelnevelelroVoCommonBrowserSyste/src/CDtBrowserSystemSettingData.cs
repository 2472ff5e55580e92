/*
 * Keeps two XML setting documents in memory, the system setting list and the preview non-display
 * extension list, and lets callers read or change one setting at a time by enum value and then
 * save a whole document. Read, SetNode and Write pick the document by its exact file name and pass
 * the call to a private reader, updater or saver for that document. Each document is loaded on its
 * first Read or SetNode, from a default file when the user file is missing, and then stays cached,
 * so SetNode changes live only in memory until Write saves them to the user path. Every load and
 * save runs while holding a machine-wide named mutex, which is taken just before the file access
 * and released in a finally block. Dispose closes the mutex handle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// BrowserSystemSetting User Setting
    /// </summary>
    internal class CDtBrowserSystemSettingData : IDtBrowserSystemSettingData, IDisposable
    {
        /// <summary>
        /// SystemSetting file name
        /// </summary>
        private const string SYSTEMSETTINGXMLFILENAME = "SystemSetting.xml";
        /// <summary>
        /// PreviewNonDisplayExtensionList file name
        /// </summary>
        private const string PREVIEWNONDISPLAYEXTLISTXMLFILENAME = "PreviewNonDisplayExtensionList.xml";
        /// <summary>
        /// PreviewNonDisplayExtensionList.XmlNode[PreviewNonDisplayExtenisons]
        /// </summary>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_PREVIEWNONDSIPLAYEXT = "PreviewNonDisplayExtenisons";
        /// <summary>
        /// PreviewNonDisplayExtensionList.XmlNode[UsePreviewNonDisplayExtensions]
        /// </summary>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_USEPREVIEWNONDISPLAYEXT = "UsePreviewNonDisplayExtensions";
        /// <summary>
        /// PreviewNonDisplayExtensionList.XmlNode[ItemList]
        /// </summary>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_ITEMLIST = "ItemList";
        /// <summary>
        /// PreviewNonDisplayExtensionList.XmlNode[Item]
        /// </summary>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_ITEM = "Item";
        /// <summary>
        /// PreviewNonDisplayExtensionList.XmlAttribute[extension]
        /// </summary>
        private const string PREVIEW_NON_DISPLAY_XMLATTRIBUTE_EXTENSION = "extension";

        /// <summary>
        /// Define UserBrowser access right of mutex name.
        /// </summary>
        private const string USERBROWSER_MUTEX_NAME = "elroVo_SystemSettingXmlMutex";

       
        /// <summary>
        /// SystemSetting Data
        /// </summary>
        private XmlDocument m_systemSettingDataFile;

        /// <summary>
        /// PreviewNonDisplayExtensionList Data
        /// </summary>
        private XmlDocument m_previewNonDisplayDataFile;

        /// <summary>
        /// Access Right's Mutex
        /// </summary>
        private Mutex m_browserSystemSettingDataAccessMutex;

        /// <summary>
        /// SystemSetting Data File Open Success
        /// </summary>
        private bool m_isSuccessReadSystemSettingFile;

        /// <summary>
        /// PreviewNonDisplayExtensionList Data File Open Success
        /// </summary>
        private bool m_isSuccessReadPreviewNonDisplayFile;

        /// <summary>
        /// Dispose flag
        /// </summary>
        private bool m_disposed;

        #region Method

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtBrowserSystemSettingData()
        {
            // Leaving both documents null is what makes the first Read or SetNode for each file
            // load it from disk; nothing is loaded at construction.
            m_systemSettingDataFile = null;
            m_previewNonDisplayDataFile = null;
        }

        #endregion

        #region IDtBrowserSystemSettingData public method

        /// <summary>
        /// Read the value in the element specified in the information that file read.
        /// </summary>
        /// <param name="i_tagInquiry">Enumeration of contents to be retrieved of 
        /// browser setting</param>
        /// <param name="i_fileName">File name to read</param>
        /// <returns>Value of element</returns>
        public string Read(BrowserSettingData i_tagInquiry, string i_fileName)
        {
            string wReadData = null;

            // File names are compared exactly and case-sensitively, so a name such as
            // "systemsetting.xml" matches neither branch and Read returns null.
            if (SYSTEMSETTINGXMLFILENAME.Equals(i_fileName))
            {
                wReadData = readSystemSetting(i_tagInquiry);
            }
            else if (PREVIEWNONDISPLAYEXTLISTXMLFILENAME.Equals(i_fileName))
            {
                wReadData = readPreviewNonDisplay(i_tagInquiry);
            }

            return wReadData;
        }


        /// <summary>
        /// Create the new file.
        /// </summary>
        /// <param name="i_fileName">File name to write</param>
        /// <returns>Write Result true:Success false:Fail</returns>
        public bool Write(string i_fileName)
        {
            bool wResult = false;

            // Write saves the cached document as it stands and never reloads it, so what reaches
            // disk is the loaded content plus every SetNode change made since; an unknown file
            // name returns false without touching any file.
            if (SYSTEMSETTINGXMLFILENAME.Equals(i_fileName))
            {
                wResult = writeSystemSetting();
            }
            else if (PREVIEWNONDISPLAYEXTLISTXMLFILENAME.Equals(i_fileName))
            {
                wResult = writePreviewNonDisplay();
            }

            return wResult;
        }

        /// <summary>
        /// Update the existing file. Temporarily store the update.
        /// </summary>
        /// <param name="i_tagInquiry">Enumeration of setting name of the update</param>
        /// <param name="i_writeData">Writing contents</param>
        /// <param name="i_fileName">File name to write</param>
        public void SetNode(BrowserSettingData i_tagInquiry, String i_writeData, string i_fileName)
        {
            // Only the in-memory document changes here; a following Write call for the same file
            // name is needed to persist it. An unknown file name does nothing.
            if (SYSTEMSETTINGXMLFILENAME.Equals(i_fileName))
            {
                this.setNodeSystemSetting(i_tagInquiry, i_writeData);
            }

            if (PREVIEWNONDISPLAYEXTLISTXMLFILENAME.Equals(i_fileName))
            {
                this.setNodePreviewNonDisplay(i_tagInquiry, i_writeData);
            }
        }


        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Release to instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);   //managed Release
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion

        #region Private Method

        #region Read

        /// <summary>
        /// Read the value in the element specified in the SystemSetting.xml.
        /// </summary>
        /// <param name="i_tagInquiry">Enumeration of contents to be retrieved of 
        /// browser setting</param>
        /// <returns>Value of element</returns>
        private string readSystemSetting(BrowserSettingData i_tagInquiry)
        {
            string wReadData = null;

            // The load runs only while the field is null, so later calls see the cached document
            // even if another process has since changed the file on disk.
            if (null == m_systemSettingDataFile)
            {
                getBrowserSettingData();
            }

            // Xml file check
            if (false == m_isSuccessReadSystemSettingFile)
            {
                // A failed load leaves the flag false, and because the load already assigned a new
                // XmlDocument to the field, later calls do not retry and keep returning null here.
                return null;
            }

            // Each child of the root is expected to carry a "property" attribute naming the
            // setting and a "value" attribute holding it as text.
            XmlElement wElement = m_systemSettingDataFile.DocumentElement;
            //Retrieve the value as a string defined for acquisition of contents from enumeration.
            String wDategoryName = getSystemSettingNodeName(i_tagInquiry);

            // retrieve node
            foreach (XmlNode wNode in wElement.ChildNodes)
            {
                // The first child whose property text equals the mapped name wins; later
                // duplicates are never read.
                if (wNode.Attributes.GetNamedItem("property").Value.Equals(wDategoryName))
                {
                    wReadData = wNode.Attributes.GetNamedItem("value").Value;
                    break;
                }
            }

            // Stays null when no child matches, for example for an enum value that
            // getSystemSettingNodeName maps to an empty string and no child has an empty property.
            return wReadData;
        }
        /// <summary>
        /// Read the value in the element specified in the PreviewNonDisplayExtensionList.xml.
        /// </summary>
        /// <param name="i_tagInquiry">Enumeration of contents to be retrieved of 
        /// browser setting</param>
        /// <returns>Value of element</returns>
        private string readPreviewNonDisplay(BrowserSettingData i_tagInquiry)
        {
            string wReadData = null;

            if (null == m_previewNonDisplayDataFile)
            {
                // Same lazy, one-time load as for the system setting document, using the preview
                // list's own document and success flag.
                getPreviewNonDisplayData();
            }

            // Xml file check
            if (false == m_isSuccessReadPreviewNonDisplayFile)
            {
                return null;
            }

            XmlNode wNode = m_previewNonDisplayDataFile.DocumentElement;
            // Only the first matching child is used below, for the on/off flag.
            XmlNodeList wNodeList = wNode.SelectNodes(CDtBrowserSystemSettingData.PREVIEW_NON_DISPLAY_XMLNODE_USEPREVIEWNONDISPLAYEXT);

            // Only these two enum values are answered from this file; any other value falls
            // through and returns null.
            if (i_tagInquiry.Equals(BrowserSettingData.IsPreviewUnusedExtensionChecked))
            {
                //if[IsPreviewUnusedExtensionChecked]   get from node "UsePreviewNonDisplayExtensions".
                wReadData = wNodeList[0].Attributes.GetNamedItem("value").Value;

            }
            else if(i_tagInquiry.Equals(BrowserSettingData.PreviewUnusedExtensionsWords))
            {
                //if[PreviewUnusedExtensionWords]  get from node "ItemList>Item".

                XmlNode wItemListNode = wNode.SelectNodes(CDtBrowserSystemSettingData.PREVIEW_NON_DISPLAY_XMLNODE_ITEMLIST)[0];
                // Items are taken from the first ItemList child of the root.
                XmlNodeList wItemNodeList = wItemListNode.SelectNodes(CDtBrowserSystemSettingData.PREVIEW_NON_DISPLAY_XMLNODE_ITEM);

                foreach (Object wObj in wItemNodeList)
                {
                    XmlNode wItemNode = (XmlNode)wObj;
                    // Each Item holds one extension in its "extension" attribute.
                    string wWord = wItemNode.Attributes.GetNamedItem(PREVIEW_NON_DISPLAY_XMLATTRIBUTE_EXTENSION).Value;
                    // filter, forward match, only alphabet and number 
                    if (!string.IsNullOrEmpty(wWord))
                    {
                        wWord = wWord.Trim().ToLower(CultureInfo.InvariantCulture);
                        // After trimming and lowercasing, only a dot followed by letters and
                        // digits passes: " .PDF " becomes ".pdf" and is kept, while "txt" (no dot)
                        // and ".tar.gz" (second dot) are dropped.
                        if (!string.IsNullOrEmpty(wWord) && Regex.Match(wWord, @"^[.][0-9a-zA-Z]+$").Success)
                        {
                            // Appending to null yields the word itself, so the first kept word
                            // starts the string and every word ends with a comma: items ".pdf" and
                            // ".doc" give ".pdf,.doc,".
                            wReadData += wWord + ",";
                        }
                    }
                }
            }

            // For the word list this is null when no item passes the filter, not an empty string.
            return wReadData;
        }
        #endregion

        #region Write

        /// <summary>
        /// Create the new SystemSetting.xml file.
        /// </summary>
        /// <returns>Write Result true:Success false:Fail</returns>
        private bool writeSystemSetting()
        {
            bool wResult = false;

            try
            {
                // Entry and exit are logged for the system setting save; the preview list save
                // below has no such logging.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // The mutex is held for the whole save so another process using the same mutex
                // cannot load or save these files in between.
                this.getBrowserDataAccessRights();

                // A true return from SaveXmlFile is treated as failure, and the document is
                // written to the user path even when it was loaded from the default file.
                if (new CDtXmlFileAccess().SaveXmlFile(m_systemSettingDataFile,
                    CDtSystemSettingXmlDocument.SystemSettingXmlPath, false))
                {
                    // error
                    string[] args = new string[]
                    {
                        CDtBrowserErrorCodeManager.Instance.GetProperty("011"),
                        SYSTEMSETTINGXMLFILENAME
                    };

                    // The failure message carries the looked-up error code text and the file name.
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0003", args);
                    wResult = false;
                }
                else
                {
                    wResult = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the save is logged and shown to the user with a second
                // error code; the method then returns false instead of throwing.
                CDtDefines.Logger.LogErrorException(ex);

                // system error
                string[] args = new string[]
                {
                    CDtBrowserErrorCodeManager.Instance.GetProperty("012"),
                    SYSTEMSETTINGXMLFILENAME
                };

                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0003", args);
                wResult = false;
            }
            finally
            {
                // Runs on success, failure and exception alike, so the mutex taken above is always
                // released before returning.
                releaseBrowserDataAccessRights();

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(
                    System.Reflection.MethodBase.GetCurrentMethod().Name), "Return = {0}", wResult);
            }

            return wResult;
        }


        /// <summary>
        /// Create the new PreviewNonDisplayExtensionList.xml file.
        /// </summary>
        /// <returns>Write Result true:Success false:Fail</returns>
        private bool writePreviewNonDisplay()
        {
            bool wResult = false;

            try
            {

                // Same locking, save and error reporting as writeSystemSetting, with this file's
                // own error codes and path.
                this.getBrowserDataAccessRights();

                if (new CDtXmlFileAccess().SaveXmlFile(m_previewNonDisplayDataFile,
                    CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath, false))
                {
                    // error
                    string[] args = new string[]
                    {
                        CDtBrowserErrorCodeManager.Instance.GetProperty("021"),
                        PREVIEWNONDISPLAYEXTLISTXMLFILENAME
                    };

                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0003", args);
                    wResult = false;
                }
                else
                {
                    // A false return from SaveXmlFile means the save succeeded.
                    wResult = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // system error
                string[] args = new string[]
                {
                    CDtBrowserErrorCodeManager.Instance.GetProperty("022"),
                    PREVIEWNONDISPLAYEXTLISTXMLFILENAME
                };

                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0003", args);
                wResult = false;
            }
            finally
            {
                // Released in finally for the same reason as in writeSystemSetting.
                releaseBrowserDataAccessRights();
            }

            return wResult;
        }

        #endregion

        #region Set Node

        /// <summary>
        /// Update the value of the node of  SystemSetting.xml file.
        /// </summary>
        /// <param name="i_tagInquiry">Setting name</param>
        /// <param name="i_writeData">Writing contents</param>
        private void setNodeSystemSetting(BrowserSettingData i_tagInquiry, String i_writeData)
        {
            if (null == m_systemSettingDataFile)
            {
                // Loads lazily like the readers, so a SetNode before any Read still works on the
                // current file content.
                getBrowserSettingData();
            }

            // Xml file check
            if (false == m_isSuccessReadSystemSettingFile)
            {
                return;
            }

            XmlElement wElement = m_systemSettingDataFile.DocumentElement;
            // Retrieve the value as a string defined for acquisition of contents from enumeration .
            String wDategoryName = getSystemSettingNodeName(i_tagInquiry);

            // retrieve node
            foreach (XmlNode wNode in wElement.ChildNodes)
            {
                XmlNode wNodeProperty = wNode.Attributes.GetNamedItem("property");
                XmlNode wNodeValue = wNode.Attributes.GetNamedItem("value");

                // Only the value attribute of the first match is changed; when no child matches,
                // the document is left unchanged and no new node is added.
                if (wNodeProperty.Value.Equals(wDategoryName))
                {
                    // update the read - out value
                    wNodeValue.Value = i_writeData;
                    break;
                }
            }
        }
        /// <summary>
        /// Update the value of the node of  PreviewNonDisplayExtensionList.xml file.
        /// </summary>
        /// <param name="i_tagInquiry">Setting name</param>
        /// <param name="i_writeData">Writing contents</param>
        private void setNodePreviewNonDisplay(BrowserSettingData i_tagInquiry, String i_writeData)
        {
            if (null == m_previewNonDisplayDataFile)
            {
                getPreviewNonDisplayData();
            }

            // Xml file check
            if (false == m_isSuccessReadPreviewNonDisplayFile)
            {
                return;
            }

            // The word list is rebuilt from the root's children, so this node is also where the
            // new ItemList is attached.
            XmlNode wElement = m_previewNonDisplayDataFile.DocumentElement;
            XmlNodeList wNodeList = wElement.SelectNodes(CDtBrowserSystemSettingData.PREVIEW_NON_DISPLAY_XMLNODE_USEPREVIEWNONDISPLAYEXT);

            // For the word list, the root's child at index 1 is removed as the old ItemList, so
            // the file is expected to keep ItemList as its second child; the rebuilt ItemList is
            // then appended after the root's remaining children.
            if (i_tagInquiry.Equals(BrowserSettingData.IsPreviewUnusedExtensionChecked))
            {
                //if[IsPreviewUnusedExtensionChecked]   Update node"UsePreviewNonDisplayExtensions".
                wNodeList[0].Attributes.GetNamedItem("value").Value = i_writeData;

            }
            else if (i_tagInquiry.Equals(BrowserSettingData.PreviewUnusedExtensionsWords))
            {
                //if[PreviewUnusedExtensionWords]  Update node"ItemList>Item".

                // remove node "ItemList"
                wElement.RemoveChild(wElement.ChildNodes[1]);
                // Create new ItemList node.
                XmlNode wItemListNode = m_previewNonDisplayDataFile.CreateNode(XmlNodeType.Element, PREVIEW_NON_DISPLAY_XMLNODE_ITEMLIST, null);
                // Keeps the cleaned words in first-seen order while dropping repeats.
                List<string> wFormattedWordsList = new List<string>();

                // create a new Item
                // format each extension, then put in list to check replicate, at last, generate node of Item. trim, tolower and foreward '.', remove replicate
                foreach (string wWord in i_writeData.Split(','))
                {
                    // Empty entries from doubled or trailing commas vanish after trimming: "PDF,
                    // .pdf,txt,," yields ".pdf" and ".txt".
                    string wDealWord = wWord.Trim().ToLower(CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(wDealWord))
                    {
                        if (!wDealWord.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                        {
                            // Bare names get a leading dot, so "txt" and ".txt" end up the same
                            // word and count as one.
                            wDealWord = "." + wDealWord;
                        }
                        // filter, remove duplicated extension
                        if (!wFormattedWordsList.Contains(wDealWord))
                        {
                            // The comparison is case-sensitive, which is enough because every word
                            // was already lowercased.
                            wFormattedWordsList.Add(wDealWord);
                        }
                    }
                }

                // No letter-and-digit filter is applied when writing, so an entry like "tar.gz" is
                // stored as ".tar.gz" but readPreviewNonDisplay later leaves it out.
                foreach (string wWord in wFormattedWordsList)
                {
                    // create node "Item"
                    XmlNode wPreviewNonDisplayItemNode = m_previewNonDisplayDataFile.CreateNode(XmlNodeType.Element, PREVIEW_NON_DISPLAY_XMLNODE_ITEM, null);
                    //ExtensionName
                    XmlAttribute wPreviewNonDisplayItemAttr = m_previewNonDisplayDataFile.CreateAttribute(PREVIEW_NON_DISPLAY_XMLATTRIBUTE_EXTENSION);
                    wPreviewNonDisplayItemAttr.Value = wWord;
                    wPreviewNonDisplayItemNode.Attributes.Append(wPreviewNonDisplayItemAttr);
                    wItemListNode.AppendChild(wPreviewNonDisplayItemNode);
                }
                // An empty or all-blank input still produces an empty ItemList, so the file keeps
                // the element with no Item children.
                wElement.AppendChild(wItemListNode);
            }
        }

        #endregion

        /// <summary>
        /// Read SystemSetting.xml.
        /// </summary>
        private void getBrowserSettingData()
        {
            // The mutex is held only for the load, not for the later use of the cached document.
            try
            {
                // access right
                this.getBrowserDataAccessRights();

                // create xml document
                m_systemSettingDataFile = new XmlDocument();

                // The helper does the actual parsing into the document passed by reference.
                CDtXmlFileAccess wFileAccess = new CDtXmlFileAccess();

                // check file existence
                string wFilepath = CDtSystemSettingXmlDocument.SystemSettingXmlPath;
                FileInfo wFile = new FileInfo(wFilepath);

                // When the user file is missing, the default file is read instead; a later Write
                // then creates the user file from that default content plus any changes.
                if (!wFile.Exists)
                {
                    // Read Default file.
                    wFilepath = CDtSystemSettingXmlDocument.DefaultSystemSettingXmlPath;
                }

                // The loader's true return is treated as failure, hence the negation; the flag
                // then gates every read and update of this document.
                m_isSuccessReadSystemSettingFile = !wFileAccess.LoadXmlFileWithoutMessageShowing(
                    ref m_systemSettingDataFile, wFilepath);
            }
            finally
            {
                // Released even when loading throws, although such an exception still propagates
                // to the caller.
                releaseBrowserDataAccessRights();
            }
        }
        /// <summary>
        /// Read PreviewNonDisplayExtensionList.xml.
        /// </summary>
        private void getPreviewNonDisplayData()
        {
            // Mirrors getBrowserSettingData for the preview non-display extension list, including
            // the default-file fallback.
            try
            {
                // access right
                this.getBrowserDataAccessRights();

                // create xml document
                m_previewNonDisplayDataFile = new XmlDocument();

                CDtXmlFileAccess wFileAccess = new CDtXmlFileAccess();

                // check file existence              
                string wFilepath = CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath;
                FileInfo wFile = new FileInfo(wFilepath);

                if (!wFile.Exists)
                {
                    // Read Default file.
                    wFilepath = CDtPreviewNonDisplayExtensionListXmlDocument.DefaultPreviewNonDisplayXmlPath;
                }

                // As above, a true return from the loader means the load failed.
                m_isSuccessReadPreviewNonDisplayFile = !wFileAccess.LoadXmlFileWithoutMessageShowing(
                    ref m_previewNonDisplayDataFile, wFilepath);
            }
            finally
            {
                // Released in finally so a failed load never leaves the named mutex held.
                releaseBrowserDataAccessRights();
            }
        }

        #region Access Right use method

        /// <summary>
        /// Get access rights.
        /// </summary>
        private void getBrowserDataAccessRights()
        {
            try
            {
                bool wNew;
                // The access rule grants full control to the world SID so that processes running
                // under other user accounts can open and wait on the same named mutex.
                MutexSecurity wMutexSecurity = new MutexSecurity();
                MutexAccessRule wMutexAccessRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);

                wMutexSecurity.AddAccessRule(wMutexAccessRule);

                // Not initially owned; the call creates the named mutex or opens the existing one,
                // and ownership is taken only by the WaitOne below.
                m_browserSystemSettingDataAccessMutex = new Mutex(false, USERBROWSER_MUTEX_NAME, out wNew, wMutexSecurity);
                // Blocks without a timeout until no other holder of the mutex has it.
                m_browserSystemSettingDataAccessMutex.WaitOne();
            }
            catch (AbandonedMutexException ex)
            {
                // When a former owner ended without releasing, WaitOne throws this but the calling
                // thread still gets ownership, so the caller continues and its finally block
                // releases it.
                CDtDefines.Logger.LogComment(1, "AbandonedMutexException:{0}", ex.Message);
            }
        }

        /// <summary>
        /// Release of access rights.
        /// </summary>
        private void releaseBrowserDataAccessRights()
        {
            try
            {
                // Null only before any acquisition has ever been tried.
                if (null != m_browserSystemSettingDataAccessMutex)
                {
                    // ReleaseMutex throws when the calling thread does not own the mutex; that is
                    // caught and logged below instead of reaching the caller.
                    m_browserSystemSettingDataAccessMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Value setting to retrieve in the enumeration.
        /// </summary>
        /// <param name="i_kind">Value to get</param>
        /// <returns>The setting value of acquisition target</returns>
        private static string getSystemSettingNodeName(BrowserSettingData i_kind)
        {
            // Maps each enum value to the exact "property" text used in the system setting
            // document; a mismatch in spelling or spacing makes reads return null and updates do
            // nothing.
            switch (i_kind)
            {
                // -----------------------------------
                // Mode Setting
                // -----------------------------------
                case BrowserSettingData.IsAutoSetUnEmphasisFileChecked:
                    return "Auto Set UnEmphasis";
                case BrowserSettingData.IsWdsNotSettingMessageChecked:
                    return "WDS Not Setting Message";
                case BrowserSettingData.ShowWorkingFolderChecked:
                    return "Show Working Folder";

                // -----------------------------------
                // Event Monitor Mode Setting
                // -----------------------------------
                case BrowserSettingData.IsEventMonitorEnabled:
                    return "Event Monitor";

                // -----------------------------------
                // Polling Monitor Mode Setting
                // -----------------------------------
                case BrowserSettingData.IsPollingMonitorEnabled:
                    return "Polling Monitor";
                case BrowserSettingData.PollingInterval:
                    return "Polling Interval";

                // -----------------------------------
                // Preview Handler Use Mode Setting
                // -----------------------------------
                case BrowserSettingData.IsValidForPreviewHandlerChecked:
                    return "Use Preview Handler";

                // -----------------------------------
                // Check Out Mode Setting
                // -----------------------------------
                case BrowserSettingData.IsCheckOutDialogChecked:
                    return "Check Out Dialog";
                case BrowserSettingData.IsAutoCheckInChecked:
                    return "Auto Check In";

                // -----------------------------------
                // Check In Mode Setting
                // -----------------------------------
                case BrowserSettingData.IsCheckInCommentDialogChecked:
                    return "Check In Comment Dialog";
                case BrowserSettingData.IsCheckInDialogChecked:
                    return "Check In Dialog";

                // -----------------------------------
                // Mouse Setting of File Open Method
                // -----------------------------------
                case BrowserSettingData.DoubleClickFileOpenType:
                    return "Double Click Open";

                // -----------------------------------
                // Divide Message Setting
                //------------------------------------
                case BrowserSettingData.IsOnePageUnitDivideMessageChecked:
                    return "One Page Unit Divide Message";
                case BrowserSettingData.IsDocumentDivideMessageChecked:
                    return "Document Divide Message";
                case BrowserSettingData.IsTurnNotSpecifiedDocumentChecked:
                    return "Turn Not Specified Document";

                // -----------------------------------
                // Delete Original File Message Setting
                //------------------------------------
                case BrowserSettingData.IsDeleteOriginalFileMessageChecked:
                    return "Delete OriginalFile Message";
                // -----------------------------------
                // Delete Or Overwrite Original File Message Setting
                //------------------------------------
                case BrowserSettingData.IsDeleteOrOverwriteOriginalFileMessageChecked:
                    return "Delete Or Overwrite OriginalFile Message";
                // -----------------------------------
                // Dropped Move Copy Selection Mode
                //------------------------------------
                case BrowserSettingData.IsDroppedMoveCopySelectionMode:
                    return "Dropped Move Copy Selection Mode";

                // -----------------------------------
                // Overwrite Save Mode
                //------------------------------------
                case BrowserSettingData.IsOverwriteSaveMode:
                    return "Overwrite Save Mode";

                // -----------------------------------
                // Extension Property Copy Type Mode
                //------------------------------------
                case BrowserSettingData.IsExtensionPropertyCopyTypeChecked:
                    return "Extension Property Copy Type";

                // -----------------------------------
                // Property Clear Message Setting
                //------------------------------------
                case BrowserSettingData.IsPropertyClearMessageChecked:
                    return "Property Clear Message";

                // -----------------------------------
                // PDF File Open Setting
                // -----------------------------------
                case BrowserSettingData.OpenPdfTypeSelected:
                    return "PDF File Open APL";

                // -----------------------------------
                // Reply Number Setting
                // -----------------------------------
                case BrowserSettingData.ReplyNumberPlugIn:
                    return "Reply Number PlugIn";
                case BrowserSettingData.ReplyNumberRootPath:
                    return "Reply Number RootPath";
                case BrowserSettingData.ReplyNumberLibrary:
                    return "Reply Number Library";
                case BrowserSettingData.ReplyNumberProperty:
                    return "Reply Number Property";

                // -----------------------------------
                // Show Page Setting
                // -----------------------------------
                case BrowserSettingData.IsShowPageChecked:
                    return "Show Page";

                // -----------------------------------
                // IsPDFA Convert Message Setting
                // -----------------------------------
                case BrowserSettingData.IsPDFAConvertMessageChecked:
                    return "PDFA Convert Message";

                // -----------------------------------
                // Recycler
                // -----------------------------------
                case BrowserSettingData.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked:
                    return "Recycler Access Right And Delete Time Warning Message";
                case BrowserSettingData.IsRecyclerDeleteTimeMessageChecked:
                    return "Recycler Delete Time Message";
                case BrowserSettingData.IsRecyclerAccessRightClearMessageChecked:
                    return "Recycler Access Right Clear Message";

                // -----------------------------------
                // Export
                // -----------------------------------
                case BrowserSettingData.ThereforeExportFileNameType:
                    // The exporter removes the item with this same property text when exporting
                    // for older compatibility versions.
                    return "Therefore Export File Name";

                // -----------------------------------
                // index dialog
                // -----------------------------------
                case BrowserSettingData.IsShowIndexDialogInCopyMove:
                    return "Show Index Dialog in Copy Move";

                default:
                    // Unmapped values give an empty name, which matches no property unless some
                    // child's property is itself empty.
                    return string.Empty;
            }


        }

        /// <summary>
        /// Dispose instance.
        /// </summary>
        /// <param name="i_disposeManaged">Managed flag</param>
        private void Dispose(bool i_disposeManaged)
        {
            // The lock plus the flag make repeated or concurrent Dispose calls run the cleanup
            // only once.
            lock (this)
            {
                if (this.m_disposed)
                {
                    return;
                }

                if (i_disposeManaged)
                {
                    if (null != m_browserSystemSettingDataAccessMutex)
                    {
                        // Closes the handle so the named mutex object can go away once no process
                        // holds a handle to it; the cached documents are left as they are.
                        m_browserSystemSettingDataAccessMutex.Close();
                        m_browserSystemSettingDataAccessMutex = null;
                    }
                }
                this.m_disposed = true;
            }
        }
        #endregion
    }
}
