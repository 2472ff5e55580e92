/*
 * Attached bool property that closes a window from a binding. When IsWindowClose changes to true,
 * the window it is set on, or the window containing the element, is closed. Because the default is
 * false, only a change to true leads to Close.
 */
using Selnevel.elroVo.Browser.Common;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
	public static class CDtWindowCloseBehavior
	{
		public static bool GetIsWindowClose(DependencyObject dep)
		{
			if (null == dep)
			{
				return false;
			}
			return (bool)dep.GetValue(IsWindowCloseProperty);
		}

		public static void SetIsWindowClose(DependencyObject dep, bool value)
		{
			if (null == dep)
			{
				return;
			}
			dep.SetValue(IsWindowCloseProperty, value);
		}

		private static void OnIsWindowClosePropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			Window element = dep as Window;
			if (null == element)
			{
				element = Window.GetWindow(dep);
			}
			// Reads the stored value back instead of using e.NewValue; inside the change callback
			// both hold the new value.
			if (GetIsWindowClose(dep))
			{
				element.Close();
			}
		}

		public static readonly DependencyProperty IsWindowCloseProperty =
			DependencyProperty.RegisterAttached(
			"IsWindowClose",
			typeof(bool),
			typeof(CDtWindowCloseBehavior),
			new PropertyMetadata(false, OnIsWindowClosePropertyChanged));
	}
}
