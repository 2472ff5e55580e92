using Selnevel.elroVo.Common.Data;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax.ProtocolHandler;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax {
	/// <summary>
	/// Command creater for faxplugin.
	/// </summary>
	public class CDtDaoCommandCreaterFax : CDtDaoCommandCreater {
		#region Constants definition

		/// <summary>
		/// Parameter name of the send date
		/// </summary>
		public const string SENDDATE = "SendDate";
        
		#endregion		

		/// <summary>
		/// Logger
		/// </summary>
		private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        #region Implementation of CDtDaoCommandCreater

        /// <summary>
		/// Create the command to create initialized tables for plugin.
		/// </summary>
		/// <returns>The command to create initialized tables for plugin.</returns>
		public override CDtDaoCommand CreateInitializeTablesCommand() {
			return new CDtCreateTables();
		}

		/// <summary>
		/// Create the command to validate tables for plugin.
		/// </summary>
		/// <returns>The command to validate tables for plugin.</returns>
		public override CDtDaoCommand ValidateTablesCommand() {
			// Table validation runs the select in CDtValidateSelect.
			return new CDtValidateSelect();
		}

        #endregion
		
        /// <summary>
        /// Create DAO command according to the message type.
        /// </summary>
        /// <param name="type">message type</param>
        /// <returns>DAO command</returns>
        public override CDtDaoCommand CreateDaoCommand(DtMessageType type) {
            // Only watcher created and changed messages map to commands here.
            switch (type) {
                case DtMessageType.AddDocument:
                    return new CDtWatcherCreated();
                case DtMessageType.UpdateDocument:
                    return new CDtWatcherChanged();
                default:
                    // Any other type is logged and gives null, so callers must handle a null
                    // command.
                    s_log.LogComment(LogLevel.CONFIG, "MsgToCmd unknown message type. MessageType={0}", new object[] { type });
                    return null;
            }
        }


        /// <summary>
        /// Set the "SendDate" condition.
        /// </summary>
        /// <param name="i_operator">operator</param>
        /// <param name="io_buffer">The buffer for condition</param>
        public static void SetSendDateCondition(DtSearchOperator i_operator, StringBuilder io_buffer) {
            // A null buffer is ignored and nothing is appended.
            if (io_buffer == null) {
                return;
            }

            // Builds a year-month-day text from the three columns. substr('0'||x,-2,2) pads month
            // and day to two digits, so 3 becomes "03" and 12 stays "12". The year is not padded.
            // Because the result is compared as text, @SendDate must use the same padded form for
            // ordering operators to hold.
            io_buffer.Append("(")
                     .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendYear)
                     .Append("||'-'||substr('0'||")
                     .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth)
                     .Append(",-2,2)||'-'||substr('0'||")
                     .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendDay)
                     .Append(",-2,2))")
                     .Append(CDtQueryCreater.GetOperator(i_operator))
                     .Append("@")
                     .Append(SENDDATE);
        }

    }
}
