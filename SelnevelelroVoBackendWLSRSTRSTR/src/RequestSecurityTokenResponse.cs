using System;
using System.Collections.ObjectModel;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.RSTRSTR
{
    /// <summary>
    /// WS-Trust (February 2005) response (RSTR) of the login token service. Read from a reply's
    /// body: the exchange's context, the sign-in data of the next round (when the service asks for
    /// one) and the issued token (a SAML assertion) once sign-in is done. In a multi-round sign-in
    /// the client also sends one back with the next round's data (written as a message body).
    /// </summary>
    public class RequestSecurityTokenResponse : BodyWriter
    {
        #region Constructor

        /// <summary>
        /// Creates an empty response (for the client's next round).
        /// </summary>
        public RequestSecurityTokenResponse()
            : base(true)
        {
        }

        /// <summary>
        /// Reads a response from a reply's body.
        /// </summary>
        /// <param name="i_action">The reply's action (RSTR/Issue or RSTR/Cancel).</param>
        /// <param name="i_reader">Reader at the body's contents.</param>
        /// <param name="i_authType">Sign-in type of the exchange.</param>
        /// <exception cref="XmlException">The body is not a response.</exception>
        public RequestSecurityTokenResponse(string i_action, XmlDictionaryReader i_reader, string i_authType)
            : base(true)
        {
            if (i_reader == null)
            {
                throw new ArgumentNullException("i_reader");
            }
            this.Action = i_action;
            this.AuthType = i_authType;

            i_reader.MoveToContent();
            if (!i_reader.IsStartElement(CDtRSTRSTRNames.REQUEST_SECURITY_TOKEN_RESPONSE, CDtRSTRSTRNames.WST_NS))
            {
                throw new XmlException("Not a RequestSecurityTokenResponse: " + i_reader.LocalName);
            }
            this.Context = i_reader.GetAttribute(CDtRSTRSTRNames.CONTEXT);

            if (i_reader.IsEmptyElement)
            {
                i_reader.Read();
                return;
            }
            i_reader.ReadStartElement();
            while (i_reader.MoveToContent() == XmlNodeType.Element)
            {
                if (i_reader.IsStartElement(CDtRSTRSTRNames.REQUESTED_SECURITY_TOKEN, CDtRSTRSTRNames.WST_NS) && !i_reader.IsEmptyElement)
                {
                    i_reader.ReadStartElement();
                    i_reader.MoveToContent();
                    this.RequestedSecurityToken = readToken(i_reader);
                    i_reader.MoveToContent();
                    i_reader.ReadEndElement();
                }
                else if (i_reader.IsStartElement(CDtRSTRSTRNames.AUTH_DATA, CDtRSTRSTRNames.WLS_NS))
                {
                    this.AuthData = i_reader.ReadElementContentAsString();
                }
                else if (i_reader.IsStartElement(CDtRSTRSTRNames.TOKEN_TYPE, CDtRSTRSTRNames.WST_NS))
                {
                    this.TokenType = i_reader.ReadElementContentAsString();
                }
                else
                {
                    i_reader.Skip();
                }
            }
            i_reader.ReadEndElement();
        }

        #endregion

        #region Properties

        /// <summary>The reply's action.</summary>
        public string Action { get; private set; }

        /// <summary>Sign-in type of the exchange.</summary>
        public string AuthType { get; private set; }

        /// <summary>Token type URI of the issued token.</summary>
        public string TokenType { get; private set; }

        /// <summary>Context of the exchange.</summary>
        public string Context { get; set; }

        /// <summary>Sign-in data of the next round (Base64).</summary>
        public string AuthData { get; set; }

        /// <summary>The issued token (null until sign-in is done).</summary>
        public SecurityToken RequestedSecurityToken { get; private set; }

        #endregion

        #region BodyWriter

        /// <summary>
        /// Writes the wst:RequestSecurityTokenResponse element of the client's next round.
        /// </summary>
        /// <param name="writer">The body's writer.</param>
        protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
        {
            writer.WriteStartElement(CDtRSTRSTRNames.WST_PREFIX, CDtRSTRSTRNames.REQUEST_SECURITY_TOKEN_RESPONSE, CDtRSTRSTRNames.WST_NS);
            if (this.Context != null)
            {
                writer.WriteAttributeString(CDtRSTRSTRNames.CONTEXT, this.Context);
            }
            CDtRSTRSTRNames.WriteElement(writer, CDtRSTRSTRNames.WLS_PREFIX, CDtRSTRSTRNames.AUTH_DATA, CDtRSTRSTRNames.WLS_NS, this.AuthData);
            writer.WriteEndElement();
        }

        #endregion

        #region Private

        /// <summary>
        /// Reads the issued token (a SAML assertion, checked against the signing key it carries).
        /// </summary>
        /// <param name="i_reader">Reader at the token.</param>
        /// <returns>The token.</returns>
        private static SecurityToken readToken(XmlDictionaryReader i_reader)
        {
            SecurityTokenResolver resolver = SecurityTokenResolver.CreateDefaultSecurityTokenResolver(
                new ReadOnlyCollection<SecurityToken>(new SecurityToken[0]), false);
            return WSSecurityTokenSerializer.DefaultInstance.ReadToken(i_reader, resolver);
        }

        #endregion
    }
}
