namespace Selnevel.iW.Wrapper.CCDSDK.Managed
{
    /// <summary>
    /// CCDSDK(Version 2 のAPI)の定義値。
    /// </summary>
    public static class CIwCCD2Define
    {
        #region 定数

        /// <summary>
        /// APIのバージョン 5.00(IwItemID.IW_Item_API_VERSIONの値。上位16ビットがメジャー、下位16ビットがマイナー)。
        /// これより古いCCDSDKはサポートしない。
        /// </summary>
        public const uint IW_API_VERSION_V2_VALUE_5 = 0x00050000;

        #endregion
    }
}
