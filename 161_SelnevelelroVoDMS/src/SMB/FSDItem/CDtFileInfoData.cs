/*
 * Exposes a file's metadata as named item properties and builds a file item from it. GetValue maps
 * each property name to a value read from the wrapped file info and returns null for any other
 * name. GetItem fills the basic properties straight from the file info, not through GetValue. It
 * then adds the requested extension properties through the inherited SetExtendProperties, which
 * does use GetValue. All times are converted to UTC.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SMB.FSDItem
{
    /// <summary>
    /// Class which treats information about each file.
    /// </summary>
    class CDtFileInfoData : CDtAbstractFSDItemData
    {
        /// <summary>
        /// The file info that every value and the built item are read from; it is set once, in the
        /// constructor.
        /// </summary>
        CDtFileInfo m_baseFile;
        internal CDtFileInfo FilInfo
        {
            get { return m_baseFile; }
        }

        public CDtFileInfoData(CDtFileInfo i_info)
        {
            this.m_baseFile = i_info;
        }

        /// <summary>
        /// Gets the information about file.
        /// </summary>
        /// <param name="i_itemPropertyName">item property name</param>
        /// <param name="i_type">case type : NULL - as it is,  else - Relocating to the tag</param>
        /// <returns>Information about file.</returns>
        public override object GetValue(String i_itemPropertyName, Type i_type)
        {
            // String.Equals with one argument compares ordinally and is case-sensitive, so a name
            // that differs only in case falls through to the final null branch.
            if (i_itemPropertyName.Equals("Selnevel.elroVo.Name"))
            {
                string name = m_baseFile.Name;
                // Returns the name without its extension, cutting only at the last dot:
                // "report.v2.txt" gives "report.v2". A name with no dot is returned whole.
                if (name.Contains("."))                
                {
                    return name.Substring(0, name.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    return name;
                }
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.EncodedAbsLocation"))
            {
                return m_baseFile.FullName;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileExtension"))
            {
                string ext = m_baseFile.Extension;
                // The extension is returned without its leading dot, so ".txt" becomes "txt".
                if (ext.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    return ext.Substring(1);
                }
                else
                {
                    return ext;
                }
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileLeafName"))
            {
                return m_baseFile.Name;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Created"))
            {
                return m_baseFile.CreationTime.ToUniversalTime();
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileSize"))
            {
                return m_baseFile.Length;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Modified"))
            {
                return GetModifiedUtc();
            }
            else
            {
                // Location and Id are not mapped here, so they yield null like any other unknown
                // name; GetItem computes both itself.
                return null;
            }
        }

        /// <summary>
        /// Gets File item.
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_itemPropertyDefinition"></param>
        /// <param name="i_silent"></param>
        /// <returns>File item.</returns>
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // The location string is the full name passed through PathFullNameToLocation and then
            // ReplaceSlashFromEn. The same string is stored as the Location property below, and
            // the item's Location is hashed to make the Id.
            CDtFileItem fileItem = new CDtFileItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(m_baseFile.FullName)));

            // Each basic property is cloned from the definition without its value, so this file's
            // value is set on the copy and not on the definition's property.
            CDtItemProperty basicFilenameBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileLeafName").CloneExceptValue();
            basicFilenameBase.Value = m_baseFile.Name;
            fileItem.BasicProperties.Add(basicFilenameBase);

            CDtItemProperty basicNameBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Name").CloneExceptValue();
            string name = m_baseFile.Name;
            if (name.Contains("."))
            {
                // Same rule as in GetValue: the name is cut at the last dot.
                basicNameBase.Value = name.Substring(0, name.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                basicNameBase.Value = name;
            }
            fileItem.BasicProperties.Add(basicNameBase);

            CDtItemProperty basicExtensionBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileExtension").CloneExceptValue();
            string ext = m_baseFile.Extension;
            if (ext.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                basicExtensionBase.Value = ext.Substring(1);
            }
            else
            {
                basicExtensionBase.Value = ext;
            }
            fileItem.BasicProperties.Add(basicExtensionBase);

            CDtItemProperty basicPathBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.EncodedAbsLocation").CloneExceptValue();
            basicPathBase.Value = m_baseFile.FullName;
            fileItem.BasicProperties.Add(basicPathBase);

            CDtItemProperty basicLocationBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Location").CloneExceptValue();
            basicLocationBase.Value = CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(m_baseFile.FullName));
            fileItem.BasicProperties.Add(basicLocationBase);

            // Setting FileType does not affect the basic-property order, which stays FileLeafName,
            // Name, FileExtension, EncodedAbsLocation, Location, Created, Modified, FileSize, Id.
            fileItem.FileType = DtItemType.FILE;

            CDtItemProperty basicCreatedBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Created").CloneExceptValue();
            basicCreatedBase.Value = m_baseFile.CreationTime.ToUniversalTime();
            fileItem.BasicProperties.Add(basicCreatedBase);

            CDtItemProperty basicModifiedBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Modified").CloneExceptValue();
            basicModifiedBase.Value = GetModifiedUtc();
            fileItem.BasicProperties.Add(basicModifiedBase);

            CDtItemProperty basicFileSizeBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileSize").CloneExceptValue();
            basicFileSizeBase.Value = m_baseFile.Length;
            fileItem.BasicProperties.Add(basicFileSizeBase);

            CDtItemProperty basicIdBase = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Id").CloneExceptValue();
            // Id is Location's hash code formatted with the invariant culture. It therefore
            // depends only on the location, so two items with equal locations get the same Id, and
            // two different paths can still collide.
            basicIdBase.Value = fileItem.Location.GetHashCode().ToString( System.Globalization.CultureInfo.InvariantCulture);
            fileItem.BasicProperties.Add(basicIdBase);

            // Extension properties are added after the basic ones, each valued through GetValue.
            // Any name that GetValue does not map gets null.
            SetExtendProperties(fileItem, i_requestingProperties);


            // In silent mode the item is returned even when RaisedException is set; otherwise that
            // stored exception is thrown after the item has been fully built.
            if (this.RaisedException != null)
            {
                if (!i_silent)
                {
                    throw RaisedException;
                }
            }

            return fileItem;
        }

        /// <summary>Get the modified(of the timestamp duble) date and time of the file last written(of UTC).</summary>
        /// <returns>The modified date and time of this file last written(of UTC).</returns>
        protected override DateTime GetModifiedUtc()
        {
            // Converts the local last-write time to UTC; GetValue also uses this for the Modified
            // property.
            return m_baseFile.LastWriteTime.ToUniversalTime();
        }
    }
}
