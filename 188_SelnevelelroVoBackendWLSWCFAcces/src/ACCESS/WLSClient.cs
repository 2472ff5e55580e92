/*
 * Entry point for callers: fetches the login policy for an endpoint and obtains or cancels
 * security tokens. It keeps one policy accesser and one token-service accesser that point at the
 * same host and port. When the policy service answers with a redirect, both accessers move to
 * https on the redirect's port together, so later Authenticate calls reach the new port as well.
 * The retry limit comes from the settings file.
 */
using System;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;

using Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    using Selnevel.elroVo.Backend.WLS.WCFAccess.DEFINITION;
    using Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY;

    public class WLSClient {
        private const string SDL_INFO = "This device";
        private const string BASIC_INFO = "Basic Authentication";
        private const string DEPTID_INFO = "DeptID";
        private const string RETRYCOUNT = "RetryCount";
        private const int DEFOULT_RETRY_COUNT = 5;
        private STSAccesser m_sts;
        private PolicyAccesser m_policy;
        private int m_retryCount;
        private int m_maxRetryCount;

        /// <summary>
        /// Only the token service is set up here. m_policy stays null and m_maxRetryCount stays 0,
        /// so GetPolicy needs the two-argument constructor.
        /// </summary>
        public WLSClient(string i_ipAddress) {
            m_sts = new STSAccesser(i_ipAddress, false);
        }

        public WLSClient(string i_ipAddress,string port) {
            WLSConfigFileAccesser configAccessser = new WLSConfigFileAccesser();
            try {
                // A missing RetryCount element gives an empty string, which fails to parse and
                // falls back to 5; any error while reading the file falls back to 5 as well.
                if(!int.TryParse(configAccessser.GetValueData(RETRYCOUNT),out m_maxRetryCount)) {
                    m_maxRetryCount = DEFOULT_RETRY_COUNT;
                }
            } catch(System.IO.FileNotFoundException) {
                m_maxRetryCount = DEFOULT_RETRY_COUNT;
            }catch(System.Exception) {
                m_maxRetryCount = DEFOULT_RETRY_COUNT;
            }
            m_policy = new PolicyAccesser(i_ipAddress,false,port);
            m_sts = new STSAccesser(i_ipAddress,false,port);
        }

        public WLSPolicyInfo GetPolicy(string i_endPoint) {
            try {
                WLSPolicyInfo policyInfo = m_policy.GetPolicy(i_endPoint);
                // The counter is cleared only after a successful fetch.
                m_retryCount = 0;
                return policyInfo;
            } catch (WLSRedirectException e) {
                // Each redirect recurses once more, so with the default limit of 5 the policy
                // service is called at most six times before the redirect is thrown on to the
                // caller.
                if(m_retryCount < m_maxRetryCount) {
                    Uri httpsUrl = new Uri(e.Location);
                    int port = httpsUrl.Port;
                    m_policy.SetSSLPort(port);
                    m_sts.SetSSLPort(port);
                    m_retryCount++;
                    return GetPolicy(i_endPoint);
                }
                throw e;
            }
        }

        public SecurityToken Authenticate(string i_userName,string i_password,string i_netBios,AuthenticationType i_authType) {
            WLSCustomTokenClaims.AuthInfo authInfo = new WLSCustomTokenClaims.AuthInfo();
            authInfo.AuthType = i_authType.ToString();

            SecurityToken token = null;
            MEAPCredential credential = null;

            // Each scheme gets its own credential type and Info text. Unknown matches no case, so
            // no credential is made and null is returned without contacting the token service.
            switch (i_authType) {
                case AuthenticationType.SDL :
                    authInfo.Info = SDL_INFO;
                    credential = new SDLCredential(i_userName,i_password,authInfo.Info);
                    break;
                case AuthenticationType.SDL2:
                    authInfo.Info = SDL_INFO;
                    credential = new SDL2Credential(i_userName, i_password, authInfo.Info);
                    break;
                case AuthenticationType.NTLM:
                    authInfo.Info = i_netBios;
                    credential = new NTLMCredential(i_userName,i_password,i_netBios);
                    break;
                case AuthenticationType.DeptID:
                    authInfo.Info = DEPTID_INFO;
                    credential = new DeptIdCredential(i_userName, i_password);
                    break;
                case AuthenticationType.Basic:
                    authInfo.Info = BASIC_INFO;
                    credential = new BasicCredential(i_userName,i_password,i_netBios);
                    break;
                case AuthenticationType.Basic2:
                    authInfo.Info = BASIC_INFO;
					// Only Basic2 also copies the user name, password and domain into the claims.
					authInfo.ID = i_userName;
					authInfo.Password = i_password;
					authInfo.Domain = i_netBios;
					credential = new Basic2Credential(i_userName, i_password, i_netBios);
                    break;
            }

            if(credential != null) {
                token = m_sts.Authenticate(credential, authInfo);
            }
            return token;
        }

        public void CancelToken(System.IdentityModel.Tokens.SecurityToken i_token) {
            // A null token is ignored.
            if(i_token != null) {
                m_sts.CancelToken(i_token);
            }
        }
    }
}
