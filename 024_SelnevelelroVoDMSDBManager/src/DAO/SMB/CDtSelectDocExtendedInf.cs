/*
 * Looks up one document by full path and returns it only if its extended-info state is
 * NotProcessed or ExtendedRetry. The path is split into directory and file name, which are matched
 * against Folder.EncodedAbsLocation and Document.FileLeafName. The first row read becomes an
 * insert parameter record with the path rebuilt, the file metadata, and a new extended-info holder
 * carrying the row's state. A missing document, or one in any other state, yields null.
 */
using System;
using System.Text;
using System.Data.Common;
using System.Data;
using System.IO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	/// <summary>
	/// 指定パスの文書のうち、拡張データの取得が要求されているものを取りだす。
	/// </summary>
    public class CDtSelectDocExtendedInf : CDtDaoCommandQuery<CDtSelectDocExtendedInf.Param, CDtInsertExtendedInfs.Param>
    {
        #region 実装

        /// <summary>
        /// Carries the full file path; SetDbParameters splits it, so it needs both the directory
        /// and the file name.
        /// </summary>
        public class Param
        {
            /// <summary>
            /// 検索する文書パス。
            /// </summary>
            public string Path { get; set; }
        }

        public CDtSelectDocExtendedInf()
            : base(false)
        {
        }

        /// <summary>
        /// コマンド。
        /// </summary>
		public override string CommandText { get { return COMMAND; } }

        protected override Param NewParameters()
        {
            return new Param();
        }

        protected override void CreateParameters()
        {
            // The order is location first, then leaf name, matching the two index writes in
            // SetDbParameters. The types come from fixed positions 3 and 2 of the table column
            // type arrays.
            ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, CDtCreateFolderTable.COLUMNES_TYPE[3]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileLeafName, CDtCreateDocTable.COLUMNES_TYPE[2]);
        }

        #endregion

        #region 内部実装

        private const string TABLE_NAME = "Document";

        /// <summary>
        /// ログ機能。
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// コマンド。
        /// </summary>
        private static readonly string COMMAND = new StringBuilder()
            .SELECT().Append(" ")
                .Append("d.").Append(CDtCreateDocTable.Columns.DocumentId).Append(",")
                .Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append(",")
                .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",")
                .Append("d.").Append(CDtCreateDocTable.Columns.Created).Append(",")
                .Append("d.").Append(CDtCreateDocTable.Columns.Modified).Append(",")
                .Append("d.").Append(CDtCreateDocTable.Columns.FileSize).Append(",")
                .Append("d.").Append(CDtCreateDocTable.Columns.FileAttributes).Append(",")
                .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState)
            .FROM().Append(TABLE_NAME).Append(" d,").Append("Folder").Append(" f")
            .WHERE().Append(" d.").Append(CDtCreateDocTable.Columns.FolderId).Append("=f.").Append(CDtCreateFolderTable.Columns.FolderId)
                .AND()
                    .Append("(")
                                .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("=").Append((long)DtExtendedInfoState.NotProcessed)
                            .OR()
                            .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("=").Append((long)DtExtendedInfoState.ExtendedRetry)
                            .Append(")")
                .AND()
                    .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                .AND()
                    .Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=@").Append(CDtCreateDocTable.Columns.FileLeafName)
            .ToString();

        /// <summary>
        /// DBパラメータをセット。
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            var i = 0;

            // Example: dir\a.txt gives location dir and leaf a.txt. The stored location has to
            // equal what GetDirectoryName returns, character for character, or no row matches.
            dbParameters[i++].Value = Path.GetDirectoryName(parameters.Path);
            dbParameters[i++].Value = Path.GetFileName(parameters.Path);

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        public DtExtendedInfoState SelectState { get; set; }

        protected override CDtInsertExtendedInfs.Param Read(System.Data.Common.DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            // Stays null when no row comes back.
            CDtInsertExtendedInfs.Param result = null;

            // Only the first row is read, so the caller gets at most one record even if several
            // rows match.
            if(r.Read())
            {
                result = new CDtInsertExtendedInfs.Param();
                result.DocumentId = r.GetInt64(0);
                // Columns 2 and 1 are the folder location and the leaf name, so this joins back
                // the two parts split in SetDbParameters.
                result.Path = Path.Combine(r.GetString(2), r.GetString(1));
                result.Created = r.GetInt64(3);
                result.Modified = r.GetInt64(4);
                result.FileSize = r.GetInt64(5);
                result.FileAttributes = r.GetInt32(6);
                result.ExtendedInfs = new CDtExtendedInfo();
                // The state column is read as a 64-bit integer and cast to the enum, so the record
                // keeps whichever of the two selected states the row had.
                result.ExtendedInfs.State = (DtExtendedInfoState)r.GetInt64(7);
            }
            return result;
        }

        #endregion
    }
}
