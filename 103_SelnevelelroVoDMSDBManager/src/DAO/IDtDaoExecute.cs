namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    /// <summary>
    /// DBコネクタに発行できるコマンドのインターフェース。
    /// </summary>
    public interface IDtDaoExecute
    {
        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="ctl">DBコントローラ</param>
        /// <returns>実行結果</returns>
        object Execute(CDtDaoController ctl);
    }

    /// <summary>
    /// 結果の型を持つコマンドのインターフェース。
    /// </summary>
    /// <typeparam name="TResult">結果の型</typeparam>
    public interface IDtDaoExecute<TResult> : IDtDaoExecute
    {
        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="ctl">DBコントローラ</param>
        /// <returns>実行結果</returns>
        TResult Execute(CDtDaoController ctl);
    }
}
