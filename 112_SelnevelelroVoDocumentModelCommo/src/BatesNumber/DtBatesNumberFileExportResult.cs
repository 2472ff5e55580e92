namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加ファイル出力 出力結果種別を示します。
    /// </summary>
    public enum DtBatesNumberFileExportResult
    {
        /// <summary>
        /// 出力結果種別なし
        /// </summary>
        None = 0,

        /// <summary>
        /// ベイツ付加成功
        /// </summary>
        Success,

        /// <summary>
        /// ベイツ付加失敗
        /// </summary>
        Fail
    }
}
