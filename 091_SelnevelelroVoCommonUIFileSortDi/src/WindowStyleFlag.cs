/*
 * Window style bits for the system menu and the minimize and maximize boxes, combinable as flags.
 */
using System;
using iW = Selnevel.elroVo.Common;
using iWEx = Selnevel.iW.Common.Exception;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Reply = Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	[Flags]
	internal enum WindowStyleFlag : uint
	{
		/// <summary>
		/// Values match the Win32 WS_ constants of the same names.
		/// </summary>
		WS_SYSMENU = 0x00080000,
		WS_MINIMIZEBOX = 0x00020000,
		WS_MAXIMIZEBOX = 0x00010000,
	}
}
