/*
 * Keeps the list of monitor targets for new-document arrival, stores it in an XML definition file,
 * and loads the target limits from a separate XML config file in the same local folder. The
 * constructor creates the folder if needed, applies the config limits, and then either writes an
 * empty definition file or reads the existing one. Insert, remove, sort and seiton-fax update edit
 * the shared in-memory list in place and report each change as CDtUpdateTargetData in a list the
 * caller passes in. A seiton fax target also owns one SeitonFaxSubFolder entry for each of its
 * subfolders that is not already a normal target, so every edit keeps those entries in step.
 * SaveTargets refreshes the cached counts and the seiton add flag before writing, so those values
 * hold after any save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// The instance owns the target list and the XML accessor. The normal-target limit lives in the
    /// CDtMonitorTargetCountManager singleton, which this class updates but does not own.
    /// </summary>
    public class CDtMonitorTargetHandler : IDisposable
    {
        // The current number of monitor targets.
        private int m_currentNumberOfMonitorTargets;
        // The default maximum number of seiton fax monitor targets.
        public static readonly int DEFAULT_MAX_NUM_SEITON_FAX_TARGETS = 10;
        
        // default number of seiton fax monitor targets
        public static readonly int DEFAULT_MAX_NUM_SEITONFAX = 1;
        
        // The current number of seiton fax targets.
        private int m_currentNumberOfSeitonFax;

        // Store configuration file definitions
        public static readonly string TARGET_DIFINITION_FILE_DIRECTORYPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Current) + @"\";
        public static readonly string TARGET_DIFINITION_FILE_NAME = @"MonitorTargetDefinition.xml";
        public static readonly string MONITOR_CONFIG_FILE_NAME = @"MonitorConfig.xml";
        /// <summary>
        /// The directory path ends in a backslash, so each file name is joined by plain string
        /// concatenation. Both files share that local application-data folder.
        /// </summary>
        public static readonly string TARGET_DIFINITION_FILE_PATH = CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_DIRECTORYPATH + CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_NAME;
        public static readonly string MONITOR_CONFIG_FILE_PATH = CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_DIRECTORYPATH + CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_NAME;


        /// <summary>
        /// The element names of the definition file. The root holds a TargetList, and each
        /// CDtMonitorTarget element in it holds CabinetPath, FolderPath, Type and, for seiton fax,
        /// a SeitonFaxTargetList whose children are written as FolderPath elements. The reader and
        /// the writer must use the same names.
        /// </summary>
        public static readonly string XML_ROOTNODE_MONITORTARGETLIST = "CDtMonitorTargetList";
        public static readonly string XML_NODE_TARGETLIST = "TargetList";
        public static readonly string XML_NODE_MONITORTARGET = "CDtMonitorTarget";
        public static readonly string XML_NODE_CABINETPATH = "CabinetPath";
        public static readonly string XML_NODE_FOLDERPATH = "FolderPath";
        public static readonly string XML_NODE_TYPE = "Type";
        public static readonly string XML_NODE_SEITONFAXTARGETLIST = "SeitonFaxTargetList";

        /// <summary>
        /// The element names read from the monitor config file. If either child element is missing,
        /// the reader uses that value's default.
        /// </summary>
        public static readonly string XML_ROOTNODE_MONITORCONFIG = "CDtMonitorConfig";
        public static readonly string XML_NODE_MAXTARGETS = "MaxTargets";
        public static readonly string XML_NODE_MAXSEITONFAXTARGETS = "MaxSeitonFaxTargets";

        /// <summary>
        /// A process-wide callback that gets the cabinet path and folder path after each
        /// InsertMonitorTarget call. It is static, so one SetAction call affects every handler
        /// instance.
        /// </summary>
        private static Action<string, string> s_ac = null;


        /// <summary>
        /// The maximum number of seiton fax monitor targets.
        /// </summary>
        private int m_maximumSeitonFaxMonitorTargets = DEFAULT_MAX_NUM_SEITON_FAX_TARGETS;
        /// <summary>
        /// Get/Set the maximum number of seiton fax monitor targets.
        /// </summary>
        public int MaximumSeitonFaxMonitorTargets
        {
            // Starts at DEFAULT_MAX_NUM_SEITON_FAX_TARGETS (10) and is replaced by the config
            // value. The add check in this class compares against m_maximumSeitonFax, not this
            // value.
            get { return this.m_maximumSeitonFaxMonitorTargets; }
            set { this.m_maximumSeitonFaxMonitorTargets = value; }
        }

        /// <summary>
        /// The maximum number of seiton fax.
        /// </summary>
        private int m_maximumSeitonFax = DEFAULT_MAX_NUM_SEITONFAX;
        /// <summary>
        /// Get the maximum number of seiton fax.
        /// </summary>
        public int MaximumSeitonFax
        {
            // Starts at DEFAULT_MAX_NUM_SEITONFAX (1), and nothing in this class assigns it again.
            // It is the limit used to compute IsEnableSeitonFaxAdd.
            get { return this.m_maximumSeitonFax; }
        }

        /// <summary>
        /// Get the current number of monitor targets.
        /// </summary>
        public int CurrentNumberOfMonitorTargets
        {
            get { return m_currentNumberOfMonitorTargets; }
        }

        /// <summary>
        /// Get the current number of seiton fax targets.
        /// </summary>
        public int CurrentNumberOfSeitonFax
        {
            get { return m_currentNumberOfSeitonFax; }
        }

        /// <summary>
        /// True :Add a seiton fax is possible
        /// </summary>
        private bool m_isEnableSeitonFaxAdd;
        /// <summary>
        /// True :Add a seiton fax is possible
        /// </summary>
        public bool IsEnableSeitonFaxAdd
        {
            // Only ReadTargets, SaveTargets and SetMaximumNumberOfTargets recompute this flag.
            // With the maximum of 1, it is true while SeitonFaxCount is 0 and false once one
            // seiton fax setting exists.
            get { return m_isEnableSeitonFaxAdd; }
        }

        /// <summary>
        /// The CDtMonitorTargetList object.
        /// </summary>
        private CDtMonitorTargetList m_targetList;
        /// <summary>
        /// Get/Set the CDtMonitorTargetList object.
        /// </summary>
        public CDtMonitorTargetList TargetList
        {
            // Replacing the list through this setter does not refresh the cached counts or the
            // seiton add flag. Those change on the next save or read.
            get { return m_targetList; }
            set { m_targetList = value; }
        }

        /// <summary>
        /// True :It already disposed
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// The object which safe reads and writes XML Document.
        /// </summary>
        private CDtXMLDocAccessor m_xmlDifinitionAccessor;

        /// <summary>
        /// True :It saving of a monitor object is impossible 
        /// </summary>
        private bool m_isWriteAccessFailed;
        /// <summary>
        /// Get whether the last write access failed
        /// </summary>
        public bool IsWriteAccessFailed
        {
            // SaveTargetDefinitionFile clears this flag after a successful XMLSave. It sets the
            // flag only when the save throws CDtBaseXmlLoadException, so other exception types
            // leave the flag unchanged.
            get { return m_isWriteAccessFailed; }
        }

        /// <summary>
        /// Get the number of monitor targets.
        /// </summary>
        public int MonitorTargetCountWithoutSeitonFaxCount
        {
            get
            {
                // Counts every entry whose IsNormalFolderOrSearchConditionSetting is true,
                // scanning TargetList on each access. An empty list gives 0.
                int productCount = 0;

                if (m_targetList.TargetList.Count > 0)
                {
                    foreach (CDtMonitorTarget target in m_targetList.TargetList)
                    {
                        if (target.IsNormalFolderOrSearchConditionSetting)
                        {
                            productCount++;
                        }
                    }
                }

                return productCount;
            }
        }

        /// <summary>
        /// Get the number of seiton fax targets.
        /// </summary>
        public int SeitonFaxCount
        {
            get
            {
                // Counts entries whose IsSeitonFaxSetting is true. SaveTargets and ReadTargets
                // copy this into m_currentNumberOfSeitonFax to decide whether another seiton fax
                // may be added.
                int productCount = 0;

                if (m_targetList.TargetList.Count > 0)
                {
                    foreach (CDtMonitorTarget target in m_targetList.TargetList)
                    {
                        if (target.IsSeitonFaxSetting)
                        {
                            productCount++;
                        }
                    }
                }

                return productCount;
            }
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtMonitorTargetHandler()
        {
            try
            {
                // Construction order matters: the accessor and the empty list must exist before
                // SaveTargets or ReadTargets runs, the folder must exist before the first save,
                // and the config must be applied before targets are read.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                m_xmlDifinitionAccessor = new CDtXMLDocAccessor();

                m_disposed = false;

                m_targetList = new CDtMonitorTargetList();

                //If there is no directory, create it.
                DirectoryInfo di = new DirectoryInfo(TARGET_DIFINITION_FILE_DIRECTORYPATH);
                // Only the directory is created here. A missing definition file is handled below
                // by writing one from the still-empty list.
                if (!di.Exists)
                {
                    CDtDefines.Logger.LogComment(65535u, "Directory is not found. create new directory({0})", TARGET_DIFINITION_FILE_DIRECTORYPATH);
                    di.Create();
                }

                // Get the monitoring config file.  If it exists, read it; otherwise, just get defaults.
                if (File.Exists(MONITOR_CONFIG_FILE_PATH))
                {
                    // ReadConfigFile throws CDtMonitorTargetSettingException on any read failure.
                    // The catch blocks below rethrow that exception as is, so a corrupt config
                    // file makes construction fail.
                    CDtMonitorConfig monitorConfig = ReadConfigFile();

                    // Set the maximum number of results and maximum number of Seiton results.
                    CDtMonitorTargetCountManager.Instance.MaxTargetCount = monitorConfig.MaxTargets;
                    // The normal-target limit goes to the shared count manager, while the seiton
                    // fax target limit stays on this instance.
                    this.MaximumSeitonFaxMonitorTargets = monitorConfig.MaxSeitonFaxTargets;
                }

                // On a first run the empty list is saved, which creates a definition file with an
                // empty TargetList. Otherwise the file is parsed into m_targetList.
                if (!File.Exists(TARGET_DIFINITION_FILE_PATH))
                {
                    SaveTargets();
                }
                else
                {
                    ReadTargets();
                }

                return;
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                CDtDefines.Logger.LogErrorException(fileNotFoundException);
                throw;
            }
            catch (CDtBaseXmlLoadException bsxe)
            {
                // Exceptions leave the constructor in four ways. A missing file is logged and
                // rethrown, XML load failures are wrapped as CDtMonitorXmlLoadException, setting
                // exceptions pass through unchanged, and anything else is logged and wrapped as
                // CDtMonitorTargetSettingException.
                throw CDtMonitorXmlLoadException.NewInstance(bsxe);
            }
            catch (CDtMonitorTargetSettingException)
            {
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtMonitorTargetSettingException("setting imposible", exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// An insertion processing of a MonitorTarget.
        /// </summary>
        /// <param name="i_insertMonitorTarget"> Monitor target</param>
        /// <param name="i_index">Monitor target insertion position</param>
        /// <param name="i_checkEnableMonitorAdd">To check whether you can AddMonitorTarget</param>
        /// <param name="i_canSaveTarget">Enable SaveTarget</param>
        /// <param name="o_resultList">SaveTargetDefinition write failed</param>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void InsertMonitorTarget(CDtMonitorTarget i_insertMonitorTarget, int? i_index, bool i_checkEnableMonitorAdd, bool i_canSaveTarget, IList<CDtUpdateTargetData> o_resultList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("InsertMonitorTarget"),
                    "CabinetPath={0};FolderPath={1};MonitorTargetType={2}",
                    (i_insertMonitorTarget == null) ? new object[] { string.Empty, string.Empty, DtMonitorTargetType.None } : new object[] { i_insertMonitorTarget.CabinetPath, i_insertMonitorTarget.FolderPath, i_insertMonitorTarget.MonitorTargetType });

                // The ArgumentException thrown here is caught by the general handler below, so the
                // caller receives it wrapped in CDtMonitorTargetSettingException.
                if (i_insertMonitorTarget == null || string.IsNullOrEmpty(i_insertMonitorTarget.CabinetPath) || string.IsNullOrEmpty(i_insertMonitorTarget.FolderPath) || o_resultList == null)
                {
                    throw new ArgumentException("Argument is illegal");
                }

                // The limit check runs only when the caller asks for it; SortTargetList skips it
                // because it re-adds existing entries. Seiton fax settings are gated by the cached
                // IsEnableSeitonFaxAdd flag, and everything else by RemainTargetCount on the
                // shared count manager.
                if (i_checkEnableMonitorAdd)
                {
                    if (i_insertMonitorTarget.IsSeitonFaxSetting)
                    {
                        if (!IsEnableSeitonFaxAdd)
                        {
                            CDtDefines.Logger.LogError("CDtOutOfMaximumTargetException(SeitonFaxMonitorTargetCount={0})", this.SeitonFaxCount);
                            throw new CDtOutOfMaximumTargetException("Over maximum of targets", i_insertMonitorTarget.MonitorTargetType);
                        }
                    }
                    else if (CDtMonitorTargetCountManager.Instance.RemainTargetCount <= 0)
                    {
                        CDtDefines.Logger.LogError("CDtOutOfMaximumTargetException(MonitorTargetCountWithoutSeitonFaxCount={0})", this.MonitorTargetCountWithoutSeitonFaxCount);
                        throw new CDtOutOfMaximumTargetException("Over maximum of targets", DtMonitorTargetType.Normal);
                    }
                }

                // A target the list already contains is neither added nor saved, and o_resultList
                // stays unchanged. The callback below still runs.
                if (!m_targetList.Contains(i_insertMonitorTarget))
                {
                    if (i_index != null)
                    {
                        m_targetList.InsertTarget((int)i_index, i_insertMonitorTarget);
                    }
                    else
                    {
                        m_targetList.AddTarget(i_insertMonitorTarget);
                    }

                    // The Add record goes into the caller's list. Further Add records for
                    // subfolders are appended after it, or the list is replaced by a single Change
                    // record in the normal-folder case.
                    o_resultList.Add(new CDtUpdateTargetData(i_insertMonitorTarget, DtUpdateTargetStatus.Add));

                    if (i_insertMonitorTarget.MonitorTargetType.Equals(DtMonitorTargetType.SeitonFax))
                    {
                        // The offset counts only subfolders that are actually inserted. For
                        // example, inserting at index 2 with subfolders A and B, where A is
                        // already a normal target, puts B's entry at 3. If neither is a normal
                        // target, A goes to 3 and B goes to 4.
                        int seitonSubFolderTargetNum = 1;
                        foreach (string seitonSubFolder in i_insertMonitorTarget.SeitonFaxTargetList)
                        {
                            // With the same folders, when you register a normal and seiton right of the other side,
                            // Processing will not be carried out until the removal.
                            CDtMonitorTarget normalFolder = new CDtMonitorTarget(i_insertMonitorTarget.CabinetPath, seitonSubFolder, DtMonitorTargetType.Normal);
                            // A subfolder that is already a normal target gets no
                            // SeitonFaxSubFolder entry, so the folder appears only once in the
                            // list.
                            if (!m_targetList.Contains(normalFolder))
                            {
                                CDtMonitorTarget seitonFaxSubFolderTarget = new CDtMonitorTarget(i_insertMonitorTarget.CabinetPath, seitonSubFolder, DtMonitorTargetType.SeitonFaxSubFolder);

                                if (i_index != null)
                                {
                                    m_targetList.InsertTarget((int)i_index + seitonSubFolderTargetNum, seitonFaxSubFolderTarget);
                                }
                                else
                                {
                                    m_targetList.AddTarget(seitonFaxSubFolderTarget);
                                }

                                o_resultList.Add(new CDtUpdateTargetData(seitonFaxSubFolderTarget, DtUpdateTargetStatus.Add));

                                seitonSubFolderTargetNum++;
                            }
                        }
                    }
                    else if (i_insertMonitorTarget.MonitorTargetType.Equals(DtMonitorTargetType.Normal))
                    {
                        // This probe has the new target's folder with the SeitonFaxSubFolder type,
                        // which detects the case where the folder was being watched only as part
                        // of a seiton fax.
                        CDtMonitorTarget deltaSeitonSubFolderTarget = new CDtMonitorTarget(i_insertMonitorTarget.CabinetPath, i_insertMonitorTarget.FolderPath, DtMonitorTargetType.SeitonFaxSubFolder);
                        if (m_targetList.Contains(deltaSeitonSubFolderTarget))
                        {
                            m_targetList.RemoveTarget(deltaSeitonSubFolderTarget);

                            // Target with the notification to the list of the status and
                            // It places the Update target that begins to receive notification of the fax of it.
                            o_resultList.Clear();
                            // Instead of separate Remove and Add records, the caller gets one
                            // Change record that links the new normal target with the subfolder
                            // entry it replaced.
                            o_resultList.Add(new CDtUpdateTargetData(i_insertMonitorTarget, DtUpdateTargetStatus.Change, deltaSeitonSubFolderTarget));
                        }
                    }

                    // SortTargetList passes false and saves once at the end. SaveTargets also
                    // refreshes the cached counts and the seiton add flag.
                    if (i_canSaveTarget)
                    {
                        SaveTargets();
                    }
                }

                // The callback receives the requested paths whether or not the target was new. By
                // this point a null target has already been rejected above.
                if (s_ac != null)
                {
                    s_ac(i_insertMonitorTarget.CabinetPath, i_insertMonitorTarget.FolderPath);
                }
            }
            catch (CDtOutOfMaximumTargetException)
            {
                throw;
            }
            catch (CDtBaseXmlLoadException bsxe)
            {
                throw CDtMonitorXmlLoadException.NewInstance(bsxe);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtMonitorTargetSettingException("Setting is failed", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("InsertMonitorTarget"), null, null);
            }
        }

        /// <summary>
        /// set action
        /// </summary>
        public static void SetAction(Action<string, string> action)
        {
            // Passing null turns the insert callback off. Each call replaces the previous callback
            // for all instances.
            s_ac = action;
        }

        /// <summary>
        /// Remove from a list, referring a monitor target.
        /// </summary>
        /// <param name="i_target">Monitor target</param>
        /// <param name="i_canSaveTarget">Enable SaveTarget</param>
        /// <param name="o_resultList">Target with status and target with the notification(SaveTargetDefinition write failed)</param>
        public void RemoveMonitorTarget(CDtMonitorTarget i_target, bool i_canSaveTarget, IList<CDtUpdateTargetData> o_resultList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("RemoveMonitorTarget"),
                    "CabinetPath={0};FolderPath={1};MonitorTargetType={2}",
                    (i_target == null) ? new object[] { string.Empty, string.Empty, DtMonitorTargetType.None } : new object[] { i_target.CabinetPath, i_target.FolderPath, i_target.MonitorTargetType });

                // Any ArgumentException thrown here reaches the caller wrapped in
                // CDtMonitorTargetSettingException by the general catch below.
                if (i_target == null || string.IsNullOrEmpty(i_target.CabinetPath) || string.IsNullOrEmpty(i_target.FolderPath) || o_resultList == null)
                {
                    throw new ArgumentException("Argument is illegal");
                }

                // The stored instance is looked up and removed, not the argument. So the Remove
                // record and the later seiton checks use the saved type and subfolder list.
                CDtMonitorTarget deleteTarget = m_targetList.GetMonitorTarget(i_target);
                if (deleteTarget == null)
                {
                    CDtDefines.Logger.LogError("specified folder is not defined");
                    throw new CDtMonitorTargetSettingException("specified folder is not defined");
                }

                m_targetList.RemoveTarget(deleteTarget);

                o_resultList.Add(new CDtUpdateTargetData(deleteTarget, DtUpdateTargetStatus.Remove));

                // Seiton and toiwngo if you delete the removal.
                // Also remove of subfolder monitoring is carried out, it excludes from an update notification target
                if (deleteTarget.MonitorTargetType.Equals(DtMonitorTargetType.SeitonFax))
                {
                    // Each subfolder entry the seiton fax created is taken out of the list. A
                    // Remove record is added only when the folder is not also a normal target,
                    // because a normal target keeps that folder watched.
                    foreach (string seitonSubFolder in deleteTarget.SeitonFaxTargetList)
                    {
                        CDtMonitorTarget seitonFaxSubFolderTarget = new CDtMonitorTarget(deleteTarget.CabinetPath, seitonSubFolder, DtMonitorTargetType.SeitonFaxSubFolder);
                        if (m_targetList.Contains(seitonFaxSubFolderTarget))
                        {
                            m_targetList.RemoveTarget(seitonFaxSubFolderTarget);
                        }

                        CDtMonitorTarget normalTarget = new CDtMonitorTarget(deleteTarget.CabinetPath, seitonSubFolder, DtMonitorTargetType.Normal);
                        if (!m_targetList.Contains(normalTarget))
                        {
                            o_resultList.Add(new CDtUpdateTargetData(seitonFaxSubFolderTarget, DtUpdateTargetStatus.Remove));
                        }
                    }
                }
                else if (deleteTarget.MonitorTargetType.Equals(DtMonitorTargetType.Normal))
                {
                    // Only the first SeitonFax entry in list order is examined. Seiton settings of
                    // other types are not considered here.
                    CDtMonitorTarget seitonTarget = null;

                    foreach (CDtMonitorTarget target in m_targetList.TargetList)
                    {
                        if (target.MonitorTargetType.Equals(DtMonitorTargetType.SeitonFax))
                        {
                            seitonTarget = target;
                            break;
                        }
                    }

                    // When the same folder with just the seiton and removal of the folder is setting both,
                    // It is necessary to check with update notification.
                    if (seitonTarget != null && seitonTarget.SeitonFaxTargetList.Contains(deleteTarget.FolderPath))
                    {
                        // The insert position starts right after the seiton target and moves past
                        // each of its subfolder entries still present before the deleted folder.
                        // For example, with the seiton at 0, subfolders [A, B, C], A present and B
                        // being deleted, the index goes 1, then 2 for A, and B's entry is inserted
                        // at 2.
                        int index = m_targetList.GetIndex(seitonTarget) + 1;
                        foreach (string seitonSubFolder in seitonTarget.SeitonFaxTargetList)
                        {
                            CDtMonitorTarget seitonFaxSubFolderTarget = new CDtMonitorTarget(seitonTarget.CabinetPath, seitonSubFolder, DtMonitorTargetType.SeitonFaxSubFolder);
                            if (m_targetList.Contains(seitonFaxSubFolderTarget))
                            {
                                index++;
                            }

                            // When the deleted normal folder is one of the seiton subfolders, it
                            // is put back as a SeitonFaxSubFolder entry. The result list is then
                            // replaced by one Change record, so the caller sees a change of type
                            // rather than a loss of monitoring.
                            if (deleteTarget.FolderPath.Equals(seitonSubFolder))
                            {
                                m_targetList.InsertTarget(index, seitonFaxSubFolderTarget);
                                o_resultList.Clear();
                                o_resultList.Add(new CDtUpdateTargetData(seitonFaxSubFolderTarget, DtUpdateTargetStatus.Change, deleteTarget));
                                break;
                            }
                        }
                    }
                }

                // The save happens after all list edits, so the file and the cached counts reflect
                // the final state.
                if (i_canSaveTarget)
                {
                    SaveTargets();
                }
            }
            catch (CDtBaseXmlLoadException bsxe)
            {
                throw CDtMonitorXmlLoadException.NewInstance(bsxe);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtMonitorTargetSettingException("Setting is failed", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("RemoveMonitorTarget"), null, null);
            }
        }

        /// <summary>
        /// Sort of a list, referring a monitor target.
        /// </summary>
        /// <param name="i_sortedTargetList">List of a sort after</param>
        public void SortTargetList(ArrayList i_sortedTargetList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("SortTargetList"), null, null);

                if (i_sortedTargetList == null)
                {
                    throw new ArgumentException("Argument is illegal");
                }

                // The sorted list must have the same number of entries as SettingList, which is
                // also the list the definition file is written from, and every entry must already
                // be in the target list.
                if (i_sortedTargetList.Count != m_targetList.SettingList.Count)
                {
                    throw new ArgumentException("ListCount is not same");
                }

                foreach (CDtMonitorTarget monitorTarget in i_sortedTargetList)
                {
                    if (!m_targetList.Contains(monitorTarget))
                    {
                        throw new ArgumentException("SortedTargetList's monitorTarget is not found");
                    }
                }

                // The order counts as changed as soon as one position holds a different folder
                // path, compared without regard to case. If nothing differs, no edit or save
                // happens.
                bool sorted = false;
                for (int order = 0; order < m_targetList.SettingList.Count; order++)
                {
                    CDtMonitorTarget afterSortTarget = i_sortedTargetList[order] as CDtMonitorTarget;
                    CDtMonitorTarget beforeSortTarget = m_targetList.SettingList[order] as CDtMonitorTarget;

                    if (!afterSortTarget.FolderPath.Equals(beforeSortTarget.FolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        sorted = true;
                        break;
                    }
                }

                if (sorted)
                {
                    IList<CDtUpdateTargetData> tempList = new List<CDtUpdateTargetData>();
                    foreach (CDtMonitorTarget monitorTarget in i_sortedTargetList)
                    {
                        // Each target is removed and then appended with a null index. Going
                        // through the sorted list this way rebuilds the list in the new order, and
                        // Remove and Insert take seiton subfolder entries out and back in next to
                        // their owner. The scratch result list is not returned.
                        CDtMonitorTarget beforeMonitorTarget = this.GetMonitorTarget(monitorTarget.CabinetPath, monitorTarget.FolderPath);
                        RemoveMonitorTarget(beforeMonitorTarget, false, tempList);
                        InsertMonitorTarget(beforeMonitorTarget, null, false, false, tempList);
                    }
                    // A single save covers the whole reorder, because every Remove and Insert call
                    // above was told not to save.
                    SaveTargets();
                }
            }
            catch (CDtBaseXmlLoadException bsxe)
            {
                throw CDtMonitorXmlLoadException.NewInstance(bsxe);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtMonitorTargetSettingException("Setting is failed", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("SortTargetList"), null, null);
            }
        }

        /// <summary>
        /// Acquisition of the monitor target list
        /// </summary>
        /// <param name="i_cabinetPath">localfolderPath</param>
        /// <returns>ArrayList of MonitorTarget</returns>
        public ArrayList EnumMonitorTargets(string i_cabinetPath)
        {
            ArrayList monitorTargetList = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("EnumMonitorTargets"),
                    "i_cabinetPath={0}",
                    i_cabinetPath);

                if (string.IsNullOrEmpty(i_cabinetPath))
                {
                    throw new ArgumentException("Argument is illegal");
                }

                // Matching uses the current culture and ignores case. Each match passes through
                // Clone before it is returned, and an empty result is an empty ArrayList, not
                // null.
                monitorTargetList = new ArrayList();
                foreach (CDtMonitorTarget monitorTarget in m_targetList.TargetList)
                {
                    if (i_cabinetPath.Equals(monitorTarget.CabinetPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        monitorTargetList.Add(monitorTarget.Clone());
                    }
                }

                return monitorTargetList;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtMonitorTargetSettingException("Operation failed", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("EnumMonitorTargets"),
                    "Count", (monitorTargetList == null) ? 0 : monitorTargetList.Count);
            }
        }

        /// <summary>
        /// Confirmation of the monitor target
        /// </summary>
        /// <param name="i_cabinetPath">localfolderPath</param>
        /// <param name="i_folderPath">FolderPath</param>
        /// <returns>True:isMonitorTarget</returns>
        public bool IsMoniorTarget(string i_cabinetPath, string i_folderPath)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("IsMoniorTarget"),
                    "i_cabinetPath={0};i_folderPath={1}",
                    i_cabinetPath, i_folderPath);

                // An argument error thrown inside GetMonitorTarget arrives here already wrapped,
                // so it is wrapped a second time. A target that exists but is not actively
                // monitoring gives false.
                CDtMonitorTarget monitoringTarget = GetMonitorTarget(i_cabinetPath, i_folderPath);

                /* return true only if it is an active monitoring target */
                if (monitoringTarget != null &&
                    monitoringTarget.IsMonitoring)
                {
                    result = true;
                }

                return result;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtMonitorTargetSettingException("Operation failed", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("IsMoniorTarget"),
                    "result={0}", result);
            }
        }

        /// <summary>
        /// Get monitor target object.
        /// </summary>
        /// <param name="i_cabinetPath">The cabinet path containing the folder.</param>
        /// <param name="i_folderPath">The folder path of the monitor target.</param>
        /// <returns>The monitor target object for the given folder.</returns>
        public CDtMonitorTarget GetMonitorTarget(string i_cabinetPath, string i_folderPath)
        {
            CDtMonitorTarget monitorTarget = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("GetMonitorTarget"),
                    "i_cabinetPath={0};i_folderPath={1}",
                    i_cabinetPath, i_folderPath);

                if (i_cabinetPath == null || string.IsNullOrEmpty(i_folderPath))
                {
                    throw new ArgumentException("Argument is illegal");
                }

                // The list lookup uses only the folder path. The cabinet path is only checked for
                // null, so an empty string passes.
                return m_targetList.GetMonitorTarget(i_folderPath);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtMonitorTargetSettingException("Operation failed", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("GetMonitorTarget"),
                    "result={0}", monitorTarget);
            }
        }

        /// <summary>
        /// Get monitor target type.
        /// </summary>
        /// <param name="i_cabinetPath">The cabinet path containing the folder.</param>
        /// <param name="i_folderPath">The folder path of the monitor target.</param>
        /// <returns>The monitor target type.</returns>
        public DtMonitorTargetType GetMonitorTargetType(string i_cabinetPath, string i_folderPath)
        {
            DtMonitorTargetType monitorTargetType = DtMonitorTargetType.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("GetMonitorTargetType"),
                    "i_cabinetPath={0};i_folderPath={1}",
                    i_cabinetPath, i_folderPath);

                if (i_cabinetPath == null || string.IsNullOrEmpty(i_folderPath))
                {
                    throw new ArgumentException("Argument is illegal");
                }

                // The lookup uses only the folder path, like GetMonitorTarget. The local variable
                // keeps None and is only used for the log line in the finally block.
                return m_targetList.GetMonitorTargetType(i_folderPath);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtMonitorTargetSettingException("Operation failed", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("GetMonitorTargetType"),
                    "result={0}", monitorTargetType);
            }
        }

        /// <summary>
        /// Maximum number of registered
        /// </summary>
        /// <param name="i_num">Maximum number of monitor targets</param>
        public void SetMaximumNumberOfTargets(int i_num, int i_seitonNum)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("SetMaximumNumberOfTargets"),
                    "i_num={0} i_seitonNum={1}", i_num, i_seitonNum);

                // When the config file exists and reads correctly, its values are used and both
                // arguments are ignored. The arguments apply only when there is no file or it
                // cannot be read.
                CDtMonitorConfig monitorConfig = null;

                if (File.Exists(MONITOR_CONFIG_FILE_PATH))
                {
                    try
                    {
                        monitorConfig = ReadConfigFile();
                    }
                    catch (CDtMonitorTargetSettingException)
                    {
                        // The config file could not be read; use the given values.
                        monitorConfig = new CDtMonitorConfig();

                        // Range 1-20. Otherwise, use the default.
                        if (i_num >= 1 && i_num <= 20)
                        {
                            // Values from 1 to 20 are accepted. For example, 0 or 25 falls back to
                            // CDtMonitorTargetCountManager.DEFAULT_MAX_TARGETS, and for the seiton
                            // fax value to 10.
                            monitorConfig.MaxTargets = i_num;
                        }
                        else
                        {
                            monitorConfig.MaxTargets = CDtMonitorTargetCountManager.DEFAULT_MAX_TARGETS;
                        }

                        // Range 1-20. Otherwise, use the default.
                        if (i_seitonNum >= 1 && i_seitonNum <= 20)
                        {
                            monitorConfig.MaxSeitonFaxTargets = i_seitonNum;
                        }
                        else
                        {
                            monitorConfig.MaxSeitonFaxTargets = CDtMonitorTargetHandler.DEFAULT_MAX_NUM_SEITON_FAX_TARGETS;
                        }
                    }
                }
                else
                {
                    // The same 1 to 20 check as in the fallback above. Nothing is written to the
                    // config file here; the chosen values only change the limits in memory.
                    monitorConfig = new CDtMonitorConfig();

                    // Range 1-20. Otherwise, use the default.
                    if (i_num >= 1 && i_num <= 20)
                    {
                        monitorConfig.MaxTargets = i_num;
                    }
                    else
                    {
                        monitorConfig.MaxTargets = CDtMonitorTargetCountManager.DEFAULT_MAX_TARGETS;
                    }

                    // Range 1-20. Otherwise, use the default.
                    if (i_seitonNum >= 1 && i_seitonNum <= 20)
                    {
                        monitorConfig.MaxSeitonFaxTargets = i_seitonNum;
                    }
                    else
                    {
                        monitorConfig.MaxSeitonFaxTargets = CDtMonitorTargetHandler.DEFAULT_MAX_NUM_SEITON_FAX_TARGETS;
                    }
                }

                // Maximum number of results.
                CDtMonitorTargetCountManager.Instance.MaxTargetCount = monitorConfig.MaxTargets;

                // Whether the additions of seiton subfolder are possible.
                if (m_currentNumberOfSeitonFax < m_maximumSeitonFax)
                {
                    // The flag is recomputed from the cached count and m_maximumSeitonFax, which
                    // this method does not change. So it only comes back in line with the list
                    // after a previous read or save.
                    m_isEnableSeitonFaxAdd = true;
                }
                else
                {
                    m_isEnableSeitonFaxAdd = false;
                }

                // Maximum number of Seiton results.
                this.MaximumSeitonFaxMonitorTargets = monitorConfig.MaxSeitonFaxTargets;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("SetMaximumNumberOfTargets"), null, null);
            }
        }

        /// <summary>
        /// Updates seiton monitor target.
        /// </summary>
        /// <param name="i_target">The seiton monitor target who will be updated.</param>
        /// <param name="i_removeSeitonFaxSubFolderList">The removed seiton subfolder list who was added by seiton. When updating, this machine must be deleted from its seiton.</param>
        /// <param name="i_removeTarget">The removed monitor target.</param>
        /// <param name="i_addTarget">The added monitor target.</param>
        /// <param name="o_resultList">The target with status and The target with the notification which includes their status targets.</param>
        public void UpdateSeitonFaxTarget(CDtMonitorTarget i_target, ArrayList i_removeSeitonFaxSubFolderList, CDtMonitorTarget i_removeTarget, CDtMonitorTarget i_addTarget, IList<CDtUpdateTargetData> o_resultList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("UpdateSeitonFaxTarget"), "CabinetPath={0};FolderPath={1};MonitorTargetType={2}", (i_target == null) ? new object[] { string.Empty, string.Empty, DtMonitorTargetType.None } : new object[] { i_target.CabinetPath, i_target.FolderPath, i_target.MonitorTargetType });

                // The target must be a seiton fax setting of some kind. Only the SeitonFax type
                // gets its subfolder entries rebuilt below.
                if (i_target == null || o_resultList == null || !i_target.IsSeitonFaxSetting)
                {
                    throw new ArgumentException("Argument is illegal");
                }

                if (i_removeSeitonFaxSubFolderList != null && i_removeSeitonFaxSubFolderList.Count > 0)
                {
                    foreach (string removeSubFolder in i_removeSeitonFaxSubFolderList)
                    {
                        CDtMonitorTarget normalFolder = new CDtMonitorTarget(i_target.CabinetPath, removeSubFolder, DtMonitorTargetType.Normal);
                        // A dropped subfolder that is also a normal target keeps its normal entry.
                        // In that case no SeitonFaxSubFolder entry is removed and no record is
                        // made.
                        if (!m_targetList.Contains(normalFolder))
                        {
                            CDtMonitorTarget seitonSubFolder = new CDtMonitorTarget(i_target.CabinetPath, removeSubFolder, DtMonitorTargetType.SeitonFaxSubFolder);
                            m_targetList.RemoveTarget(seitonSubFolder);
                            o_resultList.Add(new CDtUpdateTargetData(seitonSubFolder, DtUpdateTargetStatus.Remove));
                        }
                    }
                }

                // The removed and added targets only get records in the result list; this method
                // does not take them out of or put them into m_targetList.
                if (i_removeTarget != null)
                {
                    o_resultList.Add(new CDtUpdateTargetData(i_removeTarget, DtUpdateTargetStatus.Remove));
                }

                if (i_addTarget != null)
                {
                    o_resultList.Add(new CDtUpdateTargetData(i_addTarget, DtUpdateTargetStatus.Add));
                }

                if (i_target.MonitorTargetType.Equals(DtMonitorTargetType.SeitonFax))
                {
                    // It's seiton as for seitonsubFolder also subsequently add it.
                    int index = m_targetList.GetIndex(i_target);

                    // The index starts at the seiton target's position. It moves forward for every
                    // subfolder not covered by a normal target, whether or not that subfolder's
                    // entry is already there. For example, with the target at 3, A present and B
                    // missing, A moves the index to 4 and B is inserted at 5.
                    foreach (string seitonSubFolder in i_target.SeitonFaxTargetList)
                    {
                        // With the same folders, when you register a normal and seiton right of the other side,
                        // Processing will not be carried out until the removal.
                        CDtMonitorTarget normalFolder = new CDtMonitorTarget(i_target.CabinetPath, seitonSubFolder, DtMonitorTargetType.Normal);
                        if (!m_targetList.Contains(normalFolder))
                        {
                            index++;
                            CDtMonitorTarget seitonSubFolderTarget = new CDtMonitorTarget(i_target.CabinetPath, seitonSubFolder, DtMonitorTargetType.SeitonFaxSubFolder);
                            if (!m_targetList.Contains(seitonSubFolderTarget))
                            {
                                m_targetList.InsertTarget(index, seitonSubFolderTarget);
                                o_resultList.Add(new CDtUpdateTargetData(seitonSubFolderTarget, DtUpdateTargetStatus.Add));
                            }
                        }
                    }
                }

                // Saving always happens, even when no entry changed, so the counts and the file
                // reflect the updated seiton subfolder list.
                SaveTargets();
            }
            catch (CDtBaseXmlLoadException bsxe)
            {
                throw CDtMonitorXmlLoadException.NewInstance(bsxe);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtMonitorTargetSettingException("Setting is failed", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("UpdateSeitonFaxTarget"), null, null);
            }
        }

        /// <summary>
        /// Read monitor target from existing setting file.
        /// </summary>
        private void ReadTargets()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("ReadTargets"), null, null);

                // Entries from the file are appended to m_targetList. This runs only from the
                // constructor, when the list is still empty.
                ReadTargetDefinitionFile();

                // The counts are cached once after loading. CurrentNumberOfMonitorTargets and
                // CurrentNumberOfSeitonFax return these values, not live counts.
                m_currentNumberOfMonitorTargets = this.MonitorTargetCountWithoutSeitonFaxCount;
                m_currentNumberOfSeitonFax = this.SeitonFaxCount;

                // Whether the additions of seiton subfolder are possible.
                if (m_currentNumberOfSeitonFax < m_maximumSeitonFax)
                {
                    m_isEnableSeitonFaxAdd = true;
                }
                else
                {
                    m_isEnableSeitonFaxAdd = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("ReadTargets"), null, null);
            }
        }

        /// <summary>
        /// Save monitor target to setting file.
        /// </summary>
        private void SaveTargets()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("SaveTargets"), null, null);

                // When the list is null, nothing is written and the cached values stay as they
                // were.
                if (m_targetList != null)
                {
                    m_currentNumberOfMonitorTargets = this.MonitorTargetCountWithoutSeitonFaxCount;
                    m_currentNumberOfSeitonFax = this.SeitonFaxCount;

                    // Whether the additions of seiton subfolder are possible.
                    if (m_currentNumberOfSeitonFax < m_maximumSeitonFax)
                    {
                        m_isEnableSeitonFaxAdd = true;
                    }
                    else
                    {
                        m_isEnableSeitonFaxAdd = false;
                    }

                    // The counts and the flag are updated before the write, so they already
                    // describe the new list even if the write then throws.
                    SaveTargetDefinitionFile();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("SaveTargets"), null, null);
            }
        }

        /// <summary>
        /// Read target definition from xml file.
        /// </summary>
        private void xmlReadTargetDefinition(string i_filepath)
        {
            try
            {
                // Load XmlDocument
                XmlDocument xmlDoc = new XmlDocument();
                // Loading goes through the library's file helper. Its failures, together with XML
                // parse errors, are turned into CDtBaseXmlLoadException by the catch blocks below.
                CIwFile.Load(ref xmlDoc, i_filepath);
                XmlNodeList targets = xmlDoc.DocumentElement.GetElementsByTagName(XML_NODE_MONITORTARGET);
                foreach (XmlNode xn in targets)
                {
                    // A target element without CabinetPath or FolderPath makes SelectSingleNode
                    // return null. The resulting exception ends up in the general catch and fails
                    // the whole read.
                    string cabinetPath = xn.SelectSingleNode(XML_NODE_CABINETPATH).InnerText;
                    string folderPath = xn.SelectSingleNode(XML_NODE_FOLDERPATH).InnerText;

                    // An entry without a Type element is read as Normal. A Type text that is not
                    // an enum name makes Enum.Parse throw ArgumentException, which is mapped
                    // below.
                    DtMonitorTargetType targetType = DtMonitorTargetType.Normal;
                    XmlNode typeNode = xn.SelectSingleNode(XML_NODE_TYPE);
                    if (typeNode != null)
                    {
                        targetType = (DtMonitorTargetType)Enum.Parse(typeof(DtMonitorTargetType), typeNode.InnerText);
                    }

                    CDtMonitorTarget target = null;
                    if (targetType.Equals(DtMonitorTargetType.Normal))
                    {
                        target = new CDtMonitorTarget(cabinetPath, folderPath, targetType);
                    }
                    else if (targetType.Equals(DtMonitorTargetType.SeitonFax))
                    {
                        ArrayList seitonSubFolders = new ArrayList();
                        XmlNode seitonSubFoldersNode = xn.SelectSingleNode(XML_NODE_SEITONFAXTARGETLIST);
                        if (seitonSubFoldersNode != null)
                        {
                            // Every child node of SeitonFaxTargetList is taken as one subfolder
                            // path through its InnerText, whatever the element is named. The
                            // writer names them FolderPath.
                            foreach (XmlNode xnsf in seitonSubFoldersNode)
                            {
                                string seitonSubFolder = xnsf.InnerText;
                                seitonSubFolders.Add(seitonSubFolder);
                            }
                        }

                        target = new CDtMonitorTarget(cabinetPath, folderPath, targetType, seitonSubFolders, null);
                    }
                    else if (targetType.Equals(DtMonitorTargetType.SeitonFaxWithoutFolderRule))
                    {
                        // This seiton type is always loaded with an empty subfolder list, because
                        // the writer stores subfolders only for SeitonFax.
                        target = new CDtMonitorTarget(cabinetPath, folderPath, targetType, new ArrayList(), null);
                    }

                    // The two search-condition types are built here. Every other type only logs
                    // its values before the entry is appended.
                    if (targetType.Equals(DtMonitorTargetType.CategoryGlobalSearchCondition) || targetType.Equals(DtMonitorTargetType.CategoryLocalSearchCondition))
                    {
                        target = new CDtMonitorTarget(cabinetPath, folderPath, targetType);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(65535u, "cabinetPath={0} folderPath={1} monitorTargetType={2}", cabinetPath, folderPath, targetType);
                    }

                    // Entries are appended in file order, and the writer saves them in SettingList
                    // order, so the order in the list carries over between runs.
                    m_targetList.AddTarget(target);
                }
            }
            catch (XmlException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("XMLException", ex, 0x00000B7);
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("PathTooLongException", ex, 0x0000085);
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("IOException", ex, 0x000008f);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("UnauthorizedAccessException", ex, 0x00000ad);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("ArgumentException", ex, 0x00000c1);
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("NotSupportedException", ex, 0x00000cb);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("Exception", ex, 0x00000d5);
            }
        }

        /// <summary>
        /// Read target definition from xml file.
        /// </summary>
        private void ReadTargetDefinitionFile()
        {
            try
            {
                xmlReadTargetDefinition(TARGET_DIFINITION_FILE_PATH);
                CDtDefines.Logger.LogComment(65535u, "Target Count={0}", m_targetList.TargetList.Count);
            }
            catch (CDtBaseXmlLoadException bsxe)
            {
                CDtDefines.Logger.LogErrorException(bsxe);
                Exception exception = bsxe;
                // The loop follows the chain of inner exceptions, since the XmlException is
                // wrapped as the inner exception of the load exception.
                do
                {
                    if (exception.GetType().Equals(typeof(XmlException)))
                    {
                        CDtDefines.Logger.LogWarning("[MonitorTargetDifinition.xml] file is clear");
                        // In the case of the file corruption,
                        // Cleared to be deleted.
                        m_targetList.Clear();
                        // A corrupt definition file is replaced by an empty one, so the next start
                        // loads no targets. The exception is still rethrown afterwards, and the
                        // constructor fails this time.
                        SaveTargetDefinitionFile();
                        break;
                    }
                    exception = exception.InnerException;
                } while (exception != null);

                throw;
            }
        }
        /// <summary>
        /// Write target definition to xml file.
        /// </summary>
        private void SaveTargetDefinitionFile()
        {
            try
            {
                // The whole file is rebuilt from the list on every save; nothing is merged with
                // the existing file.
                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmlDeclaration);

                XmlElement rootNode = xmlDoc.CreateElement(XML_ROOTNODE_MONITORTARGETLIST);
                xmlDoc.AppendChild(rootNode);

                XmlNode targets = null;
                targets = xmlDoc.CreateElement(XML_NODE_TARGETLIST);
                rootNode.AppendChild(targets);

                // With an empty list the file still gets its declaration, root and an empty
                // TargetList element. That file is what the first run creates.
                if (m_targetList.TargetList.Count != 0)
                {
                    foreach (CDtMonitorTarget setting in m_targetList.SettingList)
                    {
                        XmlNode target = xmlDoc.CreateElement(XML_NODE_MONITORTARGET);
                        targets.AppendChild(target);

                        // Write CabinetPath
                        XmlNode cabinetPath = xmlDoc.CreateElement(XML_NODE_CABINETPATH);
                        cabinetPath.InnerText = setting.CabinetPath;
                        target.AppendChild(cabinetPath);

                        // Write FolderPath
                        XmlNode folderPath = xmlDoc.CreateElement(XML_NODE_FOLDERPATH);
                        folderPath.InnerText = setting.FolderPath;
                        target.AppendChild(folderPath);

                        // Write Type
                        XmlNode typeNode = xmlDoc.CreateElement(XML_NODE_TYPE);
                        typeNode.InnerText = setting.MonitorTargetType.ToString();
                        target.AppendChild(typeNode);

                        // SeitonFax
                        if (setting.MonitorTargetType.Equals(DtMonitorTargetType.SeitonFax))
                        {
                            // The SeitonFaxTargetList element is written for every SeitonFax
                            // entry, even when its subfolder list is null or empty.
                            XmlNode seitonSubFolders = xmlDoc.CreateElement(XML_NODE_SEITONFAXTARGETLIST);
                            target.AppendChild(seitonSubFolders);

                            if (setting.SeitonFaxTargetList != null)
                            {
                                foreach (string seitonSubFolder in setting.SeitonFaxTargetList)
                                {
                                    XmlNode seitonSubFolderNode = xmlDoc.CreateElement(XML_NODE_FOLDERPATH);
                                    seitonSubFolderNode.InnerText = seitonSubFolder;
                                    seitonSubFolders.AppendChild(seitonSubFolderNode);
                                }
                            }
                        }
                    }
                }

                // XMLSave on the accessor writes the document. When it throws
                // CDtBaseXmlLoadException, the write-failed flag is set and the exception is
                // rethrown.
                m_xmlDifinitionAccessor.XMLSave(TARGET_DIFINITION_FILE_PATH, (IXPathNavigable)xmlDoc);
                m_isWriteAccessFailed = false;
                CDtDefines.Logger.LogComment(65535u, "Target Count={0}", m_targetList.TargetList.Count);
            }
            catch (CDtBaseXmlLoadException bsxe)
            {
                CDtDefines.Logger.LogErrorException(bsxe);
                m_isWriteAccessFailed = true;
                throw;
            }
        }

        /// <summary>
        /// Read monitor config from xml file.
        /// </summary>
        private static CDtMonitorConfig xmlReadMonitorConfig(string i_filepath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtMonitorTargetHandler." + CIwLogger.GetMethodName("xmlReadMonitorConfig"), null, null);

                // Load XmlDocument
                XmlDocument doc = new XmlDocument();
                // This method is static because the constructor and SetMaximumNumberOfTargets both
                // read the config without any instance state.
                CIwFile.Load(ref doc, i_filepath);

                XmlElement root = doc.DocumentElement;

                CDtMonitorConfig monitorConfig = new CDtMonitorConfig();

                // Max Targets Node
                XmlNode maxTargetsNode = root.SelectSingleNode(XML_NODE_MAXTARGETS);
                // Each limit is read on its own, so a file may set only one of them and the other
                // gets its default.
                if (maxTargetsNode == null)
                {
                    monitorConfig.MaxTargets = CDtMonitorTargetCountManager.DEFAULT_MAX_TARGETS;
                }
                else
                {
                    // The text is parsed with the invariant culture. Non-numeric text throws, and
                    // the general catch below turns it into a load exception. The value is not
                    // range-checked here.
                    monitorConfig.MaxTargets = int.Parse(maxTargetsNode.InnerText, CultureInfo.InvariantCulture);
                }

                // SeitonFax Max Targets Node
                XmlNode maxSeitonFaxTargetsNode = root.SelectSingleNode(XML_NODE_MAXSEITONFAXTARGETS);
                if (maxSeitonFaxTargetsNode == null)
                {
                    monitorConfig.MaxSeitonFaxTargets = DEFAULT_MAX_NUM_SEITON_FAX_TARGETS;
                }
                else
                {
                    monitorConfig.MaxSeitonFaxTargets = int.Parse(maxSeitonFaxTargetsNode.InnerText, CultureInfo.InvariantCulture);
                }

                return monitorConfig;
            }
            catch (XmlException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("XMLException", ex, 0x00000B7);
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("PathTooLongException", ex, 0x0000085);
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("IOException", ex, 0x000008f);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("UnauthorizedAccessException", ex, 0x00000ad);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("ArgumentException", ex, 0x00000c1);
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("NotSupportedException", ex, 0x00000cb);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("Exception", ex, 0x00000d5);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtMonitorTargetHandler." + CIwLogger.GetMethodName("xmlReadMonitorConfig"), null, null);
            }
        }

        /// <summary>
        /// Read in monitor config file
        /// </summary>
        /// <returns>The monitor config read from the file</returns>
        private static CDtMonitorConfig ReadConfigFile()
        {
            // It is initialized before the try block so that the finally block can always log it,
            // even when the read throws.
            CDtMonitorConfig monitorConfig = new CDtMonitorConfig();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                monitorConfig = xmlReadMonitorConfig(MONITOR_CONFIG_FILE_PATH);

                return monitorConfig;
            }
            catch (CDtBaseXmlLoadException bsxe)
            {
                CDtDefines.Logger.LogErrorException(bsxe);

                // If the failure chain contains an XmlException, the logged config is reset to the
                // default values. In every case the method then throws
                // CDtMonitorTargetSettingException with the original load exception inside it.
                Exception ex = bsxe;
                do
                {
                    if (ex.GetType().Equals(typeof(XmlException)))
                    {
                        CDtDefines.Logger.LogWarning("[MonitorConfig.xml] file is clear");

                        // In the case of the file corruption, fall back to the defaults.
                        monitorConfig = new CDtMonitorConfig();
                        monitorConfig.MaxTargets = CDtMonitorTargetCountManager.DEFAULT_MAX_TARGETS;
                        monitorConfig.MaxSeitonFaxTargets = DEFAULT_MAX_NUM_SEITON_FAX_TARGETS;
                        break;
                    }
                    ex = ex.InnerException;
                } while (ex != null);

                throw new CDtMonitorTargetSettingException("Config file read error", bsxe);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "CDtMonitorConfig={0}", monitorConfig.ToString());
            }
        }

        /// <summary>
        /// To release
        /// </summary>
        /// <param name="disposing">true:Manage resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag only records that Dispose ran. No file handle or other resource is held
            // between calls here.
            if (!m_disposed)
            {
                m_disposed = true;
            }
        }
        /// <summary>
        /// To release
        /// </summary>
        public void Dispose()
        {
            // The finalizer is suppressed because after Dispose(true) the finalizer would have
            // nothing left to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~CDtMonitorTargetHandler()
        {
            // Called only if Dispose was never called. It passes false and only sets the disposed
            // flag.
            this.Dispose(false);
        }
    }
}
