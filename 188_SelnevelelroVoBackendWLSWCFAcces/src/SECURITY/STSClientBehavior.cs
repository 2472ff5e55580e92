using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;
using Selnevel.elroVo.Backend.WLS.RSTRSTR;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY
{
    /// <summary>
    /// Client behavior of the calls made with the device's SAML token: when it carries the token,
    /// each request gets a WS-Security header that refers to the token's assertion by its ID
    /// (AssertionID). The token request itself goes without (false).
    /// </summary>
    public class STSClientBehavior : IEndpointBehavior
    {
        /// <summary>
        /// Whether the requests carry the token reference.
        /// </summary>
        private readonly bool m_isWithToken;

        /// <summary>
        /// Creates the behavior.
        /// </summary>
        /// <param name="i_isWithToken">True when the requests carry the token (AssertionID).</param>
        public STSClientBehavior(bool i_isWithToken)
        {
            m_isWithToken = i_isWithToken;
        }

        /// <summary>
        /// Assertion ID of the SAML token.
        /// </summary>
        public string AssertionID { get; set; }

        /// <summary>Nothing to add to the binding.</summary>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Adds the inspector that writes the token reference.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new CDtSamlHeaderInspector(this));
        }

        /// <summary>Client side only.</summary>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        /// <summary>Nothing to check.</summary>
        public void Validate(ServiceEndpoint endpoint)
        {
        }

        /// <summary>
        /// Writes the WS-Security header with the token reference into each request.
        /// </summary>
        private sealed class CDtSamlHeaderInspector : IClientMessageInspector
        {
            /// <summary>The behavior.</summary>
            private readonly STSClientBehavior m_behavior;

            /// <summary>Creates the inspector.</summary>
            public CDtSamlHeaderInspector(STSClientBehavior i_behavior)
            {
                m_behavior = i_behavior;
            }

            /// <summary>Adds the header when the behavior carries a token.</summary>
            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                if (m_behavior.m_isWithToken && !string.IsNullOrEmpty(m_behavior.AssertionID))
                {
                    request.Headers.Add(new CDtSecurityHeader(m_behavior.AssertionID));
                }
                return null;
            }

            /// <summary>Nothing to do with the reply.</summary>
            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
            }
        }

        /// <summary>
        /// wsse:Security header holding a reference to the SAML assertion.
        /// </summary>
        private sealed class CDtSecurityHeader : MessageHeader
        {
            /// <summary>Assertion ID.</summary>
            private readonly string m_assertionId;

            /// <summary>Creates the header.</summary>
            public CDtSecurityHeader(string i_assertionId)
            {
                m_assertionId = i_assertionId;
            }

            /// <summary>Header name.</summary>
            public override string Name
            {
                get { return "Security"; }
            }

            /// <summary>Header namespace.</summary>
            public override string Namespace
            {
                get { return CDtRSTRSTRNames.WSSE_NS; }
            }

            /// <summary>Writes the token reference.</summary>
            protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
            {
                CDtRSTRSTRNames.WriteSamlTokenReference(writer, m_assertionId);
            }
        }
    }
}
