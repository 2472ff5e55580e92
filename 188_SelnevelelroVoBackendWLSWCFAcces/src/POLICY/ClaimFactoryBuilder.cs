/*
 * Maps a token-type URI to a claims parser: only the custom WLS token type gives a new
 * WLSCustomTokenClaims, and any other value, null included, gives null.
 */
using System.IdentityModel.Selectors;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY
{
    public abstract class ClaimFactoryBuilder
    {
        public static ISecurityTokenClaim getSecurityTokenClaim(string tokenType)
        {
            ISecurityTokenClaim claims = null;

            if (tokenType == "http://www.selnevel.com/tokens/WLS#WLSCustomToken")
            {
                claims = new WLSCustomTokenClaims();
            }
            return claims;
        }
    }
}
