/*
 * Runs dialog and message-box methods for the connector and picks the thread by owner. For a WPF
 * Window owner the delegate is marshalled through that window's Dispatcher; otherwise it is
 * invoked directly. Message boxes go through an overridable instance method bound once in the
 * constructor, while other dialogs use the static ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// 制御対象GUIのプレゼンタ
    /// </summary>
    /// <remarks>
    /// メッセージボックスやダイアログ等を表示する際の所有者ウィンドウの
    /// 違いによって、所有者ウィンドウ用のPresenterを生成して処理を行う
    /// ことを目的とするクラス。
    /// </remarks>
    internal class CDtDialogPresenter
    {
        /// <summary>
        /// Bound to the virtual showMessageBox in the constructor, so an override in a derived
        /// presenter is what ShowMessage ends up calling.
        /// </summary>
        protected ShowMessageBoxDelegate m_showMessageBoxDelegate;

        /// <summary>
        /// メッセージボックスの表示を委譲
        /// </summary>
        protected delegate object ShowMessageBoxDelegate(CDtMessageData msgData);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtDialogPresenter() {
            this.m_showMessageBoxDelegate = new ShowMessageBoxDelegate(showMessageBox);
        }

        #region public methods
        /// <summary>
        /// メッセージボックスの表示を行う
        /// </summary>
        /// <param name="i_msgData">メッセージ文言や表示方法を格納した制御情報</param>
        /// <param name="i_ownerWindow">メッセージボックス表示時のダイアログのオーナーウィンドウ</param>
        /// <returns>メッセージボックスの表示ダイアログ結果</returns>
        internal object ShowMessage(CDtMessageData i_msgData, Object i_ownerWindow) {
            Object[] args = new Object[] { i_msgData };

            return executeDelegateCore(this.m_showMessageBoxDelegate, i_ownerWindow, args);
        }

        /// <summary>
        /// ダイアログを登場させるメソッドの実行を委譲する
        /// </summary>
        /// <param name="i_showDialogMethod">ダイアログを登場させるメソッド</param>
        /// <param name="i_ownerWindow">ダイアログの所有者ウィンドウ</param>
        /// <param name="i_methodParams">ダイアログを登場させるメソッドの引数</param>
        /// <returns>ダイアログの表示結果</returns>
        internal static object ShowDialog(System.Delegate i_showDialogMethod, Object i_ownerWindow, Object[] i_methodParams) {
            // Static, so no presenter instance or message-box override is involved; the delegate's
            // return value is passed back unchanged.
            return executeDelegateCore(i_showDialogMethod, i_ownerWindow, i_methodParams);
        }
        #endregion

        #region protectd methods

        /// <summary>
        /// メッセージボックスを生成して表示する
        /// </summary>
        /// <param name="i_msgData">メッセージ文言や表示方法を格納した制御情報</param>
        /// <returns>メッセージボックスの表示ダイアログ結果</returns>
        protected virtual object showMessageBox(CDtMessageData i_msgData) {
            return CDtMessageBoxHelper.ShowMessageBox(i_msgData);
        }

        #endregion

        private static object executeDelegateCore(System.Delegate i_showDialogMethod, Object i_ownerWindow, Object[] i_methodParams) {
            Object ret = null;
            DispatcherPriority priority = DispatcherPriority.Normal;

            // Dispatcher.Invoke runs the delegate synchronously on the window's thread at Normal
            // priority and returns its result; any other owner, including null, runs the delegate
            // on the calling thread through DynamicInvoke.
            Window window = i_ownerWindow as Window;
            if (window != null) {
                // A null parameter array selects the overloads that pass no arguments, for
                // parameterless delegates.
                if (i_methodParams == null) {
                    ret = window.Dispatcher.Invoke(i_showDialogMethod, priority);
                } else {
                    ret = window.Dispatcher.Invoke(i_showDialogMethod, priority, i_methodParams);
                }
            } else {
                if (i_methodParams == null) {
                    ret = i_showDialogMethod.DynamicInvoke();
                } else {
                    ret = i_showDialogMethod.DynamicInvoke(i_methodParams);
                }
            }
            return ret;
        }
    }
}
