/*
 * Inserts a blank page after a lone laid-out first page, and moves the last one or two laid-out
 * pages to the end of the final prepress that can hold them. LayoutFirstPage decides from the
 * whole prepress list whether i_prepress gets one blank page from the settings manager.
 * LayoutLastPage runs findFirstPages to find where the front pages end. It then scans backwards
 * from the end with the three-argument findLastPages, stopping before that end position, and hands
 * the result to moveLastPages. moveLastPages cuts the trailing pages of the chosen prepress,
 * re-lays the found pages, tells the header/footer text manager to cut from the moved position and
 * clears the vacated pages. Every position is a (prepress index, laid-out page index) pair into
 * the same list, so page objects are read before any list is cut.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PaperUtility;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// 表紙裏白・裏表紙白きりレイアウターです。
    /// </summary>
    internal static class CDtFirstPageLastPageLayouter
    {
        #region メンバ変数

        /// <summary>
        /// ログ出力に使用するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFirstPageLastPageLayouter";

        #endregion

        #region internal メソッド

        /// <summary>
        /// 表紙裏白きりレイアウトを行います。
        /// </summary>
        /// <param name="i_settingsManager">設定値管理クラスのインスタンス。</param>
        /// <param name="i_prepressCreatorSettings">製本パラメータ。</param>
        /// <param name="i_prepressList">リストを設定したレイアウト済みページ。</param>
        /// <param name="i_prepress">表紙裏白きりレイアウトしたぺージを格納するPrepressのインスタンス。</param>
        /// <param name="i_isChangePaper">用紙変更かどうか。</param>
        internal static void LayoutFirstPage(
            CDtPrepressCreatorSettingsManager i_settingsManager,
            CDtPrepressCreatorSettings i_prepressCreatorSettings,
            IList<CDtPrepress> i_prepressList,
            CDtPrepress i_prepress,
            bool i_isChangePaper)
        {
            // .NET FW 4.6のC# 6.0での不具合回避
            string logClassName = "CDtFirstPageLastPageLayouter";
            // Only i_prepress is changed here; i_prepressList is only read, to decide whether the
            // blank page goes in.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(logClassName + ".LayoutFirstPage",
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                        i_prepressList, i_settingsManager, i_prepressCreatorSettings, i_prepress, i_isChangePaper);

                // Only the FirstPageOnly setting adds the blank inside-cover page. Every other value leaves
                // i_prepress unchanged.
                if(i_prepressCreatorSettings.PrintFirstPage == DtPrintFirstPage.FirstPageOnly)
                {
                    // 表紙裏白きりレイアウトレイアウト
                    CDtLayoutedPage layoutedPage = null;
                    // Counts every page with layout entries across all prepresses, not just one.
                    // Example: prepress A with one laid-out page and prepress B with one laid-out
                    // page give a count of 2, so no blank page is added.
                    int layoutedPageCount = 0;
                    bool canLayout = true;

                    // レイアウトされているページが1ページのみかチェック
                    // ・レイアウトされているページを含む原稿用紙のページ数が複数の場合はレイアウトしない
                    foreach(CDtPrepress prepress in i_prepressList)
                    {
                        foreach(CDtLayoutedPage lp in prepress.LayoutedPageList)
                        {
                            // レイアウトされている場合
                            if(lp.LayoutList.Count > 0)
                            {
                                // The count is raised before the single-page check, so a page that
                                // fails that check is still counted.
                                layoutedPageCount++;
                                // A laid-out page qualifies only when its prepress holds exactly
                                // one page. Example: a prepress with pages [laid-out, empty] fails
                                // here even though only one page has layout.
                                if(prepress.LayoutedPageList.Count > 1)
                                {
                                    canLayout = false;
                                    // This break leaves only the inner loop; the canLayout test
                                    // after it stops the outer loop.
                                    break;
                                }
                                // レイアウトしたページを保持
                                layoutedPage = lp;
                            }
                        }

                        if(canLayout == false)
                        {
                            break;
                        }
                    }

                    // レイアウトされているページが1ページのみの場合は表紙裏白きりレイアウトを行う
                    if(layoutedPageCount == 1 && canLayout == true)
                    {
                        // 片面製本はレイアウトを行わない
                        if(i_prepressCreatorSettings.PrintStyle != DtPrintStyle.OneSide)
                        {
                            // 用紙変更の場合は、ここではレイアウトを行わない
                            if(i_isChangePaper == false)
                            {
                                // ベースレイアウトページ情報を取得
                                DtSideKind sideKind = CDtLayoutedPageHelper.GetSideKind(i_prepress.PrintStyle, i_prepress.LayoutedPageList.Count);
                                // The side kind comes from i_prepress's print style and its page
                                // count before the blank page is added. layoutedPage is non-null
                                // here because a count of exactly 1 means it was assigned once.
                                CDtLayoutedPage lp = i_settingsManager.GetNormalLayoutedPage(true, sideKind);

                                // 章情報をコピー
                                lp.ChapterIndex = layoutedPage.ChapterIndex;

                                // 表紙裏白きり
                                i_prepress.AddPage(lp);
                            }
                        }
                    }
                }
            }
            catch(Exception exception)
            {
                // The exception is logged and then rethrown with a bare throw, so the caller still
                // receives it with its original stack trace.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // Runs on normal and exceptional exits alike, pairing with the start entry logged
                // above.
                CDtDefines.LOGGER.LogFunctionEnd(logClassName + ".LayoutFirstPage");
            }
        }

        /// <summary>
        /// 裏表紙白きりレイアウトを行います。
        /// </summary>
        /// <param name="i_binderFileData">バインダーファイルデータ。</param>
        /// <param name="i_prepressCreatorSettings">製本パラメータ。</param>
        /// <param name="i_headerFooterDecorationManager">ヘッダーフッター情報。</param>
        /// <param name="i_decorationStampCreator">スタンプ作成。</param>
        /// <param name="i_prepressList">レイアウト済みページ。</param>
        /// <param name="i_createPrepressCreatorSettingsCreateFunc">製本パラメータ生成匿名関数。</param>
        /// <returns>移動したページのPrepressのポジション。</returns>
        internal static CDtPrepressPosition LayoutLastPage(CDtBinderFileData i_binderFileData, CDtPrepressCreatorSettings i_prepressCreatorSettings, CDtHeaderFooterDecorationManager i_headerFooterDecorationManager, CDtDecorationStampCreator i_decorationStampCreator, IList<CDtPrepress> i_prepressList, Func<CDtPrepressCreatorSettingsManager> i_createPrepressCreatorSettingsCreateFunc)
        {
            // Declared outside the try so the finally block can log it on every exit.
            CDtPrepressPosition movedPagePosition = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFirstPageLastPageLayouter.LayoutLastPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_binderFileData, i_prepressCreatorSettings, i_headerFooterDecorationManager, i_decorationStampCreator, i_prepressList,
                    i_createPrepressCreatorSettingsCreateFunc);

                // Callers always get a non-null position. This default comes back when
                // PrintLastPage is FollowPageOrder or no trailing page is found.
                movedPagePosition = new CDtPrepressPosition();
                // 裏表紙白きり印刷チェック
                if(i_prepressCreatorSettings.PrintLastPage != DtPrintLastPage.FollowPageOrder)
                {
                    // 最後に出力するページのPrepressのポジション情報と、その手前に出力するページのPrepressのポジション情報を取得
                    Tuple<CDtPrepressPosition, CDtPrepressPosition> lastPages = findLastPages(i_prepressList, i_prepressCreatorSettings);

                    // A null result means either no laid-out page was found going forwards, or
                    // none was found going backwards before the front end position. The default
                    // position created above is then returned.
                    if(lastPages != null)
                    {
                        // 裏表紙白きりレイアウトを行う
                        movedPagePosition = moveLastPages(i_binderFileData, i_headerFooterDecorationManager, i_decorationStampCreator, i_prepressList, lastPages, i_createPrepressCreatorSettingsCreateFunc);
                    }
                }
            }
            catch(Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // Logs the returned position on every exit path, including a rethrown exception.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFirstPageLastPageLayouter.LayoutLastPage",
                    "Return = {0}", movedPagePosition);
            }
            return movedPagePosition;
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// 出力時に最後にレイアウトする2つのページのPrepressのポジション情報を検索します。
        /// </summary>
        /// <param name="i_prepressList">レイアウト済みページ。</param>
        /// <param name="i_prepressCreatorSettings">製本パラメータ。</param>
        /// <returns>最後に出力するページのPrepressのポジション情報と、最後に出力する2つ目のページのPrepressのポジション情報のTuple。</returns>
        private static Tuple<CDtPrepressPosition, CDtPrepressPosition> findLastPages(IList<CDtPrepress> i_prepressList, CDtPrepressCreatorSettings i_prepressCreatorSettings)
        {
            // Stays null until the backward scan yields something; the early return below leaves
            // it null, and the finally block still logs it.
            Tuple<CDtPrepressPosition, CDtPrepressPosition> lastPages = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFirstPageLastPageLayouter.findLastPages",
                    "Argument1 = {0} : Argument2 = {1}", i_prepressList, i_prepressCreatorSettings);

                // 最初に出力するページを検索
                Tuple<CDtPrepressPosition, CDtPrepressPosition> firstPages = findFirstPages(i_prepressList, i_prepressCreatorSettings);
                // findFirstPages returns null only when no page in the whole list has layout
                // entries, so there is nothing to move.
                if(firstPages == null)
                {
                    return lastPages;
                }

                // 先頭ページの終端位置を取得する(2枚目がある場合は2枚目)
                CDtPrepressPosition endLayoutedPagePosition = firstPages.Item1;
                // With PrintFirstPage FirstPageOnly the forward search stops after one page and Item2 stays
                // null, so the end is Item1. With FollowPageOrder the end is the position right after the
                // first laid-out page.
                if(firstPages.Item2 != null)
                {
                    endLayoutedPagePosition = firstPages.Item2;
                }

                // 先頭ページの終端位置より後ろから最後に出力するページを検索
                lastPages = findLastPages(i_prepressList, i_prepressCreatorSettings, endLayoutedPagePosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFirstPageLastPageLayouter.findLastPages", "Return = {0}", lastPages);
            }
            return lastPages;
        }

        /// <summary>
        /// 出力時にレイアウトする最初の2つのページのPrepressのポジション情報を検索します。
        /// </summary>
        /// <param name="i_prepressList">レイアウト済みページ。</param>
        /// <param name="i_prepressCreatorSettings">製本パラメータ。</param>
        /// <returns>最初に出力するページのPrepressのポジション情報と、最初に出力する2つ目のページのPrepressのポジション情報のTuple。</returns>
        private static Tuple<CDtPrepressPosition, CDtPrepressPosition> findFirstPages(IList<CDtPrepress> i_prepressList, CDtPrepressCreatorSettings i_prepressCreatorSettings)
        {
            // Built from a forward scan over every page of every prepress in list order, starting
            // at (0,0).
            Tuple<CDtPrepressPosition, CDtPrepressPosition> firstPages = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFirstPageLastPageLayouter.findFirstPages",
                                                        "Argument1 = {0} : Argument2 = {1}", i_prepressList, i_prepressCreatorSettings);

                CDtPrepressPosition firstLayoutedPagePosition = null;
                CDtPrepressPosition secondLayoutedPagePosition = null;

                int prepressIndex = 0;
                int layoutedPageIndex = 0;
                // Element 0 is read directly, so the list must hold at least one prepress.
                CDtPrepress prepress = i_prepressList[prepressIndex];
                // Each pass examines one page. The loop ends when the list runs out or when the
                // setting's stop condition below is met. For a PrintFirstPage value other than
                // FirstPageOnly and FollowPageOrder, neither stop condition matches, and the scan
                // runs to the end of the list.
                while(true)
                {
                    // 現在の原稿用紙にレイアウト情報が無い場合は移動
                    if(prepress.LayoutedPageList.Count <= layoutedPageIndex)
                    {
                        // Past the last page of this prepress, the scan steps to the next prepress
                        // and restarts at page 0. Running off the list ends the scan with whatever
                        // has been found.
                        prepressIndex++;
                        if(i_prepressList.Count <= prepressIndex)
                        {
                            break;
                        }
                        prepress = i_prepressList[prepressIndex];
                        layoutedPageIndex = 0;
                    }

                    CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[layoutedPageIndex];
                    // The second position is the page right after the first, whether or not it has
                    // layout. Example: pages [empty, laid-out, empty] in prepress 0 give first
                    // (0,1) and second (0,2).
                    if(firstLayoutedPagePosition == null && layoutedPage.LayoutList.Count > 0)
                    {
                        // 初めてレイアウト情報を保持しているページが検出された場合は、1枚目のレイアウト済みページとする
                        firstLayoutedPagePosition = new CDtPrepressPosition(prepressIndex, layoutedPageIndex);
                    }
                    else if(firstLayoutedPagePosition != null && secondLayoutedPagePosition == null)
                    {
                        // 1枚目の値が取れている場合は次のページを2枚目とする
                        secondLayoutedPagePosition = new CDtPrepressPosition(prepressIndex, layoutedPageIndex);
                    }

                    // The index advances before the stop test; the positions already recorded were
                    // built from the value before the increment.
                    layoutedPageIndex++;

                    // 表紙裏白きりを行う場合は1枚目、行わない場合は2枚目が設定された時点で終了
                    if((firstLayoutedPagePosition != null &&
                        i_prepressCreatorSettings.PrintFirstPage == DtPrintFirstPage.FirstPageOnly) ||
                       (secondLayoutedPagePosition != null &&
                        i_prepressCreatorSettings.PrintFirstPage == DtPrintFirstPage.FollowPageOrder))
                    {
                        break;
                    }
                }

                // Item2 can be null, either with FirstPageOnly or when the first laid-out page is
                // the very last page in the list.
                if(firstLayoutedPagePosition != null || secondLayoutedPagePosition != null)
                {
                    firstPages = new Tuple<CDtPrepressPosition, CDtPrepressPosition>(firstLayoutedPagePosition, secondLayoutedPagePosition);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFirstPageLastPageLayouter.findFirstPages", "Return = {0}", firstPages);
            }
            return firstPages;
        }

        /// <summary>
        /// 出力時にレイアウトする最後の2つのページのPrepressのポジション情報を検索します。
        /// </summary>
        /// <param name="i_prepressList">レイアウト済みページ。</param>
        /// <param name="i_prepressCreatorSettings">製本パラメータ。</param>
        /// <param name="i_endPagePosition">先頭に出力するページの終端のPrepressのポジション情報。</param>
        /// <returns>
        /// 最後に出力するページのPrepressのポジション情報
        /// と、最後に出力する2つ目のページのPrepressのポジション情報のTuple。</returns>
        private static Tuple<CDtPrepressPosition, CDtPrepressPosition> findLastPages(IList<CDtPrepress> i_prepressList, CDtPrepressCreatorSettings i_prepressCreatorSettings, CDtPrepressPosition i_endPagePosition)
        {
            // Stays null unless the backward scan records at least one laid-out page.
            Tuple<CDtPrepressPosition, CDtPrepressPosition> lastPages = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFirstPageLastPageLayouter.findLastPages",
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", 
                                                        i_prepressList, i_prepressCreatorSettings, i_endPagePosition);

                // Item1 becomes the page that comes last in output order, and Item2 the laid-out
                // page before it.
                CDtPrepressPosition firstLayoutedPagePosition = null;
                CDtPrepressPosition secondLayoutedPagePosition = null;

                // The scan starts at the last page of the last prepress and walks backwards, so
                // the list must not be empty.
                int prepressIndex = i_prepressList.Count - 1;
                CDtPrepress prepress = i_prepressList[prepressIndex];
                // A last prepress with no pages gives -1 here, which sends the first pass straight
                // to the previous prepress.
                int layoutedPageIndex = prepress.LayoutedPageList.Count - 1;
                while(true)
                {
                    if(layoutedPageIndex < 0)
                    {
                        // 前の原稿用紙へ移動する。1枚目検出後は用紙サイズが異なる場合は終了する
                        prepressIndex--;
                        if(prepressIndex < 0)
                        {
                            // Running past the first prepress ends the search with whatever has
                            // been found.
                            break;
                        }
                        CDtPrepress nextPrepress = i_prepressList[prepressIndex];
                        if(firstLayoutedPagePosition == null || nextPrepress.PaperSize == prepress.PaperSize)
                        {
                            prepress = nextPrepress;
                            layoutedPageIndex = prepress.LayoutedPageList.Count - 1;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // 片面製本の裏は、最後のページを使用しない
                    if(prepress.PrintStyle == DtPrintStyle.OneSide)
                    {
                        // A one-sided prepress ends the search at once, even before any page is
                        // found, so pages in it or before it are never picked up.
                        break;
                    }

                    CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[layoutedPageIndex];

                    // 対象ページが先頭ページの終端の場合は、最後に出力するページとしては扱わない
                    if(i_endPagePosition.PrepressIndex == prepressIndex && i_endPagePosition.LayoutedPageIndex == layoutedPageIndex)
                    {
                        // Stopping at the front end position keeps the backward result from
                        // overlapping the front pages. Example: with one laid-out page at (0,1)
                        // and FirstPageOnly, the end is (0,1), so the result is null unless
                        // laid-out pages exist after it.
                        break;
                    }

                    // Unlike the forward scan, both positions here must have layout entries. Pages
                    // without layout are passed over, and the scan continues.
                    if(layoutedPage.LayoutList.Count > 0)
                    {
                        // レイアウトされている場合
                        if(firstLayoutedPagePosition == null)
                        {
                            // 初めてレイアウト情報を保持しているページが検出された場合は、1枚目のレイアウト済みページとする
                            firstLayoutedPagePosition = new CDtPrepressPosition(prepressIndex,layoutedPageIndex);
                        }
                        else if(secondLayoutedPagePosition == null)
                        {
                            // 1枚目の値が取れている場合は次のレイアウト情報を持つページを2枚目とする
                            secondLayoutedPagePosition = new CDtPrepressPosition(prepressIndex,layoutedPageIndex);
                        }
                    }

                    // 表紙を使用しているか
                    if(prepress.PrintedPaperType == DtPrintedPaperType.TabPaper)
                    {
                        // 表紙の場合は、前の原稿用紙が挿入紙でなければ、それ以降の原稿用紙を探索しない
                        int tmpIndex = prepressIndex - 1;
                        // Example: when the tab-paper prepress is at index 0, tmpIndex is -1 and
                        // the search ends after this page.
                        if(tmpIndex < 0 || i_prepressList[tmpIndex].PrintedPaperType != DtPrintedPaperType.InsertedSheet)
                        {
                            break;
                        }
                    }
                    else if(prepress.PrintedPaperType == DtPrintedPaperType.InsertedSheet && layoutedPageIndex == 0)
                    {
                        // insertの場合は、最初用紙はその前のページの裏を印刷する可能性があるので、それ以降の原稿用紙を探索しない
                        break;
                    }

                    // 用紙変更したページかを確認
                    if(layoutedPage.IsAfterPaperChange)
                    {
                        // A page marked IsAfterPaperChange is still recorded above, but nothing
                        // before it is searched.
                        break;
                    }

                    layoutedPageIndex--;

                    // 1ページ出力のモードでは1枚目、2ページ出力のモードでは2枚目が設定された時点で終了
                    if((firstLayoutedPagePosition != null &&
                        i_prepressCreatorSettings.PrintLastPage == DtPrintLastPage.AlwaysLastPage) ||
                       (secondLayoutedPagePosition != null &&
                        i_prepressCreatorSettings.PrintLastPage == DtPrintLastPage.AlwaysTwoPage))
                    {
                        // For PrintLastPage values other than AlwaysLastPage and AlwaysTwoPage,
                        // neither stop condition matches, and only the breaks above end the scan.
                        break;
                    }
                }

                // Item2 stays null when only one laid-out page was reached before a stop.
                if(firstLayoutedPagePosition != null || secondLayoutedPagePosition != null)
                {
                    lastPages = new Tuple<CDtPrepressPosition, CDtPrepressPosition>(firstLayoutedPagePosition,secondLayoutedPagePosition);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFirstPageLastPageLayouter.findLastPages", "Return = {0}", lastPages);
            }
            return lastPages;
        }

        /// <summary>
        /// 最後に出力する2ページを移動します。
        /// </summary>
        /// <param name="i_binderFileData">バインダーファイルデータ。</param>
        /// <param name="i_headerFooterDecorationManager">ヘッダーフッター情報。</param>
        /// <param name="i_decorationStampCreator">スタンプ作成。</param>
        /// <param name="i_prepressList">Prepressオブジェクトのリスト。</param>
        /// <param name="i_lastPages">最後に出力するページのPrepressのポジション情報と、最後に出力する2つ目のページのPrepressのポジション情報のTuple。</param>
        /// <param name="i_createPrepressCreatorSettingsFunc">製本パラメータ生成匿名関数。</param>
        /// <returns>移動したページのPrepressのポジション。</returns>
        private static CDtPrepressPosition moveLastPages(CDtBinderFileData i_binderFileData, CDtHeaderFooterDecorationManager i_headerFooterDecorationManager, CDtDecorationStampCreator i_decorationStampCreator, IList<CDtPrepress> i_prepressList, Tuple<CDtPrepressPosition, CDtPrepressPosition> i_lastPages, Func<CDtPrepressCreatorSettingsManager> i_createPrepressCreatorSettingsFunc)
        {
            // Returned as it is when no prepress passes canLayoutLastPage.
            CDtPrepressPosition movedPagePosition = new CDtPrepressPosition();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFirstPageLastPageLayouter.moveLastPages",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_binderFileData, i_headerFooterDecorationManager, i_decorationStampCreator,
                    i_prepressList, i_lastPages, i_createPrepressCreatorSettingsFunc);

                // Item1 is the later page and Item2 the earlier one. Below they are assigned
                // crosswise, so firstLayoutedPage is the earlier page and is re-laid first.
                CDtPrepressPosition firstPosition = i_lastPages.Item1;
                CDtPrepressPosition secondPosition = i_lastPages.Item2;

                // The target is chosen independently of where the found pages sit: it is the last
                // prepress in the list whose final two pages are layoutable, and only that one is
                // changed.
                for(int i_prepressIndex = i_prepressList.Count - 1; 0 <= i_prepressIndex; i_prepressIndex--)
                {
                    CDtPrepress prepress = i_prepressList[i_prepressIndex];
                    if(canLayoutLastPage(prepress))
                    {
                        // 製本パラメータの生成
                        var i_prepressCreatorSettingsManager = i_createPrepressCreatorSettingsFunc();

                        // Reset for the target prepress; if the break below fires, the caller gets
                        // this empty position.
                        movedPagePosition = new CDtPrepressPosition();
                        CDtLayoutedPage firstLayoutedPage = null;
                        CDtLayoutedPage secondLayoutedPage = null;

                        if(firstPosition != null)
                        {
                            // If the later page is already the final page of the target prepress,
                            // nothing is moved.
                            if(firstPosition.PrepressIndex == i_prepressIndex && firstPosition.LayoutedPageIndex == prepress.LayoutedPageList.Count - 1)
                            {
                                break;
                            }
                            // Page objects are fetched before CutoffLayoutedPageList changes the
                            // lists, so these indexes still point at the pages that were found.
                            secondLayoutedPage = i_prepressList[firstPosition.PrepressIndex].LayoutedPageList[firstPosition.LayoutedPageIndex];
                            movedPagePosition = firstPosition;
                        }

                        if(secondPosition != null)
                        {
                            firstLayoutedPage = i_prepressList[secondPosition.PrepressIndex].LayoutedPageList[secondPosition.LayoutedPageIndex];
                            // The earlier page's position overrides the later one's, so
                            // movedPagePosition marks where the vacated range starts.
                            movedPagePosition = secondPosition;
                        }

                        // One or two pages are cut from the end of the target prepress, matching
                        // the number of pages being moved. Example: 6 pages and two pages to move
                        // give a cutoff index of 4.
                        int cutoffLayoutedPageIndex = secondPosition != null ? 2 : 1;
                        // The cutoff index is relative to the target prepress, which can differ
                        // from the prepresses the found pages came from.
                        CDtPrepressPosition position = new CDtPrepressPosition(i_prepressIndex, prepress.LayoutedPageList.Count - cutoffLayoutedPageIndex);
                        prepress.CutoffLayoutedPageList(position.LayoutedPageIndex);

                        // ヘッダフッタは移動データも含んでいるので、しっかりデータを消す
                        if(i_headerFooterDecorationManager != null)
                        {
                            // Called with the earliest moved position, after the page cut and
                            // before the pages are re-laid.
                            i_headerFooterDecorationManager.TextManager.Cutoff(movedPagePosition);
                        }

                        // The earlier page is passed to ReLayoutPage before the later one.
                        if(firstLayoutedPage != null)
                        {
                            // 回収したページを再レイアウトする
                            CDtLayoutedPageHelper.ReLayoutPage(i_binderFileData, i_prepressCreatorSettingsManager, i_headerFooterDecorationManager
                                                               , i_decorationStampCreator, i_prepressList, prepress, firstLayoutedPage);
                        }

                        if(secondLayoutedPage != null)
                        {
                            CDtLayoutedPageHelper.ReLayoutPage(i_binderFileData, i_prepressCreatorSettingsManager, i_headerFooterDecorationManager
                                                               , i_decorationStampCreator, i_prepressList, prepress, secondLayoutedPage);
                        }

                        // 移動元から切り捨て位置の手前までのページのレイアウトをクリアし、PDF作成可能にする
                        changeMakableBlankPage(i_prepressList, movedPagePosition, new CDtPrepressPosition(position.PrepressIndex, position.LayoutedPageIndex - 1));

                        // By this point the range from movedPagePosition up to the page before the
                        // cutoff index has been cleared and marked makable. Example: moved (0,2)
                        // with cutoff index 4 clears (0,2) and (0,3). The clear runs after the
                        // re-layout, so ReLayoutPage received the pages while their layouts were
                        // still present.
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFirstPageLastPageLayouter.moveLastPages", "Return = {0}", movedPagePosition);
            }
            return movedPagePosition;
        }

        /// <summary>
        /// 裏表紙白きれックの可否を返します。
        /// </summary>
        /// <param name="i_prepress">裏表紙白きれ印刷対象の原稿用紙情報。</param>
        /// <returns>裏表紙白きれ印刷が可能な場合は true。</returns>
        private static bool canLayoutLastPage(CDtPrepress i_prepress)
        {
            // Stays false for a prepress with zero pages or one page.
            bool canLayout = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFirstPageLastPageLayouter.canLayoutLastPage",
                    "Argument1 = {0}", i_prepress);

                int layoutedPageCount = i_prepress.LayoutedPageList.Count;
                if(1 < layoutedPageCount)
                {
                    int lastLayoutedPageIndex = layoutedPageCount - 1;
                    int secondLastLayoutedPageIndex = layoutedPageCount - 2;

                    if(0 <= secondLastLayoutedPageIndex)
                    {
                        // Both of the last two pages must report IsLayoutablePage. Example: with 5
                        // pages, indexes 4 and 3 are checked.
                        canLayout = i_prepress.LayoutedPageList[lastLayoutedPageIndex].IsLayoutablePage &&
                                    i_prepress.LayoutedPageList[secondLastLayoutedPageIndex].IsLayoutablePage;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFirstPageLastPageLayouter.canLayoutLastPage");
            }
            return canLayout;
        }

        /// <summary>
        /// 指定の場所の生成ページとプリンタデータ作成不可属性を変更します。
        /// </summary>
        /// <param name="i_prepressList">Prepressオブジェクトのリスト。</param>
        /// <param name="i_start">開始位置。</param>
        /// <param name="i_end">終了位置。</param>
        private static void changeMakableBlankPage(IList<CDtPrepress> i_prepressList, CDtPrepressPosition i_start, CDtPrepressPosition i_end)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFirstPageLastPageLayouter.changeMakableBlankPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_prepressList, i_start, i_end);

                // Walks positions in list order from i_start to i_end inclusive. If i_start comes
                // after i_end, nothing changes.
                int prepressIndex = i_start.PrepressIndex;
                int layoutedPageIndex = i_start.LayoutedPageIndex;

                // Example: with start (1,3) in a 4-page prepress and end (2,1), the positions
                // visited are (1,3), (2,0) and (2,1).
                while(prepressIndex < i_end.PrepressIndex || (prepressIndex == i_end.PrepressIndex && layoutedPageIndex <= i_end.LayoutedPageIndex))
                {
                    CDtPrepress prepress = i_prepressList[prepressIndex];

                    // Each page stays in its list, but with its layout cleared and IsMakablePdf
                    // set.
                    prepress.LayoutedPageList[layoutedPageIndex].ClearLayout();
                    prepress.LayoutedPageList[layoutedPageIndex].IsMakablePdf = true;

                    layoutedPageIndex++;
                    // At the end of a page list the walk moves to page 0 of the next prepress, and
                    // the loop condition decides whether that page is still in range.
                    if(prepress.LayoutedPageList.Count <= layoutedPageIndex)
                    {
                        prepressIndex++;
                        layoutedPageIndex = 0;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFirstPageLastPageLayouter.changeMakableBlankPage");
            }
        }

        #endregion
    }
}
