/*
 * Builds a selection set that also holds one composition place per selected index. Create checks
 * both lists, then chooses how to derive the places from the item type, and passes them to the
 * private constructor, which exposes them read-only. Chapter indexes each become one place. Page
 * indexes are global across the document and are split into a chapter and a page within that
 * chapter by walking the per-chapter page counts. The resulting list follows the order of
 * i_indexes and holds null for any page that falls outside every chapter.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Text;

    using CompositionPlace = DocumentModel.Common.CDtCompositionPlace;

    /// <summary>
    /// ドキュメントツリーの選択セット（ページスペック用）
    /// </summary>
    internal class CDtSelectionCompositionSet : CDtSelectionSet
    {
        // ログクラス名
        private const string LOG_CLASS_NAME = "CDtSelectionCompositionSet";

        // プロパティ -----------------------------------------------------------------------------

        /// <summary>
        /// 個々に対するコンポジション位置のリスト
        /// </summary>
        internal IList<CompositionPlace> CompositionPlaces { get; private set; }

        // コンストラクタ -------------------------------------------------------------------------

        /// <summary>
        /// <see cref="CDtSelectionCompositionSet"/> クラスのインスタンスを初期化します。
        /// </summary>
        private CDtSelectionCompositionSet()
            : base(DtItemType.None, null, null)
        {
        }

        /// <summary>
        /// <see cref="CDtSelectionCompositionSet"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_itemType">選択しているアイテム（文書か章かページ）の種類</param>
        /// <param name="i_indexes">対象のアイテムのインデックスのリスト（アイテム種類がドキュメントの場合は空リストである必要有り）</param>
        /// <param name="i_compositionPlaces">個々に対するコンポジション位置のリスト（アイテム種類がドキュメントの場合は空リストである必要有り）</param>
        /// <param name="i_rangeStartItem">選択範囲の始点アイテム（選択範囲が無い場合はnullを指定）</param>
        private CDtSelectionCompositionSet(DtItemType i_itemType, IList<int> i_indexes, IList<CompositionPlace> i_compositionPlaces, CDtItemTypeIndexPair i_rangeStartItem)
            : base(i_itemType, i_indexes, i_rangeStartItem)
        {
            // ReadOnlyCollection wraps the given list without copying it, so callers cannot add or
            // remove places through CompositionPlaces. A null list makes this constructor throw
            // ArgumentNullException.
            this.CompositionPlaces = new ReadOnlyCollection<CompositionPlace>(i_compositionPlaces);
        }

        // メソッド -------------------------------------------------------------------------------

        public override string ToString()
        {
            StringBuilder d__ = new StringBuilder();

            d__.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            d__.AppendFormat(CultureInfo.CurrentCulture, ", CompositionPlaces: {0}", CompositionPlaces);

            return d__.ToString();
        }

        /// <summary>
        /// <see cref="CDtSelectionCompositionSet"/> クラスのインスタンスを作成し取得します。
        /// </summary>
        /// <param name="i_itemType">選択しているアイテム（文書か章かページ）の種類</param>
        /// <param name="i_indexes">対象のアイテムのインデックスのリスト（アイテム種類がドキュメントの場合は空リストである必要有り）</param>
        /// <param name="i_chapterPageCountList">各章のページ数リスト（アイテム種類がページ以外の場合は空リストでも可）</param>
        /// <param name="i_rangeStartItem">選択範囲の始点アイテム（選択範囲が無い場合はnullを指定）</param>
        /// <returns><see cref="CDtSelectionCompositionSet"/> クラスのインスタンス</returns>
        internal static CDtSelectionCompositionSet Create(DtItemType i_itemType, IList<int> i_indexes, IList<int> i_chapterPageCountList, CDtItemTypeIndexPair i_rangeStartItem)
        {
            CDtSelectionCompositionSet r__ = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "Create", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_itemType, i_indexes, i_chapterPageCountList, i_rangeStartItem);

                // Both lists are required for every item type, even where they go unused. A caller
                // that has no page counts must pass an empty list, not null.
                if (i_indexes == null)
                {
                    throw new ArgumentNullException("i_indexes");
                }

                if (i_chapterPageCountList == null)
                {
                    throw new ArgumentNullException("i_chapterPageCountList");
                }

                IList<CompositionPlace> l_compositionPlaces = null;
                switch (i_itemType)
                {
                    // None ignores i_indexes and yields no places.
                    case DtItemType.None:
                        l_compositionPlaces = new List<CompositionPlace>();
                        break;

                    case DtItemType.Document:
                        // Document yields one default CompositionPlace per index, with the
                        // capacity preset. For example, two indexes give two default places, and
                        // the expected empty list gives none.
                        l_compositionPlaces = new List<CompositionPlace>(i_indexes.Count);
                        for (int l_placeIndex = 0; l_placeIndex < i_indexes.Count; l_placeIndex++)
                        {
                            l_compositionPlaces.Add(new CompositionPlace());
                        }
                        break;

                    case DtItemType.Chapter:
                        l_compositionPlaces = getPositionListFromChapterIndexes(i_indexes);
                        break;

                    case DtItemType.Page:
                        // Only the Page case reads i_chapterPageCountList.
                        l_compositionPlaces = getPositionListFromPageIndexes(i_indexes, i_chapterPageCountList);
                        break;
                }

                // The base set receives the same indexes and range start. The places list lines up
                // with those indexes position by position.
                r__ = new CDtSelectionCompositionSet(i_itemType, i_indexes, l_compositionPlaces, i_rangeStartItem);
            }
            finally
            {
                // Logged in the finally, so a thrown exception is logged with Return = null.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "Create", "Return = {0}", r__);
            }

            return r__;
        }

        /// <summary>
        /// 章インデックスリストから個々に対するコンポジション位置のリストを取得します。
        /// </summary>
        /// <param name="i_chapterIndexes">章インデックスのリスト</param>
        /// <returns>個々に対するコンポジション位置のリスト</returns>
        /// <remarks>0ページ目に対するコンポジション位置で作成する為、結果の値は章インデックスと同等の内容になります。</remarks>
        private static IList<CompositionPlace> getPositionListFromChapterIndexes(IList<int> i_chapterIndexes)
        {
            // One place is made per chapter index, in input order, and duplicates are kept as
            // separate entries.
            List<CompositionPlace> r__ = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + "getPositionListFromChapterIndexes", "Argument1 = {0}", i_chapterIndexes);

                r__ = new List<CompositionPlace>();
                foreach (int l_chapterIndex in i_chapterIndexes)
                {
                    r__.Add(new CompositionPlace(l_chapterIndex));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + "getPositionListFromChapterIndexes", "Return = {0}", r__);
            }

            return r__;
        }

        /// <summary>
        /// ページインデックスリストから個々に対するコンポジション位置のリストを取得します。
        /// </summary>
        /// <param name="i_pageIndexes">ページインデックスのリスト</param>
        /// <param name="i_chapterPageCountList">各章のページ数リスト</param>
        /// <returns>個々に対するコンポジション位置のリスト</returns>
        private static IList<CompositionPlace> getPositionListFromPageIndexes(IList<int> i_pageIndexes, IList<int> i_chapterPageCountList)
        {
            List<CompositionPlace> r__ = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + "getPositionListFromPageIndexes", "Argument1 = {0} : Argument2 = {1}", i_pageIndexes, i_chapterPageCountList);

                // The map is keyed by global page index. A page index that appears twice in the
                // input would be added twice, and Dictionary.Add throws ArgumentException on the
                // second add.
                IDictionary<int, CompositionPlace> l_pageIndexCompositinPlaceMap = new Dictionary<int, CompositionPlace>();
                {
                    // ページインデックスリストのクローン
                    List<int> l_pageIndexesClone = new List<int>(i_pageIndexes);
                    // Sorting ascending and then reversing gives descending order, e.g. [5,1,3]
                    // becomes [5,3,1]. The smallest remaining page therefore sits at the end,
                    // where the inner loop starts and where RemoveAt shifts no unvisited items.
                    l_pageIndexesClone.Sort();
                    l_pageIndexesClone.Reverse();

                    // The running total of pages in earlier chapters, which is the global index of
                    // the current chapter's first page.
                    int l_beforeChapterPageCounts = 0;
                    for (int l_chapterIndex = 0; l_chapterIndex < i_chapterPageCountList.Count; l_chapterIndex++)
                    {
                        int l_chapterPageCount = i_chapterPageCountList[l_chapterIndex];
                        // Chapters with no pages are skipped. They add nothing to the running
                        // total, so later chapters' ranges are unaffected.
                        if (0 < l_chapterPageCount)
                        {
                            // 指定のページインデックス中から章範囲にあるページインデックスを抜き出す
                            for (int l_pageIndexIndex = l_pageIndexesClone.Count - 1; 0 <= l_pageIndexIndex; l_pageIndexIndex--)
                            {
                                int l_pageIndex = l_pageIndexesClone[l_pageIndexIndex];
                                // Pages are visited smallest first, so the first one outside this
                                // chapter's range ends the scan for this chapter and the larger
                                // pages wait for later chapters.
                                if (l_pageIndex < l_beforeChapterPageCounts || l_pageIndex >= (l_beforeChapterPageCounts + l_chapterPageCount))
                                {
                                    // この章の範囲外なので次の章を確認する
                                    break;
                                }
                                else
                                {
                                    // With counts [3,0,4] and pages [5,1]: chapter 0 covers 0..2
                                    // and maps 1 to (0,1), then stops at 5. The total becomes 3,
                                    // chapter 1 is skipped, and chapter 2 covers 3..6 and maps 5
                                    // to (2, 5-3=2).
                                    int l_pageIndexWithinChapter = l_pageIndex - l_beforeChapterPageCounts;
                                    l_pageIndexCompositinPlaceMap.Add(l_pageIndex, new CompositionPlace(l_chapterIndex, l_pageIndexWithinChapter));
                                    // 該当リストから削除
                                    l_pageIndexesClone.RemoveAt(l_pageIndexIndex);
                                }
                            }

                            l_beforeChapterPageCounts += l_chapterPageCount;

                            // Once every page is mapped, the remaining chapters are not walked.
                            if (0 == l_pageIndexesClone.Count)
                            {
                                break;
                            }
                        }
                    }
                }

                r__ = new List<CompositionPlace>();
                // The list is rebuilt in the caller's original order. A page beyond the total page
                // count was never mapped, so TryGetValue fails and a null entry keeps the
                // positions aligned; the earlier example gives [(2,2),(0,1)].
                foreach (int l_pageIndex in i_pageIndexes)
                {
                    CompositionPlace l_compositionPlace = null;
                    if (false == l_pageIndexCompositinPlaceMap.TryGetValue(l_pageIndex, out l_compositionPlace))
                    {
                        l_compositionPlace = null;
                    }
                    r__.Add(l_compositionPlace);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + "getPositionListFromPageIndexes", "Return = {0}", r__);
            }

            return r__;
        }
    }
}
