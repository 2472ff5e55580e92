/*
 * Shows two draggable thumbs for a line annotation, one on its start point and one on its end
 * point, and turns mouse drags and key presses on them into routed commands. Setting StartPoint or
 * EndPoint to a real point creates that thumb, with settings chosen from EditLimitState, and hooks
 * its drag events. Setting the point back to NaN removes the thumb and unhooks them, and
 * ArrangeOverride centres each existing thumb on its point. A drag runs ResizeStartedCommand, then
 * ResizingCommand on every delta, then either ResizeCompletedCommand or ResizeCancelCommand.
 * ResizingHandle and the cancel flag are the state shared by the drag handlers and the key
 * handlers on the adorned element: Escape and Shift only act while ResizingHandle is not None,
 * which holds from the first DragDelta until the drag completes.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.Handle;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// Class of Adorner handle line 
    /// </summary>
    internal class CDtLineAdorner : CDtAbstractHandleAdorner
    {
        #region Constants

        /// <summary>Thumb's Cursors</summary>
        private static readonly Cursor POINT_MOVE_CURSOR = CDtBitmapUriSources.POINT_MOVE_CURSOR;

        /// <summary>
        /// Settings for the start thumb when editing is unrestricted. All four settings share the
        /// same numeric value and cursor and differ only in the style key name, so in that state
        /// only the style tells the two ends apart.
        /// </summary>
        private static readonly CDtHandleSettings START_POINT_SETTINGS = new CDtHandleSettings(10d, POINT_MOVE_CURSOR, "Track_ThumbStyle");

        private static readonly CDtHandleSettings END_POINT_SETTINGS = new CDtHandleSettings(10d, POINT_MOVE_CURSOR, "TrackEndPoint_ThumbStyle");

        /// <summary>
        /// Shared by both thumbs when the state is CannotResize, so the two ends then look alike.
        /// </summary>
        private static readonly CDtHandleSettings CANNOT_RESIZE_SETTINGS = new CDtHandleSettings(10d, POINT_MOVE_CURSOR, "TrackNoSize_ThumbStyle");

        /// <summary>
        /// Shared by both thumbs in every state other than None and CannotResize in ChangeThumbs,
        /// and in CannotEdit when a thumb is first built.
        /// </summary>
        private static readonly CDtHandleSettings CANNOT_ALL_EDIT_SETTINGS = new CDtHandleSettings(10d, POINT_MOVE_CURSOR, "TrackNoEdit_ThumbStyle");

        #endregion


        #region StartPoint DependencyProperty

        /// <summary>
        /// The default of (NaN, NaN) means there is no start point and no thumb. A default value
        /// does not run the callback, so the thumb is first created when a point with real
        /// coordinates is set. AffectsArrange makes every later move rerun ArrangeOverride, which
        /// places the thumb again.
        /// </summary>
        internal static readonly DependencyProperty StartPointProperty = DependencyProperty.Register("StartPoint"
            , typeof(Point), typeof(CDtLineAdorner)
            , new FrameworkPropertyMetadata(new Point(Double.NaN, Double.NaN)
                , FrameworkPropertyMetadataOptions.AffectsArrange
                , startPointPropertyChangedCallback));

        #endregion


        #region EndPoint DependencyProperty

        /// <summary>
        /// Same scheme as StartPointProperty, for the end thumb: NaN in either coordinate removes
        /// the thumb, and a real point creates it once and then only moves it.
        /// </summary>
        internal static readonly DependencyProperty EndPointProperty = DependencyProperty.Register("EndPoint"
           , typeof(Point), typeof(CDtLineAdorner)
           , new FrameworkPropertyMetadata(new Point(Double.NaN, Double.NaN)
               , FrameworkPropertyMetadataOptions.AffectsArrange
               , endPointPropertyChangedCallback));

        #endregion


        #region Private fields

        /// <summary>
        /// Null whenever StartPoint holds NaN. Created and cleared only by
        /// startPointPropertyChangedCallback, so every other user checks it for null first.
        /// </summary>
        CDtHandleThumb m_startPointThumb = null;

        CDtHandleThumb m_endPointThumb = null;

        /// <summary>
        /// Set by Escape just before the drag is cancelled. dragCompletedEventHander reads it to
        /// choose the cancel command over the completed command. It is cleared at drag start and
        /// again after completion, so a stale value cannot reach the next drag.
        /// </summary>
        private bool m_isResizeDraggingCanceled = false;

        #endregion


        #region ResizePreparingCommand Property

        /// <summary>
        /// Checked and run on a left button press over a thumb, before the thumb itself handles the
        /// press. When it can run, the base handling is skipped.
        /// </summary>
        internal RoutedCommand ResizePreparingCommand { get; set; }

        #endregion


        #region ResizeStartedCommand Property

        /// <summary>
        /// Run from DragStarted with the event args as parameter. It may be null, in which case the
        /// start is not reported.
        /// </summary>
        internal RoutedCommand ResizeStartedCommand { get; set; }

        #endregion


        #region ResizingCommand Property

        /// <summary>
        /// Run on every DragDelta with the deltas, and on Shift press or release during a drag with
        /// the mouse position. When null, neither path raises anything.
        /// </summary>
        internal RoutedCommand ResizingCommand { get; set; }

        #endregion


        #region ResizeCompletedCommand Property

        /// <summary>
        /// Run when a drag ends without Escape having cancelled it.
        /// </summary>
        internal RoutedCommand ResizeCompletedCommand { get; set; }

        #endregion


        #region ResizeCancelCommand Property

        /// <summary>
        /// Run instead of ResizeCompletedCommand when the drag ended through Escape.
        /// </summary>
        internal RoutedCommand ResizeCancelCommand { get; set; }

        #endregion


        #region StartPoint Property

        internal Point StartPoint
        {
            get { return (Point)GetValue(StartPointProperty); }
            set { SetValue(StartPointProperty, value); }
        }

        #endregion


        #region EndPoint Property

        internal Point EndPoint
        {
            get { return (Point)GetValue(EndPointProperty); }
            set { SetValue(EndPointProperty, value); }
        }

        #endregion


        #region ResizingHandle Property

        /// <summary>
        /// Which end is being dragged. It is None outside a drag and set from the thumb on each
        /// DragDelta. The key handlers do nothing while it is None, so Escape or Shift before the
        /// first movement of a drag has no effect.
        /// </summary>
        internal DtResizeHandleType ResizingHandle { get; set; }

        #endregion


        #region IsResigingRaiseOnShiftChange Property

        /// <summary>
        /// When false, pressing or releasing Shift during a drag does not rerun ResizingCommand,
        /// and the new modifier state only reaches the command on the next mouse move.
        /// </summary>
        internal bool IsResigingRaiseOnShiftChange { get; set; }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_adornedElement">Control with this Adorner</param>
        internal CDtLineAdorner(UIElement i_adornedElement) : base(i_adornedElement)
        {
            try
            {
                // Each method logs its start and, in a finally block, its end, so the end entry is
                // written even when the body throws.
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_adornedElement);

                // Key events are taken from the adorned element, not from this adorner, in the
                // preview phase, so Escape and Shift are seen before the element's own handlers.
                i_adornedElement.PreviewKeyDown += AdornedElementPreviewKeyDownEventHandler;

                i_adornedElement.PreviewKeyUp += AdornedElementPreviewKeyUpEventHandler;

                // Starts with no drag in progress, so key presses are ignored until a thumb
                // reports a DragDelta.
                this.ResizingHandle = DtResizeHandleType.None;

                // Shift changes re-raise ResizingCommand by default.
                this.IsResigingRaiseOnShiftChange = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion


        #region ToString
#pragma warning disable 3010

        public override string ToString()
        {
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, StartPoint: {1}, EndPoint: {2}, ResizingHandle: {3}, IsResigingRaiseOnShiftChange: {4}",
                base.ToString(), this.StartPoint, this.EndPoint, this.ResizingHandle, this.IsResigingRaiseOnShiftChange);
        }

#pragma warning restore 3010
        #endregion


        #region CaptureMouse

        public override void CaptureMouse(DtResizeHandleType i_handleType)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_handleType);

                // Mouse capture goes to the thumb matching the handle type. Other handle types,
                // and a type whose thumb does not exist yet, are ignored without error.
                switch (i_handleType)
                {
                    case DtResizeHandleType.Start:
                        if (m_startPointThumb != null)
                        {
                            m_startPointThumb.CaptureMouse();
                        }
                        break;
                    case DtResizeHandleType.End:
                        if (m_endPointThumb != null)
                        {
                            m_endPointThumb.CaptureMouse();
                        }
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion


        #region ArrangeOverride

        protected override Size ArrangeOverride(Size finalSize)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", finalSize);

                // The base arrangement runs first. The thumbs are then placed on their own, so
                // their positions come only from StartPoint and EndPoint and not from finalSize.
                base.ArrangeOverride(finalSize);

                if (m_startPointThumb != null)
                {
                    // Centres the thumb on its point. For example, StartPoint (100, 50) with a
                    // thumb 10 wide and 10 high gives the rectangle at (95, 45) with size 10 by
                    // 10.
                    m_startPointThumb.Arrange(new Rect(this.StartPoint.X - m_startPointThumb.Width / 2,
                                                        this.StartPoint.Y - m_startPointThumb.Height / 2,
                                                        m_startPointThumb.Width,
                                                        m_startPointThumb.Height));
                }

                if (m_endPointThumb != null)
                {
                    m_endPointThumb.Arrange(new Rect(this.EndPoint.X - m_endPointThumb.Width / 2,
                                                        this.EndPoint.Y - m_endPointThumb.Height / 2,
                                                        m_endPointThumb.Width,
                                                        m_endPointThumb.Height));
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", finalSize);
            }

            // Returns finalSize unchanged, so the adorner always takes exactly the size it was
            // offered.
            return finalSize;
        }

        #endregion


        #region ChangeThumbs

        protected override void ChangeThumbs(DtAnnotationEditLimitState i_state)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_state);

                CDtHandleSettings startHandleSettings = null;
                CDtHandleSettings endHandleSetting = null;

                // Maps the edit limit to handle settings. Only None gives the two ends different
                // styles; CannotResize, and every other state through the default branch, give
                // both ends one shared setting.
                switch (i_state)
                {
                    case DtAnnotationEditLimitState.None:
                        startHandleSettings = START_POINT_SETTINGS;
                        endHandleSetting = END_POINT_SETTINGS;
                        break;
                    case DtAnnotationEditLimitState.CannotResize:
                        startHandleSettings = CANNOT_RESIZE_SETTINGS;
                        endHandleSetting = CANNOT_RESIZE_SETTINGS;
                        break;
                    default:
                        startHandleSettings = CANNOT_ALL_EDIT_SETTINGS;
                        endHandleSetting = CANNOT_ALL_EDIT_SETTINGS;
                        break;
                }

                // Only existing thumbs are updated here. A thumb created later gets its settings
                // from the point callbacks, which read EditLimitState at that moment.
                if (m_startPointThumb != null)
                {
                    this.ChangeHandleSetting(startHandleSettings, m_startPointThumb);
                }
                if (m_endPointThumb != null)
                {
                    this.ChangeHandleSetting(endHandleSetting, m_endPointThumb);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion


        #region AdornedElementPreviewKeyDownEventHandler

        protected virtual void AdornedElementPreviewKeyDownEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);

                // Active only between the first DragDelta and drag completion, because
                // ResizingHandle is None at all other times.
                if (!this.ResizingHandle.Equals(DtResizeHandleType.None))
                {
                    Key keyd = io_eventArgs.Key;
                    switch (keyd)
                    {
                        // Escape aborts the current drag. The event is marked handled only when a
                        // dragging handle was found, so otherwise Escape still reaches the adorned
                        // element.
                        case Key.Escape:
                            {
                                Thumb draggingHandle = this.GetDraggingHandle();
                                if (draggingHandle != null)
                                {
                                    // The flag must be set before CancelDrag, because CancelDrag
                                    // ends the drag and raises DragCompleted, whose handler reads
                                    // the flag to run ResizeCancelCommand instead of
                                    // ResizeCompletedCommand.
                                    m_isResizeDraggingCanceled = true;
                                    draggingHandle.CancelDrag();
                                    io_eventArgs.Handled = true;
                                }
                            }
                            break;
                        case Key.LeftShift:
                        case Key.RightShift:
                            // Holding Shift sends repeated key-down events. Skipping repeats means
                            // the command runs once per press and not on every auto-repeat.
                            if (this.ResizingCommand != null && (!io_eventArgs.IsRepeat) && this.IsResigingRaiseOnShiftChange)
                            {
                                Thumb draggingHandle = this.GetDraggingHandle();
                                if (draggingHandle != null)
                                {
                                    // No mouse movement comes with a key event, so the current
                                    // mouse position relative to the dragging handle is sent
                                    // together with the new Keyboard.Modifiers. This lets the
                                    // command recompute the resize at once for the changed Shift
                                    // state.
                                    Point mousePosition = Mouse.GetPosition(draggingHandle);
                                    CDtResizingCommandData commandData = new CDtResizingCommandData(
                                        this.ResizingHandle, mousePosition.X, mousePosition.Y, Keyboard.Modifiers);
                                    this.ResizingCommand.Execute(commandData, this);
                                }
                            }
                            break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        #endregion


        #region AdornedElementPreviewKeyUpEventHandler

        protected virtual void AdornedElementPreviewKeyUpEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);

                if (!this.ResizingHandle.Equals(DtResizeHandleType.None))
                {
                    Key keyd = io_eventArgs.Key;
                    switch (keyd)
                    {
                        case Key.LeftShift:
                        case Key.RightShift:
                            // Mirrors the key-down Shift branch so releasing Shift also refreshes
                            // the resize. No repeat check is needed because key-up does not
                            // auto-repeat.
                            if (this.ResizingCommand != null && this.IsResigingRaiseOnShiftChange)
                            {
                                Thumb draggingHandle = this.GetDraggingHandle();
                                if (draggingHandle != null)
                                {
                                    Point mousePosition = Mouse.GetPosition(draggingHandle);
                                    CDtResizingCommandData commandData = new CDtResizingCommandData(
                                        this.ResizingHandle, mousePosition.X, mousePosition.Y, Keyboard.Modifiers);
                                    this.ResizingCommand.Execute(commandData, this);
                                }
                            }
                            break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        #endregion


        #region OnPreviewMouseLeftButtonDown

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_args);

                if (i_args != null)
                {
                    // Finds whether the press landed inside a handle thumb. The original source is
                    // a part of the thumb's template, so its TemplatedParent is the thumb itself;
                    // a press anywhere else leaves handleThumb null.
                    CDtHandleThumb handleThumb = null;
                    FrameworkElement element = i_args.OriginalSource as FrameworkElement;
                    if (element != null)
                    {
                        handleThumb = element.TemplatedParent as CDtHandleThumb;
                    }

                    Boolean isMouseDown = false;
                    if (this.ResizePreparingCommand != null && handleThumb != null)
                    {
                        // CanExecute runs with a null parameter, and Execute then receives the
                        // pressed thumb's handle type, Start or End.
                        isMouseDown = this.ResizePreparingCommand.CanExecute(null, this);
                        if (isMouseDown)
                        {
                            this.ResizePreparingCommand.Execute(handleThumb.HandleType, this);
                        }
                    }

                    // When the preparing command did not run, because it is null, cannot execute
                    // or the press was not on a thumb, the press goes to the base handling. When
                    // it did run, the base handling is skipped, although the event is not marked
                    // handled.
                    if (!isMouseDown)
                    {
                        base.OnPreviewMouseLeftButtonDown(i_args);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion


        #region StartPoint PropertyChangedCallback

        /// <summary>
        /// startPoint DependencyProperty PropertyChangedCallback
        /// </summary>
        /// <param name="i_object">object of DependencyProperty</param>
        /// <param name="io_eventArgs">event infomation</param>
        private static void startPointPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_object, io_eventArgs);

                CDtLineAdorner thisAdorner = i_object as CDtLineAdorner;

                // NaN in either coordinate is the reset value, the same as the property default.
                Point newValue = (Point)io_eventArgs.NewValue;

                // When resetting, remove the Thumb from the child element list and the event handler.
                if (Double.IsNaN(newValue.X) || Double.IsNaN(newValue.Y))
                {
                    if (thisAdorner != null && thisAdorner.m_startPointThumb != null)
                    {
                        // The thumb is removed from the visual children and its drag handlers are
                        // detached before the field is cleared, so a removed thumb can no longer
                        // raise resize commands through this adorner.
                        thisAdorner.m_visualChildren.Remove(thisAdorner.m_startPointThumb);
                        RemoveThumbDragEventHandler(thisAdorner.m_startPointThumb,
                            new DragStartedEventHandler(thisAdorner.dragStartedEventHander),
                            new DragDeltaEventHandler(thisAdorner.dragDeltaEventHander),
                            new DragCompletedEventHandler(thisAdorner.dragCompletedEventHander));
                        thisAdorner.m_startPointThumb = null;
                    }
                }
                else
                {
                    // A thumb is built only when none exists. Moving an already shown point to
                    // another real position keeps the same thumb, and only the arrange pass moves
                    // it.
                    if (thisAdorner != null && thisAdorner.m_startPointThumb == null)
                    {
                        DtResizeHandleType type = DtResizeHandleType.Start;
                        // The thumb style follows the edit limit in force at creation time.
                        // ChangeThumbs keeps it in step afterwards.
                        switch (thisAdorner.EditLimitState)
                        {
                            case DtAnnotationEditLimitState.None:
                                thisAdorner.m_startPointThumb = thisAdorner.BuildAdornerThumb(type, START_POINT_SETTINGS);
                                break;
                            case DtAnnotationEditLimitState.CannotResize:
                                thisAdorner.m_startPointThumb = thisAdorner.BuildAdornerThumb(type, CANNOT_RESIZE_SETTINGS);
                                break;
                            case DtAnnotationEditLimitState.CannotEdit:
                                thisAdorner.m_startPointThumb = thisAdorner.BuildAdornerThumb(type, CANNOT_ALL_EDIT_SETTINGS);
                                break;
                        }
                        // All three drag events of the new thumb are routed to this instance's
                        // handlers, which report to the resize commands.
                        AddThumbDragEventHandler(thisAdorner.m_startPointThumb,
                            new DragStartedEventHandler(thisAdorner.dragStartedEventHander),
                            new DragDeltaEventHandler(thisAdorner.dragDeltaEventHander),
                            new DragCompletedEventHandler(thisAdorner.dragCompletedEventHander));
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        #endregion


        #region EndPoint PropertyChangedCallback

        /// <summary>
        /// endPoint DependencyProperty PropertyChangedCallback
        /// </summary>
        /// <param name="i_object">object of DependencyProperty</param>
        /// <param name="io_eventArgs">event infomation</param>
        private static void endPointPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_object, io_eventArgs);

                CDtLineAdorner thisAdorner = i_object as CDtLineAdorner;

                Point newValue = (Point)io_eventArgs.NewValue;

                // When resetting, remove the Thumb from the child element list and the event handler.
                if (Double.IsNaN(newValue.X) || Double.IsNaN(newValue.Y))
                {
                    if (thisAdorner != null && thisAdorner.m_endPointThumb != null)
                    {
                        thisAdorner.m_visualChildren.Remove(thisAdorner.m_endPointThumb);
                        RemoveThumbDragEventHandler(thisAdorner.m_endPointThumb,
                            new DragStartedEventHandler(thisAdorner.dragStartedEventHander),
                            new DragDeltaEventHandler(thisAdorner.dragDeltaEventHander),
                            new DragCompletedEventHandler(thisAdorner.dragCompletedEventHander));
                        thisAdorner.m_endPointThumb = null;
                    }
                }
                else
                {
                    if (thisAdorner != null && thisAdorner.m_endPointThumb == null)
                    {
                        DtResizeHandleType type = DtResizeHandleType.End;
                        switch (thisAdorner.EditLimitState)
                        {
                            case DtAnnotationEditLimitState.None:
                                thisAdorner.m_endPointThumb = thisAdorner.BuildAdornerThumb(type, END_POINT_SETTINGS);
                                break;
                            case DtAnnotationEditLimitState.CannotResize:
                                thisAdorner.m_endPointThumb = thisAdorner.BuildAdornerThumb(type, CANNOT_RESIZE_SETTINGS);
                                break;
                            case DtAnnotationEditLimitState.CannotEdit:
                                thisAdorner.m_endPointThumb = thisAdorner.BuildAdornerThumb(type, CANNOT_ALL_EDIT_SETTINGS);
                                break;
                        }
                        // Same wiring as for the start thumb. Both thumbs share the same handlers,
                        // which tell the ends apart through the thumb's HandleType.
                        AddThumbDragEventHandler(thisAdorner.m_endPointThumb,
                            new DragStartedEventHandler(thisAdorner.dragStartedEventHander),
                            new DragDeltaEventHandler(thisAdorner.dragDeltaEventHander),
                            new DragCompletedEventHandler(thisAdorner.dragCompletedEventHander));
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }
        
        #endregion


        #region dragStartedEventHander

        private void dragStartedEventHander(object i_sender, DragStartedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);

                // Each new drag starts uncancelled, whatever an earlier drag left behind.
                m_isResizeDraggingCanceled = false;

                if (this.ResizeStartedCommand != null)
                {
                    this.ResizeStartedCommand.Execute(io_eventArgs, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }
        #endregion


        #region dragDeltaEventHander

        /// <summary>
        /// DragDeltaEvent handler for point thumbs
        /// </summary>
        /// <param name="i_sender">dragged thumb</param>
        /// <param name="io_eventArgs">event infomation</param>
        private void dragDeltaEventHander(object i_sender, DragDeltaEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);

                CDtHandleThumb thumb = i_sender as CDtHandleThumb;
                if (thumb != null)
                {
                    // Recorded on every delta. This is what enables the Escape and Shift handling
                    // for the rest of the drag.
                    this.ResizingHandle = thumb.HandleType;

                    if (this.ResizingCommand != null)
                    {
                        CDtResizingCommandData commandData = null;
                        // The drag deltas are passed with the current modifier keys. The key
                        // handlers build the same data type from a mouse position instead.
                        commandData = new CDtResizingCommandData(
                            thumb.HandleType, io_eventArgs.HorizontalChange, io_eventArgs.VerticalChange, Keyboard.Modifiers);
                        this.ResizingCommand.Execute(commandData, this);
                        // After the command has run, the dragged thumb is scrolled into view so
                        // the handle stays visible.
                        thumb.BringIntoView();
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        #endregion


        #region dragCompletedEventHander

        /// <summary>
        /// DragCompletedEvent handler for point thumbs
        /// </summary>
        /// <param name="i_sender">dragged thumb</param>
        /// <param name="io_eventArgs">event infomation</param>
        private void dragCompletedEventHander(object i_sender, DragCompletedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument = {0}, {1}", i_sender, io_eventArgs);

                // The flag set by Escape decides which of the two end commands runs. Each command
                // is skipped when null.
                if (m_isResizeDraggingCanceled)
                {
                    if (this.ResizeCancelCommand != null)
                    {
                        this.ResizeCancelCommand.Execute(io_eventArgs, this);
                    }
                }
                else
                {
                    if (this.ResizeCompletedCommand != null)
                    {
                        this.ResizeCompletedCommand.Execute(io_eventArgs, this);
                    }
                }
            }
            finally
            {
                // The reset is in finally so that, even if a command throws, the next drag does
                // not start with a stale cancel flag, and the key handlers fall idle again.
                m_isResizeDraggingCanceled = false;
                this.ResizingHandle = DtResizeHandleType.None;

                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Result = {0}", io_eventArgs);
            }
        }

        #endregion
    }
}
