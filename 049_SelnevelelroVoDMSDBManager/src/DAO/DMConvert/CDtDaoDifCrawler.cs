/*
 * Compares a folder tree with the database in stages. It first clears the temp tables and stores
 * the root entry found by Find. It then stores every further entry in batches, and finally runs
 * the delete, update and insert commands of the comparison. Progress is held in the inherited
 * RunState, which moves from FindBefoer through FindStart and CompareTempStart to Complete, so a
 * run stopped through IsStop resumes at the stage it reached on the next call. Each stage commits
 * its own transactions, and the temp tables are cleared again once the run completes.
 */
using System.Data.Common;
using System.Collections.Generic;
using System.Data.SqlClient;
using Selnevel.elroVo.DMS.DBManager.Utility;
using System.Reflection;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// DAO 差分クローラ
    /// </summary>
    public class CDtDaoDifCrawler : CDtAbstractDaoCrawler
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dir">ビューサーバ上のルート起点 ＄がない名前又はパス</param>
        public CDtDaoDifCrawler(string dir) : base(dir)
        {
        }

        /// <summary>
        /// Command objects are created once per crawler and reused for every batch. Each is bound
        /// to the connection only inside an InternalConnectedCmd using block, and all are disposed
        /// in Dispose.
        /// </summary>
        private CDtFindDataInsertTempFolder m_insFolder = new CDtFindDataInsertTempFolder();
        private CDtFindDataInsertTempDoc m_insDoc = new CDtFindDataInsertTempDoc();
        private CDtDifDelete m_del = new CDtDifDelete();
        private CDtDifUpdate m_upd = new CDtDifUpdate();
        private CDtDifInsert m_new = new CDtDifInsert();
        private CDtDeleteTemp m_tdel = new CDtDeleteTemp();

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="con"></param>
        /// <returns>処理結果</returns>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            // Logs the connection's DataSource, or the text null when no connection is passed. The
            // end is logged in the finally block even when the crawl throws.
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}", GetType().Name, (con != null ? con.DataSource : "null"));
            try
            {
                return difCrawler(con);
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 処理開始
        /// </summary>
        /// <returns></returns>
        private int difCrawler(DbConnection con)
        {
            // ret sums the rows reported by every stage run in this call; a root stage result
            // below 1 is returned as it is.
            int ret = 0;
            if (IsStop)
            {
                return ret;
            }
            using (Selnevel.elroVo.DMS.DBManager.DMConvert.CDtStopWatch.StopWatch(DbName + ", Crawler Dif"))
            {
                using (Selnevel.elroVo.DMS.DBManager.DMConvert.CDtStopWatch.StopWatch(DbName + ", Crawler Dif FindFirst"))
                {
                    // The stages are tested with plain ifs, not else-ifs, so one call can pass
                    // through all of them as each stage advances RunState. A call that starts in a
                    // later stage skips the earlier ones.
                    if (RunState == State.FindBefoer)
                    {
                        // 起動時は前回の削除されていないLocalTempを削除
                        deleteTemp(con);

                        // A result below 1 ends the call. -1 means no root was found and RunState
                        // stays FindBefoer, so the next call starts over. 0 means the insert
                        // reported no row but RunState is already FindStart, so the next call goes
                        // on with findNextTemp.
                        ret = findRootTemp(con);
                        if (ret < 1)
                        {
                            return ret;
                        }
                        if (IsStop)
                        {
                            return ret;
                        }
                    }
                    if (RunState == State.FindStart)
                    {
                        // += keeps the root count when this call came through the first stage.
                        // After a stop RunState remains FindStart, and the next call calls
                        // Find.Next again from this point.
                        ret += findNextTemp(con);

                        if (IsStop)
                        {
                            return ret;
                        }
                    }
                }
                using (Selnevel.elroVo.DMS.DBManager.DMConvert.CDtStopWatch.StopWatch(DbName + ", Crawler Dif Compare"))
                {
                    if (RunState == State.CompareTempStart)
                    {
                        ret += compare(con);
                    }
                }
                // Temp rows are deleted only after the comparison has run, so a run that stops
                // earlier keeps them; the first stage of the next new run clears them before a
                // root is stored.
                if (RunState == State.Complete)
                {
                    deleteTemp(con);
                }
            }
            return ret;
        }

        /// <summary>
        /// 差分クローラ-最初のデータ格納
        /// この行にItemInfoのRootがnullでない行がないときは進まない。Stop状態を維持する。
        /// </summary>
        /// <returns>成功件数</returns>
        private int findRootTemp(DbConnection con)
        {
            // ret starts at -1 so that "no root found" is told apart from a root insert that
            // reported 0 rows. When Find.Root returns false nothing is committed, the transaction
            // is rolled back on dispose and RunState is not changed.
            int ret = -1;
            using (DbTransaction t = con.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
            {
                using (InternalConnectedCmd(con, m_insFolder))
                {
                    if (Find.Root())
                    {
                        m_insFolder.Parameters = Find.Data;
                        ret = InternalExecuteParam(m_insFolder);
                        // RunState moves to FindStart inside the transaction, just before Commit.
                        RunState = State.FindStart;
                        t.Commit();
                    }
                }
            }
            s_log.LogComment(2u, "{0}, {1} find root result={2}", DbName, GetType().Name, ret);
            return ret;
        }
        /// <summary>
        /// 差分クローラ-データ格納
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        private int findNextTemp(DbConnection con)
        {
            int ret = 0;

            // Entries are gathered into lists of up to 1000, and each list is written by addTemp
            // in its own transaction. For example, 2500 entries are written as 1000 and 1000
            // inside the loop and a final 500 after it.
            IList<CDtFindData> list = new List<CDtFindData>();
            int count = 0;

            while (Find.Next())
            {
                // Entries whose Root is null are skipped and not counted, and the stop check is
                // only reached after an entry was added.
                if (Find.Data.Root != null)
                {
                    // A new CDtFindData built from Find.Data is stored rather than the Find.Data
                    // reference itself.
                    var d = new CDtFindData(Find.Data);
                    list.Add(d);
                    count++;

                    if (count >= 1000)
                    {
                        ret += addTemp(con, list);
                        count = 0;
                        list = new List<CDtFindData>();
                    }
                    if (IsStop)
                    {
                        break;
                    }
                }
            }
            if (count > 0)
            {
                ret += addTemp(con, list);
            }
            // After a stop the collected rows are still written, but RunState stays FindStart, so
            // the comparison does not run on a partial set.
            if (!IsStop)
            {
                RunState = State.CompareTempStart;
            }
            s_log.LogComment(2u, "{0}, {1} find next result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>
        /// Writes one batch in a single transaction: folders through the TempFolder insert,
        /// documents through the TempDocument insert. A folder adds the count its insert returns,
        /// while each document adds 1 whatever its insert returns.
        /// </summary>
        private int addTemp(DbConnection con, IList<CDtFindData> list)
        {
            int ret = 0;
            s_log.LogComment(3u, "check findfirst performance");
            using (DbTransaction t = con.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
            {
                using (InternalConnectedCmd(con, m_insFolder))
                using (InternalConnectedCmd(con, m_insDoc))
                {
                    foreach (CDtFindData data in list)
                    {
                        if (data.IsFolder)
                        {
                            m_insFolder.Parameters = data;
                            ret += InternalExecuteParam(m_insFolder);
                        }
                        else
                        {
                            // HasExtended records, per document, whether NeedGetExtended judges
                            // that extended information must be fetched for it.
                            bool ok = Selnevel.elroVo.DMS.DBManager.DMConvert.CDtCrawler.NeedGetExtended(data);

                            m_insDoc.Parameters = data;
                            m_insDoc.HasExtended = ok;
                            InternalExecuteParam(m_insDoc);
                            ret++;
                        }
                    }
                    t.Commit();
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs the delete, update and insert commands in this order within one transaction and
        /// adds up their results. RunState becomes Complete just before the commit.
        /// </summary>
        private int compare(DbConnection con)
        {
            int ret = 0;
            using (DbTransaction t = con.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
            {
                using (InternalConnectedCmd(con, m_del))
                using (InternalConnectedCmd(con, m_upd))
                using (InternalConnectedCmd(con, m_new))
                {
                    using (Selnevel.elroVo.DMS.DBManager.DMConvert.CDtStopWatch.StopWatch(DbName + ", Crawler Dif Compare Delete"))
                    {
                        ret += InternalExecuteParam(m_del);
                    }
                    using (Selnevel.elroVo.DMS.DBManager.DMConvert.CDtStopWatch.StopWatch(DbName + ", Crawler Dif Compare Update"))
                    {
                        ret += InternalExecuteParam(m_upd);
                    }
                    using (Selnevel.elroVo.DMS.DBManager.DMConvert.CDtStopWatch.StopWatch(DbName + ", Crawler Dif Compare Insert"))
                    {
                        ret += InternalExecuteParam(m_new);
                    }

                    RunState = State.Complete;
                    t.Commit();
                }
            }
            s_log.LogComment(2u, "{0}, {1} compare result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>
        /// Runs the temp delete command without an explicit transaction. It is called both before a
        /// new root is stored and after a completed comparison.
        /// </summary>
        private void deleteTemp(DbConnection con)
        {
            using (InternalConnectedCmd(con, m_tdel))
            {
                InternalExecuteParam(m_tdel);
            }
        }

        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        #region IDisposable メンバ

        /// <summary>
        /// Disposes each owned command and sets its field to null, so a second call skips them
        /// before passing on to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_insFolder != null)
                {
                    m_insFolder.Dispose();
                }
                m_insFolder = null;
                if (m_insDoc != null)
                {
                    m_insDoc.Dispose();
                }
                m_insDoc = null;
                if (m_del != null)
                {
                    m_del.Dispose();
                }
                m_del = null;
                if (m_upd != null)
                {
                    m_upd.Dispose();
                }
                m_upd = null;
                if (m_new != null)
                {
                    m_new.Dispose();
                }
                m_new = null;
                if (m_tdel != null)
                {
                    m_tdel.Dispose();
                }
                m_tdel = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
