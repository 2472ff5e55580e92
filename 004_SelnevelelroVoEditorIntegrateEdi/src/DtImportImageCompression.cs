namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 取り込み画像の圧縮方式
    /// </summary>
    public enum DtImportImageCompression
    {
        /// <summary>非可逆圧縮</summary>
        Lossy,

        /// <summary>可逆圧縮</summary>
        Lossless,
    }
}
