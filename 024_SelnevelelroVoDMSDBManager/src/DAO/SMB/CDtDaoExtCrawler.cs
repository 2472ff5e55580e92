/*
 * Crawls documents whose extended information is still pending, asks an IPC-backed request manager
 * for it, and stores the result in the database. ExecuteInnerTran first pages through rows flagged
 * for retry, then through rows not yet processed, and hands each page of up to 300 rows to
 * insertExtendeds. When a row's file is gone from disk, the document, its annotations and its
 * thumbnails are deleted in one transaction. Otherwise the fetched info is inserted in its own
 * transaction, and a size limiter runs now and then. The shared m_isStop flag is checked between
 * steps so that a pass can end early; it starts true, so nothing runs until Initialize or Start
 * clears it.
 */
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Reflection;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using System.IO;
using System;
using System.Data;
namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    using Exception = System.Exception;
    /// <summary>
    /// Non-query DAO that runs no SQL of its own; its owned select, insert, delete and limiter
    /// commands do the work, all on the connection passed to ExecuteInnerTran.
    /// </summary>
    public class CDtDaoExtCrawler : CDtDaoCommandNonQuery
    {
        /// <summary>CachedDataExtendedを取得する。</summary>
        private CDtSelectDocNeedGetExtendedInfs m_sel = new CDtSelectDocNeedGetExtendedInfs();
        /// <summary>CachedDataExtendedのReply消失中を取得する。</summary>
        private CDtSelectDocNeedGetExtendedInfsRetry m_selRetry = new CDtSelectDocNeedGetExtendedInfsRetry();
        /// <summary>CachedDataExtendedをInsertする。</summary>
        private CDtInsertExtendedInfs m_insExt = new CDtInsertExtendedInfs();
        /// <summary>総データサイズの上限値を超えた場合の処置。</summary>
        private CDtDbSizeLimiter m_limiter = new CDtDbSizeLimiter();
        /// <summary>CachedDataExtendedを取得する。</summary>
        private CDtSelectDocExtendedInf m_selCache = new CDtSelectDocExtendedInf();

        // 情報の削除用クエリ
        /// <summary>ドキュメントの削除用クエリ。</summary>
        private CDtDeleteDoc m_delDoc = new CDtDeleteDoc();

        /// <summary>注釈の削除用クエリ。</summary>
        private CDtDeleteAnnotation m_delAno = new CDtDeleteAnnotation();

        /// <summary>サムネイルの削除用クエリ。</summary>
        private CDtDeleteThumbnail m_delThum = new CDtDeleteThumbnail();

        /// <summary>停止中ならtrue。</summary>
        private bool m_isStop = true;

        /// <summary>
        /// StopされたらはTrueに。
        /// </summary>
        protected bool IsStop
        {
            // Read after every page and every row, so a Stop call takes effect at the next check
            // and does not abort a statement already running.
            get
            {
                return m_isStop;
            }
            // insertExtendeds also sets this when the IPC container reports a stop, which ends
            // both passes, not only the current page.
            set
            {
                m_isStop = value;
            }
        }

        /// <summary>
        /// Counts deleteLimit calls that skipped the limiter since it last ran; reset to 0 each
        /// time it runs and by Initialize.
        /// </summary>
        private int m_count;
        /// <summary>
        /// Forces the limiter to run on the first deleteLimit call of this instance; Initialize
        /// does not set it back to true.
        /// </summary>
        private bool m_firstTime = true;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="dbFileThumbnailLimit">サムネイル上限サイズ[KB]。</param>
        public CDtDaoExtCrawler(int dbFileThumbnailLimit)
            : base(false)
        {
            // The constructor argument goes straight into the limiter's CountLimit, which
            // m_limiter applies whenever deleteLimit runs it.
            this.m_limiter.Parameters.CountLimit = dbFileThumbnailLimit;
        }

        /// <summary>
        /// クローラーの初期化。
        /// </summary>
        public void Initialize()
        {
            // Clears the stop flag and the limiter call counter, but keeps m_firstTime, so a
            // re-initialised crawler does not force an early limiter run.
            this.m_isStop = false;
            this.m_count = 0;
        }

        /// <summary>
        /// クローラーを始動する。
        /// </summary>
        public void Start()
        {
            // Unlike Initialize, only clears the flag; the limiter counter carries on from where
            // it stopped.
            this.m_isStop = false;
        }

        /// <summary>
        /// クローラーを停止する。
        /// </summary>
        public void Stop()
        {
            // Only sets the flag; a row already being fetched or inserted finishes before a loop
            // sees it.
            this.m_isStop = true;
        }

        /// <summary>
        /// 内部トランザクション。<br/>
        /// 別の内部関数用クラスを使用するが、同じＤＢに繋いで使わないと使えない。
        /// </summary>
        /// <param name="con">接続。</param>
        /// <returns>処理した件数。</returns>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            // The connection string is logged when con is non-null, otherwise the text "null".
            s_log.LogLocalFunctionStart(
                               MethodBase.GetCurrentMethod().Name,
                               "{0} - DbConnection : {1}",
                               new object[] { this.GetType().Name, con != null ? con.ConnectionString : "null" });
            try
            {
                // The retry pass runs before the not-processed pass, and each returns 0 at once if
                // stopped, so a stop during the first pass also skips the second; the result is
                // the sum of rows stored by both.
                return extCrawlerExtendedRetry(con) + extCrawlerNotProcessed(con);
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                // Written in the finally block, so the performance end entry is logged even when a
                // pass throws.
                s_log.LogPerformanceEnd("CrawleDataCache or PollingCrawleDataCache : Library Key={0}", new object[] { con != null ? con.DataSource : "null" });
            }
        }

        #region portal cache exe

        /// <summary>
        /// データベースにキャッシュされた拡張情報再取得中を取得しポータルに通知する。
        /// </summary>
        /// <param name="con">接続。</param>
        /// <returns>処理した件数。</returns>
        private int extCrawlerExtendedRetry(DbConnection con)
        {
            // Counts only rows that were inserted and committed; deleted documents and failed
            // fetches are not counted.
            int count = 0;
            if (this.IsStop)
            {
                return count;
            }
            // Paging restarts from the first row on every call; pages are 300 rows, so the second
            // page reads from offset 300, the third from 600.
            this.m_selRetry.Parameters.Offset = 0;
            this.m_selRetry.Parameters.Limit = 300;

            Collection<CDtInsertExtendedInfs.Param> needExts;

            do
            {
                // ここでExtendedRetry＝ExtendedState + Reply消失中=1, Reply取扱中のアイテムを取得する。
                using (IDisposable lockObj = InternalConnectedCmd(con, m_selRetry))
                {
                    // The disposable from InternalConnectedCmd is held only while the select runs;
                    // it is released before insertExtendeds opens its own transactions on the same
                    // connection.
                    needExts = InternalExecuteParam(m_selRetry);
                }
                // An empty page is the normal end of the pass.
                if (needExts.Count <= 0)
                {
                    break;
                }
                count += insertExtendeds(con, needExts);
                // The offset moves forward by a full page even when some rows of that page were
                // stored or deleted.
                this.m_selRetry.Parameters.Offset += this.m_selRetry.Parameters.Limit;
            } while (this.IsStop != true);
            s_log.LogComment(LogLevel.Trace, "{0}, {1} ExtendedRetry result={2}", this.DbName, this.GetType().Name, count);
            return count;
        }

        /// <summary>
        /// データベースにキャッシュされた拡張情報未処理を取得しポータルに通知する。
        /// </summary>
        /// <param name="con">接続。</param>
        /// <returns>処理した件数。</returns>
        private int extCrawlerNotProcessed(DbConnection con)
        {
            // Same page size as the retry pass, but this pass ends differently, as the loop below
            // shows.
            int count = 0;
            if (this.IsStop)
            {
                return count;
            }
            this.m_sel.Parameters.Limit = 300;
            Collection<CDtInsertExtendedInfs.Param> needExts;

            // Offset is never set in this loop. The loop ends when the select returns no rows, when
            // a page stores no rows, or when the crawler is stopped.
            do
            {
                // ここで拡張情報未処理のアイテムを取得する。
                using (IDisposable lockObj = this.InternalConnectedCmd(con, this.m_sel))
                {
                    needExts = this.InternalExecuteParam(this.m_sel);
                }
                if (needExts.Count <= 0)
                {
                    break;
                }
                // If no row of a page is stored (for example all 300 files are missing, or every
                // fetch returns null), stored is 0 and the pass ends even if more unprocessed rows
                // remain.
                int stored = insertExtendeds(con, needExts);
                count += stored;
                if (stored <= 0)
                {
                    break;
                }
            } while (this.IsStop != true);
            s_log.LogComment(LogLevel.Trace, "{0}, {1} NotProcessed result={2}", this.DbName, this.GetType().Name, count);
            return count;
        }

        /// <summary>
        /// Api経由でExtendedを再取得しポータルに通知する。
        /// </summary>
        /// <param name="con">接続。</param>
        /// <param name="needExts">拡張情報再取得中のItemInfo。</param>
        /// <returns>処理した件数。</returns>
        private int insertExtendeds(DbConnection con, Collection<CDtInsertExtendedInfs.Param> needExts)
        {
            // Per row: delete the document when its file is missing, otherwise fetch the info over
            // IPC and insert it in its own transaction.
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, " Extends count:{0} ", needExts.Count);
            try
            {
                int count = 0;
                foreach (CDtInsertExtendedInfs.Param r in needExts)
                {
                    // The state read from the database is kept here because r.ExtendedInfs is
                    // replaced by the fetch below, and the retry check later needs the original
                    // flags.
                    DtExtendedInfoState state = r.ExtendedInfs.State;
                    s_log.LogComment(LogLevel.Trace, "{0}, Check State At insertExtendeds, DocumentId={1}, State={2}", this.DbName, r.DocumentId, r.ExtendedInfs.State);

                    // ①NotProcessed，または、②ExtendedRetryの場合、Ipc経由でAPIに取得を依頼する。
                    if ((DtExtendedInfoState.NotProcessed & state) == DtExtendedInfoState.NotProcessed ||
                        (DtExtendedInfoState.ExtendedRetry & state) == DtExtendedInfoState.ExtendedRetry)
                    {
                        // A missing file means the row cannot be refreshed, so the document is
                        // removed instead and the row is not counted.
                        if (!File.Exists(r.Path))
                        {
                            this.deleteDoc(con, r.DocumentId);
                            s_log.LogComment(LogLevel.Trace, "Delete the document dose not exists. path={0}", r.Path);
                            if (this.IsStop)
                            {
                                break;
                            }
                            continue;
                        }
                        // The path, timestamps and size of the row are passed so the request
                        // manager can read the current file.
                        CDtIpcExtendedInfoArgument arg = new CDtIpcExtendedInfoArgument(r.Path, r.Created, r.Modified, r.FileSize);
                        using (CDtExtendedInfoContainer contena = new CDtExtendedInfoContainer(arg, false))
                        {
                            // 概要情報はIpcで再取得する。
                            s_log.LogComment(LogLevel.Detail, "Crawler({0}) GetExtended-Annotation Begin. target:{1}", this.GetType().Name, arg.Path);
                            // The fetch replaces the row's ExtendedInfs; it can return null, which
                            // is handled after the container is disposed.
                            r.ExtendedInfs = CDtExtendedRequestManager.GetAnnotationExtended(contena);
                            s_log.LogComment(LogLevel.Trace, "{0}, Updated ExtendedInfs At insertExtendeds, DocumentId={1}, State={2}", this.DbName, r.DocumentId, r.ExtendedInfs != null ? (object)r.ExtendedInfs.State : "null");

                            // When the container reports a stop, the crawler sets its own flag so
                            // both passes end; the current row is neither stored nor counted.
                            if (contena.IsStop)
                            {
                                // コンテナからCrawlerが停止されたと教えてもらったので、私も速く抜けましょう。
                                s_log.LogComment(LogLevel.Trace, "{0}, {1} GetExtended Stop", this.DbName, this.GetType().Name);
                                IsStop = true;
                                break;
                            }
                            s_log.LogComment(LogLevel.Detail, "Crawler({0}) GetExtended-Annotation End. target:{1}", this.GetType().Name, arg.Path);
                        }

                        // A null result skips the row with no insert, no count and no limiter
                        // call.
                        if (r.ExtendedInfs == null)
                        {
                            // ごく希に取得に失敗するケースがある模様なので、取得失敗は無視。
                            continue;
                        }

                        try
                        {
                            using (DbTransaction tran = con.BeginTransaction(IsolationLevel.ReadCommitted))
                            {
                                // Example: a row read with the ExtendedRetry flag whose new state
                                // is exactly ExtendedRetry and nothing else is stored as
                                // ExtendedCompleted; if any other flag comes back with it, the
                                // state is stored as fetched.
                                if ((DtExtendedInfoState.ExtendedRetry & state) == DtExtendedInfoState.ExtendedRetry &&
                                    (long)r.ExtendedInfs.State == (long)DtExtendedInfoState.ExtendedRetry)
                                {
                                    // 再取得後も「拡張情報再取得中」のみが残った場合は「拡張情報処理完了」とする。
                                    r.ExtendedInfs.State = DtExtendedInfoState.ExtendedCompleted;
                                }

                                this.m_insExt.Parameters = r;
                                s_log.LogComment(LogLevel.Trace, "{0}, Insert Extended At insertExtendeds, DocumentId={1}, State={2}", this.DbName, r.DocumentId, r.ExtendedInfs.State);
                                // The insert and commit share one transaction per row, so a
                                // failure on one row leaves the rows already committed in place.
                                InternalExecuteInnerCmd(con, this.m_insExt);
                                tran.Commit();
                                // Incremented only after Commit succeeds.
                                count++;
                            }
                        }
                        catch (DbException e)
                        {
                            // Exceptions that CDtDaoController treats as continuable are logged
                            // and the row is skipped uncounted; any other DbException leaves the
                            // whole crawl through the rethrow below.
                            if (CDtDaoController.IsContinueException(e))
                            {
                                s_log.LogWarning("{0}, {1} Message={2}", this.DbName, this.GetType().Name, e.Message);
                            }
                            else
                            {
                                throw;      //他のエラーは投げる
                            }
                        }
                        // Checked before the limiter so that a stopped crawler does no more
                        // database work.
                        if (this.IsStop)
                        {
                            break;
                        }
                        // キャッシュ削除
                        this.deleteLimit(con);
                    }
                    // Also stops after rows that were skipped or deleted.
                    if (this.IsStop)
                    {
                        break;
                    }
                }
                return count;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region portal cache exe 削除

        /// <summary>
        ///  ドキュメント・注釈・サムネイルを削除
        /// </summary>
        /// <param name="con"></param>
        /// <param name="documentId"></param>
        private void deleteDoc(DbConnection con, long documentId)
        {
            // The logged method name includes the runtime type, so subclasses show their own name.
            String methodName = this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(methodName, "db={0}", this.DbName);
            try
            {
                // All three deletes share one ReadCommitted transaction; if any of them throws,
                // the using block disposes it without a commit.
                using (DbTransaction tran = con.BeginTransaction(IsolationLevel.ReadCommitted))
                {
                    using (IDisposable lockObj = this.InternalConnectedCmd(con, this.m_delDoc))
                    {
                        using (IDisposable lockObj2 = this.InternalConnectedCmd(con, this.m_delAno))
                        {
                            using (IDisposable lockObj3 = this.InternalConnectedCmd(con, this.m_delThum))
                            {

                                // A fresh item info is built so only DocumentId is set on the
                                // document delete; the annotation and thumbnail deletes take the
                                // id directly.
                                this.m_delDoc.Parameters = new CDtDbmItemInfo();
                                this.m_delDoc.Parameters.DocumentId = documentId;
                                this.m_delAno.Parameters = documentId;
                                this.m_delThum.Parameters = documentId;

                                this.InternalExecuteParam(this.m_delDoc);
                                this.InternalExecuteParam(this.m_delAno);
                                this.InternalExecuteParam(this.m_delThum);

                                tran.Commit();
                            }
                        }
                    }



                }
            }
            catch (DbException e)
            {
                // A continuable error is logged and the method returns, so insertExtendeds goes on
                // to the next row as if the delete had been done.
                if (CDtDaoController.IsContinueException(e))
                {
                    s_log.LogWarning("{0}, {1} Message={2}", this.DbName, this.GetType().Name, e.Message);
                    return;
                }
                else
                {
                    throw;      //他のエラーは投げる
                }
            }
            finally
            {
                s_log.LogLocalFunctionEnd(methodName, "db={0}", this.DbName);
            }
        }
        /// <summary>
        /// One logger instance from GetInstance is shared by all instances of the class.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        #endregion

        #region abstract DAOCommandNonQuery
        /// <summary>
        /// Returns an empty string; the work goes through ExecuteInnerTran and the owned command
        /// objects.
        /// </summary>
        public override string CommandText
        {
            get { return ""; }
        }

        /// <summary>
        /// パーサー用領域開放。
        /// </summary>
        /// <param name="disposing">trueの場合、IDisposableの呼び出し由来によるDispose要求。</param>
        protected override void Dispose(bool disposing)
        {
            // Each owned command is disposed and then set to null, so a second Dispose call finds
            // nulls and skips them.
            if (disposing)
            {
                if (this.m_sel != null)
                {
                    this.m_sel.Dispose();
                }
                this.m_sel = null;
                if (this.m_selRetry != null)
                {
                    this.m_selRetry.Dispose();
                }
                this.m_selRetry = null;
                if (this.m_insExt != null)
                {
                    this.m_insExt.Dispose();
                }
                this.m_insExt = null;
                if (this.m_selCache != null)
                {
                    this.m_selCache.Dispose();
                }
                this.m_selCache = null;
                if (this.m_limiter != null)
                {
                    this.m_limiter.Dispose();
                }
                this.m_limiter = null;

                if (this.m_delDoc != null)
                {
                    this.m_delDoc.Dispose();
                }
                this.m_delDoc = null;
                if (this.m_delAno != null)
                {
                    this.m_delAno.Dispose();
                }
                this.m_delAno = null;
                if (this.m_delThum != null)
                {
                    this.m_delThum.Dispose();
                }
                this.m_delThum = null;

            }
            // The base cleanup runs on both the disposing and the non-disposing path.
            base.Dispose(disposing);
        }
        #endregion
        private void deleteLimit(DbConnection con)
        {
            // The limiter runs on the first call, then again once the counter is above 50. After a
            // run the counter is 0; calls 2 through 52 raise it to 51, and call 53 runs the
            // limiter, so it then runs every 52 calls.
            if (this.m_firstTime || this.m_count > 50)
            {
                // The limiter runs in its own transaction, separate from the insert of the row
                // that triggered it.
                using (DbTransaction tran = con.BeginTransaction(IsolationLevel.ReadCommitted))
                {
                    this.InternalExecuteInnerCmd(con, this.m_limiter);
                    tran.Commit();
                    // The counter and first-time flag are reset only after a successful commit, so
                    // if the limiter throws, the next call tries again.
                    this.m_count = 0;
                    this.m_firstTime = false;
                }
            }
            else
            {
                this.m_count++;
            }
        }

    }

    /// <summary>
    /// WhileだけでBreakしたい時に使用。
    /// </summary>
    [Serializable]
    public class CDtBreakException : Exception
    {
        /// <summary>コンストラクタ。</summary>
        public CDtBreakException() { }
    }
}
