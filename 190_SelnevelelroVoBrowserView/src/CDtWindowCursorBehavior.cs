/*
 * Attached Cursor property that applies its value to Window.Cursor of the window it is set on, or
 * of the window containing the element. A change therefore affects that window's pointer rather
 * than the application-wide cursor.
 */
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// マウスカーソル変更用のビヘイビア
	/// </summary>
	public static class CDtWindowCursorBehavior
	{

		public static Cursor GetWindowCursor(DependencyObject dep)
		{
			if (null == dep)
			{
				// When there is no object to read from, the application-wide Mouse.OverrideCursor
				// is returned instead.
				return Mouse.OverrideCursor;
			}
			return (Cursor)dep.GetValue(WindowCursorProperty);
		}

		public static void SetWindowCursor(DependencyObject dep, Cursor value)
		{
			if (null == dep)
			{
				return;
			}
			dep.SetValue(WindowCursorProperty, value);
		}

		private static void OnWindowCursorPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			Window element = dep as Window;
			if (null == element)
			{
				element = Window.GetWindow(dep);
				// For an element that belongs to no window, this change is dropped.
				if (null == element)
				{
					return;
				}
			}
			// Mouse.OverrideCursorを使ってもよいが、これはアプリケーション全体に影響するので、
			// Window.Cursorを使うようにして、当面影響する箇所を最小限に抑える

			element.Cursor = GetWindowCursor(dep);
		}

		public static readonly DependencyProperty WindowCursorProperty =
			DependencyProperty.RegisterAttached(
			"WindowCursor",
			typeof(Cursor),
			typeof(CDtWindowCursorBehavior),
			new PropertyMetadata(null, OnWindowCursorPropertyChanged));
	}
}
