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

        /// <summary>
        /// 一覧の取得 (チェックアウトフォルダ)
        /// </summary>
        ListGet,

        /// <summary>
        /// FAX ライブラリの一覧の取得
        /// </summary>
        FaxListGet,

        /// <summary>
        /// チェックイン
        /// </summary>
        FileCheckIn,

        /// <summary>
        /// チェックアウト
        /// </summary>
        FileCheckOut,

        /// <summary>
        /// チェックアウトの取り消し
        /// </summary>
        FileCheckOutCancel,

        /// <summary>
        /// アップロード
        /// </summary>
        FileUpload,

        /// <summary>
        /// プロパティの更新
        /// </summary>
        Update,

        /// <summary>
        /// 名前の変更
        /// </summary>
        Rename,
    }
}
