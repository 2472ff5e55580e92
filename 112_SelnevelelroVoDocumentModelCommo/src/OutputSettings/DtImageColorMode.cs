namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// 画像出力のカラーモードです。設定ファイルには値(int)で保存されます(既定値3はグレースケール)。
    /// </summary>
    public enum DtImageColorMode
    {
        /// <summary>
        /// 自動(カラー/白黒)
        /// </summary>
        AutoColor = 0,

        /// <summary>
        /// カラー
        /// </summary>
        Color = 1,

        /// <summary>
        /// 白黒
        /// </summary>
        Monochrome = 2,

        /// <summary>
        /// グレースケール
        /// </summary>
        GrayScale = 3
    }
}
