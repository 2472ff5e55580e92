/*
 * Supplies the shared WPF behaviour for a text annotation thumb. It declares dependency properties
 * for the annotation's text, frame, line, fill and rotation, and handles layout, rendering and
 * input while the thumb is moved, resized or edited. The template-name constructor creates a
 * corner-and-midpoint adorner and calls InitializeBindings. That method ties the thumb's Canvas
 * position and size, and the adorner's layout size, to AnnotationX/Y/Width/Height and
 * LineThickness through the nested inflate converter. Changes to IsEditing, IsResizing and
 * IsMoving update the m_beforeEdit fields or call the virtual hooks AdjustResizedSize and
 * CompleteMove. OnRender reads that state to draw a text snapshot during a move or resize, and a
 * background rectangle during editing.
 */
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Converter;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.iW.Common.Library.Log;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// Text annotation base control.
    /// </summary>
    internal class CDtTextAnnotationThumbBase:CDtAbstractAnnotationThumb
    {
        #region Constants

        /// <summary>
        /// Text width adjust value
        /// </summary>
        protected const double TEXT_WIDTH_ADJUST_VALUE = 1.0;

        #endregion
        #region Variables

        /// <summary>
        /// Initialized Flag
        /// </summary>
        protected bool m_isInitialized;

        /// <summary>
        /// Self-Adjust Flag
        /// </summary>
        protected bool m_isSelfAdjust;

        /// <summary>
        /// isText Changed Flag
        /// </summary>
        protected bool m_isTextChanged;

        /// <summary>
        /// size when editing is started
        /// </summary>
        protected Size m_beforeEditAreaSize;

        /// <summary>
        /// Point values when starting editing(Point on PDF Page)
        /// </summary>
        protected Point m_beforeEditInPagePoint;

        /// <summary>
        /// flg for rendering
        /// </summary>
        protected bool m_beforeEditInvalidate;

        /// <summary>
        /// Inner TextBox
        /// </summary>
        protected FrameworkElement m_innerTextBox;
        #endregion
        #region Routed Commands

        /// <summary>
        ///     Routed Command For TextEdit Mode Completed
        /// </summary>
        internal RoutedCommand TextEditCompletedCommand
        {
            // Nothing in this class reads or assigns this command; it only holds it for other code
            // to set and use.
            get;
            set;
        }

        /// <summary>
        ///     Routed Command For TextEdit IsEditing Property Fix
        /// </summary>
        internal RoutedCommand TextEditFixCommand
        {
            // Set by InitializeTextEditFixCommand right after that method registers a
            // CommandBinding on this control, so executing this command with this control as
            // target reaches TextEditFixCmdExecuted.
            get;
            set;
        }
        #endregion

        #region Commands

        /// <summary>
        /// SelectionTextPropety変更時に実行されるコマンド
        /// </summary>
        internal ICommand SelectionTextPropertyChangedCommand
        {
            // Only stored here; no code in this class executes it.
            get;
            set;
        }
        
        /// <summary>
        ///  TextFontPropety変更時に実行されるコマンド
        /// </summary>
        internal ICommand TextFontPropertyChangeCommand { get; set; }

        /// <summary>
        /// Enableの制御を行うCommand
        /// </summary>
        internal ICommand EnableFunctionFontSettingCommnad
        {
            // Executed with a null parameter by EnableFunctionFontSettingCommnadExecuter each time
            // IsTextEmpty or IsSelectionEmpty changes. While it is null, those changes trigger
            // nothing further. CanExecute is not consulted before the call.
            get;
            set;
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Dependency property for text.
        /// </summary>
        internal static readonly DependencyProperty TextProperty = DependencyProperty.Register(
                                            "Text",
                                            typeof(string),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        string.Empty,
                                                        FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// max width for original text annotation area with wrap in text edit mode(0-9999.9)
        /// </summary>
        internal static readonly DependencyProperty OriginalMaxWidthProperty = DependencyProperty.Register(
                                            "OriginalMaxWidth",
                                            typeof(double),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        double.PositiveInfinity,
                                                        FrameworkPropertyMetadataOptions.AffectsRender,
                                                        new PropertyChangedCallback(originalMaxWidthPropertyChangedCallback)));

        /// <summary>
        /// max height for original text annotation area with wrap in text edit mode(0-9999.9)
        /// </summary>
        internal static readonly DependencyProperty OriginalMaxHeightProperty = DependencyProperty.Register(
                                            "OriginalMaxHeight",
                                            typeof(double),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        double.PositiveInfinity,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// width for original text annotation area with wrap in text edit mode(0-9999.9)
        /// </summary>
        internal static readonly DependencyProperty OriginalWidthProperty = DependencyProperty.Register(
                                            "OriginalWidth",
                                            typeof(double),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        0.0,
                                                        FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                        FrameworkPropertyMetadataOptions.AffectsArrange |
                                                        FrameworkPropertyMetadataOptions.AffectsRender,
                                                        new PropertyChangedCallback(originalWidthPropertyChangedCallback)));

        /// <summary>
        /// height for original text annotation area with wrap in text edit mode(0-9999.9)
        /// </summary>
        internal static readonly DependencyProperty OriginalHeightProperty = DependencyProperty.Register(
                                            "OriginalHeight",
                                            typeof(double),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        0.0,
                                                        FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                        FrameworkPropertyMetadataOptions.AffectsArrange |
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// text decoration for original text annotation area with wrap in text edit mode
        /// </summary>
        internal static readonly DependencyProperty TextDecorationProperty = DependencyProperty.Register(
                                            "TextDecoration",
                                            typeof(TextDecorationCollection),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        null,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// visibility of the original annotation TEXT with wrap in text edit mode
        /// </summary>
        internal static readonly DependencyProperty TextVisibilityProperty = DependencyProperty.Register(
                                            "TextVisibility",
                                            typeof(Visibility),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        Visibility.Visible,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// pattern of annotation line width with wrap(0-9999.9)
        /// </summary>
        internal static readonly DependencyProperty LinePatternProperty = DependencyProperty.Register(
                                            "LinePattern",
                                            typeof(DoubleCollection),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        null,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// original annotation line width (Millimeter) with wrap (0-9999.9)
        /// </summary>
        internal static readonly DependencyProperty LineThicknessProperty = DependencyProperty.Register(
                                            "LineThickness",
                                            typeof(double),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        (double)0.0,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// original Annotation's line color with wrap
        /// </summary>
        internal static readonly DependencyProperty LineColorProperty = DependencyProperty.Register(
                                            "LineColor",
                                            typeof(SolidColorBrush),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        Brushes.Transparent,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// original Annotation's fill color
        /// </summary>
        internal static readonly DependencyProperty FillColorProperty = DependencyProperty.Register(
                                            "FillColor",
                                            typeof(SolidColorBrush),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        null,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// original rotate angle with wrap 
        /// angle uses clock (rotating to a right is plus)
        /// (0-359.9degrees)
        /// </summary>
        internal static readonly DependencyProperty RotateAngleProperty = DependencyProperty.Register(
                                            "RotateAngle",
                                            typeof(double),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        (double)0.0,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// original x-coordinate of rotate center point (millimeter) with wrap
        /// (0-9999.9)
        /// </summary>
        internal static readonly DependencyProperty RotateCenterXProperty = DependencyProperty.Register(
                                            "RotateCenterX",
                                            typeof(double),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        (double)0.0,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// original y-coordinate of rotate center point (millimeter) with wrap
        /// (0-9999.9)
        /// </summary>
        internal static readonly DependencyProperty RotateCenterYProperty = DependencyProperty.Register(
                                            "RotateCenterY",
                                            typeof(double),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        (double)0.0,
                                                        FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// text edit Mode status
        /// </summary>
        internal static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(
                                            "IsEditing",
                                            typeof(bool),
                                            typeof(CDtTextAnnotationThumbBase),
                                            new FrameworkPropertyMetadata(
                                                        false,
                                                        FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                        FrameworkPropertyMetadataOptions.AffectsArrange |
                                                        FrameworkPropertyMetadataOptions.AffectsRender,
                                                        new PropertyChangedCallback(isEditingPropertyChangedCallback)));

        /// <summary>
        /// Property for controlling the display status of CDThumbCanvas
        /// </summary>
        internal static readonly DependencyProperty IsThumbCanvasHiddenProperty = DependencyProperty.Register("IsThumbCanvasHidden", typeof(bool), typeof(CDtTextAnnotationThumbBase));

        /// <summary>
        /// Property for controlling the display status of CDTextAnnotation
        /// </summary>
        internal static readonly DependencyProperty IsRenderTextProperty = DependencyProperty.Register("IsRenderText", typeof(bool), typeof(CDtTextAnnotationThumbBase));

        /// <summary>
        /// This Property flag whether text is selected or not.
        /// </summary>
        internal static readonly DependencyProperty IsSelectionEmptyProperty = DependencyProperty.Register("IsSelectionEmpty", typeof(bool), typeof(CDtTextAnnotationThumbBase),
            new FrameworkPropertyMetadata(true, new PropertyChangedCallback(isSelectionEmptyPropetyChangedCallback)));

        /// <summary>
        /// This Property flag whether text exist or not.
        /// </summary>
        internal static readonly DependencyProperty IsTextEmptyProperty = DependencyProperty.Register("IsTextEmpty", typeof(bool), typeof(CDtTextAnnotationThumbBase),
            new FrameworkPropertyMetadata(true, new PropertyChangedCallback(isTextEmptyPropetyChangedCallback)));

        /// <summary>
        /// The index of caret.
        /// </summary>
        internal static readonly DependencyProperty CaretIndexProperty = DependencyProperty.Register(
            "CaretIndex",
            typeof(Int32),
            typeof(CDtTextAnnotationThumbBase),
            new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The index of starting point of selection.
        /// </summary>
        internal static readonly DependencyProperty SelectionStartIndexProperty = DependencyProperty.Register(
            "SelectionStartIndex",
            typeof(Int32),
            typeof(CDtTextAnnotationThumbBase),
            new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// first paragraph text alignment.
        /// </summary>
        /// <remarks>
        /// headmark/dateで変更前の1行目の段落のalignment類を退避するのに利用
        /// StyledTextには退避場所がないので...
        /// </remarks>
        internal static readonly DependencyProperty FirstParagraphTextAlignmentProperty =
            DependencyProperty.Register("FirstParagraphTextAlignment", typeof(TextAlignment?), typeof(CDtTextAnnotationThumbBase));

        /// <summary>
        /// Indicator of CDtTextAnnotation(GGSfControlValue)
        /// </summary>
        /// <remarks>
        /// 本当はプロパティ名を変えたかったが、DB変更が必要となるので変更不可
        /// </remarks>
        internal string Text
        {
            // Text is registered with AffectsMeasure and AffectsRender, so assigning a different
            // string invalidates measure and render of this control. The registered default is an
            // empty string, not null.
            get { return (string)GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        /// <summary>
        /// max width for original text annotation area with wrap (text edit mode)
        /// </summary>
        internal double OriginalMaxWidth
        {
            // OriginalMaxWidth defaults to positive infinity, so no clamping happens until a
            // finite value is set. Setting it runs originalMaxWidthPropertyChangedCallback, which
            // can lower OriginalWidth to the new maximum.
            get { return (double)GetValue(OriginalMaxWidthProperty); }
            set { this.SetValue(OriginalMaxWidthProperty, value); }
        }
        /// <summary>
        /// max height for original text annotation area with wrap (text edit mode)
        /// </summary>
        internal double OriginalMaxHeight
        {
            get { return (double)GetValue(OriginalMaxHeightProperty); }
            set { this.SetValue(OriginalMaxHeightProperty, value); }
        }
        /// <summary>
        /// width for original text annotation area with wrap (text edit mode)
        /// </summary>
        internal double OriginalWidth
        {
            // Changing OriginalWidth invalidates measure, arrange and render, and runs
            // originalWidthPropertyChangedCallback, which clamps it to OriginalMaxWidth. Its value
            // at the moment IsEditing turns true becomes the width of the pre-edit area drawn by
            // OnRender.
            get { return (double)GetValue(OriginalWidthProperty); }
            set { this.SetValue(OriginalWidthProperty, value); }
        }
        /// <summary>
        /// height for original text annotation area with wrap (text edit mode)
        /// </summary>
        internal double OriginalHeight
        {
            // No callback clamps this value against OriginalMaxHeight, unlike the width pair. It
            // is copied, together with OriginalWidth, into m_beforeEditAreaSize when editing
            // begins.
            get { return (double)GetValue(OriginalHeightProperty); }
            set { this.SetValue(OriginalHeightProperty, value); }
        }
        /// <summary>
        /// Text decoration for original text annotation area with wrap (text edit mode)
        /// </summary>
        internal TextDecorationCollection TextDecoration
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationProperty); }
            set { this.SetValue(TextDecorationProperty, value); }
        }
        /// <summary>
        /// visibility of the original annotation TEXT with wrap (text edit mode)
        /// </summary>
        internal Visibility TextVisibility
        {
            get { return (Visibility)GetValue(TextVisibilityProperty); }
            set { this.SetValue(TextVisibilityProperty, value); }
        }
        /// <summary>
        /// pattern of annotation line width withwrap
        /// </summary>
        internal DoubleCollection LinePattern
        {
            get { return (DoubleCollection)GetValue(LinePatternProperty); }
            set { this.SetValue(LinePatternProperty, value); }
        }
        /// <summary>
        /// original annotation line width (Millimeter) with wrap
        /// (0-9999.9)
        /// </summary>
        internal double LineThickness
        {
            // LineThickness feeds every position and size binding built in InitializeBindings, and
            // the margin used by OnRender. With the frame margin of 10, a thickness of 4 keeps the
            // margin at 10, while a thickness of 12 raises it to 12.
            get { return (double)GetValue(LineThicknessProperty); }
            set { this.SetValue(LineThicknessProperty, value); }
        }
        /// <summary>
        /// original Annotation's line color with wrap
        /// </summary>
        internal SolidColorBrush LineColor
        {
            get { return (SolidColorBrush)GetValue(LineColorProperty); }
            set { this.SetValue(LineColorProperty, value); }
        }
        /// <summary>
        /// original Annotation's fill color
        /// </summary>
        internal SolidColorBrush FillColor
        {
            // Defaults to null. OnRender paints the editing background white when this is null or
            // when its color equals the color of Brushes.Transparent, and paints with this brush
            // otherwise.
            get { return (SolidColorBrush)GetValue(FillColorProperty); }
            set { this.SetValue(FillColorProperty, value); }
        }
        /// <summary>
        /// original rotate angle with wrap (degrees : clockwise is the plus modifier)
        /// </summary>
        internal double RotateAngle
        {
            // OnRender floors this angle to an int to choose one of four placement cases. Any
            // value below 0, or at or above 360, falls into the last case, the one otherwise used
            // for 270 to 359.
            get { return (double)GetValue(RotateAngleProperty); }
            set { this.SetValue(RotateAngleProperty, value); }
        }
        /// <summary>
        /// original x-coordinate of rotate center point (millimeter) with wrap
        /// (0-9999.9)
        /// </summary>
        internal double RotateCenterX
        {
            get { return (double)GetValue(RotateCenterXProperty); }
            set { this.SetValue(RotateCenterXProperty, value); }
        }
        /// <summary>
        /// original y-coordinate of rotate center point (millimeter) with wrap (0-9999.9)
        /// </summary>
        internal double RotateCenterY
        {
            get { return (double)GetValue(RotateCenterYProperty); }
            set { this.SetValue(RotateCenterYProperty, value); }
        }
        /// <summary>
        /// get/set isEditing flag
        /// </summary>
        internal bool IsEditing
        {
            // Setting IsEditing runs isEditingPropertyChangedCallback, which records or clears the
            // pre-edit area, and it invalidates measure, arrange and render. While it is true, the
            // key handler skips the base handler, a mouse press may start a move, and OnRender
            // draws the editing background.
            get { return (bool)GetValue(IsEditingProperty); }
            set { this.SetValue(IsEditingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is thumb canvas hidden.
        /// </summary>
        internal bool IsThumbCanvasHidden 
        {
            get { return (bool)GetValue(IsThumbCanvasHiddenProperty); }
            set { this.SetValue(IsThumbCanvasHiddenProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is render text.
        /// </summary>
        internal bool IsRenderText 
        {
            get { return (bool)GetValue(IsRenderTextProperty); }
            set { this.SetValue(IsRenderTextProperty, value); }
        }

        /// <summary>
        /// This Properties flag whether text is selected or not.
        /// </summary>
        public bool IsSelectionEmpty
        {
            // Defaults to true; each change calls EnableFunctionFontSettingCommnadExecuter through
            // isSelectionEmptyPropetyChangedCallback.
            get { return (bool)GetValue(IsSelectionEmptyProperty); }
            set { this.SetValue(IsSelectionEmptyProperty, value); }
        }

        /// <summary>
        /// This Propertiy flag whether text exist or not.
        /// </summary>
        public bool IsTextEmpty
        {
            // Defaults to true; each change calls EnableFunctionFontSettingCommnadExecuter.
            // OnRender also reads it: while it stays true during an edit, the recorded page
            // position of the text area keeps being refreshed on every render.
            get { return (bool)GetValue(IsTextEmptyProperty); }
            set { this.SetValue(IsTextEmptyProperty, value); }
        }

        /// <summary>
        /// The index of caret.
        /// </summary>
        internal int CaretIndex
        {
            get { return (int)GetValue(CaretIndexProperty); }
            set { SetValue(CaretIndexProperty, value); }
        }

        /// <summary>
        /// The index of starting point of selection.
        /// </summary>
        internal int SelectionStartIndex
        {
            get { return (int)GetValue(SelectionStartIndexProperty); }
            set { SetValue(SelectionStartIndexProperty, value); }
        }

        /// <summary>
        /// The text alignment of the first paragraph.
        /// </summary>
        /// <remarks>
        /// headmark/dateで変更前の1行目の段落のalignment類を退避するのに利用
        /// StyledTextには退避場所がないので...
        /// </remarks>
        internal TextAlignment? FirstParagraphTextAlignment
        {
            // The property is registered without metadata, so its unset value is the nullable
            // default, null. The as cast then returns null instead of throwing.
            get { return GetValue(FirstParagraphTextAlignmentProperty) as TextAlignment?; }
            set { SetValue(FirstParagraphTextAlignmentProperty, value); }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Initializes static members of the <see cref="CDtTextAnnotationThumbBase"/> class.
        /// </summary>
        static CDtTextAnnotationThumbBase()
        {
            // Runs once for the type. OverrideMetadata applies the new callbacks to this type and
            // to every type derived from it, so derived thumbs receive the resize and move hooks
            // without registering them again.
            try
            {
                // CDtAbstractThumbクラスと同じLoggerを利用する
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // Only a callback is supplied. WPF merges override metadata with the inherited
                // metadata, so IsResizing keeps its inherited default value, and any callback from
                // the base metadata still runs alongside this one.
                FrameworkPropertyMetadata isResizingFrameworkPropertyMetadata = new FrameworkPropertyMetadata(
                    new PropertyChangedCallback(isResizingPropertyChangedCallback));
                CDtAbstractThumb.IsResizingProperty.OverrideMetadata(typeof(CDtTextAnnotationThumbBase), isResizingFrameworkPropertyMetadata);

                FrameworkPropertyMetadata isMovingFrameworkPropertyMetadata = new FrameworkPropertyMetadata(
                    new PropertyChangedCallback(isMovingPropertyChangedCallback));
                // The same merge for IsMoving connects isMovingPropertyChangedCallback, so the end
                // of a move reaches CompleteMove.
                CDtAbstractThumb.IsMovingProperty.OverrideMetadata(typeof(CDtTextAnnotationThumbBase), isMovingFrameworkPropertyMetadata);
            }
            finally
            {
                // CDtAbstractThumbクラスと同じLoggerを利用する
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTextAnnotationThumbBase"/> class.
        /// </summary>
        public CDtTextAnnotationThumbBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTextAnnotationThumbBase"/> class.
        /// </summary>
        /// <param name="i_templateName">A template name.</param>
        public CDtTextAnnotationThumbBase(string i_templateName) 
        {
            // Only this constructor sets up the instance state the rest of the class relies on.
            // The parameterless constructor sets none of these fields and does not call
            // InitializeBindings.
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                
                // Self-adjust mode selects the rotated-bounds placement in OnRender and lifts the
                // inner text box MaxHeight when a resize starts. It also keeps
                // originalMaxWidthPropertyChangedCallback from clamping OriginalWidth once an
                // inner text box exists.
                m_isSelfAdjust = true;
                // The adorner must exist before InitializeBindings runs. That method binds the
                // adorner's layout width, height and visibility, and SetBinding on a null adorner
                // would throw.
                m_adorner = new CDtCornerAndMidpointAdorner(this, true, null, null, null, false);
                
                // An empty size means there is no editing snapshot. OnRender draws the editing
                // background only when this is not empty, and isEditingPropertyChangedCallback
                // replaces it with the original size when editing starts.
                m_beforeEditAreaSize = Size.Empty;
                m_beforeEditInPagePoint = new Point();
                // Left false here; it is raised when editing starts, so that OnRender captures the
                // text area's page position on its next pass.
                m_beforeEditInvalidate = false;

                // Guarded by m_isInitialized, so a later call from a derived class does not add
                // the bindings a second time.
                InitializeBindings();

                // Templateの取得。明示的に指定されている場合には、指定されているTemplateを利用する。
                if (!string.IsNullOrEmpty(i_templateName))
                {
                    // FindResource searches the application resources and throws when the key is
                    // missing. A resource of another type gives null through the as cast, which
                    // sets Template to null. A null or empty name leaves the template untouched.
                    Template = Application.Current.FindResource(i_templateName) as ControlTemplate;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Make current object to string.
        /// </summary>
        /// <returns>A string type.</returns>
        public override string ToString()
        {
            // CR(CA1305) の指摘により対応
            return string.Format(
                    CultureInfo.CurrentCulture, 
                    "Base: {0} " +
                    "Text: {1} " +
                    "OriginalMaxWidth: {2} " +
                    "OriginalMaxHeight: {3} " +
                    "OriginalWidth: {4} " +
                    "OriginalHeight: {5} " +
                    "TextDecoration: {6} " +
                    "TextVisibility: {7} " +
                    "LinePattern: {8} " +
                    "LineThickness: {9} " +
                    "LineColor: {10} " +
                    "FillColor: {11} " +
                    "RotateAngle: {12} " +
                    "RotateCenterX: {13} " +
                    "RotateCenterY: {14} " +
                    "IsEditing: {15} " +
                    "CaretIndex: {16} " +
                    "SelectionStartIndex: {17} " +
                    "FirstParagraphTextAlignment: {18}",
                    base.ToString(),
                    this.Text,
                    this.OriginalMaxWidth,
                    this.OriginalMaxHeight,
                    this.OriginalWidth,
                    this.OriginalHeight,
                    this.TextDecoration,
                    this.TextVisibility,
                    this.LinePattern,
                    this.LineThickness,
                    this.LineColor,
                    this.FillColor,
                    this.RotateAngle,
                    this.RotateCenterX,
                    this.RotateCenterY,
                    this.IsEditing,
                    this.CaretIndex,
                    this.SelectionStartIndex,
                    this.FirstParagraphTextAlignment);
        }

        /// <summary>
        /// Initialize Resize Command Binding.
        /// </summary>
        /// <param name="i_resizePreparing">A ResizePreparing binding.</param>
        /// <param name="i_resizeStarted">A ResizeStarted binding.</param>
        /// <param name="i_resizing">A Resizing binding.</param>
        /// <param name="i_resizeCompleted">A ResizeCompleted binding.</param>
        /// <param name="i_resizeCancel">A ResizeCancel binding.</param>
        internal override void InitializeResizeCommandBinding(
                                    CommandBinding i_resizePreparing,
                                    CommandBinding i_resizeStarted,
                                    CommandBinding i_resizing,
                                    CommandBinding i_resizeCompleted,
                                    CommandBinding i_resizeCancel)
        {
            try
            {
                // The base registers the bindings first. Each of the five bindings is then also
                // added to the adorner's CommandBindings, and its command, cast to RoutedCommand,
                // is stored on the matching adorner property. Every argument must be non-null and
                // m_adorner must be a CDtCornerAndMidpointAdorner, or a NullReferenceException
                // ends the call partway. A command that is not a RoutedCommand leaves that adorner
                // property null.
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                // binding setting
                base.InitializeResizeCommandBinding(i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                // bind ResizePreparing Command and ResizePreparing call
                this.m_adorner.CommandBindings.Add(i_resizePreparing);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;

                // bind ResizeStarted Command and ResizeStarted call
                this.m_adorner.CommandBindings.Add(i_resizeStarted);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;

                // bind Resizing Command and Resizing call
                this.m_adorner.CommandBindings.Add(i_resizing);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizingCommand = i_resizing.Command as RoutedCommand;

                // bind ResizeCompleted Command and ResizeCompleted call
                this.m_adorner.CommandBindings.Add(i_resizeCompleted);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;

                // bind ResizeCancel Command and ResizeCancel call
                this.m_adorner.CommandBindings.Add(i_resizeCancel);
                (this.m_adorner as CDtCornerAndMidpointAdorner).ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// InitializeTextEditFixCommand method.
        /// </summary>
        /// <param name="io_fixCommand">TextEditFix Command</param>
        internal void InitializeTextEditFixCommand(RoutedCommand io_fixCommand)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", io_fixCommand);

                // A null command is ignored: no binding is added and TextEditFixCommand keeps its
                // previous value.
                if (io_fixCommand != null)
                {
                    // Each call adds one more binding to this control's CommandBindings. Executing
                    // the command with this control, or an element inside it, as target therefore
                    // calls TextEditFixCmdExecuted.
                    CommandBinding commandBinding = new CommandBinding(io_fixCommand, TextEditFixCmdExecuted);
                    this.CommandBindings.Add(commandBinding);
                    this.TextEditFixCommand = io_fixCommand;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_fixCommand);
            }
        }

        /// <summary>
        /// get text changed flag
        /// </summary>
        /// <returns>TextChanged</returns>
        internal bool GetIsTextChanged()
        {
            // Returns the flag as stored. This class never writes m_isTextChanged, so it reads
            // false until other code assigns it.
            return this.m_isTextChanged;
        }

        /// <summary>
        /// Measures the size of a control.
        /// </summary>
        /// <param name="constraint">Constraint to controls.</param>
        /// <returns>Measured size of the control.</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Starts from the constraint so the local has a value. On failure the exception is
            // rethrown, and this value is never returned.
            Size resultSize = constraint;
            try
            {
                resultSize = base.MeasureOverride(constraint);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // While editing, this control requests keyboard focus before the exception is
                // passed on; throw without an argument keeps the original stack trace.
                if (this.IsEditing)
                {
                    this.Focus();
                }
                throw;
            }
            return resultSize;
        }

        /// <summary>
        /// Called when [render].
        /// </summary>
        /// <param name="drawingContext">The drawing context.</param>
        protected override void  OnRender(DrawingContext drawingContext)
        {
            // Draws up to two layers on the control's own drawing surface, which WPF renders
            // behind the template's child visuals. During a move or resize it draws a VisualBrush
            // snapshot of the inner text box. During an edit it draws a filled rectangle covering
            // both the current text area and the area the text had when editing began.
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", drawingContext);
                
                if (null == drawingContext)
                {
                    return;
                }

                // The field is copied to a local so every later step uses the same instance.
                // Nothing is drawn until that text box exists and is loaded, because its
                // ActualWidth/Height and TranslatePoint are needed below.
                FrameworkElement innerTextBox = m_innerTextBox;
                if (null == innerTextBox || false == innerTextBox.IsLoaded)
                {
                    return;
                }

                if (IsMoving || IsResizing)
                {
                    // The VisualBrush mirrors the inner text box live, so the drawn rectangle
                    // shows the current text while the thumb is being moved or resized.
                    VisualBrush ellipseBrush = new VisualBrush(innerTextBox);
                    // The opacity from GetRenderOpacity applies to whichever branch runs below,
                    // and it is removed by the single Pop that follows both branches; the push and
                    // pop must stay paired.
                    drawingContext.PushOpacity(GetRenderOpacity(AnnotationOpacity));
                    
                    
                    // If LineThickness larger than 10, set it to margin.
                    // Otherwise, 10.
                    double margin = 10.0;
                    // This margin matches the inflate converter: the thumb is laid out 10 units
                    // beyond the annotation frame unless the line is thicker. Thickness 4 gives
                    // margin 10 and a drawing offset of 10 - 4 = 6. Thickness 14 gives margin 14
                    // and an offset of 0.
                    if (10.0 < LineThickness)
                    {
                        margin = LineThickness;
                    }

                    if (m_isSelfAdjust)
                    {
                        // The text box rectangle is rotated about its own origin only to read its
                        // axis-aligned Bounds, the size that the rotated text occupies. The
                        // geometry itself is never drawn.
                        RectangleGeometry rect = new RectangleGeometry(new Rect(0, 0, innerTextBox.ActualWidth, innerTextBox.ActualHeight));
                        rect.Transform = new RotateTransform(RotateAngle);

                        Point okPoint = new Point();

                        // Flooring maps 89.9 to 89, which keeps that angle in the first case. Each
                        // case anchors the snapshot to one corner of the thumb: top-left for 0 to
                        // 89, top-right for 90 to 179, bottom-right for 180 to 269, and
                        // bottom-left otherwise.
                        int normalizedAngle = (int)Math.Floor(RotateAngle);
                        if ((0 <= normalizedAngle) && (normalizedAngle < 90))
                        {
                            okPoint.X = margin - LineThickness;
                            okPoint.Y = margin - LineThickness;
                        }
                        else if ((90 <= normalizedAngle) && (normalizedAngle < 180))
                        {
                            // Example: with Width 220, rotated bounds 100 wide, margin 10 and
                            // thickness 4, X = 220 - 100 - 10 - 4 = 106 and Y = 10 - 4 = 6.
                            okPoint.X = Width - rect.Bounds.Width - margin - LineThickness;
                            okPoint.Y = margin - LineThickness;
                        }
                        else if ((180 <= normalizedAngle) && (normalizedAngle < 270))
                        {
                            okPoint.X = Width - rect.Bounds.Width - margin - LineThickness;
                            okPoint.Y = Height - rect.Bounds.Height - margin - LineThickness;
                        }
                        else
                        {
                            okPoint.X = margin - LineThickness;
                            okPoint.Y = Height - rect.Bounds.Height - margin - LineThickness;
                        }

                        // No transform is pushed here. The brush's default Fill stretch scales the
                        // unrotated text box visual to fill the rotated bounds rectangle.
                        drawingContext.DrawRectangle(ellipseBrush, null, new Rect(okPoint.X, okPoint.Y, rect.Bounds.Width, rect.Bounds.Height));
                    }
                    else
                    {
                   
                        // Draw alternative rectangle, inflateamount is margin
                        drawingContext.DrawRectangle(ellipseBrush, null, new Rect(margin - LineThickness, margin - LineThickness, AnnotationWidth, AnnotationHeight));
                    }
                    // Removes the opacity pushed before the branch.
                    drawingContext.Pop();
                }

                // m_beforeEditAreaSize is non-empty only between the start and end of an edit, as
                // set by isEditingPropertyChangedCallback. This layer therefore appears only for
                // instances that callback handles.
                if (IsEditing && !m_beforeEditAreaSize.IsEmpty)
                {
                    //Translate the origin of the innerText to the origin of the ThumbAnnotation,and receive the point.
                    Point textAreaPoint = innerTextBox.TranslatePoint(new Point(0,0), this);
                    
                    //Make the rectangle as innerText's one.
                    Rect textAreaRect = new Rect(textAreaPoint,
                                                     new Size(innerTextBox.ActualWidth, innerTextBox.ActualHeight));

                    // While the flag is raised, the text area's top-left corner is stored in page
                    // coordinates by adding AnnotationX/Y. The flag drops only once some text
                    // exists. With an empty box, the point follows the text area on every render,
                    // and it freezes at the first render after text appears.
                    if (m_beforeEditInvalidate)
                    {
                        //Calculate the point when editing is started.
                        m_beforeEditInPagePoint.X = AnnotationX + textAreaPoint.X;
                        m_beforeEditInPagePoint.Y = AnnotationY + textAreaPoint.Y;
                        if (!IsTextEmpty)
                        {
                            m_beforeEditInvalidate = false;
                        }
                    }

                    //Translate the origin of the pageand receive the value.
                    Point beforeEditPointOnTA = new Point(m_beforeEditInPagePoint.X - AnnotationX,
                                     m_beforeEditInPagePoint.Y - AnnotationY);

                    //Rotate the origin of the ThumbAnnotation with RotateAngle -> The Point(innerTextArea.Left, innerTextArea.Top) -> = unroatedStartPoint
                    Matrix matirix = new Matrix();
                    // The offset from the text area origin to the stored point is rotated by
                    // -RotateAngle, which places that point in the unrotated frame of the text
                    // area. Example: an angle of 90 turns the offset (0, 20) into about (20, 0).
                    matirix.Rotate(-RotateAngle);
                    Vector rotatedUnitVector = matirix.Transform(new Vector(beforeEditPointOnTA.X - textAreaRect.X ,
                        beforeEditPointOnTA.Y - textAreaRect.Y));
                    // Adding back the text area origin gives the pre-edit corner in the same frame
                    // as textAreaRect, so the two rectangles can be combined.
                    Point unRotatedStartPoint = new Point(textAreaRect.X + rotatedUnitVector.X,
                        textAreaRect.Y + rotatedUnitVector.Y);

                    //Unify rectangle and size of the annotationArea before editing.
                    Rect unifiedRect = Rect.Union(textAreaRect, new Rect(unRotatedStartPoint, m_beforeEditAreaSize));

                    // White is the fallback fill, so the area is painted opaque when no fill, or a
                    // fill whose color equals the transparent color, is set.
                    Brush fillBrush = Brushes.White;
                    if(null != FillColor)
                    {
                        // The comparison is by Color value, so any brush whose color differs from
                        // Brushes.Transparent's color, including other fully transparent colors,
                        // is used as is.
                        if(!FillColor.Color.Equals(Brushes.Transparent.Color))
                        {
                            fillBrush = FillColor;
                        }
                    }
                    //Because unify = rotate transform
                    drawingContext.PushTransform(new RotateTransform(RotateAngle, textAreaRect.X, textAreaRect.Y));
                    // unifiedRect lies in the unrotated frame anchored at the text area's top-left
                    // corner, so rotating about that same point lines the painted area up with the
                    // rotated text. Because the union holds both the current area and the pre-edit
                    // size, the old area stays painted while the text shrinks during an edit.
                    drawingContext.DrawRectangle(fillBrush, null, unifiedRect);
                    // Removes the rotation so later drawing is unaffected.
                    drawingContext.Pop();

                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Called whan preview mouse button down occured.
        /// </summary>
        /// <param name="i_args">Event parameters.</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_args);
                
                bool handleOverride = false;
                // The override path applies only during an edit, when MovePreparingCommand is set
                // and the inner text box is not under the mouse. Otherwise the base handler runs
                // unchanged.
                if (i_args != null && this.IsEditing && this.MovePreparingCommand != null )
                {
                    if (null != this.m_innerTextBox && !this.m_innerTextBox.IsMouseOver)
                    {
                        Point pt = i_args.GetPosition(this);
                        // The hit area is the thumb's own size in its coordinates, which includes
                        // the inflated margin that InitializeBindings adds around the annotation
                        // frame.
                        Rect rect = new Rect(0, 0, this.Width, this.Height);
                        if (rect.Contains(pt))
                        {
                            // A press inside the thumb but outside the text box becomes a move
                            // request when MovePreparingCommand can execute with this control as
                            // target.
                            handleOverride = this.MovePreparingCommand.CanExecute(null, this);
                        }
                        else
                        {
                            // A press outside the thumb is marked handled, yet handleOverride
                            // stays false, so the base handler still receives the event.
                            i_args.Handled = true;
                        }

                        if (handleOverride)
                        {
                            // The command parameter is this control's runtime type. When this path
                            // runs, the base handler is skipped.
                            this.MovePreparingCommand.Execute(this.GetType(), this);
                        }
                    }
                }

                if (!handleOverride)
                {
                    base.OnPreviewMouseLeftButtonDown(i_args);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Initialize bindings.
        /// </summary>
        protected void InitializeBindings()
        {
            // The body runs at most once per instance. m_isInitialized is set in the finally
            // block, so even a call that threw partway skips the body on the next call.
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                
                if (!m_isInitialized)
                {
                    // bind margin values
                    Binding lineThicknessBinding = new Binding("LineThickness");
                    lineThicknessBinding.Source = this;
                    lineThicknessBinding.Mode = BindingMode.OneWay;

                    Binding annotationXBinding = new Binding("AnnotationX");
                    annotationXBinding.Source = this;
                    annotationXBinding.Mode = BindingMode.OneWay;
                    
                    MultiBinding btcLeftBinding = new MultiBinding();
                    btcLeftBinding.Bindings.Add(annotationXBinding);
                    btcLeftBinding.Bindings.Add(lineThicknessBinding);
                    btcLeftBinding.Mode = BindingMode.OneWay;
                    // Canvas.Left = AnnotationX + LineThickness - margin, where the margin is 10
                    // or the thickness if that is larger. AnnotationX 100 with thickness 4 gives
                    // 94; with thickness 12 it gives 100.
                    btcLeftBinding.Converter = new CDtTextAnnotationInflateConverter(10);
                    btcLeftBinding.ConverterParameter = false;
                    this.SetBinding(Canvas.LeftProperty, btcLeftBinding);

                    Binding annotationYBinding = new Binding("AnnotationY");
                    annotationYBinding.Source = this;
                    annotationYBinding.Mode = BindingMode.OneWay;
                    

                    MultiBinding btcTopBinding = new MultiBinding();
                    btcTopBinding.Bindings.Add(annotationYBinding);
                    btcTopBinding.Bindings.Add(lineThicknessBinding);
                    btcTopBinding.Mode = BindingMode.OneWay;
                    btcTopBinding.Converter = new CDtTextAnnotationInflateConverter(10);
                    btcTopBinding.ConverterParameter = false;
                    // Canvas.Top follows the same rule with AnnotationY, so the thumb extends the
                    // same distance above the frame as to its left.
                    this.SetBinding(Canvas.TopProperty, btcTopBinding);

                    Binding annotationWidthBinding = new Binding("AnnotationWidth");
                    annotationWidthBinding.Source = this;
                    annotationWidthBinding.Mode = BindingMode.OneWay;

                    MultiBinding btcWidthBinding = new MultiBinding();
                    btcWidthBinding.Bindings.Add(annotationWidthBinding);
                    btcWidthBinding.Bindings.Add(lineThicknessBinding);
                    btcWidthBinding.Mode = BindingMode.OneWay;
                    btcWidthBinding.Converter = new CDtTextAnnotationInflateConverter(10);
                    // A true parameter selects the size formula: Width = max(0, AnnotationWidth -
                    // 2 * thickness + 2 * margin). A width of 200 with thickness 4 gives 212; with
                    // thickness 12 it gives 200.
                    btcWidthBinding.ConverterParameter = true;
                    this.SetBinding(FrameworkElement.WidthProperty, btcWidthBinding);

                    MultiBinding btcIco_WidthBinding = new MultiBinding();
                    btcIco_WidthBinding.Bindings.Add(annotationWidthBinding);
                    btcIco_WidthBinding.Bindings.Add(lineThicknessBinding);
                    btcIco_WidthBinding.Mode = BindingMode.OneWay;
                    // A margin of 0 stays 0 in Convert, because only a nonzero margin is replaced
                    // by a larger thickness. The adorner's layout width is therefore max(0,
                    // AnnotationWidth - 2 * thickness): 200 and 4 give 192, while 5 and 4 give 0.
                    btcIco_WidthBinding.Converter = new CDtTextAnnotationInflateConverter(0);
                    btcIco_WidthBinding.ConverterParameter = true;
                    m_adorner.SetBinding(CDtCornerAdorner.LayoutWidthProperty, btcIco_WidthBinding);

                    Binding annotationHeightBinding = new Binding("AnnotationHeight");
                    annotationHeightBinding.Source = this;
                    annotationHeightBinding.Mode = BindingMode.OneWay;
                    
                    MultiBinding btcHeightBinding = new MultiBinding();
                    btcHeightBinding.Bindings.Add(annotationHeightBinding);
                    btcHeightBinding.Bindings.Add(lineThicknessBinding);
                    btcHeightBinding.Mode = BindingMode.OneWay;
                    btcHeightBinding.Converter = new CDtTextAnnotationInflateConverter(10);
                    btcHeightBinding.ConverterParameter = true;
                    // Height uses the same inflated formula as Width, with AnnotationHeight. Both
                    // bindings share lineThicknessBinding, so a change in thickness updates
                    // position and size together.
                    this.SetBinding(FrameworkElement.HeightProperty, btcHeightBinding);

                    MultiBinding btcIco_HeightBinding = new MultiBinding();
                    btcIco_HeightBinding.Bindings.Add(annotationHeightBinding);
                    btcIco_HeightBinding.Bindings.Add(lineThicknessBinding);
                    btcIco_HeightBinding.Mode = BindingMode.OneWay;
                    btcIco_HeightBinding.Converter = new CDtTextAnnotationInflateConverter(0);
                    btcIco_HeightBinding.ConverterParameter = true;
                    // The adorner's layout height uses the uninflated formula, matching the layout
                    // width above.
                    m_adorner.SetBinding(CDtCornerAdorner.LayoutHeightProperty, btcIco_HeightBinding);

                    Binding annotationVisivillityBinding = new Binding("AdornerVisibility");
                    annotationVisivillityBinding.Source = this;
                    annotationVisivillityBinding.Mode = BindingMode.OneWay;
                    // Adorner visibility follows AdornerVisibility one way. None of these bindings
                    // write back, so the converter's ConvertBack is never used by them.
                    m_adorner.SetBinding(UIElement.VisibilityProperty, annotationVisivillityBinding);
                }
            }
            finally
            {
                this.m_isInitialized = true;
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

#pragma warning disable 1573
        /// <summary>
        /// TextEditFix Command Executed
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="io_args"></param>
        protected virtual void TextEditFixCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // A virtual handler reached through the binding made in InitializeTextEditFixCommand;
            // in this class it only logs entry and exit.
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_args);
            }
        }
#pragma warning restore 1573

        /// <summary>
        /// Adjusts the resized size.
        /// </summary>
        protected virtual void AdjustResizedSize()
        {
            // Called by isResizingPropertyChangedCallback when IsResizing turns false; in this
            // class it only logs entry and exit.
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Completes the move.
        /// </summary>
        protected virtual void CompleteMove()
        {
            // Called by isMovingPropertyChangedCallback when IsMoving turns false; in this class
            // it only logs entry and exit.
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the CDtAbstractAnnotationThumb control.
        /// </summary>
        /// <param name="i_sender">The i_sender.</param>
        /// <param name="io_eventArgs">The i_e.</param>
        protected override void PreviewKeyDownEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);

                // During an edit, the base key handling is skipped entirely, and this method
                // leaves the event unhandled.
                if (!IsEditing)
                {
                    base.PreviewKeyDownEventHandler(i_sender, io_eventArgs);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }
        #endregion

        #region PropertyChangedCallbacks

        /// <summary>
        /// CallBacks when Original Max Width property changed.
        /// </summary>
        /// <param name="i_object">The i_object.</param>
        /// <param name="io_eventArgs">The i_e.</param>
        private static void originalMaxWidthPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_object, io_eventArgs);

                CDtTextAnnotationThumbBase obj = i_object as CDtTextAnnotationThumbBase;
                // Clamping applies only once the control is loaded, so values set before loading
                // are not adjusted here.
                if (null != obj && obj.IsLoaded)
                {
                    FrameworkElement innerTextBox = obj.m_innerTextBox;
                    // Clamping happens only when self-adjust is off or no inner text box exists.
                    // Example: OriginalMaxWidth 100 with OriginalWidth 150 sets OriginalWidth to
                    // 100. That assignment runs originalWidthPropertyChangedCallback, which finds
                    // 100 not above 100 and stops.
                    if (!obj.m_isSelfAdjust || null == innerTextBox)
                    {
                        if (obj.OriginalMaxWidth < obj.OriginalWidth)
                        {
                            obj.OriginalWidth = obj.OriginalMaxWidth;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

#pragma warning disable 1573

        /// <summary>
        /// CallBacks when original with property changed.
        /// </summary>
        /// <param name="i_object">The i_object.</param>
        /// <param name="io_eventArgs">The i_e.</param>
        private static void originalWidthPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_object, io_eventArgs);

                // The cast is to CDtTextAnnotationThumb, so this clamp applies only to instances
                // of that type. For a loaded instance, a width above OriginalMaxWidth is replaced
                // by the maximum, and the resulting second change passes the check, ending the
                // recursion.
                CDtTextAnnotationThumb obj = i_object as CDtTextAnnotationThumb;
                if (null != obj && obj.IsLoaded)
                {
                    if (obj.OriginalMaxWidth < obj.OriginalWidth)
                    {
                        obj.OriginalWidth = obj.OriginalMaxWidth;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// CallBacks when isEditing property changed.
        /// </summary>
        /// <param name="i_object">The i_object.</param>
        /// <param name="io_eventArgs">The i_e.</param>
        private static void isEditingPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_object, io_eventArgs);
                
                // Like the width callback, this acts only on CDtTextAnnotationThumb instances; for
                // any other instance, the pre-edit fields keep their values.
                CDtTextAnnotationThumb obj = i_object as CDtTextAnnotationThumb;
                if (null != obj)
                {
                    // Each change first clears the capture flag and the stored page point, so a
                    // new edit never reuses a previous position.
                    obj.m_beforeEditInvalidate = false;
                    obj.m_beforeEditInPagePoint.X = 0;
                    obj.m_beforeEditInPagePoint.Y = 0;

                    if (obj.IsEditing)
                    {
                        // Starting an edit keeps the current OriginalWidth/Height as the pre-edit
                        // size and asks OnRender to capture the text area position. Ending an edit
                        // empties the size, which turns the editing background off.
                        obj.m_beforeEditAreaSize = new Size(obj.OriginalWidth, obj.OriginalHeight);
                        obj.m_beforeEditInvalidate = true;
                    }
                    else
                    {
                        obj.m_beforeEditAreaSize = Size.Empty;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// Apply changing of is text empty propety.
        /// </summary>
        /// <param name="i_object">Dependency object.</param>
        /// <param name="i_eventArgs">DependencyChanged event args.</param>
        private static void isTextEmptyPropetyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs i_eventArgs)
        {
            // Text-empty and selection-empty changes both route to the same enable refresh.
            EnableFunctionFontSettingCommnadExecuter(i_object);
        }

        /// <summary>
        /// Apply changing of is selection empty propety.
        /// </summary>
        /// <param name="i_object">Dependency object.</param>
        /// <param name="i_eventArgs">DependencyChanged event args.</param>
        private static void isSelectionEmptyPropetyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs i_eventArgs)
        {
            EnableFunctionFontSettingCommnadExecuter(i_object);
        }

        /// <summary>
        /// CallBacks when isResizing property changed.
        /// </summary>
        /// <param name="i_object">The i_object.</param>
        /// <param name="io_eventArgs">The i_e.</param>
        private static void isResizingPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_object, io_eventArgs);

                CDtTextAnnotationThumbBase obj = i_object as CDtTextAnnotationThumbBase;
                if (null != obj)
                {
                    // A NewValue of true marks the start of a resize; false marks its end.
                    if (Convert.ToBoolean(io_eventArgs.NewValue, CultureInfo.InvariantCulture))
                    {
                        if ((null != obj) && (null != obj.m_innerTextBox))
                        {
                            FrameworkElement innerTextBox = obj.m_innerTextBox;

                            if (false == innerTextBox.IsLoaded)
                            {
                                // UpdateLayout forces a layout pass for the inner text box when it
                                // is not yet loaded, so its sizes are current before the resize
                                // proceeds.
                                innerTextBox.UpdateLayout();
                            }

                            if (obj.m_isSelfAdjust)
                            {
                                // In self-adjust mode, the height cap on the inner text box is
                                // removed for the resize; this class does not set it back.
                                innerTextBox.MaxHeight = double.PositiveInfinity;
                            }
                        }
                    }
                    else
                    {
                        // The end of a resize calls the virtual AdjustResizedSize.
                        obj.AdjustResizedSize();
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// CallBacks when isMoving property changed.
        /// </summary>
        /// <param name="i_object">The i_object.</param>
        /// <param name="io_eventArgs">The i_e.</param>
        private static void isMovingPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_object, io_eventArgs);

                CDtTextAnnotationThumbBase obj = i_object as CDtTextAnnotationThumbBase;
                if (null != obj)
                {
                    // Only the change to false reaches CompleteMove. WPF calls this callback only
                    // when the value actually changes, so repeated assignments of false do not
                    // call it again.
                    if (!Convert.ToBoolean(io_eventArgs.NewValue, CultureInfo.InvariantCulture))
                    {
                        obj.CompleteMove();
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

		#endregion

        #region References Changed CallBack

        /// <summary>
        /// EnableFunctionFontSettingCommnad実行（他属性変更に伴うEnable制御）
        /// </summary>
        /// <param name="i_object">変更先インスタンス</param>
        protected static void EnableFunctionFontSettingCommnadExecuter(DependencyObject i_object)
        {
            CDtTextAnnotationThumbBase thumbBase = i_object as CDtTextAnnotationThumbBase;
            if (null != thumbBase &&
                null != thumbBase.EnableFunctionFontSettingCommnad)
            {
                // Runs with a null parameter and without a CanExecute check, for any instance of
                // this class whose command is set.
                thumbBase.EnableFunctionFontSettingCommnad.Execute(null);
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Text annotation inflation converter.
        /// </summary>
        protected class CDtTextAnnotationInflateConverter : IMultiValueConverter
        {
            #region Variables

            /// <summary>
            /// The m_margin.
            /// </summary>
            private int m_margin;

            /// <summary>
            /// Logger.
            /// </summary>
            private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

            #endregion

            #region Constructor/Destructor

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtTextAnnotationInflateConverter"/> class.
            /// </summary>
            public CDtTextAnnotationInflateConverter()
            {
                try
                {
                    // The parameterless constructor leaves m_margin at 0, so Convert then adds no
                    // margin at all.
                    s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                }
                finally 
                {
                    s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtTextAnnotationInflateConverter"/> class.
            /// </summary>
            /// <param name="i_margin">The i_margin.</param>
            public CDtTextAnnotationInflateConverter(int i_margin)
            {
                try
                {
                    s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_margin);
                    // Convert keeps a margin of 0 as 0, and treats any other value as a minimum
                    // that a thicker line can raise.
                    m_margin = i_margin;
                }
                finally
                {
                    s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Make current object to string.
            /// </summary>
            /// <returns>A string type.</returns>
            public override string ToString()
            {
                // CR(CA1305) の指摘により対応
                return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            }

            /// <summary>
            /// Convert text annotation area.
            /// </summary>
            /// <param name="values">Value numbers of convert.</param>
            /// <param name="targetType">Type of target value.</param>
            /// <param name="parameter">Parameter of convert.</param>
            /// <param name="culture">Culture information.</param>
            /// <returns>Converted value.</returns>
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // UnsetValue is returned whenever the inputs are missing, not numeric, or cause an
                // exception. The bound target then falls back to its default value.
                object ret = DependencyProperty.UnsetValue;

                try
                {
                    s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", values, targetType, parameter, culture);
                    // values[0] is the annotation coordinate or size and values[1] is the line
                    // thickness, in the order InitializeBindings adds them. Both go through
                    // ToString and double.TryParse, which use the current culture.
                    if (false == CDtConvertertParameterChecker.IsValuesNullOrUnsetValue(values, 2))
                    {
                        double left = 0.0;
                        bool isValue0Double = double.TryParse(values[0].ToString(), out left);
                        
                        double borderDoubleValue = 0.0;
                        bool isValue1Double = double.TryParse(values[1].ToString(), out borderDoubleValue);
                        if (isValue0Double && isValue1Double)
                        {
                            double margin = m_margin;
                            // Margin 10 with thickness 12 makes the margin 12; margin 10 with
                            // thickness 8 leaves it at 10; margin 0 stays 0 at any thickness.
                            if (m_margin != 0 && m_margin < borderDoubleValue)
                            {
                                margin = borderDoubleValue;
                            }

                            // When parameter is true, parameter of inflation is reduce.
                            if ((bool)parameter)
                            {
                                // The size grows by twice the margin and shrinks by twice the
                                // thickness, never below 0. Size 200, thickness 4 and margin 10
                                // give 200 - 8 + 20 = 212. A parameter that is not a bool throws
                                // here and is caught below.
                                ret = Math.Max(0, left - borderDoubleValue * 2 + margin * 2);
                            }
                            else
                            {
                                // For a position, the origin moves out by the margin and back in
                                // by the thickness: 100 + 4 - 10 = 94.
                                ret = left + borderDoubleValue - margin;
                            }
                        }
                    }
                }
                catch (Exception exception) 
                {
                    // Any failure, including a non-bool parameter, is logged and turned into
                    // UnsetValue instead of propagating into the binding engine.
                    s_logger.LogErrorException(exception);
                    ret = DependencyProperty.UnsetValue;
                }
                finally
                {
                    s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", ret);
                }

                return ret;
            }

            /// <summary>
            /// Convert back text annotation area.
            /// </summary>
            /// <param name="value">Object of value.</param>
            /// <param name="targetTypes">Type of target value.</param>
            /// <param name="parameter">Parameter of convert.</param>
            /// <param name="culture">Culture information.</param>
            /// <returns>Converted value.</returns>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                object[] ret = null;

                try
                {
                    s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", value, targetTypes, parameter, culture);
                    // Both sources are left unchanged by returning UnsetValue for each. The
                    // bindings built in InitializeBindings are one-way and never call this method.
                    ret = new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
                }
                catch (Exception exception)
                {
                    s_logger.LogErrorException(exception);
                    ret = new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
                }
                finally
                {
                    s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", ret);
                }

                return ret;
            }

            #endregion
        }
        #endregion
    }
}
