namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 検索場所の種別。
    /// </summary>
    public enum DtSearchLocationType
    {
        Nowhere,
        Current,
        CurrentFolder,
        CurrentLocation,
        PresentLocation,
        ThisDockArea,
        SelectFolder,
        Specify,
        SpecifiedLocation,
        AppointPlaceSearch,
        ChangePlaceSearch,
        UserSelect,
        Cabinet,
        AllLibraryCabinetSearch,
        CategoryDefault,
        Detail,
        Search,
    }
}
