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
    }
}
