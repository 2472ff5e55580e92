/*
 * Fetches a batch of documents whose extended-info state is NotProcessed, up to the caller's
 * limit, joining each with its folder to rebuild the full path. Each row becomes an insert
 * parameter record holding the file metadata and a fresh extended-info holder that carries the row
 * state. All rows read are returned together in one collection. The query has no ORDER BY, so
 * which rows fill a batch is left to the database.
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
	/// 拡張データの取得が要求されている文書を取りだす。
	/// </summary>
    public class CDtSelectDocNeedGetExtendedInfs : CDtDaoCommandQuery<CDtSelectDocNeedGetExtendedInfs.Param, Collection<CDtInsertExtendedInfs.Param>>
    {
        #region 実装

        /// <summary>
        /// Limit is the only input, bound as Int32 to the LIMIT clause.
        /// </summary>
        public class Param
        {
            public int Limit { get; set; }
        }

        public CDtSelectDocNeedGetExtendedInfs()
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
            // The single slot is filled at index 0 in SetDbParameters.
            ParameterAdd("@Limit", DbType.Int32);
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
                .AND().Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("=").Append((long)DtExtendedInfoState.NotProcessed)
            	.LIMIT().Append("@Limit")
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

            // Example: Limit 100 returns at most 100 documents. A Param fresh from NewParameters
            // has Limit 0, which asks for no rows.
            dbParameters[i++].Value = parameters.Limit;

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        public DtExtendedInfoState SelectState { get; set; }

        protected override Collection<CDtInsertExtendedInfs.Param> Read(System.Data.Common.DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            // An empty collection, not null, comes back when nothing matches.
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
                // NotProcessed, the only state the query selects.
                index.ExtendedInfs.State = (DtExtendedInfoState)r.GetInt64(7);

                result.Add(index);
            }
            return result;
        }

        #endregion
    }
}
