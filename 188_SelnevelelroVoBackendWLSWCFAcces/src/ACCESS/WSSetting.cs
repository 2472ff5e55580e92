/*
 * Holds one service's settings as read from the config file, starting from defaults of port
 * "8000", timeout 100000 and proxy off. Url has no default and stays null until set. Port is kept
 * as text because it goes straight into the URL format string.
 */
namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    internal class WSSetting {
        private const string DEFAULT_PORT = "8000";
        private const int DEFAULT_TIMEOUT = 100000;
        private const bool DEFAULT_PROXY = false;

        private string m_serviceName;
        private string m_url;
        private string m_port;
        private int m_timeout;
        private bool m_proxyFlg;

        /// <summary>
        /// Private so that every setting carries a service name.
        /// </summary>
        private WSSetting() {
        }

        public WSSetting(string i_serviceName) {
            m_serviceName = i_serviceName;
            m_port = DEFAULT_PORT;
            m_timeout = DEFAULT_TIMEOUT;
            m_proxyFlg = DEFAULT_PROXY;
        }

        public string ServiceName {
            get { return m_serviceName; }
        }

        public string Url {
            get { return m_url; }
            set { m_url = value; }
        }

        public string Port {
            get { return m_port; }
            set { m_port = value; }
        }

        public int Timeout {
            get { return m_timeout; }
            set { m_timeout = value; }
        }

        public bool ProxyFlg {
            get { return m_proxyFlg; }
            set { m_proxyFlg = value; }
        }
    }
}
