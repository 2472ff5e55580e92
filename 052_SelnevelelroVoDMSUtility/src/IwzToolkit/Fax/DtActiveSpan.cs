namespace Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax
{
    /// <summary>
    /// 有効期間: how far back a fax library keeps its send history, in months (the crawler reads
    /// the history from today minus this many months).
    /// </summary>
    public enum DtActiveSpan
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 1か月
        /// </summary>
        Months1 = 1,

        /// <summary>
        /// 3か月
        /// </summary>
        Months3 = 3,

        /// <summary>
        /// 6か月
        /// </summary>
        Months6 = 6,

        /// <summary>
        /// 12か月 (default)
        /// </summary>
        Months12 = 12,

        /// <summary>
        /// 24か月
        /// </summary>
        Months24 = 24,
    }
}
