namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    using System;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Input;

    /// <summary>
    /// This class is the thumb of polygon annotation.
    /// </summary>
    internal class CDtPolygonAnnotationThumb : CDtShapeAnnotationThumb
    {
        /// <summary>
        /// Name of this class
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtPolygonAnnotationThumb";

        /// <summary>
        /// A DependencyProperty for VertexPointsProperty
        /// </summary>
        internal static readonly DependencyProperty VertexPointsProperty = DependencyProperty.Register(
            "VertexPoints",
            typeof(System.Collections.ObjectModel.ObservableCollection<Common.CDtPointData>),
            typeof(CDtPolygonAnnotationThumb),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsMeasure |
                FrameworkPropertyMetadataOptions.AffectsArrange |
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Adorner of vertex.
        /// </summary>
        protected CDtPointAdorner m_vertexAdorner;

        /// <summary>
        /// Initializes static members of the CDtPolygonAnnotationThumb class.
        /// </summary>
        static CDtPolygonAnnotationThumb()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + TYPE_CLASS_NAME);

                // Every change of AdornerVisibility on this type re-applies the choice between
                // outline handles and vertex handles.
                AdornerVisibilityProperty.OverrideMetadata(
                    typeof(CDtPolygonAnnotationThumb),
                    new FrameworkPropertyMetadata(adornerVisibilityChangedEventHandler));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + TYPE_CLASS_NAME);
            }
        }

        /// <summary>
        /// Prevents a default instance of the CDtPolygonAnnotationThumb class from being created.
        /// </summary>
        private CDtPolygonAnnotationThumb()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtPolygonAnnotationThumb class.
        /// </summary>
        /// <param name="i_isExternalResizable">True to enable resizing the outline.</param>
        /// <param name="i_isVertexResizable">True to enable resizing the vertex.</param>
        public CDtPolygonAnnotationThumb(bool i_isExternalResizable, bool i_isVertexResizable)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + TYPE_CLASS_NAME, "Argument1 = {0} : Argument2 = {1}", i_isExternalResizable, i_isVertexResizable);

                // Both flags are fixed for the lifetime of the thumb. The first enables the
                // outline handles, the second the per-vertex handles.
                this.IsExternalResizable = i_isExternalResizable;
                this.IsVertexResizable = i_isVertexResizable;

                // Pressing or releasing Alt, and losing mouse capture, each re-evaluate which
                // handles are shown.
                this.KeyDown += keyDownEventHandler;
                this.KeyUp += keyUpEventHandler;
                this.IsMouseCaptureWithinChanged += isMouseCaptureWithinChangedEventHandler;

                // Remove binding from Adorner.Visibility property 
                if (System.Windows.Data.BindingOperations.IsDataBound(this.m_adorner, VisibilityProperty))
                {
                    // From here on changeVisibleAdorner sets the outline adorner's visibility
                    // directly, so any binding that could also set it is removed first.
                    System.Windows.Data.BindingOperations.ClearBinding(this.m_adorner, VisibilityProperty);
                }

                // m_vertexAdorner is created only when vertex resizing is enabled, and
                // IsVertexResizable is set only in this constructor. Code in this class that
                // checks the flag can therefore rely on the adorner being present.
                if (i_isVertexResizable)
                {
                    // Make and connect help adorner for vertex resize
                    this.m_vertexAdorner = new CDtPointAdorner(this);

                    // Make binging
                    System.Windows.Data.Binding vertexPointsBinding = new System.Windows.Data.Binding("VertexPoints");
                    // One-way binding: replacing VertexPoints on this thumb updates the handles,
                    // but changes made on the adorner's side are never written back to this
                    // property.
                    vertexPointsBinding.Source = this;
                    vertexPointsBinding.Mode = System.Windows.Data.BindingMode.OneWay;

                    // Connect binding
                    this.m_vertexAdorner.SetBinding(CDtPointAdorner.PointsProperty, vertexPointsBinding);                                                

                    // Make binging
                    System.Windows.Data.Binding editLimitStateBinding = new System.Windows.Data.Binding("EditLimitState");
                    // The vertex handles take their edit limit from the outline adorner. Both
                    // therefore follow the same limit, even while the outline adorner is hidden.
                    editLimitStateBinding.Source = this.m_adorner;
                    editLimitStateBinding.Mode = System.Windows.Data.BindingMode.OneWay;

                    // Connect binding
                    this.m_vertexAdorner.SetBinding(CDtPointAdorner.EditLimitStateProperty, editLimitStateBinding);
                }

                // This must run after the vertex adorner is created, because changeVisibleAdorner
                // uses it whenever vertex resizing is enabled.
                this.changeVisibleAdorner();
                // No focus rectangle is drawn, even though the thumb takes keyboard focus for
                // moving and key handling.
                this.FocusVisualStyle = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + TYPE_CLASS_NAME);
            }
        }

        /// <summary>
        /// Gets or sets a collection of vertex point.
        /// </summary>
        internal System.Collections.ObjectModel.ObservableCollection<Common.CDtPointData> VertexPoints
        {
            get
            {
                return (System.Collections.ObjectModel.ObservableCollection<Common.CDtPointData>)this.GetValue(VertexPointsProperty);
            }

            set
            {
                this.SetValue(VertexPointsProperty, value);
            }
        }

        protected bool IsExternalResizable { get; private set; }

        protected bool IsVertexResizable { get; private set; }

        /// <summary>
        /// Convert the current object to a string representation.
        /// </summary>
        /// <returns>String that expresses the current object.</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} VertexPoints: {1} ", base.ToString(), this.VertexPoints);
        }

        /// <summary>
        /// Execute the initialization of Adorner.
        /// </summary>
        internal override void InitializeAdorner()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                base.InitializeAdorner();

                // Connected to an Adorner layer
                if (this.m_vertexAdorner != null)
                {
                    // The thumb must have an adorner layer among its visual ancestors. The vertex
                    // adorner is added after the base class has set up its own adorner.
                    AdornerLayer.GetAdornerLayer(this).Add(this.m_vertexAdorner);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Setting of the data context for the Adorner.
        /// </summary>
        /// <param name="i_dataContext">Data context.</param>
        internal override void SetAdornerDataContext(object i_dataContext)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dataContext);

                base.SetAdornerDataContext(i_dataContext);
                if (this.m_vertexAdorner != null)
                {
                    // The vertex adorner gets the same data context as the base adorner, so
                    // bindings on both resolve against the same object.
                    this.m_vertexAdorner.DataContext = i_dataContext;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The necessary information is specified, and assign the binding of  CommandBinding.
        /// </summary>
        /// <param name="i_resizePreparing">Event when resizing got ready.Can be null.</param>
        /// <param name="i_resizeStarted">When it finishes moving, event occurs.Can be null.</param>
        /// <param name="i_resizing">Events that occur while being resized.Can be null.</param>
        /// <param name="i_resizeCompleted">Event that occurs when change is confirmed.Can be null.</param>
        /// <param name="i_resizeCancel">Event that occurs when confirmation cancel.Can be null.</param>
        internal override void InitializeResizeCommandBinding(
            System.Windows.Input.CommandBinding i_resizePreparing,
            System.Windows.Input.CommandBinding i_resizeStarted,
            System.Windows.Input.CommandBinding i_resizing,
            System.Windows.Input.CommandBinding i_resizeCompleted,
            System.Windows.Input.CommandBinding i_resizeCancel)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_resizePreparing,
                    i_resizeStarted,
                    i_resizing,
                    i_resizeCompleted,
                    i_resizeCancel);

                base.InitializeResizeCommandBinding(i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                if (this.m_vertexAdorner != null)
                {
                    // This framework assumes the following. Conferring (Apply/AddBindingInfo) RoutedCommand
                    this.m_vertexAdorner.CommandBindings.Add(i_resizePreparing);
                    this.m_vertexAdorner.ResizePreparingCommand = (i_resizePreparing.Command as RoutedCommand);
                    this.m_vertexAdorner.CommandBindings.Add(i_resizeStarted);
                    this.m_vertexAdorner.ResizeStartedCommand = (i_resizeStarted.Command as RoutedCommand);
                    this.m_vertexAdorner.CommandBindings.Add(i_resizing);
                    this.m_vertexAdorner.ResizingCommand = (i_resizing.Command as RoutedCommand);
                    this.m_vertexAdorner.CommandBindings.Add(i_resizeCompleted);
                    this.m_vertexAdorner.ResizeCompletedCommand = (i_resizeCompleted.Command as RoutedCommand);
                    this.m_vertexAdorner.CommandBindings.Add(i_resizeCancel);
                    this.m_vertexAdorner.ResizeCancelCommand = (i_resizeCancel.Command as RoutedCommand);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region EvetHandler

        /// <summary>
        /// Event Handler for KeyDown event.
        /// </summary>
        /// <param name="i_sender">The object that is the source of the Event.</param>
        /// <param name="i_args">KeyEventArgs.</param>
        private static void keyDownEventHandler(object i_sender, KeyEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // ALT key is given
                if (i_args.Key == Key.System)
                {
                    CDtPolygonAnnotationThumb thumb = i_sender as CDtPolygonAnnotationThumb;
                    if (thumb != null)
                    {
                        thumb.changeVisibleAdorner();
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event Handler for KeyUp event.
        /// </summary>
        /// <param name="i_sender">The object that is the source of the Event.</param>
        /// <param name="i_args">KeyEventArgs.</param>
        private static void keyUpEventHandler(object i_sender, KeyEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The ALT key is released
                if (i_args.Key == Key.System)
                {
                    CDtPolygonAnnotationThumb thumb = i_sender as CDtPolygonAnnotationThumb;
                    if (thumb != null)
                    {
                        thumb.changeVisibleAdorner();
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event Handler for MouseCaptureWithinChanged event.
        /// </summary>
        /// <param name="i_sender">The object that is the source of the Event.</param>
        /// <param name="i_args">DependencyPropertyChangedEventArgs.</param>
        private static void isMouseCaptureWithinChangedEventHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Only the loss of capture leads to a recompute; gaining capture is ignored.
                // changeVisibleAdorner does nothing while a drag or resize is flagged, so the end
                // of capture is the point to re-check.
                if (!((bool)i_args.NewValue))
                {
                    CDtPolygonAnnotationThumb thumb = i_sender as CDtPolygonAnnotationThumb;
                    if (thumb != null)
                    {
                        thumb.changeVisibleAdorner();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event Handler when changing the Visiblity of the Adorner.
        /// </summary>
        /// <param name="i_sender">The object that is the source of the Event.</param>
        /// <param name="i_args">DependencyPropertyChangedEventArgs.</param>
        private static void adornerVisibilityChangedEventHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                CDtPolygonAnnotationThumb thumb = i_sender as CDtPolygonAnnotationThumb;
                if (thumb != null)
                {
                    thumb.changeVisibleAdorner();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion // EvetHandler

        #region Method

        /// <summary>
        /// Change the displays of the adorner.
        /// </summary>
        private void changeVisibleAdorner()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Handle visibility is left as it is while a drag or resize is running, so the
                // handles in use do not switch during the gesture. The loss of mouse capture and
                // the Alt key handlers call this method again later.
                if (!this.IsDragging && !this.IsResizing)
                {
                    // With both modes enabled, the vertex handles follow AdornerVisibility and the
                    // outline adorner is hidden; while Alt is held it is the other way round. With one
                    // mode, only that adorner follows AdornerVisibility and the other keeps its
                    // current visibility.
                    if (this.IsExternalResizable && this.IsVertexResizable)
                    {
                        bool isAltPressed = (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
                        this.m_adorner.Visibility = isAltPressed ? this.AdornerVisibility : Visibility.Hidden;
                        this.m_vertexAdorner.Visibility = isAltPressed ? Visibility.Hidden : this.AdornerVisibility;
                    }
                    else
                    {
                        if (this.IsExternalResizable)
                        {
                            this.m_adorner.Visibility = this.AdornerVisibility;
                        }

                        if (this.IsVertexResizable)
                        {
                            this.m_vertexAdorner.Visibility = this.AdornerVisibility;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion // Method
    }
}
