/*
 * Converts a search-condition value held as text into an object of the type named by a property's
 * Format, for use in simple searches. The class cannot be instantiated and offers one static
 * method. It returns null for empty text, for a Format outside the handled types, or for text that
 * fails to parse, and logs those parse failures.
 */
using System;
using System.Drawing;
using System.Globalization;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 簡易検索で使用する共通メソッドを集約するクラスです。
    /// </summary>
#pragma warning disable CA1052 // Static holder types should be Static or NotInheritable
    public sealed class CDtSearchComCondition
#pragma warning restore CA1052 // Static holder types should be Static or NotInheritable
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        private CDtSearchComCondition()
        {
        }

        /// <summary>
        /// 取得した値をtobject型に変換する
        /// </summary>
        /// <param name="i_value">変換前の値</param>
        /// <param name="i_itemProperty">アイテム属性</param>
        /// <returns>変換後の値</returns>
        [CLSCompliant(false)]
        public static Object ToDetailObject(string i_value, CDtItemProperty i_itemProperty)
        {
            if (i_itemProperty == null)
            {
                // Runs only for a null property, leaving what happens to ValidateArgument.
                i_itemProperty = CDtBrowserUtility.ValidateArgument<CDtItemProperty>(i_itemProperty, "i_itemProperty");
            }

            // Null or empty text returns null without looking at the format.
            if (!string.IsNullOrEmpty(i_value))
            {
                try
                {
                    //ブール型
                    if (i_itemProperty.Format.Equals(typeof(bool)))
                    {
                        // For strings, Convert.ToBoolean ignores the culture and accepts only
                        // "True" or "False" in any letter case, trimmed; other text throws
                        // FormatException, which is logged and yields null.
                        return Convert.ToBoolean(i_value, CultureInfo.CurrentCulture);
                    }
                    //整数型
                    if (i_itemProperty.Format.Equals(typeof(Int64)))
                    {
                        // NumberStyles.Number allows a sign, group separators and surrounding
                        // spaces, so "1,234" gives 1234 under a culture grouping with commas;
                        // values beyond the Int64 range throw OverflowException and end as null.
                        return Int64.Parse(i_value, NumberStyles.Number, CultureInfo.CurrentCulture);
                    }
                    //実数型
                    else if (i_itemProperty.Format.Equals(typeof(Double)))
                    {
                        // Double and DateTime parsing are left to CDtBrowserConvertUtility; its
                        // exceptions of the three caught kinds are logged and yield null.
                        return CDtBrowserConvertUtility.ParseToDouble(i_value);
                    }
                    //日付型
                    else if (i_itemProperty.Format.Equals(typeof(DateTime)))
                    {
                        return CDtBrowserConvertUtility.ParseToDateTimeUtc(i_value);
                    }
                    //文字列
                    else if (i_itemProperty.Format.Equals(typeof(string)))
                    {
                        return i_value;
                    }
                    else if (i_itemProperty.Format.Equals(typeof(Color)))
                    {
                        //メモアイコン
                        if (i_value.Equals(DtMemoIconType.Gray.ToString()))
                        {
                            return CDtBrowserConvertUtility.MEMO_COLOR_GRAY;
                        }
                        else if (i_value.Equals(DtMemoIconType.Orange.ToString()))
                        {
                            return CDtBrowserConvertUtility.MEMO_COLOR_ORANGE;
                        }
                        else if (i_value.Equals(DtMemoIconType.Blue.ToString()))
                        {
                            return CDtBrowserConvertUtility.MEMO_COLOR_BLUE;
                        }
                        else if (i_value.Equals(DtMemoIconType.Red.ToString()))
                        {
                            return CDtBrowserConvertUtility.MEMO_COLOR_RED;
                        }
                        else if (i_value.Equals(DtMemoIconType.Yellow.ToString()))
                        {
                            return CDtBrowserConvertUtility.MEMO_COLOR_YELLOW;
                        }
                        else if (i_value.Equals(DtMemoIconType.Green.ToString()))
                        {
                            return CDtBrowserConvertUtility.MEMO_COLOR_GREEN;
                        }
                        else if (i_value.Equals(DtMemoIconType.Cyan.ToString()))
                        {
                            return CDtBrowserConvertUtility.MEMO_COLOR_CYAN;
                        }
                        else if (i_value.Equals(DtMemoIconType.Magenta.ToString()))
                        {
                            return CDtBrowserConvertUtility.MEMO_COLOR_MAGENTA;
                        }

                        // An icon name matching none of the pen types, compared case-sensitively,
                        // falls back to gray, the same as Gray.
                        return CDtBrowserConvertUtility.MEMO_COLOR_GRAY;
                    }
                }
                catch (FormatException formatEx)
                {
                    // Each caught parse failure is only logged, and control falls through to
                    // return null.
                    CDtDefines.Logger.LogErrorException(formatEx);
                }
                catch (ArgumentException argEx)
                {
                    CDtDefines.Logger.LogErrorException(argEx);
                }
                catch (OverflowException ofEx)
                {
                    CDtDefines.Logger.LogErrorException(ofEx);
                }
            }

            // Reached for empty text, any caught exception, or a Format not listed above.
            return null;
        }
    }
}
