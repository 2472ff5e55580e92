namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// Variable document fields DateTime flag.
    /// </summary>
    public enum DtDateTime
    {
        /// <summary>
        /// 日付と時刻（初期値）
        /// </summary>
        DateAndTime,
        /// <summary>
        /// 日付のみ
        /// </summary>
        Date,
        /// <summary>
        /// 時刻のみ
        /// </summary>
        Time,
    }
}
