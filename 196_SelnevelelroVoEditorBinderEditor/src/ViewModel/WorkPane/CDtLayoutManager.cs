/*
 * Computes where print pages sit in a scrolling preview and which of them fall inside the
 * viewport. GetRowInformation groups pages into rows: fixed zoom packs as many as fit the
 * available width, while the fit-width and whole-page modes put one centered page in each row.
 * UpdatePrintPageLayoutState then writes each page's X and Y from those rows and marks which pages
 * intersect the viewport. It also stages the first visible page and the scroll offset inside its
 * row, which UpdateVisibleFirst later publishes. GetGeneratingIndex returns the page indices of
 * the visible rows plus one row on each side. Each step caches its last arguments and result per
 * cache kind so that equal repeated calls skip the work, and Reset drops every cache and staged
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Editor.Integrate.Editor;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// PrintPageViewのレイアウトを管理するクラス。
    /// </summary>
    internal class CDtLayoutManager
    {
        /// <summary>
        /// 無効なIndex。
        /// </summary>
        internal const int INVALID_INDEX = -1;
        /// <summary>
        /// 空なIndex。
        /// </summary>
        internal const int EMPTY_INDEX = -2;
        /// <summary>
        /// 無効なOffset。
        /// </summary>
        internal const double INVALID_OFFSET = -1d;

        private const string LOG_CLASS_NAME = "CDtLayoutManager";

        /// <summary>
        /// One cached call per DtCacheKind, holding the arguments and result of the last
        /// computation of that kind; a later cacheData call of the same kind replaces the entry.
        /// </summary>
        private Dictionary<DtCacheKind, CDtMethodCache> m_cacheDictionary;

        /// <summary>
        /// Staging value written by updatePrintPageVisibleState and copied to
        /// VisibleFirstPrintPageIndex only by UpdateVisibleFirst; INVALID_INDEX means nothing is
        /// staged, while EMPTY_INDEX means the last visibility pass found no page overlapping the
        /// viewport.
        /// </summary>
        private int m_temporaryVisibleFirstPrintPageIndex;
        /// <summary>
        /// Staging value for VisibleFirstRowOffsetInRow, handled the same way; INVALID_OFFSET means
        /// nothing is staged, and a visibility pass starts it at 0, so every pass stages some
        /// offset.
        /// </summary>
        private double m_temporaryVisibleFirstRowOffsetInRow;

        //===========================================================================================
        // PROPERTIES
        //===========================================================================================

        /// <summary>
        /// 可視範囲の左上にかかった最初のPrintPageのIndex。 存在しない場合はINVALID_INDEX。
        /// </summary>
        internal int VisibleFirstPrintPageIndex
        {
            get;
            // Set only by Reset and UpdateVisibleFirst; since the staged value can be EMPTY_INDEX,
            // callers may read -2 here as well as INVALID_INDEX.
            private set;
        }

        /// <summary>
        /// 可視範囲にかかった最初の行の上辺から可視範囲の上辺までのOffset。
        /// UpdateVisibleFirst()で値が決定するまではINVALID_OFFSET。
        /// </summary>
        internal double VisibleFirstRowOffsetInRow
        {
            get;
            // Only Reset and UpdateVisibleFirst write this, so it lags behind the viewport until
            // UpdateVisibleFirst is called after a layout update.
            private set;
        }

        /// <summary>
        /// <para>UpdateVisibleFirst()の呼び出しが予約されているかどうか。</para>
        /// <para>true: UpdateVisibleFirst()の呼び出しが予約されている。</para>
        /// <para>false: 予約されていないか、UpdateVisibleFirst()によって更新済みである。</para>
        /// </summary>
        internal bool IsUpdateVisibleFirstReserved
        {
            get;
            // Raised by ReserveUpdateVisibleFirstEarly, lowered by Reset and by every
            // UpdateVisibleFirst call; nothing in this class reads it, so acting on the
            // reservation is left to the caller.
            private set;
        }

        //===========================================================================================
        // CONSTRUCTORS
        //===========================================================================================

        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        internal CDtLayoutManager()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtLayoutManager.CDtLayoutManager");

                // The dictionary must exist before Reset runs, because Reset clears it.
                m_cacheDictionary = new Dictionary<DtCacheKind, CDtMethodCache>();
                Reset();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtLayoutManager.CDtLayoutManager");
            }
        }

        //===========================================================================================
        // METHOD
        //===========================================================================================

        public override string ToString()
        {
            // Reports only the base object's text; none of the layout state appears in it.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }

        /// <summary>
        /// 情報をリセットする。
        /// </summary>
        internal void Reset()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtLayoutManager.Reset");

                // Dropping every cache forces the next GetRowInformation and
                // UpdatePrintPageLayoutState calls to recompute, and makes GetGeneratingIndex
                // throw until UpdatePrintPageLayoutState has run again.
                m_cacheDictionary.Clear();

                IsUpdateVisibleFirstReserved = false;

                // Staged and published values both return to their invalid markers, so an
                // UpdateVisibleFirst call right after this changes nothing until a visibility pass
                // stages new values.
                m_temporaryVisibleFirstPrintPageIndex = INVALID_INDEX;
                VisibleFirstPrintPageIndex = INVALID_INDEX;
                m_temporaryVisibleFirstRowOffsetInRow = INVALID_OFFSET;
                VisibleFirstRowOffsetInRow = INVALID_OFFSET;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtLayoutManager.Reset");
            }
        }

        /// <summary>
        /// 行情報を取得する。引数が前回と同じ場合はキャッシュを返す。
        /// </summary>
        /// <param name="i_availableSize">表示領域のサイズ</param>
        /// <param name="i_zoomMode">表示倍率のモード</param>
        /// <param name="i_printPages">PrintPageのList</param>
        /// <returns>行情報の一覧</returns>
        internal ReadOnlyCollection<CDtRowInformation> GetRowInformation(Size i_availableSize,
            DtZoomModes i_zoomMode, IList<CDtPrintPageViewModel> i_printPages)
        {
            // Stays null if a check below throws, which is what the end log then records.
            ReadOnlyCollection<CDtRowInformation> resultRowInformations = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtLayoutManager.GetRowInformation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_availableSize, i_zoomMode, i_printPages);

                // Size.IsEmpty is true only for WPF's Size.Empty marker, so a zero-sized area
                // passes this check; None is refused because the row builder has no layout of its
                // own for it.
                if (i_availableSize.IsEmpty)
                {
                    throw new ArgumentException("i_availableSizeがEmptyです");
                }
                else if (i_zoomMode.Equals(DtZoomModes.None))
                {
                    throw new ArgumentException("i_zoomModeがNoneです");
                }
                else if (null == i_printPages)
                {
                    throw new ArgumentNullException("i_printPages");
                }

                // 引数が前と同じ場合のキャッシュを返す.
                DtCacheKind kind = DtCacheKind.GetRowInformation;
                // The arguments are compared element by element with those of the last call of
                // this kind; on a match the cached collection itself is returned, the same
                // instance as before.
                tryGetAvailableResult(kind,
                    out resultRowInformations, i_availableSize, i_zoomMode, i_printPages);
                // Both row builders always return a list, so a null here can only mean the cache
                // lookup missed.
                if (null == resultRowInformations)
                {
                    resultRowInformations = getRowInformation(i_availableSize, i_zoomMode, i_printPages);
                    // The page list is part of the stored key, so a later call hits only if the
                    // comparer finds that argument equal to this one.
                    cacheData(kind, resultRowInformations, i_availableSize, i_zoomMode, i_printPages);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtLayoutManager.GetRowInformation",
                    "Return = {0}", resultRowInformations);
            }
            return resultRowInformations;
        }

        /// <summary>
        /// PrintPageのレイアウト状態を更新し、PrintPageのY座標を更新する。
        /// </summary>
        /// <param name="i_viewportRect">Viewportの可視範囲</param>
        /// <param name="i_extentWidth">Viewportの最大スクロール範囲の幅</param>
        /// <param name="i_layoutDirection">配置方向</param>
        /// <param name="i_rowInformations">行の情報</param>
        /// <param name="io_printPages">PrintPageのList</param>
        /// <exception cref="System.ArgumentException">
        /// io_printPagesにnullが存在する。
        /// </exception>
        internal void UpdatePrintPageLayoutState(Rect i_viewportRect, double i_extentWidth,
            DtLayoutDirection i_layoutDirection,
            IList<CDtRowInformation> i_rowInformations,
            IList<CDtPrintPageViewModel> io_printPages)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtLayoutManager.UpdatePrintPageLayoutState",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_viewportRect, i_extentWidth, i_layoutDirection, i_rowInformations, io_printPages);

                // As above, only the Rect.Empty marker is refused; the extent width must be finite
                // and not negative because it feeds the right-to-left mirroring through
                // areaMaxWidth.
                if (i_viewportRect.IsEmpty)
                {
                    throw new ArgumentException("i_viewportRectがEmptyです");
                }
                else if (double.IsNaN(i_extentWidth)
                    || double.IsInfinity(i_extentWidth)
                    || i_extentWidth < 0d)
                {
                    throw new ArgumentOutOfRangeException("i_extentWidth");
                }
                else if (null == i_rowInformations)
                {
                    throw new ArgumentNullException("i_rowInformations");
                }
                else if (null == io_printPages)
                {
                    throw new ArgumentNullException("io_printPages");
                }

                // 引数が前と同じ場合は再計算しない.
                double areaMaxWidth = Math.Max(i_viewportRect.Width, i_extentWidth);
                DtCacheKind kind = DtCacheKind.UpdatePrintPageLayoutOffset;
                object result;
                // This kind caches a null result, so a hit is detected from the bool return rather
                // than from the out value as in the other two lookups.
                if (!tryGetAvailableResult(kind,
                    out result, areaMaxWidth, i_layoutDirection, i_rowInformations, io_printPages))
                {
                    updatePrintPageLayoutOffset(areaMaxWidth, i_layoutDirection, i_rowInformations, io_printPages);
                    cacheData(kind, null, areaMaxWidth, i_layoutDirection, i_rowInformations, io_printPages);
                    // Pages have just moved, so a cached visibility result is stale even when the
                    // viewport is unchanged; removing it makes the pass below run.
                    m_cacheDictionary.Remove(DtCacheKind.UpdatePrintPageVisibleState);
                }

                // 引数が前と同じ場合のキャッシュを使う.
                kind = DtCacheKind.UpdatePrintPageVisibleState;
                ReadOnlyCollection<int> generatingIndex = null;
                // Keyed by the full viewport rectangle, so any scroll or resize reruns the
                // visibility pass, and that pass restages the first visible page and offset.
                tryGetAvailableResult(kind, out generatingIndex, i_viewportRect, i_rowInformations, io_printPages);
                // On a hit nothing is restaged, so the staged fields keep what they held, which is
                // the INVALID markers if UpdateVisibleFirst already consumed them.
                if (null == generatingIndex)
                {
                    generatingIndex = updatePrintPageVisibleState(i_viewportRect, i_rowInformations, io_printPages);
                    cacheData(kind, generatingIndex, i_viewportRect, i_rowInformations, io_printPages);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtLayoutManager.UpdatePrintPageLayoutState",
                    "Result1 = {0}", io_printPages);
            }
        }

        /// <summary>
        /// UpdatePrintPageLayoutState()を
        /// 呼んだ時に可視範囲の左上にかかった最初のPrintPageのIndexが変わっていた場合は
        /// 新しいIndexに更新する。
        /// 新しいOffsetを取得した場合はOffsetも更新する。
        /// </summary>
        internal void UpdateVisibleFirst()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtLayoutManager.UpdateVisibleFirst");

                // Each staged value is published only when set and is then cleared, so a second
                // call with no visibility pass in between publishes nothing.
                if (INVALID_INDEX != m_temporaryVisibleFirstPrintPageIndex)
                {
                    VisibleFirstPrintPageIndex = m_temporaryVisibleFirstPrintPageIndex;
                    m_temporaryVisibleFirstPrintPageIndex = INVALID_INDEX;
                }

                if (INVALID_OFFSET != m_temporaryVisibleFirstRowOffsetInRow)
                {
                    VisibleFirstRowOffsetInRow = m_temporaryVisibleFirstRowOffsetInRow;
                    m_temporaryVisibleFirstRowOffsetInRow = INVALID_OFFSET;
                }
            }
            finally
            {
                // The reservation is cleared on every exit, whether or not anything was staged.
                IsUpdateVisibleFirstReserved = false;

                CDtDefines.Logger.LogFunctionEnd("CDtLayoutManager.UpdateVisibleFirst");
            }
        }

        /// <summary>
        /// UpdateVisibleFirst()の呼び出しを予約する。
        /// </summary>
        internal void ReserveUpdateVisibleFirstEarly()
        {
            // Only raises the flag; the published values change only when UpdateVisibleFirst is
            // called.
            IsUpdateVisibleFirstReserved = true;
        }

        /// <summary>
        /// 現在表示している行のIndex一覧を取得する。
        /// </summary>
        /// <returns>行Indexの一覧</returns>
        internal ReadOnlyCollection<int> GetGeneratingIndex()
        {
            ReadOnlyCollection<int> resultGeneratingIndex = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtLayoutManager.GetGeneratingIndex");

                // Unlike the argument-checked lookup, this returns whichever visibility result was
                // cached last, whatever viewport produced it; it throws after construction or
                // Reset, or when the visibility pass of the last layout update threw after the old
                // entry was removed.
                if (!tryGetResult(DtCacheKind.UpdatePrintPageVisibleState, out resultGeneratingIndex))
                {
                    throw new InvalidOperationException("UpdatePrintPageLayoutState()を呼んでください");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtLayoutManager.GetGeneratingIndex",
                    "Return = {0}", resultGeneratingIndex);
            }
            return resultGeneratingIndex;
        }

        //===========================================================================================
        // STATIC METHODS
        //===========================================================================================

        /// <summary>
        /// 表示倍率のモードに応じて行情報を作成する。
        /// </summary>
        /// <param name="i_availableSize">表示領域のサイズ</param>
        /// <param name="i_zoomMode">表示倍率のモード</param>
        /// <param name="i_printPages">PrintPageのList</param>
        /// <returns>行情報の一覧</returns>
        internal static ReadOnlyCollection<CDtRowInformation> getRowInformation(Size i_availableSize,
            DtZoomModes i_zoomMode, IList<CDtPrintPageViewModel> i_printPages)
        {
            ReadOnlyCollection<CDtRowInformation> readOnlyRowInformations = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.getRowInformation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_availableSize, i_zoomMode, i_printPages);

                IList<CDtRowInformation> rowInformations = null;

                switch (i_zoomMode)
                {
                case DtZoomModes.Select:
                case DtZoomModes.None:
                default:
                    // The public caller refuses None, but this method can also be called directly,
                    // so None, Select and any unlisted mode all use the fixed-zoom packing.
                    rowInformations = createFixedZoomModeRowInformation(
                        i_availableSize, i_printPages);
                    break;

                case DtZoomModes.StandardsWidth:

                    // ページを縦方向に1列に並べる。
                    // 縦方向は予約領域に収める必要性はないのでOverFlowしてok
                    rowInformations = createLogicalZoomModeRowInformation(
                        i_availableSize, i_printPages, false);
                    break;

                case DtZoomModes.PageAll:

                    // ページを縦方向に1列に並べて、
                    // 予約領域内で縦方向にオフセットを乗せる
                    rowInformations = createLogicalZoomModeRowInformation(
                        i_availableSize, i_printPages, true);

                    break;
                }
                // Both builders return a list even for zero pages, so an empty page list yields an
                // empty read-only collection.
                if (null != rowInformations)
                {
                    readOnlyRowInformations = new ReadOnlyCollection<CDtRowInformation>(rowInformations);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.getRowInformation",
                    "Return = {0}", readOnlyRowInformations);
            }
            return readOnlyRowInformations;
        }

        /// <summary>
        /// 表示倍率を固定した場合の行情報を作成する。
        /// </summary>
        /// <param name="i_availableSize">表示領域のサイズ</param>
        /// <param name="i_printPages">印刷ページを抽象化したPrintPageのList</param>
        /// <returns>行情報の配列</returns>
        private static IList<CDtRowInformation> createFixedZoomModeRowInformation(
            Size i_availableSize, IList<CDtPrintPageViewModel> i_printPages)
        {
            List<CDtRowInformation> generatedRowInformations = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.createFixedZoomModeRowInformation",
                    "Argument1 = {0} : Argument2 = {1}", i_availableSize, i_printPages);

                generatedRowInformations = new List<CDtRowInformation>();

                // 表示倍率を固定の場合、
                // ・表示領域の幅を取得。
                double availableWidth = i_availableSize.Width;

                // 1行ずつ行幅を計算し行情報を取得、
                // ・幅に余裕があれば、次のページを配置。
                // ・幅に余裕がなければ、次の行へ配置。
                // という行が列の最後になるまで計算を続ける。
                int loopEndIndex = i_printPages.Count();
                // rowBeginIndex is the next page not yet consumed by any row; it only moves
                // forward, so the outer loop ends once every page has been taken.
                int rowBeginIndex = 0;
                // Running top of the next row: each emitted row adds its height here, so rows
                // stack from 0 with no gaps.
                double rowOffsetY = 0;
                // Holds a unit that did not fit the row being built; it then seeds the next row,
                // or is emitted alone at the end, or is emitted at once for binary double-sided
                // pages.
                CDtRowInformation saveRowInfo = null;
                // Example with width 1000 and three single-sided pages 400 wide: pages 0 and 1 add
                // up to 800, page 2 would make 1200, so row 0 gets pages 0-1 at width 800, page 2
                // is saved, the loop ends and page 2 becomes row 1 below it.
                while (rowBeginIndex < loopEndIndex)
                {
                    // 行の情報を算出する為に初期化

                    // 配置する行の先頭のPrintPageのIndexを保持しておく
                    int row_first_print_page_index = rowBeginIndex;
                    // 配置する行に属するPrintPageの数
                    int row_items_count = 0;
                    // 配置する行の最大幅、行に属するPrintPageの横幅の和を保持しておく
                    double row_max_width = 0;
                    // 配置する行の最大の高さ、行に属するPrintPageの縦幅の最大を保持する
                    double row_max_height = 0;

                    // 前の行で配置しきれなかったPrintPageがあれば、その情報から行を始める
                    if (null != saveRowInfo)
                    {
                        // The saved unit's index, size and count become the starting totals, so
                        // the next unit is measured against a row that already holds it.
                        row_first_print_page_index = saveRowInfo.Index;
                        row_max_width = saveRowInfo.Rect.Width;
                        row_max_height = saveRowInfo.Rect.Height;
                        row_items_count = saveRowInfo.ItemCount;
                        saveRowInfo = null;
                    }
                    bool isWorkWhile = true;
                    // Each pass consumes one unit, either a single page or two booklet pages, and
                    // then either grows the row or closes it.
                    while (isWorkWhile)
                    {
                        // Totals for the unit placed in this pass only; the row totals are kept
                        // separately above.
                        int item_count = 0;
                        double item_width = 0;
                        double item_height = 0;

                        // 行方向にPrintPageを配置できる数を計算する
                        // printStyle->ページ数
                        // NORMALorSTAPLE  -> 1
                        // BOOKLET         -> 2

                        // Default値をNORMALorSTAPLEとする
                        Selnevel.elroVo.Binder.Preview.CDtImageInformation printImageInfo = i_printPages[rowBeginIndex].ImageInformation;
                        // Style and image type come from the unit's first page only; a booklet
                        // unit takes the following page as its second half whatever that page's
                        // own style is.
                        Selnevel.elroVo.Binder.Preview.DtImageType imageType = printImageInfo.ImageType;
                        DtPrintStyle printStyle = printImageInfo.PrintStyle;
                        int print_style = 1;
                        // A booklet unit is two facing pages kept side by side, so both are
                        // measured and placed together.
                        switch (printStyle)
                        {
                        case DtPrintStyle.Booklet:
                            print_style = 2;
                            break;
                        case DtPrintStyle.OneSide:
                        case DtPrintStyle.BothSides:
                        default:
                            print_style = 1;
                            break;
                        }

                        for (int j = 0; j < print_style; j++)
                        {
                            // Guards a booklet unit that starts on the last page; it then holds
                            // one page and item_count stays 1.
                            if (rowBeginIndex < loopEndIndex)
                            {
                                item_width += i_printPages[rowBeginIndex].Width;
                                item_height = Math.Max(item_height, i_printPages[rowBeginIndex].Height);
                                item_count += 1;
                                rowBeginIndex += 1;
                            }
                        }

                        CDtRowInformation rowinfo = null;

                        // 横幅の累積値が表示領域の幅を超える場合は次の行へ配置する
                        if (availableWidth < row_max_width + item_width)
                        {
                            // A unit wider than the whole area on an empty row still gets a row of
                            // its own at its full width, so each pass makes progress.
                            if (0 == row_items_count)
                            {
                                rowinfo = new CDtRowInformation();
                                rowinfo.Index = row_first_print_page_index;
                                rowinfo.ItemCount = item_count;
                                rowinfo.Rect = new Rect(0d, rowOffsetY, item_width, item_height);
                            }
                            else
                            {
                                // Otherwise the row closes with what it already held, and the unit
                                // that did not fit is saved to seed the next row; its Y is where
                                // that next row will begin.
                                rowinfo = new CDtRowInformation();
                                rowinfo.Index = row_first_print_page_index;
                                rowinfo.ItemCount = row_items_count;
                                rowinfo.Rect = new Rect(0d, rowOffsetY, row_max_width, row_max_height);

                                saveRowInfo = new CDtRowInformation();
                                saveRowInfo.Index = rowBeginIndex - item_count;
                                saveRowInfo.ItemCount = item_count;
                                saveRowInfo.Rect = new Rect(0d, rowOffsetY + row_max_height, item_width, item_height);
                            }
                        }
                        else if (loopEndIndex <= rowBeginIndex)
                        {
                            // 事前計算された最大幅に到達しなかった場合（全アイテムを配置し切ったら）
                            rowinfo = new CDtRowInformation();
                            // Reached when the last unit fits: the row closes with everything
                            // accumulated plus this unit.
                            rowinfo.Index = row_first_print_page_index;
                            rowinfo.ItemCount = row_items_count + item_count;
                            rowinfo.Rect = new Rect(0d, rowOffsetY, row_max_width + item_width, Math.Max(row_max_height, item_height));
                        }
                        else
                        {
                            // 行の記録を次のPrintPageに移すに当たっての行情報の更新
                            // ・行の最終Indexを+1だけズラす
                            // ・行の最大幅に今回のPrintPageの幅情報を加算する
                            row_items_count += item_count;
                            // The unit fits and pages remain, so it joins the row and the inner
                            // loop moves on to the next unit.
                            row_max_width += item_width;
                            row_max_height = Math.Max(row_max_height, item_height);
                        }

                        // Only the two closing branches set rowinfo; once it is added, the outer
                        // loop starts a new row.
                        if (null != rowinfo)
                        {
                            rowOffsetY += rowinfo.Rect.Height;
                            generatedRowInformations.Add(rowinfo);

                            // 行情報を見つけたので行解析ループを抜けて次の行へ移動する
                            isWorkWhile = false;
                        }

                        // 2値画像のステープル印刷の場合は行を確定させる
                        if (DtImageType.Binary.Equals(imageType))
                        {
                            // For a binary-image double-sided unit the row is closed right after
                            // this unit instead of packing more, so such a unit never shares a row
                            // with units after it.
                            if (DtPrintStyle.BothSides.Equals(printStyle))
                            {
                                CDtRowInformation rowInfo = null;
                                // isWorkWhile still true means the unit was just added by the
                                // accumulating branch, so row_items_count and row_max_width
                                // already include it.
                                if (isWorkWhile)
                                {
                                    // ページをまたがらない場合作成する.
                                    rowInfo = new CDtRowInformation();
                                    rowInfo.Index = row_first_print_page_index;
                                    rowInfo.ItemCount = row_items_count;
                                    rowInfo.Rect = new Rect(0d, rowOffsetY, row_max_width, row_max_height);
                                }
                                else if (null != saveRowInfo)
                                {
                                    // ページをまたがっている場合反映する.
                                    rowInfo = saveRowInfo;
                                    // If the unit overflowed, it is emitted now as its own row
                                    // instead of seeding the next one; its saved Y already equals
                                    // the updated rowOffsetY.
                                    saveRowInfo = null;
                                }

                                if (null != rowInfo)
                                {
                                    rowOffsetY += rowInfo.Rect.Height;
                                    generatedRowInformations.Add(rowInfo);

                                    isWorkWhile = false;
                                }
                            }
                        }
                    }
                }
                // A unit saved by the final overflow has no later row to seed, so it is appended
                // as the last row at the offset recorded for it.
                if (null != saveRowInfo)
                {
                    generatedRowInformations.Add(saveRowInfo);
                    saveRowInfo = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.createFixedZoomModeRowInformation",
                    "Return = {0}", generatedRowInformations);
            }
            return generatedRowInformations;
        }

        /// <summary>
        /// 表示領域に合わせてPrintPageを1行に1ページずつ並べた場合の行情報を作成する。
        /// </summary>
        /// <param name="i_availableSize">表示領域のサイズ</param>
        /// <param name="i_printPages">印刷ページを抽象化したPrintPageのList</param>
        /// <param name="i_isVerticalCentering">
        /// trueの場合、行の高さを表示領域の高さ以上にして、行内で縦方向に中央揃えにする。
        /// falseの場合、行の高さをPrintPageの高さに合わせる。
        /// </param>
        /// <returns>行情報の配列</returns>
        private static IList<CDtRowInformation> createLogicalZoomModeRowInformation(
            Size i_availableSize, IList<CDtPrintPageViewModel> i_printPages, bool i_isVerticalCentering)
        {
            List<CDtRowInformation> generatedRowInformations = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.createLogicalZoomModeRowInformation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_availableSize, i_printPages, i_isVerticalCentering);

                generatedRowInformations = new List<CDtRowInformation>();

                // 1行にPrintPageを1ページずつ配置し、
                // 横方向は中央揃えにする。
                double rowOffsetY = 0;
                // Each page gets its own row and rows stack with no gaps, so row i starts at the
                // sum of the heights of all earlier rows.
                for (int printPageIndex = 0; printPageIndex < i_printPages.Count; printPageIndex++)
                {
                    CDtPrintPageViewModel printPage = i_printPages[printPageIndex];
                    CDtRowInformation rowInfo = new CDtRowInformation();
                    rowInfo.Index = printPageIndex;
                    rowInfo.ItemCount = 1;
                    rowInfo.IsHorizontalCentering = true;
                    rowInfo.IsVerticalCentering = i_isVerticalCentering;
                    // The row width is where the page's right edge falls when it is centered,
                    // (available + page width) / 2: with area 1000 and page 600 it is 800, and
                    // layout then puts the page at X = 800 - 600 = 200, leaving 200 on each side.
                    double width = printPage.Width + (i_availableSize.Width - printPage.Width) / 2d;
                    // A page wider than the area gets a row exactly its width, so it sits at X 0
                    // and extends past the area.
                    if (i_availableSize.Width < printPage.Width)
                    {
                        width = printPage.Width;
                    }
                    if (i_isVerticalCentering)
                    {
                        // In whole-page mode a row is at least as tall as the area, so a 700-high
                        // page in a 900-high area gets a 900-high row and is later placed 100
                        // below its top; a taller page makes the row match the page.
                        double height = Math.Max(i_availableSize.Height, printPage.Height);
                        rowInfo.Rect = new Rect(0d, rowOffsetY, width, height);
                    }
                    else
                    {
                        // Fit-width rows are exactly as tall as their page, so pages stack edge to
                        // edge.
                        rowInfo.Rect = new Rect(0d, rowOffsetY, width, printPage.Height);
                    }
                    rowOffsetY += rowInfo.Rect.Height;
                    generatedRowInformations.Add(rowInfo);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.createLogicalZoomModeRowInformation",
                    "Return = {0}", generatedRowInformations);
            }
            return generatedRowInformations;
        }

        /// <summary>
        /// 行情報に従ってPrintPageの座標を更新する。
        /// </summary>
        /// <param name="i_areaMaxWidth">配置領域の最大幅</param>
        /// <param name="i_layoutDirection">配置方向</param>
        /// <param name="i_rowInformations">行情報の一覧</param>
        /// <param name="io_printPages">PrintPageのList</param>
        private static void updatePrintPageLayoutOffset(
            double i_areaMaxWidth, DtLayoutDirection i_layoutDirection,
            IList<CDtRowInformation> i_rowInformations, IList<CDtPrintPageViewModel> io_printPages)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.updatePrintPageLayoutOffset",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_areaMaxWidth, i_layoutDirection, i_rowInformations, io_printPages);

                // 行ごとに処理していく
                for (int rowIndex = 0; rowIndex < i_rowInformations.Count; rowIndex++)
                {
                    // ElementAtOrDefault yields null for a missing entry, and a null row is
                    // refused below with an ArgumentException.
                    CDtRowInformation rowInformation = i_rowInformations.ElementAtOrDefault(rowIndex);
                    if (null != rowInformation)
                    {
                        // 行の配置済みPrintPageの配置済み領域の横幅
                        double rowTotalWidth = 0;
                        // 行に属するPrintPageを横方向に配置していく
                        for (int i = rowInformation.Index + rowInformation.ItemCount - 1,
                                printPageIndex = rowInformation.Index; printPageIndex <= i; printPageIndex++)
                        {
                            // A row owns pages Index through Index + ItemCount - 1; an index past
                            // the end of the list yields null and is refused.
                            CDtPrintPageViewModel printPage = io_printPages.ElementAtOrDefault(printPageIndex);
                            if (null != printPage)
                            {
                                // 画像のレイアウト位置座標の行のオフセット（水平前提）
                                Point offset = new Point(0d, rowInformation.Rect.Y);
                                // 横方向の中央揃え
                                if (rowInformation.IsHorizontalCentering)
                                {
                                    // With centering, X is the row width minus the width placed so
                                    // far including this page; for the single-page rows of the fit
                                    // modes this puts the page's right edge on the row's right
                                    // edge, which centers it. Centered rows ignore the layout
                                    // direction.
                                    rowTotalWidth += printPage.Width;
                                    offset.X = rowInformation.Rect.Width - rowTotalWidth;
                                }
                                else
                                {
                                    // 横方向の現在の行の配置済みPrintPageの配置済み領域の横幅
                                    offset.X = rowTotalWidth;
                                    // 行の配置済みPrintPageの配置済み領域の横幅
                                    rowTotalWidth += printPage.Width;
                                    // Right-to-left mirrors the left-to-right X inside the area
                                    // width: with area 1000 and two 400-wide pages, X 0 becomes
                                    // 600 and X 400 becomes 200, so the first page sits on the
                                    // right.
                                    if (DtLayoutDirection.RightToLeft.Equals(i_layoutDirection))
                                    {
                                        offset.X = i_areaMaxWidth - offset.X - printPage.Width;
                                    }
                                }
                                bool isVerticalCentering = false;
                                // Rows flagged for vertical centering always center; otherwise
                                // only double-sided pages in multi-page rows that are shorter than
                                // the row are centered, and every other page stays top-aligned.
                                if (rowInformation.IsVerticalCentering)
                                {
                                    isVerticalCentering = true;
                                }
                                else if (DtPrintStyle.BothSides.Equals(printPage.ImageInformation.PrintStyle)
                                    && 1 < rowInformation.ItemCount)
                                {
                                    if (printPage.Height < rowInformation.Rect.Height)
                                    {
                                        isVerticalCentering = true;
                                    }
                                }

                                // 縦方向の中央揃え
                                if (isVerticalCentering)
                                {
                                    // Half of the spare height goes above the page: a 900-high row
                                    // and a 700-high page put the page 100 below the row top.
                                    double height = rowInformation.Rect.Height - printPage.Height;
                                    offset.Y = offset.Y + (height / 2);
                                }
                                // The visibility pass reads these coordinates back, so it relies
                                // on this method having run for the same rows first.
                                printPage.X = offset.X;
                                printPage.Y = offset.Y;
                            }
                            else
                            {
                                throw new ArgumentException("i_rowInformationもしくはio_printPagesが不正");
                            }
                        }
                    }
                    else
                    {
                        throw new ArgumentException("i_rowInformationsが不正");
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.updatePrintPageLayoutOffset");
            }
        }

        /// <summary>
        /// 2つの矩形が縦方向に重なっているかどうかを判定する。
        /// </summary>
        /// <param name="i_firstRect">可視範囲の矩形</param>
        /// <param name="i_secondRect">判定する矩形</param>
        /// <returns>縦方向に重なっているかの結果</returns>
        private static bool intersectsAtVerticalAxis(Rect i_firstRect, Rect i_secondRect)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.intersectsAtVerticalAxis",
                    "Argument1 = {0} : Argument2 = {1}", i_firstRect, i_secondRect);

                // Rect.IsEmpty is true only for the Rect.Empty marker, not for zero-sized
                // rectangles, so only that marker makes the result false outright.
                if (!i_firstRect.IsEmpty && !i_secondRect.IsEmpty)
                {
                    // First case: the second rectangle's top lies in the first's band; a top
                    // exactly at the first's bottom does not count, so a row starting where the
                    // viewport ends is outside.
                    if (i_firstRect.Top <= i_secondRect.Top && i_secondRect.Top < i_firstRect.Bottom)
                    {
                        result = true;
                    }
                    // Second case: the second's bottom lies strictly inside the first's band, so a
                    // row ending exactly at the viewport top is outside.
                    if (!result && i_firstRect.Top < i_secondRect.Bottom && i_secondRect.Bottom < i_firstRect.Bottom)
                    {
                        result = true;
                    }
                    // Third case: the second covers the first entirely, as when one tall row spans
                    // the whole viewport. Only vertical values are compared; X and width play no
                    // part.
                    if (!result && i_secondRect.Top <= i_firstRect.Top && i_firstRect.Bottom <= i_secondRect.Bottom)
                    {
                        result = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.intersectsAtVerticalAxis",
                    "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// PrintPageが可視範囲内にあるかどうかを更新し、
        /// 生成対象のPrintPageのIndex一覧を返す。
        /// </summary>
        /// <param name="i_viewportRect">Viewportの可視範囲</param>
        /// <param name="i_rowInformations">行情報の一覧</param>
        /// <param name="io_printPages">PrintPageのList</param>
        /// <returns>生成対象のPrintPageのIndex一覧</returns>
        /// <exception cref="System.ArgumentException">
        /// i_rowInformationsにnullが存在する。
        /// もしくはio_printPagesにnullが存在する。
        /// </exception>
        private ReadOnlyCollection<int> updatePrintPageVisibleState(Rect i_viewportRect,
            IList<CDtRowInformation> i_rowInformations,
            IList<CDtPrintPageViewModel> io_printPages)
        {
            ReadOnlyCollection<int> readOnlyGeneratingIndex = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.updatePrintPageVisibleState",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_viewportRect, i_rowInformations, io_printPages);

                // Page indices to generate, added row by row in the order the rows are scanned.
                List<int> generatingIndex = new List<int>();

                // Staging starts at EMPTY_INDEX instead of INVALID_INDEX, so UpdateVisibleFirst
                // still publishes a value when no page overlaps, telling callers the viewport
                // showed none.
                m_temporaryVisibleFirstPrintPageIndex = EMPTY_INDEX;
                // Stays 0 when no row intersects the viewport.
                m_temporaryVisibleFirstRowOffsetInRow = 0;

                // isPrevIn is true while inside the run of rows touching the viewport; isOut
                // becomes true at the first row after that run and stops all further row tests.
                bool isPrevIn = false;
                bool isOut = false;
                for (int rowIndex = 0; rowIndex < i_rowInformations.Count; rowIndex++)
                {
                    CDtRowInformation rowInformation = i_rowInformations.ElementAtOrDefault(rowIndex);
                    if (null != rowInformation)
                    {
                        if (!isOut)
                        {
                            if (intersectsAtVerticalAxis(i_viewportRect, rowInformation.Rect))
                            {
                                int first = rowInformation.Index;
                                int count = rowInformation.ItemCount;
                                if (!isPrevIn)
                                {
                                    // The offset is how far the viewport top lies below the first
                                    // visible row's top, or 0 when that row starts lower: viewport
                                    // Y 1500 and row Y 1200 give 300.
                                    m_temporaryVisibleFirstRowOffsetInRow
                                        = Math.Max(0d, i_viewportRect.Y - rowInformation.Rect.Y);
                                    isPrevIn = true;

                                    // The row just above the first visible one is generated as
                                    // well; for row 0 the index -1 makes ElementAtOrDefault return
                                    // null and nothing is added.
                                    CDtRowInformation prevRowInformation = i_rowInformations.ElementAtOrDefault(rowIndex - 1);
                                    if (null != prevRowInformation)
                                    {
                                        first = prevRowInformation.Index;
                                        count += prevRowInformation.ItemCount;
                                    }
                                }
                                // Starting from the previous row's Index with the summed count
                                // lists both rows' pages when they cover adjacent pages, as rows
                                // built by getRowInformation do.
                                IEnumerable<int> indices = Enumerable.Range(first, count)
                                    .Select(printPageIndex => printPageIndex);
                                generatingIndex.AddRange(indices);
                            }
                            else if (isPrevIn)
                            {
                                // The first row after the visible run is generated too, and then
                                // scanning stops: with the viewport over rows 3-5, the pages of
                                // rows 2 through 6 are listed.
                                IEnumerable<int> indices = Enumerable.Range(
                                    rowInformation.Index, rowInformation.ItemCount)
                                    .Select(printPageIndex => printPageIndex);
                                generatingIndex.AddRange(indices);
                                isPrevIn = false;
                                isOut = true;
                            }
                        }
                        // Every row's pages get IsWithinViewport set, including rows outside the
                        // visible run, which always get false.
                        for (int i = rowInformation.Index + rowInformation.ItemCount - 1,
                                printPageIndex = rowInformation.Index; printPageIndex <= i; printPageIndex++)
                        {
                            // This uses the list indexer, so an index past the end throws from the
                            // list itself before the null check below.
                            CDtPrintPageViewModel printPage = io_printPages[printPageIndex];
                            if (null != printPage)
                            {
                                // Only pages in visible rows are candidates, and each must also
                                // overlap the viewport in both directions using the X and Y
                                // written by the layout step.
                                bool isWithinViewport = isPrevIn;
                                if (isWithinViewport)
                                {
                                    Rect printPageRect = new Rect(printPage.X, printPage.Y,
                                        printPage.Width, printPage.Height);
                                    if (false == i_viewportRect.IntersectsWith(printPageRect))
                                    {
                                        isWithinViewport = false;
                                    }
                                    else if (EMPTY_INDEX == m_temporaryVisibleFirstPrintPageIndex)
                                    {
                                        // The first overlapping page in row order becomes the
                                        // staged first visible page; later pages leave it
                                        // unchanged.
                                        m_temporaryVisibleFirstPrintPageIndex = printPageIndex;
                                    }
                                }
                                printPage.IsWithinViewport = isWithinViewport;
                            }
                            else
                            {
                                throw new ArgumentException("i_rowInformationもしくはio_printPagesが不正");
                            }
                        }
                    }
                    else
                    {
                        throw new ArgumentException("i_rowInformationsが不正");
                    }
                }
                readOnlyGeneratingIndex = new ReadOnlyCollection<int>(generatingIndex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.updatePrintPageVisibleState",
                    "Return = {0}", readOnlyGeneratingIndex);
            }
            return readOnlyGeneratingIndex;
        }

        /// <summary>
        /// キャッシュされている結果をOutパラメータに格納し、Trueを返す。
        /// </summary>
        /// <typeparam name="T">結果の型</typeparam>
        /// <param name="o_result">キャッシュされている結果</param>
        /// <returns>キャッシュされているかどうか</returns>
        private bool tryGetResult<T>(DtCacheKind i_kind, out T o_result)
            where T : class
        {
            bool result = false;
            o_result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.tryGetResult",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_kind, o_result);

                CDtMethodCache methodCache = null;
                // No argument check here, so any entry of this kind counts as found.
                if (m_cacheDictionary.TryGetValue(i_kind, out methodCache))
                {
                    // The as cast yields null when the stored result has another type, while the
                    // method still reports true.
                    o_result = methodCache.GetResult() as T;
                    result = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.tryGetResult",
                    "Return = {0} : Result1 = {1}",
                    result, o_result);
            }
            return result;
        }

        /// <summary>
        /// キャッシュされている引数が渡された引数と同じだった場合、
        /// キャッシュされている返却値をOutパラメータに格納し、Trueを返す。
        /// </summary>
        /// <typeparam name="T">返却値の型</typeparam>
        /// <param name="o_result">キャッシュされている返却値</param>
        /// <param name="i_parameters">呼びたい引数</param>
        /// <returns>キャッシュが有効だったかどうか</returns>
        private bool tryGetAvailableResult<T>(DtCacheKind i_kind,
            out T o_result, params object[] i_parameters)
            where T : class
        {
            bool result = false;
            o_result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.tryGetAvailableResult",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_kind, o_result);

                CDtMethodCache methodCache = null;
                // A hit needs both an entry of this kind and equal arguments; on a miss o_result
                // stays null and false is returned.
                if (m_cacheDictionary.TryGetValue(i_kind, out methodCache)
                    && methodCache.IsParametersEqual(i_parameters))
                {
                    o_result = methodCache.GetResult() as T;
                    result = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.tryGetAvailableResult",
                    "Return = {0} : Result1 = {1}",
                    result, o_result);
            }
            return result;
        }

        /// <summary>
        /// 結果と引数をキャッシュデータとして格納する。
        /// </summary>
        /// <param name="i_result">結果</param>
        /// <param name="i_parameters">引数</param>
        private void cacheData(DtCacheKind i_kind, object i_result, params object[] i_parameters)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLayoutManager.cacheData",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_kind, i_result, i_parameters);

                CDtMethodCache methodCache
                    = new CDtMethodCache(i_result, i_parameters);
                // The indexer overwrites any earlier entry of this kind, so only the latest call
                // per kind is remembered.
                m_cacheDictionary[i_kind] = methodCache;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLayoutManager.cacheData");
            }
        }

        /// <summary>
        /// メソッド呼び出しのキャッシュデータを表すクラス。
        /// </summary>
        private class CDtMethodCache
        {
            //========================================================================================
            // FIELD
            //========================================================================================

            private object m_result;

            /// <summary>
            /// The params array given to the constructor, held as Array so it can be compared as
            /// IStructuralEquatable.
            /// </summary>
            private Array m_parameters;

            //========================================================================================
            // CONSTRUCTORS
            //========================================================================================

            /// <summary>
            /// デフォルトコンストラクタ。
            /// </summary>
            internal CDtMethodCache()
            {
            }

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            /// <param name="i_result">結果</param>
            /// <param name="i_parameters">引数</param>
            internal CDtMethodCache(object i_result, params object[] i_parameters)
            {
                m_result = i_result;
                // The array reference is stored as given, so later comparisons use these same
                // argument values.
                m_parameters = i_parameters;
            }

            //========================================================================================
            // METHODS
            //========================================================================================

            /// <summary>
            /// 格納されている引数と渡された引数が同じかどうか返す。
            /// </summary>
            /// <param name="i_parameters">渡された引数</param>
            /// <returns>同じであるかどうか</returns>
            internal bool IsParametersEqual(params object[] i_parameters)
            {
                bool result = false;
                // Arrays implement IStructuralEquatable; an instance built with the parameterless
                // constructor has no array and always compares unequal.
                IStructuralEquatable test = m_parameters;
                if (null != test)
                {
                    // The structural comparer needs the same length and each pair equal in order,
                    // using Equals for elements that are not themselves structurally comparable;
                    // Size, Rect, doubles and enum values compare by value.
                    result = test.Equals(i_parameters, StructuralComparisons.StructuralEqualityComparer);
                }
                return result;
            }

            /// <summary>
            /// 格納されている結果を渡す。
            /// </summary>
            /// <returns>結果</returns>
            internal object GetResult()
            {
                // May be null, which is what the layout-offset kind always stores.
                return m_result;
            }
        }

        /// <summary>
        /// One cache slot per computation step, each keyed by that step's arguments.
        /// </summary>
        private enum DtCacheKind
        {
            GetRowInformation,
            /// <summary>
            /// Its entry stores only arguments and serves as a marker that the pages' current
            /// coordinates match them.
            /// </summary>
            UpdatePrintPageLayoutOffset,
            UpdatePrintPageVisibleState,
        }
    }
}
