using System;
using System.Globalization;
using System.Windows.Data;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットの大きさ（大・小）から機器画像の幅・高さを求めるコンバーター
    /// </summary>
    /// <remarks>
    /// The value is IsSizeLarge; the parameter names the dimension ("BaseWidth" or "BaseHeight"). A large gadget
    /// is 180 wide and high and a small one 116, the sizes the printer list places gadgets by.
    /// </remarks>
    public class CDtSizeConverter : IValueConverter
    {
        /// <summary>大きいガジェットの機器画像の大きさ</summary>
        public const double LARGE_BASE_SIZE = 180;

        /// <summary>小さいガジェットの機器画像の大きさ</summary>
        public const double SMALL_BASE_SIZE = 116;

        /// <summary>
        /// 大きさを求める
        /// </summary>
        /// <param name="value">IsSizeLarge</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">"BaseWidth" または "BaseHeight"</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>大きさ（double）</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isLarge = (value is bool) && (bool)value;
            // Width and height are the same for both sizes; the parameter only names which one is asked.
            return isLarge ? LARGE_BASE_SIZE : SMALL_BASE_SIZE;
        }

        /// <summary>
        /// 逆変換はしない
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
