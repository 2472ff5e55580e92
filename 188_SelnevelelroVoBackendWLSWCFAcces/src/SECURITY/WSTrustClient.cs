/*
 * Typed WCF client for the token service contract. Each operation sends a prebuilt untyped Message
 * through the ClientBase channel and returns the reply Message unchanged, so building the body and
 * reading the reply are left to the caller. STSClientWrapper uses the binding-and-address
 * constructor; the other constructors take endpoint settings from configuration by name.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY
{
    public class WSTrustClient : ClientBase<IWSTrust>, IWSTrust
    {
        public WSTrustClient()
        {
        }

        public WSTrustClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public WSTrustClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public WSTrustClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public WSTrustClient(Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        #region IWSTrust メンバ

        public Message IssueSecurityToken(Message request)
        {
            return Channel.IssueSecurityToken(request);
        }

        public Message IssueSecurityTokenResponse(Message request)
        {
            return Channel.IssueSecurityTokenResponse(request);
        }

        public Message CancelSecurityToken(Message request)
        {
            return Channel.CancelSecurityToken(request);
        }

        #endregion
    }
}
