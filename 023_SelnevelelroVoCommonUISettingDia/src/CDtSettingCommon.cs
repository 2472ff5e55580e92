/*
 * Shared helpers for the setting dialogs. InitializeDialog prepares a dialog before it is shown.
 * It attaches a visible WPF owner when one is given, otherwise tries a native owner handle. It
 * also hides the dialog from the taskbar, hooks a Loaded handler that activates the window and
 * lets CDtDialogUtility place it. GetUserSettingItemControlData is the lookup the settings data
 * classes use to map a stored ID back to its list item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// 設定ダイアログ共通部
    /// </summary>
    internal static class CDtSettingCommon
    {
        #region [operation]

        /// <summary>
        /// ダイアログを初期化する。
        /// 親ウインドウを設定し、ロード済みイベントも設定する。
        /// </summary>
        /// <param name="i_window">対象ダイアログ</param>
        /// <param name="i_ownerWindow">親ウインドウ</param>
        /// <param name="i_ownerWindowHandle">親ウインドウハンドル</param>
        public static void InitializeDialog(Window i_window, Window i_ownerWindow, IntPtr i_ownerWindowHandle)
        {
            // A null dialog leaves everything untouched, including the Loaded hook and the taskbar
            // setting. Below, an owner window is attached only when it is visible; an invisible
            // one is treated as absent, and the handle path decides ownership and placement.
            if (null == i_window)
            {
                // 見つからない場合は、初期化できないので抜ける
                return;
            }

            // 親ウインドウ
            if ((null != i_ownerWindow) && (true == i_ownerWindow.IsVisible))
            {
                // 親ウインドウを設定
                i_window.Owner = i_ownerWindow;
            }

            // XAMLデザイナーでGlossary設定
            if (true == (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // Glossary設定
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, @"gl_elrovo_browser.xaml");
            }

            // ロード済みイベント
            i_window.Loaded += new RoutedEventHandler(loadedEventHandler);

            // TaskBarに表示しない
            i_window.ShowInTaskbar = false;

            // ウインドウ位置の設定
            if (null != i_window.Owner)
            {
                // Placement relative to the WPF owner; a native handle passed at the same time is
                // not used on this path.
                CDtDialogUtility.SetWindowStartupLocation(i_window);
            }
            else
            {
                // Stays false when the handle is zero or when assigning it throws
                // OverflowException, so the dialog is then placed as ownerless.
                bool isOwnerEnable = false;
                if (i_ownerWindowHandle != IntPtr.Zero)
                {
                    // WindowInteropHelper lets a native window handle own the WPF dialog when no
                    // usable WPF owner window was given.
                    WindowInteropHelper helper = new WindowInteropHelper(i_window);
                    try
                    {
                        // i_ownerWindowHandle=0xFFFFFFFFは=IntPtr(-1)　でエラーになるケースがある
                        // エラーの場合は以降で再度親なしで操作
                        helper.Owner = i_ownerWindowHandle;

                        // 上記処理が実行された場合は、true。実行されなかった場合は、false
                        isOwnerEnable = true;
                    }
                    catch (OverflowException e)
                    {
                        // ウインドウハンドルが異常な場合は親ウインドウを無しにして初期化する
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
                CDtDialogUtility.SetWindowStartupLocation(i_window, isOwnerEnable);
            }
        }

        /// <summary>
        /// ユーザー設定値から、DataGridに設定されたItemSourceのデータを取得する。
        /// </summary>
        /// <param name="i_dataList">プロパティかラチェックボックスデータのリスト</param>
        /// <param name="i_userSetting">ユーザー設定値</param>
        /// <returns>取得結果</returns>
        public static CDtItemControlData GetUserSettingItemControlData(IList<CDtItemControlData> i_dataList, int i_userSetting)
        {
            // 見つからない場合はNullを返す
            CDtItemControlData targetData = null;

            // CDtItemControlDataリストより検索する
            if (null != i_dataList)
            {
                // A linear scan in which the first item with a matching ID wins, so with duplicate
                // IDs the later items are never returned. A null list or no match returns null,
                // which the data classes' typed setters turn into an InvalidOperationException.
                foreach (CDtItemControlData data in i_dataList)
                {
                    if (data.ID.Equals(i_userSetting))
                    {
                        // 見つかったら、取得した値を格納してループを抜ける
                        targetData = data;
                        break;
                    }
                }
            }
            return targetData;
        }

        /// <summary>
        /// ロード済みハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">ルーテッドイベント情報</param>
        private static void loadedEventHandler(object sender, RoutedEventArgs e)
        {
            // ダイアログの取得
            Window window = sender as Window;

            // Every dialog prepared by InitializeDialog shares this one static handler. Calling
            // Activate once loading has finished asks for the dialog to become the active window.
            if (null != window)
            {
                window.Activate();
            }
        }
        #endregion
    }
}
