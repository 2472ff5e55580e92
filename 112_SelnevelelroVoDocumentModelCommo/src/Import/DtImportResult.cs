namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 文書(ファイル)ごとの取込処理結果
    /// </summary>
    public enum DtImportResult
    {
        /// <summary>未処理・問題なし</summary>
        None = 0,

        /// <summary>中断</summary>
        CANCELED,

        /// <summary>ファイルが存在しない</summary>
        ERROR_FILE_NOT_FOUND,

        /// <summary>取込元ファイルが見つからない・ファイルパスが不正</summary>
        ERROR_NOT_FOUND_SOURCE_FILE,

        /// <summary>フォーマット不正</summary>
        ERROR_INVALID_FORMAT,

        /// <summary>データが壊れている</summary>
        ERROR_DATABROKEN,

        /// <summary>ライブラリ内部の不整合</summary>
        ERROR_INTERNAL_CONFLICT,

        /// <summary>想定外の失敗</summary>
        ERROR_FAILURE,

        /// <summary>パスワード付き(開く・印刷にパスワードが必要)</summary>
        ERROR_OPENED_BYPASSWARDORDERPINTING,

        /// <summary>パーミッションによる制限</summary>
        ERROR_INSUFFICIENT_ANNOTATIONRIGHTS,

        /// <summary>ページ数が上限を超えている</summary>
        ERROR_INSUFFICIENT_BINDPAGE_LIMIT,

        /// <summary>非対応ファイル形式</summary>
        ERROR_INVALID_SOURCE_FILE_ID,

        /// <summary>メモリ不足</summary>
        ERROR_INSUFFICIENT_MEMORY,
    }
}
