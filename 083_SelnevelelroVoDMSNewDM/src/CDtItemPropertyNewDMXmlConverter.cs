/*
 * Builds a value-less CDtItemPropertyNewDM from an XML definition element. The shared converter
 * reads the common attributes, which are copied into a new instance, and two further attributes
 * decide whether the value is a lookup and how the row attribute is named.
 */
using System;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Generate a new CDtItemProperty from XPath Navigator.
    /// </summary>
    public sealed class CDtItemPropertyNewDMXmlConverter
    {
        private const string TRUE = "TRUE";
        private const string AttributeNameLookUp = "LookUp";
        private const string FIELD_REF = "FieldRef";
        private const string PROPERTY_REF = "PropertyRef";
        private const string ATTRIBUTE_NAME_PROPERTYTYPE = "PropertyType";

        private CDtItemPropertyNewDMXmlConverter()
        {
        }

        /// <summary>
        /// CDtItemPropertyNewDMXmlConverter
        /// </summary>
        /// <param name="i_navigable">XmlNavigator</param>
        /// <returns></returns>
        public static CDtItemProperty ConvertXmlElementToItemPropertyWithoutValue(IXPathNavigable i_navigable)
        {
            //引数の検証
            if (null == i_navigable)
            {
                // A null argument is rejected before any navigator is created.
                throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
            }

            XPathNavigator navigator = i_navigable.CreateNavigator();
            CDtItemProperty itemProperty = CDtItemPropertyXmlConverter.ConvertXmlElementToItemPropertyWithoutValue(navigator);
            // The common fields are copied into this fresh instance, which then gets the lookup
            // and property-type fields.
            CDtItemPropertyNewDM itemProp = new CDtItemPropertyNewDM(); ;
            //初始化CDtItemProperty基类对象
            itemProperty.CloneToExceptValue(itemProp);

            // LookUp is compared case-insensitively; any text other than TRUE, or a missing
            // attribute, clears the flag.
            string attributeValue = navigator.GetAttribute(CDtItemPropertyNewDMXmlConverter.AttributeNameLookUp, navigator.NamespaceURI);
            if (CDtItemPropertyNewDMXmlConverter.TRUE.Equals(attributeValue, StringComparison.OrdinalIgnoreCase))
            {
                itemProp.IsLookUp = true;
            }
            else
            {
                itemProp.IsLookUp = false;
            }

            // Unlike LookUp, this match is case-sensitive: only the exact text PropertyRef selects
            // PropertyRef, and everything else becomes FieldRef.
            string type = navigator.GetAttribute(ATTRIBUTE_NAME_PROPERTYTYPE, navigator.NamespaceURI);
            if (type == PROPERTY_REF)
            {
                itemProp.PropertyType = DtPropertyType.PropertyRef;
            }
            else
            {
                itemProp.PropertyType = DtPropertyType.FieldRef;
            }
            return itemProp;
        }
    }
}
