/*
 * Converts layout attributes read through an iWD information accessor into values on the binder's
 * edit document, for one chapter/page or for the whole document. The per-page handlers cover zoom
 * rate, manuscript arrange offset and four header/footer no-print switches. Each checks the
 * incoming attribute id, reads related page or header/footer attributes, and writes its result
 * with SetPageValue at a chapter/page tree position. The four no-print handlers share three static
 * predicates: one decides whether to convert at all, and two decide the page-count flags. The
 * document-level routine converts the header and then the footer into one shared CDtHeaderFooter
 * object, stores it, and hands any records it gets back to the caller's accumulator. Every
 * instance method pairs its start and end log calls in try/finally.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Convert
{
    using CDtAttributeInformation = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtAttributeInformation;
    /// <summary>
    /// iWDTインポート(iwdモード)クラス
    /// </summary>
    public partial class CDtIwdConverter
    {
        #region ズーム率を設定するメソッド
        /// <summary>
        /// ズーム率を設定する
        /// </summary>
        /// <param name="i_iwdAttributeInformation">IwdAttributeInformation</param>
        /// <param name="i_iwdInformationAccessor">IdInformationAccessor</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        /// <param name="i_logPageNumber">ページ番号</param>
        private void changeConvertZoomRate(CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber, int i_logPageNumber)
        {
            // Writes a page value only when the incoming attribute is the zoom rate and the page's
            // paper-follow flag reads 0; any other attribute id makes the call a no-op apart from
            // logging.
            try
            {
                // The start log receives the argument objects themselves, so whatever their
                // ToString yields is what appears in the trace.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.changeConvertZoomRate",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_iwdAttributeInformation, i_iwdInformationAccessor,
                    i_chapterNumber, i_logPageNumber);

                // Stays false unless both the attribute-id test and the paper-follow test pass, so
                // one flag gates the single write below.
                bool isTargetPage = false;
                // Iwd属性がズーム率情報なら
                if (CDtIwdInformation.DtIwdAttributeId.ZoomRate == i_iwdAttributeInformation.Id)
                {
                    // Iwd紙質情報が追従なら
                    byte iwdPaperAttribute = i_iwdInformationAccessor.GetLogPageAttributeByteValue(
                        CDtIwdInformation.DtIwdAttributeId.PaFollowChapattr,
                        i_chapterNumber, i_logPageNumber, 1);
                    // Only a stored value of exactly 0 selects the page. Any other byte, including
                    // the 1 passed as the last argument of the lookup, leaves the page's scale
                    // untouched.
                    if (iwdPaperAttribute == 0)
                    {
                        isTargetPage = true;
                    }
                }

                // From here on the incoming attribute is known to be ZoomRate, so its Value can be
                // read as the rate.
                if (isTargetPage)
                {
                    // Iwd自由拡大が有効の場合
                    byte iwdFreeZoom = i_iwdInformationAccessor.GetLogPageAttributeByteValue(
                        CDtIwdInformation.DtIwdAttributeId.FreeZoom,
                        i_chapterNumber, i_logPageNumber, 0);
                    // A page whose free-zoom flag is not 1 still gets a scale written, fixed at
                    // 100, rather than being skipped.
                    int convertZoom = 100;
                    // For example, FreeZoom = 1 with Value "150" writes 150, while FreeZoom = 0
                    // with the same Value writes 100.
                    if (iwdFreeZoom == 1)
                    {
                        // Parses with the invariant culture. A Value that is not a valid integer
                        // throws here, before anything is written, and the finally block still
                        // logs the method end.
                        convertZoom = System.Convert.ToInt32(i_iwdAttributeInformation.Value, CultureInfo.InvariantCulture); 
                    }

                    // The chapter and page numbers passed in become the tree position that
                    // addresses the page in the edit document.
                    CDtTreePosition compositionPlace = new CDtTreePosition(i_chapterNumber, i_logPageNumber);
                    // The chapter and page numbers passed in address the target page, and the
                    // scale is stored under ManuscriptScaleRate.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.ManuscriptScaleRate, convertZoom);
                }
            }
            finally
            {
                // Runs on both normal exit and exception, so start and end log entries stay
                // paired.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.changeConvertZoomRate");
            }
        }
        #endregion

        #region 原稿配置オフセット編集情報を設定するメソッド
        /// <summary>
        /// 原稿配置オフセット編集情報を設定する
        /// </summary>
        /// <param name="i_iwdAttributeInformation">IwdAttributeInformation</param>
        /// <param name="i_iwdInformationAccessor">IdInformationAccessor</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        /// <param name="i_logPageNumber">ページ番号</param>
        private void changeConvertManuscriptArrangeOffset(CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber, int i_logPageNumber)
        {
            // Either of the two position attributes, X or Y, can trigger this handler. Because
            // both axes are read here in one pass, m_convertedPageAttribute records per page that
            // the offset is already handled, so the call for the other axis does nothing.
            try
            {
                // Same logging pattern as the zoom handler: arguments are logged on entry and the
                // end is logged in finally.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.changeConvertManuscriptArrangeOffset",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_iwdAttributeInformation, i_iwdInformationAccessor,
                    i_chapterNumber, i_logPageNumber);
                // 原稿配置オフセット編集情報(原稿配置オフセット編集情報=[水平オフセット, 垂直オフセット])
                DtAttribute dtAttribute = DtAttribute.ManuscriptArrangeOffset;

                // Set true only on the first qualifying call for a page whose paper-follow flag is
                // 0.
                bool isTargetPage = false;
                // The key joins chapter and page with a hyphen using the invariant culture, e.g.
                // chapter 2, page 5 gives "2-5". This keeps each page's entry distinct in the
                // shared map.
                string convertedKey = string.Format(CultureInfo.InvariantCulture,
                                                      "{0}-{1}", i_chapterNumber, i_logPageNumber);

                // An empty list is created for the page on the first call of any kind, even when
                // the attribute id turns out not to be X or Y.
                if (!m_convertedPageAttribute.ContainsKey(convertedKey))
                {
                    // Later handlers for the same page append to this list instead of replacing
                    // it.
                    m_convertedPageAttribute.Add(convertedKey, new List<DtAttribute>());
                }

                // Once ManuscriptArrangeOffset is in the page's list, every later call for that
                // page skips straight to the end with isTargetPage still false.
                if (!m_convertedPageAttribute[convertedKey].Contains(dtAttribute))
                {
                    // Only the X and Y position ids are accepted. Whichever of the two arrives
                    // first for a page does the conversion.
                    if ((CDtIwdInformation.DtIwdAttributeId.MsPosXLength == i_iwdAttributeInformation.Id)
                        || (CDtIwdInformation.DtIwdAttributeId.MsPosYLlength == i_iwdAttributeInformation.Id))
                    {
                        // Iwd紙質情報が追従なら
                        byte iwdPaperAttribute = i_iwdInformationAccessor.GetLogPageAttributeByteValue(
                            CDtIwdInformation.DtIwdAttributeId.PaFollowChapattr,
                            i_chapterNumber, i_logPageNumber, 1);
                        // As in the zoom handler, only a paper-follow value of 0 makes the page a
                        // target.
                        if (iwdPaperAttribute == 0)
                        {
                            // The write further down depends on this flag alone.
                            isTargetPage = true;
                        }

                        // The page is marked as converted whether or not it qualified as a target.
                        // A page with a nonzero paper-follow flag is therefore also never
                        // revisited for the offset.
                        m_convertedPageAttribute[convertedKey].Add(dtAttribute);
                    }
                }

                // Reached only on the first X/Y call for a target page, so the offset is written
                // at most once per page over the shared map's lifetime.
                if (isTargetPage)
                {
                    // A fresh offset object is created, and only its two offset properties are
                    // assigned below. If the arrange mode does not match, it is stored with
                    // whatever values its constructor gives.
                    CDtManuscriptArrangeOffset manuscriptArrangeOffset = new CDtManuscriptArrangeOffset();

                    // Iw原稿配置が指定配置オフセットの場合
                    byte msArrange = i_iwdInformationAccessor.GetLogPageAttributeByteValue(
                           CDtIwdInformation.DtIwdAttributeId.MsArrange, i_chapterNumber, i_logPageNumber,
                            0xFF);
                    // Offsets are copied only when the arrange byte equals 10. The 0xFF passed to
                    // the lookup is a different value, so it never satisfies this test.
                    if (msArrange == 10)
                    {
                        // Both axes are read directly from the accessor here, not from the
                        // incoming attribute. This is why a single call can fill in both X and Y.
                        int xValue = i_iwdInformationAccessor.GetLogPageAttributeIntValue(
                            CDtIwdInformation.DtIwdAttributeId.MsPosXLength,
                            i_chapterNumber, i_logPageNumber, 0);
                        // Y is read through its own attribute id, the same id tested against the
                        // incoming attribute earlier.
                        int yValue = i_iwdInformationAccessor.GetLogPageAttributeIntValue(
                            CDtIwdInformation.DtIwdAttributeId.MsPosYLlength,
                            i_chapterNumber, i_logPageNumber, 0);

                        // Each raw value goes through convertIwdAttributeValeToFixed and is then
                        // cast to int, so any fractional part of the result is truncated toward
                        // zero.
                        manuscriptArrangeOffset.HorizontalOffset = (int)convertIwdAttributeValeToFixed(xValue);
                        // The vertical offset follows the same conversion and truncation as the
                        // horizontal one.
                        manuscriptArrangeOffset.VerticalOffset = (int)convertIwdAttributeValeToFixed(yValue);
                    }

                    // The tree position is built from the same chapter and page numbers used to
                    // make the map key.
                    CDtTreePosition compositionPlace = new CDtTreePosition(i_chapterNumber, i_logPageNumber);
                    // The attribute stored is the ManuscriptArrangeOffset enum value, the same one
                    // recorded in m_convertedPageAttribute, so the map entry and the stored page
                    // value match.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, dtAttribute, manuscriptArrangeOffset);
                }
            }
            finally
            {
                // End logging in finally, matching the start entry even if the accessor or
                // SetPageValue throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.changeConvertManuscriptArrangeOffset");
            }
        }
        #endregion

        #region ヘッダ原稿面の非出力情報を設定するメソッド
        /// <summary>
        /// ヘッダ原稿面の非出力情報を設定する
        /// </summary>
        /// <param name="i_iwdAttributeInformation">IwdAttributeInformation</param>
        /// <param name="i_iwdInformationAccessor">IdInformationAccessor</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        /// <param name="i_logPageNumber">ページ番号</param>
        private void changeConvertHeaderDocumentPage(CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber, int i_logPageNumber)
        {
            // The four no-print handlers differ only in the attribute id they accept, the
            // header/footer type they query, and the three page attributes they write. They share
            // isNecessaryConvertHeaderFooter and the two count predicates.
            try
            {
                // Logs the four arguments on entry. The matching end entry is written in finally.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.changeConvertHeaderDocumentPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_iwdAttributeInformation, i_iwdInformationAccessor,
                    i_chapterNumber, i_logPageNumber);

                // All three predicates below read through this one header/footer accessor, taken
                // from the page accessor passed in.
                CDtIwdHeaderFooterAccessor headerFooterAccessor = i_iwdInformationAccessor.HeaderFooterInformationAccessor;

                // The type selects which header/footer settings the predicates inspect: here the
                // header on the document page.
                DtAccessHeaderFooterType targetHeaderFooterType = DtAccessHeaderFooterType.HeaderDocumentPage;

                // Remains false for any attribute id other than MhdNoPrn, which makes the call a
                // no-op.
                bool isTarget = false;
                // Only MhdNoPrn reaches the predicate. Other ids never have their Value converted
                // to a byte.
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.MhdNoPrn)
                {
                    // The attribute's Value is passed through and converted inside the predicate,
                    // where a non-numeric value would throw.
                    isTarget = isNecessaryConvertHeaderFooter(headerFooterAccessor, targetHeaderFooterType,
                        i_chapterNumber, i_logPageNumber, i_iwdAttributeInformation.Value);
                }

                // When the predicate is false, none of the three page attributes is written, so
                // they keep whatever the edit document already holds.
                if (isTarget)
                {
                    // The position addresses the current chapter and page in the edit document.
                    CDtTreePosition compositionPlace = new CDtTreePosition(i_chapterNumber, i_logPageNumber);
                    // The page's header document flag is always written as false when the page is
                    // a target.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsHeaderDocumentPage, false);
                    // ページ番号を出力するかどうか
                    bool isPageNumber = isEffectiveHeaderFooterCountPage(headerFooterAccessor, targetHeaderFooterType, i_chapterNumber);
                    // Stores the negation of the predicate: a header with a page number counted
                    // only on printed pages (HfinfPnCntOnlyPrn = 1) gives false, and every other
                    // case gives true.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsHeaderDocumentPageCount, !isPageNumber);

                    // チャプタページ番号を出力するかどうか
                    bool isChapterPageNumber = isEffectiveHeaderFooterCountChapterPage(headerFooterAccessor, targetHeaderFooterType, i_chapterNumber);
                    // The chapter-page-number flag is inverted the same way, using the
                    // chapter-page predicate.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsHeaderDocumentPageChapterPageCount, !isChapterPageNumber);
                }
            }
            finally
            {
                // End logging mirrors the other handlers.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.changeConvertHeaderDocumentPage");
            }
        }
        #endregion

        #region フッタ原稿面の非出力情報を設定するメソッド
        /// <summary>
        /// フッタ原稿面の非出力情報を設定する
        /// </summary>
        /// <param name="i_iwdAttributeInformation">IwdAttributeInformation</param>
        /// <param name="i_iwdInformationAccessor">IdInformationAccessor</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        /// <param name="i_logPageNumber">ページ番号</param>
        private void changeConvertFooterDocumentPage(CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber, int i_logPageNumber)
        {
            // Footer counterpart of the document-page handler: it accepts MftNoPrn and queries
            // FooterDocumentPage.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.changeConvertFooterDocumentPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_iwdAttributeInformation, i_iwdInformationAccessor,
                    i_chapterNumber, i_logPageNumber);

                CDtIwdHeaderFooterAccessor headerFooterAccessor = i_iwdInformationAccessor.HeaderFooterInformationAccessor;

                // Switching this type is what makes the shared predicates read footer settings
                // instead of header settings.
                DtAccessHeaderFooterType targetHeaderFooterType = DtAccessHeaderFooterType.FooterDocumentPage;

                bool isTarget = false;
                // Any id other than MftNoPrn leaves isTarget false and writes nothing.
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.MftNoPrn)
                {
                    isTarget = isNecessaryConvertHeaderFooter(headerFooterAccessor, targetHeaderFooterType,
                        i_chapterNumber, i_logPageNumber, i_iwdAttributeInformation.Value);
                }

                if (isTarget)
                {
                    CDtTreePosition compositionPlace = new CDtTreePosition(i_chapterNumber, i_logPageNumber);
                    // Writes the footer document flag as false for a target page.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsFooterDocumentPage, false);
                    // ページ番号を出力するかどうか
                    bool isPageNumber = isEffectiveHeaderFooterCountPage(headerFooterAccessor, targetHeaderFooterType, i_chapterNumber);
                    // As for the header, a true predicate is stored as false and vice versa.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsFooterDocumentPageCount, !isPageNumber);

                    // チャプタページ番号を出力するかどうか
                    bool isChapterPageNumber = isEffectiveHeaderFooterCountChapterPage(headerFooterAccessor, targetHeaderFooterType, i_chapterNumber);
                    // The chapter-page count flag for the footer is inverted the same way.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsFooterDocumentPageChapterPageCount, !isChapterPageNumber);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.changeConvertFooterDocumentPage");
            }
        }
        #endregion

        #region ヘッダ修飾面の非出力情報を設定するメソッド
        /// <summary>
        /// ヘッダ修飾面の非出力情報を設定する
        /// </summary>
        /// <param name="i_iwdAttributeInformation">IwdAttributeInformation</param>
        /// <param name="i_iwdInformationAccessor">IdInformationAccessor</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        /// <param name="i_logPageNumber">ページ番号</param>
        private void changeConvertHeaderLayoutedPage(CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber, int i_logPageNumber)
        {
            // Same flow as the document-page handlers, but for the layouted header: it accepts
            // PhdNoPrn and queries HeaderLayoutedPage.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.changeConvertHeaderLayoutedPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_iwdAttributeInformation, i_iwdInformationAccessor,
                    i_chapterNumber, i_logPageNumber);

                CDtIwdHeaderFooterAccessor headerFooterAccessor = i_iwdInformationAccessor.HeaderFooterInformationAccessor;

                DtAccessHeaderFooterType targetHeaderFooterType = DtAccessHeaderFooterType.HeaderLayoutedPage;

                bool isTarget = false;
                // Only PhdNoPrn triggers the conversion for the layouted header.
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PhdNoPrn)
                {
                    isTarget = isNecessaryConvertHeaderFooter(headerFooterAccessor, targetHeaderFooterType,
                        i_chapterNumber, i_logPageNumber, i_iwdAttributeInformation.Value);
                }

                if (isTarget)
                {
                    CDtTreePosition compositionPlace = new CDtTreePosition(i_chapterNumber, i_logPageNumber);
                    // Writes the layouted header flag as false for a target page.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsHeaderLayoutedPage, false);
                    // ページ番号を出力するかどうか
                    bool isPageNumber = isEffectiveHeaderFooterCountPage(headerFooterAccessor, targetHeaderFooterType, i_chapterNumber);
                    // The stored count flag is the inverse of the page-number predicate.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsHeaderLayoutedPageCount, !isPageNumber);

                    // チャプタページ番号を出力するかどうか
                    bool isChapterPageNumber = isEffectiveHeaderFooterCountChapterPage(headerFooterAccessor, targetHeaderFooterType, i_chapterNumber);
                    // The stored chapter-page count flag is the inverse of the chapter-page
                    // predicate.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsHeaderLayoutedPageChapterPageCount, !isChapterPageNumber);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.changeConvertHeaderLayoutedPage");
            }
        }
        #endregion

        #region フッタ修飾面の非出力情報を設定するメソッド
        /// <summary>
        /// フッタ修飾面の非出力情報を設定する
        /// </summary>
        /// <param name="i_iwdAttributeInformation">IwdAttributeInformation</param>
        /// <param name="i_iwdInformationAccessor">IdInformationAccessor</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        /// <param name="i_logPageNumber">ページ番号</param>
        private void changeConvertFooterLayoutedPage(CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber, int i_logPageNumber)
        {
            // Layouted footer variant: it accepts PftNoPrn and queries FooterLayoutedPage. The
            // rest of the steps match the other three handlers.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.changeConvertFooterLayoutedPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_iwdAttributeInformation, i_iwdInformationAccessor,
                    i_chapterNumber, i_logPageNumber);

                CDtIwdHeaderFooterAccessor headerFooterAccessor = i_iwdInformationAccessor.HeaderFooterInformationAccessor;

                DtAccessHeaderFooterType targetHeaderFooterType = DtAccessHeaderFooterType.FooterLayoutedPage;

                bool isTarget = false;
                // Only PftNoPrn triggers the conversion for the layouted footer.
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PftNoPrn)
                {
                    isTarget = isNecessaryConvertHeaderFooter(headerFooterAccessor, targetHeaderFooterType,
                        i_chapterNumber, i_logPageNumber, i_iwdAttributeInformation.Value);
                }

                if (isTarget)
                {
                    CDtTreePosition compositionPlace = new CDtTreePosition(i_chapterNumber, i_logPageNumber);
                    // Writes the layouted footer flag as false for a target page.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsFooterLayoutedPage, false);
                    // ページ番号を出力するかどうか
                    bool isPageNumber = isEffectiveHeaderFooterCountPage(headerFooterAccessor, targetHeaderFooterType, i_chapterNumber);
                    // The stored count flag is the inverse of the page-number predicate.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsFooterLayoutedPageCount, !isPageNumber);

                    // チャプタページ番号を出力するかどうか
                    bool isChapterPageNumber = isEffectiveHeaderFooterCountChapterPage(headerFooterAccessor, targetHeaderFooterType, i_chapterNumber);
                    // The stored chapter-page count flag is the inverse of the chapter-page
                    // predicate.
                    m_binderFile.EditDocument.SetPageValue(compositionPlace, DtAttribute.IsFooterLayoutedPageChapterPageCount, !isChapterPageNumber);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.changeConvertFooterLayoutedPage");
            }
        }
        #endregion

        #region ヘッダ、フッタ情報に任意の値が設定されているか、言語情報のみかを判定するメソッド
        /// <summary>
        /// ヘッダ、フッタ情報に任意の値が設定されているか、言語情報のみかを判定するメソッド
        /// </summary>
        /// <param name="i_headerFooterAccessor">ヘッダ/フッタ情報アクセサ</param>
        /// <param name="i_targetHeaderFooterType">対象のヘッダ/フッタ種別</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        /// <param name="i_logPageNumber">ページ番号</param>
        /// <param name="i_attributeValue">非出力情報の値</param>
        /// <returns>true：ヘッダ、フッタ情報に任意の値が設定されている false：言語情報のみ</returns>
        private static bool isNecessaryConvertHeaderFooter(CDtIwdHeaderFooterAccessor i_headerFooterAccessor,
                                                            DtAccessHeaderFooterType i_targetHeaderFooterType,
                                                            int i_chapterNumber,
                                                            int i_logPageNumber,
                                                            object i_attributeValue)
        {
            // ヘッダ・フッタ設定を行う場合
            bool isSetHeaderFooter = i_headerFooterAccessor.IsSetHeaderFooter(i_targetHeaderFooterType, i_chapterNumber);
            // If the header/footer is not set for this chapter, the method returns false without
            // converting the attribute value at all.
            if (isSetHeaderFooter)
            {
                // 非出力情報が出力指定の場合
                byte iwdPrintSpec = System.Convert.ToByte(i_attributeValue, CultureInfo.InvariantCulture);
                // A value of 1 returns true at once, on any page. Otherwise only page 0 can still
                // qualify, through the chapter-first or document-first flags below.
                if (iwdPrintSpec == 1)
                {
                    // An early return here skips the chapter-first and document-first lookups.
                    return true;
                }

                // 先頭ページの場合
                if (i_logPageNumber == 0)
                {
                    // iWデータ章頭非印刷情報が指定されている場合
                    byte iwdChapterFirstPrintSpec = i_headerFooterAccessor.GetAttributeByteValue(i_targetHeaderFooterType, i_chapterNumber,
                                                                                                 CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnChapFirst, 0);
                    // Checked only on page 0 of a chapter. A value of 1 qualifies the first page
                    // of any chapter.
                    if (iwdChapterFirstPrintSpec == 1)
                    {
                        // Returns true without checking the document-first flag.
                        return true;
                    }

                    // 先頭チャプタで、iWデータ文書頭非印刷情報が指定されている場合
                    if (i_chapterNumber == 0)
                    {
                        // Reached only for chapter 0, page 0. For example, print value 0,
                        // chapter-first 0 and document-first 1 on chapter 0, page 0 gives true,
                        // while the same values on chapter 1, page 0 give false.
                        byte iwdDocumentFirstPrintSpec = i_headerFooterAccessor.GetAttributeByteValue(i_targetHeaderFooterType, i_chapterNumber,
                                                                                                      CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnDocFirst, 0);
                        if (iwdDocumentFirstPrintSpec == 1)
                        {
                            // The last of the three ways to get true. Every other path falls
                            // through to false.
                            return true;
                        }
                    }
                }
            }

            // ヘッダ・フッタ設定を行わない場合、言語情報のみの場合
            return false;
        }
        #endregion

        #region ヘッダ/フッタ情報②でページ番号の端数処理が有効かの判定を判定するメソッド
        /// <summary>
        /// ヘッダ/フッタ情報②でページ番号の端数処理が有効かの判定を判定するメソッド
        /// </summary>
        /// <param name="i_headerFooterAccessor">ヘッダ/フッタ情報アクセサ</param>
        /// <param name="i_targetHeaderFooterType">対象のヘッダ/フッタ種別</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        private static bool isEffectiveHeaderFooterCountPage(CDtIwdHeaderFooterAccessor i_headerFooterAccessor,
                                                              DtAccessHeaderFooterType i_targetHeaderFooterType,
                                                              int i_chapterNumber)
        {
            // ページ番号を有している場合
            bool isExistPageNumber = i_headerFooterAccessor.IsExistPageNumber(i_targetHeaderFooterType, i_chapterNumber);
            // With no page number in this header/footer, the count-only-printed setting is never
            // read and the result is false.
            if (isExistPageNumber)
            {
                // Read as an int; only the exact value 1 counts as enabled.
                int iwdCountOnlyEffectivePage = i_headerFooterAccessor.GetAttributeIntValue(i_targetHeaderFooterType, i_chapterNumber,
                                                                                            CDtIwdInformation.DtIwdAttributeId.HfinfPnCntOnlyPrn, 0);
                // 印刷ページのみカウントする場合
                if (iwdCountOnlyEffectivePage == 1)
                {
                    // Callers store the negation of this, so true here becomes a false page
                    // attribute.
                    return true;
                }
            }

            // Covers both a missing page number and a count-only value other than 1.
            return false;
        }
        #endregion

        #region ヘッダ/フッタ情報②でチャプタページ番号の端数処理が有効かの判定を判定するメソッド
        /// <summary>
        /// ヘッダ/フッタ情報②でチャプタページ番号の端数処理が有効かの判定を判定するメソッド
        /// </summary>
        /// <param name="i_headerFooterAccessor">ヘッダ/フッタ情報アクセサ</param>
        /// <param name="i_targetHeaderFooterType">対象のヘッダ/フッタ種別</param>
        /// <param name="i_chapterNumber">チャプタ番号</param>
        private static bool isEffectiveHeaderFooterCountChapterPage(CDtIwdHeaderFooterAccessor i_headerFooterAccessor,
                                                                      DtAccessHeaderFooterType i_targetHeaderFooterType,
                                                                      int i_chapterNumber)
        {
            // チャプタページ番号を有している場合
            bool isExistChapterPageNumber = i_headerFooterAccessor.IsExistChapterPageNumber(i_targetHeaderFooterType, i_chapterNumber);
            // Mirrors the page-number predicate, using the chapter page number and
            // HfinfCpnCntOnlyPrn instead.
            if (isExistChapterPageNumber)
            {
                // Read as an int; only 1 enables it.
                int iwdCountOnlyEffectiveChapterPage = i_headerFooterAccessor.GetAttributeIntValue(i_targetHeaderFooterType, i_chapterNumber,
                                                                            CDtIwdInformation.DtIwdAttributeId.HfinfCpnCntOnlyPrn, 0);
                // 印刷ページのみカウントする場合
                if (iwdCountOnlyEffectiveChapterPage == 1)
                {
                    // As with the page-number predicate, callers store the negation.
                    return true;
                }
            }

            // False when there is no chapter page number or the setting is not 1.
            return false;
        }
        #endregion

        #region ヘッダ/フッタ情報を変換するメソッド
        /// <summary>
        /// ヘッダ/フッタ情報を変換する
        /// </summary>
        /// <param name="i_attributeHeaderFooter">ヘッダ/フッタ属性</param>
        /// <param name="i_attributeHeaderFooterSettings">ヘッダ/フッタ設定属性</param>
        /// <param name="i_iwdHeaderControlInformation">ヘッダ制御情報</param>
        /// <param name="i_iwdFooterControlInformation">フッタ制御情報</param>
        /// <param name="i_iwdInformationAccessor">iWD情報アクセサ</param>
        /// <param name="io_unSupportedHeaderFooterInformation">変換扱いになったヘッダ/フッタ情報を蓄積する対象</param>
        private void changeConvertHeaderFooterControlInformations(DtAttribute i_attributeHeaderFooter,
            DtAttribute i_attributeHeaderFooterSettings,
            CDtIwdHeaderFooterControlInformation i_iwdHeaderControlInformation,
            CDtIwdHeaderFooterControlInformation i_iwdFooterControlInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            ref CDtUnSupportedHeaderFooterSettings io_unSupportedHeaderFooterInformation)
        {
            // Converts the document-level header and footer as a pair. Header and footer share one
            // CDtHeaderFooter object, read once from the edit document and passed by ref to both
            // conversions, so the footer pass builds on the header pass's changes. The object is
            // written back only if at least one side is converted.
            try
            {
                // The logged name is built from the runtime type name and the current method's
                // reflection name. Some arguments are logged as fixed type-name strings, not as
                // the objects.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_attributeHeaderFooter, i_attributeHeaderFooterSettings, i_iwdHeaderControlInformation, i_iwdFooterControlInformation,
                    "CDtIwdInformationAccessor", io_unSupportedHeaderFooterInformation);

                // The settings object comes from the edit document under the settings attribute
                // passed in, so the header/footer type being converted is chosen by that
                // attribute.
                CDtHeaderFooter headerFooter = m_binderFile.EditDocument.GetDocumentValue(i_attributeHeaderFooterSettings) as CDtHeaderFooter;
                // Stays null when the header has no drawing item, and the accumulation below
                // checks for that.
                List<CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter> convertedHeaderInformation = null;

                // ヘッダ情報を変換する
                bool isConvertHeader = CDtIwdHeaderFooterUtility.IsHeaderFooterDrawingItem(i_iwdHeaderControlInformation, i_iwdInformationAccessor);
                // The header is converted only if the utility finds a drawing item in its control
                // information.
                if (isConvertHeader)
                {
                    // Passes headerFooter by ref, so the footer conversion below receives the
                    // object after the header changes.
                    convertedHeaderInformation = changeConvertHeaderFooterControlInformation(ref headerFooter, CDtHeaderFooterArea.DtArea.Header,
                                                                                             i_iwdHeaderControlInformation, i_iwdInformationAccessor);
                }
                // フッタ情報を変換する
                List<CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter> convertedFooterInformation = null;
                // The footer test is independent of the header's, so either side can be converted
                // alone.
                bool isConvertFooter = CDtIwdHeaderFooterUtility.IsHeaderFooterDrawingItem(i_iwdFooterControlInformation, i_iwdInformationAccessor);
                // When false, convertedFooterInformation stays null and the footer part of the
                // settings object is left untouched.
                if (isConvertFooter)
                {
                    // Uses the same headerFooter variable, so header and footer end up in one
                    // settings object.
                    convertedFooterInformation = changeConvertHeaderFooterControlInformation(ref headerFooter, CDtHeaderFooterArea.DtArea.Footer,
                                                                                             i_iwdFooterControlInformation, i_iwdInformationAccessor);
                }

                // いずれかが変換する場合
                if (isConvertHeader || isConvertFooter)
                {
                    // ヘッダ/フッタ属性を設定
                    m_binderFile.EditDocument.SetDocumentValue(i_attributeHeaderFooter, true);

                    // ヘッダ/フッタ設定属性を設定
                    m_binderFile.EditDocument.SetDocumentValue(i_attributeHeaderFooterSettings, headerFooter);

                    // 変換扱いになった情報をキャッシュへ蓄積
                    if (i_attributeHeaderFooter == DtAttribute.HeaderFooterDocumentPage)
                    {
                        // Records go to the document-page collections only when the attribute is
                        // HeaderFooterDocumentPage. Any other attribute routes them to the
                        // layouted-page collections in the else branch.
                        if (convertedHeaderInformation != null)
                        {
                            // Each record is added one at a time, keeping the order the conversion
                            // returned.
                            foreach (var headerInformation in convertedHeaderInformation)
                            {
                                io_unSupportedHeaderFooterInformation.AddDocumentPageHeaderInformation(headerInformation);
                            }
                        }
                        // The footer records are checked separately, since the footer may not have
                        // been converted.
                        if (convertedFooterInformation != null)
                        {
                            foreach (var footerInformation in convertedFooterInformation)
                            {
                                io_unSupportedHeaderFooterInformation.AddDocumentPageFooterInformation(footerInformation);
                            }
                        }
                    }
                    else
                    {
                        // Null lists, meaning sides that were not converted, are skipped here too.
                        if (convertedHeaderInformation != null)
                        {
                            foreach (var headerInformation in convertedHeaderInformation)
                            {
                                io_unSupportedHeaderFooterInformation.AddLayoutedPageHeaderInformation(headerInformation);
                            }
                        }
                        if (convertedFooterInformation != null)
                        {
                            // Adds each layouted-page footer record to the accumulator passed by
                            // ref.
                            foreach (var footerInformation in convertedFooterInformation)
                            {
                                io_unSupportedHeaderFooterInformation.AddLayoutedPageFooterInformation(footerInformation);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Logs the method end in finally, whether the conversion returned normally or
                // threw.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ヘッダ/フッタ情報を変換したかを設定するメソッド
        /// <summary>
        /// ヘッダ/フッタ情報を変換したかを設定する
        /// </summary>
        /// <param name="io_headerFooter">ヘッダ/フッタ情報</param>
        /// <param name="i_convaertHeaderFooterArea">ヘッダ/フッタ領域</param>
        /// <param name="i_iwdHeaderFooterControlInformation">ヘッダ/フッタ制御情報</param>
        /// <param name="i_iwdInformationAccessor">iWD情報アクセサ</param>
        /// <returns>変換扱いになったヘッダ/フッタ情報</returns>
        private List<CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter> changeConvertHeaderFooterControlInformation(ref CDtHeaderFooter io_headerFooter,
            CDtHeaderFooterArea.DtArea i_convaertHeaderFooterArea,
            CDtIwdHeaderFooterControlInformation i_iwdHeaderFooterControlInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // Declared outside try so the finally block can log whatever value it holds, including
            // null if something throws before it is assigned.
            List<CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter> convertedHeaderFooterInformation = null;
            // When this method returns normally, its result is never null: the list is created
            // right after the setting type is decided and is only added to after that.
            try
            {
                // Three of the four arguments are logged as fixed type-name strings, so only the
                // area value appears in the trace.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    "CDtHeaderFooter", i_convaertHeaderFooterArea, "CDtIwdHeaderFooterControlInformation", "CDtIwdInformationAccessor");

                // ヘッダ/フッタ設定
                DtHeaderFooterSettingType headerFooterSettingType = this.convertHeaderFooterSettingType(i_iwdHeaderFooterControlInformation);

                // The converted setting type is stored on the header or footer side of the shared
                // object, chosen by the area. Any other area value changes nothing here.
                switch (i_convaertHeaderFooterArea)
                {
                    case CDtHeaderFooterArea.DtArea.Header:
                        // ヘッダ設定を変換する
                        io_headerFooter.HeaderSettingType = headerFooterSettingType;
                        break;
                    case CDtHeaderFooterArea.DtArea.Footer:
                        // フッタ設定を変換する
                        io_headerFooter.FooterSettingType = headerFooterSettingType;
                        break;
                    default:
                        break;
                }

                // Created before the branch on setting type. A type that is neither EntireDocument
                // nor EveryChapter therefore returns an empty list and adds no areas.
                convertedHeaderFooterInformation = new List<CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter>();
                // 文書全体の場合
                if (headerFooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                {
                    // ヘッダ/フッタ制御情報の要素数が1以上の場合、先頭要素だけ変換対象とする
                    if (i_iwdHeaderFooterControlInformation.HeaderFooterInformationList.Count >= 1)
                    {
                        // ヘッダ/フッタ情報を変換する
                        CDtIwdHeaderFooterInformation iwdHeaderFooterInformation =
                            i_iwdHeaderFooterControlInformation.HeaderFooterInformationList[0];
                        // A fresh area instance is made for the side being converted and filled in
                        // by ref by convertHeaderFooterArea.
                        CDtHeaderFooterArea headerFooterArea = CDtHeaderFooterArea.CreateInstance(i_convaertHeaderFooterArea);
                        // Only element 0 of the list is converted in this mode. Any further
                        // elements are ignored, and an empty list leaves the entire-document
                        // header or footer unchanged.
                        var unSupportedInformation = convertHeaderFooterArea(ref headerFooterArea, iwdHeaderFooterInformation,
                                                                            i_iwdInformationAccessor);

                        // The filled area replaces the entire-document header or footer outright.
                        switch (i_convaertHeaderFooterArea)
                        {
                            case CDtHeaderFooterArea.DtArea.Header:
                                // ヘッダ設定を変換する
                                io_headerFooter.EntireDocumentHeader = headerFooterArea;
                                break;
                            case CDtHeaderFooterArea.DtArea.Footer:
                                // フッタ設定を変換する
                                io_headerFooter.EntireDocumentFooter = headerFooterArea;
                                break;
                            default:
                                break;
                        }

                        // A null return means there is nothing to record for this element.
                        if (unSupportedInformation != null)
                        {
                            // The range is cleared because an entire-document setting applies to
                            // no particular chapter span.
                            unSupportedInformation.HeaderFooterRange = null;
                            convertedHeaderFooterInformation.Add(unSupportedInformation);
                        }
                    }
                }
                // チャプタごとの場合
                else if (headerFooterSettingType == DtHeaderFooterSettingType.EveryChapter)
                {
                    // ヘッダ/フッタ制御情報の要素数分繰り返し
                    foreach (CDtIwdHeaderFooterInformation iwdHeaderFooterInformation in i_iwdHeaderFooterControlInformation.HeaderFooterInformationList)
                    {
                        // Each element gets its own area instance, so chapters do not share area
                        // objects.
                        CDtHeaderFooterArea headerFooterArea = CDtHeaderFooterArea.CreateInstance(i_convaertHeaderFooterArea);
                        // The area is converted before its range is known, so an element whose
                        // range later turns out null is still converted but then dropped.
                        var unSupportedInformation = convertHeaderFooterArea(ref headerFooterArea, iwdHeaderFooterInformation,
                                                                            i_iwdInformationAccessor);

                        // ヘッダ/フッタ範囲
                        CDtHeaderFooterRange headerFooterRange = convertHeaderFooterRange(iwdHeaderFooterInformation);
                        // A null range drops the element: no area is added and its unsupported
                        // record, if any, is discarded.
                        if (headerFooterRange != null)
                        {
                            // Each valid element adds one range/area pair to the header or footer
                            // list, in list order.
                            switch (i_convaertHeaderFooterArea)
                            {
                                case CDtHeaderFooterArea.DtArea.Header:
                                    // ヘッダ設定を変換する
                                    io_headerFooter.AddEveryChapterHeader(headerFooterRange, headerFooterArea);
                                    break;
                                case CDtHeaderFooterArea.DtArea.Footer:
                                    // フッタ設定を変換する
                                    io_headerFooter.AddEveryChapterFooter(headerFooterRange, headerFooterArea);
                                    break;
                                default:
                                    break;
                            }

                            if (unSupportedInformation != null)
                            {
                                // A new range object is built and Start and End are copied into it
                                // one by one. The record does not hold the same range object that
                                // was added to the settings.
                                unSupportedInformation.HeaderFooterRange = new CDtUnSupportedHeaderFooterSettings.CDtRange();
                                unSupportedInformation.HeaderFooterRange.Start = headerFooterRange.Start;
                                unSupportedInformation.HeaderFooterRange.End = headerFooterRange.End;
                                // Only records whose element had a valid range reach the returned
                                // list.
                                convertedHeaderFooterInformation.Add(unSupportedInformation);
                            }
                        }
                    }
                }
            }
            finally
            {
                // The end log includes the return value, which is null only if an exception
                // occurred before the list was created.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", convertedHeaderFooterInformation);
            }

            // The caller treats a null list as "nothing converted". On this normal path the list
            // may be empty but is never null.
            return convertedHeaderFooterInformation;
        }
        #endregion
    }
}
