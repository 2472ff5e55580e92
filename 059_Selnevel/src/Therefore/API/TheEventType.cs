/*
 * Assigns a number to each event kind. The groups are application and menu events, document
 * actions and their completions, category dialog and field events, and workflow instance events,
 * followed by a trailing count.
 */
namespace Therefore.API
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheEventType")]
    public enum TheEventType
    {
        /// <summary>
        /// Zero, so default(TheEventType) and an unset field both read as InvalidEvent.
        /// </summary>
        InvalidEvent = 0,
        InitApplication = 1,
        ExitApplication = 2,
        InitMenu = 3,
        UpdateMenu = 4,
        MenuClick = 5,
        InitContextMenu = 6,
        UpdateContextMenu = 7,
        ContextMenuClick = 8,
        QueryFinished = 9,
        /// <summary>
        /// Each document action from 10 to 26 has a past-tense counterpart 17 higher. For example,
        /// NewDocument 10 pairs with DocumentCreated 27, and RemovePageFromDocument 26 pairs with
        /// DocumentPageRemoved 43.
        /// </summary>
        NewDocument = 10,
        OpenDocument = 11,
        CloseDocument = 12,
        ShowHistory = 13,
        ShowSecurity = 14,
        RetrieveDocument = 15,
        DeleteDocument = 16,
        PrintDocument = 17,
        ExportDocument = 18,
        EditDocument = 19,
        CheckOut = 20,
        CheckIn = 21,
        UndoCheckOut = 22,
        SaveDocument = 23,
        MoveDocument = 24,
        AddPageToDocument = 25,
        RemovePageFromDocument = 26,
        DocumentCreated = 0x1b,
        DocumentOpened = 0x1c,
        DocumentClosed = 0x1d,
        DocumentHistoryShowing = 30,
        DocumentSecurityShowing = 0x1f,
        DocumentRetrieved = 0x20,
        DocumentDeleted = 0x21,
        DocumentPrinted = 0x22,
        DocumentExported = 0x23,
        DocumentEdited = 0x24,
        DocumentCheckedOut = 0x25,
        DocumentCheckedIn = 0x26,
        DocumentCheckOutUndone = 0x27,
        DocumentSaved = 40,
        DocumentMoved = 0x29,
        DocumentPageAdded = 0x2a,
        DocumentPageRemoved = 0x2b,
        /// <summary>
        /// Values 44 to 64 cover the category dialog lifecycle, its button clicks, and field
        /// change, verification, focus and mouse events.
        /// </summary>
        CreateCategoryDialog = 0x2c,
        ShowCategoryDialog = 0x2d,
        HideCategoryDialog = 0x2e,
        DestroyCategoryDialog = 0x2f,
        CategoryDialogButtonClick = 0x30,
        CategoryFieldChanged = 0x31,
        CategoryFieldVerify = 50,
        CategoryFieldGotFocus = 0x33,
        CategoryFieldLostFocus = 0x34,
        CategoryFieldLeftMouseDown = 0x35,
        CategoryFieldLeftMouseUp = 0x36,
        CategoryFieldLeftDoubleClick = 0x37,
        CategoryFieldRightMouseDown = 0x38,
        CategoryFieldRightMouseUp = 0x39,
        CategoryFieldRightDoubleClick = 0x3a,
        CategoryFieldMiddleMouseDown = 0x3b,
        CategoryFieldMiddleMouseUp = 60,
        CategoryFieldMiddleDoubleClick = 0x3d,
        IndexDataInitialized = 0x3e,
        VerifyIndexData = 0x3f,
        ValidateCategoryDialog = 0x40,
        OpenWorkflowInstance = 0x41,
        CategoryDialogSetValues = 0x42,
        CategoryFieldShowKeywordList = 0x43,
        ClaimWorkflowInstance = 0x44,
        UnclaimWorkflowInstance = 0x45,
        CategoryFieldTableRowInserted = 70,
        CategoryFieldTableRowDelete = 0x47,
        /// <summary>
        /// 0x48 is 72. The values 0 through 71 run without gaps, so this equals the number of event
        /// kinds above it, InvalidEvent included.
        /// </summary>
        EventTypeCount = 0x48
    }
}
