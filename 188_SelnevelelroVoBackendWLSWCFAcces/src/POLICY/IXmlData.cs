using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY
{
    /// <summary>
    /// Interface for serilizing and deserialization.
    /// </summary>
    public interface IXmlData
    {
        /// <summary>
        /// ConvertXmlData to XmlDocument.
        /// </summary>
        /// <param name="xmlDoc">XmlDocumnet.</param>
        /// <param name="parent">parent element.</param>
        void serialize( XmlDocument xmlDoc,  XmlElement parent );

        /// <summary>
        /// ConvertXmlDocument to WLSCustomTokenClaims.
        /// </summary>
        /// <param name="parent">parent element.</param>
        void deserialize( XmlElement parent );
    }
}
