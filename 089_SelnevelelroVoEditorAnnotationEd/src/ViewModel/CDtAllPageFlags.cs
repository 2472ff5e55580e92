/*
 * Keeps one boolean per PDF page in a list indexed by zero-based page number, with a default value
 * fixed at construction. Reset refills the list. The Update overloads set flags for given pages,
 * growing the list with default entries when a page lies past the end, or rewrite every flag that
 * equals a given value. Insert, Remove and Move shift the list to follow page insertion, deletion
 * and reordering. Check reports whether every flag, or one flag, equals a value.
 */
using Selnevel.iW.Common.Library.Log;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// PDFの全ページのフラグを保持するクラス
    /// </summary>
    internal class CDtAllPageFlags
    {
        #region Private const

        private const string TYPE_CLASS_NAME = "CDtAllPageFlags";

        #endregion

        #region Private field
        /// <summary>
        /// Index i holds the flag for page i; the list is created once and then only changed in
        /// place.
        /// </summary>
        private readonly List<bool> m_flags;
        /// <summary>
        /// Used to fill new entries and as the substitute when an update function is null.
        /// </summary>
        private readonly bool m_default;
        #endregion

        #region Public Property
        /// <summary>
        /// フラグの数
        /// </summary>
        internal int Count
        {
            get { return m_flags.Count; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Private, so every instance is built with an explicit default through the bool
        /// constructor.
        /// </summary>
        private CDtAllPageFlags()
        {
        }

        internal CDtAllPageFlags(bool i_default)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    string.Concat(TYPE_CLASS_NAME, ".", CIwLogger.GetMethodName(".ctor")),
                    "Argument1 = {0}", i_default);

                m_default = i_default;
                m_flags = new List<bool>();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    string.Concat(TYPE_CLASS_NAME, ".", CIwLogger.GetMethodName(".ctor")));
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// カウント数でリセットします
        /// </summary>
        internal void Reset(int i_count)
        {
            // Same as the two-argument overload, using the default fixed at construction.
            Reset(i_count, m_default);
        }

        /// <summary>
        /// カウント数とセットする値でリセットします
        /// </summary>
        internal void Reset(int i_count, bool i_value)
        {
            m_flags.Clear();

            // A zero or negative count leaves the list empty; Reset(3, true) gives [true, true,
            // true].
            if (0 < i_count)
            {
                m_flags.AddRange(Enumerable.Select(Enumerable.Range(0, i_count), _ => i_value));
            }
        }

        /// <summary>
        /// 複数のページのフラグを更新します
        /// </summary>
        internal void Update(IEnumerable<int> i_pages, bool i_value)
        {
            // i_pages is enumerated several times, so it must yield the same pages each time. An
            // empty sequence changes nothing.
            if (i_pages != null && 0 < i_pages.Count())
            {
                // The list is grown first so the indexer below stays in range. For example, with 3
                // flags and pages {5}, three defaults are added, then index 5 is set. A negative
                // page number throws.
                addPages(i_pages);
                foreach (int page in i_pages)
                {
                    m_flags[page] = i_value;
                }
            }
        }

        /// <summary>
        /// 条件に一致したフラグを値から生成するデリゲートの値で更新します
        /// </summary>
        internal void Update(bool i_checkValue, System.Func<int, bool> i_valueFunction)
        {
            for (int i = 0; i < m_flags.Count; i++)
            {
                // Only flags equal to i_checkValue are replaced. For example, flags [true, false,
                // true] with Update(false, i => i > 0) set index 1 to true.
                if (m_flags[i] == i_checkValue)
                {
                    m_flags[i] = i_valueFunction != null ? i_valueFunction.Invoke(i) : m_default;
                }
            }
        }

        /// <summary>
        /// 複数ページのフラグを値から生成するデリゲートの値で更新します
        /// </summary>
        internal void Update(IEnumerable<int> i_pages, System.Func<int, bool> i_valueFunction)
        {
            if (i_pages != null && 0 < i_pages.Count())
            {
                addPages(i_pages);
                foreach (int page in i_pages)
                {
                    // The function receives the page index; a null function writes m_default
                    // instead.
                    m_flags[page] = i_valueFunction != null ? i_valueFunction.Invoke(page) : m_default;
                }
            }
        }

        /// <summary>
        /// 複数のページのフラグを挿入します
        /// </summary>
        internal void Insert(IEnumerable<int> i_pages)
        {
            if (i_pages != null)
            {
                // Ascending order makes each index a position in the final list. For example,
                // inserting {0, 2} into 3 flags puts new defaults at indices 0 and 2. An index
                // greater than the current count throws.
                foreach (var page in i_pages.OrderBy(a => a))
                {
                    m_flags.Insert(page, m_default);
                }
            }
        }

        /// <summary>
        /// 複数ページのフラグを削除します
        /// </summary>
        internal void Remove(IEnumerable<int> i_pages)
        {
            if (i_pages != null)
            {
                // Descending order keeps lower indices valid while higher ones are removed. For
                // example, removing {1, 3} runs RemoveAt(3) and then RemoveAt(1).
                foreach (int page in i_pages.OrderByDescending(a => a))
                {
                    m_flags.RemoveAt(page);
                }
            }
        }

        /// <summary>
        /// 移動します
        /// </summary>
        internal void Move(IEnumerable<System.Tuple<int, int>> i_pairs)
        {
            if (i_pairs != null && 0 < i_pairs.Count())
            {
                // A copy taken before any removal; Item1 indexes this original order, while Item2
                // is a position in the final list.
                IList<bool> flags = m_flags.ToList();

                // All sources are removed from high to low, then values are inserted at their
                // destinations from low to high. For example, [a, b, c, d] with pair (0, 2)
                // becomes [b, c, d] and then [b, c, a, d].
                foreach (var pair in i_pairs.OrderByDescending(a => a.Item1))
                {
                    m_flags.RemoveAt(pair.Item1);
                }

                foreach (var pair in i_pairs.OrderBy(a => a.Item2))
                {
                    m_flags.Insert(pair.Item2, flags[pair.Item1]);
                }
            }
        }

        /// <summary>
        /// 全てのページのフラグが指定の値かを返却します
        /// </summary>
        internal bool Check(bool i_checkValue)
        {
            // Returns true for an empty list.
            return m_flags.All(a => a == i_checkValue);
        }

        /// <summary>
        /// 該当のフラグが指定の値かを返却します
        /// </summary>
        internal bool Check(int i_page, bool i_checkValue)
        {
            var ret = false;
            // An index past the end returns false instead of throwing; a negative index still
            // throws.
            if (i_page < m_flags.Count)
            {
                ret = m_flags[i_page] == i_checkValue;
            }
            return ret;
        }
        #endregion

        #region Private method

        /// <summary>
        /// ページ数の追加処理
        /// </summary>
        private void addPages(IEnumerable<int> i_pages)
        {
            var pages = i_pages.OrderBy(a => a);
            var lastIndex = m_flags.Count - 1;
            // Growth needed so the highest page fits. For example, 3 flags (lastIndex 2) and a
            // highest page of 5 give addCount 3. An empty list has lastIndex -1, so page 0 adds
            // one entry.
            var addCount = pages.Last() - lastIndex;
            if (0 < addCount)
            {
                // Only the count of the range matters; each added entry is m_default.
                m_flags.AddRange(Enumerable.Select(Enumerable.Range(lastIndex + 1, addCount), _ => m_default));
            }
        }

        #endregion
    }
}
