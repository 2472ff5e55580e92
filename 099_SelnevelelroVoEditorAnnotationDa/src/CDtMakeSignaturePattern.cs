/*
 * Renders an oval stamp image: an ellipse filling the pattern size, up to five centred text lines
 * in fixed horizontal bands, and an optional pair of separator lines. MakeSignatureLogoImage sizes
 * a bitmap from the pattern, gets the drawing from MakeSignatureLogoVisual, and encodes it to the
 * file named in the pattern. MakeSignatureLogoVisual does all its drawing through one
 * DrawingContext. It places each text with moveTextCenterPosition and builds every pen with
 * makePen. It can also be called on its own to get the visual without writing a file.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Security.Permissions;
using System.Windows.Media.Imaging;
using System.IO;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    public static class CDtMakeSignaturePattern
    {
        /// <summary>
        /// 署名パターン画像ファイルを作成する。
        /// </summary>
        /// <param name="cPattern">パターンデータ</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        public static void MakeSignatureLogoImage(CDtSignaturePatternInfo cPattern)
        {
            try
            {
                // Sizes are rounded up to whole pixels so a fractional edge is not cut off; for
                // example, a width of 100.2 gives a 101-pixel bitmap. At 96 dpi one
                // device-independent unit is one pixel.
                int iPatternWideWidth = Convert.ToInt32(Math.Ceiling(cPattern.PutternSize.Width));
                int iPatternHeight = Convert.ToInt32(Math.Ceiling(cPattern.PutternSize.Height));

                DrawingVisual v = null;
                v = MakeSignatureLogoVisual(cPattern);

                // Pbgra32 carries an alpha channel, so areas where nothing is painted stay
                // transparent in the rendered bitmap.
                RenderTargetBitmap rtb = new RenderTargetBitmap(iPatternWideWidth, iPatternHeight, 96, 96, PixelFormats.Pbgra32);
                rtb.Render(v);

                // The comparison is exact and case-sensitive: only a lower-case ".bmp" extension
                // produces a BMP, and every other name, including one with no extension, is
                // written as TIFF.
                if (Path.GetExtension(cPattern.LogoTiffFileName) == ".bmp")
                {
                    var enc = new BmpBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(rtb));
                    // FileMode.Create replaces any existing file with the same name.
                    FileStream fs = new FileStream(cPattern.LogoTiffFileName, FileMode.Create);
                    enc.Save(fs);
                    fs.Close();
                }
                else
                {
                    var enc = new TiffBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(rtb));
                    FileStream fs = new FileStream(cPattern.LogoTiffFileName, FileMode.Create);
                    enc.Save(fs);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // The error is logged, then rethrown with "throw;", which keeps the original stack
                // trace so the caller still sees the failure.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 署名パターン描画処理
        /// </summary>
        /// <param name="cPattern">パターンデータ</param>
        public static DrawingVisual MakeSignatureLogoVisual(CDtSignaturePatternInfo cPattern)
        {
            Rect rectPattern = new Rect(0, 0, cPattern.PutternSize.Width, cPattern.PutternSize.Height);
            // This area is 4 units larger than the pattern in each direction; anything drawn past
            // the bitmap size is clipped when rendered.
            Rect rcDrawPattern = new Rect(0, 0, cPattern.PutternSize.Width + 4, cPattern.PutternSize.Height + 4);
            DrawingVisual v = new DrawingVisual();

            DrawingContext dc = v.RenderOpen();

            // This writes back into the caller's pattern object, so the caller reads Italic
            // afterwards.
            if (cPattern.Style == FontStyles.Oblique)
            {
                cPattern.Style = FontStyles.Italic;
            }

            Typeface type = new Typeface(cPattern.TextFontFamily, cPattern.Style, cPattern.Weight, cPattern.Stretch);
            // The outline thickness scales with the text, e.g. a text size of 30 gives a 2-unit
            // line.
            double dbLineWide = (cPattern.StampTextSize / 15);
            Pen pen = makePen(cPattern.StampBrush, dbLineWide, null, true);
            double dbWidth = (cPattern.PutternSize.Width / 2);
            double dbHeight = (cPattern.PutternSize.Height / 2);
            Point ptCenter = new Point(dbWidth, dbHeight);

            // A transparent fill adds no visible pixels but gives the drawing content across the
            // whole area.
            dc.DrawRectangle(Brushes.Transparent, null, rcDrawPattern);

            // The radii are reduced by half the line width because a stroke is centred on the
            // geometry. With a 100x100 pattern and a line of 2, the radius is 49, so the stroke
            // spans 48 to 50 from the centre and its outer edge touches the bitmap border.
            dc.DrawEllipse(null, pen, ptCenter, dbWidth - (dbLineWide / 2), dbHeight - (dbLineWide / 2));

            // Each flag is true when its text is null or empty, and a true flag skips that block.
            bool bIsTopString = string.IsNullOrEmpty(cPattern.TopString);
            bool bIsMiddleString = string.IsNullOrEmpty(cPattern.MiddleString);
            bool bIsBottomString = string.IsNullOrEmpty(cPattern.BottomString);

            bool bIsTopPersonalString = string.IsNullOrEmpty(cPattern.TopMiddleString);
            bool bIsBottomPersonalString = string.IsNullOrEmpty(cPattern.BottomMiddleString);

            if (!bIsTopString)
            {
                FormattedText ft = new FormattedText(
                    cPattern.TopString,
                    System.Globalization.CultureInfo.GetCultureInfo(cPattern.TextCultureInfo),
                    FlowDirection.LeftToRight,
                    type,
                    cPattern.StampTextSize,
                    cPattern.StampBrush);

                // The top text is centred in the upper half, the band from 0 to H/2; with H = 100
                // its centre is at y 25.
                Rect rect = new Rect(0, 0, cPattern.PutternSize.Width, cPattern.PutternSize.Height / 2);
                Point textpoint = moveTextCenterPosition(ft, rect);

                dc.DrawText(ft, textpoint);
            }

            if (!bIsTopPersonalString)
            {
                FormattedText ft = new FormattedText(
                    cPattern.TopMiddleString,
                    System.Globalization.CultureInfo.GetCultureInfo(cPattern.TextCultureInfo),
                    FlowDirection.LeftToRight,
                    type,
                    cPattern.StampTextSize,
                    cPattern.StampBrush);

                // The upper-middle text is centred in the band from H/4 to H/2, so its centre is
                // at 3H/8. That is the same height as the upper separator line.
                Rect rect = new Rect(0, cPattern.PutternSize.Height / 4, cPattern.PutternSize.Width, cPattern.PutternSize.Height / 4);
                Point textpoint = moveTextCenterPosition(ft, rect);

                dc.DrawText(ft, textpoint);
            }

            if (!bIsMiddleString)
            {
                FormattedText ft = new FormattedText(
                    cPattern.MiddleString,
                    System.Globalization.CultureInfo.GetCultureInfo(cPattern.TextCultureInfo),
                    FlowDirection.LeftToRight,
                    type,
                    cPattern.StampTextSize,
                    cPattern.StampBrush);

                // The middle text is centred on the whole pattern, at H/2.
                Point textpoint = moveTextCenterPosition(ft, rectPattern);

                dc.DrawText(ft, textpoint);
            }

            if (!bIsBottomPersonalString)
            {
                FormattedText ft = new FormattedText(
                    cPattern.BottomMiddleString,
                    System.Globalization.CultureInfo.GetCultureInfo(cPattern.TextCultureInfo),
                    FlowDirection.LeftToRight,
                    type,
                    cPattern.StampTextSize,
                    cPattern.StampBrush);

                // The lower-middle text is centred in the band from H/2 to 3H/4, so its centre is
                // at 5H/8. That is the height of the lower separator line.
                Rect rect = new Rect(0, cPattern.PutternSize.Height * 1 / 2, cPattern.PutternSize.Width, cPattern.PutternSize.Height / 4);
                Point textpoint = moveTextCenterPosition(ft, rect);
                
                dc.DrawText(ft, textpoint);
            }

            if (!bIsBottomString)
            {
                FormattedText ft = new FormattedText(
                    cPattern.BottomString,
                    System.Globalization.CultureInfo.GetCultureInfo(cPattern.TextCultureInfo),
                    FlowDirection.LeftToRight,
                    type, 
                    cPattern.StampTextSize, 
                    cPattern.StampBrush);

                // The bottom text is centred in the lower half, at 3H/4. Texts are drawn in order
                // from top to bottom, and the separators are drawn last, over any text they cross.
                Rect rect = new Rect(0, cPattern.PutternSize.Height/2, cPattern.PutternSize.Width, cPattern.PutternSize.Height / 2);
                Point textpoint = moveTextCenterPosition(ft, rect);

                dc.DrawText(ft, textpoint);
            }

            if (cPattern.UseSeparateLine)
            {
                // The width is a fortieth of the text size with a floor of 1.3333333333333333. A
                // text size of 40 gives 1.0, which is raised to the floor; a size of 80 gives 2.0.
                double dbSeparatorLineWidth = cPattern.StampTextSize / (2.0 * 20);
                if (dbSeparatorLineWidth < 1.3333333333333333)
                {
                    dbSeparatorLineWidth = 1.3333333333333333;
                }

                // 社印のペンを作る。
                Pen penHankoBold = makePen(cPattern.StampBrush, dbSeparatorLineWidth, null, true);
                // The lines run from 2% to 98% of the width, at 3/8 and 5/8 of the height.
                Point LeftPointHalf = new Point(cPattern.PutternSize.Width * 0.02, cPattern.PutternSize.Height * 3 / 8);
                Point RightPointHalf = new Point(cPattern.PutternSize.Width * 0.98, cPattern.PutternSize.Height * 3 / 8);

                Point LeftPointHalfDown = new Point(cPattern.PutternSize.Width * 0.02, cPattern.PutternSize.Height * 5 / 8);
                Point RightPointHalfDown = new Point(cPattern.PutternSize.Width * 0.98, cPattern.PutternSize.Height * 5 / 8);

                dc.DrawLine(penHankoBold, LeftPointHalf, RightPointHalf);
                dc.DrawLine(penHankoBold, LeftPointHalfDown, RightPointHalfDown);
            }

            // The DrawingContext must be closed before the visual is rendered; its content is
            // stored in the visual on Close.
            dc.Close();

            return v;
        }

        /// <summary>
        /// Centres text in a rectangle. For a rectangle at X 0 with width 100 and text 60 wide, X
        /// is (100 - 60) / 2 = 20. Text wider than the rectangle gets an X left of the rectangle's
        /// edge. Trailing spaces count toward the width.
        /// </summary>
        static Point moveTextCenterPosition(FormattedText foTextFormat, Rect rcTextRenderingArea)
        {
            Point pTextStringPos = new Point();

            double w = foTextFormat.WidthIncludingTrailingWhitespace;
            double h = foTextFormat.Height;
            pTextStringPos.X = rcTextRenderingArea.X + (rcTextRenderingArea.Width - w) / 2;
            pTextStringPos.Y = rcTextRenderingArea.Y + (rcTextRenderingArea.Height - h) / 2;

            return pTextStringPos;
        }

        /// <summary>
        /// ペン生成
        /// </summary>
        /// <param name="brLineBrushForPen">色情報</param>
        /// <param name="dbLineWide">線幅</param>
        /// <param name="dsStyleArray">線スタイル</param>
        /// <returns>ペンデータ</returns>
        static Pen makePen(Brush brLineBrushForPen, double dbLineWide, DoubleCollection dsStyleArray, bool bLineType)
        {
            // Returns null when the brush is null, or when the line is neither solid nor given a
            // dash array.
            Pen pLinePen = null;

            if (brLineBrushForPen != null)
            {
                int iTransparent100 = 255;
                // A new brush is made from the source colour with opacity 255 / 255.0 = 1.0, so
                // the pen is fully opaque whatever the source brush's opacity.
                Brush TempBrushLine = new SolidColorBrush(( brLineBrushForPen as SolidColorBrush).Color);
                TempBrushLine.Opacity = iTransparent100 /255.0;

                pLinePen = new Pen();
                pLinePen.Brush = TempBrushLine;
                pLinePen.Thickness = dbLineWide;
                // Flat caps make lines end exactly at their end points, without the extension a
                // square or round cap adds.
                pLinePen.DashCap = PenLineCap.Flat;
                pLinePen.EndLineCap = PenLineCap.Flat;
                pLinePen.StartLineCap = PenLineCap.Flat;

                if (bLineType)
                {
                    pLinePen.DashStyle = DashStyles.Solid;
                }
                else if (dsStyleArray != null)
                {
                    // WPF dash lengths are multiples of the pen thickness, so each value is
                    // divided by the width; a dash of 6 at width 2 becomes 3.
                    DoubleCollection dsStyleInterval = new DoubleCollection(dsStyleArray.Count);
                    foreach (double dbArray in dsStyleArray)
                    {
                        dsStyleInterval.Add(dbArray / dbLineWide);
                    }

                    DashStyle ssLineStyle = new DashStyle();
                    ssLineStyle.Dashes = dsStyleInterval;
                    pLinePen.DashStyle = ssLineStyle;
                }
                else
                {
                    pLinePen = null;
                    return pLinePen;
                }
            }

            return pLinePen;
        }
    }
}
