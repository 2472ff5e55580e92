/*
 * Computes the layout of a text stamp: where each block's text box goes, the separator lines, the
 * border rectangle, the overall stamp size and the line thickness, all returned in one
 * CDtTextStampInfo. CalculationTextStampInfo validates the arguments, copies them into protected
 * properties and, for round stamps, makes the outer size and offsets equal on both axes. It then
 * runs a fixed sequence of layout steps, some overridable, that share state through TextStampInfo,
 * TextStampBlockInfo and EdgePointList. For outer-size sizing it binary-searches a font size by
 * re-running the font-size sequence until the border matches the target box. Vertical stamps are
 * laid out horizontally first and turned a quarter turn at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.Common.PaperUtility;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// テキストスタンプレイアウト計算クラス
    /// </summary>
    internal abstract partial class CDtTextStampLayouterBase : IDisposable
    {
        #region const
        /// <summary>
        /// Prefixed to the method name in every logger start and end call so log lines show which
        /// class produced them.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtTextStampLayouterBase";
        #endregion const

        #region field
        /// <summary>
        /// Backing field for CenterBlockIndex; null means either not yet computed or that no single
        /// centre block exists.
        /// </summary>
        private int? _centerBlockIndex;
        /// <summary>
        /// Set once Dispose(true) has run, so a second call does nothing.
        /// </summary>
        private bool m_disposed;
        #endregion field

        #region property
        /// <summary>
        /// スタンプタイプ
        /// </summary>
        protected StampBoxTypes StampBoxType { get; private set; }

        /// <summary>
        /// 方向
        /// </summary>
        protected DtTextStampDirection Direction { get; private set; }

        /// <summary>
        /// テキストスタンプブロック情報リスト
        /// </summary>
        protected IList<CDtTextStampBlockInfoArgs> TextStampBlockInfo { get; private set; }

        /// <summary>
        /// 外接ボックス最大位置ブロックインデックス
        /// </summary>
        protected int? CenterBlockIndex
        {
            // Lazily finds the middle valid block, but only when the number of valid blocks is
            // odd, and returns its position in the full list, invalid blocks included. For
            // example, flags [valid, invalid, valid, valid] give cnt 3 and blockCenter 1; the walk
            // skips index 1 and returns 2. With an even count nothing is cached, so the search
            // runs again on every read. A non-null value assigned through the setter is returned
            // as is.
            get
            {
                if (_centerBlockIndex == null)
                {
                    int cnt = (from p in TextStampBlockInfo where p.IsValid == true select p).Count();
                    int? blockCenter = null;
                    if (cnt % 2 > 0)
                    {
                        // Integer division picks the middle position: 5 valid blocks give 2, the
                        // third valid block counting from zero.
                        blockCenter = cnt / 2; //切り捨てなので、奇数の数は半分の不足分が四捨五入される
                    }
                    if (blockCenter.HasValue == true)
                    {
                        int i = 0;
                        for (int j = 0; j < TextStampBlockInfo.Count; j++)
                        {
                            if (TextStampBlockInfo[j].IsValid == true)
                            {
                                if (i == blockCenter.Value)
                                {
                                    _centerBlockIndex = j;
                                    break;
                                }
                                i += 1;
                            }
                        }
                    }
                }
                return _centerBlockIndex;
            }
            private set
            {
                _centerBlockIndex = value;
            }
        }

        /// <summary>
        /// 未消去時通常フォント名
        /// </summary>
        protected string DefaultFontName { get; private set; }

        /// <summary>
        /// テキストスタンプ情報
        /// </summary>
        protected CDtTextStampInfo TextStampInfo { get; private set; }

        /// <summary>
        /// サイジング
        /// </summary>
        protected DtTextStampSizings Sizing { get; private set; }

        /// <summary>
        /// 指定外接ボックスサイズ
        /// </summary>
        protected Size SpecifiedOuterSize { get; private set; }

        /// <summary>
        /// オフセット調整
        /// </summary>
        protected CDtOffsetAdjustment OffsetAdjustment { get; private set; }

        /// <summary>
        /// フォント最小サイズ
        /// </summary>
        protected double MinFontSize { get; private set; }

        /// <summary>
        /// フォント最大サイズ
        /// </summary>
        protected double MaxFontSize { get; private set; }

        /// <summary>
        /// テキストスタンプ最小外郭枠サイズ
        /// </summary>
        protected Size MinBorderSize { get; private set; }

        /// <summary>
        /// 仮想ページ
        /// </summary>
        protected CDtPDFTrialPage PDFTrialPage { get; private set; }

        /// <summary>
        /// Widthが一番大きいY軸Min/MaxのPointListプロパティ
        /// </summary>
        protected List<Point> EdgePointList { get; set; }
        #endregion property

        #region constractor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtTextStampLayouterBase()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_stampType">スタンプ枠タイプ</param>
        public CDtTextStampLayouterBase(StampBoxTypes i_stampType)
            : this()
        {
            //assign variable
            this.TextStampInfo = new CDtTextStampInfo();
            // The stamp box type is fixed for the life of the instance. TextStampInfo and
            // EdgePointList are replaced or cleared on each layout pass, while PDFTrialPage lives
            // until Dispose.
            this.StampBoxType = i_stampType;
            this.PDFTrialPage = new CDtPDFTrialPage();
            this.EdgePointList = new List<Point>();
        }
        #endregion constractor

        #region method
        /// <summary>
        /// テキストスタンプ情報計算処理
        /// </summary>
        /// <param name="i_sizing">サイジング</param>
        /// <param name="i_textStampInfoArgs">テキストスタンプ情報引数</param>
        /// <returns></returns>
        public CDtTextStampInfo CalculationTextStampInfo(DtTextStampSizings i_sizing, CDtTextStampInfoArgs i_textStampInfoArgs)
        {
            // The finally block writes the end-of-function log even when validation throws; the
            // exception still reaches the caller.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sizing,
                    i_textStampInfoArgs);

                //cheak args
                cheakCalculationParamaters(i_sizing, i_textStampInfoArgs);

                //set parameters
                this.Direction = i_textStampInfoArgs.Direction;
                // Only vertical stamps are required to supply this font by the validation, so
                // horizontal stamps may store null or empty here.
                this.DefaultFontName = i_textStampInfoArgs.VerticalDefaultFont;
                // The caller's value replaces any cached centre index; if it is null, the getter
                // computes it again from TextStampBlockInfo the next time it is read.
                this.CenterBlockIndex = i_textStampInfoArgs.CenterBlockIndex;
                this.Sizing = i_sizing;
                this.SpecifiedOuterSize = i_textStampInfoArgs.OuterSize;
                this.OffsetAdjustment = i_textStampInfoArgs.OffsetAdjustment;
                this.MinFontSize = i_textStampInfoArgs.MinFontSize;
                this.MaxFontSize = i_textStampInfoArgs.MaxFontSize;
                this.MinBorderSize = i_textStampInfoArgs.MinBorderSize;

                // Bug50799 Original Parameter
                CDtTextStampInfoArgs i_OriginalTextStampInfoArgs = i_textStampInfoArgs.Clone();
                // フォントサイズ最小の値設定
                CDtPDFFontSettings tempFontSettings = null;
                // Finds the block with the smallest font size among blocks that carry font
                // settings. Because the test is a strict greater-than, the first block wins a tie.
                // Sizes 12, none, 10, 10 select the third block's settings. Validation guarantees
                // that at least one block has settings, so the result is not null here.
                foreach (CDtTextStampBlockInfoArgs textStampBlockInfo in i_OriginalTextStampInfoArgs.BlockInfoList)
                {
                    if (textStampBlockInfo.FontSettings != null)
                    {
                        if (tempFontSettings == null || tempFontSettings.FontSize > textStampBlockInfo.FontSettings.FontSize)
                        {
                            tempFontSettings = textStampBlockInfo.FontSettings;
                        }
                    }
                }
                //Bug50799 計算用にフォントサイズを修正
                foreach (CDtTextStampBlockInfoArgs textStampBlockInfo in i_OriginalTextStampInfoArgs.BlockInfoList)
                {
                    // Every valid block without its own settings gets the smallest block's
                    // settings object, so later steps can read FontSettings.FontSize on every
                    // valid block without a null check, as the ratio loops in the outer-size
                    // search do.
                    if (textStampBlockInfo.IsValid && textStampBlockInfo.FontSettings == null)
                    {
                        textStampBlockInfo.FontSettings = tempFontSettings; //フォントの設定
                    }
                }

                //丸スタンプ、楕円スタンプ時はサイズを均一化
                if (i_textStampInfoArgs.StampBoxType == StampBoxTypes.Round)
                {
                    // Round stamps use a square outer box sized to the shorter side: 40 x 30
                    // becomes 30 x 30. The result is written to the property and to the working
                    // arguments, so both the font-size path and the outer-size path see it.
                    if (i_textStampInfoArgs.OuterSize.IsEmpty == false)
                    {
                        double borderSize = Math.Min(i_textStampInfoArgs.OuterSize.Width, i_textStampInfoArgs.OuterSize.Height);
                        this.SpecifiedOuterSize = new Size(borderSize, borderSize);
                        i_OriginalTextStampInfoArgs.OuterSize = this.SpecifiedOuterSize;
                    }

                    // Offsets are equalized the same way: (4, 2) becomes (2, 2). This happens even
                    // when no outer size is given.
                    double offsetAdjustment    = Math.Min(i_textStampInfoArgs.OffsetAdjustment.X, i_textStampInfoArgs.OffsetAdjustment.Y);
                    this.OffsetAdjustment      = new CDtOffsetAdjustment(offsetAdjustment, offsetAdjustment);
                    i_OriginalTextStampInfoArgs.OffsetAdjustment = this.OffsetAdjustment;
                }

                //initialize
                this.initialize();

                //calculation
                switch (this.Sizing)
                {
                    // Fixed-size sizing uses the same sequence as font-size sizing. They differ
                    // only inside the steps: calculateOffsetAdjustment acts only for
                    // SpecifiedFontSize, and calculateSpecifiedBorderRectAdjustment acts only for
                    // SpecifiedFixedSize.
                    case DtTextStampSizings.SpecifiedFontSize:
                    case DtTextStampSizings.SpecifiedFixedSize:
                        this.calculationTextStampInfoSpecifiedFontSize(i_OriginalTextStampInfoArgs);
                        break;
                    case DtTextStampSizings.SpecifiedOuterSize:
                        // Validation already rejects an empty outer size. A zero width or height
                        // skips the layout, and the method returns whatever TextStampInfo held
                        // before this call.
                        if (i_textStampInfoArgs.OuterSize.Width > 0 && i_textStampInfoArgs.OuterSize.Height > 0)
                        {
                            this.calculationTextStampInfoSpecifiedOuterSize(i_OriginalTextStampInfoArgs);
                        }
                        break;
                    // None is rejected by validation; any other value leaves TextStampInfo
                    // unchanged.
                    default:
                        break;
                }
            }
            finally
            {
                // Logs the result object even when an exception is propagating.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", this.TextStampInfo);
            }
            return this.TextStampInfo;
        }

        /// <summary>
        /// オブジェクト破棄処理
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern: releases managed resources through the virtual overload,
            // then removes the object from finalization.
            this.Dispose(true);

            //GC時 デストラクタを実行しない
            GC.SuppressFinalize(this);
        }
        #endregion method

        #region protected method
        /// <summary>
        /// テキストスタンプ情報初期化処理
        /// </summary>
        protected virtual void initialize()
        {
            // Only vertical layouts reset the trial page before the calculation begins.
            if (Direction == DtTextStampDirection.Vertical)
            {
                this.PDFTrialPage.Initialize();
            }
        }

        /// <summary>
        /// ブロック生成処理
        /// </summary>
        protected virtual void createBlockList()
        {
            // Adds one empty output block per input block, invalid ones included, so that index i
            // in TextStampInfo.BlockInfoList always pairs with index i in TextStampBlockInfo.
            // setOutputFontSize relies on that pairing.
            for (int i = 0; i < this.TextStampBlockInfo.Count; i++)
            {
                CDtTextStampBlockInfo blockInfo = new CDtTextStampBlockInfo();
                this.TextStampInfo.BlockInfoList.Add(blockInfo);
            }
        }

        /// <summary>
        /// 線の太さ算出処理
        /// </summary>
        protected virtual void calculateLineThickness()
        {
            //
            //テキストスタンプ最大フォントサイズを求める
            //
            double maxFontSize = 0;

            // Uses the largest font size among valid blocks that have settings; with none, 0 is
            // passed to the thickness conversion.
            foreach (var blockInfo in this.TextStampBlockInfo)
            {
                if (blockInfo.IsValid)
                {
                    var fontSettings = blockInfo.FontSettings;
                    if (fontSettings != null)
                    {
                        double fontSize = fontSettings.FontSize;
                        if (maxFontSize < fontSize)
                        {
                            maxFontSize = fontSize;
                        }
                    }
                }
            }

            //
            //線の太さ設定
            //
            this.TextStampInfo.LineThicknessPx = CDtDataConvertCommon.GetTextStampThickness(this.StampBoxType,
                                                                                            maxFontSize);
        }

        /// <summary>
        /// 縦書きスタンプ時の座標再設定処理
        /// </summary>
        protected virtual void calculateLayoutedVerticalPoint()
        {
            // Turns the horizontal layout a quarter turn. A point (x, y) in a stamp of height H
            // moves to (H − y, x), and rectangles swap width and height. For example, with H = 100
            // the rectangle (10, 20, 30, 40) becomes (40, 10, 40, 30). textSize is read before any
            // change, and StampSize is swapped last.
            if (this.Direction == DtTextStampDirection.Vertical)
            {
                //横座標から縦座標に置き換える
                Size textSize = this.TextStampInfo.StampSize;

                foreach (CDtTextStampBlockInfo blockInfo in this.TextStampInfo.BlockInfoList)
                {
                    foreach (var textBoxInfo in blockInfo.TextBoxInfo)
                    {
                        Rect textRect = textBoxInfo.TextRect;
                        double x = textSize.Height - (textRect.Y + textRect.Height);
                        double y = textRect.X;
                        double width = textRect.Size.Height;
                        double height = textRect.Size.Width;
                        textBoxInfo.TextRect = new Rect(x, y, width, height);
                    }
                }

                // Separator endpoints follow the same point mapping, so a horizontal line becomes
                // a vertical one.
                foreach (CDtTextStampSeparatorInfo separatorInfo in this.TextStampInfo.SeparatorInfoList)
                {
                    double startX = textSize.Height - separatorInfo.Start.Y;
                    double startY = separatorInfo.Start.X;
                    double endX   = textSize.Height - separatorInfo.End.Y;
                    double endY   = separatorInfo.End.X;

                    separatorInfo.Start = new Point(startX, startY);
                    separatorInfo.End   = new Point(endX,   endY);
                }

                // The border uses the rectangle mapping. The stamp size is swapped only after
                // every element has been mapped against the old height.
                Rect borderRect = this.TextStampInfo.BorderRect;
                {
                    double x      = textSize.Height - (borderRect.Y + borderRect.Height);
                    double y      = borderRect.X;
                    double width  = borderRect.Size.Height;
                    double height = borderRect.Size.Width;
                    this.TextStampInfo.BorderRect = new Rect(x, y, width, height);
                    this.TextStampInfo.StampSize = new Size(textSize.Height, textSize.Width);
                }
            }
        }

        /// <summary>
        /// オフセット調整処理
        /// </summary>
        protected virtual void calculateOffsetAdjustment()
        {
            // Applies the offset only when it is non-zero and the sizing is SpecifiedFontSize. The
            // outer-size search sets it to zero for its trial runs and then handles it separately.
            // The offset is converted from points to device pixels and added on both sides: a 100
            // x 40 border with a 5 x 2 offset becomes 110 x 44 before the minimum-size clamp.
            if (this.OffsetAdjustment.X != 0 || this.OffsetAdjustment.Y != 0)
            {
                if (this.Sizing == DtTextStampSizings.SpecifiedFontSize)
                {
                    Size borderSize = new Size();

                    double offsetX = CDtDataConvertCommon.ConvertPointToDevPixel(this.OffsetAdjustment.X);
                    double offsetY = CDtDataConvertCommon.ConvertPointToDevPixel(this.OffsetAdjustment.Y);

                    double borderWidth  = 0;
                    double borderHeight = 0;

                    if (this.Direction == DtTextStampDirection.Horizontal)
                    {
                        borderWidth  = (this.TextStampInfo.BorderRect.Size.Width  + (offsetX * 2));
                        borderHeight = (this.TextStampInfo.BorderRect.Size.Height + (offsetY * 2));
                    }
                    else
                    {
                        // The layout is still horizontal at this point, so for vertical stamps the
                        // X offset grows the height and the Y offset grows the width.
                        borderWidth  = (this.TextStampInfo.BorderRect.Size.Width  + (offsetY * 2));
                        borderHeight = (this.TextStampInfo.BorderRect.Size.Height + (offsetX * 2));
                    }

                    borderSize = this.roundMinBorderSize(borderWidth, borderHeight);
                    this.changeBorderRectSize(borderSize);
                }
            }
        }

        /// <summary>
        /// サイジングによる外郭枠調整処理
        /// </summary>
        protected virtual void calculateSpecifiedBorderRectAdjustment()
        {
            // For fixed sizing the border is replaced by the requested outer size converted to
            // device pixels. Width and height are swapped for vertical stamps, because the layout
            // is rotated later, and each axis is raised to MinBorderSize if needed.
            if (this.Sizing == DtTextStampSizings.SpecifiedFixedSize)
            {
                Size borderSize = new Size();

                double fixedSizeWidth  = CDtDataConvertCommon.ConvertPointToDevPixel(this.SpecifiedOuterSize.Width);
                double fixedSizeHeight = CDtDataConvertCommon.ConvertPointToDevPixel(this.SpecifiedOuterSize.Height);

                double borderWidth     = 0;
                double borderHeight    = 0;

                if (Direction == DtTextStampDirection.Horizontal)
                {
                    borderWidth  = fixedSizeWidth;
                    borderHeight = fixedSizeHeight;
                }
                else
                {
                    borderWidth  = fixedSizeHeight;
                    borderHeight = fixedSizeWidth;
                }

                borderSize = this.roundMinBorderSize(borderWidth, borderHeight);
                this.changeBorderRectSize(borderSize);
            }
        }

        /// <summary>
        /// スタンプサイズ再計算処理
        /// </summary>
        protected void calculationInclusionStampSize()
        {
            //TextStampInfo.StampSize調整
            Size stampSize                = this.TextStampInfo.StampSize;

            // Starts from the stamp rectangle at the origin and grows it to cover the border and
            // every text box, so anything that sticks out shows up beyond 0 or beyond the stamp
            // size.
            Rect unionRect                = new Rect(stampSize);

            Rect borderRect               = this.TextStampInfo.BorderRect;
            if (borderRect.IsEmpty == false)
            {
                unionRect.Union(this.TextStampInfo.BorderRect);
            }

            foreach (CDtTextStampBlockInfo blockInfo in this.TextStampInfo.BlockInfoList)
            {
                foreach (CDtTextStampTextBoxInfo textBoxInfo in blockInfo.TextBoxInfo)
                {
                    unionRect.Union(textBoxInfo.TextRect);
                }
            }

            // Each axis takes the larger overhang of its two sides, and the stamp grows by twice
            // that amount so the content can move by it and stay centred. With width 100 and a
            // union from −4 to 106, the offset is 6: the width becomes 112 and the content spans 2
            // to 112.
            Size offset             = Size.Empty;
            double offsetLeftWidth  = unionRect.Left < 0 ? Math.Abs(unionRect.Left) : 0;
            double offsetRightWidth = unionRect.Right > stampSize.Width ? (unionRect.Right - stampSize.Width) : 0;
            double offsetTopWidth   = unionRect.Top  < 0 ? Math.Abs(unionRect.Top) : 0;
            double offsetBottomWidth = unionRect.Bottom > stampSize.Height ? (unionRect.Bottom - stampSize.Height) : 0;
            offset = new Size(Math.Max(offsetLeftWidth, offsetRightWidth),
                              Math.Max(offsetTopWidth,  offsetBottomWidth));

            //TextStampInfoを再計算座標でTextStampInfoを作る
            TextStampInfo.StampSize = new Size(TextStampInfo.StampSize.Width + (offset.Width * 2), TextStampInfo.StampSize.Height + (offset.Height * 2));

            //外枠情報の調整
            borderRect              = this.TextStampInfo.BorderRect;
            // An empty border is left as it is; only a real border is shifted.
            if (borderRect.IsEmpty == false)
            {
                Rect newBorderRect  = this.TextStampInfo.BorderRect;
                newBorderRect.Offset(offset.Width, offset.Height);
                TextStampInfo.BorderRect = newBorderRect;
            }

            //区切り線の調整
            foreach (var separatorInfo in TextStampInfo.SeparatorInfoList)
            {
                // Point and Rect are value types, so each is copied, offset and written back;
                // offsetting the copy alone would not change the stored element.
                Point startPoint = separatorInfo.Start;
                startPoint.Offset(offset.Width, offset.Height);
                separatorInfo.Start = startPoint;

                Point endPoint = separatorInfo.End;
                endPoint.Offset(offset.Width, offset.Height);
                separatorInfo.End = endPoint;
            }

            //テキストボックスの調整
            foreach (CDtTextStampBlockInfo blockInfo in TextStampInfo.BlockInfoList)
            {
                foreach (var textBoxInfo in blockInfo.TextBoxInfo)
                {
                    Rect rect = textBoxInfo.TextRect;
                    rect.Offset(offset.Width, offset.Height);
                    textBoxInfo.TextRect = rect;
                }
            }
        }

        /// <summary>
        /// 直線の接線の長さを求める
        /// </summary>
        /// <param name="i_y">接線位置</param>
        /// <param name="i_rectSize">スタンプサイズ</param>
        /// <returns>接線との長さ</returns>
        protected static double getPointOfTangencyLineAndCurve(double i_y, Size i_rectSize)
        {
            // Gives the half-width of an ellipse filling i_rectSize at vertical distance i_y from
            // its centre, using x = a·√(1 − y²/b²). For 100 x 60 and i_y = 15: a = 50 and b = 30,
            // 1 − 0.25 = 0.75, times 2500 is 1875, and the root is about 43.3. When |i_y| is
            // greater than b the root is NaN, which changeBorderRectSize uses to drop a separator.
            double ret = 0;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_y,
                    i_rectSize);

                double a = i_rectSize.Width / 2;
                double b = i_rectSize.Height / 2;
                double y = 0;
                y = Math.Pow(i_y, 2) / Math.Pow(b, 2);
                y = 1 - y;
                y = y * Math.Pow(a, 2);
                y = Math.Pow(y, 0.5);
                ret = y;
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 矩形の横や縦と対角線直線の長さを求める
        /// </summary>
        /// <param name="i_width">矩形の横</param>
        /// <param name="i_height">矩形の縦</param>
        /// <returns>横や縦と対角線直線の長さ</returns>
        protected static double getObliqueLineLength(double i_width, double i_height)
        {
            // Length of the hypotenuse, used here as the distance of a point from the origin at
            // the ellipse centre.
            return Math.Sqrt(Math.Pow(i_width, 2) + Math.Pow(i_height, 2));
        }

        /// <summary>
        /// 楕円矩形上の接線の座標サイズを求める
        /// </summary>
        /// <returns>楕円矩形上の接線の座標サイズ</returns>
        protected Size getOvalRectSize()
        {
            Size size = new Size();
            // Edge points are taken relative to the stamp centre. The list is sorted by descending
            // Y before the extremes are collected.
            var edgePointList = new List<Point>(EdgePointList.OrderByDescending(p => p.Y).ToList());

            // For font and fixed sizing the ellipse ratio comes from the edge points. The width is
            // twice the largest X, and the height runs from the largest Y down to the most
            // negative Y. The minimum starts at 0, so it only drops when a point lies below the
            // centre; otherwise the height is mirrored to twice the largest Y. Points (30, 10) and
            // (20, −15) give 60 / 25 = 2.4. With no edge points the size stays 0 x 0.
            if (this.Sizing == DtTextStampSizings.SpecifiedFontSize || this.Sizing == DtTextStampSizings.SpecifiedFixedSize)
            {
                double maxEdgePointXLength = 0;
                double maxEdgePointYLength = 0;
                double minEdgePointYLength = 0;

                foreach (var pointInfo in edgePointList)
                {
                    maxEdgePointXLength = Math.Max(pointInfo.X, maxEdgePointXLength);
                    maxEdgePointYLength = Math.Max(pointInfo.Y, maxEdgePointYLength);
                    minEdgePointYLength = Math.Min(pointInfo.Y, minEdgePointYLength);
                }

                if (minEdgePointYLength == 0)
                {
                    minEdgePointYLength = -maxEdgePointYLength;
                }
                double x      = maxEdgePointXLength * 2;
                double y      = maxEdgePointYLength - minEdgePointYLength;
                double raito = x / y;

                size = getOvalSize(raito);
            }
            else if (this.Sizing == DtTextStampSizings.SpecifiedOuterSize)
            {
                // For outer sizing the ratio is the requested box's width over height, inverted
                // for vertical stamps because their layout is built horizontally.
                double raito = 0;
                if (Direction == DtTextStampDirection.Horizontal)
                {
                    raito = this.SpecifiedOuterSize.Width / this.SpecifiedOuterSize.Height;
                }
                else
                {
                    raito = this.SpecifiedOuterSize.Height / this.SpecifiedOuterSize.Width;
                }

                size = getOvalSize(raito);
            }
            return size;
        }

        /// <summary>
        /// 楕円の比率上の内側外側の判定
        /// </summary>
        /// <param name="i_ovalHalfWidth ">楕円の横幅の半分</param>
        /// <param name="i_ovalHalfHeight">楕円の縦幅の半分</param>
        /// <param name="i_pointX">点X座標</param>
        /// <param name="i_pointY">点Y座標</param>
        /// <returns>楕円の比率上の内側外側判定</returns>
        private static bool isOutsideOvalPoint(double i_ovalHalfWidth, double i_ovalHalfHeight, double i_pointX, double i_pointY)
        {
            // Stretches the shorter axis by the axis ratio so the ellipse becomes a circle whose
            // radius is the longer half-axis, then compares the stretched point's distance with
            // that radius. With half-axes 50 x 25, the point (30, 20) becomes (30, 40) at distance
            // 50, which is not outside. A point on the curve counts as inside.
            bool isOutSide = false;
            if (i_ovalHalfWidth >= i_ovalHalfHeight)
            {
                double ratio     = i_ovalHalfWidth / i_ovalHalfHeight;
                double ovalPointX = (i_pointX);
                double ovalPointY = (i_pointY * ratio);
                isOutSide = (i_ovalHalfWidth < getObliqueLineLength(ovalPointX, ovalPointY));
            }
            else
            {
                double ratio     = i_ovalHalfHeight / i_ovalHalfWidth;
                double ovalPointX = (i_pointX * ratio);
                double ovalPointY = (i_pointY);
                isOutSide = (i_ovalHalfHeight < getObliqueLineLength(ovalPointX, ovalPointY));
            }
            return isOutSide;
        }

        /// <summary>
        /// 楕円スタンプの縦横のサイズを求める
        /// </summary>
        /// <param name="i_raito">縦横の比率</param>
        /// <returns>楕円スタンプのサイズ</returns>
        private Size getOvalSize(double i_raito)
        {
            // Walks the edge points from the highest Y down. The first point always sets the
            // ellipse; after that, only points outside the current ellipse enlarge it. Ellipses
            // with the same ratio are nested, so each enlargement also covers every earlier point.
            // With no edge points both half-axes stay 0.
            Size size = new Size();

            double ovalHalfWidth  = 0.0;
            double ovalHalfHeight = 0.0;

            bool loop = true;
            //楕円の比率にあった楕円を描ける値を求める
            foreach (var pointInfo in new List<Point>(EdgePointList.OrderByDescending(p => p.Y).ToList()))
            {
                if (ovalHalfWidth > 0 && ovalHalfHeight > 0)
                {
                    loop = isOutsideOvalPoint(ovalHalfWidth,
                                              ovalHalfHeight,
                                              pointInfo.X,
                                              pointInfo.Y);
                }

                if (loop == true)
                {
                    // Each point is pushed outward by half the stroke width on both axes so the
                    // drawn outline does not cut through the text.
                    double lineThicknessPx = TextStampInfo.LineThicknessPx / 2; //線の太さ,片方",
                    double x = pointInfo.X + lineThicknessPx;
                    double y = pointInfo.Y + lineThicknessPx;

                    // Ellipse with ratio r through (x, y): half-width = √((y·r)² + x²),
                    // half-height = half-width / r. With r = 2 and the point (30, 10): √(400 +
                    // 900) ≈ 36.06 and 18.03. The check 900/1300 + 100/325 = 1 confirms the point
                    // is on the curve.
                    var halfMaxWidth  = Math.Sqrt(Math.Pow(y * i_raito, 2) +
                                                  Math.Pow(x,  2));

                    double halfMinWidth = halfMaxWidth / i_raito;
                    ovalHalfWidth = halfMaxWidth;
                    ovalHalfHeight = halfMinWidth;
                }
            }

            size.Width  = ovalHalfWidth * 2;
            size.Height = ovalHalfHeight * 2;
            return size;
        }

        /// <summary>
        /// 最小サイズ補正
        /// </summary>
        /// <param name="borderWidth">出力幅</param>
        /// <param name="borderHeight">出力高</param>
        /// <returns>出力サイズ</returns>
        private Size roundMinBorderSize(double borderWidth,
                                        double borderHeight)
        {
            // Each axis is clamped on its own against the minimum border size, converted from
            // points to device pixels, so a size can be raised on one axis and left alone on the
            // other.
            double minBorderWidth  = CDtDataConvertCommon.ConvertPointToDevPixel(this.MinBorderSize.Width);
            double minBorderHeight = CDtDataConvertCommon.ConvertPointToDevPixel(this.MinBorderSize.Height);
            return new Size(Math.Max(minBorderWidth, borderWidth), Math.Max(minBorderHeight, borderHeight));
        }
        #endregion protected method

        #region static method
        #endregion static method

        #region private method
        /// <summary>
        /// 引数チェック
        /// </summary>
        /// <param name="i_sizing">サイジング</param>
        /// <param name="i_textStampInfoArgs">テキストスタンプ情報引数</param>
        private static void cheakCalculationParamaters(DtTextStampSizings i_sizing, CDtTextStampInfoArgs i_textStampInfoArgs)
        {
            //cheak args
            if (i_textStampInfoArgs == null)
            {
                string message = "i_textStampInfoArgsにnullを指定できません.";
                throw new ArgumentNullException("i_textStampInfoArgs", message);
            }

            // The checks run in a fixed order and stop at the first failure. Every failure other
            // than an unsupported sizing value reports the argument name i_textStampInfoArgs.
            if (i_sizing == DtTextStampSizings.None)
            {
                throw new ArgumentException("i_sizingにNoneは指定できません.", "i_sizing");
            }

            // Only vertical stamps need a default font; a null font and an empty font raise
            // different exception types.
            if (i_textStampInfoArgs.Direction == DtTextStampDirection.Vertical)
            {
                if (i_textStampInfoArgs.VerticalDefaultFont == null)
                {
                    string message = "縦書きの場合は、i_textStampInfoArgs.VerticalDefaultFontにnullを指定できません.";
                    throw new ArgumentNullException("i_textStampInfoArgs", message);
                }
                else if (string.IsNullOrEmpty(i_textStampInfoArgs.VerticalDefaultFont))
                {
                    throw new ArgumentException("縦書きの場合は、i_textStampInfoArgs.VerticalDefaultFontにEmptyを指定できません.", "i_textStampInfoArgs");
                }
            }

            if (i_textStampInfoArgs.BlockInfoList == null)
            {
                string message = "i_textStampInfoArgs.BlockInfoListにnullを指定できません.";
                throw new ArgumentNullException("i_textStampInfoArgs", message);
            }
            else if (i_textStampInfoArgs.BlockInfoList.Count == 0)
            {
                throw new ArgumentException("i_textStampInfoArgs.BlockInfoListの要素数は最低1つは必要です.", "i_textStampInfoArgs");
            }

            CDtPDFFontSettings fontSettings = null;
            // Every element must be non-null, and at least one element must carry font settings.
            // The first non-null settings found are kept only to prove that one exists.
            for (int i = 0; i < i_textStampInfoArgs.BlockInfoList.Count; i++)
            {
                CDtTextStampBlockInfoArgs blockInfo = i_textStampInfoArgs.BlockInfoList[i];
                if (blockInfo == null)
                {
                    string message = "i_textStampInfoArgs.BlockInfoListの要素がnullです.";
                    throw new ArgumentNullException("i_textStampInfoArgs", message);
                }

                if (fontSettings == null)
                {
                    fontSettings = blockInfo.FontSettings;
                }
            }

            if (fontSettings == null)
            {
                string message = "i_textStampInfoArgs.FontSettingsの要素がすべてnullです.";
                throw new ArgumentNullException("i_textStampInfoArgs", message);
            }

            // Both font limits must be at least 0.1 pt, and the minimum may not exceed the
            // maximum. The outer-size search uses them as its bounds.
            if (i_textStampInfoArgs.MinFontSize < 0.1)
            {
                string message = "i_textStampInfoArgs.MinFontSizeは、0.1pt以上を指定して下さい.";
                throw new ArgumentOutOfRangeException("i_textStampInfoArgs", message);
            }

            if (i_textStampInfoArgs.MaxFontSize < 0.1)
            {
                string message = "i_textStampInfoArgs.MaxFontSize、0.1pt以上を指定して下さい.";
                throw new ArgumentOutOfRangeException("i_textStampInfoArgs", message);
            }

            if (i_textStampInfoArgs.MinFontSize > i_textStampInfoArgs.MaxFontSize)
            {
                string message = "i_textStampInfoArgs.MaxFontSizeをi_textStampInfoArgs.MinFontSizeより小さいサイズを指定することはできません.";
                throw new ArgumentOutOfRangeException("i_textStampInfoArgs", message);
            }

            // Outer and fixed sizing require an outer size, while font sizing requires it to be
            // empty, so that sizing never carries a box it would ignore.
            if (i_sizing == DtTextStampSizings.SpecifiedOuterSize)
            {
                if (i_textStampInfoArgs.OuterSize == Size.Empty)
                {
                    throw new ArgumentException("外郭サイズ指定の場合、i_textStampInfoArgs.OuterSizeを指定して下さい.", "i_textStampInfoArgs");
                }
            }

            if (i_sizing == DtTextStampSizings.SpecifiedFontSize && i_textStampInfoArgs.OuterSize != Size.Empty)
            {
                throw new ArgumentException("フォントサイズ指定の場合、i_textStampInfoArgs.OuterSizeにEmptyを指定して下さい.", "i_textStampInfoArgs");
            }

            if (i_sizing == DtTextStampSizings.SpecifiedFixedSize)
            {
                if (i_textStampInfoArgs.OuterSize == Size.Empty)
                {
                    throw new ArgumentException("フォントサイズ指定の場合、i_textStampInfoArgs.OuterSizeを指定して下さい.", "i_textStampInfoArgs");
                }
            }

            // Later steps read OffsetAdjustment.X and .Y without a null check.
            if (i_textStampInfoArgs.OffsetAdjustment == null)
            {
                string message = "i_textStampInfoArgs.OffsetAdjustmentがnullです.";
                throw new ArgumentNullException("i_textStampInfoArgs", message);
            }
        }

        /// <summary>
        /// サイジングによるテキストスタンプ情報算出処理
        /// </summary>
        /// <param name="i_textStampInfoArgs">テキストスタンプ情報引数</param>
        private void calculationTextStampInfoSpecifiedFontSize(CDtTextStampInfoArgs i_textStampInfoArgs)
        {
            //フォント指定サイジング時の外郭サイズ作成
            this.calculationBaseStampInfoSpecifiedFontSize(i_textStampInfoArgs);
            // Rotation must come last, because alignment and the inclusion pass both work in
            // horizontal coordinates.
            this.calculateTextAlignmentPoint();
            this.calculationInclusionStampSize();
            this.calculateLayoutedVerticalPoint();
        }

        /// <summary>
        /// ブロック情報フォントを出力する
        /// </summary>
        /// <param name="i_blockInfoList">枠情報ブロックリスト</param>
        private void setOutputFontSize(IList<CDtTextStampBlockInfoArgs> i_blockInfoList)
        {
            // Copies each valid block's font size to the output block at the same index; invalid
            // blocks keep their defaults.
            for (int index = 0; index < i_blockInfoList.Count; ++index)
            {
                var blockInfoArgs = i_blockInfoList[index];
                if (blockInfoArgs.IsValid == true)
                {
                    this.TextStampInfo.BlockInfoList[index].OutputFontSize = blockInfoArgs.FontSettings.FontSize;
                }
            }
        }

        /// <summary>
        /// フォントサイズ指定時の外郭サイズ作成処理
        /// </summary>
        /// <param name="i_textStampInfoArgs">テキストスタンプ情報引数</param>
        private void calculationBaseStampInfoSpecifiedFontSize(CDtTextStampInfoArgs i_textStampInfoArgs)
        {
            // Rebuilds the layout from scratch each time it is called, which is what lets the
            // outer-size search run it repeatedly. Line thickness is set before the text and
            // border steps that read it. calculateRectSize must produce a border before the two
            // adjustment steps call changeBorderRectSize.
            this.EdgePointList.Clear();
            this.TextStampInfo = new CDtTextStampInfo();
            this.TextStampBlockInfo = i_textStampInfoArgs.BlockInfoList;
            this.createBlockList();
            this.calculateLineThickness();
            this.calculateTextSize();
            this.calculateLayoutedTextCenterPoint();
            this.calculateRectSize();
            this.calculateSeparatorPoint();
            this.calculateOffsetAdjustment();
            this.calculateSpecifiedBorderRectAdjustment();

            this.setOutputFontSize(i_textStampInfoArgs.BlockInfoList);
        }

        /// <summary>
        /// 枠情報外郭矩形作成処理
        /// </summary>
        /// <param name="i_sizing">サイジング</param>
        /// <param name="i_textStampInfoArgs">テキストスタンプ情報引数</param>
        private void calculationBaseStampInfoSpecifiedFontSize(DtTextStampSizings i_sizing, CDtTextStampInfoArgs i_textStampInfoArgs)
        {
            // Switches Sizing for one pass so the adjustment steps behave as that sizing does. The
            // finally block restores the caller's value even if the pass throws.
            DtTextStampSizings org_sizing = this.Sizing;
            try
            {
                this.Sizing = i_sizing;
                this.calculationBaseStampInfoSpecifiedFontSize(i_textStampInfoArgs);
            }
            finally
            {
                this.Sizing = org_sizing;
            }
        }

        /// <summary>
        /// 外接ボックスサイジングによるテキストスタンプ情報算出処理
        /// </summary>
        /// <param name="i_textStampInfoArgs">テキストスタンプ情報引数</param>
        private void calculationTextStampInfoSpecifiedOuterSize(CDtTextStampInfoArgs i_textStampInfoArgs)
        {
            // Searches for the font size whose border fills the requested outer box, keeping the
            // size ratios between blocks.
            double maxWidth  = 0;
            double maxHeight = 0;

            //外接ボックスの調整
            if (this.Direction == DtTextStampDirection.Horizontal)
            {
                // The box is converted from points to device pixels; vertical stamps swap axes
                // because the layout is rotated only at the end.
                maxWidth  = CDtDataConvertCommon.ConvertPointToDevPixel(i_textStampInfoArgs.OuterSize.Width);
                maxHeight = CDtDataConvertCommon.ConvertPointToDevPixel(i_textStampInfoArgs.OuterSize.Height);
            }
            else
            {
                maxWidth  = CDtDataConvertCommon.ConvertPointToDevPixel(i_textStampInfoArgs.OuterSize.Height);
                maxHeight = CDtDataConvertCommon.ConvertPointToDevPixel(i_textStampInfoArgs.OuterSize.Width);
            }

            //最小サイズの補正
            Size roundSize = this.roundMinBorderSize(maxWidth, maxHeight);
            maxWidth       = roundSize.Width;
            maxHeight      = roundSize.Height;

            //offsetを調整
            Size maxBorderSize = Size.Empty;
            // The target border is the box minus the offset on both sides, but never less than 1
            // pixel. A 200 x 80 box with a 10 x 5 offset gives 180 x 70. Trial layouts run with a
            // zero offset so they can be compared against this.
            double adjLeft       = 0.0;
            double adjRight      = 0.0;
            double adjTop        = 0.0;
            double adjBottom     = 0.0;

            if (this.Direction == DtTextStampDirection.Horizontal)
            {
                adjLeft  = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.X);
                adjRight = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.X);
                adjTop   = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.Y);
                adjBottom = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.Y);
            }
            else
            {
                adjLeft  = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.Y);
                adjRight = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.Y);
                adjTop   = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.X);
                adjBottom = CDtDataConvertCommon.ConvertPointToDevPixel(OffsetAdjustment.X);
            }

            maxBorderSize = new Size(Math.Max(1, maxWidth  - (adjLeft + adjRight)),
                                     Math.Max(1, maxHeight - (adjTop  + adjBottom)));

            //フォント未入力の場合もあるので最大、最小の文字サイズがあったIndexをサーチ
            int maxFontIndex = -1;
            int minFontIndex = -1;
            // The sentinels start at the extremes of double so the first valid block replaces
            // them. Only valid blocks are counted, and both indexes point into the full block
            // list.
            double maxFontSize = double.MinValue;//ブロック文字の最小サイズ
            double minFontSize = double.MaxValue;//ブロック文字の最大サイズ
            for (int index = 0; index < i_textStampInfoArgs.BlockInfoList.Count; ++index)
            {
                var blockInfo = i_textStampInfoArgs.BlockInfoList[index];
                if (blockInfo.IsValid == true)
                {
                    if (maxFontSize < blockInfo.FontSettings.FontSize)
                    {
                        maxFontSize = blockInfo.FontSettings.FontSize;
                        maxFontIndex = index;
                    }

                    if (minFontSize > blockInfo.FontSettings.FontSize)
                    {
                        minFontSize = blockInfo.FontSettings.FontSize;
                        minFontIndex = index;
                    }
                }
            }

            // With no valid block there is nothing to size.
            if (maxFontIndex < 0 || minFontIndex < 0)
            {
                return;
            }

            // Ratios of each valid block to the largest and to the smallest block. Sizes 12 and 6
            // give largest ratios 1 and 0.5, and smallest ratios 2 and 1. Invalid blocks keep 0,
            // so they never get a size.
            List<double> maxSizeRatio = new List<double>(i_textStampInfoArgs.BlockInfoList.Count);    //最大サイズの比率
            List<double> minSizeRatio = new List<double>(i_textStampInfoArgs.BlockInfoList.Count);    //最小サイズの比率
            double maxFontBlockSize = i_textStampInfoArgs.BlockInfoList[maxFontIndex].FontSettings.FontSize;        //ブロック文字の最大サイズ
            double minFontBlockSize = i_textStampInfoArgs.BlockInfoList[minFontIndex].FontSettings.FontSize;        //ブロック文字の最小サイズ
            for (int index = 0; index < i_textStampInfoArgs.BlockInfoList.Count; ++index)
            {
                maxSizeRatio.Add(0);
                minSizeRatio.Add(0);

                var blockInfo = i_textStampInfoArgs.BlockInfoList[index];
                if (blockInfo.IsValid == true)
                {
                    double blockSize = blockInfo.FontSettings.FontSize;
                    maxSizeRatio[index] = blockSize / maxFontBlockSize;
                    minSizeRatio[index] = blockSize / minFontBlockSize;
                }
            }

            // The bounds apply to the largest block's size. min starts at MaxFontSize as the upper
            // bound. max is the lower bound: MinFontSize scaled so the smallest block sits exactly
            // at MinFontSize. With MinFontSize 6 and sizes 12 and 6, max = 2 × 6 = 12.
            double min = this.MaxFontSize;
            double max = 0;

            //Step4.フォントサイズ計算
            max = roundDownFontSize(minSizeRatio[maxFontIndex] * i_textStampInfoArgs.MinFontSize, 1);//フォント最小サイズを指定。但し最小フォントで出力しない場合。

            CDtTextStampInfoArgs finalInfoArgsClone = new CDtTextStampInfoArgs();
            do
            {
                double originalSize = 0;
                // Tries the midpoint, truncated to one decimal: bounds 72 and 12 give 42.0.
                originalSize = min - ((min - max) / 2);
                originalSize = roundDownFontSize(originalSize, 1);

                //修正したフォントサイズをブロックにも適用させる
                finalInfoArgsClone = new CDtTextStampInfoArgs();
                for (int index = 0; index < i_textStampInfoArgs.BlockInfoList.Count; ++index)
                {
                    // Each try builds new working arguments from clones. Every valid block gets
                    // its largest-block ratio times the tried size, truncated to one decimal.
                    var blockInfoArgs = i_textStampInfoArgs.BlockInfoList[index].Clone();
                    if (blockInfoArgs.IsValid == true)
                    {
                        double blockSize = 0;
                        blockSize = (maxSizeRatio[index] * originalSize);
                        blockSize = roundDownFontSize(blockSize, 1);
                        blockInfoArgs.FontSettings.FontSize = blockSize;
                    }

                    finalInfoArgsClone.BlockInfoList.Add(blockInfoArgs);
                }

                // フォントサイズチェック。
                var org_offset = this.OffsetAdjustment;
                try
                {
                    // Runs the layout as font-size sizing with a zero offset, so the bare border
                    // can be compared with the offset-reduced target. The finally block puts the
                    // offset back.
                    this.OffsetAdjustment = new CDtOffsetAdjustment(0, 0);
                    this.calculationBaseStampInfoSpecifiedFontSize(DtTextStampSizings.SpecifiedFontSize, finalInfoArgsClone);
                }
                finally
                {
                    this.OffsetAdjustment = org_offset;
                }

                int compareResult = compareBorderRect(maxBorderSize);

                // An exact match on both axes ends the search at once.
                if (compareResult == 0)
                {
                    break;
                }
                else if (compareResult > 0)
                {
                    //外郭矩形が外接矩形を下回ったら調整
                    min = Math.Round(originalSize - 0.1, 1, MidpointRounding.AwayFromZero);
                    // The border spills over, so the upper bound drops to 0.1 below the tried
                    // size; 42.0 gives 41.9. The search stops once the bound falls below
                    // MinFontSize.
                    if (min > i_textStampInfoArgs.MaxFontSize)
                    {
                        break;
                    }

                    if (min >= i_textStampInfoArgs.MinFontSize)
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                else if (compareResult < 0)
                {
                    //外接矩形が外郭矩形を下回ったら調整
                    max = Math.Round(originalSize + 0.1, 1, MidpointRounding.AwayFromZero);

                    // The border fits inside, so the lower bound rises to 0.1 above the tried
                    // size, and the search stops if that leaves the allowed range. Otherwise the
                    // loop ends once the bounds cross.
                    if (max > i_textStampInfoArgs.MaxFontSize || max < i_textStampInfoArgs.MinFontSize)
                    {
                        break;
                    }
                }
            }
            while ((min - max) >= 0);

            // The final pass uses the sizes from the last try and runs as fixed sizing, so
            // calculateSpecifiedBorderRectAdjustment sets the border to the requested outer size.
            // It then finishes with the same steps as the font-size path.
            this.calculationBaseStampInfoSpecifiedFontSize(DtTextStampSizings.SpecifiedFixedSize, finalInfoArgsClone);
            this.calculateTextAlignmentPoint();
            this.calculationInclusionStampSize();
            this.calculateLayoutedVerticalPoint();
        }

        /// <summary>
        /// 比較用外接ボックスサイズとの大小比較処理
        /// </summary>
        /// <param name="i_borderSize">外接ボックスと函数と調整対象の外郭ボックス</param>
        /// <returns>比較結果</returns>
        private int compareBorderRect(Size i_borderSize)
        {
            // Returns 0 for an exact match. It returns −1 only when the target is strictly larger
            // on both axes. Any other case, including one axis equal and the other too small,
            // returns 1. Target 180 x 70 against a border of 170 x 70 gives differences of 10 and
            // 0, so the result is 1.
            int compareResult = 0;

            Size compareTargetSize = this.TextStampInfo.BorderRect.Size;
            double widthValue    = i_borderSize.Width  - compareTargetSize.Width;
            double heightValue   = i_borderSize.Height - compareTargetSize.Height;

            if (widthValue == 0 && heightValue == 0)
            {
                compareResult = 0;
            }
            else if (widthValue > 0 && heightValue > 0)
            {
                compareResult = -1; //水滴が外接の中に入っている状態。
            }
            else
            {
                compareResult = 1; //水滴が外接をはみ出ている状態。
            }

            return compareResult;
        }

        /// <summary>
        /// エッジ座標を包含するサイズの算出
        /// </summary>
        /// <returns>エッジ座標サイズ</returns>
        protected Size calculateEdgePointSize()
        {
            // Measures the area the edge points need. The width is twice the largest X, since the
            // points are mirrored about the vertical centre, and the height is the Y span. When
            // all Y values lie on one side of zero the height becomes twice the largest |Y|, so
            // the centre stays on the origin: Y values 5 and 20 give 40, not 15. With no points
            // the result is Size.Empty.
            Size ret = Size.Empty;
            var edgePointList = new List<Point>(EdgePointList.OrderByDescending(p => p.Y).ToList());

            if (edgePointList.Count > 0)
            {
                double edgePointXMax = edgePointList[0].X;
                double edgePointYMax = edgePointList[0].Y;
                double edgePointYMin = edgePointList[0].Y;

                foreach (var pointInfo in edgePointList)
                {
                    edgePointXMax = Math.Max(pointInfo.X, edgePointXMax);
                    edgePointYMax = Math.Max(pointInfo.Y, edgePointYMax);
                    edgePointYMin = Math.Min(pointInfo.Y, edgePointYMin);
                }

                ret = new Size(edgePointXMax * 2,
                               edgePointYMax - edgePointYMin);

                if(edgePointYMax * edgePointYMin >= 0)
                {
                    ret.Height = Math.Max(Math.Abs(edgePointYMax), Math.Abs(edgePointYMin)) * 2;
                }
            }
            return ret;
        }

        /// <summary>
        /// 外郭枠の調整
        /// </summary>
        /// <param name="i_borderSize">外郭枠サイズ</param>
        protected void changeBorderRectSize(Size i_borderSize)
        {
            // Half the stroke width, used to pull separator ends inside the drawn outline.
            double lineThicknessPx = this.TextStampInfo.LineThicknessPx / 2;   //線の太さ,片方",

            //サイズ定義
            Size newStampSize   = new Size();
            Rect newBorderRect  = new Rect();
            double stampOffsetX = 0;
            double stampOffsetY = 0;

            //新しい外郭枠を求める
            if (TextStampInfo.StampSize.Width < i_borderSize.Width)
            {
                // If the new border is wider than the stamp, the stamp grows to match and the
                // border starts at 0. Otherwise the stamp keeps enough width for the edge points,
                // or its current width, and the border is centred: stamp 120 with border 100 gives
                // X = 10.
                newStampSize.Width  = i_borderSize.Width;
                newBorderRect.X       = 0;
            }
            else
            {
                Size edgePointSize = this.calculateEdgePointSize();
                if (edgePointSize.IsEmpty == false)
                {
                    newStampSize.Width = Math.Max(i_borderSize.Width, edgePointSize.Width);
                }
                else
                {
                    newStampSize.Width = TextStampInfo.StampSize.Width;
                }

                newBorderRect.X = (newStampSize.Width - i_borderSize.Width) / 2;
            }

            if (TextStampInfo.StampSize.Height < i_borderSize.Height)
            {
                // Same rule for the vertical axis, again computed from the edge points.
                newStampSize.Height = i_borderSize.Height;
                newBorderRect.Y = 0;
            }
            else
            {
                Size edgePointSize = this.calculateEdgePointSize();
                if (edgePointSize.IsEmpty == false)
                {
                    newStampSize.Height = Math.Max(i_borderSize.Height, edgePointSize.Height);
                }
                else
                {
                    newStampSize.Height = TextStampInfo.StampSize.Height;
                }

                newBorderRect.Y = (newStampSize.Height - i_borderSize.Height) / 2;
            }

            newBorderRect.Width  = i_borderSize.Width;
            newBorderRect.Height = i_borderSize.Height;
            // Existing content moves by half the growth so it stays centred: a stamp growing from
            // 80 to 100 moves everything 10 pixels.
            stampOffsetX         = (newStampSize.Width  - TextStampInfo.StampSize.Width)  / 2;
            stampOffsetY         = (newStampSize.Height - TextStampInfo.StampSize.Height) / 2;

            //外郭枠を新しい値に書き換えて、水滴含めた全ての値にX,Y軸分offsetをする
            TextStampInfo.StampSize = newStampSize;
            TextStampInfo.BorderRect = newBorderRect;

            //移動量の計算
            foreach (CDtTextStampBlockInfo blockInfo in TextStampInfo.BlockInfoList)
            {
                foreach (CDtTextStampTextBoxInfo textBoxInfo in blockInfo.TextBoxInfo)
                {
                    Point newLocation = new Point();
                    newLocation.X = textBoxInfo.TextRect.X + stampOffsetX;
                    newLocation.Y = textBoxInfo.TextRect.Y + stampOffsetY;
                    textBoxInfo.TextRect = new Rect(newLocation, textBoxInfo.TextRect.Size);
                }
            }

            //区切り線の位置変更
            List<CDtTextStampSeparatorInfo> separatorInfoList = new List<CDtTextStampSeparatorInfo>(TextStampInfo.SeparatorInfoList.ToArray());
            // The separators are copied, the list is cleared, and only the separators that survive
            // trimming are added back.
            TextStampInfo.SeparatorInfoList.Clear();
            switch (this.StampBoxType)
            {
                case StampBoxTypes.Round:
                case StampBoxTypes.Oval:
                    // For round and oval stamps each separator is trimmed to the ellipse chord at
                    // its height. The distance from the centre is half the stamp height minus the
                    // shifted Y, and the border is centred in the stamp. Both ends are pulled in
                    // by half the stroke width. A separator above or below the ellipse gets NaN
                    // and is dropped.
                    var maxHalfHeight = newStampSize.Height / 2;
                    foreach (var line in separatorInfoList)
                    {
                        double startY         = line.Start.Y +  stampOffsetY;
                        var separatorSize     = getPointOfTangencyLineAndCurve(maxHalfHeight - startY, newBorderRect.Size);

                        if (double.IsNaN(separatorSize) == false)
                        {
                            double startX     = newBorderRect.TopLeft.X + (newBorderRect.Size.Width / 2 - separatorSize) + lineThicknessPx;
                            line.Start        = new Point(startX, line.Start.Y +  stampOffsetY);
                            double endX       = (startX + (separatorSize * 2) - (lineThicknessPx * 2));
                            line.End          = new Point(endX, line.End.Y + stampOffsetY);

                            this.TextStampInfo.SeparatorInfoList.Add(line);
                        }
                    }
                    break;

                case StampBoxTypes.None:
                case StampBoxTypes.Square:
                case StampBoxTypes.RoundSquare:
                    foreach (var line in separatorInfoList)
                    {
                        // For rectangular boxes a separator is kept only if its shifted Y lies
                        // within the border. It then runs from border left to border right, each
                        // end pulled in by half the stroke width.
                        if (newBorderRect.Top <= line.Start.Y + stampOffsetY &&
                            newBorderRect.Bottom >= line.Start.Y + stampOffsetY)
                        {
                            double startY   = line.Start.Y + stampOffsetY;
                            double startX   = newBorderRect.Left + lineThicknessPx;
                            line.Start      = new Point(startX, startY);
                            double endX     = newBorderRect.Right - lineThicknessPx;
                            line.End        = new Point(endX, line.End.Y + stampOffsetY);

                            this.TextStampInfo.SeparatorInfoList.Add(line);
                        }
                    }
                    break;

                default:
                    break;
            }
        }
        #endregion private method

        #region Round
        /// <summary>
        /// Truncates toward negative infinity at the given number of decimals: 12.37 becomes 12.3
        /// and −1.25 becomes −1.3. Font sizes are therefore never rounded up.
        /// </summary>
        private static double roundDownFontSize(double i_fontSize, int i_decimals)
        {
            return (Math.Floor(i_fontSize * Math.Pow(10, i_decimals)) / Math.Pow(10, i_decimals));
        }
        #endregion Round

        #region Dispose
        #region override method
        /// <summary>
        /// オブジェクト破棄処理
        /// </summary>
        /// <param name="i_disposing">true:管理アクセス / false:非管理アクセス</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Runs once and only on the managed path. The trial page is disposed and set to null
            // so a later Dispose skips it.
            if (i_disposing && !this.m_disposed)
            {
                if ( this.PDFTrialPage != null ) {
                    this.PDFTrialPage.Dispose ();
                    this.PDFTrialPage = null;
                }
                this.m_disposed = true;
            }
        }
        #endregion
        #endregion Dispose

        #region override
        /// <summary>
        /// 指定したクラスの文字列表現を返す
        /// </summary>
        /// <returns>変換後の文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Reading CenterBlockIndex here may compute and cache the centre index as a side
            // effect.
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", StampBoxType: {0}", this.StampBoxType);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Direction: {0}", this.Direction);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", TextStampBlockInfo: {0}", this.TextStampBlockInfo);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CenterBlockIndex: {0}", this.CenterBlockIndex);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", DefaultFont: {0}", this.DefaultFontName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", TextStampInfo: {0}", this.TextStampInfo);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Sizing: {0}", this.Sizing);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", SpecifiedOuterSize: {0}", this.SpecifiedOuterSize);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", OffsetAdjustment: {0}", this.OffsetAdjustment);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", MinFontSize: {0}", this.MinFontSize);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", MaxFontSize: {0}", this.MaxFontSize);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", MinBorderSize: {0}", this.MinBorderSize);

            return sb.ToString();
        }
        #endregion override
    }
}
