using System;
using System.Globalization;
using System.Windows.Data;
namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// 部品初期化状態を部品の不透明度に変換するコンバータ
    /// </summary>
    public class CDtInitializeStatusToOpacityConverter : IValueConverter
    {
        /// <summary>
        /// 部品表示可能状態の不透明度
        /// </summary>
        private const double ENABLE_OPACITY = 1.0;

        /// <summary>
        /// 部品表示不可状態の不透明度
        /// </summary>
        private const double DISABLE_OPACITY = 0.5;

        /// <summary>
        /// プロパティの値を変換する。
        /// </summary>
        /// <param name="value">変換する値</param>
        /// <param name="targetType">バインディング ターゲット プロパティの型</param>
        /// <param name="parameter">Binding の ConverterParameter 値である、使用する変換子のパラメータ</param>
        /// <param name="culture">コンバーターで使用する文化情報</param>
        /// <returns>Double 型不透明度</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not an initialize status shows as half transparent (0.5).
            object opacity = DISABLE_OPACITY;

            // Exact type match only, so a boxed integer or another enum type with the same numeric
            // value still gets 0.5.
            if ((value != null) && (value.GetType() == typeof(DtBinderPluginInitializeStatus)))
            {
                DtBinderPluginInitializeStatus initializeStatus = (DtBinderPluginInitializeStatus)value;
                // Only statuses that include None are drawn fully opaque (1.0).
                if (initializeStatus.HasFlag(DtBinderPluginInitializeStatus.None))
                {
                    opacity = ENABLE_OPACITY;
                }
            }

            return opacity;
        }

        /// <summary>
        /// ConvertBack処理は実装しない。
        /// </summary>
        /// <param name="value">VrtICC</param>
        /// <param name="targetType">TargetICC</param>
        /// <param name="parameter">ParamICC</param>
        /// <param name="culture">CultICC</param>
        /// <returns>not use</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Opacity cannot be mapped back to a status, so write-back is rejected.
            throw new NotSupportedException();
        }
    }
}
