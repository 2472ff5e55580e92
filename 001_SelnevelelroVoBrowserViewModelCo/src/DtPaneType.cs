namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ブラウザのペインの種類
    /// </summary>
    public enum DtPaneType
    {
        /// <summary>
        /// 不明（ペインなし）
        /// </summary>
        Unknown,

        /// <summary>
        /// ナビゲーションペイン
        /// </summary>
        Navigation,

        /// <summary>
        /// ファイルリストペイン
        /// </summary>
        FileList,

        /// <summary>
        /// プロパティペイン
        /// </summary>
        Property,

        /// <summary>
        /// プレビューペイン
        /// </summary>
        Preview,

        /// <summary>
        /// 検索ペイン
        /// </summary>
        Search,

        /// <summary>
        /// 設定ペイン
        /// </summary>
        Settings,

        /// <summary>
        /// 入力プロパティペイン
        /// </summary>
        InputPropertyPane,

        /// <summary>
        /// 出力プロパティペイン
        /// </summary>
        OutputPropertyPane,

        /// <summary>
        /// ワークプロパティペイン
        /// </summary>
        WorkPropertyPane
    }
}
