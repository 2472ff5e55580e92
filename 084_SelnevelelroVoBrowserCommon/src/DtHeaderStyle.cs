/*
 * Lists column header styles; Text is 0 and the default.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファイル一覧の列ヘッダーの表示スタイル。
    /// </summary>
    public enum DtHeaderStyle
    {
        Text,
        Icon,
        HeaderIcon,
        ICON_ONLY,
    }
}
