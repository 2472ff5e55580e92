/*
 * Cancels running previews in a browser view and decides whether a cabinet allows preview
 * downloads. Each CancelPreview overload first checks that the logic view model allows preview
 * cancel and that the UI agent has a preview helper. It then works out which preview window is
 * affected, cancels that window's running download-file commands through
 * cancelPreviewDownloadFileCommand, and finally asks the preview helper to cancel. The clipboard
 * and list overloads loop over their items and delegate to the single-address or single-item
 * overloads. CreatePreviewEditParameter builds the command parameter that starts a preview edit.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プレビュー共通クラス
    /// </summary>
    public static class CDtPreviewCommon
    {
        /// <summary>
        /// プレビュー編集コマンドパラメータを作成する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_previewEditType">プレビュー編集種別</param>
        /// <param name="i_isConfirmSaveMessage">保存メッセージ確認要否</param>
        /// <returns>拡張済みコマンドパラメータ</returns>
        public static CDtCommandParameter CreatePreviewEditParameter(CDtCommandParameter i_commandParameter, DtPreviewEditType i_previewEditType, bool i_isConfirmSaveMessage)
        {
            // プレビュー編集パラメータインスタンスを生成する
            CDtPreviewEditArgs previewEditArgs = new CDtPreviewEditArgs();
            // The edit type and save-confirmation flag travel inside a CDtPreviewEditArgs payload,
            // wrapped in a typed command parameter for the PreviewEdit command id.
            previewEditArgs.EditType = i_previewEditType;
            previewEditArgs.IsConfirmSaveMessage = i_isConfirmSaveMessage;

            // プレビュー編集コマンドパラメータインスタンスを生成
            CDtCommandParameter<CDtPreviewEditArgs> commandParameter = new CDtCommandParameter<CDtPreviewEditArgs>(DtCommandId.PreviewEdit, true, previewEditArgs);

            // コマンドパラメータをすべて設定
            CDtLogicViewModelUtility.setCommandParameter(i_commandParameter, commandParameter);

            // Returned as the base CDtCommandParameter type once setCommandParameter has been
            // applied with the caller's parameter and the new one.
            return commandParameter;
        }

        /// <summary>
        /// すべてのプレビューのキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        /// <param name="i_agent">UIAgent</param>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <returns>すべてのプレビューキャンセルの有無</returns>
        public static bool CancelPreview(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent, DtPreviewCancelType i_previewCancelType)
        {
            // False is the result for every early exit: a null view model, a missing logic status,
            // a status that forbids preview cancel, a null agent, or an agent without a preview
            // helper.
            bool retVal = false;

            // Logic ViewModelインスタンスの確認
            if (i_logicViewModel == null || i_logicViewModel.LogicStatus == null || (i_logicViewModel.LogicStatus.CanPreviewCancel == false))
            {
                return retVal;
            }

            // UIAgentインスタンスの確認
            if (i_agent == null || (i_agent.IsExistenceOfPreviewHelper == false))
            {
                return retVal;
            }

            // プレビューウィンドウ種別を取得する
            DtPreviewWindow previewWindow = DtPreviewWindow.MainWindow;
            // An IE browser maps to the second preview window and a Net browser to the first. Any
            // other type becomes None, and the download-command cancel below then does nothing.
            if (DtBrowserType.Search.Equals(i_agent.Browser.Type) == true)
            {
                // IEブラウザ
                previewWindow = DtPreviewWindow.SearchWindow;
            }
            else if (DtBrowserType.MainBrowser.Equals(i_agent.Browser.Type) == false)
            {
                previewWindow = DtPreviewWindow.None;
            }

            // プレビューダウンロードファイルコマンドのキャンセル処理
            cancelPreviewDownloadFileCommand(i_logicViewModel, previewWindow);

            // プレビューのキャンセル処理を行う
            retVal = i_agent.PreviewHelper.Cancel(i_previewCancelType);

            // The window computed above only steers the download-command cancel; the helper's
            // Cancel here receives just the cancel type, and its answer is returned as is.
            return retVal;
        }

        /// <summary>
        /// すべてのプレビューのキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        /// <param name="i_agent">UIAgent</param>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_previewWindow">プレビューウィンドウ種別</param>
        /// <returns>すべてのプレビューキャンセルの有無</returns>
        public static bool CancelPreview(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent, DtPreviewCancelType i_previewCancelType, DtPreviewWindow i_previewWindow)
        {
            // The guards are the same as in the other overloads, but the caller names the window,
            // so it is passed unchanged to both the download-command cancel and the helper.
            bool retVal = false;

            // Logic ViewModelインスタンスの確認
            if (i_logicViewModel == null || i_logicViewModel.LogicStatus == null || (i_logicViewModel.LogicStatus.CanPreviewCancel == false))
            {
                return retVal;
            }

            // UIAgentインスタンスの確認
            if (i_agent == null || (i_agent.IsExistenceOfPreviewHelper == false))
            {
                return retVal;
            }

            // プレビューダウンロードファイルコマンドのキャンセル処理
            cancelPreviewDownloadFileCommand(i_logicViewModel, i_previewWindow);

            // プレビューのキャンセル処理を行う
            retVal = i_agent.PreviewHelper.Cancel(i_previewCancelType, i_previewWindow);

            return retVal;
        }

        /// <summary>
        /// すべてのプレビューのキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        /// <param name="i_agent">UIAgent</param>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_address">アドレス</param>
        /// <returns>すべてのプレビューキャンセルの有無</returns>
        public static bool CancelPreview(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent, DtPreviewCancelType i_previewCancelType, string i_address)
        {
            bool retVal = false;

            // Logic ViewModelインスタンスの確認
            if (i_logicViewModel == null || i_logicViewModel.LogicStatus == null || (i_logicViewModel.LogicStatus.CanPreviewCancel == false))
            {
                return retVal;
            }

            // UIAgentインスタンスの確認
            if (i_agent == null || (i_agent.IsExistenceOfPreviewHelper == false))
            {
                return retVal;
            }

            // プレビューウィンドウ種別を取得する
            DtPreviewWindow previewWindow = i_agent.PreviewHelper.GetPreviewWindowType(i_address);

            // プレビューウィンドウ種別が不明以外の場合
            if (previewWindow != DtPreviewWindow.None)
            {
                // プレビューダウンロードファイルコマンドのキャンセル処理
                cancelPreviewDownloadFileCommand(i_logicViewModel, previewWindow);

                // プレビューのキャンセル処理を行う
                retVal = i_agent.PreviewHelper.Cancel(i_previewCancelType, i_address);
            }

            // When the helper maps the address to no window, nothing is cancelled and false is
            // returned; otherwise the helper cancels by address rather than by window.
            return retVal;
        }

        /// <summary>
        /// すべてのプレビューのキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        /// <param name="i_agent">UIAgent</param>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_clipboardData">CDtClipboardDataインスタンス</param>
        /// <returns>すべてのプレビューキャンセルの有無</returns>
        public static bool CancelPreview(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent, DtPreviewCancelType i_previewCancelType, CDtClipboardData i_clipboardData)
        {
            // ViewModelインスタンスの確認
            if (i_logicViewModel == null || i_agent == null || i_clipboardData == null || (i_agent.IsExistenceOfPreviewHelper == false))
            {
                // Unlike the single-item overloads, this one does not check the logic status
                // itself; the per-item call below does, and returns false for each item when
                // preview cancel is not allowed.
                return false;
            }

            foreach (var copyItemData in i_clipboardData.CopyItemDataList)
            {
                // The loop stops at the first file path whose preview was cancelled, so later
                // paths are not tried; for example, with three copied files where the second
                // succeeds, the third is skipped.
                if (CancelPreview(i_logicViewModel, i_agent, i_previewCancelType, copyItemData.FilePath) == true)
                {
                    break;
                }
            }

            // True is returned once the guards pass, whether or not any item's preview was
            // cancelled, and also for an empty copy list.
            return true;
        }

        /// <summary>
        /// すべてのプレビューのキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        /// <param name="i_agent">UIAgent</param>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_viewitemInfo">捜査対象ビュー項目情報IF</param>
        /// <returns>すべてのプレビューキャンセルの有無</returns>
        public static bool CancelPreview(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent, DtPreviewCancelType i_previewCancelType, IDtViewItemInfo i_viewitemInfo)
        {
            bool retVal = false;

            // Logic ViewModelインスタンスの確認
            if (i_logicViewModel == null || i_logicViewModel.LogicStatus == null || (i_logicViewModel.LogicStatus.CanPreviewCancel == false))
            {
                return retVal;
            }

            // UIAgent／捜査対象ビュー項目情報／プレビユーHelperインスタンスの確認
            if (i_agent == null || i_viewitemInfo == null || (i_agent.IsExistenceOfPreviewHelper == false))
            {
                return retVal;
            }

            // プレビューウィンドウ種別を取得する
            DtPreviewWindow previewWindow = i_agent.PreviewHelper.GetPreviewWindowType(i_viewitemInfo);

            // プレビューウィンドウ種別が不明以外場合
            if (previewWindow != DtPreviewWindow.None)
            {
                // プレビューダウンロードファイルコマンドのキャンセル処理
                cancelPreviewDownloadFileCommand(i_logicViewModel, previewWindow);

                // プレビューのキャンセル処理を行う
                retVal = i_agent.PreviewHelper.Cancel(i_previewCancelType, previewWindow);
            }

            // The window found for the view item is used for both steps, so the helper cancels by
            // window here, unlike the address overload.
            return retVal;
        }

        /// <summary>
        /// すべてのプレビューのキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        /// <param name="i_agent">UIAgent</param>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_viewitemInfoList">捜査対象ビュー項目情報IFリスト</param>
        /// <returns>すべてのプレビューキャンセルの有無</returns>
        public static bool CancelPreview(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent, DtPreviewCancelType i_previewCancelType, IList<IDtViewItemInfo> i_viewitemInfoList)
        {
            // ViewModel／UIAgent／捜査対象ビュー項目情報リスト／プレビューHelperインスタンスの確認
            if (i_logicViewModel == null || i_agent == null|| i_viewitemInfoList == null || (i_agent.IsExistenceOfPreviewHelper == false))
            {
                return false;
            }

            // Mirrors the clipboard overload: items are tried in list order until one cancel
            // succeeds, and true is returned whenever the guards pass, even for an empty list.
            foreach (var viewitemInfo in i_viewitemInfoList)
            {
                if (CancelPreview(i_logicViewModel, i_agent, i_previewCancelType, viewitemInfo) == true)
                {
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// プレビューのダウンロードファイルコマンドのキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        /// <param name="i_previewWindow">プレビューウィンドウ種別</param>
        private static void cancelPreviewDownloadFileCommand(CDtLogicViewModel i_logicViewModel, DtPreviewWindow i_previewWindow)
        {
            // ViewModelインスタンスの確認
            if (i_logicViewModel == null)
            {
                return;
            }

            // Netブラウザ以外は処理をしない
            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) == false)
            {
                // The browser type is read from the view model's own agent, not from the agent
                // passed to CancelPreview, and only the main browser gets its download-file
                // commands cancelled.
                return;
            }             

            // プレビューウィンドウ種別が1st/2nd共通場合
            if (DtPreviewWindow.Both.Equals(i_previewWindow) == true)
            {
                // For Both, every command in the PreviewDownloadFileCommands map is considered,
                // not just one window's entry.
                foreach (var command in i_logicViewModel.PreviewDownloadFileCommands.Values)
                {
                    // コマンドインスタンスの確認とアクションコマンドが実行中の確認
                    if (command != null && i_logicViewModel.ActionCommandInvoker.IsContainActionCommand(command) == true)
                    {
                        // Null entries are skipped, and only commands the action command invoker
                        // still contains are cancelled.
                        command.Cancel();
                    }
                }
            }
            else if (DtPreviewWindow.MainWindow.Equals(i_previewWindow) == true || DtPreviewWindow.SearchWindow.Equals(i_previewWindow) == true)
            {
                // A single window is looked up by key, and a missing entry means there is no
                // command to cancel; None and any other window value fall through with no action.
                if (i_logicViewModel.PreviewDownloadFileCommands.ContainsKey(i_previewWindow) == true)
                {
                    var command = i_logicViewModel.PreviewDownloadFileCommands[i_previewWindow];

                    //コマンドインスタンスの確認とアクションコマンドが実行中の確認
                    if (command != null && i_logicViewModel.ActionCommandInvoker.IsContainActionCommand(command) == true)
                    {
                        command.Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// プレビューでダウンロードファイル可能か
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <returns></returns>
        public static bool CanPreviewDownload(CDtCabinet i_cabinet)
        {
            if (i_cabinet == null)
            {
                return false;
            }

            var isDownloadFile = true;
            // A null cabinet has already returned false; direct file reference without location
            // sharing blocks download outright, before auto check-in is even considered.
            if (i_cabinet.FileDirectReference == true && i_cabinet.AcceptLocationSharing == false)
            {
                isDownloadFile = false;
            }
            else if ((i_cabinet.CheckinManagement == true || i_cabinet.FileDirectReference == false && i_cabinet.CheckinManagement == false) && CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn == true)
            {
                // Otherwise download is blocked when auto check-in is on and the cabinet either
                // manages check-in or uses neither direct reference nor check-in management; since
                // && binds tighter than ||, the inner test reads CheckinManagement ||
                // (!FileDirectReference && !CheckinManagement).
                isDownloadFile = false;
            }

            // Example: with direct reference on, sharing on and check-in management off, both
            // tests are false, so download is allowed whatever the auto check-in setting is.
            return isDownloadFile;
        }
    }
}
