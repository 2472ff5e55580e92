/*
 * Looks up the stored document for a file on disk and returns it only when the recorded
 * attributes, creation time, last-write time or size differ from the file's current values. The
 * SQL is built once into a static string. On each run the six parameters are filled by position
 * from a FileInfo, and the reader takes the first row's document id and extended-info state. A
 * null result tells the caller there is nothing to update: either no row exists for that folder
 * and name, or every compared value matches.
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
    public class CDtWatcherComp : CDtDaoCommandQuery<CDtWatcherComp.Param, CDtWatcherComp.OutParam>
    {
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Only the file is needed: its directory name and leaf name locate the row, and its
        /// metadata is what gets compared.
        /// </summary>
        public class Param
        {
            public FileInfo FileInfo { get; set; }
        }
        /// <summary>
        /// Both values come from the first matching row. The state is stored as an integer and cast
        /// back to the enum.
        /// </summary>
        public class OutParam
        {
            public Int64 DocumentId { get; set; }
            public DtExtendedInfoState ExtendedInfoState { get; set; }
        }

        /// <summary>
        /// Column types are taken by position from the tables' type arrays, so the indexes used in
        /// CreateParameters depend on the column order of those arrays.
        /// </summary>
        private static readonly DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;
        private static readonly DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;
        /// <summary>
        /// Built from the innermost call outward: the select list of document id and state, the
        /// Folder and Document sources aliased f and d, and the join on folder id. Then come the
        /// folder location and leaf name equalities, and finally the attribute, created, modified
        /// and size inequalities placed between the appended parentheses and joined through the OR
        /// helper. Each helper receives the builder, and the code keeps appending to what it
        /// returns.
        /// </summary>
        private static readonly String COMMAND = DaoUtility.OR(
                                                DaoUtility.OR(
                                                    DaoUtility.OR(
                                                        DaoUtility.AND(
                                                            DaoUtility.AND(
                                                                DaoUtility.AND(
                                                                    DaoUtility.WHERE(
                                                                        DaoUtility.FROM(
                                                                            DaoUtility.SELECT(new StringBuilder())
                                                                                .Append(" ").Append("d").Append(".")
                                                                                    .Append(CDtCreateDocTable.Columns.DocumentId)
                                                                                .Append(",").Append(" ").Append("d").Append(".")
                                                                                    .Append(CDtCreateDocTable.Columns.ExtendedInfoState)
                                                                        )
                                                                        .Append("Folder").Append(" f,")
                                                                        .Append("Document").Append(" d")
                                                                    )
                                                                    .Append(" f").Append(".").Append(CDtCreateFolderTable.Columns.FolderId)
                                                                    .Append("=").Append("d").Append(".")
                                                                        .Append(CDtCreateDocTable.Columns.FolderId)
                                                                )
                                                                .Append("f").Append(".")
                                                                    .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@")
                                                                    .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                                            )
                                                            .Append("d").Append(".")
                                                                .Append(CDtCreateDocTable.Columns.FileLeafName).Append("=@")
                                                                .Append(CDtCreateDocTable.Columns.FileLeafName)
                                                        )
                                                        .Append("(").Append(" ").Append("d").Append(".")
                                                            .Append(CDtCreateDocTable.Columns.FileAttributes).Append("!=@")
                                                            .Append(CDtCreateDocTable.Columns.FileAttributes)
                                                    )
                                                    .Append(" ").Append("d").Append(".")
                                                        .Append(CDtCreateDocTable.Columns.Created).Append("!=@")
                                                        .Append(CDtCreateDocTable.Columns.Created)
                                                )
                                                .Append(" ").Append("d").Append(".")
                                                    .Append(CDtCreateDocTable.Columns.Modified).Append("!=@")
                                                    .Append(CDtCreateDocTable.Columns.Modified)
                                            )
                                            .Append(" ").Append("d").Append(".")
                                                .Append(CDtCreateDocTable.Columns.FileSize).Append("!=@")
                                                .Append(CDtCreateDocTable.Columns.FileSize)
                                            .Append(")")
                                            .Append(";").ToString();

        public CDtWatcherComp() : base(false) { }

        public override string CommandText
        {
            get { return COMMAND; }
        }

        protected override Param NewParameters()
        {
            return new Param();
        }

        /// <summary>
        /// This order fixes each parameter's index, and SetDbParameters fills them by index, so
        /// both lists must change together.
        /// </summary>
        protected override void CreateParameters()
        {
            ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[3]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileLeafName, DT[2]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileAttributes, DT[5]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.Created, DT[7]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.Modified, DT[8]);
            ParameterAdd("@" + CDtCreateDocTable.Columns.FileSize, DT[6]);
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
            // Example: for the file X:\docs\a.txt the folder parameter gets X:\docs and the leaf
            // parameter gets a.txt.
            dbParameters[ix++].Value = parameters.FileInfo.DirectoryName;
            dbParameters[ix++].Value = parameters.FileInfo.Name;
            // Attributes are stored as their integer flags value.
            dbParameters[ix++].Value = (int)parameters.FileInfo.Attributes;
            // Times are compared as UTC FILETIME ticks, so a change of local time zone does not
            // change the compared values.
            dbParameters[ix++].Value = parameters.FileInfo.CreationTime.ToFileTimeUtc();
            dbParameters[ix++].Value = parameters.FileInfo.LastWriteTime.ToFileTimeUtc();
            // Length throws FileNotFoundException if the file no longer exists, and the exception
            // propagates to the caller.
            dbParameters[ix++].Value = parameters.FileInfo.Length;

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        protected override OutParam Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            OutParam rtn = null;
            // Only the first row is read and any further matches are ignored; no row gives null.
            if (r.Read())
            {
                rtn = new OutParam();
                rtn.DocumentId = r.GetInt64(0);
                // The state column is read as a 64-bit integer, the same width the document update
                // writes.
                rtn.ExtendedInfoState = (DtExtendedInfoState)r.GetInt64(1);
            }
            return rtn;
        }
    }
}
