/*
 * Passes property reads, property definitions and property updates to a cabinet's protocol
 * handler. Updates go through updateItemPropertiesCore, which derives folder and file names from
 * the property list and checks them against the cabinet's restriction data. It lock-checks the
 * item when a folder name is found and clears cached files after a rename. A
 * CDtItemLockedException cancels print preview and triggers a retry through
 * CDtProtocolHandlerCommonHelper.Retry, unless RetryCount is zero.
 */
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ProtocolHandler:プロパティHelper
    /// </summary>
    internal static class CDtProtocolHandlerPropertyHelper
    {
        /// <summary>
        /// API:GetItemPropertiesアイテム
        /// </summary>
        /// <param name="i_rootElement">ルートアイテム情報</param>
        /// <param name="i_requestingProperties">取得要求項目</param>
        /// <param name="i_thumbnail">サムネイル区分</param>
        /// <param name="i_item">対象ドキュメント情報</param>
        /// <returns>詳細情報</returns>
        internal static IList<CDtItemProperty> GetItemProperties(IDtRootItemInfo i_rootElement, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, CDtItem i_item)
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
                , "IDtProtocolHandler:GetItemProperties {0} at {1}"
                , new object[] { i_item.Location, "CDtProtocolHandlerPropertyHelper." + CIwLogger.GetMethodName("GetItemProperties") });
            // The requested properties and thumbnail request pass to the handler unchecked.
            return i_rootElement.ProtocolHandler.GetItemProperties(i_requestingProperties, i_thumbnail, i_item);
        }

        /// <summary>
        /// API:GetItemPropertyDefinitionsアイテム
        /// </summary>
        /// <param name="i_cabinet">取得対象キャビネット情報</param>
        /// <param name="i_item">取得対象ドキュメント情報</param>
        /// <returns>各ドキュメントの最大文字数を含むドキュメントプロパティ定義情報</returns>
        internal static CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            // Only the cabinet is checked here. i_item reaches the handler as given, even when
            // null, and this call is not logged.
            return i_cabinet.ProtocolHandler.GetItemPropertyDefinitions(i_item);
        }

        /// <summary>
        /// API:UpdateItemPropertiesアイテム
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_item">対象ドキュメント情報</param>
        /// <param name="i_properties">項目リスト</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        internal static void UpdateItemProperties(CDtCabinet i_cabinet, CDtItem i_item, IList<CDtItemProperty> i_properties, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                // A retry repeats the call with identical arguments, since an update carries no
                // force flag to recompute.
                updateItemPropertiesCore(i_cabinet, i_item, i_properties, i_logicViewModel);
            }
            catch (CDtItemLockedException)
            {
                // 印刷プレビューを開いている場合、ファイルがロックされたままになるので、プレビューをキャンセルする
                CDtLockFileCommon.cancelWebBrowserPreview(i_logicViewModel);
                CDtLockFileCommon.readRetrySettingXml();
                if (CDtLockFileCommon.RetryCount == 0)
                {
                    // A retry count of zero rethrows the original lock exception.
                    throw;
                }

                CDtProtocolHandlerCommonHelper.Retry(
                    () => updateItemPropertiesCore(i_cabinet, i_item, i_properties, i_logicViewModel)
                    );
            }
        }

        private static void updateItemPropertiesCore(CDtCabinet i_cabinet, CDtItem i_item, IList<CDtItemProperty> i_properties, CDtLogicViewModel i_logicViewModel)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_item == null)
            {
                i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
            }

            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // Both names start as null and are set only by SetFolderFileName. Whether they are
            // still null later decides whether the lock check and cache removal happen.
            string folderName = null;
            string fileName = null;
            // With a null property list, no names are derived and no restriction or lock checks
            // run, but the handler still receives the null list.
            if (i_properties != null)
            {
                CDtProtocolHandlerCommonHelper.SetFolderFileName(i_cabinet, i_item, i_properties, ref folderName, ref fileName);

                // フォルダ・ファイル名チェックの拡張プロパティチェック
                CDtRestrictDataHelper.ExtendPropertyCheck(i_cabinet.RestrictData, i_properties, (int)CDtExecuteKBN.CopyMove_InCabinet);

                // 上書きチェック
                if (folderName != null)
                {
                    // Only a derived folder name triggers this lock check; a file name alone does
                    // not.
                    CDtProtocolHandlerCommonHelper.checkLocked(i_cabinet, i_item);
                }
            }

            // Logging happens after the checks, so an update rejected by them is not logged here.
            CDtDefines.Logger.LogComment(
                15u
                , "IDtProtocolHandler:UpdateItemProperties {0} at {1}"
                , new object[] { i_item.Location, "CDtProtocolHandlerPropertyHelper." + CIwLogger.GetMethodName("updateItemPropertiesCore") });
            // The cache removal below runs only after this handler update returns.
            i_cabinet.ProtocolHandler.UpdateItemProperties(i_item, i_properties);

            // フォルダ名・ファイル名を一定値以下に変換して設定した場合
            if (folderName != null || fileName != null)
            {
                // プロパティ名変更を行った場合はキャッシュファイルを削除する
                CDtProtocolHandlerCommonHelper.RemoveCacheFileFolder(i_cabinet, i_item, i_logicViewModel);
            }
        }
    }
}
