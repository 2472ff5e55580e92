using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Selnevel.elroVo.Common.Data;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local
{
    using Exception = System.Exception;
    /// <summary>
    /// Item generation element.
    /// Abstract class to generate an item to be stored in FileSystemData.
    /// </summary>
    internal abstract class CDtAbstractItemData
    {
        #region Properties
        /// <summary>
        /// Set while values are gathered. GetFileItem and GetFolderItem throw it only after the
        /// item is fully built, and only when not silent.
        /// </summary>
        public Exception RaisedException { get; set; }

        /// <summary>Value acquisition</summary>
        /// <param name="i_itemProperty">Item property</param>
        /// <returns>Value acquired</returns>
        public object GetValue(CDtItemProperty i_itemProperty)
        {
            // ValueType not used here.
            return this.GetValue(i_itemProperty.Item, i_itemProperty.Format);
        }

        /// <summary>Value acquisition</summary>
        /// <param name="i_itemPropertyName">Item property name</param>
        /// <returns>Value acquired</returns>
        public object GetValue(string i_itemPropertyName)
        {
            return GetValue(i_itemPropertyName, null);
        }

        protected static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        #endregion

        /// <summary>Value acquisition</summary>
        /// <param name="i_itemPropertyName">Item property name</param>
        /// <param name="i_type">Cast format specification</param>
        /// <returns>Value acquired</returns>
        public abstract object GetValue(string i_itemPropertyName, Type i_type);

        public abstract CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool silent);

        /// <summary>
        /// Set of extension properties (the value acquision is delayed)
        /// </summary>
        protected void SetExtendProperties(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties)
        {
            // Cleared first so that repeated calls replace the extended properties instead of
            // appending to them.
            i_item.ExtendProperties.Clear();

            if (i_requestingProperties != null && i_requestingProperties.Count != 0)
            {
                for (int i = 0; i < i_requestingProperties.Count; i++)
                {
                    CDtItemProperty item = i_requestingProperties[i];

                    // Only extension properties are filled here; basic properties in the request
                    // are ignored.
                    if (item.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                    {
                        // The requested property is cloned without its value, so the caller's list
                        // is never modified.
                        CDtItemProperty extPro = item.CloneExceptValue();
                        extPro.Value = this.GetValue(item);

                        if (false == this.isSkippedExtensionProperty(extPro))
                        {
                            i_item.ExtendProperties.Add(extPro);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses override this to leave out extension properties; the base class keeps all of
        /// them.
        /// </summary>
        protected virtual Boolean isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            return false;
        }

        private void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, string i_propertyName)
        {
            // In the case of non-extended property, Get value by property format.
            // Because I call table definition convert, so processing time becomes long.
            this.SetBasicData(i_basicList, i_itemPropertyDefinition, i_propertyName, i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName).Format);
        }

        private void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, string i_propertyName, Type i_type)
        {
            SetBasicData(i_basicList, i_itemPropertyDefinition, i_propertyName, GetValue(i_propertyName, i_type));
        }

        private static void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, string i_propertyName, object i_value)
        {
            try
            {
                CDtItemProperty tmp;
                // Reuses the item's own basic property if it is already present; otherwise a
                // value-less copy from the definition is added under its Item name.
                if (!i_basicList.ContainsKey(i_propertyName))
                {
                    tmp = i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName).CloneExceptValue();
                    i_basicList.Add(tmp.Item, tmp);
                }
                else
                {
                    tmp = i_basicList[i_propertyName];
                }
                // A null or DBNull value leaves the existing or default value in place.
                if (!(i_value is DBNull) && i_value != null) // In case of DB NULL, just keep it
                {
                    tmp.Value = i_value;
                }
            }
            catch (NullReferenceException)
            {
                string Detail = "";
                if (i_basicList == null)
                {
                    Detail = "i_basicList is null, ";
                }
                else
                {
                    Detail = "i_basicList is not null, ";
                }

                if (i_itemPropertyDefinition == null)
                {
                    Detail += "i_itemPropertyDefinition is null, ";
                }
                else if (i_itemPropertyDefinition.BasicProperties == null)
                {
                    Detail += "BasicProperties is null, ";

                }

                if (i_itemPropertyDefinition != null)
                {
                    if (i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName) == null)
                    {
                        Detail += "GetBasicItemProperty(i_propertyName) is null, ";
                    }
                    else
                    {
                        Detail += "GetBasicItemProperty(i_propertyName) is not null, ";
                    }
                }

                Detail += "i_propertyName=[" + i_propertyName + "], ";
                Detail += "i_value=[" + i_value + "] ";

                s_logger.LogError("SetBasicDataNG:{0}", new object[] { Detail });

                throw;
            }
        }

        // -------------------------------------------------------------------------
        // During operation of the common process for File object delayed reading (Get) Mainframe
        // In consideration contained the same process in the non-delayed file object,
        // It was not removed in order to avoid bugs on that basis.
        // -------------------------------------------------------------------------
        /// <summary>
        /// Drawer item structure is the subclass (file item) structure.
        /// </summary>
        protected CDtFileItem GetFileItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // When the Selnevel.elroVo.EncodedAbsLocation decoded file path can not be accessed, you throw an appropriate exception.
            // BasicProperties need basic property of CDtItem, so acquire it.

            // This is used in order to stuff the drawer item's basic properties and Location.
            CDtFileItem item = new CDtFileItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));

            // Dictionary searchable creation
            var lst = item.BasicProperties;
            // Seeded from the item's own basic properties. Duplicate Item names there would make
            // Add throw.
            var dic = new Dictionary<string, CDtItemProperty>(lst.Count);
            foreach (var o in lst)
            {
                dic.Add(o.Item, o);
            }

            // Property generation
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.FileLeafName", typeof(string));
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Name", typeof(string));

            // If the item is in the file system, the type of file real, and the file extension
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.FileExtension", typeof(string));

            // The decryption process performed from EncodedAbsLocation
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.EncodedAbsLocation", typeof(string));

            // Location is derived from EncodedAbsLocation in the same way as the constructor
            // argument, so the two always agree.
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Location", CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));


            // File type. IsFile does not delay the rating, and the real property to continue to keep in the last
            item.FileType = DtItemType.FILE; 
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Created");
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Modified");
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.FileSize");

            // The ID at this FS is a hash code of the Location to the ID that is made from the URL in the API section.
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Id", item.Location.GetHashCode().ToString(CultureInfo.InvariantCulture));

            // Default property value definition
            item.BasicProperties.Clear();
            foreach (var o in dic.Values)
            {
                item.BasicProperties.Add(o);
            }

            // Set the extended property
            SetExtendProperties(item, i_requestingProperties);

            // If an unexpected error occurs, an exception causes.
            if (this.RaisedException != null && !i_silent)
            {
                // An item built in silent mode is returned even if value acquisition failed, with
                // whatever values were set.
                throw this.RaisedException;
            }

            return item;
        }
       
        /// <summary>
        /// Drawer item structure is the subclass (folder item) structure
        /// </summary>
        protected CDtFolderItem GetFolderItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // When the Selnevel.elroVo.EncodedAbsLocation decoded file path can not be accessed, you throw an appropriate exception.
            // BasicProperties need basic property of CDtItem, so acquire it.

            // This is used in order to stuff the drawer item's basic properties and IsFile&Location.
            CDtFolderItem item = new CDtFolderItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));

            // Dictionary searchable creation
            var lst = item.BasicProperties;
            var dic = new Dictionary<string, CDtItemProperty>(lst.Count);
            foreach (var o in lst)
            {
                dic.Add(o.Item, o);
            }

            // Property generation
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.FileLeafName");
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Name");

            // If the item is in the file system, the type of file real, and the file extension
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.FileExtension", (Type)null);

            // The decryption process performed from EncodedAbsLocation
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.EncodedAbsLocation", typeof(string));
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Location", CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));


            // File type. IsFile does not delay the rating, and the real property to continue to keep in the last
            item.FileType = DtItemType.FOLDER; 
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Created");
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Modified");

            // The ID at this FS is a hash code of the URL that is made from the URL in the API section.
            SetBasicData(dic, i_itemPropertyDefinition, "Selnevel.elroVo.Id", item.Location.GetHashCode().ToString(CultureInfo.InvariantCulture));

            // Default property value definition
            item.BasicProperties.Clear();
            foreach (var o in dic.Values)
            {
                item.BasicProperties.Add(o);
            }

            // Set the extended property
            SetExtendProperties(item, i_requestingProperties);

            // If an unexpected error occurs, an exception causes.
            if (this.RaisedException != null && !i_silent)
            {
                throw this.RaisedException;
            }

            return item;
        }

        /// <summary>
        /// Determining whether the exisitence of Iwz file.
        /// </summary>
        /// <returns></returns>
        public abstract Boolean HasIwzFile();
    }
}
