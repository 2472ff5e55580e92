/*
 * Copies items inside one cabinet in the background. An item whose parent is the destination
 * folder is duplicated there under a numbered or importer-chosen name, and any other item is
 * pasted into the destination as a copy. Settings arrive through a constructor or the
 * RunWorkerArgument setter; Execute wires the worker events, snapshots focus and selection in
 * PreExecute and starts the worker. CheckMultipleFileFolders merges, sorts and classifies the
 * clipboard items into m_innerCopyItemDictionary, which PasteMain needs before it can dispatch
 * each kind to the category or cabinet helpers or to the batch paste PasteFileFolder. The created
 * locations and the item-to-data pairs collected along the way drive the view refresh, the tree
 * insertion and the document monitor update, and RestoreFileListView puts the earlier selection
 * back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイル内部複製コマンド
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtFileInnerCopyCommand : CDtFileCopyPasteCommandBase, IDtBrowserBackgroundWorker
    {
        #region フィールドの定義

        /// <summary>
        /// 内部複製の種類
        /// </summary>
        enum DtInnerCopyType
        {
            /// <summary>
            /// 同一フォルダへの複製
            /// </summary>
            Replication,

            /// <summary>
            /// 別のフォルダへの複写。ペースト処理として動作する。
            /// </summary>
            Copy,
        }

        #region フィールド

        // プレビュー取り消し実行フラグ
        bool m_isCancelPreviewFlag = false;

        // 操作前の選択行状態
        Collection<IDtViewItemInfo> m_beforeSelectedItems;

        // ファイルリストにフォーカスが当たっていたかのフラグ
        bool m_isFileListViewPaneFocused;

        // 内部複製操作用のマージ済みコピー項目リスト
        List<CDtCopyItemData> m_innerCopyItems;

        // コピー項目ごとの内部複製の種類
        Dictionary<CDtCopyItemData, DtInnerCopyType> m_innerCopyItemDictionary;

        // ツリーノードへのインサートの必要性判定フラグ
        bool? m_isInsertItems = null;

        #endregion

        #region 定数

        /// <summary>
        /// 表示先移動時　引数総数
        /// </summary>
        protected const int OUTPUTBAR_INNERCOPY_ARGUMENT_NUM = 11;

        /// <summary>
        /// Categoryインポータ
        /// </summary>
        CDtCategoryImporter m_categoryImporter;

        #endregion

        #endregion

        #region プロパティの定義

        /// <summary>
        /// UIスレッドからBackgroundWorkerに渡す引数を取得、または設定します。
        /// </summary>
        public Object RunWorkerArgument
        {
            // The getter always returns null; the argument only takes effect through the setter,
            // which unpacks it into the command's properties.
            get
            {
                return null;
            }

            set
            {
                // The value must be an object array of exactly OUTPUTBAR_INNERCOPY_ARGUMENT_NUM
                // (11) elements. Null, a non-array or an array of any other length is ignored
                // without error, and every property keeps its previous value.
                object[] args = value as object[];
                if (null != args
                    && args.Length == OUTPUTBAR_INNERCOPY_ARGUMENT_NUM)
                {
                    // Positional layout: 0 clipboard data, 1 owner window, 2 destination tree
                    // node, 3 to 6 and 10 booleans, 7 to 9 strings. The as-casts give null on a
                    // wrong type, while the (bool) unboxing casts throw InvalidCastException for a
                    // non-bool element and NullReferenceException for a null one.
                    this.ClipboardData = args[0] as CDtClipboardData;
                    this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(args[1] as Window);
                    this.NavigationTreeItem = args[2] as CDtTreeItemViewModel;
                    // Element 2 must be a non-null CDtTreeItemViewModel, because it is
                    // dereferenced here without a check; the view item list of its child nodes
                    // becomes the list that later view updates work on.
                    this.ViewItemInfoList = this.NavigationTreeItem.ChildNodes.ViewItemInfoList;
                    // The cabinet is taken from the logical root's view item only when the node
                    // has a logical root; otherwise Cabinet keeps the value it already had. A
                    // logical root whose view item is not a CDtCabinet sets Cabinet to null.
                    if (null != this.NavigationTreeItem.LogicalRootNode)
                    {
                        //論理ルートの場合は、キャビネットを取得する
                        this.Cabinet = this.NavigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                    }

                    // RootNode is assigned the same way, only when the node has a root, and
                    // becomes null if that root's view item is not an IDtRootItemInfo.
                    if (null != this.NavigationTreeItem.RootNode)
                    {
                        //ルート
                        this.RootNode = this.NavigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;
                    }
                    // The paste destination is the navigation node's own view item. Execute uses
                    // it to stop listing work on that folder, and the same-folder duplicate builds
                    // its numbered candidates from it.
                    this.PasteFolderItem = this.NavigationTreeItem.ViewItem;
                    this.IsSelectTargetItems = (bool)args[3];
                    this.IsFileNameChange = (bool)args[4];
                    this.IsUseBaseFileName = (bool)args[5];
                    this.IsUseUserInput = (bool)args[6];
                    this.FileNameFormat = args[7] as string;
                    this.DisplayFolderPath = args[8] as string;
                    this.ButtonID = args[9] as string;
                    this.IsRename = (bool)args[10];
                    // The thumbnail request is derived from the agent once here and then passed to
                    // every UpdateViewItemInfoList call during the paste.
                    this.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(LogicViewModel.Agent);

                    // The progress dialog is created before the worker runs, because the category
                    // importer and the file-kind checks on duplicates receive it as their owner
                    // window.
                    ProgressDialog = this.GetCopyOrMoveDialog();

                    // Set last, so it is only ever turned on when the whole argument array was
                    // accepted.
                    this.IsActionFolder = true;
                }
            }
        }

        /// <summary>
        /// メインウィンドウのBackgroundWorkerを取得します。
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            // Exposes the same worker that Execute subscribes to and starts, and whose
            // CancellationPending the copy loops poll between items.
            get { return Worker; }
        }

        #endregion

        #region フィールドの定義

        /// <summary>
        /// ペースト後のユニークアドレスのリスト
        /// </summary>
        private List<string> m_innerCopyItemsPathList = new List<string>();

        /// <summary>
        /// ペーストしたItemとそのCopyData結び付けディクショナリ
        /// </summary>
        private Dictionary<CDtItem, CDtCopyItemData> m_innerCopyItemsCopyDataDictionary = new Dictionary<CDtItem, CDtCopyItemData>();

        #endregion

        #region コンストラクタの定義

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileInnerCopyCommand()
            : base()
        {
            // Parameterless form for when the settings arrive later through RunWorkerArgument; it
            // only resets the preview-cancel flag.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // RestoreFileListView reads this flag to decide whether a matching pre-paste item
                // must be unselected; it starts false and only the file overwrite path sets it.
                this.m_isCancelPreviewFlag = false;
            }
            finally
            {
                // The end entry is written in finally, so it is logged even when the body throws;
                // every method in this class follows the same start and end pattern.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層ViewModel</param>
        /// <param name="i_commandParameter">ロジック層向けコマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">ペースト先フォルダのツリーノード</param>
        /// <param name="i_clipboardData">クリップボード情報</param>
        /// <param name="i_isSelectTargetItems">ペースト対象選択フラグ</param>
        public CDtFileInnerCopyCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtClipboardData i_clipboardData, bool i_isSelectTargetItems)
            : base(
                  i_logicViewModel,
                  i_commandParameter,
                  i_parentNavigationTreeItem,
                  i_clipboardData)
        {
            // Takes the destination node and the clipboard data directly through the base
            // constructor. The selection flag passed here is not final: PreExecute replaces it
            // according to the selection at run time.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                this.m_isCancelPreviewFlag = false;
                this.IsSelectTargetItems = i_isSelectTargetItems;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        #region メソッドの定義

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            // Each call attaches the three worker handlers again, so one instance should be
            // executed only once; attaching before RunWorkerAsync ensures no worker event is
            // raised before a handler is listening.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                Worker.ProgressChanged += new ProgressChangedEventHandler(PasteBaseWorkerRunWorkerProgressChangedEventHandler);
                Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PasteBaseWorkerRunWorkerCompletedEventHandler);
                // DoWork runs on a thread-pool thread, while ProgressChanged and
                // RunWorkerCompleted are raised through the synchronization context of the thread
                // that started the worker, such as the WPF dispatcher.
                Worker.DoWork += new DoWorkEventHandler(DoPasteFileWorkEventHandler);

                // PreExecute runs synchronously here, before the worker starts, so the focus and
                // selection snapshot reflects the moment the command began rather than any state
                // changed by the paste.
                this.PreExecute();

                // 実行中の一覧取得処理を中止する
                LogicViewModel.ActionCommandInvoker.CancelExecutingListGetActionCommand(PasteFolderItem);

                // 開始
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// 処理実行前の処理
        /// </summary>
        protected override void PreExecute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("PreExecute"));

                // ファイル一覧ファイルリストビューペインにフォーカスが当たっているか
                this.m_isFileListViewPaneFocused = false;
                // Focus is remembered so that RestoreFileListView can give it back to the file
                // list after the paste, and only if something is selected at that point.
                if (DtPaneType.FileList.Equals(LogicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    this.m_isFileListViewPaneFocused = true;
                }
                // 選択行状態のバックアップ
                this.m_beforeSelectedItems = new Collection<IDtViewItemInfo>();
                // The selected items are copied into a new collection rather than kept by
                // reference, so later changes to the browser's live selection leave this snapshot
                // unchanged.
                foreach (IDtViewItemInfo selectedItem in LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
                {
                    m_beforeSelectedItems.Add(selectedItem);
                }

                // ペースト対象選択フラグ
                if (!IsSelectTargetItems)
                {
                    // フラグOFFで、選択項目がなかったらON
                    if (0 == m_beforeSelectedItems.Count)
                    {
                        // Net effect of both branches: IsSelectTargetItems ends up true exactly
                        // when nothing was selected before the paste, whatever value came in. For
                        // example, false with 0 selected becomes true, true with 3 selected
                        // becomes false, and false with 2 selected stays false.
                        IsSelectTargetItems = true;
                    }
                }
                else
                {
                    // フラグONで、選択項目があったらOFF
                    if (0 != m_beforeSelectedItems.Count)
                    {
                        IsSelectTargetItems = false;
                    }
                }
                // The base preparation runs last, after the selection flag has been settled.
                base.PreExecute();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("PreExecute"));
            }
        }

        /// <summary>
        /// PasteFile、PasteFolderする項目に複数のファイルかフォルダが含まれているかの事前チェック
        /// </summary>
        /// <returns>処理結果データ</returns>
        protected override CDtResultData CheckMultipleFileFolders()
        {
            // Besides counting files and folders, this override prepares the whole copy: it
            // validates separators, merges and sorts the clipboard items and classifies each one,
            // storing m_innerCopyItems and m_innerCopyItemDictionary. PasteMain iterates that
            // dictionary, so this method must have run to its end first.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckMultipleFileFolders"));

                // The as-cast gives null when the clipboard list is not a List<CDtCopyItemData>;
                // the selected-item separator check is then skipped, but the merge below is still
                // called with that null.
                List<CDtCopyItemData> copyItemDataList = this.ClipboardData.CopyItemDataList as List<CDtCopyItemData>;
                CDtResultData result = new CDtResultData();

                // ドロップ先の項目の末尾セパレータチェック
                if ((null != this.NavigationTreeItem)
                    && (null != this.NavigationTreeItem.ViewItem)
                    && (null != this.NavigationTreeItem.ViewItem.Address))
                {
                    // Checked only when the destination node has a view item with an address. A
                    // failing check returns at once, before any classification, so
                    // m_innerCopyItemDictionary keeps its earlier value, which is null on a fresh
                    // instance.
                    result = CDtCabinetCommandUtility.CheckFilePathEndsWithSeparator(this.NavigationTreeItem.ViewItem);
                    if (!DtResultType.Success.Equals(result.Result))
                    {
                        return result;
                    }
                }

                // 選択項目の末尾セパレータチェック
                if (null != copyItemDataList)
                {
                    // Same early return for the copied items: one item whose path fails the
                    // trailing separator check stops the whole preparation with that result.
                    result = CDtCabinetCommandUtility.CheckSelectedItemEndsWithSeparator(copyItemDataList);
                    if (!DtResultType.Success.Equals(result.Result))
                    {
                        return result;
                    }
                }

                // コピー移動用共通処理にてクリップボードをマージ
                this.m_innerCopyItems = CDtCopyMoveCommon.MergeCopyMoveData(copyItemDataList) as List<CDtCopyItemData>;

                // ソートを行う
                var sortedItems = CDtItemSortCommon.SortCopyItemDataList(m_innerCopyItems) as List<CDtCopyItemData>;

                // 内部複製の種類を判別する
                m_innerCopyItemDictionary = new Dictionary<CDtCopyItemData, DtInnerCopyType>();
                // Only items classified as Copy are gathered here, so same-folder duplicates never
                // count towards the plural file and folder flags.
                List<CDtCopyItemData> anotherFolderInnerCopyList = new List<CDtCopyItemData>();
                // Classification walks the sorted list, while m_innerCopyItems keeps the merged
                // list as returned by the merge; the batch paste in PasteMain and IsInsertItems
                // both use m_innerCopyItems.
                setInnerCopyItemDictionary(NavigationTreeItem, sortedItems, m_innerCopyItemDictionary, anotherFolderInnerCopyList);

                // 別のフォルダへ複写する項目の複数ファイル・フォルダチェック
                if (0 < anotherFolderInnerCopyList.Count)
                {
                    // The counts come back through the ref parameters of the base overload. A flag
                    // is only set, never cleared, and only when more than one file or folder is
                    // found: 2 files and 1 folder set IsFilePlural but leave IsFolderPlural alone.
                    int filesNum = 0;
                    int foldersNum = 0;
                    CheckMultipleFileFolders(anotherFolderInnerCopyList, ref filesNum, ref foldersNum);
                    if (1 < filesNum)
                    {
                        IsFilePlural = true;
                    }
                    if (1 < foldersNum)
                    {
                        IsFolderPlural = true;
                    }
                }

                // Reaching here means both separator checks passed or were skipped; the returned
                // result is the last check's result or the fresh object.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckMultipleFileFolders"));
            }
        }

        #region ペースト処理関連メソッド

        /// <summary>
        /// ペースト実行メインルーチン
        /// </summary>
        /// <returns>処理結果データ</returns>
        protected override CDtResultData PasteMain()
        {
            // Walks every classified item. Replication items are duplicated one at a time with the
            // category or cabinet helper, and the loop stops at the first Break. A Copy item
            // either pastes only itself when the drag came from the search window, or hands the
            // whole merged list to PasteFileFolder and ends the loop.
            CDtResultData result = new CDtResultData();
            DtResultLoopType loopResult = DtResultLoopType.Proceed;

            // A drag from the search window changes both how Copy items are pasted here and
            // whether IsInsertItems allows a tree insertion.
            bool isOutSideWindowDrag = false;

            // クリップドロップ
            if (null != ClipboardData)
            {
                if (ClipboardData.DragSourceType.Equals(DtDragSourceType.SearchWindow))
                {
                    isOutSideWindowDrag = true;
                }
            }

            // 内部複製の種類により、処理分岐する
            foreach (CDtCopyItemData data in m_innerCopyItemDictionary.Keys)
            {
                // The helpers for Replication write any failure into the shared result and return
                // Break; their Proceed lets the loop continue to the next item.
                if (DtInnerCopyType.Replication.Equals(m_innerCopyItemDictionary[data]))
                {
                    // 同一フォルダへの複製
                    if (this.Cabinet.IsThereforeLibrary)
                    {
                        // Category
                        loopResult = innerCopySameFolderToCategory(data, result);
                    }
                    else
                    {
                        // Cabinet
                        loopResult = innerCopySameFolderToCabinet(data, result);
                    }
                }
                else
                {
                    // 別のフォルダへの複写
                    if (isOutSideWindowDrag)
                    {
                        // １件ずつペーストする
                        List<CDtCopyItemData> innerCopyItems = new List<CDtCopyItemData>();
                        // A one-element list keeps PasteFileFolder to this item alone, so items
                        // dragged from the search window are pasted and checked one by one.
                        innerCopyItems.Add(data);

                        // The returned object replaces the shared result, so the outcome of this
                        // paste overwrites whatever an earlier item left. Any non-success result
                        // ends the loop and leaves the later items unprocessed.
                        result = PasteFileFolder(innerCopyItems, 0, false);
                        if (!DtResultType.Success.Equals(result.Result))
                        {
                            break;
                        }
                    }
                    else
                    {
                        // 全項目をまとめてペーストする
                        result = PasteFileFolder(m_innerCopyItems, 0, false);

                        // まとめてペーストしたため終了
                        loopResult = DtResultLoopType.Break;
                    }
                }

                // Break comes from a failed, cancelled or skipped duplicate, or from the batch
                // paste, which already received every merged item, so no remaining key may be
                // processed again.
                if (DtResultLoopType.Break.Equals(loopResult))
                {
                    break;
                }
                // Cancellation is only checked after an item finishes; setting Cancel here
                // overrides whatever the last item reported.
                if (Worker.CancellationPending)
                {
                    result.Result = DtResultType.Cancel;
                    break;
                }
            }

            // ペーストにより新規アイテム追加
            bool insertItems = IsInsertItems();
            // IsInsertItems is called before the test, so its decision and TargetInsertItem are
            // cached even when the dictionary already has entries. The dictionary is filled only
            // by the two same-folder duplicate helpers.
            if (m_innerCopyItemsCopyDataDictionary.Count > 0 || insertItems)
            {
                UpdateViewItemInfoList(m_innerCopyItemsCopyDataDictionary, ThumbnailsRequest, result);
            }

            // ドキュメント監視対象更新
            if (0 < m_innerCopyItemsPathList.Count)
            {
                // The monitor receives every destination collected during the run: same-folder
                // duplicates from both helpers and files pasted through PasteFile. PasteFolder
                // adds nothing to this list, and an empty list skips the update.
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(LogicViewModel, CommandParameter.BrowserType, m_innerCopyItemsPathList, DtNewArrivalUpdateDataTypes.Add);
            }

            // The result is the last item's outcome or the cancellation, possibly adjusted by the
            // view update above, which receives the same object.
            return result;
        }

        /// <summary>
        /// ペースト実行メインルーチンの１つ（CopyItemData単体の場合）
        /// </summary>
        /// <param name="i_copyItemData">処理対象CopyItemData</param>
        /// <param name="i_hierarchical">階層数</param>
        /// <param name="i_isFolderOverwriteConfirm">フォルダ上書き確認ダイアログのYesNo判定</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>制御判定</returns>
        protected override DtResultLoopType PasteFile(CDtCopyItemData i_copyItemData, int i_hierarchical, bool i_isFolderOverwriteConfirm, CDtResultData io_resultData)
        {
            // Pastes one file for the Copy case. It resolves the destination with GetDestItem,
            // applies name checks when file name change is on, lets the category or cabinet helper
            // copy it, and on Proceed refreshes the view item and records the location for the
            // monitor.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFile"));

                // A null argument is handed to ValidateArgument, and its return value replaces the
                // argument; the method only continues if that helper supplies an object.
                if (null == i_copyItemData)
                {
                    i_copyItemData = CDtBrowserUtility.ValidateArgument<CDtCopyItemData>(i_copyItemData, "i_copyItemData");
                }

                if (null == io_resultData)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // ペースト先アイテム取得
                CDtItem dropTargetItem = GetDestItem(i_copyItemData.FilePath, 0, DtItemType.FILE);
                // With file name change on, a missing destination cancels the whole run. A
                // destination named like the recycle bin or like the configuration file stops it
                // with that check's failure result.
                if (IsFileNameChange)
                {
                    if (null == dropTargetItem)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    // ファイル名変更時、ごみ箱と設定ファイルの名前は操作対象外
                    CDtResultData result = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(dropTargetItem.Location));
                    // Only a Failure result stops the copy here; any other result type from the
                    // name check lets it continue.
                    if (DtResultType.Failure.Equals(result.Result))
                    {
                        io_resultData.SetResultData(result);
                        return DtResultLoopType.Break;
                    }
                    CDtResultData configFileCheckResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(dropTargetItem.Location, dropTargetItem.FileType);
                    if (DtResultType.Failure.Equals(configFileCheckResult.Result))
                    {
                        io_resultData.SetResultData(configFileCheckResult);
                        return DtResultLoopType.Break;
                    }
                }

                DtResultLoopType loopResult = DtResultLoopType.Proceed;
                // Both helpers may replace dropTargetItem through the ref argument: the category
                // importer chooses the destination itself, and the cabinet helper may rename it.
                // The variable afterwards holds the item actually written.
                if (this.Cabinet.IsThereforeLibrary)
                {
                    // Category
                    loopResult = innerCopySingleFileToCategory(i_copyItemData, ref dropTargetItem, io_resultData);
                }
                else
                {
                    // Cabinet
                    loopResult = innerCopySingleFileToCabinet(i_copyItemData, ref dropTargetItem, i_isFolderOverwriteConfirm, io_resultData);
                }

                // The view item is refreshed from dropTargetItem after the copy, so it shows any
                // name that the copy step chose.
                if (DtResultLoopType.Proceed.Equals(loopResult))
                {
                    // ViewItem情報更新
                    CDtResultData result = this.UpdateViewItemInfoList(dropTargetItem, ThumbnailsRequest, i_copyItemData);
                    // Only a Proceed result records the location for the monitor, so skipped
                    // entries are not reported.
                    io_resultData.SetResultData(result);

                    // ペースト後のユニークアドレスを追加
                    m_innerCopyItemsPathList.Add(dropTargetItem.Location);
                }

                return loopResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFile"));
            }
        }

        /// <summary>
        /// ペースト実行メインルーチンの１つ（CopyItemData単体の場合）
        /// </summary>
        /// <param name="i_copyItemData">処理対象CopyItemData</param>
        /// <param name="i_hierarchical">階層数</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <param name="io_isFolderOverwriteConfirm">フォルダ上書き確認ダイアログのYesNo判定</param>
        /// <returns>制御判定</returns>
        protected override DtResultLoopType PasteFolder(CDtCopyItemData i_copyItemData, int i_hierarchical, CDtResultData io_resultData, ref bool io_isFolderOverwriteConfirm)
        {
            // Folder counterpart of PasteFile for the Copy case. Unlike PasteFile, it applies no
            // recycle-bin or configuration-file name checks, uses the cabinet copy even for a
            // category, and records no location for the monitor. The overwrite flag is passed by
            // reference, so an answer given during the copy reaches the caller.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFolder"));

                if (null == i_copyItemData)
                {
                    i_copyItemData = CDtBrowserUtility.ValidateArgument<CDtCopyItemData>(i_copyItemData, "i_copyItemData");
                }

                if (null == io_resultData)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // ペースト先アイテム取得
                CDtItem dropTargetItem = GetDestItem(i_copyItemData.FilePath, 0, DtItemType.FOLDER);

                // フォルダ複写
                DtResultLoopType loopResult = innerCopyFolder(i_copyItemData, ref dropTargetItem, io_resultData, ref io_isFolderOverwriteConfirm);
                // As with files, only Proceed refreshes the view, using the destination as
                // innerCopyFolder may have renamed or replaced it.
                if (DtResultLoopType.Proceed.Equals(loopResult))
                {
                    // ViewItem情報更新
                    io_resultData.SetResultData(this.UpdateViewItemInfoList(dropTargetItem, ThumbnailsRequest, i_copyItemData));
                }

                return loopResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFolder"));
            }
        }

        #endregion

        /// <summary>
        /// ファイルビューを戻す処理
        /// </summary>
        protected override void RestoreFileListView()
        {
            // Restores the pre-paste selection. A saved item that is already selected is kept; one
            // that is not is looked up in the current file list and added, and saved items no
            // longer listed are dropped. Focus then returns to the file list if it had it before
            // and something is selected.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RestoreFileListView"));

                if (null != m_beforeSelectedItems)
                {
                    // ファイル一覧情報の再選択
                    Collection<IDtViewItemInfo> selectedFileListItems = LogicViewModel.Agent.Browser.Status.SelectedFileListItems;
                    foreach (IDtViewItemInfo beforeSelectedItem in m_beforeSelectedItems)
                    {
                        bool isExistItem = false;
                        foreach (IDtViewItemInfo selectedItem in selectedFileListItems)
                        {
                            if (selectedItem.EqualsItem(beforeSelectedItem))
                            {
                                // After a cancelled preview, the matching item is removed and the
                                // whole list unselected, and isExistItem stays false, so the
                                // lookup below can add the item back from the file list. The break
                                // right after Remove matters, because enumerating a collection
                                // after changing it throws InvalidOperationException.
                                if (m_isCancelPreviewFlag)
                                {
                                    selectedFileListItems.Remove(selectedItem);
                                    CDtLogicViewModelUtility.UnselectAllFileList(LogicViewModel.Agent.Browser);
                                    break;
                                }
                                // 操作前の選択行状態と同じであれば再選択
                                isExistItem = true;
                                break;
                            }
                        }
                        if (isExistItem == false)
                        {
                            foreach (IDtViewItemInfo fileListItem in LogicViewModel.Agent.Browser.Status.FileListItems)
                            {
                                if (fileListItem.EqualsItem(beforeSelectedItem))
                                {
                                    selectedFileListItems.Add(fileListItem);
                                    break;
                                }
                            }
                        }
                    }
                    // The rebuilt collection is handed back to the browser status explicitly
                    // rather than relying on the changes made to it above.
                    LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(selectedFileListItems);
                }

                if (m_isFileListViewPaneFocused)
                {
                    System.Collections.IList selectedFileListItems = LogicViewModel.Agent.Browser.Status.SelectedFileListItems;
                    // Both conditions are needed: focus only moves back when the file list had it
                    // before the paste and the selection is non-empty now.
                    if (selectedFileListItems != null && selectedFileListItems.Count != 0)
                    {
                        CDtLogicViewModelUtility.SetCurrentPane(LogicViewModel.Agent, DtPaneType.FileList);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RestoreFileListView"));
            }
        }

        /// <summary>
        /// コマンドが利用可能かどうか判定して処理結果データとして返却する
        /// </summary>
        /// <returns>処理結果データ</returns>
        protected override CDtResultData CheckCapability()
        {
            // Succeeds unless a cabinet is set and reports that it cannot inner-copy; with no
            // cabinet the command counts as available. The failure is Information level, with
            // message MG_FLV_0276 and the error code property 103.
            CDtResultData result = new CDtResultData(DtResultType.Success);

            if (null != this.Cabinet)
            {
                if (!this.Cabinet.CanInnerCopy)
                {
                    result.Result = DtResultType.Failure;
                    result.ErrorType = DtResultErrorType.Information;
                    string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("103");
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0276", errorCode);
                }
            }

            return result;
        }

        /// <summary>
        /// 更新情報を取得する
        /// </summary>
        /// <param name="i_destCabinet">ペースト先のキャビネット情報</param>
        /// <param name="i_copyItemData">コピー元情報</param>
        /// <param name="i_destItem">コピー先の情報</param>
        /// <param name="i_thumbnailsRequest">取得する情報の条件</param>
        /// <returns>更新情報</returns>
        protected override CDtItem GetUpdateItem(CDtCabinet i_destCabinet, CDtCopyItemData i_copyItemData, CDtItem i_destItem, CDtThumbnailsRequest i_thumbnailsRequest)
        {
            CDtItem updateItem = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetUpdateItem"));

                // 追加した対象のアイテムを取得する
                updateItem = CDtCabinetCommandUtility.GetUpdateItem(this.LogicViewModel,
                                                     i_destCabinet,
                                                     i_destCabinet,
                                                     i_copyItemData,
                                                     i_destItem,
                                                     i_thumbnailsRequest,
                                                     true);
                if (null == updateItem)
                {
                    // 親クラスで取得する
                    updateItem = base.GetUpdateItem(i_destCabinet, i_copyItemData, i_destItem, i_thumbnailsRequest);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetUpdateItem"));
            }

            return updateItem;
        }

        /// <summary>
        /// ペースト処理終了後に、ツリーノードのインサートの必要性判定
        /// </summary>
        /// <returns>判定結果(true:インサート必要、false:インサート不要)</returns>
        protected override bool IsInsertItems()
        {
            // The decision is computed once and cached in the nullable m_isInsertItems, where null
            // means not yet decided. Only the first merged item is examined: insertion is wanted
            // when it is a same-folder duplicate and the drag did not come from the search window.
            if (m_isInsertItems == null)
            {
                bool isInsertItem = false;
                bool isOutSideWindowDrag = false;

                // クリップドロップ
                if (null != ClipboardData)
                {
                    if (ClipboardData.DragSourceType.Equals(DtDragSourceType.SearchWindow))
                    {
                        isOutSideWindowDrag = true;
                    }
                }

                // 同一フォルダへの複製の場合はインサートする
                if ((LogicViewModel != null) && (!isOutSideWindowDrag) &&
                    (m_innerCopyItemDictionary != null) && (this.m_innerCopyItems != null)
                    && (1 <= m_innerCopyItems.Count) && m_innerCopyItemDictionary.ContainsKey(m_innerCopyItems[0]))
                {
                    // Copy is only a fallback; ContainsKey above already guarantees that
                    // TryGetValue finds the key.
                    DtInnerCopyType innerCopyType = DtInnerCopyType.Copy;
                    m_innerCopyItemDictionary.TryGetValue(m_innerCopyItems[0], out innerCopyType);
                    if (DtInnerCopyType.Replication.Equals(innerCopyType))
                    {
                        isInsertItem = true;
                    }
                }

                m_isInsertItems = isInsertItem;
            }

            // Even with a cached true, a missing TargetInsertItem makes the file list be searched
            // for the row of the first merged item; if no row is found, insertion is switched off
            // for good.
            if ((m_isInsertItems == true) && (TargetInsertItem == null))
            {
                // Indexing [0] is valid here because m_isInsertItems only becomes true after the
                // merged list was seen to hold at least one item.
                var innerCopyItem = m_innerCopyItems[0];
                foreach (var fileListItem in LogicViewModel.Agent.Browser.Status.FileListItems)
                {
                    // A row matches only when its path equals the item's path ignoring case and
                    // its wrapper agrees with the kind: a file wrapper for a File item or a folder
                    // wrapper for a Folder item. A folder row with the same path as a File item is
                    // passed over and the search continues.
                    if (fileListItem.EqualsLocation(innerCopyItem.FilePath, System.StringComparison.OrdinalIgnoreCase))
                    {
                        // ファイルタイプの一致判定
                        if (!((fileListItem is CDtFileItemWrapper)
                            && (innerCopyItem.FileType.Equals(DtFileType.File))))
                        {
                            if (!((fileListItem is CDtFolderItemWrapper)
                                && (innerCopyItem.FileType.Equals(DtFileType.Folder))))
                            {
                                continue;
                            }
                        }

                        TargetInsertItem = fileListItem;

                        break;
                    }
                }

                if (TargetInsertItem == null)
                {
                    m_isInsertItems = false;
                }
            }

            return m_isInsertItems.Value;
        }

        /// <summary>
        /// ペースト処理終了後に、ツリーノードのインサート
        /// </summary>
        /// <param name="i_insertItems">インサートするアイテム</param>
        /// <param name="io_resultData">処理結果データ</param>
        protected override void InsertItems(IList<IDtViewItemInfo> i_insertItems, CDtResultData io_resultData)
        {
            // When the base insertion leaves TargetInsertItem null, the cached decision turns
            // false, so later IsInsertItems calls report no insertion without searching the file
            // list again.
            base.InsertItems(i_insertItems, io_resultData);

            if (TargetInsertItem == null)
            {
                m_isInsertItems = false;
            }
        }

        #region カテゴリ用メソッド

        /// <summary>
        /// カテゴリの同一フォルダへの内部複製
        /// </summary>
        /// <param name="i_copyItemData">処理対象CopyItemData</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>処理の継続状態</returns>
        private DtResultLoopType innerCopySameFolderToCategory(CDtCopyItemData i_copyItemData, CDtResultData io_resultData)
        {
            // Duplicates one item into its own folder of a category through the importer. It
            // returns Break on cancellation, on a skipped import or on any exception, each
            // exception type mapped to its own message. On success it records the new location and
            // maps the new item to its copy data for the view update in PasteMain.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySameFolderToCategory"));

                // キャンセル場合
                if (Worker.CancellationPending)
                {
                    // A pending cancellation returns Break without writing anything into
                    // io_resultData.
                    return DtResultLoopType.Break;
                }

                // プログレスダイアログ表示更新
                string innerCopyData = Cabinet.GetDisplayItemName(i_copyItemData.FilePath);
                this.Worker.ReportProgress(0, innerCopyData);

                // ソースアイテム生成
                string srcPath = i_copyItemData.FilePath;
                // The source is always built as a file here, whatever FileType the copy data
                // carries.
                DtItemType srcItemType = DtItemType.FILE;
                CDtItem srcItem = CDtCommonDataUtility.CreateItem(srcPath, srcItemType);

                // インポータは必要になった時点で生成する
                if (null == m_categoryImporter)
                {
                    // Created on first use and reused for every later item of this command, with
                    // the owner window's dispatcher and the progress dialog passed in. The as-cast
                    // gives null when the cabinet is not a CDtCategory.
                    m_categoryImporter = CDtCabinetCommandUtility.CreateCategoryImporter(Cabinet as CDtCategory,
                                                                                         LogicViewModel.Agent.OwnerWindow.Dispatcher,
                                                                                         new CDtBrowserDialogOwnerWindowInfo(this.ProgressDialog));
                }

                // インポート実行
                CDtItem destItem = m_categoryImporter.InnerCopy(srcItem);
                // A null result from the importer counts as a skip and is reported as Cancel,
                // which ends the whole loop in PasteMain rather than moving to the next item.
                if (null == destItem)
                {
                    // スキップ時
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }
                CDtDefines.Logger.LogComment(15u, "FileInnerCopy:{0} -> {1} at {2}",
                    srcItem.Location, destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySameFolderToCategory"));

                // The location goes to the monitor list, and the dictionary entry makes PasteMain
                // refresh the view; assigning by indexer replaces an equal key instead of throwing
                // as Add would.
                m_innerCopyItemsPathList.Add(destItem.Location);

                // ペーストしたItemとそのCopyData結び付けディクショナリ生成
                m_innerCopyItemsCopyDataDictionary[destItem] = i_copyItemData;

                return DtResultLoopType.Proceed;
            }
            catch (IOException ie)
            {
                // IOException maps to MG_FLV_0045 with error code property 102. The handlers for
                // name and length problems below mark the error as user level, while the IO, lock
                // and general handlers leave ErrorType as it was.
                CDtDefines.Logger.LogErrorException(ie);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ie, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("102"));
                return DtResultLoopType.Break;
            }
            catch (CDtInvalidItemNameException ine)
            {
                // 不正なアイテム名
                CDtDefines.Logger.LogErrorException(ine);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;  // ユーザレベルのエラー
                io_resultData.ErrorMessageData = ine.DisplayMessageData;
                return DtResultLoopType.Break;
            }
            catch (CDtAddressMaxLengthOverException amle)
            {
                // アドレスの最大長超過
                CDtDefines.Logger.LogErrorException(amle);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;  // ユーザレベルのエラー
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(amle, "MG_FLV_0046", amle.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(amle.HexadecimalErrorCode));
                return DtResultLoopType.Break;
            }
            catch (CDtTextMaxLengthOverException tmle)
            {
                CDtDefines.Logger.LogErrorException(tmle);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;  // ユーザレベルのエラー
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(tmle, "MG_FLV_0049", tmle.FolderNameMaxLength, tmle.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(tmle.HexadecimalErrorCode));
                return DtResultLoopType.Break;
            }
            catch (CDtDBLockedException dble)
            {
                // A locked database maps to MG_FLV_0185, with the error code looked up from the
                // exception's own return code.
                CDtDefines.Logger.LogErrorException(dble);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dble, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(dble._ReturnCode));
                return DtResultLoopType.Break;
            }
            catch (CIwException ex)
            {
                // CIwException and then Exception come last, because C# rejects a catch clause
                // placed after one for a base type; more specific exceptions must keep their
                // earlier handlers.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, io_resultData, Cabinet);
                return DtResultLoopType.Break;
            }
            catch (WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);
                // The helper fills io_resultData for web failures itself, so no Result is set
                // here.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, io_resultData, 3);
                return DtResultLoopType.Break;
            }
            catch (Exception ex)
            {
                // その他処理結果取得失敗
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                return DtResultLoopType.Break;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySameFolderToCategory"));
            }
        }

        /// <summary>
        /// カテゴリの別フォルダへの複写
        /// </summary>
        /// <param name="i_copyItemData">処理対象CopyItemData</param>
        /// <param name="io_destItem">コピー先アイテム</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>処理の継続状態</returns>
        private DtResultLoopType innerCopySingleFileToCategory(CDtCopyItemData i_copyItemData, ref CDtItem io_destItem, CDtResultData io_resultData)
        {
            try
            {
                // Copy-case counterpart for categories, called from PasteFile. It has no catch
                // clauses, so exceptions from the importer propagate to the caller, unlike the
                // same-folder method. The incoming io_destItem is not read: the importer chooses
                // the destination, and its result replaces the argument.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySingleFileToCategory"), "CopyItemData = {0}", i_copyItemData.ToString());

                // プログレスダイアログ表示更新
                string innerCopyData = Cabinet.GetDisplayItemName(i_copyItemData.FilePath);
                this.Worker.ReportProgress(0, innerCopyData);

                // ソースアイテム生成
                string srcPath = i_copyItemData.FilePath;
                DtItemType srcItemType = DtItemType.FILE;
                CDtItem srcItem = CDtCommonDataUtility.CreateItem(srcPath, srcItemType);

                // インポータは必要になった時点で生成する
                if (null == m_categoryImporter)
                {
                    // The same lazily created importer is shared with the same-folder method, so
                    // whichever runs first creates it.
                    m_categoryImporter = CDtCabinetCommandUtility.CreateCategoryImporter(Cabinet as CDtCategory,
                                                                                         LogicViewModel.Agent.OwnerWindow.Dispatcher,
                                                                                         new CDtBrowserDialogOwnerWindowInfo(this.ProgressDialog));
                }

                // インポート実行
                CDtItem destItem = m_categoryImporter.InnerCopy(srcItem);
                // As in the same-folder case, a null import is a skip reported as Cancel with
                // Break.
                if (null == destItem)
                {
                    // スキップ時
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }
                io_destItem = destItem;
                CDtDefines.Logger.LogComment(15u, "FileInnerCopy:{0} -> {1} at {2}",
                    srcItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySingleFileToCategory"));

                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySingleFileToCategory"));
            }
        }

        #endregion

        #region 複写（キャビネット）

        /// <summary>
        /// 同一フォルダへの複製
        /// </summary>
        /// <param name="i_innerCopyItem">処理対象CopyItemData</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>処理の継続状態</returns>
        private DtResultLoopType innerCopySameFolderToCabinet(CDtCopyItemData i_innerCopyItem, CDtResultData io_resultData)
        {
            try
            {
                // Duplicates one item into its own folder of a regular cabinet under a numbered
                // name. Numbering starts at 2 and counts up until a free name is found, and a name
                // chosen by the cabinet itself on a clash is accepted as final. Exceptions map to
                // results as in the category method.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySameFolderToCabinet"));

                // キャンセル場合
                if (Worker.CancellationPending)
                {
                    return DtResultLoopType.Break;
                }

                // プログレスダイアログ表示更新
                string innerCopyData = Cabinet.GetDisplayItemName(i_innerCopyItem.FilePath);
                // Progress shows the source item's display name, because the numbered destination
                // is not known yet.
                this.Worker.ReportProgress(0, innerCopyData);

                // ソースアイテム種別判定
                string srcPath = i_innerCopyItem.FilePath;
                // UNKNOWN is kept only when FileType is neither Folder nor File.
                DtItemType srcItemType = DtItemType.UNKNOWN;
                if (DtFileType.Folder.Equals(i_innerCopyItem.FileType))
                {
                    srcItemType = DtItemType.FOLDER;
                }
                else if (DtFileType.File.Equals(i_innerCopyItem.FileType))
                {
                    srcItemType = DtItemType.FILE;
                }

                // ソースアイテム生成
                CDtItem srcItem = CDtCommonDataUtility.CreateItem(srcPath, srcItemType);

                // リネーム番号
                uint renamedNum = 2u;
                // Set on a successful copy or on a cabinet rename; a plain duplicate leaves it
                // false and the loop tries the next number.
                bool isReplicationLoopBreak = false;
                // The first candidate uses number 2. If the names built with 2 and 3 are already
                // taken, two duplicates are raised and the copy lands on the candidate built with
                // 4.
                CDtItem reproductionDestItem = CDtCopyMoveCommon.GetReproductionDestItem(PasteFolderItem, srcItem, renamedNum);

                do
                {
                    try
                    {
                        // 複製先アイテムの存在チェック
                        try
                        {
                            // The candidate is looked up in the cabinet; not found is the expected
                            // case, and that exception is swallowed by the inner handler.
                            CDtItem item = CDtCommonDataUtility.CreateItem(reproductionDestItem.Location);
                            CDtItem existingItem = Cabinet.GetItem(null, null, item);

                            // ファイル直接参照・チェックイン管理の場合、または同じ種類のアイテムが存在する場合は重複とする
                            if (Cabinet.FileDirectReference || Cabinet.CheckinManagement ||
                                existingItem.FileType.Equals(reproductionDestItem.FileType))
                            {
                                // With direct file reference or check-in management, any existing
                                // item counts as a clash whatever its kind; otherwise only one of
                                // the same kind does, so a folder may share a name with a file.
                                // The exception thrown here reaches the duplicate handler of the
                                // loop.
                                throw CDtDuplicatedException.NewInstance("The item exists.", reproductionDestItem.Location);
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                            // 存在しないことを期待しているため、何もしない
                        }

                        // 拡張属性取得
                        System.Collections.Generic.IList<CDtItemProperty> customProperties = CDtCabinetCommandUtility.GetExtendProperties(this.LogicViewModel, this.Cabinet, i_innerCopyItem);

                        // 重複しない場合、名称を指定して新規にアイテムを作成する
                        Cabinet.InnerCopy(srcItem, reproductionDestItem, false, this.LogicViewModel, customProperties);

                        // The copy is tried with false; the overwrite call in
                        // innerCopySingleFileToCabinet passes true only after confirmation.
                        isReplicationLoopBreak = true;
                    }
                    catch (CDtDuplicatedAndRenamedException da)
                    {
                        // リネームされた場合は、リネーム後のアイテムを複製先とする
                        CDtDefines.Logger.LogErrorException(da);
                        // The cabinet's chosen location becomes the destination, keeping the
                        // candidate's item type. This handler stays before the
                        // CDtDuplicatedException one, since C# rejects a derived-type catch placed
                        // after its base.
                        reproductionDestItem = CDtCommonDataUtility.CreateItem(da.RenamedItemLocation, reproductionDestItem.FileType);
                        isReplicationLoopBreak = true;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // 重複時は番号を増やして再度複製する
                        ++renamedNum;
                        // Every other duplicate, whether found by the lookup or raised by
                        // InnerCopy, raises the number and rebuilds the candidate from
                        // PasteFolderItem and the source item.
                        reproductionDestItem = CDtCopyMoveCommon.GetReproductionDestItem(PasteFolderItem, srcItem, renamedNum);
                    }
                } while (false == isReplicationLoopBreak);

                CDtDefines.Logger.LogComment(15u, "FileInnerCopy:{0} -> {1} at {2}"
                    , srcItem.Location, reproductionDestItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySameFolderToCabinet"));

                // 後続処理で、View表示、アイテムのインサート等を行うときに利用する情報を保持する
                m_innerCopyItemsPathList.Add(reproductionDestItem.Location);

                // ペーストしたItemとそのCopyData結び付けディクショナリ生成
                m_innerCopyItemsCopyDataDictionary[reproductionDestItem] = i_innerCopyItem;

                // The dictionary entry and the monitor path both use the final candidate,
                // including a name picked by the cabinet.
                return DtResultLoopType.Proceed;
            }
            catch (IOException ie)
            {
                CDtDefines.Logger.LogErrorException(ie);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ie, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("102"));
                return DtResultLoopType.Break;
            }
            catch (CDtInvalidItemNameException ine)
            {
                // 不正なアイテム名
                CDtDefines.Logger.LogErrorException(ine);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;  // ユーザレベルのエラー
                io_resultData.ErrorMessageData = ine.DisplayMessageData;
                return DtResultLoopType.Break;
            }
            catch (CDtAddressMaxLengthOverException amle)
            {
                // アドレスの最大長超過
                CDtDefines.Logger.LogErrorException(amle);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;  // ユーザレベルのエラー
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(amle, "MG_FLV_0046", amle.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(amle.HexadecimalErrorCode));
                return DtResultLoopType.Break;
            }
            catch (CDtTextMaxLengthOverException tmle)
            {
                CDtDefines.Logger.LogErrorException(tmle);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;  // ユーザレベルのエラー
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(tmle, "MG_FLV_0049", tmle.FolderNameMaxLength, tmle.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(tmle.HexadecimalErrorCode));
                return DtResultLoopType.Break;
            }
            catch (CDtDBLockedException dble)
            {
                CDtDefines.Logger.LogErrorException(dble);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dble, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(dble._ReturnCode));
                return DtResultLoopType.Break;
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, io_resultData, Cabinet);
                return DtResultLoopType.Break;
            }
            catch (WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, io_resultData, 3);
                return DtResultLoopType.Break;
            }
            catch (Exception ex)
            {
                // その他処理結果取得失敗
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                return DtResultLoopType.Break;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySameFolderToCabinet"));
            }
        }

        /// <summary>
        /// 別フォルダへのファイル複写
        /// </summary>
        /// <param name="i_copyItemData">処理対象CopyItemData</param>
        /// <param name="io_destItem">コピー先アイテム</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">フォルダ上書き確認ダイアログのYesNo判定</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>処理の継続状態</returns>
        private DtResultLoopType innerCopySingleFileToCabinet(CDtCopyItemData i_copyItemData, ref CDtItem io_destItem, bool i_folderOverwriteConfirmDialogYesFlag, CDtResultData io_resultData)
        {
            try
            {
                // Copies one file into a different folder of a regular cabinet. A clean copy or a
                // cabinet rename proceeds. On a duplicate it skips when the existing item is
                // another kind; otherwise it asks FileOverwriteConfirm and then either copies
                // under a new name or overwrites. Exceptions outside these duplicate cases
                // propagate to PasteFile.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySingleFileToCabinet"), "CopyItemData = {0}", i_copyItemData.ToString());

                // プログレスダイアログ表示更新
                string innerCopyData = Cabinet.GetDisplayItemName(io_destItem.Location);
                // Progress shows the destination's display name, unlike the same-folder methods,
                // which show the source.
                this.Worker.ReportProgress(0, innerCopyData);

                string srcPath = i_copyItemData.FilePath;
                DtItemType srcItemType = DtItemType.FILE;

                // ソースアイテム生成
                CDtItem srcItem = CDtCommonDataUtility.CreateItem(srcPath, srcItemType);

                // 拡張属性取得
                System.Collections.Generic.IList<CDtItemProperty> customProperties = CDtCabinetCommandUtility.GetExtendProperties(this.LogicViewModel, this.Cabinet, i_copyItemData);

                // 重複チェック
                try
                {
                    // 重複しない場合、名称を指定して新規にアイテムを作成する
                    Cabinet.InnerCopy(srcItem, io_destItem, false, this.LogicViewModel, customProperties);
                }
                catch (CDtDuplicatedAndRenamedException da)
                {
                    // リネームされた場合は、リネーム後のアイテムをコピー先とする
                    CDtDefines.Logger.LogErrorException(da);
                    // A cabinet rename replaces the destination, always as a file item, so
                    // PasteFile refreshes and records the renamed location.
                    io_destItem = CDtCommonDataUtility.CreateItem(da.RenamedItemLocation, DtItemType.FILE);
                }
                catch (CDtDuplicatedException de)
                {
                    CDtDefines.Logger.LogErrorException(de);

                    // アイテム重複
                    // フォルダとファイルの種類が異なる場合はスキップ
                    if (!IsSameFileType(io_destItem, this.ProgressDialog))
                    {
                        // Skip is returned without changing io_resultData, so the item is passed
                        // over while the rest continue.
                        return DtResultLoopType.Skip;
                    }

                    // 重複上書き確認メッセージ（確認NOの場合は、残りのファイルのコピーは行わない）
                    DtResultLoopType resultLoopType = FileOverwriteConfirm(srcItem, io_destItem, true, i_folderOverwriteConfirmDialogYesFlag, Cabinet);
                    // Proceed means the overwrite was accepted. Break marks the run as cancelled,
                    // while any other value, such as Skip, is returned as is with no result
                    // change.
                    if (!DtResultLoopType.Proceed.Equals(resultLoopType))
                    {
                        if (DtResultLoopType.Break.Equals(resultLoopType))
                        {
                            io_resultData.Result = DtResultType.Cancel;
                        }
                        return resultLoopType;
                    }

                    // アイテムの上書き登録
                    if (IsCheckedFileOverwriteDialog)
                    {
                        // When IsCheckedFileOverwriteDialog is set, the existing item is kept and
                        // the copy goes through innerCopyMoveNoOverwrite with the GL_FLV_0013_0002
                        // resource string; the item it returns becomes the destination.
                        io_destItem = innerCopyMoveNoOverwrite(srcItem, LogicViewModel.Agent.FindResource("GL_FLV_0013_0002") as String, customProperties);
                    }
                    else
                    {
                        // プレビュー表示しているファイルと同じ名前を上書きしようとした際にプレビューを非表示にする
                        if (null != m_beforeSelectedItems && 1 == m_beforeSelectedItems.Count &&
                            m_beforeSelectedItems[0].EqualsLocation(io_destItem.Location, System.StringComparison.OrdinalIgnoreCase))
                        {
                            // 仮に同じ名前だったとしてもFileType（File:Folder）が異なる場合は対象外
                            if ((DtFileType.File.Equals(m_beforeSelectedItems[0].ViewItemType) && DtItemType.FILE.Equals(io_destItem.FileType)) ||
                                (DtFileType.Folder.Equals(m_beforeSelectedItems[0].ViewItemType) && DtItemType.FOLDER.Equals(io_destItem.FileType)))
                            {
                                // Only when exactly one item was selected before the paste and it
                                // has the destination's path ignoring case and the same kind. The
                                // preview is cancelled through the agent before the file is
                                // overwritten, and the flag later makes RestoreFileListView
                                // reselect the item from the file list.
                                LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(CancelPreview), new object[] { io_destItem.Location });
                                m_isCancelPreviewFlag = true;
                            }
                        }

                        // Overwrite is requested with true only here, after confirmation; the
                        // destination keeps its name.
                        Cabinet.InnerCopy(srcItem, io_destItem, true, this.LogicViewModel, customProperties);
                    }
                }

                CDtDefines.Logger.LogComment(15u, "FileInnerCopy:{0} -> {1} at {2}"
                    , srcItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySingleFileToCabinet"));

                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopySingleFileToCabinet"));
            }
        }

        /// <summary>
        /// 別フォルダへのフォルダ複写
        /// </summary>
        /// <param name="i_copyItemData">処理対象CopyItemData</param>
        /// <param name="io_destItem">コピー先アイテム</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <param name="io_folderOverwriteConfirmDialogYesFlag">フォルダ上書き確認ダイアログのYesNo判定</param>
        /// <returns>処理の継続状態</returns>
        private DtResultLoopType innerCopyFolder(CDtCopyItemData i_copyItemData, ref CDtItem io_destItem, CDtResultData io_resultData, ref bool io_folderOverwriteConfirmDialogYesFlag)
        {
            try
            {
                // Folder version of the cabinet copy. Unlike the file method, the source is
                // fetched with GetItem rather than built from its path, so a missing source throws
                // out of this method. Overwrite is asked through FolderOverwriteConfirm, whose
                // answer is written back through the ref flag, and no preview handling is done.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopyFolder"), "CopyItemData = {0}", i_copyItemData.ToString());

                // プログレスダイアログ表示更新
                string innerCopyData = Cabinet.GetDisplayItemName(io_destItem.Location);
                this.Worker.ReportProgress(0, innerCopyData);

                string srcPath = i_copyItemData.FilePath;
                DtItemType srcItemType = DtItemType.FOLDER;

                // ソースアイテム取得
                CDtItem srcItem = Cabinet.GetItem(null, null, CDtCommonDataUtility.CreateItem(srcPath, srcItemType));

                // 拡張属性取得
                System.Collections.Generic.IList<CDtItemProperty> customProperties = CDtCabinetCommandUtility.GetExtendProperties(this.LogicViewModel, this.Cabinet, i_copyItemData);

                // 重複チェック
                try
                {
                    // 重複しない場合、名称を指定して新規にアイテムを作成する
                    Cabinet.InnerCopy(srcItem, io_destItem, false, this.LogicViewModel, customProperties);
                }
                catch (CDtDuplicatedAndRenamedException da)
                {
                    // リネームされた場合は、リネーム後のアイテムをコピー先とする
                    CDtDefines.Logger.LogErrorException(da);
                    // A cabinet rename replaces the destination, always as a folder item.
                    io_destItem = CDtCommonDataUtility.CreateItem(da.RenamedItemLocation, DtItemType.FOLDER);
                }
                catch (CDtDuplicatedException de)
                {
                    CDtDefines.Logger.LogErrorException(de);

                    // アイテム重複
                    // フォルダとファイルの種類が異なる場合はスキップ
                    if (!IsSameFileType(io_destItem, this.ProgressDialog))
                    {
                        return DtResultLoopType.Skip;
                    }

                    // 重複上書き確認メッセージ（確認NOの場合は、残りのフォルダのコピーは行わない）
                    DtResultLoopType resultLoopType = FolderOverwriteConfirm(io_destItem, ref io_folderOverwriteConfirmDialogYesFlag);
                    // Same outcome mapping as for files: Break becomes Cancel, and any other
                    // non-Proceed value is returned unchanged.
                    if (!DtResultLoopType.Proceed.Equals(resultLoopType))
                    {
                        if (DtResultLoopType.Break.Equals(resultLoopType))
                        {
                            io_resultData.Result = DtResultType.Cancel;
                        }
                        return resultLoopType;
                    }

                    // アイテムの上書き登録
                    if (IsCheckedFolderOverwriteConfirmDialog)
                    {
                        // With IsCheckedFolderOverwriteConfirmDialog set, the existing folder is
                        // kept and the copy gets a new destination from innerCopyMoveNoOverwrite;
                        // otherwise the existing folder is overwritten.
                        io_destItem = innerCopyMoveNoOverwrite(srcItem, LogicViewModel.Agent.FindResource("GL_FLV_0013_0002") as String, customProperties);
                    }
                    else
                    {
                        Cabinet.InnerCopy(srcItem, io_destItem, true, this.LogicViewModel, customProperties);
                    }
                }

                CDtDefines.Logger.LogComment(15u, "FileInnerCopy:{0} -> {1} at {2}"
                        , srcItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopyFolder"));

                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopyFolder"));
            }
        }

        #endregion

        #region 複写（共通内部処理）

        /// <summary>
        /// コピー項目ごとに、内部複製の種類を判別する
        /// </summary>
        /// <param name="i_dropTargetTreeItem">ドロップ先の項目</param>
        /// <param name="i_copyItemDataList">クリップボードのCopyDataList</param>
        /// <param name="io_innerCopyItemDictionary">内部複製の種類　Dictionary&lt;CDtCopyItemData, DtInnerCopyType></param>
        /// <param name="io_anotherFolderInnerCopyList">別のフォルダへ複写する項目のリスト</param>
        private static void setInnerCopyItemDictionary(CDtTreeItemViewModel i_dropTargetTreeItem, IList<CDtCopyItemData> i_copyItemDataList, Dictionary<CDtCopyItemData, DtInnerCopyType> io_innerCopyItemDictionary, List<CDtCopyItemData> io_anotherFolderInnerCopyList)
        {
            // An item is a Replication when its path has exactly one segment more than the
            // destination and every destination segment matches ignoring case; anything else is a
            // Copy and also joins the other-folder list. For destination /A/B, /a/b/c.txt gives 3
            // segments and matches, so it is a Replication; /A/X/c.txt and /A/B/C/d.txt are both
            // Copy.
            string dropTargetItemPath = i_dropTargetTreeItem.ViewItem.Address;
            dropTargetItemPath = CDtBrowserPathUtility.ConcatSeparator(dropTargetItemPath);

            string[] separator = new string[] { "/" };
            // RemoveEmptyEntries drops the empty segments from leading, doubled or trailing
            // slashes, so /A/B/ and A/B both give two segments.
            String[] dropTargetItemPathList = dropTargetItemPath.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);

            foreach (CDtCopyItemData copyItemData in i_copyItemDataList)
            {
                String[] copyItemPathList = copyItemData.FilePath.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);

                // ドロップ先と階層が異なる場合
                if (dropTargetItemPathList.Length + 1 != copyItemPathList.Length)
                {
                    // Dictionary.Add throws ArgumentException when a key equal to one already
                    // added appears again, so the same copy data must not occur twice in the list.
                    io_innerCopyItemDictionary.Add(copyItemData, DtInnerCopyType.Copy);
                    io_anotherFolderInnerCopyList.Add(copyItemData);
                    continue;
                }

                // ドロップ先の親フォルダパスまでの文字列がすべて一致するのが、同じフォルダへのドロップ
                bool isSameFolderInnerCopy = true;
                // Only the destination's segments are compared; the item's last segment is its own
                // name and is never compared.
                for (int i = 0; i < dropTargetItemPathList.Length; i++)
                {
                    if (false == dropTargetItemPathList[i].Equals(copyItemPathList[i], System.StringComparison.OrdinalIgnoreCase))
                    {
                        isSameFolderInnerCopy = false;
                        break;
                    }
                }

                if (isSameFolderInnerCopy)
                {
                    // 同一フォルダへの複製
                    io_innerCopyItemDictionary.Add(copyItemData, DtInnerCopyType.Replication);
                }
                else
                {
                    // 別のフォルダへの複写
                    io_innerCopyItemDictionary.Add(copyItemData, DtInnerCopyType.Copy);
                    io_anotherFolderInnerCopyList.Add(copyItemData);
                }
            }
        }

        #endregion

        /// <summary>
        /// 操作前の選択行状態をセットする
        /// </summary>
        /// <param name="i_beforeSelectedItems">操作前の選択行状態</param>
        public void SetBeforeSelectedItems(Collection<IDtViewItemInfo> i_beforeSelectedItems)
        {
            // Replaces the selection snapshot by reference, unlike PreExecute, which copies it.
            // PreExecute overwrites this field when it runs, so a value set here only survives if
            // it is set after PreExecute.
            this.m_beforeSelectedItems = i_beforeSelectedItems;
        }

        #endregion
    }
}
