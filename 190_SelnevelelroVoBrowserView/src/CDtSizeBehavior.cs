/*
 * Copies an element's ActualWidth and ActualHeight into the attached ObservedWidth and
 * ObservedHeight properties while Observe is true. Turning Observe on subscribes to SizeChanged
 * and copies the current size at once. Turning it off unsubscribes and leaves the last copied
 * values in place.
 */
namespace Selnevel.elroVo.Browser.View
{
    using System;
    using System.Windows;
    public static class CDtSizeBehavior
    {
        public static readonly DependencyProperty ObserveProperty =
            DependencyProperty.RegisterAttached("Observe", typeof(Boolean), typeof(CDtSizeBehavior), new FrameworkPropertyMetadata(OnObserveChanged));

        public static Boolean GetObserve(DependencyObject dependencyObject)
        {
            if (dependencyObject == null) return false;
            return (Boolean)dependencyObject.GetValue(ObserveProperty);
        }

        public static void SetObserve(DependencyObject dependencyObject, Boolean observe)
        {
            if (dependencyObject == null) return;
            dependencyObject.SetValue(ObserveProperty, observe);
        }

        private static void OnObserveChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var element = dependencyObject as FrameworkElement;
            // Only FrameworkElement targets have an actual size to copy; other objects are
            // ignored.
            if (element == null) return;

            if ((Boolean)e.NewValue)
            {
                element.SizeChanged += frameworkElementSizeChangedHandler;
                // The immediate call fills both values before the first resize. The handler never
                // reads its event args, so passing null is accepted.
                frameworkElementSizeChangedHandler(element, null);
            }
            else
            {
                element.SizeChanged -= frameworkElementSizeChangedHandler;
            }
        }

        private static void frameworkElementSizeChangedHandler(object sender, SizeChangedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                // SetCurrentValue changes the value without replacing a binding set on the
                // property, so a OneWayToSource binding on ObservedWidth or ObservedHeight keeps
                // receiving updates.
                element.SetCurrentValue(ObservedWidthProperty, element.ActualWidth);
                element.SetCurrentValue(ObservedHeightProperty, element.ActualHeight);
            }
        }

        #region ObservedWidth

        /// <summary>
        /// Registered without metadata, so it reads 0.0 until Observe writes a size.
        /// </summary>
        public static readonly DependencyProperty ObservedWidthProperty =
            DependencyProperty.RegisterAttached("ObservedWidth", typeof(Double), typeof(CDtSizeBehavior));

        public static Double GetObservedWidth(DependencyObject dependencyObject)
        {
            return dependencyObject != null ? (Double)dependencyObject.GetValue(ObservedWidthProperty) : 0.0;
        }

        public static void SetObservedWidth(DependencyObject dependencyObject, Double observedWidth)
        {
            if (dependencyObject == null) return;
            dependencyObject.SetValue(ObservedWidthProperty, observedWidth);
        }
        #endregion ObservedWidth

        #region ObservedHeight

        public static readonly DependencyProperty ObservedHeightProperty =
            DependencyProperty.RegisterAttached("ObservedHeight", typeof(Double), typeof(CDtSizeBehavior));

        public static Double GetObservedHeight(DependencyObject dependencyObject)
        {
            return dependencyObject != null ? (Double)dependencyObject.GetValue(ObservedHeightProperty) : 0.0;
        }

        public static void SetObservedHeight(DependencyObject dependencyObject, Double observedHeight)
        {
            if (dependencyObject == null) return;
            dependencyObject.SetValue(ObservedHeightProperty, observedHeight);
        }
        #endregion ObservedHeight
    }
}
