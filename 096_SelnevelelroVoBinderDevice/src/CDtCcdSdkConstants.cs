namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// CCDSDKのアイテムに設定する値の定義。
    /// </summary>
    internal static class CDtCcdSdkConstants
    {
        #region 列挙値

        /// <summary>
        /// 製本印刷処理(IwItemID.ITEM_ID_BookletPrintingProcess)の値。
        /// </summary>
        public enum ITEM_VALUE_BookletPrintingProcess : uint
        {
            /// <summary>
            /// 用紙ごとに印刷し直す
            /// </summary>
            SHEETREPRINTING = 1
        }

        /// <summary>
        /// 用紙選択(IwItemID.DtPaperSelectionID)の値。
        /// </summary>
        public static class ITEM_VALUE_PaperSelection
        {
            /// <summary>
            /// 用紙選択の種類(PSType)。
            /// </summary>
            public enum PaperSelection : uint
            {
                /// <summary>
                /// スタック
                /// </summary>
                STACK = 3
            }
        }

        #endregion
    }
}
