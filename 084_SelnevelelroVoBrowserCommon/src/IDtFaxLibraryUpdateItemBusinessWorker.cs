namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファクスライブラリのドキュメント一覧を更新するビジネスワーカーのインターフェース。
    /// ビュー監視管理 (CDtViewMonitorManager) が一覧取得の前に、ファクスライブラリのポーリング間隔を取得します。
    /// </summary>
    public interface IDtFaxLibraryUpdateItemBusinessWorker
    {
        /// <summary>
        /// ItemsChangedEventの送信間隔を取得します。
        /// </summary>
        /// <returns>送信間隔</returns>
        int GetInvokeItemsChangedEventInterval();
    }
}
