using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// プレビューホストを表示する処理 (UI スレッドで呼ぶ)
    /// </summary>
    internal delegate void ShowPreviewHostDelegate();

    /// <summary>
    /// ローディング表示にする処理 (UI スレッドで呼ぶ)
    /// </summary>
    internal delegate void ShowLoadingDelegate();

    /// <summary>
    /// エラーメッセージを表示する処理 (UI スレッドで呼ぶ)
    /// </summary>
    /// <param name="i_messageData">メッセージデータ</param>
    internal delegate void ErrorMessageDisplayHandlerDelegate(CDtMessageData i_messageData);

    /// <summary>
    /// サムネイル画像を表示する処理 (UI スレッドで呼ぶ)
    /// </summary>
    internal delegate void ImageSourceDisplayHandlerDelegate();

    /// <summary>
    /// プレビュー不可メッセージを表示する処理 (UI スレッドで呼ぶ)
    /// </summary>
    internal delegate void DisableMessageDisplayHandlerDelegate();

    /// <summary>
    /// Web ブラウザでプレビューする処理 (UI スレッドで呼ぶ)
    /// </summary>
    /// <returns>プレビュー結果</returns>
    internal delegate DtResultType WebBrowserDisplayHandlerDelegate();

    /// <summary>
    /// プラグインと Web ブラウザのプレビューを初期化する処理 (UI スレッドで呼ぶ)
    /// </summary>
    internal delegate void InitializePluginAndWebBrowserPreviewDelegate();

    /// <summary>
    /// プラグインのプレビューを初期化する処理 (UI スレッドで呼ぶ)
    /// </summary>
    internal delegate void InitializePluginPreviewDelegate();
}
