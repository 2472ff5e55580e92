/*
 * Draws a rubber-band selection rectangle over a page element as a WPF adorner and, in text-select
 * mode, the text highlights found under that rectangle. A selection runs as a three-state machine
 * held in DraggedProperty: null when idle, false after StartSelectRect records the start point,
 * and true once a mouse move with the left button pressed turns it into a drag and captures the
 * mouse. AdornedElement_MouseMove updates the end point, asks the status view model for text under
 * the rectangle and repaints the adorner layer. CompleteSelectRect or finishSelectRectDotLine then
 * ends the drag, raises TrackingFinished and resets the points. Text highlights are built from
 * quads merged into geometries of up to forty quads, which are cached in m_drawGeometryList and
 * reused for hit testing until a new selection clears them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// The adorned element must be a FrameworkElement, because storeAdornedElement and the
    /// bring-into-view calls cast it to one and read its ActualWidth and ActualHeight.
    /// </summary>
    sealed internal class CDtSelectRectTracker : Adorner, IDtTextSelectionTracker
    {
        #region Define

        /// <summary>
        /// Number of quads merged into one geometry: 95 quads become three geometries of 40, 40 and
        /// 15 quads, both in SelectedTextBringIntoView and in drawSelectedTextQuad.
        /// </summary>
        private const int LIMIT_GEOMETRY_COMBINE_COUNT = 40;

        #endregion

        #region Field

        /// <summary>
        /// Holds the drag state. Its change callback raises TrackingChanged, so each transition
        /// between null, false and true notifies listeners, while assigning the value it already
        /// has does not.
        /// </summary>
        internal static readonly DependencyProperty _draggedProperty =
            DependencyProperty.RegisterAttached("DraggedProperty", typeof(bool?), typeof(Adorner),
        new FrameworkPropertyMetadata(new PropertyChangedCallback(trackingChangeEventHandler)));
        /// <summary>
        /// Start corner of the rectangle, in the coordinates returned by the status view model's
        /// full-scale mouse position; reset to the origin when a selection ends.
        /// </summary>
        internal static readonly DependencyProperty _startPointProperty =
            DependencyProperty.RegisterAttached("StartPointProperty", typeof(Point), typeof(Adorner));
        /// <summary>
        /// End corner of the rectangle; updated on each drag move and, unless outer selection is
        /// allowed, clamped to the adorned element.
        /// </summary>
        internal static readonly DependencyProperty _endPointProperty =
            DependencyProperty.RegisterAttached("EndPointProperty", typeof(Point), typeof(Adorner));
        /// <summary>
        /// Setting this to false while a selection is armed or dragging ends it through
        /// finishSelectRectDotLine without clearing the selected text.
        /// </summary>
        public static readonly DependencyProperty IsMainWindowActiveProperty =
            DependencyProperty.RegisterAttached("IsMainWindowActive", typeof(bool), typeof(CDtSelectRectTracker), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, isMainWindowActivePropertyChangedCallbackHandler));

        /// <summary>
        /// Pen for the rectangle outline, loaded from the "SelectRectPen" resource in the
        /// constructor; the as-cast leaves it null if that resource is not a Pen.
        /// </summary>
        private Pen m_renderPen;
        /// <summary>
        /// When true, StartSelectRect, CompleteSelectRect and AdornedElement_MouseMove do nothing.
        /// </summary>
        private bool _isSurpressSelectRectDotLine;
        /// <summary>
        /// When true, each drag move asks the status view model for the text under the rectangle.
        /// </summary>
        private bool m_isTextSelectMode;
        /// <summary>
        /// Pen and brush for text highlights, loaded once on the first switch into text-select
        /// mode.
        /// </summary>
        private Pen m_selectedTextPen;
        private Brush m_selectedTextBrush;
        /// <summary>
        /// Set per selection by StartSelectRect and cleared when it ends; in text-select mode,
        /// finding text also scrolls, whatever this flag says.
        /// </summary>
        private bool m_canBringIntoViewDuringSelectRect;
        /// <summary>
        /// Cached highlight geometries, emptied whenever the selection changes and rebuilt by
        /// drawSelectedTextQuad or SelectedTextBringIntoView; IsHitSelectedTextGeometry only sees
        /// what is cached here.
        /// </summary>
        private IList<Geometry> m_drawGeometryList = new List<Geometry>();
        private CDtAnnotationStatusViewModel m_statusViewModel;
        /// <summary>
        /// When true the end point may lie outside the adorned element; when false it is clamped to
        /// the element's bounds.
        /// </summary>
        private bool m_canSelectOuterPageImage;

        #endregion

        #region Constructor

        public CDtSelectRectTracker(UIElement adornedElement)
            : base(adornedElement)
        {
            m_renderPen = FindResource("SelectRectPen") as Pen;

            // Starts idle, with both corners at the origin.
            DraggedProperty = null;
            StartPointProperty = new Point();
            EndPointProperty = new Point();
        }

        #endregion

        #region Event

        internal event EventHandler TrackingChanged;
        internal event EventHandler TrackingFinished;

        #endregion

        #region Property

        internal bool? DraggedProperty
        {
            get { return (bool?)GetValue(_draggedProperty); }
            set { SetValue(_draggedProperty, value); }
        }

        internal Point StartPointProperty
        {
            get { return (Point)GetValue(_startPointProperty); }
            set { SetValue(_startPointProperty, value); }
        }

        internal Point EndPointProperty
        {
            get { return (Point)GetValue(_endPointProperty); }
            set { SetValue(_endPointProperty, value); }
        }

        public bool IsMainWindowActive
        {
            get { return (bool)GetValue(IsMainWindowActiveProperty); }
            set { SetValue(IsMainWindowActiveProperty, value); }
        }

        public CDtTextSelectionPropertySettings SelectedTextSettings { get; set; }

        internal bool IsDragging { get; set; }

        #endregion

        #region Method

        /// <summary>
        /// Asks the containing adorner layer to re-render the adorners of the adorned element,
        /// which runs OnRender; does nothing while the adorner is not in a layer.
        /// </summary>
        public void UpdateAdornerLayer()
        {
            AdornerLayer layer = Parent as AdornerLayer;

            if (layer != null)
            {
                layer.Update(this.AdornedElement);
            }
        }

        /// <summary>
        /// Must run before the mouse-driven methods, all of which read the mouse position through
        /// this view model.
        /// </summary>
        internal void InitSelectRectTracker(CDtAnnotationStatusViewModel i_statusViewModel)
        {
            m_statusViewModel = i_statusViewModel;
        }

        internal void FinishSelectRectDotLine()
        {
            // Ends the selection and also clears any selected text.
            finishSelectRectDotLine(true);
        }

        internal void CancelSelectRectDotLine()
        {
            // Mouse capture is taken only when the state becomes true, so it is released only in
            // that state. Cancelling never raises TrackingFinished.
            if (DraggedProperty != null)
            {
                if (DraggedProperty == true)
                {
                    Mouse.Capture(null);
                }
                DraggedProperty = null;
                StartPointProperty = new Point();
                EndPointProperty = new Point();
            }

            m_canBringIntoViewDuringSelectRect = false;
            m_canSelectOuterPageImage = false;

            this.UpdateAdornerLayer();
        }

        internal void SurpressSelectRectDotLine(bool i_isSurpress)
        {
            // Suppressing also abandons any selection in progress; turning suppression off leaves
            // the state as it is.
            if (i_isSurpress == true)
            {
                _isSurpressSelectRectDotLine = true;
                DraggedProperty = null;
                StartPointProperty = new Point();
                EndPointProperty = new Point();

                this.UpdateAdornerLayer();
            }
            else
            {
                _isSurpressSelectRectDotLine = false;
            }
        }

        internal void SetTextSelectMode(bool i_isTextSelectMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name
                    , "Argument = {0}",
                    i_isTextSelectMode);

                m_isTextSelectMode = i_isTextSelectMode;

                // Switching on only loads the drawing resources; switching off drops the selected
                // text and repaints so the highlights vanish.
                if (i_isTextSelectMode == true)
                {
                    if (m_selectedTextPen == null)
                    {
                        m_selectedTextPen = this.FindResource("SelectedTextPen") as Pen;
                    }
                    if (m_selectedTextBrush == null)
                    {
                        m_selectedTextBrush = this.FindResource("SelectedTextBrush") as Brush;
                    }
                }
                else
                {
                    this.SelectedTextSettings = null;
                    this.UpdateAdornerLayer();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, string.Empty);
            }
        }

        internal void SelectedTextBringIntoView()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Rebuilds the geometry cache from scratch while measuring the combined bounds, so
                // this also refreshes what IsHitSelectedTextGeometry tests against.
                m_drawGeometryList.Clear();

                Rect viewRect = Rect.Empty;

                if (this.SelectedTextSettings != null)
                {
                    // Bounds start inverted, with top-left at the largest double and bottom-right
                    // at the origin, so the first geometry's bounds replace them through the min
                    // and max checks below.
                    Point topLeftPoint = new Point(Double.MaxValue, Double.MaxValue);
                    Point bottomRightPoint = new Point(0, 0);

                    IList<CDtQuad> targetList = new List<CDtQuad>();
                    for (int i = 0; i < SelectedTextSettings.TextQuad.Count; i++)
                    {
                        targetList.Add(SelectedTextSettings.TextQuad[i]);
                        int count = i + 1;
                        // Closes a chunk at every fortieth quad or at the last quad; with 45
                        // quads, chunks close at counts 40 and 45.
                        if (count % LIMIT_GEOMETRY_COMBINE_COUNT == 0 || SelectedTextSettings.TextQuad.Count <= count)
                        {
                            Geometry resultGeometry = CDtAnnotationDrawer.ConvertQuadsToGeometry(targetList);
                            // Each chunk's bounds widen the running box; a chunk whose geometry
                            // comes back null is neither cached nor measured.
                            if (resultGeometry != null)
                            {
                                if (topLeftPoint.X > resultGeometry.Bounds.TopLeft.X)
                                {
                                    topLeftPoint.X = resultGeometry.Bounds.TopLeft.X;
                                }
                                if (topLeftPoint.Y > resultGeometry.Bounds.TopLeft.Y)
                                {
                                    topLeftPoint.Y = resultGeometry.Bounds.TopLeft.Y;
                                }
                                if (bottomRightPoint.X < resultGeometry.Bounds.BottomRight.X)
                                {
                                    bottomRightPoint.X = resultGeometry.Bounds.BottomRight.X;
                                }
                                if (bottomRightPoint.Y < resultGeometry.Bounds.BottomRight.Y)
                                {
                                    bottomRightPoint.Y = resultGeometry.Bounds.BottomRight.Y;
                                }
                                this.m_drawGeometryList.Add(resultGeometry);
                            }
                            targetList.Clear();
                        }
                    }
                    // A Rect built from two points spans both of them, whatever their order.
                    viewRect = new Rect(topLeftPoint, bottomRightPoint);
                }

                if (viewRect != Rect.Empty)
                {
                    // Both corners are clamped to the adorned element and pushed out by 5 units;
                    // clamped corners (100,200) and (300,220) give a bring-into-view rectangle
                    // from (95,195) to (305,225).
                    Point topLeftPoint = storeAdornedElement(viewRect.TopLeft);
                    topLeftPoint.Offset(-5, -5);
                    Point bottomRightPoint = storeAdornedElement(viewRect.BottomRight);
                    bottomRightPoint.Offset(+5, +5);
                    Rect bringIntoViewRect = new Rect(topLeftPoint, bottomRightPoint);
                    (this.AdornedElement as FrameworkElement).BringIntoView(bringIntoViewRect);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        internal bool IsHitSelectedTextGeometry()
        {
            bool returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                if (this.SelectedTextSettings != null)
                {
                    // Stops at the first cached geometry whose fill contains the current mouse
                    // position; with an empty cache the result stays false even when text is
                    // selected.
                    foreach (Geometry geometry in m_drawGeometryList)
                    {
                        if (geometry != null)
                        {
                            Point fullScaleMousePoint = m_statusViewModel.Common.GetFullScaleMousePositionToPage();
                            returnValue = geometry.FillContains(fullScaleMousePoint);
                            if (returnValue == true)
                            { break; }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", 
                    returnValue);
            }

            return returnValue;
        }

        internal void StartSelectRect(bool i_canBringIntoView, bool i_canSelectOuterImage)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument = {0}",i_canBringIntoView);

                // Arms the selection (state false) without capturing the mouse; the drag only
                // begins on the first move with the left button held.
                if (_isSurpressSelectRectDotLine == false)
                {
                    m_canBringIntoViewDuringSelectRect = i_canBringIntoView;
                    m_canSelectOuterPageImage = i_canSelectOuterImage;

                    DraggedProperty = false;
                    StartPointProperty = m_statusViewModel.Common.GetFullScaleMousePositionToPage();

                    if (m_isTextSelectMode == true)
                    {
                        // A new selection in text mode discards the previous text, and the repaint
                        // below erases its highlights.
                        SelectedTextSettings = null;
                    }

                    this.UpdateAdornerLayer();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        internal void CompleteSelectRect()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                if (_isSurpressSelectRectDotLine == false)
                {
                    if (DraggedProperty == true)
                    {
                        // The final end point is read again rather than reusing the value from the
                        // last move.
                        EndPointProperty = m_statusViewModel.Common.GetFullScaleMousePositionToPage();
                        if (m_canSelectOuterPageImage == false)
                        {
                            EndPointProperty = storeAdornedElement(EndPointProperty);
                        }

                        Mouse.Capture(null);

                        // Handlers run before the points are reset, so they can read both corners.
                        // A release at the start point, such as start (10,10) and end (10,10),
                        // raises nothing, while end (10,11) would raise the event.
                        if (StartPointProperty.X != EndPointProperty.X || StartPointProperty.Y != EndPointProperty.Y)
                            if (TrackingFinished != null) { this.TrackingFinished(this, EventArgs.Empty); } // call event
                        
                        DraggedProperty = null;
                        StartPointProperty = new Point();
                        EndPointProperty = new Point();

                        // While text quads exist, OnRender draws them instead of the rectangle, so
                        // only a rectangle-only display needs a repaint to erase it.
                        if (SelectedTextSettings == null || SelectedTextSettings.TextQuad.Count == 0)
                        {
                            this.UpdateAdornerLayer();
                        }
                    }
                    else if (DraggedProperty == false)
                    {
                        // Armed but never dragged: return to idle without raising
                        // TrackingFinished.
                        DraggedProperty = null;
                        StartPointProperty = new Point();
                    }
                }
            }
            finally
            {
                // These flags are cleared even when suppressed or idle, so the next selection
                // starts from the defaults.
                m_canBringIntoViewDuringSelectRect = false;
                m_canSelectOuterPageImage = false;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        internal void InitPreview()
        {
            // Releases capture unconditionally and resets everything, including the selected text,
            // before repainting a blank adorner.
            Mouse.Capture(null);
            this.DraggedProperty = null;
            this.StartPointProperty = new Point();
            this.EndPointProperty = new Point();
            this.SelectedTextSettings = null;
            //update to clear 
            this.UpdateAdornerLayer();
        }

        internal void ClearCache()
        {
            // Forces the next render to rebuild the highlight geometries from
            // SelectedTextSettings.
            m_drawGeometryList.Clear();
        }

        internal bool AdornedElement_MouseMove(bool i_isPressedLeftButon)
        {
            // Returns true when the move is consumed by the selection, either by advancing a drag
            // or by starting one.
            bool returnValue = false;

            if (_isSurpressSelectRectDotLine == false)
            {
                // Read before the state check, so the view model must be set even while idle.
                Point fullScalePoint = m_statusViewModel.Common.GetFullScaleMousePositionToPage();
                if (DraggedProperty == true)
                {
                    // During a drag the end point is stored unclamped; OnRender and
                    // bringIntoViewEndPoint clamp their own copies.
                    EndPointProperty = fullScalePoint;

                    bool canBringIntoView = m_canBringIntoViewDuringSelectRect;
                    if (m_isTextSelectMode == true)
                    {
                        // Text is looked up from the two corners on every move. Any result forces
                        // scrolling to the end point, and the geometry cache is cleared so the
                        // next render rebuilds it.
                        SelectedTextSettings = m_statusViewModel.GetManuscriptTextInfo(this.StartPointProperty, this.EndPointProperty);
                        if (SelectedTextSettings != null)
                        {
                            canBringIntoView = true;
                        }

                        m_drawGeometryList.Clear();
                    }

                    if (canBringIntoView == true)
                    {
                        bringIntoViewEndPoint();
                    }

                    returnValue = true;

                    UpdateAdornerLayer();
                }
                else if (DraggedProperty == false)
                {
                    // An armed selection becomes a drag only with the left button pressed; moves
                    // without it leave it armed.
                    if (i_isPressedLeftButon == true)
                    {
                        DraggedProperty = true;
                        if (m_canSelectOuterPageImage == false)
                        {
                            EndPointProperty = storeAdornedElement(fullScalePoint);
                        }
                        else
                        {
                            EndPointProperty = fullScalePoint;
                        }
                        returnValue = true;

                        //for cursor render
                        Mouse.Capture(this.AdornedElement);
                        UpdateAdornerLayer();
                    }
                }
            }

            return returnValue;
        }

        private static void trackingChangeEventHandler(DependencyObject i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            // Property-changed callback shared by all instances; it ignores objects of any other
            // type.
            CDtSelectRectTracker tracker = i_sender as CDtSelectRectTracker;
            if (tracker != null)
            {
                if (tracker.TrackingChanged != null)
                {
                    tracker.TrackingChanged(tracker, EventArgs.Empty); // call event
                }
            }
        }

        private static void isMainWindowActivePropertyChangedCallbackHandler(DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            // Only the change to false matters; HasValue covers both the armed and the dragging
            // states.
            if ((bool)i_args.NewValue == false)
            {
                CDtSelectRectTracker tracker = i_object as CDtSelectRectTracker;
                if (tracker != null)
                {
                    if (tracker.DraggedProperty.HasValue == true)
                    {
                        tracker.finishSelectRectDotLine(false);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike CompleteSelectRect, the end point comes from Mouse.GetPosition relative to the
        /// adorned element and is always clamped, and TrackingFinished is raised even if the mouse
        /// never moved.
        /// </summary>
        private void finishSelectRectDotLine(bool i_clearSelectedText)
        {
            bool isNeedAdornerUpdate = false;
            if (DraggedProperty == true)
            {
                EndPointProperty = Mouse.GetPosition(this.AdornedElement);
                EndPointProperty = storeAdornedElement(EndPointProperty);

                Mouse.Capture(null);

                if (TrackingFinished != null) { this.TrackingFinished(this, EventArgs.Empty); } // call event

                DraggedProperty = null;
                StartPointProperty = new Point();
                EndPointProperty = new Point();

                isNeedAdornerUpdate = true;
            }
            else if (DraggedProperty == false)
            {
                DraggedProperty = null;
                StartPointProperty = new Point();
            }

            // The selection is dropped only for the public finish call; deactivation of the main
            // window keeps it.
            if (i_clearSelectedText == true && this.SelectedTextSettings != null)
            {
                this.SelectedTextSettings = null;
                isNeedAdornerUpdate = true;
            }

            // Repaints at most once, however many parts changed.
            if (isNeedAdornerUpdate == true)
            {
                this.UpdateAdornerLayer();
            }
        }

        /// <summary>
        /// Clamps a point into the box from (0,0) to (ActualWidth, ActualHeight); with a 600 by 800
        /// element, (-10,900) becomes (0,800) and (300,400) comes back unchanged.
        /// </summary>
        private Point storeAdornedElement(Point point)
        {
            FrameworkElement tarEle = this.AdornedElement as FrameworkElement;

            Point targetPoint = new Point(point.X, point.Y);
            if (targetPoint.X < 0)
            {
                targetPoint.X = 0;
            }
            else if (tarEle.ActualWidth < targetPoint.X)
            {
                targetPoint.X = tarEle.ActualWidth;
            }
            if (targetPoint.Y < 0)
            {
                targetPoint.Y = 0;
            }
            if (tarEle.ActualHeight < targetPoint.Y)
            {
                targetPoint.Y = tarEle.ActualHeight;
            }

            return targetPoint;
        }

        private void bringIntoViewEndPoint()
        {
            // Scrolls a 10 by 10 square centred on the clamped end point into view; end (700,50)
            // on a 600-wide element gives the square starting at (595,45).
            Point storedPoint = storeAdornedElement(EndPointProperty);
            Rect rect = new Rect(storedPoint.X - 5, storedPoint.Y - 5, 10, 10);
            (this.AdornedElement as FrameworkElement).BringIntoView(rect);
        }

        private void drawSelectedTextQuad(DrawingContext i_drawingContext)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, 
                    "Argument = {0}", 
                    i_drawingContext);

                // Draws the cached geometries when there are any; otherwise it builds them in
                // forty-quad chunks, drawing and caching each, so the first render after a change
                // fills the cache.
                if (this.SelectedTextSettings != null)
                {

                    if (0 < m_drawGeometryList.Count)
                    {
                        foreach (Geometry geometry in m_drawGeometryList)
                        {
                            if (geometry != null)
                            {
                                i_drawingContext.DrawGeometry(m_selectedTextBrush, m_selectedTextPen, geometry);
                            }
                        }
                    }
                    else  //update
                    {
                        IList<CDtQuad> targetList = new List<CDtQuad>();
                        for (int i = 0; i < SelectedTextSettings.TextQuad.Count; i++)
                        {
                            targetList.Add(SelectedTextSettings.TextQuad[i]); //add list
                            int count = i + 1;
                            if (count % LIMIT_GEOMETRY_COMBINE_COUNT == 0 || SelectedTextSettings.TextQuad.Count <= count) //partition of list.
                            {
                                Geometry resultGeometry = CDtAnnotationDrawer.ConvertQuadsToGeometry(targetList);
                                if (resultGeometry != null)
                                {
                                    i_drawingContext.DrawGeometry(m_selectedTextBrush, m_selectedTextPen, resultGeometry);
                                    this.m_drawGeometryList.Add(resultGeometry);
                                }
                                targetList.Clear();
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Override

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (drawingContext != null)
            {
                // Text highlights take priority: when quads exist, the rectangle is not drawn.
                if (this.SelectedTextSettings != null && 0 < this.SelectedTextSettings.TextQuad.Count)
                {
                    drawSelectedTextQuad(drawingContext);
                    return;
                }
                else if (DraggedProperty == true)
                {
                    Point adjustEndPoint = EndPointProperty;
                    if (m_canSelectOuterPageImage == false)
                    {
                        adjustEndPoint = storeAdornedElement(EndPointProperty);
                    }
                    Rect rectangle = new Rect(StartPointProperty, adjustEndPoint);
                    // Transparent fill, so only the pen outline shows.
                    drawingContext.DrawRectangle(Brushes.Transparent, m_renderPen, rectangle);
                }
                // Reached only when no quad was drawn, so a selection with zero quads is discarded
                // here.
                this.SelectedTextSettings = null;
            }
        }

        #endregion


        /// <summary>
        /// Exposes the adorner's element through IDtTextSelectionTracker.
        /// </summary>
        UIElement IDtTextSelectionTracker.AdornedElement
        {
            get { return this.AdornedElement; }
        }
    }
}
