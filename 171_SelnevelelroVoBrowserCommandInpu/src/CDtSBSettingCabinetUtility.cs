/*
 * Checks whether a path can be used as a send destination and returns a DtSBSettingResult. It
 * finds the root node for the path and connects it if needed. It then resolves the cabinet and
 * accepts the cabinet itself, or a cabinet or folder item inside it, as long as uploads are
 * allowed. The wizard receives FolderCheck as a delegate.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 送信先設定情報クラス
    /// </summary>
    public static class CDtSBSettingCabinetUtility
    {
        /// <summary>
        /// [確認] 送信先指定時のエラー状態判定メソッド
        /// </summary>
        /// <param name="i_folderPath">送信先のパス</param>
        /// <param name="i_logicViewModel">ロジックビューモデル (NULLの場合はVALIDATE実施)</param>
        /// <returns>エラー状態</returns>
        [CLSCompliant(false)]
        public static DtSBSettingResult FolderCheck(string i_folderPath, CDtLogicViewModel i_logicViewModel)
        {
            // Outcomes are ExistsError by default, ConnectedError when connecting fails, NotSupportedLibraryError for a
            // library, Success for a cabinet or folder, NotUploadError, and AnotherError for other exceptions.
            CDtDefines.Logger.LogFunctionStart("CDtSBSettingCabinetUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            // ValidateArgument is called outside the try block, so anything it throws reaches the
            // caller instead of becoming AnotherError.
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            // This default is what comes back when the root node is missing, is not an
            // IDtRootItemInfo, or no cabinet can be resolved, or when the item is missing or is
            // not a cabinet or folder.
            DtSBSettingResult result = DtSBSettingResult.ExistsError;

            try
            {
                CDtTreeItemViewModel viewItem = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_folderPath);
                if (viewItem != null)
                {
                    IDtRootItemInfo rootItemInfo = viewItem.RootNode.ViewItem as IDtRootItemInfo;
                    if (rootItemInfo != null)
                    {
                        // A disconnected root is connected first. Any result other than OK ends
                        // with ConnectedError, and a message is shown only for NG, so Cancel stays
                        // silent.
                        if (!rootItemInfo.IsConnected)
                        {
                            CDtBrowserDialogOwnerWindowInfo owner = new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow);
                            CDtResultData connectResult = rootItemInfo.Connect(owner, i_logicViewModel);
                            if (!DtResultType.Success.Equals(connectResult.Result))
                            {
                                if (DtResultType.Failure.Equals(connectResult.Result))
                                {
                                    // エラーメッセージを表示する (「抽出ロックされています。後から試してください。」など)。
                                    CDtBrowserMessageBoxHelper.ShowMessageBox(connectResult.ErrorMessageData);
                                }
                                return DtSBSettingResult.ConnectedError;
                            }
                        }
                        // 末尾の区切り文字を削除する
                        i_folderPath = CDtBrowserPathUtility.RemoveLastSeparator(i_folderPath);

                        // A root that is already a cabinet is used directly. Otherwise the cabinet
                        // is looked up from the path, and the fresh result object given to that
                        // lookup is not read afterwards.
                        CDtCabinet cabinet = rootItemInfo as CDtCabinet;
                        if (cabinet == null)
                        {
                            cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(
                                        i_folderPath, rootItemInfo,
                                        new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow),
                                        i_logicViewModel, new CDtResultData());
                        }

                        if (cabinet != null)
                        {
                            if (cabinet.IsThereforeLibrary)  // 文書の場合
                            {
                                return DtSBSettingResult.NotSupportedLibraryError;
                            }
                            else
                            {
                                // キャビネット直下か判定
                                if (CDtBrowserPathUtility.RemoveLastSeparator(cabinet.Address).Equals(i_folderPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    result = DtSBSettingResult.Success;
                                }
                                else
                                {
                                    // アイテム取得
                                    CDtItem item = CDtCommonDataUtility.CreateItem(i_folderPath, DtItemType.LIBRARY);
                                    CDtItem folderItem = cabinet.GetItem(null, null, item);
                                    if (folderItem != null)
                                    {
                                        // Only cabinet or folder items qualify, so a path to a
                                        // file or an unknown item stays ExistsError.
                                        if (folderItem.FileType.Equals(DtItemType.LIBRARY) || folderItem.FileType.Equals(DtItemType.FOLDER))
                                        {
                                            result = DtSBSettingResult.Success;
                                        }
                                    }
                                }

                                // Upload rights are checked only after the path is Success, so
                                // NotUploadError always means the destination exists.
                                if (DtSBSettingResult.Success.Equals(result) && !cabinet.CanUpload)
                                {
                                    result = DtSBSettingResult.NotUploadError;
                                }
                            }
                        }
                    }
                }
            }
            catch (CDtItemNotFoundException exception)
            {
                // A missing item keeps ExistsError. Any other exception becomes AnotherError.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result = DtSBSettingResult.AnotherError;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtSBSettingCabinetUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
            return result;
        }
    }
}
