/*
 * Provides a WPF value converter between point values and device pixels. Convert reads the
 * incoming value's text as a double and passes it through DoubleToFixed and then PtToDevPixel;
 * ConvertBack runs DevPixelToPt and then FixedToDouble. Unparsable input and any exception both
 * produce DependencyProperty.UnsetValue, which makes the binding fall back as if no value were
 * given, and exceptions are logged first.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// ポイント値からピクセル値への変換を行うクラスです。
    /// </summary>
    public class CDtPointToPixelConverter : IValueConverter
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        public CDtPointToPixelConverter()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// オブジェクトの文字列展開を行います。
        /// </summary>
        /// <returns>フィールドの文字列を返却する</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
            "Base: {0}",
            base.ToString());
        }

        /// <summary>
        /// データの変換処理
        /// </summary>
        /// <param name="value">入力データ</param>
        /// <param name="targetType">ターゲットタイプ</param>
        /// <param name="parameter">コンバータのパラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>変換結果</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null only if the logging call throws before a result is set, in which case the
            // exception leaves the method.
            object l_result = null;

            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", value, targetType, parameter, culture);

                double l_value = 0;

                // Parsing uses the thread's current culture, not the culture argument. A null
                // value throws on ToString, and the catch below turns that into UnsetValue. For
                // example, "abc" fails to parse and goes to the else branch.
                if (double.TryParse(value.ToString(), out l_value))
                {
                    // The result has whatever type PtToDevPixel returns; targetType is not
                    // consulted.
                    l_result = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(l_value));
                }
                else
                {
                    l_result = DependencyProperty.UnsetValue;
                }
            }
            catch (Exception l_ex)
            {
                // Errors are logged rather than rethrown, so the binding never sees the exception.
                s_logger.LogErrorException(l_ex);
                l_result = DependencyProperty.UnsetValue;
            }
            finally
            {
                // Logs the final result, including UnsetValue, for both the success and failure
                // paths.
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// 逆データの変換処理
        /// </summary>
        /// <param name="value">入力データ</param>
        /// <param name="targetType">ターゲットタイプ</param>
        /// <param name="parameter">コンバータのパラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>変換結果</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object l_result = null;

            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", value, targetType, parameter, culture);

                // A null value is rejected explicitly here. The catch below still logs it and
                // returns UnsetValue, so callers see the same outcome as in Convert.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                double l_value = 0;

                if (double.TryParse(value.ToString(), out l_value))
                {
                    // This mirrors Convert in reverse order: the pixel value is converted to
                    // points first and then from fixed form back to double.
                    l_result = CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(l_value));
                }
                else
                {
                    l_result = DependencyProperty.UnsetValue;
                }
            }
            catch (Exception l_ex)
            {
                s_logger.LogErrorException(l_ex);
                l_result = DependencyProperty.UnsetValue;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", l_result);
            }

            return l_result;
        }
    }
}
