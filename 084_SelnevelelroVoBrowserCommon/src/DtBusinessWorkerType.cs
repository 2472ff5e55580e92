/*
 * Numbers navigation pane business operations; only the numeric value crosses the plugin boundary,
 * so each member's position is part of the contract.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ナビゲーションペインのプラグインの業務処理番号
    /// (<see cref="CDtNavigationPanePlugInPointManager.GetBusinessWorker(string, int)"/> に数値で渡します)。
    /// </summary>
    /// <remarks>
    /// プラグインは、この数値を BusinessWorker 定義XMLの Id 属性と照合して業務処理を生成します。
    /// </remarks>
    public enum DtBusinessWorkerType
    {
        /// <summary>
        /// Numbering starts at 1 and each following member adds one, e.g. ActionFolder_PasteMove is
        /// 2 and UpdateWorkingFolderBusinessWorker is 39; inserting or reordering members shifts
        /// every later number and breaks the match with existing XML Ids.
        /// </summary>
        ActionFolder_PasteCopy = 1,
        ActionFolder_PasteMove,
        ActionFolder_PasteRename,
        ActionFolder_PasteWorkingFolder,
        ApplicationCommand,
        Cabinet_LibraryData,
        Cabinet_Watcher,
        CommonDialogCheckExecutable,
        CopyOutputFile,
        DetachWorkingFolderFromWorkingFolder,
        ExportFile,
        FileExport,
        FileImport,
        FileRemote_RemoteExportWork,
        GetBrowserItemData,
        GetSelectedItemsFilePaths,
        ID_REFLECT_SYSTEM_SETTING,
        Import,
        LibraryPropertyEditing,
        MbrHolderFileFinalize,
        PdfMerge,
        PropertySelectPanel,
        RegisterActionFolder,
        SaveAsFile,
        SaveAsFilePathCreate,
        SaveAsFilePathCreateWorker,
        SelectedItemControl,
        Send,
        SetDBManagerCrawlScope,
        SetExtractSettings,
        TypeC,
        TypeD,
        UpdateBrowserItemData,
        UpdateFaxLibraryItemBusinessWorker,
        UpdateFaxLibraryItemEventBusinessWorker,
        UpdateItemBusinessWorker,
        UpdateItemEventBusinessWorker,
        UpdateIwx,
        UpdateWorkingFolderBusinessWorker,
    }
}
