namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 表示設定の変更後にプレビューをやり直すメソッドを、プレビューの管理クラス
    /// (CDtEditorProcessManager, CDtWebBrowserProcessPreviewManager) から呼び出すためのデリゲート。
    /// </summary>
    public delegate void RePreviewForDisplaySettingsChangedDelegate();
}
