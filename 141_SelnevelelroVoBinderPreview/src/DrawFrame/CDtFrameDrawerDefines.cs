/*
 * Holds the line ratio and three solid brushes that frame drawers share: gray for dark lines,
 * white for light lines and light gray for shaded faces. Each brush is built and frozen once, when
 * the class is initialized.
 */
using System.Windows.Media;

namespace Selnevel.elroVo.Binder.Preview.DrawFrame
{
    /// <summary>
    /// 枠描画の定義クラス
    /// </summary>
    internal static class CDtFrameDrawerDefines
    {
        /// <summary>
        /// 枠線の太さに対する長さの比率（線の太さ = 1 / 比率）
        /// </summary>
        public const double FRAME_THICK_SIZE_LENGTH_RATIO = 1.0d;

        /// <summary>
        /// 影・暗線のペンのブラシ
        /// </summary>
        public static readonly Brush FRAME_SHADOW_PEN_COLOR_BRUSH = createFrozenBrush(Color.FromRgb(0x80, 0x80, 0x80));

        /// <summary>
        /// 明線のペンのブラシ
        /// </summary>
        public static readonly Brush FRAME_LIGHT_PEN_COLOR_BRUSH = createFrozenBrush(Colors.White);

        /// <summary>
        /// 影面の塗りつぶしブラシ
        /// </summary>
        public static readonly Brush FRAME_SHADOW_FACE_COLOR_BRUSH = createFrozenBrush(Color.FromRgb(0xC0, 0xC0, 0xC0));

        /// <summary>
        /// スレッド間で共有できる凍結済みブラシを作成します
        /// </summary>
        /// <param name="i_color">色</param>
        /// <returns>凍結済みブラシ</returns>
        private static Brush createFrozenBrush(Color i_color)
        {
            SolidColorBrush brush = new SolidColorBrush(i_color);
            // Freezing makes the brush read-only, so one instance can be handed to every drawer
            // and used across threads. Any later attempt to change it throws.
            brush.Freeze();
            return brush;
        }
    }
}
