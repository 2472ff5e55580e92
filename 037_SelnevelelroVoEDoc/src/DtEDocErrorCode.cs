namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// EDocTKの処理結果のエラーコード (<see cref="CDtEDocToolKitException.ErrorCode"/>)
    /// </summary>
    /// <remarks>
    /// The values are the toolkit's own return codes, which callers also compare as numbers (-3, -10, -38).
    /// ABORTED, OUT_OF_RANGE_VIRTUALPAPER and TOO_MANY_EDIT_PAGES are codes the toolkit returns for a cancelled
    /// operation, a print setting outside the virtual paper and an EDoc with too many edit pages.
    /// </remarks>
    public enum DtEDocErrorCode
    {
        /// <summary>その他のエラー</summary>
        FAILURE = -1,

        /// <summary>処理が中断された</summary>
        ABORTED = -2,

        /// <summary>サポートしていない編集データ</summary>
        UNSUPPORTED_EDIT = -3,

        /// <summary>仮想用紙の範囲外の印刷設定</summary>
        OUT_OF_RANGE_VIRTUALPAPER = -4,

        /// <summary>編集ページが多すぎる</summary>
        TOO_MANY_EDIT_PAGES = -5,

        /// <summary>ファイルが見つからない</summary>
        FILE_NOT_FOUND = -10,

        /// <summary>ディスクの空き容量が足りない</summary>
        DISK_FULL = -38,
    }
}
