namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataBase
{
    /// <summary>
    /// 論理演算
    /// </summary>
    public enum DtLogicOperator
    {
        /// <summary>
        /// AND
        /// </summary>
        AND = 0,

        /// <summary>
        /// OR
        /// </summary>
        OR,

        /// <summary>
        /// なし（初期値）
        /// </summary>
        NONE
    }
}
