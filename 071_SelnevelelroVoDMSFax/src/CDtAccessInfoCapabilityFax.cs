using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// Capability information class for fax
    /// </summary>
    internal class CDtAccessInfoCapabilityFax : CDtAccessInfoCapability
    {
    }
}
