/*
 * Writes one thumbnail record per execution, using a REPLACE statement over all Thumbnail columns,
 * so a row with the same key is swapped for the new one. CreateParameters declares an @-prefixed
 * parameter for each column, and SetDbParameters fills them by position from a Param object.
 */
#region Using

using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

#endregion


namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// Thumnailテーブルの同じキーがあったら置き換える SQLを発行する
    /// </summary>
    public class CDtReplaceThumbnail : CDtDaoCommandNonQuery<CDtReplaceThumbnail.Param>
    {
        #region Constructor

        public CDtReplaceThumbnail() : base(false) { /* NOP */ }

        #endregion


        #region Property

        /// <summary>実行するSQL</summary>
        public override string CommandText {
            get { return COMMAND; }
        }

        #endregion


        #region Parameter

        /// <summary>Insert処理に必要な情報</summary>
        public class Param
        {
            /// <summary>
            /// SetDbParameters writes these four properties in this order, which must follow the
            /// column order of CDtCreateThumbnailTable.COLUMNES.
            /// </summary>
            public Int64 DocumentId { get; set; }
            public Char Size { get; set; }
            public Byte[] Data { get; set; }
            public Int64 Created { get; set; }
        }

        /// <summary>空のパラメータを生成する</summary>
        protected override Param NewParameters()
        {
            // Unlike the Folder and Document inserts, this returns a fresh Param, whose values are
            // the type defaults: zeros, '\0' for Size and null for Data.
            return new Param();
        }

        /// <summary>引数の個数分SQLのパラメータを用意する</summary>
        protected override void CreateParameters()
        {
            // T and TT are read pairwise by index, so both arrays must have the same length and
            // order.
            for (int i = 0; i < T.Length; i++)
            {
                ParameterAdd("@" + T[i], TT[i]);
            }
        }

        #endregion


        #region Method

        /// <summary>パラメータの値を設定する</summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters) 
        {
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new ArgumentNullException("parameters"); }

            int i = 0;
            dbParameters[i++].Value = parameters.DocumentId;
            dbParameters[i++].Value = parameters.Size;
            dbParameters[i++].Value = parameters.Data;
            dbParameters[i++].Value = parameters.Created;

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }
        #endregion


        #region Constant

        /// <summary>ログ</summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Declared before COMMAND, which reads T, because static initializers run in textual
        /// order.
        /// </summary>
        private static readonly string[] T = CDtCreateThumbnailTable.COLUMNES;
        private static readonly DbType[] TT = CDtCreateThumbnailTable.COLUMNES_TYPE;

        private const String TABLE_NAME = "Thumbnail";

        /// <summary>実行するSQL</summary>
        private static readonly String COMMAND = DaoUtility.AppendCols(DaoUtility.VALUES(DaoUtility.AppendCols(DaoUtility.REPLACE(new StringBuilder(), TABLE_NAME).Append("("), T, 0).Append(")")).Append("("), "@", T, 0).Append(")").ToString();

        #endregion
    }
}
