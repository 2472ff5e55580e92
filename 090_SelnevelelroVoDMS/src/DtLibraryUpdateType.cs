namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// ライブラリ更新の種類
    /// </summary>
    public enum DtLibraryUpdateType
    {
        /// <summary>
        /// 不定 (初期化値)
        /// </summary>
        None = 0,

        /// <summary>
        /// ライブラリに変更がある
        /// </summary>
        LibraryChanged = 1,

        /// <summary>
        /// ランチャー設定に変更がある
        /// </summary>
        LibrarySettingChanged = 2,
    }
}
