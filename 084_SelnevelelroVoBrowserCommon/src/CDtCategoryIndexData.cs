/*
 * Builds the property lists that a library category index sends when an item is registered or
 * updated, working from the edit values and item properties kept by CDtPropertyPaneData. Both list
 * methods walk PropertyItemList in order and convert each edit value with getConvertValue. They
 * write the converted value into the stored item property only when CheckUpdated with false
 * reports a change. Otherwise they fall back to getDateTimeExtentionValue, which keeps a date
 * property whose value still equals its extension display name. The update list also keeps
 * properties whose earlier value was cleared, which the input list drops.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// This class is property data of each category index data.
    /// </summary>
    public class CDtCategoryIndexData : CDtPropertyPaneData
    {
        /// <summary>
        /// Constractor.
        /// </summary>
        public CDtCategoryIndexData()
        {
        }

        /// <summary>
        /// Gets new property item list for library category index once property item.
        /// </summary>
        /// <returns>New property item list.</returns>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> GetInputPropertiesList()
        {
            // A new list is made on each call, but the item properties added to it are the same
            // instances held in ItemPropertyDataDictionary, so setting Value below also changes
            // the stored data.
            IList<CDtItemProperty> inputProperties = new List<CDtItemProperty>();
            
            foreach(string propertyId in this.PropertyItemList)
            {
                // Null means there is no usable entry: a blank string, a whitespace-only string,
                // or any null result from the converter.
                var value = this.getConvertValue(propertyId);
                if(value != null)
                {
                    // Only a changed value is written back; a non-empty value that has not changed
                    // is still added, with the value it already had.
                    bool? isChange = this.CheckUpdated(propertyId, false);
                    if(isChange.HasValue && isChange.Value == true)
                    {
                        this.ItemPropertyDataDictionary[propertyId].ItemProperty.Value = value;
                    }
                    inputProperties.Add(this.ItemPropertyDataDictionary[propertyId].ItemProperty);
                }
                else
                {
                    // With no entered value, a date property is still sent when its current value
                    // is its extension display name; otherwise the property is left out of the
                    // list.
                    var dateTimeExtentionValue = this.getDateTimeExtentionValue(propertyId);
                    if(dateTimeExtentionValue != null)
                    {
                        inputProperties.Add(dateTimeExtentionValue);
                    }
                }
            }
            
            return inputProperties;
        }

        /// <summary>
        /// Gets new property item list for library category index update property item.
        /// </summary>
        /// <returns>New property item list.</returns>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> GetUpdatePropertiesList()
        {
            IList<CDtItemProperty> propertyList = new List<CDtItemProperty>();

            foreach(string propertyId in this.PropertyItemList)
            {
                // A property counts as changed when CheckUpdated with true says so. It also counts
                // as changed when that call returns null while the edit value is empty (or is not
                // a string) and old data exists, which means a previous value was cleared.
                bool isChange = false;

                // Check update or not.
                bool? isUpdated = this.CheckUpdated(propertyId, true);
                if(isUpdated == null)
                {
                    if(string.IsNullOrEmpty(this.ItemPropertyEditValueDictionary[propertyId] as string) && this.PropertyOldDataDictionary[propertyId] != null)
                    {
                        isChange = true;
                    }
                }
                else if(isUpdated.Value == true)
                {
                    isChange = true;
                }

                var value = this.getConvertValue(propertyId);
                // A cleared property enters here with value null, so it is listed even though
                // getConvertValue found nothing to send.
                if(isChange || value != null)
                {
                    // The check is repeated with false; only then is the value written into the
                    // stored item property, and that value may be null for a cleared property.
                    isUpdated = this.CheckUpdated(propertyId, false);
                    if(isUpdated.HasValue && isUpdated.Value == true)
                    {
                        this.ItemPropertyDataDictionary[propertyId].ItemProperty.Value = value;
                    }

                    propertyList.Add(this.ItemPropertyDataDictionary[propertyId].ItemProperty);
                }
                else
                {
                    // This is the same date fallback as in GetInputPropertiesList.
                    var dateTimeExtentionValue = this.getDateTimeExtentionValue(propertyId);
                    if(dateTimeExtentionValue != null)
                    {
                        propertyList.Add(dateTimeExtentionValue);
                    }
                }
            }

            return propertyList;
        }

        /// <summary>
        /// Acquire a data to put in CDtItemPropertyObject from type.
        /// </summary>
        /// <param name="i_propertyId">Property id.</param>
        /// <returns>Value for the CDtItemPropertiesObject.</returns>
        private object getConvertValue(string i_propertyId)
        {
            // The edit value is converted according to the property's Format type; for string
            // formats the result is filtered further below.
            var convert = CDtBrowserConvertUtility.ConvertPropertyValueToObject(i_propertyId, this.ItemPropertyDataDictionary[i_propertyId].ItemProperty.Format, this.ItemPropertyEditValueDictionary[i_propertyId]);
            if(typeof(string).Equals(this.ItemPropertyDataDictionary[i_propertyId].ItemProperty.Format))
            {
                string value = convert as string;
                if (string.IsNullOrEmpty(value))
                {
                    return null;
                }

                // A string that IsEmptyTrimWhiteSpaceAndNewLine reports as empty is treated like
                // an empty string, so callers see null and do not send it as an entered value.
                if (CDtBrowserCheckUtility.IsEmptyTrimWhiteSpaceAndNewLine(value))
                {
                    return null;
                }
            }

            return convert;
        }

        /// <summary>
        /// delivery to delete the property settings in the extension information if you do not use it user.
        /// </summary>
        /// <param name="i_propertyId">Property id.</param>
        /// <returns>CDtItemPropertiesObject data.</returns>
        private CDtItemProperty getDateTimeExtentionValue(string i_propertyId)
        {
            CDtItemProperty dateTimeValue = null;
            // All three conditions must hold: the format is DateTime, extension info exists, and
            // the current value from GetPropertyItemData, read as a string, equals the extension
            // display name under a current-culture comparison.
            if(this.ItemPropertyDataDictionary[i_propertyId].ItemProperty.Format == typeof(DateTime) && this.ItemPropertyDataDictionary[i_propertyId].ItemProperty.ExtensionInfo != null && 
                string.Equals((string)this.GetPropertyItemData(i_propertyId).ItemProperty.Value, this.ItemPropertyDataDictionary[i_propertyId].ItemProperty.ExtensionInfo.DisplayName, StringComparison.CurrentCulture))
            {
                // The stored instance is returned as it is, with its value unchanged.
                dateTimeValue = this.ItemPropertyDataDictionary[i_propertyId].ItemProperty;
            }

            return dateTimeValue;
        }
    }
}
