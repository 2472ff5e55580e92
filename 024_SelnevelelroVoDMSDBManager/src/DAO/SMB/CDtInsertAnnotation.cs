/*
 * Inserts annotation strings for one document into the Annotation table, through a parameterized
 * INSERT built once from the table's column list. CreateParameters declares one named parameter
 * per column. SetDbParameters fills those parameters from DocumentId, which the caller sets
 * beforehand, together with the annotation text and its index. ExecuteDb runs the statement and
 * returns the affected row count from ExecuteNonQuery.
 */
#region Using

using Selnevel.iW.Common.Library.IO;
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
    /// Annotationテーブルに値を登録する SQLを発行する
    /// </summary>
    public class CDtInsertAnnotation : CDtAbstractDaoCommand<String[], String, int>
    {
        #region Constructor

        public CDtInsertAnnotation() : base(false) { /* NOP */ }

        #endregion


        #region Property

        /// <summary>実行するSQL</summary>
        public override String CommandText
        {
            get { return COMMAND; }
        }

        #endregion


        #region Constant / Field

        /// <summary>ログ</summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// A and AT are read pairwise by index, so both arrays must have the same length and order.
        /// They are declared before COMMAND because static initializers run in textual order.
        /// </summary>
        private static readonly string[] A = CDtCreateAnnotationTable.COLUMNES;
        private static readonly DbType[] AT = CDtCreateAnnotationTable.COLUMNES_TYPE;

        private const string TABLE_NAME = "Annotation";

        /// <summary>
        /// This value is not reset between executions, so every annotation written after one
        /// assignment shares the same DocumentId.
        /// </summary>
        private long m_documentID;

        /// <summary>実行するSQL</summary>
        private static readonly String COMMAND = DaoUtility.AppendCols(DaoUtility.VALUES(DaoUtility.AppendCols(DaoUtility.INSERT(new StringBuilder(), TABLE_NAME).Append("("), A, 0).Append(")")).Append("("), "@", A, 0).Append(")").Append(";").ToString();

        #endregion


        #region Method

        /// <summary>空のパラメータを生成する</summary>
        protected override String[] NewParameters()
        {
            return null;
        }

        /// <summary>引数の個数分SQLのパラメータを用意する</summary>
        protected override void CreateParameters()
        {
            // Parameter names are the column names with an @ prefix, matching the VALUES list
            // built into COMMAND.
            for (int i = 0; i < A.Length; i++)
            {
                ParameterAdd("@" + A[i], AT[i]);
            }
        }
        #endregion


        #region Parameter

        /// <summary>パラメータの値を設定する</summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, String parameters, int index)
        {
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }

            int i = 0;

            // Writes the first four parameters by position, so this order must match the column
            // order in A. The same string is stored as it is and in search-normalized form.
            dbParameters[i++].Value = DocumentId;       //  DocumentId,
            dbParameters[i++].Value = index;            //  AnnotationIndex,
            dbParameters[i++].Value = parameters;       //  Annotation,
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters);  //  SearchNormalizeAnnotation

            s_logger.LogDbParameters(GetType().Name, dbParameters);
        }
        
        /// <summary>登録するドキュメントのID</summary>
        internal long DocumentId
        {
            get { return m_documentID; }
            set { m_documentID = value; }
        }

        #endregion


        #region ExecuteNonQuery

        /// <summary>
        /// 「int ExecuteNonQuery()」を呼び出す
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        protected internal override int ExecuteDb(DbCommand cmd)
        {
            if (cmd == null) { throw new ArgumentNullException("cmd"); }
            return cmd.ExecuteNonQuery();
        }

        #endregion
    }
}
