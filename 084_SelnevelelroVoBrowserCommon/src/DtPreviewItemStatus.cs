namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビュー対象アイテムの状態。
    /// </summary>
    public enum DtPreviewItemStatus
    {
        NONE,
        NotSet,
        Invalid,
        Disable,
        Prohibited,
        Preparation,
        Preview,
        AlreadyPreview,
        Displayed,
        OPEN,
        REOPEN,
        REPREVIEW,
        OTHER_OPEN,
        Other,
        Selected,
        OtherSelected,
        PreviewClosed,
        PreviewDownload,
        EditorStart,
        EditorHashCache,
        StorageServerLocked,
        SEARCH_CLEAR,
        WithdrawalOfPreview,
    }
}
