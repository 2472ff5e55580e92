namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 作業ウィンドウの拡大縮小情報を取得する処理
    /// </summary>
    /// <returns>作業ウィンドウの拡大縮小情報</returns>
    public delegate CDtWorkPaneZoomInfoData GetWorkPaneInfoDataHandler();
}
