/*
 * Declares user32 entry points. Through GetTopWindowHandle it maps a WPF window to the handle of
 * its most recently active popup, logging entry, exit and any exception, which is then rethrown.
 */
using Selnevel.elroVo.CommonUI.Controls;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;


namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
  [ComVisible(true)]
  internal class NativeMethods
  {
    [DllImport("user32.dll")]
    internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

    [DllImport("user32.dll")]
    internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr GetLastActivePopup(IntPtr i_windowHandle);

    private NativeMethods()
    {
    }

    public static IntPtr GetTopWindowHandle(Window i_window)
    {
      IntPtr handler = IntPtr.Zero;

      try
      {
        CDtVariableEditorDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, null);

        if (i_window != null)
        {
          // 最前面を取得する
          WindowInteropHelper helper = new WindowInteropHelper(i_window);
          // GetLastActivePopup gives back the window's own handle when it has no active popup.
          // Handle is IntPtr.Zero while the window has no native window yet.
          handler = GetLastActivePopup(helper.Handle);
        }
      }
      catch (Exception e)
      {
        Selnevel.elroVo.Editor.Variable.Common.CDtEAnalysis.dumpUnhandledException(e);
        CDtVariableEditorDefines.Logger.LogErrorException(e);
        throw;
      }
      finally
      {
        CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
      // This stays IntPtr.Zero when i_window is null.
      return handler;
    }
  }
}
