/*
 * Creates a TempFolder table whose columns, types and constraints are those of Folder, with no
 * extra index.
 */
using System.Text;
using Selnevel.iW.Common.Library;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtCreateTempFolderTable :
                 CDtDaoCommandNonQuery
    {
        #region Definions
        internal const string TABLE_NAME = "TempFolder";
        #endregion

        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtCreateTempFolderTable()
            : base(false)
        {
        }
        #endregion

        /// <summary>
        /// CommandText
        /// </summary>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// This shares Folder's column-name array instance, so the two tables' column lists cannot
        /// diverge.
        /// </summary>
        internal static readonly string[] COLUMNES = CDtCreateFolderTable.COLUMNES;

        /// <summary>
        /// Because the rows are shared, EncodedAbsLocation stays UNIQUE and FolderId stays
        /// auto-incremented here as well.
        /// </summary>
        private static readonly string[][] SQL_COLUMNES = CDtCreateFolderTable.SQL_COLUMNES;
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES).Append(";")
            .ToString();
    }
}
