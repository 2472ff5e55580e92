namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 遅延タイマーの種類
    /// </summary>
    public enum DtDelayType
    {
        /// <summary>
        /// ナビゲーション
        /// </summary>
        NavigateTo,

        /// <summary>
        /// プレビューペイン
        /// </summary>
        PreviewPane,

        /// <summary>
        /// プロパティ
        /// </summary>
        Property,

        /// <summary>
        /// サムネイル
        /// </summary>
        Thumbnail,

        /// <summary>
        /// ファイルリストのファイル情報表示の更新
        /// </summary>
        FileListFileInformationViewUpdateTimer,

        /// <summary>
        /// 自動チェックイン
        /// </summary>
        AutoCheckIn
    }
}
