namespace Selnevel.elroVo.Browser.Common
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// ナビゲーションペインのプラグインが実装するインタフェイスです。
    /// </summary>
    public interface IDtNavigationPanePlugIn
    {
        /// <summary>
        /// タブの初期データを取得する
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス (または呼び出し元の引数)</param>
        /// <param name="i_tabId">タブID</param>
        /// <returns>初期データ</returns>
        Collection<object> GetInitialData(object i_logicViewModel, DtTabId i_tabId);

        /// <summary>
        /// 業務処理のBackgroundWorkerを取得する
        /// </summary>
        /// <param name="i_index">業務処理の番号</param>
        /// <returns>BackgroundWorker (ない場合はnull)</returns>
        BackgroundWorker GetBusinessWorker(int i_index);

        /// <summary>
        /// 業務処理のコマンドを取得する
        /// </summary>
        /// <param name="i_index">コマンドの番号</param>
        /// <returns>コマンド (ない場合はnull)</returns>
        object GetCommand(int i_index);

        /// <summary>
        /// プラグイン終了処理
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        void Shutdown(object i_logicViewModel);

        /// <summary>
        /// ユーザー設定を保存する
        /// </summary>
        void SaveUserSettings();

        /// <summary>
        /// ライブラリとの接続を切る
        /// </summary>
        /// <param name="i_libraryRootPath">ライブラリのルートパス</param>
        /// <param name="i_libraryPath">ライブラリのパス</param>
        void DisconnectLibrary(string i_libraryRootPath, string i_libraryPath);
    }
}
