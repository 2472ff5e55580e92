namespace Selnevel.elroVo.DocumentModel.Common.AnnotationConvert
{
    /// <summary>
    /// フォントの丸め込み設定を示します。
    /// </summary>
    public enum DtRoundedSettings
    {
        /// <summary>
        /// 丸め込みが発生していない設定
        /// </summary>
        None = 0,

        /// <summary>
        /// 丸め込み
        /// </summary>
        Roundeded = 1,

        /// <summary>
        /// フォントを含む丸め込み(フォント情報の変更でフォントが置き換え)
        /// </summary>
        RoundededFont = 2,

        /// <summary>
        /// RGBの丸め込み(RGBをCMYKに丸め込み) ※アノテーションには無い
        /// </summary>
        RoundededRGB = 4,

        /// <summary>
        /// 設定なし(例：ベースファイルのデフォルトアノテーション)
        /// </summary>
        NoSettings = 128
    }
}
