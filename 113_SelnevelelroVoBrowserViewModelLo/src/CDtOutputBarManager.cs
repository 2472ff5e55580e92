/*
 * Maintains the output bar's icon lists, one saved in UserOutputBarList.xml and one saved in
 * WorkIconList.xml, and keeps each in step with its file. Shipped definition files fill a table
 * keyed by functionName. The plug-in point manager turns each OutputButton node of a list file
 * into an icon view model, and dictionaries map each icon's info object back to its node. Add,
 * edit, follow, remove, reorder and execute change that node and then save the whole document.
 * InitializePlugIns and then GetIconList(true) must run before the other members, because they set
 * the plug-in manager, the definition table and the user document. A system-wide named mutex
 * guards changes to the user file, and the competition checks reread that file from disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Owns the named settings mutex and the icon helper, and both are released by Dispose.
    /// </summary>
    public sealed class CDtOutputBarManager : IDisposable
    {
        /// <summary>
        /// Set by InitializePlugIns. Until then the Suspend, Resume and Shutdown calls do nothing,
        /// and every other member that calls the plug-in manager fails.
        /// </summary>
        private CDtOutputBarPlugInPointManager m_outputBarPlugInManager = null;
        /// <summary>
        /// Icons shown on the bar, in the same order as their nodes in the user document. Icons
        /// added with AddPartialAppearIcon are left out of it.
        /// </summary>
        private IList<CDtOutputIconViewModel> m_iconList = null;
        /// <summary>
        /// Created on the first SetIconException call and never cleared here, so errors from every
        /// load are kept together.
        /// </summary>
        private IList<CDtOutputBarException> m_exceptionList = null;
        /// <summary>
        /// In-memory copy of the user list file. Every change to an icon's node is made here and
        /// then saved back to m_userXmlFilePath.
        /// </summary>
        private XmlDocument m_outputBarUserListXml;
        /// <summary>
        /// True only when the user file existed and loaded. When it is false, setIconList builds
        /// the shipped default list instead.
        /// </summary>
        private bool m_existUserFile = false;
        /// <summary>
        /// Stays null when the user data folder cannot be resolved. File.Exists then returns false,
        /// so the user file is treated as missing.
        /// </summary>
        private string m_userXmlFilePath = null;
        /// <summary>
        /// Outer data of the icons found in the user file as it was last read from disk.
        /// CheckCompeting and PreExecute hand it to the plug-in manager.
        /// </summary>
        private IList<CDtOuterOutputIconData> m_outerIconDataList = null;
        /// <summary>
        /// A separate read of the user file, used to build m_outerIconDataList and to count icons.
        /// It is never saved.
        /// </summary>
        private XmlDocument m_outputBarOuterUserListXml;
        /// <summary>
        /// Set only while the settings lock is held between createMutex and releaseMutex, and null
        /// otherwise.
        /// </summary>
        private Mutex m_settingMutex = null;
        /// <summary>
        /// A named mutex is shared by every process that opens the same name, so this name makes
        /// the lock cover all instances on the machine.
        /// </summary>
        private const string OUTPUTBARSETTINGS_MUTEX_NAME = "Selnevel.elroVo.Browser.ViewModel.Logic.CDtOutputBarManager";
        /// <summary>
        /// Built lazily by GetWorkIconList, from WorkIconList.xml or from the shipped default work
        /// list.
        /// </summary>
        private IList<CDtOutputIconViewModel> m_workIconList = null;
        /// <summary>
        /// Maps each work icon's info object to its node in m_workIconXml. It is the work-list
        /// counterpart of m_userXmlTable.
        /// </summary>
        private IDictionary<CDtOutputIconInfo, XmlNode> m_workIconXmlTable;
        private XmlDocument m_workIconXml;
        /// <summary>
        /// Null when the user data folder cannot be resolved.
        /// </summary>
        private string m_workIconXmlFilePath;

        /// <summary>
        /// Volatile so that other threads reading ExecutingIconInfo see the icon that
        /// ExecuteCommand is running now, or null once it ends.
        /// </summary>
        private volatile CDtOutputIconInfo m_executingIconInfo = null;

        public CDtOutputIconInfo ExecutingIconInfo { get { return m_executingIconInfo; } }

        private CDtOutputBarController m_controller;
        public CDtOutputBarController Controller { get { return m_controller; } }

        private CDtOutputBarExporter m_exporter;
        public CDtOutputBarExporter Exporter { get { return m_exporter; } }

        private CDtOutputIconHelper m_helper;
        public CDtOutputIconHelper IconHelper { get { return m_helper; } }

        /// <summary>
        /// functionName mapped to its definition node from OutputBarIconList.xml and the extension
        /// files. A user node is turned into an icon only if its functionName is here.
        /// </summary>
        private IDictionary<string, XmlNode> m_basicXmlTable = null;
        internal IDictionary<string, XmlNode> BasicXmlTable { get { return m_basicXmlTable; } }

        /// <summary>
        /// Maps each user icon's info object to its OutputButton node in m_outputBarUserListXml.
        /// Edits re-key the entry, because the info object used as the key can change.
        /// </summary>
        private IDictionary<CDtOutputIconInfo, XmlNode> m_userXmlTable;
        internal IDictionary<CDtOutputIconInfo, XmlNode> UserXmlTable { get { return m_userXmlTable; } }

        /// <summary>
        /// The controller and exporter get a back reference to this manager. The plug-in manager
        /// and the helper are created later, in InitializePlugIns.
        /// </summary>
        internal CDtOutputBarManager()
        {
            m_controller = new CDtOutputBarController(this);
            m_exporter = new CDtOutputBarExporter(this);
        }

        /// <summary>
        /// Creates the icon helper and picks the plug-in point manager for either the outer or the
        /// normal bar. It returns whatever that manager's Initialize returns.
        /// </summary>
        internal System.Collections.IDictionary InitializePlugIns(CDtLogicViewModel i_logicVM, bool i_isOuter)
        {
            m_helper = new CDtOutputIconHelper(i_logicVM);

            m_outputBarPlugInManager = i_logicVM.PlugInManager.GetOutputBarPlugInPointManager(i_isOuter);

            return m_outputBarPlugInManager.Initialize(i_logicVM);
        }

        /// <summary>
        /// Standard dispose pattern. There is no finalizer, so only the disposing branch ever does
        /// any work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Frees the mutex handle held by this instance and disposes the helper. The helper field
        /// is not cleared, so it is disposed again on each call to this method.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed resources
                if (m_settingMutex != null)
                {
                    m_settingMutex.Dispose();
                    m_settingMutex = null;
                }

                if (m_helper != null)
                {
                    m_helper.Dispose();
                }
            }
        }

        /// <summary>
        /// Suspend, Resume and Shutdown pass straight through to the plug-in manager, and each does
        /// nothing if InitializePlugIns has not run.
        /// </summary>
        internal void SuspendPlugIns()
        {
            if (m_outputBarPlugInManager != null)
            {
                m_outputBarPlugInManager.Suspend();
            }
        }

        internal void ResumePlugIns()
        {
            if (m_outputBarPlugInManager != null)
            {
                m_outputBarPlugInManager.Resume();
            }
        }

        internal void ShutdownPlugIns()
        {
            if (m_outputBarPlugInManager != null)
            {
                m_outputBarPlugInManager.Shutdown();
            }
        }

        /// <summary>
        /// When i_initialize is true, the file paths, the definition table and the user document
        /// are loaded again and the list is rebuilt. Otherwise the list is built only on the first
        /// call and then returned from cache.
        /// </summary>
        internal IList<CDtOutputIconViewModel> GetIconList(bool i_initialize)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                if (i_initialize)
                {
                    initialize();
                    setIconList();
                }
                else if (m_iconList == null)
                {
                    setIconList();
                }

                return m_iconList;
            }
            finally
            {
                // Logs the count in finally, so this line also runs when initialize throws.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "IconCount={0}", m_iconList.Count);
            }
        }

        /// <summary>
        /// The work list is built once on first use. Later calls return the same collection without
        /// reading WorkIconList.xml again.
        /// </summary>
        internal IList<CDtOutputIconViewModel> GetWorkIconList()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (m_workIconList == null)
                {
                    setWorkIconList();
                }

                return m_workIconList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "IconCount={0}", (m_workIconList != null) ? m_workIconList.Count : 0);
            }
        }

        /// <summary>
        /// Rereads the user file and rebuilds the icon list. It does not reload the definition
        /// table, so initialize must have run before.
        /// </summary>
        internal IList<CDtOutputIconViewModel> ReloadIconList()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // loadUserXml replaces the user document and empties m_userXmlTable, so the list
                // has to be rebuilt against the new nodes.
                loadUserXml();
                clearIconList();
                setIconList();

                return m_iconList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "IconCount={0}", m_iconList.Count);
            }
        }

        /// <summary>
        /// Reads the user file from disk into the outer document. When it loads, the result is the
        /// number of child nodes under its root, which can differ from the in-memory list after
        /// another process has saved.
        /// </summary>
        internal int GetIconCount()
        {
            CDtXmlFileAccess XmlFileAccess = new CDtXmlFileAccess();
            m_outputBarOuterUserListXml = new XmlDocument();
            // In this code, LoadXmlFile and SaveXmlFile return false on success and true on
            // failure.
            if (File.Exists(m_userXmlFilePath) == true && XmlFileAccess.LoadXmlFile(ref m_outputBarOuterUserListXml, m_userXmlFilePath) == false)
            {
                return m_outputBarOuterUserListXml.DocumentElement.ChildNodes.Count;
            }

            // This fallback covers a missing or unreadable user file and returns the in-memory
            // count.
            CDtDefines.Logger.LogComment(1, "IconCount={0} at {1}", m_iconList.Count, GetType().Name + "." + CIwLogger.GetMethodName());
            return m_iconList.Count;
        }

        /// <summary>
        /// Returns null when no error has ever been recorded, so callers must check for null before
        /// counting.
        /// </summary>
        internal IList<CDtOutputBarException> GetIconExceptions()
        {
            if (m_exceptionList != null)
            {
                CDtDefines.Logger.LogWarning("ErrorCount={0} at {1}", m_exceptionList.Count, GetType().Name + "." + CIwLogger.GetMethodName());
            }

            return m_exceptionList;
        }

        /// <summary>
        /// Errors collected while icons are built are stored here and shown later through
        /// GetIconExceptions.
        /// </summary>
        internal void SetIconException(Exception ex)
        {
            if (m_exceptionList == null)
            {
                m_exceptionList = new Collection<CDtOutputBarException>();
            }

            // Only CDtOutputBarException values are kept. Any other exception is dropped silently,
            // although the list is still created.
            CDtOutputBarException barEx = ex as CDtOutputBarException;
            if (barEx != null)
            {
                m_exceptionList.Add(barEx);
                CDtDefines.Logger.LogWarning("IconError:ErrorCode={0} at {1}", barEx.ErrorCode, GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Adds a new user icon built from the definition node for functionName. It returns null
        /// when the function is unknown, when the plug-in returns no icon, or when the save fails.
        /// </summary>
        internal CDtOutputIconViewModel AddIcon(string functionName, string fileName, DtCommandId commandId)
        {
            bool isNeedMutex = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Command={0} FileName={1}", commandId, fileName);

                // A function that is missing from the definition table cannot be built, so the add
                // stops here before any lock or change is made.
                if (m_basicXmlTable.ContainsKey(functionName) == false)
                {
                    return null;
                }

                // Only these two commands take the settings lock here. AddIconWithMutex takes it
                // for the other commands.
                if (DtCommandId.CreateNewIcon.Equals(commandId) == true || DtCommandId.CreateNewEditableIcon.Equals(commandId) == true)
                {
                    isNeedMutex = createMutex();
                }

                XmlNode sourceNavi = m_basicXmlTable[functionName];
                // The new element belongs to the user document but is not attached yet. The
                // plug-in fills it from the definition node before it is placed in the tree.
                XmlNode userNavi = m_outputBarUserListXml.CreateElement("OutputButton");

                // The plug-in writes the icon's settings into userNavi. The node is attached only
                // when an icon comes back, so a refusal leaves the document unchanged.
                CDtOutputIconViewModel addIcon = m_outputBarPlugInManager.AddIcon(functionName, userNavi, sourceNavi, fileName, commandId) as CDtOutputIconViewModel;
                if (addIcon == null)
                {
                    return null;
                }

                m_outputBarUserListXml.DocumentElement.AppendChild(userNavi);

                CDtXmlFileAccess access = new CDtXmlFileAccess();
                // The save happens before the list and table are updated, so a failed save returns
                // null without changing the in-memory list or table.
                if (access.SaveXmlFile(m_outputBarUserListXml, m_userXmlFilePath) == true)
                {
                    return null;
                }

                // Partially shown icons get a saved node and a table entry but do not appear on
                // the bar.
                if (commandId != DtCommandId.AddPartialAppearIcon)
                {
                    m_iconList.Add(addIcon);
                }
                m_userXmlTable.Add(addIcon.BaseIconInfo, userNavi);
                // Gives the icon a fresh GUID if it has none. setId saves it through EditIcon with
                // CreateNewNameIcon, which takes no lock, so this does not try to lock a second
                // time while the add holds the lock.
                setId(addIcon);
                return addIcon;
            }
            catch (CDtOutputBarException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (SystemException ex)
            {
                // Any other system error is wrapped with error code 001 and message MG_OTB_0004,
                // so callers only need to catch CDtOutputBarException.
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtOutputBarException.GetErrorCode("001");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0004", errorCode), ex, errorCode);
            }
            finally
            {
                // The lock is released here in every case, including the early null returns and
                // any thrown error.
                if (isNeedMutex == true)
                {
                    releaseMutex();
                }
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Adds the icon and then moves it. ChangeIndex treats newIndex as a position in the list
        /// as it was before the new icon was appended at its end.
        /// </summary>
        internal CDtOutputIconViewModel AddIcon(string functionName, string fileName, DtCommandId commandId, int newIndex)
        {
            CDtOutputIconViewModel addIcon = AddIcon(functionName, fileName, commandId);

            if (addIcon != null)
            {
                ChangeIndex(addIcon, newIndex);
            }

            return addIcon;
        }

        /// <summary>
        /// This method locks for the commands that AddIcon itself does not lock. Between the two
        /// methods, each command takes the settings lock once.
        /// </summary>
        internal CDtOutputIconViewModel AddIconWithMutex(string functionName, DtCommandId commandId)
        {
            CDtOutputIconViewModel addIcon = null;
            bool isNeedMutex = false;

            try
            {
                if (DtCommandId.CreateNewIcon.Equals(commandId) == false && DtCommandId.CreateNewEditableIcon.Equals(commandId) == false)
                {
                    isNeedMutex = createMutex();
                }
                addIcon = AddIcon(functionName, null, commandId);
            }
            finally
            {
                if (isNeedMutex == true)
                {
                    releaseMutex();
                }
            }

            return addIcon;
        }

        /// <summary>
        /// Edits a user or work icon through the plug-in and saves the owning document. It returns
        /// false for a null or unknown icon, for a plug-in refusal, for a failed save, and for
        /// argument or not-supported errors.
        /// </summary>
        internal bool EditIcon(CDtOutputIconInfo originalIconInfo, CDtOutputIconInfo cloneIconInfo, DtCommandId commandId)
        {
            bool isNeedMutex = false;
            try
            {
                bool rtn = false;

                // A null original returns false without logging start or end, and the finally
                // block still runs with no lock held.
                if (originalIconInfo == null)
                {
                    return rtn;
                }

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Name={0} CommandId={1}", ((originalIconInfo != null) ? originalIconInfo.DisplayName : string.Empty), commandId);

                if (m_userXmlTable.ContainsKey(originalIconInfo) == true)
                {
                    // CreateNewNameIcon comes from setId, which can run inside AddIcon while that
                    // method holds the lock. Locking again would fail the non-waiting WaitOne or
                    // replace the held handle.
                    if (DtCommandId.CreateNewNameIcon.Equals(commandId) == false)
                    {
                        isNeedMutex = createMutex();
                    }

                    rtn = editIconCore(originalIconInfo, cloneIconInfo, commandId, m_userXmlTable, m_outputBarUserListXml, m_userXmlFilePath);
                }
                else if (m_workIconXmlTable.ContainsKey(originalIconInfo) == true)
                {
                    // Work icons are edited without the settings lock.
                    rtn = editIconCore(originalIconInfo, cloneIconInfo, commandId, m_workIconXmlTable, m_workIconXml, m_workIconXmlFilePath);
                }

                return rtn;
            }
            catch (CDtOutputBarException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (ArgumentException ex)
            {
                // Argument and not-supported errors, for example from file paths, are logged and
                // reported as a plain false instead of being thrown.
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
            finally
            {
                if (isNeedMutex == true)
                {
                    releaseMutex();
                }

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Shared by user and work icons. The caller picks the table, document and path, so one
        /// code path serves both lists.
        /// </summary>
        private bool editIconCore(CDtOutputIconInfo i_originalIconInfo, CDtOutputIconInfo i_cloneIconInfo, DtCommandId i_commandId,
            IDictionary<CDtOutputIconInfo, XmlNode> io_targetTable, XmlDocument io_targetXml, string i_targetXmlPath)
        {
            // The node is changed in place by the plug-in, so the same node object is kept and
            // only its key changes.
            XmlElement oldNavi = io_targetTable[i_originalIconInfo] as XmlElement;

            bool rtn = m_outputBarPlugInManager.EditIcon(i_originalIconInfo.FunctionName, i_cloneIconInfo, oldNavi, i_commandId);

            if (rtn == true)
            {
                CDtXmlFileAccess access = new CDtXmlFileAccess();
                // A failed save returns false and leaves the table keyed by the original info,
                // even though the node may already hold the edited settings.
                if (access.SaveXmlFile(io_targetXml, i_targetXmlPath) == true)
                {
                    return false;
                }

                // Re-keys the entry under the clone. When setId passes the same object as both
                // original and clone, this removes the key and adds it back.
                io_targetTable.Remove(i_originalIconInfo);
                io_targetTable.Add(i_cloneIconInfo, oldNavi);
            }
            return rtn;
        }

        /// <summary>
        /// Removes a user icon through the plug-in and deletes its node from the user file. An icon
        /// that is not in m_userXmlTable, such as a work icon, returns false.
        /// </summary>
        internal bool RemoveIcon(CDtOutputIconViewModel i_removeIcon, DtCommandId i_commandId)
        {
            bool isNeedMutex = false;
            try
            {
                // A null argument is handed to CDtBrowserUtility.ValidateArgument. The log line
                // below also handles a null icon.
                if (i_removeIcon == null)
                {
                    i_removeIcon = CDtBrowserUtility.ValidateArgument<CDtOutputIconViewModel>(i_removeIcon, "i_removeIcon");
                }

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Name={0}", ((i_removeIcon != null) ? i_removeIcon.BaseIconInfo.DisplayName : string.Empty));

                bool rtn = false;

                if (m_userXmlTable.ContainsKey(i_removeIcon.BaseIconInfo) == true)
                {
                    // The lock is taken only for user icons, and it is taken before the plug-in is
                    // asked to remove anything.
                    isNeedMutex = createMutex();
                    rtn = m_outputBarPlugInManager.RemoveIcon(i_removeIcon.BaseIconInfo.FunctionName, i_removeIcon.BaseIconInfo, i_commandId);

                    if (rtn == true)
                    {
                        XmlElement userAllNavi = m_outputBarUserListXml.DocumentElement;
                        XmlElement userNavi = m_userXmlTable[i_removeIcon.BaseIconInfo] as XmlElement;
                        // The node is removed before saving so that the saved file no longer has
                        // it.
                        userAllNavi.RemoveChild(userNavi);

                        CDtXmlFileAccess access = new CDtXmlFileAccess();
                        if (access.SaveXmlFile(m_outputBarUserListXml, m_userXmlFilePath) == true)
                        {
                            // After a failed save the node is put back as the last child, so it
                            // may end up in a different position from the one it had before.
                            userAllNavi.AppendChild(userNavi);
                            return false;
                        }

                        // The list and table are updated only after a successful save.
                        m_iconList.Remove(i_removeIcon);
                        m_userXmlTable.Remove(i_removeIcon.BaseIconInfo);
                    }
                }

                return rtn;
            }
            catch (CDtOutputBarException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (SystemException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Other system errors are wrapped with error code 002 and message MG_OTB_0010.
                string errorCode = CDtOutputBarException.GetErrorCode("002");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0010", errorCode), ex, errorCode);
            }
            finally
            {
                if (isNeedMutex == true)
                {
                    releaseMutex();
                }
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }

        }

        /// <summary>
        /// アイコンリストに存在しない要素をアイコンリストから削除する
        /// </summary>
        /// <param name="userNavi">存在しない要素</param>
        internal bool RemoveAutomaticIcon(IXPathNavigable userNavi)
        {
            try
            {
                // Used for user nodes that could not be built into icons. Without an icon, the
                // plug-in is given only the functionName attribute and a null info.
                XmlElement userElement = userNavi as XmlElement;
                if (userElement != null)
                {
                    string functionName = userElement.GetAttribute("functionName");

                    // No settings lock is taken here, unlike RemoveIcon.
                    bool rtn = m_outputBarPlugInManager.RemoveIcon(functionName, null, DtCommandId.RemoveAutomaticIcon);
                    if (rtn == true)
                    {
                        XmlElement userAllNavi = m_outputBarUserListXml.DocumentElement;
                        userAllNavi.RemoveChild(userElement);

                        CDtXmlFileAccess access = new CDtXmlFileAccess();
                        // If the save fails, the element is re-appended at the end and false is
                        // returned, so the in-memory document again contains the node.
                        if (access.SaveXmlFile(m_outputBarUserListXml, m_userXmlFilePath) == true)
                        {
                            userAllNavi.AppendChild(userElement);
                            return false;
                        }

                        return true;
                    }
                }
            }
            catch (ArgumentException e)
            {
                // An ArgumentException is logged and falls through to the final false.
                CDtDefines.Logger.LogErrorException(e);
            }

            return false;
        }

        /// <summary>
        /// Lets the plug-in update an icon's node to follow a change, reporting through io_isEdit
        /// whether it did. It returns false only when a save fails; an icon found in neither table
        /// returns true with io_isEdit unchanged.
        /// </summary>
        internal bool FollowIcon(CDtOutputIconInfo originalIconInfo, CDtOutputIconInfo cloneIconInfo, DtCommandId commandId, ref bool io_isEdit)
        {
            bool isNeedMutex = false;
            try
            {
                // A null original is thrown as ArgumentNullException and is not caught here,
                // unlike EditIcon which returns false in that case.
                if (originalIconInfo == null)
                {
                    throw new ArgumentNullException("originalIconInfo", "originalIconInfo is null");
                }

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Name={0} CommandId={1}", ((originalIconInfo != null) ? originalIconInfo.DisplayName : string.Empty), commandId);

                if (m_userXmlTable.ContainsKey(originalIconInfo) == true)
                {
                    // As in EditIcon, only user icons take the settings lock.
                    isNeedMutex = createMutex();

                    XmlElement oldNavi = m_userXmlTable[originalIconInfo] as XmlElement;
                    io_isEdit = m_outputBarPlugInManager.FollowIcon(originalIconInfo.FunctionName, cloneIconInfo, oldNavi, commandId);

                    if (io_isEdit == true)
                    {
                        CDtXmlFileAccess access = new CDtXmlFileAccess();
                        // The table keeps the original key when the save fails.
                        if (access.SaveXmlFile(m_outputBarUserListXml, m_userXmlFilePath) == true)
                        {
                            return false;
                        }

                        m_userXmlTable.Remove(originalIconInfo);
                        m_userXmlTable.Add(cloneIconInfo, oldNavi);
                    }
                }
                else if (m_workIconXmlTable.ContainsKey(originalIconInfo) == true)
                {
                    // This branch is the same as the user branch, but for the work list, and it
                    // runs without the lock.
                    XmlElement oldNavi = m_workIconXmlTable[originalIconInfo] as XmlElement;
                    io_isEdit = m_outputBarPlugInManager.FollowIcon(originalIconInfo.FunctionName, cloneIconInfo, oldNavi, commandId);

                    if (io_isEdit == true)
                    {
                        CDtXmlFileAccess access = new CDtXmlFileAccess();
                        if (access.SaveXmlFile(m_workIconXml, m_workIconXmlFilePath) == true)
                        {
                            return false;
                        }

                        m_workIconXmlTable.Remove(originalIconInfo);
                        m_workIconXmlTable.Add(cloneIconInfo, oldNavi);
                    }
                }
                return true;
            }
            finally
            {
                if (isNeedMutex == true)
                {
                    releaseMutex();
                }

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Reorders without taking the settings lock. AddIcon with an index uses this overload
        /// after its own lock has been released.
        /// </summary>
        internal bool ChangeIndex(CDtOutputIconViewModel changeIcon, int newIndex)
        {
            return ChangeIndex(changeIcon, newIndex, false);
        }

        /// <summary>
        /// Moves changeIcon to newIndex in m_iconList and then rewrites the order of the saved
        /// nodes to match. A missing table entry or any other system error is wrapped with error
        /// code 003 and message MG_OTB_0009.
        /// </summary>
        internal bool ChangeIndex(CDtOutputIconViewModel changeIcon, int newIndex, bool i_isNeedMutex)
        {
            bool isNeedMutex = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                if (i_isNeedMutex == true)
                {
                    isNeedMutex = createMutex();
                }

                // oldIndex is read before the removal so the target can be adjusted for the gap
                // the removal leaves.
                int oldIndex = m_iconList.IndexOf(changeIcon);

                m_iconList.Remove(changeIcon);

                // For example, moving A in [A,B,C,D] to index 3: removing A gives [B,C,D], the
                // index becomes 2, and the result is [B,C,A,D], so A lands just before D as it
                // would in the original list.
                if (oldIndex < newIndex)
                {
                    newIndex--;
                }

                // An index past the end is clamped, so the icon is appended. For example, index 9
                // on a three-item list becomes 3.
                if (newIndex > m_iconList.Count)
                {
                    newIndex = m_iconList.Count;
                }

                m_iconList.Insert(newIndex, changeIcon);

                XmlElement userAllNavi = m_outputBarUserListXml.DocumentElement;

                // The icon nodes are taken out and appended again in m_iconList order, so the saved
                // order follows the list. User nodes whose icons are not in m_iconList, such as
                // those added with AddPartialAppearIcon, and the root attributes are kept.
                foreach (CDtOutputIconViewModel icon in m_iconList)
                {
                    XmlElement iconNavi = m_userXmlTable[icon.BaseIconInfo] as XmlElement;
                    if (iconNavi != null && iconNavi.ParentNode == userAllNavi)
                    {
                        userAllNavi.RemoveChild(iconNavi);
                    }
                }
                // Appending every node in list order leaves the bar icons after any nodes that
                // were not removed, in the same order as m_iconList.
                foreach (CDtOutputIconViewModel icon in m_iconList)
                {
                    XmlElement userNavi = m_userXmlTable[icon.BaseIconInfo] as XmlElement;
                    if (userNavi != null)
                    {
                        userAllNavi.AppendChild(userNavi);
                    }
                }

                CDtXmlFileAccess access = new CDtXmlFileAccess();
                // A failed save returns false, but the in-memory list and document keep the new
                // order.
                if (access.SaveXmlFile(m_outputBarUserListXml, m_userXmlFilePath) == true)
                {
                    return false;
                }

                return true;
            }
            catch (SystemException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtOutputBarException.GetErrorCode("003");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0009", errorCode), ex, errorCode);
            }
            finally
            {
                if (isNeedMutex == true)
                {
                    releaseMutex();
                }

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// A null icon is logged and reported as not executable. Otherwise the plug-in decides,
        /// using the icon and the selected items.
        /// </summary>
        internal bool CanExecuteCommand(CDtOutputIconInfo i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
        {
            if (i_iconInfo == null)
            {
                CDtDefines.Logger.LogError("ExecuteIconInfo is null.");
                return false;
            }

            return m_outputBarPlugInManager.CanExecute(i_iconInfo.FunctionName, i_iconInfo, i_targetItems, i_commandId);
        }

        /// <summary>
        /// Runs an icon command through the plug-in, passing the icon's saved node so the plug-in
        /// can read or change its settings. The node's document is saved only when the plug-in
        /// returns SuccessSave.
        /// </summary>
        internal DtOutputExecuteCommandResult ExecuteCommand(CDtOutputIconInfo i_iconInfo, IList<IDtViewItemInfo> targetItems, DtCommandId commandId)
        {
            DtOutputExecuteCommandResult rtn = DtOutputExecuteCommandResult.Unknown;
            bool isNeedMutex = false;
            try
            {
                // A null icon returns NG before any logging or locking.
                if (i_iconInfo == null)
                {
                    CDtDefines.Logger.LogError("ExecuteIconInfo is null.");
                    rtn = DtOutputExecuteCommandResult.NG;
                    return rtn;
                }

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Name={0} Command={1} TargetItemsCount={2}", i_iconInfo.DisplayName, commandId, ((targetItems != null) ? targetItems.Count : 0));

                XmlElement navi = null;

                if (m_userXmlTable.ContainsKey(i_iconInfo) == true)
                {
                    // User icons are checked against the user file on disk first. A conflict
                    // throws before the plug-in runs.
                    CheckCompeting(i_iconInfo);
                    navi = m_userXmlTable[i_iconInfo] as XmlElement;

                    // Only EditAndExecuteAndRemove takes the settings lock, because that command
                    // changes the saved list.
                    if (DtCommandId.EditAndExecuteAndRemove.Equals(commandId) == true)
                    {
                        isNeedMutex = createMutex();
                    }
                }
                else if (m_workIconXmlTable.ContainsKey(i_iconInfo) == true)
                {
                    // A work icon gets its node from the work table. An icon in neither table runs
                    // with a null node.
                    navi = m_workIconXmlTable[i_iconInfo] as XmlElement;
                }

                // Set just before the plug-in runs and cleared in finally, so ExecutingIconInfo is
                // non-null only while the command is running.
                m_executingIconInfo = i_iconInfo;

                DtOutputExecuteCommandResult res = m_outputBarPlugInManager.Execute(i_iconInfo.FunctionName, i_iconInfo, targetItems, commandId, navi);

                // Any result other than SuccessSave leaves the file untouched. The save result is
                // not checked here.
                if (res == DtOutputExecuteCommandResult.SuccessSave)
                {
                    CDtXmlFileAccess access = new CDtXmlFileAccess();

                    if (m_userXmlTable.ContainsKey(i_iconInfo) == true)
                    {
                        access.SaveXmlFile(m_outputBarUserListXml, m_userXmlFilePath);
                    }
                    else if (m_workIconXmlTable.ContainsKey(i_iconInfo) == true)
                    {
                        access.SaveXmlFile(m_workIconXml, m_workIconXmlFilePath);
                    }
                }

                return res;
            }
            finally
            {
                if (isNeedMutex == true)
                {
                    releaseMutex();
                }

                m_executingIconInfo = null;

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result={0}", rtn);
            }
        }

        /// <summary>
        /// Finds the bar icon whose outer data matches i_outerIconData. It returns null when none
        /// matches, and SingleOrDefault throws InvalidOperationException when more than one
        /// matches.
        /// </summary>
        internal CDtOutputIconViewModel GetIcon(CDtOuterOutputIconData i_outerIconData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_outerIconData);

                return m_iconList.SingleOrDefault(x => i_outerIconData.EqualsItem(x.OuterIconData));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Starts from an Error result. A null outer data, or a null icon info, returns that Error
        /// result without calling the plug-in.
        /// </summary>
        internal CDtResultData PreExecute(CDtOutputIconInfo i_iconInfo, CDtOuterOutputIconData i_outerIconData, CDtOuterFileData i_outerFileData)
        {
            CDtResultData rtnData = new CDtResultData(DtResultType.Error);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_iconInfo, i_outerIconData, i_outerFileData);

                if (i_outerIconData == null)
                {
                    rtnData.Result = DtResultType.Error;
                    rtnData.DetailData = null;
                    return rtnData;
                }

                if (i_iconInfo != null)
                {
                    // This refreshes m_outerIconDataList from disk and runs the competition check,
                    // so the plug-in's pre-execution sees the list as currently saved.
                    CheckCompeting(i_outerIconData);
                    rtnData = m_outputBarPlugInManager.PreExecute(i_outerIconData, m_outerIconDataList, i_outerFileData);
                }
                return rtnData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", rtnData.Result);
            }
        }

        /// <summary>
        /// Returns Error when the worker arguments or the icon info are null. With null outer data
        /// the default Error result is also returned without calling the plug-in.
        /// </summary>
        internal CDtResultData Execute(CDtOutputIconInfo i_iconInfo, CDtOuterOutputIconData i_outerIconData, IList<object> i_runWorkerArgumentCollection)
        {
            CDtResultData rtnData = new CDtResultData(DtResultType.Error);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_iconInfo, i_outerIconData, i_runWorkerArgumentCollection?.Count);

                if (i_runWorkerArgumentCollection == null || i_iconInfo == null)
                {
                    rtnData.Result = DtResultType.Error;
                    rtnData.DetailData = null;
                    return rtnData;
                }

                if (i_outerIconData != null)
                {
                    rtnData = m_outputBarPlugInManager.Execute(i_iconInfo.FunctionName, i_outerIconData, i_runWorkerArgumentCollection);
                }

                return rtnData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", rtnData.Result);
            }
        }

        /// <summary>
        /// Rereads the user file and checks each bar icon for conflicts. It then compares how many
        /// icons have outer data with how many outer entries the file now holds, and a difference
        /// means another instance changed the list.
        /// </summary>
        internal void CheckIconListChange()
        {
            try
            {
                // Runs first so that m_outerIconDataList reflects the file on disk before the
                // count is compared.
                createOuterUserXml();

                if (m_iconList != null && m_outerIconDataList != null)
                {
                    int i = 0;
                    foreach (CDtOutputIconViewModel ic in m_iconList)
                    {
                        if (ic.BaseIconInfo != null)
                        {
                            CheckCompeting(ic.BaseIconInfo);
                        }
                        if (ic.OuterIconData != null)
                        {
                            i++;
                        }
                    }
                    // For example, three bar icons with outer data against a file that now yields
                    // four outer entries throws error code 004.
                    if (i != m_outerIconDataList.Count)
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("004");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0157", errorCode), errorCode);
                    }
                }
            }
            catch (CDtOutputBarException ex)
            {
                // The 004 error thrown above is also caught here. In the main browser, or when the
                // code is empty, it is replaced by code 005 with the same MG_OTB_0157 message. In
                // other browsers a coded error passes through unchanged.
                if (String.IsNullOrEmpty(ex.ErrorCode) || m_controller.OwnerViewModel.Type == DtBrowserType.MainBrowser)
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("005");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0157", errorCode), errorCode);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Both overloads reread the user file before the check. If the file is missing or fails to
        /// load, the previously built outer list is used.
        /// </summary>
        internal void CheckCompeting(CDtOutputIconInfo i_iconInfo)
        {
            createOuterUserXml();
            m_outputBarPlugInManager.CheckCompeting(i_iconInfo.FunctionName, i_iconInfo, m_outerIconDataList);
        }

        internal void CheckCompeting(CDtOuterOutputIconData i_outerIconData)
        {
            createOuterUserXml();
            m_outputBarPlugInManager.CheckCompeting(i_outerIconData.FunctionName, i_outerIconData, m_outerIconDataList);
        }

        /// <summary>
        /// Deep-copies a node into another document, because a node cannot be appended to a
        /// document other than its owner. Only elements, with their attributes and children, and
        /// text nodes are copied; any other node, or a null source, returns null and is skipped by
        /// the caller.
        /// </summary>
        internal static IXPathNavigable CopyToXmlNode(IXPathNavigable i_sourceNavi, XmlDocument i_copyToXml)
        {
            XmlNode copyToNavi = null;

            XmlElement sourceElem = i_sourceNavi as XmlElement;
            XmlText sourceText = i_sourceNavi as XmlText;

            if (sourceElem != null)
            {
                XmlElement copyToElem = i_copyToXml.CreateElement(sourceElem.Name);

                if (sourceElem.HasAttributes == true)
                {
                    // Attributes are copied by qualified name and value.
                    foreach (XmlAttribute at in sourceElem.Attributes)
                    {
                        copyToElem.SetAttribute(at.Name, at.Value);
                    }
                }

                if (sourceElem.HasChildNodes == true)
                {
                    foreach (XmlNode cn in sourceElem.ChildNodes)
                    {
                        XmlNode copyCNode = CopyToXmlNode(cn, i_copyToXml) as XmlNode;
                        // Children that return null, such as comments, are skipped, so the copy
                        // holds only elements and text.
                        if (copyCNode != null)
                        {
                            copyToElem.AppendChild(copyCNode);
                        }
                    }
                }

                copyToNavi = copyToElem;


            }
            else if (sourceText != null)
            {
                // A text node is copied by its character data alone.
                copyToNavi = i_copyToXml.CreateTextNode(sourceText.Data);
            }

            return copyToNavi;
        }

        /// <summary>
        /// Resolves the user file path once, builds the definition table once, and reloads the user
        /// document on every call. Any system error from the definition or user loading is rethrown
        /// as CDtBrowserXmlLoadException.
        /// </summary>
        private void initialize()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                #region ユーザ確定設定ファイルパス 取得

                if (string.IsNullOrEmpty(m_userXmlFilePath) == true)
                {
                    try
                    {
                        // GetUserOutputBarDataFolderPath is concatenated directly, so the returned
                        // folder path has to end with a separator.
                        m_userXmlFilePath = CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + "UserOutputBarList.xml";
                    }
                    catch (CDtOutputBarException)
                    {
                        m_userXmlFilePath = null;
                    }
                }
                #endregion
                try
                {
                    CDtXmlFileAccess access = new CDtXmlFileAccess();

                    #region 標準のリストの初期化

                    // The definition table is built only once, even when GetIconList(true) is
                    // called again.
                    if (m_basicXmlTable == null)
                    {
                        m_basicXmlTable = new Dictionary<string, XmlNode>();

                        XmlDocument initialXml = new XmlDocument();
                        // The main definition file is loaded first. Its load result is not
                        // checked, and setBasicXmlList ignores a missing or wrongly named root.
                        access.LoadXmlFile(ref initialXml, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "OutputBarIconList.xml");
                        setBasicXmlList(initialXml.DocumentElement);

                        // Extension definition files are listed by name in the
                        // OutputBarIconExtendXmls setting and are read from the same localized
                        // folder.
                        string[] iniFileNames = CDtOutputBarData.GetInstance().GetStringsData(DtOutputBarStringsData.OutputBarIconExtendXmls);
                        if (iniFileNames != null)
                        {
                            foreach (string fileName in iniFileNames)
                            {
                                // Each extension file has its own error handling. A duplicate
                                // functionName makes Dictionary.Add throw ArgumentException, which
                                // is logged, and the rest of that file is skipped while the other
                                // files still load.
                                try
                                {
                                    XmlDocument initialOuterFileXml = new XmlDocument();
                                    if (access.LoadXmlFile(ref initialOuterFileXml, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + fileName) == true)
                                    {
                                        continue;
                                    }
                                    setBasicXmlList(initialOuterFileXml.DocumentElement);
                                }
                                catch (NotSupportedException ex)
                                {
                                    CDtDefines.Logger.LogErrorException(ex);
                                }
                                catch (ArgumentException ex)
                                {
                                    CDtDefines.Logger.LogErrorException(ex);
                                }
                            }
                        }
                    }

                    #endregion

                    #region ユーザリストの初期化

                    // The user document is reloaded even when the definition table already exists.
                    loadUserXml();
                    #endregion
                }
                catch (SystemException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw new CDtBrowserXmlLoadException(ex.Message, ex);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Resets the user document, the icon table and the existence flag before loading, so no
        /// node from an earlier load stays mapped.
        /// </summary>
        private void loadUserXml()
        {
            m_outputBarUserListXml = new XmlDocument();
            m_userXmlTable = new Dictionary<CDtOutputIconInfo, XmlNode>();
            m_existUserFile = false;

            CDtXmlFileAccess access = new CDtXmlFileAccess();
            // The flag is set only when the file exists and loads. If the load fails, the empty
            // document is later filled with the defaults.
            if (File.Exists(m_userXmlFilePath) == true && access.LoadXmlFile(ref m_outputBarUserListXml, m_userXmlFilePath) == false)
            {
                m_existUserFile = true;
            }
        }

        /// <summary>
        /// Adds each OutputButton child that has a non-empty functionName to the definition table.
        /// A root other than a non-empty OutputButtons element adds nothing.
        /// </summary>
        private void setBasicXmlList(IXPathNavigable rootNavi)
        {
            XmlNode rootEle = rootNavi as XmlNode;
            if (rootEle == null || rootEle.Name.Equals("OutputButtons") == false || rootEle.HasChildNodes == false)
            {
                return;
            }

            foreach (XmlNode element in rootEle.ChildNodes)
            {
                if (element.Name.Equals("OutputButton") == true)
                {
                    XmlElement navElement = element as XmlElement;

                    if (navElement != null)
                    {
                        string functionName = navElement.GetAttribute("functionName");

                        if (string.IsNullOrEmpty(functionName) == false)
                        {
                            m_basicXmlTable.Add(functionName, navElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the bar list from the user document, or from the shipped defaults when there is
        /// no user file. Every icon then gets a unique ID.
        /// </summary>
        private void setIconList()
        {
            m_iconList = new Collection<CDtOutputIconViewModel>();

            if (m_existUserFile == true)
            {
                foreach (XmlNode childNavi in m_outputBarUserListXml.DocumentElement.ChildNodes)
                {
                    // A node that fails to build is left out of the list but stays in the
                    // document. Its error is recorded through SetIconException.
                    setIconListDetail(childNavi, m_iconList, m_userXmlTable, false);
                }
            }
            else
            {
                // With no user file, the default list is copied into the user document, built and
                // saved as the new user file.
                createDefaultUserXml(false);
            }

            // This runs after the list is complete, so new IDs are checked against every icon in
            // it.
            setAllIdCaseNullOrEmptyOrDuplicated(m_iconList);
        }

        /// <summary>
        /// Rebuilds the outer data from the disk copy of the user file. In outer mode
        /// setIconListDetail adds only to m_outerIconDataList, so m_iconList and m_userXmlTable are
        /// passed but left unchanged.
        /// </summary>
        private void setOuterIconDataList()
        {
            m_outerIconDataList = new Collection<CDtOuterOutputIconData>();
            if (m_existUserFile == true)
            {
                foreach (XmlNode childNavi in m_outputBarOuterUserListXml.DocumentElement.ChildNodes)
                {
                    setIconListDetail(childNavi, m_iconList, m_userXmlTable, true);
                }
            }
        }

        /// <summary>
        /// 出荷時状態のユーザリストを作成
        /// </summary>
        private void createDefaultUserXml(bool i_isOuter)
        {
            // The user document is empty at this point, because loadUserXml just replaced it, so
            // the copied root becomes its only root.
            CDtXmlFileAccess access = new CDtXmlFileAccess();
            XmlDocument defaultIconList = new XmlDocument();
            access.LoadXmlFile(ref defaultIconList, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "DefaultOutputBarList.xml");

            // If DefaultOutputBarList.xml fails to load, the copy is null and nothing is built or
            // saved.
            XmlElement addListNavi = CopyToXmlNode(defaultIconList.DocumentElement, m_outputBarUserListXml) as XmlElement;
            if (addListNavi != null)
            {
                m_outputBarUserListXml.AppendChild(addListNavi);

                // Extra default entries come from the files named by DefaultOutputBarExtendXmls. A
                // file that fails to load, or whose root is not a non-empty OutputButtons element,
                // is skipped.
                string[] iniFiles = CDtOutputBarData.GetInstance().GetStringsData(DtOutputBarStringsData.DefaultOutputBarExtendXmls);
                if (iniFiles != null)
                {
                    foreach (string fName in iniFiles)
                    {
                        XmlDocument initialOuterFileXml = new XmlDocument();
                        if (access.LoadXmlFile(ref initialOuterFileXml, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + fName) == true)
                        {
                            continue;
                        }

                        XmlElement initialOuterFileListNavi = initialOuterFileXml.DocumentElement;

                        if (initialOuterFileListNavi == null || initialOuterFileListNavi.Name.Equals("OutputButtons") == false || initialOuterFileListNavi.HasChildNodes == false)
                        {
                            continue;
                        }

                        // Iterating an XmlNode enumerates its children. Non-element children copy
                        // to text or null and are skipped.
                        foreach (XmlNode iconNavi in initialOuterFileListNavi)
                        {
                            XmlElement addNavi = CopyToXmlNode(iconNavi, m_outputBarUserListXml) as XmlElement;
                            if (addNavi != null)
                            {
                                addListNavi.AppendChild(addNavi);
                            }
                        }
                    }
                }

                if (addListNavi.HasChildNodes == true)
                {
                    IList<XmlNode> removeList = new Collection<XmlNode>();
                    foreach (XmlNode navi in addListNavi.ChildNodes)
                    {
                        XmlElement element = navi as XmlElement;
                        if (element != null)
                        {
                            // An entry without isDefault is marked before building so the plug-in
                            // can see it is a default entry. The mark is taken off again once the
                            // entry builds, and an entry that fails to build is queued for
                            // removal.
                            if (element.HasAttribute("isDefault") == false)
                            {
                                element.SetAttribute("isDefault", bool.TrueString);

                                if (setIconListDetail(navi, m_iconList, m_userXmlTable, i_isOuter) == true)
                                {
                                    element.RemoveAttribute("isDefault");
                                }
                                else
                                {
                                    removeList.Add(navi);
                                }
                            }
                            else
                            {
                                // An entry that already carried isDefault has it removed and is
                                // kept whether or not it builds.
                                element.RemoveAttribute("isDefault");
                                setIconListDetail(navi, m_iconList, m_userXmlTable, i_isOuter);
                            }
                        }
                    }

                    // Removal waits until the loop ends, because removing children while
                    // enumerating ChildNodes would break the enumeration.
                    if (removeList.Count > 0)
                    {
                        foreach (XmlNode r in removeList)
                        {
                            addListNavi.RemoveChild(r);
                        }
                    }
                }

                // Saves the trimmed default list as the user's file. The save result is not
                // checked.
                access.SaveXmlFile(m_outputBarUserListXml, m_userXmlFilePath);
            }
        }

        /// <summary>
        /// Rereads the user file into the separate outer document. When it loads, m_existUserFile
        /// is set and the outer data list is rebuilt. Otherwise both are left as they were.
        /// </summary>
        private void createOuterUserXml()
        {
            m_outputBarOuterUserListXml = new XmlDocument();
            CDtXmlFileAccess access = new CDtXmlFileAccess();
            if (File.Exists(m_userXmlFilePath) == true && access.LoadXmlFile(ref m_outputBarOuterUserListXml, m_userXmlFilePath) == false)
            {
                m_existUserFile = true;
                setOuterIconDataList();
            }
        }

        /// <summary>
        /// Clearing both lists makes the next setIconList or outer refresh start from an empty
        /// list.
        /// </summary>
        private void clearIconList()
        {
            m_iconList = null;
            m_outerIconDataList = null;
        }

        /// <summary>
        /// Mutex専用の処理
        /// </summary>
        private bool createMutex()
        {
            // A new handle is opened on the system-wide name on every call, and the field always
            // refers to the latest one.
            m_settingMutex = new Mutex(false, OUTPUTBARSETTINGS_MUTEX_NAME);
            try
            {
                // WaitOne with a zero timeout does not wait, so when another holder has the lock
                // the call fails at once with error code 006 and message MG_OTB_0159.
                if (m_settingMutex.WaitOne(0, false) == false)
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("006");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0159", errorCode), errorCode);
                }
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex is still acquired by this WaitOne, so it is released and then
                // acquired again on a new handle. If that second attempt fails, it throws error
                // code 007.
                releaseMutex();

                m_settingMutex = new Mutex(false, OUTPUTBARSETTINGS_MUTEX_NAME);
                if (m_settingMutex.WaitOne(0, false) == false)
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("007");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0159", errorCode), errorCode);
                }
            }

            // Returns true only when the lock was taken. Callers keep the result so that finally
            // releases only a lock they hold.
            return true;
        }

        /// <summary>
        /// Clears the field after releasing, so a second call does nothing.
        /// </summary>
        private void releaseMutex()
        {
            if (m_settingMutex != null)
            {
                m_settingMutex.ReleaseMutex();
                m_settingMutex = null;
            }
        }

        /// <summary>
        /// Gives every icon with an empty, null or repeated ID a new GUID. Repeats are compared
        /// without regard to case.
        /// </summary>
        private void setAllIdCaseNullOrEmptyOrDuplicated(IList<CDtOutputIconViewModel> i_iconList)
        {
            if (i_iconList == null)
            {
                return;
            }

            IList<string> idList = new Collection<string>();

            // Walking the list backward lets the last icon with a given ID keep it. For example,
            // with [X(a), Y(a)], Y keeps a and X gets a new GUID.
            foreach (CDtOutputIconViewModel icon in i_iconList.Reverse())
            {
                if (string.IsNullOrEmpty(icon.BaseIconInfo.Id) == false)
                {
                    if (idList.Any(x => x.Equals(icon.BaseIconInfo.Id, StringComparison.OrdinalIgnoreCase)))
                    {
                        CDtDefines.Logger.LogError("DisplayName:{0} ID:{1} duplicated. set new ID.", icon.BaseIconInfo.DisplayName, icon.BaseIconInfo.Id);

                        // Clearing the ID lets setId below assign a new one. The icon is also
                        // stored in the info's Tag.
                        icon.BaseIconInfo.Id = string.Empty;
                        icon.BaseIconInfo.Tag = icon;
                    }
                }

                setId(icon);
                // IDs are recorded after setId, so a newly made GUID also counts when later icons
                // are checked for repeats.
                idList.Add(icon.BaseIconInfo.Id);
            }
        }

        /// <summary>
        /// Only an empty ID is replaced. The new ID is saved through EditIcon, and a
        /// CDtOutputBarException from that save is logged and not thrown.
        /// </summary>
        private void setId(CDtOutputIconViewModel i_iconVM)
        {
            if (string.IsNullOrEmpty(i_iconVM.BaseIconInfo.Id) == true)
            {
                i_iconVM.BaseIconInfo.Id = getId();

                try
                {
                    EditIcon(i_iconVM.BaseIconInfo, i_iconVM.BaseIconInfo, DtCommandId.CreateNewNameIcon);
                }
                catch (CDtOutputBarException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
            }
        }

        /// <summary>
        /// Draws GUIDs until one matches no icon already in m_iconList. When the list is null, the
        /// first GUID is used.
        /// </summary>
        private string getId()
        {
            bool isExist = false;
            string newId = string.Empty;

            while (isExist == false)
            {
                newId = Guid.NewGuid().ToString();
                isExist = true;
                if (m_iconList == null)
                {
                    break;
                }

                if (m_iconList.Any(x => x.BaseIconInfo.Id.Equals(newId, StringComparison.OrdinalIgnoreCase)) == true)
                {
                    isExist = false;
                }
            }

            return newId;
        }

        private void setWorkIconList()
        {
            CDtXmlFileAccess access = new CDtXmlFileAccess();
            m_workIconXmlTable = new Dictionary<CDtOutputIconInfo, XmlNode>();
            m_workIconXml = new XmlDocument();
            bool existWorkXml = false;

            try
            {
                // The work list has its own file in the same user data folder.
                m_workIconXmlFilePath = CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + "WorkIconList.xml";
            }
            catch (CDtOutputBarException)
            {
                m_workIconXmlFilePath = null;
            }

            if (File.Exists(m_workIconXmlFilePath) == true && access.LoadXmlFile(ref m_workIconXml, m_workIconXmlFilePath) == false)
            {
                existWorkXml = true;
            }

            XmlDocument defaultWorkIconXml = new XmlDocument();
            // The default work list is loaded in both cases. It supplies the entries to merge into
            // an existing file or to build a new one from.
            access.LoadXmlFile(ref defaultWorkIconXml, CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "DefaultWorkIconList.xml");

            m_workIconList = new Collection<CDtOutputIconViewModel>();

            if (existWorkXml == true)
            {
                bool isChange = false;
                // Adds to the loaded work file the default entries whose ID is on the ribbon and
                // not yet in the file, and marks each one with isDefaultWork.
                XmlNode exportedNavi = appendDefaultWorkIconNode(defaultWorkIconXml.DocumentElement, m_workIconXml);
                foreach (XmlNode childNavi in exportedNavi.ChildNodes)
                {
                    setIconListDetail(childNavi, m_workIconList, m_workIconXmlTable, false);
                    XmlElement ele = childNavi as XmlElement;
                    // The marker is still on the node while the plug-in builds it, and is removed
                    // afterwards. Each removal means the document has changed.
                    if (ele != null && ele.HasAttribute("isDefaultWork") == true)
                    {
                        ele.RemoveAttribute("isDefaultWork");
                        isChange = true;
                    }
                }

                // The work file is saved only when at least one default entry was merged.
                if (isChange)
                {
                    access.SaveXmlFile(m_workIconXml, m_workIconXmlFilePath);
                }
            }
            else
            {
                // With no work file, the default list is copied, built and saved as the new work
                // file.
                createDefaultWorkIconXml(defaultWorkIconXml);
            }
        }

        /// <summary>
        /// Returns the root of the work document. If the source is null or has no children, nothing
        /// is added.
        /// </summary>
        private XmlNode appendDefaultWorkIconNode(XmlNode i_sourceNavi, XmlDocument io_appendToXml)
        {
            if (i_sourceNavi != null && i_sourceNavi.HasChildNodes == true)
            {
                foreach (XmlNode childNavi in i_sourceNavi.ChildNodes)
                {
                    // 全ての定義情報にIDが設定されていることが前提
                    XmlNode id = childNavi.SelectSingleNode("ID");
                    // A default entry without an ID node is logged and skipped.
                    if (id == null)
                    {
                        CDtDefines.Logger.LogError("ID Node not found at appendDefaultWorkIconNode.");
                    }
                    else
                    {
                        if (existsWorkIconId(id.InnerText) == true                                             // 指定のIDのアイコンが Ribbon 上に存在し
                            && io_appendToXml.DocumentElement.SelectSingleNode("OutputButton/ID[text()='" + id.InnerText + "']") == null)    // 出力ボタンリストWorkIconList.xmlベースのリストに該当のIDが存在しない場合に加える
                        {
                            // The copy is appended to the work document's root and is built by the
                            // caller's loop.
                            XmlElement addNavi = CopyToXmlNode(childNavi, io_appendToXml) as XmlElement;
                            if (addNavi != null)
                            {
                                addNavi.SetAttribute("isDefaultWork", bool.TrueString);
                                io_appendToXml.DocumentElement.AppendChild(addNavi);
                            }
                        }
                    }
                }
            }
            // The returned root's children include both the entries already saved and the ones
            // just merged.
            return io_appendToXml.DocumentElement;
        }

        /// <summary>
        /// Builds the work list from the defaults. An entry without an ID, an entry not on the
        /// ribbon, or an entry that fails to build is dropped, while entries already marked
        /// isDefaultWork are kept.
        /// </summary>
        private void createDefaultWorkIconXml(XmlDocument i_defaultWorkIconListXml)
        {
            // If the default work list failed to load, its root is null, the copy is null, and
            // nothing is built or saved.
            XmlElement addListNavi = CopyToXmlNode(i_defaultWorkIconListXml.DocumentElement, m_workIconXml) as XmlElement;

            if (addListNavi != null)
            {
                m_workIconXml.AppendChild(addListNavi);

                CDtXmlFileAccess XmlFileAccess = new CDtXmlFileAccess();

                // 全ての定義情報にIDが設定されていることが前提
                if (addListNavi.HasChildNodes == true)
                {
                    IList<XmlNode> removeList = new Collection<XmlNode>();

                    foreach (XmlNode navi in addListNavi.ChildNodes)
                    {
                        XmlElement addNavi = navi as XmlElement;

                        if (addNavi != null)
                        {
                            // Unmarked entries are marked before building so the plug-in can tell
                            // they are defaults. The mark is removed once they build.
                            if (addNavi.HasAttribute("isDefaultWork") == false)
                            {
                                addNavi.SetAttribute("isDefaultWork", bool.TrueString);

                                XmlNode id = addNavi.SelectSingleNode("ID");
                                if (id == null)
                                {
                                    CDtDefines.Logger.LogError("ID Node not found at createDefaultWorkIconXml.");
                                    removeList.Add(navi);
                                }
                                else
                                {
                                    if (existsWorkIconId(id.InnerText) == false)    // 指定のIDのアイコンが Ribbon 上に存在しない場合にリストを更新しない
                                    {
                                        removeList.Add(navi);
                                    }
                                    else
                                    {
                                        if (setIconListDetail(navi, m_workIconList, m_workIconXmlTable, false) == true)
                                        {
                                            addNavi.RemoveAttribute("isDefaultWork");
                                        }
                                        else
                                        {
                                            removeList.Add(navi);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An entry that already carried the marker has it removed and is
                                // kept whether or not it builds.
                                addNavi.RemoveAttribute("isDefaultWork");
                                setIconListDetail(navi, m_workIconList, m_workIconXmlTable, false);
                            }
                        }
                    }
                    // Removal waits until the loop ends so that ChildNodes is not changed while it
                    // is being enumerated.
                    if (removeList.Count > 0)
                    {
                        foreach (XmlNode r in removeList)
                        {
                            addListNavi.RemoveChild(r);
                        }
                    }
                }
                // Saves the built default list as the work file. The save result is not checked.
                XmlFileAccess.SaveXmlFile(m_workIconXml, m_workIconXmlFilePath);

            }
        }

        /// <summary>
        /// Ribbon（DefaultCustomizeTabList.xml）に定義のあるアイコンかどうか判定
        /// １つでも一致するものがあれば true
        /// </summary>
        private XmlDocument m_defaultTabListXml;
        /// <summary>
        /// Loads the ribbon tab list once, caches it, and returns true if any control with the
        /// given id sits in a tab that is not in the escape list. Any error is logged and gives
        /// false.
        /// </summary>
        private bool existsWorkIconId(string i_id)
        {
            try
            {
                if (m_defaultTabListXml == null)
                {
                    m_defaultTabListXml = new XmlDocument();
                    CIwFile.Load(ref m_defaultTabListXml, Path.Combine(CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH, "DefaultCustomizeTabList.xml"), false);
                }

                // The path matches Control elements under Group under Tab, so each match's
                // grandparent is its Tab element.
                var existsNodes = m_defaultTabListXml.DocumentElement.SelectNodes(string.Format(CultureInfo.InvariantCulture, "Tab/Group/Control[@id='{0}']", i_id));
                if (existsNodes.Count > 0)
                {
                    foreach (XmlNode existsNode in existsNodes)
                    {
                        // The grandparent is the Tab element, and its id attribute is checked
                        // against the escape list.
                        XmlElement parentNode = existsNode.ParentNode?.ParentNode as XmlElement;
                        if (parentNode != null)
                        {
                            // EscapeList（対象外タブ）に存在するタブ内のアイコンは対象としない
                            var tabId = parentNode.GetAttribute("id");
                            if (CDtRibbonEscapeData.Instance.EscapeTabIds.Contains(tabId) == false)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure, such as a missing tab list file, is logged and treated as if the icon
                // is not on the ribbon.
                CDtDefines.Logger.LogErrorException(e);
            }

            return false;
        }

        /// <summary>
        /// Builds one icon from a user or work node and records it. Normal mode adds it to the
        /// given list and table; outer mode adds only its outer data to m_outerIconDataList. It
        /// returns true only when something was added.
        /// </summary>
        private bool setIconListDetail(IXPathNavigable i_userNavi, IList<CDtOutputIconViewModel> io_iconList, IDictionary<CDtOutputIconInfo, XmlNode> io_targetTable, bool i_isOuter)
        {
            XmlElement userElement = i_userNavi as XmlElement;
            if (userElement != null)
            {
                if (userElement == null || userElement.Name.Equals("OutputButton") == false)
                {
                    return false;
                }

                string functionName = userElement.GetAttribute("functionName");

                // Nodes whose function is not in the definition table are skipped and give false
                // without an error being recorded.
                if (functionName != null && m_basicXmlTable.ContainsKey(functionName))
                {
                    XmlNode basicNavi = m_basicXmlTable[functionName];

                    try
                    {
                        // The plug-in combines the saved node with the definition node to build
                        // the icon.
                        CDtOutputIconViewModel icon = m_outputBarPlugInManager.GetIcon(functionName, userElement, basicNavi, i_isOuter) as CDtOutputIconViewModel;

                        if (icon != null)
                        {
                            if (i_isOuter == false)
                            {
                                io_iconList.Add(icon);
                                io_targetTable.Add(icon.BaseIconInfo, userElement);
                                return true;
                            }
                            else if (icon.OuterIconData != null)
                            {
                                // In outer mode an icon without outer data is not counted and
                                // gives false.
                                m_outerIconDataList.Add(icon.OuterIconData);
                                return true;
                            }
                        }
                    }
                    catch (CDtOutputBarException ex)
                    {
                        // For errors that ask for the button to be removed, the function name and
                        // node are attached, so the handler can later find and remove the node,
                        // for example through RemoveAutomaticIcon.
                        if (ex.IsButtonRemove == true)
                        {
                            ex.PlugInName = functionName;
                            ex.Tag = userElement;
                        }
                        // The error is recorded for GetIconExceptions instead of being thrown, so
                        // one bad node does not stop the rest of the list from loading.
                        SetIconException(ex);
                        return false;
                    }
                }
            }
            return false;
        }
    }
}
