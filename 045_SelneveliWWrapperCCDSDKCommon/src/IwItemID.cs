namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// CCDSDKのAPIで読み書きする設定(アイテム)のID。
    /// </summary>
    /// <remarks>
    /// SelnevelDeviceModeEx* のAPIに、対象のDEVMODEと一緒に渡す。
    /// </remarks>
    public enum IwItemID : uint
    {
        #region フィールド

        /// <summary>
        /// CCDSDKのAPIのバージョン(上位16ビットがメジャー、下位16ビットがマイナー)。
        /// </summary>
        IW_Item_API_VERSION = 1,

        /// <summary>
        /// デバイス(ドライバ)のバージョン。0x00010000未満はCCDドライバではない。
        /// </summary>
        iwDeviceVer = 2,

        /// <summary>
        /// プリンタ種別(IwPrinterTypeの範囲で判定するドライバID)。
        /// </summary>
        iwPrinterType = 3,

        /// <summary>
        /// FAXモード(1: FAXドライバ)。
        /// </summary>
        iwFaxMode = 4,

        /// <summary>
        /// 小冊子作成(ブックレットメーカ)の有無(1: あり)。
        /// </summary>
        iwBookletMakerState = 5,

        /// <summary>
        /// 製品タイプ。
        /// </summary>
        IW_ITEM_ID_PRODUCT_TYPE = 6,

        /// <summary>
        /// 製品の分類(1: FAX機)。
        /// </summary>
        IW_ITEM_ID_PRODUCTCLASSIFICATION = 7,

        /// <summary>
        /// インクジェットのプロファイルの利用可能な属性(256以上はCCDSDK非対応)。
        /// </summary>
        IW_ITEM_ID_INK_JET_PROFILE_AVAILABLE_ATTRIBUTE = 8,

        /// <summary>
        /// デバイスの種別。
        /// </summary>
        IW_ITEM_ID_DEVICE_TYPE = 9

        #endregion
    }
}
