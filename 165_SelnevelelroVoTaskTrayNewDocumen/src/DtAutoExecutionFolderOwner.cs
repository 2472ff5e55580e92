namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// フォルダ所有者の列挙型。
    /// </summary>
    public enum DtAutoExecutionFolderOwner
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// 自分(アプリケーション自身)
        /// </summary>
        Myself,

        /// <summary>
        /// 他(プリンタドライバ等)
        /// </summary>
        Others
    }
}
