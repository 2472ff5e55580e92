/*
 * Adapts a directory object to the item-data base class by answering named property lookups from
 * the wrapped directory. GetValue reports the name, the full path and UTC timestamps. It returns
 * null for extension and file size, since a folder has neither. GetItem hands item construction to
 * the inherited GetFolderItem, and GetModifiedUtc supplies the modified time that GetValue
 * reports.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DMS.SMB.FSDItem
{
    class CDtDirectoryInfoData : CDtAbstractFSDItemData
    {
        #region Member variable
        private CDtDirectoryInfo m_baseDirectory;

        /// <summary>
        /// Gets CDtDirectoryInfo instance.
        /// </summary>
        internal CDtDirectoryInfo DirInfo
        {
            get { return this.m_baseDirectory; }
        }


        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_info"></param>
        public CDtDirectoryInfoData(CDtDirectoryInfo i_info)
        {
            // The directory is stored without a null check. A null argument fails on the first
            // lookup of any matched property name.
            this.m_baseDirectory = i_info;
        }
        #endregion

        #region CDtAbstractItemData overridden methods
        /// <summary>
        /// Returns (i_propertyName)'s value.
        /// </summary>
        /// <param name="i_propertyName"></param>
        /// <returns></returns>
        public override Object GetValue(string i_itemPropertyName, Type i_type)
        {
            // Name
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_NAME))
            {
                // Property names are compared with case-sensitive ordinal string.Equals. A name
                // that differs only in case falls through to the null at the end.
                return m_baseDirectory.Name;
            }
            // EncodedAbsLocation
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_ENCODEDABSLOCATION))
            {
                return m_baseDirectory.FullName;
            }
            // FileExtension
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION))
            {
                return null;
            }
            // FileLeafName
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME))
            {
                // Unlike a file, both Name and the leaf name return the full directory name with
                // nothing split off, so a folder called v1.2 reports v1.2 for both.
                return m_baseDirectory.Name;
            }
            // Created
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_CREATED))
            {
                // The local creation time is converted with ToUniversalTime, so both timestamps
                // this class reports are in UTC.
                return m_baseDirectory.CreationTime.ToUniversalTime();
            }
            // Filesize
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILESIZE))
            {
                return null;
            }
            // Modified
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_MODIFIED))
            {
                return GetModifiedUtc();
            }
            // Any property name not matched above yields null.
            return null;
        }

        /// <summary>
        /// Gets Item from this.m_XXContentsInfo.
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_itemPropertyDefinition"></param>
        /// <param name="i_silent"></param>
        /// <returns></returns>
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // Folder items are built entirely by the inherited GetFolderItem with the same three
            // arguments. No properties are filled in here.
            return GetFolderItem(i_requestingProperties, i_itemPropertyDefinition, i_silent);
        }

        /// <summary>
        /// Returns UTC time of modified.
        /// </summary>
        protected override DateTime GetModifiedUtc()
        {
            // LastWriteTime serves as the modified time and is converted to UTC like the creation
            // time.
            return this.m_baseDirectory.LastWriteTime.ToUniversalTime();
        }
        #endregion
    }
}
