using System.IO;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// Folders used by the Therefore protocol handler.
    /// </summary>
    internal static class CDtThereforeDefines
    {
        #region Constants
        /// <summary>
        /// Component name of the handler's folders.
        /// </summary>
        private const string COMPONENT_NAME = "DMS";

        /// <summary>
        /// Name of the handler's own folder under the component folder.
        /// </summary>
        private const string THEREFORE_FOLDER_NAME = "Therefore";

        /// <summary>
        /// Name of the folder the server writes its delete logs to.
        /// </summary>
        private const string DELETE_LOG_FOLDER_NAME = "DeleteLog";
        #endregion

        #region Properties
        /// <summary>
        /// Work folder of downloads (under the local temporary folder).
        /// </summary>
        public static string TemporaryPath
        {
            get
            {
                return Path.Combine(CIwAppEnvironment.GetLocalTempPath(COMPONENT_NAME), THEREFORE_FOLDER_NAME);
            }
        }

        /// <summary>
        /// Folder of the delete logs written when recycle bin items are erased (under the local
        /// application data folder).
        /// </summary>
        public static string DeleteLogFolderPath
        {
            get
            {
                return Path.Combine(CIwAppEnvironment.GetLocalAppDataPath(COMPONENT_NAME), THEREFORE_FOLDER_NAME, DELETE_LOG_FOLDER_NAME);
            }
        }
        #endregion
    }
}
