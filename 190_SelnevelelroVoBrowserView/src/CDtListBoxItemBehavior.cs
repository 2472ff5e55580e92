/*
 * Marks list box items while a drag passes over them. Turning IsDragOverStyleEnabled on subscribes
 * four drag handlers on the item: DragEnter and DragOver set IsDragOver to true, and DragLeave and
 * Drop set it to false. Each handler writes the flag on the ListBoxItem that FindVisualAncestorEx
 * returns for the event's original source, not on the sender. IsMouseSelectionOver and
 * IsComboBoxEnabled are stored flags without callbacks.
 */
namespace Selnevel.elroVo.Browser.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    public static class CDtListBoxItemBehavior
    {
        #region IsDragOverStyleEnabled
        public static readonly DependencyProperty IsDragOverStyleEnabledProperty =
            DependencyProperty.RegisterAttached(
            "IsDragOverStyleEnabled",
            typeof(bool),
            typeof(CDtListBoxItemBehavior),
            new PropertyMetadata(false, new PropertyChangedCallback(onIsDragOverStyleEnabledChanged))
            );

        public static bool GetIsDragOverStyleEnabled(DependencyObject lv)
        {
            if (lv == null) return false;
            return (bool)lv.GetValue(IsDragOverStyleEnabledProperty);
        }

        public static void SetIsDragOverStyleEnabled(DependencyObject lv, bool value)
        {
            if (lv == null) return;
            lv.SetValue(IsDragOverStyleEnabledProperty, value);
        }


        /// <summary>
        /// Runs only when the value changes. False removes the same four handlers that true added.
        /// </summary>
        private static void onIsDragOverStyleEnabledChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            var lvi = dep as ListBoxItem;
            if (lvi == null) return;
            if (e.NewValue is bool == false) return;

            if ((bool)e.NewValue == true)
            {
                lvi.DragOver += new DragEventHandler(lv_DragOver);
                lvi.DragEnter += new DragEventHandler(lv_DragEnter);
                lvi.DragLeave += new DragEventHandler(lv_DragLeave);
                lvi.Drop += new DragEventHandler(lv_Drop);
            }
            else
            {
                lvi.DragOver -= new DragEventHandler(lv_DragOver);
                lvi.DragEnter -= new DragEventHandler(lv_DragEnter);
                lvi.DragLeave -= new DragEventHandler(lv_DragLeave);
                lvi.Drop -= new DragEventHandler(lv_Drop);
            }
        }

        static void lv_Drop(object sender, DragEventArgs e)
        {
            // The flag is cleared on drop, because no DragLeave follows a completed drop on the
            // item.
            var lv = CDtViewGetUtility.FindVisualAncestorEx<ListBoxItem>((Visual)e.OriginalSource);
            if (lv != null)
            {
                SetIsDragOver(lv, false);
            }
        }

        static void lv_DragLeave(object sender, DragEventArgs e)
        {

            // A DragLeave raised by a child element bubbles up to here and clears the flag, even
            // when the pointer is still over the item.
            var lv = CDtViewGetUtility.FindVisualAncestorEx<ListBoxItem>((Visual)e.OriginalSource);
            if (lv != null)
            {
                SetIsDragOver(lv, false);
            }
        }

        static void lv_DragEnter(object sender, DragEventArgs e)
        {
            var lv = CDtViewGetUtility.FindVisualAncestorEx<ListBoxItem>((Visual)e.OriginalSource);
            if (lv != null)
            {
                SetIsDragOver(lv, true);
            }
        }

        static void lv_DragOver(object sender, DragEventArgs e)
        {
            // Setting true on every DragOver restores the flag after a DragLeave from a child
            // element has cleared it while the pointer is still over the item.
            var lv = CDtViewGetUtility.FindVisualAncestorEx<ListBoxItem>((Visual)e.OriginalSource);
            if (lv != null)
            {
                SetIsDragOver(lv, true);
            }
        }

        /// <summary>
        /// Returns false for a null target; otherwise it returns the stored flag, which defaults to
        /// false.
        /// </summary>
        public static bool GetIsDragOver(DependencyObject lv)
        {
            if (lv == null) return false;
            return (bool)lv.GetValue(IsDragOverProperty);
        }

        public static void SetIsDragOver(DependencyObject lv, bool value)
        {
            if (lv == null) return;
            lv.SetValue(IsDragOverProperty, value);
        }



        #endregion IsDragOverStyleEnabled

        #region IsDragOver
        public static readonly DependencyProperty IsDragOverProperty =
            DependencyProperty.RegisterAttached(
            "IsDragOver",
            typeof(bool),
            typeof(CDtListBoxItemBehavior),
            new PropertyMetadata(false)
            );
        #endregion IsDragOver

        #region IsMouseSelectionOver
        /// <summary>
        /// The field is private, so the property is read and written only through these accessors;
        /// its default is false.
        /// </summary>
        private static DependencyProperty IsMouseSelectionOverProperty =
            DependencyProperty.RegisterAttached(
            "IsMouseSelectionOver",
            typeof(bool),
            typeof(CDtListBoxItemBehavior),
            new PropertyMetadata(false)
            );

        public static bool GetIsMouseSelectionOver(DependencyObject target)
        {
            return target != null ? (bool)target.GetValue(IsMouseSelectionOverProperty) : false;
        }

        public static void SetIsMouseSelectionOver(DependencyObject target, bool value)
        {
            if (target == null) return;
            target.SetValue(IsMouseSelectionOverProperty, value);
        }
        #endregion IsMouseSelectionOver

        #region IsComboBoxEnabled
        /// <summary>
        /// A private stored flag, false by default, with no change callback.
        /// </summary>
        private static DependencyProperty IsComboBoxEnabledProperty =
            DependencyProperty.RegisterAttached(
            "IsComboBoxEnabled",
            typeof(bool),
            typeof(CDtListBoxItemBehavior),
            new PropertyMetadata(false)
            );

        public static bool GetIsComboBoxEnabled(DependencyObject target)
        {
            return target != null ? (bool)target.GetValue(IsComboBoxEnabledProperty) : false;
        }

        public static void SetIsComboBoxEnabled(DependencyObject target, bool value)
        {
            if (target == null) return;
            target.SetValue(IsComboBoxEnabledProperty, value);
        }
        #endregion IsComboBoxEnabled
    }
}
