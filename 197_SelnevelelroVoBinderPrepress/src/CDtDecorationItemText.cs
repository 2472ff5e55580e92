/*
 * Text decoration that holds font settings, text, a baseline, per-character pitches and left and
 * right runover amounts, plus static helpers that measure and shift groups of text items.
 * GetTextItemAreas scans a list, uses only the text items, and returns two rectangles. The first
 * is the plain bounding box; the second is a copy widened by how far the runovers reach past it.
 * AlignmentTextItems calls it and moves every item in the list horizontally, so that the widened
 * area's left edge lands where the plain box's left edge was.
 */
namespace Selnevel.elroVo.Binder.Prepress {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Binder.Common;

    public class CDtDecorationItemText : CDtDecorationItem {

        #region プロパティ
        private const string CLASS_NAME = "CDtDecorationItemText";

        public override DtDecorationItemKind Kind {get {return DtDecorationItemKind.Text;}}
        public CDtFontSettings FontSettings {get; internal set;}
        public string Text {get; internal set;}
        public int Baseline {get; internal set;}
        /// <summary>
        /// Clone replaces this with a fresh copy, so each instance owns its own list.
        /// </summary>
        public IList<int> CharacterPitches { get; internal set; }
        /// <summary>
        /// Amounts by which an item reaches past its left and right edges. GetTextItemAreas
        /// subtracts the left amount from X and adds the right amount to X plus Width.
        /// </summary>
        public int RunoverLeftSide { get; internal set; }
        public int RunoverRightSide { get; internal set; }

        #endregion

        #region 公開メソッド

        #region コンストラクタ
        /// <summary>
        /// RunoverLeftSide and RunoverRightSide are not set here, so they stay 0.
        /// </summary>
        public CDtDecorationItemText() {
            FontSettings = new CDtFontSettings();
            Text = "";
            Baseline = 0;
            CharacterPitches = new List<int>();
        }
        #endregion

