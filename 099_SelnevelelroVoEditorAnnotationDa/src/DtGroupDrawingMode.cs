/*
 * Four group drawing modes, with None first as the default.
 */
namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    public enum DtGroupDrawingMode
    {
        None,
        Group,
        GroupInnerSelect,
        UI,
    }
}
