using System;
using System.Globalization;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// 列挙値を同じ数値の別の列挙型の値に変換するコンバータです。
    /// </summary>
    /// <remarks>
    /// The object pallet lists frame line types as the document model's LineTypes while a field's
    /// decoration holds them as the variable editor's DtLineTypes; both number the line types the
    /// same way.
    /// </remarks>
    public class CDtEnumValueConverter : IValueConverter
    {
        /// <summary>
        /// 列挙値を変換先の列挙型 (parameter の型、なければ targetType) の値に変換します。
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return convert(value, (parameter as Type) ?? targetType);
        }

        /// <summary>
        /// 列挙値を変換元の列挙型の値に戻します。
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return convert(value, targetType);
        }

        /// <summary>
        /// 列挙値を同じ数値の targetType の値にします (列挙値でない場合は Binding.DoNothing)。
        /// </summary>
        private static object convert(object i_value, Type i_targetType)
        {
            Type enumType = Nullable.GetUnderlyingType(i_targetType) ?? i_targetType;
            if (i_value == null || !i_value.GetType().IsEnum || !enumType.IsEnum)
            {
                return Binding.DoNothing;
            }
            return Enum.ToObject(enumType, System.Convert.ToInt64(i_value, CultureInfo.InvariantCulture));
        }
    }
}
