/*
 * Turns auto-execution, new-arrival and import results into event-argument objects and raises the
 * matching events (AddNewArrivalLog, AddAutoExecutionLog, SaveAutoExecutionLog, AddImportLog) with
 * a null sender, doing nothing when no handler is attached. It also keeps the on-screen
 * new-arrival folder list, m_newArrivalCollection, in the same order as the monitoring target
 * list. updateWindowDisplay and changeNewArrivalPosition get an index from getAddFolderPosition,
 * then insert or append on DocumentMonitorMain.s_dispatcher. unsetFolderMonitoring deletes a
 * folder's monitoring files and removes its entry and expanded-state data when monitoring of it
 * ends. Removals set m_isFolderRemoved, and the display methods log exceptions instead of
 * rethrowing them, except getAddFolderPosition, which catches only the monitor target load
 * exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.HotFolder.HotFolderManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// New arrival monitoring data manager.
    /// </summary>
    internal sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        #region Auto execution log file management

        /// <summary>
        /// Create auto execution log file item
        /// </summary>
        /// <param name="i_folderPath">Folder path</param>
        /// <param name="i_autoExecutionFileItem">Auto execution file item</param>
        /// <param name="i_taskStatus">Task status</param>
        /// <param name="i_currentTime">Current time</param>
        /// <returns>Auto execution file item.</returns>
        private static CDtAutoExecutionLogFileItem createLogFileItem(string i_folderPath, CDtAutoExecutionFileItem i_autoExecutionFileItem, DtAutoExecutionTaskStatus i_taskStatus, DateTime i_currentTime)
        {
            // The cabinet is found by matching the folder against the auto execution target list,
            // and the execution type is then asked for that cabinet and folder pair, so both
            // values depend on the folder path alone.
            string cabinetPath = getCabinetPathFromAutoExecutionTargetList(i_folderPath);
            DtAutoExecutionType executionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(cabinetPath, i_folderPath);

            // Location, file name and execution result are copied from the file item, while
            // execution type, task status and time come from the lookup and the arguments.
            return new CDtAutoExecutionLogFileItem(
                    i_autoExecutionFileItem.Location,
                    i_autoExecutionFileItem.FileName,
                    i_autoExecutionFileItem.ExecutionResult,
                    executionType,
                    i_taskStatus,
                    i_currentTime);
        }

        /// <summary>
        /// Add a document to the auto execution log.
        /// </summary>
        /// <param name="i_fileItemNewDoc">Additional document information</param>
        private void addLogFileItem(CDtFileItemNewDoc i_fileItemNewDoc)
        {
            // A null item is ignored rather than raised, and nothing is built when no listener is
            // attached.
            if (null != AddNewArrivalLog && null != i_fileItemNewDoc)
            {
                CDtClearNewArrivalEventArgs eventArgs = new CDtClearNewArrivalEventArgs();
                // The event arguments carry a list, so the single item is wrapped in a one-element
                // ArrayList, giving listeners the same shape that addLogFileItems sends.
                ArrayList list = new ArrayList();
                list.Add(i_fileItemNewDoc);
                eventArgs.AddLogDocList = list;

                // The sender is null, so listeners must rely on the event arguments alone.
                AddNewArrivalLog(null, eventArgs);
                }
            }

        /// <summary>
        /// Add a document item list to the auto execution log.
        /// </summary>
        /// <param name="i_addLogFileItemList">Document list to be added in the auto execution log</param>
        private void addLogFileItems(System.Collections.ArrayList i_addLogFileItemList)
        {
            // A null or empty list raises no event, so listeners never receive an empty log batch.
            if (null != AddNewArrivalLog && null != i_addLogFileItemList && 0 < i_addLogFileItemList.Count)
            {
                CDtClearNewArrivalEventArgs eventArgs = new CDtClearNewArrivalEventArgs();
                // The caller's ArrayList object is assigned as is rather than rebuilt.
                eventArgs.AddLogDocList = i_addLogFileItemList;
                AddNewArrivalLog(null, eventArgs);
        }
        }

        /// <summary>
        /// Add a auto execution file item to the auto execution log.
        /// </summary>
        /// <param name="i_folderPath">Folder path</param>
        /// <param name="i_autoExecutionFileItem">Auto execution file item</param>
        /// <param name="i_taskStatus">Task status</param>
        /// <param name="i_currentTime">Current time</param>
        private void addAutoExecutionFileItemToLog(string i_folderPath, CDtAutoExecutionFileItem i_autoExecutionFileItem, DtAutoExecutionTaskStatus i_taskStatus, DateTime i_currentTime)
        {
            // The log item, and with it the cabinet and execution type lookup, is only built when
            // a listener is attached.
            if (null != AddAutoExecutionLog)
            {
                CDtAutoExecutionLogFileItem logFileItem = createLogFileItem(i_folderPath, i_autoExecutionFileItem, i_taskStatus, i_currentTime);

                CDtAutoExecutionLogEventArgs eventArgs = new CDtAutoExecutionLogEventArgs();
                eventArgs.AutoExecutionLogFileItem = logFileItem;

                AddAutoExecutionLog(null, eventArgs);
            }
        }

        /// <summary>
        /// Save a auto execution file item to the auto execution log.
        /// </summary>
        private void saveAutoExecutionFileItemToLog()
        {
            if (null != SaveAutoExecutionLog)
            {
                // The arguments are left empty; the event only signals that the accumulated auto
                // execution log should be saved.
                CDtAutoExecutionLogEventArgs eventArgs = new CDtAutoExecutionLogEventArgs();
                SaveAutoExecutionLog(null, eventArgs);
            }
        }

        /// <summary>
        /// Add import log
        /// </summary>
        /// <param name="i_item">Item</param>
        private void addImportLog(CDtWorkingFolderItem i_item)
        {
            // A null item is skipped, as is the whole step when no import log listener is
            // attached.
            if (null != AddImportLog && null != i_item)
            {
                // The last value is the document's parent folder, taken as the path up to the last
                // backslash, e.g. "C:\Docs\a.pdf" gives "C:\Docs", so DocumentFilePath must
                // contain a backslash.
                CDtImportResult importResult = new CDtImportResult(
                    i_item.DocumentID.ToString(),
                    ((CDtAbstractViewItemInfo)i_item).FileLeafName,
                    i_item.DocumentFilePath,
                    i_item.MetaDataFilePath,
                    i_item.DocumentFilePath.Substring(0, i_item.DocumentFilePath.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase)),
                    i_item.CircularComment);

                // One result is wrapped in a result list, and that list is wrapped in the
                // completion arguments, which is the nesting AddImportLog listeners receive.
                CDtImportResultList importResultList = new CDtImportResultList();
                importResultList.AddImportResultList(importResult);

                CDtImportCompletedEventArgs importResultArgs = new CDtImportCompletedEventArgs();
                importResultArgs.AddImportResultList(importResultList);

                AddImportLog(null, importResultArgs);
            }
        }
        #endregion

        #region New arrival document display management

        /// <summary>
        /// Acquire the parameter which matches specified directory.
        /// </summary>
        /// <param name="i_newArrivalFolderData">Key of directory path.</param>
        /// <returns>Acquired parameters. Return null if not matching.</returns>
        private CDtNewArrivalFolderData getNewArrivalFolderData(CDtNewArrivalFolderData i_newArrivalFolderData)
        {
            // Search the directory path in new arrival dictionary.
            foreach (CDtNewArrivalFolderData comparisonFolderData in m_comparisonNewArrivalCollection)
            {
                // This comparison is ordinal and case-sensitive, whereas the lookups in
                // m_newArrivalCollection below ignore case.
                if (comparisonFolderData.FolderPath.Equals(i_newArrivalFolderData.FolderPath))
                {
                    return comparisonFolderData;
                }
            }

            // Null is returned both when no path matches and when the comparison collection is
            // empty.
            return null;
        }

        /// <summary>
        /// Update window display.
        /// </summary>
        /// <param name="i_newArrivalFolderData">New arrival folder object</param>
        /// <param name="i_addNewFolder">True: Add new folder, False: Update an existing folder</param>
        /// <param name="i_numberOfTotalDocuments">number of total documents</param>
        private void updateWindowDisplay(CDtNewArrivalFolderData i_newArrivalFolderData, bool i_addNewFolder, int i_numberOfTotalDocuments)
        {
            try
            {
                // The start and end log entries bracket the whole dispatcher call, because Invoke
                // runs the update before returning.
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("updateWindowDisplay"), null);
                // Every change to m_newArrivalCollection and the folder's counts is made inside
                // this delegate, so it runs on the dispatcher's thread rather than the caller's.
                System.Action actionUpdate = delegate
                {
                    // Remove data that not have document.
                    if (i_newArrivalFolderData.Children.Count == 0
                        && !CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed)
                    {
                        // Deselect
                        i_newArrivalFolderData.IsSelected = false;

                        // Remove
                        m_newArrivalCollection.Remove(i_newArrivalFolderData);

                        // Clear parameters of one folder
                        CDtSettigInfoHandler.TaskTrayUISetting.
                            RemoveExpandedData(i_newArrivalFolderData.FolderPath);
                        // Set so that other parts of the manager can see that a folder entry left
                        // the list.
                        m_isFolderRemoved = true;
                    }

                    // Number of documents
                    if (0 <= i_numberOfTotalDocuments)
                    {
                        // A negative count leaves the stored total unchanged, so a caller can pass
                        // -1 to update only the notification count.
                        i_newArrivalFolderData.NumberOfTotalDocuments = i_numberOfTotalDocuments;
                    }

                    // The notification count always follows the current number of child documents,
                    // e.g. three children give 3 even when the total stays unchanged.
                    i_newArrivalFolderData.NumberOfNotificationDocuments = i_newArrivalFolderData.Children.Count;

                    // Acquire a parameter in privious data instance
                    getNewArrivalFolderData(i_newArrivalFolderData);

                    // A new folder is inserted when folders are always displayed, or otherwise
                    // only when it has at least one document; e.g. not always displayed, adding,
                    // zero children gives no insert, while the same case with always-display
                    // inserts an empty folder.
                    if ((!CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed && i_addNewFolder && 0 < i_newArrivalFolderData.Children.Count)
                        || (CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed && i_addNewFolder))
                    {
                        // Decide the position to add
                        int insertNum = -1;
                        // insertNum stays -1 until getAddFolderPosition fills it; the returned
                        // flag decides between inserting at that index and appending.
                        if (getAddFolderPosition(
                            i_newArrivalFolderData,
                            ref insertNum))
                        {
                            m_newArrivalCollection.Insert(insertNum, i_newArrivalFolderData);
                        }
                        else
                        {
                            // A false result means no ordered position was found, so the folder
                            // goes to the end of the list.
                            m_newArrivalCollection.Add(i_newArrivalFolderData);
                        }
                    }
                };

                // Invoke waits for the delegate to finish, so the finally block logs the end after
                // the list has been updated.
                DocumentMonitorMain.s_dispatcher.Invoke(actionUpdate);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller continues even if the display
                // update failed.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("updateWindowDisplay"), null);
            }
        }

        /// <summary>
        /// Read out the related new arrived folder in the XML, and perform monitoring settings.
        /// Delete new arrived folder xml setting file.
        /// </summary>
        /// <param name="updateQueueData">Queue of new arrival notification.</param>
        private void unsetFolderMonitoring(CDtNewArrivalUpdateQueueData updateQueueData)
        {
            try
            {
                // Nothing is done when new-arrival monitoring is switched off in the task tray
                // settings.
                if (CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival)
                {
                    string folderPath = updateQueueData.FolderPath;
                    // RemoveMonitorTarget fills this list with the target folders whose status
                    // changed because of the removal.
                    IList<CDtUpdateTargetData> outputList = new List<CDtUpdateTargetData>();

                    // Acquire Cabinet Path from Monitor Target List.
                    string resultCabinetPath = getCabinetPathFromMonitorTargetList(folderPath);
                    // Only a FolderRemoved notification whose folder belongs to a known cabinet
                    // goes through the target manager; any other type, or a folder with no
                    // cabinet, just has its monitoring files deleted directly.
                    if (updateQueueData.DataType.Equals(DtNewArrivalUpdateDataTypes.FolderRemoved)
                        && !string.IsNullOrEmpty(resultCabinetPath))
                    {
                        // The target is looked up by cabinet and folder so that the manager can
                        // remove exactly that definition and report the folders affected.
                        CDtMonitorTarget monitorTarget =
                            CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(resultCabinetPath, folderPath);

                        // Manage target definition information
                        CDtMoniTargetHandlerManager.Instance.RemoveMonitorTarget(monitorTarget, outputList);

                        // Delete information of monitoring target folder defined in the xml file.
                        foreach (CDtUpdateTargetData updateTargetData in outputList)
                        {
                            // A Change status means the folder still exists among the targets, so
                            // only its place in the on-screen list is recalculated.
                            if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Change))
                            {
                                changeNewArrivalPosition(folderPath);
                            }
                            else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Remove))
                            {
                                // A Remove status deletes all monitoring files of the affected
                                // target folder, which can differ from the notified folder.
                                CDtMoniFilesManager.Instance.DeleteAllFiles(updateTargetData.FolderPath);
                                // The message flag is cleared only when the delete did not run
                                // into a write access failure; after a failure it keeps its
                                // previous value.
                                if (!CDtMoniFilesManager.Instance.IsWriteAccessFailed)
                                {
                                    m_isShowXMLWriteAccessFailedMessage = false;
                                }
                            }
                            else
                            {
                                // Any other status is only written to the release log, leaving
                                // files and the display untouched.
                                CDtDefines.Logger.LogComment(
                                    CIwLogLevel.LL_RELEASE,
                                    "FolderPath={0} UpdateTargetStatus={1}",
                                    updateTargetData.FolderPath,
                                    updateTargetData.UpdateTargetStatus);
                            }
                        }
                    }
                    else
                    {
                        // Outside the cabinet removal path, the notified folder's monitoring files
                        // are deleted directly, with the same flag handling as above.
                        CDtMoniFilesManager.Instance.DeleteAllFiles(folderPath);
                        if (!CDtMoniFilesManager.Instance.IsWriteAccessFailed)
                        {
                            m_isShowXMLWriteAccessFailedMessage = false;
                        }
                    }

                    // Update screen
                    CDtNewArrivalFolderData hitFolderData = null;
                    // The search ignores case and stops at the first matching entry.
                    foreach (CDtNewArrivalFolderData storedFolderData in m_newArrivalCollection)
                    {
                        if (folderPath.Equals(storedFolderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            hitFolderData = storedFolderData;
                            break;
                        }
                    }

                    // Clear folder node from New order screen
                    if (hitFolderData != null)
                    {
                        // Deselect
                        hitFolderData.IsSelected = false;

                        // Only the collection removal runs on the dispatcher; deselection above
                        // and the setting and comparison cleanup below run on the calling thread.
                        System.Action act = delegate
                        { m_newArrivalCollection.Remove(hitFolderData); };
                        DocumentMonitorMain.s_dispatcher.Invoke(act);

                        // Clear parameters of one folder
                        CDtSettigInfoHandler.TaskTrayUISetting.
                            RemoveExpandedData(hitFolderData.FolderPath);
                            // Removing the entry from the comparison collection as well means
                            // getNewArrivalFolderData no longer finds it.
                            m_comparisonNewArrivalCollection.Remove(hitFolderData);
                        m_isFolderRemoved = true;
                    }
                }
            }
            catch (CDtXmlLoadFailedException xmlLoadException)
            {
                // A monitoring file load failure is logged and then reported through the write
                // access message, called with false.
                CDtDefines.Logger.LogErrorException(xmlLoadException);
                showXMLWriteAccessFailedMessage(false);
            }
            catch (Exception ex)
            {
                // Any other error is only logged, so a failed removal leaves the remaining state
                // as it was at the point of failure.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// Changes the order of the list of new arrivals to be the same order as the order of monitoring directories.
        /// </summary>
        /// <param name="i_folderPath">Folder path to be monitored.</param>
        private void changeNewArrivalPosition(string i_folderPath)
        {
            try
            {
                // As with unsetFolderMonitoring, nothing is done when new-arrival monitoring is
                // switched off.
                if (CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival)
                {
                    string folderPath = i_folderPath;

                    // An empty list has nothing to reorder, so the search is skipped.
                    if (0 < m_newArrivalCollection.Count)
                    {
                        // Search
                        CDtNewArrivalFolderData hitFolderData = null;
                        foreach (CDtNewArrivalFolderData storedFolderData in m_newArrivalCollection)
                        {
                            if (folderPath.Equals(storedFolderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                hitFolderData = storedFolderData;
                                break;
                            }
                        }

                        if (hitFolderData != null)
                        {
                            // The icon type is computed before the dispatcher call, and the folder
                            // is treated as a monitoring folder regardless of its previous icon.
                            DtNewArrivalFolderIconTypes iconType = CDtNewArrivalFolderData.GetFolderIconType(DtNewArrivalFolderTypes.MonitoringFolder, folderPath);

                            // The entry is removed before its position is computed, so the index
                            // from getAddFolderPosition refers to the list without it and Insert
                            // places it exactly once.
                            System.Action act = delegate
                            {
                                // Deselecting before removal keeps a selected item from leaving
                                // the list while still marked as selected.
                                hitFolderData.IsSelected = false;
                                m_newArrivalCollection.Remove(hitFolderData);

                                hitFolderData.FolderIconType = iconType;

                                int insertNum = -1;
                                // Decide the position to add
                                if (getAddFolderPosition(
                                    hitFolderData,
                                    ref insertNum))
                                {
                                    m_newArrivalCollection.Insert(insertNum, hitFolderData);
                                }
                                else
                                {
                                    m_newArrivalCollection.Add(hitFolderData);
                                }
                            };
                            DocumentMonitorMain.s_dispatcher.Invoke(act);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// Feed back position for adding folder.
        /// </summary>
        /// <param name="i_newArrivalFolderData">Parameter.</param>
        /// <param name="o_returnNumber">Corresponding return value.</param>
        /// <return>True : Correspondence / False : Not corresponding</return>
        private bool getAddFolderPosition(
            CDtNewArrivalFolderData i_newArrivalFolderData,
            ref int o_returnNumber)
        {
            // The position is reported as valid unless the target definition load fails.
            bool insertFolder = true;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("getAddFolderPosition"), null);
                // The order of this monitoring target list defines the order of folders on the
                // new-arrival screen.
                ArrayList targetList = CDtMoniTargetHandlerManager.Instance.TargetList.TargetList;
                // A readable target list clears the target XML failure message flag in
                // DocumentMonitorMain.
                if (!CDtMoniTargetHandlerManager.Instance.IsWriteAccessFailed)
                {
                    DocumentMonitorMain.IsShowTargetXMLWriteAccessFailedMessage = false;
                }

                // Monitoring directory list
                if (null != targetList)
                {
                    // insertPoint counts the monitoring targets before this folder in the target
                    // list that already have an entry on screen. E.g. targets A, B, C with A shown
                    // and B not: for C, A adds 1, B adds nothing, and C stops the loop, giving 1.
                    int insertPoint = 0;
                    foreach (CDtMonitorTarget monitorTarget in targetList)
                    {
                        // Matching subject folder?
                        if (monitorTarget.FolderPath.Equals(
                            i_newArrivalFolderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // Reaching the folder's own target ends the count; a folder missing
                            // from the target list is placed after every shown target.
                            break;
                        }
                        else
                        {
                            // Scroll target folder list.
                            foreach (CDtNewArrivalFolderData folderData in m_newArrivalCollection)
                            {
                                // Monitoring folder registered in the new arrival notification screen
                                if (folderData.FolderPath.Equals(
                                    monitorTarget.FolderPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    // A target is counted once, however many entries match it,
                                    // because the inner loop stops at the first match.
                                    insertPoint++;
                                    break;
                                }
                            }
                        }
                    }

                    // Check Working Folder exists in list.
                    bool isExistWorkingFolderInList = false;
                    // The working folder has its own path and always takes first place on screen
                    // when present.
                    string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                    if (!string.IsNullOrEmpty(workingFolderPath))
                    {
                        foreach (CDtNewArrivalFolderData folderData in m_newArrivalCollection)
                        {
                            // Monitoring folder registered in the new arrival notification screen
                            if (workingFolderPath.Equals(
                                folderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                // When the working folder is already shown it occupies index 0,
                                // which shifts every monitoring folder by one.
                                isExistWorkingFolderInList = true;
                                break;
                            }
                        }
                    }

                    // Insertion process
                    if (!string.IsNullOrEmpty(workingFolderPath)
                        && workingFolderPath.Equals(i_newArrivalFolderData.FolderPath))
                    {
                        // When the target is a Working Folder register it in the top.
                        o_returnNumber = 0;
                    }
                    else if (0 <= insertPoint)
                    {
                        // Insert in monitoring folder.
                        if (isExistWorkingFolderInList)
                        {
                            // Insert at the position next to the current insertion position,
                            // because there is Working Folder.
                            o_returnNumber = insertPoint + 1;
                        }
                        else
                        {
                            // Without the working folder on screen the counted position is used as
                            // the index directly.
                            o_returnNumber = insertPoint;
                        }
                    }
                    else
                    {
                        // Because it is not a monitoring target, put it on hold. ( Do not insert. )
                        o_returnNumber = m_newArrivalCollection.Count;
                        insertFolder = false;
                    }
                }
            }
            catch (CDtMonitorXmlLoadException targetXmlLoadException)
            {
                // When the target definitions cannot be loaded, a message is shown, the index is
                // set to the list's end, and false tells the caller to append instead of
                // inserting.
                CDtDefines.Logger.LogErrorException(targetXmlLoadException);
                CDtTaskTrayUtility.ShowRetrieveTargetDifinitionMessage();
                o_returnNumber = m_newArrivalCollection.Count;
                insertFolder = false;
            }
            finally
            {
                // The end log entry records whether an ordered position was found.
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("getAddFolderPosition"), "insertFolder = {0}", insertFolder);
            }

            // True means o_returnNumber holds the index to insert at; false means the caller
            // appends the folder at the end.
            return insertFolder;
        }
        #endregion
    }
}
