/*
 * Shows a message box by message ID, owned by MessageBoxOwner when one has been set and without an
 * owner otherwise, and returns the user's choice.
 */
using System;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// システム設定メッセージ表示処理クラス
    /// </summary>
    sealed internal class CDtShowMessageBox
    {
        #region プロパティ
        /// <summary>
        /// This property is static, so one owner window applies to every message shown through this
        /// class until it is changed.
        /// </summary>
        internal static Window MessageBoxOwner { set; get; }
        #endregion

        #region インスタンス生成

        /// <summary>
        /// 標準コンストラクタ
        /// </summary>
        private CDtShowMessageBox()
        {
            // 未使用
        }
        #endregion

        #region メッセージボックス表示
        /// <summary>
        /// 指定メッセージボックスの表示をオーナーウィンドウの中央で表示を行う
        /// </summary>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="args">メッセージボックスの引数</param>
        /// <returns>結果</returns>
        internal static DtMessageResult ShowMessageBox(string i_messageID, params object[] args)
        {
            // result starts as a new CDtMessageBoxResultData and is replaced by the helper's
            // return value; exceptions from the helper propagate unchanged.
            CDtMessageBoxResultData result = new CDtMessageBoxResultData();

            try
            {
                if (null != MessageBoxOwner)
                {
                    result = CDtMessageBoxHelper.ShowMessageBox(MessageBoxOwner, false, i_messageID, args);
                }
                else
                {
                    result = CDtMessageBoxHelper.ShowMessageBox(false, i_messageID, args);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result.MessageResult;
        }
        #endregion

        #region オーナーウィンドウ取得
        /// <summary>
        /// アクティブなウィンドウを取得します。
        /// </summary>
        /// <param name="mainWindow">基底ウィンドウ情報</param>
        /// <returns>アクティブなウィンドウかMainWindow</returns>
        private static Window getActiveWindow(Window mainWindow)
        {
            // A null window gives null; an active window is returned as is.
            if (null == mainWindow)
            {
                return null;
            }

            Window activeWindow = mainWindow;

            // アクティブじゃないウィンドウは再帰的処理で探す
            if (false == mainWindow.IsActive)
            {
                var ownedWindows = mainWindow.OwnedWindows;
                if (0 < ownedWindows.Count)
                {
                    // The owned windows are searched depth-first. The loop stops at the first
                    // owned window that is active, or when the recursive search returns a window
                    // other than the child itself, which means an active descendant was found.
                    foreach (Window window in ownedWindows)
                    {
                        if (true == window.IsActive)
                        {
                            activeWindow = window;
                            break;
                        }

                        // 子ウィンドウ先も調べる
                        activeWindow = getActiveWindow(window);
                        if (false == window.Equals(activeWindow))
                        {
                            break;
                        }
                    }
                }
            }

            return activeWindow;
        }
        #endregion

    }
}
