/*
 * Lays out the lines of a text stamp around a vertical center. First, each valid block's text is
 * split into lines and measured into TextSizeList. Then a center position in that list is chosen,
 * and lines are stacked upward and downward from it. The two walks build UpperHalfMaxHeight and
 * LowerHalfMaxHeight, insert text boxes and separators into TextStampInfo in center-based
 * coordinates where y grows upward, add corner points to EdgePointList and keep the largest
 * getObliqueLineLength result in MaxRadius. A subclass sizes the stamp from those results and then
 * calls convertPointFromLeftTop, which needs StampSize already set, to move everything to top-left
 * coordinates. calculateTextSize must run before calculateLayoutedTextCenterPoint, because the
 * latter reads TextSizeList.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Selnevel.iW.Common.Library.Data;    

    /// <summary>
    ///  印影レイアウタ基底クラス
    /// </summary>  
    internal abstract class CDtTextStampLayouter : CDtTextStampLayouterBase
    {
        #region 定数

        /// <summary>
        /// ログに表示するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtTextStampLayouter";

        /// <summary>
        /// 枠と文字の間の余白
        /// </summary>
        protected const double RECT_PADDING = 0d;

        /// <summary>
        /// 区切り線の余白
        /// </summary>
        protected const double SEPARATOR_MARGIN = 0d;

        #endregion

        #region フィールド

        /// <summary>
        /// 文字サイズリスト
        /// </summary>
        private IList<CDtBlockIndexTextPair> _textSizeList;

        /// <summary>
        /// 上半分の文字の高さ最大値
        /// </summary>
        private double _upperHalfMaxHeight;

        /// <summary>
        /// 下半分の文字の高さ最大値
        /// </summary>
        private double _lowerHalfMaxHeight;

        #endregion

        #region  プロパティ

        /// <summary>
        /// 文字サイズリスト
        /// </summary>
        protected IList<CDtBlockIndexTextPair> TextSizeList
        {
            get
            {
                return _textSizeList;
            }
            private set
            {
                _textSizeList = value;
            }
        }

        /// <summary>
        /// 上半分の個別に設定された文字の高さ最大値
        /// </summary>
        protected double UpperHalfMaxHeight
        {
            get
            {
                return _upperHalfMaxHeight;
            }
            private set
            {
                _upperHalfMaxHeight = value;
            }
        }

        /// <summary>
        /// 下半分の個別に設定された文字の高さ最大値
        /// </summary>
        protected double LowerHalfMaxHeight
        {
            get
            {
                return _lowerHalfMaxHeight;
            }
            private set
            {
                _lowerHalfMaxHeight = value;
            }
        }

        /// <summary>
        /// 最大の半径
        /// </summary>
        protected double MaxRadius { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="i_stampBoxType">印枠タイプ</param>
        public CDtTextStampLayouter(StampBoxTypes i_stampBoxType)
            : base(i_stampBoxType)
        {
            // TextSizeList is only replaced here; the size calculations clear and refill this same
            // list, and the layout walks index into it in block order.
            TextSizeList = new List<CDtBlockIndexTextPair>();
            LowerHalfMaxHeight = 0;
            UpperHalfMaxHeight = 0;
            MaxRadius = 0;
        }

        #endregion

        #region オーバーライド

        /// <summary>
        /// 座標系を中心基準から左上基準に変換する
        /// </summary>
        protected void convertPointFromLeftTop()
        {
            // A center-based box holds its top-left corner with y measured upward from the center,
            // so X shifts by half the stamp width and Y is flipped around half the height.
            // Example: on a 60 by 60 stamp, a box at (-10, 15) becomes (20, 15) and one at (-10,
            // -5) becomes (20, 35). The loop indexes BlockInfoList with positions from
            // TextStampBlockInfo, so the two lists must line up.
            for (int i = 0; i < TextStampBlockInfo.Count; i++)
            {
                foreach (var textBox in TextStampInfo.BlockInfoList[i].TextBoxInfo)
                {
                    Point newPoint;
                    newPoint = new Point();
                    newPoint.X = (TextStampInfo.StampSize.Width / 2) + textBox.TextRect.Left;
                    newPoint.Y = (TextStampInfo.StampSize.Height / 2) - textBox.TextRect.Top;
                    textBox.TextRect = new Rect(newPoint, textBox.TextRect.Size);
                }
            }

            // Only Y is converted for separators; the new points leave X at 0, and the round
            // layouter's calculateSeparatorPoint sets X afterward.
            foreach (var separatorInfo in TextStampInfo.SeparatorInfoList)
            {
                Point newStartPoint;
                Point newEndPoint;
                newStartPoint = new Point();
                newEndPoint = new Point();
                newStartPoint.Y = (TextStampInfo.StampSize.Height / 2) - separatorInfo.Start.Y;
                newEndPoint.Y = (TextStampInfo.StampSize.Height / 2) - separatorInfo.End.Y;
                separatorInfo.Start = newStartPoint;
                separatorInfo.End = newEndPoint;
            }
        }

        /// <summary>
        /// 文字サイズCalc
        /// </summary>
        protected override void calculateTextSize()
        {
            // A direction other than Vertical or Horizontal leaves TextSizeList unchanged.
            switch (Direction)
            {
                case DtTextStampDirection.Vertical:
                    calculateVerticalTextSize();
                    break;
                case DtTextStampDirection.Horizontal:
                    calculateHorizontalTextSize();
                    break;
            }
        }
        
        /// <summary>
        /// 中心を基準に文字列の配置を算出する
        /// </summary>
        protected override void calculateLayoutedTextCenterPoint()
        {
            // 半径
            MaxRadius = 0;
            // isCenterText marks a middle line that straddles the center and is split half above,
            // half below. A start index of int.MinValue makes the matching walk's loop run zero
            // times.
            bool isCenterText = false;
            int startUpperTextIndex = int.MinValue;
            int startLowerTextIndex = int.MinValue;
            if (CenterBlockIndex.HasValue)
            {
                List<CDtBlockIndexTextPair> centerTextList = getTextSizeList(CenterBlockIndex.Value);
                int centerTextCount = centerTextList.Count();
                if (centerTextCount > 0)
                {
                    int halfCount = centerTextCount / 2;

                    // 中央ブロックの文字数が偶数か奇数によって変化
                    if (centerTextCount % 2 == 0)
                    {
                        startUpperTextIndex = TextSizeList.IndexOf(centerTextList.ElementAt(halfCount - 1));
                        startLowerTextIndex = startUpperTextIndex + 1;
                    }
                    else
                    {
                        isCenterText = true;
                        startUpperTextIndex = TextSizeList.IndexOf(centerTextList.ElementAt(halfCount));
                        startLowerTextIndex = startUpperTextIndex;
                    }
                }
                else
                {
                    // A center block with no measured lines, such as an invalid one, puts the
                    // center between the last line of the blocks before it and the first line
                    // after it.
                    startUpperTextIndex = TextSizeList.Count(p => p.BlockIndex < CenterBlockIndex.Value) - 1;
                    startLowerTextIndex = startUpperTextIndex + 1;
                }
            }
            else
            {
                // Without a fixed center block, the center falls after the valid block at position
                // blockCount/2 - 1 among the valid blocks. Example: with valid blocks 0 to 3, the
                // position is 1, so the upward walk starts at block 1's last line and the downward
                // walk at block 2's first. With 3 valid blocks the position is 0. With one valid
                // block no position matches, and centerValidIndex stays 0.
                int centerValidIndex = 0;
                int blockCount = TextStampBlockInfo.Count(p => p.IsValid);
                int validIndexCount = 0;

                // 真ん中の基礎ブロックのインデックスを算出
                for (int i = 0; i < TextStampBlockInfo.Count; i++)
                {
                    if (TextStampBlockInfo[i].IsValid)
                    {
                        if (validIndexCount == (blockCount / 2) - 1)
                        {
                            centerValidIndex = i;
                            break;
                        }

                        validIndexCount++;
                    }
                }

                startUpperTextIndex = TextSizeList.Count(p => p.BlockIndex <= centerValidIndex) - 1;
                // When the upward start is already the final entry, nothing lies below it, so the
                // downward walk is disabled with int.MinValue.
                startLowerTextIndex = TextSizeList.Count - 1 > startUpperTextIndex ? startUpperTextIndex + 1 : int.MinValue;
            }

            // 中央位置以上のサイズを計算
            calculateUpperHeightFromCenter(startUpperTextIndex, isCenterText);

            // 中央以下の高さ計算
            calculateLowerHeightFromCenter(startLowerTextIndex, isCenterText);
        }

        #endregion

        #region 関数

        /// <summary>
        /// 行間スペースを調整する
        /// </summary>
        /// <param name="i_textBoxHeight">テキスト矩形の高さ</param>
        /// <param name="i_lineSpacingPt">行間スペース（pt）</param>
        /// <returns>開発デバイス空間のピクセルサイズ</returns>
        protected static double adjustLineSpacing(double i_textBoxHeight, double i_lineSpacingPt)
        {
            // Converts the spacing from points to device pixels. A negative spacing may overlap
            // lines but is clamped so it never pulls back more than i_textBoxHeight. Example:
            // height 20 with a spacing that converts to -30 returns -20, while positive values
            // pass unchanged. Callers pass half the height and half the spacing when the gap is
            // shared across the center.
            double lineSpacingDevice = CDtDataConvertCommon.ConvertPointToDevPixel(i_lineSpacingPt);

            if ((lineSpacingDevice < 0) && (Math.Abs(lineSpacingDevice) > i_textBoxHeight))
            {
                lineSpacingDevice = -i_textBoxHeight;
            }

            return lineSpacingDevice;
        }

        /// <summary>
        /// 文字列分割
        /// </summary>
        /// <param name="i_text">テキスト</param>
        /// <returns>文字列配列</returns>
        protected static string[] splitText(string i_text)
        {
            string[] result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtTextStampLayouter.splitText", "Argument1 = {0}", i_text);
                // Null becomes empty, so the result always has at least one element. Only
                // Environment.NewLine separates lines, and StringSplitOptions.None keeps empty
                // lines, so line i here matches the i-th entry measured for the block.
                result = (i_text ?? string.Empty).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtTextStampLayouter.splitText", "Return = {0}", (object[])result);
            }

            return result;
        }

        /// <summary>
        /// ブロックインデックスの文字サイズリストを取得する
        /// </summary>
        /// <param name="i_blockIndex">ブロックインデックス</param>
        /// <returns>文字サイズリスト</returns>
        protected List<CDtBlockIndexTextPair> getTextSizeList(int i_blockIndex)
        {
            List<CDtBlockIndexTextPair> resultList = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtTextStampLayouter.getTextSizeList", "Argument1 = {0}", i_blockIndex);

                // Keeps TextSizeList order, so a pair's position in this list is its line number
                // within the block's text; the layout walks use that position to pick the string
                // from splitText.
                resultList = new List<CDtBlockIndexTextPair>(from p in TextSizeList where p.BlockIndex == i_blockIndex select p);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtTextStampLayouter.getTextSizeList", "Return = {0}", resultList);
            }

            return resultList;
        }

        /// <summary>
        /// 配置すべきテキストオフセット調整枠を取得する
        /// （開発空間）
        /// </summary>
        /// <returns>テキストオフセット調整枠</returns>
        protected Rect getTextOffsetAdjustmentRect()
        {
            double offsetAdjustmentX = 0;
            double offsetAdjustmentY = 0;
            // Vertical stamps swap the offset's X and Y before converting them from points to
            // device pixels.
            if (Direction == DtTextStampDirection.Horizontal)
            {
                offsetAdjustmentX = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.X);
                offsetAdjustmentY = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.Y);
            }
            else
            {
                offsetAdjustmentX = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.Y);
                offsetAdjustmentY = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.X);
            }

            Rect offsetAdjustmentSquare = Rect.Empty;
            // The border rect is first shrunk on each side by the line thickness plus
            // RECT_PADDING, then by the converted offsets. Each step checks the size first: when
            // the rect is too small, it collapses to zero width or height at its center instead of
            // being inflated to a negative size, which Rect would turn into Empty. Example: width
            // 100 and thickness 4 give width 92, and an offset of 10 px then gives 72; width 6
            // with thickness 4 becomes width 0 at X + 3.
            double spaceX_Dev = TextStampInfo.LineThicknessPx + RECT_PADDING;
            offsetAdjustmentSquare = TextStampInfo.BorderRect;
            if (TextStampInfo.BorderRect.Width > (spaceX_Dev * 2))
            {
                offsetAdjustmentSquare.Inflate(-spaceX_Dev, 0);
            }
            else
            {
                offsetAdjustmentSquare.X += (offsetAdjustmentSquare.Width / 2);
                offsetAdjustmentSquare.Width = 0;
            }

            if (TextStampInfo.BorderRect.Height > (spaceX_Dev * 2))
            {
                offsetAdjustmentSquare.Inflate(0, -spaceX_Dev);
            }
            else
            {
                offsetAdjustmentSquare.Y += (offsetAdjustmentSquare.Height / 2);
                offsetAdjustmentSquare.Height = 0;
            }

            Rect textOffsetAdjustmentRect = Rect.Empty;
            textOffsetAdjustmentRect = offsetAdjustmentSquare;
            if ((offsetAdjustmentSquare.Width - (offsetAdjustmentX * 2)) > 0)
            {
                textOffsetAdjustmentRect.Inflate(-offsetAdjustmentX, 0);
            }
            else
            {
                textOffsetAdjustmentRect.X += (textOffsetAdjustmentRect.Width / 2);
                textOffsetAdjustmentRect.Width = 0;
            }

            if ((offsetAdjustmentSquare.Height - (offsetAdjustmentY * 2)) > 0)
            {
                textOffsetAdjustmentRect.Inflate(0, -offsetAdjustmentY);
            }
            else
            {
                textOffsetAdjustmentRect.Y += (textOffsetAdjustmentRect.Height / 2);
                textOffsetAdjustmentRect.Height = 0;
            }

            return textOffsetAdjustmentRect;
        }

        #endregion

        #region プライベート関数

        /// <summary>
        /// 中心の文字位置から上部の文字配置の高さを算出する
        /// </summary>
        /// <param name="i_upperStartTextIndex">上部文字開始インデックス</param>
        /// <param name="i_isCenterText">中心文字がテキストリストに含まれるか</param>
        private void calculateUpperHeightFromCenter(int i_upperStartTextIndex, bool i_isCenterText)
        {
            // Walks from the start index toward index 0, moving up from the center; every height
            // here is a distance above the center.
            UpperHalfMaxHeight = 0;
            for (int i = i_upperStartTextIndex; i >= 0; i--)
            {
                CDtBlockIndexTextPair currentText = TextSizeList[i];
                CDtTextStampBlockInfoArgs currentBlockInfo = TextStampBlockInfo[currentText.BlockIndex];
                List<CDtBlockIndexTextPair> nextTextList = getTextSizeList(currentText.BlockIndex);
                int nextTextCount = nextTextList.Count();
                int nextTextIndex = nextTextList.IndexOf(currentText);
                bool separatorAdded = false;
                // A separator lies below the last line of a separator block, between that line and
                // what is already stacked beneath it. At a start that splits between lines, the
                // separator sits exactly on the center and only half its thickness counts here. A
                // straddling center line adds none here, because the downward walk adds that
                // line's separator.
                if ((currentBlockInfo.IsSeparator) && (nextTextIndex == nextTextCount - 1))
                {
                    // 一時枠か、次のテキストが最後で高さ計算対象が狭くなっていて、中央文字初期値だった場合には半分の太さ
                    if ((i_upperStartTextIndex == i) && (!i_isCenterText))
                    {
                        UpperHalfMaxHeight += (TextStampInfo.LineThicknessPx / 2) + RECT_PADDING;
                        separatorAdded = true;
                    }
                    else if (i_upperStartTextIndex != i)
                    {
                        UpperHalfMaxHeight += TextStampInfo.LineThicknessPx + RECT_PADDING;
                        separatorAdded = true;
                    }
                }

                if (separatorAdded)
                {
                    CDtTextStampSeparatorInfo separatorInfo = new CDtTextStampSeparatorInfo();
                    // The separator's y is the middle of the thickness just added; in the
                    // half-thickness case at the start, that is exactly 0, the center.
                    double separateY = UpperHalfMaxHeight - (TextStampInfo.LineThicknessPx / 2);
                    separatorInfo.Start = new Point(0, separateY);
                    separatorInfo.End = new Point(0, separateY);
                    TextStampInfo.SeparatorInfoList.Add(separatorInfo);
                }

                // When the start line and the first downward line are in the same block, half the
                // line spacing goes to this half and the downward walk adds the other half.
                if (i_upperStartTextIndex == i && (!i_isCenterText) && nextTextIndex < nextTextCount - 1)
                {
                    UpperHalfMaxHeight += adjustLineSpacing(currentText.TextSize.Height / 2, currentBlockInfo.LineSpacing / 2);
                }

                // 初回（中央付近の文字）と、ブロックの最後のデータ（行スペースをブロック間に拡げる）
                if ((i_upperStartTextIndex == i) && i_isCenterText)
                {
                    // A straddling center line contributes only half its height to each half.
                    UpperHalfMaxHeight += currentText.TextSize.Height / 2;
                }
                else
                {
                    UpperHalfMaxHeight += currentText.TextSize.Height;
                }

                // The top-right corner, in center coordinates, goes to EdgePointList and into the
                // MaxRadius check; the box stores its top-left corner at the same height.
                double obliqueX = currentText.TextSize.Width / 2;
                double obliqueY = UpperHalfMaxHeight;
                EdgePointList.Add(new Point(obliqueX, obliqueY));

                CDtTextStampTextBoxInfo textInfo = new CDtTextStampTextBoxInfo();
                var p = new Point(-(currentText.TextSize.Width / 2), obliqueY);
                // splitText returns the same lines that were measured, so line nextTextIndex of
                // the block is this pair's text.
                textInfo.Text = splitText(currentBlockInfo.Text)[nextTextIndex];
                textInfo.TextRect = new Rect(p, currentText.TextSize);
                textInfo.VerticalTextPositionGap = currentText.VerticalTextPositionGap;
                // Inserting at 0 keeps each block's TextBoxInfo ordered top to bottom while this
                // walk moves upward.
                TextStampInfo.BlockInfoList[currentText.BlockIndex].TextBoxInfo.Insert(0, textInfo);

                double radius = getObliqueLineLength(obliqueX, obliqueY);
                if (radius > MaxRadius)
                {
                    MaxRadius = radius;
                }

                // Line spacing is added only when another line of the same block is still above;
                // between blocks, only separators add space.
                if (nextTextIndex > 0)
                {
                    UpperHalfMaxHeight += adjustLineSpacing(currentText.TextSize.Height, currentBlockInfo.LineSpacing);
                }
            }
        }

        /// <summary>
        /// 中心の文字位置から下部位文字配置の高さを算出する
        /// </summary>
        /// <param name="i_lowerStartTextIndex">下部文字開始インデックス</param>
        /// <param name="i_isCenterText">中心文字がテキストリストに含まれるか</param>
        private void calculateLowerHeightFromCenter(int i_lowerStartTextIndex, bool i_isCenterText)
        {
            // Walks from the start index to the end of TextSizeList, moving down; heights here are
            // distances below the center and become negative y values. A start of int.MinValue
            // fails i >= 0, so nothing runs.
            LowerHalfMaxHeight = 0;
            for (int i = i_lowerStartTextIndex; i >= 0 && i < TextSizeList.Count; i++)
            {
                CDtBlockIndexTextPair currentText = TextSizeList[i];
                CDtTextStampBlockInfoArgs currentBlockInfo = TextStampBlockInfo[currentText.BlockIndex];
                List<CDtBlockIndexTextPair> nextTextList = getTextSizeList(currentText.BlockIndex);
                int nextTextCount = nextTextList.Count();
                int nextTextIndex = nextTextList.IndexOf(currentText);

                // Counterpart of the upward walk's half spacing: it is added when the start line
                // has an earlier line of its block above the center.
                if (i_lowerStartTextIndex == i && (!i_isCenterText) && nextTextIndex > 0)
                {
                    LowerHalfMaxHeight += adjustLineSpacing(currentText.TextSize.Height / 2, currentBlockInfo.LineSpacing / 2);
                }

                // A straddling center line already got its box from the upward walk, so only its
                // lower half height is counted here.
                if (!(i_isCenterText && i_lowerStartTextIndex == i))
                {
                    CDtTextStampTextBoxInfo textInfo = new CDtTextStampTextBoxInfo();
                    // The box's top sits at the height reached so far below the center, hence the
                    // negated y. Example: with three 10-high lines, zero spacing and the middle
                    // line centered, the upward walk places boxes at 5 and 15. The downward walk
                    // then adds 5, places the last line at -5 and ends at 15, so both halves reach
                    // 15.
                    var p = new Point(-(currentText.TextSize.Width / 2), -LowerHalfMaxHeight);
                    textInfo.Text = splitText(currentBlockInfo.Text)[nextTextIndex];
                    textInfo.TextRect = new Rect(p, currentText.TextSize);
                    textInfo.VerticalTextPositionGap = currentText.VerticalTextPositionGap;
                    TextStampInfo.BlockInfoList[currentText.BlockIndex].TextBoxInfo.Add(textInfo);
                }

                // 初回（中央付近の文字）と、ブロックの最後のデータ（行スペースをブロック間に拡げる）
                if ((i_lowerStartTextIndex == i) && i_isCenterText)
                {
                    LowerHalfMaxHeight += currentText.TextSize.Height / 2;
                }
                else
                {
                    LowerHalfMaxHeight += currentText.TextSize.Height;
                }

                double obliqueX = currentText.TextSize.Width / 2;
                double obliqueY = LowerHalfMaxHeight;
                // The bottom-right corner goes to EdgePointList with negative y, while the radius
                // uses the positive distance.
                EdgePointList.Add(new Point(obliqueX, -obliqueY));

                double radius = getObliqueLineLength(obliqueX, obliqueY);
                if (radius > MaxRadius)
                {
                    MaxRadius = radius;
                }

                // Spacing follows a line that has another line of its block below it. After a
                // block's last line, a separator block adds its full thickness and records a
                // separator at the middle of that band, with negative y.
                if (nextTextIndex < nextTextCount - 1)
                {
                    LowerHalfMaxHeight += adjustLineSpacing(currentText.TextSize.Height, currentBlockInfo.LineSpacing);
                }
                else if (currentBlockInfo.IsSeparator)
                {
                    LowerHalfMaxHeight += TextStampInfo.LineThicknessPx + RECT_PADDING;

                    CDtTextStampSeparatorInfo separatorInfo = new CDtTextStampSeparatorInfo();
                    double separateY = LowerHalfMaxHeight - (TextStampInfo.LineThicknessPx / 2);
                    separatorInfo.Start = new Point(0, -separateY);
                    separatorInfo.End = new Point(0, -separateY);
                    TextStampInfo.SeparatorInfoList.Add(separatorInfo);
                }
            }
        }

        /// <summary>
        /// 縦書き文字サイズ計算
        /// </summary>
        private void calculateVerticalTextSize()
        {
            // Measures each line of every valid block with the vertical text measurer. Invalid
            // blocks get no entries, so BlockIndex values in the list can skip numbers.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtTextStampLayouter.calculateHorizontalTextSize");

                // 枠配置のリストが準備されていない場合は、配置情報を作成する
                TextSizeList.Clear();
                for (int blockIndex = 0; blockIndex < TextStampBlockInfo.Count; blockIndex++)
                {
                    // 有効なブロック情報か
                    CDtTextStampBlockInfoArgs currentBlockInfo = TextStampBlockInfo[blockIndex];
                    if (currentBlockInfo.IsValid)
                    {
                        // ブロック内のテキスト表示サイズを取得します。
                        CDtPDFFontSettings fontSetting = currentBlockInfo.FontSettings;
                        string text = currentBlockInfo.Text;                        
                        if (!string.IsNullOrEmpty(text))
                        {
                            string[] textStrings = splitText(text);
                            foreach (var textString in textStrings)
                            {
                                double verticalTextPositionGap = 0;
                                Size textSize = PDFTrialPage.GetVerticalTextSize(textString, fontSetting.FontSize, fontSetting.FontName,
                                    fontSetting.IsBold, fontSetting.IsItalic, CDtDataConvertCommon.ConvertToSolidColorBrush(fontSetting.Color, fontSetting.Transparency),
                                    DefaultFontName, ref verticalTextPositionGap);
                                // Only vertical entries carry the position gap returned by the
                                // measurer; horizontal entries keep 0.
                                TextSizeList.Add(new CDtBlockIndexTextPair(blockIndex, textSize, verticalTextPositionGap));
                            }
                        }
                        else
                        {
                            // A block with empty text still gets one entry, a square whose side is
                            // the font size converted to device pixels, so it keeps its place in
                            // the stack.
                            var bounds = new Size(CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(fontSetting.FontSize)), CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(fontSetting.FontSize)));
                            TextSizeList.Add(new CDtBlockIndexTextPair(blockIndex, bounds));
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtTextStampLayouter.calculateHorizontalTextSize");
            }
        }

        /// <summary>
        /// 文字サイズ計算
        /// </summary>
        private void calculateHorizontalTextSize()
        {
            // Works like the vertical measure but with horizontal metrics. Empty or null text is
            // measured as one empty string, so every valid block has at least one entry, and
            // clearing the list first makes repeated calls rebuild it instead of appending.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtTextStampLayouter.calculateHorizontalTextSize");

                // 枠配置のリストが準備されていない場合は、配置情報を作成する
                TextSizeList.Clear();
                for (int blockIndex = 0; blockIndex < TextStampBlockInfo.Count; blockIndex++)
                {
                    // 有効なブロック情報か
                    CDtTextStampBlockInfoArgs currentBlockInfo = TextStampBlockInfo[blockIndex];
                    if (currentBlockInfo.IsValid)
                    {
                        string text = string.Empty;

                        // ブロック内のテキスト表示サイズを取得する
                        if (!string.IsNullOrEmpty(currentBlockInfo.Text))
                        {
                            text = currentBlockInfo.Text;
                        }

                        string[] textStrings = splitText(text);
                        foreach (var textString in textStrings)
                        {
                            Size textSize = getHorizontalTextSize(
                                textString,
                                currentBlockInfo.FontSettings.FontName,
                                currentBlockInfo.FontSettings.FontSize,
                                currentBlockInfo.FontSettings.IsBold,
                                currentBlockInfo.FontSettings.IsItalic,
                                CDtDataConvertCommon.ConvertToSolidColorBrush(currentBlockInfo.FontSettings.Color, currentBlockInfo.FontSettings.Transparency));
                            TextSizeList.Add(new CDtBlockIndexTextPair(blockIndex, textSize));
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtTextStampLayouter.calculateHorizontalTextSize");
            }
        }

        /// <summary>
        /// 横書きテキストサイズ取得
        /// </summary>
        /// <param name="i_text">テキスト</param>
        /// <param name="i_fontName">フォント名称</param>
        /// <param name="i_fontSize">フォントサイズ</param>
        /// <param name="i_isBold">太文字フラグ</param>
        /// <param name="i_isItalic">斜体フラグ</param>
        /// <param name="i_color">色</param>
        /// <returns>横書きテキストサイズ</returns>
        private static Size getHorizontalTextSize(string i_text, string i_fontName, double i_fontSize, bool i_isBold, bool i_isItalic, SolidColorBrush i_color)
        {
            // Fills text properties from the font arguments, then reads their culture, family,
            // weight, style, stretch and decoration for the measurement, with a zero Thickness.
            CDtTextPropertySettings l_textProp = new CDtTextPropertySettings();
            l_textProp.FontName = i_fontName;
            l_textProp.FontSize = i_fontSize;
            l_textProp.IsBold = i_isBold;
            l_textProp.IsItalic = i_isItalic;
            l_textProp.FontColor = i_color;

            return CDtDataConvertCommon.GetTextSize(
                l_textProp.CultureInfo,
                l_textProp.FontSize,
                l_textProp.FontFamily,
                l_textProp.FontWeight,
                l_textProp.FontStyle,
                l_textProp.FontStretch,
                l_textProp.TextDecoration,
                i_text,
                l_textProp.FontColor,
                null,
                new Thickness(0));
        }

        #endregion

        #region 内部クラス

        /// <summary>
        /// ブロックインデックス/文字列ペア
        /// </summary>
        internal class CDtBlockIndexTextPair
        {
            /// <summary>
            /// ブロックインデックスを取得・設定する
            /// </summary>
            public int BlockIndex { get; set; }

            /// <summary>
            /// テキストサイズを取得・設定する
            /// </summary>
            public Size TextSize { get; set; }

            /// <summary>
            /// テキスト縦方向の配置余白を取得・設定する(単位Pt)。
            /// </summary>
            public double VerticalTextPositionGap { get; set; }

            /// <summary>
            /// 識別子を取得する
            /// </summary>
            public Guid Id { get; private set; }

            /// <summary>
            ///  初期化処理をします
            /// </summary>
            public CDtBlockIndexTextPair()
            {
                // Each pair gets a new Guid, so pairs with equal block, size and gap still differ.
                // The class keeps object's reference Equals, which the IndexOf calls in the layout
                // walks rely on.
                Id = Guid.NewGuid();
                TextSize = Size.Empty;
                VerticalTextPositionGap = 0;
                // BlockIndex -1 and Size.Empty mark a pair that is not tied to a block.
                BlockIndex = -1;
            }

            /// <summary>
            /// 初期化処理をします
            /// </summary>
            /// <param name="i_blockIndex">ブロックインデックス</param>
            /// <param name="i_textSize">文字サイズ</param>
            public CDtBlockIndexTextPair(int i_blockIndex, Size i_textSize)
            {
                BlockIndex = i_blockIndex;
                TextSize = i_textSize;
                VerticalTextPositionGap = 0;
                Id = Guid.NewGuid();
            }

            /// <summary>
            /// 初期化処理をします
            /// </summary>
            /// <param name="i_blockIndex">ブロックインデックス</param>
            /// <param name="i_textSize">文字サイズ</param>
            /// <param name="i_verticalTextPositionGap"> verticalTextPositionGap</param>
            public CDtBlockIndexTextPair(int i_blockIndex, Size i_textSize, double i_verticalTextPositionGap)
            {
                BlockIndex = i_blockIndex;
                TextSize = i_textSize;
                VerticalTextPositionGap = i_verticalTextPositionGap;
                Id = Guid.NewGuid();
            }

            #region オーバーライド

            public override int GetHashCode()
            {
                // XOR of all four properties, Id included.
                return BlockIndex.GetHashCode() ^ TextSize.GetHashCode() ^ VerticalTextPositionGap.GetHashCode() ^ Id.GetHashCode();
            }
            #endregion
        }

        #endregion
    }
}
