/*
 * Watches a single folder, without subfolders, for changes to files matching *.FJH, and passes
 * each change on through Updated after a five-second pause. Start checks that the folder exists,
 * creates and enables the FileSystemWatcher, and reports the outcome through IsWatching.
 * MonitorPath reads the watcher's path, so it throws until Start has succeeded. Dispose stops
 * reporting and releases the watcher.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// Fax送信履歴ファイルの更新を監視します。
    /// </summary>
    internal class CDtFaxSendHistoryWatcher : IDisposable
    {
        //-----------------------------------------------------------
        // field
        //-----------------------------------------------------------
        private const int INNER_BUFFER_SIZE = 16384;
        /// <summary>
        /// Created by start and released by Dispose.
        /// </summary>
        private FileSystemWatcher m_watcher = null;
        private string m_targetFolderPath = string.Empty;
        private bool m_isWatching = false;

        private bool m_disposed = false;

        //-----------------------------------------------------------
        // property
        //-----------------------------------------------------------
        public string MonitorPath
        {
            // Throws NullReferenceException before a successful Start, because no watcher exists
            // until then.
            get { return m_watcher.Path; }
        }

        public bool IsWatching
        {
            get { return m_isWatching; }
        }

        //-----------------------------------------------------------
        // event
        //-----------------------------------------------------------
        public event EventHandler<FileSystemEventArgs> Updated;

        //-----------------------------------------------------------
        // constructor
        //-----------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFaxSendHistoryWatcher" /> class.
        /// </summary>
        public CDtFaxSendHistoryWatcher()
        {
            CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        //-----------------------------------------------------------
        // executer
        //-----------------------------------------------------------
        /// <summary>
        /// <para>指定フォルダの監視を開始します。</para>
        /// </summary>
        /// <param name="i_targetFolderPath">監視対象フォルダパス</param>
        /// <returns>監視に成功したかどうかを返します。</returns>
        /// <remarks>対象フォルダに直接読み書きが生じないよう、ローカルフォルダを使用してください。</remarks>
        public bool Start(string i_targetFolderPath)
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // An empty or missing folder returns false without creating a watcher, leaving any
                // earlier watcher as it was.
                if (string.IsNullOrEmpty(i_targetFolderPath) || Directory.Exists(i_targetFolderPath) == false)
                {
                    m_isWatching = false;
                }
                else
                {
                    m_targetFolderPath = i_targetFolderPath;

                    start();

                    m_isWatching = true;
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return m_isWatching;
        }

        private void start()
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            m_watcher = new FileSystemWatcher(m_targetFolderPath);
            // Only Changed is subscribed, so creations, deletions and renames are not forwarded
            // even though FileName is in the filter.
            m_watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
            m_watcher.IncludeSubdirectories = false;
            // A 16 KB buffer. When it overflows, the watcher raises Error instead of individual
            // changes.
            m_watcher.InternalBufferSize = INNER_BUFFER_SIZE;
            m_watcher.Filter = "*.FJH";

            m_watcher.Changed += new FileSystemEventHandler(watcherChangedHandler);
            m_watcher.Error += new ErrorEventHandler(watcherErrorHandler);
            m_watcher.EnableRaisingEvents = true;

            CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            return;
        }

        private void watcherErrorHandler(object sender, ErrorEventArgs e)
        {
            // The error is only logged together with the buffer size. The watcher is not
            // restarted, and IsWatching stays true.
            Exception ex = e.GetException();
            CDtImporterConstants.Logger.LogErrorException(ex);
            CDtImporterConstants.Logger.LogComment(2, "Watcher buffersize={0}", m_watcher.InternalBufferSize);
        }

        private void watcherChangedHandler(object sender, FileSystemEventArgs e)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This blocks the watcher's callback thread for five seconds per change. Updated
                // then receives the watcher as sender together with the original arguments.
                Thread.Sleep(5000);

                if (Updated != null)
                {
                    Updated(sender, e);
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return;
        }

        //-----------------------------------------------------------
        // dispose
        //-----------------------------------------------------------
        /// <summary>
        /// <para>このクラスにより保持されているリソースを解放します。</para>
        /// </summary>
        /// <remarks>リソースの解放は既に行われている場合は、この処理を行いません。</remarks>
        protected virtual void Dispose(bool disposing)
        {
            // m_disposed makes repeated calls do nothing. On the finalizer path the watcher is
            // left alone, because it may already have been finalized.
            if (!m_disposed)
            {
                m_disposed = true;

                if (disposing)
                {
                    m_isWatching = false;

                    if (m_watcher != null)
                    {
                        m_watcher.Dispose();
                    }
                }
            }

            return;
        }

        /// <summary>
        /// <para>このクラスにより保持されているリソースを解放します。保持している資源の解放はこのメソッドを使用すると
        /// 高速になります。</para>
        /// </summary>
        ///<remarks>使用後はガベージコレクタに対ファイナライズの対象にならないことを通知する
        ///ため、ガベージコレクタは２回ファイナライズしなくなり高速になります。</remarks>
        public void Dispose()
        {
            CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            Dispose(true);
            GC.SuppressFinalize(this);

            CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            return;
        }

        /// <summary>
        /// <para>ファイナライザを使用し、クラスにより保持されているリソースを解放します。</para>
        /// </summary>
        /// <remarks>Disposeメソッドを使用しない場合は、ガベージコレクタはファイナライズ呼
        ///び出しを行い、リソースの状態に関係なくDisposeが行われるのを保証します。</remarks>
        ~CDtFaxSendHistoryWatcher()
        {
            // Runs only when Dispose was not called, and releases nothing managed.
            Dispose(false);
        }
    }
}
