/*
 * Declares the user32 entry points and Win32 constants used to reparent a window and to read or
 * change its style bits.
 */
using System;
using System.Runtime.InteropServices;
namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
	internal static class NativeMethods
	{
	#region 外部参照
		[DllImport("user32", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
		internal static extern IntPtr SetParent(
			IntPtr HWNDChild, IntPtr HWNDNewParent);
		[DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
		internal static extern int SetWindowLong(
			IntPtr hWnd, int nIndex, int dwNewLong);
		/// <summary>
		/// user32 exports SetWindowLongPtr and GetWindowLongPtr only in 64-bit builds; a 32-bit
		/// process has to call the plain SetWindowLong and GetWindowLong forms instead.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
		internal static extern IntPtr SetWindowLongPtr(
			IntPtr hWnd, int nIndex, long dwNewLong);
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int GetWindowLong(
			IntPtr hWnd, int nIndex);
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr GetWindowLongPtr(
			IntPtr hWnd, int nIndex);
		#endregion
		#region 定数定義
		/// <summary>
		/// GWL_STYLE is the index passed to the window-long calls to reach the style; WS_CHILD and
		/// WS_POPUP are bits within that value, set or cleared with bitwise operations.
		/// </summary>
		internal const int GWL_STYLE = (-16);	// window style
		internal const uint WS_CHILD = 0x40000000;
		internal const uint WS_POPUP = 0x80000000;
		internal const int HWND_TOP = 0;	// top of Z order
		internal const uint SWP_NOMOVE = 0x0002;
		internal const uint SWP_NOSIZE = 0x0001;
		internal const uint SWP_NOACTIVATE = 0x0010;
		internal const uint SWP_SHOWWINDOW = 0x0040;
		#endregion
	}
}
