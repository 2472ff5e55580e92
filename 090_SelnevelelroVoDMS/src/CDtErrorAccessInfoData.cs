namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Error library class for AccessInfo
    /// </summary>
    public class CDtErrorAccessInfoData : CDtAccessInfoData
    {
        /// <summary>
        /// Adds no state or behaviour; everything comes from CDtAccessInfoData.
        /// </summary>
        public CDtErrorAccessInfoData()
        {                
        }
    }
}
