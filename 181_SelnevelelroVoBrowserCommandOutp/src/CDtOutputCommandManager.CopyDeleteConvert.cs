/*
 * Decides whether the output commands for copying PDF pages, deleting PDF pages and converting
 * focused file-list items are enabled, and runs them. Each can* method checks editor mode, focus,
 * the kind of the focused items and the cabinet they sit in. Each execute* method calls its
 * matching can* method again before acting, so an enabled state that has gone stale cannot push a
 * command. Execution reads the current folder from Browser.Status.FileListData.ParentNode, may ask
 * the user through a message box or a settings dialog, builds a command object and passes it to
 * ActionCommandInvoker.PushActionCommand, whose return value becomes the method's result. TIFF and
 * JPEG conversion also write the confirmed dialog settings back into the user settings XML before
 * the command is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;

namespace Selnevel.elroVo.Browser.Command.Output
{
    // ------------------------------------------------------------------
    /// <summary>
    ///     Selnevel.elroVo.Browser.Command.Output 名前空間内に含まれている
    ///     クラス機能を登録し UI が使用できるように提供するクラスです。
    /// </summary>
    // ------------------------------------------------------------------
    public partial class CDtOutputCommandManager : IDtCommandManager
    {
        // ------------------------------------------------------------------
        #region 非公開メソッド

        /// <summary>
        ///     PDFコピー を実行します。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool executePdfCopyCommand(CDtCommandParameter i_commandParameter)
        {
            // The result starts false so that every early exit reports that nothing was pushed;
            // the finally block logs whatever value it holds at that moment.
            bool result = false;

            try
            {
                // Start and end logging sit in try/finally, so the end entry is written on every
                // return path and on an exception, always with the result as it stood.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfCopyCommand"));

                // A null parameter skips the copy entirely and returns false.
                if (i_commandParameter != null)
                {
                    // Passing null for both the drop target and the clipboard data makes
                    // executePdfCopy run its availability check with the working-folder item check
                    // turned off and makes the copy go into the current parent folder.
                    result = this.executePdfCopy(this.LogicViewModel, i_commandParameter, null, null);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfCopyCommand"), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        ///     PDFコピー の活性状態を検証を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <param name="i_isWorkingFolderItemCheck">
        ///     作業フォルダに対しての制御かチェック
        /// </param>
        /// <returns></returns>
        private bool canPdfCopy(CDtCommandParameter i_commandParameter, bool i_isWorkingFolderItemCheck)
        {
            // A null parameter yields false without consulting canPdfControl at all.
            bool result = false;

            if (i_commandParameter != null)
            {
                // The second argument is false in every call made from this method; only the
                // working-folder check flag varies, and executePdfCopy derives it from whether
                // clipboard data was supplied.
                result = this.canPdfControl(i_commandParameter, false, i_isWorkingFolderItemCheck);
            }

            return result;
        }

        /// <summary>
        ///     PDFコピー を実行します。
        /// </summary>
        /// <param name="i_logicViewModel">
        ///     CDtLogicViewModel
        /// </param>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <param name="i_dropTreeItem">
        ///     貼り付け対象
        /// </param>
        /// <param name="i_clipboardData">
        ///     クリップボードデータ
        /// </param>
        /// <returns></returns>
        private bool executePdfCopy(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_dropTreeItem,
            CDtClipboardData i_clipboardData
        )
        {
            // Shared by the menu command and by callers that supply a drop target and clipboard
            // data; it returns true only when a copy command was pushed onto the action history,
            // and false for every cancelled or rejected path.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfCopy"));

                // A null parameter returns false before any check, dialog or lookup.
                if (i_commandParameter == null)
                {
                    return result;
                }

                // The working-folder item check is on only when clipboard data is present.
                // Example: a call from executePdfCopyCommand has null clipboard data and checks
                // with false; a call with clipboard data checks with true.
                bool isWorkingFolderItemCheck = true;

                if (i_clipboardData == null)
                {
                    isWorkingFolderItemCheck = false;
                }

                // The availability check is repeated here because the state may have changed since
                // the UI last asked; a false answer leaves result false and nothing is shown to
                // the user.
                if (this.canPdfCopy(i_commandParameter, isWorkingFolderItemCheck))
                {
                    // 対象のPDF情報
                    IDtViewItemInfo pdfItem = this.getTargetPdfInfo(i_clipboardData);

                    // PDFコピー対象の親フォルダ
                    CDtTreeItemViewModel parentFolder = null;

                    CDtFileItemWrapper fileItem = null;
                    CDtWorkingFolderItem workingFolderItem = null;

                    // The parent folder is taken only when a target PDF item was found, so a
                    // missing item leaves parentFolder null and the copy is skipped below without
                    // any message.
                    if (pdfItem != null)
                    {
                        parentFolder = i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                        // The item is cast to both supported types; an item of any other type
                        // leaves both null, and then a confirmed copy still builds no command and
                        // returns false.
                        fileItem = pdfItem as CDtFileItemWrapper;
                        workingFolderItem = pdfItem as CDtWorkingFolderItem;
                    }

                    // Without an explicit drop target the copy goes into the current parent
                    // folder.
                    if (i_dropTreeItem == null)
                    {
                        i_dropTreeItem = parentFolder;
                    }

                    // Everything from the pending-edit check to pushing the command depends on
                    // having a parent folder.
                    if (parentFolder != null)
                    {
                        // 編集中トレイで編集中データが存在する場合
                        bool? dtMergeOrPreviewResult = i_logicViewModel.Agent.PreviewHelper.CheckPage();

                        // CheckPage deals with data still being edited in the editing tray; a null
                        // answer aborts the copy before the confirmation is shown, while true and
                        // false both continue.
                        if (!dtMergeOrPreviewResult.HasValue)
                        {
                            return result;
                        }

                        // 確認メッセージボックスを表示する。
                        CDtMessageData resultMsgData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0194");
                        // The user's answer decides the outcome: only Yes builds and pushes a
                        // command, any other answer returns false.
                        CDtMessageBoxResultData messageBoxResult = CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, resultMsgData);

                        // 「はい」の場合
                        if (DtMessageResult.Yes.Equals(messageBoxResult.MessageResult))
                        {
                            // ファイルリストファイルの場合
                            if (fileItem != null)
                            {
                                // The file-list case is tested first, so it takes priority over
                                // the working-folder case; the command receives the parent folder,
                                // the drop target and the item.
                                CDtPdfCopyCommand pdfCopyCommand = getPdfCopyCommand(
                                    i_logicViewModel,
                                    i_commandParameter,
                                    parentFolder,
                                    i_dropTreeItem,
                                    fileItem
                                );

                                // 操作履歴にコマンドを残す
                                result = i_logicViewModel.ActionCommandInvoker.PushActionCommand(pdfCopyCommand);
                            }
                                // 作業フォルダアイテムの場合
                            else if (workingFolderItem != null)
                            {
                                // Working-folder items get their own command type, built from the
                                // same parent folder and drop target.
                                CDtWorkingFolderItemPdfCopyCommand workingFolderItemPdfCopyCommand = getWorkingFolderItemPdfCopyCommand(
                                    i_logicViewModel,
                                    i_commandParameter,
                                    parentFolder,
                                    i_dropTreeItem,
                                    workingFolderItem
                                );

                                // 操作履歴にコマンドを残す
                                result = i_logicViewModel.ActionCommandInvoker.PushActionCommand(workingFolderItemPdfCopyCommand);
                            }
                        }
                    }
                }

                // True only when PushActionCommand accepted one of the two commands.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfCopy"), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        ///     PDFドキュメント削除 の活性状態を検証を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool canExecutePdfDeleteCommand(CDtCommandParameter i_commandParameter)
        {
            // Deletion needs both the general PDF control check and at least two pages in the
            // editor.
            bool result = false;

            if (i_commandParameter != null)
            {
                // Unlike copy, the working-folder item check is always requested here.
                result = this.canPdfControl(i_commandParameter, false, true);

                // 1枚以下の場合は実行できないようにする
                if (result && this.LogicViewModel.Agent.Browser.Status.PreviewItem.TotalPageInEditor <= 1)
                {
                    // Deleting from a document with one page or fewer is refused: a
                    // TotalPageInEditor of 1 turns the result false, while 2 or more keeps it. The
                    // page count is read only when the control check already passed, because &&
                    // short-circuits.
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        ///     PDFドキュメント削除 を実行します。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool executePdfDeleteCommand(CDtCommandParameter i_commandParameter)
        {
            // Returns true only when a delete command was pushed; every cancelled path returns
            // false.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfDeleteCommand"));

                // A null parameter returns false before any lookup, and the end log entry is still
                // written.
                if (i_commandParameter == null)
                {
                    return result;
                }

                // Re-checks availability; the target is then resolved with null clipboard data, so
                // it comes from the current browser state alone.
                if (this.canExecutePdfDeleteCommand(i_commandParameter))
                {
                    // 対象のPDF情報
                    IDtViewItemInfo targetPdfItem = this.getTargetPdfInfo(null);

                    // PDFドキュメント削除対象の親フォルダ
                    CDtTreeItemViewModel parentFolder = null;

                    CDtFileItemWrapper fileItem = null;
                    CDtWorkingFolderItem workingFolderItem = null;

                    // As with copy, the parent folder is taken only when a target item exists, and
                    // an item of neither supported type builds no command.
                    if (targetPdfItem != null)
                    {
                        parentFolder = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                        fileItem = targetPdfItem as CDtFileItemWrapper;
                        workingFolderItem = targetPdfItem as CDtWorkingFolderItem;
                    }

                    if (parentFolder != null)
                    {
                        // 編集中トレイで編集中データが存在する場合
                        bool? dtMergeOrPreviewResult = this.LogicViewModel.Agent.PreviewHelper.CheckPage();

                        // A null answer from CheckPage cancels the delete without any message.
                        if (!dtMergeOrPreviewResult.HasValue)
                        {
                            return result;
                        }

                        // When the preview is not in edit mode the user must confirm first; in
                        // edit mode the delete goes ahead without this prompt.
                        if (!this.LogicViewModel.Agent.Browser.Status.IsEditPreview)
                        {
                            // メッセージ表示
                            CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0243");
                            CDtMessageBoxResultData messageBoxResult = CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, messageData);

                            // 「はい」以外の場合
                            if (!DtMessageResult.Yes.Equals(messageBoxResult.MessageResult))
                            {
                                // Any answer other than Yes cancels with false.
                                return result;
                            }
                        }

                        // When checkSelectAllPage returns true the delete stops with false; this
                        // check runs after the edit-mode confirmation has already been answered.
                        if (this.checkSelectAllPage())
                        {
                            return result;
                        }

                        // ファイルリストファイルの場合
                        if (fileItem != null)
                        {
                            // No drop target is involved in deletion; the command receives only
                            // the parent folder and the file-list item.
                            CDtPdfDeleteCommand pdfDeleteCommand = getPdfDeleteCommand(
                                this.LogicViewModel,
                                i_commandParameter,
                                parentFolder,
                                fileItem
                            );

                            // 操作履歴にコマンドを残す
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(pdfDeleteCommand);
                        }
                            // 作業フォルダアイテムの場合
                        else if (workingFolderItem != null)
                        {
                            // Working-folder items use their own delete command with the same
                            // parent folder.
                            CDtWorkingFolderItemPdfDeleteCommand workingFolderItemPdfDeleteCommand = getWorkingFolderItemPdfDeleteCommand(
                                this.LogicViewModel,
                                i_commandParameter,
                                parentFolder,
                                workingFolderItem
                            );

                            // 操作履歴にコマンドを残す
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(workingFolderItemPdfDeleteCommand);
                        }
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfDeleteCommand"), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        ///     PDF用ファイルに変換 の活性状態を検証を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool canExecutePdfConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // A null parameter goes through CDtBrowserUtility.ValidateArgument, and its return
            // value replaces the argument before BrowserType is read below.
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }

            // Checks run in a fixed order and the first failing one disables the command: edit
            // mode, a focused file list that shows search results, the FAX library tab, then the
            // focused items themselves.
            if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel))
            {
                return false;
            }

            // ファイルリストにフォーカスがあり且つ検索結果表示中の場合、無効
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(this.LogicViewModel, i_commandParameter.BrowserType))
            {
                return false;
            }

            // FAXファイル一覧の場合、無効
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // フォーカス中アイテム取得
            Collection<IDtViewItemInfo> targetList = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

            // A null or empty focus list disables the command, so at least one focused item is
            // required.
            if (targetList != null && targetList.Count > 0)
            {
                // 選択されているキャビネットを取得
                CDtCabinet cabinet = null;

                // The cabinet is the view item of the logical root above the current parent
                // folder; when either node is missing, or the view item is not a CDtCabinet, it
                // stays null.
                if (this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode != null &&
                    this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode != null)
                {
                    cabinet = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
                }

                // Every focused item must pass; one failing item disables the whole command.
                // Example: focusing a.docx and b.pdf returns false when b.pdf is reached.
                foreach (var item in targetList)
                {
                    CDtFileItemWrapper file = item as CDtFileItemWrapper;

                    // A null cabinet fails on the first item, and so does any focused item that is
                    // not a file-list file.
                    if (cabinet == null || file == null)
                    {
                        return false;
                    }

                    // PDFファイルの場合、無効
                    if (!string.IsNullOrEmpty(file.FileLeafName) && CDtBrowserCheckUtility.IsPdf(file.FileLeafName))
                    {
                        return false;
                    }

                    // IWLファイル、またはIWLFファイルの場合、無効
                    if (!string.IsNullOrEmpty(file.FileLeafName))
                    {
                        // An empty FileLeafName skips both extension checks, so such an item is
                        // decided only by the cabinet check.
                        if (CDtBrowserCheckUtility.IsIwl(file.FileLeafName) || CDtBrowserCheckUtility.IsIwlf(file.FileLeafName))
                        {
                            return false;
                        }
                    }

                    // 取得したキャビネットがConvert可能な条件か
                    if (cabinet.CanUpload == false)
                    {
                        // The cabinet is the same for every item, so a cabinet whose CanUpload is
                        // false fails already on the first item.
                        return false;
                    }
                }

                // Reached only when the list had at least one item and all of them passed.
                return true;
            }

            return false;
        }

        /// <summary>
        ///     PDF用ファイルに変換 を実行します。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool executePdfConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Returns true only when the conversion command was pushed.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfConvertCommand"));

                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // 直前の条件を再確認し、実行可能であるか確認する
                if (canExecutePdfConvertCommand(i_commandParameter))
                {
                    // フォルダ直下のアイテムを取得するためにCabinetを取得
                    Collection<IDtViewItemInfo> list = new Collection<IDtViewItemInfo>();

                    // The focused items are copied into a new collection that the command
                    // receives. After this the preview is force-cancelled before the command is
                    // built, and the command uses OneDocumentToOnePdf, while executePdfConvert
                    // uses AllDocumentToOnePdf.
                    foreach (IDtViewItemInfo target in CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent))
                    {
                        list.Add(target);
                    }

                    // 親ノードを取得
                    CDtTreeItemViewModel parent = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;


                    // 該当ファイルのプレビューを閉じる。
                    CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.Force);

                    // PDF用ファイルに変換のコマンドを生成
                    CDtPdfConvertCommand command = getPdfConvertCommand(
                        this.LogicViewModel,
                        i_commandParameter,
                        parent,
                        list,
                        DtPdfConvertType.OneDocumentToOnePdf
                    );

                    // 操作履歴にコマンドを残す
                    result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfConvertCommand"), "result={0}", new object[] { result });
            }
        }

        /// <summary>
        ///     Tiff用ファイルに変換 の活性状態を検証を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool canExecuteTiffConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Starts with the same checks as PDF conversion; the item rules differ: only PDF or
            // IWB files qualify, and the cabinet is judged by CanUploadTargetRootFolder instead of
            // CanUpload.
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }

            if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel))
            {
                return false;
            }

            // ファイルリストにフォーカスがあり且つ検索結果表示中の場合、無効
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(this.LogicViewModel, i_commandParameter.BrowserType))
            {
                return false;
            }

            // FAXファイル一覧の場合、無効
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // フォーカス中アイテム取得
            IList targetList = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

            // A null or empty focus list disables the command.
            if (targetList != null && targetList.Count > 0)
            {
                foreach (IDtViewItemInfo item in targetList)
                {
                    // The parent node is read again on each iteration; a missing parent or logical
                    // root disables the command.
                    CDtTreeItemViewModel localParent = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                    if (localParent == null)
                    {
                        return false;
                    }

                    if (localParent.LogicalRootNode == null)
                    {
                        return false;
                    }

                    CDtFileItemWrapper file = item as CDtFileItemWrapper;
                    CDtCabinet cabinet = localParent.LogicalRootNode.ViewItem as CDtCabinet;

                    // The item must be a file-list file and the root's view item must be a
                    // CDtCabinet.
                    if (cabinet == null || file == null)
                    {
                        return false;
                    }

                    // PDFファイル、またはIWBファイルでない場合、無効
                    if (!string.IsNullOrEmpty(file.FileLeafName) && !CDtBrowserCheckUtility.IsPdf(file.FileLeafName) && !CDtBrowserCheckUtility.IsIwb(file.FileLeafName))
                    {
                        // A named file must be PDF or IWB; for example report.pdf passes and
                        // report.docx fails. An empty FileLeafName passes this check.
                        return false;
                    }

                    // 取得したキャビネットがConvert可能な条件か
                    if (CDtCabinetCheckCommon.CanUploadTargetRootFolder(cabinet) == false)
                    {
                        // The cabinet is checked for every item, and one refusal disables the
                        // whole command.
                        return false;
                    }
                }

                // Reached only when every focused item passed.
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Tiff用ファイルに変換 を実行します。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool executeTiffConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Returns true only when the TIFF command was pushed after a confirmed settings
            // dialog.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeTiffConvertCommand"));

                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // 直前の条件を再確認し、実行可能であるか確認する
                if (this.canExecuteTiffConvertCommand(i_commandParameter))
                {
                    // フォルダ直下のアイテムを取得するためにCabinetを取得
                    Collection<IDtViewItemInfo> list = new Collection<IDtViewItemInfo>();

                    // The focused items are copied before the settings dialog is shown, so the
                    // command works on the focus as it was when it was chosen.
                    foreach (IDtViewItemInfo target in CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent))
                    {
                        list.Add(target);
                    }

                    // 環境設定画面表示
                    XmlDocument doc = CDtUserSettings.PdfSettingXmlDocument as XmlDocument;

                    // ルート要素取得
                    XmlElement elem = doc.DocumentElement;

                    // 環境設定画面で使用できる PDF設定情報に変換
                    CDtTiffSettingsData pdfSettingsData = null;

                    // Settings come from the PDF settings XML document, read as TIFF conversion
                    // settings; if parsing throws CDtPdfSettingException the error is logged and
                    // the call is repeated with null to get initialized settings instead of
                    // failing.
                    try
                    {
                        pdfSettingsData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(elem, DtTiffSettingType.TiffConvert) as CDtTiffSettingsData;
                    }
                    catch (CDtPdfSettingException exFile)
                    {
                        // 内部でエラーログを残す
                        CDtDefines.Logger.LogErrorException(exFile);

                        // 初期化を行ったデータを取得する
                        pdfSettingsData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null, DtTiffSettingType.TiffConvert) as CDtTiffSettingsData;
                    }

                    // The dialog receives the owner window and the loaded settings.
                    CDtTiffSettingDialog tiffSettingDialog = new CDtTiffSettingDialog(this.LogicViewModel.Agent.OwnerWindow, pdfSettingsData);
                    // The dialog is modal; only a DialogResult of true continues. On confirmation
                    // backupOriginal refers to the same root element, ConvertToXmlElement writes
                    // the dialog's settings into it through the ref parameter, and the document is
                    // saved only when that conversion reports success; the command is built with
                    // the dialog's settings either way.
                    tiffSettingDialog.ShowDialog();

                    // 画面の結果が正常の場合
                    if (tiffSettingDialog.DialogResult.HasValue && tiffSettingDialog.DialogResult.Value)
                    {
                        // ユーザーの設定情報保存前に、画面確定時に更新されるXML要素(バックアップ用要素)を受け取る
                        IXPathNavigable backupOriginal = elem;

                        // PDF用ファイルへの設定情報をXMLのバックアップ要素に変換成功した場合、環境設定ファイル保存を行う
                        if (CDtPdfSettingXmlUtility.ConvertToXmlElement(tiffSettingDialog.TiffSettingData, DtTiffSettingType.TiffConvert, ref backupOriginal))
                        {
                            // 環境設定ファイルの保存
                            CDtUserSettings.SavePdfSettingFile(doc);
                        }

                        // 親ノードを取得
                        CDtTreeItemViewModel parent = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                        // Tiff用ファイルに変換のコマンドを生成
                        CDtTiffConvertCommand command = getTiffConvertCommand(
                            this.LogicViewModel,
                            i_commandParameter,
                            parent,
                            list,
                            tiffSettingDialog.TiffSettingData
                        );

                        // 操作履歴にコマンドを残す
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                    }
                }

                // A cancelled dialog and a pushed command both return here.
                return result;
            }
            catch (CDtPdfSettingException exFile)
            {
                // 内部でエラーログを残す
                CDtDefines.Logger.LogErrorException(exFile);

                // A CDtPdfSettingException that escapes the inner handler, including one from the
                // fallback call with null, is logged and the method returns the result as it
                // stood.
                return result;
            }
            finally
            {
                // The end entry is written on every path, including after the catch above.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeTiffConvertCommand"), "result={0}", result);
            }
        }

        /// <summary>
        ///     JPEG用ファイルに変換 の活性状態を検証を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool canExecuteJpegConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // JPEG conversion is enabled under exactly the same rules as TIFF conversion.
            return this.canExecuteTiffConvertCommand(i_commandParameter);
        }

        /// <summary>
        ///     JPEG用ファイルに変換 を実行します。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool executeJpegConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Returns true only when the JPEG command was pushed after a confirmed settings
            // dialog.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeJpegConvertCommand"));

                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // 直前の条件を再確認し、実行可能であるか確認する
                if (this.canExecuteJpegConvertCommand(i_commandParameter))
                {
                    // フォルダ直下のアイテムを取得するためにCabinetを取得
                    Collection<IDtViewItemInfo> list = new Collection<IDtViewItemInfo>();

                    // As with TIFF, the focused items are copied before the dialog opens.
                    foreach (IDtViewItemInfo target in CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent))
                    {
                        list.Add(target);
                    }

                    // 環境設定画面表示
                    XmlDocument doc = CDtUserSettings.JpegSettingXmlDocument as XmlDocument;

                    // ルート要素取得
                    XmlElement elem = doc.DocumentElement;

                    // 環境設定画面で使用できる JPEG設定情報に変換
                    CDtJpegSettingsData jpegSettingsData = null;

                    // JPEG settings come from their own XML document through
                    // CDtJpegSettingXmlUtility; a CDtJpegSettingException is logged and replaced
                    // by the settings from a call with null.
                    try
                    {
                        jpegSettingsData = CDtJpegSettingXmlUtility.ConvertToJpegSettingsData(elem) as CDtJpegSettingsData;
                    }
                    catch (CDtJpegSettingException exFile)
                    {
                        // 内部でエラーログを残す
                        CDtDefines.Logger.LogErrorException(exFile);

                        // 初期化を行ったデータを取得する
                        jpegSettingsData = CDtJpegSettingXmlUtility.ConvertToJpegSettingsData(null) as CDtJpegSettingsData;
                    }

                    // As with TIFF, only a confirmed dialog continues; the confirmed settings are
                    // written into the root element and saved when that conversion succeeds, and
                    // the command always uses the dialog's JpegSettingsData.
                    CDtJpegSettingDialog jpegSettingDialog = new CDtJpegSettingDialog(this.LogicViewModel.Agent.OwnerWindow, jpegSettingsData);
                    jpegSettingDialog.ShowDialog();

                    // 画面の結果が正常の場合
                    if (jpegSettingDialog.DialogResult.HasValue && jpegSettingDialog.DialogResult.Value)
                    {
                        // ユーザーの設定情報保存前に、画面確定時に更新されるXML要素(バックアップ用要素)を受け取る
                        IXPathNavigable backupOriginal = elem;

                        // JPEG用ファイルへの設定情報をXMLのバックアップ要素に変換成功した場合、環境設定ファイル保存を行う
                        if (CDtJpegSettingXmlUtility.ConvertToXmlElement(jpegSettingDialog.JpegSettingsData, ref backupOriginal))
                        {
                            // 環境設定ファイルの保存
                            CDtUserSettings.SaveJpegSettingFile(doc);
                        }

                        // 親ノードを取得
                        CDtTreeItemViewModel parent = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                        // JPEG用ファイルに変換のコマンドを生成
                        CDtJpegConvertCommand command = getJpegConvertCommand(
                            this.LogicViewModel,
                            i_commandParameter,
                            parent,
                            list,
                            jpegSettingDialog.JpegSettingsData
                        );

                        // 操作履歴にコマンドを残す
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                    }
                }

                // A cancelled dialog and a pushed command both return here.
                return result;
            }
            catch (CDtJpegSettingException exFile)
            {
                // 内部でエラーログを残す
                CDtDefines.Logger.LogErrorException(exFile);

                // A CDtJpegSettingException escaping the inner handler, including one from the
                // fallback call, is logged and the current result is returned.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeJpegConvertCommand"), "result={0}", result);
            }
        }

        /// <summary>
        ///     1つのPDFに変換 の活性状態を検証を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool canExecutePdfConvertToOneCommand(CDtCommandParameter i_commandParameter)
        {
            // Availability for merging into one PDF is delegated to canPdfConvertPlural with 1 as
            // its third argument; the setup-screen check at the end of this file passes 0.
            return canPdfConvertPlural(this.LogicViewModel, i_commandParameter, 1);
        }

        /// <summary>
        ///     1つのPDFに変換 を実行します。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool executePdfConvertToOneCommand(CDtCommandParameter i_commandParameter)
        {
            // Unlike the single-document PDF conversion, the focused list is passed to
            // executePdfConvert without copying, and the preview is cancelled inside that method.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfConvertToOneCommand"));

                // A null parameter is replaced by the return value of ValidateArgument before the
                // check.
                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // 直前の条件を再確認し、実行可能であるか確認する
                if (this.canExecutePdfConvertToOneCommand(i_commandParameter))
                {
                    // フォルダ直下のアイテムを取得するためにCabinetを取得
                    IList<IDtViewItemInfo> list = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

                    // 親ノードを取得
                    CDtTreeItemViewModel parent = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                    // PDF用ファイルに変換処理を実行
                    result = this.executePdfConvert(this.LogicViewModel, i_commandParameter, parent, list);
                }

                // True only when executePdfConvert pushed its command.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executePdfConvertToOneCommand"), "result={0}", result);
            }
        }

        /// <summary>
        ///     PDF用ファイルに変換を行う共通メソッド
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parendFolder"></param>
        /// <param name="i_targetItemInfoList"></param>
        /// <returns></returns>
        public bool executePdfConvert(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parendFolder,
            IList<IDtViewItemInfo> i_targetItemInfoList
        )
        {
            // Public entry point that can be called with any parent folder and item list; it
            // writes no start or end log and returns true only when a merge command was pushed.
            bool result = false;

            // A null view model goes through ValidateArgument, and its return value replaces it
            // before use.
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // When the system setting IsTurnNotSpecifiedDocument is false, the sort dialog
            // replaces this list with the user's order, and a null from it cancels the conversion.
            // When the setting is true the caller's list is used as given, and a null list also
            // builds no command.
            IList<IDtViewItemInfo> itemInfoList = i_targetItemInfoList;

            // 不特定Doc2PDFの場合
            if (!CDtUserSettings.SystemSettingXmlDocument.IsTurnNotSpecifiedDocument)
            {
                // ファイルの並び替えダイアログを表示して、並び替え対象のファイル一覧の取得を行います。
                itemInfoList = this.showOutputFileSortDialog(i_targetItemInfoList, true);
            }

            // 並び替えが成功した場合
            if (itemInfoList != null)
            {
                // 該当ファイルのプレビューを閉じる。
                CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Force);

                // PDF用ファイルに変換のコマンドを生成
                CDtPdfConvertCommand command = getPdfConvertCommand(
                    i_logicViewModel,
                    i_commandParameter,
                    i_parendFolder,
                    itemInfoList,
                    DtPdfConvertType.AllDocumentToOnePdf
                );

                // 操作履歴にコマンドを残す
                result = i_logicViewModel.ActionCommandInvoker.PushActionCommand(command);
            }

            // False when sorting was cancelled, otherwise the return value of PushActionCommand.
            return result;
        }

        /// <summary>
        ///     C:複数PDFに変換画面 の活性状態を検証を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        ///     CDtCommandParameter
        /// </param>
        /// <returns></returns>
        private bool canExecutePdfConvertSetDetailsCommand(CDtCommandParameter i_commandParameter)
        {
            // Availability for the setup screen uses canPdfConvertPlural with 0 as its third
            // argument.
            return canPdfConvertPlural(this.LogicViewModel, i_commandParameter, 0);
        }
        #endregion
    }
}
