namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// コマンドの引数オブジェクト。コマンドログ (CDtCommandParameter.ToString) に自身の内容を書き出します。
    /// </summary>
    public interface IDtCommandArgs
    {
        /// <summary>
        /// コマンドログ用の文字列を取得します。
        /// </summary>
        /// <returns>コマンドログ用の文字列</returns>
        string ToCommandLogString();
    }
}
