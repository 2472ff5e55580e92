namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// メタデータの転送種別。メンバー名がメタデータファイルの値になる (CDtMetaDataUtility、CDtMetaDataInfo)。
    /// </summary>
    public enum DtTransferType
    {
        /// <summary>
        /// 転送種別なし
        /// </summary>
        None,

        /// <summary>
        /// 回覧
        /// </summary>
        Circularity,

        /// <summary>
        /// uniFLOW
        /// </summary>
        UniFlow,
    }
}
