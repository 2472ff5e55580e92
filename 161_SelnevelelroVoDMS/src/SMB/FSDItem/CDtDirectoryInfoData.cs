using System;
using System.Collections.Generic;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SMB.FSDItem
{
    /// <summary>
    /// Class which treats information about each directory.
    /// </summary>
    class CDtDirectoryInfoData : CDtAbstractFSDItemData
    {
        /// <summary>
        /// Wraps one directory; the item itself is built by the shared GetFolderItem.
        /// </summary>
        CDtDirectoryInfo m_baseDirectory;
        internal CDtDirectoryInfo DirInfo
        {
            get { return m_baseDirectory; }
        }

        public CDtDirectoryInfoData(CDtDirectoryInfo i_info)
        {
            this.m_baseDirectory = i_info;
        }

        /// <summary>
        /// Gets the information about directory.
        /// </summary>
        /// <param name="i_itemPropertyName">item property name</param>
        /// <param name="i_type">case type : NULL - as it is,  else - Relocating to the tag</param>
        /// <returns>Information about directory.</returns>
        public override object GetValue(String i_itemPropertyName, Type i_type)
        {
            if (i_itemPropertyName.Equals("Selnevel.elroVo.Name"))
            {
                // A directory name is never split, so "v1.2" stays "v1.2", and it equals
                // FileLeafName.
                return m_baseDirectory.Name;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.EncodedAbsLocation"))
            {
                return m_baseDirectory.FullName;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileExtension"))
            {
                return null; //all path can't have the extension
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileLeafName"))
            {
                return m_baseDirectory.Name;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Created"))
            {
                // Converted to UTC so that it matches Modified.
                return m_baseDirectory.CreationTime.ToUniversalTime();
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.FileSize"))
            {
                // Folders have no size; a null here would leave the property unset in the shared
                // setter.
                return null;
            }
            else if (i_itemPropertyName.Equals("Selnevel.elroVo.Modified"))
            {
                return this.GetModifiedUtc();
            }
            else
            {
                return null;
            }
        }

        /// <summary>GetItem.</summary>
        /// <param name="i_requestingProperties">requestingProperty</param>
        /// <param name="i_itemPropertyDefinition">The itemPropertyDefinition instance.</param>
        /// <param name="i_silent">Whether silent mode when an error raising.</param>
        /// <returns>Folder item.</returns>
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // The requested properties are only logged there, so folder items get no extension
            // properties from them.
            return GetFolderItem(i_requestingProperties, i_itemPropertyDefinition, i_silent);
        }

        /// <summary>Get the modified(of the timestamp double) date and time of the directory last written(of UTC).</summary>
        /// <returns>The modified date and time of this directory last written(of UTC).</returns>
        protected override DateTime GetModifiedUtc()
        {
            // LastWriteTime is converted to UTC, matching Created.
            return m_baseDirectory.LastWriteTime.ToUniversalTime();
        }
    }
}
