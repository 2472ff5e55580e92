/*
 * Reads a security token description out of an XML element. deserialize copies the token type and
 * issuer from WS-Security elements into a string table. It then asks ClaimFactoryBuilder for a
 * claims object that matches the type, and lets that object parse the same element. Callers read
 * the results through getSecurityTokenAttr and Claims, which are only filled once deserialize has
 * run.
 */
using System;
using System.IdentityModel.Selectors;
using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY
{
    public class SecurityTokenInfo : IXmlData
    {
        /// <summary>
        /// Same string that ClaimFactoryBuilder compares against; only a TokenType with exactly
        /// this text gets a claims object.
        /// </summary>
        public const string CUSTOM_TOKEN_VALUE = "http://www.selnevel.com/tokens/WLS#WLSCustomToken";

        public const String TOKEN_TYPE_ATTR = "TokenType";
        public const String TOKEN_ISSUER_ATTR = "TokenIssuer";
        public const String CLAIMS_ATTR = "Claims";

        // for ClaimType defined in XML definition file.
        private System.Collections.Hashtable _securityTokenAttrs;

        private ISecurityTokenClaim _claims;

        public SecurityTokenInfo()
        {
            this._securityTokenAttrs = new System.Collections.Hashtable();
            this._claims = null;
        }

        public void serialize(XmlDocument xmlDoc, XmlElement parent)
        {
        }

        public void deserialize(XmlElement xmlElement)
        {
            XmlNodeList nodeList;

            // GetElementsByTagName searches all descendants, not just children. A value is stored
            // only when exactly one match exists, so a missing or repeated element leaves that key
            // unset.
            nodeList = xmlElement.GetElementsByTagName(SecurityTokenInfo.TOKEN_TYPE_ATTR, 
                       "http://docs.oasis-open.org/wss/2004/01/" + "oasis-200401-wss-wssecurity-secext-1.0.xsd");
            if (nodeList.Count == 1)
            {
                XmlElement element = (XmlElement)nodeList.Item(0);
                this._securityTokenAttrs[SecurityTokenInfo.TOKEN_TYPE_ATTR] = element.InnerText;
            }

            nodeList = xmlElement.GetElementsByTagName(SecurityTokenInfo.TOKEN_ISSUER_ATTR, 
                       "http://docs.oasis-open.org/wss/2004/01/" + "oasis-200401-wss-wssecurity-secext-1.0.xsd");
            if (nodeList.Count == 1)
            {
                XmlElement element = (XmlElement)nodeList.Item(0);
                this._securityTokenAttrs[SecurityTokenInfo.TOKEN_ISSUER_ATTR] = element.InnerText;
            }

            // With no TokenType stored, the lookup returns null, the factory returns null for it,
            // and Claims stays null.
            this._claims = ClaimFactoryBuilder.getSecurityTokenClaim(getSecurityTokenAttr(SecurityTokenInfo.TOKEN_TYPE_ATTR));

            if (_claims != null)
            {
                this._claims.deserialize(xmlElement);
            }
        }

        public string getSecurityTokenAttr(string attr)
        {
            // Returns null for any attribute that deserialize did not store, because a Hashtable
            // indexer gives null for an absent key.
            return (string)this._securityTokenAttrs[attr];
        }

        public ISecurityTokenClaim Claims {
            get { return this._claims; }
        }
    }
}
