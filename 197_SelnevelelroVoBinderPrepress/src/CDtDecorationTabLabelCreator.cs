/*
 * Builds the chapter title printed on one tab of a tab divider sheet and returns it as a single
 * tab-text decoration. Create works out paper orientation from the page size and takes the tab
 * geometry from custom data or a preset. It passes that geometry to getDrawingArea, which picks
 * the tab slot for the chapter number and clips it to the printable and label areas.
 * createTabLabelDecoration then asks getTextSettings for a rotation and alignment, lays out the
 * glyphs unrotated, and packs them into text items placed inside that area. Create adds a clipping
 * rectangle and returns null instead of a list when no text could be laid out.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Drawing;
using Selnevel.elroVo.Binder.Text;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// タブ用文字列デコ作成クラス.
    /// </summary>
    internal static class CDtDecorationTabLabelCreator
    {
        /// <summary>クラス名.</summary>
        private const string CLASS_NAME = "CDtDecorationTabLabelCreator";

        /// <summary>
        /// タブ文字列デコ作成.
        /// </summary>
        /// <param name="i_properties">文字列デコ作成用パラメータ.</param>
        /// <returns>生成したデコレーションアイテム一覧.</returns>
        public static IList<CDtDecoration> Create(CDtDecorationTabLabelCreatorProperties i_properties)
        {
            const string METHOD_NAME = CLASS_NAME + ".Create";
            // Stays null unless a decoration is built, and both the end log and the return report
            // this value.
            List<CDtDecoration> returnDeco = null;
            try
            {
                // Each method brackets its work with start and end log calls; the end call sits in
                // finally so it is written even when an exception is rethrown.
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0}", i_properties);

                if (i_properties == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_properties");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Orientation comes only from the page dimensions: width greater than height means
                // Landscape, so a square page is treated as Portrait.
                DtPaperOrient orient = DtPaperOrient.Portrait;
                if (i_properties.PageWidth > i_properties.PageHeight)
                {
                    orient = DtPaperOrient.Landscape;
                }

                CDtTabShape tabShape = null;

                // A custom tab must carry its own shape data, otherwise an ArgumentException is
                // raised; for every other format the shape is looked up from the page count and
                // the format.
                if (i_properties.TabPaperFormat == DtTabPaperFormat.CustomTab)
                {
                    // カスタム可変サイズのタブ作成の場合

                    if (i_properties.TabCustomData == null)
                    {
                        throw new ArgumentException("カスタムタブ設定ですが、データが存在しません.", "i_properties");
                    }
                    tabShape = i_properties.TabCustomData.Shape;
                }
                else
                {
                    // プリセットデータ
                    tabShape = CDtTabDataManager.GetPresetTabShape(i_properties.PageSize, i_properties.TabPaperFormat);
                }

                // The returned area uses top-left-origin page coordinates and may be
                // Rectangle.Empty when the tab slot does not overlap the printable or label area.
                Rectangle drawArea = getDrawingArea(tabShape, i_properties.TabLabelArea,
                   i_properties.PrintableArea, i_properties.ChapterNumber, i_properties.PageWidth,
                   orient, i_properties.TabPaperOrder);

                CDtDecoration deco = createTabLabelDecoration(i_properties.PageHeight, orient, drawArea, i_properties.ChapterName, i_properties.TabPrintSettings);
                // createTabLabelDecoration returns null when the text could not be fitted to the
                // width or produced no items; in that case no list is created.
                if (deco != null)
                {
                    // The clip is flipped to a bottom-left origin by subtracting the area's bottom
                    // from the page height, e.g. page height 800 and area bottom 300 give a clip y
                    // of 500.
                    deco.ClippingPoint = new Point(drawArea.Left, i_properties.PageHeight - drawArea.Bottom);
                    deco.ClippingSize = new Size(drawArea.Width, drawArea.Height);
                    returnDeco = new List<CDtDecoration>();
                    returnDeco.Add(deco);
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", returnDeco);
            }
            // Callers receive null, not an empty list, when no decoration was produced.
            return returnDeco;
        }

        /// <summary>
        /// タブの描画エリアを返す.
        /// </summary>
        /// <param name="i_tabShape">タブシェイプ.</param>
        /// <param name="i_tabLabelArea">タブラベルエリア.</param>
        /// <param name="i_printableArea">タブ印刷可能範囲.</param>
        /// <param name="i_chapterCount">該当章カウント(1から).</param>
        /// <param name="i_paperWidth">用紙の横幅.</param>
        /// <param name="i_orient">用紙の縦横.</param>
        /// <param name="i_tabPaperOrder">タブ出力順.</param>
        /// <returns>タブ描画範囲(本体の座標系(左上原点)).</returns>
        private static Rectangle getDrawingArea(CDtTabShape i_tabShape, Rectangle i_tabLabelArea,
            Rectangle i_printableArea, int i_chapterCount, int i_paperWidth, DtPaperOrient i_orient, DtTabPaperOrder i_tabPaperOrder)
        {
            const string METHOD_NAME = CLASS_NAME + ".getDrawingArea";
            Rectangle returnTabArea = Rectangle.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    i_tabShape, i_tabLabelArea, i_printableArea, i_chapterCount, i_paperWidth, i_orient, i_tabPaperOrder);

                // A null shape is logged and thrown here, and the catch below logs it as well
                // before rethrowing.
                if (i_tabShape == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_tabShape");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                int verticalCount = 0;
                int nextTabVMove = i_tabShape.NextTabDistance;
                int tabWidth = i_tabShape.FirstTabRectangularCoordinate.Width;
                Rectangle stringAreaBase = i_tabShape.FirstTabStringDrawingArea;

                // Only the remainder is kept, wrapping the chapter onto the sheet's tab slots:
                // with TabCount 5, chapter 7 gives (7 - 1) mod 5 = 1, the second slot. A TabCount
                // of zero makes DivRem throw DivideByZeroException.
                Math.DivRem((i_chapterCount - 1), i_tabShape.TabCount, out verticalCount);

                if (i_tabPaperOrder == DtTabPaperOrder.UpperFromLower)
                {
                    // For UpperFromLower the slot is counted from the other end: with TabCount 5
                    // and remainder 1 the slot becomes 5 - 1 - 1 = 3.
                    verticalCount = (i_tabShape.TabCount - verticalCount - 1);
                }

                // The first tab's string area is moved left by the first tab's width and down by
                // one NextTabDistance per slot, e.g. distance 150 and slot 3 shift it 450 units.
                // Rectangle is a struct, so Offset changes only this local copy, not the shape's
                // property.
                stringAreaBase.Offset(0 - tabWidth, (nextTabVMove * verticalCount));

                // In landscape the portrait-based rectangle is turned a quarter turn: x becomes
                // paper width minus the old bottom edge, y becomes the old x, and width and height
                // swap. For paper width 1000 and area (50, 100, 30×200) the result is (700, 50,
                // 200×30).
                if (i_orient == DtPaperOrient.Landscape)
                {
                    // 横の場合は座標変換.
                    int x = i_paperWidth - stringAreaBase.Y - stringAreaBase.Height;
                    int y = stringAreaBase.X;
                    // After this the slot is clipped to the printable area and then to the label
                    // area; Rectangle.Intersect yields Rectangle.Empty when two rectangles do not
                    // overlap, so a slot outside either area ends up empty.
                    stringAreaBase = new Rectangle(x, y, stringAreaBase.Height, stringAreaBase.Width);
                }

                // 印刷可能範囲との共通領域を取得
                Rectangle printableTabArea = Rectangle.Intersect(stringAreaBase, i_printableArea);

                // 文字領域と印刷可能領域
                returnTabArea = Rectangle.Intersect(i_tabLabelArea, printableTabArea);
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Result1 = {0}", returnTabArea);
            }
            return returnTabArea;
        }

        /// <summary>
        /// タブ文字列デコレーションを返す.
        /// </summary>
        /// <param name="i_paperHeight">用紙の高さ.</param>
        /// <param name="i_orient">用紙の縦横.</param>
        /// <param name="i_drawArea">描画エリア(Top Origin).</param>
        /// <param name="i_text">タブ文字列.</param>
        /// <param name="i_settings">タブ印刷設定情報.</param>
        /// <returns>タブ文字列用 CDtDecoration.</returns>
        private static CDtDecoration createTabLabelDecoration(int i_paperHeight, DtPaperOrient i_orient,
            Rectangle i_drawArea, string i_text, CDtTabPrintSettings i_settings)
        {
            const string METHOD_NAME = CLASS_NAME + ".createTabLabelDecoration";
            CDtDecoration returnDeco = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_paperHeight, i_orient, i_drawArea, i_text, i_settings);

                // The settings are fetched first because AreaWidth is the line width the glyph
                // layout aligns against, and Angle later decides how the laid-out block is placed.
                CDtTextSettings textSettings = getTextSettings(i_orient, i_drawArea, i_settings.Alignment);
                ReadOnlyCollection<CDtGlyphData> lines = null;
                try
                {
                    Point controlPoint = new Point(0, 0);
                    // Glyphs are laid out unrotated at origin (0, 0) with scale 1.0; the rotation
                    // is applied afterwards through the decoration's Angle.
                    lines = CDtTextFormatter.AlignGlyphs(i_text,
                        i_settings.FontSettings,
                        controlPoint,
                        textSettings.AreaWidth,
                        textSettings.HorizontalAlignment,
                        textSettings.VerticalAlignment,
                        1.0d,
                        DtAngle.Angle0);
                }
                catch (CDtNotAlignWidthException ex)
                {
                    // Only a width-alignment failure is tolerated: it is logged and treated as
                    // having no lines, which makes this method return null, while any other
                    // exception propagates.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    lines = null;
                }

                if (lines != null)
                {
                    List<CDtDecorationItem> items = new List<CDtDecorationItem>();

                    CDtPdfRectangle itemArea = null;
                    foreach (CDtGlyphData line in lines)
                    {
                        CDtDecorationItemText item = new CDtDecorationItemText();
                        // Each laid-out line becomes one text item that copies the line's
                        // position, size, text, font, baseline and character pitches.
                        item.ItemPoint = new Point(line.Point.X, line.Point.Y);
                        item.ItemSize = new Size(line.Size.Width, line.Size.Height);
                        item.Transparent = 0;
                        item.Text = line.Text;
                        item.FontSettings = line.FontData;
                        item.Baseline = line.Baseline;
                        item.CharacterPitches = line.CharacterPitches;
                        // A negative side bearing means glyphs stick out past the line box, so it
                        // is stored as a positive runover; e.g. a left bearing of -3 gives
                        // RunoverLeftSide 3, while zero or positive bearings give 0.
                        item.RunoverLeftSide = ((line.LeftSideBearing<0)? 0 - line.LeftSideBearing : 0);
                        item.RunoverRightSide = ((line.RightSideBearing<0)? 0 - line.RightSideBearing : 0);
                        items.Add(item);
                    }

                    // The returned rectangle bounds all items after alignment, and its Bottom and
                    // Height drive the placement below.
                    CDtPdfRectangle drawnTextArea = CDtDecorationItemText.AlignmentTextItems(items, true);
                    itemArea = drawnTextArea;

                    // With no items no decoration is built and null is returned.
                    if (items.Count > 0)
                    {
                        // Subtracting the bounding Bottom from each item's Y moves the block so
                        // its lower edge sits at 0, e.g. an item at Y 40 with Bottom 12 moves to
                        // 28.
                        foreach (CDtDecorationItemText item in items)
                        {
                            // 領域内で下揃え、左揃え.
                            item.ItemPoint = new Point(item.ItemPoint.X, item.ItemPoint.Y - drawnTextArea.Bottom);
                        }

                        CDtPdfRectangle drawingRect = null;

                        // For 90 and 270 degrees the rectangle is AreaWidth long and text-height
                        // tall, centered half the text height inside the draw area's right edge
                        // and AreaWidth/2 above its bottom edge in bottom-origin coordinates.
                        // Since AreaWidth is the draw area's height in portrait, that is the
                        // area's vertical middle. Example: right 500, AreaWidth 200, text height
                        // 20, paper height 800 and bottom 400 give (390, 490, 200×20).
                        if (textSettings.Angle == DtAngle.Angle90 || textSettings.Angle == DtAngle.Angle270)
                        {
                            // 回転後(描画エリア座標系) 左揃え、下揃え(i_paperHeight)、中央ぞろえ(i_AreaWidth)
                            drawingRect = new CDtPdfRectangle(
                                i_drawArea.Right - (textSettings.AreaWidth / 2) - (drawnTextArea.Height / 2),
                                i_paperHeight - i_drawArea.Bottom + (textSettings.AreaWidth / 2) - (drawnTextArea.Height / 2),
                                textSettings.AreaWidth, drawnTextArea.Height);
                        }
                        else if (textSettings.Angle == DtAngle.Angle0 || textSettings.Angle == DtAngle.Angle180)
                        {
                            // 回転後(描画エリア座標系) 左揃え.
                            drawingRect = new CDtPdfRectangle(
                                i_drawArea.Left,
                                i_paperHeight - i_drawArea.Bottom,
                                textSettings.AreaWidth,
                                drawnTextArea.Height);
                        }

                        // The enum angle is turned into degrees; Angle0, and any value not listed,
                        // leaves 0.
                        double angle = 0.0d;
                        if(textSettings.Angle == DtAngle.Angle90)
                        {
                            angle = 90.0d;
                        }
                        else if(textSettings.Angle == DtAngle.Angle180)
                        {
                            angle = 180.0d;
                        }
                        else if (textSettings.Angle == DtAngle.Angle270)
                        {
                            angle = 270.0d;
                        }

                        // The decoration receives the rectangle and degrees computed above, and
                        // the items in their layout order.
                        returnDeco = new CDtDecoration();
                        returnDeco.Kind = DtDecorationKind.TabText;
                        returnDeco.Angle = angle;
                        returnDeco.DrawingPoint = new Point(drawingRect.Left, drawingRect.Bottom);
                        returnDeco.DrawingSize = new Size(drawingRect.Width, drawingRect.Height);
                        returnDeco.Id = "";
                        foreach (CDtDecorationItem item in items)
                        {
                            returnDeco.AddDecorationItem(item);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Result1 = {0}", returnDeco);
            }
            return returnDeco;
        }

        /// <summary>
        /// テキスト配置情報を返す.
        /// </summary>
        /// <param name="i_orient">用紙向き.</param>
        /// <param name="i_drawArea">タブ描画領域.</param>
        /// <param name="i_alignment">タブ文字配置.</param>
        /// <returns>テキスト配置情報.</returns>
        private static CDtTextSettings getTextSettings(DtPaperOrient i_orient, Rectangle i_drawArea, DtTabPrintAlignment i_alignment)
        {
            const string METHOD_NAME = CLASS_NAME + ".getTextSettings";
            CDtTextSettings returnSetting = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_orient, i_drawArea, i_alignment);

                // A settings object is returned for every input; an orientation or alignment
                // outside the listed cases leaves its properties at their default values.
                returnSetting = new CDtTextSettings();
                // Portrait tabs carry vertical text, so the layout width is the area's height; top
                // alignments rotate by 90 degrees and bottom alignments by 270.
                if (i_orient == DtPaperOrient.Portrait)
                {
                    returnSetting.AreaWidth = i_drawArea.Height;
                    if (i_alignment == DtTabPrintAlignment.LeftTop)
                    {
                        returnSetting.Angle = DtAngle.Angle90;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Left;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Top;
                    }
                    else if (i_alignment == DtTabPrintAlignment.CenterTop)
                    {
                        returnSetting.Angle = DtAngle.Angle90;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Center;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Top;
                    }
                    else if (i_alignment == DtTabPrintAlignment.RightTop)
                    {
                        returnSetting.Angle = DtAngle.Angle90;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Right;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Top;
                    }
                    else if (i_alignment == DtTabPrintAlignment.LeftBottom)
                    {
                        returnSetting.Angle = DtAngle.Angle270;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Left;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Bottom;
                    }
                    else if (i_alignment == DtTabPrintAlignment.CenterBottom)
                    {
                        returnSetting.Angle = DtAngle.Angle270;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Center;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Bottom;
                    }
                    else if (i_alignment == DtTabPrintAlignment.RightBottom)
                    {
                        returnSetting.Angle = DtAngle.Angle270;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Right;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Bottom;
                    }
                }
                else if (i_orient == DtPaperOrient.Landscape)
                {
                    // Landscape text runs across the area, so the layout width is its width; top
                    // alignments rotate by 180 degrees and bottom alignments stay at 0.
                    returnSetting.AreaWidth = i_drawArea.Width;
                    if (i_alignment == DtTabPrintAlignment.LeftTop)
                    {
                        returnSetting.Angle = DtAngle.Angle180;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Left;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Top;
                    }
                    else if (i_alignment == DtTabPrintAlignment.CenterTop)
                    {
                        returnSetting.Angle = DtAngle.Angle180;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Center;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Top;
                    }
                    else if (i_alignment == DtTabPrintAlignment.RightTop)
                    {
                        returnSetting.Angle = DtAngle.Angle180;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Right;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Top;
                    }
                    else if (i_alignment == DtTabPrintAlignment.LeftBottom)
                    {
                        returnSetting.Angle = DtAngle.Angle0;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Left;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Bottom;
                    }
                    else if (i_alignment == DtTabPrintAlignment.CenterBottom)
                    {
                        returnSetting.Angle = DtAngle.Angle0;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Center;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Bottom;
                    }
                    else if (i_alignment == DtTabPrintAlignment.RightBottom)
                    {
                        returnSetting.Angle = DtAngle.Angle0;
                        returnSetting.HorizontalAlignment = DtHorizontalAlignment.Right;
                        returnSetting.VerticalAlignment = DtVerticalAlignment.Bottom;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", returnSetting);
            }
            return returnSetting;
        }

        /// <summary>
        /// テキスト配置情報クラス.
        /// </summary>
        private class CDtTextSettings
        {
            /// <summary>
            /// 書き込みエリアの横幅.
            /// </summary>
            public int AreaWidth { get; set; }

            /// <summary>
            /// 文字列回転角度.
            /// </summary>
            public DtAngle Angle { get; set; }

            /// <summary>
            /// 横方向文字列配置.
            /// </summary>
            public DtHorizontalAlignment HorizontalAlignment { get; set; }

            /// <summary>
            /// 縦方向方向文字列配置.
            /// </summary>
            public DtVerticalAlignment VerticalAlignment { get; set; }
        }
    }

    /// <summary>
    /// インデックス文字列デコ作成用パラメータ.
    /// </summary>
    internal class CDtDecorationTabLabelCreatorProperties
    {
        /// <summary>クラス名.</summary>
        private const string CLASS_NAME = "CDtDecorationTabLabelCreatorProperties";

        /// <summary>
        /// タブ描画エリア(左上基準、出力対象物上辺.
        /// </summary>
        public Rectangle TabLabelArea { get; set; }

        /// <summary>
        /// 章タイトル名.
        /// </summary>
        public string ChapterName { get; set; }

        /// <summary>
        /// 章番号(1からカウント).
        /// </summary>
        public int ChapterNumber { get; set; }

        /// <summary>
        /// ページ数.
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 用紙の横幅.
        /// </summary>
        public int PageWidth { get; set; }

        /// <summary>
        /// 用紙の縦幅.
        /// </summary>
        public int PageHeight { get; set; }

        /// <summary>
        /// タブ印刷設定.
        /// </summary>
        public CDtTabPrintSettings TabPrintSettings { get; set; }

        /// <summary>
        /// タブ用紙フォーマット.
        /// </summary>
        public DtTabPaperFormat TabPaperFormat { get; set; }

        /// <summary>
        /// タブ印刷可能範囲.
        /// </summary>
        public Rectangle PrintableArea { get; set; }

        /// <summary>
        /// 認識タブ出力順.
        /// </summary>
        public DtTabPaperOrder TabPaperOrder { get; set; }

        /// <summary>
        /// カスタムサイズタブ情報.
        /// </summary>
        public CDtTabCustomData TabCustomData { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ.
        /// </summary>
        public CDtDecorationTabLabelCreatorProperties()
        {
            // The constructor only logs entry and exit; every property keeps its default until the
            // caller sets it.
            const string METHOD_NAME = CLASS_NAME + "." + CLASS_NAME;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// 文字列変換.
        /// </summary>
        /// <returns>クラスの文字列.</returns>
        public override string ToString()
        {
            // base here is object, so the first field shows the type name; TabLabelArea is not
            // part of the string.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} ChapterName: {1} ChapterNumber: {2} PageSize: {3} PageWidth: {4} PageHeight: {5} TabPrintSettings: {6} TabPaperFormat: {7} PrintableArea: {8} TabPaperOrder: {9} TabCustomData: {10}",
                base.ToString(), ChapterName, ChapterNumber, PageSize, PageWidth, PageHeight, TabPrintSettings, TabPaperFormat, PrintableArea, TabPaperOrder, TabCustomData);
        }
    }
}
