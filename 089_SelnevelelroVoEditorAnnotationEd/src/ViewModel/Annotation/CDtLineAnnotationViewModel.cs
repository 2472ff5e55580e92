/*
 * Keeps a line or polyline annotation's start point, end point and bend points as offsets from the
 * annotation's X/Y origin, and rebuilds a WPF Drawing from them each time they change. A
 * drag-resize runs in three steps. StartResize snapshots the geometry. Each ResizeAnnotation call
 * then converts the points to absolute coordinates, moves one handle, keeps it inside a resizable
 * area, recomputes the bounding rectangle and rebases every stored offset onto the new origin.
 * CancelResize puts the snapshot back. With Shift held on a straight line, the moved end stays on
 * the original slope. GetAnnotationSettings copies the shape and popup data into a settings
 * object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// Line Annotation用ViewModelです。
    /// </summary>
    internal sealed class CDtLineAnnotationViewModel : CDtAbstractAnnotationViewModel
    {
        #region Constants definition.

        /// <summary>
        /// Property names passed to OnPropertyChanged by the StartLinePoint and EndLinePoint
        /// setters, so any binding that listens for these strings must use the same text.
        /// </summary>
        internal const string PROPERTY_NAME_START_LINE_POINT = "StartLinePoint";
        internal const string PROPERTY_NAME_END_LINE_POINT = "EndLinePoint";
		
        #endregion

        #region Members definition.

        /// <summary>
        /// リサイズ前始点を保持するメンバー
        /// </summary>
        private Point m_beforeStart;
        /// <summary>
        /// リサイズ前終点を保持するメンバー
        /// </summary>
        private Point m_beforeEnd;
        /// <summary>
        /// リサイズ前折点情報を保持するメンバー
        /// </summary>
        private IList<CDtPointData> m_beforeRefractionPoints;
        /// <summary>
        /// 折点における図形の接続方法が平滑かどうかを保持するメンバー
        /// </summary>
        private bool m_isSmoothJoin = false;
        /// <summary>
        /// Line AnnotationのPen情報
        /// </summary>
        private Pen m_lineRenderPen;
        /// <summary>
        /// 終点矢印のPen情報
        /// </summary>
        private Pen m_endPointRenderPen;
        /// <summary>
        /// Miter limit given to the line pen in the constructor, together with the Miter line join,
        /// for the corners where polyline segments meet.
        /// </summary>
        private double m_miterLimit = 10.0;
        #endregion

        #region Private field.

        /// <summary>
        /// Start and end points relative to the annotation origin: the constructor subtracts X and
        /// Y from the absolute positions, and every absolute use adds them back.
        /// </summary>
        private Point _startLinePoint;
        private Point _endLinePoint;
        /// <summary>
        /// Bend points between start and end, relative to X/Y like the end points. The constructor
        /// numbers the items from 0, and the resize code replaces items in place by index.
        /// </summary>
        private ObservableCollection<CDtPointData> _refractionPoints;
        
        #endregion

        #region Public Property.

        /// <summary>
        /// Comment Boxから生成された AnnotationのViewModelであるかを示す値を取得します。
        /// </summary>
        public Boolean IsLastEditedAnnotationEditor
        {
            get
            {
                // The direct cast expects m_drawingInfo to be a CDtLineAnnotationDrawingInfo,
                // which is what the public constructor stores; the other internal properties below
                // read it the same way.
                return ((CDtLineAnnotationDrawingInfo)m_drawingInfo).IsLastEditedAnnotationEditor;
            }
        }
        
        /// <summary>
        /// 始点を取得、設定します。
        /// </summary>
        public Point StartLinePoint
        {
            get { return _startLinePoint; }
            set
            {
                // Equal points are ignored, so assigning the current value raises no
                // PropertyChanged and does not rebuild the drawing.
                if (!Point.Equals(_startLinePoint, value))
                {
                    _startLinePoint = value;
                    OnPropertyChanged(PROPERTY_NAME_START_LINE_POINT);
                    // Passing None lets UpdateRenderData take the mode from GetCurrentRenderMode
                    // instead of forcing a move or resize style.
                    UpdateRenderData(DtRenderMode.None);
                }
            }
        }

        /// <summary>
        /// 終点を取得、設定します。
        /// </summary>
        public Point  EndLinePoint
        {
            get { return _endLinePoint; }
            set
            {
                // Same change check as StartLinePoint; a real change notifies bindings and
                // rebuilds the drawing.
                if (!Point.Equals(_endLinePoint, value))
                {
                    _endLinePoint = value;
                    OnPropertyChanged(PROPERTY_NAME_END_LINE_POINT);
                    UpdateRenderData(DtRenderMode.None);
                }
            }
        }
        
        /// <summary>
        /// 折点情報を取得します。
        /// </summary>
        public ObservableCollection<CDtPointData> RefractionPoints
        {
            // The same collection instance lives for the whole object; resize code assigns items
            // through the indexer, so bound views get replace notifications instead of a new
            // collection.
            get
            {
                return _refractionPoints;
            }
        }
        #endregion

        #region Internal Properties definition.

        /// <summary>
        /// 始点線状種別を取得します。
        /// </summary>
        internal LineEndTypes StartLineType
        {
            get
            {
                return ((CDtLineAnnotationDrawingInfo)m_drawingInfo).StartLineType;
            }
        }

        /// <summary>
        /// 始点の線情報を取得します。
        /// </summary>
        internal CDtEndPointPropertySettings StartLinePointSettings
        {
            get
            {
                return ((CDtLineAnnotationDrawingInfo)m_drawingInfo).StartLinePointSettings;
            }
        }

        /// <summary>
        /// 終点線状種別を取得します。
        /// </summary>
        internal LineEndTypes EndLineType
        {
            get
            {
                return ((CDtLineAnnotationDrawingInfo)m_drawingInfo).EndLineType;
            }
        }

        /// <summary>
        /// 終点の線情報を取得します。
        /// </summary>
        internal CDtEndPointPropertySettings EndLinePointSettings
        {
            get
            {
                return ((CDtLineAnnotationDrawingInfo)m_drawingInfo).EndLinePointSettings;
            }
        }

        #endregion

        #region Private enum.

        /// <summary>
        /// 直線の方向を定義する値を提供します。
        /// </summary>
        private enum DtLineDirection
        {
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// 左上に向かう直線
            /// </summary>
            ToLeftTop,
            /// <summary>
            /// 左下に向かう直線
            /// </summary>
            ToLeftBottom,
            /// <summary>
            /// 右上に向かう直線
            /// </summary>
            ToRightTop,
            /// <summary>
            /// 右下に向かう直線
            /// </summary>
            ToRightBottom,
            /// <summary>
            /// 左に向かう直線
            /// </summary>
            ToLeft,
            /// <summary>
            /// 上に向かう直線
            /// </summary>
            ToTop,
            /// <summary>
            /// 右に向かう直線
            /// </summary>
            ToRight,
            /// <summary>
            /// 下に向かう直線
            /// </summary>
            ToBottom,
        }

        #endregion

        #region Constructor.

        /// <summary>
        /// Default constructor.
        /// </summary>
        private CDtLineAnnotationViewModel()
        {
            try
            {
                // The parameterless constructor only logs; it sets no drawing info or pens, so
                // UpdateRenderData on such an instance yields a null drawing.
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
        }
        
        /// <summary>
        /// Line ViewModelのコンストラクタです。
        /// </summary>
        /// <param name="i_information">初期化情報</param>
        internal CDtLineAnnotationViewModel(CDtLineAnnotationDrawingInfo i_information)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}", i_information);

                m_drawingInfo = i_information;
                // Absolute page coordinates become offsets from the annotation origin, e.g. start
                // (120, 80) with X = 100, Y = 50 is stored as (20, 30). The backing fields are
                // written directly, so no PropertyChanged or render rebuild happens during
                // construction.
                _startLinePoint = new Point(i_information.StartLinePoint.X - X, i_information.StartLinePoint.Y - Y);
                _endLinePoint = new Point(i_information.EndLinePoint.X - X, i_information.EndLinePoint.Y - Y);
				
                _refractionPoints = new ObservableCollection<CDtPointData>();
				
                // 折点情報の登録。始点・終点は構造体に保持されているので、２番目から最後から２番目を登録する。
                if (i_information.ShapeSettings.VerticesPositions != null)
                {
                    // The first and last vertices are the start and end points, so only the inner
                    // ones become bend points. With 4 vertices, indices 1 and 2 become bend points
                    // 0 and 1; with fewer than 3 vertices, or a null list, the collection stays
                    // empty.
                    for (int index = 1; index < i_information.ShapeSettings.VerticesPositions.Count - 1; index++)
                    {
						CDtPointData addPoint = new CDtPointData(index - 1, i_information.ShapeSettings.VerticesPositions[index].X - X, i_information.ShapeSettings.VerticesPositions[index].Y - Y);
                        _refractionPoints.Add(addPoint);
                    }
                }
				
                // The line pen takes the configured color, thickness and dash pattern; a Miter
                // join keeps bend corners sharp until the miter limit is exceeded.
                m_lineRenderPen = CDtAnnotationDrawer.GetLinePen(i_information.ShapeSettings.LineColor, i_information.ShapeSettings.LineThickness, i_information.ShapeSettings.LinePattern);
                m_lineRenderPen.LineJoin = PenLineJoin.Miter;
	            m_lineRenderPen.MiterLimit  = m_miterLimit;
	               
                // Handed to the polyline drawer as its smooth-join flag; the constructor always
                // sets it to true.
                m_isSmoothJoin = true;
                
                // The end-marker pen uses the same color and thickness but an empty dash
                // collection instead of the line's pattern.
                m_endPointRenderPen = CDtAnnotationDrawer.GetLinePen(i_information.ShapeSettings.LineColor, i_information.ShapeSettings.LineThickness, new DoubleCollection());
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
        }
	
        #endregion

        #region Public method.
        /// <summary>
        /// リサイズ開始処理を行います。
        /// </summary>
        /// <param name="i_resizableArea">リサイズ可能領域</param>
        internal override void StartResize(Rect i_resizableArea)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}", i_resizableArea);

                // The snapshot is taken only for resizable annotations. CancelResize restores from
                // it, and resizeAspectRatio reads m_beforeStart/m_beforeEnd as the reference
                // slope; since only their differences are used, relative coordinates are enough.
                if (IsResizable)
                {
                    m_beforeX = X;
                    m_beforeY = Y;
                    m_beforeWidth = Width;
                    m_beforeHeight = Height;
                    m_beforeStart = StartLinePoint;
                    m_beforeEnd = EndLinePoint;
                    // ResizeAnnotation swaps in new CDtPointData items by index rather than
                    // editing them, so this list copy keeps the pre-resize bend points.
                    m_beforeRefractionPoints = RefractionPoints.ToList<CDtPointData>();

                    m_resizableArea = i_resizableArea;

                    // Redraw in resize mode as soon as the drag begins, before any point has
                    // moved.
                    UpdateRenderData(DtRenderMode.ResizeMode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Annotationのリサイズを行います。
        /// </summary>
        /// <param name="i_horizontalChange">水平方向の変位</param>
        /// <param name="i_verticalChange">垂直方向の変位</param>
        /// <param name="i_resizingHandle">リサイズしているハンドルの位置情報</param>
        /// <param name="i_isShiftKeyDown">Shift Keyが押されているかのフラグ</param>
        internal override void ResizeAnnotation(double i_horizontalChange, double i_verticalChange, DtResizeHandleType i_resizingHandle, Boolean i_isShiftKeyDown)
        {
            // Start and end handles need no index, so Int32.MinValue fills the handle-id slot;
            // only the Refraction case reads the id.
            ResizeAnnotation(i_horizontalChange, i_verticalChange, i_resizingHandle, Int32.MinValue, i_isShiftKeyDown);
        }

        /// <summary>
        /// Annotationのリサイズを行います。
        /// </summary>
        /// <param name="i_horizontalChange">水平方向の変位</param>
        /// <param name="i_verticalChange">垂直方向の変位</param>
        /// <param name="i_resizingHandle">リサイズしているハンドルの位置情報</param>
        /// <param name="i_resizingHandleId">リサイズしているハンドルインデックス</param>
        /// <param name="i_isShiftKeyDown">Shift Keyが押されているかのフラグ</param>
        internal void ResizeAnnotation(double i_horizontalChange, double i_verticalChange, DtResizeHandleType i_resizingHandle, int i_resizingHandleId, Boolean i_isShiftKeyDown)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtLineAnnotationViewModel.ResizeAnnotation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_horizontalChange, i_verticalChange, i_resizingHandle, i_resizingHandleId, i_isShiftKeyDown);

                if (IsResizable)
                {
                    // The area is widened once per drag, on the first call while IsResizing is
                    // still false; later calls reuse it. CancelResize clears IsResizing so the
                    // next drag recomputes it.
                    if (!IsResizing)
                    {
                        m_resizableArea = this.getResizableArea(this.m_resizableArea, GetMovingViewRect(), i_resizingHandle, i_resizingHandleId);
                    }

                    IsResizing = true;

                    // All geometry is handled in absolute coordinates during the move and
                    // converted back to offsets at the end.
                    Point startPosition = new Point(StartLinePoint.X + X, StartLinePoint.Y + Y);
                    Point endPosition = new Point(EndLinePoint.X + X, EndLinePoint.Y + Y);
                    // Absolute copies of all bend points, needed because a moved origin forces
                    // every offset to be recomputed below.
                    IList<Point> resizingRefractionPoints = RefractionPoints.Select<CDtPointData, Point>(a => { return new Point(a.X + X, a.Y + Y); }).ToList<Point>();

                    switch (i_resizingHandle)
                    {
                        case DtResizeHandleType.Start:
                            startPosition.X += i_horizontalChange;
                            startPosition.Y += i_verticalChange;

                            // Aspect locking applies only to a straight Line; a Polyline with
                            // Shift held falls back to plain clamping.
                            if (i_isShiftKeyDown && AnnotationType == AnnotationTypes.Line)
                            {
                                startPosition = this.resizeAspectRatio(startPosition, endPosition, i_resizingHandle);
                            }
                            else
                            {
                                // Without Shift, each axis is clamped on its own into the
                                // resizable area.
                                startPosition = this.convertPointToAvailablePoint(startPosition);
                            }
                            break;

                        case DtResizeHandleType.End:
                            endPosition.X += i_horizontalChange;
                            endPosition.Y += i_verticalChange;

                            if (i_isShiftKeyDown && AnnotationType == AnnotationTypes.Line)
                            {
                                endPosition = this.resizeAspectRatio(startPosition, endPosition, i_resizingHandle);
                            }
                            else
                            {
                                endPosition = this.convertPointToAvailablePoint(endPosition);
                            }
                            break;

                        case DtResizeHandleType.Refraction:
                            // The handle id indexes the bend points directly; only that one point
                            // moves and is clamped.
                            Point refractionPosition = resizingRefractionPoints[i_resizingHandleId];
                            refractionPosition.X += i_horizontalChange;
                            refractionPosition.Y += i_verticalChange;
                            refractionPosition = this.convertPointToAvailablePoint(refractionPosition);
                            resizingRefractionPoints[i_resizingHandleId] = refractionPosition;
                            break;

                        // Any other handle type changes nothing and skips the bounds update.
                        default:
                            return;
                    }

                    // Rect built from two points is normalized to the top-left corner plus
                    // absolute size, e.g. start (10, 40) and end (30, 20) give X = 10, Y = 20,
                    // Width = 20, Height = 20. Bend points are not included here, unlike
                    // GetMovingViewRect.
                    Rect movedRect = new Rect(startPosition, endPosition);

                    // Moving a bend point leaves X, Y, Width and Height as they are: the point is
                    // stored relative to the unchanged origin and the drawing is refreshed, and
                    // the function returns early.
                    if (i_resizingHandle == DtResizeHandleType.Refraction)
                    {
                        RefractionPoints[i_resizingHandleId] = new CDtPointData(i_resizingHandleId, resizingRefractionPoints[i_resizingHandleId].X - X, resizingRefractionPoints[i_resizingHandleId].Y - Y);

                        UpdateRenderData(DtRenderMode.ResizeMode);

                        return;
                    }

                    // When the origin shifts, every bend point is rebased so its absolute position
                    // stays put, e.g. X going from 100 to 90 turns a stored 50 (absolute 150) into
                    // 60.
                    if (movedRect.X != X || movedRect.Y != Y)
                    {
                        for (int index = 0; index < resizingRefractionPoints.Count; index++)
                        {
                            RefractionPoints[index] = new CDtPointData(index, resizingRefractionPoints[index].X - movedRect.X, resizingRefractionPoints[index].Y - movedRect.Y);
                        }
                    }

                    // X and Y must be set before the start and end points, because those offsets
                    // are computed against the new origin; each point setter then triggers a
                    // redraw.
                    this.X = movedRect.X;
                    this.Y = movedRect.Y;
                    this.Width = movedRect.Width;
                    this.Height = movedRect.Height;

                    StartLinePoint = new Point(startPosition.X - X, startPosition.Y - Y);
                    EndLinePoint = new Point(endPosition.X - X, endPosition.Y - Y);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLineAnnotationViewModel.ResizeAnnotation");
            }
        }

        /// <summary>
        /// リサイズ処理をキャンセルします。
        /// </summary>
        internal override void CancelResize()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, string.Empty);

                if (IsResizable)
                {
                    // The origin is restored first, so the saved relative points line up with it
                    // again. The loop below expects StartResize to have filled
                    // m_beforeRefractionPoints, and the bend count to be unchanged since then.
                    X = m_beforeX;
                    Y = m_beforeY;

                    Width = m_beforeWidth;
                    Height = m_beforeHeight;

                    StartLinePoint = m_beforeStart;
                    EndLinePoint = m_beforeEnd;

                    for (int index = 0; index < m_beforeRefractionPoints.Count; index++)
                    {
                        RefractionPoints[index] = m_beforeRefractionPoints[index];
                    }
                }

                // Cleared even for non-resizable annotations, so the next ResizeAnnotation
                // recalculates the resizable area.
                IsResizing = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// リサイズハンドルの位置を座標で返却します。
        /// </summary>
        /// <param name="i_resizeHandleType">リサイズハンドルの位置種別</param>
        /// <returns>リサイズハンドルの座標</returns>
        internal override Point GetResizePosition(DtResizeHandleType i_resizeHandleType)
        {
            // Stays (0, 0) for every handle type except Start and End, including Refraction.
            Point handlePoint = new Point();

			try
			{
				s_logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}", i_resizeHandleType);

				switch (i_resizeHandleType)
				{
					case DtResizeHandleType.Start:
						handlePoint = new Point(this.X + StartLinePoint.X, this.Y + StartLinePoint.Y);
						break;

					case DtResizeHandleType.End:
						handlePoint = new Point(this.X + EndLinePoint.X, this.Y + EndLinePoint.Y);
						break;

					default:
						break;
                }
			}
			finally
			{
				s_logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", handlePoint);
            }

            return handlePoint;
        }
        
        #region Diagnosis method

        /// <summary>
        /// このインスタンスの文字列形式を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            // Diagnostic text listing the base values and every line-specific value, used by the
            // logging calls that format this object.
            return string.Format(
                CultureInfo.CurrentCulture, 
                // Format.
                "Base: {0}, EndLinePoint: {1}, EndLinePointSettings: {2}, EndLineType: {3}, IsLastEditedAnnotationEditor: {4}, StartLinePoint: {5}, StartLinePointSettings: {6}, StartLineType: {7}, RefractionPoints: {8} ",
                // Arguments.
                base.ToString(),
                EndLinePoint, EndLinePointSettings, EndLineType, IsLastEditedAnnotationEditor, StartLinePoint, StartLinePointSettings, StartLineType, RefractionPoints);
        }

        #endregion Diagnosis method
        #endregion Public method.

        #region Internal method
        
        /// <summary>
        /// Annotationの変数を保持したインスタンスを返します。
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">プロパティの値をAnnotation設定の保無効値に設定するかのフラグ</param>
        /// <returns>Annotation設定ファイルを作成するために必要なデータが入ったAnnotationの変数</returns>
        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(Boolean i_isAdjustInvalidProperty)
        {
            CDtLineAnnotationSettings annotationSettings = null;
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_isAdjustInvalidProperty);

                // Only Line and Polyline produce settings; for any other type the method returns
                // null.
                switch (AnnotationType)
                {
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        CDtLineAnnotationSettings newAnnotationSettings = new CDtLineAnnotationSettings();

                        newAnnotationSettings.Author = Author;
                        newAnnotationSettings.ColorOpacity = m_drawingInfo.Opacity;
                        // A clone is handed over rather than the shape settings this view model
                        // draws from.
                        newAnnotationSettings.ShapeSettings = m_drawingInfo.ShapeSettings.Clone();
                        
                        CDtLineAnnotationDrawingInfo lineDrawingInfo = (m_drawingInfo as CDtLineAnnotationDrawingInfo);
                        if (lineDrawingInfo != null)
                        {
                            newAnnotationSettings.LineStartType = lineDrawingInfo.StartLineType;
                            newAnnotationSettings.LineEndType = lineDrawingInfo.EndLineType;
                        }

                        newAnnotationSettings.AnnotationType = AnnotationType;

                        // Popup text properties are filled only when popup info exists; otherwise
                        // they keep the defaults of a new CDtLineAnnotationSettings.
                        if (m_drawingInfo.PopupInfo != null)
                        {
                            CDtRichTextPropertySettings popupProperty = GetPopupRichTextPropertySettings(i_isAdjustInvalidProperty);
                            
                            newAnnotationSettings.PopupTextProperty = popupProperty.TextFontPropertySettings;
                            newAnnotationSettings.PopupTextAlignment = popupProperty.TextAlignment;
                            newAnnotationSettings.PopupTextLineHeight = popupProperty.LineHeight;
                        }
                        annotationSettings = newAnnotationSettings;

                        break;

                    default:
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", annotationSettings);
            }
            return annotationSettings;
        }

        /// <summary>
        /// 図形の平行移動を行う処理の際に使用するRect情報を返します。
        /// </summary>
        /// <returns>平行移動を行う処理の際に使用するRect情報</returns>
        internal override Rect GetMovingViewRect()
        {
            Rect returnRect = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // X/Y/Width/Height span only the start and end points, so each bend point is
                // unioned in, in absolute coordinates, to get the full extent of a polyline.
                returnRect = new Rect(this.X, this.Y, this.Width, this.Height);

                if (RefractionPoints != null)
                {
                    foreach (Point refractionPoint in RefractionPoints.Select<CDtPointData, Point>(a => { return new Point(a.X + X, a.Y + Y); }))
                    {
                        returnRect.Union(refractionPoint);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnRect);
            }
            return returnRect;
        }

        #endregion Internal method

        #region Protected method.

        /// <summary>
        /// RenderDrawingを更新します。
        /// </summary>
        /// <param name="i_renderMode">期待するRender Modeの値</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}", i_renderMode);
                
                // Without pens, as after the parameterless constructor, nothing can be drawn, so
                // the drawing is cleared.
                if (m_lineRenderPen == null || m_endPointRenderPen == null)
                {
                    RenderDrawing = null;

                    return;
                }

                DtRenderMode renderMode = i_renderMode;
                // None means use the current mode; if GetCurrentRenderMode also reports None, the
                // drawing is set to null and the annotation is not shown.
                if (DtRenderMode.None.Equals(renderMode))
                {
                    renderMode = GetCurrentRenderMode();
                }

                Drawing drawing = null;
                if (!DtRenderMode.None.Equals(renderMode))
                {
                    // Line and Polyline get their own builders; any other annotation type ends
                    // with a null drawing.
                    switch (AnnotationType)
                    {
                        case AnnotationTypes.Line:
                            CDtLineAnnotationDrawingInfo lineDrawingInfo = (m_drawingInfo as CDtLineAnnotationDrawingInfo);
                            if (lineDrawingInfo != null)
                            {
                                drawing = createLineRenderData(renderMode, lineDrawingInfo);
                            }
                            break;

                        case AnnotationTypes.Polyline:
                            CDtLineAnnotationDrawingInfo polylineDrawingInfo = (m_drawingInfo as CDtLineAnnotationDrawingInfo);
                            if (polylineDrawingInfo != null)
                            {
                                drawing = createPolylineRenderData(renderMode, polylineDrawingInfo);
                            }
                            break;

                        default:
                            break;
                    }
                }
                RenderDrawing = drawing;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
        }
        
        #endregion

        #region Private method.

        /// <summary>
        /// Line Annotation用のRenderDrawingを生成します。
        /// </summary>
        /// <param name="i_renderMode">Render Mode</param>
        /// <param name="i_drawingInfo">描画情報</param>
        /// <returns>Line Annotation用のRenderDrawingを新しいRenderDrawingを返します。</returns>
        /// <remarks>引数に不正な値がある場合はnullを返却します。</remarks>
        private Drawing createLineRenderData(DtRenderMode i_renderMode, CDtLineAnnotationDrawingInfo i_drawingInfo)
        {
            Drawing returnDrawing = null;
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}, {1}", i_renderMode, i_drawingInfo);

                if (!DtRenderMode.None.Equals(i_renderMode) && i_drawingInfo != null)
                {
                    // The start and end markers can be overridden per mode. Both builders apply
                    // the same rules, and they are skipped entirely when the annotation was last
                    // edited in the editor.
                    Boolean isDrw = true;
                    LineEndTypes tmpStartLineType = i_drawingInfo.StartLineType;
                    LineEndTypes tmpEndLineType = i_drawingInfo.EndLineType;

                    if ( ! i_drawingInfo.IsLastEditedAnnotationEditor )
                    {
                        switch (i_renderMode)
                        {
                            // While moving, the end markers are dropped, and an Unknown line type
                            // suppresses the drawing completely.
                            case DtRenderMode.MoveMode:
                                if (LineTypes.Unknown.Equals(i_drawingInfo.ShapeSettings.LineType))
                                {
                                    isDrw = false;
                                }
                                tmpStartLineType = LineEndTypes.None;
                                tmpEndLineType = LineEndTypes.None;
                                break;
						
                            // While resizing, only an Unknown start or end type is replaced by
                            // None; known marker types are still drawn.
                            case DtRenderMode.ResizeMode:
                                if (LineEndTypes.Unknown.Equals(i_drawingInfo.StartLineType))
                                {
                                    tmpStartLineType = LineEndTypes.None;
                                }

                                if (LineEndTypes.Unknown.Equals(i_drawingInfo.EndLineType))
                                {
                                    tmpEndLineType = LineEndTypes.None;
                                }
                                break;

                            default:
                                break;
                        }
                    }
                    if (isDrw)
                    {
                        // All points passed here are relative to X/Y, so the resulting drawing is
                        // in annotation-local coordinates.
                        returnDrawing = CDtAnnotationDrawer.GetLineAnnotationDrawing(
                            m_lineRenderPen, m_endPointRenderPen, i_drawingInfo.ShapeSettings.FillColor,
                            this.StartLinePoint, tmpStartLineType, i_drawingInfo.StartLinePointSettings,
                            this.EndLinePoint, tmpEndLineType, i_drawingInfo.EndLinePointSettings);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnDrawing);
            }
            return returnDrawing;
        }

        /// <summary>
        /// Polyline Annotation用のRenderDrawingを生成します。
        /// </summary>
        /// <param name="i_renderMode">Render Mode</param>
        /// <param name="i_drawingInfo">描画情報</param>
        /// <returns>Polyline Annotation用のRenderDrawingを新しいRenderDrawingを返します。</returns>
        /// <remarks>引数に不正な値がある場合はnullを返却します。</remarks>
        private Drawing createPolylineRenderData(DtRenderMode i_renderMode, CDtLineAnnotationDrawingInfo i_drawingInfo)
        {
            Drawing returnDrawing = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtLineAnnotationViewModel.createPolylineRenderData", "Argument1 = {0} : Argument2 = {1}", i_renderMode, i_drawingInfo);

                if (!DtRenderMode.None.Equals(i_renderMode) && i_drawingInfo != null)
                {
                    Boolean isDrw = true;
                    LineEndTypes tmpStartLineType = i_drawingInfo.StartLineType;
                    LineEndTypes tmpEndLineType = i_drawingInfo.EndLineType;

                    // Same mode rules as the straight-line builder: markers hidden while moving,
                    // Unknown types turned into None while resizing.
                    if ( ! i_drawingInfo.IsLastEditedAnnotationEditor )
                    {
                        switch (i_renderMode)
                        {
                            case DtRenderMode.MoveMode:
                                if (LineTypes.Unknown.Equals(i_drawingInfo.ShapeSettings.LineType))
                                {
                                    isDrw = false;
                                }
                                tmpStartLineType = LineEndTypes.None;
                                tmpEndLineType = LineEndTypes.None;
                                break;
						
                            case DtRenderMode.ResizeMode:
                                if (LineEndTypes.Unknown.Equals(i_drawingInfo.StartLineType))
                                {
                                    tmpStartLineType = LineEndTypes.None;
                                }

                                if (LineEndTypes.Unknown.Equals(i_drawingInfo.EndLineType))
                                {
                                    tmpEndLineType = LineEndTypes.None;
                                }
                                break;

                            default:
                                break;
                        }
                    }
                    if (isDrw)
                    {
                        // The point list is ordered start, bend points in collection order, then
                        // end, all relative to the annotation origin.
                        PointCollection renderPoints = new PointCollection(RefractionPoints.Select<CDtPointData, Point>(a => new Point(a.X, a.Y)));
                        renderPoints.Insert(0, StartLinePoint);
                        renderPoints.Add(EndLinePoint);
                    
                        // Unlike the straight-line drawer, this one also gets the smooth-join flag
                        // set in the constructor.
                        returnDrawing = CDtAnnotationDrawer.GetPolylineAnnotationDrawing(
                            m_lineRenderPen, m_endPointRenderPen, i_drawingInfo.ShapeSettings.FillColor,
                            renderPoints, tmpStartLineType, i_drawingInfo.StartLinePointSettings,
                            tmpEndLineType, i_drawingInfo.EndLinePointSettings,
                            m_isSmoothJoin);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLineAnnotationViewModel.createPolylineRenderData", "Return = {0}", returnDrawing);
            }
            return returnDrawing;
        }

        /// <summary>
        /// Annotationのリサイズを行う際に、縦横比を維持できるように座標値を設定し直します。
        /// </summary>
        /// <param name="i_startPosition">StartLinePoint</param>
        /// <param name="i_endPosition">EndLinePoint</param>
        /// <param name="i_resizingHandle">DtResizeHandleType</param>
        /// <returns>調整後のリサイズによって変更された座標値 (StartLinePoint)</returns>
        private Point resizeAspectRatio(Point i_startPosition, Point i_endPosition, DtResizeHandleType i_resizingHandle)
        {
            Point returnPoint = new Point();

            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_startPosition, i_endPosition, i_resizingHandle);

                Size tmpSize = Size.Empty;

                // The moving point goes in tmpStart and the fixed point in tmpEnd. For the End
                // handle, both the current and the saved points are swapped, so the code below
                // always moves tmpStart around tmpEnd.
                Point tmpBeforeStart = m_beforeStart;
                Point tmpBeforeEnd = m_beforeEnd;
                Point tmpStart = i_startPosition;
                Point tmpEnd = i_endPosition;

                // 渡されたハンドルが終点の場合
                if (i_resizingHandle == DtResizeHandleType.End)
                {
                    tmpBeforeStart = m_beforeEnd;
                    tmpBeforeEnd = m_beforeStart;
                    tmpStart = i_endPosition;
                    tmpEnd = i_startPosition;
                }

                // Finds the largest box with the original width-to-height ratio that fits in the
                // current drag offsets. For example, an original 100x50 line dragged to offsets
                // 80x60 gives 80x40.
                tmpSize = convertToAspectRatioSize(new Size(Math.Abs(tmpStart.X - tmpEnd.X), Math.Abs(tmpStart.Y - tmpEnd.Y)), Math.Abs(tmpBeforeStart.X - tmpBeforeEnd.X), Math.Abs(tmpBeforeStart.Y - tmpBeforeEnd.Y));

                DtLineDirection direction = DtLineDirection.None;

                // Direction of the moving point as seen from the fixed point, with Y growing
                // downward: ToLeftTop means the moving point is left of or level with it, and
                // above or level.
                if (tmpStart.X <= tmpEnd.X && tmpStart.Y <= tmpEnd.Y)
                {
                    direction = DtLineDirection.ToLeftTop;
                }
                else if (tmpStart.X <= tmpEnd.X && tmpEnd.Y < tmpStart.Y)
                {
                    direction = DtLineDirection.ToLeftBottom;
                }
                else if (tmpEnd.X < tmpStart.X && tmpStart.Y <= tmpEnd.Y)
                {
                    direction = DtLineDirection.ToRightTop;
                }
                else
                {
                    direction = DtLineDirection.ToRightBottom;
                }

                // A line that was vertical stays vertical: X snaps to the fixed point, and Y moves
                // up or down by the fitted height depending on which side the drag is on.
                if (tmpBeforeStart.X == tmpBeforeEnd.X)
                {
                    if (direction == DtLineDirection.ToLeftTop || direction == DtLineDirection.ToRightTop)
                    {
                        tmpStart.Y = tmpEnd.Y - tmpSize.Height;
                    }
                    else
                    {
                        tmpStart.Y = tmpEnd.Y + tmpSize.Height;
                    }

                    tmpStart.X = tmpEnd.X;
                }
                else if (tmpBeforeStart.Y == tmpBeforeEnd.Y)
                {
                    // A line that was horizontal stays horizontal: Y snaps to the fixed point, and
                    // X moves left or right by the fitted width.
                    if (direction == DtLineDirection.ToLeftTop || direction == DtLineDirection.ToLeftBottom)
                    {
                        tmpStart.X = tmpEnd.X - tmpSize.Width;
                    }
                    else
                    {
                        tmpStart.X = tmpEnd.X + tmpSize.Width;
                    }

                    tmpStart.Y = tmpEnd.Y;
                }
                else if ((tmpBeforeStart.X < tmpBeforeEnd.X && tmpBeforeStart.Y < tmpBeforeEnd.Y) ||
                    (tmpBeforeEnd.X < tmpBeforeStart.X && tmpBeforeEnd.Y < tmpBeforeStart.Y))
                {
                    // The original line fell from top-left to bottom-right, so the new point is
                    // placed on that diagonal. When the drag is in a mixed quadrant, the side of
                    // the fixed point is chosen by comparing the horizontal and vertical offsets.
                    if (direction == DtLineDirection.ToLeftTop)
                    {
                        tmpStart.X = tmpEnd.X - tmpSize.Width;
                        tmpStart.Y = tmpEnd.Y - tmpSize.Height;
                    }
                    else if (direction == DtLineDirection.ToLeftBottom)
                    {
                        if (Math.Abs(tmpStart.X - tmpEnd.X) < Math.Abs(tmpStart.Y - tmpEnd.Y))
                        {
                            tmpStart.X = tmpEnd.X - tmpSize.Width;
                            tmpStart.Y = tmpEnd.Y - tmpSize.Height;
                        }
                        else
                        {
                            tmpStart.X = tmpEnd.X + tmpSize.Width;
                            tmpStart.Y = tmpEnd.Y + tmpSize.Height;
                        }
                    }
                    else if (direction == DtLineDirection.ToRightTop)
                    {
                        if (Math.Abs(tmpStart.X - tmpEnd.X) < Math.Abs(tmpStart.Y - tmpEnd.Y))
                        {
                            tmpStart.X = tmpEnd.X + tmpSize.Width;
                            tmpStart.Y = tmpEnd.Y + tmpSize.Height;
                        }
                        else
                        {
                            tmpStart.X = tmpEnd.X - tmpSize.Width;
                            tmpStart.Y = tmpEnd.Y - tmpSize.Height;
                        }
                    }
                    else
                    {
                        tmpStart.X = tmpEnd.X + tmpSize.Width;
                        tmpStart.Y = tmpEnd.Y + tmpSize.Height;
                    }
                }
                else
                {
                    // The original line rose from bottom-left to top-right; this branch mirrors
                    // the previous one, using opposite signs on the Y offset.
                    if (direction == DtLineDirection.ToLeftTop)
                    {
                        if (Math.Abs(tmpStart.X - tmpEnd.X) < Math.Abs(tmpStart.Y - tmpEnd.Y))
                        {
                            tmpStart.X = tmpEnd.X - tmpSize.Width;
                            tmpStart.Y = tmpEnd.Y + tmpSize.Height;
                        }
                        else
                        {
                            tmpStart.X = tmpEnd.X + tmpSize.Width;
                            tmpStart.Y = tmpEnd.Y - tmpSize.Height;
                        }
                    }
                    else if (direction == DtLineDirection.ToLeftBottom)
                    {
                        tmpStart.X = tmpEnd.X - tmpSize.Width;
                        tmpStart.Y = tmpEnd.Y + tmpSize.Height;
                    }
                    else if (direction == DtLineDirection.ToRightTop)
                    {
                        tmpStart.X = tmpEnd.X + tmpSize.Width;
                        tmpStart.Y = tmpEnd.Y - tmpSize.Height;
                    }
                    else
                    {
                        if (Math.Abs(tmpStart.X - tmpEnd.X) < Math.Abs(tmpStart.Y - tmpEnd.Y))
                        {
                            tmpStart.X = tmpEnd.X + tmpSize.Width;
                            tmpStart.Y = tmpEnd.Y - tmpSize.Height;
                        }
                        else
                        {
                            tmpStart.X = tmpEnd.X - tmpSize.Width;
                            tmpStart.Y = tmpEnd.Y + tmpSize.Height;
                        }
                    }
                }

                // Clamping slides the point along the line through the fixed point, so the slope
                // survives being limited to the area.
                returnPoint = this.convertPointToAvailablePointForAspectRatio(tmpStart, tmpEnd);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnPoint);
            }

            return returnPoint;
        }
        
        /// <summary>
        /// リサイズ対象の図形が移動することができない領域の情報を返します。
        /// </summary>
        /// <param name="i_commonResizableArea">複数図形選択時にリサイズ可能である領域情報</param>
        /// <param name="i_resizeTargetRect">リサイズ対象の図形内に存在する座標の情報</param>
        /// <param name="i_handleType">リサイズハンドルの種類</param>
        /// <param name="i_handleID">リサイズしているハンドルのID (折れ点のときのみ使用)</param>
        /// <returns>リサイズ対象の図形が移動することができない領域の情報</returns>
        private Rect getResizableArea(Rect i_commonResizableArea, Rect i_resizeTargetRect, DtResizeHandleType i_handleType, int i_handleID)
        {
            // Starts from the shared area and, when it is not empty, unions in the handle's
            // current absolute position. A handle that already lies outside the area is therefore
            // not pulled back on the first move. An empty area is returned unchanged.
            Rect movedRect = i_commonResizableArea;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtLineAnnotationViewModel.getResizableArea", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_commonResizableArea, i_resizeTargetRect, i_handleType, i_handleID);

                if (!i_commonResizableArea.IsEmpty)
                {
                    switch (i_handleType)
                    {
                        case DtResizeHandleType.Start:
                            movedRect.Union(new Point(this.X + StartLinePoint.X, this.Y + StartLinePoint.Y));
                            break;

                        case DtResizeHandleType.End:
                            movedRect.Union(new Point(this.X + EndLinePoint.X, this.Y + EndLinePoint.Y));
                            break;

                        case DtResizeHandleType.Refraction:
                            // Bend-point offsets are relative, so X/Y are added before the union.
                            Point resizingRefractionPoint = new Point(X + RefractionPoints[i_handleID].X, Y + RefractionPoints[i_handleID].Y);
                            movedRect.Union(resizingRefractionPoint);
                            break;

                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLineAnnotationViewModel.getResizableArea", "Return = {0}", movedRect);
            }

            return movedRect;
        }

        /// <summary>
        /// 可動領域内に収まるようにリサイズされた図形の座標を変更します。
        /// </summary>
        /// <param name="i_resizedPoint">リサイズされた図形の座標</param>
        /// <returns>可動領域内に収まるように変更した座標</returns>
        private Point convertPointToAvailablePoint(Point i_resizedPoint)
        {
            Point convertPoint = new Point(0.0, 0.0);

            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}", i_resizedPoint);

                // Each axis is clamped on its own to [area.X, area.Right] and [area.Y,
                // area.Bottom], e.g. area (0, 0, 100, 100) turns (120, -5) into (100, 0). Slope is
                // not preserved.
                convertPoint = i_resizedPoint;

                if (i_resizedPoint.X < m_resizableArea.X)
                {
                    convertPoint.X = m_resizableArea.X;
                }

                if (i_resizedPoint.Y < m_resizableArea.Y)
                {
                    convertPoint.Y = m_resizableArea.Y;
                }

                if (m_resizableArea.Right < i_resizedPoint.X)
                {
                    convertPoint.X = m_resizableArea.Right;
                }

                if (m_resizableArea.Bottom < i_resizedPoint.Y)
                {
                    convertPoint.Y = m_resizableArea.Bottom;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", convertPoint);
            }

            return convertPoint;
        }

        /// <summary>
        /// 可動領域内に収まるようにリサイズされた図形の座標を、縦横比を維持できるように変更します。
        /// </summary>
        /// <param name="i_resizedPoint">リサイズされた図形の座標</param>
        /// <param name="i_fulcrumPoint">縦横比を調整する際の基準になる座標</param>
        /// <returns>可動領域内に収まるように変更した座標</returns>
        private Point convertPointToAvailablePointForAspectRatio(Point i_resizedPoint, Point i_fulcrumPoint)
        {
            Point convertPoint = new Point(0.0, 0.0);

            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}, {1}", i_resizedPoint, i_fulcrumPoint);
            
                convertPoint = i_resizedPoint;

                // The current offsets to the fulcrum give the slope used to slide the point back
                // into the area.
                Size tmpSize = new Size(Math.Abs(i_resizedPoint.X - i_fulcrumPoint.X), Math.Abs(i_resizedPoint.Y - i_fulcrumPoint.Y));

                // ToLeftTop here marks a line where X and Y grow together, both offsets having the
                // same sign; every other case, including axis-aligned lines, is treated as
                // ToLeftBottom.
                DtLineDirection direction = DtLineDirection.ToLeftBottom;

                if ((i_resizedPoint.X < i_fulcrumPoint.X && i_resizedPoint.Y < i_fulcrumPoint.Y) || 
                    (i_fulcrumPoint.X < i_resizedPoint.X && i_fulcrumPoint.Y < i_resizedPoint.Y))
                {
                    direction = DtLineDirection.ToLeftTop;
                }

                Boolean isOverMinX = false;
                Boolean isOverMinY = false;
                Boolean isOverMaxX = false;
                Boolean isOverMaxY = false;

                if (i_resizedPoint.X < m_resizableArea.X)
                {
                    isOverMinX = true;
                }

                if (m_resizableArea.Right < i_resizedPoint.X)
                {
                    isOverMaxX= true;
                }

                // X is clamped first and Y is moved by the same overshoot times height/width. For
                // example, area.X = 0, point (-10, 10), fulcrum (20, 40): both offsets are 30, the
                // direction is ToLeftTop, and the result is (0, 20), still on the line.
                if (isOverMinX)
                {
                    convertPoint.X = m_resizableArea.X;

                    if (direction == DtLineDirection.ToLeftTop)
                    {
                        convertPoint.Y += Math.Abs(m_resizableArea.X - i_resizedPoint.X) * (tmpSize.Height / tmpSize.Width);
                    }
                    else
                    {
                        convertPoint.Y -= Math.Abs(m_resizableArea.X - i_resizedPoint.X) * (tmpSize.Height / tmpSize.Width);
                    }
                }
                else if (isOverMaxX)
                {
                    convertPoint.X = m_resizableArea.Right;

                    if (direction == DtLineDirection.ToLeftBottom)
                    {
                        convertPoint.Y += Math.Abs(i_resizedPoint.X - m_resizableArea.Right) * (tmpSize.Height / tmpSize.Width);
                    }
                    else
                    {
                        convertPoint.Y -= Math.Abs(i_resizedPoint.X - m_resizableArea.Right) * (tmpSize.Height / tmpSize.Width);
                    }
                }

                // Y is checked after the X correction, since that correction can push it out of
                // range; any Y overshoot is then undone along the slope by shifting X.
                if (convertPoint.Y < m_resizableArea.Y)
                {
                    isOverMinY = true;
                }

                if (m_resizableArea.Bottom < convertPoint.Y)
                {
                    isOverMaxY = true;
                }

                if (isOverMinY)
                {
                    if (direction == DtLineDirection.ToLeftTop)
                    {
                        convertPoint.X += Math.Abs(m_resizableArea.Y - convertPoint.Y) * (tmpSize.Width / tmpSize.Height);
                    }
                    else
                    {
                        convertPoint.X -= Math.Abs(m_resizableArea.Y - convertPoint.Y) * (tmpSize.Width / tmpSize.Height);
                    }

                    convertPoint.Y = m_resizableArea.Y;
                }
                else if (isOverMaxY)
                {
                    if (direction == DtLineDirection.ToLeftTop)
                    {
                        convertPoint.X -= Math.Abs(convertPoint.Y - m_resizableArea.Bottom) * (tmpSize.Width / tmpSize.Height);
                    }
                    else
                    {
                        convertPoint.X += Math.Abs(convertPoint.Y - m_resizableArea.Bottom) * (tmpSize.Width / tmpSize.Height);
                    }

                    convertPoint.Y = m_resizableArea.Bottom;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", convertPoint);
            }

            return convertPoint;
        }

        /// <summary>
        /// アスペクト比を保持した状態で目標のもっとも大きいサイズを取得する。
        /// </summary>
        /// <param name="i_targetSize">目標のサイズ</param>
        /// <param name="i_baseWidth">アスペクト比の基準となる図形の横幅</param>
        /// <param name="i_baseHeight">アスペクト比の基準となる図形の高さ</param>
        /// <returns>アスペクト比を保持したリサイズ後のサイズ</returns>
        private static Size convertToAspectRatioSize(Size i_targetSize, double i_baseWidth, double i_baseHeight)
        {
            Size returnSize = Size.Empty;

            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_targetSize, i_baseWidth, i_baseHeight);

                // A zero original width means a vertical line, so only the target height is kept.
                if (i_baseWidth == 0)
                {
                    returnSize = new Size(0, i_targetSize.Height);

                    return returnSize;
                }

                // A zero original height means a horizontal line, so only the target width is
                // kept.
                if (i_baseHeight == 0)
                {
                    returnSize = new Size(i_targetSize.Width, 0);

                    return returnSize;
                }

                // tmpHeight is the width that matches the target height at the base ratio, and
                // tmpWidth is the height that matches the target width.
                double tmpHeight = (i_targetSize.Height) * (i_baseWidth / i_baseHeight);
                double tmpWidth = (i_targetSize.Width) * (i_baseHeight / i_baseWidth);
                
                // If the height-driven width fits inside the target width, height is the limiting
                // side. For example, base 100x50 and target 200x60 give 120x60.
                if (tmpHeight < i_targetSize.Width)
                {
                    returnSize = new Size(tmpHeight, tmpHeight * (i_baseHeight / i_baseWidth));
                    return returnSize;
                }

                // Otherwise width is the limit when its matching height fits. For example, base
                // 100x50 and target 80x60 give tmpWidth 40, so the result is 80x40.
                if (tmpWidth < i_targetSize.Height)
                {
                    returnSize = new Size(tmpWidth * (i_baseWidth / i_baseHeight), tmpWidth);
                    return returnSize;
                }

                // Reached only when both fits are exact, so the result equals the target size.
                returnSize = new Size(tmpHeight, tmpWidth);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnSize);
            }

            return returnSize;
        }
        #endregion
    }
}
