/*
 * Handle kinds: eight box handles, four further point kinds, None, and Move for dragging the body.
 */
namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    public enum DtResizeHandleType
    {
        None,
        LeftTop,
        LeftBottom,
        RightTop,
        RightBottom,
        TopCenter,
        LeftCenter,
        RightCenter,
        BottomCenter,
        Start,
        Refraction,
        End,
        Point,
        /// <summary>ハンドルでなく本体を掴んだ移動</summary>
        Move,
    }
}
