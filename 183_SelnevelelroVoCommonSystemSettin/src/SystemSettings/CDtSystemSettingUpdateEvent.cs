/*
 * Lets programs on a terminal tell each other which application settings changed, over one shared
 * named pipe. Each instance starts a background thread that keeps listening on the pipe. When it
 * gets an "UpDateResult" message, it turns the names in it into a list of application types and
 * passes that list to the handler given to the constructor. Send builds such a message and offers
 * it to as many listeners as the pipe reports. Dispose sends the instance's own GUID, which ends
 * that instance's listening loop.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Pipes;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Threading;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.Common.SystemSettings.SystemSettings
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    ///<summary>
    ///CDtSystemSettingUpdateEvent.
    ///</summary>
    public class CDtSystemSettingUpdateEvent : IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// Shared by every instance in the process and by the static Send. Whichever runs first
        /// builds it from PIPE_NAME through the terminal manager, so all listeners and senders use
        /// the same name.
        /// </summary>
        private static string s_PipeName = "";
        /// <summary>
        /// Sent by Dispose. Only the listener with this exact value stops on it; every other
        /// listener ignores it because it lacks the result prefix.
        /// </summary>
        private string m_UniqueName;
        /// <summary>
        /// Volatile because it is written on the disposing thread and read by the monitor thread.
        /// </summary>
        private volatile bool m_Disposed;

        /// <summary>
        /// Wire format is RESULT_COMMAND followed by one SEPALATE plus enum name for each updated
        /// application.
        /// </summary>
        private static string SEPALATE = "SEPA";
        private static string RESULT_COMMAND = "UpDateResult";

        #endregion
        #region 定数

        private const string PIPE_NAME = "elroVo.SystemSetting.PipeName";

        #endregion

        #region イベント定義

        ///<summary>データが変更された場合に発生するイベント</summary>
        private event ChangedEventHandler Changed;

        #endregion

        #region Constructors

        /// <summary>
        /// CDtSystemSettingUpdateEventクラス
        /// </summary>
        /// <param name="handle">ChangedEventHandle</param>
        public CDtSystemSettingUpdateEvent(ChangedEventHandler handle)
        {
            if (string.IsNullOrEmpty(s_PipeName))
            {
                s_PipeName = CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.NamedPipe, PIPE_NAME);
            }

            // A fresh GUID per instance, so a shutdown message can't match another listener.
            m_UniqueName = Guid.NewGuid().ToString();
            Set(handle);
        }

        #endregion

        /// <summary>
        /// Disposeメソッド
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(true);

                //イベント解除
                Changed = null;

                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        ///<summary>
        ///デストラクタ
        ///</summary>
        ~CDtSystemSettingUpdateEvent()
        {
            // Takes the same path as Dispose, including the shutdown message on the pipe.
            Dispose();
        }

        #region Privates

        #region Set/Dispose

        ///<summary>
        ///初期設定を行います。
        ///</summary>
        ///<param name="handle">イベントハンドル</param>
        /// 
        private void Set(ChangedEventHandler handle)
        {
            Changed = handle;
            Monitor();//パイプ受信モニター開始
        }

        ///<summary>
        ///Disposeメソッドのバックエンド
        ///</summary>
        ///<param name="disposing">Disposeから呼んでいればtrue</param>
        /// 
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                //イベント解除
                Changed = null;
                m_Disposed = true;
                // The monitor thread is usually blocked in WaitForConnection, where the flag alone
                // can't be seen; this message wakes it so it can return.
                sendMessage(m_UniqueName);
            }
        }

        #endregion

        #region リフレッシュ又はファイル保存の通知受信

        ///<summary>
        ///パイプ受信モニターのスレッドを開始します。
        ///</summary>
        private void Monitor()
        {
            // This is a foreground thread, so the process keeps running until this instance is
            // disposed.
            Thread thd = new Thread(AsyncMonitor);
            // The thread gets the handler as it is now, so clearing Changed later does not stop
            // the thread from calling it.
            thd.Start(Changed);
        }

        ///<summary>
        ///リフレッシュ又はファイル保存の通知用パイプ受信モニター開始
        ///</summary>
        /// <param name="obj">ChengedEventHandler</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private void AsyncMonitor(object obj)
        {
            ChangedEventHandler handle = obj as ChangedEventHandler;

            try
            {
                while (true)
                {
                    // Seen only between connections, after a message has been handled and the loop
                    // has slept.
                    if (m_Disposed)
                    {
                        return;
                    }
                    // Up to 254 server instances can share the name, one for each listening
                    // instance.
                    using (var server = new NamedPipeServerStream(s_PipeName, PipeDirection.InOut, 254))
                    {
                        server.WaitForConnection();

                        string message = "";
                        using (StreamReader reader = new StreamReader(server))
                        using (StreamWriter writer = new StreamWriter(server){AutoFlush = true})
                        {
                            message = reader.ReadLine();
                            // Its own GUID means Dispose was called, so the loop ends and the
                            // finally block runs.
                            if (message == m_UniqueName)
                            {
                                return;
                            }

                            string[] separateString = { SEPALATE };

                            // The match ignores case; any line without the prefix, such as another
                            // instance's GUID, is dropped.
                            if (message.StartsWith(RESULT_COMMAND, StringComparison.OrdinalIgnoreCase))
                            {
                                message = message.Substring(RESULT_COMMAND.Length);
                                // For example "UpDateResultSEPAxSEPAy" becomes "SEPAxSEPAy" and
                                // splits into "x" and "y". RemoveEmptyEntries removes the empty
                                // string before the first separator.
                                string[] allStrings = message.Split(separateString, StringSplitOptions.RemoveEmptyEntries);
                                Collection<DtApplicationType> updates = new Collection<DtApplicationType>();

                                foreach (string data in allStrings)
                                {
                                    DtApplicationType type = DtApplicationType.None;
                                    // Names that don't parse are skipped. The handler is still
                                    // called, even with an empty list.
                                    if (Enum.TryParse<DtApplicationType>(data, out type))
                                    {
                                        updates.Add(type);
                                    }
                                }

                                // Runs on the monitor thread, not the UI thread.
                                handle(updates);
                            }
                        }
                    }

                    // A short pause before a new server instance is created for the next
                    // connection.
                    Thread.Sleep(100);
                }
            }
            finally
            {
                // Shuts down the dispatcher of this monitor thread, because CurrentDispatcher
                // belongs to the calling thread.
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            }
        }

        #endregion
        #region パイプ送信

        ///<summary>
        ///パイプへの送信するメソッド
        ///</summary>
        ///<param name="updates">更新したアプリケーションタイプ</param>
        internal static void Send(Collection<DtApplicationType> updates)
        {
            if (string.IsNullOrEmpty(s_PipeName))
            {
                s_PipeName = CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.NamedPipe, PIPE_NAME);
            }

            // sendMsg is never empty, so every type gets a separator first. Two types give the
            // prefix, SEPA, the first name, SEPA, the second name.
            string sendMsg = RESULT_COMMAND;
            foreach (DtApplicationType type in updates)
            {
                if (!string.IsNullOrEmpty(sendMsg))
                {
                    sendMsg += SEPALATE;
                }
                sendMsg += type.ToString();
            }

            sendMessage(sendMsg);
        }

        ///<summary>
        ///パイプへの送信するメソッド
        ///</summary>
        ///<param name="sendMsg">送信する文字列</param>
        private static void sendMessage(string sendMsg)
        {
            int serverInstanceCount = 0;
            // "." is the local machine.
            using (var client = new NamedPipeClientStream(@".", s_PipeName, PipeDirection.InOut))
            {
                try
                {
                    // If no listener answers within 100 ms, the timeout is swallowed, serverInstanceCount stays 0
                    // and nothing is sent.
                    client.Connect(100);
                    // The count covers all server instances waiting on the pipe, including the one
                    // that just connected.
                    serverInstanceCount = client.NumberOfServerInstances;
                    send(client, sendMsg);
                }
                catch (TimeoutException)
                {
                }
            }

            // The first connection already served one listener. The remaining ones are reached one
            // by one, and each Connect waits up to 100 ms.
            for (int i = 0; i < serverInstanceCount - 1; i++)
            {
                using (var client = new NamedPipeClientStream(s_PipeName))
                {
                    try
                    {
                        client.Connect(100);
                        send(client, sendMsg);
                    }
                    catch (TimeoutException)
                    {
                    }
                }
            }
        }

        ///<summary>
        ///パイプへの送信するメソッド
        ///</summary>
        ///<param name="client">NamedPipeClientStream</param>
        ///<param name="sendMsg">送信する文字列</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private static void send(NamedPipeClientStream client, string sendMsg)
        {
            using (StreamReader reader = new StreamReader(client))
            using (StreamWriter writer = new StreamWriter(client){AutoFlush = true})
            {
                // WriteLine adds the line ending that the listener's ReadLine waits for.
                writer.WriteLine(sendMsg);
            }
        }

        #endregion

        #endregion //privates
    }
}
