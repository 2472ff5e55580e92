/*
 * Shows settings messages by ID through CDtMessageBoxHelper and returns only the button result to
 * the caller. The private constructor stops instances from being created, so the members are used
 * statically. getActiveWindow searches a window and its owned windows, depth first, for the active
 * one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// SystemSettings通知画面表示クラス
    /// </summary>
    internal sealed class CDtShowMessageBox
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtShowMessageBox()
        {
        }
        #endregion コンストラクタ

        #region メソッド

        #region メッセージ表示

        /// <summary>
        /// メッセージ表示・結果取得
        /// </summary>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="args">メッセージ置換文言</param>
        /// <returns>メッセージの処理結果</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "elroVo coding standard")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "elroVo coding standard")]
        internal static DtMessageResult ShowMessageBox(
            string i_messageID,
            params object[] args)
        {
            // This placeholder result is replaced by whatever the helper returns; the message ID
            // and replacement texts are passed straight through.
            CDtMessageBoxResultData messageBoxResultData = new CDtMessageBoxResultData();
            try
            {
                messageBoxResultData = CDtMessageBoxHelper.ShowMessageBox(false, i_messageID, args);
            }
            catch (Exception)
            {
                throw;
            }

            // Only MessageResult is returned, and any other data in the helper's result is
            // dropped.
            return messageBoxResultData.MessageResult;
        }

        /// <summary>
        /// アクティブなウィンドウを取得する 
        /// </summary>
        /// <param name="mainWindow">MainWindow</param>
        /// <returns>アクティブと判断したウィンドウ
        /// アクティブなウィンドウがない場合はnullを返す</returns>
        private static Window getActiveWindow(Window mainWindow)
        {
            // A null window gives null without any search.
            if (mainWindow == null)
            {
                return null;
            }

            //// mainWindowの上にアクティブなウィンドウがある場合、mainWindowにはアクティブがない状態
            Window activeWindow = mainWindow;
            // An active mainWindow is its own answer; otherwise its owned windows are checked in
            // turn.
            if (mainWindow.IsActive == false)
            {
                var ownedWindows = mainWindow.OwnedWindows;
                if (0 < ownedWindows.Count)
                {
                    //// 子ウィンドウを順に確認する
                    foreach (var window in ownedWindows)
                    {
                        // An active owned window is taken at once. Otherwise the search recurses
                        // into it and stops at the first owned window whose recursive search
                        // returns a different window.
                        if (((Window)window).IsActive == true)
                        {
                            activeWindow = window as Window;
                            break;
                        }
                        else
                        {
                            activeWindow = getActiveWindow(window as Window);
                            if (!window.Equals(activeWindow))
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // For example, an inactive main window that owns an inactive B, where B owns an
            // inactive C, returns C, because B's search ends on C. An inactive window that owns
            // nothing returns itself.
            return activeWindow;
        }
        #endregion メッセージ表示
        #endregion メソッド
    }
}
