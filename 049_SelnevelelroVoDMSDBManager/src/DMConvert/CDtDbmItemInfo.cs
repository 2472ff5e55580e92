/*
 * Holds the values for one document that are used as DB command parameters. It is filled either
 * from a CDtItem of file type or through its setters. For the leaf name, name and encoded
 * location, a non-blank value on the item takes precedence over the stored field. File size,
 * created time and modified time always come from the item when there is one, so setting them then
 * has no effect.
 */
using System;
using System.Linq;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{
    /// <summary>
    /// DBコマンドのパラメータに使用する情報
    /// </summary>
    public class CDtDbmItemInfo
    {
        #region member

        private CDtItem m_item;

        private string m_fileLeafName;

        private string m_ame;

        private string m_fileExtension;

        private string m_encodedAbsLocation;

        private int m_fileAttributes;

        private long m_fileSize;

        private long m_created;

        private long m_modified;

        #endregion

        /// <summary>
        /// Initializes a new instancSe of the CDtDbmItemInfo class.
        /// </summary>
        public CDtDbmItemInfo()
        {
        }

        public CDtDbmItemInfo(CDtItem item)
        {
            // The item is kept only when it is a file; for null or any other type, every property
            // reads back only what its setter stored.
            if (item != null && item.FileType == DtItemType.FILE)
            {
                m_item = item;
                // Reads the extension from the item's basic property with that key.
                // SingleOrDefault throws if more than one entry has the key. The value is then
                // stored with any leading dot removed.
                m_fileExtension = (string)m_item.BasicProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FileExtension").Value;
                m_fileExtension = CDtDbmUtility.ExtensionWithoutDot(m_fileExtension);
            }
        }

        #region property

        public long FolderId
        {
            get;
            set;
        }

        public long DocumentId
        {
            get;
            set;
        }

        public string FileLeafName
        {
            get
            {
                // A null or whitespace leaf name on the item falls back to the value given to the
                // setter.
                return m_item == null || String.IsNullOrWhiteSpace(m_item.FileLeafName) ? m_fileLeafName : m_item.FileLeafName;
            }

            set
            {
                m_fileLeafName = value;
            }
        }

        public string Name
        {
            get
            {
                // Same rule as FileLeafName: the item's name wins unless it is null or whitespace.
                return m_item == null || String.IsNullOrWhiteSpace(m_item.Name) ? m_ame : m_item.Name;
            }

            set
            {
                m_ame = value;
            }
        }

        public string FileExtension
        {
            get
            {
                return m_fileExtension;
            }

            set
            {
                m_fileExtension = value;
            }
        }

        public string EncodedAbsLocation
        {
            get
            {
                // Same rule as FileLeafName: the item's location wins unless it is null or
                // whitespace.
                return m_item == null || String.IsNullOrWhiteSpace(m_item.EncodedAbsLocation) ? m_encodedAbsLocation : m_item.EncodedAbsLocation;
            }

            set
            {
                m_encodedAbsLocation = value;
            }
        }

        public int FileAttributes
        {
            get
            {
                return m_fileAttributes;
            }

            set
            {
                m_fileAttributes = value;
            }
        }

        public long FileSize
        {
            get
            {
                // When an item is held, its size is returned and anything set here is ignored.
                return m_item == null ? m_fileSize : m_item.FileSize;
            }

            set
            {
                m_fileSize = value;
            }
        }

        public long Created
        {
            get
            {
                // Converted with ToFileTimeUtc, so the value is a UTC Windows file time counted in
                // 100-nanosecond ticks, the same unit the setter is expected to receive.
                return m_item == null ? m_created : m_item.Created.ToFileTimeUtc();
            }

            set
            {
                m_created = value;
            }
        }

        public long Modified
        {
            get
            {
                return m_item == null ? m_modified : m_item.Modified.ToFileTimeUtc();
            }

            set
            {
                m_modified = value;
            }
        }

        /// <summary>
        /// Nullable, so an unknown page count can be told apart from zero.
        /// </summary>
        public long? TotalPages
        {
            get;
            set;
        }

        public bool? HasAnnotation
        {
            get;
            set;
        }

        #endregion
    }
}
