namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 画像情報の作成モード
    /// </summary>
    public enum DtCreationMode
    {
        /// <summary>
        /// 全て作成
        /// </summary>
        Full,

        /// <summary>
        /// 補完して作成
        /// </summary>
        Complement,

        /// <summary>
        /// 作成可能な範囲のみ作成
        /// </summary>
        PossibleRange,
    }
}
