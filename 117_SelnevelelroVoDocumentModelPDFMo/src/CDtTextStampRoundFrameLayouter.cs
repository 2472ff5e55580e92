/*
 * Fits the center-stacked lines of a text stamp into a round frame. calculateRectSize turns
 * MaxRadius into a square stamp and border and converts the layout to top-left coordinates.
 * calculateTextAlignmentPoint then moves each text box horizontally using
 * getPointOfTangencyLineAndCurve at both its top and bottom edge heights, according to the block's
 * alignment. calculateSeparatorPoint stretches each separator across the frame at its height. Both
 * later steps read StampSize and BorderRect, which calculateRectSize sets, so it must run first.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System;
    using System.Windows;

    /// <summary>
    /// 丸枠文字印影標準レイアウター
    /// </summary>
    internal class CDtTextStampRoundFrameLayouter : CDtTextStampFramelessLayouter
    {
        #region 定数
        /// <summary>
        /// ログに表示するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtTextStampRoundFrameLayouter";
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="i_stampBoxType">印枠タイプ</param>
        public CDtTextStampRoundFrameLayouter(StampBoxTypes i_stampBoxType)
            : base(i_stampBoxType)
        {
        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        public CDtTextStampRoundFrameLayouter()
            : base(StampBoxTypes.Round)
        { }
        #endregion

        #region オーバーライド

        /// <summary>
        /// このオブジェクトを表す文字列を返す。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// 四角枠サイズ計算
        /// </summary>
        protected override void calculateRectSize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".calculateRectSize");

                // The square side is the diameter from MaxRadius plus padding, and half the line
                // thickness is added to each dimension. Example: MaxRadius 30 and thickness 2 give
                // 60, then a 61 by 61 stamp with its center at 30.5.
                Size boundary = new Size((MaxRadius + RECT_PADDING) * 2, (MaxRadius + RECT_PADDING) * 2);
                double halfLineThickness = TextStampInfo.LineThicknessPx / 2;

                // 印影サイズ
                TextStampInfo.StampSize = new Size()
                {
                    Width = boundary.Width + halfLineThickness,
                    Height = boundary.Height + halfLineThickness,
                };
                // Must follow the StampSize assignment, because the conversion uses half the stamp
                // size as the center.
                convertPointFromLeftTop();
                // 四角枠Rect
                TextStampInfo.BorderRect = new Rect(TextStampInfo.StampSize);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".calculateRectSize");
            }
        }

        /// <summary>
        /// テキスト配置座標の計算
        /// </summary>
        protected override void calculateTextAlignmentPoint()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".calculateTextAlignmentPoint");
                // Calcでは内側の大きさで取得しているので、外側の大きさでテキストの座標を割り出す

                // 設定されている大きさで取得してから、外側のサイズを取得する。
                Size offsetAdjustmentSquareSize;
                offsetAdjustmentSquareSize = new Size();

                // Vertical stamps swap the offset's axes, as getTextOffsetAdjustmentRect does.
                double offsetAdjustmentX = 0;
                double offsetAdjustmentY = 0;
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

                // The placement area is the border shrunk by the offsets on both sides, never
                // below 0; rectDifferenceX is then the left inset of that area inside the stamp.
                // Example: with border and stamp both 61 wide and an offset of 5 px, the area is
                // 51 and the inset 5.
                offsetAdjustmentSquareSize.Width = Math.Max(0, TextStampInfo.BorderRect.Size.Width - (offsetAdjustmentX * 2));
                offsetAdjustmentSquareSize.Height = Math.Max(0, TextStampInfo.BorderRect.Size.Height - (offsetAdjustmentY * 2));

                // 四角枠のサイズは外側（線の太さを含む）なので、テキストの描画ポイントを求める枠のサイズは内側を算出する
                // テキスト配置中央Yから、テキスト配置NWもしくはSEの距離を求める
                double rectDifferenceX = (TextStampInfo.StampSize.Width - offsetAdjustmentSquareSize.Width) / 2;

                // 枠の北側から配置する
                for (int block = 0; block < TextStampBlockInfo.Count; block++)
                {
                    CDtTextStampBlockInfoArgs currentBlockInfo = TextStampBlockInfo[block];
                    foreach (CDtTextStampTextBoxInfo textBoxInfo in TextStampInfo.BlockInfoList[block].TextBoxInfo)
                    {
                        Size textSize = textBoxInfo.TextRect.Size;

                        // テキスト配置中央Yから、文字が配置される上部を算出
                        double upLeftY = (TextStampInfo.StampSize.Height / 2) - textBoxInfo.TextRect.Y;
                        double upLeftX = getTextPointX(currentBlockInfo.Alignment, upLeftY, textSize, offsetAdjustmentSquareSize, 0);
                        upLeftX += rectDifferenceX;
                        double downRightY = upLeftY - textBoxInfo.TextRect.Height;

                        // テキスト配置中央Yから、文字が配置される下部を算出
                        double downRightX = getTextPointX(currentBlockInfo.Alignment, downRightY, textSize, offsetAdjustmentSquareSize, 0);
                        downRightX += rectDifferenceX;
                        double y = textBoxInfo.TextRect.Top;
                        Point p;
                        p = new Point();
                        // Left-side and center alignments take the larger x of the two edges, and
                        // right-side ones the smaller, so in both cases the edge with the smaller
                        // getPointOfTangencyLineAndCurve distance decides; Y stays unchanged. An
                        // alignment not listed leaves p at the origin.
                        switch (currentBlockInfo.Alignment)
                        {
                            case DtTextStampAlignment.Center:
                            case DtTextStampAlignment.Left:
                            case DtTextStampAlignment.Top:
                                p = new Point(Math.Max(upLeftX, downRightX), y);
                                break;
                            case DtTextStampAlignment.Right:
                            case DtTextStampAlignment.Bottom:
                                p = new Point(Math.Min(upLeftX, downRightX), y);
                                break;
                        }

                        textBoxInfo.TextRect = new Rect(p, textSize);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".calculateTextAlignmentPoint");
            }
        }

        /// <summary>
        /// 線の分割点計算
        /// </summary>
        protected override void calculateSeparatorPoint()
        {
            // Each separator's Y is already top-left based, so H/2 - Y turns it back into a height
            // from the center. Its getPointOfTangencyLineAndCurve distance for the border size
            // places both ends around the middle, each pulled in by half the line thickness.
            // Example: width 61, distance 20 and thickness 2 give X from 11.5 to 49.5.
            foreach (CDtTextStampSeparatorInfo separatorInfo in TextStampInfo.SeparatorInfoList)
            {
                double pointOfTangency = getPointOfTangencyLineAndCurve(TextStampInfo.StampSize.Height / 2 - separatorInfo.Start.Y, TextStampInfo.BorderRect.Size);
                double halfLineThickness = TextStampInfo.LineThicknessPx / 2;

                double middlePoint = TextStampInfo.StampSize.Width / 2;
                double newStartPointX = middlePoint - pointOfTangency + halfLineThickness;
                separatorInfo.Start = new Point(newStartPointX, separatorInfo.Start.Y);
                double newEndPointX = middlePoint + pointOfTangency - halfLineThickness;
                separatorInfo.End = new Point(newEndPointX, separatorInfo.Start.Y);
            }
        }

        /// <summary>
        /// テキスト描画Point.Xを算出する
        /// </summary>
        /// <param name="i_alignment">配置方向</param>
        /// <param name="i_y">y座標</param>
        /// <param name="i_textSize">テキストサイズ</param>
        /// <param name="i_rectSize">オフセット調整枠</param>
        /// <param name="i_paddingSize">余白</param>
        /// <returns>x座標</returns>
        private static double getTextPointX(DtTextStampAlignment i_alignment, double i_y, Size i_textSize, Size i_rectSize, double i_paddingSize)
        {
            double x = 0;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getTextPointX", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_alignment, i_y, i_textSize, i_rectSize);

                // Content is the rect minus padding on every side; the caller here passes 0, so it
                // equals the rect.
                Size contentSize = new Size()
                {
                    Width = i_rectSize.Width - (i_paddingSize * 2),
                    Height = i_rectSize.Height - (i_paddingSize * 2)
                };

                // 配置場所によってテキスト描画位置を求める
                // Calcでは外側のレイアウターから中準で取得しているが、こちらは中から求めているので、求める下さにしてから、外側のレイアウトと同じ方法で求める。
                // Y座標が中央から加工した先まで算出するオフセットより大きい場合には、コンテンツのサイズはその外枠が起点となる
                DtTextStampAlignment drawAlignment = i_alignment;
                // At or beyond half the content height from the center, no distance is looked up
                // and the line is centered. Example: content height 51 and y = 26 give centering.
                if ((contentSize.Height / 2) <= Math.Abs(i_y))
                {
                    drawAlignment = DtTextStampAlignment.Center;
                }

                switch (drawAlignment)
                {
                    // Left puts the text's left edge the distance left of the middle, Right puts
                    // its right edge the same distance right of the middle, and Center ignores y.
                    // Example: width 51, text 20 and distance 18 give Left 7.5, Center 15.5 and
                    // Right 23.5.
                    case DtTextStampAlignment.Left:
                    case DtTextStampAlignment.Top:
                        double pointOfTangency = getPointOfTangencyLineAndCurve(i_y, contentSize);
                        x = i_rectSize.Width / 2 - pointOfTangency;
                        break;
                    case DtTextStampAlignment.Center:
                        x = (i_rectSize.Width / 2) - (i_textSize.Width / 2);
                        break;
                    case DtTextStampAlignment.Right:
                    case DtTextStampAlignment.Bottom:
                        pointOfTangency = getPointOfTangencyLineAndCurve(i_y, contentSize);
                        x = ((i_rectSize.Width / 2) + (pointOfTangency - i_textSize.Width));
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".getTextPointX", "Return = {0}", x);
            }

            return x;
        }
        #endregion
    }
}
