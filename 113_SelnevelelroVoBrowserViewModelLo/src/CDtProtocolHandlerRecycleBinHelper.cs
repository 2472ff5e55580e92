/*
 * Forwards recycle-bin work for a cabinet to the cabinet's ProtocolHandler: restoring or deleting
 * chosen items, emptying the whole bin, and reading the bin's entries one page at a time. The
 * delegating methods send a null cabinet, and a null item list where one is taken, through
 * CDtBrowserUtility.ValidateArgument. Most of them then write a level-15 trace line before calling
 * the handler, so the work itself and any exceptions come from the handler.
 * GetRecycleBinViewItemInfo instead builds a CDtRecycleBin view item and fills it by calling
 * UpdateData on the item itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// アイテムプロパティ無しの情報を取得するためのヘルパークラスです。
    /// </summary>
    internal static class CDtProtocolHandlerRecycleBinHelper
    {

        /// <summary>
        /// 指定したアイテムリストを、ごみ箱から復元します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_restoreItems">復元するアイテムのリスト</param>
        /// <param name="i_progress">進捗状況を表示するオプジェクト</param>
        /// <param name="i_cancellationToken">キャンセルの通知をするオブジェクト</param>
        /// <exception cref="CDtServerConnectionException">サーバーと通信できない場合</exception>
        /// <exception cref="CDtLogonException">ログオンに失敗した場合</exception>
        /// <exception cref="CDtRestoreConflictException">リストアしようとしたドキュメントが、
        /// 同じ名称の場所に既にドキュメントが存在するため、リストアに失敗した場合</exception>
        internal static void RestoreRecycleBinItems(CDtAbstractRootItemInfo i_cabinet,
                                                    IList<CDtRecycleBinItem> i_restoreItems,
                                                    IProgress<string> i_progress,
                                                    CancellationToken i_cancellationToken)
        {
            // Only a null argument is passed to ValidateArgument, and whatever it returns replaces
            // the parameter before the code below uses it.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            // The list is checked before the trace line because the trace reads its Count.
            if (i_restoreItems == null)
            {
                i_restoreItems = CDtBrowserUtility.ValidateArgument<IList<CDtRecycleBinItem>>(i_restoreItems, "i_restoreItems");
            }

            // The trace records the number of items, e.g. 3 for a three-item list, followed by the
            // class-qualified method name from CIwLogger.GetMethodName.
            CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:RestoreRecycleBinItems {0} at {1}", 
                i_restoreItems.Count, 
                "CDtProtocolHandlerRecycleBinHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("RestoreRecycleBinItems"));

            // 処理の実行はライブラリに移譲
            i_cabinet.ProtocolHandler.RestoreRecycleBinItems(i_restoreItems, i_progress, i_cancellationToken);
        }

        /// <summary>
        /// 指定したアイテムリストを、ごみ箱から削除します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_deleteItems">削除するアイテムのリスト</param>
        /// <exception cref="CDtServerConnectionException">サーバーと通信できない場合</exception>
        /// <exception cref="CDtLogonException">ログオンに失敗した場合</exception>
        internal static void DeleteRecycleBinItems(CDtAbstractRootItemInfo i_cabinet,
                                                   IList<CDtRecycleBinItem> i_deleteItems)
        {
            // Same argument handling as RestoreRecycleBinItems. This call takes no progress
            // reporter or cancellation token, so a delete cannot be followed or stopped through
            // this helper.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            if (i_deleteItems == null)
            {
                i_deleteItems = CDtBrowserUtility.ValidateArgument<IList<CDtRecycleBinItem>>(i_deleteItems, "i_deleteItems");
            }

            // Logs the count of items to delete, so the null check above must run first.
            CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:DeleteRecycleBinItems {0} at {1}", 
                i_deleteItems.Count, 
                "CDtProtocolHandlerRecycleBinHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("DeleteRecycleBinItems"));

            // 処理の実行はライブラリに移譲
            i_cabinet.ProtocolHandler.DeleteRecycleBinItems(i_deleteItems);
        }

        /// <summary>
        /// ごみ箱から削除アイテムを削除します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <exception cref="CDtServerConnectionException">サーバーと通信できない場合</exception>
        /// <exception cref="CDtLogonException">ログオンに失敗した場合</exception>
        internal static void DeleteRecycleBinItemsAll(CDtCabinet i_cabinet)
        {
            // Here the trace comes before the null check. It logs no argument values, so a null
            // cabinet does not affect it.
            CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:DeleteRecycleBinItemsAll at {0}", 
                "CDtProtocolHandlerRecycleBinHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("DeleteRecycleBinItemsAll"));

            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            // Emptying the bin is addressed by the cabinet's library item from
            // CDtCabinetGetListCommon.GetLibraryItem, not by a list of entries.
            var libraryItem = CDtCabinetGetListCommon.GetLibraryItem(i_cabinet);

            // 処理の実行はライブラリに移譲
            i_cabinet.ProtocolHandler.DeleteRecycleBinItemsAll(libraryItem);
        }

        /// <summary>
        /// ごみ箱情報を取得します。
        /// </summary>
        /// <param name="i_cabinet">
        /// キャビネット情報
        /// </param>
        /// <param name="i_item">
        /// アイテムオブジェクト
        /// </param>
        ///  <param name="i_maxCount">
        /// 取得する最大件数
        /// </param>
        /// <param name="io_pagingKey">
        /// ページングキー
        /// </param>
        /// <returns>
        /// ごみ箱情報
        /// </returns>
        internal static IList<CDtRecycleBinItem> GetRecycleBinItemList(CDtAbstractRootItemInfo i_cabinet,
                                                                       CDtItem i_item,
                                                                       int i_maxCount,
                                                                       ref String io_pagingKey)
        {
            // Only the cabinet is checked. i_item, i_maxCount and the paging key go to the handler
            // unchecked.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            // Because io_pagingKey is passed by ref, the handler can write the next page's key
            // back to the caller, who passes it in again to continue paging.
            return i_cabinet.ProtocolHandler.GetRecycleBinItemList(i_item, i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// Builds a recycle-bin view item from a cabinet address, thumbnail request and logon user
        /// name. SecurityCritical places the method under the .NET security-transparency rules.
        /// </summary>
        [System.Security.SecurityCritical]
        internal static CDtRecycleBin GetRecycleBinViewItemInfo(String i_cabinetAddress,
                                                                CDtThumbnailsRequest i_thumbnailsRequest,
                                                                String i_logOnUserName)
        {
            var viewItemInfo = new CDtRecycleBin(i_cabinetAddress, i_thumbnailsRequest, i_logOnUserName);
            // UpdateData receives the new object itself as its source, so the item fills its own
            // view data before it is returned.
            viewItemInfo.UpdateData(viewItemInfo);
            return viewItemInfo;
        }
    }
}
