namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// BrowserDelayStartUp.xml に格納されたプログラムデータ (コンテキストメニュー定義) のタグ識別ID。
    /// メンバー名はファイル名 (拡張子なし) と同じ。値は 2000 未満。
    /// </summary>
    public enum DtBrowserDelayStartUpXmlTagId
    {
        /// <summary>
        /// コンテキストメニュー定義 (CabinetCanConnectContextMenuList.xml)
        /// </summary>
        CabinetCanConnectContextMenuList = 101,

        /// <summary>
        /// コンテキストメニュー定義 (CabinetContextMenuList.xml)
        /// </summary>
        CabinetContextMenuList = 102,

        /// <summary>
        /// コンテキストメニュー定義 (CabinetFolderContextMenuList.xml)
        /// </summary>
        CabinetFolderContextMenuList = 103,

        /// <summary>
        /// コンテキストメニュー定義 (CabinetRecycleBinContextMenuList.xml)
        /// </summary>
        CabinetRecycleBinContextMenuList = 104,

        /// <summary>
        /// コンテキストメニュー定義 (CabinetTabBlankContextMenuList.xml)
        /// </summary>
        CabinetTabBlankContextMenuList = 105,

        /// <summary>
        /// コンテキストメニュー定義 (CategoryCanConnectContextMenuList.xml)
        /// </summary>
        CategoryCanConnectContextMenuList = 106,

        /// <summary>
        /// コンテキストメニュー定義 (CategoryContextMenuList.xml)
        /// </summary>
        CategoryContextMenuList = 107,

        /// <summary>
        /// コンテキストメニュー定義 (CategoryNewSearchItemContextMenuList.xml)
        /// </summary>
        CategoryNewSearchItemContextMenuList = 108,

        /// <summary>
        /// コンテキストメニュー定義 (CategoryRecycleBinContextMenuList.xml)
        /// </summary>
        CategoryRecycleBinContextMenuList = 109,

        /// <summary>
        /// コンテキストメニュー定義 (CategorySearchItemContextMenuList.xml)
        /// </summary>
        CategorySearchItemContextMenuList = 110,

        /// <summary>
        /// コンテキストメニュー定義 (CheckOutFolderContextMenuList.xml)
        /// </summary>
        CheckOutFolderContextMenuList = 111,

        /// <summary>
        /// コンテキストメニュー定義 (ColumnContextMenuList.xml)
        /// </summary>
        ColumnContextMenuList = 112,

        /// <summary>
        /// コンテキストメニュー定義 (DragAndDropContextMenuList.xml)
        /// </summary>
        DragAndDropContextMenuList = 113,

        /// <summary>
        /// コンテキストメニュー定義 (FaxLibraryContextMenuList.xml)
        /// </summary>
        FaxLibraryContextMenuList = 114,

        /// <summary>
        /// コンテキストメニュー定義 (SubTreeContextMenuList.xml)
        /// </summary>
        SubTreeContextMenuList = 115,

        /// <summary>
        /// コンテキストメニュー定義 (SearchTabContextMenuList.xml)
        /// </summary>
        SearchTabContextMenuList = 116,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCabinetFileContextMenuList.xml)
        /// </summary>
        SelectCabinetFileContextMenuList = 117,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCabinetFolderContextMenuList.xml)
        /// </summary>
        SelectCabinetFolderContextMenuList = 118,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCabinetItemsMixtureContextMenuList.xml)
        /// </summary>
        SelectCabinetItemsMixtureContextMenuList = 119,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCabinetRecycleBinContextMenuList.xml)
        /// </summary>
        SelectCabinetRecycleBinContextMenuList = 120,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCabinetRecycleBinItemContextMenuList.xml)
        /// </summary>
        SelectCabinetRecycleBinItemContextMenuList = 121,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCategoryFileContextMenuList.xml)
        /// </summary>
        SelectCategoryFileContextMenuList = 122,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCategoryRecycleBinItemContextMenuList.xml)
        /// </summary>
        SelectCategoryRecycleBinItemContextMenuList = 123,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCheckOutFolderHomeItemContextMenuList.xml)
        /// </summary>
        SelectCheckOutFolderHomeItemContextMenuList = 124,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCheckOutFolderItemContextMenuList.xml)
        /// </summary>
        SelectCheckOutFolderItemContextMenuList = 125,

        /// <summary>
        /// コンテキストメニュー定義 (SelectCheckOutFolderNetworkDirectItemContextMenuList.xml)
        /// </summary>
        SelectCheckOutFolderNetworkDirectItemContextMenuList = 126,

        /// <summary>
        /// コンテキストメニュー定義 (SelectFaxLibraryItemContextMenuList.xml)
        /// </summary>
        SelectFaxLibraryItemContextMenuList = 127,

        /// <summary>
        /// コンテキストメニュー定義 (SelectSearchCabinetFileContextMenuList.xml)
        /// </summary>
        SelectSearchCabinetFileContextMenuList = 128,

        /// <summary>
        /// コンテキストメニュー定義 (SelectSearchCabinetFolderContextMenuList.xml)
        /// </summary>
        SelectSearchCabinetFolderContextMenuList = 129,

        /// <summary>
        /// コンテキストメニュー定義 (SelectSearchCabinetItemsMixtureContextMenuList.xml)
        /// </summary>
        SelectSearchCabinetItemsMixtureContextMenuList = 130,

        /// <summary>
        /// コンテキストメニュー定義 (SelectSearchCategoryFileContextMenuList.xml)
        /// </summary>
        SelectSearchCategoryFileContextMenuList = 131,

        /// <summary>
        /// コンテキストメニュー定義 (SelectSiteCabinetContextMenuList.xml)
        /// </summary>
        SelectSiteCabinetContextMenuList = 132,

        /// <summary>
        /// コンテキストメニュー定義 (SelectWorkingFolderItemContextMenuList.xml)
        /// </summary>
        SelectWorkingFolderItemContextMenuList = 133,

        /// <summary>
        /// コンテキストメニュー定義 (SiteContextMenuList.xml)
        /// </summary>
        SiteContextMenuList = 134,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionCabinetContextMenuList.xml)
        /// </summary>
        UnselectionCabinetContextMenuList = 135,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionCabinetRecycleBinContextMenuList.xml)
        /// </summary>
        UnselectionCabinetRecycleBinContextMenuList = 136,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionCabinetSearchContextMenuList.xml)
        /// </summary>
        UnselectionCabinetSearchContextMenuList = 137,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionCategoryContextMenuList.xml)
        /// </summary>
        UnselectionCategoryContextMenuList = 138,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionCategoryRecycleBinContextMenuList.xml)
        /// </summary>
        UnselectionCategoryRecycleBinContextMenuList = 139,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionCategorySearchContextMenuList.xml)
        /// </summary>
        UnselectionCategorySearchContextMenuList = 140,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionCheckOutFolderContextMenuList.xml)
        /// </summary>
        UnselectionCheckOutFolderContextMenuList = 141,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionFaxLibraryContextMenuList.xml)
        /// </summary>
        UnselectionFaxLibraryContextMenuList = 142,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionSiteContextMenuList.xml)
        /// </summary>
        UnselectionSiteContextMenuList = 143,

        /// <summary>
        /// コンテキストメニュー定義 (UnselectionWorkingFolderContextMenuList.xml)
        /// </summary>
        UnselectionWorkingFolderContextMenuList = 144
    }
}
