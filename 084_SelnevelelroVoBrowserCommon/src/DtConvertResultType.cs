/*
 * Lists conversion and import result kinds, numbered implicitly in declaration order from 0.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファイル変換・取込み結果の種別 (DT_CONVERT_RESULT の結果)。
    /// </summary>
    public enum DtConvertResultType
    {
        /// <summary>
        /// As member 0, UnexpectedError is also what an unset field or default(DtConvertResultType)
        /// reads as, so an unassigned result looks like an unexpected error.
        /// </summary>
        UnexpectedError,
        FileNotExist,
        FileLocked,
        CheckoutFailed,
        AddAnnotationFailed,
        ExceptionForConvert,
        ExportSucceeded_CheckinFailed,
        IsPieceinfoFailed,
        PieceinfoDataInvalid,
        Unsupported_FileLocked,
        Unsupported_PasswordError,
        FAILED_CheckSum,
        FAILED_ClosedOrOverwriting,
        FAILED_Convert,
        FAILED_CountCheck,
        FAILED_Duplicate,
        FAILED_FileServerOpenHistory,
        FAILED_MaxAcceptNum,
        FAILED_MaxConvertNum,
        FAILED_NoDocExist,
        FAILED_OverLoading,
    }
}
