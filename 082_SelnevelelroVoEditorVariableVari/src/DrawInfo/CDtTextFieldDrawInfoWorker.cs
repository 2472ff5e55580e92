/*
 * Turns the glyph runs and rectangles of a WPF drawing into plain records (CDtGlyphData,
 * CDtLineData) whose positions are worked out from a CDtFieldPositionSetting and a drawing offset.
 * GetGlyphData gives one record per glyph run. GetGlyphDataUnitOfWord splits a run into words, or
 * into single characters when the static DrawEachCharactorMode flag is set, and places each piece
 * using the run's advance widths. GetBaseLineAtTextLine lays the text out again with a
 * TextFormatter and takes the baseline from there. GetLineData turns a coloured rectangle into a
 * line record, and IsUnderLineOverFlow checks such rectangles against the field's height. Every
 * static helper takes its inputs as arguments, so the only shared state is the
 * DrawEachCharactorMode flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using CDtGlyphData = Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtGlyphData;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DrawInfo
{
    /// <summary>
    /// CDtTextFieldDrawInfoWorkerクラス
    /// </summary>
    internal class CDtTextFieldDrawInfoWorker
    {
        /// <summary>
        /// CDtGlyphDataを取得します。
        /// </summary>
        /// <param name="i_FieldPositionSetting">フィールド位置設定</param>
        /// <param name="i_OffsetPoint">Drawingのオフセットポイント</param>
        /// <param name="i_GlyphRunDrawing">GlyphRun</param>
        /// <returns>CDtGlyphData</returns>
        public static CDtGlyphData GetGlyphData(CDtFieldPositionSetting i_FieldPositionSetting, System.Windows.Point i_OffsetPoint, GlyphRunDrawing i_GlyphRunDrawing)
        {
            // The try/finally makes sure the end-of-function log entry is written on every return
            // path, and also when an exception propagates.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                CDtGlyphData data = null;
                // A null drawing, any infinite edge of Bounds, or an infinite left or top of the
                // ink box leaves data null, and null is returned. An empty Rect reports infinite
                // edges, so these checks screen out runs that have no extent.
                if (i_GlyphRunDrawing != null)
                {
                    if (!Double.IsInfinity(i_GlyphRunDrawing.Bounds.Left))
                    {
                        if (!Double.IsInfinity(i_GlyphRunDrawing.Bounds.Top))
                        {
                            if (!Double.IsInfinity(i_GlyphRunDrawing.Bounds.Right))
                            {
                                if (!Double.IsInfinity(i_GlyphRunDrawing.Bounds.Bottom))
                                {
                                    if (!Double.IsInfinity(i_GlyphRunDrawing.GlyphRun.ComputeInkBoundingBox().Left))
                                    {
                                        if (!Double.IsInfinity(i_GlyphRunDrawing.GlyphRun.ComputeInkBoundingBox().Top))
                                        {
                                            data = new CDtGlyphData();
                                            GlyphRun gLyphRun = i_GlyphRunDrawing.GlyphRun;
                                            data.Text = GetText(gLyphRun);
                                            // A run with no characters gives no record. The object
                                            // already built is thrown away so that callers get
                                            // null, the same as for a rejected drawing.
                                            if (!string.IsNullOrEmpty(data.Text))
                                            {
                                                // The four values are worked out independently from
                                                // the same drawing, so the order of these calls does
                                                // not matter.
                                                data.Point = GetTextStartPoint(i_FieldPositionSetting, i_OffsetPoint, i_GlyphRunDrawing);
                                                data.Size = GetSize(i_GlyphRunDrawing);
                                                data.Baseline = GetBaseLine(i_GlyphRunDrawing);
                                                data.FontData = GetTextFontSetting(i_GlyphRunDrawing);
                                            }
                                            else
                                            {
                                                data = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return data;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テキストラインのベースラインを取得します。
        /// </summary>
        /// <param name="i_DrawingGroup">描画データ</param>
        /// <returns>ベースライン[pt]</returns>
        public static double GetBaseLineAtTextLine(CDtDrawingGroup i_DrawingGroup)
        {
            // Declared outside the try so that the finally block can log the final value.
            double baseline = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                Collection<double> baselineCollection = new Collection<double>();
                // Throws if i_DrawingGroup or its DrawingGroup is null. Children that are not
                // GlyphRunDrawing, such as rule rectangles, play no part in the baseline.
                for (int i = 0; i < i_DrawingGroup.DrawingGroup.Children.Count; i++)
                {
                    if (i_DrawingGroup.DrawingGroup.Children[i] is GlyphRunDrawing)
                    {
                        // PDF出力には描画データ→TextLine(IWPDFと同じ)を使用して描写を行っているので、
                        // PDFの文字列OFFSETを取得するには同じ方法で取得しなければならない
                        string drawingText = GetText((i_DrawingGroup.DrawingGroup.Children[i] as GlyphRunDrawing).GlyphRun);
                        CDtTextFontSetting fontInfo = GetTextFontSetting(i_DrawingGroup.DrawingGroup.Children[i] as GlyphRunDrawing);
                        // The font setting built here has the current-culture family name. The
                        // name is swapped for the invariant-culture name only while the line is
                        // formatted, then put back, so that the object holds the same name
                        // GetTextFontSetting gave it.
                        string oriFontName = fontInfo.FontName;
                        fontInfo.FontName = CDtFontManager.GetInvariantCultureFontName(oriFontName);
                        // A width of 1000 and left alignment are used. Only the first returned
                        // line is used below, so any text that wraps past that width has no effect
                        // on the result. An empty string gives no lines and is skipped.
                        ReadOnlyCollection<TextLine> textLines = getTextLins(drawingText, fontInfo, new System.Drawing.Point((int)CIwUnitConverter.PtToDevPixel(0), (int)CIwUnitConverter.PtToDevPixel(0)), 1000, HorizontalAlignment.Left);
                        fontInfo.FontName = oriFontName;
                        if (textLines.Count > 0)
                        {
                            TextLine textLine = textLines[0];
                            baselineCollection.Add(textLine.Baseline);
                        }
                    }
                }
                if (baselineCollection.Count > 0)
                {
                    // With several glyph runs the largest first-line baseline wins; for example,
                    // runs with baselines 11.2 and 13.5 give 13.5. When there are no glyph runs
                    // the result stays 0.
                    baseline = baselineCollection.Max();
                }
                return baseline;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", baseline);
            }
        }

        /// <summary>
        /// Static, so one value is shared by every caller in the process. It chooses how
        /// GetGlyphDataUnitOfWord splits a run: false splits on spaces, true gives one record per
        /// character.
        /// </summary>
        private static bool s_DrawEachCharactorMode = false;

        /// <summary>
        /// Setting this changes the behaviour of every later GetGlyphDataUnitOfWord call, wherever
        /// it is made.
        /// </summary>
        public static bool DrawEachCharactorMode
        {
            get { return CDtTextFieldDrawInfoWorker.s_DrawEachCharactorMode; }
            set { CDtTextFieldDrawInfoWorker.s_DrawEachCharactorMode = value; }
        }


        /// <summary>
        /// Drawingで使用するテキストの単語単位のデータをList<CDtGlyphData>で取得します。
        /// </summary>
        /// <param name="i_FieldPositionSetting">フィールド位置設定</param>
        /// <param name="i_OffsetPoint">Drawingのオフセットポイント</param>
        /// <param name="i_GlyphRunDrawing">GlyphRun</param>
        /// <returns>CDtGlyphDataのList</returns>
        /// <remarks>CDtGlyphDataクラスのプレゼンテーションの詳細はCDtPDFTemplateDataConvert.csを参照。
        /// DrawEachCharactorModeをfalseとすることで、空白をデリミタにして前後の文字を区切り
        /// 文字単位のクラスとして戻す</remarks>
        public static Collection<CDtGlyphData> GetGlyphDataUnitOfWord(CDtFieldPositionSetting i_FieldPositionSetting, System.Windows.Point i_OffsetPoint, GlyphRunDrawing i_GlyphRunDrawing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                CDtGlyphData data = null;
                // Starts empty and is returned as it is when the drawing is rejected or has no
                // text, so callers get an empty collection, never null.
                Collection<CDtGlyphData> dataCollection = new Collection<CDtGlyphData>();
                if (i_GlyphRunDrawing != null)
                {
                    if (!Double.IsInfinity(i_GlyphRunDrawing.Bounds.Left))
                    {
                        if (!Double.IsInfinity(i_GlyphRunDrawing.Bounds.Top))
                        {
                            if (!Double.IsInfinity(i_GlyphRunDrawing.Bounds.Right))
                            {
                                if (!Double.IsInfinity(i_GlyphRunDrawing.Bounds.Bottom))
                                {
                                    if (!Double.IsInfinity(i_GlyphRunDrawing.GlyphRun.ComputeInkBoundingBox().Left))
                                    {
                                        if (!Double.IsInfinity(i_GlyphRunDrawing.GlyphRun.ComputeInkBoundingBox().Top))
                                        {
                                            // The whole-run record built here is never returned.
                                            // It is only the template from which each word or
                                            // character record takes its position, size, baseline
                                            // and font.
                                            data = new CDtGlyphData();
                                            GlyphRun gLyphRun = i_GlyphRunDrawing.GlyphRun;
                                            data.Text = GetText(gLyphRun);
                                            if (!string.IsNullOrEmpty(data.Text))
                                            {
                                                data.Point = GetTextStartPoint(i_FieldPositionSetting, i_OffsetPoint, i_GlyphRunDrawing);
                                                data.Size = GetSize(i_GlyphRunDrawing);
                                                data.Baseline = GetBaseLine(i_GlyphRunDrawing);
                                                data.FontData = GetTextFontSetting(i_GlyphRunDrawing);
                                                if (!DrawEachCharactorMode)
                                                {
                                                    // totalPointX is the running advance up to and
                                                    // including the current character. startPointAtWord
                                                    // is the advance at which the current word starts.
                                                    // Both are measured from the start of the run.
                                                    double totalPointX = 0;
                                                    double startPointAtWord = 0;
                                                    string called = "";
                                                    // Each character takes the advance widths of its
                                                    // cluster's glyphs through the run's ClusterMap.
                                                    // Widths are summed in device pixels and
                                                    // converted to points only in CreateGlyphDataAtWord.
                                                    for (int j = 0; j < data.Text.Length; j++)
                                                    {
                                                        // Each space is kept as the last character of the
                                                        // word it ends. For "ab cd", "ab " is added at
                                                        // offset 0 and the next word starts after the
                                                        // advance of a, b and the space. "cd" is then added
                                                        // by the check after the loop. Two spaces in a row
                                                        // give a separate word made of one space.
                                                        string text = data.Text[j].ToString();
                                                        called += text;
                                                        totalPointX = totalPointX + GetCharacterAdvance(gLyphRun, j);
                                                        //単語区切りデリミタとして空白を使う
                                                        if (text.Equals(" "))
                                                        {
                                                            // The record takes its X from the run's start point
                                                            // plus startPointAtWord, converted. Its Y, size and
                                                            // baseline are those of the whole run.
                                                            dataCollection.Add(CreateGlyphDataAtWord(data, called, startPointAtWord));
                                                            called = "";
                                                            startPointAtWord = totalPointX;
                                                        }
                                                    }
                                                    //最後に空白で区切らない場合
                                                    if (!string.IsNullOrEmpty(called))
                                                    {
                                                        dataCollection.Add(CreateGlyphDataAtWord(data, called, startPointAtWord));
                                                    }
                                                }
                                                else
                                                {
                                                    // Replaces the empty collection created above with
                                                    // one record per character of the run.
                                                    dataCollection = GetGlyphDatasUnitOfCharactor(data, gLyphRun);
                                                }
                                            }
                                            else
                                            {
                                                data = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // data is not returned here; the result is always the collection, which may be
                // empty.
                return dataCollection;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Drawingで使用するテキストの文字単位のデータをList<CDtGlyphData>で取得します。
        /// </summary>
        /// <param name="i_GlyphData">GlyphData</param>
        /// <param name="i_GlyphRun">GlyphRun</param>
        /// <returns>CDtGlyphDataのList</returns>
        private static Collection<CDtGlyphData> GetGlyphDatasUnitOfCharactor(CDtGlyphData i_GlyphData, GlyphRun i_GlyphRun)
        {
            // The offset is increased only after a character is added, so each character starts at
            // the total advance of the characters before it. For ligature clusters, where the
            // first character has zero advance, both characters get the same X.
            Collection<CDtGlyphData> dataCollection = new Collection<CDtGlyphData>();
            double startPointAtChar = 0;
            for (int j = 0; j < i_GlyphData.Text.Length; j++)
            {
                string text = i_GlyphData.Text[j].ToString();
                dataCollection.Add(CreateGlyphDataAtWord(i_GlyphData, text, startPointAtChar));
                startPointAtChar += GetCharacterAdvance(i_GlyphRun, j);
            }
            return dataCollection;
        }
        /// <summary>
        /// 文字の属するクラスタのグリフ送り幅を取得します。クラスタ末尾以外の文字は0を返します。
        /// </summary>
        private static double GetCharacterAdvance(GlyphRun i_GlyphRun, int i_CharIndex)
        {
            // ClusterMap holds, for each character, the index of the first glyph of its cluster.
            // Without it, characters and glyphs are matched one to one by index, and an index past
            // the glyph count gives 0.
            IList<ushort> clusterMap = i_GlyphRun.ClusterMap;
            if (clusterMap == null)
            {
                return i_CharIndex < i_GlyphRun.AdvanceWidths.Count ? i_GlyphRun.AdvanceWidths[i_CharIndex] : 0;
            }
            // For the last character the cluster runs to the end of the glyph array.
            int end = i_GlyphRun.AdvanceWidths.Count;
            if (i_CharIndex + 1 < clusterMap.Count)
            {
                // A character that shares its cluster with the next one gets 0, so the cluster's
                // width is counted once, on its last character.
                if (clusterMap[i_CharIndex + 1] == clusterMap[i_CharIndex])
                {
                    return 0;
                }
                end = clusterMap[i_CharIndex + 1];
            }
            double width = 0;
            // Example: clusterMap [0,0,1] and widths [10,5] give 0 for character 0, 10 for
            // character 1 (glyphs 0 up to 1), and 5 for character 2 (glyphs 1 up to 2), which adds
            // up to the run's 15.
            for (int g = clusterMap[i_CharIndex]; g < end; g++)
            {
                width += i_GlyphRun.AdvanceWidths[g];
            }
            return width;
        }

        /// <summary>
        /// 改行毎に入力されたText単位のデータから単語（デリミタ単位、デフォルトは空白を指定）単位のGlyphDataを作成して返却
        /// </summary>
        ///　<param name="i_GlyphDataAtLine">GlyphData</param>
        ///　<param name="text">text</param>
        ///　<param name="startPointAtWord">単語毎の座標</param>
        /// <returns>CDtGlyphData</returns>
        private static CDtGlyphData CreateGlyphDataAtWord(CDtGlyphData i_GlyphDataAtLine, string text, double startPointAtWord)
        {
            // The advance, taken from the run's AdvanceWidths, is converted and added to the
            // line's X. Because the line's X is already the converted start of the run, the offset
            // is relative to that start. Each piece gets its own CDtTextFontSetting, built from
            // the line's, and its own Size, so changing one piece's font object does not touch
            // another's.
            CDtGlyphData returnGlyData = new CDtGlyphData()
            {
                Text = text,
                Point = new System.Drawing.Point(i_GlyphDataAtLine.Point.X + CIwUnitConverter.DevPixelToPt(startPointAtWord), i_GlyphDataAtLine.Point.Y),
                FontData = new CDtTextFontSetting(i_GlyphDataAtLine.FontData),
                Baseline = i_GlyphDataAtLine.Baseline,
                Size = new System.Drawing.Size(i_GlyphDataAtLine.Size.Width, i_GlyphDataAtLine.Size.Height)
            };
            return returnGlyData;
        }

        /// <summary>
        /// Stringを取得します。
        /// </summary>
        /// <param name="i_GlyphRun">GlyphRun</param>
        /// <returns>String文字列</returns>
        private static string GetText(System.Windows.Media.GlyphRun i_GlyphRun)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // Characters are joined in order, so the string's indexes match the ClusterMap
                // indexes that GetCharacterAdvance uses.
                string temp = "";
                foreach (char character in i_GlyphRun.Characters)
                {
                    temp = temp + character.ToString();
                }
                return temp;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CDtTextFontSettingを取得します。
        /// </summary>
        /// <param name="i_GlyphRunDrawing">GlyphRun</param>
        /// <returns>CDtTextFontSetting</returns>
        private static Selnevel.elroVo.DocumentModel.PDFModel.Variable.CDtTextFontSetting GetTextFontSetting(GlyphRunDrawing i_GlyphRunDrawing)
        {

            // Created before the try so that the finally block can log it.
            CDtTextFontSetting returnData = new CDtTextFontSetting();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                GlyphTypeface gLyphRun = i_GlyphRunDrawing.GlyphRun.GlyphTypeface;
                double fontRenderingEmSize = i_GlyphRunDrawing.GlyphRun.FontRenderingEmSize;
                Brush brush = i_GlyphRunDrawing.ForegroundBrush;

                // The stored name is the family name for the current UI culture. When that lookup
                // yields null or empty, the en-US name is used.
                string fontName = gLyphRun.Win32FamilyNames[CultureInfo.CurrentCulture];
                if (string.IsNullOrEmpty(fontName))
                {
                    CultureInfo culture = new CultureInfo("en-US");
                    fontName = gLyphRun.Win32FamilyNames[culture];
                }
                returnData.FontName = fontName;
                // The converted em size is then passed through CIwTypeConverter.FixedToDouble to
                // get the double FontSize. getTextLins applies the reverse pair (DoubleToFixed,
                // then PtToDevPixel) when it builds a font from this setting.
                int fontsize = CIwUnitConverter.DevPixelToPt(fontRenderingEmSize);
                returnData.FontSize = CIwTypeConverter.FixedToDouble(fontsize);
                BrushConverter brushConverter = new BrushConverter();
                // The brush is stored as its BrushConverter string; GetLineData parses the same
                // kind of string to read a colour.
                returnData.Foreground = brushConverter.ConvertToString(brush);

                // Bold and italic are resolved from the invariant-culture family name, again
                // falling back to en-US, so this lookup does not depend on the UI culture used for
                // FontName.
                string oriFontName = gLyphRun.Win32FamilyNames[CultureInfo.InvariantCulture];
                if (string.IsNullOrEmpty(oriFontName))
                {
                    CultureInfo culture = new CultureInfo("en-US");
                    oriFontName = gLyphRun.Win32FamilyNames[culture];
                }
                Typeface typeface = CDtFontManager.GetTypeface(oriFontName, gLyphRun.Style, gLyphRun.Weight);
                returnData.IsBold = CDtFontManager.IsBold(typeface, gLyphRun.Weight);
                returnData.IsItaric = CDtFontManager.IsItalic(typeface, gLyphRun.Style);

                return returnData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                    "Return = {0}", returnData);
            }
        }

        /// <summary>
        /// TextStartPointを取得します。
        /// 原点はPageレイアウトの左上
        /// </summary>
        /// <param name="i_FieldPositionSetting">フィールド位置設定</param>
        /// <param name="i_OffsetPoint">Drawingのオフセットポイント</param>
        /// <param name="i_GlyphRunDrawing">GlyphRun</param>
        /// <remarks>PDFのRectにあたるBoundsの左上から、文字のInkが始まる位置までのオフセットを求めて加算する。</remarks>
        /// <returns>CDtTextFontSetting</returns>
        private static System.Drawing.Point GetTextStartPoint(CDtFieldPositionSetting i_FieldPositionSetting, System.Windows.Point i_OffsetPoint, GlyphRunDrawing i_GlyphRunDrawing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // Bounds is the drawing's box and inkRect is the run's own ink box. Subtracting
                // inkRect.Left moves X from the start of the ink back to the run's origin.
                Rect drawingRect = i_GlyphRunDrawing.Bounds;
                Rect inkRect = i_GlyphRunDrawing.GlyphRun.ComputeInkBoundingBox();
                // Each term is converted on its own before the terms are added, so rounding
                // happens per term. With converted values offset 10, bounds left 5 and ink left 2,
                // a field Left of 100 gives 113.
                int TextStartPointX = (int)i_FieldPositionSetting.Left + CIwUnitConverter.DevPixelToPt(i_OffsetPoint.X) + CIwUnitConverter.DevPixelToPt(drawingRect.Left) - CIwUnitConverter.DevPixelToPt(inkRect.Left);
                // The offset and Bounds.Top are subtracted from the field's Top, so this Y grows
                // upward, opposite to WPF's downward Y. The ink box plays no part in Y.
                int TextStartPointY = (int)i_FieldPositionSetting.Top - CIwUnitConverter.DevPixelToPt(i_OffsetPoint.Y) - CIwUnitConverter.DevPixelToPt(drawingRect.Top);
                return new System.Drawing.Point(TextStartPointX, TextStartPointY);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sizeを取得します。
        /// </summary>
        /// <param name="i_GlyphRunDrawing">GlyphRun</param>
        /// <returns>Size</returns>
        private static System.Drawing.Size GetSize(GlyphRunDrawing i_GlyphRunDrawing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);


                // Width and height are those of the whole drawing bounds, each converted on its
                // own.
                int Width = CIwUnitConverter.DevPixelToPt(i_GlyphRunDrawing.Bounds.Width);
                int Height = CIwUnitConverter.DevPixelToPt(i_GlyphRunDrawing.Bounds.Height);

                return new System.Drawing.Size(Width, Height);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Baselineを取得します。
        /// </summary>
        /// <param name="i_GlyphRunDrawing">GlyphRun</param>
        /// <returns>アセンダー（x座標）[pt]</returns>
        private static int GetBaseLine(GlyphRunDrawing i_GlyphRunDrawing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);


                CDtDefines.LogComment("i_GlyphRunDrawing.Bounds.Top:{0}, i_GlyphRunDrawing.GlyphRun.BaselineOrigin.Y:{1}, i_GlyphRunDrawing.Bounds.Height:{2}", i_GlyphRunDrawing.Bounds.Top, i_GlyphRunDrawing.GlyphRun.BaselineOrigin.Y, i_GlyphRunDrawing.Bounds.Height);
                // The result is Top minus (BaselineOrigin.Y minus Height), each value converted
                // first. For example, converted values 10, 20 and 15 give 10 - (20 - 15) = 5.
                int baseLine = CIwUnitConverter.DevPixelToPt(i_GlyphRunDrawing.Bounds.Top) - (CIwUnitConverter.DevPixelToPt(i_GlyphRunDrawing.GlyphRun.BaselineOrigin.Y) - CIwUnitConverter.DevPixelToPt(i_GlyphRunDrawing.Bounds.Height));
                return baseLine;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// textLine情報。
        ///  線と金額が連続で記された場合に使用。
        /// </summary>
        /// <param name="i_text">出力対象文字</param>
        /// <param name="i_fontInfo">フォント情報指定</param>
        /// <param name="i_point">出力する位置（mm）</param>
        /// <param name="i_width">出力する幅</param>
        /// <param name="i_horizontalAlignment">横揃え情報</param>
        /// <returns>textLineのコレクション</returns>
        private static ReadOnlyCollection<TextLine> getTextLins(
                                                        string i_text,
                                                        CDtTextFontSetting i_fontInfo,
                                                        System.Drawing.Point i_point,
                                                        double i_width,
                                                        HorizontalAlignment i_horizontalAlignment
                                                    )
        {
            // Declared outside the try so that the finally block can log whatever was built, or
            // null if an exception was thrown.
            ReadOnlyCollection<System.Windows.Media.TextFormatting.TextLine> returnData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtTextFormatter." + MethodInfo.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                                                        i_text, i_fontInfo, i_point, i_width, i_horizontalAlignment);

                //入力チェック
                if (i_text == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_text");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                if (i_fontInfo == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_fontInfo");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }

                // textLineのコレクション
                List<TextLine> lineCollection = new List<TextLine>();

                //始点の長要素文字数（インデックス）
                int textStart = 0;

                //設定対象HorizontalAlignment値反映
                TextAlignment textAlignMent = TextAlignment.Left;
                // Any HorizontalAlignment other than Left, Right or Center, such as Stretch, is
                // laid out left-aligned.
                switch (i_horizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        textAlignMent = TextAlignment.Left;
                        break;
                    case HorizontalAlignment.Right:
                        textAlignMent = TextAlignment.Right;
                        break;
                    case HorizontalAlignment.Center:
                        textAlignMent = TextAlignment.Center;
                        break;
                    default:
                        textAlignMent = TextAlignment.Left;
                        break;
                }

                // フォントレンダリング設定
                SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
                // Measurement depends only on the font; the opaque white brush is only there
                // because CDtFontRenderingData requires a brush.
                Typeface typeface = null;

                // 標準でもっているフォント
                try
                {
                    typeface = CDtFontManager.GetTypeface(i_fontInfo.FontName, i_fontInfo.IsItaric, i_fontInfo.IsBold);
                }
                catch (CDtInvalidFontException)
                {
                    // If the font cannot be resolved, the WPF composite family "Global User
                    // Interface" with normal style and weight is used, so measurement goes on with
                    // different metrics instead of failing.
                    typeface = new Typeface(new FontFamily("Global User Interface"), FontStyles.Normal, FontWeights.Normal, System.Windows.FontStretches.Normal);
                }

                // FontSize is converted back with DoubleToFixed and PtToDevPixel, reversing the
                // conversion made in GetTextFontSetting.
                CDtFontRenderingData fontRendering =
                        new CDtFontRenderingData(CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(i_fontInfo.FontSize)), textAlignMent, new TextDecorationCollection(), brush, typeface);

                //単語要素
                CDtTextSource wordText = new CDtTextSource();
                wordText.Text = i_text;
                wordText.FontRendering = fontRendering;

                //単語要素をWPFの文字列描画に設定を行う
                using (TextFormatter TextFormatter = TextFormatter.Create())
                {
                    // Each FormatLine call takes as many characters as fit in i_width, and the
                    // next line starts where that one ended. The loop stops once every character
                    // is in some line, and an empty text gives an empty collection.
                    while (textStart < wordText.Text.Length)
                    {
                        // A new paragraph-properties object is built for each line from the same
                        // rendering data.
                        CDtTextParagraphProperties paragraphProperties = new CDtTextParagraphProperties(fontRendering);
                        // この第四引数には、設定値無しです。
                        TextLine lineText = TextFormatter.FormatLine(wordText, textStart, i_width, paragraphProperties, null);

                        textStart += lineText.Length;
                        lineCollection.Add(lineText);
                    }
                }

                returnData = new ReadOnlyCollection<TextLine>(lineCollection);

                return returnData;
            }
            catch (Exception e)
            {
                // Logged here and then rethrown unchanged, so argument errors and formatter errors
                // still reach the caller.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtTextFormatter." + MethodInfo.GetCurrentMethod().Name,
                                                        "Return = {0}", returnData);
            }
        }

        /// <summary>
        /// CDtLineDataを取得します。
        /// </summary>
        /// <param name="i_FieldPositionSetting">フィールド位置設定</param>
        /// <param name="i_OffsetPoint">Drawingのオフセットポイント</param>
        /// <param name="i_GeometryDrawing">Geometry</param>
        /// <returns>CDtLineData</returns>
        public static CDtLineData GetLineData(CDtFieldPositionSetting i_FieldPositionSetting, System.Windows.Point i_OffsetPoint, GeometryDrawing i_GeometryDrawing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                CDtLineData data = null;

                // Only rectangle geometries become lines. Other geometry kinds, and null when the
                // geometry is not a rectangle, give null.
                if (i_GeometryDrawing.Geometry is System.Windows.Media.RectangleGeometry)
                {
                    Rect rect = (i_GeometryDrawing.Geometry as System.Windows.Media.RectangleGeometry).Rect;
                    System.Windows.Media.Brush drawingcolor = i_GeometryDrawing.Brush;
                    System.Windows.Media.BrushConverter colorConverter = new BrushConverter();
                    // The brush string (for example "#FF123456") has "#" replaced by "0x" before
                    // it is parsed into a System.Drawing.Color with alpha. Throws if the brush has
                    // no such string form.
                    System.Drawing.Color drawColor = System.Drawing.ColorTranslator.FromHtml(colorConverter.ConvertToString(drawingcolor).Replace("#", "0x"));
                    // A fully transparent brush gives no line, and the method returns null.
                    if (drawColor.A != 0)
                    {
                        data = new CDtLineData();
                        // The channels are packed with red in the low byte: R=0x12, G=0x34, B=0x56
                        // give 0x563412.
                        uint color = Convert.ToUInt32((((int)drawColor.B) << 16) + (((int)drawColor.G) << 8) + drawColor.R);

                        // The alpha fraction, between 0 and 1, is passed through DevPixelToPt, and
                        // the result is stored as TransParency.
                        int transparency = CIwUnitConverter.DevPixelToPt(System.Convert.ToDouble(drawColor.A) / 255.0);


                        // The rectangle's height becomes the line width, so the rectangle is read
                        // as a thick horizontal stroke.
                        data.Width = CIwUnitConverter.DevPixelToPt(rect.Height);
                        // Both end points use the vertical middle of the rectangle, rect.Top +
                        // Height/2, measured upward from the field's Top like GetTextStartPoint's
                        // Y, so the line is horizontal and runs from the rectangle's left edge to
                        // its right edge.
                        data.LeftTop = new System.Drawing.Point((int)i_FieldPositionSetting.Left + CIwUnitConverter.DevPixelToPt(i_OffsetPoint.X) + CIwUnitConverter.DevPixelToPt(rect.Left),
                                                            (int)i_FieldPositionSetting.Top - CIwUnitConverter.DevPixelToPt(i_OffsetPoint.Y) - CIwUnitConverter.DevPixelToPt(rect.Top) - CIwUnitConverter.DevPixelToPt(rect.Height / 2.0));
                        data.RightBottom = new System.Drawing.Point((int)i_FieldPositionSetting.Left + CIwUnitConverter.DevPixelToPt(i_OffsetPoint.X) + CIwUnitConverter.DevPixelToPt(rect.Right),
                                                            (int)i_FieldPositionSetting.Top - CIwUnitConverter.DevPixelToPt(i_OffsetPoint.Y) - CIwUnitConverter.DevPixelToPt(rect.Top) - CIwUnitConverter.DevPixelToPt(rect.Height / 2.0));
                        ((CDtDrawData)data).Color = (int)color;
                        ((CDtDrawData)data).TransParency = transparency;
                        // Every line gets the same two-entry style, 1 then 0.
                        data.StyleCollection = new Collection<double>();
                        data.StyleCollection.Add(1);
                        data.StyleCollection.Add(0);
                    }
                }
                return data;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 線が下線範囲を超えたかどうかのフラグをを取得します
        /// </summary>
        /// <param name="i_DrawingGroups">描画データ</param>
        /// <param name="i_TextField">Field</param>
        /// <returns>描画フラグ</returns>
        /// BeginCommentFlow
        /// 下線の矩形はテキスト描画範囲＋（テキスト描画範囲×0.5）持たす必要がある。
        /// 下線の矩形下線の指定位置によって切れる場合、野線をテキスト描画範囲で切ることを必要。 
        /// EndCommentFlow
        public static bool IsUnderLineOverFlow(System.Collections.Generic.List<CDtDrawingGroup> i_DrawingGroups, CDtTextField i_TextField)
        {
            // The flags are ORed together, so one rectangle past the limit is enough to make the
            // result true. An empty list, or groups without GeometryDrawing children, give false.
            bool returnFlg = false;

            foreach (CDtDrawingGroup drawingGroup in i_DrawingGroups)
            {
                for (int i = 0; i < drawingGroup.DrawingGroup.Children.Count; i++)
                {
                    if (drawingGroup.DrawingGroup.Children[i] is System.Windows.Media.GeometryDrawing)
                    {
                        // Each group's own OffsetPoint.Y is passed, so rectangles are measured in
                        // the field's coordinates, not the group's.
                        returnFlg |= IsUnderLineOverFlow(drawingGroup.DrawingGroup.Children[i] as System.Windows.Media.GeometryDrawing, i_TextField, drawingGroup.OffsetPoint.Y);
                    }
                }
            }

            return returnFlg;
        }

        /// <summary>
        /// 線が下線範囲を超えたかどうかのフラグをを取得します
        /// </summary>
        /// <param name="geometryDrawing">GeometryDrawing</param>
        /// <param name="i_TextField">Field</param>
        /// <param name="offset">オフセット</param>
        /// <returns>描画フラグ</returns>
        /// BeginCommentFlow
        /// 下線の矩形はテキスト描画範囲＋（テキスト描画範囲×0.5）持たす必要がある。
        /// 下線の矩形下線の指定位置によって切れる場合、野線をテキスト描画範囲で切ることを必要。 
        /// EndCommentFlow
        private static bool IsUnderLineOverFlow(GeometryDrawing geometryDrawing, CDtTextField i_TextField, double offset)
        {
            bool returnFlg = false;
            if (geometryDrawing != null)
            {
                System.Windows.Media.Brush drawingcolor = geometryDrawing.Brush;
                System.Windows.Media.BrushConverter colorConverter = new BrushConverter();
                // The colour is read the same way as in GetLineData, so transparent rectangles,
                // which GetLineData skips, never count as overflowing.
                System.Drawing.Color drawColor = System.Drawing.ColorTranslator.FromHtml(colorConverter.ConvertToString(drawingcolor).Replace("#", "0x"));

                if (drawColor.A != 0)
                {
                    if (geometryDrawing.Geometry is System.Windows.Media.RectangleGeometry)
                    {
                        Rect rect = (geometryDrawing.Geometry as System.Windows.Media.RectangleGeometry).Rect;
                        // This is the rectangle's bottom edge plus half its height: Top + Height +
                        // Height/2, moved down by the group's offset.
                        double overTop = offset + rect.Top + rect.Height / 2 + rect.Height;
                        double linePoint = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(i_TextField.FieldProperty.FieldDecorationSetting.LinePoint));
                        // The limit is the field height minus the decoration's LinePoint, both
                        // converted first. For example, with offset 0, Top 20 and Height 4,
                        // overTop is 26; against a limit of 30 - 5 = 25 it counts as overflow.
                        double overBottom = CIwUnitConverter.PtToDevPixel((int)i_TextField.FieldProperty.FieldPositionSetting.Height) - linePoint;

                        //（下線＋下線半分幅）は描画範囲の外にある場合、描画位置を変えず切る。
                        if (overTop > overBottom)
                        {
                            returnFlg = true;
                        }
                    }
                }
            }
            return returnFlg;
        }


    }
}
