using System;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>
    /// 拡張状態: how far the extended information (properties, annotations, thumbnails) of a
    /// document has been taken into the DB manager's database. One processing state, with the
    /// thumbnail and folder bits added to it; stored as a number in the Document table.
    /// </summary>
    [Flags]
    public enum DtExtendedInfoState
    {
        /// <summary>
        /// 状態なし: no extended information, or the database was not used.
        /// </summary>
        None = 0,

        /// <summary>
        /// 未処理: the extended information is still to be taken.
        /// </summary>
        NotProcessed = 0x0001,

        /// <summary>
        /// 拡張情報再取得中: taking the information failed and is tried again.
        /// </summary>
        ExtendedRetry = 0x0002,

        /// <summary>
        /// 拡張情報取得失敗: taking the information failed for good.
        /// </summary>
        ExtendedNoRetry = 0x0004,

        /// <summary>
        /// 拡張情報処理完了: the database holds the extended information.
        /// </summary>
        ExtendedCompleted = 0x0008,

        /// <summary>
        /// 対象外: the file type has no extended information.
        /// </summary>
        Unsupported = 0x0010,

        /// <summary>
        /// サムネイル削除: the thumbnails were left out (database size limit).
        /// </summary>
        ThumbnailDelete = 0x0020,

        /// <summary>
        /// The thumbnail is taken from the OS thumbnail cache.
        /// </summary>
        ThumbFromOS = 0x0040,

        /// <summary>
        /// フォルダ
        /// </summary>
        Folder = 0x0080,

        /// <summary>
        /// The render server did not answer; the OS thumbnail cache is used.
        /// </summary>
        RenderServerNotAvailable = 0x0100,
    }
}
