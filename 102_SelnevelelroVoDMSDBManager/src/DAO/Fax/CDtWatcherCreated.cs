/*
 * Records a newly created fax TIFF file in the send-history database, or puts its path back on
 * CDtNotificationTimer's notify list when it cannot be read yet. ExecuteInnerTran filters by
 * extension and calls Create. Create checks that the file exists, builds a CDtDbmItemInfo from it
 * and runs insert. insert skips files already recorded and files superseded by a history with the
 * same job id, then writes management, history, recipient and summary rows in one transaction.
 * After a successful insert the path leaves the notify list and a created entry is added to the
 * root path's update XML.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    public class CDtWatcherCreated : AbstractDaoSql<CDtWatcherCreated.Param, int>
    {
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Used twice in insert: first to skip files already recorded, then inside the transaction
        /// to read back the generated FaxSendHistoryId. The second call reuses the FileName set for
        /// the first.
        /// </summary>
        private CDtSelectSendHistoryManagement m_selectSHM = new CDtSelectSendHistoryManagement();
        private CDtSelectSendHistoryManagementByJhdId m_selectSHMJhdId = new CDtSelectSendHistoryManagementByJhdId();
        /// <summary>
        /// Reads the id of the recipient row that InsertRecipient has just inserted.
        /// </summary>
        private CDtSelectLastRecipientId m_selectLastRId = new CDtSelectLastRecipientId();
        private CDtInsertSendHistoryManagement m_insertSHM = new CDtInsertSendHistoryManagement();
        private CDtInsertSendHistoryManagementByResend m_insertSHMResend = new CDtInsertSendHistoryManagementByResend();
        private CDtInsertSendHistory m_insertSH = new CDtInsertSendHistory();
        private CDtInsertRecipient m_insertR = new CDtInsertRecipient();
        private CDtInsertRecipientManagement m_insertRM = new CDtInsertRecipientManagement();
        private CDtInsertSendHistorySummary m_insertSHS = new CDtInsertSendHistorySummary();
        /// <summary>
        /// Removes the older history that checkDuplicated reports as superseded.
        /// </summary>
        private CDtDeleteSendHistory m_deleteSH = new CDtDeleteSendHistory();

        public CDtWatcherCreated()
            :
            base(false)
        {
        }

        protected override Param NewParameters()
        {
            return new Param();
        }

        /// <summary>
        /// Path is the created file. RootPath selects the CDtXmlManager instance that records the
        /// creation. OriginalSource goes into that record only when the notify list is empty.
        /// </summary>
        public class Param
        {
            public string Path { get; set; }

            public string RootPath { get; set; }

            public bool IsABox { get; set; }

            public CDtNotifyInfo OriginalSource { get; set; }
        }

        /// <summary>
        /// protected internal, so derived classes and this assembly reach the same DAO instances
        /// that insert and InsertRecipient use.
        /// </summary>
        protected internal CDtSelectSendHistoryManagement SelectSHM
        {
            get { return m_selectSHM; }
        }

        protected internal CDtSelectLastRecipientId SelectLastRId
        {
            get { return m_selectLastRId; }
        }

        protected internal CDtInsertRecipient InsertR
        {
            get { return m_insertR; }
        }

        protected internal CDtInsertRecipientManagement InsertRM
        {
            get { return m_insertRM; }
        }

        protected internal override int ExecuteInnerTran(System.Data.Common.DbConnection con)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().Name, "{0} - DbConnection : {1}", GetType().Name, (null == con) ? "null" : con.ConnectionString);

            int result = -1;

            try
            {
                // The comparison ignores case, so .tiff also matches. A name ending in .tif does
                // not match, and the result stays -1.
                if (Parameters.Path.EndsWith(".TIFF", StringComparison.OrdinalIgnoreCase))
                {
                    result = Create(con);
                }

                return result;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().Name, "return={0}", result);
            }
        }

        /// <summary>
        /// Returns 0 when insert reports success and -1 otherwise. A null connection, a missing
        /// file, a file already recorded, a superseded duplicate and any caught exception all leave
        /// -1.
        /// </summary>
        internal int Create(System.Data.Common.DbConnection con)
        {
            int result = -1;
            if (null == con)
            {
                return result;
            }

            // A path that no longer exists goes back on the notify list instead of being treated
            // as an error.
            if (!File.Exists(Parameters.Path))
            {
                CDtNotificationTimer.Instance.SetNotify(Parameters.Path, DtUpdateType.Created);
                return result;
            }

            try
            {
                // Reading the item here, or its properties in insert, can raise the item-access
                // exceptions caught below.
                CDtDbmItemInfo impl = new CDtDbmItemInfo(Parameters.Path);

                if (insert(con, impl))
                {
                    // Turns -1 into 0, the success value.
                    ++result;
                    s_logger.LogComment(2, "Watcher created committed. File={0}", Parameters.Path);

                    // RemoveNotify must come before AddCreatedInfo, because GetOriginalSource
                    // counts the notify list. With this file still listed, the count could never
                    // reach 0.
                    CDtNotificationTimer.Instance.RemoveNotify(Parameters.Path, DtUpdateType.Created);
                    CDtXmlManager.GetInstance(Parameters.RootPath, DtXmlType.Update).AddCreatedInfo(impl.FaxFileName, DateTime.Now, this.GetOriginalSource());
                }
            }
            catch (CDtUnauthorizedAccessException e)
            {
                // Access, lock, not-found and format errors put the path back on the notify list,
                // just as a missing file does.
                CDtNotificationTimer.Instance.SetNotify(Parameters.Path, DtUpdateType.Created);
            }
            catch (CDtItemLockedException e)
            {
                CDtNotificationTimer.Instance.SetNotify(Parameters.Path, DtUpdateType.Created);
            }
            catch (CDtItemNotFoundException e)
            {
                CDtNotificationTimer.Instance.SetNotify(Parameters.Path, DtUpdateType.Created);
            }
            catch (CDtAccessDeniedException e)
            {
                CDtNotificationTimer.Instance.SetNotify(Parameters.Path, DtUpdateType.Created);
            }
            catch (FormatException e)
            {
                // This also covers a recipient protocol that Convert.ToInt32 cannot parse in
                // InsertRecipient.
                CDtNotificationTimer.Instance.SetNotify(Parameters.Path, DtUpdateType.Created);
            }
            catch (System.Exception e)
            {
                // Any other exception is only logged, and the notify list is left as it was.
                s_logger.LogError("Watcher created failed. File={0}", Parameters.Path);
                s_logger.LogErrorException(e);
            }

            return result;
        }

        /// <summary>
        /// Returns null while any path is still listed. Example: two files pending, the first
        /// succeeds, the count is 1, so its XML entry gets null.
        /// </summary>
        protected CDtNotifyInfo GetOriginalSource()
        {
            if (CDtNotificationTimer.Instance.NotifyListCount > 0)
            {
                return null;
            }
            else
            {
                return Parameters.OriginalSource;
            }
        }
        /// <summary>
        /// Static, so insert is serialized across every instance. The file-name check and the
        /// inserts after it cannot interleave between threads of this process.
        /// </summary>
        private static object s_lockObj = new object();
        private bool insert(System.Data.Common.DbConnection con, CDtDbmItemInfo impl)
        {
            lock (s_lockObj)
            {
                using (InternalConnectedCmd(con, m_selectSHM))
                {
                    m_selectSHM.Parameters.FileName = impl.FaxFileName;

                    var selectResult = InternalExecuteParam(m_selectSHM);

                    // An existing row means the file is already recorded. The path leaves the
                    // notify list, and Create returns -1 without writing an XML entry.
                    if (null != selectResult)
                    {
                        CDtNotificationTimer.Instance.RemoveNotify(Parameters.Path, DtUpdateType.Created);
                        return false;
                    }
                    // Loads the remaining item properties only after the file is known to be new.
                    // checkDuplicated and the inserts read them.
                    impl.SetAllProperties();

                    CDtDbmItemInfo duplicatedHistory;
                    // A history with the same job id that is equal or newer also drops the path
                    // from the notify list.
                    if (!this.checkDuplicated(con, impl, out duplicatedHistory))
                    {
                        CDtNotificationTimer.Instance.RemoveNotify(Parameters.Path, DtUpdateType.Created);
                        return false;
                    }
                    //トランザクション処理
                    using (var Tran = con.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                    using (InternalConnectedCmd(con, m_selectLastRId))
                    using (InternalConnectedCmd(con, m_insertSHM))
                    using (InternalConnectedCmd(con, m_insertSHMResend))
                    using (InternalConnectedCmd(con, m_insertSH))
                    using (InternalConnectedCmd(con, m_insertR))
                    using (InternalConnectedCmd(con, m_insertRM))
                    using (InternalConnectedCmd(con, m_insertSHS))
                    using (InternalConnectedCmd(con, m_deleteSH))
                    {
                        // The superseded history is deleted first, inside the same transaction as
                        // the new rows.
                        if (null != duplicatedHistory)
                        {
                            m_deleteSH.Parameters = duplicatedHistory;
                            InternalExecuteParam(m_deleteSH);
                        }

                        // Resent files use the resend variant of the management insert. Either
                        // variant is found again by the same file-name lookup below.
                        if (impl.IsResend)
                        {
                            m_insertSHMResend.Parameters = impl;
                            InternalExecuteParam(m_insertSHMResend);
                        }
                        else
                        {
                            m_insertSHM.Parameters = impl;
                            InternalExecuteParam(m_insertSHM);
                        }

                        // Re-runs the file-name lookup, whose FileName is still set from above, to
                        // read the id that the management insert generated.
                        selectResult = InternalExecuteParam(m_selectSHM);

                        if (null == selectResult)
                        {
                            s_logger.LogError("{0} SendHistoryId get failed.", Parameters.Path);
                            // Returns before Commit, so none of this transaction's rows are
                            // committed.
                            return false;
                        }

                        // The history, recipient-management and summary rows all link to this id.
                        impl.FaxSendHistoryId = selectResult.FaxSendHistoryId;

                        m_insertSH.Parameters = impl;
                        InternalExecuteParam(m_insertSH);

                        // The summary is written and the transaction committed only when every
                        // recipient got an id. Otherwise the block ends without Commit.
                        if (this.InsertRecipient(con, impl))
                        {
                            m_insertSHS.Parameters = impl;
                            InternalExecuteParam(m_insertSHS);

                            Tran.Commit();
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Links each recipient at index i of impl's parallel lists to impl.FaxSendHistoryId. It
        /// reuses a recipient row matching name, number, company, department and protocol, or
        /// inserts a new one. Returns false only when a new recipient's id cannot be read back.
        /// With FaxRecipientCount 0 the loop does not run and it returns true.
        /// </summary>
        protected bool InsertRecipient(System.Data.Common.DbConnection con, CDtDbmItemInfo impl)
        {
            if (null == impl)
            {
                throw new ArgumentNullException("impl");
            }

            for (int i = 0; i < impl.FaxRecipientCount; ++i)
            {
                long? recipientId = null;
                CDtSelectRecipientId.SetCommand(impl, i); // SQL文の構成のため。

                using (var selectR = new CDtSelectRecipientId())
                using (InternalConnectedCmd(con, selectR))
                {
                    selectR.Parameters.RecipientName = impl.FaxRecipientNameList[i];
                    selectR.Parameters.RecipientNumber = impl.FaxRecipientNumberList[i];
                    selectR.Parameters.RecipientCompany = impl.FaxRecipientCompanyList[i];
                    selectR.Parameters.RecipientDepartment = impl.FaxRecipientDepartmentList[i];
                    // Parsed with the invariant culture. A value such as "abc" throws
                    // FormatException, which Create catches.
                    selectR.Parameters.RecipientProtocol = Convert.ToInt32(impl.FaxRecipientProtocolList[i], CultureInfo.InvariantCulture);

                    recipientId = InternalExecuteParam(selectR);
                }

                // No match: insert the recipient at index i, then read its id back with the
                // last-id query.
                if (null == recipientId)
                {
                    m_insertR.Parameters.Item = impl;
                    m_insertR.Parameters.Index = i;
                    InternalExecuteParam(m_insertR);

                    recipientId = InternalExecuteParam(m_selectLastRId);

                    if (null == recipientId)
                    {
                        s_logger.LogError("{0} RecipientId get failed.", Parameters.Path);
                        return false;
                    }
                }

                try
                {
                    m_insertRM.Parameters.SendHistoryId = impl.FaxSendHistoryId;
                    m_insertRM.Parameters.RecipientId = recipientId.Value;
                    InternalExecuteParam(m_insertRM);
                }
                catch (System.Data.Common.DbException e)
                {
                    // A continuable DB error skips only this recipient's link row, and the loop
                    // moves on. Any other DB error propagates out through insert.
                    if (CDtDaoController.IsContinueException(e))
                    {
                        s_logger.LogError("{0}, {1} Message={2}", DbName, GetType().Name, e.Message);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when no history shares impl's job id, or when impl is strictly newer, in
        /// which case the older history is deleted inside insert's transaction. Equal or older Modified returns false:
        /// with both at 10:00, CompareTo gives 0 and the new file is skipped. o_duplicatedHistory
        /// is the older history to delete, or null.
        /// </summary>
        private bool checkDuplicated(System.Data.Common.DbConnection con, CDtDbmItemInfo impl, out CDtDbmItemInfo o_duplicatedHistory)
        {
            // An out parameter must be assigned on every path, including the early return below.
            o_duplicatedHistory = null;
            using (InternalConnectedCmd(con, m_selectSHMJhdId))
            {
                m_selectSHMJhdId.Parameters.Item = impl;
                CDtDbmItemInfo result = InternalExecuteParam(m_selectSHMJhdId);

                if (null == result)
                {
                    return true;
                }

                if (impl.Modified.CompareTo(result.Modified) > 0)
                {
                    s_logger.LogError("{0}'s JhdId({1}) duplicated. Delete duplicated history({2}).", impl.FaxFileName, impl.FaxJhdId, result.FaxFileName);
                    // The delete is deferred to insert's transaction, so it is rolled back with
                    // the insert.
                    o_duplicatedHistory = result;

                    return true;
                }

                s_logger.LogError("{0}'s JhdId({1}) duplicated. Modified datetime is older than duplicated history({2}).", impl.FaxFileName, impl.FaxJhdId, result.FaxFileName);
            }

            return false;
        }
    }
}
