namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 同じ種類の ActionCommand の多重実行
    /// </summary>
    public enum DtActionCommandMultiType
    {
        /// <summary>
        /// 多重実行の指定なし (既定)
        /// </summary>
        Deny,

        /// <summary>
        /// 同じ種類のコマンドが実行中なら実行しない
        /// </summary>
        Single,

        /// <summary>
        /// 複数選択での実行を許可する
        /// </summary>
        EnableMultiSelection,
    }
}
