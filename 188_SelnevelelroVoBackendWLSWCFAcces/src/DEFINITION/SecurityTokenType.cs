/*
 * UnKnown means the policy named no recognised token type.
 */
namespace Selnevel.elroVo.Backend.WLS.WCFAccess.DEFINITION {
    public enum SecurityTokenType {
        WssSamlV11Token11,
        UnKnown,
    }
}
