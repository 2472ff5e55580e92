/*
 * Keeps the tray's new-arrival tree in step with the monitored folders and the working folder, and
 * records emphasis, deletion and history data for monitored files. monitorAllFolders walks every
 * monitor target, hands each one to monitorFolder, then saves the monitor-file store and raises
 * SaveNewArrivalLog. monitorMyTray rebuilds the working-folder node from a fresh directory
 * listing. Changes to m_newArrivalCollection and its children are made inside
 * DocumentMonitorMain.s_dispatcher.Invoke, so they run on the dispatcher's thread while the caller
 * waits. The comparison methods give the sort orders used for the lists, and the protocol handler
 * wrappers are shared per cabinet under CDtProtocolHandlerManager.LockObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.Common.SystemSettings;
using System.IO;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// This class contains operation in the NewArrivalCollection.
    /// </summary>
    internal sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        #region ** public member methods

        /// <summary>
        /// <para>
        /// Updates auto execution files status to UI.
        /// </para>
        /// </summary>
        /// <param name="i_folderPath">The target folder path.</param>
        private static void updateAutoExecutionFilesStatus(string i_folderPath)
        {
            // Does nothing when no UI delegate has been assigned; otherwise the folder path is
            // passed straight to it.
            CDtAutoExecutionFilesManager.Instance.UpdateAutoExecutionFilesStatusUIDelegate?.Invoke(i_folderPath);
        }
        #endregion public member methods

        #region ** private reference methods

        /// <summary>
        /// <para>Compares cabinet property.</para>
        /// </summary>
        /// <param name="x">Object compared.</param>
        /// <param name="y">Object compared.</param>
        /// <returns> 0 it's mean equal / -1 it's mean Not equal</returns>
        private static int cabinetFileItemListComparision(CDtItem x, CDtItem y)
        {
            // Null ordering: two nulls are equal and a null sorts before any item. For example,
            // [null, "b", "A"] sorts to [null, "A", "b"].
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }

                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Orders by leaf name, ascending and ignoring case, so "a.pdf" and "A.PDF" compare as
            // equal.
            int retval = string.Compare(x.FileLeafName, y.FileLeafName, StringComparison.OrdinalIgnoreCase);
            if (retval != 0)
            {
                return retval;
            }

            return 0;
        }

        /// <summary>
        /// <para>Comparise category file</para>
        /// </summary>
        /// <param name="x">Object compared.</param>
        /// <param name="y">Object compared.</param>
        /// <returns> 0 it's mean equal / -1 it's mean Not equal</returns>
        private static int categoryFileItemListComparision(CDtItem x, CDtItem y)
        {
            // Nulls sort first, in the same way as the cabinet comparison.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }

                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Sorts by summary first, ignoring case. Items with equal summaries fall back to ID,
            // so the order stays stable for duplicates. The ID check uses the current culture, not
            // ordinal rules.
            string xSummary = getSummary(x);
            string ySummary = getSummary(y);
            int retval = string.Compare(xSummary, ySummary, StringComparison.OrdinalIgnoreCase);
            if (retval != 0)
            {
                return retval;
            }

            return string.Compare(x.ID, y.ID, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// <para>Comparise working file</para>
        /// </summary>
        /// <param name="x">Object compared.</param>
        /// <param name="y">Object compared.</param>
        /// <returns> 0 it's mean equal / -1 it's mean Not equal</returns>
        private static int workingFolderItemListComparision(CDtWorkingFolderItem x, CDtWorkingFolderItem y)
        {
            // A null sorts after any item, which keeps nulls at the end of a descending list.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }

                return 1;
            }

            if (y == null)
            {
                return -1;
            }

            // The arguments are swapped (y before x), so names sort in descending order. For
            // example, "a","c","b" become "c","b","a". monitorMyTray then inserts each item at
            // index 0, which puts the children back in ascending order.
            int retval = string.Compare(y.FileLeafName, x.FileLeafName, StringComparison.OrdinalIgnoreCase);
            if (retval != 0)
            {
                return retval;
            }

            return 0;
        }

        /// <summary>
        /// <para>Sort new arrival document list.</para>
        /// </summary>
        /// <param name="x">Object compared.</param>
        /// <param name="y">Object compared.</param>
        /// <returns> 0 it's mean equal / -1 it's mean Not equal</returns>
        private static int newArrivalDocumentDataListComparision(CDtNewArrivalDocumentData x, CDtNewArrivalDocumentData y)
        {
            // Nulls sort last here, the same as in the working-folder comparison.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }

                return 1;
            }

            if (y == null)
            {
                return -1;
            }

            // The arguments are swapped here too, so documents are ordered by Name in descending
            // order, ignoring case.
            int retval = string.Compare(y.Name, x.Name, StringComparison.OrdinalIgnoreCase);
            if (retval != 0)
            {
                return retval;
            }

            return 0;
        }

        /// <summary>
        /// <para>Obtains all monitorFile information involved in "Monitoring Folder".</para>
        /// </summary>
        /// <param name="i_folderPath">folderPath</param>
        /// <param name="i_hitFolderData">Data of the hit folder</param>
        /// <returns>List of CDtMonitorFileItem</returns>
        private IList<CDtMonitorFileItem> getAllMonitorFiles(string i_folderPath, CDtNewArrivalFolderData i_hitFolderData)
        {
            // Each handled failure that doesn't rethrow leaves the result as an empty list, so
            // callers can iterate the result without a null check.
            IList<CDtMonitorFileItem> retList = new List<CDtMonitorFileItem>();
            try
            {
                retList = CDtMoniFilesManager.Instance.GetAllFiles(i_folderPath);
                // The read-failure flag is cleared only after a successful read. A later read
                // failure can then show its message again.
                m_isShowXMLReadAccessFailedMessage = false;
            }
            catch (CDtNotEntryPathException)
            {
                // A path with no entry in the store is not treated as an error and returns no
                // files.
                retList = new List<CDtMonitorFileItem>();
            }
            catch (CDtXmlLoadFailedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                showXMLReadAccessFailedMessage(i_hitFolderData);
                // The failure is shown to the user, then rethrown wrapped in
                // CDtBaseXmlLoadException, which carries the original exception's type name. The
                // other error branches do the same.
                throw new CDtBaseXmlLoadException(typeof(CDtXmlLoadFailedException).Name, e);
            }
            catch (CDtInvalidMonitorPathException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                try
                {
                    // An invalid path is an error only while the folder is still a monitor target
                    // (cabinet passed as empty). A folder that is no longer monitored just yields
                    // an empty list.
                    if (CDtMoniTargetHandlerManager.Instance.IsMonitorTarget(string.Empty, i_folderPath))
                    {
                        showXMLReadAccessFailedMessage(i_hitFolderData);
                        throw new CDtBaseXmlLoadException(typeof(CDtInvalidMonitorPathException).Name, e);
                    }
                    else
                    {
                        retList = new List<CDtMonitorFileItem>();
                    }
                }
                catch (CDtMonitorTargetSettingException ex)
                {
                    // If the target check itself fails, the path is handled the same as a folder
                    // that is still monitored: message shown and wrapped exception thrown.
                    CDtDefines.Logger.LogErrorException(ex);
                    showXMLReadAccessFailedMessage(i_hitFolderData);
                    throw new CDtBaseXmlLoadException(typeof(CDtInvalidMonitorPathException).Name, e);
                }
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                showXMLReadAccessFailedMessage(i_hitFolderData);
                throw new CDtBaseXmlLoadException(typeof(ArgumentException).Name, e);
            }
            catch (CDtMonitorTargetException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                showXMLReadAccessFailedMessage(i_hitFolderData);
                throw new CDtBaseXmlLoadException(typeof(CDtMonitorTargetException).Name, e);
            }

            return retList;
        }

        /// <summary>
        /// <para>Obtains hit monitorFile information with assigned file name .</para>
        /// </summary>
        /// <param name="i_monitorFileItemList">monitorFile information list</param>
        /// <param name="i_fileName">file name</param>
        /// <returns>hit file name</returns>
        private static CDtMonitorFileItem getHitMonitorFileItem(IList<CDtMonitorFileItem> i_monitorFileItemList, string i_fileName)
        {
            // Returns the first item whose FileName matches exactly, with case counted, or null
            // when there is no match.
            CDtMonitorFileItem hitFileItem = null;
            foreach (CDtMonitorFileItem monitorFileItem in i_monitorFileItemList)
            {
                if (monitorFileItem.FileName.Equals(i_fileName))
                {
                    hitFileItem = monitorFileItem;
                    break;
                }
            }

            return hitFileItem;
        }

        /// <summary>
        /// Set Failed Folder List (Display Folder Name).
        /// And Delete the corresponding Folder from NewArrivalCollection.
        /// </summary>
        /// <param name="i_folderPath">Folder path</param>
        /// <param name="i_cabinetPath">Cabinet path</param>
        /// <returns>True if get monitor paths was successful; otherwise, false.</returns>
        private bool setNewFailedFolderList(string i_folderPath, string i_cabinetPath)
        {
            // Every exit returns true. A lookup that throws skips both the failed-folder entry and
            // the removal below.
            try
            {
                CDtMonitorTarget monitorTarget = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(i_cabinetPath, i_folderPath);
                // Only targets that exist and have monitoring switched on are added to
                // m_newFailedFolderList as failed folders.
                if (monitorTarget != null && monitorTarget.IsMonitorSetting)
                {
                    string monitorFolderName = Path.GetFileName(i_folderPath);
                    DtNewArrivalFolderIconTypes monitorFolderIconType = DtNewArrivalFolderIconTypes.NormalSettingFolder;
                    // The Seiton fax setting decides the icon before the target type, so a fax
                    // target that is also a category search condition still gets the fax icon.
                    if (monitorTarget.IsSeitonFaxSetting)
                    {
                        monitorFolderIconType = DtNewArrivalFolderIconTypes.SeitonFaxSettingFolder;
                    }
                    else
                    {
                        if (monitorTarget.MonitorTargetType.Equals(DtMonitorTargetType.CategoryGlobalSearchCondition))
                        {
                            monitorFolderIconType = DtNewArrivalFolderIconTypes.CategoryGlobalSearchCondition;
                            // Category search conditions are shown under the name of the parent
                            // folder path, not under the last segment of i_folderPath.
                            monitorFolderName = CDtBrowserPathUtility.GetFolderName(
                                                    CDtBrowserPathUtility.GetFolderPath(i_folderPath, false));
                        }
                        else if (monitorTarget.MonitorTargetType.Equals(DtMonitorTargetType.CategoryLocalSearchCondition))
                        {
                            monitorFolderIconType = DtNewArrivalFolderIconTypes.CategoryLocalSearchCondition;
                            monitorFolderName = CDtBrowserPathUtility.GetFolderName(
                                                    CDtBrowserPathUtility.GetFolderPath(i_folderPath, false));
                        }
                    }

                    m_newFailedFolderList.Add(new CDtNewFolderNotificationItem(
                                    DocumentStatusType.NEW,
                                    i_cabinetPath,
                                    monitorFolderName,
                                    null,
                                    null,
                                    i_folderPath,
                                    DateTime.Now,
                                    null,
                                    monitorFolderIconType));
                }
            }
            catch (Exception)
            {
                return true;
            }

            CDtNewArrivalFolderData removeFolderData = null;
            // The path match ignores case, and only the first matching folder node is removed.
            foreach (CDtNewArrivalFolderData folderData in m_newArrivalCollection)
            {
                if (i_folderPath.Equals(folderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    removeFolderData = folderData;
                    break;
                }
            }

            if (removeFolderData != null)
            {
                // The node is deselected before it leaves the collection.
                removeFolderData.IsSelected = false;
                Action fldDelAct = new Action(() =>
                {
                    m_newArrivalCollection.Remove(removeFolderData);
                });
                // Invoke is synchronous, so the node has already been removed when the saved
                // expanded state is dropped and m_isFolderRemoved is set.
                DocumentMonitorMain.s_dispatcher.Invoke(fldDelAct);
                CDtSettigInfoHandler.TaskTrayUISetting.RemoveExpandedData(removeFolderData.FolderPath);
                m_isFolderRemoved = true;
            }

            // Set whether or not a node was removed, as long as the target lookup didn't throw.
            m_existFailedFolder = true;
            return true;
        }

        /// <summary>
        /// Monitor all folders.
        /// </summary>
        /// <param name="i_newArrivalDataType">new arrival data type</param>
        /// <returns>Returns whether something has occurred or not.</returns>
        private bool monitorAllFolders(DtNewArrivalUpdateDataTypes i_newArrivalDataType)
        {
            // hasSomeEvent stays true once any folder reports an event. monitored holds only the
            // latest folder's result.
            bool hasSomeEvent = false;
            bool monitored = false;
            try
            {
                foreach (CDtMonitorTarget target in
                    CDtMoniTargetHandlerManager.Instance.TargetList.TargetList)
                {
                    // Disposal stops the loop at once and returns false, even if earlier folders
                    // had events. Saving and the log event are skipped too.
                    if (this.m_disposing)
                    {
                        return false;
                    }

                    if (target != null)
                    {
                        // Targets without both a cabinet path and a folder path are skipped and
                        // can't be reported as failed here.
                        if (string.IsNullOrEmpty(target.CabinetPath) ||
                            string.IsNullOrEmpty(target.FolderPath))
                        {
                            continue;
                        }
                        else
                        {
                            monitored = this.monitorFolder(target.FolderPath, target.CabinetPath, i_newArrivalDataType);
                            if (monitored)
                            {
                                hasSomeEvent = monitored;
                            }
                        }
                    }
                }

                // The target write-failure message flag is cleared only when the last target
                // access had no write failure.
                if (!CDtMoniTargetHandlerManager.Instance.IsWriteAccessFailed)
                {
                    DocumentMonitorMain.IsShowTargetXMLWriteAccessFailedMessage = false;
                }

                // For AutoExecutionResult updates the monitor-file store isn't saved and
                // SaveNewArrivalLog isn't raised. All other update types save once after every
                // folder has been processed.
                if (!i_newArrivalDataType.Equals(DtNewArrivalUpdateDataTypes.AutoExecutionResult))
                {
                    CDtMoniFilesManager.Instance.Save();

                    if (!CDtMoniFilesManager.Instance.IsWriteAccessFailed)
                    {
                        m_isShowXMLWriteAccessFailedMessage = false;
                    }

                    if (SaveNewArrivalLog != null)
                    {
                        CDtClearNewArrivalEventArgs args = new CDtClearNewArrivalEventArgs();
                        SaveNewArrivalLog(null, args);
                    }
                }
            }
            catch (CDtMonitorXmlLoadException e)
            {
                // Each handled failure is logged and gives false, so the caller sees "no event"
                // even when some folders were processed before the error.
                CDtDefines.Logger.LogErrorException(e);
                CDtTaskTrayUtility.ShowRetrieveTargetDifinitionMessage();
                return false;
            }
            catch (CDtXmlLoadFailedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                showXMLWriteAccessFailedMessage(false);
                return false;
            }
            catch (CDtMonitorTargetException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                showXMLWriteAccessFailedMessage(false);
                return false;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return false;
            }

            return hasSomeEvent;
        }

        /// <summary>
        /// Rebuilds the working-folder ("MyTray") node from a fresh listing and returns true when
        /// the node was refreshed. It returns false when no working folder path is set, when the
        /// listing is not a List, or when anything throws. The finally block writes the end log
        /// entry on every return, including the early one that comes before the start entry.
        /// </summary>
        private bool monitorMyTray()
        {
            bool result = false;
            bool isNewFolder = false;

            try
            {
                string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                if (string.IsNullOrEmpty(workingFolderPath))
                {
                    return false;
                }

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("monitorMyTray"), null, null);

                List<CDtWorkingFolderItem> listGetItems = new List<CDtWorkingFolderItem>();
                IList<CDtWorkingFolderErrorData> listErrorData = new List<CDtWorkingFolderErrorData>();
                // The BackgroundWorker is passed to the listing helper and disposed as soon as the
                // listing and sort are done. Errors found by the helper are collected in
                // listErrorData.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    IList<CDtWorkingFolderItem> dirGetItems = CDtWorkingFolderIOHelper.GetItemList(
                        new CDtThumbnailsRequest(false, false, false),
                        worker,
                        listErrorData);
                    // The helper returns an IList. Only a List instance can be sorted in place
                    // here, so any other list type ends the refresh with false.
                    listGetItems = dirGetItems as List<CDtWorkingFolderItem>;
                    if(listGetItems == null)
                    {
                        return false;
                    }
                    listGetItems.Sort(workingFolderItemListComparision);
                }

                CDtNewArrivalFolderData hitFolderData = null;
                // The working folder's node is found by a case-insensitive path match against the
                // existing collection.
                foreach (CDtNewArrivalFolderData folderData in m_newArrivalCollection)
                {
                    if (workingFolderPath.Equals(folderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        hitFolderData = folderData;
                        break;
                    }
                }

                if (hitFolderData == null)
                {
                    // When no node exists yet, a new one titled from a UI resource string is
                    // created. isNewFolder tells updateWindowDisplay that this node was not in the
                    // collection before.
                    hitFolderData = new CDtNewArrivalFolderData(
                        (string)Application.Current.FindResource("GL_TDM_0006_0007"),
                        DtNewArrivalFolderTypes.MyTray,
                        workingFolderPath);
                    isNewFolder = true;
                }

                // Fresh lists are created on each refresh, so the insert and remove lists hold
                // only this pass's changes.
                m_insertItemList = new List<CDtNewArrivalDocumentData>();
                m_removeItemList = new List<CDtNewArrivalDocumentData>();

                Action dirUpdAct = new Action(() =>
                {
                    // The expanded state is read before the children are cleared, so the rebuild
                    // below can restore it.
                    bool isExpanded = false;
                    if (hitFolderData.IsExpanded)
                    {
                        isExpanded = true;
                    }

                    // The whole child list is rebuilt rather than merged with the old one, so
                    // files that disappeared from disk drop out of the node.
                    hitFolderData.Children.Clear();

                    foreach (CDtWorkingFolderItem workingItem in listGetItems)
                    {
                        CDtNewArrivalDocumentData docData = null;
                        docData = new CDtNewArrivalDocumentData(workingItem.FileLeafName, workingItem.CircularComment, workingItem.MetaDataFilePath, workingItem.DocumentFilePath, getTotalPages(workingItem));

                        if (docData != null)
                        {
                            // Each item is inserted at index 0, which reverses the descending
                            // sort. Listing "c","b","a" gives children "a","b","c", and
                            // m_insertItemList is built in the same order.
                            m_insertItemList.Insert(0, docData);
                            hitFolderData.Children.Insert(0, docData);
                            // Any file present in the working folder marks the collection as
                            // changed and switches the main icon to notify mode.
                            m_isNewArrivalChanged = true;
                            m_isMainIconNotifyMode = true;
                        }
                    }

                    // An empty node is always collapsed. A non-empty node keeps the expanded state
                    // it had before the rebuild.
                    if (hitFolderData.Children.Count == 0)
                    {
                        hitFolderData.IsExpanded = false;
                    }
                    else
                    {
                        if (isExpanded)
                        {
                            hitFolderData.IsExpanded = true;
                        }
                        else
                        {
                            hitFolderData.IsExpanded = false;
                        }
                    }
                });
                DocumentMonitorMain.s_dispatcher.Invoke(dirUpdAct);

                // Both follow-up calls receive the item count and run after the synchronous
                // dispatcher update, so they see the rebuilt children.
                updateComparisonNewArrivalCollection(hitFolderData, listGetItems.Count);
                updateWindowDisplay(hitFolderData, isNewFolder, listGetItems.Count);
                result = true;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("monitorMyTray"), "result = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// <para>This method is to update document item information</para>
        /// </summary>
        /// <param name="updateQueueData">Update queue data</param>
        /// <returns>True group arrival effective / False group arrival invalidity</returns>
        private bool updateForDocument(CDtNewArrivalUpdateQueueData updateQueueData)
        {
            bool result = false;

            // Monitoring-folder updates are ignored (false) while new-arrival monitoring is
            // switched off in the tray settings. MyTray updates are not checked against that
            // setting.
            if (DtNewArrivalFolderTypes.MonitoringFolder.Equals(updateQueueData.FolderType))
            {
                if (!CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival)
                {
                    return result;
                }

                // Add, update and delete share one handler. Every read-state and auto-execution
                // type goes through switchReadDocument. Any other type leaves the result false.
                switch (updateQueueData.DataType)
                {
                    case DtNewArrivalUpdateDataTypes.Add:
                    case DtNewArrivalUpdateDataTypes.Updated:
                    case DtNewArrivalUpdateDataTypes.Deleted:
                        result = updateWindowItemsForMonitoringFolder(updateQueueData);
                        break;
                    case DtNewArrivalUpdateDataTypes.UpdateDocumentName:
                        result = renameWindowItemForMonitoringFolder(updateQueueData);
                        break;
                    case DtNewArrivalUpdateDataTypes.ReadAll:
                    case DtNewArrivalUpdateDataTypes.CONFIRM_INCOMING_DOCUMENT:
                    case DtNewArrivalUpdateDataTypes.Read:
                    case DtNewArrivalUpdateDataTypes.ReadDocument:
                    case DtNewArrivalUpdateDataTypes.UnRead:
                    case DtNewArrivalUpdateDataTypes.AutoExecution:
                    case DtNewArrivalUpdateDataTypes.AutoExecutionResult:
                        result = switchReadDocument(updateQueueData);
                        break;
                    default:
                        break;
                }
            }
            else if (DtNewArrivalFolderTypes.MyTray.Equals(updateQueueData.FolderType))
            {
                // The working folder handles only content and rename updates. Read-state types and
                // any other folder type return false.
                switch (updateQueueData.DataType)
                {
                    case DtNewArrivalUpdateDataTypes.Add:
                    case DtNewArrivalUpdateDataTypes.Updated:
                    case DtNewArrivalUpdateDataTypes.Deleted:
                        result = updateWindowItemsForWorkingFolder(updateQueueData);
                        break;
                    case DtNewArrivalUpdateDataTypes.UpdateDocumentName:
                        result = renameWindowItemForWorkingFolder(updateQueueData);
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets cabinet path from related target list for folder path.
        /// </summary>
        /// <param name="parentFolderPath">Folder path.</param>
        /// <returns><para>Cabinet Path.</para></returns>
        private static string getCabinetPathFromMonitorTargetList(string parentFolderPath)
        {
            // Takes the first matching target without the Seiton fax initialization check.
            return getCabinetPathFromMonitorTargetList(parentFolderPath, false);
        }

        /// <summary>
        /// Gets cabinet path from related target list for folder path.
        /// </summary>
        /// <param name="i_parentFolderPath"> folder path. </param>
        /// <param name="i_canSeitonFaxInitializedCheck"> Whether the transitional condition of SEITON FAX initialized can be acquired. </param>
        /// <returns> <para>Cabinet Path.</para> </returns>
        private static string getCabinetPathFromMonitorTargetList(
            string i_parentFolderPath,
            bool i_canSeitonFaxInitializedCheck)
        {
            try
            {
                string hitCabinetPath = string.Empty;
                // The first target whose folder path matches, ignoring case, decides the result.
                // Later duplicates are never examined.
                foreach (CDtMonitorTarget target in CDtMoniTargetHandlerManager.Instance.TargetList.TargetList)
                {
                    if (target.FolderPath.Equals(i_parentFolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        hitCabinetPath = target.CabinetPath;
                        // With the check turned on, a Seiton fax target that has not been
                        // initialized returns an empty string instead of its cabinet. Targets
                        // without fax, or with the check off, return their cabinet path.
                        if (!i_canSeitonFaxInitializedCheck ||
                            !target.IsSeitonFaxSetting ||
                            target.IsSeitonFaxInitialized)
                        {
                            break;
                        }

                        hitCabinetPath = string.Empty;
                        break;
                    }
                }

                // The target write-failure message flag is cleared on each successful lookup that
                // reports no write failure.
                if (!CDtMoniTargetHandlerManager.Instance.IsWriteAccessFailed)
                {
                    DocumentMonitorMain.IsShowTargetXMLWriteAccessFailedMessage = false;
                }

                return hitCabinetPath;
            }
            catch (CDtMonitorXmlLoadException)
            {
                // Returns null, not an empty string, after a definition load failure. Callers can
                // tell "couldn't read targets" apart from "no usable match".
                CDtTaskTrayUtility.ShowRetrieveTargetDifinitionMessage();
                return null;
            }
        }

        /// <summary>
        /// Gets protocol handler warpper for cabinet path.
        /// </summary>
        /// <param name="i_cabinetPath"> Cabinet path. </param>
        /// <returns>
        /// Protocol handler warpper for cabinet path if protocol handler
        /// warpper was exists; otherwise, null.
        /// </returns>
        /// <remarks>
        /// Gets from ProtocolHandlerWrapperList of CDtProtocolHandlerManager
        /// if exists, otherwise connect and gets CDtProtocolHandlerWrapper for
        /// specified cabinet path.
        /// </remarks>
        private static CDtProtocolHandlerWrapper getProtocolHandlerWrapper(string i_cabinetPath)
        {
            CDtProtocolHandlerWrapper protocolHandlerWrapper = null;

            // Search, removal and addition all happen under the shared lock, so code that takes
            // the same lock never sees the wrapper list half changed.
            lock (CDtProtocolHandlerManager.LockObject)
            {
                // Find target CDtProtocolHandlerWrapper
                foreach (CDtProtocolHandlerWrapper handlerWrapper in
                    CDtProtocolHandlerManager.GetProtocolHandlerWrapperList())
                {
                    // The cabinet match is an exact, case-sensitive string comparison, unlike the
                    // folder-path matches elsewhere in this class.
                    if (handlerWrapper.CabinetPath.Equals(i_cabinetPath))
                    {
                        protocolHandlerWrapper = handlerWrapper;
                        break;
                    }
                }

                // disconect broweser at main form
                if (protocolHandlerWrapper != null &&
                    protocolHandlerWrapper.DisconnectedBrowser)
                {
                    // A wrapper flagged by setProtocolHandlerWrapperDisconnect is removed from the
                    // list and disposed here, then replaced by a new connection below.
                    CDtProtocolHandlerManager.GetProtocolHandlerWrapperList().Remove(protocolHandlerWrapper);
                    protocolHandlerWrapper.Dispose();
                    protocolHandlerWrapper = null;
                }

                // if CDtProtocolHandlerWrapper not Exist then create it.
                if (protocolHandlerWrapper == null)
                {
                    protocolHandlerWrapper = getProtocolHandlerWrapper();
                    // A new wrapper is added to the shared list only when Connect returns
                    // non-null. Otherwise the caller gets null and nothing is cached for that
                    // cabinet.
                    if (protocolHandlerWrapper.Connect(i_cabinetPath) != null)
                    {
                        if (protocolHandlerWrapper != null)
                        {
                            CDtProtocolHandlerManager.GetProtocolHandlerWrapperList().Add(protocolHandlerWrapper);
                        }
                    }
                    else
                    {
                        protocolHandlerWrapper = null;
                    }
                }
            }

            return protocolHandlerWrapper;
        }

        /// <summary>
        /// Sets protocol handler warpper disconnect for cabinet path.
        /// </summary>
        /// <param name="i_cabinetPath">Cabinet path.</param>
        private static void setProtocolHandlerWrapperDisconnect(string i_cabinetPath)
        {
            // Only sets the flag, without disposing the wrapper. The next
            // getProtocolHandlerWrapper call for this cabinet then drops it and reconnects.
            CDtProtocolHandlerWrapper protocolHandlerWrapper = null;
            lock (CDtProtocolHandlerManager.LockObject)
            {
                // Find target CDtProtocolHandlerWrapper
                foreach (CDtProtocolHandlerWrapper handlerWrapper in
                    CDtProtocolHandlerManager.GetProtocolHandlerWrapperList())
                {
                    if (handlerWrapper.CabinetPath.Equals(i_cabinetPath))
                    {
                        protocolHandlerWrapper = handlerWrapper;
                        break;
                    }
                }

                if (protocolHandlerWrapper != null)
                {
                    protocolHandlerWrapper.DisconnectedBrowser = true;
                }
            }
        }

        /// <summary>
        /// <para>Obtains CDtProtocolHandlerWrapper.</para>
        /// </summary>
        /// <returns> CDtProtocolHandlerWrapper. </returns>
        private static CDtProtocolHandlerWrapper getProtocolHandlerWrapper()
        {
            // Every call creates a new, unconnected wrapper. Connecting and caching it are left to
            // the caller.
            return new CDtProtocolHandlerWrapper();
        }

        /// <summary>
        /// <para>Obtains the monitorFile information that Update Emphasis was carried out.</para>
        /// </summary>
        /// <param name="i_folderPath">Folder path</param>
        /// <param name="i_fileName">File name</param>
        /// <param name="i_summary">Summary</param>
        /// <param name="i_filePath">location</param>
        /// <param name="i_author">Author</param>
        /// <param name="i_dateTime">Registered date added</param>
        /// <param name="i_isEmphasis">true (Emphasis) / false (no setting)</param>
        /// <param name="i_isUpdated">true (Updated) / false (no Updates).</param>
        /// <returns><see cref="Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager.CDtMonitorFileItem.IsEmphasis"/> value was turned into (true). </returns>
        private CDtMonitorFileItem setEmphasisFiles(
            string i_folderPath,
            string i_fileName,
            string i_summary,
            string i_filePath,
            string i_author,
            DateTime i_dateTime,
            bool i_isEmphasis,
            bool i_isUpdated)
        {
            // The item is built from the arguments before the store is written, so it is returned
            // even when the write fails.
            CDtMonitorFileItem updateItem = new CDtMonitorFileItem();
            updateItem.FileName = i_fileName;
            updateItem.Summary = i_summary;
            updateItem.Location = i_filePath;
            updateItem.Author = i_author;
            updateItem.UpdateTime = i_dateTime;
            updateItem.IsEmphasis = i_isEmphasis;
            updateItem.IsUpdated = i_isUpdated;

            // Wraps the single item in a list, because SetEmphasisFiles works on lists.
            List<CDtMonitorFileItem> monitorFileItemList = new List<CDtMonitorFileItem>();
            monitorFileItemList.Add(updateItem);

            try
            {
                // XML setting of target folder
                CDtMoniFilesManager.Instance.SetEmphasisFiles(i_folderPath, monitorFileItemList, false);
                if (!CDtMoniFilesManager.Instance.IsWriteAccessFailed)
                {
                    m_isShowXMLWriteAccessFailedMessage = false;
                }
            }
            catch (CDtXmlLoadFailedException e)
            {
                // Load and target failures are logged and shown only while m_isShowErrorMessage is
                // false. Any other exception is only logged. None of them reach the caller.
                if (!m_isShowErrorMessage)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    showXMLWriteAccessFailedMessage(false);
                }
            }
            catch (CDtMonitorTargetException e)
            {
                if (!m_isShowErrorMessage)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    showXMLWriteAccessFailedMessage(false);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }

            return updateItem;
        }

        /// <summary>
        /// <para>Get details about monitored file in "monitoring folder".</para>
        /// </summary>
        /// <param name="i_fileName">File name</param>
        /// <param name="i_summary">Summary</param>
        /// <param name="i_filePath">location</param>
        /// <param name="i_author">Author</param>
        /// <param name="i_dateTime">Registered date added</param>
        /// <param name="i_isEmphasis">true (Emphasis) / false (no setting)</param>
        /// <param name="i_isUpdated">true (Updated) / false (no Updates).</param>
        /// <returns>monitorFile information turned into <see cref="Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager.CDtMonitorFileItem"/> </returns>
        private static CDtMonitorFileItem getMonitorFileItem(
            string i_fileName,
            string i_summary,
            string i_filePath,
            string i_author,
            DateTime i_dateTime,
            bool i_isEmphasis,
            bool i_isUpdated)
        {
            // Builds the same item as setEmphasisFiles but writes nothing to the monitor-file
            // store.
            return new CDtMonitorFileItem
            {
                FileName = i_fileName,
                Summary = i_summary,
                Location = i_filePath,
                Author = i_author,
                UpdateTime = i_dateTime,
                IsEmphasis = i_isEmphasis,
                IsUpdated = i_isUpdated
            };
        }

        /// <summary>
        /// <para>Get details about auto execution file in "monitoring folder".</para>
        /// </summary>
        /// <param name="i_fileName">
        /// File name.
        /// </param>
        /// <param name="i_filePath">
        /// File path.
        /// </param>
        /// <returns>
        /// <see cref="CDtAutoExecutionFileItem"/>
        /// </returns>
        private static CDtAutoExecutionFileItem getAutoExecutionFileItem(
            string i_fileName,
            string i_filePath,
            DtAutoExecutionTaskStatus i_autoExecutionTaskStatus,
            CDtAutoExecutionResult i_executionResult)
        {
            // Builds an item that holds only name, location, task status and result, and writes
            // nothing.
            return new CDtAutoExecutionFileItem
            {
                FileName = i_fileName,
                Location = i_filePath,
                AutoExecutionTaskStatus = i_autoExecutionTaskStatus,
                ExecutionResult = i_executionResult
            };
        }

        /// <summary>
        /// <para>Clears up "emphasis" in each file.(Setting All is become No setting.)</para>
        /// </summary>
        /// <param name="i_folderPath">Folder path</param>
        /// <param name="i_monitorFileItemList"> List which records the file group which wants to carry out Clear Up of the "Emphasis".</param>
        /// <param name="i_addLogFileItemList">List of log files that need to be added</param>
        /// <param name="i_isSetAllFiles">list before Setting</param>
        private void setEmphasisFiles(string i_folderPath, List<CDtMonitorFileItem> i_monitorFileItemList, ArrayList i_addLogFileItemList, bool i_isSetAllFiles)
        {
            try
            {
                // An empty folder path or a null list makes this a no-op, and no log event is
                // raised.
                if (string.IsNullOrEmpty(i_folderPath) ||
                    i_monitorFileItemList == null)
                {
                    return;
                }

                // In set-all mode the list is passed to SetAllFiles even when it is empty. In
                // emphasis mode an empty list skips the write.
                if (i_isSetAllFiles)
                {
                    CDtMoniFilesManager.Instance.SetAllFiles(i_folderPath, i_monitorFileItemList);
                    if (!CDtMoniFilesManager.Instance.IsWriteAccessFailed)
                    {
                        m_isShowXMLWriteAccessFailedMessage = false;
                    }
                }
                else
                {
                    if (i_monitorFileItemList.Count > 0)
                    {
                        CDtMoniFilesManager.Instance.SetEmphasisFiles(i_folderPath, i_monitorFileItemList, false);
                        if (!CDtMoniFilesManager.Instance.IsWriteAccessFailed)
                        {
                            m_isShowXMLWriteAccessFailedMessage = false;
                        }
                    }
                }
                // The log event runs only after the store write has succeeded, because a failed
                // write leaves the try block first. An empty or null log list raises no event.
                if (this.AddNewArrivalLog != null && i_addLogFileItemList != null && i_addLogFileItemList.Count > 0)
                {
                    CDtClearNewArrivalEventArgs args = new CDtClearNewArrivalEventArgs();
                    args.AddLogDocList = i_addLogFileItemList;
                    this.AddNewArrivalLog(null, args);
                }
            }
            catch (CDtXmlLoadFailedException e)
            {
                // Load and target failures are logged and rethrown for the caller to handle. All
                // other exceptions are logged and not rethrown.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtMonitorTargetException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// <para>This method is to deleet file</para>
        /// </summary>
        /// <param name="i_folderPath">Folder path</param>
        /// <param name="i_monitorFileItem">Information about scope file to want to carry out Delete</param>
        /// <returns>Whether XML file read error message has been shown.</returns>
        private bool setDeleteFile(string i_folderPath, CDtMonitorFileItem i_monitorFileItem)
        {
            // Null arguments return false, which means no read-error message was shown.
            if (i_folderPath == null ||
                i_monitorFileItem == null)
            {
                return false;
            }

            try
            {
                // Only CDtXmlLoadFailedException is caught. Any other exception from DeleteFile
                // reaches the caller.
                CDtMoniFilesManager.Instance.DeleteFile(i_folderPath, i_monitorFileItem);
                if (!CDtMoniFilesManager.Instance.IsWriteAccessFailed)
                {
                    m_isShowXMLWriteAccessFailedMessage = false;
                }

                return false;
            }
            catch (CDtXmlLoadFailedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                showXMLWriteAccessFailedMessage(false);
                // true tells the caller a load failure occurred and its message has been shown.
                return true;
            }
        }

        /// <summary>
        /// <para>Creation of the history management storage document which contains information to monitoringFile.</para>
        /// </summary>
        /// <param name="i_monitorFileItem">The target document which changed.</param>
        /// <param name="i_nowTime">Current time</param>
        /// <returns>A group is turned into Data of storage document. (Because it is unsuitable for recording, null is returned.)</returns>
        private static CDtFileItemNewDoc createLogFileItem(CDtMonitorFileItem i_monitorFileItem, DateTime i_nowTime)
        {
            // Returns null when history saving is switched off or when the item is null.
            if (!CDtSettigInfoHandler.TaskTraySetting.IsSaveHistoryNewArrivalDocument ||
                i_monitorFileItem == null)
            {
                return null;
            }

            // Files that are neither emphasized nor updated are not recorded.
            if (!i_monitorFileItem.IsEmphasis &&
                !i_monitorFileItem.IsUpdated)
            {
                return null;
            }

            CDtFileItemNewDoc fileItem = new CDtFileItemNewDoc(i_monitorFileItem);
            // Updated takes precedence: a file that is both emphasized and updated is logged as
            // UPDATE, and only emphasis alone gives NEW.
            if (i_monitorFileItem.IsUpdated)
            {
                fileItem.Status = DocumentStatusType.UPDATE;
            }
            else
            {
                fileItem.Status = DocumentStatusType.NEW;
            }

            // All entries made in one pass share the caller's timestamp instead of each reading
            // the clock.
            fileItem.NotificationTime = i_nowTime;

            return fileItem;
        }

        #endregion** private reference methods
    }
}
