namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// DEVMODEの両面印刷(dmDuplex)。
    /// </summary>
    public enum DtDmDuplex : short
    {
        /// <summary>
        /// 片面(DMDUP_SIMPLEX)
        /// </summary>
        DtDmDuplexOn1Side = 1,

        /// <summary>
        /// 両面・長辺とじ(DMDUP_VERTICAL)
        /// </summary>
        DtDmDuplexOn2Side = 2,

        /// <summary>
        /// 両面・短辺とじ(DMDUP_HORIZONTAL)
        /// </summary>
        DtDmDuplexOn3Side = 3
    }
}
