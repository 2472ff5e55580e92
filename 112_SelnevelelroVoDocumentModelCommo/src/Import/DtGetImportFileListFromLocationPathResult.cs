namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取り込み元パスからの取り込みファイルリスト作成結果
    /// </summary>
    public enum DtGetImportFileListFromLocationPathResult
    {
        /// <summary>成功</summary>
        Success,

        /// <summary>キャンセル (パスワードが必要なファイル)</summary>
        Cancel,

        /// <summary>ファイルが見つからない</summary>
        NotFound,

        /// <summary>取り込むファイルの指定が無い</summary>
        ERROR_NULL_PARAMETER,
    }
}
