/*
 * Immutable zoom rate and zoom mode returned by a GetWorkPaneInfoDataHandler; CDtWorkPaneInfo
 * reads it once, on first access to its zoom properties.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 作業ウィンドウの拡大縮小情報
    /// </summary>
    public class CDtWorkPaneZoomInfoData
    {
        /// <summary>
        /// 作業ウィンドウの拡大縮小情報を生成する
        /// </summary>
        /// <param name="i_zoom">拡大縮小率</param>
        /// <param name="i_zoomMode">拡大縮小モード</param>
        public CDtWorkPaneZoomInfoData(double i_zoom, DtZoomModes i_zoomMode)
        {
            this.Zoom = i_zoom;
            this.ZoomMode = i_zoomMode;
        }

        /// <summary>拡大縮小率</summary>
        public double Zoom { get; private set; }

        /// <summary>拡大縮小モード</summary>
        public DtZoomModes ZoomMode { get; private set; }
    }
}
