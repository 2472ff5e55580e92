using System.Xml;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// XML文字列との相互変換ができるオブジェクトのインターフェースです。
    /// </summary>
    public interface IDtXmlSerializable
    {
        /// <summary>
        /// オブジェクトからXML文字列へのシリアライズを行う。
        /// </summary>
        /// <returns>XML文字列</returns>
        string SerializeXml();

        /// <summary>
        /// XML要素からオブジェクトへのデシリアライズを行う。
        /// </summary>
        /// <param name="i_element">デシリアライズ対象のXML要素</param>
        void DeserializeXml(XmlNode i_element);
    }
}
