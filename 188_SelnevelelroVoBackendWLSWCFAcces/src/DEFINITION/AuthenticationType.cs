/*
 * Member names are matched as text against policy AuthType values.
 */
namespace Selnevel.elroVo.Backend.WLS.WCFAccess.DEFINITION {
    public enum AuthenticationType {
       SDL,
       SDL2,
       NTLM,
       DeptID,
       Basic,
       Basic2,
       Unknown,
    }
}
