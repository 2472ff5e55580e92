namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

    /// <summary>
    /// 自動実行の対象にできる表示アイテム (フォルダ)
    /// </summary>
    public interface IDtAutoExecutionTargetViewItem
    {
        /// <summary>
        /// 自動実行の種類
        /// </summary>
        DtAutoExecutionType AutoExecutionType { get; set; }

        /// <summary>
        /// 自動実行フォルダの位置
        /// </summary>
        string AutoExecutionFolderLocation { get; }

        /// <summary>
        /// 自動実行フォルダか否か
        /// </summary>
        bool IsAutoExecutionFolder { get; }

        /// <summary>
        /// 自動実行が一時停止中か否か
        /// </summary>
        bool IsSuspended { get; set; }
    }
}
