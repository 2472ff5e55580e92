namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

    /// <summary>
    /// 文書モニターの監視対象にできる表示アイテム (フォルダ、検索条件)
    /// </summary>
    public interface IDtMonitorTargetViewItem
    {
        /// <summary>
        /// 監視対象の種類
        /// </summary>
        DtMonitorTargetType MonitorTargetType { get; set; }

        /// <summary>
        /// 監視対象の位置
        /// </summary>
        string MonitorTargetLocation { get; }

        /// <summary>
        /// 監視の設定がされたフォルダか否か
        /// </summary>
        bool IsMonitorSettingFolder { get; }

        /// <summary>
        /// 監視中のフォルダか否か
        /// </summary>
        bool IsMonitoringFolder { get; }

        /// <summary>
        /// 監視が有効なフォルダか否か
        /// </summary>
        bool IsEnabledMonitoringFolder { get; }

        /// <summary>
        /// 監視対象の情報を更新する。
        /// </summary>
        /// <param name="i_data">監視対象のアイテム</param>
        void UpdateData(IDtMonitorTargetViewItem i_data);
    }
}
