namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// Auto execution Folder error type
    /// </summary>
    public enum DtAutoExecutionFolderError
    {
        /// <summary>None</summary>
        None,

        /// <summary>Authority of folder</summary>
        AccessFailed,

        /// <summary>Authority of file</summary>
        OtherOwner
    }
}
