/*
 * Orders feed item view models for a list sort, using the column chosen through SetSortKey and the
 * direction chosen through SetAscSort. Both settings are stored fields that every Compare call
 * reads, so they must be set before a sort starts and they apply to all later comparisons.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// フィードウィンドウの一覧のソートに使うフィード項目の比較クラスです。
    /// </summary>
    public class CDtFeedItemComparer : IComparer
    {
        #region Field

        /// <summary> ソート対象のカラムID </summary>
        private string m_sortKey = null;

        /// <summary> true：昇順、false：降順 </summary>
        private bool m_isAscSort = true;

        #endregion Field

        #region Public Method

        /// <summary>
        /// ソート方向を設定する
        /// </summary>
        /// <param name="i_isAscSort">true：昇順、false：降順</param>
        public void SetAscSort(bool i_isAscSort)
        {
            m_isAscSort = i_isAscSort;
        }

        /// <summary>
        /// ソート対象のカラムIDを設定する
        /// </summary>
        /// <param name="i_sortKey">ソート対象のカラムID</param>
        public void SetSortKey(string i_sortKey)
        {
            m_sortKey = i_sortKey;
        }

        /// <summary>
        /// ２つのフィード項目をソート対象のカラムの値で比較する
        /// </summary>
        /// <param name="x">比較するフィード項目</param>
        /// <param name="y">比較するフィード項目</param>
        /// <returns>x が前なら負、同じなら0、後なら正</returns>
        public int Compare(object x, object y)
        {
            CDtFeedItemViewModel item1 = x as CDtFeedItemViewModel;
            CDtFeedItemViewModel item2 = y as CDtFeedItemViewModel;
            // As a worked example, when x is not an item and y is an item the result is 0 - 1 =
            // -1, so x comes first; two non-items give 0. This return comes before the direction
            // flip below, so non-items lead in a descending sort as well.
            if (item1 == null || item2 == null)
            {
                // Anything that is not a feed item sorts before the feed items.
                return (item1 == null ? 0 : 1) - (item2 == null ? 0 : 1);
            }

            // A null or unrecognised sort key matches no branch and leaves the result at 0, so
            // every pair of items counts as equal.
            int result = 0;
            if (CDtFeederConstants.NAME_LEVEL_COLUMN.Equals(m_sortKey))
            {
                result = item1.Level.CompareTo(item2.Level);
            }
            else if (CDtFeederConstants.NAME_STATUS_COLUMN.Equals(m_sortKey))
            {
                result = item1.ItemState.CompareTo(item2.ItemState);
            }
            else if (CDtFeederConstants.NAME_DATE_COLUMN.Equals(m_sortKey))
            {
                result = item1.DateTime.CompareTo(item2.DateTime);
            }
            else if (CDtFeederConstants.NAME_TITLE_COLUMN.Equals(m_sortKey))
            {
                // A null title compares as less than any non-null title.
                result = string.Compare(item1.Title, item2.Title, StringComparison.CurrentCulture);
            }

            return m_isAscSort ? result : -result;
        }

        #endregion Public Method
    }
}
