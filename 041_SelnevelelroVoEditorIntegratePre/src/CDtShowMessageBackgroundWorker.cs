using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// <b>クラス名:</b> 　CDtShowMessageBackgroundWorker<br/>
    /// <br/>
    /// <br/>
    /// <b>責務:</b><br/>
    /// 　メッセージボックス表示を非同期で行う
    /// </summary>
    internal class CDtShowMessageBackgroundWorker : BackgroundWorker
    {
        //// 自分が処理するライブラリのファイルパスは、前処理どのスレッドからでも同じ画面で処理することがあるためスタティックにしている 2022/09/26
        private static object s_messageShowingListLock = new object();
        private static volatile IList<string> s_messageShowingList = new System.Collections.ObjectModel.Collection<string>();

        private bool m_isSameFileCheck = false;

        internal CDtShowMessageBackgroundWorker(bool i_isSameFileCheck)
        {
            DoWork += new DoWorkEventHandler(showMessageWorkerDoWork);
            RunWorkerCompleted += new RunWorkerCompletedEventHandler(showMessageWorkerRunWorkerCompleted);

            m_isSameFileCheck = i_isSameFileCheck;
        }

        private void showMessageWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            object[] argument = e.Argument as object[];
            if (argument == null || argument.Length != 3)
                return;

            Window owner = argument[0] as Window;
            if (owner == null)
                return;

            string libraryFilePath = argument[1] as string;
            CDtMessageData messageData = argument[2] as CDtMessageData;
            if (messageData == null)
                return;

            string messageKey = messageData.MessageId + libraryFilePath;
            //メッセージボックス表示中でなければ、メッセージ表示リストへ登録する
            lock (s_messageShowingListLock)
            {
                if (s_messageShowingList.Contains(messageKey))
                {
                    // メッセージ表示中のメッセージID＋ファイルパスと同じIDの場合は何もしない
                    return;
                }
                s_messageShowingList.Add(messageKey);
            }

            //表示中のメッセージが閉じられるまで待つ
            while (isWaitingForPreviousMessage(messageKey))
            {
            }

            try
            {
                //前処理からメインスレッドを起こすためDispatcherによる同期処理を行う
                owner.Dispatcher.Invoke((Action)(() =>
                {
                    owner.Cursor = Cursors.AppStarting;
                }));

                //メッセージボックスが表示される場合はドラッグ＆ドロップを行わない
                CDtDragDropManager.GetInstance().CancelDragDrop();
            }
            finally
            {
                e.Result = e.Argument;
            }
        }
        
        private static bool isWaitingForPreviousMessage(string i_key)
        {
            lock (s_messageShowingListLock)
            {
                return s_messageShowingList.IndexOf(i_key) > 0;
            }
        }

        private void showMessageWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            object[] result = e.Result as object[];
            if (result == null || result.Length != 3)
                return;

            Window owner = result[0] as Window;
            if (owner == null)
                return;

            // DoWorkでセットしたカーソルを戻す
            owner.Cursor = null;

            //DoWork情報をアンパック
            string libraryFilePath = result[1] as string;
            CDtMessageData messageData = result[2] as CDtMessageData;
            if (messageData == null)
                return;
            try
            {
                if (m_isSameFileCheck)
                {
                    string libraryFilePathForPreview = null;

                    CDtEditorPreviewWindow previewWindow = owner as CDtEditorPreviewWindow;
                    CDtMainWindow mainWindow = owner as CDtMainWindow;

                    if (previewWindow != null)
                    {
                        libraryFilePathForPreview = previewWindow.PreviewData?.LibraryFilePath;
                    }
                    else if (mainWindow != null)
                    {
                        libraryFilePathForPreview = mainWindow.ShowPreviewData?.LibraryFilePath;
                    }
                    else
                    {
                        CDtDefines.Logger.LogError("previewwindow is not found at {0}."
                                                , GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName()
                                                );
                        return;
                    }

                    if (!string.IsNullOrEmpty(libraryFilePathForPreview))
                    {
                        // ファイルパスが違う場合、その先ではメッセージを表示しない
                        if (!libraryFilePathForPreview.Equals(libraryFilePath, StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }
                    }
                    else
                    {
                        // ファイルパスが設定されていない場合、その先ではメッセージを表示しない
                        return;
                    }
                }

                CDtBrowserMessageBoxHelper.ShowMessageBox(owner, messageData);
            }
            finally
            {
                //メッセージ表示リストから削除
                lock (s_messageShowingListLock)
                {
                    s_messageShowingList.Remove(messageData.MessageId + libraryFilePath);
                }
            }
        }
    }
}
