namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Export or Import結果
    /// </summary>
    public enum DtImportExportResultKinds
    {
        /// <summary>
        /// 不定 (初期化値)
        /// </summary>
        None = 0,

        /// <summary>
        /// 成功
        /// </summary>
        Success = 1,

        /// <summary>
        /// 中止
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// 失敗
        /// </summary>
        Failure = 3,
    }
}
