/*
 * Produces the text printed in the header and footer slots of two kinds of page: document pages,
 * addressed by chapter and page index, and laid-out pages, addressed by prepress index and page
 * index. A text request is validated first. It then resolves the header or footer area that
 * governs the page's chapter through getHeaderFooterRangeData. If the chosen Left, Center or Right
 * slot has non-blank text, it fetches the page's numbering data through a count lookup, which
 * walks pages forward from the cached page just before it or from the first page of its range, and
 * stores each computed page in the shared cache manager. getText then replaces each macro token
 * with a formatted number, chapter name, document name or date. Every public and internal method
 * other than Dispose checks the disposed flag first and throws ObjectDisposedException once
 * Dispose has run; the properties do not.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;


/// <summary>
/// 部数設定で使用するヘッダーフッター制御クラス
/// </summary>
namespace Selnevel.elroVo.Binder.Prepress
{
    using Convert = System.Convert;
    /// <summary>
    /// ヘッダーフッター設定情報保持クラス
    /// </summary>
    public class CDtHeaderFooterTextManager : IDisposable
    {
        /// <summary>
        /// ログ出力用定義
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterTextManager";

        /// <summary>
        /// Gets or sets 文章印刷日時
        /// </summary>
        public DateTime Date
        {
            // Read only by the ShortDate and LongDate macros in getTextApplyFormat, which format
            // it with the current culture. The public constructor sets it to the local time at
            // construction, so a caller who wants a different print date has to assign it before
            // asking for text.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ドキュメント名
        /// </summary>
        public string DocumentName
        {
            // Returned unchanged as the replacement for the DocumentName macro. It starts as an
            // empty string, so that macro renders empty until a caller assigns a name.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets 合計ページを含むか
        /// </summary>
        public bool IsIncludeTotalPage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets 部数構造化が作成されたか
        /// </summary>
        public bool IsCreatedStructure
        {
            // When true, the count lookups recompute a page's data even if it is already cached.
            // They also extend the counting walk to the last page of the page's range, or of the
            // whole document, and copy the range's TotalPage into TotalPageNumber. The laid-out
            // walk may also mark the final page with the last-page suppress flag. The constructors
            // set it to false and nothing else in the class assigns it.
            get;
            set;
        }

        #region Private Fields
        /// <summary>
        /// 部設定リスト保持領域
        /// </summary>
        private IList<CDtPrepress> m_prepressList = null;

        /// <summary>
        /// 編集ドキュメント保持領域
        /// </summary>
        private CDtDocumentStructureEditor m_document = null;

        /// <summary>
        /// 部設定リスト解析保持領域
        /// </summary>
        private CDtPrepressAnalyzer m_analyzer = null;

        /// <summary>
        /// ドキュメント設定保持領域
        /// </summary>
        private Dictionary<DtHeaderFooterPageType, CDtHeaderFooter> m_headerFooterSettings = new Dictionary<DtHeaderFooterPageType, CDtHeaderFooter>();

        /// <summary>
        /// ページ情報キャッシュ保持領域
        /// </summary>
        private CDtHeaderFooterCacheManager m_cacheManager = null;

        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool m_disposed = false;
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "m_headerFooterSettingsはみの値はnullにならないのでチェックしない。m_cacheManagerのキャスト時は必ずnullにならないため、チェックしない")]
        private CDtHeaderFooterTextManager()
        {
            // Private, so callers obtain an instance only through the public constructor that
            // takes a prepress list and an editing document.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.CDtHeaderFooterTextManager", null);

                m_disposed = false;

                this.Date = DateTime.Now;
                this.DocumentName = string.Empty;
                this.IsIncludeTotalPage = false;

                m_prepressList = null;
                m_document = null;
                this.IsCreatedStructure = false;
                m_analyzer = null;
                m_headerFooterSettings.Add(DtHeaderFooterPageType.Chapter, getHeaderFooterSettings(DtHeaderFooterPageType.Chapter));
                m_headerFooterSettings.Add(DtHeaderFooterPageType.Prepress, getHeaderFooterSettings(DtHeaderFooterPageType.Prepress));
                m_cacheManager = new CDtHeaderFooterCacheManager();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.CDtHeaderFooterTextManager");
            }
        }

        /// <summary>
        /// 仕上り形式で保持されたドキュメントのコンストラクタ
        /// </summary>
        /// <param name="i_prepressList">部設定リスト</param>
        /// <param name="i_editDocument">CtDas編集ドキュメント</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "m_headerFooterSettingsはみの値はnullにならないのでチェックしない。m_cacheManagerのキャスト時は必ずnullにならないため、チェックしない")]
        public CDtHeaderFooterTextManager(IList<CDtPrepress> i_prepressList, CDtDocumentStructureEditor i_editDocument)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.CDtHeaderFooterTextManager", null);

                // Each failed check is logged through the shared logger before it is thrown, the
                // same pattern every argument check in this class follows.
                if (i_prepressList == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressList");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_editDocument == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_editDocument");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                m_disposed = false;

                this.Date = DateTime.Now;
                this.DocumentName = string.Empty;
                this.IsIncludeTotalPage = false;

                // The prepress list and editing document are held by reference and are read by
                // every later lookup. UpdateStructure is the only member that replaces them.
                m_prepressList = i_prepressList;
                m_document = i_editDocument;
                this.IsCreatedStructure = false;

                // The analyzer is built from the same list and document. Every conversion this
                // class makes between flat layouted page indexes, prepress positions and tree
                // positions goes through it, and getHeaderFooterRangeData also asks it for the
                // laid-out page at a prepress position.
                m_analyzer = new CDtPrepressAnalyzer(m_prepressList, m_document);
                // The document-page (Chapter) and laid-out-page (Prepress) header/footer
                // definitions are read from the document once, here. getHeaderFooterSettings
                // throws InvalidOperationException if either is missing, so construction fails for
                // a document that lacks them. Later lookups index this dictionary by page type.
                m_headerFooterSettings.Add(DtHeaderFooterPageType.Chapter, getHeaderFooterSettings(DtHeaderFooterPageType.Chapter));
                m_headerFooterSettings.Add(DtHeaderFooterPageType.Prepress, getHeaderFooterSettings(DtHeaderFooterPageType.Prepress));
                // A fresh cache manager holds range data and per-page counting data for the life
                // of this object. UpdateStructure does not replace it, and Cutoff is the only
                // member here that calls the cache manager's own Cutoff.
                m_cacheManager = new CDtHeaderFooterCacheManager();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.CDtHeaderFooterTextManager");
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 部設定リスト、編集ドキュメントの情報を更新する
        /// </summary>
        /// <param name="i_prepressList">部設定リスト</param>
        /// <param name="i_editDocument">CtDas編集ドキュメント</param>
        public void UpdateStructure(IList<CDtPrepress> i_prepressList, CDtDocumentStructureEditor i_editDocument)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.UpdateStructure", null);
                CheckExceptionDisposed();

                // The same null rules as the constructor apply. Because nothing is assigned before
                // both checks pass, a failed call leaves the previous list, document and analyzer
                // state in place.
                if (i_prepressList == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressList");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_editDocument == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_editDocument");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Replaces the list and document and has the existing analyzer re-read them
                // through Setup. The settings dictionary read at construction and the cache
                // manager's contents are not touched here.
                m_prepressList = i_prepressList;
                m_document = i_editDocument;
                m_analyzer.Setup(m_prepressList, m_document);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.UpdateStructure");
            }
        }

        /// <summary>
        ///  仕上がりページの描画領域毎のヘッダー、フッター設定を取得する
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <returns>描画領域毎のヘッダー、フッター設定</returns>
        public CDtHeaderFooterArea GetLayoutedPageHeaderFooterSetting(CDtPrepressPosition i_prepressPosition, CDtHeaderFooterArea.DtArea i_area)
        {
            // Resolves which header or footer area governs a laid-out page. A laid-out page holds
            // a list of layouts, each with its own tree position, so the lookup picks one chapter
            // for the whole page: the chapter of the last tree position the analyzer reports for
            // it.
            CDtHeaderFooterArea headerFooter = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.GetLayoutedPageHeaderFooterSetting", "Argument1 = {0} : Argument2 = {1}", i_prepressPosition, i_area);
                CheckExceptionDisposed();

                if (i_prepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_prepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // DtArea.None is the only rejected area value. The area later chooses between the
                // header and footer definitions and between the header and footer attributes.
                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ae = new ArgumentException(message, "i_area");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Works on a clone, so the caller's position object is never handed to the
                // conversion below.
                CDtPrepressPosition position = i_prepressPosition.Clone();

                CDtTreePosition treePosition = convertLastTreePosition(position);
                // Range data is resolved with the Prepress page type, so the laid-out-page
                // definition applies. The returned area is null in two cases: when the document's
                // laid-out header/footer flag is off, or, for per-chapter settings, when no
                // configured range contains the chapter.
                CDtHeaderFooterRangeData rangeData = this.getHeaderFooterRangeData(treePosition.ChapterIndex, i_area, DtHeaderFooterPageType.Prepress);
                headerFooter = rangeData.HeaderFooterArea;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.GetLayoutedPageHeaderFooterSetting");
            }

            return headerFooter;
        }

        /// <summary>
        /// 文章ページの描画テキストを取得する
        /// </summary>
        /// <param name="i_treePosition">CtDas編集ドキュメント位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        /// <returns>描画テキスト</returns>
        public string GetDocumentPageHeaderFooterText(CDtTreePosition i_treePosition, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            // The text stays empty unless the chosen slot has non-whitespace text and page data
            // can be found for the position.
            string text = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.GetDocumentPageHeaderFooterText", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_treePosition, i_area, i_drawPosition);
                CheckExceptionDisposed();

                if (i_treePosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_treePosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ae = new ArgumentException(message, "i_area");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // DtPosition.None is rejected because both the slot text and its number settings
                // are chosen by Left, Center or Right.
                if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画位置の指定が間違っていています。DtPosition: {0}", i_drawPosition);
                    ArgumentException ae = new ArgumentException(message, "i_drawPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // A copy of the caller's position is passed on, so the caller's instance is not
                // handed to the lookups below.
                CDtTreePosition position = new CDtTreePosition(i_treePosition);

                // Document pages use the Chapter page type, that is, the document-page
                // header/footer definition for the position's chapter.
                CDtHeaderFooterArea headerFooter = this.GetDocumentPageHeaderFooterSetting(position, i_area);
                string targetText = string.Empty;

                if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                {
                    targetText = headerFooter.Right.Text;
                }
                else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                {
                    targetText = headerFooter.Center.Text;
                }
                else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                {
                    targetText = headerFooter.Left.Text;
                }

                // A slot whose text is empty or only whitespace skips the page-count lookup
                // entirely, so no counting walk runs for it and an empty string is returned.
                if (targetText.Trim().Length > 0)
                {
                    // The count lookup may walk and cache many pages. It returns null when, even
                    // after the walk, no cached data exists for this page, for example when the
                    // page's chapter has no applicable area. The text then stays empty.
                    CDtHeaderFooterPageData pageData = this.getDocumentPageCountInfomation(position, i_area, i_drawPosition);
                    if (pageData != null)
                    {
                        // getText blanks the slot when any suppress flag is set on the page data
                        // and otherwise replaces each macro token with its formatted value.
                        text = getText(pageData, headerFooter, i_drawPosition);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.GetDocumentPageHeaderFooterText", "Return = {0}", text);
            }

            return text;
        }

        /// <summary>
        /// 仕上がりページの描画テキストを取得する
        /// </summary>
        /// <param name="i_layoutedPageIndex">仕上がりページインデックス</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        /// <returns>描画テキスト</returns>
        public string GetLayoutedPageHeaderFooterText(int i_layoutedPageIndex, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            string text = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.GetLayoutedPageHeaderFooterText", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_layoutedPageIndex, i_area, i_drawPosition);
                CheckExceptionDisposed();

                // The analyzer maps the flat layouted page index to a prepress index and page
                // index. The overload below validates that position, so a null result surfaces
                // there as ArgumentNullException and an invalid one as ArgumentException.
                CDtPrepressPosition position = m_analyzer.GetLayoutedPagePosition(i_layoutedPageIndex);
                text = GetLayoutedPageHeaderFooterText(position, i_area, i_drawPosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.GetLayoutedPageHeaderFooterText", "Return = {0}", text);
            }

            return text;
        }

        /// <summary>
        /// 仕上がりページの描画テキストを取得する
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        /// <returns>描画テキスト</returns>
        public string GetLayoutedPageHeaderFooterText(CDtPrepressPosition i_prepressPosition, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            string text = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.GetLayoutedPageHeaderFooterText", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_prepressPosition, i_area, i_drawPosition);
                CheckExceptionDisposed();

                if (i_prepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_prepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ae = new ArgumentException(message, "i_area");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画位置の指定が間違っていています。DtPosition: {0}", i_drawPosition);
                    ArgumentException ae = new ArgumentException(message, "i_drawPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // The clone is used for both the settings lookup and the count lookup, keeping the
                // caller's object out of both calls.
                CDtPrepressPosition position = i_prepressPosition.Clone();

                // Settings for a laid-out page come from the range of the chapter of its last tree
                // position, with the Prepress page type.
                CDtHeaderFooterArea header = this.GetLayoutedPageHeaderFooterSetting(position, i_area);
                string targetText = string.Empty;

                if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                {
                    targetText = header.Right.Text;
                }
                else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                {
                    targetText = header.Center.Text;
                }
                else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                {
                    targetText = header.Left.Text;
                }

                // As for document pages, a blank slot skips both the counting walk and macro
                // substitution and returns an empty string.
                if (targetText.Trim().Length > 0)
                {
                    // Counts for laid-out pages come from a cache keyed by prepress position
                    // rather than tree position, so numbering follows the order of the finished
                    // pages, not the order of the editing document.
                    CDtHeaderFooterPageData pageData = this.getLayoutedPageCountInfomation(position, i_area, i_drawPosition);
                    if (pageData != null)
                    {
                        text = getText(pageData, header, i_drawPosition);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.GetLayoutedPageHeaderFooterText", "Return = {0}", text);
            }

            return text;
        }

        /// <summary>
        /// 仕上がりページの印刷ページ数描画テキストを取得する
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_macro">印刷ページ数描画テキスト</param>
        /// <returns>描画テキスト</returns>
        public string GetLayoutedPageNumberText(CDtPrepressPosition i_prepressPosition, CDtHeaderFooterArea.DtArea i_area, DtHeaderFooterMacroFormat i_macro)
        {
            // Formats a single macro for a laid-out page without reading the slot text, so it
            // produces a value even when the slot's own text does not contain that macro.
            string text = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.GetLayoutedPageNumberText", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_prepressPosition, i_area, i_macro);
                CheckExceptionDisposed();

                if (i_prepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_prepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ae = new ArgumentException(message, "i_area");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                CDtPrepressPosition position = i_prepressPosition.Clone();

                // The draw position is fixed to Left, so only the Left branch below is ever taken
                // and the Left slot's number settings format the value. The counting walk stores
                // each computed page's data under all three slots, so the Left entry exists even
                // when the page was first counted for another slot.
                CDtHeaderFooterPosition.DtPosition drawPosition = CDtHeaderFooterPosition.DtPosition.Left;
                // The count lookup runs before the settings lookup; nothing it does depends on the
                // header area fetched next.
                CDtHeaderFooterPageData pageData = this.getLayoutedPageCountInfomation(i_prepressPosition, i_area, drawPosition);

                CDtHeaderFooterArea header = this.GetLayoutedPageHeaderFooterSetting(position, i_area);
                CDtHeaderFooterPosition setting = null;
                if (drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                {
                    setting = header.Left;
                }
                else if (drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                {
                    setting = header.Center;
                }
                else if (drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                {
                    setting = header.Right;
                }

                // isApply starts true but only matters when page data exists. With no data the
                // result is empty. With data, any suppress flag (first page, first page in
                // chapter, last page, or page switched off) also yields an empty string.
                bool isApply = true;
                if (pageData != null)
                {
                    isApply = isApplyHeaderFooterDecoration(pageData);
                }

                if (pageData != null && isApply)
                {
                    // getTextApplyFormat returns an empty string for macros it does not handle,
                    // and for page or chapter numbers whose count flags place the page before the
                    // configured start.
                    text = getTextApplyFormat(pageData, setting, i_macro);
                }
                else
                {
                    text = string.Empty;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.GetLayoutedPageNumberText", "Return = {0}", text);
            }

            return text;
        }

        /// <summary>
        /// 仕上がりのページでキャッシュを削除する
        /// </summary>
        /// <param name="i_layoutedPageIndex">仕上がりページインデックス</param>
        public void Cutoff(int i_layoutedPageIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.Cutoff", "Argument1 = {0}", i_layoutedPageIndex);
                CheckExceptionDisposed();

                // The analyzer is cut first and the position is looked up afterwards, so the
                // position handed on to the cache comes from the analyzer's state after the cut.
                m_analyzer.Cutoff(i_layoutedPageIndex);
                // No null or validity check happens here. The overload below throws
                // ArgumentNullException or ArgumentException if the analyzer returns no usable
                // position.
                CDtPrepressPosition postion = m_analyzer.GetLayoutedPagePosition(i_layoutedPageIndex);
                Cutoff(postion);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.Cutoff");
            }
        }

        /// <summary>
        /// 仕上がりのページでキャッシュを削除する
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        public void Cutoff(CDtPrepressPosition i_prepressPosition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.Cutoff", "Argument1 = {0}", i_prepressPosition);
                CheckExceptionDisposed();

                if (i_prepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_prepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // The page is read directly from the prepress list using the position's two
                // indexes, not through the analyzer.
                CDtPrepress prepress = this.m_prepressList[i_prepressPosition.PrepressIndex];
                CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[i_prepressPosition.LayoutedPageIndex];

                CDtTreePosition cutoffTreePosition = null;
                // The first layout's tree position marks where this laid-out page begins in the
                // document. A page without layouts passes null. The cache manager's Cutoff
                // receives both that tree position and the prepress position.
                if (layoutedPage.LayoutList.Count > 0)
                {
                    cutoffTreePosition = new CDtTreePosition(layoutedPage.LayoutList.First().TreePosition);
                }

                m_cacheManager.Cutoff(cutoffTreePosition, i_prepressPosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.Cutoff");
            }
        }

        /// <summary>
        /// CDtHeaderFooterTextManagerの情報を文字列として取得する
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // ToString also throws ObjectDisposedException after Dispose. The format uses the
            // current culture, so Date appears in that culture's default date-and-time form.
            CheckExceptionDisposed();
            return string.Format(CultureInfo.CurrentCulture, "Date: {0} DocumentName: {1} IsIncludeTotalPage: {2} IsCreatedStructure: {3}", this.Date, this.DocumentName, this.IsIncludeTotalPage, this.IsCreatedStructure);
        }

        /// <summary>
        /// リソースを破棄する
        /// </summary>
        public void Dispose()
        {
            CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.Dispose", null);
            // Follows the usual dispose pattern: the analyzer is released at most once, the
            // disposed flag is set, and finalization is suppressed. Afterwards every method that
            // calls CheckExceptionDisposed throws.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.Dispose");
        }
        #endregion

        #region Internal Method
        /// <summary>
        /// 文章ページのヘッダー、フッター設定を取得する
        /// </summary>
        /// <param name="i_treePosition">CtDas編集ドキュメント位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <returns>描画領域毎のヘッダー、フッター設定</returns>
        internal CDtHeaderFooterArea GetDocumentPageHeaderFooterSetting(CDtTreePosition i_treePosition, CDtHeaderFooterArea.DtArea i_area)
        {
            // Document-page counterpart of the laid-out settings lookup. The chapter is read
            // straight from the tree position, and the Chapter page type selects the document-page
            // definition.
            CDtHeaderFooterArea headerFooter = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.GetDocumentPageHeaderFooterSetting", "Argument1 = {0} : Argument2 = {1}", i_treePosition, i_area);
                CheckExceptionDisposed();

                if (i_treePosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_treePosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ae = new ArgumentException(message, "i_area");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                CDtTreePosition position = new CDtTreePosition(i_treePosition);

                // The area is null when the document-page flag is off or when no per-chapter range
                // covers the chapter.
                CDtHeaderFooterRangeData rangeData = this.getHeaderFooterRangeData(position.ChapterIndex, i_area, DtHeaderFooterPageType.Chapter);
                headerFooter = rangeData.HeaderFooterArea;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.GetDocumentPageHeaderFooterSetting");
            }

            return headerFooter;
        }

        /// <summary>
        /// 仕上がりページの描画領域毎のヘッダー、フッター設定を取得する
        /// </summary>
        /// <param name="i_layoutedPageIndex">仕上がりページインデックス</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <returns>描画領域毎のヘッダー、フッター設定</returns>
        internal CDtHeaderFooterArea GetLayoutedPageHeaderFooterSetting(int i_layoutedPageIndex, CDtHeaderFooterArea.DtArea i_area)
        {
            CDtHeaderFooterArea headerFooter = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager.GetLayoutedPageHeaderFooterSetting", "Argument1 = {0} : Argument2 = {1}", i_layoutedPageIndex, i_area);
                CheckExceptionDisposed();

                // Maps the flat index through the analyzer and leaves validation to the position
                // overload.
                CDtPrepressPosition position = m_analyzer.GetLayoutedPagePosition(i_layoutedPageIndex);
                headerFooter = this.GetLayoutedPageHeaderFooterSetting(position, i_area);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager.GetLayoutedPageHeaderFooterSetting");
            }

            return headerFooter;
        }

        /// <summary>
        /// ページの印刷上に反映する対象かを判定する
        /// </summary>
        /// <param name="i_treePosition">ツリー位置</param>
        /// <param name="i_area">描画領域</param>
        /// <param name="i_drawPosition">描画位置</param>
        /// <returns>ヘッダフッターの設定を印刷上に反映する対象かどうかの判定値</returns>
        internal bool IsApplyDocumentPageHeaderFooter(CDtTreePosition i_treePosition, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            // False is returned when no page data can be produced, so a page without an applicable
            // area counts as not decorated. Otherwise the result is true exactly when none of the
            // four suppress flags is set.
            bool isApplyResult = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_treePosition, i_area, i_drawPosition);
                CheckExceptionDisposed();

                if (i_treePosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_treePosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っています。DtArea: {0}", i_area);
                    ArgumentException ae = new ArgumentException(message, "i_area");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画位置の指定が間違っていています。DtPosition: {0}", i_drawPosition);
                    ArgumentException ae = new ArgumentException(message, "i_drawPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                CDtTreePosition copyPosition = new CDtTreePosition(i_treePosition);
                // This runs the same cached counting walk as the text methods, so asking whether a
                // page is decorated can fill the cache for every page from the walk's start up to
                // this one.
                CDtHeaderFooterPageData pageData = this.getDocumentPageCountInfomation(copyPosition, i_area, i_drawPosition);
                if (pageData != null)
                {
                    isApplyResult = isApplyHeaderFooterDecoration(pageData);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", isApplyResult);
            }

            return isApplyResult;
        }

        /// <summary>
        /// ページの印刷上に反映する対象かを判定する
        /// </summary>
        /// <param name="i_layoutedPageIndex">仕上がりページインデックス</param>
        /// <param name="i_area">描画領域</param>
        /// <param name="i_drawPosition">描画位置</param>
        /// <returns>ヘッダフッターの設定を印刷上に反映する対象かどうかの判定値</returns>
        internal bool IsApplyLayoutedPageHeaderFooter(int i_layoutedPageIndex, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            bool isApplyResult = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtHeaderFooterTextManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_layoutedPageIndex, i_area, i_drawPosition);
                CheckExceptionDisposed();

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ae = new ArgumentException(message, "i_area");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画位置の指定が間違っていています。DtPosition: {0}", i_drawPosition);
                    ArgumentException ae = new ArgumentException(message, "i_drawPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Here a null or invalid position from the analyzer is raised as
                // InvalidOperationException, not as an argument exception as in the position-based
                // methods.
                CDtPrepressPosition position = m_analyzer.GetLayoutedPagePosition(i_layoutedPageIndex);
                if (position == null)
                {
                    InvalidOperationException ioe = new InvalidOperationException("i_layoutedPageIndexからCDtPrepressPositionを取得できません");
                    CDtDefines.LOGGER.LogErrorException(ioe);
                    throw ioe;
                }

                if (position.IsInvalid)
                {
                    InvalidOperationException ioe = new InvalidOperationException("i_layoutedPageIndexから取得したCDtPrepressPositionが無効な位置情報です");
                    CDtDefines.LOGGER.LogErrorException(ioe);
                    throw ioe;
                }

                CDtHeaderFooterPageData pageData = this.getLayoutedPageCountInfomation(position, i_area, i_drawPosition);

                if (pageData != null)
                {
                    isApplyResult = isApplyHeaderFooterDecoration(pageData);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtHeaderFooterTextManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", isApplyResult);
            }

            return isApplyResult;
        }
        #endregion

        #region Dispose Method
        /// <summary>
        /// Dispose実装
        /// </summary>
        /// <param name="i_disposing">終了判定</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.Dispose", "Argument1 = {0}", i_disposing);
                // The m_disposed guard makes every Dispose call after the first do nothing. Only
                // the analyzer is disposed, and only when called with true, while the flag is set
                // in either case.
                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        if (m_analyzer != null)
                        {
                            m_analyzer.Dispose();
                        }
                    }

                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.Dispose");
            }
        }
        #endregion

        #region Protected Method
        /// <summary>
        /// 不正なパラメータをチェック
        /// </summary>
        protected void CheckExceptionDisposed()
        {
            // Logs the exception message at error level before throwing, so each use after Dispose
            // leaves a log entry.
            if (m_disposed)
            {
                ObjectDisposedException ode = new ObjectDisposedException("CDtHeaderFooterTextManager.CheckExceptionDisposed");
                CDtDefines.LOGGER.LogError("{0}", ode.Message);
                throw ode;
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// 文章ページのページ数情報を取得する
        /// </summary>
        /// <param name="i_treePosition">CtDas編集ドキュメント位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        /// <returns>ページ数情報</returns>
        private CDtHeaderFooterPageData getDocumentPageCountInfomation(CDtTreePosition i_treePosition, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            // Returns the cached counting data for one document-page slot, running the counting
            // walk first when needed. The cache is keyed by area, tree position and draw position.
            CDtHeaderFooterPageData pageData = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_treePosition, i_area, i_drawPosition);

                CDtHeaderFooterPageData cachePageData = m_cacheManager.GetDocumentPageCountInformation(i_area, i_treePosition, i_drawPosition);
                // The walk runs when the page has no cached data, and on every call once
                // IsCreatedStructure is true. Totals are therefore taken from a fresh walk over
                // the finished structure, not from whatever was cached earlier.
                if (cachePageData == null || (cachePageData != null && this.IsCreatedStructure))
                {
                    // The end of the walk starts as a copy of the requested page. Without a
                    // finished structure the walk stops at this page.
                    CDtTreePosition setPosition = new CDtTreePosition(i_treePosition.Clone());

                    if (this.IsCreatedStructure)
                    {
                        DtHeaderFooterSettingType type = getHeaderFooterSettingType(DtHeaderFooterPageType.Chapter, i_area);
                        // With document-wide settings the walk is extended to the last page of the
                        // last chapter. Example: chapters of 4, 5 and 2 pages give an end of
                        // chapter 2, page 1, so TotalPage ends up as the count for the whole
                        // document.
                        if (type == DtHeaderFooterSettingType.EntireDocument)
                        {
                            setPosition.ChapterIndex = m_document.GetChapterCount() - 1;
                            setPosition.PageIndex = m_document.GetPageCountInChapter(setPosition.ChapterIndex) - 1;
                        }
                        else if (type == DtHeaderFooterSettingType.EveryChapter)
                        {
                            // With per-chapter settings the end is the last page of the range's
                            // last chapter, clamped to the document. Example: with 3 chapters and
                            // a range ending at chapter 5, 3 is not greater than 5, so the end
                            // becomes chapter 2. With a range ending at chapter 1 it stays chapter
                            // 1, and its last page is used.
                            CDtHeaderFooterRangeData rangeData = m_cacheManager.GetRangeData(DtHeaderFooterPageType.Chapter, i_area, i_treePosition.ChapterIndex);
                            int chapterCount = m_document.GetChapterCount();
                            if (chapterCount > rangeData.Range.End)
                            {
                                setPosition.ChapterIndex = rangeData.Range.End;
                            }
                            else
                            {
                                setPosition.ChapterIndex = chapterCount - 1;
                            }

                            setPosition.PageIndex = m_document.GetPageCountInChapter(setPosition.ChapterIndex) - 1;
                        }
                    }

                    // The walk fills the cache up to setPosition, and the requested page is then
                    // read back from the cache. The result is still null if the walk skipped that
                    // page, for example because its range has no area.
                    this.cacheCountInformationOfDocumentPage(setPosition, i_area, i_drawPosition);
                    cachePageData = m_cacheManager.GetDocumentPageCountInformation(i_area, i_treePosition, i_drawPosition);
                }

                // TotalPageNumber is taken from the range of the chapter recorded in the returned
                // data, not from the walk's local counters, and only while IsCreatedStructure is
                // true.
                if (cachePageData != null && this.IsCreatedStructure)
                {
                    CDtHeaderFooterRangeData rangeData = m_cacheManager.GetRangeData(DtHeaderFooterPageType.Chapter, i_area, cachePageData.DocumentPagePosition.ChapterIndex);
                    cachePageData.TotalPageNumber = rangeData.TotalPage;
                }

                pageData = cachePageData;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", pageData);
            }

            return pageData;
        }

        /// <summary>
        /// 仕上がりページのページ数情報を取得する
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        /// <returns>ページ数情報</returns>
        private CDtHeaderFooterPageData getLayoutedPageCountInfomation(CDtPrepressPosition i_prepressPosition, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            CDtHeaderFooterPageData pageData = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.getLayoutedPageCountInfomation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_prepressPosition, i_area, i_drawPosition);

                // Same shape as the document-page lookup, but the cache is keyed by prepress
                // position and the Prepress settings apply.
                CDtHeaderFooterPageData cachePageData = m_cacheManager.GetLayoutedPageCountInformation(i_area, i_prepressPosition, i_drawPosition);
                if (cachePageData == null || (cachePageData != null && this.IsCreatedStructure))
                {
                    CDtPrepressPosition setPrepressPosition = i_prepressPosition.Clone();

                    if (this.IsCreatedStructure)
                    {
                        DtHeaderFooterSettingType type = getHeaderFooterSettingType(DtHeaderFooterPageType.Prepress, i_area);
                        if (type == DtHeaderFooterSettingType.EntireDocument)
                        {
                            // Entire-document settings: the prepresses are searched from the last
                            // one backward for one whose final page is layoutable, and only each
                            // prepress's final page is tested. Example: with three prepresses,
                            // where the last page of prepress 2 is not layoutable but the last
                            // page of prepress 1 is, the end becomes prepress 1 at its last page
                            // index.
                            int prepressIndex = 0;
                            int layoutedPageIndex = 0;

                            ////部数リストの後ろから前へ向かって1部ごとのページを検索
                            for (prepressIndex = m_prepressList.Count - 1; prepressIndex >= 0; prepressIndex--)
                            {
                                ////部のページ番号最後から前へ向かって、印刷レイアウトされたページを検索
                                layoutedPageIndex = m_prepressList[prepressIndex].LayoutedPageList.Count - 1;
                                if (m_prepressList[prepressIndex].LayoutedPageList[layoutedPageIndex].IsLayoutablePage)
                                {
                                    ////印刷レイアウトされたページの情報に部番号とページ番号を設定
                                    break;
                                }
                            }

                            setPrepressPosition.PrepressIndex = prepressIndex;
                            setPrepressPosition.LayoutedPageIndex = layoutedPageIndex;
                        }
                        else if (type == DtHeaderFooterSettingType.EveryChapter)
                        {
                            // Per-chapter settings: the range is found from the chapter of the
                            // requested page's last tree position.
                            CDtPrepress prepress = m_prepressList[i_prepressPosition.PrepressIndex];
                            CDtTreePosition treePosition = convertLastTreePosition(i_prepressPosition);
                            CDtHeaderFooterRangeData rangeData = getHeaderFooterRangeData(treePosition.ChapterIndex, i_area, DtHeaderFooterPageType.Prepress);
                            bool isFind = false;

                            // Pages are scanned in order. Each layoutable page whose chapter is at
                            // or before the range's last chapter moves the end to that page, and
                            // the first layoutable page in a later chapter stops the scan.
                            // Example: layoutable pages in chapters 0, 1, 2, 3 and 4 with a range
                            // of 2 to 3 leave the end at the last page of chapter 3. Pages that
                            // are not layoutable are ignored either way.
                            for (int i = 0; isFind == false && i < m_prepressList.Count; i++)
                            {
                                prepress = m_prepressList[i];
                                for (int j = 0; isFind == false && j < prepress.LayoutedPageList.Count; j++)
                                {
                                    CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[j];
                                    if (layoutedPage.IsLayoutablePage == true)
                                    {
                                        if (layoutedPage.ChapterIndex > rangeData.Range.End)
                                        {
                                            isFind = true;
                                        }
                                        else
                                        {
                                            setPrepressPosition.PrepressIndex = i;
                                            setPrepressPosition.LayoutedPageIndex = j;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Fills the cache up to setPrepressPosition and then reads the requested page
                    // back. Pages that are not layoutable, and pages whose range has no area, are
                    // never cached, so the result can be null.
                    this.cacheCountInformationOfLayoutedPage(setPrepressPosition, i_area, i_drawPosition);
                    cachePageData = m_cacheManager.GetLayoutedPageCountInformation(i_area, i_prepressPosition, i_drawPosition);
                }

                if (cachePageData != null && this.IsCreatedStructure)
                {
                    // The total comes from the Prepress range data of the chapter recorded in
                    // DocumentPagePosition. For laid-out pages that is the chapter of the first
                    // layout, or of the analyzer's first tree position when the page has no
                    // layouts.
                    CDtHeaderFooterRangeData rangeData = m_cacheManager.GetRangeData(DtHeaderFooterPageType.Prepress, i_area, cachePageData.DocumentPagePosition.ChapterIndex);
                    cachePageData.TotalPageNumber = rangeData.TotalPage;
                }

                pageData = cachePageData;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.getLayoutedPageCountInfomation", "Return = {0}", pageData);
            }

            return pageData;
        }

        /// <summary>
        /// 文章ページの編集ドキュメント位置を仕上がりページの位置に変換する
        /// </summary>
        /// <param name="i_treePosition">CtDas編集ドキュメント位置</param>
        /// <returns>仕上がりページの位置</returns>
        private CDtPrepressPosition convertPrepressPosition(CDtTreePosition i_treePosition)
        {
            CDtPrepressPosition position = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.convertPrepressPosition", "Argument1 = {0}", i_treePosition);

                if (i_treePosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_treePosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Delegates to the analyzer. getHeaderFooterRangeData uses it to find the laid-out
                // page that shows a chapter's first page.
                position = m_analyzer.GetLayoutedPagePosition(i_treePosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.convertPrepressPosition", "Return = {0}", position);
            }

            return position;
        }

        /// <summary>
        /// 印刷ドキュメント位置情報（章、ページ）を印刷ドキュメント位置情報（編集ドキュメント位置情報，部数設定的位置情報）に変換し編集ドキュメント位置情報を返す
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        /// <returns>編集ドキュメント的位置である章-ページインデックス</returns>
        private CDtTreePosition convertLastTreePosition(CDtPrepressPosition i_prepressPosition)
        {
            CDtTreePosition position = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.convertLastTreePosition", "Argument1 = {0}", i_prepressPosition);

                if (i_prepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_prepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Delegates to the analyzer's GetLastTreePosition. Its chapter is what the
                // laid-out settings lookup, the laid-out count setup and the EveryChapter end
                // search use to choose a range.
                position = m_analyzer.GetLastTreePosition(i_prepressPosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.convertLastTreePosition", "Return = {0}", position);
            }

            return position;
        }

        /// <summary>
        /// 印刷ドキュメント位置情報（章、ページ）を印刷ドキュメント位置情報（編集ドキュメント位置情報，部数設定的位置情報）に変換し編集ドキュメント位置情報を返す
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        /// <returns>編集ドキュメント的位置である章-ページインデックス</returns>
        private CDtTreePosition convertFirstTreePosition(CDtPrepressPosition i_prepressPosition)
        {
            CDtTreePosition position = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.convertFirstTreePosition", "Argument1 = {0}", i_prepressPosition);

                if (i_prepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_prepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Delegates to the analyzer's GetFirstTreePosition. The range scan and the
                // laid-out walk use it for pages that carry no layouts, where no tree position can
                // be read from the page itself.
                position = m_analyzer.GetFirstTreePosition(i_prepressPosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.convertFirstTreePosition", "Return = {0}", position);
            }

            return position;
        }

        /// <summary>
        /// ドキュメントのヘッダー、フッター設定を取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <returns>ドキュメントのヘッダー、フッター設定</returns>
        private CDtHeaderFooter getHeaderFooterSettings(DtHeaderFooterPageType i_pageType)
        {
            CDtHeaderFooter headerFooter = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.getHeaderFooterSettings", "Argument1 = {0}", i_pageType);

                DtAttribute attribute = default(DtAttribute);
                // Prepress selects the laid-out-page definition. Any other page type, including
                // Chapter, selects the document-page definition.
                if (i_pageType == DtHeaderFooterPageType.Prepress)
                {
                    attribute = DtAttribute.LayoutedPageHeaderFooter;
                }
                else
                {
                    attribute = DtAttribute.DocumentHeaderFooter;
                }

                // The as-cast turns both a missing value and a value of another type into null,
                // and either case is raised as InvalidOperationException naming the attribute.
                headerFooter = m_document.GetDocumentValue(attribute) as CDtHeaderFooter;
                if (headerFooter == null)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "ヘッダフッダ情報を取得できませんでした。 {0}", attribute);
                    InvalidOperationException ioe = new InvalidOperationException(message);
                    CDtDefines.LOGGER.LogErrorException(ioe);
                    throw ioe;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.getHeaderFooterSettings");
            }

            return headerFooter;
        }

        /// <summary>
        /// ドキュメントのヘッダー、フッター設定タイプを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <returns>ドキュメントのヘッダー、フッター設定タイプ</returns>
        private DtHeaderFooterSettingType getHeaderFooterSettingType(DtHeaderFooterPageType i_pageType, CDtHeaderFooterArea.DtArea i_area)
        {
            DtHeaderFooterSettingType settingType = DtHeaderFooterSettingType.None;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.getHeaderFooterSettingType", null);

                // The dictionary holds only the Chapter and Prepress entries added by the
                // constructor, so any other page type makes the indexer throw
                // KeyNotFoundException.
                CDtHeaderFooter headerFooter = m_headerFooterSettings[i_pageType];

                // Any other area yields None. None is not EveryChapter, so the range lookup
                // treats it as document-wide, while the count lookups leave the walk ending at the
                // requested page.
                if (i_area == CDtHeaderFooterArea.DtArea.Header)
                {
                    settingType = headerFooter.HeaderSettingType;
                }
                else if (i_area == CDtHeaderFooterArea.DtArea.Footer)
                {
                    settingType = headerFooter.FooterSettingType;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.getHeaderFooterSettingType");
            }

            return settingType;
        }

        /// <summary>
        /// ドキュメント単位のヘッダー、フッター設定フラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <returns>章単位のヘッダー、フッター設定フラグ</returns>
        private bool isUseHeaderFooterOfDocument(DtHeaderFooterPageType i_pageType)
        {
            bool isUse = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.isUseHeaderFooterOfDocument", "Argument1 = {0}", i_pageType);

                DtAttribute attribute = default(DtAttribute);
                if (i_pageType == DtHeaderFooterPageType.Prepress)
                {
                    attribute = DtAttribute.UseLayoutedHeaderFooter;
                }
                else
                {
                    attribute = DtAttribute.UseDocumentHeaderFooter;
                }

                // A missing value means off. A present value goes through Convert.ToBoolean with
                // the invariant culture, so a bool, a number (non-zero is true) or the strings
                // True and False are accepted. When this returns false, getHeaderFooterRangeData
                // records DocumentOff with no area, which blanks every slot of that page type.
                object useValue = m_document.GetDocumentValue(attribute);
                if (useValue != null)
                {
                    isUse = Convert.ToBoolean(useValue, CultureInfo.InvariantCulture);
                }
                else
                {
                    isUse = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.isUseHeaderFooterOfDocument", "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// 章単位のヘッダー、フッター設定フラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_headerOrFooter">ヘッダー、フッター判定</param>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章単位のヘッダー、フッター設定フラグ</returns>
        private bool isUseHeaderFooterOfChapter(DtHeaderFooterPageType i_pageType, DtHeaderFooter i_headerOrFooter, int i_chapterIndex)
        {
            bool isUse = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.isUseHeaderFooterOfChapter", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageType, i_headerOrFooter, i_chapterIndex);

                int count = m_document.GetChapterCount();
                // Only an index at or above the chapter count is rejected, with
                // ArgumentOutOfRangeException. The index is passed to the document unchanged
                // otherwise.
                if (count > i_chapterIndex)
                {
                    DtAttribute attribute = default(DtAttribute);
                    if (i_pageType == DtHeaderFooterPageType.Prepress)
                    {
                        if (i_headerOrFooter == DtHeaderFooter.Header)
                        {
                            attribute = DtAttribute.IsHeaderLayoutedPage;
                        }
                        else
                        {
                            attribute = DtAttribute.IsFooterLayoutedPage;
                        }
                    }
                    else
                    {
                        if (i_headerOrFooter == DtHeaderFooter.Header)
                        {
                            attribute = DtAttribute.IsHeaderDocumentPage;
                        }
                        else
                        {
                            attribute = DtAttribute.IsFooterDocumentPage;
                        }
                    }

                    // The attribute depends on the page type and on header versus footer: Prepress
                    // uses the laid-out-page attributes, and any other page type uses the
                    // document-page ones.
                    object useValue = m_document.GetChapterValue(i_chapterIndex, attribute);
                    if (useValue != null)
                    {
                        isUse = Convert.ToBoolean(useValue, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // An unset chapter value defaults to true, so headers and footers are
                        // drawn unless they are switched off at page or chapter level.
                        isUse = true;
                    }
                }
                else
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "パラメータが不正 {0}", i_chapterIndex);
                    ArgumentOutOfRangeException ae = new ArgumentOutOfRangeException("i_chapterIndex", message);
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.isUseHeaderFooterOfChapter", "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// ページ単位のヘッダー、フッター設定フラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_headerOrFooter">ヘッダー、フッター判定</param>
        /// <param name="i_layoutedPage">印刷レイアウトページ</param>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>章単位のヘッダー、フッター設定フラグ</returns>
        private bool isUseHeaderFooter(DtHeaderFooterPageType i_pageType, DtHeaderFooter i_headerOrFooter, CDtLayoutedPage i_layoutedPage, int i_chapterIndex, int i_pageIndex)
        {
            string funcName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            bool isUse = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_pageType, i_headerOrFooter, i_layoutedPage, i_chapterIndex, i_pageIndex);

                // Document pages defer to the per-page check. For a laid-out page, every layout's
                // source page is checked and the first false ends the loop, so one switched-off
                // source page switches off the whole laid-out page. With no layouts, or with a
                // page type other than these two, the result stays false.
                if (i_pageType == DtHeaderFooterPageType.Chapter)
                {
                    isUse = this.isUseHeaderFooter(i_pageType, i_headerOrFooter, i_chapterIndex, i_pageIndex);
                }
                else if (i_pageType == DtHeaderFooterPageType.Prepress)
                {
                    foreach (CDtLayout layout in i_layoutedPage.LayoutList)
                    {
                        isUse = this.isUseHeaderFooter(i_pageType, i_headerOrFooter, layout.TreePosition.ChapterIndex, layout.TreePosition.PageIndex);

                        if (isUse == false)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName, "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// ページ単位のヘッダー、フッター設定フラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_headerOrFooter">ヘッダー、フッター判定</param>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>章単位のヘッダー、フッター設定フラグ</returns>
        private bool isUseHeaderFooter(DtHeaderFooterPageType i_pageType, DtHeaderFooter i_headerOrFooter, int i_chapterIndex, int i_pageIndex)
        {
            string funcName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            bool isUse = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageType, i_headerOrFooter, i_chapterIndex, i_pageIndex);

                DtAttribute attribute = default(DtAttribute);
                if (i_pageType == DtHeaderFooterPageType.Prepress)
                {
                    if (i_headerOrFooter == DtHeaderFooter.Header)
                    {
                        attribute = DtAttribute.IsHeaderLayoutedPage;
                    }
                    else
                    {
                        attribute = DtAttribute.IsFooterLayoutedPage;
                    }
                }
                else
                {
                    if (i_headerOrFooter == DtHeaderFooter.Header)
                    {
                        attribute = DtAttribute.IsHeaderDocumentPage;
                    }
                    else
                    {
                        attribute = DtAttribute.IsFooterDocumentPage;
                    }
                }

                object useValue = null;
                // The page-level value is read only for an index inside the chapter's page range.
                // Otherwise, or when the page has no value, the chapter-level flag decides.
                // Example: in a chapter of 3 pages, page index 3 falls back to the chapter value.
                if (0 <= i_pageIndex && i_pageIndex < m_document.GetPageCountInChapter(i_chapterIndex))
                {
                    useValue = m_document.GetPageValue(new CDtTreePosition(i_chapterIndex, i_pageIndex), attribute);
                }

                if (useValue != null)
                {
                    isUse = Convert.ToBoolean(useValue, CultureInfo.InvariantCulture);
                }
                else
                {
                    isUse = this.isUseHeaderFooterOfChapter(i_pageType, i_headerOrFooter, i_chapterIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName, "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// 章単位のヘッダー、フッターページをカウントするフラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_headerOrFooter">ヘッダー、フッター判定</param>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章単位のヘッダー、フッターページカウント設定フラグ</returns>
        private bool isHeaderFooterPageCountOfChapter(DtHeaderFooterPageType i_pageType, DtHeaderFooter i_headerOrFooter, int i_chapterIndex)
        {
            string funcName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            // Starts true: pages are counted unless a stored flag says otherwise.
            bool isUse = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageType, i_headerOrFooter, i_chapterIndex);

                // Same bound as the use-flag helper: an index at or above the chapter count throws
                // ArgumentOutOfRangeException.
                int count = m_document.GetChapterCount();
                if (count > i_chapterIndex)
                {
                    DtAttribute attribute = default(DtAttribute);

                    if (i_pageType == DtHeaderFooterPageType.Chapter)
                    {
                        if (i_headerOrFooter == DtHeaderFooter.Header)
                        {
                            attribute = DtAttribute.IsHeaderDocumentPageCount;
                        }
                        else
                        {
                            attribute = DtAttribute.IsFooterDocumentPageCount;
                        }
                    }
                    else
                    {
                        if (i_headerOrFooter == DtHeaderFooter.Header)
                        {
                            attribute = DtAttribute.IsHeaderLayoutedPageCount;
                        }
                        else
                        {
                            attribute = DtAttribute.IsFooterLayoutedPageCount;
                        }
                    }

                    object useValue = m_document.GetChapterValue(i_chapterIndex, attribute);
                    if (useValue != null)
                    {
                        // Unlike the use flags, count flags are unboxed with a direct cast, so a
                        // stored value that is not a bool throws InvalidCastException.
                        isUse = (bool)useValue;
                    }
                    else
                    {
                        isUse = true;
                    }
                }
                else
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "パラメータが不正 {0}", i_chapterIndex);
                    ArgumentOutOfRangeException ae = new ArgumentOutOfRangeException("i_chapterIndex", message);
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName, "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// ページ単位のヘッダー、フッターページをカウントするフラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_headerOrFooter">ヘッダー、フッター判定</param>
        /// <param name="i_layoutedPage">印刷レイアウトページ</param>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>章単位のヘッダー、フッターページカウント設定フラグ</returns>
        private bool isHeaderFooterPageCount(DtHeaderFooterPageType i_pageType, DtHeaderFooter i_headerOrFooter, CDtLayoutedPage i_layoutedPage, int i_chapterIndex, int i_pageIndex)
        {
            string funcName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            bool isUse = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_pageType, i_headerOrFooter, i_layoutedPage, i_chapterIndex, i_pageIndex);

                if (i_pageType == DtHeaderFooterPageType.Chapter)
                {
                    isUse = isHeaderFooterPageCount(i_pageType, i_headerOrFooter, i_chapterIndex, i_pageIndex);
                }
                else if (i_pageType == DtHeaderFooterPageType.Prepress)
                {
                    // For a laid-out page, every layout's source page must be counted, and the
                    // first false stops the loop. A laid-out page with no layouts falls back to
                    // the chapter-level flag for i_chapterIndex, which throws for an index at or
                    // above the chapter count.
                    int count = i_layoutedPage.LayoutList.Count;
                    if (count > 0)
                    {
                        foreach (CDtLayout layout in i_layoutedPage.LayoutList)
                        {
                            isUse = isHeaderFooterPageCount(i_pageType, i_headerOrFooter, layout.TreePosition.ChapterIndex, layout.TreePosition.PageIndex);
                            if (isUse == false)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        isUse = isHeaderFooterPageCountOfChapter(i_pageType, i_headerOrFooter, i_chapterIndex);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName, "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// ページ単位のヘッダー、フッターページをカウントするフラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_headerOrFooter">ヘッダー、フッター判定</param>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>章単位のヘッダー、フッターページカウント設定フラグ</returns>
        private bool isHeaderFooterPageCount(DtHeaderFooterPageType i_pageType, DtHeaderFooter i_headerOrFooter, int i_chapterIndex, int i_pageIndex)
        {
            string funcName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            bool isUse = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageType, i_headerOrFooter, i_chapterIndex, i_pageIndex);

                // The branch order here starts from Chapter, where the use-flag helpers start from
                // Prepress. So for a page type other than these two, the count helpers pick the
                // laid-out attributes while the use helpers pick the document-page ones.
                DtAttribute attribute = default(DtAttribute);
                if (i_pageType == DtHeaderFooterPageType.Chapter)
                {
                    if (i_headerOrFooter == DtHeaderFooter.Header)
                    {
                        attribute = DtAttribute.IsHeaderDocumentPageCount;
                    }
                    else
                    {
                        attribute = DtAttribute.IsFooterDocumentPageCount;
                    }
                }
                else
                {
                    if (i_headerOrFooter == DtHeaderFooter.Header)
                    {
                        attribute = DtAttribute.IsHeaderLayoutedPageCount;
                    }
                    else
                    {
                        attribute = DtAttribute.IsFooterLayoutedPageCount;
                    }
                }

                object useValue = null;
                // The page value is used first, for an index inside the chapter. Otherwise the
                // chapter-level count flag applies, which defaults to true.
                if (0 <= i_pageIndex && i_pageIndex < m_document.GetPageCountInChapter(i_chapterIndex))
                {
                    useValue = m_document.GetPageValue(new CDtTreePosition(i_chapterIndex, i_pageIndex), attribute);
                }

                if (useValue != null)
                {
                    isUse = (bool)useValue;
                }
                else
                {
                    isUse = this.isHeaderFooterPageCountOfChapter(i_pageType, i_headerOrFooter, i_chapterIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName, "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// ページ単位のヘッダー、フッターページをカウントするフラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_headerOrFooter">ヘッダー、フッター判定</param>
        /// <param name="i_layoutedPage">印刷レイアウトページ</param>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>章単位のヘッダー、フッターページカウント設定フラグ</returns>
        private bool isHeaderFooterChapterPageCount(DtHeaderFooterPageType i_pageType, DtHeaderFooter i_headerOrFooter, CDtLayoutedPage i_layoutedPage, int i_chapterIndex, int i_pageIndex)
        {
            string funcName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            bool isUse = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_pageType, i_headerOrFooter, i_layoutedPage, i_chapterIndex, i_pageIndex);

                if (i_pageType == DtHeaderFooterPageType.Chapter)
                {
                    isUse = isHeaderFooterChapterPageCount(i_pageType, i_headerOrFooter, i_chapterIndex, i_pageIndex);
                }
                else if (i_pageType == DtHeaderFooterPageType.Prepress)
                {
                    // Same all-must-agree rule as the other per-layout checks. A laid-out page
                    // with no layouts keeps the initial true, with no chapter-level fallback.
                    foreach (CDtLayout layout in i_layoutedPage.LayoutList)
                    {
                        isUse = isHeaderFooterChapterPageCount(i_pageType, i_headerOrFooter, layout.TreePosition.ChapterIndex, layout.TreePosition.PageIndex);
                        if (isUse == false)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName, "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// ページ単位のヘッダー、フッターページをカウントするフラグを取得する
        /// </summary>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_headerOrFooter">ヘッダー、フッター判定</param>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>章単位のヘッダー、フッターページカウント設定フラグ</returns>
        private bool isHeaderFooterChapterPageCount(DtHeaderFooterPageType i_pageType, DtHeaderFooter i_headerOrFooter, int i_chapterIndex, int i_pageIndex)
        {
            string funcName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            bool isUse = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageType, i_headerOrFooter, i_chapterIndex, i_pageIndex);

                DtAttribute attribute = default(DtAttribute);
                if (i_pageType == DtHeaderFooterPageType.Chapter)
                {
                    if (i_headerOrFooter == DtHeaderFooter.Header)
                    {
                        attribute = DtAttribute.IsHeaderDocumentPageChapterPageCount;
                    }
                    else
                    {
                        attribute = DtAttribute.IsFooterDocumentPageChapterPageCount;
                    }
                }
                else
                {
                    if (i_headerOrFooter == DtHeaderFooter.Header)
                    {
                        attribute = DtAttribute.IsHeaderLayoutedPageChapterPageCount;
                    }
                    else
                    {
                        attribute = DtAttribute.IsFooterLayoutedPageChapterPageCount;
                    }
                }

                object useValue = null;
                if (0 <= i_pageIndex && i_pageIndex < m_document.GetPageCountInChapter(i_chapterIndex))
                {
                    // In-chapter counting has two levels, the page value and then the chapter
                    // value. The result is true when neither is set.
                    useValue = m_document.GetPageValue(new CDtTreePosition(i_chapterIndex, i_pageIndex), attribute);
                }

                if (useValue != null)
                {
                    isUse = (bool)useValue;
                }
                else
                {
                    // Falls back to the chapter value directly rather than through the helper used
                    // by the page-count check, so an index at or above the chapter count keeps
                    // true instead of throwing.
                    int count = m_document.GetChapterCount();
                    if (count > i_chapterIndex)
                    {
                        useValue = m_document.GetChapterValue(i_chapterIndex, attribute);
                        if (useValue != null)
                        {
                            isUse = (bool)useValue;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName, "Return = {0}", isUse);
            }

            return isUse;
        }

        /// <summary>
        /// 指定章の指定領域の利用範囲、仕上がりページ範囲情報を取得する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <returns>利用範囲情報</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "取得結果を利用しない呼び出し値に暗黙に割り当てた場合は、すべて null 値が返される")]
        private CDtHeaderFooterRangeData getHeaderFooterRangeData(int i_chapterIndex, CDtHeaderFooterArea.DtArea i_area, DtHeaderFooterPageType i_pageType)
        {
            // Central lookup behind every settings and counting path. For a page type, area and
            // chapter it yields the governing area and its chapter range. It also yields a
            // condition (DocumentOn, InChapterRange, OutChaperRange or DocumentOff), the first
            // document page and first laid-out page of the range, and a TotalPage field that the
            // counting walks update.
            CDtHeaderFooterRangeData data = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.getHeaderFooterRangeData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterIndex, i_area, i_pageType);

                int count = m_document.GetChapterCount();
                // Indexes at or above the chapter count are rejected before the cache is
                // consulted.
                if (count <= i_chapterIndex)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "パラメータが不正 {0}", i_chapterIndex);
                    ArgumentOutOfRangeException ae = new ArgumentOutOfRangeException("i_chapterIndex", message);
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // A cached entry skips the rebuild below, but its first-page positions are still
                // filled in further down if either is missing.
                CDtHeaderFooterRangeData rangeData = m_cacheManager.GetRangeData(i_pageType, i_area, i_chapterIndex);
                if (rangeData == null)
                {
                    rangeData = new CDtHeaderFooterRangeData();

                    // With the document-level flag off, the range records DocumentOff and a null
                    // area, whatever the setting type.
                    if (this.isUseHeaderFooterOfDocument(i_pageType) == true)
                    {
                        CDtHeaderFooter headerFooter = this.m_headerFooterSettings[i_pageType];
                        DtHeaderFooterSettingType type = getHeaderFooterSettingType(i_pageType, i_area);
                        // Per-chapter settings search the configured ranges for one that contains
                        // the chapter, inclusive at both ends.
                        if (type == DtHeaderFooterSettingType.EveryChapter)
                        {
                            SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> setting = null;

                            if (i_area == CDtHeaderFooterArea.DtArea.Footer)
                            {
                                setting = headerFooter.EveryChapterFooters;
                            }
                            else if (i_area == CDtHeaderFooterArea.DtArea.Header)
                            {
                                setting = headerFooter.EveryChapterHeaders;
                            }

                            // The settings are a SortedDictionary, so enumeration follows key
                            // order and First takes the earliest matching range in that order when
                            // ranges overlap. Example: with ranges 0–2 and 3–5, chapter 4 gives
                            // range 3–5 and InChapterRange.
                            var matchingRanges = from p in setting
                                    where p.Key.Start <= i_chapterIndex && i_chapterIndex <= p.Key.End
                                    select p;

                            if (matchingRanges.Count() > 0)
                            {
                                var firstMatchingRange = matchingRanges.First();
                                rangeData.Range = firstMatchingRange.Key;
                                rangeData.HeaderFooterArea = firstMatchingRange.Value;
                                rangeData.Conditions = DtPositionDataConditions.InChapterRange;
                            }
                            else
                            {
                                // No configured range covers the chapter, so a one-chapter range
                                // is recorded with no area and pages of this chapter print nothing
                                // for this area. Example: chapter 6 with ranges 0–2 and 3–5 gives
                                // range 6–6 and OutChaperRange.
                                rangeData.Range = new CDtHeaderFooterRange(i_chapterIndex, i_chapterIndex);
                                rangeData.HeaderFooterArea = null;
                                rangeData.Conditions = DtPositionDataConditions.OutChaperRange;
                            }
                        }
                        else
                        {
                            // Any setting type other than EveryChapter, including None, is treated
                            // as document-wide: no range, the entire-document area for the
                            // requested area kind, and DocumentOn.
                            rangeData.Range = null;

                            if (i_area == CDtHeaderFooterArea.DtArea.Footer)
                            {
                                rangeData.HeaderFooterArea = headerFooter.EntireDocumentFooter;
                            }
                            else if (i_area == CDtHeaderFooterArea.DtArea.Header)
                            {
                                rangeData.HeaderFooterArea = headerFooter.EntireDocumentHeader;
                            }

                            rangeData.Conditions = DtPositionDataConditions.DocumentOn;
                        }
                    }
                    else
                    {
                        rangeData.Range = null;
                        rangeData.HeaderFooterArea = null;
                        rangeData.Conditions = DtPositionDataConditions.DocumentOff;
                    }

                    // Before the data is cached, the prepresses are scanned from the last one
                    // backward. The final laid-out page of each gives a tree position: that of its
                    // last layout, or the analyzer's first tree position when it has none. The
                    // first position with a chapter index of 0 or more supplies the chapter passed
                    // to CacheRangeData. If no prepress yields one, nothing is cached here.
                    for (int i = m_prepressList.Count - 1; i >= 0; i--)
                    {
                        var prepress = m_prepressList[i];
                        var layoutedPageIndex = prepress.LayoutedPageList.Count - 1;
                        var layoutedPage = prepress.LayoutedPageList[layoutedPageIndex];
                        CDtTreePosition position = null;

                        var layoutCount = layoutedPage.LayoutList.Count;
                        if (layoutCount > 0)
                        {
                            position = layoutedPage.LayoutList[layoutCount - 1].TreePosition;
                        }
                        else
                        {
                            var prepressPosition = new CDtPrepressPosition(i, layoutedPageIndex);
                            position = this.convertFirstTreePosition(prepressPosition);
                        }

                        if (position.ChapterIndex >= 0)
                        {
                            m_cacheManager.CacheRangeData(i_pageType, i_area, rangeData, position.ChapterIndex);
                            break;
                        }
                    }
                }

                // First-page positions are computed once per range data object, whether it was
                // just built or came from the cache.
                if (rangeData.FirstDocumentPagePosition == null || rangeData.FirstLayoutedPagePosition == null)
                {
                    var position = new CDtTreePosition();
                    var layoutedPosition = new CDtPrepressPosition();
                    int startChapter = 0;
                    int endChapter = 0;
                    // DocumentOn scans every chapter and InChapterRange scans its range.
                    // OutChaperRange and DocumentOff leave both bounds at 0, so only chapter 0 is
                    // tried.
                    if (rangeData.Conditions == DtPositionDataConditions.DocumentOn)
                    {
                        startChapter = 0;
                        endChapter = m_document.GetChapterCount() - 1;
                    }
                    else if (rangeData.Conditions == DtPositionDataConditions.InChapterRange)
                    {
                        startChapter = rangeData.Range.Start;
                        endChapter = rangeData.Range.End;
                    }

                    // Chapters are tried in order, with an empty chapter tried at an invalid page
                    // index. The first chapter whose position maps to a layoutable laid-out page
                    // ends the loop. Example: with range 2–4, an empty chapter 2 and a layoutable
                    // first page in chapter 3, the first positions become chapter 3, page 0 and
                    // that page's prepress position. If nothing matches, the last chapter tried is
                    // kept.
                    for (int i = startChapter; i <= endChapter; i++)
                    {
                        position.ChapterIndex = i;

                        int gain = m_document.GetPageCountInChapter(i);
                        if (gain > 0)
                        {
                            position.PageIndex = 0;
                        }
                        else
                        {
                            position.PageIndex = CDtCompositionPlace.INVALID_INDEX;
                        }

                        layoutedPosition = this.convertPrepressPosition(position);
                        CDtLayoutedPage layoutedPage = m_analyzer.GetLayoutedPage(layoutedPosition);

                        if (layoutedPage != null && layoutedPage.IsLayoutablePage == true)
                        {
                            break;
                        }
                    }

                    // The same position object was updated on each pass of the loop, so the stored
                    // value reflects the chapter where the loop stopped.
                    rangeData.FirstDocumentPagePosition = position;
                    rangeData.FirstLayoutedPagePosition = layoutedPosition;
                }

                data = rangeData;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.getHeaderFooterRangeData");
            }

            return data;
        }

        /// <summary>
        /// 印刷ドキュメントのページ可変文字別ページ数情報を算出し、キャッシュする
        /// </summary>
        /// <param name="i_treePosition">CtDas編集ドキュメント位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        private void cacheCountInformationOfDocumentPage(CDtTreePosition i_treePosition, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.cacheCountInformationOfDocumentPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_treePosition, i_area, i_drawPosition);

                if (i_treePosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_treePosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // The walk is bounded by the range of the target chapter. A document-wide range
                // has a null Range, which lets getPreviousTreePosition step back across every
                // chapter.
                CDtHeaderFooterRangeData top = this.getHeaderFooterRangeData(i_treePosition.ChapterIndex, i_area, DtHeaderFooterPageType.Chapter);

                // Steps back one page, crossing into earlier non-empty chapters that lie within
                // the range. An invalid result means the target is the first page of its range or
                // of the document.
                CDtTreePosition cachePosition = this.getPreviousTreePosition(i_treePosition, top.Range);
                CDtHeaderFooterPageData cachPageData = null;
                if (cachePosition.IsInvalid == false)
                {
                    cachPageData = this.m_cacheManager.GetDocumentPageCountInformation(i_area, cachePosition, i_drawPosition);
                }

                CDtTreePosition setPosition = null;
                CDtTreePosition cachSetPosition = new CDtTreePosition(i_treePosition);

                // Without cached data for the previous page, counting restarts from the range's
                // first document page with counters seeded at 1. The walk resets them to 0 when it
                // reaches that first page, then increments them.
                if (cachPageData == null)
                {
                    cachPageData = new CDtHeaderFooterPageData();
                    cachPageData.ChapterNumber = 1;
                    cachPageData.DocumentPagePosition = new CDtTreePosition(top.FirstDocumentPagePosition.ChapterIndex);
                    cachPageData.LayoutedPagePosition = null;
                    cachPageData.PageNumber = 1;
                    cachPageData.PageNumberInChapter = 1;
                    cachPageData.ApplyTextFlag = DtApplyTextFlag.None;
                    cachPageData.CountNumberFlag = DtCountNumberFlag.None;
                    setPosition = new CDtTreePosition(top.FirstDocumentPagePosition.Clone());
                }
                else
                {
                    // With cached data for the previous page, the walk runs from the target to the
                    // target, and the previous page's counters carry the running totals into it.
                    setPosition = new CDtTreePosition(i_treePosition.Clone());
                }

                // The six-argument overload performs the walk, always with the Chapter page type
                // from here.
                this.cacheCountInformationOfDocumentPage(setPosition, cachSetPosition, DtHeaderFooterPageType.Chapter, i_area, i_drawPosition, cachPageData);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.cacheCountInformationOfDocumentPage");
            }
        }

        /// <summary>
        /// 印刷ドキュメントのページ可変文字別ページ数情報を算出し、キャッシュする
        /// </summary>
        /// <param name="i_fromTreePosition">開始CtDas編集ドキュメント位置</param>
        /// <param name="i_toTreePosition">終了CtDas編集ドキュメント位置</param>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        /// <param name="i_headerFooterPageData">ページ情報</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "前行、pageDataは常にnull以外なので")]
        private void cacheCountInformationOfDocumentPage(CDtTreePosition i_fromTreePosition, CDtTreePosition i_toTreePosition, DtHeaderFooterPageType i_pageType, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition, CDtHeaderFooterPageData i_headerFooterPageData)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.cacheCountInformationOfDocumentPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_fromTreePosition, i_toTreePosition, i_pageType, i_area, i_drawPosition, i_headerFooterPageData);

                // Both ends must be valid positions, and the seed data must be non-null because
                // its counters start the running totals.
                if (i_fromTreePosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_fromTreePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_fromTreePosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_fromTreePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_toTreePosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_toTreePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_toTreePosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_toTreePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_headerFooterPageData == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_headerFooterPageData");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // A clone of the seed is used, so the caller's data object is not changed. Its
                // counters start the running totals.
                CDtHeaderFooterPageData data = i_headerFooterPageData.Clone();
                // Footer maps to Footer and any other area to Header. This selects which per-page
                // and per-chapter attributes are read.
                DtHeaderFooter type = DtHeaderFooter.Header;
                if (i_area == CDtHeaderFooterArea.DtArea.Footer)
                {
                    type = DtHeaderFooter.Footer;
                }

                int pageNumber = data.PageNumber;
                int physicalPageNumber = data.PhysicalPageNumber;
                int pageNumberInChapter = data.PageNumberInChapter;
                int beginOfChapterCount = 0;
                CDtTreePosition treePosition = new CDtTreePosition();
                CDtPrepressPosition prepressPosition = new CDtPrepressPosition();

                int chapterStart = i_fromTreePosition.ChapterIndex;
                int chapterEnd = i_toTreePosition.ChapterIndex;
                // preChapter holds the chapter of the last counted page, so the in-chapter counter
                // restarts at each new chapter.
                int preChapter = CDtCompositionPlace.INVALID_INDEX;

                // If the seed has a valid page index, its chapter counts as already started, so
                // the first computed page of that chapter continues the in-chapter number instead
                // of restarting it.
                if (data.DocumentPagePosition.PageIndex != CDtCompositionPlace.INVALID_INDEX)
                {
                    preChapter = data.DocumentPagePosition.ChapterIndex;
                }

                for (int i_chapter = chapterStart; i_chapter <= chapterEnd; i_chapter++)
                {
                    // The from position's page index is used until the first page is computed or a
                    // negative start is met. After that, every chapter starts at page 0.
                    int startPage = beginOfChapterCount == 0 ? i_fromTreePosition.PageIndex : 0;
                    int endPage = m_document.GetPageCountInChapter(i_chapter) - 1;

                    // A negative start page index skips that chapter's pages, zeroes all three
                    // counters and makes it the previous chapter.
                    if (startPage < 0)
                    {
                        beginOfChapterCount++;
                        preChapter = i_chapter;
                        pageNumber = 0;
                        physicalPageNumber = 0;
                        pageNumberInChapter = 0;
                    }
                    else
                    {
                        for (int i_page = startPage; i_page <= endPage; i_page++)
                        {
                            treePosition = new CDtTreePosition(i_chapter, i_page);
                            // A page after the end position stops this chapter, and the check
                            // after the inner loop then ends the whole walk.
                            if (treePosition.CompareTo(i_toTreePosition) > 0)
                            {
                                break;
                            }

                            CDtHeaderFooterPageData cachePageData = this.m_cacheManager.GetDocumentPageCountInformation(i_area, treePosition, i_drawPosition);

                            // A page that is already cached is not recomputed. Its counters carry
                            // the totals forward to the next page.
                            if (cachePageData != null)
                            {
                                pageNumber = cachePageData.PageNumber;
                                physicalPageNumber = cachePageData.PhysicalPageNumber;
                                pageNumberInChapter = cachePageData.PageNumberInChapter;
                            }
                            else
                            {
                                CDtHeaderFooterRangeData rangeData = getHeaderFooterRangeData(i_chapter, i_area, i_pageType);

                                // Pages whose range has no area are skipped entirely: nothing is
                                // counted or cached for them, and the counters pass through
                                // unchanged.
                                if (rangeData.HeaderFooterArea == null)
                                {
                                    continue;
                                }

                                // Counting restarts at the range's first document page, so
                                // numbering runs per range for per-chapter settings and over the
                                // whole document otherwise.
                                if (rangeData.FirstDocumentPagePosition.Equals(treePosition))
                                {
                                    pageNumber = 0;
                                    physicalPageNumber = 0;
                                    pageNumberInChapter = 0;
                                }

                                int rangeStart = 0;

                                if (rangeData.Range != null)
                                {
                                    rangeStart = rangeData.Range.Start;
                                }

                                // physicalChapterNumber is 0-based within the range. Example: a
                                // range starting at chapter 2 and a page in chapter 4 give 2. A
                                // document-wide range uses a start of 0.
                                int physicalChapterNumber = i_chapter - rangeStart;

                                // A change of chapter restarts the in-chapter count.
                                if (i_chapter != preChapter)
                                {
                                    pageNumberInChapter = 0;
                                }

                                CDtHeaderFooterPosition headerFooterPosition = null;
                                if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                                {
                                    headerFooterPosition = rangeData.HeaderFooterArea.Left;
                                }
                                else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                                {
                                    headerFooterPosition = rangeData.HeaderFooterArea.Center;
                                }
                                else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                                {
                                    headerFooterPosition = rangeData.HeaderFooterArea.Right;
                                }

                                DtCountNumberFlag countFlag = DtCountNumberFlag.None;
                                // Pages before the configured starting chapter or starting page
                                // are flagged; both settings are 1-based, hence the + 1 against
                                // the physical counters. These flags blank or stop numbers, not
                                // the page text itself.
                                if (headerFooterPosition.NumberSettings.IsSpecifyStartingChapter == true && headerFooterPosition.NumberSettings.StartingChapter > physicalChapterNumber + 1)
                                {
                                    countFlag |= DtCountNumberFlag.NonCountedOfOutStartChapterNumber;
                                }

                                // Example: StartingPage 3 flags the first two physical pages of
                                // the range, because physicalPageNumber is still 0 and then 1 when
                                // this check runs.
                                if (headerFooterPosition.NumberSettings.IsSpecifyStartingPage == true && headerFooterPosition.NumberSettings.StartingPage > physicalPageNumber + 1)
                                {
                                    countFlag |= DtCountNumberFlag.NonCountedOfOutStartPageNumber;
                                }

                                // Per-page and per-chapter attributes can exclude the page from
                                // the overall count, from the in-chapter count, or from both.
                                if (this.isHeaderFooterPageCount(i_pageType, type, i_chapter, treePosition.PageIndex) == false)
                                {
                                    countFlag |= DtCountNumberFlag.NonCountedOfPage;
                                }

                                if (this.isHeaderFooterChapterPageCount(i_pageType, type, i_chapter, treePosition.PageIndex) == false)
                                {
                                    countFlag |= DtCountNumberFlag.NonChapterPageCountedOfPage;
                                }

                                int chapterNumber = 0;

                                int startingChapter = 1;
                                if (headerFooterPosition.NumberSettings.IsSpecifyStartingChapter == true)
                                {
                                    startingChapter = headerFooterPosition.NumberSettings.StartingChapter;
                                }

                                int startingChapterNumber = 1;
                                if (headerFooterPosition.NumberSettings.IsSpecifyStartingChapterNumber == true)
                                {
                                    startingChapterNumber = headerFooterPosition.NumberSettings.StartingChapterNumber;
                                }

                                // Example: a range starting at chapter 2, a page in chapter 4
                                // (physical 2), StartingChapter 2 and StartingChapterNumber 10
                                // give 2 + 1 - 2 + 10 = 11. With neither setting, the number is
                                // physicalChapterNumber + 1.
                                chapterNumber = physicalChapterNumber + 1 - startingChapter + startingChapterNumber;

                                // A starting page number is applied while the counter is still 0,
                                // that is, before the first counted page of the range. Subtracting
                                // 1 lets the increment below land on it. Example: StartingPage 3
                                // with StartingPageNumber 5 sets the counter to 4 on physical page
                                // 1; pages 1 and 2 are flagged and not counted, and page 3 gets 5.
                                if (headerFooterPosition.NumberSettings.IsSpecifyStartingPageNumber == true)
                                {
                                    if (pageNumber == 0)
                                    {
                                        pageNumber = headerFooterPosition.NumberSettings.StartingPageNumber - 1;
                                    }
                                }

                                // The in-chapter counter is seeded the same way. Because it is
                                // reset to 0 at each new chapter, the seed applies at the start of
                                // every chapter.
                                if (headerFooterPosition.NumberSettings.IsSpecifyStartingChapterPageNumber == true)
                                {
                                    if (pageNumberInChapter == 0)
                                    {
                                        pageNumberInChapter = headerFooterPosition.NumberSettings.StartingChapterPageNumber - 1;
                                    }
                                }

                                DtApplyTextFlag applyTextFlag = DtApplyTextFlag.None;
                                // With FirstPage set, the first page of a document-wide range
                                // receives the suppress flag. Pages in chapter ranges never get
                                // this flag here.
                                if (rangeData.Conditions == DtPositionDataConditions.DocumentOn && rangeData.HeaderFooterArea.DrawOption.HasFlag(DtHeaderFooterDrawOption.FirstPage) == true)
                                {
                                    if (rangeData.FirstDocumentPagePosition.Equals(treePosition))
                                    {
                                        applyTextFlag |= DtApplyTextFlag.NonApplayFirstPage;
                                    }
                                }

                                // With FirstPageInChapter set, page index 0 of every chapter
                                // receives the suppress flag.
                                if (rangeData.HeaderFooterArea.DrawOption.HasFlag(DtHeaderFooterDrawOption.FirstPageInChapter) == true)
                                {
                                    if (treePosition.PageIndex == 0)
                                    {
                                        applyTextFlag |= DtApplyTextFlag.NonApplayFirstPageInChapter;
                                    }
                                }

                                // A page or chapter that switches its header/footer off gets the
                                // NonApplayPage flag. Its number is still counted.
                                if (this.isUseHeaderFooter(i_pageType, type, treePosition.ChapterIndex, treePosition.PageIndex) == false)
                                {
                                    applyTextFlag |= DtApplyTextFlag.NonApplayPage;
                                }

                                // The page is counted unless it comes before the starting page or
                                // is excluded by its count attribute. TotalPage on the range data
                                // then follows the running number, so after a walk to the range
                                // end it holds the last counted number.
                                if (!countFlag.HasFlag(DtCountNumberFlag.NonCountedOfOutStartPageNumber) && !countFlag.HasFlag(DtCountNumberFlag.NonCountedOfPage))
                                {
                                    int count = m_document.GetPageCountInChapter(i_chapter);
                                    if (count > 0)
                                    {
                                        pageNumber++;
                                    }

                                    rangeData.TotalPage = pageNumber;
                                }

                                // The physical counter advances on every processed page, counted
                                // or not; the starting-page test compares against it.
                                physicalPageNumber++;

                                if (!countFlag.HasFlag(DtCountNumberFlag.NonChapterPageCountedOfPage))
                                {
                                    pageNumberInChapter++;
                                }

                                // LayoutedPagePosition is the default position created before the
                                // loop and never reassigned in this method, so document-page data
                                // carries no real laid-out position.
                                CDtHeaderFooterPageData headerFooterPageData = new CDtHeaderFooterPageData();
                                headerFooterPageData.ChapterNumber = chapterNumber;
                                headerFooterPageData.PhysicalChapterNumber = physicalChapterNumber + 1;

                                headerFooterPageData.PageNumber = pageNumber;
                                headerFooterPageData.PhysicalPageNumber = physicalPageNumber;
                                headerFooterPageData.PageNumberInChapter = pageNumberInChapter;
                                headerFooterPageData.ApplyTextFlag = applyTextFlag;
                                headerFooterPageData.CountNumberFlag = countFlag;
                                headerFooterPageData.DocumentPagePosition = treePosition;
                                headerFooterPageData.LayoutedPagePosition = prepressPosition;

                                // The data is cached for the requested slot, and a clone is cached
                                // for each of the other two slots. Counters and flags computed
                                // with this slot's number settings therefore also answer later
                                // requests for the other slots on this page.
                                m_cacheManager.CacheDocumentPageCountInformation(i_area, treePosition, i_drawPosition, headerFooterPageData);

                                data = headerFooterPageData.Clone();

                                if (i_drawPosition != CDtHeaderFooterPosition.DtPosition.Left)
                                {
                                    m_cacheManager.CacheDocumentPageCountInformation(i_area, treePosition, CDtHeaderFooterPosition.DtPosition.Left, data);
                                }

                                if (i_drawPosition != CDtHeaderFooterPosition.DtPosition.Center)
                                {
                                    m_cacheManager.CacheDocumentPageCountInformation(i_area, treePosition, CDtHeaderFooterPosition.DtPosition.Center, data);
                                }

                                if (i_drawPosition != CDtHeaderFooterPosition.DtPosition.Right)
                                {
                                    m_cacheManager.CacheDocumentPageCountInformation(i_area, treePosition, CDtHeaderFooterPosition.DtPosition.Right, data);
                                }

                                // Marks that counting has begun, so later chapters start from page
                                // 0, and records the chapter for the in-chapter reset.
                                beginOfChapterCount++;
                                preChapter = i_chapter;
                            }
                        }

                        // For document pages the walk ends once the last visited page has passed
                        // the end position; otherwise the next chapter is entered.
                        if (i_pageType == DtHeaderFooterPageType.Chapter && treePosition.CompareTo(i_toTreePosition) > 0)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.cacheCountInformationOfDocumentPage");
            }
        }

        /// <summary>
        /// 印刷ページのページ可変文字別ページ数情報を算出し、キャッシュする
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        private void cacheCountInformationOfLayoutedPage(CDtPrepressPosition i_prepressPosition, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.cacheCountInformationOfLayoutedPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_prepressPosition, i_area, i_drawPosition);

                if (i_prepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_prepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // The range comes from the chapter of the page's last tree position, with the
                // Prepress page type.
                CDtTreePosition lastTreePosition = this.convertLastTreePosition(i_prepressPosition);
                CDtHeaderFooterRangeData rangeData = this.getHeaderFooterRangeData(lastTreePosition.ChapterIndex, i_area, DtHeaderFooterPageType.Prepress);

                // Steps back one laid-out page. Crossing into an earlier prepress is allowed only
                // when that prepress's last page starts with a chapter inside the range.
                CDtPrepressPosition cachePosition = this.getPreviousPrepressPosition(i_prepressPosition, rangeData.Range);
                CDtHeaderFooterPageData cachePageData = null;
                if (cachePosition.IsInvalid == false)
                {
                    cachePageData = m_cacheManager.GetLayoutedPageCountInformation(i_area, cachePosition, i_drawPosition);
                }

                CDtPrepressPosition setPrepressPosition = null;
                CDtPrepressPosition cachePrepressPosition = i_prepressPosition;

                // Without cached data for the previous page, counting restarts from the range's
                // first laid-out page, seeded with counters of 1 and a laid-out position whose
                // page index is -1.
                if (cachePageData == null)
                {
                    cachePageData = new CDtHeaderFooterPageData();
                    cachePageData.ChapterNumber = 1;
                    cachePageData.DocumentPagePosition = new CDtTreePosition(rangeData.FirstDocumentPagePosition.ChapterIndex);
                    cachePageData.LayoutedPagePosition = new CDtPrepressPosition(rangeData.FirstLayoutedPagePosition.PrepressIndex, -1);
                    cachePageData.PageNumber = 1;
                    cachePageData.PageNumberInChapter = 1;
                    cachePageData.ApplyTextFlag = DtApplyTextFlag.None;
                    cachePageData.CountNumberFlag = DtCountNumberFlag.None;
                    setPrepressPosition = rangeData.FirstLayoutedPagePosition;
                }
                else
                {
                    // With cached data, the walk starts at the previous page itself. That page is
                    // cached, so it only hands its counters on, and the target is the first page
                    // actually computed.
                    setPrepressPosition = new CDtPrepressPosition(cachePageData.LayoutedPagePosition.PrepressIndex, cachePageData.LayoutedPagePosition.LayoutedPageIndex);
                }

                this.cacheCountInformationOfLayoutedPage(setPrepressPosition, cachePrepressPosition, DtHeaderFooterPageType.Prepress, i_area, i_drawPosition, cachePageData);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.cacheCountInformationOfLayoutedPage");
            }
        }

        /// <summary>
        /// 印刷ページのページ可変文字別ページ数情報を算出し、キャッシュする
        /// </summary>
        /// <param name="i_fromPrepressPosition">開始仕上がりページ位置</param>
        /// <param name="i_toPrepressPosition">終了仕上がりページ位置</param>
        /// <param name="i_pageType">ヘッダー、フッター設定対象単位</param>
        /// <param name="i_area">ヘッダー、フッター描画領域</param>
        /// <param name="i_drawPosition">ヘッダー、フッター描画位置</param>
        /// <param name="i_headerFooterPageData">ページ情報</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "前行、pageDataは常にnull以外なので")]
        private void cacheCountInformationOfLayoutedPage(CDtPrepressPosition i_fromPrepressPosition, CDtPrepressPosition i_toPrepressPosition, DtHeaderFooterPageType i_pageType, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition, CDtHeaderFooterPageData i_headerFooterPageData)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.cacheCountInformationOfLayoutedPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_fromPrepressPosition, i_toPrepressPosition, i_pageType, i_area, i_drawPosition, i_headerFooterPageData);

                if (i_fromPrepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_fromPrepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_fromPrepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_fromPrepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_toPrepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_toPrepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_toPrepressPosition.IsInvalid)
                {
                    ArgumentException ae = new ArgumentException("無効な位置情報です", "i_toPrepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                if (i_headerFooterPageData == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_headerFooterPageData");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Applies the same counting rules as the document-page walk to laid-out pages, in
                // prepress order.
                CDtHeaderFooterPageData data = i_headerFooterPageData.Clone();
                DtHeaderFooter type = DtHeaderFooter.Header;
                if (i_area == CDtHeaderFooterArea.DtArea.Footer)
                {
                    type = DtHeaderFooter.Footer;
                }

                int pageNumber = data.PageNumber;
                int physicalPageNumber = data.PhysicalPageNumber;
                int pageNumberInChapter = data.PageNumberInChapter;
                CDtPrepressPosition prepressPosition = new CDtPrepressPosition();

                int prepressStart = i_fromPrepressPosition.PrepressIndex;
                int prepressEnd = i_toPrepressPosition.PrepressIndex;
                int preChapter = CDtCompositionPlace.INVALID_INDEX;

                // As in the document walk, a seed with a valid page index marks its chapter as
                // already started.
                if (data.DocumentPagePosition.PageIndex != CDtCompositionPlace.INVALID_INDEX)
                {
                    preChapter = data.DocumentPagePosition.ChapterIndex;
                }

                for (int i_prepress = prepressStart; i_prepress <= prepressEnd; i_prepress++)
                {
                    // Only the first prepress starts at the from page; later prepresses start at
                    // page 0.
                    int startPage = i_prepress == i_fromPrepressPosition.PrepressIndex ? i_fromPrepressPosition.LayoutedPageIndex : 0;
                    int endPage = m_prepressList[i_prepress].LayoutedPageList.Count() - 1;

                    for (int i_page = startPage; i_page <= endPage; i_page++)
                    {
                        prepressPosition = new CDtPrepressPosition(i_prepress, i_page);
                        // For the Prepress page type, a page after the end position stops the
                        // inner loop, and the matching check after that loop ends the walk.
                        if (i_pageType == DtHeaderFooterPageType.Prepress && prepressPosition.CompareTo(i_toPrepressPosition) > 0)
                        {
                            break;
                        }

                        CDtLayoutedPage layoutedPage = m_prepressList[i_prepress].LayoutedPageList[i_page];

                        int chapter = 0;
                        CDtTreePosition lastTreePosition = null;

                        // The page's chapter and page come from its first layout, or from the
                        // analyzer's first tree position when it has no layouts. They pick the
                        // range and the per-page attributes.
                        if (layoutedPage.LayoutList.Count > 0)
                        {
                            lastTreePosition = layoutedPage.LayoutList.First().TreePosition;
                            chapter = lastTreePosition.ChapterIndex;
                        }
                        else
                        {
                            lastTreePosition = this.convertFirstTreePosition(prepressPosition);
                            chapter = lastTreePosition.ChapterIndex;
                        }

                        CDtHeaderFooterPageData cachePageData = m_cacheManager.GetLayoutedPageCountInformation(i_area, prepressPosition, i_drawPosition);

                        // A cached page passes its counters on. It also updates preChapter when
                        // its recorded page index is valid, so the next page in the same chapter
                        // continues the in-chapter count.
                        if (cachePageData != null)
                        {
                            pageNumber = cachePageData.PageNumber;
                            physicalPageNumber = cachePageData.PhysicalPageNumber;
                            pageNumberInChapter = cachePageData.PageNumberInChapter;

                            if (cachePageData.DocumentPagePosition.PageIndex != CDtCompositionPlace.INVALID_INDEX)
                            {
                                preChapter = chapter;
                            }
                        }
                        else
                        {
                            // Pages that cannot be laid out, and pages whose range has no area,
                            // are skipped without being counted or cached.
                            if (layoutedPage.IsLayoutablePage == false)
                            {
                                continue;
                            }

                            CDtHeaderFooterRangeData rangeData = getHeaderFooterRangeData(chapter, i_area, i_pageType);
                            if (rangeData.HeaderFooterArea == null)
                            {
                                continue;
                            }

                            // Counters restart at the range's first laid-out page.
                            if (rangeData.FirstLayoutedPagePosition.Equals(prepressPosition))
                            {
                                pageNumber = 0;
                                physicalPageNumber = 0;
                                pageNumberInChapter = 0;
                            }

                            int rangeStart = 0;

                            if (rangeData.Range != null)
                            {
                                rangeStart = rangeData.Range.Start;
                            }

                            int physicalChapterNumber = lastTreePosition.ChapterIndex - rangeStart;

                            // The in-chapter count restarts only when the chapter increases.
                            // preChapter only ever rises, so a page from a lower chapter neither
                            // resets it nor, below, advances it.
                            if (chapter > preChapter)
                            {
                                pageNumberInChapter = 0;
                            }

                            CDtHeaderFooterPosition headerFooterPosition = null;
                            if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                            {
                                headerFooterPosition = rangeData.HeaderFooterArea.Left;
                            }
                            else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                            {
                                headerFooterPosition = rangeData.HeaderFooterArea.Center;
                            }
                            else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                            {
                                headerFooterPosition = rangeData.HeaderFooterArea.Right;
                            }

                            DtCountNumberFlag countFlag = DtCountNumberFlag.None;
                            if (headerFooterPosition.NumberSettings.IsSpecifyStartingChapter == true && headerFooterPosition.NumberSettings.StartingChapter > physicalChapterNumber + 1)
                            {
                                countFlag |= DtCountNumberFlag.NonCountedOfOutStartChapterNumber;
                            }

                            if (headerFooterPosition.NumberSettings.IsSpecifyStartingPage == true && headerFooterPosition.NumberSettings.StartingPage > physicalPageNumber + 1)
                            {
                                countFlag |= DtCountNumberFlag.NonCountedOfOutStartPageNumber;
                            }

                            if (this.isHeaderFooterPageCount(i_pageType, type, layoutedPage, chapter, lastTreePosition.PageIndex) == false)
                            {
                                countFlag |= DtCountNumberFlag.NonCountedOfPage;
                            }

                            if (this.isHeaderFooterChapterPageCount(i_pageType, type, layoutedPage, chapter, lastTreePosition.PageIndex) == false)
                            {
                                countFlag |= DtCountNumberFlag.NonChapterPageCountedOfPage;
                            }

                            int chapterNumber = 0;

                            int startingChapter = 1;
                            if (headerFooterPosition.NumberSettings.IsSpecifyStartingChapter == true)
                            {
                                startingChapter = headerFooterPosition.NumberSettings.StartingChapter;
                            }

                            int startingChapterNumber = 1;
                            if (headerFooterPosition.NumberSettings.IsSpecifyStartingChapterNumber == true)
                            {
                                startingChapterNumber = headerFooterPosition.NumberSettings.StartingChapterNumber;
                            }

                            chapterNumber = physicalChapterNumber + 1 - startingChapter + startingChapterNumber;

                            if (headerFooterPosition.NumberSettings.IsSpecifyStartingPageNumber == true)
                            {
                                if (pageNumber == 0)
                                {
                                    pageNumber = headerFooterPosition.NumberSettings.StartingPageNumber - 1;
                                }
                            }

                            if (headerFooterPosition.NumberSettings.IsSpecifyStartingChapterPageNumber == true)
                            {
                                if (pageNumberInChapter == 0)
                                {
                                    pageNumberInChapter = headerFooterPosition.NumberSettings.StartingChapterPageNumber - 1;
                                }
                            }

                            DtApplyTextFlag applyTextFlag = DtApplyTextFlag.None;
                            // As for document pages, the first-page flag is given only under a
                            // document-wide range, here by comparing laid-out positions.
                            if (rangeData.Conditions == DtPositionDataConditions.DocumentOn && rangeData.HeaderFooterArea.DrawOption.HasFlag(DtHeaderFooterDrawOption.FirstPage) == true)
                            {
                                if (rangeData.FirstLayoutedPagePosition.Equals(prepressPosition))
                                {
                                    applyTextFlag |= DtApplyTextFlag.NonApplayFirstPage;
                                }
                            }

                            // Last-page suppression applies only to prepress settings that are
                            // document-wide, have LastPage set and a print style other than
                            // Booklet, and only after the structure is created. The print
                            // style value is unboxed directly to DtPrintStyle. The last page is
                            // the final layouted page of the final prepress; since pages that
                            // cannot be laid out are skipped above, no page gets this flag when
                            // that final page is one of them.
                            if (i_pageType == DtHeaderFooterPageType.Prepress && rangeData.Conditions == DtPositionDataConditions.DocumentOn && (DtPrintStyle)m_document.GetDocumentValue(DtAttribute.PrintStyle) != DtPrintStyle.Booklet && rangeData.HeaderFooterArea.DrawOption.HasFlag(DtHeaderFooterDrawOption.LastPage) == true)
                            {
                                if (this.IsCreatedStructure == true)
                                {
                                    int prepressIndex = m_prepressList.Count - 1;
                                    int PageIndex = m_prepressList[prepressIndex].LayoutedPageList.Count - 1;
                                    // Example: with three prepresses and six pages in the last
                                    // one, the last position is prepress 2, page 5.
                                    CDtPrepressPosition lastPosition = new CDtPrepressPosition(prepressIndex, PageIndex);

                                    if (lastPosition.Equals(prepressPosition))
                                    {
                                        applyTextFlag |= DtApplyTextFlag.NonApplayLastPage;
                                    }
                                }
                            }

                            // The first-page-in-chapter test uses the page index of the first
                            // layout, so a laid-out page is flagged when its first layout is page
                            // 0 of a chapter.
                            if (rangeData.HeaderFooterArea.DrawOption.HasFlag(DtHeaderFooterDrawOption.FirstPageInChapter) == true)
                            {
                                if (lastTreePosition.PageIndex == 0)
                                {
                                    applyTextFlag |= DtApplyTextFlag.NonApplayFirstPageInChapter;
                                }
                            }

                            // Every layout's source page must allow the header/footer. A laid-out
                            // page with no layouts gets NonApplayPage, because the per-layout
                            // check returns false for it.
                            if (this.isUseHeaderFooter(i_pageType, type, layoutedPage, chapter, lastTreePosition.PageIndex) == false)
                            {
                                applyTextFlag |= DtApplyTextFlag.NonApplayPage;
                            }

                            // The overall counter advances on each counted page, and TotalPage
                            // follows it.
                            if (!countFlag.HasFlag(DtCountNumberFlag.NonCountedOfOutStartPageNumber) && !countFlag.HasFlag(DtCountNumberFlag.NonCountedOfPage))
                            {
                                pageNumber++;
                                rangeData.TotalPage = pageNumber;
                            }

                            physicalPageNumber++;

                            // The in-chapter counter advances only when the page's chapter is not
                            // below preChapter.
                            if (!countFlag.HasFlag(DtCountNumberFlag.NonChapterPageCountedOfPage))
                            {
                                if (chapter >= preChapter)
                                {
                                    pageNumberInChapter++;
                                }
                            }

                            CDtHeaderFooterPageData headerFooterPageData = new CDtHeaderFooterPageData();
                            headerFooterPageData.ChapterNumber = chapterNumber;
                            headerFooterPageData.PhysicalChapterNumber = physicalChapterNumber + 1;

                            headerFooterPageData.PageNumber = pageNumber;
                            headerFooterPageData.PhysicalPageNumber = physicalPageNumber;
                            headerFooterPageData.PageNumberInChapter = pageNumberInChapter;
                            headerFooterPageData.ApplyTextFlag = applyTextFlag;
                            headerFooterPageData.CountNumberFlag = countFlag;
                            headerFooterPageData.DocumentPagePosition = new CDtTreePosition(lastTreePosition);
                            headerFooterPageData.LayoutedPagePosition = prepressPosition;

                            // Stored for the requested slot and, as a clone, for the other two
                            // slots, keyed by prepress position.
                            m_cacheManager.CacheLayoutedPageCountInformation(i_area, prepressPosition, i_drawPosition, headerFooterPageData);

                            data = headerFooterPageData.Clone();

                            if (i_drawPosition != CDtHeaderFooterPosition.DtPosition.Left)
                            {
                                m_cacheManager.CacheLayoutedPageCountInformation(i_area, prepressPosition, CDtHeaderFooterPosition.DtPosition.Left, data);
                            }

                            if (i_drawPosition != CDtHeaderFooterPosition.DtPosition.Center)
                            {
                                m_cacheManager.CacheLayoutedPageCountInformation(i_area, prepressPosition, CDtHeaderFooterPosition.DtPosition.Center, data);
                            }

                            if (i_drawPosition != CDtHeaderFooterPosition.DtPosition.Right)
                            {
                                m_cacheManager.CacheLayoutedPageCountInformation(i_area, prepressPosition, CDtHeaderFooterPosition.DtPosition.Right, data);
                            }

                            // preChapter follows the highest chapter seen so far.
                            if (chapter > preChapter)
                            {
                                preChapter = chapter;
                            }
                        }
                    }

                    // Ends the walk once the last visited page has passed the end position.
                    if (i_pageType == DtHeaderFooterPageType.Prepress && prepressPosition.CompareTo(i_toPrepressPosition) > 0)
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.cacheCountInformationOfLayoutedPage");
            }
        }

        /// <summary>
        /// ツリー位置（章、ページ）を1つ前の位置へ移動した位置情報を取得する
        /// </summary>
        /// <param name="i_treePosition">ツリー位置</param>
        /// <param name="i_range">利用範囲情報</param>
        /// <returns>移動後の章-ページインデックス</returns>
        private CDtTreePosition getPreviousTreePosition(CDtTreePosition i_treePosition, CDtHeaderFooterRange i_range)
        {
            CDtTreePosition previous = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.getPreviousTreePosition", "Argument1 = {0} : Argument2 = {1}", i_treePosition, i_range);

                if (i_treePosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_treePosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Page 0 is turned into a chapter-level position and handed to the branch below,
                // which moves to the previous chapter.
                if (i_treePosition.PageIndex == 0)
                {
                    CDtTreePosition treePosition = new CDtTreePosition(i_treePosition);
                    treePosition.PageIndex = CDtCompositionPlace.INVALID_INDEX;
                    previous = this.getPreviousTreePosition(treePosition, i_range);
                }
                else if (i_treePosition.PageIndex == CDtCompositionPlace.INVALID_INDEX)
                {
                    // Chapter 0, or a position without a chapter, has no predecessor. A default
                    // position is returned, which the callers test with IsInvalid.
                    if (i_treePosition.ChapterIndex == 0 || i_treePosition.ChapterIndex == CDtCompositionPlace.INVALID_INDEX)
                    {
                        previous = new CDtTreePosition();
                    }
                    else
                    {
                        int chapter = i_treePosition.ChapterIndex - 1;
                        // A null range, as for document-wide settings, allows any earlier chapter;
                        // otherwise the previous chapter must lie in the range.
                        if (i_range == null || i_range.Start <= chapter && chapter <= i_range.End)
                        {
                            int count = m_document.GetChapterCount();
                            if (count <= chapter)
                            {
                                string message = string.Format(CultureInfo.CurrentCulture, "Indexに対する章が見つかりません! Index: {0}", chapter);
                                InvalidOperationException ioe = new InvalidOperationException(message);
                                CDtDefines.LOGGER.LogErrorException(ioe);
                                throw ioe;
                            }

                            int page = m_document.GetPageCountInChapter(chapter);
                            CDtTreePosition position = new CDtTreePosition(i_treePosition.Clone());
                            // An empty previous chapter is skipped by recursing from it. Example:
                            // from chapter 3, page 0, with range 2–5 and chapter 2 holding 4
                            // pages, the result is chapter 2, page 3. If chapter 2 were empty, the
                            // step would reach chapter 1, which is outside the range, giving a
                            // default position.
                            if (page == 0)
                            {
                                position.ChapterIndex = chapter;
                                position.PageIndex = CDtCompositionPlace.INVALID_INDEX;
                                previous = this.getPreviousTreePosition(position, i_range);
                            }
                            else
                            {
                                position.ChapterIndex = chapter;
                                position.PageIndex = page - 1;
                                previous = position;
                            }
                        }
                        else
                        {
                            previous = new CDtTreePosition();
                        }
                    }
                }
                else
                {
                    // Inside a chapter, the previous page is one index lower, with no range check.
                    previous = new CDtTreePosition(i_treePosition);
                    previous.PageIndex = i_treePosition.PageIndex - 1;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.getPreviousTreePosition", "Return = {0}", previous);
            }

            return previous;
        }

        /// <summary>
        /// 仕上がりページ位置（部，ページ）を1つ前の位置へ移動した位置情報を取得する
        /// </summary>
        /// <param name="i_prepressPosition">仕上がりページ位置</param>
        /// <param name="i_range">利用範囲情報</param>
        /// <returns>移動後の部-ページインデックス</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "前行でnullチェックしている")]
        private CDtPrepressPosition getPreviousPrepressPosition(CDtPrepressPosition i_prepressPosition, CDtHeaderFooterRange i_range)
        {
            CDtPrepressPosition previous = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.getPreviousPrepressPosition", "Argument1 = {0} : Argument2 = {1}", i_prepressPosition, i_range);

                if (i_prepressPosition == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Page 0 becomes a prepress-level position, so the next branch moves to the
                // previous prepress.
                if (i_prepressPosition.LayoutedPageIndex == 0)
                {
                    CDtPrepressPosition prepressPosition = new CDtPrepressPosition(i_prepressPosition.PrepressIndex, CDtCompositionPlace.INVALID_INDEX);
                    previous = this.getPreviousPrepressPosition(prepressPosition, i_range);
                }
                else if (i_prepressPosition.LayoutedPageIndex == CDtCompositionPlace.INVALID_INDEX)
                {
                    if (i_prepressPosition.PrepressIndex == 0 || i_prepressPosition.PrepressIndex == CDtCompositionPlace.INVALID_INDEX)
                    {
                        previous = new CDtPrepressPosition();
                    }
                    else
                    {
                        // The candidate is the last laid-out page of the previous prepress.
                        int prepressIndex = i_prepressPosition.PrepressIndex - 1;
                        int page = m_prepressList[prepressIndex].LayoutedPageList.Count - 1;

                        CDtPrepress prepress = m_prepressList[prepressIndex];
                        CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[page];

                        // A candidate with no layouts is passed back in. That step moves to the
                        // page before it within the same prepress, or on into the prepress before
                        // when the candidate is page 0.
                        if (layoutedPage.LayoutList.Count == 0)
                        {
                            CDtPrepressPosition prepressPosition = new CDtPrepressPosition(prepressIndex, page);
                            previous = this.getPreviousPrepressPosition(prepressPosition, i_range);
                        }
                        else
                        {
                            CDtTreePosition treePosition = new CDtTreePosition(layoutedPage.LayoutList.First().TreePosition);
                            // The range is checked against the chapter of the candidate's first
                            // layout. Outside the range the result is a default position.
                            if (i_range == null || i_range.Start <= treePosition.ChapterIndex && treePosition.ChapterIndex <= i_range.End)
                            {
                                previous = new CDtPrepressPosition(prepressIndex, page);
                            }
                            else
                            {
                                previous = new CDtPrepressPosition();
                            }
                        }
                    }
                }
                else
                {
                    // Within a prepress, the previous page is one index lower, with no range
                    // check.
                    previous = new CDtPrepressPosition(i_prepressPosition.PrepressIndex, i_prepressPosition.LayoutedPageIndex - 1);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.getPreviousPrepressPosition", "Return = {0}", previous);
            }

            return previous;
        }

        /// <summary>
        /// ヘッダー、フッター情報の文字情報を取得する
        /// </summary>
        /// <param name="i_headerFooterPageData">ページ情報</param>
        /// <param name="i_area">ページ設定</param>
        /// <param name="i_drawPosition">描画位置判定</param>
        /// <returns>描画文字情報を返す</returns>
        private string getText(CDtHeaderFooterPageData i_headerFooterPageData, CDtHeaderFooterArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            string text = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.getText", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_headerFooterPageData, i_area, i_drawPosition);

                if (i_headerFooterPageData == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_headerFooterPageData");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // Picks the slot's settings. Its number settings format every macro in the slot's
                // text.
                CDtHeaderFooterPosition position = null;

                if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Left)
                {
                    position = i_area.Left;
                }
                else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Center)
                {
                    position = i_area.Center;
                }
                else if (i_drawPosition == CDtHeaderFooterPosition.DtPosition.Right)
                {
                    position = i_area.Right;
                }

                string positionText = position.Text;

                // isSuppressed is true when any suppress flag is set, and the slot then renders empty.
                bool isSuppressed = false;
                isSuppressed |= i_headerFooterPageData.ApplyTextFlag.HasFlag(DtApplyTextFlag.NonApplayFirstPage);
                isSuppressed |= i_headerFooterPageData.ApplyTextFlag.HasFlag(DtApplyTextFlag.NonApplayFirstPageInChapter);
                isSuppressed |= i_headerFooterPageData.ApplyTextFlag.HasFlag(DtApplyTextFlag.NonApplayLastPage);
                isSuppressed |= i_headerFooterPageData.ApplyTextFlag.HasFlag(DtApplyTextFlag.NonApplayPage);

                if (positionText.Length > 0 && isSuppressed == false)
                {
                    // Each value of the macro enum is tested on its own by placing it in a
                    // one-element list, and every occurrence of its token is replaced with its
                    // formatted value. Replacements run in enum order on the text as already
                    // updated, so a substituted value is still visible to macros tested later.
                    Array array = Enum.GetValues(typeof(DtHeaderFooterMacroFormat));
                    List<DtHeaderFooterMacroFormat> macros = new List<DtHeaderFooterMacroFormat>();

                    foreach (DtHeaderFooterMacroFormat macro in array)
                    {
                        macros.Add(macro);

                        if (positionText.Length > 0 && CDtHeaderFooterUtility.IsHeaderFooterMacro(positionText, macros) == true)
                        {
                            // ToText gives the token for the macro. getTextApplyFormat returns an
                            // empty string for unhandled macros and for flagged numbers, which
                            // removes the token from the text.
                            string macroText = CDtHeaderFooterUtility.ToText(macro);

                            string format = getTextApplyFormat(i_headerFooterPageData, position, macro);
                            positionText = positionText.Replace(macroText, format);
                        }

                        macros.Clear();
                    }
                }
                else
                {
                    // A suppressed page or an empty slot yields an empty string.
                    positionText = string.Empty;
                }

                text = positionText;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.getText", "Return = {0}", text);
            }

            return text;
        }

        /// <summary>
        /// ヘッダー、フッター情報にページ情報の書式設定を反映した文字情報を取得する
        /// </summary>
        /// <param name="i_headerFooterPageData">ページ情報</param>
        /// <param name="i_position">ページ設定</param>
        /// <param name="i_macro">ページ情報書式設定</param>
        /// <returns>書式設定された文字情報を返す</returns>
        private string getTextApplyFormat(CDtHeaderFooterPageData i_headerFooterPageData, CDtHeaderFooterPosition i_position, DtHeaderFooterMacroFormat i_macro)
        {
            string text = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.getTextApplyFormat", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_headerFooterPageData, i_position, i_macro);

                if (i_headerFooterPageData == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_headerFooterPageData");
                    CDtDefines.LOGGER.LogErrorException(ae);
                    throw ae;
                }

                // page holds the final result; the other locals hold intermediate parts.
                string page = string.Empty;
                string slash = string.Empty;
                string chapterPage = string.Empty;
                string chapter = string.Empty;
                string chapterName = string.Empty;
                bool isNon = false;

                switch (i_macro)
                {
                    case DtHeaderFooterMacroFormat.PageNoAndTotalPages:
                    case DtHeaderFooterMacroFormat.PageNo:
                    case DtHeaderFooterMacroFormat.PageNoWithHyphen:
                        // Page-number macros are blanked only for pages before the starting page.
                        // A page excluded by its count attribute still shows the current running
                        // number.
                        isNon |= i_headerFooterPageData.CountNumberFlag.HasFlag(DtCountNumberFlag.NonCountedOfOutStartPageNumber);

                        if (isNon == false)
                        {
                            if (i_macro == DtHeaderFooterMacroFormat.PageNo)
                            {
                                page = toNumberFormat(i_headerFooterPageData.PageNumber, i_position.NumberSettings.PageNumberFormat);
                            }
                            else if (i_macro == DtHeaderFooterMacroFormat.PageNoWithHyphen)
                            {
                                slash = toNumberFormat(i_headerFooterPageData.PageNumber, i_position.NumberSettings.PageNumberFormat);
                                // Example: page 7 in the ArabiaLeadingZero format gives "- 07 -".
                                page = string.Format(CultureInfo.CurrentCulture, "- {0} -", slash);
                            }
                            else if (i_macro == DtHeaderFooterMacroFormat.PageNoAndTotalPages)
                            {
                                slash = toNumberFormat(i_headerFooterPageData.PageNumber, i_position.NumberSettings.PageNumberFormat);

                                string totalPage = string.Empty;
                                // TotalPageNumber is filled only by the count lookups while
                                // IsCreatedStructure is true. Otherwise the total part is empty
                                // and the result reads like "7 / ".
                                if (i_headerFooterPageData.TotalPageNumber.HasValue)
                                {
                                    totalPage = toNumberFormat(i_headerFooterPageData.TotalPageNumber.Value, i_position.NumberSettings.PageNumberFormat);
                                }

                                page = string.Format(CultureInfo.CurrentCulture, "{0} / {1}", slash, totalPage);
                            }
                        }

                        break;

                    case DtHeaderFooterMacroFormat.ChapterNoAndPageNoInChapter:
                        // Chapter-and-page is blanked for pages before the starting chapter or
                        // pages excluded from the page count.
                        isNon |= i_headerFooterPageData.CountNumberFlag.HasFlag(DtCountNumberFlag.NonCountedOfOutStartChapterNumber);
                        isNon |= i_headerFooterPageData.CountNumberFlag.HasFlag(DtCountNumberFlag.NonCountedOfPage);

                        if (isNon == false)
                        {
                            // With None as the chapter number format only the page-in-chapter
                            // number is shown. Any other format shows "chapter - page", for
                            // example "iii - 4" with lower-case roman chapters.
                            if (i_position.NumberSettings.ChapterNumberFormat == DtHeaderFooterNumberFormat.None)
                            {
                                chapterPage = toNumberFormat(i_headerFooterPageData.PageNumberInChapter, i_position.NumberSettings.ChapterPageNumberFormat);
                                page = string.Format(CultureInfo.CurrentCulture, "{0}", chapterPage);
                            }
                            else
                            {
                                chapter = toNumberFormat(i_headerFooterPageData.ChapterNumber, i_position.NumberSettings.ChapterNumberFormat);
                                chapterPage = toNumberFormat(i_headerFooterPageData.PageNumberInChapter, i_position.NumberSettings.ChapterPageNumberFormat);
                                page = string.Format(CultureInfo.CurrentCulture, "{0} - {1}", chapter, chapterPage);
                            }
                        }

                        break;

                    case DtHeaderFooterMacroFormat.ChapterName:
                        // The chapter name comes from the document chapter of the page's recorded
                        // position. No count flag blanks it.
                        CDtChapter documentChapter = m_document.GetChapter(i_headerFooterPageData.DocumentPagePosition.ChapterIndex) as CDtChapter;
                        page = documentChapter.Name;
                        break;

                    case DtHeaderFooterMacroFormat.ChapterNameAndPageNoInChapter:
                        // Chapter name with page-in-chapter is blanked only for pages excluded
                        // from the page count.
                        isNon |= i_headerFooterPageData.CountNumberFlag.HasFlag(DtCountNumberFlag.NonCountedOfPage);

                        if (isNon == false)
                        {
                            CDtChapter pageChapter = m_document.GetChapter(i_headerFooterPageData.DocumentPagePosition.ChapterIndex) as CDtChapter;
                            chapterName = pageChapter.Name;
                            chapterPage = toNumberFormat(i_headerFooterPageData.PageNumberInChapter, i_position.NumberSettings.ChapterPageNumberFormat);
                            page = string.Format(CultureInfo.CurrentCulture, "{0} - {1}", chapterName, chapterPage);
                        }

                        break;

                    case DtHeaderFooterMacroFormat.DocumentName:
                        page = this.DocumentName;
                        break;

                    // Both dates use the current culture's short and long date patterns.
                    case DtHeaderFooterMacroFormat.ShortDate:
                        page = this.Date.ToShortDateString();
                        break;

                    case DtHeaderFooterMacroFormat.LongDate:
                        page = this.Date.ToLongDateString();
                        break;
                }

                // Macros with no case here produce an empty string.
                text = page;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.getTextApplyFormat", "Return = {0}", text);
            }

            return text;
        }

        /// <summary>
        /// 指定した整数をページ情報書式設定で設定された書式へ変換する
        /// </summary>
        /// <param name="i_number">整数</param>
        /// <param name="i_numberFormat">ページ情報書式設定</param>
        /// <returns>書式設定された文字情報</returns>
        private static string toNumberFormat(int i_number, DtHeaderFooterNumberFormat i_numberFormat)
        {
            string text = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtHeaderFooterTextManager.toNumberFormat", "Argument1 = {0} : Argument2 = {1}", i_number, i_numberFormat);

                // Values strictly between 0 and RomanianCapital are used as the minimum digit count of
                // a "D" format. ArabiaLeadingZero (2) gives "{0:D2}", so 7 becomes "07" and -7 becomes
                // "-07". This depends on the order of the enum values.
                if (0 < i_numberFormat && i_numberFormat < DtHeaderFooterNumberFormat.RomanianCapital)
                {
                    string format = "{0:D" + ((int)i_numberFormat).ToString(CultureInfo.InvariantCulture) + "}";
                    text = string.Format(CultureInfo.CurrentCulture, format, i_number);
                }
                else if (DtHeaderFooterNumberFormat.RomanianSmall == i_numberFormat)
                {
                    // Roman numerals come from the utility and are then lower-cased or upper-cased
                    // with the current culture.
                    string value = CDtHeaderFooterUtility.ToRoman(i_number);
                    text = value.ToLower(CultureInfo.CurrentCulture);
                }
                else if (DtHeaderFooterNumberFormat.RomanianCapital == i_numberFormat)
                {
                    string value = CDtHeaderFooterUtility.ToRoman(i_number);
                    text = value.ToUpper(CultureInfo.CurrentCulture);
                }
                else
                {
                    // Every remaining format gives plain digits with the invariant culture.
                    text = i_number.ToString(CultureInfo.InvariantCulture);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtHeaderFooterTextManager.toNumberFormat", "Return = {0}", text);
            }

            return text;
        }

        /// <summary>
        /// ページ情報より印刷へのヘッダー、フッター反映判定を行う
        /// </summary>
        /// <param name="i_headerFooterPageData">ページ情報</param>
        /// <returns>印刷対象かの判定結果</returns>
        private static bool isApplyHeaderFooterDecoration(CDtHeaderFooterPageData i_headerFooterPageData)
        {
            bool apply = false;

            // Checks the same four suppress flags as getText, so a page judged not decorated here
            // also renders empty text there. Count flags play no part.
            bool isSuppressed = false;
            isSuppressed |= i_headerFooterPageData.ApplyTextFlag.HasFlag(DtApplyTextFlag.NonApplayFirstPage);
            isSuppressed |= i_headerFooterPageData.ApplyTextFlag.HasFlag(DtApplyTextFlag.NonApplayFirstPageInChapter);
            isSuppressed |= i_headerFooterPageData.ApplyTextFlag.HasFlag(DtApplyTextFlag.NonApplayLastPage);
            isSuppressed |= i_headerFooterPageData.ApplyTextFlag.HasFlag(DtApplyTextFlag.NonApplayPage);

            apply = !isSuppressed;

            return apply;
        }
        #endregion
    }
}
