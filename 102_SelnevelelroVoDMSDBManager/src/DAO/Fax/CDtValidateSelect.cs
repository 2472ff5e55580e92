/*
 * Builds once, as a static string, six semicolon-separated SELECT statements, one each for
 * SendHistoryManagement, SendHistory, Recipient, RecipientManagement, SendHistorySummary and
 * TempSendHistoryManagement. Each statement names the column list its create-table class declares,
 * and the temporary table reuses the SendHistoryManagement list. Each ends with a limit of 0, so
 * no rows are fetched. The nesting is built innermost first, so statements appear in that table
 * order. The batch runs as a non-query.
 */
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
	/// <summary>
	/// Validate select statement
	/// </summary>
	public class CDtValidateSelect : CDtDaoCommandNonQuery
	{
		/// <summary>
		/// Select statement
		/// </summary>
		private static readonly string COMMAND =
			DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
				DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
					DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
						DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
							DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
								DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
									new StringBuilder()), CDtCreateSendHistoryManagementTable.COLUMNES, 0)).Append("SendHistoryManagement")).Append("0").Append(";")),
								CDtCreateSendHistoryTable.COLUMNES, 0)).Append("SendHistory")).Append("0").Append(";")),
							CDtCreateRecipientTable.COLUMNES, 0)).Append("Recipient")).Append("0").Append(";")),
						CDtCreateRecipientManagementTable.COLUMNES, 0)).Append("RecipientManagement")).Append("0").Append(";")),
					CDtCreateSendHistorySummaryTable.COLUMNES, 0)).Append("SendHistorySummary")).Append("0").Append(";")),
				CDtCreateSendHistoryManagementTable.COLUMNES, 0)).Append("TempSendHistoryManagement")).Append("0").Append(";").ToString();

		/// <summary>
		/// Constructor
		/// </summary>
		public CDtValidateSelect()
			: base(false)
		{
		}

		/// <summary>
		/// CommandText
		/// </summary>
		public override string CommandText
		{
			// Every instance returns the same precomputed batch; nothing is rebuilt per call.
			get { return COMMAND; }
		}
	}
}
