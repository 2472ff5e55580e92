namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 自動実行共通設定クラス
    /// </summary>
    public class CDtAutoExecutionCommonSetting
    {
        /// <summary>
        /// キャビネットパス
        /// </summary>
        public string CabinetPath { get; set; } = string.Empty;

        /// <summary>
        /// 自動実行機能のフォルダパス
        /// </summary>
        public string FolderPath { get; set; } = string.Empty;

        /// <summary>
        /// 自動実行機能種別
        /// </summary>
        public DtAutoExecutionType AutoExecutionType { get; set; }

        /// <summary>
        /// サスペンド状態
        /// </summary>
        public bool IsSuspended { get; set; } = false;
    }
}
