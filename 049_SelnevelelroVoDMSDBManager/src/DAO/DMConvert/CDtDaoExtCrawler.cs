/*
 * Fills in extended information in three passes run in order: folder colors read through
 * CDtIwzUtility, documents marked for retry, and documents not yet processed. Each pass reads
 * pages of up to 300 rows with its select command and ends early once IsStop is set, whether by
 * Stop or by the extended info request reporting a stop. Document entries are fetched through
 * CDtExtendedRequestManager and written in one transaction each. A document whose file is gone is
 * deleted together with its annotation, thumbnail and user index rows. A thumbnail row count
 * check, repeated at an interval derived from the room left, turns thumbnail caching and
 * not-yet-processed handling off once the limit is reached.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.ObjectModel;
using System.Reflection;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// ExtendedInfoWork擷取
    /// </summary>
    public class CDtDaoExtCrawler : CDtDaoCommandNonQuery
    {
        /// <summary>
        /// Select, update, insert and delete commands owned by this crawler and reused on every
        /// pass; all are disposed in Dispose.
        /// </summary>
        private CDtSelectDocNeedGetExtendedInfs m_sel = new CDtSelectDocNeedGetExtendedInfs();
        private CDtSelectDocNeedGetExtendedInfsRetry m_selRetry = new CDtSelectDocNeedGetExtendedInfsRetry();
        private CDtSelectFolderNeedGetExtendedInfs m_selFdr = new CDtSelectFolderNeedGetExtendedInfs();
        private CDtInsertExtendedInfs m_insExt = new CDtInsertExtendedInfs();
        private CDtUpdateFolderExt m_upFdr = new CDtUpdateFolderExt();
        private CDtSelectDocExtendedInf m_selCache = new CDtSelectDocExtendedInf();
        private CDtDeleteDoc m_delDoc = new CDtDeleteDoc();
        private CDtDeleteAnnotation m_delAno = new CDtDeleteAnnotation();
        private CDtDeleteThumbnail m_delThum = new CDtDeleteThumbnail();
        private CDtDeleteUserIndex m_delUser = new CDtDeleteUserIndex();
        private CDtDbLength m_len = new CDtDbLength();

        /// <summary>
        /// The crawler starts stopped, so nothing runs until Initialize or Start clears this flag.
        /// m_firstTime forces a size check on the first document handled after such a reset.
        /// </summary>
        private bool m_isStop = true;
        private bool m_firstTime = true;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="dbFileThumbnailLimit">dbサイズ制限 Byte単位</param>
        public CDtDaoExtCrawler(int dbFileThumbnailLimit)
            : base(false)
        {
            // The limit is later compared against the Rows value read by m_len in
            // thumbnailLimitCheck.
            DbFileThumbnailLimit = dbFileThumbnailLimit;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // Clears the stop flag, the size check counter and the size limit flag, so a crawler
            // that reached the limit handles thumbnails again after a reset.
            m_isStop = false;
            m_firstTime = true;
            m_count = 0L;
            m_isDbMaxSize = false;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        public void Start()
        {
            // Makes the same reset as Initialize.
            m_isStop = false;
            m_firstTime = true;
            m_count = 0L;
            m_isDbMaxSize = false;
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // Only sets the flag; the passes notice it at their next IsStop check, so the work
            // between two checks runs to its end.
            m_isStop = true;
        }

        protected bool IsStop
        {
            get { return m_isStop; }
            set { m_isStop = value; }
        }

        /// <summary>
        /// システム領域にあるユーザープロパティデータベースのサイズ制限を設定する
        /// 単位 Byte
        /// </summary>
        protected int DbFileThumbnailLimit
        {
            get { return m_dbFileThumbnailLimit; }
            set { m_dbFileThumbnailLimit = value; }
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            // Logs the connection's DataSource, or the text null, before the passes; the end is
            // logged in finally.
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}", GetType().Name, (con != null ? con.DataSource : "null"));
            try
            {
                int ret = 0;
                // Each pass first checks IsStop, so a stop set in one pass skips the remaining
                // ones; ret sums the rows each pass reports.
                ret += extCrawlerExtendedFolder(con);
                ret += extCrawlerExtendedRetry(con);
                ret += extCrawlerNotProcessed(con);

                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フォルダ拡張情報
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        private int extCrawlerExtendedFolder(DbConnection con)
        {
            int ret = 0;
            if (IsStop)
            {
                return ret;
            }
            // After each full page of 300 the folder query is run again with the same parameters.
            // No offset is kept between pages, and a page with fewer rows ends the loop.
            m_selFdr.Parameters.Limit = 300;

            Collection<CDtUpdateFolderExt.Param> items;
            do
            {
                items = null;
                using (InternalConnectedCmd(con, m_selFdr))
                {
                    items = InternalExecuteInnerCmd(con, m_selFdr);
                }
                if (IsStop)
                {
                    return ret;
                }
                if (items.Count <= 0)
                {
                    break;
                }
                foreach (CDtUpdateFolderExt.Param fdrPath in items)
                {
                    // GetIwzProperties is called with the folder path and null. A null result
                    // leaves that folder row untouched and uncounted.
                    CDtExtendedInfo colorName = CDtIwzUtility.GetIwzProperties(fdrPath.Path, null);
                    if (IsStop)
                    {
                        return ret;
                    }

                    if (colorName != null)
                    {
                        // A null color is stored as an empty string, so the update always gets a
                        // value.
                        if (colorName.FolderColor == null)
                        {
                            fdrPath.FolderColor = string.Empty;
                        }
                        else
                        {
                            fdrPath.FolderColor = colorName.FolderColor;
                        }
                        m_upFdr.Parameters = fdrPath;
                        using (InternalConnectedCmd(con, m_upFdr))
                        {
                            // Each folder is updated through its own connected command, and the
                            // count that command returns is added.
                            ret += InternalExecuteInnerCmd(con, m_upFdr);
                        }

                        if (IsStop)
                        {
                            return ret;
                        }
                    }
                }
            } while (items.Count >= m_selFdr.Parameters.Limit);

            return ret;
        }

        private int extCrawlerExtendedRetry(DbConnection con)
        {
            int ret = 0;
            if (IsStop)
            {
                return ret;
            }
            // The retry pass pages with an offset: 0, then 300, 600 and so on after each full
            // page. It ends on a short or empty page or when IsStop is set.
            m_selRetry.Parameters.Offset = 0;
            m_selRetry.Parameters.Limit = 300;
            do
            {
                Collection<CDtInsertExtendedInfs.Param> needExts;
                using (InternalConnectedCmd(con, m_selRetry))
                {
                    needExts = InternalExecuteParam(m_selRetry);
                }

                if (needExts.Count <= 0)
                {
                    break;
                }

                // insertExtendeds reports only the entries actually written, not the page size.
                ret += insertExtendeds(con, needExts);

                if (needExts.Count < m_selRetry.Parameters.Limit)
                {
                    break;
                }
                // オフセットにLimit分を加算して取り込みの継続。
                m_selRetry.Parameters.Offset = m_selRetry.Parameters.Offset + m_selRetry.Parameters.Limit;

            } while (!IsStop);
            s_log.LogComment(2u, "{0}, {1} ExtendedRetry result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>
        /// 拡張情報
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        private int extCrawlerNotProcessed(DbConnection con)
        {
            int ret = 0;
            if (IsStop)
            {
                return ret;
            }
            // Unlike the retry pass, no offset is set here, so every pass runs the same query with
            // the same parameters.
            m_sel.Parameters.Limit = 300;
            
            Collection<CDtInsertExtendedInfs.Param> needExts;
            
            do
            {
                using (InternalConnectedCmd(con, m_sel))
                {
                    needExts = InternalExecuteParam(m_sel);
                }

                if (needExts.Count <= 0)
                {
                    break;
                }

                // The loop only goes on after a full page of 300 that stored at least one row and
                // only while no stop is set.
                int stored = insertExtendeds(con, needExts);
                ret += stored;
                if (stored <= 0)
                {
                    break;
                }

            } while (needExts.Count >= m_sel.Parameters.Limit && !IsStop);
            s_log.LogComment(2u, "{0}, {1} NotProcessed result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>
        /// 情報を更新
        /// </summary>
        /// <param name="con"></param>
        /// <param name="needExts"></param>
        /// <returns>処理出来たオブジェクト数</returns>
        private int insertExtendeds(DbConnection con, Collection<CDtInsertExtendedInfs.Param> needExts)
        {
            // Logs the page size before the entries are handled.
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, " Extends count:{0} ", needExts.Count);
            try
            {
                int ret = 0;
                foreach (CDtInsertExtendedInfs.Param extParam in needExts)
                {
                    // The size check runs before every entry, so its counter counts entries
                    // handled, including ones skipped afterwards.
                    thumbnailLimitCheck(con);
                    // startState keeps the state read from the database. By C# precedence the &&
                    // binds only to the NotProcessed test, so entries with the ExtendedRetry flag
                    // are handled at any size, while NotProcessed entries are handled only until
                    // the size limit is reached. Other entries are skipped and not counted.
                    DtExtendedInfoState startState = extParam.ExtendedInfs.State;
                    // ﾘﾄﾗｲした場合、失敗したデータに該当するﾌｧｲﾙを再び取得する。
                    if (startState.HasFlag(DtExtendedInfoState.ExtendedRetry) ||
                        startState.HasFlag(DtExtendedInfoState.ExtendedRetry) ||
                        startState.HasFlag(DtExtendedInfoState.NotProcessed) && !m_isDbMaxSize)
                    {
                        // ファイルがない場合はDB制限のみデエラー扱いにしないでDBからDocumentIDを削除する。
                        if (!File.Exists(extParam.Path))
                        {
                            // A missing file deletes the document's rows instead of counting as an
                            // error. The loop then moves to the next entry unless a stop is set.
                            deleteDoc(con, extParam.DocumentId);
                            s_log.LogComment(2u, "Delete the document dose not exists. path={0}", extParam.Path);
                            if (IsStop)
                            {
                                break;
                            }
                            continue;  // 取得ループの次へ
                        }
                        CDtExtendedInfo info = null;
                        // The request carries the entry's path, file extension, creation and
                        // modification times and file size.
                        var argIpc = new Selnevel.elroVo.DMS.DBManager.Utility.Ipc.CDtIpcExtendedInfoArgument(
                            Selnevel.elroVo.DMS.DBManager.Utility.Ipc.DtExtendedInfoMethod.IwzInfo,
                            extParam.Path, extParam.FileExtension, extParam.Created, extParam.Modified, extParam.FileSize);
                        using (var extCon = new Utility.CDtExtendedInfoContainer(argIpc, false))
                        {
                            s_log.LogComment(7u, "Crawler({0}) GetExtended-Iwz Begin. target:{1}", GetType().Name, argIpc.Path);
                            // Thumbnail caching is requested only while the size limit has not
                            // been reached.
                            extCon.IsThumbnailCache = !m_isDbMaxSize;
                            info = Utility.CDtExtendedRequestManager.GetIwzExtended(extCon);
                            // A stop reported by the request sets this crawler's own stop flag and
                            // leaves the loop, so the later passes are skipped as well.
                            if (extCon.IsStop)
                            {
                                s_log.LogComment(2u, "{0}, {1} GetExtended Stop", DbName, GetType().Name);
                                m_isStop = true;
                                break;
                            }
                            s_log.LogComment(7u, "Crawler({0}) GetExtended-Iwz End. target:{1}", GetType().Name, argIpc.Path);
                        }
                        // With no result the entry is neither written nor counted, and its stored
                        // state stays as it was.
                        if (info == null)
                        {
                            continue;
                        }
                        // The fetched info replaces the old one, so its State is the state reached
                        // by this request, while startState still holds the earlier one.
                        extParam.ExtendedInfs = info;
                        try
                        {
                            // One transaction per entry. The long casts compare the whole flag
                            // value, so only a retry entry that comes back with exactly
                            // ExtendedRetry and no other flag is stored as ExtendedCompleted. An
                            // entry with any additional flag keeps the state it got.
                            using (DbTransaction t = con.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                            {
                                // 27**41　今後ふたたびサムネイル取得でdbサイズを超えると例外状態にしてしまう懸念があるため
                                // 次のようなパターンを行う。
                                if (startState.HasFlag(DtExtendedInfoState.ExtendedRetry) &&
                                    (long)extParam.ExtendedInfs.State == (long)DtExtendedInfoState.ExtendedRetry)
                                {
                                    // サムネイル取得エラーになり、今回失敗しかなかった時、プロパティ取得処理済み状態に設定する。
                                    // しかし、再びプロパティ取得でサムネイル情報取得時に例外扱いで返ってくることもあるかもしれない。
                                    extParam.ExtendedInfs.State = DtExtendedInfoState.ExtendedCompleted;
                                }

                                m_insExt.Parameters = extParam;

                                InternalExecuteInnerCmd(con, m_insExt);

                                t.Commit();
                                // ret rises only after the commit succeeded.
                                ret++;
                            }
                        }
                        catch (DbException db)
                        {
                            // A DbException that IsContinueException accepts is logged, and the
                            // entry stays uncounted because its transaction is disposed without
                            // commit. Any other DbException propagates out of the crawl.
                            if (CDtDaoController.IsContinueException(db))
                            {
                                s_log.LogWarning("{0}, {1} Message={2}", DbName, GetType().Name, db.Message);
                            }
                            else
                            {
                                throw;
                            }
                        }
                        if (IsStop)
                        {
                            break;
                        }
                    }

                    // This check also covers entries that the state test skipped.
                    if (IsStop)
                    {
                        break;
                    }
                }
                return ret;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文書情報を削除
        /// </summary>
        /// <param name="con"></param>
        /// <param name="documentId">ドキュメントID</param>
        private void deleteDoc(DbConnection con, long documentId)
        {
            string tag = GetType().Name + "." + MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(tag, "db={0}", DbName);

            try
            {
                // The document, annotation, thumbnail and user index deletes share one
                // transaction, so either all four commit or none do.
                using (DbTransaction t = con.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                {
                    using (InternalConnectedCmd(con, m_delDoc))
                    using (InternalConnectedCmd(con, m_delAno))
                    using (InternalConnectedCmd(con, m_delThum))
                    using (InternalConnectedCmd(con, m_delUser))
                    {
                        // The document delete takes an item info object carrying only the document
                        // id, while the other three take the id itself.
                        m_delDoc.Parameters = new Selnevel.elroVo.DMS.DBManager.DMConvert.CDtDbmItemInfo();
                        m_delDoc.Parameters.DocumentId = documentId;

                        m_delAno.Parameters = documentId;
                        m_delThum.Parameters = documentId;
                        m_delUser.Parameters = documentId;

                        InternalExecuteParam(m_delDoc);

                        InternalExecuteParam(m_delAno);
                        InternalExecuteParam(m_delThum);
                        InternalExecuteParam(m_delUser);

                        t.Commit();
                    }
                }
            }
            catch (DbException db)
            {
                // As in insertExtendeds, a continuable DbException is only logged, and the caller
                // goes on with the next entry.
                if (CDtDaoController.IsContinueException(db))
                {
                    s_log.LogWarning("{0}, {1} Message={2}", DbName, GetType().Name, db.Message);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                s_log.LogLocalFunctionEnd(tag, "db={0}", DbName);
            }
        }

        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        /// <summary>
        /// m_count counts entries since the last size read and m_checkInterval is how many may pass
        /// before the next. m_isDbMaxSize, once set, holds until Initialize or Start.
        /// </summary>
        private long m_count;
        private long m_checkInterval;
        private bool m_isDbMaxSize;
        private int m_dbFileThumbnailLimit;

        /// <summary>
        /// Decides, per entry, whether to read the thumbnail row count again. The first call after
        /// a reset always reads it. After that, a read happens once m_count reaches
        /// m_checkInterval, and no read happens once the limit flag is set. For example, with a
        /// limit of 1000 and 400 rows the room is 600, so the interval becomes 200 and the next
        /// read comes about 200 entries later.
        /// </summary>
        private void thumbnailLimitCheck(DbConnection con)
        {
            // 一度目に実行またはCount数が学習結果以上ならDBの容量チェックを入れる
            if (m_firstTime || (m_count >= m_checkInterval && !m_isDbMaxSize))
            {
                // 容量取得
                using (InternalConnectedCmd(con, m_len))
                {
                    CDtDbLength.OutParam len = InternalExecuteParam(m_len);
                    m_count = 1;
                    m_checkInterval = 0;
                    m_firstTime = false;

                    // With no result m_checkInterval stays 0, so the next entry, with m_count at
                    // 1, triggers another read.
                    if (len != null)
                    {
                        // 固定長のデータでサイズを割り出す。
                        long length = len.Rows;
                        s_log.LogComment(2u, "{0}, db size limit. length {1}, thumbnail rows {2}", DbName, length, len.Rows);
                        // DBサイズ以上であればフラグを建てて取り扱いを変える。
                        if (DbFileThumbnailLimit <= length)
                        {
                            // Rows at or above DbFileThumbnailLimit set the flag and return; from
                            // then on every call only increments m_count.
                            s_log.LogComment(2u, "{0}, db size limit exceeded. hereafter do not update the thumbnail.", DbName);
                            m_isDbMaxSize = true;
                            return;
                        }

                        // The room left is divided by 3 in long arithmetic before Math.Ceiling
                        // sees it, so a room of 600 gives 200 and a room of 599 gives 199.
                        double denominator = (DbFileThumbnailLimit - length) / 3L;
                        m_checkInterval = Convert.ToInt64(Math.Ceiling(denominator));
                    }
                }
            }
            else
            {
                m_count++;
            }
        }

        /// <summary>
        /// SQLコマンド文字列
        /// </summary>
        public override string CommandText
        {
            // No SQL of its own: the work is done by the owned commands in ExecuteInnerTran.
            get { return ""; }
        }

        #region IDisposable メンバ

        /// <summary>
        /// Disposes every owned command and clears its field, so a repeated call skips them before
        /// passing on to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_sel != null)
                {
                    m_sel.Dispose();
                }
                m_sel = null;
                if (m_selRetry != null)
                {
                    m_selRetry.Dispose();
                }
                m_selRetry = null;
                if (m_insExt != null)
                {
                    m_insExt.Dispose();
                }
                m_insExt = null;
                if (m_selCache != null)
                {
                    m_selCache.Dispose();
                }
                m_selCache = null;
                if (m_selFdr != null)
                {
                    m_selFdr.Dispose();
                }
                m_selFdr = null;
                if (m_upFdr != null)
                {
                    m_upFdr.Dispose();
                }
                m_upFdr = null;
                if (m_delDoc != null)
                {
                    m_delDoc.Dispose();
                }
                m_delDoc = null;
                if (m_delAno != null)
                {
                    m_delAno.Dispose();
                }
                m_delAno = null;
                if (m_delThum != null)
                {
                    m_delThum.Dispose();
                }
                m_delThum = null;
                if (m_delUser != null)
                {
                    m_delUser.Dispose();
                }
                m_delUser = null;
                if (m_len != null)
                {
                    m_len.Dispose();
                }
                m_len = null;
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
