/*
 * Decides whether PDF-related commands may run, based on the browser state reached through
 * LogicViewModel.Agent (selected file list items, the preview, and the parent navigation node with
 * its logical root). It also prepares the data those commands need. canPdfControl handles
 * single-PDF page operations, canPdfConvertPlural handles multi-file conversion, and
 * canOOXmlConvert handles Office conversion; each returns false at the first failed condition. For
 * the simple ("easy") PDF flow, getDefaultEasyPdfData builds per-command defaults,
 * adjustEasyPdfSettingsData clears settings that depend on others, and
 * executeEasyPdfConvertCommand cancels the preview before pushing a conversion command onto
 * ActionCommandInvoker. The static get…Command helpers only construct command objects from the
 * arguments they receive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Reflection;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using System.Windows.Media;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.IO;
using System.Windows.Controls;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 出力用Commandの管理クラスです。
    /// </summary>
    public partial class CDtOutputCommandManager  : IDtCommandManager
    {
        #region PDF系Commandメソッド
        #region コマンドチェック(Check Command)
        /// <summary>
        /// pdf系統のコマンドを処理可能かチェックする。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <param name="isPageCheck">ページの情報(ExtractかDeleteの場合true)</param>
        /// <param name="isWorkingFolderItemCheck">作業フォルダ上位のチェックを行うか(FileListの場合false)</param>
        private Boolean canPdfControl(CDtCommandParameter i_commandParameter, Boolean isPageCheck, Boolean isWorkingFolderItemCheck)
        {
            // Every later check reads LogicViewModel, so a missing view model must stop the check
            // here before anything dereferences it.
            if (LogicViewModel == null)
            {
                return false;
            }
            // リスト編集モード中は実行不可
            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                return false;
            }

            // LogicViewModel.Agentがnullの場合は実行不可
            if (this.LogicViewModel.Agent == null)
            {
                // This check must come before any access to Agent.Browser or Agent.PreviewHelper
                // below; the edit-mode check above receives LogicViewModel itself rather than its
                // Agent.
                return false;
            }

            // 表示中の見出しの編集中はコマンドを実行不可にする
            if (this.LogicViewModel.Agent.Browser.Status.IsRenaming)
            {
                return false;
            }

            // ファイルリスト表示域検索タブのファイルリストにフォーカスがある場合には実行不可
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(this.LogicViewModel, i_commandParameter.BrowserType))
            {
                return false;
            }
            // FAXライブラリから移動したトレイの場合には実行不可
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // 作業フォルダで、Pdfファイルを右クリックした場合
            Collection<IDtViewItemInfo> viewitem = this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems;  // 選択アイテム
            // Only a selection of exactly one item is examined. A null selection, an empty one or
            // several items all skip the block and end at the final false.
            if (viewitem != null && viewitem.Count == 1)
            {
                // Because the count is one, this body runs once. Every path that reaches a PDF
                // returns inside it, so a single non-PDF item leaves the loop and the method
                // returns false.
                foreach (IDtViewItemInfo item in viewitem)
                {
                    //またPreview表示遅延の対応が入ることで、item.FileLeafNameが異なったら実行不可に考える。
                    IDtViewItemInfo previewItem = LogicViewModel.Agent.PreviewHelper.GetPreviewItem(DtPreviewWindow.MainWindow, true);
                    // A null item or a missing main-window preview both disable the command,
                    // because the checks below compare the selection with the preview.
                    if (item == null)
                    {
                        return false;
                    }
                    if (previewItem == null)
                    {
                        return false;
                    }
                    // The name check uses case-sensitive Equals. For example, a selection "a.pdf"
                    // with preview "b.pdf" returns false. An item whose FileLeafName is null or
                    // empty skips both this check and the PDF test, so it falls through to false.
                    if (!string.IsNullOrEmpty(item.FileLeafName) && !item.FileLeafName.Equals(previewItem.FileLeafName))
                    {
                        return false;
                    }
                    if (!string.IsNullOrEmpty(item.FileLeafName) && CDtBrowserCheckUtility.IsPdf(item.FileLeafName))
                    {
                        // PDFファイルが右クリックされた場合（キャビネットでは上位フォルダを取得するのに時間がかかるため、必要な場合はこの中で取得すると、動作が早い）
                        CDtTreeItemViewModel parentNavigationTreeItem = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                        // This stays null when the parent node or its LogicalRootNode is missing;
                        // in that case the cabinet test below fails whenever it is applied.
                        IDtViewItemInfo parentTreeItemInfo = null;
                        if (parentNavigationTreeItem != null && parentNavigationTreeItem.LogicalRootNode != null)
                        {
                            parentTreeItemInfo = parentNavigationTreeItem.LogicalRootNode.ViewItem;
                        }

                        // When isWorkingFolderItemCheck is false, the item must sit under a
                        // CDtCabinet root and must not be a CDtCheckoutFolderItem. When it is
                        // true, both of these restrictions are skipped and only the later checks
                        // apply.
                        if (!isWorkingFolderItemCheck)
                        {
                            if (!(parentTreeItemInfo is CDtCabinet))
                            {// キャビネット以外
                                return false;
                            }

                            if (item is CDtCheckoutFolderItem)
                            {// 取出中ファイル
                                return false;
                            }
                        }


                        // CheckPage runs for page and non-page commands alike. Its null result
                        // means an error and rejects both kinds; only its true/false value is
                        // limited to page commands.
                        Boolean? isCreatedPreview = this.LogicViewModel.Agent.PreviewHelper.CheckPage();
                        if (!isCreatedPreview.HasValue)
                        {// エラーの場合はアウト
                            return false;
                        }
                        // 取出中ファイルはここでcheckされるだけ
                        bool isTargetRootFolder = CDtCabinetCheckCommon.CanUploadTargetRootFolder(parentTreeItemInfo);
                        
                        //拡張子選択済状態かプレビューが作成できる場合にtrue
                        if (isPageCheck)
                        {
                            // Both flags are already computed, so the non-short-circuit & simply
                            // combines them. For example, a created preview (true) with a
                            // disallowed root folder (false) returns false.
                            return isCreatedPreview.Value&isTargetRootFolder;
                        }
                        else //ページに関係しない場合は、プレビューの作成済か確認しない。
                        {
                            // For commands that do not work on pages, the preview result is
                            // ignored once it is non-null, and only the root-folder check decides.
                            return isTargetRootFolder;
                        }

                    }
                }
            }
            // This is reached for no selection, for several selected items, and for a single item
            // that is not a PDF.
            return false;
        }

        #region getTargetPdfInfo
        /// <summary>
        /// 移動せずにPdfを編集する場合、もしくは、上書きを行う場合に使用
        /// </summary>
        /// <param name="i_clipboardData"></param>
        /// <returns></returns>
        private IDtViewItemInfo getTargetPdfInfo(CDtClipboardData i_clipboardData)
        {
            // This stays null unless a matching item is found, or unless there is no clipboard
            // data.
            IDtViewItemInfo result = null;

            try
            {
                // Start and end log entries are paired; the end entry sits in finally so it is
                // written whether the body returns normally or throws.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // ここで渡されるのは、作業フォルダの情報もしくはファイルリストの情報
                // Copy対象から編集するPdf情報を取り出す
                IDtViewItemInfo pdfInfo = LogicViewModel.Agent.Browser.Status.SelectedFileListItems[0];
                // With clipboard data, the first selected file list item is returned only if its
                // location matches one of the copied items' FilePath values. Without clipboard
                // data, that item is returned directly.
                if (i_clipboardData != null)
                {
                    // Copy対象ではない場合編集出来ないので、Copy対象の中から、
                    // 今右クリックしたFileInfoのPdf情報を取得する。
                    foreach (CDtCopyItemData copyData in i_clipboardData.CopyItemDataList)
                    {
                        // Locations are compared ignoring case, and the loop stops at the first
                        // match. A null pdfInfo never matches, so the result stays null.
                        if (pdfInfo != null && pdfInfo.EqualsLocation(copyData.FilePath, StringComparison.OrdinalIgnoreCase))
                        {
                            result = pdfInfo;
                            break;
                        }
                    }
                }
                else
                {
                    // ClipBoardに格納されていない場合(送信、上書き操作)
                    result = pdfInfo;
                }

            }
            catch (FormatException ex)
            {
                // Only FormatException, InvalidCastException and OverflowException are caught and
                // logged; in those cases the method returns whatever result held when the
                // exception was thrown. Other exception types propagate to the caller.
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (InvalidCastException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (OverflowException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
            return result;
        }

        #endregion

        /// <summary>
        /// ページ＞全選択のチェックを行う
        /// 呼び出しもとで処理されているか確認する。
        /// </summary>
        /// <returns></returns>
        private Boolean checkSelectAllPage()
        {
            // Only the File browser type is checked; every other browser type gets false without a
            // message.
            if (DtBrowserType.File.Equals(LogicViewModel.Agent.Browser.Type))
            {// ファイルブラウザ
                //全てが選択されている場合は、エラー表示
                if (LogicViewModel.Agent.Browser.Status.PreviewItem.TotalPageInEditor
                    == LogicViewModel.Agent.Browser.Status.PreviewItem.SelectPagesInEditor.Count)
                {
                    // (Edit)MG_FLV_0267=選択したページが全てが[{0}]指定されているため処理することができません。
                    CDtBrowserMessageBoxHelper.ShowMessageBox(LogicViewModel.Agent.OwnerWindow,
                                                              CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0267", CDtBrowserErrorCodeManager.Instance.GetProperty("011")));
                    // True means the selection is not allowed and the user has already been told,
                    // so the caller should stop the operation.
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// 複数ファイルPDF変換が出来るかどうか
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_errNum">引数以上の選択の場合、trueを返す</param>
        /// <returns></returns>
        private static Boolean canPdfConvertPlural(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, int i_errNum)
        {
            // Unlike the instance checks, this static variant gets its view model as an argument
            // and does not test it or its Agent for null.
            if (CDtCabinetCheckCommon.IsEditMode(i_logicViewModel))
            {
                return false;
            }
            // ファイルリスト表示域検索タブのファイルリストにフォーカスがある場合には実行不可
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(i_logicViewModel, i_commandParameter.BrowserType))
            {
                return false;
            }
            // FAXライブラリから移動したトレイの場合には実行不可
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(i_logicViewModel, i_commandParameter))
            {
                return false;
            }

            IList selectedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(i_logicViewModel.Agent);
            // The focused selection must be strictly larger than i_errNum. For example, with
            // i_errNum 1, two items continue to the loop and a single item returns false.
            if (selectedItems != null && selectedItems.Count > i_errNum)
            {
                // Every item must pass; the first failing item rejects the whole selection. The
                // parent node and cabinet do not depend on the item, so they give the same answer
                // on each pass.
                foreach (IDtViewItemInfo item in selectedItems)
                {
                    // PDFファイルが右クリックされた場合
                    CDtTreeItemViewModel parentNavigationTreeItem = i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                    if (parentNavigationTreeItem == null || parentNavigationTreeItem.LogicalRootNode == null)
                    {
                        return false;
                    }

                    // An item that is not a CDtFileItemWrapper, or a logical root that is not a
                    // CDtCabinet, disables the command for the whole selection.
                    CDtFileItemWrapper fileitem = item as CDtFileItemWrapper;
                    CDtCabinet cabinet = parentNavigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                    if (cabinet == null || fileitem == null)
                    {
                        return false;
                    }
                    // Iwl and Iwlf files are refused. A name that is null or empty skips this
                    // extension test, and all other extensions are accepted here.
                    if (!string.IsNullOrEmpty(fileitem.FileLeafName))
                    {
                        // ファイルがディレクトリや、処理可能なファイルでない場合はoutしてしまう(アイコンで制御)
                        if (CDtBrowserCheckUtility.IsIwl(fileitem.FileLeafName)
                            || CDtBrowserCheckUtility.IsIwlf(fileitem.FileLeafName))
                        {
                            return false;
                        }
                    }

                    // リモート側Pdfファイルと通常Pdfファイルを含んでいる場合
                    if (!CDtCabinetCheckCommon.CanUploadTargetRootFolder(cabinet))
                    {
                        return false;
                    }
                }

                // Reached only when the selection was large enough and no item failed any check.
                return true;
            }
            // A null selection, or one no larger than i_errNum, cannot be converted.
            return false;
        }

        /// <summary>
        /// Office文書(OOXML)変換が出来るかどうか
        /// </summary>
        /// <param name="i_commandParameter"></param>
        /// <returns></returns>
        private Boolean canOOXmlConvert(CDtCommandParameter i_commandParameter)
        {
            // A null parameter is passed to CDtBrowserUtility.ValidateArgument before BrowserType
            // is read from it in the checks below.
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }
            // リスト編集モード中は実行不可
            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                return false;
            }
            // ファイルリスト表示域検索タブのファイルリストにフォーカスがある場合には実行不可
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(LogicViewModel, i_commandParameter.BrowserType))
            {
                return false;
            }
            // FAXライブラリから移動したトレイの場合には実行不可
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // One focused item is enough here (Count > 0), whereas canPdfConvertPlural requires
            // more than i_errNum items.
            IList selectedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(LogicViewModel.Agent);
            if (selectedItems != null && selectedItems.Count > 0)
            {
                foreach (IDtViewItemInfo item in selectedItems)
                {
                    CDtTreeItemViewModel parentNavigationTreeItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                    if (parentNavigationTreeItem == null || parentNavigationTreeItem.LogicalRootNode == null)
                    {
                        return false;
                    }

                    CDtFileItemWrapper fileitem = item as CDtFileItemWrapper;
                    CDtCabinet cabinet = parentNavigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                    if (cabinet == null || fileitem == null)
                    {
                        return false;
                    }
                    // PDF、IWB、画像以外のファイルは変換不可
                    if (!string.IsNullOrEmpty(fileitem.FileLeafName)
                        && !CDtBrowserCheckUtility.IsPdf(fileitem.FileLeafName)
                        && !CDtBrowserCheckUtility.IsIwb(fileitem.FileLeafName)
                        && !CDtBrowserCheckUtility.IsImage(fileitem.FileLeafName))
                    {
                        return false;
                    }

                    if (!CDtCabinetCheckCommon.CanUploadTargetRootFolder(cabinet))
                    {
                        return false;
                    }
                }

                // Reached when every focused item is a file under a cabinet root, has an accepted
                // type, and passes the upload check.
                return true;
            }
            return false;
        }
        #endregion

        #region execute
        
        #region convert

        #region CheckPassword
        /// <summary>
        /// パスワードチェック
        /// Convert内の標準PDF出力のみ呼ばれている
        /// </summary>
        /// <param name="io_pdfSettingData">パスワード設定をした場合、対応するパスワードを入力する</param>
        /// <returns>falseの場合に処理を中断させる</returns>
        private Boolean checkPassword(CDtPdfSettingsData io_pdfSettingData)
        {
            // Stays false unless the dialog is confirmed with Yes or no password is required;
            // false tells the caller to stop.
            Boolean result = false;
            // When no password is required, the dialog is not shown and the settings are left as
            // they are.
            if (io_pdfSettingData.RequirePassword)
            {
                // The settings object is the only dialog parameter; the dialog's own
                // PdfSettingsData supplies the values copied back afterwards.
                object []param = new object[1];
                param[0] = io_pdfSettingData;
                CDtDialogData dialogData = new CDtDialogData(LogicViewModel.Agent.OwnerWindow, (string)null, (ImageSource)null, param);
                CDtPdfPasswordDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtPdfPasswordDialog), dialogData) as CDtPdfPasswordDialog;
                DtBrowserDialogResult dialogResult = ((CDtDialogBase)dialog).ShowDialog();
                // Any result other than Yes leaves result false and copies nothing back into
                // io_pdfSettingData.
                if (DtBrowserDialogResult.Yes.Equals(dialogResult))
                {
                    result = true;
                    // 文書を開く
                    io_pdfSettingData.RequireOpenDocumentPassword = dialog.PdfSettingsData.RequireOpenDocumentPassword;
                    if (io_pdfSettingData.RequireOpenDocumentPassword)
                    {
                        io_pdfSettingData.OpenDocumentPassword = dialog.PdfSettingsData.OpenDocumentPassword;
                    }
                    // 文書を編集する
                    io_pdfSettingData.RequireEditDocumentPassword = dialog.PdfSettingsData.RequireEditDocumentPassword;
                    if (io_pdfSettingData.RequireEditDocumentPassword)
                    {
                        // An edit password forces the print, change and copy permissions to
                        // NotAllowed before the password itself is stored.
                        io_pdfSettingData.SelectedPrintingAllowed = DtPdfPrintPermission.NotAllowed;
                        io_pdfSettingData.SelectedChangeAllowed = DtPdfEditPermission.NotAllowed;
                        io_pdfSettingData.SelectedCopyContents = DtPdfContentsCopyPermission.NotAllowed;
                        io_pdfSettingData.EditDocumentPassword = dialog.PdfSettingsData.EditDocumentPassword;
                    }
                }
            }
            else
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region Easyモード
        /// <summary>
        /// Clears settings in a chain, so the order of these blocks matters: a PDF/A version clears
        /// RequirePassword, which lets the next block clear the open and edit password flags; no
        /// imaged PDF clears text recognition, which then clears orientation and skew correction.
        /// For example, a PDF/A version with RequirePassword and RequireEditDocumentPassword set
        /// leaves all three cleared. Returns true when the caller should abort.
        /// </summary>
        private bool adjustEasyPdfSettingsData(CDtPdfSettingsData io_pdfSettingData)
        {
            //切替後PDF/A変換以外の処理は常にオフにする(画像化PDFオン、パスワード保護のみ、複数関係オフ)
            //規格
            if (io_pdfSettingData.ConvertPdfAVersion != DtPdfAVersion.None)
            {
                //その他のチェックを外す
                //最適化
                if (io_pdfSettingData.IsLinearized)
                {
                    io_pdfSettingData.IsLinearized = false;
                }
                //フォント埋め込み
                if (io_pdfSettingData.IsUnembeddedFont)
                {
                    io_pdfSettingData.IsUnembeddedFont = false;
                }
                //パスワード保護
                if (io_pdfSettingData.RequirePassword)
                {
                    io_pdfSettingData.RequirePassword = false;
                }
            }
            //パスワード保護されていない場合
            if (!io_pdfSettingData.RequirePassword)
            {
                //文書を開く
                if (io_pdfSettingData.RequireOpenDocumentPassword)
                {
                    io_pdfSettingData.RequireOpenDocumentPassword = false;
                }
                //文書を編集する
                if (io_pdfSettingData.RequireEditDocumentPassword)
                {
                    io_pdfSettingData.RequireEditDocumentPassword = false;
                }
            }

            //OCRなしの場合
            if (!io_pdfSettingData.IsConvertImagedPdf)
            {
                if (io_pdfSettingData.IsTextRecognize)
                {
                    //文字認識
                    io_pdfSettingData.IsTextRecognize=false;
                }
            }
            //文字認識されていない場合
            if (!io_pdfSettingData.IsTextRecognize)
            {
                //文字認識されていない場合の『回転補正』
                if (io_pdfSettingData.IsOrientationCorrection)
                {
                    io_pdfSettingData.IsOrientationCorrection = false;
                }
                //文字認識されていない場合の『傾き補正』
                if (io_pdfSettingData.IsSkewCorrection)
                {
                    io_pdfSettingData.IsSkewCorrection = false;
                }
            }

            // PDF/A変換対象外かチェック(ダイアログで表示OK)
            if (!CDtConvertPdfManager.ShowPdfAConvertMessage(io_pdfSettingData, LogicViewModel, LogicViewModel.Agent.OwnerWindow).Equals(DtBrowserDialogResult.OK))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region executeEasyPdfConvertCommand
        /// <summary>
        /// Easy系PDFの実行処理
        /// </summary>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_targetItemInfoList"></param>
        /// <param name="io_pdfSettingsData"></param>
        /// <returns></returns>
        private bool executeEasyPdfConvertCommand(CDtCommandParameter i_commandParameter, IList<IDtViewItemInfo> i_targetItemInfoList, CDtPdfSettingsData io_pdfSettingsData)
        {
            // DocumentPreviewからViewItemを取得出来ないのでキャンセルを行う
            CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.Standard);

            // The parent node is read after the preview is cancelled. The command always uses
            // DtPdfConvertType.AllDocumentToOnePdf, whatever the number of targets.
            CDtTreeItemViewModel parentNavigationTreeItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
            // PDF変換選択フォームコマンド
            CDtPdfConvertSelectedFormCommand command =
                CDtOutputCommandManager.getPdfConvertSelectedFormCommand(
                this.LogicViewModel,
                i_commandParameter,
                parentNavigationTreeItem,
                i_targetItemInfoList,
                io_pdfSettingsData,
                DtPdfConvertType.AllDocumentToOnePdf);

            // The return value comes straight from PushActionCommand; the conversion itself is
            // carried out by the pushed command.
            return LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
        }
        #endregion

        #region getDefaultEasyPdfData
        /// <summary>
        /// Starts from the settings produced by ConvertToPdfSettingsData(null, MaskImagedPdf).
        /// PdfSimpleConvertSearch adds imaged PDF at 300 dpi with text recognition.
        /// PdfSimpleConvertPw adds password and edit-password flags with every permission set to
        /// NotAllowed. Any other command id gets the base settings unchanged.
        /// </summary>
        private static CDtPdfSettingsData getDefaultEasyPdfData(DtCommandId i_command)
        {
            CDtPdfSettingsData result = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null, DtTiffSettingType.MaskImagedPdf) as CDtPdfSettingsData;
            if (DtCommandId.PdfSimpleConvertSearch.Equals(i_command))
            {
                result.IsConvertImagedPdf = true;
                result.ImagedPdfSetting.SelectedResolutionSetting = DtTiffDpiSettingType.Dpi300;
                result.IsTextRecognize = true;
            }
            else if (DtCommandId.PdfSimpleConvertPw.Equals(i_command))
            {
                result.RequirePassword = true;
                result.RequireEditDocumentPassword = true;
                result.SelectedPrintingAllowed = DtPdfPrintPermission.NotAllowed;
                result.SelectedChangeAllowed = DtPdfEditPermission.NotAllowed;
                result.SelectedCopyContents = DtPdfContentsCopyPermission.NotAllowed;
            }

            return result;
        }
        
        #endregion
        #endregion

        #region Pdf
        /// <summary>
        /// Each getter from here to the JPEG one only calls the constructor of its command type,
        /// passing its arguments in the same order; none of them validates its inputs.
        /// </summary>
        private static CDtPdfConvertCommand getPdfConvertCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, IList<IDtViewItemInfo> i_targetViewItemInfoList, DtPdfConvertType i_convertType)
        {
            return new CDtPdfConvertCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_targetViewItemInfoList, i_convertType);
        }

        /// <summary>
        /// PDF変換設定フォーム
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_navigationTreeItem"></param>
        /// <param name="i_targetViewItemInfoList"></param>
        /// <param name="i_data"></param>
        /// <param name="i_convertType"></param>
        /// <returns></returns>
        private static CDtPdfConvertSelectedFormCommand getPdfConvertSelectedFormCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IList<IDtViewItemInfo> i_targetViewItemInfoList, CDtPdfSettingsData i_data, DtPdfConvertType i_convertType)
        {
            return new CDtPdfConvertSelectedFormCommand(i_logicViewModel, i_commandParameter,
                i_navigationTreeItem, i_targetViewItemInfoList, i_data, i_convertType);
        }

        /// <summary>
        /// PDF複製を返す
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_dropTreeItem"></param>
        /// <param name="i_fileItemWrapper"></param>
        /// <returns></returns>
        private static CDtPdfCopyCommand getPdfCopyCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtTreeItemViewModel i_dropTreeItem, CDtFileItemWrapper i_fileItemWrapper)
        {// PDF複製コマンド取得
            // The copy, delete, extract and left-rotation getters come in pairs: one takes a
            // CDtFileItemWrapper for file list items, and the other takes a CDtWorkingFolderItem.
            return new CDtPdfCopyCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_dropTreeItem, i_fileItemWrapper);
        }

        /// <summary>
        /// PDF複製を返す
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_dropTreeItem"></param>
        /// <param name="i_workingFolderItem"></param>
        /// <returns></returns>
        private static CDtWorkingFolderItemPdfCopyCommand getWorkingFolderItemPdfCopyCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtTreeItemViewModel i_dropTreeItem, CDtWorkingFolderItem i_workingFolderItem)
        {// PDF複製コマンド取得
            // The working-folder variant receives the same view model, parameter and tree items as
            // the file-list variant; only the item type differs.
            return new CDtWorkingFolderItemPdfCopyCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_dropTreeItem, i_workingFolderItem);
        }

        /// <summary>
        /// PDF削除を返す。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_fileItemWrapper"></param>
        /// <returns></returns>
        private static CDtPdfDeleteCommand getPdfDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtFileItemWrapper i_fileItemWrapper)
        {// PDF削除コマンド取得
            return new CDtPdfDeleteCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_fileItemWrapper);
        }

        /// <summary>
        /// PDF削除(ワーキングフォルダ)を返す。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_workingFolderItem"></param>
        /// <returns></returns>
        private static CDtWorkingFolderItemPdfDeleteCommand getWorkingFolderItemPdfDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtWorkingFolderItem i_workingFolderItem)
        {// PDF削除コマンド取得
            return new CDtWorkingFolderItemPdfDeleteCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_workingFolderItem);
        }

        /// <summary>
        /// PDF分割を返す。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_navigationTreeItem"></param>
        /// <param name="i_fileItemWrapper"></param>
        /// <returns></returns>
        private static CDtPdfDivideCommand getPdfDivideCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, CDtFileItemWrapper i_fileItemWrapper)
        {// PDF分割コマンド取得
            // The divide and one-page-divide getters here take only CDtFileItemWrapper items and
            // have no working-folder variant.
            return new CDtPdfDivideCommand(i_logicViewModel, i_commandParameter,
                i_navigationTreeItem, i_fileItemWrapper);
        }

        /// <summary>
        /// PDF抽出を返す。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_dropTreeItem"></param>
        /// <param name="i_fileItemWrapper"></param>
        /// <returns></returns>
        private static CDtPdfExtractCommand getPdfExtractCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtTreeItemViewModel i_dropTreeItem, CDtFileItemWrapper i_fileItemWrapper)
        {// PDF抽出コマンド取得
            return new CDtPdfExtractCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_dropTreeItem, i_fileItemWrapper);
        }

        /// <summary>
        /// PDF抽出を返す。(ワーキングフォルダ)
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_dropTreeItem"></param>
        /// <param name="i_workingFolderItem"></param>
        /// <returns></returns>
        private static CDtWorkingFolderItemPdfExtractCommand getWorkingFolderItemPdfExtractCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtTreeItemViewModel i_dropTreeItem, CDtWorkingFolderItem i_workingFolderItem)
        {// PDF抽出コマンド取得
            return new CDtWorkingFolderItemPdfExtractCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_dropTreeItem, i_workingFolderItem);
        }

        #region getPdfOnePageDivideCommand
        /// <summary>
        /// PDFページ単位分割を返す。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_navigationTreeItem"></param>
        /// <param name="i_fileItemWrapper"></param>
        /// <returns></returns>
        private static CDtPdfOnePageDivideCommand getPdfOnePageDivideCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, CDtFileItemWrapper i_fileItemWrapper)
        {// PDFページ単位分割コマンド取得
            return new CDtPdfOnePageDivideCommand(i_logicViewModel, i_commandParameter,
                i_navigationTreeItem, i_fileItemWrapper);
        }
        #endregion

        /// <summary>
        /// PDF左90°回転を返す。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_fileItemWrapper"></param>
        /// <returns></returns>
        private static CDtPdfReversalCommand getPdfReversalCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtFileItemWrapper i_fileItemWrapper)
        {// PDF左90°回転コマンド取得
            return new CDtPdfReversalCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_fileItemWrapper);
        }

        /// <summary>
        /// PDF左90°回転を返す(ワーキングフォルダ)
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_workingFolderItem"></param>
        /// <returns></returns>
        private static CDtWorkingFolderItemPdfReversalCommnad getWorkingFolderItemPdfReversalCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtWorkingFolderItem i_workingFolderItem)
        {// PDF左90°回転コマンド取得
            return new CDtWorkingFolderItemPdfReversalCommnad(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_workingFolderItem);
        }
        #endregion

        #region Tiff
        /// <summary>
        /// The TIFF and JPEG getters take a list of targets plus format-specific settings data, in
        /// the same way the PDF convert getter takes a list and a convert type.
        /// </summary>
        private static CDtTiffConvertCommand getTiffConvertCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, IList<IDtViewItemInfo> i_targetViewItemInfoList, CDtTiffSettingsData i_data)
        {
            return new CDtTiffConvertCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_targetViewItemInfoList, i_data);
        }
        #endregion

        #region Jpeg
        private static CDtJpegConvertCommand getJpegConvertCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, IList<IDtViewItemInfo> i_targetViewItemInfoList, CDtJpegSettingsData i_data)
        {
            return new CDtJpegConvertCommand(i_logicViewModel, i_commandParameter,
                i_parentNavigationTreeItem, i_targetViewItemInfoList, i_data);
        }
        #endregion

        #region others
        /// <summary>
        /// 簡単PDFコマンドのPDF設定のダイアログを表示した直後に、
        /// 簡単PDF用のPDF設定ファイルを削除するかどうかの確認メッセージを表示し、
        /// ユーザーが「はい」をクリックしたら、設定ファイルを削除する。
        /// </summary>
        /// <param name="i_command">コマンドID</param>
        /// <returns>設定ファイルを削除したかどうか。</returns>
        private static bool showDeleteEasyPdfSettingsDialog(DtCommandId i_command)
        {
            // Returns true once the user confirms with Yes, even if the file was absent or its
            // deletion failed; it returns false for an unsupported command id or any other button.
            Boolean result = false;
            // ファイルパスを得る
            string filePath = string.Empty;
            // Only the two simple-PDF command ids map to a settings file; any other id leaves the
            // path empty.
            if (DtCommandId.PdfSimpleConvertSearch.Equals(i_command))
            {
                // The path is built by plain string concatenation, so any directory separator has
                // to come from one of the two values.
                filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                            + CDtBrowserDataFileConstants.USER_SETTINGS_SEARCHABLE_PDF_XML_FILE_PATH;
            }
            else if (DtCommandId.PdfSimpleConvertPw.Equals(i_command))
            {
                filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                            + CDtBrowserDataFileConstants.USER_SETTINGS_PASSWORD_PDF_XML_FILE_PATH;
            }

            // ファイルパスが取得できなかった場合は何もしない
            if (string.IsNullOrEmpty(filePath))
            {
                // Returns false here without showing the confirmation message.
                return result;
            }

            // メッセージを表示する
            // MG_BSR_0003=「{0}」のXMLファイル{1}を削除してもよろしいですか？
            CDtMessageBoxResultData messageBoxResult = CDtBrowserMessageBoxHelper.ShowMessageBox(CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0003",
                                                                                                                                             CDtBrowserErrorCodeManager.Instance.GetProperty("031"),
                                                                                                                                             Path.GetFileName(filePath)));
            // ボタンのアクションに応じて処理する
            // はいだったら、簡単PDF用のXMLファイルを削除する
            if (DtMessageResult.Yes.Equals(messageBoxResult.MessageResult))
            {
                // Yes is the only answer that leads to deletion; any other button skips straight
                // to returning false.
                try
                {
                    // A missing file is not an error: nothing is deleted, but the method still
                    // returns true below.
                    if (File.Exists(filePath))
                    {
                        // The deleted path is logged before File.Delete runs, so the entry appears
                        // even if the delete then throws.
                        CDtDefines.Logger.LogComment(15u, "DeleteFile:{0} at {1}", filePath, "CDtOutputCommandManager." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                        File.Delete(filePath);
                    }
                }
                catch (IOException ex)
                {
                    // The caught IO, argument, not-supported and access exceptions are logged and
                    // swallowed; result is still set to true afterwards.
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (ArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (NotSupportedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                result = true;
            }

            // The result reports the user's confirmation rather than whether the file actually
            // existed or was removed.
            return result;
        }
        #endregion
        #endregion
        #endregion
    }
}
