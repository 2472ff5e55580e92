/*
 * Holds the editor state for a manuscript-text annotation: its fill color, the outline geometry
 * built from its selection quads, an editing flag and the leader shape that links it to its popup.
 * The constructor stores the drawing info, copies the popup position from it and builds
 * RenderGeometry at once, so the outline exists before any binding reads it. GetAnnotationSettings
 * turns the current state back into a settings object. While IsEditing is true it reads popup text
 * formatting from the live rich text box; otherwise it reads stored settings.
 * CalculatePopupLinePath rebuilds the leader triangle for a zoom ratio and publishes its bounding
 * box for layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

using IwfQuad = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtQuad;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    internal sealed class CDtManuscriptTextAnnotationViewModel : CDtAbstractAnnotationViewModel
    {
        /// <summary>
        /// Property names passed to OnPropertyChanged; each must match its property's name exactly,
        /// or bindings to that property miss the notification.
        /// </summary>
        internal const String PROPERTY_NAME_RENDER_GEOMETRY = "RenderGeometry";
        internal const String PROPERTY_NAME_RENDER_PEN = "RenderPen";
        internal const String PROPERTY_NAME_ISEDITING = "IsEditing";
        internal const String PROPERTY_NAME_FILL_COLOR = "FillColor";

        /// <summary>
        /// Both empty flags start as true.
        /// </summary>
        private bool _isSelectionEmpty = true;

        private bool _isTextEmpty = true;

        /// <summary>
        /// Reads and writes the brush stored in the shared drawing info's ShapeSettings, not a
        /// field of this class. A value that Object.Equals finds equal to the current one raises no
        /// notification.
        /// </summary>
        public SolidColorBrush FillColor
        {
            get
            {
                return this.m_drawingInfo.ShapeSettings.FillColor;
            }
            set
            {
                if (!Object.Equals(this.m_drawingInfo.ShapeSettings.FillColor, value))
                {
                    this.m_drawingInfo.ShapeSettings.FillColor = value;
                    OnPropertyChanged(PROPERTY_NAME_FILL_COLOR);
                }
            }
        }
        private Geometry _renderGeometry;
        /// <summary>
        /// The private setter means only this class replaces the outline; in this class that
        /// happens only in updateRenderGeometry.
        /// </summary>
        public Geometry RenderGeometry
        {
            get
            {
                return this._renderGeometry;
            }
            private set
            {
                if (!Object.Equals(this._renderGeometry, value))
                {
                    this._renderGeometry = value;
                    OnPropertyChanged(PROPERTY_NAME_RENDER_GEOMETRY);
                }
            }
        }
        private Pen _renderPen;
        /// <summary>
        /// The setter is private, so this outline pen can change only from inside this class.
        /// </summary>
        public Pen RenderPen
        {
            get
            {
                return this._renderPen;
            }
            private set
            {
                if (!Object.Equals(this._renderPen, value))
                {
                    this._renderPen = value;
                    OnPropertyChanged(PROPERTY_NAME_RENDER_PEN);
                }
            }
        }

        private bool _isEditing;
        /// <summary>
        /// Besides driving bindings, this flag chooses where GetAnnotationSettings reads popup text
        /// formatting from.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return this._isEditing;
            }
            set
            {
                if (!Object.Equals(this._isEditing, value))
                {
                    this._isEditing = value;
                    OnPropertyChanged(PROPERTY_NAME_ISEDITING);
                }
            }
        }

        /// <summary>
        /// Unlike the properties above, this property and IsTextEmpty set their field directly and
        /// raise no change notification.
        /// </summary>
        public bool IsSelectionEmpty
        {
            get
            {
                return this._isSelectionEmpty;
            }
            set
            {
                this._isSelectionEmpty = value;
            }
        }

        public bool IsTextEmpty
        {
            get
            {
                return this._isTextEmpty;
            }
            set
            {
                this._isTextEmpty = value;
            }
        }

        public ICommand UpdateRichTextDrawDataAction
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing but log, and being private it stops other code from creating an instance
        /// without drawing info.
        /// </summary>
        private CDtManuscriptTextAnnotationViewModel()
        {
            try
            {
                // Start and end logging sit in try/finally, so the end entry is written even when
                // the body throws; every method below uses the same pattern.
                s_logger.LogLocalFunctionStart(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Empty
                    , null);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Empty
                    , null);
            }
        }
        internal CDtManuscriptTextAnnotationViewModel(CDtManuscriptTextAnnotationDrawingInfo i_information)
        {
            try
            {
                s_logger.LogFunctionStart(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument = {0}"
                    , i_information);

                // This must be assigned first: the popup copy and updateRenderGeometry both read
                // m_drawingInfo, and a null argument fails at the PopupInfo check below.
                this.m_drawingInfo = i_information;

                // Without popup info the popup view position keeps its default.
                if (this.m_drawingInfo.PopupInfo != null)
                {
                    this.PopupViewX = this.m_drawingInfo.PopupInfo.X;
                    this.PopupViewY = this.m_drawingInfo.PopupInfo.Y;
                }
                // Builds the outline at construction time, so RenderGeometry is ready before first
                // display.
                updateRenderGeometry();
            }
            finally
            {
                s_logger.LogFunctionEnd(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Empty
                    , null);
            }
        }

        /// <summary>
        /// プロパティのダンプを作成する。
        /// </summary>
        /// <returns>プロパティを含む文字列。</returns>
        public override string ToString()
        {
            // Uses the invariant culture so numbers in the dump do not vary with the user's
            // locale; the two empty flags are not included.
            return new System.Text.StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "Base: {0} ", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, "RenderGeometry: {0} ", this.RenderGeometry)
                .AppendFormat(CultureInfo.InvariantCulture, "RenderPen: {0} ", this.RenderPen)
                .AppendFormat(CultureInfo.InvariantCulture, "FillColor: {0} ", this.FillColor)
                .AppendFormat(CultureInfo.InvariantCulture, "IsEditing: {0} ", this.IsEditing)
                .ToString();
        }

        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(
            bool i_isAdjustInvalidProperty)
        {
            CDtAbstractAnnotationSettings returnValue = null;
            try
            {
                s_logger.LogFunctionStart(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0}"
                    , i_isAdjustInvalidProperty);

                // Only Square, Circle, Highlight and Line build a settings object; any other type
                // falls to default and the method returns null.
                switch (this.AnnotationType)
                {
                    case (AnnotationTypes.Square):
                    case (AnnotationTypes.Circle):
                    case (AnnotationTypes.Highlight):
                    case (AnnotationTypes.Line):
                        CDtManuscriptTextAnnotationSettings manuscriptTextAnnotationSettings =
                            new CDtManuscriptTextAnnotationSettings(this.AnnotationType);
                        manuscriptTextAnnotationSettings.Author = this.Author;
                        manuscriptTextAnnotationSettings.ColorOpacity = this.m_drawingInfo.Opacity;
                        // Hands over a Clone() of ShapeSettings instead of the instance the view
                        // model holds.
                        manuscriptTextAnnotationSettings.ShapeSettings = this.m_drawingInfo.ShapeSettings.Clone();

                        // With no popup info, the popup text fields keep whatever the new settings
                        // object starts with.
                        if (this.m_drawingInfo.PopupInfo != null)
                        {
                            if (this.IsEditing)
                            {
                                // While editing, formatting comes from the live rich text box, so
                                // changes not yet written back to the stored settings are still
                                // captured.
                                manuscriptTextAnnotationSettings.PopupTextProperty = this.PopupRichTextBoxViewModel.GetTextPropertySettings();
                                manuscriptTextAnnotationSettings.PopupTextAlignment = this.PopupRichTextBoxViewModel.GetTextAlignment();

                                // A null line height is stored as NaN. Any other value is
                                // converted from device pixels to points.
                                Double? lineHeight = this.PopupRichTextBoxViewModel.GetTextLineHeight();
                                if (lineHeight != null)
                                {
                                    manuscriptTextAnnotationSettings.PopupTextLineHeight =
                                        CDtDataConvertCommon.ConvertDevPixelToPoint(Convert.ToDouble(lineHeight));
                                }
                                else
                                {
                                    manuscriptTextAnnotationSettings.PopupTextLineHeight = Double.NaN;
                                }
                            }
                            else
                            {
                                // i_isAdjustInvalidProperty has an effect only on this non-editing
                                // path, where it is passed on to GetPopupRichTextPropertySettings.
                                var popupTextPropsSettings = GetPopupRichTextPropertySettings(
                                    i_isAdjustInvalidProperty);

                                manuscriptTextAnnotationSettings.PopupTextProperty =
                                    popupTextPropsSettings.TextFontPropertySettings;
                                manuscriptTextAnnotationSettings.PopupTextAlignment =
                                    popupTextPropsSettings.TextAlignment;
                                manuscriptTextAnnotationSettings.PopupTextLineHeight =
                                    popupTextPropsSettings.LineHeight;
                            }
                        }

                        returnValue = manuscriptTextAnnotationSettings;
                        break;

                    default:
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Return = {0}"
                    , returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Builds a filled triangle whose tip is the anchor and whose 30-unit base is centered on
        /// the popup center, perpendicular to the line between them. PopupInfo is read only when
        /// i_isPopupLinePathVisible is true, so a caller must pass false when there is no popup
        /// info.
        /// </summary>
        internal override void CalculatePopupLinePath(
            double i_ratio, bool i_isPopupLinePathVisible)
        {
            try
            {
                s_logger.LogFunctionStart(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument = {0}, {1}"
                    , i_ratio
                    , i_isPopupLinePathVisible);

                if (i_isPopupLinePathVisible)
                {
                    // Anchor and popup position are scaled by i_ratio, but the half width and half
                    // height added below are not.
                    double annotationX = this.m_drawingInfo.PopupInfo.AnchorX * i_ratio;
                    double annotationY = this.m_drawingInfo.PopupInfo.AnchorY * i_ratio;
                    double popupX = this.PopupViewX * i_ratio;
                    double popupY = this.PopupViewY * i_ratio;

                    Point annotationPoint =
                        new Point(annotationX, annotationY);

                    double popupCenterX = popupX + this.PopupWidth / 2;
                    double popupCenterY = popupY + this.PopupHeight / 2;

                    Point popupCenterPoint =
                        new Point(popupCenterX, popupCenterY);

                    // a and b are the absolute horizontal and vertical distances, and c is the
                    // straight distance between anchor and popup center.
                    double Hypotenuse_a = Double.MinValue;
                    if (popupCenterPoint.X < annotationPoint.X)
                    {
                        Hypotenuse_a = annotationPoint.X - popupCenterPoint.X;
                    }
                    else
                    {
                        Hypotenuse_a = popupCenterPoint.X - annotationPoint.X;
                    }
                    double Hypotenuse_b = Double.MinValue;
                    if (popupCenterPoint.Y < annotationPoint.Y)
                    {
                        Hypotenuse_b = annotationPoint.Y - popupCenterPoint.Y;
                    }
                    else
                    {
                        Hypotenuse_b = popupCenterPoint.Y - annotationPoint.Y;
                    }

                    double Hypotenuse_c = Double.MinValue;
                    Hypotenuse_c = Math.Sqrt(Math.Pow(Hypotenuse_a, 2) + Math.Pow(Hypotenuse_b, 2));

                    // Half the base width of the leader triangle.
                    double radius = 15;

                    double position_a = Double.MinValue;
                    // (b, a) scaled by radius / c is a vector of length 15 at right angles to the
                    // anchor-to-center line. For example, anchor (0,0) and center (30,40) give
                    // a=30, b=40, c=50, position_a=9 and position_b=12.
                    position_a = radius * Hypotenuse_a / Hypotenuse_c;
                    double position_b = Double.MinValue;
                    position_b = radius * Hypotenuse_b / Hypotenuse_c;

                    Point annotationPosition = new Point(0, 0);
                    Point popupPosition = new Point(0, 0);

                    // Each branch picks the signs of the offsets from which side of the center the
                    // anchor lies on. In the example the anchor is above and to the left, so the
                    // second branch gives base points (42,31) and (18,49). If the two points share
                    // an X or a Y, no branch matches and both base points stay at (0,0).
                    if (annotationPoint.X < popupCenterPoint.X && popupCenterPoint.Y < annotationPoint.Y)
                    {
                        annotationPosition = new Point(popupCenterPoint.X - position_b, popupCenterPoint.Y - position_a);
                        popupPosition = new Point(popupCenterPoint.X + position_b, popupCenterPoint.Y + position_a);
                    }
                    else if (annotationPoint.X < popupCenterPoint.X && annotationPoint.Y < popupCenterPoint.Y)
                    {
                        annotationPosition = new Point(popupCenterPoint.X + position_b, popupCenterPoint.Y - position_a);
                        popupPosition = new Point(popupCenterPoint.X - position_b, popupCenterPoint.Y + position_a);
                    }
                    else if (popupCenterPoint.X < annotationPoint.X && popupCenterPoint.Y < annotationPoint.Y)
                    {
                        annotationPosition = new Point(popupCenterPoint.X - position_b, popupCenterPoint.Y + position_a);
                        popupPosition = new Point(popupCenterPoint.X + position_b, popupCenterPoint.Y - position_a);
                    }
                    else if (popupCenterPoint.X < annotationPoint.X && annotationPoint.Y < popupCenterPoint.Y)
                    {
                        annotationPosition = new Point(popupCenterPoint.X + position_b, popupCenterPoint.Y + position_a);
                        popupPosition = new Point(popupCenterPoint.X - position_b, popupCenterPoint.Y - position_a);
                    }

                    StreamGeometry geometry = null;

                    geometry = new StreamGeometry();
                    using (StreamGeometryContext ctx = geometry.Open())
                    {
                        // The figure is filled and closed, so the two LineTo calls make a triangle
                        // back to the anchor.
                        ctx.BeginFigure(annotationPoint, true, true);
                        ctx.LineTo(annotationPosition, true, false);
                        ctx.LineTo(popupPosition, true, false);
                    }

                    // The box spans all three corners; the geometry keeps its own coordinates, and
                    // this box gives the position and size of the area it is drawn in.
                    Rect rect = new Rect(annotationPoint, annotationPosition);
                    rect.Union(popupPosition);

                    PopupLinePathWidth = rect.Width;
                    PopupLinePathHeight = rect.Height;

                    PopupLinePathX = rect.X;
                    PopupLinePathY = rect.Y;

                    PopupLinePathGeometry = geometry;
                }
                else
                {
                    // A hidden leader gets a zero-size box and an empty geometry, so no stale
                    // triangle is left on screen.
                    PopupLinePathX = 0;
                    PopupLinePathY = 0;
                    PopupLinePathHeight = 0;
                    PopupLinePathWidth = 0;

                    PopupLinePathGeometry = Geometry.Empty;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Empty
                    , null);
            }
        }

        /// <summary>
        /// Does nothing in this class except log the render mode.
        /// </summary>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument = {0}"
                    , i_renderMode);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Empty
                    , null);
            }
        }


        /// <summary>
        /// 選択枠を更新します。
        /// </summary>
        private void updateRenderGeometry()
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Empty
                    , null);

                Geometry renderGeometry = null;

                // The outline stays null unless the drawing info is the manuscript-text type and
                // has selection settings. This check also keeps getConvertFrameQuadPosition from
                // dereferencing null.
                var textAnnot = m_drawingInfo as CDtManuscriptTextAnnotationDrawingInfo;
                if ((textAnnot != null) && (textAnnot.SelectionSettings != null))
                {
                    // クアッドを表示枠で更新します．
                    renderGeometry =
                        Editor.View.Annotation.CDtAnnotationDrawer.ConvertQuadsToGeometry(getConvertFrameQuadPosition());
                }

                // Assigning null here clears any outline built earlier.
                this.RenderGeometry = renderGeometry;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Empty
                    , null);
            }
        }

        /// <summary>
        /// Returns a new list of new quads, leaving the stored quads unchanged, and expects the
        /// caller to have checked the cast and SelectionSettings. An empty TextQuad gives an empty
        /// list.
        /// </summary>
        private List<IwfQuad> getConvertFrameQuadPosition()
        {
            List<IwfQuad> returnValue = null;

            try
            {
                s_logger.LogLocalFunctionStart(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Empty
                    , null);

                returnValue = new List<IwfQuad>();

                foreach (var quad in (m_drawingInfo as CDtManuscriptTextAnnotationDrawingInfo).SelectionSettings.TextQuad)
                {
                    var cp = new IwfQuad();
                    // Subtracting X and Y makes each corner relative to the annotation's origin.
                    // For example, a corner at (110,220) with X=100 and Y=200 becomes (10,20).
                    cp.LeftTop = new Point(quad.LeftTop.X - X, quad.LeftTop.Y - Y);
                    cp.LeftBottom = new Point(quad.LeftBottom.X - X, quad.LeftBottom.Y - Y);
                    cp.RightTop = new Point(quad.RightTop.X - X, quad.RightTop.Y - Y);
                    cp.RightBottom = new Point(quad.RightBottom.X - X, quad.RightBottom.Y - Y);

                    returnValue.Add(cp);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                      GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Return = {0}"
                    , returnValue);
            }

            return returnValue;
        }

    }
}
