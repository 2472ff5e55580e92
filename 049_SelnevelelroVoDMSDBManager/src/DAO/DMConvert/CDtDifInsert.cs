/*
 * Holds one fixed SQL text, built once into a static field, that copies new entries from the temp
 * tables into Folder and Document. The text holds two statements separated by a semicolon. The
 * first copies TempFolder rows whose EncodedAbsLocation is not yet in Folder. The second copies
 * TempDocument rows whose pair of folder location and FileLeafName is not yet found in Folder
 * joined with Document. The class only supplies CommandText, and the base class runs it.
 */
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// Documentは無くて、TempDocumentにはあるファイルの情報をDocumentに入れる
    /// </summary>
    public class CDtDifInsert : CDtDaoCommandNonQuery
    {
        /// <summary>
        /// AppendCols takes a start index, so passing 1 leaves out the first column of a list and
        /// passing 2 leaves out the first two.
        /// </summary>
        private static readonly string[] D = CDtCreateDocTable.COLUMNES;
        private static readonly string[] F = CDtCreateFolderTable.COLUMNES;
        private static readonly string[] TF = CDtCreateTempFolderTable.COLUMNES;

        /// <summary>
        /// The folder statement runs first, so the document statement's join on EncodedAbsLocation
        /// can find folders it has just inserted. The first listed document column receives
        /// f.FolderId from Folder, and the rest come from td starting at index 2, so a new document
        /// points at the Folder id instead of the TempFolder id. For example, a file with a new
        /// leaf name in an existing folder path is inserted, while one present in both tables is
        /// removed by the EXCEPT.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.AND(DaoUtility.AND(DaoUtility.AND(DaoUtility.WHERE(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.EXCEPT(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.AppendCols(DaoUtility.INSERT(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.EXCEPT(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.AppendCols(DaoUtility.INSERT(new StringBuilder(), "Folder").Append("("), F, 1).Append(")")), "f.", TF, 1))
                .Append("TempFolder").Append(" f,").Append("("))
                .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
                .Append("TempFolder")))
                .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
                .Append("Folder").Append(") t"))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(";"), "Document").Append("("), D, 1).Append(")"))
                .Append("f.").Append(CDtCreateFolderTable.Columns.FolderId).Append(","), "td.", D, 2))
                .Append("Folder").Append(" f,").Append("TempFolder").Append(" tf,").Append("TempDocument").Append(" td,").Append("("))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",d.").Append(CDtCreateFolderTable.Columns.FileLeafName))
                .Append("TempFolder").Append(" f,").Append("TempDocument").Append(" d"))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId)))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",d.").Append(CDtCreateFolderTable.Columns.FileLeafName))
                .Append("Folder").Append(" f,").Append("Document").Append(" d"))
                .Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId).Append(") t "))
                .Append("  f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=tf.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
                .Append(" tf.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=td.").Append(CDtCreateDocTable.Columns.FolderId))
                .Append("tf.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation))
                .Append("td.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=t.").Append(CDtCreateDocTable.Columns.FileLeafName).ToString();

        public override string CommandText
        {
            get { return COMMAND; }
        }

        public CDtDifInsert()
            : base(false)
        {
        }
    }
}
