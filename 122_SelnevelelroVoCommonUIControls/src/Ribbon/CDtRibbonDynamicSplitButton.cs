/*
 * Extends the ribbon split button with a custom tooltip on its header and toggle template parts,
 * and with a small popup showing the ShortcutKey text under the header. The popup is built in code
 * and added to the template element named "StackPanel" once both a template and a non-empty
 * ShortcutKey exist, whichever of OnApplyTemplate or a ShortcutKey change comes later. Its text,
 * horizontal offset and alignment are bound back to this control's dependency properties. Size and
 * visibility changes recompute the offset through coercion, and the header part's IsEnabled drives
 * the popup's opacity.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    public class CDtRibbonDynamicSplitButton : RibbonSplitButton
    {
        /// <summary>
        /// Tooltip that overrideAttributes copies onto both template parts when the template is
        /// applied; null by default.
        /// </summary>
        public static readonly DependencyProperty CustomToolTipProperty = DependencyProperty.Register("CustomToolTip", typeof(RibbonToolTip), typeof(CDtRibbonDynamicSplitButton), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to an empty string, which keeps the popup from being created; the change
        /// callback creates it on the first non-empty value if a template is already applied.
        /// </summary>
        public static readonly DependencyProperty ShortcutKeyProperty = DependencyProperty.Register("ShortcutKey", typeof(string), typeof(CDtRibbonDynamicSplitButton), new PropertyMetadata(string.Empty, shortcutKeyPropertyChanged));
        /// <summary>
        /// Its coerce callback replaces any assigned value with a centring offset once the popup
        /// exists, so an assigned value only counts before that.
        /// </summary>
        public static readonly DependencyProperty ShortcutKeyPopupHorizontalOffsetProperty = DependencyProperty.Register("ShortcutKeyPopupHorizontalOffset", typeof(double), typeof(CDtRibbonDynamicSplitButton), new FrameworkPropertyMetadata(0.0, null, coerceShortcutKeyPopupHorizontalOffset));
        /// <summary>
        /// Bound one-way onto the popup's HorizontalAlignment; Center by default.
        /// </summary>
        public static readonly DependencyProperty ShortcutKeyPopupHorizontalAlignmentProperty = DependencyProperty.Register("ShortcutKeyPopupHorizontalAlignment", typeof(HorizontalAlignment), typeof(CDtRibbonDynamicSplitButton), new FrameworkPropertyMetadata(HorizontalAlignment.Center));

        private const string HEADER_BUTTON_TEMPLATE_PART_NAME = "PART_HeaderButton";
        private const string TOGGLE_BUTTON_TEMPLATE_PART_NAME = "PART_ToggleButton";

        /// <summary>
        /// Created by createPopup and null until a non-empty ShortcutKey and an applied template
        /// have both been seen; the members that use it check for null first.
        /// </summary>
        private Popup m_popup;
        private Border m_popupBorder;
        private Control m_headerButton;
        private Control m_toggleButton;

        public CDtRibbonDynamicSplitButton()
        {
            // Tooltip timings in milliseconds, read only when OnApplyTemplate copies them to the
            // template parts: a five second show duration and 100 ms between tooltips.
            this.InitialShowDelay = SystemParameters.MouseHoverTime.Milliseconds;
            this.ShowDuration = 5000;
            this.BetweenShowDelay = 100;

            // Size changes recentre the popup and reapply text trimming; visibility changes
            // recentre it and close it when the button is hidden.
            this.SizeChanged += sizeChangedHandler;
            this.IsVisibleChanged += isVisibleChangedHandler;
        }

        ~CDtRibbonDynamicSplitButton()
        {
            // Detaches the handlers attached in the constructor and in setPopup, then drops the
            // references to the template parts and the popup.
            this.SizeChanged -= sizeChangedHandler;
            this.IsVisibleChanged -= isVisibleChangedHandler;
            
            if (m_headerButton != null)
            {
                m_headerButton.IsEnabledChanged -= this.isEnabledChanged;
            }

            m_headerButton = null;
            m_toggleButton = null;
            m_popup = null;
            m_popupBorder = null;
        }

        public RibbonToolTip CustomToolTip
        {
            set
            {
                this.SetValue(CustomToolTipProperty, value);
            }
            get
            {
                return (RibbonToolTip)this.GetValue(CustomToolTipProperty);
            }
        }

        public int InitialShowDelay { set; get; }

        public int ShowDuration { set; get; }

        public int BetweenShowDelay { set; get; }

        public bool IsShortcutKeyPopupOpen 
        {
            set
            {
                // Opening or closing is ignored until the popup exists and while ShortcutKey is
                // empty.
                if (this.m_popup == null || string.IsNullOrEmpty(this.ShortcutKey))
                {
                    return;
                }

                this.m_popup.IsOpen = value;
            }
            get
            {
                // Reports false before the popup has been created.
                if (this.m_popup == null)
                {
                    return false;
                }

                return this.m_popup.IsOpen;
            }
        }

        public string ShortcutKey
        {
            set
            {
                this.SetValue(ShortcutKeyProperty, value);
            }
            get
            {
                return (string)this.GetValue(ShortcutKeyProperty);
            }
        }

        private static void shortcutKeyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CDtRibbonDynamicSplitButton vTemp = d as CDtRibbonDynamicSplitButton;
            // Creates the popup only once; later key changes reach the shown text through the
            // popup's binding instead.
            if (vTemp != null && vTemp.m_popup == null)
            {
                vTemp.setPopup();
            }
        }

        public double ShortcutKeyPopupHorizontalOffset
        {
            set
            {
                this.SetValue(ShortcutKeyPopupHorizontalOffsetProperty, value);
            }
            get
            {
                return (double)this.GetValue(ShortcutKeyPopupHorizontalOffsetProperty);
            }
        }

        private static object coerceShortcutKeyPopupHorizontalOffset(DependencyObject d, object baseValue)
        {
            double vHorizontalOffset = (double)baseValue;

            CDtRibbonDynamicSplitButton vDynamicSplitButton = d as CDtRibbonDynamicSplitButton;
            // Before the popup exists the assigned value passes through unchanged; afterwards it
            // becomes half the gap between button width and popup width, centring the 25-pixel
            // popup: an 80-pixel button gives (80 - 25) / 2 = 27.5.
            if (vDynamicSplitButton != null && vDynamicSplitButton.m_popup != null)
            {
                vHorizontalOffset = (vDynamicSplitButton.ActualWidth - vDynamicSplitButton.m_popup.Width) / 2;
            }

            return vHorizontalOffset;
        }

        public HorizontalAlignment ShortcutKeyPopupHorizontalAlignment
        {
            set
            {
                this.SetValue(ShortcutKeyPopupHorizontalAlignmentProperty, value);
            }
            get
            {
                return (HorizontalAlignment)this.GetValue(ShortcutKeyPopupHorizontalAlignmentProperty);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Template parts are looked up by name; a part missing from the template yields null.
            this.m_headerButton = this.Template.FindName(HEADER_BUTTON_TEMPLATE_PART_NAME, this) as Control;
            this.m_toggleButton = this.Template.FindName(TOGGLE_BUTTON_TEMPLATE_PART_NAME, this) as Control;

            // Pushes the custom tooltip and timing values onto both parts, so hovering either part
            // shows CustomToolTip with this control's timings.
            this.overrideAttributes(this.m_headerButton);
            this.overrideAttributes(this.m_toggleButton);

            // Runs after the parts are found, so setPopup can reuse the header button reference.
            this.setPopup();
        }

        private void setPopup()
        {
            // Does nothing while ShortcutKey is empty or before a template is applied;
            // shortcutKeyPropertyChanged calls this again when the key is set.
            if (!string.IsNullOrEmpty(this.ShortcutKey))
            {
                if (this.Template == null)
                {
                    return;
                }

                if (this.m_headerButton == null)
                {
                    this.m_headerButton = this.Template.FindName(HEADER_BUTTON_TEMPLATE_PART_NAME, this) as Control;
                }
                else
                {
                    // Removes the handler before it is added again below, so repeated calls leave
                    // a single subscription.
                    this.m_headerButton.IsEnabledChanged -= this.isEnabledChanged;
                }

                // The popup is hosted in the template element named "StackPanel"; without it or
                // the header part no popup is created.
                var vStackPanel = this.Template.FindName("StackPanel", this) as StackPanel;
                if (this.m_headerButton == null || vStackPanel == null)
                {
                    return;
                }

                vStackPanel.Children.Add(this.createPopup());
                // Sets the initial opacity from the header's current enabled state, since
                // isEnabledChanged only reacts to later changes.
                this.popupColorChange(this.m_headerButton.IsEnabled);

                this.m_headerButton.IsEnabledChanged += this.isEnabledChanged;

                // Recomputes the horizontal offset now that m_popup exists and its width is known.
                this.positionChangePopup();
            }
        }

        private void sizeChangedHandler(object o, System.EventArgs e)
        {
            this.positionChangePopup();
            this.setTextTrimming();
        }

        private void isVisibleChangedHandler(object o, DependencyPropertyChangedEventArgs e)
        {
            this.positionChangePopup();

            // The offset is recomputed even when no popup exists; the popup is closed only when
            // the button becomes hidden.
            if (!(o is CDtRibbonDynamicSplitButton) || (this.m_popup == null))
            {
                return;
            }

            var vNewValue = (bool)e.NewValue;
            if (!vNewValue)
            {
                this.m_popup.IsOpen = false;
            }
        }

        private void isEnabledChanged(object o, DependencyPropertyChangedEventArgs e)
        {
            this.popupColorChange((bool)e.NewValue);
        }

        private void popupColorChange(bool isEnabled)
        {
            // Dims the popup to half opacity while the header part is disabled and restores full
            // opacity when it is enabled; does nothing before the border is created.
            if (this.m_popupBorder != null)
            {
                if (isEnabled == false)
                {
                    this.m_popupBorder.Opacity = 0.5;
                }
                else
                {
                    this.m_popupBorder.Opacity = 1;
                }
            }
        }

        private void overrideAttributes(Control control)
        {
            // The timing values are read now, so changes to these properties after the template is
            // applied do not reach the parts.
            control.ToolTip = this.CustomToolTip;

            ToolTipService.SetInitialShowDelay(control, this.InitialShowDelay);
            ToolTipService.SetShowDuration(control, this.ShowDuration);
            ToolTipService.SetBetweenShowDelay(control, this.BetweenShowDelay);
        }

        /// <summary>
        /// Depth-first search that tests each child before descending into it, returning the first
        /// visual descendant of type T, or null when none exists; the starting object itself is not
        /// tested.
        /// </summary>
        private static T findVisualChildEx<T>(DependencyObject i_obj) where T : DependencyObject
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(i_obj); i++)
            {
                var objChild = System.Windows.Media.VisualTreeHelper.GetChild(i_obj, i);
                if (objChild != null && objChild is T)
                {
                    return (T)objChild;
                }

                T vChildItem = findVisualChildEx<T>(objChild);
                if (vChildItem != null)
                {
                    return vChildItem;
                }
            }

            return null;
        }

        private Popup createPopup()
        {
            // Builds a 25 by 25 popup below its placement target, moved 5 pixels up, holding a
            // bordered TextBlock; this fixed Width is what the offset coercion centres.
            this.m_popup = new Popup();
            this.m_popup.Name = "m_popup";
            this.m_popup.Placement = PlacementMode.Bottom;
            this.m_popup.VerticalOffset = -5.0;
            this.m_popup.Height = 25;
            this.m_popup.Width = 25;
            this.m_popup.AllowsTransparency = true;

            this.m_popupBorder = new Border();
            this.m_popupBorder.Name = "m_popupBorder";
            this.m_popupBorder.BorderBrush = System.Windows.Media.Brushes.DimGray;
            this.m_popupBorder.BorderThickness = new Thickness(1);

            TextBlock vText = new TextBlock();
            vText.TextAlignment = TextAlignment.Center;
            vText.FontSize = 15;
            vText.Background = System.Windows.Media.Brushes.WhiteSmoke;

            // Each binding looks up the first enclosing CDtRibbonDynamicSplitButton, so the text
            // follows later ShortcutKey changes without rebuilding the popup.
            System.Windows.Data.Binding vTextTempBinding = new System.Windows.Data.Binding("ShortcutKey");
            vTextTempBinding.Mode = System.Windows.Data.BindingMode.OneWay;
            vTextTempBinding.RelativeSource = new System.Windows.Data.RelativeSource(
                                                                System.Windows.Data.RelativeSourceMode.FindAncestor, 
                                                                typeof(CDtRibbonDynamicSplitButton), 
                                                                1
                                                            );
            System.Windows.Data.BindingOperations.SetBinding(vText, TextBlock.TextProperty, vTextTempBinding);

            this.m_popupBorder.Child = vText;
            this.m_popup.Child = this.m_popupBorder;

            // Feeds the coerced offset into the popup, which is how positionChangePopup moves it.
            System.Windows.Data.Binding vHorizontalOffsetBinding = new System.Windows.Data.Binding("ShortcutKeyPopupHorizontalOffset");
            vHorizontalOffsetBinding.Mode = System.Windows.Data.BindingMode.OneWay;
            vHorizontalOffsetBinding.RelativeSource = new System.Windows.Data.RelativeSource(
                                                                        System.Windows.Data.RelativeSourceMode.FindAncestor, 
                                                                        typeof(CDtRibbonDynamicSplitButton), 
                                                                        1
                                                                    );
            System.Windows.Data.BindingOperations.SetBinding(this.m_popup, Popup.HorizontalOffsetProperty, vHorizontalOffsetBinding);

            System.Windows.Data.Binding vHorizontalAlignment = new System.Windows.Data.Binding("ShortcutKeyPopupHorizontalAlignment");
            vHorizontalAlignment.Mode = System.Windows.Data.BindingMode.OneWay;
            vHorizontalAlignment.RelativeSource = new System.Windows.Data.RelativeSource(
                                                                    System.Windows.Data.RelativeSourceMode.FindAncestor, 
                                                                    typeof(CDtRibbonDynamicSplitButton), 
                                                                    1
                                                                );
            System.Windows.Data.BindingOperations.SetBinding(this.m_popup, Popup.HorizontalAlignmentProperty, vHorizontalAlignment);

            return this.m_popup;
        }

        private void positionChangePopup()
        {
            // Re-running coercion recomputes the offset from the current ActualWidth; the popup's
            // one-way binding then picks up the new value.
            this.CoerceValue(ShortcutKeyPopupHorizontalOffsetProperty);
        }

        private void setTextTrimming()
        {
            RibbonTwoLineText vTwoLine = null;

            // Trimming applies only when a size definition exists and asks for large images.
            if (this.ControlSizeDefinition == null)
            {
                return;
            }

            if (this.ControlSizeDefinition.ImageSize == RibbonImageSize.Large)
            {
                if (this.m_toggleButton == null)
                {
                    this.m_toggleButton = this.Template.FindName(TOGGLE_BUTTON_TEMPLATE_PART_NAME, this) as Control;
                }

                if (this.m_toggleButton != null)
                {
                    // Looks for the two-line label inside the toggle part and sets
                    // CharacterEllipsis on its first TextBlock, so overlong labels end in an
                    // ellipsis instead of being cut off.
                    vTwoLine = findVisualChildEx<RibbonTwoLineText>(this.m_toggleButton);
                }
            }

            if (vTwoLine != null)
            {
                var vTextBlock = findVisualChildEx<TextBlock>(vTwoLine);
                if (vTextBlock != null)
                {
                    vTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                }
            }
        }
    }
}
