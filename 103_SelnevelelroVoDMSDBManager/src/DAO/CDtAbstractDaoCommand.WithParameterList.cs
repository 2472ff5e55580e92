/*
 * Runs one database command once for each element of a parameter list. ExecuteInnerTran connects
 * the command, then ExecuteParam walks Parameters. For each element, the derived SetDbParameters
 * fills the DB parameters from that element and its index, then ExecuteDb runs, so the same
 * command text is reused with changing values. The list lives in the base class's single
 * Parameters slot, which here holds the whole TList. The base's one-object SetDbParameters
 * overload is sealed to throw, so derived classes implement only the indexed per-element overload.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// コマンドの抽象クラス
    /// </summary>
    public abstract class CDtAbstractDaoCommand<TList, TParams, TResult> : CDtAbstractDaoCommand<TList, TResult>, IDtDaoExecute<TResult>, IDtDaoExecute
        where TList : IList<TParams>
    {
        #region メンバ変数

        /// <summary>
        /// ログ
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// DBコマンド
        /// </summary>
        private DbCommand m_cmd;

        #endregion メンバ変数

        #region プロパティ

        /// <summary>
        /// パラメータ
        /// </summary>
        public new TList Parameters
        {
            // Reads the storage the base Parameters property uses; this hiding property exposes it
            // as a getter only.
            get { return base.Parameters; }
        }

        /// <summary>
        /// パラメータ
        /// </summary>
        public void SetParameters(TList list)
        {
            // Replaces the whole list. The base constructor already stored a NewParameters result
            // here, so this is how callers supply the elements to run.
            base.Parameters = list;
        }

        #endregion プロパティ

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        protected CDtAbstractDaoCommand(Boolean isTransaction) :
            base(isTransaction)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="isTransaction">トランザクションを使用しているかどうか</param>
        /// <param name="commandText">DBコマンドの文</param>
        protected CDtAbstractDaoCommand(Boolean isTransaction, String commandText) :
            base(isTransaction, commandText)
        {
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="cmd">DBコマンド</param>
        protected override void CopyCommand(DbCommand cmd)
        {
            base.CopyCommand(cmd);
            // Keeps its own reference alongside the base class's copy, because the private
            // ExecuteParam here cannot reach the base's private field.
            m_cmd = cmd;
        }

        #region IDtDaoExecute メンバ

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="con">コネクション</param>
        /// <returns>実行結果</returns>
        protected internal override TResult ExecuteInnerTran(DbConnection con)
        {
            // Whatever ConnectedCommand returns is disposed once the loop finishes or throws.
            using (this.ConnectedCommand(con))
            {
                return this.ExecuteParam();
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        private TResult ExecuteParam()
        {
            try
            {
                TResult result = default(TResult);
                // i counts elements from 0, e.g. a three-element list runs with indexes 0, 1 and
                // 2.
                int i = 0;
                foreach (TParams param in this.Parameters)
                {
                    SetDbParameters(m_cmd.Parameters, param, i++);
                    // Each call overwrites result, so the return value is the last element's
                    // result. An empty list executes nothing and returns default(TResult), such as
                    // 0 for Int32.
                    result = ExecuteDb(m_cmd);
                }

                return result;
            }
            catch (DbException)
            {
                // Logs the command text, not the parameter values, then rethrows with the original
                // stack trace. Elements already executed before the failure are not undone here.
                s_log.LogError(m_cmd.CommandText);
                throw;
            }
        }

        #endregion privateメソッド

        #region 継承クラス向けメソッド

        /// <summary>
        /// DBパラメータにパラメータ値を設定する
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">設定値</param>
        sealed protected override void SetDbParameters(DbParameterCollection dbParameters, TList parameters)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <typeparam name="TL">ベースのコマンドのパラメータ型</typeparam>
        /// <typeparam name="TP">ベースのコマンドのパラメータ型</typeparam>
        /// <typeparam name="TR">ベースのコマンドの結果型</typeparam>
        /// <param name="cmd">コマンド</param>
        /// <returns>実行結果</returns>
        protected override TR InternalExecuteParam<TL, TP, TR>(CDtAbstractDaoCommand<TL, TP, TR> cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            // Runs the given command's per-element loop directly, skipping the ConnectedCommand
            // step that ExecuteInnerTran performs.
            return cmd.ExecuteParam();
        }

        /// <summary>
        /// DBパラメータにパラメータ値を設定する
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">設定値</param>
        /// <param name="index">インデックス</param>
        abstract protected void SetDbParameters(DbParameterCollection dbParameters, TParams parameters, int index);

        #endregion

        #endregion メソッド
    }
}
