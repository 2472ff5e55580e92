/*
 * Holds one folder-link entry: the source and destination folder paths, the destination cabinet
 * path, and three flags. The flags tell whether the source is registered as a monitor target,
 * whether the destination is registered as an action folder, and whether it is registered as an
 * auto-execution folder with suspension. The constructor copies its six arguments into
 * auto-properties without checks, so null paths are kept as given, and all properties stay
 * settable afterwards.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// [CDtFollowFolderData] 
    /// - このクラスは、フォルダ連動情報とフォルダ連動情報の登録有無を保持するクラスです。
    /// </summary>
    public class CDtFollowFolderData
    {
        /// <summary>コンストラクタ</summary>
        /// <param name="i_sourceFolderPath">SourceFolderPathプロパティ</param>
        /// <param name="i_destFolderPath">DestFolderPathプロパティ</param>
        /// <param name="i_cabinetPath">CabinetPathプロパティ</param>
        /// <param name="i_isSetMonitorTarget">IsSetMonitorTargetプロパティ</param>
        /// <param name="i_isSetActionFolder">IsSetActionFolderプロパティ</param>
        /// <param name="i_isSetAutoExecutionFolderWithSuspended">IsSetAutoExecutionFolderWithSuspendedプロパティ</param>
        public CDtFollowFolderData(string i_sourceFolderPath, string i_destFolderPath, string i_cabinetPath, bool i_isSetMonitorTarget,
            bool i_isSetActionFolder,bool i_isSetAutoExecutionFolderWithSuspended)
        {
            // Arguments map one-to-one onto properties in declaration order; because the three
            // bool parameters are adjacent, swapping them at a call site still compiles.
            SourceFolderPath = i_sourceFolderPath;
            DestFolderPath = i_destFolderPath;
            CabinetPath = i_cabinetPath;
            IsSetMonitorTarget = i_isSetMonitorTarget;
            IsSetActionFolder = i_isSetActionFolder;
            IsSetAutoExecutionFolderWithSuspended = i_isSetAutoExecutionFolderWithSuspended;
        }

        /// <summary>
        /// [SourceFolderPath] 
        /// - フォルダ連動情報の移動元フォルダの物理パスを取得・設定するプロパティです。
        /// </summary>
        public string SourceFolderPath
        { get; set; }

        /// <summary>
        /// [DestFolderPath] 
        /// - フォルダ連動情報の移動先フォルダの物理パスを取得・設定するプロパティです。
        /// </summary>
        public string DestFolderPath
        { get; set; }

        /// <summary>
        /// [CabinetPath] 
        /// - フォルダ連動情報の移動先キャビネットの物理パスを取得・設定するプロパティです。
        /// </summary>
        public string CabinetPath
        { get; set; }

        /// <summary>
        /// [IsSetMonitorTarget] 
        /// - フォルダ連動情報の移動元フォルダが監視対象フォルダリストに
        ///   登録されているかを取得・設定するプロパティです。
        /// </summary>
        public bool IsSetMonitorTarget
        { get; set; }

        /// <summary>
        /// [IsSetActionFolder] 
        /// - フォルダ連動情報の移動先フォルダがアクションフォルダ情報に
        ///   登録されているかを取得・設定するプロパティです。
        /// </summary>
        public bool IsSetActionFolder
        { get; set; }
        
        /// <summary>
        /// [IsSetAutoExecutionFolderWithSuspended] 
        /// - フォルダ連動情報の移動先フォルダが自動実行対象フォルダリスト（自動連動・実行中断）に
        ///   登録されているかを取得・設定するプロパティです。
        /// </summary>
        public bool IsSetAutoExecutionFolderWithSuspended
        { get; set; }
    }
}
