/*
 * Chooses where a WPF window first appears: centred on its owner or centred on the screen. One
 * overload decides from the window's own Owner, and the other relies only on a flag passed by the
 * caller.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    using System;
    using System.Windows;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Dialog関連のUtilityクラス
    /// </summary>
    public static class CDtDialogUtility
    {
        /// <summary>
        /// Windowの起動位置を設定する
        /// </summary>
        /// <param name="i_window">Window</param>
        public static void SetWindowStartupLocation(Window i_window)
        {
            // 引数の確認
            if (i_window == null)
            {
                throw new ArgumentNullException("i_window");
            }

            // Both conditions are needed for CenterOwner, because a hidden owner gives nothing
            // visible to centre on. An owner that has been hidden therefore falls through to
            // CenterScreen.
            if (i_window.Owner != null && i_window.Owner.IsVisible)
            {
                i_window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            else
            {
                i_window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// Windowの起動位置を設定する
        /// </summary>
        /// <param name="i_window">Window</param>
        /// <param name="i_hasOwner">Ownerを持っているかどうか</param>
        public static void SetWindowStartupLocation(Window i_window, bool i_hasOwner)
        {
            // 引数の確認
            if (i_window == null)
            {
                throw new ArgumentNullException("i_window");
            }

            // Owner is not inspected here, so the caller must make the flag match the window's
            // actual owner.
            if (i_hasOwner)
            {
                i_window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            else
            {
                i_window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }
        }
    }
}
