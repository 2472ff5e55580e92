namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 折り上限数を取得する中綴じ製本方法の種別
    /// </summary>
    public enum DtBookletDivideSetting
    {
        /// <summary>
        /// Off
        /// </summary>
        None = 0,

        /// <summary>
        /// ホッチキス（中とじ）
        /// </summary>
        SaddleStech = 1,

        /// <summary>
        /// 折り
        /// </summary>
        Fole = 2
    }
}
