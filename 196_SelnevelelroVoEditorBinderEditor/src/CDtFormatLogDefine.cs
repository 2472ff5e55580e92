namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// ログ出力の書式に使う文字列の定義です。
    /// クラス名とメソッド名は「クラス名.メソッド名」、引数と戻り値は「Argument1 = 値」「Return1 = 値」の形で出力します。
    /// </summary>
    internal static class CDtFormatLogDefine
    {
        /// <summary>クラス名の後に付けてメソッド名と区切る文字列</summary>
        internal const string LOG_CLASS_NAME_METHOD_NAME_SUFFIX = CDtDefines.LOG_METHOD_NAME_SEPARATOR;

        /// <summary>引数番号の前に付ける文字列</summary>
        internal const string ARGUMENT_PREFIX = "Argument";

        /// <summary>引数番号の後に付ける文字列</summary>
        internal const string ARGUMENT_SUFFIX = "";

        /// <summary>戻り値番号の前に付ける文字列</summary>
        internal const string RESULT_PREFIX = "Return";

        /// <summary>戻り値番号の後に付ける文字列</summary>
        internal const string RESULT_SUFFIX = "";

        /// <summary>引数がnullの例外を記録する書式（{0}：例外メッセージ）</summary>
        internal const string EXCEPTION_ARGUMENT_NULL_FORMAT = "ArgumentNullException : {0}";
    }
}
