/*
 * Lists the kinds of item whose properties can be shown; NULL is 0, so an unset value reads as
 * NULL, and the rest follow from 1 (MAIN_LIBRARY) to 22 (Cabinet).
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プロパティ表示の対象アイテムの種別。
    /// </summary>
    public enum DtDisplayItemType
    {
        NULL,
        MAIN_LIBRARY,
        DRAWER,
        FOLDER,
        ClosedFolder,
        CABINET_FOLDER,
        CABINET_FILE,
        File,
        RECYCLE_BIN,
        CATEGORY_RECYCLE_BIN,
        CATEGORY_SEARCH,
        SearchItem,
        VIEW_ITEM,
        PROPERTY,
        DynamicProperty,
        SelectionBox,
        LIBRARY_LOCATION_EDIT,
        FILE_DESIGN_EDIT,
        FILE_DESIGN_INFORMATION,
        FILE_DESIGN_INFORMATION_MLF_DOWNLOAD,
        FILE_DESIGN_GET_PROPERTYONLY,
        Site,
        Cabinet,
    }
}
