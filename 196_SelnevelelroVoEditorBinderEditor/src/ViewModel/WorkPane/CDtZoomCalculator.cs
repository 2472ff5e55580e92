/*
 * Computes display zoom factors for the preview from the largest page seen so far. Update scans
 * image information and keeps, in the nested CDtZoomData, the largest height and width including
 * margins, the margins and image numbers that produced them, and the longest side without frame.
 * The zoom methods fit those maxima into a viewport, cap the result with a limit derived from the
 * longest side, and round to hundredths. Activate must be called first: every zoom, check and
 * update method goes through verifyAccess, which throws InvalidOperationException while inactive,
 * the initial state. IsEntireInformationNecessaryForUpdate reports when stored maxima may be
 * stale, since Update without reset only raises them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Selnevel.iW.Common.Library.PageSize;
using Selnevel.elroVo.Binder.Common;
using Data = Selnevel.elroVo.Binder.Preview.CDtImageInformation;


namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// 倍率計算クラスです。
    /// </summary>
    /// <remarks>
    /// このクラスは他のスレッドからアクセスしません。
    /// リエントラントではありません。
    /// </remarks>
    internal class CDtZoomCalculator
    {
        // ================================================================
        // Const Fields
        // ================================================================

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtZoomCalculator";

        /// <summary>
        /// 倍率を計算する場合に使用する値。
        /// </summary>
        private const double ZOOM_CONVERT_VALUE = 100.0;


        // ================================================================
        // Fields
        // ================================================================

        /// <summary>
        /// 倍率計算に使用するプロパティ
        /// </summary>
        private CDtZoomData m_zoomData;


        // ================================================================
        // Properties
        // ================================================================

        /// <summary>
        /// 倍率計算機能が有効か判定する「値」を取得します。
        /// </summary>
        internal bool IsActive { get; private set; }


        // ================================================================
        // Constructors
        // ================================================================

        /// <summary>
        /// <c>CDtZoomCalculator</c>クラスのデフォルトのインスタンスを生成します。
        /// </summary>
        internal CDtZoomCalculator()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtZoomCalculator.CDtZoomCalculator", null);
                // All maxima, margins and image numbers start at zero. Until Update has seen a
                // page, the width and height fits return 0 and no cap applies, so the fit-mode
                // zoom is 0.
                this.m_zoomData = new CDtZoomData();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtZoomCalculator.CDtZoomCalculator", null);
            }
        }


        // ================================================================
        // Methods (public)
        // ================================================================

        /// <summary>
        /// オブジェクトの値を取得します。
        /// </summary>
        /// <returns>オブジェクトの値。</returns>
        public override string ToString()
        {
            // Only the base text is included, not the zoom data.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }


        // ================================================================
        // Methods (internal)
        // ================================================================


        /// <summary>
        /// 加算値を計算します。
        /// </summary>
        /// <param name="i_sourceValue">元の値</param>
        /// <param name="i_additionValue">加算する値</param>
        /// <returns>計算後の値。</returns>
        internal static double Add(double i_sourceValue, double i_additionValue)
        {
            // This method is static and is not gated by IsActive. It adds, then rounds to the
            // nearest hundredth; for example, 1.234 + 0.1 = 1.334, which scales to 133.4, becomes
            // 133, and returns 1.33.
            double calculatedValue = i_sourceValue;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtZoomCalculator.Add",
                    "Argument1 = {0} : Argument2 = {1}", i_sourceValue, i_additionValue);

                calculatedValue += i_additionValue;
                // Passing false means ordinary nearest rounding, not rounding down.
                calculatedValue = round(calculatedValue, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtZoomCalculator.Add", "Return = {0}", calculatedValue);
            }

            return calculatedValue;
        }

        /// <summary>
        /// <c>CDtZoomCalculator</c>クラスを使用可能にします。
        /// </summary>
        internal void Activate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtZoomCalculator.Activate", null);
                // IsActive starts false, so this call must come before any method that goes
                // through verifyAccess.
                this.IsActive = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtZoomCalculator.Activate", null);
            }
        }

        /// <summary>
        /// <c>CDtZoomCalculator</c>クラスを使用不可にします。
        /// </summary>
        internal void Deactivate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtZoomCalculator.Deactivate", null);
                // After this, the gated methods throw until Activate is called again. The stored
                // maxima are kept, not cleared.
                this.IsActive = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtZoomCalculator.Deactivate", null);
            }
        }

        /// <summary>
        /// ページ全体表示モードの場合の倍率を計算します。
        /// </summary>
        /// <param name="i_viewportWidth">表示領域幅</param>
        /// <param name="i_viewportHeight">表示領域高さ</param>
        /// <returns>ページ全体表示モードの場合の倍率。</returns>
        /// <exception cref="InvalidOperationException">
        /// アプリケーションが無効化されているときにアクセスされた場合。
        /// </exception>
        internal double GetZoomOfPageAllMode(double i_viewportWidth, double i_viewportHeight)
        {
            double zoom = 0.0;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtZoomCalculator.GetZoomOfPageAllMode",
                    "Argument1 = {0} : Argument2 = {1}", i_viewportWidth, i_viewportHeight);

                // When inactive this throws before any computation, and the finally block then
                // logs the initial 0.
                this.verifyAccess();

                // Each axis uses the margins recorded with the image that set its maximum. Width
                // uses left and right; height uses top and bottom.
                double zoomOfHorizontal = 
                    calculateHorizontalZoom(i_viewportWidth, this.m_zoomData.MaxWidth, this.m_zoomData.Margin);

                double zoomOfVertical = 
                    calculateVerticalZoom(i_viewportHeight, this.m_zoomData.MaxHeight, this.m_zoomData.Margin);

                // The smaller factor is taken so that both the widest and the tallest page fit;
                // for example, 1.84 horizontally and 1.2 vertically gives 1.2. If one axis has no
                // stored size, its 0 makes the result 0 unless the other factor is negative.
                zoom = Math.Min(zoomOfHorizontal, zoomOfVertical);

                // This rounds downward (true), so the rounded zoom never exceeds the fitted one.
                // It is also capped by the limit derived from the longest page side.
                zoom = getRoundedZoom(zoom, this.m_zoomData.MaxPageLength, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtZoomCalculator.GetZoomOfPageAllMode", "Return = {0}", zoom);
            }

            return zoom;
        }

        /// <summary>
        /// 標準幅表示モードの場合の倍率を計算します。
        /// </summary>
        /// <param name="i_viewportWidth">表示領域幅</param>
        /// <returns>標準幅表示モードの場合の倍率。</returns>
        /// <exception cref="InvalidOperationException">
        /// アプリケーションが無効化されているときにアクセスされた場合。
        /// </exception>
        internal double GetZoomOfStandardsWidthMode(double i_viewportWidth)
        {
            double zoom = 0.0;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtZoomCalculator.GetZoomOfStandardsWidthMode",
                    "Argument1 = {0}", i_viewportWidth);

                this.verifyAccess();

                // Only the width is fitted, so a tall page may still be higher than the viewport.
                zoom = calculateHorizontalZoom(i_viewportWidth, this.m_zoomData.MaxWidth, this.m_zoomData.Margin);

                // Rounding down and the page-length cap work the same way as in the whole-page
                // mode.
                zoom = getRoundedZoom(zoom, this.m_zoomData.MaxPageLength, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtZoomCalculator.GetZoomOfStandardsWidthMode", "Return = {0}", zoom);
            }

            return zoom;
        }
        
        /// <summary>
        /// 丸められた倍率を取得します。
        /// </summary>
        /// <param name="i_zoom">検査対象に用いる倍率</param>
        /// <returns>丸められた倍率。</returns>
        /// <exception cref="InvalidOperationException">
        /// アプリケーションが無効化されているときにアクセスされた場合。
        /// </exception>
        internal double GetRoundedZoom(double i_zoom)
        {
            double zoom = 0.0;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtZoomCalculator.GetRoundedZoom",
                    "Argument1 = {0}", i_zoom);

                this.verifyAccess();

                // Passing false rounds to the nearest hundredth rather than down, unlike the two
                // fit methods. The cap from the longest page side still applies.
                zoom = getRoundedZoom(i_zoom, this.m_zoomData.MaxPageLength, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtZoomCalculator.GetRoundedZoom", "Return = {0}", zoom);
            }

            return zoom;
        }

        /// <summary>
        /// カットオフイメージ番号を考慮して
        /// 画像の縦横サイズを含めた情報が更新に必要か確認します。
        /// </summary>
        /// <param name="i_imageInformationList">画像情報</param>
        /// <param name="i_cutoffImageNo">カットオフイメージ番号</param>
        /// <returns>更新が必要か。</returns>
        /// <exception cref="InvalidOperationException">
        /// アプリケーションが無効化されているときにアクセスされた場合。
        /// </exception>
        internal bool IsEntireInformationNecessaryForUpdate(IList<Data> i_imageInformationList, int i_cutoffImageNo)
        {
            // The access check runs before anything else. This method writes no log.
            this.verifyAccess();

            bool isNecessary = false;

            // These are snapshots of the image numbers that set the stored maxima; 0 means none is
            // recorded, either initially or after Reset.
            int currentMaxHeightImageNo = this.m_zoomData.MaxHeightImageNo;
            int currentMaxWidthImageNo = this.m_zoomData.MaxWidthImageNo;

            // カットオフ画像が指定されていれば
            if (0 < i_cutoffImageNo)
            {
                // 最大高さを持つ画像がカットオフ画像以降にある場合
                if (i_cutoffImageNo <= currentMaxHeightImageNo)
                {
                    // This is reached when a cutoff is given (a positive value) and it is at or
                    // before the image holding the maximum height, for example cutoff 5 with
                    // MaxHeightImageNo 7. The width check below works the same way against
                    // MaxWidthImageNo.
                    isNecessary = true;
                }
                // 最大幅を持つ画像がカットオフ画像以降にある場合
                if (i_cutoffImageNo <= currentMaxWidthImageNo)
                {
                    // Either match is enough. With cutoff 5, MaxHeightImageNo 2 and
                    // MaxWidthImageNo 5, the width check alone makes the result true.
                    isNecessary = true;
                }
            }

            // 全体更新が必要かどうかが不明
            if (!isNecessary)
            {
                // ページ最大値(仮)が存在している
                if (0 < currentMaxHeightImageNo || 0 < currentMaxWidthImageNo)
                {
                    // ページ最大値を持つ画像が更新対象に含まれている
                    if (i_imageInformationList
                        .Where(image =>
                            image.ImageNo.Equals(currentMaxHeightImageNo)
                            || image.ImageNo.Equals(currentMaxWidthImageNo))
                        .Select(image => image.ImageNo).Any())
                    {
                        // The result is also true when a listed image has the same number as an
                        // image that set a stored maximum, for example MaxWidthImageNo 3 with
                        // image 3 in the list. Because Update without reset only raises maxima, a
                        // smaller new size for that image would not lower them. The guard above
                        // skips this lookup when both numbers are 0.
                        isNecessary = true;
                    }
                }
            }

            // The result is false when no cutoff rule matched and no listed image set a stored
            // maximum. An empty list therefore gives false unless the cutoff rule applied.
            return isNecessary;
        }

        /// <summary>
        /// 更新処理を実行します。
        /// </summary>
        /// <param name="i_imageInformationList">画像情報</param>
        /// <param name="i_layoutDirection">レイアウトの方向</param>
        /// <param name="i_isLogicalZoom">論理倍率を使用する場合はTrue</param>
        /// <param name="i_isReset">リセット判定</param>
        /// <exception cref="ArgumentNullException">
        /// 画像情報がNULLの場合。
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// アプリケーションが無効化されているときにアクセスされた場合。
        /// </exception>
        internal void Update(IList<Data> i_imageInformationList, DtLayoutDirection i_layoutDirection, bool i_isLogicalZoom, bool i_isReset)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtZoomCalculator.Update",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_imageInformationList, i_layoutDirection, i_isLogicalZoom, i_isReset);

                // 判定
                if (i_imageInformationList == null)
                {
                    // The null check runs before verifyAccess, so a null list raises
                    // ArgumentNullException even while inactive. The exception is logged as an
                    // error and then thrown.
                    ArgumentNullException exception = 
                        new ArgumentNullException("i_imageInformationList");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                this.verifyAccess();

                // リセット
                if (i_isReset)
                {
                    // With reset, every maximum drops to 0 first, so this list alone determines
                    // the result. Without reset, values from earlier calls are kept and can only
                    // grow.
                    this.m_zoomData.Reset();
                }

                // 現在の最大高さ・最大幅を取得
                double currentMaxHeight = this.m_zoomData.MaxHeight;
                // Local copies carry the running maxima, so each image is compared with the
                // largest seen so far, including results from earlier calls.
                double currentMaxWidth = this.m_zoomData.MaxWidth;

                foreach (Data imageInformation in i_imageInformationList)
                {
                    Size imageSize = imageInformation.GetOriginalImageSize();
                    // Margins depend on the image, the layout direction and the logical zoom flag.
                    // They are added on both sides of each axis.
                    Thickness margin = CDtPrintPageViewModelCreator.DetermineLayoutMargin(imageInformation, i_layoutDirection, i_isLogicalZoom);
                    // For example, an image 800 high with top margin 20 and bottom margin 30
                    // counts as 850.
                    double height = imageSize.Height + margin.Top + margin.Bottom;

                    // Only a strictly greater height replaces the maximum. When two images tie,
                    // the one recorded first keeps its image number and margins.
                    if (currentMaxHeight < height)
                    {
                        currentMaxHeight = height;
                        // Top and bottom margins are stored with the height. The left and right
                        // margins stay those of the widest image, so Margin can combine margins
                        // from two different images.
                        this.m_zoomData.SetMaxHeight(height, margin.Top, margin.Bottom, imageInformation.ImageNo);
                    }

                    // For example, 600 wide with left margin 20 and right margin 40 counts as 660.
                    double width = imageSize.Width + margin.Left + margin.Right;

                    if (currentMaxWidth < width)
                    {
                        currentMaxWidth = width;
                        // This records the width margins and the image number together with the
                        // new maximum width.
                        this.m_zoomData.SetMaxWidth(width, margin.Left, margin.Right, imageInformation.ImageNo);
                    }

                    double maxPageLength = this.m_zoomData.MaxPageLength;
                    // The longest side is measured on the size without frame and without margins.
                    // It feeds the zoom cap in getRoundedZoom.
                    Size imageSizeWithoutFrame = imageInformation.GetOriginalImageSizeWithoutFrame();
                    double targetRenewLength = imageSizeWithoutFrame.Height;

                    // This takes the longer of height and width; for example, 600 by 900 gives
                    // 900.
                    if (targetRenewLength < imageSizeWithoutFrame.Width)
                    {
                        targetRenewLength = imageSizeWithoutFrame.Width;
                    }

                    // The value is raised only when the new side is strictly longer. Reset is the
                    // only way to lower it.
                    if (maxPageLength < targetRenewLength)
                    {
                        this.m_zoomData.SetMaxPageLength(targetRenewLength);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtZoomCalculator.Update", null);
            }
        }


        // ================================================================
        // Methods (private static)
        // ================================================================

        /// <summary>
        /// 値を丸める。
        /// </summary>
        /// <param name="i_targetValue">丸めたい値</param>
        /// <param name="i_isLessThanOrEqual">倍率を圧縮する場合にTrue</param>
        /// <returns>丸められた値</returns>
        private static double round(double i_targetValue, bool i_isLessThanOrEqual)
        {
            double roundedValue = i_targetValue;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtZoomCalculator.round",
                    "Argument1 = {0} : Argument2 = {1}", i_targetValue, i_isLessThanOrEqual);

                // This scales to hundredths; for example, 1.237 becomes about 123.7. The next
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // neighbour: 12.5 gives 12 and 13.5 gives 14. Values outside the int range, or
                // NaN, throw OverflowException.
                double returnValue = i_targetValue * ZOOM_CONVERT_VALUE;

                // 整数に丸める
                roundedValue = Convert.ToInt32(returnValue);

                // 丸め後の値がreturnValueより大きい場合は切り上げられているため、１引いて丸め直す
                if (i_isLessThanOrEqual && returnValue < roundedValue)
                {
                    // In round-down mode, an upward result is corrected by converting one less.
                    // For example, 123.7 rounds to 124, which is above 123.7, so 122.7 is
                    // converted to 123 and the result is 1.23. Without the flag, 1.237 gives 1.24.
                    roundedValue = Convert.ToInt32(returnValue - 1);
                }

                // 小数に戻す
                roundedValue = roundedValue / ZOOM_CONVERT_VALUE;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtZoomCalculator.round", "Return = {0}", roundedValue);
            }

            // The result is always a multiple of 0.01, as far as floating point can represent it.
            return roundedValue;
        }

        /// <summary>
        /// 倍率を丸めます。
        /// </summary>
        /// <param name="i_zoom">丸めたい倍率</param>
        /// <param name="i_maxPageLength">ページ長さの最大値</param>
        /// <param name="i_isLessThanOrEqual">倍率を圧縮する場合にTrue</param>
        /// <returns>丸められた倍率</returns>
        private static double getRoundedZoom(double i_zoom, double i_maxPageLength, bool i_isLessThanOrEqual)
        {
            // Without a positive page length, the zoom is only rounded, not capped.
            double maxZoom = i_zoom;

            if (0.0 < i_maxPageLength)
            {
                // The limit for the longest page side comes from the page size library and is
                // divided by ZOOM_CONVERT_VALUE to match the scale of i_zoom. For example, a
                // returned 400 caps the zoom at 4.0.
                maxZoom = CIwPageSize.GetPreviewMaxZoomRateOfPixel(i_maxPageLength);
                maxZoom = maxZoom / ZOOM_CONVERT_VALUE;
            }

            // The smaller of the cap and the requested zoom is rounded in the direction chosen by
            // i_isLessThanOrEqual.
            return round(Math.Min(maxZoom, i_zoom), i_isLessThanOrEqual);
        }

        /// <summary>
        /// 横フィットに必要な倍率を計算します。
        /// </summary>
        /// <param name="i_viewportWidth">表示領域の幅</param>
        /// <param name="i_imageSizeWithMargin">最大画像の幅（余白つき）</param>
        /// <param name="i_margin">マージン値</param>
        /// <returns>横フィットに必要な倍率</returns>
        private static double calculateHorizontalZoom(
            double i_viewportWidth, double i_imageSizeWithMargin, Thickness i_margin)
        {
            double zoom = 0.0;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtZoomCalculator.calculateHorizontalZoom",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_viewportWidth, i_imageSizeWithMargin, i_margin);

                double marginSum = i_margin.Left + i_margin.Right;

                // The method returns 0 when no width is stored, or when the margins take up all of
                // it. This avoids dividing by zero or by a negative content width.
                if (0.0 < i_imageSizeWithMargin && marginSum < i_imageSizeWithMargin)
                {
                    // The viewport loses both margins plus their difference, and the page width
                    // loses its margins. For example, viewport 1000, left 20, right 40 and maximum
                    // width 560 give (1000 - 60 - 20) / 500 = 1.84.
                    zoom = (i_viewportWidth - marginSum - Math.Abs(i_margin.Left - i_margin.Right))
                        / (i_imageSizeWithMargin - marginSum);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtZoomCalculator.calculateHorizontalZoom", "Return = {0}", zoom);
            }

            return zoom;
        }

        /// <summary>
        /// 縦フィットに必要な倍率を計算します。
        /// </summary>
        /// <param name="i_viewportHeight">表示領域の高さ</param>
        /// <param name="i_imageSizeWithMargin">最大画像の高さ（余白つき）</param>
        /// <param name="i_margin">マージン値</param>
        /// <returns>縦フィットに必要な倍率</returns>
        private static double calculateVerticalZoom(
            double i_viewportHeight, double i_imageSizeWithMargin, Thickness i_margin)
        {
            double zoom = 0.0;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtZoomCalculator.calculateVerticalZoom",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_viewportHeight, i_imageSizeWithMargin, i_margin);

                double marginSum = i_margin.Top + i_margin.Bottom;

                // The same guard as the horizontal fit applies, so an unset height yields 0.
                if (0.0 < i_imageSizeWithMargin && marginSum < i_imageSizeWithMargin)
                {
                    // This is the vertical form of the same formula. For example, viewport 700,
                    // top 20, bottom 30 and maximum height 850 give (700 - 50 - 10) / 800 = 0.8.
                    zoom = (i_viewportHeight - (i_margin.Top + i_margin.Bottom) - Math.Abs(i_margin.Top - i_margin.Bottom))
                        / (i_imageSizeWithMargin - marginSum);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtZoomCalculator.calculateVerticalZoom", "Return = {0}", zoom);
            }

            return zoom;
        }


        // ================================================================
        // Methods (private)
        // ================================================================

        /// <summary>
        /// このクラスにアクセスしていいかどうかを確認します。
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// アプリケーションが無効化されているときにアクセスされた場合。
        /// </exception>
        private void verifyAccess()
        {
            // IsActive is false on construction and after Deactivate.
            if (!this.IsActive)
            {
                throw new InvalidOperationException("無効化した状態でのアクセスです");
            }
        }


        // ================================================================
        // Inner Class
        // ================================================================

        /// <summary>
        /// 倍率計算に使用するプロパティです。
        /// </summary>
        private class CDtZoomData
        {
            // ============================================================
            // Const Fields
            // ============================================================

            /// <summary>
            /// クラス名
            /// </summary>
            private const string LOG_CLASS_NAME = "CDtZoomData";


            // ============================================================
            // Fields
            // ============================================================

            /// <summary>
            /// 左マージン
            /// </summary>
            private double m_leftMargin;

            /// <summary>
            /// 上マージン
            /// </summary>
            private double m_topMargin;

            /// <summary>
            /// 右マージン
            /// </summary>
            private double m_rightMargin;

            /// <summary>
            /// 下マージン
            /// </summary>
            private double m_bottomMargin;


            // ============================================================
            // Constructors
            // ============================================================

            /// <summary>
            /// <c>CDtZoomData</c>クラスのデフォルトのインスタンスを生成します。
            /// </summary>
            public CDtZoomData()
            {
            }


            // ============================================================
            // Properties
            // ============================================================

            /// <summary>
            /// 最大高さを取得します。
            /// </summary>
            public double MaxHeight { get; private set; }

            /// <summary>
            /// 最大幅を取得します。
            /// </summary>
            public double MaxWidth { get; private set; }

            /// <summary>
            /// マージンを取得します。
            /// </summary>
            public Thickness Margin
            {
                // A new Thickness is built on each read from the four fields. Left and right come
                // from the last SetMaxWidth, top and bottom from the last SetMaxHeight.
                get { return new Thickness(this.m_leftMargin, this.m_topMargin, this.m_rightMargin, this.m_bottomMargin); }
            }

            /// <summary>
            /// 最大高さになっているイメージ番号を取得します。
            /// </summary>
            public int MaxHeightImageNo { get; private set; }

            /// <summary>
            /// 最大幅になっているイメージ番号を取得します。
            /// </summary>
            public int MaxWidthImageNo { get; private set; }

            /// <summary>
            /// ページ長さの最大値を取得します．
            /// </summary>
            public double MaxPageLength { get; private set; }


            // ============================================================
            // Methods
            // ============================================================

            /// <summary>
            /// オブジェクトの値を取得します。
            /// </summary>
            /// <returns>オブジェクトの値。</returns>
            public override string ToString()
            {
                // All stored values are included, with the Margin built from the four fields.
                return string.Format(CultureInfo.CurrentCulture,
                   "Base: {0} MaxHeight: {1} MaxWidth: {2} Margin: {3} MaxHeightImageNo: {4} MaxWidthImageNo: {5} MaxPageLength: {6}",
                   base.ToString(), this.MaxHeight, this.MaxWidth, this.Margin,
                   this.MaxHeightImageNo, this.MaxWidthImageNo, this.MaxPageLength);
            }

            /// <summary>
            /// このインスタンスを複製し、新たなインスタンスを生成します。
            /// </summary>
            /// <returns>複製されたインスタンス。</returns>
            public CDtZoomData Clone()
            {
                CDtZoomData clone = null;

                try
                {
                    CDtDefines.Logger.LogFunctionStart("CDtZoomData.Clone", null);

                    // The nested class can assign the private setters of another instance of
                    // itself directly.
                    clone = new CDtZoomData();

                    clone.MaxHeight = this.MaxHeight;
                    clone.MaxWidth = this.MaxWidth;
                    clone.MaxHeightImageNo = this.MaxHeightImageNo;
                    clone.MaxWidthImageNo = this.MaxWidthImageNo;
                    clone.m_leftMargin = this.m_leftMargin;
                    clone.m_topMargin = this.m_topMargin;
                    clone.m_rightMargin = this.m_rightMargin;
                    // MaxPageLength is not among the copied values, so the clone keeps its default
                    // of 0 for it.
                    clone.m_bottomMargin = this.m_bottomMargin;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd("CDtZoomData.Clone", "Return = {0}", clone);
                }

                return clone;
            }

            /// <summary>
            /// 最大高さ情報をセットする。
            /// </summary>
            /// <param name="i_height">高さ</param>
            /// <param name="i_top">上マージン</param>
            /// <param name="i_bottom">下マージン</param>
            /// <param name="i_imageNo">イメージ番号</param>
            public void SetMaxHeight(double i_height, double i_top, double i_bottom, int i_imageNo)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart("CDtZoomData.SetMaxHeight",
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_height, i_top, i_bottom, i_imageNo);

                    // The height, its two margins and its image number are set together, so Margin
                    // and MaxHeightImageNo stay consistent with MaxHeight.
                    this.MaxHeight = i_height;
                    this.m_topMargin = i_top;
                    this.m_bottomMargin = i_bottom;
                    this.MaxHeightImageNo = i_imageNo;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd("CDtZoomData.SetMaxHeight", null);
                }
            }

            /// <summary>
            /// 最大幅情報をセットする。
            /// </summary>
            /// <param name="i_width">最大幅</param>
            /// <param name="i_left">左マージン</param>
            /// <param name="i_right">右マージン</param>
            /// <param name="i_imageNo">イメージ番号</param>
            public void SetMaxWidth(double i_width, double i_left, double i_right, int i_imageNo)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart("CDtZoomData.SetMaxWidth",
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_width, i_left, i_right, i_imageNo);

                    // The width, its two margins and its image number are written as one group,
                    // mirroring SetMaxHeight.
                    this.MaxWidth = i_width;
                    this.m_leftMargin = i_left;
                    this.m_rightMargin = i_right;
                    this.MaxWidthImageNo = i_imageNo;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd("CDtZoomData.SetMaxWidth", null);
                }
            }

            /// <summary>
            /// ページ長さの最大値をセットします。
            /// </summary>
            /// <param name="i_maxPageLength">ページ長さの最大値</param>
            public void SetMaxPageLength(double i_maxPageLength)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart("CDtZoomData.SetMaxPageLength",
                        "Argument1 = {0}", i_maxPageLength);

                    // No comparison happens here. Update calls this only with a strictly longer
                    // value.
                    this.MaxPageLength = i_maxPageLength;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd("CDtZoomData.SetMaxPageLength", null);
                }
            }

            /// <summary>
            /// データをリセットする。
            /// </summary>
            public void Reset()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart("CDtZoomData.Reset", null);

                    // Zeroing the image numbers also switches off the list lookup in
                    // IsEntireInformationNecessaryForUpdate until Update records new maxima.
                    this.MaxHeight = 0.0;
                    this.MaxWidth = 0.0;
                    this.MaxHeightImageNo = 0;
                    this.MaxWidthImageNo = 0;
                    this.MaxPageLength = 0.0;
                    this.m_leftMargin = 0.0;
                    this.m_topMargin = 0.0;
                    this.m_rightMargin = 0.0;
                    this.m_bottomMargin = 0.0;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd("CDtZoomData.Reset", null);
                }
            }
        }
    }
}
