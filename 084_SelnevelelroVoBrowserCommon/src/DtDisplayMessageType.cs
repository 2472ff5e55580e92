/*
 * Lists preview-area message kinds; None is 0 and the default, and the rest take consecutive
 * values in declaration order, so inserting a member renumbers every later one.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビュー領域に表示するメッセージの種別。
    /// </summary>
    public enum DtDisplayMessageType
    {
        None,
        Loading,
        Thumbnail,
        DisplayItems,
        VisibleAll,
        NoSelect,
        DisplaySelectMessage,
        Disable,
        DisableMessage,
        Unable,
        Error,
        ErrorMessage,
        ConnectionError,
        CouldNotPreview,
        CouldNotPreviewRetry,
        CreatePreviewErr,
        PreviewNotAvailable,
        PreviewNowOpenedOtherPreview,
        ItemsNotEnoughMemory,
        EditorRunning,
        AlertEditorRunning,
        DisplayEditorRunningMessage,
        SameFile,
        AlertSameFileMessage,
        DisplaySameFileMessage,
        ALREADY_SAME_FILE_PRINT,
        ReceiveCancelCompleteResponse,
    }
}
