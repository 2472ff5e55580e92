/*
 * Orders two objects as strings using ordinal comparison, so file names are compared character
 * code by character code with no culture rules. If the first argument is not a string, the result
 * is -1 before the second argument is looked at. If only the second is not a string, the result is
 * 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>string type comparer class</summary>
    public class CDtFileNameStringComparer : IComparer<object>
    {
        #region IComparer<object> メンバ

        /// <summary>
        /// 文字列比較メソッド
        /// </summary>
        /// <param name="x">(in)比較文字列1</param>
        /// <param name="y">(in)比較文字列2</param>
        /// <returns>compare result</returns>
        public int Compare(object x, object y)
        {
            // The `as` cast turns both null and any non-string value into null, so both cases take
            // the -1 branch.
            string str1 = x as string;
            if (str1 == null)
            {
                return -1;
            }

            string str2 = y as string;
            if (str2 == null)
            {
                return 1;
            }

            int result = 0;

            try
            {
                // Example: "a.txt" against "B.txt" is positive, because 'a' (97) sorts after 'B'
                // (66) in ordinal order.
                result = String.Compare(str1, str2, StringComparison.Ordinal);
            }

            catch (ArgumentException)
            {
            }
            catch (NotSupportedException)
            {
            }
            catch (NullReferenceException)
            {
            }

            // Stays 0 (equal) if one of the caught exceptions is thrown.
            return result;
        }

        #endregion
    }
}
