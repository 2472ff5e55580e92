namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// CCDSDKのアイテムに設定するパラメータ値の定義。
    /// </summary>
    internal static class Parameter
    {
        #region 列挙値

        /// <summary>
        /// モノクロ変換(IwItemID.IwItemIdMonoConversion)の値。
        /// </summary>
        public enum DtParameter_MonoColor : uint
        {
            /// <summary>
            /// 2色印刷
            /// </summary>
            DtParameter_MonoColor_TwoToneColor = 1
        }

        /// <summary>
        /// 製本マージンの調整の値。
        /// </summary>
        public enum DtParameter_BookletMarginAdjust : uint
        {
            /// <summary>
            /// 製本の中央に寄せる
            /// </summary>
            DtParameter_BookletMarginAdjust_ApproachBookletCenter = 1
        }

        /// <summary>
        /// 混載用紙(IwItemID.kMixedPaper_MixedPaper)の値。
        /// </summary>
        public enum DtParameter_SwitchMixedPaper : uint
        {
            /// <summary>
            /// 混載する
            /// </summary>
            DtParameter_SwitchMixedPaper_On = 1
        }

        #endregion
    }
}
