/*
 * Runs the table-of-contents commands for a binder document held in memory. GetContentsInformation
 * builds a fresh snapshot from the edit document, its chapters and the chapter print settings. The
 * caller edits that snapshot and hands it back through CacheContentsInformation, which keeps a
 * clone in m_contentsInformation. ApplySettings writes the cached settings, chapter visibility and
 * header/footer print values back. LayoutContents and DrawContetns lay out and render the contents
 * with the same CDtContentsMaker. Because m_contentsInformation is null until something is cached,
 * caching has to come before applying, laying out or reading the paper size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Contents;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    /// <summary>
    /// 目次に対するコマンド処理ハンドラクラス
    /// </summary>
    internal class CDtContentsHandler
    {
        #region クラス名

        /// <summary>
        /// ログ出力時に使用するクラス名を格納する文字列
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtContentsHandler";

        #endregion

        #region フィールド

        /// <summary> ファイルを管理するメモリ内編集状態のCDtBinderFile </summary>
        private CDtBinderFile m_binderFile;
        /// <summary> バインダ共通設定 </summary>
        private CDtBinderLibrarySettings m_binderLibrarySettings;
        /// <summary> 目次自動生成クラス </summary>
        private CDtContentsMaker m_contentsMaker;
        /// <summary> 目次の設定のデフォルト値 </summary>
        private CDtDefaultSettings m_defaultSettings;
        /// <summary> 目次の設定 </summary>
        private CDtContentsInformation m_contentsInformation;
        /// <summary> ライブラリが管理する印刷設定の取得、設定を行うハンドラクラス </summary>
        private CDtPrintSettingsHandler m_printSettingsHandler;

        #endregion

        #region コンストラクタ

        /// <summary> デフォルトコンストラクタを無効化 </summary>
        private CDtContentsHandler()
        {
            // Being private, this constructor keeps callers on the validating overload below. It
            // creates the maker but leaves m_binderFile and m_binderLibrarySettings at their
            // default null.
            this.m_contentsMaker = new CDtContentsMaker();
            this.m_defaultSettings = null;
            this.m_contentsInformation = null;
            this.m_printSettingsHandler = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderFile">ファイルを管理するメモリ内編集状態のCDtBinderFile</param>
        /// <param name="i_binderLibrarySettings">バインダライブラリ共通設定</param>
        /// <param name="i_defaultSettings">目次の設定のデフォルト値</param>
        /// <param name="i_printSettingsHandler">印刷設定ハンドラ</param>
        public CDtContentsHandler(CDtBinderFile i_binderFile, CDtBinderLibrarySettings i_binderLibrarySettings, CDtDefaultSettings i_defaultSettings, CDtPrintSettingsHandler i_printSettingsHandler)
        {
            // All four dependencies are checked before any field is assigned, so a failed check
            // leaves no partly set-up instance behind.
            if (i_binderFile == null)
            {
                throw new ArgumentNullException("i_binderFile");
            }
            if (i_binderLibrarySettings == null)
            {
                throw new ArgumentNullException("i_binderLibrarySettings");
            }
            if (i_defaultSettings == null)
            {
                throw new ArgumentNullException("i_defaultSettings");
            }
            if (i_printSettingsHandler == null)
            {
                throw new ArgumentNullException("i_printSettingsHandler");
            }
            this.m_binderFile = i_binderFile;
            this.m_binderLibrarySettings = i_binderLibrarySettings;
            // Each handler owns one CDtContentsMaker, and LayoutContents and DrawContetns both
            // work on that same instance.
            this.m_contentsMaker = new CDtContentsMaker();
            this.m_defaultSettings = i_defaultSettings;
            // The cache starts empty. ApplySettings and LayoutContents throw
            // InvalidOperationException until CacheContentsInformation has stored something here.
            this.m_contentsInformation = null;
            this.m_printSettingsHandler = i_printSettingsHandler;
        }

        #endregion

        #region internalメソッド

        /// <summary>
        /// 目次のパラメータを取得する
        /// </summary>
        /// <returns>目次に関するパラメータ</returns>
        public CDtContentsInformation GetContentsInformation()
        {
            // A new object is built on every call, so callers can edit the result without touching
            // the cache. It is also what the finally block logs, even when an exception escapes
            // part-way.
            CDtContentsInformation contentsInformation = new CDtContentsInformation();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsHandler.GetContentsInformation");

                CDtDocumentStructureEditor editDocument;
                editDocument = m_binderFile.EditDocument;

                // The title is never read from the document, only from the cached information.
                // Before anything has been cached it is therefore empty.
                if (m_contentsInformation == null)
                {
                    contentsInformation.Title = string.Empty;
                }
                else
                {
                    contentsInformation.Title = string.Copy(m_contentsInformation.Title);
                }

                CDtContentsSettings fetchedSettings = editDocument.GetContentsSettings();
                // The font substitution below is done on the result of Copy(), not on the object
                // returned by GetContentsSettings.
                contentsInformation.Settings = fetchedSettings.Copy();

                // このPCでサポートされていないフォントが設定されていた場合はアプリ標準フォントを表示
                if (!CDtFontManager.GetMachingFontList().Any(element => element.InvariantCultureFontName == contentsInformation.Settings.FontSettings.Font))
                {
                    // A font whose invariant-culture name is not in this machine's matching list
                    // is replaced by the configured default font. Both branches pass the chosen
                    // name through ConvertInvariantCultureFontName, so the result has the same
                    // form either way.
                    contentsInformation.Settings.FontSettings.Font = CDtFontManager.ConvertInvariantCultureFontName(m_defaultSettings.Font);
                }
                else
                {
                    contentsInformation.Settings.FontSettings.Font = CDtFontManager.ConvertInvariantCultureFontName(contentsInformation.Settings.FontSettings.Font);
                }

                //目次となっている章のIndex
                int contentChapterIndex = -1;
                //各章、目次見出しの印刷対象かどうか
                List<bool> visibilityOfTableOfContentsHead = new List<bool>();

                //ページがついている印刷物な場合のみ目次にページの設定が追加できるので
                //印刷物が持っている章を走査して、目次が置かれる予定である章のIndexを取得する。

                int chapterCount = editDocument.GetChapterCount();
                // The loop does not stop at a match, so when several chapters are of type
                // StandardContents the last one supplies the index used below.
                for (int chapterIndex = 0; chapterIndex < chapterCount; ++chapterIndex)
                {
                    var chapter = editDocument.GetChapter(chapterIndex) as CDtChapter;
                    // One flag is added per chapter in index order, the contents chapter included,
                    // so the list length equals chapterCount. ApplySettings takes its one-to-one
                    // branch when it gets back a list of this length.
                    bool isVisibilityOfTOHead = (chapter.ContentsVisibility == DtContentsVisibility.Visible);
                    visibilityOfTableOfContentsHead.Add(isVisibilityOfTOHead);
                    if (chapter.ChapterContentsType == DtChapterContentsType.StandardContents)
                    {
                        //目次の追加予定である章
                        contentChapterIndex = chapterIndex;
                    }
                }
                
                //目次見出しの設定を取得する。
                contentsInformation.SetVisibilityChapters(visibilityOfTableOfContentsHead);
                // The document-level HeaderFooterLayoutedPage attribute is turned into a bool with
                // the invariant culture. It gates every chapter-level print-setting read below.
                bool pageCountPrint = Convert.ToBoolean(editDocument.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPage), CultureInfo.InvariantCulture);

                // Null means there is no common value. Both stay null when page counts are not
                // printed or no chapter is of type StandardContents.
                contentsInformation.IsHeaderFooterLayoutedPage = null;
                contentsInformation.IsHeaderFooterLayoutedPageCount = null;

                //ページがついている印刷物な場合のみ目次にページの設定が追加できるので
                //取得した目次の位置の章に対して、ページがついている場合のみ取得する。
                if (pageCountPrint && contentChapterIndex >= 0)
                {

                    // Header and footer values are read for the chapter found by the loop above. A
                    // null result is treated in the branches below as "not set for this chapter".
                    object header = m_printSettingsHandler.GetChapterValue(contentChapterIndex, DtAttribute.IsHeaderLayoutedPage);
                    object footer = m_printSettingsHandler.GetChapterValue(contentChapterIndex, DtAttribute.IsFooterLayoutedPage);

                    if (header != null && footer != null)
                    {
                        // Example: header true and footer true gives IsHeaderFooterLayoutedPage
                        // true. Header true and footer false leaves it null because there is no
                        // common value, yet IsChapterHeaderFooterSetUp is still true.
                        if ((bool)header == (bool)footer)
                        {
                            // ヘッダー/フッターの設定が同じなら目次設定が取れる
                            contentsInformation.IsHeaderFooterLayoutedPage = (bool)header;
                        }
                        // ヘッダ/フッタともに設定されていれば
                        contentsInformation.IsChapterHeaderFooterSetUp = true;
                    }
                    else if (header == null && footer == null)
                    {
                        // 印刷設定で目次のヘッダー/フッターが設定されていない
                        contentsInformation.IsChapterHeaderFooterSetUp = false;
                    }
                    else
                    {
                        //片方が設定され片方は設定なし
                        if (header != null && (bool)header)
                        {
                            // When only one side is set, a true on that side becomes the common
                            // value. Example: header null and footer false leaves the value null,
                            // while set-up is still reported as true.
                            contentsInformation.IsHeaderFooterLayoutedPage = true;
                        }
                        else if (footer != null && (bool)footer)
                        {
                            contentsInformation.IsHeaderFooterLayoutedPage = true;
                        }

                        // ヘッダ/フッタのどちらかが設定されていれば
                        contentsInformation.IsChapterHeaderFooterSetUp = true;
                    }

                    // ページ数印刷
                    object headerPageCount = m_printSettingsHandler.GetChapterValue(contentChapterIndex, DtAttribute.IsHeaderLayoutedPageCount);
                    // Page-count printing is merged the same way as the header/footer flags, but
                    // it sets no separate set-up flag.
                    object footerPageCount = m_printSettingsHandler.GetChapterValue(contentChapterIndex, DtAttribute.IsFooterLayoutedPageCount);

                    if (headerPageCount != null && footerPageCount != null)
                    {
                        // Example: both true gives true and both false gives false. True and false
                        // leaves the value null.
                        if ((bool)headerPageCount == (bool)footerPageCount)
                        {
                            contentsInformation.IsHeaderFooterLayoutedPageCount = (bool)headerPageCount;
                        }
                    }
                    else if (headerPageCount != null && (bool)headerPageCount)
                    {
                        // Example: headerPageCount true with footerPageCount null gives true.
                        // headerPageCount false with footerPageCount null leaves null, because
                        // false on a single side is never promoted.
                        contentsInformation.IsHeaderFooterLayoutedPageCount = true;
                    }
                    else if (footerPageCount != null && (bool)footerPageCount)
                    {
                        contentsInformation.IsHeaderFooterLayoutedPageCount = true;
                    }
                }
            }
            finally
            {
                // The end log runs in finally, so an exception from the font list or print
                // settings still logs the partly filled object.
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsHandler.GetContentsInformation", "Return = {0}", contentsInformation);
            }
            return contentsInformation;
        }

        /// <summary>
        /// 目次ページに指定された用紙情報を取得する
        /// </summary>
        /// <returns>目次ページの用紙情報</returns>
        public Size GetContentsPaperSize()
        {
            // Starts as an empty Size, which is what gets logged if a check below throws before a
            // size is assigned.
            Size paperSize = new Size();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsHandler.GetContentsPaperSize");

                CDtDocumentStructureEditor editDocument = m_binderFile.EditDocument;
                // The orientation comes from the cached settings, not from the document. This
                // method therefore depends on CacheContentsInformation having run, as
                // LayoutContents, which calls it, also does.
                CDtContentsSettings contentsSettings = m_contentsInformation.Settings;
                // A cached orientation of None is rejected before any paper size is looked up.
                if (DtPaperOrient.None == contentsSettings.PaperOrient)
                {
                    // 目次の向きが指定されていない。
                    throw new InvalidOperationException("目次設定の用紙の向きが不正です");
                }

                Size orgPaperSize;
                // The document's paper ID decides the base size. An ID of 0 takes the default
                // width and height, a mixed-paper ID is resolved through the current device, and
                // any other ID uses the document's own PaperWidth and PaperHeight.
                int usePaperID = (int)editDocument.GetDocumentValue(DtAttribute.PaperSize);
                if (0 == usePaperID)
                {
                    // デフォルトサイズを割り当てる
                    orgPaperSize = new Size(m_defaultSettings.PaperWidth, m_defaultSettings.PaperHeight);
                }
                else if (CDtMixedPaperInformation.IsMixedPaper(usePaperID))
                {
                    // 任意設定用紙なら原寸法サイズをもとめる
                    int convertedPaperId = CDtConflictUtility.GetFixedPaperSizeID(m_binderFile.CurrentDevice, usePaperID, DtComponentMixedPaper.SmallPaper);
                    // For mixed paper, the small-paper component is converted to a fixed paper ID,
                    // and its width and height are looked up on the current device.
                    var outerPaperSize = m_binderFile.CurrentDevice.GetMatchingPaperSize(convertedPaperId);
                    orgPaperSize = new Size(outerPaperSize.Value.Width, outerPaperSize.Value.Height);
                }
                else
                {
                    // 印刷物サイズを割り当てる
                    orgPaperSize = new Size((int)editDocument.GetDocumentValue(DtAttribute.PaperWidth), (int)editDocument.GetDocumentValue(DtAttribute.PaperHeight));
                }

                // 目次ページ用紙サイズチェック
                if (CDtImportHelper.IsOverMaxPageSize(orgPaperSize.Width, orgPaperSize.Height))
                {
                    // The size limit is checked on the unrotated base size, before any landscape
                    // swap, so a rotated page that passes here is still within the limit.
                    throw new CDtPageSizeOverException("MBL", 6);
                }

                // Example: a base size of 210 x 297 with Landscape becomes 297 x 210. Every
                // orientation other than Landscape keeps the base size unchanged.
                if (DtPaperOrient.Landscape == contentsSettings.PaperOrient)
                {
                    // 横向きなので高さと幅をひっくり返す
                    paperSize = new Size(orgPaperSize.Height, orgPaperSize.Width);
                }
                else
                {
                    // 縦向きなので印刷物のサイズと同じになる
                    paperSize = orgPaperSize;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsHandler.GetContentsPaperSize", "Return = {0}", paperSize);
            }
            return paperSize;
        }

        /// <summary>
        /// 目次の目次のパラメータをキャッシュする
        /// </summary>
        /// <param name="i_contentsInformation">編集後の目次に関するパラメータ</param>
        public void CacheContentsInformation(CDtContentsInformation i_contentsInformation)
        {
            try
            {
                // The start log records the argument before the null check, and the finally block
                // logs the end even when that check throws.
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsHandler.CacheContentsInformation", "Argument1 = {0}", i_contentsInformation);

                if (i_contentsInformation == null)
                {
                    throw new ArgumentNullException("i_contentsInformation");
                }
                // The cache holds the result of Clone() rather than the caller's own reference.
                // Later edits the caller makes to that reference therefore do not reach
                // ApplySettings or LayoutContents through it.
                this.m_contentsInformation = i_contentsInformation.Clone() as CDtContentsInformation;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsHandler.CacheContentsInformation");
            }
        }

        /// <summary>
        /// メモリ上の印刷物にキャッシュされた目次の設定を適用する
        /// </summary>
        public void ApplySettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsHandler.ApplySettings");

                // ApplySettings cannot run before CacheContentsInformation has stored something.
                if (this.m_contentsInformation == null)
                {
                    throw new InvalidOperationException("m_contentsInformationがnull");
                }

                //目次の設定を適用する。
                this.m_binderFile.EditDocument.SetContentsSettings(m_contentsInformation.Settings);

                //目次見出しの設定を適用する。
                int chapterCount = m_binderFile.EditDocument.GetChapterCount();

                // Flags are matched to chapters in one of two ways. With fewer flags than
                // chapters, they cover only the non-contents chapters in order. Example: chapters
                // A, TOC, B with flags [true, false] make A visible and B hidden, and TOC is left
                // untouched. With more flags than chapters, neither branch runs, so visibility is
                // left as it was, but print settings are still applied.
                if (m_contentsInformation.VisibilityChapters.Count < chapterCount)
                {
                    //目次が置かれた章とbinderの章の数が合わない。
                    //目次以外の章を対象にしなければならない。


                    int visibilityChaptersIndex = 0;
                    for (int chapterIndex = 0; chapterIndex < chapterCount; ++chapterIndex)
                    {
                        //目次の章は取得しない
                        if (!this.m_binderFile.EditDocument.IsContentsChapter(chapterIndex))
                        {
                            // visibilityChaptersIndex advances only on non-contents chapters. This
                            // keeps it aligned with a list that leaves out the contents chapter.
                            bool visibilityChapter = m_contentsInformation.VisibilityChapters[visibilityChaptersIndex];

                            var editChapter = this.m_binderFile.EditDocument.GetChapter(chapterIndex) as CDtChapter;
                            editChapter.ContentsVisibility = visibilityChapter ? DtContentsVisibility.Visible : DtContentsVisibility.Hidden;
                            visibilityChaptersIndex++;
                        }
                    }
                }
                else if (m_contentsInformation.VisibilityChapters.Count == chapterCount)
                {
                    // With equal counts the mapping is one-to-one and includes the contents
                    // chapter, matching the list that GetContentsInformation produces.
                    for (int chapterIndex = 0; chapterIndex < chapterCount; ++chapterIndex)
                    {
                        var editChapter = this.m_binderFile.EditDocument.GetChapter(chapterIndex) as CDtChapter;

                        bool visibilityChapter = m_contentsInformation.VisibilityChapters[chapterIndex];
                        editChapter.ContentsVisibility = visibilityChapter ? DtContentsVisibility.Visible : DtContentsVisibility.Hidden;
                    }
                }

                //印刷設定の変更
                this.applyPrintSettings();
            }
            finally
            {
                // Print settings are applied only after the contents settings and visibility have
                // been written. The end log is written even if any of those steps throws.
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsHandler.ApplySettings");
            }
        }

        /// <summary>
        /// 目次のページをレイアウトする
        /// </summary>
        /// <returns>目次のページ数</returns>
        public int LayoutContents()
        {
            int pageCount = default(int);
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsHandler.LayoutContents");

                if (this.m_contentsInformation == null)
                {
                    // Layout works only from cached information.
                    throw new InvalidOperationException("i_contentsInformationがnull");
                }
                CDtDocumentStructureEditor editDocument = m_binderFile.EditDocument;
                // The paper size is resolved first, so a None orientation or an oversized page
                // throws before the maker is touched.
                Size paperSize = this.GetContentsPaperSize();
                CDtContentsSettings contentsSettings = m_contentsInformation.Settings;

                List<string> visibilityChapterTexts = new List<string>();

                // VisibilityChapters is indexed directly by chapter index here, so it is read as
                // one flag per chapter, in the form GetContentsInformation produces. Example:
                // flags [true, false, true] for chapters Intro, TOC, Body give the list [Intro,
                // Body].
                for (int chapterIndex = 0; chapterIndex < editDocument.GetChapterCount(); chapterIndex++)
                {
                    //目次に表示される章のみを取得する
                    if (m_contentsInformation.VisibilityChapters[chapterIndex])
                    {
                        var chapter = editDocument.GetChapter(chapterIndex) as CDtChapter;
                        visibilityChapterTexts.Add(chapter.Name);
                    }
                }

                // Initialize is called before every Layout, so each layout starts from a freshly
                // initialized maker rather than from a previous run.
                this.m_contentsMaker.Initialize();
                // The returned page count comes straight from the maker. It is logged in finally
                // and stays 0 if anything before this line throws.
                pageCount = this.m_contentsMaker.Layout(paperSize, contentsSettings, m_contentsInformation.Title, visibilityChapterTexts.AsReadOnly());
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsHandler.LayoutContents", "Return = {0}", pageCount);
            }
            return pageCount;
        }

        /// <summary>
        /// 目次のページをPDF描画する
        /// </summary>
        public bool DrawContetns()
        {
            // result stays true unless Draw returns otherwise. That is also the value logged when
            // an exception escapes before Draw runs.
            bool result = true;
            CDtPrepressCreator prepressCreator = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtContentsHandler.DrawContetns");
                // A new prepress creator is made on every call, and the outer finally disposes of
                // it even when drawing throws.
                prepressCreator = new CDtPrepressCreator(m_binderFile, this.m_binderLibrarySettings);
                prepressCreator.IsActive = true;
                ReadOnlyCollection<CDtPrepress> prepresses = prepressCreator.Create(true);

                //目次を描画するページIndexを作成する。
                List<int> tableOfContentsDrawingPageIndex = new List<int>();


                var editDocument = this.m_binderFile.EditDocument;

                for (int chapterIndex = 0; chapterIndex < editDocument.GetChapterCount(); chapterIndex++)
                {
                    var chapter = editDocument.GetChapter(chapterIndex) as CDtChapter;
                    // Only the first chapter of type StandardContents receives the contents. If that
                    // chapter has no pages, the list stays empty and the method throws below.
                    if (chapter.ChapterContentsType == DtChapterContentsType.StandardContents)
                    {
                        int chapterPageCount = chapter.Pages.Count;
                        if (chapterPageCount <= 0)
                        {
                            //目次の表示のある章に頁がない。
                            break;
                        }
                        // Page indexes are document-wide, starting at the chapter's first page.
                        // Example: a first page index of 12 with 3 pages gives [12, 13, 14].
                        int firstPageIndexInChapter = editDocument.GetFirstPageIndexInChapter(chapterIndex);
                        for (int chapterPage = 0; chapterPage < chapterPageCount; chapterPage++)
                        {
                            tableOfContentsDrawingPageIndex.Add(firstPageIndexInChapter + chapterPage);
                        }
                        break;
                    }
                }
                // This branch is also reached when no chapter is of type StandardContents at all.
                if (tableOfContentsDrawingPageIndex.Count == 0)
                {
                    //目次のページが取得できていない
                    throw new InvalidOperationException("目次の章またはページが存在しません.");
                }

                // isActiveFontReuse records whether StartFontReuse succeeded. If it throws, the
                // exception is caught and drawing goes ahead without font reuse, and EndFontReuse
                // is then never called.
                bool isActiveFontReuse = false;
                try
                {
                    // フォント個別の描画を開始する
                    this.m_binderFile.Document.StartFontReuse();
                    isActiveFontReuse = true;
                }
                catch
                {
                }

                try
                {
                    // Draw receives the page indexes, the prepress collection and the cached
                    // PageNumbering setting. Its boolean result is what this method returns.
                    result = m_contentsMaker.Draw(m_binderFile.Document, tableOfContentsDrawingPageIndex, m_binderFile.EditDocument, prepresses, m_contentsInformation.Settings.PageNumbering);
                }
                finally
                {
                    // EndFontReuse runs in finally, so font reuse ends even when Draw throws, but
                    // only if it was actually started.
                    if (isActiveFontReuse)
                    {
                        // フォント個別の描画を終了する
                        this.m_binderFile.Document.EndFontReuse();
                    }
                }
            }
            finally
            {
                // The creator is disposed before the end log is written, on both the success path
                // and the exception path.
                if (prepressCreator != null)
                {
                    prepressCreator.Dispose();
                    prepressCreator = null;
                }
                CDtDefines.LOGGER.LogFunctionEnd("CDtContentsHandler.DrawContetns", "Return = {0}", result);
            }
            return result;
        }

        #endregion

        #region privateメソッド

        /// <summary>
        /// 印刷設定の変更を行う
        /// </summary>
        private void applyPrintSettings()
        {
            // The log name is built from the class-name constant and CIwLogger.GetMethodName, and
            // the local start/end log calls use it.
            string localLogMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("applyPrintSettings");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(localLogMethodName);

                // ライブラリが管理する章ページ毎印刷設定の変更
                var editDocument = this.m_binderFile.EditDocument;

                // If the document does not lay out page numbers, no chapter print setting is
                // changed, matching the gate used in GetContentsInformation.
                if ((bool)editDocument.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPage))
                {
                    // 目次があったらヘッダー/フッタの設定を変更する
                    int chapterCount = editDocument.GetChapterCount();
                    for (int chapterIndex = 0; chapterIndex < chapterCount; ++chapterIndex)
                    {
                        var chapter = editDocument.GetChapter(chapterIndex) as CDtChapter;

                        // Every path inside this block leaves the loop, so only the first chapter
                        // of type StandardContents is changed.
                        if (chapter.ChapterContentsType == DtChapterContentsType.StandardContents)
                        {
                            bool locked = false;
                            // These are the chapter's own values before any change. A null means
                            // the chapter has no value of its own.
                            object header = m_printSettingsHandler.GetChapterValue(chapterIndex, DtAttribute.IsHeaderLayoutedPage);
                            object footer = m_printSettingsHandler.GetChapterValue(chapterIndex, DtAttribute.IsFooterLayoutedPage);

                            // どちらも設定がないので特に何もやらなくていい。
                            if (header == null && footer == null && m_contentsInformation.IsHeaderFooterLayoutedPage == true)
                            {
                                locked = true;
                            }

                            if (locked)
                            {
                                break;
                            }

                            // 目次のヘッダー/フッター印刷設定を適用する
                            if (m_contentsInformation.IsHeaderFooterLayoutedPage != null)
                            {
                                // A side that has its own value is overwritten with the cached
                                // value. A side with no value is written only when the cached
                                // value is false. Example: header null, footer true and cached
                                // true leaves the header unset and sets the footer to true. A
                                // cached false sets both to false.
                                if (header != null || !m_contentsInformation.IsHeaderFooterLayoutedPage.Value)
                                {
                                    m_printSettingsHandler.SetChapterValue(chapterIndex, DtAttribute.IsHeaderLayoutedPage, m_contentsInformation.IsHeaderFooterLayoutedPage.Value);
                                    // The local header and footer are updated to what was written,
                                    // so the page-count step below sees the new values and not the
                                    // ones read earlier.
                                    header = m_contentsInformation.IsHeaderFooterLayoutedPage.Value;
                                }
                                if (footer != null || !m_contentsInformation.IsHeaderFooterLayoutedPage.Value)
                                {
                                    m_printSettingsHandler.SetChapterValue(chapterIndex, DtAttribute.IsFooterLayoutedPage, m_contentsInformation.IsHeaderFooterLayoutedPage.Value);
                                    footer = m_contentsInformation.IsHeaderFooterLayoutedPage.Value;
                                }
                            }

                            // A null page-count value means the chapters had no common setting, so
                            // page-count printing is left as it is.
                            if (m_contentsInformation.IsHeaderFooterLayoutedPageCount == null)
                            {
                                break;
                            }
                            else
                            {
                                // 目次のページ数印刷の設定を変更する
                                applyHeaderFooterPageCountSettings(chapterIndex, header, footer);
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(localLogMethodName);
            }
        }

        /// <summary>
        /// 目次のヘッダー/フッター/ノンブル印刷の変更
        /// </summary>
        /// <param name="i_contentsIndex"> 目次がライブラリが管理するインデックスが何番目か</param>
        /// <param name="i_isHeaderLayoutedPageValue"> 目次ページのヘッダー、nullだったらなし（bool？）</param>
        /// <param name="i_isFooterLayoutedPageValue"> 目次ページのフッター、nullだったらなし（bool？）</param>
        private void applyHeaderFooterPageCountSettings(int i_contentsIndex, object i_isHeaderLayoutedPageValue, object i_isFooterLayoutedPageValue)
        {
            string localLogMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("applyHeaderFooterPageCountSettings");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(localLogMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_contentsIndex, i_isHeaderLayoutedPageValue, i_isFooterLayoutedPageValue);
                // Both sides default to being written. They can only be switched off when there is
                // no common header/footer value.
                bool onHeader = true;
                bool onFooter = true;

                if (m_contentsInformation.IsHeaderFooterLayoutedPage == null)
                {
                    // 部全体単位・部数単位だったら
                    if (i_isHeaderLayoutedPageValue == null || (((bool)i_isHeaderLayoutedPageValue == true) && m_contentsInformation.IsHeaderFooterLayoutedPageCount.Value == false))
                    {
                        onHeader = false;
                    }
                    if (i_isFooterLayoutedPageValue == null || (((bool)i_isFooterLayoutedPageValue == true) && m_contentsInformation.IsHeaderFooterLayoutedPageCount.Value == false))
                    {
                        onFooter = false;
                    }
                }

                // Even with onHeader true, a side with no header/footer value gets no page-count
                // write. Reading IsHeaderFooterLayoutedPageCount.Value relies on
                // applyPrintSettings calling this method only when that value is non-null.
                if (onHeader && i_isHeaderLayoutedPageValue != null)
                {
                    //部全体
                    m_printSettingsHandler.SetChapterValue(i_contentsIndex, DtAttribute.IsHeaderLayoutedPageCount, m_contentsInformation.IsHeaderFooterLayoutedPageCount.Value);
                }
                if (onFooter && i_isFooterLayoutedPageValue != null)
                {
                    // 部全体
                    m_printSettingsHandler.SetChapterValue(i_contentsIndex, DtAttribute.IsFooterLayoutedPageCount, m_contentsInformation.IsHeaderFooterLayoutedPageCount.Value);
                }
            }
            finally
            {
                // The local end log is written even if one of the SetChapterValue calls throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd(localLogMethodName);
            }
        }
        #endregion
    }
}
