namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 裏表紙挿入のインサーターのアイテム値。
    /// </summary>
    public enum DtAttributeValueOfBackCoverInsertInserterAttribute : uint
    {
        /// <summary>
        /// 裏表紙をインサーターから挿入
        /// </summary>
        DtAttributeValueOfBackCoverInsertInserterAttributeBackCoverInserter = 1
    }
}
