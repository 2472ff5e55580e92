using System.Collections;
using System.Xml;
using System.IdentityModel.Policy;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY {
    /// <summary>
    /// This class represents a model of policy for application found in </policy/app>.
    /// </summary>
    public class WLSAppPolicy : IXmlData {
        /// <summary>  Namespace of the schema </summary>
        public const string        WLS_APP_POLICY_NS                  = "http://selnevel.schema/wls-custom-policy-schema";
        /// <summary>  Information for authentication if it is required.  </summary>
        private bool               _bAuthenticate                     = false;
        /// <summary>  Information for encryption if it is required.  </summary>
        private bool               _bEncrypt                          = false;
        /// <summary>  Information for signature if it is required.  </summary>
        private bool               _bDsig                             = false;
        /// <summary>  Information to sign the signature.  </summary>
        private bool               _bSignTimeStamp                    = false;
        /// <summary>  Information for signature in case of signing the body.  </summary>
        private bool               _bSignBody                         = false;
        /// <summary>  Information for signature in case of signing the action.  </summary>
        private bool               _bSignHeaderAction                 = false;
        /// <summary>  Information for signature in case of signing the messageId.  </summary>
        private bool               _bSignHeaderMessageId              = false;
        /// <summary>  Information for signature in case of signing the replyTo.  </summary>
        private bool               _bSignHeaderReplyTo                = false;
        /// <summary>  Information for signature in case of signing the to.  </summary>
        private bool               _bSignHeaderTo                     = false;
        /// <summary>  Information for access level.  </summary>
        private string             _accessLevel                       = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public WLSAppPolicy() {
        }

        /// <summary>
        /// Information for authentication if it is required.
        /// </summary>
        public bool Authenticate {
            // Every flag starts false, and serialize and deserialize in this class do nothing. A
            // new instance therefore reports no requirement until a caller sets these properties.
            set { _bAuthenticate = value; }
            get { return _bAuthenticate; }
        }

        /// <summary>
        /// Information for encryption if it is required.
        /// </summary>
        public bool Encrypt {
            set { _bEncrypt = value; }
            get { return _bEncrypt; }
        }

        /// <summary>
        /// Information for signature if it is required.
        /// </summary>
        public bool Sign {
            set { _bDsig = value; }
            get { return _bDsig; }
        }

        /// <summary>
        /// Information for signature in case of signing the timestamp.
        /// </summary>
        public bool SignTimeStamp {
            set { _bSignTimeStamp = value; }
            get { return _bSignTimeStamp; }
        }

        /// <summary>
        /// Information for signature in case of signing the body.
        /// </summary>
        public bool SignBody {
            set { _bSignBody = value; }
            get { return _bSignBody; }
        }

        /// <summary>
        /// Information for signature in case of signing the action.
        /// </summary>
        public bool SignHeaderAction {
            set { _bSignHeaderAction = value; }
            get { return _bSignHeaderAction; }
        }
        /// <summary>
        /// Information for signature in case of signing the messageId.
        /// </summary>
        public bool SignHeaderMessageId {
            set { _bSignHeaderMessageId = value; }
            get { return _bSignHeaderMessageId; }
        }

        /// <summary>
        /// Information for signature in case of signing the replyTo.
        /// </summary>
        public bool SignHeaderReplyto {
            set { _bSignHeaderReplyTo = value; }
            get { return _bSignHeaderReplyTo; }
        }

        /// <summary>
        /// Information for signature in case of signing the to.
        /// </summary>
        public bool SignHeaderTo {
            set { _bSignHeaderTo = value; }
            get { return _bSignHeaderTo; }
        }

        /// <summary>
        /// Information for access level
        /// </summary>
        public string AccessLevel {
            // There is no setter and nothing in this class assigns the field, so AccessLevel stays
            // null.
            get { return _accessLevel; }
        }

        /// <summary>
        /// Method to serialize itself to XmlElement
        /// </summary>
        /// <param name="xmlDoc">the document contains the new XmlElement.</param>
        /// <param name="parent">the XmlElement to be a parent element of the new XmlElement.</param>
        public void serialize(XmlDocument xmlDoc, XmlElement parent) {
            // Currently serialize doesn't suported.
        }

        /// <summary>
        /// Method to deserialize itself from XmlElement.
        /// </summary>
        /// <param name="parent">the XmlElement to be a parent element of the new XmlElement.</param>
        public void deserialize(XmlElement parent) {
            // Deserialize is not supported.
        }
    }


    //
    // In the policy of indivisual login application defined in WSSecurityCustomTokenAuthenticator
    // 
    /// <summary>
    /// Policy's part of proactive sessionKey security to be used by specific application.
    /// </summary>
    public class WLSCustomTokenClaims : ISecurityTokenClaim , IXmlData {
        // consts
        /// <summary>  a const of sessionKey security attribute in wls custom policy  </summary>
        public const string  SESSION_KEY_SECURITY_ATTR                  = "SessionKeySecurity";
        /// <summary>  a const of a attribute of login application info  </summary>
        private const string LOGIN_APP_INFO_ATTR                        = "LoginAppInfo";
        /// <summary>  a const of info type attribute  </summary>
        private const string AUTH_INFO_ENTRY_ATTR                       = "AuthInfo";
        /// <summary>  a const of id type attribute  </summary>
        private const string INFO_ATTR                                  = "Info";
        /// <summary>  a const of auth type attribute  </summary>
        private const string AUTH_TYPE_ATTR                             = "AuthType";
        /// <summary>  a const of algorithm attribute of sessionKey security  </summary>
        private const string ALGORITHM_ATTR                             = "Algorithm";

        /// <summary>  SessionKeySecurityPolicy member  </summary>
        private SessionKeySecurityPolicy _sessionKeySecurity = null;

        /// <summary>  List of AuthInfo type to specify information of login application key of string type.  </summary>
        private ArrayList _loginAppInfo;

        /// <summary>
        /// Constructor.
        /// </summary>
        public WLSCustomTokenClaims() {
            // The list is created here and never replaced, so LoginAppInfo is never null.
            // SessionKeySecurityRequirement stays null until deserialize finds exactly one
            // SessionKeySecurity element and the factory returns an instance.
            this._sessionKeySecurity = null;
            this._loginAppInfo = new ArrayList();
        }
        /// <summary>
        /// Gets information to specifiy decrypt session key or not.
        /// </summary>
        public SessionKeySecurityPolicy SessionKeySecurityRequirement {
            get {
                return (this._sessionKeySecurity);
            }
        }

        /// <summary>
        /// Gets information of login application info.
        /// </summary>
        public ArrayList LoginAppInfo {
            get {
                // Returns the live list, not a copy, so entries a caller adds or removes show up
                // here too.
                return (this._loginAppInfo);
            }
        }

        /// <summary>
        /// Method to serialize to XmlElement
        /// </summary>
        /// <param name="xmlDoc">The XmlDocument object.</param>
        /// <param name="parent">The parent XmlElement</param>
        public void serialize(XmlDocument xmlDoc, XmlElement parent) {
        }

        /// <summary>
        /// Method to deserialize from XmlElement
        /// </summary>
        /// <param name="xmlElement">The XmlElement object.</param>
        public void deserialize(XmlElement xmlElement) {
            // GetElementsByTagName searches every descendant, not only direct children, so a
            // nested element with the same name and namespace also counts as a match.
            XmlNodeList nodeList;
            XmlElement innerElement;            

            // SessionKeySecurity
            nodeList = xmlElement.GetElementsByTagName(
                WLSCustomTokenClaims.SESSION_KEY_SECURITY_ATTR,
                WLSAppPolicy.WLS_APP_POLICY_NS);
            // Exactly one match is required. With none or several, the session key policy is left
            // as it was, which is null on a fresh instance.
            if (nodeList.Count == 1) {
                innerElement = (XmlElement) nodeList.Item(0);
                // The Algorithm attribute is looked up in the policy namespace, so an unqualified
                // attribute does not match. A missing attribute yields an empty string, which is
                // still passed to the factory.
                string _securityEncryptAlgorithm = innerElement.GetAttribute(
                    WLSCustomTokenClaims.ALGORITHM_ATTR,
                    WLSAppPolicy.WLS_APP_POLICY_NS);

                this._sessionKeySecurity
                    = SessionKeySecurityPolicy.createSessionKeySecurityInstance(
                        _securityEncryptAlgorithm);
                
                // The factory may return null. In that case the element's content is not read and
                // SessionKeySecurityRequirement stays null.
                if (this._sessionKeySecurity != null) {
                    this._sessionKeySecurity.deserialize(innerElement);
                }
            }

            // LoginAppInfo
            nodeList = xmlElement.GetElementsByTagName(
                WLSCustomTokenClaims.LOGIN_APP_INFO_ATTR,
                WLSAppPolicy.WLS_APP_POLICY_NS);
            // Same exactly-one rule as above: zero or several LoginAppInfo elements add no
            // entries.
            if (nodeList.Count == 1) {
                // The parameter is reused from here on, so the AuthInfo search runs only inside
                // the LoginAppInfo element.
                xmlElement = (XmlElement) nodeList.Item(0);
                nodeList = xmlElement.GetElementsByTagName(
                    WLSCustomTokenClaims.AUTH_INFO_ENTRY_ATTR,
                    WLSAppPolicy.WLS_APP_POLICY_NS);
                // Entries are appended in document order without clearing the list, so
                // deserializing twice into one instance duplicates them.
                foreach (XmlElement authInfoEntryElement in nodeList) {
                    WLSCustomTokenClaims.AuthInfo authInfo = new WLSCustomTokenClaims.AuthInfo();
                    authInfo.deserialize(authInfoEntryElement);
                    this._loginAppInfo.Add(authInfo);
                }
            }
        }


        /// <summary>
        /// A class to hold authentication information
        /// </summary>
        public class AuthInfo : IXmlData {
            /// <summary>  Member of a info type specified among Id, Password and Domain  </summary>
            private string _info;
            /// <summary>  Member of a auth type specified to include the info type</summary>
            private string _authType;

            /// <summary>  User's ID  </summary>
            private string _id;
            /// <summary>  User's password  </summary>
            private string _password;
            /// <summary>  Domain  </summary>
            private string _domain;


            /// <summary>
            /// Constructor
            /// </summary>
            public AuthInfo() {
                // ID, Password and Domain are never read or written by serialize or deserialize;
                // only Info and AuthType are carried in XML.
                this._info = null;
                this._authType = null;
                this._id = null;
                this._password = null;
                this._domain = null;
            }

            /// <summary>
            /// Gets information.
            /// </summary>
            public string Info {
                set { _info = value; }
                get { return _info; }
            }

            /// <summary>
            /// Gets AuthType.
            /// </summary>
            public string AuthType {
                set { _authType = value; }
                get { return _authType; }
            }

            /// <summary>
            /// Gets ID.
            /// </summary>
            public string ID {
                set { _id = value; }
                get { return _id; }
            }

            /// <summary>
            /// Gets Password.
            /// </summary>
            public string Password {
                set { _password = value; }
                get { return _password; }
            }

            /// <summary>
            /// Gets Domain.
            /// </summary>
            public string Domain {
                set { _domain = value; }
                get { return _domain; }
            }


            /// <summary>
            /// Creates AuthInfo element from content of user supplied AuthInfo.
            /// </summary>
            /// <param name="authInfo">The brandnew AuthInfo instance.</param>
            /// <returns>The XML output.</returns>
            public static XmlElement createAuthInfoElement(AuthInfo authInfo) {
                // Each call makes a new document that owns the returned element. To place the
                // element in another document it must be imported first, because AppendChild
                // rejects a node from a different document.
                XmlDocument xmlDoc = new XmlDocument();
                // The first argument of CreateElement is the prefix. The element therefore takes
                // WlsCustomPolicyQName.Name as its prefix, with the local name and namespace of
                // WlsAuthInfoQName.
                XmlElement authInfoElement = xmlDoc.CreateElement(
                    WlsCustomPolicyConstants.WlsCustomPolicyQName.Name,
                    WlsCustomPolicyConstants.WlsAuthInfoQName.Name,
                    WlsCustomPolicyConstants.WlsAuthInfoQName.Namespace);
                authInfo.serialize(xmlDoc, authInfoElement);
                return (authInfoElement);
            }

            /// <summary>
            /// Method to serialize to XmlElement
            /// </summary>
            /// <param name="xmlDoc">The target XmlDocument.</param>
            /// <param name="authInfoElement">The target XmlElement.</param>
            public void serialize(XmlDocument xmlDoc, XmlElement authInfoElement) {
                // Children are written as Info then AuthType. deserialize finds them by name, so
                // it does not rely on this order.
                XmlElement infoElement = xmlDoc.CreateElement(
                    WlsCustomPolicyConstants.WlsCustomPolicyQName.Name,
                    WlsCustomPolicyConstants.WlsInfoQName.Name,
                    WlsCustomPolicyConstants.WlsInfoQName.Namespace);
                    infoElement.InnerText = this._info;

                XmlElement authTypeElement = xmlDoc.CreateElement(
                    WlsCustomPolicyConstants.WlsCustomPolicyQName.Name,
                    WlsCustomPolicyConstants.WlsAuthTypeQName.Name,
                    WlsCustomPolicyConstants.WlsAuthTypeQName.Namespace);
                    authTypeElement.InnerText = this._authType;

                authInfoElement.AppendChild(infoElement);
                authInfoElement.AppendChild(authTypeElement);
            }

            /// <summary>
            /// Method to deserialize from XmlElement
            /// </summary>
            /// <param name="xmlElement">The target XmlElement.</param>
            public void deserialize(XmlElement xmlElement) {
                XmlNodeList nodeList;

                nodeList = xmlElement.GetElementsByTagName(
                    WlsCustomPolicyConstants.WlsInfoQName.Name,
                    WlsCustomPolicyConstants.WlsInfoQName.Namespace);
                // Only a single match is taken. If Info is missing or repeated, the field keeps
                // its previous value (null after construction); AuthType below follows the same
                // rule.
                if (nodeList.Count == 1) {
                    this._info = nodeList.Item(0).InnerText;
                }

                nodeList = xmlElement.GetElementsByTagName(
                    WlsCustomPolicyConstants.WlsAuthTypeQName.Name,
                    WlsCustomPolicyConstants.WlsAuthTypeQName.Namespace);
                if (nodeList.Count == 1) {
                    this._authType = nodeList.Item(0).InnerText;
                }
            }
        }
    }

    //
    // In the policy of indivisual login application defined in WSSecurityCustomTokenAuthenticator
    // 
    /// <summary>
    /// LoginApp Policy to be defined in policy of JAAS Login LoginModule
    /// </summary>
    public class WLSLoginAppPolicy : IXmlData {
        // consts
        /// <summary>  a const of a attribute of login application info  </summary>
        private const string SECURITY_TOKEN_ENTRY_ATTR  = "SecurityToken";
        /// <summary>  a namespace of the wssecurity schema  </summary>
        public const string  WSSECURITY_NS              = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        // member variables
        /// <summary>  
        /// List of SecurityTokenInfo class specifying id and password 
        /// to be used for authenticating logining.  
        /// </summary>
        private ArrayList   _securityTokens;


        /// <summary>
        /// Constructor.
        /// </summary>
        public WLSLoginAppPolicy() {
            this._securityTokens = new ArrayList();
        }


        /// <summary>
        /// Gets List of SecurityTokenInfo.
        /// </summary>
        public ArrayList SecurityTokens {
            get {
                return (this._securityTokens);
            }
        }


        /// <summary>
        /// Method to serialize to XmlElement
        /// </summary>
        /// <param name="xmlDoc">The XmlDocument object.</param>
        /// <param name="parent">The parent XmlElement</param>
        public void serialize(XmlDocument xmlDoc, XmlElement parent) {
        }


        /// <summary>
        /// Method to deserialize from XmlElement.
        /// </summary>
        /// <param name="parent">The parent XmlElement.</param>
        public void deserialize(XmlElement parent) {

            // Collects every SecurityToken element in the WS-Security namespace at any depth, in
            // document order, and appends each to the existing list.
            foreach(XmlElement securityTokenEntryElement in parent.GetElementsByTagName(
                WLSLoginAppPolicy.SECURITY_TOKEN_ENTRY_ATTR,
                WLSLoginAppPolicy.WSSECURITY_NS))
            {
                SecurityTokenInfo securityTokenInfo = new SecurityTokenInfo();
                securityTokenInfo.deserialize(securityTokenEntryElement);
                this._securityTokens.Add(securityTokenInfo);
            }
        }
    }

}
