/*
 * Rebuilds the search column of every annotation. The query reads DocumentId, Num and Annotation
 * from all Annotation rows, and Read runs a CDtUpdateAnnotationSColumn for each row with the
 * search-normalized annotation text. Read receives only the reader, so ExecuteInnerTran and
 * ConnectedCommand save the connection in m_con. That lets the updates run on the same connection
 * as the query.
 */
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Linq;
using System.Text;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// 全ての注釈属性のIdをキーに検索文列の更新する
    /// </summary>
    public class CDtUpdateAllAnnotationSColumn : CDtDaoCommandQuery<int>
    {
        /// <summary>
        /// ロギング.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>注釈の DocumentId, Num, Annotation を取得するコマンド.</summary>
        private static readonly string COMMAND = DaoUtility.FROM(DaoUtility.SELECT(new StringBuilder())
            .Append(CDtCreateAnnotationTable.Columns.DocumentId)
            .Append(",").Append(CDtCreateAnnotationTable.Columns.Num)
            .Append(",").Append(CDtCreateAnnotationTable.Columns.Annotation))
            .Append("Annotation").ToString();

        /// <summary>トランザクション内で検索を行う<see cref="CAutoTransactionConnectedDao{TParam, TResult}.Execute"/>で<br />
        /// データベースをオープン後、<see cref="AbstractTransactionDaoSqLite{TParam, TResult}.ExecuteInnerTran(DbConnection)"/>にコネクションを渡す.
        /// </summary>
        private DbConnection m_con;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtUpdateAllAnnotationSColumn() : base(false) { }

        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// 取得したデータベースのコネクションを保持する.
        /// <see cref="AbstractTransactionDaoSqLite{TParam, TResult}.ExecuteInnerTran(DbConnection)"/>
        /// </summary>
        /// <param name="con">コネクション.</param>
        /// <returns>0:成功,0以外 失敗.</returns>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {

            // Saved before calling base, because the base call goes on to run the query whose Read
            // needs m_con.
            m_con = con;
            return base.ExecuteInnerTran(con);
        }
        /// <summary>
        /// <see cref="AbstractDaoSql{TParam, TResult}.ConnectedCommand"/>のオーバーロード.<br />
        /// 取得したコネクションを保持する.<br />
        /// 値取得クエリを実施する.
        /// </summary>
        /// <param name="con">コネクション.</param>
        /// <returns>取得データ.</returns>
        protected internal override CDtAbstractDaoCommand<int>.DisposableCommand ConnectedCommand(DbConnection con)
        {
            // The same capture, for the path that connects the command without going through
            // ExecuteInnerTran.
            m_con = con;
            return base.ConnectedCommand(con);
        }

        /// <summary>
        /// <see cref="DbDataReader"/>のレコードから各値を取出す、最初の取得が行われた場合FALSE
        /// </summary>
        /// <param name="r"> <see cref="DbDataReader"/>.</param>
        /// <returns> 0:成功,0以外 失敗.</returns>
        protected override int Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            String string_path = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(string_path, "DbName : {0}", DbName);

            // Counts the annotation rows processed, so an empty table returns 0.
            int count = 0;

            try
            {
                // One update command serves all rows, and its parameters are overwritten on each
                // row before execution.
                using (var updateDao = new CDtUpdateAnnotationSColumn())
                {
                    // The update is connected once, on the saved connection, for the whole loop.
                    using (InternalConnectedCmd(m_con, updateDao))
                    {
                        while (r.Read())
                        {
                            // Reads follow the SELECT column order: DocumentId as Int64, Num as
                            // Int32, then Annotation as text.
                            int i = 0;
                            updateDao.Parameters.DocumentId = r.GetInt64(i++);
      
                            updateDao.Parameters.Num = r.GetInt32(i++);
                            // The stored value is the form returned by ToSearchNormalize, not the
                            // raw annotation.
                            updateDao.Parameters.S_Annotation = Selnevel.iW.Common.Library.IO.CIwString.ToSearchNormalize(r.GetString(i++));

                            // Executes at once with the current row's values while the reader is
                            // still open on the same connection.
                            InternalExecuteParam(updateDao);

                            count++;
                        }

                    }
                }

                // Returns the processed-row count as the result, not a status code.
                return count;
                
            }
            finally
            {
                s_log.LogLocalFunctionEnd(string_path, "ret={0} - DbName : {1}", count, DbName);
            }
        }
    }
}
