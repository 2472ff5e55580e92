namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 監視対象一覧ダイアログのデータ種別 (<see cref="CDtMonitorTargetListDialogData"/>)。
    /// 文書モニターの監視対象種別 (MonitorTargetManager.DtMonitorTargetType) と同名のメンバーで対応し、
    /// CDtFolderMonitorExecutor.ConvertDtMonitorTargetDialogDataType / ConvertDtMonitorTargetType が相互に変換する。
    /// </summary>
    public enum DtMonitorTargetDialogDataType
    {
        /// <summary>
        /// 未定義
        /// </summary>
        None,

        /// <summary>
        /// 通常監視 (フォルダ)
        /// </summary>
        Normal,

        /// <summary>
        /// 製本FAX監視
        /// </summary>
        SeitonFax,

        /// <summary>
        /// 製本FAX (フォルダ作成ルールなし) 監視
        /// </summary>
        SeitonFaxWithoutFolderRule,

        /// <summary>
        /// カテゴリ別グローバル検索条件監視
        /// </summary>
        CategoryGlobalSearchCondition,

        /// <summary>
        /// カテゴリ別ローカル検索条件監視
        /// </summary>
        CategoryLocalSearchCondition,

        /// <summary>
        /// Sprocket 監視
        /// </summary>
        Sprocket,

        /// <summary>
        /// Scas 監視
        /// </summary>
        Scas,

        /// <summary>
        /// スキャン/FAX 監視フォルダ
        /// </summary>
        ScanFax,

        /// <summary>
        /// 固定文書ボックス
        /// </summary>
        FixedDocumentBox,

        /// <summary>
        /// 指定文書ボックス
        /// </summary>
        DesignatedDocumentBox,
    }
}
