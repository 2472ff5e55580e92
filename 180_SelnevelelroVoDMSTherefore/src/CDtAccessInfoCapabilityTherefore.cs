/*
 * Capability type for this plugin; it adds nothing to its base class.
 */
namespace Selnevel.elroVo.DMS.Therefore
{
    using System.Diagnostics.CodeAnalysis;

    internal class CDtAccessInfoCapabilityTherefore : CDtAccessInfoCapability
    {
        public CDtAccessInfoCapabilityTherefore()
        {
        }
    }
}
