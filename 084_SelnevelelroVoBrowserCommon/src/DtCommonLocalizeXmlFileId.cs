namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 共通 (Common) ローカライズデータフォルダのXMLファイルの識別ID。
    /// 値は 2000 以上 10000 未満 (プログラムデータでもユーザ設定でもない)。
    /// </summary>
    public enum DtCommonLocalizeXmlFileId
    {
        /// <summary>
        /// メタデータプロパティ (MetaDataProperties.xml)
        /// </summary>
        MetaDataProperties = 2001
    }
}
