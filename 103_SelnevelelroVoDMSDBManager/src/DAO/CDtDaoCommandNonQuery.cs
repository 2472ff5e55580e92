/*
 * Fixes the result type of a parameterized command to Int32 and runs it with ExecuteNonQuery, for
 * statements that change rows rather than return them.
 */
using System;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// Insert,update,delete用のコマンド
    /// </summary>
    public abstract class CDtDaoCommandNonQuery<TParams> : CDtAbstractDaoCommand<TParams, Int32>
        where TParams : new()
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        protected CDtDaoCommandNonQuery(Boolean isTransaction) :
            base(isTransaction)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        /// <param name="commandText">DBコマンドの文</param>
        protected CDtDaoCommandNonQuery(Boolean isTransaction, String commandText) :
            base(isTransaction, commandText)
        {
        }

        #region 継承クラス向けメソッド

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="cmd">コマンド</param>
        /// <returns>結果</returns>
        protected internal sealed override Int32 ExecuteDb(DbCommand cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            // ExecuteNonQuery returns the number of rows affected for INSERT, UPDATE and DELETE
            // (e.g. 3 when an UPDATE matches three rows) and -1 for most other statements. The
            // override is sealed so subclasses keep this result.
            return cmd.ExecuteNonQuery();
        }

        #endregion
    }
}
