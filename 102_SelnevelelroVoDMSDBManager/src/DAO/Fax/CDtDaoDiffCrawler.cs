/*
 * Scans a directory tree for files ending in .iwfu, stages each one with its last-write time in a
 * temporary table, then runs three diff queries and applies the inserts, updates and deletes they
 * return to the send-history records in batched ReadCommitted transactions. diffCrawler drives the
 * work as a resumable state machine on RunState. FindBefore clears the temp table and opens the
 * scan root, FindStart fills the temp table, CompareTempStart applies the differences, and
 * Complete hands the gathered notifications to the crawl XML manager and clears the temp table
 * again. A stop during the find stages leaves RunState where it was, so the next call resumes
 * there. The compare stage moves to Complete even when stopped or failing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Threading;

using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using DtParamItemInfo = Selnevel.elroVo.DMS.DBManager.Fax.CDtDbmItemInfo;
using DtFindData = Selnevel.elroVo.DMS.DBManager.Utility.CDtFindData;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// Reuses one command object per statement from the fields below, setting its Parameters for
    /// each row before executing it inside a connected scope.
    /// </summary>
    public class CDtDaoDiffCrawler : CDtDaoNewCrawler
    {
        #region Constructor

        /// <summary>
        /// Full-crawl mode: IsSpot is false, so compare also runs the delete pass.
        /// </summary>
        public CDtDaoDiffCrawler(string dir)
            : base(dir)
        {
            IsSpot = false;
        }

        /// <summary>
        /// Spot mode, with findDir passed to the base crawler. compare runs only the insert and
        /// update passes. Lock, access and not-found errors on a row are handed to
        /// CDtNotificationTimer rather than logged.
        /// </summary>
        public CDtDaoDiffCrawler(string dir, string findDir) : base(dir, findDir)
        {
            IsSpot = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by the constructors. Read by compare, insertCore, updateCore and the
        /// find-result log line.
        /// </summary>
        protected Boolean IsSpot { get; set; }

        #endregion

        #region implements CDtAbstractDaoCrawler

        /// <summary>
        /// Brackets the whole diff run with Notification.Start and Stop. The finally block makes
        /// sure Stop and the end log run even when diffCrawler throws. The connection string is
        /// logged only when con is not null.
        /// </summary>
        protected internal override Int32 ExecuteInnerTran(DbConnection con)
        {
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}", this.GetType().Name, (con != null) ? con.ConnectionString : "null");
            try
            {
                Notification.Start();
                return diffCrawler(con);
            }
            finally
            {
                Notification.Stop();
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        #endregion

        #region Steps

        /// <summary>
        /// Returns the sum of rows written by the stages that ran in this call, or the negative
        /// value from findRootTemp when the scan root cannot be opened. The stages are separate if
        /// blocks rather than else-if, so a block that sets RunState lets the next block run in the
        /// same call. For example, starting at FindBefore with no stop, all four stages run in
        /// sequence.
        /// </summary>
        protected Int32 diffCrawler(DbConnection con)
        {
            Int32 ret = 0;
            // A stop requested before entry leaves RunState and NotifyList untouched.
            if (IsStop)
            {
                return ret;
            }
            using (CDtStopWatch.StopWatch(DbName + ", Crawler Diff FindFirst"))
            {
                try
                {
                    if (this.RunState == State.FindBefore)
                    {
                        // Clears staged rows from any earlier run before a fresh scan. This
                        // happens only from FindBefore, so resuming at FindStart keeps the rows
                        // already staged.
                        deleteTemp(con);
                        ret = findRootTemp();
                        // -1 means Find.Root failed. RunState stays FindBefore, so the next call
                        // starts over.
                        if (ret < 0)
                        {
                            return ret;
                        }
                        // Stopping right after the root was opened leaves RunState at FindStart.
                        if (IsStop)
                        {
                            return ret;
                        }
                    }
                    if (this.RunState == State.FindStart)
                    {
                        s_log.LogPerformanceStart("Diff Crawler At Find Start ret={0}", ret);
                        // Adds the number of temp rows staged. RunState moves to CompareTempStart
                        // only if the scan was not stopped.
                        ret += findNextTemp(con);
                        s_log.LogPerformanceEnd("Diff Crawler At Find End ret={0}", ret);
                    }
                    using (CDtStopWatch.StopWatch(DbName + ", Crawler Diff Compare"))
                    {
                        if (this.RunState == State.CompareTempStart)
                        {
                            s_log.LogPerformanceStart("Diff Crawler At Compare Start ret={0}", ret);
                            // compare always sets RunState to Complete in its finally block, so
                            // the Complete block below runs in this same call unless compare
                            // threw.
                            ret += compare(con);
                            s_log.LogPerformanceEnd("Diff Crawler At Compare End ret={0}", ret);
                        }
                    }
                    if (this.RunState == State.Complete)
                    {
                        // Publishes the notifications still in NotifyList, including those from
                        // the last partial insert or update batch, together with ActiveSpan, then
                        // empties the temp table.
                        CDtXmlManager.GetInstance(Dir, DtXmlType.Crawl).AddNotifyInfoList(NotifyList, ActiveSpan);
                        deleteTemp(con);
                    }
                }
                finally
                {
                    // Runs on every exit, so NotifyList starts empty on each call. Full batches
                    // were already handed over inside InsertRange and UpdateRange.
                    NotifyList.Clear();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns 0 and moves to FindStart when Find.Root succeeds, otherwise -1 with RunState
        /// unchanged.
        /// </summary>
        private Int32 findRootTemp()
        {
            Int32 ret = -1;
            if (Find.Root())
            {
                RunState = State.FindStart;
                ret = 0;
            }
            return ret;
        }

        /// <summary>
        /// Walks the remaining scan entries and stages them in the temp table in batches of 100,
        /// each batch in its own transaction through addTemp. Returns the number of rows actually
        /// inserted. For example, 250 matching files give batches of 100 and 100, then a final
        /// flush of 50.
        /// </summary>
        private Int32 findNextTemp(DbConnection con)
        {
            Int32 ret =  0;
            IList<DtParamItemInfo> list = new List<DtParamItemInfo>();
            // InitialDate is passed to the finder before enumeration and is reported as
            // activeStartTime in the log line below.
            Find.InitialDate = InitialDate;
            int addCount = 0;
            while (Find.Next())
            {
                // Folders and entries without a Root are skipped. getItemInfo further drops
                // anything that is not an .iwfu file.
                if (Find.Data.Root != null && !Find.Data.IsFolder)
                {
                    DtParamItemInfo info = getItemInfo(new DtFindData(Find.Data));
                    if (info != null)
                    {
                        list.Add(info);
                        addCount++;
                        // addCount mirrors list.Count and is reset with it, so each addTemp call
                        // inside the loop gets exactly 100 items.
                        if (addCount >= 100)
                        {
                            ret += addTemp(con, list);
                            addCount = 0;
                            list.Clear();
                        }
                        // The stop check sits inside the accepted-file branch, so it is only seen
                        // after a file was added to the batch.
                        if (IsStop)
                        {
                            break;
                        }
                    }
                }
            }
            // Flushes the final partial batch, also when the loop ended on a stop.
            if (addCount > 0)
            {
                ret += addTemp(con, list);
            }
            // A stopped scan stays at FindStart. The next call scans again without clearing the
            // temp table.
            if (!IsStop)
            {
                RunState = State.CompareTempStart;
            }

            // Logged through LogError regardless of outcome, so the per-run count appears in the
            // error log.
            s_log.LogError("-- {0}, {1} find next result={2} activeStartTime={3} isSpot={4} --", DbName, GetType().Name, ret, Find.InitialDate.ToShortDateString(), IsSpot);
            return ret;
        }

        /// <summary>
        /// Maps a found file to a parameter item. Only paths ending in .iwfu, compared
        /// case-insensitively, yield an item; all others return null.
        /// </summary>
        private static DtParamItemInfo getItemInfo(DtFindData i_findData)
        {
            try
            {
                if (i_findData.FullPath.EndsWith(".iwfu", StringComparison.OrdinalIgnoreCase))
                {
                    // The extension is cut off, so dir\a.iwfu becomes dir\a. LastWriteTime is read
                    // as a Windows file time through DateTime.FromFileTime, which returns local
                    // time.
                    return new DtParamItemInfo(i_findData.FullPath.Substring(0, i_findData.FullPath.Length - ".iwfu".Length)) { Modified = System.DateTime.FromFileTime(i_findData.LastWriteTime) };
                }
            }
            catch (System.Exception ex)
            {
                // Any exception, such as DateTime.FromFileTime rejecting an out-of-range value, is
                // logged, and the file is skipped by returning null.
                s_log.LogError("GetItem failed. File={0}", i_findData.FullPath);
                s_log.LogErrorException(ex);
            }
            return null;
        }

        /// <summary>
        /// Inserts one batch into the temp table within a single transaction and returns how many
        /// rows succeeded. Rows failing with a continuable DbException or any non-database
        /// exception are logged and skipped.
        /// </summary>
        private Int32 addTemp(DbConnection con, IList<DtParamItemInfo> list)
        {
            // A single-core machine pauses 100 ms per batch, so 1,000 staged files add about one
            // second of waiting.
            if (NumberOfCores <= 1)
            {
                Thread.Sleep(100);
            }

            Int32 count = 0;
            using (DbTransaction dbTran = con.BeginTransaction(IsolationLevel.ReadCommitted))
            using (InternalConnectedCmd(con, m_insertTSHM))
            {
                foreach (DtParamItemInfo info in list)
                {
                    if (IsStop)
                    {
                        break;
                    }
                    try
                    {
                        m_insertTSHM.Parameters = info;
                        InternalExecuteParam(m_insertTSHM);
                        count++;
                    }
                    catch (DbException dbe)
                    {
                        s_log.LogError("Temp insert failed. File={0}", info.FilePath);
                        // IsContinueException decides whether a database error is tolerated for
                        // this row.
                        if (CDtDaoController.IsContinueException(dbe))
                        {
                            s_log.LogError("{0}, {1} Message={2}", DbName, GetType().Name, dbe.Message);
                        }
                        else
                        {
                            // Rethrowing leaves the using block without Commit, so disposing the
                            // transaction rolls back every row of this batch.
                            throw;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // DBManager.dll は、共通ライブラリのデータベースに依存しないように Exception で catch する。
                        s_log.LogError("Temp insert failed. File={0}", info.FilePath);
                        s_log.LogErrorException(ex);
                    }
                }
                // Commits even when count is zero or the loop stopped early, keeping the rows
                // inserted so far.
                dbTran.Commit();
            }
            return count;
        }

        /// <summary>
        /// Runs the insert pass, then the update pass, then the delete pass outside spot mode.
        /// Returns their combined row count.
        /// </summary>
        private Int32 compare(DbConnection con)
        {
            Int32 ret = 0;
            try
            {
                ret += compareInsert(con);
                ret += compareUpdate(con);
                if (!IsSpot)
                {
                    ret += compareDelete(con);
                }
            }
            finally
            {
                // Complete is set even when a pass throws or IsStop cut it short, so a later call
                // does not rerun the compare passes.
                RunState = State.Complete;
            }

            s_log.LogComment(2, "{0}, {1} compare result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>
        /// Asks m_diffInsert for the items to add and writes them through InsertRange. Returns 0
        /// when stopped or when the query yields nothing.
        /// </summary>
        private Int32 compareInsert(DbConnection con)
        {
            Int32 ret = 0;
            if (IsStop)
            {
                return ret;
            }

            using (CDtStopWatch.StopWatch(DbName + ", Crawler Dif Compare Insert"))
            {
                IList<DtParamItemInfo> insertList = null;
                using (InternalConnectedCmd(con, m_diffInsert))
                {
                    insertList = InternalExecuteParam(m_diffInsert);
                }

                if (insertList == null || insertList.Count == 0)
                {
                    return ret;
                }

                ret = InsertRange(con, insertList);
            }

            s_log.LogComment(2, "{0}, {1} compare(insert) result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>
        /// Writes items in transactions of up to 101 rows, because the flush test is Count &gt; 100
        /// and a batch goes out when the 101st item is added; 250 items give 101, 101, then 48.
        /// Items whose FilePath is empty after SetFilePathFromRoot(Dir) are skipped. On IsStop it
        /// returns at once, and the collected partial batch is not written.
        /// </summary>
        protected Int32 InsertRange(DbConnection con, IList<DtParamItemInfo> insertList)
        {
            Int32 count = 0;
            if (con == null || insertList == null)
            {
                return count;
            }

            IList<DtParamItemInfo> itemList = new Collection<DtParamItemInfo>();
            foreach (DtParamItemInfo insert in insertList)
            {
                if (IsStop)
                {
                    return count;
                }

                insert.SetFilePathFromRoot(Dir);
                if (!String.IsNullOrEmpty(insert.FilePath))
                {
                    itemList.Add(insert);
                    if (itemList.Count > 100)
                    {
                        count += insertRangeCore(con, itemList);
                        itemList.Clear();
                        // After each full batch, its notifications are handed to the crawl XML
                        // manager without an ActiveSpan and then cleared. The last partial batch's
                        // notifications wait for diffCrawler's Complete stage.
                        CDtXmlManager.GetInstance(Dir, DtXmlType.Crawl).AddNotifyInfoList(NotifyList);
                        NotifyList.Clear();
                    }
                }
            }

            if (itemList.Count > 0)
            {
                count += insertRangeCore(con, itemList);
            }
            return count;
        }

        /// <summary>
        /// Opens one transaction for the batch and connects every command InsertSendHistory may
        /// use, so each insertCore call runs inside it. It commits and records Created
        /// notifications by FaxFileName only when at least one row succeeded. With zero successes,
        /// the transaction is disposed uncommitted.
        /// </summary>
        private Int32 insertRangeCore(DbConnection con, IList<DtParamItemInfo> insertList)
        {
            Int32 count = 0;
            // Sleep(0) yields the rest of the time slice on a single-core machine. Unlike addTemp,
            // there is no fixed delay.
            if (NumberOfCores <= 1)
            {
                Thread.Sleep(0);
            }

            using (DbTransaction dbTran = con.BeginTransaction(IsolationLevel.ReadCommitted))
            using (InternalConnectedCmd(con, SelectLSHId))
            using (InternalConnectedCmd(con, SelectLastRId))
            using (InternalConnectedCmd(con, SelectSHMJhdId))
            using (InternalConnectedCmd(con, InsertSHM))
            using (InternalConnectedCmd(con, InsertSHMResend))
            using (InternalConnectedCmd(con, InsertSH))
            using (InternalConnectedCmd(con, InsertR))
            using (InternalConnectedCmd(con, InsertRM))
            using (InternalConnectedCmd(con, InsertSHS))
            using (InternalConnectedCmd(con, DeleteSH))
            {

                IList<String> fileNameList = new Collection<String>();
                foreach (DtParamItemInfo insert in insertList)
                {
                    if (IsStop) break;
                    if (insertCore(con, insert))
                    {
                        count++;
                        fileNameList.Add(insert.FaxFileName);
                    }
                }

                if (count > 0)
                {
                    dbTran.Commit();
                    SetNotifyList(fileNameList, DtUpdateType.Created);
                }
            }
            return count;
        }

        /// <summary>
        /// Fills the item's properties and inserts its history records; true means the row counts
        /// as inserted. Non-continuable database errors propagate and abort the batch transaction.
        /// Everything else is logged and returns false.
        /// </summary>
        private Boolean insertCore(DbConnection con, DtParamItemInfo insert)
        {
            try
            {
                // A failure while filling properties lands in the generic catch below, and the
                // item counts as not inserted.
                insert.SetAllProperties();
                return InsertSendHistory(con, insert);
            }
            catch (DbException dbException)
            {
                s_log.LogError("Insert failed. File={0}", insert.FilePath);
                if (CDtDaoController.IsContinueException(dbException))
                {
                    s_log.LogError("{0}, {1} Message={2}", DbName, GetType().Name, dbException.Message);
                }
                else
                {
                    throw;
                }
            }
            catch (System.Exception ex)
            {
                // DBManager.dll は、共通ライブラリのデータベースに依存しないように Exception で catch する。
                s_log.LogError("Insert failed. File={0}", insert.FilePath);
                // In spot mode, the four access-related exception types are not logged as errors.
                // The path is passed to CDtNotificationTimer with Created instead.
                if (IsSpot)
                {
                    if (ex is CDtUnauthorizedAccessException
                        || ex is CDtItemLockedException
                        || ex is CDtItemNotFoundException
                        || ex is CDtAccessDeniedException)
                    {
                        CDtNotificationTimer.Instance.SetNotify(insert.FilePath, DtUpdateType.Created);
                    }
                    else
                    {
                        s_log.LogErrorException(ex);
                    }
                }
                else
                {
                    s_log.LogErrorException(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Same flow as compareInsert, using m_diffUpdate and UpdateRange.
        /// </summary>
        private Int32 compareUpdate(DbConnection con)
        {
            Int32 ret = 0;
            if (IsStop)
            {
                return ret;
            }

            using (CDtStopWatch.StopWatch(DbName + ", Crawler Dif Compare Update"))
            {
                IList<DtParamItemInfo> updateList = null;
                using (InternalConnectedCmd(con, m_diffUpdate))
                {
                    updateList = InternalExecuteParam(m_diffUpdate);
                }

                if (updateList == null || updateList.Count == 0)
                {
                    return ret;
                }

                ret = UpdateRange(con, updateList);
            }

            s_log.LogComment(2, "{0}, {1} compare(update) result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>
        /// Mirrors InsertRange, including the 101-item batches, path resolution against Dir,
        /// skipping of empty paths and publishing of notifications after each full batch.
        /// </summary>
        protected Int32 UpdateRange(DbConnection con, IList<DtParamItemInfo> updateList)
        {
            Int32 count = 0;
            if (con == null || updateList == null)
            {
                return count;
            }

            IList<DtParamItemInfo> itemList = new Collection<DtParamItemInfo>();
            foreach (DtParamItemInfo update in updateList)
            {
                if (IsStop)
                {
                    return count;
                }

                update.SetFilePathFromRoot(Dir);
                if (!String.IsNullOrEmpty(update.FilePath))
                {
                    itemList.Add(update);
                    if (itemList.Count > 100)
                    {
                        count += updateRangeCore(con, itemList);
                        itemList.Clear();
                        CDtXmlManager.GetInstance(Dir, DtXmlType.Crawl).AddNotifyInfoList(NotifyList);
                        NotifyList.Clear();
                    }
                }
            }

            if (itemList.Count > 0)
            {
                count += updateRangeCore(con, itemList);
            }
            return count;
        }

        /// <summary>
        /// Connects the select and update commands for one transaction. It commits and queues
        /// Update notifications only if updateCore reported at least one change. Items whose
        /// Modified time matched the stored row return false and are not counted.
        /// </summary>
        private Int32 updateRangeCore(DbConnection con, IList<DtParamItemInfo> updateList)
        {
            Int32 count = 0;
            if (NumberOfCores <= 1)
            {
                Thread.Sleep(0);
            }

            using (DbTransaction dbTran = con.BeginTransaction(IsolationLevel.ReadCommitted))
            using (InternalConnectedCmd(con, m_selectSHM))
            using (InternalConnectedCmd(con, m_updateSHS))
            using (InternalConnectedCmd(con, m_updateSH))
            using (InternalConnectedCmd(con, m_updateSHM))
            {
                IList<String> fileNameList = new Collection<String>();
                foreach (DtParamItemInfo update in updateList)
                {
                    if (IsStop) break;
                    if (updateCore(con, update))
                    {
                        count++;
                        fileNameList.Add(update.FaxFileName);
                    }
                }

                if (count > 0)
                {
                    dbTran.Commit();
                    SetNotifyList(fileNameList, DtUpdateType.Update);
                }
            }
            return count;
        }

        /// <summary>
        /// Same error handling as insertCore, but the timer notification in spot mode uses Update.
        /// </summary>
        private Boolean updateCore(DbConnection con, DtParamItemInfo update)
        {
            try
            {
                return updateSendHistory(con, update);
            }
            catch (DbException dbException)
            {
                s_log.LogError("Update failed. File={0}", update.FilePath);
                if (CDtDaoController.IsContinueException(dbException))
                {
                    s_log.LogError("{0}, {1} Message={2}", DbName, GetType().Name, dbException.Message);
                }
                else
                {
                    throw;
                }
            }
            catch (System.Exception ex)
            {
                // DBManager.dll は、共通ライブラリのデータベースに依存しないように Exception で catch する。
                s_log.LogError("Compare Update failed. File={0}", update.FilePath);
                if (IsSpot)
                {
                    if (ex is CDtUnauthorizedAccessException
                        || ex is CDtItemLockedException
                        || ex is CDtItemNotFoundException
                        || ex is CDtAccessDeniedException)
                    {
                        CDtNotificationTimer.Instance.SetNotify(update.FilePath, DtUpdateType.Update);
                    }
                    else
                    {
                        s_log.LogErrorException(ex);
                    }
                }
                else
                {
                    s_log.LogErrorException(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the stored management row by FaxFileName. With no row, the item is inserted as
        /// new. With a row whose Modified equals the item's Modified after SetModified, nothing is
        /// written and false is returned. Otherwise the history, recipient, summary and management
        /// rows are rewritten.
        /// </summary>
        private Boolean updateSendHistory(DbConnection con, DtParamItemInfo impl)
        {
            if (impl == null)
            {
                throw new ArgumentNullException("impl");
            }

            DtParamItemInfo selected = null;

            // The select reuses m_selectSHM's own parameter object and sets only FileName, while
            // the other commands get the whole item as Parameters.
            m_selectSHM.Parameters.FileName = impl.FaxFileName;
            selected = InternalExecuteParam(m_selectSHM);

            if (null == selected)
            {
                return InsertSendHistory(con, impl);
            }

            impl.SetModified();

            // Any difference, earlier or later, triggers the update.
            if (impl.Modified.CompareTo(selected.Modified) == 0)
            {
                return false;
            }

            // Copying the stored id ties the following commands to the existing record.
            impl.FaxSendHistoryId = selected.FaxSendHistoryId;
            impl.SetUpdatableProperties();

            // The send-history row is rewritten only when a completion time is present.
            if (impl.FaxCompletionTime != null)
            {
                m_updateSH.Parameters = impl;
                InternalExecuteParam(m_updateSH);
            }

            // Recipients are replaced, not merged: existing recipient-management rows are deleted,
            // and InsertRecipient writes the item's current recipients. The commands needed for
            // this are connected only within this block.
            if (impl.FaxRecipientCount > 0)
            {
                using (InternalConnectedCmd(con, m_deleteRM))
                using (InternalConnectedCmd(con, SelectLastRId))
                using (InternalConnectedCmd(con, InsertR))
                using (InternalConnectedCmd(con, InsertRM))
                {
                    m_deleteRM.Parameters = impl;
                    InternalExecuteParam(m_deleteRM);
                    InsertRecipient(con, impl);
                }
            }

            // Summary and management rows are updated for every changed item, whatever the
            // completion time or recipient count.
            m_updateSHS.Parameters = impl;
            InternalExecuteParam(m_updateSHS);

            m_updateSHM.Parameters = impl;
            InternalExecuteParam(m_updateSHM);

            return true;
        }

        /// <summary>
        /// Gathers m_diffDelete results in batches of exactly 100, since the test here is &gt;= 100
        /// unlike the insert and update paths, and removes each batch through Delete. On IsStop it
        /// returns with the pending batch unwritten.
        /// </summary>
        private int compareDelete(DbConnection con)
        {
            Int32 ret = 0;
            if (IsStop)
            {
                return ret;
            }

            using (CDtStopWatch.StopWatch(DbName + ", Crawler Dif Compare Delete"))
            {
                IList<DtParamItemInfo> deleteList = null;
                using (InternalConnectedCmd(con, m_diffDelete))
                {
                    deleteList = InternalExecuteParam(m_diffDelete);
                }

                if (deleteList == null || deleteList.Count == 0)
                {
                    return ret;
                }

                IList<DtParamItemInfo> itemList = new Collection<DtParamItemInfo>();
                foreach (DtParamItemInfo delete in deleteList)
                {
                    if (IsStop)
                    {
                        return ret;
                    }

                    try
                    {
                        itemList.Add(delete);
                    }
                    catch (System.Exception ex)
                    {
                        // DBManager.dll は、共通ライブラリのデータベースに依存しないように Exception で catch する。
                        s_log.LogError("Compare delete failed. File={0}", delete.FilePath);
                        s_log.LogErrorException(ex);
                        continue;
                    }

                    if (itemList.Count >= 100)
                    {
                        ret += Delete(con, itemList);
                        itemList.Clear();
                    }
                }

                if (itemList.Count > 0)
                {
                    ret += Delete(con, itemList);
                }
            }

            s_log.LogComment(2, "{0}, {1} compare(delete) result={2}", DbName, GetType().Name, ret);
            return ret;
        }

        /// <summary>
        /// Deletes each item through DeleteSH in one transaction and commits only if at least one
        /// row succeeded. It then records a Deleted notification with a null file-name list. Error
        /// handling follows addTemp: continuable database errors are logged, and others propagate
        /// and roll back the batch.
        /// </summary>
        protected Int32 Delete(DbConnection con, IList<DtParamItemInfo> deleteList)
        {
            if (NumberOfCores <= 1)
            {
                Thread.Sleep(0);
            }

            Int32 count = 0;
            if (con == null || deleteList == null)
            {
                return count;
            }

            using (DbTransaction dbTran = con.BeginTransaction(IsolationLevel.ReadCommitted))
            using (InternalConnectedCmd(con, DeleteSH))
            {
                foreach (DtParamItemInfo delete in deleteList)
                {
                    if (IsStop) break;
                    try
                    {
                        DeleteSH.Parameters = delete;
                        InternalExecuteParam(DeleteSH);
                        count++;
                    }
                    catch (DbException dbe)
                    {
                        s_log.LogError("Delete failed. File={0}", delete.FilePath);
                        if (CDtDaoController.IsContinueException(dbe))
                        {
                            s_log.LogError("{0}, {1} Message={2}", DbName, GetType().Name, dbe.Message);
                        }
                        else
                        {
                            throw;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // DBManager.dll は、共通ライブラリのデータベースに依存しないように Exception で catch する。
                        s_log.LogError("Delete failed. File={0}", delete.FilePath);
                        s_log.LogErrorException(ex);
                    }
                }
                if (count > 0)
                {
                    dbTran.Commit();
                    SetNotifyList(null, DtUpdateType.Deleted);
                }
            }
            return count;
        }

        /// <summary>
        /// Empties the temp table. Continuable database errors are only logged, so the crawl
        /// proceeds. Other DbExceptions propagate out of diffCrawler, and non-database exceptions
        /// are not caught here.
        /// </summary>
        private void deleteTemp(DbConnection con)
        {
            try
            {
                using (InternalConnectedCmd(con, m_deleteTSHM))
                {
                    InternalExecuteParam(m_deleteTSHM);
                }
            }
            catch (DbException dbe)
            {
                if (CDtDaoController.IsContinueException(dbe))
                {
                    s_log.LogError("{0}, {1} Message={2}", DbName, GetType().Name, dbe.Message);
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        #region Data

        /// <summary>
        /// Shared by all instances.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Stages one scan result in the temp table; used by addTemp.
        /// </summary>
        private CDtFindDataInsertTempSendHistory m_insertTSHM = new CDtFindDataInsertTempSendHistory();

        /// <summary>
        /// Run once per compare pass; each returns the list of items that pass then writes.
        /// </summary>
        private CDtDiffSendHistoryInsert m_diffInsert = new CDtDiffSendHistoryInsert();
        private CDtDiffSendHistoryUpdate m_diffUpdate = new CDtDiffSendHistoryUpdate();
        private CDtDiffSendHistoryDelete m_diffDelete = new CDtDiffSendHistoryDelete();

        /// <summary>
        /// Used by updateSendHistory and updateRangeCore. The recipient delete is connected only
        /// inside updateSendHistory.
        /// </summary>
        private CDtSelectSendHistoryManagement m_selectSHM = new CDtSelectSendHistoryManagement();
        private CDtUpdateSendHistorySummary m_updateSHS = new CDtUpdateSendHistorySummary();
        private CDtUpdateSendHistory m_updateSH = new CDtUpdateSendHistory();
        private CDtUpdateSendHistoryManagement m_updateSHM = new CDtUpdateSendHistoryManagement();
        private CDtDeleteRecipientManagement m_deleteRM = new CDtDeleteRecipientManagement();

        /// <summary>
        /// Run by deleteTemp at the start of a fresh scan and after the Complete stage.
        /// </summary>
        private CDtDeleteTemp m_deleteTSHM = new CDtDeleteTemp();
        #endregion

        #region Methods

        /// <summary>
        /// Disposes and nulls every command this class holds before the base class releases its
        /// own. The null checks make a repeated call skip commands already released.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if(m_insertTSHM != null) m_insertTSHM.Dispose();
                m_insertTSHM = null;

                if (m_diffInsert != null) m_diffInsert.Dispose();
                m_diffInsert = null;
                if (m_diffUpdate != null) m_diffUpdate.Dispose();
                m_diffUpdate = null;
                if (m_diffDelete != null) m_diffDelete.Dispose();
                m_diffDelete = null;

                if (m_selectSHM != null) m_selectSHM.Dispose();
                m_selectSHM = null;
                if (m_updateSHM != null) m_updateSHM.Dispose();
                m_updateSHM = null;
                if (m_updateSH != null) m_updateSH.Dispose();
                m_updateSH = null;
                if (m_updateSHS != null) m_updateSHS.Dispose();
                m_updateSHS = null;
                if (m_deleteRM != null) m_deleteRM.Dispose();
                m_deleteRM = null;

                if (m_deleteTSHM != null) m_deleteTSHM.Dispose();
                m_deleteTSHM = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
