/*
 * Moves files and folders to another place inside the same cabinet on a background worker, then
 * refreshes the views and the document monitor. Settings arrive through the constructor or as an
 * 11-element object array given to RunWorkerArgument; Execute attaches the worker handlers,
 * snapshots the selection and starts the worker. CheckMultipleFileFolders validates and merges the
 * clipboard items into m_innerMoveItems, which PasteMain reads, so it must run first. For each
 * item, PasteFile or PasteFolder calls innerMoveSingleFile or innerMoveFolder, which call
 * Cabinet.InnerMove and settle name clashes through overwrite dialogs. Successful moves fill the
 * path lists and source tree collection that PasteMain and UpdateViews consume afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 実行ファイルを移動する為のコマンド
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtFileInnerMoveCommand : CDtFileCopyPasteCommandBase, IDtBrowserBackgroundWorker
    {
        #region [定数]
        /// <summary>
        /// 内部移動時の引数の数
        /// </summary>
        protected const int OUTPUTBAR_INNERMOVE_ARGUMENT_NUM = 11;
        #endregion

        #region [メンバ変数]
        // 内部移動したファイル・フォルダの DT アイテム情報
        private IList<CDtItem> m_innerMovedSourceItemList;

        // 内部移動したファイル・フォルダのパス
        private List<string> m_innerMovedSourceItemsPathList = new List<string>();

        // 内部移動したファイル・フォルダの移動後パス
        private List<string> m_moveSourceItemsPathList = new List<string>();

        // コマンド実行前FileListViewで選択されていたファイル情報リスト
        private Collection<IDtViewItemInfo> m_beforeSelectedItems;

        // 移動元フォルダ一覧
        private Collection<CDtTreeItemViewModel> m_moveItemSourceTreeItemCollection;

        // 移動時データコレクション
        private List<CDtCopyItemData> m_innerMoveItems;
        #endregion

        #region [プロパティ]
        /// <summary>
        /// コピー・移動時格納オブジェクト
        /// </summary>
        public object RunWorkerArgument
        {
            // Returning null keeps any read harmless; the arguments are consumed only by the
            // setter and are not kept as an array.
            get
            {
                // アクションの引数がObject型配列で引渡されるためGetメソッドが呼ばれる可能性がある
                return null;
            }

            // The array layout is fixed: 0 clipboard data, 1 owner Window, 2 destination tree
            // item, 3 to 6 bool flags, 7 file name format, 8 display folder path, 9 button ID, 10
            // rename flag. Slots 3 to 6 and 10 are unboxed with (bool), so they must hold boxed
            // bools or the cast throws; the string and object slots use 'as' and simply become
            // null on a type mismatch.
            set
            {
                // 格納チェック
                object[] arguments = value as object[];
                // A null value, a non-array value, or an array of any length other than 11 (for
                // example 10) leaves every property as it was, so the command keeps its earlier
                // state.
                if ((arguments == null) || (arguments.Length != OUTPUTBAR_INNERMOVE_ARGUMENT_NUM))
                {
                    // 引数数不正
                    return;
                }

                // 引数を格納
                // クリップボード情報格納
                this.ClipboardData = arguments[0] as CDtClipboardData;

                // オーナーウィンドウ情報格納
                this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(arguments[1] as Window);

                // 参照対象移動先フォルダTreeItemViewModel格納
                this.NavigationTreeItem = arguments[2] as CDtTreeItemViewModel;

                // 参照対象ファイルリスト格納
                this.ViewItemInfoList = this.NavigationTreeItem.ChildNodes.ViewItemInfoList;

                // キャビネット情報格納
                if (this.NavigationTreeItem.LogicalRootNode != null)
                {
                    // Cabinet is assigned only when a logical root exists, and becomes null if
                    // that root's ViewItem is not a CDtCabinet; CheckCapability lets a null
                    // cabinet pass, but the move helpers call Cabinet members directly.
                    this.Cabinet = this.NavigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                }

                // ルートノード情報格納
                if (this.NavigationTreeItem.RootNode != null)
                {
                    // As with Cabinet, RootNode keeps its previous value when the tree item has no
                    // root node.
                    this.RootNode = this.NavigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;
                }

                // コピー先／Move先情報格納 ※参照対象
                this.PasteFolderItem = this.NavigationTreeItem.ViewItem;

                // ターゲット指定ダイアログ選択時タイムスタンプ更新フラグ格納
                this.IsSelectTargetItems = (bool)arguments[3];

                // ファイル名変更フラグ格納
                this.IsFileNameChange = (bool)arguments[4];

                // ベースファイル名使用フラグ格納
                this.IsUseBaseFileName = (bool)arguments[5];

                // ユーザ入力フォーマット使用フラグ格納
                this.IsUseUserInput = (bool)arguments[6];

                // ユーザファイル名フォーマット格納
                this.FileNameFormat = arguments[7] as string;

                // ファイル名変更後表示フォルダパス格納
                this.DisplayFolderPath = arguments[8] as string;

                // 呼出し元ボタン格納
                this.ButtonID = arguments[9] as string;

                // リネーム実行フラグ格納
                this.IsRename = (bool)arguments[10];

                // 連番設定エリアからサムネイル情報の格納
                this.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(
                    this.LogicViewModel.Agent);

                // プログレスダイアログ格納
                this.ProgressDialog = this.GetCopyOrMoveDialog();

                // ファイルリストから行われたコピー／ペーストを判定する
                this.IsActionFolder = true;
            }
        }

        /// <summary>
        /// バックグラウンドワーカ情報
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            // Hands out the same worker that Execute wires up and starts, so outside code sees its
            // events and state.
            get { return this.Worker; }
        }
        #endregion

        #region [コンストラクタ]
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtFileInnerMoveCommand()
        {
            // Both constructors must create these collections because PasteFile and PasteFolder
            // pass them by ref to RemoveMoveItemSourceViewItemInfoList and UpdateViews iterates
            // the tree collection; a null here would fail on the first successful move.
            try
            {
                // Start and end logging sit in try/finally so the end entry is written even if
                // construction throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                this.m_innerMovedSourceItemList = new List<CDtItem>();
                this.m_moveItemSourceTreeItemCollection = new Collection<CDtTreeItemViewModel>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック連携ビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">参照操作対象親ツリービューアイテムビューモデル</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        public CDtFileInnerMoveCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            CDtClipboardData i_clipboardData)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_clipboardData)
        {
            // Same set-up as the default constructor; the base constructor receives the view
            // model, parameter, destination tree item and clipboard data.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                this.m_innerMovedSourceItemList = new List<CDtItem>();
                this.m_moveItemSourceTreeItemCollection = new Collection<CDtTreeItemViewModel>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region [Methods]
        /// <summary>
        /// 実行エントリーポイント
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // バックグラウンドワーカの初期化
                this.Worker.ProgressChanged += this.PasteBaseWorkerRunWorkerProgressChangedEventHandler;
                // The handlers must be attached before RunWorkerAsync below; each call to Execute
                // adds one more subscription to the same worker.
                this.Worker.RunWorkerCompleted += this.PasteBaseWorkerRunWorkerCompletedEventHandler;
                // DoWork runs the paste on the worker thread, while progress and completion come
                // back through the two handlers above.
                this.Worker.DoWork += this.DoPasteFileWorkEventHandler;

                // PreExecute runs before the worker starts, so the selection snapshot it takes
                // reflects the state before any item is moved.
                this.PreExecute();

                // 参照対象のライブラリフォルダ配下で非同期リスト取得コマンドが稼動しているのであれば中断する
                this.LogicViewModel.ActionCommandInvoker.CancelExecutingListGetActionCommand(
                    this.PasteFolderItem);

                // バックグラウンドワーカの実行を開始
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                // Execute returns as soon as the worker is started; the move itself and its
                // results are handled in the worker events.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 貼り付けアイテム中のファイルフォルダ重複数検証
        /// </summary>
        /// <returns>CheckMultipleFileFoldersの結果情報</returns>
        /// <remarks>コピー元にスラッシュの末尾が含まれる場合、エラーとする</remarks>
        protected override CDtResultData CheckMultipleFileFolders()
        {
            try
            {
                // The checks below run in order, and the first failing result is returned at once,
                // so m_innerMoveItems and the plural flags stay unset on failure.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The 'as' cast yields null if CopyItemDataList is some other IList type; then the
                // item separator check is skipped and the merge below receives null.
                List<CDtCopyItemData> clipboardDataItems = this.ClipboardData.CopyItemDataList as List<CDtCopyItemData>;

                // 前提条件として、所属フォルダhasSeparatorチェック
                var resultData = new CDtResultData();
                // The destination check runs only when a destination address exists; otherwise
                // resultData keeps the value made by the default CDtResultData constructor.
                if (this.NavigationTreeItem != null && this.NavigationTreeItem.ViewItem != null
                    && this.NavigationTreeItem.ViewItem.Address != null)
                {
                    resultData = CDtCabinetCommandUtility.CheckFilePathEndsWithSeparator(
                        this.NavigationTreeItem.ViewItem);
                    if (!DtResultType.Success.Equals(resultData.Result))
                    {
                        // A destination path that fails the trailing separator check stops the
                        // whole validation before the clipboard items are looked at.
                        return resultData;
                    }
                }

                // 移動対象ファイル・フォルダ検証
                if (clipboardDataItems != null)
                {
                    // Each clipboard item is checked the same way, and any item ending in a
                    // separator rejects the whole batch.
                    resultData = CDtCabinetCommandUtility.CheckSelectedItemEndsWithSeparator(clipboardDataItems);
                    if (!DtResultType.Success.Equals(resultData.Result))
                    {
                        // ファイル・フォルダにhasSeparatorがある場合処理終了
                        return resultData;
                    }
                }

                // 同じパスがあった場合、ループ回す量を減らす
                this.m_innerMoveItems = CDtCopyMoveCommon.MergeCopyMoveData(clipboardDataItems) as List<CDtCopyItemData>;

                // 複数ファイル・フォルダ重複数検証
                int filesCnt = 0;
                int foldersCtn = 0;
                // The counts come from the merged list, so duplicate paths count once; for example
                // two entries for the same file plus one other file give filesCnt 2.
                CheckMultipleFileFolders(this.m_innerMoveItems, ref filesCnt, ref foldersCtn);

                // With filesCnt 3 and foldersCtn 1, IsFilePlural becomes true and IsFolderPlural
                // is left unchanged; neither flag is ever reset to false here.
                if (filesCnt > 1)
                {
                    // 複数ファイルが存在する
                    this.IsFilePlural = true;
                }

                if (foldersCtn > 1)
                {
                    // 複数フォルダが存在する
                    this.IsFolderPlural = true;
                }

                // The result returned is the latest check's result, which is a success once both
                // separator checks have passed.
                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ファイル・フォルダ貼り付け主処理
        /// </summary>
        /// <returns>Apiの戻り値格納</returns>
        protected override CDtResultData PasteMain()
        {
            // コピー先フォルダ配下に存在するファイルチェック
            CDtResultData resultSub = this.PasteFileFolder(this.m_innerMoveItems, 0, false);

            // 移動元ファイル・フォルダ情報格納
            if (this.m_moveSourceItemsPathList.Count > 0)
            {
                // The destination paths collected by PasteFile are reported as added items, under
                // the browser type from the command parameter.
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                    this.LogicViewModel,
                    this.CommandParameter.BrowserType,
                    this.m_moveSourceItemsPathList,
                    DtNewArrivalUpdateDataTypes.Add);
            }

            // 移動先ファイル・フォルダ情報格納
            if (this.m_innerMovedSourceItemsPathList.Count > 0)
            {
                // ライブラリ名移動時の場合を判定する
                DtBrowserType browserType = this.CommandParameter.BrowserType;
                // A drag that started in a browser is reported against the main browser instead of
                // the command's own browser type.
                if ((this.ClipboardData != null)
                    && (this.ClipboardData.DragSourceType.Equals(DtDragSourceType.Browser)))
                {
                    browserType = DtBrowserType.MainBrowser;
                }

                // The source paths are reported as updated items; both reports run even when a
                // later item in the batch failed, covering only the files that moved successfully.
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                    this.LogicViewModel,
                    browserType,
                    this.m_innerMovedSourceItemsPathList,
                    DtNewArrivalUpdateDataTypes.Updated);
            }

            // The caller receives the PasteFileFolder result unchanged; the monitor reports do not
            // alter it.
            return resultSub;
        }

        /// <summary>
        /// ファイル貼り付け
        /// </summary>
        /// <param name="i_copyItemData">貼り付け情報</param>
        /// <param name="i_hierarchical">階層数</param>
        /// <param name="i_isFolderOverwriteConfirm">ファイル名重複時動作</param>
        /// <param name="io_resultData">CDtResultData</param>
        /// <returns>DtResultLoopType型の情報</returns>
        protected override DtResultLoopType PasteFile(
            CDtCopyItemData i_copyItemData,
            int i_hierarchical,
            bool i_isFolderOverwriteConfirm,
            CDtResultData io_resultData)
        {
            try
            {
                // Validation, the rename checks and the preview cancel all run before the move,
                // and each rename check that fails ends the item with Break.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // 引数チェック
                if (i_copyItemData == null)
                {
                    // The helper is reached only for a null argument, and its return value
                    // replaces the argument.
                    i_copyItemData = CDtBrowserUtility.ValidateArgument<CDtCopyItemData>(
                        i_copyItemData, "i_copyItemData");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(
                        io_resultData, "io_resultData");
                }

                //// 貼り付け先相当アイテム生成（リネームを実施するかどうかの判定に使用する）
                CDtItem destItem = this.GetDestItem(i_copyItemData.FilePath, 0, DtItemType.FILE);

                // リネーム処理
                if (this.IsFileNameChange)
                {
                    // コピー先指定がない場合は何もせず復帰する
                    if (destItem == null)
                    {
                        // When renaming is on but no destination item could be built, the whole
                        // run is marked Cancel and Break stops the loop.
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    // ゴミ箱直下にリネームされないよう制限
                    CDtResultData trushCheckResult = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(
                        Path.GetFileName(destItem.Location));

                    // Only an explicit Failure stops the item; any other result from the
                    // trash-name check lets processing go on.
                    if (DtResultType.Failure.Equals(trushCheckResult.Result))
                    {
                        // 取得処理が失敗（Apiの例外）した場合は、戻り値を設定し処理中断
                        io_resultData.SetResultData(trushCheckResult);
                        return DtResultLoopType.Break;
                    }

                    // ファイル名をチェック
                    CDtResultData seitonFaxConfigResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(
                        destItem.Location, destItem.FileType);

                    // The destination name is also checked against a reserved configuration file
                    // name, using its location and file type; a Failure copies that result out and
                    // breaks the loop.
                    if (DtResultType.Failure.Equals(seitonFaxConfigResult.Result))
                    {
                        // 取得処理が失敗（Apiの例外）した場合は、戻り値を設定し処理中断
                        io_resultData.SetResultData(seitonFaxConfigResult);
                        return DtResultLoopType.Break;
                    }
                }

                // The RunWorkerArgument setter always sets IsActionFolder to true, so this path is
                // taken whenever the command was set up through that property.
                if (this.IsActionFolder)
                {
                    // プレビュー画面から移動したときのみ取消しを行う
                    this.LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(
                        this.CancelPreview), i_copyItemData.FilePath);
                }

                DtResultLoopType resultType;
                // destItem is passed by ref because the move may replace it with a renamed or
                // suffixed location; the update and the path lists below then use the final
                // location.
                resultType = this.innerMoveSingleFile(
                    i_copyItemData,
                    ref destItem,
                    i_isFolderOverwriteConfirm,
                    io_resultData);

                // Skip, Break and other results bypass the view update, so nothing is removed from
                // the source view for an item that did not move.
                if (DtResultLoopType.Proceed.Equals(resultType))
                {
                    // 更新処理
                    CDtResultData resultSub = this.UpdateViewItemInfoList(destItem, this.ThumbnailsRequest, i_copyItemData);

                    // Result見直し
                    io_resultData.SetResultData(resultSub);

                    // The source entry is removed and both paths are recorded only when the view
                    // update also succeeded; a move whose update fails stays out of the monitor
                    // lists.
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        // データ削除
                        this.RemoveMoveItemSourceViewItemInfoList(
                            CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath),
                            this.NavigationTreeItem.RootNode,
                            ref this.m_innerMovedSourceItemList,
                            ref this.m_moveItemSourceTreeItemCollection);

                        // 更新処理に成功したときモニタ用のリストにデータを格納する
                        this.m_innerMovedSourceItemsPathList.Add(i_copyItemData.FilePath);
                        // destItem.Location is the final destination, for example the renamed path
                        // when the cabinet renamed the file on a clash.
                        this.m_moveSourceItemsPathList.Add(destItem.Location);
                    }
                }

                // Proceed is returned even if the view update failed; that failure travels in
                // io_resultData instead.
                return resultType;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// フォルダ貼り付け
        /// </summary>
        /// <param name="i_copyItemData">貼り付け情報</param>
        /// <param name="i_hierarchical">階層数</param>
        /// <param name="io_resultData">CDtResultData</param>
        /// <param name="io_isFolderOverwriteConfirm">ファイル名重複時動作</param>
        /// <returns>DtResultLoopType型の情報</returns>
        protected override DtResultLoopType PasteFolder(
            CDtCopyItemData i_copyItemData,
            int i_hierarchical,
            CDtResultData io_resultData,
            ref bool io_isFolderOverwriteConfirm)
        {
            try
            {
                // Unlike PasteFile, folders get no rename or reserved-name checks and no preview
                // cancel before the move.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // 引数チェック
                if (i_copyItemData == null)
                {
                    // As in PasteFile, the helper is reached only when the argument is null.
                    i_copyItemData = CDtBrowserUtility.ValidateArgument<CDtCopyItemData>(
                        i_copyItemData, "i_copyItemData");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(
                        io_resultData, "io_resultData");
                }

                // 貼り付け対象アイテム生成
                // リネームされている場合は、formatNameが設定される
                CDtItem destItem = this.GetDestItem(i_copyItemData.FilePath, 0, DtItemType.FOLDER);

                // 対象ファイル単位の貼り付け処理
                DtResultLoopType resultType;
                // io_isFolderOverwriteConfirm is passed through by ref, so an answer set in the
                // overwrite dialog flows back to this method's caller and can apply to later
                // folders.
                resultType = this.innerMoveFolder(
                    i_copyItemData, ref destItem, io_resultData, ref io_isFolderOverwriteConfirm);

                // 更新処理
                if (DtResultLoopType.Proceed.Equals(resultType))
                {
                    // 更新処理
                    CDtResultData resultSub = this.UpdateViewItemInfoList(
                        destItem, this.ThumbnailsRequest, i_copyItemData);

                    // Result見直し
                    io_resultData.SetResultData(resultSub);

                    // A successfully updated folder is removed from the source view, but unlike
                    // files its paths are not added to the monitor lists.
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        // データ削除
                        this.RemoveMoveItemSourceViewItemInfoList(
                            CDtCommonDataUtility.CreateFolderItem(i_copyItemData.FilePath),
                            this.NavigationTreeItem.RootNode,
                            ref this.m_innerMovedSourceItemList,
                            ref this.m_moveItemSourceTreeItemCollection);
                    }
                }

                // The loop result from innerMoveFolder is returned; an update failure shows only
                // in io_resultData.
                return resultType;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 画面更新処理(貼り付け後の最終更新含む)
        /// </summary>
        /// <param name="io_resultData">実行結果</param>
        protected override void UpdateViews(CDtResultData io_resultData)
        {
            try
            {
                // The order matters: AutoSortDisable runs on the destination and on every source
                // tree item before base.UpdateViews refreshes the destination.
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // 移動先フォルダの自動ソートを行う。
                this.LogicViewModel.Agent.Invoke(
                    new AutoSortDisableDelegate(this.AutoSortDisable), this.NavigationTreeItem);

                // 移動元フォルダの自動ソートを行う。
                foreach (CDtTreeItemViewModel item in this.m_moveItemSourceTreeItemCollection)
                {
                    // invoke処理に変更影響無いので移行時対応
                    this.LogicViewModel.Agent.Invoke(new AutoSortDisableDelegate(this.AutoSortDisable), item);
                }

                // 移動先フォルダを更新
                base.UpdateViews(io_resultData);

                // 実行ファイルビューのチェックボックス状態変更
                this.LogicViewModel.Agent.Invoke(new FileListViewSelectChangeDelegate(
                    this.FileListViewSelectChange), this.ClipboardData);

                // isComplete is true for a drag from the navigation pane. The same flag decides
                // which source folders are refreshed below and how the search results are trimmed.
                bool isComplete = this.ClipboardData.DragSourceType.Equals(DtDragSourceType.None);

                // 移動元フォルダ自動更新
                foreach (CDtTreeItemViewModel item in this.m_moveItemSourceTreeItemCollection)
                {
                    // The helper decides per source tree item, using isComplete, whether its
                    // navigation and file list panes must be refreshed.
                    if (CDtCabinetCommandUtility.IsUpdateNavigationPaneAndFileListViewPane(item, isComplete))
                    {
                        // The refresh is dispatched through the agent with no extra argument.
                        this.LogicViewModel.Agent.Invoke(new UpdateNavigationFileListViewDelegate(
                            this.UpdateNavigationFileListView), item, null);
                    }
                }

                // 検索結果ファイル一覧から移動元ファイルを削除
                CDtLogicViewModelUtility.RemoveSearchResultFileListView(
                    this.LogicViewModel,
                    this.CommandParameter.BrowserType,
                    this.ClipboardData.CopyItemDataList,
                    this.m_innerMovedSourceItemList,
                    isComplete);
            }
            finally
            {
                // The search result trimming above uses the full clipboard list together with the
                // items removed from the source views.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 貼り付け後ファイルリスト選択状態変更
        /// </summary>
        protected override void SelectFileListViewPaneItems()
        {
            // The pasted items are selected only when the file list has no selection, so a
            // selection made during the move is kept.
            if (this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count == 0)
            {
                CDtCabinetActionCommandUtility.SelectFileListViewPaneItems(
                    CDtCabinetActionCommandUtility.GetSelectFileListViewPaneItems(
                    this.PasteCopiedItemList, this.LogicViewModel), this.LogicViewModel.Agent);
            }
        }

        /// <summary>
        /// 移動処理前の能力チェック
        /// </summary>
        /// <returns>結果</returns>
        protected override CDtResultData CheckCapability()
        {
            // 戻り値初期化
            var resultData = new CDtResultData(DtResultType.Success);

            // A null cabinet passes this check; only a cabinet that exists and reports
            // CanInnerMove as false fails it.
            if (this.Cabinet != null && !this.Cabinet.CanInnerMove)
            {
                // The failure is reported as an error with a browser message built from the error
                // code manager, and the move does not proceed past this check.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("011");
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    null, "MG_FLV_0275", errorCode);
            }

            // Without a failure the result keeps the Success set at construction.
            return resultData;
        }

        /// <summary>
        /// 更新対象アイテム取得
        /// </summary>
        /// <param name="i_destCabinet">コピー先・移動先キャビネット情報</param>
        /// <param name="i_copyItemData">コピー元アイテム情報</param>
        /// <param name="i_destItem">コピー先・移動先アイテム情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <returns>コピー先・移動先キャビネット</returns>
        protected override CDtItem GetUpdateItem(
            CDtCabinet i_destCabinet,
            CDtCopyItemData i_copyItemData,
            CDtItem i_destItem,
            CDtThumbnailsRequest i_thumbnailsRequest)
        {
            // Starting from null means that if both lookups yield nothing, null is returned.
            CDtItem updateTargetItem = null;

            try
            {
                // The destination cabinet is passed for both cabinet parameters, since an inner
                // move stays in one cabinet; the final true argument is fixed for this command.
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // ロジック電文取得
                updateTargetItem = CDtCabinetCommandUtility.GetUpdateItem(
                    this.LogicViewModel, i_destCabinet, i_destCabinet, i_copyItemData, i_destItem, i_thumbnailsRequest, true);

                // 取得できなかったときはキャビネットAPIから取得を行う
                if (updateTargetItem == null)
                {
                    // The base lookup is a fallback used only when the utility returned null.
                    updateTargetItem = base.GetUpdateItem(
                        i_destCabinet, i_copyItemData, i_destItem, i_thumbnailsRequest);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }

            // The item is returned after the end log has been written in finally.
            return updateTargetItem;
        }
        #endregion

        #region [ワーカー関連のメソッド]
        /// <summary>
        /// 処理前動作
        /// </summary>
        protected override void PreExecute()
        {
            try
            {
                // PreExecute is called from Execute before the worker starts; the snapshot feeds
                // RestoreFileListView.
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // 格納前の情報の初期化
                this.m_beforeSelectedItems = new Collection<IDtViewItemInfo>();

                // 格納前の選択情報を初期化
                foreach (IDtViewItemInfo item in
                    this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
                {
                    // References are copied into a new collection so later changes to the live
                    // selection do not alter the snapshot.
                    this.m_beforeSelectedItems.Add(item);
                }

                // 念のため、基底クラスでも同様の処理を行う
                base.PreExecute();
            }
            finally
            {
                // The base PreExecute runs after the snapshot, inside the same try, so the end log
                // always follows.
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ファイルリストの、情報を復帰する
        /// </summary>
        protected override void RestoreFileListView()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Nothing is restored without clipboard data.
                if (this.ClipboardData != null)
                {
                    // ドラッグ直下のカットアンドペーストであれば、元のバッファに戻す。
                    if (!(this.ClipboardData.DragSourceType.Equals(DtDragSourceType.Browser))
                        && (this.m_beforeSelectedItems != null) && (this.m_beforeSelectedItems.Count > 0)
                        && this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count == 0)
                    {
                        // 選択情報初期化
                        Collection<IDtViewItemInfo> searchList = new Collection<IDtViewItemInfo>();

                        // Restoration needs all of: a source other than a browser drag, a
                        // non-empty snapshot, and no current selection.
                        foreach (IDtViewItemInfo itemSr in this.m_beforeSelectedItems)
                        {
                            // Each remembered item is matched against the current file list items,
                            // which may be new objects after the refresh.
                            foreach (IDtViewItemInfo itemDs in
                                this.LogicViewModel.Agent.Browser.Status.FileListItems)
                            {
                                // EqualsItem compares items, not references; for example, if A and
                                // B were selected and only B still appears, only B's current
                                // object is collected.
                                if (itemDs.EqualsItem(itemSr))
                                {
                                    searchList.Add(itemDs);
                                    // The first match ends the inner loop, so each remembered item
                                    // adds at most one entry.
                                    break;
                                }
                            }
                        }

                        // 選択している実行ファイル復元
                        if (searchList.Count > 0)
                        {
                            // The selection is replaced only when at least one remembered item
                            // still exists; otherwise the list stays unselected.
                            this.LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(searchList);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region [実行系メソッド]
        /// <summary>
        /// ファイルを移動する
        /// </summary>
        /// <param name="i_copyItemData">コピー元情報</param>
        /// <param name="io_destItem">コピー / 貼り付け先情報</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">同名ファイル上書き確認を「はい」で処理するかのフラグ</param>
        /// <param name="io_resultData">コピー / 貼り付けの実行結果</param>
        /// <returns>コピー処理の結果</returns>
        private DtResultLoopType innerMoveSingleFile(
            CDtCopyItemData i_copyItemData,
            ref CDtItem io_destItem,
            bool i_folderOverwriteConfirmDialogYesFlag,
            CDtResultData io_resultData)
        {
            // バージョンアップ時指摘事項対応
            // 進捗状態の通知
            this.Worker.ReportProgress(0, this.Cabinet.GetDisplayItemName(io_destItem.Location));

            // 移動元アイテム作成
            CDtItem sourceItem = CDtCommonDataUtility.CreateItem(i_copyItemData.FilePath, DtItemType.FILE);
            // The extended properties are read once and reused by every InnerMove attempt below,
            // including the overwrite and suffix retries.
            IList<CDtItemProperty> extendProperties =
                CDtCabinetCommandUtility.GetExtendProperties(this.LogicViewModel, this.Cabinet, i_copyItemData);

            // 内部移動実行
            try
            {
                // The first attempt never overwrites; name clashes arrive as the two exceptions
                // handled below, and any other exception leaves this method.
                this.Cabinet.InnerMove(sourceItem, io_destItem, false, this.LogicViewModel, extendProperties);
            }
            catch (CDtDuplicatedAndRenamedException e)
            {
                // The cabinet renamed the item itself. From here on the renamed location stands in
                // as the destination, and the move counts as Proceed.
                CDtDefines.Logger.LogErrorException(e);

                // ファイル名が重複したため、リネームした場合は、リネーム後のアイテムで改めて処理する
                io_destItem = CDtCommonDataUtility.CreateItem(e.RenamedItemLocation, DtItemType.FILE);
            }
            catch (CDtDuplicatedException e)
            {
                // The log records the clash before the type check decides between skipping and
                // asking the user.
                CDtDefines.Logger.LogErrorException(e);

                // ファイル重複した旨のメッセージ表示
                // ファイル同士では無い場合は、メッセージを出すとともにコピー・貼り付けに失敗した旨を表示
                if (!this.IsSameFileType(io_destItem, this.ProgressDialog))
                {
                    // A clash with an item of another type skips this file without changing
                    // io_resultData.
                    return DtResultLoopType.Skip;
                }

                // 上書き確認ダイアログを表示し、ダイアログの状態によって処理を変更
                DtResultLoopType resultType = this.FileOverwriteConfirm(sourceItem, io_destItem, true, i_folderOverwriteConfirmDialogYesFlag, this.Cabinet);

                // Only a Break answer marks the whole run as Cancel. Any other non-Proceed answer
                // is handed back unchanged for the caller's loop to interpret.
                if (!DtResultLoopType.Proceed.Equals(resultType))
                {
                    // ユーザの意思は、無処理もしくは管理者チェック失敗のためそのまま戻す
                    if (DtResultLoopType.Break.Equals(resultType))
                    {
                        // For example, if the dialog answers Break, the run becomes Cancel and the
                        // loop stops; a Skip answer only passes over this file.
                        io_resultData.Result = DtResultType.Cancel;
                    }

                    // Any non-Proceed answer returns before the move, so the source file stays
                    // where it was.
                    return resultType;
                }
                else if (this.IsCheckedFileOverwriteDialog)
                {
                    // チェックボックスがオンの場合、移動先のファイルに「_」を付与して移動し名称変更
                    io_destItem =
                        this.innerCopyMoveNoOverwrite(sourceItem, string.Empty, extendProperties);
                }
                else
                {
                    // プレビュー画面から移動したとき、格納してある上書きメッセージの取消しを行う
                    this.LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(
                        this.CancelPreview), io_destItem.Location);

                    // ファイルが重複したため、ファイルを上書き移動する
                    this.Cabinet.InnerMove(sourceItem, io_destItem, true, this.LogicViewModel, extendProperties);
                }
            }

            // The log shows the final destination, which may be the renamed, suffixed or
            // overwritten location.
            CDtDefines.Logger.LogComment(15u,
                "FileInnerMove:{0} -> {1} at {2}",
                new object[] { sourceItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName() });

            // Proceed is returned after a plain move, a cabinet rename, a suffixed move or an
            // overwrite alike.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// フォルダを移動する
        /// </summary>
        /// <param name="i_copyItemData">コピー元情報</param>
        /// <param name="io_destItem">移動先情報</param>
        /// <param name="io_resultData">コピー / 貼り付けの実行結果</param>
        /// <param name="io_folderOverwriteConfirmDialogYesFlag">同名ファイル上書き確認を「はい」で処理するかのフラグ</param>
        /// <returns>コピー処理の結果</returns>
        private DtResultLoopType innerMoveFolder(
            CDtCopyItemData i_copyItemData,
            ref CDtItem io_destItem,
            CDtResultData io_resultData,
            ref bool io_folderOverwriteConfirmDialogYesFlag)
        {
            // バージョンアップ時指摘事項対応
            // 進捗状態の通知
            this.Worker.ReportProgress(0, this.Cabinet.GetDisplayItemName(io_destItem.Location));

            // 移動元アイテム作成
            CDtItem sourceItem = CDtCommonDataUtility.CreateItem(i_copyItemData.FilePath, DtItemType.FOLDER);
            // As for files, the properties are computed once and shared by the first attempt and
            // any retry.
            IList<CDtItemProperty> extendProperties =
                CDtCabinetCommandUtility.GetExtendProperties(this.LogicViewModel, this.Cabinet, i_copyItemData);

            // 内部移動実行
            try
            {
                // The first attempt does not overwrite; a clash comes back as an exception.
                this.Cabinet.InnerMove(sourceItem, io_destItem, false, this.LogicViewModel, extendProperties);
            }
            catch (CDtDuplicatedAndRenamedException e)
            {
                // The renamed location replaces the destination and the move counts as done, so
                // PasteFolder updates the view for the renamed folder.
                CDtDefines.Logger.LogErrorException(e);

                // フォルダ名が重複したため、リネームした場合は、リネーム後のアイテムで改めて処理する
                io_destItem = CDtCommonDataUtility.CreateItem(e.RenamedItemLocation, DtItemType.FOLDER);
            }
            catch (CDtDuplicatedException e)
            {
                // The clash is logged before the type check and the dialog.
                CDtDefines.Logger.LogErrorException(e);

                // フォルダ同士では無い場合は、メッセージを出すとともにコピー・貼り付けに失敗した旨を表示
                if (!this.IsSameFileType(io_destItem, this.ProgressDialog))
                {
                    // コピー・貼り付け処理に失敗した旨を表示
                    return DtResultLoopType.Skip;
                }

                // 上書き確認ダイアログを表示し、ダイアログの状態によって処理を変更
                DtResultLoopType resultType = this.FolderOverwriteConfirm(io_destItem, ref io_folderOverwriteConfirmDialogYesFlag);
                // FolderOverwriteConfirm receives the flag by ref and may change it, so one answer
                // can carry over to later folders in the same run.
                if (!DtResultLoopType.Proceed.Equals(resultType))
                {
                    // ユーザの意思は、無処理もしくは管理者チェック失敗のため処理中断
                    if (DtResultLoopType.Break.Equals(resultType))
                    {
                        // Only Break turns the whole run into Cancel; other non-Proceed answers
                        // just return.
                        io_resultData.Result = DtResultType.Cancel;
                    }

                    // Returning here leaves the source folder in place.
                    return resultType;
                }
                else if (this.IsCheckedFolderOverwriteConfirmDialog)
                {
                    // チェックボックスがオンの場合、移動先のフォルダに「_」を付与して移動し名称変更
                    io_destItem = this.innerCopyMoveNoOverwrite(sourceItem, string.Empty, extendProperties);
                }
                else
                {
                    // プレビュー画面から移動したとき、格納してある上書きメッセージの取消しを行う
                    this.LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(
                        this.CancelPreview), io_destItem.Location);

                    // フォルダが重複したため、フォルダを上書き移動する
                    this.Cabinet.InnerMove(sourceItem, io_destItem, true, this.LogicViewModel, extendProperties);
                }
            }

            // The logged destination is the final one after any rename, suffix or overwrite.
            CDtDefines.Logger.LogComment(
                15u,
                "FileInnerMove:{0} -> {1} at {2}",
                new object[] { sourceItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName() });

            // Reached after every successful path, so PasteFolder updates the view for the folder.
            return DtResultLoopType.Proceed;
        }
        #endregion
    }
}
