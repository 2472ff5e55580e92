/*
 * Export error states: none, a resource copy error, or a general failure.
 */
namespace Selnevel.elroVo.Common.SettingImportExportLib
{
    /// <summary>
    /// エキスポート・対象定義部
    /// </summary>
    public enum DtExportErrorType
    {
        None = 0,

        ResourceCoppyError,

        Failed,
    }
}
