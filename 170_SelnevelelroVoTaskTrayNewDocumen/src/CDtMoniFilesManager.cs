using System.Collections.Generic;

using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager
{
    /// <summary>
    /// New document arrival Format via the monitoring files of the Manager class.
    /// </summary>
    public class CDtMoniFilesManager
    {
        /// <summary>
        /// Instance of file management.
        /// </summary>
        private static CDtMoniFilesManager s_instance = new CDtMoniFilesManager();

        /// <summary>
        /// Monitoring objects Handler Manager.
        /// </summary>
        private CDtMonitorFilesHandler m_monitorFilesHandler;

        /// <summary>
        /// Gets a folder-specific source of information.
        /// </summary>
        public static CDtMoniFilesManager Instance
        {
            // The single instance is created when the class is first used, so every caller shares
            // one handler and therefore one record of folders and files.
            get { return s_instance; }
        }

        #region Ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        private CDtMoniFilesManager()
        {
        }

        #endregion

        /// <summary>
        /// There is a file monitoring handler.
        /// </summary>
        private CDtMonitorFilesHandler MonitorFilesHandler
        {
            get
            {
                if (m_monitorFilesHandler == null)
                {
                    // Created on first use. Every member below passes straight through to this one
                    // handler.
                    m_monitorFilesHandler = new CDtMonitorFilesHandler();
                }

                return m_monitorFilesHandler;
            }
        }

        /// <summary>
        /// IsWriteAccessFaild フラグ
        /// </summary>
        public bool IsWriteAccessFailed
        {
            // False while the handler has not yet created its folder list.
            get { return MonitorFilesHandler.IsWriteAccessFailed; }
        }

        #region Methods

        /// <summary>
        /// Delete a file.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <param name="i_fileItem">File Item.</param>
        public void DeleteFile(string i_folderPath, CDtMonitorFileItem i_fileItem)
        {
            MonitorFilesHandler.DeleteFile(i_folderPath, i_fileItem);
        }

        /// <summary>
        /// Clear all of the files inside the folder.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        public void DeleteAllFiles(string i_folderPath)
        {
            MonitorFilesHandler.DeleteAllFiles(i_folderPath);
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
        public CDtMonitorFileItem GetFile(string i_folderPath, CDtMonitorFileItem i_fileItem)
        {
            // Returns the stored item itself, or null when the folder or file has no record.
            // Unlike GetAllFiles, an unknown folder does not throw here.
            return MonitorFilesHandler.GetFile(i_folderPath, i_fileItem);
        }

        /// <summary>
        /// Get any and all of the files inside the folder.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <returns>All file information.</returns>
        public IList<CDtMonitorFileItem> GetAllFiles(string i_folderPath)
        {
            // The returned list is the collection held in the record, so changing it changes the
            // record.
            return MonitorFilesHandler.GetAllFiles(i_folderPath);
        }

        /// <summary>
        /// Obtain the entire list of folders.
        /// </summary>
        /// <returns>List of folders</returns>
        public IList<CDtMonitorFolderItem> GetFolderList()
        {
            return MonitorFilesHandler.GetFolderList();
        }

        /// <summary>
        /// Get the file name of unemphasized file.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <returns>File list.</returns>
        public IList<CDtMonitorFileItem> GetUnEmphasisFiles(string i_folderPath)
        {
            return MonitorFilesHandler.GetUnEmphasisFiles(i_folderPath);
        }

        /// <summary>
        /// Save all of the files inside the folder set.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <param name="i_fileList">File list.</param>
        public void SetAllFiles(string i_folderPath, IList<CDtMonitorFileItem> i_fileList)
        {
            MonitorFilesHandler.SetAllFiles(i_folderPath, i_fileList);
        }

        /// <summary>
        /// Save the set of highlighted file.
        /// </summary>
        /// <param name="i_folderPath">Folder Path.</param>
        /// <param name="i_fileList">File list.</param>
        public void SetEmphasisFiles(
            string i_folderPath,
            IList<CDtMonitorFileItem> i_fileList,
            bool i_isFromBrowser)
        {
            // When i_isFromBrowser is true, only the highlight flag of recorded files is taken
            // over. Otherwise the update flag and update time are copied as well.
            MonitorFilesHandler.SetEmphasisFiles(i_folderPath, i_fileList, i_isFromBrowser);
        }

        /// <summary>
        /// Clear the count of monitoring files and folders.
        /// </summary>
        public void Clear()
        {
            MonitorFilesHandler.Clear();
        }

        /// <summary>
        /// Write files to the monitored.
        /// </summary>
        public void Save()
        {
            // Writes however few changes are pending. The other calls write only after more than
            // 100 unwritten changes.
            MonitorFilesHandler.Save();
        }

        #endregion
    }
}
