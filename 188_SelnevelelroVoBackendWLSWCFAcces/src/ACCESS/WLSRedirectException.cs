/*
 * Carries a redirect target; WLSClient takes its port to move both services to https and retry.
 */
using System;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    public class WLSRedirectException : System.Exception {
        private string m_location;

        public WLSRedirectException(string i_location) {
            m_location = i_location;
        }

        public string Location {
            get { return m_location; }
        }
    }
}
