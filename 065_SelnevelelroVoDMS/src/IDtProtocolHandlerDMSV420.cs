using System;
using System.Collections.Generic;
using System.Threading;

using Selnevel.elroVo.Common.Data;

using DtIP = Selnevel.elroVo.Common.Data.CDtItemProperty;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// DMSプロトコルハンドラーv4.2.0インターフェイス
    /// </summary>
    public interface IDtProtocolHandlerDMSV420 : IDtProtocolHandlerDMSV400
    {
        /// <summary>
        /// ゴミ箱利用判定
        /// </summary>
        int RecycleBinUsed { get; set; }

        //--------------------------------------------------------------------------------
        // 検索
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
        /// <param name="i_usedIndex">インデックス検索を使用するか</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">キャンセルフラグ</param>
        /// <returns>アイテム</returns>
        IList<CDtItem> SimpleSearch( CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<DtIP> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey, ref bool io_cancel );

        //--------------------------------------------------------------------------------
        // 削除
        //--------------------------------------------------------------------------------

        /// <summary>
        /// プロトコルハンドラ上のゴミ箱を削除する
        /// </summary>
        void DeleteRecycleBin();

        /// <summary>
        /// ゴミ箱から復元する
        /// </summary>
        /// <param name="i_restoreItems">復元アイテム</param>
        /// <param name="i_progress">進捗状況コールバック</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        void RestoreRecycleBinItems( IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, CancellationToken i_cancellationToken );

        /// <summary>
        /// 削除する
        /// </summary>
        /// <param name="i_item">削除対象アイテム</param>
        /// <param name="i_force">強制実行するか</param>
        /// <param name="i_RecycleBinOperation">ゴミ箱操作</param>
        /// <param name="i_isLock">ロック状態</param>
        /// <param name="i_progress">進捗状況コールバック</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        void Delete( CDtItem i_item, bool i_force, int i_RecycleBinOperation, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken );
    }
}
