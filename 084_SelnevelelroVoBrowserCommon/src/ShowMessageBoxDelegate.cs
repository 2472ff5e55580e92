using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 所有ウィンドウを指定してメッセージボックスを表示するメソッド (CDtBrowserMessageBoxHelper.ShowMessageBox) を
    /// Dispatcher 経由で呼び出すためのデリゲート。
    /// </summary>
    /// <param name="i_ownerWindow">メッセージボックスの所有ウィンドウ</param>
    /// <param name="i_messageData">メッセージ情報</param>
    /// <returns>メッセージボックスの結果</returns>
    public delegate CDtMessageBoxResultData ShowMessageBoxDelegate(Window i_ownerWindow, CDtMessageData i_messageData);
}
