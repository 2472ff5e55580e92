using System;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// 複数のクエリで実行する処理
    /// </summary>
    public abstract class CDtDaoCommandMulti<TParams, TResult> : CDtAbstractDaoCommand<TParams, TResult>
        where TParams : new()
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        protected CDtDaoCommandMulti(Boolean isTransaction) :
            base(isTransaction)
        {
        }

        /// <summary>
        /// コマンド文
        /// </summary>
        public override sealed string CommandText
        {
            // The empty text is never run as SQL here, because execution goes straight to
            // AbstruactExecute.
            get { return ""; }
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="con">コネクション</param>
        /// <returns>実行結果</returns>
        protected internal override sealed TResult ExecuteInnerTran(DbConnection con)
        {
            // No ConnectedCommand and no parameter binding happen on this path; the derived class
            // issues its own commands on con.
            return AbstruactExecute(con);
        }
        
        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="con">コネクション</param>
        /// <returns>実行結果</returns>
        protected abstract TResult AbstruactExecute(DbConnection con);

        /// <summary>
        /// パラメータを生成する
        /// </summary>
        protected override sealed void CreateParameters()
        {
        }

        /// <summary>
        /// DBパラメータにパラメータ値を設定する
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">設定値</param>
        protected override sealed void SetDbParameters(DbParameterCollection dbParameters, TParams parameters)
        {
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="cmd">コマンド</param>
        /// <returns>結果</returns>
        protected internal override TResult ExecuteDb(DbCommand cmd)
        {
            // Not reached through ExecuteInnerTran above; any direct call throws.
            throw new NotSupportedException();
        }
    }
}
