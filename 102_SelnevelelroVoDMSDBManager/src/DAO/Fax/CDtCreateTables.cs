/*
 * Collects the Fax schema statements into one static array returned by Commands: the five tables,
 * both views and the temporary table.
 */
namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースFaxテーブル</summary>
    public class CDtCreateTables : CDtDaoCommandMultiNonQuery
    {
        /// <summary>
        /// The five tables the views join are listed ahead of both views.
        /// </summary>
        private static readonly CDtDaoCommandNonQuery[] COMMANDS =
        {
            new CDtCreateSendHistoryManagementTable(),
            new CDtCreateSendHistoryTable(),
            new CDtCreateRecipientTable(),
            new CDtCreateRecipientManagementTable(),
            new CDtCreateSendHistorySummaryTable(),
            new CDtCreateCountSendHistoryView(),
            new CDtCreateDisplaySendHistoryView(),
            new CDtCreateTempSendHistoryManagementTable(),
        };

        public CDtCreateTables()
            : base(false)
        {
        }

        public override CDtDaoCommandNonQuery[] Commands()
        {
            return COMMANDS;
        }
    }
}
