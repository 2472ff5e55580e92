/*
 * Caches header/footer data for laid-out pages in three structures. CachePageState and GetPageData
 * store and read per-page Left, Center or Right entries, keyed by a (parent, child) index pair
 * whose value equality makes Dictionary lookups work. CachePositionData records each range object
 * both in a set and in a list slot for every parent index it covers, and GetPosition reads those
 * slots with a fallback to the set. CutoffPageState and CutoffPositionData drop everything from a
 * given position or parent index onward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PaperUtility;
using System.Linq;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// ヘッダーフッターのキャッシュデータを保持します。
    /// </summary>
    internal class CDtHeaderFooterCacheData
    {
        #region メンバ変数

        /// <summary>
        /// ログ出力に使用するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterCacheData";

        /// <summary>
        /// ヘッダーフッター情報の親リスト。
        /// </summary>
        private List<CDtHeaderFooterRangeData> m_parentList = new List<CDtHeaderFooterRangeData>();

        /// <summary>
        /// ポジション情報のリスト
        /// </summary>
        private HashSet<CDtHeaderFooterRangeData> m_positionList = new HashSet<CDtHeaderFooterRangeData>();

        /// <summary>
        /// ヘッダーフッターのデータキャッシュのディクショナリ。
        /// </summary>
        private Dictionary<CDtPagePosition, CDtHeaderFooterPageDataPosition> m_headerFooterPageDataList = new Dictionary<CDtPagePosition, CDtHeaderFooterPageDataPosition>();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// CDtHeaderFooterCacheDataクラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtHeaderFooterCacheData()
        {
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// ヘッダーフッター情報のページデータをキャッシュします。
        /// </summary>
        /// <param name="i_parentIndex">親インデックス。</param>
        /// <param name="i_childIndex">子インデックス。</param>
        /// <param name="i_drawPosition">描画ポジション。</param>
        /// <param name="i_pageState">ページの状態。</param>
        public void CachePageState(int i_parentIndex, int i_childIndex, CDtHeaderFooterPosition.DtPosition i_drawPosition, CDtHeaderFooterPageData i_pageState)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterCacheData.CachePageState",
                                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                    i_parentIndex, i_childIndex, i_drawPosition, i_pageState);

                // Keys are compared by value, so a new instance finds an entry stored earlier
                // under the same pair of indexes.
                CDtPagePosition position = new CDtPagePosition(i_parentIndex, i_childIndex);
                if(position.Equals(CDtPagePosition.INVALID_INDEX))
                {
                    string message = string.Format(
                                                    CultureInfo.CurrentCulture,
                                                    "パラメータが無効値です。 i_parentIndex： {0} i_childIndex: {1}",
                                                    i_parentIndex,
                                                    i_childIndex);
                    InvalidOperationException exception = new InvalidOperationException(message);

                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw exception;
                }

                // An existing entry is updated in place, and only the slot named by i_drawPosition
                // changes. Left, Center and Right for one page can therefore be cached by separate
                // calls.
                if(m_headerFooterPageDataList.ContainsKey(position))
                {
                    if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                    {
                        m_headerFooterPageDataList[position].Left = i_pageState;
                    }
                    else if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                    {
                        m_headerFooterPageDataList[position].Center = i_pageState;
                    }
                    else if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                    {
                        m_headerFooterPageDataList[position].Right = i_pageState;
                    }
                }
                else
                {
                    // A new page gets a fresh container. If i_drawPosition is none of Left, Center
                    // or Right, the container is still added with no slot set.
                    CDtHeaderFooterPageDataPosition pageDataPosition = new CDtHeaderFooterPageDataPosition();

                    if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                    {
                        pageDataPosition.Left = i_pageState;
                    }
                    else if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                    {
                        pageDataPosition.Center = i_pageState;
                    }
                    else if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                    {
                        pageDataPosition.Right = i_pageState;
                    }

                    m_headerFooterPageDataList.Add(position, pageDataPosition);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterCacheData.CachePageState");
            }
        }

        /// <summary>
        /// ヘッダーフッター出力範囲のデータをキャッシュします。
        /// </summary>
        /// <param name="i_positionData">出力位置範囲。</param>
        /// <param name="i_lastChapterIndex">最終章番号。</param>
        public void CachePositionData(CDtHeaderFooterRangeData i_positionData, int i_lastChapterIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterCacheData.CachePositionData",
                                                    "Argument1 = {0} : Argument2 = {1}", i_positionData, i_lastChapterIndex);

                // Adding the same instance again leaves the set unchanged. The range stays in the
                // set even if its list slots are later overwritten.
                m_positionList.Add(i_positionData);

                int start = 0;
                int end = 0;
                if(i_positionData.Range != null)
                {
                    start = i_positionData.Range.Start;
                    end = i_positionData.Range.End;

                }
                else
                {
                    // ヘッダーフッター出力範囲情報にRange情報が存在していない場合、
                    // 奇数・偶数のRangeが全ページ分全て保存されているので、開始位置のStartが0で、終了位置のEndが最終章とする。
                    start = 0;
                    end = i_lastChapterIndex;
                }

                // 開始位置のStart時終了位置のEndの順番が逆になっている事がある
                // その場合は例外とする。
                if(start > end)
                {
                    string message = string.Format(CultureInfo.CurrentCulture,
                                                    "i_positionDataのRangeが不正です。start： {0} end: {1}",
                                                    start,
                                                    end);

                    InvalidOperationException exception = new InvalidOperationException(message);

                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw exception;
                }

                // 格納可能な配列要素数をstart-end区間の要素数が格納できるように確保(並び替えもできるようにしておく)
                if(end >= m_parentList.Count - 1)
                {
                    // Grows the list with null padding so that index end exists. Example: an empty
                    // list and a range 2..4 set Capacity to 5 and add five nulls; slots 2, 3 and 4
                    // then take the range while 0 and 1 stay null. When end equals Count - 1, the
                    // capacity equals Count and no padding is added.
                    m_parentList.Capacity = end + 1;

                    // 不足分の要素をnullで追加する
                    for(int i = m_parentList.Count; i < m_parentList.Capacity; i++)
                    {
                        // Padding stops at the capacity just set, so Count becomes end + 1.
                        m_parentList.Add(null);
                    }
                }

                // 格納可能な配列としてstart-end区間を予約
                // 利用する要素のみ設定していく為、要素として番兵は付与しない
                for(int i = start; i <= end; i++)
                {
                    // A later range overwrites any slot it shares with an earlier range, while the
                    // earlier range stays in the set.
                    m_parentList[i] = i_positionData;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterCacheData.CachePositionData");
            }
        }

        /// <summary>
        /// ヘッダーフッター情報のページデータのキャッシュを返します。
        /// </summary>
        /// <param name="i_parentIndex">親インデックス。</param>
        /// <param name="i_childIndex">子インデックス。</param>
        /// <param name="i_drawPosition">描画ポジション。</param>
        /// <returns>ヘッダーフッター情報のページデータのキャッシュ。</returns>
        public CDtHeaderFooterPageData GetPageData(int i_parentIndex, int i_childIndex, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            // Stays null when no entry exists for the pair or when i_drawPosition is not Left,
            // Center or Right.
            CDtHeaderFooterPageData pageData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterCacheData.GetPageData",
                                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                    i_parentIndex, i_childIndex, i_drawPosition);

                CDtPagePosition position = new CDtPagePosition(i_parentIndex, i_childIndex);
                if(m_headerFooterPageDataList.ContainsKey(position))
                {
                    CDtHeaderFooterPageDataPosition headerFooterPageDataPosition = m_headerFooterPageDataList[position];

                    if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                    {
                        pageData = headerFooterPageDataPosition.Left;
                    }
                    else if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                    {
                        pageData = headerFooterPageDataPosition.Center;
                    }
                    else if(i_drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                    {
                        pageData = headerFooterPageDataPosition.Right;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterCacheData.GetPageData", "Return = {0}", pageData);
            }
            return pageData;
        }

        /// <summary>
        /// ヘッダーフッター情報トークンのインデックスパターンを返します。
        /// </summary>
        /// <param name="i_parentIndex">親インデックス。</param>
        /// <returns>ヘッダーフッター情報トークンのインデックスパターン。</returns>
        public CDtHeaderFooterRangeData GetPosition(int i_parentIndex)
        {
            // Stays null when nothing matches; a null padding slot inside the list also yields
            // null.
            CDtHeaderFooterRangeData positionData = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterCacheData.GetPosition", "Argument1 = {0}", i_parentIndex);

                // With an empty list, the first element of the set is returned whatever its Range
                // and whatever i_parentIndex is.
                if(m_parentList == null || m_parentList.Count == 0)
                {
                    // 親リストが存在しない場合
                    if(m_positionList == null || m_positionList.Count == 0)
                    {
                        // ポジションリストが存在しない場合はnull
                        positionData = null;
                    }
                    else
                    {
                        // ポジションリストが存在する場合は、その情報を返す
                        positionData = m_positionList.First();
                    }
                }
                else
                {
                    // 親リストが存在する場合
                    if(m_parentList.Count > i_parentIndex)
                    {
                        // 親リスト内に要素が存在する場合は設定されている情報を返す
                        positionData = m_parentList[i_parentIndex];
                    }
                    else if(m_positionList != null && m_positionList.Count != 0)
                    {
                        // Example: with 3 slots and an index of 5, the result is the set's first
                        // range only if its Range is null, and otherwise null.
                        CDtHeaderFooterRangeData tmp = m_positionList.First();

                        // ヘッダフッタ情報のRange値が設定されてい無い場合は、全体に対するヘッダフッタを保持していると判断して、返却値へ設定する
                        if(tmp.Range == null)
                        {
                            positionData = tmp;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterCacheData.GetPosition", "Return = {0}", positionData);
            }
            return positionData;
        }

        /// <summary>
        /// ヘッダーフッター情報のページデータのキャッシュを削除します。
        /// </summary>
        /// <param name="i_parentIndex">親インデックス。</param>
        /// <param name="i_childIndex">子インデックス。</param>
        public void CutoffPageState(int i_parentIndex, int i_childIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterCacheData.CutoffPageState",
                                                    "Argument1 = {0} : Argument2 = {1}",
                                                    i_parentIndex, i_childIndex);
                // Entries are removed when their key is at or after this position, comparing the
                // parent index first and then the child index. Example: cutting at (2,3) removes
                // (2,3), (2,5) and (3,0), and keeps (2,2) and (1,9).
                CDtPagePosition position = new CDtPagePosition(i_parentIndex, i_childIndex);

                IEnumerable<KeyValuePair<CDtPagePosition, CDtHeaderFooterPageDataPosition>> pages =
                    from p in m_headerFooterPageDataList
                    where position.CompareTo(p.Key) <= 0
                    select p;

                // The query is deferred, so its matches are copied to a list before any key is
                // removed from the dictionary it reads.
                IList<KeyValuePair<CDtPagePosition, CDtHeaderFooterPageDataPosition>> removePages = pages.ToList();

                foreach(KeyValuePair<CDtPagePosition, CDtHeaderFooterPageDataPosition> page in removePages)
                {
                    m_headerFooterPageDataList.Remove(page.Key);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterCacheData.CutoffPageState");
            }
        }

        /// <summary>
        /// ヘッダーフッター情報トークンのインデックスパターンを削除します。
        /// </summary>
        /// <param name="i_parentIndex">親インデックス。</param>
        public void CutoffPositionData(int i_parentIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterCacheData.CutoffPositionData",
                                                    "Argument1 = {0}", i_parentIndex);

                // 親リストの後尾から削除したいIndexまでのインデックスで削除していく
                for(int index = m_parentList.Count - 1; index >= i_parentIndex; index--)
                {
                    // 親リストに登録されているデータの場合はポジションデータ一覧から削除を行う
                    CDtHeaderFooterRangeData positionData = GetPosition(index);
                    // Because index stays below Count, GetPosition returns the slot at index,
                    // which may be a null padding slot; a null slot leaves the set untouched.
                    if(positionData != null)
                    {
                        m_positionList.Remove(positionData);
                    }

                    // 親リストのデータを消去
                    if(m_parentList.Count > index)
                    {
                        // Working from the tail means RemoveAt never shifts the slots still to be
                        // visited. Example: Count 5 and i_parentIndex 3 remove slots 4 and then 3,
                        // leaving 0 to 2.
                        m_parentList.RemoveAt(index);
                    }

                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterCacheData.CutoffPositionData");
            }
        }

        /// <summary>
        /// objectの文字列表現を取得します。
        /// </summary>
        /// <returns>objectの文字列表現</returns>
        public override string ToString()
        {
            // Object's ToString gives the type name, so the text carries no cached content.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion

        #region CDtPagePositionクラス

        /// <summary>
        /// 章番号と章ページ番号のペアを保持します。
        /// </summary>
        private class CDtPagePosition
        {
            /// <summary>
            /// Both indexes are settable and feed Equals and GetHashCode, so an instance must not
            /// change while it is a dictionary key.
            /// </summary>
            public int IndexOfParent
            {
                get;
                set;
            }
            public int IndexOfChild
            {
                get;
                set;
            }

            /// <summary>
            /// 無効値を表します。
            /// </summary>
            public const int INVALID_INDEX = -1;

            /// <summary>
            /// 値が無効値かを返します。
            /// </summary>
            public bool IsInvalid
            {
                get
                {
                    // Invalid only when both indexes are -1; a pair with just one -1 counts as
                    // valid.
                    return (this.IndexOfParent == s_invalidPosition.IndexOfParent &&
                        this.IndexOfChild == s_invalidPosition.IndexOfChild);
                }
            }

            /// <summary>
            /// CDtHeaderFooterCacheData.CDtPagePositionクラスの新しいインスタンスを初期化します。
            /// </summary>
            public CDtPagePosition()
            {
                // The parameterless constructor yields the invalid position.
                this.IndexOfParent = INVALID_INDEX;
                this.IndexOfChild = INVALID_INDEX;
            }

            /// <summary>
            /// CDtHeaderFooterCacheData.CDtPagePositionクラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="i_parentIndex">親インデックス。</param>
            /// <param name="i_childIndex">子インデックス。</param>
            public CDtPagePosition(int i_parentIndex, int i_childIndex)
            {
                this.IndexOfParent = i_parentIndex;
                this.IndexOfChild = i_childIndex;
            }

            /// <summary>
            /// 現在のインスタンスが、目的の値と等しいかを返します。
            /// </summary>
            /// <param name="obj">目的のインスタンス。</param>
            /// <returns>現在のインスタンスが、目的の値と等しい場合は true </returns>
            public override bool Equals(object obj)
            {
                bool ret = false;

                try
                {
                    // Null or any object that is not a CDtPagePosition is unequal; otherwise both
                    // indexes must match.
                    CDtPagePosition compare = obj as CDtPagePosition;
                    ret = (compare != null);

                    if(ret)
                    {
                        ret = IndexOfParent.Equals(compare.IndexOfParent);
                    }

                    if(ret)
                    {
                        ret = IndexOfChild.Equals(compare.IndexOfChild);
                    }
                }
                finally
                {

                }

                return ret;
            }

            /// <summary>
            /// 現在のインスタンスと目的の値を比較して、値の大小を返します。
            /// </summary>
            /// <param name="other">さらに比較する値。</param>
            /// <returns>現在のインスタンスが等しいか、目的の値より前か、あるいは後かを示す。</returns>
            public int CompareTo(CDtPagePosition other)
            {
                int ret = 0;
                try
                {
                    CDtPagePosition compare = other;

                    // Valid positions are ordered by parent index, then child index, giving -1, 0
                    // or 1. Example: (1,5) against (2,0) gives -1, and (2,3) against (2,1) gives
                    // 1.
                    if(!this.IsInvalid && other != null)
                    {
                        if(IndexOfParent < other.IndexOfParent)
                        {
                            ret = -1;
                        }
                        else if(IndexOfParent > other.IndexOfParent)
                        {
                            ret = 1;
                        }
                        else
                        {
                            if(IndexOfChild < other.IndexOfChild)
                            {
                                ret = -1;
                            }
                            else if(IndexOfChild > other.IndexOfChild)
                            {
                                ret = 1;
                            }
                            else
                            {
                                ret = 0;
                            }

                        }
                    }
                    else
                    {
                        // The remaining cases give 0 for an invalid instance against null, -1 for
                        // a valid one against null, and 1 for an invalid one against any non-null
                        // position.
                        if(IsInvalid && other == null)
                        {
                            ret = 0;
                        }
                        else
                        {
                            if(!this.IsInvalid)
                            {
                                ret = -1;
                            }

                            if(compare != null)
                            {
                                ret = 1;
                            }
                        }
                    }
                }
                finally
                {
                }

                return ret;
            }

            /// <summary>
            /// 特定の型のハッシュ関数として機能します。
            /// </summary>
            /// <returns>ハッシュコード</returns>
            public override int GetHashCode()
            {
                int ret = 0;
                try
                {
                    // Equal positions give equal hashes, as Dictionary requires. Different pairs
                    // can collide, for example (1,2) and (2,1) both hash to 3, and Equals then
                    // tells them apart.
                    ret = IndexOfParent.GetHashCode() ^ IndexOfChild.GetHashCode();
                }
                finally
                {
                }

                return ret;
            }

            /// <summary>
            /// 無効なポジションを保持するインスタンスを表します。
            /// </summary>
            private static readonly CDtPagePosition s_invalidPosition = new CDtPagePosition(INVALID_INDEX, INVALID_INDEX);
        }
        #endregion
    }
}
