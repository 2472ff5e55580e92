/*
 * Tells, with one query, whether a path is already recorded, either as a folder or as a document.
 * The statement unions a folder lookup on the full path with a document lookup on the path's
 * parent folder and leaf name, tagging folder rows '0' and document rows '1'. Callers set only the
 * full path. SetDbParameters splits it into its parts, and Read turns the first row into an
 * OutParams, or returns null when the path is unknown.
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
    public class CDtWatcherSelect : CDtDaoCommandQuery<CDtWatcherSelect.Param, CDtWatcherSelect.OutParams>
    {
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        public class Param
        {
            public String EncodedAbsLocation { get; set; }
        }

        /// <summary>
        /// Id holds the folder id for a folder row and the document id for a document row.
        /// FileLeafName is empty for a folder.
        /// </summary>
        public class OutParams
        {
            public Boolean IsDirectory { get; set; }
            public Int64 Id { get; set; }
            public String EncodedAbsLocation { get; set; }
            public String FileLeafName { get; set; }
        }

        private static readonly DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;
        private static readonly DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;
        /// <summary>
        /// The first select yields '0', the folder id, the location and an empty leaf name for a
        /// folder whose location equals the whole path. After UNION, the second yields '1', the
        /// document id, the folder location and the leaf name for a document joined to its folder
        /// by folder id, where the parent location and leaf name match. Both selects list four
        /// columns in the same order, which the union requires.
        /// </summary>
        private static readonly String COMMAND = DaoUtility.AND(
                                                DaoUtility.AND(
                                                    DaoUtility.WHERE(
                                                        DaoUtility.FROM(
                                                            DaoUtility.SELECT(
                                                                DaoUtility.UNION(
                                                                    DaoUtility.WHERE(
                                                                        DaoUtility.FROM(
                                                                            DaoUtility.SELECT(new StringBuilder())
                                                                                .Append("'0'")
                                                                                .Append(",").Append("f").Append(".").Append(CDtCreateFolderTable.Columns.FolderId)
                                                                                .Append(",").Append("f").Append(".").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                                                                .Append(",").Append("''")
                                                                        ).Append("Folder").Append(" f")
                                                                    )
                                                                    .Append("f").Append(".").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                                                    .Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("1")
                                                                )
                                                            )
                                                            .Append("'1'")
                                                            .Append(",").Append("d").Append(".").Append(CDtCreateDocTable.Columns.DocumentId)
                                                            .Append(",").Append("f").Append(".").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                                            .Append(",").Append("d").Append(".").Append(CDtCreateDocTable.Columns.FileLeafName)
                                                        ).Append("Folder").Append(" f,")
                                                         .Append("Document").Append(" d")
                                                    ).Append(" f").Append(".").Append(CDtCreateFolderTable.Columns.FolderId)
                                                    .Append("=").Append("d").Append(".").Append(CDtCreateDocTable.Columns.FolderId)
                                                ).Append("f").Append(".").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
                                                .Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("2")
                                            ).Append(" d").Append(".").Append(CDtCreateDocTable.Columns.FileLeafName)
                                            .Append("=@").Append(CDtCreateDocTable.Columns.FileLeafName).ToString();

        public CDtWatcherSelect() : base(false) { }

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
            // Two location parameters with different names are needed because the two selects
            // compare against different values: the whole path and its parent directory.
            ParameterAdd(String.Concat("@", CDtCreateFolderTable.Columns.EncodedAbsLocation, "1"), FT[3]);
            ParameterAdd(String.Concat("@", CDtCreateFolderTable.Columns.EncodedAbsLocation, "2"), FT[3]);
            ParameterAdd(String.Concat("@", CDtCreateDocTable.Columns.FileLeafName), DT[2]);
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
            //
            dbParameters[0].Value = parameters.EncodedAbsLocation;
            // Example: for X:\docs\a.txt the folder select gets the whole path, while the document
            // select gets X:\docs and a.txt. For a folder X:\docs, the document select looks for a
            // leaf named docs under X:\.
            String encodedAbsLocation = Path.GetDirectoryName(parameters.EncodedAbsLocation);
            dbParameters[1].Value = encodedAbsLocation;
            String fileLeafName = Path.GetFileName(parameters.EncodedAbsLocation);
            dbParameters[2].Value = fileLeafName;

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        protected override OutParams Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            OutParams rtn = null;
            // Only the first row is used and the query has no ordering. No row means the path is
            // not recorded.
            if (r.Read())
            {
                rtn = new OutParams();
                // The tag column is text, so it is compared with the string "0".
                rtn.IsDirectory = r.GetString(0) == "0";
                rtn.Id = r.GetInt64(1);
                rtn.EncodedAbsLocation = r.GetString(2);
                // The null check guards the leaf column; a folder row carries an empty string
                // here.
                if (!r.IsDBNull(3))
                {
                    rtn.FileLeafName = r.GetString(3);
                }
            }
            return rtn;
        }
    }
}
