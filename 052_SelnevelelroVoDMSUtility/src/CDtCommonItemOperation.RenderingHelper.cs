using System;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Item operations shared by the library connectors that read a document through
    /// CDtAddRenderingHelper.
    /// </summary>
    public static partial class CDtCommonItemOperation
    {
        #region プロパティ作成
        /// <summary>
        /// Makes the Selnevel.elroVo.TotalPages property of an uploaded PDF from the cabinet's
        /// extension definition; the value is the page count, or null where it cannot be read.
        /// Gives null when the caller already has the page count, when the file is no PDF or when
        /// the cabinet does not define the property. Without a helper the file is opened here
        /// (callers hold CDtAddRenderingHelper.s_lockObj).
        /// </summary>
        /// <param name="i_definition">cabinet item property definition</param>
        /// <param name="i_renderingHelper">helper already open on the file, or null</param>
        /// <param name="i_filePath">file path of the document</param>
        /// <param name="i_hasTotalPages">whether the caller already has a TotalPages value</param>
        /// <returns>TotalPages property, or null</returns>
        public static CDtItemProperty CreateTotalPagesPropertry(CDtCabinetItemPropertyDefinition i_definition, CDtAddRenderingHelper i_renderingHelper, string i_filePath, bool i_hasTotalPages)
        {
            if (i_hasTotalPages || !i_filePath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            CDtItemProperty totalPages = i_definition.GetExtensionItemProperty(CDtItemDefine.EXTENSION_ITEM_PROPERTY_TOTALPAGES);
            if (totalPages == null)
            {
                return null;
            }

            CDtAddRenderingHelper renderingHelper = i_renderingHelper;
            try
            {
                if (renderingHelper == null)
                {
                    renderingHelper = new CDtAddRenderingHelper(i_filePath);
                }
                totalPages = totalPages.CloneExceptValue();
                totalPages.Value = renderingHelper.GetTotalPages();
                return totalPages;
            }
            finally
            {
                // Only a helper opened here is disposed; the caller's stays open.
                if (renderingHelper != null && renderingHelper != i_renderingHelper)
                {
                    renderingHelper.Dispose();
                }
            }
        }
        #endregion
    }
}
