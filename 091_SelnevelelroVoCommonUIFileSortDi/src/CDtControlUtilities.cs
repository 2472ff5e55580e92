/*
 * Walks the WPF visual tree in two directions: one helper climbs from an element through its
 * parents to the first element of a given type, and the other searches depth first below an
 * element. A third helper passes a window handle to a native foreground call. The helpers share no
 * state.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// コントロール操作のユーティリティクラス
	/// </summary>
	internal static class CDtControlUtilities
	{
		/// <summary>
		/// 検索開始要素から親をたどり、指定の型の最初の要素を返します。
		/// </summary>
		/// <param name="i_startObject">検索を開始する要素(この要素自身も対象)</param>
		/// <param name="i_type">取得したい要素の型</param>
		/// <returns>見つかった要素。無い場合はnull</returns>
		public static DependencyObject GetDependencyObjectFromVisualTree(DependencyObject i_startObject, Type i_type)
		{
			DependencyObject parentObject = i_startObject;
			// The start element is tested before any parent. A start of the wanted type, including
			// a subclass, is returned as is. A null start, or climbing past the root, ends the
			// loop with null.
			while (parentObject != null && !i_type.IsInstanceOfType(parentObject))
			{
				parentObject = VisualTreeHelper.GetParent(parentObject);
			}
			return parentObject;
		}

		/// <summary>
		/// 指定要素の子孫から、指定の型の最初の要素を深さ優先で検索します。
		/// </summary>
		/// <param name="i_startObject">子の検索を開始する要素(この要素自身は対象外)</param>
		/// <param name="i_type">検索する子の型</param>
		/// <returns>見つかった要素。無い場合はnull</returns>
		public static DependencyObject FindVisualChild(DependencyObject i_startObject, Type i_type)
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(i_startObject); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(i_startObject, i);
				if (i_type.IsInstanceOfType(child))
				{
					return child;
				}

				// A child is tested before its subtree, and its whole subtree is searched before
				// the next sibling. So a match deep under an earlier child wins over a direct
				// match among later children.
				DependencyObject found = FindVisualChild(child, i_type);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// 指定のウィンドウを前面に表示してアクティブにします。
		/// </summary>
		/// <param name="i_windowHandle">ウィンドウハンドル</param>
		public static void SetForeground(IntPtr i_windowHandle)
		{
			NativeMethods.SetForegroundWindow(i_windowHandle);
		}
	}
}
