using System;
using System.Globalization;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// int型の変数をenum型に変換するコンバータクラス。
    /// </summary>
    public class CDtInt32ToEnumConverter : IValueConverter
    {
        /// <summary>
        /// CDtInt32ToEnumConverterのデバッグ用文字列を返却します。
        /// </summary>
        /// <returns>デバッグ用文字列</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture, "Base", base.ToString());
        }

        /// <summary>
        /// int型の変数をenum型に変換する。
        /// </summary>
        /// <param name="value">変換処理を行わせるバインディング ソースから受け渡される値</param>
        /// <param name="targetType">バインディング ターゲット プロパティの型</param>
        /// <param name="parameter">Binding の ConverterParameter 値である、使用する変換子のパラメータ</param>
        /// <param name="culture">コンバーターで使用する文化情報</param>
        /// <returns>int型からenum型に変換した値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Falls back to a boxed false, not an enum, when value or parameter is null.
            object result = false;

            if ((value != null) && (parameter != null))
            {
                // int型の値をenum型に変換する
                result = Enum.ToObject((parameter as Type), value);
            }

            return result;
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
