using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

namespace Selnevel.elroVo.DMS.Fax.FSDItem
{
    /// <summary>
    /// Directory information data
    /// </summary>
    internal class CDtDirectoryInfoData : CDtAbstractFSDItemData
    {
        /// <summary>
        /// Directory information
        /// </summary>
        private CDtDirectoryInfo m_baseDirectory;

        /// <summary>
        /// Initialized by directory information.
        /// </summary>
        /// <param name="i_info">Directory information.</param>
        public CDtDirectoryInfoData(CDtDirectoryInfo i_info)
        {
            this.m_baseDirectory = i_info;
        }

        /// <summary>
        /// Get extra format information.
        /// </summary>
        /// <returns>Extra format information.</returns>
        protected override CDtFaxIwz GetIwz()
        {
            // Directory has no extra format file.
            return null;
        }

        /// <summary>
        /// Get extra format information. (List)
        /// </summary>
        /// <returns>Extra format information. (List)</returns>
        protected override CDtFaxListIwz GetIwzl()
        {
            // Directory has no extra format file.
            return null;
        }

        /// <summary>
        /// Get extra format information. (Update)
        /// </summary>
        /// <returns>Extra format information. (Update)</returns>
        protected override CDtFaxUpdateIwz GetIwzu()
        {
            // Directory has no extra format file.
            return null;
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
                // Unlike files, the full name is kept, so a folder "2015.03" keeps its dot.
                return this.m_baseDirectory.Name;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.EncodedAbsLocation"))
            {
                return this.m_baseDirectory.FullName;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileExtension"))
            {
                // Info of directories is always null.
                return null;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileLeafName"))
            {
                return this.m_baseDirectory.Name;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Created"))
            {
                return this.m_baseDirectory.CreationTime.ToUniversalTime();
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileSize"))
            {
                // Info of directories is always null.
                return null;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Modified"))
            {
                return this.GetModifiedUtc();
            }
            else
            {
                // This always yields null for folders, because all three companion getters return
                // null.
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
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // Folder items are built by the shared base routine, not property by property as for
            // files.
            return this.GetFolderItem(i_requestingProperties, i_itemPropertyDefinition, i_silent);
        }

        /// <summary>
        /// Judgment of being an extended property.
        /// </summary>
        /// <param name="i_property">Judgment property.</param>
        /// <returns>Expansion property flg.</returns>
        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            // Title is skipped for folders; every other extension property is set.
            return i_property.Item == "Selnevel.elroVo.Title";
        }

        /// <summary>
        /// Get Modified date.
        /// </summary>
        /// <returns>Modified.</returns>
        protected override DateTime GetModifiedUtc()
        {
            return this.m_baseDirectory.LastWriteTime.ToUniversalTime();
        }
        
        /// <summary>
        /// Has extra format information.
        /// </summary>
        /// <returns>Format information has true.</returns>
        public override bool HasIwzFile()
        {
            // Folders never have a companion file.
            return false;
        }
    }
}
