/*
 * Folder variant of the row-backed item data. GetItem builds the item through the inherited
 * GetFolderItem, and the override flags annotation-related extension properties.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DMS.SMB.WDSItem
{
    class CDtDirectoryInfoData : CDtAbstractWDSItemData
    {
        /// <summary>
        /// Gets Item from this.m_XXContentsInfo.
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_itemPropertyDefinition"></param>
        /// <param name="i_silent"></param>
        /// <returns></returns>
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            return GetFolderItem(i_requestingProperties, i_itemPropertyDefinition, i_silent);
        }

        #region protected method

        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            // True when the property name equals HasAnnotation exactly (case-sensitive) or begins
            // with ITEM_PROPERTY_ANNOTATION compared ignoring case.
            return ((i_property.Item == CDtItemBasicDefine.ITEM_PROPERTY_HASANNOTATION) || i_property.Item.StartsWith(CDtItemBasicDefine.ITEM_PROPERTY_ANNOTATION, StringComparison.OrdinalIgnoreCase));
        }
        #endregion
    }
}
