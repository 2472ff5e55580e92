using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>アンマネージAPI</summary>
	internal static class NativeMethods
	{
		/// <summary>
		/// ウィンドウの属性を取得する
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// ウィンドウの属性を設定する
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, WindowStyleFlag dwNewLong);

		/// <summary>
		/// 指定ウィンドウが最後にアクティブにしたポップアップを取得する
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr GetLastActivePopup(IntPtr hWnd);

		/// <summary>
		/// ウィンドウを前面に表示してアクティブにする
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// 渡されたWindowの最前面にあるWindowのハンドルを取得する
		/// </summary>
		/// <param name="i_window">基準とするWindow</param>
		/// <returns>最前面にあるWindowのハンドル。Windowが無い場合はIntPtr.Zero</returns>
		internal static IntPtr GetTopWindowHandle(Window i_window)
		{
			IntPtr topWindowHandle = IntPtr.Zero;
			if (i_window != null)
			{
				// The window's own handle comes back when it owns no popup.
				topWindowHandle = GetLastActivePopup(new WindowInteropHelper(i_window).Handle);
			}
			return topWindowHandle;
		}
	}
}
