/*
 * Polyline and polygon tracker. The constructor records the annotation type, sets the
 * closed-figure flag (true only for Polygon) and builds the stroke pen and fill brush from the
 * settings. GetInsertionPoints hands out a copy of the clicked vertices, and the closed flag is
 * set again for Polygon when the tracking view is created.
 */
using System.Windows;
using System.Windows.Media;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// Path描画用Tracker
    /// </summary>
    internal class CDtAddPathAnnotationTracker : CDtPathTracker, IDtAddAnnotationTracker
    {
        /// <summary>
        /// アノテーション種別.
        /// </summary>
        public AnnotationTypes AddAnnotaionType { get; private set; }

        /// <summary>
        /// Pathアノテーション用コンストラクタ.
        /// </summary>
        /// <param name="i_adornedElement">アノテーションを追加するCanvas.</param>
        /// <param name="i_settings">アノテーションProperty.</param>
        public CDtAddPathAnnotationTracker(UIElement i_adornedElement, CDtAbstractAnnotationSettings i_settings) :
            base(i_adornedElement)
        {
            // Must be assigned before the closed-flag checks below read it.
            AddAnnotaionType = i_settings.AnnotationType;

#pragma warning disable S2589 // Boolean expressions should not be gratuitous
            // Only Polygon is drawn as a closed figure. Polyline and every other type stay open.
            if (AddAnnotaionType == AnnotationTypes.Polygon)
            {
                m_isClosed = true;
            }
            else if (AddAnnotaionType == AnnotationTypes.Polyline)
            {
                m_isClosed = false;
            }
            else
            {
                m_isClosed = false;
            }
#pragma warning restore S2589 // Boolean expressions should not be gratuitous

            this.SetDrawerSettings(i_settings);
        }

        /// <summary>Get string.</summary>
        /// <returns>string</returns>
        public override string ToString() => new System.Text.StringBuilder()
                .AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "base: {0}", base.ToString())
                .AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ", AddAnnotaionType: {0}", AddAnnotaionType)
                .ToString();

        /// <summary>
        /// アノテーション挿入用プロパティ設定.
        /// </summary>
        /// <param name="i_settings">アノテーションProperty.</param>
        public void SetDrawerSettings(CDtAbstractAnnotationSettings i_settings)
        {
            // The pen is replaced only when color, a non-NaN thickness and a pattern are all
            // given; otherwise StrokePen keeps its previous value.
            if (i_settings.ShapeSettings.LineColor != null && !double.IsNaN(i_settings.ShapeSettings.LineThickness) && i_settings.ShapeSettings.LinePattern != null)
            {
                Pen l_pen = CDtAnnotationDrawer.GetLinePen(i_settings.ShapeSettings.LineColor.CloneCurrentValue(), i_settings.ShapeSettings.LineThickness, i_settings.ShapeSettings.LinePattern);
                this.StrokePen = l_pen;
                // Opacity goes only onto an unfrozen brush, because a frozen one cannot be
                // changed.
                if (!this.StrokePen.Brush.IsFrozen)
                {
                    this.StrokePen.Brush.Opacity = i_settings.ColorOpacity;
                }
            }

            if (i_settings.ShapeSettings.FillColor != null)
            {
                // The fill is cloned, so applying opacity does not touch the brush held by the
                // settings.
                FillBrush = i_settings.ShapeSettings.FillColor.CloneCurrentValue();
                if (!FillBrush.IsFrozen)
                {
                    FillBrush.Opacity = i_settings.ColorOpacity;
                }
            }
        }

        /// <summary>
        /// 挿入座標取得.
        /// </summary>
        /// <returns>挿入座標リスト</returns>
        public PointCollection GetInsertionPoints()
        {
            // Null until points have been clicked. Otherwise a clone is returned, so the caller
            // cannot change the tracker's list.
            if (ClickedPoints != null)
            {
                return ClickedPoints.Clone();
            }

            return null;
        }

        /// <summary>
        /// Tracking Viewの初期化した際に呼ばれます.
        /// </summary>
        /// <param name="i_trackingView">作成したTracking View(CanvasでくられたThumb)</param>
        /// <remarks>初回描画のみ実行.(Thumb単位)</remarks>
        protected override void OnTrackingViewInitialized(System.Windows.Controls.Primitives.Thumb i_trackingView)
        {
            // Restates the closed flag for Polygon when the view is created. Other types keep
            // the value from the constructor.
            AnnotationTypes l_type = this.AddAnnotaionType;
            if (l_type == AnnotationTypes.Polygon)
            {
                m_isClosed = true;
            }

            // Base initialization runs after the flag has been restated.
            base.OnTrackingViewInitialized(i_trackingView);
        }
    }
}
