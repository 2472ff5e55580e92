/*
 * Stamps Bates numbers and header and footer text onto PDF pages, one page per call. A caller
 * builds one instance per document with the font, margin and slot settings, the optional content,
 * a base start number, the total page count and a document name, then calls CreateBatesNumber for
 * each page. That call stores the page's contents editor, size and number in fields that every
 * later helper reads, so no helper may run before it. For each non-empty left, center or right
 * slot of the header and footer, the slot text has its macros resolved and is split into lines.
 * Each line is laid out as text objects and moved into place by area, alignment and margin, and
 * the objects are wrapped in one form group tagged with the optional content. Each group then gets
 * a description of the settings and its state text, and the result reports whether anything was
 * created and the first Bates number found.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// PDFのBates Numberを付与するクラスです。
    /// </summary>
    internal class CDtPDFBatesNumberCreator
    {
        private CDtBatesNumberHeaderFooterSettings m_headerFooterSettings; // Batesヘッダフッタ設定
        private CIwDALVINIAOptionalContent m_optionalContent; // 付与したオブジェクトに設定するオプショナルコンテンツ
        private long m_baseStartNumber; // 開始番号
        private string m_documentName; // Printキーの代替マクロを解決する
        /// <summary>
        /// Replaced on every CreateBatesNumber call and used by every helper that creates, groups,
        /// moves or removes edit objects, so it always refers to the page being stamped.
        /// </summary>
        private CDtDALVINIAContentsEditorAccess m_pageContentsEditor; // 現在のページを編集
        private Size m_pageSize;  // サイズを保持しておく
        /// <summary>
        /// Taken as passed in. getBatesNumber adds it to the base start number, and getPageNumber
        /// compares it with a starting page and pairs it with m_totalPageNumber, so it must use the
        /// same numbering as the total page count.
        /// </summary>
        private int m_pageNumber; // マクロ解決のために利用するページ番号
        private int m_totalPageNumber; // マクロ解決のために利用する総ページ数

        /// <summary>
        /// Initializes a new instance of the CDtPDFBatesNumberCreator class.
        /// </summary>
        /// <remarks>デフォルトコンストラクタは使用しない</remarks>
        private CDtPDFBatesNumberCreator() { }

        /// <summary>
        /// Initializes a new instance of the CDtPDFBatesNumberCreator class.
        /// </summary>
        /// <param name="i_headerFooterSettings">ヘッダーフッター設定</param>
        /// <param name="i_optionalContent">オプショナルコンテンツ</param>
        /// <param name="i_baseStartNumber">開始番号</param>
        /// <param name="i_totalPageNumber">総ページ数</param>
        /// <param name="i_documentNanme">ドキュメント名</param>
        internal CDtPDFBatesNumberCreator(
            CDtBatesNumberHeaderFooterSettings i_headerFooterSettings,
            CIwDALVINIAOptionalContent i_optionalContent,
            long i_baseStartNumber,
            int i_totalPageNumber,
            string i_documentNanme)
        {
            // Stores the per-document inputs without checking them. A null settings object later
            // yields no slots, so nothing is stamped.
            this.m_headerFooterSettings = i_headerFooterSettings;
            this.m_optionalContent = i_optionalContent;
            this.m_baseStartNumber = i_baseStartNumber;
            this.m_totalPageNumber = i_totalPageNumber;
            this.m_documentName = i_documentNanme;
            // The page-dependent fields start empty or -1 and hold no meaning until
            // CreateBatesNumber fills them for a page.
            this.m_pageContentsEditor = null;
            this.m_pageSize = Size.Empty;
            this.m_pageNumber = -1;
        }

        /// <summary>
        /// 結果を表すクラスです。
        /// </summary>
        internal class CDtResult
        {
            /// <summary>
            /// 作成完了したかどうか
            /// </summary>
            internal bool IsCreated
            {
                get;
                set;
            }

            /// <summary>
            /// Batesナンバー（字句解析に失敗した場合はデータなし）
            /// </summary>
            internal long BatesNumber
            {
                get;
                set;
            }

            /// <summary>
            /// Initializes a new instance of the CDtResult class.
            /// </summary>
            private CDtResult() { }

            /// <summary>
            /// Initializes a new instance of the CDtResult class.
            /// </summary>
            /// <param name="i_isCreated">作成完了フラグ</param>
            /// <param name="i_batesNumber">Batesナンバー</param>
            internal CDtResult(bool i_isCreated, long i_batesNumber)
            {
                // IsCreated becomes true once any slot yields a group. BatesNumber stays -1 when
                // no created slot held a Bates macro.
                this.IsCreated = i_isCreated;
                this.BatesNumber = i_batesNumber;
            }
        }

        /// <summary>
        /// Bates Numberを付与します。
        /// </summary>
        /// <param name="i_pageAccess">PDFページにアクセスするクラスのインスタンス</param>
        /// <param name="i_pageNumber">ページ番号（ローカルページ）</param>
        /// <returns>作成処理の結果</returns>
        internal CDtResult CreateBatesNumber(CDtDALVINIAPageAccess i_pageAccess, int i_pageNumber)
        {
            // Starts as not created with -1, the no-number marker, so a page whose slots are all
            // empty or produce no drawable line returns this unchanged.
            CDtResult result = new CDtResult(false, -1);
            // All three fields must be set before makeBatesNumberTextGroupDataList runs, because
            // layout, grouping and macro resolution all read them.
            this.m_pageContentsEditor = i_pageAccess.GetPageContentsEditorAccess();
            this.m_pageSize = i_pageAccess.GetPageSize();
            this.m_pageNumber = i_pageNumber;
            // Builds the text objects and form groups for every slot before any settings
            // description is attached. Entries are null where a slot produced no drawable line.
            var textDataList = this.makeBatesNumberTextGroupDataList();
            foreach (CDtBatesNumberTextGroupData textData in textDataList)
            {
                if (textData != null)
                {
                    // Attaches the settings description to this slot's group before the state text
                    // is written to it.
                    this.setBatesNumberPieceInfo(textData);

                    CIwBatesNumberState contentsState = new CIwBatesNumberState();
                    contentsState.Contents = textData.StateContentsText;
                    // ObjectIndexes holds only the form group's index, so the state text goes onto
                    // the group, not onto the individual line objects.
                    m_pageContentsEditor.CreateBatesNumber(textData.ObjectIndexes.ToArray(), contentsState);
                    result.IsCreated = true;
                    // Keeps the first Bates number met in slot order: header left, center and
                    // right, then footer left, center and right. Later slots never overwrite it.
                    // Example: if header center yields -1 and footer right yields 105, the result
                    // is 105.
                    if (result.BatesNumber == -1 && textData.BatesNumber != -1)
                    {
                        result.BatesNumber = textData.BatesNumber;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Bates Number付与に必要な各パーツのテキスト情報をリストにして返します。
        /// </summary>
        /// <remarks>リスト作成に失敗したテキスト情報はnullを格納します</remarks>
        /// <returns>Bates Number付与に必要な各パーツのテキスト情報リスト</returns>
        private IList<CDtBatesNumberTextGroupData> makeBatesNumberTextGroupDataList()
        {
            // Holds one entry per non-empty slot, in the order getHeaderFooterDataList returns
            // them, so the list stays aligned with that order even when some entries are null.
            List<CDtBatesNumberTextGroupData> result = new List<CDtBatesNumberTextGroupData>();

            foreach (var headerFooterData in this.getHeaderFooterDataList())
            {
                CDtCreateBatesNumberTextData textData = this.createBatesNumberText(headerFooterData);
                if (textData != null)
                {
                    // Wraps every text object of this slot, across all of its lines, in one form
                    // group so they carry the optional content together.
                    CDtDALVINIAEditObjectAccess editGroupObject = m_pageContentsEditor.CreateFormGroup(textData.ObjectIndexList.ToArray());
                    editGroupObject.SetOptionalContent(this.m_optionalContent);
                    // The group's index is the editor's object count minus one. This relies on
                    // CreateFormGroup having just appended the group as the last edit object, so
                    // no other object may be created in between.
                    int objIndex = m_pageContentsEditor.GetEditObjectNumber() - 1;

                    CDtBatesNumberTextGroupData batesNumberData = new CDtBatesNumberTextGroupData();
                    batesNumberData.EditGroupObject = editGroupObject;
                    batesNumberData.ObjectIndexes = new List<int>();
                    batesNumberData.ObjectIndexes.Add(objIndex);
                    batesNumberData.StateContentsText = textData.Text;
                    // When the slot text has no Bates macro, the group keeps the default -1 set by
                    // its constructor.
                    if (textData.BatesNumber != -1)
                    {
                        batesNumberData.BatesNumber = textData.BatesNumber;
                    }

                    result.Add(batesNumberData);
                }
                else
                {
                    // A null entry keeps the slot's place in the list, and CreateBatesNumber skips
                    // it.
                    result.Add(null);
                }
            }

            return result;
        }

        /// <summary>
        /// Bates Number付与に必要な各パーツのテキスト情報を返します。
        /// </summary>
        /// <param name="i_headrFooterData">パーツのデータ</param>
        /// <returns>CIwDALVINIAEditObjectAccessにセットする各パーツのテキスト情報（作成失敗したらnull）</returns>
        private CDtCreateBatesNumberTextData createBatesNumberText(CDtHeaderFooterData i_headrFooterData)
        {
            // マクロを解決した文字列を取得
            string lineText = this.getFixedHeaderFooterText(i_headrFooterData);
            // 改行文字で分割した文字列をリストに格納する
            List<string> divideLineText = new List<string>();
            // 改行文字の間に値がない可能性もあるので、それも加得る
            foreach (string text in Regex.Split(lineText, @"(?<=\r(?!\n))|(?<=(?<!\r)\n)|(?<=\r\n)"))
            {
                // The split uses lookbehinds, so each piece keeps its own trailing break: a lone
                // CR, a lone LF, or CRLF as one unit. This line strips that break. Example:
                // "A\r\nB\n\nC" splits into "A\r\n", "B\n", "\n" and "C", giving A, B, an empty
                // line and C.
                var correctString = text.Replace("\r", "").Replace("\n", "");
                divideLineText.Add(correctString);
            }

            // オブジェクトのインデックスを格納するリスト。
            List<int> objectIndexList = new List<int>();

            try
            {
                // The finally block below closes what this opens, so the pair stays matched even
                // when a line's layout throws.
                CDtPDFModelCommon.InitializeCalculateShadowWindow(null);

                // 行間用の調査を行うときに使う
                double lineMaxTextHeight = 0;
                // Bates Numberが下部に位置すると、変形させるのに下から積み重ねなければならないため、
                if (i_headrFooterData.Area == DtHeaderFooterArea.Footer)
                {
                    // Footer lines are stacked upward from the bottom margin, so the last line
                    // must be placed first to sit lowest. Example: for footer "A\nB", B goes at
                    // offset 0 above the margin, then A at B's height above it.
                    divideLineText.Reverse();
                }

                foreach (string text in divideLineText)
                {
                    // 空文字の場合はスルーする
                    if (string.IsNullOrEmpty(text))
                    {
                        // An empty line leaves lineMaxTextHeight unchanged, so blank lines add no
                        // vertical space between the lines around them.
                        continue;
                    }

                    var fontSettings = this.m_headerFooterSettings.FontSettings;

                    // The line comes back as a list of text runs, and each run becomes its own
                    // text object.
                    IList<CDtPDFTextInfo> pdfTextInfoList = this.getPdfTextInfo(text);
                    Dictionary<CDtPDFTextInfo, CDtDALVINIAEditObjectAccess> textObjectDictionary = new Dictionary<CDtPDFTextInfo, CDtDALVINIAEditObjectAccess>();
                    try
                    {
                        foreach (var pdfTextInfo in pdfTextInfoList)
                        {
                            // 太字・斜体設定はPDFTextInfoではなくて各編集オブジェクトに設定する必要がある
                            pdfTextInfo.IsBold = (fontSettings.Style & CDtBatesNumberFontSettings.DtFontStyle.Bold) != 0;
                            pdfTextInfo.IsItalic = (fontSettings.Style & CDtBatesNumberFontSettings.DtFontStyle.Italic) != 0;

                            // The object is created against the page size, and
                            // adjustLineEditTextPoint moves it to its final place once the whole
                            // line exists.
                            var textObject = m_pageContentsEditor.CreateEditText(pdfTextInfo, this.m_pageSize);
                            textObjectDictionary.Add(pdfTextInfo, textObject);
                        }
                        // Positions every run of this line and advances lineMaxTextHeight by the
                        // line's tallest run, so the next line lands below it in a header or above
                        // it in a footer.
                        this.adjustLineEditTextPoint(i_headrFooterData.Area, i_headrFooterData.Position, this.m_headerFooterSettings.Margin, textObjectDictionary, ref lineMaxTextHeight);

                        foreach (var textObject in textObjectDictionary.Values)
                        {
                            // Indexes are collected only after the whole line is placed, so a line
                            // that throws contributes none of its objects to the list.
                            objectIndexList.Add(textObject.ObjectID);
                        }
                    }
                    catch (Exception)
                    {
                        // 失敗したらCIwDALVINIAEditPageのDeleteEditObjectsで削除されるように追加したオブジェクトを削除リストに登録。
                        if (textObjectDictionary != null)
                        {
                            // Removes the objects already created for the failing line. The
                            // exception is then rethrown, so it propagates out through
                            // makeBatesNumberTextGroupDataList and CreateBatesNumber.
                            IEnumerable<int> editTextObjectList = textObjectDictionary.Values.Select(textObject => textObject.ObjectID);
                            m_pageContentsEditor.RemoveEditObjects(editTextObjectList.ToArray());
                        }

                        // 失敗したら、Bates Number生成は一切行わないので、Exceptionを見ないことにして流す。
                        throw;
                    }
                }
            }
            finally 
            {
                CDtPDFModelCommon.CloseCalculateShadowWindow();
            }
            // Stays null when every line was empty, and makeBatesNumberTextGroupDataList records
            // that as a null slot.
            CDtCreateBatesNumberTextData result = null;
            // もし、失敗したら空
            if (objectIndexList.Count() > 0)
            {
                result = new CDtCreateBatesNumberTextData();
                foreach (var addedNewObject in objectIndexList)
                {
                    result.ObjectIndexList.Add(addedNewObject);
                }
                // Stores the macro-resolved text with its original line breaks, not the stripped
                // per-line pieces. CreateBatesNumber writes this as the group's state text.
                result.Text = lineText;
                // The number is read from the raw slot text, because the resolved text no longer
                // holds the Bates macro that getTopBatesNumber parses.
                result.BatesNumber = getTopBatesNumber(i_headrFooterData.Text);
            }
            return result;
        }

        /// <summary>
        /// Lineごとにテキストオブジェクトを登録したディレクトリを受け取りテキストの座標を再計算し、
        /// 新しいテキストオブジェクトの座標移動を行います。
        /// </summary>
        /// <param name="i_area">配置エリア</param>
        /// <param name="i_position">配置位置</param>
        /// <param name="i_margin">マージン</param>
        /// <param name="i_textObjectList">位置調整を行うオブジェクト一覧</param>
        /// <param name="io_lineStartPtY">行の開始位置</param>
        private void adjustLineEditTextPoint(
            DtHeaderFooterArea i_area,
            DtHeaderFooterPosition i_position,
            CDtBatesNumberHeaderFooterMargin i_margin,
            Dictionary<CDtPDFTextInfo, CDtDALVINIAEditObjectAccess> i_textObjectList,
            ref double io_lineStartPtY)
        {
            // 整形のために用いるPDFページのサイズ（端数処理のためにポイント単位で一行丸める）
            Size canvasPageSize = new Size(CDtPDFModelCommon.DevPixelToPoint(this.m_pageSize.Width), CDtPDFModelCommon.DevPixelToPoint(this.m_pageSize.Height));

            // 1行のテキストの行高さ
            double maxTextHeight = 0;
            // 1行のテキストの幅
            double lineWidth;

            // 1行のオブジェクトからTpdfTextInfo構造体のKeyを使い、pdfTextInfo取り出し
            var lastPdfTextInfoContorPair = i_textObjectList.Last();

            // 1行のテキストの幅を取得する
            Point maxEditTextPoint = lastPdfTextInfoContorPair.Key.BaselineEnd;
            // The line width is the last run's baseline end X in points, so runs are measured from
            // the line's own left edge. Alignment below uses this width for the whole line.
            lineWidth = CDtPDFModelCommon.DevPixelToPoint(maxEditTextPoint.X);
            // 1行のなかで、一番テキストが高いものを取るだけ。
            foreach (var pdfInfoControlPair in i_textObjectList)
            {
                foreach (var rect in pdfInfoControlPair.Key.TextWriteOffset)
                {
                    // The line height is the tallest rectangle among all runs' write offsets.
                    // Example: runs with heights of 10 and 12 points give 12.
                    maxTextHeight = Math.Max(maxTextHeight, CDtPDFModelCommon.DevPixelToPoint(rect.Height));
                }
            }

            // 1行のオブジェクトで回させ作る。
            foreach (var pdfInfoControlPair in i_textObjectList)
            {
                var pdfTextInfo = pdfInfoControlPair.Key;
                var textObject = pdfInfoControlPair.Value;

                var editObjectBbox = textObject.GetEditObjectDBox();
                // Converts the object's current box into a point rectangle on the page canvas. Its
                // Top is added to each target Y below.
                var editObjectPosition = CDtDALVINIAAccessCommon.ConvertToRectPt(editObjectBbox, canvasPageSize);

                Point newLeftBottom = new Point(0, 0);

                // 配置場所による設定
                switch (i_area)
                {
                    case DtHeaderFooterArea.Header:
                        newLeftBottom.Y = CIwTypeConverter.FixedToDouble(i_margin.Top) + io_lineStartPtY + editObjectPosition.Top;
                        break;
                    case DtHeaderFooterArea.Footer:
                        // Footer: Y is page height minus bottom margin minus the lines already
                        // placed minus this line's height. Example: page 792, margin 36, nothing
                        // placed yet and height 12 give 744 plus the box top.
                        newLeftBottom.Y = canvasPageSize.Height - CIwTypeConverter.FixedToDouble(i_margin.Bottom) - io_lineStartPtY - maxTextHeight + editObjectPosition.Top;
                        break;
                }
                switch (i_position)
                {
                    case DtHeaderFooterPosition.Left:
                        // Left: each run keeps its own baseline start as an offset from the left
                        // margin, so spacing inside the line is preserved.
                        newLeftBottom.X = CIwTypeConverter.FixedToDouble(i_margin.Left) + CDtPDFModelCommon.DevPixelToPoint(pdfTextInfo.BaselineStart.X);
                        break;
                    case DtHeaderFooterPosition.Center:
                        newLeftBottom.X = ((canvasPageSize.Width - (lineWidth)) / 2) + CDtPDFModelCommon.DevPixelToPoint(pdfTextInfo.BaselineStart.X);
                        break;
                    case DtHeaderFooterPosition.Right:
                        newLeftBottom.X = canvasPageSize.Width - CIwTypeConverter.FixedToDouble(i_margin.Right) - (lineWidth) + CDtPDFModelCommon.DevPixelToPoint(pdfTextInfo.BaselineStart.X);
                        
                        break;
                }
                // The move is a delta in fixed-point units: the target X minus the box's current
                // left edge.
                IW_DALVINIA_FIXED newObjectPointX = (IW_DALVINIA_FIXED)(CIwTypeConverter.DoubleToFixed(newLeftBottom.X) - (int)editObjectBbox.Left);
                // The target Y is flipped back to bottom-up page coordinates by subtracting it
                // from the page height, then the delta is taken from the box's top.
                IW_DALVINIA_FIXED zDelta = (IW_DALVINIA_FIXED)(CIwTypeConverter.DoubleToFixed(canvasPageSize.Height - newLeftBottom.Y) - (int)editObjectBbox.Top);
                textObject.MoveEditObject(newObjectPointX, zDelta);
            }

            // Advances the offset the caller keeps across all lines of one slot, which is how each
            // line stacks on the previous one.
            io_lineStartPtY = io_lineStartPtY + maxTextHeight;
        }

        /// <summary>
        /// 入力された行のテキストで変換された文字情報のリストを出力する。
        /// </summary>
        /// <param name="i_lineText"> 入力された行のテキスト </param>
        /// <returns> TextBoxから得られた文字情報のデータ </returns>
        private IList<CDtPDFTextInfo> getPdfTextInfo(string i_lineText)
        {
            CDtPDFTextBoxSettings textBoxSettings = new CDtPDFTextBoxSettings();
            textBoxSettings.Text = i_lineText;

            CDtBatesNumberFontSettings fontSettings = this.m_headerFooterSettings.FontSettings;
            // Layout uses the current culture and the configured font name, family and size for
            // the single line.
            textBoxSettings.CultureInfo = CultureInfo.CurrentCulture;
            textBoxSettings.TextFontSettings.FontName = fontSettings.Font;
            textBoxSettings.TextFontSettings.FontFamily = new FontFamily(fontSettings.Font);
            textBoxSettings.TextFontSettings.FontSize = fontSettings.Size;
            // Packs the color into one integer with red in the low byte, green next and blue above
            // it. Example: R=255 alone gives 255, and B=255 alone gives 16711680.
            textBoxSettings.TextFontSettings.Color = (fontSettings.Color.B << 16) + (fontSettings.Color.G << 8) + fontSettings.Color.R;

            // Passes no annotation type and a zero rectangle. The returned runs supply the
            // BaselineStart, BaselineEnd and TextWriteOffset values that adjustLineEditTextPoint
            // reads.
            return CDtPDFTextInfoAnalyzer.GetPDFTextInfo(
                AnnotationTypes.None,
                new Rect(0, 0, 0, 0),
                textBoxSettings,
                null,
                null,
                null);
        }

        /// <summary>
        /// ヘッダ／フッタに表示する文字列を返します。
        /// </summary>
        /// <param name="i_headrFooterData">パーツのデータ</param>
        /// <returns>ヘッダ／フッタに表示する文字列</returns>
        private string getFixedHeaderFooterText(CDtHeaderFooterData i_headrFooterData)
        {
            // Bates macros are replaced first, each with its own formatted number, then each other
            // macro format found in the text. Page-based values come from the fields set by
            // CreateBatesNumber.
            string fixText = i_headrFooterData.Text;

            // Bates Numberオプションのマクロの置き換え
            foreach (string batesNumberMacroText in CDtBatesNumberMacroUtility.GetBatesNumberMacroTextList(i_headrFooterData.Text))
            {
                CDtBatesNumberOption option = CDtBatesNumberMacroUtility.GetBatesNumberOptionFromMacroText(batesNumberMacroText);
                string batesNumberText = this.getBatesNumberText(option);
                // Replace swaps every occurrence, so a macro text that appears twice resolves to
                // the same number both times.
                fixText = fixText.Replace(batesNumberMacroText, batesNumberText);
            }

            // 各マクロの置き換え
            foreach (DtBatesNumberMacroFormat macroFormat in Enum.GetValues(typeof(DtBatesNumberMacroFormat)))
            {
                // BatesNo is skipped because the loop above has already replaced Bates macros
                // using their own options.
                if (macroFormat != DtBatesNumberMacroFormat.BatesNo)
                {
                    if (CDtBatesNumberMacroUtility.HasMacro(fixText, macroFormat))
                    {
                        string macro = CDtBatesNumberMacroUtility.ToMacroText(macroFormat);
                        string replaceText = this.getTextApplyFormat(i_headrFooterData.Area, macroFormat);
                        fixText = fixText.Replace(macro, replaceText);
                    }
                }
            }

            return fixText;
        }

        /// <summary>
        /// マクロ解決して得られたBates Numberのうちの先頭番号を返します。
        /// </summary>
        /// <param name="i_macroText">対象文字列</param>
        /// <returns>マクロ解決して得られたBates Numberのうちの先頭番号（Bates Numberオプションが無い場合は-1）</returns>
        private long getTopBatesNumber(string i_macroText)
        {
            // -1 means the text has no Bates macro. When there are several, only the first macro's
            // option counts.
            long topBatesNumber = -1;
            IList<string> macroTexts = CDtBatesNumberMacroUtility.GetBatesNumberMacroTextList(i_macroText);
            if (macroTexts.Count > 0)
            {
                CDtBatesNumberOption option = CDtBatesNumberMacroUtility.GetBatesNumberOptionFromMacroText(macroTexts[0]);
                // Example: base 1000, page 5 and macro start 1 give 1000 + 5 + 1 - 1 = 1005.
                topBatesNumber = this.getBatesNumber(option);
            }

            return topBatesNumber;
        }

        /// <summary>
        /// Bates Numblr位置設定データを生成するメソッドです。
        /// </summary>
        /// <param name="i_headerFooter">ヘッダとフッタ</param>
        /// <returns>バテスナンバー位置データ</returns>
        private static CIwBatesNumberPosition makeBatesNumberPositionData(
            CDtBatesNumberHeaderFooterData i_headerFooter)
        {
            // Only slots with text get their Bates options; for an empty slot, the matching option
            // property is left unassigned.
            CIwBatesNumberPosition position = new CIwBatesNumberPosition();

            if (!string.IsNullOrEmpty(i_headerFooter.LeftPositionText))
            {
                position.LeftOptions = makeBatesNumberOptionDataCollection(i_headerFooter.LeftPositionText);
            }

            if (!string.IsNullOrEmpty(i_headerFooter.CenterPositionText))
            {
                position.CenterOptions = makeBatesNumberOptionDataCollection(i_headerFooter.CenterPositionText);
            }

            if (!string.IsNullOrEmpty(i_headerFooter.RightPositionText))
            {
                position.RightOptions = makeBatesNumberOptionDataCollection(i_headerFooter.RightPositionText);
            }

            return position;
        }

        /// <summary>
        /// Bates Numblrオプション設定のコレクションを生成するメソッドです。
        /// </summary>
        /// <param name="i_headerFooterText">ヘッダまたはフッタのテキスト</param>
        /// <returns>バテスナンバー位置データ</returns>
        private static Collection<CIwBatesNumberOption> makeBatesNumberOptionDataCollection(string i_headerFooterText)
        {
            Collection<CIwBatesNumberOption> optionCollection = new Collection<CIwBatesNumberOption>();

            // Adds one option per Bates macro, in the order the macro list returns them. A macro
            // whose option comes back null is skipped.
            foreach (string macroText in CDtBatesNumberMacroUtility.GetBatesNumberMacroTextList(i_headerFooterText))
            {
                // macroTextはBates Numberにかかわるマクロになっているので、オプション情報取り出し可能
                CDtBatesNumberOption option = CDtBatesNumberMacroUtility.GetBatesNumberOptionFromMacroText(macroText);

                if (option != null)
                {
                    CIwBatesNumberOption batesNumberOption = new CIwBatesNumberOption();
                    batesNumberOption.NumDigits = option.DigitNumber;
                    // StartNumber is clamped to Int32.MaxValue before the cast, so a large start
                    // does not wrap. Example: 3000000000 becomes 2147483647.
                    batesNumberOption.Start = option.StartNumber > Int32.MaxValue ? Int32.MaxValue : (int)option.StartNumber; // startはint型でアクセスするのでキャストは行う
                    batesNumberOption.Prefix = option.PrefixText;
                    batesNumberOption.Suffix = option.SuffixText;
                    optionCollection.Add(batesNumberOption);
                }
            }

            return optionCollection;
        }

        /// <summary>
        /// Bates Numberで必要な文字情報の情報をセットします。
        /// </summary>
        /// <param name="i_groupData">Bates Numberの各パーツのテキスト情報</param>
        private void setBatesNumberPieceInfo(CDtBatesNumberTextGroupData i_groupData)
        {
            // Describes the whole settings object, not just this slot, so every group on the page
            // carries the same font, margin and header and footer options.
            CIwBatesNumberData batesNumberData = new CIwBatesNumberData();

            CDtBatesNumberFontSettings fontSettings = this.m_headerFooterSettings.FontSettings;
            batesNumberData.FontName = fontSettings.Font;
            // Font size is converted to fixed point, while colors and margins are cast directly.
            // Margins are therefore taken to be stored in fixed units, which matches the
            // FixedToDouble reads in adjustLineEditTextPoint.
            batesNumberData.FontSize = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(fontSettings.Size);
            batesNumberData.Color.R = (IW_DALVINIA_FIXED)fontSettings.Color.R;
            batesNumberData.Color.G = (IW_DALVINIA_FIXED)fontSettings.Color.G;
            batesNumberData.Color.B = (IW_DALVINIA_FIXED)fontSettings.Color.B;

            CDtBatesNumberHeaderFooterMargin margin = this.m_headerFooterSettings.Margin;
            batesNumberData.Margin.Left = (IW_DALVINIA_FIXED)margin.Left;
            batesNumberData.Margin.Top = (IW_DALVINIA_FIXED)margin.Top;
            batesNumberData.Margin.Right = (IW_DALVINIA_FIXED)margin.Right;
            batesNumberData.Margin.Bottom = (IW_DALVINIA_FIXED)margin.Bottom;
            batesNumberData.ApperanceShrink = false;
            batesNumberData.PageRange.StartPage = 0;  // ページ指定していない場合0入力
            batesNumberData.PageRange.StartPage = -1; // ページ指定していない場合-1入力
            batesNumberData.PageRange.PageSpec = IwPrintPageSpec.PrintAllPages;

            // ヘッダ
            if (this.m_headerFooterSettings.HeaderData != null)
            {
                batesNumberData.Header = makeBatesNumberPositionData(this.m_headerFooterSettings.HeaderData);
            }

            // フッタ
            if (this.m_headerFooterSettings.FooterData != null)
            {
                batesNumberData.Footer = makeBatesNumberPositionData(this.m_headerFooterSettings.FooterData);
            }

            // Serviceに処理を受け渡す
            i_groupData.EditGroupObject.CreatePieceInfo(batesNumberData);
        }

        /// <summary>
        /// ヘッダ／フッタデータをリストにして返します。
        /// </summary>
        /// <returns>ヘッダ／フッタデータリスト</returns>
        private IList<CDtHeaderFooterData> getHeaderFooterDataList()
        {
            // Lists the header before the footer, and left, center, right within each, skipping
            // missing areas and empty texts. This order decides which Bates number
            // CreateBatesNumber reports.
            IList<CDtHeaderFooterData> result = new List<CDtHeaderFooterData>();

            // A null settings object yields an empty list, so CreateBatesNumber creates nothing
            // and returns not created.
            if (this.m_headerFooterSettings != null)
            {
                if (this.m_headerFooterSettings.HeaderData != null)
                {
                    var headerData = this.m_headerFooterSettings.HeaderData;
                    if (!string.IsNullOrEmpty(headerData.LeftPositionText))
                    {
                        result.Add(new CDtHeaderFooterData(DtHeaderFooterArea.Header, DtHeaderFooterPosition.Left, headerData.LeftPositionText));
                    }

                    if (!string.IsNullOrEmpty(headerData.CenterPositionText))
                    {
                        result.Add(new CDtHeaderFooterData(DtHeaderFooterArea.Header, DtHeaderFooterPosition.Center, headerData.CenterPositionText));
                    }

                    if (!string.IsNullOrEmpty(headerData.RightPositionText))
                    {
                        result.Add(new CDtHeaderFooterData(DtHeaderFooterArea.Header, DtHeaderFooterPosition.Right, headerData.RightPositionText));
                    }
                }

                if (this.m_headerFooterSettings.FooterData != null)
                {
                    var footerData = this.m_headerFooterSettings.FooterData;
                    if (!string.IsNullOrEmpty(footerData.LeftPositionText))
                    {
                        result.Add(new CDtHeaderFooterData(DtHeaderFooterArea.Footer, DtHeaderFooterPosition.Left, footerData.LeftPositionText));
                    }

                    if (!string.IsNullOrEmpty(footerData.CenterPositionText))
                    {
                        result.Add(new CDtHeaderFooterData(DtHeaderFooterArea.Footer, DtHeaderFooterPosition.Center, footerData.CenterPositionText));
                    }

                    if (!string.IsNullOrEmpty(footerData.RightPositionText))
                    {
                        result.Add(new CDtHeaderFooterData(DtHeaderFooterArea.Footer, DtHeaderFooterPosition.Right, footerData.RightPositionText));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 与えられた条件でBates Numberの文字列を生成する。
        /// </summary>
        /// <param name="i_bateNumberOption">Batesの条件</param>
        /// <returns>文字列にしたBates Number</returns>
        private string getBatesNumberText(CDtBatesNumberOption i_bateNumberOption)
        {
            long number = this.getBatesNumber(i_bateNumberOption);
            //  ゼロ埋めした上で接頭辞・接尾辞を付加する
            string format = "{0}{1:D" + i_bateNumberOption.DigitNumber.ToString(CultureInfo.InvariantCulture) + "}{2}";
            return string.Format(CultureInfo.CurrentCulture, format, i_bateNumberOption.PrefixText, number, i_bateNumberOption.SuffixText);
        }

        /// <summary>
        /// Bates Numberの付与を行うのに使われるページ番号を返します。
        /// </summary>
        /// <param name="i_bateNumberOption">Bates Numberの情報</param>
        /// <returns>Bates Numberの付与を行うのに使われるページ番号</returns>
        private long getBatesNumber(CDtBatesNumberOption i_bateNumberOption)
        {
            // Combines the document's base, the page number and the macro's own start, less one.
            // Example: base 1000, page 2 and start 5 give 1000 + 2 + 5 - 1 = 1006.
            return this.m_baseStartNumber + this.m_pageNumber + i_bateNumberOption.StartNumber - 1;
        }
        /// <summary>
        /// 書式に対応した文字列を返します。
        /// </summary>
        /// <param name="i_headerFooterArea">ヘッダ／フッタの別</param>
        /// <param name="i_macro">書式を表すマクロ</param>
        /// <returns>書式に対応した文字列</returns>
        private string getTextApplyFormat(DtHeaderFooterArea i_headerFooterArea, DtBatesNumberMacroFormat i_macro)
        {
            // Macros outside the listed cases, and page macros with no page number, resolve to an
            // empty string, which removes the macro from the text.
            string replaceText = string.Empty;
            switch (i_macro)
            {
                case DtBatesNumberMacroFormat.PageNo:
                case DtBatesNumberMacroFormat.PageNoWithHyphen:
                case DtBatesNumberMacroFormat.PageNoAndTotalPages:
                    {
                        // Null when the page lies before the configured starting page, which
                        // leaves the replacement empty.
                        var pages = this.getPageNumber(i_headerFooterArea);
                        if (pages != null)
                        {
                            int pageNumber = pages.Item1;
                            int totalPageNumber = pages.Item2;

                            // The same format is used for both the page and the total in the slash
                            // form. It stays None when the area has no page-number settings.
                            var pageNumberFormat = DtBatesNumberHeaderFooterNumberFormat.None;
                            var numberSettings = this.getPageNumberSettings(i_headerFooterArea);
                            if (numberSettings != null)
                            {
                                pageNumberFormat = numberSettings.PageNumberFormat;
                            }

                            if (i_macro == DtBatesNumberMacroFormat.PageNo)
                            {
                                replaceText = toNumberFormat(pageNumber, pageNumberFormat);
                            }
                            else if (i_macro == DtBatesNumberMacroFormat.PageNoWithHyphen)
                            {
                                string convertedText = toNumberFormat(pageNumber, pageNumberFormat);
                                replaceText = string.Format(CultureInfo.CurrentCulture, "- {0} -", convertedText);
                            }
                            else // PageNumberForSlash
                            {
                                string convertedPageNumber = toNumberFormat(pageNumber, pageNumberFormat);
                                string convertedTotalPageNumber = toNumberFormat(totalPageNumber, pageNumberFormat);
                                // Example: page 3 of 10 with a format whose value is 3 gives "003
                                // / 010".
                                replaceText = string.Format(CultureInfo.CurrentCulture, "{0} / {1}", convertedPageNumber, convertedTotalPageNumber);
                            }
                        }
                    }
                    break;
                case DtBatesNumberMacroFormat.DocumentName:
                    // The document name is inserted exactly as passed to the constructor.
                    replaceText = this.m_documentName;
                    break;
            }
            return replaceText;
        }

        /// <summary>
        /// ページ番号を返します。
        /// </summary>
        /// <param name="i_headerFooterArea">ヘッダ／フッタの別</param>
        /// <returns>Item1:現在ページ、Item2:総ページ。該当なしはnull</returns>
        private Tuple<int, int> getPageNumber(DtHeaderFooterArea i_headerFooterArea)
        {
            Tuple<int, int> pages = null;
            int? pageNumber = null;
            int? totalPageNumber = null;

            var numberSettings = this.getPageNumberSettings(i_headerFooterArea);
            if (numberSettings != null)
            {
                // With a starting page set, pages before it get no number. From that page on,
                // counting restarts at 1 and the total drops by the skipped pages. Example:
                // starting page 3 and page 5 of 10 give 3 of 8.
                if (numberSettings.IsSpecifyStartingPage)
                {
                    if (numberSettings.StartingPage <= this.m_pageNumber)
                    {
                        pageNumber = this.m_pageNumber - numberSettings.StartingPage + 1;
                        totalPageNumber = this.m_totalPageNumber - numberSettings.StartingPage + 1;
                    }
                }
                else
                {
                    pageNumber = this.m_pageNumber;
                    totalPageNumber = this.m_totalPageNumber;
                }

                if (numberSettings.IsSpecifyStartingPageNumber)
                {
                    // Shifts both values by the starting number. Lifted nullable addition keeps
                    // them null for pages before the starting page. Example: 3 of 8 with starting
                    // number 100 gives 102 of 107.
                    pageNumber += (numberSettings.StartingPageNumber - 1);
                    totalPageNumber += (numberSettings.StartingPageNumber - 1);
                }
            }
            else
            {
                pageNumber = this.m_pageNumber;
                totalPageNumber = this.m_totalPageNumber;
            }

            // A null result tells getTextApplyFormat to leave the page macros empty.
            if (pageNumber.HasValue && totalPageNumber.HasValue)
            {
                pages = new Tuple<int, int>(pageNumber.Value, totalPageNumber.Value);
            }

            return pages;
        }

        /// <summary>
        /// ページ番号情報を返します。
        /// </summary>
        /// <param name="i_headerFooterArea">ヘッダ／フッタの別</param>
        /// <returns>ページ番号情報</returns>
        private CDtBatesNumberHeaderFooterNumberSettings getPageNumberSettings(DtHeaderFooterArea i_headerFooterArea)
        {
            // Returns null for the None area or a missing header or footer. Callers then use the
            // raw page number and total with no format.
            CDtBatesNumberHeaderFooterNumberSettings numberSettings = null;
            if (i_headerFooterArea == DtHeaderFooterArea.Header)
            {
                if (this.m_headerFooterSettings.HeaderData != null)
                {
                    numberSettings = this.m_headerFooterSettings.HeaderData.PageNumberSettings;
                }
            }
            else if (i_headerFooterArea == DtHeaderFooterArea.Footer)
            {
                if (this.m_headerFooterSettings.FooterData != null)
                {
                    numberSettings = this.m_headerFooterSettings.FooterData.PageNumberSettings;
                }
            }
            return numberSettings;
        }

        /// <summary>
        /// ページ番号を指定した形式の文字列に変換して返します。
        /// </summary>
        /// <param name="i_number">ページ番号</param>
        /// <param name="i_numberFormat">ページ番号の書式</param>
        /// <returns>指定した形式のページ番号</returns>
        private static string toNumberFormat(int i_number, DtBatesNumberHeaderFooterNumberFormat i_numberFormat)
        {
            string replaceText = string.Empty;
            // Values 1 to 99 are zero-fill widths, where the value is the digit count. Example:
            // value 4 and number 7 give "0007".
            if (0 < (int)i_numberFormat && (int)i_numberFormat < 100)
            {
                // ゼロ埋め
                string format = "{0:D" + ((int)i_numberFormat).ToString(CultureInfo.InvariantCulture) + "}";
                replaceText = string.Format(CultureInfo.CurrentCulture, format, i_number);
            }
            else if (DtBatesNumberHeaderFooterNumberFormat.RomanNumberLower == i_numberFormat)
            {
                // Both Roman forms use the same conversion and are then lowercased or uppercased
                // with the current culture.
                replaceText = CDtBatesNumberMacroUtility.ToRoman(i_number).ToLower(CultureInfo.CurrentCulture);
            }
            else if (DtBatesNumberHeaderFooterNumberFormat.RomanNumberUpper == i_numberFormat)
            {
                replaceText = CDtBatesNumberMacroUtility.ToRoman(i_number).ToUpper(CultureInfo.CurrentCulture);
            }
            else
            {
                // 未知のフォーマットの場合
                replaceText = i_number.ToString(CultureInfo.InvariantCulture);
            }

            return replaceText;
        }

        /// <summary>
        /// Bates Numberの各パーツのテキスト情報を扱うクラスです。
        /// </summary>
        private class CDtBatesNumberTextGroupData
        {
            /// <summary>
            /// 編集グループオブジェクト
            /// </summary>
            internal CDtDALVINIAEditObjectAccess EditGroupObject
            {
                get;
                set;
            }

            /// <summary>
            /// オブジェクトのインデックス
            /// </summary>
            internal IList<int> ObjectIndexes
            {
                get;
                set;
            }

            /// <summary>
            /// パーツのバテスナンバー
            /// </summary>
            internal long BatesNumber
            {
                get;
                set;
            }

            /// <summary>
            /// オブジェクト設定テキスト
            /// </summary>
            internal string StateContentsText
            {
                get;
                set;
            }

            /// <summary>
            /// Initializes a new instance of the CDtBatesNumberTextGroupData class.
            /// </summary>
            internal CDtBatesNumberTextGroupData()
            {
                // -1 is the no-number marker that CreateBatesNumber checks before taking a slot's
                // Bates number.
                this.EditGroupObject = null;
                this.ObjectIndexes = new List<int>();
                this.BatesNumber = -1;
                this.StateContentsText = string.Empty;
            }
        }

        /// <summary>
        /// Bates Number付与に必要な各パーツのテキスト情報を扱うクラスです。
        /// </summary>
        private class CDtCreateBatesNumberTextData
        {
            /// <summary>
            /// CIwDALVINIAEditObjectAccessのインデックスを格納したリスト。
            /// </summary>
            internal IList<int> ObjectIndexList
            {
                get;
                private set;
            }

            /// <summary>
            /// 各オブジェクトの文字列を繋げたトータル文字列
            /// </summary>
            internal string Text
            {
                get;
                set;
            }

            /// <summary>
            /// パーツのバテスナンバー
            /// </summary>
            internal long BatesNumber
            {
                get;
                set;
            }

            /// <summary>
            /// Initializes a new instance of the CDtCreateBatesNumberTextData class.
            /// </summary>
            internal CDtCreateBatesNumberTextData()
            {
                // The list is created once here, and callers fill it through Add because the
                // setter is private.
                this.ObjectIndexList = new List<int>();
                this.Text = string.Empty;
                this.BatesNumber = -1;
            }
        }

        /// <summary>
        /// ヘッダ／フッタのエリアの列挙体です。
        /// </summary>
        private enum DtHeaderFooterArea
        {
            /// <summary>未指定</summary>
            None,
            /// <summary>ヘッダ</summary>
            Header,
            /// <summary>フッタ</summary>
            Footer,
        }

        /// <summary>
        /// ヘッダ／フッタの配置の列挙体です。
        /// </summary>
        private enum DtHeaderFooterPosition
        {
            /// <summary>未指定</summary>
            None,
            /// <summary>左寄せ</summary>
            Left,
            /// <summary>中央揃え</summary>
            Center,
            /// <summary>右寄せ</summary>
            Right
        }

        /// <summary>
        /// ヘッダ／フッタの情報を扱うクラスです。
        /// </summary>
        private class CDtHeaderFooterData
        {
            /// <summary>
            /// 配置エリア
            /// </summary>
            internal DtHeaderFooterArea Area
            {
                get;
                set;
            }

            /// <summary>
            /// 配置位置
            /// </summary>
            internal DtHeaderFooterPosition Position
            {
                get;
                set;
            }

            /// <summary>
            /// 内容のテキスト
            /// </summary>
            internal string Text
            {
                get;
                set;
            }

            /// <summary>
            /// Initializes a new instance of the CDtHeaderFooterData class.
            /// </summary>
            internal CDtHeaderFooterData()
            {
                // getHeaderFooterDataList builds entries with the three-argument constructor. An
                // entry left at None would match no case in adjustLineEditTextPoint, which keeps
                // both coordinates at 0.
                this.Area = DtHeaderFooterArea.None;
                this.Position = DtHeaderFooterPosition.None;
                this.Text = string.Empty;
            }

            /// <summary>
            /// Initializes a new instance of the CDtHeaderFooterData class.
            /// </summary>
            /// <param name="i_area">配置エリア</param>
            /// <param name="i_position">配置位置</param>
            /// <param name="i_text">内容のテキスト</param>
            internal CDtHeaderFooterData(DtHeaderFooterArea i_area, DtHeaderFooterPosition i_position, string i_text)
            {
                this.Area = i_area;
                this.Position = i_position;
                this.Text = i_text;
            }
        }
    }
}
