/*
 * Lays out a string inside a given width with WPF's TextFormatter and turns each formatted glyph
 * run into a CDtGlyphData in document points. AlignGlyphs converts the width to device pixels and
 * gets wrapped TextLine objects from getTextLins. It sets the vertical start from the alignment,
 * then walks the lines from last to first, raising the position by each line's height times the
 * spacing. Each run yields a rotated position, a size, a font name, size and style, character
 * pitches and side bearings. getTextLins resolves the typeface and formats the text one line at a
 * time.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Diagnostics.CodeAnalysis;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// テキストを指定幅に配置し、グリフの配置情報を作成する
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dt", Justification = "~CDt")]
    public static class CDtTextFormatter
    {
        /// <summary>
        /// 文字幅をデバイスピクセル幅から文書上の文字幅に変換し、配置情報を返すメソッド
        /// </summary>
        /// <param name="i_text">テキスト情報</param>
        /// <param name="i_fontInfo">フォント情報</param>
        /// <param name="i_point">座標</param>
        /// <param name="i_width">設定幅(Ptで)</param>
        /// <param name="i_horizontalAlignment">横方向配置指定</param>
        /// <param name="i_verticalAlignment">縦方向配置指定</param>
        /// <param name="i_lineSpaceing">ラインスペーシング</param>
        /// <param name="i_angle">回転角度</param>
        /// <returns>設定幅に配置した文字の情報</returns>
        /// <exception cref="System.ArgumentNullException">引数NULL</exception>
        /// <exception cref="System.InvalidOperationException">予期しない動作</exception>
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "_dispose時の例外を考慮しない")]
        public static ReadOnlyCollection<CDtGlyphData> AlignGlyphs(string i_text, CDtFontSettings i_fontInfo, Point i_point, int i_width, DtHorizontalAlignment i_horizontalAlignment, DtVerticalAlignment i_verticalAlignment, double i_lineSpaceing, DtAngle i_angle)
        {
            // Stays null if anything throws, and that null is what the finally block then logs as
            // the return value.
            ReadOnlyCollection<CDtGlyphData> ret = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}", i_text, i_fontInfo, i_point, i_width, i_horizontalAlignment, i_verticalAlignment, i_lineSpaceing, i_angle);

                // NULLチェック
                if (null == i_text)
                {
                    ArgumentNullException exNullArg = new ArgumentNullException("i_text");
                    CDtDefines.LOGGER.LogError("{0}", exNullArg.Message);
                    throw exNullArg;
                }

                // NULLチェック
                if (null == i_fontInfo)
                {
                    ArgumentNullException exNullArg = new ArgumentNullException("i_fontInfo");
                    CDtDefines.LOGGER.LogError("{0}", exNullArg.Message);
                    throw exNullArg;
                }

                // Entries are added last line first, because the loop below runs backwards over
                // the lines.
                List<CDtGlyphData> dtInfoList = new List<CDtGlyphData>();

                // テキスト行を作る
                ReadOnlyCollection<TextLine> lines = getTextLins(i_text, i_fontInfo, i_point, CIwUnitConverter.PtToDevPixel(i_width), i_horizontalAlignment);

                // 最終行起点での開始位置
                double baseHeight = 0;
                // baseHeight assumes every line is as tall as the first. For 3 lines of height 20
                // and spacing 1.5 it is (3-1)*20*1.5+20 = 80 device pixels: two spaced gaps plus
                // one unspaced line. With no lines, as for an empty string, it stays 0 and the
                // method returns an empty collection.
                int lineCount = lines.Count;
                if (lineCount > 0)
                {
                    baseHeight = (lineCount - 1) * lines.First().Height * i_lineSpaceing + lines.First().Height;
                }

                // 基準になる起点の高さ
                int baseLeft = 0;
                // Top and any unlisted value subtract the whole block height from i_point.Y,
                // Middle subtracts half of it, and Bottom starts at i_point.Y. The last line is
                // placed at this value and earlier lines get larger Y values. Middle halves the
                // converted height with integer division, so 61 gives 30.
                switch (i_verticalAlignment)
                {
                    case DtVerticalAlignment.Top:
                        baseLeft = i_point.Y - CIwUnitConverter.DevPixelToPt(baseHeight);
                        break;
                    case DtVerticalAlignment.Middle:
                        baseLeft = i_point.Y - CIwUnitConverter.DevPixelToPt(baseHeight) / 2;
                        break;
                    case DtVerticalAlignment.Bottom:
                        baseLeft = i_point.Y;
                        break;
                    default:
                        baseLeft = i_point.Y - CIwUnitConverter.DevPixelToPt(baseHeight);
                        break;
                }

                // Lines run from the last one upward. After each line, baseLeft grows by that
                // line's own height times i_lineSpaceing, converted to whole points per line, so
                // the sum can drift from baseHeight when line heights differ.
                for (int i = lines.Count - 1; i >= 0; --i)
                {
                    var line = lines[i];

                    // 行のベースライン を整数値に変換
                    int baseline = CIwUnitConverter.DevPixelToPt(line.Baseline);

                    IEnumerable<IndexedGlyphRun> glyphRuns = line.GetIndexedGlyphRuns();

                    // この行で表示されるグリフラン
                    foreach (var glyphRun in glyphRuns)
                    {
                        // Asks for the bounds of exactly the characters this run covers. Any count
                        // other than one rectangle aborts the whole call through the outer catch.
                        var textBounds = line.GetTextBounds(glyphRun.TextSourceCharacterIndex, glyphRun.TextSourceLength);
                        if (1 != textBounds.Count())
                        {
                            // 意図しない結果が返されました
                            InvalidOperationException exOpeInvalid = new InvalidOperationException("意図しない結果が返されました");
                            CDtDefines.LOGGER.LogError("{0}", exOpeInvalid.Message);
                            throw exOpeInvalid;
                        }

                        // 回転角度によって座標の算出を変える
                        TextBounds textBnds = textBounds.First();
                        // Only X is taken from the bounds; every run on the line gets baseLeft as
                        // its Y.
                        System.Windows.Point devPoint = textBnds.Rectangle.BottomLeft;
                        Point gdtPoint = new Point(i_point.X + CIwUnitConverter.DevPixelToPt(devPoint.X), baseLeft);
                        // baseX and baseY are the origin minus the unrotated point. Example:
                        // origin (100,200) and unrotated point (110,180) give baseX=-10 and
                        // baseY=20. Angle90 then yields (80,190), Angle180 (90,220) and Angle270
                        // (120,210); any other angle keeps (110,180).
                        int baseX = i_point.X - gdtPoint.X;
                        int baseY = i_point.Y - gdtPoint.Y;
                        if (DtAngle.Angle90 == i_angle)
                        {
                            gdtPoint = new Point(i_point.X - baseY, i_point.Y + baseX);
                        }
                        else if (DtAngle.Angle180 == i_angle)
                        {
                            gdtPoint = new Point(i_point.X + baseX, i_point.Y + baseY);
                        }
                        else if (DtAngle.Angle270 == i_angle)
                        {
                            gdtPoint = new Point(i_point.X + baseY, i_point.Y - baseX);
                        }

                        // Width and height come from the same bounds rectangle, each converted to
                        // points.
                        Size gdtSize = new Size(CIwUnitConverter.DevPixelToPt(textBnds.Rectangle.Width), CIwUnitConverter.DevPixelToPt(textBnds.Rectangle.Height));


                        CDtGlyphData dtGlyph = new CDtGlyphData();

                        // 現行版では位置、サイズ以外は必ず出力する
                        CDtFontSettings dtFont = new CDtFontSettings();
                        // Uses the run's actual typeface, which can differ from i_fontInfo.Font
                        // when a fallback face was used. The family name is looked up for the
                        // en-US culture; if that key is absent, the dictionary indexer throws and
                        // the outer catch logs and rethrows.
                        dtFont.Font = glyphRun.GlyphRun.GlyphTypeface.Win32FamilyNames[new CultureInfo("en-US")];
                        // The em size goes from device pixels to whole points, then through
                        // FixedToDouble, the reverse of the conversion in getTextLins.
                        int fontSize = CIwUnitConverter.DevPixelToPt(glyphRun.GlyphRun.FontRenderingEmSize);
                        dtFont.Size = CIwTypeConverter.FixedToDouble(fontSize);
                        // Color is copied from the input settings, not read from the run.
                        dtFont.Color = i_fontInfo.Color;
                        dtFont.Style = DtFontStyle.Normal;
                        bool isItalic = false;
                        // フォント特性から、ボールド・イタリックの状態を取得
                        if (FontStyles.Italic == glyphRun.GlyphRun.GlyphTypeface.Style ||
                            FontStyles.Oblique == glyphRun.GlyphRun.GlyphTypeface.Style)
                        {
                            // An italic or oblique run is marked italic only when CDtFontManager
                            // returns a non-null typeface for the same family whose style is
                            // Normal.
                            Typeface tfNormal = CDtFontManager.GetTypeface(dtFont.Font, false, false, DtFontMatchingListAction.NoInitialize);

                            if (null != tfNormal &&
                                FontStyles.Normal == tfNormal.Style)
                            {
                                // イタリック(オブリーク)と標準のフォント特性が判別できれば正規のイタリックを検索して、
                                isItalic = true;
                            }
                        }
                        bool isBold = false;
                        // The run counts as bold when its weight equals that of the bold face
                        // resolved for the family, using the italic flag found above.
                        Typeface tfItalic = CDtFontManager.GetTypeface(dtFont.Font, isItalic, true, DtFontMatchingListAction.NoInitialize);
                        if (glyphRun.GlyphRun.GlyphTypeface.Weight == tfItalic.Weight)
                        {
                            // イタリック(オブリーク)と標準化ボールド(見出し)以上の太さが判別できれば正規のボールドの状態を検索して、
                            isBold = true;
                        }
                        // シミュレーション情報の取得
                        if (StyleSimulations.None != glyphRun.GlyphRun.GlyphTypeface.StyleSimulations)
                        {
                            // Simulated styles add only the flags not already set, so a face that
                            // WPF slants or emboldens synthetically still reports Italic or Bold.
                            StyleSimulations style = glyphRun.GlyphRun.GlyphTypeface.StyleSimulations;
                            if (!isItalic &&
                                (StyleSimulations.ItalicSimulation == (style & StyleSimulations.ItalicSimulation)))
                            {
                                // 標準、シミュレーション両方からイタリックを検索して
                                isItalic = true;
                            }
                            if (!isBold &&
                                (StyleSimulations.BoldSimulation == (style & StyleSimulations.BoldSimulation)))
                            {
                                // 標準、シミュレーション両方からボールドを検索して
                                isBold = true;
                            }
                        }
                        // Flags are OR-ed onto Normal, so a run that is both gets Italic and Bold
                        // together.
                        if (isItalic)
                        {
                            dtFont.Style |= DtFontStyle.Italic;
                        }
                        if (isBold)
                        {
                            dtFont.Style |= DtFontStyle.Bold;
                        }
                        dtGlyph.FontData = dtFont;


                        // The slice of the original string that this run covers, taken from the
                        // run's character index and length.
                        dtGlyph.Text = i_text.Substring(glyphRun.TextSourceCharacterIndex, glyphRun.TextSourceLength);
                        dtGlyph.Point = gdtPoint;
                        dtGlyph.Size = gdtSize;
                        dtGlyph.Baseline = baseline;
                        dtGlyph.Angle = i_angle;

                        // 文字ピッチを取得
                        double result = 0.0;
                        // Each distance is the caret position after character j within the run,
                        // and each change from the previous distance becomes that character's
                        // pitch. Example: distances 10, 20, 20, 35 give pitches from 10, 10 and 15
                        // device pixels; the repeated 20 adds nothing.
                        for (int j = 0; j < dtGlyph.Text.Length; ++j)
                        {
                            CharacterHit hit = new CharacterHit(j, 1);
                            double distance = glyphRun.GlyphRun.GetDistanceFromCaretCharacterHit(hit);
                            // The two comparisons act as a not-equal test on the doubles.
                            if (distance > result || distance < result)
                            {
                                int pitch = CIwUnitConverter.DevPixelToPt(Math.Abs(distance - result));
                                dtGlyph.CharacterPitches.Add(pitch);

                                result = distance;
                            }
                        }

                        // 左右で最初のキリフと最後のキリフの位置を取得
                        var firstCluster = glyphRun.GlyphRun.GlyphIndices.First();
                        // The first and last glyph indices select the bearings of the run's two
                        // outer glyphs.
                        var lastCluster = glyphRun.GlyphRun.GlyphIndices.Last();

                        double leftCache = glyphRun.GlyphRun.GlyphTypeface.LeftSideBearings[firstCluster];
                        double rightCache = glyphRun.GlyphRun.GlyphTypeface.RightSideBearings[lastCluster];

                        // The typeface tables give bearings relative to the em, so each is
                        // multiplied by the em size in device pixels before conversion to points.
                        dtGlyph.LeftSideBearing = CIwUnitConverter.DevPixelToPt(glyphRun.GlyphRun.FontRenderingEmSize * leftCache);
                        dtGlyph.RightSideBearing = CIwUnitConverter.DevPixelToPt(glyphRun.GlyphRun.FontRenderingEmSize * rightCache);

                        dtInfoList.Add(dtGlyph);
                    }

                    // Count() enumerates the runs a second time. The placeholder added here has
                    // empty text, so it contributes position and height but no glyphs.
                    if (0 == glyphRuns.Count())
                    {
                        // 空行でもそのまま文字送りを行うため、ダミーのドキュメント作成文字情報を出力する
                        CDtGlyphData dtGlyph = new CDtGlyphData();
                        dtGlyph.FontData = i_fontInfo.Clone();
                        // For a font name that is not an invariant-culture name, the method calls
                        // itself with a single space to learn which family name the formatter
                        // actually reports. It copies that name, or an empty name if the space
                        // produced no entries.
                        if (false == CDtFontManager.IsInvariantCultureFontName(i_fontInfo.Font))
                        {
                            ReadOnlyCollection<CDtGlyphData> dtList = AlignGlyphs(" ", i_fontInfo, i_point, i_width, i_horizontalAlignment, i_verticalAlignment, i_lineSpaceing, i_angle);
                            if (0 < dtList.Count)
                            {
                                dtGlyph.FontData.Font = dtList[0].FontData.Font;
                            }
                            else
                            {
                                dtGlyph.FontData.Font = "";
                            }
                        }
                        dtGlyph.Text = "";
                        // Any alignment other than Left, Center or Right leaves X at 0 rather than
                        // i_point.X. Center uses integer division, so a width of 101 gives
                        // i_point.X + 50.
                        int startPointX = 0;
                        switch (i_horizontalAlignment)
                        {
                            case DtHorizontalAlignment.Left:
                                startPointX = i_point.X;
                                break;
                            case DtHorizontalAlignment.Center:
                                startPointX = i_point.X + i_width / 2;
                                break;
                            case DtHorizontalAlignment.Right:
                                startPointX = i_point.X + i_width;
                                break;
                        }
                        dtGlyph.Point = new Point(startPointX, baseLeft);
                        // Size is the line's own width and height, converted to points.
                        dtGlyph.Size = new Size(CIwUnitConverter.DevPixelToPt(line.Width), CIwUnitConverter.DevPixelToPt(line.Height));
                        dtGlyph.Baseline = baseline;
                        dtGlyph.Angle = i_angle;
                        dtInfoList.Add(dtGlyph);
                    }

                    // 基準になる起点の高さを調整。
                    baseLeft += CIwUnitConverter.DevPixelToPt(line.Height * i_lineSpaceing);
                }

                ret = new ReadOnlyCollection<CDtGlyphData>(dtInfoList);

            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 指定した幅で折り返しを行った文字列のリストを返します。
        /// </summary>
        /// <param name="i_text">テキスト情報</param>
        /// <param name="i_fontInfo">フォント情報</param>
        /// <param name="i_point">座標</param>
        /// <param name="i_width">設定幅(デバイスピクセルで)</param>
        /// <param name="i_horizontalAlignment">横方向配置指定</param>
        /// <returns>折り返し後の文字列の情報</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes")]
        private static ReadOnlyCollection<TextLine> getTextLins(string i_text, CDtFontSettings i_fontInfo, Point i_point, double i_width, DtHorizontalAlignment i_horizontalAlignment)
        {
            // Stays null on failure, and that null is what the finally block logs.
            ReadOnlyCollection<TextLine> retList = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_text, i_fontInfo, i_point, i_width, i_horizontalAlignment);

                // 引数がNULLだった場合、例外を返送します
                if (null == i_text)
                {
                    ArgumentNullException exNullArg = new ArgumentNullException("i_text");
                    CDtDefines.LOGGER.LogError("{0}", exNullArg.Message);
                    throw exNullArg;
                }

                // NULLチェック
                if (null == i_fontInfo)
                {
                    ArgumentNullException exNullArg = new ArgumentNullException("i_fontInfo");
                    CDtDefines.LOGGER.LogError("{0}", exNullArg.Message);
                    throw exNullArg;
                }

                // 指定幅が1ドット以下だと正しく指定幅に収まらない事があるため
                // 1ドット以下の場合は、指定幅に収まらない例外を出す。
                if (i_width < 1)
                {
                    // i_width is already in device pixels here, so a value such as 0.5 is rejected
                    // before any brush, typeface or line is created.
                    CDtNotAlignWidthException exNoMatch = new CDtNotAlignWidthException();
                    CDtDefines.LOGGER.LogError("{0}", exNoMatch.Message);
                    throw exNoMatch;
                }

                List<TextLine> result = new List<TextLine>();

                // 文頭への文字の配置始めている
                int firstCharIndex = 0;

                // テキスト配置
                TextAlignment textAlignment;
                // Unlisted values fall back to Left, the same as the Left case.
                switch (i_horizontalAlignment)
                {
                    case DtHorizontalAlignment.Left:
                        textAlignment = TextAlignment.Left;
                        break;
                    case DtHorizontalAlignment.Right:
                        textAlignment = TextAlignment.Right;
                        break;
                    case DtHorizontalAlignment.Center:
                        textAlignment = TextAlignment.Center;
                        break;
                    default:
                        textAlignment = TextAlignment.Left;
                        break;
                }

                // Copies the four ARGB channels one by one into a WPF color.
                SolidColorBrush textColor = new System.Windows.Media.SolidColorBrush(
                     System.Windows.Media.Color.FromArgb(
                        i_fontInfo.Color.A,
                        i_fontInfo.Color.R,
                        i_fontInfo.Color.G,
                        i_fontInfo.Color.B));

                Typeface typeface = null;
                // Only CDtInvalidFontException leads to the fallback; any other exception from the
                // lookup goes straight to the outer catch.
                try
                {
                    // Style is a flag set, so italic and bold are tested independently of each
                    // other.
                    bool isItalic = (DtFontStyle.Italic == (DtFontStyle.Italic & i_fontInfo.Style)) ? true : false;
                    bool isBold = (DtFontStyle.Bold == (DtFontStyle.Bold & i_fontInfo.Style)) ? true : false;
                    typeface = CDtFontManager.GetTypeface(i_fontInfo.Font, isItalic, isBold, DtFontMatchingListAction.NoInitialize);
                }
                catch (CDtInvalidFontException)
                {
                    // 指定されたフォント名では見つからなかったので
                    // "Global User Interface"で検索するが、そのフォント名でも見つからなかった場合は、例外をスローする。
                    // スローした例外は、一番目のtry-catchで捕まる
                    typeface = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily("Global User Interface"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
                }

                // The size goes through DoubleToFixed and then from points to device pixels, so
                // the em size handed to WPF is in device pixels.
                var emSize = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(i_fontInfo.Size));

                // レンダリング設定の作成
                CDtFontRenderingData renderSetting = new CDtFontRenderingData(
                    emSize,
                    textAlignment,
                    new TextDecorationCollection(),
                    textColor,
                    typeface);

                // テキストソース情報
                CDtTextSource textSource = new CDtTextSource();
                // The same source and rendering data serve every FormatLine call below, and each
                // call gets a new CDtTextParagraphProperties built from that data.
                textSource.Text = i_text;
                textSource.FontRendering = renderSetting;

                // テキスト配置の準備
                TextFormatter formatter = TextFormatter.Create();


                // 文末に達するまで1行づつ文字を配置する
                while (firstCharIndex < textSource.Text.Length)
                {
                    // 文頭の文字から、文の最大長までを配置、文を配置しきれなかった場合は、折返しを行う
                    TextLine line = formatter.FormatLine(textSource, firstCharIndex, i_width, new CDtTextParagraphProperties(renderSetting), null);

                    // グリフをキャッシュリストに入れる
                    firstCharIndex += line.Length;
                    // line.Length counts every character the line consumed, including a break it
                    // ends with, so adding it moves to the next line's start. The loop stops once
                    // the whole string is consumed, and an empty string yields no lines.
                    result.Add(line);
                }

                // 行末が改行コード（CR/LF/CRLF）だったら最終行がないので作成する。
                int lastNLLen = 0;
                // For "AB\r\n" the loop ends after one line of length 4. This branch sets 2 and
                // formats one more line starting at index 2, the break itself, so the result holds
                // two lines.
                if (textSource.Text.EndsWith("\r\n", StringComparison.OrdinalIgnoreCase))
                {
                    lastNLLen = 2;
                }
                else if (textSource.Text.EndsWith("\r", StringComparison.OrdinalIgnoreCase) ||
                         textSource.Text.EndsWith("\n", StringComparison.OrdinalIgnoreCase))
                {
                    lastNLLen = 1;
                }
                if (0 < lastNLLen)
                {
                    TextLine lastLine = formatter.FormatLine(textSource, textSource.Text.Length - lastNLLen, i_width, new CDtTextParagraphProperties(renderSetting), null);
                    result.Add(lastLine);
                }
                retList = new ReadOnlyCollection<TextLine>(result);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", retList);
            }
            return retList;
        }
    }
}
