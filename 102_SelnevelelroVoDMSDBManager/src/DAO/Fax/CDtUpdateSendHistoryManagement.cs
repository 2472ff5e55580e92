/*
 * Builds and runs an UPDATE that sets the Modified value of one SendHistoryManagement row, chosen
 * by its FaxSendHistoryId, taking both values from a CDtDbmItemInfo.
 */
using System;
using System.Text;
using System.Data.Common;

using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// 送信履歴管理情報登録DAO
    /// </summary>
    public class CDtUpdateSendHistoryManagement : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region Constructor
        public CDtUpdateSendHistoryManagement()
            : base(false)
        {
        }
        #endregion


        #region Execute SQL
        /// <summary>
        /// Parameter types are taken by position from the table's column-type array, so they follow
        /// the table definition.
        /// </summary>
        private static readonly System.Data.DbType[] COLUMNES_TYPE = CDtCreateSendHistoryManagementTable.COLUMNES_TYPE;
        private static readonly string COMMAND = CreateSQL("SendHistoryManagement");
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }
        // Update Text            ---> "UPDATE [table] SET Modified=@Modified WHERE FaxSendHistoryId=@FaxSendHistoryId"
        internal static string CreateSQL(string i_table)
        {
            return
                new StringBuilder().
                UPDATE_SET(i_table).
                    Append(CDtCreateSendHistoryManagementTable.Columns.Modified).Append('=').Append('@').Append(CDtCreateSendHistoryManagementTable.Columns.Modified).
                WHERE().Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId).Append('=').Append('@').Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId).
                ToString();
        }

        /// <summary>
        /// Parameters are added in the order the SQL names them, and SetDbParameters fills them by
        /// that same index, Modified first and then FaxSendHistoryId, so the two orders must change
        /// together.
        /// </summary>
        protected override void CreateParameters()
        {
            this.ParameterAdd("@" + CDtCreateSendHistoryManagementTable.Columns.Modified, COLUMNES_TYPE[7]);
            this.ParameterAdd("@" + CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId, COLUMNES_TYPE[0]);
        }

        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
        {
            if (dbParameters == null) throw new ArgumentNullException("dbParameters");
            // The item must already carry the FaxSendHistoryId of the row to update; its Modified
            // value is written as it is.
            if (parameters == null) throw new ArgumentNullException("parameters");

            int i = 0;
            dbParameters[i++].Value = parameters.Modified;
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
