namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビューの表示倍率の設定種別。
    /// </summary>
    public enum DtZoomSettingType
    {
        None,
        Undefined,
        NotSelected,
        DzsNull,
        Zoom0,
        Zoom100,
        Zoom101,
        ActualSize,
        Fixed100,
        Real,
        Samescale,
        FitPage,
        FitScreen,
        FitSize,
        FitWidth,
        LONG_SIDE_FIT,
        SHORT_SIDE_FIT,
        LandScape,
        CanvasSize,
        StandardView,
        StandardViewFacingDisplay,
        Thumbnail,
        Arbitrary,
        Custom,
        USER_INPUT,
        Percentage,
        Scale,
        ZoomRate,
        HeaderText,
    }
}
