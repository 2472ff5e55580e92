/*
 * Orders two objects as CDtItem values by comparing their Location strings ordinally, which gives
 * a culture-independent, case-sensitive order. If the first argument is not a CDtItem, the result
 * is -1 without inspecting the second. If only the second is not a CDtItem, the result is 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtItemComparer class
    /// </summary>
    public class CDtItemComparer : IComparer<object>
    {
        #region IComparer<object> メンバ

        /// <summary>
        /// 文字列比較メソッド
        /// </summary>
        /// <param name="x">(in)比較CDtItem1</param>
        /// <param name="y">(in)比較CDtItem2</param>
        /// <returns>compare result</returns>
        public int Compare( object x, object y )
        {
            // Both null and non-CDtItem values become null through `as` and take the -1 branch.
            CDtItem item1 = x as CDtItem;
            if ( item1 == null )
            {
                return -1;
            }

            CDtItem item2 = y as CDtItem;
            if ( item2 == null )
            {
                return 1;
            }

            int result = 0;

            try
            {
                // Example: Locations "X/b" and "X/a" give a positive result because 'b' comes
                // after 'a'. A null Location sorts before any non-null one.
                result = String.Compare( item1.Location, item2.Location, StringComparison.Ordinal );
            }

            catch ( ArgumentException )
            {
            }
            catch ( NotSupportedException )
            {
            }
            catch ( NullReferenceException )
            {
            }

            // Remains 0 (treated as equal) if one of the caught exceptions is thrown.
            return result;
        }

        #endregion
    }
}
