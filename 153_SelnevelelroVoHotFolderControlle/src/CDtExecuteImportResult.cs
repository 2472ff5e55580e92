using System.Collections.ObjectModel;
using Selnevel.elroVo.HotFolder.Unit;

namespace Selnevel.elroVo.HotFolder.Controller.WorkingFolder
{
    /// <summary>
    /// Result data store
    /// </summary>
    public class CDtExecuteImportResult
    {
        /// <summary>
        /// Added list
        /// </summary>
        private Collection<CDtExecuteMetaData> m_resultExecuteMetaDataList;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtExecuteImportResult()
        {
            // Created here so the list is never null, even when nothing was imported.
            m_resultExecuteMetaDataList = new Collection<CDtExecuteMetaData>();
        }

        /// <summary>
        /// Return Source Folder
        /// </summary>
        public string SourceFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Return destination folder
        /// </summary>
        public string DestinationFolder
        {
            get;
            set;
        }

        /// <summary>
        /// add return list
        /// </summary>
        public Collection<CDtExecuteMetaData> ResultExecuteMetaDataList
        {
            get
            {
                // The same collection instance is returned each time, so changes made through it
                // show up here and in AddToExecuteMetaDataList.
                return m_resultExecuteMetaDataList;
            }
        }

        /// <summary>
        /// Add return result list
        /// </summary>
        public void AddToExecuteMetaDataList(CDtExecuteMetaData i_resultExecuteMetaData)
        {
            // No null or duplicate check; Collection<T> accepts both and keeps insertion order.
            m_resultExecuteMetaDataList.Add(i_resultExecuteMetaData);
        }
    }
}
