namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Browser共通のXMLドキュメントクラスが例外に使用するメッセージ
    /// </summary>
    internal static class AppResource
    {
        /// <summary>
        /// 必須の属性が無い ({0}:ノード名、{1}:属性名)
        /// </summary>
        internal const string X01_003 = "The attribute '{1}' of the node '{0}' does not exist.";

        /// <summary>
        /// XMLデータの形式が正しくない ({0}:詳細)
        /// </summary>
        internal const string X01_006 = "The XML data is invalid. {0}";

        /// <summary>
        /// XMLファイルの読込に失敗した
        /// </summary>
        internal const string X01_007 = "Failed to load the XML file.";
    }
}
