namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 表紙挿入のインサーターのアイテム値。
    /// </summary>
    public enum DtAttributeValueOfInsertInserterAttribute : uint
    {
        /// <summary>
        /// 表紙をインサーターから挿入
        /// </summary>
        DtAttributeValueOfInsertInserterAttributeFrontCoverInserter = 1
    }
}
