/*
 * Creates a TempDocument table with exactly the Document column definitions, plus its own unique
 * index over FolderId and FileLeafName.
 */
using System.Text;
using Selnevel.iW.Common.Library;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtCreateTempDocTable :
                 CDtDaoCommandNonQuery
    {
        #region Definions
        internal const string TABLE_NAME = "TempDocument";
        #endregion

        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtCreateTempDocTable()
            : base(false)
        {
        }
        #endregion

        /// <summary>
        /// CommandText
        /// </summary>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// This is the same array instance as Document's, so any change to the Document columns
        /// changes this table's definition too.
        /// </summary>
        private static readonly string[][] SQL_COLUMNES = CDtCreateDocTable.SQL_COLUMNES;
        /// <summary>
        /// As in Document, idx_TempDocument_1 rejects a second row with the same FolderId and
        /// FileLeafName pair.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
             .Append(";")
             .Append("CREATE UNIQUE INDEX idx_").Append(CDtCreateTempDocTable.TABLE_NAME).Append("_1 ON ")
             .Append(CDtCreateTempDocTable.TABLE_NAME).Append("(")
             .Append(CDtCreateDocTable.Columns.FolderId).Append(",").Append(CDtCreateDocTable.Columns.FileLeafName)
             .Append(");")
            .ToString();

    }
}
