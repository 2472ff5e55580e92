/*
 * Rectangle tracker for markup annotations that shows either the dragged rectangle or a highlight
 * of selected text. When SelectedTextSettings holds text quads, the preview draws them with the
 * SelectedTextPen and SelectedTextBrush resources. Otherwise it falls back to the base rectangle
 * and clears those settings. While the tracking view exists, a value-changed subscription on
 * CurrentPoint calls NotifyTrackingChanged on each move during tracking; it is added when the view
 * is initialized and removed when it is terminated, paired through CIwPairAction.
 * SelectedTextSettings is also reset whenever IsTracking flips.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// Class to draw markup annotation.
    /// </summary>
    internal class CDtAddManuscriptAnnotationTracker : CDtRectTracker, IDtAddAnnotationTracker, IDtTextSelectionTracker
    {
        /// <summary>
        /// Looked up once from resources; the as casts leave them null if a resource is missing or
        /// of another type.
        /// </summary>
        private Pen m_selectedTextPen;
        private Brush m_selectedTextBrush;

        #region CurrentPoint変更検出用
        /// <summary>
        /// Last IsTracking value seen, so the TrackingChanged handler reacts only to a real change
        /// of state.
        /// </summary>
        private bool m_currentTracking;
        private DependencyPropertyDescriptor m_currentPointDescriptor;
        /// <summary>
        /// Key returned by ExecuteFirstAction, needed to run the paired removal. It is non-null
        /// only while the CurrentPoint subscription is active.
        /// </summary>
        private object m_addValueChangedEventKey;
        #endregion

        #region Properties
        /// <summary>
        /// アノテーション種別.
        /// </summary>
        public AnnotationTypes AddAnnotaionType { get; private set; }

        /// <summary>
        /// TextSelection属性へ反映する設定項目.
        /// </summary>
        public CDtTextSelectionPropertySettings SelectedTextSettings { get; set; }
        #endregion

        #region Constructor
        /// <summary>Constructor</summary>
        public CDtAddManuscriptAnnotationTracker(UIElement i_adornedElement, CDtAbstractAnnotationSettings i_settings)
            : base(i_adornedElement)
        {
            m_selectedTextPen = this.FindResource("SelectedTextPen") as Pen;
            m_selectedTextBrush = this.FindResource("SelectedTextBrush") as Brush;

            #region CurrentPoint変更検出用
            // Snapshot taken before the handler is attached, so a TrackingChanged that does not
            // flip IsTracking leaves the settings alone.
            m_currentTracking = this.IsTracking;
            #endregion

            AddAnnotaionType = i_settings.AnnotationType;
            TrackingChanged += new EventHandler(manuscriptAnnotationTrackerTrackingChangedEventHandler);
        }
        #endregion

        /// <summary>Get string.</summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "base: {0}", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, ", AddAnnotaionType: {0}", AddAnnotaionType)
                .AppendFormat(CultureInfo.InvariantCulture, ", SelectedTextSettings: {0}", SelectedTextSettings)
                .ToString();
        }

        #region Member method
        /// <summary>
        /// アノテーション挿入用プロパティ設定.
        /// </summary>
        /// <param name="i_settings">アノテーションProperty.</param>
        public void SetDrawerSettings(CDtAbstractAnnotationSettings i_settings)
        {
        }

        /// <summary>
        /// 挿入座標取得.
        /// </summary>
        /// <returns>挿入座標リスト</returns>
        public PointCollection GetInsertionPoints()
        {
            // Two points: the drag start first, then the current point.
            return new PointCollection() { DraggingPoint, CurrentPoint };
        }
        #endregion

        #region Override
        /// <summary>
        /// Occurs when the tracking view is initialized.
        /// </summary>
        /// <param name="i_trackingView">The tracking view.</param>
        protected override void OnTrackingViewInitialized(Thumb i_trackingView)
        {
            // FromProperty may return null, hence the guard.
            m_currentPointDescriptor = DependencyPropertyDescriptor.FromProperty(CDtAbstractTracker.CurrentPointProperty, typeof(CDtAbstractTracker));
            if (m_currentPointDescriptor != null)
            {
                Action action = () =>
                {
                    m_currentPointDescriptor.AddValueChanged(this, manuscriptAnnotationTrackerCurrentPointChangedEventHandler);
                };

                // Runs the subscribe action and keeps its key; the formatted string names the
                // action pair.
                m_addValueChangedEventKey = CIwPairAction.ExecuteFirstAction(action, true,
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1} : {2}.{3}( {4} )",
                                        "CDtAddManuscriptAnnotationTracker", "OnTrackingViewInitialized", "m_currentPointDescriptor", "AddValueChanged", "manuscriptAnnotationTrackerCurrentPointChangedEventHandler"));
            }

            base.OnTrackingViewInitialized(i_trackingView);
        }

        /// <summary>
        /// Occurs when the tracking view is terminated.
        /// </summary>
        /// <param name="i_trackingView">The tracking view.</param>
        protected override void OnTrackingViewTerminated(Thumb i_trackingView)
        {
            // Base termination runs first. The subscription is then removed only if one was made,
            // and the key is cleared so a second termination does nothing.
            base.OnTrackingViewTerminated(i_trackingView);

            if (m_currentPointDescriptor != null && m_addValueChangedEventKey != null)
            {
                Action action = () =>
                {
                    m_currentPointDescriptor.RemoveValueChanged(this, manuscriptAnnotationTrackerCurrentPointChangedEventHandler);
                };

                CIwPairAction.ExecuteSecondAction(m_addValueChangedEventKey, action);
                m_addValueChangedEventKey = null;
            }
        }

        /// <summary>
        /// Occurs when the adorner is rendering itself.
        /// </summary>
        /// <param name="i_drawingContext">The DrawingContext instance into which the adorner content should be rendered.</param>
        protected override void OnRenderPreview(DrawingContext i_drawingContext)
        {
            if (i_drawingContext != null)
            {
                // Quads take priority over the dragged rectangle. With null settings or zero
                // quads, the base preview is drawn and the settings are cleared, so later renders
                // keep showing the rectangle until new settings are assigned.
                if (this.SelectedTextSettings != null
                    && 0 < this.SelectedTextSettings.TextQuad.Count)
                {
                    Geometry quadGeom = CDtAnnotationDrawer.ConvertQuadsToGeometry(this.SelectedTextSettings.TextQuad);
                    // If no geometry comes back, nothing is drawn this time and the settings are
                    // kept.
                    if (quadGeom != null)
                    {
                        i_drawingContext.DrawGeometry(this.m_selectedTextBrush, this.m_selectedTextPen, quadGeom);
                    }
                }
                else
                {
                    base.OnRenderPreview(i_drawingContext);
                    this.SelectedTextSettings = null;
                }
            }
        }
        #endregion

        #region Event handler
        private void manuscriptAnnotationTrackerTrackingChangedEventHandler(object i_sender, EventArgs i_args)
        {
            // Clears any text selection whenever tracking starts or stops.
            if (this.IsTracking != m_currentTracking)
            {
                m_currentTracking = this.IsTracking;
                this.SelectedTextSettings = null;
            }
        }

        private void manuscriptAnnotationTrackerCurrentPointChangedEventHandler(object i_sender, EventArgs i_args)
        {
            // Point moves outside tracking are ignored.
            if (IsTracking == true)
            {
                this.NotifyTrackingChanged();
            }
        }
        #endregion

        #region IDtTextSelectionTracker
        /// <summary>
        /// Explicit implementation that exposes the adorned element through
        /// IDtTextSelectionTracker.
        /// </summary>
        UIElement IDtTextSelectionTracker.AdornedElement => this.AdornedElement;
        #endregion
    }
}
