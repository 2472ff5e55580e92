namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// フォルダの自動実行の実行クラス 設定種別 (<see cref="CDtFolderAutoExecutionExecutor.SettingType"/>)
    /// </summary>
    public enum DtFolderAutoExecutionExecutorSettingType
    {
        /// <summary>
        /// 未設定 (実行クラスは何もしない)
        /// </summary>
        None,

        /// <summary>
        /// 自動実行対象の追加
        /// </summary>
        Add,

        /// <summary>
        /// 自動実行対象の設定変更
        /// </summary>
        Edit,

        /// <summary>
        /// 自動実行対象の削除
        /// </summary>
        Remove,

        /// <summary>
        /// 自動実行の開始 (再開)
        /// </summary>
        Start,

        /// <summary>
        /// 自動実行の一時停止
        /// </summary>
        Suspend,
    }
}
