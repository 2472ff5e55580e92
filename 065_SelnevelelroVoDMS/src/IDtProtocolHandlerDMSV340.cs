using System.Collections.Generic;

using Selnevel.elroVo.Common.Data;

using DtIP = Selnevel.elroVo.Common.Data.CDtItemProperty;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// DMSプロトコルハンドラーv3.4.0インターフェイス
    /// </summary>
    public interface IDtProtocolHandlerDMSV340 : IDtProtocolHandlerDMSV320
    {
        /// <summary>
        /// モード
        /// </summary>
        int Mode { get; set; }

        //--------------------------------------------------------------------------------
        // 検索
        //--------------------------------------------------------------------------------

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

        //--------------------------------------------------------------------------------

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

        //--------------------------------------------------------------------------------
        // 移動/コピー
        //--------------------------------------------------------------------------------

        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="i_sourceItem">移動元</param>
        /// <param name="i_destItem">移動先</param>
        /// <param name="i_force">強制実行するか</param>
        /// <param name="i_rootPath">ルートパス</param>
        /// <param name="i_properties">プロパティ</param>
        void InnerMove( CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<DtIP> i_properties );

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="i_sourceItem">コピー元</param>
        /// <param name="i_destItem">コピー先</param>
        /// <param name="i_force">強制実行するか</param>
        /// <param name="i_rootPath">ルートパス</param>
        /// <param name="i_properties">プロパティ</param>
        void InnerCopy( CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<DtIP> i_properties );

        /// <summary>
        /// フォルダがDB未登録対象かどうか
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>true=DB未登録対象</returns>
        bool IsDBExcludeFolder( string i_folderPath );
    }
}
