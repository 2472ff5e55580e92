/*
 * Handles a changed-file event for a fax item. ExecuteInnerTran sends paths ending in ".iwfu" to
 * Update and treats any other path as a new item through the base class. Update strips the suffix,
 * builds item info and calls update. On success it clears the pending Changed notification and
 * records the change in the update XML. Expected access, lock, not-found and format errors instead
 * re-arm the notification so the change is retried. update runs under one static lock shared by
 * all instances. If no SendHistoryManagement row exists it falls back to creation, and if the
 * timestamp is unchanged it skips the item. Otherwise it rewrites the send history, recipients,
 * summary and management rows in one ReadCommitted transaction.
 */
using System;

using System.Data.Common;
using System.Data;
using System.Reflection;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax {

	/// <summary>
	/// Update SHM command.
	/// </summary>
	public class CDtWatcherChanged : CDtWatcherCreated {

		/// <summary>
		/// Sync object
		/// </summary>
		private static object s_lockObj = new object();

		private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

		/// <summary>
		/// These command objects live for the instance's lifetime and are reused; each is given the
		/// item as its Parameters just before it executes.
		/// </summary>
		private CDtUpdateSendHistorySummary m_updateSHS = new CDtUpdateSendHistorySummary();
        private CDtUpdateSendHistory m_updateSH = new CDtUpdateSendHistory();
        private CDtUpdateSendHistoryManagement m_updateSHM = new CDtUpdateSendHistoryManagement();
		private CDtDeleteRecipientManagement m_deleteRM = new CDtDeleteRecipientManagement();


		/// <summary>
		/// Constructor
		/// </summary>
		public CDtWatcherChanged()
			: base() {
		}

		/// <summary>
		/// Executes the inner transaction.
		/// </summary>
		/// <param name="con">connection</param>
		/// <returns>result</returns>
		protected internal override int ExecuteInnerTran(DbConnection con) {

			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}",
                        GetType().Name, con == null ? "null" : con.ConnectionString);

			int result = -1;
			try {
				// The check ignores case, so "doc.IWFU" also takes the update path.
				if (Parameters.Path.EndsWith(".iwfu", StringComparison.OrdinalIgnoreCase)) {
					result = Update(con);
				} else {
					result = base.ExecuteInnerTran(con);
				}

				return result;
			} finally {
				// If an exception escapes, the end log still runs and reports -1.
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "return={0}", result);
			}

		}

        /// <summary>
        /// Update data and file in SHM/SHS/R/RM.
        /// </summary>
        /// <param name="con">connection</param>
        /// <returns>row effected</returns>
		internal int Update(DbConnection con) {
			// -1 means failure or no change; a successful update raises it to 0, so callers see 0
			// rather than a row count.
			int result = -1;
			if (con == null) {
				return result;
			}

			// Starts empty so that the retry handlers still have a value if the suffix removal
			// throws.
			string path = String.Empty;
			try {
                // Example: "a.tif.iwfu" becomes "a.tif", the path used for item info and for
                // notification keys.
                path = Parameters.Path.Remove(Parameters.Path.Length - ".iwfu".Length);
                CDtDbmItemInfo info = new CDtDbmItemInfo(path);
                if (update(con, info)) {
                    result++;
                    s_logger.LogComment(LogLevel.CONFIG, "Watcher changed committed. File={0}",
                                                Parameters.Path);

                    CDtNotificationTimer.Instance.RemoveNotify(path, DtUpdateType.Changed);
                    var xmlDao = CDtXmlManager.GetInstance(Parameters.RootPath, DtXmlType.Update);
                    // Logs the item's fax file name with the current local time and the source
                    // reported by GetOriginalSource.
                    xmlDao.AddChangedInfo(info.FaxFileName, DateTime.Now, GetOriginalSource());
                }

			} catch (CDtUnauthorizedAccessException) {
				// This and the next four handlers schedule a retry for the stripped path instead
				// of logging, and the result stays -1.
				CDtNotificationTimer.Instance.SetNotify(path, DtUpdateType.Changed);
			} catch (CDtItemLockedException) {
				CDtNotificationTimer.Instance.SetNotify(path, DtUpdateType.Changed);
			} catch (CDtItemNotFoundException) {
				CDtNotificationTimer.Instance.SetNotify(path, DtUpdateType.Changed);				
			} catch (CDtAccessDeniedException) {
				CDtNotificationTimer.Instance.SetNotify(path, DtUpdateType.Changed);				
			} catch (System.FormatException) {
				CDtNotificationTimer.Instance.SetNotify(path, DtUpdateType.Changed);
			} catch (System.Exception e) {
				// Any other failure is only logged; no retry notification is scheduled.
				s_logger.LogError("Watcher changed failed. File={0}",
                                            Parameters.Path);
				s_logger.LogErrorException(e);
			}

			return result;
		}


		/// <summary>
		/// Do update to SHMan, RecipientManagement.
		/// </summary>
		/// <param name="con">connection</param>
		/// <param name="impl">item info</param>
		/// <returns>true if updated</returns>
		private bool update(DbConnection con, CDtDbmItemInfo impl) {

			// The static lock serializes updates across all instances, so two watchers cannot
			// interleave the read and the rewrite for the same item.
			lock (s_lockObj) {
				CDtDbmItemInfo info = null;

					using (var scope = InternalConnectedCmd<CDtSelectSendHistoryManagement.Param, CDtDbmItemInfo>(con, SelectSHM)) {
						SelectSHM.Parameters.FileName = impl.FaxFileName;
						info = InternalExecuteParam(SelectSHM);
					}

					// With no management row, the item is handled as newly created, with
					// Parameters.Path pointing at the item's own path. Returning false keeps
					// Update from logging a change or writing XML.
					if (info == null) {
						CDtNotificationTimer.Instance.RemoveNotify(impl.FilePath, DtUpdateType.Changed);
						Parameters.Path = impl.FilePath;
						Create(con);
						return false;
					}

                    impl.SetModified();

                    // Outside a box, an equal modified time means nothing changed, so the pending
                    // notification is dropped and no rows are touched.
                    if (!Parameters.IsABox && impl.Modified.CompareTo(info.Modified) == 0) {
                        CDtNotificationTimer.Instance.RemoveNotify(impl.FilePath, DtUpdateType.Changed);
                        return false;
                    }

                    // Copies the existing history id so the updates below target the stored rows
                    // rather than new ones.
                    impl.FaxSendHistoryId = info.FaxSendHistoryId;
                    impl.SetUpdatableProperties();

                    using (DbTransaction tran = con.BeginTransaction(IsolationLevel.ReadCommitted)) {
                        using (var scopeSHS = InternalConnectedCmd(con, m_updateSHS))
                        using (var scopeSH = InternalConnectedCmd(con, m_updateSH))
                        using (var scopeSHM = InternalConnectedCmd(con, m_updateSHM)) {
							// The send history row is rewritten only once a completion time
							// exists.
							if (impl.FaxCompletionTime != null) {
								
                                    m_updateSH.Parameters = impl;
                                    InternalExecuteParam(m_updateSH);

							}
							// Notification has no RECIPIENT.
							if (impl.FaxRecipientCount > 0) {
								// Scopes are opened for the commands InsertRecipient relies on.
								// The existing recipient-management rows are deleted and then
								// reinserted from the item.
								using (var deleteRM = InternalConnectedCmd(con, this.m_deleteRM))
								using (var scopeR = InternalConnectedCmd(con, SelectLastRId)) {
									using (var scopeRInfo = InternalConnectedCmd(con, InsertR))
									using (var scopeRInfo2 = InternalConnectedCmd(con, InsertRM)) {
                                        m_deleteRM.Parameters = impl;
										InternalExecuteParam(m_deleteRM);
										InsertRecipient(con, impl);
									}
								}
							} 

							m_updateSHS.Parameters = impl;
							InternalExecuteParam(m_updateSHS);

							
                                // The management row is updated last, and only then is the
                                // transaction committed; an exception before Commit skips it.
                                m_updateSHM.Parameters = impl;
                                InternalExecuteParam(m_updateSHM);

                            tran.Commit();
						}
					}

				return true;
			}
		}
	}
}
