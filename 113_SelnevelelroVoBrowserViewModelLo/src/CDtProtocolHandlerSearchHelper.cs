/*
 * Routes search requests for a cabinet to its ProtocolHandler, cast to IDtSearch, and picks among
 * the handler's overloads from the DB and index-server flags the caller passes. Simple and
 * attribute searches pass the paging key and cancel flag by reference, so the handler can write
 * back where to continue and whether the search was stopped. GetSearchItemList works only with
 * handlers that implement IDtFaxProtocolHandler. For cabinet roots it also collects items whose
 * location exceeds the length limit into a list the caller supplies.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// アイテムプロパティ無しの情報を取得するためのヘルパークラスです。
    /// </summary>
    internal static class CDtProtocolHandlerSearchHelper
    {
        /// <summary>
        /// サブフォルダ、及び指定したアイテム配下のアイテムを簡易検索で取得します。 
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_searchCondition">簡易検索条件</param>
        /// <param name="i_folder">フォルダ情報取得に使用するアイテム情報</param>
        /// <param name="i_requestProperties">検索結果に取得する属性名一覧</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <param name="i_maxCount">最大文書取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param> 
        /// <param name="i_usedDB">DB利用フラグ</param>
        /// <param name="i_usedIndexToSimple">IndexServer検索利用判定情報</param>
        /// <exception cref="CDtServerConnectionException">サーバーと通信できない場合</exception>
        /// <exception cref="CDtLogonException">ログオンに失敗した場合</exception> 
        /// <exception cref="CDtInvalidLocationParameterException">指定した検索条件が無効の場合</exception> 
        internal static IList<CDtItem> SimpleSearch(CDtAbstractRootItemInfo i_cabinet,
                                                    CDtSearchCondition i_searchCondition,
                                                    CDtItem i_folder,
                                                    IList<CDtItemProperty> i_requestProperties,
                                                    CDtThumbnailsRequest i_thumbnailsRequest,
                                                    int i_maxCount,
                                                    ref string io_pagingKey,
                                                    ref bool io_cancel,
                                                    bool i_usedDB,
                                                    bool i_usedIndexToSimple)
        {
            // Only the cabinet is checked. The search condition, folder and property list reach
            // the handler as given, including null.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            // Every branch below assigns this, so the result is null only if the chosen handler
            // overload returns null.
            IList<CDtItem> searchResults = null;
            
            // AttributeSearchと同様に、DBあり条件対応
            if (!i_usedDB)
            {

                // With the DB flag off, the index flag picks the overload. false/false uses the
                // base overload with no flags. false/true uses the overload that takes both flags,
                // so i_usedDB reaches it as false.
                if (!i_usedIndexToSimple)
                {
                    // The explicit cast throws InvalidCastException if the cabinet's handler does
                    // not implement IDtSearch. The same applies to every IDtSearch cast in this
                    // class.
                    searchResults = ((IDtSearch)i_cabinet.ProtocolHandler).SimpleSearch(
                            i_searchCondition,
                            i_folder,
                            i_requestProperties,
                            i_thumbnailsRequest,
                            i_maxCount,
                            ref io_pagingKey,
                            ref io_cancel);
                }
                else
                {
                    // This overload receives both flags, letting the handler route the simple
                    // search through the index server.
                    searchResults = ((IDtSearch)i_cabinet.ProtocolHandler).SimpleSearch(
                            i_searchCondition,
                            i_folder,
                            i_requestProperties,
                            i_thumbnailsRequest,
                            i_maxCount,
                            i_usedDB,
                            i_usedIndexToSimple,
                            ref io_pagingKey,
                            ref io_cancel);
                }
                
            }
            else
            {
                // With the DB flag on, only i_usedDB is forwarded. i_usedIndexToSimple is not
                // passed, so true/true and true/false reach the same overload.
                searchResults = ((IDtSearch)i_cabinet.ProtocolHandler).SimpleSearch(
                        i_searchCondition,
                        i_folder,
                        i_requestProperties,
                        i_thumbnailsRequest,
                        i_maxCount,
                        i_usedDB,
                        ref io_pagingKey,
                        ref io_cancel);
            }

            // io_pagingKey and io_cancel already hold whatever the handler wrote into them, so the
            // caller reads both after this returns.
            return searchResults;
        }

        /// <summary>
        /// サブフォルダ、及び指定したアイテム配下のアイテムを属性検索で取得します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_searchCondition">属性検索条件</param>
        /// <param name="i_folder">フォルダ情報取得に使用するアイテム情報。サブフォルダを指定する場合は、このパラメータにルートフォルダを指定してください。</param>
        /// <param name="i_requestProperties">検索結果に取得する属性名一覧</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <param name="i_maxCount">最大文書取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>属性検索の結果情報</returns>
        /// <exception cref="CDtServerConnectionException">サーバーと通信できない場合</exception>
        /// <exception cref="CDtLogonException">ログオンに失敗した場合</exception>
        /// <exception cref="CDtInvalidLocationParameterException">指定した検索条件が無効の場合</exception>
        internal static IList<CDtItem> AttributeSearchDirectly(CDtAbstractRootItemInfo i_cabinet,
                                                               CDtSearchCondition i_searchCondition,
                                                               CDtItem i_folder,
                                                               IList<CDtItemProperty> i_requestProperties,
                                                               CDtThumbnailsRequest i_thumbnailsRequest,
                                                               int i_maxCount,
                                                               ref string io_pagingKey,
                                                               ref bool io_cancel)
        {
            // Only the cabinet is validated. A null condition or folder is left for the handler to
            // reject.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            // Unlike AttributeSearch, this takes no DB flag and always calls the handler's
            // AttributeSearchDirectly, with the same ref paging key and cancel flag.
            return ((IDtSearch)i_cabinet.ProtocolHandler).AttributeSearchDirectly(
                        i_searchCondition,
                        i_folder,
                        i_requestProperties,
                        i_thumbnailsRequest,
                        i_maxCount,
                        ref io_pagingKey,
                        ref io_cancel);
        }

        /// <summary>
        /// サブフォルダ、及び指定したアイテム配下のアイテムを属性検索で取得します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_searchCondition">属性検索条件</param>
        /// <param name="i_folder">フォルダ情報取得に使用するアイテム情報。サブフォルダを指定する場合は、このパラメータにルートフォルダを指定してください。</param>
        /// <param name="i_requestProperties">検索結果に取得する属性名一覧</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <param name="i_maxCount">最大文書取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>属性検索の結果情報</returns>
        /// <param name="i_usedDB">DB利用フラグ</param>
        /// <exception cref="CDtServerConnectionException">サーバーと通信できない場合</exception>
        /// <exception cref="CDtLogonException">ログオンに失敗した場合</exception>
        /// <exception cref="CDtInvalidLocationParameterException">指定した検索条件が無効の場合</exception>
        internal static IList<CDtItem> AttributeSearch(CDtAbstractRootItemInfo i_cabinet,
                                                        CDtSearchCondition i_searchCondition,
                                                        CDtItem i_folder,
                                                        IList<CDtItemProperty> i_requestProperties,
                                                        CDtThumbnailsRequest i_thumbnailsRequest,
                                                        int i_maxCount,
                                                        ref string io_pagingKey,
                                                        ref bool io_cancel,
                                                        bool i_usedDB)
        {
            // Same cabinet check as the other search helpers.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            // Assigned in both branches, so it stays null only if the handler returns null.
            IList<CDtItem> searchResults = null;
            // True selects the overload that receives the DB flag, and false the one without it.
            // This is the same split SimpleSearch makes when the index flag is off.
            if (i_usedDB)
            {
                searchResults = ((IDtSearch)i_cabinet.ProtocolHandler).AttributeSearch(
                        i_searchCondition,
                        i_folder,
                        i_requestProperties,
                        i_thumbnailsRequest,
                        i_maxCount, i_usedDB,
                        ref io_pagingKey,
                        ref io_cancel);
            }
            else
            {
                searchResults = ((IDtSearch)i_cabinet.ProtocolHandler).AttributeSearch(
                        i_searchCondition,
                        i_folder,
                        i_requestProperties,
                        i_thumbnailsRequest,
                        i_maxCount,
                        ref io_pagingKey,
                        ref io_cancel);
            }
            

            return searchResults;
        }

        /// <summary>
        /// 検索用サーバーの能力を取得します。
        /// </summary>
        /// <returns>検索能力情報</returns>
        internal static CDtSearchCapability GetSearchCapability(CDtAbstractRootItemInfo i_cabinet)
        {
            // Null cabinet handling matches the other helpers.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            // Each call asks the handler again. Nothing is cached here.
            return ((IDtSearch)i_cabinet.ProtocolHandler).GetSearchCapability();
        }

        /// <summary>
        /// アイテム一覧を取得します。
        /// </summary>
        /// <param name="i_rootElement">ルート要素</param>
        /// <param name="i_item">フォルダ情報取得に使用するアイテム情報</param>
        /// <param name="i_maxCount">最大文書取得件数</param>
        /// <param name="o_removeExceededLocationLengthItems">場所情報文字数上限を超えているアイテム情報を格納して返します。</param>
        /// <returns>アイテム一覧</returns>
        internal static IList<CDtItem> GetSearchItemList(IDtRootItemInfo i_rootElement,
            CDtItem i_item, int i_maxCount, ref IList<CDtItem> o_removeExceededLocationLengthItems)
        {
            // Both arguments are checked before the trace, which reads i_item.Location.
            if (i_rootElement == null)
            {
                i_rootElement = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootElement, "i_rootElement");
            }
            // Casting to object makes this a reference comparison, bypassing any == operator
            // CDtItem may overload. The same pattern appears wherever a CDtItem is null-checked.
            if ((object)i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            // The trace names GetItemList, the handler operation, rather than this helper's name,
            // and carries the item's location.
            CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:GetItemList {0} at {1}", 
                i_item.Location, 
                "CDtProtocolHandlerSearchHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetSearchItemList"));

            // A handler that is not an IDtFaxProtocolHandler yields an empty list rather than an
            // error, and o_removeExceededLocationLengthItems is left untouched.
            var faxProtocolHandler = i_rootElement.ProtocolHandler as IDtFaxProtocolHandler;
            IList<CDtItem> itemList = new List<CDtItem>();
            if (faxProtocolHandler == null)
            {
                return itemList;
            }
            
            // The empty placeholder is replaced by the handler's result. i_maxCount is passed
            // through unchanged.
            itemList = faxProtocolHandler.GetSearchItemList(i_item, i_maxCount);

            // The location-length check needs a CDtCabinet. Other root types get the handler's
            // list back as is.
            var cabinet = i_rootElement as CDtCabinet;
            if (cabinet == null)
            {
                return itemList;
            }
            // Every item that RemoveExceededLocationLengthItem returns for this cabinet and list
            // is copied to the caller's list. itemList is still the value returned either way.
            foreach (var item in CDtProtocolHandlerCommonHelper.RemoveExceededLocationLengthItem(cabinet, itemList))
            {
                // A null output list is allowed. The items are then dropped instead of reported,
                // because the ref parameter is never given a new list here.
                if (o_removeExceededLocationLengthItems != null)
                {
                    o_removeExceededLocationLengthItems.Add(item);
                }
            }
            return itemList;
        }
    }
}
