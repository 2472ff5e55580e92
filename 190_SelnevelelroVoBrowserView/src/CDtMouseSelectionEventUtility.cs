/*
 * Static helpers for rubber-band (drag) selection in a ListView, covering both GridView and tile
 * layouts. A caller reads the scroll offset with GetScrollbarPosition, keeps the drag point inside
 * the visible area with ResisePoint, and in GridView maps the end of the drag to an item index
 * with GetEndIndexForGridView. That index can instead be one of two negative sentinels when no
 * item is found. SetMouseSelectionOver works on realized containers, and SetVirtualItemSelection
 * works on data items through SelectedItems. Both keep the items that were selected before the
 * drag, passed in as the default list, and let Ctrl change how those items behave. The class holds
 * no state, so every value comes from the caller.
 */
using Selnevel.elroVo.Browser.Common;
using Microsoft.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Mouse selection event utility.
    /// </summary>
    public static class CDtMouseSelectionEventUtility
    {
        #region enmu

        /// <summary>
        /// Returned by GetEndIndexForGridView when no item exists at or just above the end point.
        /// It is negative and differs from -1, so it never matches a real container index or the -1
        /// that IndexFromContainer returns for an unknown container.
        /// </summary>
        internal const int NOLISTVIEWITEM_INDEX = -2;

        /// <summary>
        /// Returned by GetEndIndexForGridView when no item lies at the top-left corner of the
        /// selection rectangle.
        /// </summary>
        internal const int CLEARALL_INDEX = -3;

        #endregion

#pragma warning disable 1591 // Do not output the information of XML comment for following public methods.

        #region Public Method

        /// <summary>
        /// For GridView, both offsets come from the nearest ancestor ScrollViewer. Otherwise only
        /// the tile panel's internal vertical offset is used and X stays 0. The result is (0,0)
        /// when neither source is found.
        /// </summary>
        internal static Point GetScrollbarPosition(ListView i_senderView, ScrollContentPresenter i_scrollPresenter)
        {
            if (i_senderView.View is GridView)
            {
                var scrollViewer = i_scrollPresenter.FindVisualAncestorEx<ScrollViewer>();
                return new Point(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset);
            }

            var virtualTilePanel = i_scrollPresenter.FindVisualChildEx<CDtVirtualizingTilePanel>();
            if (virtualTilePanel != null)
            {
                return new Point(0, virtualTilePanel.InternalVerticalOffset);
            }

            return new Point(0, 0);
        }

        /// <summary>
        /// Clamps a drag point to the adorner's size, extended by the part of the DockPanel beyond
        /// the presenter. Point is a struct, so the caller's variable is unchanged and the clamped
        /// copy is returned. Example: presenter width 500, margins 10 and 10, dock panel width 600,
        /// X = 560 gives extendWidth = min(60, 600 - 520) = 60, so X is capped at adorner width +
        /// 60.
        /// </summary>
        internal static Point ResisePoint(Point i_targetPoint, CDtMouseSelectionAdorner i_adorner, DockPanel i_dockPanel, ScrollContentPresenter i_scrollPresenter)
        {
            double x_extendWidth = 0;
            double x_extendHeight = 0;
            // Without a DockPanel there is no extension, and the adorner's own size is the limit.
            if (i_dockPanel != null)
            {
                if (i_targetPoint.X > i_scrollPresenter.ActualWidth)
                {
                    double x_ScrollPresenterRightSideWidth = i_scrollPresenter.Margin.Left + i_scrollPresenter.ActualWidth + i_scrollPresenter.Margin.Right;
                    x_extendWidth = Math.Min(i_targetPoint.X - i_scrollPresenter.ActualWidth, i_dockPanel.ActualWidth - x_ScrollPresenterRightSideWidth);
                }

                x_extendHeight = i_dockPanel.Margin.Bottom;
            }

            // The lower bound depends on the sign of X. With Margin.Right 10, X = 3 becomes 10.
            // With Margin.Left 10, X = -5 stays -5, because the bound is -10.
            i_targetPoint.X = Math.Max(i_targetPoint.X, i_targetPoint.X >= 0 ? i_scrollPresenter.Margin.Right : -i_scrollPresenter.Margin.Left);
            i_targetPoint.X = Math.Min(i_targetPoint.X, i_adorner.ActualWidth + x_extendWidth);

            i_targetPoint.Y = Math.Max(i_targetPoint.Y, i_targetPoint.Y >= 0 ? i_scrollPresenter.Margin.Bottom : -i_scrollPresenter.Margin.Top);
            i_targetPoint.Y = Math.Min(i_targetPoint.Y, i_adorner.ActualHeight + x_extendHeight);

            return i_targetPoint;
        }

        /// <summary>
        /// Probes upward at x = 0 in 2-pixel steps, stopping once the step reaches the bottom
        /// margin of the nearest DockPanel ancestor. The first item hit is returned. Example: a
        /// margin of 5 probes Y-2, Y-4 and Y-6, then returns null.
        /// </summary>
        internal static ListViewItem GetUpperNeighborItem(ScrollContentPresenter i_scrollPresenter, Point i_currentPoint)
        {
            var dockPanel = i_scrollPresenter.FindVisualAncestorEx<DockPanel>();
            int x_index = 0;
            while (x_index < dockPanel.Margin.Bottom)
            {
                x_index += 2;
                var retItem = i_scrollPresenter.GetListViewItem(new Point(0, i_currentPoint.Y - x_index));
                if (retItem != null)
                {
                    return retItem;
                }
            }

            return null;
        }

        internal static bool IntersectsWithThumbnail(double i_columnIndex, double i_lineIndex, Rect i_adornerRect, double i_itemWidth, double i_itemHeight)
        {
            Rect x_thumbnailRect = new Rect(
                i_columnIndex * i_itemWidth,    
                i_lineIndex * i_itemHeight,     
                i_itemWidth,                    
                i_itemHeight);                  

            x_thumbnailRect.Inflate(
                    - (i_itemWidth / 10),
                    - (i_itemHeight / 10));

            return x_thumbnailRect.IntersectsWith(i_adornerRect);
        }

        /// <summary>
        /// i_value is true while the item lies inside the drag rectangle. Highlight mode shows the
        /// IsMouseSelectionOver mark, Selection mode sets IsSelected directly, and Cancel only
        /// clears the mark. Any other update type changes nothing.
        /// </summary>
        internal static void SetMouseSelectionOver(ListViewItem i_targetItem, bool i_value, DtUpdateType i_updateType, IList<object> i_defaultSelectedItems)
        {
            if (i_value)
            {
                // In Selection mode, an item that was selected before the drag and is now under
                // the rectangle with Ctrl held is left unchanged. Every other item is selected.
                if (i_updateType == DtUpdateType.Selection)
                {
                    if (!i_defaultSelectedItems.Contains(i_targetItem.Content) || !CDtBrowserUtility.IsCtrlPress())
                    {
                        CDtListBoxItemBehavior.SetIsMouseSelectionOver(i_targetItem, false);
                        i_targetItem.IsSelected = true;
                    }
                }
                else if (i_updateType == DtUpdateType.Highlight)
                {
                    // With Ctrl held, a pre-selected item under the rectangle is deselected
                    // instead of highlighted.
                    if (i_defaultSelectedItems.Contains(i_targetItem.Content) && CDtBrowserUtility.IsCtrlPress())
                    {
                        CDtListBoxItemBehavior.SetIsMouseSelectionOver(i_targetItem, false);
                        i_targetItem.IsSelected = false;
                    }
                    else
                    {
                        CDtListBoxItemBehavior.SetIsMouseSelectionOver(i_targetItem, true);
                    }
                }
            }
            else
            {
                // Handles items leaving the rectangle. Pre-selected items are restored before the
                // highlight mark is read and cleared.
                if (i_updateType == DtUpdateType.Highlight || i_updateType == DtUpdateType.Selection)
                {
                    // Maintain Selected state of selected item before drag.
                    if (i_defaultSelectedItems.Contains(i_targetItem.Content))
                    {
                        // A pre-selected item that was only highlighted keeps its selection,
                        // and with Ctrl it ends up selected again.
                        if (CDtListBoxItemBehavior.GetIsMouseSelectionOver(i_targetItem))
                        {
                            i_targetItem.IsSelected = true;
                        }

                        if (!i_targetItem.IsSelected && CDtBrowserUtility.IsCtrlPress())
                        {
                            i_targetItem.IsSelected = true;
                        }
                    }

                    // This must follow the GetIsMouseSelectionOver check above, or the restore for
                    // highlighted pre-selected items would never fire.
                    CDtListBoxItemBehavior.SetIsMouseSelectionOver(i_targetItem, false);
                    if (i_updateType == DtUpdateType.Selection)
                    {
                        // In Selection mode, only items that were not selected before the drag
                        // lose their selection.
                        if (!i_defaultSelectedItems.Contains(i_targetItem.Content))
                        {
                            i_targetItem.IsSelected = false;
                        }
                    }
                }
                else if (i_updateType == DtUpdateType.Cancel)
                {
                    CDtListBoxItemBehavior.SetIsMouseSelectionOver(i_targetItem, false);
                }
            }
        }

        /// <summary>
        /// Returns the container index of the item under the mouse when there is one. Otherwise it
        /// works from the rectangle spanned by the start and end points. Example: start (5,40), end
        /// (120,300), Margin.Left 10 gives the corner (5,40), shifted to (15,40), which is probed
        /// for an item.
        /// </summary>
        internal static int GetEndIndexForGridView(
            ListView i_senderView, 
            ScrollContentPresenter i_scrollPresenter, 
            ListViewItem i_mouseUnderItem, 
            Point i_startPoint, 
            Point i_endPoint)
        {
            int x_endIndex = 0;
            if (i_mouseUnderItem != null)
            {
                x_endIndex = i_senderView.ItemContainerGenerator.IndexFromContainer(i_mouseUnderItem);
            }
            else
            {
                Point x_itemControlCurrentPoint = new Point(
                        Math.Min(i_startPoint.X, i_endPoint.X),
                        Math.Min(i_startPoint.Y, i_endPoint.Y));

                double x_LeftMargin = i_scrollPresenter.Margin.Left;
                // When both points lie left of the margin, the corner is not shifted.
                if (i_startPoint.X < x_LeftMargin && i_endPoint.X < x_LeftMargin)
                {
                    x_LeftMargin = 0;
                }

                x_itemControlCurrentPoint.Offset(x_LeftMargin, 0);

                // If there is no item, select item related unselect or select all.
                if (i_scrollPresenter.GetListViewItem(x_itemControlCurrentPoint) != null)
                {
                    // Once an item exists at the top corner, the end row is looked up at the
                    // presenter's left margin and the end point's Y. If nothing is there, the item
                    // just above is tried.
                    Point x_upperListItemTopPoint = new Point(i_scrollPresenter.Margin.Left, i_endPoint.Y);
                    var retItem = i_scrollPresenter.GetListViewItem(x_upperListItemTopPoint);
                    if (retItem != null)
                    {
                        x_endIndex = i_senderView.ItemContainerGenerator.IndexFromContainer(retItem);
                    }
                    else
                    {
                        var item = CDtMouseSelectionEventUtility.GetUpperNeighborItem(i_scrollPresenter, x_upperListItemTopPoint);
                        if (item != null)
                        {
                            x_endIndex = i_senderView.ItemContainerGenerator.IndexFromContainer(item);
                        }
                        else
                        {
                            return NOLISTVIEWITEM_INDEX;
                        }
                    }
                }
                else
                {
                    x_endIndex = CLEARALL_INDEX;
                }
            }

            return x_endIndex;
        }

        /// <summary>
        /// Works on data items through SelectedItems instead of containers, so it applies to items
        /// that have no realized container. Adding skips items already selected, and also skips
        /// pre-selected items while Ctrl is held. Removal only affects items that were not selected
        /// before the drag.
        /// </summary>
        internal static void SetVirtualItemSelection(ListView i_targetListView, object i_targetItem, bool i_value, IList<object> i_defaultSelectedItems)
        {
            if (i_value)
            {
                // Select the item that was the mouseover target.
                if (!i_targetListView.SelectedItems.Contains(i_targetItem))
                {
                    if (!i_defaultSelectedItems.Contains(i_targetItem) || !CDtBrowserUtility.IsCtrlPress())
                    {
                        i_targetListView.SelectedItems.Add(i_targetItem);
                    }
                }
            }
            else
            {
                // Cancel the item that was not the mouseover target.
                if (i_targetListView.SelectedItems.Contains(i_targetItem))
                {
                    if (!i_defaultSelectedItems.Contains(i_targetItem))
                    {
                        i_targetListView.SelectedItems.Remove(i_targetItem);
                    }
                }
            }
        }
        #endregion
    }
}
