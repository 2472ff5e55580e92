/*
 * Builds the statement that defines view DisplaySendHistory, which joins the same four tables as
 * the count view but exposes 27 display columns. The columns come from SendHistorySummary,
 * SendHistoryManagement, SendHistory and Recipient. CreateSQL assembles the joins with the
 * DaoUtility helpers on one StringBuilder, COMMAND stores the result at type initialisation, and
 * CommandText returns that cached text.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースDisplaySendHistoryView</summary>
    public class CDtCreateDisplaySendHistoryView :
        CDtDaoCommandNonQuery
    {
        /// <summary>VIEW名</summary>
        internal const string VIEW_NAME = "DisplaySendHistory";

        /// <summary>
        /// Columns are grouped by source alias: six from SHS, five from SHM, and eleven from SH
        /// (every SendHistory column except the id, which comes from SHS). Five more come from
        /// Recipient. The alias prefix is required because FaxSendHistoryId appears in three of the
        /// joined tables.
        /// </summary>
        internal static readonly string[] SEL_COLUMNES = {
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId,
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxStatus,
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxRecipientCount,
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxSendCount,
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxCompletedPages,
                ALIAS_SHS + "." + CDtCreateSendHistorySummaryTable.Columns.FaxCoverSheetIndex,
                ALIAS_SHM + "." + CDtCreateSendHistoryManagementTable.Columns.FaxFileName,
                ALIAS_SHM + "." + CDtCreateSendHistoryManagementTable.Columns.FaxSendYear,
                ALIAS_SHM + "." + CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth,
                ALIAS_SHM + "." + CDtCreateSendHistoryManagementTable.Columns.FaxSendDay,
                ALIAS_SHM + "." + CDtCreateSendHistoryManagementTable.Columns.FaxFolderIndex,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxDocumentName,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxUserName,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxCoverSheetCount,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxDataCount,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxCoverSheetType,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxPrinterName,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxSendTime,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxCompletionTime,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxMachineName,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxImageSize,
                ALIAS_SH + "." + CDtCreateSendHistoryTable.Columns.FaxSendSettingsLineName,
                ALIAS_R + "." + CDtCreateRecipientTable.Columns.FaxRecipientName,
                ALIAS_R + "." + CDtCreateRecipientTable.Columns.FaxRecipientNumber,
                ALIAS_R + "." + CDtCreateRecipientTable.Columns.FaxRecipientCompany,
                ALIAS_R + "." + CDtCreateRecipientTable.Columns.FaxRecipientDepartment,
                ALIAS_R + "." + CDtCreateRecipientTable.Columns.FaxRecipientProtocol,
        };

        private const string COLUMN_CURRENT_ID = "FaxCurrentSendHistoryIdAS";
        /// <summary>
        /// These aliases must match the aliases appended after each table name in CreateSQL;
        /// changing one without the other breaks every qualified column in SEL_COLUMNES.
        /// </summary>
        private const string ALIAS_SHS = "SHS";
        private const string ALIAS_SHM = "SHM";
        private const string ALIAS_SH = "SH";
        private const string ALIAS_R = "R";

        /// <summary>
        /// Depends on SEL_COLUMNES being initialised first, which holds because it appears earlier
        /// in the class.
        /// </summary>
        private static readonly string COMMAND = CreateSQL(VIEW_NAME);

        /// <summary>
        /// The nesting fixes the order of the text. The innermost call starts from CreateViewSql
        /// with SendHistorySummary SHS. SHM and SH are then appended through INNER, JOIN and ON,
        /// and Recipient through LEFT, JOIN and ON. Recipient is the only table added through LEFT,
        /// and the exact join keywords come from DaoUtility. The last condition compares
        /// SHS.FaxRecipientCount with '1'.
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

        public CDtCreateDisplaySendHistoryView()
            : base(false)
        {
        }

        /// <summary>SQLコマンド</summary>
        public override string CommandText
        {
            // Returns the text built once at type initialisation.
            get { return COMMAND; }
        }
    }
}
