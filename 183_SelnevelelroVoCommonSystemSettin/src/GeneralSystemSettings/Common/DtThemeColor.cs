/*
 * Lists five theme colors with explicit numeric values from 0 to 4.
 */
namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    /// <summary>
    /// 「テーマカラー」の種類を表す列挙型
    /// </summary>
    public enum DtThemeColor
    {
        BLACK = 0,
        BLUE = 1,
        GREEN = 2,
        RED = 3,
        PINK = 4,
    }
}
