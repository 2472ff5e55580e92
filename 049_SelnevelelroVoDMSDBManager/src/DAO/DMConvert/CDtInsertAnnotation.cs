/*
 * Inserts annotation rows into the Annotation table, one value per column in
 * CDtCreateAnnotationTable order. DocumentId must be set on the command before it runs. Each
 * SetDbParameters call then fills the document id, the given index, the text and its
 * search-normalized form. ExecuteDb returns the affected row count from ExecuteNonQuery.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    public class CDtInsertAnnotation : CDtAbstractDaoCommand<string[], string, int>
    {
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        private const string TABLE_NAME = "Annotation";

        private static readonly string[] A = CDtCreateAnnotationTable.COLUMNES;
        private static readonly DbType[] AT = CDtCreateAnnotationTable.COLUMNES_TYPE;

        /// <summary>
        /// Builds an insert into Annotation that lists every column, with one placeholder per
        /// column named "@" plus the column name.
        /// </summary>
        private static readonly string COMMAND = DaoUtility.AppendCols(DaoUtility.VALUES(DaoUtility.AppendCols(DaoUtility.INSERT(new StringBuilder(), TABLE_NAME).Append("("), A, 0).Append(")")).Append("("), "@", A, 0)
            .Append(")").Append(";").ToString();

        private long m_documentID;

        public CDtInsertAnnotation()
            : base(false)
        {
        }

        public override string CommandText
        {
            get { return COMMAND; }
        }

        protected override string[] NewParameters()
        {
            return null;
        }

        protected override void CreateParameters()
        {
            // A and AT are read pairwise, so both arrays need the same length and order.
            for (int i = 0; i < A.Length; i++)
            {
                ParameterAdd("@" + A[i], AT[i]);
            }
        }

        /// <summary>
        /// Positional: it assumes the first four columns are document id, index, text and
        /// normalized text, so reordering COLUMNES means these lines must change too.
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, string parameters, int index)
        {
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }
            int i = 0;

            // Read from the field, so every row written before DocumentId changes carries the same
            // id.
            dbParameters[i++].Value = DocumentId;
            dbParameters[i++].Value = index;
            dbParameters[i++].Value = parameters;
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters);

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        internal long DocumentId
        {
            get { return m_documentID; }
            set { m_documentID = value; }
        }

        protected internal override int ExecuteDb(DbCommand cmd)
        {
            if (cmd == null) { throw new ArgumentNullException("cmd"); }
            return cmd.ExecuteNonQuery();
        }
    }
}
