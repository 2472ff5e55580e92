/*
 * Draws a resize frame over an adorned element around a layout area that is centered in it: an
 * optional styled outline, four corner thumbs, an optional wide draggable border and an optional
 * icon above the top-left corner. LayoutWidth and LayoutHeight give the area's size, and
 * HorizontalOffset and VerticalOffset shift it; GetLayoutArea computes the area, and
 * ArrangeOverride places every part from it, either straddling the corners or fully outside them
 * depending on IsOutsideLayoutArea. Thumb drags become routed commands: DragStarted runs
 * ResizeStartedCommand, each DragDelta records the dragged corner in ResizingHandle and runs
 * ResizingCommand, and DragCompleted runs either ResizeCompletedCommand or, after Escape,
 * ResizeCancelCommand. The Escape handler and the completion handler share
 * m_isResizeDraggingCanceled and ResizingHandle, and the completion handler resets both when it
 * finishes. ChangeThumbs sets the look and cursor of all four handles from an edit-limit state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.Handle;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// This class is adorner for Corner Keeping Area(IP-639).
    /// </summary>
    internal class CDtCornerAdorner : CDtAbstractHandleAdorner
    {
        #region Constant Value
        /// <summary>
        /// Icon X offset from TopLeft Handle
        /// </summary>
        private const double ICON_OFFSET_X_FROM_TOP_LEFT_HANDLE = 0.0;

        /// <summary>
        /// Icon Y offset from TopLeft Handle
        /// </summary>
        private const double ICON_OFFSET_Y_FROM_TOP_LEFT_HANDLE = -20.0;

        /// <summary>
        /// Draggable Border Thickness
        /// </summary>
        private const double DRAGGABLE_BORDER_THICKNESS = 10.0;

        /// <summary>
        /// Handle.
        /// </summary>
        private static readonly CDtHandleSettings TOP_LEFT_SETTINGS =
            new CDtHandleSettings(10, Cursors.SizeNWSE, "Track_ThumbStyle");
        /// <summary>
        /// Top-right and bottom-left move along the other diagonal, so they use the NE-SW cursor,
        /// while top-left and bottom-right use NW-SE; all four corner settings share the size 10
        /// and the same thumb style key.
        /// </summary>
        private static readonly CDtHandleSettings TOP_RIGHT_SETTINGS =
           new CDtHandleSettings(10, Cursors.SizeNESW, "Track_ThumbStyle");
        private static readonly CDtHandleSettings BOTTOM_LEFT_SETTINGS =
            new CDtHandleSettings(10, Cursors.SizeNESW, "Track_ThumbStyle");
        private static readonly CDtHandleSettings BOTTOM_RIGHT_SETTINGS =
            new CDtHandleSettings(10, Cursors.SizeNWSE, "Track_ThumbStyle");
        /// <summary>
        /// Used for all four handles when ChangeThumbs receives CannotResize: an arrow cursor and a
        /// separate style key replace the diagonal resize cursors.
        /// </summary>
        private static readonly CDtHandleSettings CANNOT_RESIZE_SETTINGS =
            new CDtHandleSettings(10, Cursors.Arrow, "TrackNoSize_ThumbStyle");
        /// <summary>
        /// Used by ChangeThumbs for CannotEdit and also for any state its switch does not list, so
        /// an unexpected state gets this no-edit look.
        /// </summary>
        private static readonly CDtHandleSettings CANNOT_ALL_EDIT_SETTINGS =
            new CDtHandleSettings(10, Cursors.Arrow, "TrackNoEdit_ThumbStyle");
        #endregion

        #region Member Value
        /// <summary>
        /// Border Rectangle
        /// </summary>
        private Rectangle m_borderRectangle;

        /// <summary>
        /// Draggable Border Rectangle
        /// </summary>
        private Rectangle m_draggableRectangle;

        /// <summary>
        /// Shape which Top Left.
        /// </summary>
        private CDtHandleThumb m_topLeftThumb;

        /// <summary>
        /// Shape which Top Right.
        /// </summary>
        private CDtHandleThumb m_topRightThumb;

        /// <summary>
        /// Shape which Bottom Left.
        /// </summary>
        private CDtHandleThumb m_bottomLeftThumb;

        /// <summary>
        /// Shape which Bottom Right.
        /// </summary>
        private CDtHandleThumb m_bottomRightThumb;

        /// <summary>
        /// Resize Drag Canceled logic.
        /// </summary>
        private bool m_isResizeDraggingCanceled;

        #region Display Icon Control
        /// <summary>
        /// Icon Image.
        /// </summary>
        private System.Windows.Controls.Image m_iconImage;
        #endregion

        #region ToggleButton Condition
        /// <summary>
        /// Default Border Style
        /// </summary>
        private Style m_defaultBorderStyle;

        /// <summary>
        /// Active Border Style
        /// </summary>
        private Style m_activeBorderStyle;
        #endregion
        #endregion

        #region Property
        /// <summary>
        /// Checked with CanExecute on each left-button preview press that lands inside a handle
        /// thumb; when it can run, it is executed with that handle's type and the base press
        /// handling is skipped.
        /// </summary>
        internal RoutedCommand ResizePreparingCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Executed with the DragStartedEventArgs as parameter and this adorner as target when any
        /// corner thumb starts a drag; when unset, the drag still proceeds but no command runs.
        /// </summary>
        internal RoutedCommand ResizeStartedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Executed on every drag delta with a CDtResizingCommandData that carries the handle type,
        /// the horizontal and vertical change, and the modifier keys held at that moment.
        /// </summary>
        internal RoutedCommand ResizingCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Executed with the DragCompletedEventArgs when a drag ends without Escape; skipped for a
        /// drag that Escape cancelled.
        /// </summary>
        internal RoutedCommand ResizeCompletedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Executed instead of ResizeCompletedCommand when the Escape key, seen through the adorned
        /// element's preview key-down, cancelled the drag.
        /// </summary>
        internal RoutedCommand ResizeCancelCommand
        {
            get;
            set;
        }

        #region Dependency Property
        /// <summary>
        /// AffectsArrange makes any change re-run ArrangeOverride, so the layout area and every
        /// part placed from it follow the new width; the outline rectangle also binds its Width to
        /// this value.
        /// </summary>
        internal static readonly DependencyProperty LayoutWidthProperty = DependencyProperty.Register(
                "LayoutWidth",
                typeof(double),
                typeof(CDtCornerAdorner),
                new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsArrange));
        internal double LayoutWidth
        {
            get
            {
                return (double)GetValue(LayoutWidthProperty);
            }
            set
            {
                SetValue(LayoutWidthProperty, value);
            }
        }

        /// <summary>
        /// Same role as LayoutWidth for the vertical size: a change triggers a new arrange pass,
        /// and the outline rectangle binds its Height to it.
        /// </summary>
        internal static readonly DependencyProperty LayoutHeightProperty = DependencyProperty.Register(
                "LayoutHeight",
                typeof(double),
                typeof(CDtCornerAdorner),
                new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsArrange));
        internal double LayoutHeight
        {
            get
            {
                return (double)GetValue(LayoutHeightProperty);
            }
            set
            {
                SetValue(LayoutHeightProperty, value);
            }
        }

        #region Plus
        /// <summary>
        /// Chooses between the two placements in ArrangeOverride: false centers each corner thumb
        /// on its corner, and true puts each thumb entirely outside the layout area and moves the
        /// icon further out. The constructor sets it; changing it later re-arranges the parts.
        /// </summary>
        internal static readonly DependencyProperty IsOutsideLayoutAreaProperty = DependencyProperty.Register(
                "IsOutsideLayoutArea",
                typeof(bool),
                typeof(CDtCornerAdorner),
                new FrameworkPropertyMetadata(
                        false,
                        FrameworkPropertyMetadataOptions.AffectsArrange));
        internal bool IsOutsideLayoutArea
        {
            get
            {
                return (bool)GetValue(IsOutsideLayoutAreaProperty);
            }
            set
            {
                SetValue(IsOutsideLayoutAreaProperty, value);
            }
        }

        /// <summary>
        /// Drives the icon's Visibility through a one-way binding with
        /// BooleanToVisibilityConverter, so false collapses the icon; it has no effect on the
        /// thumbs or borders.
        /// </summary>
        internal static readonly DependencyProperty IsIconVisibleProperty = DependencyProperty.Register(
                "IsIconVisible",
                typeof(bool),
                typeof(CDtCornerAdorner),
                new FrameworkPropertyMetadata(
                        true,
                        FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        internal bool IsIconVisible
        {
            get
            {
                return (bool)GetValue(IsIconVisibleProperty);
            }
            set
            {
                SetValue(IsIconVisibleProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false, which matches the constructor giving the outline rectangle the
        /// default style; toggling it swaps the outline style through the changed callback.
        /// </summary>
        internal static readonly DependencyProperty IsActiveBorderStyleProperty = DependencyProperty.Register(
                "IsActiveBorderStyle",
                typeof(bool),
                typeof(CDtCornerAdorner),
                new FrameworkPropertyMetadata(
                        false,
                        FrameworkPropertyMetadataOptions.AffectsArrange,
                        isActiveBorderStylePropertyChangedCallback));

        /// <summary>
        /// Being static, the callback reaches the instance by casting the sender. It does nothing
        /// when the adorner was built without any accepted border style, because no outline
        /// rectangle exists then.
        /// </summary>
        private static void isActiveBorderStylePropertyChangedCallback(
                            DependencyObject i_object,
                            DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                            System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}, {1}",
                        i_object,
                        io_eventArgs);

                CDtCornerAdorner cornerAdorner = i_object as CDtCornerAdorner;

                // Argument's Null Check
                if ((cornerAdorner != null) &&
                        (cornerAdorner.m_borderRectangle != null))
                {
                    // True selects the active style and false the default style; either may be
                    // null if the constructor rejected it, and in that case the rectangle's Style
                    // is cleared.
                    if ((bool)io_eventArgs.NewValue == true)
                    {
                        cornerAdorner.m_borderRectangle.Style = cornerAdorner.m_activeBorderStyle;
                    }
                    else
                    {
                        cornerAdorner.m_borderRectangle.Style = cornerAdorner.m_defaultBorderStyle;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                System.Reflection.MethodBase.GetCurrentMethod().Name,
                            "Result = {0}",
                            io_eventArgs);
            }
        }

        internal bool IsActiveBorderStyle
        {
            get
            {
                return (bool)GetValue(IsActiveBorderStyleProperty);
            }
            set
            {
                SetValue(IsActiveBorderStyleProperty, value);
            }
        }

        /// <summary>
        /// Tracks a left-button press on the draggable border: the press handler sets it to true
        /// and the release handler on that rectangle sets it back to false.
        /// </summary>
        internal static readonly DependencyProperty IsBorderDragStartedProperty = DependencyProperty.Register(
                "IsBorderDragStarted", typeof(bool), typeof(CDtCornerAdorner),
                new FrameworkPropertyMetadata(
                        false,
                        FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        internal bool IsBorderDragStarted
        {
            get
            {
                return (bool)GetValue(IsBorderDragStartedProperty);
            }
            set
            {
                SetValue(IsBorderDragStartedProperty, value);
            }
        }

        /// <summary>
        /// Added to the centered X position in GetLayoutArea, with NaN treated as 0; AffectsArrange
        /// re-places every part when it changes.
        /// </summary>
        internal static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(
                "HorizontalOffset",
                typeof(double),
                typeof(CDtCornerAdorner),
                new FrameworkPropertyMetadata(
                        (double)0,
                        FrameworkPropertyMetadataOptions.AffectsArrange));
        internal double HorizontalOffset
        {
            get
            {
                return (double)GetValue(HorizontalOffsetProperty);
            }
            set
            {
                SetValue(HorizontalOffsetProperty, value);
            }
        }

        /// <summary>
        /// Added to the centered Y position in GetLayoutArea, with NaN treated as 0; a change
        /// re-arranges all parts.
        /// </summary>
        internal static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register(
                "VerticalOffset",
                typeof(double),
                typeof(CDtCornerAdorner),
                new FrameworkPropertyMetadata(
                        (double)0,
                        FrameworkPropertyMetadataOptions.AffectsArrange));
        internal double VerticalOffset
        {
            get
            {
                return (double)GetValue(VerticalOffsetProperty);
            }
            set
            {
                SetValue(VerticalOffsetProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Stays None outside a drag. DragDeltaEventHander sets it to the dragged thumb's type on
        /// each delta, and DragCompletedEventHander resets it to None. Between DragStarted and the
        /// first delta it is still None, so Escape is ignored during that interval.
        /// </summary>
        internal DtResizeHandleType ResizingHandle
        {
            get;
            set;
        }
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// This class is adorner for Corner Keeping Area(IP-639).
        /// </summary>
        /// <param name="i_adornedElement">UIElement to which the Adorner is attached</param>
        internal CDtCornerAdorner(UIElement i_adornedElement)
            : this(i_adornedElement, false, null, null, null, false)
        {
            // Chains to the full constructor with no styles, inside placement and no draggable
            // border, so only the four corner thumbs are built; this body only logs.
            try
            {
                s_logger.LogFunctionStart(
                            this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                            "Argument = {0}",
                            i_adornedElement);
            }
            finally
            {
                s_logger.LogFunctionEnd(
                            this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds, in this order, the optional outline, the four thumbs and the optional draggable
        /// border. It then wires the thumb drags and key previews and leaves ResizingHandle at
        /// None. Styles whose TargetType is not exactly Rectangle are dropped without an error.
        /// </summary>
        internal CDtCornerAdorner(
                UIElement i_adornedElement,
                bool i_isOutsideLayoutArea,
                Style i_customStyle,
                Style i_defaultBorderStyle,
                Style i_activeBorderStyle,
                bool i_isBorderDraggable)
            : base(i_adornedElement, i_customStyle)
        {
            try
            {
                s_logger.LogFunctionStart(
                            GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                            "Argument = {0}, {1}, {2}, {3}, {4}, {5}",
                            i_adornedElement,
                            i_isOutsideLayoutArea,
                            i_customStyle,
                            i_defaultBorderStyle,
                            i_activeBorderStyle,
                            i_isBorderDraggable);

                // Stored before any visual part exists, so the first arrange pass already uses the
                // requested placement.
                IsOutsideLayoutArea = i_isOutsideLayoutArea;

                // Argument's Null Check
                if ((i_defaultBorderStyle != null) &&
                        (i_defaultBorderStyle.TargetType != null) &&
                        i_defaultBorderStyle.TargetType.Equals(typeof(Rectangle)))
                {
                    // A style is kept only when its TargetType equals typeof(Rectangle); a style
                    // that targets a base type such as Shape or FrameworkElement is ignored, and
                    // the field stays null.
                    m_defaultBorderStyle = i_defaultBorderStyle;
                }

                // Argument's Null Check
                if ((i_activeBorderStyle != null) &&
                        (i_activeBorderStyle.TargetType != null) &&
                        i_activeBorderStyle.TargetType.Equals(typeof(Rectangle)))
                {
                    m_activeBorderStyle = i_activeBorderStyle;
                }

                // The outline exists if at least one style was accepted. If only an active style
                // was accepted, the outline starts with a null Style until IsActiveBorderStyle
                // becomes true.
                if ((m_defaultBorderStyle != null) ||
                        (m_activeBorderStyle != null))
                {
                    m_borderRectangle = new Rectangle();
                    m_borderRectangle.Style = m_defaultBorderStyle;
                    // The outline is not hit-testable, so it never takes mouse input itself;
                    // presses are left for the thumbs and the draggable border.
                    m_borderRectangle.IsHitTestVisible = false;

                    // One-way bindings keep the outline's size equal to LayoutWidth and
                    // LayoutHeight; ArrangeOverride then only needs to position it on the layout
                    // area.
                    var widthBinding = new Binding("LayoutWidth");
                    widthBinding.Source = this;
                    widthBinding.Mode = BindingMode.OneWay;
                    m_borderRectangle.SetBinding(WidthProperty, widthBinding);

                    var heightBinding = new Binding("LayoutHeight");
                    heightBinding.Source = this;
                    heightBinding.Mode = BindingMode.OneWay;
                    m_borderRectangle.SetBinding(HeightProperty, heightBinding);

                    m_visualChildren.Add(m_borderRectangle);
                }

                // Handle Setting.
                m_topLeftThumb = this.BuildAdornerThumb(DtResizeHandleType.LeftTop, TOP_LEFT_SETTINGS);
                // Each corner gets its handle type and settings; DragDeltaEventHander later reads
                // this handle type from the thumb to tell which corner is moving.
                m_topRightThumb = this.BuildAdornerThumb(DtResizeHandleType.RightTop, TOP_RIGHT_SETTINGS);
                m_bottomLeftThumb = this.BuildAdornerThumb(DtResizeHandleType.LeftBottom, BOTTOM_LEFT_SETTINGS);
                m_bottomRightThumb = this.BuildAdornerThumb(DtResizeHandleType.RightBottom, BOTTOM_RIGHT_SETTINGS);

                // All four thumbs share the same three drag handlers. The delta handler tells the
                // corners apart by sender, while the start and completion handlers treat all
                // corners alike.
                AddThumbDragEventHandler(
                         m_topLeftThumb,
                         new DragStartedEventHandler(DragStartedEventHander),
                         new DragDeltaEventHandler(DragDeltaEventHander),
                         new DragCompletedEventHandler(DragCompletedEventHander));
                AddThumbDragEventHandler(
                         m_topRightThumb,
                         new DragStartedEventHandler(DragStartedEventHander),
                         new DragDeltaEventHandler(DragDeltaEventHander),
                         new DragCompletedEventHandler(DragCompletedEventHander));
                AddThumbDragEventHandler(
                         m_bottomLeftThumb,
                         new DragStartedEventHandler(DragStartedEventHander),
                         new DragDeltaEventHandler(DragDeltaEventHander),
                         new DragCompletedEventHandler(DragCompletedEventHander));
                AddThumbDragEventHandler(
                         m_bottomRightThumb,
                         new DragStartedEventHandler(DragStartedEventHander),
                         new DragDeltaEventHandler(DragDeltaEventHander),
                         new DragCompletedEventHandler(DragCompletedEventHander));

                // Key Command.
                i_adornedElement.PreviewKeyDown += AdornedElementPreviewKeyDownEventHandler;
                // Key previews are taken from the adorned element, and the key-down handler
                // watches there for Escape during a drag.
                i_adornedElement.PreviewKeyUp += AdornedElementPreviewKeyUpEventHandler;

                // Initial Resizing Handle Type is None.
                ResizingHandle = DtResizeHandleType.None;

                // The draggable border is created only when requested and after the thumbs. Its
                // style is looked up by the resource key DraggableBorderStyle from this adorner.
                if (i_isBorderDraggable)
                {
                    m_draggableRectangle = new Rectangle();
                    m_draggableRectangle.Style = FindResource("DraggableBorderStyle") as Style;
                    // Its stroke thickness uses DRAGGABLE_BORDER_THICKNESS, the same value
                    // ArrangeOverride uses to offset this rectangle and the outside-placed icon.
                    m_draggableRectangle.StrokeThickness = DRAGGABLE_BORDER_THICKNESS;
                    // Press and release only toggle IsBorderDragStarted; the press handler also
                    // gives mouse capture to the adorned element.
                    m_draggableRectangle.PreviewMouseLeftButtonDown += m_draggableRectanglePreviewMouseLeftButtonDownEventHandler;
                    m_draggableRectangle.PreviewMouseLeftButtonUp += m_draggableRectanglePreviewMouseLeftButtonUpEventHandler;

                    var widthBinding = new Binding("LayoutWidth");
                    widthBinding.Source = this;
                    widthBinding.Mode = BindingMode.OneWay;
                    // The size bindings pass DRAGGABLE_BORDER_THICKNESS to CDtAddConverter as the
                    // converter parameter, so this rectangle's size follows LayoutWidth and
                    // LayoutHeight through that converter instead of copying them as the outline
                    // does.
                    widthBinding.Converter = new CDtAddConverter();
                    widthBinding.ConverterParameter = DRAGGABLE_BORDER_THICKNESS;
                    m_draggableRectangle.SetBinding(WidthProperty, widthBinding);

                    var heightBinding = new Binding("LayoutHeight");
                    heightBinding.Source = this;
                    heightBinding.Mode = BindingMode.OneWay;
                    heightBinding.Converter = new CDtAddConverter();
                    heightBinding.ConverterParameter = DRAGGABLE_BORDER_THICKNESS;
                    m_draggableRectangle.SetBinding(HeightProperty, heightBinding);

                    m_visualChildren.Add(m_draggableRectangle);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                            this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ToString
        /// <summary>
        /// Uses the current culture, so the double values are formatted with the user's number
        /// format.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "Base: {0} LayoutWidth: {1} LayoutHeight: {2} IsOutsideLayoutArea: {3} " +
                        "IsIconVisible: {4} IsActiveBorderStyle: {5} IsBorderDragStarted: {6} " +
                        "ResizingHandle: {7} HorizontalOffset: {8} VerticalOffset: {9}",
                    base.ToString(),
                    LayoutWidth,
                    LayoutHeight,
                    IsOutsideLayoutArea,
                    IsIconVisible,
                    IsActiveBorderStyle,
                    IsBorderDragStarted,
                    ResizingHandle,
                    HorizontalOffset,
                    VerticalOffset);
        }
        #endregion

        #region Virtual Method
        /// <summary>
        /// Gives mouse capture to the thumb for the given corner. None, or any other value,
        /// captures nothing, and a missing thumb is skipped.
        /// </summary>
        public override void CaptureMouse(DtResizeHandleType i_handleType)
        {
            try
            {
                s_logger.LogFunctionStart(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}",
                        i_handleType);

                switch (i_handleType)
                {
                    case DtResizeHandleType.LeftTop:
                        if (m_topLeftThumb != null)
                        {
                            m_topLeftThumb.CaptureMouse();
                        }
                        break;

                    case DtResizeHandleType.RightTop:
                        if (m_topRightThumb != null)
                        {
                            m_topRightThumb.CaptureMouse();
                        }
                        break;

                    case DtResizeHandleType.LeftBottom:
                        if (m_bottomLeftThumb != null)
                        {
                            m_bottomLeftThumb.CaptureMouse();
                        }
                        break;

                    case DtResizeHandleType.RightBottom:
                        if (m_bottomRightThumb != null)
                        {
                            m_bottomRightThumb.CaptureMouse();
                        }
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Internal Method
        /// <summary>
        /// Replaces the icon drawn above the top-left corner. The Image is created on the first
        /// non-null source and kept from then on; later calls only swap its Source.
        /// </summary>
        internal void SetIcon(ImageSource i_iconImageSource)
        {
            try
            {
                s_logger.LogFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}",
                    i_iconImageSource);

                ImageSource newImageSource = null;

                // Argument's Null Check
                if (i_iconImageSource != null)
                {
                    // CloneCurrentValue makes a modifiable copy of the source's current values, so
                    // later changes to the caller's instance do not reach the displayed icon.
                    newImageSource = i_iconImageSource.CloneCurrentValue();

                    if (m_iconImage == null)
                    {
                        m_iconImage = new Image();

                        // Visibility follows IsIconVisible through a one-way binding, so hiding or
                        // showing the icon needs no further call.
                        var visibilityBinding = new Binding("IsIconVisible");
                        visibilityBinding.Source = this;
                        visibilityBinding.Mode = BindingMode.OneWay;
                        visibilityBinding.Converter = new BooleanToVisibilityConverter();
                        m_iconImage.SetBinding(VisibilityProperty, visibilityBinding);

                        // Added to the visual children only once, when the Image is first created.
                        m_visualChildren.Add(m_iconImage);
                    }

                    // Stretch.None keeps the image at its natural size, which matches
                    // ArrangeOverride sizing it from Source.Width and Source.Height; hit testing
                    // is off so the icon never takes mouse input.
                    m_iconImage.Stretch = Stretch.None;
                    m_iconImage.IsHitTestVisible = false;
                    m_iconImage.Source = newImageSource;
                }
                else
                {
                    // A null source clears the picture but leaves the Image in place;
                    // ArrangeOverride skips arranging it while Source is null.
                    if (m_iconImage != null)
                    {
                        m_iconImage.Source = null;
                    }
                }
            }
            catch (Exception exp)
            {
                // After a failure the icon is cleared so the previous picture is not left on
                // screen, and the exception is then rethrown to the caller.
                s_logger.LogErrorException(exp);

                if (m_iconImage != null)
                {
                    m_iconImage.Source = null;
                }
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Protected Method
        /// <summary>
        /// Applies one handle setting per thumb for the given edit-limit state. None restores the
        /// per-corner diagonal cursors, while CannotResize and CannotEdit each give every corner
        /// the same shared setting.
        /// </summary>
        protected override void ChangeThumbs(DtAnnotationEditLimitState i_state)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}",
                        i_state);

                switch (i_state)
                {
                    case DtAnnotationEditLimitState.None:
                        this.ChangeHandleSetting(TOP_LEFT_SETTINGS,
                                                 m_topLeftThumb);
                        this.ChangeHandleSetting(TOP_RIGHT_SETTINGS,
                                                 m_topRightThumb);
                        this.ChangeHandleSetting(BOTTOM_LEFT_SETTINGS,
                                                 m_bottomLeftThumb);
                        this.ChangeHandleSetting(BOTTOM_RIGHT_SETTINGS,
                                                 m_bottomRightThumb);
                        break;

                    case DtAnnotationEditLimitState.CannotResize:
                        this.ChangeHandleSetting(CANNOT_RESIZE_SETTINGS,
                                                 m_topLeftThumb);
                        this.ChangeHandleSetting(CANNOT_RESIZE_SETTINGS,
                                                 m_topRightThumb);
                        this.ChangeHandleSetting(CANNOT_RESIZE_SETTINGS,
                                                 m_bottomLeftThumb);
                        this.ChangeHandleSetting(CANNOT_RESIZE_SETTINGS,
                                                 m_bottomRightThumb);
                        break;

                    case DtAnnotationEditLimitState.CannotEdit:
                    // default shares the CannotEdit branch, so any other state value also shows
                    // the no-edit handles.
                    default:
                        this.ChangeHandleSetting(CANNOT_ALL_EDIT_SETTINGS,
                                                 m_topLeftThumb);
                        this.ChangeHandleSetting(CANNOT_ALL_EDIT_SETTINGS,
                                                 m_topRightThumb);
                        this.ChangeHandleSetting(CANNOT_ALL_EDIT_SETTINGS,
                                                 m_bottomLeftThumb);
                        this.ChangeHandleSetting(CANNOT_ALL_EDIT_SETTINGS,
                                                 m_bottomRightThumb);
                        break;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region ArrangeOverride(finalSize)
        /// <summary>
        /// Places every part relative to the rectangle from GetLayoutArea and returns finalSize
        /// unchanged. Example: with a layout area at (40,20) sized 120 by 60 and 10-by-10 thumbs,
        /// the top-left thumb goes to (35,15) in inside placement and to (30,10) in outside
        /// placement.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}",
                        finalSize);

                // Computed once per pass, so all parts are placed from the same rectangle.
                Rect layoutArea = GetLayoutArea();

                // Argument's Null Check
                if (m_borderRectangle != null)
                {
                    // The outline is arranged exactly on the layout area; its width and height
                    // already come from the bindings.
                    m_borderRectangle.Arrange(layoutArea);
                }

                // Argument's Null Check
                if ((m_iconImage != null) &&
                        (m_iconImage.Source != null))
                {
                    double imageLeft = 0;
                    double imageTop = 0;
                    // Outside placement moves the icon back by the full border thickness, and
                    // inside placement by 5; both then add the offsets 0 and -20. With the area at
                    // (40,20), outside gives (30,-10) and inside gives (35,-5).
                    if (IsOutsideLayoutArea)
                    {
                        imageLeft = layoutArea.Left - DRAGGABLE_BORDER_THICKNESS +
                            ICON_OFFSET_X_FROM_TOP_LEFT_HANDLE;
                        imageTop = layoutArea.Top - DRAGGABLE_BORDER_THICKNESS +
                            ICON_OFFSET_Y_FROM_TOP_LEFT_HANDLE;
                    }
                    else
                    {
                        imageLeft = layoutArea.Left - 5 +
                            ICON_OFFSET_X_FROM_TOP_LEFT_HANDLE;
                        imageTop = layoutArea.Top - 5 +
                            ICON_OFFSET_Y_FROM_TOP_LEFT_HANDLE;
                    }

                    // The arrange size is the image source's own width and height.
                    m_iconImage.Arrange(new Rect(imageLeft,
                                                 imageTop,
                                                 m_iconImage.Source.Width,
                                                 m_iconImage.Source.Height));
                }

                // Argument's Null Check
                if (m_topLeftThumb != null)
                {
                    // Outside placement makes the thumb end exactly at the corner, lying fully up
                    // and left of it. Inside placement centers the thumb on the corner by
                    // subtracting half its width and height.
                    if (IsOutsideLayoutArea)
                    {
                        m_topLeftThumb.Arrange(new Rect(
                                layoutArea.Left - m_topLeftThumb.Width,
                                layoutArea.Top - m_topLeftThumb.Height,
                                m_topLeftThumb.Width,
                                m_topLeftThumb.Height));
                    }
                    else
                    {
                        m_topLeftThumb.Arrange(new Rect(
                                layoutArea.Left - m_topLeftThumb.Width / 2,
                                layoutArea.Top - m_topLeftThumb.Height / 2,
                                m_topLeftThumb.Width,
                                m_topLeftThumb.Height));
                    }
                }

                // Argument's Null Check
                if (m_topRightThumb != null)
                {
                    // Outside placement starts the right-hand thumb at layoutArea.Right and raises
                    // it by its height, so it sits up and right of the corner. Inside, with the
                    // area's right edge at 160 and top at 20, a 10-by-10 thumb lands at (155,15).
                    if (IsOutsideLayoutArea)
                    {
                        m_topRightThumb.Arrange(new Rect(
                                layoutArea.Right,
                                layoutArea.Top - m_topRightThumb.Height,
                                m_topRightThumb.Width,
                                m_topRightThumb.Height));
                    }
                    else
                    {
                        m_topRightThumb.Arrange(new Rect(
                                layoutArea.Right - m_topRightThumb.Width / 2,
                                layoutArea.Top - m_topRightThumb.Height / 2,
                                m_topRightThumb.Width,
                                m_topRightThumb.Height));
                    }
                }

                // Argument's Null Check
                if (m_bottomLeftThumb != null)
                {
                    // Outside placement starts the thumb at the area's bottom edge and moves it
                    // left by its width, so it lies down and left of the corner.
                    if (IsOutsideLayoutArea)
                    {
                        m_bottomLeftThumb.Arrange(new Rect(
                                layoutArea.Left - m_bottomLeftThumb.Width,
                                layoutArea.Bottom,
                                m_bottomLeftThumb.Width,
                                m_bottomLeftThumb.Height));
                    }
                    else
                    {
                        m_bottomLeftThumb.Arrange(new Rect(
                                layoutArea.Left - m_bottomLeftThumb.Width / 2,
                                layoutArea.Bottom - m_bottomLeftThumb.Height / 2,
                                m_bottomLeftThumb.Width,
                                m_bottomLeftThumb.Height));
                    }
                }

                // Argument's Null Check
                if (m_bottomRightThumb != null)
                {
                    // Outside placement starts this thumb at the area's bottom-right point and
                    // extends it down and right. Inside, with right 160 and bottom 80, a 10-by-10
                    // thumb lands at (155,75).
                    if (IsOutsideLayoutArea)
                    {
                        m_bottomRightThumb.Arrange(new Rect(
                                layoutArea.Right,
                                layoutArea.Bottom,
                                m_bottomRightThumb.Width,
                                m_bottomRightThumb.Height));
                    }
                    else
                    {
                        m_bottomRightThumb.Arrange(new Rect(
                                layoutArea.Right - m_bottomRightThumb.Width / 2,
                                layoutArea.Bottom - m_bottomRightThumb.Height / 2,
                                m_bottomRightThumb.Width,
                                m_bottomRightThumb.Height));
                    }
                }

                // Argument's Null Check
                if (m_draggableRectangle != null)
                {
                    // Half the border thickness, 5, moves the wide border up and left of the
                    // layout area. Its width and height are whatever the converter bindings
                    // produced.
                    double margin = DRAGGABLE_BORDER_THICKNESS / 2;

                    m_draggableRectangle.Arrange(new Rect(
                            layoutArea.Left - margin,
                            layoutArea.Top - margin,
                            m_draggableRectangle.Width,
                            m_draggableRectangle.Height));
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Return = {0}",
                        finalSize);
            }

            // finalSize is returned as given; parts may be arranged partly outside it, for example
            // an icon with a negative top.
            return (finalSize);
        }
        #endregion
        #region GetLayoutArea()
        /// <summary>
        /// Centers a LayoutWidth-by-LayoutHeight rectangle within the adorned element's actual size
        /// and shifts it by the offsets. Example: element 200 by 100, layout 120 by 60 and offsets
        /// 0 give surpluses 40 and 20 and the result (40,20,120,60); with HorizontalOffset 15 the
        /// result is (55,20,120,60).
        /// </summary>
        protected virtual Rect GetLayoutArea()
        {
            // Starts as Rect.Empty, which is the value the finally block logs if the computation
            // throws before the assignment.
            Rect returnArea = Rect.Empty;

            try
            {
                s_logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                double adornedElementWidth =
                    (this.AdornedElement as FrameworkElement).ActualWidth;
                double adornedElementHeight =
                        (this.AdornedElement as FrameworkElement).ActualHeight;

                // A layout larger than the element gives a negative surplus, so the area starts
                // left of or above the element's origin: an element 100 wide with a layout 140
                // wide gives -20.
                double surplusWidth =
                    (adornedElementWidth - this.LayoutWidth) / 2;
                double surplusHeight =
                    (adornedElementHeight - this.LayoutHeight) / 2;
                // NaN offsets are treated as 0, so a NaN cannot carry into the rectangle's
                // position.
                double baseWidthOffset =
                        double.IsNaN(this.HorizontalOffset) == true ? 0 : this.HorizontalOffset;
                double baseHeigthOffset =
                            double.IsNaN(this.VerticalOffset) == true ? 0 : this.VerticalOffset;

                returnArea =
                        new Rect(baseWidthOffset + surplusWidth,
                                 baseHeigthOffset + surplusHeight,
                                 this.LayoutWidth,
                                 this.LayoutHeight);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    returnArea);
            }

            return (returnArea);
        }
        #endregion

        #region DragStartedEventHander(i_sender, io_eventArgs)
        /// <summary>
        /// Clears the cancel flag first, so only an Escape during this drag can mark it cancelled,
        /// then runs ResizeStartedCommand if one is set.
        /// </summary>
        protected void DragStartedEventHander(object i_sender,
                                              DragStartedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}, {1}",
                        i_sender,
                        io_eventArgs);

                m_isResizeDraggingCanceled = false;

                // Argument's Null Check
                if (this.ResizeStartedCommand != null)
                {
                    this.ResizeStartedCommand.Execute(io_eventArgs, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Result = {0}",
                        io_eventArgs);
            }
        }
        #endregion
        #region DragDeltaEventHander(i_sender, io_eventArgs)
        /// <summary>
        /// Runs for each mouse move during a thumb drag. The sender's handle type is recorded in
        /// ResizingHandle even when no ResizingCommand is set, and that recording is what lets
        /// Escape act.
        /// </summary>
        protected void DragDeltaEventHander(object i_sender,
                                            DragDeltaEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}, {1}",
                        i_sender,
                        io_eventArgs);

                CDtHandleThumb thumb = i_sender as CDtHandleThumb;

                // Argument's Null Check
                if (thumb != null)
                {
                    this.ResizingHandle = thumb.HandleType;

                    if (this.ResizingCommand != null)
                    {
                        // HorizontalChange and VerticalChange come from the thumb's drag delta,
                        // and Keyboard.Modifiers is read at that moment, so pressing or releasing
                        // a modifier key mid-drag changes the data sent with later deltas.
                        CDtResizingCommandData parameter = null;
                        parameter = new CDtResizingCommandData(
                                thumb.HandleType,
                                io_eventArgs.HorizontalChange,
                                io_eventArgs.VerticalChange,
                                Keyboard.Modifiers);
                        this.ResizingCommand.Execute(
                                parameter,
                                this);

                        // After the command has run, the thumb asks to be brought into view so
                        // that a scrolling container can follow the dragged corner.
                        thumb.BringIntoView();
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                            this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                            "Result = {0}",
                            io_eventArgs);
            }
        }
        #endregion
        #region DragCompletedEventHander(i_sender, io_eventArgs)
        /// <summary>
        /// Chooses between cancel and completion from the flag that the Escape handler sets, so
        /// only one of the two commands runs for a given drag.
        /// </summary>
        protected void DragCompletedEventHander(object i_sender,
                                                DragCompletedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}, {1}",
                        i_sender,
                        io_eventArgs);

                // Resize Cancel Check
                if (m_isResizeDraggingCanceled)
                {
                    // The early return still runs the finally block, so the flag and
                    // ResizingHandle are reset on the cancel path too.
                    if (this.ResizeCancelCommand != null)
                    {
                        this.ResizeCancelCommand.Execute(io_eventArgs, this);
                    }
                    return;
                }

                // Argument's Null Check
                if (this.ResizeCompletedCommand != null)
                {
                    this.ResizeCompletedCommand.Execute(io_eventArgs, this);
                }
            }
            finally
            {
                // Resetting here, after either command, returns the adorner to the idle state that
                // the key handler and IsCornerResizing check against.
                m_isResizeDraggingCanceled = false;
                this.ResizingHandle = DtResizeHandleType.None;

                s_logger.LogLocalFunctionEnd(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Result = {0}",
                        io_eventArgs);
            }
        }
        #endregion

        #region AdornedElementPreviewKeyDownEventHandler(i_sender, io_eventArgs)
        /// <summary>
        /// Acts only while ResizingHandle is not None, which is from the first drag delta until the
        /// drag completes.
        /// </summary>
        protected virtual void AdornedElementPreviewKeyDownEventHandler(object i_sender,
                                                                        KeyEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}, {1}",
                        i_sender,
                        io_eventArgs);

                if (this.ResizingHandle.Equals(DtResizeHandleType.None) == false)
                {
                    switch (io_eventArgs.Key)
                    {
                        case Key.Escape:
                            {
                                // GetDraggingHandle supplies the thumb being dragged; if it
                                // returns null, Escape is left unhandled and the drag continues.
                                Thumb dragHandle = this.GetDraggingHandle();

                                // Cancel Drag
                                if (dragHandle != null)
                                {
                                    // The flag must be set before CancelDrag, because CancelDrag
                                    // raises DragCompleted immediately and the completion handler
                                    // must already see the flag in order to run
                                    // ResizeCancelCommand.
                                    m_isResizeDraggingCanceled = true;
                                    dragHandle.CancelDrag();

                                    // Marking the key as handled stops later handlers on the
                                    // adorned element from acting on the Escape that cancelled the
                                    // drag.
                                    io_eventArgs.Handled = true;
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                            System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Result = {0}",
                        io_eventArgs);
            }
        }
        #endregion
        #region AdornedElementPreviewKeyUpEventHandler(i_sender, io_eventArgs)
        /// <summary>
        /// Virtual and subscribed on the adorned element, so a subclass can react to key releases
        /// while ResizingHandle is not None.
        /// </summary>
        protected virtual void AdornedElementPreviewKeyUpEventHandler(object i_sender,
                                                                      KeyEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}, {1}",
                        i_sender,
                        io_eventArgs);

                if (this.ResizingHandle.Equals(DtResizeHandleType.None) == false)
                {
                    switch (io_eventArgs.Key)
                    {
                        case Key.Escape:
                            break;

                        default:
                            break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                            System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Result = {0}",
                        io_eventArgs);
            }
        }
        #endregion

        #region OnPreviewMouseLeftButtonDown(i_args)
        /// <summary>
        /// Finds the handle by taking the TemplatedParent of the element actually pressed, which is
        /// a CDtHandleThumb when the press lands inside a thumb's template. If
        /// ResizePreparingCommand exists and CanExecute returns true, the command runs with that
        /// handle's type and the base handler is not called; otherwise the press goes to the base
        /// handler. A null event argument skips both.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                            System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument = {0}",
                        i_args);

                if (i_args != null)
                {
                    CDtHandleThumb handle = null;
                    FrameworkElement element = i_args.OriginalSource as FrameworkElement;

                    if (element != null)
                    {
                        handle = element.TemplatedParent as CDtHandleThumb;
                    }

                    bool isExecuteResizePreparingCommand = false;

                    if ((ResizePreparingCommand != null) &&
                        (handle != null))
                    {
                        // CanExecute is queried with a null parameter, while Execute below
                        // receives the handle type.
                        isExecuteResizePreparingCommand = ResizePreparingCommand.CanExecute(null, this);

                        if (isExecuteResizePreparingCommand)
                        {
                            // The parameter is the handle type rather than the event arguments, so
                            // the command learns which corner was pressed.
                            ResizePreparingCommand.Execute(handle.HandleType, this);
                        }
                    }

                    if (isExecuteResizePreparingCommand == false)
                    {
                        base.OnPreviewMouseLeftButtonDown(i_args);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #endregion

        #region Private Method
        /// <summary>
        /// Returns true while ResizingHandle is one of the four corners, which holds only from the
        /// first drag delta until DragCompleted resets it; None and any other type give false.
        /// </summary>
        protected bool IsCornerResizing()
        {
            bool isCornerResizing = false;

            try
            {
                s_logger.LogLocalFunctionStart(
                            this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                switch (this.ResizingHandle)
                {
                    case DtResizeHandleType.LeftTop:
                    case DtResizeHandleType.LeftBottom:
                    case DtResizeHandleType.RightTop:
                    case DtResizeHandleType.RightBottom:
                        isCornerResizing = true;
                        break;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                            this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                            "Return = {0}",
                            isCornerResizing);
            }

            return (isCornerResizing);
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Marks the border drag as started and gives mouse capture to the adorned element, so
        /// mouse input keeps going to that element after the pointer leaves the narrow border;
        /// capture is taken only when this adorner has a logical Parent.
        /// </summary>
        private void m_draggableRectanglePreviewMouseLeftButtonDownEventHandler(object i_sender, MouseButtonEventArgs i_args)
        {
            this.IsBorderDragStarted = true;

            if (this.Parent != null)
            {
                this.AdornedElement.CaptureMouse();
            }
        }

        /// <summary>
        /// Clears the flag that the press handler set.
        /// </summary>
        private void m_draggableRectanglePreviewMouseLeftButtonUpEventHandler(object i_sender, MouseButtonEventArgs i_args)
        {
            this.IsBorderDragStarted = false;
        }
        #endregion
    }
}
