using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtZoomMode = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtZoomMode;
    /// <summary>
    /// CDtPreviewItemsControlPanelクラス
    /// </summary>
    public class CDtPreviewItemsControlPanel : VirtualizingPanel, IScrollInfo
    {
        #region private変数

        /// <summary>
        /// 画面をスクロール可能にするかどうかを表すフラグ
        /// </summary>
        private bool m_canUpdateOffset;

        /// <summary>
        /// 表示領域の最初の項目の通し番号
        /// </summary>
        private int m_visibleTopItemIndex;

        /// <summary>
        /// 位置調整用オブジェクト
        /// </summary>
        private TranslateTransform m_transform;

        /// <summary>
        /// 表示範囲内の項目のインデックス
        /// </summary>
        private Int32Collection m_visibleItemIndex;

        #endregion private変数

        #region IScrollInfo情報

        /// <summary>
        /// X軸のスクロールが可能かどうかを表す値
        /// </summary>
        private bool _canHorizontallyScroll;

        /// <summary>
        /// Y軸のスクロールが可能かどうかを表す値
        /// </summary>
        private bool _canVerticallyScroll;

        /// <summary>
        /// 全項目の高さの和
        /// </summary>
        private double _extentHeight;

        /// <summary>
        /// 0座標の横幅
        /// </summary>
        private double _extentWidth;

        /// <summary>
        /// 水平方向のスクロールのオフセット
        /// </summary>
        private double _horizontalOffset;

        /// <summary>
        /// 垂直方向のスクロールのオフセット
        /// </summary>
        private double _verticalOffset;

        /// <summary>
        /// 格納しているインターフェース
        /// </summary>
        private ScrollViewer _scrollOwner;

        /// <summary>
        /// ビュー領域の高さ
        /// </summary>
        private double _viewportHeight;

        /// <summary>
        /// ビュー領域の幅
        /// </summary>
        private double _viewportWidth;

        #endregion IScrollInfo情報

        /// <summary>
        /// １ページスクロールにしめる割合
        /// </summary>
        private const double SCROLL_ONE_PAGE_RATE = 0.9;

        #region コンストラクタ

        /// <summary>
        /// 初期化
        /// </summary>
        public CDtPreviewItemsControlPanel()
        {
            // Offsets may change from the start; StopUpdateOffset clears this flag, and then every
            // SetHorizontalOffset and SetVerticalOffset call, including the rounding calls made
            // during layout, has no effect until StartUpdateOffset sets it again.
            m_canUpdateOffset = true;
            // The panel scrolls by moving itself: this transform receives the negated horizontal
            // and vertical offsets, while the children stay arranged at their unscrolled layout
            // positions. As a RenderTransform it only changes rendering and starts no layout pass,
            // so the offset setters call InvalidateMeasure themselves to recompute the visible
            // items.
            m_transform = new TranslateTransform();
            this.RenderTransform = m_transform;
            // Starts empty, so the first MeasureOverride finds no previously visible items to
            // switch off when it compares against the newly computed set.
            m_visibleItemIndex = new Int32Collection(0);
        }

        #endregion コンストラクタ

        /// <summary>
        /// このオブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>このオブジェクトの文字列表現</returns>
        public override string ToString()
        {
            // Lists the scroll fields together with the transform's Y, which in WholePage zoom can
            // differ from minus VerticalOffset, so both positions appear side by side in one
            // string.
            return String.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} CanHorizontallyScroll: {1} CanVerticallyScroll: {2} " +
                "ExtentHeight: {3} ExtentWidth: {4} HorizontalOffset: {5} " +
                "VerticalOffset: {6} VerticalTranslateTransform: {7} ScrollOwner: {8} " +
                "ViewportHeight: {9} ViewportWidth: {10} ",
                base.ToString(),
                this._canHorizontallyScroll,
                this._canVerticallyScroll,
                this._extentHeight,
                this._extentWidth,
                this._horizontalOffset,
                this._verticalOffset,
                this.m_transform.Y,
                this._scrollOwner,
                this._viewportHeight,
                this._viewportWidth);
        }

        #region パブリックメソッド

        /// <summary>
        /// プレビュー項目が表示領域内に完全に表示されているかどうかを取得する。
        /// </summary>
        /// <param name="i_imageNo">画像の通し番号</param>
        /// <returns>プレビュー項目が表示領域内に完全に表示されていればtrue、表示されていなければfalse</returns>
        public bool IsItemVisible(int i_imageNo)
        {
            Boolean result = false;
            try
            {
                // The end entry is written in the finally block, so a call whose start is logged
                // also logs its end when one of the exceptions below is thrown.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // The viewer, its PreviewData and the item list are all required; if any of them
                // is null the method throws InvalidOperationException instead of returning false.
                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null &&
                    viewer.PreviewData != null &&
                    viewer.PreviewData.PreviewInfoList != null)
                {
                    // i_imageNo is 1-based and becomes an index by subtracting 1; Int32.MinValue
                    // is refused first because that subtraction would wrap around to
                    // Int32.MaxValue in an unchecked context.
                    if (i_imageNo == Int32.MinValue)
                    {
                        ArgumentOutOfRangeException argOutOfRangeEx =
                            new ArgumentOutOfRangeException("i_imageNo", "i_imageNo must be greater than Int32.MinValue");
                        CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                        throw argOutOfRangeEx;
                    }

                    int index = i_imageNo - 1;

                    // プレビューアイテムの表示座標とサイズからプレビューアイテムの矩形を生成する
                    ObservableCollection<CDtPreviewItemData> infoList = viewer.PreviewData.PreviewInfoList;
                    // Only numbers from 1 to Count with a non-null entry pass; with 10 items, 0,
                    // 11 or a number pointing at a null entry throw ArgumentOutOfRangeException
                    // rather than returning false.
                    if (0 <= index && index < infoList.Count && infoList[index] != null)
                    {
                        // プレビューアイテムの表示座標がフィールドで保持している描画ベースの仮想座標を考慮していないので、
                        // その分の計算は行う。
                        // そのために、直接calculateInnerOffsetで取得する。
                        Point point = this.calculateLayoutedPageOffset(index, null);
                        // The whole item box, margins included, is tested, not only the image
                        // inside it.
                        Size size = new Size(infoList[index].Width, infoList[index].Height);
                        Rect resultRect = new Rect(point, size);

                        // プレビューアイテムが表示領域内に表示されているかどうかを判定する
                        Rect viewportRect = this.GetViewport();
                        // Always demands full visibility within the 1-unit tolerance of isVisible,
                        // so an item taller or wider than the viewport by more than that never
                        // counts as visible here and ScrollToItem always scrolls to it.
                        result = isVisible(resultRect, viewportRect, true);
                    }
                    else
                    {
                        ArgumentOutOfRangeException argOutOfRangeEx = new ArgumentOutOfRangeException("i_imageNo");
                        CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                        throw argOutOfRangeEx;
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// プレビュー用ページが表示領域内に表示されているかどうかを取得する。
        /// </summary>
        /// <param name="i_imageNo">画像番号</param>
        /// <param name="i_pageIndexOnImage">対象が存在する画像番号の項目群の中のインデックス</param>
        /// <param name="i_isAllVisible">真ならすべて描画領域内に表示されているか、偽なら一部が表示領域内に表示されているかを取得する</param>
        /// <returns>プレビュー用ページが表示領域内に表示されていればtrue、表示されていなければfalseを返す</returns>
        public bool IsSelectableItemVisible(int i_imageNo, int i_pageIndexOnImage, bool i_isAllVisible)
        {
            Boolean result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // プレビューアイテムの表示座標とサイズからプレビューアイテムの矩形を生成する
                Rect viewportRect = this.GetViewport();
                // Tests against the area the transform currently shows, as given by GetViewport;
                // the four-argument overload accepts any rectangle, which ScrollToSelectableItem
                // uses to test a view placed at the image top.
                result = this.IsSelectableItemVisible(i_imageNo, i_pageIndexOnImage, viewportRect, i_isAllVisible);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 指定した表示領域内でプレビュー用ページが表示されているかどうかを取得する。
        /// </summary>
        /// <param name="i_imageNo">画像番号</param>
        /// <param name="i_pageIndexOnImage">頁のインデックス</param>
        /// <param name="i_areaRect">取得する表示領域</param>
        /// <param name="i_isAllVisible">真ならすべて描画領域内に表示されているか、偽なら一部が表示領域内に表示されているかを取得する</param>
        /// <returns>プレビュー用ページが表示領域内に表示されていればtrue、表示されていなければfalseを返す</returns>
        public bool IsSelectableItemVisible(int i_imageNo, int i_pageIndexOnImage, Rect i_areaRect, bool i_isAllVisible)
        {
            Boolean result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // As in IsItemVisible, a null viewer, PreviewData or list ends in
                // InvalidOperationException.
                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null &&
                    viewer.PreviewData != null &&
                    viewer.PreviewData.PreviewInfoList != null)
                {
                    // Same 1-based conversion and Int32.MinValue guard as IsItemVisible.
                    if (i_imageNo == Int32.MinValue)
                    {
                        ArgumentOutOfRangeException argOutOfRangeEx =
                            new ArgumentOutOfRangeException("i_imageNo", "i_imageNo must be greater than Int32.MinValue");
                        CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                        throw argOutOfRangeEx;
                    }

                    int index = i_imageNo - 1;

                    ObservableCollection<CDtPreviewItemData> infoList = viewer.PreviewData.PreviewInfoList;
                    // 存在しない画像番号が指定された場合は例外
                    CDtPreviewItemData itemData = null;
                    // The image number range check matches IsItemVisible: 1..Count with a non-null
                    // entry, otherwise ArgumentOutOfRangeException.
                    if (0 <= index && index < infoList.Count && infoList[index] != null)
                    {
                        itemData = viewer.PreviewData.PreviewInfoList[index];
                    }
                    else
                    {
                        ArgumentOutOfRangeException argOutOfRangeEx = new ArgumentOutOfRangeException("i_imageNo");
                        CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                        throw argOutOfRangeEx;
                    }

                    // 画像番号に存在するページを選択した後はサムネイルビューを表示するように表示範囲内の頁を取得
                    CDtSelectablePageData selectablePageData = null;
                    // When the image has no SelectablePageList the page lookup is skipped,
                    // selectablePageData stays null and the method returns false without throwing;
                    // only a page index outside an existing list throws.
                    if (itemData != null && itemData.SelectablePageList != null)
                    {
                        if (0 <= i_pageIndexOnImage && i_pageIndexOnImage < itemData.SelectablePageList.Count)
                        {
                            selectablePageData = itemData.SelectablePageList[i_pageIndexOnImage];
                        }
                        else
                        {
                            ArgumentOutOfRangeException argOutOfRangeEx = 
                                new ArgumentOutOfRangeException("i_pageIndexOnImage");
                            CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                            throw argOutOfRangeEx;
                        }
                    }
                    if (selectablePageData != null)
                    {
                        // プレビューアイテムの表示座標とサイズからプレビューアイテムの矩形を生成する
                        Rect itemRect = new Rect();
                        // The page rectangle takes the page's own width and height; its position
                        // is computed separately, not taken from the page data alone.
                        itemRect.Height = selectablePageData.Height;
                        itemRect.Width = selectablePageData.Width;

                        // プレビューアイテムの表示座標がフィールドで保持している描画ベースの仮想座標を考慮していないので、
                        // その分の計算は行う。
                        // そのために、直接calculateInnerOffsetで取得する。
                        Point point = this.calculateSelectablePageOffset(index, i_pageIndexOnImage);
                        // The position comes from calculateSelectablePageOffset, which adds to the
                        // image's layout point the image margin, the page's X and Y inside the
                        // image and, in WholePage zoom, the centering of the image. i_isAllVisible
                        // then chooses between full containment and any overlap in isVisible.
                        itemRect.X = point.X;
                        itemRect.Y = point.Y;

                        // プレビューアイテムが表示領域内に表示されているかどうかを判定する
                        result = isVisible(itemRect, i_areaRect, i_isAllVisible);
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 表示領域のX座標、Y座標、X軸のサイズ、Y軸のサイズを取得する
        /// </summary>
        /// <returns>表示領域のX座標、Y座標、X軸のサイズ、Y軸のサイズ</returns>
        public Rect GetViewport()
        {
            // Builds the visible area in layout coordinates: X and Y are the absolute values of
            // the transform, which the offset setters keep at minus the applied offsets, and the
            // size is the viewport stored by updateScrollInfo. For example, after
            // SetVerticalOffset(1200, true) with a 1000-high viewport and a large enough extent
            // the result is (0, 1200, width, 1000). In WholePage zoom it follows the transform, so
            // it can differ from VerticalOffset.
            Rect viewport = Rect.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // 表示座標を負にしないことに決めたので、位置調整用オブジェクトの値は負の非常にあるので絶対値にして計算する。
                viewport = new Rect( Math.Abs(m_transform.X),
                                     Math.Abs(m_transform.Y),
                                     this._viewportWidth,
                                     this._viewportHeight);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return viewport;
        }

        /// <summary>
        /// 表示領域の先頭項目を取得する。
        /// </summary>
        /// <returns>表示領域の左上に一番近い項目の画像の通し番号</returns>
        public int GetVisibleTopItemNo()
        {
            Int32 result = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // m_visibleTopItemIndex is the 0-based first visible item recorded by
                // measureOverrideCore, so this returns a 1-based number; before any measure with
                // visible items the field is still 0 and the result is 1. PageDown, PageUp,
                // SetVerticalOffset and GetHitPreviewItemIndex subtract 1 again to get an index.
                result = this.m_visibleTopItemIndex + 1;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// スクロール表示を行います。
        /// </summary>
        /// <param name="i_imageNo">画像の通し番号</param>
        /// <param name="i_isForcedScrollToPageTop">真なら画像全体が表示領域内にあっても、画像の先頭に移動する</param>
        public void ScrollToItem(int i_imageNo, Boolean i_isForcedScrollToPageTop)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null &&
                    viewer.PreviewData != null &&
                    viewer.PreviewData.PreviewInfoList != null)
                {
                    // Only numbers from 1 to Count are accepted; 0, negative numbers and numbers
                    // past the end throw ArgumentOutOfRangeException.
                    if (0 < i_imageNo && i_imageNo <= viewer.PreviewData.PreviewInfoList.Count)
                    {
                        Boolean isScroll = false;
                        // isScroll is true when the item is already fully visible, and then
                        // nothing moves; when i_isForcedScrollToPageTop is true the check is
                        // skipped and the method always scrolls to the item.
                        if (!i_isForcedScrollToPageTop)
                        {
                            // 画像/頁全体が表示領域内にあるならスクロールしない
                            isScroll = this.IsItemVisible(i_imageNo);
                        }
                        if (!isScroll)
                        {
                            // スクロール表示
                            Int32 index = i_imageNo - 1;
                            // The target is the item's layout top-left, so its top-left edge is
                            // brought to the viewport's top-left corner, limited by the clamping
                            // in the two setters. Passing true to SetVerticalOffset skips the
                            // WholePage remapping, so transform and scroll bar both move exactly
                            // to that page top.
                            Point offset = calculateLayoutedPageOffset(index, null);

                            // 縦スクロールを行う
                            // ヨコスクロールバーが表示されていると、高さの見積が異なるため調整する
                            this.SetVerticalOffset(offset.Y, true);
                            // 横スクロールを行う
                            this.SetHorizontalOffset(offset.X);
                        }
                    }
                    else
                    {
                        ArgumentOutOfRangeException argOutOfRangeEx = new ArgumentOutOfRangeException("i_imageNo");
                        CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                        throw argOutOfRangeEx;
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// プレビュー用のページへスクロール表示を行います。
        /// </summary>
        /// <param name="i_imageNo">画像番号</param>
        /// <param name="i_scrollItemIndexOnImage">プレビュー用のページが存在する画像番号の項目群の中のインデックス</param>
        /// <param name="i_isForcedScrollToPageTop">真なら画像全体が表示領域内にあっても、ページの先頭に移動する</param>
        /// <param name="i_isAllVisible">表示判定の矩形を完全に含んでいることを判定基準とするか</param>
        public void ScrollToSelectableItem(int i_imageNo, int i_scrollItemIndexOnImage, Boolean i_isForcedScrollToPageTop, Boolean i_isAllVisible)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null &&
                    viewer.PreviewData != null &&
                    viewer.PreviewData.PreviewInfoList != null)
                {
                    // Same 1..Count range as ScrollToItem.
                    if (0 < i_imageNo && i_imageNo <= viewer.PreviewData.PreviewInfoList.Count)
                    {
                        Int32 imageIndex = i_imageNo - 1;

                        Boolean isScrollToImageAreaTop = false;

                        Boolean isScrollToPageAreaTop = false;
                        // The decision runs in two steps: if the page already shows in the current
                        // viewport nothing moves; otherwise it is tested against a viewport-sized
                        // rectangle placed at the image's top-left. When forced, both flags stay
                        // false and the method scrolls straight to the page position.
                        if (!i_isForcedScrollToPageTop)
                        {
                            // 画像項目全体が表示領域内にあるならスクロールしない
                            isScrollToImageAreaTop = this.IsSelectableItemVisible(i_imageNo, i_scrollItemIndexOnImage, i_isAllVisible);

                            // プレビュー用ページが表示領域内にあるならスクロールしない
                            if (!isScrollToImageAreaTop)
                            {
                                // imageViewport stands for the view after scrolling to the image
                                // top. Example with a 1000-high viewport: a 300-high page whose
                                // top lies 600 below the image top fits in that view, so the image
                                // top becomes the target; a page whose top lies 1200 below does
                                // not fit and is scrolled to directly.
                                Point imagePoint = calculateLayoutedPageOffset(imageIndex, null);
                                Rect imageViewport = new Rect(imagePoint, new Size(this._viewportWidth, this._viewportHeight));
                                isScrollToPageAreaTop = this.IsSelectableItemVisible(i_imageNo, i_scrollItemIndexOnImage, imageViewport, i_isAllVisible);
                            }
                        }

                        // スクロールする場合
                        // 画像内に存在するプレビュー用ページを表示させるか、画像の先頭に移動する
                        if (!isScrollToImageAreaTop)
                        {
                            Point scrollOffset;
                            // isScrollToPageAreaTop false means the page would not show in a view
                            // starting at the image top, so the page's own offset becomes the
                            // top-left of the view; true means the image offset is used and the
                            // page still appears inside it.
                            if (!isScrollToPageAreaTop)
                            {
                                scrollOffset = this.calculateSelectablePageOffset(imageIndex, i_scrollItemIndexOnImage);
                            }
                            else
                            {
                                scrollOffset = this.calculateLayoutedPageOffset(imageIndex, null);
                            }
                            // 縦スクロールを行う
                            // ヨコスクロールバーが表示されていると、高さの見積が異なるため調整する
                            this.SetVerticalOffset(scrollOffset.Y, true);
                            // 横スクロールを行う
                            this.SetHorizontalOffset(scrollOffset.X);
                        }
                    }
                    else
                    {
                        ArgumentOutOfRangeException argOutOfRangeEx = new ArgumentOutOfRangeException("i_imageNo");
                        CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                        throw argOutOfRangeEx;
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 閲覧行内に近い距離にあるかどうかを取得する
        /// </summary>
        /// <param name="i_sourceImageNo">比較元となる画像の通し番号</param>
        /// <param name="i_destinationImageNo">比較先となる画像の通し番号</param>
        /// <returns>閲覧行内に近い距離にいればtrue、そうでなければfalseを返す</returns>
        public bool IsNearby(Int32 i_sourceImageNo, Int32 i_destinationImageNo)
        {
            Boolean result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Returns true when both numbers are equal, when both items sit in the same row
                // with columns at most one apart, or when their rows are exactly one apart
                // whatever the columns. Rows are built from the stored viewport size, so the
                // answer depends on how many items currently fit in a row.
                ObservableCollection<CDtPreviewItemData> infoList = null;
                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null &&
                    viewer.PreviewData != null &&
                    viewer.PreviewData.PreviewInfoList != null)
                {
                    infoList = viewer.PreviewData.PreviewInfoList;
                }
                else
                {
                    InvalidOperationException pnfEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", pnfEx.Message);
                    throw pnfEx;
                }
                // Both numbers are 1-based; Int32.MinValue is refused because subtracting 1 from
                // it would wrap around.
                if (i_sourceImageNo == Int32.MinValue)
                {
                    ArgumentOutOfRangeException argOutOfRangeEx =
                        new ArgumentOutOfRangeException("i_sourceImageNo", "i_sourceImageNo must be greater than Int32.MinValue");
                    CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                    throw argOutOfRangeEx;
                }

                if (i_destinationImageNo == Int32.MinValue)
                {
                    ArgumentOutOfRangeException argOutOfRangeEx =
                        new ArgumentOutOfRangeException("i_destinationImageNo", "i_destinationImageNo must be greater than Int32.MinValue");
                    CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                    throw argOutOfRangeEx;
                }

                // 比較元の画像が存在することを確認
                Int32 sourceIndex = i_sourceImageNo - 1;
                if (sourceIndex < 0 && !(infoList.Count > sourceIndex))
                {
                    ArgumentOutOfRangeException argOutOfRangeEx = new ArgumentOutOfRangeException("i_sourceImageNo");
                    CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                    throw argOutOfRangeEx;
                }

                // 比較先の画像が存在することを確認
                Int32 destinationIndex = i_destinationImageNo - 1;
                if (destinationIndex < 0 && !(infoList.Count > destinationIndex))
                {
                    ArgumentOutOfRangeException argOutOfRangeEx = new ArgumentOutOfRangeException("i_destinationImageNo");
                    CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                    throw argOutOfRangeEx;
                }

                // Equal numbers return true without building any rows. For other pairs
                // getItemPosition throws ArgumentOutOfRangeException when an index lies in no row,
                // such as a number past the end of the list.
                if (!i_sourceImageNo.Equals(i_destinationImageNo))
                {
                    Size measureSize = new Size(this._viewportWidth, this._viewportHeight);
                    // Rows come from the stored viewport, as in calculateLayoutedPageOffset, so
                    // they match the wrapping of the last layout pass.
                    List<CDtRowInformation> rowInformation = getRowInformation(measureSize);

                    // 比較元の画像項目の位置を取得
                    System.Drawing.Point sourceItemPosition = getItemPosition(sourceIndex, rowInformation);

                    // 比較先の画像項目の位置を取得
                    System.Drawing.Point destItemPosition = getItemPosition(destinationIndex, rowInformation);

                    // 行の位置は同じ
                    if (sourceItemPosition.Y.Equals(destItemPosition.Y) && 
                        Math.Abs(sourceItemPosition.X - destItemPosition.X) <= 1)
                    {
                        // Example with four items per row: numbers 2 and 3 are indexes 1 and 2,
                        // both in row 0 at columns 1 and 2, so they are nearby; numbers 1 and 3
                        // are two columns apart and are not.
                        result = true;
                    }
                    // 行の位置は異なる
                    else if (Math.Abs(sourceItemPosition.Y - destItemPosition.Y) == 1)
                    {
                        // Any item in the row directly above or below counts, even at the far end:
                        // with four items per row, number 1 (row 0, column 0) and number 8 (row 1,
                        // column 3) are nearby, while rows two apart never are.
                        result = true;
                    }

                }
                else
                {
                    result = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        #endregion パブリックメソッド

        #region IScrollInfo実装

        /// <summary>
        /// X軸のスクロールが可能かどうかを表す値
        /// </summary>
        public bool CanHorizontallyScroll
        {
            get
            {
                return this._canHorizontallyScroll;
            }
            set
            {
                this._canHorizontallyScroll = value;
            }
        }

        /// <summary>
        /// Y軸のスクロールが可能かどうかを表す値
        /// </summary>
        public bool CanVerticallyScroll
        {
            get
            {
                return this._canVerticallyScroll;
            }
            set
            {
                this._canVerticallyScroll = value;
            }
        }

        /// <summary>
        /// 全項目の高さの和
        /// </summary>
        public double ExtentHeight
        {
            get
            {
                return this._extentHeight;
            }

        }

        /// <summary>
        /// 0座標の横幅
        /// </summary>
        public double ExtentWidth
        {
            get
            {
                return this._extentWidth;
            }

        }

        /// <summary>
        /// 水平方向のスクロールのオフセット
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                return this._horizontalOffset;
            }

        }

        /// <summary>
        /// 垂直方向のスクロールのオフセット
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                return this._verticalOffset;
            }
        }

        /// <summary>
        /// 垂直方向の移動量
        /// </summary>
        public double VerticalTranslateTransform
        {
            get
            {
                // Reports the transform's Y, which is minus the rendered offset; in WholePage zoom
                // it can differ from minus VerticalOffset because SetVerticalOffset may move only
                // the scroll-bar offset or snap the transform to a whole page.
                return m_transform.Y;
            }
        }

        /// <summary>
        /// 格納しているインターフェース
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get
            {
                return this._scrollOwner;
            }
            set
            {
                this._scrollOwner = value;
            }
        }

        /// <summary>
        /// ビュー領域の高さ
        /// </summary>
        public double ViewportHeight
        {
            get
            {
                return this._viewportHeight;
            }

        }

        /// <summary>
        /// ビュー領域の幅
        /// </summary>
        public double ViewportWidth
        {
            get
            {
                return this._viewportWidth;
            }

        }

        /// <summary>
        /// ディスパッチャに「線を進む」スクロール コマンドを送信します。
        /// </summary>
        public void LineDown()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null)
                {
                    // Outside WholePage zoom a line step is a fixed 50 units through the
                    // one-argument SetVerticalOffset, which does nothing when the list is empty;
                    // in WholePage zoom a line step becomes a whole page through PageDown. With a
                    // null viewer nothing happens.
                    if (!viewer.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        // 絶対位置に移動。
                        this.SetVerticalOffset(this._verticalOffset + 50);
                    }
                    else
                    {
                        PageDown();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「線を左にスクロール」スクロール コマンドを送信します。
        /// </summary>
        public void LineLeft()
        {
            try
            {
                // Moves 50 units left; SetHorizontalOffset clamps at 0, so repeated calls at the
                // left edge keep the offset at 0.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // 絶対位置に移動。
                this.SetHorizontalOffset(this._horizontalOffset - 50);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「線を右にスクロール」スクロール コマンドを送信します。
        /// </summary>
        public void LineRight()
        {
            try
            {
                // Moves 50 units right; at the right edge SetHorizontalOffset holds the offset at
                // its upper limit.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // 絶対位置に移動。
                this.SetHorizontalOffset(this._horizontalOffset + 50);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「線を戻る」スクロール コマンドを送信します。
        /// </summary>
        public void LineUp()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null)
                {
                    // Mirror of LineDown: 50 units up outside WholePage zoom, one page up through
                    // PageUp in it; with a null viewer nothing happens.
                    if (!viewer.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        // 絶対位置に移動。
                        this.SetVerticalOffset(this._verticalOffset - 50);
                    }
                    else
                    {
                        PageUp();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 表示可能な最小のオブジェクトにする指定された Rect を取得します。
        /// </summary>
        /// <param name="visual">スクロールが必要な領域やコンテンツを含む Visual。</param>
        /// <param name="rectangle">スクロール先の領域。</param>
        /// <returns>
        ///  坐標空間が残りの部分だけスクロールされた後に残った、表示可能な最小のオブジェクトにする指定されたコンテンツに対する Rect
        /// </returns>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            // Returns Rect.Empty and changes no offset, so a request from the ScrollViewer to
            // bring a descendant into view leaves the position as it is; positioning is done by
            // ScrollToItem and ScrollToSelectableItem, which set the offsets directly.
            Rect result = Rect.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // IScrollInfo.MakeVisibleだと、一番最後の項目に対して、${プレビューサイズ} - ${Viewportサイズ} + ${マージン}分だけスクロールバーの位置がずれるので、
                // 表示の際は、IScrollInfo.MakeVisibleを呼ばず、直接スクロールバーの位置を移動させる。
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// ディスパッチャに「1 ノッチ分マウス ホイールを回します」スクロール コマンドを送信します。
        /// </summary>
        public void MouseWheelDown()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null)
                {
                    // Same step as LineDown: 50 units outside WholePage zoom, a whole page through
                    // PageDown in it.
                    if (!viewer.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        this.SetVerticalOffset(this._verticalOffset + 50);
                    }
                    else
                    {
                        PageDown();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「マウスを左に 1 ノッチ回転させます」スクロール コマンドを送信します。
        /// </summary>
        public void MouseWheelLeft()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「マウスを右に 1 ノッチ回転させます」スクロール コマンドを送信します。
        /// </summary>
        public void MouseWheelRight()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「1 ノッチ分マウス ホイールを逆方向に回します。」スクロール コマンドを送信します。
        /// </summary>
        public void MouseWheelUp()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null)
                {
                    // Same step as LineUp: 50 units up outside WholePage zoom, a whole page
                    // through PageUp in it.
                    if (!viewer.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        this.SetVerticalOffset(this._verticalOffset - 50);
                    }
                    else
                    {
                        PageUp();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「1 ページ スクロール ダウン」スクロール コマンドを送信します。
        /// </summary>
        public void PageDown()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Moves so that the row after the current top item's row becomes the top row, or
                // in WholePage zoom to the next page. The result is applied with
                // SetVerticalOffset(offset, true), so the WholePage remapping is skipped and
                // transform and scroll bar get the same value. An empty list or null viewer data
                // leaves the position unchanged.
                double offset = 0;
                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null &&
                    viewer.PreviewData != null &&
                    viewer.PreviewData.PreviewInfoList != null &&
                    0 < viewer.PreviewData.PreviewInfoList.Count)
                {
                    // The 1-based top number from GetVisibleTopItemNo is turned back into a
                    // 0-based index.
                    Int32 viewerNo = this.GetVisibleTopItemNo();
                    if (0 < viewerNo)
                    {
                        viewerNo--;
                    }
                    if (!viewer.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        List<CDtRowInformation> rowInformation =
                            getRowInformation(new Size() { Height = this.ViewportHeight, Width = this.ViewportWidth });
                        if (rowInformation != null)
                        {
                            // 一ページスクロール時は１つ下の項目を先頭の項目にする
                            System.Drawing.Point rowPos = getItemPosition(viewerNo, rowInformation);
                            // When the top item is already in the last row there is no next row,
                            // so the target is the bottom limit, extent minus viewport;
                            // SetVerticalOffset turns a negative value into 0.
                            if (rowInformation.Count <= rowPos.Y + 1)
                            {
                                // もう下も項目がない場合、画像下部が表示領域の底に表示されるように調整する
                                offset = this._extentHeight - this._viewportHeight;
                            }
                            else
                            {
                                // 表示領域に表示できる上辺に近い項目へ移動する
                                Int32 rowNumber = 0;
                                // Sums the heights of all rows up to and including the top item's
                                // row, which is the Y of the following row. Example: row heights
                                // 300, 250 and 400 with the top item in row 1 give 300 + 250 =
                                // 550, the top of row 2.
                                while (rowPos.Y >= rowNumber)
                                {
                                    Size rowSize = Size.Empty;
                                    if (rowInformation[rowNumber] != null)
                                    {
                                        rowSize = rowInformation[rowNumber].RowSize;
                                    }
                                    offset += rowSize.Height;
                                    rowNumber++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // 一ページスクロール時は１つ下の画像を表示する
                        viewerNo++;
                        // In WholePage zoom the next page is clamped to the last item, and its top
                        // (viewport height × index) is clamped to extent minus viewport. With four
                        // items and a 1000-high viewport, from the last page the target stays
                        // 3000.
                        if (viewer.PreviewData.PreviewInfoList.Count <= viewerNo)
                        {
                            viewerNo = viewer.PreviewData.PreviewInfoList.Count - 1;
                        }
                        offset = this.calculateLayoutedPageOffset(viewerNo, null).Y;
                        if (this._extentHeight - this._viewportHeight < offset)
                        {
                            // 下部がスクロール底に表示されるように補正
                            offset = this._extentHeight - this._viewportHeight;
                        }
                    }
                    SetVerticalOffset(offset, true);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「1 ページ左にスクロール」スクロール コマンドを送信します。
        /// </summary>
        public void PageLeft()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // A horizontal page is 0.9 of the viewport width: with a 1000-wide viewport the
                // offset drops by 900, and SetHorizontalOffset clamps the result at 0.
                Double offset = this._horizontalOffset - (this._viewportWidth * SCROLL_ONE_PAGE_RATE);

                // 絶対位置に移動。
                this.SetHorizontalOffset(offset);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「1 ページ右にスクロール」スクロール コマンドを送信します。
        /// </summary>
        public void PageRight()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Adds 0.9 of the viewport width; at the right edge SetHorizontalOffset limits the
                // result.
                Double offset = this._horizontalOffset + (this._viewportWidth * SCROLL_ONE_PAGE_RATE);

                // 絶対位置に移動。
                this.SetHorizontalOffset(offset);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ディスパッチャに「1 ページ スクロール アップ」スクロール コマンドを送信します。
        /// </summary>
        public void PageUp()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Moves so that the row above the current top item's row becomes the top row, or
                // to the previous page in WholePage zoom, applying the result with
                // SetVerticalOffset(offset, true). An empty list or null viewer data leaves the
                // position unchanged.
                double offset = 0;
                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null &&
                    viewer.PreviewData != null &&
                    viewer.PreviewData.PreviewInfoList != null &&
                    0 < viewer.PreviewData.PreviewInfoList.Count)
                {
                    Int32 viewerNo = this.GetVisibleTopItemNo();
                    if (0 < viewerNo)
                    {
                        viewerNo--;
                    }
                    if (!viewer.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        List<CDtRowInformation> rowInformation =
                            getRowInformation(new Size() { Height = this.ViewportHeight, Width = this.ViewportWidth });
                        if (rowInformation != null)
                        {
                            // 一ページスクロール時は１つ上の項目を先頭の項目にする
                            System.Drawing.Point rowPos = getItemPosition(viewerNo, rowInformation);
                            // A top item in row 0 has no row above it, so the target is 0.
                            if (rowPos.Y - 1 < 0)
                            {
                                offset = 0;
                            }
                            else
                            {
                                Boolean lastFlag = false;
                                Int32 rowNumber = 0;
                                // Adds the heights of rows 0 to rowPos.Y - 2, ending at the top of
                                // the row just above the top item's row. It stops early and takes
                                // the last height back out when the sum passes extent minus
                                // viewport or, after rounding, reaches the current offset.
                                // Example: rows 200 high, top item in row 3 and VerticalOffset
                                // 350: after 200 the difference is 150, after 400 it is -50, so
                                // 200 is removed again and the target is 200.
                                while (!lastFlag && rowNumber < rowPos.Y - 1)
                                {
                                    Size rowSize = Size.Empty;
                                    if (rowInformation[rowNumber] != null)
                                    {
                                        rowSize = rowInformation[rowNumber].RowSize;
                                    }
                                    offset += rowSize.Height;

                                    // 位置が全体を超えた場合、最終位置まで
                                    if (_extentHeight - this._viewportHeight < offset ||
                                        // もう縦に移動する行がない場合は
                                        Math.Round(this._verticalOffset - offset) <= 0)
                                    {
                                        // 位置を戻して、最終位置を適用して
                                        offset -= rowSize.Height;
                                        lastFlag = true;
                                    }
                                    rowNumber++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // 一ページスクロール時は１つ上の画像を先頭にする
                        viewerNo--;
                        // In WholePage zoom the previous page is clamped to index 0, and its slot
                        // top, viewport height × index, is the target; a negative result is raised
                        // to 0.
                        if (viewerNo < 0)
                        {
                            viewerNo = 0;
                        }
                        offset = this.calculateLayoutedPageOffset(viewerNo, null).Y;
                        if (offset < 0)
                        {
                            offset = 0;
                        }
                    }
                    SetVerticalOffset(offset, true);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 絶対位置に移動する。
        /// </summary>
        /// <param name="offset">水平位置</param>
        public void SetHorizontalOffset(double offset)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            
                // While StopUpdateOffset is in effect nothing changes: neither the stored offset
                // nor the transform, and the ScrollViewer is not notified.
                if (this.m_canUpdateOffset)
                {
                    // A negative offset, or content no wider than the viewport, gives 0; from
                    // extent minus viewport upward the value is replaced by
                    // CDtControlUtilities.GetMaximumValueLessThan of that limit. Example: extent
                    // 1500, viewport 1000 and a request of 700 fall in the second case, with a
                    // limit of 500.
                    if (offset < 0 || this._extentWidth <= this._viewportWidth)
                    {
                        offset = 0;
                    }
                    // 右の端だった場合
                    else if (this._extentWidth - this._viewportWidth <= offset)
                    {
                        offset = CDtControlUtilities.GetMaximumValueLessThan(this._extentWidth - this._viewportWidth);
                    }

                    // The offset is stored before InvalidateScrollInfo so the ScrollViewer finds
                    // the new value when it reads HorizontalOffset again.
                    this._horizontalOffset = offset;
                    if (this._scrollOwner != null)
                    {
                        this._scrollOwner.InvalidateScrollInfo();
                    }
                    // The panel moves left by the offset because the transform X gets the negated
                    // value; InvalidateMeasure then lets the next layout pass recompute the
                    // visible items for the new position.
                    if (this.m_transform != null)
                    {
                        if (this.FlowDirection.Equals(System.Windows.FlowDirection.LeftToRight))
                        {
                            m_transform.X = -offset;
                        }
                        else
                        {
                            m_transform.X = -offset;
                        }
                        this.InvalidateMeasure();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 絶対位置に移動する
        /// </summary>
        /// <param name="offset">垂直位置</param>
        public void SetVerticalOffset(double offset)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // This is the overload the ScrollViewer calls through IScrollInfo, and the one the
                // line and wheel commands use; it does nothing when viewer, data or list is null
                // or the list is empty, and otherwise passes false so the WholePage remapping is
                // applied.
                CDtMainWindow viewer = CDtEditorPreviewManager.GetThumbnailViewer();
                if (viewer != null &&
                    viewer.PreviewData != null &&
                    viewer.PreviewData.PreviewInfoList != null)
                {
                    if (0 < viewer.PreviewData.PreviewInfoList.Count)
                    {
                        this.SetVerticalOffset(offset, false);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
    
        /// <summary>
        /// 絶対位置に移動する
        /// </summary>
        /// <param name="i_offset">垂直位置</param>
        /// <param name="i_isIgnoredZoomMode">ズームモードを補正対象とするかどうか、偽なら補正対象とする</param>
        public void SetVerticalOffset(double i_offset, bool i_isIgnoredZoomMode)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // offset feeds the scroll bar and transformOffset the transform; outside WholePage
                // zoom, or when i_isIgnoredZoomMode is true, both stay equal. isNotUpdateTransform
                // keeps the transform where it is when the WholePage mapping finds the request
                // still on the current page.
                bool isNotUpdateTransform = false;
                double offset = i_offset;
                double transformOffset = 0;

                // With updates stopped the call has no effect at all.
                if (this.m_canUpdateOffset)
                {
                    // マイナスの値または表示領域の縦幅が全体の縦幅に比べて大きい場合のみ補正
                    if (i_offset < 0 || this._extentHeight <= this._viewportHeight)
                    {
                        // Negative requests, and content no taller than the viewport, give 0.
                        offset = 0;
                    }
                    // 下の境界を超えた場合のみ補正
                    else if (this._extentHeight <= i_offset + this._viewportHeight)
                    {
                        // A request whose view would reach past the extent is pulled back to
                        // extent minus viewport: extent 3000, viewport 1000 and a request of 2500
                        // give 2000.
                        offset = this._extentHeight - this._viewportHeight;
                    }

                    // スクロールバーのスクロールに影響しないオフセット
                    transformOffset = offset;

                    // Only the one-argument overload passes false here; paging, the ScrollTo
                    // methods and layout rounding pass true and skip the WholePage remapping.
                    if (!i_isIgnoredZoomMode)
                    {
                        // ページ全体表示の場合、スクロールバー用のオフセットと移動量用のオフセットが異なるので補正を行う
                        CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                        if (mainWindow != null &&
                            mainWindow.PreviewData != null &&
                            mainWindow.PreviewData.PreviewInfoList != null)
                        {
                            if (mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                            {
                                Int32 itemCount = mainWindow.PreviewData.PreviewInfoList.Count;
                                Int32 scrollBarVisibleItemIndex = 0;
                                Int32 innerVisibleItemIndex = 0;
                                double beforeExtentHeight = 0.0;
                                double extentHeight = 0.0;
                                if(0 < itemCount)
                                {
                                    // In WholePage zoom the extent is viewport height × item
                                    // count, so the scroll range from 0 to extent minus viewport
                                    // is cut into itemCount bands of viewport height × (count - 1)
                                    // / count; innerVisibleItemIndex is the band the offset falls
                                    // in, while scrollBarVisibleItemIndex divides by the plain
                                    // page height. Example: viewport 1000 and four items give
                                    // bands of 750, and offset 1600 gives band 2 and page index 1.
                                    extentHeight = (this._viewportHeight * (itemCount - 1)) / itemCount;
                                    beforeExtentHeight = this._extentHeight / itemCount;
                                }
                                // With no items, a zero viewport or a zero extent both indexes
                                // stay 0.
                                if (0 < extentHeight && 0 < beforeExtentHeight)
                                {
                                    innerVisibleItemIndex = (Int32)Math.Truncate(offset / extentHeight);
                                    scrollBarVisibleItemIndex = (Int32)Math.Truncate(offset / beforeExtentHeight);
                                }
                                // The maximum offset, extent minus viewport, falls exactly on the
                                // band past the last item, so the index is pulled back: with four
                                // items and bands of 750, offset 3000 gives 4, corrected to 3.
                                if (!(itemCount > innerVisibleItemIndex))
                                {
                                    innerVisibleItemIndex = itemCount - 1;
                                }
                                Int32 viewerNo = 0;
                                // viewerNo is the 0-based page that was on top at the last
                                // measure.
                                viewerNo = this.GetVisibleTopItemNo();
                                viewerNo--;
                                // スクロールバーの移動量とスクロールの移動量で2度スクロールが行われてしまうため、
                                // スクロールバーで移動する場合はスクロール位置をスクロールバー同様にする。
                                if (innerVisibleItemIndex != scrollBarVisibleItemIndex || innerVisibleItemIndex != viewerNo)
                                {
                                    // Unless band, plain page index and current page all agree,
                                    // the transform jumps to the top of the band's page (viewport
                                    // height × index); when that page differs from the current
                                    // one, the scroll-bar offset is raised to at least that page
                                    // top. Continuing the example with page 1 on top:
                                    // transformOffset 2000 and offset max(1600, 2000) = 2000.
                                    transformOffset = calculateLayoutedPageOffset(innerVisibleItemIndex, null).Y;
                                    // ページで移動する場合は、スクロールバー同様での計算と、ページ同様での計算の考えられる位置を絞り込む。
                                    if (viewerNo != innerVisibleItemIndex)
                                    {
                                        offset = Math.Max(offset, transformOffset);
                                    }
                                }
                                else
                                {
                                    // All three indexes agree, so the move stays within the page
                                    // already shown: the scroll bar follows the request but the
                                    // transform, and with it the rendered page, stays where it is.
                                    isNotUpdateTransform = true;
                                }
                            }
                        }
                    }
                    // Both a scroll owner and the transform are required once updates are allowed;
                    // without a ScrollOwner assigned by the ScrollViewer this throws
                    // InvalidOperationException.
                    if (this._scrollOwner != null &&
                        this.m_transform != null)
                    {

                        // 下の境界を超えた場合のみ端数を補正
                        if (0d < this._extentHeight - this._viewportHeight && this._extentHeight - this._viewportHeight <= offset)
                        {
                            // When a positive scroll range exists and the offset has reached its
                            // end, the value is replaced by
                            // CDtControlUtilities.GetMaximumValueLessThan(offset), the same helper
                            // the horizontal setter uses at the right edge.
                            offset = CDtControlUtilities.GetMaximumValueLessThan(offset);
                        }
                        this._verticalOffset = offset;

                        // 縦方向のスクローラを更新する。
                        this._scrollOwner.InvalidateScrollInfo();

                        // 移動する
                        if (!isNotUpdateTransform)
                        {
                            // The transform gets the negated transformOffset, which in WholePage
                            // zoom can differ from the stored VerticalOffset; InvalidateMeasure
                            // then recomputes the visible pages, which MeasureOverride reads from
                            // the transform position in that mode.
                            m_transform.Y = -transformOffset;
                        }
                        this.InvalidateMeasure();
                    }
                    else
                    {
                        InvalidOperationException invalidOpeEx = new InvalidOperationException("インスタンスの状態が不正です");
                        CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                        throw invalidOpeEx;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// オフセット値の更新を停止する。
        /// </summary>
        public void StopUpdateOffset()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // While the flag is false every offset setter returns without effect, including
                // the rounding that updateScrollInfo does during Measure and Arrange. The flag is
                // a plain boolean, so any number of stop calls is undone by a single
                // StartUpdateOffset.
                m_canUpdateOffset = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// オフセット値の更新を開始する。
        /// </summary>
        public void StartUpdateOffset()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Re-enables offset changes; offsets requested while stopped are not replayed.
                m_canUpdateOffset = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// マウスのポインターがそれぞれの表示項目の左側にあるかどうかを取得する。
        /// </summary>
        /// <param name="i_index">画像番号</param>
        /// <param name="i_point">最上位の親要素に対して相対的な座標</param>
        /// <returns>マウスのポインターが領域の半分より左側にある場合はtrue、左側にない場合はfalse</returns>
        public bool IsItemMousePositionLeft(Int32 i_index, Point i_point)
        {
            Boolean result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // i_index is a 0-based item index; negative values return false. In Normal zoom
                // the point must first lie in the item's row band; it then counts as left when its
                // X is before the middle of the item's image rectangle. Both checks use layout
                // coordinates with 0 at the top of the first row.
                if (!(0 > i_index))
                {

                    Boolean isAllRow = false;
                    CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                    if (mainWindow != null)
                    {
                        // Any zoom mode other than Normal has one item per row, so the row test is
                        // skipped there; a null viewer leaves isAllRow false and the result false.
                        if (mainWindow.ZoomMode.Equals(DtZoomMode.Normal))
                        {
                            // Rows are rebuilt from the stored viewport, as everywhere outside a
                            // layout pass.
                            Size measureSize = new System.Windows.Size(this.ViewportWidth, this.ViewportHeight);
                            List<CDtRowInformation> rowInformation = getRowInformation(measureSize);
                            System.Drawing.Point rowPos = getItemPosition(i_index, rowInformation);
                            Double rowsHeight = 0.0;
                            // The band runs from the summed height of the rows above (exclusive)
                            // to that sum plus the row's own height (inclusive): with rows 300 and
                            // 250 high and the item in row 1, Y must be above 300 and at most 550.
                            for (Int32 index = 0; index < rowInformation.Count && index < rowPos.Y; index++)
                            {
                                rowsHeight += rowInformation[index].RowSize.Height;
                            }
                            CDtRowInformation info = rowInformation[rowPos.Y];
                            if (rowsHeight < i_point.Y && i_point.Y <= rowsHeight + info.RowSize.Height)
                            {
                                isAllRow = true;
                            }
                        }
                        else
                        {
                            // ページ全体表示では列は一つなので、ページ全体が範囲に入る
                            isAllRow = true;
                        }
                    }
                    if (isAllRow)
                    {
                        Rect image = GetPreviewImageRect(i_index);
                        // Example: an image rectangle at X 110 and 100 wide has its middle at 160;
                        // X 150 is left, X 160 is not.
                        if (i_point.X < image.X + image.Width / 2)
                        {
                            result = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 行の位置が同じかどうかを判定する
        /// </summary>
        /// <param name="i_index">画像番号</param>
        /// <param name="i_checkIndex">行を確認する先の画像番号</param>
        /// <returns>行の位置が同じかどうかを表わす値</returns>
        public bool IsSameRow(Int32 i_index, Int32 i_checkIndex)
        {
            Boolean result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Unlike IsNearby this takes 0-based indexes and returns false, without throwing,
                // for an index outside the list or when viewer data is null.
                Boolean canCalc = false;
                CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                if (mainWindow != null &&
                    mainWindow.PreviewData != null &&
                    mainWindow.PreviewData.PreviewInfoList != null)
                {
                    Int32 itemCount = mainWindow.PreviewData.PreviewInfoList.Count;
                    if (0 <= i_index && i_index < itemCount&&
                        0 <= i_checkIndex && i_checkIndex < itemCount)
                    {
                        canCalc = true;
                    }

                }
                if (canCalc)
                {

                    Size measureSize = new Size(this.ViewportWidth, this.ViewportHeight);
                    // Row numbers come from rows built for the stored viewport, so the answer
                    // follows the current wrapping.
                    List<CDtRowInformation> rowInformation = getRowInformation(measureSize);
                    // 比較元の画像項目の位置を取得
                    System.Drawing.Point sourceItemPosition = getItemPosition(i_index, rowInformation);
                    // 比較先の画像項目の位置を取得
                    System.Drawing.Point destItemPosition = getItemPosition(i_checkIndex, rowInformation);

                    // 行の位置は同じ
                    result = sourceItemPosition.Y.Equals(destItemPosition.Y);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// PreviewItemControlの表示領域を取得する
        /// </summary>
        /// <param name="i_index">アイテムのインデックス</param>
        /// <returns>PreviewItemControlの表示領域</returns>
        internal Rect GetPreviewImageRect(Int32 i_index)
        {
            Rect result = Rect.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Starts from the arranged item position, which in WholePage zoom already includes
                // the centering, and moves it by the item's left and top margin; the size is
                // ImageSize, so the rectangle covers the image only, not the margins. An index
                // outside the list throws ArgumentOutOfRangeException.
                Point itemPosition = this.getChildItemArrangePoint(i_index, null);
                CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                if (mainWindow != null &&
                    mainWindow.PreviewData != null &&
                    mainWindow.PreviewData.PreviewInfoList != null)
                {
                    ObservableCollection<CDtPreviewItemData> previewInfoList = mainWindow.PreviewData.PreviewInfoList;
                    CDtPreviewItemData info = previewInfoList[i_index];
                    // A null list entry leaves the result Rect.Empty, which
                    // GetHitPreviewImageIndex treats as a miss.
                    if (info != null)
                    {
                        result = new Rect(new Point(itemPosition.X + info.Margin.Left,
                                                    itemPosition.Y + info.Margin.Top),
                                           info.ImageSize);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 指定した座標にあるプレビューアイテムのインデックスを取得する
        /// </summary>
        /// <param name="i_point">プレビューアイテムを含むパネル内の座標</param>
        /// <returns>指定座標にあるプレビューアイテムのインデックス</returns>
        internal Int32 GetHitPreviewImageIndex(Point i_point)
        {
            Int32 result = -1;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // First finds the item under the point by columns, then accepts it only if the
                // point lies on that item's image rectangle; points on margins or in the gaps
                // between images give -1.
                Int32 itemIndex = GetHitPreviewItemIndex(i_point);
                if (!(0 > itemIndex))
                {

                    Rect previewImageRect = GetPreviewImageRect(itemIndex);
                    if (!previewImageRect.IsEmpty && previewImageRect.Contains(i_point))
                    {
                        result = itemIndex;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 指定した座標にあるプレビューアイテムのインデックスを取得する
        /// </summary>
        /// <param name="i_point">プレビューアイテムを含むパネル内の座標</param>
        /// <returns>指定座標にあるプレビューアイテムのインデックス</returns>
        internal Int32 GetHitPreviewItemIndex(Point i_point)
        {
            Int32 result = -1;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Returns a 0-based index or -1. Outside WholePage zoom the row is found from Y
                // and the column from X, with column boundaries halfway through the gap between
                // neighbouring images, so any point in a row maps to some item of that row. In
                // WholePage zoom the point is not used.
                CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                if (mainWindow != null)
                {
                    if (!mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        Size measureSize = new Size(this.ViewportWidth, this.ViewportHeight);
                        List<CDtRowInformation> rowInformation = getRowInformation(measureSize);
                        if (rowInformation != null && 0 < rowInformation.Count)
                        {
                            Int32 previewInfoFirstIndex = 0;
                            Double rowsHeight = 0;
                            Int32 rowItemCount = 0;
                            // Adds row heights until Y lies within the running sum;
                            // previewInfoFirstIndex then holds the first index of that row. A Y
                            // below all rows runs the loop to its end, leaving the first index
                            // equal to the item count.
                            for (Int32 index = 0; index < rowInformation.Count; index++)
                            {
                                rowsHeight += rowInformation[index].RowSize.Height;

                                rowItemCount = rowInformation[index].ItemCount;
                                if (i_point.Y <= rowsHeight)
                                {
                                    // 解析した行を見つけた場合は
                                    break;
                                }
                                else
                                {
                                    previewInfoFirstIndex += rowInformation[index].ItemCount;
                                }
                            }
                            if (mainWindow != null &&
                                mainWindow.PreviewData != null &&
                                mainWindow.PreviewData.PreviewInfoList != null)
                            {
                                Int32 rowPreviewInfoIndex = previewInfoFirstIndex;

                                ObservableCollection<CDtPreviewItemData> previewInfoList =
                                                                mainWindow.PreviewData.PreviewInfoList;
                                // Points below the last row fail this test and return the last
                                // item, because previewInfoFirstIndex - 1 is then count - 1.
                                if (rowPreviewInfoIndex < previewInfoList.Count)
                                {
                                    for (Int32 itemCount = 0; itemCount < rowItemCount; itemCount++)
                                    {
                                        // 次の項目と行の右座標との空きを決める
                                        // NOTE:
                                        // プレビュー情報が次があって、行の数もまだ次があるかを確認
                                        // プレビュー情報に次がない場合は判定処理を抜ける
                                        // 行の項目数に次がない場合は判定処理を抜ける。
                                        Double nextItemLeftGap = 0;
                                        // The last item in the row, or in the list, takes every
                                        // remaining X, so a point right of the last image still
                                        // hits it.
                                        if (rowPreviewInfoIndex + 1 < previewInfoList.Count &&
                                            itemCount + 1 < rowItemCount)
                                        {
                                            CDtPreviewItemData nextItemInfo = previewInfoList[rowPreviewInfoIndex + 1];
                                            nextItemLeftGap = nextItemInfo.Margin.Left;
                                        }
                                        else
                                        {
                                            result = rowPreviewInfoIndex;
                                            break;
                                        }

                                        // 列の左座標
                                        // 列が画像のみの時はDesiredSizeで、ページを含む時は画像以外の左マージンまでで計算
                                        Point itemArrangePoint = getChildItemArrangePoint(rowPreviewInfoIndex, rowInformation);
                                        CDtPreviewItemData infoData = previewInfoList[rowPreviewInfoIndex];
                                        // The boundary is the image's right edge plus half the gap
                                        // to the next image, the gap being the rest of this item's
                                        // width after its left margin and image plus the next
                                        // item's left margin. Example: item at X 0, left margin
                                        // 10, image 100 wide, item width 130 and next left margin
                                        // 10: edge 110, gap 20 + 10, boundary 125; X 125 still
                                        // hits this item, X 126 the next.
                                        double checkRectLeft = itemArrangePoint.X + infoData.Margin.Left + infoData.ImageSize.Width;

                                        // 項目の右側のマージンと項目の右座標とのスペースを判定する
                                        // （項目の右側のマージン＋項目の右座標との空き）
                                        double checkRectRightGap = infoData.Width - (infoData.Margin.Left + infoData.ImageSize.Width);

                                        // 動作確認の判定位置を変更する
                                        // 判定で使う右座標は、像項目以外の右側への余白＋現在項目の右インターバル＋次の項目の左側の余白
                                        checkRectLeft += (checkRectRightGap + nextItemLeftGap) / 2;
                                        // 判定
                                        if (i_point.X <= checkRectLeft)
                                        {
                                            result = rowPreviewInfoIndex;
                                            break;
                                        }
                                        rowPreviewInfoIndex++;
                                    }
                                }
                                else
                                {
                                    // 取得範囲をこえる
                                    result = previewInfoFirstIndex - 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // In WholePage zoom the answer is the 0-based page that was on top at the
                        // last measure, whatever the point.
                        Int32 viewerNo = this.GetVisibleTopItemNo();
                        viewerNo--;
                        result = viewerNo;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        #endregion IScrollinfo実装        
        #region オーバーライドメソッド

        /// <summary>
        /// 部品のサイズを考慮して可能な範囲を計算する
        /// </summary>
        /// <param name="availableSize">親要素から指示された領域のサイズ</param>
        /// <returns>部品が要求した領域のサイズ</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Each measure pass rebuilds the rows for availableSize and, through updateScrollInfo,
            // makes that size the viewport and the row totals the extent, which may also clamp the
            // offsets. It then works out the visible item indexes, switches IsWithinPreviewArea
            // off for items that left the view, and lets measureOverrideCore realize and measure
            // the containers. The panel asks for exactly availableSize.
            Size result = availableSize;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                List<CDtRowInformation> calculateRowInformation = getRowInformation(availableSize);
                updateScrollInfo(availableSize, calculateRowInformation);

                CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                if (mainWindow == null)
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("mainWindowが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }

                // 表示範囲を算出する
                Int32Collection visible_collection = null;
                // ページ全体ならページ単位で算出
                if (mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                {
                    // WholePage visibility uses the transform position rather than VerticalOffset,
                    // because the transform is what SetVerticalOffset may snap to a page while the
                    // scroll-bar offset stays in between.
                    Rect visibleArea = new Rect(0,
                                                System.Math.Abs(m_transform.Y),
                                                _viewportWidth,
                                                _viewportHeight);
                    visible_collection = calculateWholePageModeVisibleItems(visibleArea);
                }
                // ページ全体以外なら行取得結果を参照する
                else
                {
                    ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
                    System.Collections.ObjectModel.ObservableCollection<CDtPreviewItemData> itemData =
                        itemsControl.ItemsSource as System.Collections.ObjectModel.ObservableCollection<CDtPreviewItemData>;
                    if (itemData != null)
                    {
                        // Other modes pass the rows, the scroll-bar offset, the viewport height
                        // and the item count to CDtControlUtilities.CalculateVisibleItems; the
                        // ItemsSource must be an ObservableCollection<CDtPreviewItemData>,
                        // otherwise InvalidOperationException is thrown.
                        visible_collection = CDtControlUtilities.CalculateVisibleItems(calculateRowInformation,
                                                                                       _verticalOffset,
                                                                                       _viewportHeight,
                                                                                       itemData.Count);
                    }
                    else
                    {
                        InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                        CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                        throw invalidOpeEx;
                    }
                }

                // Only indexes that were visible before and are not any longer are switched off:
                // old {3, 4, 5} and new {4, 5, 6} switch off item 3 alone, and items that stay
                // visible keep their flag.
                IEnumerable<Int32> ExceptItems = m_visibleItemIndex.Except(visible_collection);

                setIsWithinPreviewArea(ExceptItems, false);

                // The new set is kept for the next comparison; measureOverrideCore then realizes
                // the visible rows and sets the flag on the items in view.
                m_visibleItemIndex = visible_collection;

                // サムネイルを表示する必要のない場合、範囲外になった項目が確認できないので、状態を更新する。
                measureOverrideCore(visible_collection, calculateRowInformation, mainWindow);
            }
            catch (OutOfMemoryException ex)
            {
                // Only OutOfMemoryException is logged here before being rethrown; other exceptions
                // pass through with just the end entry.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 指定されたサイズで子オブジェクトの位置を決める
        /// </summary>
        /// <param name="finalSize">親要素が決めた領域のサイズ</param>
        /// <returns>実際に指定したサイズ</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Arrange repeats the row build and updateScrollInfo for finalSize, so viewport,
                // extent and offsets follow the final size even when it differs from the measured
                // one. Each realized child is then placed at its layout point at its DesiredSize
                // from the unbounded measure, scrolling being left to the transform.
                List<CDtRowInformation> rowInformation = getRowInformation(finalSize);
                this.updateScrollInfo(finalSize, rowInformation);

                IItemContainerGenerator iri = this.ItemContainerGenerator;
                UIElementCollection childrens = this.Children;
                if (iri != null && childrens != null)
                {
                    CDtMainWindow mainWindows = CDtEditorPreviewManager.GetThumbnailViewer();
                    int count = childrens.Count;
                    if (mainWindows != null)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            UIElement child = childrens[i];
                            // Children are kept in InternalChildren in item order, so the
                            // generator position (i, 0) maps child i back to its item index, which
                            // getChildItemArrangePoint turns into a point.
                            Int32 index = iri.IndexFromGeneratorPosition(new System.Windows.Controls.Primitives.GeneratorPosition(i, 0));
                            Point itemPoint = getChildItemArrangePoint(index, rowInformation);
                            child.Arrange(new Rect(itemPoint.X, itemPoint.Y, child.DesiredSize.Width, child.DesiredSize.Height));
                        }
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("インスタンスの状態が不正です");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return finalSize;
        }

        /// <summary>
        /// 要素リストの更新時の処理を行う。
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="args">要素リスト更新時のイベントデータ</param>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                if (args == null)
                {
                    return;
                }
                // Realized containers of removed, replaced or moved items are dropped at the
                // reported position, so the children keep matching the generator; Add and Reset
                // fall through without action here, and the next measure realizes whatever is in
                // view.
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Remove:
                    case NotifyCollectionChangedAction.Replace:
                    case NotifyCollectionChangedAction.Move:
                        {
                            this.RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                        }
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        #endregion オーバーライドメソッド
        #region プライベートメソッド

        /// <summary>
        /// IndexからItemControlの座標を算出する
        /// </summary>
        /// <param name="i_itemIndex">項目の通し番号</param>
        /// <param name="i_rowInformation">行情報（行の数、行の矩形情報）</param>
        /// <returns>ItemControlの配置座標</returns>
        private Point getChildItemArrangePoint(Int32 i_itemIndex, IList<CDtRowInformation> i_rowInformation)
        {
            Point result = new Point();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Gives an item's arrange point: calculateLayoutedPageOffset supplies its row and
                // column position, and in WholePage zoom the item is centered on its page. If
                // viewer, data, list or ShowPreviewData is null the point stays (0, 0).
                CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                if (mainWindow != null &&
                    mainWindow.PreviewData != null &&
                    mainWindow.PreviewData.PreviewInfoList != null &&
                    mainWindow.ShowPreviewData != null)
                {
                    System.Collections.ObjectModel.ObservableCollection<CDtPreviewItemData> previewInfoList =
                        mainWindow.PreviewData.PreviewInfoList;
                    Point point = calculateLayoutedPageOffset(i_itemIndex, i_rowInformation);
                    double pointX = point.X;
                    double pointY = point.Y;
                    // ページ全体時は画像が中央に表示されるように調整する
                    if (mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        Int32 itemIndex = i_itemIndex;
                        CDtPreviewItemData itemData = previewInfoList[itemIndex];
                        // 横、縦のセンタリングを行う。
                        if (itemData != null)
                        {
                            // Horizontal centering in the viewport, never left of 0: viewport 1000
                            // and item width 700 give X 150, while a 1200-wide item gets 0.
                            pointX = (this._viewportWidth - itemData.Width) / 2;
                            if (pointX < 0)
                            {
                                pointX = 0;
                            }
                            // Vertical centering within the page's viewport-high slot, never above
                            // the slot top: a 1000-high viewport, index 2 and height 800 give 2000
                            // + 100 = 2100, while a 1200-high item would give 1900 and is set back
                            // to 2000.
                            Double pointYOffset = (this._viewportHeight - itemData.Height) / 2;
                            pointY += pointYOffset;
                            if (pointY < this._viewportHeight * itemIndex)
                            {
                                pointY = this._viewportHeight * itemIndex;
                            }
                        }
                    }
                    result = new Point(pointX, pointY);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 高さ、横片を更新する
        /// </summary>
        /// <param name="i_availableSize">可能サイズ</param>
        /// <param name="i_rowInformation">行情報（行の数、行の矩形情報）</param>
        private void updateScrollInfo(Size i_availableSize, IList<CDtRowInformation> i_rowInformation)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // 範囲を更新する
                Size newExtentSize = getExtent(i_availableSize, i_rowInformation);
                // The old values are filled in only when extent or viewport actually changed;
                // otherwise they stay 0, which disables the rounding branches that react to a
                // shrinking extent or a growing viewport.
                Double oldExtentHeight = 0;
                Double oldExtentWidth = 0;
                // Any change of the extent is stored and announced to the ScrollViewer so its bars
                // use the new size.
                if (!this._extentHeight.Equals(newExtentSize.Height) || !this._extentWidth.Equals(newExtentSize.Width))
                {
                    oldExtentHeight = this._extentHeight;
                    oldExtentWidth = this._extentWidth;
                    this._extentHeight = newExtentSize.Height;
                    this._extentWidth = newExtentSize.Width;

                    // 範囲を更新する
                    if (this._scrollOwner != null)
                    {
                        this._scrollOwner.InvalidateScrollInfo();
                    }
                }

                Double oldViewportHeight = 0;
                Double oldViewportWidth = 0;
                if (!this._viewportHeight.Equals(i_availableSize.Height) || !this._viewportWidth.Equals(i_availableSize.Width))
                {
                    oldViewportHeight = this._viewportHeight;
                    oldViewportWidth = this._viewportWidth;
                    // The viewport is simply the size this layout pass received;
                    // calculateLayoutedPageOffset, the paging methods and the hit tests rebuild
                    // rows from these stored values, so they agree with the last layout.
                    this._viewportHeight = i_availableSize.Height;
                    this._viewportWidth = i_availableSize.Width;

                    // 範囲を更新する
                    if (this._scrollOwner != null)
                    {
                        this._scrollOwner.InvalidateScrollInfo();
                    }
                }

                // オフセット値を更新する
                roundVerticalOffset(oldExtentHeight, oldViewportHeight);
                // Both axes are brought back inside their range after a size change before the
                // final check below.
                roundHorizontalOffset(oldExtentWidth, oldViewportWidth);

                // オフセットを更新したことを通知する。
                // 対処前は、一ページ分スクロール時にScrollViewerにスクロールが反映されない問題が出ていたため、
                // 対応として、状態が異なる場合は、オフセットを通知するように行う。
                if (!this._verticalOffset.Equals(_scrollOwner.VerticalOffset) ||
                    !this._horizontalOffset.Equals(_scrollOwner.HorizontalOffset))
                {
                    // If the ScrollViewer's offsets still differ from the panel's after the
                    // rounding, another InvalidateScrollInfo makes it read them again.
                    _scrollOwner.InvalidateScrollInfo();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 表示領域の高さがスクロールサイズより大きくなる場合は、スクロールをゼロに戻す
        /// </summary>
        /// <param name="i_oldExtentHeight">調整前のスクロールサイズ</param>
        /// <param name="i_oldViewportHeight">調整前の表示領域サイズ</param>
        private void roundVerticalOffset(double i_oldExtentHeight, double i_oldViewportHeight)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Only acts when the current view reaches past the end of the extent. With content
                // taller than the viewport it rounds at once, unless the content is also wider, in
                // which case it rounds only while the horizontal bar is actually shown. With
                // content no taller than the viewport it rounds when the extent shrank or the
                // viewport grew. Rounding calls SetVerticalOffset(extent - viewport, true), which
                // gives 0 when that difference is not positive.
                Boolean isRound = false;

                // スクロールサイズを超えたオフセットになる場合
                if (this._extentHeight < this._viewportHeight + this._verticalOffset)
                {
                    // 表示領域がスクロールサイズより大きくなる場合
                    if (this._viewportHeight < this._extentHeight)
                    {
                        // 横スクロールバーがある場合
                        if (this._viewportWidth < this._extentWidth)
                        {
                            // 横スクロールバーが現れている場合は、調整を行う。
                            // 縦横スクロールがある場合、横スクロールがある事による高さの誤差が補正される際に、
                            // reloadVerticalOffsetが呼ばれてオフセットの調整がずれてしまうことへの対処。
                            // updateの実行中はUIが更新されていないため、横スクロールバーと縦スクロールバーの関係は取得できない。
                            Boolean isHorizontalScroll = this.isHorizontalScrollBarVisible();
                            if (isHorizontalScroll)
                            {
                                isRound = true;
                            }
                        }
                        else
                        {
                            // 横スクロールバーがない時は、縦を補正する
                            isRound = true;
                        }
                    }
                    // スクロールサイズが変更された場合
                    else if (this._extentHeight < i_oldExtentHeight)
                    {
                        isRound = true;
                    }
                    // 表示領域が変更された場合 かつ、表示領域が調整前より大きくなった場合
                    else if (0 < i_oldViewportHeight && i_oldViewportHeight < this._viewportHeight)
                    {
                        isRound = true;
                    }
                    else
                    {
                        // 表示領域が縦にスクロールできない長さの場合はスクロールしない
                    }
                }

                // 調整が必要な場合
                if (isRound)
                {
                    // Example: extent 3000, viewport 1000 and offset 2500 reach 3500, so the
                    // offset is rounded to 2000.
                    double offset = 0;
                    // 常に全体が表示領域内に入るオフセット値にクリッピングする
                    offset = this._extentHeight - this._viewportHeight;

                    // 縦方向の移動を行う
                    this.SetVerticalOffset(offset, true);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 表示領域の幅がスクロールサイズより大きくなる場合は、スクロールをゼロに戻す
        /// </summary>
        /// <param name="i_oldExtentWidth">調整前のスクロールサイズ</param>
        /// <param name="i_oldViewportWidth">調整前の表示領域サイズ</param>
        private void roundHorizontalOffset(double i_oldExtentWidth, double i_oldViewportWidth)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Horizontal counterpart of roundVerticalOffset: acts only when the view reaches
                // past the right end, checks the vertical bar when both directions overflow, and
                // otherwise reacts to a shrinking extent or a growing viewport; rounding goes
                // through SetHorizontalOffset(extent - viewport), which clamps to 0 when the
                // content fits.
                Boolean isRound = false;

                // スクロールサイズを超えたオフセットになる場合
                if (this._extentWidth < this._viewportWidth + this._horizontalOffset)
                {
                    // 表示領域がスクロールサイズより大きくなる場合
                    if (this._viewportWidth < this._extentWidth)
                    {
                        // 縦スクロールバーがある場合
                        if (this._viewportHeight < this._extentHeight)
                        {
                            // 横スクロールがある場合、縦スクロールがある事による横幅の誤差が補正される際に、
                            // reloadHorizontalOffsetが呼ばれる場合があり、オフセットの調整がずれてしまうことへの対処。
                            // updateの実行中はUIが更新されていないため、横スクロールバーと縦スクロールバーの関係は取得できない。
                            Boolean isVerticalScroll = this.isVerticalScrollBarVisible();
                            if (isVerticalScroll)
                            {
                                isRound = true;
                            }
                        }
                        else
                        {
                            // 横スクロール単独の場合は、横を補正する
                            isRound = true;
                        }
                    }
                    // スクロールサイズが変更された場合
                    else if (this._extentWidth < i_oldExtentWidth)
                    {
                        isRound = true;
                    }
                    // 表示領域が変更された場合 かつ、表示領域が調整前より大きくなった場合
                    else if (0 < i_oldViewportWidth && i_oldViewportWidth < this._viewportWidth)
                    {
                        isRound = true;
                    }
                    else
                    {
                        // 表示領域が横にスクロールできない長さの場合はスクロールしない
                    }
                }

                // 調整が必要な場合
                if (isRound)
                {
                    // Example: extent 1500, viewport 1000 and offset 800 reach 1800, so
                    // SetHorizontalOffset(500) is called, which at that limit applies
                    // GetMaximumValueLessThan.
                    double offset = 0;
                    // 常に全体が表示領域内に入るオフセット値にクリッピングする
                    offset = this._extentWidth - this._viewportWidth;

                    // 横方向の移動を行う
                    this.SetHorizontalOffset(offset);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 縦スクローラが現れているかどうかを取得する
        /// オーバーライドで実装する場合は、縦スクロールが現れる前と現れた後をこのデータから検出できない
        /// </summary>
        /// <returns>縦スクローラが表示されているかどうかを表わす値</returns>
        private Boolean isVerticalScrollBarVisible()
        {
            // True only when a ScrollViewer owns the panel with CanContentScroll set, the content
            // is taller than the viewport and the ScrollViewer's computed vertical bar visibility
            // is Visible.
            Boolean result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // ScrollViewer要素かつ
                if (this._scrollOwner != null &&
                    // スクロールサイズの変更によってスクロールバーの表示が調整できる状態の場合
                    _scrollOwner.CanContentScroll)
                {
                    if (this._viewportHeight < this._extentHeight)
                    {
                        if (_scrollOwner.ComputedVerticalScrollBarVisibility.Equals(Visibility.Visible))
                        {
                            result = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 横スクローラが現れているかどうかを取得する
        /// オーバーライドで実装する場合は、横スクロールが現れる前と現れた後をこのデータから検出できない
        /// </summary>
        /// <returns>横スクローラが表示されているかどうかを表わす値</returns>
        private Boolean isHorizontalScrollBarVisible()
        {
            // Horizontal counterpart: true only with an owner that has CanContentScroll set,
            // content wider than the viewport and ComputedHorizontalScrollBarVisibility Visible.
            Boolean result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // ScrollViewer要素かつ
                if (this._scrollOwner != null &&
                    // スクロールサイズの変更によってスクロールバーの表示が調整できる状態の場合
                    _scrollOwner.CanContentScroll)
                {
                    if (this._viewportWidth < this._extentWidth)
                    {
                        if (_scrollOwner.ComputedHorizontalScrollBarVisibility.Equals(Visibility.Visible))
                        {
                            result = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 総横幅、総横幅を算出
        /// </summary>
        /// <param name="i_availableSize">adviced size from parent.</param>
        /// <param name="i_rowInformation">行情報（行の数、行の矩形情報）</param>
        /// <returns>desired area size for children.</returns>
        private static Size getExtent(Size i_availableSize, IList<CDtRowInformation> i_rowInformation)
        {
            // Height is the sum of the row heights and width the widest row. In WholePage zoom the
            // height becomes available height × item count, one viewport per page; in Normal zoom
            // 5 is added to the width. Example in Normal zoom: rows 900×300, 1200×300 and 600×200
            // give 1205 × 800. A null row list, or null viewer data, throws
            // InvalidOperationException.
            Size result = Size.Empty;
            double totalheight = 0;
            double totalWidth = 0;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                result = new Size();

                if (i_rowInformation != null)
                {
                    CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                    if (mainWindow != null &&
                        mainWindow.PreviewData != null &&
                        mainWindow.PreviewData.PreviewInfoList != null)
                    {
                        Size rowSize = new Size();
                        for (int i = 0; i < i_rowInformation.Count; i++)
                        {
                            if (i_rowInformation[i] != null)
                            {
                                rowSize = i_rowInformation[i].RowSize;
                            }
                            else
                            {
                                rowSize = Size.Empty;
                            }
                            totalheight += rowSize.Height;
                            double rowWidth = rowSize.Width;
                            if (totalWidth < rowWidth)
                            {
                                totalWidth = rowWidth;
                            }
                        }
                        if (mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                        {
                            totalheight = i_availableSize.Height * mainWindow.PreviewData.PreviewInfoList.Count;
                        }
                        // ページ全体モード以外は、スクロールバー分の補正をいれる
                        else if (mainWindow.ZoomMode.Equals(DtZoomMode.Normal))
                        {
                            totalWidth += 5;
                        }
                        result.Height = totalheight;
                        result.Width = totalWidth;
                    }
                    else
                    {
                        InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                        CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                        throw invalidOpeEx;
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException();
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// CDtRowInformation の配列を取得
        /// </summary>
        /// <param name="i_availableSize">この panel 内で使用可能な最大の width と height を指定する</param>
        /// <returns>行数分の行情報</returns>
        private static List<CDtRowInformation> getRowInformation(Size i_availableSize)
        {
            List<CDtRowInformation> result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Builds the row list that layout, scrolling and hit testing all share. In Normal
                // zoom items are wrapped greedily by width; in every other mode each item gets a
                // row of its own, sized like the item. A null viewer, PreviewPanel or PreviewData
                // throws InvalidOperationException.
                result = new List<CDtRowInformation>(0);

                CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                if (mainWindow == null || mainWindow.PreviewPanel == null ||
                    mainWindow.PreviewData == null)
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException();
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }

                // 横スクロールのオフセットを考慮して、正確な幅を取得する
                Double viewportWidth = i_availableSize.Width - 5;
                // viewportWidth, the available width reduced by 5, is the width a row may reach
                // before it wraps; getExtent adds the same 5 to the Normal-mode width.
                System.Collections.ObjectModel.ObservableCollection<CDtPreviewItemData> previewInfoList =
                    mainWindow.PreviewData.PreviewInfoList;
                Int32 infoCount = previewInfoList.Count;

                // 普通表示
                if (mainWindow.ZoomMode.Equals(DtZoomMode.Normal))
                {

                    // 無制限に横（InfiniteWidth）の場合、1行のIndexCollectionを生成する。
                    if (viewportWidth.Equals(Double.PositiveInfinity))
                    {
                        // With unbounded width all items form one row whose width is the sum and
                        // height the maximum of the item sizes; null entries add nothing but still
                        // count in ItemCount.
                        CDtRowInformation info = new CDtRowInformation();
                        Size rowSize = new Size();
                        for (int i = 0; i < infoCount; i++)
                        {
                            CDtPreviewItemData previewInfo = previewInfoList[i];
                            if (previewInfo != null)
                            {
                                rowSize.Width += previewInfo.Width;
                                rowSize.Height = Math.Max(rowSize.Height, previewInfo.Height);
                            }
                        }
                        info.RowSize = rowSize;
                        info.ItemCount = infoCount;
                        result.Add(info);
                    }
                    else
                    {
                        // 次の行へ処理が移動するポイントを算出する
                        if (previewInfoList != null)
                        {
                            Int32 currentIndex = 0;
                            // 行に配置した画像数
                            Int32 itemCount = 0;
                            // Each loop step adds exactly one item, as itemCount is always 1, to
                            // the current row, keeping rowWidth, the row's item count allItemCount
                            // and the tallest height; prevRowHeight remembers the height before
                            // the step. Null entries add no size but still count as items.
                            Int32 allItemCount = 0;
                            Double rowWidth = 0;
                            Double rowHeight = 0;
                            Double prevRowHeight = 0;
                            while (currentIndex < infoCount)
                            {
                                itemCount = 1;
                                Double previewItemWidth = 0;
                                Double previewItemHeight = 0;

                                prevRowHeight = rowHeight;
                                for (Int32 i = 0; i < itemCount; i++)
                                {
                                    if (currentIndex + i < infoCount)
                                    {
                                        CDtPreviewItemData previewItemData = previewInfoList[currentIndex + i];
                                        if (previewItemData != null)
                                        {
                                            previewItemWidth += previewItemData.Width;
                                            previewItemHeight = Math.Max(previewItemHeight, previewItemData.Height);
                                            // サムネイルの行の高さは、その列に配置されているプレビューアイテムの高さの最大値を取得する
                                            rowHeight = Math.Max(rowHeight, previewItemData.Height);
                                        }
                                    }
                                }
                                rowWidth += previewItemWidth;
                                allItemCount += itemCount;
                                // A row breaks as soon as its width reaches the wrap width, so an
                                // exact fit breaks too: with a wrap width of 1000, widths 500 and
                                // 500 give two rows of one item each.
                                if (viewportWidth <= rowWidth)
                                {
                                    CDtRowInformation info = new CDtRowInformation();

                                    // If the item that crossed the width is the first in its row,
                                    // it is too wide to share a row and gets one alone; the row
                                    // counters then start again from zero.
                                    if (allItemCount <= itemCount)
                                    {
                                        // 余裕を作り過ぎたので１行にする
                                        info.ItemCount = allItemCount;
                                        info.RowSize = new Size(rowWidth, rowHeight);

                                        rowWidth = 0;
                                        allItemCount = 0;
                                        rowHeight = 0;
                                        prevRowHeight = 0;
                                    }
                                    else
                                    {
                                        // ボーダーの判定により条件を満たしたので、一つ追加する前の高さにする
                                        info.ItemCount = allItemCount - itemCount;
                                        // Otherwise the row closes before the crossing item, using
                                        // the width and height from before it was added, and that
                                        // item starts the next row. Example with a wrap width of
                                        // 1000 and widths 400, 400, 400: the third item makes
                                        // 1200, so a row of two items 800 wide is closed and the
                                        // third begins a new row.
                                        info.RowSize = new Size(rowWidth - previewItemWidth, prevRowHeight);

                                        rowWidth = previewItemWidth;
                                        allItemCount = itemCount;
                                        // 一つ追加する前と高さが同じなら、それまでに算出した追加後の高さに維持する
                                        if (prevRowHeight == rowHeight)
                                        {
                                            // Either way the new row's height becomes the crossing
                                            // item's own height: if it was not taller than the
                                            // closed row, rowHeight is set to it here; if it was
                                            // taller, rowHeight already equals it.
                                            rowHeight = previewItemHeight;
                                        }
                                    }
                                    result.Add(info);
                                }
                                currentIndex += itemCount;
                            }
                            // 上の比較の際に、一つだけ追加したいリストの時、今までの結果ではリストが表示されなくなる場合があり、
                            // 一つ追加したいリストで止めると、最終ループでリストが追加されなくなるので、一つリストに残っている場合は最後に追加する.
                            if (1 <= allItemCount)
                            {
                                // The items left after the last break form the final row; in the
                                // 400/400/400 example this is the one-item row, so the rows have
                                // ItemCount 2 and 1. An empty list produces no rows at all.
                                CDtRowInformation info = new CDtRowInformation();
                                info.ItemCount = allItemCount;
                                info.RowSize = new Size(rowWidth, rowHeight);
                                result.Add(info);
                            }
                        }
                    }
                }
                // ページ型・ページ全体表示
                else
                {
                    if (previewInfoList != null)
                    {
                        // 幅が与えられていないので、1行で配置を行う。
                        for (int i = 0; i < infoCount; i++)
                        {
                            // Every mode other than Normal puts one item per row; a null entry
                            // still gets a row with ItemCount 1, but no size is set for it here.
                            CDtRowInformation info = new CDtRowInformation();
                            info.ItemCount = 1;
                            CDtPreviewItemData previewInfo = previewInfoList[i];
                            if (previewInfo != null)
                            {
                                info.RowSize = new Size(previewInfo.Width, previewInfo.Height);
                            }
                            result.Add(info);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 指定したプレビューアイテムの位置を取得する
        /// </summary>
        /// <param name="i_itemIndex">プレビューアイテムの通し番号</param>
        /// <param name="i_rowInformation">行情報（行の数、行の矩形情報）</param>
        /// <returns>指定したプレビューアイテムの位置</returns>
        private static System.Drawing.Point getItemPosition(Int32 i_itemIndex, IList<CDtRowInformation> i_rowInformation)
        {
            System.Drawing.Point result = System.Drawing.Point.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                result = new System.Drawing.Point();


                if (i_rowInformation != null)
                {
                    // 存在判定用
                    Boolean checkFlag = false;
                    // 配置されている画像の数
                    Int32 itemCount = 1;
                    // Counts items through the rows to find the column and row of a 0-based index.
                    // Example: rows with ItemCount 2 and 1 map index 2 to column 0, row 1. An
                    // index that no row reaches, negative ones included, throws
                    // ArgumentOutOfRangeException; a null row list returns (0, 0).
                    Int32 rowCount = 0;
                    Int32 colCount = 0;
                    Int32 totalRows = i_rowInformation.Count;

                    while (!checkFlag && rowCount < totalRows)
                    {
                        Int32 rowInfoCount = 0;
                        if (i_rowInformation[rowCount] != null)
                        {
                            rowInfoCount = i_rowInformation[rowCount].ItemCount;
                        }
                        for (colCount = 0; colCount < rowInfoCount; colCount++)
                        {
                            // 配置されているアイテムの数が1からなので、
                            // -1することによって、正常に位置が取得できる。
                            if (i_itemIndex.Equals(itemCount - 1))
                            {
                                result.X = colCount;
                                result.Y = rowCount;
                                checkFlag = true;
                            }
                            itemCount++;
                        }
                        rowCount++;
                    }

                    // 存在判定用フラグがたっていなければ存在しない
                    if (!checkFlag)
                    {
                        ArgumentOutOfRangeException invalidArgEx = new ArgumentOutOfRangeException("i_itemIndex");
                        CDtDefines.Logger.LogError("{0}", invalidArgEx);
                        throw invalidArgEx;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// generateするためのインデックス情報を作成する
        /// </summary>
        /// <param name="i_visibleCollection">表示が必要なプレビューアイテムのインデックス情報</param>
        /// <param name="i_rowInformation">行情報（行の数、行の矩形情報）</param>
        /// <returns></returns>
        private static Dictionary<int, Boolean> expandGeneratingItem(Int32Collection i_visibleCollection, IList<CDtRowInformation> i_rowInformation)
        {
            Dictionary<int, Boolean> result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Lists, in ascending order, every item index from one row above the first visible
                // item's row to one row below the last visible item's row, each mapped to whether
                // the index is itself visible. That gives one buffer row on each side that is
                // realized but not marked as in view. Only the first and last entries of the
                // visible collection set the range, so it is expected in ascending order.
                if (i_visibleCollection == null)
                {
                    ArgumentNullException argNullEx = new ArgumentNullException("i_visibleCollection");
                    CDtDefines.Logger.LogError("{0}", argNullEx);
                    throw argNullEx;
                }
                if (i_rowInformation == null)
                {
                    ArgumentNullException argNullEx = new ArgumentNullException("i_rowInformation");
                    CDtDefines.Logger.LogError("{0}", argNullEx);
                    throw argNullEx;
                }
                // 表示が必要なプレビューアイテムのインデックス情報が存在して、行情報が空の場合は不正
                if (0 < i_visibleCollection.Count && i_rowInformation.Count == 0)
                {
                    ArgumentException argNullEx = new ArgumentException("RowInformationが不正");
                    CDtDefines.Logger.LogError("{0}", argNullEx);
                    throw argNullEx;
                }
                result = new Dictionary<int, bool>();
                if (0 < i_visibleCollection.Count)
                {
                    Int32 visibleFirstIndex = i_visibleCollection[0];
                    Int32 visibleLastIndex = i_visibleCollection[i_visibleCollection.Count - 1];
                    System.Drawing.Point firstItemPosition = getItemPosition(visibleFirstIndex, i_rowInformation);
                    System.Drawing.Point lastItemPosition = getItemPosition(visibleLastIndex, i_rowInformation);

                    // 表示範囲を、表示範囲のサムネイルがある列、その上の列、その下の列で行う。
                    int beginRowIndex = Math.Max(firstItemPosition.Y - 1, 0);
                    // Example in a list of at least four rows of 3 items: visible items 4 to 7 lie
                    // in rows 1 and 2, so rows 0 to 3 are covered, giving keys 0 to 11 with true
                    // only for 4 to 7; at the first or last row the range stops at the list edge.
                    int endRowIndex = Math.Min(lastItemPosition.Y + 1, i_rowInformation.Count - 1);

                    // 生成するアイテムは、表示領域をもとに生成することになるので、データ作成時点でStatusが、
                    // Generatedになっているデータを、Keyで指定して生成しようとしても生成できないので、
                    // 初期化の段階で処理を行う。

                    Int32 generatingItemIndex = 0;
                    // Rows before the range only advance the running index, and the loop stops at
                    // the first row after the range.
                    for (int rowIndex = 0; rowIndex < i_rowInformation.Count; rowIndex++)
                    {
                        if (rowIndex < beginRowIndex)
                        {
                            generatingItemIndex += i_rowInformation[rowIndex].ItemCount;
                        }
                        else if (beginRowIndex <= rowIndex && rowIndex <= endRowIndex)
                        {
                            int rowItemCount = i_rowInformation[rowIndex].ItemCount;
                            for (Int32 i = 0; i < rowItemCount; i++)
                            {
                                bool isRunningTimeGenerate =
                                    i_visibleCollection.Contains(generatingItemIndex);
                                result.Add(generatingItemIndex, isRunningTimeGenerate);
                                generatingItemIndex++;
                            }
                        }
                        else
                        {
                            // 追加対象外のところは、対象外とする。
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 表示サイズを決める
        /// </summary>
        /// <param name="i_visibleItems">表示範囲</param>
        /// <param name="i_rowInformation">行情報（行の数、行の矩形情報）</param>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        private void measureOverrideCore(Int32Collection i_visibleItems, IList<CDtRowInformation> i_rowInformation,
                                        CDtMainWindow i_mainWindow)
        {
        // プレビュー画像の生成
            Int32 startViewerNo = 0;
            // Realizes, measures and marks the items chosen by expandGeneratingItem; with no
            // visible items it does nothing and the recorded top item stays as it was. Otherwise
            // the first visible index becomes m_visibleTopItemIndex, which GetVisibleTopItemNo and
            // the paging methods read.
            Int32 endViewerNo = 0;
            Dictionary<int, Boolean> indexDictionary = null;
            if (0 < i_visibleItems.Count)
            {
                indexDictionary = expandGeneratingItem(i_visibleItems, i_rowInformation);
                // 表示範囲における最初の通し番号
                startViewerNo = indexDictionary.First().Key;
                // 表示範囲における最後の通し番号
                endViewerNo = indexDictionary.Last().Key;

                // 描画領域の先頭画像番号
                this.m_visibleTopItemIndex = i_visibleItems[0];

                UIElementCollection children = InternalChildren;
                IItemContainerGenerator iri = ItemContainerGenerator;
                if (children == null || iri == null)
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("インスタンスの状態が不正です");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
                // Generation starts at the generator position of the first key and goes from key
                // to key; after each key the position of the next one is looked up again before
                // the next StartAt.
                GeneratorPosition posBegin =
                    iri.GeneratorPositionFromIndex(startViewerNo);
                int visibleSecectableItemIndex = 0;
                for (Int32 viewerIndex = startViewerNo; viewerIndex <= endViewerNo; )
                {
                    using (iri.StartAt(posBegin, GeneratorDirection.Forward, true))
                    {
                        System.Boolean newlyRealized;
                        // StartAt allows starting at a realized item, so an existing container is
                        // returned as well; newlyRealized tells whether it still has to be
                        // inserted and prepared.
                        UIElement child = iri.GenerateNext(out newlyRealized) as UIElement;
                        if (child != null)
                        {
                            if (newlyRealized)
                            {
                                int itemIndex;
                                // An offset of 0 places the child at Index, a non-zero offset
                                // right after the realized child at Index; inserting there keeps
                                // InternalChildren in item order, which ArrangeOverride relies on
                                // to map children back to items.
                                if (posBegin.Offset == 0)
                                {
                                    itemIndex = posBegin.Index;
                                }
                                else
                                {
                                    itemIndex = posBegin.Index + 1;
                                }
                                if (children.Count <= itemIndex)
                                {
                                    this.AddInternalChild(child);
                                }
                                else
                                {
                                    this.InsertInternalChild(itemIndex, child);
                                }
                                // Each new container is prepared right after insertion, before it
                                // is measured.
                                iri.PrepareItemContainer(child);
                            }

                            // Children are measured without limits, so their DesiredSize is their
                            // natural size, which ArrangeOverride then uses as the arrange size.
                            Size newSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

                            child.Measure(newSize);

                            // 表示対象になっているものは描画する。
                            if (indexDictionary.ElementAt(visibleSecectableItemIndex).Value)
                            {


                                // ページ全体表示
                                if (i_mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                                {
                                    // ビューア番号と表示開始ビューア番号が同じの時
                                    if ((this.m_visibleTopItemIndex == viewerIndex))
                                    {
                                        // 枠を変更する。
                                        setIsWithinPreviewArea(child, true);
                                    }
                                }
                                else
                                {
                                    // プレビューに事前に表示しているものは表示させておく。
                                    // ※ベクターイメージを使用しているので、データについては、表示領域のみ作成するように変更。
                                    setIsWithinPreviewArea(child, true);
                                }
                            }
                        }

                        // The dictionary position advances in step with the generated items. The
                        // marking above sets IsWithinPreviewArea only for visible keys, in
                        // WholePage zoom only for the top page and elsewhere for each visible
                        // item, while items in the buffer rows stay unmarked.
                        visibleSecectableItemIndex++;
                        // 次のプレビューが存在する場合は、次のキー以降も対象とする。
                        if (visibleSecectableItemIndex < indexDictionary.Count)
                        {
                            viewerIndex = indexDictionary.ElementAt(visibleSecectableItemIndex).Key;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // The loop ends through the break once the last key has been handled.
                    posBegin = iri.GeneratorPositionFromIndex(viewerIndex);
                }
            }
        }
        #endregion プライベートメソッド
        #region 共通メソッド

        /// <summary>
        /// プレビューアイテムの生成可能状態にする
        /// </summary>
        /// <param name="i_element">対象要素</param>
        /// <param name="i_value">状態を真に変更するならtrue、偽に変更するならfalse</param>
        private void setIsWithinPreviewArea(UIElement i_element, bool i_value)
        {
            try
            {
                // The flag lives on the container's first visual child, which must be a
                // CDtPreviewLayoutedPage; a child of any other type is left untouched, and a null
                // container throws ArgumentNullException.
                if (i_element != null)
                {
                    CDtPreviewLayoutedPage viewerElement =
                        VisualTreeHelper.GetChild(i_element, 0) as CDtPreviewLayoutedPage;
                    if (viewerElement != null)
                    {
                        viewerElement.IsWithinPreviewArea = i_value;
                    }
                }
                else
                {
                    ArgumentNullException argNullEx = new ArgumentNullException("i_element");
                    CDtDefines.Logger.LogError("{0}", argNullEx.Message);
                    throw argNullEx;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// プレビューアイテムの生成可能状態をまとめて変更する
        /// </summary>
        /// <param name="i_itemIndex">プレビューアイテムの添え字</param>
        /// <param name="i_value">状態を真にするならtrue、偽ならfalse</param>
        private void setIsWithinPreviewArea(IEnumerable<Int32> i_itemIndex, bool i_value)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                if (i_itemIndex != null)
                {
                    UIElementCollection children = this.InternalChildren;
                    IItemContainerGenerator iri = this.ItemContainerGenerator;
                    if (iri != null && children != null)
                    {
                        foreach (Int32 index in i_itemIndex)
                        {
                            // Only realized items are changed: an index whose generator position
                            // has a non-zero offset has no container and is skipped.
                            GeneratorPosition pos = iri.GeneratorPositionFromIndex(index);
                            if (pos.Offset == 0)
                            {
                                UIElement retVal = children[pos.Index];
                                setIsWithinPreviewArea(retVal, i_value);
                            }
                        }
                    }
                    else
                    {
                        InvalidOperationException invalidOpeEx = new InvalidOperationException("インスタンスの状態が不正");
                        CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                        throw invalidOpeEx;
                    }
                }
                else
                {
                    ArgumentNullException argNullEx = new ArgumentNullException("i_itemIndex");
                    CDtDefines.Logger.LogError("{0}", argNullEx.Message);
                    throw argNullEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ページ全体モード時の表示対象の取得を行う
        /// </summary>
        /// <param name="i_visibleAreaRect">表示判定領域</param>
        /// <returns>表示範囲対象のインデックス</returns>
        private Int32Collection calculateWholePageModeVisibleItems(Rect i_visibleAreaRect)
        {
            Int32Collection result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // Walks the page boundaries k × heightLine, where heightLine is extent divided by
                // item count and so one viewport in WholePage zoom, and collects the pages that
                // overlap the area: the first boundary at least 2 units below the area top makes
                // the page above it the top page, pages passed after that are added, and the first
                // boundary at or below the area bottom gives the last page.
                result = new Int32Collection();

                ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
                System.Collections.ObjectModel.ObservableCollection<CDtPreviewItemData> itemData =
                    itemsControl.ItemsSource as System.Collections.ObjectModel.ObservableCollection<CDtPreviewItemData>;
                if (itemData != null)
                {
                    // 表示判定領域指定されていない場合
                    Rect visibleAreaRect = i_visibleAreaRect;
                    // Rect.Empty falls back to the area at the transform position.
                    if (visibleAreaRect.Equals(Rect.Empty))
                    {
                        visibleAreaRect = new Rect(0,
                                                   System.Math.Abs(m_transform.Y),
                                                   _viewportWidth,
                                                   _viewportHeight);
                    }

                    Int32 itemCount = itemData.Count;
                    Double heightLine = 0;
                    if (0 < itemCount)
                    {
                        heightLine = _extentHeight / itemCount;

                        Boolean isOver = false;
                        Boolean isTopPos = false;
                        Boolean isVisibleBorder = false;
                        Double itemsHeight = 0;
                        Int32 itemsNo = 0;
                        while (!isOver)
                        {
                            Int32 index = -1;
                            if (!isTopPos)
                            {
                                // A negative area top, or at least 2 units of a page showing above
                                // the current boundary, makes that page the top page, its index
                                // clamped to 0.
                                if (visibleAreaRect.Y < 0 ||
                                    // タイトル表示位置が下にずれるため、高さが変わる領域になる前に次の領域対象にする
                                    1 < Math.Floor(itemsHeight - visibleAreaRect.Y))
                                {
                                    index = itemsNo - 1;

                                    if (index < 0)
                                    {
                                        index = 0;
                                    }
                                    isTopPos = true;
                                }
                            }
                            // 一文字ずれているとページの切替が表示が見えるため、半分の表示基準からページが見えていると
                            // 判定する
                            if (0 <= Math.Ceiling(itemsHeight - (visibleAreaRect.Y + visibleAreaRect.Height)))
                            {
                                // 上部端にあるページと下部端のページだとどちらにも入ってしまうので、
                                // 下のページと判定し、最後の判定を行う。
                                index = itemsNo - 1;
                                // The first boundary at or below the area bottom closes the walk
                                // with the page above it. Example: viewport 1000, four pages and
                                // area top 1500: the boundary at 2000 gives top page 1, the one at
                                // 3000 ends with page 2, so pages 1 and 2 are visible; with the
                                // top at exactly 1000 only page 1 results.
                                isVisibleBorder = true;
                                isOver = true;
                            }
                            // ページの見えている部分が領域の半分を超えていたら、
                            // 縦により長いページのため、上面のページを判定し、最後の判定を行う。
                            if (!isOver)
                            {
                                // The walk also ends after the last page or at the extent, taking
                                // the page above the boundary unless the bottom test already did.
                                if (_extentHeight <= itemsHeight || itemCount <= itemsNo)
                                {
                                    isOver = true;
                                    if (!isVisibleBorder)
                                    {
                                        index = itemsNo - 1;
                                    }
                                }
                                else if (isTopPos)
                                {
                                    // 上部端にあるページの次を検討
                                    index = itemsNo - 1;
                                }
                            }
                            if (0 <= index)
                            {
                                // A page found twice, such as one that is both top and bottom, is
                                // added once.
                                if (!result.Contains(index))
                                {
                                    result.Add(index);
                                }
                            }
                            itemsHeight += heightLine;
                            itemsNo++;
                        }
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// 項目の描画位置を取得する(i_index番目の項目が含まれるページの描画位置)
        /// </summary>
        /// <param name="i_layoutedPageIndex">項目の通し番号</param>
        /// <param name="i_information">行情報（nullの場合は算出する）</param>
        /// <returns>項目の描画位置</returns>
        private Point calculateLayoutedPageOffset(Int32 i_layoutedPageIndex, IList<CDtRowInformation> i_information)
        {
            Point result = new Point();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                if (mainWindow != null &&
                    mainWindow.PreviewData != null &&
                    mainWindow.PreviewData.PreviewInfoList != null)
                {
                    System.Collections.ObjectModel.ObservableCollection<CDtPreviewItemData> previewInfoDataList =
                        mainWindow.PreviewData.PreviewInfoList;
                    // Indexes outside 0..Count-1 throw ArgumentOutOfRangeException.
                    if (0 <= i_layoutedPageIndex && i_layoutedPageIndex < previewInfoDataList.Count)
                    {
                        // ページ全体めっと
                        if (mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                        {
                            // In WholePage zoom every page occupies one viewport height, so page 3
                            // with a 1000-high viewport starts at Y 3000 and X 0, without the
                            // centering getChildItemArrangePoint adds.
                            result.Y = this._viewportHeight * i_layoutedPageIndex;
                            result.X = 0;
                        }
                        else
                        {
                            Size previewCanvasSize =
                                new Size(this._viewportWidth,
                                                    this._viewportHeight);

                            // 行情報が利用可能（GetVisibleTopItemPositionなど）
                            IList<CDtRowInformation> rowInformation = i_information;
                            // Without given rows they are rebuilt from the stored viewport,
                            // matching the last Measure or Arrange.
                            if (rowInformation == null)
                            {
                                rowInformation = getRowInformation(previewCanvasSize);
                            }

                            if (rowInformation != null && 0 < rowInformation.Count)
                            {
                                System.Drawing.Point rowItemPoint = getItemPosition(i_layoutedPageIndex, rowInformation);

                                // 上の段から進めていき、インデックスが渡された位置に行くところまで縦位置を更新する
                                Int32 rowIndex = rowItemPoint.Y;
                                // Y is the sum of the heights of the rows above, X the sum of the
                                // widths of the items before it in its row. Example: rows holding
                                // 2 and 1 items, 300 and 250 high, items 400 wide: index 1 is at
                                // (400, 0), index 2 at (0, 300).
                                while (0 < rowIndex)
                                {
                                    Size size = Size.Empty;
                                    if (rowInformation[rowIndex - 1] != null)
                                    {
                                        size = rowInformation[rowIndex - 1].RowSize;
                                    }
                                    result.Y += size.Height;
                                    rowIndex -= 1;
                                }

                                // 横位置
                                // 渡されたインデックスから順に、指定したところまで戻っていく
                                Int32 colCount = rowItemPoint.X;
                                while (0 < colCount && !(0 > i_layoutedPageIndex - colCount))
                                {
                                    // プレビュー情報取得
                                    CDtPreviewItemData info = previewInfoDataList[i_layoutedPageIndex - colCount];
                                    if (info != null)
                                    {
                                        Double width = info.Width;
                                        result.X += width;
                                    }
                                    colCount -= 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        ArgumentOutOfRangeException argOutOfRangeEx = new ArgumentOutOfRangeException("i_layoutedPageIndex");
                        CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                        throw argOutOfRangeEx;
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// プレビュー用項目の描画位置を取得する
        /// </summary>
        /// <param name="i_layoutedPageIndex">項目の通し番号</param>
        /// <param name="i_pageIndexOnLayoutedPageIndex">項目の添え字</param>
        /// <returns>プレビュー用項目の描画位置</returns>
        private Point calculateSelectablePageOffset(int i_layoutedPageIndex, int i_pageIndexOnLayoutedPageIndex)
        {
            Point result = new Point();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                CDtMainWindow mainWindow = CDtEditorPreviewManager.GetThumbnailViewer();
                if (mainWindow != null &&
                    mainWindow.PreviewData != null &&
                    mainWindow.PreviewData.PreviewInfoList != null)
                {
                    // ページは取得される外で取得し、ページのインデックス範囲チェック
                    if (0 <= i_layoutedPageIndex && i_layoutedPageIndex < mainWindow.PreviewData.PreviewInfoList.Count)
                    {
                        // Combines the image's layout point with, in WholePage zoom, the same
                        // centering getChildItemArrangePoint uses, then adds the image's top and
                        // left margin and the page's X and Y inside the image. Example outside
                        // WholePage zoom: image at (400, 300), margin 10 left and 20 top, page at
                        // (5, 50) gives (415, 370).
                        CDtPreviewItemData currentImage = mainWindow.PreviewData.PreviewInfoList[i_layoutedPageIndex];
                        // The page index must lie within the image's SelectablePageList, otherwise
                        // ArgumentOutOfRangeException is thrown; a null page entry throws
                        // InvalidOperationException.
                        if (0 <= i_pageIndexOnLayoutedPageIndex && i_pageIndexOnLayoutedPageIndex < currentImage.SelectablePageList.Count)
                        {
                        // 頁を表示するためのスクロールを行う
                        CDtSelectablePageData currentPage = currentImage.SelectablePageList[i_pageIndexOnLayoutedPageIndex];
                            if (currentPage != null)
                            {
                                // 項目の描画位置を取得する
                                // プレビューアイテムの余白を考慮した位置を取得する。
                                Point point = calculateLayoutedPageOffset(i_layoutedPageIndex, null);

                                // ベクター画像の高さを考慮した位置にする。
                                result.Y = point.Y;
                                // ページ全体時は画像が中央に表示されるように調整する
                                if (mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                                {
                                    // Vertical centering within the page slot, never above the
                                    // slot top, as in getChildItemArrangePoint.
                                    double heightOffset = (this._viewportHeight - currentImage.Height) / 2;
                                    result.Y += heightOffset;
                                    // 画像の上の方にあるのに、下から判定した還移とがかぶる事があるので、
                                    // ページのベースの高さより下にあるというチェックを行う。
                                    if (result.Y < point.Y)
                                    {
                                        result.Y = point.Y;
                                    }
                                }
                                result.Y = result.Y + currentImage.Margin.Top;
                                result.Y += currentPage.Y;

                                // x座標設定
                                result.X = point.X;
                                // 画像がページ全体表示時に、画像を中心に置くように計算をずらす
                                if (mainWindow.ZoomMode.Equals(DtZoomMode.WholePage))
                                {
                                    // In WholePage zoom horizontal centering in the viewport
                                    // replaces the layout X, clamped at 0 for images wider than
                                    // the viewport.
                                    result.X = (this._viewportWidth - currentImage.Width) / 2;
                                    // 画面から右にあるのに、左から判定した還移とがかぶる事があるので、
                                    // 画像幅よりスクロールバー幅大きい時は、０にしないと、マイナスの位置になる。
                                    if (result.X < 0)
                                    {
                                        result.X = 0;
                                    }
                                }
                                result.X = result.X + currentImage.Margin.Left;
                                result.X += currentPage.X;
                            }
                            else
                            {
                                InvalidOperationException invalidOpeEx = new InvalidOperationException("SelectablePageDataが取得できませんでした");
                                CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                                throw invalidOpeEx;
                            }
                        }
                        else
                        {
                            ArgumentOutOfRangeException argOutOfRangeEx =
                                    new ArgumentOutOfRangeException("i_pageIndexOnLayoutedPageIndex");
                            CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                            throw argOutOfRangeEx;
                        }
                    }
                    else
                    {
                        ArgumentOutOfRangeException argOutOfRangeEx = new ArgumentOutOfRangeException("i_layoutedPageIndex");
                        CDtDefines.Logger.LogError("{0}", argOutOfRangeEx.Message);
                        throw argOutOfRangeEx;
                    }
                }
                else
                {
                    InvalidOperationException invalidOpeEx = new InvalidOperationException("PreviewDataが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", invalidOpeEx.Message);
                    throw invalidOpeEx;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        /// <summary>
        /// UIElementが描画領域内にあるかどうかを判定する。
        /// </summary>
        /// <param name="i_itemRect">判定対象のUIElementの描画領域</param>
        /// <param name="i_areaRect">表示領域</param>
        /// <param name="i_isAllVisible">すべて描画領域内に表示されているか、一部が表示領域内に表示されているかを取得する</param>
        /// <returns>UIElementが描画領域内にあればtrue、なければfalseを返す</returns>
        private static bool isVisible(Rect i_itemRect, Rect i_areaRect, Boolean i_isAllVisible)
        {
            Boolean result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Full mode intersects the two rectangles and accepts when the intersection
                // matches the item in X, Y, width and height within 1 unit. Without any overlap
                // Rect.Intersect gives Rect.Empty, whose infinite values fail every comparison.
                // Example: item (0, 900, 400, 300) against viewport (0, 0, 1000, 1000) overlaps in
                // a strip 100 high, 200 short of the item, so it is not fully visible.
                if (i_isAllVisible)
                {
                    // 全て表示範囲に含まれているかを比較する場合、少しでも画像描画全体の見た目と判定に差が出れば、
                    // 表示されていないとと判定される。
                    Rect containsArea = Rect.Intersect(i_itemRect, i_areaRect);
                    if ((Math.Abs(containsArea.X - i_itemRect.X) < 1) &&
                        (Math.Abs(containsArea.Y - i_itemRect.Y) < 1) &&
                        (Math.Abs(containsArea.Height - i_itemRect.Height) < 1) &&
                        (Math.Abs(containsArea.Width - i_itemRect.Width) < 1))
                    {
                        result = true;
                    }
                }
                else
                {
                    // Partial mode needs only some overlap, so the item in the example above
                    // counts as visible.
                    result = i_areaRect.IntersectsWith(i_itemRect);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
            return result;
        }

        #endregion 共通メソッド
    }
}
