/*
 * Updates the new-arrival list for monitored folders when a queued event reports a document rename
 * or a change in read state. Each handler finds the cabinet for the folder and connects its
 * protocol wrapper. It then reads the current storage items and the folder's stored monitor-file
 * records. From these it decides which list entries to remove, insert at the top or move. List
 * edits run through DocumentMonitorMain.s_dispatcher; storage and record access run on the calling
 * thread. Both handlers work on m_newArrivalCollection and m_isMainIconNotifyMode, and
 * switchReadDocument also fills m_insertItemList and m_removeItemList before calling updateWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// ̃Nh
    /// </summary>
    internal sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        /// <summary>
        /// TVԂ̃hLg̖ύX̏s܂
        /// </summary>
        /// <param name="i_updateQueueData">V`[i[W</param>
        /// <returns>r</returns>
        /// <remarks>
        /// Ď̃hLg̖ύXꍇŌĂяo܂B
        /// </remarks>
        private bool renameWindowItemForMonitoringFolder(CDtNewArrivalUpdateQueueData i_updateQueueData)
        {
            // Returns true when the folder's list changed. The old path decides what is removed
            // and the new path what is added. The stored record under the old name supplies the
            // unread and updated flags that the new name inherits. All storage and record reads
            // happen before any list edit, so a failed read leaves the list as it was.
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

            // Cleared first so a value from an earlier call never carries over; only the
            // setDeleteFile calls below set it again.
            m_isShowErrorMessage = false;

            // ʶŎw肵ꂽϐAgp
            bool isChange = false;

            // Only the first old/new path pair is used. Each list must hold at least one path,
            // because an empty list throws here before the try block.
            string oldFilePath = i_updateQueueData.OldFilePathList[0];
            // Path.GetFileName accepts "/" as a separator, so "cab/docs/a.pdf" gives "a.pdf".
            string oldFileName = System.IO.Path.GetFileName(oldFilePath);
            string newFilePath = i_updateQueueData.FilePathList[0];
            string newFileName = System.IO.Path.GetFileName(newFilePath);
            // Stays null until a folder entry with this path is found in the collection or created
            // below.
            CDtNewArrivalFolderData hitFolderData = null;

            // Paths must use "/" separators. The folder is everything before the last one, so
            // "cab/docs/a.pdf" gives "cab/docs". A path without "/" makes Substring throw.
            string ctrlFolderPath = oldFilePath.Substring(0, oldFilePath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
            // Taken once so every log item written by this call carries the same monitoring time.
            DateTime monitorTime = DateTime.Now;

            // A null or empty cabinet path means no monitored cabinet covers the folder.
            string cabinetPath = getCabinetPathFromMonitorTargetList(ctrlFolderPath, true);
            if (string.IsNullOrEmpty(cabinetPath))
            {
                // Leaves the list untouched and returns false; this exit skips the end log line.
                return isChange;
            }

            // PU@̐ڑǂݍ
            CDtProtocolHandlerWrapper wrapper = getProtocolHandlerWrapper(cabinetPath);
            // Without a wrapper for the cabinet the whole body is skipped and the method ends with
            // false.
            if (wrapper != null)
            {
                try
                {
                    if (!wrapper.Connected)
                    {
                        // Connects only when needed. A null from Connect returns false before any
                        // lookup, and the finally block then finds hitFolderData still null.
                        if (wrapper.Connect(cabinetPath) == null)
                        {
                            return isChange;
                        }
                    }

                    // An item that storage reports as not found becomes null. Null means the
                    // document is no longer at that path.
                    CDtItem oldItem = CDtCommonDataUtility.CreateItem(oldFilePath);
                    try
                    {
                        // GetItem swaps the path-only placeholder for the item held in storage.
                        oldItem = wrapper.GetItem(oldItem);
                    }
                    catch (CDtItemNotFoundException)
                    {
                        oldItem = null;
                    }

                    // Looked up the same way, so oldItem and newItem each tell on their own
                    // whether their path still exists in storage.
                    CDtItem newItem = CDtCommonDataUtility.CreateItem(newFilePath);
                    try
                    {
                        newItem = wrapper.GetItem(newItem);
                    }
                    catch (CDtItemNotFoundException)
                    {
                        newItem = null;
                    }

                    // The entries listed under the old and the new name in this folder; either or
                    // both may stay null.
                    CDtNewArrivalDocumentData oldData = null;
                    CDtNewArrivalDocumentData newData = null;

                    // ќRNV(WindowƂ̏iLi菜AVԂhbLO^)
                    // TĂAẴhLg܂݂^CvWindoŵ݌AΏۂƂ
                    foreach (CDtNewArrivalFolderData newArrivalFolderData in m_newArrivalCollection)
                    {
                        // Folder paths match case-insensitively. Document names below use the
                        // default Equals and so match case-sensitively.
                        if (ctrlFolderPath.Equals(newArrivalFolderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // Set even when neither name is listed, so later steps update this
                            // entry instead of creating a second one for the same path.
                            hitFolderData = newArrivalFolderData;
                            foreach (CDtNewArrivalDocumentData documentData in newArrivalFolderData.Children)
                            {
                                if (documentData.Name.Equals(oldFileName))
                                {
                                    oldData = documentData;
                                }

                                if (documentData.Name.Equals(newFileName))
                                {
                                    newData = documentData;
                                }

                                // Stops early once both names are found. When the two names are
                                // equal, one entry fills both variables at once.
                                if (null != oldData && null != newData)
                                {
                                    break;
                                }
                            }
                            // Only the first folder entry with a matching path is searched.
                            break;
                        }
                    }

                    // Lookup key for the stored record: only FileName is set, so the search is by
                    // name inside ctrlFolderPath.
                    CDtMonitorFileItem filterParam = new CDtMonitorFileItem();
                    filterParam.FileName = oldFileName;

                    CDtMonitorFileItem oldMonitorFileItem = null;

                    // ostmFɓoĂt@CA`FbN
                    try
                    {
                        oldMonitorFileItem = CDtMoniFilesManager.Instance.GetFile(ctrlFolderPath, filterParam);
                        // Cleared after a successful read, as at the second record read below.
                        m_isShowXMLReadAccessFailedMessage = false;
                    }
                    catch (CDtXmlLoadFailedException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);

                        // XML̓ǂݍ݂ŃGbZ[WWindow\B
                        showXMLReadAccessFailedMessage(hitFolderData);

                        // A record that cannot be read ends the rename with false before any list
                        // change; the message is shown for hitFolderData even when it is still
                        // null.
                        return false;
                    }
                    catch (CDtMonitorTargetException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);

                        // Ώۃt@C̃XbJ@ςɂĂXVCC^_[Oł܂A[̊mF肢܂B
                        showXMLReadAccessFailedMessage(hitFolderData);

                        return false;
                    }

                    List<CDtNewArrivalDocumentData> insertDataList = new List<CDtNewArrivalDocumentData>();
                    List<CDtNewArrivalDocumentData> removeDataList = new List<CDtNewArrivalDocumentData>();
                    // -1 means nothing is moved; a value of 0 or more is the index in
                    // hitFolderData.Children of an entry to move to the top.
                    int moveIndex = -1;

                    // VɃt@CȂAvɃt@Cꍇ
                    if ((null == oldItem && null != oldData)
                        || (null != oldItem && null != oldData && oldFileName.Equals(newFileName, StringComparison.OrdinalIgnoreCase)))
                    {
                        // The old entry is removed in two cases. In the first, the old path is
                        // gone from storage while still listed. In the second, it is still found
                        // and the names match ignoring case, as for "Report.pdf" renamed to
                        // "report.pdf". In both cases a stored record under the old name is
                        // deleted. When the old path still exists under a name that differs in
                        // more than case, the old entry and its record stay as they are.
                        if (null != oldMonitorFileItem)
                        {
                            m_isShowErrorMessage = setDeleteFile(ctrlFolderPath, filterParam);
                        }

                        removeDataList.Add(oldData);
                    }
                    else if (null == oldItem && null == oldData)
                    {
                        // Gone from storage and not listed: only a leftover record under the old
                        // name is deleted.
                        if (null != oldMonitorFileItem)
                        {
                            // t@C݂Ȃꍇ͖Ĉ
                            m_isShowErrorMessage = setDeleteFile(ctrlFolderPath, filterParam);
                        }
                    }

                    // The new path is handled here only when storage has it; otherwise the final
                    // else drops any entry listed under the new name.
                    if (null != newItem)
                    {
                        // With no record for the old name, the renamed file counts as unread and
                        // not updated. With a record, its unread and updated flags carry over to
                        // the new name.
                        bool isChangeEmphasisFile = true;
                        bool isChangeUpdateFile = false;

                        // Carry-over example: an old record that is read and updated gives
                        // isChangeEmphasisFile false and isChangeUpdateFile true.
                        if (null != oldMonitorFileItem)
                        {
                            isChangeEmphasisFile = oldMonitorFileItem.IsEmphasis;
                            isChangeUpdateFile = oldMonitorFileItem.IsUpdated;
                        }

                        CDtMonitorFileItem newFilterParam = new CDtMonitorFileItem();
                        newFilterParam.FileName = newFileName;

                        CDtMonitorFileItem newMonitorFileItem = null;

                        // VostmFɓoĂt@CA`FbN
                        try
                        {
                            // ostmFɓoĂt@CA`FbN
                            newMonitorFileItem = CDtMoniFilesManager.Instance.GetFile(ctrlFolderPath, newFilterParam);
                            m_isShowXMLReadAccessFailedMessage = false;
                        }
                        catch (CDtXmlLoadFailedException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);

                            // XML̓ǂݍ݂ŃGbZ[WWindow\B
                            showXMLReadAccessFailedMessage(hitFolderData);

                            // Same handling as for the old name; a record already deleted above by
                            // setDeleteFile stays deleted.
                            return false;
                        }
                        catch (CDtMonitorTargetException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);

                            // Ώۃt@C̃XbJ@ςɂĂXVCC^_[Oł܂A[̊mF肢܂B
                            showXMLReadAccessFailedMessage(hitFolderData);

                            return false;
                        }

                        // t@Cmɂ郊l[̏ꍇ
                        if (null != newData && hitFolderData != null)
                        {
                            // yCW[XVꍇ
                            newData.NumberOfTotalPages = getTotalPages(newItem);

                            // TCYXVꍇ
                            newData.Summary = getSummary(newItem);

                            // XbJ講I܂Ă͂߂ĉ
                            if (null == newMonitorFileItem)
                            {
                                // Writes the record under the new name with the carried-over
                                // flags; the returned item feeds the history entry when one is
                                // logged.
                                CDtMonitorFileItem renameFileItem = setEmphasisFiles(ctrlFolderPath, newFileName, getSummary(newItem),
                                                                                     newItem.Location, newItem.Editor, newItem.LastModified,
                                                                                     isChangeEmphasisFile, isChangeUpdateFile);

                                // VWindow݂̑AĂꍇ͈ړiT[o؂jɊւ炸RNVXVׁAړȏ͕KvȂ
                                int foundIndex = hitFolderData.Children.IndexOf(newData);
                                // newData was taken from this same Children list, so IndexOf
                                // normally finds it and the entry is moved to the top; the insert
                                // and the history item are for an entry that is no longer in the
                                // list.
                                if (foundIndex >= 0)
                                {
                                    moveIndex = foundIndex;
                                }
                                else
                                {
                                    insertDataList.Add(newData);

                                    // RNVӏ܂
                                    CDtFileItemNewDoc logFileItem = createLogFileItem(renameFileItem, monitorTime);
                                    // createLogFileItem can return null, in which case no history
                                    // item is added.
                                    if (logFileItem != null)
                                    {
                                        // Ascăt@ꗗɕێ
                                        addLogFileItem(logFileItem);
                                    }
                                }

                                // {CxguݒnotifyModeɐݒ
                                m_isMainIconNotifyMode = true;

                                // The main icon flag stays set after this method;
                                // switchReadDocument clears it at its end.
                                isChange = true;
                            }
                        }
                        else if (null != newMonitorFileItem)
                        {
                            // YXbJ̖ύXꍇ
                            bool isSharingCabinet = checkSharingCabinet(wrapper, cabinetPath, ctrlFolderPath);

                            // _CXg[ERĉł͏ɐ`FbNs悤ɂ܂B
                            if (newMonitorFileItem.UpdateTime < newItem.LastModified && isSharingCabinet && !CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments)
                            {
                                // VIɌxg\ׁAXV֑o^XVXVtOỹZbg
                                CDtMonitorFileItem updateFileItem = getMonitorFileItem(
                                    newMonitorFileItem.FileName, getSummary(newItem), newMonitorFileItem.Location,
                                    newItem.Editor, newItem.LastModified, newMonitorFileItem.IsEmphasis, true);
                                // The record is rewritten with IsUpdated true and the new summary,
                                // editor and time, keeping its location and unread flag; the empty
                                // ArrayList passed with it adds no history item.
                                List<CDtMonitorFileItem> updateFileItemList = new List<CDtMonitorFileItem>();
                                updateFileItemList.Add(updateFileItem);
                                setEmphasisFiles(ctrlFolderPath, updateFileItemList, new ArrayList(), false);

                                // ŏIeł݂ꍇ͖ǁA݂Ȃꍇ͒ʏtOɂă_~[[쐬
                                if (newMonitorFileItem.IsEmphasis)
                                {
                                    // The entry type follows the record's unread flag: unread
                                    // gives UnreadUpdateDocument, read gives UpdateDocument.
                                    newData = new CDtNewArrivalDocumentData(
                                        newFileName, DtNewArrivalDocumentTypes.UnreadUpdateDocument, newFilePath,
                                        getTotalPages(newItem), getSummary(newItem));
                                }
                                else
                                {
                                    newData = new CDtNewArrivalDocumentData(newFileName, DtNewArrivalDocumentTypes.UpdateDocument,
                                                                            newFilePath, getTotalPages(newItem), getSummary(newItem));
                                }
                                // RL[J޼ު̗݊L̔菈
                                string directReferencePath = wrapper.GetDirectReferencePath(newItem);
                                // A non-empty direct reference path is stored as the entry's local
                                // location; an empty one leaves the entry with only its storage
                                // path.
                                if (!(string.IsNullOrEmpty(directReferencePath)))
                                {
                                    newData.SetLocalLocation(directReferencePath);
                                }

                                insertDataList.Add(newData);

                                // {CxguݒnotifyModeɐݒ
                                m_isMainIconNotifyMode = true;

                                isChange = true;
                            }
                            else
                            {
                                CDtMonitorFileItem exitItem = getMonitorFileItem(
                                    newMonitorFileItem.FileName, getSummary(newItem), newMonitorFileItem.Location, newItem.Editor,
                                    newItem.LastModified, newMonitorFileItem.IsEmphasis, newMonitorFileItem.IsUpdated);
                                List<CDtMonitorFileItem> exitItemList = new List<CDtMonitorFileItem>();
                                exitItemList.Add(exitItem);

                                // oCĂꍇ͍폜AĂȂꍇ͓oꗗ邾O͖̎̂֐ύX
                                if (newMonitorFileItem.IsEmphasis)
                                {
                                    // Only an unread record brings the entry back, as
                                    // UnreadDocument; with a read record the new name stays off
                                    // the list and isChange keeps its value.
                                    newData = new CDtNewArrivalDocumentData(
                                        newFileName, DtNewArrivalDocumentTypes.UnreadDocument, newFilePath,
                                        getTotalPages(newItem), getSummary(newItem));

                                    // RL[J޼ު̗݊L̔菈
                                    string directReferencePath = wrapper.GetDirectReferencePath(newItem);
                                    if (!(string.IsNullOrEmpty(directReferencePath)))
                                    {
                                        newData.SetLocalLocation(directReferencePath);
                                    }

                                    insertDataList.Add(newData);

                                    // {CxguݒnotifyModeɐݒ
                                    m_isMainIconNotifyMode = true;

                                    isChange = true;
                                }
                            }
                        }
                        else
                        {
                            // isChange is set to true first and reset to false below only when the
                            // old record has neither flag. The record under the new name is
                            // written either way.
                            isChange = true;
                            
                            // SVƂ݂݂̂ꍇ
                            // XVĂsa_CXg[萔ERĉ̏ꍇ̂CRNVXVƔF
                            // _CXg[ERĉ͏ɐ`FbNs悤ɂ܂
                            if (null != oldMonitorFileItem && newItem.LastModified > oldMonitorFileItem.UpdateTime && !CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments)
                            {
                                // Example: old record at 09:00, storage at 09:30, notifications
                                // off. The file is marked updated, and setting IsUpdated on the
                                // old record steers the type choice below to UnreadUpdate or
                                // Update.
                                isChangeUpdateFile = true;
                                if (null != oldMonitorFileItem)
                                {
                                    oldMonitorFileItem.IsUpdated = true;
                                }
                            }

                            // The record under the new name is written even when the type choice
                            // below ends with no entry.
                            CDtMonitorFileItem renameFileItem = setEmphasisFiles(ctrlFolderPath, newFileName, getSummary(newItem), newItem.Location, newItem.Editor, newItem.LastModified, isChangeEmphasisFile, isChangeUpdateFile);

                            // INZ([_[쐬
                            if (null == oldMonitorFileItem)
                            {
                                // Entry type from the old record: none or unread only gives
                                // UnreadDocument, unread and updated gives UnreadUpdateDocument,
                                // updated only gives UpdateDocument, and neither adds no entry.
                                newData = new CDtNewArrivalDocumentData(newFileName, DtNewArrivalDocumentTypes.UnreadDocument, newFilePath, getTotalPages(newItem), getSummary(newItem));
                            }
                            else if (oldMonitorFileItem.IsEmphasis && oldMonitorFileItem.IsUpdated)
                            {
                                newData = new CDtNewArrivalDocumentData(newFileName, DtNewArrivalDocumentTypes.UnreadUpdateDocument, newFilePath, getTotalPages(newItem), getSummary(newItem));
                            }
                            else if (oldMonitorFileItem.IsEmphasis)
                            {
                                newData = new CDtNewArrivalDocumentData(newFileName, DtNewArrivalDocumentTypes.UnreadDocument, newFilePath, getTotalPages(newItem), getSummary(newItem));
                            }
                            else if (oldMonitorFileItem.IsUpdated)
                            {
                                newData = new CDtNewArrivalDocumentData(newFileName, DtNewArrivalDocumentTypes.UpdateDocument, newFilePath, getTotalPages(newItem), getSummary(newItem));
                            }
                            else
                            {
                                isChange = false;
                            }

                            if (null != newData)
                            {
                                // RL[J޼ު̗݊L̔菈
                                string directReferencePath = wrapper.GetDirectReferencePath(newItem);
                                if (!(string.IsNullOrEmpty(directReferencePath)))
                                {
                                    newData.SetLocalLocation(directReferencePath);
                                }

                                insertDataList.Add(newData);

                                // {CxguݒnotifyModeɐݒ
                                m_isMainIconNotifyMode = true;

                                // Restores true after the no-flag case; that case leaves newData
                                // null, so it never reaches this block.
                                isChange = true;

                                // RNVӏ܂
                                CDtFileItemNewDoc logFileItem = createLogFileItem(renameFileItem, monitorTime);
                                if (logFileItem != null)
                                {
                                    // Ascăt@ꗗɕێ
                                    addLogFileItem(logFileItem);
                                }
                            }
                        }
                    }
                    else if (null != newData)
                    {
                        // The new path is not in storage, so an entry listed under the new name is
                        // dropped.
                        removeDataList.Add(newData);
                    }

                    // tH_̏ꍇ͒œo^
                    if (null == hitFolderData && 0 < insertDataList.Count)
                    {
                        // A folder entry is created only when something is to be inserted; its
                        // name is the last path segment, so "cab/docs" gives "docs".
                        hitFolderData = new CDtNewArrivalFolderData(System.IO.Path.GetFileName(ctrlFolderPath), DtNewArrivalFolderTypes.MonitoringFolder, ctrlFolderPath);

                        // o^EWindowύX̓ɍsׁADispatcher.invoke
                        Action action = () => { m_newArrivalCollection.Add(hitFolderData); };
                        // The folder is added through the dispatcher, the same route as the list
                        // edits below.
                        DocumentMonitorMain.s_dispatcher.Invoke(action);
                    }

                    // ǉA_X[hAC^[tF[X\L
                    if (hitFolderData != null)
                    {
                        // The children change handler is detached while the list is edited. The
                        // finally block reattaches it on every exit once hitFolderData is set.
                        hitFolderData.UnsetChildrenCollectionChangedEventHandler();

                        // The dispatcher is called only when there is something to remove, insert
                        // or move.
                        if ((0 < removeDataList.Count) || (0 < insertDataList.Count) || (-1 < moveIndex))
                        {
                            try
                            {
                                // The total is read before the dispatcher call, on this thread. A
                                // load failure here is caught below and ends the method with
                                // false.
                                int numberOfTotalDocuments = getNumberOfTotalDocuments(hitFolderData);

                                // o^EWindowύX̓ɍsׁADispatcher.invoke
                                Action action = () =>
                                {
                                    // IڂĂItԂ͉
                                    if (0 < removeDataList.Count)
                                    {
                                        foreach (CDtNewArrivalDocumentData dt in removeDataList)
                                        {
                                            // Removed entries are deselected before they leave the
                                            // list.
                                            dt.IsSelected = false;
                                            // Windowɔf
                                            hitFolderData.Children.Remove(dt);
                                        }
                                    }

                                    // Windowɔf
                                    if (0 < insertDataList.Count)
                                    {
                                        foreach (CDtNewArrivalDocumentData dt in insertDataList)
                                        {
                                            // Inserts go to index 0; this method queues at most
                                            // one insert, so that entry lands on top.
                                            hitFolderData.Children.Insert(0, dt);
                                        }
                                    }

                                    // The bounds check keeps Move within the list after the
                                    // removals above have shortened it.
                                    if (0 <= moveIndex && moveIndex < hitFolderData.Children.Count)
                                    {
                                        IDtNewArrivalData item = hitFolderData.Children[moveIndex];
                                        if (item != null)
                                        {
                                            item.IsSelected = false;
                                        }
                                        // Move keeps the same entry object and changes only its
                                        // position, to the top.
                                        hitFolderData.Children.Move(moveIndex, 0);
                                    }

                                    // After the edits, the notification count always equals the
                                    // number of listed children.
                                    hitFolderData.NumberOfNotificationDocuments = hitFolderData.Children.Count;
                                    hitFolderData.NumberOfTotalDocuments = numberOfTotalDocuments;
                                };
                                DocumentMonitorMain.s_dispatcher.Invoke(action);
                            }
                            catch (CDtBaseXmlLoadException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);

                                // XML̓ǂݍ݂ŃGbZ[WWindow\B
                                showXMLReadAccessFailedMessage(hitFolderData);

                                return false;
                            }
                        }
                    }
                }
                catch (CDtXmlLoadFailedException exe)
                {
                    // ILOo͂
                    CDtDefines.Logger.LogErrorException(exe);
                }
                catch (CDtMonitorTargetException ex)
                {
                    // Load and monitor-target failures from the body are logged; the method then
                    // reaches the end log line and returns isChange as it stood.
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (Exception ex)
                {

                    CDtDefines.Logger.LogErrorException(ex);

                    // Any other exception returns isChange as it stood and skips the end log line.
                    return isChange;
                }
                finally
                {
                    if (null != hitFolderData)
                    {
                        hitFolderData.SetChildrenCollectionChangedEventHandler();
                    }
                }
            }

            CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result = {0}", isChange);

            return isChange;
        }
              
        /// <summary>
        /// CݒE͍Ϗԃt@C̊Jɂă\bh
        /// </summary>
        /// <param name="updateQueueData">V`[i[W</param>
        /// <returns>r</returns>
        /// <remarks>
        /// Ď̊ĎKuNċNƎĎ̊ĎKuAΏۃt@CJꍇ́AJt@CɊւx萔
        /// 1ϏȏꍇAĈĂȂRexgj[Ɩ𔭐悤ɒDT-34210C
        /// </remarks>
        private bool switchReadDocument(CDtNewArrivalUpdateQueueData updateQueueData)
        {
            // Applies a read, confirm or comment event to every path in the queue entry. Entries
            // are gathered into m_removeItemList and m_insertItemList, and the window is updated
            // once. Then all records and history items are written in one call. Returns true when
            // at least one entry was put back on the list.
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

            // true marks the documents unread. The six event types checked below mark them read;
            // all other types, NewComment among them, start as unread.
            bool isEmphasisFile = true;

            // RNXV̏ꍇɂ́A͍ϏԂɂȂ悤ɂFalseŌĂяo
            if (DtNewArrivalUpdateDataTypes.Read.Equals(updateQueueData.DataType)
                || DtNewArrivalUpdateDataTypes.ReadDocument.Equals(updateQueueData.DataType)
                || DtNewArrivalUpdateDataTypes.ReadAll.Equals(updateQueueData.DataType)
                || DtNewArrivalUpdateDataTypes.CONFIRM_INCOMING_DOCUMENT.Equals(updateQueueData.DataType)
                || DtNewArrivalUpdateDataTypes.UpdateComment.Equals(updateQueueData.DataType)
                || DtNewArrivalUpdateDataTypes.DeleteComment.Equals(updateQueueData.DataType))
            {
                isEmphasisFile = false;
            }

            // ʶŎw肵ꂽϐAgp
            bool isChange = false;
            string cabinetPath = string.Empty;
            CDtNewArrivalFolderData targetFolderData = null;
            // Both lists are replaced at the start of every call, so entries from an earlier call
            // never carry over.
            m_insertItemList = new List<CDtNewArrivalDocumentData>();
            m_removeItemList = new List<CDtNewArrivalDocumentData>();
            // Set only when no folder entry exists for the path and a new one is built below.
            bool isAddFolder = false;
            string fileName = string.Empty;
            string folderPath = string.Empty;
            CDtProtocolHandlerWrapper wrapper = null;
            IList<CDtMonitorFileItem> monitoringFiles = null;
            // Records from all paths, written in one call after the window update.
            List<CDtMonitorFileItem> updateFileItemList = new List<CDtMonitorFileItem>();
            // History items from all paths, written together with the records at the end.
            ArrayList logFileList = new ArrayList();
            // The record built for the current path; its history item is created from it.
            CDtMonitorFileItem updateFileItem = null;
            // One time shared by every history item of this call.
            DateTime monitorTime = DateTime.Now;

            // V`[ł̓recNOUnɕB̂ŁAZbg񂲂ɔfɕύX
            string[] cloneArray = new string[updateQueueData.FilePathList.Count];
            // The queue's path list is copied before sorting, so it keeps its own order; the copy
            // is sorted with the default string comparison.
            updateQueueData.FilePathList.CopyTo(cloneArray, 0);
            Array.Sort(cloneArray);
            // Item lists per folder, so a folder listing is fetched from storage once per call
            // rather than once per path.
            Dictionary<string, IList<CDtItem>> wrapperCache = new Dictionary<string, IList<CDtItem>>();

            foreach (string filePath in cloneArray)
            {
                // C[ĂԂꍇ
                if (m_disposing)
                {
                    // Disposal stops processing at once and returns false; nothing gathered so far
                    // is applied.
                    return false;
                }

                // ear ItemẐݒ
                if (CDtCommonDataUtility.IsThererfore(filePath))
                {
                    // Category paths take their name and folder location from
                    // CDtCommonDataUtility, and folderPath is replaced for each such path.
                    fileName = CDtCommonDataUtility.GetCategoryFileName(filePath);
                    folderPath = CDtCommonDataUtility.GetCategorySearchConditionFullLocation(filePath);
                }
                else
                {
                    fileName = System.IO.Path.GetFileName(filePath);
                    // Outside the category case, only the first path sets folderPath. Later paths
                    // in the same queue entry reuse it, so they must share that folder.
                    if (string.IsNullOrEmpty(folderPath))
                    {
                        folderPath = filePath.Substring(0, filePath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
                    }
                }

                // PU@̐ڑǂݍ
                if (null == wrapper)
                {
                    if (string.IsNullOrEmpty(cabinetPath))
                    {
                        // CU@̖IuWFNg擾
                        cabinetPath = getCabinetPathFromMonitorTargetList(folderPath);
                        if (string.IsNullOrEmpty(cabinetPath))
                        {
                            // With no cabinet the loop stops. That can only happen before any
                            // folder entry has been found, so the window update below is skipped
                            // as well.
                            break;
                        }
                    }

                    // A null wrapper skips this path; the next path asks for the wrapper again
                    // with the cabinet already known.
                    wrapper = getProtocolHandlerWrapper(cabinetPath);
                }

                if (null != wrapper)
                {
                    try
                    {
                        if (!wrapper.Connected)
                        {
                            // A failed connect stops the loop. Results collected for earlier paths
                            // are still applied after the loop.
                            if (wrapper.Connect(cabinetPath) == null)
                            {
                                break;
                            }
                        }

                        if (null == targetFolderData)
                        {
                            // The folder entry is looked up only once; later paths reuse it.
                            foreach (CDtNewArrivalFolderData newArrivalFolderData in m_newArrivalCollection)
                            {
                                if (folderPath.Equals(newArrivalFolderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    targetFolderData = newArrivalFolderData;
                                    break;
                                }
                            }
                        }

                        // A folder entry built here is not yet in the collection. isAddFolder
                        // tells updateWindow to add it.
                        if (null == targetFolderData)
                        {
                            // t@Cւ̏ݎݍ݁AŎŵ
                            targetFolderData = new CDtNewArrivalFolderData(System.IO.Path.GetFileName(folderPath),
                                DtNewArrivalFolderTypes.MonitoringFolder, folderPath);
                            isAddFolder = true;
                        }

                        // OɃꂩݒmĂꍇ
                        CDtNewArrivalDocumentData newArrivalDocumentData = null;
                        // Names match case-sensitively here, unlike the folder paths above.
                        foreach (CDtNewArrivalDocumentData data in targetFolderData.Children)
                        {
                            if (data.Name.Equals(fileName))
                            {
                                newArrivalDocumentData = data;
                                break;
                            }
                        }

                        // t@CǗpt@Cݎݍ
                        if (null == monitoringFiles)
                        {
                            // ARVNRVɍsN
                            try
                            {
                                // The folder's records are read once per call. A load failure
                                // returns false at once, so nothing gathered for earlier paths is
                                // applied and m_isMainIconNotifyMode is left as it was.
                                monitoringFiles = getAllMonitorFiles(folderPath, targetFolderData);
                            }
                            catch (CDtXmlLoadFailedException)
                            {
                                return false;
                            }
                        }

                        // ݎݍறt@C
                        CDtMonitorFileItem exitItem = getHitMonitorFileItem(monitoringFiles, fileName);

                        // A path-only placeholder, replaced below by what storage returns.
                        CDtItem item = CDtCommonDataUtility.CreateItem(filePath);

                        // OVIꍇ
                        if (wrapper.IsTherefore)
                        {
                            // ytHݒ̏ẼLbVC̏_o
                            IList<CDtItem> wrapperList = null;
                            // For IsTherefore wrappers the item is first matched in the cached
                            // listing by Location, ignoring case. A path missing from the listing
                            // is skipped with continue, so neither its entry nor its record
                            // changes.
                            if (wrapperCache.ContainsKey(folderPath))
                            {
                                wrapperList = wrapperCache[folderPath];
                            }

                            if (null == wrapperList)
                            {
                                wrapperList = wrapper.GetItemList(folderPath);
                                wrapperCache.Add(folderPath, wrapperList);
                            }

                            if (null != wrapperList)
                            {
                                CDtItem cacheItem = null;
                                foreach (CDtItem itemT in wrapperList)
                                {
                                    if (itemT.Location.Equals(filePath, StringComparison.OrdinalIgnoreCase))
                                    {
                                        cacheItem = itemT;
                                        break;
                                    }
                                }

                                if (null == cacheItem)
                                {
                                    continue;
                                }

                                item = cacheItem;
                            }

                            try
                            {
                                item = wrapper.GetItem(item);
                            }
                            catch (CDtItemNotFoundException)
                            {
                                item = null;
                            }
                        }
                        else
                        {
                            try
                            {
                                item = wrapper.GetItem(item);
                            }
                            catch (CDtItemNotFoundException)
                            {
                                item = null;
                            }
                        }

                        // ||Vł̏[8ĉ
                        // Є[WEX^hŖtOENEƃ^b`ꂽ糂ڕςĂ܂܂ɂȂĂ܂܂

                        // ϏڂȂꍇ
                        if (null == item)
                        {
                            // t@CȂ͉hXgۂȂ
                            if (null != newArrivalDocumentData)
                            {
                                // A document that storage no longer has is dropped from the list.
                                m_removeItemList.Add(newArrivalDocumentData);
                            }

                            // ݎݍĂꍇtO܂A_~[[쐬
                            if (null != exitItem)
                            {
                                // |\̃{̂߁A_~[[쐬
                                exitItem.IsEmphasis = false;

                                // Its record loses both flags, so it counts as read and not
                                // updated, and it is still written with the others at the end.
                                exitItem.IsUpdated = false;

                                // SV荞Ŏ݂Ă̂̏ꍇ̓X^bNɒ(A[N)悤RNVXVtO܂B
                                updateFileItemList.Add(exitItem);
                            }
                        }
                        else if (null != newArrivalDocumentData)
                        {
                            // TCYX
                            newArrivalDocumentData.NumberOfTotalPages = getTotalPages(item);
                            // Listed and still in storage: the entry's page count and summary are
                            // refreshed before its type is decided.
                            newArrivalDocumentData.Summary = getSummary(item);

                            // t@Cmɂ郊l[̏
                            if (null != exitItem)
                            {
                                // VvO^Cv͈ #15842Ή #28425Ή
                                bool isUpdateFile = exitItem.IsUpdated;
                                // A new comment changes nothing unless the record is already
                                // marked updated. In that case the unread state is taken from the
                                // record.
                                if (DtNewArrivalUpdateDataTypes.NewComment.Equals(updateQueueData.DataType))
                                {
                                    if (!exitItem.IsUpdated)
                                    {
                                        // Xgɒ܂݂ĂȂꍇ͔
                                        continue;
                                    }

                                    // This also changes isEmphasisFile for the paths processed
                                    // after this one in the same call.
                                    isEmphasisFile = exitItem.IsEmphasis;
                                }

                                // @RjOVA܂[XVꍇ
                                if (DtNewArrivalUpdateDataTypes.UpdateComment.Equals(updateQueueData.DataType) ||
                                   DtNewArrivalUpdateDataTypes.NewComment.Equals(updateQueueData.DataType)
                                   || DtNewArrivalUpdateDataTypes.DeleteComment.Equals(updateQueueData.DataType))
                                {
                                    // ̏ꍇɂ́A#24692ŐV[XVƓȂ悤ɂ
                                    if (exitItem.IsUpdated)
                                    {
                                        exitItem.UpdateTime = item.LastModified;
                                    }
                                    // Comment events never set the updated flag. A record already
                                    // updated takes the storage time: a record updated at 10:00
                                    // and a storage time of 10:10 after a comment give UpdateTime
                                    // 10:10 and IsUpdated false.
                                    isUpdateFile = false;
                                }

                                // The record keeps its stored summary, location, author and time;
                                // only the two flags come from this event.
                                updateFileItem = getMonitorFileItem(
                                    exitItem.FileName,
                                    exitItem.Summary,
                                    exitItem.Location,
                                    exitItem.Author,
                                    exitItem.UpdateTime,
                                    isEmphasisFile,
                                    isUpdateFile);
                                updateFileItemList.Add(updateFileItem);
                            }
                            else
                            {
                                // Without a record, one is built from the storage item and is not
                                // marked updated.
                                updateFileItem = getMonitorFileItem(
                                    fileName,
                                    getSummary(item),
                                    item.Location,
                                    item.Editor,
                                    item.LastModified,
                                    isEmphasisFile,
                                    false);
                                updateFileItemList.Add(updateFileItem);
                            }

                            // TCYɐVvOꂽDocumentDatarĉŒ̃p[gɗƉ̂߁ATCYƕKvɉăZbg
                            m_removeItemList.Add(newArrivalDocumentData);

                            // ŐVINZ[̃^Cv̏
                            if (isEmphasisFile)
                            {
                                // The entry was queued for removal above, so it stays listed only
                                // when it is also re-inserted; remove plus insert moves it to the
                                // top. When marked unread, Update becomes UnreadUpdate and any
                                // other type becomes UnreadDocument.
                                if (DtNewArrivalDocumentTypes.UpdateDocument.Equals(newArrivalDocumentData.DocumentType))
                                {
                                    newArrivalDocumentData.DocumentType = DtNewArrivalDocumentTypes.UnreadUpdateDocument;
                                }
                                else
                                {
                                    newArrivalDocumentData.DocumentType = DtNewArrivalDocumentTypes.UnreadDocument;
                                }

                                // RNVӏ܂
                                CDtFileItemNewDoc logFileItem = createLogFileItem(updateFileItem, monitorTime);
                                if (logFileItem != null)
                                {
                                    logFileList.Add(logFileItem);
                                }

                                // Each insert goes to the front of m_insertItemList, so paths
                                // later in sorted order come first in it.
                                m_insertItemList.Insert(0, newArrivalDocumentData);

                                isChange = true;
                            }
                            else
                            {
                                // Marked read: only an UnreadUpdate entry opened by a read event
                                // stays on the list, as Update. Every other entry is just removed,
                                // so read documents leave the notification list.
                                if (DtNewArrivalDocumentTypes.UnreadUpdateDocument.Equals(newArrivalDocumentData.DocumentType))
                                {
                                    // t@CI[v^bNɂăLbV̐XVƓɒʗKv̂
                                    if (DtNewArrivalUpdateDataTypes.ReadDocument.Equals(updateQueueData.DataType))
                                    {
                                        // ǁ^XVĹAInZA_CXQ
                                        newArrivalDocumentData.DocumentType = DtNewArrivalDocumentTypes.UpdateDocument;

                                        // RNVӏ܂
                                        CDtFileItemNewDoc logFileItem = createLogFileItem(updateFileItem, monitorTime);
                                        if (logFileItem != null)
                                        {
                                            logFileList.Add(logFileItem);
                                        }

                                        // Read, ReadAll, confirm and comment events on such an
                                        // entry add nothing here and so leave it removed.
                                        m_insertItemList.Insert(0, newArrivalDocumentData);

                                        isChange = true;
                                    }
                                }
                            }
                        }
                        else if (null == newArrivalDocumentData)
                        {
                            // t@CƂĖ͂߂̃RNVANXAhCuӏĂ͂, SV荞Ŏ݂Ă̂̏ꍇ̓X^bNɒ(A[N)悤RNVXVtOƉ
                            if (isEmphasisFile)
                            {
                                // SVof[^ANXAhỸI
                                if (!DtNewArrivalUpdateDataTypes.NewComment.Equals(updateQueueData.DataType))
                                {
                                    // }eiXIŽ͕KvȂ
                                    newArrivalDocumentData = new CDtNewArrivalDocumentData(fileName, DtNewArrivalDocumentTypes.UnreadDocument, filePath, getTotalPages(item), getSummary(item));

                                    // RL[J޼ު̗݊L̔菈
                                    string directReferencePath = wrapper.GetDirectReferencePath(item);
                                    if (!(string.IsNullOrEmpty(directReferencePath)))
                                    {
                                        newArrivalDocumentData.SetLocalLocation(directReferencePath);
                                    }

                                    // Not listed but in storage. An unread event other than
                                    // NewComment adds an UnreadDocument entry and writes its
                                    // record. A read event adds nothing and writes no record for
                                    // this path.
                                    CDtFileItemNewDoc logFileItem = null;
                                    if (null != exitItem)
                                    {
                                        // An existing record keeps its updated flag; a new record
                                        // starts as not updated.
                                        updateFileItem = getMonitorFileItem(fileName, getSummary(item), item.Location, item.Editor, item.LastModified, isEmphasisFile, exitItem.IsUpdated);
                                        updateFileItemList.Add(updateFileItem);
                                        logFileItem = createLogFileItem(updateFileItem, monitorTime);
                                    }
                                    else
                                    {
                                        updateFileItem = getMonitorFileItem(fileName, getSummary(item), item.Location, item.Editor, item.LastModified, isEmphasisFile, false);
                                        updateFileItemList.Add(updateFileItem);
                                        logFileItem = createLogFileItem(updateFileItem, monitorTime);
                                    }

                                    // RNVӏ܂
                                    if (logFileItem != null)
                                    {
                                        logFileList.Add(logFileItem);
                                    }

                                    m_insertItemList.Insert(0, newArrivalDocumentData);

                                    // \̃ANXAhCų͏VK^CvɕύX
                                    isChange = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one path is logged and the loop goes on; what earlier paths
                        // gathered is kept.
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }
            }

            // isAddFolder is set only together with targetFolderData, so this is true exactly when
            // a folder entry exists.
            if (isAddFolder || null != targetFolderData)
            {
                // TE[A͉
                CDtNewArrivalFolderData targetFolder = getNewArrivalFolderData(targetFolderData);

                // WindowUpdate
                if (null != targetFolder)
                {
                    // When getNewArrivalFolderData returns an entry, its total is passed on;
                    // otherwise the total is counted from the folder's records.
                    updateWindow(isAddFolder, targetFolderData, targetFolder.NumberOfTotalDocuments);
                }
                else
                {
                    int numberOfTotalDocuments = 0;
                    // RXVȂꍇ
                    IList<CDtMonitorFileItem> allMonitorFiles = null;
                    try
                    {
                        // A load failure returns false before the window and the records are
                        // touched.
                        allMonitorFiles = getAllMonitorFiles(targetFolderData.FolderPath, targetFolderData);
                    }
                    catch (CDtXmlLoadFailedException)
                    {
                        return false;
                    }
                    if (null != allMonitorFiles)
                    {
                        // The total is the number of records stored for the folder, or 0 when the
                        // list is null.
                        numberOfTotalDocuments = allMonitorFiles.Count;
                    }

                    if (-1 < numberOfTotalDocuments)
                    {
                        targetFolderData.NumberOfTotalDocuments = numberOfTotalDocuments;
                    }

                    updateWindow(isAddFolder, targetFolderData, targetFolderData.NumberOfTotalDocuments);
                }

                // XCݒʃXbJ쐬
                try
                {
                    // Records and log items for all paths are written in one call, after the
                    // window update, under the last folderPath. A write failure shows a message
                    // but does not change the returned isChange.
                    setEmphasisFiles(folderPath, updateFileItemList, logFileList, false);
                }
                catch (CDtXmlLoadFailedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // XML̏݌ŃGbZ[WWindow\B
                    showXMLWriteAccessFailedMessage(false);
                }
                catch (CDtMonitorTargetException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // Ώۃt@C̃XbJ@ςɂĂXVCC^_[Oł܂A[̊mF肢܂B
                    showXMLWriteAccessFailedMessage(false);
                }
            }

            // C\ݒɂ
            m_isMainIconNotifyMode = false;

            // The main icon flag was cleared just above on every path that reaches here, also when
            // entries were listed again; the early returns skip both.
            CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result = {0}", isChange);

            return isChange;
        }

    }
}
