namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Selnevel.elroVo.Browser.Common;

    /// <summary>
    /// パスワード入力ダイアログを表示するデリゲート
    /// </summary>
    /// <param name="i_fileName">ファイル名</param>
    /// <param name="i_ownerWindowInfo">ダイアログのオーナーウィンドウ情報</param>
    /// <returns>入力されたパスワード</returns>
    public delegate string InputPasswordDialogDelegate(string i_fileName, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo);
}
