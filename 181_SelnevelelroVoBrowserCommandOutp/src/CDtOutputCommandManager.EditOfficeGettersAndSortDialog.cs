/*
 * Part of the output command manager: private static factories that build PDF rotate, PDF export,
 * undo, redo, Word conversion and Excel conversion commands; a helper that lets the user reorder
 * several output targets in a sort dialog; and a check that decides whether annotation and drawing
 * may be used on the focused list items. Each factory passes its arguments unchanged to one
 * constructor. Rotate and export each come in two forms, one for a file item wrapper and one for a
 * working folder item. The sort helper returns the original list, a reordered list, or null on
 * cancel. The annotation check reads the focused items of the agent chosen from the command
 * parameter and applies per-type, per-mode and same-extension rules.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 出力アクションで使用する各種コマンドクラスのファクトリークラスです。
    /// </summary>
    public partial class CDtOutputCommandManager : IDtCommandManager
    {
        #region === メソッド ===

        #region === パブリック メソッド ===

        #region === PdfRotateCommand ===

        /// <summary>
        /// PDF回転コマンドのインスタンスを取得します
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ツリーアイテム</param>
        /// <param name="i_fileItemWrapper">一覧の選択アイテム</param>
        /// <param name="i_angle">回転角度</param>
        /// <param name="i_isAllPages">全ページに適用するかどうか</param>
        /// <returns>PDF回転コマンドのインスタンス</returns>
        private static CDtPdfRotateCommand getPdfRotateCommand(CDtLogicViewModel i_logicViewModel
                                                              ,CDtCommandParameter i_commandParameter
                                                              ,CDtTreeItemViewModel i_parentNavigationTreeItem
                                                              ,CDtFileItemWrapper i_fileItemWrapper
                                                              ,DtRotateAngle i_angle
                                                              ,bool i_isAllPages)
        {
            // No validation happens here: the arguments go to the constructor in the same order,
            // and the target is the list's file item wrapper.
            return new CDtPdfRotateCommand(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_fileItemWrapper, i_angle, i_isAllPages);
        }

        /// <summary>
        /// ワークフォルダーアイテム用PDF回転コマンドのインスタンスを取得します
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ツリーアイテム</param>
        /// <param name="i_workingFolderItem">ワークフォルダーアイテム</param>
        /// <param name="i_angle">回転角度</param>
        /// <param name="i_isAllPages">全ページに適用するかどうか</param>
        /// <returns>ワークフォルダーアイテム用PDF回転コマンドのインスタンス</returns>
        private static CDtWorkingFolderItemPdfRotateCommand getWorkingFolderItemPdfRotateCommand(CDtLogicViewModel i_logicViewModel
                                                                                                ,CDtCommandParameter i_commandParameter
                                                                                                ,CDtTreeItemViewModel i_parentNavigationTreeItem
                                                                                                ,CDtWorkingFolderItem i_workingFolderItem
                                                                                                ,DtRotateAngle i_angle
                                                                                                ,bool i_isAllPages)
        {
            // Same as the file item version, but the target is a working folder item and a
            // different command type is built.
            return new CDtWorkingFolderItemPdfRotateCommand(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_workingFolderItem, i_angle, i_isAllPages);
        }
        #endregion

        #region === PdfExportCommand ===

        /// <summary>
        /// PDFエクスポートコマンドのインスタンスを取得します
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ツリーアイテム</param>
        /// <param name="i_fileItemWrapper">一覧の選択アイテム</param>
        /// <param name="i_destPath">エクスポート先パス</param>
        /// <returns>PDFエクスポートコマンドのインスタンス</returns>
        private static CDtPdfExportCommand getPdfExportCommand(CDtLogicViewModel i_logicViewModel
                                                              ,CDtCommandParameter i_commandParameter
                                                              ,CDtTreeItemViewModel i_parentNavigationTreeItem
                                                              ,CDtFileItemWrapper i_fileItemWrapper
                                                              ,string i_destPath)
        {
            // The destination path is handed over as given; this factory does not check or build
            // it.
            return new CDtPdfExportCommand(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_fileItemWrapper, i_destPath);
        }

        /// <summary>
        /// ワークフォルダーアイテム用PDFエクスポートコマンドのインスタンスを取得します
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ツリーアイテム</param>
        /// <param name="i_workingFolderItem">ワークフォルダーアイテム</param>
        /// <param name="i_destPath">エクスポート先パス</param>
        /// <returns>ワークフォルダーアイテム用PDFエクスポートコマンドのインスタンス</returns>
        private static CDtWorkingFolderItemPdfExportCommand getWorkingFolderItemPdfExportCommand(CDtLogicViewModel i_logicViewModel
                                                                                                ,CDtCommandParameter i_commandParameter
                                                                                                ,CDtTreeItemViewModel i_parentNavigationTreeItem
                                                                                                ,CDtWorkingFolderItem i_workingFolderItem
                                                                                                ,string i_destPath)
        {
            // Working folder counterpart of the export factory; only the target type and the
            // command class differ.
            return new CDtWorkingFolderItemPdfExportCommand(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_workingFolderItem, i_destPath);
        }

        #endregion

        #region === PdfEditUndoCommand ===

        /// <summary>
        /// アンドゥコマンドのインスタンスを取得します
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ツリーアイテム</param>
        /// <param name="i_viewIteminfo">一覧の選択アイテム</param>
        /// <returns>アンドゥコマンドのインスタンス</returns>
        private static CDtPdfEditUndoCommand getPdfEditUndoCommand(CDtLogicViewModel i_logicViewModel
                                                                  ,CDtCommandParameter i_commandParameter
                                                                  ,CDtTreeItemViewModel i_parentNavigationTreeItem
                                                                  ,IDtViewItemInfo i_viewIteminfo)
        {
            // Undo takes one view item info rather than a concrete item type, so one factory
            // serves every item kind the caller passes.
            return new CDtPdfEditUndoCommand(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_viewIteminfo);
        }

        #endregion

        #region === PdfEditRedoCommand ===

        /// <summary>
        /// リドゥコマンドのインスタンスを取得します
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ツリーアイテム</param>
        /// <param name="i_viewIteminfo">一覧の選択アイテム</param>
        /// <returns>リドゥコマンドのインスタンス</returns>
        private static CDtPdfEditRedoCommand getPdfEditRedoCommand(CDtLogicViewModel i_logicViewModel
                                                                  ,CDtCommandParameter i_commandParameter
                                                                  ,CDtTreeItemViewModel i_parentNavigationTreeItem
                                                                  ,IDtViewItemInfo i_viewIteminfo)
        {
            // Mirrors the undo factory with the same four arguments, building the redo command
            // instead.
            return new CDtPdfEditRedoCommand(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_viewIteminfo);
        }

        #endregion

        #region === WordConvertCommand ===
        /// <summary>
        /// Wordファイル化コマンドのインスタンスを取得します
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ツリーアイテム</param>
        /// <param name="i_targetViewItemInfoList">変換対象となるリストアイテム</param>
        /// <param name="i_data">変換処理のための情報</param>
        /// <returns>Wordファイル化コマンドのインスタンス</returns>
        private static CDtWordConvertCommand getWordConvertCommand(CDtLogicViewModel i_logicViewModel
                                                                  ,CDtCommandParameter i_commandParameter
                                                                  ,CDtTreeItemViewModel i_parentNavigationTreeItem
                                                                  ,IList<IDtViewItemInfo> i_targetViewItemInfoList
                                                                  ,CDtOOXmlSettingsData i_data)
        {
            // The whole target list and the conversion settings go to a single command, so one
            // command handles every item in the list.
            return new CDtWordConvertCommand(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_targetViewItemInfoList, i_data);
        }
        #endregion

        #region === ExcelConvertCommand ===
        /// <summary>
        /// Excelファイル化コマンドのインスタンスを取得します
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ツリーアイテム</param>
        /// <param name="i_targetViewItemInfoList">変換対象となるリストアイテム</param>
        /// <param name="i_data">変換処理のための情報</param>
        /// <returns>Excelファイル化コマンドのインスタンス</returns>
        private static CDtExcelConvertCommand getExcelConvertCommand(CDtLogicViewModel i_logicViewModel
                                                                    , CDtCommandParameter i_commandParameter
                                                                    , CDtTreeItemViewModel i_parentNavigationTreeItem
                                                                    , IList<IDtViewItemInfo> i_targetViewItemInfoList
                                                                    , CDtOOXmlSettingsData i_data)
        {
            // Same argument shape as the Word factory; only the command class differs.
            return new CDtExcelConvertCommand(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_targetViewItemInfoList, i_data);
        }

        #endregion

        #region === 出力ソートダイアログ ===

        /// <summary>
        /// 出力ソートダイアログの表示を行います。
        /// </summary>
        /// <param name="i_targetItemInfoList">対象アイテムリスト</param>
        /// <param name="i_isVisible">表示するかどうか</param>
        /// <returns>並び替え後の対象アイテムリスト。キャンセルされた場合はnull。</returns>
        private IList<IDtViewItemInfo> showOutputFileSortDialog(IList<IDtViewItemInfo> i_targetItemInfoList, bool? i_isVisible = null)
        {
            // The result starts as the caller's list, so a list of zero or one item comes back as
            // the same object with no dialog shown. The list must not be null, because its Count
            // is read below.
            IList<IDtViewItemInfo> sortedViewItemList = i_targetItemInfoList;
            // Defaults to true so that both the no-dialog path and a dialog closed without a
            // result keep the list instead of turning it into null.
            bool dialogResult = true;

            // Order only matters for two or more items. With one item there is nothing to sort.
            if (sortedViewItemList.Count > 1)
            {
                object[] userData = null;

                // The third user data element is added only when the caller passes a value, so a
                // null argument means the element is left out entirely, not set to false.
                if (i_isVisible.HasValue)
                {
                    userData = new object[] { this.LogicViewModel, sortedViewItemList, i_isVisible.Value };
                }
                else
                {
                    userData = new object[] { this.LogicViewModel, sortedViewItemList };
                }

                // The owner is the agent's owner window. The two middle arguments are null, so the
                // dialog gets only the user data array.
                CDtDialogData dialogData = new CDtDialogData(this.LogicViewModel.Agent.OwnerWindow, null, null, userData);
                CDtOutputFileSortDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtOutputFileSortDialog), dialogData) as CDtOutputFileSortDialog;

                dialog.ShowDialog();
                // A null DialogResult leaves dialogResult true, so the input order is returned
                // rather than a cancel.
                if (dialog.DialogResult.HasValue)
                {
                    dialogResult = dialog.DialogResult.Value;

                    if (dialogResult)
                    {
                        // The dialog's list replaces the input only when the user confirms.
                        sortedViewItemList = dialog.GetSortedViewItemList();
                    }
                }
            }

            // For example, with three items the user confirms and gets the dialog's order, while
            // cancelling gives null. Callers use that null to stop the output.
            if (!dialogResult)
            {
                sortedViewItemList = null;
            }

            return sortedViewItemList;
        }

        #endregion

        #region === 判定系 ===
        /// <summary>
        /// 添付・描画機能が使用可能か判定する
        /// </summary>
        /// <param name="i_logicViewModel">論理コア</param>
        /// <param name="i_commandParameter">コマンドパラメーター</param>
        /// <param name="i_pdfOpenMode">ビューワ起動モード</param>
        /// <returns>判定結果。使用可能な場合はtrue。</returns>
        private static bool canPdfAnnotation(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, DtPdfOpenMode i_pdfOpenMode)
        {
            // The validation helper is reached only for a null argument, and its return value
            // replaces it.
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // 編集モードの場合、使用不可
            if (CDtCabinetCheckCommon.IsEditMode(i_logicViewModel))
            {
                return false;
            }

            // FMS用ライブラリのタブ以外の場合、使用不可
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(i_logicViewModel, i_commandParameter))
            {
                return false;
            }

            IList<IDtViewItemInfo> targetItems = null;
            // The agent is resolved from the command parameter first, and its file list's focused
            // items are the ones tested.
            targetItems = CDtCabinetGetListCommon.GetFileListFocusedItems(CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter));

            // A null list or an empty list falls through to the final false.
            if (targetItems != null)
            {
                // A single item may be any of three item types. Each supplies the leaf name that
                // decides the file type.
                if (targetItems.Count == 1)
                {

                    // PDF以外のファイルタイプは選択不可
                    IDtViewItemInfo tempItemInfo = targetItems[0];
                    CDtFileItemWrapper iFileItem = tempItemInfo as CDtFileItemWrapper;
                    CDtWorkingFolderItem iFolderItem = tempItemInfo as CDtWorkingFolderItem;
                    CDtCheckoutFolderItem iCheckoutItemPath = tempItemInfo as CDtCheckoutFolderItem; 
                    // Starts empty and is overwritten in every branch that does not return.
                    string fileName = "";
                    if (iFileItem != null)
                    {
                        fileName = iFileItem.FileLeafName;
                    }
                    else if(iFolderItem != null)
                    {
                        fileName = iFolderItem.FileLeafName;
                    }
                    else if (iCheckoutItemPath != null)
                    {
                        fileName = iCheckoutItemPath.FileLeafName;
                    }
                    else
                    {
                        // Any other item type, including null, disables the feature.
                        return false;
                    }

                    // View-only mode accepts only PDF. Edit mode also accepts IWB. Any other mode
                    // falls through to false, so "a.iwb" gives false in view-only mode and true in
                    // edit mode.
                    if (DtPdfOpenMode.ViewOnlyMode.Equals(i_pdfOpenMode))
                    {
                        if (CDtBrowserCheckUtility.IsPdf(fileName))
                        {
                            return true;
                        }
                    }
                    else if (DtPdfOpenMode.EditMode.Equals(i_pdfOpenMode))
                    {
                        if (CDtBrowserCheckUtility.IsPdf(fileName) ||
                            CDtBrowserCheckUtility.IsIwb(fileName))
                        {
                            return true;
                        }
                    }
                }
                else if (targetItems.Count > 1)
                {
                    // Holds the first item's extension, so every later item is compared with it.
                    string extension = null;
                    foreach (IDtViewItemInfo iViewItemInfo in targetItems)
                    {
                        // キャビネットのアイテム以外使用不可
                        if (iViewItemInfo == null)
                        {
                            return false;
                        }

                        // The leaf name is read through the interface below, so the type test only
                        // limits which item kinds are allowed.
                        if (!(iViewItemInfo is CDtFileItemWrapper) &&
                            !(iViewItemInfo is CDtWorkingFolderItem) &&
                            !(iViewItemInfo is CDtCheckoutFolderItem))
                        {
                            return false;
                        }

                        // PDF以外のファイルタイプは選択不可
                        if (DtPdfOpenMode.ViewOnlyMode.Equals(i_pdfOpenMode))
                        {
                            if (!CDtBrowserCheckUtility.IsPdf(iViewItemInfo.FileLeafName))
                            {
                                return false;
                            }
                        }
                        else if (DtPdfOpenMode.EditMode.Equals(i_pdfOpenMode))
                        {
                            if (!CDtBrowserCheckUtility.IsPdf(iViewItemInfo.FileLeafName) &&
                                !CDtBrowserCheckUtility.IsIwb(iViewItemInfo.FileLeafName))
                            {
                                return false;
                            }
                        }

                        // 全てのアイテムの拡張子を判定し、違うものが一つでもあれば操作無効とする
                        string extensionCompareValue = Path.GetExtension(iViewItemInfo.FileLeafName);
                        // Path.GetExtension returns null only for a null name. A name with no
                        // extension gives an empty string, and such items still compare equal to
                        // one another.
                        if (extensionCompareValue == null)
                        {
                            return false;
                        }
                        if (extension == null)
                        {
                            extension = extensionCompareValue;
                        }
                        else
                        {
                            // string.Equals is ordinal and case-sensitive: "a.pdf" with "b.pdf"
                            // passes, "a.pdf" with "b.PDF" fails, and in edit mode "a.pdf" with
                            // "b.iwb" fails.
                            if (!extension.Equals(extensionCompareValue))
                            {
                                return false;
                            }
                        }
                    }

                    // Reached only after every item passed the null, type, mode and extension
                    // checks.
                    return true;
                }
            }

            // Reached for a null or empty list, a single item whose name failed the mode check, or
            // an unrecognised mode with one item.
            return false;
        }

        #endregion

        #endregion

        #endregion
    }
}
