/*
 * Three ways to choose pages: all of them, a range, or a list.
 */
namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    public enum PageSpecifiedModes
    {
        AllPage,
        PageRange,
        PageList
    }
}
