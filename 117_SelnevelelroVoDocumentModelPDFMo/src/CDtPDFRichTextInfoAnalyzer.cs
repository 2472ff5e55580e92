/*
 * Converts WPF DrawingVisuals, one per text line, into PDF text records and decoration-line
 * records. AnalyzeLineVisual fixes each line's drawing origin from the annotation rectangle plus
 * the visual's offset. analyzeDrawingGroup then walks the drawing tree recursively: glyph runs
 * become CDtPDFTextInfo through convertPDFTextInfo and getTextWriteOffset, and geometry drawings
 * become CDtTextOptionalLineInfo. Both output lists belong to the caller and are only appended to.
 * Character indices continue from the last text record already in the list, so runs share one
 * continuous index range across lines and across anything the list held before.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Common.FontManager;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// リッチテキスト解析情報
    /// </summary>
    public static class CDtPDFRichTextInfoAnalyzer
    {
        /// <summary>
        /// リッチテキスト解析
        /// </summary>
        /// <param name="i_lineVisualList">1行ごとの線のビジュアルリスト</param>
        /// <param name="i_rotate">回転の回転角度</param>
        /// <param name="i_tranceparency">透過度</param>
        /// <param name="i_annotationRect">注釈矩形</param>
        /// <param name="io_pdfTextInfo">出力PDF文字情報</param>
        /// <param name="io_textOptionalLineInfoList">出力文字オプション線情報</param>
        public static void AnalyzeLineVisual(
            IList<DrawingVisual> i_lineVisualList,
            double i_rotate,
            double i_tranceparency,
            Rect i_annotationRect,
            IList<CDtPDFTextInfo> io_pdfTextInfo,
            IList<CDtTextOptionalLineInfo> io_textOptionalLineInfoList)
        {
            if (null == i_lineVisualList)
            {
                throw new ArgumentNullException("i_lineVisualList");
            }

            if (null == io_pdfTextInfo)
            {
                throw new ArgumentNullException("io_pdfTextInfo");
            }

            if (null == io_textOptionalLineInfoList)
            {
                throw new ArgumentNullException("io_textOptionalLineInfoList");
            }

            if (null != i_lineVisualList)
            {
                int lineCount = 0;
                // The foreach casts every element to ContainerVisual, so an element of any other
                // visual type throws InvalidCastException here.
                foreach (ContainerVisual containerVisual in i_lineVisualList)
                {
                    DrawingGroup drawaingGetOp = VisualTreeHelper.GetDrawing(containerVisual);
                    if (null != drawaingGetOp)
                    {
                        // The visual's offset is relative to the annotation rectangle, so adding
                        // its top-left gives page coordinates; e.g. top-left (100,200) plus offset
                        // (0,18) gives a line origin of (100,218).
                        Point startDrawingPoint = new Point(i_annotationRect.TopLeft.X + containerVisual.Offset.X, i_annotationRect.TopLeft.Y + containerVisual.Offset.Y);

                        analyzeDrawingGroup(drawaingGetOp, lineCount, startDrawingPoint, i_rotate, i_tranceparency, io_pdfTextInfo, io_textOptionalLineInfoList);
                    }

                    // Incremented even when a visual has no drawing, so LineCount always equals
                    // the visual's position in the input list.
                    lineCount++;
                }
            }
        }

        #region ビジュアルツリー解析

        /// <summary>
        /// ビジュアルツリー解析
        /// </summary>
        /// <param name="i_drawaingGroup">ビジュアルツリー</param>
        /// <param name="i_lineCount">行数</param>
        /// <param name="i_startDrawingPoint">描画開始ポイント</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <param name="i_transparency">透過度</param>
        /// <param name="io_textInfo">情報リストに追加するための文字情報</param>
        /// <param name="io_lineInfo">情報リストに追加するためのオプション線情報</param>
        private static void analyzeDrawingGroup(
            DrawingGroup i_drawaingGroup,
            int i_lineCount,
            Point i_startDrawingPoint,
            double i_rotateAngle,
            double i_transparency,
            IList<CDtPDFTextInfo> io_textInfo,
            IList<CDtTextOptionalLineInfo> io_lineInfo)
        {
            int charStartIndex = 0;

            // Starts numbering after the last record already present, so indices stay continuous
            // across separate calls for different lines; if the list is empty, numbering starts at
            // 0.
            if (io_textInfo.Count > 0)
            {
                charStartIndex = io_textInfo.Last().EndIndex + 1;
            }

            foreach (Drawing drawing in i_drawaingGroup.Children)
            {
                DrawingGroup innerGroup = drawing as DrawingGroup;
                if (null != innerGroup)
                {
                    analyzeDrawingGroup(innerGroup, i_lineCount, i_startDrawingPoint, i_rotateAngle, i_transparency, io_textInfo, io_lineInfo);

                    // The recursive call may have appended runs, so the start index is re-read
                    // from the list to avoid reusing indices already assigned inside the nested
                    // group.
                    if (io_textInfo.Count > 0)
                    {
                        charStartIndex = io_textInfo.Last().EndIndex + 1;
                    }
                }

                GlyphRunDrawing glyphRunDrawing = drawing as GlyphRunDrawing;
                if (null != glyphRunDrawing)
                {
                    CDtPDFTextInfo textInfo = convertPDFTextInfo(glyphRunDrawing, i_lineCount, charStartIndex, i_startDrawingPoint, i_rotateAngle, i_transparency);

                    if (null != textInfo)
                    {
                        io_textInfo.Add(textInfo);

                        // Advances the index for the next run; e.g. a run "abc" starting at 0 ends
                        // at 2, so the next run starts at 3.
                        charStartIndex = textInfo.EndIndex + 1;
                    }
                }

                GeometryDrawing geometryDrawing = drawing as GeometryDrawing;
                if (null != geometryDrawing)
                {
                    // Any geometry in the drawing is treated as an underline or
                    // strikethrough-style line; only its bounds and brush colour are kept.
                    io_lineInfo.Add(convertTextOptionalLineInfo(geometryDrawing, i_startDrawingPoint, i_transparency));
                }
            }
        }

        #endregion

        #region CDtPDFTextInfoの変換

        /// <summary>
        /// CDtPDFTextInfoの変換
        /// </summary>
        /// <param name="i_glyphRunDrawing">グリフ</param>
        /// <param name="i_lineCount">行数</param>
        /// <param name="i_charStartIndex">文字数スタート位置</param>
        /// <param name="i_startDrawingPoint">描画スタートポイント</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <param name="i_transparency">透過度</param>
        /// <returns>CDtPDFTextInfo</returns>
        private static CDtPDFTextInfo convertPDFTextInfo(
            GlyphRunDrawing i_glyphRunDrawing,
            int i_lineCount,
            int i_charStartIndex,
            Point i_startDrawingPoint,
            double i_rotateAngle,
            double i_transparency)
        {
            // Stays null for a run with no characters, and the caller then skips it without moving
            // the index.
            CDtPDFTextInfo pdfTextInfo = null;

            int characterCount = i_glyphRunDrawing.GlyphRun.Characters.Count;
            if (0 < characterCount)
            {
                pdfTextInfo = new CDtPDFTextInfo();

                GlyphRun outGlyphRun = i_glyphRunDrawing.GlyphRun;

                // The characters are copied into a string; Characters holds UTF-16 code units, so
                // a surrogate pair contributes two chars here.
                string text = new string(outGlyphRun.Characters.ToArray(), 0, characterCount);

                pdfTextInfo.Text = text;

                CDtFontMatchingData fontMatchingData = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.GetFontMatchingData(outGlyphRun);
                // Without matching data, the font name comes from matching the glyph typeface
                // against the Win32 font names from the text property settings. The null matching
                // data is still passed to IsItalic and IsBold below.
                if (null == fontMatchingData)
                {
                    // ファント名が取得できない場合は、マッチング処理
                    StringCollection matchingWin32FontCollection = CDtTextPropertySettings.GetMatchedWin32FontNames();
                    pdfTextInfo.FontName = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.GetWin32FamilyNamesAndMatching(outGlyphRun.GlyphTypeface, matchingWin32FontCollection);
                }
                else
                {
                    pdfTextInfo.FontName = fontMatchingData.CurrentCultureFontName;
                }

                pdfTextInfo.IsItalic = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.IsItalic(fontMatchingData, outGlyphRun.GlyphTypeface);
                pdfTextInfo.IsBold = CDtPDFTextInfoAnalyzer.CDtPDFTextInfoAnalyzeHelper.IsBold(fontMatchingData, outGlyphRun.GlyphTypeface);
                // The WPF em size in device pixels is converted to points and then to a double
                // through the two unit helpers, and that value becomes FontSize.
                int fontSize = CIwUnitConverter.DevPixelToPt(outGlyphRun.FontRenderingEmSize);
                double convertedSize = CIwTypeConverter.FixedToDouble(fontSize);
                pdfTextInfo.FontSize = convertedSize;

                // A brush that is not a SolidColorBrush reaches the converter as null through the
                // as cast.
                pdfTextInfo.FontColor = CDtDataConvertCommon.ConvertToRGBColor(i_glyphRunDrawing.ForegroundBrush as SolidColorBrush);

                // BaselineOrigin is relative to the line's drawing, so the line origin is added to
                // place the baseline on the page.
                pdfTextInfo.BaselineStart = new Point(i_startDrawingPoint.X + outGlyphRun.BaselineOrigin.X, i_startDrawingPoint.Y + outGlyphRun.BaselineOrigin.Y);

                double totalAdvanceWidths = 0;
                // The run's width is the sum of its glyph advances, so the baseline end lies that
                // far to the right on the same Y.
                foreach (double advanceWidths in outGlyphRun.AdvanceWidths)
                {
                    totalAdvanceWidths += advanceWidths;
                }

                pdfTextInfo.BaselineEnd = new Point(pdfTextInfo.BaselineStart.X + totalAdvanceWidths, pdfTextInfo.BaselineStart.Y);

                IList<Rect> textWriteOffset = getTextWriteOffset(outGlyphRun, i_startDrawingPoint.Y);
                pdfTextInfo.SetTextWriteOffset(textWriteOffset);

                // GlyphTypeface metrics are fractions of the em, so multiplying by FontSize scales
                // them. Positions are subtracted from the baseline Y: with FontSize 10,
                // UnderlinePosition -0.1 and baseline Y 50, the underline lies at Y 51, below the
                // baseline in the y-down space.
                pdfTextInfo.UnderlineWidth = pdfTextInfo.FontSize * outGlyphRun.GlyphTypeface.UnderlineThickness;
                pdfTextInfo.UnderlineStart = new Point(pdfTextInfo.BaselineStart.X, pdfTextInfo.BaselineEnd.Y - (pdfTextInfo.FontSize * outGlyphRun.GlyphTypeface.UnderlinePosition));
                pdfTextInfo.UnderlineEnd = new Point(pdfTextInfo.BaselineEnd.X, pdfTextInfo.BaselineEnd.Y - (pdfTextInfo.FontSize * outGlyphRun.GlyphTypeface.UnderlinePosition));

                pdfTextInfo.StrikethroughWidth = pdfTextInfo.FontSize * outGlyphRun.GlyphTypeface.StrikethroughThickness;
                pdfTextInfo.StrikethroughStart = new Point(pdfTextInfo.BaselineStart.X, pdfTextInfo.BaselineEnd.Y - (pdfTextInfo.FontSize * outGlyphRun.GlyphTypeface.StrikethroughPosition));
                pdfTextInfo.StrikethroughEnd = new Point(pdfTextInfo.BaselineEnd.X, pdfTextInfo.BaselineEnd.Y - (pdfTextInfo.FontSize * outGlyphRun.GlyphTypeface.StrikethroughPosition));

                // Indices count text elements rather than chars, so a letter plus one
                // surrogate-pair character (3 chars, 2 elements) starting at 0 gets EndIndex 1.
                StringInfo info = new StringInfo(text);
                int actualLength = info.LengthInTextElements;

                pdfTextInfo.StartIndex = i_charStartIndex;
                pdfTextInfo.EndIndex = i_charStartIndex + actualLength - 1;

                pdfTextInfo.LineCount = i_lineCount;
                pdfTextInfo.RotateAngle = i_rotateAngle;
                pdfTextInfo.TextTransparency = i_transparency;
            }

            return pdfTextInfo;
        }

        #endregion

        #region CDtTextOptionalLineInfoの変換

        /// <summary>
        /// CDtTextOptionalLineInfoの変換
        /// </summary>
        /// <param name="i_geometryDrawing">描画内容</param>
        /// <param name="i_startDrawingPoint">開始ポイント</param>
        /// <param name="i_transparency">透過度</param>
        /// <returns>CDtTextOptionalLineInfo</returns>
        private static CDtTextOptionalLineInfo convertTextOptionalLineInfo(GeometryDrawing i_geometryDrawing, Point i_startDrawingPoint, double i_transparency)
        {
            CDtTextOptionalLineInfo lineInfo = new CDtTextOptionalLineInfo();

            // Bounds are relative to the line drawing, so the line origin is added to X and Y
            // while width and height are kept unchanged.
            Rect outerRectangle = i_geometryDrawing.Bounds;
            double rectX = i_startDrawingPoint.X + outerRectangle.X;
            double rectY = i_startDrawingPoint.Y + outerRectangle.Y;
            double rectWidth = outerRectangle.Width;
            double rectHeight = outerRectangle.Height;
            lineInfo.OuterRectangle = new Rect(rectX, rectY, rectWidth, rectHeight);

            lineInfo.Color24bit = CDtDataConvertCommon.ConvertToRGBColor(i_geometryDrawing.Brush as SolidColorBrush);
            // The line gets the same transparency as the text of its line, since no per-drawing
            // opacity is read.
            lineInfo.Transparency = i_transparency;

            return lineInfo;
        }

        #endregion

        #region 立ち幅の取得

        /// <summary>
        /// 立ち幅の取得
        /// </summary>
        /// <param name="i_glyhrun">グリフ</param>
        /// <param name="i_startDrawingPointY">描画開始ポイントY座標</param>
        /// <returns>立ち幅のリスト</returns>
        private static IList<Rect> getTextWriteOffset(GlyphRun i_glyhrun, double i_startDrawingPointY)
        {
            IList<Rect> textWriteOffset = new List<Rect>();

            // Walks caret stops from the run's first character; GetNextCaretCharacterHit returns
            // the same hit at the end of the run, which ends the loop. A run with no caret stops
            // beyond the first yields an empty list.
            CharacterHit currentCharacterHit = new CharacterHit(0, 0);
            CharacterHit nextCharacterHit = i_glyhrun.GetNextCaretCharacterHit(currentCharacterHit);

            while (currentCharacterHit != nextCharacterHit)
            {
                double currentDistance = i_glyhrun.GetDistanceFromCaretCharacterHit(currentCharacterHit);
                // X is the caret distance along the run, not offset by the drawing origin or
                // BaselineOrigin.X. The top lies one em size above the baseline; e.g. em 16,
                // baseline Y 12 and start Y 100 give a rectangle from Y 96 to Y 112.
                Point currentPoint = new Point(currentDistance, i_glyhrun.BaselineOrigin.Y + i_startDrawingPointY - i_glyhrun.FontRenderingEmSize);

                double nextDistance = i_glyhrun.GetDistanceFromCaretCharacterHit(nextCharacterHit);
                Point nextPoint = new Point(nextDistance, i_glyhrun.BaselineOrigin.Y + i_startDrawingPointY);

                // Each rectangle spans from one caret stop to the next, so a cluster covering
                // several chars yields a single rectangle.
                Rect writeOffsetRect = new Rect(currentPoint, nextPoint);
                textWriteOffset.Add(writeOffsetRect);

                currentCharacterHit = nextCharacterHit;
                nextCharacterHit = i_glyhrun.GetNextCaretCharacterHit(currentCharacterHit);
            }

            return textWriteOffset;
        }
        #endregion
    }
}
