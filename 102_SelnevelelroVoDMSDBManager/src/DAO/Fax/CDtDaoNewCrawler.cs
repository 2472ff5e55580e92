/*
 * Crawls a fax data directory for .iwfu files and writes each one into the database as a send
 * history, together with its management, recipient and summary rows, then queues change
 * notifications for them. ExecuteInnerTran brackets the work with notification start and stop and
 * calls newCrawler, which advances RunState. findRoot locates the root, findNext walks the files
 * in batches of 1000, and each batch goes through add and addCore inside one transaction.
 * InsertSendHistory, InsertRecipient and checkDuplicated run the DAO commands held in the fields,
 * which add binds to the connection for each batch. Notifications accumulate in NotifyList and are
 * handed to the crawl XML manager after each full batch and when the crawl completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Globalization;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    using Exception = System.Exception;
    /// <summary>
    /// New（送信完了時）用のCrawler
    /// </summary>
    public class CDtDaoNewCrawler : CDtAbstractDaoCrawler
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// DAO objects reused for every item; add binds all of them to the connection for one
        /// batch, and Dispose releases them.
        /// </summary>
        private CDtSelectLastSendHistoryId m_selectLSHId = new CDtSelectLastSendHistoryId();
        private CDtSelectLastRecipientId m_selectLastRId = new CDtSelectLastRecipientId();
        private CDtSelectSendHistoryManagementByJhdId m_selectSHMJhdId = new CDtSelectSendHistoryManagementByJhdId();
        private CDtInsertSendHistoryManagement m_insertSHM = new CDtInsertSendHistoryManagement();
        private CDtInsertSendHistoryManagementByResend m_insertSHMResend = new CDtInsertSendHistoryManagementByResend();
        private CDtInsertSendHistory m_insertSH = new CDtInsertSendHistory();
        private CDtInsertRecipient m_insertR = new CDtInsertRecipient();
        private CDtInsertRecipientManagement m_insertRM = new CDtInsertRecipientManagement();
        private CDtInsertSendHistorySummary m_insertSHS = new CDtInsertSendHistorySummary();
        private CDtDeleteSendHistory m_deleteSH = new CDtDeleteSendHistory();

        /// <summary>
        /// Notifications of committed items; SetNotifyList fills it, and findNext and newCrawler
        /// flush it to the crawl XML manager.
        /// </summary>
        private IList<CDtNotifyInfo> m_notifyList = new Collection<CDtNotifyInfo>();


        /// <summary>
        /// Uses the same directory both for data and for the file search.
        /// </summary>
        public CDtDaoNewCrawler(string dir)
            : base(dir, dir)
        {
        }

        protected CDtDaoNewCrawler(string dir, string findDir)
            : base(dir, findDir)
        {
        }


        #region Prepare to each DAO
        #region Select
        protected internal CDtSelectLastSendHistoryId SelectLSHId
        {
            get
            {
                return this.m_selectLSHId;
            }
        }
        #endregion

        #region Select
        protected internal CDtSelectLastRecipientId SelectLastRId
        {
            get
            {
                return this.m_selectLastRId;
            }
        }
        #endregion

        #region Select
        protected internal CDtSelectSendHistoryManagementByJhdId SelectSHMJhdId
        {
            get
            {
                return this.m_selectSHMJhdId;
            }
        }
        #endregion

        #region Insert SendHistoryManagement
        protected internal CDtInsertSendHistoryManagement InsertSHM
        {
            get
            {
                return this.m_insertSHM;
            }
        }
        #endregion

        #region Insert SendHistoryManagementByResend
        protected internal CDtInsertSendHistoryManagementByResend InsertSHMResend
        {
            get
            {
                return this.m_insertSHMResend;
            }
        }
        #endregion

        #region Insert SendHistory
        /// <summary>
        /// 送信履歴情報登録DAO
        /// </summary>
        protected internal CDtInsertSendHistory InsertSH
        {
            get
            {
                return this.m_insertSH;
            }
        }
        #endregion

        #region Insert Recipient
        /// <summary>
        /// 宛先情報登録DAO
        /// </summary>
        protected internal CDtInsertRecipient InsertR
        {
            get
            {
                return this.m_insertR;
            }
        }
        #endregion

        #region Insert RecipientManagement
        /// <summary>
        /// 宛先情報管理登録DAO
        /// </summary>
        protected internal CDtInsertRecipientManagement InsertRM
        {
            get
            {
                return this.m_insertRM;
            }
        }
        #endregion

        #region Insert SendHistorySummary
        /// <summary>
        /// 送信履歴サマリ情報登録DAO
        /// </summary>
        protected internal CDtInsertSendHistorySummary InsertSHS
        {
            get
            {
                return this.m_insertSHS;
            }
        }
        #endregion

        #region Delete SendHistory
        protected internal CDtDeleteSendHistory DeleteSH
        {
            get
            {
                return this.m_deleteSH;
            }
        }
        #endregion
        #endregion


        #region Execute
        protected internal IList<CDtNotifyInfo> NotifyList
        {
            get
            {
                return this.m_notifyList;
            }
        }

        /// <summary>
        /// Returns the number of send histories inserted, or -1 when the finder root is not found.
        /// </summary>
        int newCrawler(DbConnection con)
        {
            int result = 0;

            // A crawl that is stopped, including one before Initialize or Start, returns 0 without
            // doing any work.
            if (this.IsStop) return result;

            using (CDtStopWatch.StopWatch(this.DbName + ", Crawler New FindFirst"))
            {
                try
                {
                    #region Find Root
                    // Only the first call walks to the root; a crawl stopped inside findNext
                    // leaves RunState at FindStart, so the next call goes straight to findNext.
                    if (this.RunState == State.FindBefore)
                    {
                        result = this.findRoot();
                        if (result < 0) return result;  // 異常終了

                        if (this.IsStop) return result;    // 中断
                    }
                    #endregion


                    #region Find Start
                    if (this.RunState == State.FindStart)
                    {
                        s_log.LogPerformanceStart("New Crawler At Find Start ret={0}", result);
                        result += this.findNext(con);

                        s_log.LogPerformanceEnd("New Crawler At Find End ret={0}", result);
                    }
                    #endregion


                    #region Notification
                    // Complete is reached only when findNext ended without a stop; the remaining
                    // notifications are then handed over together with the active span.
                    if (this.RunState == State.Complete)
                    {
                        CDtXmlManager.GetInstance(this.Dir, DtXmlType.Crawl).
                            AddNotifyInfoList(this.NotifyList, ActiveSpan);
                    }
                    #endregion
                }
                finally
                {
                    // Runs on success, on a stop and on an exception, so notifications not handed
                    // over above are discarded and never carried into the next call.
                    this.NotifyList.Clear();
                }
            }

            return result;
        }
        int findRoot()
        {
            int result = -1;    // 異常終了

            if (this.Find.Root())   // ディレクトリ存在確認も込み
            {
                this.RunState = State.FindStart;
                result = 0; // 正常終了
            }

            return result;
        }
        /// <summary>
        /// 次のフォルダ取得
        /// </summary>
        /// <param name="con">DB接続</param>
        /// <returns>追加件数</returns>
        int findNext(DbConnection con)
        {
            int result = 0;

            IList<CDtDbmItemInfo> list = new List<CDtDbmItemInfo>();

            // Hands the cutoff date set by Initialize to the finder before iteration starts.
            this.Find.InitialDate = this.InitialDate;
            int i = 0;
            while (this.Find.Next())
            {
                if (this.IsStop) break;     // 中断
                // Folders and entries without a root are skipped; getItemInfo then keeps only
                // .iwfu files.
                if (this.Find.Data.Root != null && !this.Find.Data.IsFolder)     // 取込処理
                {
                    #region ItemInfoを作成
                    CDtDbmItemInfo impl = getItemInfo(new CDtFindData(this.Find.Data));
                    #endregion


                    #region 登録処理
                    if (impl != null)
                    {
                        list.Add(impl);
                        ++i;

                        // Every 1000 items are written in their own transaction: 2500 files give
                        // batches of 1000 and 1000, then 500 after the loop. The notifications of
                        // each committed batch are flushed at once.
                        if (i >= 1000)    // 一部登録
                        {
                            result += add(con, list);
                            i = 0;
                            list.Clear();

                            CDtXmlManager.GetInstance(this.Dir, DtXmlType.Crawl).
                                AddNotifyInfoList(this.NotifyList);
                            this.NotifyList.Clear();
                        }
                    }
                    #endregion
                }
            }

            // After a stop the partial batch is still passed to add, but addCore then inserts
            // nothing and commits nothing.
            if (i > 0)
            {
                result += add(con, list);
            }

            // A stopped crawl keeps the FindStart state, so a later call resumes here.
            if (!this.IsStop) this.RunState = State.Complete;

            // Logs the inserted count and the finder's cutoff date on every pass, whether or not
            // it completed.
            s_log.LogError("-- {0}, {1} find next result={2} activeStartTime={3} --",
                this.DbName, this.GetType().Name, result, this.Find.InitialDate.ToShortDateString());

            return result;
        }
        #region ItemInfo取得処理
        /// <summary>
        /// Builds an item only for a path that ends in .iwfu (in any case), using the path with
        /// that suffix removed, so job1.iwfu becomes job1. Modified comes from the file's last
        /// write time, read as a Windows file time. Any other path, or any exception while building
        /// the item, gives null, which findNext skips.
        /// </summary>
        static CDtDbmItemInfo getItemInfo(CDtFindData i_findData)
        {
            try
            {
                if (i_findData.FullPath.EndsWith(".iwfu", StringComparison.OrdinalIgnoreCase))
                {
                    CDtDbmItemInfo impl = new CDtDbmItemInfo(i_findData.FullPath.Substring(0, i_findData.FullPath.Length - ".iwfu".Length));
                    impl.SetAllPropertiesWithoutModified();
                    impl.Modified = System.DateTime.FromFileTime(i_findData.LastWriteTime);
                    return impl;
                }
            }
            catch (Exception e)
            {
                s_log.LogError("GetItem failed. File={0}", i_findData.FullPath);
                s_log.LogErrorException(e);
            }

            return null;
        }
        #endregion

        #region add-関連メソッド---
        int add(DbConnection con, IList<CDtDbmItemInfo> list)
        {
            // With one core, or with NumberOfCores left unset at 0, gives up the rest of the time
            // slice to other ready threads before each batch.
            if (this.NumberOfCores <= 1) System.Threading.Thread.Sleep(0);
            int result = 0;

            // All commands of the batch run while this ReadCommitted transaction is open. addCore
            // commits it only when at least one item was inserted; otherwise disposing it here
            // rolls it back.
            using (DbTransaction et = con.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
            using (this.InternalConnectedCmd(con, this.m_selectLSHId))
            using (this.InternalConnectedCmd(con, this.m_selectLastRId))
            using (this.InternalConnectedCmd(con, this.m_selectSHMJhdId))
            using (this.InternalConnectedCmd(con, this.m_insertSHM))
            using (this.InternalConnectedCmd(con, this.m_insertSHMResend))
            using (this.InternalConnectedCmd(con, this.m_insertSH))
            using (this.InternalConnectedCmd(con, this.m_insertR))
            using (this.InternalConnectedCmd(con, this.m_insertRM))
            using (this.InternalConnectedCmd(con, this.m_insertSHS))
            using (this.InternalConnectedCmd(con, this.m_deleteSH))
            {
                result = this.addCore(et, list);
            }

            return result;
        }

        /// <summary>
        /// Returns the count of items inserted. A DbException that
        /// CDtDaoController.IsContinueException accepts skips only that item; any other DbException
        /// is rethrown, which leaves the batch uncommitted. Other exceptions are logged and the
        /// loop goes on. A stop ends the loop, and names are queued for notification only after the
        /// commit.
        /// </summary>
        int addCore(DbTransaction trn, IList<CDtDbmItemInfo> list)
        {
            int result = 0;

            IList<string> notifyList = new Collection<string>();
            foreach (CDtDbmItemInfo impl in list)
            {
                if (this.IsStop) break;     // 中止
                try
                {
                    if (InsertSendHistory(trn.Connection, impl))
                    {
                        result += 1;
                        notifyList.Add(impl.FaxFileName);
                    }
                }
                catch (DbException e)
                {
                    s_log.LogError("Insert failed. File={0}", impl.FilePath);
                    if (CDtDaoController.IsContinueException(e))
                    {
                        s_log.LogError("{0}, {1} Message={2}", this.DbName, this.GetType().Name, e.Message);
                        continue;
                    }
                    throw;
                }
                catch (Exception e)
                {
                    s_log.LogError("Insert failed. File={0}", impl.FilePath);
                    s_log.LogErrorException(e);
                }
            }

            // If nothing was inserted, or the crawl stopped before the first item, nothing is
            // committed or notified.
            if (result > 0)
            {
                trn.Commit();

                SetNotifyList(notifyList, DtUpdateType.Created);
            }

            return result;
        }

        // 送信履歴情報のInsert本体
        // 宛先情報もここでInsertしてしまう
        protected bool InsertSendHistory(DbConnection con, CDtDbmItemInfo impl)
        {
            // Returns false when the item is skipped as an older duplicate or its new id cannot be
            // read back; returns true once all of its rows are written.
            if (impl == null) throw new ArgumentNullException("impl");

            // Every recipient protocol is read and converted before anything is written, so a
            // missing or out-of-range value throws while no row of this item has been inserted or
            // deleted.
            for (int p = 0; p < impl.FaxRecipientCount; ++p)
            {
                Convert.ToInt32(impl.FaxRecipientProtocolList[p], CultureInfo.InvariantCulture);
            }

            #region Init
            if (!this.checkDuplicated(impl))    // 重複データがあれば削除
            {
                return false;   // 重複しても変更後のほうが古い場合は無視
            }
            #endregion

            // 送信履歴管理情報の追加
            if (impl.IsResend)
            {
                // A resend item uses its own management insert; both paths are followed by the
                // same id read-back.
                this.m_insertSHMResend.Parameters = impl;
                this.InternalExecuteParam(this.m_insertSHMResend);
            }
            else
            {
                this.m_insertSHM.Parameters = impl;
                this.InternalExecuteParam(this.m_insertSHM);
            }
            // The new management row's id is read back right after its insert and stored on the
            // item. InsertRecipient then uses it as the SendHistoryId of each RecipientManagement
            // row.
            Int64? id = this.InternalExecuteParam(this.m_selectLSHId);
            if (id == null)
            {
                s_log.LogError("{0} SendHistoryId get failed.", impl.FaxFileName);
                return false;
            }

            impl.FaxSendHistoryId = id.Value;


            // 送信履歴情報の登録
            this.m_insertSH.Parameters = impl;
            this.InternalExecuteParam(this.m_insertSH);


            // 宛先情報の登録
            this.InsertRecipient(con, impl);


            // 送信履歴サマリ情報の登録
            this.m_insertSHS.Parameters = impl;
            this.InternalExecuteParam(this.m_insertSHS);


            return true;
        }

        //宛先情報登録
        protected bool InsertRecipient(DbConnection con, CDtDbmItemInfo impl)
        {
            #region Init
            // Handles each recipient by index, from 0 to FaxRecipientCount-1, across the parallel
            // name, number, company, department and protocol lists; always returns true.
            if (impl == null) throw new ArgumentNullException("impl");
            #endregion

            for (int i = 0; i < impl.FaxRecipientCount; ++i)
            {
                Int64? rId;

                // 存在チェックしてRecipients.RecipientIdDBから取得
                #region 以前の君
                rId = null;
                CDtSelectRecipientId.SetCommand(impl, i);
                using (CDtSelectRecipientId selRId = new CDtSelectRecipientId())
                using (this.InternalConnectedCmd(con, selRId))
                {
                    // A recipient is reused only when all five values match; otherwise a new
                    // Recipients row is inserted and its id read back. With three recipients where
                    // only the second already exists, two Recipients rows are added and three
                    // RecipientManagement rows link them to this send history.
                    selRId.Parameters.RecipientName = impl.FaxRecipientNameList[i];
                    selRId.Parameters.RecipientNumber = impl.FaxRecipientNumberList[i];
                    selRId.Parameters.RecipientCompany = impl.FaxRecipientCompanyList[i];
                    selRId.Parameters.RecipientDepartment = impl.FaxRecipientDepartmentList[i];
                    selRId.Parameters.RecipientProtocol = Convert.ToInt32(impl.FaxRecipientProtocolList[i], CultureInfo.InvariantCulture);

                    rId = this.InternalExecuteParam(selRId);
                }
                #endregion


                // 存在しなかった場合
                // Recipientsに登録してRecipientsManagementを登録して次へ
                if (!rId.HasValue)
                {
                    this.m_insertR.Parameters.Item = impl;
                    this.m_insertR.Parameters.Index = i;
                    this.InternalExecuteParam(this.m_insertR);

                    rId = this.InternalExecuteParam(this.m_selectLastRId);
                    // Without an id the recipient gets no management row, and the loop moves on to
                    // the next index.
                    if (!rId.HasValue)
                    {
                        s_log.LogError("{0} RecipientId get failed.", impl.FaxFileName);
                        continue;   // ここまで来ないが、念のため
                    }
                }

                try
                {
                    // Links the recipient to this send history; a continuable DbException skips
                    // only this link.
                    this.m_insertRM.Parameters.SendHistoryId = impl.FaxSendHistoryId;
                    this.m_insertRM.Parameters.RecipientId = rId.Value;
                    this.InternalExecuteParam(this.m_insertRM);
                }
                catch (DbException e)
                {
                    // 同じサービスコール(送信履歴ID)で同じ履歴IDを持ったものが二つ以上来たら例外が発生して
                    // ここまで来ないが、Fax.iwfuが別のプロセスから削除操作された等が原因で念のため
                    if (CDtDaoController.IsContinueException(e))
                    {
                        s_log.LogError("{0}, {1} Message={2}", this.DbName, this.GetType().Name, e.Message);
                        continue;
                    }
                    throw;
                }
            }

            return true;
        }

        // 指定ファイルを優先して重複チェック
        bool checkDuplicated(CDtDbmItemInfo impl)
        {
            // Looks up an existing history by the item's JhdId.
            this.m_selectSHMJhdId.Parameters.Item = impl;
            CDtDbmItemInfo oldImpl = this.InternalExecuteParam(this.m_selectSHMJhdId);
            if (oldImpl == null) return true;

            // 新しいほうが優先される
            if (impl.Modified.CompareTo(oldImpl.Modified) > 0)
            {
                s_log.LogError("{0}'s JhdId({1}) duplicated. Delete duplicated history({2}).",
                    impl.FaxFileName, impl.FaxJhdId, oldImpl.FaxFileName);
                this.m_deleteSH.Parameters = oldImpl;
                this.InternalExecuteParam(this.m_deleteSH);
                return true;
            }
            else
            {
                s_log.LogError("{0}'s JhdId({1}) duplicated. Modified datetime is older than duplicated history({2}).",
                    impl.FaxFileName, impl.FaxJhdId, oldImpl.FaxFileName);
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Adds one entry per name, all with the same timestamp; a null list adds a single entry
        /// whose file name is the update type's name, such as Created. Nothing is added once the
        /// crawl is stopped.
        /// </summary>
        protected internal void SetNotifyList(IList<string> i_notifyNameList, DtUpdateType i_updateType)
        {
            if (!this.IsStop)   // 中断していなくて
            {
                DateTime dt = DateTime.Now;
                if (i_notifyNameList != null)
                {
                    foreach (string notifyName in i_notifyNameList)
                    {
                        CDtNotifyInfo impl = new CDtNotifyInfo();
                        impl.FileName = notifyName;
                        impl.UpdateType = i_updateType;
                        impl.Time = dt;

                        this.NotifyList.Add(impl);
                    }
                }
                else
                {
                    CDtNotifyInfo impl = new CDtNotifyInfo();
                    impl.FileName = i_updateType.ToString();
                    impl.UpdateType = i_updateType;
                    impl.Time = dt;

                    this.NotifyList.Add(impl);
                }
            }
        }
        #endregion
        /// <summary>
        /// Notification is started before the crawl and stopped in finally, even on an exception.
        /// Initialize must have run first, since it creates the notification object. The log lines
        /// accept a null connection.
        /// </summary>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            s_log.LogPerformanceStart("CrawleDataCache(FAX) : Library Key={0}", (con != null ? con.DataSource : "null"));
            s_log.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}", this.GetType().Name, (con != null ? con.ConnectionString : "null"));

            try
            {
                this.Notification.Start();
                return this.newCrawler(con);
            }
            finally
            {
                this.Notification.Stop();
                s_log.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
                s_log.LogPerformanceEnd("CrawleDataCache(FAX) : Library Key={0}", (con != null ? con.DataSource : "null"));
            }
        }

        #region IDisposable メンバ
        /// <summary>
        /// Releases every DAO, then lets the base class stop the crawl and release the finder and
        /// the notification object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_selectLSHId != null) this.m_selectLSHId.Dispose();
                this.m_selectLSHId = null;
                if (this.m_selectLastRId != null) this.m_selectLastRId.Dispose();
                this.m_selectLastRId = null;
                if (this.m_selectSHMJhdId != null) this.m_selectSHMJhdId.Dispose();
                this.m_selectSHMJhdId = null;
                if (this.m_insertSHM != null) this.m_insertSHM.Dispose();
                this.m_insertSHM = null;
                if (this.m_insertSHMResend != null) this.m_insertSHMResend.Dispose();
                this.m_insertSHMResend = null;
                if (this.m_insertSH != null) this.m_insertSH.Dispose();
                this.m_insertSH = null;
                if (this.m_insertR != null) this.m_insertR.Dispose();
                this.m_insertR = null;
                if (this.m_insertRM != null) this.m_insertRM.Dispose();
                this.m_insertRM = null;
                if (this.m_insertSHS != null) this.m_insertSHS.Dispose();
                this.m_insertSHS = null;
                if (this.m_deleteSH != null) this.m_deleteSH.Dispose();
                this.m_deleteSH = null;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
