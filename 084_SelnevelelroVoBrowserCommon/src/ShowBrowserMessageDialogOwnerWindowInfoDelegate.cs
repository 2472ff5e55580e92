namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 所有ウィンドウ情報を指定して確認メッセージを表示し、選ばれたボタンをブラウザダイアログの結果で返すメソッドを
    /// Dispatcher 経由で呼び出すためのデリゲート。
    /// </summary>
    /// <param name="i_ownerWindowInfo">メッセージの所有ウィンドウ情報</param>
    /// <returns>ダイアログの結果</returns>
    public delegate DtBrowserDialogResult ShowBrowserMessageDialogOwnerWindowInfoDelegate(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo);
}
