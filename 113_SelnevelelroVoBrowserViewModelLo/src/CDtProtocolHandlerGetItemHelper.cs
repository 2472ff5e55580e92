/*
 * Forwards single-item and list retrieval to the root item's protocol handler after checking
 * arguments and logging the call. For lists read from a cabinet, it also asks
 * CDtProtocolHandlerCommonHelper.RemoveExceededLocationLengthItem which items exceed the location
 * length. Those items are handed back to the caller through a ref list.
 */
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ProtocolHandler:GetItem
    /// </summary>
    internal static class CDtProtocolHandlerGetItemHelper
    {
        /// <summary>
        /// API:GetItemアイテム
        /// </summary>
        /// <param name="i_rootElement">ルートアイテム情報</param>
        /// <param name="i_requestingProperties">取得要求項目</param>
        /// <param name="i_thumbnail">サムネイル区分</param>
        /// <param name="i_item">対象ドキュメント情報</param>
        /// <returns>ドキュメント情報</returns>
        internal static CDtItem GetItem(IDtRootItemInfo i_rootElement, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, CDtItem i_item)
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
                , "IDtProtocolHandler:GetItem {0} at {1}"
                , new object[] { i_item.Location, "CDtProtocolHandlerGetItemHelper." + CIwLogger.GetMethodName("GetItem") });
            // The requested properties and thumbnail request pass to the handler unchecked, and
            // the handler's item is returned as is.
            return i_rootElement.ProtocolHandler.GetItem(i_requestingProperties, i_thumbnail, i_item);
        }

        /// <summary>
        /// API:GetItemListアイテム
        /// </summary>
        /// <param name="i_rootElement">ルートアイテム情報</param>
        /// <param name="i_item">取得対象ドキュメント情報</param>
        /// <param name="i_requestingProperties">取得要求項目</param>
        /// <param name="i_thumbnail">サムネイル区分</param>
        /// <param name="i_maxCount">要求件数</param>
        /// <param name="i_pagingKey">ページング情報</param>
        /// <param name="o_removeExceededLocationLengthItems">除外したフォルダ配下のアイテム</param>
        /// <returns>ドキュメント情報一覧</returns>
        internal static IList<CDtItem> GetItemList(IDtRootItemInfo i_rootElement, CDtItem i_item, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, int i_maxCount, ref string i_pagingKey, ref IList<CDtItem> o_removeExceededLocationLengthItems)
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
                , "IDtProtocolHandler:GetItemList {0} at {1}"
                , new object[] { i_item.Location, "CDtProtocolHandlerGetItemHelper." + CIwLogger.GetMethodName("GetItemList") });

            // The paging key is passed by ref, so whatever the handler writes to it is what the
            // caller sees when fetching the next page.
            IList<CDtItem> result = i_rootElement.ProtocolHandler.GetItemList(i_item, i_requestingProperties, i_thumbnail, i_maxCount, ref i_pagingKey);
            var cabinet = i_rootElement as CDtCabinet;
            // Only cabinets are filtered. Other root items return the handler's list untouched and
            // leave o_removeExceededLocationLengthItems alone.
            if (cabinet != null)
            {
                // The helper receives the same list object that this method returns.
                var removeExceededLocationLengthItems = CDtProtocolHandlerCommonHelper.RemoveExceededLocationLengthItem(cabinet, result);
                foreach (var removeItem in removeExceededLocationLengthItems)
                {
                    // Items are appended and existing entries are kept. A null output list means
                    // the removed items are discarded. For example, two removed items added to an
                    // output list that already holds one leave it holding three.
                    if (o_removeExceededLocationLengthItems != null)
                    {
                        o_removeExceededLocationLengthItems.Add(removeItem);
                    }
                }
            }

            return result;
        }
    }
}
