/*
 * Identifies which corner handle resizes a popup, with None as 0 and the four corners numbered 1
 * to 4.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Controls
{
    /// <summary>
    /// ポップアップのリサイズハンドルの種類。
    /// </summary>
    public enum DtPopupResizeHandleType
    {
        None = 0x00,

        LeftTop = 0x01,

        LeftBottom = 0x02,

        RightTop = 0x03,

        RightBottom = 0x04,
    }


}
