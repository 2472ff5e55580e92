using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 画像の描画要素
    /// </summary>
    internal struct DT_IMAGE_DRAW_ELEMENT
    {
        /// <summary>
        /// 描画画像
        /// </summary>
        public ImageSource DrawImage;

        /// <summary>
        /// 描画領域
        /// </summary>
        public Rect DrawingArea;
    }
}
