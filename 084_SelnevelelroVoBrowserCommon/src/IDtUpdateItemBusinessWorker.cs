using System.Windows;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ドキュメント一覧を更新するビジネスワーカー (一覧取得、イベント監視) のインターフェース。
    /// ビュー監視管理 (CDtViewMonitorManager) が同期実行、監視の解除、ナビゲーションペインの更新に使います。
    /// </summary>
    public interface IDtUpdateItemBusinessWorker
    {
        /// <summary>
        /// 同期して実行します。
        /// </summary>
        /// <param name="i_argument">実行引数</param>
        /// <returns>実行結果</returns>
        object RunWorkerSync(object i_argument);

        /// <summary>
        /// 対象のドキュメント一覧ビューモデルに対する監視を解除します。
        /// </summary>
        /// <param name="i_directoryItemViewModel">ドキュメント一覧ビューモデル</param>
        void Clear(object i_directoryItemViewModel);

        /// <summary>
        /// ナビゲーションペインを更新します。
        /// </summary>
        /// <param name="i_window">対象Window</param>
        /// <param name="i_directoryItemViewModel">ドキュメント一覧ビューモデル</param>
        void UpdateNavigationPane(Window i_window, object i_directoryItemViewModel);
    }
}
