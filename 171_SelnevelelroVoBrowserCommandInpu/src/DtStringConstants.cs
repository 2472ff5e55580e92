namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// ログ出力で使用する文字列定数です。
    /// </summary>
    internal static class DtStringConstants
    {
        /// <summary>
        /// 値が null であることを表す文字列
        /// </summary>
        public const string NULL = "null";
    }
}
