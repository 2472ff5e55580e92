/*
 * Forwards version-history operations on a document to the cabinet's ProtocolHandler: listing
 * check-in history, rolling an item back to a given version with or without a check-in comment,
 * and downloading a specific version to a local path. Each method sends a null cabinet or item
 * through CDtBrowserUtility.ValidateArgument, writes a level-15 trace with the version, location
 * and qualified method name, then delegates. There is no try/catch, so results and exceptions come
 * straight from the handler.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// バージョン関連のヘルパークラスです。
    /// </summary>
    internal static class CDtProtocolHandlerVersionHelper
    {
        /// <summary>
        /// チェックイン履歴情報を取得します
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>チェックイン履歴情報</returns>
        internal static IList<CDtHistoryInfo> GetVersions(CDtAbstractRootItemInfo i_cabinet,
                                                          CDtItem i_item)
        {
            // A null cabinet or item goes through ValidateArgument, and its return value replaces
            // the parameter.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            // Casting to object forces a reference null check, independent of any CDtItem ==
            // operator.
            if ((object)i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            // Written after both checks because it dereferences i_item.Location.
            CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:GetVersions {0} at {1}", 
                i_item.Location, 
                "CDtProtocolHandlerVersionHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetVersions"));

            // The history list is returned exactly as the handler builds it, with no filtering or
            // sorting here.
            return i_cabinet.ProtocolHandler.GetVersions(i_item);
        }

        /// <summary>
        /// 指定バージョンのアイテムにバージョンを戻します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_versionValue">バージョン値</param>
        /// <exception cref="CDtConflictException">戻せないアイテムをしている場合</exception>
        internal static void RestoreVersion(
            CDtAbstractRootItemInfo i_cabinet, CDtItem i_item, string i_versionValue)
        {
            // Same argument checks as GetVersions. i_versionValue is not checked and can reach the
            // handler as null.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            if ((object)i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            // Logged before the restore, so the trace holds the requested version even if the
            // handler then throws CDtConflictException.
            CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:RestoreVersion Version={0} {1} at {2}", 
                i_versionValue,
                i_item.Location, 
                "CDtProtocolHandlerVersionHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("RestoreVersion"));

            i_cabinet.ProtocolHandler.RestoreVersion(i_item, i_versionValue);
        }

        /// <summary>
        /// 指定バージョンのアイテムにバージョンを戻します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_versionValue">バージョン値</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <exception cref="CDtConflictException">戻せないアイテムをしている場合</exception>
        internal static void RestoreVersion(
            CDtAbstractRootItemInfo i_cabinet, CDtItem i_item, string i_versionValue, string i_checkinComment)
        {
            // Same checks as the two-argument overload. The only difference is the check-in
            // comment passed through.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            if ((object)i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            // The check-in comment is written to the trace along with the version and location.
            CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:RestoreVersion Version={0} {1} {2} at {3}", 
                i_versionValue,
                i_item.Location,
                i_checkinComment, 
                "CDtProtocolHandlerVersionHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("RestoreVersion"));

            // Calls the handler's comment-taking overload, so the comment applies to the restore
            // and is not sent as a separate step.
            i_cabinet.ProtocolHandler.RestoreVersion(i_item, i_versionValue, i_checkinComment);
        }

        /// <summary>
        /// 指定バージョンのアイテムをを引数で指定されたパスにダウンロードします。
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_sourceItem">アイテム情報</param>
        /// <param name="i_destPath">格納先のパス</param>
        /// <param name="i_versionValue">バージョン値</param>
        /// <param name="i_force">上書きフラグ</param>
        /// <exception cref="CDtServerConnectionException">サーバーに接続できないもしくは処理できないような状態だった場合</exception>
        /// <exception cref="CDtLogonException">ログオンに失敗した場合</exception>
        /// <exception cref="CDtFileAllreadyExistsException">ダウンロード先のファイルが存在するかつそのファイルがロックされている場合</exception>
        internal static void DownloadVersion(CDtAbstractRootItemInfo i_cabinet,
                                             CDtItem i_sourceItem,
                                             string i_destPath,
                                             string i_versionValue,
                                             bool i_force)
        {
            // Only the cabinet and source item are checked. i_destPath and i_versionValue reach
            // the handler as given.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            if ((object)i_sourceItem == null)
            {
                i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
            }

            // The trace records version, source location and destination path in that order.
            CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:DownloadVersion Version={0} {1} -> {2} at {3}", 
                i_versionValue,
                i_sourceItem.Location,
                i_destPath,
                "CDtProtocolHandlerVersionHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("DownloadVersion"));

            // i_force passes through unchanged, so the handler alone decides how an existing file
            // at i_destPath is handled.
            i_cabinet.ProtocolHandler.DownloadVersion(i_sourceItem, i_destPath, i_versionValue, i_force);
        }
    }
}
