/*
 * Preview-and-place tracker for point-type annotations such as ESeal and TemporaryESeal.
 * SetDrawerSettings builds a filled Rectangle whose size depends on the type, reduces it by the
 * line thickness, and installs it as the preview image. The preview's bottom-right corner sits at
 * CurrentPoint; the preview is clamped against the tracking view and drawn through the clip mask.
 * GetInsertionPoints returns its top-left and bottom-right after widening by half the pen
 * thickness. The arranged area and the mask are enlarged by the preview size, so the stamp can
 * reach past the view's edges.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// Pointタイプのアノテーション描画用Tracker
    /// </summary>
    internal class CDtAddPointAnnotationTracker : CDtPointTracker, IDtAddAnnotationTracker
    {
        #region 変数
        /// <summary>
        /// Point型挿入アノテーション用Element
        /// </summary>
        private UIElement m_previewElement;

        /// <summary>
        /// Point型挿入アノテーション用Element
        /// </summary>
        private Size m_previewSize;
        #endregion

        #region PROPERTY
        /// <summary>
        /// アノテーション種別.
        /// </summary>
        public AnnotationTypes AddAnnotaionType { get; protected set; }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Pointアノテーション用コンストラクタ.
        /// </summary>
        /// <param name="i_adornedElement">アノテーションを追加するCanvas.</param>
        /// <param name="i_settings">アノテーションProperty.</param>
        public CDtAddPointAnnotationTracker(UIElement i_adornedElement, CDtAbstractAnnotationSettings i_settings) : base(i_adornedElement)
        {
            this.AddAnnotaionType = i_settings.AnnotationType;
            this.SetDrawerSettings(i_settings);
        }
        #endregion
        #region Basic familiar method(b to z)
        /// <summary>
        /// アノテーション挿入用プロパティ設定.
        /// </summary>
        /// <param name="i_settings">アノテーションProperty.</param>
        public void SetDrawerSettings(CDtAbstractAnnotationSettings i_settings)
        {
            // Serves only to carry the preview's size and fill; it is painted through a
            // VisualBrush rather than added to the tree here.
            Rectangle l_sizeAdjustElement = new Rectangle();

            // スタンプのアノテーションサイズを調整。
            double l_lineThickness = 0;
            // Thickness stays 0 unless a complete pen can be built, so the sizes below are then
            // not reduced.
            if (i_settings.ShapeSettings.LineColor != null && !double.IsNaN(i_settings.ShapeSettings.LineThickness) && i_settings.ShapeSettings.LinePattern != null)
            {
                Pen l_pen = CDtAnnotationDrawer.GetLinePen(i_settings.ShapeSettings.LineColor.CloneCurrentValue(), i_settings.ShapeSettings.LineThickness, i_settings.ShapeSettings.LinePattern);
                this.StrokePen = l_pen;
                l_lineThickness = this.StrokePen.Thickness;
            }

            if (i_settings.ShapeSettings.FillColor != null)
            {
                FillBrush = i_settings.ShapeSettings.FillColor.CloneCurrentValue();
            }

            // Subtracting the thickness keeps the outer edge at the nominal size, since
            // GetInsertionPoints inflates by half the thickness on each side. For example,
            // thickness 2 gives width 281.46456692913387, which is inflated by 1 per side back to
            // 283.46456692913387.
            if (i_settings.AnnotationType == AnnotationTypes.ESeal)
            {
                l_sizeAdjustElement.Width = 283.46456692913387 - l_lineThickness;
                l_sizeAdjustElement.Height = 94.48818897637796 - l_lineThickness;
            }
            else if (i_settings.AnnotationType == AnnotationTypes.TemporaryESeal)
            {
                l_sizeAdjustElement.Width = 283.46456692913387 - l_lineThickness;
                l_sizeAdjustElement.Height = 283.46456692913387 - l_lineThickness;
            }

            l_sizeAdjustElement.Fill = i_settings.ShapeSettings.FillColor;
            // For any other type the Rectangle keeps WPF's default NaN Width and Height, which
            // SetPreviewImage copies into m_previewSize.
            SetPreviewImage(l_sizeAdjustElement);
        }

        /// <summary>
        /// 挿入座標取得.
        /// </summary>
        /// <returns>挿入座標リスト</returns>
        public PointCollection GetInsertionPoints()
        {
            // セットされたPoint座標から、追加する座標を決定する。
            var l_imageRect = this.GetPreviewImageRect();

            // 矩形は線の太さの取得半分を足して調整.
            l_imageRect.Inflate(this.StrokePen.Thickness / 2, this.StrokePen.Thickness / 2);

            if (!l_imageRect.IsEmpty)
            {
                // For example, preview (300,250,100,50) with a 2-wide pen is inflated to
                // (299,249,102,52), so the points are (299,249) and (401,301).
                return new PointCollection { l_imageRect.TopLeft, l_imageRect.BottomRight };
            }

            return null;
        }
        #endregion
        #region Original method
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
                // Puts the preview's bottom-right corner at CurrentPoint. For example,
                // CurrentPoint (400,300) and a 100×50 preview give (300,250,100,50) before
                // clamping.
                l_imageRect = this.GetAdjustedOnTrackingView(new Rect(CurrentPoint.X - l_trackingView.Width, CurrentPoint.Y - l_trackingView.Height, l_trackingView.Width, l_trackingView.Height));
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

            // Size is read only from a FrameworkElement; other elements leave m_previewSize
            // unchanged.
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
                // This clip push must stay paired with the Pop after drawing.
                i_drawingContext.PushClip(MaskRectangle);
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
            // 上下左右に調整しているため、その分小さくなる.
            var l_maskRect = new Rect(GetTrackingViewSize());
            // Shifts the view up and left by the preview size plus half the pen thickness and
            // widens it by the full thickness. For example, view 600×800, preview 100×50 and
            // thickness 2 give (−101,−51,602,802).
            l_maskRect.X -= m_previewSize.Width + StrokePen.Thickness / 2;
            l_maskRect.Y -= m_previewSize.Height + StrokePen.Thickness / 2;
            l_maskRect.Width += StrokePen.Thickness;
            l_maskRect.Height += StrokePen.Thickness;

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
            var l_trackingView = GetTrackingViewSize();
            var l_adjustedRect = i_rect;

            // The right edge is capped at the view width minus the preview width. For example,
            // view width 600, width 100 and X 550: Right 650 exceeds 500, so X becomes 400. The
            // bottom is handled the same way.
            if (l_trackingView.Width - l_adjustedRect.Width < l_adjustedRect.Right)
            {
                l_adjustedRect.X -= l_adjustedRect.Right - (l_trackingView.Width - l_adjustedRect.Width);
            }

            if (l_trackingView.Height - l_adjustedRect.Height < l_adjustedRect.Bottom)
            {
                l_adjustedRect.Y -= l_adjustedRect.Bottom - (l_trackingView.Height - l_adjustedRect.Height);
            }

            // X is floored at minus the width, so the preview may hang fully outside on the left,
            // and the else branch caps X at the view width. Y gets the same two limits through
            // separate checks.
            if (l_adjustedRect.X < -l_adjustedRect.Width)
            {
                l_adjustedRect.X = -l_adjustedRect.Width;
            }
            else if (l_trackingView.Width < l_adjustedRect.X)
            {
                l_adjustedRect.X = l_trackingView.Width;
            }

            if (l_adjustedRect.Y < -l_adjustedRect.Height)
            {
                l_adjustedRect.Y = -l_adjustedRect.Height;
            }

            if (l_trackingView.Height < l_adjustedRect.Y)
            {
                l_adjustedRect.Y = l_trackingView.Height;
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
            // Arranges the tracking view over the parent size, enlarged by the preview size.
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
            var l_arrangebleArea = new Rect(i_baseSize);

            // Size.IsEmpty is true only for Size.Empty, not for a zero size, so a default 0×0
            // preview passes this check and adds nothing.
            if (!m_previewSize.IsEmpty)
            {
                // Extends the area by one preview size on each side. For example, 600×800 with a
                // 100×50 preview gives (−100,−50,800,900).
                l_arrangebleArea.X -= m_previewSize.Width;
                l_arrangebleArea.Y -= m_previewSize.Height;
                l_arrangebleArea.Width += m_previewSize.Width * 2;
                l_arrangebleArea.Height += m_previewSize.Height * 2;
            }

            return l_arrangebleArea;
        }
        #endregion
    }
}
