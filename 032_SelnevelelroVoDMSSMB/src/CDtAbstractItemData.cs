using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Base for a file or folder entry found by the search. Derived types supply property values by
    /// name, and this class builds CDtFileItem or CDtFolderItem objects from them.
    /// </summary>
    internal abstract class CDtAbstractItemData
    {
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("tocolHandlerSMB");

        /// <summary>
        /// Get value of each item and type
        /// </summary>
        public abstract object GetValue(string i_itemPropertyName, Type i_type);

        /// <summary>
        /// Get item as CDtItem
        /// </summary>
        public abstract CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool silent);

        /// <summary>
        /// When this is set and the caller is not silent, GetFileItem and GetFolderItem throw it,
        /// but only after the item has been fully built.
        /// </summary>
        public System.Exception RaisedException
        {
            get;
        }

        /// <summary>
        /// Reads the property named by Item, converted to the type given in Format.
        /// </summary>
        public object GetValue(CDtItemProperty i_itemProperty)
        {
            return this.GetValue(i_itemProperty.Item, i_itemProperty.Format);
        }

        /// <summary>
        /// A null type leaves the choice of the value's type to the derived GetValue.
        /// </summary>
        public object GetValue(string i_itemPropertyName)
        {
            return this.GetValue(i_itemPropertyName, null);
        }

        protected void SetExtendProperties(
            CDtItem i_item,
            IList<CDtItemProperty> i_requestingProperties)
        {
            // This is cleared before the empty-request check, so a null or empty request still
            // removes extended properties left from an earlier call.
            i_item.ExtendProperties.Clear();

            // Set to empty when processing the renovated file sharing profile expansion property. iW5-11014
            if (null == i_requestingProperties ||
                0 == i_requestingProperties.Count)
            {
                return;
            }

            for (int iLoop = 0; iLoop < i_requestingProperties.Count; ++iLoop)
            {
                CDtItemProperty requestedProperty = i_requestingProperties[iLoop];

                // Ignore basic property
                if (requestedProperty.ItemProprtyTypeELROVO != DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                {
                    continue;
                }

                // The clone carries the definition without the requested value. The value is read
                // from this entry instead.
                CDtItemProperty addingProperty = requestedProperty.CloneExceptValue();
                // The value is read before the skip check so that a derived class can decide on
                // the value itself.
                addingProperty.Value = this.GetValue(requestedProperty);

                // As a result of adding restriction to JoinCabinetItemOperation due to file size implementation on May 14, 2015, run GC Start
                // At the time of GetItemList, If the total value falls within the maximum capacity limit of the annotation value,
                // adding annotation value from FileMaxSize
                if (this.isSkippedExtensionProperty(addingProperty))
                {
                    continue;
                }
                // As a result of adding restriction to JoinCabinetItemOperation due to file size implementation on May 14, 2015, run GC End

                i_item.ExtendProperties.Add(addingProperty);
            }
        }

        /// <summary>
        /// Hook for derived classes. The base never skips, so every requested extended property is
        /// kept.
        /// </summary>
        protected virtual bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            return false;
        }

        private void SetBasicData(
            Dictionary<string, CDtItemProperty> i_basicList,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
            string i_propertyName)
        {
            // Uses the type in the definition's Format, so the value is converted as the cabinet
            // defines it.
            this.SetBasicData(
                i_basicList, 
                i_itemPropertyDefinition, 
                i_propertyName, 
                i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName).Format);
        }

        private void SetBasicData(
            Dictionary<string, CDtItemProperty> i_basicList,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
            string i_propertyName,
            Type i_type)
        {
            SetBasicData(
                i_basicList,
                i_itemPropertyDefinition,
                i_propertyName,
                this.GetValue(i_propertyName, i_type));
        }

        /// <summary>
        /// Merges one value into the dictionary by property name. The dictionary later replaces the
        /// item's basic properties.
        /// </summary>
        private static void SetBasicData(
            Dictionary<string, CDtItemProperty> i_basicList,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
            string i_propertyName,
            object i_value)
        {
            CDtItemProperty property;
            // An entry that is already present keeps its object. Only a missing name is cloned
            // from the definition and added.
            if (!i_basicList.ContainsKey(i_propertyName))
            {
                // The basic property is copied and hash is added.
                property = i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName).CloneExceptValue();
                i_basicList.Add(property.Item, property);
            }
            else
            {
                property = i_basicList[i_propertyName];
            }

            // Setting the value
            if (!(i_value is DBNull) && i_value != null)
            {
                // Null and DBNull are never written, so the property keeps the value it already
                // had, or stays without a value for a fresh clone.
                property.Value = i_value;
            }
        }

        /// <summary>
        /// Builds the file item from this entry's values. The new item's own basic properties are
        /// the starting point, and each named property overwrites one of them or is added.
        /// </summary>
        protected CDtFileItem GetFileItem(
            IList<CDtItemProperty> i_requestingProperties, 
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, 
            bool i_silent)
        {
            // SMB library doesn't use i_requestingProperties argument.
            s_logger.LogComment(4u, "SMB library doesn't use arguments:{0}.", i_requestingProperties == null ? "i_requestingProperties": i_requestingProperties.ToString());

            // create a file item
            CDtFileItem fileItem = new CDtFileItem(
                CDtCommonFunctions.ReplaceSlashFromEn(
                    CDtCommonItemOperation.PathFullNameToLocation(
                        this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));


            // Save the basic properties to a dictionary
            Dictionary<string, CDtItemProperty> propertyDictionary =
                new Dictionary<string, CDtItemProperty>(fileItem.BasicProperties.Count);
            // Dictionary.Add throws if two basic properties share an Item name, so the item's
            // basic properties must have unique names.
            foreach (CDtItemProperty property in fileItem.BasicProperties)
            {
                propertyDictionary.Add(property.Item, property);
            }

            // Setting each property
            // basic properties of a file (file name, name, file extension)（fileLeafname, name, extension)
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.FileLeafName", typeof(string));
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.Name", typeof(string));
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.FileExtension", typeof(string));

            // Path（encodedabslocation）
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.EncodedAbsLocation", typeof(string));

            // cabinet-path + virtual path（location）
            SetBasicData(
                propertyDictionary,
                i_itemPropertyDefinition,
                "Selnevel.elroVo.Location",
                CDtCommonFunctions.ReplaceSlashFromEn(
                    CDtCommonItemOperation.PathFullNameToLocation(
                        this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));

            // Setting the type (file attribute): file
            fileItem.FileType = DtItemType.FILE;
            
            // date created (created), date of update (modified), size（filesize)
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.Created");
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.Modified");
            // FileSize is set for files only. The Id set next is the hash code of the location
            // string in invariant digits, so equal locations give equal Ids and different
            // locations can share one.
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.FileSize");

            // Settings of ID（ID）
            SetBasicData(
                propertyDictionary,
                i_itemPropertyDefinition,
                "Selnevel.elroVo.Id",
                fileItem.Location.GetHashCode().ToString(CultureInfo.InvariantCulture));

            // The basic attribute information is reconstructed
            fileItem.BasicProperties.Clear();
            foreach (CDtItemProperty property in propertyDictionary.Values)
            {
                fileItem.BasicProperties.Add(property);
            }

            // With i_silent the error is swallowed and the item is returned as built.
            if (this.RaisedException != null && !i_silent)
            {
                throw this.RaisedException;
            }

            return fileItem;
        }

        /// <summary>
        /// Same steps as GetFileItem, for a folder. There is no file size, and FileExtension is
        /// read with no type.
        /// </summary>
        protected CDtFolderItem GetFolderItem(
            IList<CDtItemProperty> i_requestingProperties, 
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, 
            bool i_silent)
        {
            // SMB library doesn't use i_requestingProperties argument.
            s_logger.LogComment(4u, "SMB library doesn't use arguments:{0}.", i_requestingProperties == null ? "i_requestingProperties" : i_requestingProperties.ToString());

            // create a folder item
            CDtFolderItem folderItem = new CDtFolderItem(
                CDtCommonFunctions.ReplaceSlashFromEn(
                    CDtCommonItemOperation.PathFullNameToLocation(
                        this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));

            // Save the basic properties to a dictionary
            Dictionary<string, CDtItemProperty> propertyDictionary =
                new Dictionary<string, CDtItemProperty>(folderItem.BasicProperties.Count);
            foreach (CDtItemProperty property in folderItem.BasicProperties)
            {
                propertyDictionary.Add(property.Item, property);
            }

            // Setting each property
            
            // folder attributes (file name, name)（FileLeafName,name)
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.FileLeafName");
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.Name");
            // No type is passed, so the derived GetValue decides what a folder's extension is.
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.FileExtension", (Type)null);
            
            // Path（EncodedAbsLocation)
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.EncodedAbsLocation", typeof(string));

            // cabinet path + virtual path（location)
            SetBasicData(
                propertyDictionary,
                i_itemPropertyDefinition,
                "Selnevel.elroVo.Location",
                CDtCommonFunctions.ReplaceSlashFromEn(
                    CDtCommonItemOperation.PathFullNameToLocation(
                        this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));

            // Setting the type (file attribute): folder
            folderItem.FileType = DtItemType.FOLDER;
            
            // date created (created), date of update (modified)
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.Created");
            this.SetBasicData(propertyDictionary, i_itemPropertyDefinition, "Selnevel.elroVo.Modified");

            // Settings of ID（ID）
            SetBasicData(
                propertyDictionary,
                i_itemPropertyDefinition,
                "Selnevel.elroVo.Id",
                folderItem.Location.GetHashCode().ToString(CultureInfo.InvariantCulture));

            // The basic attribute information is reconstructed
            folderItem.BasicProperties.Clear();
            foreach (CDtItemProperty property in propertyDictionary.Values)
            {
                folderItem.BasicProperties.Add(property);
            }

            if (this.RaisedException != null && !i_silent)
            {
                throw this.RaisedException;
            }

            return folderItem;
        }
    }
}
