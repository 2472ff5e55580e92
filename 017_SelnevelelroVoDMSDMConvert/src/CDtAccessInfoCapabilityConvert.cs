namespace Selnevel.elroVo.DMS.DMConvert
{
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.iW.Common.Library.Data;
    using System.Windows;
    using Selnevel.elroVo.DMS;

    /// <summary>
    /// This class define convert capabilities of user interface.
    /// </summary>
    public class CDtAccessInfoCapabilityConvert : CDtAccessInfoCapability
    {
    }
}
