/*
 * Builds, once, a two-statement SQL text that copies into Folder and Document those rows of
 * TempFolder and TempDocument that are not there yet. The first statement inserts every TempFolder
 * row whose EncodedAbsLocation is absent from Folder, found with an EXCEPT over that column. The
 * second statement inserts TempDocument rows whose pair of folder EncodedAbsLocation and
 * FileLeafName is absent from the Folder and Document join. For those rows it takes FolderId from
 * the Folder row that matches by location.
 */
#region Using

using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Data.Common;
using System.Linq;
using System.Text;

#endregion


namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// Folder・Documentテーブルに差分を登録するSQLを発行する
    /// </summary>
    public class CDtDifInsert : CDtDaoCommandNonQuery
    {
        #region Constructor

        public CDtDifInsert() : base(false) { /* NOP */ }

        #endregion


        #region Property

        /// <summary>実行するSQL</summary>
        public override String CommandText
        {
            // Every call returns the same cached text, which contains no parameters.
            get { return COMMAND; }
        }

        #endregion


        #region Constant

        /// <summary>
        /// These column arrays must be initialized before COMMAND, because static initializers run
        /// in textual order and COMMAND reads them.
        /// </summary>
        private static readonly String[] D = CDtCreateDocTable.COLUMNES;
        private static readonly String[] F = CDtCreateFolderTable.COLUMNES;
        /// <summary>
        /// The Document insert depends on the Folder insert running first within the same text.
        /// Documents are joined to Folder by EncodedAbsLocation, so a document in a newly found
        /// folder gets a FolderId only because the first statement added its folder row. Example:
        /// one new TempFolder path with two TempDocument rows yields one Folder insert and two
        /// Document inserts, and both use the new FolderId from Folder.
        /// </summary>
        private static readonly String[] TF = CDtCreateTempFolderTable.COLUMNES;

        /// <summary>実行するSQL</summary>
        private static readonly String COMMAND = DaoUtility.AND(DaoUtility.AND(DaoUtility.AND(DaoUtility.WHERE(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.EXCEPT(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.AppendCols(DaoUtility.INSERT(DaoUtility.WHERE(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.EXCEPT(DaoUtility.FROM(DaoUtility.SELECT(DaoUtility.FROM(DaoUtility.AppendCols(DaoUtility.SELECT(DaoUtility.AppendCols(DaoUtility.INSERT(new StringBuilder(), "Folder").Append("("), F, 1).Append(")")), "f.", TF, 1)).Append("TempFolder").Append(" f,").Append("(")).Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)).Append("TempFolder"))).Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)).Append("Folder").Append(") t")).Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(";"), "Document").Append("("), D, 1).Append(")")).Append("f.").Append(CDtCreateFolderTable.Columns.FolderId).Append(","), "td.", D, 2)).Append("Folder").Append(" f,").Append("TempFolder").Append(" tf,").Append("TempDocument").Append(" td,").Append("(")).Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",d.").Append(CDtCreateFolderTable.Columns.FileLeafName)).Append("TempFolder").Append(" f,").Append("TempDocument").Append(" d")).Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId))).Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",d.").Append(CDtCreateFolderTable.Columns.FileLeafName)).Append("Folder").Append(" f,").Append("Document").Append(" d")).Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId).Append(") t ")).Append("  f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=tf.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)).Append(" tf.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=td.").Append(CDtCreateDocTable.Columns.FolderId)).Append("tf.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)).Append("td.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=t.").Append(CDtCreateDocTable.Columns.FileLeafName).ToString();

        #endregion
    }
}
