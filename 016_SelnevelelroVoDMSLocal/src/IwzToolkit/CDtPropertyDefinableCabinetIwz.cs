/*
 * Loads the cabinet XML from the inherited Stream into XmlDoc, caches its property-description and
 * cabinet-properties nodes, and turns their child elements into CDtItemProperty lists.
 * LoadToMemory has to run first: GetCabinetProperties and GetPropertyDescriptions enumerate the
 * cached nodes and do not load anything themselves. InitializePropertyDescriptionNode refreshes
 * only the description node from whatever XmlDoc already holds. IsLoaded tells callers whether
 * loading has finished, and getDisplayNames supplies this cabinet's display names to the base
 * class.
 */
using System;
using System.IO;
using System.Xml;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Local.IwzToolkit
{
    /// <summary>
    /// This class adds the capability to change cabinet properties.
    /// </summary>
    internal class CDtPropertyDefinableCabinetIwz : CDtCabinetIwz
    {
        /// <summary>
        /// First element named XMLNODE_PROPERTY_DESCRIPTIONS in XmlDoc, or null when the document
        /// has none; GetPropertyDescriptions enumerates its children.
        /// </summary>
        protected XmlNode m_propertyDescriptionNode;

        public CDtPropertyDefinableCabinetIwz(string filePath)
            : base(filePath)
        {
            // Stays false until LoadToMemory parses the stream and looks up both nodes.
            IsLoaded = false;
        }

        #region protected method

        /// <summary>
        /// Replaces XmlDoc on every call, so any earlier document and node references are discarded
        /// and looked up again.
        /// </summary>
        public override void LoadToMemory()
        {
            XmlDoc = new XmlDocument();
            try
            {
                // On an XmlException the error is logged and rethrown; XmlDoc is then left as the
                // new, empty document and IsLoaded keeps its previous value.
                XmlDoc.Load(Stream);
            }
            catch (XmlException Exp)
            {
                s_logger.LogErrorException(Exp);
                throw;
            }

            //Load propertyDescription
            m_propertyDescriptionNode = XmlDoc.GetElementsByTagName(XMLNODE_PROPERTY_DESCRIPTIONS)[0];

            //Load cabinetProperties
            m_cabinetPropertiesNode = XmlDoc.GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];

            // Indexing an empty XmlNodeList with [0] gives null, so a missing element is not an
            // error here; it is only logged at level 2.
            if (m_propertyDescriptionNode == null)
            {
                s_logger.LogComment(
                    2u,
                    "Method=[{0}], m_propertyDescriptionNode is null.",
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                s_logger.LogComment(
                    2u,
                    "Method=[{0}], m_propertyDescriptionNode=[{1}]",
                    System.Reflection.MethodBase.GetCurrentMethod().Name, m_propertyDescriptionNode.InnerXml);
            }

            // Set even when either node lookup returned null, so true means parsing succeeded, not
            // that both nodes exist.
            IsLoaded = true;
        }

        /// <summary>
        /// If XmlDoc is null the field keeps its previous value, and the method only logs its
        /// current state.
        /// </summary>
        public void InitializePropertyDescriptionNode()
        {
            if (XmlDoc != null)
            {
                m_propertyDescriptionNode = XmlDoc.GetElementsByTagName(XMLNODE_PROPERTY_DESCRIPTIONS)[0];
            }

            if (m_propertyDescriptionNode == null)
            {
                s_logger.LogComment(
                    2u,
                    "Method=[{0}], m_propertyDescriptionNode is null.",
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                s_logger.LogComment(
                    2u,
                    "Method=[{0}], m_propertyDescriptionNode=[{1}]",
                    System.Reflection.MethodBase.GetCurrentMethod().Name, m_propertyDescriptionNode.InnerXml);
            }
        }

        /// <summary>
        /// Builds one CDtItemProperty per child element of m_cabinetPropertiesNode, in document
        /// order, using the inherited converter; it expects LoadToMemory to have set that node.
        /// </summary>
        public System.Collections.Generic.IList<CDtItemProperty> GetCabinetProperties()
        {
            System.Collections.Generic.List<CDtItemProperty> retVal = new System.Collections.Generic.List<CDtItemProperty>();

            CDtItemProperty itemProperty;

            foreach (XmlElement element in m_cabinetPropertiesNode)
            {
                itemProperty = ConvertXmlElementToItemProperty(element);

                retVal.Add(itemProperty);
            }

            return retVal;
        }

        /// <summary>
        /// Passes two empty lists to the definition object and then fills them, splitting the
        /// description elements by property type; values are not read, only the definitions.
        /// </summary>
        public virtual CDtCabinetItemPropertyDefinition GetPropertyDescriptions()
        {
            var sProvisionalProperties = new System.Collections.Generic.List<CDtItemProperty>();    //System
            var tProvisionalProperties = new System.Collections.Generic.List<CDtItemProperty>();    //DMS

            var retValue = new CDtCabinetItemPropertyDefinition(sProvisionalProperties, tProvisionalProperties);

            CDtItemProperty itemProperty;

            foreach (XmlElement element in m_propertyDescriptionNode)
            {
                itemProperty = CDtItemPropertyXmlConverter.ConvertXmlElementToItemPropertyWithoutValue(element);

                // For string-format properties MaxLength is forced to 0 and TextType is chosen by
                // Item: a case-insensitive "Selnevel.elroVo.Annotation" prefix gives Annotation
                // (so "selnevel.elrovo.annotationX" matches), an exact case-insensitive
                // "Selnevel.elroVo.Memo" gives Note, and anything else gives Text.
                if ("System.String".Equals(itemProperty.Format.FullName))
                {
                    itemProperty.MaxLength = 0;

                    if (itemProperty.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
                    {
                        itemProperty.TextType = DtTextType.Annotation;
                    }
                    else if (itemProperty.Item.Equals("Selnevel.elroVo.Memo", StringComparison.OrdinalIgnoreCase))
                    {
                        itemProperty.TextType = DtTextType.Note;
                    }
                    else
                    {
                        itemProperty.TextType = DtTextType.Text;
                    }
                }


                // BASIC_ITEM_PROPERTY entries go to the first list and every other type goes to
                // the second.
                if (itemProperty.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                {
                    sProvisionalProperties.Add(itemProperty);
                }
                else
                {
                    tProvisionalProperties.Add(itemProperty);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns a new fixed array of 28 entries on each call: some are readable labels, others
        /// are full property identifiers, and AttributeNameItemName appears twice.
        /// </summary>
        protected override object[] getDisplayNames()
        {
            //
            // In order to search by name, displayName of "Name" is 
            // given to attributeNameItemName and attributeNameTypeName.
            //
            return new object[] {
                AttributeNameItemName,      // Selnevel.elroVo.ItemName,            Name
                AttributeNameItemName,      // "Selnevel.elroVo.ItemNameForSearch", "Name" 
                "Title",                    // Selnevel.elroVo.Title,               Title
                "Selnevel.elroVo.Id",            // "Selnevel.elroVo.Id"                 Id
                "Date Created",             // Selnevel.elroVo.DateTimeCreated,     Date Created
                "File Size",                // Selnevel.elroVo.Size,                File Size
                "Date Modified",            // Selnevel.elroVo.DateTimeModified,    Date Modified
                "Location",                 // Selnevel.elroVo.Location,            Location
                AttributeNameTypeName,      // Selnevel.elroVo.ItemType,            Type Name 
                "Selnevel.elroVo.FileExtension", // Selnevel.elroVo.FileExtension,       File Extension
                "Selnevel.elroVo.Annotation",    // Selnevel.elroVo.Annotation,          Annotation
                "Selnevel.elroVo.ThumbnailL",    // Selnevel.elroVo.ThumbnailL,          Thumbnail L
                "Selnevel.elroVo.ThumbnailM",    // Selnevel.elroVo.ThumbnailM,          Thumbnail M
                "Selnevel.elroVo.ThumbnailS",    // Selnevel.elroVo.ThumbnailS,          Thumbnail S
                "Selnevel.elroVo.FolderColor",   // Selnevel.elroVo.FolderColor,         FolderColor
                "Text1",                    // ITEMPROPERTY_TEXT_VALUE_1,      Text1
                "Text2",                    // ITEMPROPERTY_TEXT_VALUE_2,      Text2
                "Text3",                    // ITEMPROPERTY_TEXT_VALUE_3,      Text3
                "Text4",                    // ITEMPROPERTY_TEXT_VALUE_4,      Text4
                "Text5",                    // ITEMPROPERTY_TEXT_VALUE_5,      Text5
                "Comments",                 // ITEMPROPERTY_TEXT_VALUE_9,      Comments
                "Date",                     // ITEMPROPERTY_DATETIME_VALUE_1,  Date
                "Integer",                  // ITEMPROPERTY_INT_VALUE_1,       Integer
                "Unsigned Integer",         // ITEMPROPERTY_INT_VALUE_2,       Unsigned Integer
                "Selnevel.elroVo.Name",          // Selnevel.elroVo.Name,                Name
                "Selnevel.elroVo.Title",         // Selnevel.elroVo.Title,               Title
                "Selnevel.elroVo.Description",   // Selnevel.elroVo.Description,         Description
                "Selnevel.elroVo.Author",        // Selnevel.elroVo.Author,              Author
            };
        }

        #endregion

        #region internal

        /// <summary>
        /// Only LoadToMemory sets this to true; no shown code resets it afterwards.
        /// </summary>
        internal bool IsLoaded { get; private set; }

        #endregion
    }
}
