namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// DEVMODEの用紙の向き(dmOrientation)。CCDSDKの用紙向きのアイテム値も同じ値。
    /// </summary>
    public enum DtDmPaperOrient : short
    {
        /// <summary>
        /// 縦(DMORIENT_PORTRAIT)
        /// </summary>
        Portrait = 1,

        /// <summary>
        /// 横(DMORIENT_LANDSCAPE)
        /// </summary>
        Landscape = 2
    }
}
