/*
 * Writes a file's current creation time, last-write time, attributes and size, plus an
 * extended-info state, onto the Document row with the given id. The statement is built once. Each
 * run fills its six parameters by position from Param, so the order in CreateParameters and the
 * order in SetDbParameters must agree.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtWatcherUpDoc : CDtDaoCommandNonQuery<CDtWatcherUpDoc.Param>
    {
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// FileInfo supplies the metadata. ExtendedInfoState is written exactly as given, so the
        /// caller decides whether to keep or reset it.
        /// </summary>
        public class Param
        {
            public Int64 DocumentId { get; set; }
            public FileInfo FileInfo { get; set; }
            public DtExtendedInfoState ExtendedInfoState { get; set; }
        }
        private static readonly DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;
        /// <summary>
        /// Produces an update of the Document table that sets the five columns from their
        /// parameters, limited to the row whose DocumentId equals the id parameter. An id with no
        /// row changes nothing.
        /// </summary>
        private static readonly String COMMAND = DaoUtility.WHERE(
                                                    DaoUtility.UPDATE_SET(new StringBuilder(), "Document")
                                                        .Append(CDtCreateDocTable.Columns.Created)
                                                        .Append("=@").Append(CDtCreateDocTable.Columns.Created)
                                                        .Append(", ").Append(CDtCreateDocTable.Columns.Modified)
                                                        .Append("=@").Append(CDtCreateDocTable.Columns.Modified)
                                                        .Append(", ").Append(CDtCreateDocTable.Columns.FileAttributes)
                                                        .Append("=@").Append(CDtCreateDocTable.Columns.FileAttributes)
                                                        .Append(", ").Append(CDtCreateDocTable.Columns.FileSize)
                                                        .Append("=@").Append(CDtCreateDocTable.Columns.FileSize)
                                                        .Append(", ").Append(CDtCreateDocTable.Columns.ExtendedInfoState)
                                                        .Append("=@").Append(CDtCreateDocTable.Columns.ExtendedInfoState)
                                                    )
                                                         .Append(CDtCreateDocTable.Columns.DocumentId)
                                                        .Append("=@").Append(CDtCreateDocTable.Columns.DocumentId).ToString();

        public CDtWatcherUpDoc() : base(false) { }

        public override string CommandText
        {
            get { return COMMAND; }
        }

        protected override Param NewParameters()
        {
            return new Param();
        }

        protected override void CreateParameters()
        {
            // Parameters are added in this order and filled by the same indexes below. DocumentId
            // therefore comes first here, even though its placeholder is last in the statement.
            ParameterAdd("@" + CDtCreateDocTable.Columns.DocumentId, DT[0]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.Created, DT[7]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.Modified, DT[8]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileAttributes, DT[5]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileSize, DT[6]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.ExtendedInfoState, DT[11]);
        }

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

            int ix = 0;
            //UPDATE Document SET
            dbParameters[ix++].Value = parameters.DocumentId;
            // Times are stored as UTC FILETIME ticks, the form CDtWatcherComp compares against.
            dbParameters[ix++].Value = parameters.FileInfo.CreationTime.ToFileTimeUtc();
            dbParameters[ix++].Value = parameters.FileInfo.LastWriteTime.ToFileTimeUtc();
            dbParameters[ix++].Value = (int)parameters.FileInfo.Attributes;
            // Length throws FileNotFoundException if the file no longer exists.
            dbParameters[ix++].Value = parameters.FileInfo.Length;
            // The state enum is stored as a 64-bit integer, which CDtWatcherComp reads back with
            // GetInt64.
            dbParameters[ix++].Value = (long)parameters.ExtendedInfoState;

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }
    }
}
