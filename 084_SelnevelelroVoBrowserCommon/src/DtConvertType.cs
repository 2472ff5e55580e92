namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// メタデータの画像変換指示 (CDtMetaDataInfo.Convert)。メンバー名がメタデータの値になる。
    /// </summary>
    public enum DtConvertType
    {
        /// <summary>
        /// 指示なし
        /// </summary>
        None,

        /// <summary>
        /// 変換しない (元のまま)
        /// </summary>
        Original,

        /// <summary>
        /// PDF に変換 (前処理)
        /// </summary>
        PdfPre,

        /// <summary>
        /// PDF に変換 (後処理)
        /// </summary>
        PdfPost,
    }
}
