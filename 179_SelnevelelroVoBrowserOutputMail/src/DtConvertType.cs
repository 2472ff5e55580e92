namespace Selnevel.elroVo.Browser.Output.Mail
{
    /// <summary>
    /// メール出力時の変換種類
    /// </summary>
    public enum DtConvertType : int
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// オリジナル
        /// </summary>
        Original = 1,

        /// <summary>
        /// 変換
        /// </summary>
        Convert = 2,

        /// <summary>
        /// ショートカット
        /// </summary>
        Shortcut = 3,

        /// <summary>
        /// 実行時に指定
        /// </summary>
        Designation = 4,
    }
}
