#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;

#endregion

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// This is the class that holds Cabinet Item Data values for a given Cabinet Item. This base class contains all Common properties across DMS Items. /n
    /// This class is an abstract data item class.
    /// </summary>
    abstract class CDtAbstractItemData
    {
        /// <summary>
        /// This is an internal instance of an Logger.
        /// </summary>
        protected static Selnevel.iW.Common.Library.Log.CIwLogger s_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        /// <summary>
        /// Indicates whether an abnormal case is occurred while creating an item.
        /// </summary>
        public System.Exception RaisedException { get; set; }
        #region public Method

    /// <summary>
    /// This is a convenience method that calls GetValue with an CDtItemProperty object
    /// </summary>
    /// <param name="i_itemProperty">Item Property</param>
    /// <returns></returns>
        public object GetValue(CDtItemProperty i_itemProperty)
        {
            return GetValue(i_itemProperty.Item, i_itemProperty.Format);
        }

        /// <summary>
        /// This is a convenience method that calls GetValue with a null type.
        /// </summary>
        /// <param name="i_itemPropertyName"></param>
        /// <returns></returns>
        public object GetValue(string i_itemPropertyName)
        {
          return GetValue(i_itemPropertyName, null);
        }

        /// <summary>
        /// This method returns the value of a property on this item given its name.
        /// </summary>
        /// <param name="i_itemPropertyName">Item property name.</param>
        /// <param name="i_type">Item type.</param>
        /// <returns></returns>
        public abstract object GetValue(string i_itemPropertyName, Type i_type);

        /// <summary>
        /// This method creates a CDtItem.
        /// </summary>
        /// <param name="i_requestingProperties">Requesting properties</param>
        /// <param name="i_itemPropertyDefinition">Item property definition</param>
        /// <param name="silent">Indicates whether to raise an exception if an abormal case is occured</param>
        /// <returns></returns>
        public abstract CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool silent);

        /// <summary>
        /// Checks if the CDcItem has Iwz File.
        /// </summary>
        /// <returns></returns>
        public abstract bool HasIwzFile();
        #endregion

        #region protected Method

        /// <summary>
        /// Sets additional properties.
        /// </summary>
        /// <param name="i_item">Item</param>
        /// <param name="i_requestingProperties">Requesting Properties</param>
        protected void SetExtendProperties(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties)
        {
            // The list is cleared first, so repeated calls don't accumulate entries. A null or
            // empty request leaves the item with no extend properties.
            i_item.ExtendProperties.Clear();

            if (i_requestingProperties == null || i_requestingProperties.Count == 0)
            {
                return;
            }

            for (int iCount = 0; iCount < i_requestingProperties.Count; iCount++)
            {
                CDtItemProperty prop = i_requestingProperties[iCount];
                // Only properties of Unknown type are treated as extensions. Every other type is
                // left to the basic property handling.
                if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                {
                    // The request's own property object is never given a value; a copy is valued
                    // from this item and stored instead.
                    CDtItemProperty newProperty = prop.CloneExceptValue();
                    newProperty.Value = this.GetValue(prop);

                    if (this.isSkippedExtensionProperty(newProperty) == false)
                    {
                        i_item.ExtendProperties.Add(newProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether ignores current item.
        /// </summary>
        /// <param name="i_property">Property</param>
        /// <returns>bool</returns>
        protected virtual bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            return false;
        }
        #endregion

        #region private Method

        /// <summary>
        /// Sets item properties.
        /// </summary>
        /// <param name="i_basicList">List of basic item properties</param>
        /// <param name="i_itemPropertyDefinition">Item property definition</param>
        /// <param name="i_propertyName">Property name</param>
        private void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, string i_propertyName)
        {
            SetBasicData(i_basicList, i_itemPropertyDefinition, i_propertyName, i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName).Format);
        }

        /// <summary>
        /// Sets item properties.
        /// </summary>
        /// <param name="i_basicList">List of basic item properties</param>
        /// <param name="i_itemPropertyDefinition">Item property definition</param>
        /// <param name="i_propertyName">Property name</param>
        /// <param name="i_type">Data type</param>
        private void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, string i_propertyName, Type i_type)
        {
            SetBasicData(i_basicList, i_itemPropertyDefinition, i_propertyName, GetValue(i_propertyName, i_type));
        }

        /// <summary>
        /// Sets item properties.
        /// </summary>
        /// <param name="i_basicList">List of basic item properties</param>
        /// <param name="i_itemPropertyDefinition">Item property definition</param>
        /// <param name="i_propertyName">Property name</param>
        /// <param name="i_value">Value</param>
        private static void SetBasicData(Dictionary<string, CDtItemProperty> i_basicList, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, string i_propertyName, object i_value)
        {
            CDtItemProperty itemPropery;
            if (!i_basicList.ContainsKey(i_propertyName))
            {
                itemPropery = i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName).CloneExceptValue();
                // The entry is keyed by the clone's Item name, while the check above uses
                // i_propertyName. The two must be equal, or a second call for the same name would
                // try to add a duplicate key and throw.
                i_basicList.Add(itemPropery.Item, itemPropery);
            }
            else
            {
                itemPropery = i_basicList[i_propertyName];
            }

            // A null or DBNull value leaves the property as it was. That is either the value
            // already in the item's basic list or the empty clone, so a missing column never
            // overwrites an existing value.
            if(!(i_value is DBNull) && i_value != null)
                itemPropery.Value = i_value;
        }

        /// <summary>
        /// Gets Folder item data.
        /// </summary>
        /// <param name="i_requestingProperties">Requesting properties</param>
        /// <param name="i_itemPropertyDefinition">Item property definition</param>
        /// <param name="i_silent">Indicates whether to raise an exception if an abormal case is occured.</param>
        /// <returns>CDtFolderItem</returns>
        protected CDtFolderItem GetFolderItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // EncodedAbsLocation must have a value here, since ToString is called on it directly.
            CDtFolderItem returnVal = new CDtFolderItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));

            IList<CDtItemProperty> basicProperties = returnVal.BasicProperties;

            Dictionary<string, CDtItemProperty> basicList = new Dictionary<string, CDtItemProperty>(basicProperties.Count);
            try
            {
                foreach (CDtItemProperty property in basicProperties)
                {
                    // The item's basic properties must have distinct Item names, or Add throws
                    // ArgumentException.
                    basicList.Add(property.Item, property);
                }

                this.SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.FileLeafName");
                this.SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Name");
                // The cast makes the call bind to the Type overload, so the value is read from
                // this item with no type. Without it, null could be taken as the value to store.
                this.SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.FileExtension", (Type)null);
                this.SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.EncodedAbsLocation", typeof(string));
                SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Location", CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.GetValue("Selnevel.elroVo.EncodedAbsLocation").ToString())));

                returnVal.FileType = DtItemType.FOLDER;

                this.SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Created");
                this.SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Modified");
                // The Id is the hash of the folder's location string, in invariant culture. Two
                // folders with the same location always get the same Id.
                SetBasicData(basicList, i_itemPropertyDefinition, "Selnevel.elroVo.Id", returnVal.Location.GetHashCode().ToString(CultureInfo.InvariantCulture));

                // The basic list is rebuilt from the dictionary, so each property name appears in
                // it once.
                returnVal.BasicProperties.Clear();
                    
                foreach (CDtItemProperty property in basicList.Values)
                {
                    returnVal.BasicProperties.Add(property);
                }
            }
            finally
            {
                // Clearing only empties the dictionary. The property objects stay in
                // returnVal.BasicProperties.
                basicList.Clear();
            }            

            //  FolderのExtend Property
            SetExtendProperties(returnVal, i_requestingProperties);

            // The exception is thrown only after the folder item is fully built. In silent mode
            // the caller gets the item, and the failure stays in RaisedException.
            if (this.RaisedException != null && !i_silent)
            {
                throw this.RaisedException;
            }

            return returnVal;
        }

        /// <summary>
        /// Sets Fax property.
        /// </summary>
        /// <param name="io_item">Item to set value</param>
        /// <param name="i_itemPropertyDefinition">Item property definition</param>
        protected void SetFaxItemProperties(CDtFaxItem io_item, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            if (io_item == null)
            {
                return;
            }

            //  Fax属性のセット
            string[] basicCount = { "Selnevel.elroVo.FaxDocumentName", "Selnevel.elroVo.FaxUserName", "Selnevel.elroVo.FaxPrinterName", "Selnevel.elroVo.FaxCoverSheetCount", "Selnevel.elroVo.FaxDataCount",
                                     "Selnevel.elroVo.FaxSendTime", "Selnevel.elroVo.FaxMachineName", "Selnevel.elroVo.FaxSendSettingsLineName", "Selnevel.elroVo.FaxRecipientProtocol", "Selnevel.elroVo.FaxRecipientName",
                                     "Selnevel.elroVo.FaxRecipientNumber", "Selnevel.elroVo.FaxRecipientCompany", "Selnevel.elroVo.FaxRecipientDepartment", "Selnevel.elroVo.FaxImageSize", "Selnevel.elroVo.FaxStatus",
                                     "Selnevel.elroVo.FaxRecipientCount", "Selnevel.elroVo.FaxCompletionTime", "Selnevel.elroVo.FaxSendCount", "Selnevel.elroVo.FaxCompletedPages" };

            // The properties are appended without clearing, so calling this twice on one item adds
            // each fax property twice.
            foreach (string strCnt in basicCount)
            {
                CDtItemProperty itemProperty = i_itemPropertyDefinition.GetBasicItemProperty(strCnt).CloneExceptValue();
                itemProperty.Value = this.GetValue(itemProperty);
                io_item.BasicProperties.Add(itemProperty);
            }

            // The index from the record is set first. A FaxRecipientCoverSheetIndexList extend
            // property handled in the loop below overrides it.
            object obj = this.GetValue("Selnevel.elroVo.FaxCoverSheetIndex", typeof(long));
            if (obj != null)
            {
                io_item.CoverSheetIndex = Convert.ToInt32(obj, CultureInfo.InvariantCulture);
            }

            // Recipient details come from the extend properties, so SetExtendProperties must have
            // run on io_item before this call. A bad value in one property is logged and the rest
            // are still applied.
            foreach (CDtItemProperty property in io_item.ExtendProperties)
            {
                try
                {
                    setRecipientProperties(io_item, property);
                }
                catch (FormatException e)
                {
                    s_logger.LogErrorException(e);
                }
                catch (InvalidCastException e2)
                {
                    s_logger.LogErrorException(e2);
                }
                catch (OverflowException e3)
                {
                    s_logger.LogErrorException(e3);
                }
            }

        }

        /// <summary>
        /// Sets Fax recipient properties.
        /// </summary>
        /// <param name="io_item">CDtFaxItem</param>
        /// <param name="i_property">CDtItemProperty</param>
        private static void setRecipientProperties(CDtFaxItem io_item, CDtItemProperty i_property)
        {
            //  Recipientリストの最初のものを設定
            if (i_property.Item == "Selnevel.elroVo.FaxRecipientNameList")
            {
                IList<string> recipientNames = i_property.Value as IList<string>;
                if (recipientNames != null && recipientNames.Count > 0)
                {
                    // Only the first recipient's name is kept on the item.
                    io_item.RecipientName = recipientNames[0];
                }
            }
            else if (i_property.Item == "Selnevel.elroVo.FaxRecipientNumberList")
            {
                IList<string> recipientNumbers = i_property.Value as IList<string>;
                if (recipientNumbers != null && recipientNumbers.Count > 0)
                {
                    io_item.RecipientNumber = recipientNumbers[0];
                    // The recipient count comes from the number list, not the name list.
                    io_item.RecipientCount = recipientNumbers.Count;
                }
                else
                {
                    // A missing or empty number list still counts as one recipient and leaves
                    // RecipientNumber unchanged.
                    io_item.RecipientCount = 1;
                }
            }
            else if (i_property.Item == "Selnevel.elroVo.FaxImageSizeList")
            {
                IList<long> imageSizes = i_property.Value as IList<long>;
                if (imageSizes != null)
                {
                    // The paper size uses io_item.CoverSheetCount, so that count must already be
                    // set on the item.
                    io_item.PaperSize = CDtCommonFunctions.ConvertToPaperSize(imageSizes, io_item.CoverSheetCount);
                }
            }
            else if (i_property.Item == "Selnevel.elroVo.FaxRecipientCoverSheetIndexList")
            {
                IList<long> imageSizes = i_property.Value as IList<long>;
                if (imageSizes != null && imageSizes.Count > 0)
                {
                    // The last index in the list wins, for example 2 from the list {0, 2}.
                    io_item.CoverSheetIndex = Convert.ToInt32(imageSizes[imageSizes.Count - 1], CultureInfo.InvariantCulture);
                }
            }
        }
        #endregion
    }
}
