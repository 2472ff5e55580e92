namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// ファイル保存が終わったときに統合アプリケーションへ通知するコールバック
    /// </summary>
    /// <param name="saveResult">保存結果</param>
    internal delegate void OnSaved(CDtSaveResult saveResult);
}
