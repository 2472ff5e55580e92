namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 給紙元のID。
    /// </summary>
    public enum DtPaperSourceId
    {
        /// <summary>
        /// 上段カセット1
        /// </summary>
        DtPaperSourceIdCassetteUpper1 = 1
    }
}
