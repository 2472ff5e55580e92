/*
 * Builds a fax search result from one database row instead of from a file on disk. The constructor
 * walks the row's properties once. It keeps the cover sheet index and every property that has a
 * cabinet definition in a dictionary keyed by full name. From the year, month, day, folder index
 * and file name it assembles a folder path and a send date. GetValue and GetItem answer only from
 * that path, date and dictionary, so the size is 0 and the created and modified times both equal
 * the send date. GetItem also fills extension and fax properties through the base class and throws
 * any exception recorded there unless silent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// Instance class from CDtDBItem
    /// </summary>
    internal class CDtSearchAPIDBItem : CDtAbstractItemData
    {
        /// <summary>
        /// Fax property collection.
        /// </summary>
        private IDictionary<string, object> m_faxProperties;

        /// <summary>
        /// File path.
        /// </summary>
        private string m_filePath;

        /// <summary>
        /// Date of file.
        /// </summary>
        private DateTime? m_fileDate;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_cabinetPath">Path from physical root folder to current folder.</param>
        /// <param name="i_dbItem">DB information on metadata target folders.</param>
        /// <param name="i_definition">Cabinet item property definition.</param>
        public CDtSearchAPIDBItem(string i_cabinetPath, CDtDBItem i_dbItem, CDtCabinetItemPropertyDefinition i_definition)
        {
            // Keys are stored with the "Selnevel.elroVo." prefix. Because the row's keys are
            // distinct, each prefixed key is added once, and Add never meets a duplicate.
            this.m_faxProperties = new Dictionary<string, object>(i_dbItem.Properties.Keys.Count);
            // Each date part adds one segment with a trailing separator, in the order the row
            // yields its keys. The row must therefore list year, month, day and folder index in
            // that order for the expected layout. For example, month 3 adds "03" plus a separator.
            var path = new StringBuilder(i_cabinetPath).Append(Path.DirectorySeparatorChar);
            var fileName = string.Empty;
            // Defaults of 1 keep the DateTime built after the loop valid when the row lacks a date
            // part. A missing part also adds no segment to the path.
            int year = 1;
            int month = 1;
            int day = 1;
            foreach (string k in i_dbItem.Properties.Keys)
            {
                // The file name is held back and appended after the loop, so it always follows
                // every folder segment.
                if (k == "FaxFileName")
                {
                    fileName = i_dbItem.Properties[k].ToString();
                    continue;
                }

                // Database keys are short names, and definitions are looked up by the prefixed
                // full name, e.g. "FaxSendYear" becomes "Selnevel.elroVo.FaxSendYear".
                string fqn = "Selnevel.elroVo." + k;
                // The cover sheet index is stored raw. It needs no definition and gets no UTC
                // conversion.
                if (fqn == "Selnevel.elroVo.FaxCoverSheetIndex")
                {
                    this.m_faxProperties.Add(fqn, i_dbItem.Properties[k]);
                    continue;
                }

                // Get item property difinition.
                CDtItemProperty basicProperty = i_definition.GetBasicItemProperty(fqn);
                // Basic definitions win and extension definitions are the fallback. A key with
                // neither is dropped entirely. If that key is a date part, it also leaves its
                // default of 1 and adds no path segment.
                if (basicProperty == null)
                {
                    basicProperty = i_definition.GetExtensionItemProperty(fqn);
                }

                // ContainsKey always holds because k came from the same Keys, so only the
                // definition test decides.
                if (basicProperty != null && i_dbItem.Properties.ContainsKey(k))
                {
                    // The clone carries the definition's Format, and the row supplies the value.
                    // Only the stored copy is converted to UTC; the date parts below read the raw
                    // value.
                    CDtItemProperty property = basicProperty.CloneExceptValue();
                    property.Value = i_dbItem.Properties[k];
                    object value = property.Value;
                    if (property.Format == typeof(DateTime))
                    {
                        value = ((DateTime)property.Value).ToUniversalTime();
                    }

                    this.m_faxProperties.Add(fqn, value);

                    if (fqn == "Selnevel.elroVo.FaxSendYear")
                    {
                        // Convert.ToInt32 accepts numbers or numeric strings. A non-numeric value
                        // throws, and the whole constructor fails.
                        year = Convert.ToInt32(property.Value, System.Globalization.CultureInfo.InvariantCulture);
                        path.Append(year.ToString("0000", System.Globalization.CultureInfo.InvariantCulture)).Append(Path.DirectorySeparatorChar);
                    }
                    else if (fqn == "Selnevel.elroVo.FaxSendMonth")
                    {
                        month = Convert.ToInt32(property.Value, System.Globalization.CultureInfo.InvariantCulture);
                        path.Append(month.ToString("00", System.Globalization.CultureInfo.InvariantCulture)).Append(Path.DirectorySeparatorChar);
                    }
                    else if (fqn == "Selnevel.elroVo.FaxSendDay")
                    {
                        day = Convert.ToInt32(property.Value, System.Globalization.CultureInfo.InvariantCulture);
                        path.Append(day.ToString("00", System.Globalization.CultureInfo.InvariantCulture)).Append(Path.DirectorySeparatorChar);
                    }
                    else if (fqn == "Selnevel.elroVo.FaxFolderIndex")
                    {
                        // A folder index above 0 changes the segment appended last rather than
                        // adding a new one. For example, "...\03\15\" with index 2 becomes
                        // "...\03\15(2)\". Zero or negative leaves the path unchanged.
                        int folderIndex = Convert.ToInt32(property.Value, System.Globalization.CultureInfo.InvariantCulture);
                        if (0 < folderIndex)
                        {
                            // This drops the trailing separator so the "(n)" suffix attaches to
                            // the previous segment name.
                            path.Remove(path.Length - 1, 1); 
                            path.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0})", folderIndex)).Append(Path.DirectorySeparatorChar);
                        }
                    }
                }
            }

            // Without a "FaxFileName" key the name is empty, so the path ends in a separator and
            // the leaf name below is empty.
            this.m_filePath = path.ToString() + fileName;
            // An impossible combination such as month 13, or day 31 in a 30-day month, throws
            // ArgumentOutOfRangeException here. The Kind is Unspecified.
            this.m_fileDate = new DateTime(year, month, day);
        }

        /// <summary>
        /// Get item property value.
        /// </summary>
        /// <param name="i_itemPropertyName">Item property name.</param>
        /// <param name="i_type">Item property type.</param>
        /// <returns>Item property value.</returns>
        public override object GetValue(string i_itemPropertyName, Type i_type)
        {
            // Basic names are derived from the built path. Any other name must carry the full
            // prefix to match the dictionary. Unknown names give null.
            if (i_itemPropertyName.Equals("Selnevel.elroVo.Name"))
            {
                string n = Path.GetFileName(this.m_filePath);
                if (n.Contains("."))
                {
                    // This cuts at the last dot only, so "a.b.tif" gives "a.b".
                    return n.Substring(0, n.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    return n;
                }
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.EncodedAbsLocation"))
            {
                return this.m_filePath;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileExtension"))
            {
                // GetExtension returns an empty string when there is no dot, and the leading dot
                // is removed, so ".tif" gives "tif".
                string ext = Path.GetExtension(this.m_filePath);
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
                return Path.GetFileName(this.m_filePath);
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Created"))
            {
                // ToUniversalTime treats the Unspecified send date as local time, so the result
                // shifts by the local offset.
                return this.m_fileDate.Value.ToUniversalTime();
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileSize"))
            {
                return 0;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Modified"))
            {
                return this.m_fileDate.Value.ToUniversalTime();
            }
            else if (this.m_faxProperties.Keys.Contains(i_itemPropertyName))
            {
                return this.m_faxProperties[i_itemPropertyName];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get item.
        /// </summary>
        /// <param name="i_requestingProperties">Item properties.</param>
        /// <param name="i_itemPropertyDefinition">Item property definition.</param>
        /// <param name="i_silent">Flag to use no exception.</param>
        /// <returns>Item.</returns>
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // Get item instance.
            var item = new CDtFaxItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.m_filePath)));

            // Set basic pronerty.
            var fileLeafName = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileLeafName").CloneExceptValue();
            // Leaf name, name and extension use the same rules as GetValue, so both paths agree.
            fileLeafName.Value = Path.GetFileName(this.m_filePath);
            item.BasicProperties.Add(fileLeafName);
            var name = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Name").CloneExceptValue();
            string fileName = Path.GetFileName(this.m_filePath);
            if (fileName.Contains("."))
            {
                name.Value = fileName.Substring(0, fileName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                name.Value = fileName;
            }

            item.BasicProperties.Add(name);
            var fileExtension = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileExtension").CloneExceptValue();
            string ext = Path.GetExtension(this.m_filePath);
            if (ext.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                fileExtension.Value = ext.Substring(1);
            }
            else
            {
                fileExtension.Value = ext;
            }

            item.BasicProperties.Add(fileExtension);
            var encodedAbsLocation = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.EncodedAbsLocation").CloneExceptValue();
            encodedAbsLocation.Value = this.m_filePath;
            item.BasicProperties.Add(encodedAbsLocation);
            var location = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Location").CloneExceptValue();
            // Location goes through the same conversion as the item's constructor argument.
            location.Value = CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.m_filePath));
            item.BasicProperties.Add(location);
            item.FileType = DtItemType.FILE;
            var created = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Created").CloneExceptValue();
            // Created and Modified are both the send date at midnight, converted from local time.
            created.Value = this.m_fileDate.Value.ToUniversalTime();
            item.BasicProperties.Add(created);
            var modified = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Modified").CloneExceptValue();
            modified.Value = this.m_fileDate.Value.ToUniversalTime();
            item.BasicProperties.Add(modified);
            var fileSize = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileSize").CloneExceptValue();
            // Size is always 0 because no file is read.
            fileSize.Value = 0;
            item.BasicProperties.Add(fileSize);
            var id = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Id").CloneExceptValue();
            // The Id is the hash of the location string. Equal locations get equal Ids within a
            // process, but distinct locations can collide.
            id.Value = item.Location.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture);
            item.BasicProperties.Add(id);

            // Set other properties.
            this.SetExtendProperties(item, i_requestingProperties);
            // Both base-class steps run before the check below. Failures they record end up in
            // RaisedException.
            this.SetFaxItemProperties(item, i_itemPropertyDefinition);

            // Raise exception.
            if (this.RaisedException != null && !i_silent)
            {
                // The item is fully built before this throw. With i_silent true it is returned
                // even when an exception was recorded.
                throw this.RaisedException;
            }

            return item;
        }

        /// <summary>
        /// Has extra format information.
        /// </summary>
        /// <returns>Format information has true.</returns>
        public override bool HasIwzFile()
        {
            // A database row has no extra format file.
            return false;
        }

        /// <summary>
        /// Determine extention property.
        /// </summary>
        /// <param name="i_property">Property.</param>
        /// <returns>True means not setting target.</returns>
        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            // Boolean extension properties are always skipped here; other types fall back to the
            // base rule.
            if (i_property.TextType == DtTextType.Boolean)
            {
                return true;
            }

            return base.isSkippedExtensionProperty(i_property);
        }

        /// <summary>
        /// Clean up application resources.
        /// </summary>
        internal void Clear()
        {
            // Only the dictionary is emptied. Afterwards the path and date still answer basic
            // names, but fax property names return null.
            if (this.m_faxProperties != null)
            {
                this.m_faxProperties.Clear();
            }
        }
    }
}
