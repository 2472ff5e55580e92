/*
 * Shows the list's search option area only when two bound flags are both true: the option area is
 * turned on and tagging view mode is active. Any other combination, a null, or a non-boolean value
 * such as DependencyProperty.UnsetValue gives Collapsed. The MultiBinding must supply exactly two
 * values in that order.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// リストの検索エリアの表示変換クラス
    /// </summary>
    public class CDtCategorySearchOptionVisibilityConverter : IMultiValueConverter
    {
        #region privateメソッド

        /// <summary>
        /// Windows.Dataの要求に応じてソースオブジェクトの値を変更して Windows.Data の ターゲットオブジェクトに精製して渡します
        /// </summary>
        /// <param name="values">MultiBinding によって作成された値の配列</param>
        /// <param name="targetType">一致するターゲットの型</param>
        /// <param name="parameter">コンバートパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>コンバートした値</returns>
        public object Convert(
            object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The wrong number of bindings is a setup error and throws. It is not a display state.
            if (values == null || values.Length != 2)
            {
                throw new NotSupportedException();
            }

            bool? tmpShowOptionArea = values[0] as bool?;
            // The as-casts turn non-bool inputs, including UnsetValue during binding setup, into
            // null, which falls to Collapsed.
            bool? tmpIsTaggingViewMode = values[1] as bool?;

            if (tmpShowOptionArea != null && tmpShowOptionArea.Value &&
                tmpIsTaggingViewMode != null && tmpIsTaggingViewMode.Value)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Windows.Dataの変換に関する呼び出し
        /// </summary>
        /// <param name="value">ターゲットの値</param>
        /// <param name="targetTypes">戻りタイプの期待するソース</param>
        /// <param name="parameter">コンバートパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>没</returns>
        public object[] ConvertBack(
            object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Visibility cannot be mapped back to the two flags, so reverse conversion is
            // unsupported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
