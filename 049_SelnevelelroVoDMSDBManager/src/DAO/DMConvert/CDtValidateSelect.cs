/*
 * Checks that the convert database has all seven tables (Folder, Document, Annotation, Thumbnail,
 * UserIndex, TempDocument and TempFolder) by running one SELECT with LIMIT 0 against each. LIMIT 0
 * returns no rows, so the statements read no data; if a table or column does not exist, the
 * command fails, and that failure is the result of the check. CDtDaoCommandCreaterConvert returns
 * this command from ValidateTablesCommand.
 */
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// [DMConvert]SELECT処理
    /// </summary>
    public class CDtValidateSelect : CDtDaoCommandNonQuery
    {
        /// <summary>
        /// COMMAND文字列
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
            DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
            DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
            DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
            DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
            DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(
            DaoUtility.LIMIT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(new StringBuilder()),                     // SELECT 
                CDtCreateFolderTable.COLUMNES, (int)CDtCreateFolderTable.Columns.FolderId))                                     // folder_id
                .Append(CDtCreateFolderTable.TABLE_NAME))                                                                       // FROM Folder
                .Append("0").Append(";")),                                                                                      // LIMIT 0;
                CDtCreateDocTable.COLUMNES, (int)CDtCreateDocTable.Columns.DocumentId))                                         // SELECT document_id
                .Append(CDtCreateDocTable.TABLE_NAME))                                                                          // FROM Document
                .Append("0").Append(";")),                                                                                      // LIMIT 0;
                CDtCreateAnnotationTable.COLUMNES, (int)CDtCreateAnnotationTable.Columns.DocumentId))                           // SELECT document_id
                .Append(CDtCreateAnnotationTable.TABLE_NAME))                                                                   // FROM Annotation
                .Append("0").Append(";")),                                                                                      // LIMIT 0;
                CDtCreateThumbnailTable.COLUMNES, (int)CDtCreateThumbnailTable.Columns.DocumentId))                             // SELECT document_id
                .Append(CDtCreateThumbnailTable.TABLE_NAME))                                                                    // FROM Thumbnail
                .Append("0").Append(";")),                                                                                      // LIMIT 0;
                CDtCreateUserIndexTable.COLUMNES, (int)CDtCreateUserIndexTable.Columns.DocumentId))                             // SELECT document_id
                .Append(CDtCreateUserIndexTable.TABLE_NAME))                                                                    // FROM UserIndex
                .Append("0").Append(";")),                                                                                      // LIMIT 0;
                CDtCreateDocTable.COLUMNES, (int)CDtCreateDocTable.Columns.DocumentId))                                         // SELECT document_id
                .Append(CDtCreateTempDocTable.TABLE_NAME))                                                                      // FROM TempDocument
                .Append("0").Append(";")),                                                                                      // LIMIT 0;
                CDtCreateFolderTable.COLUMNES, (int)CDtCreateFolderTable.Columns.FolderId))                                     // SELECT folder_id
                .Append(CDtCreateTempFolderTable.TABLE_NAME))                                                                   // FROM TempFolder
                .Append("0").Append(";")                                                                                        // LIMIT 0;
                .ToString();

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtValidateSelect()
            : base(false)
        {
        }

        /// <summary>
        /// 実行するSQLの文字列表現を返します。
        /// </summary>
        public override string CommandText
        {
            // COMMAND is built from the innermost call outward. The deepest SELECT, on Folder, is
            // the first statement, and each enclosing LIMIT/FROM/AppendCols/SELECT layer appends
            // the next one, ending with TempFolder. Each statement closes with a semicolon, so all
            // seven sit in one command string. TempDocument and TempFolder are probed through
            // Document's and Folder's column names, since those tables share the same definitions.
            // A table added to CDtCreateTables needs a matching layer here, or the check will not
            // cover it.
            get
            {
                return COMMAND;
            }
        }
    }
}
