namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// Variable document fields types.
    /// </summary>
    public enum DtFieldKind
    {
        /// <summary>
        /// フィールド無し
        /// </summary>
        None,
        /// <summary>
        /// 文字フィールド
        /// </summary>
        Text,
        /// <summary>
        /// 画像フィールド
        /// </summary>
        Image,
    }
}
