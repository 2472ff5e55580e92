using System.Collections.Generic;

using Selnevel.elroVo.Common.Data;

using DtIP = Selnevel.elroVo.Common.Data.CDtItemProperty;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 検索インターフェイス
    /// </summary>
    public interface IDtSearch
    {
        /// <summary>
        /// 検索能力取得
        /// </summary>
        /// <returns>検索能力もしくはnull([]や{}が含まれない場合nullを返却する]</returns>
        CDtSearchCapability GetSearchCapability();

        /// <summary>
        /// 属性検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダ</param>
        /// <param name="i_requestingProperties">要求情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得時に指定する条件を格納するオブジェクト</param>
        /// <param name="i_maxCount">最大件数 [1 以上を指定、int.MaxValue = 指定なし]</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>アイテム</returns>
        IList<CDtItem> AttributeSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<DtIP> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel );

        /// <summary>
        /// 属性検索(直検索用)
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダ</param>
        /// <param name="i_requestingProperties">要求情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得時に指定する条件を格納するオブジェクト</param>
        /// <param name="i_maxCount">最大件数 [1 以上を指定、int.MaxValue = 指定なし]</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>アイテム</returns>
        IList<CDtItem> AttributeSearchDirectly( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<DtIP> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel );

        /// <summary>
        /// 全文検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダ</param>
        /// <param name="i_requestingProperties">要求情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得時に指定する条件を格納するオブジェクト</param>
        /// <param name="i_maxCount">最大件数 [1 以上を指定、int.MaxValue = 指定なし]</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>アイテム</returns>
        IList<CDtItem> FullTextSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<DtIP> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel );

        /// <summary>
        /// 簡易検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダ</param>
        /// <param name="i_requestingProperties">要求情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得時に指定する条件を格納するオブジェクト</param>
        /// <param name="i_maxCount">最大件数 [1 以上を指定、int.MaxValue = 指定なし]</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>アイテム</returns>
        IList<CDtItem> SimpleSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<DtIP> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel );

        /// <summary>
        /// 属性検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダ</param>
        /// <param name="i_requestingProperties">要求情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得時に指定する条件を格納するオブジェクト</param>
        /// <param name="i_maxCount">最大件数 [1 以上を指定、int.MaxValue = 指定なし]</param>
        /// <param name="i_usedDB">DBを使用するか</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>アイテム</returns>
        IList<CDtItem> AttributeSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<DtIP> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel );

        /// <summary>
        /// 簡易検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダ</param>
        /// <param name="i_requestingProperties">要求情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得時に指定する条件を格納するオブジェクト</param>
        /// <param name="i_maxCount">最大件数 [1 以上を指定、int.MaxValue = 指定なし]</param>
        /// <param name="i_usedDB">DBを使用するか</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>アイテム</returns>
        IList<CDtItem> SimpleSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<DtIP> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel );

        /// <summary>
        /// 簡易検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダ</param>
        /// <param name="i_requestingProperties">要求情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得時に指定する条件を格納するオブジェクト</param>
        /// <param name="i_maxCount">最大件数 [1 以上を指定、int.MaxValue = 指定なし]</param>
        /// <param name="i_usedDB">DBを使用するか</param>
        /// <param name="i_usedIndex">インデックス検索を使用するか</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>アイテム</returns>
        IList<CDtItem> SimpleSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<DtIP> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey, ref bool io_cancel );
    }
}
