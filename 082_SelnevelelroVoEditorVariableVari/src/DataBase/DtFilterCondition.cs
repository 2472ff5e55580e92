namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataBase
{
    /// <summary>
    /// フィルタ条件
    /// </summary>
    public enum DtFilterCondition
    {
        /// <summary>
        /// より小さい
        /// </summary>
        Less = 0,

        /// <summary>
        /// より大きい
        /// </summary>
        Greater,

        /// <summary>
        /// と等しいもしくは小さい
        /// </summary>
        LessOrEqual,

        /// <summary>
        /// と等しいもしくは大きい
        /// </summary>
        GreaterOrEqual,

        /// <summary>
        /// と等しい
        /// </summary>
        Equal,

        /// <summary>
        /// と等しくない
        /// </summary>
        NotEqual,

        /// <summary>
        /// 一致
        /// </summary>
        LIKE
    }
}
