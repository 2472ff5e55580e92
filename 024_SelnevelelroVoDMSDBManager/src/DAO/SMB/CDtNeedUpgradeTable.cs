/*
 * Decides whether the Folder table needs a schema upgrade. It reads the table's CREATE TABLE text
 * from sqlite_master and checks it for a required column name, and Read returns true when the
 * upgrade is still needed. NeedColunmsName defaults to the name of the S_FileLeafName column but
 * can be set to test for another column.
 */
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Linq;
using System.Text;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// テーブルスキーマのアップグレードが必要かを判定、アップグレードできる
    /// </summary>
    public class CDtNeedUpgradeTable : CDtDaoCommandQuery<bool>
    {
        /// <summary>
        /// Foldeテーブル情報を検索, FileLeafNameを含んでいる場合は、アップグレード済みのため False .
        /// </summary>
        private static readonly string COMMAND = DaoUtility.AND(
                                               DaoUtility.WHERE(
                                               DaoUtility.FROM(
                                               DaoUtility.SELECT(new StringBuilder()).Append("sql"))
                                               .Append("sqlite_master"))
                                               .Append("type = 'table'"))
                                               .Append("name = '")
                                               .Append("Folder")
                                               .Append("'").ToString();

        /// <summary>
        /// ロギング.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtNeedUpgradeTable() : base(false) {
            // ToString on the enum member yields its member name, which is the text a CREATE
            // statement containing that column holds.
            NeedColunmsName = CDtCreateFolderTable.Columns.S_FileLeafName.ToString();
        }

        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// こっち側で指定するカラム名
        /// </summary>
        public string NeedColunmsName { get; set; }       

        /// <summary>
        /// <see cref="DbDataReader"/>に従って、必要な要素が存在しないかをチェック.
        /// </summary>
        /// <param name="r"> <see cref="DbDataReader"/>.</param>
        /// <returns> 存在する場合はfalse.</returns>
        protected override bool Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            String string_path = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(string_path, "DbName : {0}", DbName);
            // Defaults to true, so a missing Folder table also reports that an upgrade is needed.
            bool ret = true;

            try
            {
                if (r.Read())
                {
                    // Column 0 holds Folder's stored CREATE TABLE statement text.
                    string createTableSql = r.GetString(0);

                    //アップグレードが必要なカラムがあるかをチェック、アップグレード済みの場合は、特に変種も必要ないので、FALSE
                      string needCol = NeedColunmsName;

                      // This is a case-sensitive substring test: any occurrence of the name, even
                      // inside a longer identifier, counts as present and returns false. A null
                      // NeedColunmsName makes Contains throw ArgumentNullException.
                      ret = !createTableSql.Contains(needCol);
                }

                return ret;
            }
            finally
            {
               // Logs the decision in finally, so it is recorded even if reading fails.
               s_log.LogLocalFunctionEnd(string_path, "ret={0} - DbName : {1}", ret, DbName);
            }
        }
    }
}
