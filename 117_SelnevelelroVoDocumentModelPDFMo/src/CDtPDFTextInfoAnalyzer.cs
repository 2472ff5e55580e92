/*
 * Turns the text of a WPF TextBox, or of settings describing one, into per-run PDF text records
 * with font, baseline, underline and strikethrough geometry, and groups those records into
 * rich-text paragraphs. For horizontal text, GetPDFTextInfo lays out a TextBox and reads its lines
 * and per-character rectangles. It then drops soft hyphens that render with no width and walks
 * each line's glyph runs to build records. Finally it re-synchronises the records with the
 * settings text, inserting newline records and renumbering their indices. The vertical text stamp
 * type takes its runs from a trial page instead. MakePDFTextBoxSettings supplies the settings this
 * path consumes, and MakePDFRichTextData turns its output into paragraphs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using Selnevel.elroVo.Common.FontManager;
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// テキスト情報解析.
    /// </summary>
    /// <remarks>
    /// 指摘事項対応NR-196
    /// </remarks>
    public static class CDtPDFTextInfoAnalyzer
    {
        /// <summary>
        /// 改行コード.
        /// </summary>
        public const string NEWLINE = "\n";
        /// <summary>
        /// 復帰コード.
        /// </summary>
        private const string CARRIAGE_RETURN = "\r";
        /// <summary>
        /// 改行判定.
        /// </summary>
        /// <param name="i_text">改行判定テキスト</param>
        /// <returns>判定結果</returns>
        public static bool IsNewline(string i_text)
        {
            // Ordinal match against the single character "\n" only: "\r\n", "\r" or "\n\n" give
            // false, and a null argument compares unequal, so it also gives false.
            return string.Compare(NEWLINE, i_text, StringComparison.Ordinal) == 0;
        }
        /// <summary>
        /// TextBoxからテキスト行文字を取得.
        /// </summary>
        /// <param name="i_textBox">TextBoxデータ</param>
        /// <exception cref="System.ArgumentNullException">i_textBox=null</exception>
        /// <returns>テキスト行文字</returns>
        public static StringCollection GetLineText(TextBox i_textBox)
        {
            // Checked up front because LineCount and GetLineText are read from the box directly
            // below.
            if (null == i_textBox)
            {
                throw new ArgumentNullException("i_textBox");
            }
            StringCollection lineStrings = new StringCollection();
            // LineCount follows the box's current layout; WPF reports -1 when no layout is
            // available, in which case the loop does not run and an empty collection is returned,
            // so the box needs an up-to-date layout before this call.
            for (int lineIndex = 0; lineIndex < i_textBox.LineCount; lineIndex++)
            {
                // テキストを取得
                string line = i_textBox.GetLineText(lineIndex).TrimEnd(Environment.NewLine.ToCharArray());
                // Each stored line has had every trailing CR and LF removed, so "abc\r\n" is
                // stored as "abc" and a blank line as an empty string; trailing spaces of a
                // soft-wrapped line stay, which keeps every line findable verbatim inside
                // TextBox.Text in GetTextWriteOffset.
                lineStrings.Add(line);
            }
            return lineStrings;
        }
        /// <summary>
        /// TextBoxから表示位置を取得.
        /// </summary>
        /// <param name="i_textBox">TextBoxデータ</param>
        /// <param name="i_lineTextCollection">改行データ</param>
        /// <exception cref="System.ArgumentNullException">i_textBoxデータ=null</exception>
        /// <exception cref="System.ArgumentException">i_lineTextCollectionデータ=null</exception>
        /// <returns>1文字ごとの表示位置</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドの引数の検証", MessageId = "0")]
        public static IList<Rect> GetTextWriteOffset(TextBox i_textBox, StringCollection i_lineTextCollection)
        {
            // One rectangle per rendered character, in text order across all lines; later code
            // indexes this list with running character counts, so its order must follow the order
            // of characters in the lines.
            IList<Rect> textWriteOffset = new List<Rect>();
            // Set when at least one line has characters; if every line is empty, or there are no
            // lines, the method returns a single zero rectangle instead of measuring anything.
            bool exstLineString = false;
            // 改行の文字が存在するか確認
            foreach (string line in i_lineTextCollection)
            {
                if (0 < line.Length)
                {
                    exstLineString = true;
                    break;
                }
            }
            // 通常処理
            if (exstLineString)
            {
                // Lines are located inside the full Text so that each character's index in the
                // TextBox is known for GetRectFromCharacterIndex.
                string baseString = i_textBox.Text;
                // Search cursor: each line is looked for only after the end of the previous one,
                // which skips the line-break characters between lines and stops a repeated line
                // text from matching an earlier occurrence.
                int initIndex = 0;

                // 行単位で表示位置を取得
                foreach (string line in i_lineTextCollection)
                {
                    // An empty line matches at initIndex itself and adds no rectangles. Example:
                    // Text "ab\r\ncd" with lines "ab" and "cd" gives starts 0 and 4, because the
                    // search for "cd" begins at 2.
                    int lineStartIndex = baseString.IndexOf(line, initIndex, StringComparison.Ordinal);
                    if (lineStartIndex == -1)
                    {
                        // Raised when a line does not occur in the box's Text at or after the
                        // cursor, for example when the collection was read from a different
                        // TextBox.
                        throw new ArgumentException("String are not found.");
                    }

                    // 行中の文字すべてを取得
                    for (int charIndex = lineStartIndex; charIndex < (lineStartIndex + line.Length); charIndex++)
                    {
                        // The leading edge's top-left and the trailing edge's bottom-right (second
                        // call with trailing set to true) together span the character cell;
                        // TrimDistinctiveText later treats a rectangle whose width is not positive
                        // as a character that is not displayed.
                        Rect targetRect = i_textBox.GetRectFromCharacterIndex(charIndex);
                        Point start = targetRect.TopLeft;
                        targetRect = i_textBox.GetRectFromCharacterIndex(charIndex, true);
                        Point end = targetRect.BottomRight;
                        Rect rectChar = new Rect(start, end);

                        // サロゲートの場合、同じ座標が一度出現したら追加しない
                        if (!(char.IsSurrogate(baseString, charIndex) && textWriteOffset.Contains(rectChar)))
                        {
                            // Both halves of a surrogate pair return the same rectangle, so the
                            // high half adds it and the low half is skipped, leaving one entry per
                            // pair; ordinary characters are always added, even when their
                            // rectangle repeats an earlier one.
                            textWriteOffset.Add(rectChar);
                        }
                    }
                    // Moves the cursor past this line so the next IndexOf starts after it.
                    initIndex = lineStartIndex + line.Length;
                }
            }
            // 特殊処理：一文字も入力されていない場合、ダミー情報として追加
            else
            {
                // new Rect() is the zero-sized rectangle at the origin, so callers always receive
                // a non-empty list.
                textWriteOffset.Add(new Rect());
            }
            return textWriteOffset;
        }
        /// <summary>
        /// 差異部分のテキストデータをフィルタリング.
        /// </summary>
        /// <param name="i_baseText">Text全体</param>
        /// <param name="i_lineText">改行データ</param>
        /// <param name="i_textWriteOffset">Text表示位置情報</param>
        /// <returns>文字情報</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static Tuple<string, StringCollection,
            IList<Rect>> TrimDistinctiveText(
            string i_baseText,
            StringCollection i_lineText,
            IList<Rect> i_textWriteOffset)
        {
            // Returns the text, lines and rectangles with every soft hyphen (U+00AD) whose
            // rectangle has no positive width removed, keeping soft hyphens that are displayed and
            // all other characters. The three outputs stay aligned: one rectangle per remaining
            // character, in line order.
            StringCollection detailText = new StringCollection();
            // A copy, so removals here do not alter the caller's list.
            IList<Rect> detailOffset = new List<Rect>(i_textWriteOffset);
            string baseString = string.Empty;

            // Ordinals of the removed soft hyphens (0 for the first soft hyphen met across all
            // lines, 1 for the second, and so on), used afterwards to drop the same ones from the
            // full text.
            List<int> removedElmIndex = new List<int>();
            // Counts characters visited across all lines, removed or not; together with
            // detailLineElmIndex it addresses the current character's rectangle in detailOffset.
            int detailAllElmIndex = 0;
            // Decremented once per removal and never reset, so detailAllElmIndex +
            // detailLineElmIndex is the position in the shrinking detailOffset. Example: after one
            // removal, the character visited fifth (detailAllElmIndex 4) reads detailOffset[3].
            int detailLineElmIndex = 0;
            // With no lines there is nothing to filter: the text is returned unchanged, together
            // with an empty line collection and an unfiltered copy of the rectangles.
            if (null != i_lineText && 0 < i_lineText.Count)
            {
                // Running ordinal of soft hyphens seen so far, counting kept and removed ones
                // alike, so it follows the order in which soft hyphens appear in i_baseText.
                int baseSubElmInx = 0;
                for (int lineIndex = 0; lineIndex < i_lineText.Count; ++lineIndex)
                {
                    StringBuilder localText = new StringBuilder();

                    // A mutable copy of the line's characters; removed soft hyphens are taken out
                    // of it, and elmIndex (reset for each line) counts how many have been taken
                    // out so far.
                    List<char> localLineText = i_lineText[lineIndex].ToList();
                    int elmIndex = 0;
                    for (int charIndex = 0, localSize = localLineText.Count; charIndex < localSize; ++charIndex)
                    {
                        bool isRemove = false;
                        // ソフトハイフン
                        if (0 == localLineText[charIndex + elmIndex].CompareTo('\u00AD'))
                        {
                            // 有効範囲以外のソフトハイフンは除去対象
                            if (!(0 < detailOffset[detailAllElmIndex + detailLineElmIndex].Width))
                            {
                                // Only a soft hyphen whose rectangle width is zero or less is
                                // removed; its ordinal is recorded for the full-text pass below.
                                isRemove = true;
                                removedElmIndex.Add(baseSubElmInx);
                            }

                            // Counted whether removed or kept, so the ordinals line up with the
                            // scan of the full text below.
                            baseSubElmInx++;
                        }

                        if (isRemove)
                        {
                            // Removing from both lists and moving both offsets back by one keeps
                            // the next iteration pointing at the next original character and its
                            // rectangle.
                            localLineText.RemoveAt(charIndex + elmIndex);
                            detailOffset.RemoveAt(detailAllElmIndex + detailLineElmIndex);
                            elmIndex--;
                            detailLineElmIndex--;
                        }
                        else
                        {
                            // Kept characters are rebuilt into the filtered line one at a time.
                            localText.Append(localLineText[charIndex + elmIndex].ToString(CultureInfo.InvariantCulture));
                        }

                        // Advances once per original character, so it keeps counting removed ones
                        // too.
                        detailAllElmIndex++;
                    }
                    // Every input line yields exactly one output line, possibly empty.
                    detailText.Add(localText.ToString());
                }

                // Only when something was removed is the full text rebuilt; otherwise it is
                // returned as given.
                if (0 < removedElmIndex.Count)
                {
                    List<char> baseValue = i_baseText.ToList();
                    StringBuilder baseText = new StringBuilder();
                    int localCharIndex = 0;
                    foreach (char strValue in baseValue)
                    {
                        if (0 == strValue.CompareTo('\u00AD'))
                        {
                            if (!(removedElmIndex.Contains(localCharIndex)))
                            {
                                baseText.Append(strValue);
                            }
                            localCharIndex++;
                        }
                        else
                        {
                            baseText.Append(strValue);
                        }
                    }
                    baseString = baseText.ToString();
                }
                else
                {
                    baseString = i_baseText;
                }
            }
            else
            {
                baseString = i_baseText;
            }
            // Item1 is the filtered full text, Item2 the filtered lines and Item3 the filtered
            // rectangles.
            return new Tuple<string, StringCollection, IList<Rect>>(baseString, detailText, detailOffset);
        }
        /// <summary>
        /// 詳細テキスト情報を取得.
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_textRect">テキストエリア矩形</param>
        /// <param name="i_viewPortSize">描画エリアサイズ</param>
        /// <param name="i_lineTextCollection">改行情報</param>
        /// <param name="i_drawingGroupList">DrawingGroupリスト</param>
        /// <param name="i_textWriteOffset">間隔比率</param>
        /// <param name="i_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_cpdflFontName">CPDFLフォント名</param>
        /// <exception cref="System.ArgumentNullException">
        /// i_lineTextCollection=null
        /// i_drawingGroupList=null
        /// i_textWriteOffset=null
        /// i_textBoxSettings=null
        /// i_textBoxSettings.TextFontSettings=null
        /// </exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static IList<CDtPDFTextInfo> getDetailTextInfo(
            AnnotationTypes i_annotationType,
            Rect i_textRect,
            Size i_viewPortSize,
            StringCollection i_lineTextCollection,
            IList<DrawingGroup> i_drawingGroupList,
            IList<Rect> i_textWriteOffset,
            CDtPDFTextBoxSettings i_textBoxSettings,
            StringCollection i_cpdflFontName)
        {
            // Builds one CDtPDFTextInfo per glyph run of each non-empty line, holding its text,
            // PDF font name, bold and italic flags, baseline and decoration geometry, and the
            // slice of i_textWriteOffset its characters use. The list is then passed to
            // getUpdateDetailTextInfo to add newline records and renumber indices against the
            // settings text.
            if (null == i_lineTextCollection)
            {
                throw new ArgumentNullException("i_lineTextCollection");
            }
            if (null == i_drawingGroupList)
            {
                throw new ArgumentNullException("i_drawingGroupList");
            }
            if (null == i_textWriteOffset)
            {
                throw new ArgumentNullException("i_textWriteOffset");
            }
            if (null == i_textBoxSettings)
            {
                throw new ArgumentNullException("i_textBoxSettings");
            }
            if (null == i_textBoxSettings.TextFontSettings)
            {
                throw new ArgumentNullException("i_textBoxSettings", "i_textBoxSettings.TextFontSettings=null");
            }

            CDtPDFTextBoxFontSettings fontSettings = i_textBoxSettings.TextFontSettings;
            IList<CDtPDFTextInfo> detailTextInfo = new List<CDtPDFTextInfo>();
            // テキスト矩形座標
            Rect TextRect = Rect.Empty;

            // Stamp types keep the annotation rectangle; other types move its top-left by half of
            // any amount by which the rectangle exceeds the TextBox viewport. Example: a 200 x 100
            // rectangle with a 180 x 100 viewport gives offset (10, 0), so the text rectangle
            // starts 10 further right.
            switch (i_annotationType)
            {
                // スタンプ系はそのままの矩形が使われる

                case AnnotationTypes.TextStamp:
                case AnnotationTypes.DateStamp:
                case AnnotationTypes.TextStampV310:
                case AnnotationTypes.HorizontalTextStampV410:
                case AnnotationTypes.VerticalTextStampV410:
                    TextRect = new Rect(
                        i_textRect.X,
                        i_textRect.Y,
                        i_textRect.Width,
                        i_textRect.Height);
                    break;
                default:
                    // 指摘事項対応
                    // オフセット量は外形の左上からを起点として算出する
                    Point offset = CDtPDFTextInfoAnalyzeHelper.GetTextWriteOffset(
                        i_textRect.TopLeft,
                        i_textRect.BottomRight,
                        i_viewPortSize.Width,
                        i_viewPortSize.Height);
                    // Width and height shrink by the same offset, so the right and bottom edges
                    // stay where the annotation rectangle's are.
                    TextRect = new Rect(
                        i_textRect.X + offset.X,
                        i_textRect.Y + offset.Y,
                        i_textRect.Width - offset.X,
                        i_textRect.Height - offset.Y);
                    break;
            }

            // 全体文字数のカウント
            int TextIndex = 0;
            // TextIndex is the rectangle index of the current run's first character and
            // baseAllElmIndex that of its last; baseSubElmInx is the line number, which also
            // selects the line's DrawingGroup; detailSubElmIdx is the run's length in text
            // elements.
            int baseAllElmIndex = 0;
            int baseSubElmInx = 0;
            int detailSubElmIdx = 0;
            // 文字情報作成
            Typeface localTypeface = new Typeface(fontSettings.FontFamily,
                                                  fontSettings.FontStyle,
                                                  fontSettings.FontWeight,
                                                  fontSettings.FontStretch);
            // The typeface, culture, pixel size and brush are built once and reused for every
            // line's FormattedText, whose Height and Baseline drive vertical placement below.
            CultureInfo localCultureInfo = i_textBoxSettings.CultureInfo;
            // Layout here works in device pixels, while the records still store the settings'
            // point size.
            double localDevPixFontSize = CDtDataConvertCommon.ConvertPointToDevPixel(fontSettings.FontSize);
            SolidColorBrush localTransFontColor = CDtDataConvertCommon.ConvertToTextSolidColorBrush(fontSettings.Color, fontSettings.Transparency);
            // 行頭の矩形座標を保持
            Rect localFontStringRect = TextRect;

            foreach (string lineItem in i_lineTextCollection)
            {
                // Lines beyond the number of DrawingGroups are dropped, since each line needs its
                // own group.
                if (i_drawingGroupList.Count <= baseSubElmInx)
                {
                    break;
                }
                // 行単位のDrawingGroupを取得
                DrawingGroup drgLineElment = i_drawingGroupList[baseSubElmInx];
                string trgLineElment;
                // A blank line is measured as a single space, so the FormattedText that sets this
                // line's Y advance has content in this font.
                if (string.IsNullOrEmpty(lineItem))
                {
                    trgLineElment = " ";
                }
                else
                {
                    trgLineElment = lineItem;
                }
                // 行ごとにFormattedTextを作成
                FormattedText foTextFormat = new FormattedText(
                    trgLineElment, localCultureInfo, FlowDirection.LeftToRight, localTypeface, localDevPixFontSize, localTransFontColor);

                // Only non-empty lines produce records; blank lines only advance Y.
                bool isTargetLine = !string.IsNullOrEmpty(lineItem);
                if (isTargetLine)
                {
                    char[] textElement = lineItem.ToCharArray();
                    int elementsCount = textElement.Length;
                    // The line is indexed in UTF-16 units, and charIndex counts the units already
                    // consumed by earlier glyph runs of this line.
                    int charIndex = 0;

                    // 行ごとのDrawingGroup内の要素数単位で繰り返し
                    foreach (DrawingGroup drgGlyph in drgLineElment.Children)
                    {
                        // 1行の中の文字列は、指定したフォントと他のフォントが混在する場合も
                        // 同じ要素数で区切られている

                        // DrawingGroup内の1文字～改行文字数分を単位として繰り返し
                        for (int grIndex = 0; grIndex < drgGlyph.Children.Count; grIndex++)
                        {
                            // DrawingGroup内のGlyphRunDrawing(specialフォントの部分はここに入っている)を取得
                            GlyphRunDrawing glyphRunDraw = drgGlyph.Children[grIndex] as GlyphRunDrawing;
                            CDtPDFTextInfo textInfoItem = new CDtPDFTextInfo();

                            // Children that are not GlyphRunDrawing are skipped without consuming
                            // any characters of the line.
                            if (null == glyphRunDraw)
                            {
                                continue;
                            }

                            // The run's character count in UTF-16 units, used to advance
                            // charIndex.
                            int glyphCount = glyphRunDraw.GlyphRun.Characters.Count;

                            // Takes glyphCount characters of the line starting at charIndex and
                            // stops at the line's end; the result becomes the run's text.
                            string baseStrLine = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.GetStringFromGryph(
                                glyphRunDraw, textElement, charIndex);

                            // Once charIndex has passed the line's end, the run yields no text and
                            // is skipped.
                            if (string.IsNullOrEmpty(baseStrLine))
                            {
                                continue;
                            }

                            // 取得した文字をセット
                            textInfoItem.Text = baseStrLine;

                            StringInfo localStringInfo = new StringInfo(baseStrLine);
                            // Text elements count a surrogate pair as one, matching the
                            // one-rectangle-per-pair rule of GetTextWriteOffset; e.g. "a" plus a
                            // surrogate pair has Length 3 but 2 elements. baseAllElmIndex then
                            // moves to the run's last rectangle index, so a 3-element run starting
                            // at index 5 covers 5 to 7.
                            detailSubElmIdx = localStringInfo.LengthInTextElements;

                            // 文字配置座標をセット:TextStamp<=32版及び50版で使われているオフセットデータ。
                            baseAllElmIndex += detailSubElmIdx - 1;
                            // Glyph作成時に使用した文字列をカウント
                            charIndex += glyphCount;
                            // 取得した文字数が最終であるため、改行コードを除く文字数を幅データの取得から参照するため一部操作を実施
                            int preCalcSubElmIndex = detailSubElmIdx;
                            // On the line's last run, trailing whitespace is left out of the width
                            // by counting the text elements of the trimmed text. Example: a last
                            // run "ab " sums only the first 2 advance widths.
                            if (elementsCount == charIndex)
                            {
                                StringInfo preCalcStringInfo = new StringInfo(baseStrLine.TrimEnd());
                                preCalcSubElmIndex = preCalcStringInfo.LengthInTextElements;
                            }

                            // Sums the first preCalcSubElmIndex advance widths of the glyph run;
                            // this width sets the baseline end and the X step to the next run.
                            double stringWidth = CDtPDFTextInfoAnalyzeHelper.GetStringWidthFromGryph(
                                glyphRunDraw,
                                preCalcSubElmIndex);

                            // Null when the run's font name cannot be read or the font manager
                            // raises CDtInvalidFontException. In that case the PDF font name comes
                            // from the run's Win32 family names, checked against i_cpdflFontName,
                            // and the bold and italic flags below come out false.
                            CDtFontMatchingData fontMatchingData
                                = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.
                                GetFontMatchingData(glyphRunDraw.GlyphRun);
                            // CPDFLマッピングしたフォント名を設定
                            // CPDFLマッピングしていない場合は、親クラスで設定する前のデフォルト名を設定する
                            if (fontMatchingData == null)
                            {
                                textInfoItem.FontName = CDtPDFTextInfoAnalyzeHelper.GetWin32FamilyNamesAndMatching(
                                                        glyphRunDraw.GlyphRun.GlyphTypeface, i_cpdflFontName);
                            }
                            else
                            {
                                textInfoItem.FontName = fontMatchingData.CurrentCultureFontName;
                            }
                            // 取得したFontFaceからイタリック体・太文字であるかを取得
                            textInfoItem.IsItalic = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.IsItalic(
                                fontMatchingData, glyphRunDraw.GlyphRun.GlyphTypeface);
                            textInfoItem.IsBold = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.IsBold(
                                fontMatchingData, glyphRunDraw.GlyphRun.GlyphTypeface);
                            // Start point: stamps use the line-start X plus this character's
                            // rectangle X and a stamp-specific Y; other types use the moving
                            // TextRect origin; both then add the FormattedText baseline.
                            Point offsetPoint = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.MoveTextToWritePosition(
                                foTextFormat,
                                TextRect,
                                i_textWriteOffset[TextIndex].TopLeft,
                                localFontStringRect.TopLeft,
                                i_annotationType);
                            textInfoItem.BaselineStart = offsetPoint;
                            // The baseline end lies stringWidth to the right of the start, on the
                            // same Y.
                            Point offsetEndPoint = new Point(offsetPoint.X + stringWidth, offsetPoint.Y);
                            textInfoItem.BaselineEnd = offsetEndPoint;

                            if (fontSettings.IsUnderline)
                            {
                                // CPDFLで設定されている下線の太さを実数値に変換して設定
                                // CPDFL上の下線の太さは、フォントに対して設定されている下線の太さを参照しているため、
                                // 単純に<下線の太さ>で描画等を行おうとすると描画されない
                                // 下線の太さに相当する値でスケールされた値を使用する
                                textInfoItem.UnderlineWidth = localDevPixFontSize * localTypeface.UnderlineThickness;
                                // Typeface decoration metrics are fractions of the em size, so
                                // multiplying by the pixel size gives pixels. Example: a 16 px
                                // font with position -0.1 and thickness 0.05 puts the underline
                                // 1.6 px below the baseline, 0.8 px thick.
                                textInfoItem.UnderlineStart = new Point(
                                    offsetPoint.X,
                                    offsetPoint.Y - localDevPixFontSize * localTypeface.UnderlinePosition);
                                textInfoItem.UnderlineEnd = new Point(
                                    offsetEndPoint.X,
                                    offsetEndPoint.Y - localDevPixFontSize * localTypeface.UnderlinePosition);
                            }
                            if (fontSettings.IsStrikethrough)
                            {
                                // Uses the same conversion as the underline, with the
                                // strikethrough metrics; the line spans the run's baseline width.
                                textInfoItem.StrikethroughStart = new Point(
                                    offsetPoint.X,
                                    offsetPoint.Y - localDevPixFontSize * localTypeface.StrikethroughPosition);
                                textInfoItem.StrikethroughEnd = new Point(
                                    offsetEndPoint.X,
                                    offsetEndPoint.Y - localDevPixFontSize * localTypeface.StrikethroughPosition);
                                textInfoItem.StrikethroughWidth = localDevPixFontSize * localTypeface.StrikethroughThickness;
                            }

                            // Size, colour and transparency come straight from the settings, not
                            // from the glyph run, and the size stays in points.
                            textInfoItem.FontSize = fontSettings.FontSize;
                            textInfoItem.FontColor = fontSettings.Color;
                            textInfoItem.TextTransparency = fontSettings.Transparency;

                            // 文字に対する文字配置座標一覧と全体配列座標番号
                            //  自分で作成した配列データ上の座標を格納
                            textInfoItem.StartIndex = TextIndex;
                            // StartIndex..EndIndex is an inclusive range over i_textWriteOffset
                            // here; getUpdateDetailTextInfo later moves both into the index space
                            // of the settings text while keeping their difference.
                            textInfoItem.EndIndex = baseAllElmIndex;
                            // 自分で作成した配列データ上の座標情報を追加
                            for (int order = TextIndex; order <= baseAllElmIndex; order++)
                            {
                                // Copies this run's character rectangles into the record, one per
                                // text element.
                                textInfoItem.TextWriteOffset.Add(i_textWriteOffset[order]);
                            }

                            // 行ごとの要素データ
                            textInfoItem.LineCount = baseSubElmInx;

                            // LineCount holds the zero-based line number of the run, not a count.
                            detailTextInfo.Add(textInfoItem);

                            // 文字の大きさ分足しこみ
                            TextRect.X += stringWidth;

                            // 次の文字情報を参照するためインデックスを進める
                            TextIndex += detailSubElmIdx;
                            // The next run starts right after this one in the rectangle list, and
                            // TextRect.X has moved right by the run width, so runs of non-stamp
                            // types are placed side by side.
                            baseAllElmIndex = TextIndex;
                            detailSubElmIdx = 0;
                        }
                    }
                }

                // X座標を行頭にリセットする
                TextRect.X = localFontStringRect.X;
                // フォント高さ分足しこみ:文字列単位の大きさを参考にする
                TextRect.Y += foTextFormat.Height;
                foTextFormat = null;

                // Each line, blank ones included, has reset X to the line start and moved Y down
                // by its FormattedText height; the line index advances in step with the
                // DrawingGroup index.
                baseSubElmInx++;
            }

            if (0 < detailTextInfo.Count)
            {
                // Only called when records exist, so an empty result is returned without
                // consulting the settings text.
                detailTextInfo = getUpdateDetailTextInfo(i_textBoxSettings, detailTextInfo);
            }
            return detailTextInfo;
        }
        /// <summary>
        /// 更新した詳細テキスト情報を取得します。
        /// </summary>
        /// <param name="i_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_detailTextInfo">詳細テキスト情報</param>
        /// <returns>モデルテキスト情報</returns>
        private static IList<CDtPDFTextInfo> getUpdateDetailTextInfo(
            CDtPDFTextBoxSettings i_textBoxSettings,
            IList<CDtPDFTextInfo> i_detailTextInfo)
        {
            // Rebuilds the record list by consuming i_textBoxSettings.Text from the front. Each
            // record is matched where its text begins, and line breaks around it become separate
            // newline records carrying its font and decoration. StartIndex and EndIndex are
            // renumbered consecutively, so every record, newline records included, occupies its
            // own index range.
            IList<CDtPDFTextInfo> pdfTextInfoList = new List<CDtPDFTextInfo>();

            // startIdx is the next free index in the renumbered space; each record takes EndIndex
            // - StartIndex + 1 slots and each newline record one.
            int startIdx = 0;
            int endIdx = 0;
            // This must already be the soft-hyphen-filtered text set by getHorizontalPDFTextInfo,
            // or runs whose hyphens were removed would not match.
            string textString = i_textBoxSettings.Text;
            int removeStringCount;

            foreach (CDtPDFTextInfo textInfoItem in i_detailTextInfo)
            {
                int textInfoItemLength = textInfoItem.Text.Length;
                // Set once this record has been matched; after that, the first character that is
                // not a line break ends the inner loop, so a record is matched at most once.
                bool forceRemove = false;

                while (0 < textString.Length)
                {
                    CDtPDFTextInfo newTextInfoItem = null;
                    string localNewLine = CDtPDFTextInfoAnalyzer.NEWLINE;

                    // An ordinal match of the record's whole text at the front of the remaining
                    // text.
                    if (string.CompareOrdinal(textString, 0, textInfoItem.Text, 0, textInfoItemLength) == 0)
                    {
                        // 削除対象文字が1文字を超える場合の対応
                        if (forceRemove)
                        {
                            break;
                        }

                        // The record keeps its span length: a record with indices 5..7 matched
                        // when startIdx is 0 becomes 0..2, and startIdx moves to 3.
                        endIdx = startIdx + (textInfoItem.EndIndex - textInfoItem.StartIndex);
                        textInfoItem.StartIndex = startIdx;
                        textInfoItem.EndIndex = endIdx;
                        pdfTextInfoList.Add(textInfoItem);

                        startIdx = endIdx + 1;

                        // 無限ループを回避するためroop終了
                        forceRemove = true;
                        // The matched characters are removed at the end of this pass.
                        removeStringCount = textInfoItemLength;
                    }
                    else if (string.CompareOrdinal(textString, 0, Environment.NewLine, 0, Environment.NewLine.Length) == 0)
                    {
                        newTextInfoItem = new CDtPDFTextInfo();
                        newTextInfoItem.Text = CDtPDFTextInfoAnalyzer.NEWLINE;
                        removeStringCount = Environment.NewLine.Length;
                    }
                    else if (string.CompareOrdinal(textString, 0, localNewLine, 0, localNewLine.Length) == 0)
                    {
                        newTextInfoItem = new CDtPDFTextInfo();
                        newTextInfoItem.Text = CDtPDFTextInfoAnalyzer.NEWLINE;
                        removeStringCount = localNewLine.Length;
                    }
                    else if (string.CompareOrdinal(textString, 0, CARRIAGE_RETURN, 0, CARRIAGE_RETURN.Length) == 0)
                    {
                        newTextInfoItem = new CDtPDFTextInfo();
                        newTextInfoItem.Text = CDtPDFTextInfoAnalyzer.NEWLINE;
                        removeStringCount = CARRIAGE_RETURN.Length;
                    }
                    else
                    {
                        // 無限ループを回避するためroop終了
                        if (forceRemove)
                        {
                            // After a match, the first ordinary character belongs to the next
                            // record, so the loop stops without consuming it.
                            break;
                        }

                        // Before the record is found, characters that belong to no record are
                        // dropped one at a time; if the record's text never appears, this consumes
                        // the rest of the text, and that record and every later one are left out
                        // of the result.
                        removeStringCount = 1;
                    }

                    if (null != newTextInfoItem)
                    {
                        // A newline record copies the current record's font, size, colour,
                        // transparency and style flags.
                        newTextInfoItem.FontName = textInfoItem.FontName;
                        newTextInfoItem.FontSize = textInfoItem.FontSize;
                        newTextInfoItem.FontColor = textInfoItem.FontColor;
                        newTextInfoItem.TextTransparency = textInfoItem.TextTransparency;

                        // 指摘事項対応
                        // 改行文字の開始位置は前文字の末尾位置を差し込む
                        newTextInfoItem.BaselineStart = textInfoItem.BaselineStart;
                        // Its baseline has zero length at the record's baseline start.
                        newTextInfoItem.BaselineEnd = newTextInfoItem.BaselineStart;
                        newTextInfoItem.IsBold = textInfoItem.IsBold;
                        newTextInfoItem.IsItalic = textInfoItem.IsItalic;

                        // 指摘事項対応
                        // 改行の取消線・下線は無視する
                        if (!forceRemove)
                        {
                            // Before the match, the decorations are zero-length at the record's
                            // start points; after it (else branch), at its end points. The widths
                            // are copied either way.
                            newTextInfoItem.StrikethroughStart = textInfoItem.StrikethroughStart;
                            newTextInfoItem.StrikethroughWidth = textInfoItem.StrikethroughWidth;
                            newTextInfoItem.StrikethroughEnd = textInfoItem.StrikethroughStart;
                            newTextInfoItem.UnderlineStart = textInfoItem.UnderlineStart;
                            newTextInfoItem.UnderlineWidth = textInfoItem.UnderlineWidth;
                            newTextInfoItem.UnderlineEnd = textInfoItem.UnderlineStart;
                        }
                        else
                        {
                            newTextInfoItem.StrikethroughStart = textInfoItem.StrikethroughEnd;
                            newTextInfoItem.StrikethroughWidth = textInfoItem.StrikethroughWidth;
                            newTextInfoItem.StrikethroughEnd = textInfoItem.StrikethroughEnd;
                            newTextInfoItem.UnderlineStart = textInfoItem.UnderlineEnd;
                            newTextInfoItem.UnderlineWidth = textInfoItem.UnderlineWidth;
                            newTextInfoItem.UnderlineEnd = textInfoItem.UnderlineEnd;
                        }

                        newTextInfoItem.LineCount = textInfoItem.LineCount;
                        newTextInfoItem.StartIndex = startIdx;
                        // One index slot per newline record, since its text is the single
                        // character "\n".
                        endIdx = startIdx + newTextInfoItem.Text.Length - 1;
                        newTextInfoItem.EndIndex = endIdx;
                        pdfTextInfoList.Add(newTextInfoItem);

                        startIdx = endIdx + 1;
                    }

                    // Consumes what this pass recognised: the record's text, one line break or one
                    // unmatched character.
                    textString = textString.Remove(0, removeStringCount);
                }
            }

            return pdfTextInfoList;
        }
        /// <summary>
        /// 文字情報を取得
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_textRect">アノテーションの矩形</param>
        /// <param name="io_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_textBox">TextBox情報</param>
        /// <param name="i_defaultFontName">デフォルトフォント名</param>
        /// <exception cref="System.ArgumentNullException">
        /// io_textBoxSettings=null
        /// io_textBoxSettings.TextFontSettings=null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// i_defaultFontNameがnullかつ
        /// i_annotationTypeがAnnotationTypes.VerticalTextStampV410と等しい
        /// </exception>
        /// <returns>PDF文字情報</returns>
        public static IList<CDtPDFTextInfo> GetPDFTextInfo(
            AnnotationTypes i_annotationType,
            Rect i_textRect,
            CDtPDFTextBoxSettings io_textBoxSettings,
            TextBox i_textBox,
            string i_defaultFontName)
        {
            // Uses the matched Win32 font list from CDtTextPropertySettings and no vertical gap.
            StringCollection fontList = CDtTextPropertySettings.GetMatchedWin32FontNames();
            return GetPDFTextInfo(i_annotationType, i_textRect, io_textBoxSettings, fontList, i_textBox, i_defaultFontName, 0);
        }
        /// <summary>
        /// 文字情報を取得します。
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_textRect">アノテーションの矩形</param>
        /// <param name="io_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_textBox">TextBox情報</param>
        /// <param name="i_defaultFontName">デフォルトフォント名</param>
        /// <param name="i_verticalTextPositionGap">縦書追加位置量</param>
        /// <exception cref="System.ArgumentNullException">
        /// io_textBoxSettings=null
        /// io_textBoxSettings.TextFontSettings=null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// i_defaultFontNameがnullかつ
        /// i_annotationTypeがAnnotationTypes.VerticalTextStampV410と等しい
        /// </exception>
        /// <returns>PDF文字情報</returns>
        public static IList<CDtPDFTextInfo> GetPDFTextInfo(
            AnnotationTypes i_annotationType,
            Rect i_textRect,
            CDtPDFTextBoxSettings io_textBoxSettings,
            TextBox i_textBox,
            string i_defaultFontName,
            double i_verticalTextPositionGap)
        {
            // Same as the overload without a gap, but passes the vertical gap through.
            StringCollection fontList = CDtTextPropertySettings.GetMatchedWin32FontNames();
            return GetPDFTextInfo(i_annotationType, i_textRect, io_textBoxSettings, fontList, i_textBox, i_defaultFontName, i_verticalTextPositionGap);
        }
        /// <summary>
        /// 文字情報を取得します。
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_textRect">アノテーションの矩形</param>
        /// <param name="io_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_selectFontList">フォントリスト</param>
        /// <param name="i_textBox">TextBox情報</param>
        /// <param name="i_defaultFontName">デフォルトフォント名</param>
        /// <exception cref="System.ArgumentNullException">
        /// io_textBoxSettings=null
        /// io_textBoxSettings.TextFontSettings=null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// i_defaultFontNameがnullかつ
        /// i_annotationTypeがAnnotationTypes.VerticalTextStampV410と等しい
        /// </exception>
        /// <returns>PDF文字情報</returns>
        public static IList<CDtPDFTextInfo> GetPDFTextInfo(
            AnnotationTypes i_annotationType,
            Rect i_textRect,
            CDtPDFTextBoxSettings io_textBoxSettings,
            StringCollection i_selectFontList,
            TextBox i_textBox,
            string i_defaultFontName)
        {
            // Uses the caller's font list with a vertical gap of 0.
            return GetPDFTextInfo(i_annotationType, i_textRect, io_textBoxSettings, i_selectFontList, i_textBox, i_defaultFontName, 0);
        }
        /// <summary>
        /// 文字情報を取得します。
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_textRect">アノテーションの矩形</param>
        /// <param name="io_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_textBox">TextBox情報</param>
        /// <param name="i_defaultFontName">デフォルトフォント名</param>
		/// <param name="i_verticalTextPositionGap">縦書追加位置量</param>
        /// <param name="i_selectFontList">フォントリスト</param>
        /// <exception cref="System.ArgumentNullException">
        /// io_textBoxSettings=null
        /// io_textBoxSettings.TextFontSettings=null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// i_defaultFontNameがnullかつ
        /// i_annotationTypeがAnnotationTypes.VerticalTextStampV410と等しい
        /// </exception>
        /// <returns>PDF文字情報</returns>
        public static IList<CDtPDFTextInfo> GetPDFTextInfo(
            AnnotationTypes i_annotationType,
            Rect i_textRect,
            CDtPDFTextBoxSettings io_textBoxSettings,
            StringCollection i_selectFontList,
            TextBox i_textBox,
            string i_defaultFontName,
            double i_verticalTextPositionGap)
        {
            // Dispatches by annotation type: the vertical text stamp takes the trial-page path,
            // and every other type takes the TextBox layout path, which may also replace
            // io_textBoxSettings.Text with its soft-hyphen-filtered form.
            if (null == io_textBoxSettings)
            {
                throw new ArgumentNullException("io_textBoxSettings");
            }
            if (null == io_textBoxSettings.TextFontSettings)
            {
                throw new ArgumentNullException("io_textBoxSettings", "io_textBoxSettings.TextFontSettings=null");
            }

            IList<CDtPDFTextInfo> trgRtnPDFTextInfo = null;

            if (i_annotationType == AnnotationTypes.VerticalTextStampV410)
            {
                // 縦書きスタンプかつデフォルトフォント無し
                if (string.IsNullOrEmpty(i_defaultFontName))
                {
                    // ArgumentNullException derives from ArgumentException, the type the
                    // documentation names; an empty name is rejected as well as null.
                    throw new ArgumentNullException("i_defaultFontName");
                }
                trgRtnPDFTextInfo = getVerticalPDFTextInfo(i_annotationType, i_textRect,
                    io_textBoxSettings, i_defaultFontName, i_verticalTextPositionGap);
            }
            else
            {
                trgRtnPDFTextInfo = getHorizontalPDFTextInfo(i_annotationType, i_textRect, io_textBoxSettings, i_selectFontList, i_textBox);
            }
            return trgRtnPDFTextInfo;
        }
        /// <summary>
        /// テキスト情報を取得.
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_textRect">アノテーションの矩形</param>
        /// <param name="io_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_selectFontList">フォントリスト</param>
        /// <param name="i_textBox">TextBox情報</param>
        /// <returns>PDF文字情報</returns>
        private static IList<CDtPDFTextInfo> getHorizontalPDFTextInfo(
            AnnotationTypes i_annotationType,
            Rect i_textRect,
            CDtPDFTextBoxSettings io_textBoxSettings,
            StringCollection i_selectFontList,
            TextBox i_textBox)
        {
            StringCollection textInfo = null;
            UIElement element = null;
            IList<DrawingGroup> drawingGroupList = null;
            IList<Rect> textWriteOffset = null;
            CDtPDFTextBoxFontSettings fontSettings = io_textBoxSettings.TextFontSettings;

            // Empty or null settings text returns this empty list without a TextBox being built.
            IList<CDtPDFTextInfo> trgRtnPDFTextInfo = new List<CDtPDFTextInfo>();
            // テキストデータがnullだったら処理を行わない
            if (!string.IsNullOrEmpty(io_textBoxSettings.Text))
            {
                // 枠線の太さをデバイスピクセルに変換
                double thickness = CDtDataConvertCommon.ConvertPointToDevPixel(io_textBoxSettings.BorderThickness);

                TextBox localTextBox = null;

                // A supplied TextBox is used as it is, with its own size, alignment and wrapping;
                // otherwise one is built from the settings.
                if (null != i_textBox)
                {
                    localTextBox = i_textBox;
                }
                else
                {
                    // The built box gets the same underline and strikethrough decorations as the
                    // settings before it is laid out.
                    TextDecorationCollection decoration = new TextDecorationCollection();
                    if (fontSettings.IsUnderline)
                    {
                        decoration.Add(TextDecorations.Underline);
                    }
                    if (fontSettings.IsStrikethrough)
                    {
                        decoration.Add(TextDecorations.Strikethrough);
                    }

                    // 色を設定
                    SolidColorBrush color =
                        CDtDataConvertCommon.ConvertToTextSolidColorBrush(fontSettings.Color, fontSettings.Transparency);

                    // A null border pattern is passed on as null.
                    DoubleCollection penPattern = null;
                    if (null != io_textBoxSettings.BorderPattern)
                    {
                        penPattern = new DoubleCollection(io_textBoxSettings.BorderPattern);
                    }
                    localTextBox = CDtPDFModelCommon.GetCalculateTextBox(io_textBoxSettings.CultureInfo, fontSettings.FontSize,
                        fontSettings.FontFamily, fontSettings.FontWeight, fontSettings.FontStyle, fontSettings.FontStretch,
                        decoration, io_textBoxSettings.Text, color, penPattern, thickness);

                    // The built box is sized and laid out only for a rectangle with positive width
                    // and height; otherwise it keeps whatever size GetCalculateTextBox gave it.
                    if (0 < i_textRect.Width && 0 < i_textRect.Height)
                    {
                        localTextBox.Width = i_textRect.Width;
                        localTextBox.Height = i_textRect.Height;

                        // Stamps centre their unwrapped text both ways, which
                        // MoveTextToWritePosition recreates through the character rectangles; the
                        // Text type and the rest wrap, and Text also disables its vertical scroll
                        // bar.
                        switch (i_annotationType)
                        {
                            case AnnotationTypes.TextStamp:
                            case AnnotationTypes.DateStamp:
                            case AnnotationTypes.TextStampV310:
                            case AnnotationTypes.HorizontalTextStampV410:
                                localTextBox.VerticalContentAlignment = VerticalAlignment.Center;
                                localTextBox.HorizontalContentAlignment = HorizontalAlignment.Center;
                                localTextBox.TextWrapping = TextWrapping.NoWrap;
                                break;
                            case AnnotationTypes.Text:
                                localTextBox.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                                localTextBox.TextWrapping = TextWrapping.Wrap;
                                break;
                            default:
                                localTextBox.TextWrapping = TextWrapping.Wrap;
                                break;
                        }
                        // UpdateLayout makes LineCount, the viewport and the character rectangles
                        // available before they are read below.
                        localTextBox.UpdateLayout();
                    }
                }

                // テキストからテキスト行文字を取得
                textInfo = CDtPDFTextInfoAnalyzer.GetLineText(localTextBox);
                // Taken before any height change; getDetailTextInfo uses it to centre the text
                // within a larger annotation rectangle.
                Size viewPortSize = new Size(localTextBox.ViewportWidth, localTextBox.ViewportHeight);
                //  テキストとの対象幅・高さ情報
                double targetTextHeight = localTextBox.ExtentHeight - localTextBox.ViewportHeight;

                // 高さが足りてない場合拡張を行います
                if (0 < targetTextHeight)
                {
                    // Grows the box when the text is taller than the visible area. Example: extent
                    // height 120 and viewport height 100 add 20 to the box's height.
                    localTextBox.Height = localTextBox.ActualHeight + targetTextHeight;
                    // Re-layout after growing, so the rectangles measured next cover all the lines
                    // read above.
                    localTextBox.UpdateLayout();
                }

                // テキストから表示位置を取得
                textWriteOffset = CDtPDFTextInfoAnalyzer.GetTextWriteOffset(localTextBox, textInfo);
                // UIElementを取得
                element = localTextBox;
                // DrawingGroupリストを取得
                drawingGroupList = CDtPDFModelCommon.GetDrawingGroupList(localTextBox);

                // テキスト差異データの抽出
                var filterData = CDtPDFTextInfoAnalyzer.TrimDistinctiveText(io_textBoxSettings.Text,
                    textInfo, textWriteOffset);

                // The settings text is replaced by the filtered text, as the parameter is in and
                // out. getUpdateDetailTextInfo later matches records against this replaced text,
                // so this assignment must come before getDetailTextInfo.
                io_textBoxSettings.Text = filterData.Item1;

                // 文字情報データ
                trgRtnPDFTextInfo = getDetailTextInfo(i_annotationType,
                                                      i_textRect,
                                                      viewPortSize,
                                                      filterData.Item2,
                                                      drawingGroupList,
                                                      filterData.Item3,
                                                      io_textBoxSettings,
                                                      i_selectFontList);
            }
            return trgRtnPDFTextInfo;
        }
        /// <summary>
        /// 縦のPDF文字情報を取得
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_textRect">アノテーションの矩形</param>
        /// <param name="io_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_defaultFontName">デフォルトフォント名</param>
        /// <param name="i_verticalTextPositionGap">縦書追加位置量</param>
        /// <exception cref="System.ArgumentException">
        /// i_annotationTypeがAnnotationTypes.VerticalTextStampV410と異なる
        /// </exception>
        private static IList<CDtPDFTextInfo> getVerticalPDFTextInfo(AnnotationTypes i_annotationType,
                                                                    Rect i_textRect,
                                                                    CDtPDFTextBoxSettings io_textBoxSettings,
                                                                    string i_defaultFontName,
                                                                    double i_verticalTextPositionGap)
        {
            // Checked again here because this method lays text out only for the vertical text
            // stamp.
            if (AnnotationTypes.VerticalTextStampV410 != i_annotationType)
            {
                throw new ArgumentException("i_annotationTypeが不正.", "i_annotationType");
            }
            CDtPDFTextBoxFontSettings fontSettings = io_textBoxSettings.TextFontSettings;
            IList<CDtPDFTrialPage.CDtTextInfo> vertText = null;
            // 指定したフォント名でトライアルページを書き込み
            // フォント名が取得できなければデフォルトフォント名で取得
            string checkFontName = fontSettings.FontName;
            // An empty font name in the settings falls back to the default name, which is also
            // passed to the trial page.
            if (string.IsNullOrEmpty(checkFontName))
            {
                checkFontName = i_defaultFontName;
            }
            // The trial page is initialised, asked for the vertical runs of the text, and disposed
            // by the using block before the results are used.
            using (CDtPDFTrialPage trialPage = new CDtPDFTrialPage())
            {
                trialPage.Initialize();
                vertText = trialPage.GetVerticalTextInfo(io_textBoxSettings.Text,
                    checkFontName, fontSettings.FontSize,
                    fontSettings.IsBold, fontSettings.IsItalic, i_defaultFontName);
            }
            // A single run goes to getVerticalPDFTextInfoSingle with that run's font name, and its
            // geometry then comes from the whole text rectangle rather than from the run.
            if (1 == vertText.Count)
            {
                return getVerticalPDFTextInfoSingle(i_annotationType, i_textRect,
                    io_textBoxSettings, vertText[0].FontName, i_defaultFontName, i_verticalTextPositionGap);
            }

            // Decoration thickness is the largest among the distinct run fonts, so every run of
            // the column draws lines of one width.
            double underlineWidth = 0;
            double strikethroughWidth = 0;
            double fontHeight = CDtDataConvertCommon.ConvertPointToDevPixel(fontSettings.FontSize);
            HashSet<string> fontNameCheck = new HashSet<string>();
            foreach (CDtPDFTrialPage.CDtTextInfo textInfoItem in vertText)
            {
                if (!fontNameCheck.Contains(textInfoItem.FontName))
                {
                    fontNameCheck.Add(textInfoItem.FontName);

                    // A leading '@' is stripped before the typeface lookup, and a font for which
                    // no typeface is returned adds no thickness.
                    Typeface typeface = CDtDataConvertCommon.GetTypeface(textInfoItem.FontName.TrimStart('@'),
                        textInfoItem.IsBold, textInfoItem.IsItalic);
                    if (null != typeface)
                    {
                        // Example: a 16 px font with underline thicknesses 0.05 and 0.07 across
                        // two fonts gives a width of 1.12.
                        double itemUnderlineThickness = fontHeight * typeface.UnderlineThickness;
                        if (underlineWidth < itemUnderlineThickness)
                        {
                            underlineWidth = itemUnderlineThickness;
                        }
                        double itemStrikethroughThickness = fontHeight * typeface.StrikethroughThickness;
                        if (strikethroughWidth < itemStrikethroughThickness)
                        {
                            strikethroughWidth = itemStrikethroughThickness;
                        }
                    }
                }
            }

            IList<CDtPDFTextInfo> trgRtnPDFTextInfo =
                new List<CDtPDFTextInfo>();
            foreach (CDtPDFTrialPage.CDtTextInfo textInfoItem in vertText)
            {
                CDtPDFTextInfo pdfTextInfoItem = new CDtPDFTextInfo();

                pdfTextInfoItem.Text = textInfoItem.Text;
                pdfTextInfoItem.FontName = textInfoItem.FontName;
                pdfTextInfoItem.FontSize = textInfoItem.FontSize;
                pdfTextInfoItem.FontColor = fontSettings.Color;
                pdfTextInfoItem.IsBold = textInfoItem.IsBold;
                pdfTextInfoItem.IsItalic = textInfoItem.IsItalic;
                pdfTextInfoItem.TextTransparency = fontSettings.Transparency;

                // テキスト描画位置
                double textAreaXPos = i_textRect.X + i_textRect.Width / 2;
                // Every run is placed on the vertical centre line of the rectangle, with its
                // trial-page baseline offsets added to the rectangle top plus the vertical gap.
                Point start = new Point(textAreaXPos, i_textRect.Y + i_verticalTextPositionGap + textInfoItem.BaselineStart);
                Point end = new Point(textAreaXPos, i_textRect.Y + i_verticalTextPositionGap + textInfoItem.BaselineEnd);
                pdfTextInfoItem.BaselineStart = start;
                pdfTextInfoItem.BaselineEnd = end;

                // 下線の描画位置は右詰め、太さはフォント最大の物を使用
                pdfTextInfoItem.UnderlineStart = new Point(i_textRect.Right - underlineWidth / 2, start.Y);
                // The underline runs along the right edge, inset by half its width so the whole
                // stroke stays inside the rectangle: a right edge of 300 and width 2 give X 299.
                pdfTextInfoItem.UnderlineEnd = new Point(i_textRect.Right - underlineWidth / 2, end.Y);
                pdfTextInfoItem.UnderlineWidth = underlineWidth;

                // 取消線の描画位置は中央、太さはフォント最大の物を使用
                pdfTextInfoItem.StrikethroughStart = start;
                // The strikethrough is the baseline itself, on the centre line.
                pdfTextInfoItem.StrikethroughEnd = end;
                pdfTextInfoItem.StrikethroughWidth = strikethroughWidth;

                trgRtnPDFTextInfo.Add(pdfTextInfoItem);
            }
            return trgRtnPDFTextInfo;
        }

        /// <summary>
        /// 縦のPDF文字情報を取得(1行のみ)
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_textRect">アノテーションの矩形</param>
        /// <param name="io_textBoxSettings">テキストボックス設定情報</param>
        /// <param name="i_pdfFontName">PDFフォント名</param>
        /// <param name="i_defaultFontName">デフォルトフォント名</param>
        /// <param name="i_verticalTextPositionGap">縦書追加位置量</param>
        /// <exception cref="System.ArgumentException">
        /// i_annotationTypeがAnnotationTypes.VerticalTextStampV410と異なる
        /// </exception>
        private static IList<CDtPDFTextInfo> getVerticalPDFTextInfoSingle(AnnotationTypes i_annotationType,
                                                                          Rect i_textRect,
                                                                          CDtPDFTextBoxSettings io_textBoxSettings,
                                                                          string i_pdfFontName, string i_defaultFontName,
                                                                          double i_verticalTextPositionGap)
        {
            if (AnnotationTypes.VerticalTextStampV410 != i_annotationType)
            {
                throw new ArgumentException("i_annotationTypeが不正.", "i_annotationType");
            }

            IList<CDtPDFTextInfo> trgRtnPDFTextInfo = new List<CDtPDFTextInfo>();
            // Empty text returns an empty list.
            if (!string.IsNullOrEmpty(io_textBoxSettings.Text))
            {
                CDtPDFTextBoxFontSettings fontSettings = io_textBoxSettings.TextFontSettings;

                double underlineWidth = 0;
                double strikethroughWidth = 0;

                CDtPDFTextInfo pdfTextInfo;
                // Metrics come from the typeface of the mapped PDF font name with any leading '@'
                // stripped; if it is missing or has no family source, the default font name is
                // tried instead.
                Typeface typeface = CDtDataConvertCommon.GetTypeface(i_pdfFontName.TrimStart('@'),
                    fontSettings.IsBold, fontSettings.IsItalic);
                if (null == typeface || null == typeface.FontFamily || string.IsNullOrEmpty(typeface.FontFamily.Source))
                {
                    typeface = CDtDataConvertCommon.GetTypeface(i_defaultFontName.TrimStart('@'),
                        fontSettings.IsBold, fontSettings.IsItalic);
                }
                // Thicknesses are em fractions multiplied by the pixel size, as in the multi-run
                // path.
                double fontHeight = CDtDataConvertCommon.ConvertPointToDevPixel(fontSettings.FontSize);
                strikethroughWidth = fontHeight * typeface.StrikethroughThickness;
                underlineWidth = fontHeight * typeface.UnderlineThickness;

                pdfTextInfo = new CDtPDFTextInfo();
                // 縦書きで1行の場合
                // CPDFLマッピングしたPDF文字情報を設定する
                pdfTextInfo.Text = io_textBoxSettings.Text;
                // The whole text forms one record under the mapped PDF font name.
                pdfTextInfo.FontName = i_pdfFontName;
                pdfTextInfo.FontSize = fontSettings.FontSize;
                pdfTextInfo.FontColor = fontSettings.Color;

                // テキスト描画位置
                double textAreaXPos = i_textRect.X + i_textRect.Width / 2;
                // The baseline starts at the top plus the vertical gap and ends at the rectangle
                // bottom, on the centre line.
                pdfTextInfo.BaselineStart = new Point(textAreaXPos, i_textRect.Y + i_verticalTextPositionGap);
                pdfTextInfo.BaselineEnd = new Point(textAreaXPos, i_textRect.Y + i_textRect.Height);

                // 取消線の描画位置は常に中央、長さはテキスト枠外接
                pdfTextInfo.StrikethroughStart = new Point(textAreaXPos, i_textRect.Y);
                // The strikethrough ignores the gap and spans the full rectangle height.
                pdfTextInfo.StrikethroughEnd = pdfTextInfo.BaselineEnd;
                pdfTextInfo.StrikethroughWidth = strikethroughWidth;

                // The underline spans the full height along the right edge, inset by half its
                // width.
                pdfTextInfo.UnderlineStart = new Point(i_textRect.Right - underlineWidth / 2, i_textRect.Top);
                pdfTextInfo.UnderlineEnd = new Point(i_textRect.Right - underlineWidth / 2, i_textRect.Bottom);
                pdfTextInfo.UnderlineWidth = underlineWidth;

                pdfTextInfo.IsBold = fontSettings.IsBold;
                pdfTextInfo.IsItalic = fontSettings.IsItalic;
                pdfTextInfo.TextTransparency = fontSettings.Transparency;

                trgRtnPDFTextInfo.Add(pdfTextInfo);
            }
            return trgRtnPDFTextInfo;
        }
        /// <summary>
        /// PDFテキストボックス設定情報を作成します。
        /// </summary>
        /// <param name="i_textBox">TextBox情報</param>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <exception cref="System.ArgumentNullException">i_textBox=null</exception>
        /// <exception cref="System.ArgumentException">i_textBox.Tag=null</exception>
        /// <returns>PDFテキストボックス設定情報</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public static CDtPDFTextBoxSettings MakePDFTextBoxSettings(TextBox i_textBox, AnnotationTypes i_annotationType)
        {
            // Reads the TextBox's font, culture, extended attributes, colour and decorations into
            // new settings for GetPDFTextInfo. The Tag must be set, and the FontSize and
            // LineStrokeThickness attributes must hold a double and a LineStrokeThicknesses for
            // the casts below.
            CDtPDFTextBoxSettings trgRetVal = new CDtPDFTextBoxSettings();

            if (null == i_textBox)
            {
                throw new ArgumentNullException("i_textBox");
            }
            if (null == i_textBox.Tag)
            {
                throw new ArgumentException("i_textBox.Tagがnull", "i_textBox");
            }

            CDtPDFTextBoxFontSettings fontSettings = new CDtPDFTextBoxFontSettings();
            fontSettings.FontStretch = i_textBox.FontStretch;
            fontSettings.FontFamily = i_textBox.FontFamily;
            // The culture comes from the TextBox's language tag and is later used for
            // FormattedText and family-name lookup.
            trgRetVal.CultureInfo = new CultureInfo(i_textBox.Language.IetfLanguageTag);
            // An explicit Win32 font name attribute takes precedence.
            fontSettings.FontName = (string)CDtXamlExtend.ReadAttribute(i_textBox, ExtendAttributes.Win32FontName);
            if (string.IsNullOrEmpty(fontSettings.FontName))
            {
                // Without one, the family name for the TextBox's culture is used, else the first
                // listed family name, else the family's Source; the result is normalised through a
                // new FontFamily's Source.
                XmlLanguage lang = (XmlLanguage)(new XmlLanguageConverter()).ConvertFrom(null, trgRetVal.CultureInfo, trgRetVal.CultureInfo.Name);
                string baseFontName = i_textBox.FontFamily.Source;
                if (i_textBox.FontFamily.FamilyNames.ContainsKey(lang))
                {
                    baseFontName = i_textBox.FontFamily.FamilyNames[lang];
                }
                else if (0 < i_textBox.FontFamily.FamilyNames.Count)
                {
                    baseFontName = i_textBox.FontFamily.FamilyNames.ElementAt(0).Value;
                }

                FontFamily converterFontFamily = new FontFamily(baseFontName);
                fontSettings.FontName = converterFontFamily.Source;
            }

            // 太字設定
            object isBold = CDtXamlExtend.ReadAttribute(i_textBox, ExtendAttributes.IsBold);

            // イタリック設定
            object isItalic = CDtXamlExtend.ReadAttribute(i_textBox, ExtendAttributes.IsItalic);

            // フォントデータを取得
            CDtTextPropertySettings textProp = new CDtTextPropertySettings();
            // Bold and italic come from the extended attributes only when both are present;
            // otherwise they are derived or default to false, as below.
            textProp.FontName = fontSettings.FontName;
            // If textProp reports no font name, the TextBox's FontFamily is replaced by textProp's
            // family, which changes the caller's TextBox, and missing attributes mean not bold and
            // not italic.
            if (string.IsNullOrEmpty(textProp.FontName))
            {
                i_textBox.FontFamily = textProp.FontFamily;
                fontSettings.FontFamily = i_textBox.FontFamily;
                if ((null == isBold) || (null == isItalic))
                {
                    fontSettings.IsBold = false;
                    fontSettings.IsItalic = false;
                }
                else
                {
                    fontSettings.IsBold = (bool)isBold;
                    fontSettings.IsItalic = (bool)isItalic;
                }
            }
            else
            {
                // With a font name, missing attributes are derived from the TextBox's FontWeight
                // and FontStyle through textProp.
                if ((null == isBold) || (null == isItalic))
                {
                    textProp.FontWeight = i_textBox.FontWeight;
                    textProp.FontStyle = i_textBox.FontStyle;
                    fontSettings.IsBold = textProp.IsBold;
                    fontSettings.IsItalic = textProp.IsItalic;
                }
                else
                {
                    fontSettings.IsBold = (bool)isBold;
                    fontSettings.IsItalic = (bool)isItalic;
                }
            }
            // Weight and style are copied from the TextBox in every case, independently of the
            // IsBold and IsItalic flags set above.
            fontSettings.FontWeight = i_textBox.FontWeight;
            fontSettings.FontStyle = i_textBox.FontStyle;
            // The size is the attribute's point size, not the TextBox's FontSize; unboxing fails
            // if the attribute is absent or not a double.
            fontSettings.FontSize = (double)CDtXamlExtend.ReadAttribute(i_textBox, ExtendAttributes.FontSize);
            LineStrokeThicknesses thicnesses = (LineStrokeThicknesses)CDtXamlExtend.ReadAttribute(i_textBox, ExtendAttributes.LineStrokeThickness);
            trgRetVal.BorderThickness = CDtDrawPattern.GetLineStrokeThicknessesPt(thicnesses);

            trgRetVal.Text = i_textBox.Text;

            SolidColorBrush sldColorBrush;
            // Foreground must be a SolidColorBrush; for TextStamp and DateStamp the TextBox
            // opacity is written into that same brush object, so it is carried into the
            // transparency below.
            sldColorBrush = i_textBox.Foreground as SolidColorBrush;
            if ((AnnotationTypes.TextStamp == i_annotationType) ||
                (AnnotationTypes.DateStamp == i_annotationType))
            {
                sldColorBrush.Opacity = i_textBox.Opacity;
            }
            fontSettings.Color = CDtDataConvertCommon.ConvertToRGBColor(sldColorBrush);
            fontSettings.Transparency = CDtDataConvertCommon.ConvertToTransparency(sldColorBrush);

            // 装飾の数ループ
            foreach (TextDecoration d in i_textBox.TextDecorations)
            {
                // 装飾の位置で処理を分岐
                if (d.Location == TextDecorationLocation.Underline)
                {
                    // Underline and strikethrough flags come from the TextBox's decorations, and
                    // other decoration locations are ignored.
                    fontSettings.IsUnderline = true;
                }
                else if (d.Location == TextDecorationLocation.Strikethrough)
                {
                    fontSettings.IsStrikethrough = true;
                }
            }
            trgRetVal.TextFontSettings = fontSettings;

            return trgRetVal;
        }
        /// <summary>
        /// PDF用リッチテキストデータを作成
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_annotationRect">外接矩形</param>
        /// <param name="i_textAlignment">テキスト水平配置設定</param>
        /// <param name="i_cultureInfo">カルチャー情報</param>
        /// <param name="i_textInfoList">PDF文字情報</param>
        /// <param name="i_textBoxSettings">テキストボックス設定情報</param>
        /// <exception cref="System.ArgumentNullException">
        /// i_cultureInfo=null
        /// i_textBoxSettings=null
        /// </exception>
        /// <returns>PDFリッチテキスト作成データ</returns>
        public static CDtPDFRichTextData MakePDFRichTextData(AnnotationTypes i_annotationType,
                                                             Rect i_annotationRect,
                                                             DtHorizontalAlignment i_textAlignment,
                                                             CultureInfo i_cultureInfo,
                                                             IList<CDtPDFTextInfo> i_textInfoList,
                                                             CDtPDFTextBoxSettings i_textBoxSettings)
        {
            if (null == i_cultureInfo)
            {
                throw new ArgumentNullException("i_cultureInfo");
            }
            if (null == i_textBoxSettings)
            {
                throw new ArgumentNullException("i_textBoxSettings");
            }
            // Copies the records into the rich-text data, turns each record's underline and
            // strikethrough into a coloured rectangle, and groups the records into paragraphs that
            // end after each newline record and after the last record.
            CDtPDFRichTextData textData = new CDtPDFRichTextData();

            textData.AnnotationType = i_annotationType;
            textData.AnnotationRect = i_annotationRect;
            textData.CultureInfo = i_cultureInfo;

            // A null list yields data with no paragraphs or runs.
            if (null != i_textInfoList)
            {
                CDtPDFRichTextParagraphData textParagraphItem = null;
                // An empty list still yields one paragraph holding one run styled from the
                // settings, whose text is not set here.
                if (0 == i_textInfoList.Count)
                {
                    CDtPDFTextInfo pdfTextInfo = new CDtPDFTextInfo();
                    pdfTextInfo.FontName = i_textBoxSettings.TextFontSettings.FontName;
                    pdfTextInfo.FontSize = i_textBoxSettings.TextFontSettings.FontSize;
                    pdfTextInfo.IsBold = i_textBoxSettings.TextFontSettings.IsBold;
                    pdfTextInfo.IsItalic = i_textBoxSettings.TextFontSettings.IsItalic;
                    pdfTextInfo.FontColor = i_textBoxSettings.TextFontSettings.Color;
                    pdfTextInfo.TextTransparency = i_textBoxSettings.TextFontSettings.Transparency;

                    setPDFRichTextData(textParagraphItem,
                                                             i_textAlignment,
                                                             i_textBoxSettings.TextFontSettings.IsStrikethrough,
                                                             i_textBoxSettings.TextFontSettings.IsUnderline,
                                                             pdfTextInfo,
                                                             textData);
                }
                else
                {
                    for (int order = 0; order < i_textInfoList.Count; order++)
                    {
                        CDtPDFTextInfo pdfTextInfo = i_textInfoList[order];

                        // 装飾線の存在をwidthから判定
                        bool underline = 0 < pdfTextInfo.UnderlineWidth;
                        // A record counts as decorated exactly when its decoration width is
                        // positive; getDetailTextInfo sets these widths only when the settings ask
                        // for the decoration.
                        bool strikethrough = 0 < pdfTextInfo.StrikethroughWidth;

                        // 行データを作成
                        textData.PdfTextInfoList.Add(pdfTextInfo);
                        // 下線情報を作成
                        if (underline)
                        {
                            CDtTextOptionalLineInfo lineInfo = new CDtTextOptionalLineInfo();

                            // 下線の始点が左側にくるとは限らない
                            double xmin = pdfTextInfo.UnderlineStart.X;
                            // The rectangle is centred on the decoration line: its top lies half
                            // the width above the start point, its height is the width, and its
                            // horizontal size is the X distance from start to end. Example: start
                            // (10, 50), end (60, 50) and width 2 give Rect(10, 49, 50, 2).
                            double ymin = pdfTextInfo.UnderlineStart.Y - pdfTextInfo.UnderlineWidth / 2;
                            double width = pdfTextInfo.UnderlineEnd.X - pdfTextInfo.UnderlineStart.X;
                            double height = pdfTextInfo.UnderlineWidth;
                            lineInfo.OuterRectangle = new Rect(xmin, ymin, width, height);
                            lineInfo.Color24bit = pdfTextInfo.FontColor;

                            textData.OptionalLineInfoList.Add(lineInfo);
                        }
                        // 取消線情報を作成
                        if (strikethrough)
                        {
                            CDtTextOptionalLineInfo lineInfo = new CDtTextOptionalLineInfo();

                            // Built the same way as the underline rectangle.
                            double xmin = pdfTextInfo.StrikethroughStart.X;
                            double ymin = pdfTextInfo.StrikethroughStart.Y - pdfTextInfo.StrikethroughWidth / 2;
                            double width = pdfTextInfo.StrikethroughEnd.X - pdfTextInfo.StrikethroughStart.X;
                            double height = pdfTextInfo.StrikethroughWidth;
                            lineInfo.OuterRectangle = new Rect(xmin, ymin, width, height);
                            lineInfo.Color24bit = pdfTextInfo.FontColor;

                            textData.OptionalLineInfoList.Add(lineInfo);
                        }

                        // 行データをまとめる
                        textParagraphItem = setPDFRichTextData(textParagraphItem,
                                                               i_textAlignment,
                                                               strikethrough,
                                                               underline,
                                                               pdfTextInfo,
                                                               textData);

                        // Ending the paragraph after a newline record or the last record makes the
                        // next record open a new one, so a newline record is the last run of its
                        // paragraph. Example: records ab, \n, cd give paragraphs [ab, \n] and
                        // [cd].
                        if (CDtPDFTextInfoAnalyzer.NEWLINE.Equals(pdfTextInfo.Text) ||
                            order == i_textInfoList.Count - 1)
                        {
                            textParagraphItem = null;
                        }
                    }
                }
            }
            return textData;
        }
        /// <summary>
        /// PDF用リッチテキストデータを作成
        /// </summary>
        /// <param name="i_paragraphData">文章情報</param>
        /// <param name="i_textAlignment">テキスト水平配置設定</param>
        /// <param name="i_isStrikethrough">取り消し線の存在</param>
        /// <param name="i_isUnderline">下線の存在</param>
        /// <param name="i_pdfTextInfo">PDF文字情報</param>
        /// <param name="io_textData">テキスト情報</param>
        /// <returns>PDF文字情報</returns>
        private static CDtPDFRichTextParagraphData setPDFRichTextData(CDtPDFRichTextParagraphData i_paragraphData,
                                                                     DtHorizontalAlignment i_textAlignment,
                                                                     bool i_isStrikethrough,
                                                                     bool i_isUnderline,
                                                                     CDtPDFTextInfo i_pdfTextInfo,
                                                                     CDtPDFRichTextData io_textData)
        {
            // Appends one run built from the record to the given paragraph, or to a new paragraph
            // added to io_textData when none is given, and returns that paragraph so the caller
            // can keep appending to it.
            CDtPDFRichTextParagraphData paragraphData = i_paragraphData;
            if (null == paragraphData)
            {
                paragraphData = new CDtPDFRichTextParagraphData();
                paragraphData.Alignment = i_textAlignment;
                // 今回の文字情報に行間は存在しない為
                paragraphData.LineHeight = 0.0;
                io_textData.ParagraphDataList.Add(paragraphData);
            }

            CDtPDFRichTextRunData runData = new CDtPDFRichTextRunData();

            runData.Text = i_pdfTextInfo.Text;
            runData.FontSettings.FontName = i_pdfTextInfo.FontName;
            runData.FontSettings.FontSize = i_pdfTextInfo.FontSize;
            runData.FontSettings.IsBold = i_pdfTextInfo.IsBold;
            runData.FontSettings.IsItalic = i_pdfTextInfo.IsItalic;
            runData.FontSettings.IsStrikethrough = i_isStrikethrough;
            runData.FontSettings.IsUnderline = i_isUnderline;
            runData.FontSettings.Color = i_pdfTextInfo.FontColor;
            runData.FontSettings.Transparency = i_pdfTextInfo.TextTransparency;

            paragraphData.RunDataList.Add(runData);

            return paragraphData;
        }
        /// <summary>
        /// テキスト情報アナライザのヘルパークラス
        /// </summary>
        internal static class CDtPDFTextInfoAnalyzeHelper
        {
            /// <summary>
            /// 斜体の取得
            /// </summary>
            /// <param name="i_fontData">M+フォント情報</param>
            /// <param name="i_glyphTypeface">文字形状情報</param>
            /// <returns>斜体の有無</returns>
            public static bool IsItalic(CDtFontMatchingData i_fontData, GlyphTypeface i_glyphTypeface)
            {
                // Italic only for a run with matching font data that allows italic selection:
                // either the glyph typeface simulates italic, or the font data reports the
                // typeface's style as italic. Null font data gives false.
                bool trgRtnVal = false;
                if ((null != i_fontData) && i_fontData.IsItalicSelectable)
                {
                    trgRtnVal = i_glyphTypeface.StyleSimulations.HasFlag(StyleSimulations.ItalicSimulation);
                    if (!trgRtnVal)
                    {
                        trgRtnVal = i_fontData.IsItalic(i_glyphTypeface.Style);
                    }
                }
                return trgRtnVal;
            }
            /// <summary>
            /// 太字の取得
            /// </summary>
            /// <param name="i_fontData">M+フォント情報</param>
            /// <param name="i_glyphTypeface">文字形状情報</param>
            /// <returns>太字の有無</returns>
            public static bool IsBold(CDtFontMatchingData i_fontData, GlyphTypeface i_glyphTypeface)
            {
                // Bold only for a run with matching font data that allows bold selection: either
                // the glyph typeface simulates bold, or the font data reports bold for its style
                // and weight. Null font data gives false.
                bool trgRtnVal = false;
                if ((null != i_fontData) && i_fontData.IsBoldSelectable)
                {
                    trgRtnVal = i_glyphTypeface.StyleSimulations.HasFlag(StyleSimulations.BoldSimulation);
                    if (!trgRtnVal)
                    {
                        trgRtnVal = i_fontData.IsBold(i_glyphTypeface.Style, i_glyphTypeface.Weight);
                    }
                }
                return trgRtnVal;
            }
            /// <summary>
            /// M+フォント情報取得
            /// </summary>
            /// <param name="i_glyphRun">GlyphRun情報</param>
            /// <returns>M+フォント情報</returns>
            public static CDtFontMatchingData GetFontMatchingData(GlyphRun i_glyphRun)
            {
                // Looks up font-manager data by the run's Win32 family name, preferring the name
                // for the run's language; returns null when no name is found or the manager raises
                // CDtInvalidFontException.
                CDtFontMatchingData trgRtnVal = null;
                try
                {
                    // フォント名を取得
                    string orgFontName = string.Empty;
                    // 現在カルチャにマッチするフォント名を取得
                    try
                    {
                        // GetSpecificCulture throws InvalidOperationException when the language
                        // maps to no culture, and the indexer throws KeyNotFoundException when
                        // that culture has no name; both cases fall through to the fallback below.
                        CultureInfo currentCultureInfo = i_glyphRun.Language.GetSpecificCulture();
                        orgFontName = i_glyphRun.GlyphTypeface.Win32FamilyNames[currentCultureInfo];
                    }
                    // カルチャがXamlに定義されていない場合
                    catch (InvalidOperationException)
                    {
                    }
                    // カルチャがXamlに定義されているが、Win32FamilyNamesに定義されていない場合
                    catch (KeyNotFoundException)
                    {
                    }
                    // 現在カルチャにマッチしない場合
                    if (string.IsNullOrEmpty(orgFontName) && 0 < i_glyphRun.GlyphTypeface.Win32FamilyNames.Count)
                    {
                        // Fallback: the first name in the dictionary, whatever its culture.
                        orgFontName = i_glyphRun.GlyphTypeface.Win32FamilyNames.ElementAt(0).Value;
                    }

                    // フォント情報を取得
                    if (!string.IsNullOrEmpty(orgFontName))
                    {
                        trgRtnVal = CDtFontManager.GetMatchingData(orgFontName);
                    }
                }
                catch (CDtInvalidFontException)
                {
                    // nullを返す
                }
                return trgRtnVal;
            }
            /// <summary>
            /// M+フォントかGlyphTypeface.Win32FamilyNamesのフォント名取得
            /// </summary>
            /// <param name="grf">GlyphTypeface情報</param>
            /// <param name="i_selectFontList">フォントリスト</param>
            /// <returns>フォント名</returns>
            public static string GetWin32FamilyNamesAndMatching(GlyphTypeface grf, StringCollection i_selectFontList)
            {
                // まずCPDFLが用意するCultureInfoでのフォント名を使用する。
                CultureInfo infoCpdfl = CDtFontManager.GetFontNameCulture(DtFontNameCultureTypes.MatchingCulture);
                // 指定カルチャ情報がない場合nullを返す仕様のため、結果を他で判定する。

                string orgFontName;
                // Names are tried in order: the font manager's matching culture, then its
                // invariant culture, then every name in the dictionary. The first that passes
                // isMatchingFontName is returned, and string.Empty if none does. TryGetValue
                // leaves null for a missing culture, which fails the check.
                grf.Win32FamilyNames.TryGetValue(infoCpdfl, out orgFontName);
                // 取得したフォント名がフォントリストにある場合は返却値としてセット
                if (!isMatchingFontName(orgFontName, i_selectFontList))
                {
                    // カルチャが存在しない場合は、en-USで実施
                    CultureInfo infoEnUS = CDtFontManager.GetFontNameCulture(DtFontNameCultureTypes.InvariantCulture);

                    grf.Win32FamilyNames.TryGetValue(infoEnUS, out orgFontName);
                    // 取得したフォント名がフォントリストにある場合は返却値としてセット
                    if (!isMatchingFontName(orgFontName, i_selectFontList))
                    {
                        // 全カルチャのフォント名から検索
                        orgFontName = string.Empty;
                        foreach (string fontName in grf.Win32FamilyNames.Values)
                        {
                            // 取得したフォント名がフォントリストにある場合は返却値としてセット
                            if (isMatchingFontName(fontName, i_selectFontList))
                            {
                                orgFontName = fontName;
                                break;
                            }
                        }
                    }
                }
                return orgFontName;
            }
            /// <summary>
            /// 指定したフォント名がリストにあるかを判定
            /// </summary>
            /// <param name="win32Name">フォント名</param>
            /// <param name="i_selectFontList">フォントリスト</param>
            /// <returns>判定結果</returns>
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            private static bool isMatchingFontName(string win32Name, StringCollection i_selectFontList)
            {
                // A null or empty name never matches, and a null or empty list accepts any other
                // name; otherwise the name must be in the list exactly, as
                // StringCollection.Contains uses string equality, so case matters.
                if (string.IsNullOrEmpty(win32Name))
                {
                    return false;
                }
                else if (null == i_selectFontList)
                {
                    // マッチする余地のあるフォント名と判定する。
                    return true;
                }
                else
                {
                    if (0 == i_selectFontList.Count)
                    {
                        // マッチする余地のあるフォント名と判定する。
                        return true;
                    }
                    if (i_selectFontList.Contains(win32Name))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            /// <summary>
            /// テキスト表示位置への補正値変換
            /// </summary>
            /// <param name="foTextFormat">FormattedText情報</param>
            /// <param name="rcTextRenderingArea">テキスト描画領域</param>
            /// <param name="i_writeOffset">テキスト開始位置との誤差</param>
            /// <param name="i_mapStartPoint">マップの開始座標</param>
            /// <param name="i_annotationTypes">アノテーションタイプ</param>
            /// <returns>PDF上での文字の描画位置</returns>
            public static Point MoveTextToWritePosition(FormattedText foTextFormat,
                                                               Rect rcTextRenderingArea,
                                                               Point i_writeOffset,
                                                               Point i_mapStartPoint,
                                                               AnnotationTypes i_annotationTypes)
            {
                // Y座標については、文字がカスタマイズされているなどによって描画位置が
                // スタンプごとに大きく違うため一定ではない
                Point rtrVal =
                    new Point(
                    rcTextRenderingArea.X,
                    rcTextRenderingArea.Y);

                // Non-stamp types keep the rendering-area origin; the five stamp types take X from
                // the line start plus the character rectangle's X, and Y from the stamp helper
                // given the text height and the area's top and height.
                switch (i_annotationTypes)
                {
                    case AnnotationTypes.TextStamp:
                    case AnnotationTypes.TextStampV310:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                    case AnnotationTypes.DateStamp:
                        // 形状情報:X座標についてはTextBoxの中央揃えを再現するための補正
                        rtrVal.X = i_mapStartPoint.X + i_writeOffset.X;
                        // 形状情報:Y座標についてはTextBoxの中央揃えを再現するための補正
                        rtrVal.Y = CDtDataConvertCommon.GetStampVerticalWritePosition(
                            foTextFormat.Height, rcTextRenderingArea.Top, rcTextRenderingArea.Height);
                        break;
                    default:
                        break;
                }
                // Y座標についてはテキスト先頭座標に対し、ベースラインを使用してPDF上で描画するためBaseline分を補正
                // 形状情報 = WPF描画イメージ
                rtrVal.Y += foTextFormat.Baseline;

                // Example: a non-stamp area at (20, 30) with a FormattedText baseline of 12 gives
                // (20, 42).
                return rtrVal;
            }
            /// <summary>
            /// 文字情報取得.
            /// </summary>
            /// <param name="grd">GlyphRunDrawing</param>
            /// <param name="iBaseValue">I_lineStrings</param>
            /// <param name="iLineCharIndex">取得インデックス</param>
            /// <returns>取得文字列</returns>
            public static string GetStringFromGryph(GlyphRunDrawing grd, char[] iBaseValue, int iLineCharIndex)
            {
                // グリフから文字列情報を取得
                string trgRetrunString = string.Empty;
                // Copies one line character per glyph-run character starting at iLineCharIndex,
                // stopping at the array end. Example: line "abcd", index 2 and a run of 3
                // characters give "cd"; an index at or past the end gives an empty string.
                for (int order = 0; order < grd.GlyphRun.Characters.Count; order++)
                {
                    // 前の読み込みで出力された文字の数を考慮してカウントする
                    if ((iLineCharIndex + order) >= iBaseValue.Length)
                    {
                        break;
                    }
                    trgRetrunString = trgRetrunString + iBaseValue[iLineCharIndex + order].ToString();
                }
                return trgRetrunString;
            }
            /// <summary>
            /// 文字の幅を取得
            /// </summary>
            /// <param name="grd">GlyphRunDrawing</param>
            /// <param name="i_requestCount">要求カウント</param>
            /// <returns>文字の幅</returns>
            public static double GetStringWidthFromGryph(GlyphRunDrawing grd, int i_requestCount)
            {
                // Sums the first i_requestCount advance widths, or all of them if there are fewer;
                // a count of zero or less gives 0. Example: widths 7, 8 and 4 with a count of 2
                // give 15.
                double textWidth = 0;
                // 文字の幅を設定する
                if (0 < grd.GlyphRun.AdvanceWidths.Count)
                {
                    int setCount = 0;
                    foreach (double val in grd.GlyphRun.AdvanceWidths)
                    {
                        if (setCount >= i_requestCount)
                        {
                            break;
                        }
                        textWidth = textWidth + val;
                        setCount++;
                    }
                }
                return textWidth;
            }
            /// <summary>
            /// 表示位置座標取得
            /// </summary>
            /// <param name="LeftTop">左上座標情報</param>
            /// <param name="RightBottom">右下座標情報</param>
            /// <param name="ViewportWidth">ビューポート幅</param>
            /// <param name="ViewportHeight">ビューポートの高さ</param>
            /// <returns>座標</returns>
            public static Point GetTextWriteOffset(Point LeftTop, Point RightBottom, double ViewportWidth, double ViewportHeight)
            {
                // Each axis gets half of the amount by which the rectangle exceeds the viewport,
                // or 0 when the viewport is at least as large. Example: (0, 0)-(200, 100) with a
                // 180 x 100 viewport gives (10, 0).
                Point OffsetPoint = new Point(0, 0);
                double width = RightBottom.X - LeftTop.X;
                double height = RightBottom.Y - LeftTop.Y;

                if (ViewportWidth < width)
                {
                    OffsetPoint.X = ((width - ViewportWidth) / 2);
                }

                if (ViewportHeight < height)
                {
                    OffsetPoint.Y = ((height - ViewportHeight) / 2);
                }

                return OffsetPoint;
            }
        }
    }
}
