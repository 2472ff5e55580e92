/*
 * Carries a caller-built SQL command, passed in through the constructor, and reads a single
 * integer result from it; CommandText itself stays empty. The static CreateQuery helper builds the
 * ALTER TABLE ... ADD COLUMN text for one chosen column, so a caller can add columns one at a time
 * instead of as CDtAddColumn's fixed batch.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// 指定カラム追加用パラメータのDTO
    /// </summary>
    public class CDtAddSpecifiedColumn : CDtDaoCommandQuery<int>
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_command">問い合わせ文.</param>
        public CDtAddSpecifiedColumn(string i_command) : base(true, i_command) { }

        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return string.Empty; } }

        /// <summary>
        /// 処理結果を返却する.
        /// </summary>
        /// <param name="r"><see cref="DbDataReader"/>にある結果セット.</param>
        /// <returns>0:不要、0以外:必要.</returns>
        protected override int Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            // Starts at -1, so an empty result set is reported as -1 rather than 0.
            int ret = -1;

            if (r.Read())
            {
                // Only the first column of the first row is read; any further rows are ignored.
                ret = r.GetInt32(0);
            }

            return ret;

        }

        /// <summary>アップグレード用追加クエリ.</summary>
        private const string AlterTableQuery = "ALTER TABLE ";

        /// <summary>アップグレード用追加クエリ.</summary>
        private const string AddColumnQuery = " ADD COLUMN ";

        /// <summary>
        /// カラム追加クエリ文を作る
        /// </summary>
        /// <param name="i_table">　テーブル名.</param>
        /// <param name="i_sqlColumns">新しくできたカラム名一覧（全部の）.</param>
        /// <param name="i_column">追加するカラムのインデックス.</param>
        /// <returns>カラム追加クエリ.</returns>
        public static String CreateQuery(string i_table, string[][] i_sqlColumns, int i_column)
        {
            // An empty array is rejected with the same ArgumentNullException as a null one.
            if (i_sqlColumns == null || i_sqlColumns.Length == 0)
            {
                throw new ArgumentNullException("i_sqlColumns");
            }

            StringBuilder buf = new StringBuilder();

            // No ';' is appended, so the result is one statement; e.g. table "Folder" with row
            // ["X", " INTEGER"] gives "ALTER TABLE Folder ADD COLUMN X INTEGER". An index outside
            // the outer array throws IndexOutOfRangeException.
            buf.Append(AlterTableQuery).Append(i_table).Append(AddColumnQuery).Append(string.Concat(i_sqlColumns[i_column]));
            return buf.ToString();
        }
    }
}
