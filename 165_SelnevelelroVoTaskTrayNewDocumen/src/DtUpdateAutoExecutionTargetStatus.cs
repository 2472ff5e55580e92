namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 自動実行設定定義の登録・削除の種別を保持する列挙型です。
    /// </summary>
    public enum DtUpdateAutoExecutionTargetStatus
    {
        /// <summary>
        /// 未登録/未削除
        /// </summary>
        None,
        /// <summary>
        /// 登録
        /// </summary>
        Add,
        /// <summary>
        /// 削除
        /// </summary>
        Remove,

        /// <summary>
        /// 一時停止
        /// </summary>
        Suspend,
        /// <summary>
        /// 再開
        /// </summary>
        Start,
        /// <summary>
        /// 上書保存
        /// </summary>
        Edit
    }
}
