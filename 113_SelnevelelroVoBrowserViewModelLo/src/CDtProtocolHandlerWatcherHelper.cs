/*
 * Manages change watchers for a cabinet through its ProtocolHandler: file-system watchers on local
 * folders and item watchers on library folders. The file-system watcher calls go to the base
 * handler for any cabinet type. The item-watcher calls act only when the handler implements
 * IDtFaxProtocolHandler, and otherwise do nothing or return null. The remove methods take the same
 * path, plus the search item for item watchers, that was given when adding. None of these methods
 * logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// アイテムプロパティ無しの情報を取得するためのヘルパークラスです。
    /// </summary>
    internal static class CDtProtocolHandlerWatcherHelper
    {
        /// <summary>   
        /// ファイルシステムのフォルダを監視するFileSystemWatcherを登録します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_path">FileSystemWatcherにて監視するフォルダを指定します。相対パスで指定してください。</param>
        /// <param name="i_notifyFilters">ファイル変更通知時の条件フィルタ情報。</param>
        /// <param name="i_fileSystemEventHandler">ファイル変更時に発生したイベント通知</param>
        internal static void AddFileSystemWatcher(CDtAbstractRootItemInfo i_cabinet,
                                                  String i_path,
                                                  NotifyFilters i_notifyFilters,
                                                  EventHandler<CDtFileSystemEventArgs> i_fileSystemEventHandler)
        {
            // Only the cabinet is checked. The path, filters and event handler are passed on as
            // given.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            // Registers with DtFileSystemWatcherOption.None, so callers of this helper cannot pick
            // another option.
            i_cabinet.ProtocolHandler.AddFileSystemWatcher(i_path,
                                                           i_notifyFilters,
                                                           i_fileSystemEventHandler,
                                                           DtFileSystemWatcherOption.None);
        }

        /// <summary>
        /// ファイルシステムのフォルダを監視するFileSystemWatcherを削除します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_path">削除する<see cref="FileSystemWatcher"/>にて監視するフォルダを指定してください。</param>
        internal static void RemoveFileSystemWatcher(CDtAbstractRootItemInfo i_cabinet, String i_path)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            // Removal needs only the path. The event handler given when adding is not passed
            // again.
            i_cabinet.ProtocolHandler.RemoveFileSystemWatcher(i_path);
        }

        /// <summary>
        /// 全てのFileSystemWatcherを削除します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        internal static void ClearFileSystemWatcher(CDtAbstractRootItemInfo i_cabinet)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            // Clears every file-system watcher the cabinet's handler holds, not just one path.
            i_cabinet.ProtocolHandler.ClearFileSystemWatcher();
        }

        /// <summary>
        /// <see cref="FileSystemWatcher"/> にて監視対象になっているファイルシステムのパスの一覧を取得します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <returns><see cref="FileSystemWatcher"/> にて監視対象になっているファイルシステムのパスの一覧。</returns>
        internal static IList<String> GetFileSystemWatcherPathList(CDtAbstractRootItemInfo i_cabinet)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            // The list comes directly from the handler. This helper neither copies nor filters it.
            return i_cabinet.ProtocolHandler.GetFileSystemWatcherPathList();
        }

        /// <summary>   
        /// ライブラリのフォルダを監視するItemsWatcherを登録します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_path">相対パスで指定してください。</param>
        /// <param name="i_searchItem">監視用のアイテム情報</param>
        /// <param name="i_itemsChangedEventHandler">アイテムに更新があった場合に発生するイベントの処理</param>
        internal static void AddItemsWatcher(CDtCabinet i_cabinet,
                                             string i_path,
                                             CDtItem i_searchItem,
                                             EventHandler<CDtItemsChangedEventArgs>
                                                 i_itemsChangedEventHandler)
        {
            // The parameter is typed CDtCabinet here because ExtensionProperties and
            // ThumbnailsRequest are read from it below.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }
            // For a handler that is not an IDtFaxProtocolHandler, registration is skipped without
            // any error or signal to the caller.
            var faxProtocolHandler = i_cabinet.ProtocolHandler as IDtFaxProtocolHandler;
            if (faxProtocolHandler != null)
            {
                // The cabinet's ExtensionProperties and ThumbnailsRequest are taken from the
                // cabinet at registration time, not from the caller.
                faxProtocolHandler.AddItemsWatcher(i_path, i_searchItem, i_cabinet.ExtensionProperties,
                    i_cabinet.ThumbnailsRequest, i_itemsChangedEventHandler);
            }
        }

        /// <summary>
        /// ライブラリのフォルダを監視するItemsWatcherを削除します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_path">削除するItemsWatcherにて監視するライブラリのパスを指定します。</param>
        /// <param name="i_searchItem">監視用のアイテム情報</param>
        internal static void RemoveItemsWatcher(CDtAbstractRootItemInfo i_cabinet, string i_path, CDtItem i_searchItem)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            var faxProtocolHandler = i_cabinet.ProtocolHandler as IDtFaxProtocolHandler;
            if (faxProtocolHandler != null)
            {
                // Passes the same path and search item used with AddItemsWatcher. Non-fax handlers
                // skip this silently.
                faxProtocolHandler.RemoveItemsWatcher(i_path, i_searchItem);
            }
        }

        /// <summary>
        /// <see cref="DtItemsWatcher"/>の監視対象になっている<see cref="Library"/>階層YYYY.
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <returns><see cref="DtItemsWatcher"/>の監視対象になっている<see cref="Library"/>階層YYYY.</returns>
        internal static ICollection<CDtItem> GetItemsWatcherList(CDtAbstractRootItemInfo i_cabinet)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }
            // Returns null, not an empty collection, when the handler is not a fax handler, so
            // callers must check for null.
            ICollection<CDtItem> itemCollection = null;
            var faxProtocolHandler = i_cabinet.ProtocolHandler as IDtFaxProtocolHandler;
            if (faxProtocolHandler != null)
            {
                itemCollection = faxProtocolHandler.GetItemsWatcherList();
            }
            return itemCollection;
        }

        /// <summary>  
        /// Itemsの変更イベントを発生させます。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        internal static void InvokeItemsChangedEvent(CDtAbstractRootItemInfo i_cabinet, string i_libraryPath)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            var faxProtocolHandler = i_cabinet.ProtocolHandler as IDtFaxProtocolHandler;
            if (faxProtocolHandler != null)
            {
                // Lets code raise the items-changed event for a library path on demand. It does
                // nothing for non-fax handlers.
                faxProtocolHandler.InvokeItemsChangedEvent(i_libraryPath);
            }
        }
    }
}
