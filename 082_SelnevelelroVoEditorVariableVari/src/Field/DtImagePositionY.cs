namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// 画像フィールドの画像の表示位置
    /// </summary>
    public enum DtImagePositionY
    {
        /// <summary>
        /// 上
        /// </summary>
        Up,
        /// <summary>
        /// 中央
        /// </summary>
        Center,
        /// <summary>
        /// 下
        /// </summary>
        Down,
    }
}
