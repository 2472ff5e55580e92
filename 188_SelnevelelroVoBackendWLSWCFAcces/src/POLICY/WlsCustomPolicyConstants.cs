/*
 * Qualified names for the custom login policy elements, each placed in the namespace of
 * WlsCustomPolicyQName.
 */
using System;
using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY
{
    /// <summary>
    /// Static fields initialize in textual order, so WlsCustomPolicyQName must stay declared first.
    /// Moving a dependent field above it would read Namespace from a null reference during type
    /// initialization.
    /// </summary>
    internal class WlsCustomPolicyConstants
    {
        //Constants
        public const String ID = "WLSCustomPolicy";

        //WLS Custom Policy
        public static readonly XmlQualifiedName WlsCustomPolicyQName =
            new XmlQualifiedName("wlscp", "http://www.selnevel.com/ns/active/meap/login");

        //Claims           
        public static readonly XmlQualifiedName WlsClaimsQName =
            new XmlQualifiedName("Claims", WlsCustomPolicyQName.Namespace);

        //LoginAppInfo     
        public static readonly XmlQualifiedName WlsLoginAppInfoQName =
            new XmlQualifiedName("LoginAppInfo", WlsCustomPolicyQName.Namespace);

        //AuthInfo      
        public static readonly XmlQualifiedName WlsAuthInfoQName =
            new XmlQualifiedName("AuthInfo", WlsCustomPolicyQName.Namespace);

        //Info            
        public static readonly XmlQualifiedName WlsInfoQName =
            new XmlQualifiedName("Info", WlsCustomPolicyQName.Namespace);

        //AuthType      
        public static readonly XmlQualifiedName WlsAuthTypeQName =
            new XmlQualifiedName("AuthType", WlsCustomPolicyQName.Namespace);
    }
}
