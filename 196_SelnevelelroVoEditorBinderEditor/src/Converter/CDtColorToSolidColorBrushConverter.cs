/*
 * Converts between System.Drawing.Color values and WPF SolidColorBrush objects for data binding,
 * in both directions. Convert builds a brush from the red, green and blue channels only.
 * ConvertBack copies all four channels of the brush color, so alpha does not survive a round trip.
 * Both methods log entry and exit through CDtDefines.Logger. A value of the wrong type gives null
 * or Color.Empty rather than an exception.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;
using System.Reflection;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// Color→SolidColorBrush変換器 の実装クラスです。
    /// </summary>
    [ValueConversion(typeof(System.Drawing.Color), typeof(SolidColorBrush))]
    public class CDtColorToSolidColorBrushConverter : IValueConverter
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtColorToSolidColorBrushConverter()
           : base()
        {
        }
        #endregion

        #region Object メソッド
        /// <summary>
        /// 文字列化処理
        /// </summary>
        /// <returns>
        /// 基底クラスで文字列化された文字列
        /// </returns>
        public override string ToString()
        {
            // Prefixes the base type's text with "Base: ", formatted with the current culture.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        /// <summary>
        /// System.Drawing.Color型からSystem.Windows.Media.SolidColorBrush型へ変換
        /// </summary>
        /// <param name="value">変換対象オブジェクト</param>
        /// <param name="targetType">ターゲットオブジェクトの型(使われない場合がある)</param>
        /// <param name="parameter">パラメータ(使われない場合がある)</param>
        /// <param name="culture">カルチャ情報(使われない場合がある)</param>
        /// <returns>SolidColorBrushオブジェクト: nullの可能性あり</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null when value is null or is not a System.Drawing.Color, so the binding
            // receives null instead of a brush.
            SolidColorBrush o_solidColorBrush = null;
            try
            {
                // The logged method name is built by reflection on every call, and the four
                // arguments are logged as they arrive.
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    value, targetType, parameter, culture);

                if (value != null && value is System.Drawing.Color)
                {
                    System.Drawing.Color target = (System.Drawing.Color)value;
                    // FromRgb always sets alpha to 255, so the source alpha is dropped: a Color
                    // with A=128, R=10, G=20, B=30 becomes an opaque brush with R=10, G=20, B=30.
                    o_solidColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(target.R, target.G, target.B));
                }
            }
            finally
            {
                // Sits in finally, so the end entry is written with the current result even if the
                // start log or the brush creation throws.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", o_solidColorBrush);
            }

            return o_solidColorBrush;
        }

        /// <summary>
        /// 図：変換されたSystem.Windows.Media.SolidColorBrush型のオブジェクトをSystem.Drawing.Color型へ変換
        /// </summary>
        /// <param name="value">変換対象オブジェクト</param>
        /// <param name="targetType">ターゲットオブジェクトの型(使われない場合がある)</param>
        /// <param name="parameter">パラメータ(使われない場合がある)</param>
        /// <param name="culture">カルチャ情報(使われない場合がある)</param>
        /// <returns>System.Drawing.Color変換オブジェクト</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Color.Empty is the result whenever value is not a SolidColorBrush, null included.
            System.Drawing.Color o_res = System.Drawing.Color.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    value, targetType, parameter, culture);

                SolidColorBrush source = value as SolidColorBrush;

                if (source != null)
                {
                    System.Windows.Media.Color target = source.Color;
                    // Unlike Convert, alpha is copied here: a brush color of A=64, R=255, G=0, B=0
                    // gives a Drawing color with the same four values.
                    o_res = System.Drawing.Color.FromArgb(target.A, target.R, target.G, target.B);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", o_res);
            }
            return o_res;
        }
    }
}
