namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ナビゲーションペインのタブID。タブ定義XMLの tabId 属性から名前で (Enum.Parse) 引かれます。
    /// </summary>
    public enum DtTabId
    {
        /// <summary>
        /// タブ指定なし (起動時は全タブを作成)
        /// </summary>
        Zero = 0,

        AddressBar,
        CabinetTab,
        PersonalBox,
        Favorite,
        History,
        Search,
        SearchTab,
        SearchConditionTab,
        SearchResult,
        ESearch,
        PropertyTab,
        FaxFolderTab,
        FaxLibraryPlugInArea,
        PCFacsimile,
        Campaign,
        Approach,
        AttachmentManagement,
    }
}
