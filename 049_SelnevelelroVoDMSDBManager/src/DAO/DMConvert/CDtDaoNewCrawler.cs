/*
 * Walks a directory tree through the inherited Find enumerator and copies each entry it finds into
 * the TempFolder and TempDocument tables. ExecuteInnerTran logs around newCrawler. newCrawler
 * registers the root folder once while RunState is FindBefoer, then drains Find.Next in batches
 * while RunState is FindStart. addTemp writes each batch in its own ReadCommitted transaction,
 * reusing the two insert commands held as fields for every row. RunState and IsStop come from the
 * base class, and a stopped run leaves RunState at FindStart, so a later call skips the root step
 * and goes straight to findNext.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Selnevel.elroVo.DMS.DBManager.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    public class CDtDaoNewCrawler : CDtAbstractDaoCrawler
    {
        /// <summary>
        /// Static, so one logger instance is shared by every crawler of this class.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        /// <summary>
        /// Folder insert command, used both for the root folder and for folders inside batches;
        /// Dispose releases it.
        /// </summary>
        private CDtFindDataInsertFolder m_insFolder = new CDtFindDataInsertFolder();
        private CDtFindDataInsertDoc m_insDoc = new CDtFindDataInsertDoc();

        public CDtDaoNewCrawler(string dir) : base(dir) { }

        /// <summary>
        /// Returns the row count from newCrawler; the finally writes the end log even when
        /// newCrawler throws.
        /// </summary>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}"
                , GetType().Name, (con != null) ? con.ConnectionString : "null");

            try
            {
                return newCrawler(con);
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>新規取得	FindFirst/NextでTempFolder/TempDocumentテーブルに情報を登録する</summary>
        private int newCrawler(DbConnection con)
        {
            // Running total: the root result plus whatever findNext adds.
            int i = 0; // 戻り値

            if (IsStop) { return i; } // 途中終了指示があったときは処理しない

            // 調査用にストップウォッチログ
            using (CDtStopWatch.StopWatch(DbName + ", Crawler New FindFirst"))
            {
                // FindBefoer means the root has not been registered yet.
                if (RunState == State.FindBefoer)
                {
                    // ルートフォルダ登録
                    i = findRoot(con);
                    // findRoot returns -1 when Find.Root finds nothing, so a run with no root
                    // returns -1 and never calls findNext.
                    if (i < 1)
                    {
                        return i; // 何も登録していなければ終了
                    }

                    // 途中終了指示があったときは処理しない
                    if (IsStop) { return i; }
                }

                // ルートを登録した場合は、次のデータを取得する。
                if (RunState == State.FindStart)
                {
                    // Reached right after a successful root registration, and also on a later call
                    // resumed after a stop.
                    i += findNext(con);
                }
            }
            return i;
        }

        /// <summary>ルートフォルダ登録処理</summary>
        private int findRoot(DbConnection con)
        {
            // Stays -1 when Find.Root returns false, which makes newCrawler stop early.
            int ret = -1;

            using (DbTransaction tr = con.BeginTransaction(IsolationLevel.ReadCommitted))
            {
                using (InternalConnectedCmd(con, m_insFolder))
                {
                    if (Find.Root())
                    {
                        m_insFolder.Parameters = Find.Data;
                        ret = InternalExecuteParam(m_insFolder);

                        // Set only in the success branch, so when Find.Root returns false the
                        // state stays FindBefoer and the root is tried again on the next call.
                        RunState = State.FindStart; // 検索継続中にしておく
                        tr.Commit();
                    }
                }
            }

            s_log.LogComment(2, "{0}, {1} find root result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>ファイル登録処理</summary>
        private int findNext(DbConnection con)
        {
            int ret = 0;
            // Entries waiting for the next batch write.
            IList<CDtFindData> list = new List<CDtFindData>();
            int cnt = 0;
            while (Find.Next())
            {
                // Entries without a Root are skipped and do not count toward the batch size.
                if (Find.Data.Root == null)
                {
                    continue;
                }

                // Stores a new CDtFindData built from Find.Data, so the list does not hold the
                // enumerator's current object.
                var data = new CDtFindData(Find.Data);
                list.Add(data);

                cnt++;
                // Flushes every 1000 counted entries; for example 2500 entries give batches of
                // 1000, 1000 and then 500 written after the loop.
                if (cnt >= 1000)
                {
                    ret += addTemp(con, list);
                    cnt = 0;
                    list = new List<CDtFindData>();
                }

                // 中止
                if (IsStop) { break; }
            }

            // コミットされない分の処理
            if (cnt > 0)
            {
                // Writes the remainder, including after a stop, so entries already read from Find
                // are still stored.
                ret += addTemp(con, list);
            }

            // Complete is set only when Next ran out without a stop; after a stop the state stays
            // FindStart.
            if (!IsStop)
            {
                RunState = State.Complete;
            }

            s_log.LogComment(2, "{0}, {1} find next result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>テンポラリテーブルへの登録</summary>
        // @param[in]　list    転送実体　転送データ
        private int addTemp(DbConnection con, IList<CDtFindData> list)
        {
            // Folders are counted by the value InternalExecuteParam returns, and documents are
            // counted as one each.
            int ret = 0;

            s_log.LogComment(3, "check findfirst performance");

            // The whole batch shares one transaction, so if any insert throws, Commit is not
            // reached and none of that batch's rows are committed.
            using (DbTransaction tr = con.BeginTransaction(IsolationLevel.ReadCommitted))
            {
                using (InternalConnectedCmd(con, m_insFolder))
                using (InternalConnectedCmd(con, m_insDoc))
                {
                    foreach (var data in list)
                    {
                        if (data.IsFolder)
                        {
                            // フォルダ登録
                            m_insFolder.Parameters = data;
                            ret += InternalExecuteParam(m_insFolder);
                        }
                        else
                        {
                            // ドキュメント登録
                            var hasExtended = CDtCrawler.NeedGetExtended(data);

                            m_insDoc.Parameters = data;
                            // Must be set before execution, because SetDbParameters reads it to
                            // choose the extended-info state.
                            m_insDoc.HasExtended = hasExtended;
                            InternalExecuteParam(m_insDoc);
                            // Counts one row whatever InternalExecuteParam returned.
                            ret++;
                        }
                    }
                    tr.Commit();
                }
            }
            return ret;
        }

        /// <summary>
        /// Only explicit disposal releases the two commands; nulling them makes a repeated call
        /// skip them, and the base Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_insDoc != null) { m_insDoc.Dispose(); }
                m_insDoc = null;
                if (m_insFolder != null) { m_insFolder.Dispose(); }
                m_insFolder = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Maps one CDtFindData to the document insert parameters; the caller sets HasExtended per row.
    /// </summary>
    public class CDtFindDataInsertDoc : CDtAbstractInsertDoc<CDtFindData>
    {
        public CDtFindDataInsertDoc() : base() { }

        /// <summary>
        /// Returns null, so Parameters must be assigned before execution, as addTemp does.
        /// </summary>
        protected override CDtFindData NewParameters()
        {
            return null;
        }

        private bool m_hasExtended;

        public bool HasExtended
        {
            get { return m_hasExtended; }
            set { m_hasExtended = value; }
        }

        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtFindData parameters)
        {
            if (dbParameters == null) { throw new System.ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new System.ArgumentNullException("parameters"); }

            // Every slot is written as a number minus this offset; for example 20 - 1 gives slot
            // 19.
            const int paramModify = 1; // パラメターインデックスがIWFを開いたが外れる数
            // Slots 0 to 12 and 19 to 21 are written; slots 13 to 18 are left as they are.
            dbParameters[0].Value = parameters.Parent;
            dbParameters[2 - paramModify].Value = parameters.FileName;
            dbParameters[3 - paramModify].Value = parameters.Name;
            dbParameters[4 - paramModify].Value = parameters.ExtensionWithoutDot;
            dbParameters[5 - paramModify].Value = parameters.FileAttributes;
            dbParameters[6 - paramModify].Value = parameters.FileSize;
            dbParameters[7 - paramModify].Value = parameters.CreationTime;
            dbParameters[8 - paramModify].Value = parameters.LastWriteTime;
            // Slots 8 and 9 here and slots 10 to 12 below are cleared to null.
            dbParameters[9 - paramModify].Value = null;
            dbParameters[10 - paramModify].Value = null;

            // Slot 19 receives NotProcessed when NeedGetExtended returned true and ExtendedNoRetry
            // otherwise, stored as a long.
            if (HasExtended)
            {
                dbParameters[20 - paramModify].Value = (long) DtExtendedInfoState.NotProcessed;
            }
            else
            {
                dbParameters[20 - paramModify].Value = (long) DtExtendedInfoState.ExtendedNoRetry;
            }

            dbParameters[11 - paramModify].Value = null;
            dbParameters[12 - paramModify].Value = null;
            dbParameters[13 - paramModify].Value = null;
            
            // 検索フィールド格納値追加
            dbParameters[21 - paramModify].Value = CIwString.ToSearchNormalize(parameters.FileName);
            // Slots 20 and 21 hold the search-normalized FileName and ExtensionWithoutDot.
            dbParameters[22 - paramModify].Value = CIwString.ToSearchNormalize(parameters.ExtensionWithoutDot);
        }
    }

    /// <summary>
    /// Maps one CDtFindData to the folder insert parameters, both for the root and for folders in
    /// batches.
    /// </summary>
    public class CDtFindDataInsertFolder : CDtAbstractInsertFolder<CDtFindData>
    {
         public CDtFindDataInsertFolder() : base() { }

        protected override CDtFindData NewParameters()
        {
             return null;
        }

        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtFindData parameters)
        {
            if (dbParameters == null) { throw new System.ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new System.ArgumentNullException("parameters"); }

            const int paramModify = 1; // パラメターインデックスがIWFを開いたが外れる数

            // Fills slots 0 to 7 in order; unlike the document command, FullPath is stored and
            // Parent is not.
            dbParameters[1 - paramModify].Value = parameters.FileName;
            dbParameters[2 - paramModify].Value = parameters.Name;
            dbParameters[3 - paramModify].Value = parameters.FullPath;
            dbParameters[4 - paramModify].Value = parameters.FileAttributes;
            dbParameters[5 - paramModify].Value = parameters.CreationTime;
            dbParameters[6 - paramModify].Value = parameters.LastWriteTime;
            dbParameters[7 - paramModify].Value = null; // 通知日時は使われないので、nullに
            dbParameters[8 - paramModify].Value = CIwString.ToSearchNormalize(parameters.FileName); // 全文+(再)With文対応
        }
    }
}
