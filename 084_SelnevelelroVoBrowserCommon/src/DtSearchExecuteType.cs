namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 検索の実行種別。
    /// </summary>
    public enum DtSearchExecuteType
    {
        Normal,
        General,
        ByProperty,
        ConditionSearch,
        AdvanceSearch,
        EasySearchDetail,
        Bookmark,
    }
}
