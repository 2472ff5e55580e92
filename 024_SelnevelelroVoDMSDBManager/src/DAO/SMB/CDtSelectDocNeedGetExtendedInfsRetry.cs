/*
 * Pages through documents whose extended-info state is ExtendedRetry, using a limit and an offset
 * from the caller. Each row comes back as an insert parameter record with the path rebuilt from
 * folder location and leaf name, the file metadata, and a fresh extended-info holder carrying the
 * row state. Unlike the NotProcessed fetch it takes an offset, so a caller can step through the
 * retry set page by page. With no ORDER BY, where each page begins and ends depends on the order
 * in which the database returns rows.
 */
using System;
using System.Collections.ObjectModel;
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
	/// 拡張データの再取得が要求されている文書を取りだす。
	/// </summary>
	public class CDtSelectDocNeedGetExtendedInfsRetry : CDtDaoCommandQuery<CDtSelectDocNeedGetExtendedInfsRetry.Param, Collection<CDtInsertExtendedInfs.Param>>
    {
        #region 実装

        public class Param
        {
            /// <summary>
            /// Example: Limit 50 with Offset 100 skips the first 100 matching rows and returns up
            /// to the next 50.
            /// </summary>
            public int Limit { get; set; }
            public int Offset { get; set; }
        }

        public CDtSelectDocNeedGetExtendedInfsRetry()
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
            ParameterAdd("@Limit", DbType.Int32);
            // Slot order is Limit then Offset, matching indexes 0 and 1 in SetDbParameters;
            // swapping either side alone would swap page size and start.
            ParameterAdd("@Offset", DbType.Int32);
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
            .SELECT()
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
                .AND().Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("=").Append((long)DtExtendedInfoState.ExtendedRetry)
            .LIMIT().Append("@Limit")
			.OFFSET().Append("@Offset")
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

            dbParameters[i++].Value = parameters.Limit;
            // Both values default to 0 in a fresh Param, and a limit of 0 asks for no rows.
            dbParameters[i++].Value = parameters.Offset;

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        public DtExtendedInfoState SelectState { get; set; }

        protected override Collection<CDtInsertExtendedInfs.Param> Read(System.Data.Common.DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            // An empty collection, not null, comes back when the page is past the end or nothing
            // matches.
            var result = new Collection<CDtInsertExtendedInfs.Param>();

            while (r.Read())
            {
                var index = new CDtInsertExtendedInfs.Param();
                index.DocumentId = r.GetInt64(0);
                // Column 2 is the folder location and column 1 the leaf name, joined back into the
                // full path.
                index.Path = Path.Combine(r.GetString(2), r.GetString(1));
                index.Created = r.GetInt64(3);
                index.Modified = r.GetInt64(4);
                index.FileSize = r.GetInt64(5);
                index.FileAttributes = r.GetInt32(6);
                index.ExtendedInfs = new CDtExtendedInfo();
                // The state is cast from the 64-bit column, so every record here carries
                // ExtendedRetry, the only state the query selects.
                index.ExtendedInfs.State = (DtExtendedInfoState)r.GetInt64(7);

                result.Add(index);
            }
            return result;
        }

        #endregion
    }
}
