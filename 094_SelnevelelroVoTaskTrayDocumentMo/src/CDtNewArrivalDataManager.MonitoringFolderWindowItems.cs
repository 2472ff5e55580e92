/*
 * Turns a batch of changed document paths from an update queue into display changes for one
 * monitored folder in the new-arrival window. updateWindowItemsForMonitoringFolder walks the
 * sorted paths and resolves each one through a cabinet connection. It compares each path with the
 * folder's displayed entries and with the folder's stored monitor-file record, fills the shared
 * m_removeItemList and m_insertItemList, rewrites or deletes those records, and collects log
 * entries. After the loop it writes the log entries, recounts the folder's documents through
 * getNumberOfTotalDocuments and hands the folder to updateItems. The return value tells the caller
 * whether an insertion or re-insertion worth notifying was queued, and XML read failures show a
 * message and end the batch with false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// An CDtNewArrivalDataManager class is next Document.
    /// </summary>
    internal sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        /// <summary>
        /// Update the item in the case of the monitoring folder.
        /// </summary>
        /// <param name="i_updateQueueData">Update queue Data.</param>
        /// <returns>true:success,false:failure</returns>
        private bool updateWindowItemsForMonitoringFolder( CDtNewArrivalUpdateQueueData i_updateQueueData )
        {
            CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName() );

            // This becomes the return value. It is set only by branches that queue an insertion or
            // re-insertion. Deletions and plain record refreshes leave it false.
            bool isNotify = false;
            // Set when no displayed folder matched the first resolved path. It is passed to
            // updateItems after the loop.
            bool isNewFolder = false;
            // Resolved once, from the first path only. Every later path in the batch reuses this
            // cabinet.
            string cabinet = string.Empty;

            // Recreated on every call, so both lists hold only the changes found in this batch.
            m_removeItemList = new List<CDtNewArrivalDocumentData>();
            m_insertItemList = new List<CDtNewArrivalDocumentData>();

            CDtProtocolHandlerWrapper wrapper = null;
            string folderPath = null;
            // Found or created on the first path that reaches the matching step. Every later path
            // is matched against this folder's children and not looked up again.
            CDtNewArrivalFolderData hitFolderData = null;
            // Log entries gathered across the whole batch. They are written in one addLogFileItems
            // call after the loop.
            ArrayList fileItemList = new ArrayList();
            // Taken once, so every log entry created in this batch carries the same notification
            // time.
            DateTime notifyDateTime = DateTime.Now;

            // Sorts a copy, which leaves the queue's own FilePathList in its original order.
            // Array.Sort uses the default string comparer.
            string[] sortedFilePaths = new string[i_updateQueueData.FilePathList.Count];
            i_updateQueueData.FilePathList.CopyTo( sortedFilePaths, 0 );
            Array.Sort( sortedFilePaths );
            // Caches the cabinet's item list per folder path, so each folder is listed at most
            // once per batch, however many of its files changed.
            Dictionary<string, IList<CDtItem>> itemListDictionary = new Dictionary<string, IList<CDtItem>>();

            foreach ( string newDocumentPath in sortedFilePaths )
            {
                // Checked before every path. A return here skips the final log and updateItems
                // step, so changes found for earlier paths are not applied by this call.
                if ( m_disposing )
                {
                    return false;
                }

                string newDocumentFileName = null;

                // Splits the path into its folder and its file name, using the category helpers
                // for paths that CDtCommonDataUtility.IsThererfore accepts.
                if ( CDtCommonDataUtility.IsThererfore( newDocumentPath ) )
                {
                    newDocumentFileName = CDtCommonDataUtility.GetCategoryFileName( newDocumentPath );
                    folderPath = CDtCommonDataUtility.GetCategorySearchConditionFullLocation( newDocumentPath );
                }
                else
                {
                    // Only the last "/" counts. For example, "docs/reports/q1.pdf" gives folder
                    // "docs/reports" and file name "q1.pdf".
                    folderPath = newDocumentPath.Substring( 0, newDocumentPath.LastIndexOf( "/", StringComparison.OrdinalIgnoreCase ) );
                    newDocumentFileName = Path.GetFileName( newDocumentPath );
                }

                if ( string.IsNullOrEmpty( cabinet ) )
                {
                    // A cabinet is found only for folders in the monitor target list, so an empty
                    // result means the folder is not monitored.
                    cabinet = getCabinetPathFromMonitorTargetList( folderPath, true );

                    // Breaks out of the loop with hitFolderData still null, so the final update is
                    // skipped and the method returns false.
                    if ( string.IsNullOrEmpty( cabinet ) )
                    {
                        // If it is not a monitored folder, to back
                        break;
                    }
                }
                // Looked up for every path although the cabinet is fixed. When the wrapper is
                // null, the path is skipped without any record change.
                wrapper = getProtocolHandlerWrapper( cabinet );

                if ( wrapper != null )
                {
                    try
                    {
                        if ( !wrapper.Connected )
                        {
                            // A failed connection ends the loop. Paths after this one are dropped,
                            // but paths already handled still reach the final update if
                            // hitFolderData is set.
                            if ( wrapper.Connect( cabinet ) == null )
                            {
                                // In the case of a connection failure, back because it can not be handled.
                                break;
                            }
                        }

                        // Create an item's information from the path of the newly detected file.
                        CDtItem newDocumentItem = CDtCommonDataUtility.CreateItem( newDocumentPath );
                        // Assigned only after the support check below, from checkSharingCabinet.
                        // Every "renamed or updated" pop-up decision further down depends on it.
                        bool isSharingScuscriber = false;

                        // When the file is set to a specified condition, it obtains all the items under the list.
                        if ( wrapper.IsTherefore )
                        {
                            IList<CDtItem> localItemList = null;
                            // Reuses the cached listing when an earlier path in the batch was in
                            // the same folder.
                            if ( itemListDictionary.ContainsKey( folderPath ) )
                            {
                                localItemList = itemListDictionary[folderPath];
                            }
                            else
                            {
                                localItemList = wrapper.GetItemList( folderPath );
                                itemListDictionary.Add( folderPath, localItemList );
                            }
                            if ( localItemList != null )
                            {
                                // I get an Item. 
                                CDtItem getItem = null;
                                foreach ( CDtItem localItem in localItemList )
                                {
                                    // Locations are compared case-insensitively, so a listed item
                                    // whose path differs only in letter case still counts as the
                                    // new document.
                                    if ( localItem.Location.Equals( newDocumentPath, StringComparison.OrdinalIgnoreCase ) )
                                    {
                                        getItem = localItem;
                                        break;
                                    }
                                }

                                // Since it could not be obtained, to take the next process.
                                if ( getItem == null )
                                {
                                    // Now neither added or updated,
                                    //   processing to be advanced to the next in the case of the other
                                    // (If you are updated file renamed and rename back on the same day, for example)
                                    if ( i_updateQueueData.DataType != DtNewArrivalUpdateDataTypes.Add &&
                                        i_updateQueueData.DataType != DtNewArrivalUpdateDataTypes.Updated )
                                    {
                                        continue;
                                    }
                                }
                                // Reached when the item was found, or when it was not found but
                                // the queue type is Add or Updated. In that second case null is
                                // handed on to GetItem.
                                newDocumentItem = getItem;
                            }
                            try
                            {
                                // Refreshes the item from the cabinet. A not-found result becomes
                                // null, which the branches below read as "the file no longer
                                // exists".
                                newDocumentItem = wrapper.GetItem( newDocumentItem );
                            }
                            catch ( CDtItemNotFoundException )
                            {
                                newDocumentItem = null;
                            }
                        }
                        else
                        {
                            try
                            {
                                // Same refresh for cabinets without the IsTherefore listing,
                                // starting from the item built from the path.
                                newDocumentItem = wrapper.GetItem( newDocumentItem );
                            }
                            catch ( CDtItemNotFoundException )
                            {
                                newDocumentItem = null;
                            }
                        }

                        // Unsupported items skip every display and record change for this path.
                        if ( isNotSupportItem( newDocumentItem ) )
                        {
                            // If there are unsupported files,of course, to the next.
                            continue;
                        }

                        // We get the information of the Share subscriber.
                        isSharingScuscriber = checkSharingCabinet( wrapper, cabinet, folderPath );

                        // After matching, newDocumentData holds the displayed entry whose name
                        // matches exactly. deleteDocumentData holds one whose name differs only in
                        // letter case. At most one of the two is set.
                        CDtNewArrivalDocumentData newDocumentData = null;
                        CDtNewArrivalDocumentData deleteDocumentData = null;
                        // The folder search runs only while no folder has been found yet in this
                        // batch.
                        if ( hitFolderData == null )
                        {
                            // For those folders already monitored
                            foreach ( CDtNewArrivalFolderData child in m_newArrivalCollection )
                            {
                                // Folder paths are matched case-insensitively against the
                                // displayed folder collection.
                                if ( folderPath.Equals( child.FolderPath, StringComparison.OrdinalIgnoreCase ) )
                                {
                                    hitFolderData = child;

                                    foreach ( CDtNewArrivalDocumentData childDocument in child.Children )
                                    {
                                        // Get the corresponding file before deleting
                                        if ( childDocument.Name.Equals( newDocumentFileName, StringComparison.OrdinalIgnoreCase ) )
                                        {
                                            // The first case-insensitive hit ends the search
                                            // either way. For example, with "Report.pdf"
                                            // displayed, "Report.pdf" is an exact match, while
                                            // "report.pdf" marks the displayed entry as one to
                                            // replace.
                                            if ( childDocument.Name.Equals( newDocumentFileName, StringComparison.Ordinal ) )
                                            {
                                                //for exact match
                                                newDocumentData = childDocument;
                                                break;
                                            }
                                            else
                                            {
                                                //for fuzzy match
                                                deleteDocumentData = childDocument;
                                                break;
                                            }
                                        }
                                    }
                                    // Stops at the first matching folder, even if its children
                                    // held no matching name.
                                    break;
                                }
                            }

                            // For those folders not yet monitored
                            if ( hitFolderData == null )
                            {
                                // The new folder entry is named after the last segment of its
                                // path. It is not added to m_newArrivalCollection here; the
                                // isNewFolder flag tells updateItems about it.
                                hitFolderData = new CDtNewArrivalFolderData( Path.GetFileName( folderPath ), DtNewArrivalFolderTypes.MonitoringFolder, folderPath );
                                isNewFolder = true;
                            }
                        }
                        else
                        {
                            // Later paths in the batch search only the children of the folder
                            // found for the first path.
                            foreach ( CDtNewArrivalDocumentData childDocument in hitFolderData.Children )
                            {
                                // Get the corresponding file before deleting
                                if ( childDocument.Name.Equals( newDocumentFileName, StringComparison.OrdinalIgnoreCase ) )
                                {
                                    if ( childDocument.Name.Equals( newDocumentFileName, StringComparison.Ordinal ) )
                                    {
                                        //for exact match
                                        newDocumentData = childDocument;
                                        break;
                                    }
                                    else
                                    {
                                        //for fuzzy match
                                        deleteDocumentData = childDocument;
                                        break;
                                    }
                                }
                            }
                        }

                        //If the case-insensitive compatible file exists
                        if ( deleteDocumentData != null )
                        {
                            // A case-only name difference on an Updated queue entry changes
                            // nothing. Any other type is treated as a rename of the displayed
                            // entry.
                            if ( i_updateQueueData.DataType != DtNewArrivalUpdateDataTypes.Updated )
                            {
                                CDtMonitorFileItem deleteFileItem = new CDtMonitorFileItem();
                                deleteFileItem.FileName = deleteDocumentData.DisplayName;

                                try
                                {
                                    // Reads the stored record under the displayed entry's old
                                    // name. A null result means no record exists for it.
                                    deleteFileItem = CDtMoniFilesManager.Instance.GetFile( folderPath, deleteFileItem );
                                    // Cleared after each successful read, next to the failure path
                                    // that calls showXMLReadAccessFailedMessage.
                                    m_isShowXMLReadAccessFailedMessage = false;
                                }
                                catch ( CDtXmlLoadFailedException ex )
                                {
                                    CDtDefines.Logger.LogErrorException( ex );
                                    showXMLReadAccessFailedMessage( hitFolderData );
                                    // Ends the batch without the final log and updateItems step.
                                    return false;
                                }
                                catch ( CDtMonitorTargetException ex )
                                {
                                    CDtDefines.Logger.LogErrorException( ex );
                                    showXMLReadAccessFailedMessage( hitFolderData );
                                    return false;
                                }

                                //Because of the characters are different, you want to restore 
                                //In the case of character case insensitive update 
                                //or rename to restore the old name
                                m_removeItemList.Add( deleteDocumentData );
                                // The old-case entry is always queued for removal. Its record is
                                // deleted only when one was found.
                                if ( deleteFileItem != null )
                                {
                                    setDeleteFile( folderPath, deleteFileItem );
                                }

                                if ( newDocumentItem != null )
                                {
                                    if ( deleteFileItem != null )
                                    {
                                        // The new entry's type follows the old record's flags.
                                        // With emphasis and updated it is unread-updated. With
                                        // emphasis alone it is unread, or unread-updated after a
                                        // newer change. With updated alone it is updated. With
                                        // neither it keeps the old entry's type, or becomes
                                        // updated after a newer change.
                                        if ( deleteFileItem.IsEmphasis && deleteFileItem.IsUpdated )
                                        {
                                            //The same display already if it's there
                                            newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UnreadUpdateDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                        }
                                        else if ( deleteFileItem.IsEmphasis )
                                        {
                                            // A newer change means the record's UpdateTime is
                                            // earlier than the item's LastModified while the
                                            // new-arrival notification setting is off. For
                                            // example, a record at 10:00 and an item modified at
                                            // 10:05 qualify.
                                            if ( deleteFileItem.UpdateTime < newDocumentItem.LastModified && !CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments )
                                            {
                                                //In the case of renaming update
                                                newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UnreadUpdateDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );

                                                // The flag is carried into the setEmphasisFiles call
                                                // below, so the rewritten record keeps the update
                                                // mark.
                                                deleteFileItem.IsUpdated = true;
                                            }
                                            else
                                            {
                                                //The same display already if it's there
                                                newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UnreadDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                            }
                                        }
                                        else if ( deleteFileItem.IsUpdated )
                                        {
                                            //The same display already if it's there
                                            newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UpdateDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                        }
                                        else
                                        {
                                            if ( deleteFileItem.UpdateTime < newDocumentItem.LastModified && !CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments )
                                            {
                                                //In the case of renaming update
                                                newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UpdateDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );

                                                //Set a flag to notify
                                                deleteFileItem.IsUpdated = true;
                                            }
                                            else
                                            {
                                                // Keeps the removed entry's document type for the
                                                // renamed entry.
                                                newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, deleteDocumentData.DocumentType, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                                newDocumentData.NumberOfTotalPages = getTotalPages( newDocumentItem );
                                                newDocumentData.Summary = getSummary( newDocumentItem );
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Fuzzy error or error of the file format
                                        //(If there is a current comparison error in the XML files in monitoring )
                                        newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, deleteDocumentData.DocumentType, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                    }


                                    if ( newDocumentData != null )
                                    {
                                        //BackPathging
                                        string directReference = wrapper.GetDirectReferencePath( newDocumentItem );
                                        // When the cabinet gives a direct reference path, it
                                        // becomes the entry's local location. Otherwise the entry
                                        // keeps newDocumentPath.
                                        if ( !string.IsNullOrEmpty( directReference ) )
                                        {
                                            newDocumentData.SetLocalLocation( directReference );
                                        }
                                        //Reinsert
                                        m_insertItemList.Insert( 0, newDocumentData );
                                        // Marks the tray icon for notification and makes the
                                        // method return true.
                                        m_isMainIconNotifyMode = true;
                                        isNotify = true;
                                    }

                                    if ( deleteFileItem != null )
                                    {
                                        // Renames the old record to the new letter case, so
                                        // setEmphasisFiles writes it under the name now on disk.
                                        deleteFileItem.FileName = newDocumentFileName;
                                    }
                                    CDtMonitorFileItem createLogTarget = null;
                                    if ( deleteFileItem != null )
                                    {
                                        // Rewrites the record with the old emphasis and update
                                        // flags and the item's current editor and modification
                                        // time.
                                        createLogTarget = setEmphasisFiles( folderPath, newDocumentFileName, deleteFileItem.Summary, newDocumentPath, newDocumentItem.Editor, newDocumentItem.LastModified, deleteFileItem.IsEmphasis, deleteFileItem.IsUpdated );
                                    }
                                    else
                                    {
                                        // Without an old record, the renamed file is stored as
                                        // emphasised and not updated, like a new arrival.
                                        createLogTarget = setEmphasisFiles( folderPath, newDocumentFileName, getSummary( newDocumentItem ), newDocumentPath, newDocumentItem.Editor, newDocumentItem.LastModified, true, false );
                                    }
                                    // A log entry is created only when setEmphasisFiles returns
                                    // the written record.
                                    if ( createLogTarget != null )
                                    {
                                        CDtFileItemNewDoc logFileItem = createLogFileItem( createLogTarget, notifyDateTime );
                                        if ( logFileItem != null )
                                        {
                                            fileItemList.Add( logFileItem );
                                        }
                                    }
                                }

                            }
                        }
                        else if ( newDocumentItem != null && newDocumentData != null )
                        {
                            //When the file already exists

                            //An XML file acquisition
                            CDtMonitorFileItem fileItem = new CDtMonitorFileItem();
                            fileItem.FileName = newDocumentFileName;

                            try
                            {
                                // Looks up the record for the already displayed file, with the
                                // same error handling as the other record reads.
                                fileItem = CDtMoniFilesManager.Instance.GetFile( folderPath, fileItem );
                                m_isShowXMLReadAccessFailedMessage = false;
                            }
                            catch ( CDtXmlLoadFailedException ex )
                            {
                                CDtDefines.Logger.LogErrorException( ex );
                                showXMLReadAccessFailedMessage( hitFolderData );
                                return false;
                            }
                            catch ( CDtMonitorTargetException ex )
                            {
                                CDtDefines.Logger.LogErrorException( ex );
                                showXMLReadAccessFailedMessage( hitFolderData );
                                return false;
                            }

                            // In the case of renaming 
                            if ( (fileItem != null && fileItem.UpdateTime < newDocumentItem.LastModified)
                                && isSharingScuscriber && !CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments )
                            {
                                // Handled as an update only when the record exists, the item is
                                // newer than the record, the cabinet is shared and the new-arrival
                                // setting is off. The record is then rewritten with the updated
                                // flag set.
                                CDtMonitorFileItem createLogTarget = setEmphasisFiles( folderPath, fileItem.FileName, fileItem.Summary, fileItem.Location,
                                    newDocumentItem.Editor, newDocumentItem.LastModified, fileItem.IsEmphasis, true );

                                // For the case of deleting and re-adding all tasktray pop-up (to be notification queue).
                                if ( fileItem.IsEmphasis )
                                {
                                    // An emphasised (unread) record yields unread-updated;
                                    // otherwise the entry shows as updated.
                                    newDocumentData.DocumentType = DtNewArrivalDocumentTypes.UnreadUpdateDocument;
                                }
                                else
                                {
                                    newDocumentData.DocumentType = DtNewArrivalDocumentTypes.UpdateDocument;
                                }
                                newDocumentData.NumberOfTotalPages = getTotalPages( newDocumentItem );
                                newDocumentData.Summary = getSummary( newDocumentItem );

                                // Removing and re-inserting the same entry object moves it to the
                                // top of the window with its new type, pages and summary.
                                m_removeItemList.Add( newDocumentData );
                                m_insertItemList.Insert( 0, newDocumentData );

                                CDtFileItemNewDoc logFileItem = createLogFileItem( createLogTarget, notifyDateTime );
                                if ( logFileItem != null )
                                {
                                    fileItemList.Add( logFileItem );
                                }

                                m_isMainIconNotifyMode = true;
                                isNotify = true;
                            }
                            else
                            {
                                // Only do not change the file information update processing
                                setEmphasisFiles( folderPath, fileItem.FileName, fileItem.Summary, fileItem.Location, newDocumentItem.Editor,
                                    newDocumentItem.LastModified, fileItem.IsEmphasis, fileItem.IsUpdated );

                                // I hold the information and compares total pages and summary of the displayed file name, 
                                //  then if you have changed it, the request changes notification to the UI.
                                long totalNum = getTotalPages( newDocumentItem );
                                // Compares the freshly read page count with the one on display. A
                                // difference re-queues the entry so the window shows the new
                                // value.
                                if ( totalNum != newDocumentData.NumberOfTotalPages )
                                {
                                    newDocumentData.NumberOfTotalPages = totalNum;
                                    m_removeItemList.Add( newDocumentData );
                                    m_insertItemList.Insert( 0, newDocumentData );
                                    m_isMainIconNotifyMode = true;
                                    isNotify = true;

                                }
                                string summary = getSummary( newDocumentItem );
                                // The summary is checked on its own by string value. If both pages
                                // and summary changed, the same entry is added twice to each list.
                                if ( summary != newDocumentData.Summary )
                                {
                                    newDocumentData.Summary = summary;
                                    m_removeItemList.Add( newDocumentData );
                                    m_insertItemList.Insert( 0, newDocumentData );
                                    m_isMainIconNotifyMode = true;
                                    isNotify = true;
                                }
                            }
                        }
                        else if ( newDocumentItem == null && newDocumentData != null )
                        {
                            //When the file is deleted
                            CDtMonitorFileItem fileItem = new CDtMonitorFileItem();
                            fileItem.FileName = newDocumentFileName;
                            // The file is gone from the cabinet, so its record is deleted by name
                            // and the displayed entry is queued for removal. isNotify is not set
                            // here.
                            setDeleteFile( folderPath, fileItem );

                            m_removeItemList.Add( newDocumentData );
                        }
                        else if ( newDocumentItem != null && newDocumentData == null )
                        {
                            //When the file is newly added
                            //An XML file acquisition
                            CDtMonitorFileItem fileItem = new CDtMonitorFileItem();
                            fileItem.FileName = newDocumentFileName;

                            try
                            {
                                // The file exists but is not displayed; its record decides whether
                                // it shows as new, updated or not at all.
                                fileItem = CDtMoniFilesManager.Instance.GetFile( folderPath, fileItem );
                                m_isShowXMLReadAccessFailedMessage = false;
                            }
                            catch ( CDtXmlLoadFailedException ex )
                            {
                                CDtDefines.Logger.LogErrorException( ex );
                                showXMLReadAccessFailedMessage( hitFolderData );
                                return false;
                            }
                            catch ( CDtMonitorTargetException ex )
                            {
                                CDtDefines.Logger.LogErrorException( ex );
                                showXMLReadAccessFailedMessage( hitFolderData );
                                return false;
                            }

                            // Without a record the file counts as a brand-new arrival. It is shown
                            // unread and stored as emphasised and not updated.
                            if ( fileItem == null )
                            {
                                //No XML file (new Display )
                                newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UnreadDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                //BackPathging
                                string directReference = wrapper.GetDirectReferencePath( newDocumentItem );
                                if ( !string.IsNullOrEmpty( directReference ) )
                                {
                                    newDocumentData.SetLocalLocation( directReference );
                                }
                                m_insertItemList.Insert( 0, newDocumentData );
                                // The record is keyed by the cabinet item's FileLeafName and
                                // Location rather than by the name parsed from the queued path.
                                CDtFileItemNewDoc logFileItem = createLogFileItem(
                                    setEmphasisFiles( folderPath, newDocumentItem.FileLeafName, getSummary( newDocumentItem ), newDocumentItem.Location,
                                    newDocumentItem.Editor, newDocumentItem.LastModified, true, false ), notifyDateTime );
                                if ( logFileItem != null )
                                {
                                    fileItemList.Add( logFileItem );
                                }
                                m_isMainIconNotifyMode = true;
                                isNotify = true;
                            }
                            else if ( fileItem.IsEmphasis == true )
                            {
                                // In the case of existing special emphasis
                                CDtMonitorFileItem createLogTarget = null;

                                // It pop-up only in the case of the rename
                                if ( fileItem.UpdateTime < newDocumentItem.LastModified && isSharingScuscriber && !CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments )
                                {
                                    // The record is emphasised, so the file is still unread. It is
                                    // shown again as unread-updated when it passes the same
                                    // newer-and-shared-and-setting-off test, with the record's
                                    // updated flag set to true.
                                    createLogTarget = setEmphasisFiles( folderPath, newDocumentItem.FileLeafName, getSummary( newDocumentItem ), newDocumentItem.Location,
                                        newDocumentItem.Editor, newDocumentItem.LastModified, true, true );
                                    newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UnreadUpdateDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                }
                                else
                                {
                                    // When the file is not newer, the record is rewritten with its
                                    // existing updated flag.
                                    createLogTarget = setEmphasisFiles( folderPath, newDocumentItem.FileLeafName, getSummary( newDocumentItem ), newDocumentItem.Location,
                                        newDocumentItem.Editor, newDocumentItem.LastModified, true, fileItem.IsUpdated );

                                    // In the case of existing update, update display.
                                    if ( fileItem.IsUpdated && isSharingScuscriber )
                                    {
                                        // The update mark is displayed only for shared cabinets.
                                        // Otherwise the file shows as plain unread.
                                        newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UnreadUpdateDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                    }
                                    else
                                    {
                                        newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UnreadDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                    }
                                }
                                //BackPathging
                                string directReference = wrapper.GetDirectReferencePath( newDocumentItem );
                                if ( !string.IsNullOrEmpty( directReference ) )
                                {
                                    newDocumentData.SetLocalLocation( directReference );
                                }
                                // Every outcome of the emphasised-record branch inserts an entry,
                                // logs it and sets the notify flags.
                                m_insertItemList.Insert( 0, newDocumentData );

                                CDtFileItemNewDoc logFileItem = createLogFileItem( createLogTarget, notifyDateTime );
                                if ( logFileItem != null )
                                {
                                    fileItemList.Add( logFileItem );
                                }
                                m_isMainIconNotifyMode = true;
                                isNotify = true;
                            }
                            else if ( fileItem.UpdateTime < newDocumentItem.LastModified && isSharingScuscriber && !CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments )
                            {
                                //Representing the Update of pop-up
                                CDtMonitorFileItem createLogTarget = setEmphasisFiles( folderPath, newDocumentItem.FileLeafName, getSummary( newDocumentItem ), newDocumentItem.Location,
                                    newDocumentItem.Editor, newDocumentItem.LastModified, false, true );
                                // A read (not emphasised) file that changed since its record shows
                                // as updated, and its record is stored as not emphasised and
                                // updated.
                                newDocumentData = new CDtNewArrivalDocumentData( newDocumentFileName, DtNewArrivalDocumentTypes.UpdateDocument, newDocumentPath, getTotalPages( newDocumentItem ), getSummary( newDocumentItem ) );
                                //BackPathging
                                string directReference = wrapper.GetDirectReferencePath( newDocumentItem );
                                if ( !string.IsNullOrEmpty( directReference ) )
                                {
                                    newDocumentData.SetLocalLocation( directReference );
                                }
                                m_insertItemList.Insert( 0, newDocumentData );

                                CDtFileItemNewDoc logFileItem = createLogFileItem( createLogTarget, notifyDateTime );
                                if ( logFileItem != null )
                                {
                                    fileItemList.Add( logFileItem );
                                }
                                m_isMainIconNotifyMode = true;
                                isNotify = true;
                            }
                            else
                            {
                                //When displaying special (Other cases of the move from TrayIcon already been modified)
                                setEmphasisFiles( folderPath, newDocumentItem.FileLeafName, getSummary( newDocumentItem ), newDocumentItem.Location, newDocumentItem.Editor,
                                    newDocumentItem.LastModified, fileItem.IsEmphasis, fileItem.IsUpdated );
                            }
                        }
                        else
                        {
                            //When the file is neither displayed nor present
                            CDtMonitorFileItem fileItem = new CDtMonitorFileItem();
                            // The file is neither displayed nor present in the cabinet, so any
                            // leftover record for it is deleted.
                            fileItem.FileName = newDocumentFileName;

                            try
                            {
                                fileItem = CDtMoniFilesManager.Instance.GetFile( folderPath, fileItem );
                                m_isShowXMLReadAccessFailedMessage = false;
                            }
                            catch ( CDtXmlLoadFailedException ex )
                            {
                                CDtDefines.Logger.LogErrorException( ex );
                                showXMLReadAccessFailedMessage( hitFolderData );
                                return false;
                            }
                            catch ( CDtMonitorTargetException ex )
                            {
                                CDtDefines.Logger.LogErrorException( ex );
                                showXMLReadAccessFailedMessage( hitFolderData );
                                return false;
                            }

                            if ( fileItem != null )
                            {
                                setDeleteFile( folderPath, fileItem );
                            }
                        }

                    }
                    catch ( CDtXmlLoadFailedException ex )
                    {
                        // Exceptions raised outside the inner record-read handlers are caught
                        // here, for example from setEmphasisFiles, setDeleteFile or wrapper calls.
                        // They are only logged, and the loop moves on to the next path. The inner
                        // handlers around GetFile catch first and end the batch instead.
                        CDtDefines.Logger.LogErrorException( ex );
                    }
                    catch ( CDtMonitorTargetException ex )
                    {
                        CDtDefines.Logger.LogErrorException( ex );
                    }
                    catch ( Exception ex )
                    {
                        // Any other exception is logged as well, so one failing path does not stop
                        // the rest of the batch.
                        CDtDefines.Logger.LogErrorException( ex );
                    }
                }
            }

            // Reflect the notice to arrive only when necessary.
            if ( hitFolderData != null )
            {
                // Runs only when at least one path reached the folder matching step.
                try
                {
                    // The collected log entries are written before the window items are rebuilt
                    // for the folder.
                    addLogFileItems( fileItemList );
                    updateItemsForMonitoringFolder( isNewFolder, hitFolderData );
                    isNewFolder = false;
                }
                catch ( CDtBaseXmlLoadException ex )
                {
                    CDtDefines.Logger.LogErrorException( ex );
                    // The failure handling matches the per-path record reads: a message for this
                    // folder and a false result.
                    showXMLReadAccessFailedMessage( hitFolderData );
                    return false;
                }
            }

            CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName() );

            // True when any branch queued an insertion or re-insertion in this batch.
            return isNotify;
        }

        /// <summary>
        /// Update the collection of items.
        /// </summary>
        /// <param name="isNewFolder">true:monitored new folder,false:not new folder</param>
        /// <param name="hitFolderData">The matching folder data</param>
        private void updateItemsForMonitoringFolder( bool isNewFolder, CDtNewArrivalFolderData hitFolderData )
        {
            // The total is counted from the folder's stored monitor-file records, not from the
            // displayed children.
            int totalFiles = getNumberOfTotalDocuments( hitFolderData );

            // The first argument is passed as true on this monitoring-folder path.
            updateItems( true, isNewFolder, hitFolderData, totalFiles );
        }

        /// <summary>
        /// Gets the total number of files monitored folder.
        /// </summary>
        /// <param name="i_hitFolderData">Data folder to be checked</param>
        /// <returns>Total number of files monitored folder (0:in the case of NULL or 0 file)</returns>
        /// <exception cref="CDtBaseXmlLoadException">Thrown in the case of a read error.</exception>
        private int getNumberOfTotalDocuments( CDtNewArrivalFolderData i_hitFolderData )
        {
            // Stays 0 when the record list is null, and when an invalid-path error is swallowed
            // below.
            int totalFiles = 0;
            try
            {
                // Every record stored for the folder counts, whatever its emphasis or update
                // state.
                IList<CDtMonitorFileItem> items = CDtMoniFilesManager.Instance.GetAllFiles( i_hitFolderData.FolderPath );
                // Cleared after a successful read, as with the per-file reads.
                m_isShowXMLReadAccessFailedMessage = false;
                if ( items != null )
                {
                    totalFiles = items.Count;
                }
            }
            catch ( CDtInvalidMonitorPathException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                try
                {
                    // An invalid path is escalated only while the folder is still a monitor
                    // target. Otherwise the error is logged and the count stays 0.
                    if ( CDtMoniTargetHandlerManager.Instance.IsMonitorTarget( String.Empty, i_hitFolderData.FolderPath ) )
                    {
                        // Thrown from inside a catch block, so the sibling catch handlers of the
                        // outer try do not see it. It reaches the caller, which shows the
                        // read-failure message.
                        throw new CDtBaseXmlLoadException( "CDtInvalidMonitorPathException", ex );
                    }
                }
                catch ( CDtMonitorTargetSettingException ex2 )
                {
                    CDtDefines.Logger.LogErrorException( ex2 );
                    // If the monitor-target check itself fails, the original invalid-path
                    // exception is wrapped, not the setting exception.
                    throw new CDtBaseXmlLoadException( "CDtInvalidMonitorPathException", ex );
                }
            }
            catch ( CDtXmlLoadFailedException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                // Each remaining failure is wrapped in CDtBaseXmlLoadException with the original
                // exception type's name as the message. This gives callers a single exception type
                // to catch.
                throw new CDtBaseXmlLoadException( "CDtXmlLoadFailedException", ex );
            }
            catch ( CDtNotEntryPathException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                throw new CDtBaseXmlLoadException( "CDtNotEntryPathException", ex );
            }
            catch ( ArgumentException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                throw new CDtBaseXmlLoadException( "ArgumentException", ex );
            }
            catch ( CDtMonitorTargetException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                throw new CDtBaseXmlLoadException( "CDtMonitorTargetException", ex );
            }

            // Reached only after a successful read or a swallowed invalid-path error for a folder
            // that is no longer monitored.
            return totalFiles;
        }
    }
}
