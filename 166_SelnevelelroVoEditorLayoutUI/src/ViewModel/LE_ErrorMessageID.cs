namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// Method ids of the detail status view model's selection, move, z-order, align and object list jobs, passed to
    /// LE_Exception as the method part of the error code ("OLE" + class + method). They start at 200, above the
    /// method ids the detail status view model numbers itself (Method_ID and the literal ids, all below 200).
    /// </summary>
    internal enum LE_ErrorMessageID
    {
        /// <summary>ADD_OBJECT_INDEX_ERR</summary>
        ADD_OBJECT_INDEX_ERR = 200,
        /// <summary>BOTTOM_ALIGN_ERR</summary>
        BOTTOM_ALIGN_ERR = 201,
        /// <summary>CENTER_ALIGN_ERR</summary>
        CENTER_ALIGN_ERR = 202,
        /// <summary>CHANGEZORDERERR</summary>
        CHANGEZORDERERR = 203,
        /// <summary>COPYOBJECTSERR</summary>
        COPYOBJECTSERR = 204,
        /// <summary>LEFT_ALIGN_ERR</summary>
        LEFT_ALIGN_ERR = 205,
        /// <summary>LE_BRINGFORWARDOBJSERR</summary>
        LE_BRINGFORWARDOBJSERR = 206,
        /// <summary>LE_BRINGTOFRONTOBJSERR</summary>
        LE_BRINGTOFRONTOBJSERR = 207,
        /// <summary>LE_CLEARNESTEDGROUPCOUNTERR</summary>
        LE_CLEARNESTEDGROUPCOUNTERR = 208,
        /// <summary>LE_DESELECTALLOBJSERR</summary>
        LE_DESELECTALLOBJSERR = 209,
        /// <summary>LE_ELEMBOUNDSERR</summary>
        LE_ELEMBOUNDSERR = 210,
        /// <summary>LE_GETOBJECTSERR</summary>
        LE_GETOBJECTSERR = 211,
        /// <summary>LE_GETTEXTOBJECTSERR</summary>
        LE_GETTEXTOBJECTSERR = 212,
        /// <summary>LE_INITOBJECTSERR</summary>
        LE_INITOBJECTSERR = 213,
        /// <summary>LE_MOVEOBJECTSERR</summary>
        LE_MOVEOBJECTSERR = 214,
        /// <summary>LE_MOVEOBJECTSONKEYERR</summary>
        LE_MOVEOBJECTSONKEYERR = 215,
        /// <summary>LE_SELECTALLOBJSERR</summary>
        LE_SELECTALLOBJSERR = 216,
        /// <summary>LE_SENDBACKWARDOBJSERR</summary>
        LE_SENDBACKWARDOBJSERR = 217,
        /// <summary>LE_SENDTOBACKMOVEOBJSERR</summary>
        LE_SENDTOBACKMOVEOBJSERR = 218,
        /// <summary>LE_UNDOREDOERR</summary>
        LE_UNDOREDOERR = 219,
        /// <summary>MIDDLE_ALIGN_ERR</summary>
        MIDDLE_ALIGN_ERR = 220,
        /// <summary>REMOVE_OBJECT_INDEX_ERR</summary>
        REMOVE_OBJECT_INDEX_ERR = 221,
        /// <summary>RIGHT_ALIGN_ERR</summary>
        RIGHT_ALIGN_ERR = 222,
        /// <summary>SET_OBJECT_DETAIL_ERR</summary>
        SET_OBJECT_DETAIL_ERR = 223,
        /// <summary>TOP_ALIGN_ERR</summary>
        TOP_ALIGN_ERR = 224,
    }
}
