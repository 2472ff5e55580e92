/*
 * Wraps the check-out, check-in and undo-check-out calls of a cabinet's protocol handler. Each
 * method passes null arguments through ValidateArgument, logs the item location and its own
 * qualified method name, then delegates to the handler. Check-in also trims the comment and
 * validates the item name and comment against the cabinet's restriction data first.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using System.Windows;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロトコルハンドラのインスタンス化をラップするクラス。
    /// </summary>
    internal static class CDtProtocolHandlerCheckInOutHelper
    {  
        /// <summary>
        /// Check Out をする
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_item">対象ファイル情報</param>
        internal static void CheckOut(CDtAbstractRootItemInfo i_cabinet,CDtItem i_item)
        {
            if (i_cabinet == null)
            {
                // A null cabinet or item is handed to ValidateArgument with its parameter name
                // before any use, and the same pattern repeats in each method.
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:CheckOut {0} at {1}", i_item.Location, "CDtProtocolHandlerCheckInOutHelper." + CIwLogger.GetMethodName("CheckOut"));

            i_cabinet.ProtocolHandler.CheckOut(i_item);     
        }

        /// <summary>
        /// Check In をする
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_item">対象ファイル情報</param>
        internal static CDtItem CheckIn(CDtCabinet i_cabinet, CDtItem i_item, DtVersionType i_versionUpType, string i_checkinComment)
        {
            // This method takes a CDtCabinet, whose RestrictData feeds the name and comment checks
            // below, while the other two methods accept any root item.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            string comment = i_checkinComment;
            if (string.IsNullOrEmpty(comment) == false)
            {
                // Null or empty comments skip trimming and go to the checks and the handler as
                // they are; others are passed through TrimWhiteSpaceAndTab first.
                comment = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(comment);
            }

            // ファイル名とチェックインコメントのチェックを行います。
            CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_item);
            // Both checks run before logging and the handler call, so the trimmed comment, not the
            // raw one, is what gets checked and sent to the handler.
            CDtRestrictDataHelper.DocumentVersionCommentCheck(i_cabinet.RestrictData, comment);

            CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:CheckIn {0} at {1}", i_item.Location, "CDtProtocolHandlerCheckInOutHelper." + CIwLogger.GetMethodName("CheckIn"));

            // Returns the CDtItem the handler gives back from check-in; this is the only one of
            // the three operations with a result.
            return i_cabinet.ProtocolHandler.CheckIn(i_item, i_versionUpType, comment);         
        }

        /// <summary>
        /// Undo Check Out をする
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_item">対象ファイル情報</param>
        internal static void UndoCheckOut(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:UndoCheckOut {0} at {1}", i_item.Location, "CDtProtocolHandlerCheckInOutHelper." + CIwLogger.GetMethodName("UndoCheckOut"));

            i_cabinet.ProtocolHandler.UndoCheckOut(i_item);
        }
    }
}
