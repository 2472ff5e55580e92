/*
 * Qualified names for SAML 1.1 assertions and their WS-Security token profile. SamlAssertionQName
 * and AuthnStatementQName copy SamlV11QName.Namespace, so SamlV11QName must stay declared above
 * them for static initialization to see a non-null value.
 */
using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY
{
    public class SamlV11Constants
    {
        //WS-Security
        public static readonly XmlQualifiedName SamlV11ValueTypeQName =
            new XmlQualifiedName("SAMLAssertionID", "http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.0");
        /// <summary>
        /// STSClientWrapper formats this through "{0}#{1}", giving the token-profile-1.1 namespace
        /// followed by "#SAMLV1.1" as the requested token type.
        /// </summary>
        public static readonly XmlQualifiedName SamlV11Token11QName =
            new XmlQualifiedName("SAMLV1.1", "http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1");
        
        //SAML 1.1       
        public static readonly XmlQualifiedName SamlV11QName =
            new XmlQualifiedName("samlv11", "urn:oasis:names:tc:SAML:1.0:assertion");
        
        //SAML Assertion       
        public static readonly XmlQualifiedName SamlAssertionQName =
            new XmlQualifiedName("Assertion", SamlV11QName.Namespace);
        /// <summary>
        /// These attribute names carry a null namespace, which XmlQualifiedName stores as an empty
        /// string, so they name attributes with no namespace.
        /// </summary>
        public static readonly XmlQualifiedName SamlAssertionIdAttrQName =
            new XmlQualifiedName("AssertionID", null);
        public static readonly XmlQualifiedName SamlAssertionMajorVersionAttrQName =
            new XmlQualifiedName("MajorVersion", null);
        public static readonly XmlQualifiedName SamlAssertionMinorVersionAttrQName =
            new XmlQualifiedName("MinorVersion", null);
        public static readonly XmlQualifiedName SamlAssertionIssueInstantAttrQName =
            new XmlQualifiedName("IssueInstant", null);
        public static readonly XmlQualifiedName SamlAssertionIssuerAttrQName =
            new XmlQualifiedName("Issuer", null);
        
        //SAML Authn Statement              
        public static readonly XmlQualifiedName AuthnStatementQName =
            new XmlQualifiedName("AuthenticationStatement", SamlV11QName.Namespace);
    }
}
