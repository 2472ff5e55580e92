/*
 * Runs the browser's drag-and-drop commands: CanExecute and Execute route each command id to a
 * private handler that works out the allowed effects, builds the outgoing data object, follows the
 * drag through feedback and continue events, and carries out drops inside the browser. The
 * handlers share state through LogicViewModel.LogicStatus. Drag start fills the drop items and
 * file drop list, and feedback stores the current effects. The continue handlers store the mouse
 * key state and the process under the cursor, and the temporary-file routines store their outcome
 * in OuterDropResult. InitializeMember must be called first, because the handlers read
 * LogicViewModel without null checks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;
using System.Globalization;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.Library.UI;
using System.Diagnostics;
using System.Reflection;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ドラッグアンドドロップ用のコマンドマネージャです。
    /// </summary>
    public class CDtDragAndDropCommandManager : IDtCommandManager
    {
        #region 定数

        /// <summary>
        /// NavigationListViewのデータフォーマット
        /// </summary>
        public const string NAVIGATION_LISTVIEW_DATA_FORMAT = "NavigationListViewDataFormat";

        /// <summary>
        /// PrinterMonitorのプロセス
        /// </summary>
        private const string PRINTER_MONITOR_PROCESS = "elroVo.TaskTray.PrinterMonitor";

        /// <summary>
        /// ブラウザのプロセス
        /// </summary>
        private const string BROWSER_PROCESS = "elroVo.Browser.MainBrowser";

        #endregion

        #region プロパティ

        /// <summary>
        /// Logic用のViewModelを取得・設定します。
        /// </summary>
        public CDtLogicViewModel LogicViewModel
        {
            // Set in this class only through InitializeMember and null until then; nearly every
            // handler below dereferences it directly, so commands must not run before
            // initialization.
            get;
            set;
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        internal CDtDragAndDropCommandManager()
            : base()
        {
        }
        #endregion

        #region メソッド

        /// <summary>
        /// メンバを初期化する。
        /// </summary>
        /// <param name="i_logicViewModel">Logic側の</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Keeps the view model that all later commands read and write through LogicStatus;
            // call it once before the first CanExecute or Execute.
            this.LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// コマンドが実行できるかどうかの判定を行います。
        /// </summary>
        /// <param name="i_commandParameter">コマンドの引数</param>
        /// <returns>コマンドが実行できる場合は true、実行できない場合は false。</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // null is returned for a null parameter and for any id outside the five checked here;
            // ItemDragEnd, ItemDragFeedBack and ItemDragContinue have Execute handlers but no
            // check, so asking about them also yields null.
            bool? returnValue = null;
            if (i_commandParameter == null)
            {
                return null;
            }
            if (DtCommandId.ItemDragStart.Equals(i_commandParameter.Id))
            {
                // Each check gets the untyped parameter and does its own cast to the drag-and-drop
                // parameter type; an untyped parameter makes these checks return false rather than
                // null.
                returnValue = this.canExecuteItemDragStartCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDrop.Equals(i_commandParameter.Id))
            {
                returnValue = this.canExecuteItemDropCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDropMove.Equals(i_commandParameter.Id))
            {
                returnValue = this.canExecuteItemDropMoveCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDropCopy.Equals(i_commandParameter.Id))
            {
                returnValue = this.canExecuteItemDropCopyCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDropCancel.Equals(i_commandParameter.Id))
            {
                // The cancel check does not look at the parameter; any non-null parameter with
                // this id gets true.
                returnValue = canExecuteItemDropCancelCommand();
            }
            else
            {
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドの引数</param>
        /// <returns>コマンドの実行に成功した場合は True、失敗した場合は False。</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Eight ids are routed here; every handler returns a plain bool, so null only ever
            // means a null parameter or an id this manager does not handle.
            bool? returnValue = null;
            if (i_commandParameter == null)
            {
                return null;
            }
            if (DtCommandId.ItemDragStart.Equals(i_commandParameter.Id))
            {
                // Drag start builds the data object from Args.DragEffects, so it depends on
                // canExecuteItemDragStartCommand having written that value on the same argument
                // object.
                returnValue = this.executeItemDragStartCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDragEnd.Equals(i_commandParameter.Id))
            {
                returnValue = this.executeItemDragEndCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDragFeedBack.Equals(i_commandParameter.Id))
            {
                returnValue = this.executeItemDragFeedBackCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDragContinue.Equals(i_commandParameter.Id))
            {
                returnValue = this.executeItemDragContinueCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDrop.Equals(i_commandParameter.Id))
            {
                // ItemDrop, ItemDropMove and ItemDropCopy all end in executeItemDropCommand; move
                // and copy differ only in the check CanExecute applies through
                // canDragAndDropMoveCopy.
                returnValue = this.executeItemDropCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDropMove.Equals(i_commandParameter.Id))
            {
                returnValue = this.executeItemDropMoveCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDropCopy.Equals(i_commandParameter.Id))
            {
                returnValue = this.executeItemDropCopyCommand(i_commandParameter);
            }
            else if (DtCommandId.ItemDropCancel.Equals(i_commandParameter.Id))
            {
                returnValue = executeItemDropCancelCommand();
            }
            else
            {
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// コマンドタイプに該当する Action コマンドを返します。
        /// </summary>
        /// <param name="i_actionCommandType">Action コマンドタイプ</param>
        /// <param name="i_args">Action コマンドの引数列</param>
        /// <returns>コマンドタイプに該当する Action コマンド</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // 処理なし
            return null;
        }

        /// <summary>
        /// サブのコマンド管理クラスを取得します。
        /// </summary>
        /// <param name="i_subCommandManagerType">取得するサブのコマンド管理クラスのタイプ</param>
        /// <returns>取得したサブのコマンド管理クラスのインスタンス</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // 処理なし
            return null;
        }

        #region Execute・CanExecuteの初期化処理

        /// <summary>
        /// ドラッグ開始前の実行判定処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool canExecuteItemDragStartCommand(CDtCommandParameter i_commandParameter)
        {
            // Starts from Copy|Move and narrows it, then writes the result into Args.DragEffects,
            // which executeItemDragStartCommand later passes to getDataObject. Returns true only
            // for a typed parameter whose final effect is not None; an untyped parameter returns
            // false and writes nothing.
            if (i_commandParameter is CDtCommandParameter<CDtDragDropArgs> commandParameter)
            {
                DragDropEffects dragEffects = DragDropEffects.Copy | DragDropEffects.Move;
                bool isPasteOrder = false;
                // The agent for this parameter can differ from LogicViewModel.Agent, so both are
                // consulted: memo editing on the main agent counts only when the parameter's agent
                // is a search browser.
                CDtUIAgent uiAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                if (DtBrowserType.Search.Equals(uiAgent.Browser.Type)
                        && this.LogicViewModel.Agent.Browser.Status.IsEditMemo)
                {
                    isPasteOrder = true;
                }

                // プロパティが編集中の場合は、実行しない
                if (this.LogicViewModel.Agent.Browser.Status.IsEditProperty)
                {
                    // Property editing on the main agent blocks every drag before any item is
                    // inspected.
                    dragEffects = DragDropEffects.None;
                }
                else
                {
                    // 親ウィンドウのメモ編集フラグもチェックする。
                    // ※ サブウィンドウを開いたままプロジェクト屋が更新された場合、サブのステータスがメモ編集中にすり変わっても気づかない場合があるため
                    if (uiAgent.Browser.Status.IsEditMemo | isPasteOrder)
                    {
                        // Either flag stops the drag outright, so none of the item rules below are
                        // reached.
                        dragEffects = DragDropEffects.None;
                    }

                    // 検索中でない場合、検索条件のドラッグは DropEffects.Move のみ許可する。
                    else if (!CDtLogicViewModel.Listener.GetIsSearching(this.LogicViewModel)
                                        && i_commandParameter.TargetItems.Count == 1
                                        && typeof(CDtSearchConditionData).Equals(i_commandParameter.TargetItems[0].GetType()))
                    {
                        // A lone search condition may only be moved; while a search is running
                        // this branch is skipped and the condition is judged by the loop below
                        // like any other item.
                        dragEffects = DragDropEffects.Move;
                    }
                    else
                    {
                        // Each item may replace the effect, and the first item that forbids
                        // dragging sets None and ends the loop. Items are compared by exact type,
                        // so subclasses of the wrapper types are not treated as files or folders.
                        // Example: a file wrapper leaves Copy|Move, and a following checkout
                        // folder item sets Copy, so the drag can only copy.
                        foreach (IDtViewItemInfo drapItem in i_commandParameter.TargetItems)
                        {
                            // Inside the cabinet branch the checks run in a fixed order: category,
                            // fax library, not connected, then the item count; the first that
                            // applies decides the effect.
                            if (drapItem is CDtCabinet rootCabinet)
                            {
                                // ドラッグアイテムがキャビネットの場合は、１つだけドロップ先にできる。異なる場合は、なにもできない
                                if (rootCabinet is CDtCategory)
                                {
                                    // カテゴリはドラッグ出来ない
                                    dragEffects = DragDropEffects.None;
                                    break;
                                }
                                // ファックスキャビネット配下への移動・コピーを禁止
                                else if (rootCabinet.IsFaxLibrary)
                                {
                                    dragEffects = DragDropEffects.None;
                                    break;
                                }
                                else if (!rootCabinet.IsConnected)
                                {
                                    // 未接続のキャビネットがドラッグアイテムの場合はなにもできない
                                    dragEffects = DragDropEffects.None;
                                    break;
                                }
                                else if (i_commandParameter.TargetItems.Count == 1)
                                {
                                    // 移動 -> 1件のみドロップ可能とするため不可
                                    // コピー -> コピーは可能とする
                                    dragEffects = DragDropEffects.Copy;
                                }
                                else
                                {
                                    // A cabinet mixed with any other item, for example one cabinet
                                    // and one file, blocks the whole drag.
                                    dragEffects = DragDropEffects.None;
                                    break;
                                }
                            }
                            else if (!drapItem.GetType().Equals(typeof(CDtFileItemWrapper)) &&  // ファイル
                                     !drapItem.GetType().Equals(typeof(CDtFolderItemWrapper)))  // フォルダ
                            {
                                // Project folder and checkout folder items do not end the loop; a
                                // project folder item whose TransferType is not Add leaves the
                                // current effect unchanged.
                                if (drapItem.GetType().Equals(typeof(CDtWorkingFolderItem)))
                                {
                                    // プロジェクトフォルダの場合
                                    CDtWorkingFolderItem workingFolderItem = drapItem as CDtWorkingFolderItem;
                                    // コピーを可とする
                                    if (workingFolderItem.TransferType.Equals(DtTransferType.Add))
                                    {
                                        dragEffects = DragDropEffects.Copy;
                                    }
                                }
                                else if (drapItem.GetType().Equals(typeof(CDtCheckoutFolderItem)))
                                {
                                    // チェックアウトフォルダの場合
                                    // コピーを可とする
                                    dragEffects = DragDropEffects.Copy;
                                }
                                else if (!drapItem.GetType().Equals(typeof(CDtFaxItemWrapper)))
                                {
                                    // Fax item wrappers pass through with the effect unchanged;
                                    // any other type not matched above ends the check with None.
                                    dragEffects = DragDropEffects.None;
                                    // ドラッグアイテム中に、ファイル以外が一つでもある場合は、なにもできない
                                    break;
                                }
                            }
                        }
                    }
                }

                // Written for every typed parameter, None included, so the argument always carries
                // the outcome of this check.
                commandParameter.Args.DragEffects = dragEffects;
                if (!DragDropEffects.None.Equals(dragEffects))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ドラッグ開始時のコマンド実行
        /// コマンド
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool executeItemDragStartCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                // The finally block logs the end as well on each early return below.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                if (i_commandParameter is CDtCommandParameter<CDtDragDropArgs> commandParameter)
                {
                    // エクスプローラを開くフォルダを確認
                    // NavigationViewから実行する場合は、フォルダツリーの選択
                    // ファイルリストから実行する場合は、ファイルリストの表示対象フォルダを採用する。
                    CDtTreeItemViewModel parent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter).Browser.Status.FileListData.ParentNode;
                    // copyItemDatas feeds the data object and externalDragStart, while
                    // dragItemList collects cabinet and item entries that getDataObject attaches
                    // only when there are more than one.
                    IList<CDtCopyItemData> copyItemDatas = new List<CDtCopyItemData>();
                    IList<CDtImportData> dragItemList = new Collection<CDtImportData>();
                    // Drop list and reply-number path from an earlier drag are cleared first; if
                    // externalDragStart is skipped or fails, getDataObject finds no file drop list
                    // rather than a stale one.
                    this.LogicViewModel.LogicStatus.SetFileDropList(null);
                    this.LogicViewModel.LogicStatus.ReplyNumberXmlPath = string.Empty;
                    // Turns false only when the physical root cabinet is disconnected; a
                    // disconnected logical site ends the drag start with false instead.
                    bool isConnected = true;

                    CDtCabinet rootCabinet = null;

                    // 検索結果のリストアイテムドラッグの場合
                    if (i_commandParameter.TargetItems.Count == 1
                        && typeof(CDtSearchConditionData).Equals(i_commandParameter.TargetItems[0].GetType()))
                    {
                        // 外部ドロップのデータを作成します。
                        DataObject dragSearchItem = new DataObject();
                        // A single search condition is wrapped alone under
                        // NAVIGATION_LISTVIEW_DATA_FORMAT; no file lists, effects or reply-number
                        // data are prepared for it.
                        dragSearchItem.SetData(NAVIGATION_LISTVIEW_DATA_FORMAT, i_commandParameter.TargetItems[0]);
                        commandParameter.Args.DataObject = dragSearchItem;
                        return true;
                    }

                    // ドラッグ可否の判断
                    if (parent?.RootNode != null)
                    {
                        if (parent.RootNode.ViewItem is CDtCabinet rootCabinetItem)
                        {
                            // ファイルの場合は、キャビネットが接続されている必要があるため、チェックする。
                            if (!rootCabinetItem.IsConnected)
                            {
                                isConnected = false;
                            }

                            rootCabinet = rootCabinetItem;

                            // Root entries carry an empty name, the cabinet address as Location
                            // and LIBRARY as Tag; they are added before the loop, so they precede
                            // the dragged items in the list.
                            CDtImportData rootCabinetItemInfo = new CDtImportData(string.Empty);
                            rootCabinetItemInfo.Location = rootCabinetItem.Address;
                            rootCabinetItemInfo.Tag = (object)DtItemType.LIBRARY;
                            dragItemList.Add(rootCabinetItemInfo);
                        }

                        // 論理キャビネットの場合
                        CDtSite logicalCabinetItem = parent.RootNode.ViewItem as CDtSite;
                        // For a logical site a disconnected state returns false at once, before
                        // any dragged item is inspected and without building a data object.
                        if (logicalCabinetItem != null)
                        {
                            // ファイルの場合は、キャビネットが接続されている必要があるため、チェックする。
                            if (!(logicalCabinetItem.IsConnected))
                            {
                                return false;
                            }

                            CDtImportData rootCabinetItemInfo = new CDtImportData(string.Empty);
                            rootCabinetItemInfo.Location = logicalCabinetItem.Address;
                            rootCabinetItemInfo.Tag = DtItemType.LIBRARY;
                            dragItemList.Add(rootCabinetItemInfo);

                            CDtCabinet logicalRootCabinetItem = null;
                            // The logical root cabinet comes from LogicalRootNode when present,
                            // otherwise from a single dragged item if it is a cabinet; with
                            // neither, no second entry is added. Example: two files dragged below
                            // a site with a logical root give site, logical root, file, file.
                            if (parent.LogicalRootNode != null)
                            {
                                logicalRootCabinetItem = parent.LogicalRootNode.ViewItem as CDtCabinet;
                            }
                            else if (i_commandParameter.TargetItems.Count == 1)
                            {
                                logicalRootCabinetItem = i_commandParameter.TargetItems[0] as CDtCabinet;
                            }

                            if (logicalRootCabinetItem != null)
                            {
                                rootCabinet = logicalRootCabinetItem;

                                // ルートキャビネットも送る
                                CDtImportData logicalRootCabinetItemInfo = new CDtImportData(string.Empty);
                                logicalRootCabinetItemInfo.Location = logicalRootCabinetItem.Address;
                                logicalRootCabinetItemInfo.Tag = (object)DtItemType.LIBRARY;
                                dragItemList.Add(logicalRootCabinetItemInfo);
                            }
                        }
                    }

                    // ルートキャビネットが Therefore ライブラリかどうか
                    bool isExternalDragStartTarget = rootCabinet?.IsThereforeLibrary == true;

                    // Unlike canExecuteItemDragStartCommand, an item type not accepted here
                    // returns false at once and no data object is built.
                    foreach (IDtViewItemInfo drapItem in i_commandParameter.TargetItems)
                    {
                        // CDtCabinet is matched by exact type; a subclass instance falls through
                        // to the later branches and, matching none of them, ends the drag start
                        // with false.
                        if (drapItem.GetType().Equals(typeof(CDtCabinet)))
                        {
                            // ドラッグアイテムがキャビネットの場合は、１つだけドロップ先にできる。異なる場合は、なにもできない
                            CDtCabinet rootCabinetItem = drapItem as CDtCabinet;
                            // ファックスキャビネットの場合以外はできる
                            // ファックスキャビネットの場合は、ドラッグできない
                            if (i_commandParameter.TargetItems.Count == 1 && !rootCabinetItem.IsFaxLibrary
                                && rootCabinetItem.IsConnected)
                            {
                            #region キャビネット情報からのドラッグ

                                rootCabinet = rootCabinetItem;

                                CDtImportData rootCabinetItemInfo = new CDtImportData(drapItem.FileLeafName);
                                rootCabinetItemInfo.Location = drapItem.Address;
                                rootCabinetItemInfo.Tag = (object)DtItemType.LIBRARY;
                                dragItemList.Add(rootCabinetItemInfo);

                            #endregion

                                continue;
                            }

                            // ファックスキャビネットも含め、キャビネットが１つ以上ドラッグされた場合は、ドラッグ出来ない
                            return false;
                        }
                        else if (drapItem.GetType().Equals(typeof(CDtFileItemWrapper)))
                        {
                        #region 通常時ファイルからのドラッグ

                            // Files go into both lists; NeedGetFileLeafName follows
                            // isExternalDragStartTarget, which folders below never set.
                            CDtCopyItemData copyItemData = new CDtCopyItemData(drapItem.Address, DtFileType.File);
                            copyItemDatas.Add(copyItemData);

                            CDtFileItemWrapper file = (CDtFileItemWrapper)drapItem;
                            CDtImportData fileInfo = new CDtImportData(drapItem.FileLeafName);
                            fileInfo.Location = drapItem.Address;
                            fileInfo.Tag = file.Item.FileType;
                            fileInfo.NeedGetFileLeafName = isExternalDragStartTarget;
                            dragItemList.Add(fileInfo);
                            #endregion
                        }
                        else if (drapItem.GetType().Equals(typeof(CDtFolderItemWrapper)))
                        {
                        #region 通常時フォルダからのドラッグ

                            CDtCopyItemData copyItemData = new CDtCopyItemData(drapItem.Address, DtFileType.Folder);
                            copyItemDatas.Add(copyItemData);

                            // Folder entries take their Tag from the wrapped item's FileType, like
                            // files, but never ask for the leaf name to be fetched.
                            CDtImportData folderInfo = new CDtImportData(drapItem.FileLeafName);
                            folderInfo.Location = drapItem.Address;
                            folderInfo.Tag = ((CDtFolderItemWrapper)drapItem).Item.FileType;
                            dragItemList.Add(folderInfo);

                            #endregion
                        }
                        else if (drapItem.GetType().Equals(typeof(CDtWorkingFolderItem)))
                        {
                        #region プロジェクトフォルダからのドラッグ

                            // Project folder and checkout folder items enter only copyItemDatas,
                            // typed as File, and never appear in dragItemList.
                            CDtCopyItemData copyItemData = new CDtCopyItemData((drapItem as CDtWorkingFolderItem).Address, DtFileType.File);
                            copyItemDatas.Add(copyItemData);
                            #endregion
                        }
                        else if (drapItem.GetType().Equals(typeof(CDtCheckoutFolderItem)))
                        {
                        #region チェックアウトフォルダからのドラッグ

                            CDtCopyItemData copyItemData = new CDtCopyItemData((drapItem as CDtCheckoutFolderItem).Address, DtFileType.File);
                            copyItemDatas.Add(copyItemData);
                            #endregion
                        }
                        else if (drapItem.GetType().Equals(typeof(CDtFaxItemWrapper)))
                        {
                        #region 通常時FAXファイルからのドラッグ

                            CDtFaxItemWrapper fax = (drapItem as CDtFaxItemWrapper);
                            // Fax items are copied as files and also carry fax details in their
                            // drag entry.
                            CDtCopyItemData copyItemData = new CDtCopyItemData(drapItem.Address, DtFileType.File);
                            copyItemDatas.Add(copyItemData);

                            CDtImportData fileInfo = new CDtImportData(drapItem.FileLeafName);
                            fileInfo.Location = drapItem.Address;
                            fileInfo.Tag = fax.Item.FileType;
                            // Fax details travel as string attributes written with the invariant
                            // culture, so the numbers do not change with the user's locale.
                            fileInfo.Attributes.Add("IsFaxItem", true.ToString(CultureInfo.InvariantCulture));
                            fileInfo.Attributes.Add("CoverSheetCount", fax.CoverSheetCount.ToString(CultureInfo.InvariantCulture));
                            fileInfo.Attributes.Add("CoverSheetIndex", fax.CoverSheetIndex.ToString(CultureInfo.InvariantCulture));
                            fileInfo.Attributes.Add("DocumenName", fax.DisplayFileLeafName);
                            dragItemList.Add(fileInfo);
                            #endregion
                        }
                        else
                        {
                            // ドラッグアイテム中に、ファイル以外が一つでもある場合は、なにもできない
                            return false;
                        }
                    }

                    // When the physical root cabinet is disconnected the drop lists are not built,
                    // and FileDropList keeps the null set at the start of this method.
                    if (isConnected)
                    {
                        // 外部操作時の処理を実行するイベントハンドラ
                        this.externalDragStart(commandParameter, rootCabinet, copyItemDatas, parent);
                    }

                    // 外部ドロップのデータを作成します。
                    commandParameter.Args.DataObject = this.getDataObject(parent, i_commandParameter, copyItemDatas, dragItemList, commandParameter.Args.DragEffects, isExternalDragStartTarget);

                    // True is returned even when filling the data object logged an error inside
                    // getDataObject.
                    return true;
                }

                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 外部操作時の処理
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <param name="i_rootCabinet">ドラッグ元のルートキャビネット</param>
        /// <param name="i_copyItemDatas">ドラッグ先に渡すアイテムデータが格納されます</param>
        /// <param name="i_treeItemViewModel">ドラッグ元のツリーアイテム</param>
        private void externalDragStart(CDtCommandParameter i_commandParameter, CDtCabinet i_rootCabinet, IList<CDtCopyItemData> i_copyItemDatas, CDtTreeItemViewModel i_treeItemViewModel)
        {
            try
            {
                // 外部システムへドラッグ時に、情報を埋め込む
                if (DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
                {
                    // The cast succeeds because the only caller passes a List; for search results
                    // the target items are merged with the copy data before being stored.
                    this.LogicViewModel.LogicStatus.SetFileListViewDropItems(CDtFileFolderCommandUtility.GetMergedViewItems(i_commandParameter.TargetItems, i_copyItemDatas as List<CDtCopyItemData>));
                }
                else
                {
                    // Other browsers store the target items unchanged as the drop items.
                    this.LogicViewModel.LogicStatus.SetFileListViewDropItems(i_commandParameter.TargetItems);
                }

                // アップロード不可のキャビネットの場合
                if(i_rootCabinet?.CanUpload == false)
                {
                    this.LogicViewModel.LogicStatus.IsIncludeIweAtDrag = i_rootCabinet.CheckIncludeIwe(this.LogicViewModel.LogicStatus.FileListViewDropItems, i_treeItemViewModel);
                }
                // Must follow the steps above, since it reads FileListViewDropItems and
                // IsIncludeIweAtDrag as just set; the result is the list getDataObject turns into
                // file drop data.
                this.LogicViewModel.LogicStatus.SetFileDropList(CDtCabinetFileCacheManager.GetFileFolderPath(this.LogicViewModel.LogicStatus.FileListViewDropItems, i_treeItemViewModel, this.LogicViewModel.LogicStatus.IsIncludeIweAtDrag));
            }
            catch (WebException exception)
            {
                // Each listed exception is logged and swallowed so drag start goes on;
                // FileDropList then keeps whatever it held before the failure.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (NotSupportedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
        }

        /// <summary>
        /// DataObject を取得し、関連する情報を設定して返します
        /// </summary>
        /// <param name="i_treeItemViewModel">ドラッグ元ツリーのアイテム</param>
        /// <param name="i_commandParameter">コマンドの引数</param>
        /// <param name="i_copyItemDatas">コピー用アイテムデータ</param>
        /// <param name="i_dragItemList">ドラッグアイテムリスト</param>
        /// <param name="i_effect">ドラッグエフェクト</param>
        /// <param name="i_isTherefore">Therefore ライブラリからのドラッグかどうか</param>
        /// <returns>外部操作で利用を想定するデータ</returns>
        private IDataObject getDataObject(
            CDtTreeItemViewModel i_treeItemViewModel,
            CDtCommandParameter i_commandParameter,
            IList<CDtCopyItemData> i_copyItemDatas,
            IList<CDtImportData> i_dragItemList,
            DragDropEffects i_effect,
            bool i_isTherefore)
        {
            IDataObject dragData = null;
            // The root node supplies the connection address and plug-in name; the cabinet address
            // comes from the logical root node, or from the node itself when there is none.
            string logicalMachineAddress = i_treeItemViewModel.RootNode.ViewItem.Address;  // 接続先の論理キャビネットアドレス
            string cabinetName = i_treeItemViewModel.LogicalRootNode != null ? i_treeItemViewModel.LogicalRootNode.ViewItem.Address : i_treeItemViewModel.ViewItem.Address;
            string cabinetPlugin = i_treeItemViewModel.RootNode.ViewItem.PlugInName;
            // With no effect allowed, no copy item data is put into the object; search browsers
            // use the overload with one extra true argument in both cases.
            if (i_effect == DragDropEffects.None)
            {
                if (DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
                {
                    dragData = CDtBrowserUtility.CreateDataObject(DragDropEffects.None, null, logicalMachineAddress, cabinetName, cabinetPlugin, null, true, i_isTherefore);
                }
                else
                {
                    dragData = CDtBrowserUtility.CreateDataObject(DragDropEffects.None, null, logicalMachineAddress, cabinetName, cabinetPlugin, null, i_isTherefore);
                }
            }
            else
            {
                if (DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
                {
                    dragData = CDtBrowserUtility.CreateDataObject(i_effect, i_copyItemDatas, logicalMachineAddress, cabinetName, cabinetPlugin, null, true, i_isTherefore);
                }
                else
                {
                    dragData = CDtBrowserUtility.CreateDataObject(i_effect, i_copyItemDatas, logicalMachineAddress, cabinetName, cabinetPlugin, null, i_isTherefore);
                }
            }

            try
            {
                // 複数ドラッグの場合のみ外部ドロップのデータを作成する。
                if (i_dragItemList.Count > 1)
                {
                    dragData.SetData("ELROVO_BROWSER_ITEMS", i_dragItemList);
                }

                bool isSetDataObject = false;

                // Used when the root cabinet's IsThereforeLibrary flag was set, and only if
                // CreateDataObject returned a CDtDataObjectEx; the callback lets that object fetch
                // final file paths later through getDataObjectExFileDataList. Otherwise no file
                // drop data is set.
                if (i_isTherefore)
                {
                    // Therefore ライブラリから外部アプリケーションにドラッグする場合

                    if (dragData is CDtDataObjectEx exDataObject)
                    {
                        // ダウンロード長時間化によるクロススレッドの場合のタイムアウト回避処理によるDragStart処理時間長時間化対応
                        exDataObject.FileDataListGetFunc = this.getDataObjectExFileDataList;

                        // .NET Frameworkのドラッグ＆ドロップを利用して外部アプリケーションにドラッグすることを想定する。
                        // そのため、ドロップ(ドラッグ)情報を Windows Forms の FileDrop に設定
                        exDataObject.SetFileDropList(this.LogicViewModel.LogicStatus.FileDropList);
                        isSetDataObject = true;
                    }
                }
                else if (this.LogicViewModel.LogicStatus.FileDropList != null && this.LogicViewModel.LogicStatus.FileDropList.Count > 0)
                {
                    // .NET Frameworkのドラッグ＆ドロップを利用して外部アプリケーションにドラッグすることを想定する。
                    // そのため、ドロップ(ドラッグ)情報を FileDrop に設定
                    (dragData as DataObject)?.SetFileDropList(this.LogicViewModel.LogicStatus.FileDropList);
                    // For other cabinets file drop data is added only when the list built by
                    // externalDragStart is non-empty.
                    isSetDataObject = true;
                }

                // The shell's Preferred DropEffect is always set to Copy here, whatever i_effect
                // is, and the reply-number step runs only when file drop data was set above.
                if (isSetDataObject)
                {
                    // 下記はIE利用時の既定動作です。ディレクトリとメタデータ用テンポラリファイルを削除されないようように実装します。
                    // https://msdn.microsoft.com/ja-jp/library/windows/desktop/ee390389.aspx
                    MemoryStream stream = CDtFileFolderCommandUtility.GetDropEffectStream(DragDropEffects.Copy);
                    dragData.SetData("Preferred DropEffect", stream);

                    // The reply-number check uses the cabinet address chosen above, except that
                    // with no logical root and exactly one target that is a cabinet, that
                    // cabinet's address is used.
                    string replyNumberUseCabinetAddress = cabinetName;
                    if (i_treeItemViewModel.LogicalRootNode == null && i_commandParameter.TargetItems != null && i_commandParameter.TargetItems.Count == 1)
                    {
                        if (i_commandParameter.TargetItems[0] is CDtCabinet cabinet)
                        {
                            replyNumberUseCabinetAddress = cabinet.Address;
                        }
                    }
                    // The path stored here is what the printer-monitor drop branches test later
                    // before they call createReplyNumberXmlFile.
                    if (CDtReplyNumberCommon.CheckReplyNumberEnabled(replyNumberUseCabinetAddress))
                    {
                        this.LogicViewModel.LogicStatus.ReplyNumberXmlPath = CDtOutputBarCommon.GetReplyNumberXmlFilePath();
                        dragData.SetData("ELROVO_BROWSER_FAXADDRESS", this.LogicViewModel.LogicStatus.ReplyNumberXmlPath);
                    }
                }
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }

            return dragData;
        }


        /// <summary>
        /// ファイルを一時フォルダに退避して、退避先のフルパスを配列にして返します。
        /// </summary>
        /// <returns>一時フォルダに退避されているファイルのフルパス文字列配列。ただしエラーがあった場合は null を返します。</returns>
        private DtDataObjectExFileData[] getDataObjectExFileDataList()
        {
            // Invoked through FileDataListGetFunc after setTemporaryFile has stored
            // OuterDropResult. Returns null when either list is missing, when there is no
            // successful result, when DetailData is not a category, or on any exception.
            DtDataObjectExFileData[] dropFileDatas = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                if (this.LogicViewModel.LogicStatus.FileListViewDropItems == null)
                {
                    CDtDefines.Logger.LogError("getDataObjectExFileDataList():FileListViewDropItems is null.");
                    return null;
                }
                if (this.LogicViewModel.LogicStatus.FileDropList == null)
                {
                    CDtDefines.Logger.LogError("getDataObjectExFileDataList():FileDropList is null.");
                    return null;
                }

                // A missing or unsuccessful OuterDropResult skips this block and reaches the final
                // return of null.
                if (this.LogicViewModel.LogicStatus.OuterDropResult != null
                    && this.LogicViewModel.LogicStatus.OuterDropResult.Result == DtResultType.Success)
                {
                    // DetailData is the logical root item that setTemporaryFile stores on success;
                    // anything other than a category gives null.
                    CDtCategory category = this.LogicViewModel.LogicStatus.OuterDropResult.DetailData as CDtCategory;
                    if (category == null)
                    {
                        return null;
                    }

                    // One slot per drop item, and FileDropList is read at the same index, so both
                    // lists must stay in the same order. Example: drop items file A, folder B,
                    // file C give pathA, null, pathC, since only file wrappers get a path.
                    dropFileDatas = new DtDataObjectExFileData[this.LogicViewModel.LogicStatus.FileListViewDropItems.Count];

                    for (int i = 0; i < this.LogicViewModel.LogicStatus.FileListViewDropItems.Count; ++i)
                    {
                        var wrraper = this.LogicViewModel.LogicStatus.FileListViewDropItems[i] as CDtFileItemWrapper;
                        if (wrraper != null)
                        {
                            // The cached file path is converted into the drop path using
                            // UseSummary as set when the cursor position was last checked.
                            string fileCachePath = category.GetFileCache(wrraper, false);
                            string dragDropFilePath = CDtCategoryFileCacheUtility.ConvertToDragDropPath(category, wrraper, fileCachePath, this.LogicViewModel.LogicStatus.FileDropList[i], this.LogicViewModel.LogicStatus.UseSummary);

                            dropFileDatas[i] = new DtDataObjectExFileData() { FilePath = dragDropFilePath };
                        }
                    }

                    return dropFileDatas;
                }
            }
            catch(Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                // Logs the array length, or no value when no array was created.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Return = {0}", dropFileDatas?.Length);
            }

            return null;
        }

        /// <summary>
        /// ドラッグ終了時の実行判定処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool executeItemDragEndCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Returns true for every typed parameter; the end processing is skipped while the
                // property tab is selected in navigation.
                if (i_commandParameter is CDtCommandParameter<CDtDragDropArgs> commandParameter)
                {
                    // プロパティ画面の場合, 処理を行わない
                    if (!DtTabId.PropertyTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                    {
                        CDtDragAndDropCommandUtility.DragEndProcess(this.LogicViewModel, commandParameter);
                    }

                    return true;
                }

                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドラッグ中の実行判定処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool executeItemDragFeedBackCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_commandParameter is CDtCommandParameter<CDtDragDropArgs> commandParameter)
                {
                    // A missing GiveFeedBack argument returns false. FeedBackEffects stored below
                    // is read by the continue handlers, which cancel or allow an outside drop
                    // based on it.
                    GiveFeedbackEventArgs args = commandParameter.Args.GiveFeedBack;
                    if (args != null)
                    {
                        // From the navigation pane nothing is recorded while the search tab is
                        // selected, so FeedBackEffects keeps its previous value.
                        if (DtPaneType.Navigation.Equals(commandParameter.Args.DragPane))
                        {
                            // ネビゲーションパネルから
                            if (DtTabId.PropertyTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                            {
                                // プロパティ タブの場合, エフェクト表示を行わない
                                // デフォルトのエフェクトを渡す [※ 解除はqueryContinue関数で行われる]
                                args.UseDefaultCursors = true;
                                // Handled stays false, leaving the default cursor handling in
                                // place.
                                args.Handled = false;
                            }
                            else if (!DtTabId.SearchTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                            {
                                // in order to get DragEffect at the time of DragContinue
                                this.LogicViewModel.LogicStatus.FeedBackEffects = args.Effects;

                                // Over a folder node the default cursors are used and the event is
                                // marked handled.
                                if (this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem is CDtFolderItemWrapper)
                                {
                                    // ドロップ可能なフォルダアイテム上にカーソルが存在する場合はアイテムを表示しない
                                    args.UseDefaultCursors = true;
                                    args.Handled = true;
                                }
                            }
                        }
                        else
                        {
                            // Drags from other panes always record the effects before the cursor
                            // is chosen.
                            this.LogicViewModel.LogicStatus.FeedBackEffects = args.Effects;
                            // IsChangePdfUniteCursor is cleared by canExecuteItemDropCommand
                            // whenever the drop target is not a single item.
                            if (this.LogicViewModel.LogicStatus.IsChangePdfUniteCursor)
                            {
                                if (!DragDropEffects.None.Equals(this.LogicViewModel.LogicStatus.FeedBackEffects))
                                {
                                    // The custom cursor is shown only while some effect is
                                    // allowed; with None the default cursors return.
                                    Mouse.SetCursor(this.LogicViewModel.PdfUniteCursor);
                                    args.Handled = true;
                                }
                                else
                                {
                                    // filelistviewからのドラッグ時にネビゲーションパネルからのドロップ以外で取得する場合
                                    args.UseDefaultCursors = true;
                                    args.Handled = false;
                                }
                            }
                            else
                            {
                                // The use of DefaultCursors
                                args.UseDefaultCursors = true;

                                // True if you want WPF to render the mouse pointer
                                args.Handled = false;
                            }
                        }

                        return true;
                    }
                }
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドラッグイベント(DragContinue)の実行判定処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool executeItemDragContinueCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Routes by the pane the drag started from; an untyped parameter returns false.
                bool returnValue = false;

                if (i_commandParameter is CDtCommandParameter<CDtDragDropArgs> commandParameter)
                {
                    if (DtPaneType.Navigation.Equals(commandParameter.Args.DragPane))
                    {
                        returnValue = this.dragContinueFromNavigation(commandParameter);
                    }
                    else
                    {
                        returnValue = this.dragContinueFromFileListView(commandParameter);
                    }
                }
                return returnValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドラッグイベント(DragContinue)の実行の。(ファイルツリーからのドラッグの場合)
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool dragContinueFromNavigation(CDtCommandParameter<CDtDragDropArgs> i_commandParameter)
        {
            // Returns false when there is no QueryContinueDrag argument or when Escape is pressed,
            // with Action left untouched; every other path returns true.
            QueryContinueDragEventArgs args = i_commandParameter.Args.QueryContinueDrag;
            if (args == null)
            {
                return false;
            }

            // While the property tab is selected the drag continues without being marked handled;
            // the search tab falls through and returns true with the arguments untouched.
            if (DtTabId.PropertyTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
            {
                // プロパティ タブの場合, エフェクト表示を行わない。
                args.Action = DragAction.Continue;
                args.Handled = false;
            }
            else if (!DtTabId.SearchTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
            {
                CDtTreeItemViewModel selectNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // ドロップ不可の場合、ドロップ実行不可
                if (selectNode.ViewItem is CDtSite
                    || selectNode.ViewItem is CDtUnconfirmedRootItemInfo
                    || selectNode.ViewItem is CDtCheckoutFolder      // チェックアウトフォルダ
                    || selectNode.ViewItem is CDtWorkingFolder)      // プロジェクトフォルダ
                {
                    // Selected nodes that cannot take a drop return true at once, before Escape or
                    // mouse buttons are checked, leaving the arguments as they are.
                    return true;
                }

                // Escキー押下時はドラックを中止する
                if (args.EscapePressed)
                {
                    return false;
                }

                // ドラッグ開始時にShiftキー等の修飾キー押下状態を判定できないため, ここで調査する。
                // なお ドラッグイベント関数内ではドラッグしていない場合でもdeviceState 等に値がセットされている（Shiftなどのキーが判定できる）。
                if ((args.KeyStates & DragDropKeyStates.LeftMouseButton) == DragDropKeyStates.LeftMouseButton
                    || (args.KeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
                {
                    // The key state is stored only while a button is down, so after release it
                    // still tells which button carried the drag. Example: drag with the right
                    // button and release it; the stored state keeps RightMouseButton and
                    // externalDropFromNavigation takes its right-button branch.
                    this.LogicViewModel.LogicStatus.DragDropKeyStates = args.KeyStates;
                }

                // マウスボタンが押されていない場合は、ドラッグ終了とおなじ処理を実行する。
                if ((args.KeyStates & DragDropKeyStates.LeftMouseButton) != DragDropKeyStates.LeftMouseButton
                    && (args.KeyStates & DragDropKeyStates.RightMouseButton) != DragDropKeyStates.RightMouseButton)
                {
                    // The constant is the fallback name when the current process name cannot be
                    // read; both listed exceptions are ignored.
                    string currentProcessName = BROWSER_PROCESS;
                    try
                    {
                        currentProcessName = Process.GetCurrentProcess().ProcessName;
                    }
                    catch (InvalidOperationException exception)
                    {
                    }
                    catch (NotSupportedException exception)
                    {
                    }

                    // Released buttons end the drag through the external drop logic, whose result
                    // is always true.
                    return this.externalDropFromNavigation(args, selectNode, currentProcessName);
                }
                else
                {
                    // ドラッグ実行中の場合は、カーソルの状態にかかわらず、ドラッグを継続して NavigationView を黒くしないようにする
                    args.Action = DragAction.Continue;
                    args.Handled = true;
                }
            }

            return true;
        }

        /// <summary>
        /// ドラッグイベント(DragContinue)の実行の。(ファイルリストからのドラッグの場合)
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool dragContinueFromFileListView(CDtCommandParameter<CDtDragDropArgs> i_commandParameter)
        {
            // Unlike the navigation version there is no tab check; Escape is tested right after
            // the argument check.
            QueryContinueDragEventArgs args = i_commandParameter.Args.QueryContinueDrag;
            if (args == null)
            {
                return false;
            }

            // The parent node comes from the file list of the agent for this parameter; the
            // temporary-file steps copy relative to it.
            CDtUIAgent uiAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
            CDtTreeItemViewModel parent = uiAgent.Browser.Status.FileListData.ParentNode;

            // Escキー押下時はドラックを中止する
            if (args.EscapePressed)
            {
                return false;
            }

            // ドラッグ開始時にShiftキー等の修飾キー押下状態を判定できないため, ここで調査する。
            // なお ドラッグイベント関数内ではドラッグしていない場合でもdeviceState 等に値がセットされている（Shiftなどのキーが判定できる）。
            if ((args.KeyStates & DragDropKeyStates.LeftMouseButton) == DragDropKeyStates.LeftMouseButton
                || (args.KeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
            {
                this.LogicViewModel.LogicStatus.DragDropKeyStates = args.KeyStates;
            }

            // マウスボタンが押されていない場合は、ドラッグ終了とおなじ処理を実行する。
            if ((args.KeyStates & DragDropKeyStates.LeftMouseButton) != DragDropKeyStates.LeftMouseButton
                && (args.KeyStates & DragDropKeyStates.RightMouseButton) != DragDropKeyStates.RightMouseButton)
            {
                // If the last feedback allowed nothing, a released button cancels the drag before
                // any window under the cursor is probed.
                if (DragDropEffects.None.Equals(this.LogicViewModel.LogicStatus.FeedBackEffects))
                {
                    args.Action = DragAction.Cancel;
                    args.Handled = true;
                    return true;
                }

                string currentProcessName = BROWSER_PROCESS;
                try
                {
                    currentProcessName = Process.GetCurrentProcess().ProcessName;
                }
                catch (InvalidOperationException exception)
                {

                }
                catch (NotSupportedException exception)
                {

                }
                // Three windows are probed at the cursor: this process, whose name is read at run
                // time, the printer monitor and the editor process.
                bool onBrowserProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor(currentProcessName);
                bool onPrinterMonitorProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor(PRINTER_MONITOR_PROCESS);
                bool onEditorProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor("elroVo.Editor.Integrate.EditorProcess");

                // MouseCursorProcessType is reset and then flags are ORed in by later steps, some
                // on a background worker; UseSummary is true for printer monitor and editor
                // targets and is read by the temporary-file copy and the path conversion.
                this.LogicViewModel.LogicStatus.MouseCursorProcessType = DtMouseCursorProcessTypes.Unknown;
                this.LogicViewModel.LogicStatus.UseSummary = onPrinterMonitorProcess || onEditorProcess;

                // The stored key state, not the current one, picks the branch; if it holds neither
                // button, nothing is set on the arguments.
                if ((this.LogicViewModel.LogicStatus.DragDropKeyStates & DragDropKeyStates.LeftMouseButton) == DragDropKeyStates.LeftMouseButton)
                {
                    this.queryContinueLeftClickDrag(parent, args, onBrowserProcess, onEditorProcess, onPrinterMonitorProcess, currentProcessName);
                }

                else if ((this.LogicViewModel.LogicStatus.DragDropKeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
                {
                    // With the right button the editor and printer monitor win over this process:
                    // their files are prepared on a background worker tied to the owner window,
                    // and the drag ends with Drop. Over none of the three windows the drag is
                    // cancelled.
                    if (onBrowserProcess || onEditorProcess || onPrinterMonitorProcess)
                    {
                        if (onPrinterMonitorProcess || onEditorProcess)
                        {
                            // For check verify
                            CDtFileFolderCommandUtility.ExecuteBackgroundWorker(
                                (sender, e) =>
                                {
                                    this.downloadTemporaryFile(parent, onPrinterMonitorProcess, onEditorProcess);
                                },
                                uiAgent.OwnerWindow);
                        }
                        else if (onBrowserProcess)
                        {
                            // Over this process the copy runs only when ExistsProcessAtCursor
                            // reports false for it, and then on the calling thread with download
                            // off.
                            this.LogicViewModel.LogicStatus.MouseCursorProcessType |= DtMouseCursorProcessTypes.Browser;

                            // プロジェクト屋や編集屋上でない場合、自分がアクティブになった時点でファイルの取り寄せを実行する。
                            if (!CDtShellApiConstants.ExistsProcessAtCursor(currentProcessName))
                            {
                                // チェックされていないファイルもドラッグに含めるため
                                this.LogicViewModel.LogicStatus.IsUnEmphasisFiles = true;

                                // 外部操作 -無期限退避-
                                this.setTemporaryFile(parent, false, false);
                            }
                        }

                        args.Action = DragAction.Drop;
                    }
                    else
                    {
                        // Cancel if you have no specified object
                        args.Action = DragAction.Cancel;
                    }

                    args.Handled = true;
                }
            }
            else
            {
                // ドラッグ実行中の場合は、カーソルの状態にかかわらず、ドラッグを継続してFileListViewを黒くしないようにする
                args.Action = DragAction.Continue;
                args.Handled = true;
            }

            return true;
        }

        #endregion

        #region ExecuteCommadの実処理

        /// <summary>
        /// ネビゲーションパネルから外部システムへドラッグ終了した際に実行します
        /// </summary>
        /// <param name="io_dragEventArgs">ドラッグイベント >> e.Handled, e.Action は対象に含まれます</param>
        /// <param name="i_sourceTreeItemViewModel">ドラッグ元のツリー情報</param>
        /// <param name="i_currentProcessName">現在立ち上がっているプロセス名</param>
        /// <returns>正常終了時はtrueを返す</returns>
        private bool externalDropFromNavigation(QueryContinueDragEventArgs io_dragEventArgs, CDtTreeItemViewModel i_sourceTreeItemViewModel, string i_currentProcessName)
        {
            // Returns true on every path. The stored key state chooses the branch; when it holds
            // neither button nothing is set on the arguments.
            bool onBrowserProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor(i_currentProcessName);
            bool onPrinterMonitorProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor(PRINTER_MONITOR_PROCESS);
            bool onEditorProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor("elroVo.Editor.Integrate.EditorProcess");

            // Reset before any flag is added; the background work below ORs in SummaryTarget on
            // the worker.
            this.LogicViewModel.LogicStatus.MouseCursorProcessType = DtMouseCursorProcessTypes.Unknown;

            // No button click drop
            if ((this.LogicViewModel.LogicStatus.DragDropKeyStates & DragDropKeyStates.LeftMouseButton) == DragDropKeyStates.LeftMouseButton)
            {
                // 外部操作 -期間限定退避-
                if (!CDtShellApiConstants.ExistsProcessWindowAtCursor(i_currentProcessName))
                {
                    // ドラッグ元がごみ箱、またはコピー不可の場合
                    if ((i_sourceTreeItemViewModel != null && i_sourceTreeItemViewModel.ViewItem is CDtRecycleBin) ||
                        (this.LogicViewModel.LogicStatus.FeedBackEffects & DragDropEffects.Copy) != DragDropEffects.Copy)
                    {
                        // ドロップ不可エフェクトにして、処理終了
                        io_dragEventArgs.Action = DragAction.Cancel;
                        io_dragEventArgs.Handled = true;
                        return true;
                    }

                    // Printer monitor and editor targets are prepared on a background worker:
                    // first the reply-number XML when a path was stored at drag start, then a copy
                    // of the source node with folder import on.
                    if (onPrinterMonitorProcess || onEditorProcess)
                    {
                        // For check verify
                        CDtFileFolderCommandUtility.ExecuteBackgroundWorker(
                            (sender, e) =>
                            {
                                // 1.返信番号を利用した場合は、返信番号情報を、ソース先がルート配下の場合はプロトコルの情報を含んだXMLを作成する
                                if (onPrinterMonitorProcess && !string.IsNullOrEmpty(this.LogicViewModel.LogicStatus.ReplyNumberXmlPath))
                                {
                                    this.createReplyNumberXmlFile(i_sourceTreeItemViewModel);
                                }

                                this.LogicViewModel.LogicStatus.MouseCursorProcessType |= DtMouseCursorProcessTypes.SummaryTarget;

                                this.setTemporaryFile(i_sourceTreeItemViewModel, true);
                            },
                            this.LogicViewModel.Agent.OwnerWindow);
                    }
                    else if (i_sourceTreeItemViewModel != null)
                    {
                        if (onBrowserProcess)
                        {
                            this.setTemporaryFile(i_sourceTreeItemViewModel, false);
                        }
                        else
                        {
                            // For check verify
                            CDtFileFolderCommandUtility.ExecuteBackgroundWorker(
                                (sender, e) =>
                                {
                                    // 外部操作 -無期限退避-
                                    this.setTemporaryFile(i_sourceTreeItemViewModel, false);
                                },
                            this.LogicViewModel.Agent.OwnerWindow);
                        }
                    }

                    // Reached only when the cursor was outside this process's window; over its own
                    // window the left-button branch leaves Action and Handled untouched.
                    io_dragEventArgs.Action = DragAction.Drop;
                    io_dragEventArgs.Handled = true;
                }
            }
            else if ((this.LogicViewModel.LogicStatus.DragDropKeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
            {
                // With the right button, Drop is chosen whenever the cursor is over any of the
                // three windows, including this process's own, where no copy is made.
                if (onBrowserProcess || onEditorProcess || onPrinterMonitorProcess)
                {
                    // 外部操作 -期間限定退避-
                    if (!CDtShellApiConstants.ExistsProcessWindowAtCursor(i_currentProcessName))
                    {
                        // ドラッグ元がごみ箱、またはコピー不可の場合
                        if ((i_sourceTreeItemViewModel != null && i_sourceTreeItemViewModel.ViewItem is CDtRecycleBin) ||
                            (this.LogicViewModel.LogicStatus.FeedBackEffects & DragDropEffects.Copy) != DragDropEffects.Copy)
                        {
                            // ドロップ不可エフェクトにして、処理終了
                            io_dragEventArgs.Action = DragAction.Cancel;
                            io_dragEventArgs.Handled = true;
                            return true;
                        }

                        // Unlike the left-button path, SummaryTarget is set here for every outside
                        // target, before the branch below.
                        this.LogicViewModel.LogicStatus.MouseCursorProcessType |= DtMouseCursorProcessTypes.SummaryTarget;

                        if (onEditorProcess || onPrinterMonitorProcess)
                        {
                            // For check verify
                            CDtFileFolderCommandUtility.ExecuteBackgroundWorker(
                                (sender, e) =>
                                {
                                    // 1.返信番号を利用した場合は、返信番号情報を、ソース先がルート配下の場合はプロトコルの情報を含んだXMLを作成する
                                    if (onPrinterMonitorProcess && !string.IsNullOrEmpty(this.LogicViewModel.LogicStatus.ReplyNumberXmlPath))
                                    {
                                        this.createReplyNumberXmlFile(i_sourceTreeItemViewModel);
                                    }

                                    if (i_sourceTreeItemViewModel != null)
                                    {
                                        this.setTemporaryFile(i_sourceTreeItemViewModel, true);
                                    }
                                },
                                this.LogicViewModel.Agent.OwnerWindow);
                        }
                        else if (i_sourceTreeItemViewModel != null)
                        {
                            // External operation (isFolderImport = true)
                            this.setTemporaryFile(i_sourceTreeItemViewModel, true);
                        }
                    }

                    io_dragEventArgs.Action = DragAction.Drop;
                }
                else
                {
                    // Cancel if you do not specify an object from the dialog
                    io_dragEventArgs.Action = DragAction.Cancel;
                }

                io_dragEventArgs.Handled = true;
            }

            return true;
        }

        #endregion

        #region DropCommand

        /// <summary>
        /// ドロップ可否判定処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool canExecuteItemDropCommand(CDtCommandParameter i_commandParameter)
        {
            // Only a single target is judged, by UpdateEffects; any other count clears the PDF
            // unite cursor flag and reports None. An untyped parameter returns false without
            // writing DropEffects.
            DragDropEffects dropEffect = DragDropEffects.None;
            CDtCommandParameter<CDtDragDropArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtDragDropArgs>;
            if (commandParameter != null)
            {
                if (commandParameter.TargetItems != null && commandParameter.TargetItems.Count == 1)
                {
                    IDtViewItemInfo targetInfo = commandParameter.TargetItems[0];
                    dropEffect = CDtDragAndDropCommandUtility.UpdateEffects(this.LogicViewModel, commandParameter, targetInfo);

                    commandParameter.Args.DropEffects = dropEffect;
                    if (DragDropEffects.None.Equals(dropEffect))
                    {
                        return false;
                    }

                    return true;
                }
                this.LogicViewModel.LogicStatus.IsChangePdfUniteCursor = false;

                commandParameter.Args.DropEffects = dropEffect;
            }

            return false;
        }

        /// <summary>
        /// ドロップ実行処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool executeItemDropCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Resolves the drop target and hands it to the utility matching its type; the
                // returned effect is stored in DropEffects, and true means it was not None.
                DragDropEffects dropEffect = DragDropEffects.None;
                IDtViewItemInfo target = null;
                CDtTreeItemViewModel targetNode = null;
                CDtCommandParameter<CDtDragDropArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtDragDropArgs>;
                bool isProjectPasteOrder = false;
                // A missing argument or an empty target list leaves target null and the method
                // returns false.
                if (commandParameter != null
                    && commandParameter.Args != null
                    && commandParameter.TargetItems != null
                    && 0 < commandParameter.TargetItems.Count)
                {
                    // ドロップ先を決定
                    if (DtPaneType.FileList.Equals(commandParameter.Args.DropPane))
                    {
                        IDtViewItemInfo dragDropItem = commandParameter.TargetItems[0];
                        CDtFileItemWrapper clipboardFileItem = null;
                        bool dragDropItemIsCopy = false;
                        if (dragDropItem != null)
                        {
                            // Data carrying BrowserDataFormat is compared with the item under the
                            // cursor through EqualDragDropItem, relative to the selected
                            // navigation root; a match sends the drop to the navigation target
                            // instead of that item.
                            if (new ReadOnlyCollection<string>(commandParameter.Args.DataObject.GetFormats()).Contains("BrowserDataFormat"))
                            {
                                // イメージ圧縮移動、またはリビジョンアップ移動の元ファイルがクリップボードに設定されている場合のドロップ時の処理
                                // ※コンテクストメニューからのドラッグドロップの場合はコンテクストメニューの制御であるが、キーボードのみのドラッグドロップの場合は当制御をとおる
                                CDtClipboardData clipData = commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                                if (clipData != null
                                    && this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null
                                    && this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode != null)
                                {
                                    dragDropItemIsCopy = CDtCopyMoveCheckCommon.EqualDragDropItem(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem.Address, dragDropItem, clipData);
                                }
                            }
                            else
                            {
                                // Without that format a file wrapper under the cursor is not used
                                // as the target: it is remembered and dragDropItem becomes null,
                                // so the drop goes to a folder.
                                clipboardFileItem = dragDropItem as CDtFileItemWrapper;
                                if (clipboardFileItem != null)
                                {
                                    dragDropItem = null;
                                }
                            }
                        }

                        CDtTreeItemViewModel targetItemView = null;
                        // Example: dropping ordinary data onto a file row whose address fails
                        // CDtBrowserCheckUtility.IsIwlf lands on the node selected in the
                        // navigation tree.
                        if (dragDropItemIsCopy || dragDropItem == null)
                        {
                            // ドロップ先は、ファイルリストの場合は、ファイルリスト表示対象フォルダ配下となる。
                            if (clipboardFileItem != null && CDtBrowserCheckUtility.IsIwlf(clipboardFileItem.Address))
                            {
                                // For an IsIwlf address the target is the folder from
                                // GetLinkFolderInfo: null means no lookup ran or no answer and
                                // gives no target, false shows message MG_FLV_0041 and gives no
                                // target, and true sets both target and targetNode.
                                isProjectPasteOrder = true;

                                CDtTreeItemViewModel uiAgentParent = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                                bool? returnValue = null;
                                if (uiAgentParent != null && uiAgentParent.LogicalRootNode != null)
                                {
                                    returnValue = CDtFileFolderCommandUtility.GetLinkFolderInfo(clipboardFileItem, uiAgentParent.LogicalRootNode.ViewItem as CDtCabinet, this.LogicViewModel, out targetItemView);
                                }

                                if (!returnValue.HasValue)
                                {
                                    targetItemView = null;
                                }
                                else if (returnValue.HasValue && !returnValue.Value)
                                {
                                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("051")));
                                    targetItemView = null;
                                }
                                else
                                {
                                    targetNode = targetItemView;
                                }
                            }
                            else
                            {
                                targetItemView = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                            }

                            if (targetItemView != null)
                            {
                                target = targetItemView.ViewItem;
                            }
                        }
                        // DrapDrop対象がファイルならドロップ元はファイルリストなので、リストに出力する
                        else if (dragDropItem != null)
                        {
                            // A file item reaches here only when the data carried
                            // BrowserDataFormat and did not match; it is then the target itself,
                            // while other item kinds are mapped to a tree node.
                            if (DtFileType.File.Equals(dragDropItem.ViewItemType))
                            {
                                target = dragDropItem;
                            }
                            else
                            {
                                targetItemView = CDtDragAndDropCommandUtility.GetDropTargetTreeViewModel(this.LogicViewModel, commandParameter.Args, dragDropItem);
                                if (targetItemView != null)
                                {
                                    target = targetItemView.ViewItem;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside the file list the first target item is taken as the drop target.
                        target = commandParameter.TargetItems[0];
                    }
                }

                if (target != null)
                {
                    // ごみ箱へのドロップ
                    if (target is CDtRecycleBin)
                    {
                        dropEffect = CDtDragAndDropCommandUtility.DropRecycleBin(this.LogicViewModel, commandParameter, target);
                    } // キャビネット・フォルダの移動
                    else if (target is CDtFolderItemWrapper ||
                             target is CDtCabinet ||
                             target is CDtCategory ||
                             target is CDtCategorySearchItemWrapper || target is CDtCategorySearchItem)
                    {
                        // isProjectPasteOrder and targetNode are set only on the IsIwlf path
                        // above; elsewhere they stay false and null.
                        dropEffect = CDtDragAndDropCommandUtility.DropCabinetFolderItem(this.LogicViewModel, commandParameter, target, targetNode, isProjectPasteOrder);
                    } // ファイルリスト上にドロップされた場合は、そのファイルにドロップされた場合と同じ処理になる
                      // (ドロップ対象がプロジェクトの場合は、特定できないため対象外とする)
                    else if (target is CDtFileItemWrapper)
                    {
                        dropEffect = CDtDragAndDropCommandUtility.DropFileItem(this.LogicViewModel, commandParameter, target);
                    }
                    else if (target is CDtSearchConditionData)
                    {
                        dropEffect = CDtDragAndDropCommandUtility.DropSearchConditionData(this.LogicViewModel, commandParameter, target);
                    }

                    commandParameter.Args.DropEffects = dropEffect;
                    if (DragDropEffects.None.Equals(dropEffect))
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドロップ(Move)可否判定処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool canExecuteItemDropMoveCommand(CDtCommandParameter i_commandParameter)
        {
            CDtCommandParameter<CDtDragDropArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtDragDropArgs>;
            // Move is possible only when the effects allowed for this drop include Move; see
            // canDragAndDropMoveCopy.
            return commandParameter != null && this.canDragAndDropMoveCopy(commandParameter, DragDropEffects.Move);
        }

        /// <summary>
        /// ドロップ(Copy)可否判定処理を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool canExecuteItemDropCopyCommand(CDtCommandParameter i_commandParameter)
        {
            CDtCommandParameter<CDtDragDropArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtDragDropArgs>;
            // Copy is possible only when the effects allowed for this drop include Copy.
            return commandParameter != null && this.canDragAndDropMoveCopy(commandParameter, DragDropEffects.Copy);
        }

        /// <summary>
        /// ドロップ(Move)実行を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool executeItemDropMoveCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtCommandParameter<CDtDragDropArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtDragDropArgs>;
                if (commandParameter != null)
                {
                    // The drop result is not passed on; this method returns true for every typed
                    // parameter.
                    this.executeItemDropCommand(commandParameter);
                    return true;
                }

                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドロップ(Copy)実行を行います。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <returns>実行した場合は <c>true</c>、実行しなかった場合は <c>false</c></returns>
        private bool executeItemDropCopyCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtCommandParameter<CDtDragDropArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtDragDropArgs>;
                if (commandParameter != null)
                {
                    // Same as the move variant: executeItemDropCommand runs and true is returned
                    // for any typed parameter.
                    this.executeItemDropCommand(commandParameter);
                    return true;
                }

                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private static bool canExecuteItemDropCancelCommand ()
        {
            // Cancel is always allowed.
            return true;
        }

        private static bool executeItemDropCancelCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Nothing besides logging is done for a cancelled drop.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// メニュー経由によるドロップ実現可否判定を行います。
        /// 移動／コピーの強制既定動作を実現させる場合は DragDropEffects.Copy / DragDropEffects.Move をパラメータに使用してください
        /// 上記以外の場合は未定義の動作になるのでご注意ください。
        /// 移動／コピーによってはツリーやファイルリストのアイテムが掴んで判定を行うことから、
        /// ドラッグアンドドロップのように画面領域へのマウスカーソル移動によるドロップ実現先の確認自体は行いません。
        /// </summary>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <param name="i_contextMenuEffect">ドロップ種別( DragDropEffects.Copy / DragDropEffect.Move のみ可 )</param>
        /// <returns>実現可能な場合は true, otherwise false</returns>
        private bool canDragAndDropMoveCopy(CDtCommandParameter<CDtDragDropArgs> i_commandParameter, DragDropEffects i_contextMenuEffect)
        {
            if (i_commandParameter != null)
            {
                // Starts from the effects allowed at drag start; only a single recycle bin target
                // of either kind recomputes them through UpdateEffects.
                DragDropEffects dropEffect = i_commandParameter.Args.DragEffects;
                if (i_commandParameter.TargetItems != null && i_commandParameter.TargetItems.Count == 1)
                {
                    IDtViewItemInfo targetInfo = i_commandParameter.TargetItems[0];
                    if (targetInfo != null)
                    {
                        if (targetInfo is CDtRecycleBin || targetInfo is CDtCategoryRecycleBin)
                        {
                            dropEffect = CDtDragAndDropCommandUtility.UpdateEffects(this.LogicViewModel, i_commandParameter, targetInfo);
                        }
                    }
                }
                // The requested effect must be fully contained. Example: a single cabinet drag
                // allows only Copy, so a Move request gives Copy & Move = None and false, while
                // Copy|Move passes either request.
                if ((dropEffect & i_contextMenuEffect) == i_contextMenuEffect)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// ドラッグイベント(DragContinue)の実行の。(ファイルリストからの左ボタンドラッグの場合)
        /// </summary>
        /// <param name="i_parent">ドラッグアイテムの親ツリー</param>
        /// <param name="i_e">ドラッグイベント</param>
        /// <param name="i_onBrowser">カーソルがブラウザ上にある場合はtrue</param>
        /// <param name="i_onEditor">カーソルが編集屋上にある場合はtrue</param>
        /// <param name="i_onPrinterMonitor">カーソルが印刷屋上にある場合はtrue</param>
        /// <param name="i_currentProcessName">現在ドラッグを実行しているプロセス名</param>
        private void queryContinueLeftClickDrag(CDtTreeItemViewModel i_parent, QueryContinueDragEventArgs i_e, bool i_onBrowser, bool i_onEditor, bool i_onPrinterMonitor, string i_currentProcessName)
        {
            // No button click drop
            if (!i_onBrowser)
            {
                // ドロップ先がブラウザ以外では、コピー以外は不可
                if ((this.LogicViewModel.LogicStatus.FeedBackEffects & DragDropEffects.Copy) != DragDropEffects.Copy)
                {
                    // ドロップ不可エフェクトにして、処理終了
                    i_e.Action = DragAction.Cancel;
                    // An outside target without the Copy bit in the last feedback is cancelled.
                    // Example: feedback Move only gives Move & Copy = None and the drag ends here.
                    i_e.Handled = true;
                    return;
                }

                // For check verify
                CDtFileFolderCommandUtility.ExecuteBackgroundWorker(
                    (sender, e) =>
                    {
                        // Outside this process the copy runs on a background worker: editor and
                        // printer monitor targets go through downloadTemporaryFile, and any other
                        // outside target gets a copy with download on and folder import off.
                        if (i_onPrinterMonitor || i_onEditor)
                        {
                            this.downloadTemporaryFile(i_parent, i_onPrinterMonitor, i_onEditor);
                        }
                        else
                        {
                            // External operation (doDownload = true, isFolderImport = false)
                            this.setTemporaryFile(i_parent, true, false);
                        }
                    },
                    this.LogicViewModel.Agent.OwnerWindow);

                i_e.Action = DragAction.Drop;
                i_e.Handled = true;
            }
            // マウスのカーソルがブラウザ上にある場合
            else
            {
                // Over this process's window the drag arguments are left untouched; the copy runs
                // only if ExistsProcessAtCursor reports false, on the calling thread with download
                // off.
                this.LogicViewModel.LogicStatus.MouseCursorProcessType |= DtMouseCursorProcessTypes.Browser;

                // プロジェクト屋や編集屋上でない場合、自分がアクティブになった時点でファイルの取り寄せを実行する。
                if (!CDtShellApiConstants.ExistsProcessAtCursor(i_currentProcessName))
                {
                    // チェックされていないファイルもドラッグに含めるため
                    this.LogicViewModel.LogicStatus.IsUnEmphasisFiles = true;

                    // 外部操作 -無期限退避-
                    this.setTemporaryFile(i_parent, false, false);
                }
            }
        }

        /// <summary>
        /// 外部操作 -ダウンロードカーソル判定-
        /// </summary>
        /// <param name="i_parent">親ツリー</param>
        /// <param name="onPrinterMonitorProcess">印刷屋 =  true/false</param>
        /// <param name="onEditorProcess">編集屋 =  true/false</param>
        private void downloadTemporaryFile(CDtTreeItemViewModel i_parent, bool onPrinterMonitorProcess, bool onEditorProcess)
        {
            // 1.返信番号を利用した場合は、返信番号情報を、ソース先がルート配下の場合はプロトコルの情報を含んだXMLを作成する
            if (onPrinterMonitorProcess && !string.IsNullOrEmpty(this.LogicViewModel.LogicStatus.ReplyNumberXmlPath))
            {
                // Both callers run this on a background worker; the reply-number XML is written
                // only for the printer monitor and only when drag start stored a path.
                this.createReplyNumberXmlFile(i_parent);
            }

            if (onEditorProcess)
            {
                // The editor takes precedence when both flags are true; both targets include
                // unchecked files and copy with download and folder import on, differing only in
                // the cursor flag.
                this.LogicViewModel.LogicStatus.MouseCursorProcessType |= DtMouseCursorProcessTypes.Federal;
                this.LogicViewModel.LogicStatus.IsUnEmphasisFiles = true; // チェックされていないファイルもドラッグに含める
                this.setTemporaryFile(i_parent, true, true); // 外部操作 -期間限定退避-
            }
            else if (onPrinterMonitorProcess)
            {
                this.LogicViewModel.LogicStatus.MouseCursorProcessType |= DtMouseCursorProcessTypes.SummaryTarget;
                this.LogicViewModel.LogicStatus.IsUnEmphasisFiles = true; // チェックされていないファイルもドラッグに含める
                this.setTemporaryFile(i_parent, true, true); // 外部操作 -期間限定退避-
            }
        }

        /// <summary>
        /// ここからはテンポラリファイル配置処理
        /// </summary>
        /// <param name="i_directoryItem">対象ノード</param>
        /// <param name="i_isFolderImport">フォルダインポートかどうか</param>
        private void setTemporaryFile(CDtTreeItemViewModel i_directoryItem, bool i_isFolderImport)
        {
            try
            {
                // Copies the tree node itself rather than the list of dropped items, and stores
                // the result in OuterDropResult for getDataObjectExFileDataList to read.
                this.LogicViewModel.LogicStatus.OuterDropResult = CDtCabinetFileCacheManager.SetTemporaryFile(i_directoryItem, this.LogicViewModel.LogicStatus.IsIncludeIweAtDrag, i_isFolderImport, this.LogicViewModel);

                // カテゴリ情報を退避しておく
                if (this.LogicViewModel.LogicStatus.OuterDropResult.Result == DtResultType.Success
                        && i_directoryItem.LogicalRootNode != null)
                {
                    // On success the logical root item is kept as DetailData;
                    // getDataObjectExFileDataList accepts it only when it is a category.
                    this.LogicViewModel.LogicStatus.OuterDropResult.DetailData = i_directoryItem.LogicalRootNode.ViewItem;
                }
            }
            catch (WebException exception)
            {
                // Web, access and not-supported errors are only logged and leave OuterDropResult
                // as it was.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                // Only a disk-full IOException becomes a Cancel result with message data; other IO
                // errors are only logged.
                if (CDtExceptionUtility.IsDiskFullError(exception))
                {
                    this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                    this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                    this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0167", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                }
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_BSR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (NotSupportedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CIwException exception)
            {
                // Unauthorized access, disk full and invalid item name exceptions each become a
                // Cancel result carrying message data; other CIwException types are only logged.
                CDtDefines.Logger.LogErrorException(exception);

                if (exception is CDtUnauthorizedAccessException)
                {
                    this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                    this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                    this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData
                            = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_directoryItem), CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                else if (exception is CDtDiskFullException)
                {
                    this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                    this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                    this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                else
                {
                    CDtInvalidItemNameException invalidItemNameException = exception as CDtInvalidItemNameException;
                    if (invalidItemNameException != null)
                    {
                        this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                        this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                        this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData = invalidItemNameException.DisplayMessageData;
                    }
                }
            }
        }

        /// <summary>
        /// ここからはテンポラリファイル配置処理
        /// </summary>
        /// <param name="i_parent">親ノード</param>
        private void setTemporaryFile(CDtTreeItemViewModel i_parent, bool i_doDownload, bool i_isFolderImport)
        {
            // Returns without touching OuterDropResult when no drop items were stored at drag
            // start.
            if (this.LogicViewModel.LogicStatus.FileListViewDropItems == null)
            {
                return;
            }

            // 一時フォルダに退避および ～DragDrop Files～ の記述 (処理が完了するまで待つ)
            try
            {
                // Copies the stored drop items relative to the parent; download and folder import
                // come from the caller, and IsIncludeIweAtDrag and UseSummary come from
                // LogicStatus as set at drag start and during the continue checks.
                this.LogicViewModel.LogicStatus.OuterDropResult = CDtCabinetFileCacheManager.SetTemporaryFile(this.LogicViewModel.LogicStatus.FileListViewDropItems, i_parent, this.LogicViewModel.LogicStatus.IsIncludeIweAtDrag, i_doDownload, i_isFolderImport, this.LogicViewModel.LogicStatus.UseSummary, this.LogicViewModel);

                // カテゴリ情報を退避しておく
                if (this.LogicViewModel.LogicStatus.OuterDropResult.Result == DtResultType.Success
                        && i_parent.LogicalRootNode != null)
                {
                    this.LogicViewModel.LogicStatus.OuterDropResult.DetailData = i_parent.LogicalRootNode.ViewItem;
                }
            }
            catch (WebException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                // Error handling matches the node overload, except for the error code keys used
                // with the disk-full and out-of-memory messages.
                if (CDtExceptionUtility.IsDiskFullError(exception))
                {
                    this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                    this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                    this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0167", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
                }
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_BSR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (NotSupportedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                if (exception is CDtUnauthorizedAccessException)
                {
                    this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                    this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                    this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData
                            = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_parent), CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                else if (exception is CDtDiskFullException)
                {
                    this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                    this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                    this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                else
                {
                    CDtInvalidItemNameException invalidItemNameException = exception as CDtInvalidItemNameException;
                    if (invalidItemNameException != null)
                    {
                        this.LogicViewModel.LogicStatus.OuterDropResult = new CDtResultData();
                        this.LogicViewModel.LogicStatus.OuterDropResult.Result = DtResultType.Cancel;
                        this.LogicViewModel.LogicStatus.OuterDropResult.ErrorMessageData = invalidItemNameException.DisplayMessageData;
                    }
                }
            }
        }

        /// <summary>
        /// 返信番号を利用した外部ドロップ用に返信番号XMLを作成します
        /// </summary>
        /// <param name="i_parent">親ノード</param>
        private void createReplyNumberXmlFile(CDtTreeItemViewModel i_parent)
        {
            // The logical root cabinet is the default; a cabinet among the drop items replaces it,
            // the last one winning.
            CDtCabinet logicalCabinet = null;
            if (i_parent.LogicalRootNode != null)
            {
                logicalCabinet = i_parent.LogicalRootNode.ViewItem as CDtCabinet;
            }

            IList<IDtViewItemInfo> targetItems = new List<IDtViewItemInfo>();
            foreach(IDtViewItemInfo viewItem in this.LogicViewModel.LogicStatus.FileListViewDropItems)
            {
                // Only exact file and folder wrappers and exact cabinets are sent; other item
                // types are left out of the XML.
                if (viewItem.GetType().Equals(typeof(CDtFileItemWrapper)) || viewItem.GetType().Equals(typeof(CDtFolderItemWrapper)))
                {
                    targetItems.Add(viewItem);
                }
                else if (viewItem.GetType().Equals(typeof(CDtCabinet)))
                {
                    logicalCabinet = viewItem as CDtCabinet;
                    targetItems.Add(viewItem);
                }
            }

            // ファイルリストの条件を満たしていない場合は null がかえってくるので、この場合は一時フォルダへのファイル登録は行わない。
            if (logicalCabinet != null)
            {
                try
                {
                    // The current ReplyNumberXmlPath is passed in and the returned path replaces
                    // it; on a CIwException the old path stays and the error is only logged.
                    this.LogicViewModel.LogicStatus.ReplyNumberXmlPath = CDtReplyNumberCommon.CreateReplyNumberXml(logicalCabinet, this.LogicViewModel.CabinetPlugInDataManager, targetItems, this.LogicViewModel, this.LogicViewModel.LogicStatus.ReplyNumberXmlPath, true, this.LogicViewModel.LogicStatus.IsIncludeIweAtDrag, null);
                }
                catch (CIwException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
            }
        }

        #endregion
    }
 }
