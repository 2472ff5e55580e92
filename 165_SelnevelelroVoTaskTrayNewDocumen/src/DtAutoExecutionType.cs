namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 自動実行種別。
    /// </summary>
    public enum DtAutoExecutionType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,
        /// <summary>
        /// 印刷
        /// </summary>
        Print,
        /// <summary>
        /// PDF変換
        /// </summary>
        ConvertPdf
    }
}
