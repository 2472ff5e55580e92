/*
 * Writes a thumbnail row for a document using a replace statement over every column of
 * CDtCreateThumbnailTable. CreateParameters adds one typed parameter per column. SetDbParameters
 * fills them from a Param in the fixed order document id, size, data, then logs them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    ///	CDtReplaceThumbnailはSQLでDBアクセスします。
    /// parameterオブジェクトで実行する場合は【Executeメソッド】、
    ///	【ExecuteScalarメソッド】、
    ///	で処理を行ってください
    /// parameterオブジェクトなしで実行可能なのは【ExecuteNonQueryメソッド】です。
    /// </summary>
    public class CDtReplaceThumbnail : CDtDaoCommandNonQuery<CDtReplaceThumbnail.Param>
    {
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        private const string TABLE_NAME = "Thumbnail";

        /// <summary>Parameter部分のみ、差し替えてもらう用</summary>
        private static readonly string[] T = CDtCreateThumbnailTable.COLUMNES;

        private static readonly DbType[] TT = CDtCreateThumbnailTable.COLUMNES_TYPE;
        /// <summary>
        /// Builds a replace into Thumbnail that lists every column with "@"-named placeholders;
        /// unlike the annotation insert, no trailing semicolon is appended.
        /// </summary>
        private static readonly string COMMAND = DaoUtility
            .AppendCols(DaoUtility.VALUES(DaoUtility.AppendCols(DaoUtility.REPLACE(new StringBuilder(), TABLE_NAME).Append("("), T, 0).Append(")")).Append("("), "@", T, 0).Append(")").ToString();

        public CDtReplaceThumbnail()
            : base(false)
        {
        }

        public override string CommandText
        {
            get { return COMMAND; }
        }


        /// <summary>
        /// Returns a new empty Param, where the other commands shown here return null.
        /// </summary>
        protected override Param NewParameters()
        {
            return new Param();
        }

        protected override void CreateParameters()
        {
            // T and TT are read pairwise, so both arrays need the same length and order.
            for (int i = 0; i < T.Length; i++)
            {
                ParameterAdd("@" + T[i], TT[i]);
            }
        }

        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtReplaceThumbnail.Param parameters)
        {
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new ArgumentNullException("parameters"); }
            int i = 0;
            // Positional: it assumes the first three columns are document id, size and data in
            // that order.
            dbParameters[i++].Value = parameters.DocumentId;
            dbParameters[i++].Value = parameters.Size;
            dbParameters[i++].Value = parameters.Data;

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }

        /// <summary>
        /// Carries one thumbnail: the owning document's id, a single-char size value and the image
        /// bytes.
        /// </summary>
        public class Param
        {
            public long DocumentId { get; set; }
            public char Size { get; set; }
            public byte[] Data { get; set; }
        }
    }
}
