namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ファイラーキャビネットモニタ設定実行クラス 設定種別
    /// </summary>
    public enum DtFolderMonitorExecutorSettingType
    {
        /// <summary>
        /// 監視対象の追加
        /// </summary>
        Add,

        /// <summary>
        /// 監視対象の変更 (旧対象の削除と新対象の追加)
        /// </summary>
        Mod,

        /// <summary>
        /// 監視対象の削除
        /// </summary>
        Remove,

        /// <summary>
        /// 監視対象フォルダのチェックのみ (追加・変更・削除はしない)
        /// </summary>
        ApplyCheck,
    }
}
