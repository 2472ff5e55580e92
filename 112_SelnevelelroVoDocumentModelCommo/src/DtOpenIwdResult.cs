namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// IWDファイルを開いた(変換した)結果
    /// </summary>
    public enum DtOpenIwdResult
    {
        /// <summary>未処理</summary>
        None = 0,

        /// <summary>成功</summary>
        Success,

        /// <summary>変換して開いた</summary>
        ConvertAndOpened,

        /// <summary>成功。プリンタが切り替わった</summary>
        ChangedPrinter,

        /// <summary>成功。プリンタが切り替わり、セキュリティ情報の設定に失敗した</summary>
        ChangedPrinterAndFailedSetSecurityInfo,
    }
}
