namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// アプリケーションの印刷情報フラグのアイテム値。
    /// </summary>
    public enum DtAttributeValueOfAppPrintInfoFlag : uint
    {
        /// <summary>
        /// オン
        /// </summary>
        DtAttributeValueOfAppPrintInfoFlagOn = 1
    }
}
