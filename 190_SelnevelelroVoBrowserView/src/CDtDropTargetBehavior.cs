/*
 * Attached properties that make an element a drop target and can show a CDtMarker insertion line.
 * Setting DropTarget to a non-null IDtDropTarget turns on AllowDrop and subscribes the four drag
 * handlers; setting it to null turns AllowDrop off and unsubscribes them. DragEnter asks the
 * target for the drop effects and shows the marker at index -1. Each DragOver repeats that step,
 * then moves the marker to the nearest item boundary of the inner ItemsControl and stores the
 * insert index. Drop hides the marker and passes the data and index to IDtDropTarget.Drop, or
 * calls the overload without an index when no marker is shown.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
	public static class CDtDropTargetBehavior
	{
        private static DependencyProperty DropTargetProperty = DependencyProperty.RegisterAttached(
			"DropTarget",
			typeof(IDtDropTarget),
			typeof(CDtDropTargetBehavior),
			new PropertyMetadata(onDropTargetChanged));

		private static DependencyProperty DropMarkerProperty = DependencyProperty.RegisterAttached(
			"DropMarker",
			typeof(CDtMarker),
			typeof(CDtDropTargetBehavior),
			null);

		/// <summary>
		/// Index meaning no insert position has been computed yet; Drop ignores a marker that still
		/// holds this value.
		/// </summary>
		private const int MARKER_DEFAULT_INDEX = -1;

		public static IDtDropTarget GetDropTarget(DependencyObject target)
		{
			if (null == target)
			{
				return null;
			}
			return (IDtDropTarget)target.GetValue(DropTargetProperty);
		}
		
		public static void SetDropTarget(DependencyObject target, IDtDropTarget value)
		{
			if (null == target)
			{
				return;
			}
			target.SetValue(DropTargetProperty, value);
		}

		private static void onDropTargetChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			if (null == (dep as FrameworkElement))
			{
				return;
			}

			FrameworkElement dropTarget = dep as FrameworkElement;

			IDtDropTarget tmpDropTarget = e.NewValue as IDtDropTarget;
			if ((null != tmpDropTarget))
			{
				dropTarget.AllowDrop = true;
				dropTarget.DragEnter += new DragEventHandler(element_DragEnter);
				dropTarget.DragOver += new DragEventHandler(element_DragOver);
				dropTarget.DragLeave += new DragEventHandler(element_DragLeave);
				dropTarget.Drop += new DragEventHandler(element_Drop);
			}
			else
			{
				dropTarget.AllowDrop = false;
				// Removing handlers with new delegate instances works because delegates to the
				// same static method compare equal.
				dropTarget.DragEnter -= new DragEventHandler(element_DragEnter);
				dropTarget.DragOver -= new DragEventHandler(element_DragOver);
				dropTarget.DragLeave -= new DragEventHandler(element_DragLeave);
				dropTarget.Drop -= new DragEventHandler(element_Drop);
			}
			return;
		}

		private static void element_DragEnter(object sender, DragEventArgs e)
		{
			IDtDropTarget dropTarget = GetDropTarget(sender as DependencyObject);
			e.Effects = dropTarget.GetDropEffects(CDtDragDropHelper.GetDataContext(sender, e), e);	// e.EffectsはDragEnter, DragOverイベントと, DropEventを合わせるようにする

			// マーカー
			CDtMarker dropMarker = GetDropMarker(sender as FrameworkElement);
			// The index is reset only when the marker changes from hidden to visible, so repeated
			// calls from DragOver keep the index computed last.
			if( (null != dropMarker) &&
				(!dropMarker.IsVisible) &&
				(dropTarget.GetMarkerEnabled(CDtDragDropHelper.GetDataContext(sender, e), e)))
			{
				dropMarker.Visibility = Visibility.Visible;
				dropMarker.Index = MARKER_DEFAULT_INDEX;
			}
			e.Handled = true;
			return;
		}

		private static void element_DragOver(object sender, DragEventArgs e)
		{
			// Reruns the enter logic, so the drop effects are recomputed on every move.
			element_DragEnter(sender, e);

			// マーカー
			FrameworkElement element = sender as FrameworkElement;
			CDtMarker dropMarker = GetDropMarker(element);
			if ((null != dropMarker) && dropMarker.IsVisible)
			{
				ScrollViewer scrollViewer = element as ScrollViewer;
				ItemsControl itemsCtrl = element as ItemsControl;
				// When the element is not itself an ItemsControl, the first ItemsControl found in
				// its visual tree is used. If there is none, the marker stays where it was.
				if (null == itemsCtrl)
				{
					itemsCtrl = CDtViewGetUtility.FindVisualChildEx<ItemsControl>(element);
				}
				if (null == itemsCtrl)
				{
					return;
				}

				Point point = e.GetPosition(itemsCtrl);
				int insertIndex = getInsertIndex(itemsCtrl, point, dropMarker);
				int containerIndex = insertIndex;
				// getInsertIndex never returns more than Items.Count, so this branch handles only
				// the after-last case. For example, with 5 items and index 5, the line is drawn
				// against item 4.
				if (insertIndex >= itemsCtrl.Items.Count)
				{
					insertIndex = itemsCtrl.Items.Count;
					containerIndex = itemsCtrl.Items.Count - 1;
				}

				Control container = itemsCtrl.ItemContainerGenerator.ContainerFromIndex(containerIndex) as Control;
				if (null != container)
				{
					UIElement relativeTo;
					// Offsets are measured from the ScrollViewer when the element is one,
					// otherwise from the ItemsControl.
					if (null == scrollViewer)
					{
						relativeTo = itemsCtrl;
					}
					else
					{
						relativeTo = scrollViewer;
					}
					Point containerPoint = container.TranslatePoint(new Point(0, 0), relativeTo);
					// containerIndex equals insertIndex except in the after-last case. The line is
					// centred on the item's top edge, or on its bottom edge (top plus
					// TargetItemHeight) when inserting after the last item, by subtracting half of
					// LineThickness.
					if (containerIndex >= insertIndex)
					{
						dropMarker.VerticalOffset = containerPoint.Y - dropMarker.LineThickness / 2;
					}
					else
					{
						dropMarker.VerticalOffset = containerPoint.Y + dropMarker.TargetItemHeight - dropMarker.LineThickness / 2;
					}
					dropMarker.Index = insertIndex;
				}
			}
            return;
        }
        
        private static void element_DragLeave(object sender, DragEventArgs e)
		{

			// マーカー
			CDtMarker dropMarker = GetDropMarker(sender as FrameworkElement);
			if( (null != dropMarker) && dropMarker.IsVisible)
			{
				// Only hides the marker; Index keeps its value until the next DragEnter that makes
				// the marker visible.
				dropMarker.Visibility = Visibility.Hidden;
			}
			return;
		}
		
		private static void element_Drop(object sender, DragEventArgs e)
		{
			IDtDropTarget dropTarget = GetDropTarget(sender as DependencyObject);

			// マーカー
			CDtMarker dropMarker = GetDropMarker(sender as FrameworkElement);
			if ((null != dropMarker) && dropMarker.IsVisible)
			{
				dropMarker.Visibility = Visibility.Hidden;

				// 領域外(折返しリストの次のリスト)にドラッグ＆ドロップされたら処理しない
				if(dropMarker.Index == MARKER_DEFAULT_INDEX)
				{
					// Returning here leaves the event unhandled and skips IDtDropTarget.Drop
					// entirely.
					return;
				}

				dropTarget.Drop(CDtDragDropHelper.GetDataContext(sender, e), e, dropMarker.Index);
				}
			else
			{
				// Without a visible marker, the target receives no insert index.
				dropTarget.Drop(CDtDragDropHelper.GetDataContext(sender, e), e);
			}
			e.Handled = true;

			return;
		}

		public static CDtMarker GetDropMarker(DependencyObject target)
		{
			if (null == target)
			{
				return null;
			}
			return (CDtMarker)target.GetValue(DropMarkerProperty);
		}

		public static void SetDropMarker(DependencyObject target, Control value)
		{
			if (null == target)
			{
				return;
			}
			target.SetValue(DropMarkerProperty, value);
		}

		private static int getInsertIndex(ItemsControl itemsCtrl, Point point, CDtMarker marker)
		{
			int itemsCount = itemsCtrl.Items.Count;
			// Dividing by TargetItemHeight treats every item as that tall. With a height of 20, Y
			// 45 gives 2.25 and index 2, and Y 70 gives 3.5, which Math.Round's default
			// midpoint-to-even rule turns into 4, while Y 50 (2.5) gives 2.
			double offsetRatio = point.Y / marker.TargetItemHeight;

			// A pointer above the list maps to 0, and any ratio at or beyond the item count maps
			// to the count, which means after the last item.
			if (offsetRatio < 0)
			{
				return 0;
			}
			else if (itemsCount <= offsetRatio)
			{
				return itemsCount;
			}
			return Convert.ToInt32(Math.Round(offsetRatio));
		}
	}
}
