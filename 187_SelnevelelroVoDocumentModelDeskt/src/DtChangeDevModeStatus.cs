namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// 印刷前にDEVMODEの変更が必要かどうかの判定結果。
    /// </summary>
    public enum DtChangeDevModeStatus
    {
        /// <summary>未判定</summary>
        Unknown = 0,

        /// <summary>変更は不要</summary>
        NotNecessary,

        /// <summary>変更が必要</summary>
        Necessary,

        /// <summary>ドライバにモード情報がない</summary>
        DriverModeNothing,
    }
}
