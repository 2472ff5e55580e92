/*
 * Prepares a window's owner and startup position before it is shown. The window is kept out of the
 * taskbar. It is centred on the owner when that owner is visible, and on the screen otherwise.
 * Both dialogs call this before ShowDialog.
 */
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    internal static class CDtWindowLocation
    {
        /// <summary>
        /// 指定ウィンドウが画面に対してどこに配置されるか決定する.
        /// </summary>
        /// <param name="io_targetWindow">設定対象ウィンドウ</param>
        /// <param name="i_owner">指定ウィンドウのオーナーとなるウィンドウ</param>
        public static void SetWindowStartupLocation(Window io_targetWindow, Window i_owner)
        {
            try
            {
                DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // A null target is ignored, so callers need not check before calling.
                if (io_targetWindow == null)
                {
                    return;
                }

                // Window はタスクバーへ常時ウィンドウを表示する仕様のため、個別に表示しないに設定する.
                io_targetWindow.ShowInTaskbar = false;
                // A hidden owner is treated like no owner, because CenterOwner is only meaningful
                // when the owner is on screen.
                if ((i_owner != null) && i_owner.IsVisible)
                {
                    // オーナーウィンドウが表示中の場合は、オーナーウィンドウへオーナーウィンドウを設定し、
                    // オーナーウィンドウの中央に目的のウィンドウを表示する設定とする.
                    io_targetWindow.Owner = i_owner;
                    io_targetWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    // オーナーウィンドウが存在しない場合や、表示中でないの場合は、オーナー設定しないで、
                    // 目的のウィンドウを画面の中央に表示する設定とする.
                    io_targetWindow.Owner = null;
                    io_targetWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
