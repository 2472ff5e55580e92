namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取込対象ファイル情報(CDtConvertData)の種類
    /// </summary>
    public enum ConvertFileKind
    {
        /// <summary>画像ファイル</summary>
        Image,

        /// <summary>PDFファイル</summary>
        PDF,

        /// <summary>アプリケーションファイル</summary>
        App,

        /// <summary>IWDファイル</summary>
        Iwd,

        /// <summary>バインダーファイル</summary>
        Binder,

        /// <summary>IWEファイル</summary>
        Iwe,

        /// <summary>種類なし</summary>
        None,
    }
}
