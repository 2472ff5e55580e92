/*
 * Builds and runs an UPDATE on one SendHistorySummary row, chosen by FaxSendHistoryId. It copies
 * the status, completed page count and send count from a CDtDbmItemInfo and sets FaxRecipientId to
 * the value that a subquery reads from RecipientManagement for the same send history id. Four
 * parameters are declared in a fixed order and filled from the item by index.
 */
using System;
using System.Text;
using System.Data.Common;

using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    public class CDtUpdateSendHistorySummary : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        public CDtUpdateSendHistorySummary()
            : base(false)
        {
        }


        #region Execute SQL
        /// <summary>
        /// Parameter types are picked by position from the summary table's column-type array.
        /// </summary>
        private static readonly System.Data.DbType[] COLUMNES_TYPE = CDtCreateSendHistorySummaryTable.COLUMNES_TYPE;
        private static readonly string COMMAND = CreateSQL("SendHistorySummary", "RecipientManagement");
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }

        internal static string CreateSQL(string i_table, string i_rmTable)
        {
            // Update Text ---> "UPDATE [table] SET FaxStatus=@FaxStatus,FaxCompletedPages=@FaxCompletedPages,FaxSendCount=@FaxSendCount,FaxRecipientId=(SELECT FaxRecipientId FROM [rmTable] WHERE FaxSendHistoryId=@FaxSendHistoryId) WHERE FaxSendHistoryId=@FaxSendHistoryId"
            return
                new StringBuilder().
                UPDATE_SET(i_table).
                    Append(CDtCreateSendHistorySummaryTable.Columns.FaxStatus).Append('=').Append('@').Append(CDtCreateSendHistorySummaryTable.Columns.FaxStatus).Append(',').
                    Append(CDtCreateSendHistorySummaryTable.Columns.FaxCompletedPages).Append('=').Append('@').Append(CDtCreateSendHistorySummaryTable.Columns.FaxCompletedPages).Append(',').
                    Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendCount).Append('=').Append('@').Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendCount).Append(',').
                    Append(CDtCreateSendHistorySummaryTable.Columns.FaxRecipientId).Append("=(").
                        SELECT().Append(CDtCreateRecipientManagementTable.Columns.FaxRecipientId).
                        FROM().Append(i_rmTable).
                    WHERE().Append(CDtCreateRecipientManagementTable.Columns.FaxSendHistoryId).Append('=').Append('@').Append(CDtCreateRecipientManagementTable.Columns.FaxSendHistoryId).
                    Append(")").
                WHERE().Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId).Append('=').Append('@').Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId).
                ToString();
        }
        
        /// <summary>
        /// Order matters: SetDbParameters assigns by index, so status, completed pages, send count
        /// and send history id must appear in the same order in both methods.
        /// </summary>
        protected override void CreateParameters()
        {
            this.ParameterAdd("@" + CDtCreateSendHistorySummaryTable.Columns.FaxStatus, COLUMNES_TYPE[3]);
            this.ParameterAdd("@" + CDtCreateSendHistorySummaryTable.Columns.FaxCompletedPages, COLUMNES_TYPE[6]);
            this.ParameterAdd("@" + CDtCreateSendHistorySummaryTable.Columns.FaxSendCount, COLUMNES_TYPE[5]);
            this.ParameterAdd("@" + CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId, COLUMNES_TYPE[0]);
        }

        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
        {
            if (dbParameters == null) throw new ArgumentNullException("dbParameters");
            // The item's FaxSendHistoryId selects both the row to update and the
            // recipient-management lookup, so it must be set before the command runs.
            if (parameters == null) throw new ArgumentNullException("parameters");

            int i = 0;
            dbParameters[i++].Value = parameters.FaxStatus;
            dbParameters[i++].Value = parameters.FaxCompletedPages;
            dbParameters[i++].Value = parameters.FaxSendCount;
            dbParameters[i++].Value = parameters.FaxSendHistoryId;
        }

        /// <summary>
        /// Provides no default item; the values come from the item the caller assigns.
        /// </summary>
        protected override CDtDbmItemInfo NewParameters()
        {
            return null;
        }
        #endregion
    }
}
