using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Finds elements of the browser's views in the visual tree.
    /// </summary>
    public static partial class CDtViewGetUtility
    {
        #region 公開メソッド
        /// <summary>
        /// Returns the element itself or its nearest ancestor of type T.
        /// Content elements (e.g. a Run) are left through their logical parent.
        /// </summary>
        /// <typeparam name="T">type to find</typeparam>
        /// <param name="i_element">start element</param>
        /// <returns>element of type T, or null</returns>
        public static T FindVisualAncestorEx<T>(this DependencyObject i_element) where T : DependencyObject
        {
            DependencyObject current = i_element;
            while (current != null)
            {
                T found = current as T;
                if (found != null)
                {
                    return found;
                }
                if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
                {
                    current = VisualTreeHelper.GetParent(current);
                }
                else
                {
                    current = LogicalTreeHelper.GetParent(current);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first descendant of type T (depth first), not the element itself.
        /// </summary>
        /// <typeparam name="T">type to find</typeparam>
        /// <param name="i_element">parent element</param>
        /// <returns>element of type T, or null</returns>
        public static T FindVisualChildEx<T>(this DependencyObject i_element) where T : DependencyObject
        {
            return CDtCommonUIControlsUtility.FindDependencyObjectFromChild<T>(i_element, null);
        }

        /// <summary>
        /// Returns the first text box inside the control (e.g. the edit part of an editable combo box).
        /// </summary>
        /// <param name="i_control">control</param>
        /// <returns>text box, or null</returns>
        public static TextBox FindTextBox(DependencyObject i_control)
        {
            return CDtCommonUIControlsUtility.FindDependencyObjectFromChild<TextBox>(i_control, null);
        }

        /// <summary>
        /// Returns the text box of the given name inside the control.
        /// </summary>
        /// <param name="i_control">control</param>
        /// <param name="i_name">name of the text box (template part name)</param>
        /// <returns>text box, or null</returns>
        public static TextBox FindTextBox(DependencyObject i_control, string i_name)
        {
            return CDtCommonUIControlsUtility.FindDependencyObjectFromChild<TextBox>(i_control, i_name);
        }

        /// <summary>
        /// Returns the scroll bar of the given name inside the control.
        /// </summary>
        /// <param name="i_control">control</param>
        /// <param name="i_name">name of the scroll bar (e.g. PART_VerticalScrollBar)</param>
        /// <returns>scroll bar, or null</returns>
        public static ScrollBar GetScrollBar(DependencyObject i_control, string i_name)
        {
            return CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ScrollBar>(i_control, i_name);
        }

        /// <summary>
        /// Width of the vertical scroll bar while it is shown, else 0.
        /// </summary>
        /// <param name="i_scrollViewer">scroll viewer</param>
        /// <returns>width</returns>
        public static double GetScrollBarWidth(ScrollViewer i_scrollViewer)
        {
            if (i_scrollViewer == null || i_scrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Visible)
            {
                return 0;
            }
            ScrollBar scrollBar = GetScrollBar(i_scrollViewer, "PART_VerticalScrollBar");
            return (scrollBar != null) ? scrollBar.ActualWidth : SystemParameters.VerticalScrollBarWidth;
        }

        /// <summary>
        /// Height of the horizontal scroll bar while it is shown, else 0.
        /// </summary>
        /// <param name="i_scrollViewer">scroll viewer</param>
        /// <returns>height</returns>
        public static double GetScrollBarHeight(ScrollViewer i_scrollViewer)
        {
            if (i_scrollViewer == null || i_scrollViewer.ComputedHorizontalScrollBarVisibility != Visibility.Visible)
            {
                return 0;
            }
            ScrollBar scrollBar = GetScrollBar(i_scrollViewer, "PART_HorizontalScrollBar");
            return (scrollBar != null) ? scrollBar.ActualHeight : SystemParameters.HorizontalScrollBarHeight;
        }

        /// <summary>
        /// Returns the presenter that shows the items of the list.
        /// </summary>
        /// <param name="i_listView">list</param>
        /// <returns>presenter, or null</returns>
        public static ScrollContentPresenter GetScrollContentPresenter(this ListView i_listView)
        {
            return FindVisualChildEx<ScrollContentPresenter>(i_listView);
        }

        /// <summary>
        /// Returns the list item at the point.
        /// </summary>
        /// <param name="i_reference">element the point is relative to</param>
        /// <param name="i_point">point</param>
        /// <returns>list item, or null</returns>
        public static ListViewItem GetListViewItem(this Visual i_reference, Point i_point)
        {
            return getElementAt<ListViewItem>(i_reference, i_point);
        }

        /// <summary>
        /// Returns the tree item at the point.
        /// </summary>
        /// <param name="i_reference">element the point is relative to</param>
        /// <param name="i_point">point</param>
        /// <returns>tree item, or null</returns>
        public static TreeViewItem GetTreeViewItem(Visual i_reference, Point i_point)
        {
            return getElementAt<TreeViewItem>(i_reference, i_point);
        }

        /// <summary>
        /// Returns the user control at the point.
        /// </summary>
        /// <param name="i_reference">element the point is relative to</param>
        /// <param name="i_point">point</param>
        /// <returns>user control, or null</returns>
        public static UserControl GetUserControl(Visual i_reference, Point i_point)
        {
            return getElementAt<UserControl>(i_reference, i_point);
        }

        /// <summary>
        /// Returns the visual under the mouse pointer within the element.
        /// </summary>
        /// <param name="i_element">element</param>
        /// <returns>visual under the pointer, or null</returns>
        public static DependencyObject GetVisualHitObject(IInputElement i_element)
        {
            Visual visual = i_element as Visual;
            if (visual == null)
            {
                return null;
            }
            HitTestResult result = VisualTreeHelper.HitTest(visual, Mouse.GetPosition(i_element));
            return (result != null) ? result.VisualHit : null;
        }

        #endregion 公開メソッド

        #region 非公開メソッド
        /// <summary>
        /// Hit-tests the point and returns the hit visual or its nearest ancestor of type T.
        /// </summary>
        private static T getElementAt<T>(Visual i_reference, Point i_point) where T : DependencyObject
        {
            if (i_reference == null)
            {
                return null;
            }
            HitTestResult result = VisualTreeHelper.HitTest(i_reference, i_point);
            return (result != null) ? FindVisualAncestorEx<T>(result.VisualHit) : null;
        }
        #endregion 非公開メソッド
    }
}