        /// <summary>
        /// オブジェクトの文字列表現
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} FontSettings: {1} Text: {2} Baseline: {3} CharacterPitches: {4} RunoverLeftSide: {5} RunoverRightSide: {6}", base.ToString(), this.FontSettings.ToString(), this.Text, Baseline, CharacterPitches.ToString(), RunoverLeftSide, RunoverRightSide);
        }

        /// <summary>
        /// このオブジェクトインスタンスの複製を作成します
        /// </summary>
        public override CDtDecorationItem Clone() {
            const string rm = CLASS_NAME + ".Clone";

            CDtDecorationItemText clone = null;

            try {
                CDtDefines.LOGGER.LogFunctionStart(rm);

                clone = base.Clone() as CDtDecorationItemText;

                // FontSettings.Clone and the new List keep the clone's font and pitch list
                // separate from the original's. Text needs no copy because a string is immutable.
                clone.FontSettings = this.FontSettings.Clone();
                clone.Text = this.Text;
                clone.Baseline = this.Baseline;
                clone.CharacterPitches = new List<int>(this.CharacterPitches);
                // These read the source object's values through an implicit this.
                clone.RunoverLeftSide = RunoverLeftSide;
                clone.RunoverRightSide = RunoverRightSide;

            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(rm, "Return = {0}", clone);
            }

            return clone;
        }

        /// <summary>
        /// 文字装飾構成要素領域を全て包含する外接四角領域。
        /// 各領域の右辺・上辺は厳密な領域外の座標、左辺・下辺は領域に含まれる座標とする。
        /// </summary>
        /// <param name="io_decorationItems">挿入対象装飾構成要素リスト</param>
        /// <param name="i_symmetricSideOffset">文字装飾構成要素の左右オフセットを対象にする場合は
        /// 左右対称に作る。(trueで対称に作る)。印刷物向け座面文字位置ずらしにのみ使用する。。</param>
        /// <param name="o_outerArea">文字装飾構成要素のみの外接四角領域</param>
        /// <param name="o_wholeArea">文字装飾構成要素生成に使用する絵柄面サイズの外接四角形領域</param>
        internal static void GetTextItemAreas(List<CDtDecorationItem> io_decorationItems, bool i_symmetricSideOffset, out CDtPdfRectangle o_outerArea, out CDtPdfRectangle o_wholeArea) {

            const string rm = CLASS_NAME + ".GetTextItemAreas";

            // Both outputs stay null when the list holds no text items, which includes an empty
            // list.
            o_outerArea = null;
            o_wholeArea = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart(rm, "Argument1 = {0} : Argument2 = {1}", io_decorationItems, i_symmetricSideOffset);

            #region Exception, Assertション
                if (io_decorationItems == null) {
                    ArgumentNullException ex = new ArgumentNullException("io_decorationItems", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
            #endregion
                CDtPdfRectangle retWholeArea = null;
                int retMinLeft = 0;
                int retMaxRight = 0;
                foreach (CDtDecorationItem item in io_decorationItems) {
                    // Non-text items fail the as-cast and are skipped, so they never affect either
                    // area.
                    CDtDecorationItemText textItem = item as CDtDecorationItemText;
                    if (textItem != null) {
                        int itemLeft = textItem.ItemPoint.X;
                        int itemTop = checked(textItem.ItemPoint.Y + textItem.ItemSize.Height);
                        int itemRight = checked(textItem.ItemPoint.X + textItem.ItemSize.Width);
                        int itemBottom = textItem.ItemPoint.Y;
                        // The effective edges include the runover. Checked arithmetic makes an
                        // overflow throw rather than wrap. For example, X 100, Width 50 and
                        // runovers of 10 and 4 give edges of 90 and 154.
                        int effectiveItemLeft = checked(textItem.ItemPoint.X - textItem.RunoverLeftSide);
                        int effectiveItemRight = checked(textItem.ItemPoint.X + textItem.ItemSize.Width + textItem.RunoverRightSide);
                        // The first text item seeds the box and the runover extremes. Later items
                        // can only widen them.
                        if (retWholeArea == null) {
                            retWholeArea = new CDtPdfRectangle();
                            retWholeArea.Left = itemLeft;
                            retWholeArea.Top = itemTop;
                            retWholeArea.Right = itemRight;
                            retWholeArea.Bottom = itemBottom;
                            retMinLeft = effectiveItemLeft;
                            retMaxRight = effectiveItemRight;
                        } else {
                            retWholeArea.Left = Math.Min(retWholeArea.Left, itemLeft);
                            retWholeArea.Top = Math.Max(retWholeArea.Top, itemTop);
                            retWholeArea.Right = Math.Max(retWholeArea.Right, itemRight);
                            retWholeArea.Bottom = Math.Min(retWholeArea.Bottom, itemBottom);
                            retMinLeft = Math.Min(retMinLeft, effectiveItemLeft);
                            retMaxRight = Math.Max(retMaxRight, effectiveItemRight);
                        }
                    }
                }

                // 全文字装飾構成要素に含まれる外接四角形領域
                if (retWholeArea != null) {
                    o_outerArea = retWholeArea;
                    // A separate rectangle is built so that widening the whole area leaves
                    // o_outerArea unchanged.
                    o_wholeArea = new CDtPdfRectangle(retWholeArea.Left, retWholeArea.Bottom, retWholeArea.Width, retWholeArea.Height);
                    // 文字装飾構成要素の左右オフセットで外に出ている分を加味して面サイズを作る
                    int outerLeft = checked(retWholeArea.Left - retMinLeft);
                    int outerRight = checked(retMaxRight - retWholeArea.Right);
                    if (i_symmetricSideOffset) {
                        // 印刷物向け座面文字位置ずらし用
                        // 左右対称に作る
                        int outerWidth = Math.Max(outerLeft, outerRight);
                        o_wholeArea.Left = checked(o_wholeArea.Left - outerWidth);
                        o_wholeArea.Right = checked(o_wholeArea.Right + outerWidth);
                    } else {
                        // 製本校正(後工程)の座面文字、射出製本のスパイン表示用
                        // 左右対称にしない
                        o_wholeArea.Left = checked(o_wholeArea.Left - outerLeft);
                        // Each side grows by its own overhang, so with 10 and 4 the left edge
                        // becomes 90 and the right edge 154.
                        o_wholeArea.Right = checked(o_wholeArea.Right + outerRight);
                    }
                }
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(rm, "Result1 = {0} : Result2 = {1}", o_outerArea, o_wholeArea);
            }
        }

        /// <summary>
        /// 文字装飾構成要素の開始位置を文字装飾構成要素の外接四角形の
        /// 左端位置に合わせてずらす
        /// </summary>
        /// <param name="io_decorationItems">整列対象となる装飾要素リスト</param>
        /// <param name="i_symmetricSideOffset">文字装飾構成要素の左右オフセットを対象にする場合は
        /// 左右対称に作る。(trueで対称に作る)。印刷物向け座面文字位置ずらしにのみ使用する。。</param>
        /// <returns>整列後の外接四角形</returns>
        internal static CDtPdfRectangle AlignmentTextItems(List<CDtDecorationItem> io_decorationItems, bool i_symmetricSideOffset) {

            const string rm = CLASS_NAME + ".AlignmentTextItems";

            CDtPdfRectangle wholeArea = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart(rm, "Argument1 = {0} : Argument2 = {1}", io_decorationItems, i_symmetricSideOffset);

            #region Exception, Assertション
                if (io_decorationItems == null) {
                    ArgumentNullException ex = new ArgumentNullException("io_decorationItems", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
            #endregion
                CDtPdfRectangle baseOuterArea = null;
                // Both rectangles are computed before any item moves, so they reflect the original
                // positions.
                GetTextItemAreas(io_decorationItems, i_symmetricSideOffset, out baseOuterArea, out wholeArea);
                // With no text items, both rectangles are null. The list is then left untouched
                // and null is returned.
                if (baseOuterArea != null && wholeArea != null) {
                    // offset is the whole-area left minus the plain left, usually zero or
                    // negative. Example: 90 - 100 = -10, so every X moves right by 10 and the whole
                    // area's left edge comes to the old plain left edge.
                    int offset = checked(wholeArea.Left - baseOuterArea.Left);
                    // Every item is shifted by the same offset, including non-text items, so the
                    // group keeps its relative layout. Y stays unchanged.
                    foreach (CDtDecorationItem item in io_decorationItems) {
                        Point p = new Point(checked(item.ItemPoint.X - offset), item.ItemPoint.Y);
                        item.ItemPoint = p;
                    }
                }
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(rm, "Return = {0} : Result1 = {1}", wholeArea, io_decorationItems);
            }
            // The returned rectangle keeps the coordinates from before the shift. It does not move
            // along with the items.
            return wholeArea;
        }
       #endregion
    }
}
