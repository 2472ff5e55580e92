/*
 * Gives access to the fax library features of a protocol handler. Each method checks its
 * arguments, logs the call, and forwards it only when the root item is a CDtCabinet whose handler
 * implements IDtFaxProtocolHandler. For any other root item or handler, GetRecipientList returns
 * an empty list and Update does nothing, and neither raises an error.
 */
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// FAXライブラリ用プロトコルハンドラ
    /// </summary>
    internal static class CDtProtocolHandlerFaxLibHelper
    {
        /// <summary>
        /// API:GetRecipientListアイテム
        /// </summary>
        /// <param name="i_rootElement">ルートアイテム情報</param>
        /// <param name="i_item">対象ドキュメント情報</param>
        /// <returns>受信者情報一覧</returns>
        internal static IList<CDtItem> GetRecipientList(
            IDtRootItemInfo i_rootElement,
            CDtItem i_item)
        {
            if (i_rootElement == null)
            {
                i_rootElement = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootElement, "i_rootElement");
            }

            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            CDtDefines.Logger.LogComment(
                15u
                , "IDtProtocolHandler:GetRecipientList {0} at {1}"
                , new object[] { i_item.Location, "CDtProtocolHandlerFaxLibHelper." + CIwLogger.GetMethodName("GetRecipientList") });
            // The cast yields null for a handler without fax support, and that null is what turns
            // the call into a no-op below.
            var faxProtocolHandler = i_rootElement.ProtocolHandler as IDtFaxProtocolHandler;

            // This empty list is what callers get when the root item is not a fax-capable cabinet.
            IList<CDtItem> recipientList = new List<CDtItem>();

            var cabinet = i_rootElement as CDtCabinet;
            if ((cabinet != null) && (faxProtocolHandler != null))
            {
                // The cabinet's ExtensionProperties are passed along with the item, and the list
                // the handler returns replaces the empty default unchanged.
                recipientList = faxProtocolHandler.GetRecipientList(i_item, cabinet.ExtensionProperties);
            }

            return recipientList;
        }

        /// <summary>
        /// API:Updateアイテム
        /// </summary>
        /// <param name="i_rootElement">ルートアイテム情報</param>
        /// <param name="i_item">更新対象ドキュメント情報</param>
        /// <param name="i_updateProperties">更新項目リスト</param>
        internal static void Update(
            IDtRootItemInfo i_rootElement,
            CDtItem i_item,
            IList<CDtItemProperty> i_updateProperties)
        {
            if (i_rootElement == null)
            {
                i_rootElement = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootElement, "i_rootElement");
            }

            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            CDtDefines.Logger.LogComment(
                15u
                , "IDtProtocolHandler:Update {0} at {1}"
                , new object[] { i_item.Location, "CDtProtocolHandlerFaxLibHelper." + CIwLogger.GetMethodName("Update") });
            var faxProtocolHandler = i_rootElement.ProtocolHandler as IDtFaxProtocolHandler;
            // Without a fax-capable cabinet the update is skipped silently. i_updateProperties is
            // passed through unchecked, including when it is null.
            if ((i_rootElement as CDtCabinet != null) && (faxProtocolHandler != null))
            {
                faxProtocolHandler.Update(i_item, i_updateProperties);
            }
        }
    }
}
