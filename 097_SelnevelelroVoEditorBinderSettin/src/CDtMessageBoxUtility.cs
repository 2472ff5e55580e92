/*
 * Shows message boxes, identified by message ID, on the thread of an owner window. ShowMessageBox
 * loads the message definition files and displays the box through the owner's Dispatcher,
 * swallowing any failure. The error and warning helpers build a code string from MODULE_ID and an
 * ErrorCode before calling it.
 */
using System;
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    class CDtMessageBoxUtility
    {
        #region Public methods

        /// <summary>
        /// メッセージボックスを表示する。
        /// </summary>
        /// <param name="i_ownerWindow">メッセージボックスを所有するウインドウ。</param>
        /// <param name="i_messageID">メッセージID。</param>
        /// <param name="i_params">メッセージのパラメータ。</param>
        internal static void ShowMessageBox(Window i_ownerWindow, string i_messageID, params string[] i_params)
        {
            // Any exception, including the one raised when a null owner's Dispatcher is read, is
            // swallowed, so a failed display never reaches the caller.
            try
            {
                Action action = () =>
                {
                    loadMessage(i_ownerWindow);
                    CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, i_messageID, i_params);
                };

                // Dispatcher.Invoke runs the action synchronously on the window's thread, so the
                // call returns only after the action has run there.
                i_ownerWindow.Dispatcher.Invoke(action);
            }
            catch (Exception)
            {
                // 何らかの理由で失敗する場合があるので、何もしない。
            }
        }

        /// <summary>
        /// メッセージのロード
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        private static void loadMessage(Window i_ownerWindow)
        {
            // Both message XML files are loaded before every display, each given the owner
            // window's title.
            CDtMessageBoxHelper.LoadXml(@"ms_elrovo_binder_editor.xml", i_ownerWindow.Title);
            CDtMessageBoxHelper.LoadXml(@"ms_elrovo_import_export_tool.xml", i_ownerWindow.Title);
        }

        /// <summary>
        /// エラーメッセージを表示する。
        /// </summary>
        /// <param name="i_owner">ダイアログのオーナー</param>
        /// <param name="i_messageId">表示するメッセージID</param>
        /// <param name="i_code">発生しているエラーコード</param>
        internal static void ShowErrorMessage(Window i_owner, string i_messageId, CDtDefines.ErrorCode i_code)
        {
            // For example, ErrorCode.EmptyImportData gives "EBSI5".
            string errCode = string.Format(CultureInfo.CurrentCulture, "E{0}{1}", CDtDefines.MODULE_ID, (int)i_code);
            CDtMessageBoxUtility.ShowMessageBox(i_owner, i_messageId, errCode);
        }

        /// <summary>
        /// 警告メッセージボックスを表示する。
        /// </summary>
        /// <param name="i_owner">ダイアログのオーナー</param>
        /// <param name="i_messageId">表示するメッセージID</param>
        /// <param name="i_code">発生しているエラーコード</param>
        internal static void ShowWarningMessage(Window i_owner, string i_messageId, CDtDefines.ErrorCode i_code)
        {
            // Same format with a "W" prefix, e.g. UpperLimitDataCount gives "WBSI4".
            string errCode = string.Format(CultureInfo.CurrentCulture, "W{0}{1}", CDtDefines.MODULE_ID, (int)i_code);
            CDtMessageBoxUtility.ShowMessageBox(i_owner, i_messageId, errCode);
        }

        #endregion
    }
}
