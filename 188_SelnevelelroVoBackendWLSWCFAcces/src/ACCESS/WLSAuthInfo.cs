/*
 * Holds one AuthInfo entry read from a policy: its auth type name, its main info text and any
 * number of sub-info strings, which WLSPolicyInfo compares when matching domains.
 */
using System.Collections;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    public class WLSAuthInfo {
        private string m_info;
        private ArrayList m_subInfoList;
        private string m_authType;

        public WLSAuthInfo() {
            m_subInfoList = new ArrayList();
        }

        public string Info {
            get { return m_info; }
            set { m_info = value; }
        }

        public ArrayList SubInfoList {
            get { return m_subInfoList; }
            set { m_subInfoList = value; }
        }

        public string AuthType {
            get { return m_authType; }
            set { m_authType = value; }
        }
    }
}
