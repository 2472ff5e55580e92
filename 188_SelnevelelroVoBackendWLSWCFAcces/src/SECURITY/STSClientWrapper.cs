/*
 * Runs the client side of a WS-Trust exchange with a security token service over WCF.
 * IssueMEAPSecurityToken drives a challenge-response loop: the caller's security context produces
 * authentication data, the service replies with a context and further data, and the loop ends once
 * a token arrives or two messages have been sent. CancelToken sends one Cancel request for a SAML
 * token's assertion id. Each operation builds a new WSTrustClient and adds a process-wide
 * certificate callback through ServicePointManager, which it removes in finally.
 */
using System;
using System.IdentityModel.Tokens;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics;
using System.Net;
using System.Net.Security;
using System.Xml;
using System.Web.Services.Protocols;
using System.Security.Cryptography.X509Certificates;

using Selnevel.elroVo.Backend.WLS.RSTRSTR;
using Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY;
using Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY
{
    internal class STSClientWrapper
    {
        //define value
        private const string FORMAT_RST_URI       = "http://atom.com/Authentication/{0}";
        /// <summary>
        /// Joins a namespace and a local name with "#"; with SamlV11Token11QName this gives its
        /// namespace followed by "#SAMLV1.1".
        /// </summary>
        private const string FORMAT_TOKEN         = "{0}#{1}";
        /// <summary>
        /// Caps the messages that IssueMEAPSecurityToken sends: one RST, then at most one RSTR,
        /// whether or not a token came back.
        /// </summary>
        private const int    REQUEST_MAX_CNT      = 2;

        private Uri m_endpoint = null;
        private bool m_proxy;
        private bool m_mtom;
        private int m_timeout = 60000;
        /// <summary>
        /// Replaced by a new client on every issue or cancel call, so the instance only holds the
        /// latest one.
        /// </summary>
        private WSTrustClient m_client;

        /// <summary>
        /// Only the endpoint is checked. Timeout, proxy and MTOM are stored as given and passed to
        /// ClientSamlHttpBinding on each call.
        /// </summary>
        public STSClientWrapper(Uri i_endpoint, int i_timeout, bool i_proxy, bool i_mtom)
        {
            if (i_endpoint == null)
            {
                throw new Exception("Illegal Endpoint.");
            }
            m_endpoint = i_endpoint;
            m_timeout = i_timeout;
            m_proxy = i_proxy;
            m_mtom = i_mtom;
        }

        public SecurityToken IssueMEAPSecurityToken(
            MEAPSecCtx              i_mpSecCtx,
            WLSCustomTokenClaims.AuthInfo  i_authInfo)
        {
            SecurityToken result = null;
            // These argument checks run before the try block, so a null argument throws without
            // Close being called on the context.
            if (i_mpSecCtx == null)
            {
                throw new ArgumentNullException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " Error Illegal SecurityContext.");
            }
            if (i_authInfo == null)
            {
                throw new ArgumentNullException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " Error Illegal AuthInfo.");
            }

            RequestSecurityToken request = null;
            RequestSecurityTokenResponse response = null;
            int requestCnt = 0;

            MEAPSecCtxData receivedData = null;
            MEAPSecCtxData sendData = null;
            RemoteCertificateValidationCallback certCallback = null;

            try
            {
                //非接続SSL対策
                bool ssl = false;
                // The binding is told to use SSL only when the endpoint scheme is https, compared
                // ignoring case.
                if (String.Compare("https", m_endpoint.Scheme, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ssl = true;
                }
                else
                {
                    ssl = false;
                }

                EndpointAddress endpointAddress = new EndpointAddress(m_endpoint);
                ClientSamlHttpBinding binding = new ClientSamlHttpBinding(m_timeout, m_proxy, m_mtom, ssl);

                m_client = new WSTrustClient(binding, endpointAddress);

                STSClientBehavior behavior = new STSClientBehavior(false);
                m_client.Endpoint.Behaviors.Add(behavior);

                //Initialize
                i_mpSecCtx.Initialize();

                // Each pass first calls Authenticate with the data from the previous reply, which
                // is null on the first pass. Trace: pass one sends an RST Issue and counts 1. If
                // no token came back, the reply's AuthData is wrapped for the context, and pass
                // two sends an RSTR IssueResponse and counts 2, after which the loop always ends.
                while (true)
                {

                    //Authenticate
                    sendData = i_mpSecCtx.Authenticate(receivedData);

                    //Send RSTR/Issue
                    if (request == null)
                    {
                        // Built only on the first pass; the later pass reuses it only for its
                        // Context.
                        request = new RequestSecurityToken();
                        request.RequestType = "http://schemas.xmlsoap.org/ws/2005/02/trust/Issue";
                        request.TokenType = String.Format(FORMAT_TOKEN,
                                                          SamlV11Constants.SamlV11Token11QName.Namespace,
                                                          SamlV11Constants.SamlV11Token11QName.Name);
                        // A fresh context URI identifies this exchange until the service's reply
                        // replaces it.
                        request.Context = this.generateRSTContext().ToString();

                        //AuthenticateInformation
                        request.AuthInfo = i_authInfo.Info;

                        //AuthenticateType
                        request.AuthType = i_authInfo.AuthType;

                        //AuthenticationData
                        if (i_authInfo.AuthType == "Basic2")
                        {
                            // Only the Basic2 auth type sends ID, password and domain alongside
                            // AuthData; every other type sends AuthData alone.
                            request.AuthId = i_authInfo.ID;
                            request.AuthPassword = i_authInfo.Password;
                            request.AuthDomain = i_authInfo.Domain;
                            request.AuthData = (sendData as MEAPSecCtxData).AuthDataXml.InnerText;
                        }
                        else
                        {
                            request.AuthData = (sendData as MEAPSecCtxData).AuthDataXml.InnerText;
                        }

                        //Sending
                        Message message = Message.CreateMessage(
                            MessageVersion.Soap12WSAddressingAugust2004,
                            "http://schemas.xmlsoap.org/ws/2005/02/trust/RST/Issue",
                            request);

                        //ヘッダの「Expectプロパティ」はfalseにしてください。trueだと「Expect=100-continue」ヘッダが送信される。
                        ServicePointManager.Expect100Continue = false;
                        certCallback = new RemoteCertificateValidationCallback(RemoteCertValidate);
                        // Registered on the process-wide ServicePointManager, so it applies to
                        // connections across the process until finally removes it.
                        ServicePointManager.ServerCertificateValidationCallback += certCallback;

                        Message reply;

                        // Makes the client's channel the current operation context for the
                        // duration of the call.
                        using (new OperationContextScope(this.m_client.InnerChannel))
                        {
                            try
                            {
                                reply = m_client.IssueSecurityToken(message);
                            }
                            catch (ProtocolException ex)
                            {
                                // An HTTP 400 under the ProtocolException becomes a SoapException
                                // with an empty fault code. Any other failure is rethrown with
                                // throw, which keeps its stack.
                                WebException webEx = ex.InnerException as WebException;
                                if (webEx != null)
                                {
                                    HttpWebResponse response2 = webEx.Response as HttpWebResponse;
                                    if (response2 != null && response2.StatusCode == HttpStatusCode.BadRequest)
                                    {
                                        XmlQualifiedName code = new XmlQualifiedName();
                                        throw new SoapException("HTTP400.BadRequest.", code);
                                    }
                                }
                                throw;
                            }
                        }

                        XmlDictionaryReader reader = reply.GetReaderAtBodyContents();

                        //put information of RSTRSTR 
                        response = new RequestSecurityTokenResponse("http://schemas.xmlsoap.org/ws/2005/02/trust/RST/Issue", reader, i_authInfo.AuthType);
                        // After this count, request.Context takes the service's context, so the
                        // follow-up RSTR continues the same exchange.
                        requestCnt++;

                        //セッションキーを設定
                        request.Context = response.Context;

                    }

                    //Send RSTR/IssueResponse
                    else
                    {
                        response = new RequestSecurityTokenResponse();
                        // Carries the context that the service returned in its first reply.
                        response.Context = request.Context;
                        response.AuthData = (sendData as MEAPSecCtxData).AuthDataXml.InnerText;

                        //Sending
                        Message message = Message.CreateMessage(
                            MessageVersion.Soap12WSAddressingAugust2004,
                            "http://schemas.xmlsoap.org/ws/2005/02/trust/RSTR/Issue",
                            response);

                        Message reply;

                        using (new OperationContextScope(this.m_client.InnerChannel))
                        {
                            try
                            {
                                reply = m_client.IssueSecurityTokenResponse(message);
                            }
                            catch (ProtocolException ex)
                            {
                                WebException webEx = ex.InnerException as WebException;
                                if (webEx != null)
                                {
                                    // Reads the error body to its end and discards it before
                                    // checking the status.
                                    using (var stream = webEx.Response.GetResponseStream())
                                    using (var streamReader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
                                    {
                                        streamReader.ReadToEnd();
                                    }


                                    HttpWebResponse response2 = webEx.Response as HttpWebResponse;
                                    if (response2 != null && response2.StatusCode == HttpStatusCode.BadRequest)
                                    {
                                        XmlQualifiedName code = new XmlQualifiedName();
                                        throw new SoapException("HTTP400.BadRequest.", code);
                                    }
                                }
                                throw;
                            }
                        }
                        XmlDictionaryReader reader = reply.GetReaderAtBodyContents();

                        //put information of RSTRSTR 
                        response = new RequestSecurityTokenResponse("http://schemas.xmlsoap.org/ws/2005/02/trust/RSTR/Issue", reader, i_authInfo.AuthType);
                        // The second reply is parsed the same way, so its RequestedSecurityToken
                        // decides the result below.
                        requestCnt++;
                    }

                    //Exit condition
                    if (response.RequestedSecurityToken != null || requestCnt >= REQUEST_MAX_CNT)
                    {
                        // Leaves on a token or on reaching REQUEST_MAX_CNT; the cap ends the loop
                        // even if the service's reply carries more AuthData.
                        break;
                    }

                    //Get authentication data
                    receivedData = new MEAPSecCtxData();
                    // Wraps the service's AuthData text in a wls:AuthenticationData element, the
                    // form handed to Authenticate on the next pass.
                    XmlDocument xmlDoc = new XmlDocument();
                    XmlElement AuthDataXml = xmlDoc.CreateElement(
                        WSTrustElementNames.WLS_PREFIX, 
                        WSTrustElementNames.WS_TRUST_AUTH_DATA_PARENT_ELEMENT_KEY, 
                        WSTrustElementNames.WLS_NS);
                    AuthDataXml.InnerText = response.AuthData;

                    receivedData.AuthDataXml = AuthDataXml;
                }

                //Get Token
                if (response.RequestedSecurityToken != null)
                {
                    result = response.RequestedSecurityToken;
                }
                else
                {
                    // Reaching the cap without a token ends in an exception rather than a null
                    // return.
                    throw new Exception("Illegal SecurityToken.");
                }
            }
            finally
            {
                // certCallback is only set once the first request is about to be sent, so this
                // check covers failures before that point. Close runs on every path that entered
                // the try.
                if (certCallback != null)
                {
                    ServicePointManager.ServerCertificateValidationCallback -= certCallback;
                }
                //Close
                i_mpSecCtx.Close();
            }

            return result;
        }

        /// <summary>
        /// Sends a single Cancel request for the assertion id of a SAML token. The reply is parsed,
        /// but nothing is returned.
        /// </summary>
        public void CancelToken(SecurityToken i_token)
        {
            if (i_token == null)
            {
                throw new Exception("Illegal SecurityToken.");
            }

            //非接続対策
            bool ssl = false;
            if (String.Compare("https", m_endpoint.Scheme, StringComparison.Ordinal) == 0)
            {
                ssl = true;
            }
            else
            {
                ssl = false;
            }

            EndpointAddress endpointAddress = new EndpointAddress(m_endpoint);
            ClientSamlHttpBinding binding = new ClientSamlHttpBinding(m_timeout, m_proxy, m_mtom, ssl);

            m_client = new WSTrustClient(binding, endpointAddress);

            // Unlike issuing, the behavior is built with true and is given the assertion id below.
            STSClientBehavior behavior = new STSClientBehavior(true);
            m_client.Endpoint.Behaviors.Add(behavior);

            SamlSecurityToken samlToken = i_token as SamlSecurityToken;

            //set AssertionId
            behavior.AssertionID = samlToken.Assertion.AssertionId;
            
            //create RST
            RequestSecurityToken request = new RequestSecurityToken();

            //set necessary parameters
            request.TokenType = String.Format(FORMAT_TOKEN,
                                              SamlV11Constants.SamlV11Token11QName.Namespace,
                                              SamlV11Constants.SamlV11Token11QName.Name);
            request.RequestType = "http://schemas.xmlsoap.org/ws/2005/02/trust/Cancel";
            // A fresh context URI, since a cancel is a one-message exchange.
            request.Context = this.generateRSTContext().ToString();
            request.AssertionID = samlToken.Assertion.AssertionId;

            //Sending
            Message message = Message.CreateMessage(
                MessageVersion.Soap12WSAddressingAugust2004,
                "http://schemas.xmlsoap.org/ws/2005/02/trust/RST/Cancel",
                request);

            //ヘッダの「Expectプロパティ」はfalseにしてください。trueだと「Expect=100-continue」ヘッダが送信される。
            ServicePointManager.Expect100Continue = false;
            // Registered just before the try, so finally always pairs the removal with this
            // registration.
            RemoteCertificateValidationCallback certCallback = new RemoteCertificateValidationCallback(RemoteCertValidate);
            ServicePointManager.ServerCertificateValidationCallback += certCallback;

            try
            {
                using (new OperationContextScope(this.m_client.InnerChannel))
                {
                    Message reply = m_client.CancelSecurityToken(message);
                    XmlDictionaryReader reader = reply.GetReaderAtBodyContents();
                    // The reply is run through RequestSecurityTokenResponse with an empty auth
                    // type, and the resulting object is not kept.
                    new RequestSecurityTokenResponse("http://schemas.xmlsoap.org/ws/2005/02/trust/RSTR/Cancel", reader, "");
                    Trace.WriteLine("CancelSecurityToken end.");
                }
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback -= certCallback;
            }
        }

        /// <summary>
        /// Puts a new GUID in place of {0} in FORMAT_RST_URI, so every request gets a distinct
        /// context URI.
        /// </summary>
        private Uri generateRSTContext()
        {
            return new Uri(String.Format(FORMAT_RST_URI, System.Guid.NewGuid()));
        }

        /// <summary>
        /// Accepts the server certificate only when no SSL policy errors were reported; a name
        /// mismatch or a chain failure rejects it.
        /// </summary>
        private bool RemoteCertValidate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }

    /// <summary>
    /// Keeps the token and policy it is given in private fields and uses the base SamlAssertion's
    /// parameterless constructor.
    /// </summary>
    public class WLSClientAssertion : SamlAssertion
    {
        private SecurityToken _securityToken = null;
        private WLSAppPolicy _webServicePolicy = null;

        public WLSClientAssertion(SecurityToken i_token, WLSAppPolicy i_webServicePolicy)
        {
             this._securityToken = i_token;
             this._webServicePolicy = i_webServicePolicy;
        }
    }
}
