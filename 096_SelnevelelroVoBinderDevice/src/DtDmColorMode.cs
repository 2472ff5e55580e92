namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// DEVMODEのカラー(dmColor)。
    /// </summary>
    public enum DtDmColorMode : short
    {
        /// <summary>
        /// モノクロ(DMCOLOR_MONOCHROME)
        /// </summary>
        DtDmColorModeOff = 1,

        /// <summary>
        /// カラー(DMCOLOR_COLOR)
        /// </summary>
        DtDmColorModeOn = 2
    }
}
