/*
 * Editor launch modes; None (0) is the enum's default value.
 */
namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    // 編集起動タイプ
    public enum DtEditorLaunchType : int
    {
        None = 0,
        Import = 1,
        Open = 2,
    }
}
