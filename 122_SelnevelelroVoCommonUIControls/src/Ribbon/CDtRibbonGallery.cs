#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interactivity;

#endregion

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// Extension of System.Windows.Controls.ComboBox.
    /// - has a property to represent DependencyObject which can be added to inside the popup.
    /// </summary>
    [StyleTypedPropertyAttribute(Property = "ItemContainerStyle", StyleTargetType = typeof(ListViewItem))]
    [TemplatePart(Name = "Part_GalleryListView", Type = typeof(ListView))]
    [TemplatePart(Name = TEMPLATE_POPUP_NAME, Type = typeof(Popup))]
    public class CDtRibbonGallery : ComboBox
    {
        #region Constants

        private const string TEMPLATE_POPUP_NAME = "PART_Popup";
        /// <summary>
        /// Used to place the key tip under the toggle button. If the template lacks this part,
        /// m_toggleButton stays null.
        /// </summary>
        private const string TEMPLATE_TOGGLEBUTTON_NAME = "ToggleButton";
        /// <summary>
        /// Column count set on both default panels. A panel supplied through ItemsPanel or
        /// PopupItemsPanel has to set its own.
        /// </summary>
        private const int DEFAULT_COLUMN_COUNT = 6;

        #endregion

        #region Fields

        // Local type: used mostly when calling OverrideMetadata.
        private static readonly Type s_localType = typeof(CDtRibbonGallery);
        
        // public dependency properties
        // @Important: We alias the below dependency properties to have custom property value inherited from the ribbongallery
        // by teh galleryitem.
        public static readonly DependencyProperty ActualItemHeightProperty =
           DependencyProperty.RegisterAttached("ActualItemHeight", typeof(double), s_localType, new PropertyMetadata(0.0d));
        /// <summary>
        /// Registered as attached but used through instance wrappers. Its value is pushed from the
        /// items panel by a OneWayToSource binding.
        /// </summary>
        public static readonly DependencyProperty ActualItemWidthProperty =
           DependencyProperty.RegisterAttached("ActualItemWidth", typeof(double), s_localType, new PropertyMetadata(0.0d));
        public static readonly DependencyProperty ExtensionContentProperty = 
            DependencyProperty.Register("ExtensionContent", typeof(DependencyObject), s_localType, new FrameworkPropertyMetadata(null));
        /// <summary>
        /// AddOwner shares KeyTipService's property, so a value set through KeyTip is the one the
        /// key tip service reads.
        /// </summary>
        public static readonly DependencyProperty KeyTipProperty =
            KeyTipService.KeyTipProperty.AddOwner(s_localType);
        public static readonly DependencyProperty ToolTipTitleProperty =
            DependencyProperty.Register("ToolTipTitle", typeof(string), s_localType, new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(toolTipTitlePropertyChangedCallback)));
        public static readonly DependencyProperty ToolTipDescriptionProperty =
            DependencyProperty.Register("ToolTipDescription", typeof(string), s_localType, new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(toolTipDescriptionPropertyChangedCallback)));
        public static readonly DependencyProperty LargeImageSourceProperty =
            RibbonControlService.LargeImageSourceProperty.AddOwner(s_localType);
        public static readonly DependencyProperty SmallImageSourceProperty =
            RibbonControlService.SmallImageSourceProperty.AddOwner(s_localType);
        public static readonly DependencyProperty LabelProperty =
            RibbonControlService.LabelProperty.AddOwner(s_localType);
        // casue : Unexpected E_FAIL - System.NullReferenceException: Object reference not set to an instance of an object.
        // workaround : Since the Ribbon scrolling(logic in Ribbon OnPreProcessInput) is made for Ribbon groups, we need to convert ScrollIntoView command to deferScrollTo~ Commands in ListView.
        private static CommandBinding s_deferScrollToVerticalOffsetCommand = new CommandBinding(ScrollBar.DeferScrollToVerticalOffsetCommand, null, OnDeferScrollToOffsetExecuted);
        private static CommandBinding s_deferScrollToHorizontalOffsetCommand = new CommandBinding(ScrollBar.DeferScrollToHorizontalOffsetCommand, null, OnDeferScrollToOffsetExecuted);
        // Behaviors
        /// <summary>
        /// ListView behavior and solution for [3091] can be applied based on this simple design.
        /// Commands to act with ListView changes can be methods in CDtRibbonGalleryListViewBehavior! (-_-;)
        /// Actual behavior logic are implemented in related behaior classes including ScrollToSelectedItem behavior!
        /// </summary>
        public static readonly DependencyProperty BehaviorProperty = DependencyProperty.Register("Behavior", typeof(Behavior), s_localType, new FrameworkPropertyMetadata(null));
        
        /// <summary>
        /// Enable to set behavior for innerListView in GalleryListView! 
        /// - Needed for SelectedItemHighlight-Remove on Lost focus <- Temporary solution only works when it is enabled
        /// </summary>
        public static readonly DependencyProperty InnerListViewBehaviorsProperty = DependencyProperty.Register("InnerListViewBehavior", typeof(Behavior), s_localType, new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Keep same variable name as the a-i-d toolbar codes
        /// </summary>
        private Popup m_popup;
        private ToggleButton m_toggleButton;
        private ListView m_openedInnerListView;

        /// <summary>
        /// keep track of the ribbon the gallery is in
        /// </summary>
        public static readonly DependencyProperty RibbonProperty =
            RibbonControlService.RibbonProperty.AddOwner(typeof(CDtRibbonGallery));

        /// <summary>
        /// Part of IQuickAccessCommand interface.  Used to provide a unique ID that is saved across instances.
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarIdProperty =
            RibbonControlService.QuickAccessToolBarIdProperty.AddOwner(s_localType);

        /// <summary>
        /// Part of IQuickAccessCommand interface.  Allows the item to be removed from the QAT using the item context menu.
        /// </summary>
        public static readonly DependencyProperty CanAddToQuickAccessToolBarDirectlyProperty =
            RibbonControlService.CanAddToQuickAccessToolBarDirectlyProperty.AddOwner(s_localType, new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Gets/Sets the image source
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarImageSourceProperty = DependencyProperty.Register(
            "QuickAccessToolBarImageSource",
            typeof(ImageSource),
            s_localType,
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnQuickAccessToolBarImageSourceChanged), new CoerceValueCallback(CoerceQuickAccessToolBarImageSource))
            );

        /// <summary>
        /// Specifies if the Item is in the QAT.  This is a readonly property so its value is determined by the container.
        /// </summary>
        public static readonly DependencyProperty IsInQuickAccessToolBarProperty =
            RibbonControlService.IsInQuickAccessToolBarProperty.AddOwner(s_localType);

        /// <summary>
        /// Part of IQuickAccessCommand interface.  Used when adding a control to the QAT to specify the sizing required in the QAT.
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarControlSizeDefinitionProperty =
            RibbonControlService.QuickAccessToolBarControlSizeDefinitionProperty.AddOwner(s_localType);


        /// <summary>
        /// Panel that is displayed within the gallery dropdown.  This includes the group header panels as well as the item collections.
        /// PanelTemplate must contain a GalleryCategoryContentsPanel as part of the template, and this panel must be scrollable (implement IScrollInfo[VerticalOffset, HorizontalOffset properties must be implemented].
        /// </summary>
        public static readonly DependencyProperty PopupItemsPanelProperty =
        DependencyProperty.Register("PopupItemsPanel", typeof(ItemsPanelTemplate), typeof(ItemsControl),
                new FrameworkPropertyMetadata(getDefaultPopupItemsPanelTemplate()));
        #endregion
        


        #region Properties

        private FrameworkElement VisualChild
        {
            get
            {
                return VisualChildrenCount > 0 ? GetVisualChild(0) as FrameworkElement : null;
            }
        }
         

        #region Ribbon API Copy

        /// <summary>
        ///     Returns the Ribbon which contains this gallery.
        /// </summary>
        public System.Windows.Controls.Ribbon.Ribbon Ribbon
        {
            get
            {
                return RibbonControlService.GetRibbon(this);
            }
        }

        /// <summary>
        ///     Returns RibbonMenuItem's Quickaccesstoolbar id which is used to uniquely identify Ribbon buttons.
        /// </summary>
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
        ///     Gets/Sets whether this item can be added to the QuickAccessToolbar directly.
        /// </summary>
        public bool CanAddToQuickAccessToolBarDirectly
        {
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
        ///     Gets the ImageSource for the QuickAccessToolbar
        /// </summary>
        public ImageSource QuickAccessToolBarImageSource
        {
            get
            {
                return (ImageSource)GetValue(CDtRibbonGallery.QuickAccessToolBarImageSourceProperty);
            }
            set
            {
                SetValue(CDtRibbonGallery.QuickAccessToolBarImageSourceProperty, value);
            }
        }

        /// <summary>
        ///     Coerce the value for QuickAccessToolBarImageSource
        /// </summary>
        private static object CoerceQuickAccessToolBarImageSource(DependencyObject d, object baseValue)
        {
            return baseValue ?? ((CDtRibbonGallery)d).SmallImageSource;
        }

        private static void OnQuickAccessToolBarImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as CDtRibbonGallery) as CDtRibbonGallery).OnQuickAccessToolBarImageSourceChanged(e);
        }

        /// <summary>
        ///     This is called when the value of QuickAccessToolBarImageSourceProperty changes
        /// </summary>
        public virtual void OnQuickAccessToolBarImageSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            var newImageSource = e.NewValue as ImageSource;
            // A null image does not clear the large or small image. Those are only filled when
            // they have no value yet, so an explicitly set image is never overwritten.
            if (newImageSource != null)
            {
                if (LargeImageSource == null)
                {
                    // SetCurrentValue changes the effective value without replacing a binding or
                    // style setter on the property.
                    SetCurrentValue(LargeImageSourceProperty, newImageSource);
                }
                if (SmallImageSource == null)
                {
                    SetCurrentValue(SmallImageSourceProperty, newImageSource);
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this item is currently in QuickAccessToolbar.
        /// </summary>
        public bool IsInQuickAccessToolBar
        {
            get
            {
                return RibbonControlService.GetIsInQuickAccessToolBar(this);
            }
        }

        /// <summary>
        ///     Returns RibbonMenuItem's QuickAccessToolBarControlSizeDefinition which defines the sizing controls in the QuickAccessToolBar.
        /// </summary>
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
        #endregion

        /// <summary>
        /// Representing Height of Items. Will have value of RibbonGalleryCategory's ItemHeight property.
        /// - Pass value to the inner Contents Panel!
        /// - This is actually needed because of virtualize feature of WrapPanel.
        ///   WrapPanel cannot let this known to its parent, and we need to give ItemHeight value to let scrollbar content height properly.
        /// </summary>
        public double ActualItemHeight
        {
            get { return (double)GetValue(ActualItemHeightProperty); }
            set { SetValue(ActualItemHeightProperty, value); }
        }

        /// <summary>
        /// Representing Width of Items. Will have value of RibbonGalleryCategory's ItemWidth property.
        /// - Pass value to the inner Contents Panel!
        /// - This is actually needed because of virtualize feature of WrapPanel.
        ///   WrapPanel cannot let this known to its parent, and we need to give ItemWidth value to let scrollbar content width properly.
        /// </summary>
        public double ActualItemWidth
        {
            get { return (double)GetValue(ActualItemWidthProperty); }
            set { SetValue(ActualItemWidthProperty, value); }
        }

        /// <summary>
        /// DependencyObject which can be added to inside the popup.
        /// </summary>
        [Bindable(true)]
        public DependencyObject ExtensionContent
        {
            get { return (DependencyObject)GetValue(ExtensionContentProperty); }
            set { SetValue(ExtensionContentProperty, value); }
        }

        /// <summary>
        /// Behavior
        /// </summary>
        public Behavior Behavior
        {
            get { return GetValue(BehaviorProperty) as Behavior; }
            set { SetValue(BehaviorProperty, value); }
        }

        /// <summary>
        /// InnerListView Behavior
        /// </summary>
        public Behavior InnerListViewBehavior
        {
            get { return GetValue(InnerListViewBehaviorsProperty) as Behavior; }
            set { SetValue(InnerListViewBehaviorsProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the KeyTip string that is used as the keyboard shortcut for this item. 
        /// Property will not be set of KeyTip attached to container(Group ie. 'PART_KeyTipElement').
        /// The dependency property only have set and does not have any routed event handler.
        /// </summary>
        public string KeyTip
        {
            get { return GetValue(KeyTipProperty) as string; }
            set { SetValue(KeyTipProperty, value); }
        }


        /// <summary>
        /// Gets/Sets the tool tip title.
        /// </summary>
        public string ToolTipTitle
        {
            get
            {
                return GetValue(ToolTipTitleProperty) as string;
            }
            set
            {
                SetValue(ToolTipTitleProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the tool tip description.
        /// </summary>
        public string ToolTipDescription
        {
            get
            {
                return GetValue(ToolTipDescriptionProperty) as string;
            }
            set
            {
                SetValue(ToolTipDescriptionProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the ImageSource of the menu item's Image property
        /// </summary>
        public ImageSource LargeImageSource
        {
            get =>
                 RibbonControlService.GetLargeImageSource(this);

            set =>
                RibbonControlService.SetLargeImageSource(this, value);
        }

        /// <summary>
        /// Gets/Sets the image source of the menu item
        /// </summary>
        public ImageSource SmallImageSource
        {
            get =>
                RibbonControlService.GetSmallImageSource(this);
            set =>
                RibbonControlService.SetSmallImageSource(this, value);
        }

        /// <summary>
        /// Gets/Sets the label on the RibbonMenuItem
        /// </summary>
        public string Label
        {
            get => RibbonControlService.GetLabel(this);

            set => RibbonControlService.SetLabel(this, value);
        }


        /// <summary>
        /// Aggregate system of extended ribbon controls ItemsPanel
        /// Panel that is displayed within the gallery dropdown.  This includes the group header panels as well as the item collections.
        /// PanelTemplate must contain a RibbonGalleryCategoryContentsPanel as part of the template, and this panel must be scrollable (implement IScrollInfo[VerticalOffset, HorizontalOffset properties must be implemented].
        /// </summary>
        [Bindable(false)]
        public ItemsPanelTemplate PopupItemsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(PopupItemsPanelProperty); }
            set { SetValue(PopupItemsPanelProperty, value); }
        }
        #endregion

        #region Static Constructor
        static CDtRibbonGallery()
        {

            // @OverrideMetadata
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(s_localType, new FrameworkPropertyMetadata(s_localType));
            // Tooltips and context menus stay available while the gallery is disabled, so the
            // tooltip title and description still show.
            ToolTipService.ShowOnDisabledProperty.OverrideMetadata(s_localType, new FrameworkPropertyMetadata(true));
            ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(s_localType, new FrameworkPropertyMetadata(true));
            // Every gallery gets the wrap panel template by default. A locally set ItemsPanel
            // still replaces it.
            ItemsControl.ItemsPanelProperty.OverrideMetadata(s_localType, new FrameworkPropertyMetadata(getDefaultItemsPanelTemplate()));

            // Convert ScrollIntoView command to deferScrollTo~ Commands in ListView.
            CommandManager.RegisterClassCommandBinding(s_localType, s_deferScrollToVerticalOffsetCommand);
            // Class bindings apply to all CDtRibbonGallery instances. They are registered once
            // here, not per instance.
            CommandManager.RegisterClassCommandBinding(s_localType, s_deferScrollToHorizontalOffsetCommand);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the CDtRibbonGallery class.
        /// </summary>
        public CDtRibbonGallery()
        {
            //@ ToolTip
            ToolTip = new RibbonToolTip();

            
            //@ Events
            KeyTipService.AddKeyTipAccessedHandler(this, new KeyTipAccessedEventHandler(onKeyTipAccessedThunk));
            // These handlers are attached to the gallery itself. They run for key tip events
            // raised on it and for events routed up from its children.
            KeyTipService.AddActivatingKeyTipHandler(this, new ActivatingKeyTipEventHandler(onActivatingKeyTipThunk));
            // Loaded and OnApplyTemplate both attach the list behavior. Unloaded detaches it, so a
            // gallery that is unloaded and reloaded gets it again.
            Loaded += ribbonGalleryLoadedHandler;
            Unloaded += ribbonGalleryUnloadedHandler;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // CurrentCulture formats the two item sizes with the user's number format.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0} ActualItemHeight: {1} ActualItemWidth: {2} ExtensionContent: {3} ",
                base.ToString(),
                this.ActualItemHeight,
                this.ActualItemWidth,
                this.ExtensionContent);
        }

        /// <summary>
        /// Called when the System.Windows.FrameworkElement.Template property changes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Missing template parts leave these fields null. The key tip code checks them before
            // use.
            m_popup = this.Template.FindName(TEMPLATE_POPUP_NAME, this) as Popup;
            m_toggleButton = this.Template.FindName(TEMPLATE_TOGGLEBUTTON_NAME, this) as ToggleButton;

            // Attach Behavior
            attachListViewBehavior();
        }

        /// <summary>
        /// RibbonGallery Selection Indexing Policy
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (e == null) return;

            base.OnSelectionChanged(e);

            // Picking an item while the drop-down is open closes it. A selection change while it
            // is closed leaves IsDropDownOpen untouched.
            if (IsDropDownOpen)
            {
                IsDropDownOpen = false;

                if (e.AddedItems.Count > 0)
                {
                    FrameworkElement selectedContainer = null;
                    ItemsControl itemsControl = Template.FindName("Part_GalleryListView", this) as ItemsControl;
                    if (itemsControl != null)
                    {
                        // Get container
                        selectedContainer = itemsControl.ItemContainerGenerator.ContainerFromIndex(this.SelectedIndex) as FrameworkElement;
                    }

                    // bring into view
                    if (selectedContainer != null)
                    {
                        selectedContainer.BringIntoView();
                    }
                }
            }
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            // call parent class  (:
            base.OnDropDownOpened(e);

            ListView innerListView = getInnerListView();
            if (innerListView != null)
            {
                // Each open adds the handler once, and OnDropDownClosed removes it once, so opens
                // and closes must stay paired.
                innerListView.Loaded += innerListViewLoaded;
                attachInnerListViewBehavior(innerListView);

                // Save as opening ListView
                m_openedInnerListView = innerListView;
            }
        }

        /// <summary>
        /// Method to do custom things at the time of drop down closing
        /// </summary>        
        protected override void OnDropDownClosed(EventArgs e)
        {
            // Loaded handler and inner behavior are removed before base closes the drop-down, so
            // no handler stays on a ListView that may be loaded again on the next open.
            if (m_openedInnerListView != null)
            {
                m_openedInnerListView.Loaded -= innerListViewLoaded;
                detachInnerListViewBehavior(m_openedInnerListView);
                m_openedInnerListView = null;
            }

            base.OnDropDownClosed(e);
        }

        private static void toolTipTitlePropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            if (i_object is CDtRibbonGallery item)
            {
                // The title is written both to the RibbonControlService attached property and to
                // the RibbonToolTip. If ToolTip has been replaced by something other than a
                // RibbonToolTip, only the attached property changes.
                RibbonControlService.SetToolTipTitle(item, io_eventArgs.NewValue as string);
                if (item.ToolTip is RibbonToolTip ribbonToolTip)
                {
                    ribbonToolTip.Title = io_eventArgs.NewValue as string;
                }
            }
        }

        private static void toolTipDescriptionPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            if (i_object is CDtRibbonGallery item)
            {
                // Same dual write as the title. The RibbonToolTip only updates when it is still
                // the tooltip set in the constructor.
                RibbonControlService.SetToolTipDescription(item, io_eventArgs.NewValue as string);
                if (item.ToolTip is RibbonToolTip ribbonToolTip)
                {
                    ribbonToolTip.Description = io_eventArgs.NewValue as string;
                }
            }
        }

        private static void onKeyTipAccessedThunk(object sender, KeyTipAccessedEventArgs e)
        {
            ((CDtRibbonGallery)sender).OnKeyTipAccessed(e);
        }

        protected virtual void OnKeyTipAccessed(KeyTipAccessedEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");

            // The gallery is focused first and the drop-down opened next. This order is needed
            // because the popup child and the inner ListView are only looked up inside the popup
            // once IsDropDownOpen is true.
            if (!IsFocused)
            {
                Focus();
            }

            IsDropDownOpen = true;
            // Keyboard focus is moved into the popup before a focusable item is searched for. If
            // nothing focusable is found later, focus still stays inside the drop-down.
            if (m_popup != null && m_popup.Child != null && !m_popup.Child.IsKeyboardFocusWithin)
            {
                Keyboard.Focus(m_popup.Child);
            }

            ListView innerListView = getInnerListView();
            if (innerListView != null 
                && !innerListView.IsKeyboardFocusWithin)
            {
                // Set focus on next, previous content for linking key tip.
                FrameworkElement focusableContent = CDtRibbonHelper.FindContainer(innerListView, -1, 1, null, isContainerFocusable);
                // FindContainer is given isContainerFocusable, so only focusable containers are
                // returned. Null means no such container exists.
                if (focusableContent != null)
                {
                    focusableContent.Focus();
                }
                else if (ExtensionContent != null) // Find first content in ExtensionContent
                {
                    DependencyObject extensionContent = ExtensionContent;
                    if (extensionContent != null)
                    {
                        // Find Menu from child
                        MenuItem targetMenuItem = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<MenuItem>(extensionContent);
                        if (targetMenuItem != null)
                        {
                            targetMenuItem.Focus();
                        }
                        else
                        {
                            ItemsControl content = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ItemsControl>(extensionContent);
                            if (content != null)
                            {
                                focusableContent = CDtRibbonHelper.FindContainer(content, -1, 1, null, isContainerFocusable);
                                if (focusableContent != null)
                                {
                                    focusableContent.Focus();
                                }
                            }
                        }
                    }
                }
            }

            if (m_popup != null && m_popup.Child != null)
            {
                // Making the popup child a key tip scope and returning it as the target scope
                // means the next key tips shown are those inside the drop-down, not the ribbon's.
                KeyTipService.SetIsKeyTipScope(m_popup.Child, true);

                e.TargetKeyTipScope = m_popup.Child;
            }

            // Always marked handled, including when the popup part is missing and no scope was
            // set.
            e.Handled = true;
        }

        private static bool isContainerFocusable(FrameworkElement container)
        {
            // A null container counts as not focusable.
            return container != null && container.Focusable ? true : false;
        }

        private ListView getInnerListView()
        {
            ListView innerListView = null;

            // Popup content is not part of the gallery's visual tree. While the drop-down is open,
            // the search starts at the popup's child; otherwise it starts at the gallery itself
            // and can find a different ListView.
            if (IsDropDownOpen
                && m_popup != null 
                && m_popup.Child != null)
            {
                innerListView =
                 CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ListView>(m_popup.Child);
            }
            else
            {
                innerListView =
                   CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ListView>(this);
            }

            return innerListView;
        }

        private static void onActivatingKeyTipThunk(object sender, ActivatingKeyTipEventArgs e)
        {
            ((CDtRibbonGallery)sender).OnActivatingKeyTip(e);
        }

        /// <summary>
        /// Handles the ActivatingKeyTip event on the RibbonMenuButton.
        /// </summary>
        protected virtual void OnActivatingKeyTip(ActivatingKeyTipEventArgs e)
        {
            if (e == null) return;

            // Key tip activation routes from elements inside the gallery as well. Placement is
            // only changed when the gallery itself is the source.
            if (e.OriginalSource == this)
            {
                if (IsInQuickAccessToolBar)
                {
                    // Position tip relative to center
                    e.KeyTipHorizontalPlacement = KeyTipHorizontalPlacement.KeyTipCenterAtTargetCenter;
                    e.KeyTipVerticalPlacement = KeyTipVerticalPlacement.KeyTipTopAtTargetCenter;

                    // Offset tip so that it is closer to the bottom and does not cover the image.
                    e.KeyTipHorizontalOffset = e.KeyTipVerticalOffset = 0;
                }
                else
                {
                    // Without a ToggleButton template part, the placement is left as the Ribbon
                    // defaults.
                    if (m_toggleButton != null)
                    {
                        // Offsetting by half the toggle button's width moves the tip to its
                        // horizontal middle. A 40-wide button gives an offset of 20.
                        double halfTargetWidth = m_toggleButton.ActualWidth / 2;
                        // Position tip relative to top of target element
                        e.KeyTipVerticalPlacement = KeyTipVerticalPlacement.KeyTipTopAtTargetBottom;

                        // Position relative to combobox, extending below it
                        e.PlacementTarget = m_toggleButton;
                        e.KeyTipHorizontalOffset = halfTargetWidth;

                    }
                }
            }
        }

        /// <summary>
        /// Get default panel for presenter - CDtContentsScrollableWrapPanel!
        /// </summary>
        /// <returns></returns>
        private static ItemsPanelTemplate getDefaultItemsPanelTemplate()
        {
            FrameworkElementFactory panelFactory = new FrameworkElementFactory(typeof(CDtContentsScrollableWrapPanel));

            // Bind ActualItemHeight from ribbongallery
            Binding binding = new Binding("ActualItemHeight");
            // Ancestor level 1 binds to the nearest CDtRibbonGallery above the panel.
            // OneWayToSource pushes the panel's ItemHeight up into the gallery's ActualItemHeight,
            // so the gallery reads the size and never sets it on the panel.
            binding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, s_localType, 1);
            binding.Mode = BindingMode.OneWayToSource;

            // Until the panel is created and this binding resolves, ActualItemHeight keeps its
            // registered default of 0.
            panelFactory.SetBinding(WrapPanel.ItemHeightProperty, binding);

            // Bind ActualItemWidth from ribbongallery
            Binding binding2 = new Binding("ActualItemWidth");
            binding2.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, s_localType, 1);
            binding2.Mode = BindingMode.OneWayToSource;
            panelFactory.SetBinding(WrapPanel.ItemWidthProperty, binding2);

            panelFactory.SetValue(CDtContentsScrollableWrapPanel.ColumnCountProperty, DEFAULT_COLUMN_COUNT); // Default column count

            // Create template
            ItemsPanelTemplate template = new ItemsPanelTemplate(panelFactory);
            // Sealing makes the template immutable, so the single instance built for the metadata
            // default can be shared by every gallery.
            template.Seal();

            return template;
        }

        /// <summary>
        /// Builds the same panel setup as getDefaultItemsPanelTemplate, but as a separate template
        /// instance used for the popup. A change to the item-size bindings or the column count has
        /// to be made in both methods.
        /// </summary>
        private static ItemsPanelTemplate getDefaultPopupItemsPanelTemplate()
        {
            FrameworkElementFactory panelFactory = new FrameworkElementFactory(typeof(CDtContentsScrollableWrapPanel));

            // Bind ActualItemHeight from ribbongallery
            Binding binding = new Binding("ActualItemHeight");
            binding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, s_localType, 1);
            binding.Mode = BindingMode.OneWayToSource;

            panelFactory.SetBinding(WrapPanel.ItemHeightProperty, binding);

            // Bind ActualItemWidth from ribbongallery
            Binding binding2 = new Binding("ActualItemWidth");
            binding2.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, s_localType, 1);
            binding2.Mode = BindingMode.OneWayToSource;
            panelFactory.SetBinding(WrapPanel.ItemWidthProperty, binding2);

            panelFactory.SetValue(CDtContentsScrollableWrapPanel.ColumnCountProperty, DEFAULT_COLUMN_COUNT); // Default column count

            // Create template
            ItemsPanelTemplate template = new ItemsPanelTemplate(panelFactory);
            template.Seal();

            return template;
        }
        #endregion

        #region Events Handlers
          
        /// <summary>
        /// Only a CanExecute handler is supplied, so the deferred scroll commands never execute
        /// here. Marking the query handled stops it at the gallery and leaves CanExecute at its
        /// default of false, which keeps the Ribbon's own scroll handling from running for scrolls
        /// inside the gallery.
        /// </summary>
        private static void OnDeferScrollToOffsetExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
        }
        private void innerListViewLoaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the scroll viewer, not to an item, so opening the list does not leave
            // an item showing the focused highlight.
            ScrollViewer innerScrollViewer = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ScrollViewer>(sender as ListView);
            // @Change Focus to Scroll content, not in the tiggered Item! - This causes unnecessary highlight status for item
            if (innerScrollViewer != null)
                Keyboard.Focus(innerScrollViewer);
        }

        private void ribbonGalleryLoadedHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Attach Behavior
            attachListViewBehavior();
        }

        private void ribbonGalleryUnloadedHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Detach Behavior
            detachListViewBehavior();
        }

        #region Methods in HighlightGalleryItems Behavior
        /// <summary>
        /// Attach Behavior
        /// </summary>
        private void attachListViewBehavior()
        {

            // Called from both OnApplyTemplate and Loaded, so it can run more than once for the
            // same list. The Contains check below keeps the behavior from being added twice.
            ItemsControl itemsControl = Template.FindName("Part_GalleryListView", this) as ItemsControl;
            // If the template has no Part_GalleryListView, no behavior is attached and
            // detachListViewBehavior also does nothing.
            if (itemsControl == null)
                return;

            if (Behavior != null)
            {
                // Attach Behavior
                Behavior.Attach(itemsControl);

                // avoid adding behavior twice
                BehaviorCollection behaviors = Interaction.GetBehaviors(itemsControl);
                // Without this check, a second attach from Loaded after OnApplyTemplate would add
                // the same instance again.
                if (!behaviors.Contains(Behavior))
                {
                    behaviors.Add(Behavior);
                }
            }
        }

        /// <summary>
        /// Detach Behavior
        /// </summary>
        private void detachListViewBehavior()
        {
            ItemsControl itemsControl = Template.FindName("Part_GalleryListView", this) as ItemsControl;
            if (itemsControl == null)
                return;

            // Only the behavior currently in the Behavior property is removed. One replaced after
            // it was attached stays in the list's collection.
            if (Behavior != null)
            {
                // Detach Behavior
                BehaviorCollection behaviors = Interaction.GetBehaviors(itemsControl);
                // remove only if it was added
                if (behaviors.Contains(Behavior))
                {
                    behaviors.Remove(Behavior);
                }
            }
        }

        /// <summary>
        /// Attach Behavior
        /// </summary>
        private void attachInnerListViewBehavior(ListView i_innerListView)
        {
            // The same InnerListViewBehavior instance is used for every inner ListView. It is
            // attached on each drop-down open and removed on each close.
            if (InnerListViewBehavior != null)
            {
                // Attach Behavior
                InnerListViewBehavior.Attach(i_innerListView);

                // avoid adding behavior twice
                BehaviorCollection behaviors = Interaction.GetBehaviors(i_innerListView);
                if (!behaviors.Contains(InnerListViewBehavior))
                {
                    behaviors.Add(InnerListViewBehavior);
                }
            }
        }

        /// <summary>
        /// Detach Behavior
        /// </summary>
        private void detachInnerListViewBehavior(ListView i_innerListView)
        {
            if (InnerListViewBehavior != null)
            {
                // Detach Behavior
                BehaviorCollection behaviors = Interaction.GetBehaviors(i_innerListView);
                // remove only if it was added
                if (behaviors.Contains(InnerListViewBehavior))
                {
                    behaviors.Remove(InnerListViewBehavior);
                }
            }
        }
        #endregion

        #endregion

    }
}
