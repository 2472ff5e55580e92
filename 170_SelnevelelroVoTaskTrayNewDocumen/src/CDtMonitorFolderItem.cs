using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager
{
    /// <summary>
    /// Monitoring folder details.
    /// </summary>
    public class CDtMonitorFolderItem
    {
        /// <summary>
        /// Monitoring list file.
        /// </summary>
        private System.Collections.ObjectModel.Collection<CDtMonitorFileItem> m_fileItemList;

        /// <summary>
        /// The folder path.
        /// </summary>
        public string FolderPath
        {
            get;
            set;
        }

        /// <summary>
        /// Only at the time of the folder monitoring notification, the last monitoring days.
        /// </summary>
        /// <remarks>
        /// The date and time were least monitoring.<br />
        /// Which is the same just before the monitoring, from 5 minutes later updated file monitored time.
        /// </remarks>
        public DateTime PreviousMonitorTime
        {
            // Not carried over when SetAllFiles replaces a folder.
            get;
            set;
        }

        /// <summary>
        /// Get the file list.
        /// </summary>
        [XmlArrayItem(typeof(CDtMonitorFileItem))]
        public System.Collections.ObjectModel.Collection<CDtMonitorFileItem> FileItemList
        {
            // Get-only property. XmlSerializer fills such a collection through Add, so the
            // collection must already exist when it is read.
            get { return m_fileItemList; }
        }

        /// <summary>
        /// Initialize a new instance of the CDtMonitorFolderItem class.
        /// </summary>
        public CDtMonitorFolderItem()
        {
            // Created here so FileItemList is never null, both for new items and during
            // deserialization.
            m_fileItemList = new System.Collections.ObjectModel.Collection<CDtMonitorFileItem>();
        }

        #region Method

        /// <summary>
        /// To add the file list.
        /// </summary>
        /// <param name="i_fileItem">File.</param>
        public void Add(CDtMonitorFileItem i_fileItem)
        {
            // There is no check for an existing FileName, so duplicates can be stored. Lookups
            // then find the first one.
            m_fileItemList.Add(i_fileItem);
        }

        /// <summary>
        /// Retrieves the index of the file.
        /// </summary>
        /// <param name="i_fileItem">File name of the index to search.</param>
        /// <returns>Index of the file.</returns>
        public int FindIndexByFileName(CDtMonitorFileItem i_fileItem)
        {
            // Copies into a List to use FindIndex. Returns the index of the first match, or -1
            // when none matches.
            return m_fileItemList.ToList<CDtMonitorFileItem>().FindIndex(new CDtMatchFileItem(i_fileItem).IsMatchFileName);
        }

        /// <summary>
        /// Create a string containing the Debug information.
        /// </summary>
        /// <returns>String containing the Debug information.</returns>
        public override string ToString()
        {
            StringBuilder strbuf = new StringBuilder();
            strbuf.Append("FolderPath:")
                .Append(FolderPath)
                .Append(";PreviousMonitorTime:")
                .Append(PreviousMonitorTime.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .Append(";FileItem.Count:")
                .Append(FileItemList.Count);
            return strbuf.ToString();
        }
        #endregion

        /// <summary>
        /// Filename match class.
        /// </summary>
        private class CDtMatchFileItem
        {
            /// <summary>
            /// File names to compare.
            /// </summary>
            private CDtMonitorFileItem m_fileItem;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="i_fileItem">The file name of the search criteria.</param>
            public CDtMatchFileItem(CDtMonitorFileItem i_fileItem)
            {
                m_fileItem = i_fileItem;
            }

            /// <summary>
            /// File names to determine match.
            /// </summary>
            /// <param name="i_fileItem">File to compare.</param>
            /// <returns>It returns true if the match.</returns>
            public bool IsMatchFileName(CDtMonitorFileItem i_fileItem)
            {
                // Case-sensitive comparison in the current culture, so "A.txt" and "a.txt" count
                // as different files. The search item's FileName must not be null. A stored item
                // with a null name never matches.
                return m_fileItem.FileName.Equals(i_fileItem.FileName, StringComparison.CurrentCulture);
            }
        }
    }
}
