/*
 * Shows messages through CDtMessageBoxHelper and returns the user's DtMessageResult.
 * ShowMessageBox uses MessageBoxOwner as the owner when one has been set and the helper's
 * ownerless overload otherwise, while the two ShowImportExportErrorMessage overloads take the
 * owner as an argument, one building message data from a single error code and one passing a
 * format argument list. getActiveWindow searches a window's owned windows recursively for the
 * active one, and the private constructor keeps the class from being instantiated.
 */
using System;
using System.Windows;

using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common {
    /// <summary>
    /// メッセージボックス表示用クラス
    /// </summary>
    internal sealed class CDtShowMessageBox {
        #region Constructor

        /// <summary>
        /// メッセージボックスの所有者Windowを、設定／取得を行う
        /// </summary>
        internal static Window MessageBoxOwner { get; set; }

        /// <summary>
        /// コンストラクタを変更
        /// </summary>
        private CDtShowMessageBox() {
        }
        #endregion

        #region Method

        /// <summary>
        /// メッセージボックスを表示
        /// </summary>
        /// <param name="i_messageID">メッセージＩＤ</param>
        /// <param name="args">引数リスト</param>
        internal static DtMessageResult ShowMessageBox(string i_messageID, params object[] args) {
            // Replaced by whichever helper call runs; an exception from the helper propagates to
            // the caller unchanged.
            CDtMessageBoxResultData result = new CDtMessageBoxResultData();
            try {
                //メッセージボックスのオーナーが存在しない場合は。自身で生成したオーナーを取得
                if (MessageBoxOwner != null) {
                    result = CDtMessageBoxHelper.ShowMessageBox(CDtShowMessageBox.MessageBoxOwner, false, i_messageID, args);
                }
                else {
                    result = CDtMessageBoxHelper.ShowMessageBox(false, i_messageID, args);
                }
            }
            catch (Exception) {
                throw;
            }
            return result.MessageResult;
        }
        #endregion

        /// <summary>
        /// エクスポート/インポートエラーメッセージを表示
        /// </summary>
        /// <param name="i_ownerWindow">オーナー</param>
        /// <param name="i_messageID">メッセージＩＤ</param>
        /// <param name="i_errorCode">エラーコード</param>
        internal static DtMessageResult ShowImportExportErrorMessage(Window i_ownerWindow, string i_messageID, string i_errorCode) {
            // Chosen by overload resolution when the third argument is a single string, as in the
            // MG_SSD_0012 calls; the code is turned into message data first, then shown with the
            // given owner.
            CDtMessageData mesData = CDtMessageBoxHelper.GetMessageData(i_messageID, i_errorCode);
            CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, mesData);
            return result.MessageResult;
        }

        /// <summary>
        /// エクスポート/インポートエラーメッセージを表示
        /// </summary>
        /// <param name="i_ownerWindow">オーナー</param>
        /// <param name="i_messageID">メッセージＩＤ</param>
        /// <param name="i_args">引数リスト</param>
        internal static DtMessageResult ShowImportExportErrorMessage(Window i_ownerWindow, string i_messageID, params object[] i_args) {
            // A string[] such as {code, fileName} binds here as the params array itself, so each
            // element becomes one argument of the message.
            CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, i_messageID, i_args);
            return result.MessageResult;
        }

        /// <summary>
        /// アクティブなWindowを探し出す
        /// </summary>
        /// <param name="mainWindow">親Window(MainForm)</param>
        /// <returns>アクティブなWindow</returns>
        private static Window getActiveWindow(Window mainWindow) {
            // A null window yields null, and a window that is itself active is returned as it is.
            if (mainWindow == null) {
                return null;
            }

            Window window = mainWindow;
            if (!mainWindow.IsActive) {
                var windows = mainWindow.OwnedWindows;
                //子Windowが存在する場合
                if (windows.Count > 0) {
                    bool isRecursive = false;
                    // Depth-first over owned windows: an active child ends the search, otherwise
                    // that child's own subtree is searched, and a recursive result different from
                    // the child ends the loop. If every subtree returns its root unchanged, window
                    // is left as the last owned window searched.
                    foreach (Window owener in windows) {
                        if (owener.IsActive) {
                            window = owener;
                            break;
                        }

                        window = getActiveWindow(owener);
                        isRecursive = owener.Equals(window);
                        if (!isRecursive) {
                            break;
                        }
                    }
                }
            }
            return window;
        }
    }
}
