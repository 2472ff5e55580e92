/*
 * File variant of the row-backed item data. GetItem builds the item through the inherited
 * GetFileItem, and no extension property is flagged.
 */
using Selnevel.elroVo.Common.Data;
using System.Collections.Generic;

namespace Selnevel.elroVo.DMS.SMB.WDSItem
{
    class CDtFileInfoData : CDtAbstractWDSItemData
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
            return GetFileItem(i_requestingProperties, i_itemPropertyDefinition, i_silent);
        }

        #region protected method

        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            // Always false, so, unlike the folder variant, annotation properties are never flagged
            // here.
            return false;
        }
        #endregion
    }
}
