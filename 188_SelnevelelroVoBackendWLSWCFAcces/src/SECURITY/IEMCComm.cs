/*
 * WCF contract for sending an untyped message to the ImportData action. ProtectionLevel None turns
 * off WCF signing and encryption.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY {
    [ServiceContract(ProtectionLevel = ProtectionLevel.None)]
    public interface IEMCComm {
        [OperationContract(ProtectionLevel = ProtectionLevel.None, Action = "http://www.selnevel.com/ns/active/ams/ImportData")]
        Message ImportData(Message request);
    }
}
