/*
 * Shows a message box on the owner window's UI thread, loading both message definition files
 * before each display.
 */
using System;
using System.Windows;

using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Editor.Annotation.SettingsImportExport
{
    internal class CDtShowMessageBox
    {
        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_params">可変引数</param>
        internal static void ShowMessageBox(Window i_ownerWindow, string i_messageID, params string[] i_params)
        {
            try
            {
                //System.Windows.Window.Dispatcherから実行しなければならない
                Action InvokeShowMessageBox = () =>
                {
                    loadMessage(i_ownerWindow);

                    CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, i_messageID, i_params);
                };

                // Dispatcher.Invoke runs the action synchronously on the thread that owns the
                // window, so the caller waits until the message box call returns. Any exception
                // from dispatching or showing is swallowed, so the caller gets no sign that a
                // message failed to appear.
                i_ownerWindow.Dispatcher.Invoke(InvokeShowMessageBox);
            }
            catch (Exception)
            {
                // アプリケーション終了時の呼び出しに対してException.HResult:-2146233079 を回避する
            }
        }

        /// <summary>
        /// メッセージの読み込み
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        private static void loadMessage(Window i_ownerWindow)
        {
            // メッセージの読み込み
            CDtMessageBoxHelper.LoadXml("ms_elrovo_annotation_editor.xml", i_ownerWindow.Title);
            // Both files are loaded on every call, in this order, before the box is shown, each
            // with the owner window's title as the second argument.
            CDtMessageBoxHelper.LoadXml("ms_elrovo_import_export_tool.xml", i_ownerWindow.Title);
        }
    }
}
