/*
 * Draws table-of-contents text onto pages of a PDF model. DrawContents pairs each draw-contents
 * entry with a page index and sends its title, header signs, page numbers, chapter names and
 * leader lines, in that order, through drawTitle or drawTexts. Those two methods turn the glyph
 * data into CDtDrawContentsTextInfo records with convertToDrawContentsTextInfo and pass them to
 * the document's DrawContentsTexts. Title text is converted as bold with CID-font conversion
 * requested, and every other group with both flags off. A false return from any draw call makes
 * the overall result false without stopping the loop, while exceptions are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Text;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Binder.Contents
{
    /// <summary>
    /// コンテンツ ページ文字列描画
    /// </summary>
    internal static class CDtContentDrawer
    {
        /// <summary>
        /// コンテンツページのテキストを描画する
        /// </summary>
        /// <param name="i_document">描画先のドキュメント</param>
        /// <param name="i_contentsPageIndexList">描画を行う開始ページ</param>
        /// <param name="i_drawContents">textを描画場所</param>
        /// <returns>描画結果（True：成功、False=失敗）</returns>
        public static bool DrawContents(
            CDtPDFModelAccessor i_document,
            IList<int> i_contentsPageIndexList,
            System.Collections.ObjectModel.ReadOnlyCollection<CDtDrawContents> i_drawContents)
        {
            // Starts true and is only ever set to false, so one failed group marks the whole run
            // as failed even though later groups and pages are still drawn.
            bool result = true;

            try
            {
                // Paired with LogFunctionEnd in the finally block, so the end of the call is
                // logged even when an exception leaves the method.
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtContentDrawer." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_document,
                    i_contentsPageIndexList,
                    i_drawContents);

                // These checks throw inside the try, so the outer catch logs the same exception a
                // second time through LogErrorException before rethrowing it.
                if (i_document == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_document");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                if (i_contentsPageIndexList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_contentsPageIndexList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                if (i_drawContents == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_drawContents");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                // Entry i is drawn on page i_contentsPageIndexList[i]. Extra page indexes are
                // allowed and simply go unused: with 3 indexes and 2 entries, only the first two
                // pages are drawn. Fewer indexes than entries would overrun the index list in the
                // loop, so that case is rejected here.
                if (i_drawContents.Count > i_contentsPageIndexList.Count)
                {
                    CDtContentsDrawException exception = new CDtContentsDrawException("i_drawContents.Count > i_contentsPageIndexList.Count");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                // Holds the return of the latest draw call, which is copied into result only when
                // it is false.
                bool tempResult = false;

                for (int i = 0; i < i_drawContents.Count; i++)
                {
                    int contentsPageIndex = i_contentsPageIndexList[i];
                    CDtDrawContents drawContents = i_drawContents[i];

                    // A null entry is skipped without changing result, and its page gets no text.
                    if (drawContents == null)
                    {
                        continue;
                    }

                    // The title is drawn without a Count check, so an empty TitleList still
                    // reaches DrawContentsTexts with an empty list. A null TitleList makes
                    // drawTitle throw ArgumentNullException.
                    tempResult = drawTitle(i_document, contentsPageIndex, drawContents.TitleList);
                    if (!tempResult)
                    {
                        result = tempResult;
                    }

                    // 章ヘッダ（表題）サイン描画
                    if (drawContents.HeaderSignList.Count > 0)
                    {
                        // The Count > 0 guards keep empty groups from reaching DrawContentsTexts.
                        // A null list would throw NullReferenceException on Count before any draw
                        // call is made.
                        tempResult = drawTexts(i_document, contentsPageIndex, drawContents.HeaderSignList);
                        if (!tempResult)
                        {
                            result = tempResult;
                        }
                    }

                    // ページ番号描画
                    if (drawContents.PageNoList.Count > 0)
                    {
                        tempResult = drawTexts(i_document, contentsPageIndex, drawContents.PageNoList);
                        if (!tempResult)
                        {
                            result = tempResult;
                        }
                    }

                    // 章名描画
                    if (drawContents.ChapterNameList.Count > 0)
                    {
                        tempResult = drawTexts(i_document, contentsPageIndex, drawContents.ChapterNameList);
                        if (!tempResult)
                        {
                            result = tempResult;
                        }
                    }

                    // リーダー線描画
                    if (drawContents.LeadLineList.Count > 0)
                    {
                        tempResult = drawTexts(i_document, contentsPageIndex, drawContents.LeadLineList);
                        if (!tempResult)
                        {
                            result = tempResult;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The bare throw rethrows the caught exception with its original stack trace, so
                // callers see the exception from the failing check or draw call.
                CDtDefines.LOGGER.LogErrorException(exception);

                throw;
            }
            finally
            {
                // When an exception is propagating, the logged return value is whatever result
                // held at that moment.
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtContentDrawer." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// コンテンツ描画 (タイトル)
        /// </summary>
        /// <param name="i_document">描画先のドキュメント</param>
        /// <param name="i_contentsPageIndex">ページ Index</param>
        /// <param name="i_titleList">タイトル描画情報</param>
        /// <returns>true — 成功, false — 失敗</returns>
        private static bool drawTitle(
            CDtPDFModelAccessor i_document,
            int i_contentsPageIndex,
            System.Collections.ObjectModel.ReadOnlyCollection<CDtGlyphData> i_titleList)
        {
            // Stays true if the checks throw, which is the value the finally block then logs.
            bool result = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtContentDrawer." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_document,
                    i_contentsPageIndex,
                    i_titleList);

                if (i_document == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_document");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                // Only negative indexes are rejected here, and no upper bound is checked.
                if (i_contentsPageIndex < 0)
                {
                    ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_contentsPageIndex");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                if (i_titleList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_titleList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                // Passing true makes every converted title entry bold and requests CID-to-normal
                // font conversion.
                IList<CDtDrawContentsTextInfo> drawContentsTextInfoList = convertToDrawContentsTextInfo(i_titleList, true);

                // The document's return value becomes this method's result unchanged.
                result = i_document.DrawContentsTexts(i_contentsPageIndex, drawContentsTextInfoList);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);

                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtContentDrawer." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// コンテンツ描画
        /// </summary>
        /// <param name="i_document">描画先のドキュメント</param>
        /// <param name="i_contentsPageIndex">ページ Index</param>
        /// <param name="i_textList">描画情報</param>
        /// <returns>true — 成功, false — 失敗</returns>
        private static bool drawTexts(
            CDtPDFModelAccessor i_document,
            int i_contentsPageIndex,
            System.Collections.ObjectModel.ReadOnlyCollection<CDtGlyphData> i_textList)
        {
            bool result = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtContentDrawer." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_document,
                    i_contentsPageIndex,
                    i_textList);

                if (i_document == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_document");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                if (i_contentsPageIndex < 0)
                {
                    ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_contentsPageIndex");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                if (i_textList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_textList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                // Passing false leaves the text unbolded and the fonts unconverted.
                IList<CDtDrawContentsTextInfo> drawContentsTextInfoList = convertToDrawContentsTextInfo(i_textList, false);

                result = i_document.DrawContentsTexts(i_contentsPageIndex, drawContentsTextInfoList);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);

                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtContentDrawer." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// Convert to draw contents text information
        /// </summary>
        /// <param name="i_textList">Argument#1</param>
        /// <returns>Return</returns>
        private static IList<CDtDrawContentsTextInfo> convertToDrawContentsTextInfo(
            System.Collections.ObjectModel.ReadOnlyCollection<CDtGlyphData> i_textList,
            bool isDrawTitle)
        {
            // Created before the try so the finally block can log it. If conversion throws partway
            // through, the exception propagates and the caller never receives the partial list.
            IList<CDtDrawContentsTextInfo> result = new List<CDtDrawContentsTextInfo>();

            try
            {
                // This method has no catch, so its exceptions are logged by the catch in drawTitle
                // or drawTexts.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtContentDrawer.convertToDrawContentsTextInfo",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_textList,
                    isDrawTitle);

                // Both flags are fixed before the loop, so every entry returned by one call shares
                // the same bold and font-conversion settings.
                bool isBold = false;
                bool convertCidFontToNormalFontFlag = false;

                // タイトル描画 の場合は、ブールド化する
                if (isDrawTitle)
                {
                    isBold = true;

                    // 目次タイトル文字列出力では、CIDFontをNormalFontに変換してから描画する
                    convertCidFontToNormalFontFlag = true;
                }

                // Each glyph yields exactly one entry, in input order. The Y coordinate becomes
                // Point.Y + Size.Height − Baseline: for example, Y 100, height 20 and baseline 5
                // give 115, while X is kept as is.
                foreach (CDtGlyphData cdtGlyphData in i_textList)
                {
                    // 左下原点のY座標を計算（左上に移動させて考える）
                    Point point = new Point(
                        cdtGlyphData.Point.X,
                        (cdtGlyphData.Point.Y + cdtGlyphData.Size.Height) - cdtGlyphData.Baseline);

                    // テキストの描画情報
                    CDtDrawContentsTextInfo drawContentsTextInfo = new CDtDrawContentsTextInfo(
                        CDtFontManager.GetCurentCultureFontName(cdtGlyphData.FontData.Font),
                        cdtGlyphData.FontData.Size,
                        cdtGlyphData.FontData.Color,
                        point,
                        cdtGlyphData.Text,
                        cdtGlyphData.CharacterPitches,
                        isBold,
                        convertCidFontToNormalFontFlag);
                    // The font name comes from CDtFontManager for the glyph's font, while size,
                    // color, text and character pitches are copied from the glyph data.
                    result.Add(drawContentsTextInfo);
                }
            }
            finally
            {
                // Runs on both success and failure. A list that is still partly filled is logged
                // if an exception occurred.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtContentDrawer.convertToDrawContentsTextInfo",
                    "Return = {0}",
                    result);
            }

            // Returns an empty list for an empty input collection. Callers check for null before
            // calling, since foreach over null would throw.
            return result;
        }
    }
}
