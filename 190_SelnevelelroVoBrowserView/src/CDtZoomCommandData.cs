using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// ズームコマンド (NavigationCommands.Zoom) のパラメータ。回転ボタンが倍率指定と回転角度を
    /// まとめて渡し、プレビュー制御 (<see cref="CDtPreviewController.ExecuteZoom"/>) が回転要求にする。
    /// </summary>
    public class CDtZoomCommandData
    {
        /// <summary>
        /// 倍率指定
        /// </summary>
        public DtZoomSettingType ZoomType { get; set; }

        /// <summary>
        /// 回転角度 (0, 90, 180, 270)
        /// </summary>
        public int RotateAngle { get; set; }
    }
}
