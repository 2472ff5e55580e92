namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ワーカーの処理の種類 (エラーメッセージの選択に使う)
    /// </summary>
    public enum DtWorkerProcessType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,
    }
}
