namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 製本画像の作成可否
    /// </summary>
    internal enum DtBookletCreationPossibility
    {
        /// <summary>
        /// 作成不可
        /// </summary>
        Impossible,

        /// <summary>
        /// 作成可
        /// </summary>
        Possible,

        /// <summary>
        /// ダミーページを補えば作成可
        /// </summary>
        PossibleWithDummy,
    }
}
