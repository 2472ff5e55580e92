namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 排紙トレイ候補取得条件のステープル種別
    /// </summary>
    public enum DtStapleKind
    {
        /// <summary>
        /// ステープルしない
        /// </summary>
        Off = 0,

        /// <summary>
        /// ステープル（ソート）
        /// </summary>
        StapleSort = 1,

        /// <summary>
        /// ステープル（グループ）
        /// </summary>
        StapleGroup = 2,

        /// <summary>
        /// ECOステープル（ソート）
        /// </summary>
        EcoStapleSort = 3,

        /// <summary>
        /// ECOステープル（グループ）
        /// </summary>
        EcoStapleGroup = 4
    }
}
