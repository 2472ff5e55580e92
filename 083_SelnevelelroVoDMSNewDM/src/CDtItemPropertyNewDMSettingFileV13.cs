using Selnevel.elroVo.Common.Data;
using System.Xml;


namespace Selnevel.elroVo.DMS.NewDM
{
    internal class CDtItemPropertyNewDMSettingFileV13 : CDtItemPropertyNewDMSettingFile
    {
        /// <summary>
        /// Unlike V1.1, this keeps every definition, memo and TotalPages included, and splits them
        /// into basic and extension lists by ElrovoImplType.
        /// </summary>
        protected override void ReadItemPropDefine(XmlDocument defineDoc)
        {
            foreach (XmlNode node in defineDoc.SelectNodes(xmlPathPropertyDescriptions))
            {
                CDtItemProperty itemProp = CDtItemPropertyNewDMXmlConverter.ConvertXmlElementToItemPropertyWithoutValue((XmlElement)node);
                if (itemProp.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                {
                    m_basicItemProperties.Add(itemProp);
                }
                else
                {
                    m_extensionItemProperties.Add(itemProp);
                }
            }
        }
    }
}
