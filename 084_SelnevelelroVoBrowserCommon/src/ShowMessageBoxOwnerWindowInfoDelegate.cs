using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 所有ウィンドウ情報を指定してメッセージボックスを表示するメソッド (CDtBrowserMessageBoxHelper.ShowMessageBox) を
    /// Dispatcher 経由で呼び出すためのデリゲート。
    /// </summary>
    /// <param name="i_ownerWindowInfo">メッセージボックスの所有ウィンドウ情報</param>
    /// <param name="i_messageData">メッセージ情報</param>
    /// <returns>メッセージボックスの結果</returns>
    public delegate CDtMessageBoxResultData ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtMessageData i_messageData);
}
