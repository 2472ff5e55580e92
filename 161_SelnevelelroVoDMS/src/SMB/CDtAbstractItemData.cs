using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Abstract class which treats information about each item.
    /// </summary>
    abstract class CDtAbstractItemData
    {
        /// <summary>Logger.</summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("tocolHandlerSMB");

        #region methods

        /// <summary>
        ///This Method returns the associated value of itemProperty for the getting item
        /// DMS3-3 From the viewpoint of FDR processing, as [Selnevel.elroVo.FileLeafName] is carried out by priority operational specifications, and is acquired, the priority operational specifications of other item properties are also carried out.
        /// </summary>
        /// <param name="i_itemPropertyName">item property name</param>
        /// <param name="i_type">case type : NULL - as it is,  else - Relocating to the tag</param>
        /// <returns>Associated value of item property for the getting item </returns>
        public abstract object GetValue(String i_itemPropertyName, Type i_type);

        /// <summary>Gets the item.</summary>
        /// <param name="i_requestingProperties">Item property list.</param>
        /// <param name="i_itemPropertyDefinition">The itemPropertyDefinition instance.</param>
        /// <param name="silent">Whether silent mode when an error raising.</param>
        /// <returns>Item.</returns>
        public abstract CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool silent);

        /// <summary>Gets a value for the item property.</summary>
        /// <param name="i_itemProperty">Item property.</param>
        /// <returns>Value of item property.</returns>
        public object GetValue(CDtItemProperty i_itemProperty)
        {
            // The property's Item is used as the name and its Format as the type, so the type
            // asked for follows the property definition.
            return GetValue(i_itemProperty.Item, i_itemProperty.Format);
        }

        /// <summary>Gets a value for the item property.</summary>
        /// <param name="i_itemPropertyName">Item property name.</param>
        /// <returns>Value of item property.</returns>
        public object GetValue(String i_itemPropertyName)
        {
            // A null type asks for the value as it is, per the contract of the abstract overload.
            return GetValue(i_itemPropertyName, null);
        }

        #endregion

        #region properties

        /// <summary>Gets the exception that is thrown right before finishing getting information, if there are wrong.</summary>
        public System.Exception RaisedException { get; protected set; }

        #endregion

        #region functions

        /// <summary>
        /// This method configures all setting-values to ExtendProperties based on setting value of i_itemProperties.
        /// </summary>
        /// <param name="i_item">Item.</param>
        /// <param name="i_requestingProperties">Item property list.</param>
        protected void SetExtendProperties(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties)
        {
            // Cleared first, so repeated calls never pile up entries, and a null or empty request
            // leaves the item with no extension properties.
            i_item.ExtendProperties.Clear();
            if (i_requestingProperties != null && i_requestingProperties.Count > 0)
            {
                for (int i = 0; i < i_requestingProperties.Count; i++)
                {
                    CDtItemProperty property = i_requestingProperties[i];
                    // Only extension properties are copied here; basic properties are filled
                    // separately.
                    if (property.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                    {
                        // Cloned without its value, so the requested property is not changed and
                        // each item gets its own copy.
                        CDtItemProperty newProperty = property.CloneExceptValue();
                        newProperty.Value = GetValue(property);
                        // Subclasses may filter here; by default every requested extension
                        // property is kept, even one whose value is null.
                        if (!isSkippedExtensionProperty(newProperty))
                        {
                            i_item.ExtendProperties.Add(newProperty);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Method to tell if a property is skipped from the item extension properties
        /// </summary>
        protected virtual bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            return false;
        }

        /// <summary>
        /// Method to set basic attribute value in an item.
        /// </summary>
        /// <param name="i_basicList"></param>
        /// <param name="i_itemPropertyDefinition"></param>
        /// <param name="i_propertyName"></param>
        private void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
            string i_propertyName)
        {
            // The type passed on is the Format from the property definition, not a type chosen by
            // the caller.
            SetBasicData(i_basicList, i_itemPropertyDefinition, i_propertyName,
                i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName).Format);
        }
        /// <summary>
        /// Method to set basic attribute value in an item.
        /// </summary>
        /// <param name="i_basicList"></param>
        /// <param name="i_itemPropertyDefinition"></param>
        /// <param name="i_propertyName"></param>
        /// <param name="i_type"></param>
        private void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
            string i_propertyName, Type i_type)
        {
            // The value is read through the subclass's GetValue, so a name it does not handle
            // yields null.
            SetBasicData(i_basicList, i_itemPropertyDefinition, i_propertyName,
                GetValue(i_propertyName, i_type));
        }

        /// <summary>
        /// Method to set basic attribute value in an item.
        /// </summary>
        /// <param name="i_basicList"></param>
        /// <param name="i_itemPropertyDefinition"></param>
        /// <param name="i_propertyName"></param>
        /// <param name="i_value"></param>
        private static void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
            string i_propertyName, object i_value)
        {
            CDtItemProperty basicProperty;

            // A missing entry is cloned from the definition and keyed by the clone's Item, which
            // is expected to equal i_propertyName for later lookups.
            if (!i_basicList.ContainsKey(i_propertyName))
            {
                basicProperty = i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName).CloneExceptValue();
                i_basicList.Add(basicProperty.Item, basicProperty);
            }
            else
            {
                basicProperty = i_basicList[i_propertyName];
            }

            // Null and DBNull mean no value: an existing property keeps its current value and a
            // newly added one stays without a value.
            if ((!(i_value is System.DBNull)) && (i_value != null))
            {
                basicProperty.Value = i_value;
            }
        }

        /// <summary>GetFileItem.</summary>
        /// <param name="i_requestingProperties">Item property list.</param>
        /// <param name="i_itemPropertyDefinition">The itemPropertyDefinition instance.</param>
        /// <param name="i_silent">Whether silent mode when an error raising.</param>
        /// <returns>CDtFileItem instance.</returns>
        protected CDtFileItem GetFileItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // The requested properties are only logged, at level 4; this method sets no extension
            // properties.
            s_logger.LogComment(4, "SMB library doesn't use arguments:{0}.", 
                i_requestingProperties == null ? "i_requestingProperties" : i_requestingProperties.ToString());

            // GetValue must return non-null for EncodedAbsLocation, or ToString throws here and
            // again when Location is set.
            CDtFileItem newFile = new CDtFileItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));


            //This trick is to make it so that any undefined attribute can be null
            //when the search engine does NOT provde the a sorce info for a property
            ///It can be done by creating with a default value like ELROVO does, but the side effect would be 
            ///:doing mass work that ELROVO does while it has own would be wasting system resource
            IList<CDtItemProperty> basicProperties = newFile.BasicProperties;
            // Seeded with the properties the constructor created, keyed by Item; two with the same
            // Item would make Add throw.
            Dictionary<string,CDtItemProperty> basicList=new Dictionary<string,CDtItemProperty>( basicProperties.Count);
            foreach (CDtItemProperty basic in basicProperties )
            {
                basicList.Add(basic.Item, basic);
            }


            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.FileLeafName", typeof(string));
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Name", typeof(string));
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.FileExtension", typeof(string));
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.EncodedAbsLocation", typeof(string));
            // The cast to object selects the overload that stores a ready value, rather than the
            // one that takes a Type.
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Location", (object)CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));
            newFile.FileType = DtItemType.FILE;
            // No type is given, so the Format from the definition decides what GetValue is asked
            // for.
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Created");
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Modified");
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.FileSize");
            // The id is the string hash of the location, so equal locations give equal ids, but
            // different locations can collide and the value is not guaranteed to stay the same
            // across runtimes.
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Id", (object)newFile.Location.GetHashCode().ToString( System.Globalization.CultureInfo.InvariantCulture));

            // The list is rebuilt from the dictionary so that entries added above are included and
            // none appear twice.
            newFile.BasicProperties.Clear();
            foreach (CDtItemProperty property in basicList.Values)
            {
                newFile.BasicProperties.Add(property);
            }

            // The checks come after the item is filled, so silent mode still returns a populated
            // item; throwing the stored exception replaces its stack trace.
            if (this.RaisedException != null)
            {
                if (!i_silent)
                {
                    throw RaisedException;
                }
            }
            return newFile;
        }

        /// <summary>GetFolderItem.</summary>
        /// <param name="i_requestingProperties">Item property list.</param>
        /// <param name="i_itemPropertyDefinition">The itemPropertyDefinition instance.</param>
        /// <param name="i_silent">Whether silent mode when an error raising.</param>
        /// <returns>CDtFolderItem instance.</returns>
        protected CDtFolderItem GetFolderItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            s_logger.LogComment(4, "SMB library doesn't use arguments:{0}.",
                i_requestingProperties == null ? "i_requestingProperties" : i_requestingProperties.ToString());
            CDtFolderItem newFolder = new CDtFolderItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));
 
            //This trick is to make it so that any undefined attribute can be null
            //when the search engine does NOT provde the a sorce info for a property
            ///It can be done by creating with a default value like ELROVO does, but the side effect would be 
            ///:doing mass work that ELROVO does while it has own would be wasting system resource
            IList<CDtItemProperty> basicProperties = newFolder.BasicProperties;
            Dictionary<string, CDtItemProperty> basicList = new Dictionary<string, CDtItemProperty>(basicProperties.Count);
            foreach (CDtItemProperty basic in basicProperties)
            {
                basicList.Add(basic.Item, basic);
            }


            // Unlike files, folder names and leaf names use the definition's Format instead of
            // string.
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.FileLeafName");
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Name");
            // A bare null would be ambiguous between the Type and object overloads; the cast picks
            // the Type overload, which asks for the value as it is.
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.FileExtension", (Type)null);
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.EncodedAbsLocation", typeof(string));
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Location", (object)CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));
            newFolder.FileType = DtItemType.FOLDER;
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Created");
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Modified");
            // No FileSize entry is set for folders; the id follows the same location-hash rule as
            // for files.
            SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Id", (object)newFolder.Location.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture));
            newFolder.BasicProperties.Clear();
            foreach (CDtItemProperty property in basicList.Values)
            {
                newFolder.BasicProperties.Add(property);
            }

            if (this.RaisedException != null)
            {
                if (!i_silent)
                {
                    throw RaisedException;
                }
            }
            return newFolder;
        }

        #endregion
    }
}
