namespace Selnevel.elroVo.Common.SettingImportExportLib
{
    /// <summary>
    /// エキスポート・対象定義部
    /// </summary>
    public enum DtExportResultKinds
    {
        /// <summary> 判定未実施 </summary>
        None = 0,
        /// <summary> OK </summary>
        OK,
        /// <summary> NG</summary>
        NG
    }
}
