/*
 * Keeps message boxes from showing at the same time across workers that share one list and lock.
 * The background step checks its arguments and waits until the shared list is empty. It then
 * claims a key made of the message id plus the library path, sets the window's wait cursor and
 * cancels drag and drop. The completion step clears the cursor and shows the box only if the
 * window's view model has exactly one selected item matching the path. Its finally block then
 * releases the key it claimed. RunWorkerAsync must be given an object array of window, library
 * path and message data.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Main
{
    class CDtShowMessageBackgroundWorker : BackgroundWorker
    {
        /// <summary>
        /// Supplied by the caller and guards the shared list; workers that must not overlap need
        /// the same list and the same lock object.
        /// </summary>
        private object m_messageShowingListLock = null;
        /// <summary>
        /// Keys claimed by running workers, each built as MessageId concatenated with the library
        /// path; id "M01" with path null gives "M01".
        /// </summary>
        private IList<string> m_messageShowingList = null;
        private Window m_window = null;
        private string m_libraryPath = null;
        private CDtMessageData m_messageData = null;
        /// <summary>
        /// Copy of the DoWork result that survives an exception, because e.Result cannot be read
        /// when DoWork failed.
        /// </summary>
        private bool m_keyAdded = false;

        internal CDtShowMessageBackgroundWorker(IList<string> i_messageShowingList, object i_lockObject)
        {
            m_messageShowingList = i_messageShowingList;
            m_messageShowingListLock = i_lockObject;

            // イベント設定
            this.DoWork += showMessageWorkerDoWork;
            this.RunWorkerCompleted += showMessageWorkerRunWorkerCompleted;
        }

        /// <summary>
        /// Runs on the worker thread and leaves e.Result true only when this worker added its key
        /// to the shared list.
        /// </summary>
        private void showMessageWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // 引数チェック
                object[] args = e.Argument as object[];
                // Any early return here leaves result false, so the completion step exits without
                // touching the list.
                if (args == null || args.Length != 3)
                {
                    CDtDefines.Logger.LogError("args is null or Length != 3 at {0}.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return;
                }
                m_window = args[0] as Window;
                if (m_window == null)
                {
                    CDtDefines.Logger.LogError("window is null at {0}.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return;
                }
                // A null path still forms a key, since concatenating null with the id yields just
                // the id.
                m_libraryPath = args[1] as string;   // パスが不正の場合はnullがセットされる
                m_messageData = args[2] as CDtMessageData;
                if (m_messageData == null)
                {
                    CDtDefines.Logger.LogError("messageData is null at {0}.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return;
                }

                // Early duplicate check so a message already claimed is dropped at once instead of
                // waiting behind itself.
                lock (m_messageShowingListLock)
                {
                    // 今まさに表示しているメッセージと同じものは終了
                    if (m_messageShowingList.Contains(m_messageData.MessageId + m_libraryPath))
                    {
                        return;
                    }
                }

                // 表示していいかチェック
                // 他にmessageを表示してたら50ミリ秒置きにチェックし続ける
                while (m_messageShowingList.Count > 0)
                {
                    // Polls every 50 ms until no key is claimed, blocking only this worker thread.
                    Thread.Sleep(50);
                }

                // Checks again and adds within one lock, because another worker may have claimed
                // the same key during the wait.
                lock (m_messageShowingListLock)
                {
                    // 今まさに表示しているメッセージと同じものは終了
                    if (m_messageShowingList.Contains(m_messageData.MessageId + m_libraryPath))
                    {
                        return;
                    }
                    m_messageShowingList.Add(m_messageData.MessageId + m_libraryPath);
                    result = true;
                }

                // 待機カーソルを設定
                m_window.Dispatcher.Invoke((Action)(() =>
                {
                    m_window.Cursor = Cursors.AppStarting;
                }));
                // D&Dをキャンセル
                CDtDragDropManager.GetInstance().CancelDragDrop();
            }
            finally
            {
                // Both values carry the same flag: e.Result for the normal path and m_keyAdded for
                // the error path.
                e.Result = result;
                m_keyAdded = result;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "MessageId:{0} result:{1}", m_messageData?.MessageId, result);
            }
        }

        /// <summary>
        /// Undoes what DoWork set up and decides whether the message is still relevant enough to
        /// show.
        /// </summary>
        private void showMessageWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // 引数のnullチェック
                if (m_window == null)
                {
                    CDtDefines.Logger.LogError("window is null at {0}.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return;
                }
                if (e != null && e.Error != null)
                {
                    CDtDefines.Logger.LogError("DoWork error at {0}.", GetType().Name + "." + CIwLogger.GetMethodName());
                    // After a DoWork exception, result comes from m_keyAdded, so a key that was
                    // added is still released in finally.
                    result = m_keyAdded;
                    if (result)
                    {
                        m_window.Cursor = null;
                    }
                    return;
                }
                // Guards the cast below; a non-bool or missing result is treated as no key added.
                if (e == null || !(e.Result is bool))
                {
                    CDtDefines.Logger.LogError("e is null at {0}.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return;
                }
                result = (bool)e.Result;
                // キャンセルされた場合はそのまま終了
                if (!result)
                {
                    CDtDefines.Logger.LogWarning("ShowMessaegeBox Cancel result is false at {0}.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return;
                }

                // エラーが無いのを確認できたので待機カーソル解除
                m_window.Cursor = null;

                if (m_messageData == null)
                {
                    CDtDefines.Logger.LogError("messageData is null at {0}.", GetType().Name + "." + CIwLogger.GetMethodName());
                    return;
                }

                // contextをチェック
                CDtWindowViewModelBase context = m_window.DataContext as CDtWindowViewModelBase;
                if (context == null)
                {
                    return;
                }
                // 選択されているアイテムが1つの場合のみ表示
                if (context.Status.SelectedFileListItems.Count != 1)
                {
                    return;
                }
                // 表示中のライブラリをチェック
                if (!string.IsNullOrEmpty(m_libraryPath) && !((IDtLocationData)context.Status.SelectedFileListItems[0]).EqualsLocation(m_libraryPath, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                // メッセージを表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_window, m_messageData);
            }
            finally
            {
                // Releases the key only when this worker added it, so later or waiting workers can
                // proceed.
                if (result)
                {
                    lock (m_messageShowingListLock)
                    {
                        m_messageShowingList.Remove(m_messageData.MessageId + m_libraryPath);
                    }
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "MessageId:{0} result:{1}", m_messageData?.MessageId, result);
            }
        }
    }
}
