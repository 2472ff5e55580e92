using System.Windows.Media;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 枠・加工の描画要素
    /// </summary>
    internal struct DT_FRAME_DRAW_ELEMENT
    {
        /// <summary>
        /// 描画ジオメトリ
        /// </summary>
        public Geometry Geometry;

        /// <summary>
        /// 描画ペン
        /// </summary>
        public Pen Pen;

        /// <summary>
        /// 塗りつぶしブラシ
        /// </summary>
        public Brush Brush;
    }
}
