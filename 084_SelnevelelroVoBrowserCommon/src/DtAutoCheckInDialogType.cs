/*
 * Lists the kinds of automatic check-in dialog; None is 0 and therefore the default value.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 自動チェックインダイアログの種別。
    /// </summary>
    public enum DtAutoCheckInDialogType
    {
        None,
        AutoCheckIn,
        AutoCheckout,
        CheckInUndoCheckOut,
        UnlockUndoCheckOutCheckIn,
        UploadAfterEdit,
        ConfirmationDialog,
        Exit,
    }
}
