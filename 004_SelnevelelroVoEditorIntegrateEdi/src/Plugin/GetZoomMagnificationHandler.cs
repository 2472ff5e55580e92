namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 拡大縮小モードに応じた拡大縮小率を取得する処理
    /// </summary>
    /// <param name="i_zoomMode">拡大縮小モード</param>
    /// <returns>拡大縮小率</returns>
    public delegate double GetZoomMagnificationHandler(DtZoomModes i_zoomMode);
}
