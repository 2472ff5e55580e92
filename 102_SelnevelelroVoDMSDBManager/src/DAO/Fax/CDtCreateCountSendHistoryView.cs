/*
 * Builds, when the type is initialised, the statement that defines view CountSendHistory and
 * returns it through CommandText. The view starts from SendHistorySummary (alias SHS) and joins
 * SendHistoryManagement, SendHistory and Recipient. SEL_COLUMNES supplies nine alias-qualified
 * output columns, CreateSQL chains DaoUtility helpers on one StringBuilder to add each table with
 * its condition, and COMMAND caches the finished text.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースCountSendHistoryView</summary>
    public class CDtCreateCountSendHistoryView :
        CDtDaoCommandNonQuery
    {
        /// <summary>VIEW名</summary>
        internal const string VIEW_NAME = "CountSendHistory";

        /// <summary>
        /// Each entry carries a table alias because FaxSendHistoryId exists in SHS, SHM and SH, so
        /// an unqualified name would be ambiguous in the joined query.
        /// </summary>
        internal static readonly string[] SEL_COLUMNES = {
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId,
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxStatus,
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxRecipientCount,
                ALIAS_SHM + "." + CDtCreateSendHistoryManagementTable.Columns.FaxSendYear,
                ALIAS_SHM + "." + CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth,
                ALIAS_SHM + "." + CDtCreateSendHistoryManagementTable.Columns.FaxSendDay,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxUserName,
                ALIAS_R + "." + CDtCreateRecipientTable.Columns.FaxRecipientName,
                ALIAS_R + "." + CDtCreateRecipientTable.Columns.FaxRecipientNumber,
        };

        private const string COLUMN_CURRENT_ID = "FaxCurrentSendHistoryIdAS";
        private const string ALIAS_SHS = "SHS";
        private const string ALIAS_SHM = "SHM";
        private const string ALIAS_SH = "SH";
        private const string ALIAS_R = "R";

        /// <summary>
        /// Must stay below SEL_COLUMNES: static initialisers run in text order, and CreateSQL would
        /// otherwise read a null column list.
        /// </summary>
        private static readonly string COMMAND = CreateSQL(VIEW_NAME);

        /// <summary>
        /// SHM and SH are added through the INNER helper and Recipient through LEFT, each joined
        /// with an equality condition on an SHS column. The trailing condition compares
        /// SHS.FaxRecipientCount with '1'. The SHM side of the first condition takes its name from
        /// the SendHistory enum, so it matches only while both enums spell FaxSendHistoryId the
        /// same way.
        /// </summary>
        internal static string CreateSQL(string i_view)
        {
            return
                DaoUtility.AND(
                 DaoUtility.ON(DaoUtility.JOIN(DaoUtility.LEFT(DaoUtility.ON(DaoUtility.JOIN(DaoUtility.INNER(DaoUtility.ON(DaoUtility.JOIN(DaoUtility.INNER(
                    DaoUtility.CreateViewSql(new StringBuilder(), i_view, SEL_COLUMNES, "SendHistorySummary" + ' ' + ALIAS_SHS)))
                    .Append("SendHistoryManagement" + ' ' + ALIAS_SHM)).Append(ALIAS_SHS).Append(".").Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId)
                            .Append("=").Append(ALIAS_SHM).Append(".").Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)))
                    .Append("SendHistory" + ' ' + ALIAS_SH)).Append(ALIAS_SHS).Append(".").Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId)
                            .Append("=").Append(ALIAS_SH).Append(".").Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)))
                    .Append("Recipient" + ' ' + ALIAS_R)).Append(ALIAS_SHS).Append(".").Append(CDtCreateSendHistorySummaryTable.Columns.FaxRecipientId).Append("=")
                            .Append(ALIAS_R).Append(".").Append(CDtCreateRecipientTable.Columns.FaxRecipientId))
                    .Append(ALIAS_SHS).Append(".").Append(CDtCreateSendHistorySummaryTable.Columns.FaxRecipientCount).Append("='1'")
                    .ToString();
        }

        public CDtCreateCountSendHistoryView()
            : base(false)
        {
        }

        /// <summary>SQLコマンド</summary>
        public override string CommandText
        {
            // Returns the cached string; nothing is rebuilt per call.
            get { return COMMAND; }
        }
    }
}
