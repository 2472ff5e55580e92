/*
 * Lays out a vertical stack of preview pages inside a scrolling viewer, reading and writing only
 * the preview pane's data and controls. A page's scale comes from the zoom mode and the pane size.
 * Each page's vertical slot is its scaled height plus margins, but never less than one viewport.
 * The inner panel's extent is the sum of these slots, and the image grid's margin places the
 * selected page inside its own slot. SetPagePreviewArea runs the sequence: size the extent, sum
 * the slots around the selected page, set margins and scrollbars, optionally scroll, then report
 * the resulting zoom through ChangePageZoom. ImageSize is indexed from zero while
 * PreviewInfo.SelectPage counts from one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    ///  プレビュー画面コモンクラス。
    /// </summary>
    public class CDtPreviewPageCommon
    {
        /// <summary>
        /// The pane every method reads and writes. It is set once in the constructor and is the
        /// class's only state besides the event.
        /// </summary>
        private CDtPreviewPane m_previewPane;

        /// <summary>
        /// ズーム倍率変更通知イベント
        /// </summary>
        public event EventHandler ChangePageZoom;

        /// <summary>
        ///  コンストラクタ。
        /// </summary>
        public CDtPreviewPageCommon(CDtPreviewPane i_previewPane)
        {
            // Start and end are logged in try/finally, so the end entry is written even if the
            // body throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // A null pane is handed to ValidateArgument, and its result is stored in place of
                // the argument.
                if (i_previewPane == null)
                {
                    i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>(
                        i_previewPane, "i_previewPane");
                }

                this.m_previewPane = i_previewPane;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// ズーム率に合わせてページ表示エリアを調整する
        /// </summary>
        /// <param name="i_isScroll">スクロール情報有無</param>
        public void SetPagePreviewArea(bool i_isScroll)
        {
            IList<Size> cropBoxes = this.m_previewPane.ControlData.ImageSize;
            // SelectPage is turned into a zero-based index so it can address cropBoxes. A
            // SelectPage of 0 gives -1, which fails the range check below and returns early.
            int selectedPageNumber = this.m_previewPane.PreviewInfo.SelectPage - 1;
            int totalPage = this.m_previewPane.PreviewInfo.TotalPage;

            // With no page sizes, or a selected page outside them, nothing is laid out and no zoom
            // change is reported.
            if (cropBoxes == null || cropBoxes.Count < 1 ||
                selectedPageNumber < 0 || cropBoxes.Count <= selectedPageNumber)
            {
                return;
            }

            // This runs first because it calls UpdateLayout and sets the scroll extent. The viewer
            // sizes read by GetPageSpace and getImageGridMargin below then match the current
            // layout.
            this.setInnerPanelSize();

            double pageSpaceBefore = 0;

            // Sums the slots of the pages above the selected one. For example, three earlier slots
            // of 700 each give 2100, which becomes extra top margin and the scroll base.
            for (int page = 0; page < selectedPageNumber; page++)
            {
                pageSpaceBefore += this.GetPageSpace(page);
            }

            double pageSpaceAfter = 0;

            // Pages below the selected one run up to TotalPage, not cropBoxes.Count, because
            // GetPageSpace returns 0 for any page without a size.
            for (int page = selectedPageNumber + 1; page < totalPage; page++)
            {
                pageSpaceAfter += this.GetPageSpace(page);
            }

            // The margin centres the selected page in its own slot. Adding the sums before and
            // after moves the image grid to that slot's position within the full extent.
            Thickness margin = this.getImageGridMargin(cropBoxes[selectedPageNumber]);

            margin.Top += pageSpaceBefore;
            margin.Bottom += pageSpaceAfter;

            this.m_previewPane.m_imageGrid.Margin = margin;

            // Scrolling is optional, but the zoom is reported in both cases.
            if (i_isScroll)
            {
                this.scrollToSpecification(pageSpaceBefore);
            }

            this.changePageZoomEventHandler();
        }

        /// <summary>
        /// ズーム倍率変更通知イベントハンドラの呼び出し
        /// </summary>
        /// <param name="i_magnification">ズーム倍率</param>
        /// <param name="i_zoom">ズーム率</param>
        public void ChangePageZoomEventHandler(DtZoomSettingType i_magnification, int i_zoom)
        {
            // The event's sender is this list, not this object: item 0 is the zoom mode as an int
            // and item 1 is the zoom percent. The event args are always empty, so handlers must
            // cast the sender to read the values.
            List<int> eventarg = new List<int>();
            eventarg.Add((int)i_magnification);
            eventarg.Add(i_zoom);
            this.ChangePageZoom.Invoke(eventarg, EventArgs.Empty);
        }

        /// <summary>
        /// プレビュー画像サイズ調整
        /// </summary>
        /// <param name="i_bitmapSource">プレビュー画像</param>
        public void SetPreviewImageControlSize(BitmapSource i_bitmapSource)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("SetPreviewImageControlSize"));

                if (i_bitmapSource == null)
                {
                    i_bitmapSource = CDtBrowserUtility.ValidateArgument<BitmapSource>(
                        i_bitmapSource, "i_bitmapSource");
                }

                // The image control takes the bitmap's pixel counts, not its DPI-scaled Width and
                // Height.
                double imageWidth = i_bitmapSource.PixelWidth;
                double imageHeight = i_bitmapSource.PixelHeight;
                this.m_previewPane.m_previewImage.Width = imageWidth;
                this.m_previewPane.m_previewImage.Height = imageHeight;
                // The viewer takes the pane's full width and the height left under the toolbar. If
                // the toolbar is taller than the pane, the height becomes 0 rather than a negative
                // value, which WPF rejects for Height.
                this.m_previewPane.m_imageViewer.Width = this.m_previewPane.ActualWidth;

                if (this.m_previewPane.ActualHeight - this.m_previewPane.m_controlToolBarArea.ActualHeight < 0)
                {
                    this.m_previewPane.m_imageViewer.Height = 0;
                    return;
                }

                this.m_previewPane.m_imageViewer.Height = this.m_previewPane.ActualHeight
                    - this.m_previewPane.m_controlToolBarArea.ActualHeight;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("SetPreviewImageControlSize"));
            }
        }

        /// <summary>
        /// ページのスケールを取得する
        /// </summary>
        /// <param name="i_cropBox">ページサイズ: 出力されたトリムボックスの大きさ</param>
        /// <returns>ページのスケール</returns>
        public double GetPageScale(Size i_cropBox)
        {
            // Uses the pane's current zoom mode; every caller in this class goes through this
            // overload.
            return this.GetPageScale(i_cropBox, this.m_previewPane.PreviewInfo.ZoomType);
        }

        /// <summary>
        /// ページのスケールを取得する
        /// </summary>
        /// <param name="i_cropBox">ページサイズ: 出力されたトリムボックスの大きさ</param>
        /// <param name="i_magnification">ページのズーム倍率</param>
        /// <returns>ページのスケール</returns>
        public double GetPageScale(Size i_cropBox, DtZoomSettingType i_magnification)
        {
            // Zoom is a percent, so 150 becomes 1.5. Arbitrary mode keeps this value, subject to the
            // limits below. The arithmetic stays in decimal so the floor to a whole percent is not
            // thrown off by binary fractions.
            decimal scale =
                Convert.ToDecimal(this.m_previewPane.PreviewInfo.Zoom) / new decimal(100.0);

            // Fitted modes discard the stored Zoom and recompute the scale from the pane size. A
            // rotation of 90 or 270 swaps width and height, so the fit uses the page's on-screen
            // width.
            if (i_magnification != DtZoomSettingType.Arbitrary)
            {
                bool isScrollBarDisplay = false;
                Size size = i_cropBox;

                if (this.m_previewPane.ControlData.RotateAngle == 90
                || this.m_previewPane.ControlData.RotateAngle == 270)
                {
                    size = new Size(i_cropBox.Height, i_cropBox.Width);
                }

                // 画面の横幅
                decimal windowTransverseWidth = (decimal)this.m_previewPane.ActualWidth;

                // 画像の横幅
                decimal allowableTransverseWidth = 0;

                // マージンの横幅
                Thickness defaultMargin = CDtPreviewConstants.DEFAULT_MARGIN;
                // Available width is the pane width less left and right margins, and less a
                // vertical scrollbar when there is more than one page. For example, a pane of 800
                // with margins of 10 each gives 780, then 763 with a 17 scrollbar. A page width of
                // 0 makes the decimal division below throw.
                allowableTransverseWidth = windowTransverseWidth
                                           - (decimal)(defaultMargin.Left)
                                           - (decimal)(defaultMargin.Right);
                if (this.m_previewPane.PreviewInfo.TotalPage > 1)
                {
                    allowableTransverseWidth -= (decimal)SystemParameters.VerticalScrollBarWidth;
                    isScrollBarDisplay = true;
                }

                // 画像の横幅のズーム率100%
                scale = allowableTransverseWidth / (decimal)size.Width;

                // 画面の縦幅
                decimal windowlongitudinalWidth = (decimal)this.m_previewPane.ActualHeight;

                // 画像の縦幅
                decimal longitudinalWidth = 0;

                defaultMargin = CDtPreviewConstants.DEFAULT_MARGIN;
                // The toolbar is also removed here, because the pane's height includes it.
                longitudinalWidth = windowlongitudinalWidth
                                    - (decimal)(defaultMargin.Top)
                                    - (decimal)(defaultMargin.Bottom)
                                    - (decimal)this.m_previewPane.m_controlToolBarArea.ActualHeight;

                // 画像の縦幅のズーム率100%
                if (i_magnification == DtZoomSettingType.FitPage)
                {
                    // FitPage takes the smaller of the width fit and the height fit, so the
                    // whole page is visible. A page height of 0 throws here.
                    decimal scale2 = longitudinalWidth / (decimal)size.Height;

                    // 画像の横幅と縦幅の小さいほうに100%に合わせる
                    scale = Math.Min(scale, scale2);
                }
                // スクロールバーの表示がない時に、ズーム率100%表示にすると、表示されない画像がでるので、
                // そのときは、スクロールバーありにあわせて、縮小する
                else if (!isScrollBarDisplay && longitudinalWidth < (decimal)size.Height * scale)
                {
                    // Example: a single 600x900 page with 780 available gives 1.3. Its scaled
                    // height of 1170 exceeds an available height of 680, so 17 is reserved for the
                    // scrollbar: 763/600 ≈ 1.2716, later floored to 1.27.
                    allowableTransverseWidth -= (decimal)SystemParameters.VerticalScrollBarWidth;
                    scale = allowableTransverseWidth / (decimal)size.Width;
                }
            }

            // Every mode is clamped to the range 0.05 to 2.0, then to the slider maximum (a
            // percent, so it is divided by 100). GetPageSpace and getImageGridMargin test for
            // exactly 0.05 to detect a page held at this lower limit.
            decimal minLimitZoomRate = new decimal(0.05);
            decimal maxLimitZoomRate = new decimal(2);
            if (scale < minLimitZoomRate)
            {
                scale = minLimitZoomRate;
            }
            else if (maxLimitZoomRate < scale)
            {
                scale = maxLimitZoomRate;
            }

            decimal sliderMaxZoomRate = (decimal)this.m_previewPane.ToolBar.ZoomSliderData.MaxZoomRate
                                        / new decimal(100.0);
            if (sliderMaxZoomRate < scale)
            {
                scale = sliderMaxZoomRate;
            }

            if (i_magnification != DtZoomSettingType.Arbitrary)
            {
                // Fitted scales are floored to a whole percent, so 1.2716 becomes 1.27. Arbitrary
                // values skip this step.
                scale = Math.Floor(scale * new decimal(100.0)) / new decimal(100);
            }

            return (double)scale;
        }

        /// <summary>
        /// ページ間のスペースを取得する
        /// </summary>
        /// <param name="i_pageNumber">スペースを取得する対象のページ番号</param>
        /// <returns>ページ間のスペース</returns>
        public double GetPageSpace(int i_pageNumber)
        {
            // An out-of-range index, missing sizes or an empty size give a slot of 0, so callers
            // can loop up to TotalPage without checking each page.
            IList<Size> cropBoxes = this.m_previewPane.ControlData.ImageSize;
            double space = 0;

            if (cropBoxes == null || cropBoxes.Count == 0 || cropBoxes.Count <= i_pageNumber || i_pageNumber < 0)
            {
                return space;
            }

            Size cropBox = cropBoxes[i_pageNumber];

            if (!cropBox.IsEmpty)
            {
                space = this.GetPageSpace(cropBox);
            }

            return space;
        }

        /// <summary>
        /// ページ間のスペースを取得する
        /// </summary>
        /// <param name="i_cropBox">ページサイズ: 出力されたトリムボックスの大きさ</param>
        /// <returns>ページ間のスペース</returns>
        public double GetPageSpace(Size i_cropBox)
        {
            double space = 0;

            if (!i_cropBox.IsEmpty || (int)this.m_previewPane.PreviewInfo.ZoomType == -1)
            {
                double cropBoxScale = this.GetPageScale(i_cropBox);

                double width = i_cropBox.Width * cropBoxScale;
                double height = i_cropBox.Height * cropBoxScale;
                double width_margin = width;
                int angle = this.m_previewPane.ControlData.RotateAngle;

                if (angle == 90 || angle == 270)
                {
                    // The slot is the page's on-screen height plus top and bottom margins; when
                    // rotated 90 or 270, the scaled width serves as that height. width_margin
                    // keeps the on-screen width for the scrollbar tests below.
                    space = width + CDtPreviewConstants.DEFAULT_MARGIN.Top
                            + CDtPreviewConstants.DEFAULT_MARGIN.Bottom;

                    width_margin = height;
                }
                else
                {
                    space = height + CDtPreviewConstants.DEFAULT_MARGIN.Top
                            + CDtPreviewConstants.DEFAULT_MARGIN.Bottom;
                }

                double viewportHeight = this.m_previewPane.m_imageViewer.ActualHeight;
                bool yScrollerDisplayFlag = false;

                // When a horizontal scrollbar is expected, it takes viewer height away from the
                // minimum slot.
                if (this.m_previewPane.PreviewInfo.ZoomType == DtZoomSettingType.Arbitrary)
                {
                    // In Arbitrary mode a horizontal scrollbar appears when the page plus MarginWidth
                    // is wider than the viewer less any vertical scrollbar. A width of 0, before
                    // the first layout, never counts.
                    double viewportWidth = this.m_previewPane.m_imageViewer.ActualWidth;

                    if (this.m_previewPane.m_imageViewer.VerticalScrollBarVisibility
                        == ScrollBarVisibility.Visible)
                    {
                        viewportWidth -= SystemParameters.VerticalScrollBarWidth;
                    }

                    if (viewportWidth > 0 && viewportWidth < width_margin
                                                + CDtPreviewConstants.MarginWidth)
                    {
                        yScrollerDisplayFlag = true;
                    }
                }
                else if (cropBoxScale == 0.05 &&
                         this.m_previewPane.m_imageViewer.ViewportWidth <
                         width_margin + CDtPreviewConstants.MarginWidth)
                {
                    yScrollerDisplayFlag = true;
                }

                if (yScrollerDisplayFlag)
                {
                    viewportHeight -= SystemParameters.HorizontalScrollBarHeight;
                }

                // Each slot is at least one viewport tall. For example, a 500-high page with
                // margins of 10 (520 in all) in a 700-high viewer gets a slot of 700.
                if (space < viewportHeight)
                {
                    space = viewportHeight;
                }
            }

            return space;
        }

        /// <summary>
        /// スライダ値を整形
        /// </summary>
        /// <param name="i_zoomRate">スライダ値</param>
        /// <returns>整形値</returns>
        public int RoundZoomRate(int i_zoomRate)
        {
            // Only values above the slider maximum are capped; zero and negative values pass
            // through unchanged.
            int zoomRate = i_zoomRate;

            if (i_zoomRate > this.m_previewPane.ToolBar.ZoomSliderData.MaxZoomRate)
            {
                zoomRate = this.m_previewPane.ToolBar.ZoomSliderData.MaxZoomRate;
            }

            return zoomRate;
        }

        /// <summary>
        /// ImageGridのマージンを取得
        /// </summary>
        /// <param name="i_cropBox">ページサイズ: 出力されたトリムボックスの大きさ</param>
        /// <returns>マージン</returns>
        private Thickness getImageGridMargin(Size i_cropBox)
        {
            // When rotated, width_margin and height_margin are swapped so the checks use the
            // on-screen size. width and height stay in page orientation until the centring step,
            // which swaps them itself.
            double cropBoxScale = this.GetPageScale(i_cropBox);

            double width = i_cropBox.Width * cropBoxScale;
            double height = i_cropBox.Height * cropBoxScale;
            double width_margin = width;
            double height_margin = height;
            int angle = this.m_previewPane.ControlData.RotateAngle;

            if (angle == 90 || angle == 270)
            {
                width_margin = height;
                height_margin = width;
            }

            bool yScrollerDisplayFlag = false;
            bool xScrollerDisplayFlag = false;

            // A single page sets both flags when its height plus margins exceeds the viewer
            // height. It sets only yScrollerDisplayFlag when it fits only without a horizontal
            // scrollbar. For example, with a viewer of 700, a 17 scrollbar and 690 needed, 690 <
            // 700 fits but 683 does not. Multi-page layouts set both flags.
            if (this.m_previewPane.PreviewInfo.TotalPage == 1)
            {
                if (this.m_previewPane.m_imageViewer.ActualHeight
                    < height_margin + CDtPreviewConstants.DEFAULT_MARGIN.Top
                    + CDtPreviewConstants.DEFAULT_MARGIN.Bottom)
                {
                    yScrollerDisplayFlag = true;
                    xScrollerDisplayFlag = true;
                }
                else if (this.m_previewPane.m_imageViewer.ActualHeight
                             - SystemParameters.HorizontalScrollBarHeight
                         < height_margin + CDtPreviewConstants.DEFAULT_MARGIN.Top
                         + CDtPreviewConstants.DEFAULT_MARGIN.Bottom)
                {
                    yScrollerDisplayFlag = true;
                }
            }
            else
            {
                yScrollerDisplayFlag = true;
                xScrollerDisplayFlag = true;
            }

            bool scrollerOverflow = false;
            bool widthOverflow = false;

            // These checks are skipped while the viewer width is 0, before its first layout.
            // widthOverflow means the page plus MarginWidth is wider than the viewer.
            // scrollerOverflow also covers a page that fits only without a vertical scrollbar.
            if (this.m_previewPane.m_imageViewer.ActualWidth > 0)
            {
                if (this.m_previewPane.m_imageViewer.ActualWidth
                    < width_margin + CDtPreviewConstants.MarginWidth)
                {
                    scrollerOverflow = true;
                    widthOverflow = true;
                }
                else if (this.m_previewPane.m_imageViewer.ActualWidth
                             - SystemParameters.VerticalScrollBarWidth
                         < width_margin + CDtPreviewConstants.MarginWidth)
                {
                    scrollerOverflow = true;
                }
            }

            // Hidden rather than Disabled leaves the viewer able to scroll in that direction while
            // the bar is not drawn.
            if (xScrollerDisplayFlag)
            {
                this.m_previewPane.m_imageViewer.VerticalScrollBarVisibility
                    = ScrollBarVisibility.Visible;
            }
            else if (yScrollerDisplayFlag && widthOverflow)
            {
                this.m_previewPane.m_imageViewer.VerticalScrollBarVisibility
                    = ScrollBarVisibility.Visible;
            }
            else
            {
                this.m_previewPane.m_imageViewer.VerticalScrollBarVisibility
                    = ScrollBarVisibility.Hidden;
            }

            bool xScrollerExist = false;

            // In Arbitrary mode the horizontal check uses the width left after the vertical scrollbar
            // chosen above, so it must come after that choice.
            if (this.m_previewPane.PreviewInfo.ZoomType == DtZoomSettingType.Arbitrary)
            {
                double viewportWidth = this.m_previewPane.m_imageViewer.ActualWidth;

                if (this.m_previewPane.m_imageViewer.VerticalScrollBarVisibility
                    == ScrollBarVisibility.Visible)
                {
                    viewportWidth -= SystemParameters.VerticalScrollBarWidth;
                }

                if (viewportWidth > 0 && viewportWidth < width_margin
                                                + CDtPreviewConstants.MarginWidth)
                {
                    xScrollerExist = true;
                }
            }
            else
            {
                // Outside Arbitrary, a horizontal scrollbar is considered only when the scale sits
                // at the 0.05 lower limit.
                if (cropBoxScale == 0.05)
                {
                    if (widthOverflow)
                    {
                        xScrollerExist = true;
                    }
                    else if (xScrollerDisplayFlag && scrollerOverflow)
                    {
                        xScrollerExist = true;
                    }
                }
            }

            if (xScrollerExist)
            {
                if (this.m_previewPane.m_imageViewer.HorizontalScrollBarVisibility
                    != ScrollBarVisibility.Visible)
                {
                    this.m_previewPane.m_imageViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
            }
            else if (this.m_previewPane.m_imageViewer.HorizontalScrollBarVisibility
                     != ScrollBarVisibility.Hidden)
            {
                this.m_previewPane.m_imageViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }

            // UpdateLayout applies the new scrollbar visibilities, so the image grid sizes read
            // below are current. The inner panel's scroll flags are read before the layout pass
            // and written back after it, so whatever that pass assigns to them is undone.
            bool canVerticallyScroll = this.m_previewPane.m_innerPanel.CanVerticallyScroll;
            bool canHorizontallyScroll = this.m_previewPane.m_innerPanel.CanHorizontallyScroll;

            this.m_previewPane.m_imageViewer.UpdateLayout();

            this.m_previewPane.m_innerPanel.CanVerticallyScroll = canVerticallyScroll;
            this.m_previewPane.m_innerPanel.CanHorizontallyScroll = canHorizontallyScroll;

            Thickness margin = CDtPreviewConstants.DEFAULT_MARGIN;

            // The gap between the grid and the page's on-screen size is split between opposite
            // sides, pulling the margins in to centre the page. For example, a 900-wide grid and a
            // 600-wide page give a gap of 300, so Left and Right each drop by 150.
            double widthDifference = this.m_previewPane.m_imageGrid.ActualWidth - width;
            double heightDifference = this.m_previewPane.m_imageGrid.ActualHeight - height;

            if (angle == 90 || angle == 270)
            {
                widthDifference = this.m_previewPane.m_imageGrid.ActualWidth - height;
                heightDifference = this.m_previewPane.m_imageGrid.ActualHeight - width;
            }

            margin.Left -= widthDifference / 2;
            margin.Right -= widthDifference / 2;
            margin.Top -= heightDifference / 2;
            margin.Bottom -= heightDifference / 2;

            // If the page is shorter than the viewport (less a horizontal scrollbar when one is
            // shown) minus the margins, top and bottom are raised to centre it. For example, a
            // viewport of 700, a page of 500 and margins of 10 add (700-500)/2-10 = 90 to each
            // side.
            double viewportSpace = this.m_previewPane.m_imageViewer.ActualHeight;

            if (xScrollerExist)
            {
                viewportSpace -= SystemParameters.HorizontalScrollBarHeight;
            }

            if (height_margin < viewportSpace - CDtPreviewConstants.DEFAULT_MARGIN.Top
                - CDtPreviewConstants.DEFAULT_MARGIN.Bottom)
            {
                margin.Top += ((viewportSpace - height_margin) / 2 - CDtPreviewConstants.DEFAULT_MARGIN.Top);
                margin.Bottom += ((viewportSpace - height_margin) / 2 - CDtPreviewConstants.DEFAULT_MARGIN.Bottom);
            }

            // Each side is rounded up to a whole unit; negative values move toward zero, so -150.5
            // becomes -150.
            margin.Top = Math.Ceiling(margin.Top);
            margin.Bottom = Math.Ceiling(margin.Bottom);
            margin.Left = Math.Ceiling(margin.Left);
            margin.Right = Math.Ceiling(margin.Right);
            return margin;
        }

        /// <summary>
        /// InnerPanelの指定位置にスクロール
        /// </summary>
        /// <param name="i_pageSpace">スクロール対象のページのページ間スペース</param>
        private void scrollToSpecification(double i_pageSpace)
        {
            // Both offset-changed flags are cleared before the scroll offsets are set below.
            this.m_previewPane.m_innerPanel.IsHorizontalOffsetChanged = false;
            this.m_previewPane.m_innerPanel.IsVerticalOffsetChanged = false;
            double scrollTo = double.NaN;

            // The horizontal position is restored from ManualHorizontalOffset unchanged.
            if (this.m_previewPane.m_innerPanel.CanHorizontallyScroll)
            {
                scrollTo = this.m_previewPane.m_innerPanel.ManualHorizontalOffset;
                this.m_previewPane.m_imageViewer.ScrollToHorizontalOffset(scrollTo);
            }

            if (this.m_previewPane.m_innerPanel.CanVerticallyScroll)
            {
                // The vertical offset is scaled by the zoom, shifted by the slots above, then
                // clamped to the range 0 to ScrollableHeight. For example, an offset of 40 at zoom
                // 150 with 1400 above gives 1460, which is cut to 1300 if that is the scrollable
                // height.
                scrollTo = this.m_previewPane.m_innerPanel.ManualVerticalOffset;
                scrollTo = scrollTo *
                           this.m_previewPane.PreviewInfo.Zoom / 100.0 + i_pageSpace;

                if (scrollTo > this.m_previewPane.m_imageViewer.ScrollableHeight)
                {
                    scrollTo = this.m_previewPane.m_imageViewer.ScrollableHeight;
                }
                else if (scrollTo < 0)
                {
                    scrollTo = 0;
                }

                this.m_previewPane.m_imageViewer.ScrollToVerticalOffset(scrollTo);
            }
        }

        /// <summary>
        /// ページ倍率変更時のハンドラ処理
        /// </summary>
        private void changePageZoomEventHandler()
        {
            IList<Size> cropBoxes = this.m_previewPane.ControlData.ImageSize;

            // SelectPage counts from one here, so valid values are 1 to cropBoxes.Count; any other
            // value means nothing is written or reported.
            if (cropBoxes == null || cropBoxes.Count == 0 ||
                cropBoxes.Count < this.m_previewPane.PreviewInfo.SelectPage ||
                this.m_previewPane.PreviewInfo.SelectPage <= 0)
            {
                return;
            }

            // Fitted modes write the computed percent back into Zoom before it is reported; Arbitrary
            // keeps the user's value.
            if (this.m_previewPane.PreviewInfo.ZoomType != DtZoomSettingType.Arbitrary)
            {
                this.m_previewPane.PreviewInfo.Zoom =
                    this.getProspectScale(cropBoxes[this.m_previewPane.PreviewInfo.SelectPage - 1]);
            }

            this.ChangePageZoomEventHandler(this.m_previewPane.PreviewInfo.ZoomType, this.m_previewPane.PreviewInfo.Zoom);
        }

        /// <summary>
        /// 表示状態から算出した自動計算用のズーム率算出
        /// </summary>
        /// <param name="i_cropBox">ページサイズ: 出力されたトリムボックスの大きさ</param>
        /// <returns>自動計算用のズーム率</returns>
        private int getProspectScale(Size i_cropBox)
        {
            // Truncates the scale to a whole percent, so 0.75 gives 75. Fitted modes store this
            // value in Zoom.
            return Convert.ToInt32(
                Math.Floor(this.GetPageScale(i_cropBox) * (double)100), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// innerPanelのサイズ設定
        /// </summary>
        private void setInnerPanelSize()
        {
            // Layout is brought up to date before GetPageSpace and getInnerPanelWidth read the
            // viewer's actual sizes.
            this.m_previewPane.m_imageViewer.UpdateLayout();

            double pageSpaceTotal = 0;

            // The extent height is the sum of every page's slot, so the scroll range covers all
            // stacked pages. The extent width comes from the selected page alone.
            for (int page = 0; page < this.m_previewPane.PreviewInfo.TotalPage; page++)
            {
                pageSpaceTotal += this.GetPageSpace(page);
            }

            this.m_previewPane.m_innerPanel.SetExtentSize(new Size(
                                                   this.getInnerPanelWidth(this.m_previewPane.PreviewInfo.SelectPage - 1), pageSpaceTotal));
        }

        /// <summary>
        /// innerPanelの横幅を計算
        /// </summary>
        /// <param name="i_selectedPageNumber">計算対象のページ番号</param>
        /// <returns>横幅</returns>
        private double getInnerPanelWidth(int i_selectedPageNumber)
        {
            // An out-of-range index or missing sizes give a width of 0.
            IList<Size> cropBoxes = this.m_previewPane.ControlData.ImageSize;

            double innerPanelWidth = 0;

            if (cropBoxes == null || cropBoxes.Count == 0 || cropBoxes.Count <= i_selectedPageNumber ||
                i_selectedPageNumber < 0)
            {
                return innerPanelWidth;
            }

            Size cropBox = cropBoxes[i_selectedPageNumber];

            if (cropBox != Size.Empty)
            {
                double cropBoxScale = this.GetPageScale(cropBox);
                double width = cropBox.Width * cropBoxScale;
                double height = cropBox.Height * cropBoxScale;
                int angle = this.m_previewPane.ControlData.RotateAngle;
                double viewportHeight = 0;

                // An angle with angle % 180 == 90 is treated as rotated, so the on-screen width is
                // the scaled height. viewportHeight is the page's on-screen height plus margins;
                // the single-page test below uses it to decide whether a vertical scrollbar will
                // appear.
                if (angle % 180 == 90)
                {
                    innerPanelWidth = height + CDtPreviewConstants.MarginWidth;

                    viewportHeight = width + CDtPreviewConstants.DEFAULT_MARGIN.Top
                                     + CDtPreviewConstants.DEFAULT_MARGIN.Bottom;
                }
                else
                {
                    innerPanelWidth = width + CDtPreviewConstants.MarginWidth;

                    viewportHeight = height + CDtPreviewConstants.DEFAULT_MARGIN.Top
                                     + CDtPreviewConstants.DEFAULT_MARGIN.Bottom;
                }

                // A panel narrower than the viewer is widened to the viewer width less a vertical
                // scrollbar. This always happens with several pages, and with a single page only
                // when it is taller than the viewer, the same test getImageGridMargin uses to show
                // that bar. For example, a viewer of 1000, a scrollbar of 17 and a page plus
                // MarginWidth of 620 give 983.
                if (innerPanelWidth < this.m_previewPane.m_imageViewer.ActualWidth)
                {
                    if (this.m_previewPane.PreviewInfo.TotalPage == 1)
                    {
                        if (this.m_previewPane.m_imageViewer.ActualHeight < viewportHeight &&
                            innerPanelWidth < this.m_previewPane.m_imageViewer.ActualWidth -
                            SystemParameters.VerticalScrollBarWidth)
                        {
                            innerPanelWidth = this.m_previewPane.m_imageViewer.ActualWidth -
                                              SystemParameters.VerticalScrollBarWidth;
                        }
                    }
                    else
                    {
                        if (innerPanelWidth < this.m_previewPane.m_imageViewer.ActualWidth -
                            SystemParameters.VerticalScrollBarWidth)
                        {
                            innerPanelWidth = this.m_previewPane.m_imageViewer.ActualWidth -
                                              SystemParameters.VerticalScrollBarWidth;
                        }
                    }
                }
            }

            return Math.Ceiling(innerPanelWidth);
        }
    }
}
