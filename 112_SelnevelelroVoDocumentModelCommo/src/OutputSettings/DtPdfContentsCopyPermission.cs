namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDFの内容のコピー許可です。設定ファイルには値(int)で保存されます(既定値1は許可する)。
    /// </summary>
    public enum DtPdfContentsCopyPermission
    {
        /// <summary>
        /// 許可しない
        /// </summary>
        NotAllowed = 0,

        /// <summary>
        /// 許可する
        /// </summary>
        Approve = 1
    }
}
