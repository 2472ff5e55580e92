using System.ServiceModel.Channels;
using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.RSTRSTR
{
    /// <summary>
    /// WS-Trust (February 2005) request for a security token (RST), as the login token service
    /// takes it: the request and token types, the exchange's context, the sign-in information
    /// and data in the login namespace, and for a cancel request the SAML assertion to cancel.
    /// Written as a message body (Message.CreateMessage).
    /// </summary>
    public class RequestSecurityToken : BodyWriter
    {
        #region Constructor

        /// <summary>
        /// Creates an empty request.
        /// </summary>
        public RequestSecurityToken()
            : base(true)
        {
        }

        #endregion

        #region Properties

        /// <summary>Request type (Issue or Cancel URI).</summary>
        public string RequestType { get; set; }

        /// <summary>Token type URI.</summary>
        public string TokenType { get; set; }

        /// <summary>Context of the exchange.</summary>
        public string Context { get; set; }

        /// <summary>Sign-in information (the device's policy entry information).</summary>
        public string AuthInfo { get; set; }

        /// <summary>Sign-in type (DeptID, Basic, Basic2, SDL, SDL2, NTLM).</summary>
        public string AuthType { get; set; }

        /// <summary>User ID (Basic2).</summary>
        public string AuthId { get; set; }

        /// <summary>Password (Basic2).</summary>
        public string AuthPassword { get; set; }

        /// <summary>Domain (Basic2).</summary>
        public string AuthDomain { get; set; }

        /// <summary>Sign-in data of this round (Base64).</summary>
        public string AuthData { get; set; }

        /// <summary>Assertion ID of the SAML token to cancel.</summary>
        public string AssertionID { get; set; }

        #endregion

        #region BodyWriter

        /// <summary>
        /// Writes the wst:RequestSecurityToken element.
        /// </summary>
        /// <param name="writer">The body's writer.</param>
        protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
        {
            writer.WriteStartElement(CDtRSTRSTRNames.WST_PREFIX, CDtRSTRSTRNames.REQUEST_SECURITY_TOKEN, CDtRSTRSTRNames.WST_NS);
            if (this.Context != null)
            {
                writer.WriteAttributeString(CDtRSTRSTRNames.CONTEXT, this.Context);
            }
            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WST_PREFIX, CDtRSTRSTRNames.TOKEN_TYPE, CDtRSTRSTRNames.WST_NS, this.TokenType);
            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WST_PREFIX, CDtRSTRSTRNames.REQUEST_TYPE, CDtRSTRSTRNames.WST_NS, this.RequestType);

            if (this.AssertionID != null)
            {
                // <wst:CancelTarget><wsse:SecurityTokenReference><wsse:KeyIdentifier ValueType="...#SAMLAssertionID">id
                writer.WriteStartElement(CDtRSTRSTRNames.WST_PREFIX, CDtRSTRSTRNames.CANCEL_TARGET, CDtRSTRSTRNames.WST_NS);
                CDtRSTRSTRNames.WriteSamlTokenReference(writer, this.AssertionID);
                writer.WriteEndElement();
            }

            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WLS_PREFIX, CDtRSTRSTRNames.AUTH_INFO, CDtRSTRSTRNames.WLS_NS, this.AuthInfo);
            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WLS_PREFIX, CDtRSTRSTRNames.AUTH_TYPE, CDtRSTRSTRNames.WLS_NS, this.AuthType);
            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WLS_PREFIX, CDtRSTRSTRNames.AUTH_ID, CDtRSTRSTRNames.WLS_NS, this.AuthId);
            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WLS_PREFIX, CDtRSTRSTRNames.AUTH_PASSWORD, CDtRSTRSTRNames.WLS_NS, this.AuthPassword);
            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WLS_PREFIX, CDtRSTRSTRNames.AUTH_DOMAIN, CDtRSTRSTRNames.WLS_NS, this.AuthDomain);
            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WLS_PREFIX, CDtRSTRSTRNames.AUTH_DATA, CDtRSTRSTRNames.WLS_NS, this.AuthData);
            writer.WriteEndElement();
        }

        #endregion
    }
}
