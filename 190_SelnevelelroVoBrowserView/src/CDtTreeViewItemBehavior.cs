/*
 * Lets a TreeViewItem mark itself while something is dragged over it. Setting
 * IsDragOverStyleEnabled to true on an item hooks its DragOver, DragEnter, DragLeave and Drop
 * events. Each handler walks up from the event's original source to a TreeViewItem and sets that
 * item's IsDragOver attached property: true on enter and over, false on leave and drop. Setting
 * IsDragOverStyleEnabled back to false unhooks the same handlers. All state lives in the two
 * attached properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
    public static class CDtTreeViewItemBehavior
    {
        #region "IsDragOverStyleEnabled" Attached Property
        /// <summary>
        /// Defaults to false. The change callback runs only when the value really changes, so
        /// setting true twice does not add the handlers twice.
        /// </summary>
        public static readonly DependencyProperty IsDragOverStyleEnabledProperty =
            DependencyProperty.RegisterAttached("IsDragOverStyleEnabled", typeof(bool),
                typeof(CDtTreeViewItemBehavior),
                new PropertyMetadata(false, onIsDragOverStyleEnabledChanged));

        public static bool GetIsDragOverStyleEnabled(DependencyObject lv)
        {
			// A null target reads as false, and the setter below ignores null.
			if (lv == null) {
				return false;
			}
            return (bool)lv.GetValue(IsDragOverStyleEnabledProperty);
        }
        public static void SetIsDragOverStyleEnabled(DependencyObject lv, bool value)
        {
            if (lv == null) {
                return;
            }
            lv.SetValue(IsDragOverStyleEnabledProperty, value);
        }

        private static void onIsDragOverStyleEnabledChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            // Only TreeViewItem targets get handlers; on any other element the value is stored but
            // has no effect.
            TreeViewItem lv = dep as TreeViewItem;
            if (lv == null) {
                return;
            }

            if (!(e.NewValue is bool)) {
                return;
            }

            if ((bool)e.NewValue) {

                lv.DragOver += lv_DragOver;
                lv.DragEnter += lv_DragEnter;
                lv.DragLeave += lv_DragLeave;
                lv.Drop += lv_Drop;
            }
            else {
                lv.DragOver -= lv_DragOver;
                lv.DragEnter -= lv_DragEnter;
                lv.DragLeave -= lv_DragLeave;
                lv.Drop -= lv_Drop;
            }
        }
        #region DragEvent

        private static void lv_Drop(object sender, DragEventArgs e)
        {
            // Drag events bubble, so an item also receives them from its nested child items. The
            // ancestor search starts from the original source, so it finds the nearest item, which
            // can be a child rather than sender, and only that item's mark changes.
            TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>((System.Windows.Media.Visual)e.OriginalSource);
            if (treeViewItem != null) {
                SetIsDragOver(treeViewItem, false);
            }

        }

        private static void lv_DragLeave(object sender, DragEventArgs e)
        {
            TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>((System.Windows.Media.Visual)e.OriginalSource);
            if (treeViewItem != null) {
                SetIsDragOver(treeViewItem, false);
            }
        }

        private static void lv_DragEnter(object sender, DragEventArgs e)
        {
            TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>((System.Windows.Media.Visual)e.OriginalSource);
            if (treeViewItem != null) {
                SetIsDragOver(treeViewItem, true);
            }
        }

        /// <summary>
        /// This fires repeatedly while the pointer moves, so it sets the mark again even if a
        /// DragLeave raised inside the same item has cleared it.
        /// </summary>
        private static void lv_DragOver(object sender, DragEventArgs e)
        {
            TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>((System.Windows.Media.Visual)e.OriginalSource);
            if (treeViewItem != null) {
                SetIsDragOver(treeViewItem, true);
            }

        }
        #endregion DragEvent
        #endregion
        #region "IsDragOver" Attached Property
        /// <summary>
        /// Has no change callback, so setting it only stores the value for whatever reads it.
        /// </summary>
        public static readonly DependencyProperty IsDragOverProperty =
            DependencyProperty.RegisterAttached("IsDragOver", typeof(bool),
                typeof(CDtTreeViewItemBehavior),
                new PropertyMetadata(false));

        public static bool GetIsDragOver(DependencyObject lv)
        {
            if (lv == null) {
                return false;
            }
            return (bool)lv.GetValue(IsDragOverProperty);
        }
        public static void SetIsDragOver(DependencyObject lv, bool value)
        {
            if (lv == null) {
                return;
            }
            lv.SetValue(IsDragOverProperty, value);
		}
		#endregion
    }
}
