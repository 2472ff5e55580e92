namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// 競合処理モード
    /// </summary>
    public enum DtConflictMode
    {
        /// <summary>
        /// 競合処理しない
        /// </summary>
        None = 0,

        /// <summary>
        /// 「Normal」のモード
        /// </summary>
        Normal = 1,

        /// <summary>
        /// 「OutputPrint」のモード
        /// </summary>
        OutputPrint = 2,
    }
}
