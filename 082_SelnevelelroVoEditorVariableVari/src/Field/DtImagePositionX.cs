namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// 画像フィールドの画像の表示位置
    /// </summary>
    public enum DtImagePositionX
    {
        /// <summary>
        /// 左端
        /// </summary>
        Left,
        /// <summary>
        /// 中央
        /// </summary>
        Center,
        /// <summary>
        /// 右端
        /// </summary>
        Right,
    }
}
