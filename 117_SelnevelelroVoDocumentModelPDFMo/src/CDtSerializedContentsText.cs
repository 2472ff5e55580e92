/*
 * Rebuilds one plain string from a list of serialized text blocks, putting a line break, a space
 * or nothing between neighbouring blocks according to where their frames sit. Serialize walks the
 * blocks in order. For each block it reads the string, optionally cut to the block's character
 * range, and asks the edit-text object for the frame, the space width, the writing direction and
 * the rotation. For each pair of neighbours getSeparator moves both frames into one horizontal
 * frame of reference: vertical text is turned 90 degrees, the midpoint of the shorter frame's left
 * edge becomes the origin, and both frames are rotated by that frame's angle. A taller frame that
 * does not span the origin line gives a line break; otherwise a gap between the facing edges that
 * is wider than the smaller space width gives a space.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.iW.Common.Library.Data;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// DocumentModelがシリアライズ化した文字ブロックからテキスト文字列を取得するクラス
    /// </summary>
    public static class CDtSerializedContentsText
    {

        #region 文字列取得

        /// <summary>
        /// テキスト情報リストから文字列を取得する
        /// </summary>
        /// <param name="i_textInfoList">テキスト情報リスト</param>
        /// <returns>文字列</returns>
        public static string Serialize(IList<CDtSerializeContentTextInfo> i_textInfoList)
        {
            // A null or empty list skips the loop, so the result is an empty string.
            StringBuilder sb = new StringBuilder();
            // These Back variables carry the previous block's measurements into the next pass, so
            // each block is measured only once.
            CIwDQuad quadBack = null;
            double spaceWidthBack = 0.0;
            bool isVirticalBack = false;
            double radianBack = 0.0;
            if (i_textInfoList != null)
            {
                int textCount = i_textInfoList.Count;
                for (int i = 0; i < textCount; i++)
                {
                    // セパレータ(空白文字、改行文字の有無)を挿入
                    string addString = getString(i_textInfoList[i].EditText);

                    // A value of -1 in either bound keeps the whole string. The range is inclusive
                    // and counted in text elements, so a surrogate pair or a base letter with
                    // combining marks counts as one. For example, StartChar 1 and EndChar 3 on
                    // "ABCDE" give length 3 and "BCD". When the range length already equals the
                    // element count, the string is kept whole.
                    if (i_textInfoList[i].StartChar != -1 && i_textInfoList[i].EndChar != -1)
                    {
                        int start = i_textInfoList[i].StartChar;
                        int length = i_textInfoList[i].EndChar - i_textInfoList[i].StartChar + 1;
                        StringInfo stringInfo = new StringInfo(addString);
                        if (stringInfo.LengthInTextElements != length)
                        {
                            addString = stringInfo.SubstringByTextElements(start, length);
                        }
                    }
                    
                    double spaceWidth = getSpaceWidth(i_textInfoList[i].EditText);
                    bool isVirtical = isTextVertical(i_textInfoList[i].EditText);
                    // The frame is taken from the edit text over the range 0 to -1, not from the
                    // trimmed string.
                    CIwDQuad quad = getTextQuad(i_textInfoList[i].EditText, 0, -1, isVirtical);
                    double radian = getRotateRadian(i_textInfoList[i].EditText);
                    if (i > 0)
                    {
                        // The smaller of the two blocks' space widths is the tolerance, so the gap
                        // has to be wider than the narrower space before a " " is added.
                        string separator = getSeparator(quadBack, quad, Math.Min(spaceWidthBack, spaceWidth), isVirticalBack, isVirtical, radianBack, radian);
                        if (!string.IsNullOrEmpty(separator))
                        {
                            sb.Append(separator);
                        }
                    }
                    sb.Append(addString);

                    // These values are saved only when another block follows, because the last
                    // block's values would never be read.
                    if (i < textCount - 1)
                    {
                        spaceWidthBack = spaceWidth;
                        isVirticalBack = isVirtical;
                        quadBack = quad;
                        radianBack = radian;
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// テキストの文字列を取得する
        /// </summary>
        /// <param name="i_editText">テキスト</param>
        /// <returns>文字列</returns>
        private static string getString(CIwDALVINIAEditText i_editText)
        {
            return i_editText.GetString();
        }

        /// <summary>
        /// テキストの文字フレームを取得する
        /// </summary>
        /// <param name="i_editText">テキスト</param>
        /// <param name="i_textStartIndex">開始ブロック位置</param>
        /// <param name="i_textEndIndex">終了ブロック位置</param>
        /// <param name="i_isVerticalText">縦書きの場合はtrue、横書きの場合はfalse</param>
        /// <returns>文字フレーム</returns>
        private static CIwDQuad getTextQuad(CIwDALVINIAEditText i_editText, int i_textStartIndex, int i_textEndIndex, bool i_isVerticalText)
        {
            // lastQuadIndex is the last index. An empty array makes the index -1 and the access
            // throws.
            CIwDQuad[] quadArray = i_editText.GetCharQuad(i_textStartIndex, i_textEndIndex);
            int lastQuadIndex = quadArray.Length - 1;
            CIwDQuad retQuad = new CIwDQuad();
            // For vertical text the frame runs from the first character's top edge to the last
            // character's bottom edge.
            if (i_isVerticalText)
            {
                retQuad.TopLeftX = quadArray[0].TopLeftX;
                retQuad.TopLeftY = quadArray[0].TopLeftY;
                retQuad.TopRightX = quadArray[0].TopRightX;
                retQuad.TopRightY = quadArray[0].TopRightY;
                retQuad.BottomLeftX = quadArray[lastQuadIndex].BottomLeftX;
                retQuad.BottomLeftY = quadArray[lastQuadIndex].BottomLeftY;
                retQuad.BottomRightX = quadArray[lastQuadIndex].BottomRightX;
                retQuad.BottomRightY = quadArray[lastQuadIndex].BottomRightY;
            }
            else
            {
                // For horizontal text the frame runs from the first character's left edge to the
                // last character's right edge.
                retQuad.TopLeftX = quadArray[0].TopLeftX;
                retQuad.TopLeftY = quadArray[0].TopLeftY;
                retQuad.TopRightX = quadArray[lastQuadIndex].TopRightX;
                retQuad.TopRightY = quadArray[lastQuadIndex].TopRightY;
                retQuad.BottomLeftX = quadArray[0].BottomLeftX;
                retQuad.BottomLeftY = quadArray[0].BottomLeftY;
                retQuad.BottomRightX = quadArray[lastQuadIndex].BottomRightX;
                retQuad.BottomRightY = quadArray[lastQuadIndex].BottomRightY;
            }
            return retQuad;
        }

        /// <summary>
        /// テキスト中のスペースの幅を取得する
        /// </summary>
        /// <param name="i_editText">テキスト</param>
        /// <returns>テキスト中のスペースの幅</returns>
        /// <remarks>スペースが存在しない場合は最大文字サイズを返す</remarks>
        private static double getSpaceWidth(CIwDALVINIAEditText i_editText)
        {
            Typeface typeFace = null;
            double size;

            // フォント情報取得
            string fontName = string.Empty;
            Int32 fontType = 0;
            // The font name, style and size are all read at position 0,0, so the first character's
            // font stands for the whole block.
            i_editText.GetFontName(0, 0, ref fontName, ref fontType);
            bool isBold = false;
            bool isItalic = false;
            IwFontStyle fontStyle = new IwFontStyle();
            Int32 fontStyleLength = 0;
            i_editText.GetFontStyle(0, 0, ref fontStyle, ref fontStyleLength);
            isBold = fontStyle.HasFlag(IwFontStyle.FontType_Bold);
            isItalic = fontStyle.HasFlag(IwFontStyle.FontType_Italic);
            typeFace = CDtDataConvertCommon.GetTypeface(fontName, isBold, isItalic);

            // フォントサイズ取得
            size = 0.0;
            IW_DALVINIA_FIXED fontSize = 0;
            Int32 fontSizeLength = 0;
            i_editText.GetFontSize(0, 0, ref fontSize, ref fontSizeLength);
            // The size is read as fixed-point points, turned into a double and then converted to
            // device pixels before it is measured.
            size = CDtDataConvertCommon.ConvertPointToDevPixel(CIwTypeConverter.FixedToDouble((int)fontSize));

            // FormattedTextを使用して幅を取得する
            FormattedText ftSpace = new FormattedText(" ",
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                typeFace,
                size,
                Brushes.Black);
            // Width leaves out trailing whitespace, so a lone space would measure zero;
            // WidthIncludingTrailingWhitespace gives the space's real advance.
            return ftSpace.WidthIncludingTrailingWhitespace;
        }

        /// <summary>
        /// テキストが縦書きかどうかを確認する
        /// </summary>
        /// <param name="i_editText">テキスト</param>
        /// <returns>テキストが縦書きの場合はtrue、そうでなければfalse</returns>
        private static bool isTextVertical(CIwDALVINIAEditText i_editText)
        {
            bool isVertical = false;
            string fontName2 = string.Empty;
            Int32 fontType2 = 0;
            // The result is true only when the name read succeeds, the font type is 1 and the name
            // starts with '@'. Every other case returns false.
            if (i_editText.GetFontName(0, 0, ref fontName2, ref fontType2))
            {
                if (fontType2 == 1)
                {//ダブルバイトの場合のみ判定する
                    if (!string.IsNullOrEmpty(fontName2))
                    {
                        if (fontName2[0] == '@')
                        {
                            isVertical = true;
                        }
                    }
                }
            }
            return isVertical;
        }

        /// <summary>
        /// テキストの出力回転角度（ラジアン）を取得する
        /// </summary>
        /// <param name="i_editText">テキスト</param>
        /// <returns>テキストの出力回転角度（ラジアン）</returns>
        private static double getRotateRadian(CIwDALVINIAEditText i_editText)
        {
            double dRadian = 0.0;
            IW_DALVINIA_FIXED zRotate = 0;
            if (i_editText.GetRotate(ref zRotate))
            {
                // The stored angle is in degrees, so a value of 90 becomes π/2, about 1.5708. If
                // the read fails, the angle stays 0.
                dRadian = CIwTypeConverter.FixedToDouble((int)zRotate) * Math.PI / 180.0;
            }
            return dRadian;
        }

        #endregion

        #region セパレータ

        /// <summary>
        /// ２点間の距離を取得する
        /// </summary>
        /// <param name="i_pt0">点A</param>
        /// <param name="i_pt1">点B</param>
        /// <returns>距離</returns>
        private static double getLength(Point i_pt0, Point i_pt1)
        {
            // For example, (0,0) and (3,4) give 5.
            return Math.Abs(Math.Sqrt(Math.Pow(i_pt1.X - i_pt0.X, 2) + Math.Pow(i_pt1.Y - i_pt0.Y, 2)));
        }

        /// <summary>
        /// 文字フレームをｘ,y移動する
        /// </summary>
        /// <param name="i_offsetX">+の場合はX軸の正方向に移動、-の場合はX軸の負方向に移動</param>
        /// <param name="i_offsetY">+の場合はY軸の正方向に移動、-の場合はY軸の負方向に移動</param>
        /// <param name="i_quad">文字フレーム</param>
        /// <returns>ｘ,y軸の移動を適用した文字フレーム</returns>
        private static CDtQuad offsetQuad(double i_offsetX, double i_offsetY, CDtQuad i_quad)
        {
            // A new quad is built, so the input quad is left unchanged.
            CDtQuad retQuad = new CDtQuad();
            retQuad.LeftTop = new Point(i_quad.LeftTop.X + i_offsetX, i_quad.LeftTop.Y + i_offsetY);
            retQuad.RightTop = new Point(i_quad.RightTop.X + i_offsetX, i_quad.RightTop.Y + i_offsetY);
            retQuad.LeftBottom = new Point(i_quad.LeftBottom.X + i_offsetX, i_quad.LeftBottom.Y + i_offsetY);
            retQuad.RightBottom = new Point(i_quad.RightBottom.X + i_offsetX, i_quad.RightBottom.Y + i_offsetY);
            return retQuad;
        }

        /// <summary>
        /// 任意の点を原点を中心にi_radian回転した座標を返します
        /// </summary>
        /// <param name="i_origin">原点</param>
        /// <param name="i_radian">回転角度</param>
        /// <param name="i_point">回転させる点</param>
        /// <returns>回転した座標</returns>
        private static Point rotatePoint(Point i_origin, double i_radian, Point i_point)
        {
            // With the Y axis pointing up, a positive angle turns the point counterclockwise. For
            // example, origin (0,0), π/2 and point (1,0) give (0,1), up to rounding.
            double sin = Math.Sin(i_radian);
            double cos = Math.Cos(i_radian);

            Point pt = new Point(i_point.X - i_origin.X, i_point.Y - i_origin.Y);

            double x = pt.X * cos - pt.Y * sin;
            double y = pt.X * sin + pt.Y * cos;

            return new Point(x + i_origin.X, y + i_origin.Y);
        }

        /// <summary>
        /// 文字フレームをi_origin点を中心にi_radian回転した座標を返す
        /// </summary>
        /// <param name="i_origin">原点</param>
        /// <param name="i_radian">回転角度</param>
        /// <param name="i_quad">回転させる文字フレーム</param>
        /// <returns>回転した文字フレーム</returns>
        private static CDtQuad rotateQuad(Point i_origin, double i_radian, CDtQuad i_quad)
        {
            Point pt0 = rotatePoint(i_origin, i_radian, i_quad.LeftTop);
            Point pt1 = rotatePoint(i_origin, i_radian, i_quad.RightTop);
            Point pt2 = rotatePoint(i_origin, i_radian, i_quad.LeftBottom);
            Point pt3 = rotatePoint(i_origin, i_radian, i_quad.RightBottom);
            
            return new CDtQuad(pt0, pt1, pt2, pt3);
        }

        /// <summary>
        /// 縦書きの文字フレーム(原点：左上)を、横書きと同じ文字フレーム(原点:左下)に変換する
        /// </summary>
        /// <param name="i_quad">縦書きの文字フレーム</param>
        /// <returns>横書きと同じ文字フレーム</returns>
        private static CDtQuad rotateVirticalText(CDtQuad i_quad)
        {
            Point leftTop = i_quad.LeftTop;
            Point rigthTop = i_quad.RightTop;
            Point leftBottom = i_quad.LeftBottom;
            Point rigthBottom = i_quad.RightBottom;

            // Mapping (x,y) to (-y,x) turns each point 90 degrees about (0,0); for example, (10,0)
            // becomes (0,10).
            leftTop = new Point(-leftTop.Y, leftTop.X);
            rigthTop = new Point(-rigthTop.Y, rigthTop.X);
            leftBottom = new Point(-leftBottom.Y, leftBottom.X);
            rigthBottom = new Point(-rigthBottom.Y, rigthBottom.X);

            // The corners are renamed after the turn: old RightTop becomes LeftTop, old
            // RightBottom becomes RightTop, old LeftTop becomes LeftBottom and old LeftBottom
            // becomes RightBottom. The argument order matches the one rotateQuad uses.
            return new CDtQuad(rigthTop, rigthBottom, leftTop, leftBottom);
        }

        /// <summary>
        /// i_point0とi_point1の直線がX軸と交差するXを求める
        /// </summary>
        /// <param name="i_point0">座標0</param>
        /// <param name="i_point1">座標1</param>
        /// <returns>X</returns>
        /// <remarks>Y同士が同じ位置で交差ができない場合はDouble.NaNを返す</remarks>
        private static double getIntersectionOfX(Point i_point0, Point i_point1)
        {
            double x0 = i_point0.X;
            double y0 = i_point0.Y;
            double x1 = i_point1.X;
            double y1 = i_point1.Y;
            double x = Double.NaN;

            // Comparing with < and > means equal Y values, a horizontal line with no single
            // crossing, leave NaN. Equal X values, a vertical line, return x0. For example, (2,-1)
            // and (4,1) give slope 1 and x = -(-1 - 2) / 1 = 3.
            if (y1 < y0 || y1 > y0)
            {
                if (x1 < x0 || x1 > x0)
                {
                    double ymx = (y1 - y0) / (x1 - x0);
                    x = -(y0 - (x0 * ymx)) / ymx;
                }
                else
                {
                    x = x0;
                }
            }
            return x;
        }

        /// <summary>
        /// 改行またはスペースの有無を判定するメソッド
        /// </summary>
        /// <param name="i_quad0">文字フレーム0</param>
        /// <param name="i_quad1">文字フレーム1</param>
        /// <param name="i_permissionWidth">許容するスペースの幅</param>
        /// <param name="i_isVirticalWritting0">文字フレーム0が縦書きの場合はtrue、そうでなければfalse</param>
        /// <param name="i_isVirticalWritting1">文字フレーム1が縦書きの場合はtrue、そうでなければfalse</param>
        /// <param name="i_radian0">文字フレーム0の回転角度(ラジアン)</param>
        /// <param name="i_radian1">文字フレーム1の回転角度(ラジアン)</param>
        /// <returns>改行文字の場合は改行文字、スペースの場合はスペース、それ以外は空</returns>
        private static string getSeparator(CIwDQuad i_quad0, CIwDQuad i_quad1, double i_permissionWidth, bool i_isVirticalWritting0, bool i_isVirticalWritting1, double i_radian0, double i_radian1)
        {
            string ret = string.Empty;
            //点座標に直してから判定を行う
            CDtQuad ptQuad0 = CDtPDFModelCommon.ConvertPixcelQuad(i_quad0);
            CDtQuad ptQuad1 = CDtPDFModelCommon.ConvertPixcelQuad(i_quad1);

            //縦書きの場合は横書きとして判定するようにする
            if (i_isVirticalWritting0 || i_isVirticalWritting1)
            {
                // When only one side is vertical, the horizontal side has its corners reordered
                // and its angle reduced by π/2 before both sides go through rotateVirticalText.
                // When both sides are vertical, neither is reordered.
                if (!i_isVirticalWritting0)
                {
                    ptQuad0 = new CDtQuad(ptQuad0.LeftBottom, ptQuad0.LeftTop, ptQuad0.RightBottom, ptQuad0.RightTop);
                    i_radian0 -= (Math.PI / 2.0);
                }
                else if (!i_isVirticalWritting1)
                {
                    ptQuad1 = new CDtQuad(ptQuad1.LeftBottom, ptQuad1.LeftTop, ptQuad1.RightBottom, ptQuad1.RightTop);
                    i_radian1 -= (Math.PI / 2.0);
                }
                ptQuad0 = rotateVirticalText(ptQuad0);
                ptQuad1 = rotateVirticalText(ptQuad1);
            }

            //2つの文字フレームのうち、短いほうに長いほうを回転体系に適用した場合に処理が楽になるためquad0,quad1に分別しておく
            CDtQuad quad0 = null;
            CDtQuad quad1 = null;
            bool isChanged = false;//値が入れ替えられていない場合はtrue
            // Height is the length of the left edge. Only a strictly shorter quad1 causes a swap;
            // on a tie the order is kept. isChanged is true when the quads were not swapped.
            double quad0Height = getLength(ptQuad0.LeftTop, ptQuad0.LeftBottom);
            double quad1Height = getLength(ptQuad1.LeftTop, ptQuad1.LeftBottom);
            if (quad1Height < quad0Height)
            {
                quad0 = ptQuad1;
                quad1 = ptQuad0;
            }
            else
            {
                quad0 = ptQuad0;
                quad1 = ptQuad1;
                isChanged = true;
            }

            //quad0がY方向の中心になるように、文字フレームを下げる
            double centerX = (quad0.LeftTop.X + quad0.LeftBottom.X) / 2.0;
            double centerY = (quad0.LeftTop.Y + quad0.LeftBottom.Y) / 2.0;
            Point centerPoint = new Point(centerX, centerY);
            quad0 = offsetQuad(-centerPoint.X, -centerPoint.Y, quad0);
            quad1 = offsetQuad(-centerPoint.X, -centerPoint.Y, quad1);
            Point origin = new Point(0.0, 0.0);
            // This always picks the angle of the shorter frame: radian0 when nothing was swapped,
            // radian1 when the quads were swapped.
            double radian = i_radian0;
            if (!isChanged)
            {//値が入れ替えられた場合には1番目の回転角度を用いる
                radian = i_radian1;
            }
            quad0 = rotateQuad(origin, radian, quad0);
            quad1 = rotateQuad(origin, radian, quad1);

            if (string.IsNullOrEmpty(ret))
            {//改行判定
                bool isReturn = false;
                // The taller frame counts as the same line only if both top corners have Y ≥ 0 and
                // both bottom corners have Y ≤ 0, that is, if it spans the shorter frame's centre
                // line. For example, a top at 5 and a bottom at -5 is the same line, while a top
                // at -1 gives "\r\n".
                if (quad1.LeftTop.Y < 0.0)
                {
                    isReturn = true;
                }
                else if (quad1.RightTop.Y < 0.0)
                {
                    isReturn = true;
                }
                else if (quad1.LeftBottom.Y > 0.0)
                {
                    isReturn = true;
                }
                else if (quad1.RightBottom.Y > 0.0)
                {
                    isReturn = true;
                }
                if (isReturn)
                {
                    ret = "\r\n";
                }
            }

            if (string.IsNullOrEmpty(ret))
            {//スペース判定
                // The original order is restored here, so ptQuad0 is the earlier block and ptQuad1
                // the later one.
                if (isChanged)
                {
                    ptQuad0 = quad0;
                    ptQuad1 = quad1;
                }
                else
                {
                    ptQuad0 = quad1;
                    ptQuad1 = quad0;
                }
                // These are the X values where the earlier block's right edge and the later
                // block's left edge cross y = 0.
                double center0 = getIntersectionOfX(ptQuad0.RightTop, ptQuad0.RightBottom);
                double center1 = getIntersectionOfX(ptQuad1.LeftTop, ptQuad1.LeftBottom);
                double width = double.MaxValue;
                // If either edge is horizontal, its NaN leaves width at MaxValue, which always
                // gives a space. Because of Abs, an overlap counts the same as a gap.
                if (!double.IsNaN(center0) && !double.IsNaN(center1))
                {
                    width = Math.Abs(center0 - center1);
                }
                // For example, crossings at 100 and 104 with a tolerance of 3 give " ", and with a
                // tolerance of 5 give nothing. A width exactly equal to the tolerance adds no
                // space.
                if (width > i_permissionWidth)
                {
                    ret = " ";
                }
            }
            return ret;
        }

        #endregion
    }
}
