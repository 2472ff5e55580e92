#region Abstract

/// <summary>
/// アイテム出力処理クラス
/// </summary>

#endregion Abstract

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;

    /// <summary>
    /// アイテム出力処理クラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtWorkingFolderItemExportCommand : CDtFileExportCommand
    {
        /// <summary>書誌情報更新フラグ</summary>
        private bool m_metaDataIsCommentRenew = false;
        /// <summary>書誌ファイルの回章コメント</summary>
        private string m_metaDataCircularComment = null;

        /// <summary>
        /// BackgroundWorkerに渡す引数
        /// </summary>
        public override object RunWorkerArgument
        {
            // The getter always returns null, so the argument cannot be read back; the setter
            // exists only to set up this command's state from the caller's array.
            get
            {
                return null;
            }

            set
            {
                // This is set before the array is checked, so the output bar flag becomes true
                // even when the array is rejected. itemDelete later passes IsOutputBarUsed ==
                // false to the delete command, which is then false.
                this.IsOutputBarUsed = true;

                object[] param = value as object[];
                // Only a 10-element object array is accepted; any other value leaves every other
                // property as it was. Index 0 and index 9 are not read. The casts of index 6 and 7
                // unbox, so a null or non-bool there throws.
                if (null != param && 10 == param.Length)
                {
                    // ExecuteAgent is needed below to read the browser's current file list display
                    // type.
                    this.ExecuteAgent = LogicViewModel.Agent;
                    // The export type is forced to MetaData, so ExportItems, copy and
                    // overwriteConfirmDialog all take their bibliographic-data branches for a
                    // command set up through this property.
                    this.ExportType = DtExportType.MetaData;
                    this.SetDownLoadTargetList(param[1] as IList);
                    this.MetaDataExportTargetName = param[2] as String;
                    this.MetaDataExportPath = param[3] as String;
                    this.ProgressDialog = param[4] as Window;
                    this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(param[5] as Window);
                    this.MetaDataIsDeptUniFlow = (bool)param[6];
                    this.MetaDataIsItemDelete = (bool)param[7];
                    this.NavigationTreeItem = param[8] as CDtTreeItemViewModel;
                    // NavigationTreeItem is dereferenced at once, so a null or wrongly typed value
                    // at index 8 throws here.
                    this.ViewItemInfoList = this.NavigationTreeItem.ChildNodes.ViewItemInfoList;

                    // The thumbnail request follows the current large, middle or small icon view.
                    // For any other display type ThumbnailsRequest keeps its previous value.
                    // ExportItems passes it to CDtWorkingFolderIOHelper.GetItem when it reloads
                    // each item.
                    if (DtFileListType.LargeIcon.Equals(ExecuteAgent.Browser.Status.FileListData.DisplayFileListType))
                    {
                        this.ThumbnailsRequest = CDtProtocolHandlerHelper.LargeThumbnailRequest;
                    }
                    else if (DtFileListType.MiddleIcon.Equals(ExecuteAgent.Browser.Status.FileListData.DisplayFileListType))
                    {
                        this.ThumbnailsRequest = CDtProtocolHandlerHelper.MiddleThumbnailRequest;
                    }
                    else if (DtFileListType.SmallIcon.Equals(ExecuteAgent.Browser.Status.FileListData.DisplayFileListType))
                    {
                        this.ThumbnailsRequest = CDtProtocolHandlerHelper.SmallThumbnailRequest;
                    }
                }
            }
        }

        /// <summary>作業用領域から削除アイテム格納用リスト( key=書誌ファイルパス,value=ファイル名（拡張子あり) )</summary>
        private Dictionary<string, string> m_removeItemPathList = new Dictionary<string, string>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtWorkingFolderItemExportCommand()
        {
            // The circular comment dialog callback is bound to circularCommentDialog, which
            // records a renewed comment in m_metaDataIsCommentRenew and m_metaDataCircularComment;
            // copy then uses that comment instead of each item's own.
            this.ExportCircularCommentDialogDelegate
                = new CircularCommentDialogDelegate(this.circularCommentDialog);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">コマンド処理対象のLogicViewModel。通常、生成元となるLogicViewModel。</param>
        /// <param name="i_commandParameter">コマンド実行時に指定された引数</param>
        /// <param name="i_parentNavigationTreeItem">ファイル保存元ナビゲーションツリー(ファイル)</param>
        /// <param name="i_list">処理対象の書誌リスト（本棚の内容）</param>
        /// <param name="i_destPath">出力先</param>
        public CDtWorkingFolderItemExportCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, IList i_list, string i_destPath)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_list, i_destPath)
        {
            // Binds the same circular comment callback as the parameterless constructor, so both
            // ways of creating the command behave alike.
            this.ExportCircularCommentDialogDelegate
                = new CircularCommentDialogDelegate(this.circularCommentDialog);
        }

        /// <summary>
        /// 実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // The three handlers are attached before RunWorkerAsync so that no progress,
                // completion or work event is raised before a handler is in place.
                base.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ExportItemWorkerRunWorkerProgressChangedEventHandler);
                base.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ExportItemWorkerRunWorkerCompletedEventHandler);
                base.Worker.DoWork += new DoWorkEventHandler(this.DoExportItemWorkEventHandler);

                // The work runs on the background worker while ShowDialog blocks this thread on
                // the modal progress dialog; the dialog must therefore be closed by the completion
                // side for Execute to return.
                base.Worker.RunWorkerAsync();

                (this.ProgressDialog as CDtCopyDialog).ShowDialog();
            }
            finally
            {
                // Runs even when ShowDialog or the worker setup throws, so every start log entry
                // gets its end entry.
                CDtDefines.Logger.LogFunctionEnd(
                    System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 書誌情報ファイルの読込、壊れがある場合エラーとする。
        /// ファイルのエンコードチェック、XMLの正常かチェック。SchemaValidationは行わない
        /// </summary>
        /// <returns>結果データ</returns>
        protected override CDtResultData SetMetaData()
        {
            CDtResultData resultData = new CDtResultData();
            // In the MetaDataIsDeptUniFlow mode the base metadata read and check are skipped and
            // an empty result data object is returned instead.
            if (!this.MetaDataIsDeptUniFlow)
            {
                resultData = base.SetMetaData();
            }
            return resultData;
        }

        /// <summary>
        /// アイテムのエクスポート処理
        /// </summary>
        /// <returns>実行結果</returns>
        protected override CDtResultData ExportItems()
        {
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // IsOverwriteFilePlural is set only for more than one target;
                // overwriteConfirmDialog uses it to decide whether to fill slots 1 and 3 of its
                // dialog parameters.
                if (1 < this.DownLoadTargetList.Count)
                {
                    this.IsOverwriteFilePlural = true;
                }
                // Holds copy's verdict for the current item: Proceed and Skip both go on to the
                // next item, and only Break ends the loop.
                DtResultLoopType continueFlag = DtResultLoopType.Proceed;

                for (int count = 0; count < this.DownLoadTargetList.Count; count++)
                {
                    bool isExportForce = false;
                    // Forcing happens only after the user chose "all yes" and left the
                    // keep-both-names checkbox clear. copy then skips the existing-file check and
                    // overwrites, and no further dialog appears for later items.
                    if (this.IsSelectedAllYesOverwriteFileConfirm && !this.IsCheckedFileOverwriteDialog)
                    {
                        isExportForce = true;
                    }

                    // ファイルコピー
                    CDtWorkingFolderItem workingItem = this.DownLoadTargetList[count] as IDtViewItemInfo as CDtWorkingFolderItem;
                    string destFilePath = string.Empty;
                    // 書誌ファイル
                    if (this.ExportType == CDtFileExportCommand.DtExportType.MetaData)
                    {
                        // The item is reloaded with the current thumbnail request before its paths
                        // are read.
                        workingItem = CDtWorkingFolderIOHelper.GetItem(workingItem, this.ThumbnailsRequest, false);
                        if (this.MetaDataIsDeptUniFlow)
                        {
                            // In this mode the document keeps its position relative to the
                            // metadata file, rebuilt under MetaDataExportPath. DestPath becomes
                            // that file's directory.
                            destFilePath = this.MetaDataExportPath + Path.DirectorySeparatorChar +
                                        CDtBrowserPathUtility.GetRelativePath(workingItem.MetaDataFilePath, workingItem.DocumentFilePath, false);
                            this.DestPath = Path.GetDirectoryName(destFilePath);
                        }
                        else
                        {
                            // Each item gets a fresh random name from the exporter. With
                            // MetaDataExportPath "C:\out" and RandomName "r1", the document goes
                            // to "C:\out\r1\a.pdf", and copy writes the metadata to
                            // "C:\out\r1.iwc".
                            this.RandomName = CDtMetaDataExporter.GetRandomMetadataFileName(this.MetaDataExportPath);
                            this.DestPath = this.MetaDataExportPath + Path.DirectorySeparatorChar + this.RandomName;
                            destFilePath = this.DestPath + Path.DirectorySeparatorChar + workingItem.FileLeafName;
                        }
                        // Checking DestPath and creating the directory of destFilePath agree in
                        // both branches, because each branch makes DestPath exactly the directory
                        // that destFilePath sits in.
                        if (!Directory.Exists(this.DestPath))
                        {
                            CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}",
                                Path.GetDirectoryName(destFilePath),
                                System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                            Directory.CreateDirectory(Path.GetDirectoryName(destFilePath));
                        }

                        // The preview is cancelled before the copy whenever items are to be
                        // deleted after export. The call goes through the agent's Invoke, which
                        // runs cancelPreview there and not on this worker thread.
                        if (this.MetaDataIsItemDelete)
                        {
                            // 工程表プレビュー内容の読込・読込中のストリームClose
                            CancelSetPreviewDelegate callMethod = this.cancelPreview;
                            base.LogicViewModel.Agent.Invoke(callMethod);
                        }
                    }
                    // 対象ファイル
                    else
                    {
                        // For non-metadata exports every item goes straight into the fixed
                        // DestPath under its own leaf name.
                        destFilePath = this.DestPath + Path.DirectorySeparatorChar + workingItem.FileLeafName;
                    }
                    // The same result data object is shared by every item, so an error or abort
                    // set by a later item replaces an earlier item's result.
                    continueFlag = this.copy(workingItem.DocumentFilePath, destFilePath, isExportForce, workingItem, resultData);
                    if (DtResultLoopType.Break.Equals(continueFlag))
                    {
                        break;
                    }
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                // Each handled exception type sets Error with its own message ID and error code;
                // any other exception type is not caught here and passes to the caller after the
                // finally block.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            catch (CDtMetaDataSyntaxErrorException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("102"));
            }
            catch (CDtMetaDataSchemaValidationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("103"));
            }
            finally
            {
                // This runs even after an exception or a break, so items already deleted before
                // the failure are still reported to the monitor window as deleted.
                if (this.m_removeItemPathList.Count > 0)
                {
                    CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(base.LogicViewModel, this.m_removeItemPathList, DtNewArrivalUpdateDataTypes.Deleted);
                }
                CDtDefines.Logger.LogLocalFunctionEnd(
                    System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    "Result = {0}", resultData.Result);
            }
            return resultData;
        }

        /// <summary>
        /// ファイルコピー
        /// </summary>
        /// <param name="i_bindListPath">移動元パス</param>
        /// <param name="i_afterExportFilePath">移動先パス</param>
        /// <param name="i_isForce">上書き確認ダイアログ無</param>
        /// <param name="i_fileItem">事物アイテム</param>
        /// <param name="io_resultData">結果データ</param>
        /// <returns>ループ判定</returns>
        private DtResultLoopType copy(string i_bindListPath, string i_afterExportFilePath, bool i_isForce,
            CDtWorkingFolderItem i_fileItem, CDtResultData io_resultData)
        {
            // プログレスダイアログに出力対象を通知
            string fileName = Path.GetFileName(i_bindListPath);
            // Stays empty for non-metadata exports, where no bibliographic file is written.
            string metaDataExportPath = string.Empty;
            // Progress 0 marks the start of this file and progress 100 below marks its end, both
            // carrying the file name for the dialog.
            this.Worker.ReportProgress(0, fileName);

            // ファイルが既にあるか？
            if (!i_isForce && File.Exists(i_afterExportFilePath))
            {
                // copyCaseDuplicated may ask the user, rename the destination, and then call copy
                // again. On that second call the existing-file check is either skipped by force or
                // made against a new name.
                return copyCaseDuplicated(i_bindListPath, i_afterExportFilePath, i_fileItem, io_resultData);
            }

            // メタデータ出力ファイルパス生成
            if (this.ExportType == DtExportType.MetaData)
            {
                // In this mode the metadata file keeps its original file name and goes directly
                // under MetaDataExportPath, so it can clash with an existing file and is checked
                // separately.
                if (this.MetaDataIsDeptUniFlow)
                {
                    metaDataExportPath = this.MetaDataExportPath
                                        + Path.DirectorySeparatorChar
                                        + Path.GetFileName(i_fileItem.MetaDataFilePath);
                    // 書誌ファイルの重複確認を行う
                    if (!i_isForce && File.Exists(metaDataExportPath))
                    {
                        // Skip or Break from the metadata check returns before anything is copied
                        // for this item; only Proceed goes on to the copy.
                        DtResultLoopType tobreak = this.confirmCaseMetaDataDuplicated(i_fileItem.MetaDataFilePath, metaDataExportPath, i_fileItem);
                        if (!DtResultLoopType.Proceed.Equals(tobreak))
                        {
                            return tobreak;
                        }
                    }
                }
                else
                {
                    // The metadata path is the random folder name plus ".iwc" beside the folder
                    // that ExportItems created, so it pairs with the document copied into that
                    // folder.
                    metaDataExportPath = this.MetaDataExportPath
                                        + Path.DirectorySeparatorChar
                                        + this.RandomName + ".iwc";
                }
            }

            // file copy
            Selnevel.iW.Common.Library.IO.CIwFile.Copy(i_bindListPath, i_afterExportFilePath, i_isForce);

            // 書誌情報の出力
            if (this.ExportType == DtExportType.MetaData)
            {
                // The comment written is the renewed comment when the circular comment dialog
                // stored one, and otherwise the item's own circular comment. The exported document
                // path is also passed to the exporter.
                try
                {
                    CDtMetaDataExporter.CopyMetaData(i_fileItem.MetaDataFilePath, metaDataExportPath, i_afterExportFilePath,
                        this.m_metaDataIsCommentRenew ? this.m_metaDataCircularComment : i_fileItem.CircularComment, this.MetaDataIsDeptUniFlow);
                }
                catch (Exception)
                {
                    // On any failure the copied document and any partly written metadata file are
                    // removed, so no half-exported item is left, and the exception is rethrown to
                    // ExportItems.
                    if (File.Exists(i_afterExportFilePath))
                    {
                        File.Delete(i_afterExportFilePath);
                    }

                    if (File.Exists(metaDataExportPath))
                    {
                        // Collecting and waiting for pending finalizers lets any unreachable
                        // object that still holds the metadata file open be finalized before
                        // File.Delete runs.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        File.Delete(metaDataExportPath);
                    }

                    throw;
                }

                try
                {
                    // The exported metadata gets the source metadata file's last-write time. A
                    // failure here is only logged, and the export of this item still counts as
                    // done.
                    File.SetLastWriteTime(metaDataExportPath, File.GetLastWriteTime(i_fileItem.MetaDataFilePath));
                }
                catch (ArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (NotSupportedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                // The item is deleted only after both the document and its metadata were exported.
                // A delete error breaks the whole loop, so later items are neither exported nor
                // deleted.
                if (this.MetaDataIsItemDelete)
                {
                    this.itemDelete(i_fileItem, io_resultData);
                    if (DtResultType.Error.Equals(io_resultData.Result))
                    {
                        // 削除失敗
                        return DtResultLoopType.Break;
                    }
                }
            }

            // Logged only when the file was exported; the paths refused or skipped above return
            // earlier and log nothing.
            CDtDefines.Logger.LogComment(15u, "FileExport:{0} -> {1} at {2}",
                i_fileItem.DocumentFilePath, i_afterExportFilePath,
                System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

            // プログレスダイアログに出力完了を通知
            this.Worker.ReportProgress(100, fileName);

            // Cancellation is checked only after a file finishes, so the file in progress is
            // always completed before the loop stops.
            if (this.Worker.CancellationPending)
            {
                return DtResultLoopType.Break;
            }
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// 書誌情報の重複確認
        /// </summary>
        /// <param name="i_metaDataPath">出力元のメタデータパス</param>
        /// <param name="i_metaDataExportPath">出力先のメタデータパス</param>
        /// <param name="i_fileItem">事物アイテム</param>
        /// <returns>ループ判定</returns>
        private DtResultLoopType confirmCaseMetaDataDuplicated(string i_metaDataPath, string i_metaDataExportPath, CDtWorkingFolderItem i_fileItem)
        {
            // ダイアログでの上書き確認（全てにはい・全てにいいえ選択時は確認をスキップ）
            if (!this.IsSelectedAllYesOverwriteFileConfirm)
            {
                // The whole dialog is skipped once "all yes" was chosen, and the method returns
                // Proceed so the metadata file is overwritten. The dialog returns a two-element
                // list: the dialog result, then the checkbox state.
                List<object> retList = null;
                FileInfo exportFileInfo = new FileInfo(i_metaDataPath);
                FileInfo existingFileInfo = new FileInfo(i_metaDataExportPath);
                OverwriteConfirmDialogDelegate callMethod = this.overwriteConfirmDialog;
                // The dialog is shown through the agent's Invoke, so this worker thread waits for
                // the user's answer.
                retList = base.LogicViewModel.Agent.Invoke(callMethod, existingFileInfo, exportFileInfo, i_fileItem, this.IsCheckedFileOverwriteDialog) as List<object>;
                // Yes and AllYes continue to the copy. No skips this item. Any other result
                // stops the loop without changing the result data.
                if (retList[0].Equals(DtBrowserDialogResult.Yes) || retList[0].Equals(DtBrowserDialogResult.AllYes))
                {
                    // 上書きを選択したら終了
                    if (retList[0].Equals(DtBrowserDialogResult.AllYes))
                    {
                        // 全てにはいを選択した場合
                        this.IsSelectedAllYesOverwriteFileConfirm = true;
                    }
                    // retList[1] is the checkbox value returned by overwriteConfirmDialog, so a
                    // choice made in this dialog also governs the document copy and later items.
                    bool? isCheckedNoOverwriteCheckBox = retList[1] as bool?;
                    if (isCheckedNoOverwriteCheckBox != null)
                    {
                        this.IsCheckedFileOverwriteDialog = (bool)isCheckedNoOverwriteCheckBox;
                    }
                }
                else if (retList[0].Equals(DtBrowserDialogResult.No))
                {
                    // 同名不許可の場合は中止する。（通常ありえない）
                    return DtResultLoopType.Skip;
                }
                else
                {
                    return DtResultLoopType.Break;
                }
            }

            // Also reached after Yes or AllYes, so overwriting the metadata goes ahead through the
            // caller's copy.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// ファイルコピー(出力先にファイルが存在する)
        /// </summary>
        /// <param name="i_bindListPath">移動元パス</param>
        /// <param name="i_afterExportFilePath">移動先パス</param>
        /// <param name="i_fileItem">事物アイテム</param>
        /// <param name="io_resultData">結果データ</param>
        /// <returns>ループ判定</returns>
        private DtResultLoopType copyCaseDuplicated(string i_bindListPath, string i_afterExportFilePath, CDtWorkingFolderItem i_fileItem,
            CDtResultData io_resultData)
        {
            // When overwrite-save mode is off, non-metadata exports never show a dialog. Both
            // flags are set true, so this item and every later duplicate get a new name instead of
            // being overwritten. Because the checkbox flag is true, ExportItems never forces, and
            // each later duplicate comes back here.
            if (this.ExportType != DtExportType.MetaData
                    && !CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
            {
                // 上書き確認ダイアログを出さない設定の場合
                this.IsSelectedAllYesOverwriteFileConfirm = true;
                this.IsCheckedFileOverwriteDialog = true;
            }

            // ダイアログでの上書き確認（全てにはい・全てにいいえ選択時は確認をスキップ）
            if (!this.IsSelectedAllYesOverwriteFileConfirm)
            {
                // Same dialog as confirmCaseMetaDataDuplicated, here comparing the source document
                // with the existing destination document.
                List<object> retList = null;
                FileInfo exportFileInfo = new FileInfo(i_bindListPath);
                FileInfo existingFileInfo = new FileInfo(i_afterExportFilePath);
                OverwriteConfirmDialogDelegate callMethod = this.overwriteConfirmDialog;
                retList = base.LogicViewModel.Agent.Invoke(callMethod, existingFileInfo, exportFileInfo, i_fileItem, this.IsCheckedFileOverwriteDialog) as List<object>;
                if (retList[0].Equals(DtBrowserDialogResult.Yes) || retList[0].Equals(DtBrowserDialogResult.AllYes))
                {
                    // 上書きを選択したら終了
                    if (retList[0].Equals(DtBrowserDialogResult.AllYes))
                    {
                        // 全てにはいを選択した場合
                        this.IsSelectedAllYesOverwriteFileConfirm = true;
                    }
                    // A non-null checkbox value replaces the stored one and so decides, just
                    // below, between renaming and overwriting.
                    bool? isCheckedNoOverwriteCheckBox = retList[1] as bool?;
                    if (isCheckedNoOverwriteCheckBox != null)
                    {
                        this.IsCheckedFileOverwriteDialog = (bool)isCheckedNoOverwriteCheckBox;
                    }
                }
                else if (retList[0].Equals(DtBrowserDialogResult.No))
                {
                    // スキップ
                    return DtResultLoopType.Skip;
                }
                else
                {
                    // 中止（通常ありえない）
                    io_resultData.Result = DtResultType.Abort;
                    // Only this branch marks the result as Abort; a No answer leaves the result
                    // data unchanged and only skips the item.
                    return DtResultLoopType.Break;
                }
            }

            // 上書きしない場合は、作業先に別名（新規出力）する
            if (this.IsCheckedFileOverwriteDialog)
            {
                // With the checkbox set, copy gets a new path and force false, so it checks that
                // new name for existence again. With it clear, the original path is kept and force
                // is true, so the existing file is overwritten.
                i_afterExportFilePath = CDtCopyMoveCommon.GetNoOverwriteDestFilePath(i_afterExportFilePath);
            }

            // ファイルコピー
            DtResultLoopType tobreak = this.copy(i_bindListPath, i_afterExportFilePath,
                                                !this.IsCheckedFileOverwriteDialog, i_fileItem,
                                                io_resultData);
            // Whatever copy returns, Proceed included, is passed straight back to ExportItems.
            if (!DtResultLoopType.Proceed.Equals(tobreak))
            {
                return tobreak;
            }
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// アイテム削除処理
        /// </summary>
        /// <param name="i_deleteItem">削除アイテム</param>
        /// <param name="io_resultData">結果データ</param>
        private void itemDelete(CDtWorkingFolderItem i_deleteItem, CDtResultData io_resultData)
        {
            // Only the first entry in DownLoadTargetList that EqualsItem matches is collected, so
            // at most one item is deleted per call.
            List<IDtViewItemInfo> deleteTargetList = new List<IDtViewItemInfo>();
            foreach (object item in this.DownLoadTargetList)
            {
                IDtViewItemInfo listtemp = item as IDtViewItemInfo;
                if (null != listtemp
                        && i_deleteItem.EqualsItem(listtemp))
                {
                    deleteTargetList.Add(listtemp);
                    break;
                }
            }

            // When no entry matches, nothing is deleted and the result data is left unchanged.
            if (0 < deleteTargetList.Count)
            {
                // The delete command parameter is derived from this command's own parameter with
                // the ItemDelete command ID.
                CDtCommandParameter deleteCommandParameter = CDtLogicViewModelUtility.CreateCommandParameter(
                    base.CommandParameter, DtCommandId.ItemDelete, false);
                // The fourth element is IsOutputBarUsed == false, which is false for commands set
                // up through RunWorkerArgument.
                object[] deleteParameters = new object[] { deleteCommandParameter, base.NavigationTreeItem,
                deleteTargetList, this.IsOutputBarUsed == false, false };
                // The delete command runs synchronously on this thread through RunWorkerSync, and
                // its first returned element is taken as the result.
                IDtSynchronizableBusinessWorker deleteBusinessFileInfoExportWorker = (LogicViewModel.GetActionCommand(
                        DTActionCommandType.WorkingFolderItemDeleteCommand, deleteParameters) as IDtSynchronizableBusinessWorker);
                CDtResultData deleteResultData = null;
                if (null != deleteBusinessFileInfoExportWorker)
                {
                    deleteResultData = (deleteBusinessFileInfoExportWorker.RunWorkerSync(LogicViewModel.CabinetPlugInDataManager) as object[])[0] as CDtResultData;
                }
                // A missing worker or result throws ArgumentException. ExportItems does not catch
                // that type, so it reaches the caller after ExportItems' finally block has
                // reported any earlier deletions.
                if (null != deleteResultData)
                {
                    // The delete result is merged into the shared result. On Error, message
                    // MG_FLV_0181 is built from the detail data, and copy then stops the loop.
                    io_resultData.SetResultData(deleteResultData);
                    if (io_resultData.Result.Equals(DtResultType.Error))
                    {
                        // 削除エラー
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null as Exception, "MG_FLV_0181", io_resultData.DetailData as String);
                        return;
                    }
                    else if (io_resultData.Result.Equals(DtResultType.Success))
                    {
                        CDtWorkingFolderItem deleteItem = deleteTargetList[0] as CDtWorkingFolderItem;
                        // 削除に成功した場合はリスト登録
                        if (null != deleteItem)
                        {
                            // Dictionary.Add throws ArgumentException if the same metadata path
                            // was already recorded. The key is what
                            // UpdateMonitorWindowForWorkingFolder uses to report the deletion.
                            this.m_removeItemPathList.Add(deleteItem.MetaDataFilePath, deleteItem.FileLeafName);
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("delete failed.");
                }
            }
        }

        #region 上書き確認ダイアログ委譲型参照代入

        /// <summary>上書き確認ダイアログコール用</summary>
        /// <param name="i_presentFileInfo">出力先ファイル情報</param>
        /// <param name="i_newFileInfo">出力対象ファイル情報</param>
        /// <param name="i_sourceItem">出力対象</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">出力先にファイルが存在する場合のダイアログの「同名で保存する」にチェック有無</param>
        /// <returns>上書き確認ダイアログ</returns>
        private delegate IList<Object> OverwriteConfirmDialogDelegate(FileInfo i_presentFileInfo, FileInfo i_newFileInfo, CDtWorkingFolderItem i_sourceItem, bool i_isCheckedNoOverwriteCheckBox);

        /// <summary>
        /// 上書き確認ダイアログ
        /// </summary>
        /// <param name="i_presentFileInfo">出力先ファイル情報</param>
        /// <param name="i_newFileInfo">出力対象ファイル情報</param>
        /// <param name="i_sourceItem">出力対象</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">出力先にファイルが存在する場合のダイアログの「同名で保存する」にチェック有無</param>
        /// <returns>上書き確認ダイアログ</returns>
        private IList<Object> overwriteConfirmDialog(FileInfo i_presentFileInfo, FileInfo i_newFileInfo,
            CDtWorkingFolderItem i_sourceItem, bool i_isCheckedNoOverwriteCheckBox)
        {
            // The dialog reads 13 slots by position. Slots 2 and 4 stay null, and slots 1 and 3
            // are set false only for a single item and left null otherwise.
            object[] dialogParam = new object[13];
            dialogParam[0] = i_newFileInfo.Name;
            if (!this.IsOverwriteFilePlural)
            {
                dialogParam[1] = false;
                dialogParam[3] = false;
            }
            // A folder shortcut icon is preferred for the existing file; when none is returned the
            // file's large icon is used. The new file gets the same choice below.
            ImageSource icon = CDtIconManager.Instance.GetFolderShortcutIcon(
                i_presentFileInfo.FullName,
                CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
            if (null != icon)
            {
                dialogParam[5] = icon;
            }
            else
            {
                dialogParam[5] = CDtIconManager.Instance.GetLargeIconFromFilePath(i_presentFileInfo.FullName);
            }
            dialogParam[6] = i_presentFileInfo.Length;
            // The existing file shows its file-system write time. The new file shows the item's
            // Modified value converted to the current culture, not the source file's own time.
            dialogParam[7] = i_presentFileInfo.LastWriteTime;
            icon = CDtIconManager.Instance.GetFolderShortcutIcon(i_newFileInfo.FullName,
                CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
            if (null != icon)
            {
                dialogParam[8] = icon;
            }
            else
            {
                dialogParam[8] = CDtIconManager.Instance.GetLargeIconFromFilePath(i_newFileInfo.FullName);
            }
            dialogParam[9] = i_newFileInfo.Length;
            dialogParam[10] = CDtBrowserConvertUtility.ParseToCurrentCultureDateTime(i_sourceItem.Modified);
            dialogParam[11] = i_isCheckedNoOverwriteCheckBox;
            // For metadata exports the checkbox slot is null. The value passed in is still
            // returned in the list unless the dialog's checkbox has a value.
            if (this.ExportType == DtExportType.MetaData)
            {
                dialogParam[11] = null;
            }
            dialogParam[12] = false;
            CDtDialogData copyOwerWriteParam = new CDtDialogData(
                    this.OwnerWindowInfo.OwnerWindow, null, null, dialogParam);
            CDtCabinetFileOverwriteConfirmDialog copyOwerWriteDialog =
                        CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileOverwriteConfirmDialog), copyOwerWriteParam) as CDtCabinetFileOverwriteConfirmDialog;
            // The dialog is modal; its owner is the window wrapped from index 5 of
            // RunWorkerArgument.
            DtBrowserDialogResult dialogResult = copyOwerWriteDialog.ShowDialog();

            // The checkbox state overrides the value passed in only when it is not indeterminate.
            // Callers read it as element 1 of the returned list.
            if (copyOwerWriteDialog.NoOverwriteCheckBox.IsChecked.HasValue)
            {
                i_isCheckedNoOverwriteCheckBox = copyOwerWriteDialog.NoOverwriteCheckBox.IsChecked.Value;
            }

            return new List<object>() { dialogResult, i_isCheckedNoOverwriteCheckBox };
        }

        #endregion 上書き確認ダイアログ委譲型参照代入

        /// <summary>
        /// 回章コメント入力ダイアログダイアログ
        /// </summary>
        /// <returns>ダイアログの結果</returns>
        private DtBrowserDialogResult circularCommentDialog()
        {
            object[] dialogParams;
            // For several items the dialog gets an empty comment, the item count, the target name
            // and true. For one item it gets that item's existing comment, its file name and the
            // target name.
            if (1 < this.DownLoadTargetList.Count)
            {
                dialogParams = new object[4];
                dialogParams[0] = string.Empty;
                dialogParams[1] = this.DownLoadTargetList.Count;
                dialogParams[2] = this.MetaDataExportTargetName;
                dialogParams[3] = true;
            }
            else
            {
                dialogParams = new object[3];
                IDtViewItemInfo targetItemTemp = this.DownLoadTargetList[0] as IDtViewItemInfo;
                CDtWorkingFolderItem item = targetItemTemp as CDtWorkingFolderItem;
                dialogParams[0] = item.CircularComment;
                dialogParams[1] = targetItemTemp.FileLeafName;
                dialogParams[2] = this.MetaDataExportTargetName;
            }
            Object paramset = dialogParams;
            // The progress dialog is the owner, so the comment dialog appears over it.
            CDtDialogData circularCommentDialogData = new CDtDialogData(
                this.ProgressDialog, null, null, paramset);
            CDtCircularCommentDialog dialog =
                CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCircularCommentDialog), circularCommentDialogData) as CDtCircularCommentDialog;
            DtBrowserDialogResult retValue = dialog.ShowDialog();
            // A comment is stored only when the user pressed OK and chose to renew it. Otherwise
            // copy writes each item's own circular comment.
            if (DtBrowserDialogResult.OK.Equals(retValue) && dialog.IsCommentRenew)
            {
                this.m_metaDataIsCommentRenew = true;
                this.m_metaDataCircularComment = dialog.Comment;
            }
            return retValue;
        }

        /// <summary>
        /// プレビューの読込を中止する。
        /// </summary>
        private void cancelPreview()
        {
            // Without an agent there is nothing to cancel, and the export goes ahead without
            // touching the preview.
            if (null != base.LogicViewModel.Agent)
            {
                CDtPreviewCommon.CancelPreview(
                    base.LogicViewModel, base.LogicViewModel.Agent, DtPreviewCancelType.All,
                    DtPreviewWindow.None);
            }
        }

    }
}
