using System.Windows;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 所有ウィンドウを指定して確認メッセージを表示し、選ばれたボタンをブラウザダイアログの結果で返すメソッドを
    /// Dispatcher 経由で呼び出すためのデリゲート。
    /// </summary>
    /// <param name="i_ownerWindow">メッセージの所有ウィンドウ</param>
    /// <returns>ダイアログの結果</returns>
    public delegate DtBrowserDialogResult ShowBrowserMessageDialogDelegate(Window i_ownerWindow);
}
