using System;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    // ElroVo022103↓
    /// <summary>
    /// 参照系処理用のコマンド
    /// </summary>
    public abstract class CDtDaoCommandQuery<TResult> : CDtAbstractDaoCommand<TResult>
    {
        /// <summary>
        /// DbDataReaderを読み込む
        /// </summary>
        /// <param name="r">DbDataReader</param>
        /// <returns>結果</returns>
        protected abstract TResult Read(DbDataReader r);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        protected CDtDaoCommandQuery(Boolean isTransaction) :
            base(isTransaction)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        /// <param name="commandText">DBコマンドの文</param>
        protected CDtDaoCommandQuery(Boolean isTransaction, String commandText) :
            base(isTransaction, commandText)
        {
        }
        
        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="cmd">コマンド</param>
        /// <returns>結果</returns>
        protected internal override TResult ExecuteDb(DbCommand cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            // Same as the parameterised query: the reader is disposed once Read returns, so Read
            // must not return anything that still reads from it later.
            using (DbDataReader r = cmd.ExecuteReader())
            {
                return Read(r);
            }
        }
    }
}
