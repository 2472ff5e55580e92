/*
 * Builds the token service URL from the "STS" section of the settings file, then passes
 * authentication and token cancellation to a WLSSecurity object that is made on first use and then
 * kept. The URL is handed over on every call, so later changes from SetSSLPort take effect.
 * Timeout, Proxy and Mtom are read only once, when that object is made.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Net.Security;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Web.Services;


namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    using Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY;
    using Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX;
    using Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY;

    internal class STSAccesser : WLSAccesser {
        private const string CONFIG_STS = "STS";
        private WLSSecurity m_wlsSecurity;

        public STSAccesser(string i_ipAddress, bool i_requireSsl) {
            WSSetting wsSetting = GetSetting(CONFIG_STS);
            CreateURL(i_ipAddress, wsSetting.Port, wsSetting.Url, i_requireSsl);
            Timeout = wsSetting.Timeout;
            Proxy = wsSetting.ProxyFlg;
            Mtom = false;
        }

        /// <summary>
        /// Same as the other constructor, except the given port replaces the configured one. Mtom
        /// is not set here, so it keeps its starting value of false.
        /// </summary>
        public STSAccesser(string i_ipAddress, bool i_requireSsl, string port) {
            WSSetting wsSetting = GetSetting(CONFIG_STS);
            CreateURL(i_ipAddress, port, wsSetting.Url, i_requireSsl);
            Timeout = wsSetting.Timeout;
            Proxy = wsSetting.ProxyFlg;
        }

        public System.IdentityModel.Tokens.SecurityToken Authenticate(MEAPCredential i_credential, WLSCustomTokenClaims.AuthInfo i_authInfo) {
            if (m_wlsSecurity == null) {
                m_wlsSecurity = new WLSSecurity(Timeout, Proxy, Mtom);
            }
            return m_wlsSecurity.Authenticate(Url, i_credential, i_authInfo);
        }

        public void CancelToken(System.IdentityModel.Tokens.SecurityToken i_securityToken) {
            if (m_wlsSecurity == null) {
                m_wlsSecurity = new WLSSecurity(Timeout, Proxy, Mtom);
            }
            m_wlsSecurity.CancelToken(Url, i_securityToken);
        }
    }
}
