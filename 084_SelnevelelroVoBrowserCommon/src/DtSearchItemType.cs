namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 検索対象アイテムの種別。
    /// </summary>
    public enum DtSearchItemType
    {
        All,
        File,
        Folder,
    }
}
