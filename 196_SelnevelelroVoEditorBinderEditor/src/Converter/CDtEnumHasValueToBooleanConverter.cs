/*
 * One-way converter that reports whether an enum value contains at least one of several flags
 * listed in an object-array parameter. It returns false when the parameter is not an array or the
 * value is not an enum, and ConvertBack always returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// 列挙型のHasValue()メソッドでフラグ比較を行うコンバータクラス。
    /// </summary>
    public class CDtEnumHasValueToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// CDtEnumHasValueToBooleanConverterの新しいインスタンスを初期化します。
        /// </summary>
        public CDtEnumHasValueToBooleanConverter()
        {
        }

        /// <summary>
        /// CDtEnumHasValueToBooleanConverterのデバッグ用文字列を返却します。
        /// </summary>
        /// <returns>デバッグ用文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// 列挙型のフラグが立っているか確認する、valueとparameterそれぞれにかかっているフラグを比較して、
        /// valueにparameterで指定したフラグのどれか(OR比較)が含まれていればTrueを、それ以外はFalseを返却する。
        /// </summary>
        /// <param name="value">VrtICC</param>
        /// <param name="targetType">TargetICC</param>
        /// <param name="parameter">ParamICC</param>
        /// <param name="culture">CultICC</param>
        /// <returns>列挙型に含まれるHasValueメソッドの返却値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool ret = false;
            // The parameter must be an object array, for example {Flag.B, Flag.C}. A single enum
            // passed directly fails this cast, and the result stays false.
            object[] paramArray = parameter as object[];
            if (paramArray != null)
            {
                // A null or non-enum value gives null here and leaves the result false.
                Enum flags = value as Enum;
                if (flags != null)
                {
                    foreach (object param in paramArray)
                    {
                        Enum flag = param as Enum;
                        // Returns true at the first listed flag the value contains. For value A|B
                        // and parameter {C, B}, C misses and B hits. Non-enum entries are skipped.
                        // Enum.HasFlag throws ArgumentException when a flag belongs to a different
                        // enum type than the value, and a zero flag always counts as present.
                        if ((flag != null) && (flags.HasFlag(flag)))
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// ConvertBack処理はしない。
        /// </summary>
        /// <param name="value">VrtICC</param>
        /// <param name="targetType">TargetICC</param>
        /// <param name="parameter">ParamICC</param>
        /// <param name="culture">CultICC</param>
        /// <returns>not use</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
