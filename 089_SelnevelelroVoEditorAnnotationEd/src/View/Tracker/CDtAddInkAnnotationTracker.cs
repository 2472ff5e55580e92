/*
 * Ink tracker that records the annotation type and builds its stroke pen and fill brush from the
 * annotation settings. It returns a copy of the freehand curve points as the insertion points.
 */
using System.Windows;
using System.Windows.Media;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// Ink描画用Tracker
    /// </summary>
    internal class CDtAddInkAnnotationTracker : CDtFreehandTracker, IDtAddAnnotationTracker
    {
        /// <summary>
        /// アノテーション種別.
        /// </summary>
        public AnnotationTypes AddAnnotaionType { get; private set; }

        /// <summary>
        /// Inkアノテーション用コンストラクタ.
        /// </summary>
        /// <param name="i_adornedElement">アノテーションを追加するCanvas.</param>
        /// <param name="i_settings">アノテーションProperty.</param>
        public CDtAddInkAnnotationTracker(UIElement i_adornedElement, CDtAbstractAnnotationSettings i_settings) :
            base(i_adornedElement)
        {
            AddAnnotaionType = i_settings.AnnotationType;
            SetDrawerSettings(i_settings);
        }

        /// <summary>Get string.</summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return $"Base:{base.ToString()} {nameof(AddAnnotaionType)}:{AddAnnotaionType}";
        }

        /// <summary>
        /// アノテーション挿入用プロパティ設定.
        /// </summary>
        /// <param name="i_settings">アノテーションProperty.</param>
        public void SetDrawerSettings(CDtAbstractAnnotationSettings i_settings)
        {
            // A pen is built only when line color, a non-NaN thickness and a line pattern are all
            // present; otherwise StrokePen keeps its previous value.
            if (i_settings.ShapeSettings.LineColor != null && !double.IsNaN(i_settings.ShapeSettings.LineThickness) && i_settings.ShapeSettings.LinePattern != null)
            {
                Pen l_pen = CDtAnnotationDrawer.GetLinePen(i_settings.ShapeSettings.LineColor.CloneCurrentValue(), i_settings.ShapeSettings.LineThickness, i_settings.ShapeSettings.LinePattern);
                this.StrokePen = l_pen;
                // Opacity is applied only to an unfrozen brush, since a frozen Freezable cannot be
                // modified.
                if (!this.StrokePen.Brush.IsFrozen)
                {
                    this.StrokePen.Brush.Opacity = i_settings.ColorOpacity;
                }
            }

            if (i_settings.ShapeSettings.FillColor != null)
            {
                // The fill is cloned, so setting its opacity leaves the brush held by the settings
                // unchanged.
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
            PointCollection l_points = null;
            // Returns null before any curve exists. Otherwise it returns a clone, so callers
            // cannot alter the tracker's own points.
            if (BezierCurvesPoints != null)
            {
                l_points = BezierCurvesPoints.Clone();
            }

            return l_points;
        }
    }
}
