/*
 * Internal enumeration of check outcomes, numbered zero through four.
 */
namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>検査結果</summary>
    enum DtCheckResultType
    {
        None = 0,
        Fix = 1,
        FixContinue = 2,
        Cancel = 3,
        OwnerCancel = 4
    }
}
