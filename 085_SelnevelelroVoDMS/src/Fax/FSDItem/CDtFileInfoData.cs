/*
 * Wraps one file on disk for fax listing and lookup. Basic properties such as name, extension,
 * size and dates come from the file's metadata. Every other property is read from companion files
 * whose paths add ".iwf", ".iwfl" or ".iwfu" to the file's full path. Companion paths are probed
 * lazily by the Iwz*File properties and loaded lazily by GetIwz, GetIwzl and GetIwzu, and both are
 * kept once found. Load failures of the handled kinds are stored in RaisedException instead of
 * thrown, and GetItem throws them at the end unless silent. The modified time is the later of the
 * file and its ".iwf" companion.
 */
namespace Selnevel.elroVo.DMS.Fax.FSDItem
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Utility;
    using Selnevel.elroVo.DMS.Utility.IwzToolkit;
    using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

    /// <summary>
    /// File information data
    /// </summary>
    internal class CDtFileInfoData : CDtAbstractFSDItemData
    {
        /// <summary>
        /// File information
        /// </summary>
        private CDtFileInfo m_baseFile;

        /// <summary>
        /// Extra format information file.
        /// </summary>
        private CDtFileInfo m_iwzFile;

        /// <summary>
        /// List extra format file.
        /// </summary>
        private CDtFileInfo m_iwzlFile;

        /// <summary>
        /// Update extra format file.
        /// </summary>
        private CDtFileInfo m_iwzuFile;

        /// <summary>
        /// Extra format access class.
        /// </summary>
        private CDtFaxIwz m_iwz;

        /// <summary>
        /// List extra format access class.
        /// </summary>
        private CDtFaxListIwz m_iwzl;

        /// <summary>
        /// Update extra format access class.
        /// </summary>
        private CDtFaxUpdateIwz m_iwzu;

        /// <summary>
        /// Initialized by File information.
        /// </summary>
        /// <param name="i_info">File information.</param>
        public CDtFileInfoData(CDtFileInfo i_info)
        {
            // This constructor leaves the companion fields null, so each one is probed on disk at
            // first access.
            this.m_baseFile = i_info;
        }

        /// <summary>
        /// Initialized by File information.
        /// </summary>
        /// <param name="i_info">File information.</param>
        /// <param name="i_iwz">iwz file information.</param>
        /// <param name="i_iwzl">iwzl file information.</param>
        /// <param name="i_iwzu">iwzu file information.</param>
        public CDtFileInfoData(CDtFileInfo i_info, CDtFileInfo i_iwz, CDtFileInfo i_iwzl, CDtFileInfo i_iwzu)
            : this(i_info)
        {
            // Companion files passed in skip the existence probe. A null argument still falls back
            // to probing.
            this.m_iwzFile = i_iwz;
            this.m_iwzlFile = i_iwzl;
            this.m_iwzuFile = i_iwzu;
        }

        /// <summary>
        /// Get IwzFile property.
        /// </summary>
        internal CDtFileInfo IwzFile
        {
            get
            {
                // Only a found file is cached. While the companion is absent, each access repeats
                // the File.Exists check, and it finds a file created later.
                if (this.m_iwzFile == null)
                {
                    // Build file path.
                    string file = this.m_baseFile.FullName + ".iwf";
                    // File.Exists returns false rather than throwing when the path is invalid or
                    // cannot be accessed.
                    if (File.Exists(file))
                    {
                        this.m_iwzFile = new CDtFileInfo(file);
                    }
                }

                return this.m_iwzFile;
            }
        }

        /// <summary>
        /// Get IwzlFile property.
        /// </summary>
        internal CDtFileInfo IwzlFile
        {
            get
            {
                if (this.m_iwzlFile == null)
                {
                    // Build file path.
                    string file = this.m_baseFile.FullName + ".iwfl";
                    // The list companion is resolved the same way, with the ".iwfl" suffix.
                    if (File.Exists(file))
                    {
                        this.m_iwzlFile = new CDtFileInfo(file);
                    }
                }

                return this.m_iwzlFile;
            }
        }

        /// <summary>
        /// Get IwzuFile property.
        /// </summary>
        internal CDtFileInfo IwzuFile
        {
            get
            {
                if (this.m_iwzuFile == null)
                {
                    // Build file path.
                    string file = this.m_baseFile.FullName + ".iwfu";
                    // The update companion is resolved the same way, with the ".iwfu" suffix.
                    if (File.Exists(file))
                    {
                        this.m_iwzuFile = new CDtFileInfo(file);
                    }
                }

                return this.m_iwzuFile;
            }
        }

        /// <summary>
        /// Get item property value.
        /// </summary>
        /// <param name="i_itemPropertyName">Item property name.</param>
        /// <param name="i_type">Item property type.</param>
        /// <returns>Item property value.</returns>
        public override object GetValue(string i_itemPropertyName, Type i_type)
        {
            if (i_itemPropertyName.Equals("Selnevel.elroVo.Name"))
            {
                string n = this.m_baseFile.Name;
                if (n.Contains("."))
                {
                    // This cuts at the last dot, so "scan.01.tif" gives "scan.01".
                    return n.Substring(0, n.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    return n;
                }
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.EncodedAbsLocation"))
            {
                return this.m_baseFile.FullName;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileExtension"))
            {
                string ext = this.m_baseFile.Extension;
                if (ext.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    // The leading dot is removed; a file without an extension gives an empty
                    // string.
                    return ext.Substring(1);
                }
                else
                {
                    return ext;
                }
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileLeafName"))
            {
                return this.m_baseFile.Name;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Created"))
            {
                return this.m_baseFile.CreationTime.ToUniversalTime();
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileSize"))
            {
                // The size is the file's length as a long, not the companion's.
                return this.m_baseFile.Length;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Modified"))
            {
                // This may touch the disk to probe for the ".iwf" companion.
                return this.GetModifiedUtc();
            }
            else
            {
                // Other names go to the base class. Depending on the property, it consults the
                // update, list or plain companion and returns null when that file is absent or the
                // property is missing.
                return this.GetIwzValue(i_itemPropertyName, i_type);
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
            CDtFaxItem item = new CDtFaxItem(
                CDtCommonFunctions.ReplaceSlashFromEn(
                    CDtCommonItemOperation.PathFullNameToLocation(
                    this.m_baseFile.FullName)));

            // Set basic pronerty.
            var fileLeafName = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileLeafName").CloneExceptValue();
            // The item gets the same basic values GetValue returns, each set on a fresh clone of
            // its definition.
            fileLeafName.Value = this.m_baseFile.Name;
            item.BasicProperties.Add(fileLeafName);
            CDtItemProperty name = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Name").CloneExceptValue();
            string fileName = this.m_baseFile.Name;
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
            string ext = this.m_baseFile.Extension;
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
            encodedAbsLocation.Value = this.m_baseFile.FullName;
            item.BasicProperties.Add(encodedAbsLocation);
            var location = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Location").CloneExceptValue();
            location.Value = CDtCommonFunctions.ReplaceSlashFromEn(
                CDtCommonItemOperation.PathFullNameToLocation(
                this.m_baseFile.FullName));
            item.BasicProperties.Add(location);
            item.FileType = DtItemType.FILE;
            var created = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Created").CloneExceptValue();
            created.Value = this.m_baseFile.CreationTime.ToUniversalTime();
            item.BasicProperties.Add(created);
            var modified = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Modified").CloneExceptValue();
            // The modified time follows the same later-of-file-and-companion rule as GetValue.
            modified.Value = this.GetModifiedUtc();
            item.BasicProperties.Add(modified);
            var fileSize = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileSize").CloneExceptValue();
            fileSize.Value = this.m_baseFile.Length;
            item.BasicProperties.Add(fileSize);
            var id = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Id").CloneExceptValue();
            // The Id is the hash of the location string. Equal locations get equal Ids within a
            // process, but distinct locations can collide.
            id.Value = item.Location.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture);
            item.BasicProperties.Add(id);

            // Set other properties.
            this.SetExtendProperties(item, i_requestingProperties);
            // These base-class steps may load companion files. Load failures are recorded in
            // RaisedException and checked right after.
            this.SetFaxItemProperties(item, i_itemPropertyDefinition);

            // Raise exception.
            if (this.RaisedException != null && !i_silent)
            {
                // The item is fully built before this throw. With i_silent true it is returned
                // even though an exception was recorded.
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
            // Only the ".iwf" companion counts; list and update companions alone give false.
            // Calling this caches the file once found.
            return this.IwzFile != null;
        }

        /// <summary>
        /// Get extra format information.
        /// </summary>
        /// <returns>Extra format information.</returns>
        protected override CDtFaxIwz GetIwz()
        {
            // The loaded object is kept, so later property reads reuse it without rereading the
            // file.
            if (this.m_iwz == null)
            {
                if (this.IwzFile != null)
                {
                    try
                    {
                        this.m_iwz = new CDtFaxIwz(this.IwzFile.FullName, this.GetType());
                        this.m_iwz.Load();
                    }
                    catch (CDtDMSException ex)
                    {
                        // Only these three exception types are recorded; any other type propagates
                        // to the caller.
                        this.catchException(ex);
                    }
                    catch (IOException ex)
                    {
                        this.catchException(ex);
                    }
                    catch (XmlException ex)
                    {
                        this.catchException(ex);
                    }
                }
            }

            return this.m_iwz;
        }

        /// <summary>
        /// Get extra format information. (List)
        /// </summary>
        /// <returns>Extra format information. (List)</returns>
        protected override CDtFaxListIwz GetIwzl()
        {
            if (this.m_iwzl == null)
            {
                if (this.IwzlFile != null)
                {
                    try
                    {
                        this.m_iwzl = new CDtFaxListIwz(this.IwzlFile.FullName, this.GetType());
                        // List companions load with the same caching and the same recording of
                        // failures.
                        this.m_iwzl.Load();
                    }
                    catch (CDtDMSException ex)
                    {
                        this.catchException(ex);
                    }
                    catch (IOException ex)
                    {
                        this.catchException(ex);
                    }
                    catch (XmlException ex)
                    {
                        this.catchException(ex);
                    }
                }
            }

            return this.m_iwzl;
        }

        /// <summary>
        /// Get extra format information. (Update)
        /// </summary>
        /// <returns>Extra format information. (Update)</returns>
        protected override CDtFaxUpdateIwz GetIwzu()
        {
            if (this.m_iwzu == null)
            {
                if (this.IwzuFile != null)
                {
                    try
                    {
                        this.m_iwzu = new CDtFaxUpdateIwz(this.IwzuFile.FullName, this.GetType());
                        // Update companions load with the same caching and the same recording of
                        // failures.
                        this.m_iwzu.Load();
                    }
                    catch (CDtDMSException ex)
                    {
                        this.catchException(ex);
                    }
                    catch (IOException ex)
                    {
                        this.catchException(ex);
                    }
                    catch (XmlException ex)
                    {
                        this.catchException(ex);
                    }
                }
            }

            return this.m_iwzu;
        }

        /// <summary>
        /// Get Modified date.
        /// </summary>
        /// <returns>Modified.</returns>
        protected override DateTime GetModifiedUtc()
        {
            CDtFileInfo f = this.m_baseFile;
            CDtFileInfo w = this.IwzFile;
            if (w != null)
            {
                // The later local write time wins. For example, a file written at 10:00 with an
                // ".iwf" written at 10:05 reports 10:05, so companion edits count as
                // modifications.
                if (w.LastWriteTime > this.m_baseFile.LastWriteTime)
                {
                    f = w;
                }
            }

            return f.LastWriteTime.ToUniversalTime();
        }

        /// <summary>
        /// Judgment of being an extended property.
        /// </summary>
        /// <param name="i_property">Judgment property.</param>
        /// <returns>Expansion property flg.</returns>
        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            // Only the folder color extension property is skipped for files.
            return i_property.Item == "Selnevel.elroVo.FolderColor";
        }

        /// <summary>
        /// Exception determination process.
        /// </summary>
        /// <param name="ex">exception.</param>
        private void catchException(Exception ex)
        {
            // Each recorded failure replaces the previous one, so only the latest is thrown by
            // GetItem.
            this.RaisedException = ex;
        }
    }
}
