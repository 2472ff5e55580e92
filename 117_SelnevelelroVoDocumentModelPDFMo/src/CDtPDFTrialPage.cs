/*
 * Measures vertical text by drawing it onto a large blank scratch page in an in-memory PDF
 * document and reading back the geometry the library reports. Initialize must run first: it builds
 * the document, adds one square page and keeps that page's contents editor, which every measuring
 * method uses through createText. GetVerticalTextSize returns an overall box. GetVerticalTextInfo
 * splits the text into runs of consecutive characters with the same resolved font and places them
 * relative to the first character. CanCreateVerticalText only tests whether the library accepts
 * the text, and Dispose tears everything down in the reverse order of Initialize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    #region 縦書き文字サイズ判別用PDF仮想ページクラス

    /// <summary>
    /// 縦書き文字サイズ判別用PDF仮想ページクラス
    /// </summary>
    internal class CDtPDFTrialPage : IDisposable
    {
        /// <summary>仮想ページサイズ(pt)幅・高さに共通</summary>
        private readonly IW_DALVINIA_FIXED TRIAL_PAPER_SIZE_TEXT_STAMP = (IW_DALVINIA_FIXED)CIwUnitConverter.MmToPt(5000);

        /// <summary>
        /// テキスト描画用仮想ページCIwDALVINIADocumentオブジェクト
        /// </summary>
        private CIwDALVINIADocument m_dalviniaDocument;

        /// <summary>
        /// テキスト描画用仮想ページCIwDALVINIAContentsEditorオブジェクト
        /// </summary>
        /// <remarks>
        /// CIwDALVINIADocument.AcquirePage()から取得できるCIwDALVINIAPageのGetContentsEditor()メソッドで取得
        /// </remarks>
        private CIwDALVINIAContentsEditor m_contentsEditor;

        /// <summary>多重破棄チェック用フラグ</summary>
        private bool m_disposed;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFTrialPage()
        {
            // The flag starts false, and Initialize clears it again after rebuilding, so an
            // instance can be initialized again after Dispose.
            m_disposed = false;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <exception cref="CIwAPIException">
        /// CNPLオブジェクトの初期化、もしくは仮想ページの作成に失敗した場合
        /// </exception>
        public void Initialize()
        {
            // 2回呼出しを想定していないが念のため
            if (m_dalviniaDocument != null)
            {
                // A second call first runs the normal teardown on the existing document and
                // library session, so the old page is released before the new one is made.
                Dispose(true);
            }

            // クラスインスタンス化
            m_dalviniaDocument = new CIwDALVINIADocument();
            m_contentsEditor = null;

            // 事前に仮想ページを作成
            m_dalviniaDocument.CNPLPDFLInit();
            // The library session is started before the document is created and opened; Dispose
            // reverses these steps and ends with CNPLPDFLTerm.
            m_dalviniaDocument.CreateDALVINIADocument();
            m_dalviniaDocument.Create(IwPageAcquireMode.AcquireModePage);
            m_disposed = false;

            CIwDALVINIAPage dalviniaPage = null;

            // テキスト作成用にページ追加
            m_dalviniaDocument.InsertWhitePage(-1, TRIAL_PAPER_SIZE_TEXT_STAMP, TRIAL_PAPER_SIZE_TEXT_STAMP);
            // The square page with side TRIAL_PAPER_SIZE_TEXT_STAMP is appended (index -1) to an
            // empty document, so it is page 0; Dispose releases page 0 to match this acquire.
            dalviniaPage = m_dalviniaDocument.AcquirePage(0);

            // テキスト用ページコンテンツエディタ取得
            IwPatternMatchingOption opt = IwPatternMatchingOption.PattarnMatching_Non;
            // Pattern matching is switched off for this editor, and every text object createText
            // makes is placed on this single page.
            m_contentsEditor = dalviniaPage.GetContentsEditor(ref opt);
        }

        /// <summary>
        /// 縦書き文字の縦横サイズを計算
        /// </summary>
        /// <param name="i_text">縦書き文字</param>
        /// <param name="i_fontSize">最大フォントサイズ</param>
        /// <param name="i_fontName">フォント名</param>
        /// <param name="i_isBold">太文字で表示するか</param>
        /// <param name="i_isItalic">斜体で表示するか</param>
        /// <param name="i_color">字色</param>
        /// <param name="i_defaultFontName">PDFモデル固有設定のFontデフォルト名</param>
        /// <param name="io_verticalTextPositionGap">縦書きテキストの行送りの補正値</param>
        /// <returns>縦書き文字のサイズ</returns>
        /// <exception cref="IWPDEX_W32_GDI">win32 gdi or pdfl wrapper errorの場合</exception>
        /// <exception cref="IWPDEX_ILLEGAL_PARAM">パラメータに異常が発生した場合</exception>
        /// <exception cref="InvalidOperationException">初期化(Initialize)前呼出しの場合</exception>
        public System.Windows.Size GetVerticalTextSize(
            string i_text,
            double i_fontSize,
            string i_fontName,
            bool i_isBold,
            bool i_isItalic,
            SolidColorBrush i_color,
            string i_defaultFontName,
            ref double io_verticalTextPositionGap)
        {
            // The check is on the document rather than m_disposed; Dispose sets the document to
            // null, so a disposed instance also gets this exception here.
            if (m_dalviniaDocument == null)
            {
                throw new InvalidOperationException("初期化されていません");
            }

            // Size.Empty is only a placeholder; both branches below assign a concrete size.
            Size returnSize = Size.Empty;
            if (!string.IsNullOrEmpty(i_text))
            {
                // The document's default font is brought up to date before the text object is
                // built, so it is in effect when createText runs.
                setVerticalDefaultFontName(i_defaultFontName);
                IW_DALVINIA_FIXED xLeft = 0;
                IW_DALVINIA_FIXED yTop = 0;
                IW_DALVINIA_FIXED xRight = 0;
                IW_DALVINIA_FIXED yBottom = 0;
                ((CIwDALVINIAEditObject)createText(i_text, i_fontSize, i_fontName, i_isBold, i_isItalic, i_color)).GetDBox(ref xLeft, ref yTop, ref xRight, ref yBottom);
                // createText anchors the text at y = 0, so the top of the drawn box is its offset
                // from that anchor; it is handed back to the caller as the line-feed correction.
                io_verticalTextPositionGap = CIwTypeConverter.FixedToDouble((int)yTop);
                // The font size is converted to the same fixed-point form as the box coordinates,
                // so PtToDevPixel gets the same kind of input for height and width.
                int fontSizeInt = (int)CIwTypeConverter.DoubleToFixed(i_fontSize); // 別途、dbox取得時のheightはフォントサイズそのものではなく、値も乱れるため
                double height = CIwUnitConverter.PtToDevPixel(fontSizeInt);
                // The width is the box's extent along y, top minus bottom, not its extent along x.
                double width = CIwUnitConverter.PtToDevPixel((int)yTop - (int)yBottom);
                returnSize = new Size(width, height);

                // Removes the object at index 0 of the page contents after the box has been read.
                m_contentsEditor.RemoveObject(0);
            }
            else
            {
                // Empty or null text is not drawn: the result is a square whose sides are the font
                // size in device pixels, and io_verticalTextPositionGap keeps the value passed in.
                returnSize = new Size(
                    CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(i_fontSize)),
                    CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(i_fontSize)));
            }

            return returnSize;
        }

        /// <summary>
        /// 縦書き文字情報取得
        /// </summary>
        /// <param name="i_text">縦書き文字</param>
        /// <param name="i_fontName">フォント名</param>
        /// <param name="i_fontSize">最大フォントサイズ</param>
        /// <param name="i_isBold">太文字で表示するか</param>
        /// <param name="i_isItalic">斜体で表示するか</param>
        /// <param name="i_defaultFontName">PDFモデル固有設定のFontデフォルト名</param>
        /// <returns>縦書き文字情報リスト</returns>
        /// <exception cref="IWPDEX_W32_GDI">win32 gdi or pdfl wrapper errorの場合</exception>
        /// <exception cref="IWPDEX_ILLEGAL_PARAM">パラメータに異常が発生した場合</exception>
        /// <exception cref="InvalidOperationException">初期化(Initialize)前呼出しの場合</exception>
        public IList<CDtTextInfo> GetVerticalTextInfo(string i_text, string i_fontName, double i_fontSize, bool i_isBold, bool i_isItalic, string i_defaultFontName)
        {
            if (m_dalviniaDocument == null)
            {
                throw new InvalidOperationException("初期化されていません");
            }

            // Unlike GetVerticalTextSize, the default font is set even when the text is empty.
            setVerticalDefaultFontName(i_defaultFontName);

            CIwDALVINIAEditText dalviniaEditText = null;

            // 文字数を取得する
            int charLength = 0;
            if (!string.IsNullOrEmpty(i_text))
            {
                // The text is drawn in black whatever colour the caller uses elsewhere; this
                // object is not removed from the page here.
                dalviniaEditText = createText(i_text, i_fontSize, i_fontName, i_isBold, i_isItalic, Brushes.Black);
                if (dalviniaEditText != null)
                {
                    // The character count comes from the library's text object. The loop uses each
                    // index both for the library's per-character queries and for the text element
                    // at the same position in i_text.
                    dalviniaEditText.GetCharNum(ref charLength);
                }
            }

            List<CDtTextInfo> resultList = new List<CDtTextInfo>();
            CDtTextInfo currentTextInformation = null;
            StringInfo charInfo = new StringInfo(i_text);
            // Example: for three characters whose resolved fonts are F1, F1, F2, the loop builds
            // two entries. The first holds two characters, takes BaselineStart from the first and
            // BaselineEnd from the second. The second holds one character.
            for (int i = 0; i < charLength; i++)
            {
                // 1文字のテキストエリアの上辺とテキストエリアの下辺のY座標を取得
                double baselineStart = 0;
                double baselineEnd = 0;
                var charTopAndBottom = getVerticalCharTopAndBottom(dalviniaEditText, i);
                baselineStart = charTopAndBottom.Item1;
                baselineEnd = charTopAndBottom.Item2;

                // 1文字のフォント名を取得
                string charFontName = string.Empty;
                int charRange = 0;
                // Passing the same start and end index asks for the font actually used for that
                // one character, which is what decides whether a new entry starts.
                dalviniaEditText.GetFontName(i, i, ref charFontName, ref charRange);

                // 1文字のフォント名が:
                // 1 - 前の文字のフォント名と異なる場合 - 新しいタグ出力
                if (currentTextInformation == null || !currentTextInformation.FontName.Equals(charFontName))
                {
                    currentTextInformation = new CDtTextInfo();
                    currentTextInformation.FontName = charFontName;
                    // Size, bold and italic are copied from the request; only the font name and
                    // the positions come from the library.
                    currentTextInformation.FontSize = i_fontSize;
                    currentTextInformation.IsBold = i_isBold;
                    currentTextInformation.IsItalic = i_isItalic;
                    currentTextInformation.BaselineStart = baselineStart;
                    resultList.Add(currentTextInformation);
                }

                // 2 - 前の文字のフォント名と同じ場合 - 前の要素に追加する。
                currentTextInformation.Text += charInfo.SubstringByTextElements(i, 1);
                // Text is null on a new entry, and += on null yields just the appended element.
                // BaselineEnd is overwritten for every character, so after the loop it holds the
                // end of the entry's last character.
                currentTextInformation.BaselineEnd = baselineEnd;
            }

            // 縦書きの場合、行送りの基準を変更する（テキスト先頭文字の開始位置を0にする）
            adjustVerticalTextInfoPosition(resultList);

            // Empty text leaves the character count at zero, so the list is empty.
            return resultList;
        }

        #region IDisposableメソッド

        /// <summary>
        /// 破棄呼出しメソッド
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does the whole teardown; GC.SuppressFinalize then takes the object off
            // the finalization queue.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposableメソッド

        /// <summary>
        /// 仮想ページサイズで縦書き文字作成できるかチェック
        /// </summary>
        /// <param name="i_text">縦書き文字</param>
        /// <param name="i_fontSize">最大フォントサイズ</param>
        /// <param name="i_fontName">フォント名</param>
        /// <param name="i_isBold">太文字で表示するか</param>
        /// <param name="i_isItalic">斜体で表示するか</param>
        /// <param name="i_defaultFontName">PDFモデル固有設定のFontデフォルト名</param>
        /// <returns>true:作成可能/false:作成不可</returns>
        /// <exception cref="ObjectDisposedException">オブジェクト破棄後呼出しの場合</exception>
        /// <exception cref="InvalidOperationException">初期化(Initialize)前呼出しの場合</exception>
        public bool CanCreateVerticalText(string i_text, double i_fontSize, string i_fontName, bool i_isBold, bool i_isItalic, string i_defaultFontName)
        {
            // Only this method checks m_disposed; the other public methods rely on the null
            // document check.
            if (m_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            if (m_dalviniaDocument == null)
            {
                throw new InvalidOperationException("初期化されていません");
            }
            bool result = false;
            // Any exception from setting the font or creating the text is turned into false,
            // including CDtVerticalTextException from createText. The created object is not
            // removed from the page.
            try
            {
                setVerticalDefaultFontName(i_defaultFontName);
                createText(i_text, i_fontSize, i_fontName, i_isBold, i_isItalic, Brushes.Black);
                result = true;
            }
            catch
            {
                result = false;
            }

            return result;
        }

        #region プロテクトメソッド

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="i_disposing">破棄中の場合はtrue、それ以外の場合はfalse</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // When i_disposing is false, or the instance is already disposed, nothing happens, so
            // repeated Dispose calls do nothing.
            if (i_disposing && !m_disposed)
            {
                // 引数：true => マネージ／アンマネージ、false => アンマネージのみ

                // マネージドリソースを破棄する
                {
                    m_contentsEditor = null;
                }

                // アンマネージドリソースを破棄する
                {
                    if (m_dalviniaDocument != null)
                    {
                        // Teardown reverses Initialize: page 0 is released, the document is closed
                        // and deleted, the library session is ended and the wrapper is disposed.
                        // The field is then cleared so the null checks treat the instance as
                        // uninitialized.
                        m_dalviniaDocument.ReleasePage(0);
                        m_dalviniaDocument.Close();
                        m_dalviniaDocument.DeleteDALVINIADocument();

                        // CNPLPDFLInit()の対となる終了処理
                        m_dalviniaDocument.CNPLPDFLTerm();
                        m_dalviniaDocument.Dispose();
                        m_dalviniaDocument = null;
                    }
                }

                m_disposed = true;
            }
        }

        #endregion プロテクトメソッド

        /// <summary>
        /// Builds a text object on the scratch page from the text state made by
        /// CDtPDFModelCommon.MakeTextState and returns it. The anchor is at half the page side
        /// horizontally and at y = 0, so for a side of S the text starts at (S/2, 0). Library
        /// return codes 244 and 192 are reported as CDtVerticalTextException, and any other
        /// CIwAPIException is rethrown with its original stack.
        /// </summary>
        private CIwDALVINIAEditText createText(
            string i_text,
            double i_fontSize,
            string i_fontName,
            bool i_isBold,
            bool i_isItalic,
            SolidColorBrush i_color)
        {
            CIwDALVINIAEditText dalviniaEditText = null;

            // テキストステート作成
            var textState = CDtPDFModelCommon.MakeTextState(i_fontSize, i_fontName, i_isBold, i_isItalic, i_color, i_text);

            // テキスト描画位置
            var xLeft = (IW_DALVINIA_FIXED)((int)TRIAL_PAPER_SIZE_TEXT_STAMP / 2);
            var yTop = (IW_DALVINIA_FIXED)0;
            try
            {
                // テキスト作成
                dalviniaEditText = m_contentsEditor.CreateText(xLeft, yTop, i_text, textState, true);
            }
            catch (CIwAPIException e)
            {
                // Only these two return codes are converted; callers see every other API failure
                // as the original exception.
                if (e._ReturnCode == 244 || e._ReturnCode == 192)
                {
                    throw new CDtVerticalTextException("PMC", 1);
                }
                else
                {
                    throw;
                }
            }

            return dalviniaEditText;
        }

        /// <summary>
        /// A null name is treated as an empty string. SetDefaultFont is called only when the
        /// document's current default for FontSet_ALL differs, so repeated calls with the same name
        /// leave the document alone.
        /// </summary>
        private void setVerticalDefaultFontName(string i_defaultFontName)
        {
            var targetDefaultFontName = string.Empty;
            if (i_defaultFontName != null)
            {
                targetDefaultFontName = i_defaultFontName;
            }

            // 以前の設定値と比較し、同じ場合はその値を設定しない。
            if (!string.Equals(m_dalviniaDocument.GetDefaultFont(false, IwFontSetTarget.FontSet_ALL), targetDefaultFontName))
            {
                m_dalviniaDocument.SetDefaultFont(targetDefaultFontName, IwFontSetTarget.FontSet_ALL);
            }
        }

        /// <summary>
        /// Reads the first quadrilateral reported for one character and turns it into start and end
        /// positions in device pixels. When the top edge's two X values differ, start is the
        /// average Y of the top edge and end is the average Y of the bottom edge; otherwise the
        /// left and right edges are averaged instead. For example, top-edge Y values of 100 and 98
        /// give 99 pt, which is converted and negated, so positions grow as PDF y falls.
        /// </summary>
        private static Tuple<double, double> getVerticalCharTopAndBottom(CIwDALVINIAEditText i_editText, int i_charIndex)
        {
            double baselineStart = 0;
            double baselineEnd = 0;

            CIwDQuad topAndBottomQuad = null;
            topAndBottomQuad = i_editText.GetCharQuad(i_charIndex, i_charIndex)[0];

            if (topAndBottomQuad.TopLeftX != topAndBottomQuad.TopRightX)// 横長
            {
                baselineStart = -CIwUnitConverter.PtToDevPixel((topAndBottomQuad.TopLeftY + topAndBottomQuad.TopRightY) / 2);
                baselineEnd = -CIwUnitConverter.PtToDevPixel((topAndBottomQuad.BottomLeftY + topAndBottomQuad.BottomRightY) / 2);
            }
            else // 縦長
            {
                baselineStart = -CIwUnitConverter.PtToDevPixel((topAndBottomQuad.BottomLeftY + topAndBottomQuad.TopLeftY) / 2);
                baselineEnd = -CIwUnitConverter.PtToDevPixel((topAndBottomQuad.BottomRightY + topAndBottomQuad.TopRightY) / 2);
            }

            return new Tuple<double, double>(baselineStart, baselineEnd);
        }

        /// <summary>
        /// Shifts each entry by its own offset. The first entry is shifted by its own
        /// BaselineStart, so it starts at 0: a start of -12 and an end of -48 become 0 and -36.
        /// Each later entry is shifted by the start of its first character redrawn alone through
        /// createText in that entry's font, size and style, and these extra objects also stay on
        /// the page. An entry with empty text is left as it is.
        /// </summary>
        private void adjustVerticalTextInfoPosition(IList<CDtTextInfo> io_textInfoList)
        {
            for (var i = 0; i < io_textInfoList.Count; ++i)
            {
                CDtTextInfo obj = io_textInfoList[i];
                double fontTopPositionGap = 0;
                if (i == 0)
                {
                    fontTopPositionGap = io_textInfoList[0].BaselineStart;
                }
                else
                {
                    StringInfo charInfo = new StringInfo(obj.Text);
                    if (charInfo.LengthInTextElements > 0)
                    {
                        fontTopPositionGap = getVerticalCharTopAndBottom(
                            createText(charInfo.SubstringByTextElements(0, 1), obj.FontSize, obj.FontName, obj.IsBold, obj.IsItalic, Brushes.Black),
                            0)
                            .Item1;
                    }
                }
                obj.BaselineStart -= fontTopPositionGap;
                obj.BaselineEnd -= fontTopPositionGap;
            }
        }

        #region CDtTextInfo

        /// <summary>
        /// テキスト情報
        /// </summary>
        public class CDtTextInfo
        {
            /// <summary>
            /// テキストのフォント名を取得する
            /// </summary>
            public string FontName { get; internal set; }

            /// <summary>
            /// テキストのフォントサイズを取得する
            /// </summary>
            public double FontSize { get; internal set; }

            /// <summary>
            /// 太文字で表示するかを取得する
            /// </summary>
            public bool IsBold { get; internal set; }

            /// <summary>
            /// 斜体で表示するかを取得する
            /// </summary>
            public bool IsItalic { get; internal set; }

            /// <summary>
            /// テキストを取得する
            /// </summary>
            public string Text { get; internal set; }

            /// <summary>
            /// テキストのベースラインの開始位置を取得する
            /// </summary>
            public double BaselineStart { get; internal set; }

            /// <summary>
            /// テキストのベースラインの終了位置を取得する
            /// </summary>
            public double BaselineEnd { get; internal set; }
        }

        #endregion CDtTextInfo
    }
    #endregion 縦書き文字サイズ判別用PDF仮想ページクラス
}
