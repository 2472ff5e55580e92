/*
 * Wraps the protocol handler's removal check and delete for a root item. CanRemove turns two
 * specific handler exceptions into either a logged failure that is swallowed or a rethrow, as the
 * caller chooses. Delete runs deleteCore; on CDtItemLockedException it cancels print preview and
 * retries through CDtProtocolHandlerCommonHelper.Retry. It does not retry when retries are off or
 * the cabinet is a network library that uses its recycle bin. deleteCore runs an optional lock
 * check, then the handler delete, then cache removal, in that order.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ProtocolHandler:Delete
    /// </summary>
    internal static class CDtProtocolHandlerDeleteHelper
    {
        /// <summary>
        /// API:CanRemoveアイテム
        /// </summary>
        /// <param name="i_rootElement">ルートアイテム情報</param>
        /// <param name="i_item">削除対象ドキュメント情報</param>
        /// <param name="i_throwCDtPathTooLongException">
        /// パスが最大文字数を超えていた場合に例外を再スローする場合 に true、 
        /// 呼び出し元に通知しない場合 に false。
        /// </param>
        /// <param name="i_throwCDtNotVisibleItemFoundException">
        /// 非表示アイテムが見つかった場合に例外を再スローする場合 に true、 
        /// 呼び出し元に通知しない場合 に false。
        /// </param>
        /// <returns>true:削除可能 false:削除不可</returns>
        internal static bool CanRemove(IDtRootItemInfo i_rootElement, CDtItem i_item, bool i_throwCDtPathTooLongException, bool i_throwCDtNotVisibleItemFoundException)
        {
            // Each null argument is passed to CDtBrowserUtility.ValidateArgument, and the return
            // value replaces it.
            if (i_rootElement == null)
            {
                i_rootElement = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootElement, "i_rootElement");
            }

            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            // The result starts as true and is overwritten only when the handler returns. If a
            // caught exception is swallowed, the method therefore reports the item as removable.
            // For example, a path-too-long error with i_throwCDtPathTooLongException set to false
            // is logged, and the method returns true.
            bool result = true;
            try
            {
                CDtDefines.Logger.LogComment(
                    15u
                    , "IDtProtocolHandler:CanRemove {0} at {1}"
                    , new object[] { i_item.Location, "CDtProtocolHandlerDeleteHelper." + CIwLogger.GetMethodName("CanRemove") });
                result = i_rootElement.ProtocolHandler.CanRemove(i_item);
            }
            catch (CDtPathTooLongException ex)
            {
                // Both caught exceptions are logged whether or not they are rethrown. Other
                // exception types pass through without being logged here.
                CDtDefines.Logger.LogErrorException(ex);
                if (i_throwCDtPathTooLongException)
                {
                    throw;
                }
            }
            catch (CDtNotVisibleItemFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                if (i_throwCDtNotVisibleItemFoundException)
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// API:Deleteアイテム
        /// </summary>
        /// <param name="i_rootElement">ルートアイテム情報</param>
        /// <param name="i_item">削除対象ドキュメント情報</param>
        /// <param name="i_force">上書き指定</param>
        /// <param name="i_operationKind">指示実行区分</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_isLockCheck">ロックチェック</param>
        /// <param name="i_progress">進捗表示用プログレス</param>
        /// <param name="i_cancellationToken">キャンセル用オブジェクト</param>
        internal static void Delete(IDtRootItemInfo i_rootElement, CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind, CDtLogicViewModel i_logicViewModel, bool i_isLockCheck, IProgress<string> i_progress, System.Threading.CancellationToken i_cancellationToken)
        {
            // The caller's progress reporter and cancellation token are used only on the first
            // attempt.
            try
            {
                deleteCore(i_rootElement, i_item, i_force, i_operationKind, i_logicViewModel, i_isLockCheck, i_progress, i_cancellationToken);
            }
            catch (CDtItemLockedException)
            {
                // 印刷プレビューを開いている場合、ファイルがロックされたままになるので、プレビューをキャンセルする
                CDtLockFileCommon.cancelWebBrowserPreview(i_logicViewModel);
                CDtLockFileCommon.readRetrySettingXml();
                if (CDtLockFileCommon.RetryCount == 0)
                {
                    throw;
                }

                // Even with retries on, a network library cabinet that uses its recycle bin gets
                // no retry, and the lock exception is rethrown. A root item that is not a
                // CDtCabinet reaches this check as null.
                if (CDtCabinetCheckCommon.IsNetworkLibraryRecycleBinUse(i_rootElement as CDtCabinet))
                {
                    // ネットワークライブラリでかつ保管場所使用の場合はリトライチェックしない
                    throw;
                }

                // Retries pass a null progress reporter and a default CancellationToken, which
                // never signals. A retried delete therefore reports no progress and cannot be
                // cancelled through the caller's token. The force flag passes through unchanged.
                CDtProtocolHandlerCommonHelper.Retry(
                    () => deleteCore(i_rootElement, i_item, i_force, i_operationKind, i_logicViewModel, i_isLockCheck, null, new System.Threading.CancellationToken())
                    );
            }
        }

        /// <summary>
        /// Makes one delete attempt: the optional lock check runs before the handler deletes, and
        /// cache removal runs only after the delete returns.
        /// </summary>
        private static void deleteCore(IDtRootItemInfo i_rootElement, CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind, CDtLogicViewModel i_logicViewModel, bool isLockCheck, IProgress<string> i_progress, System.Threading.CancellationToken i_cancellationToken)
        {
            if (i_rootElement == null)
            {
                i_rootElement = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootElement, "i_rootElement");
            }

            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            CDtDefines.Logger.LogComment(
                15u
                , "IDtProtocolHandler:Delete {0} at {1}"
                , new object[] { i_item.Location, "CDtProtocolHandlerDeleteHelper." + CIwLogger.GetMethodName("deleteCore") });

            // cabinet is null when the root item is not a CDtCabinet. In that case the lock check
            // is skipped and null is passed to RemoveCacheFileFolder.
            var cabinet = i_rootElement as CDtCabinet;
            if (cabinet != null && isLockCheck)
            {
                CDtProtocolHandlerCommonHelper.checkLocked(cabinet, i_item);
            }

            // isLockCheck controls the check above and is also forwarded to the handler.
            i_rootElement.ProtocolHandler.Delete(i_item, i_force, i_operationKind, isLockCheck, i_progress, i_cancellationToken);
            CDtProtocolHandlerCommonHelper.RemoveCacheFileFolder(cabinet, i_item, i_logicViewModel);
        }
    }
}
