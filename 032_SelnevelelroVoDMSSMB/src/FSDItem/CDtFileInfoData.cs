/*
 * Adapts a file object to the item-data base class, exposing its name, extension, path, size and
 * UTC timestamps as item properties. GetValue answers one property at a time by name. GetItem
 * builds a complete CDtFileItem with every basic property filled from the same file, then calls
 * the inherited SetExtendProperties for the requested ones. Both methods derive Name and
 * FileExtension with identical code, so a change in one must be made in the other to keep single
 * lookups and built items consistent. GetModifiedUtc is the one source of the modified time for
 * both.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.DMS.SMB.FSDItem
{
    class CDtFileInfoData : CDtAbstractFSDItemData
    {
        #region Member variable
        /// <summary>
        /// The wrapped file. Every value below is read from it at the moment it is requested.
        /// </summary>
        private CDtFileInfo m_baseFile;

        /// <summary>
        /// Gets base CDtFileInfo instance.
        /// </summary>
        internal CDtFileInfo FilInfo
        {
            get { return this.m_baseFile; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_info"></param>
        public CDtFileInfoData(CDtFileInfo i_info)
        {
            this.m_baseFile = i_info;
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
                string tmpFileName = m_baseFile.Name;
                // Name is the file name up to its last dot: report.final.pdf gives report.final,
                // README (no dot) gives README, and .profile gives an empty string because the dot
                // is at index 0.
                Int32 indexOfDot = tmpFileName.Contains(".") ? tmpFileName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase) : tmpFileName.Length;
                return tmpFileName.Substring(0, indexOfDot);
            }
            // EncodedAbsLocation
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_ENCODEDABSLOCATION))
            {
				return m_baseFile.FullName;
            }
            // FileExtension
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION))
            {
                string tmpFileExtension = m_baseFile.Extension;
                // One leading dot is stripped, so .pdf becomes pdf. A value without a leading dot,
                // such as an empty extension, is returned unchanged.
                return tmpFileExtension.StartsWith(".", StringComparison.OrdinalIgnoreCase) ? tmpFileExtension.Substring(1) : tmpFileExtension;
            }
            // FileLeafName
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME))
            {
                return m_baseFile.Name;
            }
            // Created
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_CREATED))
            {
                return m_baseFile.CreationTime.ToUniversalTime();
            }
            // Filesize
            if (i_itemPropertyName.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILESIZE))
            {
                // Size comes from Length. The directory variant returns null for this property
                // instead.
                return m_baseFile.Length;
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
            // The item's location is the full path run through PathFullNameToLocation and then
            // ReplaceSlashFromEn. The Location property below repeats the same conversion, so the
            // two must change together.
            CDtFileItem item = new CDtFileItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(m_baseFile.FullName)));

            /* ================= Basic properties ================ */
            // FileLeafName
            CDtItemProperty fileLeafName = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME).CloneExceptValue();
            // Each property is fetched from the definition, and Value is set on the object that
            // CloneExceptValue returns. GetBasicItemProperty must return non-null for all nine
            // basic properties used here, or a NullReferenceException is thrown.
            fileLeafName.Value = m_baseFile.Name;
            item.BasicProperties.Add(fileLeafName);

            // Name
            CDtItemProperty name = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_NAME).CloneExceptValue();
            string tmpFileName = m_baseFile.Name;
            // This is the same last-dot split as GetValue's Name branch, so .profile again gives
            // an empty name.
            Int32 indexOfDot = tmpFileName.Contains(".") ? tmpFileName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase) : tmpFileName.Length;
            name.Value = tmpFileName.Substring(0, indexOfDot);
            item.BasicProperties.Add(name);

            // FileExtension
            CDtItemProperty fileExtension = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION).CloneExceptValue();
            string tmpFileExtension = m_baseFile.Extension;
            // One leading dot is stripped exactly as in GetValue, so .pdf is stored as pdf.
            fileExtension.Value = tmpFileExtension.StartsWith(".", StringComparison.OrdinalIgnoreCase) ? tmpFileExtension.Substring(1) : tmpFileExtension;
            item.BasicProperties.Add(fileExtension);

            // EncodedAbsLocation
            CDtItemProperty encodedAbsLocation = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_ENCODEDABSLOCATION).CloneExceptValue();
            encodedAbsLocation.Value = m_baseFile.FullName;
            item.BasicProperties.Add(encodedAbsLocation);

            // Location
            CDtItemProperty location = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_LOCATION).CloneExceptValue();
            // This is the same conversion used for the item's constructor, so Location matches
            // item.Location.
            location.Value = CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(m_baseFile.FullName));
            item.BasicProperties.Add(location);

            // FileType
            item.FileType = DtItemType.FILE;

            // Created
            CDtItemProperty created = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_CREATED).CloneExceptValue();
            created.Value = m_baseFile.CreationTime.ToUniversalTime();
            item.BasicProperties.Add(created);

            // Modified
            CDtItemProperty modified = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_MODIFIED).CloneExceptValue();
            // The modified value comes through GetModifiedUtc, the same path GetValue uses, so
            // both report the same UTC time.
            modified.Value = GetModifiedUtc();
            item.BasicProperties.Add(modified);

            // Filesize
            CDtItemProperty filesize = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_FILESIZE).CloneExceptValue();
            filesize.Value = m_baseFile.Length;
            item.BasicProperties.Add(filesize);

            // HashCode
            CDtItemProperty hashCode = i_itemPropertyDefinition.GetBasicItemProperty(CDtItemBasicDefine.ITEM_PROPERTY_ID).CloneExceptValue();
            // The ID is item.Location's hash code formatted with the invariant culture. It is
            // computed from the location string, not read from the file system.
            hashCode.Value = item.Location.GetHashCode().ToString(CultureInfo.InvariantCulture);
            item.BasicProperties.Add(hashCode);

            // Extended properties
            SetExtendProperties(item, i_requestingProperties);

            // If the makeValueSilently is set to be false and there are some expetions, throw the first exception.
            // Note that if i_makeValueSilently is true and no exceptions exist, No exception is raised.
            if (this.RaisedException != null && !i_silent)
            {
                throw this.RaisedException;
            }

            // BasicProperties now holds the nine entries added above, in that order, followed by
            // whatever SetExtendProperties added.
            return item;
        }

        /// <summary>
        /// Returns UTC time of modified.
        /// </summary>
        protected override DateTime GetModifiedUtc()
        {
            // LastWriteTime serves as the modified time, converted to UTC.
            return this.m_baseFile.LastWriteTime.ToUniversalTime();
        }
        #endregion
    }
}
