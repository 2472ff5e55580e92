/*
 * Keeps the view model for shape annotations: rectangle, ellipse, polygon, marker and the two mask
 * shapes. It turns the shared drawing info into a settings snapshot, applies drag resizes and
 * rebuilds the WPF Drawing shown on the canvas. The drawing info is kept in the inherited
 * m_drawingInfo field and cast back to CDtShapeAnnotationDrawingInfo wherever shape-only data is
 * needed. A resize follows a fixed order: StartResize saves OriginalWidth and OriginalHeight, each
 * ResizeAnnotation call may overwrite them and re-render, and CancelResize writes the saved pair
 * back. Rendering draws a rectangle or ellipse at the origin with the original size and places it
 * with a RotateTransform.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// View Model class for shape annotation.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
                     Justification = "SuppressMessage for Rev4")]
    internal class CDtShapeAnnotationViewModel
        : CDtAbstractAnnotationViewModel
    {
        #region Members

        /// <summary>
        /// Width before resizing.
        /// </summary>
        private double m_beforeOriginalWidth = 0.0;

        /// <summary>
        /// Height before resizing.
        /// </summary>
        private double m_beforeOriginalHeight = 0.0;

        #endregion // Member

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        protected CDtShapeAnnotationViewModel()
        {
            // This constructor only logs and does not assign m_drawingInfo. Members that cast that
            // field need a derived constructor to set it first.
            try
            {
                // The log name is built from the runtime type, so a derived class logs under its
                // own name and not this class's.
                CDtAbstractViewModel.s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // Because the end entry sits in finally, it is written even when the start entry
                // throws, so start and end entries stay paired.
                CDtAbstractViewModel.s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_information">Annotation information of the shape.</param>
        internal CDtShapeAnnotationViewModel(CDtShapeAnnotationDrawingInfo i_information)
        {
            try
            {
                // The argument is logged before it is stored, so the log shows the info object
                // even if the assignment below fails.
                CDtAbstractViewModel.s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               "Argument = {0}", i_information);

                // The shape info is stored in the base field, so base-class logic can use it. This
                // class's members recover the shape type with an as cast, which needs this exact
                // assignment.
                m_drawingInfo = i_information;
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Return string when it's converted.
        /// </summary>
        /// <returns>String when it's converted.</returns>
        public override string ToString()
        {
            // The current culture is used, so number and boolean formatting in the base part may
            // vary by machine. The value is for logging, not parsing.
            return string.Format(CultureInfo.CurrentCulture,
                                 "Base: {0} IsLastEditedAnnotationEditor: {1}",
                                 base.ToString(), IsLastEditedAnnotationEditor);
        }
        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Get Is Last Edited Annotation Editor or Not.
        /// </summary>
        public bool IsLastEditedAnnotationEditor
        {
            get
            {
                // If m_drawingInfo is null or not a CDtShapeAnnotationDrawingInfo, the as cast
                // gives null and reading the property throws NullReferenceException. Only the
                // info-taking constructor guarantees the right type.
                return (m_drawingInfo as CDtShapeAnnotationDrawingInfo).IsLastEditedAnnotationEditor;
            }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Get information for the Rectangle annotation settings.
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">Adjust Invalid Property or not.</param>
        /// <returns>Returns CDtAbstractAnnotationSettings</returns>
        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvalidProperty)
        {
            // Stays null for any annotation type not listed in the switch, so callers must accept
            // a null result.
            CDtAbstractAnnotationSettings returnValue = null;
            CDtAbstractViewModel.s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                           "Argument1 = {0}", i_isAdjustInvalidProperty);
            try
            {
                // The six listed types share one settings class. Any other AnnotationType falls to
                // default and the method returns null without error.
                switch (AnnotationType)
                {
                    case PDFModelCommon.AnnotationTypes.RectAngle:
                    case PDFModelCommon.AnnotationTypes.MaskEllipse:
                    case PDFModelCommon.AnnotationTypes.Polygon:
                    case PDFModelCommon.AnnotationTypes.MaskRectAngle:
                    case PDFModelCommon.AnnotationTypes.Ellipse:
                    case PDFModelCommon.AnnotationTypes.Marker:
                        CDtShapeAnnotationSettings shapeAnnotationSettings = new CDtShapeAnnotationSettings();
                        shapeAnnotationSettings.Author = Author;
                        // The opacity comes from the drawing info directly, while the line and
                        // fill values travel inside ShapeSettings.
                        shapeAnnotationSettings.ColorOpacity = m_drawingInfo.Opacity;
                        // The settings receive the result of Clone() rather than the live
                        // ShapeSettings reference.
                        shapeAnnotationSettings.ShapeSettings = m_drawingInfo.ShapeSettings.Clone();
                        // The type is copied onto the settings so a caller holding only the
                        // abstract settings can still tell which shape they came from.
                        shapeAnnotationSettings.AnnotationType = AnnotationType;

                        // Pop Up TextBox Setting.
                        if (null != m_drawingInfo.PopupInfo)
                        {
                            // The adjust flag is passed to the base helper unchanged. The three
                            // popup fields below are filled only when popup info exists and are
                            // otherwise left at their defaults.
                            CDtRichTextPropertySettings richTextPropertySettings =
                                GetPopupRichTextPropertySettings(i_isAdjustInvalidProperty);

                            shapeAnnotationSettings.PopupTextProperty = richTextPropertySettings.TextFontPropertySettings;
                            shapeAnnotationSettings.PopupTextAlignment = richTextPropertySettings.TextAlignment;
                            shapeAnnotationSettings.PopupTextLineHeight = richTextPropertySettings.LineHeight;
                        }

                        // This is the only assignment of a non-null result, reached only through
                        // the listed cases.
                        returnValue = shapeAnnotationSettings;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // The return value is logged in finally, so a thrown exception still logs the
                // start and end pair with a null return.
                CDtAbstractViewModel.s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                             "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Start Resize.
        /// Keep the width and height of the annotation before resizing.
        /// </summary>
        /// <param name="i_resizableArea">Resizable Area</param>
        internal override void StartResize(Rect i_resizableArea)
        {
            // This must run before the first ResizeAnnotation of a drag, because ResizeAnnotation
            // overwrites OriginalWidth and OriginalHeight. The saved pair is the only way
            // CancelResize can undo them.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtShapeAnnotationViewModel.StartResize",
                                                   "Argument1 = {0}", i_resizableArea);
                CDtShapeAnnotationDrawingInfo shapeAnnotationDrawingInfo =
                    m_drawingInfo as CDtShapeAnnotationDrawingInfo;
                // If the info is not shape info, the saved fields keep their earlier values, which
                // are 0.0 if no resize ever started.
                if (null != shapeAnnotationDrawingInfo)
                {
                    // Keep the annotation size of the annotation info.
                    m_beforeOriginalWidth = shapeAnnotationDrawingInfo.OriginalWidth;
                    // Only the unrotated original size is saved here. The base call below receives
                    // the resizable area.
                    m_beforeOriginalHeight = shapeAnnotationDrawingInfo.OriginalHeight;
                }

                // Call base class.
                base.StartResize(i_resizableArea);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtShapeAnnotationViewModel.StartResize");
            }
        }

        /// <summary>
        /// Resize Annotation.
        /// </summary>
        /// <param name="i_horizontalChange">Horizontal change by drag</param>
        /// <param name="i_verticalChange">Vertical change by drag</param>
        /// <param name="i_resizingHandle">Resize handle type</param>
        /// <param name="i_isShiftKeyDown">Is SHIFT key down</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
                        Justification = "SonarQube Warning. SuppressMessage for Rev4.")]
        internal override void ResizeAnnotation(double i_horizontalChange, double i_verticalChange,
                                                DtResizeHandleType i_resizingHandle, bool i_isShiftKeyDown)
        {
            // Each call handles one drag step. Changes are deltas from the drag, and the handle
            // chooses which edge or corner moves.
            try
            {
                CDtAbstractViewModel.s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               "Argument = {0}, {1}, {2}, {3}",
                                                               i_horizontalChange,
                                                               i_verticalChange,
                                                               i_resizingHandle,
                                                               i_isShiftKeyDown);
                // A non-resizable annotation is left untouched: IsResizing is not set and nothing
                // is rendered.
                if (IsResizable)
                {
                    // The resizable area is computed only on the first step of a drag. IsResizing
                    // becomes true right after, so later steps reuse the same m_resizableArea.
                    if (!IsResizing)
                    {
                        // Get resizable area from canvas.
                        m_resizableArea = GetResizableArea(m_resizableArea, GetMovingViewRect(), i_resizingHandle,
                                                           m_drawingInfo.MinimumAnnotationSize);
                    }

                    IsResizing = true;
                    bool resized = false;
                    // The angle is floored, cast to int and taken mod 90. For example 90.7 gives
                    // 90 % 90 = 0 (axis-aligned), -90 also gives 0, 45 gives 45 and 89.9 gives 89
                    // (both rotated).
                    double rotateAngle = m_drawingInfo.RotateAngle;
                    if (0 == ((int) Math.Floor(rotateAngle) % 90))
                    {
                        // At an axis-aligned angle, any handle resizes. Without Shift the resize
                        // is free; with Shift the aspect ratio is kept.
                        if (!i_isShiftKeyDown)
                        {
                            Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                            resized = true;
                        }
                        else
                        {
                            ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle,
                                                    m_resizableArea);
                            resized = true;
                        }
                    }
                    else
                    {
                        // At a non-axis-aligned angle, only the four edge-center handles resize,
                        // always keeping the aspect ratio. Corner handles leave resized false, so
                        // nothing is changed or redrawn.
                        switch (i_resizingHandle)
                        {
                            case DtResizeHandleType.TopCenter:
                            case DtResizeHandleType.RightCenter:
                            case DtResizeHandleType.BottomCenter:
                            case DtResizeHandleType.LeftCenter:
                                ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle,
                                                        m_resizableArea);
                                resized = true;
                                break;
                            default:
                                break;
                        }
                    }
                    // The original size is recomputed only after a real resize, so ignored corner
                    // drags on rotated shapes keep the stored size unchanged.
                    if (resized)
                    {
                        // Calculate original size after resize.
                        CDtShapeAnnotationDrawingInfo shapeAnnotationDrawingInfo =
                            m_drawingInfo as CDtShapeAnnotationDrawingInfo;
                        if (null != shapeAnnotationDrawingInfo)
                        {
                            // GetRotatedSize takes the stored original size, the current Width and
                            // Height after the resize, and the angle. Its result becomes the new
                            // unrotated original size used for rendering.
                            Size rotatedSizeBefore = GetRotatedSize(shapeAnnotationDrawingInfo.OriginalWidth,
                                                                    shapeAnnotationDrawingInfo.OriginalHeight,
                                                                    Width, Height, shapeAnnotationDrawingInfo.RotateAngle);
                            bool calculated = false;
                            // The comparison is exact double equality, so any difference, however
                            // small, counts as a change and triggers a redraw.
                            if (shapeAnnotationDrawingInfo.OriginalWidth != rotatedSizeBefore.Width)
                            {
                                shapeAnnotationDrawingInfo.OriginalWidth = rotatedSizeBefore.Width;
                                calculated = true;
                            }
                            if (shapeAnnotationDrawingInfo.OriginalHeight != rotatedSizeBefore.Height)
                            {
                                shapeAnnotationDrawingInfo.OriginalHeight = rotatedSizeBefore.Height;
                                calculated = true;
                            }
                            // The redraw runs only when at least one dimension changed, which
                            // avoids rebuilding the drawing for no-op steps.
                            if (calculated)
                            {
                                // ResizeMode is passed explicitly rather than None, so the
                                // current-mode lookup in UpdateRenderData is skipped during a
                                // drag.
                                UpdateRenderData(DtRenderMode.ResizeMode);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancel Resize.
        /// </summary>
        internal override void CancelResize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtShapeAnnotationViewModel.CancelResize");
                // Sizes are restored only for resizable annotations, matching ResizeAnnotation,
                // which changes them only in that case. The base cancel runs either way.
                if (IsResizable)
                {
                    CDtShapeAnnotationDrawingInfo shapeAnnotationDrawingInfo =
                        m_drawingInfo as CDtShapeAnnotationDrawingInfo;
                    if (null != shapeAnnotationDrawingInfo)
                    {
                        // These are the values StartResize saved. Without a prior StartResize they
                        // are 0.0 or left over from an earlier drag.
                        shapeAnnotationDrawingInfo.OriginalWidth = m_beforeOriginalWidth;
                        shapeAnnotationDrawingInfo.OriginalHeight = m_beforeOriginalHeight;
                    }
                }
                base.CancelResize();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtShapeAnnotationViewModel.CancelResize");
            }
        }

        /// <summary>
        /// Update Render Data.
        /// </summary>
        /// <param name="i_renderMode">Render Mode</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                    "Argument = {0}", i_renderMode);
                // A None argument means the mode is taken from GetCurrentRenderMode. If that is
                // also None, no drawing is built.
                DtRenderMode renderMode = i_renderMode;
                if (DtRenderMode.None.Equals(renderMode))
                {
                    renderMode = GetCurrentRenderMode();
                }

                // Starts as null, so every path that builds nothing still clears the rendered
                // drawing below.
                Drawing drawing = null;
                if (!DtRenderMode.None.Equals(renderMode))
                {
                    CDtShapeAnnotationDrawingInfo shapeAnnotationDrawingInfo =
                        m_drawingInfo as CDtShapeAnnotationDrawingInfo;
                    // If the info is not shape info, the drawing stays null and the annotation
                    // shows nothing.
                    if (null != shapeAnnotationDrawingInfo)
                    {
                        // The mask rectangle is drawn as a rectangle and the mask ellipse as an
                        // ellipse. Any type not listed here, Polygon included, leaves the drawing null.
                        switch (m_drawingInfo.AnnotationType)
                        {
                            case PDFModelCommon.AnnotationTypes.RectAngle:
                            case PDFModelCommon.AnnotationTypes.Marker:
                            case PDFModelCommon.AnnotationTypes.MaskRectAngle:
                                drawing = createRectangleRenderData(renderMode, shapeAnnotationDrawingInfo);
                                break;
                            case PDFModelCommon.AnnotationTypes.Ellipse:
                            case PDFModelCommon.AnnotationTypes.MaskEllipse:
                                drawing = createEllipseRenderData(renderMode, shapeAnnotationDrawingInfo);
                                break;
                            default:
                                break;
                        }
                    }
                }
                // The drawing is assigned even when null, replacing any earlier drawing, so a
                // missing drawing clears the previous one.
                RenderDrawing = drawing;
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// create RectangleRenderData
        /// </summary>
        /// <param name="i_renderMode">Render Mode</param>
        /// <param name="i_drawingInfo">the Information of the Shape Annotation</param>
        /// <returns>Drawing Object</returns>
        private Drawing createRectangleRenderData(DtRenderMode i_renderMode,
                                                  CDtShapeAnnotationDrawingInfo i_drawingInfo)
        {
            // Null is returned when the mode is None, the info is null, or the shape is suppressed
            // below.
            Drawing drawing = null;
            try
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               "Argument = {0}, {1}", i_renderMode, i_drawingInfo);
                // Both checks are repeated here so the method is correct on its own and not only
                // when called from UpdateRenderData.
                if (!DtRenderMode.None.Equals(i_renderMode) && null != i_drawingInfo)
                {
                    bool isAnnotationToBeDrawn = true;
                    // In MoveMode, a shape that is not the last-edited one and has LineType None
                    // is not drawn. For example, a moved borderless rectangle that was not edited
                    // last gets a null drawing. Any other mode, or any shape with a line, is
                    // drawn.
                    if (!i_drawingInfo.IsLastEditedAnnotationEditor &&
                        DtRenderMode.MoveMode == i_renderMode)
                    {
                        if (PDFModelCommon.LineTypes.None.Equals(i_drawingInfo.ShapeSettings.LineType))
                        {
                            isAnnotationToBeDrawn = false;
                        }
                    }
                    if (isAnnotationToBeDrawn)
                    {
                        // create Rotate Transform
                        RotateTransform rotateTransform =
                            new RotateTransform(i_drawingInfo.RotateAngle, 
                                                i_drawingInfo.RotateCenterX, i_drawingInfo.RotateCenterY);
                        // The rectangle is laid out at (0,0) with the unrotated original size. The
                        // transform turns it by RotateAngle around (RotateCenterX, RotateCenterY),
                        // and the pen is built from the line color, thickness and pattern.
                        drawing = CDtAnnotationDrawer.GetRectangleAnnotationDrawing(
                                    CDtAnnotationDrawer.GetLinePen(i_drawingInfo.ShapeSettings.LineColor,
                                                                   i_drawingInfo.ShapeSettings.LineThickness,
                                                                   i_drawingInfo.ShapeSettings.LinePattern),
                                    i_drawingInfo.ShapeSettings.CloudBezierPoints,
                                    i_drawingInfo.ShapeSettings.FillColor,
                                    new Rect(0, 0, i_drawingInfo.OriginalWidth, i_drawingInfo.OriginalHeight),
                                    rotateTransform);
                    }
                }
            }
            finally
            {
                // The produced drawing, or null, is logged in finally, so the log shows why
                // nothing appeared.
                CDtAbstractViewModel.s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                  "Return = {0}", drawing);
            }
            return drawing;
        }

        /// <summary>
        /// create EllipseRenderData
        /// </summary>
        /// <param name="i_renderMode">Render Mode</param>
        /// <param name="i_drawingInfo">the Information of the Shape Annotation</param>
        /// <returns>Drawing Object</returns>
        private Drawing createEllipseRenderData(DtRenderMode i_renderMode,
                                                CDtShapeAnnotationDrawingInfo i_drawingInfo)
        {
            // Mirrors createRectangleRenderData step for step, including the MoveMode suppression
            // rule. It differs only in building an ellipse.
            Drawing drawing = null;
            try
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               "Argument = {0}, {1}", i_renderMode, i_drawingInfo);
                // As in the rectangle path, a None mode or null info gives a null drawing without
                // throwing.
                if (!DtRenderMode.None.Equals(i_renderMode) && null != i_drawingInfo)
                {
                    bool isAnnotationToBeDrawn = true;
                    // The same rule applies: a borderless shape that is not last-edited is skipped
                    // while moving.
                    if (!i_drawingInfo.IsLastEditedAnnotationEditor &&
                        DtRenderMode.MoveMode == i_renderMode)
                    {
                        if (PDFModelCommon.LineTypes.None.Equals(i_drawingInfo.ShapeSettings.LineType))
                        {
                            isAnnotationToBeDrawn = false;
                        }
                    }
                    if (isAnnotationToBeDrawn)
                    {
                        // create Rotate Transform
                        RotateTransform rotateTransform =
                            new RotateTransform(i_drawingInfo.RotateAngle,
                                                i_drawingInfo.RotateCenterX, i_drawingInfo.RotateCenterY);
                        // The ellipse fits the (0,0,OriginalWidth,OriginalHeight) box and is
                        // rotated by the same transform as the rectangle. Cloud points and fill
                        // color come from the same settings object.
                        drawing = CDtAnnotationDrawer.GetEllipseAnnotationDrawing(
                                    CDtAnnotationDrawer.GetLinePen(i_drawingInfo.ShapeSettings.LineColor,
                                                                   i_drawingInfo.ShapeSettings.LineThickness,
                                                                   i_drawingInfo.ShapeSettings.LinePattern),
                                    i_drawingInfo.ShapeSettings.CloudBezierPoints,
                                    i_drawingInfo.ShapeSettings.FillColor,
                                    new Rect(0, 0, i_drawingInfo.OriginalWidth, i_drawingInfo.OriginalHeight),
                                    rotateTransform);
                    }
                }
            }
            finally
            {
                CDtAbstractViewModel.s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                               "Return = {0}", drawing);
            }
            // A null result here makes UpdateRenderData clear RenderDrawing for Ellipse and
            // MaskEllipse.
            return drawing;
        }
        #endregion
    }
}
