/*
 * Builds, at type initialisation, the table-creation statement for RecipientManagement: two
 * required integer columns pairing a send-history id with a recipient id, with no key and, unlike
 * the other tables, no index.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Data;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースRecipientManagementテーブル</summary>
    public class CDtCreateRecipientManagementTable : CDtDaoCommandNonQuery
    {
        /// <summary>テーブル名</summary>
        internal const string TABLE_NAME = "RecipientManagement";

        /// <summary>カラム名</summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// SQL_COLUMNES and COLUMNES_TYPE are matched to these members by position, so a new member
        /// needs a row at the same index in both arrays.
        /// </summary>
        internal enum Columns
        {
            FaxSendHistoryId,       // fax送信履歴ID: INTEGER
            FaxRecipientId,         // 送信先ID: INTEGER
        }

        /// <summary>
        /// Shared cursor for the SQL_COLUMNES initialiser. Each i++ takes the next name from
        /// COLUMNES, so rows must stay in enum order and COLUMNES must be initialised before them.
        /// </summary>
        private static int i = 0;

        /// <summary>SQL用カラム名定義</summary>
        internal static readonly string[][] SQL_COLUMNES = {
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
         };

        /// <summary>カラム定義型</summary>
        internal static readonly DbType[] COLUMNES_TYPE = {
                     DbType.Int64,
                     DbType.Int64,
         };

        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
                .Append(";")
                .ToString();

        public CDtCreateRecipientManagementTable()
            : base(false)
        {
        }

        /// <summary>SQLコマンド</summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }
    }
}
