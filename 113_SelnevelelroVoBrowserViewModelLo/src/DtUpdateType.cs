namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 表示監視 (ファイルリストの更新要求) の種類
    /// </summary>
    public enum DtUpdateType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,

        /// <summary>
        /// ファイル作成
        /// </summary>
        Create,

        /// <summary>
        /// ファイル変更
        /// </summary>
        Change,

        /// <summary>
        /// ファイル削除
        /// </summary>
        Delete,

        /// <summary>
        /// ファイル名変更
        /// </summary>
        Renamed,

        /// <summary>
        /// 監視の取りこぼし (一覧を取得し直す)
        /// </summary>
        Overflow,

        /// <summary>
        /// 一覧 (ヘッダー) の再取得
        /// </summary>
        GetItemList,
    }
}
