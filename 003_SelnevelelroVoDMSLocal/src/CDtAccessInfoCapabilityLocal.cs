using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.Local
{
   /// <summary>
    /// Class of local access information client.
    /// </summary>
    [SuppressMessage(SuppressContext.Metrics.MaintainabilityRuleId,
            SuppressContext.Metrics.MaintainabilityRuleScope,
            Justification = "This class must create instance of itself.")]
    public class CDtAccessInfoCapabilityLocal : CDtAccessInfoCapability
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtAccessInfoCapabilityLocal()
        {
            // Nothing have to do.
        }
    }
}
