/*
 * Lists column display styles; TextStyle is 0 and therefore the default value.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファイル一覧の列の表示スタイル。
    /// </summary>
    public enum DtColumnStyle
    {
        TextStyle,
        IconStyle,
        Icon,
        IconOnly,
        IconAndText,
        IconAndEditBox,
        Image,
        let_Label,
    }
}
