/*
 * Multi-binding converter that builds a Thickness from four bound doubles in left, top, right,
 * bottom order. Invalid input of any kind yields a zero Thickness instead of an error.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// Thicknessコンバータクラス
    /// </summary>
    public class CDtThicknessConverter : IMultiValueConverter
    {
        #region Private Member
        /// <summary>
        /// 左番号
        /// </summary>
        private static int ARRAY_INDEX_LEFT = 0;

        /// <summary>
        /// 上番号
        /// </summary>
        private static int ARRAY_INDEX_TOP = 1;

        /// <summary>
        /// 右番号
        /// </summary>
        private static int ARRAY_INDEX_RIGHT = 2;

        /// <summary>
        /// 下番号
        /// </summary>
        private static int ARRAY_INDEX_BOTTOM = 3;

        /// <summary>
        /// 配列カウント
        /// </summary>
        private static int ARRAY_COUNT = 4;
        #endregion

        #region Public Method
        /// <summary>
        /// Convert動作
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts at zero on every side, which is also the result for a null array or for fewer
            // than four values; values beyond the fourth are ignored.
            Thickness angleAdorderMargin = new Thickness(0);

            //変換できるか確認する
            if (values != null && ARRAY_COUNT <= values.Length)
            {
                // Each value is unboxed with a double cast, which needs a boxed double exactly. A
                // boxed int, a null or DependencyProperty.UnsetValue throws, and the catch resets
                // all four sides. So (1.0, 2.0, 3, 4.0) gives 0,0,0,0 rather than 1,2,0,0.
                try
                {  
                    //Thicknessを算出する
                    angleAdorderMargin.Left = (double)values[ARRAY_INDEX_LEFT];
                    angleAdorderMargin.Top = (double)values[ARRAY_INDEX_TOP];
                    angleAdorderMargin.Right = (double)values[ARRAY_INDEX_RIGHT];
                    angleAdorderMargin.Bottom = (double)values[ARRAY_INDEX_BOTTOM];
                }
                catch (Exception)
                {
                    angleAdorderMargin = new Thickness(0);
                }
            }

            return angleAdorderMargin;
        }

        /// <summary>
        /// ConvertBack動作
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Always returns null, so this converter supplies no values when a binding tries to
            // update its sources.
            return null;
        }
        #endregion
    }
}
