namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 排紙先の拡張ID。
    /// </summary>
    public enum DtOutputBinExtID : uint
    {
        /// <summary>
        /// スタックトレイ
        /// </summary>
        StackTray = 0x100
    }
}
