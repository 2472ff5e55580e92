using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Checks on the browser's views: what the pointer is over, and what the window is editing.
    /// </summary>
    public static partial class CDtViewCheckUtility
    {
        #region 公開メソッド
        /// <summary>
        /// Whether an item of the window's browser is being renamed.
        /// </summary>
        /// <param name="i_window">window</param>
        /// <returns>true while renaming</returns>
        public static bool CheckRenaming(Window i_window)
        {
            CDtCommonStatusViewModel status = getStatus(i_window);
            return (status != null) && status.IsRenaming;
        }

        /// <summary>
        /// Whether a memo of the window's browser is being edited.
        /// </summary>
        /// <param name="i_window">window</param>
        /// <returns>true while editing a memo</returns>
        public static bool CheckMemoEditing(Window i_window)
        {
            CDtCommonStatusViewModel status = getStatus(i_window);
            return (status != null) && status.IsEditMemo;
        }

        /// <summary>
        /// Whether properties of the window's browser are being edited.
        /// </summary>
        /// <param name="i_window">window</param>
        /// <returns>true while editing properties</returns>
        public static bool CheckPropertyEditing(Window i_window)
        {
            CDtCommonStatusViewModel status = getStatus(i_window);
            return (status != null) && status.IsEditProperty;
        }

        /// <summary>
        /// Whether the key opens a context menu (the menu key, or Shift+F10).
        /// </summary>
        /// <param name="i_e">key event</param>
        /// <returns>true for a context menu key</returns>
        public static bool IsKeyboardArgsContextMenuOpen(KeyEventArgs i_e)
        {
            if (i_e == null)
            {
                return false;
            }
            Key key = (i_e.Key == Key.System) ? i_e.SystemKey : i_e.Key;
            return (key == Key.Apps) || ((key == Key.F10) && ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift));
        }

        /// <summary>
        /// Whether the pointer is over a scroll bar of the control.
        /// </summary>
        /// <param name="i_control">list or tree</param>
        /// <returns>true over a scroll bar</returns>
        public static bool IsMouseOverScrollbar(Control i_control)
        {
            if (i_control == null)
            {
                return false;
            }
            ScrollBar scrollBar = CDtViewGetUtility.FindVisualAncestorEx<ScrollBar>(CDtViewGetUtility.GetVisualHitObject(i_control));
            return (scrollBar != null) && i_control.IsAncestorOf(scrollBar);
        }

        /// <summary>
        /// Whether the pointer is over a column header of the list.
        /// </summary>
        /// <param name="i_e">mouse event</param>
        /// <param name="i_listView">list</param>
        /// <returns>true over a column header</returns>
        public static bool IsMouseOverGridViewColumnHeader(MouseEventArgs i_e, ListView i_listView)
        {
            if (i_e == null || i_listView == null)
            {
                return false;
            }
            return IsMouseOverGridViewColumnHeader(i_listView, i_e.GetPosition(i_listView));
        }

        /// <summary>
        /// Whether the point lies over a column header of the list.
        /// </summary>
        /// <param name="i_listView">list</param>
        /// <param name="i_point">point relative to the list</param>
        /// <returns>true over a column header</returns>
        public static bool IsMouseOverGridViewColumnHeader(ListView i_listView, Point i_point)
        {
            if (i_listView == null)
            {
                return false;
            }
            return getElementAt<GridViewColumnHeader>(i_listView, i_point) != null;
        }

        /// <summary>
        /// Whether the pointer is over the corner where the vertical and horizontal scroll bars of
        /// the control meet.
        /// </summary>
        /// <param name="i_e">mouse event</param>
        /// <param name="i_control">list or tree</param>
        /// <returns>true over the corner</returns>
        public static bool IsMouseOverCrossingScrollBar(MouseEventArgs i_e, Control i_control)
        {
            if (i_e == null || i_control == null)
            {
                return false;
            }
            ScrollViewer scrollViewer = CDtViewGetUtility.FindVisualChildEx<ScrollViewer>(i_control);
            if (scrollViewer == null
                || scrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Visible
                || scrollViewer.ComputedHorizontalScrollBarVisibility != Visibility.Visible)
            {
                return false;
            }
            Point point = i_e.GetPosition(scrollViewer);
            return (point.X >= scrollViewer.ActualWidth - CDtViewGetUtility.GetScrollBarWidth(scrollViewer))
                && (point.X <= scrollViewer.ActualWidth)
                && (point.Y >= scrollViewer.ActualHeight - CDtViewGetUtility.GetScrollBarHeight(scrollViewer))
                && (point.Y <= scrollViewer.ActualHeight);
        }

        /// <summary>
        /// Whether the pointer is inside the list.
        /// </summary>
        /// <param name="i_e">mouse event</param>
        /// <param name="i_listView">list</param>
        /// <returns>true inside the list</returns>
        public static bool IsMouseOverListView(MouseEventArgs i_e, ListView i_listView)
        {
            if (i_e == null || i_listView == null)
            {
                return false;
            }
            Point point = i_e.GetPosition(i_listView);
            return (point.X >= 0) && (point.Y >= 0) && (point.X <= i_listView.ActualWidth) && (point.Y <= i_listView.ActualHeight);
        }

        /// <summary>
        /// Whether the pointer is over an item of the list.
        /// </summary>
        /// <param name="i_e">mouse event</param>
        /// <param name="i_listView">list</param>
        /// <returns>true over an item</returns>
        public static bool IsMouseOverListViewItem(MouseEventArgs i_e, ListView i_listView)
        {
            if (i_e == null || i_listView == null)
            {
                return false;
            }
            return getElementAt<ListViewItem>(i_listView, i_e.GetPosition(i_listView)) != null;
        }
        /// <summary>
        /// Whether the window's preview mouse events are to be swallowed: while a menu (context
        /// menu, ribbon menu) is open it holds the mouse capture, and a click outside it only
        /// closes the menu, without acting on the window below.
        /// </summary>
        /// <param name="i_window">window</param>
        /// <returns>true while a menu is open</returns>
        public static bool CheckIsHandledPreviewMouseEvent(Window i_window)
        {
            return isMenuOpen(i_window);
        }

        /// <summary>
        /// Whether the window's preview key events are to be swallowed: while a menu is open the
        /// keys belong to the menu.
        /// </summary>
        /// <param name="i_window">window</param>
        /// <returns>true while a menu is open</returns>
        public static bool CheckIsHandledPreviewKeyEvent(Window i_window)
        {
            return isMenuOpen(i_window);
        }

        /// <summary>
        /// Whether the window refuses drops: nothing is dropped while a menu is open.
        /// </summary>
        /// <param name="i_window">window</param>
        /// <returns>true while a menu is open</returns>
        public static bool CheckIsHandledPreviewDragEvent(Window i_window)
        {
            return isMenuOpen(i_window);
        }
        #endregion 公開メソッド

        #region 非公開メソッド
        /// <summary>
        /// Whether a menu holds the mouse capture (an open context menu, menu or ribbon menu
        /// captures the mouse while it is open).
        /// </summary>
        private static bool isMenuOpen(Window i_window)
        {
            if (i_window == null)
            {
                return false;
            }
            IInputElement captured = Mouse.Captured;
            return (captured is MenuBase) || (captured is MenuItem);
        }

        /// <summary>
        /// Status of the browser view model the window shows.
        /// </summary>
        private static CDtCommonStatusViewModel getStatus(Window i_window)
        {
            IDtBrowserViewModel viewModel = (i_window != null) ? i_window.DataContext as IDtBrowserViewModel : null;
            return (viewModel != null) ? viewModel.Status : null;
        }

        /// <summary>
        /// Element of type T at the point, within the control.
        /// </summary>
        private static T getElementAt<T>(Control i_control, Point i_point) where T : DependencyObject
        {
            System.Windows.Media.HitTestResult result = System.Windows.Media.VisualTreeHelper.HitTest(i_control, i_point);
            if (result == null)
            {
                return null;
            }
            T element = CDtViewGetUtility.FindVisualAncestorEx<T>(result.VisualHit);
            return (element != null && i_control.IsAncestorOf(element)) ? element : null;
        }
        #endregion 非公開メソッド
    }
}
