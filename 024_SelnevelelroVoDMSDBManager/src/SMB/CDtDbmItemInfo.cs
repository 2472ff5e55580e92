/*
 * Holds the database-facing fields of one indexed file, either copied from a CDtItem or set one by
 * one through the setters. When a file item is supplied, most getters read from that item and fall
 * back to their own field, so a setter's value only shows when the item lacks that value.
 * FileExtension is taken once from the item's properties and then kept in its own field. Thumbnail
 * data is stored only through setThumbnailInfo.
 */
using System.Collections.Generic;
using System.Linq;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.SMB {
    public class CDtDbmItemInfo {

        /// <summary>
        /// Source item; stays null for the parameterless constructor and for null or non-FILE
        /// items, so every getter then returns its field.
        /// </summary>
        private CDtItem m_item;

        private string m_fileLeafName;

        /// <summary>
        /// Backing field for Name when the item has no usable name.
        /// </summary>
        private string m_ame;

        private string m_fileExtension;

        private string m_encodedAbsLocation;

        private int m_fileAttributes;

        private long m_fileSize;

        private long m_created;

        private long m_modified;

        private Dictionary<char, long> m_thumbnailInfo;

        public CDtDbmItemInfo() {
        }

        public CDtDbmItemInfo(CDtItem item) {
            // Only FILE items are wrapped, so folder items give an object whose values all come
            // from the setters.
            if (item == null || item.FileType != DtItemType.FILE) return;

            m_item = item;
            // Reads the single basic property named "Selnevel.elroVo.FileExtension" and then
            // normalizes it with ExtensionWithoutDot.
            m_fileExtension = m_item.BasicProperties.SingleOrDefault<CDtItemProperty>(x => x.Item == "Selnevel.elroVo.FileExtension").Value as string;
            m_fileExtension = CDtDbmUtility.ExtensionWithoutDot(m_fileExtension);
        }
        
        public long FolderId { get; set; }

        public long DocumentId { get; set; }

        public string FileLeafName {
            // An item name that is null, empty or whitespace falls back to the value given to the
            // setter.
            get { return (m_item == null || string.IsNullOrWhiteSpace(m_item.FileLeafName)) ? m_fileLeafName : m_item.FileLeafName; }
            set { this.m_fileLeafName = value; }
        }
        
        public string Name {
            get { return (m_item == null || string.IsNullOrWhiteSpace(m_item.Name)) ? m_ame : m_item.Name; }
            set { this.m_ame = value; }
        }

        public string FileExtension {
            get { return m_fileExtension; }
            set { this.m_fileExtension = value; }
        }

        public string EncodedAbsLocation {
            get { return (m_item == null || string.IsNullOrWhiteSpace(m_item.EncodedAbsLocation)) ? m_encodedAbsLocation : m_item.EncodedAbsLocation; }
            set { this.m_encodedAbsLocation = value; }
        }

        public int FileAttributes {
            get { return m_fileAttributes; }
            set { this.m_fileAttributes = value; }
        }

        public long FileSize {
            // With an item set, the item's size always wins and the setter's value is ignored.
            get { return (m_item == null) ? m_fileSize : m_item.FileSize; }
            set { this.m_fileSize = value; }
        }

        public long Created {
            // Converted with DateTime.ToFileTimeUtc, so the value is in 100-nanosecond ticks since
            // 1601-01-01 UTC, the same unit as a value given to the setter.
            get { return (m_item == null) ? m_created : m_item.Created.ToFileTimeUtc(); }
            set { this.m_created = value; }
        }

        public long Modified {
            get { return (m_item == null) ? m_modified : m_item.Modified.ToFileTimeUtc(); }
            set { this.m_modified = value; }
        }

        public long? TotalPages { get; set; }

        public bool? HasAnnotation { get; set; }

        public int CrawlState { get; set; }

        public IDictionary<char, long> ThumbnailInfo { get { return m_thumbnailInfo; } }

        public void setThumbnailInfo(IDictionary<char, long> info) {

            // Only a Dictionary<char, long> is kept; any other IDictionary implementation is
            // stored as null by the as-cast.
            this.m_thumbnailInfo = info as Dictionary<char, long>;
        }
    }
}
