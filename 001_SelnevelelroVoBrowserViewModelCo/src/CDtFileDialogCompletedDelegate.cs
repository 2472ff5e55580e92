using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ファイルダイアログ終了時のコールバックデリゲート
    /// </summary>
    /// <param name="i_resultData">汎用的な戻り値情報</param>
    public delegate void CDtFileDialogCompletedDelegate(CDtResultData i_resultData);
}
