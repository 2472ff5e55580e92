/*
 * Front end for getting and cancelling tokens at a security token service. Authenticate checks its
 * arguments, turns the credential into the matching security context, and hands it with the auth
 * info to a new STSClientWrapper, whose issuing exchange returns the token. CancelToken builds a
 * wrapper for the given URL in the same way and asks it to cancel. The timeout, proxy and MTOM
 * values given to the public constructor are passed unchanged to every wrapper.
 */
using System;
using System.IdentityModel.Tokens;
using System.Reflection;

using Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY;
using Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY
{
    public class WLSSecurity
    {
        private bool m_proxy;
        private bool m_mtom;
        private int m_timeout = 60000;

        //private constractor
        private WLSSecurity()
        {
        }

        public WLSSecurity(int i_timeout, bool i_proxy, bool i_mtom)
        {
            m_timeout = i_timeout;
            m_proxy = i_proxy;
            m_mtom = i_mtom;
        }

        public SecurityToken Authenticate(
            string i_stsUrl,
            MEAPCredential i_credential,
            WLSCustomTokenClaims.AuthInfo i_authInfo)
        {
            // A null or empty URL is rejected here; a malformed one instead makes the Uri
            // constructor throw UriFormatException below.
            if (i_stsUrl == null || i_stsUrl.Length == 0)
            {
                throw new InvalidOperationException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name +
                    " Error Illegal URL.");
            }

            if (i_credential == null)
            {
                throw new InvalidOperationException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name +
                    " Error Illegal Credential.");
            }

            if (i_authInfo == null)
            {
                throw new InvalidOperationException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " Error Illegal AuthInfo.");
            }

            // Gives null for an unrecognised credential type, and IssueMEAPSecurityToken then
            // throws ArgumentNullException before any network call.
            MEAPSecCtx mpSecCtx = this.getSecurityContext(i_credential);

            // A new wrapper per call, so no client or channel state carries over between
            // authentications.
            STSClientWrapper stsClient = new STSClientWrapper(new Uri(i_stsUrl), m_timeout, m_proxy, m_mtom);
            return stsClient.IssueMEAPSecurityToken(mpSecCtx, i_authInfo);

        }

        public void CancelToken(string i_stsUrl, SecurityToken i_securityToken)
        {
            if (i_stsUrl == null || i_stsUrl.Length == 0)
            {
                throw new InvalidOperationException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name +
                    " Error Illegal URL.");
            }

            if (i_securityToken == null)
            {
                throw new InvalidOperationException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " Error No SecurityToken.");
            }

            STSClientWrapper stsClient = new STSClientWrapper(new Uri(i_stsUrl), m_timeout, m_proxy, m_mtom);
            stsClient.CancelToken(i_securityToken);
        }


        #region private method

        /// <summary>
        /// The type checks run in order and the first match wins, so a subclass of a type tested
        /// earlier takes that earlier branch. No match leaves the result null.
        /// </summary>
        private MEAPSecCtx getSecurityContext(MEAPCredential i_credential)
        {
            MEAPSecCtx mpSecCtx = null;

            if (i_credential is NTLMCredential)
            {
                mpSecCtx = new MEAPSecCtxNTLM(i_credential);
            }
            else if (i_credential is SDLCredential)
            {
                mpSecCtx = new MEAPSecCtxSDL(i_credential);
            }
            else if (i_credential is SDL2Credential)
            {
                mpSecCtx = new MEAPSecCtxSDL2(i_credential);
            }
            else if (i_credential is BasicCredential)
            {
                mpSecCtx = new MEAPSecCtxBasic(i_credential);
            }
            else if (i_credential is Basic2Credential)
            {
                mpSecCtx = new MEAPSecCtxBasic2(i_credential);
            }
            else if (i_credential is DeptIdCredential)
            {
                mpSecCtx = new MEAPSecCtxDeptId(i_credential);
            }

            return mpSecCtx;
        }

        #endregion

    }

    /// <summary>
    /// Element names and the namespace used to wrap authentication data in XML. STSClientWrapper
    /// builds a wls:AuthenticationData element from WLS_PREFIX,
    /// WS_TRUST_AUTH_DATA_PARENT_ELEMENT_KEY and WLS_NS to pass the service's reply back into the
    /// security context. WLS_NS is the same string as the namespace in WlsCustomPolicyConstants.
    /// The protected constructor means only a subclass can create an instance.
    /// </summary>
    public abstract class WSTrustElementNames
    {
        protected WSTrustElementNames()
        {
        }
        public static readonly string XMLNS = "xmlns:";
        public static readonly string WLS_NS = "http://www.selnevel.com/ns/active/meap/login";
        public static readonly string WLS_PREFIX = "wls";
        public static readonly string WS_TRUST_AUTH_DATA_PARENT_ELEMENT_KEY = "AuthenticationData";
        public static readonly string WLS_BASIC2_ELEMENT_KEY = "BasicAuthenticationData";
        public static readonly string WLS_BASIC_ELEMENT_KEY_ID = "Id";
        public static readonly string WLS_BASIC_ELEMENT_KEY_PASSWORD = "Password";
        public static readonly string WLS_BASIC_ELEMENT_KEY_DOMAIN = "Domain";
        public static readonly string CLIENT_SESSION_NONCE_ELEMENT_KEY = "SessionNonce";
    }
}
