using System.Windows;

namespace Selnevel.elroVo.CommonUI.Controls.Converter
{
    /// <summary>
    /// コンバーターに渡された値が変換できる状態かを判定するクラス
    /// </summary>
    public static class CDtConvertertParameterChecker
    {
        /// <summary>
        /// 値が null または DependencyProperty.UnsetValue（バインド元の値が未確定）かを判定します。
        /// </summary>
        /// <param name="i_value">判定する値</param>
        /// <returns>null または UnsetValue の場合は true</returns>
        public static bool IsValueNullOrUnsetValue(object i_value)
        {
            return i_value == null || i_value == DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// マルチバインドの値の配列の先頭から指定の個数に、null または DependencyProperty.UnsetValue があるかを判定します。
        /// 配列が null または指定の個数より短い場合も true を返します。
        /// </summary>
        /// <param name="i_values">判定する値の配列</param>
        /// <param name="i_count">先頭から判定する個数</param>
        /// <returns>変換できない値がある場合は true</returns>
        public static bool IsValuesNullOrUnsetValue(object[] i_values, int i_count)
        {
            if (i_values == null || i_values.Length < i_count)
            {
                return true;
            }

            for (int i = 0; i < i_count; i++)
            {
                if (IsValueNullOrUnsetValue(i_values[i]))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
