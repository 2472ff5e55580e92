/*
 * Shared ribbon helpers: tooltip coercion that builds a RibbonToolTip from RibbonControlService's
 * attached tooltip values, helpers that show content as a RibbonToolTip on a child element, a
 * search for item containers in an ItemsControl, and a deferred coercion.
 * OnRibbonToolTipPropertyChanged re-runs coercion of ToolTipProperty, which is where a coerce
 * callback like CoerceRibbonToolTip takes effect.
 */
namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Threading;
    using System.Windows.Media;
    using System.Diagnostics.Contracts;
    
    internal static class CDtRibbonHelper
    {
        public static object CoerceRibbonToolTip(DependencyObject d, object value)
        {
            // An explicit tooltip is kept; a null one is replaced only when at least one of the
            // six title, description or image values is set, so with none set the result stays
            // null.
            if (value == null)
            {
                string cTitle = RibbonControlService.GetToolTipTitle(d);
                string cDescription = RibbonControlService.GetToolTipDescription(d);
                ImageSource cImageSource = RibbonControlService.GetToolTipImageSource(d);

                string cFooterTitle = RibbonControlService.GetToolTipFooterTitle(d);
                string cFooterDescription = RibbonControlService.GetToolTipFooterDescription(d);
                ImageSource cFooterImageSource = RibbonControlService.GetToolTipFooterImageSource(d);

                if ((!String.IsNullOrEmpty(cTitle)) ||
                    (!String.IsNullOrEmpty(cDescription)) ||
                    (cImageSource != null) ||
                    (!String.IsNullOrEmpty(cFooterTitle)) ||
                    (!String.IsNullOrEmpty(cFooterDescription)) ||
                    (cFooterImageSource != null))
                {
                    value = new RibbonToolTip()
                    {
                        Title = cTitle,
                        Description = cDescription,
                        ImageSource = cImageSource,

                        FooterTitle = cFooterTitle,
                        FooterDescription = cFooterDescription,
                        FooterImageSource = cFooterImageSource

                    };

                }
            }
            return value;
        }

        public static void OnRibbonToolTipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(FrameworkElement.ToolTipProperty);
        }

        /// <summary>
        /// True only when the child carries a RibbonToolTip whose Title equals content by content's
        /// Equals; null arguments give false.
        /// </summary>
        public static bool GetIsContentTooltip(FrameworkElement visualChild, object content)
        {
            if (content == null || visualChild == null) return false;
            RibbonToolTip cExisting = visualChild.ToolTip as RibbonToolTip;
            if (cExisting == null) return false;
            return content.Equals(cExisting.Title);
        }

        public static void SetContentAsToolTip(FrameworkElement element, FrameworkElement visualChild, object content, bool value)
        {
            if (visualChild != null)
            {
                // A content tooltip goes on the child only when value is true, the element has no
                // tooltip of its own and content is non-null; otherwise the child's tooltip is
                // cleared.
                if (value == true && element.ToolTip == null && content != null)
                {
                    RibbonToolTip cToolTip = visualChild.ToolTip as RibbonToolTip;
                    // An existing RibbonToolTip with the same title text is kept rather than
                    // replaced.
                    if (cToolTip == null || cToolTip.Title != content.ToString())
                    {
                        cToolTip = new RibbonToolTip();
                        cToolTip.Title = content.ToString();
                        visualChild.ToolTip = cToolTip;
                    }
                }
                else
                {
                    visualChild.ToolTip = null;
                }
            }
        }

        internal static FrameworkElement FindContainer(ItemsControl itemsControl, int startIndex, int direction, Action<int> bringIntoViewCallback, Func<FrameworkElement, bool> additionalCheck)
        {
            if (itemsControl.HasItems == true)
            {
                // Walks indexes from startIndex in steps of direction until leaving 0..Count-1;
                // with Count 5, startIndex 2 and direction -1 it tries 2, 1, 0.
                for (int nTotalCount = itemsControl.Items.Count; startIndex >= 0 && startIndex < nTotalCount; startIndex += direction)
                {
                    FrameworkElement cContainer = itemsControl.ItemContainerGenerator.ContainerFromIndex(startIndex) as FrameworkElement;
                    if (cContainer == null)
                    {
                        // A container not yet generated gets one retry after the callback brings
                        // the index into view; if it is still null, the index is skipped.
                        if (bringIntoViewCallback != null)
                        {
                            bringIntoViewCallback(startIndex);
                            cContainer = itemsControl.ItemContainerGenerator.ContainerFromIndex(startIndex) as FrameworkElement;
                        }
                    }

                    if (cContainer != null)
                    {
                        // With no additionalCheck, the first container found is returned.
                        if (additionalCheck == null || additionalCheck(cContainer) == true)
                        {
                            return cContainer;
                        }
                    }
                }
            }
            return null;
        }

        public static void DelayCoerceProperty(DependencyObject element, DependencyProperty property)
        {
            // Coercion is queued at Input priority on the element's dispatcher, so it runs after
            // queued work of higher priority.
            element.Dispatcher.BeginInvoke(new Action(() => element.CoerceValue(property)), DispatcherPriority.Input);
        }
    }
}
