/*
 * Keeps the in-memory record of watched folders and their file entries (name, emphasis, updated
 * flag, update time) and persists it through a lazily created folder list, which
 * CDtMoniFilesManager wraps behind its single instance. Each public entry point except Clear, Save
 * and GetFolderList first validates the path with CheckFolderPath; DeleteAllFiles checks only for
 * null or empty. CheckFolderPath rejects null or empty paths and paths the target manager does not
 * report as monitored. Apart from Clear, the methods then work on the shared m_folderList under a
 * lock on this handler. SetEmphasisFiles and DeleteFile raise the folder list's unwritten-change
 * counter and save once it passes m_dataWriteLimitCount, while DeleteAllFiles and Save write at
 * once. Reads hand back stored collections and items themselves, so callers see and can alter the
 * live data.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager
{
    /// <summary>
    /// Handler for monitoring files.
    /// </summary>
    public class CDtMonitorFilesHandler
    {
        /// <summary>
        /// Logger.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MFH");

        /// <summary>
        /// It defines a list of folders.
        /// </summary>
        private CDtMonitorFolderList m_folderList;

        /// <summary>
        /// Module ID.
        /// </summary>
        private const string s_moduleId = "MFH";

        /// <summary>
        /// Limit write data count.
        /// </summary>
        /// <remarks>
        /// 負荷を軽減するために、100回以上データの変更があった場合に、ファイルに書き込む。
        /// </remarks>
        private int m_dataWriteLimitCount = 100;

        /// <summary>
        /// IsWriteAccessFaild フラグ
        /// </summary>
        public bool IsWriteAccessFailed
        {
            get
            {
                // No folder list exists until the first method that needs one creates it, so
                // before any such call no write has been tried and false is reported.
                if (m_folderList == null)
                {
                    return false;
                }

                return m_folderList.IsWriteAccessFailed;
            }
        }

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtMonitorFilesHandler()
        {
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Obtain a list of some files that are unemphasized.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <returns>File list.</returns>
        /// <exception cref="CDtNotEntryPathException">
        /// Folder is not registered because not monitored target.
        /// </exception>
        internal IList<CDtMonitorFileItem> GetUnEmphasisFiles(string i_folderPath)
        {
            // The declaring type and method name are built by reflection for the start and end log
            // entries; every method below logs the same way.
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "folderPath={0}",
                new object[] { i_folderPath });

            // Checked here and again inside GetAllFiles; an unmonitored path throws
            // CDtInvalidMonitorPathException before the lock is taken.
            CheckFolderPath(i_folderPath);

            try
            {
                // GetAllFiles takes this same lock again on the same thread, which Monitor allows
                // because it is re-entrant.
                lock (this)
                {
                    IList<CDtMonitorFileItem> unEmphasisFileItemList = new List<CDtMonitorFileItem>();
                    // Throws CDtNotEntryPathException when the folder has no entry yet, so an
                    // unregistered folder gives an exception rather than an empty list.
                    IList<CDtMonitorFileItem> fileItemList = GetAllFiles(i_folderPath);
                    foreach (CDtMonitorFileItem item in fileItemList)
                    {
                        // The result is a new list but holds the same item objects, so changing an
                        // item's flags through it changes the stored entry.
                        if (item.IsEmphasis == false)
                        {
                            unEmphasisFileItemList.Add(item);
                        }
                    }

                    return unEmphasisFileItemList;
                }
            }
            finally
            {
                // Runs in finally, so the end entry is logged whether the list is returned or
                // GetAllFiles throws.
                s_logger.LogFunctionEnd(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Keep a set of the highlighted file.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <param name="i_fileList">File list.</param>
        /// <exception cref="CDtNotEntryPathException">
        /// Folder is not registered because not monitored target.
        /// </exception>
        /// <remarks>Only I do the updates highlighted.</remarks>
        internal void SetEmphasisFiles(
            string i_folderPath,
            IList<CDtMonitorFileItem> i_fileList,
             bool i_isFromBrowser)
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "folderPath={0}",
                new object[] { i_folderPath });

            CheckFolderPath(i_folderPath);
            // An empty list is rejected like null, so every call that gets past this point changes
            // at least one entry and raises the counter.
            if (i_fileList == null || i_fileList.Count == 0)
            {
                s_logger.LogComment(15u, "i_fileList={0}", i_fileList);
                throw new ArgumentException("Argument null has specified. :i_fileList");
            }

            try
            {
                lock (this)
                {
                    // Creates the shared folder list on first use; GetFile, GetAllFiles,
                    // SetAllFiles, GetFolderList, DeleteFile and DeleteAllFiles do the same.
                    if (m_folderList == null)
                    {
                        m_folderList = new CDtMonitorFolderList();
                    }

                    CDtMonitorFolderItem existFolder = m_folderList.ReadFolderItem(i_folderPath);
                    if (existFolder != null)
                    {
                        foreach (CDtMonitorFileItem file in i_fileList)
                        {
                            // Entries are matched by FileName alone, so the passed item only
                            // supplies flag values for an entry that is already stored.
                            int index = existFolder.FindIndexByFileName(file);
                            if (index >= 0)
                            {
                                // Emphasis is copied from the caller's item whatever the source of
                                // the call.
                                existFolder.FileItemList[index].IsEmphasis = file.IsEmphasis;

                                if (file.IsEmphasis == true)
                                {
                                    s_logger.LogComment(65535u, "CDtMonitorFileItem.isEmphasis is true");
                                }

                                // Calls from the browser change only emphasis; other callers also
                                // overwrite the updated flag and the update time.
                                if (i_isFromBrowser == false)
                                {
                                    existFolder.FileItemList[index].IsUpdated = file.IsUpdated;

                                    if (file.IsUpdated == true)
                                    {
                                        s_logger.LogComment(65535u, "CDtMonitorFileItem.isUpdated is true");
                                    }

                                    existFolder.FileItemList[index].UpdateTime = file.UpdateTime;
                                }
                            }
                            else
                            {
                                // An unknown name is stored as the caller's own object, so later
                                // changes the caller makes to that object show in the stored list.
                                existFolder.Add(file);
                            }

                            // One count per file passed, whether it was updated or added.
                            m_folderList.UnwriteDataCount++;
                        }
                    }
                    else
                    {
                        // A folder not yet registered is created here, whereas GetAllFiles throws
                        // for the same path.
                        existFolder = new CDtMonitorFolderItem();
                        existFolder.FolderPath = i_folderPath;
                        foreach (CDtMonitorFileItem file in i_fileList)
                        {
                            existFolder.FileItemList.Add(file);
                            m_folderList.UnwriteDataCount++;
                        }

                        m_folderList.Add(existFolder);
                        // The new folder counts once more, so a new folder with 3 files raises the
                        // count by 4.
                        m_folderList.UnwriteDataCount++;
                    }

                    // Saves only when the count exceeds the limit, so with the limit of 100 the
                    // write happens on the change that takes it to 101; whether Save resets the
                    // count is decided by the folder list.
                    if (m_folderList.UnwriteDataCount > m_dataWriteLimitCount)
                    {
                        m_folderList.Save();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get a file.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <param name="i_fileItem">File Item.</param>
        /// <returns>
        /// The file information.<br/>
        /// file does not exist when it returns null.
        /// </returns>
        internal CDtMonitorFileItem GetFile(string i_folderPath, CDtMonitorFileItem i_fileItem)
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "folderPath={0}",
                new object[] { i_folderPath });

            // Stays null when the folder is not registered or holds no entry with that file name;
            // unlike GetAllFiles, a missing folder raises no exception here.
            CDtMonitorFileItem retFileItem = null;

            CheckFolderPath(i_folderPath);
            if (i_fileItem == null)
            {
                s_logger.LogComment(15u, "i_fileItem={0}", i_fileItem);
                throw new ArgumentException("Argument null has specified. :i_fileItem");
            }

            try
            {
                lock (this)
                {
                    if (m_folderList == null)
                    {
                        m_folderList = new CDtMonitorFolderList();
                    }

                    CDtMonitorFolderItem existFolder = m_folderList.ReadFolderItem(i_folderPath);
                    if (existFolder != null)
                    {
                        int index = existFolder.FindIndexByFileName(i_fileItem);
                        if (index >= 0)
                        {
                            // Returns the stored object itself, so a caller that changes it alters
                            // the record.
                            retFileItem = existFolder.FileItemList[index];
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return retFileItem;
        }

        /// <summary>
        /// Get any and all of the files that are in the folder.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <returns>All file information.</returns>
        /// <exception cref="CDtNotEntryPathException">
        /// Folder is not registered because not monitored target.
        /// </exception>
        internal IList<CDtMonitorFileItem> GetAllFiles(string i_folderPath)
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "folderPath={0}",
                new object[] { i_folderPath });

            CheckFolderPath(i_folderPath);

            IList<CDtMonitorFileItem> retList = new List<CDtMonitorFileItem>();
            try
            {
                lock (this)
                {
                    if (m_folderList == null)
                    {
                        m_folderList = new CDtMonitorFolderList();
                    }

                    CDtMonitorFolderItem existFolder = m_folderList.ReadFolderItem(i_folderPath);
                    if (existFolder != null)
                    {
                        // Hands back the folder's own collection, so adding or removing through
                        // the result changes the stored list without raising the unwritten count.
                        retList = existFolder.FileItemList;
                    }
                    else
                    {
                        s_logger.LogComment(65535u, "foler is not found:{0}", i_folderPath);
                        // An unregistered folder is reported with return code 123.
                        throw new CDtNotEntryPathException("foler is not found", s_moduleId, 123);
                    }

                    return retList;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Replaces all of the files in the folder.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <param name="i_fileList">File list.</param>
        /// <exception cref="CDtNotEntryPathException">
        /// Folder is not registered because not monitored target.
        /// </exception>
        internal void SetAllFiles(string i_folderPath, IList<CDtMonitorFileItem> i_fileList)
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "folderPath={0}",
                new object[] { i_folderPath });

            CheckFolderPath(i_folderPath);
            // Null is rejected but an empty list is accepted and leaves the folder with no
            // entries.
            if (i_fileList == null)
            {
                s_logger.LogComment(15u, "i_fileList={0}", i_fileList);
                throw new ArgumentException("Argument null has specified. :i_fileList");
            }

            try
            {
                lock (this)
                {
                    if (m_folderList == null)
                    {
                        m_folderList = new CDtMonitorFolderList();
                    }

                    // A fresh folder item replaces the old one instead of editing it in place, so
                    // entries missing from i_fileList are dropped and the old item's
                    // PreviousMonitorTime is not carried over.
                    CDtMonitorFolderItem newFolder = new CDtMonitorFolderItem();
                    newFolder.FolderPath = i_folderPath;

                    CDtMonitorFolderItem existFolder = m_folderList.ReadFolderItem(i_folderPath);
                    if (existFolder != null)
                    {
                        foreach (var file in i_fileList)
                        {
                            int fileIndex = existFolder.FindIndexByFileName(file);
                            if (fileIndex >= 0)
                            {
                                // Only the emphasis flag survives from the old entry, written onto
                                // the caller's item over what it held; for example, if a.txt was
                                // emphasized and the new list has a.txt unemphasized, the stored
                                // a.txt ends up emphasized.
                                file.IsEmphasis = existFolder.FileItemList[fileIndex].IsEmphasis;
                            }

                            newFolder.Add(file);
                        }

                        // Looks up the old folder's slot so the replacement takes its place in the
                        // folder list.
                        int folderIndex = m_folderList.FindIndexByFolderName(existFolder);
                        if (folderIndex >= 0)
                        {
                            m_folderList.FileListsInFolders[folderIndex] = newFolder;
                        }
                    }
                    else
                    {
                        foreach (var file in i_fileList)
                        {
                            newFolder.Add(file);
                        }

                        // Neither branch touches the unwritten count or saves, so these changes
                        // reach storage on the next write made by Save, DeleteAllFiles or a
                        // threshold save elsewhere.
                        m_folderList.Add(newFolder);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Obtain the entire list of folders.
        /// </summary>
        /// <returns>List of folders</returns>
        internal IList<CDtMonitorFolderItem> GetFolderList()
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                lock (this)
                {
                    if (m_folderList == null)
                    {
                        m_folderList = new CDtMonitorFolderList();
                    }

                    // Returns what FileListsInFolders gives without copying it here, so the lock
                    // covers only this read and not the caller's later use of the list.
                    return m_folderList.FileListsInFolders;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Delete a file.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <param name="i_fileItem">File Item.</param>
        /// <exception cref="CDtNotEntryPathException">
        /// Folder is not registered because not monitored target.
        /// </exception>
        internal void DeleteFile(string i_folderPath, CDtMonitorFileItem i_fileItem)
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "folderPath={0}",
                new object[] { i_folderPath });

            CheckFolderPath(i_folderPath);
            try
            {
                lock (this)
                {
                    if (m_folderList == null)
                    {
                        m_folderList = new CDtMonitorFolderList();
                    }

                    CDtMonitorFolderItem existFolder = m_folderList.ReadFolderItem(i_folderPath);
                    // A folder or file name that is not registered makes the call do nothing.
                    if (existFolder != null)
                    {
                        int index = existFolder.FindIndexByFileName(i_fileItem);
                        if (index >= 0)
                        {
                            existFolder.FileItemList.RemoveAt(index);
                            // Only an actual removal counts toward the write limit.
                            m_folderList.UnwriteDataCount++;

                            if (m_folderList.UnwriteDataCount > m_dataWriteLimitCount)
                            {
                                m_folderList.Save();
                            }
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clear the lower file of the folder.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        internal void DeleteAllFiles(string i_folderPath)
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "folderPath={0}",
                new object[] { i_folderPath });

            // Only null or empty is checked; CheckFolderPath is not called, so a path that is no
            // longer a monitor target can still be cleared.
            if (string.IsNullOrEmpty(i_folderPath))
            {
                s_logger.LogComment(15u, "folderPath={0}", i_folderPath);
                throw new ArgumentException("Argument nullORempty has specified. :i_folderPath");
            }

            try
            {
                lock (this)
                {
                    // This item only carries the path so that FindIndexByFolderName can search
                    // with it.
                    CDtMonitorFolderItem folderItem = new CDtMonitorFolderItem();
                    folderItem.FolderPath = i_folderPath;

                    if (m_folderList == null)
                    {
                        m_folderList = new CDtMonitorFolderList();
                    }

                    int folderIndex = m_folderList.FindIndexByFolderName(folderItem);

                    if (folderIndex >= 0)
                    {
                        // Removes the whole folder entry, not only its files, so GetAllFiles for
                        // this path throws CDtNotEntryPathException until SetAllFiles or
                        // SetEmphasisFiles registers it again.
                        m_folderList.Remove(folderIndex);
                    }

                    // Saved every time, even when no folder matched, so the removal is written at
                    // once instead of waiting for the counter.
                    m_folderList.Save();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clear the count of monitoring files and folders.
        /// </summary>
        internal void Clear()
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                // Does nothing when no folder list has been created yet; what gets reset is
                // decided by the folder list, and nothing is saved here.
                if (m_folderList != null)
                {
                    m_folderList.Clear();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Write files to the monitored.
        /// </summary>
        internal void Save()
        {
            s_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                lock (this)
                {
                    // Before any other method has created the folder list there is nothing to
                    // write, and the call returns without effect.
                    if (m_folderList != null)
                    {
                        m_folderList.Save();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Check the folder path.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <exception cref="CDtNotEntryPathException">
        /// Folder is not registered because not monitored target.
        /// </exception>
        /// <exception cref="CDtInvalidMonitorPathException">
        /// Invalid formatting folder path.
        /// </exception>
        private static void CheckFolderPath(string i_folderPath)
        {
            // Null or empty fails with ArgumentException before the monitor target manager is
            // consulted.
            if (string.IsNullOrEmpty(i_folderPath))
            {
                s_logger.LogComment(15u, "folderPath={0}", i_folderPath);
                throw new ArgumentException("Argument nullORempty has specified. :i_folderPath");
            }

            try
            {
                // 監視対象パスでないか確認をする
                if (CDtMoniTargetHandlerManager.Instance.IsMonitorTarget("a", i_folderPath) == false)
                {
                    // Code 203 marks a path the target manager does not report as monitored; it is
                    // thrown inside the try, but none of the catch clauses below match it, so it
                    // reaches the caller unchanged.
                    string message = "FolderPath isn't an monitor path:" + i_folderPath;
                    s_logger.LogError(message);
                    throw new CDtInvalidMonitorPathException(message, s_moduleId, 203);
                }
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException here and the two target-manager exceptions below are each
                // logged and rethrown as CDtMonitorTargetException with code 403, keeping the
                // original as the inner exception.
                s_logger.LogErrorException(ex);
                throw new CDtMonitorTargetException("CDtMonitorTargetSettingException", ex, s_moduleId, 403);
            }
            catch (CDtMonitorXmlLoadException ex)
            {
                s_logger.LogErrorException(ex);
                throw new CDtMonitorTargetException("CDtMonitorTargetSettingException", ex, s_moduleId, 403);
            }
            catch (CDtMonitorTargetSettingException ex)
            {
                s_logger.LogErrorException(ex);
                throw new CDtMonitorTargetException("CDtMonitorTargetSettingException", ex, s_moduleId, 403);
            }
        }
        #endregion
    }
}
