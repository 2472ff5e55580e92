namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 設定インポートの結果。<br/>
    /// The result of reading or merging an imported settings package.
    /// </summary>
    public enum DtSettingImportResultType
    {
        /// <summary>成功</summary>
        Success,

        /// <summary>取り込めるデータがない (すべて登録済み)</summary>
        NoImportPossibleData,

        /// <summary>バージョン不一致</summary>
        VersionError,

        /// <summary>データ不正</summary>
        InvalidDataError,

        /// <summary>保存失敗</summary>
        SaveError,
    }
}
