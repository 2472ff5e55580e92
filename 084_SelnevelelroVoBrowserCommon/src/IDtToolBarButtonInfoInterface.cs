namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ツールバーボタン情報 (実装は CDtToolBarButtonInfo)。
    /// <see cref="CDtUserSettings.AvailableButtonList"/> にボタン ID をキーにして保持します。
    /// </summary>
    public interface IDtToolBarButtonInfoInterface
    {
    }
}
