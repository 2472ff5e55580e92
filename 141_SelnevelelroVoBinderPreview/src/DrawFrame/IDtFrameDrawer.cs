using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Binder.Preview.DrawFrame
{
    /// <summary>
    /// ページ画像の枠を描画するハンドラのインタフェース
    /// </summary>
    internal interface IDtFrameDrawer
    {
        /// <summary>
        /// 枠描画要素リストを取得します
        /// </summary>
        /// <returns>枠描画要素リスト</returns>
        List<DT_FRAME_DRAW_ELEMENT> GetDrawElement();

        /// <summary>
        /// 枠ジオメトリを取得します
        /// </summary>
        /// <returns>枠ジオメトリ</returns>
        Geometry GetFrameGeometry();

        /// <summary>
        /// 描画情報と表示倍率から枠の厚さを取得します
        /// </summary>
        /// <returns>枠の厚さ</returns>
        Thickness GetFrameThickness();

        /// <summary>
        /// 枠サイズ計算用データから枠の厚さを取得します
        /// </summary>
        /// <param name="i_data">枠サイズ計算用データ</param>
        /// <returns>枠の厚さ</returns>
        Thickness GetFrameThickness(CDtThicknessCalculationData i_data);
    }
}
