/*
 * Shows a message box above whatever modal window is on top. Each overload finds a window for the
 * current thread, turns it into the top modal window handle and hands that handle to
 * CDtMessageBox. When no WPF Application exists, nothing is shown and OK is returned.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
  internal sealed class CDtShowMessageBox
  {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    private CDtShowMessageBox()
    {
    }

    internal static DtMessageResult ShowMessageBox(string i_messageID, params string[] args)
    {
      if (Application.Current == null)
      {
        return DtMessageResult.OK;
      }


      Window pWindow = CDtUIUtility.GetCurrentThreadWindow();
      IntPtr handle = CDtCommonUIControlsUtility.GetTopModalWindowHandle(pWindow);


      DtMessageResult result = DtMessageResult.OK;

      result = CDtMessageBox.ShowMessageBox(handle, i_messageID, args);

      return result;
    }

    internal static DtMessageResult ShowMessageBox(Window owner, string i_messageID, params string[] args)
    {
      if (Application.Current == null)
      {
        return DtMessageResult.OK;
      }

      if (owner == null)
      {
        // A null owner falls back to the current thread's window, as in the other overload.
        owner = CDtUIUtility.GetCurrentThreadWindow();
      }
      IntPtr handle = CDtCommonUIControlsUtility.GetTopModalWindowHandle(owner);

      DtMessageResult result = DtMessageResult.OK;

      result = CDtMessageBox.ShowMessageBox(handle, i_messageID, args);

      return result;
    }

    // Windowの最前面orオーナーがいるものを取得する
    private static Window getActiveWindow(Window mainWindow)
    {
      if (mainWindow == null)
      {
        return null;
      }

      Window pCurrentWindow = mainWindow;

      // Windowがアクティブなものでないとき
      if (!mainWindow.IsActive)
      {
        WindowCollection childrenWindow = mainWindow.OwnedWindows;
        // 自分から出ている子Windowがあるか
        if (0 < childrenWindow.Count)
        {
          // Searches the owned windows depth first. An active child is taken at once, and the loop
          // also stops when the search below a child returns a window other than that child.
          foreach (Window window in childrenWindow)
          {
            if (window.IsActive)
            {
              pCurrentWindow = window;
              break;
            }

            pCurrentWindow = getActiveWindow(window);
            if (!window.Equals(pCurrentWindow))
            {
              break;
            }
          }
        }
      }

      // An active mainWindow, or one with no owned windows, is returned as it is. Otherwise, if
      // nothing active is found below it, the last child visited is returned.
      return pCurrentWindow;
    }
  }
}
