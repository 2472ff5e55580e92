namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    using Selnevel.elroVo.CommonUI.Controls;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// The class is the base class of the shape with an annotation .
    /// </summary>
    internal abstract class CDtAbstractShapeThumb : CDtAbstractThumb
    {
        /// <summary>
        /// Distance to bring into view while moving during an annotation.
        /// </summary>
        private const double BRING_INTO_VIEW_SIZE_DURING_MOVE = 16.0;

        /// <summary>
        /// Thickness thick about to move with the mouse.
        /// </summary>
        protected const double DRAGGABLE_HANDLE_MARGIN = 3.0;

        /// <summary>
        /// A DependencyProperty for RectX
        /// </summary>
        internal static readonly DependencyProperty RectXProperty = DependencyProperty.Register(
            "RectX",
            typeof(double),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// A DependencyProperty for RectY
        /// </summary>
        internal static readonly DependencyProperty RectYProperty = DependencyProperty.Register(
            "RectY",
            typeof(double),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// A DependencyProperty for RectWidth
        /// </summary>
        internal static readonly DependencyProperty RectWidthProperty = DependencyProperty.Register(
            "RectWidth",
            typeof(double),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(
                double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// A DependencyProperty for RectHeight
        /// </summary>
        internal static readonly DependencyProperty RectHeightProperty = DependencyProperty.Register(
            "RectHeight",
            typeof(double),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(
                double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// A DependencyProperty for HorizontalDrawingOffset
        /// </summary>
        internal static readonly DependencyProperty HorizontalDrawingOffsetProperty = DependencyProperty.Register(
            "HorizontalDrawingOffset",
            typeof(double),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// A DependencyProperty for VerticalDrawingOffset
        /// </summary>
        internal static readonly DependencyProperty VerticalDrawingOffsetProperty = DependencyProperty.Register(
            "VerticalDrawingOffset",
            typeof(double),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// A DependencyProperty for IsRenderEnabled
        /// </summary>
        internal static readonly DependencyProperty IsRenderEnabledProperty = DependencyProperty.Register(
            "IsRenderEnabled",
            typeof(bool),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// A DependencyProperty for Fill
        /// </summary>
        internal static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            "Fill",
            typeof(Brush),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// A DependencyProperty for Stroke
        /// </summary>
        internal static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke",
            typeof(Pen),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// A DependencyProperty for MovingStroke
        /// </summary>
        internal static readonly DependencyProperty MovingStrokeProperty = DependencyProperty.Register(
            "MovingStroke",
            typeof(Pen),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// A DependencyProperty for AcquireGeometryCommand
        /// </summary>
        internal static readonly DependencyProperty AcquireGeometryCommandProperty = DependencyProperty.Register(
            "AcquireGeometryCommand",
            typeof(Common.CDtActionCommand),
            typeof(CDtAbstractShapeThumb),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));

        /// <summary>
        /// Initializes static members of the CDtAbstractShapeThumb class.
        /// </summary>
        static CDtAbstractShapeThumb()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(isMovingPropertyChangedCallback);
                // IsMovingProperty is declared in the base class. Overriding its metadata here
                // sends every change to the virtual IsMovingPropertyChangedCallback, so subclasses
                // react by overriding that method rather than by registering metadata of their
                // own.
                IsMovingProperty.OverrideMetadata(typeof(CDtAbstractShapeThumb), metadata);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtAbstractShapeThumb class.
        /// </summary>
        protected CDtAbstractShapeThumb()
        {
            // The geometry command is created on Loaded, not in the constructor; see
            // loadedEventHandler.
            this.Loaded += loadedEventHandler;
         }

        /// <summary>
        /// Place other than type of object, there must be a property to show access to original geometry.
        /// </summary>
        internal double RectX
        {
            // A change of position triggers a new arrange pass without a new measure pass.
            get { return (double)this.GetValue(RectXProperty); }
            set { this.SetValue(RectXProperty, value); }
        }

        /// <summary>
        /// Place other than type of object, there must be a property to show access to original geometry.
        /// </summary>
        internal double RectY
        {
            get { return (double)this.GetValue(RectYProperty); }
            set { this.SetValue(RectYProperty, value); }
        }

        /// <summary>
        /// Place other than type of object, there must be a property to show access to original geometry.
        /// </summary>
        internal double RectWidth
        {
            // NaN is the default and means no size has been set. A change of width or height
            // triggers both a new measure and a new arrange pass, while RectX and RectY trigger
            // only a new arrange pass.
            get { return (double)this.GetValue(RectWidthProperty); }
            set { this.SetValue(RectWidthProperty, value); }
        }

        /// <summary>
        /// Place other than type of object, there must be a property to show access to original geometry.
        /// </summary>
        internal double RectHeight
        {
            get { return (double)this.GetValue(RectHeightProperty); }
            set { this.SetValue(RectHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the horizontal direction of the drawing object.
        /// </summary>
        internal double HorizontalDrawingOffset
        {
            // The drawing offsets only trigger a re-render; layout is not recomputed when they
            // change.
            get { return (double)this.GetValue(HorizontalDrawingOffsetProperty); }
            set { this.SetValue(HorizontalDrawingOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the vertical direction of the drawing object.
        /// </summary>
        internal double VerticalDrawingOffset
        {
            get { return (double)this.GetValue(VerticalDrawingOffsetProperty); }
            set { this.SetValue(VerticalDrawingOffsetProperty, value); }
        }

        /// <summary>
        /// The value that determines whether or not to diaplayed in this thumb.
        /// </summary>
        internal bool IsRenderEnabled
        {
            // Turning rendering off or on only triggers a re-render; the thumb keeps its layout
            // space.
            get { return (bool)this.GetValue(IsRenderEnabledProperty); }
            set { this.SetValue(IsRenderEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets The fill that is used when rendering the shape.
        /// </summary>
        internal Brush Fill
        {
            get { return (Brush)this.GetValue(FillProperty); }
            set { this.SetValue(FillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Pen that is used when rendering the outline of the shape.
        /// </summary>
        internal Pen Stroke
        {
            get { return (Pen)this.GetValue(StrokeProperty); }
            set { this.SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Pen that is used when rendering the outline movement of the shape.
        /// </summary>
        internal Pen MovingStroke
        {
            get { return (Pen)this.GetValue(MovingStrokeProperty); }
            set { this.SetValue(MovingStrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets AcquireGeometryCommand at one shot in the command.
        /// </summary>
        internal Common.CDtActionCommand AcquireGeometryCommand
        {
            // Changes inside the command object do not trigger a re-render; only replacing the
            // command itself counts as a property change.
            get { return (Common.CDtActionCommand)this.GetValue(AcquireGeometryCommandProperty); }
            set { this.SetValue(AcquireGeometryCommandProperty, value); }
        }

        /// <summary>
        /// Convert the current object to a string representation.
        /// </summary>
        /// <returns>String that expresses the current object.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} RectX: {1} RectY: {2} RectWidth: {3} RectHeight: {4} HorizontalDrawingOffset: {5} VerticalDrawingOffset: {6} IsRenderEnabled: {7} Fill: {8} Stroke: {9} MovingStroke: {10} AcquireGeometryCommand: {11}", base.ToString(), this.RectX, this.RectY, this.RectWidth, this.RectHeight, this.HorizontalDrawingOffset, this.VerticalDrawingOffset, this.IsRenderEnabled, this.Fill, this.Stroke, this.MovingStroke, this.AcquireGeometryCommand);
        }

        /// <summary>
        /// The necessary information is specified, and assign the binding of  CommandBinding.
        /// </summary>
        /// <param name="i_resizePreparing">Event when resizing got ready.Can be null.</param>
        /// <param name="i_resizeStarted">When it finishes moving, event occurs.Can be null.</param>
        /// <param name="i_resizing">Events that occur while being resized.Can be null.</param>
        /// <param name="i_resizeCompleted">Event that occurs when change is confirmed.Can be null.</param>
        /// <param name="i_resizeCancel">Event that occurs when confirmation cancel.Can be null.</param>
        internal abstract void InitializeResizeCommandBinding(CommandBinding i_resizePreparing, CommandBinding i_resizeStarted, CommandBinding i_resizing, CommandBinding i_resizeCompleted, CommandBinding i_resizeCancel);

        /// <summary>
        /// When annotation moving, Property changed callback
        /// </summary>
        /// <param name="i_object">Dependency property owner</param>
        /// <param name="io_eventArgs">Dependency property event arguments</param>
        protected virtual void IsMovingPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
        }

        /// <summary>
        /// This is raised when thumb loses keyboard focus but before the change occurs.
        /// </summary>
        /// <param name="e">Provides data for the LostKeyboardFocus attached event.</param>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewLostKeyboardFocus(e);

            // If drawing end command execute  at just right place while moving by cursor key,
            // The thumb lost focus. So forcibly execute MoveCompleted process from here.
            if (this.IsMoving && !this.IsMouseCaptured)
            {
                // IsMoving without mouse capture means the move is driven by the cursor keys. The
                // preview event runs before focus actually leaves, so the completion command still
                // executes with this thumb as its target. A mouse move holds capture, so it is
                // left to complete on its own.
                if (this.CursorKeyMoveCompletedCommand != null)
                {
                    this.CursorKeyMoveCompletedCommand.Execute(null, this);
                }
            }
        }

        /// <summary>
        /// Handler of the PreviewMouseRightButtonDown event.
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // The base preview handler runs first. Focus is then taken, so key input and the
            // focus-loss handling above also apply to a move started with the right button.
            base.OnPreviewMouseRightButtonDown(e);

            // Set focus to immitate the process of MoveStarted when drawing start with right click.
            this.Focus();
        }

        /// <summary>
        /// Event of the DragDelta handler.
        /// </summary>
        /// <param name="i_sender">The object that is the source of the DragDelta event.</param>
        /// <param name="io_eventArgs">DragDeltaEventArgs.</param>
        protected override void DragDeltaEventHander(object i_sender, DragDeltaEventArgs io_eventArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    io_eventArgs);
                // Scrolling is done only after the base handler has processed this delta.
                base.DragDeltaEventHander(i_sender, io_eventArgs);

                // Without a MovingCommand, no auto-scroll takes place.
                if (this.MovingCommand != null)
                {
                    // Correspond most top Canvas with "SelectAreaCanvas" key.
                    Canvas canvas =
                        CDtCommonUIControlsUtility.FindDependencyObjectFromParent<Canvas>(this, "SelectAreaCanvas");
                    // Scrolling only happens when an ancestor Canvas with the key SelectAreaCanvas
                    // exists and the thumb is moving. Otherwise the delta is handled without any
                    // scrolling.
                    if (canvas != null && this.IsMoving)
                    {
                        // Bring the area around the mouse position into view.
                        Rect currentArea = new Rect(Mouse.GetPosition(canvas), new Size(1.0, 1.0));
                        // The 1x1 rectangle at the pointer grows by 16 on every side. For example,
                        // a pointer at (100, 50) gives a 33x33 area starting at (84, 34), so a
                        // margin around the pointer scrolls into view, not just the pixel under
                        // it.
                        currentArea.Inflate(BRING_INTO_VIEW_SIZE_DURING_MOVE, BRING_INTO_VIEW_SIZE_DURING_MOVE);
                        canvas.BringIntoView(currentArea);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0}",
                    io_eventArgs);
            }
        }

        /// <summary>
        /// Implementation for callback for the Property changed event of Ismoving.
        /// </summary>
        /// <param name="i_object">The DependencyObject on which the property has changed value.</param>
        /// <param name="io_eventArgs">Event data for the event.</param>
        private static void isMovingPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            CDtAbstractShapeThumb thumb = i_object as CDtAbstractShapeThumb;
            // Changes on owners of any other type are ignored.
            if (thumb != null)
            {
                thumb.IsMovingPropertyChangedCallback(i_object, io_eventArgs);
            }
        }

        /// <summary>
        /// Loaded handler.
        /// </summary>
        /// <param name="i_sender">The object that is the source of the Loaded event.</param>
        /// <param name="i_ars">RoutedEventArgs.</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_ars)
        {
            // Initialization of ActiongCommand
            if (this.AcquireGeometryCommand == null)
            {
                // Loaded can fire more than once, for example after the thumb is removed from the
                // tree and added again. The null check keeps the command created the first time,
                // and also keeps any command assigned before loading.
                this.AcquireGeometryCommand = new Common.CDtActionCommand(this.AcquireGeometry, null);
            }
        }

        /// <summary>
        /// Gets the geometry of thumb without because of parameter.
        /// </summary>
        /// <param name="i_parameter">parameter Object</param>
        /// <returns>Geometry of Thumb</returns>
        protected abstract Geometry AcquireGeometry(object i_parameter);
    }
}
