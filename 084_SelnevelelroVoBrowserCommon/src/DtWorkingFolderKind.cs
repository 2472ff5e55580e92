namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 作業フォルダ用ホットフォルダリスト設定ファイルのフォルダ種類。
    /// メンバー名がそのまま設定ファイルの要素名になる (CDtHotFolderConstants.SetStatusWorkingFolderHF)。
    /// </summary>
    public enum DtWorkingFolderKind
    {
        /// <summary>
        /// uniFLOW の監視フォルダ
        /// </summary>
        UniFlowWatchFolder,
    }
}
