/*
 * Builds one fixed script of ALTER TABLE ... ADD COLUMN statements when the static field is
 * initialized, and serves it as the command text. Running it adds the listed columns to Folder,
 * Document, Annotation, TempFolder and TempDocument in a single batch. Each statement takes its
 * column definition from one row of that table class's column array.
 */
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using System.Linq;
using System.Text;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// カラムを追加する
    /// </summary>
    public class CDtAddColumn : CDtDaoCommandNonQuery
    {
        /// <summary>拡張カラム文追加コマンド.</summary>
        private static readonly string COMMAND = createCommand();

        /// <summary>
        /// コマンドを作る
        /// </summary>
        /// <returns>コマンド</returns>
        private static string createCommand()
        {

            // Each addColumn call appends to this same builder and returns it, so the statements
            // build up in call order.
            StringBuilder buf = new StringBuilder();

            buf = addColumn(buf, "Folder", CDtCreateFolderTable.SQL_COLUMNES, 7);
            // The inner call runs first, so the statement for row 12 comes before the one for row
            // 13.
            buf = addColumn(addColumn(buf, "Document", CDtCreateDocTable.SQL_COLUMNES, 12), "Document", CDtCreateDocTable.SQL_COLUMNES, 13);
            buf = addColumn(buf, "Annotation", CDtCreateAnnotationTable.SQL_COLUMNES, 3);

            // The Temp tables reuse the same definition arrays and rows as their counterparts, so
            // both schemas gain the same columns.
            buf = addColumn(buf, "TempFolder", CDtCreateFolderTable.SQL_COLUMNES, 7);
            buf = addColumn(addColumn(buf, "TempDocument", CDtCreateDocTable.SQL_COLUMNES, 12), "TempDocument", CDtCreateDocTable.SQL_COLUMNES, 13);

            return buf.ToString();
        }

        /// <summary>
        /// カラム追加命令コマンドを作る
        /// </summary>
        /// <param name="buf">文字列</param>
        /// <param name="tbl">テーブル名</param>
        /// <param name="cols">カラム名</param>
        /// <param name="col">NULLカラムインデックス</param>
        /// <returns>文字列</returns>
        private static StringBuilder addColumn(StringBuilder buf, string tbl, string[][] cols, int col)
        {
            // The pieces of cols[col] are joined with no separator, and each statement ends with
            // ';'. An index past the end of the array throws IndexOutOfRangeException.
            buf.Append("ALTER TABLE ").Append(tbl).Append(" ADD COLUMN ").Append(string.Concat(cols[col])).Append(";");
            return buf;
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtAddColumn() : base(true) { }
        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return COMMAND; } }
    }
}
