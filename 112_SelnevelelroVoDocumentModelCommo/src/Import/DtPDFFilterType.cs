namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 画像を PDF に変換するときの圧縮フィルター
    /// </summary>
    public enum DtPDFFilterType
    {
        /// <summary>DCT（JPEG）圧縮</summary>
        DCT,

        /// <summary>JBIG 圧縮</summary>
        JBIG,

        /// <summary>ZIP（Flate）圧縮</summary>
        Zip,

        /// <summary>非可逆圧縮（フィルターはエンジンが選ぶ）</summary>
        Lossy,

        /// <summary>可逆圧縮（フィルターはエンジンが選ぶ）</summary>
        Lossless,
    }
}
