namespace Selnevel.elroVo.DMS.Utility.DBManager.Fax
{
    /// <summary>
    /// 更新種別 of a fax library notification (CDtNotifyInfo); stored by name in the notification
    /// XML files.
    /// </summary>
    public enum DtUpdateType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// ファイル作成
        /// </summary>
        Created,

        /// <summary>
        /// ファイル変更
        /// </summary>
        Changed,

        /// <summary>
        /// ファイル削除
        /// </summary>
        Deleted,

        /// <summary>
        /// ファイル名変更
        /// </summary>
        Renamed,

        /// <summary>
        /// 一括変更 (every item may have changed)
        /// </summary>
        All,

        /// <summary>
        /// 更新 (a document stored or updated through the library)
        /// </summary>
        Update,

        /// <summary>
        /// プロパティ更新
        /// </summary>
        UpdateProperty,

        /// <summary>
        /// 再構成 (the crawl XML was rebuilt)
        /// </summary>
        ResetNow,
    }
}
