/*
 * Parses a Policy returned by the policy service into a list of WLSAuthInfo entries and a token
 * type, then answers whether a given auth type, NTLM domain or token type is offered. The
 * constructor walks the whole subtree under the first child of each of the two policy elements,
 * custom policy first, and adds an entry for every AuthInfo element it finds. Tag names are
 * compared by local name, ordinal and case-sensitive, so namespace prefixes are ignored but case
 * must match.
 */
using System;
using System.Collections;
using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.ACCESS {
    using Selnevel.elroVo.Backend.WLS.WCFAccess.DEFINITION;
    public class WLSPolicyInfo {
        public static readonly string TAG_AUTH_INFO = "AuthInfo";
        public static readonly string TAG_INFO = "Info";
        public static readonly string TAG_SUB_INFO = "SubInfo";
        public static readonly string TAG_AUTH_TYPE = "AuthType";
        public static readonly string TAG_PROTECTION_TOKEN = "ProtectionToken";

        Policy m_policy;
        ArrayList m_authInfoList;
        SecurityTokenType m_tokenType = SecurityTokenType.UnKnown;

        /// <summary>
        /// Kept private so that every instance is built from a Policy.
        /// </summary>
        private WLSPolicyInfo() {
        }

        public WLSPolicyInfo(Policy i_policy) {
            m_policy = i_policy;
            m_authInfoList = new ArrayList();
            // Both policy elements and their first children must be present; otherwise this throws
            // NullReferenceException.
            readPolicy(m_policy.LoginAppCustomPolicy.FirstChild);
            readPolicy(m_policy.WsSecurity11LoginAppPolicy.FirstChild);
        }

        public bool MatchAuthType(AuthenticationType i_authType) {
            bool matched = false;
            foreach ( WLSAuthInfo authInfo in m_authInfoList) {
                // The enum name, e.g. "NTLM", must equal the AuthType text exactly, including
                // case.
                if (string.Compare(i_authType.ToString(), authInfo.AuthType) == 0) {
                    matched = true;
                    break;
                }
            }
            return matched;
        }

        public bool MatchDomainInfo(string i_netBIOS,string i_domainName) {
            bool matched = false;
            foreach (WLSAuthInfo authInfo in m_authInfoList) {
                // Only entries whose AuthType is exactly "NTLM" are checked.
                if (string.Compare(authInfo.AuthType, AuthenticationType.NTLM.ToString()) == 0) {
                    if (matchDomainInfo(authInfo, i_netBIOS, i_domainName)) {
                        matched = true;
                        break;
                    }
                }
            }
            return matched;
        }

        public bool MatchTokenType(SecurityTokenType i_tokenType) {
            bool matched = false;
            if(m_tokenType == i_tokenType) {
                matched = true;
            }
            return matched;
        }

        private void readPolicy(XmlNode i_node) {
            foreach (XmlNode node in i_node.ChildNodes) {
                if (node != null) {
                    XmlNodeType nodeType = node.NodeType;
                    if (nodeType == XmlNodeType.Element) {
                        if (string.Compare(node.LocalName, TAG_AUTH_INFO) == 0) {
                            readAuthInfo(node.ChildNodes);
                        } else if( string.Compare(node.LocalName,TAG_PROTECTION_TOKEN) == 0) {
                            readTokenType(node.ChildNodes);
                        }
                    }
                    // Recursion also descends into AuthInfo and ProtectionToken elements, so
                    // nested ones are read too.
                    readPolicy(node);
                }
            }
        }

        private void readAuthInfo(XmlNodeList i_nodeList) {
            bool setData = false;
            WLSAuthInfo authInfo = new WLSAuthInfo();
            // Only direct children are read. A repeated Info or AuthType keeps the last value,
            // each SubInfo is appended, and an AuthInfo with none of the three tags is dropped.
            foreach (XmlNode node in i_nodeList) {
                if (string.Compare(node.LocalName, TAG_INFO) == 0) {
                    authInfo.Info = node.InnerText;
                    setData = true;
                } else if (string.Compare(node.LocalName, TAG_SUB_INFO) == 0) {
                    authInfo.SubInfoList.Add(node.InnerText);
                    setData = true;
                } else if (string.Compare(node.LocalName, TAG_AUTH_TYPE) == 0) {
                    authInfo.AuthType = node.InnerText;
                    setData = true;
                }
            }
            if (setData) {
                m_authInfoList.Add(authInfo);
            }
        }

        private void readTokenType(XmlNodeList i_nodeList) {
            foreach (XmlNode node in i_nodeList) {
                // Searches depth-first for an element named after WssSamlV11Token11. The break
                // ends only the current level, and once the type is set it never returns to
                // UnKnown.
                if(string.Compare(node.LocalName,SecurityTokenType.WssSamlV11Token11.ToString()) == 0) {
                    m_tokenType = SecurityTokenType.WssSamlV11Token11;
                    break;
                }else {
                    readTokenType(node.ChildNodes);
                }
            }
        }

        private bool matchDomainInfo(WLSAuthInfo i_authInfo, string i_netBIOS, string i_domainName) {
            bool matched = false;
            // The entry matches if Info or any SubInfo equals either the NetBIOS name or the
            // domain name, ignoring case; e.g. Info "CORP" matches i_domainName "corp".
            if ( string.Compare(i_authInfo.Info, i_netBIOS,StringComparison.OrdinalIgnoreCase) == 0 ||
                 string.Compare(i_authInfo.Info,i_domainName,StringComparison.OrdinalIgnoreCase) == 0) {
                matched = true;
            }else {
                foreach (string subinfo in i_authInfo.SubInfoList) {
                    if(string.Compare(subinfo, i_netBIOS,StringComparison.OrdinalIgnoreCase) == 0 ||
                       string.Compare(subinfo,i_domainName,StringComparison.OrdinalIgnoreCase) == 0) {
                        matched = true;
                        break;
                    }
                }
            }
            return matched;
        }

        public Policy Policy {
            get { return m_policy; }
        }

        public ArrayList AuthInfoList {
            get { return m_authInfoList; }
        }

        public SecurityTokenType TokenType {
            get { return m_tokenType; }
        }
    }
}
