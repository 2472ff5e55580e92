/*
 * Keeps one XML update log per library and log kind, handing the same instance to every caller
 * through a locked static table. Change records are time-stamped Item elements under a
 * DBManagerUpdateInfo root. The Add methods load the document when needed, append nodes, trim the
 * oldest ones beyond 200 and save. Saving goes through a stream that Open holds until Close, or
 * else writes the whole file by path. The read methods filter Items by type and time and can leave
 * out entries found in a bounded in-memory queue of infos already handed on. A per-instance table
 * keeps the file's last write time, so CheckLastWriteTime can report when the file has been
 * rewritten since.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log; 
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using System.IO;

namespace Selnevel.elroVo.DMS.Utility.DBManager.Fax
{
    using Exception = System.Exception;
    /// <summary>
    /// 検索エンジン（Fax）の、DB更新通知XMLを管理するクラス
    /// </summary>
    public class CDtXmlManager
    {
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DST");
        private static object s_instanceLock = new object();

        /// <summary>
        /// Maps keys built as the xml type name, an underscore and the library path to their single
        /// instance; s_instanceLock guards only this table, not the state inside each instance.
        /// </summary>
        private static IDictionary<string, CDtXmlManager> s_instanceTable =
            new Dictionary<string, CDtXmlManager>();

        /// <summary>
        /// DB更新通知XMLが格納されているパスを取得します。
        /// </summary>
        public string XmlPath
        {
            // Stays null when the type given to the constructor was neither Update nor Crawl.
            get { return m_targetXmlPath; }
        }

        /// <summary>
        /// DB更新情報XMLの初期化が成功したか。
        /// </summary>
        public bool IsInitialized
        {
            // Load, parse and save failures set m_targetXml to null, so this also turns false
            // after a failed save until initialize or openStream builds a document again.
            get { return m_targetXml != null; }
        }

        /// <summary>
        /// 直近のエラーがリトライ可能かどうか（ファイル関連の障害などはリトライ可能、XMLパースエラーなどは不可）。
        /// </summary>
        public bool IsLastErrorRetryable
        {
            // Reads true before any load or save has been tried, because the field starts true;
            // loadXml, saveXml and saveStream clear it, and only IO and access failures in loadXml
            // and saveXml set it back.
            get { return m_isLastErrorRetryable; }
        }

        /// <summary>
        /// 指定されたパスのインスタンスを生成し、DB更新通知XMLの管理を開始します。
        /// </summary>
        /// <param name="i_libraryLocalPath">対象ライブラリのローカルパス</param>
        /// <param name="i_xmlType">Xmlの種類</param>
        /// <returns></returns>
        public static CDtXmlManager GetInstance(string i_libraryLocalPath, DtXmlType i_xmlType)
        {
            // The enum name is used as text, so a Crawl log for a path gets the key "Crawl_" plus
            // that path and never collides with the Update log of the same library.
            string key = i_xmlType + "_" + i_libraryLocalPath;
            lock (s_instanceLock)
            {
                // Only the first call for a key constructs; later calls from any thread get the
                // same object, so its queue, document and stream are shared.
                if (!s_instanceTable.ContainsKey(key))
                {
                    s_instanceTable.Add(key, new CDtXmlManager(i_libraryLocalPath, i_xmlType));
                    s_logger.LogComment(2, "CDtXmlManager:add key={0}", key);
                }
                return s_instanceTable[key];
            }
        }

        /// <summary>
        /// 指定されたパスのDB更新通知XML管理を終了します。
        /// </summary>
        /// <param name="i_libraryLocalPath">対象ライブラリのローカルパス</param>
        /// <param name="i_xmlType">Xmlの種類</param>
        public static void RemoveInstance(string i_libraryLocalPath, DtXmlType i_xmlType)
        {
            string key = i_xmlType + "_" + i_libraryLocalPath;
            lock (s_instanceLock)
            {
                // Only the table entry is dropped; a later GetInstance for the key builds a fresh
                // instance whose notified queue and write-time table start empty.
                if (s_instanceTable.ContainsKey(key))
                {
                    s_instanceTable.Remove(key);
                    s_logger.LogComment(2, "CDtXmlManager:remove key={0}", key);
                }
            }
        }

        /// <summary>
        /// XMLを初期化し直す。
        /// </summary>
        /// <param name="i_backup">バックアップを見に行くか否か</param>
        /// <returns>初期化が成功したか</returns>
        public bool Reload(bool i_backup)
        {
            // initialize returns at once while a stream from Open is held, so this rereads the
            // file only when no stream is open; the flag is passed on to CIwFile.Load.
            return initialize(i_backup);
        }

        /// <summary>
        /// XMLを初期化し直す。
        /// </summary>
        /// <returns>初期化が成功したか</returns>
        public bool Reload()
        {
            try
            {
                // Opens read-only while other processes may keep reading and writing, parses the
                // content and then releases the handle, so the loaded document outlives the
                // stream; an exception from openStream still reaches the caller after closeStream
                // has run.
                openStream(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            finally
            {
                closeStream();
            }
            // With read access a broken file is not reset, so a parse failure leaves the document
            // null and this returns false.
            return IsInitialized;
        }

        /// <summary>
        /// ストリームを開きます。
        /// </summary>
        /// <returns>ストリームを開くことに成功したか。</returns>
        public bool Open()
        {
            // OpenOrCreate with read-write access and read-only sharing creates a missing file and
            // keeps other writers out until Close; while the stream is held, saves go through
            // saveStream and initialize does not reread. A broken file is replaced by an empty
            // root in memory and IsReset turns true.
            openStream(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
            return IsInitialized;
        }

        /// <summary>
        /// ストリームを閉じます。
        /// </summary>
        public void Close()
        {
            // After this, saveXml writes the whole file by path again and initialize can reread
            // from disk.
            closeStream();
        }

        /// <summary>
        /// 最終更新情報の時刻を取得する。
        /// </summary>
        public DateTime GetLastNodeTime()
        {
            // The current clock time is the fallback when nothing is loaded or the last child
            // gives no parsable time, so callers always receive a value.
            var time = DateTime.Now;

            // Document Element は常にあるので初期化の際ここをNULLチェックする必要はありません
            if (!IsInitialized)
            {
                return time;
            }

            // Reads the root's last child, normally the newest Item; when only a LastUpdateItem is
            // present, that node's time is used.
            var tmpTime = this.getLastNodeTimeCore();
            if (tmpTime != null && tmpTime.HasValue)
            {
                time = tmpTime.Value;
            }

            return time;
        }

        /// <summary>
        /// 最終更新情報のオリジナルなNotifyInfoを取得する
        /// </summary>
        public CDtNotifyInfo GetLastNotifyInfo()
        {
            // The && short-circuit tries initialize(true) only when nothing is loaded; the same
            // guard opens most public methods here.
            if (!IsInitialized && !initialize(true))
            {
                return null;
            }

            // LastUpdateItem nodes are read with notified entries kept, so the notified queue
            // never hides this record; addUpdateInfo keeps at most one such node at the front.
            var notifyInfos = this.getNotifyInfoListCore(true, false, XML_NODE_LASTUPDATEITEM);

            if (notifyInfos.Count > 0)
            {
                return notifyInfos[0];
            }

            return null;
        }

        /// <summary>
        /// DB更新通知情報のリストを（未通知分を除いて）取得する。
        /// </summary>
        public IList<CDtNotifyInfo> GetNotifyInfoListWithoutNotified()
        {
            // Unlike most readers this one does not load on demand; without a document it logs and
            // returns an empty collection.
            if (!IsInitialized)
            {
                s_logger.LogError("CDtXmlManager: not initialized.");
                return new Collection<CDtNotifyInfo>();
            }

            // The throw flag is true here, so an Item with an unknown type name or unreadable time
            // makes the whole call throw instead of being skipped; Items equal to an entry in the
            // notified queue are left out.
            return getNotifyInfoListCore(false, true);
        }

        /// <summary>
        /// ファイル単位の更新が大量に発生したという情報か否かを判別する。
        /// </summary>
        public bool IsUpdateAll(DateTime i_updateAllTime)
        {
            IList<string> updateList = new Collection<string>();
            if (!IsInitialized)
            {
                return false;
            }

            // True when at least one All Item, notified ones included, is stamped at or after the
            // given time; this is the marker AddAllUpdateInfo writes.
            setUpdateInfo(i_updateAllTime, DtUpdateType.All, updateList);
            return updateList.Count > 0;
        }

        /// <summary>
        /// Created通知情報が来たファイル名のリストを取得する。
        /// </summary>
        public IList<string> GetCreatedNameList(DateTime i_createdTime)
        {
            IList<string> createdList = new Collection<string>();

            if (!IsInitialized)
            {
                return createdList;
            }

            // Yields the file names of Created Items stamped at or after i_createdTime; an empty
            // list means either none matched or nothing is loaded.
            setUpdateInfo(i_createdTime, DtUpdateType.Created, createdList);

            return createdList;
        }

        /// <summary>
        /// Changed通知情報が来たファイル名のリストを取得する。
        /// </summary>
        public IList<string> GetChangedNameList(DateTime i_changedTime)
        {
            IList<string> changedList = new Collection<string>();

            if (!IsInitialized)
            {
                return changedList;
            }

            // Same filter as GetCreatedNameList, applied to Changed Items.
            setUpdateInfo(i_changedTime, DtUpdateType.Changed, changedList);

            return changedList;
        }

        /// <summary>
        /// Deleted通知情報が来たファイル名のリストを取得する。
        /// </summary>
        public IList<string> GetDeletedNameList(DateTime i_deletedTime)
        {
            IList<string> deletedList = new Collection<string>();

            if (!IsInitialized)
            {
                return deletedList;
            }

            // Same filter as GetCreatedNameList, applied to Deleted Items.
            setUpdateInfo(i_deletedTime, DtUpdateType.Deleted, deletedList);

            return deletedList;
        }

        /// <summary>
        /// XMLからActiveSpanを取得する。
        /// </summary>
        /// <returns></returns>
        public DtActiveSpan GetActiveSpan()
        {
            if (!IsInitialized && !initialize(true))
            {
                return DtActiveSpan.None;
            }
            // The attribute holds the enum name written by AddNotifyInfoList; text that Enum.Parse
            // does not recognise throws to the caller.
            if (m_targetXml.DocumentElement.HasAttribute(XML_ATTR_ACTIVESPAN))
            {
                return
                    (DtActiveSpan)
                    Enum.Parse(typeof (DtActiveSpan),
                               m_targetXml.DocumentElement.GetAttribute(XML_ATTR_ACTIVESPAN));
            }
            return DtActiveSpan.None;
        }

        /// <summary>
        /// XMLからForceUpdateを取得する。
        /// </summary>
        /// <returns></returns>
        public bool GetForceUpdate()
        {
            if (!IsInitialized && !initialize(true))
            {
                return false;
            }

            // bool.Parse accepts the "True" and "False" that SetForceUpdate writes, in any letter
            // case; any other text throws to the caller.
            return m_targetXml.DocumentElement.HasAttribute(XML_ATTR_FORCEUPDATE)
                   && bool.Parse(m_targetXml.DocumentElement.GetAttribute(XML_ATTR_FORCEUPDATE));
        }

        /// <summary>
        /// DB更新通知情報のリストを追加する。
        /// </summary>
        /// <param name="i_notifyList">通知情報リスト（Xmlへの記録順序は、このパラメータの順序に従う）。</param>
        public void AddNotifyInfoList(IList<CDtNotifyInfo> i_notifyList)
        {
            this.AddNotifyInfoList(i_notifyList, DtActiveSpan.None);
        }

        /// <summary>
        /// DB更新通知情報のリストを追加する。
        /// </summary>
        /// <param name="i_notifyList">通知情報リスト（Xmlへの記録順序は、このパラメータの順序に従う）。</param>
        /// <param name="i_activeSpan">当日か、最大一週間分か。</param>
        public void AddNotifyInfoList(IList<CDtNotifyInfo> i_notifyList, DtActiveSpan i_activeSpan)
        {
            if (!IsInitialized && !initialize(true))
            {
                return;
            }

            // ActiveSpanプロパティをDocumentElementに書く
            if (i_activeSpan != DtActiveSpan.None)
            {
                // The attribute is rewritten and saved only when the span differs, so repeating
                // the same span adds no disk write for it.
                var currentSpan = this.GetActiveSpan();
                if (i_activeSpan != currentSpan)
                {
                    m_targetXml.DocumentElement.SetAttribute(XML_ATTR_ACTIVESPAN, i_activeSpan.ToString());
                    saveXml();
                }
            }

            // A null or empty list can still change the span above; it just records no Items.
            if (i_notifyList == null || i_notifyList.Count == 0)
            {
                return;
            }

            // 件数が多い場合、または削除を含む場合は全体更新として記録する
            if (i_notifyList.Count > UPDATE_ALL_THRESHHOLD_COUNT
                || i_notifyList.Any(x => x.UpdateType == DtUpdateType.Deleted))
            {
                // A batch of 101 or more entries, or any batch holding a Deleted entry, collapses
                // into one All Item stamped with the first entry's time, e.g. 150 Created entries
                // become a single All Item and their other times are not looked at.
                AddAllUpdateInfo(i_notifyList[0].Time);
                return;
            }

            // Items are appended in list order, so the list's last entry becomes the root's last
            // child, which GetLastNodeTime reads.
            foreach (var notifyInfo in i_notifyList)
            {
                addUpdateInfo(notifyInfo.FileName, notifyInfo.Time, notifyInfo.UpdateType);
            }

            // One save covers the whole batch; when the span also changed above, the file is
            // written twice in this call.
            saveXml();
        }

        /// <summary>
        /// Remembers infos already handed on, so GetNotifyInfoListWithoutNotified can skip them.
        /// Entries equal by Equals to a queued one are ignored. The queue holds at most 400: when
        /// it is full, the oldest entry is dropped before the new one is added.
        /// </summary>
        public void SetNotifiedInfoList(IList<CDtNotifyInfo> i_notifiedInfoList)
        {
            if (i_notifiedInfoList == null)
            {
                return;
            }
            // The count is read outside the lock, so the logged numbers can include changes made
            // by other threads.
            s_logger.LogComment(2, "CDtXmlManager:notified queue set start. count={0}",
                                m_notifiedInfoQueue.Count);
            // ロック
            lock (m_notifiedInfoQueueLock)
            {
                foreach (var notifiedInfo in i_notifiedInfoList)
                {
                    // Any scans the whole queue, so each incoming info costs up to 400 Equals
                    // calls.
                    if (
                        !m_notifiedInfoQueue.Any(
                            x => x.Equals(notifiedInfo)))
                    {
                        if (m_notifiedInfoQueue.Count >= NOTIFIED_CAPA)
                        {
                            m_notifiedInfoQueue.Dequeue();
                        }
                        s_logger.LogComment(2, "CDtXmlManager:notified queue set date:{0} name:{1}", notifiedInfo.Time, notifiedInfo.FileName);
                        m_notifiedInfoQueue.Enqueue(notifiedInfo);
                    }
                }
            }
          
            s_logger.LogComment(2, "CDtXmlManager:notified queue set end. count={0}",
                                m_notifiedInfoQueue.Count);
        }

        /// <summary>
        /// Created通知情報を指定ファイル名でXMLに記録する。
        /// </summary>
        /// <param name="i_fileNameOrPath">DB更新通知XMLのItem値属性値となる、ファイル名OR指定時刻に作成されたファイル・ディレクトリのフルパス</param>
        /// <param name="i_createdTime">調べる時刻</param>
        /// <param name="i_originalSource">最終更新情報のオリジナルであるNotifyInfo</param>
        public void AddCreatedInfo(string i_fileNameOrPath, DateTime i_createdTime, CDtNotifyInfo i_originalSource)
        {
            if (!IsInitialized && !initialize(true))
            {
                return;
            }

            // Appends the Created Item and, when a source is given, replaces the single
            // LastUpdateItem at the front, so one save writes both.
            addUpdateInfo(i_fileNameOrPath, i_createdTime, DtUpdateType.Created);
            updateLastNotifyInfo(i_originalSource);
            saveXml();
        }

        /// <summary>
        /// Changed通知情報を指定ファイル名でXMLに記録する。
        /// </summary>
        /// <param name="i_fileNameOrPath">DB更新通知XMLのItem値属性値となる、ファイル名OR指定時刻に作成されたファイル・ディレクトリのフルパス</param>
        /// <param name="i_changedTime">調べる時刻</param>
        /// <param name="i_originalSource">最終更新情報のオリジナルであるNotifyInfo</param>
        public void AddChangedInfo(string i_fileNameOrPath, DateTime i_changedTime, CDtNotifyInfo i_originalSource)
        {
            if (!IsInitialized && !initialize(true))
            {
                return;
            }

            // Same steps as AddCreatedInfo with the Changed type.
            addUpdateInfo(i_fileNameOrPath, i_changedTime, DtUpdateType.Changed);
            updateLastNotifyInfo(i_originalSource);
            saveXml();
        }

        /// <summary>
        /// Deleted情報を指定ファイル名でXMLに記録する。
        /// </summary>
        /// <param name="i_fileNameOrPath">DB更新通知XMLのItem値属性値となる、ファイル名OR指定時刻に作成されたファイル・ディレクトリのフルパス</param>
        /// <param name="i_deletedTime">調べる時刻</param>
        public void AddDeletedInfo(string i_fileNameOrPath, DateTime i_deletedTime)
        {
            if (!IsInitialized && !initialize(true))
            {
                return;
            }

            // Unlike the Created and Changed variants, a deletion leaves LastUpdateItem untouched.
            addUpdateInfo(i_fileNameOrPath, i_deletedTime, DtUpdateType.Deleted);
            saveXml();
        }

        /// <summary>
        /// BulkChanged情報を指定ファイル名でXMLに記録する。
        /// </summary>
        /// <param name="i_updateAllTime">調べる時刻</param>
        public void AddAllUpdateInfo(DateTime i_updateAllTime)
        {
            if (!IsInitialized && !initialize(true))
            {
                return;
            }

            // The text is the literal enum name, so an All Item carries no file name; readers use
            // only its type and time.
            addUpdateInfo(DtUpdateType.All.ToString(), i_updateAllTime, DtUpdateType.All);
            saveXml();
        }

        /// <summary>
        /// XMLにForceUpdateを設定する。
        /// </summary>
        /// <param name="i_value">ForceUpdate属性。</param>
        public void SetForceUpdate(bool i_value)
        {
            if (!IsInitialized && !initialize(true))
            {
                return;
            }

            // bool.ToString gives "True" or "False", the forms GetForceUpdate parses back.
            m_targetXml.DocumentElement.SetAttribute(XML_ATTR_FORCEUPDATE, i_value.ToString());
            saveXml();
        }

        /// <summary>
        /// DB更新通知XMLとそのバックアップを削除する。
        /// </summary>
        /// <param name="i_dbPath">DBファイルのパス</param>
        public static void DeleteUpdateXml(string i_dbPath)
        {
            // Being static, this works on paths alone and does not touch any cached instance or
            // stream for the same file.
            if (string.IsNullOrEmpty(i_dbPath))
            {
                return;
            }

            var xmlPath = string.Empty;
            try
            {
                // Each ".db" in the path is removed before the suffix is added, e.g. "lib.db"
                // becomes "lib_update.xml".
                xmlPath = i_dbPath.Replace(".db", string.Empty) + DB_UPDATE_XML_SUFFIX;
            }
            catch (ArgumentException e)
            {
                s_logger.LogErrorException(e);
                return;
            }

            // Twenty attempts in all, with a 30 ms pause after each access or IO failure, so
            // retries add at most about 0.6 s.
            var tryCount = MAX_RETRY_COUNT * 2;
            Exception lastException = null;

            while (tryCount > 0)
            {
                try
                {
                    if (File.Exists(xmlPath))
                    {
                        File.Delete(xmlPath);
                        s_logger.LogComment(2, "CDtXmlManager:xml deleted. path={0}", xmlPath);
                    }


                    // The backup sits beside the log with "_bak" before the extension, e.g.
                    // "lib_update.xml" pairs with "lib_update_bak.xml"; each delete checks for its
                    // file first, so a retry after the first file is gone only deletes the second.
                    var backupPath = Path.GetDirectoryName(xmlPath) +
                                     Path.DirectorySeparatorChar +
                                     Path.GetFileNameWithoutExtension(xmlPath) +
                                     "_bak.xml";

                    if (File.Exists(backupPath))
                    {
                        File.Delete(backupPath);
                        s_logger.LogComment(2, "CDtXmlManager:xml deleted. path={0}", backupPath);
                    }
                }
                catch (ArgumentException ex)
                {
                    lastException = ex;
                    break;
                }
                catch (UnauthorizedAccessException ex)
                {
                    lastException = ex;
                    // 個別リトライ
                    tryCount--;
                    Thread.Sleep(30);
                    continue;
                }
                catch (DirectoryNotFoundException ex)
                {
                    // DirectoryNotFoundException derives from IOException, so catching it ahead of
                    // IOException makes a missing folder end the loop instead of being retried.
                    lastException = ex;
                    break;
                }
                catch (IOException ex)
                {
                    lastException = ex;
                    // 個別リトライ
                    tryCount--;
                    Thread.Sleep(30);
                    continue;
                }
                // Reached only after both deletes ran without throwing.
                break;
            }
            // Failures are logged, not thrown, so callers cannot tell from the call whether the
            // files are gone.
            if (lastException != null)
            {
                s_logger.LogErrorException(lastException);
            }
        }

        /// <summary>
        /// 指定した通知情報が存在するかを確認する
        /// </summary>
        /// <param name="i_notifyInfo">通知情報</param>
        /// <returns>true:指定情報あり false:指定情報無し</returns>
        public bool Contains(CDtNotifyInfo i_notifyInfo)
        {
            if (!IsInitialized && !initialize(true))
            {
                return false;
            }

            // Matches with CDtNotifyInfo.Equals against every Item, notified ones included;
            // malformed Items are skipped rather than thrown.
            return getNotifyInfoListCore(true).Contains(i_notifyInfo);
        }

        /// <summary>
        /// 初期化されているかどうかを確認する
        /// </summary>
        public void CheckInitialize()
        {
            // Loads without consulting the backup. A baseline write time is stored only when none
            // exists yet, so CheckLastWriteTime keeps comparing against the first baseline until
            // UpdateLastWriteTime replaces it.
            if (!IsInitialized && !initialize(false))
            {
                return;
            }

            try
            {
                // ファイルが現在存在するかを確認し、存在
                // し、管理台帳に該当ファイルがない場合は、管理台帳に新規登録を行う
                // 管理台帳に既に存在する場合は、処理を行わない
                if (File.Exists(m_targetXmlPath) &&
                    !m_notifyManageTable.ContainsKey(m_targetXmlPath))
                {
                    var time = GetLastWriteTime();
                    m_notifyManageTable.Add(
                            m_targetXmlPath,
                            time);
                }
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                s_logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// 最終変更日時が変更しているかどうかチェックを行う
        /// </summary>
        /// <returns>nullの場合は変更なし、nullでない場合はファイルの最終変更日時</returns>
        public DateTime? CheckLastWriteTime()
        {
            // Yields the write time when it differs from the stored one or nothing is stored, e.g.
            // stored 10:00:00 and file now at 10:00:05 gives 10:00:05. An equal time, a missing
            // file or a file-system error gives null. Storing the new time is left to
            // UpdateLastWriteTime, and until that runs the same change is reported on every check.
            if (!IsInitialized && !initialize(false))
            {
                return null;
            }

            try
            {
                // 管理台帳に更新日前回チェック時と異なる場合は,ファイルの最終
                // 変更日付を返す
                if (File.Exists(m_targetXmlPath))
                {
                    var time = GetLastWriteTime();
                    if (m_notifyManageTable.ContainsKey(m_targetXmlPath))
                    {
                        if (m_notifyManageTable[m_targetXmlPath].
                            CompareTo(
                                        time) != 0)
                        {
                            return time;
                        }
                    }
                    else
                    {
                        // XMLファイルが存在する＆管理台帳に登録なし
                        // は、チェック対象外の間に新規にできたファイル
                        return time;
                    }
                }
                else
                {
                    return null;
                }
                return null;
            }
            catch (ArgumentException ae)
            {
                s_logger.LogErrorException(ae);
            }
            catch (IOException ioe)
            {
                s_logger.LogErrorException(ioe);
            }
            catch (UnauthorizedAccessException uae)
            {
                s_logger.LogErrorException(uae);
            }
            catch (NotSupportedException ns)
            {
                s_logger.LogErrorException(ns);
            }
            return null;
        }

        public DateTime GetLastWriteTime()
        {
            // The time read through a native handle is preferred, with File.GetLastWriteTime as
            // fallback; both are local times, and exceptions from the fallback reach the caller,
            // which CheckInitialize and CheckLastWriteTime catch.
            var dllFileTime = this.getLastWriteTimeNative();
            if (dllFileTime != null && dllFileTime.HasValue)
            {
                return dllFileTime.Value;
            }

            return File.GetLastWriteTime(m_targetXmlPath);
        }

        /// <summary>
        /// 管理台帳情報の更新を行う。
        /// </summary>
        /// <param name="i_lastWriteTime">最終更新日時</param>
        public void UpdateLastWriteTime(DateTime i_lastWriteTime)
        {
            // The table is per instance and only ever keyed by this instance's own path, so it
            // holds at most one entry.
            if (m_notifyManageTable.ContainsKey(m_targetXmlPath))
            {
                m_notifyManageTable[m_targetXmlPath] = i_lastWriteTime;
            }
            else
            {
                m_notifyManageTable.Add(m_targetXmlPath, i_lastWriteTime);
            }
            s_logger.LogComment(2, "CDtXmlManager: update lastwritetime={0} path={1}.",
                                i_lastWriteTime,
                                m_targetXmlPath);
        }

        /// <summary>
        /// Resolved once, when the class is first used; every Update log lives in this folder.
        /// </summary>
        private static readonly string APP_DATA_PATH_LOCAL =
            CIwAppEnvironment.GetLocalAppDataPath("DBManager", LocaleType.Current);

        private static string getDBUpdateXmlPath(string i_libraryLocalPath)
        {
            // The name is the id from CDtCabinetIwz.GetLibraryIdSetting plus "_update.xml", so two
            // library paths that yield the same id point at the same file.
            return Path.Combine(APP_DATA_PATH_LOCAL,
                CDtCabinetIwz.GetLibraryIdSetting(i_libraryLocalPath, null) +
                DB_UPDATE_XML_SUFFIX);
        }

        private static string getDBCrawlXmlPath(string i_libraryLocalPath)
        {
            // Crawl logs sit inside the library folder itself under the fixed name dtFax.iwdb.
            return
                Path.Combine(i_libraryLocalPath, DB_CRAWL_XML_NAME);
        }

        /// <summary>
        /// DB更新通知XML管理を開始する。
        /// </summary>
        /// <param name="i_backup">バックアップを見に行くか否か</param>
        /// <returns>初期化が成功したか</returns>
        private bool initialize(bool i_backup)
        {
            // While a stream from Open is held, the in-memory document counts as current and
            // nothing is reread; the result is whatever the last openStream or save left.
            if (m_fs != null)
            {
                return IsInitialized;
            }

            // A null path leaves the document untouched, so an instance that never loaded stays
            // uninitialized.
            if (m_targetXmlPath != null)
            {
                // A new document is assigned before loading, so a failed load leaves null in place
                // of any older content.
                m_targetXml = new XmlDocument();
                if (File.Exists(m_targetXmlPath))
                {
                    loadXml(i_backup);
                }
                else
                {
                    // 新しいXMLをメモリ上に作るだけでファイルはまだ作成しない
                    var node = m_targetXml.CreateElement(XML_NODE_ROOT);
                    m_targetXml.AppendChild(node);
                }
            }

            return IsInitialized;
        }

        private void loadXml(bool i_backup)
        {
            // Cleared first so the flag describes only this attempt; IO and access failures mark
            // it retryable, while parse, security and disk-full failures do not.
            m_isLastErrorRetryable = false;

            try
            {
                // The document is passed by ref, so CIwFile.Load may replace the object; the flag
                // decides whether a backup is looked at.
                CIwFile.Load(ref m_targetXml, m_targetXmlPath, i_backup);
                s_logger.LogComment(2, "CDtXmlManager:xml loaded. path={0}", m_targetXmlPath);
            }
            catch (XmlException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
                m_isLastErrorRetryable = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
                m_isLastErrorRetryable = true;
            }
            catch (System.Security.SecurityException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
            }
            catch (Selnevel.iW.Common.Library.Exception.CIwDiskfullException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
            }
        }

        /// <summary>
        /// DB更新通知XMLを保存する。
        /// </summary>
        private void saveXml()
        {
            // Nothing is written once an earlier failure has nulled the document; the next Add
            // call reloads through initialize(true) first.
            if (!IsInitialized)
            {
                return;
            }

            // Trimming precedes every save, so a saved file holds at most 200 root children unless
            // a removal throws.
            deleteXmlOldNode();
            m_isLastErrorRetryable = false;

            try
            {
                // A held stream receives the bytes and keeps other writers out; otherwise the
                // whole file is written by path.
                if (m_fs != null)
                {
                    saveStream();
                }
                else
                {
                    CDtCommonFunctions.SaveXmlFile(m_targetXml, m_targetXmlPath);
                }
                s_logger.LogComment(2, "CDtXmlManager:xml saved. path={0}", m_targetXmlPath);
            }
            catch (XmlException ex)
            {
                s_logger.LogErrorException(ex);
                // Each failure here drops the in-memory document together with the nodes just
                // added; IsLastErrorRetryable tells whether trying again can help.
                m_targetXml = null;
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
                m_isLastErrorRetryable = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
                m_isLastErrorRetryable = true;
            }
            catch (System.Security.SecurityException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
            }
            catch (Selnevel.iW.Common.Library.Exception.CIwDiskfullException ex)
            {
                s_logger.LogErrorException(ex);
                m_targetXml = null;
            }
        }

        #region .NET -> DLL -> Local XML write/Network XML read
        /// <summary>
        /// ファイルを開きます。
        /// </summary>
        /// <param name="i_fileMode">ファイルモード</param>
        /// <param name="i_fileAccess">ファイルアクセス権</param>
        /// <param name="i_fileShare">ファイル共有権</param>
        private void openStream(
            FileMode i_fileMode,
            FileAccess i_fileAccess,
            FileShare i_fileShare)
        {
            // A null path returns without opening anything, leaving m_fs null and the document as
            // it was.
            if (m_targetXmlPath == null)
            {
                return;
            }

            // Cleared on every open so it only reports a reset made by this call.
            IsReset = false;

            // Up to 10 attempts; a failure on the tenth, or one that none of the checks below
            // accepts, is rethrown to the caller.
            foreach (var i in Enumerable.Range(1, MAX_RETRY_COUNT))
            {
                try
                {
                    // ファイルオープン
                    m_fs = File.Open(m_targetXmlPath, i_fileMode, i_fileAccess, i_fileShare);
                    s_logger.LogComment(2, "CDtXmlManager:xml opened. path={0}", m_targetXmlPath);
                    break;
                }
                catch (Exception ex)
                {
                    s_logger.LogError(
                        "open {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        m_targetXmlPath,
                        i,
                        System.Reflection.MethodInfo.GetCurrentMethod().Name,
                        ex.GetType().Name,
                        ex.Message);

                    if (i < MAX_RETRY_COUNT)
                    {
                        if (ex is IOException && CIwFile.IsFileLocked((IOException)ex))
                        {
                            // 他プロセスが書き込み中のためリトライする
                            var factor = i < (MAX_RETRY_COUNT / 2) ? 1 : 2;
                            Thread.Sleep(RETRY_INTERVAL * factor);
                            continue;
                        }

                        if (ex is DirectoryNotFoundException)
                        {
                            // A missing folder is retried here, unlike in DeleteUpdateXml, where
                            // it ends the loop.
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }

                        if (CIwFile.IsRetryException(i, ex))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }

                        if (CDtFaxIwz.IsRetryNetworkError(ex))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }
                    }
                    // The loop only ends through break or this throw, so m_fs is always set when
                    // the code below runs.
                    throw;
                }
            }

            try
            {
                // ファイル開けました。XMLロード
                m_targetXml = new XmlDocument();
                // An empty file, such as one OpenOrCreate has just made, gets a fresh root in
                // memory and stays empty on disk until saveStream writes it.
                if (m_fs.Length == 0)
                {
                    // 新しいXMLをメモリ上に作るだけでファイルはまだ作成しない
                    var node = m_targetXml.CreateElement(XML_NODE_ROOT);
                    m_targetXml.AppendChild(node);
                }
                else
                {
                    // saveStream rewinds to position 0 itself, so where Load leaves the position
                    // does not matter for later saves.
                    m_targetXml.Load(m_fs);
                }
            }
            catch (XmlException ex)
            {
                s_logger.LogError("{0} openStream failed(XmlException). message={1}",
                    m_targetXmlPath,
                    ex.Message);
                m_targetXml = null;

                // Only a writable open resets a broken file: the document becomes an empty root
                // and IsReset turns true, while the old bytes stay on disk until saveStream
                // overwrites and truncates them; in read mode the document stays null.
                if (i_fileAccess == FileAccess.ReadWrite)
                {
                    // 破損しているファイルをクリアするためにリセットする
                    m_fs.Position = 0;
                    s_logger.LogError("{0} was broken. reset.", m_targetXmlPath);
                    m_targetXml = new XmlDocument();
                    var node = m_targetXml.CreateElement(XML_NODE_ROOT);
                    m_targetXml.AppendChild(node);
                    IsReset = true;
                }
            }
        }

        // XMLファイルの保存
        /// <summary>
        /// DB更新通知XMLファイルを保存します。
        /// </summary>
        private void saveStream()
        {
            // Serialising into memory first means an error inside Save leaves the file untouched.
            m_isLastErrorRetryable = false;

            foreach (var i in Enumerable.Range(1, MAX_RETRY_COUNT))
            {
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        m_targetXml.Save(ms);
                        m_fs.Position = 0;
                        // Setting the length to the new size cuts off old bytes when the new
                        // content is shorter, e.g. 4 KB replaced by 3 KB leaves no 1 KB tail.
                        m_fs.SetLength(ms.Length);
                        ms.Position = 0;
                        ms.CopyTo(m_fs);
                    }

                    // Flush pushes buffered bytes to the file while the handle stays open for
                    // later saves.
                    m_fs.Flush();
                    break;
                }
                catch (Exception ex)
                {
                    // Retries follow the same checks as openStream; the exception from the last
                    // attempt is rethrown to saveXml, which catches only some types.
                    s_logger.LogError(
                        "save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        m_targetXmlPath,
                        i,
                        System.Reflection.MethodInfo.GetCurrentMethod().Name,
                        ex.GetType().Name,
                        ex.Message);

                    if (i < MAX_RETRY_COUNT)
                    {
                        if (ex is IOException && CIwFile.IsFileLocked((IOException)ex))
                        {
                            // 他プロセスが書き込み中のためリトライする
                            var factor = i < MAX_RETRY_COUNT ? 1 : 2;
                            Thread.Sleep(RETRY_INTERVAL * factor);
                            continue;
                        }

                        if (ex is DirectoryNotFoundException)
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }

                        if (CIwFile.IsRetryException(i, ex))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }

                        if (CDtFaxIwz.IsRetryNetworkError(ex))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }
                    }
                    throw;
                }
            }
        }

        // XMLファイルのクローズ
        /// <summary>
        /// DB更新通知XMLファイルをクローズします。
        /// </summary>
        private void closeStream()
        {
            // Does nothing when no stream is held, so Close may be called more than once.
            if (m_fs != null)
            {
                m_fs.Close();
                m_fs.Dispose();
                m_fs = null;
            }
        }
        #endregion
        /// <summary>
        /// DB更新通知XMLファイルを取り込む。
        /// </summary>
        /// <param name="i_updateTime">調べる時刻</param>
        /// <param name="i_updateType">更新の種類</param>
        /// <param name="o_setList">取り込んだ更新情報のリスト</param>
        private void setUpdateInfo(DateTime i_updateTime, DtUpdateType i_updateType, IList<string> o_setList)
        {
            if (!IsInitialized)
            {
                return;
            }
            // Walks all Items, notified ones included, and appends the text of those whose type
            // matches and whose time is at or after i_updateTime, e.g. asking for Changed since
            // 10:00 picks Items at 10:00 and 10:05 but not 09:59; the list is added to, not
            // cleared.
            foreach (var updateInfo in getNotifyInfoListCore(true))
            {
                if (updateInfo.UpdateType != i_updateType)
                {
                    continue;
                }
                if (updateInfo.Time.CompareTo(i_updateTime) >= 0)
                {
                    o_setList.Add(updateInfo.FileName);
                }
            }
            s_logger.LogComment(2, "CDtXmlManager:set update info. time={0} type={1} count={2}",
                                i_updateTime.ToString(), i_updateType, o_setList.Count);
        }

        /// <summary>
        /// DB更新通知情報のリストを取得する中核。
        /// </summary>
        /// <param name="i_includeNotified">通知済み情報を取得対象に含めるか</param>
        /// <returns>通知情報のリスト</returns>
        private IList<CDtNotifyInfo> getNotifyInfoListCore(bool i_includeNotified)
        {
            // Reads Item nodes and logs and skips malformed ones.
            return this.getNotifyInfoListCore(i_includeNotified, false, XML_NODE_ITEM);
        }

        /// <summary>
        /// DB更新通知情報のリストを取得する中核。
        /// </summary>
        /// <param name="i_includeNotified">通知済み情報を取得対象に含めるか</param>
        /// <param name="i_isExceptionThrow">例外発生時に処理を中断し例外を投げるかどうか</param>
        /// <returns>通知情報のリスト</returns>
        private IList<CDtNotifyInfo> getNotifyInfoListCore(bool i_includeNotified, bool i_isExceptionThrow)
        {
            return this.getNotifyInfoListCore(i_includeNotified, i_isExceptionThrow, XML_NODE_ITEM);
        }

        /// <summary>
        /// DB更新通知情報のリストを取得する中核。
        /// </summary>
        /// <param name="i_includeNotified">通知済み情報を取得対象に含めるか</param>
        /// <returns>通知情報のリスト</returns>
        private IList<CDtNotifyInfo> getNotifyInfoListCore(bool i_includeNotified, bool i_isExceptionThrow, string i_targetNodeName)
        {
            IList<CDtNotifyInfo> infoList = new Collection<CDtNotifyInfo>();
            //Document Element は常にあるので初期化の際ここをNULLチェックする必要はありません
            s_logger.LogComment(2, "CDtXmlManager:xml ChildNodes.Count is {0}.", m_targetXml.DocumentElement.ChildNodes.Count);
            // Only direct children of the root are read, in document order, which is oldest first
            // because Items are appended.
            foreach (XmlNode node in m_targetXml.DocumentElement.ChildNodes)
            {
                // 対象要素のみ見る
                if (!node.Name.Equals(i_targetNodeName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                var elem = node as XmlElement;
                if (elem == null)
                {
                    continue;
                }
                var notifyInfo = new CDtNotifyInfo();
                try
                {
                    // Enum.Parse is case-sensitive here, so the type text must exactly match a
                    // DtUpdateType name; empty or unknown text raises ArgumentException, and
                    // numeric text too large for the enum's underlying type raises
                    // OverflowException.
                    notifyInfo.UpdateType =
                            (DtUpdateType)Enum.Parse(typeof(DtUpdateType), elem.GetAttribute(XML_ATTR_TYPE));
                }
                catch (ArgumentException ex)
                {
                    if (i_isExceptionThrow)
                    {
                        throw;
                    }
                    s_logger.LogErrorException(ex);
                    continue;
                }
                catch (OverflowException ex)
                {
                    if (i_isExceptionThrow)
                    {
                        throw;
                    }
                    s_logger.LogErrorException(ex);
                    continue;
                }
                try
                {
                    var timeStr = elem.GetAttribute(XML_ATTR_TIME);
                    // An element without a time is skipped quietly, even when the throw flag is
                    // set.
                    if (string.IsNullOrEmpty(timeStr))
                    {
                        continue;
                    }
                    // Parsing with the invariant culture matches the "MM/dd/yyyy HH:mm:ss.fff"
                    // form addUpdateInfo writes, so the log reads the same under any machine
                    // locale.
                    notifyInfo.Time = DateTime.Parse(timeStr, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (FormatException ex)
                {
                    if (i_isExceptionThrow)
                    {
                        throw;
                    }
                    s_logger.LogErrorException(ex);
                    continue;
                }
                // The file name is the value of the element's last child, which addUpdateInfo
                // makes a text node; an element with no child is left out entirely.
                if (elem.LastChild != null)
                {
                    notifyInfo.FileName = elem.LastChild.Value;
                    if (elem.Equals(m_targetXml.DocumentElement.LastChild))
                    {
                        s_logger.LogComment(2, "CDtXmlManager:xml LastChild date:{0} name:{1}.", notifyInfo.Time, notifyInfo.FileName);
                    }
                    // ロック
                    lock (m_notifiedInfoQueueLock)
                    {
                        // With i_includeNotified false, an info equal to a queued one is dropped;
                        // the check runs under the queue lock because SetNotifiedInfoList may
                        // change the queue from another thread, and continue releases the lock as
                        // it leaves the block.
                        if (!i_includeNotified && m_notifiedInfoQueue.Any(
                            x => x.Equals(notifyInfo)))
                        {
                            continue;
                        }
                    }
                    infoList.Add(notifyInfo);
                }
            }
            return infoList;
        }

        /// <summary>
        /// DB更新通知XMLファイルに1つの更新情報を追加する。
        /// </summary>
        /// <param name="i_fileNameOrPath">DB更新通知XMLのItem値属性値となる、ファイル名OR指定時刻に作成されたファイル・ディレクトリのフルパス</param>
        /// <param name="i_time">更新情報の時刻</param>
        /// <param name="i_updateType">更新の種類</param>
        private void addUpdateInfo(string i_fileNameOrPath, DateTime i_time, DtUpdateType i_updateType)
        {
            // The common case: an Item appended at the end of the root.
            addUpdateInfo(i_fileNameOrPath, i_time, i_updateType, XML_NODE_ITEM);
        }

        /// <summary>
        /// Builds an element with time and type attributes and the file name as its text, e.g. a
        /// Created change at 14:05:09.007 gets type="Created" and a time ending in "14:05:09.007";
        /// errors are logged and the node is not added.
        /// </summary>
        private void addUpdateInfo(
            string i_fileNameOrPath,
            DateTime i_time,
            DtUpdateType i_updateType,
            string i_targetNodeName)
        {
            try
            {
                var node = m_targetXml.CreateElement(i_targetNodeName);
                node.SetAttribute(XML_ATTR_TIME, i_time.ToString("MM/dd/yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
                node.SetAttribute(XML_ATTR_TYPE, i_updateType.ToString());
                var text = m_targetXml.CreateTextNode(i_fileNameOrPath);
                node.AppendChild(text);
                if (i_targetNodeName == XML_NODE_ITEM)
                {
                    // Item要素を追加する場合は、末尾に追加
                    m_targetXml.DocumentElement.AppendChild(node);
                }
                else if (i_targetNodeName == XML_NODE_LASTUPDATEITEM)
                {
                    // LastUpdateItem要素を追加する場合は、既存のものを置き換えて先頭に追加
                    if (m_targetXml.DocumentElement.ChildNodes.Count > 0 &&
                        m_targetXml.DocumentElement.ChildNodes[0].Name == XML_NODE_LASTUPDATEITEM)
                    {
                        // Only the first child is checked, so the replace keeps a single
                        // LastUpdateItem at index 0 as long as it stays first.
                        m_targetXml.DocumentElement.RemoveChild(m_targetXml.DocumentElement.ChildNodes[0]);
                    }
                    if (m_targetXml.DocumentElement.ChildNodes.Count == 0)
                    {
                        m_targetXml.DocumentElement.AppendChild(node);
                    }
                    else
                    {
                        m_targetXml.DocumentElement.InsertBefore(node, m_targetXml.DocumentElement.ChildNodes[0]);
                    }
                }
                s_logger.LogComment(2, "CDtXmlManager:node added. time={0} type={1} value={2}",
                                    i_time.ToString(), i_updateType, i_fileNameOrPath);
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (XmlException ex)
            {
                s_logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// 古いXMLノードを削除する。
        /// </summary>
        private void deleteXmlOldNode()
        {
            // Removes one child per pass and calls itself until at most 200 remain, e.g. 203
            // children take three passes, each dropping the oldest entry.
            if (m_targetXml.DocumentElement.ChildNodes.Count > XML_MAX_NODE_COUNT)
            {
                try
                {
                    // 更新通知XMLの場合は、先頭ノード（LastUpdateItem）を削除しない
                    int currentPosition = 0;
                    // Update logs keep index 0 as the LastUpdateItem slot and remove index 1;
                    // Crawl logs remove index 0.
                    if (m_xmlType == DtXmlType.Update)
                    {
                        currentPosition = 1;
                    }
                    m_targetXml.DocumentElement.RemoveChild(
                        m_targetXml.DocumentElement.ChildNodes[currentPosition]);
                    s_logger.LogComment(2, "CDtXmlManager:node removed. count={0}",
                                        m_targetXml.DocumentElement.ChildNodes.Count);
                }
                catch (InvalidOperationException ex)
                {
                    s_logger.LogErrorException(ex);
                    // After a removal error it returns without retrying, so the document can keep
                    // more than 200 children.
                    return;
                }
                catch (ArgumentException ex)
                {
                    s_logger.LogErrorException(ex);
                    return;
                }
                catch (XmlException ex)
                {
                    s_logger.LogErrorException(ex);
                    return;
                }
            }
            if (m_targetXml.DocumentElement.ChildNodes.Count > XML_MAX_NODE_COUNT)
            {
                deleteXmlOldNode();
            }
        }

        private void updateLastNotifyInfo(CDtNotifyInfo i_originalSource)
        {
            // A null source leaves any existing LastUpdateItem in place.
            if (i_originalSource != null)
            {
                this.addUpdateInfo(i_originalSource.FileName, i_originalSource.Time, i_originalSource.UpdateType, XML_NODE_LASTUPDATEITEM);
            }
        }

        private DateTime? getLastNodeTimeCore()
        {
            // Only the very last child is looked at; if it is not an element, e.g. a comment, or
            // carries no time, null comes back and GetLastNodeTime uses the clock.
            var elem = m_targetXml.DocumentElement.LastChild as XmlElement;
            if (elem == null)
            {
                return null;
            }
            try
            {
                var timeStr = elem.GetAttribute(XML_ATTR_TIME);
                if (string.IsNullOrEmpty(timeStr))
                {
                    return null;
                }

                // Uses the same invariant-culture parse as getNotifyInfoListCore; a format error
                // is logged and null returned.
                return DateTime.Parse(timeStr, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                s_logger.LogErrorException(ex);
            }

            return null;
        }

        private DateTime? getLastWriteTimeNative()
        {
            // Opens with access 0, read and write sharing and OPEN_EXISTING, so a missing file
            // makes the open fail instead of creating one.
            var handle = NativeMethods.CreateFile(this.m_targetXmlPath, 0,
                                                  FILE_SHARE_READ + FILE_SHARE_WRITE,
                                                  0, OPEN_EXISTING,
                                                  FILE_ATTRIBUTE_NORMAL,
                                                  0);

            // A failed open is logged and null returned, which sends GetLastWriteTime to
            // File.GetLastWriteTime.
            if (handle == INVALID_HANDLE_VALUE)
            {
                s_logger.LogError("CreateFile failed. File={0}", this.m_targetXmlPath);
                return null;
            }

            try
            {
                FileTime createTime, accessTime, writeTime;
                if (NativeMethods.GetFileTime(handle, out createTime, out accessTime, out writeTime))
                {
                    // FromFileTime converts to local time, the same kind File.GetLastWriteTime
                    // returns, so stored and fresh times compare consistently.
                    return DateTime.FromFileTime((long)writeTime);
                }
            }
            finally
            {
                // The handle is closed in finally whether or not GetFileTime succeeds.
                NativeMethods.CloseHandle(handle);
            }

            s_logger.LogError("GetFileTime failed. File={0}", this.m_targetXmlPath);
            return null;
        }

        /// <summary>
        /// Guards m_notifiedInfoQueue, which SetNotifiedInfoList fills and getNotifyInfoListCore
        /// reads, possibly on different threads sharing the instance.
        /// </summary>
        private readonly object m_notifiedInfoQueueLock = new object();
        // 通知対象ディレクトリの最新のDB更新日取得用に、DB更新通知XMLのパスと読み込んだ日付を保持する
        private IDictionary<string, DateTime> m_notifyManageTable = new Dictionary<string, DateTime>();
        /// <summary>
        /// Null until a successful load or open and again after any load or save failure;
        /// IsInitialized tests only this field.
        /// </summary>
        private XmlDocument m_targetXml;
        private string m_targetXmlPath;
        /// <summary>
        /// 400 is only the starting capacity; the dequeue in SetNotifiedInfoList keeps the count at
        /// or below it.
        /// </summary>
        private Queue<CDtNotifyInfo> m_notifiedInfoQueue = new Queue<CDtNotifyInfo>(NOTIFIED_CAPA);
        private DtXmlType m_xmlType;
        private const string XML_NODE_ROOT = "DBManagerUpdateInfo";
        private const string XML_ATTR_ACTIVESPAN = "activeSpan";
        private const string XML_ATTR_FORCEUPDATE = "forceUpdate";
        private const string XML_NODE_LASTUPDATEITEM = "LastUpdateItem";
        private const string XML_NODE_ITEM = "Item";
        private const string XML_ATTR_TYPE = "type";
        private const string XML_ATTR_TIME = "time";
        /// <summary>
        /// Upper bound on root children enforced by deleteXmlOldNode, LastUpdateItem included.
        /// </summary>
        private const int XML_MAX_NODE_COUNT = 200;
        /// <summary>
        /// AddNotifyInfoList writes a single All Item above this count.
        /// </summary>
        private const int UPDATE_ALL_THRESHHOLD_COUNT = 100;
        private const int NOTIFIED_CAPA = 400;
        /// <summary>
        /// Shared by getDBUpdateXmlPath and DeleteUpdateXml, so both derive the same file name.
        /// </summary>
        public const string DB_UPDATE_XML_SUFFIX = "_update.xml";
        public const string DB_CRAWL_XML_NAME = "dtFax.iwdb";
        #region .NET -> DLL -> Local XML write/Network XML read
        /// <summary>
        /// Non-null only between a successful openStream and closeStream; while set, saveXml uses
        /// saveStream and initialize skips rereading.
        /// </summary>
        private FileStream m_fs = null;
        // ファイルを開く時のリトライ回数
        private const int MAX_RETRY_COUNT = 10;
        // リトライするときのポーズ長さ
        private const int RETRY_INTERVAL = 500;
        // ファイル共有権限
        const int OPEN_EXISTING = 3;
        const int INVALID_HANDLE_VALUE = -1;
        const int FILE_SHARE_READ = 0x1;
        /// <summary>
        /// The sharing flags are added, 1 + 2 = 3, to allow both reading and writing by others
        /// while the time is read.
        /// </summary>
        const int FILE_SHARE_WRITE = 0x2;
        const int FILE_ATTRIBUTE_NORMAL = 0x80;
        #endregion
        /// <summary>
        /// DB更新通知XMLにアクセスできなかった場合にセットされるエラーフラグ。
        /// </summary>
        private bool m_isLastErrorRetryable = true;

        /// <summary>
        /// DB更新通知XMLへのアクセスを開始する。
        /// </summary>
        /// <param name="i_libraryLocalPath">対象ライブラリのローカルパス</param>
        /// <param name="i_xmlType">Xmlの種類</param>
        private CDtXmlManager(string i_libraryLocalPath, DtXmlType i_xmlType)
        {
            // Private so instances come only from GetInstance; the path is fixed here for the
            // instance's lifetime, and types other than Update and Crawl leave it null.
            m_xmlType = i_xmlType;

            if (m_xmlType == DtXmlType.Update)
            {
                m_targetXmlPath = getDBUpdateXmlPath(i_libraryLocalPath);
            }
            else if (m_xmlType == DtXmlType.Crawl)
            {
                m_targetXmlPath = getDBCrawlXmlPath(i_libraryLocalPath);
            }
        }

        /// <summary>
        /// 破損したXMLをリセットしたかどうか。
        /// </summary>
        public bool IsReset { get; set; }
    }

}
