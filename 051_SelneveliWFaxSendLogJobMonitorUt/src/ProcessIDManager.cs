/*
 * Keeps a table of process IDs and pipe handles that several processes share through a named
 * memory-mapped file, backed by a file beside the executing assembly and sized to 1024 bytes.
 * GetInstance hands out one instance per process, and its constructor opens or creates the mapping
 * while holding a named mutex that all instances of this class share by name. RegisterProcessID
 * and DeregisterProcessID each do a read-modify-write under that mutex: GetProcessIDList parses
 * the mapped text with CSVReader, the dictionary is changed, and WriteMemoryMappedFile zeroes the
 * mapping before writing one "id,handle" line per entry. Dispose closes both the mapping and the
 * mutex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.FaxSendLog.JobMonitor.Utility
{
    /// <summary>
    /// プロセスID管理クラス
    /// </summary>
    public class ProcessIDManager : IDisposable
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("FSL.UTL");
        /// <summary>
        /// メモリマップドファイル名
        /// </summary>
        private const string MEMORY_FILE_NAME = "PROCESS_ID";

        /// <summary>
        /// メモリマップドファイルパス
        /// </summary>
        private string memoryMappedFilePath;

        /// <summary>
        /// メモリマップドファイルミューテックス
        /// </summary>
        private const string MEMORY_FILE_MUTEX = "Selnevel.iW.FaxSendLog.JobMonitor.Utility.ProcessIDManager";

        /// <summary>
        /// インスタンス
        /// </summary>
        private static ProcessIDManager processIDManager = null;

        /// <summary>
        /// メモリマップドファイル
        /// </summary>
        private MemoryMappedFile memoryMappedFile;

        /// <summary>
        /// ミューテックス
        /// </summary>
        private Mutex mutex = new Mutex(false, MEMORY_FILE_MUTEX);

        /// <summary>
        /// メモリサイズ
        /// </summary>
        private const int MEMORY_CAPACITY = 1024;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private ProcessIDManager()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // The named mutex serializes the open-or-create step with other processes, so two
                // processes starting together do not both try to create the backing file.
                this.mutex.WaitOne();

                // 共有メモリファイルのパスを作成
                string currentDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The backing file has the same name as the map and sits in the directory of the
                // executing assembly, so every process running from that directory resolves the
                // same file.
                this.memoryMappedFilePath = Path.Combine(currentDirPath, MEMORY_FILE_NAME);
                // プロセスIDファイルが存在するかチェック
                if (!this.IsExistProcessIDFile())
                {
                    // プロセスIDファイルの作成
                    this.CreateProcessIDFile();
                }
            }
            finally
            {
                // Released in finally, so an exception while opening or creating the map does not
                // leave the mutex held. The exception still propagates out of the constructor.
                this.mutex.ReleaseMutex();
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>ProcessIDManagerのインスタンス</returns>
        public static ProcessIDManager GetInstance()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // Creates the instance lazily on the first call, and later calls return the same
                // object.
                if (processIDManager == null)
                {
                    processIDManager = new ProcessIDManager();
                }
                return processIDManager;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロセスID登録
        /// </summary>
        /// <param name="newProcessID">プロセスID</param>
        /// <param name="pipeHandle">パイプのハンドル</param>
        public void RegisterProcessID(string newProcessID, string pipeHandle)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // Holds the mutex across the read, the change and the write, so no other process
                // can slip its own update in between.
                this.mutex.WaitOne();

                Dictionary<string, string> processIDInfoList = this.GetProcessIDList();
                // Indexer assignment adds a new ID or replaces the handle of an existing one, so
                // registering the same ID twice keeps only the latest handle.
                processIDInfoList[newProcessID] = pipeHandle;
                this.WriteMemoryMappedFile(processIDInfoList);
            }
            finally
            {
                this.mutex.ReleaseMutex();
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロセスID登録解除
        /// </summary>
        /// <param name="processID">プロセスID</param>
        public void DeregisterProcessID(string processID)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                this.mutex.WaitOne();

                Dictionary<string, string> processIDInfoList = this.GetProcessIDList();
                // Removing an ID that is not present leaves the list unchanged, but the mapping is
                // still cleared and rewritten with the same entries.
                if (processIDInfoList.ContainsKey(processID))
                {
                    processIDInfoList.Remove(processID);
                }
                this.WriteMemoryMappedFile(processIDInfoList);
            }
            finally
            {
                this.mutex.ReleaseMutex();
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロセスIDリスト取得
        /// </summary>
        /// <returns>プロセスIDリスト</returns>
        public Dictionary<string, string> GetProcessIDList()
        {
            // Takes no mutex itself; RegisterProcessID and DeregisterProcessID call it while
            // already holding the mutex. Failures are logged and the entries gathered so far are
            // returned, so an unreadable mapping yields an empty or partial dictionary instead of
            // an exception.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
            Dictionary<string, string> processIDInfoList = new Dictionary<string, string>();
            try
            {
                // 大きな量のデータを、読み込み専用のシーケンシャルストレージデバイスに格納するための、
                // MemoryMappedFileのViewStreamを取得する。
                using (MemoryMappedViewStream viewStream = this.memoryMappedFile.CreateViewStream())
                using (CSVReader csvReader = new CSVReader(viewStream))
                {
                    // Each record is one line of the mapped text. With the text "1234,5678" plus a
                    // line break followed by NUL padding, the first line gives {"1234","5678"},
                    // and the padding line has a single field, so the length check skips it.
                    foreach (string[] record in csvReader.Read())
                    {
                        try
                        {
                            // 各レコードの要素数が2つではない場合はスキップ
                            if (record.Length != 2)
                            {
                                continue;
                            }
                            // 各要素の末尾からNULL文字を削除する
                            string processID = record[0].TrimEnd('\0');
                            string pipeHandle = record[1].TrimEnd('\0');
                            // 各要素が空でない場合のみプロセスIDリストに登録
                            if (!string.IsNullOrEmpty(processID) && !string.IsNullOrEmpty(pipeHandle))
                            {
                                // A later line with the same ID overwrites an earlier one.
                                processIDInfoList[processID] = pipeHandle;
                            }
                        }
                        catch (Exception ex)
                        {
                            s_logger.LogErrorException(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
            return processIDInfoList;
        }

        #region Dispose

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            // このクラスのDispose(Boolean)をコールします
            this.Dispose(true);
            // ファイナライザでクリーンアップ済みであるのでGCハンドラを呼ばない
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄するならtrue falseならアンマネージリソース解放処理</param>
        private void Dispose(bool disposing)
        {
            // 解放処理を行うかどうか
            if (disposing)
            {
                // Both fields are set to null after release, so a repeated Dispose call skips
                // them.
                if (this.memoryMappedFile != null)
                {
                    this.memoryMappedFile.Dispose();
                    this.memoryMappedFile = null;
                }

                if (this.mutex != null)
                {
                    this.mutex.Close();
                    this.mutex = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// プロセスIDファイルが存在するかどうか
        /// </summary>
        /// <returns>存在するならtrue</returns>
        private bool IsExistProcessIDFile()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                try
                {
                    // Opening by name succeeds while some process still has the map open, and then
                    // the backing file is not touched. Only FileNotFoundException, meaning no open
                    // map by that name, falls through to the file check; any other exception
                    // propagates.
                    this.memoryMappedFile = MemoryMappedFile.OpenExisting(MEMORY_FILE_NAME, MemoryMappedFileRights.ReadWrite);
                    return true;
                }
                catch (System.IO.FileNotFoundException)
                {
                }
                // The backing file outlives the processes, so it is reopened with FileMode.Open
                // and mapped under the same name and 1024-byte capacity. Both true paths assign
                // memoryMappedFile as a side effect.
                if (File.Exists(this.memoryMappedFilePath))
                {
                    this.memoryMappedFile = MemoryMappedFile.CreateFromFile(
                        this.memoryMappedFilePath,
                        FileMode.Open,
                        MEMORY_FILE_NAME,
                        MEMORY_CAPACITY,
                        MemoryMappedFileAccess.ReadWrite);
                    return true;
                }
                // False means there is neither a named map nor a backing file, and
                // memoryMappedFile is still null, so the constructor goes on to create both.
                return false;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロセスIDファイルの作成
        /// </summary>
        private void CreateProcessIDFile()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                MemoryMappedFileSecurity memoryMappedFileSecurity =
                    new MemoryMappedFileSecurity();
                SecurityIdentifier si =
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                memoryMappedFileSecurity.AddAccessRule(new AccessRule<MemoryMappedFileRights>(
                    si, MemoryMappedFileRights.ReadWrite, AccessControlType.Allow));
                // FileMode.CreateNew creates the backing file and fails if the file already
                // exists. This is reached only after IsExistProcessIDFile found neither the map
                // nor the file, and only while the mutex is held.
                this.memoryMappedFile = MemoryMappedFile.CreateFromFile(
                    this.memoryMappedFilePath,
                    FileMode.CreateNew,
                    MEMORY_FILE_NAME,
                    MEMORY_CAPACITY,
                    MemoryMappedFileAccess.ReadWrite);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// メモリマップドファイルへプロセスIDリストをCSV形式で書き込む
        /// </summary>
        /// <param name="processInfoList">プロセスIDリスト</param>
        private void WriteMemoryMappedFile(Dictionary<string, string> processInfoList)
        {
            // Clearing first matters: a new list shorter than the old one would otherwise leave
            // the old text's tail after its last line, and GetProcessIDList would parse that tail
            // as extra records.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // メモリマップドファイルをクリアする
                this.ClearMemoryMappedFile();

                // 大きな量のデータを、書き込み専用もしくは読み書き用のシーケンシャルストレージデバイスに格納するための、
                // MemoryMappedFileのViewStreamを取得する。
                using (MemoryMappedViewStream viewStream = this.memoryMappedFile.CreateViewStream())
                using (StreamWriter streamWriter = new StreamWriter(viewStream))
                {
                    // プロセスIDリストを書き込む
                    foreach (var processKeyValue in processInfoList)
                    {
                        // プロセスID
                        string processID = processKeyValue.Key;
                        // パイプのハンドル
                        string pipeHandle = processKeyValue.Value;
                        // Writes one line per entry, so ID "1234" with handle "5678" becomes
                        // "1234,5678" plus a line break, the format GetProcessIDList parses back.
                        // All lines must fit in the 1024-byte capacity; for example, a 13-byte
                        // line like "12345,67890" with CR LF allows 78 entries.
                        streamWriter.WriteLine(processID + "," + pipeHandle);
                    }
                }

            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// メモリマップドファイルのクリアを行う
        /// </summary>
        private void ClearMemoryMappedFile()
        {
            // 大きな量のデータを、書き込み専用もしくは読み書き用のシーケンシャルストレージデバイスに格納するための、
            // MemoryMappedFileのViewStreamを取得する。
            using (MemoryMappedViewStream viewStream = this.memoryMappedFile.CreateViewStream())
            using (StreamWriter streamWriter = new StreamWriter(viewStream))
            {
                // 容量サイズ分の配列を作り、メモリをクリアする
                char[] clearWords = new char[MEMORY_CAPACITY];
                // The writer's default UTF-8 encoding turns each NUL char into one zero byte, so
                // 1024 chars zero exactly the 1024-byte capacity from the start of the view.
                // Disposing the writer flushes those bytes into the view.
                streamWriter.Write(clearWords, 0, MEMORY_CAPACITY);
            }
        }
    }
}
