/*
 * Reads property definitions for the V1.1 settings format. Each node matched by the base class
 * path becomes a property without a value, the memo and page-count items are skipped, and the rest
 * go to the base class's basic or extension list in document order.
 */
using System;
using Selnevel.elroVo.Common.Data;
using System.Xml;


namespace Selnevel.elroVo.DMS.NewDM
{
    internal class CDtItemPropertyNewDMSettingFileV11 : CDtItemPropertyNewDMSettingFile
    {
        protected override void ReadItemPropDefine(XmlDocument defineDoc)
        {
            foreach (XmlNode node in defineDoc.SelectNodes(xmlPathPropertyDescriptions))
            {
                // The skip check compares Item names case-insensitively, so any casing of those
                // four names is dropped.
                CDtItemProperty itemProp = CDtItemPropertyNewDMXmlConverter.ConvertXmlElementToItemPropertyWithoutValue((XmlElement)node);
                if ("Selnevel.elroVo.Memo".Equals(itemProp.Item, StringComparison.OrdinalIgnoreCase) ||
                    "Selnevel.elroVo.MemoColor".Equals(itemProp.Item, StringComparison.OrdinalIgnoreCase) ||
                    "Selnevel.elroVo.HasMemo".Equals(itemProp.Item, StringComparison.OrdinalIgnoreCase) ||
                    "Selnevel.elroVo.TotalPages".Equals(itemProp.Item, StringComparison.OrdinalIgnoreCase))
                {
                    // V1.1 don't support Memo. Cabinet Property don't has DM Memo and ExistMemo and TotalPages.
                    continue;
                }

                // Anything not BASIC, including a missing ElrovoImplType, goes to the extension
                // list.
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
