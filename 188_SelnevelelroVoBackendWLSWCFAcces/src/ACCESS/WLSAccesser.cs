/*
 * Holds the service URL and connection options shared by the policy and token-service accessers.
 * Their constructors fill these in through GetSetting and CreateURL. SetRedirectUri and SetSSLPort
 * later rewrite the URL in place, so both need a URL that is already built; an empty one makes the
 * Uri constructor throw.
 */
using System;


namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    internal class WLSAccesser {
        private const string URL_FORMAT = "http://{0}:{1}{2}";
        private const string URL_SSL_FORMAT = "https://{0}:{1}{2}";
        private string m_url = string.Empty;
        private int m_timeout = 60000;
        private bool m_proxy;
        private bool m_mtom;

        public WLSAccesser() {
        }

        public void SetRedirectUri(string i_location) {
            Uri oldUri = new Uri(m_url);
            Uri newUri = new Uri(i_location);
            m_url = newUri.GetLeftPart(UriPartial.Authority) + oldUri.LocalPath;
        }

        public void SetSSLPort(int i_port) {
            Uri oldUri = new Uri(m_url);
            // Always switches to https, keeping the host and path.
            CreateURL(oldUri.Host, i_port.ToString(), oldUri.LocalPath, true);
        }

        protected WSSetting GetSetting(string i_serviceName) {
            try {
                WLSConfigFileAccesser settingAccesser = new WLSConfigFileAccesser();
                return settingAccesser.GetSettingData(i_serviceName);
            } catch (Exception) {
                throw;
            }
        }

        protected void CreateURL(string i_ipAddress, string i_port, string i_url , bool i_requireSsl) {
            if (!i_requireSsl) {
                // i_url is appended directly after the port, so it must start with a slash.
                m_url = string.Format(URL_FORMAT, i_ipAddress, i_port, i_url);
            } else {
                m_url = string.Format(URL_SSL_FORMAT, i_ipAddress, i_port, i_url);
            }
        }

        public string Url {
            get { return m_url; }
            set { m_url = value; }
        }

        public int Timeout {
            get { return m_timeout; }
            set { m_timeout = value; }
        }

        public bool Proxy {
            get { return m_proxy; }
            set { m_proxy = value; }
        }

        public bool Mtom {
            get { return m_mtom; }
            set { m_mtom = value; }
        }
    }
}
