namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// DEVMODEの有効なメンバを示すフラグ(dmFields)。
    /// </summary>
    [System.Flags]
    public enum DtDmFields : uint
    {
        /// <summary>
        /// dmOrientation(DM_ORIENTATION)
        /// </summary>
        Orientation = 0x1,

        /// <summary>
        /// dmPaperSize(DM_PAPERSIZE)
        /// </summary>
        PaperSize = 0x2,

        /// <summary>
        /// dmPaperLength(DM_PAPERLENGTH)
        /// </summary>
        PaperLength = 0x4,

        /// <summary>
        /// dmPaperWidth(DM_PAPERWIDTH)
        /// </summary>
        PaperWidth = 0x8,

        /// <summary>
        /// dmCopies(DM_COPIES)
        /// </summary>
        Copies = 0x100,

        /// <summary>
        /// dmDefaultSource(DM_DEFAULTSOURCE)
        /// </summary>
        DefaultSource = 0x200,

        /// <summary>
        /// dmColor(DM_COLOR)
        /// </summary>
        Color = 0x800,

        /// <summary>
        /// dmDuplex(DM_DUPLEX)
        /// </summary>
        Duplex = 0x1000
    }
}
