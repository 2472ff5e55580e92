/*
 * Attached property that marks a control as a drag source. Assigning a non-null IDtDragSource
 * calls CDtDragDropHelper.EnableDragDrop on the element; setting null does nothing.
 */
using Selnevel.elroVo.Browser.Common;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
	public static class CDtDragSourceBehavior
	{
		/// <summary>
		/// A null target returns null instead of reading the property.
		/// </summary>
		public static IDtDragSource GetDragSource(DependencyObject target)
		{
			if (null == target)
			{
				return null;
			}
			return (IDtDragSource)target.GetValue(DragSourceProperty);
		}

		public static void SetDragSource(DependencyObject target, IDtDragSource value)
		{
			if (null == target)
			{
				return;
			}
			target.SetValue(DragSourceProperty, value);
		}

		private static void onDragSourceChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			IDtDragSource tmpDragSource = e.NewValue as IDtDragSource;
			if ((null != tmpDragSource))
			{
				Control dragElement = dep as Control;
				// The element is cast to Control, so a DependencyObject that is not a Control is
				// passed to EnableDragDrop as null.
				CDtDragDropHelper.EnableDragDrop(dragElement);
			}
			return;
		}

		private static DependencyProperty DragSourceProperty = DependencyProperty.RegisterAttached(
			"DragSource",
			typeof(IDtDragSource),
			typeof(CDtDragSourceBehavior),
			new PropertyMetadata(onDragSourceChanged));
	}	
}
