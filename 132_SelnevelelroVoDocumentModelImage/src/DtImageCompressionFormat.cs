namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像保存形式
    /// </summary>
    public enum DtImageCompressionFormat : int
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 可逆圧縮
        /// </summary>
        Lossless = 1,

        /// <summary>
        /// 非可逆圧縮
        /// </summary>
        Lossy = 2,
    }
}
