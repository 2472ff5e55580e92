/*
 * Shows a saved favorite group of annotations as one preview image that follows the pointer, and
 * reports where that group should be inserted. SetDrawerSettings turns the favorite data into
 * annotation view models and renders them onto a Canvas, which becomes the preview. It also
 * records the offset between the annotations' true bounds and that Canvas rectangle. The
 * constructor then derives four protrusion lengths from the favorite's children. The preview
 * rectangle, its clamping, the clip mask and the arranged tracking area all shift or grow by those
 * lengths, and GetInsertionPoints adds the stored offset to the clamped preview position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// お気に入りアノテーション描画用Tracker.
    /// </summary>
    internal class CDtAddFavoriteAnnotationTracker : CDtPointTracker, IDtAddAnnotationTracker
    {
        #region 変数
        /// <summary>
        /// お気に入り用Element
        /// </summary>
        private UIElement m_previewElement;

        /// <summary>
        /// お気に入り用Element
        /// </summary>
        private Size m_previewSize;

        /// <summary>
        /// アノテーション追加時に変更されるRectのOffset.
        /// </summary>
        /// <remarks>
        /// 一番左上に置いていたアノテーションが別アノテーションと重なるため,反転する際に、一番左上を境に反転させるが
        /// お気に入りに描画した際と同様の描画座標にできないので、アノテーション追加時に、元のアノテーションと変更されるアノテーションのOffsetを計算し、
        /// アノテーション追加座標時に引くようにする.
        /// </remarks>
        private Vector m_annotationRectOffset;

        /// <summary>
        /// お気に入りアノテーションデータ.
        /// </summary>
        private CDtFavoriteAnnotationData m_favoriteAnnotationData;
        #endregion

        #region"PROPERTY"
        /// <summary>
        /// アノテーション種別.
        /// </summary>
        public AnnotationTypes AddAnnotaionType { get; protected set; }

        /// <summary>
        /// How far, per side, the preview may extend past the tracking view. They are set once in
        /// the constructor by calculateProtrudableLength and read by the preview rectangle, the
        /// clamping, the clip mask and ArrangeOverride.
        /// </summary>
        private double m_protrudableLeft;
        private double m_protrudableTop;
        private double m_protrudableRight;
        private double m_protrudableBottom;
        #endregion

        #region "CONSTRUCTOR"
        /// <summary>
        /// お気に入りアノテーション用コンストラクタ.
        /// </summary>
        /// <param name="i_adornedElement">アノテーションを追加するCanvas.</param>
        /// <param name="i_favoriteAnnotationData">「お気に入り追加」で表示しているアノテーションデータ</param>
        public CDtAddFavoriteAnnotationTracker(UIElement i_adornedElement, CDtFavoriteAnnotationData i_favoriteAnnotationData) :
            base(i_adornedElement)
        {
            // Stays Unknown because the favorite's children each carry their own annotation type,
            // and nothing here sets a single one later.
            AddAnnotaionType = AnnotationTypes.Unknown;
            // Runs before m_favoriteAnnotationData and the protrusion lengths are assigned, so the
            // protrusion fields are still zero while it runs.
            SetDrawerSettings(i_favoriteAnnotationData);

            m_favoriteAnnotationData = i_favoriteAnnotationData;
            // The lengths are fixed here and are not recomputed if SetDrawerSettings is later
            // called with other favorite data.
            calculateProtrudableLength(m_favoriteAnnotationData, out m_protrudableLeft, out m_protrudableTop, out m_protrudableRight, out m_protrudableBottom);
        }
        #endregion

        #region"Basic familiar method(b to z)"
        /// <summary>
        /// アノテーション挿入用プロパティ設定.
        /// </summary>
        /// <param name="i_settings">アノテーションProperty.</param>
        public void SetDrawerSettings(CDtAbstractAnnotationSettings i_settings)
        {
        }

        /// <summary>
        /// アノテーション挿入用プロパティ設定.
        /// </summary>
        /// <param name="i_favoriteAnnotationData">お気に入りアノテーションデータ.</param>
        public void SetDrawerSettings(CDtFavoriteAnnotationData i_favoriteAnnotationData)
        {
            // お気に入りサムネイルのタイルは描画の実装が面倒なので、アノテーション用オブジェクトを作成し
            // 差し込む形で、動作の検証を行う.
            StrokePen = new Pen();

            // The same list is measured for bounds below and then rendered onto the Canvas.
            var l_annotationList = CDtFavoriteAnnotationDataCreator.ConvertFavoriteAnnotationToAnnotationViewModel(i_favoriteAnnotationData);

            // Starts empty so the first Union simply takes the first annotation's rectangle.
            Rect l_annotationBounds = Rect.Empty;
            //Set AnnotationBounds with the anotation include refractions.
            foreach (CDtAbstractAnnotationViewModel l_annotation in l_annotationList)
            {
                Rect l_annotationRect = new Rect(l_annotation.X, l_annotation.Y, l_annotation.Width, l_annotation.Height);
                // A text memo's leader line can reach outside its box, so its start point and
                // every refraction point are folded into that annotation's rectangle.
                if (l_annotation.AnnotationType == AnnotationTypes.TextMemo)
                {
                    CDtTextMemoAnnotationViewModel l_refraction = l_annotation as CDtTextMemoAnnotationViewModel;
                    l_annotationRect.Union(l_refraction.StartLinePoint);
                    foreach (var refraction in l_refraction.RefractionPoints)
                    {
                        l_annotationRect.Union(new Point(refraction.X, refraction.Y));
                    }
                }

                l_annotationBounds.Union(l_annotationRect);
            }

            // 矩形は表示サイズに合わせてCanvas内のAnnotationを配置.
            var l_favoriteParentCanvas = new Canvas();
            var l_previewElementSize = CDtFavoriteAnnotationDataCreator.CreateFavoriteElement(l_annotationList, l_favoriteParentCanvas);
            // Offset from the Canvas rectangle's top-left to the true bounds. For example, bounds
            // top-left (30,40) and Canvas top-left (10,15) give (20,25), which GetInsertionPoints
            // adds back.
            m_annotationRectOffset = (l_annotationBounds.TopLeft - l_previewElementSize.TopLeft);

            SetPreviewImage(l_favoriteParentCanvas);
        }

        /// <summary>
        /// 挿入座標取得.
        /// </summary>
        /// <returns>挿入座標リスト</returns>
        public PointCollection GetInsertionPoints()
        {
            // Uses the same clamped rectangle that OnRenderPreview draws, so the insertion point
            // matches what is shown.
            var l_imageRect = this.GetPreviewImageRect();

            var l_positionPoint = l_imageRect.TopLeft;
            // For example, preview top-left (100,200) with offset (20,25) returns (120,225), a
            // single point for the whole favorite.
            l_positionPoint.Offset(m_annotationRectOffset.X, m_annotationRectOffset.Y);
            return new PointCollection { l_positionPoint };
        }
        #endregion

        #region "Original method"
        /// <summary>Get string.</summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return $"Base:{base.ToString()}\tAddAnnotaionType:{AddAnnotaionType}";
        }

        /// <summary>
        /// アノテーションの描画領域を返す
        /// </summary>
        /// <returns>アノテーションの描画領域</returns>
        internal Rect GetPreviewImageRect()
        {
            var l_imageRect = Rect.Empty;
            if (m_previewElement != null)
            {
                var l_trackingView = m_previewSize;
                // Centers the preview on CurrentPoint, moves it up and left by the left and top
                // protrusion, then clamps it. For example, CurrentPoint (300,200), a 120×80
                // preview and zero protrusion give (240,160,120,80).
                l_imageRect = this.GetAdjustedOnTrackingView(
                    new Rect(CurrentPoint.X - l_trackingView.Width / 2 - m_protrudableLeft, CurrentPoint.Y - l_trackingView.Height / 2 - m_protrudableTop, l_trackingView.Width, l_trackingView.Height));
            }

            return l_imageRect;
        }

        /// <summary>
        /// お気に入り用のPreviewImageをセットする
        /// </summary>
        /// <param name="i_previewElement">イメージ</param>
        internal void SetPreviewImage(UIElement i_previewElement)
        {
            m_previewElement = i_previewElement;

            // Only a FrameworkElement supplies Width and Height; any other element leaves
            // m_previewSize at its previous value.
            if (i_previewElement is FrameworkElement)
            {
                var l_androidElement = i_previewElement as FrameworkElement;
                m_previewSize = new Size(l_androidElement.Width, l_androidElement.Height);
            }

            this.UpdateAdornerLayer();
        }

        /// <summary>
        /// Occurs when the adorner is rendering itself.
        /// </summary>
        /// <param name="i_drawingContext">The DrawingContext instance into which the adorner content should be rendered.</param>
        protected override void OnRenderPreview(DrawingContext i_drawingContext)
        {
            if (i_drawingContext != null && m_previewElement != null)
            {
                Rect l_rect = this.GetPreviewImageRect();
                // Clips to the mask built in TrackingViewSizeChanged; the Pop below must stay
                // paired with this push.
                i_drawingContext.PushClip(MaskRectangle);

                // Paints the Canvas through a VisualBrush. StrokePen was created as a plain Pen
                // with no brush, so no outline shows.
                i_drawingContext.DrawRectangle(new VisualBrush(m_previewElement), StrokePen, l_rect);
                i_drawingContext.Pop();
            }
        }

        /// <summary>
        /// トラッキングビューのサイズ変更時の処理.
        /// </summary>
        /// <param name="i_sender">このイベントを発生させたオブジェクト.</param>
        /// <param name="i_args">変更情報</param>
        protected override void TrackingViewSizeChanged(object i_sender, SizeChangedEventArgs i_args)
        {
            // Same shift as the criterion rectangle in GetAdjustedOnTrackingView, so the clip and
            // the clamping agree.
            var l_maskRect = new Rect(GetTrackingViewSize());
            l_maskRect.X -= m_protrudableLeft;
            l_maskRect.Y -= m_protrudableTop;

            MaskRectangle = new RectangleGeometry(l_maskRect);
        }

        /// <summary>
        /// トラッキングビューからサイズがはみ出すかどうかを判定して、
        /// はみ出す場合は、内に収まるように調整する.
        /// </summary>
        /// <param name="i_rect">調整したいサイズ</param>
        /// <returns>調整後のサイズ</returns>
        protected override Rect GetAdjustedOnTrackingView(Rect i_rect)
        {
            // Criterion: the tracking view size moved up and left by the left and top protrusion
            // lengths.
            var l_criterion = new Rect(GetTrackingViewSize());
            l_criterion.X -= m_protrudableLeft;
            l_criterion.Y -= m_protrudableTop;

            var l_adjustedRect = i_rect;
            // Right and bottom are pulled in first, then left and top, so a preview larger than
            // the criterion keeps its left and top edges. For example, criterion (−10,−5,200,100)
            // and X 180, width 50: Right 230 exceeds 190, so X becomes 140.
            if (l_criterion.Right < l_adjustedRect.Right)
            {
                l_adjustedRect.X = l_criterion.Right - l_adjustedRect.Width;
            }

            if (l_criterion.Bottom < l_adjustedRect.Bottom)
            {
                l_adjustedRect.Y = l_criterion.Bottom - l_adjustedRect.Height;
            }

            if (l_adjustedRect.Left < l_criterion.Left)
            {
                l_adjustedRect.X = l_criterion.Left;
            }

            if (l_adjustedRect.Top < l_criterion.Top)
            {
                l_adjustedRect.Y = l_criterion.Top;
            }

            return l_adjustedRect;
        }
        #endregion

        #region ArrangeTrackingViewを利用するためのオーバーライド

        /// <summary>
        /// 親オブジェクトのサイズ決定時に呼ばれる
        /// 親オブジェクトのサイズを切れない領域として
        /// ArrangeTrackingViewに登録する.
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // Arranges the tracking view over the parent size, enlarged on each side by the
            // protrusion lengths.
            this.ArrangeTrackingView(this.getArrangeTrackingViewSize(finalSize));
            return finalSize;
        }

        /// <summary>
        ///  親オブジェクトサイズからアノテーションを切れない領域サイズを取得する.
        /// </summary>
        /// <param name="i_baseSize">親オブジェクトのサイズ.</param>
        /// <returns>アノテーションを切れない領域.</returns>
        private Rect getArrangeTrackingViewSize(Size i_baseSize)
        {
            return calculateInsertableArea(new Rect(i_baseSize), m_protrudableLeft, m_protrudableTop, m_protrudableRight, m_protrudableBottom);
        }

        /// <summary>
        /// Grows the crop box outward by each length. For example, a 600×800 area with left 10, top
        /// 5, right 20 and bottom 15 becomes (−10,−5,630,820).
        /// </summary>
        private static Rect calculateInsertableArea(Rect i_cropBoxArea, double i_protrudableLeft, double i_protrudableTop, double i_protrudableRight, double i_protrudableBottom)
        {
            var l_arrangebleArea = new Rect(i_cropBoxArea.Location, i_cropBoxArea.Size);

            l_arrangebleArea.X -= i_protrudableLeft;
            l_arrangebleArea.Y -= i_protrudableTop;
            l_arrangebleArea.Width += i_protrudableLeft + i_protrudableRight;
            l_arrangebleArea.Height += i_protrudableTop + i_protrudableBottom;
            return l_arrangebleArea;
        }

        /// <summary>
        /// Measures minimum and maximum child edges against the union of all child rectangles.
        /// Ordinary annotations use their left/top edges for the minimum and right/bottom edges for
        /// the maximum, so without seals all four results are zero. ESeal and TemporaryESeal swap
        /// which edges are used.
        /// </summary>
        private static void calculateProtrudableLength(CDtFavoriteAnnotationData i_favoriteAnnotationData, out double o_protrudableLeft, out double o_protrudableTop, out double o_protrudableRight, out double o_protrudableBottom)
        {
            double l_maxLeft = double.MaxValue;
            double l_maxTop = double.MaxValue;
            double l_dragLeft = double.MinValue;
            double l_dragTop = double.MinValue;
            Rect l_annotationRect = Rect.Empty;

            foreach (var child in i_favoriteAnnotationData.FavoriteAnnotationChildList)
            {
                var rect = new Rect(child.X, child.Y, child.Width, child.Height);
                if (l_annotationRect.IsEmpty)
                {
                    l_annotationRect = rect;
                }
                else
                {
                    l_annotationRect.Union(rect);
                }

                // 座標の回転対象のアノテーションは移動範囲が反対になる為、反転
                var annotationType = child.AnnotationSettings.AnnotationType;
                // Example of a lone seal at (10,20), sized 100×50. This gives l_maxLeft 110,
                // l_maxTop 70, l_dragLeft 10 and l_dragTop 20, so left and right protrusion are
                // 100 and top and bottom are 50.
                if (annotationType == AnnotationTypes.ESeal
                    || annotationType == AnnotationTypes.TemporaryESeal)
                {
                    if (rect.Right < l_maxLeft)
                    {
                        l_maxLeft = rect.Right;
                    }

                    if (rect.Bottom < l_maxTop)
                    {
                        l_maxTop = rect.Bottom;
                    }

                    if (l_dragLeft < rect.Left)
                    {
                        l_dragLeft = rect.Left;
                    }

                    if (l_dragTop < rect.Top)
                    {
                        l_dragTop = rect.Top;
                    }
                }
                else
                {
                    if (rect.Left < l_maxLeft)
                    {
                        l_maxLeft = rect.Left;
                    }

                    if (rect.Top < l_maxTop)
                    {
                        l_maxTop = rect.Top;
                    }

                    if (l_dragLeft < rect.Right)
                    {
                        l_dragLeft = rect.Right;
                    }

                    if (l_dragTop < rect.Bottom)
                    {
                        l_dragTop = rect.Bottom;
                    }
                }
            }

            // With no children the union stays Rect.Empty, whose infinite edges make all four
            // results non-finite rather than zero.
            o_protrudableLeft = l_maxLeft - l_annotationRect.Left;
            o_protrudableTop = l_maxTop - l_annotationRect.Top;
            o_protrudableRight = l_annotationRect.Right - l_dragLeft;
            o_protrudableBottom = l_annotationRect.Bottom - l_dragTop;
        }
        #endregion
    }
}
