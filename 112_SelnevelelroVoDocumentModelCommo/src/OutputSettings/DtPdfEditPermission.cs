namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDFの変更許可です。設定ファイルには値(int)で保存されます(既定値1はページの挿入、削除、抽出、回転)。
    /// </summary>
    public enum DtPdfEditPermission
    {
        /// <summary>
        /// 許可しない
        /// </summary>
        NotAllowed = 0,

        /// <summary>
        /// ページの挿入、削除、抽出、回転
        /// </summary>
        InsertDeleteCreateExtractRotateModifyPage = 1,

        /// <summary>
        /// 注釈の作成、フォームフィールドの入力と署名
        /// </summary>
        CommentFormFillFormSign = 2
    }
}
