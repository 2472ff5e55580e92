namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataBase
{
    /// <summary>
    /// DB属性
    /// </summary>
    public enum DtDBDataType
    {
        /// <summary>
        /// DB値型：文字列
        /// </summary>
        String = 0,

        /// <summary>
        /// DB値型：数値
        /// </summary>
        Number,

        /// <summary>
        /// DB値型：通貨
        /// </summary>
        Currency,

        /// <summary>
        /// DB値型：日付/時刻
        /// </summary>
        DateTime,
    }
}
