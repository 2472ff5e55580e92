namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ドラッグ＆ドロップ/コピーのデータ元 (<see cref="CDtClipboardData"/>)。
    /// </summary>
    public enum DtDragSourceType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,

        /// <summary>
        /// 検索ウィンドウ
        /// </summary>
        SearchWindow,

        /// <summary>
        /// ブラウザ (メインウィンドウのファイル一覧)
        /// </summary>
        Browser,

        /// <summary>
        /// プレビュー (プレビュー編集ウィンドウ)
        /// </summary>
        Preview,

        /// <summary>
        /// ログ
        /// </summary>
        Log,

        /// <summary>
        /// ごみ箱
        /// </summary>
        RecycleBin,
    }
}
