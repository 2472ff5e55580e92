using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Common;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// Represents a <see cref="T:System.Windows.Controls.Primitives.RepeatButton"/> up/down arrow 
    /// button containing text input that is designed for the <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> control.
    /// </summary>
    [TemplatePart(Name = "TextArea", Type = typeof(RibbonTextBox))]
    [TemplatePart(Name = "UpButton", Type = typeof(System.Windows.Controls.Primitives.RepeatButton))]
    [TemplatePart(Name = "DownButton", Type = typeof(System.Windows.Controls.Primitives.RepeatButton))]
    public class CDtRibbonSpinBox : CDtSpinBox
    {
        #region Dependency Properties
        /// <summary>
        /// Identifies the <see cref="LargeImageSource"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty LargeImageSourceProperty = RibbonControlService.LargeImageSourceProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="SmallImageSource"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty SmallImageSourceProperty = RibbonControlService.SmallImageSourceProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="Label"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = RibbonControlService.LabelProperty.AddOwner(typeof(CDtRibbonSpinBox));

        /// <summary>
        /// Identifies the <see cref="ToolTipTitle"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty ToolTipTitleProperty = RibbonControlService.ToolTipTitleProperty.AddOwner(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(new PropertyChangedCallback(CDtRibbonHelper.OnRibbonToolTipPropertyChanged)));
        /// <summary>
        /// Identifies the <see cref="ToolTipDescription"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty ToolTipDescriptionProperty = RibbonControlService.ToolTipDescriptionProperty.AddOwner(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(new PropertyChangedCallback(CDtRibbonHelper.OnRibbonToolTipPropertyChanged)));
        /// <summary>
        /// Identifies the <see cref="ToolTipImageSource"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty ToolTipImageSourceProperty = RibbonControlService.ToolTipImageSourceProperty.AddOwner(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(new PropertyChangedCallback(CDtRibbonHelper.OnRibbonToolTipPropertyChanged)));
        /// <summary>
        /// Identifies the <see cref="ToolTipFooterTitle"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty ToolTipFooterTitleProperty = RibbonControlService.ToolTipFooterTitleProperty.AddOwner(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(new PropertyChangedCallback(CDtRibbonHelper.OnRibbonToolTipPropertyChanged)));
        /// <summary>
        /// Identifies the <see cref="ToolTipFooterDescription"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty ToolTipFooterDescriptionProperty = RibbonControlService.ToolTipFooterDescriptionProperty.AddOwner(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(new PropertyChangedCallback(CDtRibbonHelper.OnRibbonToolTipPropertyChanged)));
        /// <summary>
        /// Identifies the <see cref="ToolTipFooterImageSource"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty ToolTipFooterImageSourceProperty = RibbonControlService.ToolTipFooterImageSourceProperty.AddOwner(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(new PropertyChangedCallback(CDtRibbonHelper.OnRibbonToolTipPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="ControlSizeDefinition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ControlSizeDefinitionProperty = RibbonControlService.ControlSizeDefinitionProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="IsInControlGroup"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInControlGroupProperty = RibbonControlService.IsInControlGroupProperty.AddOwner(typeof(CDtRibbonSpinBox));

        /// <summary>
        /// Identifies the <see cref="IsInQuickAccessToolBar"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty IsInQuickAccessToolBarProperty = RibbonControlService.IsInQuickAccessToolBarProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="QuickAccessToolBarControlSizeDefinition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarControlSizeDefinitionProperty = RibbonControlService.QuickAccessToolBarControlSizeDefinitionProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="Ribbon"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty RibbonProperty = RibbonControlService.RibbonProperty.AddOwner(typeof(CDtRibbonSpinBox));

        /// <summary>
        /// Identifies the <see cref="MouseOverBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderBrushProperty = RibbonControlService.MouseOverBorderBrushProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="MouseOverBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = RibbonControlService.MouseOverBackgroundProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="PressedBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBorderBrushProperty = RibbonControlService.PressedBorderBrushProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="PressedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundProperty = RibbonControlService.PressedBackgroundProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="FocusedBorderBrush"/> dependency property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty FocusedBorderBrushProperty = RibbonControlService.FocusedBorderBrushProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="FocusedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusedBackgroundProperty = RibbonControlService.FocusedBackgroundProperty.AddOwner(typeof(CDtRibbonSpinBox));

        /// <summary>
        /// Identifies the <see cref="QuickAccessToolBarId"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarIdProperty = RibbonControlService.QuickAccessToolBarIdProperty.AddOwner(typeof(CDtRibbonSpinBox));
        /// <summary>
        /// Identifies the <see cref="CanAddToQuickAccessToolBarDirectly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanAddToQuickAccessToolBarDirectlyProperty = RibbonControlService.CanAddToQuickAccessToolBarDirectlyProperty.AddOwner(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(true));
        /// <summary>
        /// Identifies the <see cref="KeyTip"/> dependency property.
        /// </summary>      
        public static readonly DependencyProperty KeyTipProperty = System.Windows.Controls.KeyTipService.KeyTipProperty.AddOwner(typeof(CDtRibbonSpinBox));

        /// <summary>
        /// Identifies the <see cref="TextBoxWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty = RibbonTextBox.TextBoxWidthProperty.AddOwner(typeof (CDtRibbonSpinBox), new FrameworkPropertyMetadata((double)(40)));
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets the large image to use in the ribbon for this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Windows.Media.ImageSource"/> for this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item.
        /// </returns>
        public ImageSource LargeImageSource
        {
            // This wrapper and the others in this region only forward to RibbonControlService.
            // LargeImageSourceProperty is that same attached property added to this owner, so
            // XAML, styles and this wrapper all set one value.
            get
            {
                return RibbonControlService.GetLargeImageSource(this);
            }
            set
            {
                RibbonControlService.SetLargeImageSource(this, value);
            }
        }
        /// <summary>
        /// Gets or sets small image to use in the ribbon for this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Windows.Media.ImageSource"/> for this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item.
        /// </returns>
        public ImageSource SmallImageSource
        {
            get
            {
                return RibbonControlService.GetSmallImageSource(this);
            }
            set
            {
                RibbonControlService.SetSmallImageSource(this, value);
            }
        }
        /// <summary>
        /// Gets or sets the text label to use in the ribbon for this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item.
        /// </summary>
        /// <returns>
        /// This <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item label.
        /// </returns>
        public string Label
        {
            get
            {
                return RibbonControlService.GetLabel(this);
            }
            set
            {
                RibbonControlService.SetLabel(this, value);
            }
        }
        /// <summary>
        /// Gets or sets the ToolTip title to use when this control is in the ribbon.
        /// </summary>
        /// <returns>
        /// A title for the ToolTip for this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item.
        /// </returns>
        public string ToolTipTitle
        {
            get
            {
                return RibbonControlService.GetToolTipTitle(this);
            }
            set
            {
                RibbonControlService.SetToolTipTitle(this, value);
            }
        }
        /// <summary>
        /// Gets or sets the text to use for the body of the ToolTip when this control is in the ribbon.
        /// </summary>
        /// <returns>
        /// The content of the ToolTip body for <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> use.
        /// </returns>
        public string ToolTipDescription
        {
            get
            {
                return RibbonControlService.GetToolTipDescription(this);
            }
            set
            {
                RibbonControlService.SetToolTipDescription(this, value);
            }
        }
        /// <summary>
        /// Gets or sets image source to use for the body of the ToolTip when this control is in the ribbon.
        /// </summary>
        /// <returns>
        /// The image to display in the ToolTip body for <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> use.
        /// </returns>
        public ImageSource ToolTipImageSource
        {
            get
            {
                return RibbonControlService.GetToolTipImageSource(this);
            }
            set
            {
                RibbonControlService.SetToolTipImageSource(this, value);
            }
        }
        /// <summary>
        /// Gets or sets the text to use for the footer title of the ToolTip when this control is in the ribbon.
        /// </summary>
        /// <returns>
        /// The content of the ToolTip footer title for <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> use.
        /// </returns>
        public string ToolTipFooterTitle
        {
            get
            {
                return RibbonControlService.GetToolTipFooterTitle(this);
            }
            set
            {
                RibbonControlService.SetToolTipFooterTitle(this, value);
            }
        }
        /// <summary>
        /// Gets or sets the text to use for the footer body of the ToolTip when this control is in the ribbon.
        /// </summary>
        /// <returns>
        /// The content of the ToolTip footer body for <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> use.
        /// </returns>
        public string ToolTipFooterDescription
        {
            get
            {
                return RibbonControlService.GetToolTipFooterDescription(this);
            }
            set
            {
                RibbonControlService.SetToolTipFooterDescription(this, value);
            }
        }
        /// <summary>
        /// Gets or sets the image source to use for the footer body of the ToolTip when this control is in the ribbon.
        /// </summary>
        /// <returns>
        /// The content of the ToolTip footer image for <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> use.
        /// </returns>
        public ImageSource ToolTipFooterImageSource
        {
            get
            {
                return RibbonControlService.GetToolTipFooterImageSource(this);
            }
            set
            {
                RibbonControlService.SetToolTipFooterImageSource(this, value);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="T:System.Windows.Controls.Ribbon.RibbonControlSizeDefinition"/> that defines how a given 
        /// <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> control behaves at a perticular breakpoint.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Controls.Ribbon.RibbonControlSizeDefinition"/> for this control. The default value is null.
        /// </returns>
        public RibbonControlSizeDefinition ControlSizeDefinition
        {
            get
            {
                return RibbonControlService.GetControlSizeDefinition(this);
            }
            set
            {
                RibbonControlService.SetControlSizeDefinition(this, value);
            }
        }
        /// <summary>
        /// Gets a value that indicates whether this control is in a <see cref="T:System.Windows.Controls.Ribbon.RibbonControlGroup"/> 
        /// for the <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> control.
        /// </summary>
        /// <returns>
        /// true if this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item is in a 
        /// <see cref="T:System.Windows.Controls.Ribbon.RibbonControlGroup"/>; otherwise, false. The default value is false.
        /// </returns>
        public bool IsInControlGroup
        {
            get
            {
                return RibbonControlService.GetIsInControlGroup(this);
            }
            // Only code in this assembly can set this. Reads go through RibbonControlService and
            // writes through CDtRibbonControlService, so the getter reflects a write only when
            // both act on IsInControlGroupProperty.
            internal set
            {
                CDtRibbonControlService.SetIsInControlGroup(this, value);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="T:System.Windows.Controls.Ribbon.RibbonControlSizeDefinition"/> that defines how a given 
        /// <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> control behaves at a perticular breakpoint when that control 
        /// is in the <see cref="T:System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Controls.Ribbon.RibbonControlSizeDefinition"/> for this control when it is in the 
        /// <see cref="T:System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar"/>. The default value is null.
        /// </returns>
        public RibbonControlSizeDefinition QuickAccessToolBarControlSizeDefinition
        {
            get
            {
                return RibbonControlService.GetQuickAccessToolBarControlSizeDefinition(this);
            }
            set
            {
                RibbonControlService.SetQuickAccessToolBarControlSizeDefinition(this, value);
            }
        }
        /// <summary>
        /// Gets a value that indicates whether this control is in the <see cref="T:System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar"/>.
        /// </summary>
        /// <returns>
        /// true if this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> item is in the 
        /// <see cref="T:System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar"/>; otherwise, false. The default value is false.
        /// </returns>
        public bool IsInQuickAccessToolBar
        {
            get
            {
                return RibbonControlService.GetIsInQuickAccessToolBar(this);
            }
            // Only code in this assembly can set this. Reads go through RibbonControlService and
            // writes through CDtRibbonControlService, so the getter reflects a write only when
            // both act on IsInQuickAccessToolBarProperty.
            internal set
            {
                CDtRibbonControlService.SetIsInQuickAccessToolBar(this, value);
            }
        }
        /// <summary>
        /// Gets the <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> that contains this control.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> that contains this control.
        /// </returns>
        public System.Windows.Controls.Ribbon.Ribbon Ribbon
        {
            // There is no setter; the containing ribbon is read through RibbonControlService and
            // is not assigned on this control.
            get
            {
                return RibbonControlService.GetRibbon(this);
            }
        }

        /// <summary>
        /// Gets or sets the border <see cref="T:System.Windows.Media.Brush"/> to use when the mouse is 
        /// positioned over the <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Media.Brush"/> to use for the border of this <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/>
        /// when the mouse is positioned over the element.
        /// </returns>
        public Brush MouseOverBorderBrush
        {
            get
            {
                return RibbonControlService.GetMouseOverBorderBrush(this);
            }
            set
            {
                RibbonControlService.SetMouseOverBorderBrush(this, value);
            }
        }
        /// <summary>
        /// Gets or sets the background <see cref="T:System.Windows.Media.Brush"/> to use when the mouse is 
        /// positioned over the <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Media.Brush"/> to use for the background of this <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/>
        /// when the mouse is positioned over the element.
        /// </returns>
        public Brush MouseOverBackground
        {
            get
            {
                return RibbonControlService.GetMouseOverBackground(this);
            }
            set
            {
                RibbonControlService.SetMouseOverBackground(this, value);
            }
        }

        /// <summary>
        /// Gets or sets the border <see cref="T:System.Windows.Media.Brush"/> to use when this 
        /// <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/> is pressed.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Media.Brush"/> to use for the border of this <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/>
        /// when the element is pressed.
        /// </returns>
        public Brush PressedBorderBrush
        {
            get
            {
                return RibbonControlService.GetPressedBorderBrush(this);
            }
            set
            {
                RibbonControlService.SetPressedBorderBrush(this, value);
            }
        }

        /// <summary>
        /// Gets or sets the background <see cref="T:System.Windows.Media.Brush"/> to use when this 
        /// <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/> is pressed.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Media.Brush"/> to use for the background of this <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/>
        /// when the element is pressed.
        /// </returns>
        public Brush PressedBackground
        {
            get
            {
                return RibbonControlService.GetPressedBackground(this);
            }
            set
            {
                RibbonControlService.SetPressedBackground(this, value);
            }
        }

        /// <summary>
        /// Gets or sets the background <see cref="T:System.Windows.Media.Brush"/> to use when this 
        /// <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> control has focus.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Media.Brush"/> to use for the background of this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/>
        /// control when the control has focus.
        /// </returns>
        public Brush FocusedBackground
        {
            get
            {
                return RibbonControlService.GetFocusedBackground(this);
            }
            set
            {
                RibbonControlService.SetFocusedBackground(this, value);
            }
        }
        /// <summary>
        /// Gets or sets the border <see cref="T:System.Windows.Media.Brush"/> to use when this 
        /// <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/> control has focus.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Media.Brush"/> to use for the border of this <see cref="T:System.Windows.Controls.Ribbon.Ribbon"/>
        /// control when the control has focus.
        /// </returns>
        public Brush FocusedBorderBrush
        {
            get
            {
                return RibbonControlService.GetFocusedBorderBrush(this);
            }
            set
            {
                RibbonControlService.SetFocusedBorderBrush(this, value);
            }
        }

        /// <summary>
        /// Gets or sets the object that identifies the copies of this <see cref="T:System.Windows.Controls.Ribbon.IRibbonControl"/>
        /// that are added to the <see cref="T:System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar" /> object. 
        /// </summary>
        /// <returns>
        /// <see cref="T:System.Object"/>
        /// </returns>
        public object QuickAccessToolBarId
        {
            get
            {
                return RibbonControlService.GetQuickAccessToolBarId(this);
            }
            set
            {
                RibbonControlService.SetQuickAccessToolBarId(this, value);
            }
        }

        /// <summary>
        /// Gets a value that indicates whether this control is allowed to add itself to the 
        /// <see cref="T:System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar"/> when the user right-clicks the control.
        /// </summary>
        /// <returns>
        /// true if this control is allowed to add itself to the <see cref="T:System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar"/>
        /// by itself; otherwise, false. The default value is true.
        /// </returns>
        public bool CanAddToQuickAccessToolBarDirectly
        {
            // This defaults to true through the metadata passed to AddOwner for this type.
            get
            {
                return RibbonControlService.GetCanAddToQuickAccessToolBarDirectly(this);
            }
            set
            {
                RibbonControlService.SetCanAddToQuickAccessToolBarDirectly(this, value);
            }
        }
        /// <summary>
        /// Gets or sets a string that appears when a user
        /// presses alt. This is typically the specific key or key combination
        /// that will trigger the input handler associated with the identified
        /// command. This is a dependency property.
        /// </summary>
        public string KeyTip
        {
            // The getter and setter use KeyTipService.KeyTipProperty directly rather than the
            // KeyTipProperty field. AddOwner returns the same DependencyProperty object, so both
            // name one value, and that is the value KeyTipService reads.
            get { return (string)GetValue(System.Windows.Controls.KeyTipService.KeyTipProperty); }
            set { this.SetValue(System.Windows.Controls.KeyTipService.KeyTipProperty, value); }
        }
        /// <summary>
        /// Gets or sets the width of the text box of the numeric up-down control. This is a dependency property.
        /// </summary>
        public double TextBoxWidth
        {
            // The default is 40, from the metadata given to this owner; it applies to
            // CDtRibbonSpinBox, not to RibbonTextBox. The cast holds because the property is typed
            // double.
            get { return (double)GetValue(TextBoxWidthProperty); }
            set { this.SetValue(TextBoxWidthProperty, value); }
        }

        #endregion
        #region Construction
        /// <summary>
        /// Initializes the static members of the <see cref="T:Selnevel.elroVo.CommonUI.Controls.Ribbon.CDtRibbonSpinBox"/> class.
        /// </summary>
        static CDtRibbonSpinBox()
        {
            // Without this override the control would keep the default style key inherited from
            // CDtSpinBox and take that style. Its template need not contain the inner text box
            // with the up and down buttons that OnApplyTemplate looks for.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(typeof(CDtRibbonSpinBox)));
            // The effective ToolTip is whatever CDtRibbonHelper.CoerceRibbonToolTip returns, so a
            // ToolTip assigned directly is not necessarily what appears. The ToolTip* properties
            // above register CDtRibbonHelper.OnRibbonToolTipPropertyChanged for their changes.
            FrameworkElement.ToolTipProperty.OverrideMetadata(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(null, new CoerceValueCallback(CDtRibbonHelper.CoerceRibbonToolTip)));
            // WPF normally suppresses tooltips on disabled elements. This keeps the ribbon tooltip
            // showing while the spin box is disabled.
            System.Windows.Controls.ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(CDtRibbonSpinBox), new FrameworkPropertyMetadata(true));
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Selnevel.elroVo.CommonUI.Controls.Ribbon.CDtRibbonSpinBox"/> class.
        /// </summary>
        public CDtRibbonSpinBox()
        {
            // The handler is static and gets the instance as sender, so registering it creates no
            // closure over this. It is added once per instance, before any template is applied, so
            // the KeyTip works whatever template ends up in use.
            System.Windows.Controls.KeyTipService.AddKeyTipAccessedHandler(this, new System.Windows.Controls.KeyTipAccessedEventHandler(keyTipAccessed));
        }
        #endregion
        #region Methods
        /// <summary>
        /// Builds the visual tree for the numeric up-down control when a new template
        /// is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // This stays ahead of the TextBox check and lookups below, which depend on
                // whatever the base template pass leaves in TextBox.
                base.OnApplyTemplate();
                // The template may not supply a text box. In that case the button lookups are
                // skipped and UpButton and DownButton keep whatever values they had, but the text
                // update below still runs.
                if (null != TextBox)
                {
                    // ApplyTemplate on the text box must come before FindName. Until the text box
                    // has built its own visual tree, its template parts do not exist, and both
                    // lookups would return null.
                    TextBox.ApplyTemplate();
                    // The up and down buttons are looked up in the inner text box's template, not
                    // in this control's own template. They are found only if that template
                    // declares parts named UP_BUTTON_NAME and DOWN_BUTTON_NAME. A missing part
                    // leaves the property null rather than throwing, because of the "as" cast.
                    UpButton = TextBox.Template.FindName(UP_BUTTON_NAME, TextBox) as System.Windows.Controls.Primitives.RepeatButton;
                    DownButton = TextBox.Template.FindName(DOWN_BUTTON_NAME, TextBox) as System.Windows.Controls.Primitives.RepeatButton;
                }
                // This runs whether or not a text box was found, so it happens on every template
                // application.
                UpdateTextPropertyAndTextBoxText();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // A bare throw rethrows with the original stack trace after the error is logged,
                // and the finally block still records the function end.
                throw;
            }
            finally
            {
                // This sits in finally so every start entry is paired with an end entry, including
                // when an exception propagates out of the method.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// This moves focus to the spin box when its KeyTip is chosen after the user presses Alt.
        /// </summary>
        static void keyTipAccessed(object sender, System.Windows.Controls.KeyTipAccessedEventArgs e)
        {
            // The handler is attached only in the constructor, and only to a CDtRibbonSpinBox. So
            // sender is that instance and the cast does not give null here.
            CDtRibbonSpinBox numericUpDown = sender as CDtRibbonSpinBox;
            // IsFocused is true only when the spin box element itself has focus. When the inner
            // text box holds focus this is false, and Focus is called anyway.
            if (!numericUpDown.IsFocused)
            {
                numericUpDown.Focus();
            }
        }
        #endregion
    }
}
