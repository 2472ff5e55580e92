/*
 * Lays out a table of contents in a coordinate system whose Y grows upward: a title, then for each
 * chapter an optional number sign, the chapter name, a dotted lead line and a page number.
 * PreLayout resets state and places the title, signs and names, leaving placeholder lead-line and
 * page-number records. Layout needs PreLayout to have run first, and then places the page numbers
 * and the lead lines. All text goes through layoutText, which moves glyphs that fall below the
 * drawing area onto a new contents page and files each glyph into that page's CDtDrawContents. The
 * fields m_layoutPoint, m_contentsPageNumber and m_currentDrawContents carry the cursor and the
 * current page between these calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Text;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Binder.Contents
{
    /// <summary>
    /// 目次のレイアウト作成クラス
    /// </summary>
    internal class CDtContentsLayoutMaker
    {
        #region 定数宣言

        /// <summary>
        /// タイトルテキストのフォントサイズスケール
        /// </summary>
        /// <remarks>
        /// フォントサイズに掛ける値
        /// </remarks>
        private const double TITLE_TEXT_FONT_SIZE_SCALE = 1.5;

        /// <summary>
        /// タイトルから章目次間の行間スケール
        /// </summary>
        /// <remarks>
        /// 行高に掛ける値
        /// </remarks>
        private const double TITLE_TO_CHAPTER_CONTENTS_LINE_SPACEING = 1.5;

        /// <summary>
        /// 章目次間の行間スケール
        /// </summary>
        /// <remarks>
        /// 行高に掛ける値
        /// </remarks>
        private const double CHAPTER_TO_CHAPTER_LINE_SPACEING = 1.5;

        /// <summary>
        /// テキストの行間スケール
        /// </summary>
        /// <remarks>
        /// 行高に掛ける値
        /// </remarks>
        private const double NORMAL_LINE_SPACEING = 1.0;

        /// <summary>
        /// 章目次から次目次までの行間スケール
        /// </summary>
        /// <remarks>
        /// 行高に掛ける値
        /// </remarks>
        private const double CHAPTER_CONTENTS_TO_NEXT_CONTENTS_LINE_SPACEING = 1.0;

        #endregion

        #region 列挙型定義

        /// <summary>
        /// 目次要素
        /// </summary>
        public enum DtContentElement
        {
            /// <summary>
            /// タイトル
            /// </summary>
            Title = 0,

            /// <summary>
            /// 先頭記号
            /// </summary>
            HeaderSign = 1,

            /// <summary>
            /// 章名
            /// </summary>
            ChapterName = 2,

            /// <summary>
            /// リード線
            /// </summary>
            LeadLine = 3,

            /// <summary>
            /// ページ番号
            /// </summary>
            PageNo = 4,
        };

        #endregion

        #region メンバ変数宣言

        /// <summary>
        /// 目次設定情報
        /// </summary>
        private CDtContentsSettings m_contentsSettings;

        /// <summary>
        /// フォント設定情報
        /// </summary>
        private CDtFontSettings m_fontSettings;

        /// <summary>
        /// レイアウト目次情報
        /// </summary>
        private CDtLayoutContents m_layoutContents;

        /// <summary>
        /// 描画用目次データリスト
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        private List<CDtDrawContents> m_drawContentsList;

        /// <summary>
        /// 描画可能領域
        /// </summary>
        private Rectangle m_drawingArea;

        /// <summary>
        /// レイアウト開始位置
        /// </summary>
        /// <remarks>
        /// ２バイト文字列の左下位置
        /// </remarks>
        private Point m_layoutPoint;

        /// <summary>
        /// 描画目次ページ番号
        /// </summary>
        private int m_contentsPageNumber;

        /// <summary>
        /// 章名のレイアウト可能領域の右端位置
        /// </summary>
        private int m_layoutChapterNameRightLimit;

        /// <summary>
        /// 現在描画目次データ
        /// </summary>
        private CDtDrawContents m_currentDrawContents;

        /// <summary>
        /// ピリオドの文字幅
        /// </summary>
        private int m_periodWidth;

        /// <summary>
        /// スペースの文字幅
        /// </summary>
        private int m_spaceWidth;

        /// <summary>
        /// ドキュメントサイズ
        /// </summary>
        private Size m_documentSize;
        #endregion

        #region コンストラクタ／デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtContentsLayoutMaker()
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name);

            // Only the draw-contents list is created here; every other field keeps its default
            // until PreLayout assigns it, so Layout depends on PreLayout having run first on the
            // same instance.
            try
            {
                // フィールドを初期化する
                m_drawContentsList = new List<CDtDrawContents>();
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                // Each method here follows the same pattern: log the exception, then rethrow with
                // a bare throw so the caller sees the original exception and stack trace, while
                // the finally block writes the end log in both the normal and the failing case.
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// レイアウトの仮配置を行う
        /// </summary>
        /// <param name="i_documentSize">ドキュメントサイズ</param>
        /// <param name="i_contentsSettings">目次設定</param>
        /// <param name="i_title">目次タイトル名</param>
        /// <param name="i_chapterNameList">章名リスト</param>
        public void PreLayout(
            Size i_documentSize,
            CDtContentsSettings i_contentsSettings,
            string i_title,
            ReadOnlyCollection<string> i_chapterNameList)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                i_documentSize,
                i_contentsSettings,
                i_title,
                i_chapterNameList);

            try
            {
                // 引数チェック
                if (i_contentsSettings == null)
                {
                    // The null checks run before any field is reset, so a call rejected here
                    // leaves the results of the previous layout in place.
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_contentsSettings");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                // Only null is rejected; an empty title passes this check and is simply not laid
                // out further down.
                if (i_title == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_title");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                // An empty chapter list is allowed and yields a contents with only the title, or
                // with no draw pages at all when the title is empty too.
                if (i_chapterNameList == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_chapterNameList");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }

                // メンバ変数を設定(使いまわせるように)
                m_contentsPageNumber = 1;                   // 描画目次ページ番号
                // Clearing and nulling here lets one instance be reused: the first glyph laid out
                // after this point creates page 1's CDtDrawContents, matching the page number
                // reset just above.
                m_drawContentsList.Clear();                 // 描画用目次データリスト
                m_currentDrawContents = null;               // 現在描画目次データ
                // m_documentSize must be set before any layoutText call, because layoutText uses
                // it to turn the drawing area's top and bottom into Y-up coordinates.
                m_documentSize = i_documentSize;            // ドキュメントサイズ

                // 描画可能領域を計算
                m_drawingArea = 
                    CDtContentsLayoutMaker.getContentsDrawingArea(
                    i_documentSize.Width, i_documentSize.Height);


                // 章名のレイアウト可能領域の右端位置を計算
                m_layoutChapterNameRightLimit = 
                    (int)Math.Floor(i_documentSize.Width * 0.7);

                // 設定系
                m_contentsSettings = i_contentsSettings;    // 目次設定
                // Every glyph measurement below reads m_fontSettings, so it is assigned before
                // getCharacterWidth and the layout calls; each private method throws
                // InvalidOperationException if it is still null.
                m_fontSettings
                    = i_contentsSettings.FontSettings;       // フォント設定
                // The starting cursor is the drawing area's left edge and its top margin in Y-up
                // terms. Example: a 595×842 document gives a drawing area of (59,84)–(536,758), so
                // the cursor starts at (59, 842 − 84 = 758), and the chapter-name right limit is
                // floor(595 × 0.7) = 416.
                m_layoutPoint = new Point(
                    m_drawingArea.Left,
                    i_documentSize.Height - m_drawingArea.Top);

                // 目次データクラス初期化
                m_layoutContents = new CDtLayoutContents();

                // 文字の描画サイズを予め求めておく
                m_spaceWidth = getCharacterWidth(" ");
                // Space and period widths are measured once per PreLayout with the current font:
                // the space width offsets each lead line from its chapter name and is the gap
                // Layout keeps before page numbers, and the period width sets how many dots fit in
                // a lead line.
                m_periodWidth = getCharacterWidth(".");

                // タイトルのレイアウト
                if (!String.IsNullOrEmpty(i_title))
                {
                    // layoutTitle moves m_layoutPoint below the title, so the chapter entries
                    // start under it; with no title they start at the initial cursor.
                    layoutTitle(i_title);
                }


                // 章名リストの登録数回レイアウトする
                for (int i = 0; i < i_chapterNameList.Count; i++)
                {
                    // Chapters are numbered from 1 for the header sign, and each call leaves
                    // m_layoutPoint at the start of the next entry, so the entries must be laid
                    // out in list order.
                    layoutChapterContent(
                        i + 1,
                        i_chapterNameList[i]);
                }
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// レイアウトを行う
        /// </summary>
        /// <param name="i_chapterPageNoList">章ページ番号リスト</param>
        public void Layout(ReadOnlyCollection<string> i_chapterPageNoList)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0}",
                i_chapterPageNoList);

            try
            {
                // 引数チェック
                if (i_chapterPageNoList == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_chapterPageNoList");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                // m_layoutContents is created only in PreLayout, so calling Layout first fails
                // here with a NullReferenceException, which is logged and rethrown.
                ReadOnlyCollection<CDtLayoutChapter> chapters =
                    m_layoutContents.Chapters;
                // Page numbers are matched to chapters by position, so both lists must have the
                // same length; a mismatch throws CDtContentsLayoutException, constructed with the
                // parameter name.
                if (i_chapterPageNoList.Count != chapters.Count)
                {
                    CDtContentsLayoutException argNullEx
                        = new CDtContentsLayoutException("i_chapterPageNoList");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }

                // pageNoX starts at the right edge of the drawing area and only ever moves left;
                // after the loop it holds the smallest page-number X minus one space width among
                // the chapters that qualify below.
                int pageNoX = m_drawingArea.Right;
                for (int i = 0; i < chapters.Count; i++)
                {
                    CDtLayoutChapter chapter = chapters[i];
                    string pageNo = i_chapterPageNoList[i];
                    // A null or empty page number leaves that chapter's placeholder page-number
                    // record as it is, with no glyphs placed for it.
                    if (String.IsNullOrEmpty(pageNo))
                    {
                        continue;
                    }
                    // postLayoutPageNo replaces chapter.PageNo with the record built from the
                    // placed glyphs, so the X read on the next line is the placed position, not
                    // the placeholder at the right edge.
                    postLayoutPageNo(chapter, pageNo);
                    // Example: lead line at X=200, page-number record at X=520, space width 3: 200
                    // < 517, so pageNoX becomes min(536, 517) = 517.
                    if (chapter.LeadLine.Point.X <
                        (chapter.PageNo.Point.X - m_spaceWidth))
                    {
                        // Only chapters whose lead line starts more than one space left of their
                        // page number can pull the column left; the others keep their placed page
                        // number but do not move pageNoX.
                        pageNoX = Math.Min(pageNoX, (chapter.PageNo.Point.X - m_spaceWidth));
                    }
                }

                // ページ番号のX座標が代わっていたら再度計算する。
                if (!pageNoX.Equals(m_drawingArea.Right))
                {
                    // Lead lines are drawn only when pageNoX moved; if no chapter moved it, no
                    // chapter gets a lead line. Otherwise every chapter, including those skipped
                    // above, gets dots up to the same pageNoX, so all lead lines end at one
                    // column.
                    for (int i = 0; i < chapters.Count; i++)
                    {
                        CDtLayoutChapter chapter = chapters[i];
                        // Each call fills from that chapter's own lead-line start up to the common
                        // pageNoX, so the dotted run is shorter where the chapter name is longer.
                        postLayoutLeadLine(chapter, pageNoX);
                    }
                }

            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 描画目次情報リストを返す
        /// </summary>
        /// <returns>描画目次情報</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ReadOnlyCollection<CDtDrawContents> GetDrawContents()
        {
            // 戻り値
            ReadOnlyCollection<CDtDrawContents> drawContentsList = null;
            // 処理開始ログ
            CDtDefines.LOGGER.LogFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name);

            try
            {
                // AsReadOnly wraps the live list without copying it, so a later PreLayout that
                // clears and refills the list is visible through a collection returned earlier.
                drawContentsList = m_drawContentsList.AsReadOnly();
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    drawContentsList);
            }

            return drawContentsList;
        }

        /// <summary>
        /// 目次ページの総数を返す
        /// </summary>
        /// <returns>目次ページの総数</returns>
        public int GetContentsPageCount()
        {
            // 戻り値
            int count = 0;

            // 処理開始ログ
            CDtDefines.LOGGER.LogFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name);

            try
            {
                // One CDtDrawContents is added per contents page, when the first glyph of that
                // page is filed in layoutText, so the list count is the page count; before
                // PreLayout, or when nothing was laid out, it is 0.
                count = m_drawContentsList.Count;
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    count);
            }

            return count;
        }
        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Formats with the current culture and adds a prefix to the base object's string,
            // which for this class is its type name.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }

        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 目次の描画可能領域を計算する
        /// </summary>
        /// <param name="i_width">幅</param>
        /// <param name="i_height">高さ</param>
        /// <returns>領域</returns>
        private static Rectangle getContentsDrawingArea(
            int i_width,
            int i_height)
        {
            // 戻り値
            Rectangle drawingArea = Rectangle.Empty;
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                "CDtContentsLayoutMaker."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}",
                i_width,
                i_height);

            try
            {
                // 引数チェック
                if (i_width < 1)
                {
                    // Width and height must be at least 1; PreLayout passes the document size
                    // straight through, so a zero or negative size makes PreLayout fail here.
                    ArgumentOutOfRangeException argOutRangeEx
                        = new ArgumentOutOfRangeException("i_width");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argOutRangeEx.Message);
                    throw argOutRangeEx;
                }
                if (i_height < 1)
                {
                    ArgumentOutOfRangeException argOutRangeEx
                        = new ArgumentOutOfRangeException("i_height");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argOutRangeEx.Message);
                    throw argOutRangeEx;
                }

                // 描画可能領域を計算
                //    - 上下左右それぞれ1割の余白を取る
                int left = (int)Math.Floor(i_width * 0.1);
                int top = (int)Math.Floor(i_height * 0.1);
                // Margins are floored and the right and bottom edges are the size minus the same
                // margin, which keeps the area centred. Example: 595×842 gives left floor(59.5) =
                // 59, top floor(84.2) = 84, and FromLTRB(59, 84, 536, 758).
                drawingArea = Rectangle.FromLTRB(
                    left, top, i_width - left, i_height - top);
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtContentsLayoutMaker."
                    + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", drawingArea);
            }

            return drawingArea;
        }

        /// <summary>
        /// タイトルをレイアウトする
        /// </summary>
        /// <param name="i_title">タイトル</param>
        private void layoutTitle(string i_title)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0}",
                i_title);

            try
            {
                // 引数チェック
                if (i_title == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_title");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (m_fontSettings == null)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_fontSettingsがnull");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }

                // タイトルは通常のテキストフォントサイズよりも
                // 大きくする必要があるため、フォントサイズを調整する
                CDtFontSettings titleTextFontSetting
                    = new CDtFontSettings(
                    m_fontSettings.Font,
                    m_fontSettings.Size * TITLE_TEXT_FONT_SIZE_SCALE,
                    m_fontSettings.Color);

                // タイトルは左寄せ・ベースライン基準で配置する
                ReadOnlyCollection<CDtGlyphData> titleGlyphData =
                    CDtTextFormatter.AlignGlyphs(
                    i_title,
                    titleTextFontSetting,
                    m_layoutPoint,
                    int.MaxValue,
                    DtHorizontalAlignment.Left,
                    DtVerticalAlignment.Baseline,
                    NORMAL_LINE_SPACEING,
                    DtAngle.Angle0);

                // The title is built at one and a half times the normal font size (a 10-point font
                // gives 15 points) and then goes through layoutText like any other element, so a
                // title below the drawing area still moves to a new page and its glyphs are filed
                // with AddTitle.
                List<CDtLayoutData> titleLayoutDataList =
                    new List<CDtLayoutData>();
                CDtGlyphData layoutLotGlyph =
                    layoutText(
                    CDtContentsLayoutMaker.DtContentElement.Title,
                    titleLayoutDataList,
                    titleGlyphData,
                    DtHorizontalAlignment.Left,
                    DtVerticalAlignment.Baseline);
                // Only the first layout record becomes the title; if a page break split the title,
                // the later records are not kept in m_layoutContents, although their glyphs are
                // still in the draw contents.
                if (0 < titleLayoutDataList.Count)
                {
                    // Title stays unset when the title produced no record.
                    m_layoutContents.Title = titleLayoutDataList[0];
                }

                // 次は目次を表示する位置を確定する
                int y = layoutLotGlyph.Point.Y -
                    (int)Math.Floor(layoutLotGlyph.Size.Height * TITLE_TO_CHAPTER_CONTENTS_LINE_SPACEING);
                // The next cursor is one and a half title-glyph heights below the returned glyph's
                // Y. Example: last title glyph at Y=740 with height 18 gives 740 − floor(27) =
                // 713, and X returns to the left edge.
                m_layoutPoint =
                    new Point(m_drawingArea.Left, y);
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 章目次をレイアウトする
        /// </summary>
        /// <param name="i_chapterIndex">章のIndex</param>
        /// <param name="i_chapterName">章名</param>
        private void layoutChapterContent(
            int i_chapterIndex,
            string i_chapterName)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}",
                i_chapterIndex,
                i_chapterName);

            try
            {
                // 引数の確認
                if (i_chapterName == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_chapterName");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                // The steps below share m_layoutPoint as a cursor and must stay in this order: the
                // header sign moves it right, the chapter name reads it for its start and width
                // limit and moves it to its own end, and the lead-line and page-number
                // placeholders read that end position.
                if (m_fontSettings == null)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_fontSettingsがnull");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }

                // 章目次のレイアウト処理を行う前に、章目次データを初期化する
                CDtLayoutChapter layoutChapter = new CDtLayoutChapter();

                // 先頭記号
                layoutHeaderSign(layoutChapter, i_chapterIndex);

                // 章名
                layoutChapterName(
                    layoutChapter,
                    i_chapterName);

                // リード線
                previewLayoutLeadLine(layoutChapter);

                // ページの仮配置
                previewLayoutPageNo(layoutChapter);

                // 章目次データをレイアウト目次情報に追加
                m_layoutContents.AddChapterContents(layoutChapter);

                // 次は次章名を表示する位置を確定する
                // 章目次間の改行幅（章目次と章目次の区切りで広くする）
                int lineHeight = getLineHeight();
                // lineHeight is the height of a space glyph; the next entry starts two line
                // heights below m_layoutPoint.Y, which here is the top of the chapter name's
                // returned glyph. Example: top 712 and line height 12 give 712 − 12 − floor(12 ×
                // 1.0) = 688.
                int y = m_layoutPoint.Y
                    - lineHeight
                    - (int)Math.Floor(lineHeight * CHAPTER_CONTENTS_TO_NEXT_CONTENTS_LINE_SPACEING);
                // X returns to the drawing area's left edge, so wherever the sign or name ended on
                // the line does not shift the next entry.
                m_layoutPoint =
                    new Point(m_drawingArea.Left, y);
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// レイアウト行の高さを取得する
        /// </summary>
        /// <returns>レイアウト行の高さ</returns>
        private int getLineHeight()
        {
            // 戻り値
            int height = 0;
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name);

            try
            {
                // スペースを渡して、高さだけ取得する
                string text = " ";

                // 描画文字の描画サイズを取得するグリフを取得する
                ReadOnlyCollection<CDtGlyphData> headerGlyphDataList
                    = CDtTextFormatter.AlignGlyphs(
                    text,
                    m_fontSettings,
                    m_layoutPoint,
                    int.MaxValue,
                    DtHorizontalAlignment.Left,
                    DtVerticalAlignment.Baseline,
                    NORMAL_LINE_SPACEING,
                    DtAngle.Angle0);

                // The space is placed at the current cursor through layoutText, so besides being
                // measured it is filed as a HeaderSign glyph in the current draw contents and goes
                // through the same page-break handling as real text.
                List<CDtLayoutData> layoutDataList =
                    new List<CDtLayoutData>();
                layoutText(
                    CDtContentsLayoutMaker.DtContentElement.HeaderSign,
                    layoutDataList,
                    headerGlyphDataList,
                    DtHorizontalAlignment.Left,
                    DtVerticalAlignment.Baseline);

                // layoutText flushes a record for the final glyph, and for a single glyph that
                // record's height is the glyph height: the anchor Y is Y + h and the lowest Y is
                // Y, so |Y − (Y + h)| = h.
                height = layoutDataList[0].Height;
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0}",
                    height);
            }

            return height;
        }

        /// <summary>
        /// テキスト情報を分析し最終行のグリフデータを返す
        /// </summary>
        /// <param name="i_contentElement">目次要素</param>
        /// <param name="i_layoutDataList">レイアウトデータのリスト</param>
        /// <param name="i_glyphDataList">グリフデータのリスト</param>
        /// <param name="i_horizontalAlignment">水平方向の基準</param>
        /// <param name="i_verticalAlignment">垂直方向の基準</param>
        /// <returns>レイアウトしたグリフデータの最終行のグリフ</returns>
        private CDtGlyphData layoutText(
                              CDtContentsLayoutMaker.DtContentElement i_contentElement,
                              List<CDtLayoutData> i_layoutDataList,
                              ReadOnlyCollection<CDtGlyphData> i_glyphDataList,
                              DtHorizontalAlignment i_horizontalAlignment,
                              DtVerticalAlignment i_verticalAlignment)
        {
            // 戻り値
            CDtGlyphData lastGlyphData = null;
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                i_contentElement,
                 i_layoutDataList,
                 i_glyphDataList,
                 i_horizontalAlignment,
                 i_verticalAlignment);

            try
            {
                // 引数チェック
                if (i_layoutDataList == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_layoutDataList");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (i_glyphDataList == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_glyphDataList");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (m_fontSettings == null)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_fontSettingsがnull");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }
                // The drawing area must already have been computed by PreLayout; Rectangle.Empty
                // is the field's value before that.
                if (m_drawingArea == Rectangle.Empty)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_drawingAreaがEmpty");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }

                // 描画上端位置（座標系は下から上）
                int iDrawTopPosY = m_documentSize.Height - m_drawingArea.Top;

                // 描画下端位置（座標系は下から上）
                int iDrawBottomPosY = m_documentSize.Height - m_drawingArea.Bottom;

                // iDrawTopPosY and iDrawBottomPosY are the area's top and bottom in Y-up terms;
                // for a height of 842 with area top 84 and bottom 758 they are 758 and 84.
                int newPageLimitPosY = 0; // 改ページ判定の基準位置
                // newLinePosY stays 0 until a page break and is then added to every following
                // glyph of this call; it is local, so the next call starts unshifted and relies on
                // m_layoutPoint already holding the shifted position.
                int newLinePosY = 0; // 次ページに送った場合のY方向のオフセット（0=基準位置）
                // glyphMinPosY tracks the lowest glyph Y seen so far in this call, and the code
                // treats a glyph at that Y as lying on the last line.
                int glyphMinPosY = int.MaxValue; // 描画文字の最下端位置
                int layoutMaxWidth = 0;  // レイアウト文字列の最大幅
                int glyphMaxWidth = 0;   // 描画文字幅の最大
                // builder collects the text of glyphs since the last flush and becomes the Text of
                // the next CDtLayoutData record.
                StringBuilder builder = new StringBuilder("");
                Point layoutPoint = m_layoutPoint;

                // Only the list is copied before reversing: the glyph objects are shared, and
                // their Point is overwritten below, so the caller's collection sees the final
                // positions. Glyphs are handled in the opposite order from the one AlignGlyphs
                // returned.
                List<CDtGlyphData> glyphDataList =
                    new List<CDtGlyphData>(i_glyphDataList);
                // 配置するグリフデータを逆順にする
                glyphDataList.Reverse();
                for (int i = 0; i < glyphDataList.Count; i++)
                {
                    CDtGlyphData glyphData = glyphDataList[i];
                    // isNeedAddLayoutData marks that a record must be flushed at this glyph, which
                    // happens on a page break or on the last glyph.
                    bool isNeedAddLayoutData = false;

                    // The first glyph processed sets the page-break limit and the anchor of the
                    // first record at its top (Y plus its height). Example: area top 758 and glyph
                    // height 12 give a limit of 758 − (int)18 = 740.
                    if (0 == i)
                    {
                        // 最初のグリフ
                        // 文字の高さの1.5倍分を描画上端から差し引いた位置を改ページ判定の基準とする
                        newPageLimitPosY
                            = (iDrawTopPosY - ((int)(glyphData.Size.Height * 1.5)));
                        layoutPoint =
                            new Point(
                            glyphData.Point.X,
                            glyphData.Point.Y + glyphData.Size.Height);
                    }

                    // layoutMaxWidth is the largest right edge (X + width) of the current record,
                    // used later for the record's width.
                    if (layoutMaxWidth < (glyphData.Point.X + glyphData.Size.Width))
                    {
                        // 文字列の右端の最大値を求める
                        layoutMaxWidth = (glyphData.Point.X + glyphData.Size.Width);
                    }

                    // 一番低い位置を求めておく
                    if (glyphData.Point.Y < glyphMinPosY)
                    {
                        // A new lowest Y is taken as the start of a new line, so the search for
                        // the rightmost glyph restarts.
                        glyphMinPosY = glyphData.Point.Y;

                        // 行が変わったので横幅の最大を初期化
                        glyphMaxWidth = 0;
                    }

                    // The returned glyph is the rightmost one on the lowest line, judged on the
                    // glyph coordinates before any page-break offset; callers put their next
                    // cursor at its right edge and top.
                    if ((glyphData.Point.Y <= glyphMinPosY)
                        && (glyphMaxWidth
                        < (glyphData.Point.X + glyphData.Size.Width)))
                    {
                        // 最終行で最も右にあるグリフを記録する
                        glyphMaxWidth =
                            (glyphData.Point.X + glyphData.Size.Width);

                        // lastGlyphData holds the glyph object itself, whose Point is overwritten
                        // with drawPoint a few lines below, so callers read the shifted position.
                        lastGlyphData = glyphData;
                    }

                    // drawPoint applies the offset left by any earlier page break in this call.
                    Point drawPoint
                        = new Point(
                        glyphData.Point.X,
                        glyphData.Point.Y + newLinePosY);

                    // A glyph moves to a new page only when it is below both the limit and the
                    // area's bottom; whenever the limit lies above the bottom, the bottom decides.
                    // Example: top 758, bottom 84, height 12: a glyph at Y=70 is below 740 and 84,
                    // so newLinePosY = 758 − (70 + 12) = 676 and it is drawn at Y=746, its top at
                    // 758.
                    if (drawPoint.Y < newPageLimitPosY
                        && drawPoint.Y < iDrawBottomPosY)
                    {
                        // 次のページに送る必要あり
                        isNeedAddLayoutData = true;

                        // 新しいオフセットを求める
                        newLinePosY = (iDrawTopPosY - (glyphData.Point.Y + glyphData.Size.Height));

                        // 次のページの先頭から配置するため、改ページ判定の基準も更新する
                        newPageLimitPosY
                            = (iDrawTopPosY
                            - ((int)(glyphData.Size.Height * 1.5)));
                        drawPoint = new Point(
                            glyphData.Point.X,
                            glyphData.Point.Y + newLinePosY);

                        // The page counter is shared across calls and is reset only in PreLayout;
                        // nulling m_currentDrawContents makes the code below create and append a
                        // new CDtDrawContents for the new page.
                        m_contentsPageNumber++;
                        m_currentDrawContents = null;
                    }

                    // グリフの描画位置を確定する
                    glyphData.Point = drawPoint;
                    // The last glyph always flushes, so every non-empty glyph list yields at least
                    // one record, and each page break adds one more record for the part before it.
                    if (i == (glyphDataList.Count - 1))
                    {
                        // 最後のグリフ
                        isNeedAddLayoutData = true;
                    }

                    if (isNeedAddLayoutData)
                    {
                        // The record covers the glyphs since the last flush: its anchor is that
                        // run's first glyph top, its width runs to the largest right edge, its
                        // height runs down to the lowest Y seen in this call, and its page number
                        // is the counter after any increment just made.
                        CDtLayoutData layoutData =
                            new CDtLayoutData();
                        layoutData.Text = builder.ToString();
                        layoutData.Point = layoutPoint;
                        layoutData.Width = Math.Abs(layoutMaxWidth - layoutPoint.X);
                        layoutData.Height = Math.Abs(glyphMinPosY - layoutPoint.Y);
                        layoutData.HorizontalAlignment = i_horizontalAlignment;
                        layoutData.VerticalAlignment = i_verticalAlignment;
                        layoutData.ContentsPageNumber = m_contentsPageNumber;
                        i_layoutDataList.Add(layoutData);

                        // After a flush the current glyph becomes the anchor of the next record,
                        // using its shifted position, and its right edge starts the next width;
                        // its own text is not appended.
                        builder = new StringBuilder();
                        layoutPoint =
                            new Point(
                            glyphData.Point.X,
                            glyphData.Point.Y + glyphData.Size.Height);
                        layoutMaxWidth =
                            (glyphData.Point.X + glyphData.Size.Width);
                    }
                    else
                    {
                        builder.Append(glyphData.Text);
                    }

                    // m_currentDrawContentsがnullなら、新規作成する
                    if (null == m_currentDrawContents)
                    {
                        // Pages are created on demand: the first glyph filed after PreLayout or
                        // after a page break adds a new CDtDrawContents, so once any glyph is
                        // filed the list count equals m_contentsPageNumber and page n sits at
                        // index n − 1.
                        m_currentDrawContents = new CDtDrawContents();
                        m_drawContentsList.Add(m_currentDrawContents);
                    }

                    // 描画目次情報のグリフリストに目次要素ごとに格納
                    if (null != m_currentDrawContents)
                    {
                        // Each glyph is filed under the element the caller passed; only Title
                        // takes an extra argument, which is always true here.
                        switch (i_contentElement)
                        {
                            case DtContentElement.Title:
                                m_currentDrawContents.AddTitle(
                                    glyphData,
                                    true);
                                break;
                            case DtContentElement.HeaderSign:
                                m_currentDrawContents.AddHeaderSign(
                                    glyphData);
                                break;
                            case DtContentElement.ChapterName:
                                m_currentDrawContents.AddChapterName(
                                    glyphData);
                                break;
                            case DtContentElement.LeadLine:
                                m_currentDrawContents.AddLeadLine(
                                    glyphData);
                                break;
                            case DtContentElement.PageNo:
                                m_currentDrawContents.AddPageNo(
                                    glyphData);
                                break;
                            // Any other element value is ignored, so its glyphs are positioned but
                            // not filed.
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    lastGlyphData);
            }

            // Callers use the result's Point and Size for their next cursor; it stays null when no
            // glyph qualified, for example with an empty list.
            return lastGlyphData;
        }

        /// <summary>
        /// 先頭記号をレイアウトする
        /// </summary>
        /// <param name="i_layoutChapter">レイアウト章</param>
        /// <param name="i_chapterIndex">章の番号</param>
        private void layoutHeaderSign(
            CDtLayoutChapter i_layoutChapter,
            int i_chapterIndex)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}",
                i_layoutChapter,
                i_chapterIndex);

            try
            {
                // 引数チェック
                if (i_layoutChapter == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_layoutChapter");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (m_fontSettings == null)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_fontSettingsがnull");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }

                // 章の先頭修飾を作成する
                string headerSign;
                // Applied yields the 1-based chapter number, a period and a space, formatted with
                // the current culture (index 3 gives "3. "); NotApplied yields nothing.
                switch (m_contentsSettings.HeaderSign)
                {
                    // なし
                    case DtContentsHeaderSign.NotApplied:
                        // An empty sign skips all glyph work below and leaves m_layoutPoint
                        // unchanged, so the chapter name starts at the cursor that PreLayout or
                        // the previous entry left.
                        headerSign = String.Empty;
                        break;
                    // 数字
                    case DtContentsHeaderSign.Applied:
                        headerSign
                            = String.Format(
                            CultureInfo.CurrentCulture,
                            "{0}. ",
                            i_chapterIndex);
                        break;
                    // それ以外
                    default:
                        // An undefined enum value makes the whole PreLayout fail.
                        throw new InvalidOperationException(
                            "未定義の先頭記号が指定されました。");
                }

                if (0 < headerSign.Length)
                {
                    // 先頭記号
                    ReadOnlyCollection<CDtGlyphData> headerGlyphDataList
                        = CDtTextFormatter.AlignGlyphs(
                        headerSign,
                        m_fontSettings,
                        m_layoutPoint,
                        int.MaxValue,
                        DtHorizontalAlignment.Left,
                        DtVerticalAlignment.Baseline,
                        NORMAL_LINE_SPACEING,
                        DtAngle.Angle0);

                    List<CDtLayoutData> layoutDataList =
                        new List<CDtLayoutData>();
                    CDtGlyphData newLineGlyphData = layoutText(
                        CDtContentsLayoutMaker.DtContentElement.HeaderSign,
                        layoutDataList,
                        headerGlyphDataList,
                        DtHorizontalAlignment.Left,
                        DtVerticalAlignment.Baseline);
                    // Only the first record is kept as the chapter's header sign.
                    if (0 < layoutDataList.Count)
                    {
                        // After this, the cursor moves to the right edge and top of the sign's
                        // returned glyph, where the chapter name starts.
                        i_layoutChapter.HeaderSign = layoutDataList[0];
                    }

                    // 次は章名を表示する位置を確定する
                    m_layoutPoint
                        = new Point(
                        newLineGlyphData.Point.X + newLineGlyphData.Size.Width,
                        newLineGlyphData.Point.Y + newLineGlyphData.Size.Height);
                }
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 章名をレイアウトする
        /// </summary>
        /// <param name="i_layoutChapter">レイアウト章</param>
        /// <param name="i_chapterName">章名</param>
        private void layoutChapterName(
            CDtLayoutChapter i_layoutChapter,
            string i_chapterName)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}",
                i_layoutChapter,
                i_chapterName);

            try
            {
                // 引数チェック
                if (i_layoutChapter == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_layoutChapter");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (i_chapterName == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_chapterName");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (m_fontSettings == null)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_fontSettingsがnull");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }

                // 章名のレイアウト可能な幅を求める
                int maxLength = m_layoutChapterNameRightLimit - m_layoutPoint.X;

                // 章名
                ReadOnlyCollection<CDtGlyphData> chapterNaneGlyphDataList
                    = CDtTextFormatter.AlignGlyphs(
                    i_chapterName,
                    m_fontSettings,
                    m_layoutPoint,
                    maxLength,
                    DtHorizontalAlignment.Left,
                    DtVerticalAlignment.Baseline,
                    TITLE_TEXT_FONT_SIZE_SCALE,
                    DtAngle.Angle0);

                // maxLength is the room from the cursor to the right limit: a limit of 416 and a
                // cursor at X=74 after the sign allow 342 units. The name is built with
                // TITLE_TEXT_FONT_SIZE_SCALE in the argument that the other AlignGlyphs calls fill
                // with NORMAL_LINE_SPACEING.
                List<CDtLayoutData> layoutDataList =
                    new List<CDtLayoutData>();
                CDtGlyphData chapterNaneLotGlyph
                    = layoutText(
                    CDtContentsLayoutMaker.DtContentElement.ChapterName,
                    layoutDataList,
                    chapterNaneGlyphDataList,
                    DtHorizontalAlignment.Left,
                    DtVerticalAlignment.Baseline);
                // Unlike the title and the sign, every record is kept, so a name split by a page
                // break is stored as several entries in order. After the loop the cursor moves to
                // the right edge and top of the returned glyph, which the lead-line placeholder
                // reads next.
                foreach (CDtLayoutData layoutData in layoutDataList)
                {
                    i_layoutChapter.AddChapterNameList(layoutData);
                }

                // 次はリード線を表示する位置を確定する
                m_layoutPoint
                    = new Point(
                    chapterNaneLotGlyph.Point.X + chapterNaneLotGlyph.Size.Width,
                    chapterNaneLotGlyph.Point.Y + chapterNaneLotGlyph.Size.Height);
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ番号を仮配置する
        /// </summary>
        /// <param name="i_layoutChapter">レイアウト章</param>
        private void previewLayoutPageNo(CDtLayoutChapter i_layoutChapter)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0}",
                i_layoutChapter);

            try
            {
                // Only a placeholder: no glyphs are created or filed. It records the drawing
                // area's right edge as X, the cursor Y left by the chapter name, and the current
                // contents page number, which postLayoutPageNo later uses to find the page's draw
                // contents.
                CDtLayoutData layoutData = new CDtLayoutData();
                layoutData.Point = new Point(
                    m_drawingArea.Right,
                    m_layoutPoint.Y);
                // Right alignment is what postLayoutPageNo passes back to AlignGlyphs, making the
                // placeholder X the right edge of the printed number.
                layoutData.HorizontalAlignment = DtHorizontalAlignment.Right;
                layoutData.VerticalAlignment = DtVerticalAlignment.Baseline;
                layoutData.ContentsPageNumber = m_contentsPageNumber;
                i_layoutChapter.PageNo = layoutData;
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ番号の最終配置を行う
        /// </summary>
        /// <param name="i_layoutChapter">レイアウト章</param>
        /// <param name="i_pageNoName">ページ番号</param>
        private void postLayoutPageNo(
            CDtLayoutChapter i_layoutChapter,
            string i_pageNoName)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}",
                i_layoutChapter,
                i_pageNoName);

            try
            {
                // 引数チェック
                if (i_layoutChapter == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_layoutChapter");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (i_pageNoName == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_pageNoName");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (m_fontSettings == null)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_fontSettingsがnull");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }

                // ページ番号
                // 右寄せで配置するため、開始位置を最大幅分だけ左にずらす
                Point pageNoPoint = new Point(
                    i_layoutChapter.PageNo.Point.X - int.MaxValue,
                    i_layoutChapter.PageNo.Point.Y);
                // The start point is moved left by int.MaxValue and the width passed is
                // int.MaxValue, so start plus width lands back on the placeholder X. Example: 536
                // − 2147483647 = −2147483111, and adding 2147483647 gives 536; the subtraction
                // stays in range while X is not negative.
                ReadOnlyCollection<CDtGlyphData> partlyPageNoGlyphList
                    = CDtTextFormatter.AlignGlyphs(
                    i_pageNoName,
                    m_fontSettings,
                    pageNoPoint,
                    int.MaxValue,
                    i_layoutChapter.PageNo.HorizontalAlignment,
                    i_layoutChapter.PageNo.VerticalAlignment,
                    NORMAL_LINE_SPACEING,
                    DtAngle.Angle0);

                List<CDtLayoutData> layoutDataList =
                    new List<CDtLayoutData>();

                // ページ番号は仮配置時の目次ページに描画するため、
                // 仮配置時の目次ページ番号から描画目次データを取得する
                m_currentDrawContents
                    = m_drawContentsList[i_layoutChapter.PageNo.ContentsPageNumber - 1];
                // The Left alignment passed here only goes into the new record; the glyph
                // positions already come from the right-aligned AlignGlyphs call above.
                CDtGlyphData newLineGlyphData = layoutText(
                    CDtContentsLayoutMaker.DtContentElement.PageNo,
                    layoutDataList,
                    partlyPageNoGlyphList,
                    DtHorizontalAlignment.Left,
                    DtVerticalAlignment.Baseline);
                // The placeholder is replaced by the placed record, whose X is what Layout
                // compares against the lead line.
                if (0 < layoutDataList.Count)
                {
                    // ページ番号の最終情報を取得する
                    i_layoutChapter.PageNo = layoutDataList[0];
                }

                // ページ番号を配置し終わったら次の配置位置を確定する
                m_layoutPoint
                    = new Point(
                    newLineGlyphData.Point.X + newLineGlyphData.Size.Width,
                    newLineGlyphData.Point.Y + newLineGlyphData.Size.Height);
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リード線の仮配置を行う
        /// </summary>
        /// <param name="i_layoutChapter">レイアウト章</param>
        private void previewLayoutLeadLine(CDtLayoutChapter i_layoutChapter)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0}",
                i_layoutChapter);

            try
            {
                // リード線の配置を一旦スペース分だけずらす
                CDtLayoutData layoutData = new CDtLayoutData();
                // The lead line starts one space width right of the cursor left by the chapter
                // name, on the same Y; a name ending at X=300 with a space width of 3 gives 303.
                layoutData.Point = new Point(
                    m_layoutPoint.X + m_spaceWidth,
                    m_layoutPoint.Y);
                layoutData.HorizontalAlignment = DtHorizontalAlignment.Left;
                layoutData.VerticalAlignment = DtVerticalAlignment.Baseline;
                layoutData.ContentsPageNumber = m_contentsPageNumber;
                // Until postLayoutLeadLine runs, this placeholder X is what Layout compares
                // against each placed page number, and its page number tells postLayoutLeadLine
                // where to file the dots.
                i_layoutChapter.LeadLine = layoutData;
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リード線の最終配置を行う
        /// </summary>
        /// <param name="i_layoutChapter">レイアウト章</param>
        /// <param name="i_pageNoAreaLeftPosition">ページ番号の領域の左端位置</param>
        private void postLayoutLeadLine(
            CDtLayoutChapter i_layoutChapter,
            int i_pageNoAreaLeftPosition)
        {
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}",
                i_layoutChapter,
                i_pageNoAreaLeftPosition);

            try
            {
                // 引数チェック
                if (i_layoutChapter == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_layoutChapter");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (m_fontSettings == null)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_fontSettingsがnull");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }

                // リード線が入る場所の長さを取得
                int leadLineDestOffset =
                    i_layoutChapter.LeadLine.Point.X;

                // Room for dots runs from the lead line's start to the shared column computed in
                // Layout; a start of 303 and a column of 517 leave 214.
                int leadLineDrawableLength
                    = i_pageNoAreaLeftPosition - leadLineDestOffset;

                // When the start already reaches the column or lies past it, nothing is placed and
                // the lead-line setting is not checked.
                if (0 < leadLineDrawableLength)
                {
                    // 「.」でリード線を引くことにする
                    StringBuilder leadLineBuilder
                        = new StringBuilder("");
                    switch (m_contentsSettings.LeadLine)
                    {
                        case DtContentsLeadLine.Applied:
                            // 引けるだけ「.」を入れる
                            int count = leadLineDrawableLength / m_periodWidth;
                            // Integer division drops a partial dot: 214 units with a period width
                            // of 4 give 53 dots, covering 212 units.
                            for (int i = 0; i < count; i++)
                            {
                                leadLineBuilder.Append(".");
                            }
                            break;
                        case DtContentsLeadLine.NotApplied:
                            // リード線を引かない
                            break;
                        // An undefined lead-line setting makes Layout fail.
                        default:
                            throw new InvalidOperationException(
                                "未定義のリード線が指定されました。");
                    }

                    // NotApplied leaves the builder empty, so no glyphs, record or cursor change
                    // follow.
                    if (0 < leadLineBuilder.Length)
                    {
                        // リード線
                        ReadOnlyCollection<CDtGlyphData> leadLineGlyphList =
                            CDtTextFormatter.AlignGlyphs(
                            leadLineBuilder.ToString(),
                            m_fontSettings,
                            i_layoutChapter.LeadLine.Point,
                            int.MaxValue,
                            DtHorizontalAlignment.Left,
                            DtVerticalAlignment.Baseline,
                            NORMAL_LINE_SPACEING,
                            DtAngle.Angle0);

                        // The dots are filed into the page recorded by the placeholder, in the
                        // same way as in postLayoutPageNo, so they sit with their chapter entry
                        // rather than on the newest page.
                        List<CDtLayoutData> layoutDataList =
                            new List<CDtLayoutData>();

                        // リード線は仮配置時の目次ページに描画するため、
                        // 仮配置時の目次ページ番号から描画目次データを取得する
                        m_currentDrawContents
                            = m_drawContentsList[i_layoutChapter.LeadLine.ContentsPageNumber - 1];
                        CDtGlyphData newLineGlyphData = layoutText(
                            CDtContentsLayoutMaker.DtContentElement.LeadLine,
                            layoutDataList,
                            leadLineGlyphList,
                            DtHorizontalAlignment.Left,
                            DtVerticalAlignment.Baseline);
                        // The placeholder is replaced by the placed record, and the cursor then
                        // moves to the right edge and top of the returned dot glyph.
                        if (0 < layoutDataList.Count)
                        {
                            // リード線の最終情報を取得する
                            i_layoutChapter.LeadLine = layoutDataList[0];
                        }

                        // リード線を配置し終わったら次の処理に移る
                        m_layoutPoint
                            = new Point(
                            newLineGlyphData.Point.X + newLineGlyphData.Size.Width,
                            newLineGlyphData.Point.Y + newLineGlyphData.Size.Height);
                    }
                }
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 文字の幅を取得する
        /// </summary>
        /// <param name="i_character">文字</param>
        /// <returns>文字の幅</returns>
        private int getCharacterWidth(string i_character)
        {
            // 戻り値
            int width = 0;
            // 処理開始ログ
            CDtDefines.LOGGER.LogLocalFunctionStart(
                this.GetType().Name + "."
                + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0}",
                i_character);

            try
            {
                // 引数チェック
                if (i_character == null)
                {
                    ArgumentNullException argNullEx
                        = new ArgumentNullException("i_character");
                    CDtDefines.LOGGER.LogError(
                        "{0}", argNullEx.Message);
                    throw argNullEx;
                }
                if (m_fontSettings == null)
                {
                    InvalidOperationException invalidOpEx
                        = new InvalidOperationException("m_fontSettingsがnull");
                    CDtDefines.LOGGER.LogError(
                        "{0}", invalidOpEx.Message);
                    throw invalidOpEx;
                }

                // グリフ情報を取得し、グリフ情報のサイズを足し合わせていく
                ReadOnlyCollection<CDtGlyphData> glyphDataList
                    = CDtTextFormatter.AlignGlyphs(
                    i_character,
                    m_fontSettings,
                    new Point(0, 0),
                    int.MaxValue,
                    DtHorizontalAlignment.Left,
                    DtVerticalAlignment.Baseline,
                    NORMAL_LINE_SPACEING,
                    DtAngle.Angle0);

                // The string is measured at the origin, so the result does not depend on the
                // cursor, and the widths of all returned glyphs are added together. Unlike
                // getLineHeight, this calls AlignGlyphs directly and neither files glyphs nor
                // touches the page state.
                for (int i = 0; i < glyphDataList.Count; i++)
                {
                    width += glyphDataList[i].Size.Width;
                }
            }
            catch (Exception exception)
            {
                // 例外発生のログ
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // 処理終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    width);
            }

            return width;
        }
        #endregion
    }
}
