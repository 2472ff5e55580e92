/*
 * Declares the search contract used for DMS fax items: simple, attribute, direct attribute,
 * full-text and group-by searches, plus reading the search capability settings. Apart from
 * GroupBySearch, each search takes a condition, a folder item, requested properties, a thumbnail
 * request and a maximum count, and passes a paging key by ref so it can be both read and updated.
 * AttributeSearchDirectly and SimpleSearch also pass a cancel flag by ref. CabinetEnvironment
 * holds the library settings that the simple, attribute and full-text searches rely on.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// 検索APIのインターフェイスです。
    /// </summary>
    internal interface IDtSearchAPI
    {
		///このメソッドはDMSの属性検索を行います。
		IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey);
				
		///直接検索を行います。
		IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);
		
		///このメソッドはDMSの全文検索を行います。
		IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey);
		
		///簡易検索を行います。
		IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);

		/// 検索機能の設定（CDtXmlSerializableDictionary）を取得します。
		CDtXmlSerializableDictionary GetSearchCapability();

		/// グループごとのアイテムを検索します。
		IList<CDtGroupByItem> GroupBySearch(CDtSearchCondition i_searchCondition, CDtItem i_item, int i_maxCount);	
		
		/// <summary>
		/// 簡易検索、属性検索、全文検索の各検索方式のメソッドが使用する検索対象のライブラリ設定情報の取得および設定を行います。
		/// </summary>
		CDtLibrarySettings CabinetEnvironment { get; set; }

    }

    /// <summary>
    /// With no explicit values the members are numbered in declaration order (UnRecusive 0,
    /// Recursive 1, ExcludeSelf 2), so reordering them changes any stored or compared numeric
    /// value.
    /// </summary>
    internal enum DtAttributeSearchResultType
    {
		///再帰させない
        UnRecusive,

        /// <summary>
        /// 再帰させる
        /// </summary>
        Recursive,

        ExcludeSelf
    }
}
