namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// メタデータのスキーマチェックから外す項目 (CDtMetaDataUtility.SaveMetaData)。
    /// </summary>
    public enum DtUnSchemaCheckedItem
    {
        /// <summary>
        /// すべてチェックする
        /// </summary>
        None,

        /// <summary>
        /// 文書パスをチェックしない
        /// </summary>
        DocumentPath,
    }
}
