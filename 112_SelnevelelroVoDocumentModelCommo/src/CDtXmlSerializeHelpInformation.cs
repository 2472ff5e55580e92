namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// シリアライズヘルパで使用する、XML要素名とメンバ名の対応情報です。
    /// </summary>
    public class CDtXmlSerializeHelpInformation
    {
        #region プロパティ
        /// <summary>
        /// XML要素名を取得または設定します。
        /// </summary>
        public string XmlElementName { get; set; }

        /// <summary>
        /// XML要素に対応するメンバ名を取得または設定します。
        /// </summary>
        public string MemberDataName { get; set; }
        #endregion
    }
}
