using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY
{
    /// <summary>
    /// Claims of a security token type, read from the policy element that names the token
    /// (ClaimFactoryBuilder picks the implementation by token type, SecurityTokenInfo reads it).
    /// </summary>
    public interface ISecurityTokenClaim
    {
        /// <summary>
        /// Reads the claims from the policy element.
        /// </summary>
        /// <param name="xmlElement">The policy element that names the token.</param>
        void deserialize(XmlElement xmlElement);
    }
}
