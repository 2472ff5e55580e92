namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 変換ファイルを残すか否か (<see cref="CDtSystemSettingXmlDocument.IsReservedConvertFile"/>)。
    /// SystemSetting.xml には名前で読み書きします。
    /// </summary>
    public enum DtReservedType
    {
        /// <summary>
        /// 残す
        /// </summary>
        Reserve,

        /// <summary>
        /// 変換元のファイル (ネイティブ形式) を残す。旧版の設定値 true から変換した値
        /// </summary>
        Native,

        /// <summary>
        /// 変換後の PDF だけを残す。旧版の設定値 false から変換した値
        /// </summary>
        Pdf,

        /// <summary>
        /// 変換元のファイルを残さない (変換後のファイルで置き換える)
        /// </summary>
        OverWrite,

        /// <summary>
        /// 先頭のファイルを変換後のファイルで上書きし、ほかのファイルは残す
        /// </summary>
        OverWriteOriginalFile,

        /// <summary>
        /// 分割ファイルを残さない (PDF分割ダイアログのログ)
        /// </summary>
        NotReserved,

        /// <summary>
        /// 1ページ単位分割で元ファイルを削除だけ予約する
        /// </summary>
        DeleteOnly,

        /// <summary>
        /// 変換で元ファイルを削除する (DeleteFile が元ファイルを削除する種別)
        /// </summary>
        Conversion,

        /// <summary>
        /// クリップボード経由の操作 (元ファイルを削除しない。PDFコマンドの既定値)
        /// </summary>
        Clipboard,

        /// <summary>
        /// Excel変換
        /// </summary>
        Excel,

        /// <summary>
        /// JPEG変換
        /// </summary>
        Jpeg,

        /// <summary>
        /// TIFF変換
        /// </summary>
        TiffConvert,

        /// <summary>
        /// Officeファイル変換
        /// </summary>
        OfficeFile,

        /// <summary>
        /// ページの反転・結合
        /// </summary>
        Bind,

        /// <summary>
        /// 選択した形式への変換
        /// </summary>
        Selected,

        /// <summary>
        /// ページ抽出
        /// </summary>
        Extract,
    }
}
