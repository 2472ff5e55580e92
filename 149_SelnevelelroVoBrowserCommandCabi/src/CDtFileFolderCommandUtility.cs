/*
 * Static helpers behind the cabinet browser's paste, drag-and-drop, link-folder and delete
 * commands. Paste and drop data enters through CopyMoveData, which chooses a path from the data
 * formats present. Browser clipboard data goes to an inner copy, an inner move, an outer paste or
 * a working-folder paste, depending on the source root and the cabinet. Explorer file lists and
 * file-descriptor data go to the import command. CheckPasteTarget,
 * checkCabinetFolderItemPasteTarget and CanMoveRecycleBin decide beforehand whether a target
 * accepts the data, and FileItemDelete asks for confirmation before queuing a delete. Every
 * command is queued on the logic view model's ActionCommandInvoker, most only when no command of
 * the same type is already queued, and WaitForCancelPreview shares that invoker's
 * CursorWaitSetting flag, clearing it only when it set the flag itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    #region Function(s)
    /// <summary>
    /// Has no fields; each method works only on its arguments and on shared singletons such as the
    /// logger, the localize data and the error code manager.
    /// </summary>
    internal static class CDtFileFolderCommandUtility
    {

        /// <summary>
        /// リンクフォルダの情報を取得する
        /// </summary>
        /// <param name="i_fileItemWrapper">リンクフォルダが設定されているファイル</param>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="io_viewModel">リンク先フォルダのノード</param>
        /// <returns>処理結果</returns>
        internal static bool? GetLinkFolderInfo(CDtFileItemWrapper i_fileItemWrapper, CDtCabinet i_cabinet,
             CDtLogicViewModel i_logicViewModel, out CDtTreeItemViewModel io_viewModel)
        {
            // The out value is cleared first so that every exit, including the early returns and
            // the catch, leaves it null; only the true result assigns a node.
            io_viewModel = null;
            if (i_fileItemWrapper == null || i_cabinet == null || i_logicViewModel == null)
            {
                // Missing arguments give null, the same answer as an unset or broken link.
                return null;
            }

            // ret is tri-state for callers: true means a matching root was found and io_viewModel
            // is filled, false means a link value exists but no root could be matched, and null
            // means the link is unset, broken or the lookup failed.
            bool? ret;
            try
            {
                // リンク先とリンク先のキャビネットIDを保持する変数
                List<string> linkContentsAndCabinetId = i_fileItemWrapper.GetShortcutContentAddress(i_cabinet,
                    i_logicViewModel.Agent.OwnerWindow, i_logicViewModel) as List<string>;

                // The as cast also yields null when the call returns something other than a
                // List<string>, so that case is handled like a missing file.
                if (linkContentsAndCabinetId == null)
                {

                    // ファイルが存在しない場合
                    ret = null;
                    return ret;

                }

                // A full result has two entries, the target folder path at index 0 and the target
                // cabinet ID at index 1; a single entry leaves out the cabinet and only tells
                // whether a target was ever set.
                if (linkContentsAndCabinetId.Count == 1)
                {

                    // 説明ファイル又はリンク先が削除されていて存在しない場合 又はキャビネットリストに
                    // プロパティあるキャビネットGUIDがない場合
                    if (string.IsNullOrEmpty(linkContentsAndCabinetId[0]))
                    {

                        // リンク先未設定の場合
                        ret = null;

                    }
                    else
                    {

                        // リンク先設定済みの場合
                        ret = false;

                    }
                    return ret;

                }
                else if (linkContentsAndCabinetId.Count != 2)
                {

                    // リスト数が異常の場合
                    // 1,2以外は説明ファイルもしくはリンク先がなくなっているので
                    // リンクが切れているとして処理
                    // 念のため、リスト数が3以上の場合もここで処理
                    ret = null;
                    // Counts of 0, or of 3 and more, end here and are treated as a broken link.
                    return ret;

                }

                // リンク先のフォルダパスからフォルダアイテムを作成する
                CDtFolderItemWrapper folder
                    = CDtFolderItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFolderItem(linkContentsAndCabinetId[0]));
                // The node is built without a parent and gets its root links only below, when a
                // matching cabinet is found; otherwise it is discarded and the out value stays
                // null.
                CDtTreeItemViewModel viewModel
                    = new CDtTreeItemViewModel(null, folder, false, 5000, DtBrowserType.MainBrowser);

                // Only the root nodes of the cabinet tab are searched, so the result depends on
                // which roots that tab currently holds.
                CDtNavigationObservableCollection rootFolders
                    = i_logicViewModel.Agent.NavigationHelper.GetNavigationNodes(DtTabId.CabinetTab);

                // Without navigation nodes the result is null, not false.
                if (rootFolders == null)
                {

                    ret = null;

                }
                else
                {

                    // リンク先のキャビネットID
                    string destCabinetId = linkContentsAndCabinetId[1];

                    // The first root whose location matches the cabinet ID wins, and the
                    // comparison ignores case, so IDs that differ only in letter case match.
                    foreach (CDtTreeItemViewModel rootFolder in rootFolders)
                    {

                        // ツリービューのルートフォルダでない場合は処理をスキップ
                        if (rootFolder.RootNode != null)
                        {

                            // キャビネット、サイト、並びに全ライブラリアイテムの場合のみ比較
                            if (rootFolder.RootNode.ViewItem is CDtCabinet
                                || rootFolder.RootNode.ViewItem is CDtSite
                                || rootFolder.RootNode.ViewItem is CDtUnconfirmedRootItemInfo)
                            {

                                // The as cast keeps a root whose view item does not implement
                                // IDtRootItemInfo from being compared.
                                IDtRootItemInfo rootItem = rootFolder.RootNode.ViewItem as IDtRootItemInfo;

                                // キャビネットGUIDとキャビネットGUID(動く先)が等しい場合
                                if (rootItem != null && rootItem.EqualsLocation(destCabinetId, StringComparison.OrdinalIgnoreCase))
                                {

                                    // 遷移先のアイテムの情報を自身のキャビネット情報にコピーする
                                    viewModel.RootNode = rootFolder.RootNode;
                                    // Both the displayed root and the logical root are copied from
                                    // the matching tree entry, so the new node refers to the same
                                    // roots as that entry.
                                    viewModel.LogicalRootNode = rootFolder.LogicalRootNode;
                                    io_viewModel = viewModel;
                                    ret = true;
                                    return ret;

                                }
                            }
                        }
                    }

                    // リンク先キャビネット未検索（指定のキャビネットIDを持つキャビネットがいなかった場合）
                    ret =  false;

                }

            }
            catch (Exception exception)
            {
                // Any exception is logged and turned into null, so callers see it the same way as
                // a broken link.
                CDtDefines.Logger.LogErrorException(exception);
                ret = null;
            }
            return ret;
        }


        /// <summary>
        /// BackgroundWorkerのイベントを実行する
        /// </summary>
        /// <param name="i_doWorkEventHandler">BackgroundWorkerに対応するDoworkイベントハンドラ</param>
        /// <param name="i_window">ウインドウ</param>
        internal static void ExecuteBackgroundWorker(DoWorkEventHandler i_doWorkEventHandler, Window i_window)
        {
            try
            {
                // The finally block below pairs this with the end log, so the end entry is written
                // even when starting the worker or showing the dialog fails.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The worker is disposed only after ShowDialog returns, which is after the dialog
                // has been closed.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {

                    // The object array hands the worker and a second localized string to the copy
                    // dialog; its slots are positional, so their order has to match what
                    // CDtCopyDialog reads.
                    CDtDialogData dialogData = new CDtDialogData(
                        i_window,
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0007"),
                        null,
                        new object[]
                        {
                            null,
                            false,
                            null,
                            backgroundWorker,
                            CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0006")
                        });
                    CDtCopyDialog copyDialog
                        = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;
                    // The caller's handler is attached before RunWorkerAsync, because the work
                    // starts on a pool thread as soon as that call is made and a handler added
                    // later could be missed.
                    backgroundWorker.DoWork += i_doWorkEventHandler;
                    // Closing the dialog from RunWorkerCompleted is what ends the modal loop;
                    // BackgroundWorker raises this event through the synchronization context
                    // captured at RunWorkerAsync, which on the WPF UI thread runs it on that
                    // thread.
                    backgroundWorker.RunWorkerCompleted += (i_sender, i_e) =>
                    {
                        copyDialog.Close();
                    };
                    // The worker is started before ShowDialog because ShowDialog blocks until the
                    // dialog closes; even very short work completes only through the posted
                    // RunWorkerCompleted, which is processed inside the dialog's message loop.
                    backgroundWorker.RunWorkerAsync();
                    copyDialog.ShowDialog();
                }

            }
            catch (InvalidOperationException exception)
            {

                // バックグラウンドでほかの処理を実行する際にスローできる例外は、
                // InvalidOperationException
                // アプリケーションのステートがバックグラウンド処理を実行できない状態の時に発生する

                CDtDefines.Logger.LogErrorException(exception);

            }
            finally
            {
                // Only InvalidOperationException is caught above; other exceptions reach the
                // caller after this end log.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択フォルダを取得します。
        /// </summary>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <param name="i_copyItemDatas">コピーアイテムリスト</param>
        /// <returns>選択フォルダ</returns>
        internal static IList<IDtViewItemInfo> GetMergedViewItems(IList<IDtViewItemInfo> i_selectedItems,
            IList<CDtCopyItemData> i_copyItemDatas)
        {
            // The result is never null: when either list is null it is returned empty.
            IList<IDtViewItemInfo> selectFolders = new Collection<IDtViewItemInfo>();

            if (i_selectedItems != null && i_copyItemDatas != null)
            {
                // The copy list is merged once before the loop, and only the merged entries are
                // compared, not the raw list.
                IList<CDtCopyItemData> mergedCopyMoveDatas = CDtCopyMoveCommon.MergeCopyMoveData(i_copyItemDatas);
                // Items keep the order of the selection, and an item listed twice in the selection
                // is returned twice.
                foreach (IDtViewItemInfo selectedItem in i_selectedItems)
                {
                    if (containsMergedItemData(selectedItem, mergedCopyMoveDatas))
                    {
                        selectFolders.Add(selectedItem);
                    }
                }
            }
            return selectFolders;
        }

        /// <summary>
        /// 「ノードに紐づくフォルダ」もしくは、「ノードに紐づくファイル」が指定されたリストに含まれているかをチェックする。
        /// </summary>
        /// <param name="i_viewItemInfo">ビューモデル</param>
        /// <param name="mergedItemDatas">リスト</param>
        /// <returns>リストに含まれている場合、true</returns>
        private static bool containsMergedItemData(IDtViewItemInfo i_viewItemInfo, IList<CDtCopyItemData> mergedItemDatas)
        {
            // パスを持たない、空のRootNodeであるCategoryはパスを保持しないためnull判定ではなくEmpty判定をしている
            if (i_viewItemInfo != null && string.IsNullOrEmpty(i_viewItemInfo.Address) == false)
            {
                // Entries are scanned in order, and a location match of the wrong kind does not
                // end the search, because a later entry at the same path may have the matching
                // kind.
                foreach (CDtCopyItemData mergedItemData in mergedItemDatas)
                {
                    if (i_viewItemInfo.EqualsLocation(mergedItemData.FilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        // 「ノードに紐づくフォルダ」もしくは、「ノードに紐づくファイル」のどちらであるかをチェックする。
                        if (i_viewItemInfo is CDtFileItemWrapper == false
                            || mergedItemData.FileType.Equals(DtFileType.File) == false)
                        {
                            // Reached only when the item is not a file wrapper paired with a File
                            // entry; it is accepted if it is a folder wrapper paired with a Folder
                            // entry, otherwise the loop moves on. For example, a
                            // CDtFolderItemWrapper whose matching entry has type File is skipped,
                            // and view items of any other type never match.
                            if (i_viewItemInfo is CDtFolderItemWrapper == false
                                || mergedItemData.FileType.Equals(DtFileType.Folder) == false)
                            {
                                continue;
                            }
                        }

                        // Reached for a file wrapper with a File entry, or a folder wrapper with a
                        // Folder entry, at the same location.
                        return true;
                    }
                }
            }
            // Also the result for a null item and for an item whose address is null or empty.
            return false;
        }

        /// <summary>
        /// DragDropEffectsをもとにMemoryStreamを作成する
        /// </summary>
        /// <param name="i_effects">ドラッグ＆ドロップのエフェクト</param>
        /// <returns>作成したMemoryStream</returns>
        internal static MemoryStream GetDropEffectStream(DragDropEffects i_effects)
        {
            // A new stream is created for every call, and the caller owns and disposes it.
            MemoryStream stream = getMemoryStream();
            // The effect is written as a four-byte little-endian integer whose low byte is the
            // enum value cast to byte, so Copy gives 1,0,0,0 and Move gives 2,0,0,0; bits above
            // the low byte, such as those of Scroll, are dropped by the cast.
            byte[] bit = new byte[] { (byte)i_effects, 0, 0, 0 };
            stream.Write(bit, 0, bit.Length);
            // SetLength fixes the stream at four bytes, and the position is left at the end, so a
            // reader has to seek back to 0 before reading.
            stream.SetLength(bit.Length);
            return stream;
        }

        /// <summary>
        /// MemoryStreamのインスタンスを作成する。
        /// （単体テストのため、分割）
        /// </summary>
        /// <returns>MemoryStreamのインスタンス</returns>
        private static MemoryStream getMemoryStream()
        {
            return new MemoryStream();
        }

        /// <summary>
        /// 貼り付け先のフォルダの中に貼り付け元の親フォルダを持つことになるか判定します。
        /// </summary>
        /// <param name="i_dropTargetDirectoryItem">貼り付け先のフォルダ</param>
        /// <param name="i_clipboardData">貼り付け元のデータ</param>
        /// <returns> trueの場合は、貼り付け付け先のフォルダの中に貼り付け元の親フォルダを持つ</returns>
        internal static bool CheckParentFolderItem(CDtTreeItemViewModel i_dropTargetDirectoryItem, CDtClipboardData i_clipboardData)
        {
            // Null arguments are passed to ValidateArgument, whose result replaces the argument;
            // the checks below read both arguments.
            if (i_dropTargetDirectoryItem == null)
            {
                i_dropTargetDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_dropTargetDirectoryItem, "i_dropTargetDirectoryItem");
            }
            if (i_clipboardData == null)
            {
                i_clipboardData = CDtBrowserUtility.ValidateArgument<CDtClipboardData>(i_clipboardData, "i_clipboardData");
            }

            // キャビネットチェック。
            if (CDtCopyMoveCheckCommon.EqualCabinetId(i_dropTargetDirectoryItem, i_clipboardData) == false)
            {
                // 異なるキャビネット間の場合は対象外
                return false;
            }

            // 貼り付け先
            string dropTargetItemPath = i_dropTargetDirectoryItem.ViewItem.Address;
            // The target address is normalized with ConcatSeparator before splitting, and each
            // source path gets the same treatment, so both sides split alike.
            dropTargetItemPath = CDtBrowserPathUtility.ConcatSeparator(dropTargetItemPath);

            // Empty entries are removed, so leading, trailing and doubled slashes produce no
            // segments; "/cab/a/b/" gives cab, a, b.
            string[] dropTargetItemPaths = dropTargetItemPath.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

            // コピーソースの中から親のフォルダを取得
            foreach (CDtCopyItemData copyItemData in i_clipboardData.CopyItemDataList)
            {
                // Only folders can contain the target, so file entries are skipped.
                if (DtFileType.Folder.Equals(copyItemData.FileType))
                {
                    string clipboardItemPath = CDtBrowserPathUtility.ConcatSeparator(copyItemData.FilePath);
                    string[] clipboardItemPaths = clipboardItemPath.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                    // The target has to be strictly deeper than the source folder; a target at the
                    // same depth, including the folder itself, does not count here.
                    if (dropTargetItemPaths.Length > clipboardItemPaths.Length)
                    {
                        bool ret = true;
                        // Each source segment is compared with the target segment at the same
                        // index, ignoring case. For source "/cab/a" and target "/cab/a/b", cab and
                        // a both match, so the target lies inside the copied folder and true is
                        // returned; for target "/cab/ab/c" the second segment differs and the next
                        // folder is tried.
                        for (int count = 0; count < clipboardItemPaths.Length; count++)
                        {
                            if (clipboardItemPaths[count].Equals(dropTargetItemPaths[count], StringComparison.OrdinalIgnoreCase) == false)
                            {
                                ret = false;
                                break;
                            }
                        }
                        if (ret)
                        {
                            return true;     // 貼り付け先のフォルダの中に貼り付け元の親フォルダを持つことになる。
                        }

                    }
                }
            }

            // No copied folder contains the target, or the clipboard holds no folders.
            return false;
        }

        /// <summary>
        /// ごみ箱へ移動するドロップ操作が可能であるかを判定する
        /// </summary>
        /// <param name="i_targetDirectoryItem">ドロップ操作のターゲットとなるItem</param>
        /// <param name="i_dataObject">IDataObjectインターフェイス</param>
        /// <param name="i_allowedEffects">フレームワーク要素で有効なドラッグ アンド ドロップ操作</param>
        /// <returns>
        ///     ドロップ操作が可能な場合はtrue。
        ///     それ以外はfalse
        /// </returns>
        internal static bool CanMoveRecycleBin(CDtTreeItemViewModel i_targetDirectoryItem, IDataObject i_dataObject, DragDropEffects i_allowedEffects)
        {
            // false is the answer for every rejection below, including missing arguments and data
            // that is not in the browser format.
            bool ret = false;
            if ((i_targetDirectoryItem == null) || (i_dataObject == null))
            {
                return ret;
            }

            // Data placed by another application has no BrowserDataFormat entry, so clipboardData
            // is null and the result stays false.
            CDtClipboardData clipboardData = i_dataObject.GetData("BrowserDataFormat") as CDtClipboardData;
            if (clipboardData != null)
            {

                // nullにはならないが、外部呼び出しのため、ないという前提とする
                if (clipboardData.CopyItemDataList.Count == 0)
                {
                    return ret;
                }

                // Items dragged out of the recycle bin cannot be dropped into a recycle bin, and
                // any of the listed exceptions while reading the source type is also treated as
                // not allowed.
                try
                {

                    // ごみ箱から貼り付け
                    if (clipboardData.DragSourceType.Equals(DtDragSourceType.RecycleBin))
                    {
                        return ret;
                    }

                }
                catch (OverflowException)
                {
                    return ret;
                }
                catch (InvalidCastException)
                {
                    return ret;
                }
                catch (FormatException)
                {
                    return ret;
                }

                // A drop into the recycle bin is allowed only within the same cabinet and only
                // when the drop permits Move; Copy alone is not enough.
                if (CDtCopyMoveCheckCommon.EqualCabinetId(i_targetDirectoryItem, clipboardData))
                {
                    if ((i_allowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        // 貼り付け先と貼り付け元のキャビネットが同じであり、貼り付け処理で移動が許可されている場合
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 貼り付け操作を行う
        /// </summary>
        /// <param name="i_dataObject">取得したいデータ形式やデータを渡すインターフェイス</param>
        /// <param name="i_logicViewModel">ロジック層のViewModelのインスタンス</param>
        /// <param name="i_commandParameter">IDtCommandParameterインターフェイスを実装するコマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">ドロップ操作のターゲットとなるItem</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <param name="i_dropEventSourcePaneType">ドロップ元のペインタイプ</param>
        /// <returns>貼り付けに成功した場合にtrue</returns>
        internal static bool CopyMoveData(IDataObject i_dataObject, CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_dropTargetDirectoryItem, bool i_isSelectTargetItems, DtPaneType i_dropEventSourcePaneType)
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                #region 引数のチェック
                // Null arguments are passed to ValidateArgument; any exception from it or from the
                // paste paths below is logged by the catch and gives false.
                if (i_dataObject == null)
                {
                    i_dataObject = CDtBrowserUtility.ValidateArgument<IDataObject>(i_dataObject, "i_dataObject");
                }
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                if (i_dropTargetDirectoryItem == null)
                {
                    i_dropTargetDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_dropTargetDirectoryItem, "i_dropTargetDirectoryItem");
                }
                #endregion

                // クリップボードのデータ形式
                ReadOnlyCollection<string> dataFormats = new ReadOnlyCollection<string>(i_dataObject.GetFormats());

                // ブラウザ
                if (dataFormats.Contains("BrowserDataFormat"))
                {

                    // copyMoveDataToBrowser chooses between the inner, outer and working-folder
                    // pastes from the source root and the cabinet.
                    ret = copyMoveDataToBrowser(i_dataObject, i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_isSelectTargetItems, i_dropEventSourcePaneType);

                }
                else if (dataFormats.Contains(DataFormats.FileDrop))
                {

                    // エクスプローラー
                    string[] filePaths = i_dataObject.GetData(DataFormats.FileDrop) as string[];
                    // If the FileDrop data is not a string array, filePaths is null and the
                    // exception raised when it is read ends in the catch below, giving false.
                    ret = pasteFileDropFormat(i_logicViewModel, i_commandParameter, filePaths, i_dropTargetDirectoryItem, i_isSelectTargetItems);

                }
                else if (dataFormats.Contains("FileGroupDescriptor") ||
                         dataFormats.Contains("FileGroupDescriptorW"))
                {
                    // File descriptors without a FileContents format are not imported, so ret
                    // stays false; the whole data object is passed on instead of a path list.
                    if (dataFormats.Contains("FileContents"))
                    {

                        // FILE_DESCRIPTOR
                        ret = importSelectedItems(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_isSelectTargetItems,
                            DtCommandId.ImportFile, i_dataObject);

                    }
                }

                return ret;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                // The end log records the final ret, which is still false when an exception ended
                // the paste.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "result={0}", ret);
            }
        }

        /// <summary>
        /// インナーコピーペースト処理を実行する。
        /// （単体テストのため、分割）
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">貼り付け先のフォルダ</param>
        /// <param name="i_clipboardData">貼り付けデータ</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <returns>インナーコピーペースト処理が成功の場合にtrue</returns>
        internal static bool InnerCopyPaste(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_dropTargetDirectoryItem, CDtClipboardData i_clipboardData, bool i_isSelectTargetItems)
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only one inner copy command can be queued at a time; when one is already present
                // nothing is queued and false is returned. There is no catch, so exceptions reach
                // the caller after the end log is written.
                if (i_logicViewModel.ActionCommandInvoker.ContainsActionCommand(typeof(CDtFileInnerCopyCommand)) == false)
                {
                    CDtFileInnerCopyCommand copyCommand =
                        new CDtFileInnerCopyCommand(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_clipboardData, i_isSelectTargetItems);
                    // ret is whatever PushActionCommand reports for the queued command.
                    ret = i_logicViewModel.ActionCommandInvoker.PushActionCommand(copyCommand);
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "result={0}", ret);
            }
        }

        /// <summary>
        /// インナーペースト処理を実行する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">貼り付け先のフォルダ</param>
        /// <param name="i_clipboardData">貼り付けデータ</param>
        /// <returns>インナーペースト処理が成功の場合にtrue</returns>
        private static bool innerMovePaste(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_dropTargetDirectoryItem, CDtClipboardData i_clipboardData)
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ごみ箱ではない場合（ごみ箱への移動は削除コマンドを呼ぶため）
                if (i_dropTargetDirectoryItem.ViewItem is CDtRecycleBin == false)
                {
                    // プレビューをキャンセルする。
                    cancelPreview(i_logicViewModel, i_clipboardData);

                    // As with the copy, an inner move command already queued blocks a second one.
                    if (i_logicViewModel.ActionCommandInvoker.ContainsActionCommand(typeof(CDtFileInnerMoveCommand)) == false)
                    {
                        CDtFileInnerMoveCommand moveCommand = new CDtFileInnerMoveCommand(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_clipboardData);
                        ret = i_logicViewModel.ActionCommandInvoker.PushActionCommand(moveCommand);
                    }
                }
                else
                {
                    // A move into the recycle bin becomes a delete with the paste flag set and
                    // complete delete off, so FileItemDelete skips the confirmation dialog and
                    // waits for the main window preview to cancel instead.
                    ret = FileItemDelete(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_clipboardData, true, false);
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "result={0}", ret);
            }
        }

        /// <summary>
        /// ファイルアイテム削除処理を実行する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">貼り付け先のフォルダ</param>
        /// <param name="i_clipboardData">貼り付けデータ</param>
        /// <param name="i_pasteFlg">貼り付けフラグ</param>
        /// <param name="i_isCompleteDelete">完全削除フラグ</param>
        /// <returns>ファイルアイテム削除が成功の場合にtrue</returns>
        internal static bool FileItemDelete(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_dropTargetDirectoryItem, CDtClipboardData i_clipboardData, bool i_pasteFlg, bool i_isCompleteDelete)
        {
            bool ret = false;

            // Any missing argument ends the delete with false before an agent is looked up or a
            // dialog is shown.
            if (i_logicViewModel == null || i_commandParameter == null || i_dropTargetDirectoryItem == null || i_clipboardData == null)
            {
                return ret;
            }

            // The command is marked as run from the search window when the agent's browser is the
            // search browser, and from the main window otherwise.
            DtActionCommandRunFromType runFromType = DtActionCommandRunFromType.FromMainWindow;
            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);
            if (agent.Browser.Type.Equals(DtBrowserType.Search))
            {
                runFromType = DtActionCommandRunFromType.FromSearchWindow;
            }

            // Only deletes that do not come from a paste ask for confirmation; a paste into the
            // recycle bin goes straight to the command.
            if (i_pasteFlg == false)
            {
                // ルートノードを取得
                CDtTreeItemViewModel rootNode = i_dropTargetDirectoryItem.LogicalRootNode;

                // A logical root that is a checkout folder gets its own confirmation, which
                // chooses its message by item count only and neither reads cabinet settings nor
                // cancels previews.
                bool isCheckoutFolder = rootNode.ViewItem is CDtCheckoutFolder;
                bool isCancel = false;
                if (isCheckoutFolder == false)
                {
                    isCancel = showDeleteConfirmationDialog(i_logicViewModel, agent, rootNode, i_clipboardData, i_isCompleteDelete);
                }
                else
                {
                    isCancel = showDeleteConfirmationDialogOfCheckoutFolder(agent, i_clipboardData);
                }

                // isCancel is true when the user confirmed or no dialog was needed, so false here
                // means the delete was declined or the items could not be described, and nothing
                // is queued.
                if (isCancel == false)
                {
                    return ret;
                }
            }
            else
            {
                // プレビューをキャンセルする。
                WaitForCancelPreview(i_logicViewModel, DtPreviewCancelType.CircularTransmission, DtPreviewWindow.MainWindow);
            }

            // The delete command is built through getFileDeleteToRecycleCommand and pushed
            // directly; no check for an already queued delete is made here.
            CDtFileDeleteToRecycleCommand deleteCommand = getFileDeleteToRecycleCommand(
                i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_clipboardData, i_isCompleteDelete);
            deleteCommand.ActionCommandRunFrom = runFromType;
            ret = i_logicViewModel.ActionCommandInvoker.PushActionCommand(deleteCommand);
            return ret;
        }

        /// <summary>
        /// 貼り付けチェック
        /// </summary>
        /// <param name="i_dataObject">貼り付けデータ</param>
        /// <param name="i_pasteTargetDirectoryItem">貼り付け先のフォルダ</param>
        /// <returns>確認処理結果</returns>
        internal static bool? CheckPasteTarget(IDataObject i_dataObject, CDtTreeItemViewModel i_pasteTargetDirectoryItem)
        {
            try
            {
                // If the data has no browser clipboard entry, clipboardData is null, reading
                // ClipboardMode throws, and the catch turns that into null.
                CDtClipboardData clipboardData = i_dataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                bool? ret = null;

                DragDropEffects allowedEffects = clipboardData.ClipboardMode;

                // The clipboard mode stands in for the modifier keys: a mode with the Copy bit
                // counts as Ctrl held, and one with only the Move bit as Shift held. For example,
                // Copy|Move gives ControlKey, so checkCabinetFolderItemPasteTarget takes its copy
                // branch.
                DragDropKeyStates keyStates = DragDropKeyStates.None;
                if ((allowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    keyStates = DragDropKeyStates.ControlKey;
                }
                else if ((allowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    keyStates = DragDropKeyStates.ShiftKey;
                }

                IDtViewItemInfo item = i_pasteTargetDirectoryItem.ViewItem;
                // The type tests compare exact runtime types, so subclasses of these types fall
                // through to the final else and get false.
                if (typeof(CDtCabinet).Equals(item.GetType()) || typeof(CDtCategory).Equals(item.GetType()) || typeof(CDtCategorySearchItemWrapper).Equals(item.GetType()))
                {
                    ret = checkCabinetFolderItemPasteTarget(
                        i_dropTargetDirectoryItem: i_pasteTargetDirectoryItem,
                        i_dataObject: i_dataObject,
                        i_allowedEffects: allowedEffects,
                        i_keyStates: keyStates);
                }
                else if (typeof(CDtCheckoutFolder).Equals(item.GetType()))
                {
                    // Pasting into a checkout folder is always refused.
                    ret = false;
                }
                else if (typeof(CDtFolderItemWrapper).Equals(item.GetType()))
                {
                    ret = checkCabinetFolderItemPasteTarget(
                        i_dropTargetDirectoryItem: i_pasteTargetDirectoryItem,
                        i_dataObject: i_dataObject,
                        i_allowedEffects: allowedEffects,
                        i_keyStates: keyStates);
                }
                else if (typeof(CDtRecycleBin).Equals(item.GetType()))
                {
                    // Both recycle bin types use the recycle bin rule, which accepts only moves
                    // from the same cabinet.
                    ret = CanMoveRecycleBin(
                        i_targetDirectoryItem: i_pasteTargetDirectoryItem,
                        i_dataObject: i_dataObject,
                        i_allowedEffects: allowedEffects);
                }
                else if (typeof(CDtCategoryRecycleBin).Equals(item.GetType()))
                {
                    ret = CanMoveRecycleBin(
                        i_targetDirectoryItem: i_pasteTargetDirectoryItem,
                        i_dataObject: i_dataObject,
                        i_allowedEffects: allowedEffects);
                }
                else
                {
                    ret = false;
                }

                return ret;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // null marks a failed check and differs from false, which means the target refuses
                // the data.
                return null;
            }
        }

        /// <summary>
        /// プレビューが動作している場合にキャンセルする。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層のViewModel</param>
        /// <param name="i_fileType">ファイルタイプ</param>
        /// <param name="i_previewWindow">プレビューウィンドウ</param>
        internal static void WaitForCancelPreview(CDtLogicViewModel i_logicViewModel, DtPreviewCancelType i_fileType, DtPreviewWindow i_previewWindow)
        {
            // isCursor records whether this call turned the wait cursor on, so the finally block
            // only undoes its own setting.
            bool isCursor = false;
            try
            {
                // The first cancel is issued before the cursor decision, so IsBusy below reflects
                // the preview after the cancel request.
                CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, i_fileType, i_previewWindow);

                // カーソル状態の設定がされていない上にプレビュー動作中の場合
                if (i_logicViewModel.ActionCommandInvoker != null && i_logicViewModel.ActionCommandInvoker.CursorWaitSetting == false
                    && i_logicViewModel.Agent.Browser.Status.PreviewItem.IsBusy)
                {
                    // The wait cursor is set only if an invoker exists, no one else has already
                    // set the flag and the preview is still busy.
                    i_logicViewModel.ActionCommandInvoker.CursorWaitSetting = true;
                    isCursor = true;
                }

                i_logicViewModel.Agent.PreviewHelper.WaitCancel(i_previewWindow);

                // プレビュー再描画でプレビューが動作する可能性があるので、再キャンセル
                CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, i_fileType, i_previewWindow);
                i_logicViewModel.Agent.PreviewHelper.WaitCancel(i_previewWindow);
            }
            finally
            {
                // The view model and invoker are rechecked for null because the try block can fail
                // before either is used, and the flag is cleared only when this call set it and it
                // is still set.
                if (i_logicViewModel != null && i_logicViewModel.ActionCommandInvoker != null)
                {
                    if (isCursor && i_logicViewModel.ActionCommandInvoker.CursorWaitSetting)
                    {
                        i_logicViewModel.ActionCommandInvoker.CursorWaitSetting = false;
                    }
                }
            }
        }

        /// <summary>
        /// インポート処理を実行する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_sourcePath">インポートする各アイテムのフルパスリスト</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">貼り付け先のフォルダ</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>インポート処理の成功の場合にtrue</returns>
        internal static bool ImportSelectedItems(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, IList<string> i_sourcePath,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, bool i_isSelectTargetItems, DtCommandId i_commandId)
        {
            bool ret = false;
            try
            {
                // These public import entries log with LogFunctionStart and LogFunctionEnd, not
                // the local variants used by the private paste helpers.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                // The command receives the target folder as its selected-node list, wrapped in a
                // one-element list.
                List<CDtTreeItemViewModel> selectNodeList = new List<CDtTreeItemViewModel>();
                selectNodeList.Add(i_parentNavigationPaneDirectoryItem);
                IList selectNodeCollection = selectNodeList;

                // インポートなので、プレビュー読み込み中の場合のみ、プレビューをキャンセルする必要がある。
                CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.CircularTransmission, DtPreviewWindow.Both);
                // An import already queued blocks a second one, and the call then returns false.
                if (i_logicViewModel.ActionCommandInvoker.ContainsActionCommand(typeof(CDtFileImportCommand)) == false)
                {
                    CDtFileImportCommand importCommand = new CDtFileImportCommand(
                        i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, selectNodeCollection, i_sourcePath, i_isSelectTargetItems, i_commandId);
                    ret = i_logicViewModel.ActionCommandInvoker.PushActionCommand(importCommand);
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", ret);
            }
        }

        /// <summary>
        /// インポート処理を実行する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">貼り付け先のフォルダ</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_dataObject">IDataObjectインターフェイス</param>
        /// <returns>インポート処理の成功の場合にtrue</returns>
        private static bool importSelectedItems(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            bool i_isSelectTargetItems, DtCommandId i_commandId, IDataObject i_dataObject)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                List<CDtTreeItemViewModel> selectNodeList = new List<CDtTreeItemViewModel>();
                selectNodeList.Add(i_parentNavigationPaneDirectoryItem);
                IList selectNodeCollection = selectNodeList;

                // インポートなので、プレビュー読み込み中の場合のみ、プレビューをキャンセルする必要がある。
                CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.CircularTransmission, DtPreviewWindow.Both);
                if (i_logicViewModel.ActionCommandInvoker.ContainsActionCommand(typeof(CDtFileImportCommand)) == false)
                {
                    // This overload hands the command the data object instead of a path list, for
                    // file descriptor data that has no file paths; the argument order differs from
                    // the public overload.
                    CDtFileImportCommand importCommand = new CDtFileImportCommand(
                        i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, selectNodeCollection, i_isSelectTargetItems, i_commandId, i_dataObject);
                    ret = i_logicViewModel.ActionCommandInvoker.PushActionCommand(importCommand);
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", ret);
            }
        }

        /// <summary>
        /// ブラウザーへのデータを貼り付けます。
        /// </summary>
        /// <param name="i_dataObject">取得したいデータ形式やデータを渡すインターフェイス</param>
        /// <param name="i_logicViewModel">ロジック層のViewModelのインスタンス</param>
        /// <param name="i_commandParameter">IDtCommandParameterインターフェイスを実装するコマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">ドロップ操作のターゲットとなるItem</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <param name="i_dropEventSourcePaneType">ドロップ元のペインタイプ</param>
        /// <returns>貼り付けに成功した場合は、trueを返却します。</returns>
        private static bool copyMoveDataToBrowser(IDataObject i_dataObject, CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_dropTargetDirectoryItem, bool i_isSelectTargetItems, DtPaneType i_dropEventSourcePaneType)
        {
            bool ret = false;

            // ブラウザー
            CDtClipboardData clipboardData = i_dataObject.GetData("BrowserDataFormat")
                                                as CDtClipboardData;
            // A local copy of the flag lets a same-folder paste turn selection control off without
            // changing the caller's argument.
            bool isSelectTargetItems = i_isSelectTargetItems;

            if (clipboardData != null)
            {

                // nullにはならないが、外部呼び出しのため、ないという前提とする
                if (clipboardData.CopyItemDataList.Count < 1)
                {
                    // An empty item list gives false.
                    return ret;
                }

                // ClipboardMode has to be exactly Copy or exactly Move; a combined value such as
                // Copy|Move equals neither and is rejected.
                if (clipboardData.ClipboardMode != DragDropEffects.Copy
                    && clipboardData.ClipboardMode != DragDropEffects.Move)
                {
                    return ret;
                }

                // The source root is looked up from the path stored with the clipboard data, and
                // the checks that follow refuse the paste unless the lookup found a node whose own
                // address is that same path, compared after ConcatSeparator with case ignored.
                CDtTreeItemViewModel sourceData = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(clipboardData.RootNodePath);

                if (sourceData == null || sourceData.ViewItem == null || sourceData.ViewItem.Address == null)
                {
                    return ret;
                }

                string viewItemRootNodePath = CDtBrowserPathUtility.ConcatSeparator(clipboardData.RootNodePath);

                if (CDtBrowserPathUtility.ConcatSeparator(sourceData.ViewItem.Address)
                    .Equals(viewItemRootNodePath, StringComparison.OrdinalIgnoreCase) == false)
                {
                    return ret;
                }

                // A resolved node without a RootNode, or whose root has no view item, cannot be
                // classified and gives false.
                if (sourceData.RootNode == null || sourceData.RootNode.ViewItem == null)
                {
                    return ret;
                }

                // Sources under a site, cabinet or category root become inner operations when the
                // target is in the same cabinet and outer pastes otherwise; working folder sources
                // have their own command, and any other root type gives false.
                if (typeof(CDtSite).Equals(sourceData.RootNode.ViewItem.GetType())
                    || typeof(CDtCabinet).Equals(sourceData.RootNode.ViewItem.GetType())
                    || typeof(CDtCategory).Equals(sourceData.RootNode.ViewItem.GetType()))
                {
                    if (CDtCopyMoveCheckCommon.EqualCabinetId(i_dropTargetDirectoryItem, clipboardData))
                    {
                        // Only the first item decides whether the paste goes back into the folder
                        // the items came from.
                        CDtCopyItemData copyItemData = clipboardData.CopyItemDataList[0];

                        // 貼り付けデータのフォルダを取得    
                        string folder = copyItemData.FilePath.Substring(0, copyItemData.FilePath.LastIndexOf("/",
                                        StringComparison.OrdinalIgnoreCase) + 1);

                        // 貼り付け先のフォルダを取得する
                        string dropTargetFolder = CDtBrowserPathUtility.ConcatSeparator(i_dropTargetDirectoryItem.ViewItem.Address);

                        // The source folder keeps its trailing slash, so "/cab/a/file.txt" gives
                        // "/cab/a/", which is compared case-insensitively with the target address
                        // after ConcatSeparator; a path with no slash gives LastIndexOf -1 and an
                        // empty folder string.
                        if (folder.Equals(dropTargetFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            // 同じキャビネット内でアイテムがコピー(または移動)されかつコピー(または移動)先フォルダが同じ場合は選択状態制御しない
                            isSelectTargetItems = false;
                        }
                        ret = innerPaste(clipboardData, i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, isSelectTargetItems, i_dropEventSourcePaneType);

                    }
                    else
                    {
                        // Different cabinets always go to the outer paste, with the caller's
                        // selection flag unchanged.
                        ret = outerPaste(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, clipboardData, isSelectTargetItems);
                    }
                }
                else if (typeof(CDtWorkingFolder).Equals(sourceData.RootNode.ViewItem.GetType()))
                {
                    ret = pasteWorkingFolderToCabinet(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, clipboardData, isSelectTargetItems);
                }
            }
            return ret;
        }

        /// <summary>
        /// インナーペースト処理を実行する。
        /// </summary>
        /// <param name="i_clipboardData">貼り付けデータ</param>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">貼り付け先のフォルダ</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <param name="i_dropEventSourcePaneType">ドロップ元のペインタイプ</param>
        /// <returns>インナーペースト処理が成功の場合はtrue</returns>
        private static bool innerPaste(CDtClipboardData i_clipboardData, CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_dropTargetDirectoryItem, bool i_isSelectTargetItems, DtPaneType i_dropEventSourcePaneType)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // copyMoveDataToBrowser already limits the mode to exactly Copy or exactly Move,
                // so one of the two branches runs.
                if (i_clipboardData.ClipboardMode == DragDropEffects.Copy)
                {

                    // Ctrl+C/Ctrl+V
                    ret = InnerCopyPaste(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_clipboardData, i_isSelectTargetItems);

                }
                else if (i_clipboardData.ClipboardMode == DragDropEffects.Move)
                {
                    // When CheckSubItem reports the target as part of the moved items, the move is
                    // refused; the message is shown only when the drop came from the file list
                    // pane, and other panes return false silently.
                    if (CDtCopyMoveCheckCommon.CheckSubItem(i_dropTargetDirectoryItem, i_clipboardData))
                    {
                        // 自分自身にドラッグ＆ドロップしようとしているとき。

                        if (DtPaneType.FileList.Equals(i_dropEventSourcePaneType))
                        {
                            CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                                "MG_FLV_0251", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
                            CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, messageData);
                        }
                        return ret;
                    }

                    // Ctrl+X/Ctrl+V
                    ret = innerMovePaste(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_clipboardData);
                    
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "result={0}", ret);
            }
        }

        /// <summary>
        /// アウターペースト処理を実行する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">貼り付け先のフォルダ</param>
        /// <param name="i_clipboardData">貼り付けデータ</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <returns>アウターペースト処理が成功の場合にtrue</returns>
        private static bool outerPaste(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_dropTargetDirectoryItem,
            CDtClipboardData i_clipboardData, bool i_isSelectTargetItems)
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only a Move mode cancels the preview here; a copy queues its command with the
                // preview left running.
                if (i_clipboardData != null)
                {
                    // カット＆ドラッグ＆ドロップでの移動の場合は、プレビューをキャンセルする。
                    if (DragDropEffects.Move.Equals(i_clipboardData.ClipboardMode))
                    {
                        cancelPreview(i_logicViewModel, i_clipboardData);
                    }
                }

                // An outer paste already queued blocks a second one.
                if (i_logicViewModel.ActionCommandInvoker.ContainsActionCommand(typeof(CDtFileOuterPasteCommand)) == false)
                {
                    CDtFileOuterPasteCommand pasteCommand = new CDtFileOuterPasteCommand(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_clipboardData, i_isSelectTargetItems);
                    ret = i_logicViewModel.ActionCommandInvoker.PushActionCommand(pasteCommand);
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "result={0}", ret);
            }
        }
        
        /// <summary>
        /// キャビネットに作業フォルダをペーストします。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層のViewModelのインスタンス</param>
        /// <param name="i_commandParameter">IDtCommandParameterインターフェイスを実装するコマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">ドロップ操作のターゲットとなるItem</param>
        /// <param name="i_clipboardData">クリップボードのCDtClipboardDataを指定する</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <returns> true:ペーストに成功した、false:ペーストに失敗した</returns>
        private static bool pasteWorkingFolderToCabinet(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_dropTargetDirectoryItem,
            CDtClipboardData i_clipboardData, bool i_isSelectTargetItems)
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_clipboardData != null)
                {
                    // カット＆ドラッグ＆ドロップでの移動の場合は、プレビューをキャンセルする。
                    if (DragDropEffects.Move.Equals(i_clipboardData.ClipboardMode))
                    {
                        cancelPreview(i_logicViewModel, i_clipboardData);
                    }
                }

                // The working folder paste follows the same pattern as outerPaste, with its own
                // command type as the blocking key.
                if (i_logicViewModel.ActionCommandInvoker.ContainsActionCommand(typeof(CDtWorkingFolderItemOuterPasteCommand)) == false)
                {
                    CDtWorkingFolderItemOuterPasteCommand pasteCommand =
                        new CDtWorkingFolderItemOuterPasteCommand(
                            i_logicViewModel,
                            i_commandParameter,
                            i_dropTargetDirectoryItem,
                            i_clipboardData,
                            i_isSelectTargetItems);
                    ret = i_logicViewModel.ActionCommandInvoker.PushActionCommand(pasteCommand);
                }
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "result={0}", ret);
            }
        }

        /// <summary>
        /// エクスプローラーFileDrop形式のデータを貼り付けます。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層のViewModelのインスタンス</param>
        /// <param name="i_commandParameter">IDtCommandParameterインターフェイスを実装するコマンドパラメータ</param>
        /// <param name="filePaths">ファイルパスリスト</param>
        /// <param name="i_dropTargetDirectoryItem">ドロップ操作のターゲットとなるItem</param>
        /// <param name="i_isSelectTargetItems">選択状態制御するかどうか</param>
        /// <returns>貼り付けに成功した場合は、trueを返却します。</returns>
        private static bool pasteFileDropFormat(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, string[] filePaths,
            CDtTreeItemViewModel i_dropTargetDirectoryItem, bool i_isSelectTargetItems)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The array is copied into a list because ImportSelectedItems takes an
                // IList<string>; an empty array gives an empty list, which is still passed on.
                IList<string> sourcePath = new List<string>();
                for (int count = 0; count < filePaths.Length; count++)
                {
                    sourcePath.Add(filePaths[count]);
                }
                ret = ImportSelectedItems(i_logicViewModel, i_commandParameter, sourcePath, i_dropTargetDirectoryItem, i_isSelectTargetItems, DtCommandId.ImportFile);
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "result={0}", ret);
            }
        }

        /// <summary>
        /// 削除確認ダイアログを表示する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_agent">ロジック層のエージェント</param>
        /// <param name="i_rootFolder">ルートノードのItem</param>
        /// <param name="i_clipboardData">クリップボードのCDtClipboardDataを指定する</param>
        /// <param name="i_isCompleteDelete">完全削除フラグ</param>
        /// <returns>ダイアログの結果成功の場合になる</returns>
        private static bool showDeleteConfirmationDialog(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent, 
            CDtTreeItemViewModel i_rootFolder, CDtClipboardData i_clipboardData, bool i_isCompleteDelete)
        {
            // Both flags default to true for roots that are not cabinets, so such roots show the
            // dialog only for a complete delete.
            bool isRecycleBin = true;       // ごみ箱使用
            bool isCompleteDel = true;      // 完全削除使用

            CDtCabinet rootItemCabinet = i_rootFolder.ViewItem as CDtCabinet;
            if (rootItemCabinet != null)
            {
                isRecycleBin = rootItemCabinet.RecycleBinManagement;
                isCompleteDel = rootItemCabinet.CompleteDeleteManagement;
            }

            // 完全削除の時・ごみ箱と完全削除のシステム管理が共に使用しない時のみ確認ダイアログを表示する
            if ((i_isCompleteDelete || isRecycleBin == false) && isCompleteDel)
            {
                // The dialog appears only when CompleteDeleteManagement is on and either a
                // complete delete was requested or the cabinet does not use the recycle bin. For
                // example, RecycleBinManagement false with CompleteDeleteManagement true shows it,
                // while CompleteDeleteManagement false never does and the delete proceeds
                // unconfirmed.
                try
                {
                    string msgId = null;
                    string fileName = null;

                    // The message depends on count and kind: a single file, a single folder, or
                    // several items; for a single file and for several items, a cabinet with
                    // IsThereforeLibrary set uses its own message IDs.
                    if (i_clipboardData.CopyItemDataList.Count == 1 && DtFileType.File.Equals(i_clipboardData.CopyItemDataList[0].FileType))
                    {
                        if (rootItemCabinet != null 
                            && rootItemCabinet.IsThereforeLibrary)
                        {  
                            // UNC直下において、ファイル削除時のダイアログ表示の場合
                            msgId = "MG_FLV_0376";
                            // This message gets an empty name argument instead of the file name.
                            fileName = "";
                        }
                        else
                        {  
                            // キャビネット、及びリンクフォルダにおいて、ファイル削除時のダイアログ表示の場合
                            msgId = "MG_FLV_0297";
                            fileName = Path.GetFileName(i_clipboardData.CopyItemDataList[0].FilePath);
                        }
                    }
                    else if (i_clipboardData.CopyItemDataList.Count == 1 && DtFileType.Folder.Equals(i_clipboardData.CopyItemDataList[0].FileType))
                    {
                        // キャビネット、リンクフォルダ、UNC直下において、フォルダ削除時のダイアログ表示の場合
                        msgId = "MG_FLV_0328";
                        fileName = Path.GetFileName(i_clipboardData.CopyItemDataList[0].FilePath);
                    }
                    else if (i_clipboardData.CopyItemDataList.Count > 1)
                    {
                        if (rootItemCabinet != null 
                            && rootItemCabinet.IsThereforeLibrary)
                        {  
                            // UNC直下において、複数ファイルの削除時のダイアログを表示する
                            msgId = "MG_FLV_0377";
                            // For several items the argument is the item count, formatted with the
                            // current culture.
                            fileName = i_clipboardData.CopyItemDataList.Count.ToString(CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            // キャビネット、リンクフォルダ、ユーザーフォルダにおいて、
                            // 複数アイテムが選択された場合に削除時のダイアログを表示する
                            msgId = "MG_FLV_0329";
                            fileName = i_clipboardData.CopyItemDataList.Count.ToString(CultureInfo.CurrentCulture);
                        }
                    }
                    else
                    {
                        // An empty list, or a single item that is neither File nor Folder, ends
                        // here; the catch logs it, shows a general error message and refuses the
                        // delete.
                        throw new ArgumentException("i_clipboardData.CopyItemDataList is not file or folder.");
                    }

                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, msgId, new object[] { fileName });
                    // Any answer other than Yes refuses the delete.
                    if (CDtBrowserMessageBoxHelper.ShowMessageBox(i_agent.OwnerWindow, messageData).MessageResult != DtMessageResult.Yes)
                    {
                        return false;
                    }
                }
                catch (ArgumentException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_agent.OwnerWindow,
                        CDtMessageDataCommon.CreateBrowserMessageData(null,
                            "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("141") }));
                    return false;
                }

            }

            // After confirmation, the loop looks for the first clipboard item shown in the main
            // preview or else in the search window preview, and cancels only that window.
            bool bPreviewCancel = false;
            // This starting value is never used as a cancel target, because bPreviewCancel is set
            // only together with a real window.
            DtPreviewWindow cancelTarget = (DtPreviewWindow)(-1);
            foreach (CDtCopyItemData itemData in i_clipboardData.CopyItemDataList as List<CDtCopyItemData>)
            {

                // メインプレビューファイルパス取得
                string previewFilePath = string.Empty;
                // The preview items are read again for every clipboard item; a null item or an
                // empty address means that window has nothing to compare.
                IDtViewItemInfo mainPreviewItem = i_logicViewModel.Agent.PreviewHelper.GetPreviewItem(DtPreviewWindow.MainWindow, true);
                if (mainPreviewItem != null)
                {
                    previewFilePath = mainPreviewItem.Address;
                }

                // メインプレビューファイルパスをチェック
                if (string.IsNullOrEmpty(previewFilePath) == false &&
                    itemData.FilePath.Equals(previewFilePath, StringComparison.OrdinalIgnoreCase))
                {

                    // For each item the main window is checked before the search window, so an
                    // item previewed in both cancels only the main preview.
                    bPreviewCancel = true;
                    cancelTarget = DtPreviewWindow.MainWindow;
                    break;
                }

                // サブプレビューファイルパス取得
                previewFilePath = string.Empty;
                IDtViewItemInfo subPreviewItem = i_logicViewModel.Agent.PreviewHelper.GetPreviewItem(DtPreviewWindow.SearchWindow, true);
                if (subPreviewItem != null)
                {
                    previewFilePath = subPreviewItem.Address;
                }

                // サブプレビューファイルパスをチェック
                if (string.IsNullOrEmpty(previewFilePath) == false && 
                    itemData.FilePath.Equals(previewFilePath, StringComparison.OrdinalIgnoreCase))
                {

                    bPreviewCancel = true;
                    cancelTarget = DtPreviewWindow.SearchWindow;
                    break;
                }
            }

            // The cancel uses the File cancel type and waits only for the matching window, unlike
            // the paste path, which uses the circular type for the main window.
            if (bPreviewCancel)
            {
                // プレビューをキャンセルする。
                WaitForCancelPreview(i_logicViewModel, DtPreviewCancelType.File, cancelTarget);
            }

            // true also covers the cases where no dialog was needed.
            return true;
        }

        /// <summary>
        /// 削除確認ダイアログを表示する（チェックアウトフォルダのフォルダ削除で使用）
        /// </summary>
        /// <param name="i_agent">ロジック層のエージェント</param>
        /// <param name="i_clipboardData">クリップボードのCDtClipboardDataを指定する(削除対象のフォルダ・addressを保持)</param>
        /// <returns>ダイアログの結果成功の場合になる</returns>
        private static bool showDeleteConfirmationDialogOfCheckoutFolder(CDtUIAgent i_agent, CDtClipboardData i_clipboardData)
        {
            try
            {
                string msgId = null;
                string fileName = null;

                // Checkout folder deletes choose the message by count alone, without reading file
                // or folder type or cabinet settings; one item is named and several are counted.
                if (i_clipboardData.CopyItemDataList.Count == 1)
                {

                    msgId = "MG_COF_0005";
                    fileName = Path.GetFileName(i_clipboardData.CopyItemDataList[0].FilePath);

                }
                else if (i_clipboardData.CopyItemDataList.Count > 1)
                {

                    msgId = "MG_COF_0006";
                    fileName = i_clipboardData.CopyItemDataList.Count.ToString(CultureInfo.CurrentCulture);

                }
                else
                {

                    // An empty list ends here and, through the catch, shows the general error
                    // message and refuses the delete.
                    throw new ArgumentException("i_clipboardData.CopyItemDataList is not file or folder.");

                }

                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, msgId, new object[] { fileName });
                // Anything but Yes refuses the delete.
                if (CDtBrowserMessageBoxHelper.ShowMessageBox(i_agent.OwnerWindow, messageData).MessageResult != DtMessageResult.Yes)
                {
                    return false;
                }

            }
            catch (ArgumentException exception)
            {

                CDtDefines.Logger.LogErrorException(exception);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_agent.OwnerWindow,
                    CDtMessageDataCommon.CreateBrowserMessageData(null,
                        "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("151") }));
                return false;

            }

            return true;
        }


        /// <summary>
        /// CDtFileDeleteToRecycleCommandを取得する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTargetDirectoryItem">NavigationPaneのツリーのアイテム</param>
        /// <param name="i_clipboardData">クリップボードのCDtClipboardDataを指定する</param>
        /// <param name="i_isCompleteDelete">完全削除フラグ</param>
        /// <returns>CDtFileDeleteToRecycleCommandを返す</returns>
        private static CDtFileDeleteToRecycleCommand getFileDeleteToRecycleCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_dropTargetDirectoryItem, CDtClipboardData i_clipboardData, bool i_isCompleteDelete)
        {
            // The complete-delete flag is passed to the command unchanged; the run-from value is
            // set by FileItemDelete afterwards.
            return new CDtFileDeleteToRecycleCommand(i_logicViewModel, i_commandParameter, i_dropTargetDirectoryItem, i_clipboardData, i_isCompleteDelete);
        }

        /// <summary>
        /// プレビューをキャンセルする
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層のViewModel</param>
        /// <param name="i_clipboardData">クリップボードのCDtClipboardDataを指定する</param>
        private static void cancelPreview(CDtLogicViewModel i_logicViewModel, CDtClipboardData i_clipboardData)
        {
            // Unlike WaitForCancelPreview, this only issues the cancel with the clipboard items
            // and neither waits nor changes the cursor.
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.File, i_clipboardData);
        }

        /// <summary>
        /// キャビネット・フォルダアイテムの貼り付け処理実施可否判定
        /// </summary>
        /// <param name="i_dropTargetDirectoryItem">貼り付け先</param>
        /// <param name="i_dataObject">貼り付けデータ</param>
        /// <param name="i_allowedEffects">許可される操作</param>
        /// <param name="i_keyStates">キー</param>
        /// <returns>貼り付け処理実施可否</returns>
        private static bool? checkCabinetFolderItemPasteTarget(CDtTreeItemViewModel i_dropTargetDirectoryItem, IDataObject i_dataObject, DragDropEffects i_allowedEffects, DragDropKeyStates i_keyStates)
        {
            // ret stays null only when the data has no browser clipboard entry; every other path
            // sets true or false.
            bool? ret = null;

            if (i_dropTargetDirectoryItem == null || i_dataObject == null)
            {
                ret = false;
                return ret;
            }

            CDtClipboardData clipboardData = i_dataObject.GetData("BrowserDataFormat") as CDtClipboardData;

            if (clipboardData != null)
            {
                // nullにはならないが、外部呼び出しのため、ないという前提とする
                if (clipboardData.CopyItemDataList.Count == 0)
                {
                    // An empty item list is refused.
                    ret = false;
                    return ret;
                }
                // The containment check comes first, so a target inside a copied folder is refused
                // even for a copy.
                try
                {
                    // コピー元の親のフォルダーに貼り付ける場合はfalse
                    if (CheckParentFolderItem(i_dropTargetDirectoryItem, clipboardData))
                    {
                        ret = false;
                        return ret;
                    }

                    // 自分のサブフォルダーに対してのドロップ(移動)の場合はfalse
                    if (CDtCopyMoveCheckCommon.CheckSubItem(i_dropTargetDirectoryItem, clipboardData))
                    {
                        // Ctrlキーが押されているか。
                        if ((i_keyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey
                            && (i_allowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                        {
                            // A target that CheckSubItem reports is accepted only as a copy, with
                            // Ctrl held and Copy allowed; any other combination returns false
                            // without reaching the cabinet rules below.
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                        return ret;
                    }
                }
                catch (UriFormatException)
                {
                    // A UriFormatException from either check counts as not allowed.
                    ret = false;
                    return ret;
                }


                // Ctrlキーまたはshiftキーが押されているかにより、操作を制御
                if (CDtCopyMoveCheckCommon.EqualCabinetId(i_dropTargetDirectoryItem, clipboardData))
                {
                    // Within one cabinet, Ctrl with Copy allowed, or any allowed Move, accepts the
                    // drop, while Copy allowed without Ctrl is refused. For example, allowed Copy
                    // with no keys gives false here, while the same drop into another cabinet
                    // gives true.
                    if ((i_keyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey
                        && (i_allowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                    {
                        ret = true;
                    }
                    else if ((i_keyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey
                        && (i_allowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        ret = true;
                    }
                    else if ((i_allowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else//貼り付け先と貼り付け元のキャビネットが異なる場合
                {
                    // Across cabinets the keys do not matter; either Copy or Move being allowed
                    // accepts the drop.
                    if ((i_allowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy
                        || (i_allowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }

                // An accepted drop is still refused when EqualDragDropItem reports the dropped
                // items as the target itself; the target's RootNode has to be set at this point,
                // since its address is read.
                if (ret == true && (ret.HasValue && ret.Value))
                {
                    // ドロップされたアイテムが自分自身とならないかをチェック
                    if (CDtCopyMoveCheckCommon.EqualDragDropItem(i_dropTargetDirectoryItem.RootNode.ViewItem.Address, i_dropTargetDirectoryItem.ViewItem, clipboardData))
                    {
                        ret = false;
                    }
                }
            }
            return ret;
        }
    }
    #endregion
}
