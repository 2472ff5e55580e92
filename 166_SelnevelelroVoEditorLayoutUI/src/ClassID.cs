namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// Class ids of the layout editor's classes that take their CLASS_ID from here. The id is the class part of the
    /// error code that LE_Exception.GenerateErrorCode builds ("OLE" + class + method), so each value is one no other
    /// class of the layout editor uses as its own CLASS_ID.
    /// </summary>
    internal enum ClassID
    {
        /// <summary>LE_SearchProgressDialog</summary>
        LE_SearchProgressDialog = 31,
        /// <summary>LE_CanLaunchBlackoutCommand</summary>
        LE_CanLaunchBlackoutCommand = 34,
        /// <summary>LE_GetHfInfosCommand</summary>
        LE_GetHfInfosCommand = 41,
        /// <summary>LE_GetDefaultFontCommand</summary>
        LE_GetDefaultFontCommand = 43,
        /// <summary>LE_HasCopiedDataCommand</summary>
        LE_HasCopiedDataCommand = 45,
        /// <summary>LE_SetDefaultFontCommand</summary>
        LE_SetDefaultFontCommand = 55,
        /// <summary>LE_IsHitCommand</summary>
        LE_IsHitCommand = 59,
        /// <summary>LE_RemoveNestedGroupsCommand</summary>
        LE_RemoveNestedGroupsCommand = 60,
    }
}
