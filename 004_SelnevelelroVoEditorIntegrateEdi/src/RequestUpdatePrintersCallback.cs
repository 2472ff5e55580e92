namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// プリンタ情報の更新を依頼するコールバック
    /// </summary>
    /// <param name="i_editorId">依頼元エディタのID</param>
    public delegate void RequestUpdatePrintersCallback(string i_editorId);
}
