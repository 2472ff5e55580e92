namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 仮想フォルダ情報リストと同期するコレクションのインターフェース
    /// </summary>
    public interface IDtObservableCollectionInterface
    {
        /// <summary>
        /// リストの同期数
        /// </summary>
        int ViewItemInfoListSyncCount { get; }

        /// <summary>
        /// 要素数
        /// </summary>
        int Count { get; }
    }
}
