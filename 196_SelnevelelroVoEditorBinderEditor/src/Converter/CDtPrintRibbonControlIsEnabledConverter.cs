using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// リボンコントロールのIsEnabled制御のためのコンバータ。
    /// </summary>
    public class CDtPrintRibbonControlIsEnabledConverter : IMultiValueConverter
    {
        /// <summary>
        /// 値を変換する。
        /// ExtraWindowの活性非活性状態とアクティブな編集領域の表示状態でIsEnabledを判定して返却する。
        /// </summary>
        /// <param name="values">ソース値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">コンバータパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>IsEnabled</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Result when either input is null or unset, so the control keeps its default
            // IsEnabled.
            object ret = DependencyProperty.UnsetValue;

            // 引数チェック
            if (values == null || values.Length != 2)
            {
                // Any count other than exactly two values yields null.
                return null;
            }

            // 引数vrtICCは変換元の値を配置
            // work1 = false, true
            // work2 = Binder
            // ret = ExtraWindowIsActive & IsViewTypeActive
            if ((values[0] != null) && (values[0] != DependencyProperty.UnsetValue) &&
                (values[1] != null) && (values[1] != DependencyProperty.UnsetValue))
            {
                // values[0] must be a boxed bool, or the cast throws InvalidCastException.
                Boolean work1 = (Boolean)values[0];
                string work2 = values[1] as string;

                // The comparison is ordinal and case-sensitive. true with "Binder" gives true, but
                // true with "binder" gives false. A non-string values[1] becomes null and gives
                // false.
                Boolean work3 = String.Equals("Binder", work2, StringComparison.Ordinal);
                ret = work1 && work3;
            }
            return ret;
        }

        /// <summary>
        /// ConvertBack処理はしない。
        /// </summary>
        /// <param name="value">VrtICC</param>
        /// <param name="targetTypes">TargetICC</param>
        /// <param name="parameter">ParamICC</param>
        /// <param name="culture">CultICC</param>
        /// <returns>not use</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidProgramException();
        }
    }
}
