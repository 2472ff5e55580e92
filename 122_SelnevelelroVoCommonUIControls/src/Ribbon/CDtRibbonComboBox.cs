namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    using System;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// These names declare the parts a template is expected to provide. The ComboBox base looks
    /// them up by these exact names when the template is applied.
    /// </summary>
    [TemplatePart(Name = "PART_EditableTextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(ComboBoxItem))]
    public class CDtRibbonComboBox : ComboBox
    {
        #region Private Members
        // Used by ToolTip support
        private static readonly Type s_localType = typeof(CDtRibbonComboBox);
        /// <summary>
        /// There is no Executed handler, only a CanExecute one, because the command only has to be
        /// reported as unavailable. It is never run here. The binding is static, so one instance is
        /// shared by every CDtRibbonComboBox.
        /// </summary>
        private static CommandBinding s_deferScrollToVerticalOffsetCommand = new CommandBinding(ScrollBar.DeferScrollToVerticalOffsetCommand, null, OnDeferScrollToOffsetExecuted);
        private static CommandBinding s_deferScrollToHorizontalOffsetCommand = new CommandBinding(ScrollBar.DeferScrollToHorizontalOffsetCommand, null, OnDeferScrollToOffsetExecuted);
        #endregion Private Members
        #region Constructors

        /// <summary>
        ///     Initializes the RibbonComboBox class.
        /// </summary>
        static CDtRibbonComboBox()
        {
            // These readonly fields are filled in the static constructor, which runs before any
            // instance exists. s_localType is already set because static field initializers run
            // before the constructor body. AddOwner reuses the RibbonControlService property
            // itself, so RibbonControlService.GetX(this) and GetValue(XProperty) read the same
            // value.
            LargeImageSourceProperty = RibbonControlService.LargeImageSourceProperty.AddOwner(s_localType);
            SmallImageSourceProperty = RibbonControlService.SmallImageSourceProperty.AddOwner(s_localType);
            LabelProperty = RibbonControlService.LabelProperty.AddOwner(s_localType);

            // Each of the six tooltip parts runs the same change callback. Together with the
            // ToolTip coercion set below, this lets a change to any part be reflected in the
            // ToolTip.
            ToolTipTitleProperty = RibbonControlService.ToolTipTitleProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));
            ToolTipDescriptionProperty = RibbonControlService.ToolTipDescriptionProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));
            ToolTipImageSourceProperty = RibbonControlService.ToolTipImageSourceProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));
            ToolTipFooterTitleProperty = RibbonControlService.ToolTipFooterTitleProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));
            ToolTipFooterDescriptionProperty = RibbonControlService.ToolTipFooterDescriptionProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));
            ToolTipFooterImageSourceProperty = RibbonControlService.ToolTipFooterImageSourceProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(CDtRibbonHelper.OnRibbonToolTipPropertyChanged));

            ControlSizeDefinitionProperty = RibbonControlService.ControlSizeDefinitionProperty.AddOwner(s_localType);
            IsInControlGroupProperty = RibbonControlService.IsInControlGroupProperty.AddOwner(s_localType);
            IsInQuickAccessToolBarProperty = RibbonControlService.IsInQuickAccessToolBarProperty.AddOwner(s_localType);
            QuickAccessToolBarControlSizeDefinitionProperty = RibbonControlService.QuickAccessToolBarControlSizeDefinitionProperty.AddOwner(s_localType);
            RibbonProperty= RibbonControlService.RibbonProperty.AddOwner(s_localType);

            MouseOverBorderBrushProperty = RibbonControlService.MouseOverBorderBrushProperty.AddOwner(s_localType);
            MouseOverBackgroundProperty = RibbonControlService.MouseOverBackgroundProperty.AddOwner(s_localType);
            PressedBorderBrushProperty = RibbonControlService.PressedBorderBrushProperty.AddOwner(s_localType);
            PressedBackgroundProperty = RibbonControlService.PressedBackgroundProperty.AddOwner(s_localType);
            FocusedBorderBrushProperty = RibbonControlService.FocusedBorderBrushProperty.AddOwner(s_localType);
            FocusedBackgroundProperty = RibbonControlService.FocusedBackgroundProperty.AddOwner(s_localType);

            QuickAccessToolBarIdProperty = RibbonControlService.QuickAccessToolBarIdProperty.AddOwner(s_localType);
            // On this type the default is true, so an instance can be added to the quick access
            // toolbar directly unless it is set to false.
            CanAddToQuickAccessToolBarDirectlyProperty = RibbonControlService.CanAddToQuickAccessToolBarDirectlyProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(true));

            // The keytip is the KeyTipService property, so the service sees a KeyTip set on this
            // control exactly as if it had been set through KeyTipService.
            KeyTipProperty = KeyTipService.KeyTipProperty.AddOwner(s_localType);

            // SelectionBoxWidth is registered on this type rather than borrowed from a service.
            // The default must be a boxed double: a plain 0 would box as an int, and registration
            // would reject a default that does not match the double type.
            SelectionBoxWidthProperty = DependencyProperty.Register("SelectionBoxWidth", typeof(double), s_localType, new FrameworkPropertyMetadata((double)0.0));

            // The default style is looked up by this type rather than ComboBox. A theme must
            // supply a style keyed on CDtRibbonComboBox, or the control gets no default style.
            DefaultStyleKeyProperty.OverrideMetadata(s_localType, new FrameworkPropertyMetadata(s_localType));
            // ToolTip has a default of null and is coerced through
            // CDtRibbonHelper.CoerceRibbonToolTip, so the effective ToolTip comes from that
            // coercion rather than only from the value set.
            ToolTipProperty.OverrideMetadata(s_localType, new FrameworkPropertyMetadata(null, CDtRibbonHelper.CoerceRibbonToolTip));
            // Tooltips and context menus stay available when the control is disabled, so a
            // greyed-out ribbon entry can still show its description.
            ToolTipService.ShowOnDisabledProperty.OverrideMetadata(s_localType, new FrameworkPropertyMetadata(true));
            ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(s_localType, new FrameworkPropertyMetadata(true));

            // Class bindings are registered once per type, so they apply to every instance without
            // per-instance setup. They affect only commands whose route passes through a
            // CDtRibbonComboBox.
            CommandManager.RegisterClassCommandBinding(s_localType, s_deferScrollToVerticalOffsetCommand);
            CommandManager.RegisterClassCommandBinding(s_localType, s_deferScrollToHorizontalOffsetCommand);
        }

        /// <summary>
        ///     Default RibbonComboBox constructor
        /// </summary>
        public CDtRibbonComboBox()
        {
            // Register the handler that opens the drop-down when the keytip is accessed
            KeyTipService.AddKeyTipAccessedHandler(this, keyTipAccessed);
        }
        #endregion Constructors
        #region VISTA ONLY :  Overrides
        /// <summary>
        /// Function in called when ApplyTemplate occurs. We use this method to coerce the control size definition.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Coerce the size definition, then build the ComboBox and all TemplatedParts
            this.CoerceValue(ControlSizeDefinitionProperty);

            // The size definition is coerced before base.OnApplyTemplate. This way the template
            // parts are found and wired while the control already holds its current coerced size
            // definition rather than an earlier one.
            base.OnApplyTemplate();
        }
        /// <summary>
        /// This is the Callback used on the KeyTipService.KeyTipAccessed event.
        /// This function is use to list to the events to setup a good behavior when access from a keytip
        /// By default we want to open the comboBox
        /// </summary>
        /// <param name="i_sender">sender who rises the event</param>
        /// <param name="i_e">related argument</param>
        private static void keyTipAccessed(object i_sender, KeyTipAccessedEventArgs i_e)
        {
            // The handler is added only in the instance constructor with this as the target, so
            // the sender is always a CDtRibbonComboBox. The cast relies on that.
            CDtRibbonComboBox l_caller = i_sender as CDtRibbonComboBox;
            // Focus is moved first so that the drop-down opens with the control focused. Calling
            // Focus is skipped when the control already has it.
            if (!l_caller.IsFocused)
            {
                l_caller.Focus();
            }
            // Opening the drop-down is what a keytip does for this control. Without this line, the
            // keytip would only focus the control.
            l_caller.IsDropDownOpen = true;
        }
        /// <summary>
        /// This callback is called when the CanExecute of a deferred scroll command is queried on a scrollbar.
        /// This function handles ScrollBarDeferDragToHorizontalOffset command for scrollbar issue.
        /// It simply marks the e argument as handled in order to stop the event from propagating.
        /// WPF4.5 Version : Scrollbar thumb doesn’t move smoothly while dragging the scrollbar thumb in ribbon without handling the command
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private static void OnDeferScrollToOffsetExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handled is set but CanExecute is left at its default of false. The deferred-scroll
            // query therefore answers "cannot execute" and its routing ends here, before any outer
            // binding can enable deferred scrolling for a scroll bar inside this control.
            e.Handled = true;
        }
        #endregion VISTA ONLY :  Overrides
        #region STANDARD ONLY : Dependency Properties Declaration

        /// <summary>
        /// Generic definition which apply to the UI element
        /// </summary>
        #region Group 1
        /// <summary>
        ///     The DependecyProeprty for LargeImageSource.  
        ///     Default Value: null      
        /// </summary>
        public static readonly DependencyProperty LargeImageSourceProperty;

        /// <summary>
        ///     The DependecyProeprty for SmallImageSource.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty SmallImageSourceProperty;

        /// <summary>
        ///     The DependecyProeprty for Label.  
        /// </summary>
        public static readonly DependencyProperty LabelProperty;

        /// <summary>
        ///     The DependecyProeprty for ToolTipTitle.  
        ///     Default Value: null
        /// </summary>
        public static readonly DependencyProperty ToolTipTitleProperty;

        /// <summary>
        ///     The DependecyProeprty for ToolTipDescription.  
        ///     Default Value: null
        /// </summary>
        public static readonly DependencyProperty ToolTipDescriptionProperty;

        /// <summary>
        ///     The DependecyProeprty for ToolTipImageSource.  
        ///     Default Value: null
        /// </summary>
        public static readonly DependencyProperty ToolTipImageSourceProperty;

        /// <summary>
        ///     The DependecyProeprty for ToolTipFooterTitle.  
        ///     Default Value: null
        /// </summary>
        public static readonly DependencyProperty ToolTipFooterTitleProperty;

        /// <summary>
        ///     The DependecyProeprty for ToolTipFooterDescription.  
        ///     Default Value: null
        /// </summary>
        public static readonly DependencyProperty ToolTipFooterDescriptionProperty;

        /// <summary>
        ///     The DependecyProeprty for ToolTipFooterImageSource.  
        ///     Default Value: null
        /// </summary>
        public static readonly DependencyProperty ToolTipFooterImageSourceProperty;

        /// <summary>
        ///     The DependecyProeprty for ControlSizeDefinition.  
        /// </summary>
        public static readonly DependencyProperty ControlSizeDefinitionProperty;

        /// <summary>
        ///     The DependecyProeprty for IsInControlGroup.  
        /// </summary>
        public static readonly DependencyProperty IsInControlGroupProperty;

        /// <summary>
        ///     The DependecyProeprty for IsInQuickAccessToolBar.  
        /// </summary>
        public static readonly DependencyProperty IsInQuickAccessToolBarProperty;

        /// <summary>
        ///     The DependecyProeprty for QuickAccessToolBarControlSizeDefinition.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarControlSizeDefinitionProperty;

        /// <summary>
        ///     The DependecyProeprty for Ribbon.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty RibbonProperty;

        /// <summary>
        ///     The DependecyProeprty for MouseOverBorderBrush.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderBrushProperty;

        /// <summary>
        ///     The DependecyProeprty for MouseOverBackground.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty;

        /// <summary>
        ///     The DependecyProeprty for PressedBorderBrush.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty PressedBorderBrushProperty;

        /// <summary>
        ///     The DependecyProeprty for PressedBackground.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundProperty;

        /// <summary>
        ///     The DependecyProeprty for FocusedBorderBrush.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty FocusedBorderBrushProperty;

        /// <summary>
        ///     The DependecyProeprty for FocusedBackground.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty FocusedBackgroundProperty;

        /// <summary>
        ///     The DependecyProeprty for QuickAccessToolBarId.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarIdProperty;

        /// <summary>
        ///     The DependecyProeprty for CanAddToQuickAccessToolBarDirectly.  
        ///     Default Value: true 
        /// </summary>
        public static readonly DependencyProperty CanAddToQuickAccessToolBarDirectlyProperty;

        /// <summary>
        ///     The DependecyProeprty for KeyTip.  
        ///     Default Value: null 
        /// </summary>
        public static readonly DependencyProperty KeyTipProperty;

        #endregion Group 1

        /// <summary>
        /// Speciliazed definition which apply to this UI element
        /// </summary>
        #region Group 2
        /// <summary>
        ///     The DependecyProeprty for SelectionBoxWidth.
        ///     Default Value=0.0      
        /// </summary>
        public static readonly DependencyProperty SelectionBoxWidthProperty;
        #endregion Group 2
        #endregion STANDARD ONLY : Dependency Properties Declaration

        #region STANDARD ONLY : CLR accessors for Dependency Properties
        #region Group 1
        /// <summary>
        ///     The image to use when showing in large form
        /// </summary>
        public ImageSource LargeImageSource
        {
            // Like the other Group 1 accessors, this only forwards to RibbonControlService on this
            // instance. Values set from XAML through the attached form of the property are seen
            // here too.
            get { return RibbonControlService.GetLargeImageSource(this); }
            set { RibbonControlService.SetLargeImageSource(this, value); }
        }

        /// <summary>
        ///     The image to use when showing in small form
        /// </summary>
        public ImageSource SmallImageSource
        {
            get { return RibbonControlService.GetSmallImageSource(this); }
            set { RibbonControlService.SetSmallImageSource(this, value); }
        }
        /// <summary>
        ///     The label to use for the caption of this control.
        /// </summary>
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
        ///     The title of the tooltip on this control
        /// </summary>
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
        ///     The description of the tooltip on this control
        /// </summary>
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
        ///     The image to use on the tooltip on this control
        /// </summary>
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
        ///     The title of the footer on the tooltip on this control
        /// </summary>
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
        ///     The description of the footer on the tooltip on this control
        /// </summary>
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
        ///     The image to use in the footer on the tooltip on this control
        /// </summary>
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
        ///     Defines how big the representation of this control can get.
        /// </summary>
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
        ///     Is the control currently in a control group.  
        ///     This is normally a read-only property, but the Ribbon can set it.
        /// </summary>
        public bool IsInControlGroup
        {
            get
            {
                return RibbonControlService.GetIsInControlGroup(this);
            }
            // The setter is internal, so only code in this assembly can change the value. Writes
            // go through CDtRibbonControlService while reads come from RibbonControlService. A
            // read returns the written value only if both target this same shared property.
            internal set
            {
                CDtRibbonControlService.SetIsInControlGroup(this, value);
            }
        }

        /// <summary>
        ///     Defines how big the representation of this control can get when in the quick access toolbar.
        /// </summary>
        public RibbonControlSizeDefinition QuickAccessToolBarControlSizeDefinition
        {
            get
            {
                return RibbonControlService.GetQuickAccessToolBarControlSizeDefinition(this);
            }
            // This is used instead of ControlSizeDefinition only while the control sits in the
            // quick access toolbar. Both are stored separately, so changing one leaves the other
            // as it was.
            set
            {
                RibbonControlService.SetQuickAccessToolBarControlSizeDefinition(this, value);
            }
        }

        /// <summary>
        ///     Is the control currently hosted in the Quick Access Toolbar.  
        ///     This is normally a read-only property, although the Ribbon does set it.
        /// </summary>
        public bool IsInQuickAccessToolBar
        {
            get
            {
                return RibbonControlService.GetIsInQuickAccessToolBar(this);
            }
            // As with IsInControlGroup, only code in this assembly writes this value, through
            // CDtRibbonControlService, while reads come from RibbonControlService. Both must refer
            // to the same shared property.
            internal set
            {
                CDtRibbonControlService.SetIsInQuickAccessToolBar(this, value);
            }
        }

        /// <summary>
        /// Gets the Ribbon associated with this item
        /// </summary>
        public Ribbon Ribbon
        {
            // There is no setter; the value is only read here. Its default is null, so the getter
            // returns null until the value is set elsewhere.
            get { return RibbonControlService.GetRibbon(this); }
        }
        /// <summary>
        /// BorderBrush to use when the control is mouse overed
        /// </summary>
        public Brush MouseOverBorderBrush
        {
            get { return RibbonControlService.GetMouseOverBorderBrush(this); }
            set { RibbonControlService.SetMouseOverBorderBrush(this, value); }
        }

        /// <summary>
        /// Background to use when the control is mouse overed
        /// </summary>
        public Brush MouseOverBackground
        {
            get { return RibbonControlService.GetMouseOverBackground(this); }
            set { RibbonControlService.SetMouseOverBackground(this, value); }
        }

        /// <summary>
        /// BorderBrush to use when the control is pressed
        /// </summary>
        public Brush PressedBorderBrush
        {
            get { return RibbonControlService.GetPressedBorderBrush(this); }
            set { RibbonControlService.SetPressedBorderBrush(this, value); }
        }

        /// <summary>
        /// Background to use when the control is pressed
        /// </summary>
        public Brush PressedBackground
        {
            get { return RibbonControlService.GetPressedBackground(this); }
            set { RibbonControlService.SetPressedBackground(this, value); }
        }

        /// <summary>
        /// Background to use when the control is focused
        /// </summary>
        public Brush FocusedBackground
        {
            get { return RibbonControlService.GetFocusedBackground(this); }
            set { RibbonControlService.SetFocusedBackground(this, value); }
        }

        /// <summary>
        /// BorderBrush to use when the control is focused
        /// </summary>
        public Brush FocusedBorderBrush
        {
            get { return RibbonControlService.GetFocusedBorderBrush(this); }
            set { RibbonControlService.SetFocusedBorderBrush(this, value); }
        }

        /// <summary>
        /// Identifyier
        /// </summary>
        public object QuickAccessToolBarId
        {
            get { return RibbonControlService.GetQuickAccessToolBarId(this); }
            set { RibbonControlService.SetQuickAccessToolBarId(this, value); }
        }

        /// <summary>
        /// When this flag is set, the Ribbon will auto-add this control to the quick access toolbar.
        /// This only works if the item is in the Ribbon (not the Backstage, etc.)
        /// </summary>
        public bool CanAddToQuickAccessToolBarDirectly
        {
            get { return RibbonControlService.GetCanAddToQuickAccessToolBarDirectly(this); }
            set { RibbonControlService.SetCanAddToQuickAccessToolBarDirectly(this, value); }
        }

        /// <summary>
        /// Keytip associated with this control.  This keytip is used vs. a keytip defined in the Ribbon.xml.  
        /// For more details, see Ribbon.xml header.
        /// </summary>
        public string KeyTip
        {
            // This reads the keytip from KeyTipService, the same property the static constructor
            // added to this type. A value set here is the one the keytip service works with.
            get { return KeyTipService.GetKeyTip(this); }
            set { KeyTipService.SetKeyTip(this, value); }
        }
        #endregion Group 1

        #region Group 2
        /// <summary>
        ///     Identifyier
        /// </summary>
        public double SelectionBoxWidth
        {
            // This property is registered on this type, so it is read and written with
            // GetValue/SetValue directly instead of through a service helper.
            get { return (double)GetValue(SelectionBoxWidthProperty); }
            set { SetValue(SelectionBoxWidthProperty, value); }
        }
        #endregion Group 2
        #endregion STANDARD ONLY : CLR accessors for Dependency Properties
    }
}
