using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.RSTRSTR
{
    /// <summary>
    /// Namespaces and element names of the login token service's RST and RSTR bodies.
    /// </summary>
    public static class CDtRSTRSTRNames
    {
        /// <summary>WS-Trust (February 2005) namespace.</summary>
        public const string WST_NS = "http://schemas.xmlsoap.org/ws/2005/02/trust";

        /// <summary>WS-Trust prefix.</summary>
        public const string WST_PREFIX = "wst";

        /// <summary>Login namespace of the sign-in elements.</summary>
        public const string WLS_NS = "http://www.selnevel.com/ns/active/meap/login";

        /// <summary>Login prefix.</summary>
        public const string WLS_PREFIX = "wls";

        /// <summary>WS-Security extension namespace.</summary>
        public const string WSSE_NS = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        /// <summary>WS-Security extension prefix.</summary>
        public const string WSSE_PREFIX = "wsse";

        /// <summary>Value type of a reference to a SAML 1.1 assertion by its ID.</summary>
        public const string SAML_ASSERTION_ID_VALUE_TYPE = "http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.0#SAMLAssertionID";

        /// <summary>RST element.</summary>
        public const string REQUEST_SECURITY_TOKEN = "RequestSecurityToken";

        /// <summary>RSTR element.</summary>
        public const string REQUEST_SECURITY_TOKEN_RESPONSE = "RequestSecurityTokenResponse";

        /// <summary>Context attribute.</summary>
        public const string CONTEXT = "Context";

        /// <summary>Token type element.</summary>
        public const string TOKEN_TYPE = "TokenType";

        /// <summary>Request type element.</summary>
        public const string REQUEST_TYPE = "RequestType";

        /// <summary>Cancel target element.</summary>
        public const string CANCEL_TARGET = "CancelTarget";

        /// <summary>Requested security token element.</summary>
        public const string REQUESTED_SECURITY_TOKEN = "RequestedSecurityToken";

        /// <summary>Sign-in information element.</summary>
        public const string AUTH_INFO = "AuthInfo";

        /// <summary>Sign-in type element.</summary>
        public const string AUTH_TYPE = "AuthType";

        /// <summary>User ID element (Basic2).</summary>
        public const string AUTH_ID = "Id";

        /// <summary>Password element (Basic2).</summary>
        public const string AUTH_PASSWORD = "Password";

        /// <summary>Domain element (Basic2).</summary>
        public const string AUTH_DOMAIN = "Domain";

        /// <summary>Sign-in data element.</summary>
        public const string AUTH_DATA = "AuthenticationData";

        /// <summary>
        /// Writes an element with text, or nothing when the text is null.
        /// </summary>
        /// <param name="i_writer">Writer.</param>
        /// <param name="i_prefix">Prefix.</param>
        /// <param name="i_localName">Local name.</param>
        /// <param name="i_namespace">Namespace.</param>
        /// <param name="i_value">Text.</param>
        public static void WriteElement(XmlWriter i_writer, string i_prefix, string i_localName, string i_namespace, string i_value)
        {
            if (i_value != null)
            {
                i_writer.WriteElementString(i_prefix, i_localName, i_namespace, i_value);
            }
        }

        /// <summary>
        /// Writes a wsse:SecurityTokenReference to a SAML assertion by its ID.
        /// </summary>
        /// <param name="i_writer">Writer.</param>
        /// <param name="i_assertionId">Assertion ID.</param>
        public static void WriteSamlTokenReference(XmlWriter i_writer, string i_assertionId)
        {
            i_writer.WriteStartElement(WSSE_PREFIX, "SecurityTokenReference", WSSE_NS);
            i_writer.WriteStartElement(WSSE_PREFIX, "KeyIdentifier", WSSE_NS);
            i_writer.WriteAttributeString("ValueType", SAML_ASSERTION_ID_VALUE_TYPE);
            i_writer.WriteString(i_assertionId);
            i_writer.WriteEndElement();
            i_writer.WriteEndElement();
        }
    }
}
