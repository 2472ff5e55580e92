/*
 * WCF contract for the WS-Trust 2005/02 issue and cancel operations on untyped messages, so
 * callers build and read the request and response envelopes themselves. ProtectionLevel None turns
 * off WCF message signing and encryption for every operation.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY {
    [ServiceContract(ProtectionLevel = ProtectionLevel.None)]
    public interface IWSTrust {
        [OperationContract(ProtectionLevel = ProtectionLevel.None, Action = "http://schemas.xmlsoap.org/ws/2005/02/trust/RST/Issue", ReplyAction = "http://schemas.xmlsoap.org/ws/2005/02/trust/RSTR/Issue")]     
        Message IssueSecurityToken(Message request);
        /// <summary>
        /// Sent with the RSTR/Issue action, the same action expected in the reply.
        /// </summary>
        [OperationContract(ProtectionLevel = ProtectionLevel.None, Action = "http://schemas.xmlsoap.org/ws/2005/02/trust/RSTR/Issue", ReplyAction = "http://schemas.xmlsoap.org/ws/2005/02/trust/RSTR/Issue")]
        Message IssueSecurityTokenResponse(Message request);
        [OperationContract(ProtectionLevel = ProtectionLevel.None, Action = "http://schemas.xmlsoap.org/ws/2005/02/trust/RST/Cancel", ReplyAction = "http://schemas.xmlsoap.org/ws/2005/02/trust/RST/CancelResponse")]     
        Message CancelSecurityToken(Message request);
    }
}
