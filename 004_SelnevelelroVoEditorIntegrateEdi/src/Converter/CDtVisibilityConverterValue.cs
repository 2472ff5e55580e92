using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.CommonUI.Controls.Converter;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Converter
{
    /// <summary>
    /// ancestorのvolumeControlPanelを見にいかない場合のconverter
    /// </summary>
    public class CDtPageLoadingVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the MultiBinding produces. The value DependencyProperty.UnsetValue indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>変換後の値を表すオブジェクト。</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The result stays Hidden unless all of these hold: values[2] is null, values[0] is
            // false and values[1] is zero or more.
            Visibility returnVisibility = Visibility.Hidden;
            if (CDtConvertertParameterChecker.IsValuesNullOrUnsetValue(values, 2))
            {
                return Visibility.Hidden;
            }

            // values[2] must be an actual null to show the indicator. UnsetValue or any object
            // hides it.
            if (values[2] == DependencyProperty.UnsetValue)
            {
                return Visibility.Hidden;
            }

            if (values[2] == null)
            {
                // Once values[2] is null, values[0] must unbox as bool and values[1] as int.
                bool isContentsOrMergedZoom = (bool)values[0];//isContents or MergedZoom
                if (false == isContentsOrMergedZoom)
                {
                    int rotationCount = (int)values[1];
                    // A count of -1 hides the indicator, while 0 and above show it. For example, 0
                    // gives Visible.
                    if (-1 < rotationCount)
                    {
                        returnVisibility = Visibility.Visible;
                    }
                }
            }
            return returnVisibility;
        }

        /// <summary>
        /// 値の逆変換を行います。
        /// </summary>
        /// <param name="value">Converterが現在扱う値を表すオブジェクト。</param>
        /// <param name="targetTypes">変換処理で作成されたオブジェクトの型。</param>
        /// <param name="parameter">使用するConverterのパラメータを表すオブジェクト。</param>
        /// <param name="culture">Converter で使用するカルチャを表すオブジェクト。</param>
        /// <returns>
        /// ソースの値を変更することで作成されたオブジェクトの配列。
        /// メソッドで扱う必要のない値は、<see cref="DependencyProperty.UnsetValue" /> オブジェクトにすることができます。
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, and null is returned for every input.
            return null;
        }
    }
    /// <summary>
    /// 原稿のワークペインサイズと拡大倍率からLongSideScale値を算出するコンバーターです。
    /// </summary>
    public class CDtWorkPaneSizeToScaleConverter : IMultiValueConverter
    {

        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the MultiBinding produces. The value DependencyProperty.UnsetValue indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>変換後の値を表すオブジェクト。</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array throws. With a wrong length, or with an entry that is not a double,
            // that input is read as 0.
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            double zoom = 0;
            double workpaneLongSide = 0;

            // values[0] is the zoom and values[1] is the long side of the work pane.
            if (values.Length == 2)
            {
                if (values[0] != null && values[0] is double)
                {
                    zoom = (double)values[0];
                }

                if (values[1] != null && values[1] is double)
                {
                    workpaneLongSide = (double)values[1];
                }
            }

            double longSideScale = 0;
            // A zoom of zero or less yields 0 instead of dividing by it. For example, a long side
            // of 800 at zoom 2.0 gives 400.
            if (zoom > 0)
            {
                longSideScale = workpaneLongSide / zoom;
            }


            // ワークペインサイズ / 拡大倍率
            return longSideScale;
        }


        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="value">Converterが現在扱う値を表すオブジェクト。</param>
        /// <param name="targetTypes">変換処理で作成されたオブジェクトの型。</param>
        /// <param name="parameter">使用するConverterのパラメータを表すオブジェクト。</param>
        /// <param name="culture">Converter で使用するカルチャを表すオブジェクト。</param>
        /// <returns>
        /// ソースの値を変更することで作成されたオブジェクトの配列。
        /// メソッドで扱う必要のない値は、<see cref="DependencyProperty.UnsetValue" /> オブジェクトにすることができます。
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, and null is returned for every input.
            return null;
        }
    }
}
